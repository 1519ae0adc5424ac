/*
 * Holds one cluster of a report sheet as an MVC binding and view model: its keys, position and
 * value strings, applicant and approver workflow fields, audit stamps, and the option lists,
 * filters and group lists a view needs to edit it. Every Display attribute takes its caption from
 * the shared IRResource resource type, so the shown label follows the resource key, not the
 * property name. The constructor creates the notification filters, the role-group lists and the
 * drawing list, so code filling a fresh instance can add to them at once. Serializable lets a
 * whole instance be stored by a binary serializer, byte arrays included.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.ComponentModel.DataAnnotations;
using Wellarix.BrilaTra.Common;

namespace ConMasManager.Models {
	/// <summary>
	/// Serializable covers every field, so the byte arrays, lists and filter objects are serialized
	/// along with the rest, and each referenced type must itself be serializable for that to
	/// succeed.
	/// </summary>
	[Serializable]
	public class rep_cluster
	{
		/// <summary>
		/// rep_sheet_id and cluster_id form the identifying pair; HiddenInput with DisplayValue
		/// false renders only a hidden input with no visible text, so a posted form carries both
		/// values back with the edited data.
		/// </summary>
		[Required]
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "rep_sheet_id")]
		[System.Web.Mvc.HiddenInput(DisplayValue = false)]
        public int rep_sheet_id { get; set; }
        
        [Required]
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "cluster_id")]
		[System.Web.Mvc.HiddenInput(DisplayValue = false)]
		public int cluster_id { get; set; }
        
		/// <summary>
		/// rep_top_id and rep_sheet_no have no attributes, so they get no resource caption and no
		/// validation, and they keep 0 when a request does not supply them.
		/// </summary>
		public int rep_top_id { get; set; }
        
		public int rep_sheet_no { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "cluster_name")]
		public string cluster_name { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "cluster_type")]
		public string cluster_type { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "input_parameter")]
		public string input_parameter { get; set; }

		/// <summary>
		/// The four positions are kept as strings, not numbers, so any arithmetic on them needs the
		/// caller to parse them first.
		/// </summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "left_position")]
		public string left_position { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "right_position")]
		public string right_position { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "top_position")]
		public string top_position { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "bottom_position")]
		public string bottom_position { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "input_value")]
		public string input_value { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "display_value")]
		public string display_value { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "applicant")]
		public string applicant { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "DatabaseResource_applicant_name")]
		public string applicant_name { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "applicant_comment")]
		public string applicant_comment { get; set; }


		/// <summary>
		/// Nullable, so an applicant date that was never set stays null rather than
		/// DateTime.MinValue. The format shows minutes but no seconds, and ApplyFormatInEditMode
		/// uses it in edit fields too, so a value posted back from such a field has lost its
		/// seconds.
		/// </summary>
		[DataType(DataType.DateTime)]
		[DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "applicant_date")]
		public DateTime? applicant_date { get; set; }

		/// <summary>
		/// approver holds the approver's id under the caption key approver_id, while approver_name
		/// below holds the separate display name.
		/// </summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "approver_id")]
		public string approver { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "DatabaseResource_approver_name")]
		public string approver_name { get; set; }

		[DataType(DataType.DateTime)]
		[DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "approve_remand_date")]
		public DateTime? approver_date { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "approver_comment")]
		public string approver_comment { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "approval_sign")]
		public string approval_sign { get; set; }


		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "sys_regist_term")]
		public string sys_regist_term { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "sys_regist_user")]
		public string sys_regist_user { get; set; }

		/// <summary>
		/// Unlike the applicant and approver dates, the audit times are not nullable, so an
		/// instance whose times were never set holds DateTime.MinValue and shows it in the same
		/// minute format.
		/// </summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "sys_regist_time")]
		[DataType(DataType.DateTime)]
		[DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
		public DateTime sys_regist_time { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "sys_update_term")]
		public string sys_update_term { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "sys_update_user")]
		public string sys_update_user { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "sys_update_time")]
		[DataType(DataType.DateTime)]
		[DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
		public DateTime sys_update_time { get; set; }

        /// <summary>
        /// Raw image bytes with no attributes; the value stays null unless something assigns it.
        /// </summary>
        public byte[] image_file { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "cluster_role")]
		public string cluster_role { get; set; }

		public bool IsClusterRole { get; set; }
		
		/// <summary>
		/// The SelectListEx and MultiSelectListEx properties in this class are option sources for
		/// drop-downs; they have no attributes and, unlike the filters and lists the constructor
		/// creates, stay null until assigned.
		/// </summary>
		public SelectListEx ApproveStatusList { get; set; }

        public SelectListEx AppricantUserList { get; set; }

        public SelectListEx ApproveUserList { get; set; }

        public bool input_check_value { get; set; }

        public SelectListEx SelectClusterList { get; set; }

        public MultiSelectListEx MultiSelectClusterList { get; set; }

        public string SelectListExItems { get; set; }

        public string SelectListLabels { get; set; }

        public string[] multi_input_value { get; set; }

        public string SignType { get; set; }

		/// <summary>
		/// Apply, approve, remand and change form the four notification events; for each one the
		/// class carries a mail value and name, a mail template list, a direct array and name with
		/// its own list, and a webhook value and name with its own list.
		/// </summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "DatabaseResource_apply_mail")]
        public string apply_mail { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "DatabaseResource_approve_mail")]
        public string approve_mail { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "DatabaseResource_remand_mail")]
        public string remand_mail { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "DatabaseResource_change_mail")]
        public string change_mail { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "apply_mail_name")]
        public string apply_mail_name { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "approve_mail_name")]
        public string approve_mail_name { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "remand_mail_name")]
        public string remand_mail_name { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "change_mail_name")]
        public string change_mail_name { get; set; }

        public SelectListEx MailApplyTempleteList { get; set; }
        public SelectListEx MailApproveTempleteList { get; set; }
        public SelectListEx MailRemandTempleteList { get; set; }
        public SelectListEx MailChangeTempleteList { get; set; }

        public string ApproveMode { get; set; }
        public bool IsStateChange { get; set; }

        /// <summary>
        /// Created in the constructor, so it is never null on a new instance, though a setter can
        /// still replace it with null.
        /// </summary>
        public ClusterMailFilter MailFileter { get; set; }

        /// <summary>
        /// The direct values are string arrays, so each event can hold several chosen entries,
        /// matching the multi-select lists of the DirectApply to DirectChange group.
        /// </summary>
        public string[] apply_direct { get; set; }

		public string apply_direct_name { get; set; }

        public string[] remand_direct { get; set; }

		public string remand_direct_name { get; set; }

        public string[] approve_direct { get; set; }

		public string approve_direct_name { get; set; }

        public string[] change_direct { get; set; }

		public string change_direct_name { get; set; }

        public ClusterDirectFilter DirectFilter { get; set; }

        public MultiSelectListEx DirectApplyTempleteList { get; set; }
        public MultiSelectListEx DirectApproveTempleteList { get; set; }
        public MultiSelectListEx DirectRemandTempleteList { get; set; }
        public MultiSelectListEx DirectChangeTempleteList { get; set; }

        public string apply_webhook { get; set; }

		public string apply_webhook_name { get; set; }

        public string remand_webhook { get; set; }

		public string remand_webhook_name { get; set; }

        public string approve_webhook { get; set; }

		public string approve_webhook_name { get; set; }

        public string change_webhook { get; set; }

		public string change_webhook_name { get; set; }

        public ClusterWebhookFilter WebhookFilter { get; set; }

        public SelectListEx WebhookApplyTempleteList { get; set; }
        public SelectListEx WebhookApproveTempleteList { get; set; }
        public SelectListEx WebhookRemandTempleteList { get; set; }
        public SelectListEx WebhookChangeTempleteList { get; set; }

        public bool IsSelect { get; set; }

        /// <summary>
        /// Creating the filters and lists here means views and callers can read them or call Add on
        /// a freshly made model without a null check; removing any line would make such code throw
        /// a NullReferenceException.
        /// </summary>
        public rep_cluster()
        {
            this.MailFileter = new ClusterMailFilter();
            this.DirectFilter = new ClusterDirectFilter();
            this.WebhookFilter = new ClusterWebhookFilter();

            this.ClusterRoleEditGroup = new List<RepRoleWithGroupNamePath>();
            this.ClusterRoleReferGroup = new List<RepRoleWithGroupNamePath>();
            this.ClusterRoleNoReferGroup = new List<RepRoleWithGroupNamePath>();

            this.clusterDrawList = new List<rep_image_draw>();
        }

        /// <summary>
        /// The three role-group lists start empty and are filled separately; nothing in this class
        /// keeps a group from showing up in more than one of them.
        /// </summary>
        public List<RepRoleWithGroupNamePath> ClusterRoleEditGroup { get; set; }
        public List<RepRoleWithGroupNamePath> ClusterRoleReferGroup { get; set; }
        public List<RepRoleWithGroupNamePath> ClusterRoleNoReferGroup { get; set; }

        /// <summary>
        /// Starts empty from the constructor; its caption comes from the resource key
        /// rep_cluster_draw.
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "rep_cluster_draw")]
        public List<rep_image_draw> clusterDrawList { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "DatabaseResource_edit_user")]
		public string edit_user { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "DatabaseResource_edit_user_name")]
		public string edit_user_name { get; set; }

		/// <summary>
		/// edit_time is a plain string, not a DateTime, so it carries no date format and is shown
		/// exactly as stored.
		/// </summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "DatabaseResource_edit_time")]
		public string edit_time { get; set; }

		/// <summary>
		/// The GPS latitude, longitude and altitude are strings, so callers must parse them before
		/// using them as numbers.
		/// </summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "gps_lat")]
		public string gps_lat { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "gps_lon")]
		public string gps_lon { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "gps_alt")]
		public string gps_alt { get; set; }

		public string comment_value { get; set; }

		public string sys_update_user_name { get; set; }
		public string sys_update_term_type { get; set; }
		public bool IsKeyboardEnable { get; set; }

		/// <summary>
		/// Its caption comes from the resource key IsKeyboardEnable, which is also the name of the
		/// separate flag declared just above.
		/// </summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "IsKeyboardEnable")]
		public bool IsKeyboardInput { get; set; }
		public string KeyboardValue { get; set; }
		public bool IsInputHistory { get; set; }
		public string HistoryId { get; set; }
		public string ChangeReason { get; set; }

		public int RepSheetNo { get; set; }

		public bool Verified { get; set; }
		public bool IsVerified { get; set; }
		public bool IsImageClear { get; set; }
		public string pin_value { get; set; }

		/// <summary>
		/// Recording bytes are kept apart from their extension string, so a caller that writes the
		/// file needs both values.
		/// </summary>
		public byte[] RecordingFile { get; set; }
		public string RecordingFileExtension { get; set; }

		/// <summary>
		/// input_value_date and input_value_time are plain strings separate from input_value, and
		/// nothing in this class keeps the three in step.
		/// </summary>
		public bool UseTime { get; set; }
		public string input_value_date { get; set; }
		public string input_value_time { get; set; }

		public string Locked { get; set; }
		/// <summary>
		/// Nullable, so a null EditReferStatus stays distinct from a status of 0.
		/// </summary>
		public int? EditReferStatus { get; set; }
		public string CurrentFlg { get; set; }

		public string WorkflowLock { get; set; }

    }
}
