/*
 * Model for one reference entry on a definition sheet. Each field's label comes from the
 * IRResource resources, and the sheet and reference ids are required but hidden from view.
 */
using System.Web;
using System.ComponentModel.DataAnnotations;
using System;
using System.Security.Policy;
using Wellarix.BrilaTra.API.Xml;

namespace ConMasManager.Models
{
    /// <summary>
    /// Marked Serializable, so instances can be serialized, for example into session state.
    /// </summary>
    [Serializable]
    public class def_reference
    {
        /// <summary>
        /// Required together with HiddenInput, so the id is posted back as a hidden field and must
        /// be present for the model to validate.
        /// </summary>
        [Required]
        [System.Web.Mvc.HiddenInput(DisplayValue = false)]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "def_sheet_id")]
        public int def_sheet_id { get; set; }

        [Required]
        [System.Web.Mvc.HiddenInput(DisplayValue = false)]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "reference_id")]
        public int reference_id { get; set; }

        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "def_top_id")]
        public int def_top_id { get; set; }

        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "def_sheet_no")]
        public int def_sheet_no { get; set; }

        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "reference_type")]
        public string reference_type { get; set; }

        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "reference_name")]
        public string reference_name { get; set; }

        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "reference_value")]
        public string reference_value { get; set; }

        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "diplay_number")]
        public int diplay_number { get; set; }

        /// <summary>
        /// Has no Display attribute, unlike diplay_number, so no resource label is attached to it.
        /// </summary>
        public string diplay_number_text { get; set; }

        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "sys_regist_term")]
        public string sys_regist_term { get; set; }

        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "sys_regist_user")]
        public string sys_regist_user { get; set; }

        /// <summary>
        /// Shown to the minute, with seconds dropped. ApplyFormatInEditMode applies the same format
        /// in edit fields.
        /// </summary>
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "sys_regist_time")]
        public DateTime sys_regist_time { get; set; }

        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "sys_update_term")]
        public string sys_update_term { get; set; }

        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "sys_update_user")]
        public string sys_update_user { get; set; }

        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "sys_update_time")]
        public DateTime sys_update_time { get; set; }

        /// <summary>
        /// Nullable, so a reference can exist with no document id set.
        /// </summary>
        public int? document_id { get; set; }

        public string document_refer { get; set; }
    }
}
