/*
 * Holds one sheet record and the data attached to it for the MVC views: ids that link it to its
 * parent and definition rows, a name, integer flags, image data held as both string and byte-array
 * properties, XML text, ten remark-name and ten remark slots, and registration and update audit
 * columns. Data-annotation attributes tell the framework how to label, hide, format and validate
 * each property, and the label and message text is looked up by key in IRResource. The constructor
 * creates the two child lists empty. nullToEmptyString is a separate call that replaces null in
 * the name and remark strings only. All three types carry Serializable, which serializing a
 * rep_sheet needs because its lists hold the other two types.
 */
using Wellarix.BrilaTra.Properties.IRResources;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace ConMasManager.Models
{
    /// <summary>
    /// 帳票
    /// </summary>
    [Serializable]
    public class rep_sheet
    {
        /// <summary>
        /// Row position for list views; HiddenInput with DisplayValue false renders it as a hidden
        /// field with no visible text, and it has no Display label.
        /// </summary>
        [HiddenInput(DisplayValue = false)]
        public int rownum { get; set; }

        /// <summary>
        /// Required on a non-nullable int is met by any bound value, so zero passes; the attribute
        /// mainly marks the key for the framework.
        /// </summary>
        [Required]
        [HiddenInput(DisplayValue = false)]
        [Display(ResourceType = typeof(IRResource), Name = "rep_sheet_id")]
        public int rep_sheet_id { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "rep_top_id")]
        public int rep_top_id { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "def_top_id")]
        public int def_top_id { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "def_sheet_id")]
        public int def_sheet_id { get; set; }
        /// <summary>
        /// Required rejects null, empty and whitespace-only names by default, and the error text
        /// comes from the noSheetNameMessage resource key.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = "noSheetNameMessage")]
        [Display(ResourceType = typeof(IRResource), Name = "rep_sheet_name")]
        public string rep_sheet_name { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "rep_sheet_no")]
        public int rep_sheet_no { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "auto_select_gen")]
        public int auto_select_gen { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "copy_disable")]
        public int copy_disable { get; set; }
        /// <summary>
        /// Has no Display attribute, so any generated label falls back to the property name.
        /// </summary>
        public string copy_disable_name { get; set; }
        /// <summary>
        /// This string and background_image_file below share the same resource key, so both show
        /// the same label; the same holds for the input_image and thumbnail pairs.
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "background_image")]
        public string background_image { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "background_image")]
        public byte[] background_image_file { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "input_image")]
        public string input_image { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "input_image")]
        public byte[] input_image_file { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "DatabaseResource_thumbnail")]
        public string thumbnail { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "DatabaseResource_thumbnail")]
        public byte[] thumbnail_file { get; set; }
        /// <summary>
        /// Kept as plain text; nothing in this class parses or checks it.
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "xml_data")]
        public string xml_data { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "image_url")]
        public string image_url { get; set; }
        /// <summary>
        /// The ten remark-name properties and the ten remark properties each have their own
        /// resource key, so every slot can carry a different label.
        /// </summary>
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
        /// <summary>
        /// The four audit strings and two audit times are hidden fields, so they are posted back
        /// with the form without being shown or edited.
        /// </summary>
        [HiddenInput(DisplayValue = false)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_term")]
        public string sys_regist_term { get; set; }
        [HiddenInput(DisplayValue = false)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_user")]
        public string sys_regist_user { get; set; }
        /// <summary>
        /// As a non-nullable DateTime, this is DateTime.MinValue until it is set. The format is a
        /// four-digit year, slash-separated month and day, then 24-hour hours and minutes, and
        /// ApplyFormatInEditMode applies the same pattern in edit templates.
        /// </summary>
        [HiddenInput(DisplayValue = false)]
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_time")]
        public DateTime sys_regist_time { get; set; }
        [HiddenInput(DisplayValue = false)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_term")]
        public string sys_update_term { get; set; }
        [HiddenInput(DisplayValue = false)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_user")]
        public string sys_update_user { get; set; }
        [HiddenInput(DisplayValue = false)]
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_time")]
        public DateTime sys_update_time { get; set; }

        /// <summary>
        /// Typed int, unlike the string user-name properties below, and labeled with its own
        /// resource key.
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "auto_select_gen_name")]
        public int auto_select_gen_name { get; set; }
        [HiddenInput(DisplayValue = false)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_user_name")]
        public string sys_regist_user_name { get; set; }
        [HiddenInput(DisplayValue = false)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_user_name")]
        public string sys_update_user_name { get; set; }
        /// <summary>
        /// Holds a display string for the sheet number; it has no attributes, so it is neither
        /// hidden nor labeled from resources.
        /// </summary>
        public string display_sheet_number { get; set; }
        /// <summary>
        /// Labeled with the rep_layer_draw resource key; each entry is a rep_image_draw linked back
        /// by sheet and layer ids.
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "rep_layer_draw")]
        public List<rep_image_draw> layerDrawList { get; set; }
        /// <summary>
        /// Has no attributes and holds the rep_layer rows for this sheet.
        /// </summary>
        public List<rep_layer> Layers { get; set; }
        /// <summary>
        /// IsFdSheet and FdSheetNo are plain values with no attributes; nothing in this class sets
        /// or reads them.
        /// </summary>
        public bool IsFdSheet { get; set; }
        public int FdSheetNo { get; set; }

        /// <summary>
        /// The lists are created here so a new sheet starts with two empty lists. A caller or
        /// serializer that assigns null afterwards can still leave them null.
        /// </summary>
        public rep_sheet()
        {
            this.layerDrawList = new List<rep_image_draw>();
            this.Layers = new List<rep_layer>();
        }

        /// <summary>
        /// NULLを空文字に変換します。
        /// </summary>
        public void nullToEmptyString()
        {

            // 帳票名（日本語）
            if (string.IsNullOrEmpty(this.rep_sheet_name))
            {
                // IsNullOrEmpty is true for both null and empty, so null becomes empty and an
                // empty name stays empty, while a whitespace-only name such as a single space is
                // left unchanged.
                this.rep_sheet_name = string.Empty;
            }

            // 備考（日本語）1
            if (string.IsNullOrEmpty(this.sheet_remarks_name1))
            {
                // The same replacement runs for each of the ten remark-name slots in order; no
                // slot depends on another.
                this.sheet_remarks_name1 = string.Empty;
            }

            // 備考（日本語）2
            if (string.IsNullOrEmpty(this.sheet_remarks_name2))
            {
                this.sheet_remarks_name2 = string.Empty;
            }

            // 備考（日本語）3
            if (string.IsNullOrEmpty(this.sheet_remarks_name3))
            {
                this.sheet_remarks_name3 = string.Empty;
            }

            // 備考（日本語）4
            if (string.IsNullOrEmpty(this.sheet_remarks_name4))
            {
                this.sheet_remarks_name4 = string.Empty;
            }

            // 備考（日本語）5
            if (string.IsNullOrEmpty(this.sheet_remarks_name5))
            {
                this.sheet_remarks_name5 = string.Empty;
            }

            // 備考（日本語）6
            if (string.IsNullOrEmpty(this.sheet_remarks_name6))
            {
                this.sheet_remarks_name6 = string.Empty;
            }

            // 備考（日本語）7
            if (string.IsNullOrEmpty(this.sheet_remarks_name7))
            {
                this.sheet_remarks_name7 = string.Empty;
            }

            // 備考（日本語）8
            if (string.IsNullOrEmpty(this.sheet_remarks_name8))
            {
                this.sheet_remarks_name8 = string.Empty;
            }

            // 備考（日本語）9
            if (string.IsNullOrEmpty(this.sheet_remarks_name9))
            {
                this.sheet_remarks_name9 = string.Empty;
            }

            // 備考（日本語）10
            if (string.IsNullOrEmpty(this.sheet_remarks_name10))
            {
                this.sheet_remarks_name10 = string.Empty;
            }

            // 備考1
            if (string.IsNullOrEmpty(this.sheet_remarks1))
            {
                // The ten remark slots follow the same rule. Fields outside this group, such as
                // the image strings, xml_data and the audit strings, stay null if they were null.
                this.sheet_remarks1 = string.Empty;
            }

            // 備考2
            if (string.IsNullOrEmpty(this.sheet_remarks2))
            {
                this.sheet_remarks2 = string.Empty;
            }

            // 備考3
            if (string.IsNullOrEmpty(this.sheet_remarks3))
            {
                this.sheet_remarks3 = string.Empty;
            }

            // 備考4
            if (string.IsNullOrEmpty(this.sheet_remarks4))
            {
                this.sheet_remarks4 = string.Empty;
            }

            // 備考5
            if (string.IsNullOrEmpty(this.sheet_remarks5))
            {
                this.sheet_remarks5 = string.Empty;
            }

            // 備考6
            if (string.IsNullOrEmpty(this.sheet_remarks6))
            {
                this.sheet_remarks6 = string.Empty;
            }

            // 備考7
            if (string.IsNullOrEmpty(this.sheet_remarks7))
            {
                this.sheet_remarks7 = string.Empty;
            }

            // 備考8
            if (string.IsNullOrEmpty(this.sheet_remarks8))
            {
                this.sheet_remarks8 = string.Empty;
            }

            // 備考9
            if (string.IsNullOrEmpty(this.sheet_remarks9))
            {
                this.sheet_remarks9 = string.Empty;
            }

            // 備考10
            if (string.IsNullOrEmpty(this.sheet_remarks10))
            {
                // After this last check, the name and all twenty remark strings are non-null, but
                // an empty value is not told apart from one that was null.
                this.sheet_remarks10 = string.Empty;
            }
        }
    }

    /// <summary>
    /// Marked Serializable so a rep_sheet whose layerDrawList holds entries can be serialized as a
    /// whole.
    /// </summary>
    [Serializable]
    public class rep_image_draw
    {
        /// <summary>
        /// Links the entry to its owning sheet by the same id that rep_sheet.rep_sheet_id holds.
        /// </summary>
        public int rep_sheet_id { get; set; }

        /// <summary>
        /// rep_layer_id and layer_id are kept as two separate ints, and this class does not relate
        /// them to each other.
        /// </summary>
        public int rep_layer_id { get; set; }

        public int layer_id { get; set; }

        /// <summary>
        /// Number of the image within its layer; nothing here checks that it is unique or in a
        /// range.
        /// </summary>
        public int image_no { get; set; }

        /// <summary>
        /// Raw image bytes; null is allowed, since the class does no checks.
        /// </summary>
        public byte[] image_file { get; set; }
    }

    /// <summary>
    /// Marked Serializable for the same reason, because rep_sheet.Layers holds these objects.
    /// </summary>
    [Serializable]
    public class rep_layer
    {
        /// <summary>
        /// Links the layer entry back to its sheet by rep_sheet_id.
        /// </summary>
        public int rep_sheet_id { get; set; }

        public int rep_layer_id { get; set; }

        /// <summary>
        /// Free text with no validation or default, so it stays null unless it is set.
        /// </summary>
        public string input_value { get; set; }
    }
}
