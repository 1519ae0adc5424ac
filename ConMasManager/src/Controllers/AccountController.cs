/*
 * Handles sign-in, sign-out and password change for the manager site, using either a user name and
 * password or an Azure OpenID Connect sign-in when the common setting LOGIN_SETTING/ENABLE_MEID is
 * "1". Each controller instance opens one ConnectionManager in its constructor, and every action
 * disposes it in a finally block, so an action that needs the database after that point, as LogOff
 * does, must create a new one. A successful POST to LogOn checks the license, the account lock,
 * the credentials and the user's period of use. It then fills the session with role flags, locale
 * and user data, sets the forms authentication cookie and writes an operation log before
 * redirecting. The password-change actions read the ENABLE_PASSWORD_CHANGE setting through the
 * same connection to decide whether the page allows a change.
 */
using System;
using System.Text;

using System.Data;
using System.Configuration;//Web.config

using System.Web;
using System.Web.Mvc;
using System.Web.UI;
using System.Web.Security;

using System.Collections.Generic;
using System.Dynamic;

using System.Net.Cache;

using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;


using log4net;

using Ionic.Zip;

using Wellarix.Standard.Auth;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;

using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.Auth.Azure;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Util;

using Common = ConMasManager.Models.Common;
using ConMasManager.Models;

namespace ConMasManager.Controllers
{
    public class AccountController : Controller
    {
        /// <summary>
        /// Shared by the actions of this instance; created in the constructor and disposed in each
        /// action's finally block, so it serves one action per instance.
        /// </summary>
        protected ConnectionManager cm = null;
        /// <summary>
        /// Target controller for the redirects after login and logout; the constructor replaces it
        /// with "FreeDrawOnly" when the license reports FreeDrawOnly.
        /// </summary>
        private string defaultController = "InputReport";
        /// <summary>
        /// AuthenticationRepositoryのデフォルトコンストラクタをコールします
        /// </summary>
        public AccountController() : this(null)
        {
        }
        /// <summary>
        /// AuthenticationRepositoryを初期化する
        /// </summary>
        /// <param name="ar">AuthenticationRepository</param>
        public AccountController(IAuthenticationRepository ar)
        {
            // The field initializer has already set cm to null, so this branch runs for each new
            // instance and opens a connection from the configured connection string.
            if (cm == null)
            {
                cm = new ConnectionManager(ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString);
                cm.GetConnection();
            }
            // The repository is built on the same connection, so it cannot be used once an action
            // has disposed cm.
            this.ar = new AuthenticationRepository(cm);
            // E10012
            LicenseManager lm = new LicenseManager();
            // Decided once per instance, so every action of this request, including LogOff's error
            // path, redirects to the same start page.
            if (lm.FreeDrawOnly)
                defaultController = "FreeDrawOnly";

        }

