/*
 * Serves the Ajax screens for viewing, creating, editing and deleting user groups, plus the action
 * that saves the library's default FD role. Create and edit keep the paged user-membership
 * checkboxes in session: each POST first merges the posted page's checks into the session list,
 * and each re-render copies the session checks back onto the freshly loaded page, so ticks survive
 * paging. On save, the upper-group and "still in some group" rules run on the whole session list
 * before the insert or update. Most actions dispose `cm` in a finally block, so each uses the
 * connection once per request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Wellarix.BrilaTra.Util;
using ConMasManager.Models;
using Wellarix.BrilaTra.API;
using Wellarix.Standard.Util;

namespace ConMasManager.Controllers
{
    public partial class SystemController : Controller
    {
        // POST: /System/EditFdRole/5
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditFdRole(SystemGroupIndexModel model)
        {
            try
            {
                Common _common = new Common();
                // The common-value update needs an open connection, so open it if an earlier call
                // left it closed.
                if (cm.GetConnection().State != System.Data.ConnectionState.Open) cm.GetConnection().Open();
                _common.UpdateMstCommonValue(cm, "LIBRARY", "FD_DEFAULT_ROLE", model.DefaultFdRoleMode, 3);
                // The POST redirects to the group list whether the save succeeds or fails.
                return RedirectToAction("GroupList");
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                return RedirectToAction("GroupList");
            }
            finally
            {
                // `cm` is disposed after the redirect result is built, so nothing after this point
                // may use it.
                if (cm != null) cm.Dispose();
            }
        }

        // Ajax GET: /System/Details/5
        public ActionResult DetailsGroup(int id)
        {
            // Plain (non-Ajax) requests get an empty result instead of a page, so this partial
            // view only appears inside the screen that requested it.
            if (Request.IsAjaxRequest())
            {                
                SystemGroupEditModel model = new SystemGroupEditModel();
                // `First()` throws when no group matches `id`, and this action has no try/catch,
                // so an unknown id ends in an unhandled exception.
                model.mst_group = sr.SelectGroup(id, false).First();
                SystemUserIndexModel eModel = new SystemUserIndexModel();
                // Filtering the user search by this group id limits `mst_users` to the members of
                // the displayed group.
                eModel.searchGroupId = id.ToString();
                model.mst_users = sr.SelectUser(string.Empty, eModel);
                model.parentChildString = sr.CreateParentChildString(id);
                model.IsDefinitionMode = ConMasUtility.IsDefinitionApproveMode(cm);
                model.IsGroupKeyMode = IsGroupKeyMode;

                // フリーズキー対応 Edit Start
                LicenseManager licence = new LicenseManager();
                model.IsFreeDrawOnly = licence.FreeDrawOnly;
                // フリーズキー対応 Edit Stop

                return PartialView(model);           
            }

            // Ajax無の場合は画面遷移しない
            return new EmptyResult();
        }

        // Ajax POST: /System/DetailsGroup/5
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DetailsGroup(SystemGroupEditModel model)
        {
            if (Request.IsAjaxRequest())
            {
                #region delete
                // Any other `act` value skips the delete and just re-displays the group.
                if(model.act == "delete")
                {
                    try
                    {
                        MvcApplication.logger.Debug("Start");
                        var grpMgr = new GroupRoleManager();
                        // The delete runs only when the role manager allows group deletion;
                        // otherwise a role-error message is set and the code falls through to
                        // re-display the group.
                        if (grpMgr.IsGroupDelete())
                        {
                            sr.DeleteGroup(model.mst_group.group_id);
                            ViewBag.Message = string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_DELETE_SUCCESS, Wellarix.BrilaTra.Properties.IRResources.IRResource.SystemResource_group);

                            // After a successful delete the group no longer exists, so this
                            // returns `BackIndex` instead of re-reading the group below.
                            return PartialView("BackIndex");
                        }

                        ViewBag.Message = string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.RoleError, Wellarix.BrilaTra.Properties.IRResources.IRResource.SystemResource_group);

                    }
                    catch (Exception ex)
                    {
                        MvcApplication.logger.Error(Request.UserHostName, ex);
                        // After a failed delete the exception is logged, and execution continues
                        // to the reload below so the details stay on screen.
                        ModelState.AddModelError("", string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_DELETE_FAILUED, Wellarix.BrilaTra.Properties.IRResources.IRResource.SystemResource_group));
                    }
                }
                #endregion

                // 再取得
                model.mst_group = sr.SelectGroup(model.mst_group.group_id, false).First();
                SystemUserIndexModel eModel = new SystemUserIndexModel();
                eModel.searchGroupId = model.mst_group.group_id.ToString();
                model.mst_users = sr.SelectUser(string.Empty, eModel);
                model.parentChildString = sr.CreateParentChildString(model.mst_group.group_id);
                model.IsDefinitionMode = ConMasUtility.IsDefinitionApproveMode(cm);
                model.IsGroupKeyMode = IsGroupKeyMode;

                // フリーズキー対応 Edit Start
                LicenseManager licence = new LicenseManager();
                model.IsFreeDrawOnly = licence.FreeDrawOnly;
                // フリーズキー対応 Edit Stop

                return PartialView(model);
            }

            // Ajax無の場合は画面遷移しない
            return new EmptyResult();
        }

        // Ajax GET: /System/CreateGroup
        public ActionResult CreateGroup()
        {
            if (Request.IsAjaxRequest())
            {
                // The model is created outside the try so the catch can still render the partial
                // view with whatever was filled in.
                SystemGroupEditModel model = new SystemGroupEditModel();
                try
                {
                    MvcApplication.logger.Debug("Start");


                    model.upperLabelList = GetUpperLabelList();
                    model.IsDefinitionMode = ConMasUtility.IsDefinitionApproveMode(cm);
                    model.IsGroupKeyMode = IsGroupKeyMode;
                    //iRefLight FreeDrawBiz
                    model.IrfdTemplateList = GetIrfdTemplateList(1);
                    
                    //ライセンスフリーズキー
                    LicenseManager licence = new LicenseManager();
                    model.IsFreeDrawOnly = licence.FreeDrawOnly;

                    // `enable` is true only when roles are enabled, the create limit is on and the
                    // current user is not a system-manager admin. The repository uses it when
                    // listing selectable users.
                    bool enable = Common.GetSystemEnableRole()
                        && Common.GetSystemCreateLimit()
                        && !Common.IsSystemManagerAdmin(Common.GetUserID(User.Identity.Name));

                    // A new group starts with no remembered checkbox state, so ticks left over
                    // from an earlier create or edit in the same session are dropped here.
                    ClearUserGroupSession();

                    model.PageData = new PageIndexModel(this.cm);
                    var groupUserList = this.sr.SelectGroupUserList(model, enable);

                    model.GroupUserList = groupUserList;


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
                    if (cm != null) cm.Dispose();
                }
            }

            // Ajax無の場合は画面遷移しない
            return new EmptyResult();
        }

        // Ajax POST: /System/CreateGroup
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult CreateGroup(SystemGroupEditModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                // The checkboxes on the posted page are merged into the session before anything
                // else, so they are kept even when this POST is only a page change or fails
                // validation.
                SaveUserGroupSession(model.GroupUserList.ToList());

                // Only a save command inserts. Other commands, such as paging, skip to the
                // re-render below.
                if (model.ActionCommonType == ModelBase.ActionConMasType.SaveType)
                {
                    if (ModelState.IsValid)
                    {
                        // The session list, not just the posted page, holds every user checked or
                        // unchecked on any page. Validation and the insert use this full list.
                        List<GroupUser> sessionGroupUsers = Session[SESSION_USERS_BELONGING_TO_GROUP_KEY] != null ? (List<GroupUser>)Session[SESSION_USERS_BELONGING_TO_GROUP_KEY] : new List<GroupUser>();

                        if (!IsExsistUpperGroup(model.mst_group))
                        {
                            ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.BelongToUpperGroupMessage);
                        }
                        else if (!IsGroupExsist(sessionGroupUsers))
                        {
                            ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.BelongToGroupMessage);
                        }
                        else
                        {
                            long newId = -1;
                            // `InsertGroup` writes the new group's id into `newId`, which is then
                            // used to redirect to that group's details.
                            sr.InsertGroup(model, Common.GetUserID(User.Identity.Name), ref newId, sessionGroupUsers);
                            ViewBag.Message = string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_INSERT_SUCCESS, Wellarix.BrilaTra.Properties.IRResources.IRResource.SystemResource_group);

                            return RedirectToAction("DetailsGroup", new {id = newId});
                        }
                    }
                }

                // Paging state is refreshed before reloading the list, so the user list shows the
                // page that was asked for.
                model.PageData.UpdatePage(this.cm);

                model.upperLabelList = GetUpperLabelList();
                //iRefLight FreeDrawBiz
                model.IrfdTemplateList = GetIrfdTemplateList(1);
                
                //ライセンスフリーズキー
                bool enable = Common.GetSystemEnableRole()
                    && Common.GetSystemCreateLimit()
                    && !Common.IsSystemManagerAdmin(Common.GetUserID(User.Identity.Name));

                var groupUserList = this.sr.SelectGroupUserList(model, enable);
                // Session ticks are copied onto the freshly loaded page rows, so boxes checked on
                // other visits to this page reappear.
                LoadUserGroupSession(groupUserList);

                model.GroupUserList = groupUserList;

                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_INSERT_FAILUED, Wellarix.BrilaTra.Properties.IRResources.IRResource.SystemResource_group));

                // Only the two dropdowns are rebuilt on error, so the user list and paging stay as
                // they were posted.
                model.upperLabelList = GetUpperLabelList();
                //iRefLight FreeDrawBiz
                model.IrfdTemplateList = GetIrfdTemplateList(1);
                return PartialView(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }


        }

        /// <summary>
        /// 所属グループが問題ないか？
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        private bool IsExsistUpperGroup(mst_group2 group)
        {
            // The check passes by default. It is restricted only for a user who is not a
            // system-manager admin and not the admin user id, while roles and the create limit are
            // both on.
            bool valid = true;

            //システムアドミン以外は上位グループ未指定を許さない
            if (Common.GetSystemEnableRole()
                && Common.GetSystemCreateLimit()
                && !Common.IsSystemManagerAdmin(Common.GetUserID(User.Identity.Name))
                && ConMasUtility.GetConmasAdminUserId() != Common.GetUserID(User.Identity.Name))
            {
                // An upper group id of 0 or less means no upper group was chosen, which this user
                // may not do. A null group passes.
                if (group != null && group.upper_group_id <= 0)
                {
                    valid = false;
                }
            }

            return valid;
        }


        // Ajax GET: /System/EditGroup/5
        public ActionResult EditGroup(int id)
        {
            if (Request.IsAjaxRequest())
            {
                SystemGroupEditModel model = new SystemGroupEditModel();
                try
                {
                    MvcApplication.logger.Debug("Start");
                    // The id is also passed to `GetUpperLabelList` so the group cannot be chosen
                    // as its own upper group, and the current upper group is passed as the
                    // pre-selected value.
                    model.mst_group = sr.SelectGroup(id, false).First();
                    model.upperLabelList = GetUpperLabelList(id, model.mst_group.upper_group_id);
                    model.IsDefinitionMode = ConMasUtility.IsDefinitionApproveMode(cm);
                    model.IsGroupKeyMode = IsGroupKeyMode;
                    //iRefLight FreeDrawBiz
                    model.IrfdTemplateList = GetIrfdTemplateList(model.mst_group.IrfdTemplateId);
                    
                    //ライセンスフリーズキー
                    LicenseManager licence = new LicenseManager();
                    model.IsFreeDrawOnly = licence.FreeDrawOnly;

                    bool enable = Common.GetSystemEnableRole()
                        && Common.GetSystemCreateLimit()
                        && !Common.IsSystemManagerAdmin(Common.GetUserID(User.Identity.Name));

                    // The session is cleared and then seeded with the group's current members, so
                    // unchanged members start ticked on every page.
                    ClearUserGroupSession();

                    //所属ユーザ取得
                    SaveUserGroupSession(this.sr.SelectUsersBelongingToGroup(id, enable));

                    model.PageData = new PageIndexModel(this.cm);
                    var groupUserList = this.sr.SelectGroupUserList(model, enable);
                    // Members ticked in the session override the `chk` values on the loaded page.
                    LoadUserGroupSession(groupUserList);

                    model.GroupUserList = groupUserList;
                    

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
                    if (cm != null) cm.Dispose();
                }
            }

            // Ajax無の場合は画面遷移しない
            return new EmptyResult();
        }

        // Ajax POST: /System/EditGroup/5
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditGroup(SystemGroupEditModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                // The posted page's ticks are merged into the session list seeded by the GET, so
                // untouched members on other pages stay as they were.
                SaveUserGroupSession(model.GroupUserList.ToList());

                if (model.ActionCommonType == ModelBase.ActionConMasType.SaveType)
                {
                    if (ModelState.IsValid)
                    {
                        List<GroupUser> sessionGroupUsers = Session[SESSION_USERS_BELONGING_TO_GROUP_KEY] != null ? (List<GroupUser>)Session[SESSION_USERS_BELONGING_TO_GROUP_KEY] : new List<GroupUser>();

                        if (!IsExsistUpperGroup(model.mst_group))
                        {
                            ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.BelongToUpperGroupMessage);
                        }
                        else if (!IsGroupExsist(sessionGroupUsers))
                        {
                            ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.BelongToGroupMessage);
                        }
                        else
                        {
                            // The update receives the full session list, so member changes made on
                            // every page are written in one call.
                            sr.UpdateGroup(model, Common.GetUserID(User.Identity.Name), sessionGroupUsers);
                            ViewBag.Message = string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_UPDATE_SUCCESS, Wellarix.BrilaTra.Properties.IRResources.IRResource.SystemResource_group);


                            return RedirectToAction("DetailsGroup", new { id = model.mst_group.group_id });
                        }
                    }
                }

                model.PageData.UpdatePage(this.cm);

                // No selected value is passed here, only the group id, so the group itself and its
                // descendants stay out of the upper-group list.
                model.upperLabelList = GetUpperLabelList(model.mst_group.group_id);
                //iRefLight FreeDrawBiz
                model.IrfdTemplateList = GetIrfdTemplateList(model.mst_group.IrfdTemplateId);
                
                //ライセンスフリーズキー
                bool enable = Common.GetSystemEnableRole()
                    && Common.GetSystemCreateLimit()
                    && !Common.IsSystemManagerAdmin(Common.GetUserID(User.Identity.Name));


                var groupUserList = this.sr.SelectGroupUserList(model, enable);
                LoadUserGroupSession(groupUserList);

                model.GroupUserList = groupUserList;

                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_UPDATE_FAILUED, Wellarix.BrilaTra.Properties.IRResources.IRResource.SystemResource_group));

                // Unlike the create error path, this also refreshes paging before rebuilding the
                // dropdowns.
                model.PageData.UpdatePage(this.cm);
                model.upperLabelList = GetUpperLabelList(model.mst_group.group_id);
                //iRefLight FreeDrawBiz
                model.IrfdTemplateList = GetIrfdTemplateList(model.mst_group.IrfdTemplateId);
                return PartialView(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// 変更、作成ボタンク時の上位グループプルダウンのリストを返却する
        /// </summary>
        /// <param name="selectedValue">プルダウンで初期選択する値</param>
        /// <returns></returns>
        /// <remarks>
        /// グループ変更の場合、選択項目は選択ノード含まれる投稿グループの文字列情報
        /// 作成の場合（ノード未選択）は、未選択かつ表示はなし
        /// </remarks>
        private SelectListEx GetUpperLabelList(int id=-1, object selectedValue=null)
        {
            try
            {
                var labelListRepos = new LabelList(cm);

                // Groups are sorted by their name path, so each parent is listed just above its
                // subgroups in the dropdown.
                var postitions = sr.SelectGroup(-1, false).OrderBy(q => q.group_name_path).ToList();//Excelのソートと同じになるようにグループ名のパスで処理する

                // `LimitedGroup` receives the sorted list together with the selected value and the
                // id, before the items are built from it.
                LimitedGroup(postitions, selectedValue, id); // システムアドミン以外にシステム管理がOFFになっている人だけは自分の上位しか変更できないため。
                
                var itemList = new List<Wellarix.BrilaTra.Common.SelectListExItem>();

                //先頭に空白行を追加してグループ未指定可能とする。防衛策
                itemList.Add(new Wellarix.BrilaTra.Common.SelectListExItem() { Text = string.Empty, Value = Common.PATH_ROOT.ToString() }); //ルート（0）を新しく挿入する

                foreach(mst_group2 item in postitions)
                {
                    // 変更のときに自分自身は上位グループに選べない
                    if (item.group_id_path.ToString().Split(Common.PATH_SEPARATE.ToCharArray()).Contains(id.ToString()))
                        continue;

                    var label = new Wellarix.BrilaTra.Common.SelectListExItem();
                    label.Value = item.group_id.ToString();
                    label.Text = item.group_name_path;
                    itemList.Add(label);
                }

                return new SelectListEx(itemList, "Value", "Text", selectedValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        private SelectListEx GetIrfdTemplateList(int selectedValue = 1)
        {
            var itemList = new List<Wellarix.BrilaTra.Common.SelectListExItem>();
            // All templates are listed in ascending template id order, and the item matching
            // `selectedValue` (1 by default) is pre-selected.
            var templateList = MstIrfdTemplateManager.Select(cm, null, "template_id ASC", -1, -1);
            foreach (var items in templateList)
            {
                itemList.Add(new Wellarix.BrilaTra.Common.SelectListExItem() { Value = items.TemplateId.ToString(), Text = items.TemplateName });
            }
            return new SelectListEx(itemList, "Value", "Text", selectedValue);
        }

        private void ClearUserGroupSession()
        {
            // Checking for the key first makes clearing safe when nothing is stored.
            if (Session[SESSION_USERS_BELONGING_TO_GROUP_KEY] != null)
            {
                Session.Remove(SESSION_USERS_BELONGING_TO_GROUP_KEY);
            }
        }

        /// <summary>
        /// The session list is merged by `user_id`. A user already present only has `chk`
        /// overwritten, and a new user is appended. With no list stored yet, the passed list itself
        /// becomes the session list.
        /// </summary>
        private void SaveUserGroupSession(List<GroupUser> groupUsers)
        {
            if (Session[SESSION_USERS_BELONGING_TO_GROUP_KEY] != null)
            {
                List<GroupUser> sessionGroupUsers = (List<GroupUser>)Session[SESSION_USERS_BELONGING_TO_GROUP_KEY];

                foreach (GroupUser groupUser in groupUsers)
                {
                    GroupUser findGroupUser = sessionGroupUsers.FirstOrDefault(u => u.user_id == groupUser.user_id);
                    if (findGroupUser != null)
                    {
                        findGroupUser.chk = groupUser.chk;
                    }
                    else
                    {
                        sessionGroupUsers.Add(groupUser);
                    }
                }
                // The list was changed in place, and writing it back keeps the session entry
                // pointing at it.
                Session[SESSION_USERS_BELONGING_TO_GROUP_KEY] = sessionGroupUsers;
            }
            else
            {
                Session.Add(SESSION_USERS_BELONGING_TO_GROUP_KEY, groupUsers);
            }
        }

        /// <summary>
        /// This is the reverse direction of `SaveUserGroupSession`: each row on the current page
        /// takes `chk` from the session entry with the same `user_id`. Rows not in the session keep
        /// the value the query gave them. With no session list, nothing changes.
        /// </summary>
        private void LoadUserGroupSession(PaginatedList<GroupUser> groupUsers)
        {
            if (Session[SESSION_USERS_BELONGING_TO_GROUP_KEY] != null)
            {
                List<GroupUser> sessionGroupUsers = (List<GroupUser>)Session[SESSION_USERS_BELONGING_TO_GROUP_KEY];
                foreach (GroupUser groupUser in groupUsers)
                {
                    GroupUser findGroupUer = sessionGroupUsers.FirstOrDefault(u => u.user_id == groupUser.user_id);
                    if (findGroupUer != null)
                    {
                        groupUser.chk = findGroupUer.chk;
                    }
                }
            }
        }

        /// <summary>
        /// This returns false when some unchecked user would be left with no group. It has the same
        /// exemptions as `IsExsistUpperGroup`, and an empty list returns true.
        /// </summary>
        private bool IsGroupExsist(List<GroupUser> groupUsers)
        {
            bool exist = true;

            //システムアドミン以外は少なくとも1つのグループに所属していることを保証
            if (Common.GetSystemEnableRole()
                && Common.GetSystemCreateLimit()
                && !Common.IsSystemManagerAdmin(Common.GetUserID(User.Identity.Name))
                && ConMasUtility.GetConmasAdminUserId() != Common.GetUserID(User.Identity.Name))
            {
                foreach (GroupUser groupUser in groupUsers)
                {
                    // Only unchecked users are checked, since a ticked user stays in this group.
                    if (!groupUser.chk)
                    {
                        List<UserGroup> userGroups = sr.SelectUserAllGroup(groupUser.user_id);
                        // Another group counts only if it is ticked and differs from the row's
                        // `group_id`. Example: a user in groups 3 and 7 who is unticked while
                        // editing group 3 passes because of group 7. A user whose only group is 3
                        // fails, and the loop stops at the first such user.
                        if (!userGroups.Any(g => g.group_id != groupUser.group_id && g.chk))
                        {
                            exist = false;
                            break;
                        }
                    }
                }
            }

            return exist;
        }
    }
}
