/*
 * Handles a client login request and answers with an XML document rooted at "conmas". Page_Load
 * reads the request parameters and validates them for the chosen sign-in route: Windows/AD
 * identity, ME-ID (authenticationType "2") or user and password. It then checks the client version
 * and account lock, authenticates through AuthManager and applies the FreeDraw license rules. From
 * there it either redirects to FollowLogin.aspx or stores terminal details in the session and
 * appends many settings read from the common master table. Every early return passes through the
 * finally block, which logs the outcome through InsertOperationLog unless a redirect happened,
 * writes the XML and abandons the session after a password change.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.Common;
using static Wellarix.BrilaTra.Common.OperationLogData;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Auth.Azure;
using Wellarix.Standard.Auth;
using System.Web.Configuration;

namespace ConMasWeb.Rests
{
    public class Login : ConMasPage
    {
        public Login()
        {
            // AuthenticAct is turned off in the constructor, so it is already false when
            // base.Page_Load runs at the start of Page_Load.
            this.AuthenticAct = false;
        }

        /// <summary>
        /// ページの読み込み処理
        /// </summary>
        protected override void Page_Load(object sender, EventArgs e)
        {
            // レスポンスXMLの作成
            XElement xResult = new XElement("conmas");
            // マスタ設定 - 初回パスワード変更 - パスワード変更フラグ
            bool isChangePass = false;
            // パラメタ
            string user = string.Empty;
            // These locals are declared outside the try with empty values so that the finally
            // block can pass them to InsertOperationLog even when an exception occurs before the
            // request parameters are read.
            string password = string.Empty;
            string client = string.Empty;
            string terminalId = string.Empty;
            string version = string.Empty;
            string newPassword = string.Empty;
            string platform = string.Empty;
            string appLanguage = string.Empty;
            string authenticationType = string.Empty;
            // Set to true only on the WEB_LOGIN_TYPE "1" redirect path. The finally block reads it
            // to skip the operation log for that request.
            bool followLogin = false;

            // Every return inside this try still runs the finally block, so each early exit below
            // gets its XML written and its operation log entry recorded.
            try
            {
                // ベースのPageLoadイベントの実行
                base.Page_Load(sender, e);

                // パラメータの取得
                user = Request.Params["user"];
                // Request.Params yields null for a missing key, so any of these can be null rather
                // than empty. The validation below uses IsNullOrEmpty for that reason.
                password = Request.Params["password"];
                client = Request.Params["client"];
                terminalId = Request.Params["terminalId"];
                version = Request.Params["version"];
                newPassword = Request.Params["newPassword"];
                platform = Request.Params["platform"];
                appLanguage = Request.Params["appLanguage"];
                // Only the exact value "2" selects the ME-ID route. Any other value, including
                // null, falls to the user/password checks unless AuthType is "AD".
                authenticationType = Request.Params["authenticationType"];

                // Assigned only inside the validation try below. Its catch always returns, so the
                // value is definitely set when the version check reads it.
                string designerVersion;
                // These two stay empty unless the matching appSettings keys exist, and an empty
                // value makes the Designer-specific version checks below skip.
                string scanVersionDesigner = string.Empty;
                string edgeocrVersionDesigner = string.Empty;

                //コネクションマネージャ
                ConMasUtility conMasUtil = new ConMasUtility(connectionManager);
                // This License instance is created with the connection manager and read again
                // later for the FreeDrawOnly, MobileIron, BizMobile, AmiVoice and AirWatch
                // settings.
                License license = new License(connectionManager);

                // パラメータチェック
                try
                {
                    // In AD mode the user name is taken from the authenticated Windows identity,
                    // and the "user" request parameter is overwritten and ignored.
                    if (ConfigurationManager.AppSettings["AuthType"] == "AD")
                    {
                        int lastDelimiter = AuthManager.Context.User.Identity.Name.LastIndexOf('\\') + 1;
                        int nameWidth = AuthManager.Context.User.Identity.Name.Length - lastDelimiter;
                        user = AuthManager.Context.User.Identity.Name.Substring(lastDelimiter, nameWidth);

                        // AD logins need no password, so only terminalId and version are required
                        // here.
                        if (string.IsNullOrEmpty(terminalId) || string.IsNullOrEmpty(version))
                        {
                            // This exception is caught a few lines below, which turns it into the
                            // common error document with code 2 rather than a loginResult element.
                            throw new Exception("INVALID_PARAMETER");
                        }
                    }
                    else if (authenticationType == "2")
                    {
                        // ME-ID logins supply no user or password up front, because the user id
                        // comes from the Azure authentication later, so only terminalId and
                        // version are required.
                        if (string.IsNullOrEmpty(terminalId) || string.IsNullOrEmpty(version))
                        {
                            throw new Exception("INVALID_PARAMETER");
                        }

                        // ME-ID sign-in is refused unless LOGIN_SETTING/ENABLE_MEID is exactly
                        // "1". The refusal is returned as loginResult code 8.
                        if (conMasUtil.GetMstCommonValue("LOGIN_SETTING", "ENABLE_MEID") != "1")
                        {
                            Global.logger.Error("ME-ID Login not enable.");
                            xResult.Add(new XElement("loginResult",
                                new XElement("code", 8),
                                new XElement("remark", string.Empty)));
                            // Returning here still runs the finally block. InsertOperationLog has
                            // no case for code 8, so it records UnknownFailure.
                            return;
                        }
                    }
                    else
                    {

                        // When ME-ID is enabled, password logins are rejected with code 1 unless
                        // TABLET_SETTING/MEID_IR_LOGIN_ENABLE is also "1".
                        if (conMasUtil.GetMstCommonValue("LOGIN_SETTING", "ENABLE_MEID") == "1")
                        {
                            if (conMasUtil.GetMstCommonValue("TABLET_SETTING", "MEID_IR_LOGIN_ENABLE") != "1")
                            {
                                Global.logger.Error("ME-ID Login enable.");
                                xResult.Add(new XElement("loginResult",
                                    new XElement("code", 1),
                                    new XElement("remark", string.Empty)));
                                // Code 1 is what InsertOperationLog records as WrongPassword, so
                                // this refusal is logged the same way as a bad password.
                                return;
                            }
                        }

                        // The password route needs all four values, and a missing one goes to the
                        // same code-2 error document as the other parameter failures.
                        if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(password)
                            || string.IsNullOrEmpty(terminalId) || string.IsNullOrEmpty(version))
                        {
                            throw new Exception("INVALID_PARAMETER");
                        }
                    }

                    // The required client version is looked up per client type: client "iPad"
                    // reads the key "VersioniPad". A missing key leaves designerVersion null, and
                    // that null reaches IsValidClientVersion.
                    designerVersion = ConfigurationManager.AppSettings["Version" + client];

                    // The setting is copied only when the key exists, so an absent key keeps the
                    // empty default and disables the scan version check below.
                    if (ConfigurationManager.AppSettings["ScanVersionDesigner"] != null)
                        scanVersionDesigner = ConfigurationManager.AppSettings["ScanVersionDesigner"];

                    // Same rule as for the scan setting: an absent key keeps the empty default and
                    // disables the EdgeOCR version check.
                    if (ConfigurationManager.AppSettings["EdgeOCRVersionDesigner"] != null)
                        edgeocrVersionDesigner = ConfigurationManager.AppSettings["EdgeOCRVersionDesigner"];
                }
                catch (Exception ex)
                {
                    // ユーザが不明だがエラーを起こしたIPアドレスをログに記録する
                    Global.logger.Error(Request.UserHostName, ex);
                    // The whole response is replaced by the common error document, so nothing
                    // appended to xResult earlier survives. The host name is logged because the
                    // user may not be known at this point.
                    xResult = CommonErrorGenerator.GenerateError(2);
                    return;
                }

                // iPadのFreeDray向けのバージョンチェックをスキップする(アドホックの端末だから)
                if (client == "iPad" && platform == "iOS" && terminalId.StartsWith("FreeDraw_")) { }
                // 簡易オーバーレイ端末毎のクライアントバージョンについての指摘対応
                else
                {
                    // Only terminals that are not FreeDraw iPad terminals reach this check, and an
                    // outdated client gets code 2 with a remark that helps it update.
                    if (!ConMasUtility.IsValidClientVersion(designerVersion, version))
                    {
                        // Designer clients get an installer URL built from appLanguage and the
                        // request URL. Every other client gets the required version string.
                        String xDesignerVersion = (client == "Designer") ? ConMasUtility.GetDesignerInstallerUrl(appLanguage, Request.Url) : designerVersion;

                        xResult.Add(new XElement("loginResult",
                            new XElement("code", "2"),
                            new XElement("remark", xDesignerVersion)));
                        // Code 2 is recorded as OldVersion by InsertOperationLog.
                        return;
                    }
                }

                // This extra check applies only to Designer clients, and only when
                // ScanVersionDesigner is configured and the license marks scan as limited.
                if (client == "Designer" && !string.IsNullOrWhiteSpace(scanVersionDesigner)) 
                {
                    try
                    {
                        // Any exception while reading the license or comparing versions is
                        // swallowed by the empty catch, so this check is skipped and login
                        // continues.
                        if (new License().LicenseBase.IRepoScanLimited)
                        {
                            if (!ConMasUtility.IsValidClientVersion(scanVersionDesigner, version))
                            {
                                xResult.Add(new XElement("loginResult",
                                    new XElement("code", "2"),
                                    new XElement("remark", ConMasUtility.GetDesignerInstallerUrl(appLanguage, Request.Url))));
                                // Code 2 with the installer URL, the same response as the main
                                // version check for Designer.
                                return;
                            }
                        }
                    }
                    catch
                    {
                        // バージョン取得失敗時、処理を続行する
                    }
                }

                // This works like the scan check, using EdgeOCRVersionDesigner and the
                // IRepoEdgeOCRLimited license flag. Failures are again swallowed and login
                // continues.
                if (client == "Designer" && !string.IsNullOrWhiteSpace(edgeocrVersionDesigner))
                {
                    try
                    {
                        if (new License().LicenseBase.IRepoEdgeOCRLimited)
                        {
                            if (!ConMasUtility.IsValidClientVersion(edgeocrVersionDesigner, version))
                            {
                                xResult.Add(new XElement("loginResult",
                                    new XElement("code", "2"),
                                    new XElement("remark", ConMasUtility.GetDesignerInstallerUrl(appLanguage, Request.Url))));
                                return;
                            }
                        }
                    }
                    catch
                    {
                        // バージョン取得失敗時、処理を続行する
                    }
                }

                //認証方式が[Azure AD認証]以外の場合
                if (authenticationType != "2") AuthManager.CheckAccountLock(user);
                // For ME-ID logins CheckAccountLock is not called on the line above, so this tests
                // whatever value isLock already holds.
                if (AuthManager.isLock)
                {
                    Global.logger.Info("Account Locked.");
                    // When ACCOUNT_LOCK_SETTING/RESPONSE_TYPE is "1", a locked account is reported
                    // as ordinary code 1, the same as a wrong password. Otherwise it is reported
                    // as code 5, which InsertOperationLog records as AccountLocked.
                    if (ConMasUtility.GetMstCommonValue(connectionManager, "ACCOUNT_LOCK_SETTING", "RESPONSE_TYPE") == "1")
                    {
                        xResult.Add(new XElement("loginResult",
                            new XElement("code", "1"),
                            new XElement("remark", "AuthFailure")));
                    }
                    else
                    {
                        xResult.Add(new XElement("loginResult",
                            new XElement("code", "5"),
                            new XElement("remark", "AuthFailure")));
                    }
                    return;
                }

                //ログイン認証
                try
                {
                    // The authentication route mirrors the validation route above. Failures arrive
                    // as the exceptions caught after this try rather than as return values.
                    if (ConfigurationManager.AppSettings["AuthType"] == "AD")
                    {
                        AuthManager.AuthenticateUserID(user);
                    }
                    else if (authenticationType == "2")
                    {
                        // The OIDC helper is given wrapped request and response objects built from
                        // the current HttpContext.
                        HttpContextWrapper requestWrapper = new HttpContextWrapper(this.Context);
                        AppAzureOidcAuth appAzureOidcAuth = new AppAzureOidcAuth(connectionManager, requestWrapper.Request, requestWrapper.Response);

                        // Authenticate validates the Azure sign-in, and GetUserIdByAzureUser maps
                        // it to an internal user id. That id replaces user, so session, logging
                        // and the redirect all use the mapped id.
                        AzureUser azureUser = appAzureOidcAuth.Authenticate();
                        user = appAzureOidcAuth.GetUserIdByAzureUser(azureUser);
                        AuthManager.AuthenticateUserID(user);
                    }
                    else
                    {
                        // This is the only route that checks a password. The AD and ME-ID routes
                        // pass just the user id.
                        AuthManager.AuthenticateUserID(user, password);
                    }

                    // This is the same FreeDraw terminal test used to skip the version check
                    // earlier.
                    if (client == "iPad" && platform == "iOS" && terminalId.StartsWith("FreeDraw_"))
                    {
                        // 端末情報のフリードロー機能判定用
                        client = "i-Repo FreeDraw";

                        // A FreeDraw terminal is refused with code 6 only when the user has no
                        // FreeDraw license and no FreeDraw-only license exists.
                        if (!conMasUtil.HasFreeDrawLicence(user) && !conMasUtil.HasFreeDrawOnlyLicence())
                        {
                            xResult.Add(new XElement("loginResult",
                                new XElement("code", 6),
                                new XElement("remark", "No FreeDraw license")));

                            // The session is abandoned and its cookie is overwritten with an empty
                            // value, so the session that authentication just set up is discarded
                            // with the refusal.
                            Session.Abandon();
                            SessionStateSection sessionState = (SessionStateSection)WebConfigurationManager.GetWebApplicationSection("system.web/sessionState");
                            Response.Cookies.Add(new HttpCookie(sessionState.CookieName, string.Empty));
                            return;
                        }
                    }
                    else
                    {
                        // For every other client, a FreeDraw-only license blocks login with code
                        // 7, again discarding the session and its cookie.
                        if (license.LicenseBase.FreeDrawOnly)
                        {
                            //i-Repo FreeDraw以外だが、i-Repo FreeDrawライセンスしかない場合は、ログイン失敗
                            xResult.Add(new XElement("loginResult",
                                new XElement("code", 7),
                                new XElement("remark", "FreeDraw Only")));

                            Session.Abandon();
                            SessionStateSection sessionState = (SessionStateSection)WebConfigurationManager.GetWebApplicationSection("system.web/sessionState");
                            Response.Cookies.Add(new HttpCookie(sessionState.CookieName, string.Empty));
                            return;
                        }
                    }

                    // Authentication and the license rules passed, so the lock record is cleared
                    // and earlier failed attempts no longer count against the user.
                    Global.logger.Info("Login Success.");
                    AuthManager.DeleteUserLockRecord(user);

                    //Webログイン方式が1の場合はフォーム認証でログインしてリダイレクト
                    if (conMasUtil.GetMstCommonValue("SYSTEM", "WEB_LOGIN_TYPE") == "1")
                    {
                        // On this route the response is a redirect rather than the settings XML,
                        // and the finally block skips the operation log.
                        followLogin = true;

                        Global.logger.Info("WEB_LOGIN_TYPE=1");

                        // セッション情報破棄する
                        Session.Abandon();

                        // セッションIDを破棄する
                        SessionStateSection sessionState = (SessionStateSection)WebConfigurationManager.GetWebApplicationSection("system.web/sessionState");
                        // The current session cookie is replaced with an empty one, so the
                        // redirected request starts a new session under forms authentication.
                        Response.Cookies.Add(new HttpCookie(sessionState.CookieName, string.Empty));

                        //フォーム認証でログイン
                        FormsAuthentication.SetAuthCookie(user, false);

                        //ユーザ情報を渡して、FollowLoginへリダイレクト
                        string param = string.Format("?user={0}&client={1}&terminalId={2}&version={3}&newPassword={4}"
                            + "&platform={5}&appLanguage={6}", HttpUtility.UrlEncode(user), HttpUtility.UrlEncode(client),
                            HttpUtility.UrlEncode(terminalId), HttpUtility.UrlEncode(version), HttpUtility.UrlEncode(newPassword),
                            HttpUtility.UrlEncode(platform), HttpUtility.UrlEncode(appLanguage));
                        // The query string carries user, client, terminalId, version, newPassword,
                        // platform and appLanguage, but not password. endResponse is false, so the
                        // return and the finally block still run, and they write the still-empty
                        // "conmas" element.
                        Response.Redirect("FollowLogin.aspx" + param, false);

                        Global.logger.Info("FollowLogin.aspx Redirect.");
                        Global.logger.Debug("Login SessionId=" + Session.SessionID);
                        return;
                    }
                }
                catch (OidcAuthFailureException ex)
                {
                    // An OIDC failure is reported as code 1 with an empty remark.
                    Global.logger.Error("Authenticate failed.", ex);

                    xResult.Add(new XElement("loginResult",
                        new XElement("code", 1),
                        new XElement("remark", string.Empty)));
                    return;
                }
                catch (UserNotFoundException ex)
                {
                    Global.logger.Error("Acquire user failed.", ex);

                    // NoAssociatedUserFailure maps to code 1 and NoConmasUserFailure to code 9.
                    // Any other code throws, and the outer catch turns that into the common error
                    // document with -1.
                    switch (ex.Code)
                    {
                        case UserNotFoundException.ResultCode.NoAssociatedUserFailure:
                            xResult.Add(new XElement("loginResult",
                                new XElement("code", 1),
                                new XElement("remark", string.Empty)));
                            break;

                        case UserNotFoundException.ResultCode.NoConmasUserFailure:
                            xResult.Add(new XElement("loginResult",
                                new XElement("code", 9),
                                new XElement("remark", string.Empty)));
                            break;

                        default:
                            throw new Exception("Invalid UserNotFoundException ResultCode.");
                    }

                    return;
                }
                // ユーザ認証失敗時
                catch (AuthFailureException ex)
                {
                    // A wrong user or password yields code 1 "AuthFailure", and the host name is
                    // logged as a warning.
                    Global.logger.Warn(Request.UserHostName, ex);
                    xResult.Add(new XElement("loginResult",
                        new XElement("code", "1"),
                        new XElement("remark", "AuthFailure")));
                    return;
                }

                Session.Add("termType", client);
                Session.Add("physicalId", terminalId);
                Session.Add("termVersion", version);
                // Terminal details go into the session only after authentication succeeded without
                // a redirect. The loginResult written next takes its code from
                // AuthManager.CheckTerminal rather than a fixed 0, and a failed password change
                // can later overwrite that code with 1.
                Session.Add("platform", platform);

                //バージョン情報の取得
                XElement xVersion = conMasUtil.GetDataVersion();

                //ログイン結果の格納
                xResult.Add(new XElement("loginResult",
                    new XElement("code", (int)AuthManager.CheckTerminal()),
                    new XElement("serverVersion", ConMasUtility.GetServerVersion()),
                    new XElement("remark", string.Empty),
                    new XElement("menuVersion", GetVersionItem(xVersion, "menuVersion"))));

                //カスタムマスタの自動更新の取得
                string autoCustomMasterUpdate = conMasUtil.GetMstCommonValue("IPAD_SETTING", "AUTO_CUSTOM_MASTER_UPDATING");
                // Any value other than "0" or "1", including null, is sent as "0".
                if (autoCustomMasterUpdate != "0" && autoCustomMasterUpdate != "1")
                    autoCustomMasterUpdate = "0";

                //i-Repo iPad 設定情報の格納
                xResult.Add(new XElement("iPadSetting",
                        new XElement("customMaster",
                            new XElement("isAutoUpdating", autoCustomMasterUpdate),
                            GetVersionItem(xVersion, "lastUpdateLabel"),
                            GetVersionItem(xVersion, "lastUpdateMaster")
                            )
                        )
                    );

                // Each of these four iPadSetting entries is first added with a default and then
                // overwritten when the master value is not empty. For example, an empty
                // INTERNAL_IMAGE_FORMAT leaves "png".
                xResult.Element("iPadSetting").Add(
                        new XElement("internalImageFormat", "png")
                    );
                
                string internalImageFormat = conMasUtil.GetMstCommonValue("IPAD_SETTING"
                    , "INTERNAL_IMAGE_FORMAT");
                // Only a non-empty master value replaces the "png" default.
                if (!string.IsNullOrEmpty(internalImageFormat))
                    xResult.Element("iPadSetting").Element("internalImageFormat").Value = internalImageFormat;

                xResult.Element("iPadSetting").Add(
                        new XElement("internalImageSize", "0")
                    );

                string internalImageSize = conMasUtil.GetMstCommonValue("IPAD_SETTING"
                    , "INTERNAL_IMAGE_SIZE");
                // An empty INTERNAL_IMAGE_SIZE keeps the default "0".
                if (!string.IsNullOrEmpty(internalImageSize))
                    xResult.Element("iPadSetting").Element("internalImageSize").Value = internalImageSize;

                xResult.Element("iPadSetting").Add(
                        new XElement("responseMessageMode", "0")
                    );

                string responseMessageMode = conMasUtil.GetMstCommonValue("IPAD_SETTING"
                    , "RESPONSE_MESSAGE_MODE");
                // An empty RESPONSE_MESSAGE_MODE keeps the default "0".
                if (!string.IsNullOrEmpty(responseMessageMode))
                    xResult.Element("iPadSetting").Element("responseMessageMode").Value = responseMessageMode;

                xResult.Element("iPadSetting").Add(
                        new XElement("logOutputMode", "0")
                    );

                string logOutputMode = conMasUtil.GetMstCommonValue("IPAD_SETTING"
                    , "LOG_OUTPUT_MODE");
                // An empty LOG_OUTPUT_MODE keeps the default "0".
                if (!string.IsNullOrEmpty(logOutputMode))
                    xResult.Element("iPadSetting").Element("logOutputMode").Value = logOutputMode;

                // The MobileIron element depends on client and terminalId. It is appended only
                // when the license returns one.
                XElement xMobileIron = license.GetMobileIronElement(connectionManager, client, terminalId);
                if (xMobileIron != null)
                    xResult.Element("iPadSetting").Add(xMobileIron);

                // The BizMobile element is appended only when the license returns a non-null
                // element.
                XElement xBizMobile = license.GetBizMobileElement(connectionManager);
                if (xBizMobile != null)
                    xResult.Element("iPadSetting").Add(xBizMobile);

                // AmiVoice settings are added only for users whose AmiVoiceEnable value in
                // AuthManager.UserInfo is "1", and only when the license returns an element.
                if (AuthManager.UserInfo.AmiVoiceEnable == "1")
                {
                    XElement xAmiVoice = license.GetAmiVoiceElement();
                    if (xAmiVoice != null)
                        xResult.Element("iPadSetting").Add(xAmiVoice);
                }

                // This logger is used only by the password-change branch below, to record the
                // user's data before and after the change.
                UserAccountOperationLog userAccountOperationLog = new UserAccountOperationLog(connectionManager);
                // Both the admin user and ME-ID logins skip the whole passwordSetting section, so
                // neither a password change nor an expiry value is sent for them.
                string conmasAdminUserId = ConMasUtility.GetConmasAdminUserId();

                // conMas ユーザはパスワード変更対象外
                if (user != conmasAdminUserId
                    && authenticationType != "2")
                {
                    // Any value other than "0" or "1" is sent as "0".
                    string isEnablePasswordChange = conMasUtil.GetMstCommonValue("PASSWORD_SETTING", "ENABLE_PASSWORD_CHANGE");
                    if (isEnablePasswordChange != "0" && isEnablePasswordChange != "1")
                        isEnablePasswordChange = "0";

                    xResult.Add(new XElement("passwordSetting",
                        new XElement("enablePasswordChange", isEnablePasswordChange)));

                    // ビジネスクラス
                    //パスワードを変更する
                    if (!string.IsNullOrEmpty(newPassword))
                    {
                        // CheckPasswordStrength sets six flags from the user, the new password and
                        // the current password. A flag of "1" marks a rule the new password fails.
                        UserPasswordStrengthBiz userPasswordStrengthBiz = new UserPasswordStrengthBiz(connectionManager);
                        userPasswordStrengthBiz.CheckPasswordStrength(user, newPassword, password);

                        // パスワード強度 - 1つでも条件を満たさない場合
                        if (userPasswordStrengthBiz.IsMixedCase == "1" || userPasswordStrengthBiz.IsNumbers == "1"
                            || userPasswordStrengthBiz.IsSymbols == "1" || userPasswordStrengthBiz.IsLength == "1"
                            || userPasswordStrengthBiz.IsAllowSame == "1"
                            || userPasswordStrengthBiz.IsSimilar == "1")
                        {
                            // A rejected new password turns the login result into code 1, although
                            // authentication succeeded. InsertOperationLog therefore records
                            // WrongPassword, and the client receives the per-rule flags.
                            xResult.Element("loginResult").Element("code").Value = "1";

                            // パスワードのステータス情報
                            xResult.Element("passwordSetting").Add(
                                new XElement("passwordStrength",
                                    new XElement("includeMixedCase", userPasswordStrengthBiz.IsMixedCase),
                                    new XElement("includeNumbers", userPasswordStrengthBiz.IsNumbers),
                                    new XElement("includeSymbols", userPasswordStrengthBiz.IsSymbols),
                                    new XElement("passwordLength", userPasswordStrengthBiz.IsLength),
                                    new XElement("allowSamePassword", userPasswordStrengthBiz.IsAllowSame),
                                    new XElement("similarPassword", userPasswordStrengthBiz.IsSimilar)
                                )
                            );
                        }
                        // パスワードを変更する
                        else
                        {
                            // The user's data is read before the update so that UpdateUserWeb can
                            // log the change against the earlier values.
                            UserInfo beforeInfo = userAccountOperationLog.GetUserInfo(user);

                            // The password is stored here, and isChangePass makes the finally
                            // block abandon the session after the response is written.
                            conMasUtil.UpdateNewPasswordTran(user, newPassword, terminalId);
                            isChangePass = true;
                            userAccountOperationLog.UpdateUserWeb(beforeInfo, client, terminalId, version, platform, Request);
                        }
                    }

                    // The expiry value is appended whether or not a new password was sent.
                    string passwordExpiration = conMasUtil.CheckExpiration(user);
                    xResult.Element("passwordSetting").Add(new XElement("passwordExpiration", passwordExpiration));
                }

                // The AirWatch values are read in a fixed order, and the indexes 0 to 5 used below
                // depend on that order.
                if (license.LicenseBase.AirWatch)
                {
                    List<string> lisAirWatch = new List<string>();
                    lisAirWatch.Add(conMasUtil.GetMstCommonValue("AIR_WATCH", "SERVER"));
                    lisAirWatch.Add(conMasUtil.GetMstCommonValue("AIR_WATCH", "API_KEY"));
                    lisAirWatch.Add(conMasUtil.GetMstCommonValue("AIR_WATCH", "USER_ID"));
                    lisAirWatch.Add(conMasUtil.GetMstCommonValue("AIR_WATCH", "PASSWORD"));
                    lisAirWatch.Add(conMasUtil.GetMstCommonValue("AIR_WATCH", "PROFILE_ID_RESTRICTION_ON"));
                    lisAirWatch.Add(conMasUtil.GetMstCommonValue("AIR_WATCH", "PROFILE_ID_RESTRICTION_OFF"));

                    // IsNotExit stays true only when all six values are null or empty. For
                    // example, with only SERVER set the element is still sent, with the other five
                    // fields empty.
                    bool IsNotExit = true;
                    foreach (string value in lisAirWatch)
                    {
                        if (!string.IsNullOrEmpty(value))
                        {
                            IsNotExit = false;
                            break;
                        }
                    }

                    if (!IsNotExit)
                    {
                        xResult.Add(new XElement("airWatch",
                            new XElement("server", lisAirWatch[0]),
                            new XElement("apiKey", lisAirWatch[1]),
                            new XElement("userId", lisAirWatch[2]),
                            new XElement("password", lisAirWatch[3]),
                            new XElement("profileIdRestrictionOn", lisAirWatch[4]),
                            new XElement("profileIdRestrictionOff", lisAirWatch[5])
                        ));
                    }
                }


                // The approve mode is sent as "1" when IsDefinitionApproveMode is true, otherwise
                // "0".
                string definitionApproveMode = "0";
                if (ConMasUtility.IsDefinitionApproveMode(connectionManager))
                    definitionApproveMode = "1";
                xResult.Add(new XElement("definitionApproveMode", definitionApproveMode));

                // The two FreeDraw formats are sent as read. A null value produces an empty
                // element.
                xResult.Add(new XElement("pdfFreeDrawFormat", 
                    conMasUtil.GetMstCommonValue("OUTPUT_SETTING", "PDF_FREE_DRAW_FORMAT")));
                xResult.Add(new XElement("excelFreeDrawFormat", 
                    conMasUtil.GetMstCommonValue("OUTPUT_SETTING", "EXCEL_FREE_DRAW_FORMAT")));
                string imageSaveMode = conMasUtil.GetMstCommonValue("IMAGE_SAVE_SETTING", "IMAGE_SAVE_MODE");
                // imageSaveMode is omitted entirely when the master value is empty.
                if (!string.IsNullOrEmpty(imageSaveMode))
                {
                    xResult.Add(new XElement("imageSaveMode", 
                        imageSaveMode));
                }

                //function_settingオブジェクト開始
                xResult.Add(new XElement("functionSetting"));
                //ID検索機能フラグ
                xResult.Element("functionSetting")
                                    .Add(new XElement("idSearch",
                                                conMasUtil.GetMstCommonValue("FUNCTION_SETTING", 
                                                                             "ID_SEARCH",
                                                                             "")));

                //強制アップデート
                var versionIOS = conMasUtil.GetMstCommonValue("APPLICATION_VERSION_CHECK", "IOS");
                // An empty value or "0" disables the forced update. Otherwise the three
                // force-update elements are sent only when the client version fails CompareVersion
                // against the master version.
                if (!string.IsNullOrEmpty(versionIOS) && versionIOS != "0")
                {
                    //比較対象と同じか、新しい場合はパスしたいので逆にしてます
                    if (!ConMasUtility.CompareVersion(version, versionIOS))
                    {
                        xResult.Add(new XElement("forceUpdate",
                            conMasUtil.GetMstCommonValue("APPLICATION_VERSION_CHECK", "FORCE_UPDATE")));
                        xResult.Add(new XElement("forceUpdateMessage",
                            conMasUtil.GetMstCommonValue("APPLICATION_VERSION_CHECK", "FORCE_UPDATE_MASSAGE")));
                        xResult.Add(new XElement("forceUpdateExistLocalReportMessage",
                            conMasUtil.GetMstCommonValue("APPLICATION_VERSION_CHECK", "FORCE_UPDATE_EXIST_LOCAL_REPORT_MASSAGE")));
                    }
                }

                //iRepoPC指摘対応
                string pdfAdjustCellVertical = conMasUtil.GetMstCommonValue("OUTPUT_SETTING", "PDF_ADJUST_CELL_VERTICAL");
                // Only "1" is passed through, and every other value is sent as "0".
                xResult.Add(new XElement("pdfAdjustCellVertical",
                                            (pdfAdjustCellVertical == "1") ? "1" : "0"));
                // Each setting block from here on has its own try/catch, so one failing lookup is
                // logged with the host name and the remaining settings are still added.
                try
                {
                    //レスポンスモードにおける、アプリケーションログ復旧設定
                    string yes = "1";
                    string no = "0";
                    string defaultDays = "0";
                    string defaultZero = "0";
                    int num;

                    string logSaveMode = conMasUtil.GetMstCommonValue("APP_STORAGE_MODE", "LOG");  //0=ファイルを復旧する 1=ファイルを復旧しない
                    string logSaveDay = conMasUtil.GetMstCommonValue("APP_STORAGE_MODE", "LOG_DELETE");
                    string logSendMode = conMasUtil.GetMstCommonValue("APP_STORAGE_MODE", "LOG_SEND_MODE"); //0=都度送信 1=即時送信
                    string imageBackupMode = conMasUtil.GetMstCommonValue("APP_STORAGE_MODE", "IMAGE_BACKUP"); //0=常に送信 1=送信しない
                    string imageBackupSaveDay = conMasUtil.GetMstCommonValue("APP_STORAGE_MODE", "IMAGE_BACKUP_DELETE");
                    string imageBackupSendMode = conMasUtil.GetMstCommonValue("APP_STORAGE_MODE", "IMAGE_BACKUP_SEND_MODE"); //0=都度送信 1=即時送信
                    // The save modes are sent as "1" only for exactly "1". The day counts must
                    // parse as non-negative integers: "7" stays "7", while "-3", "abc" or null
                    // become "0". The send modes pass through any non-empty value.
                    xResult.Add(new XElement("logSaveMode", (logSaveMode == yes) ? yes : no));
                    xResult.Add(new XElement("logSaveDays", (int.TryParse(logSaveDay, out num) && (num >= 0)) ? logSaveDay : defaultDays));
                    xResult.Add(new XElement("logSendMode", !string.IsNullOrEmpty(logSendMode) ? logSendMode : defaultZero));
                    xResult.Add(new XElement("backupImageSaveMode", (imageBackupMode == yes) ? yes : no));
                    xResult.Add(new XElement("backupImageSaveDays", (int.TryParse(imageBackupSaveDay, out num) && (num >= 0)) ? imageBackupSaveDay : defaultDays));
                    xResult.Add(new XElement("backupImageSendMode", !string.IsNullOrEmpty(imageBackupSendMode) ? imageBackupSendMode : defaultZero));
                }
                catch (Exception ex) 
                {
                    Global.logger.Error(Request.UserHostName + ": Application log recovery error.");
                    Global.logger.Error(Request.UserHostName, ex);
                }

                //[定期帳票自動DL設定]
                try
                {
                    string yes = "1";
                    string no = "0";
                    string defaultZero = "0";

                    string autoDownload = conMasUtil.GetMstCommonValue("SCHEDULE_SETTING", "AUTO_DOWNLOAD");
                    // autoDownload is always sent, as "1" or "0".
                    xResult.Add(new XElement("autoDownload", (autoDownload == yes) ? yes : no));

                    // The timing and open settings are sent only when auto download is on. Timing
                    // passes any non-empty value through, and open is normalised to "1" or "0".
                    if (autoDownload == yes)
                    {
                        string autoDownloadTiming = conMasUtil.GetMstCommonValue("SCHEDULE_SETTING", "AUTO_DOWNLOAD_TIMING");
                        string autoDownloadOpen = conMasUtil.GetMstCommonValue("SCHEDULE_SETTING", "AUTO_DOWNLOAD_OPEN");
                        xResult.Add(new XElement("autoDownloadTiming", !string.IsNullOrEmpty(autoDownloadTiming) ? autoDownloadTiming : defaultZero));
                        xResult.Add(new XElement("autoDownloadOpen", (autoDownloadOpen == yes) ? yes : no));
                    }
                }
                catch (Exception ex)
                {
                    Global.logger.Error(Request.UserHostName + ": Scheduled report auto download error.");
                    Global.logger.Error(Request.UserHostName, ex);
                }

                //未記入不要か
                try
                {
                    // 未記入不要のレスポンスモード 0:チェックしない 1:チェックする
                    // 未記入不要以外は -1 を返す
                    string noNeedToFillOutMode = conMasUtil.GetMstCommonValue("NO_NEED_TO_FILL_OUT", "MODE");
                    // Only "0" or "1" pass through. Empty or any other value becomes "-1", which
                    // the existing comment describes as the value for when the feature is not in
                    // use.
                    if (string.IsNullOrEmpty(noNeedToFillOutMode) ||
                        (noNeedToFillOutMode != "0" && noNeedToFillOutMode != "1"))
                    {
                        noNeedToFillOutMode = "-1";
                    }
                    xResult.Add(new XElement("noNeedToFillOutMode", noNeedToFillOutMode));
                }
                catch (Exception ex)
                {
                    Global.logger.Error(Request.UserHostName + ": noNeedToFillOutMode error.");
                    Global.logger.Error(Request.UserHostName, ex);
                }

                //完了済み報告書の備考欄表示
                try
                {
                    string yes = "1";
                    string no = "0";

                    string completeEditDisplayType = conMasUtil.GetMstCommonValue("TABLET_SETTING", "COMPLETE_EDIT_DISPLAY_TYPE");
                    // Only "1" is sent as "1", and everything else as "0".
                    xResult.Add(new XElement("completeEditDisplayType", (completeEditDisplayType == yes) ? yes : no));
                }
                catch (Exception ex)
                {
                    Global.logger.Error(Request.UserHostName + ": Completed report display mode response error.", ex);
                }

                //FreeDraw画像品質
                try
                {
                    var freeDrawImageQuality = conMasUtil.GetMstCommonValue("TABLET_SETTING",
                                                                            "FREE_DRAW_IMAGE_QUALITY");
                    // The image quality is sent as "1" only when the master value is "1",
                    // otherwise "0".
                    xResult.Add(new XElement("freeDrawImageQuality", freeDrawImageQuality == "1" ? "1" : "0"));
                }
                catch (Exception ex)
                {
                    Global.logger.Error(Request.UserHostName + ": Failed to generate 'freeDrawImageQuality' element of the response xml.", ex);
                }

                // 項目情報の表示立ち上げ時初期値設定
                try
                {
                    var coYDefaultVal = conMasUtil.GetMstCommonValue("COPY_SETTING", "DISPLAY_DEFAULT_VALUE");
                    // Unlike most settings, displayDefaultValue is left out of the response unless
                    // the master value is exactly "0" or "1".
                    if (coYDefaultVal == "0" || coYDefaultVal == "1")
                    {
                        xResult.Add(new XElement("displayDefaultValue", coYDefaultVal));
                    }
                }
                catch (Exception ex)
                {
                    Global.logger.Error(Request.UserHostName + ": displayDefaultValue response error.", ex);
                }

                // Windowsの描画方法
                try
                {
                    var windowsImageMode = conMasUtil.GetMstCommonValue("TABLET_SETTING", "WINDOWS_IMAGE_MODE");
                    // The Windows image mode is sent as "1" only for "1", otherwise "0".
                    xResult.Add(new XElement("windowsImageMode", windowsImageMode == "1" ? "1" : "0"));
                }
                catch (Exception ex)
                {
                    Global.logger.Error(Request.UserHostName + ": windowsImageMode response error.", ex);
                }

                //生体認証機能の使用
                try
                {
                    // This value is read per terminal. For FreeDraw terminals client was rewritten
                    // to "i-Repo FreeDraw" earlier, so the lookup uses that name, and a blank
                    // result becomes "0".
                    var strUseBiometrics = conMasUtil.GetTerminalUseBiometrics(terminalId, client);
                    if (string.IsNullOrWhiteSpace(strUseBiometrics))
                        strUseBiometrics = "0";
                    xResult.Add(new XElement("useBiometrics", strUseBiometrics));
                }
                catch (Exception ex)
                {
                    Global.logger.Error(Request.UserHostName + ": useBiometrics response error.", ex);
                }

                // Scandit使用フラグ
                try
                {
                    // Same per-terminal lookup as biometrics, also keyed by the possibly rewritten
                    // client. Blank becomes "0".
                    var useScandit = conMasUtil.GetTerminalUseScandit(terminalId, client);
                    if (string.IsNullOrWhiteSpace(useScandit))
                        useScandit = "0";
                    xResult.Add(new XElement("useScandit", useScandit));
                }
                catch (Exception ex)
                {
                    Global.logger.Error(Request.UserHostName + ": useScandit response error.", ex);
                }

                // Excel出力モード
                try
                {
                    var excelOutputMode = conMasUtil.GetMstCommonValue("OUTPUT_SETTING", "EXCEL_OUTPUT_MODE");
                    // The Excel output mode is sent as "1" only for "1", otherwise "0".
                    xResult.Add(new XElement("excelOutputMode", excelOutputMode == "1" ? "1" : "0"));
                }
                catch (Exception ex)
                {
                    Global.logger.Error(Request.UserHostName + ": ExcelOutputMode response error.", ex);
                }

                // 他人の報告書を保持するモード
                try
                {
                    var lockClusterNetworkClearModeIOS = conMasUtil.GetMstCommonValue("TABLET_SETTING", "LOCK_CLUSTER_NETWORK_CLEAR_MODE_IOS");//IOSのマスタ値
                    // The two flags are normalised in opposite directions. For iOS, only "0" gives
                    // "0" and anything else, including null, gives "1". For Windows, only "1"
                    // gives "1".
                    xResult.Add(new XElement("lockClusterNetworkClearModeIOS", (lockClusterNetworkClearModeIOS == "0") ? "0" : "1"));//未指定、0以外で無効
                    var lockClusterNetworkClearModeWIN = conMasUtil.GetMstCommonValue("TABLET_SETTING", "LOCK_CLUSTER_NETWORK_CLEAR_MODE_WIN");//WINDOWSのマスタ値
                    xResult.Add(new XElement("lockClusterNetworkClearModeWIN", (lockClusterNetworkClearModeWIN == "1") ? "1" : "0"));
                    //WINDOWS値は後方互換性確保のためロジックはIOSと逆
                }
                catch (Exception ex)
                {
                    Global.logger.Error(Request.UserHostName + ":lockClusterNetworkClearMode response error.", ex);
                }

                // フリーデュオの数量入力時に入力規制文言入力有無で切り替え計算をするかを決定するマスタ値
                try
                {
                    var useCalculateToggleStringValue = conMasUtil.GetMstCommonValue("TABLET_SETTING", "USE_CALCULATE_TOGGLE_STRING_VALUE");
                    // Only an exact "0" gives "0". Null or any other value gives "1".
                    xResult.Add(new XElement("UseCalculateToggleStringValue", (useCalculateToggleStringValue == "0") ? "0" : "1"));
                }
                catch (Exception ex)
                {
                    Global.logger.Error(Request.UserHostName + ": UseCalculateToggleStringValue response error.", ex);
                }

                // 日付・数量の計算を即時行うか遅延で行うかのマスタ値
                try
                {
                    var calculateThresholdTypeIOS = conMasUtil.GetMstCommonValue("TABLET_SETTING", "CALCULATE_THRESHOLD_TYPE_IOS");//IOSのマスタ値
                    // This uses the same opposite normalisation as the lock-cluster flags: iOS
                    // defaults to "1" and Windows defaults to "0".
                    xResult.Add(new XElement("calculateThresholdTypeIOS", (calculateThresholdTypeIOS == "0") ? "0" : "1"));//未指定、0以外で無効
                    var calculateThresholdTypeWIN = conMasUtil.GetMstCommonValue("TABLET_SETTING", "CALCULATE_THRESHOLD_TYPE_WIN");//WINDOWSのマスタ値
                    xResult.Add(new XElement("calculateThresholdTypeWIN", (calculateThresholdTypeWIN == "1") ? "1" : "0"));
                    //WINDOWS値は後方互換性確保のためロジックはIOSと逆
                }
                catch (Exception ex)
                {
                    Global.logger.Error(Request.UserHostName + ": calculateThresholdType response error.", ex);
                }

                // 複写自動入力使用するかどうか(WIN用のみあればよいのでこのように実施）
                try
                {
                    var carboncopyAutoinputModeWIN = conMasUtil.GetMstCommonValue("TABLET_SETTING", "CARBONCOPY_AUTOINPUT_MODE_WIN");
                    // The carbon-copy auto-input mode is sent as "1" only for "1", otherwise "0".
                    xResult.Add(new XElement("carboncopyAutoinputModeWIN", (carboncopyAutoinputModeWIN == "1") ? "1" : "0"));
                }
                catch (Exception ex)
                {
                    Global.logger.Error(Request.UserHostName + ": carboncopyAutoinputModeWIN response error.", ex);
                }

                // i-Repo FreeDraw Onlyライセンスを利用しているかどうか
                try
                {
                    string freeDrawOnlyLicense = "0";
                    // This reports the license itself, independent of the client type. The earlier
                    // FreeDraw-only refusal means a non-FreeDraw client that reaches this point
                    // will see "0" unless HasFreeDrawOnlyLicence and LicenseBase.FreeDrawOnly
                    // disagree.
                    if (conMasUtil.HasFreeDrawOnlyLicence())
                    {
                        freeDrawOnlyLicense = "1";
                    }
                    xResult.Add(new XElement("freeDrawOnlyLicense", freeDrawOnlyLicense));
                }
                catch (Exception ex)
                {
                    Global.logger.Error(Request.UserHostName + ": i-Repo FreeDraw OnlyLicense response error.", ex);
                }

                // 報告書　全体クリアモード(承認用)
                try
                {
                    var approveClusterClearMode = conMasUtil.GetMstCommonValue("TABLET_SETTING", "APPROVE_CLUSTER_CLEAR_MODE");
                    // Three values are valid here: "1" and "2" pass through, and anything else
                    // becomes "0".
                    xResult.Add(new XElement("ApproveClusterClearMode", ((approveClusterClearMode == "1") || (approveClusterClearMode == "2")) ? approveClusterClearMode : "0"));
                }
                catch (Exception ex)
                {
                    Global.logger.Error(Request.UserHostName + ": ApproveClusterClearMode response error.", ex);
                }

                // マスタ選択画面の初期表示部分の検索
                try
                {
                    var selectMasterDefaultSearchModeIOS = conMasUtil.GetMstCommonValue("TABLET_SETTING", "SELECT_MASTER_DEFAULT_SEARCH_MODE_IOS");//IOSのマスタ値
                    // The default search mode is sent as "1" only for "1", otherwise "0".
                    xResult.Add(new XElement("SelectMasterDefaultSearchModeIOS", (selectMasterDefaultSearchModeIOS == "1") ? "1" : "0"));
                }
                catch (Exception ex)
                {
                    Global.logger.Error(Request.UserHostName + ": SelectMasterDefaultSearchModeIOS response error.", ex);
                }


                // 撮影写真がExif付きで登録されるかどうか
                try
                {
                    var keepExifData = conMasUtil.GetMstCommonValue("TABLET_SETTING", "KEEP_EXIF_DATA");
                    // keepExifData is sent as "1" only for "1", otherwise "0".
                    xResult.Add(new XElement("keepExifData", (keepExifData == "1") ? "1" : "0"));
                }
                catch (Exception ex)
                {
                    Global.logger.Error(Request.UserHostName + ": keepExifData response error.", ex);
                }

                // EdgeOCR使用フラグ
                try
                {
                    // Same per-terminal lookup as biometrics and Scandit. A blank result becomes
                    // "0".
                    var useEdgeOCR = conMasUtil.GetTerminalUseEdgeOCR(terminalId, client);
                    if (string.IsNullOrWhiteSpace(useEdgeOCR))
                        useEdgeOCR = "0";
                    xResult.Add(new XElement("useEdgeOCR", useEdgeOCR));
                }
                catch (Exception ex)
                {
                    Global.logger.Error(Request.UserHostName + ": useEdgeOCR response error.", ex);
                }
            }
            catch (System.Threading.ThreadAbortException ex)
            {
                // ぽかよけ（vs2012が意味不明の例外を発生させるので）
                Global.logger.Debug(Request.UserHostName, ex);
            }
            // 上記以外の例外発生時
            catch (Exception ex)
            {
                // Any other exception replaces the whole response with the common error document
                // carrying code -1 and the exception message, dropping anything built so far.
                xResult = CommonErrorGenerator.GenerateError(-1, ex.Message);
            }
            finally
            {
                // レスポンスの返却
                try
                {
                    // After the forms-authentication redirect no operation log is written here.
                    // Every other outcome is logged from whatever xResult holds at this point.
                    if (followLogin == false)
                    {

                        // オペレーションログの記録
                        InsertOperationLog(xResult, user, client, terminalId, version, platform);
                    }
                }
                catch (Exception ex)
                {
                    // A failure while logging is only recorded, so the response is still written.
                    Global.logger.Error(ex);
                }
                // The XML is written after logging. On the redirect route this is the empty
                // "conmas" element.
                Response.Write(xResult.ToString());

                // パラメタ変更フラグがＯＮの場合（初回パスワード変更"1"）
                if (isChangePass == true)
                {
                    // セッション情報破棄する
                    Session.Abandon();
                }
            }
        }

        /// <summary>
        /// Returns null when there is no version document or no matching child. XElement ignores
        /// null content, so the caller's element is simply left without that item.
        /// </summary>
        private XElement GetVersionItem(XElement xVersion, string key)
        {
            if (xVersion == null)
                return null;

            return xVersion.Element(key) ?? null;
        }

        /// <summary>
        /// Maps the loginResult code already written into xResult to an OperationLoginContent value
        /// and records one web operation log entry with the terminal details.
        /// </summary>
        private void InsertOperationLog(XElement xResult, string userId, string client, 
                                            string physicalId, string version, string platform)
        {
            //Designerからの確認用アクセス
            if (client == "Designer" && version == "999.9.9999")
                return;
            //限界までシンプルにログ出力

            OperationLoginContent logContent = OperationLoginContent.WrongPassword;
            // The entry starts as WrongPassword with the request's user id. These defaults are
            // kept when xResult has no loginResult or code element.
            UserInfo userInfo = new UserInfo();
            userInfo.UserId = userId;

            if (xResult.Element("loginResult") != null && xResult.Element("loginResult").Element("code") != null)
            {
                // Codes 6 to 9 and any other unlisted value fall to default and are logged as
                // UnknownFailure.
                switch (xResult.Element("loginResult").Element("code").Value)
                {
                    case "-1"://その他エラー
                        userInfo.UserId = userId;
                        logContent = OperationLoginContent.UnknownFailure;
                        break;

                    case "0":
                        // Only a successful code uses the id and name held by AuthManager, so
                        // ME-ID logins are logged with the mapped internal user.
                        userInfo.UserId = AuthManager.UserInfo.UserId;
                        userInfo.UserName = AuthManager.UserInfo.UserName;
                        logContent = OperationLoginContent.Login;
                        break;

                    case "1":
                        userInfo.UserId = userId;
                        logContent = OperationLoginContent.WrongPassword;//パスワードエラー
                        break;

                    case "2":
                        userInfo.UserId = userId;
                        logContent = OperationLoginContent.OldVersion;
                        break;

                    case "3":
                        userInfo.UserId = userId;
                        logContent = OperationLoginContent.StoppedServer;//サーバ停止中
                        break;

                    case "4":
                        userInfo.UserId = userId;
                        logContent = OperationLoginContent.BeforeOperationDate;//運用開始日時の前
                        break;
                    case "5":
                        userInfo.UserId = userId;
                        logContent = OperationLoginContent.AccountLocked;//アカウントロック
                        break;
                    default:
                        userInfo.UserId = userId;
                        logContent = OperationLoginContent.UnknownFailure;
                        break;
                }
            }

            // The log object is disposed by the using block once the entry has been written.
            using (OperationLog log = new OperationLog(connectionManager))
            {
                log.LogOnWeb(userInfo, client, physicalId, version, platform,
                    Session, Request, logContent);
            }
        }
    }
}
