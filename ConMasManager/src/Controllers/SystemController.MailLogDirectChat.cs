/*
 * Serves the administration screens for notification mail templates, the mail send log and the
 * Direct chat linkage settings, as actions of the shared SystemController. The template editor
 * loads a mail base and one template through sr and has MakeMailEditData pad the recipient slots
 * and build the drop-down lists. On post it rebuilds those lists, checks each {placeholder} in the
 * subject and body against the chosen legend query, and then either sends a test mail or saves and
 * redirects. The send-log actions page, export, delete and resend logged mails; resends go through
 * ResendMail, which writes a new log row either way. The Direct actions show, clear and start
 * re-authorizing the stored client settings. Nearly every action disposes cm in its finally block
 * whenever it is not null.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Mail;
using System.Web.Mvc;
using System.IO;
using log4net;
using System.Web;
using ConMasManager.Models;
using Google.Apis.Auth;
using System.Xml.Linq;
using Wellarix.Standard;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Common.MailSend;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Util;
using System.Text.RegularExpressions;


namespace ConMasManager.Controllers
{
    public partial class SystemController : Controller
    {
        /// <summary>
        /// 通知設定編集画面表示
        /// </summary>
        /// <param name="type"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult EditMailTemplate(Wellarix.BrilaTra.Common.Mail.Type type, string id)
        {
            // The editor is rendered only as a partial for Ajax calls; a plain browser request
            // gets an empty response and touches no data.
            if (!Request.IsAjaxRequest())
            {
                return new EmptyResult();
            }

            SystemMailTemplateEditModel model = new SystemMailTemplateEditModel();

            try
            {
                MvcApplication.logger.Debug("Start");
                // If the session has no localSessonKey entry, ToString throws here and the catch
                // below reports a server error.
                string sessonKey = Session["localSessonKey"].ToString();

                model.targetMailType = type;
                model.mailBase = sr.SelectMailBase(sessonKey);
                MailTemplateFile mailFile = sr.SelectMailTemplate(type, model.mailBase, sessonKey);
                // First throws when no template in the file has this id, so an unknown id also
                // ends in the generic server error rather than an empty form.
                model.mailTemp = mailFile.templates.Where(q => q.id == id).First();
                // Pads the recipient slots and fills the select lists, so the partial view can
                // always render a fixed grid.
                MakeMailEditData(ref model);

                return PartialView(model);
            }
            catch (Exception ex)
            {
                // The model may be only partly filled at this point; the view is still returned so
                // the error message can be shown.
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                return PartialView(model);
            }
            finally
            {
                // Runs on every exit from the try, the successful return included, so cm is not
                // used after the view result is built.
                if (cm != null) cm.Dispose();
            }

        }

        /// <summary>
        /// 通知設定編集画面表示
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult EditMailTemplate(SystemMailTemplateEditModel model)
        {
            if (ModelState.IsValid)
            {
                try
                {
                    MvcApplication.logger.Debug("Start");
                    // The mail base is not posted back by the form, so it is reloaded before
                    // MakeMailEditData. That call may add a built-in legend query, and the check
                    // below depends on it.
                    model.mailBase = sr.SelectMailBase(Session["localSessonKey"].ToString());
                    MakeMailEditData(ref model);

                    //Message and Subject 文法チェック
                    Regex reg = new Regex("{.+?}");
                    bool isErr = false;
                    // Picks the legend set whose queryName equals the template's formQuery. For
                    // the types with built-in queries this is the query MakeMailEditData just
                    // appended. If none matches, First throws and the outer catch reports an
                    // update failure.
                    var legends = model.mailBase.legendQuerys.Where(q => q.queryName == model.mailTemp.formQuery).First().legends;
                    // Subject and body are checked in turn with the same rules. A null subject or
                    // body makes Regex.Matches throw, which also lands in the outer catch.
                    foreach (var str in new string[] { model.mailTemp.subject, model.mailTemp.body })
                    {
                        // The lazy pattern needs at least one character between braces, so "{}" is
                        // ignored. "{a}{b}" yields two matches, "{a}" and "{b}", not one spanning
                        // match.
                        MatchCollection mc = reg.Matches(str);

                        // Distinct reports a repeated bad placeholder once per string. The same
                        // bad name used in both subject and body is still reported twice.
                        foreach (string v in mc.Cast<Match>().Select(m => m.Value).Distinct())
                        {
                            // Strips the surrounding braces: "{user_name}" gives "user_name",
                            // which must equal some legend's column exactly, case included.
                            var value = v.Substring(1, v.Length - 2);
                            if (!legends.Where(q => q.column == value).Any())
                            {
                                ModelState.AddModelError("", String.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_SPELL_MISS, value));
                                isErr = true;
                            }
                        }
                    }
                    // All spelling errors are collected before returning, and nothing is sent or
                    // saved while any remain.
                    if (isErr) return PartialView(model);

                    // A test send uses the posted, validated text without saving it, so the
                    // template stays unchanged until a normal submit.
                    if (model.act == "testSend")
                    {
                        try
                        {
                            //メール送信確認
                            MailSetting setting = sr.ConvertMailBase2MailSetting(model.mailBase);
                            // The sender is built from the mail base just loaded, so a test
                            // reflects the stored SMTP setting and not anything in the form.
                            IMailSender ms = MailSenderBase.GetMailSender(this.cm, Models.Common.GetUserID(User.Identity.Name), setting);
                            // The signature is appended to the body as in a real send. The only
                            // recipient is the entered test address, with empty Cc and Bcc lists.
                            ms.Send(model.mailTemp.subject, model.mailTemp.body + model.mailBase.signature, model.mailTemp.priority, new List<string> { model.testMailAddress }, new List<string>(), new List<string>());
                            return PartialView(model);
                        }
                        catch (System.Net.Mail.SmtpException ex)
                        {
                            // SMTP failures show three lines: the generic failure text, the whole
                            // chain of inner messages, and the SmtpStatusCode name.
                            MvcApplication.logger.Error(Request.UserHostName, ex);
                            ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_TEST_MAIL_SEND_FAILUED);
                            ModelState.AddModelError("", "Error Message: " + ChainInnerMessages(ex));
                            ModelState.AddModelError("", "SMTP Status Code: " + ex.StatusCode.ToString());
                            return PartialView(model);
                        }
                        catch (Exception ex)
                        {
                            // Unlike ChainInnerMessages, this path adds only the first inner
                            // exception's message, separated by a single space.
                            String errorMessage = ex.Message;
                            if(ex.InnerException != null)
                            {
                                errorMessage = errorMessage + " " + ex.InnerException.Message;
                            }
                            MvcApplication.logger.Error(Request.UserHostName, ex);
                            ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_TEST_MAIL_SEND_FAILUED);
                            ModelState.AddModelError("", errorMessage);
                            return PartialView(model);
                        }
                    }

                    // Saving happens only after the spelling check has passed and the action was
                    // not a test send.
                    sr.UpdateMailTemplate(model, Session["localSessonKey"].ToString());
                    ViewBag.message = String.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_UPDATE_SUCCESS, Wellarix.BrilaTra.Properties.IRResources.IRResource.mail);

                    // The details action receives the type's string form, a comma and the template
                    // id in one Id value, for example "X,3" for type X and template 3.
                    return RedirectToAction("DetailsMailTemplate", new { Id = model.targetMailType.ToString() + "," + model.mailTemp.id });

                }
                catch (Exception ex)
                {
                    // Any failure in loading, validating or saving ends here with the
                    // update-failed message and the form redisplayed.
                    MvcApplication.logger.Error(Request.UserHostName, ex);
                    ModelState.AddModelError("", String.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_UPDATE_FAILUED, Wellarix.BrilaTra.Properties.IRResources.IRResource.mail));
                    return PartialView(model);
                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }
            //ValidationError
            model.mailBase = sr.SelectMailBase(Session["localSessonKey"].ToString());
            // Invalid model state path: the mail base and the lists are rebuilt because the posted
            // form does not carry them, and the view would have nothing to render otherwise.
            MakeMailEditData(ref model);
            return PartialView(model);
        }

        /// <summary>
        /// Joins the message of the exception and of each nested inner exception with " ==&gt; ",
        /// outermost first. For example, "Failure sending mail." wrapping "Unable to connect" gives
        /// "Failure sending mail. ==&gt; Unable to connect". Null input gives an empty string.
        /// </summary>
        private string ChainInnerMessages(Exception ex)
        {
            if (ex == null) return string.Empty;

            string messages = ex.Message;

            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
                messages += " ==> " + ex.Message;
            }

            return messages;
        }


        /// <summary>
        /// Works on the model in place. It pads the To, Cc and Bcc lists, builds the priority and
        /// recipient select lists, and picks or creates the legend query that the template's
        /// placeholders are checked against.
        /// </summary>
        private void MakeMailEditData(ref SystemMailTemplateEditModel model)
        {
            // Each recipient list is padded up to this many slots. Lists that already hold 10 or
            // more entries are left as they are, because the loop bound is then zero or negative.
            int max = 10;
            //テンプレート補正
            int now = model.mailTemp.tos.Count;
            // now is read once before the loop, so with 3 existing tos the loop runs 10 - 3 = 7
            // times and the list ends with exactly 10 entries.
            for (int i = 0; i < max - now; i++)
            {
                model.mailTemp.tos.Add(new SendAddress());
            }
            now = model.mailTemp.ccs.Count;
            for (int i = 0; i < max - now; i++)
            {
                model.mailTemp.ccs.Add(new SendAddress());
            }
            now = model.mailTemp.bccs.Count;
            for (int i = 0; i < max - now; i++)
            {
                model.mailTemp.bccs.Add(new SendAddress());
            }

            //プライオリティリスト
            List<SelectListExItem> list = new List<SelectListExItem>();

            // One entry per MailPriority value, with the enum name as both text and value, so the
            // posted priority binds back by name.
            foreach (MailPriority prior in Enum.GetValues(typeof(MailPriority)))
            {
                SelectListExItem prior_elm = new SelectListExItem();
                prior_elm.Text = prior.ToString();
                prior_elm.Value = prior.ToString();
                list.Add(prior_elm);
            }
            // The template's current priority is passed as the selected value of the list.
            model.mailTemp.priorityList = new SelectListEx(list, "Value", "Text", model.mailTemp.priority);

            //送信先リスト
            List<SelectListExItem> selected = new List<SelectListExItem>();
            // The recipient choices depend on the mail type. Terminal mails and the three
            // template-approval types get lists from sr; every other type gets a blank entry plus
            // the mail base's send entries.
            if (model.targetMailType == Wellarix.BrilaTra.Common.Mail.Type.TypeTerminal)
            {
                //端末申請
                selected = sr.GetTerminalApproveSendList();
            }
            else if (model.targetMailType == Wellarix.BrilaTra.Common.Mail.Type.TypeSender
                || model.targetMailType == Wellarix.BrilaTra.Common.Mail.Type.TypeSendAfter
                || model.targetMailType == Wellarix.BrilaTra.Common.Mail.Type.TypeContent)
            {
                //定型文承認
                selected = sr.GetDefApproveSendList(model.targetMailType);
            }
            else
            {
                //定型文送信
                SelectListExItem blank = new SelectListExItem();
                // The blank entry comes first, so padded slots whose type matches no entry can
                // show nothing chosen.
                blank.Text = string.Empty;
                blank.Value = string.Empty;
                selected.Add(blank);

                // Each send entry offers its name as text and its type as the value stored in a
                // slot.
                foreach (var cu in model.mailBase.sends)
                {
                    SelectListExItem item = new SelectListExItem();
                    item.Text = cu.name;
                    item.Value = cu.type;

                    selected.Add(item);
                }
            }

            // Each slot gets its own list over the same choices, with that slot's type
            // preselected; the 10 padded To slots give 10 lists, and likewise for Cc and Bcc.
            model.mailTemp.sendToList = new List<SelectList>();
            foreach (var to in model.mailTemp.tos)
            {
                model.mailTemp.sendToList.Add(new SelectListEx(selected, "Value", "Text", to.type));
            }
            model.mailTemp.sendCcList = new List<SelectList>();
            foreach (var cc in model.mailTemp.ccs)
            {
                model.mailTemp.sendCcList.Add(new SelectListEx(selected, "Value", "Text", cc.type));
            }
            model.mailTemp.sendBccList = new List<SelectList>();
            foreach (var bcc in model.mailTemp.bccs)
            {
                model.mailTemp.sendBccList.Add(new SelectListEx(selected, "Value", "Text", bcc.type));
            }

            //Legend補正
            if (model.targetMailType == Wellarix.BrilaTra.Common.Mail.Type.TypeSendDef
                || model.targetMailType == Wellarix.BrilaTra.Common.Mail.Type.TypeApprove
                || model.targetMailType == Wellarix.BrilaTra.Common.Mail.Type.TypeSendDefAfter
                || model.targetMailType == Wellarix.BrilaTra.Common.Mail.Type.TypeReject)
            {
                // These four types take the first legend query loaded with the mail base.
                model.mailTemp.formQuery = model.mailBase.legendQuerys.First().queryName;
            }
            else if (model.targetMailType == Wellarix.BrilaTra.Common.Mail.Type.TypeReplace
                || model.targetMailType == Wellarix.BrilaTra.Common.Mail.Type.TypeRemand)
            {
                // These two types take the last legend query in the mail base.
                model.mailTemp.formQuery = model.mailBase.legendQuerys.Last().queryName;
            }
            else if (model.targetMailType == Wellarix.BrilaTra.Common.Mail.Type.TypeApproveCompleteCancel)
            {
                //端末申請承認/否認、定型文作成申請・完了
                var query = new MailLegendQuery();
                // For this type a fixed legend query is built in code and appended to the
                // in-memory mail base, and the template is flagged as a default template. Other
                // types not named in any branch keep whatever formQuery they already had.
                model.mailTemp.defaultTemp = true;

                var leg_01 = new MailLegend("user_id", Wellarix.BrilaTra.Properties.IRResources.IRResource.user_id);
                var leg_02 = new MailLegend("user_name", Wellarix.BrilaTra.Properties.IRResources.IRResource.user_name);
                var leg_03 = new MailLegend("url", "URL");

                query.legends = new List<MailLegend>() { leg_01, leg_02, leg_03 };
                // This branch and the terminal branch below both use the name queryTerminal, with
                // different legend columns.
                query.queryName = "queryTerminal";
                model.mailBase.legendQuerys.Add(query);
                model.mailTemp.formQuery = query.queryName;
            }
            else if (model.targetMailType == Wellarix.BrilaTra.Common.Mail.Type.TypeTerminal)
            {
                //端末申請
                var query = new MailLegendQuery();
                model.mailTemp.defaultTemp = true;

                var leg_01 = new MailLegend("applicant", Wellarix.BrilaTra.Properties.IRResources.IRResource.applicant);
                var leg_02 = new MailLegend("applicant_name", Wellarix.BrilaTra.Properties.IRResources.IRResource.applicant_name);
                var leg_03 = new MailLegend("applicant_time", Wellarix.BrilaTra.Properties.IRResources.IRResource.applicant_date);
                var leg_04 = new MailLegend("applicant_comment", Wellarix.BrilaTra.Properties.IRResources.IRResource.applicant_comment);

                var leg_05 = new MailLegend("terminal_id", Wellarix.BrilaTra.Properties.IRResources.IRResource.term_id);
                var leg_06 = new MailLegend("terminal_physical_id", Wellarix.BrilaTra.Properties.IRResources.IRResource.physical_id);
                var leg_07 = new MailLegend("terminal_name", Wellarix.BrilaTra.Properties.IRResources.IRResource.term_name);

                // Seven placeholders are allowed for terminal-application mails: the applicant's
                // id, name, time and comment, and the terminal's id, physical id and name.
                query.legends = new List<MailLegend>() { leg_01, leg_02, leg_03, leg_04, leg_05, leg_06, leg_07 };
                query.queryName = "queryTerminal";
                model.mailBase.legendQuerys.Add(query);
                model.mailTemp.formQuery = query.queryName;
            }
            else if (model.targetMailType == Wellarix.BrilaTra.Common.Mail.Type.TypeSender
                || model.targetMailType == Wellarix.BrilaTra.Common.Mail.Type.TypeSendAfter
                || model.targetMailType == Wellarix.BrilaTra.Common.Mail.Type.TypeContent)
            {
                //定型文作成申請・完了
                var query = new MailLegendQuery();
                model.mailTemp.defaultTemp = true;

                var leg_01 = new MailLegend("def_top_id", Wellarix.BrilaTra.Properties.IRResources.IRResource.def_top_id);
                var leg_02 = new MailLegend("def_top_name", Wellarix.BrilaTra.Properties.IRResources.IRResource.def_top_name);
                var leg_03 = new MailLegend("def_applicant", Wellarix.BrilaTra.Properties.IRResources.IRResource.DatabaseResource_def_applicant);
                var leg_04 = new MailLegend("def_applicant_name", Wellarix.BrilaTra.Properties.IRResources.IRResource.def_applicant_name);
                var leg_05 = new MailLegend("def_applicant_date", Wellarix.BrilaTra.Properties.IRResources.IRResource.def_applicant_date);
                var leg_06 = new MailLegend("def_applicant_comment", Wellarix.BrilaTra.Properties.IRResources.IRResource.def_applicant_comment);

                var leg_07 = new MailLegend("def_approver", Wellarix.BrilaTra.Properties.IRResources.IRResource.DatabaseResource_def_approver);
                var leg_08 = new MailLegend("def_approver_name", Wellarix.BrilaTra.Properties.IRResources.IRResource.def_approver_name);
                var leg_09 = new MailLegend("def_approver_date", Wellarix.BrilaTra.Properties.IRResources.IRResource.def_approver_date);
                var leg_10 = new MailLegend("def_approver_comment", Wellarix.BrilaTra.Properties.IRResources.IRResource.def_approver_comment);

                var leg_11 = new MailLegend("sys_update_time", Wellarix.BrilaTra.Properties.IRResources.IRResource.sys_update_time);
                var leg_12 = new MailLegend("user_id", Wellarix.BrilaTra.Properties.IRResources.IRResource.user_id);
                var leg_13 = new MailLegend("user_name", Wellarix.BrilaTra.Properties.IRResources.IRResource.user_name);

                var leg_14 = new MailLegend("def_url", "URL");

                query.legends = new List<MailLegend>() { leg_01, leg_02, leg_03, leg_04, leg_05, leg_06, leg_07, leg_08, leg_09, leg_10, leg_11, leg_12, leg_13, leg_14 };
                // The lookup in the post action matches on this exact name, so it must stay the
                // same as formQuery set on the next lines.
                query.queryName = "xxxx";
                model.mailBase.legendQuerys.Add(query);
                model.mailTemp.formQuery = query.queryName;
            }

        }

        /// <summary>
        /// Mail送信Log画面表示
        /// </summary>
        /// <returns></returns>
        public ActionResult MailSendLog()
        {
            // First display of the send log. It checks read permission, sets up paging and
            // sorting, loads one page, and reads the download limit.
            SystemMailSendLogModel model = new SystemMailSendLogModel();

            try
            {
                MvcApplication.logger.Debug("Start");


                //閲覧権限チェック
                Models.GroupRoleManager roleManager = new Models.GroupRoleManager();
                // Users without system-setting read permission get the RoleError view instead of
                // any log data.
                if (roleManager.IsSystemSettingRead() == false) return View("RoleError");


                //ページクラスの設定
                model.PageData = new PageIndexModel(cm);
                //ソート可能な列の設定
                model.PageData.SetSpecificSortableColumns(new string[] { "SEND_TIME", "STATUS", "NOTIFICATION_TYPE", "TEMPLATE_ID", "DESTINATION", "SUBJECT", "CONTENT", "ERROR_MESSAGE" });
                //デフォルトソート列の設定
                model.PageData.DefaultSortColumn = "SEND_TIME";

                // The list is loaded from the model, whose PageData was just set up with SEND_TIME
                // as the default sort.
                model.SendLogList = sr.GetMailSendLogPaginatedList(model);



                // The limit is sent to the view along with the list.
                model.LimitOfDownloadCount = ConMasUtility.GetLimitOfDownloadCount(cm);


                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                return View(model);
            }
            finally
            {
                // Disposed on every exit, including the RoleError return above.
                if (cm != null) cm.Dispose();
            }

        }

        /// <summary>
        /// Mail送信Log画面実行
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult MailSendLog(SystemMailSendLogModel model)
        {
            // One post handles CSV export, a new search, bulk delete and resend, chosen by
            // ActionCommonType. Every branch except CSV falls through to reload the current page.
            try
            {
                MvcApplication.logger.Debug("Start");

                //閲覧権限チェック
                Models.GroupRoleManager roleManager = new Models.GroupRoleManager();
                // Read permission is checked before any branch, so export, delete and resend all
                // need it as well.
                if (roleManager.IsSystemSettingRead() == false) return View("RoleError");


                // CSV export returns the file at once and skips the paging reload below.
                if (model.ActionCommonType == ModelBase.ActionConMasType.CsvType)
                {
                    //CSV出力
                    byte[] csvFileContent = sr.GetMailSendLogCsv(model);
                    // The file name is escaped in RFC 3986 style before use in the download
                    // response.
                    return File(csvFileContent, "text/csv", RFC3986Uri.EscapeDataString("mailSendLog.csv"));
                }
                else if (model.ActionCommonType == ModelBase.ActionConMasType.SearchType)
                {
                    //検索中
                    model.PageData = new PageIndexModel(cm);

                    //ソート可能な列の設定
                    model.PageData.SetSpecificSortableColumns(new string[] { "SEND_TIME", "STATUS", "NOTIFICATION_TYPE", "TEMPLATE_ID", "DESTINATION", "SUBJECT", "CONTENT", "ERROR_MESSAGE" });
                    //デフォルトソート列の設定
                    model.PageData.DefaultSortColumn = "SEND_TIME";
                }
                else if (model.ActionCommonType == ModelBase.ActionConMasType.DeleteType)
                {
                    //一括削除
                    if (roleManager.IsSystemSettingDelete() == false) return View("RoleError");
                    // Only rows whose IsSelect flag came back checked are deleted, by LogId, and
                    // this needs the separate delete permission.
                    var delList = model.SendLogList.Where(r => r.IsSelect).Select(r => r.LogId).ToList();
                    sr.DeleteMailSendLog(delList);
                }
                else
                {
                    //メール再送信
                    if (!String.IsNullOrEmpty(model.resendLogId))
                    {
                        // Any action type not matched above is treated as a resend, and it does
                        // nothing when no resendLogId was posted.
                        ResendMail(model.resendLogId);
                    }
                }

                // A search has just built a fresh PageData; the other branches use the PageData
                // bound from the form, so paging state survives a delete or resend.
                model.PageData.UpdatePage(cm);

                //検索結果
                model.SendLogList = sr.GetMailSendLogPaginatedList(model);

                model.LimitOfDownloadCount = ConMasUtility.GetLimitOfDownloadCount(cm);

                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// メール再送信
        /// </summary>
        /// <param name="logId"></param>
        private void ResendMail(string logId)
        {
            // Resends one logged mail with its stored subject, content, priority and recipients,
            // using the current mail setting and not the one used at the time of the original
            // send.
            MailSendLog resendMailLog = sr.GetMailSendLogData(logId);

            // An unknown log id is ignored quietly, so the log page simply reloads.
            if (resendMailLog == null) return;

            Mail mail = new Mail(cm);

            // Reading the settings and building the sender happen outside the try below, so a
            // failure here reaches the caller's catch and shows a server error.
            XElement settingXML = mail.GetMailSetting(Mail.FILE_MAIL);

            MailSetting mailSetting = mail.ConvertMailXml2MailSetting(settingXML);

            IMailSender mSender = MailSenderBase.GetMailSender(this.cm, Models.Common.GetUserID(User.Identity.Name), mailSetting);

            try
            {
                // The resend is recorded as a new log entry, and the original entry is kept. A
                // null error argument marks success.
                mSender.Send(resendMailLog.Subject, resendMailLog.Content, resendMailLog.Priority, resendMailLog.Destination.To, resendMailLog.Destination.Cc, resendMailLog.Destination.Bcc);
                mSender.InsertMailSendLog(resendMailLog.NotificationType, resendMailLog.TemplateId, resendMailLog.TemplateName, resendMailLog.Destination.To, resendMailLog.Destination.Cc, resendMailLog.Destination.Bcc,
                    resendMailLog.Subject, resendMailLog.Content, resendMailLog.Priority, null);
            }
            catch (Exception ex)
            {
                // A send failure is not rethrown; it is recorded as a new log row carrying the
                // exception message, and the page reloads normally.
                mSender.InsertMailSendLog(resendMailLog.NotificationType, resendMailLog.TemplateId, resendMailLog.TemplateName, resendMailLog.Destination.To, resendMailLog.Destination.Cc, resendMailLog.Destination.Bcc,
                    resendMailLog.Subject, resendMailLog.Content, resendMailLog.Priority, ex.Message);
            }
        }



        /// <summary>
        /// 直接Chat設定画面表示
        /// </summary>
        /// <returns></returns>
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult DirectChat()
        {
            // Like the template editor, this screen is served only to Ajax calls.
            if (!Request.IsAjaxRequest())
            {
                return new EmptyResult();
            }

            SystemDirectChatModel model = new SystemDirectChatModel();

            try
            {
                MvcApplication.logger.Debug("Start");
                // The linked user's display name is filled in only when the user-info lookup
                // returns a dictionary.
                model.directSetting = sr.SelectDirectBaseSetting();
                model.templates = sr.SelectDirectTemplateSettings();

                Dictionary<string, string> dic = sr.GetMyDirectUserInfo();
                // A missing display_name key makes the dictionary indexer throw, which ends in the
                // generic server error.
                if (dic != null) model.directSetting.directUserName = dic["display_name"];

                return PartialView(model);
            }
            catch (Wellarix.BrilaTra.Common.DirectApiException ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                return PartialView(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }

        }

        /// <summary>
        /// 直接Chat設定画面実行
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult DirectChat(SystemDirectChatModel model)
        {
            if (!Request.IsAjaxRequest())
            {
                return new EmptyResult();
            }

            try
            {
                MvcApplication.logger.Debug("Start");

                // The only posted action is delete. Any other act just reloads the screen below.
                if (model.act == "delete")
                {
                    try
                    {
                        //閲覧権限チェック
                        Models.GroupRoleManager roleManager = new Models.GroupRoleManager();
                        // Clearing the linkage needs system-setting delete permission; without it,
                        // only a role error is logged and shown.
                        if (roleManager.IsSystemSettingDelete())
                        {

                            var directSetting = sr.SelectDirectBaseSetting();
                            // The four connection values are set to empty strings and written
                            // back, and other fields of the stored setting are kept.
                            directSetting.clientId = string.Empty;
                            directSetting.clientSecret = string.Empty;
                            directSetting.redirectUrl = string.Empty;
                            directSetting.refreshToken = string.Empty;

                            sr.UpdateDirectBaseSetting(directSetting);

                        }
                        else
                        {
                            MvcApplication.logger.Error(Request.UserHostName + ":" + Wellarix.BrilaTra.Properties.IRResources.IRResource.RoleError);
                            ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.RoleError);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed delete is reported but not rethrown, so the screen still
                        // reloads with the current stored values.
                        MvcApplication.logger.Error(Request.UserHostName, ex);
                        ModelState.AddModelError("", String.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_DELETE_FAILUED, Wellarix.BrilaTra.Properties.IRResources.IRResource.DirectAppLinkage));
                    }
                }
                // Reloaded after any delete so the partial shows the stored state, not the posted
                // form.
                model.directSetting = sr.SelectDirectBaseSetting();
                model.templates = sr.SelectDirectTemplateSettings();

                Dictionary<string, string> dic = sr.GetMyDirectUserInfo();
                if (dic != null) model.directSetting.directUserName = dic["display_name"];

                return PartialView(model);
            }
            catch (Wellarix.BrilaTra.Common.DirectApiException ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                return PartialView(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// 基本設定編集画面表示
        /// </summary>
        /// <returns></returns>
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult EditDirectSetting()
        {
            // Shows the client settings form, pre-filled from the stored setting.
            SystemDirectSettingModel model = new SystemDirectSettingModel();

            try
            {
                MvcApplication.logger.Debug("Start");

                // Only client id, secret and redirect URL are copied; the refresh token is not
                // shown on this form.
                Wellarix.BrilaTra.Common.DirectSetting data = sr.SelectDirectBaseSetting();
                model.clientId = data.clientId;
                model.clientSecret = data.clientSecret;
                model.redirectUrl = data.redirectUrl;

                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }

        }

        /// <summary>
        /// 基本設定編集画面実行
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult EditDirectSetting(SystemDirectSettingModel model)
        {

            // Invalid input redisplays the form without starting authorization.
            if (ModelState.IsValid)
            {
                try
                {
                    MvcApplication.logger.Debug("Start");
                    //Tokenを作り、URLに投げる
                    string token = DirectApiManager.GenerateDirectAuthorizationToken();
                    // The generated token goes into the authorization URL along with the posted
                    // client id and redirect URL.
                    string url = DirectApiManager.CreateAuthorizeUrl(model.clientId, model.redirectUrl, token);

                    // セッションにToken、Modelを保持
                    Session["DirectAuthorizationToken"] = token;
                    // Token and posted model are kept in Session under these keys. Nothing in this
                    // action writes the settings to storage.
                    Session["DirectSettingModel"] = model;

                    // The browser leaves for the authorization URL, so a successful post never
                    // renders this view.
                    return Redirect(url);
                }
                catch (Exception ex)
                {
                    MvcApplication.logger.Error(Request.UserHostName, ex);
                    ModelState.AddModelError("", String.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_UPDATE_FAILUED, Wellarix.BrilaTra.Properties.IRResources.IRResource.DirectAppLinkage));
                    return View(model);
                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }

            // Reached only when validation fails, with the posted values and their errors.
            return View(model);

        }

    }
}
