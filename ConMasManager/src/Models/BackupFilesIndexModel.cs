/*
 * Holds what the backup file list screen shows: the chosen file type, the search text, one page of
 * BackupFile rows with its pagination, and whether the user may delete. FileTypeName turns Type
 * into a localized label for display.
 */
using Wellarix.BrilaTra.Model;
using Wellarix.BrilaTra.Properties.IRResources;
using System;
using System.Collections.Generic;

namespace ConMasManager.Models
{
    /// <summary>
    /// システム設定バックアップリストモデル
    /// </summary>
    [Serializable]
    public class BackupFilesIndexModel : SystemModel
    {
        /// <summary>
        /// ログ・画像区分
        /// </summary>
        public BackupFileType Type { get; set; }

        /// <summary>
        /// 検索文字列
        /// </summary>
        public String SearchText { get; set; }
    
        /// <summary>
        /// バックアップファイルリスト
        /// </summary>
        public IList<BackupFile> Files { get; set; }

        /// <summary>
        /// ページネーション
        /// </summary>
        public Pagination Page { get; set; }

        /// <summary>
        /// 削除権限の有無
        /// </summary>
        public bool HasPermissionToDelete { get; set; }

        /// <summary>
        /// Typeをもとに判別されたファイル区分名
        /// </summary>
        public string FileTypeName
        {
            get
            {
                // Log and Image each map to their own resource string. Any other BackupFileType
                // value falls to the default branch and gets the generic "other" label rather than
                // an exception.
                switch (Type)
                {
                    case BackupFileType.Log:
                        return IRResource.CONMASMANAGER_MODEL_BACKUPFILESINDEXMODEL_FILETYPENAME_LOG;
                    case BackupFileType.Image:
                        return IRResource.CONMASMANAGER_MODEL_BACKUPFILESINDEXMODEL_FILETYPENAME_IMAGE;
                    default:
                        return IRResource.CONMASMANAGER_MODEL_BACKUPFILESINDEXMODEL_FILETYPENAME_OTHER;
                }
            }
        }
    }
}
