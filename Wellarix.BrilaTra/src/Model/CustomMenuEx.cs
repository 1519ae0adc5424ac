/*
 * Plain data holder for a custom menu's display settings: title, font, logo and layout choices,
 * plus an optional image as raw bytes, with nullable ints so each setting can stay unset.
 */
using System;

namespace Wellarix.BrilaTra.Model
{
    public class CustomMenuEx
    {
        public int custom_id { get; set; }
        public Nullable<int> customize_type { get; set; }
        public Nullable<int> logo_type { get; set; }
        public string menu_title { get; set; }
        public Nullable<int> font_size { get; set; }
        public Nullable<int> bold { get; set; }
        public string font_color { get; set; }
        public string remark { get; set; }
        public byte[] image_file { get; set; }
        public Nullable<int> display_number { get; set; }
        public Nullable<int> layout_type { get; set; }
        public Nullable<int> button_font_size { get; set; }
    }
}
