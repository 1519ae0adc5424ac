/*
 * Serves the system-settings screens for the DIREct linkage and for webhooks. DirectAuth completes
 * the authorization callback and saves the client settings and refresh token. Other actions edit
 * the notification flag, create, edit, delete and test-send notification templates per
 * TemplateKey, list, download, delete and resend send logs, and list webhooks or open one webhook
 * setting. Each action loads stored settings through the Select/Get calls on sr, changes only the
 * fields it owns, writes them back through the matching Update call, and returns a view or partial
 * view. Session carries the authorization model and token into DirectAuth, the domain list from
 * the template GET to its POST, and the last webhook list model so paging can be restored.
 */
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Util;
using ConMasManager.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace ConMasManager.Controllers
{
    /// <summary>
    /// システム設定
    /// </summary>
    public partial class SystemController : Controller
    {
        /*---ここから本機能---*/

        /// <summary>ダイレクト認証画面</summary>
        /// <param name="code">Authorization Code</param>
        /// <param name="state">Stateトークン</param>
        /// <param name="error">エラー</param>
        /// <param name="error_description">エラー説明</param>
        /// <returns></returns>
        public ActionResult DirectAuth(string code, string state, string error, string error_description)
        {
            // The callback request carries only code, state and error values, so the settings
            // model and the state token are read back from session, where an earlier request in
            // the same session is expected to have stored them.
            var model = Session["DirectSettingModel"] as SystemDirectSettingModel;
            string directAuthorizationToken = Session["DirectAuthorizationToken"] as string;

            // A missing code is treated as a failed or refused authorization. The error values are
            // only logged, and the user sees the generic "linkage update failed" message on the
            // redisplayed form.
            if (string.IsNullOrEmpty(code))
            {
                MvcApplication.logger.Error(string.Format("Authorization failed. error:{0} error_description:{1}",
                    error, error_description));
                ModelState.AddModelError("", string.Format(IRResource.MSG_UPDATE_FAILUED, IRResource.DirectAppLinkage));    // 連携設定の更新に失敗しました
            }
            // CSRF 対策
            else if (state != directAuthorizationToken)
            {
                // The state value returned by the callback must match the token kept in session.
                // On a mismatch the code is never exchanged, and the form is shown again with the
                // same failure message.
                MvcApplication.logger.Error("CSRF token mismatch.");
                ModelState.AddModelError("", string.Format(IRResource.MSG_UPDATE_FAILUED, IRResource.DirectAppLinkage));    // 連携設定の更新に失敗しました
            }
            else
            {
                try
                {
                    // Exchanges the authorization code using the client id, secret and redirect
                    // URL from the session model. The response is then read by key.
                    var res = DirectApiManager.GetAuthorizationCode(Request, model.clientId, model.clientSecret, code, model.redirectUrl);

                    // Only the refresh token from the response is persisted. Any other values in
                    // the response are not kept here.
                    string refreshToken = res["refresh_token"];

                    // データベースにrefresh_tokenを含む連携情報を登録
                    DirectSetting setting = sr.SelectDirectBaseSetting();
                    // The stored setting is loaded first and only these four fields are
                    // overwritten, so other stored values such as the notification flag survive
                    // the update.
                    setting.clientId = model.clientId;
                    setting.clientSecret = model.clientSecret;
                    setting.redirectUrl = model.redirectUrl;
                    setting.refreshToken = refreshToken;

                    // After a successful save the user is redirected to the system index in direct
                    // mode instead of getting the edit view back.
                    sr.UpdateDirectBaseSetting(setting);

                    // DIRECT連携設定画面へ
                    return Redirect("~/System/Index?mode=direct");
                }
                catch (Exception ex)
                {
                    MvcApplication.logger.Error(Request.UserHostName, ex);
                    ModelState.AddModelError("", string.Format(IRResource.MSG_UPDATE_FAILUED, IRResource.DirectAppLinkage));    // 連携設定の更新に失敗しました
                }
                finally
                {
                    // This finally belongs to the exchange branch alone. It runs after the
                    // redirect return as well as after a caught exception.
                    if (cm != null) cm.Dispose();
                }
            }

            // Both rejection branches and a failed exchange end here. The edit form is redisplayed
            // with the session model and the error added to ModelState.
            return View("EditDirectSetting", model);
        }

        /// <summary>サイボウズ DIREct 通知設定画面</summary>
        /// <returns>結果画面</returns>
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult EditDirectNotification()
        {
            // Only Ajax requests get the partial view. A direct browser navigation receives an
            // empty response.
            if (!Request.IsAjaxRequest()) return new EmptyResult();

            var model = new SystemDirectNotificationModel();

            try
            {
                MvcApplication.logger.Debug("Start");

                // サイボウズ DIREct 通知設定情報を取得
                var setting = sr.SelectDirectBaseSetting();

                // Only the notification flag is copied into the model. Client credentials and
                // tokens in the same stored setting are not exposed to the view.
                model.notification = setting.notification;

                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);              // システム関連でエラーが発生しました。
                // On failure the still-empty model is rendered so the partial can show the error
                // summary.
                return PartialView(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>サイボウズ DIREct 通知設定更新</summary>
        /// <param name="model">サイボウズ DIREct 通知設定情報</param>
        /// <returns>結果画面</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult EditDirectNotification(SystemDirectNotificationModel model)
        {
            if (!ModelState.IsValid) return PartialView(model);

            try
            {
                MvcApplication.logger.Debug("Start");

                // サイボウズ DIREct 通知設定情報を取得
                var setting = sr.SelectDirectBaseSetting();

                // Read-modify-write: only notification is replaced, so the client settings and
                // refresh token saved by DirectAuth stay unchanged.
                setting.notification = model.notification;

                sr.UpdateDirectBaseSetting(setting);

                // Success returns the BackIndex partial. Validation or update failures redisplay
                // the form instead.
                return PartialView("BackIndex");
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", string.Format(IRResource.MSG_UPDATE_FAILUED,   // 通知設定の更新に失敗しました。
                    IRResource.NotificationSettings));
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }

            // Reached only after the catch. The posted values are shown again with the
            // update-failed message.
            return PartialView(model);
        }

        /// <summary>Direct通知テンプレート画面</summary>
        /// <returns>結果画面</returns>
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult EditDirectTemplate(string id, string templateId)
        {
            if (!Request.IsAjaxRequest()) return new EmptyResult();

            var model = new SystemDirectTemplateModel();

            try
            {
                MvcApplication.logger.Debug("Start");

                TemplateKey templateKey;

                // id must name a TemplateKey member. Enum.TryParse also accepts numeric text. Text
                // that does not parse yields an empty response; the error is recorded only in the
                // log and ModelState.
                if (!Enum.TryParse(id, out templateKey))
                {
                    MvcApplication.logger.Error(Request.UserHostName + " invalid id:" + id);
                    ModelState.AddModelError("", IRResource.serverError);   // システム関連でエラーが発生しました。
                    return new EmptyResult();
                }

                model.key = templateKey;

                // No templateId opens a blank form for a new template. The same DirectTemplate(10)
                // is used below when the requested id is not found.
                if (string.IsNullOrEmpty(templateId))
                {
                    model.template = new DirectTemplate(10);
                }
                else
                {
                    // Templates are stored as one setting per key. The one with the matching
                    // templateId is picked from it, and SingleOrDefault throws if two share the
                    // id, which lands in the catch.
                    var stpl = sr.SelectDirectTemplateSetting(id);

                    var tpl = stpl.templates.SingleOrDefault(r => r.templateId == templateId);

                    if (tpl != null)
                    {
                        // Pads destinations up to ten rows for the form. For example, a template
                        // with 3 destinations gets 7 empty Destination objects, and one with 10 or
                        // more gets none.
                        for (int i = tpl.destinations.Count; i < 10; i++)
                        {
                            tpl.destinations.Add(new Destination());
                        }

                        // The default flag is not stored on the template itself. It is derived by
                        // comparing the key's defaultTemplateId with this template's id.
                        if (stpl.defaultTemplateId == tpl.templateId) model.isDefaultTemplate = true;

                        model.template = tpl;
                    }
                    else
                    {
                        model.template = new DirectTemplate(10);
                    }
                }

                // Built only after model.template has been assigned on every branch above.
                model.CreateDestinationSelectList();

                // ドメイン情報を設定
                var domains = sr.GetDirectDomainList();

                model.SetDomainSelectList(domains);

                // The domain list is cached in session for the POST of this form, which rebuilds
                // its domain drop-down from it and falls back to a fresh lookup when the entry is
                // missing.
                Session["DirectDomainList"] = domains;

                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);   // システム関連でエラーが発生しました。
                return PartialView(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>Direct通知テンプレート設定更新</summary>
        /// <param name="model">Direct通知テンプレート情報</param>
        /// <returns>結果画面</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult EditDirectTemplate(SystemDirectTemplateModel model)
        {
            // Select lists are rebuilt before the validity check, so every return path below
            // redisplays the form with its drop-downs filled.
            model.CreateDestinationSelectList();

            // ドメイン情報を設定
            if (Session["DirectDomainList"] != null)
            {
                // The as cast yields null if the session entry holds a different type.
                model.SetDomainSelectList(Session["DirectDomainList"] as List<string[]>);
            }
            else
            {
                model.SetDomainSelectList(sr.GetDirectDomainList());
            }

            if (!ModelState.IsValid) return PartialView(model);

            try
            {
                MvcApplication.logger.Debug("Start");

                // 保存時チェック
                var errMessages = model.Validate();

                // Any message stops the save. None of the stored settings are touched in that
                // case.
                if (errMessages.Count() > 0)
                {
                    foreach (var msg in errMessages)
                    {
                        ModelState.AddModelError(msg["key"], msg["message"]);
                    }

                    return PartialView(model);
                }

                // Direct通知テンプレート設定情報を取得
                var setting = sr.SelectDirectTemplateSetting(model.key.ToString());

                // 新規登録
                if (string.IsNullOrEmpty(model.template.templateId))
                {
                    // A new template gets a GUID id before GetTemplateForSave, so the saved
                    // template, the default setting and the redirect below all carry the same id.
                    model.template.templateId = Guid.NewGuid().ToString();
                    setting.templates.Add(model.GetTemplateForSave());
                }
                else
                {
                    // Finds the existing template's position by id so it is replaced in place and
                    // list order is kept. Single throws when zero or several templates have this
                    // id, and the catch then redisplays the form with a server error.
                    int targetIndex = setting.templates.Select((item, index) => new { Value = item, Index = index })
                        .Where(item => item.Value.templateId == model.template.templateId)
                        .Select(item => item.Index)
                        .Single();

                    setting.templates[targetIndex] = model.GetTemplateForSave();
                }

                // For example, if template A is the default and A is saved with the box cleared,
                // defaultTemplateId becomes empty. Saving B with the box cleared leaves A as the
                // default.
                if (model.isDefaultTemplate)
                {
                    // 指定されたテンプレートをデフォルト設定する
                    setting.defaultTemplateId = model.template.templateId;
                }
                else if (setting.defaultTemplateId == model.template.templateId)
                {
                    // デフォルト設定中のテンプレートがデフォルト未設定となったときに空を設定する
                    setting.defaultTemplateId = string.Empty;
                }

                // The whole per-key setting, templates list plus default id, is written back in
                // one update.
                sr.UpdateDirectTemplateSetting(model.key.ToString(), setting);

                // The details id is the key and the templateId joined by a comma, which
                // DetailsDirectTemplate splits apart again.
                return RedirectToAction("DetailsDirectTemplate", new { id = model.key.ToString() + "," + model.template.templateId });
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);   // システム関連でエラーが発生しました。
                return PartialView(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }

        }

        /// <summary>Direct通知テンプレートテスト送信</summary>
        /// <param name="model">フォームデータ</param>
        /// <returns>テスト送信結果</returns>
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult TestSendDirect(SystemDirectTemplateModel model)
        {
            if (!Request.IsAjaxRequest()) return new EmptyResult();

            try
            {
                // A stored access token is required. An empty one is treated as not linked, and an
                // NG result is returned without attempting a send.
                string directAccessToken = sr.GetDirectAccessToken();
                if (string.IsNullOrEmpty(directAccessToken))
                {
                    MvcApplication.logger.Error(Request.UserHostName + " TestSendDirect failed. not linked to direct.");
                    return Json(new { status = "NG", message = "not linked to direct." });
                }

                var direct = new Direct(cm);

                // Sends with the form's test values and the literal destination type "test", so
                // the template does not have to be saved first.
                direct.SendByMailAddress(model.key, model.template.templateId, model.testTemplateName, "test", model.testDomainId, model.testMailAddress, model.testContent
                    , directAccessToken);

                return Json(new { status = "OK" });
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);   // システム関連でエラーが発生しました。
                // Failures answer with status NG and the exception message, so the Ajax caller can
                // display the reason.
                return Json(new { status = "NG", message = ex.Message });
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>Direct通知テンプレート詳細画面</summary>
        /// <returns>結果画面</returns>
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult DetailsDirectTemplate(string id)
        {
            if (!Request.IsAjaxRequest()) return new EmptyResult();

            var model = new SystemDirectTemplateModel();

            try
            {
                MvcApplication.logger.Debug("Start");

                // id has the form "key,templateId". For example, "K,abc" gives ids[0] = "K" and
                // ids[1] = "abc".
                string[] ids = id.Split(new char[] { ',' });

                TemplateKey templateKey;

                if (!Enum.TryParse(ids[0], out templateKey))
                {
                    MvcApplication.logger.Error(Request.UserHostName + " invalid id:" + id);
                    ModelState.AddModelError("", IRResource.serverError);   // システム関連でエラーが発生しました。
                    return new EmptyResult();
                }

                string targetTempId = ids[1];

                var prevDirectSetting = sr.SelectDirectTemplateSetting(templateKey.ToString());

                var target = prevDirectSetting.templates.SingleOrDefault(r => r.templateId == targetTempId);

                model.key = templateKey;
                model.template = target;

                // Same default derivation as in EditDirectTemplate.
                if (prevDirectSetting.defaultTemplateId == target.templateId) model.isDefaultTemplate = true;

                var domains = sr.GetDirectDomainList();

                // Each domain entry is an array with the id at index 0 and the display name at
                // index 1. Destinations with no domain id, or one not found in the list, keep
                // their current domainName.
                foreach (var destination in target.destinations)
                {
                    if (!string.IsNullOrEmpty(destination.domainId))
                    {
                        var domain = domains.SingleOrDefault(r => r[0] == destination.domainId);

                        if (domain != null)
                        {
                            destination.domainName = domain[1];
                        }
                    }
                }

                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);   // システム関連でエラーが発生しました。
                return PartialView(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>Direct通知テンプレート詳細更新</summary>
        /// <param name="model">Direct通知テンプレート情報</param>
        /// <returns>結果画面</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult DetailsDirectTemplate(SystemDirectTemplateModel model)
        {
            if (!Request.IsAjaxRequest()) return new EmptyResult();

            try
            {
                MvcApplication.logger.Debug("Start");

                string[] ids = model.id.Split(new char[] { ',' });

                TemplateKey templateKey;

                if (!Enum.TryParse(ids[0], out templateKey))
                {
                    MvcApplication.logger.Error(Request.UserHostName + " invalid id:" + model.id);
                    ModelState.AddModelError("", IRResource.serverError);   // システム関連でエラーが発生しました。
                    return new EmptyResult();
                }

                string targetTempId = ids[1];

                var prevDirectSetting = sr.SelectDirectTemplateSetting(templateKey.ToString());

                // Deletion needs the system-setting delete right. When that right is missing or
                // the delete fails, control falls through and the same template's details are
                // shown with an error.
                if (model.act == "delete")
                {
                    try
                    {
                        var grm = new GroupRoleManager();

                        // システム設定の削除
                        if (grm.IsSystemSettingDelete())
                        {
                            // Locates the template by position. Single throws if the id matches
                            // zero or several templates, and the inner catch reports a delete
                            // failure.
                            int removeIndex = prevDirectSetting.templates.Select((item, index) => new { Value = item, Index = index })
                                .Where(item => item.Value.templateId == targetTempId)
                                .Select(item => item.Index)
                                .Single();

                            prevDirectSetting.templates.RemoveAt(removeIndex);
                            // The shortened template list is saved back as the whole setting for
                            // this key.
                            sr.UpdateDirectTemplateSetting(templateKey.ToString(), prevDirectSetting);

                            return PartialView("BackIndex");
                        }
                        else
                        {
                            MvcApplication.logger.Error(Request.UserHostName + ":" + IRResource.RoleError);
                            ModelState.AddModelError("", IRResource.RoleError);   // システム設定の削除権限がありません
                        }
                    }
                    catch (Exception ex)
                    {
                        MvcApplication.logger.Error(Request.UserHostName, ex);
                        ModelState.AddModelError("", string.Format(IRResource.MSG_DELETE_FAILUED,    // 通知テンプレートの削除に失敗しました。
                            IRResource.Template));
                    }
                }

                // Reached for any act other than delete, and after a refused or failed delete. It
                // rebuilds the same view the GET action produces.
                var target = prevDirectSetting.templates.SingleOrDefault(r => r.templateId == targetTempId);

                model.key = templateKey;
                model.template = target;

                if (prevDirectSetting.defaultTemplateId == target.templateId) model.isDefaultTemplate = true;

                var domains = sr.GetDirectDomainList();

                foreach (var destination in target.destinations)
                {
                    if (!string.IsNullOrEmpty(destination.domainId))
                    {
                        var domain = domains.SingleOrDefault(r => r[0] == destination.domainId);

                        if (domain != null)
                        {
                            destination.domainName = domain[1];
                        }
                    }
                }

                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);   // システム関連でエラーが発生しました。
                return PartialView(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>DIRECT送信履歴画面</summary>
        /// <returns></returns>
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult DirectSendLog()
        {
            var model = new SystemDirectSendLogModel();
            try
            {
                // The paging model is created with the sortable log columns and SEND_TIME as the
                // default sort before GetDirectSendLogPaginatedList reads the paging state from
                // the model.
                MvcApplication.logger.Debug("Start");

                //ページ情報
                model.PageData = new PageIndexModel(cm);
                //ソートの対象列名
                model.PageData.SetSpecificSortableColumns(new[] {
                    "SEND_TIME", "STATUS", "NOTIFICATION_TYPE", "TEMPLATE_ID", "DESTINATION_TYPE",
                    "DESTINATION_MAIL_ADDRESS", "DESTINATION_GROUP_TALK_ID", "CONTENT","ERROR_MESSAGE" });
                //デフォルトのソート対象列
                model.PageData.DefaultSortColumn = "SEND_TIME";

                //一覧データの取得
                model.SendLogList = sr.GetDirectSendLogPaginatedList(model);

                //ダウンロード上限件数を取得
                model.LimitOfDownloadCount = ConMasUtility.GetLimitOfDownloadCount(cm);

                return View(model);
            }
            catch (Exception e)
            {
                // The exception message is used as the ModelState key, so this entry is tied to no
                // form field.
                ModelState.AddModelError("error:" + e.Message, e);
                MvcApplication.logger.Error(e);
                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>DIRECT送信履歴操作</summary>
        /// <param name="model">フォーム送信データ</param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult DirectSendLog(SystemDirectSendLogModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                //CSVダウンロード
                if (model.ActionCommonType == ModelBase.ActionConMasType.CsvType)
                {
                    // The CSV branch returns the file at once and skips the list reload below. The
                    // download name is escaped per RFC 3986.
                    return File(sr.GetDirectSendLogCsvFilePath(model), "text/csv",
                        RFC3986Uri.EscapeDataString("directSendLog.csv"));
                }

                //検索時
                else if (model.ActionCommonType == ModelBase.ActionConMasType.SearchType)
                {
                    //ページ情報の再設定
                    model.PageData = new PageIndexModel(cm);
                }

                //削除ボタン押下時
                else if (model.ActionCommonType == ModelBase.ActionConMasType.DeleteType)
                {
                    //選択行を削除
                    sr.DeleteDirectSendLog(model.SendLogList.Where(r => r.IsSelect)
                        .Select(r => r.LogId).ToList());
                }
                else if (!string.IsNullOrEmpty(model.resendLogId))
                {
                    // Branch order matters. Search replaces PageData so paging starts over, delete
                    // removes the checked rows by LogId, and a resend runs only when no action
                    // type matched and resendLogId is set. Every branch except CSV then updates
                    // the page and reloads the list.
                    ResendDirect(model);
                }

                //ページ情報の更新
                model.PageData.UpdatePage(cm);
                //一覧データの取得
                model.SendLogList = sr.GetDirectSendLogPaginatedList(model);
                //ダウンロード上限件数を取得
                model.LimitOfDownloadCount = ConMasUtility.GetLimitOfDownloadCount(cm);
                
                return View(model);
            }
            catch (Exception e)
            {
                ModelState.AddModelError("error:" + e.Message, e);
                // 例外だけのエラーは ValidationSummary に出ないので、画面に出す文言も加える
                ModelState.AddModelError("", IRResource.serverError);
                MvcApplication.logger.Error(e);
                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>DIRECT再送信</summary>
        private void ResendDirect(SystemDirectSendLogModel model)
        {
            // Throws instead of returning a status, so the caller's catch adds the server error
            // and redisplays the log list.
            string directAccessToken = sr.GetDirectAccessToken();
            if (string.IsNullOrEmpty(directAccessToken))
            {
                MvcApplication.logger.Error(Request.UserHostName + " Resend failed. not linked to direct.");
                throw new DirectApiException("Resend failed. not linked to direct.");
            }

            // The resend repeats the logged template, destination and content rather than using
            // form values.
            var log = sr.GetDirectSendLogData(model.resendLogId);

            // Unlike the test send, Direct is built here with the current user's id and host name
            // as well.
            var direct = new Direct(cm, Models.Common.GetUserID(User.Identity.Name), Request.UserHostName);

            // A logged mail address takes precedence over a group talk id. A log with neither is
            // skipped without any error.
            if (!string.IsNullOrEmpty(log.DestinationMailAddress))
            {
                // NotificationType is stored as text and parsed back to TemplateKey. Enum.Parse
                // throws for text that names no member, and the caller's catch handles it.
                direct.SendByMailAddress((TemplateKey)Enum.Parse(typeof(TemplateKey), log.NotificationType), log.TemplateId, log.TemplateName, log.DestinationType,
                    log.DestinationDomainId, log.DestinationMailAddress, log.Content, directAccessToken);
            }
            else if (!string.IsNullOrEmpty(log.DestinationGroupTalkId))
            {
                direct.SendByTalkId((TemplateKey)Enum.Parse(typeof(TemplateKey), log.NotificationType), log.TemplateId, log.TemplateName, log.DestinationType,
                   log.DestinationGroupTalkId, log.Content, directAccessToken);
            }
        }

        /// <summary>webhook設定一覧を表示する</summary>
        /// <returns></returns>
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult WebhookList()
        {
            MvcApplication.logger.Debug("Start");

            var model = new SystemWebhookIndexModel();
            // Marks the model as the webhook management mode.
            model.mode = SystemModel.Manage.webhook;

            try
            {
                //ページ情報
                model.PageData = new PageIndexModel(cm);
                //ソートの対象列名
                model.PageData.SetSpecificSortableColumns(new[] {
                    "WEBHOOK_TO", "WEBHOOK_URL", "WEBHOOK_ID" });

                //一覧からの遷移
                if (TempData["back"] != null && Session["SystemWebhook"] != null)
                {
                    // On a return to the list flagged by TempData "back", the previous page index,
                    // size and sort are copied from the model kept in session, so the user lands
                    // where they left off.
                    model.PageData.PageIndex = ((SystemWebhookIndexModel)Session["SystemWebhook"]).PageData.PageIndex;
                    model.PageData.PageSize = ((SystemWebhookIndexModel)Session["SystemWebhook"]).PageData.PageSize;
                    model.PageData.SortColumn = ((SystemWebhookIndexModel)Session["SystemWebhook"]).PageData.SortColumn;
                    model.PageData.SortDirection = ((SystemWebhookIndexModel)Session["SystemWebhook"]).PageData.SortDirection;
                }
                //ソートが未指定の場合はwebhookIdの昇順で表示
                model.PageData.SortColumn = model.PageData.SortColumn ?? "webhook_id";
                // Defaults apply only when no sort was requested or restored: webhook_id in
                // ascending order.
                model.PageData.SortDirection = model.PageData.SortDirection ?? "ASC";

                //一覧データの取得
                model.webhookList = sr.GetWebhookPaginatedList(model);
                // Saved after each load so a later return flagged "back" can restore this paging
                // state.
                Session["SystemWebhook"] = model;

                return PartialView(model);
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);
                ModelState.AddModelError("", IRResource.serverError);   // システム関連でエラーが発生しました
                return PartialView(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>webhook設定一覧上の操作</summary>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult WebhookList(SystemWebhookIndexModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                //一覧削除
                if (model.act == "delete")
                {
                    // Deletes the checked rows by webhookId. The list is then reloaded with the
                    // posted paging, so the removed rows disappear.
                    sr.DeleteWebhook(model.webhookList.Where(r => r.IsSelect).Select(r => r.webhookId).ToList());
                    
                }

                //ページ情報の更新
                model.PageData.UpdatePage(cm);
                //一覧データの取得
                model.webhookList = sr.GetWebhookPaginatedList(model);
                // Kept in session for the same restore on a return to the list.
                Session["SystemWebhook"] = model;

                return PartialView(model);
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);
                ModelState.AddModelError("", IRResource.serverError);   // システム関連でエラーが発生しました
                return PartialView(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>webhookチャット画面</summary>
        /// <returns>結果画面</returns>
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult WebhookChat(int id)
        {
            var model = new SystemWebhookModel();

            try
            {
                MvcApplication.logger.Debug("Start");

                // An id of -1 opens a new webhook. An empty setting carrying id -1 and a new
                // general request item is shown instead of a stored one.
                if (id == -1)
                {
                    var webhook = new WebhookSetting();
                    webhook.webhookId = id;
                    webhook.GeneralRequestItem = new WebhookGeneralRequestItem();
                    model.webhookSetting = webhook;
                }
                else
                {
                    // webhook設定情報を取得
                    model.webhookSetting = sr.SelectWebhookBaseSetting(id);
                }

                // Both the new and the loaded setting are rendered by the same partial view.
                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);              // システム関連でエラーが発生しました。
                return PartialView(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }
    }
}
