/*
 * Describes one reference entry on a report sheet: its ids, type, name, value and display order,
 * along with registration and update stamps and an optional document link. Only rep_sheet_id is
 * required and hidden, and the other fields show resource captions.
 */
using System;
using System.Web;
using System.Web.Security;
using System.ComponentModel.DataAnnotations;

namespace ConMasManager.Models {
	[Serializable]
	public class rep_reference
	{

		/// <summary>
		/// The only required field, and the only one rendered as a hidden input, so an edit form
		/// keeps the sheet link while the other ids remain visible fields.
		/// </summary>
		[Required]
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "rep_sheet_id")]
		[System.Web.Mvc.HiddenInput(DisplayValue = false)]
		public int rep_sheet_id { get; set; }

		/// <summary>
		/// reference_id, rep_top_id and rep_sheet_no carry captions but no validation, so a value
		/// that is missing binds as 0.
		/// </summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "reference_id")]
		public int reference_id { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "rep_top_id")]
		public int rep_top_id { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "rep_sheet_no")]
		public int rep_sheet_no { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "reference_type")]
		public string reference_type { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "reference_name")]
		public string reference_name { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "reference_value")]
		public string reference_value { get; set; }

		/// <summary>
		/// diplay_number is the numeric order with a resource caption, while diplay_number_text is
		/// a separate string with no attributes that nothing here derives from the number.
		/// </summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "diplay_number")]
		public int diplay_number { get; set; }

        public string diplay_number_text { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "sys_regist_term")]
		public string sys_regist_term { get; set; }

		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "sys_regist_user")]
		public string sys_regist_user { get; set; }

		/// <summary>
		/// Both stamp times are non-nullable and shown as yyyy/MM/dd HH:mm, and unset values hold
		/// DateTime.MinValue.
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
		/// Nullable, so a reference with no document keeps null rather than 0; document_refer is a
		/// separate string with no attributes.
		/// </summary>
		public int? document_id { get; set; }

		public string document_refer { get; set; }
	}
}
