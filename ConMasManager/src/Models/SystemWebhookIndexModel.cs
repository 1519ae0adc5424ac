/*
 * Backs the webhook settings list: one page of WebhookSetting rows plus paging and sort state. The
 * constructor creates both so they start non-null, allows sorting only on the three listed
 * columns, and falls back to webhook_id when no sort is chosen.
 */
using Wellarix.BrilaTra.Common;
using System;

namespace ConMasManager.Models
{
    /// <summary>
    /// システム設定画面モデル
    /// </summary>
    [Serializable]
    public class SystemWebhookIndexModel : SystemModel
    {
        public PaginatedList<WebhookSetting> webhookList { get; set; }

        public PageIndexModel PageData { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SystemWebhookIndexModel()
        {
            webhookList = new PaginatedList<WebhookSetting>();

            PageData = new PageIndexModel();
            PageData.SetSpecificSortableColumns
            (
                new[] {
                    "WEBHOOK_TO",
                    "WEBHOOK_URL",
                    "WEBHOOK_ID"
                }
            );
            PageData.DefaultSortColumn = "webhook_id";
        }
    }
}
