/*
 * Data holder for a custom menu's complete setting. It combines the menu's title and font settings
 * with search, decoding and encoding choices, device-side title and font values, five free system
 * keys, and an optional image with its file name. Nearly every number is nullable, so "not set"
 * can be told apart from zero.
 */
using System;

namespace Wellarix.BrilaTra.Model
{
    public class CustomMenuSettingEx
    {
        /// <summary>
        /// custom_menu_id and custom_id are the only non-nullable members, so they read as 0 until
        /// assigned.
        /// </summary>
        public int custom_menu_id { get; set; }
        public Nullable<int> logo_type { get; set; }
        public Nullable<int> customize_type { get; set; }
        public string menu_title { get; set; }
        public Nullable<int> font_size { get; set; }
        public Nullable<int> bold { get; set; }
        public string font_color { get; set; }
        public Nullable<int> mode { get; set; }
        public Nullable<int> search_rule { get; set; }
        public Nullable<int> def_top_id { get; set; }
        public Nullable<int> decode_logic { get; set; }
        public Nullable<int> encoding_type { get; set; }
        public Nullable<int> device_type { get; set; }
        public string uuid { get; set; }
        public string distance { get; set; }
        public Nullable<int> nfc_use_field { get; set; }
        public string device_menu_title { get; set; }
        public Nullable<int> device_font_size { get; set; }
        public Nullable<int> device_bold { get; set; }
        public string device_font_color { get; set; }
        public string system_key1 { get; set; }
        public string system_key2 { get; set; }
        public string system_key3 { get; set; }
        public string system_key4 { get; set; }
        public string system_key5 { get; set; }
        public Nullable<int> display_number { get; set; }    // image save的时候需要
        public string remark { get; set; }
        public byte[] image_file { get; set; }
        public string image_file_name { get; set; }
        /// <summary>
        /// The only decimal member; every other flag-like value is a nullable int.
        /// </summary>
        public Nullable<decimal> deleted { get; set; }
        public int custom_id { get; set; }
        public Nullable<int> def_top_org { get; set; }
    }
}
