/*
 * Handles the create-user and edit-user screens of system management, keeping a user's group
 * selections and a pending signature image in session while the administrator pages through group
 * lists. EditUser clears that state and seeds it from the stored user. CreateUser merges each
 * posted page of selections into it, and on save GetCommitUserRoleInfo folds the saved selections
 * back into the list that is inserted. Before inserting, CreateUser runs role, per-feature
 * license, identifier, group-membership, duplicate-user and password-strength checks. Each of
 * those failure paths rebuilds the paged group list before returning the view. The LimitedGroup
 * overloads and IsGroupExsist share one four-part condition on the signed-in user that decides
 * whether group limits apply.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ConMasManager.Models;
using Wellarix.BrilaTra;
using Wellarix.Standard;
using Wellarix.BrilaTra.Biz.API;
using System.Data;
using Wellarix.BrilaTra.Auth;
using Wellarix.Standard.Auth;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.Common;

namespace ConMasManager.Controllers
{
    public partial class SystemController : Controller
    {
        /// <summary>
        /// Handles both paging and saving on the create-user form, told apart by ActionCommonType.
        /// Any other action type falls through to re-render the posted model, after the session and
        /// password handling done first.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult CreateUser(SystemUserCreateModel model)
        {
            try
            {
                 MvcApplication.logger.Debug("Start");

                // ロールチェック
                if (!new GroupRoleManager().IsUserCreate())
                {
                    return View("RoleError");
                }

                // Merges the check states of the group page just posted into session before
                // anything else, so selections survive both a page change and a failed save; this
                // runs even on paths that later return errors.
                SaveRoleInfoSession(model.userGroupsPage.ToList<UserGroup>());
                
                // An image upload is stashed in session as the pending signature on every post, so
                // GetTemporaryUserSign can show it and a later post without a file can still use
                // it; only the first file is considered here.
                if (Request.Files != null && Request.Files.Count > 0 && Request.Files[0].ContentType.StartsWith("image/") && Common.IsImage(Request.Files[0].InputStream))
                {
                    model.IsImage  = "1";
                    SaveUserSign(Request.Files[0].InputStream);
                }
                
                
                // Walks keys and values by the same index, relying on both collections enumerating
                // in matching order. If any of the four password fields failed validation, all
                // four are blanked so no password is echoed back into the re-rendered form.
                for(int i=0; i<ModelState.Keys.Count; i++)
                {
                    if((ModelState.Keys.ToList()[i] == "mst_user.password" ||
                       ModelState.Keys.ToList()[i] == "confirm_password" ||
                       ModelState.Keys.ToList()[i] == "new_password" ||
                       ModelState.Keys.ToList()[i] == "new_confirm_password") &&
                       ModelState.Values.ToList()[i].Errors.Count > 0)
                    {
                        model.mst_user.password = "";
                        model.confirm_password = "";
                        model.new_password= "";
                        model.new_confirm_password= "";
                    }                    
                }       
                // A non-empty new_password replaces the main password pair, so new_password is
                // what gets strength-checked and inserted; after the blanking above, this branch
                // cannot fire when a password field had errors.
                if(!string.IsNullOrEmpty(model.new_password))
                {
                    model.mst_user.password = model.new_password;
                    model.confirm_password = model.new_confirm_password;
                }
                       

                // Trimmed only when it has visible characters; the trimmed value is what the
                // license, identifier, duplicate and redirect steps below use.
                if (!string.IsNullOrWhiteSpace(model.mst_user.user_id))
                    model.mst_user.user_id = model.mst_user.user_id.Trim();


                // Paging just rebuilds the visible page of groups from the posted list and search
                // data, and returns without validating or saving; the empty last argument passes
                // no existing user id.
                if (model.ActionCommonType == ModelBase.ActionConMasType.PageType)
                {
                    // ページャー押下時
                    model.userGroupsPage = SetUserGroupModel(model.userGroups, model.PageData, model.GroupSearchData, "");
                    return View(model);
                }
                else if (model.ActionCommonType == ModelBase.ActionConMasType.SaveType)
                {
                    // 登録ボタン押下時
                    // 一時保存しているロール情報をコミット対象データに追加する
                    model.userGroups = GetCommitUserRoleInfo(model.userGroups);

                    // パスストライクチェック
                    UserPasswordStrengthBiz upcBiz = new UserPasswordStrengthBiz(cm);

                    // By this point the session selections have been merged into model.userGroups.
                    // Each enabled feature flag then needs a per-user license, and this first
                    // check also requires IsAmiVoiceLicense to be true. Every failure adds a
                    // form-level error, rebuilds the group page so the grid still renders, and
                    // returns before any insert.
                    var amiVoice = new AmiVoice(cm);
                    if (model.mst_user.IsAmiVoiceEnable && amiVoice.IsAmiVoiceLicense && !amiVoice.IsValidUserLicense(model.mst_user.user_id))
                    {
                        ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.AmiVoiceLicense + " " + Wellarix.BrilaTra.Properties.IRResources.IRResource.LicenseError);
                        model.userGroupsPage = SetUserGroupModel(model.userGroups, model.PageData, model.GroupSearchData, "");
                        return View(model);
                    }

                    if (model.mst_user.FreeDrawEnable && !sr.IsValidFreeDrawUserLicense(model.mst_user.user_id) )
                    {
                        ModelState.AddModelError("", "i-Repo FreeDraw " + Wellarix.BrilaTra.Properties.IRResources.IRResource.LicenseError);
                        model.userGroupsPage = SetUserGroupModel(model.userGroups, model.PageData, model.GroupSearchData, "");
                        return View(model);
                    }

                    if (model.mst_user.IrchatEnable && !sr.IsValidIRepoChatUserLicense(model.mst_user.user_id) )
                    {
                        ModelState.AddModelError("", "i-Repo Chat " + Wellarix.BrilaTra.Properties.IRResources.IRResource.LicenseError);
                        model.userGroupsPage = SetUserGroupModel(model.userGroups, model.PageData, model.GroupSearchData, "");
                        return View(model);
                    }

                    // iMinusユーザの存在チェック
                    IList<Dictionary<string, string>> strMeIdResult = sr.ValidateMeId(model.mst_user, new ConMasUtility(cm));
                    // Each returned dictionary supplies a ModelState key and a message, so errors
                    // attach to specific fields; a null or empty result lets the save continue.
                    if (strMeIdResult != null && strMeIdResult.Count() >0 )
                    {
                        foreach (Dictionary<string, string> error in strMeIdResult)
                        {
                            ModelState.AddModelError(error["key"], error["message"]);
                        }
                        model.userGroupsPage = SetUserGroupModel(model.userGroups, model.PageData, model.GroupSearchData, "");
                        return View(model);
                    }

                    // Conditions run left to right and stop at the first false one. CheckStrength,
                    // the only one that fills upcBiz's flags, is therefore reached only when the
                    // model is valid, the id is accepted, no user with that id exists and
                    // IsGroupExsist passes; a true result from it means rejection.
                    if (ModelState.IsValid
                        && ConMasUtility.ValidUser(cm, model.mst_user.user_id)
                        && Common.UserInfo(model.mst_user.user_id) == null
                        && IsGroupExsist(model.userGroups)
                        && !CheckStrength(upcBiz, model.mst_user.user_id, model.mst_user.password))
                    {
                        int trialCount = sr.SelectUserCount();
                        int licenseCount = Common.GetLicense(Common.License.User);
                        // Compares the licensed user count with the current user count; with 10
                        // licenses and 10 existing users the save is dropped and the browser goes
                        // back to the user list with no error message.
                        if (licenseCount <= trialCount)
                        {
                            return RedirectToAction("Index", new { selectaction = SystemModel.Manage.user });
                        }
                        else
                        {
                            // Every non-empty uploaded file must be an image, or the save stops
                            // with an error; when several images arrive, the last one's converted
                            // string ends up in approval_sign.
                            for (int i = 0; i < Request.Files.Count; i++)
                            {
                                var file = Request.Files[i];
                                if (file.ContentLength > 0)
                                {
                                    if (file.ContentType.StartsWith("image/") && Common.IsImage(file.InputStream))
                                    {
                                        model.mst_user.approval_sign = Common.ImageToStr(file.InputStream);
                                    }else{
                                        ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_UPLOAD_NOT_IMAGE);
                                        model.userGroupsPage = SetUserGroupModel(model.userGroups, model.PageData, model.GroupSearchData, "");
                                        return View(model);
                                    }
                                }
                            }
                            
                            // With no image in this post, the signature stashed in session by an
                            // earlier post is used instead.
                            if(string.IsNullOrEmpty(model.mst_user.approval_sign) && Session[SESSION_USER_SIGN_FILE] != null)
                               model.mst_user.approval_sign = (string)Session[SESSION_USER_SIGN_FILE];
                            
                            // The acting user's id is resolved from the signed-in identity name
                            // and passed with the insert; the success message is set on ViewBag,
                            // but the redirect that follows starts a new request.
                            sr.InsertUser(model, Common.GetUserID(User.Identity.Name));
                            ViewBag.Message = string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_INSERT_SUCCESS, Wellarix.BrilaTra.Properties.IRResources.IRResource.User);

                            // Only id and name are copied into the UserInfo handed to the account
                            // operation log, which is disposed as soon as CreateUserManager
                            // returns.
                            UserInfo mstUser = new UserInfo();
                            mstUser.UserId = model.mst_user.user_id;
                            mstUser.UserName = model.mst_user.user_name;
                            using (UserAccountOperationLog uaolBiz = new UserAccountOperationLog())
                            {
                                uaolBiz.CreateUserManager(mstUser, Request, Common.GetUserID(User.Identity.Name));
                            }
                            // After a successful insert the browser is sent to the edit view of
                            // the new user, keyed by the trimmed id.
                            return RedirectToAction("Details",
                                new { selectaction = SystemModel.Manage.user, type = "edit", id = model.mst_user.user_id.Trim() });
                        }
                    }
                    else
                    {
                        // Any failed condition lands here; a duplicate or rejected id gets only
                        // the generic insert-failure message, while the group message is added
                        // when IsGroupExsist is false.
                        if (!IsGroupExsist(model.userGroups)) ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.BelongToGroupMessage);
                        ModelState.AddModelError("", string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_INSERT_FAILUED, Wellarix.BrilaTra.Properties.IRResources.IRResource.User));
                        model.userGroupsPage = SetUserGroupModel(model.userGroups, model.PageData, model.GroupSearchData, "");

                        // ストライクチェックNGの時、
                        if ((upcBiz.IsMixedCase == "1"
                              || upcBiz.IsNumbers == "1"
                              || upcBiz.IsSymbols == "1"
                              || upcBiz.IsLength == "1"
                              || upcBiz.IsAllowSame == "1")
                            || upcBiz.IsSimilar == "1")
                        {
                            // Each violated strength rule gets its own message, with flags
                            // compared as the string "1". When CheckStrength was never reached
                            // because an earlier condition failed, the flags hold whatever upcBiz
                            // has after construction.
                            if (upcBiz.IsMixedCase == "1") ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.IncludeMixedCaseError);
                            if (upcBiz.IsNumbers == "1") ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.IncludeNumbersError);
                            if (upcBiz.IsSymbols == "1") ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.IncludeSymbolsError);
                            // The required length from _pLength is formatted into the message.
                            if (upcBiz.IsLength == "1") ModelState.AddModelError("", string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.PasswordLengthError, upcBiz._pLength));
                            if (upcBiz.IsAllowSame == "1") ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.AllowSamePasswordError);
                            if (upcBiz.IsSimilar == "1") {
                                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.SimilarPasswordError);
                                // SimilarityType 1 to 3 picks an extra detail message under the
                                // error_detail key; any other value adds no detail.
                                if (upcBiz.SimilarityType == "1"){
                                    ModelState.AddModelError("error_detail", Wellarix.BrilaTra.Properties.IRResources.IRResource.SimilarPasswordErrorMsg1);
                                } else if (upcBiz.SimilarityType == "2") {
                                    ModelState.AddModelError("error_detail", Wellarix.BrilaTra.Properties.IRResources.IRResource.SimilarPasswordErrorMsg2);
                                } else if (upcBiz.SimilarityType == "3") {
                                    ModelState.AddModelError("error_detail", Wellarix.BrilaTra.Properties.IRResources.IRResource.SimilarPasswordErrorMsg3);
                                }
                            }
                        }
                        // ストライクチェック終わり
                    }
                }

                // Reached after a failed save or an unrecognized action type; the model goes back
                // to the same view with the errors gathered above.
                return View(model);
            }
            catch (Exception e)
            {
                 // Any exception in the flow, including in license checks or the insert, is logged
                 // with the client host name and reported as an insert failure.
                 MvcApplication.logger.Error(Request.UserHostName, e);
                
                ModelState.AddModelError("", string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_INSERT_FAILUED, Wellarix.BrilaTra.Properties.IRResources.IRResource.User));
                // Reloads the full group list into userGroups; userGroupsPage is not rebuilt here.
                model.userGroups = sr.SelectUserGroup(false, null);
                return View(model);
            }
            finally
            {
                // cm is disposed on every exit path, including the early role-error return and the
                // redirects.
                if(cm != null)
                    cm.Dispose();
            }
        }
        
        
        /// <summary>
        /// Sends the pending signature held in session back to the browser. The session string is
        /// base64-decoded and always labelled image/png. If no signature is stored, or decoding
        /// throws, the response is empty.
        /// </summary>
        public ActionResult GetTemporaryUserSign()
        {
            try
            {
                if(Session[SESSION_USER_SIGN_FILE] != null)
                   return File(Convert.FromBase64String((string)(Session[SESSION_USER_SIGN_FILE])), "image/png");
                else
                   return new EmptyResult();
            }
            catch (Exception e)
            {
                 MvcApplication.logger.Error(Request.UserHostName, e);
                 return new EmptyResult();
            }
            finally
            {
                if(cm != null)
                    cm.Dispose();
            }
        }

        
        // 利用者グループ選択のセッション制御処理： (start)

        private void SaveRoleInfoSession(List<UserGroup> roleInfoList)
        {
            // Merges a posted page of groups into the session list by group_id: a known group only
            // gets its chk overwritten, and an unknown one is appended as the posted object. If
            // page 1 posts groups 3 and 5, and page 2 posts 5 unchecked and 8, the session ends
            // with 3, 5 unchecked, and 8. On first use the posted list object itself becomes the
            // session list.
            if (Session[SESSION_GROUP_ROLE_USER_SETTING_INFO_KEY] != null)
            {
                // すでにセッションにある場合
                var saveRoles = (List<UserGroup>)Session[SESSION_GROUP_ROLE_USER_SETTING_INFO_KEY];
                foreach (UserGroup role in roleInfoList)
                {
                    if (saveRoles.Exists(child => child.group_id == role.group_id))
                    {
                        // 要素があればチェック状態のみセッションを更新
                        var data = saveRoles.Where(child => child.group_id == role.group_id).First();
                        data.chk = role.chk;
                    }
                    else {
                        // 要素がなければ転記先リストに追加
                        saveRoles.Add(role);
                    }
                }
                // The session list was changed in place, so this stores the same object back.
                Session[SESSION_GROUP_ROLE_USER_SETTING_INFO_KEY] = saveRoles;
            }
            else
            {
                // まだセッションにない場合
                Session.Add(SESSION_GROUP_ROLE_USER_SETTING_INFO_KEY, roleInfoList);
            }
        }
        
        
        
        /// <summary>
        /// Ignores a null or empty stream; otherwise both branches leave the converted image string
        /// under the same key, replacing any earlier signature. Reading Length needs a stream that
        /// reports its size.
        /// </summary>
        private void SaveUserSign(Stream fileStream)
        {
            if (fileStream != null && fileStream.Length > 0)
            {
                // セッション。署名情報キー存在チェック
                if (Session[SESSION_USER_SIGN_FILE] != null)
                {
                    // 存在する場合
                    Session[SESSION_USER_SIGN_FILE] = Common.ImageToStr(fileStream);
                }
                else
                {
                    // 存在しない場合
                    Session.Add(SESSION_USER_SIGN_FILE, Common.ImageToStr(fileStream));
                }
            }
        }
        
        /// <summary>
        /// Drops both the group selections and the pending signature so a new form starts without
        /// values from an earlier one; EditUser calls this first.
        /// </summary>
        private void ClearRoleInfoSession()
        {
            if (Session[SESSION_GROUP_ROLE_USER_SETTING_INFO_KEY] != null)
                Session.Remove(SESSION_GROUP_ROLE_USER_SETTING_INFO_KEY);
            
            if (Session[SESSION_USER_SIGN_FILE] != null)
                Session.Remove(SESSION_USER_SIGN_FILE);
        }

        /// <summary>
        /// Copies session check states onto the groups of the page about to be shown, matching by
        /// group_id; groups absent from session keep their own chk.
        /// </summary>
        private void LoadRoleInfoSession(PaginatedList<UserGroup> roles)
        {
            if (Session[SESSION_GROUP_ROLE_USER_SETTING_INFO_KEY] != null)
            {
                // セッションオブジェクト取得
                var saveRoles = (List<UserGroup>)Session[SESSION_GROUP_ROLE_USER_SETTING_INFO_KEY];
                for (int i = 0; i < roles.Count; i++)
                {
                    if (saveRoles.Exists(child => child.group_id == roles[i].group_id))
                    {
                        // 要素があればセッションのチェック状態を反映
                        var data = saveRoles.Where(child => child.group_id == roles[i].group_id).First();
                        roles[i].chk = data.chk;
                    }
                }
            }
        }

        /// <summary>
        /// Same as the paged overload, applied to a plain list.
        /// </summary>
        private void LoadRoleInfoSession(List<UserGroup> roles)
        {
            if (Session[SESSION_GROUP_ROLE_USER_SETTING_INFO_KEY] != null)
            {
                // セッションオブジェクト取得
                var saveRoles = (List<UserGroup>)Session[SESSION_GROUP_ROLE_USER_SETTING_INFO_KEY];
                for (int i = 0; i < roles.Count; i++)
                {
                    if (saveRoles.Exists(child => child.group_id == roles[i].group_id))
                    {
                        // 要素があればセッションのチェック状態を反映
                        var data = saveRoles.Where(child => child.group_id == roles[i].group_id).First();
                        roles[i].chk = data.chk;
                    }
                }
            }
        }

        /// <summary>
        /// Folds session selections into the list to be saved, the reverse direction of
        /// SaveRoleInfoSession. A group already in commitList takes only IsReferRole from session
        /// and keeps its own chk. A session-only group is appended as the session object with its
        /// chk and every other field. commitList is changed in place and returned, unchanged when
        /// session holds nothing.
        /// </summary>
        private List<UserGroup> GetCommitUserRoleInfo(List<UserGroup> commitList)
        {

            if (Session[SESSION_GROUP_ROLE_USER_SETTING_INFO_KEY] != null)
            {
                // セッションオブジェクト取得
                var saveRoles = (List<UserGroup>)Session[SESSION_GROUP_ROLE_USER_SETTING_INFO_KEY];
                for (int i = 0; i < saveRoles.Count; i++) // 一時保存しているデータの数だけループ
                {
                    if (commitList.Exists(child => child.group_id == saveRoles[i].group_id))
                    {
                        // 要素があれば参照ロールのみ更新
                        var data = commitList.Where(child => child.group_id == saveRoles[i].group_id).First();
                        data.IsReferRole = saveRoles[i].IsReferRole;
                    }
                    else
                    {
                        // 要素がなければ転記先リストに追加
                        commitList.Add(saveRoles[i]);
                    }
                }
                
            }
            return commitList;
        }

        // 利用者グループ選択のセッション制御処理： (end)

        private bool CheckStrength(UserPasswordStrengthBiz upcBiz, string userId, string password, bool isUpdate=false)
        {
            // Returns true when the password breaks any strength rule. A null or empty password
            // returns false without calling the checker, leaving upcBiz untouched.
            bool isStriked = false;

            var conmasUtility = new ConMasUtility(cm);

            // パスストライクチェック
            if (!string.IsNullOrEmpty(password) )
            {

                // For an update, the user's stored password is read from the first row and
                // decrypted so the checker can compare against it; this needs the user to exist,
                // or the row access throws. Creation passes an empty previous password.
                if (isUpdate)
                {
                    string cryptedPre = ConMasUtility.GetUserPassDecryption(cm, userId, conmasUtility.GetUser(userId, false).Rows[0]["password"].ToString());
                    upcBiz.CheckPasswordStrength(userId, password, cryptedPre);
                }
                else
                {
                    upcBiz.CheckPasswordStrength(userId, password,"");
                }

                // ストライクチェックNGの時、
                if ((upcBiz.IsMixedCase == "1"
                      || upcBiz.IsNumbers == "1"
                      || upcBiz.IsSymbols == "1"
                      || upcBiz.IsLength == "1"
                      || upcBiz.IsAllowSame == "1")
                    || upcBiz.IsSimilar == "1")
                {
                    isStriked = true;
                }
            }
            return isStriked;
        }

        /// <summary>
        /// Returns false only when group limits apply to the signed-in user and a non-null list has
        /// no checked group. Limits apply when roles are enabled, the create limit is on, and the
        /// user is neither a system-manager admin nor the admin id. Null groups or an unlimited
        /// user give true.
        /// </summary>
        private bool IsGroupExsist(List<UserGroup> groups)
        {
            bool exsits = true;
            if (Common.GetSystemEnableRole() && Common.GetSystemCreateLimit() && !Common.IsSystemManagerAdmin(Common.GetUserID(User.Identity.Name))&& ConMasUtility.GetConmasAdminUserId() != Common.GetUserID(User.Identity.Name))
            {
                 if (groups != null && !groups.Exists(child => child.chk)) exsits = false;
            }
            return exsits;
        }

        /// <summary>
        /// Narrows a group list in place in two independent passes. Removals are collected first
        /// and applied after the loop, since removing from the list inside foreach would throw.
        /// </summary>
        private void LimitedGroup(List<UserGroup> groups)
        {
            // 作成可能グループ制限する場合
            if (Common.GetSystemEnableRole() && Common.GetSystemCreateLimit() && !Common.IsSystemManagerAdmin(Common.GetUserID(User.Identity.Name)) && ConMasUtility.GetConmasAdminUserId() != Common.GetUserID(User.Identity.Name))
            {
                var conmasUtility = new ConMasUtility(cm);
                // A limited user keeps only groups whose id appears in the group_id column of the
                // upper/lower data fetched for that user; ids are compared as strings.
                using (DataTable upperLower = conmasUtility.GetGroupUpperLowerData(Common.GetUserID(User.Identity.Name), 0))
                {
                    List<int> removeList = new List<int>();
                    foreach (UserGroup group in groups)
                    {
                        // 上長下層データから同一のグループIDのものが無ければ除去リストに登録
                        if (upperLower.Rows.OfType<DataRow>().Where(child => child["group_id"].ToString() == group.group_id.ToString()).Count() == 0)
                            removeList.Add(group.group_id);
                    }

                    // 除去リストに含まれているグループIDを削除
                    foreach (int groupId in removeList)
                    {
                        groups.Remove(groups.Where(child => child.group_id == groupId).First());
                    }
                }
            }
            var sgrManager = new GroupRoleManager();
            // A user holding none of the four mst roles also loses every system-manager group,
            // whether or not the first pass ran.
            if (!sgrManager.role_mst_read && !sgrManager.role_mst_update && !sgrManager.role_mst_create && !sgrManager.role_mst_delete)
            {
                using (DataTable sgroupTable = sgrManager.GetSystemManagerGroup(cm))
                {
                    List<int> removeList = new List<int>();
                    foreach (UserGroup group in groups)
                    {
                        // システム管理グループと同一のグループIDのものがあれば除去リストに登録
                        if (sgroupTable.Rows.OfType<DataRow>().Where(child => child["group_id"].ToString() == group.group_id.ToString()).Count() > 0)
                            removeList.Add(group.group_id);
                    }

                    // 除去リストに含まれているグループIDを削除
                    foreach (int groupId in removeList)
                    {
                        groups.Remove(groups.Where(child => child.group_id == groupId).First());
                    }
                }
            }
        }
        
        /// <summary>
        /// Runs the same first pass as the UserGroup overload on mst_group2 lists, with no
        /// system-manager pass. Two groups stay even when they lie outside the user's upper/lower
        /// data: the currently selected value and the upper group of the group being edited.
        /// </summary>
        private void LimitedGroup(List<mst_group2> groups, object selectedValue=null, int id=-1)
        {
            // 作成可能グループ制限する場合
            if (Common.GetSystemEnableRole() && Common.GetSystemCreateLimit() && !Common.IsSystemManagerAdmin(Common.GetUserID(User.Identity.Name)) && ConMasUtility.GetConmasAdminUserId() != Common.GetUserID(User.Identity.Name))
            {
                var conmasUtility = new ConMasUtility(cm);
                using (DataTable upperLower = conmasUtility.GetGroupUpperLowerData(Common.GetUserID(User.Identity.Name), 0))
                {
                    List<int> removeList = new List<int>();
                    foreach (mst_group2 group in groups)
                    {
                        // 上長下層データから同一のグループIDのものが無ければ除去リストに登録
                        if (upperLower.Rows.OfType<DataRow>().Where(child => child["group_id"].ToString() == group.group_id.ToString()).Count() == 0) removeList.Add(group.group_id);
                    }

                    // selectedValue is unboxed as an int; null or -1 keeps nothing extra.
                    // List.Remove drops only the first matching entry.
                    if (selectedValue != null && (int)selectedValue > -1)
                        if (removeList.Where(child => child == (int)selectedValue).Count() > 0) removeList.Remove((int)selectedValue);

                    
                    // 上長IDは利用者グループの上長IDとしては存在しないので省くように処理 (start)
                    if (id > -1)
                    {
                        
                        // 現在編集中の利用者グループの直上の上長IDを取得し、有効なグループかどうかチェックする (Start)
                        mst_group2 groupData = sr.SelectGroup(id,false).FirstOrDefault<mst_group2>();
                        // When the edited group exists, its upper_group_id is kept so its current
                        // parent stays selectable; a missing group or a negative parent id changes
                        // nothing.
                        if (groupData != null) {
                            int updgrpId = groupData.upper_group_id;

                            // 上長IDが、有効かつ除去リストにも含まれていたら除去リストから除去する
                            if (updgrpId > -1 && removeList.Where(child => child == updgrpId).Count() > 0)
                            {
                                removeList.Remove(updgrpId);
                            }
                        }
                        // 現在編集中の利用者グループの直上の上長IDを取得し、有効なグループかどうかチェックする (End)
                    
                    }
                     // 上長IDは利用者グループの上長IDとしては存在しないので省くように処理 (end)
                    
                    
                    
                    // 除去リストに含まれているグループIDを削除
                    foreach (int groupId in removeList)
                    {
                        groups.Remove(groups.Where(child => child.group_id == groupId).First());
                    }
                }
            }
        }

        
        /// <summary>
        /// Opens the edit form by clearing session state, loading the user by id and seeding the
        /// session with all of that user's groups so check states survive paging. It then builds
        /// the group page, passing the id. First throws when no user matches, which lands in the
        /// catch and shows a server error on an empty model.
        /// </summary>
        public ActionResult EditUser(string id)
        {
            SystemUserEditModel model = new SystemUserEditModel();
            try
            {
                 MvcApplication.logger.Debug("Start");

                // ロールチェック
                if (!new GroupRoleManager().IsUserEdit())
                {
                    return View("RoleError");
                }

                ClearRoleInfoSession();
                model.mst_user = sr.SelectUser(id, null).First();
                SaveRoleInfoSession(sr.SelectUserAllGroup(model.mst_user.user_id));
                model.userGroupsPage = SetUserGroupModel(model.userGroups, model.PageData, model.GroupSearchData, id);
                return View(model);
            }
            catch (Exception e)
            {
                 MvcApplication.logger.Error(Request.UserHostName, e);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                return View(model);
            }
            finally
            {
                if(cm != null)
                    cm.Dispose();
            }
        }
    }
}
