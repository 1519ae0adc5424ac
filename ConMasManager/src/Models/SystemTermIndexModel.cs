/*
 * Holds the terminal registration list screen. It carries a paged terminal list, filters by
 * terminal type, approver and deleted state, and page size choices. Several counter pairs each set
 * a current usage count beside a held license count. The Search* properties hold free filter
 * inputs. The four nullable dates form from/to ranges for the application date and the approval
 * date. ConMasAction and TermCheckIdList are plain strings set by the form. No constructor is
 * declared, so every reference starts null and every number starts at 0.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;
using Wellarix.BrilaTra.Common;

namespace ConMasManager.Models
{
    /// <summary>
    /// 端末登録の入力チェックに使用します
    /// </summary>
    /// <remarks>
    /// [This swiching view][Terminal registration]
    /// </remarks>
    [Serializable]
    public class SystemTermIndexModel : SystemModel
    {

        public PaginatedList<mst_terminal> mst_terminals { get; set; }
        public string term_type { get; set; }
        /// <summary>
        /// approver is a string filter value here, while SystemTermEditModel keeps approver as a
        /// bool.
        /// </summary>
        public string approver { get; set; }  //仕様変更(追加2013/09)
        public bool deleted { get; set; }
        public SelectListEx termTypeList { get; set; }  //[This swiching view]
        public SelectListEx approverList { get; set; }  //<仕様変更(追加2013/09)>
        /// <summary>
        /// pageIndex and pageSize have no defaults here and start at 0.
        /// </summary>
        public Int32 pageIndex { get; set; }
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "SystemResource_recordCount")]
        public Int32 pageSize { get; set; }
        public SelectListEx pageSizeList { get; set; }

        /// <summary>
        /// Each feature has two numbers: the count in use and the licensed count. The model only
        /// carries them; it does not compare them.
        /// </summary>
        public int ipadCount { get; set; }
        public int ipadLicenseCount { get; set; }

        public int designerCount { get; set; }
        public int designerLicenseCount { get; set; }

        public int LicenceType { get; set; } //:1 SPlite用,:空白 Tablet用

        /// <summary>
        /// 現時点の使用数
        /// </summary>
        public int irepoScanCount { get; set; }

        /// <summary>
        /// PC再起動後が反映される保有数
        /// </summary>
        public int irepoScanLicenseCount { get; set; }

        /// <summary>
        /// [仕様変更(2024/09/5)自動帳票] 使用有無
        /// </summary> 
        public bool EdgeOCREnable { get; set; }

        /// <summary>
        /// [仕様変更(2024/09/5)自動帳票] 現時点の使用数
        /// </summary> 
        public int EdgeOCRTerminalUseCount { get; set; }

        /// <summary>
        /// [仕様変更(2024/09/5)自動帳票] 保有数
        /// </summary> 
        public int EdgeOCRLicenseCount { get; set; }

        /// <summary>
        /// This is nullable so that an empty id box binds to null, instead of raising the
        /// required-value error that model binding gives a plain int.
        /// </summary>
        public int? SearchTermId { get; set; }
        public string SearchPhysicalId { get; set; }
        public string SearchTermName { get; set; }
        public string SearchTermRemarks { get; set; }
        public string SearchAppricantName { get; set; }
        /// <summary>
        /// ApplyFormatInEditMode makes edit fields show the same yyyy/MM/dd text as display mode,
        /// and ConvertEmptyStringToNull turns an empty box into null.
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd}", ApplyFormatInEditMode = true, ConvertEmptyStringToNull = true)]
        public DateTime? SearchAppricantDateFrom { get; set; }
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd}", ApplyFormatInEditMode = true, ConvertEmptyStringToNull = true)]
        public DateTime? SearchAppricantDateTo { get; set; }
        public string SearchAppricantComment { get; set; }
        public string SearchApproverName { get; set; }
        /// <summary>
        /// Same format rules as the application date range, here for the approval date range.
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd}", ApplyFormatInEditMode = true, ConvertEmptyStringToNull = true)]
        public DateTime? SearchApproverDateFrom { get; set; }
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd}", ApplyFormatInEditMode = true, ConvertEmptyStringToNull = true)]
        public DateTime? SearchApproverDateTo { get; set; }

        public string ConMasAction { get; set; }
        public string TermCheckIdList { get; set; }

        /// <summary>
        /// The SearchUse* filters are strings, unlike the bool enable flags, so each can hold more
        /// than two values.
        /// </summary>
        public string SearchUseBiometrics { get; set; }
        /// <summary>
        /// スキャンディット⾃動帳票活用設定
        /// </summary>
        public bool ScanditEnable { get; set; }
        public string SearchUseScandit { get; set; }
        public bool IsFreeDrawOnly { get; set; }
        /// <summary>
        /// [仕様変更(2024/09/5)自動帳票]
        /// </summary>
        public string SearchUseEdgeOCR { get; set; }
    }
}
