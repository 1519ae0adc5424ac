/*
 * Builds the XML reply that a client gets right after it logs in. The method records the
 * terminal's details in the session, checks the terminal, and then gathers server, license,
 * password and many per-tablet settings into one conmas element. Page_Load drives the whole flow:
 * GetVersionItem pulls optional nodes from the data-version XML, and InsertOperationLog reads the
 * finished reply to decide which login outcome to record. Most settings come from the common
 * master through one utility instance and are narrowed to a fixed set of values before they are
 * added. In the finally step the reply is logged and written, and the session is abandoned if a
 * password change went through.
 */
namespace ConMasWeb.Rests
{
    using System;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.SessionState;
    using Wellarix.BrilaTra.Auth;
    using Wellarix.BrilaTra.Biz;
    using Wellarix.BrilaTra.Biz.API;
    using Wellarix.BrilaTra.Common;
    using static Wellarix.BrilaTra.Common.OperationLogData;
    using Wellarix.BrilaTra.Util;
    using Wellarix.BrilaTra.WebPage;

    /// <summary>
    /// Page for the post-login request. It relies on AuthManager and connectionManager inherited
    /// from ConMasPage throughout Page_Load and InsertOperationLog.
    /// </summary>
    public class FollowLogin : ConMasPage
    {
        #region 構築処理
        /// <summary>Constructor.</summary>
        public FollowLogin()
        {
            // Set in the constructor, so it is already in place when base.Page_Load runs at the
            // start of Page_Load.
            this.AuthenticAct = false;
        }
        #endregion

