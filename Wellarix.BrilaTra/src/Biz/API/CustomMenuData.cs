namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// カスタムメニュー(custom_menu)1行の登録値
    /// </summary>
    public class CustomMenuData
    {
        public int custom_id { get; set; }
        public int display_number { get; set; }
        public int layout_type { get; set; }
        public int customize_type { get; set; }
        public int logo_type { get; set; }
        public string menu_title { get; set; }
        public int font_size { get; set; }
        public int button_font_size { get; set; }
        public int bold { get; set; }
        public string font_color { get; set; }
        public string remark { get; set; }
        /// <summary>ロゴ画像(null のときは登録済みの画像を残します)</summary>
        public byte[] image_file { get; set; }
        public string image_file_name { get; set; }
    }

    /// <summary>
    /// カスタムメニューのボタン(custom_menu_setting)1行の登録値
    /// </summary>
    public class CustomMenuSettingData
    {
        public int custom_id { get; set; }
        public int? custom_menu_id { get; set; }
        public int? display_number { get; set; }
        public int logo_type { get; set; }
        public int customize_type { get; set; }
        public string menu_title { get; set; }
        public int font_size { get; set; }
        public int bold { get; set; }
        public string font_color { get; set; }
        public string device_menu_title { get; set; }
        public int device_font_size { get; set; }
        public int device_bold { get; set; }
        public string device_font_color { get; set; }
        public int mode { get; set; }
        public int search_rule { get; set; }
        public int? def_top_id { get; set; }
        public int decode_logic { get; set; }
        public int device_type { get; set; }
        public int encoding_type { get; set; }
        public string uuid { get; set; }
        public string distance { get; set; }
        public int nfc_use_field { get; set; }
        public string system_key1 { get; set; }
        public string system_key2 { get; set; }
        public string system_key3 { get; set; }
        public string system_key4 { get; set; }
        public string system_key5 { get; set; }
        public string remark { get; set; }
        /// <summary>ボタン画像(null のときは登録済みの画像を残します)</summary>
        public byte[] image_file { get; set; }
        public string image_file_name { get; set; }
    }
}
