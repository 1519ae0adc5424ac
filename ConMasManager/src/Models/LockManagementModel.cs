using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Model;
using Wellarix.BrilaTra.Properties.IRResources;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace ConMasManager.Models
{
    /// <summary>
    /// Lock Management Model
    /// </summary>
    [System.Serializable]
    public class LockManagementModel : SystemModel
    {
        #region Lock parameters getter / setter

        /// <summary>
        /// Lock Management action
        /// </summary>
        public string LockManagementAction { get; set; }

        /// <summary>
        /// List of report and setting for search
        /// </summary>
        public LockReportData SerachLockReport { get; set; }

        /// <summary>
        /// List of report and setting for page number
        /// </summary>
        public PageIndexModel PageInfo { get; set; }

        /// <summary>
        /// List report and entity to them
        /// </summary>
        public PaginatedList<LockReportData> ListLockReport { get; set; }

        /// <summary>
        /// Public status list for display on UI
        /// </summary>
        public List<SelectListExItem> publicStatusList { get; set; }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public LockManagementModel()
        {
            // Create instance to avoid null error
            this.SerachLockReport = new LockReportData();
            // PageInfo must exist before the sortable columns and defaults are configured on it.
            this.PageInfo = new PageIndexModel();

            // Replaces the default SYS_* columns, so only these lock list columns are accepted for
            // sorting.
            this.PageInfo.SetSpecificSortableColumns(new string[] {
                "LOK.SYS_REGIST_TIME",
                "TOP.{0}_TOP_ID",
                "TOP.{0}_TOP_NAME",
                "LOK.USER_ID",
                "USR.USER_NAME",
                "TRM.TERM_NAME"
            });

            // These fallbacks apply only when an invalid sort value arrives later. An invalid
            // column falls back to the lock registration time, ascending.
            this.PageInfo.DefaultSortColumn = "LOK.SYS_REGIST_TIME";
            this.PageInfo.DefaultSortDirection = "ASC";
        }
    }

    /// <summary>
    /// Lock Report Data
    /// </summary>
    [System.Serializable]
    public class LockReportData
    {
        #region Lock parameters getter / setter

        /// <summary>
        /// Check list flag for select report
        /// </summary>
        public bool IsSelect { get; set; }

        /// <summary>
        /// Definition form type. Example: Definition form cell, Definition form graphic
        /// </summary>
        public string DefRepType { get; set; }

        /// <summary>
        /// User Id lock report
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = @"LockUser")]
        public string LockUser { get; set; }

        /// <summary>
        /// User name lock report
        /// </summary>
        public string LockUserName { get; set; }

        /// <summary>
        /// Terminal Id that lock report
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = @"LockTerm")]
        public string LockTerm { get; set; }

        /// <summary>
        /// Date found report
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = @"LockDate")]
        public DateTime? LockDate { get; set; }

        /// <summary>
        /// Date found report - search from
        /// </summary>
        public DateTime? LockDateFrom { get; set; }

        /// <summary>
        /// Date found report - search to
        /// </summary>
        public DateTime? LockDateTo { get; set; }

        /// <summary>
        /// Report Id
        /// </summary>
        public int ReportId { get; set; }

        /// <summary>
        /// Report name
        /// </summary>
        public string ReportName { get; set; }

        /// <summary>
        /// Report version
        /// </summary>
        public string ReportRevNo { get; set; }

        /// <summary>
        /// Report public status
        /// </summary>
        public string ReportPublicStatus { get; set; }

        /// <summary>
        /// Flag check report is latest report
        /// </summary>
        public bool IsReportCurrent { get; set; }

        #endregion
    }
}