        #region Pageロード処理
        /// <summary>Pageロード処理.</summary>
        /// <param name="sender">Pageインスタンス.</param>
        /// <param name="e">イベント情報.</param>
        protected override void Page_Load(object sender, EventArgs e)
        {
            Global.logger.Debug("start FollowLogin");
            Global.logger.Debug("After Login SessionId=" + Session.SessionID);

            // Root of the reply. The try block builds it up, and on a general exception it is
            // replaced whole by an error element. Whatever it holds when finally runs is what gets
            // logged and written.
            System.Xml.Linq.XElement xResult = new System.Xml.Linq.XElement("conmas");

            // Set only once a new password has been stored. After writing the reply, finally
            // abandons the session when this is true.
            bool isClearSession = false;
            string userId = string.Empty;
            string language = string.Empty;
            string termType = string.Empty;
            string termPhysicalId = string.Empty;
            string termVersion = string.Empty;
            string newPassword = string.Empty;
            string platform = string.Empty;
            string applicationLanguage = string.Empty;

            // An exception before the per-setting try blocks further down replaces the whole reply
            // with an error. The later blocks each catch their own exceptions.
            try
            {
                // If the base load throws, no parameters have been read yet. The generic catch
                // then builds the error reply while userId is still empty, so the operation log
                // records an empty user id.
                base.Page_Load(sender, e);

                // パラメータ取得
                userId = Request.Params["user"];
                // Request.Params gives null for any key the request omits. newPassword is later
                // tested with IsNullOrEmpty, but the other values are passed on as they are.
                termType = Request.Params["client"];
                termPhysicalId = Request.Params["terminalId"];
                termVersion = Request.Params["version"];
                newPassword = Request.Params["newPassword"];
                platform = Request.Params["platform"];
                applicationLanguage = Request.Params["appLanguage"];

                // 認証マネージャインスタンス作成
                AuthManager authManager = this.AuthManager;
                // Called before anything is stored in the session. If it throws, the session keys
                // below are never written and the reply becomes the error element.
                authManager.AuthenticateUserID(userId);

                // Stores the terminal's identity in the session for later requests. The values are
                // lost again if the session is abandoned at the end of this request.
                Session.Add("termType", termType);
                Session.Add("physicalId", termPhysicalId);
                Session.Add("termVersion", termVersion);
                Session.Add("platform", platform);

                // ユーティリティのインスタンス化
                ConMasUtility utl = new ConMasUtility(this.connectionManager);
                // Source for every GetVersionItem call below. If it is null, the menu and
                // last-update items are simply left out.
                System.Xml.Linq.XElement dataVersionInfo = utl.GetDataVersion();
                // The numeric result of CheckTerminal becomes loginResult/code. The
                // password-strength step may overwrite it with 1, and InsertOperationLog later
                // maps it to a logged outcome.
                xResult.Add(
                    new System.Xml.Linq.XElement(
                        "loginResult",
                        new System.Xml.Linq.XElement("code", (int)authManager.CheckTerminal()),
                        new System.Xml.Linq.XElement("serverVersion", ConMasUtility.GetServerVersion()),
                        new System.Xml.Linq.XElement("remark", string.Empty),
                        new System.Xml.Linq.XElement("menuVersion", this.GetVersionItem(dataVersionInfo, "menuVersion"))));

                // ipadSettingタグ
                string isAutoUpdating = utl.GetMstCommonValue("IPAD_SETTING", "AUTO_CUSTOM_MASTER_UPDATING", string.Empty);
                // Anything other than 0 or 1 is forced to 0. For example, a stored 2 or an empty
                // value yields 0.
                if (isAutoUpdating != "0" && isAutoUpdating != "1")
                {
                    isAutoUpdating = "0";
                }

                // GetVersionItem returns null for a missing key, and LINQ to XML ignores null
                // content. So absent version items do not appear under customMaster.
                xResult.Add(
                    new System.Xml.Linq.XElement(
                        "iPadSetting",
                        new System.Xml.Linq.XElement(
                            "customMaster",
                            new System.Xml.Linq.XElement("isAutoUpdating", isAutoUpdating),
                            this.GetVersionItem(dataVersionInfo, "lastUpdateLabel"),
                            this.GetVersionItem(dataVersionInfo, "lastUpdateMaster"))));

                // 画像出力形式 
                xResult.Element("iPadSetting").Add(new System.Xml.Linq.XElement("internalImageFormat", "png"));
                // The element is added first with a default and overwritten only when the master
                // holds a non-empty value, so the reply always carries it. responseMessageMode and
                // logOutputMode below follow the same pattern, with 0 as their default.
                string internalImageFormat = utl.GetMstCommonValue("IPAD_SETTING", "INTERNAL_IMAGE_FORMAT", string.Empty);
                if (!string.IsNullOrEmpty(internalImageFormat))
                {
                    xResult.Element("iPadSetting").Element("internalImageFormat").Value = internalImageFormat;
                }

                // レスポンスメッセージ出力モード
                xResult.Element("iPadSetting").Add(new System.Xml.Linq.XElement("responseMessageMode", "0"));
                string responseMessageMode = utl.GetMstCommonValue("IPAD_SETTING", "RESPONSE_MESSAGE_MODE", string.Empty);
                if (!string.IsNullOrEmpty(responseMessageMode))
                {
                    xResult.Element("iPadSetting").Element("responseMessageMode").Value = responseMessageMode;
                }

                // ログ出力モード
                xResult.Element("iPadSetting").Add(new System.Xml.Linq.XElement("logOutputMode", "0"));
                string logOutputMode = utl.GetMstCommonValue("IPAD_SETTING", "LOG_OUTPUT_MODE", string.Empty);
                if (!string.IsNullOrEmpty(logOutputMode))
                {
                    xResult.Element("iPadSetting").Element("logOutputMode").Value = logOutputMode;
                }

                // MobileIronの場合
                License lic = new License(this.connectionManager);
                // These license helpers may return null. Only a non-null element is appended to
                // iPadSetting, here and for the next helper.
                System.Xml.Linq.XElement xMobileIron = lic.GetMobileIronElement(this.connectionManager, termType, termPhysicalId);
                if (xMobileIron != null)
                {
                    xResult.Element("iPadSetting").Add(xMobileIron);
                }

                // BizMobileの場合
                System.Xml.Linq.XElement xBizMobile = lic.GetBizMobileElement(this.connectionManager);
                if (xBizMobile != null)
                {
                    xResult.Element("iPadSetting").Add(xBizMobile);
                }

                // AmiVoiceの場合
                if (this.AuthManager.UserInfo.AmiVoiceEnable == "1")
                {
                    // Reached only when the user's flag equals the string 1. Any other value,
                    // including null, skips this element.
                    System.Xml.Linq.XElement xAmiVoice = lic.GetAmiVoiceElement();
                    if (xAmiVoice != null)
                    {
                        xResult.Element("iPadSetting").Add(xAmiVoice);
                    }
                }
                
                // ユーザ操作ログDBインスタンス作成
                UserAccountOperationLog userOperationLog = new UserAccountOperationLog(this.connectionManager);

                // パスワード変更処理（パラメータからnewPasswordが渡されてきた場合は、パスワード変更を実施する）
                string adminUserId = ConMasUtility.GetConmasAdminUserId();
                // The admin user gets no passwordSetting element at all. So it has no password
                // change and no expiry check, and InsertOperationLog can never classify its
                // failure as a strength failure.
                if (userId != adminUserId)
                {
                    // パスワード変更有効
                    string enablePasswordChange = utl.GetMstCommonValue("PASSWORD_SETTING", "ENABLE_PASSWORD_CHANGE", string.Empty);
                    // Same narrowing as the auto-update flag: only 0 or 1 pass, and everything
                    // else becomes 0.
                    if (enablePasswordChange != "0" && enablePasswordChange != "1")
                    {
                        enablePasswordChange = "0";
                    }

                    // passwordSetting must exist here, because the strength and expiration
                    // elements are added under it further down.
                    xResult.Add(
                        new System.Xml.Linq.XElement(
                            "passwordSetting", 
                            new System.Xml.Linq.XElement("enablePasswordChange", enablePasswordChange)));

                    // 新パスワード指定あり
                    if (!string.IsNullOrEmpty(newPassword))
                    {
                        // パスワード変更
                        UserPasswordStrengthBiz userPasswordStrengthBiz = new UserPasswordStrengthBiz(this.connectionManager);

                        // Fills the Is* flags on the biz object, and those flags are read right
                        // after, so this call must come first. The language argument is the local
                        // variable set to empty at the top of the method.
                        userPasswordStrengthBiz.CheckPasswordStrength(userId, newPassword, language);

                        // Any flag equal to 1 counts as a failed rule. For example, IsLength at 1
                        // with all the others at 0 still rejects the password.
                        if (userPasswordStrengthBiz.IsMixedCase == "1"
                         || userPasswordStrengthBiz.IsNumbers == "1"
                         || userPasswordStrengthBiz.IsSymbols == "1"
                         || userPasswordStrengthBiz.IsLength == "1"
                         || userPasswordStrengthBiz.IsAllowSame == "1"
                         || userPasswordStrengthBiz.IsSimilar == "1")
                        {
                            // Overwrites whatever CheckTerminal returned with 1. The
                            // passwordStrength child added next is what lets InsertOperationLog
                            // log this as a strength failure rather than a plain one.
                            xResult.Element("loginResult").Element("code").Value = "1";
                            xResult.Element("passwordSetting").Add(new System.Xml.Linq.XElement("passwordStrength",
                                                                                          new System.Xml.Linq.XElement("includeMixedCase", userPasswordStrengthBiz.IsMixedCase),
                                                                                          new System.Xml.Linq.XElement("includeNumbers", userPasswordStrengthBiz.IsNumbers),
                                                                                          new System.Xml.Linq.XElement("includeSymbols", userPasswordStrengthBiz.IsSymbols),
                                                                                          new System.Xml.Linq.XElement("passwordLength", userPasswordStrengthBiz.IsLength),
                                                                                          new System.Xml.Linq.XElement("allowSamePassword", userPasswordStrengthBiz.IsAllowSame),
                                                                                          new System.Xml.Linq.XElement("similarPassword", userPasswordStrengthBiz.IsSimilar)));
                        }
                        else
                        {
                            // Read before the update, so UpdateUserWeb receives the user record as
                            // it was fetched before the password changed.
                            UserInfo userInfo = userOperationLog.GetUserInfo(userId);

                            // The new password is stored only on this branch, which is why the
                            // session is cleared only when this branch runs.
                            utl.UpdateNewPasswordTran(userId, newPassword, termPhysicalId);
                            // Set after the store. If UpdateNewPasswordTran throws, the session
                            // stays intact while the generic catch builds the error reply.
                            isClearSession = true;

                            // A failure here comes after isClearSession is set, so the session is
                            // still abandoned even though the reply becomes an error.
                            userOperationLog.UpdateUserWeb(userInfo, termType, termPhysicalId, termVersion, platform, this.Request);
                        }
                    }

                    // パスワード有効期限
                    string passwordExpiration = utl.CheckExpiration(userId);
                    // Added on every non-admin path, and checked after any password change made by
                    // this request.
                    xResult.Element("passwordSetting").Add(new System.Xml.Linq.XElement("passwordExpiration", passwordExpiration));
                }

                // AirWatch設定
                if (lic.LicenseBase.AirWatch)
                {
                    // The six settings are read in a fixed order, and the indexes 0 to 5 used when
                    // building the element depend on that order.
                    var listData = new List<string>();
                    listData.Add(utl.GetMstCommonValue("AIR_WATCH", "SERVER", string.Empty));
                    listData.Add(utl.GetMstCommonValue("AIR_WATCH", "API_KEY", string.Empty));
                    listData.Add(utl.GetMstCommonValue("AIR_WATCH", "USER_ID", string.Empty));
                    listData.Add(utl.GetMstCommonValue("AIR_WATCH", "PASSWORD", string.Empty));
                    listData.Add(utl.GetMstCommonValue("AIR_WATCH", "PROFILE_ID_RESTRICTION_ON", string.Empty));
                    listData.Add(utl.GetMstCommonValue("AIR_WATCH", "PROFILE_ID_RESTRICTION_OFF", string.Empty));

                    // The group is sent only if at least one of the six values is non-empty. If
                    // all six are empty or null, nothing is added.
                    var isEmptyAirWatch = true;
                    foreach (var item in listData)
                    {
                        if (!string.IsNullOrEmpty(item))
                        {
                            isEmptyAirWatch = false;
                            break;
                        }
                    }

                    if (!isEmptyAirWatch)
                    {
                        xResult.Add(
                            new System.Xml.Linq.XElement(
                                "airWatch",
                                new System.Xml.Linq.XElement("server", listData[0]),
                                new System.Xml.Linq.XElement("apiKey", listData[1]),
                                new System.Xml.Linq.XElement("userId", listData[2]),
                                new System.Xml.Linq.XElement("password", listData[3]),
                                new System.Xml.Linq.XElement("profileIdRestrictionOn", listData[4]),
                                new System.Xml.Linq.XElement("profileIdRestrictionOff", listData[5])));
                    }
                }

                // 定義反映承認モード設定取得
                string definitionApproveMode = "0";
                // definitionApproveMode becomes 1 only when the utility reports the mode as on.
                // Otherwise the default 0 stays.
                if (ConMasUtility.IsDefinitionApproveMode(this.connectionManager))
                {
                    definitionApproveMode = "1";
                }
                xResult.Add(new System.Xml.Linq.XElement("definitionApproveMode", definitionApproveMode));

                // 出力設定の取得
                xResult.Add(new System.Xml.Linq.XElement("pdfFreeDrawFormat", utl.GetMstCommonValue("OUTPUT_SETTING", "PDF_FREE_DRAW_FORMAT", string.Empty)));
                // Both output-format values go out as read, with no narrowing, so an empty or null
                // value yields an empty element.
                xResult.Add(new System.Xml.Linq.XElement("excelFreeDrawFormat", utl.GetMstCommonValue("OUTPUT_SETTING", "EXCEL_FREE_DRAW_FORMAT", string.Empty)));

                // 実装画像保存モード
                string imageSaveMode = utl.GetMstCommonValue("IMAGE_SAVE_SETTING", "IMAGE_SAVE_MODE", string.Empty);
                // imageSaveMode is left out entirely when the setting is empty, unlike the output
                // formats above, which are always present.
                if (!string.IsNullOrEmpty(imageSaveMode))
                {
                    xResult.Add(new System.Xml.Linq.XElement("imageSaveMode", imageSaveMode));
                }

                // 機能設定（IDSearch：'0',　無効 '1',  有効）
                xResult.Add(new System.Xml.Linq.XElement("functionSetting"));
                // idSearch is passed through unchanged, so any stored text, including empty,
                // reaches the client.
                xResult.Element("functionSetting").Add(new System.Xml.Linq.XElement("idSearch", utl.GetMstCommonValue("FUNCTION_SETTING", "ID_SEARCH", "")));

                // バージョンチェック(次期バージョンの有無の確認処理を追加)
                string applicationVersion = utl.GetMstCommonValue("APPLICATION_VERSION_CHECK", "IOS", string.Empty);
                // The check runs only when a required version is configured and is not 0. The
                // three forced-update elements are added only when CompareVersion returns false
                // for the terminal's reported version against that value.
                if (!string.IsNullOrEmpty(applicationVersion) && applicationVersion != "0")
                {
                    if (!ConMasUtility.CompareVersion(termVersion, applicationVersion))
                    {
                        xResult.Add(new System.Xml.Linq.XElement("forceUpdate", utl.GetMstCommonValue("APPLICATION_VERSION_CHECK", "FORCE_UPDATE", string.Empty)));
                        xResult.Add(new System.Xml.Linq.XElement("forceUpdateMessage", utl.GetMstCommonValue("APPLICATION_VERSION_CHECK", "FORCE_UPDATE_MASSAGE", string.Empty)));
                        xResult.Add(new System.Xml.Linq.XElement("forceUpdateExistLocalReportMessage"
                            , utl.GetMstCommonValue("APPLICATION_VERSION_CHECK", "FORCE_UPDATE_EXIST_LOCAL_REPORT_MASSAGE", string.Empty)));
                    }
                }

                // PDF設定情報
                string pdfAdjustCellVertical = utl.GetMstCommonValue("OUTPUT_SETTING", "PDF_ADJUST_CELL_VERTICAL", string.Empty);
                // Only an exact 1 yields 1. Anything else, including empty or null, yields 0.
                xResult.Add(new System.Xml.Linq.XElement("pdfAdjustCellVertical", pdfAdjustCellVertical != "1" ? "0" : "1"));

                // From here on, each setting group has its own try block. A failure in one is
                // logged, only that group is missing from the reply, and the rest still goes out.
                try
                {
                    // Default Values
                    string ON = "1";
                    string OFF = "0";
                    string DEFAULT_SAVE_DAYS = "0";
                    // Every comparison against these constants is plain string equality on
                    // whatever GetMstCommonValue returns.
                    string IMMEDIATELY = "0";

                    // Parameter Values
                    int outputInteger;

                    // All six values are read before any element is added. So a failed read here
                    // leaves out the whole log and backup-image group.
                    string paramLogSaveMode = utl.GetMstCommonValue("APP_STORAGE_MODE", "LOG", string.Empty);
                    string paramLogSaveDays = utl.GetMstCommonValue("APP_STORAGE_MODE", "LOG_DELETE", string.Empty);
                    string paramLogSendMode = utl.GetMstCommonValue("APP_STORAGE_MODE", "LOG_SEND_MODE", string.Empty);
                    string paramBackupImageSaveMode = utl.GetMstCommonValue("APP_STORAGE_MODE", "IMAGE_BACKUP", string.Empty);
                    string paramBackupImageSaveDays = utl.GetMstCommonValue("APP_STORAGE_MODE", "IMAGE_BACKUP_DELETE", string.Empty);
                    // Day counts are accepted only if they parse as non-negative integers: 30
                    // stays 30, while -3, abc, empty or null become 0. Send modes pass through
                    // unless empty, in which case 0 is used. Save modes are 1 only for an exact 1.
                    string paramBackupImageSendMode = utl.GetMstCommonValue("APP_STORAGE_MODE", "IMAGE_BACKUP_SEND_MODE", string.Empty);

                    // logSaveMode
                    xResult.Add(new System.Xml.Linq.XElement("logSaveMode", (paramLogSaveMode == ON) ? ON : OFF));

                    // logSaveDays
                    xResult.Add(new System.Xml.Linq.XElement("logSaveDays", (int.TryParse(paramLogSaveDays, out outputInteger)
                                                                             && outputInteger >= 0) ? paramLogSaveDays : DEFAULT_SAVE_DAYS));

                    // logSendMode
                    xResult.Add(new System.Xml.Linq.XElement("logSendMode", !string.IsNullOrEmpty(paramLogSendMode) ? paramLogSendMode : IMMEDIATELY));

                    // backupImageSaveMode
                    xResult.Add(new System.Xml.Linq.XElement("backupImageSaveMode", (paramBackupImageSaveMode == ON) ? ON : OFF));

                    // backupImageSaveDays
                    xResult.Add(new System.Xml.Linq.XElement("backupImageSaveDays", (int.TryParse(paramBackupImageSaveDays, out outputInteger)
                                                                                      && outputInteger >= 0) ? paramBackupImageSaveDays : DEFAULT_SAVE_DAYS));

                    // backupImageSendMode
                    xResult.Add(new System.Xml.Linq.XElement("backupImageSendMode", !string.IsNullOrEmpty(paramBackupImageSendMode) ? paramBackupImageSendMode : IMMEDIATELY));
                }
                catch (Exception exClient)
                {
                    // Logged together with the client's host name. The reply goes on without the
                    // log and backup-image elements.
                    Global.logger.Error(Request.UserHostName + ": Application log recovery error.");
                    Global.logger.Error(Request.UserHostName, exClient);
                }

                try
                {
                    // Default Values
                    string ON = "1";
                    string OFF = "0";

                    // Parameter Values
                    string paramScheduleSaveMode = utl.GetMstCommonValue("SCHEDULE_SETTING", "AUTO_DOWNLOAD", string.Empty);

                    // autoDownload
                    xResult.Add(new System.Xml.Linq.XElement("autoDownload", (paramScheduleSaveMode == ON) ? ON : OFF));

                    // The timing and open settings are read and sent only when auto download is
                    // on. When it is off, the reply has autoDownload 0 and nothing else from this
                    // group.
                    if (paramScheduleSaveMode == ON)
                    {
                        // Default Values
                        string DAILY = "0";

                        // Parameter Values
                        string paramScheduleSaveTiming = utl.GetMstCommonValue("SCHEDULE_SETTING", "AUTO_DOWNLOAD_TIMING", string.Empty);
                        // An empty timing falls back to 0. The open setting follows the same
                        // exact-1 rule as the auto-download flag itself.
                        string paramScheduleSaveOpen = utl.GetMstCommonValue("SCHEDULE_SETTING", "AUTO_DOWNLOAD_OPEN", string.Empty);

                        // autoDownloadTiming
                        xResult.Add(new System.Xml.Linq.XElement("autoDownloadTiming", !string.IsNullOrEmpty(paramScheduleSaveTiming) ? paramScheduleSaveTiming : DAILY));

                        // autoDownloadOpen
                        xResult.Add(new System.Xml.Linq.XElement("autoDownloadOpen", (paramScheduleSaveOpen == ON) ? ON : OFF));
                    }
                }
                catch (Exception exClient)
                {
                    Global.logger.Error(Request.UserHostName + ": Scheduled report auto download error.");
                    Global.logger.Error(Request.UserHostName, exClient);
                }

                // 未入力セル非存在モードの作成
                try
                {
                    string value = utl.GetMstCommonValue("NO_NEED_TO_FILL_OUT", "MODE", string.Empty);
                    // Unlike the flags above, an unset or invalid value is sent as -1, a third
                    // value distinct from 0 and 1. For example, a stored 2 becomes -1.
                    if (string.IsNullOrEmpty(value) || (value != "0" && value != "1"))
                    {
                        value = "-1";
                    }

                    xResult.Add(new System.Xml.Linq.XElement("noNeedToFillOutMode", value));
                }
                catch (Exception exClient)
                {
                    Global.logger.Error(Request.UserHostName + ": noNeedToFillOutMode error.");
                    Global.logger.Error(Request.UserHostName, exClient);
                }

                // Added the Completed Report display mode response
                try
                {
                    // Default Values
                    const string ON = "1";
                    const string OFF = "0";

                    // Parameter Values
                    string paramCompleteEditDisplayType = utl.GetMstCommonValue("TABLET_SETTING", "COMPLETE_EDIT_DISPLAY_TYPE", string.Empty);

                    // completeEditDisplayType
                    xResult.Add(new System.Xml.Linq.XElement("completeEditDisplayType", (paramCompleteEditDisplayType == ON) ? ON : OFF));
                }
                catch (Exception exClient)
                {
                    Global.logger.Error(Request.UserHostName + ": Completed report display mode response error.", exClient);
                }

                //■フリーハンド画像品質
                try
                {
                    string paramUIValue = utl.GetMstCommonValue("TABLET_SETTING", "FREE_DRAW_IMAGE_QUALITY", string.Empty);

                    // Only an exact 1 gives 1. Any other stored value gives 0.
                    xResult.Add(new System.Xml.Linq.XElement("freeDrawImageQuality", (paramUIValue == "1") ? "1" : "0"));
                }
                catch (Exception exClient)
                {
                    Global.logger.Error(Request.UserHostName + ": Failed to generate 'freeDrawImageQuality' element of the response xml.", exClient);
                }

                // displayDefaultValue
                try
                {
                    string paramUIValue = utl.GetMstCommonValue("COPY_SETTING", "DISPLAY_DEFAULT_VALUE", string.Empty);
                    // displayDefaultValue is added only when it is 0 or 1. Any other value leaves
                    // the element out instead of giving it a default.
                    if (paramUIValue == "0" || paramUIValue == "1")
                    {
                        xResult.Add(new System.Xml.Linq.XElement("displayDefaultValue", paramUIValue));
                    }
                }
                catch (Exception exClient)
                {
                    Global.logger.Error(Request.UserHostName + ": displayDefaultValue response error.", exClient);
                }

                // windowsImageMode
                try
                {
                    string paramUIValue = utl.GetMstCommonValue("TABLET_SETTING", "WINDOWS_IMAGE_MODE", string.Empty);

                    xResult.Add(new System.Xml.Linq.XElement("windowsImageMode", (paramUIValue == "1") ? "1" : "0"));
                }
                catch (Exception exClient)
                {
                    Global.logger.Error(Request.UserHostName + ": windowsImageMode response error.", exClient);
                }

                // useBiometrics
                try
                {
                    // Unlike the master-table settings, this value belongs to one terminal and is
                    // looked up by the physical id and client type from the request. A blank or
                    // whitespace value becomes 0, and anything else is sent unchanged.
                    string paramUIValue = utl.GetTerminalUseBiometrics(termPhysicalId, termType);
                    if (string.IsNullOrWhiteSpace(paramUIValue))
                        paramUIValue = "0";

                    xResult.Add(new System.Xml.Linq.XElement("useBiometrics", paramUIValue));
                }
                catch (Exception exClient)
                {
                    Global.logger.Error(Request.UserHostName + ": useBiometrics response error.", exClient);
                }

                // useScandit
                try
                {
                    // Same per-terminal lookup and blank-to-0 rule as useBiometrics.
                    string paramUIValue = utl.GetTerminalUseScandit(termPhysicalId, termType);
                    if (string.IsNullOrWhiteSpace(paramUIValue))
                        paramUIValue = "0";

                    xResult.Add(new System.Xml.Linq.XElement("useScandit", paramUIValue));
                }
                catch (Exception exClient)
                {
                    Global.logger.Error(Request.UserHostName + ": useScandit response error.", exClient);
                }

                // lockClusterNetworkClearMode
                try
                {
                    string paramUIValue = utl.GetMstCommonValue("TABLET_SETTING", "LOCK_CLUSTER_NETWORK_CLEAR_MODE_IOS", string.Empty);
                    // The two platform variants have different defaults. The iOS value is 1 unless
                    // the setting is exactly 0, while the Windows value below is 0 unless exactly
                    // 1. So empty settings give iOS 1 and Windows 0.
                    xResult.Add(new System.Xml.Linq.XElement("lockClusterNetworkClearModeIOS", (paramUIValue == "0") ? "0" : "1"));

                    paramUIValue = utl.GetMstCommonValue("TABLET_SETTING", "LOCK_CLUSTER_NETWORK_CLEAR_MODE_WIN", string.Empty);
                    xResult.Add(new System.Xml.Linq.XElement("lockClusterNetworkClearModeWIN", (paramUIValue == "1") ? "1" : "0"));
                }
                catch (Exception exClient)
                {
                    Global.logger.Error(Request.UserHostName + ":lockClusterNetworkClearMode response error.", exClient);
                }

                // calculateToggleStringValue
                try
                {
                    string paramUIValue = utl.GetMstCommonValue("TABLET_SETTING", "USE_CALCULATE_TOGGLE_STRING_VALUE", string.Empty);
                    // Defaults to 1, and only an exact 0 turns it off. The element name starts
                    // with a capital letter, unlike most of its siblings.
                    xResult.Add(new System.Xml.Linq.XElement("UseCalculateToggleStringValue", (paramUIValue == "0") ? "0" : "1"));
                }
                catch (Exception exClient)
                {
                    Global.logger.Error(Request.UserHostName + ": UseCalculateToggleStringValue response error.", exClient);
                }

                // calculateThresholdType
                try
                {
                    string paramUIValue = utl.GetMstCommonValue("TABLET_SETTING", "CALCULATE_THRESHOLD_TYPE_IOS", string.Empty);
                    // Same split defaults as the lock-cluster pair: iOS is 1 unless the setting is
                    // 0, and Windows is 0 unless it is 1.
                    xResult.Add(new System.Xml.Linq.XElement("calculateThresholdTypeIOS", (paramUIValue == "0") ? "0" : "1"));

                    paramUIValue = utl.GetMstCommonValue("TABLET_SETTING", "CALCULATE_THRESHOLD_TYPE_WIN", string.Empty);
                    xResult.Add(new System.Xml.Linq.XElement("calculateThresholdTypeWIN", (paramUIValue == "1") ? "1" : "0"));
                }
                catch (Exception exClient)
                {
                    Global.logger.Error(Request.UserHostName + ": calculateThresholdType response error.", exClient);
                }

                // carboncopyAutoinputModeWIN
                try
                {
                    string paramUIValue = utl.GetMstCommonValue("TABLET_SETTING", "CARBONCOPY_AUTOINPUT_MODE_WIN", string.Empty);
                    xResult.Add(new System.Xml.Linq.XElement("carboncopyAutoinputModeWIN", (paramUIValue == "1") ? "1" : "0"));
                }
                catch (Exception exClient)
                {
                    Global.logger.Error(Request.UserHostName + ": carboncopyAutoinputModeWIN response error.", exClient);
                }

                // ExcelOutputMode
                try
                {
                    string paramUIValue = utl.GetMstCommonValue("OUTPUT_SETTING", "EXCEL_OUTPUT_MODE", string.Empty);
                    xResult.Add(new System.Xml.Linq.XElement("excelOutputMode", (paramUIValue == "1") ? "1" : "0"));
                }
                catch (Exception exClient)
                {
                    Global.logger.Error(Request.UserHostName + ": ExcelOutputMode response error.", exClient);
                }

                // freeDrawOnlyLicense
                try
                {
                    string freeDrawOnlyLicence = "0";
                    // The element is 1 only when the utility reports this license. If the check
                    // throws, the element is left out.
                    if(utl.HasFreeDrawOnlyLicence())
                    {
                        freeDrawOnlyLicence = "1";
                    }
                    xResult.Add(new System.Xml.Linq.XElement("freeDrawOnlyLicense", freeDrawOnlyLicence));
                }
                catch (Exception exClient)
                {
                    Global.logger.Error(Request.UserHostName + ": i-Repo FreeDraw OnlyLicense response error.", exClient);
                }

                // ApproveClusterClearMode
                try
                {
                    // Default Values
                    const string AUTO_LOCK_OFF = "0";

                    // Parameter Values
                    string paramApproveClusterClearMode = utl.GetMstCommonValue("TABLET_SETTING", "APPROVE_CLUSTER_CLEAR_MODE", string.Empty);

                    // ApproveClusterClearMode
                    const string AUTO_LOCK_ON_MANUAL_UNLOCK = "1";
                    const string AUTO_LOCK_ON_AUTO_UNLOCK = "2";
                    // Only 1 or 2 pass through, and anything else, including empty, becomes 0. For
                    // example, a stored 3 yields 0.
                    xResult.Add(new System.Xml.Linq.XElement("ApproveClusterClearMode", (paramApproveClusterClearMode == AUTO_LOCK_ON_MANUAL_UNLOCK || paramApproveClusterClearMode == AUTO_LOCK_ON_AUTO_UNLOCK) ? paramApproveClusterClearMode : AUTO_LOCK_OFF));
                }
                catch (Exception exClient)
                {
                    Global.logger.Error(Request.UserHostName + ": ApproveClusterClearMode response error.", exClient);
                }

                // SelectMasterDefaultSearchModeIOS
                try
                {
                    string paramUIValue = utl.GetMstCommonValue("TABLET_SETTING", "SELECT_MASTER_DEFAULT_SEARCH_MODE_IOS", string.Empty);

                    xResult.Add(new System.Xml.Linq.XElement("SelectMasterDefaultSearchModeIOS", (paramUIValue == "1") ? "1" : "0"));
                }
                catch (Exception exClient)
                {
                    Global.logger.Error(Request.UserHostName + ": SelectMasterDefaultSearchModeIOS response error.", exClient);
                }

                // KeepExifData
                try
                {
                    string paramUIValue = utl.GetMstCommonValue("TABLET_SETTING", "KEEP_EXIF_DATA", string.Empty);

                    xResult.Add(new System.Xml.Linq.XElement("keepExifData", (paramUIValue == "1") ? "1" : "0"));

                }
                catch (Exception exClient)
                {
                    Global.logger.Error(Request.UserHostName + ": keepExifData response error.", exClient);
                }

                // useEdgeOCR
                try
                {
                    // A per-terminal value like useBiometrics and useScandit, with the same
                    // blank-to-0 rule.
                    string paramUIValue = utl.GetTerminalUseEdgeOCR(termPhysicalId, termType);
                    if (string.IsNullOrWhiteSpace(paramUIValue))
                        paramUIValue = "0";

                    xResult.Add(new System.Xml.Linq.XElement("useEdgeOCR", paramUIValue));
                }
                catch (Exception exClient)
                {
                    Global.logger.Error(Request.UserHostName + ": useEdgeOCR response error.", exClient);
                }
            }
            catch (System.Threading.ThreadAbortException thex)
            {
                // OutputResponse処理中に例外発生した場合はThreadAbort例外がスローされる。
                // 別途アボートが入ることはなく、Threadが継続しOutputResponseからResponse値が返提供されるため問題なし。
                Global.logger.Debug(Request.UserHostName, thex);
            }
            catch (Exception ex)
            {
                // The partly built reply is discarded. Whether the error element carries
                // loginResult/code decides how InsertOperationLog classifies it; without them, a
                // plain failure is logged.
                xResult = CommonErrorGenerator.GenerateError(-1, ex.Message);
            }
            finally
            {
                try
                {
                    // Runs before the reply is written and reads its final loginResult/code. A
                    // failure here is only logged, so the response is still sent.
                    this.InsertOperationLog(xResult, userId, termType, termPhysicalId, termVersion, platform);
                }
                catch (Exception ex)
                {
                    Global.logger.Error(ex);
                }

                // Written on every path, including after ThreadAbortException, where the partly
                // built reply is sent as it stands.
                Response.Write(xResult.ToString());

                // 必要に応じて、Callerのセッションを破棄
                if (isClearSession)
                {
                    // Runs after the reply has been written, so the client still gets its
                    // response. Only the password-change branch sets the flag.
                    Session.Abandon();
                }

            }
        }
        #endregion

