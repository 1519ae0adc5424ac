/*
 * Serves the MVC actions behind cluster role editing, cluster group editing, sorted report
 * creation and voice grammar settings for one report type. Most actions first ask
 * ConMasUtility.GetReportRole for the current user's rights on the report type. They return a
 * RoleError view when the first row grants neither read nor update (or lacks update, for write
 * actions), or when the model's RoleManager denies referring reports. The cluster screens page
 * sheets one at a time, so rep_sheets[0] is the current sheet and its rownum is passed back as the
 * page index on every redirect. The cluster role screen is a two-step form: DisplayMode "0" lists
 * clusters to pick, SetEditClusterModel switches it to "1" with one dropdown per group, and the
 * next POST saves.
 */
using Wellarix.BrilaTra.API.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ConMasManager.Models;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Util;
using System.Data.OleDb;
using System.Data.Common;
using Wellarix.BrilaTra.Biz;
using Ionic.Zip;
using System.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Auth;
using System.Xml.Linq;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Properties;

namespace ConMasManager.Controllers
{
    public partial class InputReportController : Controller
    {
        #region public method

        /// <summary>
        /// クラスターロールの内容を一覧で表示する
        /// </summary>
        /// <param name="repTopId">帳票種別ID</param>
        /// <param name="pageIndex">帳票シートリストページ番号</param>
        /// <param name="message">メッセージ</param>
        /// <param name="isLayer">レイヤー表示のフラグ</param>
        /// <returns>クラスターロールの内容</returns>
        [UnLockFilter]
        public ActionResult DetailsCluster(int repTopId, int pageIndex, string message = "", bool isLayer = false, bool isInitJudgeDisplay = false)
        {
            // Only Ajax requests get content; a direct browser request receives an empty response,
            // since the result is a partial view.
            if (!Request.IsAjaxRequest())
            {
                return new EmptyResult();
            }
            // The model is created before the role check because its RoleManager takes part in
            // that check.
            InputReportEditClusterModel model = new InputReportEditClusterModel();
            // Access rule: the first row of the user's report role table must hold "1" in
            // role_read or role_update, and RoleManager.IsReferRep must be true; a null or empty
            // table also denies access.
            using(DataTable dt = new ConMasUtility(cm).GetReportRole(repTopId, ConMasUtility.DefRepType.タグ別_帳票種別, Common.GetUserID(User.Identity.Name)))
            {
                if (dt == null || dt.Rows.Count == 0 || (dt.Rows[0]["role_read"].ToString() != "1" && dt.Rows[0]["role_update"].ToString() != "1") || !model.RoleManager.IsReferRep)
                {
                    return PartialView("RoleError");
                }
            }
            try
            {
                MvcApplication.logger.Debug("Start");
                var language = Common.getLocal(Session);
                // The page size is 1, so each page holds a single sheet and rep_sheets[0] is the
                // sheet for pageIndex.
                model.rep_sheets = new PaginatedList<rep_sheet>(irr.FindSheet(repTopId, -1).AsQueryable(), pageIndex, 1);
                model.repTop = irr.FindTop(repTopId, Common.GetUserID(User.Identity.Name), language);
                model.defTop = irr.FindDefTop(model.repTop.def_top_id, Common.GetUserID(User.Identity.Name), language);
                // Clusters are loaded for the current sheet only, and SetClusterRole is then given
                // them together with the report type and sheet ids.
                model.Clusters = irr.FindCluster(model.rep_sheets[0].rep_sheet_id, Common.GetUserID(User.Identity.Name), language);
                irr.SetClusterRole(repTopId, model.rep_sheets[0].rep_sheet_id, model.Clusters);
                // DisplayMode "0" marks the cluster list step; the POST handler treats "0" or
                // empty as a request to open the edit step for the ticked clusters.
                model.DisplayMode = "0";

                // message carries text passed by a redirect, such as the no-selection warning or
                // the update success message.
                model.ErrorMessage = message;
                model.IsLayer = isLayer;
                model.IsInitJudgeDisplay = isInitJudgeDisplay;
                return PartialView(model);
            }
            catch (Exception ex)
            {
                // Any failure is logged with the client host and shown as a generic server error
                // on the partly filled model.
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                return PartialView(model);
            }
            finally
            {
                // cm is disposed when the action leaves the try block, on success or failure.
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// クラスターロールの内容一覧情報を保存する
        /// </summary>
        /// <param name="model">クラスターロールの内容一覧情報</param>
        /// <returns>Ajax画面</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DetailsCluster(InputReportEditClusterModel model)
        {
            try
            {
                // The rep_top_id comes from the posted first sheet, so the check applies to the
                // report type the form was rendered for.
                using (DataTable dt = new ConMasUtility(cm).GetReportRole(model.rep_sheets[0].rep_top_id, ConMasUtility.DefRepType.タグ別_帳票種別, Common.GetUserID(User.Identity.Name)))
                {
                    if (dt == null || dt.Rows.Count == 0 || (dt.Rows[0]["role_read"].ToString() != "1" && dt.Rows[0]["role_update"].ToString() != "1") || !model.RoleManager.IsReferRep)
                    {
                        return PartialView("RoleError");
                    }
                }

                // The session language is passed on to the repository lookups in
                // SetEditClusterModel.
                var language = Common.getLocal(Session);
                // Step one: an empty or "0" DisplayMode means the user ticked clusters in the list
                // and wants the edit form.
                if (string.IsNullOrEmpty(model.DisplayMode) || model.DisplayMode == "0")
                {
                    // At least one cluster must be ticked; otherwise the list is reloaded by
                    // redirect with a formatted warning, keeping the same sheet by sending its
                    // rownum as the page index.
                    if (model.Clusters == null || model.Clusters.Where(child => child.IsSelect).ToList().Count == 0)
                    {
                        string message = String.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.SelectDataMessage, Wellarix.BrilaTra.Properties.IRResources.IRResource.EditRoleCluster);
                        return RedirectToAction("DetailsCluster", new
                        {
                            repTopId = model.rep_sheets[0].rep_top_id,
                            pageIndex = model.rep_sheets[0].rownum,
                            message = message
                        });
                    }
                    // Building the edit form needs the manager update right on top of the read
                    // check above.
                    if (!model.RoleManager.role_rep_update_manager)
                    {
                        return PartialView("RoleError");
                    }
                    // Fills the per-group dropdowns and sets DisplayMode to "1"; control then
                    // falls through to the PartialView return at the end of the try.
                    SetEditClusterModel(ref model, language);
                }
                else
                {

                    // Step two: a non-empty isCanceled drops the edits and returns to the list
                    // without a message.
                    if (!string.IsNullOrEmpty(model.isCanceled))
                    {
                        //Cancel
                        return RedirectToAction("DetailsCluster", new
                        {
                            repTopId = model.rep_sheets[0].rep_top_id,
                            pageIndex = model.rep_sheets[0].rownum
                        });
                    }

                    // Saving is refused without the manager update right, even after the edit form
                    // was shown.
                    if (!model.RoleManager.role_rep_update_manager)
                    {
                        return PartialView("RoleError");
                    }

                    string message = string.Empty;
                    // Rejects a posting where ClusterDefaultRoleGroups is empty together with
                    // either ClusterNoReferRoleGroups or ClusterEditRoleGroups; the reason comes
                    // back through message.
                    if (!IsValidClusterRole(
                        model.ClusterDefaultRoleGroups,
                        model.ClusterEditRoleGroups,
                        model.ClusterNoReferRoleGroups,
                        ref message))
                    {
                        // Invalid data
                        ModelState.AddModelError("", message);
                        model.ErrorMessage = message;
                        // SetEditClusterModel keeps only clusters with IsSelect set, so every
                        // posted cluster is marked selected again to rebuild the same edit form
                        // with the error shown.
                        foreach (rep_cluster current in model.Clusters)
                        {
                            current.IsSelect = true;
                        }
                        SetEditClusterModel(ref model, language);
                        return PartialView(model);
                    }

                    // A false result from UpdateClusterRole is reported with the sheet written as
                    // "id:name", and the form is rebuilt the same way as for invalid input.
                    if (!irr.UpdateClusterRole(model, Common.GetUserID(User.Identity.Name)))
                    {
                        // Error update
                        message = string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.notUpdateClusterRoleMessage, model.rep_sheets[0].rep_sheet_id + ":" + model.rep_sheets[0].rep_sheet_name);
                        ModelState.AddModelError("", message);
                        model.ErrorMessage = message;
                        foreach (rep_cluster current in model.Clusters)
                        {
                            current.IsSelect = true;
                        }
                        SetEditClusterModel(ref model, language);
                        return PartialView(model);
                    }

                    //Sucess update
                    return RedirectToAction("DetailsCluster", new
                    {
                        repTopId = model.rep_sheets[0].rep_top_id,
                        pageIndex = model.rep_sheets[0].rownum
                    });
                }
                // Reached only from step one, returning the edit form that SetEditClusterModel
                // prepared.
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
                // Also runs before the redirects and RoleError returns inside the try.
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// クラスターロール更新チェック
        /// </summary>
        /// <param name="dafaultRoles">更新後の更新可能グループ名称</param>
        /// <param name="editRoles">更新後の参照可能グループ名称</param>
        /// <param name="noReferRoles">更新後の参照不可グループ名称</param>
        /// <param name="message">更新エラーメッセージ</param>
        /// <returns>更新チェック</returns>
        private bool IsValidClusterRole(string[] dafaultRoles, string[] editRoles, string[] noReferRoles, ref string message)
        {
            // Null and empty arrays are treated alike. Example: dafaultRoles empty, noReferRoles
            // null and editRoles {"A"} fails the first check; dafaultRoles empty, editRoles empty
            // and noReferRoles {"B"} passes the first check and fails the second.
            bool valid = false;
            if ((dafaultRoles == null || dafaultRoles.Count() == 0)
                && (noReferRoles == null || noReferRoles.Count() == 0))
            {
                // The caller shows this text as a model error.
                message = "すべてのグループを編集可能グループにすることはできません。";
                return valid;
            }
            if ((dafaultRoles == null || dafaultRoles.Count() == 0)
                    && (editRoles == null || editRoles.Count() == 0))
            {
                message = "すべてのグループを参照不可グループにすることはできません。";
                return valid;
            }
            // Any non-empty dafaultRoles passes, whatever the other two arrays hold.
            valid = true;
            return true;
        }

        /// <summary>
        /// クラスターロールモデルに値をセットする
        /// </summary>
        /// <param name="model">クラスターロールモデル</param>
        /// <param name="locale">言語</param>
        /// <returns>クラスターロールモデル</returns>
        private void SetEditClusterModel(ref InputReportEditClusterModel model, string locale)
        {
            try
            {
                // Reloads the sheet page, report type and definition from storage using the posted
                // first sheet's rep_top_id and rownum, so the rebuilt form shows stored data
                // rather than posted values.
                model.rep_sheets = new PaginatedList<rep_sheet>(irr.FindSheet(model.rep_sheets[0].rep_top_id, -1).AsQueryable(), model.rep_sheets[0].rownum, 1);
                model.repTop = irr.FindTop(model.rep_sheets[0].rep_top_id, Common.GetUserID(User.Identity.Name), locale);
                model.defTop = irr.FindDefTop(model.repTop.def_top_id, Common.GetUserID(User.Identity.Name), locale);
                // A fresh cluster list for the sheet supplies the names and types written onto the
                // posted clusters below.
                var clusters = irr.FindCluster(model.rep_sheets[0].rep_sheet_id, Common.GetUserID(User.Identity.Name), locale);

                // 選択されたクラスターを元に、グループのリストを作る
                model.Clusters = model.Clusters.Where(child => child.IsSelect).ToList();
                // Each selected cluster takes its name and type from the stored list by
                // cluster_id; First throws if an id is not found, and the catch below logs and
                // rethrows it.
                foreach (rep_cluster cluster in model.Clusters)
                {
                    cluster.cluster_name = clusters.Where(child => child.cluster_id == cluster.cluster_id).First().cluster_name;
                    cluster.cluster_type = clusters.Where(child => child.cluster_id == cluster.cluster_id).First().cluster_type;
                }

                // Two calls fetch the role-state option list; the first entry is removed from the
                // second result, which is offered below to groups lacking role_rep_update.
                SelectListData selectListData = new SelectListData(cm);
                var SelectListDataItem = selectListData.GetList(SelectListData.TargetOfSystem.SELECTED_ROLE_STATE);
                var SelectListDataItemTemp = selectListData.GetList(SelectListData.TargetOfSystem.SELECTED_ROLE_STATE);
                SelectListDataItemTemp.RemoveAt(0);

                // Only groups that can update or read the report type get a row in the form.
                var customRoles = irr.FindRole(true, model.rep_sheets[0].rep_top_id).Where(q => q.role_rep_update || q.role_rep_read).ToList();

                irr.SetCustomRole(model.rep_sheets[0].rep_top_id, customRoles);
                model.ClusterGruopRole = new List<ClusterGroup>();

                // Current role assignments are loaded only when exactly one cluster is being
                // edited, since only then are they read to preselect a dropdown; with several
                // clusters every dropdown starts with no selection.
                if (model.Clusters.Count == 1)
                {
                    irr.SetClusterRole(
                                         model.rep_sheets[0].rep_top_id,
                                         model.rep_sheets[0].rep_sheet_id,
                                         model.Clusters);
                }

                string clusgerRoleList = string.Empty;

                // 全グループ分loopする
                foreach (RepRoleWithGroupNamePath group in customRoles)
                {
                    // Reset for each group so a value found for one group never carries over to
                    // the next.
                    clusgerRoleList = string.Empty;
                    // Checks run in the order edit, refer, no-refer, so a group found in several
                    // lists takes the first match. Example: group 7 present only in
                    // ClusterRoleReferGroup gets the REFER enum value as its selected string. If
                    // any of the three lists is null, every selection stays empty.
                    if (model.Clusters.Count == 1 && model.Clusters[0].ClusterRoleEditGroup != null && model.Clusters[0].ClusterRoleReferGroup != null && model.Clusters[0].ClusterRoleNoReferGroup != null)
                    {
                        if (model.Clusters[0].ClusterRoleEditGroup.Where(child => child.group_id == group.group_id).Count() > 0)
                        {
                            clusgerRoleList = ((int)SelectListData.SELECTED_ROLE_STATE.SELECTED_ROLE_STATE_EDIT).ToString();
                        }
                        else if (model.Clusters[0].ClusterRoleReferGroup.Where(child => child.group_id == group.group_id).Count() > 0)
                        {
                            clusgerRoleList = ((int)SelectListData.SELECTED_ROLE_STATE.SELECTED_ROLE_STATE_REFER).ToString();
                        }
                        else if (model.Clusters[0].ClusterRoleNoReferGroup.Where(child => child.group_id == group.group_id).Count() > 0)
                        {
                            clusgerRoleList = ((int)SelectListData.SELECTED_ROLE_STATE.SELECTED_ROLE_STATE_UNREFER).ToString();
                        }
                    }
                    ClusterGroup clusterGroup = new ClusterGroup();
                    clusterGroup.GroupId = group.group_id;
                    clusterGroup.GroupName = group.group_name_path;
                    // IsRefer is set to true for every listed group.
                    clusterGroup.IsRefer = true;
                    // Groups without role_rep_update get the shortened option list.
                    if (!group.role_rep_update)
                    {
                        clusterGroup.ClusgerRoleList = new SelectListEx(SelectListDataItemTemp, "Value", "Text", clusgerRoleList);
                    }
                    else
                    {
                        clusterGroup.ClusgerRoleList = new SelectListEx(SelectListDataItem, "Value", "Text", clusgerRoleList);
                    }
                    model.ClusterGruopRole.Add(clusterGroup);
                }
                // Switching to "1" sends the next POST down the save path.
                model.DisplayMode = "1";
            }
            catch (Exception ex)
            {
                // The exception is logged here and rethrown so that the calling action's catch
                // reports the server error.
                MvcApplication.logger.Error(ex);
                throw ex;
            }
        }

        /// <summary>
        /// 受領書クラスターロールの内容を編集する
        /// </summary>
        /// <param name="repTopId">帳票種別ID</param>
        /// <param name="groupId">グループID</param>
        /// <param name="pageIndex">帳票シートリストページ番号</param>
        /// <returns>受領書クラスターロールの内容</returns>
        public ActionResult EditCluster(int repTopId, int groupId, int pageIndex)
        {
            // As with DetailsCluster, only Ajax requests get the partial view.
            if (!Request.IsAjaxRequest())
            {
                return new EmptyResult();
            }
            InputReportEditClusterModel model = new InputReportEditClusterModel();
            try
            {
                MvcApplication.logger.Debug("Start");
                // Loads the sheet for pageIndex, then the cluster groups of that sheet for
                // groupId.
                model.rep_sheets = new PaginatedList<rep_sheet>(irr.FindSheet(repTopId, -1).AsQueryable(), pageIndex, 1);
                model.clusterGroups = irr.FindClusterGroup(false, repTopId, model.rep_sheets[0].rep_sheet_id, groupId);
                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                return PartialView(model);
            }
        }

        /// <summary>
        /// 受領書クラスターロールの内容を保存する
        /// </summary>
        /// <param name="model">受領書クラスターロールの内容</param>
        /// <returns>Ajax画面</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditCluster(InputReportEditClusterModel model)
        {
            // Cancel is handled before validation and role checks, returning to the cluster list
            // on the same sheet.
            if (!string.IsNullOrEmpty(model.isCanceled))
            {
                return RedirectToAction("DetailsCluster", new
                                                          {
                                                              repTopId = model.rep_sheets[0].rep_top_id,
                                                              pageIndex = model.rep_sheets[0].rownum
                                                          });
            }
            // A model validation failure skips saving and redisplays the posted form.
            if (ModelState.IsValid)
            {
                try
                {
                    MvcApplication.logger.Debug("Start");
                    using (DataTable dt = new ConMasUtility(cm).GetReportRole(model.rep_sheets[0].rep_top_id, ConMasUtility.DefRepType.タグ別_帳票種別, Common.GetUserID(User.Identity.Name)))
                    {
                        // Saving needs the manager update right on top of the read check.
                        if (dt == null || dt.Rows.Count == 0 || (dt.Rows[0]["role_read"].ToString() != "1" && dt.Rows[0]["role_update"].ToString() != "1") || !model.RoleManager.IsReferRep || !model.RoleManager.role_rep_update_manager)
                        {
                            return PartialView("RoleError");
                        }
                    }
                    irr.SaveCluster(model, Common.GetUserID(User.Identity.Name));
                    // On success the list page shows a confirmation naming the sheet as "id:name",
                    // for example "12:Sheet1".
                    string message = string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.updateClusterRoleMessage, model.rep_sheets[0].rep_sheet_id + ":" + model.rep_sheets[0].rep_sheet_name);
                    return RedirectToAction("DetailsCluster", new
                                                              {
                                                                  repTopId = model.rep_sheets[0].rep_top_id,
                                                                  pageIndex = model.rep_sheets[0].rownum,
                                                                  message = message
                                                              });
                }
                catch (Exception ex)
                {
                    // Any save failure is logged and reported with the not-updated message for the
                    // same sheet.
                    MvcApplication.logger.Error(Request.UserHostName, ex);
                    ModelState.AddModelError("", string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.notUpdateClusterRoleMessage, model.rep_sheets[0].rep_sheet_id + ":" + model.rep_sheets[0].rep_sheet_name));
                    return PartialView(model);
                }
            }
            return PartialView(model);
        }

