using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Common;
using Newtonsoft.Json;
using System.Web.Mvc;
using System.Web;
using System.Web.WebPages;
namespace ConMasManager.Models
{
    /// <summary>
    /// Model for the menu edit screen.
    /// </summary>
    [Serializable]
    public class CustomMenuModel : ModelBase
    {
        /// <summary>
        /// 仮登録アクションか公開登録アクションか
        /// </summary>
        public string SubActionType { get; set; }
        public string SubActionMethod { get; set; }

        /// <summary>
        /// カスタムメニューモード
        /// </summary>
        public CustomMenuParameter.CustomMenuType MenuMode { get; set; }

        /// <summary>
        /// カスタムID
        /// </summary>
        public int? CustomId { get; set; }

        /// <summary>
        /// カスタムメニューID
        /// </summary>
        public int? CustomMenuId { get; set; }

        /// <summary>
        /// カスタムID１件
        /// </summary>
        public List<custom_menu> CustomMenu { get; set; }

        /// <summary>
        /// カスタムメニュー設定
        /// </summary>
        public custom_menu_setting CustomMenuSetting { get; set; }
        /// <summary>
        /// カスタムメニュー関連クラス
        /// </summary>
        public List<custom_menu> CustomMenus { get; set; }

        /// <summary>
        /// カスタムメニュー関連クラス
        /// </summary>
        public List<custom_menu_setting> CustomMenuSettings { get; set; }

        /// <summary>
        /// ALL指定リスト（空白は付かない）
        /// </summary>
        public List<SelectListExItem> ColorListNoBlank { get; set; }

        /// <summary>
        /// ファイルのエラーのみを表示するためのエラーメッセージ
        /// </summary>
        public string FileErrorMessage { get; set; }

        /// <summary>
        /// エラーメッセージリスト
        /// </summary>
        public List<string> ErrorMessages { get; set; }

        /// <summary>
        /// デフォルトのフォントサイズ
        /// </summary>
        public int DefaultLayoutType6FontSize { get; set; }

        /// <summary>
        /// デフォルトのフォントサイズ
        /// </summary>
        public int DefaultLayoutType12FontSize { get; set; }

        /// <summary>
        /// デフォルトのフォントサイズ
        /// </summary>
        public int DefaultLayoutType20FontSize { get; set; }

        /// <summary>
        /// 釦操作ＩＤエラーメッセージ
        /// </summary>
        public string ErrorMessageButtonOperation { get; set; }

        /// <summary>
        /// コンストラクタ－
        /// </summary>
        public CustomMenuModel()
        {
            // The color list comes from GetColorList(true), and ErrorMessages is created empty, so
            // views and controllers can use both without a null check.
            SelectListData selectListData = new SelectListData();
            ColorListNoBlank = selectListData.GetColorList(true);
            ErrorMessages = new List<string>();
        }


    }

    /// <summary>
    /// 一覧画面用モデル
    /// </summary>
    [Serializable]
    public class CustomMenuIndexModel : ModelBase
    {

        /// <summary>
        /// カスタムメニューモード
        /// </summary>
        public CustomMenuParameter.CustomMenuType MenuMode { get; set; }

        /// <summary>
        /// カスタムメニューID
        /// </summary>
        public int? CustomMenuId { get; set; }
        /// <summary>
        /// カスタムメニュー関連クラス
        /// </summary>
        public List<custom_menu> CustomMenus { get; set; }

        /// <summary>
        /// カスタムメニュー関連クラス
        /// </summary>
        public List<custom_menu_setting> CustomMenuSettings { get; set; }

        /// <summary>
        /// 移行フラグポストデータ格納用（getからpostに移行した場合を判定するための対応）
        /// </summary>
        public string IndexPostString { get; set; }

        /// <summary>
        /// 基本メニューのロールがあるかどうか
        /// </summary>
        public bool IsReferRole { get; set; }

        /// <summary>
        /// 基本メニューの編集権限があるかどうか
        /// </summary>
        public bool IsMentenanceRole { get; set; }

        /// <summary>
        /// ErrorMessages is created empty in the constructor so messages can be added straight
        /// away.
        /// </summary>
        public List<string> ErrorMessages { get; set; }

        /// <summary>
        /// コンストラクタ－
        /// </summary>
        public CustomMenuIndexModel()
        {
            ErrorMessages = new List<string>();
        }
    }

    /// <summary>
    /// 編集画面のタブブロック用モデル
    /// </summary>
    public class CustomMenuInputModel
    {
        /// <summary>
        /// メニューをコピーしたかどうか
        /// </summary>
        public bool isCopyMenu { get; set; }
        /// <summary>
        /// コピーされたメニュー名
        /// </summary>
        public string CopyMenuName { get; set; }
        /// <summary>
        /// メニューデータ
        /// </summary>
        public custom_menu Menu { get; set; }
        /// <summary>
        /// 画面ステータス
        /// </summary>
        public int ConMasStatus { get; set; }
        /// <summary>
        /// ロールエラー状態
        /// </summary>
        public bool IsRoleError { get; set; }
        /// <summary>
        /// ロールエラーメッセージ内
        /// </summary>
        public string ErrorMessage { get; set; }
        /// <summary>
        /// コンストラクタ－
        /// </summary>
        public CustomMenuInputModel()
        {
            // Menu starts as an empty custom_menu, so the tab view can read its fields before any
            // data is loaded. ConMasStatus starts at 0.
            Menu = new custom_menu();
            ConMasStatus = 0;
        }
    }
}
