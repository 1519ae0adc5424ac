/*
 * Drives the system-settings screens for the send log, the MEID login setting, the IWpro link and
 * the IWpro upload log. Every action checks a role first and returns the "RoleError" view when it
 * fails. The viewing actions need GroupRoleManager.IsSystemSettingRead, and the MEID changes need
 * Common.IsConMasAdminUser. Actions that redirect pass their error text through TempData under
 * "MeIdSetting.Error" or "IWproSetting.Error", and the matching GET action copies it into
 * ModelState. The LOGIN_SETTING/ENABLE_MEID common value ("1" or "0") decides which MEID steps may
 * proceed, and the two sign-in callbacks MeIdAuthRegist and MeIdAuthEdit complete the OIDC round
 * trips started from DetailsMeIdSetting.
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Auth.Azure;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Common.Linkage.IWpro;
using Wellarix.BrilaTra.Common.Linkage.IWpro.Entity;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Util;
using ConMasManager.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Xml.Linq;

namespace ConMasManager.Controllers
{
    public partial class SystemController : Controller
    {
        #region メール送信

        /// <summary>
        /// メール送信ログ一覧を表示します。
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult MbCloudSendLog(SystemMbCloudSendLogModel model)
        {
            // The action is chosen by ActionCommonType. CSV returns the file at once, search
            // builds a fresh PageIndexModel, delete removes the ticked rows, and otherwise a
            // non-empty ResendLogId triggers a resend. Every branch except CSV then falls through
            // to the paging update and list reload, so the view shows the state after the command.
            try
            {
                MvcApplication.logger.Debug("Start");

                //グループ権限チェック
                GroupRoleManager grepRoleMng = new GroupRoleManager();
                // This same read check gates every command handled below, including delete and
                // resend.
                if (!grepRoleMng.IsSystemSettingRead())
                {
                    return View("RoleError");
                }

                if (model.ActionCommonType == ModelBase.ActionConMasType.CsvType)
                {
                    //CSV出力
                    byte[] outputCsvStream = sr.GetMbCloudSendLogCsv(model);
                    // Returning here skips the paging update and list query, so a CSV request
                    // never touches PageData or SendLogList.
                    return File(outputCsvStream, "text/csv", RFC3986Uri.EscapeDataString("mbCloudSendLog.csv"));
                }
                else if (model.ActionCommonType == ModelBase.ActionConMasType.SearchType)
                {
                    //検索(初回表示 または ソートin)
                    model.PageData = new PageIndexModel(cm);
                }
                else if (model.ActionCommonType == ModelBase.ActionConMasType.DeleteType)
                {
                    //削除
                    sr.DeleteMbCloudSendLog(model.SendLogList.Where(r => r.IsSelect).Select(r => r.LogId).ToList());
                }
                else if (!string.IsNullOrEmpty(model.ResendLogId))
                {
                    //再送信
                    sr.ResendMbCloud(model.ResendLogId);
                }
                // This runs after the command and before the list query, which receives the whole
                // model including PageData.
                model.PageData.UpdatePage(cm);

                //検索実行
                model.SendLogList = sr.GetMbCloudSendLogPaginatedList(model);
                // The download limit is reloaded on each request, so the view does not depend on a
                // posted value.
                model.LimitOfDownloadCount = ConMasUtility.GetLimitOfDownloadCount(cm);

                return View(model);
            }
            catch (Exception e)
            {
                // On failure the posted model is shown again with a generic server error. The
                // detail goes only to the log.
                MvcApplication.logger.Error(e);
                ModelState.AddModelError("", IRResource.serverError);

                return View(model);
            }
            finally
            {
                // The finally block runs on every exit path, including the RoleError and CSV
                // returns.
                if (cm != null) { cm.Dispose(); }
            }
        }

        #endregion

        #region MEIDログイン設定
        /// <summary>
        /// MEIDログイン設定参照画面を表示します。
        /// </summary>
        /// <returns></returns>
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult DetailsMeIdSetting()
        {
            // The model is created before the try so the catch block can still return it to the
            // view.
            var model = new SystemDetailsMeIdModel();
            try
            {
                MvcApplication.logger.Debug("Start");

                //グループ権限チェック
                var grepRoleMng = new GroupRoleManager();
                if (!grepRoleMng.IsSystemSettingRead())
                {
                    return View("RoleError");
                }

                // The stored settings for the EXTERNAL_LINKAGE_KEY_MEID key are loaded into the
                // model before the flag and the admin UPN are added.
                sr.LoadMeIdSetting(model, EXTERNAL_LINKAGE_KEY_MEID);
                var utility = new ConMasUtility(cm);
                // Only the exact string "1" counts as enabled. A missing or any other value shows
                // as disabled.
                model.Enable = utility.GetMstCommonValue("LOGIN_SETTING", "ENABLE_MEID") == "1";
                // AdminMsUser comes from the first user row for the admin id. It is null when no
                // row is found, because of FirstOrDefault and ?.
                model.AdminMsUser = sr.SelectUser(ConMasUtility.GetConmasAdminUserId()).FirstOrDefault()?.MeIdUpn;

                // Reading TempData marks the entry for removal, so a message set before a redirect
                // is shown once on this screen.
                if (TempData["MeIdSetting.Error"] != null)
                {
                    var errMessage = TempData["MeIdSetting.Error"] as string;
                    if (!string.IsNullOrEmpty(errMessage))
                    {
                        ModelState.AddModelError("", errMessage);
                    }
                }

                return View(model);
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(e);
                ModelState.AddModelError("", IRResource.serverError);

                return View(model);
            }
            finally
            {
                if (cm != null) { cm.Dispose(); }
            }
        }

        /// <summary>
        /// MEIDログイン設定参照画面からのPOSTを処理します。
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult DetailsMeIdSetting(SystemDetailsMeIdModel model)
        {
            // Viewing needs only the system-setting read permission, but posting needs the ConMas
            // admin user.
            try
            {
                MvcApplication.logger.Debug("Start");

                //ConMas管理ユーザ権限チェック
                if (!Common.IsConMasAdminUser())
                {
                    return View("RoleError");
                }

                // The stored settings, Enable and AdminMsUser are reloaded over the posted model
                // before validation, so ValidateMeIdAct checks against the current state.
                sr.LoadMeIdSetting(model, EXTERNAL_LINKAGE_KEY_MEID);
                var utility = new ConMasUtility(cm);
                model.Enable = utility.GetMstCommonValue("LOGIN_SETTING", "ENABLE_MEID") == "1";
                model.AdminMsUser = sr.SelectUser(ConMasUtility.GetConmasAdminUserId()).FirstOrDefault()?.MeIdUpn;

                // Every message from the validation is added, and the details view is shown again
                // without acting on act.
                if (!sr.ValidateMeIdAct(model, out var errMessages))
                {
                    foreach (string s in errMessages)
                    {
                        ModelState.AddModelError("", s);
                    }
                    return View(model);
                }

                // "edit" opens the edit screen. "changeUser" and "apply" both send the browser to
                // the Azure OIDC sign-in and differ only in the callback action: MeIdAuthEdit for
                // a change, MeIdAuthRegist for first activation. "rescission" disables MEID login,
                // and any other act value just redisplays the page.
                if (model.act == "edit")
                {
                    return RedirectToAction("EditMeIdSetting");
                }
                else if (model.act == "changeUser")
                {
                    var manager = new ManagerAzureOidcAuth(cm, Request, Response);
                    var urlHelper = new UrlHelper(Request.RequestContext);
                    // UrlHelper.Action without a protocol yields an app-relative path, which is
                    // passed as is to GetSignInUrl.
                    var redirectUri = urlHelper.Action("MeIdAuthEdit", "System");
                    var uri = manager.GetSignInUrl(redirectUri);
                    return Redirect(uri);
                }
                else if (model.act == "apply")
                {
                    var manager = new ManagerAzureOidcAuth(cm, Request, Response);
                    var urlHelper = new UrlHelper(Request.RequestContext);
                    var redirectUri = urlHelper.Action("MeIdAuthRegist", "System");
                    var uri = manager.GetSignInUrl(redirectUri);
                    return Redirect(uri);
                }
                else if (model.act == "rescission")
                {
                    // The flag is set to "0" before the sign-out URL is built, so MEID login stays
                    // disabled even when no sign-out URL is returned.
                    new Common().UpdateMstCommonValue(cm, "LOGIN_SETTING", "ENABLE_MEID", "0", 0);
                    var manager = new ManagerAzureOidcAuth(cm, Request, Response);
                    var urlHelper = new UrlHelper(Request.RequestContext);
                    var redirectUri = urlHelper.Action("DetailsMeIdSetting", "System");
                    var uri = manager.GetSignOutUrl(redirectUri);
                    // An empty sign-out URL skips the provider round trip and returns straight to
                    // the details screen.
                    if (!string.IsNullOrEmpty(uri))
                    {
                        return Redirect(uri);
                    }
                    else
                    {
                        return RedirectToAction("DetailsMeIdSetting");
                    }
                }
                else
                {
                    return View(model);
                }
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(e);
                ModelState.AddModelError("", IRResource.serverError);

                return View(model);
            }
            finally
            {
                if (cm != null) { cm.Dispose(); }
            }
        }

        /// <summary>
        /// MEIDログイン設定編集画面を表示します。
        /// </summary>
        /// <returns></returns>
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult EditMeIdSetting()
        {
            // The model is created before the try so the catch block can still render it.
            var model = new SystemEditMeIdModel();
            try
            {
                MvcApplication.logger.Debug("Start");

                //ConMas管理ユーザ権限チェック
                if (!Common.IsConMasAdminUser())
                {
                    return View("RoleError");
                }

                var utility = new ConMasUtility(cm);
                // Editing is refused while MEID login is enabled. The message goes through
                // TempData because the user is redirected, and DetailsMeIdSetting shows it.
                if (utility.GetMstCommonValue("LOGIN_SETTING", "ENABLE_MEID") == "1")
                {
                    TempData["MeIdSetting.Error"] = string.Format(IRResource.MessageFailedWithReason, IRResource.Switched, IRResource.Edit);
                    return RedirectToAction("DetailsMeIdSetting");
                }

                // Only the stored settings are loaded here. The Enable flag and admin UPN are not
                // needed on the edit screen.
                sr.LoadMeIdSetting(model, EXTERNAL_LINKAGE_KEY_MEID);
                return View(model);
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(e);
                ModelState.AddModelError("", IRResource.serverError);

                return View(model);
            }
            finally
            {
                if (cm != null) { cm.Dispose(); }
            }
        }

        /// <summary>
        /// MEIDログイン設定編集画面からのPOSTを処理します。
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult EditMeIdSetting(SystemEditMeIdModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                //ConMas管理ユーザ権限チェック
                if (!Common.IsConMasAdminUser())
                {
                    return View("RoleError");
                }

                var utility = new ConMasUtility(cm);
                // The enabled check is repeated on POST, since the GET check does not cover a form
                // sent after the flag was switched on. Here the message goes straight into
                // ModelState because the view is rendered without a redirect.
                if (utility.GetMstCommonValue("LOGIN_SETTING", "ENABLE_MEID") == "1")
                {
                    ModelState.AddModelError("", string.Format(IRResource.MessageFailedWithReason, IRResource.Switched, IRResource.Edit));
                    return View(model);
                }

                // Model validation runs only after the flag check, so a form rejected by the flag
                // shows just that one message.
                if (!ModelState.IsValid) { return View(model); }

                // The settings are saved together with the client host name and the current user's
                // id from the identity name.
                sr.SaveMeIdSetting(model, EXTERNAL_LINKAGE_KEY_MEID, Request.UserHostName, Common.GetUserID(User.Identity.Name));

                return RedirectToAction("DetailsMeIdSetting");
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(e);
                ModelState.AddModelError("", IRResource.serverError);

                return View(model);
            }
            finally
            {
                if (cm != null) { cm.Dispose(); }
            }
        }

        /// <summary>
        /// MEIDアカウントのconmas管理ユーザ申請用リダイレクトを処理します。
        /// </summary>
        /// <returns></returns>
        public ActionResult MeIdAuthRegist()
        {
            // This is the sign-in callback for "apply". It authenticates the returned Azure user
            // and refuses when that user's Oid or preferred username is already found by
            // GetDuplicateUser for the current user id. It then stores meid_upn and meid_oid on
            // the current user and sets ENABLE_MEID to "1". Every outcome ends at
            // DetailsMeIdSetting.
            MvcApplication.logger.Debug("Start");

            //ConMas管理ユーザ権限チェック
            if (!Common.IsConMasAdminUser())
            {
                return View("RoleError");
            }

            var utility = new ConMasUtility(cm);
            // Registration is refused when MEID login is already enabled. The log gets the
            // detailed reason, while the user sees only the generic failure message.
            if (utility.GetMstCommonValue("LOGIN_SETTING", "ENABLE_MEID") == "1")
            {
                MvcApplication.logger.Error(string.Format(IRResource.MessageFailedWithReason, IRResource.Switched, IRResource.SwitchMeIdLogin));
                TempData["MeIdSetting.Error"] = string.Format(IRResource.MessageFailedCommon, IRResource.SwitchMeIdLogin);
                return RedirectToAction("DetailsMeIdSetting");
            }

            try
            {
                string userId = Common.GetUserID(User.Identity.Name);
                var manager = new ManagerAzureOidcAuth(cm, Request, Response);
                // A sign-in failure raises OidcAuthFailureException, which the first catch
                // handles.
                AzureUser user = manager.Authenticate();

                // A match on either the Oid or the UPN aborts the link, so the account is rejected
                // even if only one of the two values is already in use.
                if (utility.GetDuplicateUser("meid_oid", user.Oid, userId) != null
                    || utility.GetDuplicateUser("meid_upn", user.PreferredUsername, userId) != null)
                {
                    MvcApplication.logger.Error("specified azure user is already related to another conmas user.");
                    TempData["MeIdSetting.Error"] = string.Format(IRResource.MessageFailedCommon, IRResource.SwitchMeIdLogin);
                    return RedirectToAction("DetailsMeIdSetting");
                }

                // The user fields and the flag are written in one transaction. If anything throws
                // before Commit, the using block disposes the uncommitted transaction, and MEID
                // login is not switched on without the user link.
                using (var tran = cm.GetConnection().BeginTransaction())
                {
                    var repository = new AzureOidcAuthRepository(cm);
                    repository.UpdateUserSpecifiedField(userId, new Dictionary<string, string>()
                    {
                        { "meid_upn", user.PreferredUsername},
                        { "meid_oid", user.Oid }
                    });
                    new Common().UpdateMstCommonValue(cm, "LOGIN_SETTING", "ENABLE_MEID", "1", 0);
                    tran.Commit();
                }
            }
            catch (OidcAuthFailureException e)
            {
                MvcApplication.logger.Error(e);
                TempData["MeIdSetting.Error"] = string.Format(IRResource.MessageFailedCommon, IRResource.SwitchMeIdLogin);
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(e);
                TempData["MeIdSetting.Error"] = string.Format(IRResource.MessageFailedCommon, IRResource.SwitchMeIdLogin);
            }

            return RedirectToAction("DetailsMeIdSetting");
        }

        /// <summary>
        /// MEIDアカウントのconmas管理ユーザ変更用リダイレクトを処理します。
        /// </summary>
        /// <returns></returns>
        public ActionResult MeIdAuthEdit()
        {
            // This is the sign-in callback for "changeUser". It mirrors MeIdAuthRegist with the
            // opposite gate: it replaces the linked meid_upn and meid_oid of the current user and
            // leaves ENABLE_MEID unchanged.
            MvcApplication.logger.Debug("Start");

            //ConMas管理ユーザ権限チェック
            if (!Common.IsConMasAdminUser())
            {
                return View("RoleError");
            }

            var utility = new ConMasUtility(cm);
            // Only the value "0" is treated as disabled here and blocks the change.
            if (utility.GetMstCommonValue("LOGIN_SETTING", "ENABLE_MEID") == "0")
            {
                MvcApplication.logger.Error(string.Format(IRResource.MessageFailedWithReason, IRResource.NotSwitched, IRResource.ConmasAdminMsUser + " " + IRResource.Change));
                TempData["MeIdSetting.Error"] = string.Format(IRResource.MessageFailedCommon, IRResource.ConmasAdminMsUser + " " + IRResource.Change);
                return RedirectToAction("DetailsMeIdSetting");
            }

            try
            {
                string userId = Common.GetUserID(User.Identity.Name);
                var manager = new ManagerAzureOidcAuth(cm, Request, Response);
                AzureUser user = manager.Authenticate();

                // The same duplicate check as in registration is applied to both the Oid and the
                // preferred username.
                if (utility.GetDuplicateUser("meid_oid", user.Oid, userId) != null
                    || utility.GetDuplicateUser("meid_upn", user.PreferredUsername, userId) != null)
                {
                    MvcApplication.logger.Error("specified azure user is already related to another conmas user.");
                    TempData["MeIdSetting.Error"] = string.Format(IRResource.MessageFailedCommon, IRResource.ConmasAdminMsUser + " " + IRResource.Change);
                    return RedirectToAction("DetailsMeIdSetting");
                }

                // Only the user's MEID fields are updated in this transaction. The flag is already
                // "1" and is not written.
                using (var tran = cm.GetConnection().BeginTransaction())
                {
                    var repository = new AzureOidcAuthRepository(cm);
                    repository.UpdateUserSpecifiedField(userId, new Dictionary<string, string>()
                    {
                        { "meid_upn", user.PreferredUsername},
                        { "meid_oid", user.Oid }
                    });
                    tran.Commit();
                }
            }
            catch (OidcAuthFailureException e)
            {
                MvcApplication.logger.Error(e);
                TempData["MeIdSetting.Error"] = string.Format(IRResource.MessageFailedCommon, IRResource.ConmasAdminMsUser + " " + IRResource.Change);
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(e);
                TempData["MeIdSetting.Error"] = string.Format(IRResource.MessageFailedCommon, IRResource.ConmasAdminMsUser + " " + IRResource.Change);
            }

            return RedirectToAction("DetailsMeIdSetting");
        }
        #endregion

        #region IWpro設定
        /// <summary>
        /// IWpro設定参照画面を表示します。
        /// </summary>
        /// <returns></returns>
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult IWproSetting()
        {
            // The role check sits before the try, so a RoleError return skips the finally block's
            // disposal.
            var grepRoleMng = new GroupRoleManager();
            if (!grepRoleMng.IsSystemSettingRead()) return View("RoleError");

            var model = new SystemIWproModel();
            try
            {
                MvcApplication.logger.Debug("Start");

                var conmasApi = new ConMasIWproApiManager(cm, Common.GetUserID(User.Identity.Name), Request.UserHostName, Common.getLocal(Session), true);
                // IsOAuthAuthenticated mirrors the manager's IsEnabled.
                model.IsOAuthAuthenticated = conmasApi.IsEnabled;

                // OAuthUser is null when there is no OAuth data or no "user" element.
                // IWproAuthCompleted fills this element with the family and given name.
                model.OAuthUser = conmasApi.OAuth?.Element("user")?.Value;

                // An error sent before a redirect from the POST or the callback is shown once,
                // because reading TempData marks it for removal.
                if (TempData["IWproSetting.Error"] != null)
                {
                    var errMessage = TempData["IWproSetting.Error"] as string;
                    if (!string.IsNullOrEmpty(errMessage))
                    {
                        ModelState.AddModelError("", errMessage);
                    }
                }

                return View(model);
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName ,e);
                ModelState.AddModelError("", IRResource.serverError);

                return View(model);
            }
            finally
            {
                if (cm != null) { cm.Dispose(); }
            }
        }

        /// <summary>
        /// IWpro設定参照画面からのPOSTを処理します。
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult IWproSetting(SystemIWproModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                var grepRoleMng = new GroupRoleManager();
                if (!grepRoleMng.IsSystemSettingRead()) return View("RoleError");

                // An unknown act matches no case and just redirects back to the settings screen.
                switch (model.act)
                {
                    case "auth":
                        var conmasApi = new ConMasIWproApiManager(cm, Common.GetUserID(User.Identity.Name), Request.UserHostName, Common.getLocal(Session), false);
                        var clientId = conmasApi.GetClientId();
                        // Without a client id no authorization request can be built, so the user
                        // gets AuthError instead.
                        if (string.IsNullOrEmpty(clientId))
                        {
                            MvcApplication.logger.Error("Could not get ClientID.");
                            TempData["IWproSetting.Error"] = IRResource.AuthError;
                            return RedirectToAction("IWproSetting");
                        }
                        // This is the fixed OpenID Connect authorization endpoint of the external
                        // account service.
                        var fujifilmAccount = "https://account-fb.fujifilm.com/auth/realms/spf/protocol/openid-connect/auth";
                        // The provider's redirect_uri is the configured AUTH_REDIRECT_URL, which
                        // defaults to an empty string. This app's own IWproAuthCompleted URL is
                        // carried separately inside state.
                        var authRedirectUrl = new ConMasUtility(cm).GetMstCommonValue("IWPRO_SETTING", "AUTH_REDIRECT_URL", string.Empty);
                        var urlHelper = new UrlHelper(Request.RequestContext);
                        // Passing Request.Url.Scheme makes UrlHelper return an absolute URL, which
                        // is needed because it leaves this site inside state.
                        var redirectToAppUrl = urlHelper.Action("IWproAuthCompleted", "System", null, Request.Url.Scheme);
                        var state = JsonConvert.SerializeObject(new { authRedirectUrl, redirectToAppUrl });
                        // The JSON is encoded as base64url: padding is trimmed, '+' becomes '-'
                        // and '/' becomes '_', so state needs no escaping in the query string. For
                        // example, a 20-byte JSON gives 28 base64 characters with one '=', which
                        // leaves 27 after trimming.
                        var base64State = Convert.ToBase64String(Encoding.UTF8.GetBytes(state)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
                        var nonce = DirectApiManager.GenerateDirectAuthorizationToken();
                        // Only authRedirectUrl is escaped. The two scopes are joined by an encoded
                        // space (%20), and clientId, nonce and state are inserted as they are.
                        var fujifilmAccountParam = $"{fujifilmAccount}?response_type=code&client_id={clientId}&redirect_uri={Uri.EscapeDataString(authRedirectUrl)}&scope=DXPF.ANY.USER%20SPF-ID.READ.USER&nonce={nonce}&state={base64State}";
                        // The session flag is set before leaving the site. IWproAuthCompleted
                        // requires it and removes it, so a callback without an earlier "auth" post
                        // in the same session is rejected, and one flag allows only one callback.
                        Session["IWproSetting.AuthPending"] = true;
                        return Redirect(fujifilmAccountParam);

                    case "delete":
                        // Deleting removes the stored linkage under ConMasIWproApiManager.key, so
                        // the next GET reads the link state after the delete.
                        MstExternalLinkageManager.Delete(cm, ConMasIWproApiManager.key);
                        break;
                }

                return RedirectToAction("IWproSetting");
            }
            catch (Exception e)
            {
                // POST failures are reported through TempData and a redirect, so the message
                // appears on the GET screen.
                MvcApplication.logger.Error(Request.UserHostName, e);
                TempData["IWproSetting.Error"] = IRResource.serverError;
                return RedirectToAction("IWproSetting");
            }
            finally
            {
                if (cm != null) { cm.Dispose(); }
            }
        }

        /// <summary>
        /// 富士フイルムアカウントでの認証後のリダイレクトを処理します。
        /// </summary>
        /// <param name="accessToken"></param>
        /// <param name="expiresIn"></param>
        /// <param name="refreshToken"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        public ActionResult IWproAuthCompleted(string accessToken, int? expiresIn, string refreshToken, string error)
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                var grepRoleMng = new GroupRoleManager();
                if (!grepRoleMng.IsSystemSettingRead()) return View("RoleError");

                // The pending flag is read and removed before any other check, so even an error
                // callback uses it up.
                var authPending = Session["IWproSetting.AuthPending"] != null;
                Session.Remove("IWproSetting.AuthPending");
                if (!authPending)
                {
                    TempData["IWproSetting.Error"] = IRResource.AuthError;
                    return RedirectToAction("IWproSetting");
                }

                // An error value from the provider is logged as is, and the user sees only
                // AuthError.
                if (!string.IsNullOrEmpty(error))
                {
                    MvcApplication.logger.Error(error);
                    TempData["IWproSetting.Error"] = IRResource.AuthError;
                    return RedirectToAction("IWproSetting");
                }

                var user = string.Empty;
                var conmasApi = new ConMasIWproApiManager(cm, Common.GetUserID(User.Identity.Name), Request.UserHostName, Common.getLocal(Session), false);

                //ログインユーザ名の取得
                IList<Office> allOffices = conmasApi.GetOffices(1, accessToken);
                if (allOffices != null && allOffices.Count() > 0)
                {
                    int officeId = allOffices[0].OfficeId;
                    Dictionary<string, string> loginUser = conmasApi.GetLoginUser(officeId, accessToken);
                    if (loginUser != null && loginUser.ContainsKey("familyName") && loginUser.ContainsKey("givenName"))
                    {
                        // The display name is built as family name, a space, then given name.
                        user = loginUser["familyName"] + " " + loginUser["givenName"];
                    }
                }

                var nowDateTime = DateTime.Now;
                // The relative lifetime in seconds becomes an absolute local time. For example,
                // 3600 gives a time one hour after DateTime.Now, stored as a "yyyy/MM/dd HH:mm:ss"
                // string.
                var convertExpiresIn = nowDateTime.AddSeconds(expiresIn.Value);
                // The saved shape is conmas/oauth with the elements accessToken, expiresIn,
                // refreshToken and user. The GET screen later reads the "user" element from it.
                var param = new XElement("conmas", new XElement("oauth",
                    new XElement("accessToken", accessToken),
                    new XElement("expiresIn", convertExpiresIn.ToString("yyyy/MM/dd HH:mm:ss")),
                    new XElement("refreshToken", refreshToken),
                    new XElement("user", user)));

                conmasApi.UpdateLinkageSetting(param);

                return RedirectToAction("IWproSetting");
            }
            catch (IWproApiFailureException e)
            {
                // The log line records the API endpoint, the numeric status code and the response
                // content, while the user gets only the generic server error.
                string errorMassage = string.Format(" IWpro API failed. endPoint:{0} statusCode:{1} content:{2}", e.EndPoint, (int)e.StatusCode, e.Content);
                MvcApplication.logger.Error(Request.UserHostName + errorMassage, e);
                TempData["IWproSetting.Error"] = IRResource.serverError;
                return RedirectToAction("IWproSetting");
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);
                TempData["IWproSetting.Error"] = IRResource.serverError;
                return RedirectToAction("IWproSetting");
            }
            finally
            {
                if (cm != null) { cm.Dispose(); }
            }
        }
        #endregion

        #region IWproアップロードログ
        /// <summary>
        /// IWproアップロードログ画面を表示します。
        /// </summary>
        /// <returns></returns>
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult IWproUploadLog()
        {
            // The model is created before the try so the catch block can still render it.
            var model = new SystemIWproUploadLogModel();
            try
            {
                MvcApplication.logger.Debug("Start");

                var grepRoleMng = new GroupRoleManager();
                if (!grepRoleMng.IsSystemSettingRead()) return View("RoleError");

                model.PageData = new PageIndexModel(cm);
                // Only these columns are allowed as sort keys for this list, and SYS_UPDATE_TIME
                // is used when no sort is given.
                model.PageData.SetSpecificSortableColumns("SYS_UPDATE_TIME", "STATUS", "FAILURE_COUNT", "IR_USER_ID", "REP_TOP_ID", "OFFICE_ID", "CABINET_ID", "BASE_FOLDER_ID", "FOLDER_PATH", "OUTPUT_FOLDER_PATH", "FILE_NAME", "ERROR_MESSAGE");
                model.PageData.DefaultSortColumn = "SYS_UPDATE_TIME";
    
                //検索実行
                model.UploadLogList = sr.GetIWproUploadLogPaginatedList(model);
                model.LimitOfDownloadCount = ConMasUtility.GetLimitOfDownloadCount(cm);
    
                return View(model);
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(e);
                ModelState.AddModelError("", IRResource.serverError);

                return View(model);
            }
            finally
            {
                if (cm != null) { cm.Dispose(); }
            }
        }
        #endregion
    }
}
