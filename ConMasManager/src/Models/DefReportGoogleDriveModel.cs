using Wellarix.BrilaTra.Common.Google;
using Wellarix.BrilaTra.Common.Linkage;
using System;
using System.Collections.Generic;
using System.Web;

namespace ConMasManager.Models
{
    /// <summary>
    /// 出力設定(Googleドライブ)画面モデルです
    /// </summary>
    [Serializable]
    public class DefReportGoogleDriveModel : ModelBase
    {
        /// <summary>
        /// 標準レポートID
        /// </summary>
        public int DefTopId { get; set; }

        /// <summary>
        /// 機能の有効/無効
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// 出力に成功したファイルを
        /// 標準文書管理サーバ上から削除
        /// </summary>
        public bool DeleteServerFiles { get; set; }

        /// <summary>
        /// 出力に失敗しても後続の処理を試行する
        /// </summary>
        public bool IsContinueIfError { get; set; }

        /// <summary>
        /// 出力フォルダ
        /// </summary>
        public string BaseFolderId { get; set; }

        /// <summary>
        /// 出力フォルダ選択方式
        /// </summary>
        public ExternalOutputConstants.OutputFolderSelectType FolderSelectType { get; set; }

        /// <summary>
        /// 出力先パス
        /// </summary>
        public string OutputFolderPath { get; set; }

        /// <summary>
        /// 出力フォルダ内ファイルリスト
        /// </summary>
        public List<ExternalOutputFileData> FileDataList { get; set; }

        /// <summary>
        /// 取得モード
        /// </summary>
        public string Mode { get; set; }

        /// <summary>
        /// 現在参照しているフォルダのパス
        /// </summary>
        public string CurrentFolderPath { get; set; }

        /// <summary>
        /// グループロール管理
        /// </summary>
        public GroupRoleManager RoleManager { get; set; }

        /// <summary>
        /// 権限によって、チェックボックスを編集可能にする
        /// </summary>
        public string RoleUpdate { get; set; }

        /// <summary>
        /// Starts the file list and role manager non-null so the folder view can render before a
        /// Google Drive listing is fetched.
        /// </summary>
        public DefReportGoogleDriveModel()
        {
            // Files in the currently browsed Drive folder; stays empty when the folder has none.
            this.FileDataList = new List<ExternalOutputFileData>();
            // A fresh role manager per model keeps role state from leaking between requests.
            this.RoleManager = new GroupRoleManager();
        }
    }
}
