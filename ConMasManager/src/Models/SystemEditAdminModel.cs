/*
 * Checks the administrator password change form. Both new fields are required and masked as
 * passwords, and confirm_password must equal new_password. Captions and the mismatch message are
 * looked up by key in the resource class.
 */
using Wellarix.BrilaTra.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace ConMasManager.Models
{
    /// <summary>
    /// 管理者情報編集の入力チェックに使用します
    /// </summary>
    [Serializable]
    public class SystemEditAdminModel : SystemModel
    {
        /// <summary>
        /// These two properties carry no validation attributes, so only the two password fields are
        /// checked on this form.
        /// </summary>
        public bool IsAdministrator { get; set; }
        public string AdministratorId { get; set; }
        [Required]
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "SystemResource_newPassword")]
        public string new_password { get; set; }
        [Required]
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "newPasswordCheck")]
        [Compare("new_password", ErrorMessageResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), ErrorMessageResourceName = "newPasswordCheckErrorMessage")]
        public string confirm_password { get; set; }
    }
}
