/*
 * Defines the shared model for external upload log listings: the posted Act value, the RepTopId
 * whose uploads are listed, a paginated list of LogExternalUpload rows, and paging data. No
 * constructor is declared, so LogUploadList and PageData start null. The two derived classes add
 * nothing and differ from the base only by type.
 */
using System;
using System.Web;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.API.Data;

namespace ConMasManager.Models
{
    [Serializable]
    public class LogExternalOutputModel
    {
        /// <summary>
        /// POSTで送信された値
        /// </summary>
        public string Act { get; set; }
        /// <summary>
        /// 作業指示書作成ID
        /// </summary>
        public int RepTopId { get; set; }

        /// <summary>
        /// ログGoogleDriveアップロード一覧
        /// </summary>
        public PaginatedList<LogExternalUpload> LogUploadList { get; set; }

        /// <summary>
        /// ページングデータ
        /// </summary>
        public PageIndexModel PageData { get; set; }
    }
    [Serializable]
    public class LogGoogleDriveUploadModel : LogExternalOutputModel
    {
        //継承のみ
    }
    [Serializable]
    public class LogBoxUploadModel : LogExternalOutputModel
    {
        //継承のみ
    }
}
