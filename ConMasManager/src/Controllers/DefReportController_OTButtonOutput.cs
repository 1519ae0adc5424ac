/*
 * Manages a report definition's external output folder settings for Box, BIM360 and IWpro. Box and
 * BIM360 folder trees are cached in the session and grown one node at a time: the expand actions
 * add child folders to nodes inside the cached list and write it back, and the state actions only
 * flip a node's Closed flag. The BIM360 POST action branches on Mode ("delete",
 * "changeFolderSelectType", "regist", anything else). The folder-mode helpers convert a
 * direct-entry project and folder pair to and from a combined "project|folder" key. Each
 * validation method records the first failure in ModelState and returns false, and turns any
 * exception into a logged server error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ConMasManager.Models;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Util;
using System.Threading.Tasks;
using Wellarix.BrilaTra.Properties;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Common.Linkage;
using Wellarix.BrilaTra.Common.Linkage.Bim360;
using Wellarix.BrilaTra.Common.Linkage.IWpro;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using System.Globalization;
using IRResource = Wellarix.BrilaTra.Properties.IRResources.IRResource;

namespace ConMasManager.Controllers
{
    public partial class DefReportController : Controller
    {
        /// <summary>
        ///   Box外部出力使用可否確認（フォルダ確認含む）
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private async Task<bool> ValidateBoxOutput(DefReportExternalOutputFolderModel model)
        {
            try
            {
                // The manager is built from cm, the user ID taken from the login name, and the
                // client host name, and it exists only for this validation.
                var boxApiManager = new ConMasBoxApiManager(cm, Common.GetUserID(User.Identity.Name), Request.UserHostName);

                // The Box connection must be configured and must return the current user;
                // otherwise nothing further can be checked against Box.
                if (!boxApiManager.IsEnabled || await boxApiManager.GetCurrentUserInformationAsync() == null)
                {
                    // The empty key attaches the message to the whole form rather than to a field,
                    // and no folder or path check runs after it.
                    ModelState.AddModelError("", IRResource.ErrorFailedAuthorize);
                    return false;
                }


                // Null and empty IDs are both rejected here, before any Box call that would need a
                // folder to work on.
                if (string.IsNullOrEmpty(model.BaseFolderId))
                {
                    // フォルダ選択方法に応じたエラーメッセージを設定する
                    var errorMessage = model.FolderSelectType == ExternalOutputConstants.OutputFolderSelectType.TREE_SELECT ?
                            string.Format(IRResource.MSG_REQUIRED_SELECT, string.Format(IRResource.OutputBaseFolder, "Box")) :
                            string.Format(IRResource.MSG_REQUIRED, string.Format(IRResource.OutputBaseFolder, "Box"));
                    // Keying the error to BaseFolderId lets the view show it beside that field,
                    // and "Box" fills the system name into the field label.
                    ModelState.AddModelError("BaseFolderId", errorMessage);
                    return false;
                }

                // An ID typed by hand is checked for existence; an ID chosen from the tree came
                // from Box itself, so that call is skipped.
                if (model.FolderSelectType == ExternalOutputConstants.OutputFolderSelectType.INPUT_ID)
                {
                    if (!await boxApiManager.IsExistFolderAsync(model.BaseFolderId))
                    {
                        // The user gets a misspelling message naming the folder ID field, not a
                        // server error, because a typed ID that Box does not know counts as an
                        // input mistake.
                        ModelState.AddModelError("BaseFolderId", string.Format(IRResource.MSG_SPELL_MISS, IRResource.FolderId));
                        return false;
                    }
                }


                // The folder must be writable by this user, whichever way it was chosen.
                if (!boxApiManager.IsEditableFolder(model.BaseFolderId))
                {
                    ModelState.AddModelError("BaseFolderId", IRResource.ErrorRoleFolderEdit);
                    return false;
                }


                // The output path is optional: a null or empty path skips every path check, so the
                // method returns true once the folder checks have passed.
                if (!string.IsNullOrEmpty(model.OutputFolderPath))
                {
                    // Both backslash and slash separate path levels; blank segments from doubled
                    // or trailing separators are dropped, so "a//b/" checks only "a" and "b".
                    var tokens = Regex.Split(model.OutputFolderPath, @"\\|/").Select(p => p.Trim()).Where(p => !string.IsNullOrEmpty(p));

                    // Segments are checked in order and the first failing one ends validation, so
                    // later segments are not examined or reported.
                    foreach (var token in tokens)
                    {
                        // "." and ".." are rejected so the output path cannot point at the current
                        // or parent folder of the base folder.
                        if (token == "." || token == "..")
                        {
                            // The message names the rejected segment itself. For example, "a/../b"
                            // gives the segments "a", "..", "b" and reports "..".
                            ModelState.AddModelError("OutputFolderPath", string.Format(IRResource.MessageNotSpecifiedInFolder, token));
                            return false;
                        }


                        // A new list is made for each segment, so a message lists only the
                        // elements found in the segment that failed.
                        var invalidCharList = new List<string>();

                        // サロゲートペアやローカル文字もハンドルするために、TextElementを確認する
                        TextElementEnumerator tee = StringInfo.GetTextElementEnumerator(token);
                        // Reset puts the enumerator before the first element, so the first
                        // MoveNext call yields the segment's first text element.
                        tee.Reset();
                        while (tee.MoveNext())
                        {
                            // A text element is one user-visible character. A surrogate pair, or a
                            // base letter with combining marks, comes back as a string longer than
                            // one char.
                            var te = tee.GetTextElement();

                            // 半角スペースは1文字なのでエラーにはならない
                            if (te.Length > 1)
                            {
                                // For example, a segment made of "a" and a character outside the
                                // Basic Multilingual Plane keeps "a", which has length 1, and
                                // lists the other, which has length 2 as a surrogate pair.
                                invalidCharList.Add(te);
                            }
                        }

                        // All multi-char elements of the segment are joined with commas into one
                        // message, so two such elements show as "X,Y".
                        if (invalidCharList.Count > 0)
                        {
                            ModelState.AddModelError("OutputFolderPath",
                                                     string.Format(IRResource.MessageFolderContainsInvalidChar,
                                                                   string.Join(",", invalidCharList)));
                            return false;
                        }
                    }

                }
            }
            catch (Exception e)
            {
                // Failures from the Box calls end up here. They are logged with the client host
                // name and shown only as the generic server error, so the caller sees false rather
                // than an exception.
                MvcApplication.logger.Error(Request.UserHostName, e);
                ModelState.AddModelError("", IRResource.serverError);
                return false;
            }

            // Reached only when every check has passed, including the case where no output path
            // was given.
            return true;
        }

        /// <summary>
        /// ユーザに紐づくBox上で使用可能なフォルダ（ルート下にあるフォルダ）一覧取得
        /// </summary>
        /// <returns></returns>
        private async Task<List<ExternalOutputFileData>> GetBoxDataList()
        {
            // The empty list is replaced on both branches below and only sets the variable's
            // starting value.
            var children = new List<ExternalOutputFileData>();

            // セッションの確認
            if (Session["BoxFolderList"] != null)
            {
                // A list already in the session is reused as it is, so Box root folders are not
                // fetched again while the entry stays in the session.
                children = (List<ExternalOutputFileData>)Session["BoxFolderList"];
            }
            else
            {
                var boxApiManager = new ConMasBoxApiManager(cm, Common.GetUserID(User.Identity.Name), Request.UserHostName);

                // Only when nothing is cached are the root folders fetched from Box. The result is
                // stored so that later tree expansions build on the same list.
                children = await boxApiManager.GetRootFoldersAsync();

                Session.Add("BoxFolderList", children);
            }

            return children;
        }

        /// <summary>
        /// 入力ボックス用に選択したフォルダのパス取得
        /// </summary>
        /// <returns></returns>
        public async Task<string> GetBoxFolderIdPath(string folderId)
        {
            var boxApiManager = new ConMasBoxApiManager(cm, Common.GetUserID(User.Identity.Name), Request.UserHostName);


            // The path comes straight from the Box manager; this action adds no Ajax check,
            // caching or error handling of its own.
            return await boxApiManager.GetFolderIdPathAsync(folderId);

        }

        /// <summary>
        /// ツリー上で選択したフォルダに紐づくファイル、フォルダをツリー表示させる
        /// </summary>
        /// <param name="editTreeFolderId">選択したフォルダのID</param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> EditBoxTree(string editTreeFolderId)
        {
            // Non-Ajax requests get an empty result, so the tree partial is served only to script
            // calls.
            if (Request.IsAjaxRequest())
            {
                // The list is created before the try so the catch can still render a tree: the
                // list loaded so far, or an empty one if loading failed.
                var model = new List<ExternalOutputFileData>();
                try
                {
                    // The session cache is used when present; otherwise the root folders are
                    // loaded from Box and cached.
                    model = await GetBoxDataList();

                    // 子データを取得するフォルダを選択する
                    var folder = GetBoxFileData(editTreeFolderId, model);



                    // An ID that is not in the cached tree leaves the tree unchanged, and the tree
                    // is still rendered again.
                    if (folder != null)
                    {
                        var boxApiManager = new ConMasBoxApiManager(cm, Common.GetUserID(User.Identity.Name), Request.UserHostName);
                        // ファイル、フォルダを取得し、フォルダを追加する
                        await boxApiManager.AddChildFoldersAsync(folder);
                        // Marking the node open makes the view show the children that were just
                        // added under it.
                        folder.Closed = false;
                    }

                    // The children are added to objects inside the cached list, so writing it back
                    // keeps the expanded tree for the next request.
                    Session["BoxFolderList"] = model;

                    // The whole tree is returned, not just the expanded node, so the client
                    // replaces its full tree markup.
                    return PartialView("EditBoxOutput_TreeMain", model);
                }
                catch (Exception ex)
                {
                    // The model may be partly expanded or still empty here; the view shows it with
                    // the server error message.
                    MvcApplication.logger.Error(Request.UserHostName, ex);
                    ModelState.AddModelError("", IRResource.serverError);
                    return PartialView("EditBoxOutput_TreeMain", model);
                }
            }
            else
            {
                return new EmptyResult();
            }
        }

        /// <summary>
        /// Records only the open or closed state of a node in the session tree; nothing is done
        /// when the cache is empty or the ID is not found.
        /// </summary>
        [HttpPost]
        public ActionResult SetStateBoxFolder(string folderId, bool isClosed)
        {
            // Only Ajax calls are handled; other requests get an empty result.
            if (Request.IsAjaxRequest())
            {
                if (Session["BoxFolderList"] != null)
                {
                    // The cast assumes the entry holds the list stored by the tree actions.
                    var children = (List<ExternalOutputFileData>)Session["BoxFolderList"];

                    var folder = GetBoxFileData(folderId, children);

                    if (folder != null)
                    {
                        folder.Closed = isClosed;
                    }

                    // Writing the list back stores the changed Closed flag, so the next tree
                    // render keeps the node open or closed.
                    Session["BoxFolderList"] = children;
                }
                // The response carries no data; the client learns only that the request succeeded.
                return new JsonResult();
            }
            else
            {
                return new EmptyResult();
            }

        }

        /// <summary>
        /// Depth-first search returning the first node whose Id matches; null when no node matches.
        /// </summary>
        private ExternalOutputFileData GetBoxFileData(string folderId,
                                                              List<ExternalOutputFileData> children)

        {
            // Each node is compared before its children are searched, so an ancestor with the same
            // ID is found before any descendant.
            foreach (ExternalOutputFileData child in children)
            {
                if (child.Id == folderId) return child;

                // Nodes whose Children is null or empty count as leaves and are not searched
                // further.
                if (child.Children != null && child.Children.Count > 0)
                {
                    var dir = GetBoxFileData(folderId,
                                                     child.Children);
                    // A null from a subtree means the search goes on with the next sibling.
                    if (dir != null) return dir;
                }
            }



            return null;
        }



        /// <summary>
        ///  BIM360外部出力画面初期表示 
        /// </summary>
        /// <returns></returns>
        public ActionResult EditBim360Output(int defTopId, string mode)
        {
            if (Request.IsAjaxRequest())
            {
                // The model is built before the try, so error paths still render the screen with
                // the requested DefTopId and Mode.
                var model = new DefReportExternalOutputFolderModel { DefTopId = defTopId, Mode = mode };
                try
                {
                    MvcApplication.logger.Debug("Start");

                    // The role lookup gets the definition ID, the report type and the user ID; the
                    // using block disposes the returned table.
                    var util = new ConMasUtility(cm);

                    // ロール取得
                    using (var dt = util.GetReportRole(defTopId, ConMasUtility.DefRepType.Report, Common.GetUserID(User.Identity.Name)))
                    {
                        // RoleUpdate is empty when no role row exists; the view receives it even
                        // though the request is then refused.
                        model.RoleUpdate = dt == null || dt.Rows.Count == 0 ? string.Empty : dt.Rows[0]["role_update"].ToString();

                        // ロール情報がない場合、参照権限がない場合はエラー
                        if ((dt == null || dt.Rows.Count == 0 ||
                            (dt.Rows[0]["role_read"].ToString() != "1" && dt.Rows[0]["role_update"].ToString() != "1"))
                            || !model.RoleManager.IsReferDef)
                        {
                            // The role error view replaces the whole screen. For example,
                            // role_read "0" with role_update "1" passes, while "0" with "0" fails,
                            // as does a missing row or a false IsReferDef.
                            return PartialView("RoleError");
                        }
                    }

                    // The stored BIM360 row for this definition is loaded if there is one; with no
                    // row the model keeps its defaults.
                    var extOutputFolder = DefExternalOutputFolderManager.SelectByDefTopIdAndSystemType(cm, defTopId, (int)ExternalOutputConstants.ExternalSystemType.Bim360);

                    if (extOutputFolder != null)
                    {
                        // A direct-entry save writes this ID as "project|folder"; the folder-mode
                        // helpers below split it or keep it as it is.
                        model.BaseFolderId = extOutputFolder.BaseFolderId;
                        model.FolderSelectType = (ExternalOutputConstants.OutputFolderSelectType)extOutputFolder.FolderSelectType;
                        model.OutputFolderPath = extOutputFolder.OutputFolderPath;
                    }

                    // セッション情報の初期化
                    if (Session["Bim360FolderList"] != null) Session.Remove("Bim360FolderList");

                    // The manager is created after the session tree has been cleared, so the tree
                    // helper fetches fresh root folders through it when the screen opens.
                    var bim360ApiManager = new ConMasBim360ApiManager(cm, Common.GetUserID(User.Identity.Name),
                                                                      Request.UserHostName);

                    // Bim360APIの認証が行われているかチェック
                    if (!bim360ApiManager.IsEnabled)
                    {
                        // The screen is still shown with the stored settings, but without a tree
                        // or a project list.
                        ModelState.AddModelError("", IRResource.ErrorFailedAuthorize);
                        return PartialView(model);
                    }

                    if (model.FolderSelectType == ExternalOutputConstants.OutputFolderSelectType.TREE_SELECT)
                    {
                        // false keeps the stored key as it is and uses it to look up the displayed
                        // folder path.
                        SetBim360FolderSelectTypeTree(model,bim360ApiManager,false);
                    }
                    else
                    {

                        // true splits the stored combined key back into the project dropdown value
                        // and the bare folder ID for direct entry.
                        SetBim360FolderSelectTypeInputId(model, bim360ApiManager.TargetHubAndProjects.Projects, true);
                    }

                    return PartialView(model);
                }
                catch (Exception ex)
                {
                    MvcApplication.logger.Error(Request.UserHostName, ex);
                    ModelState.AddModelError("", IRResource.serverError);
                    return PartialView(model);
                }
            }
            else
            {
                return new EmptyResult();
            }
        }

        /// <summary>
        /// BIM360外部出力画面編集
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditBim360Output(DefReportExternalOutputFolderModel model)
        {

            if (Request.IsAjaxRequest())
            {
                try
                {
                    // Logs only the literal "Start" at debug level, with no request details.
                    MvcApplication.logger.Debug("Start");

                    // エラーの場合返却するためクリア
                    ModelState.Clear();

                    // The role check repeats on every POST, because the form can be posted without
                    // first loading the GET screen.
                    var util = new ConMasUtility(cm);

                    // ロール取得
                    using (var dt = util.GetReportRole(model.DefTopId, ConMasUtility.DefRepType.Report, Common.GetUserID(User.Identity.Name)))
                    {
                        // ロール情報がない場合、更新権限がない場合はエラー
                        if ((dt == null || dt.Rows.Count == 0 ||
                            dt.Rows[0]["role_update"].ToString() != "1")
                            || !model.RoleManager.role_def_update_manager)
                        {
                            // Saving or deleting needs role_update "1" and the definition update
                            // permission; read rights alone pass the GET screen but not this one.
                            return PartialView("RoleError");
                        }
                    }

                    // 削除時
                    if (model.Mode == "delete")
                    {
                        // Deleting removes only the BIM360 setting of this definition and then
                        // reloads the screen empty.
                        DefExternalOutputFolderManager.Delete(cm, model.DefTopId, (int)ExternalOutputConstants.ExternalSystemType.Bim360);

                        // The redirect runs the GET action with no mode, which clears the cached
                        // tree and shows the now empty setting.
                        return RedirectToAction("EditBim360Output",
                                                new
                                                {
                                                    defTopId = model.DefTopId
                                                });
                    }

                    // One manager serves the mode switch, validation and the helper calls below.
                    var bim360ApiManager = new ConMasBim360ApiManager(cm, Common.GetUserID(User.Identity.Name), Request.UserHostName);

                    // 変更時
                    if (model.Mode == "changeFolderSelectType")
                    {
                        // Mode is set to "edit" so the returned screen is back in its normal
                        // editing state.
                        model.Mode = "edit";

                        if (model.FolderSelectType == ExternalOutputConstants.OutputFolderSelectType.TREE_SELECT)
                        {
                            // true joins the posted ProjectId and bare folder ID into the combined
                            // key that the tree uses.
                            SetBim360FolderSelectTypeTree(model, bim360ApiManager,true);
                        }
                        else
                        {
                            // true splits a posted combined tree key into ProjectId and bare
                            // folder ID for the two input fields.
                            SetBim360FolderSelectTypeInputId(model, bim360ApiManager.TargetHubAndProjects.Projects, true);
                        }

                        return PartialView(model);
                    }

                    // 使用可否確認
                    if (model.Mode == "regist")
                    {
                        // Mode is set to "edit" before validating, so a failed save returns the
                        // screen in editing state.
                        model.Mode = "edit";

                        // On a validation failure the dropdown or tree is rebuilt without key
                        // conversion, since the posted values are already in the form that the
                        // view uses.
                        if (!ValidateBim360Output(model,bim360ApiManager))
                        {
                            if (model.FolderSelectType == ExternalOutputConstants.OutputFolderSelectType.TREE_SELECT)
                            {
                                SetBim360FolderSelectTypeTree(model, bim360ApiManager,false);
                            }
                            else
                            {
                                SetBim360FolderSelectTypeInputId(model, bim360ApiManager.TargetHubAndProjects.Projects, false);
                            }

                            return PartialView(model);
                        }

                        // One timestamp is used for both register and update fields so they are
                        // identical on insert.
                        var sysTime = DateTime.Now;

                        // 登録
                        DefExternalOutputFolderManager.Upsert(cm,
                                                              new DefExternalOutputFolder
                                                              {
                                                                  DefTopId = model.DefTopId,
                                                                  SystemType = (int)ExternalOutputConstants.ExternalSystemType.Bim360,
                                                                  BaseFolderId = model.FolderSelectType == ExternalOutputConstants.OutputFolderSelectType.INPUT_ID ? model.ProjectId + "|" + model.BaseFolderId : model.BaseFolderId,
                                                                  FolderSelectType = ((int)model.FolderSelectType),
                                                                  OutputFolderPath = model.OutputFolderPath,
                                                                  SysRegistTerm = Request.UserHostName,
                                                                  SysRegistUser = Common.GetUserID(User.Identity.Name),
                                                                  SysRegistTime = sysTime,
                                                                  SysUpdateTerm = Request.UserHostName,
                                                                  SysUpdateUser = Common.GetUserID(User.Identity.Name),
                                                                  SysUpdateTime = sysTime,
                                                              });

                        // After saving, the screen is reloaded from the stored row. A direct-entry
                        // save of project "p1" and folder "f9" is stored as "p1|f9", while a tree
                        // selection is stored as posted.
                        return RedirectToAction("EditBim360Output",
                                                new
                                                {
                                                    defTopId = model.DefTopId
                                                });
                    }
                    else
                    {
                        // Any other Mode, including "edit" or none, shows the posted model again
                        // without saving anything.
                        return PartialView(model);
                    }

                }
                catch (Exception e)
                {
                    // The posted model is shown again with the generic server error, and the
                    // exception is logged with the host name.
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    ModelState.AddModelError("", IRResource.serverError);
                    return PartialView(model);
                }
            }
            else
            {

                // Non-Ajax posts get an empty result and nothing is saved.
                return new EmptyResult();
            }
        }

        /// <summary>
        /// フォルダIDをツリー指定方式にセットする
        /// </summary>
        /// <param name="model"></param>
        /// <param name="bim360ApiManager"></param>
        /// <param name="needToTransformBaseId">フォルダIDを結合したキーへ変換する必要があるかどうか</param>
        private void SetBim360FolderSelectTypeTree(DefReportExternalOutputFolderModel model, ConMasBim360ApiManager bim360ApiManager,bool needToTransformBaseId)
        {
            // The tree comes from the session cache, or from BIM360 when nothing is cached.
            var dataList = GetBim360DataList(bim360ApiManager);

            if (dataList != null)
            {

                // The tree list is attached before the path lookup, so the view gets the tree even
                // when no folder was stored.
                model.FileDataList = dataList;

                // 保存されているベースフォルダーのパスを探す
                if (!string.IsNullOrEmpty(model.BaseFolderId))
                {
                    // Switching from direct entry to the tree: the posted BaseFolderId is still
                    // the bare folder ID, so it is joined with ProjectId into the combined key the
                    // tree uses and ProjectId is cleared.
                    if (needToTransformBaseId)
                    {
                        // For example, ProjectId "p1" and BaseFolderId "f9" become "p1|f9".
                        model.BaseFolderId = model.ProjectId + "|" + model.BaseFolderId;
                        model.ProjectId = null;
                    }
                    // The resolved path is the text shown in the input box for the folder selected
                    // in the tree.
                    model.CurrentFolderPath = GetBim360FolderIdPath(bim360ApiManager, model.BaseFolderId);

                    // If no path resolves for the saved key (malformed key or unknown folder), the
                    // selection is dropped so the tree shows nothing selected rather than a stale
                    // ID.
                    if (string.IsNullOrEmpty(model.CurrentFolderPath)) model.BaseFolderId = null;

                }
            }
        }

        /// <summary>
        /// フォルダIDを直接指定方式にセットする
        /// </summary>
        /// <param name="model"></param>
        /// <param name="projects">プロジェクト</param>
        /// <param name="needToTransformBaseId">フォルダIDを結合したキーへ変換する必要があるかどうか</param>
        private void SetBim360FolderSelectTypeInputId(DefReportExternalOutputFolderModel model,
                                                      List<Wellarix.BrilaTra.Common.Linkage.Bim360.Entity.Bim360Hub.Bim360Project> projects,
                                                      bool needToTransformBaseId)
        {
            // The dropdown is rebuilt on every call from the projects passed in, one item per
            // project, with the ID as its value and the name as its text.
            model.ProjectSelectList = new List<SelectListItem>();

            foreach (var project in projects)
            {
                model.ProjectSelectList.Add(new SelectListItem { Value = project.ProjectId, Text = project.ProjectName });
            }

            // When converting, a stored key "p1|f9" is split back into ProjectId "p1" and
            // BaseFolderId "f9"; any other shape falls back to the first project and clears the
            // folder ID.
            if (needToTransformBaseId)
            {
                // 入力指定方式への更新時の変換
                if (!string.IsNullOrEmpty(model.BaseFolderId))
                {
                    // "p1|f9" splits into two parts. A bare "f9" gives one part and "a|b|c" gives
                    // three, and both take the fallback below.
                    var ids = model.BaseFolderId.Split(new char[] { '|' });
                    if (ids.Length == 2)
                    {
                        model.ProjectId = ids[0];
                        model.BaseFolderId = ids[1];
                    }
                    else
                    {
                        // With no projects, FirstOrDefault gives null, so ProjectId becomes null.
                        model.ProjectId = model.ProjectSelectList.FirstOrDefault()?.Value;
                        model.BaseFolderId = null;
                    }
                }
            }
            else
            {
                // Without conversion the posted ProjectId is kept, and only an empty one defaults
                // to the first project, or stays null when there are no projects.
                if (string.IsNullOrEmpty(model.ProjectId)) model.ProjectId = model.ProjectSelectList.FirstOrDefault()?.Value;
            }
        }

        /// <summary>
        /// BIM360外部出力使用可否確認
        /// </summary>
        /// <param name="model">出力先フォルダ情報</param>
        private bool ValidateBim360Output(DefReportExternalOutputFolderModel model, ConMasBim360ApiManager bim360ApiManager)
        {
            try
            {
                // Only the configured flag is checked here; no call asks BIM360 for the current
                // user.
                if (!bim360ApiManager.IsEnabled)
                {
                    ModelState.AddModelError("", IRResource.ErrorFailedAuthorize);
                    return false;
                }

                // Null and empty IDs are both rejected before any BIM360 call.
                if (string.IsNullOrEmpty(model.BaseFolderId))
                {
                    // フォルダ選択方法に応じたエラーメッセージを設定する
                    var errorMessage = model.FolderSelectType == ExternalOutputConstants.OutputFolderSelectType.TREE_SELECT ?
                                                                 string.Format(IRResource.MSG_REQUIRED_SELECT, string.Format(IRResource.OutputBaseFolder, "BIM360")) :
                                                                 string.Format(IRResource.MSG_REQUIRED, string.Format(IRResource.OutputBaseFolder, "BIM360"));
                    ModelState.AddModelError("BaseFolderId", errorMessage);
                    return false;
                }

                if (model.FolderSelectType == ExternalOutputConstants.OutputFolderSelectType.INPUT_ID)
                {
                    // Existence is checked inside the chosen project, using the bare folder ID
                    // posted for direct entry.
                    if (!bim360ApiManager.IsExistFolder(model.ProjectId, model.BaseFolderId))
                    {
                        ModelState.AddModelError("BaseFolderId", string.Format(IRResource.MSG_SPELL_MISS, IRResource.FolderId));
                        return false;
                    }
                }


                // The path is split into segments as in the Box check, but each segment is tested
                // only against the characters in Bim360OutputOperator.INVALID_CHARS.
                if (!string.IsNullOrEmpty(model.OutputFolderPath))
                {
                    // BIM360に保存可能でない文字
                    var invalidChars = new List<char>();

                    var tokens = Regex.Split(model.OutputFolderPath, @"\\|/").Select(p => p.Trim()).Where(p => !string.IsNullOrEmpty(p));

                    // Every segment is scanned before deciding, and the characters found are
                    // collected across all segments.
                    foreach (var token in tokens)
                    {
                        // Each forbidden character is reported once, however many segments contain
                        // it, and all of them are listed in a single error.
                        foreach (var invalidChar in Bim360OutputOperator.INVALID_CHARS)
                        {
                            if (token.Contains(invalidChar))
                            {
                                if (!invalidChars.Contains(invalidChar))
                                {
                                    invalidChars.Add(invalidChar);
                                }
                            }
                        }


                    }
                    // The message lists the characters in segment order and, within a segment, in
                    // INVALID_CHARS order. For example, two forbidden characters in different
                    // segments both appear, comma-separated.
                    if (invalidChars.Count > 0)
                    {
                        ModelState.AddModelError("OutputFolderPath",
                                                 string.Format(IRResource.MessageFolderContainsInvalidChar,
                                                               string.Join(",", invalidChars)));
                        return false;
                    }

                }
            }
            catch (Exception e)
            {
                // Failures from BIM360 calls are logged and reported only as the generic server
                // error, and the method returns false.
                MvcApplication.logger.Error(Request.UserHostName, e);
                ModelState.AddModelError("", IRResource.serverError);
                return false;
            }

            // Reached only when every check has passed, including the case where no output path
            // was given.
            return true;
        }

        /// <summary>
        /// ユーザに紐づくBIM360上で使用可能なフォルダ（ルート下にあるフォルダ）一覧取得
        /// </summary>
        /// <returns></returns>
        private List<ExternalOutputFileData> GetBim360DataList(ConMasBim360ApiManager bim360ApiManager)
        {
            var children = new List<ExternalOutputFileData>();

            // セッションの確認
            if (Session["Bim360FolderList"] != null)
            {
                // The cached list is reused as long as the entry exists; the GET screen action
                // removes it each time the screen opens.
                children = (List<ExternalOutputFileData>)Session["Bim360FolderList"];
            }
            else
            {
                // The root list is copied into a List because the session cache and the tree node
                // search work on a list.
                children = bim360ApiManager.GetRootFolders().ToList();


                // The list is stored so that later tree expansions and state changes work on it.
                Session.Add("Bim360FolderList", children);
            }

            return children;
        }

        /// <summary>
        /// 入力ボックス用に選択したフォルダのパス取得
        /// </summary>
        /// <returns></returns>
        public string GetBim360FolderIdPath(ConMasBim360ApiManager bim360ApiManager, string folderId)
        {
            // Only a key with exactly one '|' resolves; a bare ID, or one with extra separators,
            // yields null, which callers treat as "no path". A null folderId throws here.
            var ids = folderId.Split(new char[] { '|' });

            // For "p1|f9", the path is looked up with project "p1" and folder "f9".
            if (ids.Length == 2)
            {
                return bim360ApiManager.GetFolderIdPath(ids[0], ids[1]);
            }

            // A null result means no path, and the tree helper then clears the selection.
            return null;
        }

        /// <summary>
        /// ツリー上で選択したフォルダに紐づくファイル、フォルダをツリー表示させる
        /// </summary>
        /// <param name="editTreeDriveId">選択したフォルダのドライブID</param>
        /// <param name="editTreeFolderId">選択したフォルダのID</param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditBim360Tree(string editTreeDriveId, string editTreeFolderId)
        {
            // Only Ajax calls are handled; other requests get an empty result.
            if (Request.IsAjaxRequest())
            {
                // The list is created before the try, so the catch can render the tree that has
                // been loaded so far, or an empty one.
                var model = new List<ExternalOutputFileData>();
                try
                {
                    var bim360ApiManager = new ConMasBim360ApiManager(cm, Common.GetUserID(User.Identity.Name), Request.UserHostName);
                    model = GetBim360DataList(bim360ApiManager);

                    // 子データを取得するフォルダを選択する
                    var folder = GetBim360FileData(editTreeDriveId, editTreeFolderId, model);



                    if (folder != null)
                    {
                        // ファイル、フォルダを取得し、フォルダを追加する
                        bim360ApiManager.AddChildFolders(folder);
                        // Marking the node open makes the view show the children that were just
                        // added.
                        folder.Closed = false;
                    }

                    // Written back so the added children and the open state stay in the session
                    // tree for later requests.
                    Session["Bim360FolderList"] = model;

                    return PartialView("EditBim360Output_TreeMain", model);
                }
                catch (Exception ex)
                {
                    // The view gets the list as it stood when the failure happened, together with
                    // the server error.
                    MvcApplication.logger.Error(Request.UserHostName, ex);
                    ModelState.AddModelError("", IRResource.serverError);
                    return PartialView("EditBim360Output_TreeMain", model);
                }
            }
            else
            {
                return new EmptyResult();
            }
        }

        /// <summary>
        /// Records the open or closed state of a BIM360 tree node, found by project and folder ID,
        /// in the session tree. A missing cache or node changes nothing, and an empty JSON result
        /// is returned to Ajax calls.
        /// </summary>
        [HttpPost]
        public ActionResult SetStateBim360Folder(string projectId, string folderId, bool isClosed)
        {
            if (Request.IsAjaxRequest())
            {
                if (Session["Bim360FolderList"] != null)
                {
                    var children = (List<ExternalOutputFileData>)Session["Bim360FolderList"];

                    var folder = GetBim360FileData(projectId, folderId, children);

                    if (folder != null)
                    {
                        folder.Closed = isClosed;
                    }

                    // Writing the list back keeps the changed Closed flag for the next tree
                    // render.
                    Session["Bim360FolderList"] = children;
                }
                return new JsonResult();
            }
            else
            {
                return new EmptyResult();
            }

        }

        /// <summary>
        /// Searches the tree depth first, comparing each node before its children, and returns the
        /// first node whose DriveId and Id both match, or null.
        /// </summary>
        private ExternalOutputFileData GetBim360FileData(string projectId,
                                                              string folderId,
                                                              List<ExternalOutputFileData> children)

        {
            foreach (ExternalOutputFileData child in children)
            {
                // BIM360 folder IDs are matched together with the project (DriveId), so the same
                // ID under another project is not taken.
                if (child.DriveId == projectId && child.Id == folderId) return child;

                // Nodes whose Children is null or empty count as leaves and are not searched
                // further.
                if (child.Children != null && child.Children.Count > 0)
                {
                    var dir = GetBim360FileData(projectId, folderId,
                                                     child.Children);
                    if (dir != null) return dir;
                }
            }



            return null;
        }

        /// <summary>
        ///  IWPro外部出力画面初期表示 
        /// </summary>
        /// <returns></returns>
        public ActionResult EditIWproOutput(int defTopId, string mode)
        {
            if (Request.IsAjaxRequest())
            {
                // The model is built before the try, so every error path can still render the
                // screen with the requested DefTopId and Mode.
                var model = new DefReportIWproOutputFolderModel { DefTopId = defTopId, Mode = mode };
                try
                {
                    MvcApplication.logger.Debug("Start");

                    var util = new ConMasUtility(cm);

                    // ロール取得
                    using (var dt = util.GetReportRole(defTopId, ConMasUtility.DefRepType.Report, Common.GetUserID(User.Identity.Name)))
                    {
                        // Same role rule as the BIM360 screen: read or update rights plus
                        // definition view permission.
                        model.RoleUpdate = dt == null || dt.Rows.Count == 0 ? string.Empty : dt.Rows[0]["role_update"].ToString();

                        // ロール情報がない場合、参照権限がない場合はエラー
                        if ((dt == null || dt.Rows.Count == 0 ||
                            (dt.Rows[0]["role_read"].ToString() != "1" && dt.Rows[0]["role_update"].ToString() != "1"))
                            || !model.RoleManager.IsReferDef)
                        {
                            // The role error view replaces the whole screen; a missing role row
                            // fails here as well.
                            return PartialView("RoleError");
                        }
                    }

                    // Stays null when there is no stored row or no optional settings, and is
                    // passed as it is to the attribute template setup below.
                    XElement selectedAttributes = null;

                    // The stored IWpro row for this definition is loaded; with no row the model
                    // keeps its defaults.
                    var extOutputFolder = DefExternalOutputFolderManager.SelectByDefTopIdAndSystemType(cm, defTopId, (int)ExternalOutputConstants.ExternalSystemType.IWpro);

                    if (extOutputFolder != null)
                    {
                        model.BaseFolderId = extOutputFolder.BaseFolderId;
                        model.FolderSelectType = (ExternalOutputConstants.OutputFolderSelectType)extOutputFolder.FolderSelectType;
                        model.OutputFolderPath = extOutputFolder.OutputFolderPath;

                        // Null or empty optional settings skip XML parsing. Malformed XML makes
                        // XElement.Parse throw, and the general catch handles it.
                        if (!string.IsNullOrEmpty(extOutputFolder.OptionalSetting))
                        {
                            // The optional settings are XML holding the attribute template ID and
                            // the chosen attributes; a missing element leaves the template ID
                            // null.
                            var xElements = XElement.Parse(extOutputFolder.OptionalSetting);

                            model.AttributeTemplateId = xElements.Element("attributeTemplateId")?.Value;

                            // The whole attributes element is kept, not its values, for
                            // SetIWproAttributeTemplateList to read.
                            selectedAttributes = xElements.Element("attributes");
                        }
                    }

                    // セッション情報の初期化
                    if (string.IsNullOrEmpty(mode))
                    {
                        // The three IWpro caches are cleared only when mode is null or empty, so a
                        // call that has a mode reuses the cached folder, template and custom
                        // attribute lists.
                        if (Session["IWproFolderList"] != null) Session.Remove("IWproFolderList");
                        if (Session["IWproAttributeTemplateList"] != null) Session.Remove("IWproAttributeTemplateList");
                        if (Session["IWproCustomAttributeList"] != null) Session.Remove("IWproCustomAttributeList");
                    }

                    // Unlike the Box and BIM360 managers, this one also gets the session locale
                    // from Common.getLocal and a true flag.
                    var iWproApiManager = new ConMasIWproApiManager(cm, Common.GetUserID(User.Identity.Name),
                                                                     Request.UserHostName, Common.getLocal(Session), true);

                    // IWproAPIの認証が行われているかチェック
                    if (!iWproApiManager.IsEnabled)
                    {
                        // The screen is still shown with the stored settings, but with no folder
                        // or template data.
                        ModelState.AddModelError("", IRResource.ErrorFailedAuthorize);
                        return PartialView(model);
                    }

                    if (model.FolderSelectType == ExternalOutputConstants.OutputFolderSelectType.TREE_SELECT)
                    {
                        SetIWproFolderSelectTypeTree(model, iWproApiManager, false);
                    }
                    else
                    {

                        SetIWproFolderSelectTypeInputId(model,iWproApiManager);
                    }

                    // Attribute templates are loaded in either folder mode, together with the
                    // stored attribute selection when there is one.
                    SetIWproAttributeTemplateList(model, iWproApiManager, selectedAttributes);

                    return PartialView(model);
                }
                catch (IWproApiFailureException e)
                {
                    // The API endpoint, status code and response body are logged to diagnose IWpro
                    // failures, while the user sees only the generic error.
                    var message = $" IWpro API failed. endPoint:{e.EndPoint} statusCode:{(int)e.StatusCode} content:{e.Content}";
                    // The endpoint, status code and content are appended to the host name in the
                    // log message, and the exception is logged with them.
                    MvcApplication.logger.Error(Request.UserHostName + message, e);
                    ModelState.AddModelError("", IRResource.serverError);
                    return PartialView(model);
                }
                catch (Exception ex)
                {
                    // Any other failure, including XML parse errors, logs only the host name and
                    // the exception.
                    MvcApplication.logger.Error(Request.UserHostName, ex);
                    ModelState.AddModelError("", IRResource.serverError);
                    return PartialView(model);
                }
            }
            else
            {
                // Non-Ajax requests get an empty result and no IWpro call is made.
                return new EmptyResult();
            }



        }

    }
}
