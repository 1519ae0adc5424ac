/*
 * Handles the top-level screens of a report definition: approving or sending back a definition,
 * editing its basic settings, and showing one sheet's settings at a time. The approve action
 * checks the lifetime dates, runs ApproveDefinition inside one database transaction, and then
 * sends mail, Direct and Webhook notices. The edit actions load the stored definition, fill the
 * drop-down lists with MakeEditTopData, and on POST run ValidTopData and ConfirmMessageForUser
 * before saving through drr. When the input is rejected, MakeTopModelForError refills the model.
 * The actions share the cm connection manager and the drr repository, and dispose cm in a finally
 * block once their work is done.
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using ConMasManager.Models;
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web.Mvc;

namespace ConMasManager.Controllers
{
    public partial class DefReportController : Controller
    {
        #region 承認／差戻しボタン押下

        /// <summary>
        /// 「承認／差戻し」ボタン押下 （詳細画面POST）
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DetailsTop(DefReportEditTopModel model)
        {
            // With an empty approveEditStatus nothing is written and the action only redirects
            // back to the details screen.
            try
            {
                MvcApplication.logger.Debug("ApproveDefinition Start");

                if (model != null && !String.IsNullOrEmpty(model.approveEditStatus))
                {
                    // ValidateLifetime adds its errors to ModelState, so the partial view returned
                    // here shows them. SetTopData is given the top id and 0 before the view is
                    // built.
                    if (!ValidateLifetime(model))
                    {
                        this.SetTopData(model, model.def_top.def_top_id, 0);
                        return PartialView(model);
                    }

                    // 帳票定義を承認する
                    Wellarix.BrilaTra.Auth.UserInfo userInfo = Common.GetUserInfo(Common.GetUserID(this.User.Identity.Name), Common.getLocal(this.Session));
                    // ApproveDefinition commits its own transaction before returning.
                    // UpdateLifetime below then runs outside that transaction, using the
                    // use_start_date and use_end_date that ValidateLifetime copied into
                    // model.def_top.
                    bool result = ApproveDefinition(model.def_top.def_top_id
                                                 , model.approveEditStatus
                                                 , model.def_top.DefApproveInfo.def_approver_comment
                                                 , DateTime.Now
                                                 , userInfo);

                    drr.UpdateLifetime(model.def_top);
                }

                // Redirecting after the POST means a browser refresh reloads the details page
                // rather than resubmitting the approval.
                return RedirectToAction("DetailsTop", new { defTopId = model.def_top.def_top_id });
            }
            catch (Exception ex)
            {
                // Any exception from validation, approval or the lifetime update is logged with
                // the client host name.
                MvcApplication.logger.Error(Request.UserHostName, ex);

                ModelState.AddModelError("", String.Format(IRResource.serverError));

                return RedirectToAction("DetailsTop", new { defTopId = model.def_top.def_top_id });
            }
            finally
            {
                // cm is released here, so nothing later in this request can use the same
                // connection manager.
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// 「承認／差戻し」
        /// </summary>
        /// <param name="topId"></param>
        /// <param name="status"></param>
        /// <param name="comment"></param>
        /// <param name="approveDate"></param>
        /// <param name="userInfo"></param>
        /// <returns></returns>
        private bool ApproveDefinition(int topId, String status, String comment, DateTime approveDate, Wellarix.BrilaTra.Auth.UserInfo userInfo)
        {
            // Stays false when the approval call fails. In that case none of the notifications
            // after the transaction are sent.
            bool result = false;

            // 帳票定義を承認する
            if (cm.GetConnection().State != ConnectionState.Open) cm.GetConnection().Open();

            // トランザクションの開始
            using (var dt = cm.GetConnection().BeginTransaction())
            {
                // The command is bound to the transaction and connection on the next lines, so
                // every read and write below belongs to the same unit of work.
                using (var cmd = DbFactory.CreateCommand())
                {
                    try
                    {
                        // コマンドにトランザクションを関連付ける
                        cmd.Transaction = dt;

                        // 接続
                        cmd.Connection = cm.GetConnection();

                        // The operating time, terminal, user id and user name are set on the
                        // approval object before ApproveDefinition runs.
                        DefinitionApproveInfo defApproveInfo = new DefinitionApproveInfo();
                        ConMasUtility utility = new ConMasUtility(cm);

                        defApproveInfo.OperatingNow = DateTime.Now;
                        defApproveInfo.OperatingTerm = Request.UserHostName;
                        defApproveInfo.OperatingUser = Common.GetUserID(User.Identity.Name);
                        defApproveInfo.OperatingUserName = userInfo.UserName;

                        // The current definition XML, fetched through GetTopXml with "def", is
                        // passed in together with the new status and the comment.
                        result = defApproveInfo.ApproveDefinition(cmd, dt, topId, status, comment, utility.GetTopXml(topId, "def"));

                        // Report tables are built only when the status is "4". Every other status
                        // just approves and commits.
                        if (status.Equals("4"))
                        {
                            // Only the def_top_org and xml_data columns are read, because those
                            // are all the table-creation branch needs.
                            var top = Wellarix.BrilaTra.API.Data.DefTopManager.Select(cmd, new[] { topId }, new[] { "def_top_org", "xml_data" }).FirstOrDefault();
                            if (top != null)
                            {
                                var xdoc = System.Xml.Linq.XElement.Parse(top.XmlData);
                                // A table is created when the top element has a cooperationTable
                                // child whose text is not "0", or when ReportTable.IsTableReport
                                // accepts the XML. For example,
                                // <top><cooperationTable>0</cooperationTable></top> with no table
                                // report creates nothing.
                                if ((xdoc.Element("top").Element("cooperationTable") != null && xdoc.Element("top").Element("cooperationTable").Value != "0") || Wellarix.BrilaTra.Common.ReportTable.IsTableReport(xdoc))
                                {
                                    // IsDevideTableDef picks the divided table layout over the
                                    // single table. Both calls get the same command and
                                    // transaction, so their writes commit or roll back together
                                    // with the approval.
                                    if (Wellarix.BrilaTra.Common.ReportTable.IsDevideTableDef(top.DefTopOrg.ToString(), cmd))
                                    {
                                        new DefinitionBiz(cm).CreateReportTableDivide(top.DefTopOrg.ToString(), topId.ToString(), cmd, dt);
                                    }
                                    else
                                    {
                                        new DefinitionBiz(cm).CreateReportTable(top.DefTopOrg.ToString(), topId.ToString(), cmd, dt);
                                    }
                                }
                            }
                        }

                        // The commit comes after table creation, so a failure while building
                        // tables also undoes the status change.
                        dt.Commit();
                    }
                    catch (Exception ex)
                    {
                        MvcApplication.logger.Error("approve definition error.");
                        MvcApplication.logger.Error(Request.UserHostName, ex);

                        // After the rollback the exception is rethrown. The caller's catch then
                        // redirects, and no notification is sent.
                        dt.Rollback();

                        throw ex;
                    }
                }
            }

            // Notices go out only after a successful commit. Each channel has its own try block,
            // so a failing channel is only logged: it neither undoes the approval nor stops the
            // later channels.
            if (result)
            {
                // メール送信（承認）
                try
                {
                    Mail email = new Mail(cm, userInfo.UserId, String.Empty, userInfo.UserName);

                    // "3" sends the DefApproveAsk mail and "4" sends the DefReject mail, each with
                    // its default template. Any other status sends no mail.
                    switch (status)
                    {
                        case "3":
                            email.Send(Mail.Type.DefApproveAsk, topId, -1, -1, Mail.GetDefaultTempleteId(Mail.Type.DefApproveAsk));
                            break;
                        case "4":
                            email.Send(Mail.Type.DefReject, topId, -1, -1, Mail.GetDefaultTempleteId(Mail.Type.DefReject));
                            break;
                        default:
                            break;
                    }
                }
                catch (System.Exception ex)
                {
                    MvcApplication.logger.Error(Request.UserHostName, ex);
                }

                // ダイレクト
                if (Wellarix.BrilaTra.Common.Direct.isLinked(cm))
                {
                    // The Direct notice is sent only when Direct.isLinked reports a link for this
                    // connection. The same "3"/"4" mapping is used, with TemplateKey values in
                    // place of mail types.
                    try
                    {
                        Wellarix.BrilaTra.Common.Direct direct = new Direct(cm, userInfo.UserId, Request.UserHostName);

                        switch (status)
                        {
                            case "3":
                                direct.Send(Wellarix.BrilaTra.Common.TemplateKey.DefApproveAsking, topId, -1, -1, direct.GetDefaultTemplateId(Wellarix.BrilaTra.Common.TemplateKey.DefApproveAsking));
                                break;
                            case "4":
                                direct.Send(Wellarix.BrilaTra.Common.TemplateKey.DefApprovalRejection, topId, -1, -1, direct.GetDefaultTemplateId(Wellarix.BrilaTra.Common.TemplateKey.DefApprovalRejection));
                                break;
                            default:
                                break;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        MvcApplication.logger.Error(Request.UserHostName, ex);
                    }
                }

                // Webhook
                if (Webhook.isLinked(cm))
                {
                    // The Webhook notice is sent only when a webhook is linked, and it takes just
                    // the template key and the top id.
                    try
                    {
                        Webhook webhook = new Webhook(cm, userInfo.UserId, Request.UserHostName);
                        switch (status)
                        {
                            case "3":
                                webhook.Send(Wellarix.BrilaTra.Common.TemplateKey.DefApproveAsking, topId);
                                break;
                            case "4":
                                webhook.Send(Wellarix.BrilaTra.Common.TemplateKey.DefApprovalRejection, topId);
                                break;
                            default:
                                break;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        MvcApplication.logger.Error(Request.UserHostName, ex);
                    }
                }
            }

            // The result reports the outcome of the database approval. Notification failures never
            // change it.
            return result;
        }

        #endregion

        #region 帳票詳細情報

        /// <summary>
        /// 帳票詳細情報 （基本） 編集
        /// </summary>
        /// <param name="defTopId"></param>
        /// <returns></returns>
        public ActionResult EditTop(int defTopId)
        {
            // Only Ajax requests are served. A plain browser request gets an empty response.
            if (Request.IsAjaxRequest())
            {
                // The model is created before the try block so the catch block can still return it
                // with the error message.
                var model = new DefReportEditTopModel();
                try
                {
                    MvcApplication.logger.Debug("Start");

                    // 権限
                    if (!model.RoleManager.role_def_update_manager)
                        return PartialView("RoleError");

                    // def_top
                    model.def_top = drr.FindTop(defTopId, Common.GetUserID(User.Identity.Name), Common.getLocal(Session), true);// true

                    // This must run after def_top is loaded, because every list takes its selected
                    // value from def_top fields.
                    MakeEditTopData(ref model);
                    return PartialView(model);
                }
                catch (Exception ex)
                {
                    MvcApplication.logger.Error(Request.UserHostName, ex);

                    ModelState.AddModelError("", IRResource.serverError);

                    return PartialView(model);
                }
                finally
                {
                    // cm is disposed only inside the Ajax branch. A non-Ajax request never touches
                    // it.
                    if (cm != null)
                        cm.Dispose();
                }
            }
            return new EmptyResult();
        }

        /// <summary>
        /// Cancelling skips validation and saving and simply returns to the details screen.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditTop(DefReportEditTopModel model)
        {
            if (!String.IsNullOrEmpty(model.isCanceled))
            {
                return RedirectToAction("DetailsTop", new { defTopId = model.def_top.def_top_id });
            }

            // ValidTopData runs before ConfirmMessageForUser because its lifetime check writes the
            // combined use_start_date that the confirmation compares with the current time. When
            // ConfirmMessageForUser returns true, the save is skipped and the form is shown again
            // with the confirmation message.
            if (ModelState.IsValid && ValidTopData(model) && !ConfirmMessageForUser(model))
            {
                try
                {
                    MvcApplication.logger.Debug("Start");

                    // 権限チェック(レポート管理者)
                    using (var dt = new ConMasUtility(cm).GetReportRole(model.def_top.def_top_id, ConMasUtility.DefRepType.DefReport, Common.GetUserID(User.Identity.Name)))
                    {
                        // Saving needs a report-role row whose role_update is "1" and also the
                        // manager-level role_def_update_manager flag. A missing table or an empty
                        // table is refused in the same way.
                        if (dt == null
                        || dt.Rows.Count == 0
                        || dt.Rows[0]["role_update"].ToString() != "1"
                        || !model.RoleManager.role_def_update_manager)
                        {
                            return PartialView("RoleError");
                        }
                    }

                    // 編集
                    drr.SaveTop(model, Common.GetUserID(User.Identity.Name));

                    ViewBag.Message = String.Format(IRResource.updateDefReportMessage, model.def_top.def_top_id.ToString() + ":" + model.def_top.def_top_name);

                    // On success the client is redirected to the details screen for the same top
                    // id.
                    return RedirectToAction("DetailsTop", new { defTopId = model.def_top.def_top_id });
                }
                catch (Exception ex)
                {
                    MvcApplication.logger.Error(Request.UserHostName, ex);

                    // The error names the definition as "id:name", taken from the posted values.
                    ModelState.AddModelError("", String.Format(IRResource.notUpdateDefReportMessage, model.def_top.def_top_id.ToString() + ":" + model.def_top.def_top_name));

                    // The list data is rebuilt because the posted model carries only the selected
                    // values, not the option lists.
                    MakeEditTopData(ref model);
                    return PartialView(model);
                }
                finally
                {
                    // cm is disposed only on the branch that tried to save. The error path below
                    // still uses it in MakeTopModelForError.
                    if (cm != null)
                        cm.Dispose();
                }
            }

            // Reached when validation fails or a confirmation is pending. MakeTopModelForError
            // restores the lists and any null fields before the form is shown again.
            MakeTopModelForError(model);
            return PartialView(model);
        }

        /// <summary>
        /// 編集項目
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private void MakeEditTopData(ref DefReportEditTopModel model)
        {
            // Reads def_top and fills every selection list on the model. Later steps call it again
            // to rebuild the lists after a failed save and inside MakeTopModelForError.
            try
            {
                SelectListData selectListData = new SelectListData(cm);

                // GetList builds its options from the enum type it is given. The boolean varies
                // between lists: it is true for the auto-gen, auto-select, mobile-save and remarks
                // lists and false for the public-status list.
                var AutoGenOptions = selectListData.GetList(typeof(AutoGenOptions), true);
                model.AutoGenList = new SelectListEx(AutoGenOptions, "Value", "Text", model.def_top.auto_gen);

                var PublicOptions = selectListData.GetList(typeof(PublicStatusOptions), false);
                model.PublicStatusList = new SelectListEx(PublicOptions, "Value", "Text", model.def_top.public_status);

                // 自動選択項目
                var AutoSelectGenOptions = selectListData.GetList(typeof(AutoSelectGenOptions), true);
                model.AutoSelectGenList = new SelectListEx(AutoSelectGenOptions, "Value", "Text", model.def_top.auto_select_gen);

                var saveOptions = selectListData.GetList(typeof(MobileSaveOptions), true);
                // One option list serves two drop-downs: mobile_save and mobile_report_save each
                // keep their own selected value.
                model.MobileSaveList = new SelectListEx(saveOptions, "Value", "Text", model.def_top.mobile_save);
                model.MobileReportSaveList = new SelectListEx(saveOptions, "Value", "Text", model.def_top.mobile_report_save);

                var remarksEditOptions = selectListData.GetList(typeof(RemarksEditOptions), true);
                model.RemarksEditList = new SelectListEx(remarksEditOptions, "Value", "Text", model.def_top.remarks_edit);

                if (model.def_top != null)
                {
                    // The complete-mail template name is looked up only when a template id is set.
                    // The edit-mail block below follows the same rule.
                    if (!String.IsNullOrEmpty(model.def_top.complete_mail))
                    {
                        model.def_top.complete_mail_name = Common.getMailTempleteName(Mail.FILE_MAIL_COMPLETE, model.def_top.complete_mail, Common.getLocal(Session));
                    }
                }
                // The complete-mail template list is built in the session's locale, with the
                // current complete_mail marked as selected.
                model.MailCompleteTempleteList = Common.getMailCompleteTempleteList(Mail.FILE_MAIL_COMPLETE
                    , model.def_top.complete_mail
                    , Common.getLocal(Session));

                if (model.def_top != null)
                {
                    if (!String.IsNullOrEmpty(model.def_top.edit_mail))
                    {
                        model.def_top.edit_mail_name = Common.getMailTempleteName(Mail.FILE_MAIL_EDIT, model.def_top.edit_mail, Common.getLocal(Session));
                    }
                }
                model.MailEditTempleteList = Common.getMailCompleteTempleteList(Mail.FILE_MAIL_EDIT
                    , model.def_top.edit_mail
                    , Common.getLocal(Session));

                // The Direct lists are filled only when Direct is linked, and they are
                // multi-select, so edit_direct and complete_direct can hold several templates.
                if (Direct.isLinked(cm))
                {
                    // ダイレクトテンプレート
                    Direct direct = new Direct(cm);
                    model.DirectEditTempleteList = new MultiSelectListEx(direct.GetDirectTemplateSelectItems(Wellarix.BrilaTra.Common.TemplateKey.DefEdit)
                        , "VALUE"
                        , "TEXT"
                        , model.def_top.edit_direct);

                    model.DirectCompleteTempleteList = new MultiSelectListEx(direct.GetDirectTemplateSelectItems(Wellarix.BrilaTra.Common.TemplateKey.DefComplete)
                        , "VALUE"
                        , "TEXT"
                        , model.def_top.complete_direct);
                }

                // The Webhook lists are filled only when a webhook is linked, and they use
                // SelectListEx, a single-choice list.
                if (Webhook.isLinked(cm))
                {
                    Webhook webhook = new Webhook(cm);
                    model.WebhookEditTempleteList = new SelectListEx(webhook.GetWebhookTemplateSelectItems(Wellarix.BrilaTra.Common.TemplateKey.DefEdit)
                        , "VALUE"
                        , "TEXT"
                        , model.def_top.edit_webhook);

                    model.WebhookCompleteTempleteList = new SelectListEx(webhook.GetWebhookTemplateSelectItems(Wellarix.BrilaTra.Common.TemplateKey.DefComplete)
                        , "VALUE"
                        , "TEXT"
                        , model.def_top.complete_webhook);
                }

                // The yes/no options serve both as the source for OutputSettingList and as
                // YesNoList for other fields in the view.
                var yesNoOptions = selectListData.GetList(SelectListData.TargetOfSystem.YES_NO_STATE, false);
                model.OutputSettingList = new SelectListEx(yesNoOptions, "Value", "Text", model.def_top.output_setting);

                model.AvailableList = selectListData.GetList(SelectListData.TargetOfSystem.SELECTED_AVAILABLE, false);

                model.YesNoList = yesNoOptions;

                model.ClusterHistoryLevelList = selectListData.GetList(SelectListData.TargetOfSystem.SELECTED_CLUSTER_HISTORY_LEVEL, false);

                model.ColorListNoBlank = selectListData.GetColorList(false);

                model.RequiredCheckModeList = selectListData.GetList(SelectListData.TargetOfSystem.SELECTED_REQUIRED_CHECK_MODE, false);
                model.RequiredSaveModeList = selectListData.GetList(SelectListData.TargetOfSystem.SELECTED_REQUIRED_SAVE_MODE, false);

                // The options are loaded by def_top_id, so def_top must already be set before this
                // runs.
                model.def_top_option = drr.FindTopOption(model.def_top.def_top_id);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 帳票基本情報入力チェック
        /// </summary>
        /// <returns></returns>
        private bool ValidTopData(DefReportEditTopModel model)
        {
            // 色指定入力チェック
            if (model.def_top != null && model.def_top.use_init_input_judge == 1 && String.IsNullOrEmpty(model.def_top.InitInputJudgeColor))
            {
                // With use_init_input_judge equal to 1, a colour must be given. The checks return
                // at the first failure, so only one error is reported at a time.
                ModelState.AddModelError("", IRResource.RequiredStringColor);
                return false; ;
            }

            // 日時チェック
            if (!ValidateLifetime(model)) return false;

            // 日単位集計ありは、モバイル保存なし
            if (!string.IsNullOrEmpty(model.def_top.is_sort_report) && model.def_top.is_sort_report == "1")
            {
                // A definition with is_sort_report "1" may not also use the Save mobile option.
                if (model.def_top.mobile_save == (int)MobileSaveOptions.Save)
                {
                    ModelState.AddModelError("", IRResource.ErrorTopSortReport);
                    return false;
                }
            }

            // The error is keyed to the VoiceInputEndTime field. The value must parse as an
            // integer within the inclusive range 10 to 1000. For example, "10" and "1000" pass,
            // while "5", "1001" and "abc" fail.
            if (model.def_top.UseVoiceInputEndTime)
            {
                var key = "def_top.VoiceInputEndTime";
                if (model.def_top.VoiceInputEndTime == null)
                {
                    ModelState.AddModelError(key, String.Format(IRResource.MSG_REQUIRED, IRResource.VoiceInputEndTime));
                    return false;
                }
                int value;
                int min = 10;
                int max = 1000;
                if (!int.TryParse(model.def_top.VoiceInputEndTime, out value)
                 || value < min || max < value)
                {
                    ModelState.AddModelError(key, String.Format(IRResource.ErrorRangeInt, min, max));
                    return false;
                }
            }

            // The option model decides whether the PDF font-size deduction is acceptable. The
            // error message shows the model's own minimum and maximum.
            if (!model.def_top_option.IsValidToSetPdfFontSizeDeductionAmount)
            {
                var key = "def_top_option.PdfFontSizeDeductionAmount";
                var min = model.def_top_option.MinimumPdfFontsizeDeduction;
                var max = model.def_top_option.MaximumPdfFontsizeDeduction;
                ModelState.AddModelError(key, String.Format(IRResource.ErrorRangeInt, min, max));
                return false;
            }

            // When the PDF auto-output sheet selection is "1", a non-blank sheet number is
            // required, and GetPrintPage must also set isValid to true for it.
            if (model.def_top.PdfAutoOutputSheetSelect == "1")
            {
                var key = "";

                if (String.IsNullOrWhiteSpace(model.def_top.PdfAutoOutputSheetSelectNo))
                {
                    key = "def_top.PdfAutoOutputSheetSelectNo";
                    ModelState.AddModelError(key, IRResource.IsPdfOutputSheetSelectNo);
                    return false;
                }

                var isValid = false;
                Wellarix.BrilaTra.Common.DataOutput.GetPrintPage(model.def_top.PdfAutoOutputSheetSelectNo, ref isValid);

                if (!isValid)
                {
                    key = "def_top.PdfAutoOutputSheetSelectNo";
                    ModelState.AddModelError(key, IRResource.IsPdfOutputSheetSelectNo);
                    return false;
                }
            }

            // Reached only when every check above has passed.
            return true;
        }

        /// <summary>
        /// 帳票詳細情報 更新時 日時必須チェック
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private bool ValidateLifetime(DefReportEditTopModel model)
        {
            // The checks run in order (parse, then times need dates, then the start and end
            // relation), and the first failure stops the rest. Each check reports its own
            // ModelState errors.
            var validator = new LifetimeValidator(model, ModelState);
            if (!validator.TryParseFields()) return false;
            if (!validator.TimesHaveDates()) return false;
            if (!validator.IsCorrectDateTimesRelation()) return false;

            // The combined start and end values are written back into def_top. Saving,
            // ConfirmMessageForUser and UpdateLifetime all read these values rather than the raw
            // form fields.
            var def_top = validator.CreateLifetimeData();
            model.def_top.use_start_date = def_top.use_start_date;
            model.def_top.use_end_date = def_top.use_end_date;

            return true;
        }

        /// <summary>
        /// インデックス日時必須チェック
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private bool ValidateLifetime(DefReportIndexModel model)
        {
            // The index overload adds IsFilledInEitherDates before the other checks. It stores the
            // result in model.LifeTime instead of in def_top.
            var validator = new LifetimeValidator(model, ModelState);
            if (!validator.TryParseFields()) return false;
            if (!validator.IsFilledInEitherDates()) return false;
            if (!validator.TimesHaveDates()) return false;
            if (!validator.IsCorrectDateTimesRelation()) return false;

            //条件入力
            model.LifeTime = validator.CreateLifetimeData();

            return true;
        }

        /// <summary>
        /// 利用開始日変更ユーザー確認
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private bool ConfirmMessageForUser(DefReportEditTopModel model)
        {
            // 利用中ユーザーの有無
            if (model.ConfirmDefUserType == "1"
            || drr.ChangeUseStartDate(model.def_top.def_top_id, model.def_top.use_start_date) == false)
                return false;

            // When ChangeUseStartDate returns true and the type is not "1", the message and type
            // are cleared first, so an earlier confirmation never carries over to this request.
            model.ConfirmDefMessage = string.Empty;
            model.ConfirmDefUserType = string.Empty;

            // A start date in the future triggers the confirmation and blocks the save. For
            // example, a start of tomorrow at 09:00 is shown as "yyyy/MM/dd 09:00" and the method
            // returns true, while a start in the past returns false and the save goes ahead.
            if (model.def_top.use_start_date.HasValue && model.def_top.use_start_date.Value > DateTime.Now)
            {
                model.ConfirmDefMessage = String.Format(IRResource.ConfirmDefStartDate, model.def_top.use_start_date.Value.ToString("yyyy/MM/dd HH:mm"));
                return true;
            }

            return false;
        }

        /// <summary>
        /// エラー用モデル作成
        /// </summary>
        /// <returns></returns>
        private void MakeTopModelForError(DefReportEditTopModel model)
        {
            // A second model is loaded from storage with full list data, to serve as the source of
            // values the posted model lacks.
            DefReportEditTopModel baseModel = new DefReportEditTopModel();
            baseModel.def_top = drr.FindTop(model.def_top.def_top_id, Common.GetUserID(User.Identity.Name), Common.getLocal(Session), true);// true
            MakeEditTopData(ref baseModel);

            // def_top
            var top = model.def_top;
            var baseTop = baseModel.def_top;

            // For def_top, only the properties that are null in the posted model take the stored
            // value, so any value the user did enter is kept.
            PropertyInfo[] properties = top.GetType().GetProperties();
            PropertyInfo[] baseProperties = baseTop.GetType().GetProperties();

            foreach (var targetProperty in properties)
            {
                var targetValue = targetProperty.GetValue(top, null);
                if (targetValue == null)
                {
                    var propertyName = targetProperty.Name;
                    var query = baseProperties.Where(baseProperty => baseProperty.Name == propertyName);
                    // A value is copied only when exactly one property has that name. If the type
                    // exposed two properties with the same name, that property would be skipped.
                    if (query.Count() == 1)
                    {
                        var baseProperty = query.FirstOrDefault();
                        var baseValue = baseProperty.GetValue(baseTop, null);
                        targetProperty.SetValue(top, baseValue, null);
                    }
                }
            }

            // def_top_option
            var topOption = model.def_top_option;
            // def_top_option is refilled with the same null-only rule.
            var topBaseOption = baseModel.def_top_option;

            var subProperties = topOption.GetType().GetProperties();
            var subBaseProperties = topBaseOption.GetType().GetProperties();

            foreach (var subProperty in subProperties)
            {
                var subValue = subProperty.GetValue(topOption, null);
                if (subValue == null)
                {
                    var propertyName = subProperty.Name;
                    var query = subBaseProperties.Where(baseProperty => baseProperty.Name == propertyName);
                    if (query.Count() == 1)
                    {
                        var baseProperty = query.FirstOrDefault();
                        var baseValue = baseProperty.GetValue(topBaseOption, null);
                        subProperty.SetValue(topOption, baseValue, null);
                    }
                }
            }

            // 他の項目
            var q = model.GetType().GetProperties().Where(property => !property.PropertyType.Equals(top.GetType())
                                                                     && !property.PropertyType.Equals(topOption.GetType()));

            // The remaining model properties are those not of the def_top or def_top_option type,
            // such as the selection lists.
            var baseQuery = baseModel.GetType().GetProperties().Where(baseProperty => !baseProperty.PropertyType.Equals(baseTop.GetType())
                                                                                   && !baseProperty.PropertyType.Equals(topBaseOption.GetType()));

            // Here the direction is reversed: every non-null stored value overwrites the matching
            // posted property. For example, a posted AutoGenList of null is replaced by the
            // rebuilt list.
            foreach (PropertyInfo baseProperty in baseQuery)
            {
                var baseValue = baseProperty.GetValue(baseModel, null);
                if (baseValue != null)
                {
                    var query = q.Where(property => property.Name == baseProperty.Name);
                    if (query.Count() == 1)
                    {
                        var property = query.FirstOrDefault();
                        property.SetValue(model, baseValue, null);
                    }
                }
            }
        }

        #endregion

        #region 帳票設定情報一覧

        /// <summary>
        /// Shows the settings of a single sheet of a definition, chosen by pageIndex, together with
        /// that sheet's clusters and references, the definition top, cluster mail information and
        /// the selectable input conditions.
        /// </summary>
        public ActionResult DetailsSheet(int defTopId, int pageIndex)
        {
            // As with EditTop, only Ajax requests get content.
            if (Request.IsAjaxRequest())
            {
                var model = new DefReportEditSheetModel();
                try
                {
                    MvcApplication.logger.Debug("Start");

                    // 権限チェック（画面管理者・レポート管理者の場合のみ表示）
                    using (var dt = new ConMasUtility(cm).GetReportRole(defTopId, ConMasUtility.DefRepType.DefReport, Common.GetUserID(User.Identity.Name)))
                    {
                        // Viewing needs a report-role row with role_read or role_update equal to
                        // "1", plus the IsReferDef flag.
                        if (dt == null
                        || dt.Rows.Count == 0
                        || (dt.Rows[0]["role_read"].ToString() != "1" && dt.Rows[0]["role_update"].ToString() != "1")
                        || !model.RoleManager.IsReferDef)
                        {
                            return PartialView("RoleError");
                        }
                    }

                    // 帳票設定情報
                    model.def_sheets = new PaginatedList<def_sheet>(drr.FindSheet(defTopId, Common.getLocal(Session), -1, true).AsQueryable(), pageIndex, 1);

                    // 項目・入力条件情報
                    model.def_clusters = drr.FindCluster(model.def_sheets[0].def_sheet_id, Common.GetUserID(User.Identity.Name), false);

                    // 参照機能情報
                    model.def_references = drr.FindReference(model.def_sheets[0].def_sheet_id);

                    // 帳票定義情報
                    model.defTop = drr.FindTop(defTopId, Common.GetUserID(User.Identity.Name), Common.getLocal(Session), false);

                    // クラスタのメール情報
                    drr.SetClustersMailInfo(model.def_clusters, Common.getLocal(Session), false);

                    // 入力条件
                    model.SelectCondition = Common.GetSelectConditionList(false);

                    // The sheet list is paged with a page size of 1, so def_sheets[0] is the sheet
                    // at pageIndex. Its id selects which clusters and references are loaded.
                    return PartialView(model);
                }
                catch (Exception ex)
                {
                    MvcApplication.logger.Error(Request.UserHostName, ex);

                    ModelState.AddModelError("", IRResource.serverError);

                    return PartialView(model);
                }
                finally
                {
                    // Disposal happens only in the Ajax branch, after the view model has been
                    // built.
                    if (cm != null)
                        cm.Dispose();
                }
            }
            return new EmptyResult();
        }
        #endregion
    }
}