        #region バージョンチェック処理
        /// <summary>
        /// バージョンチェック処理
        /// </summary>
        /// <param name="targetVerString">サーバのバージョン（アドレス.マイナー.リビジョン.ビルドの形式で指定する。ex 1.2.2345.67)</param>
        /// <param name="clientVerString">クライアントのバージョン（アドレス.マイナー.リビジョン.ビルドの形式で指定する。ex 1.2.2345.67)</param>
        /// <returns>true:サーバーバージョンよりも新しい, false:サーバーバージョンよりも古い</returns>
        protected bool CheckVersion(string targetVerString, string clientVerString, string client)
        {
            // Both strings are split on dots and parsed into lists of integers. Any part that does
            // not parse makes the method return false at once, for example 1.2a.3.
            List<int> targetVer = new List<int>();
            List<int> clientVer = new List<int>();

            string[] targetToken = targetVerString.Split('.');
            string[] clientToken = clientVerString.Split('.');

            foreach (string item in targetToken)
            {
                int num;
                if (!int.TryParse(item, out num))
                {
                    return false;
                }

                targetVer.Add(num);
            }

            foreach (string item in clientToken)
            {
                int num;
                if (!int.TryParse(item, out num))
                {
                    return false;
                }

                clientVer.Add(num);
            }

            // Walks the server's parts in order and returns at the first difference. For example,
            // client 1.3 against server 1.2.3 returns true at the second part, while equal parts
            // move the loop on.
            for (int index = 0; index < targetVer.Count; index++)
            {
                if (clientVer[index] < targetVer[index])
                {
                    return false;
                }
                else if (clientVer[index] > targetVer[index])
                {
                    return true;
                }
                else
                {
                    // If the client runs out of parts while all parts so far are equal, the
                    // shorter client loses: 1.2 against 1.2.3 returns false. Because of this, the
                    // loop never reads past the end of the client's list.
                    if (clientVer.Count <= index + 1)
                    {
                        if (clientVer.Count < targetVer.Count)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }
        #endregion

        #region Private メソッド
        /// <summary>バージョン情報を取得します（Nullの場合はnullを返します）。</summary>
        /// <param name="xVersion">バージョン情報.</param>
        /// <param name="key">バージョン情報のキー.</param>
        /// <returns>バージョン情報ノード.</returns>
        private System.Xml.Linq.XElement GetVersionItem(System.Xml.Linq.XElement xVersion, string key)
        {
            // A missing data-version document and a missing key both give null. Callers pass that
            // straight into XElement constructors, where it adds nothing.
            if (xVersion == null)
            {
                return null;
            }

            if (xVersion.Element(key) != null)
            {
                return xVersion.Element(key);
            }

            return null;
        }
        #endregion

        #region データ更新ログ作成
        /// <summary>操作ログ作成</summary>
        /// <param name="xResult">ログイン結果Xmlオブジェクト</param>
        /// <param name="userId">ユーザID</param>
        /// <param name="client">クライアント種別</param>
        /// <param name="physicalId">端末物理ＩＤ</param>
        /// <param name="version">クライアントバージョン</param>
        /// <param name="platform">プラットフォーム情報</param>
        private void InsertOperationLog(System.Xml.Linq.XElement xResult, string userId, string client, string physicalId
            , string version, string platform)
        {
            // iRepoDesignerからはログインしない
            if (client == "Designer" && version == "999.9.9999")
            {
                // A client of type Designer that reports exactly this version string gets no
                // operation-log entry.
                return;
            }

            // ログイン内容
            OperationLoginContent loginContent = OperationLoginContent.LoginFailed;
            // Starts as a plain failure for the user id from the request. If the reply has no
            // loginResult/code, as can happen after the generic error replacement, these defaults
            // are logged unchanged.
            UserInfo tempUserInfo = new UserInfo();
            tempUserInfo.UserId = userId;

            if (xResult.Element("loginResult") != null && xResult.Element("loginResult").Element("code") != null)
            {
                // Maps the reply code to a logged outcome. Codes outside 0 to 5 are logged as
                // server failures.
                switch (xResult.Element("loginResult").Element("code").Value)
                {   
                    case "-1": //サーバーエラー
                        tempUserInfo.UserId = userId;
                        loginContent = OperationLoginContent.LoginFailed_Server;
                        break;
                    case "0": //成功
                        // Only on success are the id and name taken from the authenticated user
                        // rather than from the raw request parameter.
                        tempUserInfo.UserId = this.AuthManager.UserInfo.UserId;
                        tempUserInfo.UserName = this.AuthManager.UserInfo.UserName;
                        loginContent = OperationLoginContent.LoginSuccess;
                        break;
                    case "1": //失敗
                        tempUserInfo.UserId = userId;
                        loginContent = OperationLoginContent.LoginFailed;
                        // Code 1 together with a passwordStrength element, as set when a new
                        // password is rejected, is logged as a strength failure instead of a plain
                        // one.
                        if (xResult.Element("passwordSetting") != null && xResult.Element("passwordSetting").Element("passwordStrength") != null)
                        {
                            loginContent = OperationLoginContent.LoginFailed_Strength;
                        }
                        break;
                    case "2": //デモ期間切れ
                        tempUserInfo.UserId = userId;
                        loginContent = OperationLoginContent.LoginFailed_Demo;
                        break;
                    case "3": //端末ロック
                        tempUserInfo.UserId = userId;
                        loginContent = OperationLoginContent.LoginFailed_ClosedDevice;
                        break;
                    case "4": //パスワード期限切れ
                        tempUserInfo.UserId = userId;
                        loginContent = OperationLoginContent.LoginFailed_Expired;
                        break;
                    case "5": //パスワード強度エラー
                        tempUserInfo.UserId = userId;
                        loginContent = OperationLoginContent.LoginFailed_Strength;
                        break;
                    default:
                        tempUserInfo.UserId = userId;
                        loginContent = OperationLoginContent.LoginFailed_Server;
                        break;
                }
            }

            // The log object is disposed once the entry has been written. The session and request
            // are passed along with the collected details.
            using (OperationLog operationLog = new OperationLog(this.connectionManager))
            {
                operationLog.LogOnWeb(tempUserInfo, client, physicalId, version, platform, this.Session, this.Request, loginContent);
            }
        }
        #endregion
    }
}
