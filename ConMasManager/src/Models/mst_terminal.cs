/*
 * Maps a terminal record for MVC views and validation: terminal id and type, physical id and name,
 * applicant and approver with their dates, a deleted flag, registration and update audit fields,
 * and settings for a checkbox, a password change and device features. Display names come from
 * IRResource keys. The Required, DataType, DisplayFormat and Remote attributes drive model-state
 * checks during binding and the formatting that editors use.
 */
using System;

using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    [Serializable]
    public class mst_terminal
    {
        /// <summary>
        /// Has no Required attribute and is a non-nullable Int32, so a form that omits it binds the
        /// id as 0.
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "term_id")]
        public Int32 term_id { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "term_type")]
        public string term_type { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "term_type_name")]
        public string term_type_name { get; set; }

        /// <summary>
        /// Uses a literal format string instead of the MSG_REQUIRED resource; at validation {0} is
        /// filled with the physical_id display name taken from IRResource.
        /// </summary>
        [Required(ErrorMessage = "{0}を入力してください。")]
        [Display(ResourceType = typeof(IRResource), Name = "physical_id")]
        public string physical_id { get; set; }

        /// <summary>
        /// Takes its required message from the MSG_REQUIRED resource, the pattern the other
        /// required fields follow.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Display(ResourceType = typeof(IRResource), Name = "term_name")]
        public string term_name { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "term_remarks")]
        public string term_remarks { get; set; }

        /// <summary>
        /// Remote validation asks the MstTerminal_UserIdAvailable action on the Common controller
        /// while the field is edited, and shows noUserMessage when that action reports the value
        /// invalid. In ASP.NET MVC this check runs from the client only and is not repeated by
        /// server-side binding.
        /// </summary>
        [Remote("MstTerminal_UserIdAvailable", "Common", ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = "noUserMessage")]
        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Display(ResourceType = typeof(IRResource), Name = "applicant")]
        public string applicant { get; set; }

        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Display(ResourceType = typeof(IRResource), Name = "applicant_name")]
        public string applicant_name { get; set; }

        /// <summary>
        /// Non-nullable, so it holds DateTime.MinValue when no value was set; the yyyy/MM/dd HH:mm
        /// format keeps minutes and drops seconds in both display and edit modes.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(IRResource), Name = "applicant_date")]
        public DateTime applicant_date { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "applicant_comment")]
        public string applicant_comment { get; set; }

        /// <summary>
        /// The display key is approver_id while the property is approver, so the resource and the
        /// property names do not match here.
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "approver_id")]
        public string approver { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "approver_name")]
        public string approver_name { get; set; }

        /// <summary>
        /// Nullable, unlike applicant_date, so a terminal without an approval or remand can keep it
        /// null; its display key is approve_remand_date.
        /// </summary>
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(IRResource), Name = "approve_remand_date")]
        public DateTime? approver_date { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "DatabaseResource_deleted")]
        public bool deleted { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_term")]
        public string sys_regist_term { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_user")]
        public string sys_regist_user { get; set; }

        /// <summary>
        /// Non-nullable like sys_update_time, so both audit times read DateTime.MinValue until
        /// assigned.
        /// </summary>
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_time")]
        public DateTime sys_regist_time { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "sys_update_term")]
        public string sys_update_term { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "sys_update_user")]
        public string sys_update_user { get; set; }

        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_time")]
        public DateTime sys_update_time { get; set; }


        public bool ConMasCheckBoxValue { get; set; }

        //MI.のパスワード更新時の入力値
        public string MobileIronUserId { get; set; }
        /// <summary>
        /// Neither password property carries a validation attribute, so model binding does not
        /// check that they are present or that they match.
        /// </summary>
        public string MobileIronUserPassword { get; set; }
        public string MobileIronUserPassword2 { get; set; }

        //生体認証のサーバー申請状況
        public int UseBiometrics { get; set; }

        //バーコード
        public bool UseScandit { get; set; }

        //OCR
        public bool UseEdgeOCR { get; set; } 
    }
}
