/*
 * A serializable view model for one sheet definition, used by ASP.NET MVC views and validation.
 * Data annotations pull labels and one error message from the IRResource resource class, mark the
 * identifiers as hidden form fields and fix the date format of the audit timestamps. Property
 * values are set by callers or the model binder. The only method, nullToEmptyString, turns null
 * values into empty strings in the sheet name and the twenty remark fields, so later code can read
 * those fields without null checks.
 */
using Wellarix.BrilaTra;
using Wellarix.BrilaTra.Properties.IRResources;
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;
using System.Web.UI.WebControls;

namespace ConMasManager.Models
{
    /// <summary>
    /// Every member is an auto-property of type int, string, byte[] or DateTime, so the
    /// Serializable attribute covers the whole object without extra work.
    /// </summary>
    [Serializable]
    public class def_sheet
    {
        /// <summary>
        /// With DisplayValue set to false, MVC editor templates render this as a hidden input and
        /// show no label or text. The value still goes out with the form and comes back on post.
        /// </summary>
        [System.Web.Mvc.HiddenInput(DisplayValue = false)]
        public int rownum { get; set; }
        /// <summary>
        /// The Required attribute cannot catch zero on a non-nullable int, because the model binder
        /// only reports an error when the value is missing or can't be parsed. A posted 0 passes
        /// validation.
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "def_sheet_id")]
        [Required]
        [System.Web.Mvc.HiddenInput(DisplayValue = false)]
        public int def_sheet_id { get; set; }
        /// <summary>
        /// Unlike the id above, this key has no HiddenInput attribute, so editor templates show it
        /// as a visible field.
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "def_top_id")]
        [Required]
        public int def_top_id { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "def_sheet_no")]
        public int def_sheet_no { get; set; }
        /// <summary>
        /// Required rejects null, empty and whitespace-only strings by default. The message comes
        /// from the resource key noSheetNameMessage rather than the framework default. An empty
        /// string set by nullToEmptyString still fails this check.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = "noSheetNameMessage")]
        [Display(ResourceType = typeof(IRResource), Name = "def_sheet_name")]
        public string def_sheet_name { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "auto_select_gen")]
        public int auto_select_gen { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "copy_disable")]
        public int copy_disable { get; set; }
        /// <summary>
        /// This property and background_image_file share the display key background_image, so views
        /// label the two identically.
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "background_image")]
        public string background_image { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "background_image")]
        public byte[] background_image_file { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "DatabaseResource_thumbnail")]
        public string thumbnail { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "xml_data")]
        public string xml_data { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks_name1")]
        public string sheet_remarks_name1 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks_name2")]
        public string sheet_remarks_name2 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks_name3")]
        public string sheet_remarks_name3 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks_name4")]
        public string sheet_remarks_name4 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks_name5")]
        public string sheet_remarks_name5 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks_name6")]
        public string sheet_remarks_name6 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks_name7")]
        public string sheet_remarks_name7 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks_name8")]
        public string sheet_remarks_name8 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks_name9")]
        public string sheet_remarks_name9 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks_name10")]
        public string sheet_remarks_name10 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks1")]
        public string sheet_remarks1 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks2")]
        public string sheet_remarks2 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks3")]
        public string sheet_remarks3 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks4")]
        public string sheet_remarks4 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks5")]
        public string sheet_remarks5 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks6")]
        public string sheet_remarks6 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks7")]
        public string sheet_remarks7 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks8")]
        public string sheet_remarks8 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks9")]
        public string sheet_remarks9 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks10")]
        public string sheet_remarks10 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_term")]
        public string sys_regist_term { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_user")]
        public string sys_regist_user { get; set; }
        /// <summary>
        /// Because ApplyFormatInEditMode is true, edit fields use the same yyyy/MM/dd HH:mm pattern
        /// as display. Seconds are not rendered, so a value posted back from such a field carries
        /// none. sys_update_time below uses the same settings.
        /// </summary>
        [System.ComponentModel.DataAnnotations.DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_time")]
        public DateTime sys_regist_time { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_term")]
        public string sys_update_term { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_user")]
        public string sys_update_user { get; set; }
        [System.ComponentModel.DataAnnotations.DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_time")]
        public DateTime sys_update_time { get; set; }
        // フィールドの追加
        [Display(ResourceType = typeof(IRResource), Name = "auto_select_gen_name")]
        public string auto_select_gen_name { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "copy_disable_name")]
        public string copy_disable_name { get; set; }
        /// <summary>
        /// Each of twenty-one string properties is checked with string.IsNullOrEmpty, and only
        /// those that fail are assigned. The net effect is null becomes empty, while empty and
        /// non-empty values stay as they were. This makes the method safe to call repeatedly.
        /// background_image, thumbnail, xml_data, the sys_ audit strings, auto_select_gen_name and
        /// copy_disable_name are not touched and can still be null afterwards. No non-string
        /// members are changed.
        /// </summary>
        public void nullToEmptyString()
        {
            // The sheet name is normalized first, but the order of the blocks has no effect
            // because each block only reads and writes its own property.
            if (string.IsNullOrEmpty(def_sheet_name))
            {
                def_sheet_name = string.Empty;
            }
            // The ten remark-name fields follow, each in its own block. For example, a null
            // sheet_remarks_name3 becomes an empty string, while a sheet_remarks_name4 that
            // already holds text keeps it.
            if (string.IsNullOrEmpty(sheet_remarks_name1))
            {
                sheet_remarks_name1 = string.Empty;
            }
            if (string.IsNullOrEmpty(sheet_remarks_name2))
            {
                sheet_remarks_name2 = string.Empty;
            }
            if (string.IsNullOrEmpty(sheet_remarks_name3))
            {
                sheet_remarks_name3 = string.Empty;
            }
            if (string.IsNullOrEmpty(sheet_remarks_name4))
            {
                sheet_remarks_name4 = string.Empty;
            }
            if (string.IsNullOrEmpty(sheet_remarks_name5))
            {
                sheet_remarks_name5 = string.Empty;
            }
            if (string.IsNullOrEmpty(sheet_remarks_name6))
            {
                sheet_remarks_name6 = string.Empty;
            }
            if (string.IsNullOrEmpty(sheet_remarks_name7))
            {
                sheet_remarks_name7 = string.Empty;
            }
            if (string.IsNullOrEmpty(sheet_remarks_name8))
            {
                sheet_remarks_name8 = string.Empty;
            }
            if (string.IsNullOrEmpty(sheet_remarks_name9))
            {
                sheet_remarks_name9 = string.Empty;
            }
            if (string.IsNullOrEmpty(sheet_remarks_name10))
            {
                sheet_remarks_name10 = string.Empty;
            }
            // The ten remark value fields are normalized the same way as the names above. The two
            // series together account for twenty of the twenty-one fields this method handles.
            if (string.IsNullOrEmpty(sheet_remarks1))
            {
                sheet_remarks1 = string.Empty;
            }
            if (string.IsNullOrEmpty(sheet_remarks2))
            {
                sheet_remarks2 = string.Empty;
            }
            if (string.IsNullOrEmpty(sheet_remarks3))
            {
                sheet_remarks3 = string.Empty;
            }
            if (string.IsNullOrEmpty(sheet_remarks4))
            {
                sheet_remarks4 = string.Empty;
            }
            if (string.IsNullOrEmpty(sheet_remarks5))
            {
                sheet_remarks5 = string.Empty;
            }
            if (string.IsNullOrEmpty(sheet_remarks6))
            {
                sheet_remarks6 = string.Empty;
            }
            if (string.IsNullOrEmpty(sheet_remarks7))
            {
                sheet_remarks7 = string.Empty;
            }
            if (string.IsNullOrEmpty(sheet_remarks8))
            {
                sheet_remarks8 = string.Empty;
            }
            if (string.IsNullOrEmpty(sheet_remarks9))
            {
                sheet_remarks9 = string.Empty;
            }
            if (string.IsNullOrEmpty(sheet_remarks10))
            {
                sheet_remarks10 = string.Empty;
            }
        }
    }
}
