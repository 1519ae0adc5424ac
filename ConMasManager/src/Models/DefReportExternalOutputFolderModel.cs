/*
 * Holds the state of the external output folder settings screen for one standard report. It
 * carries the chosen base folder, selection type and path, and the listing of the folder being
 * browsed. It also holds the user's role data and the project dropdown. The constructor sets up
 * the collections before binding or the controller fills them.
 */
using Wellarix.BrilaTra.Common.Linkage;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace ConMasManager.Models
{
    /// <summary>
    /// 外部出力フォルダ設定画面モデルです
    /// </summary>
    [Serializable]
    public class DefReportExternalOutputFolderModel : ModelBase
    {
        /// <summary>
        /// 標準レポートID
        /// </summary>
        public int DefTopId { get; set; }

        /// <summary>
        /// 出力フォルダID
        /// </summary>
        [AllowHtml]
        public string BaseFolderId { get; set; }

        /// <summary>
        /// 出力フォルダ選択方式
        /// </summary>
        public ExternalOutputConstants.OutputFolderSelectType FolderSelectType { get; set; }

        /// <summary>
        /// 出力フォルダパス
        /// </summary>
        [AllowHtml]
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
        /// 権限によって、プロジェクト選択コンボボックスの編集可否を設定する
        /// </summary>
        public string RoleUpdate { get; set; }

        /// <summary>
        /// プロジェクト選択プルダウン
        /// </summary>
        public List<SelectListItem> ProjectSelectList { get; set; }

        /// <summary>
        /// プロジェクトID
        /// </summary>
        public string ProjectId { get; set; }

        /// <summary>
        /// FileDataList and ProjectSelectList start empty and RoleManager starts new, so a view can
        /// enumerate them without null checks. The strings stay null, DefTopId stays 0, and
        /// FolderSelectType holds its enum's default value until set.
        /// </summary>
        public DefReportExternalOutputFolderModel()
        {
            this.FileDataList = new List<ExternalOutputFileData>();
            this.RoleManager = new GroupRoleManager();
            this.ProjectSelectList = new List<SelectListItem>();
        }
    }
}
