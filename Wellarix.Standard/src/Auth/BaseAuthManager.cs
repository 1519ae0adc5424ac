/*
 * Keeps the per-request HTTP objects, the database connection and the signed-in user for an
 * authorization step, and hands itself to a BaseAuth object to run the check. SetHttpContext must
 * run first: it copies context, request, response and session from a page or web service, then
 * reloads the user from session key "UserInfo". The UserInfo setter writes back to that same
 * session key, so the session and this manager stay in step. User settings are read from and
 * written to one XML file per user ID under the UserSettingPath setting. Token, other-use and
 * client-switch methods are empty virtuals for subclasses.
 */
using System;
using System.Web;
using System.Web.SessionState;
using Wellarix.Standard.Db;
using Wellarix.Standard.WebPage;
using Wellarix.Standard.WebService;
using System.Xml.Linq;

namespace Wellarix.Standard.Auth
{
    /// <summary>認可マネージャ共通クラス。</summary>
    public class BaseAuthManager
    {
        #region メンバ変数

        /// <summary>認可クラス</summary>
        protected BaseAuth myAuth;

        /// <summary>コネクション</summary>
        private ConnectionManager _myConnection;

        /// <summary>認可情報</summary>
        private BaseUserInfo _userInfo;

        /// <summary>コンテキスト</summary>
        private HttpContext _context;

        /// <summary>リクエスト</summary>
        private HttpRequest _Request;

        /// <summary>レスポンス</summary>
        private HttpResponse _Response;

        /// <summary>セッション</summary>
        private HttpSessionState _Session;

        #endregion

        #region プロパティ

        /// <summary>プロバイダ非依存コネクションゲッター・セッター。</summary>
        public ConnectionManager MyConnection
        {
            get { return _myConnection; }
            set { _myConnection = value; }
        }

        /// <summary>ユーザー情報ゲッター・セッター。</summary>
        public BaseUserInfo UserInfo
        {
            get { return _userInfo; }
            set
            {
                _userInfo = value;
                // Assigning also stores the value in the session, so Session must already be set;
                // assigning null stores null under "UserInfo".
                Session["UserInfo"] = _userInfo;
            }
        }

        /// <summary>コンテキストゲッター・セッター。</summary>
        public HttpContext Context
        {
            get { return _context; }
            set { _context = value; }
        }

        /// <summary>リクエストゲッター・セッター。</summary>
        public HttpRequest Request
        {
            get { return _Request; }
            set { _Request = value; }
        }

        /// <summary>レスポンスゲッター・セッター。</summary>
        public HttpResponse Response
        {
            get { return _Response; }
            set { _Response = value; }
        }

        /// <summary>セッションゲッター・セッター。</summary>
        public HttpSessionState Session
        {
            get
            {
                return _Session;
            }
            set
            {
                _Session = value;
            }
        }
        #endregion

        #region メソッド

        /// <summary>Http情報のセットを行う。</summary>
        /// <param name="page">BaseWebPage</param>
        public void SetHttpContext(BaseWebPage page)
        {
            Context = page.ContextAll;
            Request = page.Request;
            Response = page.Response;

            Session = page.Session;
            // Session is assigned before UserInfo because the UserInfo setter writes to Session;
            // the value read here is written straight back. A missing entry gives null, and an
            // entry of another type throws InvalidCastException.
            UserInfo = (BaseUserInfo)Session["UserInfo"];
        }

        /// <summary>Http情報のセットを行う。</summary>
        /// <param name="service">BaseWebService</param>
        public void SetHttpContext(BaseWebService service)
        {
            Context = service.Context;
            Request = service.Context.Request;
            Response = service.Context.Response;
            Session = service.Session;

            // Same order as the page overload, but the context comes from the service instead of
            // the page's ContextAll.
            UserInfo = (BaseUserInfo)Session["UserInfo"];
        }
        public void SetCulcure(string culureName)
        {
            // Passes the name to Utility.SetCurrentCulture unchanged.
            Util.Utility.SetCurrentCulture(culureName);
        }

        /// <summary>認可処理を行う。</summary>
        public virtual void Authenticate()
        {
            // myAuth is a protected field that a subclass must assign before this runs; the
            // back-reference is set again on every call, so the auth object always sees this
            // manager.
            myAuth.AuthManager = this;
            myAuth.Authenticate();
        }

        /// <summary>ユーザー情報取得メソッド。</summary>
        /// <returns>ユーザー情報XElement</returns>
        public virtual System.Xml.Linq.XElement GetUserInfoXml()
        {
            // Needs a loaded user; with UserInfo null this dereference throws.
            return _userInfo.ToXElement();
        }

        /// <summary>ユーザー設定情報取得メソッド。</summary>
        /// <returns>ユーザー設定情報XDocument</returns>
        public System.Xml.Linq.XDocument GetUserSettingsXml()
        { 
            // The setting and the user ID are joined with no separator, so the setting must end
            // with one: with "dir/" and user ID "u01" the file is "dir/u01.xml".
            string filePath = string.Format("{0}{1}.xml", System.Configuration.ConfigurationManager.AppSettings["UserSettingPath"], _userInfo.UserId); 
            return System.Xml.Linq.XDocument.Load(filePath); 
        }

        /// <summary>ユーザー設定情報セットメソッド。</summary>
        /// <param name="xml">ユーザー設定情報XML</param>
        /// <returns></returns>
        public void SetUserSettingsXml(string xml)
        {
            string filePath = string.Format("{0}{1}.xml", System.Configuration.ConfigurationManager.AppSettings["UserSettingPath"], _userInfo.UserId);
            // Parsing comes before Save, so malformed XML throws and leaves the existing file as
            // it was; valid XML replaces the whole file.
            XDocument X = XDocument.Parse(xml);
            X.Save(filePath);
        }

        /// <summary>トークンのチェックを行う。</summary>
        public virtual void CheckToken()
        { }
        /// <summary>
        /// GetToken and CheckOtherUse are empty hooks; BaseWebPage calls CheckToken and
        /// CheckOtherUse only when token checking is on.
        /// </summary>
        public virtual void GetToken()
        { }
        public virtual void CheckOtherUse()
        { }

        /// <summary>クライアント切り替え処理。</summary>
        public virtual void SwitchClient()
        {
        }

        /// <summary>トークン文字列取得メソッド。</summary>
        /// <remarks>
        /// セッションIDと現在時刻からトークン文字列を生成する。
        /// </remarks>
        /// <returns>トークン生成文字列</returns>
        protected virtual string CreateTokenString()
        {
            // The 17-digit timestamp from year to milliseconds fits in a long, whose limit has 19
            // digits. The shift on the next line doubles it and still stays far below that limit.
            long cc = long.Parse(DateTime.Now.ToString("yyyyMMddhhmmssfff"));
            cc = cc << 1;
            // Prefixing the session ID makes tokens from different sessions differ even when they
            // are created in the same millisecond.
            return Session.Contents.SessionID + cc.ToString();
        }

        #endregion
    }
}
