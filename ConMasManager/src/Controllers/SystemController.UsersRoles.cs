/*
 * Handles the user and role administration screens: saving an edited user, serving a user's stored
 * sign image, listing and exporting the user-account operation log, and showing and editing the
 * group list and its default-role settings. Most actions read or write through the shared `sr`
 * service and the controller's `cm` connection, and each action disposes `cm` in its `finally`, so
 * the connection is released at the end of every request. Session and TempData link the actions
 * across requests. The group list POST stores its model under "SystemGroup" so a later GET flagged
 * with TempData "back" can rebuild the same view. The default-role POST redirects back to the
 * group list and passes any failure message through TempData "GroupListError". Role settings are
 * stored as common-master values under "SYSTEM_ROLE_SETTING" and "LIBRARY", as short code strings
 * such as "0" to "4".
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ConMasManager.Models;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;

namespace ConMasManager.Controllers
{
    public partial class SystemController : Controller
    {
        /// <summary>
        /// One POST serves both paging the group list (PageType) and saving the user (SaveType).
        /// Any other action type skips both branches and ends in the redirect to Details. The
        /// edit-right check runs first, so a user without that right gets the RoleError view before
        /// any session or model state is touched.
        /// </summary>
        [HttpPost,ValidateAntiForgeryToken]
        public ActionResult EditUser(SystemUserEditModel model)
        {
            try
            {
                var grm = new GroupRoleManager();
                if (!grm.IsUserEdit())
                {
                    return View("RoleError");
                }

                // Runs before any branch, so the group rows posted from the current page reach
                // SaveRoleInfoSession both when the user only pages and when the user saves.
                SaveRoleInfoSession(model.userGroupsPage.ToList());
                // The first uploaded file must pass both the declared MIME prefix and the content
                // check in Common.IsImage. Only then is IsImage set and the stream passed to
                // SaveUserSign. A file that claims "image/" but fails the content check leaves
                // IsImage as posted.
                if (Request.Files != null && Request.Files.Count > 0 && Request.Files[0].ContentType.StartsWith("image/") && Common.IsImage(Request.Files[0].InputStream))
                {
                    model.IsImage = "1";
                    SaveUserSign(Request.Files[0].InputStream);
                }

                // Clearing only has an effect when a sign is held under SESSION_USER_SIGN_FILE;
                // with nothing stored there, IsImage keeps its value.
                if (model.IsClearImage)
                {
                    if (Session[SESSION_USER_SIGN_FILE] != null)
                    {
                        model.IsImage = string.Empty;
                        Session.Remove(SESSION_USER_SIGN_FILE);
                    }
                }
                // ModelState keys and values are paired by index, which works because a
                // dictionary's Keys and Values enumerate in matching order. If either password
                // field has an error, both fields are blanked. For example, an error only on
                // confirm_password still empties mst_user.password, so both are redisplayed empty.
                for (int i = 0; i < this.ModelState.Keys.Count; i++)
                {
                    if ((this.ModelState.Keys.ToList()[i] == "mst_user.password" && this.ModelState.Values.ToList()[i].Errors.Count > 0)
                        || (this.ModelState.Keys.ToList()[i] == "confirm_password" && this.ModelState.Values.ToList()[i].Errors.Count > 0))
                    {
                        model.mst_user.password = "";
                        model.confirm_password = "";
                    }
                }

                // Paging only rebuilds the visible group page for this user id and redisplays the
                // form; nothing is validated or saved.
                if (model.ActionCommonType == ModelBase.ActionConMasType.PageType)
                {
                    model.userGroupsPage = SetUserGroupModel(model.userGroups, model.PageData, model.GroupSearchData, model.mst_user.user_id);
                    return View(model);
                }
                else if (model.ActionCommonType == ModelBase.ActionConMasType.SaveType)
                {
                    // The committed role info replaces userGroups before any check, so the later
                    // IsGroupExsist test and every SetUserGroupModel call work on the merged list.
                    model.userGroups = GetCommitUserRoleInfo(model.userGroups);
                    var userPasswordStrengthBiz = new UserPasswordStrengthBiz(cm);
                    var amiVoice = new AmiVoice(cm);
                    // The three license checks run in a fixed order, and the first failure returns
                    // at once, so at most one license error is shown per post. The first check
                    // only applies when the license object reports that feature license at all. On
                    // each failure the group page is rebuilt with an empty user id, unlike the
                    // paging and invalid-form branches, which pass the user's id.
                    if (model.mst_user.IsAmiVoiceEnable && amiVoice.IsAmiVoiceLicense && !amiVoice.IsValidUserLicense(model.mst_user.user_id))
                    {
                        this.ModelState.AddModelError("", (Wellarix.BrilaTra.Properties.IRResources.IRResource.AmiVoiceLicense + " " + Wellarix.BrilaTra.Properties.IRResources.IRResource.LicenseError));
                        model.userGroupsPage = SetUserGroupModel(model.userGroups, model.PageData, model.GroupSearchData, "");
                        return View(model);
                    }

                    if (model.mst_user.FreeDrawEnable && !this.sr.IsValidFreeDrawUserLicense(model.mst_user.user_id))
                    {
                        this.ModelState.AddModelError("", ("i-Repo FreeDraw " + Wellarix.BrilaTra.Properties.IRResources.IRResource.LicenseError));
                        model.userGroupsPage = SetUserGroupModel(model.userGroups, model.PageData, model.GroupSearchData, "");
                        return View(model);
                    }

                    if (model.mst_user.IrchatEnable && !this.sr.IsValidIRepoChatUserLicense(model.mst_user.user_id))
                    {
                        this.ModelState.AddModelError("", ("i-Repo Chat " + Wellarix.BrilaTra.Properties.IRResources.IRResource.LicenseError));
                        model.userGroupsPage = SetUserGroupModel(model.userGroups, model.PageData, model.GroupSearchData, "");
                        return View(model);
                    }

                    // ValidateMeId returns a sequence of key/message pairs. Each pair becomes a
                    // model error under its own key, so it can attach to the matching field. A
                    // null or empty result means the check passed.
                    var errMessages = sr.ValidateMeId(model.mst_user, new ConMasUtility(cm));
                    if (errMessages != null && errMessages.Count() > 0)
                    {
                        foreach (var item in errMessages)
                        {
                            this.ModelState.AddModelError(item["key"], item["message"]);
                        }

                        model.userGroupsPage = SetUserGroupModel(model.userGroups, model.PageData, model.GroupSearchData, "");
                        return View(model);
                    }

                    // Saving needs all three conditions: a valid ModelState, at least one group
                    // according to IsGroupExsist, and CheckStrength returning false for
                    // new_password. When CheckStrength returns true, the flags it leaves on
                    // userPasswordStrengthBiz are read in the else branch to explain the
                    // rejection.
                    if (ModelState.IsValid && IsGroupExsist(model.userGroups) && !CheckStrength(userPasswordStrengthBiz, model.mst_user.user_id, model.new_password, true))
                    {
                        MvcApplication.logger.Debug("Start");
                        // Enumerating Request.Files yields the form field names, not the files.
                        // Empty parts are skipped. A non-empty part that is not an image aborts
                        // the save with MSG_UPLOAD_NOT_IMAGE, even if an earlier part was a valid
                        // image. When several images are sent, each overwrites approval_sign, so
                        // the last one is kept.
                        foreach (string fileName in Request.Files)
                        {
                            System.Web.HttpPostedFileBase file = Request.Files[fileName];

                            if (file.ContentLength <= 0)
                            {
                                continue;
                            }
                            else if (file.ContentType.StartsWith("image/") && Common.IsImage(file.InputStream))
                            {
                                model.mst_user.approval_sign = Common.ImageToStr(file.InputStream);
                            }
                            else
                            {
                                this.ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_UPLOAD_NOT_IMAGE);
                                model.userGroupsPage = SetUserGroupModel(model.userGroups, model.PageData, model.GroupSearchData, "");
                                return View(model);
                            }
                        }

                        // The session sign is only a fallback. It is used when no upload in this
                        // request set approval_sign; otherwise approval_sign keeps whatever the
                        // bound model carried.
                        if (string.IsNullOrEmpty(model.mst_user.approval_sign) && Session[SESSION_USER_SIGN_FILE] != null)
                            model.mst_user.approval_sign = (string)Session[SESSION_USER_SIGN_FILE];

                        model.userGroups = GetCommitUserRoleInfo(model.userGroups);
                        // The user's account info and group info are read before UpdateUser, so
                        // they hold the values from before this save. UpdateUserManager then
                        // receives these old values together with the request and the acting
                        // user's id.
                        var uoc = new UserAccountOperationLog();
                        var befInfo = uoc.GetUserInfo(model.mst_user.user_id);
                        var befGroupInfo = uoc.GetUserGroupInfo(model.mst_user.user_id);
                        sr.UpdateUser(model, Common.GetUserID(User.Identity.Name));
                        ViewBag.Message = string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_UPDATE_SUCCESS, Wellarix.BrilaTra.Properties.IRResources.IRResource.User);
                        uoc.UpdateUserManager(befInfo, Request, Common.GetUserID(User.Identity.Name), befGroupInfo);
                    }
                    else
                    {
                        // Reached for an invalid form, a user with no group, or a rejected
                        // password. The group message is added only in the no-group case. The
                        // group page is rebuilt with the user's id, so the group selections are
                        // shown again for this user.
                        if (!IsGroupExsist(model.userGroups)) this.ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.BelongToGroupMessage);
                        model.userGroupsPage = SetUserGroupModel(model.userGroups, model.PageData, model.GroupSearchData, model.mst_user.user_id);
                        // Each flag set to "1" adds its own message, so several can appear
                        // together. For example, IsMixedCase "1" and IsLength "1" with _pLength 8
                        // give two messages, and the length message is formatted with 8. The
                        // similarity case adds a general message plus a detail under
                        // "error_detail" for SimilarityType "1" to "3"; any other type gets only
                        // the general message.
                        if ((userPasswordStrengthBiz.IsMixedCase == "1")
                           || (userPasswordStrengthBiz.IsNumbers == "1")
                           || (userPasswordStrengthBiz.IsSymbols == "1")
                           || (userPasswordStrengthBiz.IsLength == "1")
                           || (userPasswordStrengthBiz.IsAllowSame == "1")
                           || (userPasswordStrengthBiz.IsSimilar == "1"))
                        {
                            if (userPasswordStrengthBiz.IsMixedCase == "1") this.ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.IncludeMixedCaseError);
                            if (userPasswordStrengthBiz.IsNumbers == "1")   this.ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.IncludeNumbersError);
                            if (userPasswordStrengthBiz.IsSymbols == "1")   this.ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.IncludeSymbolsError);
                            if (userPasswordStrengthBiz.IsLength == "1")    this.ModelState.AddModelError("", String.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.PasswordLengthError, userPasswordStrengthBiz._pLength));
                            if (userPasswordStrengthBiz.IsAllowSame == "1") this.ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.AllowSamePasswordError);
                            if (userPasswordStrengthBiz.IsSimilar == "1")
                            {
                                this.ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.SimilarPasswordError);
                                if (userPasswordStrengthBiz.SimilarityType == "1") this.ModelState.AddModelError("error_detail", Wellarix.BrilaTra.Properties.IRResources.IRResource.SimilarPasswordErrorMsg1);
                                else if (userPasswordStrengthBiz.SimilarityType == "2") this.ModelState.AddModelError("error_detail", Wellarix.BrilaTra.Properties.IRResources.IRResource.SimilarPasswordErrorMsg2);
                                else if (userPasswordStrengthBiz.SimilarityType == "3") this.ModelState.AddModelError("error_detail", Wellarix.BrilaTra.Properties.IRResources.IRResource.SimilarPasswordErrorMsg3);
                            }
                        }

                        return View(model);
                    }
                }

                // Reached after a successful save, and also for any action type that is neither
                // PageType nor SaveType. It shows the same user on the Details screen in edit
                // mode.
                return RedirectToAction("Details", new { mode = SystemModel.Manage.user, mode1 = "edit", id = model.mst_user.user_id });
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                this.ModelState.AddModelError("", string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_UPDATE_FAILUED, Wellarix.BrilaTra.Properties.IRResources.IRResource.User));
                model.userGroupsPage = SetUserGroupModel(model.userGroups, model.PageData, model.GroupSearchData, "");
                return View(model);
            }
        }

        /// <summary>
        /// Loads the user through sr.SelectUser and returns the first row's approval_sign through
        /// GetImage. If no row is found, First throws, the error is logged, and null is returned.
        /// MVC turns a null action result into an empty response.
        /// </summary>
        public ActionResult GetStamp(string userId)
        {
            try
            {
                MvcApplication.logger.Debug("Start");
                string imageString = sr.SelectUser(userId, null).First<mst_user>().approval_sign;
                return GetImage(imageString);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                return null;
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// 文字列に変換されたイメージを表示
        /// </summary>
        /// <param name="imageString">イメージ情報</param>
        /// <returns></returns>
        private ActionResult GetImage(string imageString)
        {
            try
            {
                // approval_sign is stored as Base64 text. It is decoded and always sent as
                // "image/jpeg", whatever format the bytes are in. A null or empty string, or text
                // that is not valid Base64, yields null instead of an error.
                if (!string.IsNullOrEmpty(imageString))
                {
                    byte[] imageData = Convert.FromBase64String(imageString);
                    return File(imageData, "image/jpeg");
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The initial log view uses an empty filter. Sorting is limited to the listed columns, and
        /// the default order is LOG_TIME ascending. LimitOfDownloadCount is loaded for the view. On
        /// failure the exception is added to ModelState under a key built from its message, and the
        /// model is returned with whatever was filled before the error.
        /// </summary>
        public ActionResult UserAccountOperationLog()
        {
            var model = new UserAccountOperationLogModel();
            try
            {
                MvcApplication.logger.Debug("Start");
                model.PageData = new PageIndexModel(cm);
                model.PageData.SetSpecificSortableColumns(new string[] {"LOG_TIME", 
                                                                        "OPERATION_TYPE", 
                                                                        "OPERATION_CONTENT", 
                                                                        "USER_ID", 
                                                                        "USER_NAME", 
                                                                        "TERM_ID", 
                                                                        "PHYSICAL_ID", 
                                                                        "TERM_NAME",
                                                                        "CLIENT_IP_ADDRESS",
                                                                        "APP_TYPE",
                                                                        "UPDATE_USER_ID"});
                model.PageData.DefaultSortColumn = "LOG_TIME";
                model.PageData.DefaultSortDirection = "ASC";
                model.OperationLogList = sr.GetUserAccountOperationLog(model.whereData, model.PageData);
                model.LimitOfDownloadCount = ConMasUtility.GetLimitOfDownloadCount(cm);
                return View(model);
            }
            catch (Exception ex)
            {
                this.ModelState.AddModelError("error:" + ex.Message, ex);
                MvcApplication.logger.Error(ex);
                return View(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// CSV export returns a file at once from the path built by sr, using the posted filter and
        /// paging. The download name is percent-encoded per RFC 3986 for the response header. A
        /// search replaces PageData with a new PageIndexModel, dropping the posted paging state.
        /// Other action types keep the posted PageData, and UpdatePage applies it before the list
        /// is reloaded.
        /// </summary>
        [HttpPost]
        public ActionResult UserAccountOperationLog(UserAccountOperationLogModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");
                if (model.ActionCommonType == ModelBase.ActionConMasType.CsvType)
                {
                    return File(sr.GetUserAccountOperationLogCsvFilePath(model.whereData, model.PageData),
                        "text/csv",
                        RFC3986Uri.EscapeDataString("uerAccountOperationLog.csv"));
                }
                else if (model.ActionCommonType == ModelBase.ActionConMasType.SearchType)
                {
                    model.PageData = new PageIndexModel(cm);
                }

                model.PageData.UpdatePage(cm);
                model.OperationLogList = sr.GetUserAccountOperationLog(model.whereData, model.PageData);
                model.LimitOfDownloadCount = ConMasUtility.GetLimitOfDownloadCount(cm);
                return View(model);
            }
            catch (Exception ex)
            {
                this.ModelState.AddModelError("error:" + ex.Message, ex);
                MvcApplication.logger.Error(ex);
                return View(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// Only Ajax requests get the partial view; a direct request gets an empty result. The last
        /// posted search model is restored from Session only when TempData "back" is set; otherwise
        /// a fresh model is built. A message left in TempData "GroupListError" by the default-role
        /// POST is shown as a model error.
        /// </summary>
        public ActionResult GroupList()
        {
            if (Request.IsAjaxRequest())
            {
                var model = new SystemGroupIndexModel();
                try
                {
                    MvcApplication.logger.Debug("Start");
                    if (TempData["back"] != null && Session["SystemGroup"] != null)
                    {
                        model = (SystemGroupIndexModel)Session["SystemGroup"];
                    }
                    MakeSystemGroupIndexModel(ref model);
                    if (TempData["GroupListError"] != null) this.ModelState.AddModelError("", (string)TempData["GroupListError"]);
                    return PartialView(model);
                }
                catch (Exception ex)
                {
                    MvcApplication.logger.Error(Request.UserHostName, ex);
                    this.ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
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
        /// The posted model is stored in Session before it is filled. Because the same object is
        /// then filled by MakeSystemGroupIndexModel, the GET action can later restore this search
        /// and page with TempData "back".
        /// </summary>
        [HttpPost]
        public ActionResult GroupList(SystemGroupIndexModel model)
        {
            try
            {
                if (Request.IsAjaxRequest())
                {
                    MvcApplication.logger.Debug("Start");
                    Session["SystemGroup"] = model;
                    MakeSystemGroupIndexModel(ref model);
                    MvcApplication.logger.Debug("End");
                    return PartialView(model);
                }
                return new EmptyResult();
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                this.ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                return PartialView(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// Fills the group-list model. It turns the stored role-setting codes into display names,
        /// then loads the current page of groups. A missing setting is treated as "0", which, like
        /// any unlisted code, falls back to the first (ALL or disabled) name.
        /// </summary>
        private void MakeSystemGroupIndexModel(ref SystemGroupIndexModel model)
        {
            ConMasUtility conUtil = new ConMasUtility(cm);
            // Only "1" enables the automatic group setting; an empty value becomes "0", and any
            // other value counts as disabled.
            string AutoGroupSetting = conUtil.GetMstCommonValue("SYSTEM_ROLE_SETTING", "ENABLE", string.Empty);
            if (string.IsNullOrEmpty(AutoGroupSetting)) AutoGroupSetting = "0";
            model.IsAutoGroupSetting = false;
            if (AutoGroupSetting == "1") model.IsAutoGroupSetting = true;

            model.IsAutoGroupSettingName = Wellarix.BrilaTra.Properties.IRResources.IRResource.Disable;
            if (AutoGroupSetting == "1") model.IsAutoGroupSettingName = Wellarix.BrilaTra.Properties.IRResources.IRResource.Enable;
            model.IsGroupKeyMode = IsGroupKeyMode;

            string DefRoleSetting = conUtil.GetMstCommonValue("SYSTEM_ROLE_SETTING", "DEF", string.Empty);
            if (string.IsNullOrEmpty(DefRoleSetting)) DefRoleSetting = "0";
            string RepRoleSetting = conUtil.GetMstCommonValue("SYSTEM_ROLE_SETTING", "REP", string.Empty);
            if (string.IsNullOrEmpty(RepRoleSetting)) RepRoleSetting = "0";
            string DefRepRoleSetting = conUtil.GetMstCommonValue("SYSTEM_ROLE_SETTING", "REP_DEFAULT", string.Empty);
            if (string.IsNullOrEmpty(DefRepRoleSetting)) DefRepRoleSetting = "0";

            // DEF codes "1" and "2" have their own names. REP codes run from "1" to "4". "0" and
            // any unlisted code keep the ALL name set just before each check.
            model.SystemDefRoleModeName = Wellarix.BrilaTra.Properties.IRResources.IRResource.SELECTED_DEF_CREATE_ROLE_STATE_ALL;
            if (DefRoleSetting == "1")
            {
                model.SystemDefRoleModeName = Wellarix.BrilaTra.Properties.IRResources.IRResource.SELECTED_DEF_CREATE_ROLE_STATE_GROUP_ONLY;
            }
            else if (DefRoleSetting == "2")
            {
                model.SystemDefRoleModeName = Wellarix.BrilaTra.Properties.IRResources.IRResource.SELECTED_DEF_CREATE_ROLE_STATE_OVER_GROUP;
            }

            model.SystemRepRoleModeName = Wellarix.BrilaTra.Properties.IRResources.IRResource.SELECTED_REP_CREATE_ROLE_STATE_ALL;
            if (RepRoleSetting == "1")
            {
                model.SystemRepRoleModeName = Wellarix.BrilaTra.Properties.IRResources.IRResource.SELECTED_REP_CREATE_ROLE_STATE_GROUP_ONLY;
            }
            else if (RepRoleSetting == "2")
            {
                model.SystemRepRoleModeName = Wellarix.BrilaTra.Properties.IRResources.IRResource.SELECTED_REP_CREATE_ROLE_STATE_OVER_GROUP;
            }
            else if (RepRoleSetting == "3")
            {
                model.SystemRepRoleModeName = Wellarix.BrilaTra.Properties.IRResources.IRResource.SELECTED_REP_CREATE_ROLE_STATE_OVER_UNDER_GROUP;
            }
            else if (RepRoleSetting == "4")
            {
                model.SystemRepRoleModeName = Wellarix.BrilaTra.Properties.IRResources.IRResource.SELECTED_REP_CREATE_ROLE_STATE_ALL_USER;
            }

            // AUTO_TYPE picks which name set describes REP_DEFAULT: "1" uses the plain names, and
            // any other value uses the *_DEFAULT names. For example, AUTO_TYPE "0" with
            // REP_DEFAULT "2" shows SELECTED_CREATE_ROLE_STATE_OVER_GROUP_DEFAULT.
            model.SystemRoleModeAutoType = conUtil.GetMstCommonValue("SYSTEM_ROLE_SETTING", "AUTO_TYPE", string.Empty);
            if (string.IsNullOrEmpty(model.SystemRoleModeAutoType)) model.SystemRoleModeAutoType = "0";
            if (model.SystemRoleModeAutoType == "1")
            {
                model.DefaultRepCreateRoleModeName = Wellarix.BrilaTra.Properties.IRResources.IRResource.SELECTED_CREATE_ROLE_STATE_ALL;
                switch (DefRepRoleSetting)
                {
                    case "1":
                        model.DefaultRepCreateRoleModeName = Wellarix.BrilaTra.Properties.IRResources.IRResource.SELECTED_CREATE_ROLE_STATE_GROUP_ONLY;
                        break;
                    case "2":
                        model.DefaultRepCreateRoleModeName = Wellarix.BrilaTra.Properties.IRResources.IRResource.SELECTED_CREATE_ROLE_STATE_OVER_GROUP;
                        break;
                    case "3":
                        model.DefaultRepCreateRoleModeName = Wellarix.BrilaTra.Properties.IRResources.IRResource.SELECTED_CREATE_ROLE_STATE_OVER_UNDER_GROUP;
                        break;
                }
            }
            else
            {
                model.DefaultRepCreateRoleModeName = Wellarix.BrilaTra.Properties.IRResources.IRResource.SELECTED_CREATE_ROLE_STATE_ALL_DEFAULT;
                switch (DefRepRoleSetting)
                {
                    case "1":
                        model.DefaultRepCreateRoleModeName = Wellarix.BrilaTra.Properties.IRResources.IRResource.SELECTED_CREATE_ROLE_STATE_GROUP_ONLY_DEFAULT;
                        break;
                    case "2":
                        model.DefaultRepCreateRoleModeName = Wellarix.BrilaTra.Properties.IRResources.IRResource.SELECTED_CREATE_ROLE_STATE_OVER_GROUP_DEFAULT;
                        break;
                    case "3":
                        model.DefaultRepCreateRoleModeName = Wellarix.BrilaTra.Properties.IRResources.IRResource.SELECTED_CREATE_ROLE_STATE_OVER_UNDER_GROUP_DEFAULT;
                        break;
                }
            }

            // Unlike the other settings, FD_DEFAULT_ROLE is not turned into "0" here, so
            // DefaultFdRoleMode may stay empty. The default case maps empty and unknown codes to
            // the same name as "1".
            model.DefaultFdRoleMode = conUtil.GetMstCommonValue("LIBRARY", "FD_DEFAULT_ROLE", string.Empty);

            switch (model.DefaultFdRoleMode)
            {
                case "1":
                    model.DefaultFdRoleModeName = Wellarix.BrilaTra.Properties.IRResources.IRResource.SELECTED_FD_ROLE_STATE_GROUP_ONLY;
                    break;
                case "2":
                    model.DefaultFdRoleModeName = Wellarix.BrilaTra.Properties.IRResources.IRResource.SELECTED_FD_ROLE_STATE_OVER_GROUP;
                    break;
                case "3":
                    model.DefaultFdRoleModeName = Wellarix.BrilaTra.Properties.IRResources.IRResource.SELECTED_FD_ROLE_STATE_OVER_UNDER_GROUP;
                    break;
                case "4":
                    model.DefaultFdRoleModeName = Wellarix.BrilaTra.Properties.IRResources.IRResource.SELECTED_FD_ROLE_STATE_ALL_USER;
                    break;
                default:
                    model.DefaultFdRoleModeName = Wellarix.BrilaTra.Properties.IRResources.IRResource.SELECTED_FD_ROLE_STATE_GROUP_ONLY;
                    break;
            }

            // The group list is limited only when three conditions hold: auto group setting is on,
            // the system create limit is set, and the current user is not a system manager admin.
            // isLimit is passed to SelectGroup.
            model.PageData.UpdatePage(cm);
            bool isLimit = false;
            if (model.IsAutoGroupSetting && Common.GetSystemCreateLimit() && !Common.IsSystemManagerAdmin(Common.GetUserID(User.Identity.Name)))
                isLimit = true;
            model.mst_groups = sr.SelectGroup(model.PageData, model.GroupSearchData, isLimit);
            model.mode = SystemModel.Manage.group;
            model.IsDefinitionMode = ConMasUtility.IsDefinitionApproveMode(cm);
            Wellarix.Standard.Util.LicenseManager license = new Wellarix.Standard.Util.LicenseManager();
            model.IsFreeDrawOnly = license.FreeDrawOnly;
        }

        /// <summary>
        /// Reads the same five role settings as the group list, with empty values as "0", and
        /// builds each select list with the stored value preselected. Both REP_DEFAULT lists and
        /// all three DefaultRepCreateRoleMode fields start from the same stored value, because the
        /// POST picks one of the two lists by AUTO_TYPE. On failure, the string cast selects the
        /// view-name overload, so the default partial view is rendered with no model.
        /// </summary>
        public ActionResult EditDefaultRole()
        {
            try
            {
                var model = new SystemGroupIndexModel();
                ConMasUtility conUtil = new ConMasUtility(cm);

                string AutoGroupSetting = conUtil.GetMstCommonValue("SYSTEM_ROLE_SETTING", "ENABLE", string.Empty);
                if (string.IsNullOrEmpty(AutoGroupSetting)) AutoGroupSetting = "0";
                string DefRoleSetting = conUtil.GetMstCommonValue("SYSTEM_ROLE_SETTING", "DEF", string.Empty);
                if (string.IsNullOrEmpty(DefRoleSetting)) DefRoleSetting = "0";
                string RepRoleSetting = conUtil.GetMstCommonValue("SYSTEM_ROLE_SETTING", "REP", string.Empty);
                if (string.IsNullOrEmpty(RepRoleSetting)) RepRoleSetting = "0";
                string DefRepRoleSetting = conUtil.GetMstCommonValue("SYSTEM_ROLE_SETTING", "REP_DEFAULT", string.Empty);
                if (string.IsNullOrEmpty(DefRepRoleSetting)) DefRepRoleSetting = "0";

                model.SystemRoleModeAutoType = conUtil.GetMstCommonValue("SYSTEM_ROLE_SETTING", "AUTO_TYPE", string.Empty);
                if (string.IsNullOrEmpty(model.SystemRoleModeAutoType)) model.SystemRoleModeAutoType = "0";

                model.IsAutoGroupSetting = false;
                if (AutoGroupSetting == "1") model.IsAutoGroupSetting = true;

                SelectListData selectListData = new SelectListData(cm);

                var defRoleList = selectListData.GetList(SelectListData.TargetOfSystem.SELECTED_DEF_CREATE_ROLE_STATE, false);
                model.SystemDefRoleModeList = new SelectListEx(defRoleList, "Value", "Text", DefRoleSetting);

                var repRoleList = selectListData.GetList(SelectListData.TargetOfSystem.SELECTED_REP_CREATE_ROLE_STATE, false);
                model.SystemRepRoleModeList = new SelectListEx(repRoleList, "Value", "Text", RepRoleSetting);

                var defRepRoleList = selectListData.GetList(SelectListData.TargetOfSystem.SELECTED_CREATE_ROLE_DEFAULT_STATE, false);
                model.DefaultRepCreateRoleModeList0 = new SelectListEx(defRepRoleList, "Value", "Text", DefRepRoleSetting);

                var repRepRoleList = selectListData.GetList(SelectListData.TargetOfSystem.SELECTED_CREATE_ROLE_STATE, false);
                model.DefaultRepCreateRoleModeList1 = new SelectListEx(repRepRoleList, "Value", "Text", DefRepRoleSetting);
                model.DefaultRepCreateRoleMode = DefRepRoleSetting;
                model.DefaultRepCreateRoleMode0 = DefRepRoleSetting;
                model.DefaultRepCreateRoleMode1 = DefRepRoleSetting;

                var systemRoleAutoTypeList = selectListData.GetList(SelectListData.TargetOfSystem.SELECTED_SYSTEM_ROLE_AUTO_TYPE, false);
                model.SystemRoleAutoTypeList = new SelectListEx(systemRoleAutoTypeList, "Value", "Text", model.SystemRoleModeAutoType);

                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                this.ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                return PartialView((string)null);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// All five settings are written inside one transaction on a connection opened here, and
        /// Commit is reached only after every write succeeds. A failure is rethrown, so the using
        /// block disposes the transaction without a commit, which rolls it back under ADO.NET
        /// rules. The outer catch then logs the error and puts the message in TempData, which the
        /// GroupList GET reads after the redirect.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult EditDefaultRole(SystemGroupIndexModel model)
        {
            try
            {
                var common = new Common();
                cm.GetConnection().Open();
                using (DbTransaction deleteTransaction = cm.GetConnection().BeginTransaction())
                {
                    try
                    {
                        common.UpdateMstCommonValue(cm, "SYSTEM_ROLE_SETTING", "DEF", model.SystemDefRoleMode, 0);
                        common.UpdateMstCommonValue(cm, "SYSTEM_ROLE_SETTING", "REP", model.SystemRepRoleMode, 1);
                        string val = "0";
                        if (model.IsAutoGroupSetting) val = "1";
                        common.UpdateMstCommonValue(cm, "SYSTEM_ROLE_SETTING", "ENABLE", val, 2);
                        // The REP_DEFAULT value comes from the list matching the posted AUTO_TYPE.
                        // For example, AUTO_TYPE "0" with DefaultRepCreateRoleMode0 "3" stores
                        // "3", and the value from list 1 is ignored.
                        if (model.SystemRoleModeAutoType == "1")
                        {
                            model.DefaultRepCreateRoleMode = model.DefaultRepCreateRoleMode1;
                        }
                        else
                        {
                            model.DefaultRepCreateRoleMode = model.DefaultRepCreateRoleMode0;
                        }
                        common.UpdateMstCommonValue(cm, "SYSTEM_ROLE_SETTING", "REP_DEFAULT", model.DefaultRepCreateRoleMode, 3);
                        common.UpdateMstCommonValue(cm, "SYSTEM_ROLE_SETTING", "AUTO_TYPE", model.SystemRoleModeAutoType, 5);
                        deleteTransaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
                return RedirectToAction("GroupList");
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                this.ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                TempData["GroupListError"] = Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError;
                return RedirectToAction("GroupList");
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// Reads FD_DEFAULT_ROLE and preselects it in the option list, with an empty value shown as
        /// "0" (the group list instead shows empty under the same name as "1"). Errors are handled
        /// as in the default-role GET: logged, a server-error message is added, and the default
        /// partial view is rendered with no model.
        /// </summary>
        public ActionResult EditFdRole()
        {
            try
            {
                var model = new SystemGroupIndexModel();
                ConMasUtility conUtil = new ConMasUtility(cm);

                string DefaultFdRoleMode = conUtil.GetMstCommonValue("LIBRARY", "FD_DEFAULT_ROLE", string.Empty);
                if (string.IsNullOrEmpty(DefaultFdRoleMode)) DefaultFdRoleMode = "0";

                SelectListData selectListData = new SelectListData(cm);

                var FdRoleList = selectListData.GetList(SelectListData.TargetOfSystem.SELECTED_FD_ROLE_STATE, false);
                model.DefaultFdRoleModeList = new SelectListEx(FdRoleList, "Value", "Text", DefaultFdRoleMode);

                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                this.ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                return PartialView((string)null);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }
    }
}
