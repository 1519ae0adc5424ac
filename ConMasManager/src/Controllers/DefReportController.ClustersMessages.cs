/*
 * Serves the screens that set per-cluster group access on a definition sheet, edit one group's
 * cluster settings, and maintain the message (text plus optional image) attached to a definition
 * or a report. Cluster editing is a two-step post to DetailsCluster: the first post carries the
 * user's cluster selection, SetEditClusterModel turns it into per-group dropdowns and sets
 * DisplayMode to "1", and the next post is checked and saved. Every write path first reads the
 * user's per-report role table and requires role_update "1" plus a RoleManager flag. Message pages
 * go through SetReportMessageModel, which loads definition or report data depending on ReportType.
 * The actions that dispose cm in finally do so on every exit, returns inside try included.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ConMasManager.Models;
using Wellarix.Standard.Db;
using System.Web.UI;

using System.Data;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;
using System.IO;

namespace ConMasManager.Controllers
{
    public partial class DefReportController : Controller
    {
        /// <summary>
        /// DisplayMode picks the phase. Null, empty or "0" means the posted form was the cluster
        /// selection. Any other value means the edit form was posted and is saved. Every redirect
        /// back to DetailsCluster uses def_top_id and rownum of def_sheets[0], so that element must
        /// be present in the post.
        /// </summary>
        [HttpPost()]
        [ValidateAntiForgeryToken]
        public ActionResult DetailsCluster(DefReportEditClusterModel model)
        {
            try
            {
                if (string.IsNullOrEmpty(model.DisplayMode) || model.DisplayMode == "0")
                {
                    // 罫線指定からの未選択の場合
                    if (model.Clusters == null || model.Clusters.Where(child => child.IsSelect).ToList().Count == 0)
                    {
                        //選択されていません。
                        var ErrorMessage = string.Format(IRResource.SelectDataMessage, IRResource.EditRoleCluster);
                        // Reached when Clusters is null or no element has IsSelect set. The error
                        // text travels as a query value so the list page can show it after the
                        // redirect.
                        return RedirectToAction("DetailsCluster", new { defTopId = model.def_sheets[0].def_top_id, pageIndex = model.def_sheets[0].rownum, message = ErrorMessage });
                    }

                    // 一応明細権があるかを調べユーザ権限エラーハンドリング
                    if (!model.RoleManager.role_def_update_manager)
                    {
                        // The flag is read from the RoleManager of the posted model. No role table
                        // lookup is done in this phase; that happens only when saving.
                        return PartialView("RoleError");
                    }

                    // After this call only selected clusters remain and DisplayMode is "1", so the
                    // following post of the same form takes the save branch below.
                    SetEditClusterModel(ref model);

                }
                else
                {
                    // Any non-empty isCanceled value cancels. No rights check runs and nothing is
                    // saved.
                    if (!string.IsNullOrEmpty(model.isCanceled))
                    {
                        return RedirectToAction("DetailsCluster", new { defTopId = model.def_sheets[0].def_top_id, pageIndex = model.def_sheets[0].rownum });
                    }

                    // ユーザ権限チェック
                    using (DataTable roleTable = new ConMasUtility(cm).GetReportRole(model.def_sheets[0].def_top_id, ConMasUtility.DefRepType.DEF, Common.GetUserID(User.Identity.Name)))
                    {
                        // The first row of the role table must have role_update equal to "1", and
                        // the manager flag must also be set. A null or empty table counts as no
                        // right.
                        if (roleTable == null || roleTable.Rows.Count == 0 || roleTable.Rows[0]["role_update"].ToString() != "1"
                            || !model.RoleManager.role_def_update_manager)
                        {
                            return PartialView("RoleError");
                        }
                    }

                    // Passing the posted sheet id instead of -1 limits FindSheet to that sheet
                    // under the posted def_top_id. An empty result means the two ids do not belong
                    // to the same definition, and the request is refused as a rights error.
                    if (!drr.FindSheet(model.def_sheets[0].def_top_id, Common.getLocal(Session), model.def_sheets[0].def_sheet_id, false).Any())
                    {
                        MvcApplication.logger.ErrorFormat("def_sheet_id and def_sheet_id are not same definition. [def_top_id:{0} def_sheet_id:{1}]", model.def_sheets[0].def_top_id, model.def_sheets[0].def_sheet_id);
                        return PartialView("RoleError");
                    }

                    // IsValidClusterRole fills this through ref only when a rule fails.
                    var errorMessage = string.Empty;

                    //相関チェック
                    if (!IsValidClusterRole(model.ClusterDefaultRoleGroups, model.ClusterEditRoleGroups, model.ClusterNoReferRoleGroups, ref errorMessage))
                    {
                        //モデルに設定し、保持するように変更
                        ModelState.AddModelError("", errorMessage);
                        // Kept on the model as well as in ModelState, so the re-rendered partial
                        // view can show it.
                        model.ErrorMessage = errorMessage;

                        // 設定された罫線情報のみ表示
                        // エラー時に再設定する
                        foreach (var cluster in model.Clusters)
                            cluster.IsSelect = true;

                        // Every posted cluster is marked selected just above so the IsSelect
                        // filter inside SetEditClusterModel keeps all of them. That call also
                        // rebuilds the group dropdowns and sheet data, which the post does not
                        // carry back.
                        SetEditClusterModel(ref model);
                        return PartialView(model);
                    }

                    //罫線更新処理
                    drr.UpdateClusterRole(model, Common.GetUserID(User.Identity.Name));

                    // Saving ends with a redirect, so reloading the list does not repost the
                    // update.
                    return RedirectToAction("DetailsCluster", new { defTopId = model.def_sheets[0].def_top_id, pageIndex = model.def_sheets[0].rownum });
                }

                // Reached only from the selection phase, after SetEditClusterModel has prepared
                // the edit form.
                return PartialView(model);
            }
            catch (Exception Ex)
            {
                // Covers exceptions thrown by SetEditClusterModel and the repository calls. The
                // posted model is re-rendered with the generic server error.
                MvcApplication.logger.Error(Request.UserHostName, Ex);
                ModelState.AddModelError("", IRResource.serverError);
                return PartialView(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// グループ参照権限入力相関チェック
        /// </summary>
        private bool IsValidClusterRole(string[] dafaultRoles, string[] editRoles, string[] noReferRoles, ref string message)
        {
            // Starts false so both early returns report failure through this value.
            var isValid = false;

            //すべてのグループを編集可能にできない。
            if (((dafaultRoles == null || dafaultRoles.Count() == 0) && (noReferRoles == null || noReferRoles.Count() == 0)))
            {
                // Fails when both the default and the no-refer arrays are null or empty, since
                // then every group would be editable. Example: dafaultRoles empty, noReferRoles
                // null and editRoles {"3"} stop here.
                message = "すべてのグループを編集可能グループにすることはできません。";
                return isValid;
            }

            //すべてのグループを参照不可にすることはできない
            if ((dafaultRoles == null || dafaultRoles.Count() == 0) && (editRoles == null || editRoles.Count() == 0))
            {
                // Checked only after the first rule passes, so at most one message is produced.
                // Example: dafaultRoles empty, noReferRoles {"2"} and editRoles null stop here.
                message = "すべてのグループを参照不可グループにすることはできません。";
                return isValid;
            }

            // A non-empty dafaultRoles alone satisfies both rules. On success the message is left
            // unchanged.
            return true;
        }

        /// <summary>
        /// 定義一覧編集のModel設定を行います
        /// </summary>
        private void SetEditClusterModel(ref DefReportEditClusterModel model)
        {
            try
            {
                //帳票定義を取得
                model.def_sheets = new PaginatedList<def_sheet>(drr.FindSheet(model.def_sheets[0].def_top_id, Common.getLocal(Session), -1, false).AsQueryable(), model.def_sheets[0].rownum, 1);
                // def_sheets is rebuilt just above from all sheets of the definition (-1), with
                // the posted rownum and 1 as the paging arguments. Every later lookup reads
                // def_sheets[0] of that rebuilt list.
                model.defTop = drr.FindTop(model.def_sheets[0].def_top_id, Common.GetUserID(User.Identity.Name), Common.getLocal(Session), false);
                // Used only to copy names and types onto the selected clusters.
                var cluster = drr.FindCluster(model.def_sheets[0].def_sheet_id, Common.GetUserID(User.Identity.Name), false);
                // Clusters must not be null here. Unselected entries are dropped for good, so
                // later code sees only the chosen clusters.
                model.Clusters = model.Clusters.Where(child => child.IsSelect).ToList();
                foreach (var item in model.Clusters)
                {
                    // First throws when a selected cluster_id is missing from the sheet's
                    // clusters. The exception reaches the caller's catch and shows as a server
                    // error.
                    item.cluster_name = cluster.Where(child => child.cluster_id == item.cluster_id).First().cluster_name; //罫線名
                    item.cluster_type = cluster.Where(child => child.cluster_id == item.cluster_id).First().cluster_type; //デフォルト参照権限
                }

                // グループ情報取得
                var selectListData = new SelectListData(cm);
                // The same list is fetched twice so that trimming one copy below leaves the full
                // list intact for groups with update rights.
                List<Wellarix.BrilaTra.Common.SelectListExItem> ClusterRoleList = selectListData.GetList(SelectListData.TargetOfSystem.SELECTED_ROLE_STATE, false);
                List<Wellarix.BrilaTra.Common.SelectListExItem> ClusterRoleNewList = selectListData.GetList(SelectListData.TargetOfSystem.SELECTED_ROLE_STATE, false);
                // The restricted list is the full list minus its first entry. It is used for
                // groups without role_rep_update.
                ClusterRoleNewList.RemoveAt(0);
                // Only groups holding create, update or read rights on reports of this definition
                // get a row on the form.
                var model_group = drr.FindRole(true, model.def_sheets[0].def_top_id).Where(q => q.role_rep_create || q.role_rep_update || q.role_rep_read).ToList(); ;
                model.ClusterGruopRole = new List<ClusterGroup>();

                // 罫線選択１つの場合の権限検索
                if (model.Clusters.Count == 1)
                {
                    // Runs only when exactly one cluster is selected. It fills that cluster's
                    // edit, refer and no-refer group lists so each group's current setting can be
                    // preselected. With several clusters nothing is preselected.
                    drr.SetClusterRole(model.def_sheets[0].def_top_id,
                        model.def_sheets[0].def_sheet_id, model.Clusters);

                }

                string DefaultRole = string.Empty;
                // グループ情報 + 罫線情報を作る
                foreach (var group in model_group)
                {
                    // Reset for each group, so a group found in none of the three lists gets no
                    // preselected value.
                    DefaultRole = string.Empty;
                    // 罫線が1つ指定された場合にする
                    if (model.Clusters.Count == 1
                        && model.Clusters[0].ClusterRoleEditGroup != null
                        && model.Clusters[0].ClusterRoleReferGroup != null
                        && model.Clusters[0].ClusterRoleNoReferGroup != null)
                    {
                        // どの権限に含まれるかを検索
                        if (model.Clusters[0].ClusterRoleEditGroup.Where(child => child.group_id == group.group_id).Count() > 0)
                        {
                            // Membership is tested in the order edit, refer, no-refer. A group in
                            // more than one list takes the first match: "0" edit, "1" refer, "2"
                            // no-refer. The string becomes the selected value of the dropdown.
                            DefaultRole = "0";
                        }
                        else if (model.Clusters[0].ClusterRoleReferGroup.Where(child => child.group_id == group.group_id).Count() > 0)
                        {
                            DefaultRole = "1";
                        }
                        else if (model.Clusters[0].ClusterRoleNoReferGroup.Where(child => child.group_id == group.group_id).Count() > 0)
                        {
                            DefaultRole = "2";
                        }

                    }

                    // 集計元権限は常に参照権限のみ許可するため画面部品化のときのみ用いる
                    ClusterGroup clusterGroup = new ClusterGroup();
                    clusterGroup.GroupId = group.group_id;
                    clusterGroup.GroupName = group.group_name_path;
                    // Set to true for every group, whatever its rights.
                    clusterGroup.IsRefer = true;

                    // A group without report update rights gets the list minus its first entry.
                    // Every other group gets the full list.
                    if (!group.role_rep_update)
                    {
                        //集計元参照権限の場合は、「参照可」のみ選択できるように変更
                        clusterGroup.ClusgerRoleList = new SelectListEx(ClusterRoleNewList, "Value", "Text", DefaultRole);
                    }
                    else
                    {
                        clusterGroup.ClusgerRoleList = new SelectListEx(ClusterRoleList, "Value", "Text", DefaultRole);

                    }


                    model.ClusterGruopRole.Add(clusterGroup);
                }


                // Set last so the next post of the edit form goes to the save branch of
                // DetailsCluster.
                model.DisplayMode = "1";

            }
            catch (Exception Ex)
            {
                // Passes the failure to the calling action, whose catch logs it and shows the
                // server error.
                throw Ex;
            }

        }

        /// <summary>
        /// Loads one group's cluster settings for the sheet at pageIndex of the definition and
        /// returns them as a partial view. Requests that are not AJAX get an empty result and
        /// nothing is loaded.
        /// </summary>
        public ActionResult EditCluster(int defTopId, int groupId, int pageIndex)
        {
            // AJAXリクエスト以外は処理しない
            if (!Request.IsAjaxRequest()) return new EmptyResult();

            var model = new DefReportEditClusterModel();
            try
            {
                MvcApplication.logger.Debug("Start");
                // 一応明細権があるかを調べユーザ権限エラーハンドリング
                if (!model.RoleManager.role_def_update_manager)
                {
                    // The flag comes from a newly created model, not from request data.
                    return PartialView("RoleError");
                }

                //帳票定義を取得
                model.def_sheets = new PaginatedList<def_sheet>(drr.FindSheet(defTopId, Common.getLocal(Session), -1, false).AsQueryable(), pageIndex, 1);
                // The sheet id is taken from the page picked by pageIndex, and groupId is passed
                // through unchanged.
                model.clusterGroups = drr.FindClusterGroup(false, defTopId, model.def_sheets[0].def_sheet_id, groupId);

                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                // If the failure happened before def_sheets was set, the model is rendered without
                // sheet data.
                return PartialView(model);
            }
        }

        [HttpPost()]
        [ValidateAntiForgeryToken]
        public ActionResult EditCluster(DefReportEditClusterModel model)
        {
            // Cancel is checked before ModelState and before any rights check, so a cancelled form
            // always returns to the list.
            if (!string.IsNullOrEmpty(model.isCanceled))
            {
                return RedirectToAction("DetailsCluster", new { defTopId = model.def_sheets[0].def_top_id, pageIndex = model.def_sheets[0].rownum });
            }

            // An invalid post is re-rendered without checking rights or saving.
            if (ModelState.IsValid)
            {
                try
                {
                    MvcApplication.logger.Debug("Start");

                    // ユーザ権限チェック
                    using (DataTable roleTable = new ConMasUtility(cm).GetReportRole(model.def_sheets[0].def_top_id, ConMasUtility.DefRepType.DEF, Common.GetUserID(User.Identity.Name)))
                    {
                        // Same rights rule as the save branch of DetailsCluster: role_update "1"
                        // in the first row plus the manager flag.
                        if (roleTable == null || roleTable.Rows.Count == 0 || roleTable.Rows[0]["role_update"].ToString() != "1"
                            || !model.RoleManager.role_def_update_manager)
                        {
                            return PartialView("RoleError");
                        }
                    }

                    // Refuses a sheet id that does not belong to the posted def_top_id, as in
                    // DetailsCluster.
                    if (!drr.FindSheet(model.def_sheets[0].def_top_id, Common.getLocal(Session), model.def_sheets[0].def_sheet_id, false).Any())
                    {
                        MvcApplication.logger.ErrorFormat("def_sheet_id and def_sheet_id are not same definition. [def_top_id:{0} def_sheet_id:{1}]", model.def_sheets[0].def_top_id, model.def_sheets[0].def_sheet_id);
                        return PartialView("RoleError");
                    }

                    // The whole posted model and the current user id go to the repository.
                    drr.SaveCluster(model, Common.GetUserID(User.Identity.Name));
                    ViewBag.Message = string.Format(IRResource.updateDefClusterRoleMessage, model.def_sheets[0].def_sheet_id + ":" + model.def_sheets[0].def_sheet_name);
                    return RedirectToAction("DetailsCluster", new { defTopId = model.def_sheets[0].def_top_id, pageIndex = model.def_sheets[0].rownum });
                }
                catch (Exception Ex)
                {
                    MvcApplication.logger.Error(Request.UserHostName, Ex);
                    // The failure message names the sheet as "id:name", built the same way as the
                    // success text.
                    ModelState.AddModelError("", string.Format(IRResource.notUpdateDefClusterRoleMessage, (model.def_sheets[0].def_sheet_id + ":" + model.def_sheets[0].def_sheet_name)));
                    return PartialView(model);
                }
            }
            else
            {
                return PartialView(model);
            }
        }


        /// <summary>
        /// キャンセルされた際にロックを同時に解除する
        /// </summary>
        public void unLockTable()
        {
            // Releases the current user's automatic lock and deletes document lock entries for
            // this user and the server's machine name. Failures are only logged, so the call never
            // reports an error to the client.
            try
            {
                MvcApplication.logger.Debug("Start");
                Common.UnAutoLock(Common.GetUserID(User.Identity.Name), cm);
                // Entries are selected by user id together with Environment.MachineName, the name
                // of the server handling the request.
                Wellarix.BrilaTra.API.Data.DocumentLockManager.Delete(cm,Common.GetUserID(User.Identity.Name), System.Environment.MachineName);
            }
            catch (Exception Ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, Ex);
            }
        }


        /// <summary>
        /// メッセージ一覧
        /// </summary>
        /// <param name="reportType">レポートタイプ</param>
        /// <param name="topId">定義ID</param>
        public ActionResult DetailsMessage(LabelList.ReportMode reportType
                                           , int topId
                                           , ModelBase.ActionConMasType actionType
                                           , string backControllerName = "", string titleKey = "")
        {
            // Back controller and title are copied first so an error view still has them.
            // SetReportMessageModel overwrites both on the normal path.
            var model = new ReportMessageModel();
            model.BackControllerName = backControllerName;
            model.TitleKey = titleKey;
            try
            {   //-------------------- ここから --------------------
                // ユーザ権限チェック
                ConMasUtility.DefRepType defRepType = reportType == LabelList.ReportMode.Rep ? ConMasUtility.DefRepType.REP : ConMasUtility.DefRepType.DEF;

                // Refer actions need role_read or role_update equal to "1" in the first row. Any
                // other action needs role_update "1". Reports also need IsReferRep and definitions
                // IsReferDef. Example: role_read "1" with role_update "0" passes for ReferType but
                // fails for edit.
                ConMasUtility utility = new ConMasUtility(cm);
                if (reportType == LabelList.ReportMode.Rep)
                {
                    using (DataTable roleTable = utility.GetReportRole(topId, defRepType, Common.GetUserID(User.Identity.Name)))
                    {
                        if (actionType == ModelBase.ActionConMasType.ReferType)
                        {
                            if (roleTable == null || roleTable.Rows.Count == 0 || (roleTable.Rows[0]["role_read"].ToString() != "1" && roleTable.Rows[0]["role_update"].ToString() != "1") || !model.RoleManager.IsReferRep)
                            {
                                return View("RoleError");
                            }
                        }
                        else
                        {
                            if (roleTable == null || roleTable.Rows.Count == 0 || roleTable.Rows[0]["role_update"].ToString() != "1" || !model.RoleManager.IsReferRep)
                            {
                                return View("RoleError");
                            }
                        }
                    }
                }
                else
                {
                    using (DataTable roleTable = utility.GetReportRole(topId, defRepType, Common.GetUserID(User.Identity.Name)))
                    {
                        if (actionType == ModelBase.ActionConMasType.ReferType)
                        {
                            if (roleTable == null || roleTable.Rows.Count == 0 || (roleTable.Rows[0]["role_read"].ToString() != "1" && roleTable.Rows[0]["role_update"].ToString() != "1") || !model.RoleManager.IsReferDef)
                            {
                                return View("RoleError");
                            }
                        }
                        else
                        {
                            if (roleTable == null || roleTable.Rows.Count == 0 || roleTable.Rows[0]["role_update"].ToString() != "1" || !model.RoleManager.IsReferDef)
                            {
                                return View("RoleError");
                            }
                        }
                    }
                }
                //-------------------- ここまで --------------------

                model.ActionCommonType = actionType;
                // ActionCommonType, set just above, and ReportType must be set before
                // SetReportMessageModel. That method branches on ReportType and uses
                // ActionCommonType to decide the definition fallback.
                model.ReportType = reportType;
                model.ReportTopId = topId;
                SetReportMessageModel(topId, model);

                return View(model);
            }
            catch (Exception Ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, Ex);
                ModelState.AddModelError("", IRResource.serverError);
                // Errors here render the full view, not a partial.
                return View(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// メッセージ更新
        /// </summary>
        /// <param name="model">対象のメッセージ格納モデル</param>
        [HttpPost()]
        [ValidateAntiForgeryToken]
        public ActionResult DetailsMessage(ReportMessageModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                // The posted message type picks both the role table kind and the refer flag. DEF
                // maps to definition rights, and any other type to report rights.
                ConMasUtility.DefRepType defRepType =
                    model.Message.Type == mst_message.MessageType.DEF ? ConMasUtility.DefRepType.DEF : ConMasUtility.DefRepType.REP;
                bool isRefer =
                    model.Message.Type == mst_message.MessageType.DEF ? model.RoleManager.IsReferDef : model.RoleManager.IsReferRep;
                // ユーザ権限チェック

                using (DataTable roleTable = new ConMasUtility(cm).GetReportRole(model.ReportTopId, defRepType, Common.GetUserID(User.Identity.Name)))
                {
                    // Saving always needs role_update "1", whatever the action type.
                    if (roleTable == null || roleTable.Rows.Count == 0 || roleTable.Rows[0]["role_update"].ToString() != "1" || !isRefer)
                    {
                        return View("RoleError");
                    }
                }

                // The stored org id is read for the posted ReportTopId, from the definition or
                // from the report depending on the message type.
                int topOrgId = model.Message.Type == mst_message.MessageType.DEF
                    ? drr.FindTop(model.ReportTopId, Common.GetUserID(User.Identity.Name), Common.GetLocale(), false).def_top_org
                    : new InputReportRepository(cm).FindTop(model.ReportTopId, Common.GetUserID(User.Identity.Name), Common.GetLocale(), false, false).rep_top_org;
                // The posted TopOrgId must equal the stored one. A mismatch is logged and refused,
                // and nothing is saved.
                if (model.Message.TopOrgId != topOrgId)
                {
                    MvcApplication.logger.ErrorFormat("TopOrgId mismatch. [request:{0} {1}_top_org:{2}]", model.Message.TopOrgId, model.Message.Type.ToString().ToLower(), topOrgId);
                    return View("RoleError");
                }                

                // Runs after the rights checks. On failure the display data is reloaded before the
                // view is shown again.
                if (!ModelState.IsValid || !IsValid(model))
                {
                    SetReportMessageModel(model.ReportTopId, model);

                    return View(model);
                }

                // Only the first uploaded file is looked at, and a zero-length file is ignored. In
                // that case the image fields keep their posted values.
                if (Request.Files != null && Request.Files.Count > 0 && Request.Files[0].ContentLength > 0)
                {
                    // Both checks must pass: the declared content type must start with "image/"
                    // and Common.IsImage must accept the stream.
                    if (!Request.Files[0].ContentType.StartsWith("image/")
                        || !Common.IsImage(Request.Files[0].InputStream))
                    {
                        ModelState.AddModelError("", IRResource.errorNotImage);
                        SetReportMessageModel(model.ReportTopId, model);

                        return View(model);
                    }

                    // ReadBytes reads until the whole length is in, even when one Read returns less.
                    byte[] fileByteArray = new BinaryReader(Request.Files[0].InputStream).ReadBytes((Int32)Request.Files[0].InputStream.Length);
                    // Bytes, file name and update flag are set together. Path.GetFileName drops
                    // any directory part a client includes in the name.
                    model.Message.ImageFile = fileByteArray;
                    model.Message.ImageFileName = Path.GetFileName(Request.Files[0].FileName);
                    model.Message.IsImageUpdate = true;
                }

                drr.SaveMessage(model.Message, model.ReportTopId);

                MvcApplication.logger.Debug("End");

                // The redirect opens the list in refer mode, with the message type used as the
                // report mode.
                return RedirectToAction("DetailsMessage", new { reportType = model.Message.Type, topId = model.ReportTopId, actionType = ModelBase.ActionConMasType.ReferType });
            }
            catch (Exception Ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, Ex);
                ModelState.AddModelError("", IRResource.serverError);

                // Display data is reloaded before re-rendering so the view has its lists even
                // after a failure.
                SetReportMessageModel(model.ReportTopId, model);
                return View(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// メッセージ一覧の内容取得・設定
        /// </summary>
        /// <param name="topId">対象の定義ID</param>
        /// <param name="model">対象のメッセージ格納モデル</param>
        private void SetReportMessageModel(int topId, ReportMessageModel model)
        {
            // ReportType picks report or definition loading, and each branch sets its own back
            // controller and title key.
            if (model.ReportType == LabelList.ReportMode.Rep)
            {   // 帳票の場合
                model.BackControllerName = "InputReport";
                model.TitleKey = "REPORT";
                InputReportRepository irr = new InputReportRepository(cm);
                // The report top is loaded first. Its def_top_id leads to the definition, and its
                // rep_top_org selects the report-level message.
                model.RepTopData = irr.FindTop(topId, Common.GetUserID(User.Identity.Name), Common.GetLocale(), false, false);
                model.RepSheetsData = GetRepSheetList(topId);
                model.DefTopData = drr.FindTop(model.RepTopData.def_top_id, Common.GetUserID(User.Identity.Name), Common.GetLocale(), false);
                // A report with no message of its own (MessageId null) shows the definition's
                // message, but only in refer mode. In other modes the report-level result is kept
                // even without an id.
                model.Message = drr.GetMessage(mst_message.MessageType.REP, model.RepTopData.rep_top_org);
                //レポートでの取得でメッセージが取得できない時は、定義から取得
                if (!model.Message.MessageId.HasValue && model.ActionCommonType == ModelBase.ActionConMasType.ReferType)
                    model.Message = drr.GetMessage(mst_message.MessageType.DEF, model.DefTopData.def_top_org);
            }
            else
            {   // 定義の場合
                model.BackControllerName = "DefReport";
                model.TitleKey = "DEFINITION";
                model.DefTopData = drr.FindTop(topId, Common.GetUserID(User.Identity.Name), Common.GetLocale(), false);
                model.DefSheetsData = GetDefSheetList(topId);
                model.Message = drr.GetMessage(mst_message.MessageType.DEF, model.DefTopData.def_top_org);
            }
            // システム設定値
            model.IsLink = true;
            // IsLink stays true unless the SYSTEM / MESSAGE_LINK common value is exactly "0".
            if (ConMasUtility.GetMstCommonValue(cm, "SYSTEM", "MESSAGE_LINK", "") == "0")
                model.IsLink = false;
        }

        /// <summary>
        /// 指定の条件から、メッセージ画像を取得します。
        /// </summary>
        /// <param name="reportType">対象のレポート種別</param>
        /// <param name="topId">対象の定義ID</param>
        public ActionResult GetMessageImage(LabelList.ReportMode reportType
                                            , int topId
                                            , int? imageType = 1)
        {
            try
            {
                // The refer flags come from a newly created manager, not from request data.
                GroupRoleManager RoleManager = new GroupRoleManager();

                ConMasUtility.DefRepType defRepType =
                    reportType == LabelList.ReportMode.Rep ? ConMasUtility.DefRepType.REP : ConMasUtility.DefRepType.DEF;
                // ユーザ権限チェック
                using (DataTable roleTable = new ConMasUtility(cm).GetReportRole(topId, defRepType, Common.GetUserID(User.Identity.Name)))
                {
                    // Needs role_read or role_update "1" in the first row, plus IsReferDef for
                    // definitions or IsReferRep for reports.
                    if (roleTable == null || roleTable.Rows.Count == 0
                        || (roleTable.Rows[0]["role_read"].ToString() != "1" && roleTable.Rows[0]["role_update"].ToString() != "1")
                        || (reportType == LabelList.ReportMode.Def && !RoleManager.IsReferDef)
                        || (reportType == LabelList.ReportMode.Rep && !RoleManager.IsReferRep))
                    {
                        return View("RoleError");
                    }

                }

                byte[] byteData = null;

                using (var tx = DbFactory.CreateCommand())
                {
                    tx.Connection = cm.GetConnection();
                    // The command's connection is opened here, because the message lookup below
                    // runs on this command.
                    tx.Connection.Open();
                    var messageBiz = new Wellarix.BrilaTra.Biz.API.MessageBiz();
                    var fileName = string.Empty;
                    var messageType = reportType == LabelList.ReportMode.Rep ? Wellarix.BrilaTra.Biz.API.MstMessage.MessageType.REP : Wellarix.BrilaTra.Biz.API.MstMessage.MessageType.DEF;
                    // fileName is filled through ref along with the image bytes.
                    byteData = messageBiz.GetMessageImageTopId(tx, topId, messageType, ref fileName);

                    // Sizes: imageType 1 or null uses 200 and 150, 0 uses 50 and 50, and 2 skips
                    // resizing so the stored bytes are returned unchanged.
                    int height = 200;
                    int width = 150;
                    if (imageType == 0)
                    {
                        height = 50;
                        width = 50;
                    }

                    //200:150
                    if (byteData != null && imageType != 2) byteData = ConMasUtility.ResizeImage(new System.Drawing.Rectangle(0, 0, height, width), byteData);
                    // Falls back to "image" when no name is stored, then URL-encodes the name
                    // before it is used as the download name.
                    if (string.IsNullOrEmpty(fileName)) fileName = "image";
                    fileName = Url.Encode(fileName);

                    return File(byteData, "image", fileName);
                }
                //----------------------------------------------------------------------
            }
            catch (Exception Ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, Ex);
                // On any error the client gets an empty response instead of an error page.
                return new EmptyResult();
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// Adds errors straight to the ModelState entries for the message fields. Both checks
        /// always run, so a missing header and a bad date range can be reported together.
        /// </summary>
        public bool IsValid(ReportMessageModel model)
        {
            var isValid = true;

            if (string.IsNullOrEmpty(model.Message.MessageHearder))
            {
                ModelState["Message.MessageHearder"].Errors.Add(
                    string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_REQUIRED, Wellarix.BrilaTra.Properties.IRResources.IRResource.MessageHeader));
                isValid = false;
            }

            // Compared only when both dates are set. Equal dates pass, and only a start later than
            // the end fails.
            if (model.Message.UseStartDate != null && model.Message.UseEndDate != null)
            {
                if (model.Message.UseStartDate > model.Message.UseEndDate)
                {
                    ModelState["Message.UseStartDate"].Errors.Add(
                        string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_COMPARE, Wellarix.BrilaTra.Properties.IRResources.IRResource.use_start_time, Wellarix.BrilaTra.Properties.IRResources.IRResource.use_end_time));
                    isValid = false;
                }
            }

            return isValid;
        }

        private List<def_sheet> GetDefSheetList(int topId)
        {
            // -1 asks for every sheet of the definition.
            return drr.FindSheet(topId, Common.getLocal(Session), -1, false);
        }
        private List<rep_sheet> GetRepSheetList(int topId)
        {
            InputReportRepository irr = new InputReportRepository(cm);
            // Builds a report repository on cm and returns every sheet (-1) of the report.
            return irr.FindSheet(topId, -1, false, false);
        }
    }
}
