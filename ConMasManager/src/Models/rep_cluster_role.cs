/*
 * Links one cluster of a report sheet to one group. rep_sheet_id, cluster_id and group_id are all
 * required and kept in hidden inputs, so a form round-trips the whole key, while the other fields
 * are registration and update stamps with resource captions.
 */
using System;
using System.Web;
using System.Web.Security;
using System.ComponentModel.DataAnnotations;

namespace ConMasManager.Models {
	[Serializable]
	public class rep_cluster_role
	{
		/// <summary>
		/// Together the three ids identify one row; because they are non-nullable ints, each holds
		/// 0 when nothing has set it.
		/// </summary>
		[Required]
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "rep_sheet_id")]
		[System.Web.Mvc.HiddenInput(DisplayValue = false)]
		public int rep_sheet_id { get; set; }

		[Required]
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "cluster_id")]
		[System.Web.Mvc.HiddenInput(DisplayValue = false)]
		public int cluster_id { get; set; }

		[Required]
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "group_id")]
		[System.Web.Mvc.HiddenInput(DisplayValue = false)]
		public int group_id { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "sys_regist_term")]
		public string sys_regist_term { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "sys_regist_user")]
		public string sys_regist_user { get; set; }

		/// <summary>
		/// The stamp times are non-nullable DateTime values shown to the minute; when unset they
		/// hold DateTime.MinValue.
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
