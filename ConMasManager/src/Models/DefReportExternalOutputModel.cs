using System;
using System.Web;

namespace ConMasManager.Models
{
    /// <summary>
    /// 外部出力連携設定画面モデルです
    /// </summary>
    [Serializable]
    public class DefReportExternalOutputModel : ModelBase
    {
        /// <summary>
        /// 標準レポートID
        /// </summary>
        public int DefTopId { get; set; }

        /// <summary>
        /// Googleドライブ出力行う
        /// </summary>
        public bool IsEnabledGoogleDrive { get; set; }

        /// <summary>
        /// Boxへ出力を行う
        /// </summary>
        public bool IsEnabledBox { get; set; }

        /// <summary>
        /// ACC/BIM360へ出力を行う
        /// </summary>
        public bool IsEnabledBim360 { get; set; }

        /// <summary>
        /// ConMasドキュメントへ出力を行う
        /// </summary>
        public bool IsEnabledIWpro { get; set; }

        /// <summary>
        /// 出力先が正常に処理された場合、ConMas設置サーバ上のファイルを削除する
        /// </summary>
        public bool DeleteServerFiles { get; set; }

        /// <summary>
        /// 出力先にエラーが発生しても、次の出力先に出力を継続する
        /// </summary>
        public bool IsContinueIfError { get; set; }

        /// <summary>
        /// 取得モード
        /// </summary>
        public string Mode { get; set; }

        /// <summary>
        /// グループロール管理
        /// </summary>
        public GroupRoleManager RoleManager { get; set; }

        /// <summary>
        /// 権限によって、チェックボックスを編集可能にする
        /// </summary>
        public string RoleUpdate { get; set; }

        /// <summary>
        /// RoleManager starts non-null so role checks in the view work even when nothing else has
        /// been set.
        /// </summary>
        public DefReportExternalOutputModel()
        {
            // Every new model gets its own role manager instead of sharing one.
            this.RoleManager = new GroupRoleManager();
        }
    }
}
