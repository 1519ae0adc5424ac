/*
 * Backs the user account operation log screen: one page of log rows, paging and sort state, a
 * UserAccountOperationLogData reused as the search filter, scroll offsets, and a download row
 * limit. The constructor creates the list, the page state and the filter, so each starts non-null.
 */
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;
using System;

namespace ConMasManager.Models
{
    /// <summary>
    /// ユーザーアカウント操作ログ画面モデル
    /// </summary>
    [Serializable]
    public class UserAccountOperationLogModel : SystemModel
    {
        public PaginatedList<UserAccountOperationLogData> OperationLogList { get; set; }

        public PageIndexModel PageData { get; set; }

        public UserAccountOperationLogData whereData { get; set; }

        /// <summary>スクロールX座標</summary>
        public string ScrollXPoint { get; set; }
        /// <summary>スクロールY座標</summary>
        public string ScrollYPoint { get; set; }
        /// <summary>ダウンロードの最大件数</summary>
        public int LimitOfDownloadCount { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UserAccountOperationLogModel()
        {
            OperationLogList = new PaginatedList<UserAccountOperationLogData>();

            PageData = new PageIndexModel();
            // Sorting is limited to these eleven columns. By default the list is ordered by
            // LOG_TIME ascending, oldest entry first.
            PageData.SetSpecificSortableColumns(new[] { "LOG_TIME", "OPERATION_TYPE", "OPERATION_CONTENT", "USER_ID", "USER_NAME", "TERM_ID", "PHYSICAL_ID",
                "TERM_NAME", "CLIENT_IP_ADDRESS", "APP_TYPE", "UPDATE_USER_ID" });
            PageData.DefaultSortColumn = "LOG_TIME";
            PageData.DefaultSortDirection = "ASC";

            whereData = new UserAccountOperationLogData();
        }
    }
}
