/*
 * Checks the user create and user edit forms through IValidatableObject.Validate. The checks cover
 * password pairs, the user's usage period, the usage period of each group membership, and
 * whitespace in the identification code. UserGroup extends a group row with a checkbox flag, a
 * group admin flag and an optional usage period for the user. Both form models create their group
 * lists, paging and search objects up front but never create mst_user. Both Validate methods read
 * mst_user without a null check, so binding must have filled mst_user before validation runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;
using System.Web;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    /// <summary>
    /// ユーザー新規登録の入力チェックに使用します
    /// </summary>
    /// <remarks>
    /// 注）「システム管理」機能はそもそもIRepoManagerを使ってDBを直接触っていまーす。
    /// </remarks>
    [Serializable]
    public class SystemUserCreateModel : SystemModel, IValidatableObject
    {
        /// <summary>
        /// When new_password is empty, Validate compares this value with mst_user.password. No
        /// attribute here compares it.
        /// </summary>
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "passwordCheckMessage")]
        public string confirm_password { get; set; }

        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "SystemResource_newPassword")]
        public string new_password { get; set; }

        /// <summary>
        /// This field pairs with new_password, and the match is checked only in Validate, not by a
        /// Compare attribute.
        /// </summary>
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "passwordCheckMessage")]
        public string new_confirm_password { get; set; }

        public mst_user mst_user { get; set; }
        public List<UserGroup> userGroups { get; set; }
        public PaginatedList<UserGroup> userGroupsPage { get; set; }
        public PageIndexModel PageData { get; set; }
        public GropuSearchModel GroupSearchData { get; set; }
        public string IsImage { get; set; }

        /// <summary>
        /// mst_user is not created here, though Validate reads it.
        /// </summary>
        public SystemUserCreateModel()
        {
            userGroups = new List<UserGroup>();
            userGroupsPage = new PaginatedList<UserGroup>();
            PageData = new PageIndexModel();
            GroupSearchData = new GropuSearchModel();
        }

        /// <summary>
        /// Each yield adds one error under a member key, so one call can report several errors at
        /// once. Example: a password mismatch and a user start time after the end time give two
        /// results.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {

            // There are two paths. When new_password has text, it must equal new_confirm_password,
            // and mst_user.password is not checked. Otherwise mst_user.password is required and
            // must equal confirm_password. Example: new_password empty, mst_user.password "abc"
            // and confirm_password "abd" give the mismatch error.
            if (!string.IsNullOrEmpty(new_password))
            {
                if (new_password != new_confirm_password)
                {
                    // The mismatch error is keyed to confirm_password, not to
                    // new_confirm_password, so it appears beside the confirm_password field.
                    yield return new ValidationResult(IRResource.notPasswordMessage, new[] { "confirm_password" });
                }
            }
            else
            {
                if (string.IsNullOrEmpty(mst_user.password))
                {
                    // MSG_REQUIRED is used as a format string, with the password caption filled
                    // into its placeholder.
                    yield return new ValidationResult(string.Format(IRResource.MSG_REQUIRED, IRResource.password), new[] { "mst_user.password" });
                }
                else if (mst_user.password != confirm_password)
                {
                    yield return new ValidationResult(IRResource.notPasswordMessage, new[] { "confirm_password" });
                }
            }

            // Only a start strictly after the end fails, so equal start and end times pass.
            if ((mst_user.use_start_time > mst_user.use_end_time))
            {
                yield return new ValidationResult(IRResource.notUseDateMessage, new[] { "mst_user.use_start_time" });
            }

            // This checks every row in userGroups, whether or not its chk box is set. The error
            // key names the row, for example "userGroups[2].use_start_time" for the third row, so
            // the message lands on that row's field.
            for (Int32 cnt = 0; cnt < userGroups.Count; cnt++)
            {
                // Both times are DateTime?, and a lifted > returns false when either is null. A
                // row with an open start or end therefore never fails this check.
                if (userGroups[cnt].use_start_time > userGroups[cnt].use_end_time)
                {
                    yield return new ValidationResult(IRResource.notUseDateMessage, new[] { "userGroups[" + cnt + "].use_start_time" });
                }
            }
            if (!String.IsNullOrEmpty(mst_user.IdentificationCode))
            {
                // The match is not anchored, so any single half-width or full-width whitespace
                // anywhere rejects the code. Example: "AB CD" fails, while "ABCD" passes.
                if (Regex.IsMatch(mst_user.IdentificationCode, @"[\s　]"))
                {
                    yield return new ValidationResult(
                        string.Format(IRResource.MSG_INVALID, 
                            IRResource.IdentificationCode, 
                            IRResource.FullOrHarfWhiteSpace), 
                        new[] { "mst_user.IdentificationCode" });           
                }
            }
        }
    }

    /// <summary>
    /// ユーザー情報編集の入力チェックに使用します
    /// </summary>
    /// <remarks>
    /// 注）「システム管理」機能はそもそもIRepoManagerを使ってDBを直接触っていまーす。
    /// </remarks>
    [Serializable]
    public class SystemUserEditModel : SystemModel, IValidatableObject
    {
        /// <summary>
        /// Here the match with confirm_password comes from the Compare attribute, not from
        /// Validate. Neither field is Required, so leaving both empty passes, because two null
        /// values compare equal.
        /// </summary>
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "SystemResource_newPassword")]
        public string new_password { get; set; }

        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "newPasswordCheck")]
        [Compare("new_password", ErrorMessageResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), ErrorMessageResourceName = "newPasswordCheckErrorMessage")]
        public string confirm_password { get; set; }

        /// <summary>
        /// NewIdentificationCode is rendered as a password input, and only this new value is
        /// checked for whitespace, not mst_user.IdentificationCode.
        /// </summary>
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "NewIdentificationCode")]
        public string NewIdentificationCode { get; set; }

        public mst_user mst_user { get; set; }
        public List<UserGroup> userGroups { get; set; }
        public PaginatedList<UserGroup> userGroupsPage { get; set; }
        public PageIndexModel PageData { get; set; }
        public GropuSearchModel GroupSearchData { get; set; }

        public string IsImage { get; set; }
        public bool IsClearImage { get; set; }

        public SystemUserEditModel()
        {
            userGroups = new List<UserGroup>();
            userGroupsPage = new PaginatedList<UserGroup>();
            PageData = new PageIndexModel();
            GroupSearchData = new GropuSearchModel();
        }

        /// <summary>
        /// This edit check has no password rules, since Compare handles those. It keeps the create
        /// model's order: the user period first, then each group row, then the identification code.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (mst_user.use_start_time > mst_user.use_end_time)
            {
                yield return new ValidationResult(
                    IRResource.notUseDateMessage,
                    new[] { "mst_user.use_start_time" });
            }
            for (Int32 cnt = 0; cnt < userGroups.Count; cnt++)
            {
                if (userGroups[cnt].use_start_time > userGroups[cnt].use_end_time)
                {
                    yield return new ValidationResult(
                        IRResource.notUseDateMessage,
                        new[] { "userGroups[" + cnt+"].use_start_time" });
                }
            }

            // The same whitespace rule as the create form applies, keyed to NewIdentificationCode.
            if (!String.IsNullOrEmpty(NewIdentificationCode))
            {
                if(Regex.IsMatch(NewIdentificationCode, @"[\s　]"))
                {
                    yield return new ValidationResult(
                        string.Format(IRResource.MSG_INVALID,
                            IRResource.IdentificationCode,
                            IRResource.FullOrHarfWhiteSpace),
                        new[] { "NewIdentificationCode" });
                }
            }
        }
    }

    /// <summary>
    /// ユーザー情報クラスを継承したグループ情報を保持するモデルです
    /// <para>ユーザー情報で利用するグループ情報です</para>
    /// </summary>
    [Serializable]
    public class UserGroup : mst_group
    {
        /// <summary>チェックボックス用変数</summary>
        public bool chk { get; set; }
        public bool group_admin { get; set; }

        /// <summary>利用開始時間</summary>
        public DateTime? use_start_time { get; set; }
        /// <summary>利用終了時間</summary>
        public DateTime? use_end_time { get; set; }
    }

}
