/*
 * Backs the webhook send log screen: one page of WebhookSendLog rows, paging and sort state,
 * search conditions, scroll offsets kept as strings, the id of a log picked for resending, and a
 * cap on how many rows a download may hold.
 */
using Wellarix.BrilaTra.Common;
using System;

namespace ConMasManager.Models
{
    /// <summary>
    /// システム設定画面モデル
    /// </summary>
    [Serializable]
    public class SystemWebhookSendLogModel : SystemModel
    {
        public PaginatedList<WebhookSendLog> SendLogList { get; set; }

        public PageIndexModel PageData { get; set; }

        public SearchData WhereData { get; set; }
        public string ScrollXPoint { get; set; }

        public string ScrollYPoint { get; set; }

        /// <summary>
        /// Webhook送信ログ(再送用)ID
        /// </summary>
        public string resendLogId { get; set; }
        /// <summary>ダウンロードの最大件数</summary>
        public int LimitOfDownloadCount { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SystemWebhookSendLogModel()
        {
            SendLogList = new PaginatedList<WebhookSendLog>();

            PageData = new PageIndexModel();
            // Sorting is limited to these six columns; when none is chosen the list is ordered by
            // INFORM_TIME.
            PageData.SetSpecificSortableColumns(new[] { "INFORM_TIME", "STATUS", "NOTIFICATION_TYPE", "WEBHOOK_ID", "PARAMCONTENT", "ERROR_MESSAGE" });
            PageData.DefaultSortColumn = "INFORM_TIME";

            WhereData = new SearchData();
        }
    }
}
