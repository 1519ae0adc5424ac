/*
 * Serves the report-input screens' side actions: editing cluster webhook settings, streaming
 * stored binaries (sheet thumbnails, stamp and sign images, recordings, layer drawings, history
 * images, PDFs), listing and exporting cluster change history, and viewing or editing labels and
 * roles. Most actions follow the same pattern: optionally require an AJAX request, check the
 * current user's rights on the report, read or write through the irr field, then dispose the cm
 * field in a finally block. Rights come from two sources that must both pass: the first row of the
 * table from ConMasUtility.GetReportRole, whose role_read and role_update columns must hold "1",
 * and a GroupRoleManager flag. Failures are logged with the caller's host name and turned into a
 * RoleError partial, an empty result, a null result or a model error, never a thrown exception.
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard;
using Wellarix.Standard.Auth;
using Wellarix.Standard.Db;
using ConMasManager.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Web.Mvc;

namespace ConMasManager.Controllers
{
    public partial class InputReportController : Controller
    {
        /// <summary>
        /// Handles one AJAX POST whose WebhookFilter.Mode picks the step: EDIT opens the edit
        /// partial, CANCEL goes back to the read-only partial, REGIST validates and saves, and any
        /// other mode yields an empty result after the rights check.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditClusterWebhook(rep_cluster model)
        {
            // Non-AJAX posts skip the rights check and all data access and fall through to the
            // empty result at the end.
            if (Request.IsAjaxRequest())
            {
                try
                {
                    MvcApplication.logger.Debug("Start");
                    // The utility works on the controller's cm field, which the finally block
                    // below disposes once this request is done with it.
                    ConMasUtility cmu = new ConMasUtility(this.cm);
                    // The role table is queried for this report as an input report and for the
                    // signed-in user; the using block frees it before any webhook data is touched.
                    using (DataTable tmpTable = cmu.GetReportRole(
                        model.rep_top_id, ConMasUtility.DefRepType.Input,
                        Common.GetUserID(User.Identity.Name)))
                    {
                        // No row means the user has no role on this report at all, so every mode
                        // is refused.
                        if (tmpTable == null || tmpTable.Rows.Count == 0)
                            return PartialView("RoleError");

                        // ロールマネージャを取得
                        GroupRoleManager roleManager = new GroupRoleManager();
                        // EDIT and REGIST lead to changes, so they need role_update equal to "1"
                        // and the update-manager flag; CANCEL and unknown modes take the read
                        // branch below.
                        if (model.WebhookFilter.Mode == "EDIT" || model.WebhookFilter.Mode == "REGIST")
                        {
                            // 更新権限があるかどうかを判定
                            if (tmpTable.Rows[0]["role_update"].ToString() != "1" || !roleManager.role_rep_update_manager)
                                return PartialView("RoleError");
                        }
                        else
                        {
                            // Reading is allowed when either column is "1"; for example role_read
                            // "0" with role_update "1" passes, while "0" and "0" is refused, and
                            // IsReferRep must also be true in every case.
                            if ((tmpTable.Rows[0]["role_read"].ToString() != "1" && tmpTable.Rows[0]["role_update"].ToString() != "1")
                                || !roleManager.IsReferRep)
                                return PartialView("RoleError");
                        }
                    }

                    // Modes are compared as exact, case-sensitive strings, so "edit" in lower case
                    // reaches the empty result.
                    if (model.WebhookFilter.Mode == "EDIT")
                    {
                        // 編集
                        this.irr.SetWebhookFilter(model);
                        // The filter is applied first so that the cluster webhook info is built
                        // against it; this call passes true, as CANCEL and the validation
                        // redisplay do.
                        this.irr.setClustersWebhookInfo(model, true);
                        // The edit partial is rendered with the same model instance, now filled by
                        // the two calls above.
                        return PartialView("EditClusterWebhook_PartialEdit", model);
                    }
                    else if (model.WebhookFilter.Mode == "CANCEL")
                    {
                        // 取消
                        this.irr.SetWebhookFilter(model);
                        // Cancelling reloads the same data as EDIT but renders the read-only
                        // partial, so nothing posted is saved.
                        this.irr.setClustersWebhookInfo(model, true);
                        return PartialView("EditClusterWebhook_Partial", model);
                    }
                    else if (model.WebhookFilter.Mode == "REGIST")
                    {
                        // バリデーションチェック
                        List<Dictionary<string, string>> validMsgs =
                                this.irr.ValidClusterWebhook(model);
                        // Each message dictionary must hold "key" and "message" entries; a missing
                        // entry throws and is handled by the catch block below.
                        if (validMsgs != null && validMsgs.Count() > 0)
                        {
                            // Adding errors under each message's key lets the edit partial show
                            // every message beside its own field.
                            foreach (Dictionary<string, string> msg in validMsgs)
                                ModelState.AddModelError(msg["key"], msg["message"]);
                            // 再表示
                            this.irr.setClustersWebhookInfo(model, true);
                            // Only the failed-validation path reloads info before the filter; the
                            // model keeps the posted values and is shown again in the edit
                            // partial.
                            this.irr.SetWebhookFilter(model);
                            return PartialView("EditClusterWebhook_PartialEdit", model);
                        }

                        // 登録
                        this.irr.SaveClusterWebhook(model, Common.GetUserID(User.Identity.Name));
                        this.irr.SetWebhookFilter(model);
                        // After the save the info is reloaded with false, as in the catch block,
                        // before the read-only partial is returned.
                        this.irr.setClustersWebhookInfo(model, false);
                        return PartialView("EditClusterWebhook_Partial", model);
                    }

                    // Reached only by a mode other than the three handled above, after the
                    // read-rights check has passed.
                    return new EmptyResult();
                }
                catch (Exception ex)
                {
                    // Any failure, including one from saving, is logged and its message added as a
                    // model-level error (empty key) so the read-only partial can display it.
                    MvcApplication.logger.Error(Request.UserHostName, ex);
                    ModelState.AddModelError("", ex.Message);
                    // The catch block reloads the model itself, so an exception thrown here leaves
                    // the method without a view.
                    irr.setClustersWebhookInfo(model, false);
                    this.irr.SetWebhookFilter(model);
                    return PartialView("EditClusterWebhook_Partial", model);
                }
                finally
                {
                    // Runs on every exit from the try block, including the RoleError and early
                    // partial returns, so cm is released on each AJAX path.
                    if (this.cm != null)
                        this.cm.Dispose();
                }
            }

            // Only non-AJAX requests reach this line; they do not touch cm.
            return new EmptyResult();
        }

        /// <summary>
        /// ダイレクトチャット編集用のモデルを作成する。
        /// </summary>
        /// <param name="model"></param>
        /// <param name="repTopId"></param>
        /// <param name="pageIndex"></param>
        private void MakeEditClusterDirectChatModel(
            ref InputReportEditClusterDirectChatModel model, int repTopId, int pageIndex)
        {
            // Builds the model for one page of the direct-chat editor, where the page size of 1
            // makes each page exactly one sheet of the report.
            try
            {
                // ページングコントロール
                model.rep_sheets = new PaginatedList<rep_sheet>(
                    irr.FindSheet(repTopId, -1)
                    .AsQueryable(), pageIndex, 1);
                // With one sheet per page, element 0 is the sheet for pageIndex; an empty page
                // makes this index throw, which goes to the caller.
                int repSheetNo = model.rep_sheets[0].rep_sheet_no;

                // cluster情報の再取得
                model.rep_clusters = irr.FindClusterDisplay(
                    model.rep_sheets[0].rep_sheet_id
                    , Common.GetUserID(User.Identity.Name), Common.getLocal(Session));

                // The loaded clusters are stamped with the report id and the sheet number so that
                // later steps and the view can address them without the sheet object.
                model.rep_clusters.ForEach(c =>
                {
                    c.rep_top_id = repTopId;
                    c.rep_sheet_no = repSheetNo;
                });

                // Direct-chat details are filled in only after the ids above are set on every
                // cluster.
                irr.setClustersDirectInfo(model.rep_clusters);

            }
            catch (Exception ex)
            {
                // Nothing is logged here; the caller decides how to report the failure.
                throw ex;
            }
        }

        /// <summary>
        /// Same paging and cluster loading as MakeEditClusterDirectChatModel, differing only in the
        /// last step, which fills webhook details on the clusters instead of direct-chat details.
        /// </summary>
        private void MakeEditClusterWebhookModel(
            ref InputReportEditClusterDirectChatModel model, int repTopId, int pageIndex)
        {
            try
            {
                // ページングコントロール
                model.rep_sheets = new PaginatedList<rep_sheet>(
                    irr.FindSheet(repTopId, -1)
                    .AsQueryable(), pageIndex, 1);
                // Element 0 is the single sheet of the requested page; an empty result throws to
                // the caller.
                int repSheetNo = model.rep_sheets[0].rep_sheet_no;

                // cluster情報の再取得
                model.rep_clusters = irr.FindClusterDisplay(
                    model.rep_sheets[0].rep_sheet_id
                    , Common.GetUserID(User.Identity.Name), Common.getLocal(Session));

                // The ids must be set before setClustersWebhookInfo runs, because it receives only
                // the cluster list.
                model.rep_clusters.ForEach(c =>
                {
                    c.rep_top_id = repTopId;
                    c.rep_sheet_no = repSheetNo;
                });

                // Webhook details are added to the clusters already stored on the model.
                irr.setClustersWebhookInfo(model.rep_clusters);

            }
            catch (Exception ex)
            {
                // The exception goes back to the caller without being logged here.
                throw ex;
            }
        }

        /// <summary>
        /// サムネイル
        /// </summary>
        /// <returns></returns>
        public ActionResult GetThumbnail(int repTopId, int repSheetId)
        {
            // Returns the stored input image of one sheet, only to users with read or update
            // rights on the report.
            try
            {
                MvcApplication.logger.Debug("Start");
                using (DataTable tmpTable = new ConMasUtility(this.cm).GetReportRole(repTopId, ConMasUtility.DefRepType.Input, Common.GetUserID(User.Identity.Name)))
                {
                    // Refusal returns null rather than a RoleError view, which MVC sends as an
                    // empty response, so a thumbnail image tag just shows nothing.
                    if (tmpTable == null || tmpTable.Rows.Count == 0 ||
                        (tmpTable.Rows[0]["role_read"].ToString() != "1" && tmpTable.Rows[0]["role_update"].ToString() != "1")
                        || !new GroupRoleManager().IsReferRep
                    )
                        return null;
                }
                // First() throws when no sheet matches; the catch block logs it and returns null.
                byte[] image = irr.FindSheet(repTopId, repSheetId).First().input_image_file;
                // Served inline with no download name, because isDownload is left false.
                return ImageView(image);

            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                return null;
            }
            finally
            {
                if (this.cm != null)
                    this.cm.Dispose();
            }
        }

        /// <summary>
        /// スタンプ画像を表示する。
        /// </summary>
        /// <returns></returns>
        public ActionResult GetInputValueImage(int repSheetId, int clusterId, bool signFlg = false, bool inputValueFlg = false, bool isResize = false)
        {
            // Serves either the approval sign of a cluster or its stored image, depending on
            // signFlg.
            try
            {
                MvcApplication.logger.Debug("Start");
                // The sign path uses the FindCluster overload that also takes the user and locale,
                // because approval_sign is read from that result.
                if (signFlg)
                {
                    string image = irr.FindCluster(repSheetId, Common.GetUserID(User.Identity.Name), Common.getLocal(Session), clusterId, false, false, false).First().approval_sign;
                    // A null or empty sign means no picture, so null is returned instead of an
                    // empty file.
                    if (string.IsNullOrEmpty(image))
                    {
                        return null;
                    }
                    else
                    {
                        // approval_sign is stored as Base64 text and decoded to bytes here;
                        // invalid Base64 throws and ends in the catch block.
                        return ImageView(Convert.FromBase64String(image));
                    }

                }
                else
                {
                    byte[] image = irr.FindCluster(repSheetId, clusterId).First().image_file;
                    // Resized images are served inline; full-size ones are served as a download
                    // named image.png.
                    if (isResize)
                    {
                        // Scales the image into a 200 by 150 rectangle for preview use.
                        image = ConMasUtility.ResizeImage(new Rectangle(0, 0, 200, 150), image);
                        return ImageView(image);
                    }
                    return ImageView(image, true);
                }
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                return null;
            }
            finally
            {
                if (this.cm != null)
                    this.cm.Dispose();
            }
        }

        /// <summary>
        /// 録音音声を表示する。
        /// </summary>
        /// <returns></returns>
        public ActionResult GetRecordingValue(int repSheetId, int clusterId)
        {
            // Streams a cluster's recorded audio with a content type and file suffix taken from
            // its stored extension.
            try
            {
                MvcApplication.logger.Debug("RecordingFileGetting");
                rep_cluster cluster = this.irr.FindCluster(repSheetId, clusterId).First();
                // The download is named recording plus the suffix derived from
                // RecordingFileExtension; a missing cluster makes First() throw and yields null.
                return File(cluster.RecordingFile, ConMasUtility.GetAudioContentType(cluster.RecordingFileExtension), string.Format("recording.{0}", ConMasUtility.GetAudioSuffix(cluster.RecordingFileExtension)));
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                return null;
            }
            finally
            {
                if (this.cm != null)
                    this.cm.Dispose();
            }
        }

        /// <summary>
        /// レイヤー画像を表示する。
        /// </summary>
        /// <returns></returns>
        public ActionResult GetLayerDraw(int repSheetId, int layerId, int imageNo, string type, bool isResize = false)
        {
            // Serves one drawing image chosen by sheet, layer, image number and type, as an inline
            // preview when isResize is set or as a download otherwise.
            try
            {
                MvcApplication.logger.Debug("Start");
                // Whatever bytes GetDrawImage returns are passed on to ImageView or the resizer as
                // they are.
                byte[] image = this.irr.GetDrawImage(repSheetId, layerId, imageNo, type);
                if (isResize)
                {
                    // Uses the same 200 by 150 preview size as the cluster images.
                    image = ConMasUtility.ResizeImage(new Rectangle(0, 0, 200, 150), image);
                    return ImageView(image);
                }
                return ImageView(image, true);

            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                return null;
            }
            finally
            {
                if (this.cm != null)
                    this.cm.Dispose();
            }

        }


        /// <summary>
        /// 履歴画像を表示する。
        /// </summary>
        /// <returns></returns>
        public ActionResult GetHistoryImage(string historyId, string imageType, bool isResize = false)
        {
            // Serves an item from a cluster's change history, which can be an image or, for
            // imageType "2", an audio recording.
            try
            {
                MvcApplication.logger.Debug("Start");
                byte[] image = null;
                string recordingFileExtension;
                // The out parameter carries the recording's extension and is read only on the
                // audio path.
                image = ConMasUtility.GetClusterHistoryImage(this.cm, historyId, imageType, out recordingFileExtension);
                // The resize check comes before the type check, so isResize takes precedence over
                // imageType.
                if (isResize)
                {
                    image = ConMasUtility.ResizeImage(new Rectangle(0, 0, 200, 150), image);
                    return ImageView(image);
                }
                else
                {
                    if (imageType == "2")
                    {
                        // Audio is downloaded as "audio." plus the suffix derived from the
                        // extension, with a matching audio content type.
                        return File(image, ConMasUtility.GetAudioContentType(recordingFileExtension), string.Format("audio.{0}", ConMasUtility.GetAudioSuffix(recordingFileExtension)));
                    }
                    else
                    {
                        return ImageView(image, true);
                    }
                }

            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                return null;
            }
            finally
            {
                if (this.cm != null)
                    this.cm.Dispose();
            }
        }

        /// <summary>
        /// 画像表示処理
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        private ActionResult ImageView(byte[] image, bool isDownload = false)
        {
            // Wraps bytes in a file result with the content type "image"; with isDownload a
            // download name is added, otherwise the browser is free to show it inline.
            try
            {
                if (isDownload)
                {
                    // Passing a file name makes MVC send it as an attachment named image.png.
                    return File(image, "image", "image.png");
                }
                else
                {
                    return File(image, "image");
                }
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                return null;
            }
            finally
            {
                // This helper also disposes cm, so every action that returns through it has
                // released cm before its own finally runs.
                this.cm?.Dispose();
            }
        }

        /// <summary>
        /// 画像表示処理
        /// </summary>
        /// <param name="imageString"></param>
        /// <returns></returns>
        private ActionResult GetImage2(string imageString)
        {
            // Decodes a Base64 string and serves it as a JPEG image.
            try
            {
                MvcApplication.logger.Debug("Start");
                // A null or empty string yields null, and invalid Base64 throws a FormatException
                // that the catch block turns into null.
                if (!String.IsNullOrEmpty(imageString))
                {
                    byte[] image = Convert.FromBase64String(imageString);
                    return File(image, "image/jpeg");
                }
                return null;
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                return null;
            }
            finally
            {
                if (this.cm != null)
                    this.cm.Dispose();
            }
        }

        /// <summary>
        /// PDFを出力する。
        /// </summary>
        public FileResult GetPdf(int defTopId, int repTopId, int sheetNo = -1, bool isClusterLine = false, bool isLayer = false, int clusterId = -1, bool isInitJudgeDisplay = false, bool isForciblyFontSize = false)
        {
            // Held outside the try block so the finally block can dispose the editor whether
            // generation succeeds or fails.
            PdfEditor pe = null;
            try
            {
                // This constructor takes both the definition id and the report id along with the
                // session locale and the user id.
                pe = new PdfEditor(
                    this.cm, Common.getLocal(Session), Common.GetUserID(User.Identity.Name),
                    defTopId, repTopId);
                pe.IsClusterLine = isClusterLine;
                // ClusterId is reset and set only for clusterId above -1, so the default -1 means
                // no single cluster while 0 or more selects that cluster.
                pe.ClusterId = null;
                pe.IsInitJudgeDisplay = isInitJudgeDisplay;
                pe.IsForciblyFontSize = isForciblyFontSize;
                if (clusterId > -1)
                    pe.ClusterId = clusterId;

                // The current thread's culture is switched to the session locale before any PDF
                // content is made, so culture-dependent formatting during generation follows it.
                System.Threading.Thread.CurrentThread.CurrentCulture =
                    System.Globalization.CultureInfo.CreateSpecificCulture(Common.getLocal(Session));
                // Layer output, when asked for, is the list holding only the value 1.
                if (isLayer) pe.Layer = new List<int>() { 1 };
                // A sheetNo of 0 or more renders that one sheet into memory; the default -1
                // renders the whole report.
                if (sheetNo > -1)
                {
                    byte[] pdf = pe.EditPdfSheet(sheetNo);
                    return File(pdf, "application/pdf");
                }
                else
                {
                    // The full report is written through the editor, whose temp file path is then
                    // handed to File, so the response streams from disk.
                    pe.EditPdfFull(false);
                    var tempfi = pe.GetTempFilePath();
                    return File(tempfi, "application/pdf");
                }
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                return null;
            }
            finally
            {
                pe?.Dispose();
                cm?.Dispose();
            }
        }

        /// <summary>
        /// Produces the whole report as one PDF through the constructor that takes the report id
        /// first and needs no definition id; only the cluster-line option can be set.
        /// </summary>
        public FileResult GetPdf2(int repTopId, bool isClusterLine = false)
        {
            PdfEditor pe = null;
            try
            {
                pe = new PdfEditor(repTopId, this.cm, Common.getLocal(Session), Common.GetUserID(User.Identity.Name));
                pe.IsClusterLine = isClusterLine;
                pe.EditPdfFull(false);
                // Served from the editor's temp file path, like the full-report branch of GetPdf.
                return File(pe.GetTempFilePath(), "application/pdf");

            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                return null;
            }
            finally
            {
                pe?.Dispose();
                cm?.Dispose();
            }
        }

        /// <summary>
        /// FDシートのPDF取得処理
        /// </summary>
        /// <param name="repTopId"></param>
        /// <param name="fdSheetNo"></param>
        /// <returns></returns>
        public FileResult GetFdPdf(int repTopId, int fdSheetNo)
        {
            try
            {
                // Only the PdfFile field is requested, so the record's other fields are not
                // loaded.
                RepFdSheet fdSheet = RepFdSheetManager.Select(this.cm, repTopId, fdSheetNo, new string[] { RepFdSheetManager.FieldName.PdfFile });
                // No stored record for this report and FD sheet number gives null instead of an
                // error.
                if (fdSheet != null)
                {
                    return File(fdSheet.PdfFile, "application/pdf");
                }
                else
                {
                    return null;
                }

            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                return null;
            }
            finally
            {
                if (this.cm != null)
                    this.cm.Dispose();
            }
        }

        /// <summary>
        /// 履歴一覧の画面情報を取得
        /// </summary>
        /// <returns></returns>
        public ActionResult DetailsClusterHistory(int repTopId, int pageIndex, int clusterId, bool isLayer = false, bool isInitJudgeDisplay = false)
        {
            try
            {
                // Builds the history partial for one cluster on the sheet at pageIndex, again
                // using one sheet per page.
                InputReportEditSheetModel model = new InputReportEditSheetModel();
                // ページングコントロール
                model.rep_sheets = new PaginatedList<rep_sheet>(
                    irr.FindSheet(repTopId, -1, true, true)
                    .AsQueryable(), pageIndex, 1);
                model.repTop = this.irr.FindTop(repTopId, Common.GetUserID(User.Identity.Name), Common.getLocal(Session), false);
                // The history is looked up by the id of the single sheet on the current page and
                // by the given cluster id.
                model.rep_clusters = irr.GetClusterHistory(model.rep_sheets[0].rep_sheet_id, clusterId);
                model.IsLayer = isLayer;
                model.IsInitJudgeDisplay = isInitJudgeDisplay;
                // Failures give an empty result after logging, so the caller gets no partial at
                // all.
                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                return new EmptyResult();
            }
            finally
            {
                if (this.cm != null)
                    this.cm.Dispose();
            }
        }

        /// <summary>
        /// 履歴一覧の画面情報を取得
        /// </summary>
        /// <returns></returns>
        public ActionResult DetailsClusterHistoryTop(int repTopId)
        {
            try
            {
                // The locale is read once and reused for both lookups below.
                string locale = Common.getLocal(Session);
                InputReportEditTopModel model = new InputReportEditTopModel();
                model.rep_top = this.irr.FindTop(repTopId, Common.GetUserID(User.Identity.Name), locale, false);
                // The definition is found through the def_top_id of the report just loaded, so the
                // report lookup must succeed first.
                model.def_top = this.irr.FindDefTop(model.rep_top.def_top_id, Common.GetUserID(User.Identity.Name), locale);

                // A fresh paging state, built on cm, is used for the first display of the list.
                model.PageData = new PageIndexModel(this.cm);
                // Only the column names listed here are set as sortable for this history list.
                model.PageData.SetSpecificSortableColumns(new string[]{
                        "SYS_UPDATE_TIME"
                        ,"SYS_UPDATE_USER"
                        , "REP_SHEET_NO"
                        , "REP_SHEET_NAME"
                        , "CLUSTER_ID"
                        , "CLUSTER_NAME"
                        , "INPUT_VALUE"
                        , "EDIT_TIME"
                        , "EDIT_USER"
                        , "GPS"
                        , "COMMENT_VALUE"
                        , "CHANGE_REASON"
                    });
                // Without a chosen sort, the list shows in ascending order.
                model.PageData.DefaultSortDirection = "ASC";

                // The history for the whole report is loaded using the paging and sort state
                // above.
                model.ClusterHistoryList = this.irr.GetClusterHistory(model.rep_top.rep_top_id, model.PageData);
                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                return new EmptyResult();
            }
            finally
            {
                if (this.cm != null)
                    this.cm.Dispose();
            }
        }

        /// <summary>
        /// 変更履歴一覧の画面情報を取得
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public ActionResult DetailsClusterHistoryTop(InputReportEditTopModel model)
        {
            try
            {
                string locale = Common.getLocal(Session);
                // Only rep_top_id is taken from the posted report; the report and its definition
                // are reloaded, replacing any other posted values.
                model.rep_top = this.irr.FindTop(model.rep_top.rep_top_id, Common.GetUserID(User.Identity.Name), locale, false);
                model.def_top = this.irr.FindDefTop(model.rep_top.def_top_id, Common.GetUserID(User.Identity.Name), locale);

                // The posted paging state is updated with cm before the history query, so the page
                // and sort the user picked are applied.
                model.PageData.UpdatePage(this.cm);

                model.ClusterHistoryList = this.irr.GetClusterHistory(model.rep_top.rep_top_id, model.PageData);
                return PartialView(model);
            }
            catch
            {
                // On any failure the default partial is rendered with an EmptyResult object as its
                // model, and nothing is logged.
                return PartialView(new EmptyResult());
            }
            finally
            {
                if (this.cm != null)
                    this.cm.Dispose();
            }
        }

        /// <summary>
        /// 変更履歴取得
        /// </summary>
        /// <param name="repTopId">報告書ID</param>
        /// <param name="sortColumn">カラム名</param>
        /// <param name="sortDirection">昇順・降順区分</param>
        /// <returns></returns>
        public ActionResult GetClusterHistoryTopCsv(int repTopId, string sortColumn, string sortDirection)
        {
            // Exports the report's full change history as a CSV file, or a ZIP file when the
            // export method says so.
            try
            {
                InputReportEditTopModel model = new InputReportEditTopModel();
                // This lookup takes its locale from Common.GetLocale rather than from the session
                // as the other actions do.
                model.rep_top = irr.FindTop(repTopId, Common.GetUserID(User.Identity.Name), Common.GetLocale(), false);
                // The requested id is written back onto the loaded report before it is used for
                // the export below.
                model.rep_top.rep_top_id = repTopId;

                model.PageData = new PageIndexModel(this.cm);
                // Sorting is taken straight from the query string so the file matches the order
                // the list was showing.
                model.PageData.SortColumn = sortColumn;
                model.PageData.SortDirection = sortDirection;

                bool isZip = false;
                // The returned string is handed to File below as a file path, and isZip is set
                // through ref by the export call.
                string telBookString = irr.OutputClusterHistoryCsv(model.rep_top.rep_top_id, model.PageData, ref isZip);

                // The report name with forbidden characters replaced gets a "{0}" placeholder for
                // the suffix; a report named Daily becomes Daily.csv, or Daily.zip when zipped.
                string encodeFileName = ReportUtils.ReplaceProhibition(model.rep_top.rep_top_name) + ".{0}";
                string contentType = "text/csv";

                if (isZip)
                {
                    contentType = "application/zip";
                    encodeFileName = string.Format(encodeFileName, "zip");
                }
                else
                {
                    encodeFileName = string.Format(encodeFileName, "csv");
                }

                // The download name is escaped per RFC 3986 so non-ASCII report names can pass in
                // the response header.
                return File(telBookString, contentType, RFC3986Uri.EscapeDataString(encodeFileName));
            }
            catch
            {
                // Failures return the default partial with an EmptyResult model, with no log
                // entry.
                return PartialView(new EmptyResult());
            }
            finally
            {
                if (this.cm != null)
                    this.cm.Dispose();
            }
        }


        /// <summary>
        /// ラベル表示一覧
        /// </summary>
        /// <param name="repTopId"></param>
        /// <returns></returns>
        [UnLockFilter]
        public ActionResult DetailsLabel(int repTopId)
        {
            // Shows only the labels that are checked for this report, to AJAX callers with read or
            // update rights.
            if (Request.IsAjaxRequest())
            {
                InputReportEditLabelModel model = new InputReportEditLabelModel();
                // The rights check runs before the try block, so a refusal here returns before the
                // finally that disposes cm.
                using (DataTable tmpTable = new ConMasUtility(this.cm).GetReportRole(repTopId, ConMasUtility.DefRepType.Input, Common.GetUserID(User.Identity.Name)))
                {
                    if (tmpTable == null || tmpTable.Rows.Count == 0 ||
                        (tmpTable.Rows[0]["role_read"].ToString() != "1" && tmpTable.Rows[0]["role_update"].ToString() != "1")
                        || !model.RoleManager.IsReferRep
                    )
                        return PartialView("RoleError");
                }
                try
                {
                    MvcApplication.logger.Debug("Start");
                    model.rep_top_id = repTopId;
                    // Only labels whose Chk flag is true are kept for display.
                    model.labels = this.irr.FindLabel(repTopId).Where(q => q.Chk).ToList();
                    model.repTop = this.irr.FindTop(repTopId, Common.GetUserID(User.Identity.Name), Common.getLocal(Session), false);
                    return PartialView(model);

                }
                catch (Exception ex)
                {
                    MvcApplication.logger.Error(Request.UserHostName, ex);
                    // On failure a generic server-error message is shown with whatever parts of
                    // the model were filled before the error.
                    ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                    return PartialView(model);
                }
                finally
                {
                    if (this.cm != null)
                        this.cm.Dispose();
                }
            }

            return new EmptyResult();
        }

        /// <summary>
        /// ラベル編集画面
        /// </summary>
        /// <param name="repTopId"></param>
        /// <returns></returns>
        public ActionResult EditLabel(int repTopId)
        {
            // Opens the label editor for AJAX callers holding the update-manager flag.
            if (Request.IsAjaxRequest())
            {
                InputReportEditLabelModel model = new InputReportEditLabelModel();
                try
                {
                    MvcApplication.logger.Debug("Start");
                    // Access here is decided only by the model's role manager; the report role
                    // table is checked when the edit is posted.
                    if (!model.RoleManager.role_rep_update_manager)
                        return PartialView("RoleError");
                    model.rep_top_id = repTopId;
                    // All labels are loaded, without the Chk filter used by DetailsLabel.
                    model.labels = this.irr.FindLabel(repTopId);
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
                    if (this.cm != null)
                        this.cm.Dispose();
                }
            }

            return new EmptyResult();
        }

        /// <summary>
        /// ラベル編集完了処理
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditLabel(InputReportEditLabelModel model)
        {
            // Any non-empty isCanceled value cancels and returns to the label list, without
            // validation or a rights check.
            if (!String.IsNullOrEmpty(model.isCanceled))
            {
                // 中止の場合
                return RedirectToAction("DetailsLabel", new { repTopId = model.rep_top_id });
            }

            // An invalid model is shown again as posted, without saving or touching cm.
            if (ModelState.IsValid)
            {
                try
                {
                    MvcApplication.logger.Debug("Start");

                    using (DataTable tmpTable = new ConMasUtility(this.cm).GetReportRole(model.rep_top_id, ConMasUtility.DefRepType.Input, Common.GetUserID(User.Identity.Name)))
                    {
                        // Saving needs a role row with role_update "1" and the update-manager flag
                        // from a new GroupRoleManager.
                        if (tmpTable == null || tmpTable.Rows.Count == 0
                                || tmpTable.Rows[0]["role_update"].ToString() != "1"
                                || !new GroupRoleManager().role_rep_update_manager
                        )
                            return PartialView("RoleError");
                    }

                    // Labels are saved with the current user id before redirecting back to the
                    // label list.
                    this.irr.SaveLabel(model,
                        Common.GetUserID(User.Identity.Name));
                    ViewBag.Message = String.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.updateLabelMessage);
                    // Redirecting to DetailsLabel after the save keeps a refresh from posting the
                    // form again.
                    return RedirectToAction("DetailsLabel", new { repTopId = model.rep_top_id });
                }
                catch (Exception ex)
                {
                    MvcApplication.logger.Error(Request.UserHostName, ex);
                    // A failed save keeps the user on the editor with the posted labels and a
                    // not-updated message.
                    ModelState.AddModelError("", String.Format(
                        Wellarix.BrilaTra.Properties.IRResources.IRResource.notUpdateLabelMessage));
                    return PartialView(model);

                }
                finally
                {
                    if (this.cm != null)
                        this.cm.Dispose();
                }
            }

            return PartialView(model);
        }

        /// <summary>
        /// 権限表示
        /// </summary>
        /// <param name="repTopId"></param>
        /// <returns></returns>
        [UnLockFilter]
        public ActionResult DetailsRole(int repTopId)
        {
            // Shows the report's roles with the report and definition headers, to AJAX callers
            // with read or update rights.
            if (Request.IsAjaxRequest())
            {
                InputReportEditRoleModel model = new InputReportEditRoleModel();

                // As in DetailsLabel, a refusal returns before the try block and its finally.
                using (DataTable tmpTable = new ConMasUtility(this.cm).GetReportRole(repTopId, ConMasUtility.DefRepType.Input, Common.GetUserID(User.Identity.Name)))
                {
                    if (tmpTable == null || tmpTable.Rows.Count == 0 ||
                        (tmpTable.Rows[0]["role_read"].ToString() != "1" && tmpTable.Rows[0]["role_update"].ToString() != "1")
                        || !model.RoleManager.IsReferRep
                    )
                        return PartialView("RoleError");
                }

                try
                {
                    MvcApplication.logger.Debug("Start");
                    model.repTopId = repTopId;
                    // The role list is loaded with true as the first argument, where the editor
                    // passes false.
                    model.roles = this.irr.FindRole(true, repTopId, -1);

                    model.repTop = this.irr.FindTop(repTopId, Common.GetUserID(User.Identity.Name), Common.getLocal(Session), false);
                    // The definition is looked up through the def_top_id of the report loaded on
                    // the line before.
                    model.defTop = this.irr.FindDefTop(model.repTop.def_top_id, Common.GetUserID(User.Identity.Name), Common.getLocal(Session));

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
                    if (this.cm != null)
                        this.cm.Dispose();
                }
            }

            return new EmptyResult();
        }

        /// <summary>
        /// 権限編集画面
        /// </summary>
        /// <param name="repTopId"></param>
        /// <returns></returns>
        public ActionResult EditRole(int repTopId)
        {
            if (Request.IsAjaxRequest())
            {
                // Opens the role editor after checking update rights on this report.
                InputReportEditRoleModel model = new InputReportEditRoleModel();
                try
                {
                    MvcApplication.logger.Debug("Start");
                    using (DataTable tmpTable = new ConMasUtility(this.cm).GetReportRole(repTopId, ConMasUtility.DefRepType.Input, Common.GetUserID(User.Identity.Name)))
                    {
                        // Editing needs role_update equal to "1" plus the update-manager flag;
                        // read rights alone are refused.
                        if (tmpTable == null || tmpTable.Rows.Count == 0
                                || tmpTable.Rows[0]["role_update"].ToString() != "1"
                                || !model.RoleManager.role_rep_update_manager
                        )
                            return PartialView("RoleError");
                    }
                    model.repTopId = repTopId;
                    // The role list for the editor is loaded with false as the first argument.
                    model.roles = this.irr.FindRole(false, repTopId, -1);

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
                    if (this.cm != null)
                        this.cm.Dispose();
                }
            }

            return new EmptyResult();
        }

        /// <summary>
        /// 権限編集完了処理
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditRole(InputReportEditRoleModel model)
        {
            // Any non-empty isCanceled value returns to the role list without saving.
            if (!String.IsNullOrEmpty(model.isCanceled))
            {
                // 中止の場合
                return RedirectToAction("DetailsRole", new { repTopId = model.repTopId });
            }

            // An invalid model is returned as posted, without saving.
            if (ModelState.IsValid)
            {
                try
                {
                    MvcApplication.logger.Debug("Start");

                    using (DataTable tmpTable = new ConMasUtility(this.cm).GetReportRole(model.repTopId, ConMasUtility.DefRepType.Input, Common.GetUserID(User.Identity.Name)))
                    {
                        // The update rights are checked again on post, as in EditLabel, before
                        // anything is saved.
                        if (tmpTable == null || tmpTable.Rows.Count == 0
                                || tmpTable.Rows[0]["role_update"].ToString() != "1"
                                || !new GroupRoleManager().role_rep_update_manager
                        )
                            return PartialView("RoleError");
                    }

                    // Roles are saved with the current user id, then the browser is redirected to
                    // the role list.
                    this.irr.SaveRole(model,
                        Common.GetUserID(User.Identity.Name));

                    ViewBag.Message = String.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.notUpdateRoleMessage);
                    return RedirectToAction("DetailsRole", new { repTopId = model.repTopId });
                }
                catch (Exception ex)
                {
                    MvcApplication.logger.Error(Request.UserHostName, ex);
                    // A failed save keeps the posted roles on the editor with the not-updated
                    // message.
                    ModelState.AddModelError("", String.Format(
                        Wellarix.BrilaTra.Properties.IRResources.IRResource.notUpdateRoleMessage));
                    return PartialView(model);

                }
                finally
                {
                    if (this.cm != null)
                        this.cm.Dispose();
                }
            }

            // Reached only when the model is invalid, rendering the editor again with its
            // validation errors.
            return PartialView(model);
        }

    }
}
