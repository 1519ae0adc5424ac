/*
 * Ties a report top record to a label master entry by two required hidden ids, plus registration
 * and update stamps whose captions come from the shared resource type.
 */
using System;
using System.Web;
using System.Web.Security;
using System.ComponentModel.DataAnnotations;

namespace ConMasManager.Models {
	[Serializable]
	public class rep_label
	{
		/// <summary>
		/// rep_top_id and mst_label_id are rendered only as hidden inputs, so an edit form posts
		/// the pair back unchanged alongside the stamps.
		/// </summary>
		[Required]
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "rep_top_id")]
		[System.Web.Mvc.HiddenInput(DisplayValue = false)]
		public int rep_top_id { get; set; }

		[Required]
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "mst_label_id")]
		[System.Web.Mvc.HiddenInput(DisplayValue = false)]
		public int mst_label_id { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "sys_regist_term")]
		public string sys_regist_term { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "sys_regist_user")]
		public string sys_regist_user { get; set; }

		/// <summary>
		/// Non-nullable, so an unset stamp holds DateTime.MinValue, and it shows to the minute in
		/// both display and edit mode.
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