        //AuthenticationRepository
        private IAuthenticationRepository ar;
        /// <summary>
        /// ログインができます
        /// </summary>
        /// <param name="timeout">セッションタイムアウト状態を通知する引数</param>
        /// <returns>結果</returns>
        [CloudServiceNotification]
        public ActionResult LogOn(string timeout)
        {
            try
            {
                MvcApplication.logger.Debug("Start");
                ViewBag.sessionTimeout = string.Empty;
                // Any non-empty timeout argument skips the login view and sends the browser to
                // LogOff with loginTimeout set.
                if (!string.IsNullOrEmpty(timeout))
                {
                    ViewBag.sessionTimeout = IRResource.AccountResource_sessionTimeOut;
                    return RedirectToAction("LogOff", "Account", new { loginTimeout = "true" });
                }
                // With the Azure sign-in enabled, the login form is not used; the browser is sent
                // to the provider's sign-in URL, carrying the ReturnUrl taken from the current
                // URL.
                if (ConMasUtility.GetMstCommonValue(cm, "LOGIN_SETTING", "ENABLE_MEID") == "1")
                {
                    // Azureのサインイン画面に遷移する
                    ManagerAzureOidcAuth azureOidcAuth = new ManagerAzureOidcAuth(cm, Request, Response);
                    string returnUrl = string.Empty;
                    // Lazy match up to the next "&" or the end of the URL: for
                    // "...LogOn?ReturnUrl=/Report/Index&x=1" the group is "/Report/Index"; without
                    // a ReturnUrl parameter returnUrl stays empty.
                    Regex rgx = new Regex("ReturnUrl=(?<paramReturnUrl>.*?)(&|$)");
                    Match m = rgx.Match(Request.Url.ToString());
                    if (m.Success)
                    {
                        returnUrl = m.Groups["paramReturnUrl"].Value;
                    }

                    string signInUrl = azureOidcAuth.GetSignInUrl(returnUrl);
                    Response.Redirect(signInUrl);

                }

                return View();
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return View();
            }
            finally
            {
                // Runs on every exit, including the redirect and error paths, releasing the
                // connection opened in the constructor.
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// ログインができます
        /// </summary>
        /// <param name="model">ログインの情報</param>
        /// <param name="returnUrl">返却URL</param>
        /// <returns>結果</returns>
        [HttpPost]
        [CloudServiceNotification]
        public ActionResult LogOn(LogOnModel model, string returnUrl)
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                // Read once and reused below to choose between the Azure path and the password
                // path.
                bool isEnableMeid=ConMasUtility.GetMstCommonValue(cm, "LOGIN_SETTING", "ENABLE_MEID") == "1";


                // MeIdAuthController遷移処理
                if (Request.Cookies["OIDC_ReturnUrl"] != null && (Request.Cookies["OIDC_ReturnUrl"].Value.EndsWith("/System/MeIdAuthRegist") || Request.Cookies["OIDC_ReturnUrl"].Value.EndsWith("/System/MeIdAuthEdit")))
                {
                    // 上記の遷移を判断したらReturnUrlクッキーを削除する。 
                    Response.Cookies["OIDC_ReturnUrl"].Expires = DateTime.Now.AddMinutes(-1);


                    // When the provider posts back here for a sign-in started from the System
                    // controller's registration or edit page, the id_token, state and error fields
                    // are forwarded there instead of logging in; the response cookie is expired
                    // first, while the request's copy still holds its value for these checks.
                    if (Request.Cookies["OIDC_ReturnUrl"].Value.EndsWith("/System/MeIdAuthRegist"))
                    {
                        return RedirectToAction("MeIdAuthRegist", "System", new { id_token = Request.Params["id_token"], state = Request.Params["state"], error = Request.Params["error"], error_description = Request.Params["error_description"] });
                    }

                    if (Request.Cookies["OIDC_ReturnUrl"].Value.EndsWith("/System/MeIdAuthEdit"))
                    {
                        return RedirectToAction("MeIdAuthEdit", "System", new { id_token = Request.Params["id_token"], state = Request.Params["state"], error = Request.Params["error"], error_description = Request.Params["error_description"] });
                    }
                }

                // The non-short-circuit "|" evaluates both sides, and the Azure path proceeds even
                // when the posted model fails validation.
                if (ModelState.IsValid | isEnableMeid)
                {
                    // ライセンスのライセンスチェック処理
                    if (!LicenseManager.ExistsLisence())
                    {
                        // ライセンスの存在がない場合
                        ModelState.AddModelError("", IRResource.LicenseNotExsist);
                        MvcApplication.logger.Error("License error ライセンスなし");
                        return View(model);
                    }
                    // License checks run in order: presence, validity, then expiry; the first
                    // failure returns the login view with its message and no session data set.
                    LicenseManager lm = new LicenseManager();
                    //E10011 E10012以外のライセンスの場合
                    if (!lm.ValidLicenseManager(true))
                    {
                        // ライセンスが存在しない場合
                        ModelState.AddModelError("", IRResource.ResourceManager.GetString(lm.ErrorCDValidLicense));
                        return View(model);
                    }

                    // ライセンスの期限切れチェック処理
                    // E10012の場合
                    if (lm.FreeDrawOnly)
                    {
                        // お試し期限外の場合
                        if (lm.FreeDrawOnlyExpire != null && DateTime.Now.Date > lm.FreeDrawOnlyExpire)
                        {
                            // ライセンスの期限を切れた場合
                            ModelState.AddModelError("", IRResource.licenseExpirationDateOverError);
                            MvcApplication.logger.Error("License error お試し期限切れ");
                            return View(model);
                        }
                    }
                    // E10011の場合
                    else if (lm.ExpirationDate != null && DateTime.Now.Date > lm.ExpirationDate)
                    {
                        // ライセンスの期限を切れた場合
                        ModelState.AddModelError("", IRResource.licenseExpirationDateOverError);
                        // In both expiry branches today's date at midnight is compared, so login
                        // is refused only once today is later than the stored date, and a null
                        // expiry is never treated as expired; FreeDrawOnly licenses use
                        // FreeDrawOnlyExpire, all others ExpirationDate.
                        return View(model);
                    }

                    AuthManager authorityBiz = new AuthManager("STD");
                    // AuthManager uses this controller's connection, so lock and fail-count
                    // records are read and written on the same connection as the repository.
                    authorityBiz.MyConnection = cm;

                    // ログイン時のアカウントロックをチェック
                    if(!isEnableMeid) authorityBiz.CheckAccountLock(model.UserName);

                    // CheckAccountLock is called only for password logins; on the Azure path
                    // isLock is read without that check.
                    if (!authorityBiz.isLock)
                    {
                        mst_user mst_user = null;

                        if (isEnableMeid)
                        {
                            try
                            {
                                // Authenticate processes the provider's posted response, the Azure
                                // user is mapped to a local user id, and the user is loaded by
                                // that id alone; model.UserName is overwritten so the session,
                                // lock and log steps below use the mapped id.
                                ManagerAzureOidcAuth azureOidcAuth = new ManagerAzureOidcAuth(cm, Request, Response);
                                AzureUser azureUser = azureOidcAuth.Authenticate();
                                string id = azureOidcAuth.GetUserIdByAzureUser(azureUser);
                                mst_user = ar.GetUser(id);

                                // 認証が成功した場合、認証完了したIDを設定する
                                model.UserName = id;
                            }
                            catch (OidcAuthFailureException authEx)
                            {
                                // Provider failures and unmapped users return the login view with
                                // their own messages instead of reaching the failure branch below,
                                // so no fail count is added for them.
                                MvcApplication.logger.Error(Request.UserHostName, authEx);
                                ModelState.AddModelError("", IRResource.AuthError);
                                return View(model);
                            }
                            catch (UserNotFoundException authEx)
                            {
                                MvcApplication.logger.Error(Request.UserHostName, authEx);
                                ModelState.AddModelError("", IRResource.ErrorNotUser);
                                return View(model);
                            }
                        }
                        else
                        {
                            // A null result means the name and password did not match and leads to
                            // the failure branch below.
                            mst_user = ar.GetUser(model.UserName, model.Password);

                        }

                        // On success the user's lock record is deleted before the period of use is
                        // checked, so it is removed even for a user outside that period.
                        if (mst_user != null)
                        {

                            // ユーザーロックの削除
                            authorityBiz.DeleteUserLockRecord(model.UserName);

                            // ユーザの利用可能チェック処理
                            if (mst_user.use_start_time <= DateTime.Now && DateTime.Now <= mst_user.use_end_time)
                            {
                                // セッションにURLを設定する
                                Session.Add("URL_HOST", "http://" + Request.Url.Authority);
                                // セッションにロールの者保持フラグを設定する
                                Dictionary<string, string> mapRoleMst = ar.GetRoleMst(mst_user.user_id);
                                // The indexer throws KeyNotFoundException if GetRoleMst omits one
                                // of these keys, and the outer catch turns that into the
                                // server-error message.
                                Session.Add("ROLE_MST_READ"  , mapRoleMst["ROLE_MST_READ"]);
                                Session.Add("ROLE_MST_UPDATE", mapRoleMst["ROLE_MST_UPDATE"]);
                                Session.Add("ROLE_MST_CREATE", mapRoleMst["ROLE_MST_CREATE"]);
                                Session.Add("ROLE_MST_DELETE", mapRoleMst["ROLE_MST_DELETE"]);
                                // ロケールを取得する
                                Common.setLocaleSession(Session, cm);
                                // セッションにユーザIDを設定する
                                Session.Add("USERID_SESSION", model.UserName);
                                Session.Add("USER_START_DATE_SESSION", mst_user.use_start_time);
                                Session.Add("USER_END_DATE_SESSION", mst_user.use_end_time);

                                // Cookie保持更新
                                FormsAuthentication.SetAuthCookie(model.UserName, false);

                                // Password expiry is checked only for password logins by users
                                // other than the admin id; it runs after the session and auth
                                // cookie are set, which is why both expired branches abandon the
                                // session.
                                if (ConMasUtility.GetConmasAdminUserId() != model.UserName && !isEnableMeid) {
                                    // IsExpirePassword returns false for an expired password, so
                                    // the !isExpirePassword branch below handles the expired case.
                                    bool isExpirePassword = this.IsExpirePassword(model.UserName);
                                    bool isChangeUserPassword = this.IsChangeUserPassword();
                                    if (!isExpirePassword)
                                    {
                                        if (!isChangeUserPassword)
                                        {
                                            // パスワードの有効期限が切れていて変更不可の場合、エラーメッセージ表示
                                            ModelState.AddModelError("", IRResource.PasswordExpireMessage);
                                            Session.Abandon();
                                            return View(model);
                                        }
                                        else
                                        {
                                            Session.Abandon();
                                            // When changes are allowed, the user is sent to
                                            // PasswordChange with Account/LogOn as the follow-up
                                            // target and the expiry message shown; the forms
                                            // cookie set above is not removed, and PasswordChange
                                            // reads the user from User.Identity.Name.
                                            return RedirectToAction("PasswordChange", "Account", new { actionName = "LogOn", controllerName = "Account", message = IRResource.PasswordExpireChangeMessage });
                                        }
                                    }
                                }

                                //     操作履歴ログイン用UserInfo
                                UserInfo userInfoLogin = new UserInfo();
                                // The success log uses the user id and name from the database,
                                // whereas the failure logs below use the typed user name and an
                                // empty name.
                                userInfoLogin.UserId = mst_user.user_id;
                                userInfoLogin.UserName = mst_user.user_name;
                                // 操作ログ登録
                                using (OperationLog opeLogger = new OperationLog())
                                {
                                    opeLogger.LogOnManager(userInfoLogin, Session, Request, OperationLogData.OperationLoginContent.OPERATION_LOGIN_0);
                                }
                                // 未ログイン時のアクセス先のURLに遷移する
                                if ( Url.IsLocalUrl(returnUrl)
                                    && returnUrl.Length > 1 && returnUrl.StartsWith("/") && !returnUrl.StartsWith("//") && !returnUrl.StartsWith("/\\"))
                                {
                                    // The extra checks reject "/", "//host" and "/\host" forms;
                                    // "/Report/Index" passes. RedirectFromLoginPage sets the auth
                                    // cookie and redirects to the ReturnUrl found in the query
                                    // string.
                                    FormsAuthentication.RedirectFromLoginPage(model.UserName, false);

                                }
                                else
                                {
                                    if (isEnableMeid)
                                    {
                                        // On the Azure path, the return target comes from the
                                        // OIDC_ReturnUrl cookie, which is then expired; only a
                                        // non-empty local URL is followed, otherwise the default
                                        // controller's Index.
                                        returnUrl = Request.Cookies["OIDC_ReturnUrl"]?.Value;

                                        // OIDC_ReturnUrlを削除しておく 
                                        if (Request.Cookies["OIDC_ReturnUrl"] != null)
                                        {
                                            Response.Cookies["OIDC_ReturnUrl"].Expires = DateTime.Now.AddMinutes(-1);
                                        }

                                        if (!string.IsNullOrEmpty(returnUrl) && Url.IsLocalUrl(returnUrl))
                                        {
                                            return Redirect(returnUrl);
                                        }
                                    }

                                    return RedirectToAction("Index", defaultController);
                                }

                            }
                            else
                            {
                                // Reached when now lies outside the inclusive range use_start_time
                                // to use_end_time; the session has not been filled, so the user is
                                // not logged in.
                                ModelState.AddModelError("", IRResource.userExpirationDateOverError);
                            }

                        }
                        else
                        {
                            //     操作履歴ログイン用UserInfo
                            UserInfo userInfo = new UserInfo();
                            userInfo.UserId = model.UserName;
                            userInfo.UserName = string.Empty;
                            // 操作ログ登録
                            using (OperationLog opeLogger = new OperationLog())
                            {
                                // Wrong name or password: the attempt is logged with the typed
                                // user name as the id.
                                opeLogger.LogOnManager(userInfo, Session, Request, OperationLogData.OperationLoginContent.OPERATION_LOGIN_FAILURE);
                            }
                            // ログイン失敗の記録を行う
                            if (authorityBiz.IsFailedAuth(model.UserName, model.Password))
                            {
                                // The fail count grows only when IsFailedAuth confirms the
                                // attempt, and the message does not say whether the name or the
                                // password was wrong.
                                authorityBiz.AddFailCount(model.UserName);
                            }
                            ModelState.AddModelError("", IRResource.userPasswordError);
                        }
                    }
                    else
                    {
                        //     操作履歴ログイン用UserInfo
                        UserInfo userInfo = new UserInfo();
                        userInfo.UserId = model.UserName;
                        userInfo.UserName = string.Empty;
                        // 操作ログ登録
                        using (OperationLog opeLogger = new OperationLog())
                        {
                            // The locked attempt is logged with its own content value, separate
                            // from an ordinary failure.
                            opeLogger.LogOnManager(userInfo, Session, Request, OperationLogData.OperationLoginContent.OPERATION_LOGIN_ACCOUNT_LOCK);
                        }
                        // アカウントロック状態の場合
                        if (ConMasUtility.GetMstCommonValue(cm, "ACCOUNT_LOCK_SETTING", "RESPONSE_TYPE") == "1")
                        {
                            // With RESPONSE_TYPE "1" a locked account gets the same message as a
                            // wrong password, so the page does not show the lock; any other value
                            // shows the locked-account message.
                            ModelState.AddModelError("", IRResource.userPasswordError);
                        }
                        else
                        {
                            ModelState.AddModelError("", IRResource.USER_ACCOUNT_LOCKED);
                        }
                    }
                }
                // Reached when the model is invalid and Azure is off, or after a branch above that
                // only added a model error.
                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return View(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// パスワード有効期限が切れているかどうか
        /// </summary>
        private bool IsExpirePassword(string userId)
        {
            // Starts as true; only a CheckExpiration result of "1" makes it false, which LogOn
            // reads as an expired password.
            bool retFlg = true;

            ConMasUtility util = new ConMasUtility(cm);

            if (util.CheckExpiration(userId) == "1")
                retFlg = false;
            

            return retFlg;

        }

        /// <summary>
        /// パスワード変更許可がされているかどうか
        /// </summary>
        private bool IsChangeUserPassword()
        {
            bool retFlg = true;

            ConMasUtility util = new ConMasUtility(cm);

            string enable = util.GetMstCommonValue("PASSWORD_SETTING", "ENABLE_PASSWORD_CHANGE");
            // Any value other than "0" or "1", including null or empty, is treated as "0", so a
            // missing setting disallows changes; for example "yes" becomes "0" and the method
            // returns false.
            if (enable != "0" && enable != "1") enable = "0";
            // 変更許可がされていないとき
            if (enable == "0")
                retFlg = false;

            return retFlg;
        }

        /// <summary>
        /// ログオフができます
        /// </summary>
        /// <param name="timeout">セッションタイムアウト状態を通知する引数</param>
        /// <returns>処理</returns>
        [UnLockFilter]
        public ActionResult LogOff(string timeout)
        {
            try
            {

                MvcApplication.logger.Debug("Start");
                // The forms cookie is removed before the session is abandoned.
                FormsAuthentication.SignOut();

                if (Session["manualLogout"] != null)
                   Session.Add("manualLogout", "");
                // Marks the logout as manual; Abandon takes effect at the end of the request, so
                // the session stays readable for the log call below.
                Session["manualLogout"] = OperationLogData.OperationLogoutContent.OPERATION_LOGOUT_0;

                Session.Abandon();
                // A blank session id cookie keeps the next request from reusing the abandoned
                // session id.
                Response.Cookies.Add(new HttpCookie("ASP.NET_SessionId", ""));

                //セッションタイムアウト管理(文字列化)
                if (ConfigurationManager.GetSection("system.web/sessionState") != null
                    && ConfigurationManager.GetSection("system.web/sessionState").GetType() == typeof(System.Web.Configuration.SessionStateSection)
                    && ((System.Web.Configuration.SessionStateSection)ConfigurationManager.GetSection("system.web/sessionState")).Mode != System.Web.SessionState.SessionStateMode.InProc)
                {

                    // 操作ログ登録
                    using (OperationLog opeLogger = new OperationLog())
                    {
                        // The logout is logged here only when session state is not InProc; the
                        // Session_End event is raised only for InProc sessions.
                        opeLogger.LogOffManager(Session);
                    }
                }

                // Set when no timeout argument arrives; LogOn's redirect passes loginTimeout
                // rather than timeout, so that call arrives here with timeout null.
                if (string.IsNullOrEmpty(timeout))
                {
                    ViewBag.sessionTimeout2 = IRResource.AccountResource_sessionTimeOut;
                }

                // ConnectionManager再作成(ログアウト時にはConnectionManagerDisposeされているため)
                cm = new ConnectionManager(ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString);
                // The replacement is released by this action's finally block, like the original.
                cm.GetConnection();

                if (ConMasUtility.GetMstCommonValue(cm, "LOGIN_SETTING", "ENABLE_MEID") == "1")
                {
                    // 「ログイン画面」にリダイレクトするURL
                    ManagerAzureOidcAuth azureOidcAuth = new ManagerAzureOidcAuth(cm, Request, Response);
                    UrlHelper urlHelper = new UrlHelper(Request.RequestContext);
                    string applicationOrigin = urlHelper.Action("Index", defaultController);
                    // The provider's sign-out URL carries the relative URL of the default
                    // controller's Index as the return target; an empty result falls back to the
                    // local redirect below.
                    string signOutUrl = azureOidcAuth.GetSignOutUrl(applicationOrigin);

                    if (!string.IsNullOrEmpty(signOutUrl))
                    {
                        return Redirect(signOutUrl);
                    }

                }

                return RedirectToAction("Index", defaultController);

            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                // Even on error the forms cookie is removed and the browser goes to the start
                // page.
                FormsAuthentication.SignOut();
                return RedirectToAction("Index", defaultController);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        // 認証前にユーザ名、パスワード入力画面のリンクを開いた時の対策
        /// <summary>
        /// ダミーの認証前処理
        /// </summary>
        /// <returns>処理</returns>
        public ActionResult Dummy()
        {
            // These views need no database, so the constructor's connection is released at once.
            if (cm != null)
                cm.Dispose();
            return View();
        }

        // ユーザ認証で使用する
        /// <summary>
        /// 認証エラー場合のページ
        /// </summary>
        /// <returns>処理</returns>
        public ActionResult AuthError()
        {
            if (cm != null)
                cm.Dispose();
            return View();
        }

        /// <summary>
        /// 端末がオフラインになった時のコネクション切断時呼び出される
        /// </summary>
        public void unLockTable()
        {
            try
            {
                // Both releases use the user id derived from the signed-in name, and the document
                // locks are deleted only for this server's machine name; errors are only logged
                // because the method returns nothing.
                MvcApplication.logger.Debug("Start");

                // E406_排他制御UNLOCK処理呼び出し
                Common.UnAutoLock(Common.GetUserID(User.Identity.Name), cm);

                // 文書ロック解除
                DocumentLockManager.Delete(cm, Common.GetUserID(User.Identity.Name), Environment.MachineName);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }
        
        /// <summary>
        /// パスワード変更画面初期化
        /// </summary>
        /// <param name="actionName">遷移するアクション名</param>
        /// <param name="controllerName">遷移するコントローラ名</param>
        /// <returns>処理結果</returns>
        public ActionResult PasswordChange(string actionName = "", string controllerName = "", string message = "")
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                PasswordChangeModel passwordChangeModel = new PasswordChangeModel();
                // Empty arguments leave the model's own ActionName and ControllerName in place.
                if (!string.IsNullOrEmpty(actionName))
                    passwordChangeModel.ActionName = actionName;
                if (!string.IsNullOrEmpty(controllerName))
                    passwordChangeModel.ControllerName = controllerName;

                // Shown as a page-level error, for example the expiry message passed by LogOn's
                // redirect.
                if (!string.IsNullOrEmpty(message))
                    ModelState.AddModelError("", message);

                // Sets IsPasswordChange from the setting while cm is still open; the finally block
                // disposes it afterwards.
                SetPasswordChangeModel(passwordChangeModel);
                return View(passwordChangeModel);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return View();
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// パスワード変更画面設定
        /// </summary>
        /// <param name="model">パスワード変更Model</param>
        /// <returns>処理結果</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult PasswordChange(PasswordChangeModel model)
        {
            try
            {
                if (!ModelState.IsValid)
                    return View(model);

                ConMasUtility util = new ConMasUtility(cm);
                UserPasswordStrengthBiz userPasswordStrengthBiz = new UserPasswordStrengthBiz(cm);
                // パスワード変更のチェックを行う
                if (!model.IsValid(cm, Common.GetUserID(User.Identity.Name), util, ModelState, userPasswordStrengthBiz))
                {
                    // model.IsValid checks the new password for the current user with util and the
                    // strength rules, adding its own errors to ModelState.
                    return View(model);
                }
                UserAccountOperationLog ope = new UserAccountOperationLog();
                UserInfo userInfo = ope.GetUserInfo(Common.GetUserID(User.Identity.Name));

                // Opened explicitly before the update; util was built on this same connection.
                cm.GetConnection().Open();
                util.UpdateNewPasswordTran(Common.GetUserID(User.Identity.Name), model.NewPassword1, Request.UserHostName);
                // The password is updated first, then the change is logged with the user info read
                // before the update.
                ope.UpdateUserPasswordOwnManager(userInfo, Request, Common.GetUserID(User.Identity.Name));

                // パスワード変更
                if (string.IsNullOrEmpty(model.ActionName))
                {
                    // パスワード保存のフラグを更新
                    model.IsSave = true;
                    // With no follow-up action the page is shown again with the saved flags set;
                    // after LogOn's redirect ActionName is "LogOn", so the user is sent back to
                    // Account/LogOn.
                    model.IsSaveString = "1";
                    return View(model);
                }
                return RedirectToAction(model.ActionName, model.ControllerName);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", string.Format(IRResource.serverError));
                return View(model);
            }
            finally
            {
                // Runs on every path, including the early returns, before cm is disposed; the view
                // renders after this method returns, so the flag set here still reaches it.
                SetPasswordChangeModel(model);
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// パスワード変更モデルの設定
        /// </summary>
        /// <param name="model">パスワード変更モデル</param>
        private void SetPasswordChangeModel( PasswordChangeModel model)
        {
            // Reads ENABLE_PASSWORD_CHANGE through cm, so it must run before the calling action
            // disposes the connection.
            model.IsPasswordChange = IsChangeUserPassword();
        }

    }
}
