/*
 * Paged-list models for the operation-log screens. The base constructor creates an empty page list
 * and an empty search-condition object. It also sets up a PageIndexModel limited to a fixed set of
 * log columns, sorted by LOG_TIME ascending by default. The two derived models reuse that setup,
 * then call SetSpecificSortableColumns again with the columns their own logs have. That call runs
 * only after base() has finished.
 */
using Wellarix.BrilaTra.Common;
using System;
using System.Web;

namespace ConMasManager.Models
{
    [Serializable]
    public class OperationLogModel : SystemModel
    {
        public PaginatedList<OperationLogData> OperationLogList { get; set; }

        public PageIndexModel PageData { get; set; }

        /// <summary>操作ログの検索条件です。</summary>
        public OperationLogData whereData { get; set; }

        public string ScrollXPoint { get; set; }

        public string ScrollYPoint { get; set; }

        public bool IsFreeDrawOnly { get; set; }

        public int LimitOfDownloadCount { get; set; }

        public OperationLogModel()
        {
            OperationLogList = new PaginatedList<OperationLogData>();
            PageData = new PageIndexModel();
            // ソート可能なカラムを指定する
            PageData.SetSpecificSortableColumns(
                  "LOG_TIME"
                , "OPERATION_TYPE"
                , "OPERATION_CONTENT"
                , "APP_TYPE"
                , "DEVICE_TYPE"
                , "USER_ID"
                , "USER_NAME"
                , "TERM_ID"
                , "PHYSICAL_ID"
                , "TERM_NAME"
                , "APP_VERSION"
                , "CLIENT_HOST_NAME"
                , "CLIENT_IP_ADDRESS"
                , "BROWSER_NAME");
            // 未ソート時のデフォルトソート設定
            PageData.DefaultSortColumn = "LOG_TIME";
            // Oldest entries come first by default; LOG_TIME appears in every sortable list in
            // this file, including both derived ones, so the default stays a listed column.
            PageData.DefaultSortDirection = "ASC";

            whereData = new OperationLogData();
        }
    }

    [Serializable]
    public class DefinitionFormOperationLogModel : OperationLogModel
    {
        public DefinitionFormOperationLogModel() : base()
        {
            // Runs after the base constructor's own call; the default sort column and direction
            // set there are left as they are.
            PageData.SetSpecificSortableColumns(
                  "LOG_TIME"
                , "LOG_TYPE"
                , "FORMID"
                , "FORMNAME"
                , "USER_ID");
        }
    }

    [Serializable]
    public class InputReportOperationLogModel : OperationLogModel
    {
        public InputReportOperationLogModel() : base()
        {
            // Adds the two AUTONUMBERING columns that DefinitionFormOperationLogModel does not
            // list.
            PageData.SetSpecificSortableColumns(
                  "LOG_TIME"
                , "LOG_TYPE"
                , "FORMID"
                , "FORMNAME"
                , "USER_ID"
                , "AUTONUMBERINGVALUE"
                , "AUTONUMBERINGMESSAGE");
        }
    }
}
