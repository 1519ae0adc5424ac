/*
 * Authenticates an API client from the user and password request parameters and writes one XML
 * reply under a conmas root. The steps run in order: license checks, a parameter check, an
 * account-lock check, a credential check and an API-execution role check. Then either a forms
 * cookie is issued with a redirect to FollowLogin.aspx, or session values are stored; after that
 * comes a password-expiration check for users other than the admin user. Every return inside the
 * try still passes through the finally, which logs the outcome and writes the reply.
 * AuthManager.UserInfo is cleared whenever a privilege or expiration check fails.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Xml.Linq;
using System.Data;

using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Util;
using Wellarix.Standard.Auth;
using System.Web.Configuration;
using System.Web.Security;
using static Wellarix.BrilaTra.Common.OperationLogData;
using Wellarix.BrilaTra.Common;

namespace ConMasAPI.Rests
{
    public partial class Login : ConMasPage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Login()
        {
            // Set in the constructor, so the flag is already false when base.Page_Load runs.
            this.AuthenticAct = false;
        }

        /// <summary>
        /// Control load event handler.
        /// </summary>
        protected override void Page_Load(object sender, EventArgs e)
        {
            // Each branch either replaces result with a generated error or adds loginResult
            // children to it; the finally block logs and writes whatever it holds.
            XElement result = new XElement("conmas");
            // Declared outside the try so the finally block can log it; it stays empty if a
            // failure occurs before the parameters are read.
            string userId = string.Empty;
            string password = string.Empty;

            try
            {
                base.Page_Load(sender, e);
                LicenseManager lm = new LicenseManager();

                // This check fails only when the general API license check fails and the irplus
                // exception does not apply. Example: with CanUseConMasApi(true) false, lm.IrPlus
                // true and extentions=irplus, login continues. The same request without the
                // parameter gets error 11050.
                if (!lm.CanUseConMasApi(true)
                    && !(lm.IrPlus && Request.Params["extentions"] != null && Request.Params["extentions"].ToString() == "irplus"))
                {
                    // ライセンスが無い
                    Global.logger.Error("APIOption license error.");
                    result = CommonErrorGenerator.GenerateError(11050);
                    return;
                }
                else if (lm.FreeDrawOnlyApiOption && lm.FreeDrawOnlyApiOptionExpire < DateTime.Today)
                {
                    // 無償ライセンスが失効している場合
                    Global.logger.Error("FreeDrawOnlyApiOption license error.");
                    // Counts as expired only once the date is before today, so login still
                    // proceeds on the expiry date itself.
                    result = CommonErrorGenerator.GenerateError(11050);
                    return;
                }

                userId = Request.Params["user"];
                password = Request.Params["password"];

                // 変数チェック
                try
                {
                    // A missing or empty user or password is thrown and caught at once, so it is
                    // logged with the host name and answered with error 2.
                    if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(password))
                    {
                        throw new Exception("INVALID_PARAMETER");
                    }
                }
                catch (Exception ex)
                {
                    Global.logger.Error(this.Request.UserHostName, ex);
                    result = CommonErrorGenerator.GenerateError(2);
                    return;
                }

                // CheckAccountLock sets AuthManager.isLock, which is read next. The code 5 result
                // produced here is logged later as a locked-account attempt.
                AuthManager.CheckAccountLock(userId);
                if (AuthManager.isLock)
                {
                    Global.logger.Info("Account Locked.");
                    result.Add(
                         new XElement("loginResult",
                         new XElement("code", "5"),
                         new XElement("remark", "Account is Locked.")));
                    return;
                }

                try
                {
                    // If this throws AuthFailureException, the catch below adds a code 1 result
                    // and skips the rest of this block, including the role check.
                    AuthManager.AuthenticateUserID(userId, password);

                    // Runs after user and password are validated. A user with no role rows gets error
                    // 3. Only the first row's role_api_execute is read, and it must equal "1".
                    using (DataTable dtGroup = ConMasUtility.GetGroupRole(connectionManager, userId))
                    {
                        if (dtGroup == null || dtGroup.Rows.Count == 0)
                        {
                            // ユーザーに割り当てられた権限が存在しない
                            AuthManager.UserInfo = null;
                            result = CommonErrorGenerator.GenerateError(3, "Privilege Error");
                            return;
                        }
                        //APIコマンドの有無チェック
                        if (dtGroup.Rows[0]["role_api_execute"].ToString() != "1")
                        {
                            AuthManager.UserInfo = null;
                            result = CommonErrorGenerator.GenerateError(3, "Privilege Error");
                            return;
                        }
                    }

                    Global.logger.Info("Login Success.");

                    result.Add(
                        new XElement("loginResult",
                        new XElement("code", "0"),
                        new XElement("remark", string.Empty)));

                    AuthManager.DeleteUserLockRecord(userId);

                    // True only when the free-draw-only option is licensed and IsNotExpired
                    // accepts its date.
                    bool useFreeDrawOnlyAPI = lm.FreeDrawOnlyApiOption && IsNotExpired(lm.FreeDrawOnlyApiOptionExpire);

                    ConMasUtility tmpUtil = new ConMasUtility(connectionManager);

                    // APIログイン種別を取得
                    string api_login_type = tmpUtil.GetMstCommonValue("SYSTEM", "API_LOGIN_TYPE", string.Empty);

                    // The value is read from the common master values under SYSTEM/API_LOGIN_TYPE
                    // and defaults to empty. Only "1" takes the cookie-and-redirect path; any
                    // other value stores session values.
                    if (api_login_type == "1")
                    {
                        Global.logger.Info("API_LOGIN_TYPE=1");

                        // APIログインの場合は、セッションをリリースし、Cookieの発行をやめる。
                        Session.Abandon();
                        SessionStateSection SSsection = (SessionStateSection)WebConfigurationManager.GetWebApplicationSection("system.web/sessionState");
                        // Sends an empty value under the configured session cookie name, replacing
                        // the abandoned session's identifier on the client.
                        Response.Cookies.Add(new HttpCookie(SSsection.CookieName, string.Empty));

                        FormsAuthentication.SetAuthCookie(userId, false);

                        //API利用限度チェックのため、パラメータを持たせる。
                        string terminfo = "?user=" + userId + "&termId=" + Request.UserHostAddress + "&termType=API&useFreeDrawOnlyAPI=" + useFreeDrawOnlyAPI.ToString();
                        // Passing false keeps the response from ending, so the finally block still
                        // logs and writes the reply. Example query: ?user=u1&termId=<client
                        // address>&termType=API&useFreeDrawOnlyAPI=True, with True or False coming
                        // from bool.ToString. Returning here also skips the expiration check
                        // below.
                        Response.Redirect("FollowLogin.aspx" + terminfo, false);
                        Global.logger.Info("FollowLogin.aspx Redirect.");
                        Global.logger.Debug("Login SessionId=" + Session.SessionID);
                        return;
                    }
                    else
                    {
                        // Each session key is set whether or not it already exists, so a repeated
                        // login in the same session overwrites the earlier values.
                        if (Session["termId"] == null)
                            Session.Add("termId", Request.UserHostAddress);
                        else
                            Session["termId"] = Request.UserHostAddress;

                        if (Session["termType"] == null)
                            Session.Add("termType", "API");
                        else
                            Session["termType"] = "API";

                        // The flag is reset to "0" and switched to "1" only when the
                        // free-draw-only option is usable. The session therefore holds "0"/"1",
                        // while the redirect query carries True/False.
                        if (Session["useFreeDrawOnlyAPI"] == null)
                            Session.Add("useFreeDrawOnlyAPI", "0");
                        else
                            Session["useFreeDrawOnlyAPI"] = "0";

                        if (useFreeDrawOnlyAPI)
                            Session["useFreeDrawOnlyAPI"] = "1";
                    }
                }
                catch (AuthFailureException ex)
                {
                    // Logged as a warning only; no return follows, so the expiration check below
                    // still runs.
                    Global.logger.Warn(this.Request.UserHostName, ex);

                    // 認証失敗
                    result.Add(
                        new XElement("loginResult",
                        new XElement("code", "1"),
                        new XElement("remark", "AuthFailure")));
                }
                // The admin user skips the expiration check. After an AuthFailure this block can
                // add a second code 1 loginResult.
                string adminUserId = ConMasUtility.GetConmasAdminUserId(); // Conmas管理ユーザのユーザIDを取得する
                if (userId != adminUserId)
                {
                    // Conmas管理ユーザでない場合の処理
                    ConMasUtility tmpUtil = new ConMasUtility(connectionManager);
                    // Only the result code "1" changes the reply; any other code leaves it as
                    // built above.
                    string result_code = tmpUtil.CheckExpiration(userId);

                    // Adds a loginResult with code 1 and clears UserInfo. A success loginResult
                    // (code 0) is removed first; an AuthFailure one stays first.
                    if (result_code == "1") // ログイン可能だが、パスワード有効期限切れ
                    {
                        if (result.Element("loginResult") != null && result.Element("loginResult").Element("code").Value == "0")
                        {
                            result.Element("loginResult").Remove();
                        }
                        result.Add(
                        new XElement("loginResult",
                        new XElement("code", "1"),
                        new XElement("remark", "User Password Expiration")));
                        // Trace: the code 0 element is removed and a code 1 element added, so the
                        // operation log records an authentication error rather than a success.
                        AuthManager.UserInfo = null;
                    }
                }
            }
            catch (System.Threading.ThreadAbortException ex)
            {
                // Logged at debug level only; result keeps what was built so far, and the finally
                // block still runs.
                Global.logger.Debug(this.Request.UserHostName, ex);
            }
            catch (Exception ex)
            {
                // システムエラー(ADOエラー)
                result = CommonErrorGenerator.GenerateError(-1, ex.Message);
            }
            finally
            {
                // ログ出力
                try
                {
                    // Kept in its own try so a logging failure cannot stop the reply from being
                    // written.
                    InsertOperationLog(result, userId);
                }
                catch (Exception errex)
                {
                    Global.logger.Error(errex);
                }

                Response.Write(result.ToString());
            }
        }
        /// <summary>
        /// 期限が失効しているかを確かめる。
        /// </summary>
        /// <param name="datetime">期限日</param>
        /// <returns></returns>
        private bool IsNotExpired(DateTime? datetime)
        {
            // A null date means no expiry and returns true. Otherwise an expiry on day D yields
            // true on D, because D+1 is still later, and false from D+1 onward.
            if (datetime.HasValue)
            {
                DateTime expireDate = datetime.Value.AddDays(1);    //期限日にはその日もふくまれるので1日追加する
                return (DateTime.Now.Date < expireDate);
            }
            return true;
        }

        #region [TEST]
        /// <summary>
        /// TEST用XML作成
        /// </summary>
        /// <returns></returns>
        private XElement MakeResultFromFile()
        {
            string path = Server.MapPath("./") + @"..\Files\ConMasIReporter\TestSample\Login.xml";
            return XElement.Load(path);
        }
        #endregion

        /// <summary>
        /// Insert operation log
        /// </summary>
        /// <param name="xResult">result of login API</param>
        /// <param name="userId">User ID being logged in</param>
        private void InsertOperationLog(XElement xResult, string userId)
        {
            // This default stands when the reply has no loginResult element, or that element has
            // no code.
            OperationLoginContent operationContent = OperationLoginContent.LoginApiAuthError;
            UserInfo userInfo = new UserInfo();
            userInfo.UserId = userId;

            if (xResult.Element("loginResult") != null)
            {
                if (xResult.Element("loginResult").Element("code") != null)
                {
                    // Only the first loginResult is read; when an AuthFailure is followed by an
                    // expiration result, the first one decides.
                    switch (xResult.Element("loginResult").Element("code").Value)
                    {
                        case "-1":
                            {
                                userInfo.UserId = userId;
                                operationContent = OperationLoginContent.LoginApiSystemError;

                                break;
                            }
                        case "0":
                            {
                                // Code 0 is the only case that reads the authenticated user,
                                // taking both id and name from AuthManager.UserInfo instead of the
                                // request parameter.
                                userInfo.UserId = AuthManager.UserInfo.UserId;
                                userInfo.UserName = AuthManager.UserInfo.UserName;
                                operationContent = OperationLoginContent.LoginApiSuccess;

                                break;
                            }
                        case "1":
                            {
                                userInfo.UserId = userId;
                                operationContent = OperationLoginContent.LoginApiAuthError;

                                break;
                            }
                        case "5":
                            {
                                userInfo.UserId = userId;
                                operationContent = OperationLoginContent.LoginApiLockedAccount;

                                break;
                            }
                        // Any code not listed above is logged as a system error.
                        default:
                            {
                                userInfo.UserId = userId;
                                operationContent = OperationLoginContent.LoginApiSystemError;
                                break;
                            }
                    }
                }
            }

            using (OperationLog opLog = new OperationLog(connectionManager))
            {
                opLog.LogOnApi(userInfo, Session, Request, operationContent);
            }
        }
    }
}
