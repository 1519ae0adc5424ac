/*
 * Serves the voice-grammar, numbering, upload-log, finding-sheet and identification actions of the
 * report input controller. Every public action checks report rights through
 * ConMasUtility.GetReportRole before it reads or changes data, and answers RoleError when they are
 * missing. The grammar screen data is built in a chain: AmiVoice loads the entries, adds mobile
 * display data, then SearchGrammar filters and sorts them, and SetDuplicateError can mark entries
 * of one sheet. The cm and irr fields are shared by all actions, and UpdateAutoNumber and
 * DetailsFdSheet dispose cm in finally. Identification is two calls: GetIdentificationRequired
 * stores the report ids and may store a token in Session, and Identification stores a token once
 * the user's code is accepted.
 */
namespace ConMasManager.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Drawing;
    using System.Linq;
    using System.Web;
    using System.Web.Mvc;
    using Wellarix.BrilaTra.API.Data;
    using Wellarix.BrilaTra.Common;
    using Wellarix.BrilaTra.Common.Irfd;
    using Wellarix.BrilaTra.Util;
    using ConMasManager.Models;
    using Wellarix.Standard.Db;
    using Wellarix.BrilaTra.API;
    using Wellarix.BrilaTra.Properties;
    using System.IO;

    public partial class InputReportController : Controller
    {
        /// <summary>
        /// 音声認識に必要なデータ取得
        /// </summary>
        /// <param name="repTopId">報告親ID</param>
        /// <param name="model">文法作成画面表示モデル</param>
        private void GetReportGrammar(int repTopId, DetailReportGrammarModel model)
        {
            // 帳票シート情報
            model.RepSheetsData = irr.FindSheet(repTopId);
            // 帳票親情報
            model.RepTopData = irr.FindTop(repTopId, Common.GetUserID(this.User.Identity.Name), Common.GetLocale());
            // AmiVoice works on the controller's cm. The next three calls each replace
            // VoiceMoveDataList with the result of the step before, so the order matters: load the
            // grammar entries, add the "rep" mobile display data to them, then filter and sort
            // them. IsReportGrammar is read only after GetReportMoveGrammar has run.
            AmiVoice amivoice = new AmiVoice(cm);

            // 音声認識名前空間データ取得
            model.VoiceMoveDataList = amivoice.GetReportMoveGrammar(repTopId);

            // 帳票文法有無取得
            model.IsReportGrammar = amivoice.IsReportGrammar;

            // モバイル画面表示
            model.VoiceMoveDataList = amivoice.GetMobileDisplay(repTopId, "rep", model.VoiceMoveDataList);
            
            //文法検索
            model.VoiceMoveDataList = SearchGrammar(model.SearchInfo, model.VoiceMoveDataList);
        }

        /// <summary>
        /// 入力重複エラー設定
        /// </summary>
        /// <param name="model">文法作成画面表示モデル</param>
        /// <param name="sheetNo">帳票シート番号</param>
        /// <param name="duplicates">重複処理対象</param>
        private void SetDuplicateError(DetailReportGrammarModel model, int sheetNo, List<string> duplicates)
        {
            //空白を除く項目名に重複の項目名があれば重複エラーを設定する
            duplicates.ForEach(key =>
            {
                // Only entries on the given sheet whose ClusterVoiceValues contains the key are
                // marked; the same key on other sheets is left alone. For example, with duplicates
                // ["A"] and sheetNo 2, an entry on sheet 2 holding "A" gets HasError, and one on
                // sheet 1 holding "A" does not. HasError is only ever set to true here, so flags
                // set by an earlier call stay.
                model.VoiceMoveDataList.FindAll(data => data.ClusterVoiceValues.Contains(key) && data.SheetNo == sheetNo).
                    ForEach(data =>
                    {
                        // Changes the entry inside model.VoiceMoveDataList itself, so the model
                        // carries the error flag without any reassignment.
                        data.HasError = true;
                    });
    
            });
        }

        /// <summary>
        /// 文法検索
        /// </summary>
        /// <param name="searchData">検索条件</param>
        /// <param name="voiceDatas">音声認識情報</param>
        /// <returns>音声認識情報一覧</returns>
        private List<AmiVoiceMoveData> SearchGrammar(AmiVoiceBaseData searchData, List<AmiVoiceMoveData> voiceDatas)
        {
            // With no search criteria the list comes back as it was passed in, without any
            // filtering and also without sorting.
            if(searchData == null)
            {
                return voiceDatas;
            }

            //シート番号
            if(!string.IsNullOrWhiteSpace(searchData.SearchSheetNo))
            {
                // The sheet filter runs only when SearchSheetNo holds non-blank text and
                // SearchDefTopIdList is not null. The match tests each entry's SheetNo against
                // SearchDefTopIdList, not against the SearchSheetNo text.
                if(searchData.SearchDefTopIdList != null)
                {
                    voiceDatas = voiceDatas.Where(child => searchData.SearchDefTopIdList.Contains(child.SheetNo)).ToList();
                }
            }

            //クラスター番号
            if(searchData.SearchClusterIndex != null)
            {
                // Each filter below narrows the result of the one before it, so all given
                // conditions must hold together. A null SearchClusterIndex skips this filter;
                // otherwise the match is exact.
                voiceDatas = voiceDatas.Where(child => child.ClusterIndex == searchData.SearchClusterIndex).ToList();
            }

            //クラスター名
            if(!string.IsNullOrWhiteSpace(searchData.SearchClusterName))
            {
                // IndexOf(string) does a case-sensitive, culture-sensitive substring match. For
                // example, a search for "温度" keeps an entry named "外気温度".
                voiceDatas = voiceDatas.Where(child => child.ClusterName.IndexOf(searchData.SearchClusterName) > -1).ToList();
            }

            //クラスター種別
            if(!string.IsNullOrWhiteSpace(searchData.SearchClusterType))
            {
                // The cluster type must match exactly; a partial value keeps nothing.
                voiceDatas = voiceDatas.Where(child => child.ClusterType == searchData.SearchClusterType).ToList();
            }

            //クラスター項目名
            if(!string.IsNullOrWhiteSpace(searchData.SearchClusterVoiceValue))
            {
                // Substring match on the single ClusterVoiceValue text, not on the
                // ClusterVoiceValues collection that SetDuplicateError uses.
                voiceDatas = voiceDatas.Where(child => child.ClusterVoiceValue.IndexOf(searchData.SearchClusterVoiceValue) > -1).ToList();
            }

            //応答文
            if(!string.IsNullOrWhiteSpace(searchData.SearchAnswerBack))
            {
                // Substring match on the response text, in the same way as the cluster name
                // filter.
                voiceDatas = voiceDatas.Where(child => child.AnswerBack.IndexOf(searchData.SearchAnswerBack) > -1).ToList();
            }

            //表示項目コード
            if(!string.IsNullOrEmpty(searchData.SearchDisplayValue))
            {
                // This test uses IsNullOrEmpty rather than IsNullOrWhiteSpace, so a value made
                // only of spaces still filters, by exact equality with MobileDisplay.
                voiceDatas = voiceDatas.Where(child => child.MobileDisplay == searchData.SearchDisplayValue).ToList();
            }

            // 表示番号順
            if(!string.IsNullOrEmpty(searchData.SearchSort) && searchData.SearchSort == "1")
            {
                // Only the value "1" picks display-number order: sheet first, then the key that
                // Common.GetSortVal gives for MobileListDisplayNo, then cluster index. LINQ
                // ordering is stable, so entries equal on all three keys keep their filtered
                // order.
                voiceDatas = voiceDatas.OrderBy(child => child.SheetNo)
                    .ThenBy(child => Common.GetSortVal(child.MobileListDisplayNo))
                    .ThenBy(child => child.ClusterIndex)
                    .ToList();
            }
            // クラスター順
            else
            {
                // Any other SearchSort, including null or empty, sorts by sheet and then cluster
                // index. For example, (sheet 2, cluster 5), (1, 3), (1, 1) becomes (1, 1), (1, 3),
                // (2, 5).
                voiceDatas = voiceDatas.OrderBy(child => child.SheetNo)
                    .ThenBy(child => child.ClusterIndex)
                    .ToList();
            }

            // Whenever criteria were given, the caller gets a new list from the ordering step, not
            // the list that was passed in.
            return voiceDatas;
        }

        /// <summary>
        /// Deletes the report's voice-grammar interface rows and then shows the grammar page again.
        /// It needs update rights, not just read rights.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteGrammar(DetailReportGrammarModel model)
        {
            // Rights are read for the report id taken from the posted model. The DataTable is
            // disposed once the check is done.
            using (DataTable reportRole = new ConMasUtility(this.cm).GetReportRole(model.RepTopData.rep_top_id, ConMasUtility.DefRepType.view
                                                                                 , Common.GetUserID(this.User.Identity.Name)))
            {
                // A missing table, an empty table, a role_update other than "1" or a false
                // IsReferRep on the model's RoleManager all lead to the RoleError view, and
                // nothing is deleted.
                if (reportRole == null || reportRole.Rows.Count == 0
                        || reportRole.Rows[0]["role_update"].ToString() != "1" || !model.RoleManager.IsReferRep)
                {
                    return View("RoleError");
                }
            }

            // The delete runs on a command whose connection is taken from cm. The using disposes
            // only the command, and the connection is not closed here.
            var amivoice = new AmiVoice(cm);
            using (var cmd = DbFactory.CreateCommand())
            {
                string userId = Common.GetUserID(this.User.Identity.Name);
                DateTime modDate = System.DateTime.Now;
                cmd.Connection = this.cm.GetConnection();
                // The connection is opened only if it is not open yet, because cm may hand back
                // one that is already open.
                if (cmd.Connection.State != ConnectionState.Open)
                    cmd.Connection.Open();

                // モバイル連携パラメータテーブル削除
                amivoice.DeleteXAmiVoiceInterface(model.RepTopData.rep_top_id, cmd, "rep");
            }

            // A redirect instead of a view, so the page reloads DetailsGrammar for the same report
            // and a browser refresh does not post the delete again.
            return RedirectToAction("DetailsGrammar", new { repTopId = model.RepTopData.rep_top_id });
        }

        /// <summary>
        /// 自動採番
        /// </summary>
        /// <param name="defTopId">定義親ID</param>
        /// <param name="repTopId">報告親ID</param>
        /// <returns>アクションリザルト</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateAutoNumber(int defTopId, int repTopId)
        {
            // Any exception in the numbering or thumbnail steps goes to the JSON error below, and
            // cm is disposed on every path.
            try
            {
                MvcApplication.logger.Debug("Start");
                // A request that is not Ajax skips all work but still gets the redirect to
                // DetailsTop.
                if (Request.IsAjaxRequest())
                {
                    string userId = Common.GetUserID(this.User.Identity.Name);
                    // The operator is built for this user and report. Its rights are checked
                    // first, giving RoleError, and then whether numbering may run, giving Error.
                    InputReportRepository.ManualNumberingOperator manualNumberingOperator = irr.GetInstanceOfManualNumberingOperator(userId, repTopId);

                    if (!manualNumberingOperator.HasRole)
                    {
                        return PartialView("RoleError");
                    }

                    if (!manualNumberingOperator.IsAllowedToExecuteNumbering)
                    {
                        return PartialView("Error");
                    }

                    // The thumbnail is refreshed only after UpdateData returns; if UpdateData
                    // throws, no thumbnail work is done.
                    manualNumberingOperator.UpdateData();

                    // The locale for PdfEditor is read from the Session.
                    string local = Common.getLocal(Session);
                    PdfEditor editor = new PdfEditor(this.cm, local, userId, defTopId, repTopId);

                    // Passes true to UpdateThumbnail.
                    editor.UpdateThumbnail(true);
                }


                MvcApplication.logger.Debug("END");

                // On success the answer is a redirect, for Ajax calls as well.
                return RedirectToAction("DetailsTop", new { repTopId = repTopId });
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", ex.Message);
                // An error answers with status 500 and a JSON body of the form {"error": message}.
                // The message is also added to ModelState.
                Response.StatusCode = (int)System.Net.HttpStatusCode.InternalServerError;
                return Json(new Dictionary<string, string> { { "error", ex.Message } });
            }
            finally
            {
                // cm is disposed even after a role error or an early return, so it cannot be used
                // again later in this request.
                if (cm != null) cm.Dispose();
            }
        }
        /// <summary>
        /// Googleドライブアップロードログ情報を取得
        /// </summary>
        /// <param name="repTopId">報告親ID</param>
        /// <returns>アクションリザルト</returns>
        public ActionResult LogGoogleDriveUpload(int repTopId)
        {
            try
            {
                // Opens the first view of the report's upload log. Access needs role_read or
                // role_update equal to "1", plus IsReferRep from a new GroupRoleManager.
                MvcApplication.logger.Debug("Start");
                using (DataTable reportRole = new ConMasUtility(this.cm).GetReportRole(repTopId, ConMasUtility.DefRepType.view
                                                                                     , Common.GetUserID(this.User.Identity.Name)))
                {
                    if (reportRole == null || reportRole.Rows.Count == 0
                            || (reportRole.Rows[0]["role_read"].ToString() != "1" && reportRole.Rows[0]["role_update"].ToString() != "1")
                            || new GroupRoleManager().IsReferRep == false)
                    {
                        return PartialView("RoleError");
                    }
                }

                // The model is built from nothing: a new PageIndexModel made from cm gives the
                // paging state that the log query uses.
                LogGoogleDriveUploadModel model = new LogGoogleDriveUploadModel();
                model.RepTopId = repTopId;
                model.PageData = new PageIndexModel(this.cm);
                model.LogUploadList = irr.GetLogGoogleDriveUploadList(repTopId, model.PageData);

                MvcApplication.logger.Debug("End");
                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                // Errors show the Error partial with the generic server message. The two other
                // upload-log pairs below answer with an empty partial instead.
                ModelState.AddModelError("", IRResources.IRResource.serverError);
                return PartialView("Error");
            }
        }
        /// <summary>
        /// Googleドライブアップロードログ情報を表示
        /// </summary>
        /// <param name="model">Googleドライブアップロードログ情報モデル</param>
        /// <returns>アクションリザルト</returns>
        [HttpPost]
        public ActionResult LogGoogleDriveUpload(LogGoogleDriveUploadModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");
                // Runs the same rights check as the GET action, on the report id posted in the
                // model.
                using (DataTable reportRole = new ConMasUtility(this.cm).GetReportRole(model.RepTopId, ConMasUtility.DefRepType.view
                                                                                     , Common.GetUserID(this.User.Identity.Name)))
                {
                    if (reportRole == null || reportRole.Rows.Count == 0
                            || (reportRole.Rows[0]["role_read"].ToString() != "1" && reportRole.Rows[0]["role_update"].ToString() != "1")
                            || new GroupRoleManager().IsReferRep == false)
                    {
                        return PartialView("RoleError");
                    }
                }

                // Any Act other than "PAGE", null included, sends the list back to page 0. For
                // example, Act "PAGE" with PageIndex 3 stays on 3, but any other Act resets the
                // index to 0.
                if (!new string[] { "PAGE" }.Contains(model.Act))
                {
                    model.PageData.PageIndex = 0;
                }
                // UpdatePage runs before the query, so the log list uses the paging state after
                // the reset above.
                model.PageData.UpdatePage(this.cm);
                model.LogUploadList = irr.GetLogGoogleDriveUploadList(model.RepTopId, model.PageData);

                MvcApplication.logger.Debug("End");
                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResources.IRResource.serverError);
                return PartialView("Error");
            }
        }

        /// <summary>
        /// BOXアップロードログ情報を取得
        /// </summary>
        /// <param name="repTopId">報告親ID</param>
        /// <returns>アクションリザルト</returns>
        public ActionResult LogBoxUpload(int repTopId)
        {
            try
            {
                MvcApplication.logger.Debug("Start");
                // Same rights rule as the other log actions: read or update set to "1", and
                // IsReferRep true.
                using (DataTable reportRole = new ConMasUtility(this.cm).GetReportRole(repTopId, ConMasUtility.DefRepType.view
                                                                                     , Common.GetUserID(this.User.Identity.Name)))
                {
                    if (reportRole == null || reportRole.Rows.Count == 0
                            || (reportRole.Rows[0]["role_read"].ToString() != "1" && reportRole.Rows[0]["role_update"].ToString() != "1")
                            || new GroupRoleManager().IsReferRep == false)
                    {
                        return PartialView("RoleError");
                    }
                }

                // A fresh model and page state for the first view of this log, filled from
                // GetLogBoxUploadList.
                LogBoxUploadModel model = new LogBoxUploadModel();
                model.RepTopId = repTopId;
                model.PageData = new PageIndexModel(this.cm);
                model.LogUploadList = irr.GetLogBoxUploadList(repTopId, model.PageData);

                MvcApplication.logger.Debug("End");
                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResources.IRResource.serverError);
                // On error the default partial view gets an EmptyResult object as its model,
                // rather than the Error view.
                return PartialView(new EmptyResult());
            }
        }
        /// <summary>
        /// BOXアップロードログ情報を表示
        /// </summary>
        /// <param name="model">BOXアップロードログ情報モデル</param>
        /// <returns>アクションリザルト</returns>
        [HttpPost]
        public ActionResult LogBoxUpload(LogBoxUploadModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");
                using (DataTable reportRole = new ConMasUtility(this.cm).GetReportRole(model.RepTopId
                                                            , ConMasUtility.DefRepType.view , Common.GetUserID(this.User.Identity.Name)))
                {
                    if (reportRole == null || reportRole.Rows.Count == 0
                            || (reportRole.Rows[0]["role_read"].ToString() != "1" && reportRole.Rows[0]["role_update"].ToString() != "1")
                            || new GroupRoleManager().IsReferRep == false)
                    {
                        return PartialView("RoleError");
                    }
                }

                // As in the other POST log actions, only "PAGE" keeps the posted page index, and
                // any other Act starts again at page 0.
                if (!new string[] { "PAGE" }.Contains(model.Act))
                {
                    model.PageData.PageIndex = 0;
                }
                // Paging is updated before the list is read.
                model.PageData.UpdatePage(this.cm);
                model.LogUploadList = irr.GetLogBoxUploadList(model.RepTopId, model.PageData);

                MvcApplication.logger.Debug("End");
                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResources.IRResource.serverError);
                // The error path answers in the same way as the GET action of this pair.
                return PartialView(new EmptyResult());
            }
        }


        /// <summary>
        /// BIM360アップロードログ情報を取得
        /// </summary>
        /// <param name="repTopId">報告親ID</param>
        /// <returns>アクションリザルト</returns>
        public ActionResult LogBim360Upload(int repTopId)
        {
            try
            {
                MvcApplication.logger.Debug("Start");
                // Rights check for the third log pair, the same rule as the two pairs above.
                using (DataTable reportRole = new ConMasUtility(this.cm).GetReportRole(repTopId, ConMasUtility.DefRepType.view
                                                                                     , Common.GetUserID(this.User.Identity.Name)))
                {
                    if (reportRole == null || reportRole.Rows.Count == 0
                            || (reportRole.Rows[0]["role_read"].ToString() != "1" && reportRole.Rows[0]["role_update"].ToString() != "1")
                            || new GroupRoleManager().IsReferRep == false)
                    {
                        return PartialView("RoleError");
                    }
                }

                // The first view gets a new page model made from cm before the list query.
                LogBim360UploadModel model = new LogBim360UploadModel();
                model.RepTopId = repTopId;
                model.PageData = new PageIndexModel(this.cm);
                model.LogUploadList = irr.GetLogBim360UploadList(repTopId, model.PageData);

                MvcApplication.logger.Debug("End");
                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResources.IRResource.serverError);
                // On error an EmptyResult object is passed as the model of the default partial.
                return PartialView(new EmptyResult());
            }
        }

        /// <summary>
        /// BIM360アップロードログ情報を表示
        /// </summary>
        /// <param name="model">Bim360アップロードログ情報モデル</param>
        /// <returns>アクションリザルト</returns>
        [HttpPost]
        public ActionResult LogBim360Upload(LogBim360UploadModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");
                using (DataTable reportRole = new ConMasUtility(this.cm).GetReportRole(model.RepTopId, ConMasUtility.DefRepType.view
                                                                                     , Common.GetUserID(this.User.Identity.Name)))
                {
                    if (reportRole == null || reportRole.Rows.Count == 0
                            || (reportRole.Rows[0]["role_read"].ToString() != "1" && reportRole.Rows[0]["role_update"].ToString() != "1")
                            || new GroupRoleManager().IsReferRep == false)
                    {
                        return PartialView("RoleError");
                    }
                }

                // Any Act that is not "PAGE" resets the list to its first page before the query.
                if (!new string[] { "PAGE" }.Contains(model.Act))
                {
                    model.PageData.PageIndex = 0;
                }
                model.PageData.UpdatePage(this.cm);
                model.LogUploadList = irr.GetLogBim360UploadList(model.RepTopId, model.PageData);

                MvcApplication.logger.Debug("End");
                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResources.IRResource.serverError);
                // The error answer matches this pair's GET action.
                return PartialView(new EmptyResult());
            }
        }
        /// <summary>
        /// 所見情報画面取得
        /// </summary>
        /// <param name="repTopId">報告親ID</param>
        /// <param name="fdSheetNo">所見シート番号</param>
        /// <returns>アクションリザルト</returns>
        [UnLockFilter]
        public ActionResult DetailsFdSheet(int repTopId, int fdSheetNo)
        {
            // Calls that are not Ajax get an empty response without any rights check or data
            // access.
            if (Request.IsAjaxRequest())
            {
                //安全対策 ViewModel起因のSQLインジェクション 始
                //先にコンストラクタが動作するので、repTopId 保存の後、調査する場合用のRow取得を試み、ロール確認を行う。
                //ViewModelはロール確認の後で操作する。
                InputReportFdSheetModel model = new InputReportFdSheetModel();
                try
                {
                    // cm is disposed in finally on every Ajax path, so later work in this request
                    // cannot use it.
                    MvcApplication.logger.Debug("Start");
                    using (DataTable reportRole = new ConMasUtility(this.cm).GetReportRole(repTopId, ConMasUtility.DefRepType.view
                                                                                         , Common.GetUserID(this.User.Identity.Name)))
                    {
                        // The model's RoleManager is checked, and the report ids are put on the
                        // model only after the check passes.
                        if (reportRole == null || reportRole.Rows.Count == 0
                                || (reportRole.Rows[0]["role_read"].ToString() != "1" && reportRole.Rows[0]["role_update"].ToString() != "1")
                                || model.RoleManager.IsReferRep == false)
                        {
                            return PartialView("RoleError");
                        }
                    }

                    model.RepTopId = repTopId;
                    model.FdSheetNo = fdSheetNo;
                    // 所見シートIRファイル取得
                    RepFdSheet repFdSheet = RepFdSheetManager.Select(this.cm, repTopId, fdSheetNo, new string[] { RepFdSheetManager.FieldName.IrfdFile });
                    // When no finding sheet exists, the partial view still renders, with the model
                    // lists left as the constructor made them.
                    if (repFdSheet != null)
                    {
                        // Entries in JPEG or PNG format go to the image list and text entries go
                        // to the text list; any other format is left out. Where is deferred, so
                        // each filter runs when the view enumerates it.
                        IEnumerable<IrfdData> lstIrfdData = IrfdManager.GetIrfdDataList(repFdSheet.IrfdFile);
                        // 所見画像ファイルIRファイルを格納
                        model.IrfdImageList = lstIrfdData.Where(data => data.Format == IrfdManager.FORMAT_JPEG || data.Format == IrfdManager.FORMAT_PNG);
                        // 所見情報ファイルIRファイルを格納
                        model.IrfdTextList = lstIrfdData.Where(data => data.Format == IrfdManager.FORMAT_TEXT);
                    }
                    // 安全対策 ViewModel起因のSQLインジェクション 終
                    return PartialView(model);
                }
                catch (Exception ex)
                {
                    MvcApplication.logger.Error(Request.UserHostName, ex);
                    ModelState.AddModelError("", IRResources.IRResource.serverError);
                    // On error the view gets the model as far as it was filled, with the server
                    // error added to ModelState.
                    return PartialView(model);
                }
                finally
                {
                    if (cm != null)
                        cm.Dispose();
                }
            }
            return new EmptyResult();
        }

        /// <summary>
        /// 所見情報画像情報取得
        /// </summary>
        public ActionResult GetIrfdImage(int repTopId, int fdSheetNo, int pageNumber, string format, string name, bool isResize = false)
        {
            // Sends one image from a finding sheet as a file, after checking the same read or
            // update rights as DetailsFdSheet.
            try
            {
                //安全対策6 不正なパラメータでダウンロードされる脆弱性 始
                using (DataTable reportRole = new ConMasUtility(this.cm).GetReportRole(repTopId, ConMasUtility.DefRepType.view
                                                                             , Common.GetUserID(this.User.Identity.Name)))
                {
                    if (reportRole == null || reportRole.Rows.Count == 0
                            || (reportRole.Rows[0]["role_read"].ToString() != "1" && reportRole.Rows[0]["role_update"].ToString() != "1")
                            || new InputReportFdSheetModel().RoleManager.IsReferRep == false)
                    {
                        return PartialView("RoleError");
                    }
                }
                //安全対策6 不正なパラメータでダウンロードされる脆弱性 終

                RepFdSheet repFdSheet = RepFdSheetManager.Select(cm, repTopId, fdSheetNo, new string[] { RepFdSheetManager.FieldName.IrfdFile });
                // Returning null from an MVC action produces an empty response when no finding
                // sheet exists.
                if (repFdSheet == null)
                    return null;
                // 所見画像ファイルIRファイル
                IrfdData data = IrfdManager.GetIrfdDataList(repFdSheet.IrfdFile, new string[] { format }).FirstOrDefault(d => d.PageNumber == pageNumber && d.Name == name);
                // For example, name "photo1" with format "png" gives the download name
                // "photo1.png".
                string fileName = string.Format("{0}.{1}", data.Name, format);
                var result = data.ByteData;
                if (isResize)
                {
                    // With isResize set, the image bytes are passed to ResizeImage with a 200 by
                    // 150 rectangle at the origin.
                    result = ConMasUtility.ResizeImage(new Rectangle(0, 0, 200, 150), result);
                }
                // The response content type is the plain value "image".
                return File(result, "image", fileName);
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, and the request then gets an empty response.
                MvcApplication.logger.Error(Request.UserHostName, ex);
            }
            return new EmptyResult();
        }

        /// <summary>
        /// 本人情報確認情報取得
        /// </summary>
        /// <returns>
        /// 情報確認必要かどうか、認証トークン
        /// </returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult GetIdentificationRequired(string repTopIds)
        {
            try
            {
                if (Request.IsAjaxRequest())
                {
                    // repTopIds is a comma-separated list. For example, "10,12" becomes
                    // ["10","12"]. No spaces are trimmed, so "10, 12" gives " 12".
                    bool isRequiredIdentification = irr.IsRequiredIdentification(repTopIds.Split(',').ToList<string>());

                    string authenticationToken = string.Empty;

                    // A token is made only when identification is not required. Otherwise the
                    // token is empty and the client has to go through Identification.
                    if (!isRequiredIdentification)
                    {
                        authenticationToken = DirectApiManager.GenerateDirectAuthorizationToken();

                        // The token is kept in Session under the same key that Identification
                        // writes.
                        Session["ApproveIdentificationToken"] = authenticationToken;
                    }

                    // The report ids are stored whether or not identification is required.
                    Session["ApproveRepTopIds"] = repTopIds;

                    return Json(new { isRequiredIdentification = isRequiredIdentification, authenticationToken = authenticationToken });
                }

                // Calls that are not Ajax get status 500 with an empty body.
                Response.StatusCode = (int)System.Net.HttpStatusCode.InternalServerError;
                return new EmptyResult();
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                // Exceptions, such as a null repTopIds reaching Split, also give status 500 with
                // an empty body.
                Response.StatusCode = (int)System.Net.HttpStatusCode.InternalServerError;
                return new EmptyResult();
            }
        }

        /// <summary>
        /// 本人情報確認
        /// </summary>
        /// <returns>
        /// 確認結果、認証トークン
        /// </returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Identification(string identificationCode)
        {
            try
            {
                if (Request.IsAjaxRequest())
                {
                    // Starts as valid and is set to false when the code is empty or fails the
                    // check.
                    bool isValidIdentificationCode = true;

                    string authenticationToken = string.Empty;

                    if (!string.IsNullOrEmpty(identificationCode))
                    {
                        // The code is checked against the signed-in user's id through cm.
                        if (ConMasUtility.IsValidIdentificationCode(this.cm, Common.GetUserID(this.User.Identity.Name), identificationCode))
                        {
                            authenticationToken = DirectApiManager.GenerateDirectAuthorizationToken();

                            // Uses the same Session key as GetIdentificationRequired, so later
                            // steps read one token whichever path made it.
                            Session["ApproveIdentificationToken"] = authenticationToken;
                        }
                        else
                        {
                            // A rejected code produces no new token and leaves any token already
                            // in Session as it was.
                            isValidIdentificationCode = false;
                        }
                    }
                    else
                    {
                        isValidIdentificationCode = false;
                    }

                    // The client gets the check result and the token, which is empty unless the
                    // code passed.
                    return Json(new { isValidIdentificationCode = isValidIdentificationCode, authenticationToken = authenticationToken });
                }

                // Calls that are not Ajax get status 500 with an empty body.
                Response.StatusCode = (int)System.Net.HttpStatusCode.InternalServerError;
                return new EmptyResult();
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                // Errors are logged and answered with status 500 and no body.
                Response.StatusCode = (int)System.Net.HttpStatusCode.InternalServerError;
                return new EmptyResult();
            }
        }
    }
}
