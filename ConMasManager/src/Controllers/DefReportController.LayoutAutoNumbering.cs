/*
 * Part of the definition-report management controller: it filters and sorts voice operation lists,
 * records duplicate errors, deletes voice settings, uploads and downloads a print layout XML file,
 * resets and lists auto-numbering data, and prepares the Google Drive output folder dialog. The
 * auto-numbering log actions and the Google Drive dialog share one role check: the group role must
 * allow reference, and the per-report role row must have role_read or role_update equal to "1".
 * The print layout upload and download build the same path from the ClientSettings app setting,
 * the interface\printer folder and the original id, so an upload replaces the file a later
 * download serves. SearchGrammar and SetDuplicateError change the objects passed to them instead
 * of returning results.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.Standard.Db;
using ConMasManager.Models;
using Newtonsoft.Json;
using Wellarix.BrilaTra.Common.Linkage;
using System.Configuration;
using System.Web.Mvc.Html;

namespace ConMasManager.Controllers
{
    /// <summary>
    /// 定義書入出力情報の管理コントローラ
    /// </summary>
    public partial class DefReportController : Controller
    {
        /// <summary>
        /// 音声操作情報の検索
        /// </summary>
        /// <param name="voiceType">音声操作種別</param>
        /// <param name="searchData">検索条件</param>
        /// <param name="voiceData">音声操作情報</param>
        private void SearchGrammar(ReportGrammarModel.VoiceTypeEnum voiceType, AmiVoiceBaseData searchData, IAmiVoice voiceData)
        {
            // A null search leaves both lists exactly as given, unsorted as well as unfiltered.
            if (searchData == null) return;

            // Each condition below replaces the list with its filtered copy, so conditions combine
            // as AND. Any voice type other than the two handled leaves the data untouched.
            if (voiceType == ReportGrammarModel.VoiceTypeEnum.ClusterForcus)
            {
                //定義書番号
                if (!string.IsNullOrWhiteSpace(searchData.SearchSheetNo))
                {
                    // The sheet number text only switches this filter on; rows are matched against
                    // SearchDefTopIdList. If that list is null, no sheet filtering happens even
                    // when text was entered.
                    if (searchData.SearchDefTopIdList != null)
                    {
                        // Keeps rows whose SheetNo appears in the id list, e.g. list {3, 7} keeps
                        // rows with sheet 3 or 7 and drops sheet 5.
                        voiceData.AmiDataMoveList = voiceData.AmiDataMoveList
                            .Where(child => searchData.SearchDefTopIdList.Contains(child.SheetNo))
                            .ToList();
                    }
                }

                //クラスター番号
                if (searchData.SearchClusterIndex != null)
                {
                    // Exact match on the cluster index; only runs when an index was given.
                    voiceData.AmiDataMoveList = voiceData.AmiDataMoveList
                        .Where(child => child.ClusterIndex == searchData.SearchClusterIndex)
                        .ToList();
                }

                //クラスター名
                if (!string.IsNullOrWhiteSpace(searchData.SearchClusterName))
                {
                    // Case-sensitive substring match: "Pump" matches "Pump A" but not "pump A".
                    voiceData.AmiDataMoveList = voiceData.AmiDataMoveList
                        .Where(child => child.ClusterName.IndexOf(searchData.SearchClusterName) > -1)
                        .ToList();
                }

                //クラスター種別名
                if (!string.IsNullOrWhiteSpace(searchData.SearchClusterType))
                {
                    voiceData.AmiDataMoveList = voiceData.AmiDataMoveList
                        .Where(child => child.ClusterType == searchData.SearchClusterType)
                        .ToList();
                }

                //クラスター操作語句
                if (!string.IsNullOrWhiteSpace(searchData.SearchClusterVoiceValue))
                {
                    // A row passes if any one of its voice phrases contains the search text.
                    voiceData.AmiDataMoveList = voiceData.AmiDataMoveList
                        .Where(child => child.ClusterVoiceValues.Exists(child2 => child2.IndexOf(searchData.SearchClusterVoiceValue) > -1))
                        .ToList();
                }

                //返答
                if (!string.IsNullOrWhiteSpace(searchData.SearchAnswerBack))
                {
                    voiceData.AmiDataMoveList = voiceData.AmiDataMoveList
                        .Where(child => child.AnswerBack.IndexOf(searchData.SearchAnswerBack) > -1)
                        .ToList();
                }

                //モバイル画面表示切替情報
                if (!string.IsNullOrEmpty(searchData.SearchDisplayValue))
                {
                    // Uses IsNullOrEmpty rather than IsNullOrWhiteSpace, so a whitespace-only
                    // value still filters by exact equality.
                    voiceData.AmiDataMoveList = voiceData.AmiDataMoveList
                        .Where(child => child.MobileDisplay == searchData.SearchDisplayValue)
                        .ToList();
                }

                //モバイルリスト表示番号
                if (!string.IsNullOrEmpty(searchData.SearchSort) && searchData.SearchSort == "1")
                {
                    // With sort mode "1", rows are grouped by sheet, then ordered by the value
                    // Common.GetSortVal derives from the mobile list display number, with cluster
                    // index breaking ties.
                    voiceData.AmiDataMoveList = voiceData.AmiDataMoveList
                        .OrderBy(child => child.SheetNo)
                        .ThenBy(child => Common.GetSortVal(child.MobileListDisplayNo))
                        .ThenBy(child => child.ClusterIndex)
                        .ToList();
                }
                else
                {
                    // Any other sort value, including none, orders by sheet and then cluster
                    // index. Sorting runs even when no filter applied.
                    voiceData.AmiDataMoveList = voiceData.AmiDataMoveList
                        .OrderBy(child => child.SheetNo)
                        .ThenBy(child => child.ClusterIndex)
                        .ToList();
                }
            }
            else if (voiceType == ReportGrammarModel.VoiceTypeEnum.SelectItem)
            {
                //配置物名
                if (!string.IsNullOrWhiteSpace(searchData.SearchSelectItemValue))
                {
                    // Select-list filtering starts with case-sensitive substring matches on the
                    // item name and the choice label.
                    voiceData.AmiDataSelectList = voiceData.AmiDataSelectList
                        .Where(child => child.Item.IndexOf(searchData.SearchSelectItemValue) > -1)
                        .ToList();
                }

                //選択肢
                if (!string.IsNullOrWhiteSpace(searchData.SearchSelectLabelValue))
                {
                    voiceData.AmiDataSelectList = voiceData.AmiDataSelectList
                        .Where(child => child.Label.IndexOf(searchData.SearchSelectLabelValue) > -1)
                        .ToList();
                }

                //定義書番号
                if (!string.IsNullOrWhiteSpace(searchData.SearchSheetNo))
                {
                    if (searchData.SearchDefTopIdList != null)
                    {
                        // An item passes if any one of its linked clusters has a sheet number in
                        // the id list; as above, the filter needs both non-blank text and a
                        // non-null list.
                        voiceData.AmiDataSelectList = voiceData.AmiDataSelectList
                            .Where(child => child.ClusterInfo.Exists(child2 => searchData.SearchDefTopIdList.Contains(child2.SheetNo)))
                            .ToList();
                    }
                }

                //クラスター番号
                if (searchData.SearchClusterIndex != null)
                {
                    // Each cluster condition is checked on its own with Exists, so one linked
                    // cluster may satisfy the index and a different one the name.
                    voiceData.AmiDataSelectList = voiceData.AmiDataSelectList
                        .Where(child => child.ClusterInfo.Exists(child2 => child2.ClusterIndex == searchData.SearchClusterIndex))
                        .ToList();
                }

                //クラスター名
                if (!string.IsNullOrWhiteSpace(searchData.SearchClusterName))
                {
                    // Substring match on the cluster name of any linked cluster.
                    voiceData.AmiDataSelectList = voiceData.AmiDataSelectList
                        .Where(child => child.ClusterInfo.Exists(child2 => child2.ClusterName.IndexOf(searchData.SearchClusterName) > -1))
                        .ToList();
                }

                //クラスター操作語句
                if (!string.IsNullOrWhiteSpace(searchData.SearchClusterVoiceValue))
                {
                    // Voice phrases are matched on the item itself here, not on its clusters.
                    voiceData.AmiDataSelectList = voiceData.AmiDataSelectList
                        .Where(child => child.ClusterVoiceValues.Exists(child2 => child2.IndexOf(searchData.SearchClusterVoiceValue) > -1))
                        .ToList();
                }

                //返答
                if (!string.IsNullOrWhiteSpace(searchData.SearchAnswerBack))
                {
                    // Substring match on the reply text; the select list gets no ordering step.
                    voiceData.AmiDataSelectList = voiceData.AmiDataSelectList
                        .Where(child => child.AnswerBack.IndexOf(searchData.SearchAnswerBack) > -1)
                        .ToList();
                }
            }
        }

        /// <summary>
        /// 重複エラーの設定
        /// </summary>
        /// <param name="model">定義書音声操作情報の管理画面データ</param>
        /// <param name="ami">音声操作情報クラス</param>
        /// <param name="sheetNo">エラーを表示する定義書番号</param>
        /// <param name="duplicates">重複情報のリスト</param>
        private void SetDuplicateError(ReportGrammarModel model, AmiVoice ami, int sheetNo, List<string> duplicates)
        {
            // Copies the current voice settings back into the model so the screen redisplays what
            // was entered alongside the errors.
            model.AmiVoiceInfo.AmiDataMoveList = ami.AmiDataMoveList;
            model.AmiVoiceInfo.AmiDataSelectList = ami.AmiDataSelectList;
            model.AmiVoiceInfo.NumericReadingMode = ami.NumericReadingMode;
            model.AmiVoiceInfo.ZeroReadingMode = ami.ZeroReadingMode;

            // Adds one error per duplicate entry, all pointing at the same sheet and column 3. For
            // sheetNo 2 and duplicates ["A", "B"], two messages are added, each formatted with "2"
            // and the duplicate text.
            duplicates.ForEach(duplicate =>
            {
                var duplicateString = sheetNo.ToString();
                model.ErrorDetails.Add(new AmiVoice.ErrorInfo()
                {
                    Message = string.Format(IRResource.MessageIsDuplicateExcelMemo, duplicateString, duplicate),
                    Sheet = sheetNo,
                    Column = 3
                });
            });
        }

        /// <summary>
        /// 定義書の音声操作情報を削除する
        /// </summary>
        /// <param name="model">定義書音声操作情報管理の入力データ</param>
        /// <returns>定義書音声操作情報管理の詳細をリダイレクトするアクション</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteGrammar(ReportGrammarModel model)
        {
            // Removes the stored voice operation data for this definition and then stamps the
            // definition's update date with the current user and time.
            AmiVoice ami = new AmiVoice(this.cm);

            using (DbCommand drCmd = DbFactory.CreateCommand())
            {
                string user_id = Common.GetUserID(User.Identity.Name);
                DateTime dt = DateTime.Now;

                drCmd.Connection = cm.GetConnection();
                // The connection is opened only if it is not already open, so a connection handed
                // over open is reused as is.
                if (drCmd.Connection.State != ConnectionState.Open) drCmd.Connection.Open();

                ami.DeleteXAmiVoiceInterface(model.DefTopData.def_top_id, drCmd, "def");
                // The state is checked again after the delete so UpdateTopDate gets an open
                // connection whatever state the delete call left it in.
                if (drCmd.Connection.State != ConnectionState.Open) drCmd.Connection.Open();

                drr.UpdateTopDate(drCmd, "def", model.DefTopData.def_top_id, user_id, dt);
            }

            // Returns to the grammar details in reference mode on tab 1, keeping the voice type
            // that was shown.
            return RedirectToAction("DetailsGrammar", new
            {
                defTopId = model.DefTopData.def_top_id,
                tabIndex = 1,
                backMode = LabelList.ReportMode.Def,
                actionMode = ModelBase.ActionConMasType.ReferType,
                grammarType = model.VoiceType
            });
        }

        /// <summary>
        /// 帳票レイアウトファイルをダウンロードする
        /// </summary>
        /// <param name="defTopOrgId">更新対象データ DEF_TOP_ORG</param>
        /// <returns>ダウンロードパスと合わせて、帳票レイアウトファイルをダウンロードするアクション</returns>
        public ActionResult GetPrintLayout(int? defTopOrgId = null)
        {
            // The path is joined by plain concatenation, so the ClientSettings value must end with
            // a path separator. For id 15 this reads "<ClientSettings>interface\printer\15.xml"
            // and the browser receives it as "PrintLayout_15.xml".
            var filePath = ConfigurationManager.AppSettings["ClientSettings"] + $"interface\\printer\\{ defTopOrgId.ToString() }.xml";
            return File(filePath, "text", $"PrintLayout_{ defTopOrgId.ToString() }.xml");
        }

        /// <summary>
        /// 帳票レイアウトファイルをアップロードする
        /// </summary>
        /// <param name="model">定義書基本情報管理の入力データ</param>
        /// <returns>定義書基本情報管理の詳細にリダイレクトするアクション</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UploadPrintLayoutFile(DefReportEditTopModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                // Creates the printer folder on first use so SaveAs below has a folder to write
                // into.
                if (!Directory.Exists(ConfigurationManager.AppSettings["ClientSettings"] + "interface\\printer"))
                {
                    Directory.CreateDirectory(ConfigurationManager.AppSettings["ClientSettings"] + "interface\\printer");
                }

                String ErrorMessage = String.Empty;

                // With no file or an empty file, nothing is saved and no message is set; the user
                // is simply sent back to the details page.
                if (Request.Files != null
                        && Request.Files.Count > 0
                        && Request.Files[0].ContentLength > 0)
                {
                    // アップロード可能かどうか(拡張子)
                    if (!ConMasUtility.IsAllowedExtention(Request.Files[0].FileName, new string[] { ".xml" }, true))
                    {
                        // Only the .xml extension is accepted.
                        ErrorMessage = string.Format(IRResource.MessageNotAllowedUploadedFile, Request.Files[0].FileName)
                                        + IRResource.MessageUnauthorizedExtension;
                    }
                    else
                    {
                        try
                        {
                            // The content is parsed only to confirm it is well-formed XML; the
                            // parsed result is discarded.
                            XElement.Load(Request.Files[0].InputStream);
                        }
                        catch (Exception)
                        {
                            // Any parse failure becomes a user message instead of an exception, so
                            // the outer catch is not reached.
                            ErrorMessage = string.Format(IRResource.MessageNotAllowedUploadedFile, Request.Files[0].FileName)
                                            + IRResource.ErrorXmlLoad;
                        }
                    }

                    if (string.IsNullOrEmpty(ErrorMessage))
                    {
                        // Named by the original id (def_top_org), the same name GetPrintLayout
                        // reads, so a new upload replaces the previous layout for that original.
                        string saveFilePath = ConfigurationManager.AppSettings["ClientSettings"] + $"interface\\printer\\{ model.def_top.def_top_org.ToString() }.xml";
                        Request.Files[0].SaveAs(saveFilePath);
                    }
                    else
                    {
                        // Kept in TempData so the message survives the redirect to Details.
                        TempData["PrintLayoutFileUploadErrorMessage"] = ErrorMessage;
                    }
                }
                else
                {
                }

                MvcApplication.logger.Debug("End");

                return RedirectToAction("Details", new { defTopId = model.def_top.def_top_id });
            }
            catch (Exception ex)
            {
                // Failures are logged with the client host name, and the edit view is shown again
                // with a generic server error.
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return View(model);
            }
            finally
            {
                // Runs on every path, after both the success redirect and the error view.
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// 自動採番番号をリセットする
        /// </summary>
        /// <param name="defTopId">更新対象データ</param>
        /// <returns>定義書基本情報管理の詳細にリダイレクトするアクション</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult ResetAutoNumberingSequence(int defTopId)
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                // The reset only runs for Ajax requests; any other request skips it and still gets
                // the redirect below.
                if (Request.IsAjaxRequest())
                {
                    string userId = Common.GetUserID(User.Identity.Name);
                    var rep = drr.GetInstanceOfRepAutoNumberingSequenceOperator(userId, defTopId);
                    // Two separate denials: no role at all gives RoleError, while having the role
                    // without reset permission gives the generic Error partial.
                    if (!rep.HasRole) return PartialView("RoleError"); // ロールが無い
                    if (!rep.IsAllowedToExecuteReset) return PartialView("Error"); // リセット不許可

                    // リセット実行
                    rep.ResetSequenceValue();
                }

                // A successful reset, or a non-Ajax request, ends in a redirect to the top details
                // page.
                MvcApplication.logger.Debug("END");
                return RedirectToAction("DetailsTop", new { defTopId = defTopId });
            }
            catch (Exception ex)
            {
                // Errors are reported to the Ajax caller as HTTP 500 with a JSON body {"error":
                // message}, not as a view.
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", ex.Message);
                Response.StatusCode = 500;
                return Json(new Dictionary<string, string>() { { "error", ex.Message } });
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// 自動採番ログ情報の詳細画面を表示する
        /// </summary>
        /// <param name="defTopOrg">対象定義書プロジェクトの原本企画情報</param>
        /// <returns>自動採番ログ情報の詳細画面</returns>
        public ActionResult DetailsAutoNumberingLog(int defTopOrg)
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                // The group role is checked first, before any lookup by original id.
                if (!new GroupRoleManager().IsReferDef) return PartialView("RoleError");

                // The log is kept per original, but the role check needs the current definition
                // id, so it is looked up from the original.
                int defTopId = DefCurrentManager.SelectByDefTopOrg(cm, defTopOrg).DefTopId;

                //  Role チェック
                ConMasUtility cu = new ConMasUtility(this.cm);
                using (DataTable dt = cu.GetReportRole(defTopId, ConMasUtility.DefRepType.def_top,
                                                    Common.GetUserID(User.Identity.Name)))
                {
                    // Access needs a role row with read or update set to "1"; for example read "0"
                    // and update "1" passes, while no row or both "0" fails.
                    if (dt == null || dt.Rows.Count == 0 || (dt.Rows[0]["role_read"].ToString() != "1" && dt.Rows[0]["role_update"].ToString() != "1"))
                    {
                        return PartialView("RoleError");
                    }
                }

                // Only the original id is set on def_top; the view and the paging post-back depend
                // on it.
                DefReportEditTopModel model = new DefReportEditTopModel();
                model.def_top = new def_top() { def_top_org = defTopOrg };

                // ページ制御
                model.PageData = new PageIndexModel(this.cm);
                // Limits the columns the pager may sort by to these log columns.
                model.PageData.SetSpecificSortableColumns(new string[]
                    {
                        "SYS_UPDATE_TIME",
                        "SYS_UPDATE_USER",
                        "USER_NAME",
                        "DEF_TOP_ID",
                        "REV_NO",
                        "PUBLIC_STATUS",
                        "ACTION",
                        "AUTO_NUMBERING_REV_NO"
                    });

                // Loads the first page of log entries using the fresh page settings.
                model.AutoNumberingLogList = drr.GetAutoNumberingLog(defTopOrg, model.PageData);

                MvcApplication.logger.Debug("End");
                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                // On error a partial built with an EmptyResult as model is returned, after logging
                // and adding the server error.
                return PartialView(new EmptyResult());
            }
        }

        /// <summary>
        /// 自動採番ログ情報のページ移動を実行する
        /// </summary>
        /// <param name="model">自動採番ログ情報の画面データ</param>
        /// <returns>自動採番ログ情報の詳細画面</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DetailsAutoNumberingLog(DefReportEditTopModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                // The post-back uses the role manager bound to the posted model instead of
                // creating a new one.
                if (!model.RoleManager.IsReferDef) return PartialView("RoleError");

                // Same role check as the GET version, so a posted original id cannot bypass the
                // per-report role.
                int defTopId = DefCurrentManager.SelectByDefTopOrg(cm, model.def_top.def_top_org).DefTopId;

                //  Role チェック
                ConMasUtility cu = new ConMasUtility(this.cm);
                using (DataTable dt = cu.GetReportRole(defTopId, ConMasUtility.DefRepType.def_top,
                                                    Common.GetUserID(User.Identity.Name)))
                {
                    if (dt == null || dt.Rows.Count == 0 || (dt.Rows[0]["role_read"].ToString() != "1" && dt.Rows[0]["role_update"].ToString() != "1"))
                    {
                        return PartialView("RoleError");
                    }
                }

                // Applies the requested page or sort from the posted PageData before reloading, so
                // the list matches the new page.
                model.PageData.UpdatePage(cm);
                model.AutoNumberingLogList = drr.GetAutoNumberingLog(model.def_top.def_top_org, model.PageData);

                MvcApplication.logger.Debug("End");
                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return PartialView(new EmptyResult());
            }
        }

        /// <summary>
        /// 自動採番ログ情報CSVダウンロードを実行する
        /// </summary>
        /// <param name="defTopOrg">対象定義書プロジェクトの原本企画情報</param>
        /// <returns>自動採番ログ情報のCSVファイル</returns>
        public ActionResult GetAutoNumberingLogCsv(int defTopOrg)
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                // This is a file download rather than a partial refresh, so role failures return
                // the full RoleError view.
                if (!new GroupRoleManager().IsReferDef) return View("RoleError");

                int defTopId = DefCurrentManager.SelectByDefTopOrg(cm, defTopOrg).DefTopId;

                //  Role チェック
                ConMasUtility cu = new ConMasUtility(this.cm);
                using (DataTable dt = cu.GetReportRole(defTopId, ConMasUtility.DefRepType.def_top,
                                                    Common.GetUserID(User.Identity.Name)))
                {
                    if (dt == null || dt.Rows.Count == 0 || (dt.Rows[0]["role_read"].ToString() != "1" && dt.Rows[0]["role_update"].ToString() != "1"))
                    {
                        return View("RoleError");
                    }
                }

                // CSVファイルを出力する
                byte[] files = drr.GetAutoNumberingLogCsv(defTopOrg);

                MvcApplication.logger.Debug("End");

                // The download name is fixed, whatever the original id.
                return File(files, "text/csv", "log_auto_numbering.csv");
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return PartialView(new EmptyResult());
            }
        }

        /// <summary>
        /// Google Driveの編集（Ajax）
        /// </summary>
        /// <param name="defTopId">定義書プロジェクトID</param>
        /// <param name="mode">画面モード</param>
        /// <returns>Google Driveの設定用PartialView</returns>
        public ActionResult EditGoogleDrive(int defTopId, string mode)
        {
            // Only Ajax requests get the dialog; any other request gets an empty response.
            if (Request.IsAjaxRequest())
            {
                DefReportExternalOutputFolderModel model = new DefReportExternalOutputFolderModel
                {
                    DefTopId = defTopId,
                    Mode = mode
                };

                try
                {
                    MvcApplication.logger.Debug("Start");

                    ConMasUtility cmux = new ConMasUtility(cm);
                    //  Role チェック
                    using (DataTable dt = cmux.GetReportRole(defTopId, ConMasUtility.DefRepType.def_top,
                                                    Common.GetUserID(User.Identity.Name)))
                    {
                        // RoleUpdate is set to an empty string when no role row exists, otherwise
                        // to the raw role_update value for the view.
                        model.RoleUpdate = (dt == null || dt.Rows.Count == 0) ? string.Empty : dt.Rows[0]["role_update"].ToString();

                        // Access also requires the group-level reference role from the model's
                        // role manager, on top of the per-report read or update check.
                        if (dt == null || dt.Rows.Count == 0 || (dt.Rows[0]["role_read"].ToString() != "1" && dt.Rows[0]["role_update"].ToString() != "1")
                            || model.RoleManager.IsReferDef == false)
                        {
                            return PartialView("RoleError");
                        }
                    }

                    // Loads the saved output folder setting for system type 1; when none exists
                    // the model keeps only the id and mode.
                    DefExternalOutputFolder ctdf = DefExternalOutputFolderManager.SelectByDefTopIdAndSystemType(cm, defTopId, 1);
                    if (ctdf != null)
                    {
                        model.BaseFolderId = ctdf.BaseFolderId;
                        model.FolderSelectType = (ExternalOutputConstants.OutputFolderSelectType)ctdf.FolderSelectType;

                        model.OutputFolderPath = ctdf.OutputFolderPath;
                    }

                    // Drops any folder list kept under this session key from an earlier request
                    // before the drive is queried again.
                    if (Session["GoogleDriveFolderList"] != null)
                    {
                        Session.Remove("GoogleDriveFolderList");
                    }

                    Wellarix.BrilaTra.Common.Google.ConMasGoogleApiManager originManager = Wellarix.BrilaTra.Common.Google.ConMasGoogleApiManagerFactory.CreateManager(cm, Common.GetUserID(User.Identity.Name), Request.UserHostName);
                    // A null manager is reported as missing credentials, and the dialog is still
                    // shown with the saved settings.
                    if (originManager == null)
                    {
                        ModelState.AddModelError("", IRResource.ErrorNoneCredential);
                        return PartialView(model);
                    }

                    var authresult = originManager.Authorize();
                    // A null or empty authorization result counts as failed authorization and
                    // stops before any drive listing.
                    if (authresult == null || authresult.Count == 0)
                    {
                        ModelState.AddModelError("", IRResource.ErrorFailedAuthorize);
                        return PartialView(model);
                    }

                    // The drive is browsed only when the folder select type is Unspecified; other
                    // types show the saved setting without a listing.
                    if (model.FolderSelectType == ExternalOutputConstants.OutputFolderSelectType.Unspecified)
                    {
                        List<ExternalOutputFileData> datalist = GetGoogleDriveDataList();
                        if (datalist != null)
                        {
                            model.FileDataList = datalist;
                            if (!string.IsNullOrEmpty(model.BaseFolderId))
                            {
                                // If the saved base folder id resolves to no path, the id is
                                // cleared so the dialog does not show an unresolvable base folder.
                                model.CurrentFolderPath = GetGoogleDriveFolderIdPath(model.BaseFolderId);
                                if (string.IsNullOrEmpty(model.CurrentFolderPath))
                                    model.BaseFolderId = null;
                            }
                        }
                    }

                    MvcApplication.logger.Debug("End");
                    return PartialView(model);
                }
                catch (Exception ex)
                {
                    MvcApplication.logger.Error(Request.UserHostName, ex);
                    ModelState.AddModelError("", IRResource.serverError);
                    // On an exception the dialog is still returned with whatever the model held at
                    // that point, plus a server error message.
                    return PartialView(model);
                }
            }
            else
            {
                return new EmptyResult();
            }
        }
    }
}
