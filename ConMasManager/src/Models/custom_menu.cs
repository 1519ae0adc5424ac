using System;
using System.Collections.Generic;
using System.Web;
using System.ComponentModel.DataAnnotations;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    /// <summary>
    /// Custom menu settings with their buttons in CustomMenuSettings. The logo is stored as raw
    /// bytes in image_file, and IsLogoImage and IsRole are flags set from outside this class.
    /// </summary>
    [Serializable()]
    /// <summary>
    /// カスタムメニュー情報 
    /// </summary>
    public class custom_menu
    {
        /// <summary>色チェック</summary>
        [Required(ErrorMessageResourceType = typeof(IRResource),ErrorMessageResourceName= "MSG_REQUIRED")]
        [Display(ResourceType = typeof(IRResource), Name = "group_name_path")]
        public bool CheckValue { get; set; }
        /// <summary>
        /// カスタムメニューID
        /// </summary> 
        public int custom_id { get; set; }

        /// <summary>
        /// 表示ナンバー
        /// </summary> 
        public int display_number { get; set; }

        /// <summary>
        /// カスタムメニュー表示方法区分
        /// </summary> 
        public int layout_type { get; set; }

        /// <summary>
        /// カスタメニュー区分
        /// </summary> 
        public int customize_type { get; set; }

        /// <summary>
        /// ロゴ区分
        /// </summary> 
        public int logo_type { get; set; }

        /// <summary>
        /// メニュー名
        /// </summary> 
        public string menu_title { get; set; }

        /// <summary>
        /// フォントサイズ
        /// </summary> 
        public int font_size { get; set; }

        /// <summary>
        /// ボタンフォントサイズ
        /// </summary> 
        public int button_font_size { get; set; }

        /// <summary>
        ///　太字
        /// </summary> 
        public int bold { get; set; }

        /// <summary>
        /// 備考
        /// </summary> 
        public string remark { get; set; }

        /// <summary>
        /// フォントカラー
        /// </summary> 
        public string font_color { get; set; }

        /// <summary>
        /// ロゴ画像 
        /// </summary> 
        public byte[] image_file { get; set; }

        /// <summary>
        /// 登録端末
        /// </summary> 
        public string sys_regist_term { get; set; }

        /// <summary>
        /// 登録者ID
        /// </summary> 
        public string sys_regist_user { get; set; }

        /// <summary>
        /// ボタン件数
        /// </summary> 
        public int ButtonCount { get; set; }

        /// <summary>
        /// 登録日時
        /// </summary> 
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        public DateTime sys_regist_time { get; set; }

        /// <summary>
        /// 更新端末
        /// </summary> 
        public string sys_update_term { get; set; }

        /// <summary>
        /// 更新者ID
        /// </summary> 
        public string sys_update_user { get; set; }

        /// <summary>
        /// 更新日時
        /// </summary> 
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        public DateTime sys_update_time { get; set; }

        /// <summary>
        /// カスタムメニュー
        /// </summary> 
        public List<custom_menu_setting> CustomMenuSettings { get; set; }

        /// <summary>
        /// ロゴ存在判定
        /// </summary> 
        public bool IsLogoImage { get; set; }

        /// <summary>
        /// 言語ロール設定済み判定
        /// </summary> 
        public bool IsRole { get; set; }

        /// <summary>
        /// カスタムメニュー情報 
        /// </summary>
        public custom_menu()
        {
            // SetDefault runs before the list is created. Both steps only assign fields, so their
            // order does not matter here.
            SetDefault();
            // CustomMenuSettings starts empty rather than null, so a new menu can be rendered with
            // no buttons.
            CustomMenuSettings = new List<ConMasManager.Models.custom_menu_setting>();
        }

        /// <summary>
        /// 初期値設定
        /// </summary>
        private void SetDefault()
        {
            // customize_type, logo_type and bold are set explicitly to 0, although that is already
            // the int default.
            customize_type = 0;
            logo_type = 0;
            // font_size defaults to 10. button_font_size is not set here and stays 0.
            font_size = 10;
            bold = 0;
            // font_color is a comma-separated string of three numeric components, and it starts at
            // "0,0,0".
            font_color = "0,0,0";
        }
    }
}
