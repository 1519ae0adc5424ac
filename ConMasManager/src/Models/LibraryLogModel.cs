/*
 * Holds the state of a library log page: the current mode, the search and paging conditions, the
 * page-size choices, the current page of log rows and a report document. The constructor creates
 * the document, list and condition objects, so a fresh model has none of them null, and it sets
 * the sort rules on the conditions.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace ConMasManager.Models
{
    [Serializable]
    public class LibraryLogModel
    {
        /// <summary>
        /// モード
        /// </summary>
        public LabelList.ReportMode mode { get; set; }

        /// <summary>
        /// 検索条件
        /// </summary>
        public log_library_where WhereData { get; set; }

        /// <summary>
        /// ページサイズ
        /// </summary>
        public SelectListEx PageSizeList { get; set; }

        /// <summary>
        /// ログ情報リスト
        /// </summary>
        public PaginatedList<log_library> logList { get; set; }

        /// <summary>
        /// mst_report_document
        /// </summary>
        public mst_report_document Document { get; set; }

        /// <summary>
        /// Six column names are passed to SetSpecificSortableColumns, and the default sort is
        /// LOG_ID ascending.
        /// </summary>
        public LibraryLogModel()
        {
            this.Document = new mst_report_document(); 
            this.logList = new PaginatedList<log_library>();
            this.WhereData = new log_library_where();
            this.WhereData.SetSpecificSortableColumns("LOG_DATE","LOG_USER","LOG_USER_NAME","DOCUMENT_TOP_ID","LOG_TERM","LOG_TERM_NAME");
            this.WhereData.DefaultSortColumn = "LOG_ID";
            this.WhereData.DefaultSortDirection = "ASC";
        }
    }

    /// <summary>
    /// Adds the requested page index and page size to the log_library search fields, so one object
    /// carries both the filter and the paging request.
    /// </summary>
    [Serializable]
    public class log_library_where : log_library
    {
        public int PageIndex { get; set; }
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "pageSize")]
        public int PageSize { get; set; }
    }


}
