/*
 * Handles the IWpro upload log screen and the EdgeOCR credential screens of SystemController. The
 * log action checks permissions, then runs one operation chosen by `act` (CSV export, delete,
 * rerun or suspend) and reloads the paged list. The EdgeOCR actions share two session entries: the
 * last screen model and a list of selected terminal ids. SaveSelectedTermId merges checkbox
 * changes into that list, and SetTermIdSelectStatus turns it back into checked rows. The confirm
 * action checks the count against the license before ExportEdgeOCRCertificateFile builds a JSON
 * file from it. An uploaded JSON file is checked by IsValidEdgeOCRCredentialFile before the stored
 * data is updated.
 */
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;
using ConMasManager.Models;
using Ionic.Zip;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Web;
using System.Web.Mvc;
namespace ConMasManager.Controllers
{
    public partial class SystemController : Controller
    {
        #region IWpro Upload Log
        /// <summary>
        /// Recognized acts are CSV, DELETE, RERUN, SUSPEND and PAGE. Every other act is treated as
        /// a new search and returns to the first page.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult IWproUploadLog(SystemIWproUploadLogModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                //権限判定
                GroupRoleManager grm = new GroupRoleManager();
                // The permission check runs before any act is handled, so a user without read
                // rights cannot export, delete, rerun or suspend. Deleting also needs delete
                // rights, and rerun or suspend edit rights.
                if (!grm.IsSystemSettingRead() || (model.act == "DELETE" && !grm.IsSystemSettingDelete())
                    || ((model.act == "RERUN" || model.act == "SUSPEND") && !grm.IsSystemSettingEdit())) return View("RoleError");

                // CSV returns the file at once and skips the list reload. The finally block still
                // disposes cm.
                if (model.act == "CSV")
                {
                    // CSVファイル出力
                    byte[] fileBuffer = sr.GetIWproUploadLogCsv(model);
                    // The file name is escaped per RFC 3986 before it goes into the download
                    // header.
                    return File(fileBuffer, "text/csv", RFC3986Uri.EscapeDataString("iwproUploadLog.csv"));
                }
                else if (model.act == "DELETE")
                {
                    // ログ削除
                    sr.DeleteIWproUploadLog(model.UploadLogList.Where(r => r.IsSelect).Select(r => r.LogId).ToList());
                }
                else if (model.act == "RERUN" && !string.IsNullOrEmpty(model.TargetId))
                {
                    // 再アップロード
                    sr.RerunIWpro(model.TargetId);
                }
                else if (model.act == "SUSPEND" && !string.IsNullOrEmpty(model.TargetId))
                {
                    // アップロード中断
                    string poolDir = Path.GetFullPath(Path.Combine(ConfigurationManager.AppSettings["ClientSettings"], @"interface\report\IWpro\pool\"));
                    // Normalizes the target path and accepts it only inside the pool directory.
                    // For example, a TargetId of "..\x" resolves to the parent IWpro folder, fails
                    // the StartsWith check and deletes nothing.
                    string path = Path.GetFullPath(Path.Combine(poolDir, model.TargetId + ".xml"));
                    // A file that is already gone is skipped without error, so suspending an item
                    // that has left the pool does nothing.
                    if (path.StartsWith(poolDir, StringComparison.OrdinalIgnoreCase) && System.IO.File.Exists(path))
                    {
                        System.IO.File.Delete(path);
                    }
                }
                else if (model.act != "PAGE")
                {
                    // Also reached by RERUN or SUSPEND with an empty TargetId. Every act except
                    // PAGE that gets this far restarts at page 0.
                    model.PageData.PageIndex = 0;
                }

                // Page data is updated with cm before the list query uses the page index.
                model.PageData.UpdatePage(cm);

                //一覧
                model.UploadLogList = sr.GetIWproUploadLogPaginatedList(model);

                // CSVダウンロード件数
                model.LimitOfDownloadCount = ConMasUtility.GetLimitOfDownloadCount(cm);
                
                return View(model);
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(e);
                ModelState.AddModelError("", IRResource.serverError);
                // On failure the view shows the posted model with a generic server error, so the
                // list may be the one from the previous request.
                return View(model);
            }
            finally
            {
                // Runs on every exit path, including the early CSV and role-error returns.
                if (cm != null) cm.Dispose();
            }
        }

