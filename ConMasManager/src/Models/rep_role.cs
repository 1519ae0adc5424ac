/*
 * Grants one group read, update and delete rights on a report top record. rep_top_id and group_id
 * are required hidden keys, and each right is a separate boolean with its own resource caption,
 * followed by registration and update stamps.
 */
using System;
using System.Web;
using System.Web.Security;
using System.ComponentModel.DataAnnotations;

namespace ConMasManager.Models {
	[Serializable]
	public class rep_role
	{
		/// <summary>
		/// The pair rep_top_id and group_id identifies the row; both render only as hidden inputs,
		/// so an edit form returns them together with the changed rights.
		/// </summary>
		[Required]
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "rep_top_id")]
		[System.Web.Mvc.HiddenInput(DisplayValue = false)]
		public int rep_top_id { get; set; }

		[Required]
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "group_id")]
		[System.Web.Mvc.HiddenInput(DisplayValue = false)]
		public int group_id { get; set; }

		/// <summary>
		/// Each right is a plain bool, so an unset right is false, and a check box the form leaves
		/// unchecked binds as false.
		/// </summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "role_rep_read")]
		public bool role_rep_read { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "role_rep_update")]
		public bool role_rep_update { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "role_rep_delete")]
		public bool role_rep_delete { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "sys_regist_term")]
		public string sys_regist_term { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "sys_regist_user")]
		public string sys_regist_user { get; set; }

		/// <summary>
		/// Non-nullable stamp times hold DateTime.MinValue until set, and they show to the minute
		/// in edit fields as well.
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
	}
}