        /// <summary>
        /// 戻るボタンを押した場合、テーブルのロックを解除
        /// </summary>
        public void unLockTable()
        {
            // Releases the user's auto-locks and deletes the document locks recorded for this user
            // under the current server's machine name. Exceptions are logged and swallowed, so the
            // caller gets no error. As a void action it returns an empty response.
            try
            {
                MvcApplication.logger.Debug("Start");
                Common.UnAutoLock(Common.GetUserID(User.Identity.Name), cm);
                DocumentLockManager.Delete(cm, Common.GetUserID(User.Identity.Name), Environment.MachineName);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
            }
            finally
            {
            }
        }


        /// <summary>
        /// Details Sort Report
        /// </summary>
        /// <param name="actionType">ModelBase.ActionConMasType</param>
        /// <param name="topId">Top Id</param>
        /// <returns>SortReportModel</returns>
        public ActionResult DetailsSortReport(ModelBase.ActionConMasType actionType, int topId, string backControllerName = "", string titleKey = "")
        {
            // The back controller and title key from the query are kept unless SetSortReportModel
            // overwrites them in report mode.
            SortReportModel model = new SortReportModel();
            model.BackControllerName = backControllerName;
            model.TitleKey = titleKey;
            try
            {
                ConMasUtility conMasUtility = new ConMasUtility(cm);

                using (DataTable dt = conMasUtility.GetReportRole(topId, ConMasUtility.DefRepType.タグ別_帳票種別, Common.GetUserID(User.Identity.Name)))
                {
                    // Referring needs read or update rights; any other action type needs update
                    // rights.
                    if (actionType == ModelBase.ActionConMasType.ReferType)
                    {
                        if (dt == null || dt.Rows.Count == 0 || (dt.Rows[0]["role_read"].ToString() != "1" && dt.Rows[0]["role_update"].ToString() != "1") || !model.RoleManager.IsReferRep)
                        {
                            // The sort report actions return full views rather than partials.
                            return View("RoleError");
                        }
                    }
                    else
                    {
                        if (dt == null || dt.Rows.Count == 0 || dt.Rows[0]["role_update"].ToString() != "1" || !model.RoleManager.IsReferRep)
                        {
                            return View("RoleError");
                        }
                    }
                }

                model.ReportTopId = topId;
                // Model data is filled only when ReportType is Rep.
                SetSortReportModel(topId, model);
                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// Post Details Sort Report
        /// </summary>
        /// <param name="model">SortReportModel</param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DetailsSortReport(SortReportModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Shiwake__Start");
                using (DataTable dt = new ConMasUtility(cm).GetReportRole(model.ReportTopId, ConMasUtility.DefRepType.タグ別_帳票種別, Common.GetUserID(User.Identity.Name)))
                {
                    // Creating a sorted report requires update rights, not just read rights.
                    if (dt == null || dt.Rows.Count == 0 || dt.Rows[0]["role_update"].ToString() != "1" || !model.RoleManager.IsReferRep)
                    {
                        return View("RoleError");
                    }
                }
                // Incomplete sorting settings stop the request before any creation, and the page
                // is redisplayed with fresh report data.
                if (!IsValid(model))
                {
                    SetSortReportModel(model.ReportTopId, model);
                    return View(model);
                }

                XElement xResult = null;
                UserInfo userInfo = Common.GetUserInfo(Common.GetUserID(User.Identity.Name), Common.getLocal(Session));
                // The current HttpApplication's context is wrapped together with the user info for
                // the report creation call.
                HttpApplication app = HttpContext.GetService(typeof(HttpApplication)) as HttpApplication;
                ConMasHttpContext wphc = new ConMasHttpContext(app.Context, userInfo);

                cm.GetConnection().Open();

                // The destination is given by the posted shiwake settings: definition id, sheet
                // number and cluster id.
                CreateSortedReportBiz csrb = new CreateSortedReportBiz(cm, model.ReportTopId, model.RepTopData.shiwake_def_top_id, model.RepTopData.shiwake_sheet_no, model.RepTopData.shiwake_cluster_id);
                csrb.Initialize(cm);

                // A DstDefTopId of 0 or -1 leads to the UnexistingFormId error, quoting the posted
                // definition id.
                if (csrb.DstDefTopId == 0 || csrb.DstDefTopId == -1)
                {
                    ModelState.AddModelError("", IRResources.IRResource.def_top_id + ":" + model.RepTopData.shiwake_def_top_id + " " + IRResources.IRResource.UnexistingFormId);
                    SetSortReportModel(model.ReportTopId, model);
                    return View(model); ;
                }
                // The destination definition must also be set up as a sorting form, otherwise
                // NotSetSortingForm is reported.
                if (!csrb.IsDefSortReport(csrb.DstDefTopId))
                {
                    ModelState.AddModelError("", IRResources.IRResource.def_top_id + ":" + model.RepTopData.shiwake_def_top_id + " " + IRResources.IRResource.NotSetSortingForm);
                    SetSortReportModel(model.ReportTopId, model);
                    return View(model); ;
                }

                // CreateSortReport returns an XML result whose error part is surfaced through
                // ModelState.
                xResult = csrb.CreateSortReport(wphc);

                if (xResult != null)
                {
                    // Only an error element is inspected, and it must hold a code child whose
                    // value goes on the model. Each remark becomes a model error, and code "0"
                    // adds the success message, so remarks and success can appear together. A
                    // result without an error element adds no message.
                    if (xResult.Element("error") != null)
                    {
                        model.Code = xResult.Element("error").Element("code").Value;
                        model.Remark = string.Empty;
                        if (xResult.Element("error").Element("remarks") != null && xResult.Element("error").Element("remarks").Element("remark") != null)
                        {
                            foreach (XElement xRemark in xResult.Element("error").Element("remarks").Elements("remark"))
                            {
                                ModelState.AddModelError("", xRemark.Value);
                            }
                        }

                        if (model.Code == "0")
                        {
                            ModelState.AddModelError("", IRResources.IRResource.SortingTableSuccess);
                        }
                    }
                }

                MvcApplication.logger.Debug("Shiwake__End");

                // Report data is reloaded before display, whatever the outcome.
                SetSortReportModel(model.ReportTopId, model);
                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                SetSortReportModel(model.ReportTopId, model);
                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// Fills the report type and sheet list only in report mode, also setting the back link to
        /// InputReport and the title key to REPORT; other modes leave the model untouched.
        /// </summary>
        private void SetSortReportModel(int topId, SortReportModel model)
        {
            if (model.ReportType == LabelList.ReportMode.Rep)
            {
                model.BackControllerName = "InputReport";
                model.TitleKey = "REPORT";

                InputReportRepository repository = new InputReportRepository(cm);
                model.RepTopData = repository.FindTop(topId, Common.GetUserID(User.Identity.Name), Common.GetLocale(), true);
                model.RepSheetsData = GetRepSheetList(topId);
            }
        }

        /// <summary>
        /// Check Valid
        /// </summary>
        /// <param name="model">SortReportModel</param>
        /// <returns>Valid</returns>
        public bool IsValid(SortReportModel model)
        {
            // Checks the posted shiwake definition id, sheet number and cluster id; any empty
            // value adds one model error and fails.
            bool result = true;

            //check
            if (string.IsNullOrEmpty(model.RepTopData.shiwake_def_top_id) ||
                string.IsNullOrEmpty(model.RepTopData.shiwake_sheet_no) ||
                string.IsNullOrEmpty(model.RepTopData.shiwake_cluster_id))
            {
                ModelState.AddModelError("", "仕訳表の設定がありません。");
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Get Rep Sheets List
        /// </summary>
        /// <param name="topId">Top Id</param>
        /// <returns>rep_sheets List</returns>
        private List<rep_sheet> GetRepSheetList(int topId)
        {
            // Each call builds a new repository on cm and returns FindSheet's list for the report
            // type.
            InputReportRepository repository = new InputReportRepository(cm);
            return repository.FindSheet(topId, -1);
        }
        /// <summary>
        /// Details the grammar.
        /// </summary>
        /// <param name="repTopId">The top identifier.</param>
        /// <returns></returns>
        public ActionResult DetailsGrammar(int repTopId)
        {
            // Needs read or update rights; the search starts on sheet "1" and GetReportGrammar
            // fills the grammar data.
            DetailReportGrammarModel model = new DetailReportGrammarModel();
            try
            {
                using (DataTable dt = new ConMasUtility(cm).GetReportRole(repTopId, ConMasUtility.DefRepType.タグ別_帳票種別, Common.GetUserID(User.Identity.Name)))
                {
                    if (dt == null || dt.Rows.Count == 0 || (dt.Rows[0]["role_read"].ToString() != "1" && dt.Rows[0]["role_update"].ToString() != "1") || !model.RoleManager.IsReferRep)
                    {
                        return View("RoleError");
                    }
                }
                model.SearchInfo.SearchSheetNo = "1";
                GetReportGrammar(repTopId, model);
                return View(model);
            }
            catch (Exception ex)
            {
                // Errors are kept on the model in ErroObject rather than in ModelState, and the
                // view is still returned.
                MvcApplication.logger.Error(ex);
                model.ErroObject = ex;
                return View(model);
            }
        }


        /// <summary>
        /// Saves the grammar.
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DetailsGrammar(DetailReportGrammarModel model)
        {
            try
            {
                // A search post only reloads grammar data for the posted report type, skipping the
                // role check and saving.
                if (model.ActionCommonType == ModelBase.ActionConMasType.SearchType)
                {
                    GetReportGrammar(model.RepTopData.rep_top_id, model);
                    return View(model);
                }

                using (DataTable dt = new ConMasUtility(cm).GetReportRole(model.RepTopData.rep_top_id, ConMasUtility.DefRepType.タグ別_帳票種別, Common.GetUserID(User.Identity.Name)))
                {
                    // Saving requires update rights.
                    if (dt == null || dt.Rows.Count == 0 || dt.Rows[0]["role_update"].ToString() != "1" || !model.RoleManager.IsReferRep)
                    {
                        return View("RoleError");
                    }
                }

                // SplitPostClusterValue runs on each posted item before duplicate checking and
                // saving.
                foreach (AmiVoiceMoveData item in model.VoiceMoveDataList)
                {
                    item.SplitPostClusterValue();
                }

                // The report type is reloaded from storage, so the def_top_id used below comes
                // from stored data rather than from the post.
                model.RepTopData = irr.FindTop(model.RepTopData.rep_top_id, Common.GetUserID(User.Identity.Name), Common.GetLocale());
                AmiVoice voice = new AmiVoice(cm);
                //重複チェックを初期化
                model.VoiceMoveDataList.ForEach(data =>
                {
                    data.HasError = false;
                });
                // A ConfirmVoiceUserType of "1" skips the duplicate check and goes straight to
                // saving.
                if (model.ConfirmVoiceUserType != "1")
                {
                    // Duplicates map an integer key to the conflicting voice values. Each key is
                    // flagged through SetDuplicateError, sheets and report type are reloaded, and
                    // the page is redisplayed with a confirmation message instead of saving.
                    Dictionary<int, List<string>> repDuplicateVoiceDirt = voice.GetRepDuplicateVoiceValue(model.VoiceMoveDataList, model.RepTopData.def_top_id);
                    if (repDuplicateVoiceDirt.Count > 0)
                    {
                        foreach (KeyValuePair<int, List<string>> data in repDuplicateVoiceDirt)
                        {
                            SetDuplicateError(model, data.Key, data.Value);
                        }
                        model.RepSheetsData = irr.FindSheet(model.RepTopData.rep_top_id, -1);
                        model.RepTopData = irr.FindTop(model.RepTopData.rep_top_id, Common.GetUserID(User.Identity.Name), Common.GetLocale());
                        model.IsReportGrammar = true;
                        // Values are flattened and de-duplicated for the message. Example: {2: [A,
                        // B], 5: [B]} yields "[A,B]" after the resource text.
                        var duplicateItemList = repDuplicateVoiceDirt.SelectMany(data => data.Value).ToArray().Distinct();
                        model.ConfirmVoiceMessage = string.Format("{0} [{1}]", IRResources.IRResource.ConfirmDupulicateVoiceValue, string.Join(",", duplicateItemList));
                        return View(model);
                    }
                }

                // The command uses cm's connection and opens it only if it is not already open;
                // the save is stamped with the current time and the string "system".
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    cmd.Connection = cm.GetConnection();
                    if (cmd.Connection.State != ConnectionState.Open) cmd.Connection.Open();
                    voice.SaveReportGrammar(cmd, model.RepTopData.rep_top_id, model.RepTopData.def_top_id, model.VoiceMoveDataList, DateTime.Now, "system");
                }
                // Redirecting to the GET action reloads the saved grammar, and a browser refresh
                // then does not post again.
                return RedirectToAction("DetailsGrammar", "InputReport", new { repTopId = model.RepTopData.rep_top_id });
            }
            catch (Exception ex)
            {
                // Failures, including save errors, are shown through ErroObject on the posted
                // model.
                MvcApplication.logger.Error(ex);
                model.ErroObject = ex;
                return View(model);
            }
        }
        #endregion
    }
}