        #endregion

        #region EdgeOCR

        /// <summary>
        /// EdgeOCR設定画面表示
        /// </summary>
        /// <param name="act"></param>
        /// <param name="errorAct"></param>
        /// <returns></returns>
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult EdgeOCRCredentialSetting(string act, string errorAct = "")
        {
            // Non-Ajax requests get an empty response because these screens are rendered as
            // partial views.
            if (!Request.IsAjaxRequest()) return new EmptyResult();

            // The model and license are created before the try so the catch block can still fill
            // the model for display.
            var model = new SystemEdgeOCRCredentialModel { act = act, ErrorAct = errorAct };
            var license = new LicenseManager();
            try
            {
                MvcApplication.logger.Debug("Start");

                //権限判定
                if (!new GroupRoleManager().IsTerminalRead()) return PartialView("RoleError");

                // If binding failed, none of the branches run and the bare model is rendered.
                if (ModelState.IsValid)
                {
                    // Without an EdgeOCR license the message is added but the screen still
                    // renders, showing the terminals read-only with the error.
                    if (!license.EdgeOCR)
                    {
                        ModelState.AddModelError("", IRResource.EdgeOCRErrorMessageNoLicense);
                    }

                    // errorAct comes from the confirm action's redirect. The last stored model is
                    // restored so the user returns to the list they had.
                    if (!string.IsNullOrEmpty(errorAct))
                    {
                        if (Session[SESSION_EDGEOCR_INDEX_MODEL] != null)
                        {
                            model = Session[SESSION_EDGEOCR_INDEX_MODEL] as SystemEdgeOCRCredentialModel;
                        }
                        SetEdgeOCRCredentialModel(model, license);

                        string errorMessage = string.Empty;
                        // An unrecognized errorAct leaves an empty message, which is still added
                        // as a model error.
                        switch (errorAct.ToUpper())
                        {
                            case "NONE_SELECT":
                                errorMessage = IRResource.EdgeOCRErrorMessageNoTerminalSelected;
                                break;
                            case "OVER_LIMIT":
                                errorMessage = IRResource.EdgeOCRErrorMessageOverLimitOfTerminals;
                                break;
                        }
                        ModelState.AddModelError("", errorMessage);
                        return PartialView(model);
                    }

                    // A null act is treated as empty and falls to the default initial display.
                    switch (act?.ToUpper() ?? string.Empty)
                    {
                        case "BACK":
                            // 確認画面から戻る
                            if (Session[SESSION_EDGEOCR_INDEX_MODEL] != null)
                            {
                                model = Session[SESSION_EDGEOCR_INDEX_MODEL] as SystemEdgeOCRCredentialModel;
                            }
                            SetEdgeOCRCredentialModel(model, license);
                            // The act is set again because the model may have been replaced by the
                            // session copy.
                            model.act = act;
                            break;
                        // Initial display discards the stored model and selection, then seeds the
                        // selection from the terminals the database already marks as using
                        // EdgeOCR.
                        default:
                            // 初期表示
                            if (Session[SESSION_EDGEOCR_INDEX_MODEL] != null)
                            {
                                Session.Remove(SESSION_EDGEOCR_INDEX_MODEL);
                            }
                            if (Session[SESSION_EDGEOCR_SELECTED_TERM_ID] != null)
                            {
                                Session.Remove(SESSION_EDGEOCR_SELECTED_TERM_ID);
                            }
                            // The selection is seeded before SetEdgeOCRCredentialModel so that
                            // those terminals appear checked.
                            Session[SESSION_EDGEOCR_SELECTED_TERM_ID] = sr.GetTerminalIdsUseEdgeOCR();
                            SetEdgeOCRCredentialModel(model, license);
                            break;
                    }
                }
                return PartialView(model);
            }
            catch (Exception e)
            {
                ModelState.AddModelError("", IRResource.serverError);
                MvcApplication.logger.Error(e);
                // Lists are refilled even on failure so the partial view has its drop-downs and
                // terminal rows.
                SetEdgeOCRCredentialModel(model, license);
                return PartialView(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// EdgeOCR設定画面の操作
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult EdgeOCRCredentialSetting(SystemEdgeOCRCredentialModel model)
        {
            if (!Request.IsAjaxRequest()) return new EmptyResult();

            var license = new LicenseManager();
            try
            {
                MvcApplication.logger.Debug("Start");

                //権限判定
                GroupRoleManager grm = new GroupRoleManager();
                // A null act becomes empty, which takes the default branch and clears the
                // selection.
                string act = model.act?.ToUpper() ?? string.Empty;
                // Read rights cover every act; IMPORT also needs edit rights because it writes
                // terminal settings.
                if (!grm.IsTerminalRead() || (act == "IMPORT" && !grm.IsTerminalEdit())) return PartialView("RoleError");

                if (!license.EdgeOCR)
                {
                    ModelState.AddModelError("", IRResource.EdgeOCRErrorMessageNoLicense);
                    // Redirects to the GET action, which shows its own no-license message.
                    return RedirectToAction("EdgeOCRCredentialSetting");
                }

                // Paging, searching and filtering first merge the posted checkbox changes, so
                // selections made on other pages survive.
                switch (act)
                {
                    case "SEARCH":
                    case "PAGE":
                    case "FILTER":
                        SaveSelectedTermId(model.ChkStatusTermIdList);
                        break;
                    case "EXPORT":
                        // The model is passed as route values. The confirm action merges its
                        // checkbox changes itself.
                        return RedirectToAction("ConfirmEdgeOCRCredentialSetting", model);
                    case "IMPORT":
                        SaveSelectedTermId(model.ChkStatusTermIdList);
                        EdgeOCRCredentialImportFileModel importModel;
                        // The database is updated only when the file passes every check. Otherwise
                        // the validator has already added a model error and the screen re-renders.
                        if (IsValidEdgeOCRCredentialFile(out importModel))
                        {
                            sr.UpdateEdgeOCRInfoAndEdgeOCRUseTerminals(importModel, cm);
                        }
                        break;
                    // Any other act discards the stored selection.
                    default:
                        if (Session[SESSION_EDGEOCR_SELECTED_TERM_ID] != null)
                        {
                            Session.Remove(SESSION_EDGEOCR_SELECTED_TERM_ID);
                        }
                        break;
                }

                SetEdgeOCRCredentialModel(model, license);
                // Both branches leave the current model stored under the same session key, where
                // the BACK and error paths read it.
                if (Session[SESSION_EDGEOCR_INDEX_MODEL] == null)
                {
                    Session[SESSION_EDGEOCR_INDEX_MODEL] = model;
                }
                else
                {
                    Session.Add(SESSION_EDGEOCR_INDEX_MODEL, model);
                }
                return PartialView(model);
            }
            catch (Exception e)
            {
                ModelState.AddModelError("", IRResource.serverError);
                MvcApplication.logger.Error(e);
                SetEdgeOCRCredentialModel(model, license);
                return PartialView(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// EdgeOCRエクスポート確認画面
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ActionResult ConfirmEdgeOCRCredentialSetting(SystemEdgeOCRCredentialModel model)
        {
            if (!Request.IsAjaxRequest()) return new EmptyResult();

            var license = new LicenseManager();
            try
            {
                MvcApplication.logger.Debug("Start");

                //権限判定
                GroupRoleManager grm = new GroupRoleManager();
                // Requires edit rights, not only read rights, because this step leads to the
                // export.
                if (!grm.IsTerminalEdit()) return PartialView("RoleError");

                if (!license.EdgeOCR) return RedirectToAction("EdgeOCRCredentialSetting");

                // Changes from the last page shown are merged before the count is checked.
                SaveSelectedTermId(model.ChkStatusTermIdList);
                SetEdgeOCRCredentialModel(model, license);
                if (Session[SESSION_EDGEOCR_INDEX_MODEL] == null)
                {
                    Session[SESSION_EDGEOCR_INDEX_MODEL] = model;
                }
                else
                {
                    Session.Add(SESSION_EDGEOCR_INDEX_MODEL, model);
                }

                // SaveSelectedTermId has just made sure this list exists, even if it is empty.
                var selectList = Session[SESSION_EDGEOCR_SELECTED_TERM_ID] as List<int>;
                string errorAct;
                // A non-empty errorAct sends the user back to the setting screen, which turns
                // NONE_SELECT or OVER_LIMIT into a message.
                ValidateExportEdgeOCRCredentialFile(selectList, out errorAct);
                if (!string.IsNullOrEmpty(errorAct))
                {
                    // The setting action's errorAct parameter receives this ErrorAct value through
                    // case-insensitive binding.
                    return RedirectToAction("EdgeOCRCredentialSetting", new SystemEdgeOCRCredentialModel { ErrorAct = errorAct });
                }

                // The confirm screen lists only the selected terminals, not the current page.
                model.mst_terminals = sr.GetTerminals(selectList);
                return PartialView(model);
            }
            catch (Exception e)
            {
                ModelState.AddModelError("", IRResource.serverError);
                MvcApplication.logger.Error(e);
                SetEdgeOCRCredentialModel(model, license);
                // On failure the setting view is rendered instead of the confirm view.
                return PartialView("EdgeOCRCredentialSetting", model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// EdgeOCR対象無線端末設定情報をエクスポート
        /// </summary>
        /// <returns></returns>
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult ExportEdgeOCRCertificateFile()
        {
            var grm = new GroupRoleManager();
            if (!grm.IsTerminalEdit()) return PartialView("RoleError");
            if (!new LicenseManager().EdgeOCR) return RedirectToAction("EdgeOCRCredentialSetting");
            // Export needs a non-empty selection in session. Otherwise the Error partial is
            // returned.
            if (Session[SESSION_EDGEOCR_SELECTED_TERM_ID] == null || (Session[SESSION_EDGEOCR_SELECTED_TERM_ID] as List<int>).Count == 0) return PartialView("Error");

            var termIdList = Session[SESSION_EDGEOCR_SELECTED_TERM_ID] as List<int>;
            var credentialData = sr.CreateEdgeOCRCertificateFileData(termIdList);
            // The JSON is encoded as UTF-8, and the file name carries a local timestamp down to
            // the second in yyyyMMddHHmmss form.
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(credentialData);
            return File(buffer, "application/json", "EdgeOCR_terms_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".json");
        }

        /// <summary>
        /// 画面表示用モデルを作成する
        /// </summary>
        /// <param name="model"></param>
        /// <param name="license"></param>
        private void SetEdgeOCRCredentialModel(SystemEdgeOCRCredentialModel model, LicenseManager license)
        {
            // A page size of 0 falls back to the first DEFAULT_PAGE_SIZE value in the common
            // master, parsed as an integer.
            model.pageSize = model.pageSize != 0 ? model.pageSize : int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE").First().com_value);

            SelectListData sld = new SelectListData(cm);
            var termTypeItems = sld.GetList(SelectListData.Target.PAGE_SIZE, true);
            // The current page size is preselected in the drop-down.
            model.pageSizeList = new SelectListEx(termTypeItems, "Value", "Text", model.pageSize.ToString());

            // 端末リスト取得
            model.term_type = "iPad";
            // Fixed filter values are placed on the model before SelectTermList reads it, so the
            // list is always queried with term type "iPad" and approver "1".
            model.approver = "1";
            model.mst_terminals = sr.SelectTermList(model, Common.getLocal(Session));

            // 端末情報画面用の条件取得
            model.mode = SystemModel.Manage.edgeOCR;

            var listItems = new SelectListData().GetList(SelectListData.TargetOfSystem.YES_NO_STATE, true);
            model.YesNoListUseEdgeOCR = new SelectListEx(listItems, "Value", "Text");
            // Must follow the terminal query, because it marks rows of mst_terminals that are in
            // the session selection.
            this.SetTermIdSelectStatus(model);
            model.EdgeOCREnable = license.EdgeOCR;
            model.EdgeOCRTokenIdSubstring = license.EdgeOCRTokenIdSubstring;
            model.EdgeOCRTerminalUseCount = sr.GetEdgeOCRTerminalUseCount();
            // A license without a terminal limit is shown as 0.
            model.EdgeOCRLicenseCount = license.EdgeOCRLimited.GetValueOrDefault();
            model.EdgeOCRExpire = license.EdgeOCRExpire;
            model.EdgeocrInfo = sr.GetEdgeOCRInfo();
        }

        /// <summary>
        /// Sessionで保存している選択中の値を保存する
        /// </summary>
        /// <param name="termIds"></param>
        private void SaveSelectedTermId(string termIds)
        {
            string sessionTempKeyTermId = SESSION_EDGEOCR_SELECTED_TERM_ID;
            // Creates the list even when no changes are posted, so later readers find a list
            // rather than null.
            if (Session[sessionTempKeyTermId] == null)
            {
                Session[sessionTempKeyTermId] = new List<int>();
            }

            if (string.IsNullOrEmpty(termIds)) return;

            var refList = Session[sessionTempKeyTermId] as List<int>;
            // Input is comma-separated "id:status" pairs. For example, "12:true,15:false" removes
            // 12 and 15 if present and then adds 12 back. Entries without a colon are skipped, and
            // a non-numeric id throws.
            foreach (var chkStatus in termIds.Split(','))
            {
                if (chkStatus.Split(':').Count() <= 1) continue;

                var id = int.Parse(chkStatus.Split(':')[0]);
                var status = chkStatus.Split(':')[1].ToUpper();

                // Each id is removed before it may be added, so an id added here appears only once
                // in the list.
                if (refList.Where(child => child == id).Count() > 0)
                {
                    refList.Remove(id);
                }
                if (status == "TRUE")
                {
                    refList.Add(id);
                }
            }
            Session[sessionTempKeyTermId] = refList;
        }

        /// <summary>
        /// チェックボックスの値を上書きする
        /// </summary>
        /// <param name="model"></param>
        private void SetTermIdSelectStatus(SystemEdgeOCRCredentialModel model)
        {
            if (Session[SESSION_EDGEOCR_SELECTED_TERM_ID] == null) return;

            foreach (var term in model.mst_terminals)
            {
                // Only sets boxes to checked. Rows not in the selection keep the value they
                // already have.
                if ((Session[SESSION_EDGEOCR_SELECTED_TERM_ID] as List<int>).Contains(term.term_id))
                {
                    term.ConMasCheckBoxValue = true;
                }
            }
        }

        /// <summary>
        /// エクスポート時の判定
        /// </summary>
        /// <param name="selectList"></param>
        /// <param name="errorAct"></param>
        private void ValidateExportEdgeOCRCredentialFile(List<int> selectList, out string errorAct)
        {
            // Both checks run. If both hold, OVER_LIMIT wins; for example, with a limit of 5,
            // selecting 6 terminals gives OVER_LIMIT.
            errorAct = string.Empty;
            if (!selectList.Any())
            {
                errorAct = "NONE_SELECT";
            }

            if (selectList.Count > new LicenseManager().EdgeOCRLimited.Value)
            {
                errorAct = "OVER_LIMIT";
            }
        }

        /// <summary>
        /// EdgeOCR認証情報アップロードファイルチェック
        /// </summary>
        /// <returns></returns>
        private bool IsValidEdgeOCRCredentialFile(out EdgeOCRCredentialImportFileModel model)
        {
            model = new EdgeOCRCredentialImportFileModel();
            var externalData = Request.Files;
            // Only the first uploaded file is read. Without one, the no-file message is added.
            if (externalData == null || externalData.Count == 0 || externalData[0].ContentLength < 0)
            {
                ModelState.AddModelError("", IRResource.DataInputNoFileMessage);
                return false;
            }
            var uploadFile = externalData[0];
            try
            {
                // Inside this block, sr is the StreamReader and hides the controller's sr field.
                // After the block, sr again means the field used for terminal lookups.
                using (var sr = new StreamReader(uploadFile.InputStream))
                {
                    model = JsonConvert.DeserializeObject<EdgeOCRCredentialImportFileModel>(sr.ReadToEnd());
                }
            }
            catch (JsonException)
            {
                ModelState.AddModelError("", IRResource.EdgeOCRErrorMessageInvalidFileFormat);
                return false;
            }

            // Deserializing text that holds no JSON object yields null, which is reported as an
            // invalid format.
            if (model == null)
            {
                ModelState.AddModelError("", IRResource.EdgeOCRErrorMessageInvalidFileFormat);
                return false;
            }

            // Maps each registered "iPad" terminal id to its physical id. It is used for the
            // existence check and the final rewrite.
            var categoryTerminalIds = sr.GetTerminalIdsForValidation("iPad");
            var license = new LicenseManager();

            // Every check runs and adds its reason, so the log lists all problems while the user
            // sees one general message.
            List<string> badReasonList = new List<string>();
            if (string.IsNullOrEmpty(model.EdgeOCRTokenId))
            {
                badReasonList.Add("EdgeOCR token id is empty");
            }

            // A mismatch is checked only when the token is present, so an empty token is reported
            // once.
            if (!string.IsNullOrEmpty(model.EdgeOCRTokenId) && model.EdgeOCRTokenId != license.EdgeOCRTokenId)
            {
                badReasonList.Add("EdgeOCR token id mismatch");
            }

            if (string.IsNullOrEmpty(model.EdgeOCRCertificate))
            {
                badReasonList.Add("EdgeOCR certificate is empty");
            }

            if (model.Terminals == null || model.Terminals.Count == 0)
            {
                badReasonList.Add("Terminals are empty");
            }

            if (model.Terminals != null && model.Terminals.Any(terminal =>
            {
                int res;
                return !int.TryParse(terminal.TerminalId, out res);
            }))
            {
                badReasonList.Add("Any terminal id are not the number");
            }

            if (model.Terminals != null && model.Terminals.Any(terminal => string.IsNullOrEmpty(terminal.PhysicalId)))
            {
                badReasonList.Add("Any physical id are empty");
            }

            // The existence check runs only when every id is numeric, so int.Parse below cannot
            // throw.
            if (model.Terminals != null &&
                model.Terminals.All(terminal =>
                {
                    int res;
                    return int.TryParse(terminal.TerminalId, out res);
                }) &&
                model.Terminals.Select(terminal => int.Parse(terminal.TerminalId)).Any(termId => !categoryTerminalIds.ContainsKey(termId)))
            {
                badReasonList.Add("Contains non-existent id");
            }

            // With a limit of 10, a file listing 11 terminals is rejected.
            if (model.Terminals != null && model.Terminals.Count > license.EdgeOCRLimited.Value)
            {
                badReasonList.Add("Terminals exceed the number of limit");
            }

            if (badReasonList.Any())
            {
                MvcApplication.logger.Error(string.Join(",", badReasonList));
                ModelState.AddModelError("", IRResource.EdgeOCRErrorMessageInvalidLicenseInfomation);
                return false;
            }

            // After all checks pass, each PhysicalId from the file is replaced by the physical id
            // stored for that terminal. The file's values only need to be non-empty.
            foreach (var terminal in model.Terminals)
            {
                terminal.PhysicalId = categoryTerminalIds[int.Parse(terminal.TerminalId)];
            }

            return true;
        }


        #endregion
    }
}
