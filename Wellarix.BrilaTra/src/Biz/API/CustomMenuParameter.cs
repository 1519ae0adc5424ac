using System;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// カスタムメニュー更新の共通パラメータ(更新者・日時・端末)
    /// </summary>
    public class CustomMenuParameter
    {
        /// <summary>
        /// 管理画面の編集対象(メニュー、メニューのボタン一覧、ボタン1件)
        /// </summary>
        public enum CustomMenuType
        {
            Menu,
            Button,
            ButtonDetail,
        }

        /// <summary>更新ユーザーID</summary>
        public string UserId { get; set; }

        /// <summary>更新日時</summary>
        public DateTime Now { get; set; }

        /// <summary>更新端末</summary>
        public string Term { get; set; }
    }
}
