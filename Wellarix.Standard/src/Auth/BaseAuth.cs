/*
 * Holds a back-reference to the auth manager and exposes an empty virtual Authenticate for
 * subclasses to override. BaseAuthManager.Authenticate sets AuthManager on its auth object just
 * before calling Authenticate. An override can therefore reach the manager's session, request and
 * user info through this property.
 */
using System.Web;
using System.Web.SessionState;
using Wellarix.Standard.Db;
using Wellarix.Standard.WebPage;
using System.Data.Common;
using System.Xml.XPath;
using System.Xml.Xsl;
using Wellarix.Standard.WebService;
using Wellarix.Standard.Util;

namespace Wellarix.Standard.Auth
{
    /// <summary>認可処理共通クラス。</summary>
    public class BaseAuth
    {
        #region メンバ変数

        private BaseAuthManager _authManager;

        #endregion

        #region プロパティ

        /// <summary>認可マネージャゲッター・セッター。</summary>
        public BaseAuthManager AuthManager
        {
            get { return _authManager; }
            set { _authManager = value; }
        }

        #endregion

        #region メソッド

        /// <summary>認可処理メソッド。</summary>
        public virtual void Authenticate()
        {

        }
        #endregion

    }
}
