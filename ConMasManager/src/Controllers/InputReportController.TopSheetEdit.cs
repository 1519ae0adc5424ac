/*
 * Handles the posted heading edit and the sheet detail and sheet edit screens of the input report
 * controller. EditTop checks the user's read or update role on the report and validates the
 * completion, voice input end time, PDF font deduction and PDF auto output sheet fields. It then
 * saves through irr and, on a new completion, sends mail, Direct, Webhook and MB cloud CSV
 * notifications before redirecting to DetailsTop. When a field check fails, MakeTopModelForError
 * fills the gaps in the posted model from a copy rebuilt from the database by ResetTopModel.
 * DetailsSheet shows one sheet read-only, while EditSheet takes the report lock and redisplays any
 * error record kept in the session, prefixed with the failing cluster's name.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using System.Data;
using System.Reflection;
using Wellarix.Standard;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Properties;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using ConMasManager.Models;
using System.Web;
using Wellarix.BrilaTra.Common.Linkage;


namespace ConMasManager.Controllers {
    /// <summary>見出し、細目編集画面のMVCコントローラです。</summary>
    public partial class InputReportController : Controller {

        #region ***** EditTop

        ///<summary>見出し編集画面 編集・登録 (HttpPost)</summary>
        ///<remarks>見出し編集画面 編集・登録 (HttpPost)</remarks>
        ///<param name="model">見出し編集画面 モデルデータクラス</param>
        ///<returns>見出し詳細画面</returns>        
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditTop(InputReportEditTopModel model) {
            // A non-empty cancel value skips all checks and the save and goes straight back to the
            // heading details screen for the same report id.
            if (!String.IsNullOrEmpty(model.isCanceled)) {
                return RedirectToAction("DetailsTop", new { topId = model.rep_top.rep_top_id });
            }
            // Invalid binding goes to the else branch, which rebuilds the screen data with
            // MakeEditTopData and shows the posted model again without saving.
            if (ModelState.IsValid) {

                try {

                    MvcApplication.logger.Debug("Start");
                    
                    int refer_status_temp;

                    using (DataTable dt = new ConMasUtility(cm).GetReportRole(
                            model.rep_top.rep_top_id, 
                            ConMasUtility.DefRepType.Input, 
                            Common.GetUserID(User.Identity.Name)
                        )
                    ) {
                        // Access needs a role row for this user and report with role_read or
                        // role_update equal to "1", and also IsReferRep on the model's
                        // RoleManager. If either is missing, unLockTable is called before the role
                        // error view; none of the validation returns below call it.
                        if (
                            !(dt != null && dt.Rows.Count != 0 && (
                                    dt.Rows[0]["role_read"].ToString() == "1" ||
                                    dt.Rows[0]["role_update"].ToString() == "1"
                                )
                            ) || !model.RoleManager.IsReferRep
                        ) {
                            unLockTable();
                            return PartialView("RoleError");
                        }
                    }
                    //ロールを超えた状態で書き込み処理がされるのを防止
                    refer_status_temp = irr.FindTop(
                        model.rep_top.rep_top_id,
                        Common.GetUserID(User.Identity.Name),
                        Common.getLocal(Session),
                        false,
                        false
                    ).edit_refer_status;

                    //認証系
                    if (model.IsComplete && !model.IsCompleteSuperManager && !irr.IsAllRequired(model.rep_top.rep_top_id, false)) {
                        // A normal completion requires IsAllRequired to pass for the report, while
                        // a super manager completion skips that check.
                        ModelState.AddModelError("", IRResource.IsAllRequired);
                        // The rebuilt model is shown as is here, so only the rep_top fields that
                        // ResetTopModel copies back keep their posted values, and the option
                        // values come from the database.
                        return PartialView(ResetTopModel(model));
                    }

                    // The voice input end time is checked only when its use flag is on; otherwise
                    // any posted value is saved unchecked.
                    if (model.rep_top.UseVoiceInputEndTime) {
                        // 音声入力完了文章の値チェック
                        var key = "rep_top.VoiceInputEndTime";
                        // A null value gets its own message under the field key, before the
                        // numeric check runs.
                        if (model.rep_top.VoiceInputEndTime == null) {
                            ModelState.AddModelError(key, "入力されていません。");
                            MakeTopModelForError(model);
                            return PartialView(model);
                        }

                        int time;
                        var min = 10;
                        var max = 1000;
                        // The text must parse as an int from 10 to 1000 inclusive: "10" and "1000"
                        // pass, while "9", "1001", "12.5" or "abc" add the range message.
                        if (!int.TryParse(model.rep_top.VoiceInputEndTime, out time) || min > time || max < time) {
                            ModelState.AddModelError(key, String.Format("{0}~{1}までの整数でなければなりません。", min, max));
                            MakeTopModelForError(model);
                            return PartialView(model);
                        }
                    }

                    // The check itself and its bounds live on rep_top_option; this branch only
                    // reports the failure, putting the option's own minimum and maximum into the
                    // message.
                    if (!model.rep_top_option.IsValidToSetPdfFontSizeDeductionAmount) {
                        var key = "rep_top_option.PdfFontSizeDeductionAmount";
                        float min = model.rep_top_option.MinimumPdfFontsizeDeduction;
                        float max = model.rep_top_option.MaximumPdfFontsizeDeduction;
                        ModelState.AddModelError(key, String.Format("{0}~{1}までの数値でなければなりません。", min, max));
                        MakeTopModelForError(model);
                        return PartialView(model);
                    }

                    // Sheet selection for automatic PDF output is checked only when the selector
                    // is "1"; the sheet number text must then be non-blank and pass GetPrintPage.
                    if (model.rep_top.PdfAutoOutputSheetSelect == "1") {

                        if (string.IsNullOrWhiteSpace(model.rep_top.PdfAutoOutputSheetSelectNo)) {
                            var key = "rep_top.PdfAutoOutputSheetSelectNo";
                            ModelState.AddModelError(key, IRResource.IsPdfOutputSheetSelectNo);
                            MakeTopModelForError(model);
                            return PartialView(model);
                        } else {

                            bool err = false;

                            // The return value of GetPrintPage is discarded; only the flag it sets
                            // through ref decides whether the save may go ahead.
                            DataOutput.GetPrintPage(model.rep_top.PdfAutoOutputSheetSelectNo, ref err);

                            // The field error is added when the flag is still false after the
                            // call, so only a true flag lets the save go ahead.
                            if (err == false) {
                                var key = "rep_top.PdfAutoOutputSheetSelectNo";
                                ModelState.AddModelError(key, IRResource.IsPdfOutputSheetSelectNo);
                                MakeTopModelForError(model);
                                return PartialView(model);
                            }

                        }
                    }

                    // The save runs only after every check above has passed; an exception from
                    // here on reaches the outer catch even when the data is already stored.
                    irr.SaveTop(
                        model,
                        Common.GetUserID(User.Identity.Name)
                   );

                    // refer_status_temp is the edit_refer_status read before SaveTop, so
                    // notifications fire only for a completion when the stored status was not 4
                    // beforehand, and resaving an already complete report sends nothing again.
                    if (refer_status_temp != 4 && (model.IsComplete || model.IsCompleteSuperManager)) {

                        // A mail failure is logged and added as a model error, but the Direct,
                        // Webhook and CSV steps and the redirect still run. A missing URL_HOST
                        // session value makes ToString throw inside this try and is handled the
                        // same way.
                        try {
                            // 認証されるときのメール送信
                            Mail sendmail = new Mail(cm, Common.GetUserID(User.Identity.Name), Session["URL_HOST"].ToString(), "");
                            sendmail.Send(Mail.Type.CheckRepTop, model.rep_top.rep_top_id, -1, -1, "");
                        } catch (Exception ex) {
                            MvcApplication.logger.Error(Request.UserHostName, ex);
                            ModelState.AddModelError("", IRResource.mailErrorMessage);
                        }
                        // Direct and Webhook run only when isLinked reports a link for cm, each in
                        // its own try so that a failure in one does not block the other.
                        if (Direct.isLinked(cm)) {
                            try {
                                // Directの更新
                                var di = new Direct(cm, Common.GetUserID(User.Identity.Name), this.Request.UserHostName);
                                // Template ids are looked up for the Verification key on the same
                                // report, with -1 passed for the two further ids.
                                di.Send(TemplateKey.Verification, model.rep_top.rep_top_id, -1, -1, di.GetTemplateIds(model.rep_top.rep_top_id, TemplateKey.Verification));
                            } catch (Exception ex) {
                                MvcApplication.logger.Error("direct send error.", ex);
                                ModelState.AddModelError("", "direct send error.");
                            }
                        }
                        if (Webhook.isLinked(cm)) {
                            try {
                                // Webhookの更新
                                var wh = new Webhook(cm, Common.GetUserID(User.Identity.Name), this.Request.UserHostName);
                                // Webhook sends the same Verification template ids for this
                                // report, tagged with "rep".
                                wh.Send(TemplateKey.Verification, model.rep_top.rep_top_id, wh.GetTemplateIds(model.rep_top.rep_top_id, TemplateKey.Verification), "rep");
                            } catch (Exception ex) {
                                MvcApplication.logger.Error("webhook send error.", ex);
                                ModelState.AddModelError("", "webhook send error.");
                            }
                        }

                        // MBクラウドCSV出力設定
                        // 報告書認証設定によっては認証と同時にMBクラウド側へのCSV登録を可とする場合
                        MbCloudSendOperator mbCloudSendOpe = new MbCloudSendOperator(cm, Common.GetUserID(User.Identity.Name), Request.UserHostName);
                        // This call has no try of its own, so a failure goes to the outer catch
                        // and shows the not-updated message even though SaveTop has already run.
                        mbCloudSendOpe.SendCsvFromRepRegist(model.rep_top.rep_top_id, true);
                    }

                    // The message text joins the id and name with a colon, e.g. report 12 named
                    // "Daily check" gives "12:Daily check".
                    ViewBag.Message = string.Format(IRResource.updateReport, model.rep_top.rep_top_id + ":" + model.rep_top.rep_top_name);
                    return RedirectToAction("DetailsTop", new { topId = model.rep_top.rep_top_id });
                } catch (Exception e) {
                    // Any exception from the role query, the checks, the save or the CSV step ends
                    // here: it is logged, the not-updated message names the report, and the edit
                    // data is rebuilt around the posted model.
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    ModelState.AddModelError("", string.Format(IRResource.notUpdateReport, model.rep_top.rep_top_id + ":" + model.rep_top.rep_top_name));
                    MakeEditTopData(ref model);
                    return PartialView(model);
                } finally {
                    // cm is disposed on every exit from the try, including the role error and
                    // validation returns, after those paths have done their own database reads.
                    if (cm != null) cm.Dispose();
                }
            } else {
                MakeEditTopData(ref model);
                return PartialView(model);
            }
        }

        /// <summary>
        /// Repairs a posted model for redisplay after a field error. Null rep_top and
        /// rep_top_option values are taken from a rebuilt copy, and the other model properties are
        /// overwritten by any non-null rebuilt value.
        /// </summary>
        private void MakeTopModelForError(InputReportEditTopModel model) {
            // baseModel is the stored report with the posted heading fields copied over it, as
            // built by ResetTopModel; it needs cm still open.
            InputReportEditTopModel baseModel = ResetTopModel(model);

            rep_top repTop = model.rep_top;
            rep_top baseRepTop = baseModel.rep_top;
            PropertyInfo[] repTopProperties = repTop.GetType().GetProperties();
            PropertyInfo[] baseRepTopProperties = baseRepTop.GetType().GetProperties();
            // Only null properties of the posted rep_top are filled, so any posted value, even an
            // empty string, is kept.
            foreach (PropertyInfo repTopProperty in repTopProperties) {
                object repTopValue = repTopProperty.GetValue(repTop, null);
                if (repTopValue != null) {
                    continue;
                }

                string propertyName = repTopProperty.Name;
                var properties = baseRepTopProperties.Where(baseProperty => baseProperty.Name == repTopProperty.Name);
                // A value is copied only when exactly one base property has that name; with no
                // match or with several, the property stays null.
                if (properties.Count() != 1) {
                    continue;
                }

                PropertyInfo first = properties.FirstOrDefault();
                object baseRepTopValue = first.GetValue(baseRepTop, null);

                repTopProperty.SetValue(repTop, baseRepTopValue, null);
            }

            rep_top_option repTopOption = model.rep_top_option;
            rep_top_option baseRepTopOption = baseModel.rep_top_option;
            var repTopOptionProperties = repTopOption.GetType().GetProperties();
            var baseRepTopOptionProperties = baseRepTopOption.GetType().GetProperties();
            // The option pass mirrors the rep_top pass: each null posted option value takes the
            // stored value of the same name.
            foreach (PropertyInfo repTopOptionProperty in repTopOptionProperties) {
                object repTopOptionValue = repTopOptionProperty.GetValue(repTopOption, null);
                if (repTopOptionValue != null) {
                    continue;
                }

                string propertyName = repTopOptionProperty.Name;
                var properties = baseRepTopOptionProperties.Where(baseProperty => baseProperty.Name == propertyName);
                if (properties.Count() != 1) {
                    continue;
                }

                PropertyInfo first = properties.FirstOrDefault();
                object baseRepTopValue = first.GetValue(baseRepTopOption, null);

                repTopOptionProperty.SetValue(repTopOption, baseRepTopValue, null);
            }

            // The remaining properties are those whose type is neither the runtime type of rep_top
            // nor that of rep_top_option, such as def_top, rep_sheets and rep_clusters.
            var otherModelProperties = model.GetType().GetProperties().Where(property => 
                !property.PropertyType.Equals(repTop.GetType()) && 
                !property.PropertyType.Equals(repTopOption.GetType()));
            var baseModelProperties = baseModel.GetType().GetProperties().Where(baseProperty =>
                !baseProperty.PropertyType.Equals(baseRepTop.GetType()) &&
                !baseProperty.PropertyType.Equals(baseRepTopOption.GetType()));
            // The direction is reversed here: each non-null base value overwrites the posted
            // property of the same name, so lists come from the database. A null base value leaves
            // the posted value in place.
            foreach (PropertyInfo baseProperty in baseModelProperties) {
                object baseValue = baseProperty.GetValue(baseModel, null);
                if (baseValue == null) {
                    continue;
                }

                var properties = otherModelProperties.Where(property => property.Name == baseProperty.Name);
                if (properties.Count() != 1) {
                    continue;
                }

                PropertyInfo first = properties.FirstOrDefault();

                first.SetValue(model, baseValue, null);
            }
        }

        /// <summary>
        /// 編集画面 モデルデータを初期化する
        /// </summary>
        /// <param name="model">メイン帳票・明細書データモデルクラス</param>
        /// <remarks>サーバエラー発生時にモデルを初期化する</remarks>
        private InputReportEditTopModel ResetTopModel(InputReportEditTopModel model) {
            // Loads the stored heading, its definition, its options, the sheet at model.pageIndex
            // and that sheet's clusters. It then copies the user-editable heading fields from the
            // posted model over the stored ones.
            try {
                var userID = Common.GetUserID(User.Identity.Name);
                var lang = Common.getLocal(Session);
                var inputReportEditTopModel = new InputReportEditTopModel();
                inputReportEditTopModel.rep_top = irr.FindTop(model.rep_top.rep_top_id, userID, lang, false, false);
                inputReportEditTopModel.def_top = irr.FindDefTop(model.rep_top.def_top_id, userID, lang);
                inputReportEditTopModel.rep_top_option = irr.FindTopOption(model.rep_top.rep_top_id);
                // The sheet list is paged with model.pageIndex and a size argument of 1, and
                // element 0 of that page is the sheet whose clusters are loaded on the next line.
                inputReportEditTopModel.rep_sheets = new PaginatedList<rep_sheet>(irr.FindSheet(model.rep_top.rep_top_id, -1, false, false).AsQueryable(), model.pageIndex, 1);
                inputReportEditTopModel.rep_clusters = irr.FindCluster(inputReportEditTopModel.rep_sheets[0].rep_sheet_id, userID, lang, -1, false, false, false);
                // Name and remark texts go through ReplaceNullToEmpty, so a null posted value
                // becomes an empty string; the flag and status fields are copied as posted.
                inputReportEditTopModel.rep_top.rep_top_name = Common.ReplaceNullToEmpty(model.rep_top.rep_top_name);
                inputReportEditTopModel.rep_top.auto_gen = model.rep_top.auto_gen;
                inputReportEditTopModel.rep_top.auto_select_gen = model.rep_top.auto_select_gen;
                inputReportEditTopModel.rep_top.public_status = model.rep_top.public_status;
                inputReportEditTopModel.rep_top.mobile_save = model.rep_top.mobile_save;
                inputReportEditTopModel.rep_top.remarks_edit = model.rep_top.remarks_edit;
                inputReportEditTopModel.rep_top.edit_refer_status = model.rep_top.edit_refer_status;
                inputReportEditTopModel.rep_top.complete_mail = Common.ReplaceNullToEmpty(model.rep_top.complete_mail);
                inputReportEditTopModel.rep_top.top_remarks_name1 = Common.ReplaceNullToEmpty(model.rep_top.top_remarks_name1);
                inputReportEditTopModel.rep_top.top_remarks_name2 = Common.ReplaceNullToEmpty(model.rep_top.top_remarks_name2);
                inputReportEditTopModel.rep_top.top_remarks_name3 = Common.ReplaceNullToEmpty(model.rep_top.top_remarks_name3);
                inputReportEditTopModel.rep_top.top_remarks_name4 = Common.ReplaceNullToEmpty(model.rep_top.top_remarks_name4);
                inputReportEditTopModel.rep_top.top_remarks_name5 = Common.ReplaceNullToEmpty(model.rep_top.top_remarks_name5);
                inputReportEditTopModel.rep_top.top_remarks_name6 = Common.ReplaceNullToEmpty(model.rep_top.top_remarks_name6);
                inputReportEditTopModel.rep_top.top_remarks_name7 = Common.ReplaceNullToEmpty(model.rep_top.top_remarks_name7);
                inputReportEditTopModel.rep_top.top_remarks_name8 = Common.ReplaceNullToEmpty(model.rep_top.top_remarks_name8);
                inputReportEditTopModel.rep_top.top_remarks_name9 = Common.ReplaceNullToEmpty(model.rep_top.top_remarks_name9);
                inputReportEditTopModel.rep_top.top_remarks_name10 = Common.ReplaceNullToEmpty(model.rep_top.top_remarks_name10);
                inputReportEditTopModel.rep_top.top_remarks1 = Common.ReplaceNullToEmpty(model.rep_top.top_remarks1);
                inputReportEditTopModel.rep_top.top_remarks2 = Common.ReplaceNullToEmpty(model.rep_top.top_remarks2);
                inputReportEditTopModel.rep_top.top_remarks3 = Common.ReplaceNullToEmpty(model.rep_top.top_remarks3);
                inputReportEditTopModel.rep_top.top_remarks4 = Common.ReplaceNullToEmpty(model.rep_top.top_remarks4);
                inputReportEditTopModel.rep_top.top_remarks5 = Common.ReplaceNullToEmpty(model.rep_top.top_remarks5);
                inputReportEditTopModel.rep_top.top_remarks6 = Common.ReplaceNullToEmpty(model.rep_top.top_remarks6);
                inputReportEditTopModel.rep_top.top_remarks7 = Common.ReplaceNullToEmpty(model.rep_top.top_remarks7);
                inputReportEditTopModel.rep_top.top_remarks8 = Common.ReplaceNullToEmpty(model.rep_top.top_remarks8);
                inputReportEditTopModel.rep_top.top_remarks9 = Common.ReplaceNullToEmpty(model.rep_top.top_remarks9);
                inputReportEditTopModel.rep_top.top_remarks10 = Common.ReplaceNullToEmpty(model.rep_top.top_remarks10);
                // This sets the value on the rebuilt model that is returned. When the merge above
                // runs, the value is carried over only if the rebuilt model has it non-null.
                inputReportEditTopModel.ManualNumberingStatus = irr.GetManualNumberingStatus(userID, model.rep_top.rep_top_id);
                // MakeEditTopData runs last, after the posted fields are in place on the rebuilt
                // model.
                MakeEditTopData(ref inputReportEditTopModel);
                return inputReportEditTopModel;

            } catch (Exception e) {
                // The exception is logged and rethrown, so failures during EditTop's error
                // handling end in EditTop's outer catch.
                MvcApplication.logger.Error(e);
                throw e;
            }
        }
        #endregion

        /// <summary>
        /// 見出し編集（細目一覧表示）画面
        /// </summary>
        /// <param name="repTopId">見出しID</param>
        /// <param name="pageIndex">ページインデックス</param>
        /// <param name="errorViewName">PartailViewName</param>
        /// <param name="isLayer">レイヤー再表示フラグ</param>
        /// <param name="isInitJudgeDisplay">初期表示時処理フラグ</param>
        /// <param name="isClusterHistory">更新履歴表示用フラグ</param>
        [UnLockFilter]
        public ActionResult DetailsSheet(int repTopId, int pageIndex, string errorViewName = null, bool isLayer = false,
                bool isInitJudgeDisplay = false, bool isClusterHistory = false) {
            // Only Ajax requests get content; a plain request gets an empty result.
            if (!Request.IsAjaxRequest()) return new EmptyResult();

            // When the caller passes an error view name and an edit-sheet error record is in the
            // session, the request is forwarded to EditSheet with the same page, so the error is
            // shown on the edit screen.
            if (!String.IsNullOrEmpty(errorViewName) && Session[Session_Key_EditSheet_Info] != null) return RedirectToAction("EditSheet", new { repTopId = repTopId, pageIndex = pageIndex, errorViewName = errorViewName });

            var model = new InputReportEditSheetModel();
            try {
                MvcApplication.logger.Debug("Start");
                using (DataTable dt = new ConMasUtility(cm).GetReportRole(
                        repTopId,
                        ConMasUtility.DefRepType.Input,
                        Common.GetUserID(User.Identity.Name)
                    )
                ) {
                    // This uses the same role rule as EditTop: a role row with role_read or
                    // role_update set to "1", plus IsReferRep. Failure returns the role error view
                    // with no unlock call.
                    if (
                        !(dt != null && dt.Rows.Count != 0 && (
                                dt.Rows[0]["role_read"].ToString() == "1" ||
                                dt.Rows[0]["role_update"].ToString() == "1"
                            )
                        ) || !model.RoleManager.IsReferRep
                    ) return PartialView("RoleError");
                }
                // The display screen loads sheets with both flags true and clusters through
                // FindClusterDisplay, unlike the FindSheet and FindCluster calls in EditSheet.
                model.rep_sheets = new PaginatedList<rep_sheet>(irr.FindSheet(repTopId, -1, true, true).AsQueryable(), pageIndex, 1);
                model.rep_clusters = irr.FindClusterDisplay(model.rep_sheets[0].rep_sheet_id, Common.GetUserID(User.Identity.Name), Common.getLocal(Session), -1, true);
                model.ClusterHistoryDt = irr.GetClusterHistorySheet(model.rep_sheets[0].rep_sheet_id);
                model.rep_references = irr.FindReference(model.rep_sheets[0].rep_sheet_id);
                model.repTop = irr.FindTop(repTopId, Common.GetUserID(User.Identity.Name), Common.getLocal(Session), false, true);
                // Mail info is set with false here, whereas MakeEditSheetData passes true for the
                // edit screen.
                irr.SetClustersMailInfo(model.rep_clusters, Common.getLocal(Session), false);
                model.SelectCondition = Common.GetSelectConditionList(false);
                model.IsLayer = isLayer;
                model.IsClusterHistory = isClusterHistory;
                model.IsInitJudgeDisplay = isInitJudgeDisplay;
                // IsContainPin is true when any loaded cluster is of type DrawingImage.
                model.IsContainPin = model.rep_clusters.Any(r => r.cluster_type == "DrawingImage");

                return PartialView(model);
            } catch (Exception e) {
                // Load failures are logged and the partly filled model is returned with the server
                // error message rather than an error view.
                MvcApplication.logger.Error(Request.UserHostName, e);
                ModelState.AddModelError("", IRResource.serverError);
                return PartialView(model);
            } finally {
                if (cm != null) cm.Dispose();
            }

        }

        /// <summary>
        /// 編集（細目一覧編集）画面
        /// </summary>
        /// <param name="repTopId">見出しID</param>
        /// <param name="pageIndex">ページインデックス</param>
        /// <param name="errorViewName">PartailViewName</param>
        public ActionResult EditSheet(int repTopId, int pageIndex, string errorViewName = null) {
            if (!Request.IsAjaxRequest()) return new EmptyResult();

            // If GetLock reports a lock for this report and user, the request goes to the
            // read-only DetailsSheet at the same page instead; this runs before the role check.
            if(irr.GetLock(repTopId,Common.GetUserID(User.Identity.Name)))
            {
                return RedirectToAction("DetailsSheet", new { repTopId = repTopId, pageIndex = pageIndex });
            }

            var model = new InputReportEditSheetModel();
            // Editing needs role_rep_update_manager, and no per-report role row is read here,
            // unlike DetailsSheet.
            if (!model.RoleManager.role_rep_update_manager) {
                return PartialView("RoleError");
            }

            try {
                MvcApplication.logger.Debug("Start");
                model.repTop = irr.FindTop(repTopId, Common.GetUserID(User.Identity.Name), Common.getLocal(Session), false, false);
                model.rep_sheets = new PaginatedList<rep_sheet>(irr.FindSheet(repTopId, -1, false, false).AsQueryable(), pageIndex, 1);
                model.rep_references = irr.FindReference(model.rep_sheets[0].rep_sheet_id);
                model.rep_clusters = irr.FindCluster(model.rep_sheets[0].rep_sheet_id, Common.GetUserID(User.Identity.Name), Common.getLocal(Session), -1, false, true, true);
                // A stored value of "-1" defers to the report's own UseIdentification; any other
                // value is parsed and used for every report, e.g. "0" gives 0. A non-numeric value
                // makes int.Parse throw, which ends in the catch below with the server error
                // message.
                var identifica = ConMasUtility.GetMstCommonValue(cm, "IDENTIFICATION_SETTING", "ENABLE_IDENTIFICATION", null);
                if (identifica == "-1") {
                    model.UseIdentification = model.UseIdentification = model.repTop.UseIdentification;
                } else {
                    model.UseIdentification = int.Parse(identifica);
                }
                // Auto-numbered, Scandit and EdgeOCR clusters are dropped from the editable list,
                // so IsContainPin and the cluster lookup in getErrorMessage only see the clusters
                // that remain.
                model.rep_clusters.RemoveAll(c => AutoNumbering.ClusterIs(c.cluster_type, c.input_parameter));
                model.rep_clusters.RemoveAll(c => c.cluster_type == "Scandit");
                model.rep_clusters.RemoveAll(c => c.cluster_type == "EdgeOCR");
                model.IsContainPin = model.rep_clusters.Any(r => r.cluster_type == "DrawingImage");
                // The lock is taken only after every read above has succeeded, so an exception
                // before this line leaves the report unlocked.
                irr.AutoLock(repTopId,Common.GetUserID(User.Identity.Name));
                //Edit Sheetでは、エラー表示を気にせずにモデルを作ります。
                MakeEditSheetData(ref model);

                // Error redisplay needs both a view name and the session record; either one alone
                // shows the plain edit screen.
                if (!String.IsNullOrEmpty(errorViewName) && Session[Session_Key_EditSheet_Info] != null) {
                    errorViewName = String.Empty;
                    // The session record must be an InputReportEditSheetModel; otherwise the as
                    // cast gives null, the next line throws, and the catch shows the server error.
                    InputReportEditSheetModel errorModel = Session[Session_Key_EditSheet_Info] as InputReportEditSheetModel;
                    model.errorInfo = errorModel.errorInfo;
                    returnEditSheetData(ref model, errorModel);

                    // The cluster-prefixed text from getErrorMessage is both shown and written
                    // back to the session record's errorInfo.
                    if (errorModel.errorInfo != null) {
                        var errorMessage = getErrorMessage(model, errorModel);
                        ModelState.AddModelError("", errorMessage);
                        errorModel.errorInfo.ErrorMessage = errorMessage;
                    }

                    return PartialView(model);
                }
                return PartialView(model);
            } catch (Exception e) {
                MvcApplication.logger.Error(Request.UserHostName, e);
                ModelState.AddModelError("", IRResource.serverError);
                return PartialView(model);
            } finally {
                if (cm != null) cm.Dispose();
            }
        }

        #region *** 見出し編集（細目リスト編集）画面 モデルを作る ***
        /// <summary>
        /// 見出し編集（細目リスト編集）画面 のモデルを作る
        /// </summary>
        /// <param name="model">見出し編集（細目リスト編集）画面 モデルデータクラス</param>
        /// <remarks>見出し編集（細目リスト編集）画面 モデルデータクラスを作る</remarks>
        private void MakeEditSheetData(ref InputReportEditSheetModel model) {
            // Sets the clusters' mail info with the true flag used by the edit screen; exceptions
            // are rethrown to EditSheet's catch.
            try {
                SelectListData selectListData = new SelectListData(cm);
                irr.SetClustersMailInfo(model.rep_clusters, Common.getLocal(Session), true);

            } catch (Exception e) {
                throw e;
            }
        }
        #endregion

        /// <summary>
        /// Builds the message to show for a session error record, using the current model's cluster
        /// list to name the failing cluster.
        /// </summary>
        private string getErrorMessage(InputReportEditSheetModel model, InputReportEditSheetModel errorModel) {
            try {
                string newMessage = string.Empty;
                if (errorModel != null && errorModel.errorInfo != null) {
                    newMessage = errorModel.errorInfo.ErrorMessage;
                    // With a negative ErrorClusterId the stored message is returned unchanged.
                    // Otherwise the cluster's name and a space are prefixed when that id is in
                    // model.rep_clusters, e.g. cluster "Temp" with message "required" gives "Temp
                    // required". A cluster that EditSheet removed, such as a Scandit one, is not
                    // found, and the message stays bare.
                    if (errorModel.errorInfo.ErrorClusterId >= 0) {
                        var errorCluster = model.rep_clusters.Where(child => child.cluster_id == errorModel.errorInfo.ErrorClusterId).FirstOrDefault();
                        if (errorCluster != null) newMessage = errorCluster.cluster_name + " " + newMessage;
                    }
                }

                // A null error model or errorInfo gives an empty string.
                return newMessage;
            } catch (Exception e) {
                throw e;
            }
        }
    }

}
