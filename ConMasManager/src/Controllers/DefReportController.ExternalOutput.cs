/*
 * Configures external output for report definitions: which external systems are enabled, and the
 * Google Drive or Box folder each definition writes to. Every action first drops non-Ajax
 * requests, then reads the user's role row for the definition and renders the RoleError partial
 * when the rights are missing. Post actions branch on model.Mode ("delete",
 * "changeFolderSelectType", "regist"), set the mode back to "edit" and rerender on input errors,
 * and redirect to the matching action after a database write. The Google Drive folder tree is
 * cached in session under "GoogleDriveFolderList", and tree expansion and open/close toggles
 * change nodes of that cached list and store it back.
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Common.Google;
using Wellarix.BrilaTra.Common.Linkage;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Util;
using ConMasManager.Models;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace ConMasManager.Controllers
{
    /// <summary>
    /// 帳票定義コントローラー
    /// </summary>
    public partial class DefReportController : Controller
    {
        #region 外部出力規約処理

        /// <summary>
        /// Googleドライブ出力規約 規約保存
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditGoogleDrive(DefReportExternalOutputFolderModel model)
        {
            // Non-Ajax requests get an empty response, so this action only answers the dialog's
            // partial-page posts.
            if (!Request.IsAjaxRequest()) return new EmptyResult();

            try
            {
                MvcApplication.logger.Debug("Start");

                // Saving requires a role row whose role_update is "1" and role_def_update_manager
                // set on the model's RoleManager. A null or empty table counts as no right.
                var utility = new ConMasUtility(cm);

                // 帳票定義更新権限を持っているかチェック
                using (DataTable dt = utility.GetReportRole(model.DefTopId, ConMasUtility.DefRepType.Defreport, ConMasManager.Models.Common.GetUserID(User.Identity.Name)))
                    if (dt == null || dt.Rows.Count == 0 || dt.Rows[0]["role_update"].ToString() != "1" || !model.RoleManager.role_def_update_manager)
                        return PartialView("RoleError");

                // 削除
                if (model.Mode == "delete")
                {
                    // Deletion runs before any Google API call, so a stored setting can be removed
                    // even when Drive credentials are missing or authorization fails. The redirect
                    // then reloads the screen without the setting.
                    DefExternalOutputFolderManager.Delete(cm, model.DefTopId, (int)ExternalOutputConstants.ExternalSystemType.GoogleDrive);
                    return RedirectToAction("EditGoogleDrive", new { defTopId = model.DefTopId });
                }

                // GoogleDriveのマネージャ
                ConMasGoogleApiManager googleApiManager = ConMasGoogleApiManagerFactory.CreateManager(cm, ConMasManager.Models.Common.GetUserID(User.Identity.Name), Request.UserHostName);

                // Googleドライブが使えない場合
                if (googleApiManager == null)
                {
                    // Each error path resets Mode to "edit" so the rerendered partial shows the
                    // input form again instead of replaying the posted action.
                    model.Mode = "edit";
                    ModelState.AddModelError("", IRResource.ErrorNoneCredential);
                    return PartialView(model);
                }

                // 認証
                var tokenInfo = googleApiManager.Authorize();

                // A null or empty token collection counts as a failed authorization, and the
                // posted mode is not processed.
                if (tokenInfo == null || tokenInfo.Count == 0)
                {
                    model.Mode = "edit";
                    ModelState.AddModelError("", IRResource.ErrorFailedAuthorize);
                    return PartialView(model);
                }

                // モードより入力チェック
                if (model.Mode == "changeFolderSelectType")
                {
                    // Switching between tree selection and typed folder ID only rebuilds the view,
                    // and nothing is saved in this branch.
                    model.Mode = "edit";
                    // フォルダ選択する場合
                    if (model.FolderSelectType == ExternalOutputConstants.OutputFolderSelectType.FolderSelect)
                    {
                        // The list comes from the session cache when one exists, so folders the
                        // user has already expanded stay expanded across this postback.
                        List<ExternalOutputFileData> dataList = GetGoogleDriveDataList();
                        if (dataList != null)
                        {
                            // モデルにフォルダ情報を入れる
                            model.FileDataList = dataList;

                            // モデルに出力先フォルダ情報がある場合は、表示ツリーの出力を行う
                            if (!string.IsNullOrEmpty(model.BaseFolderId))
                            {
                                // Turns the stored folder ID into a drive/folder path for the
                                // tree. When that path comes back empty, for example for an ID the
                                // manager cannot resolve, BaseFolderId is cleared so the view
                                // shows no selection it cannot locate.
                                model.CurrentFolderPath = GetGoogleDriveFolderIdPath(model.BaseFolderId);

                                // 外部エラーで取れない場合は、クリアしておく
                                if (string.IsNullOrEmpty(model.CurrentFolderPath)) model.BaseFolderId = null;
                            }
                        }
                    }

                    return PartialView(model);
                }

                else if (model.Mode == "regist")
                {
                    // 入力チェック
                    model.Mode = "edit";
                    // On a validation failure the same folder tree is rebuilt as in the
                    // changeFolderSelectType branch, so the user can correct the choice without
                    // losing the tree.
                    if (!ValidateGoogleDrive(model))
                    {
                        // フォルダ選択する場合
                        if (model.FolderSelectType == ExternalOutputConstants.OutputFolderSelectType.FolderSelect)
                        {
                            List<ExternalOutputFileData> dataList = GetGoogleDriveDataList();
                            if (dataList != null)
                            {
                                // モデルにフォルダ情報を入れる
                                model.FileDataList = dataList;

                                // モデルに出力先フォルダ情報がある場合は、表示ツリーの出力を行う
                                if (!string.IsNullOrEmpty(model.BaseFolderId))
                                {
                                    model.CurrentFolderPath = GetGoogleDriveFolderIdPath(model.BaseFolderId);

                                    // 外部エラーで取れない場合は、クリアしておく
                                    if (string.IsNullOrEmpty(model.CurrentFolderPath)) model.BaseFolderId = null;
                                }
                            }
                        }
                        return PartialView(model);
                    }

                    // 登録または更新する
                    var now = DateTime.Now;
                    // The register and update stamps get the same host name, user ID and
                    // timestamp. The redirect follows only when this call returns without
                    // throwing.
                    DefExternalOutputFolderManager.Upsert(cm,
                        new DefExternalOutputFolder()
                        {
                            DefTopId = model.DefTopId,
                            SystemType = (int)ExternalOutputConstants.ExternalSystemType.GoogleDrive,
                            BaseFolderId = model.BaseFolderId,
                            FolderSelectType = (int)model.FolderSelectType,
                            OutputFolderPath = model.OutputFolderPath,
                            SysRegistTerm = Request.UserHostName,
                            SysRegistUser = ConMasManager.Models.Common.GetUserID(User.Identity.Name),
                            SysRegistTime = now,
                            SysUpdateTerm = Request.UserHostName,
                            SysUpdateUser = ConMasManager.Models.Common.GetUserID(User.Identity.Name),
                            SysUpdateTime = now
                        });
                    // Redirecting after the write means a browser refresh does not post the form
                    // again.
                    return RedirectToAction("EditGoogleDrive", new { defTopId = model.DefTopId });
                }

                // Any other Mode value, such as "edit", just rerenders the posted model once the
                // role and authorization checks have passed.
                return PartialView(model);
            }
            catch (Exception exp)
            {
                // Any exception, Google API failures included, is logged with the client host name
                // and shown as a generic server error on the posted model.
                MvcApplication.logger.Error(Request.UserHostName, exp);
                ModelState.AddModelError("", IRResource.serverError);
                return PartialView(model);
            }
        }

        /// <summary>
        /// Googleドライブ入力チェック
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private bool ValidateGoogleDrive(DefReportExternalOutputFolderModel model)
        {
            // Creates and authorizes its own manager rather than receiving the caller's. The rules
            // run in order, and the first one that fails adds a single model error and returns
            // false.
            try
            {
                // GoogleDriveのマネージャ
                ConMasGoogleApiManager googleApiManager = ConMasGoogleApiManagerFactory.CreateManager(cm, ConMasManager.Models.Common.GetUserID(User.Identity.Name), Request.UserHostName);

                // Googleドライブが使えない場合
                if (googleApiManager == null)
                {
                    ModelState.AddModelError("", IRResource.ErrorNoneCredential);
                    return false;
                }

                // 認証
                var tokenInfo = googleApiManager.Authorize();

                if (tokenInfo == null || tokenInfo.Count == 0)
                {
                    ModelState.AddModelError("", IRResource.ErrorFailedAuthorize);
                    return false;
                }

                // A missing folder ID gets a message that depends on the input style: the "select"
                // wording for tree selection, the "required" wording for typed IDs. Both use the
                // base-folder label formatted with the Google Drive name.
                if (string.IsNullOrEmpty(model.BaseFolderId))
                {
                    var label = string.Format(IRResource.OutputBaseFolder, IRResource.GoogleDrive);
                    var message = model.FolderSelectType == ExternalOutputConstants.OutputFolderSelectType.FolderSelect
                        ? string.Format(IRResource.MSG_REQUIRED_SELECT, label)
                        : string.Format(IRResource.MSG_REQUIRED, label);
                    ModelState.AddModelError("BaseFolderId", message);
                    return false;
                }

                // Existence is checked only for typed IDs, because a tree-selected ID comes from
                // the Drive listing. An unknown typed ID gets the spelling-miss message for the
                // folder ID field.
                if (model.FolderSelectType == ExternalOutputConstants.OutputFolderSelectType.FolderId)
                {
                    if (!googleApiManager.IsExistFolder(model.BaseFolderId))
                    {
                        ModelState.AddModelError("BaseFolderId", string.Format(IRResource.MSG_SPELL_MISS, IRResource.FolderId));
                        return false;
                    }
                }

                // Both input styles must pass the edit-permission check, so a folder the user can
                // list but not edit is rejected.
                if (!googleApiManager.IsEditableFolder(model.BaseFolderId))
                {
                    ModelState.AddModelError("BaseFolderId", IRResource.ErrorRoleFolderEdit);
                    return false;
                }
            }
            catch (GoogleAuthorizeException)
            {
                // Only GoogleAuthorizeException becomes a validation error here. Other exceptions
                // propagate to EditGoogleDrive's catch and show as a server error.
                ModelState.AddModelError("", IRResource.ErrorFailedAuthorize);
                return false;
            }

            // Reached only when the manager exists, authorization succeeded and the folder passed
            // every applicable check.
            return true;
        }

        /// <summary>
        /// Googleドライブフォルダ一覧のデータを取得する
        /// </summary>
        /// <returns></returns>
        private List<ExternalOutputFileData> GetGoogleDriveDataList()
        {
            // Returns the cached tree when the session holds one. Otherwise the top-level Drive
            // folders are fetched once and cached for later expansion requests.
            var dataList = new List<ExternalOutputFileData>();
            if (Session["GoogleDriveFolderList"] != null)
            {
                dataList = (List<ExternalOutputFileData>)Session["GoogleDriveFolderList"];
            }
            else
            {
                ConMasGoogleApiManager googleApiManager = ConMasGoogleApiManagerFactory.CreateManager(cm, ConMasManager.Models.Common.GetUserID(User.Identity.Name), Request.UserHostName);
                // When no manager can be created, the empty list is returned without caching it,
                // so a later call tries the fetch again.
                if (googleApiManager == null) return dataList;
                dataList = googleApiManager.GetGoogleDriveFolders().ToList();

                // Later actions look up nodes in this list, change them and write the list back
                // under the same key.
                Session.Add("GoogleDriveFolderList", dataList);
            }

            return dataList;
        }

        /// <summary>
        /// GoogleDriveのフォルダIDからフォルダ階層を取得
        /// </summary>
        /// <param name="folderId"></param>
        /// <returns></returns>
        public string GetGoogleDriveFolderIdPath(string folderId)
        {
            // GoogleDriveのマネージャ
            ConMasGoogleApiManager googleApiManager = ConMasGoogleApiManagerFactory.CreateManager(cm, ConMasManager.Models.Common.GetUserID(User.Identity.Name), Request.UserHostName);
            // Returns an empty string when no manager can be created. Callers treat an empty
            // result as "not found" and clear the selected folder.
            if (googleApiManager != null) return googleApiManager.GetDriveAndFolderIdPath(folderId);
            else return string.Empty;
        }

        #region GoogleDriveフォルダ選択

        /// <summary>
        /// GoogleDriveフォルダ選択(ツリービューに展開した時)
        /// </summary>
        /// <param name="editTreeDriveId">要求したドライブID</param>
        /// <param name="editTreeFolderId">要求したフォルダID</param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditGoogleDriveTree(string editTreeDriveId, string editTreeFolderId)
        {
            if (!Request.IsAjaxRequest()) return new EmptyResult();

            // Initialized before the try so the catch can still render the tree partial when
            // loading fails.
            List<ExternalOutputFileData> dataList = new List<ExternalOutputFileData>();

            try
            {
                // 今まで展開したフォルダ一覧を取得
                dataList = GetGoogleDriveDataList();

                // 指定されたフォルダの子ノードを取得
                var children = new List<ExternalOutputFileData>();
                ConMasGoogleApiManager googleApiManager = ConMasGoogleApiManagerFactory.CreateManager(cm, ConMasManager.Models.Common.GetUserID(User.Identity.Name), Request.UserHostName);
                // Without a manager the children list stays empty, so the folder is opened with no
                // children.
                if (googleApiManager != null) children = googleApiManager.GetGoogleDriveFolders(editTreeDriveId, editTreeFolderId);

                // 子ノードをセットして一覧に置き換える
                var data = GetGoogleDriveFileData(editTreeFolderId, dataList);
                // When the requested folder ID is not in the cached tree, the fetched children are
                // discarded and the list comes back unchanged. An empty child list is stored as
                // null; for example, a folder with no subfolders ends with Children null and
                // Closed false.
                if (data != null)
                {
                    data.Children = children.Count > 0 ? children : null;
                    data.Closed = false;
                }
                // Writes the updated list back under the same key, so the next expansion or
                // rerender starts from this state.
                Session["GoogleDriveFolderList"] = dataList;

                // 置き換えたフォルダリストを返して、子フォルダを展開する
                return PartialView("EditGoogleDrive_TreeMain", dataList);
            }
            catch (Exception exp)
            {
                MvcApplication.logger.Error(Request.UserHostName, exp);
                ModelState.AddModelError("", IRResource.serverError);
                return PartialView("EditGoogleDrive_TreeMain", dataList);
            }
        }

        /// <summary>
        /// GoogleDriveフォルダ状態保存
        /// </summary>
        /// <param name="folderId">開閉フォルダID</param>
        /// <param name="isClosed">true(フォルダ閉)、false(フォルダ開)</param>
        [HttpPost]
        public ActionResult SetStateGoogleDriveFolder(string folderId, bool isClosed)
        {
            // Nothing is changed when no tree has been cached; the same empty JSON result is
            // returned either way.
            if (!Request.IsAjaxRequest()) return new EmptyResult();

            if (Session["GoogleDriveFolderList"] != null)
            {
                List<ExternalOutputFileData> dataList = (List<ExternalOutputFileData>)Session["GoogleDriveFolderList"];
                // The stored open/closed state is what later rerenders from the cache show, for
                // example after changeFolderSelectType.
                var data = GetGoogleDriveFileData(folderId, dataList);
                if (data != null)
                {
                    // 受け取ったフォルダデータの開閉状態を保存
                    data.Closed = isClosed;
                }
                Session["GoogleDriveFolderList"] = dataList;
            }

            // The empty JsonResult only acknowledges the call, and the client receives no data.
            return new JsonResult();
        }

        /// <summary>
        /// 対象のフォルダIDの情報を取得する(ツリー再帰対応)
        /// </summary>
        /// <param name="folderId"></param>
        /// <param name="children"></param>
        /// <returns></returns>
        private ExternalOutputFileData GetGoogleDriveFileData(string folderId, List<ExternalOutputFileData> children)
        {
            // Searches depth-first, each node before its children, in list order, so the first
            // node with the ID wins when IDs repeat. It returns the node object held in the list,
            // which is why callers' changes reach the cached tree. Null means no match, and an
            // empty list yields null at once.
            foreach (var child in children)
            {
                if (child.Id == folderId) return child;

                // Descends only into non-empty Children; a folder opened with no subfolders holds
                // null there, as EditGoogleDriveTree sets it.
                if (child.Children != null && child.Children.Count > 0)
                {
                    var ret = GetGoogleDriveFileData(folderId, child.Children);
                    if (ret != null) return ret;
                }
            }
            return null;
        }

        #endregion

        /// <summary>
        /// 外部出力規約リンク表示
        /// </summary>
        /// <param name="defTopId">帳票定義先頭ID</param>
        /// <param name="mode">inpdate:入力 disp:表示</param>
        /// <returns></returns>
        public ActionResult EditExternalOutput(int defTopId, string mode)
        {
            if (!Request.IsAjaxRequest()) return new EmptyResult();

            // Built before the try so the catch block can still render it.
            var model = new DefReportExternalOutputModel { DefTopId = defTopId, Mode = mode };

            try
            {
                MvcApplication.logger.Debug("Start");

                var utility = new ConMasUtility(cm);

                // 帳票定義更新権限を持っているかチェック
                using (DataTable dt = utility.GetReportRole(defTopId, ConMasUtility.DefRepType.Defreport, ConMasManager.Models.Common.GetUserID(User.Identity.Name)))
                {
                    // RoleUpdate is stored before the access test, so the view can tell read-only
                    // from editable; it is an empty string when no role row exists. Viewing needs
                    // role_read or role_update equal to "1" plus IsReferDef. For example,
                    // role_read "1" and role_update "0" passes with RoleUpdate "0".
                    model.RoleUpdate = (dt == null || dt.Rows.Count == 0) ? string.Empty : dt.Rows[0]["role_update"].ToString();
                    if (dt == null || dt.Rows.Count == 0 || (dt.Rows[0]["role_read"].ToString() != "1" && dt.Rows[0]["role_update"].ToString() != "1") || !model.RoleManager.IsReferDef)
                        return PartialView("RoleError");
                }

                // 外部出力規約の情報がある場合は取得する
                var defExternalOutput = DefExternalOutputManager.SelectByDefTopId(cm, defTopId);
                // With no stored row, the enable flags and both options stay as the model
                // initializes them.
                if (defExternalOutput != null)
                {
                    // 数値から外部出力規約のフラグを取得する
                    int eInt = defExternalOutput.EnabledSystemTypes ?? 0;
                    ExternalOutputConstants.ExternalSystemType e;
                    // A null EnabledSystemTypes counts as 0. The integer goes through
                    // Enum.TryParse as its decimal string, and each destination is read with
                    // HasFlag. The two options read true only for a stored 1, so 0 or any other
                    // value gives false.
                    if (Enum.TryParse(eInt.ToString(), out e))
                    {
                        model.IsEnabledGoogleDrive = e.HasFlag(ExternalOutputConstants.ExternalSystemType.GoogleDrive);
                        model.IsEnabledBox = e.HasFlag(ExternalOutputConstants.ExternalSystemType.Box);
                        model.IsEnabledBim360 = e.HasFlag(ExternalOutputConstants.ExternalSystemType.BIM360);
                        model.IsEnabledIWpro = e.HasFlag(ExternalOutputConstants.ExternalSystemType.IWpro);
                    }

                    // 削除フラグは、数値から、論理値型に変換する 0：false, 1：true
                    model.DeleteServerFiles = defExternalOutput.DeleteServerFiles == 1;
                    // 処理継続フラグ設定
                    model.IsContinueIfError = defExternalOutput.IsContinueIfError == 1;
                }

                return PartialView(model);
            }
            catch (Exception exp)
            {
                MvcApplication.logger.Error(Request.UserHostName, exp);
                ModelState.AddModelError("", IRResource.serverError);
                return PartialView(model);
            }
            finally
            {
                // The finally runs on every exit, including the RoleError return and the catch,
                // and disposes cm when it is not null.
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// 外部出力規約 規約保存
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditExternalOutput(DefReportExternalOutputModel model)
        {
            if (!Request.IsAjaxRequest()) return new EmptyResult();

            try
            {
                MvcApplication.logger.Debug("Start");

                var utility = new ConMasUtility(cm);

                // 帳票定義更新権限を持っているかチェック
                using (DataTable dt = utility.GetReportRole(model.DefTopId, ConMasUtility.DefRepType.Defreport, ConMasManager.Models.Common.GetUserID(User.Identity.Name)))
                    if (dt == null || dt.Rows.Count == 0 || dt.Rows[0]["role_update"].ToString() != "1" || !model.RoleManager.role_def_update_manager)
                        return PartialView("RoleError");

                // GoogleドライブとBoxとBim360のチェック
                if (model.IsEnabledGoogleDrive && model.IsEnabledBox && model.IsEnabledBim360)
                {
                    // Only the combination of Google Drive, Box and BIM360 all checked is
                    // rejected, with a limit of "2" in the message. Any two of them pass, and
                    // IWpro is not counted here.
                    model.Mode = "edit";
                    ModelState.AddModelError("", string.Format(IRResource.MessageSelectLimit, IRResource.OutputDestinationToLinkage, "2"));
                    return PartialView(model);
                }
                // IWproのチェック
                if (model.IsEnabledIWpro && model.DeleteServerFiles)
                {
                    // IWpro cannot be combined with deleting server files, but either one alone is
                    // accepted.
                    model.Mode = "edit";
                    ModelState.AddModelError("", IRResource.MessageNotAllowedDeleteAutoOutputFiles);
                    return PartialView(model);
                }

                // 外部出力規約情報をDB登録する
                ExternalOutputConstants.ExternalSystemType sysType = 0;
                // The enabled systems are combined by bitwise OR starting from 0. For example, Box
                // plus IWpro stores the OR of those two members, and nothing checked stores 0.
                if (model.IsEnabledGoogleDrive) sysType |= ExternalOutputConstants.ExternalSystemType.GoogleDrive;
                if (model.IsEnabledBox) sysType |= ExternalOutputConstants.ExternalSystemType.Box;
                if (model.IsEnabledBim360) sysType |= ExternalOutputConstants.ExternalSystemType.BIM360;
                if (model.IsEnabledIWpro) sysType |= ExternalOutputConstants.ExternalSystemType.IWpro;
                var term = Request.UserHostName;
                var user = ConMasManager.Models.Common.GetUserID(User.Identity.Name);
                var now = DateTime.Now;
                // The booleans are stored as 1 or 0, which matches the "== 1" test the GET
                // overload applies when it reads them back.
                DefExternalOutputManager.Upsert(cm,
                    new DefExternalOutput()
                    {
                        DefTopId = model.DefTopId,
                        EnabledSystemTypes = (int)sysType,
                        DeleteServerFiles = model.DeleteServerFiles ? 1 : 0,
                        IsContinueIfError = model.IsContinueIfError ? 1 : 0,
                        SysRegistTerm = term,
                        SysRegistUser = user,
                        SysRegistTime = now,
                        SysUpdateTerm = term,
                        SysUpdateUser = user,
                        SysUpdateTime = now
                    });

                // Redirects to the GET overload, which rereads the saved row.
                return RedirectToAction("EditExternalOutput", new { defTopId = model.DefTopId });
            }
            catch (Exception exp)
            {
                MvcApplication.logger.Error(Request.UserHostName, exp);
                ModelState.AddModelError("", IRResource.serverError);
                return PartialView(model);
            }
            finally
            {
                // Same finally as the GET overload: cm is disposed on every exit, the RoleError
                // return included.
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// Box出力規約 表示
        /// </summary>
        /// <param name="defTopId">帳票定義先頭ID</param>
        /// <param name="mode">入力/表示</param>
        /// <returns></returns>
        public async Task<ActionResult> EditBoxOutput(int defTopId, string mode)
        {
            if (!Request.IsAjaxRequest()) return new EmptyResult();

            // Built before the try so the catch block can still render it.
            var model = new DefReportExternalOutputFolderModel { DefTopId = defTopId, Mode = mode };

            try
            {
                MvcApplication.logger.Debug("Start");

                var utility = new ConMasUtility(cm);

                // 帳票定義更新権限を持っているかチェック
                using (DataTable dt = utility.GetReportRole(defTopId, ConMasUtility.DefRepType.Defreport, ConMasManager.Models.Common.GetUserID(User.Identity.Name)))
                {
                    // Same access rule as the EditExternalOutput GET overload: role_read or
                    // role_update "1" plus IsReferDef. RoleUpdate is stored first so the view
                    // knows whether editing is allowed.
                    model.RoleUpdate = (dt == null || dt.Rows.Count == 0) ? string.Empty : dt.Rows[0]["role_update"].ToString();
                    if (dt == null || dt.Rows.Count == 0 || (dt.Rows[0]["role_read"].ToString() != "1" && dt.Rows[0]["role_update"].ToString() != "1") || !model.RoleManager.IsReferDef)
                        return PartialView("RoleError");
                }

                // 出力規約情報がある場合は取得する
                var defExternalOutputFolder = DefExternalOutputFolderManager.SelectByDefTopIdAndSystemType(cm, defTopId, (int)ExternalOutputConstants.ExternalSystemType.Box);
                // Restores the saved Box folder ID, selection style and output path, casting the
                // stored integer straight to the selection-type enum.
                if (defExternalOutputFolder != null)
                {
                    model.BaseFolderId = defExternalOutputFolder.BaseFolderId;
                    model.FolderSelectType = (ExternalOutputConstants.OutputFolderSelectType)defExternalOutputFolder.FolderSelectType;
                    model.OutputFolderPath = defExternalOutputFolder.OutputFolderPath;
                }

                // Drops any cached Box folder tree, so each opening of the screen builds the tree
                // again instead of reusing one from an earlier visit.
                if (Session["BoxFolderList"] != null) Session.Remove("BoxFolderList");

                // BoxのマネージャからBox使えるか判定を行う
                var boxApiManager = new ConMasBoxApiManager(cm, ConMasManager.Models.Common.GetUserID(User.Identity.Name), Request.UserHostName);
                // Boxが使えない場合
                if (!boxApiManager.IsEnabled || (await boxApiManager.GetCurrentUserInformationAsync()) == null)
                {
                    // Box counts as unusable when the manager is disabled or no current-user
                    // information comes back; user information is requested only when IsEnabled is
                    // true. Either case shows the authorize error and renders the saved settings
                    // without a tree.
                    ModelState.AddModelError("", IRResource.ErrorFailedAuthorize);
                    return PartialView(model);
                }

                // フォルダ選択する場合
                if (model.FolderSelectType == ExternalOutputConstants.OutputFolderSelectType.FolderSelect)
                {
                    // GetBoxDataList returns a task here, so the null test applies to the task and
                    // the await on the next line yields the folder list.
                    var list = GetBoxDataList();
                    if (list != null)
                    {
                        // モデルにフォルダ情報を入れる
                        model.FileDataList = await list;

                        // モデルに出力先フォルダ情報がある場合は、表示ツリーの出力を行う
                        if (!string.IsNullOrEmpty(model.BaseFolderId))
                        {
                            // Uses the same empty-path rule as Google Drive: an unresolved folder
                            // ID is cleared so no stale selection is shown.
                            model.CurrentFolderPath = await GetBoxFolderIdPath(model.BaseFolderId);

                            // 外部エラーで取れない場合は、クリアしておく
                            if (string.IsNullOrEmpty(model.CurrentFolderPath)) model.BaseFolderId = null;
                        }
                    }
                }

                return PartialView(model);
            }
            catch (Exception exp)
            {
                MvcApplication.logger.Error(Request.UserHostName, exp);
                ModelState.AddModelError("", IRResource.serverError);
                return PartialView(model);
            }
        }

        /// <summary>
        /// Box出力規約 規約保存
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> EditBoxOutput(DefReportExternalOutputFolderModel model)
        {
            if (!Request.IsAjaxRequest()) return new EmptyResult();

            try
            {
                MvcApplication.logger.Debug("Start");

                // Clears model-binding errors, so the only messages shown come from the checks in
                // this action and its validation.
                ModelState.Clear();
                var utility = new ConMasUtility(cm);

                // 帳票定義更新権限を持っているかチェック
                using (DataTable dt = utility.GetReportRole(model.DefTopId, ConMasUtility.DefRepType.Defreport, ConMasManager.Models.Common.GetUserID(User.Identity.Name)))
                    if (dt == null || dt.Rows.Count == 0 || dt.Rows[0]["role_update"].ToString() != "1" || !model.RoleManager.role_def_update_manager)
                        return PartialView("RoleError");

                // 削除
                if (model.Mode == "delete")
                {
                    // Deletion happens before any Box call, so it needs no Box connection.
                    DefExternalOutputFolderManager.Delete(cm, model.DefTopId, (int)ExternalOutputConstants.ExternalSystemType.Box);
                    return RedirectToAction("EditBoxOutput", new { defTopId = model.DefTopId });
                }

                // モードより入力チェック
                if (model.Mode == "changeFolderSelectType")
                {
                    // Unlike the Google Drive save, this action makes no availability check of its
                    // own before handling the modes.
                    model.Mode = "edit";
                    // フォルダ選択する場合
                    if (model.FolderSelectType == ExternalOutputConstants.OutputFolderSelectType.FolderSelect)
                    {
                        var list = await GetBoxDataList();
                        if (list != null)
                        {
                            // モデルにフォルダ情報を入れる
                            model.FileDataList = list;

                            // モデルに出力先フォルダ情報がある場合は、表示ツリーの出力を行う
                            if (!string.IsNullOrEmpty(model.BaseFolderId))
                            {
                                model.CurrentFolderPath = await GetBoxFolderIdPath(model.BaseFolderId);

                                // 外部エラーで取れない場合は、クリアしておく
                                if (string.IsNullOrEmpty(model.CurrentFolderPath)) model.BaseFolderId = null;
                            }
                        }
                    }

                    return PartialView(model);
                }

                // 入力チェック
                if (model.Mode == "regist")
                {
                    model.Mode = "edit";
                    // On a validation failure the folders are listed again as in the
                    // changeFolderSelectType branch, so the tree stays visible while the user
                    // corrects the input.
                    if (!await ValidateBoxOutput(model))
                    {
                        // フォルダ選択する場合
                        if (model.FolderSelectType == ExternalOutputConstants.OutputFolderSelectType.FolderSelect)
                        {
                            var list = await GetBoxDataList();
                            if (list != null)
                            {
                                // モデルにフォルダ情報を入れる
                                model.FileDataList = list;

                                // モデルに出力先フォルダ情報がある場合は、表示ツリーの出力を行う
                                if (!string.IsNullOrEmpty(model.BaseFolderId))
                                {
                                    model.CurrentFolderPath = await GetBoxFolderIdPath(model.BaseFolderId);

                                    // 外部エラーで取れない場合は、クリアしておく
                                    if (string.IsNullOrEmpty(model.CurrentFolderPath)) model.BaseFolderId = null;
                                }
                            }
                        }
                        return PartialView(model);
                    }

                    // 登録または更新する
                    var now = DateTime.Now;
                    // Saved with SystemType Box and identical register and update stamps, as in
                    // the Google Drive save.
                    DefExternalOutputFolderManager.Upsert(cm,
                        new DefExternalOutputFolder()
                        {
                            DefTopId = model.DefTopId,
                            SystemType = (int)ExternalOutputConstants.ExternalSystemType.Box,
                            BaseFolderId = model.BaseFolderId,
                            FolderSelectType = (int)model.FolderSelectType,
                            OutputFolderPath = model.OutputFolderPath,
                            SysRegistTerm = Request.UserHostName,
                            SysRegistUser = ConMasManager.Models.Common.GetUserID(User.Identity.Name),
                            SysRegistTime = now,
                            SysUpdateTerm = Request.UserHostName,
                            SysUpdateUser = ConMasManager.Models.Common.GetUserID(User.Identity.Name),
                            SysUpdateTime = now
                        });
                    return RedirectToAction("EditBoxOutput", new { defTopId = model.DefTopId });
                }

                // Any other Mode value just rerenders the posted model after the role check.
                return PartialView(model);
            }
            catch (Exception exp)
            {
                // Any exception is logged with the client host name and shown as a generic server
                // error on the posted model.
                MvcApplication.logger.Error(Request.UserHostName, exp);
                ModelState.AddModelError("", IRResource.serverError);
                return PartialView(model);
            }
        }

        #endregion
    }
}
