namespace Wellarix.BrilaTra.Model
{
    /// <summary>
    /// メニュー(custom_menu)のイメージ情報です。custom_id が 0 のとき基本メニューです。
    /// </summary>
    public class MenuImageIF
    {
        public int custom_id { get; set; }
        public int? customize_type { get; set; }
        public byte[] image_file { get; set; }
    }

    /// <summary>
    /// メニュー設定(custom_menu_setting)のボタンイメージ情報です。
    /// </summary>
    public class MenuSettingImageIF
    {
        public int custom_id { get; set; }
        public int custom_menu_id { get; set; }
        public int? customize_type { get; set; }
        public int? display_number { get; set; }
        public byte[] image_file { get; set; }
    }
}
