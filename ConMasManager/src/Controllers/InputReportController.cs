/*
 * Serves the report list screen. The GET Index action builds the dropdowns and search settings and
 * renders the page. The POST Index action handles label create, delete and display mode, then
 * redirects back with act BACK_INDEX. IndexList answers Ajax requests by running a bulk action
 * (delete, restore, physical delete, link label, approve) and then reloading the current page of
 * reports. Each controller instance opens its own ConnectionManager in the constructor, and every
 * action disposes it in a finally block. State that outlives a request is kept in Session (the
 * last list model under "InputReportModel", the label mode) and in two cookies, while
 * MakeIndexData fills the shared dropdown and search fields for both Index actions and IndexList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using System.Data;
using System.Configuration;
using ConMasManager.Models;
using Wellarix.BrilaTra.Properties;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Common.Linkage;
using ConMasManager.Controllers;

namespace ConMasManager.Controllers
{
    /// <summary>
    /// 入力帳票画面 コントローラクラス
    /// </summary>
    [SessionExpireFilter]
    [UnavailableFreeDrawOnlyFilter]
    public partial class InputReportController : Controller
    {
        /// <summary>データベース接続用のプロパティ</summary>
        protected ConnectionManager cm;

        /// <summary>
        ///     帳票データアクセス用クラス
        /// </summary>
        private InputReportRepository irr;

        /// <summary>
        ///     セッションキー編集チェックエラー情報
        /// </summary>
        private const string Session_Key_EditSheet_Info = "EditSheetErrorInfomation";

        /// <summary>
        /// InputReportController
        /// </summary>
        public InputReportController() : this(null) { }

        /// <summary>
        /// InputReportController
        /// </summary>
        /// <param name="irr">InputReportRepository</param>
        public InputReportController(InputReportRepository irr)
        {
            // cm is an instance field that has not been set when the constructor runs, so each
            // controller opens a fresh connection from the connection string named by
            // Common.DB_CONNECTION_NAME.
            if (cm == null)
            {
                cm = new ConnectionManager(ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString);
                cm.GetConnection();
            }
            // The repository works through this same ConnectionManager, which every action
            // disposes in its finally block, so the repository is only usable within one request.
            this.irr = new InputReportRepository(cm);
        }

        /// <summary>
        ///     帳票一覧に初期表示するページ
        /// </summary>
        /// <param name="act">アクションパラメータ</param>
        /// <param name="model">InputReportIndexModel</param>
        /// <returns>入力一覧画面返却値</returns>
        [UnLockFilter]
        [SessionClearFilter]
        [CloudServiceNotification]
        public ActionResult Index(string act, InputReportIndexModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");
                // コントローラでロケールを指定
                Common.setLocaleSession(Session, cm);
                // Users without the report-reference permission never see the list and are sent to
                // the schedule calendar instead; the redirect still passes through the finally
                // block that disposes cm.
                if (!model.RoleManager.IsReferRep)
                {
                    return RedirectToAction("CalendarView", "Schedule");
                }

                if (ModelState.IsValid)
                {
                    // A non-empty act route value overrides the Act bound into the model, which is
                    // how the redirect from the POST action (act=BACK_INDEX) reaches the restore
                    // branch below.
                    if (!string.IsNullOrEmpty(act))
                    {
                        model.Act = act;
                    }
                    switch (model.Act)
                    {
                        // 編集画面から戻ってきた時
                        case "BACK_INDEX":
                            // Returning from the edit screen restores the whole model that
                            // IndexList last saved, so filters, label and paging come back as the
                            // user left them. The dropdowns are rebuilt for it; if nothing was
                            // saved, the switch falls through to a normal build with the bound
                            // model.
                            if (Session["InputReportModel"] != null)
                            {
                                model = (InputReportIndexModel)Session["InputReportModel"];
                                MakeIndexData(ref model);
                                return View(model);
                            }
                            break;
                    }
                    MakeIndexData(ref model);
                }
                else
                {
                    // When validation fails, the last model saved in Session is shown unchanged;
                    // if none was saved, the cast yields null and the view receives a null model.
                    model = (InputReportIndexModel)Session["InputReportModel"];
                }
                MvcApplication.logger.Debug("End");
                return View(model);
            }
            catch (Exception ex)
            {
                // Errors are logged with the client host name and shown as a generic server error
                // on the same view, using the model as far as it was built.
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResources.IRResource.serverError);
                return View(model);
            }
            finally
            {
                // This runs on every exit path, including the role redirect and the error path, so
                // no connection outlives the request.
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// 入力帳票画面ラベル管理Post
        /// </summary>
        /// <param name="model">入力帳票画面モデル</param>
        /// <returns>入力帳票画面返却値</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Index(InputReportIndexModel model)
        {
            try
            {
                MvcApplication.logger.Debug("start");
                // Only the add action is validated. Invalid label fields rebuild the page, keep
                // the selected label as LabelID and set IsLabelError to "1", returning the view
                // directly instead of redirecting.
                if (model.LabelAct == "LABEL_MANAGEMENT_ADD")
                {
                    if (!ModelState.IsValid)
                    {
                        model.LabelID = model.LabelSelectID;
                        MakeIndexData(ref model);
                        model.IsLabelError = "1";
                        return View(model);
                    }
                }

                var labelRepository = new LabelRepository(cm);

                if (model.LabelAct == "LABEL_MANAGEMENT_ADD")
                {
                    // int.TryParse sets the out value to 0 on failure, so it is reset to -1. For
                    // example, an empty LabelSelectID yields linkId -1, while "12" yields 12.
                    int linkId = -1;
                    if (!int.TryParse(model.LabelSelectID, out linkId))
                    {
                        linkId = -1;
                    }
                    labelRepository.CreateLabel(model.mst_label, LabelList.ReportMode.Rep, model.LabelCreateMode, Common.GetUserID(User.Identity.Name), linkId);
                    // After a new label is created, the session label mode goes back to "0", the
                    // same value that LABEL_MODE_CHANGE_NORMAL stores.
                    SetSessionReportLabelMode("0");
                }
                else if (model.LabelAct == "LABEL_MANAGEMENT_DELETE")
                {
                    // Delete runs only for a numeric id; an empty or non-numeric selection is
                    // silently ignored and the page still redirects.
                    int labelId = -1;
                    if (int.TryParse(model.LabelSelectID, out labelId))
                    {
                        labelRepository.Delete(LabelList.ReportMode.Rep, labelId);
                    }
                }
                else if (model.LabelAct == "LABEL_MODE_CHANGE_NORMAL")
                {
                    SetSessionReportLabelMode("0");
                }
                else if (model.LabelAct == "LABEL_MODE_CHANGE_HIDDEN")
                {
                    SetSessionReportLabelMode("1");
                }

                MvcApplication.logger.Debug("end");
                // Every successful label action, including an unrecognised LabelAct, ends with a
                // redirect to GET Index with act=BACK_INDEX, which shows the model saved in
                // Session rather than the posted one.
                return RedirectToAction("Index", new System.Web.Routing.RouteValueDictionary { { "act", "BACK_INDEX" } });

            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", string.Format(IRResources.IRResource.serverError));
                // On failure the posted model is rebuilt and rendered directly, so the server
                // error message added above stays visible.
                MakeIndexData(ref model);
                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// Stores the label display mode in Session under SESSION_REPORT_LABEL_MODE: "0" for normal
        /// (also after adding a label) and "1" for hidden. Add runs only when the key is absent,
        /// and the value is then overwritten in either case.
        /// </summary>
        private void SetSessionReportLabelMode(string value)
        {
            if (Session["SESSION_REPORT_LABEL_MODE"] == null) Session.Add("SESSION_REPORT_LABEL_MODE", "");
            Session["SESSION_REPORT_LABEL_MODE"] = value;
        }

        /// <summary>
        ///     入力帳票一覧の情報を作成する
        /// </summary>
        /// <param name="model">入力帳票一覧モデル</param>
        private void MakeIndexData(ref InputReportIndexModel model)
        {
            // Works on the caller's model in place. Both Index actions and IndexList use it to
            // fill dropdowns, the empty label record, search options and label flags.
            try
            {
                MvcApplication.logger.Debug("start");
                var slData = new SelectListData(cm);

                // ドロップダウンリストを作成
                var editListItem = slData.GetList(typeof(Wellarix.BrilaTra.API.Data.EditReferStatusOptions), true);
                // Each SelectListEx takes the model's current value as its selected item, so a
                // model restored from Session keeps its earlier choices.
                model.EditReferStatusList = new SelectListEx(editListItem, "Value", "Text", model.EditReferStatus);

                var publicListItem = slData.GetList(typeof(Wellarix.BrilaTra.API.Data.PublicStatusReportOptions), true);
                // An empty PublicStatus takes the first DEFAULT_PUBLIC_STATUS_REPORT value from
                // the common master. First() throws if that master has no row, which the catch
                // below logs and rethrows.
                if (string.IsNullOrEmpty(model.PublicStatus)) model.PublicStatus = Common.GetMstCommon("DEFAULT_PUBLIC_STATUS_REPORT", "", "", "").First().com_value;
                model.PublicStatusList = new SelectListEx(publicListItem, "Value", "Text", model.PublicStatus);

                var approvalStatusListItem = slData.GetChargeList();
                model.ApprovalStatusList = new SelectListEx(approvalStatusListItem, "Value", "Text", model.ApprovalStatus);

                // ラベル管理画面用モデルを初期設定する
                model.mst_label = new mst_label_def();
                // A new label record replaces any posted one on every call, so the add dialog
                // starts from defaults; label_icon_id ends as 1 because the later assignment wins.
                model.mst_label.label_icon_id = Common.LABEL_NOT_ICON;
                model.mst_label.diplay_number = Common.DEFAULT_DISPLAY_NUMBER;
                model.mst_label.label_icon_id = 1;
                // ラベル検索用
                if (model.SearchInfo == null) model.SearchInfo = new ReportSearch();
                // 数値区分は共通マスタのCLUSTER_VALUE_FILTERの設定値が"1"ならば使用可、でないならば使用不可
                model.SearchInfo.CanUseInputValue = ConMasUtility.GetMstCommonValue(cm, "SEARCH_SETTING", "CLUSTER_VALUE_FILTER", null) == "1";

                // 帳票一覧画面のCookie情報を読み込む
                ReadReportIndexCookie(model);
                // 帳票一覧画面のラベル一覧初期描画設定情報を取得する
                model.IsLabelInitLoad = ConMasUtility.GetMstCommonValue(cm, "CONMAS_FUNCTION", "INPUTREPORT_LABEL_INIT_LOAD", null) != "0";
                // Both label settings count as enabled unless the master value is exactly "0", so
                // a missing setting enables them. IndexList later reads the bound values of these
                // flags to pick a default LabelID.
                model.IsLabelAllDisplay = ConMasUtility.GetMstCommonValue(cm, "CONMAS_FUNCTION", "INPUTREPORT_LABEL_ALL_DISPLAY", null) != "0";

                MvcApplication.logger.Debug("end");
            }
            catch (Exception ex)
            {
                // The exception is rethrown after logging so the calling action's catch adds the
                // server error message and renders its view.
                MvcApplication.logger.Error(ex);
                throw ex;
            }
        }

        /// <summary>
        /// 帳票一覧画面Cookieの読み込み処理
        /// </summary>
        /// <param name="model">帳票一覧画面モデル</param>
        private void ReadReportIndexCookie(InputReportIndexModel model)
        {
            // The comparison is case-insensitive through ToUpper, so the "True" written by
            // bool.ToString() in SaveReportIndexCookie matches; with no cookie or any other value,
            // IsLabelUnderSearch keeps its bound value.
            if (Request.Cookies["ConMasCookie_ReportIndex_IsLabelUnderSearch"] != null &&
                Request.Cookies["ConMasCookie_ReportIndex_IsLabelUnderSearch"].Value.ToUpper() == "TRUE")
            {
                model.IsLabelUnderSearch = true;
            }

            // Approval status falls back to None when the cookie is absent or cannot be parsed as
            // an ApprovalStatusOptions name or number, and it is stored as the enum's integer
            // text. For example, a saved "3" parses to (ApprovalStatusOptions)3 and is written
            // back as "3".
            var defaultVal = SelectListData.ApprovalStatusOptions.None;
            if (Request.Cookies["ConMasCookie_ReportIndex_ApprovalStatusSelectedValue"] != null)
            {
                var selectedVal = Request.Cookies["ConMasCookie_ReportIndex_ApprovalStatusSelectedValue"].Value;
                SelectListData.ApprovalStatusOptions val;
                if (Enum.TryParse(selectedVal, out val))
                {
                    defaultVal = val;
                }
            }
            model.ApprovalStatus = ((int)defaultVal).ToString();
        }

        /// <summary>
        /// 帳票一覧画面Cookieの保存処理
        /// </summary>
        /// <param name="model">帳票一覧画面モデル</param>
        private void SaveReportIndexCookie(InputReportIndexModel model)
        {
            // 帳票一覧画面 ラベルの検索配下を保存
            Response.Cookies["ConMasCookie_ReportIndex_IsLabelUnderSearch"].Value = model.IsLabelUnderSearch.ToString();
            // Both cookies expire one month after the most recent list request, because IndexList
            // rewrites them on every Ajax call.
            Response.Cookies["ConMasCookie_ReportIndex_IsLabelUnderSearch"].Expires = DateTime.Now.AddMonths(1);
            // 承認 選択値を保存
            Response.Cookies["ConMasCookie_ReportIndex_ApprovalStatusSelectedValue"].Value = model.ApprovalStatus;
            Response.Cookies["ConMasCookie_ReportIndex_ApprovalStatusSelectedValue"].Expires = DateTime.Now.AddMonths(1);
        }

        /// <summary>
        ///     帳票一覧を表示する
        ///     削除、リンク指標設定、承認を行う
        /// </summary>
        /// <param name="model">入力帳票一覧モデル</param>
        /// <returns>入力帳票一覧画面</returns>
        [ValidateAntiForgeryToken]
        public ActionResult IndexList(InputReportIndexModel model)
        {
            // Only Ajax requests get a list; a normal request receives an EmptyResult and never
            // reaches the try block, so cm is disposed only on the Ajax path.
            if (Request.IsAjaxRequest())
            {
                if (!model.RoleManager.IsReferRep) return PartialView("RoleError");

                // The cookies are saved before validation and before any action runs, so even an
                // invalid or failing request updates the remembered label-under-search and
                // approval selection.
                SaveReportIndexCookie(model);

                ClearSessionDetailsTopList();

                if (!ModelState.IsValid)
                {
                    MakeIndexData(ref model);
                    // An invalid model is answered with a redirect to GET Index that carries the
                    // model's values as route values.
                    return RedirectToAction("Index", model);
                }

                try
                {
                    MvcApplication.logger.Debug("Start");
                    // ロケールを取得
                    var local = Common.getLocal(Session);
                    // Each case below checks its own role flag and returns the RoleError partial
                    // before touching data. After the switch, every Act continues to reload the
                    // list.
                    MvcApplication.logger.Debug(string.Format("model.Act={0}", model.Act));
                    switch (model.Act)
                    {
                        // 帳票削除
                        case "DELETE_REPORT":
                            if (!model.RoleManager.role_rep_delete_manager)
                                return PartialView("RoleError");
                            // ChkRepTopID is a comma-separated list of selected ids. For example,
                            // "3,7" becomes ["3","7"].
                            List<string> ids = model.ChkRepTopID.Split(new char[] { ',' }).ToList();
                            // An empty ActMode or "REV" uses Delete, while "ALL" uses
                            // DeleteAllRevision; any other ActMode deletes nothing but still
                            // reloads the list.
                            if (string.IsNullOrEmpty(model.ActMode) || model.ActMode == "REV")
                            {
                                irr.Delete(ids, Common.GetUserID(User.Identity.Name), local, false, true);
                            }
                            else if (model.ActMode == "ALL")
                            {
                                irr.DeleteAllRevision(ids, Common.GetUserID(User.Identity.Name), local, false, true);
                            }
                            break;
                        // 戻す
                        case "DELETE_RETURN_REPORT":
                            if (!model.RoleManager.role_rep_delete_manager)
                                return PartialView("RoleError");
                            List<string> idsReturn = model.ChkRepTopID.Split(new char[] { ',' }).ToList();
                            // Restoring uses the same Delete call as a normal deletion, with its
                            // two trailing flags reversed (true, false instead of false, true).
                            irr.Delete(idsReturn, Common.GetUserID(User.Identity.Name), local, true, false);
                            break;
                        // 完全削除
                        case "DELETE_PHYSICAL":
                            if (!model.RoleManager.role_rep_delete_manager)
                                return PartialView("RoleError");
                            List<string> idsTruncate = model.ChkRepTopID.Split(new char[] { ',' }).ToList();
                            // The id list Truncate returns is turned into id/name pairs through
                            // GetReportIdNames and put in WrongIdList for the partial view.
                            List<string> helpersTruncate = irr.Truncate(idsTruncate, Common.GetUserID(User.Identity.Name), local);
                            model.WrongIdList = irr.GetReportIdNames(helpersTruncate);
                            break;
                        // リンク指標設定
                        case "LINK_LABEL":
                            if (!model.RoleManager.role_rep_update_manager)
                                return PartialView("RoleError");
                            List<string> linkClusters = model.ChkRepTopID.Split(new char[] { ',' }).ToList();
                            List<string> linkReports = model.ChkLinkLabelID.Split(new char[] { ',' }).ToList();
                            // The selected report ids and the chosen label ids are passed as two
                            // lists together with LinkLabelStatus.
                            irr.LinkLabel(linkClusters, linkReports, model.LinkLabelStatus, Common.GetUserID(User.Identity.Name));
                            break;
                        // 承認
                        case "APPROVE":
                            MvcApplication.logger.Info("Batch Approve start");

                            if (!model.RoleManager.role_rep_update_manager)
                                return PartialView("RoleError");

                            DataTable dtMail = null;
                            XElement xml = new XElement("apply");
                            List<string> groupIds;
                            // A single-row approval sets approveRepTopId; -1 means the bulk
                            // selection in ChkRepTopID is used. For example, approveRepTopId 15
                            // gives ["15"].
                            if (!model.approveRepTopId.Equals(-1))
                            {
                                groupIds = new List<string>();
                                groupIds.Add(model.approveRepTopId.ToString());
                                MvcApplication.logger.Debug("Batch Approve approveRepTopId=" + model.approveRepTopId.ToString());
                            }
                            else
                            {
                                groupIds = model.ChkRepTopID.Split(new char[] { ',' }).ToList();
                                MvcApplication.logger.Debug("Batch Approve ChkRepTopID=" + model.ChkRepTopID);
                            }
                            // Ids the validator rejects are dropped before approval. For example,
                            // groupIds ["3","7"] with FailedIds containing 7 leaves ["3"]; if
                            // every id is removed, the break skips approval and all notifications.
                            var validationResult = new ApprovalValidator(cm, Session).Validate(model, User);
                            if (validationResult.IsFailed)
                            {
                                if (validationResult.FailedIds != null)
                                    MvcApplication.logger.Debug("Batch Bad ApproveId=" + string.Join(",", validationResult.FailedIds));
                                groupIds.RemoveAll((string id) => validationResult.FailedIds.Contains(int.Parse(id)));
                                if (!groupIds.Any())
                                    break;
                            }
                            // ApproveCluster fills dtMail with REP_TOP_ID, REP_SHEET_ID and
                            // CLUSTER_ID rows and adds <mail> elements to xml for send-backs; the
                            // notification code below reads both.
                            irr.ApproveCluster(model.approveEditStatus, groupIds, model.approveComment, Common.GetUserID(User.Identity.Name), ref dtMail, local, xml);

                            MvcApplication.logger.Info("Batch Approve end");
                            // 承認後、メールを送信する
                            try
                            {
                                // All notifications sit in their own try, so a failure here is
                                // only logged and does not turn the already stored approval into
                                // an error response. Mail is always used, while Direct and Webhook
                                // are used only when linked.
                                Mail sendMail = new Mail(cm, Common.GetUserID(User.Identity.Name), Session["URL_HOST"].ToString(), "");
                                Direct direct = Direct.isLinked(cm) ? new Direct(cm, Common.GetUserID(User.Identity.Name), Request.UserHostName) : null;
                                Webhook webhook = Webhook.isLinked(cm) ? new Webhook(cm, Common.GetUserID(User.Identity.Name), Request.UserHostName) : null;
                                MbCloudSendOperator mbCloudSend = new MbCloudSendOperator(cm, Common.GetUserID(User.Identity.Name), Request.UserHostName);
                                // 完成チェック済みの帳票ID
                                int complateCheckTopId = -1;
                                // complateCheckTopId holds the report id of the previous row, and
                                // a report's completion is checked when the loop reaches a row of
                                // a different report. For example, rows for reports 5, 5, 9 check
                                // report 5 on reaching 9, and the block after the loop checks 9.
                                // This sends one completion per report only when a report's rows
                                // are adjacent.
                                foreach (DataRow mailRow in dtMail.Rows)
                                {
                                    try
                                    {
                                        // Each row has its own try, so one bad row is logged and
                                        // the remaining rows are still notified.
                                        int mailRtId = int.Parse(mailRow["REP_TOP_ID"].ToString());
                                        int mailRsId = int.Parse(mailRow["REP_SHEET_ID"].ToString());
                                        int mailCId = int.Parse(mailRow["CLUSTER_ID"].ToString());
                                        // 承認した場合
                                        if (model.approveEditStatus.Equals("4"))   // 承認
                                        {
                                            sendMail.Send(Mail.Type.APPROVE, mailRtId, mailRsId, mailCId, "");
                                            if (direct != null) direct.Send(TemplateKey.ApproveCluster, mailRtId, mailRsId, mailCId, direct.GetTemplateIds(mailRtId, mailRsId, mailCId, TemplateKey.ApproveCluster));
                                            if (webhook != null) webhook.Send(TemplateKey.ApproveCluster, mailRtId, webhook.GetTemplateIds(mailRtId, mailRsId, mailCId, TemplateKey.ApproveCluster), "rep");

                                            // 全てのグループが承認したかどうかを判断する
                                            if (complateCheckTopId != -1 && complateCheckTopId != mailRtId && sendMail.IsComplete(complateCheckTopId))
                                            {
                                                sendMail.Send(Mail.Type.COMPLETE, complateCheckTopId, -1, -1, "");
                                                if (direct != null) direct.Send(TemplateKey.ReportComplete, complateCheckTopId, -1, -1, direct.GetTemplateIds(complateCheckTopId, TemplateKey.ReportComplete));
                                                if (webhook != null) webhook.Send(TemplateKey.ReportComplete, complateCheckTopId, webhook.GetTemplateIds(complateCheckTopId, TemplateKey.ReportComplete), "rep");
                                                //mbCloud直送
                                                mbCloudSend.SendCsvFromRepRegist(complateCheckTopId, true);
                                            }
                                        }
                                        else
                                        {
                                            sendMail.Send(Mail.Type.NOT_APPROVE, mailRtId, mailRsId, mailCId, "");
                                            if (direct != null) direct.Send(TemplateKey.ApproveClusterCancel, mailRtId, mailRsId, mailCId, direct.GetTemplateIds(mailRtId, mailRsId, mailCId, TemplateKey.ApproveClusterCancel));
                                            if (webhook != null) webhook.Send(TemplateKey.ApproveClusterCancel, mailRtId, webhook.GetTemplateIds(mailRtId, mailRsId, mailCId, TemplateKey.ApproveClusterCancel), "rep");
                                        }
                                        // This is set only after the row's notifications succeed;
                                        // a failed row leaves the previous id in place for the
                                        // next comparison.
                                        complateCheckTopId = mailRtId;
                                    }
                                    catch (Exception ex)
                                    {
                                        MvcApplication.logger.Error(Request.UserHostName, ex);
                                    }
                                }
                                // 全てのグループが承認したかどうかを判断する
                                try
                                {
                                    if (model.approveEditStatus.Equals("4"))   // 承認
                                    {
                                        // This covers the last report seen in the loop, which the
                                        // in-loop check never reaches because no later row has a
                                        // different id.
                                        if (sendMail.IsComplete(complateCheckTopId))
                                        {
                                            sendMail.Send(Mail.Type.COMPLETE, complateCheckTopId, -1, -1, "");
                                            if (direct != null) direct.Send(TemplateKey.ReportComplete, complateCheckTopId, -1, -1, direct.GetTemplateIds(complateCheckTopId, TemplateKey.ReportComplete));
                                            if (webhook != null) webhook.Send(TemplateKey.ReportComplete, complateCheckTopId, webhook.GetTemplateIds(complateCheckTopId, TemplateKey.ReportComplete), "rep");
                                            //mbCloud直送
                                            mbCloudSend.SendCsvFromRepRegist(complateCheckTopId, true);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    MvcApplication.logger.Error(Request.UserHostName, ex);
                                }

                                // 承認処理で差し戻しが発生した場合、メールを送信する
                                if (xml.Element("mail") != null)
                                {
                                    // Each <mail> element needs repTopId, repSheetId and clusterId
                                    // children with numeric text. A missing or bad child fails
                                    // only that element, which is logged and adds the mail error
                                    // message to ModelState.
                                    foreach (var el in xml.Elements("mail"))
                                    {
                                        try
                                        {
                                            int repTopId = int.Parse(el.Element("repTopId").Value);
                                            int repSheetId = int.Parse(el.Element("repSheetId").Value);
                                            int clusterId = int.Parse(el.Element("clusterId").Value);
                                            sendMail.Send(Mail.Type.NOTPHYSICAL_CLUSTERRE, repTopId, repSheetId, clusterId, "");
                                            if (direct != null) direct.Send(TemplateKey.ConMasRedoSendMail, repTopId, repSheetId, clusterId, direct.GetTemplateIds(repTopId, repSheetId, clusterId, TemplateKey.ConMasRedoSendMail));
                                            if (webhook != null) webhook.Send(TemplateKey.ConMasRedoSendMail, repTopId, webhook.GetTemplateIds(repTopId, repSheetId, clusterId, TemplateKey.ConMasRedoSendMail), "rep");
                                        }
                                        catch (Exception ex)
                                        {
                                            MvcApplication.logger.Error(Request.UserHostName, ex);
                                            ModelState.AddModelError("", IRResources.IRResource.mailErrorMessage);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                MvcApplication.logger.Error(Request.UserHostName, ex);
                            }
                            break;
                    }

                    // Any Act other than PAGE, LINK_LABEL, APPROVE or BACK_INDEX (a delete,
                    // restore or new search) starts again at page 0. BACK_INDEX takes page, size
                    // and sort from the saved model, and the other three keep the posted page.
                    if (!new[] { "PAGE", "LINK_LABEL", "APPROVE", "BACK_INDEX" }.Contains(model.Act))
                    {
                        model.PageIndex = 0;
                    }
                    else if (model.Act == "BACK_INDEX")
                    {
                        if (Session["InputReportModel"] != null)
                        {
                            model.PageIndex = ((InputReportIndexModel)Session["InputReportModel"]).PageIndex;
                            model.PageSize = ((InputReportIndexModel)Session["InputReportModel"]).PageSize;
                            model.SortColumn = ((InputReportIndexModel)Session["InputReportModel"]).SortColumn;
                            model.SortDirection = ((InputReportIndexModel)Session["InputReportModel"]).SortDirection;
                        }
                    }

                    // Both values come from the NEW_DISPLAY_TIME master through int.Parse; a
                    // missing row or non-numeric value throws and ends in the server error
                    // partial.
                    model.NewDisplayTime = int.Parse(Common.GetMstCommon("NEW_DISPLAY_TIME", "", "DisplayTime", "").First().com_value);
                    model.NewInterval = int.Parse(Common.GetMstCommon("NEW_DISPLAY_TIME", "", "Interval", "").First().com_value);

                    // A PageSize of 0 means none was chosen, so the DEFAULT_PAGE_SIZE master value
                    // is used.
                    model.PageSize = model.PageSize == 0 ? int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE", "", "", "").First().com_value) : model.PageSize;

                    // ページサイズ要素を準備
                    var slData = new SelectListData(cm);
                    var pageListItem = slData.GetList(SelectListData.Target.PAGE_SIZE, true, "");
                    model.PageSizeList = new SelectListEx(pageListItem, "Value", "Text", model.PageSize);

                    // Unset sort fields default to the newest update first.
                    model.SortColumn = model.SortColumn ?? "SYS_UPDATE_TIME";
                    model.SortDirection = model.SortDirection ?? "DESC";

                    // With no label chosen, the default is "All" when initial load and all-display
                    // are both on, "NoLabel" when only initial load is on, and "-1" when initial
                    // load is off.
                    if (string.IsNullOrEmpty(model.LabelID))
                    {
                        if (model.IsLabelInitLoad)
                        {
                            if (model.IsLabelAllDisplay)
                            {
                                model.LabelID = "All";
                            }
                            else
                            {
                                model.LabelID = "NoLabel";
                            }
                        }
                        else
                        {
                            model.LabelID = "-1";
                        }
                    }

                    MvcApplication.logger.Debug("get report start");
                    // 帳票データの取得
                    model.repTop = irr.GetReport(model, Common.GetUserID(User.Identity.Name), local);
                    MvcApplication.logger.Debug("get report end");

                    // Session.Add replaces any earlier value under this key. The same object is
                    // stored, so clearing approveComment next also clears it in the saved model
                    // that BACK_INDEX later restores.
                    Session.Add("InputReportModel", model);
                    model.approveComment = string.Empty;
                    MvcApplication.logger.Debug("end");
                    return PartialView(model);
                }
                catch (Exception ex)
                {
                    MvcApplication.logger.Error(Request.UserHostName, ex);
                    ModelState.AddModelError("", IRResources.IRResource.serverError);
                    return PartialView(model);
                }
                finally
                {
                    // Every Ajax path disposes the connection, including the role-error returns
                    // from inside the switch.
                    if (cm != null) cm.Dispose();
                }
            }
            else
            {
                // Non-Ajax callers get no content at all rather than a page or an error.
                return new EmptyResult();
            }
        }

        /// <summary>
        ///     画面を離れた時に、画面に表示しているリストクリア処理
        /// </summary>
        private void ClearSessionDetailsTopList()
        {
            // Called on every list request, so DETAILES_REPORT_TOP_LIST from an earlier view is
            // dropped; a missing key leaves Session unchanged.
            if (Session["DETAILES_REPORT_TOP_LIST"] != null)
                Session.Remove("DETAILES_REPORT_TOP_LIST");
        }
    }

}
