/*
 * Holds the state of a paginated, sortable list screen of fixed-format definitions: search
 * criteria, label and paging choices, dropdown lists, report-type checkboxes and the current page
 * of rows as DefTopSelect items. The constructor fills in defaults and hands the sortable column
 * names to the SortableListModel base, so a new instance can be rendered before any search has
 * run. Validate, reached through IValidatableObject, checks only that the registration and update
 * date ranges are not reversed. DefTopSelect pairs each listed row with a checkbox flag, so the
 * view can post back which rows were selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations; 
using Wellarix.BrilaTra.Properties.IRResources; 

namespace ConMasManager.Models
{
    /// <summary>
    /// 定型書式管理一覧画面用のModelクラスです。
    /// </summary>
    [Serializable]
    public class DataOutputDefIndexModel : SortableListModel, IValidatableObject
    {
        /// <summary>
        /// アクション名
        /// </summary>
        public string Act { get; set; }

        /// <summary>
        /// 制限情報
        /// </summary>
        public DataOutputLimitModel LimitInfo { get; set; }

        /// <summary>
        /// ラベルID
        /// </summary>
        public string LabelID { get; set; }
         
        /// <summary>
        /// ラベル情報リスト
        /// </summary>
        public List<Label> Labels { get; set; }

        /// <summary>
        /// サーバ側のページインデックス
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// ページングの表示数
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// ページングリスト
        /// </summary>
        public SelectListEx PageSizeList { get; set; }

        /// <summary>
        /// 定型書式一覧情報
        /// </summary>
        public PaginatedList<DefTopSelect> defTopSelect { get; set; }

        /// <summary>
        /// チェックボックスの値を保持
        /// </summary>
        public string ChkDefTopID { get; set; }

        /// <summary>
        /// 定型書式一覧検索条件
        /// </summary>
        public ReportSearch SearchInfo { get; set; }

        /// <summary>
        /// ラベル下で検索を行うかどうか
        /// </summary>
        public bool IsLabelUnderSearch { get; set; }

        /// <summary>
        /// 公開状態管理 
        /// </summary>
        public string PublicStatus { get; set; }

        /// <summary>
        /// 公開状態管理のドロップダウンに表示するリスト
        /// </summary>
        public SelectListEx PublicStatusList { get; set; }

        /// <summary>
        /// 帳票種類 = チェックボックスの状態管理（帳票）
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "Sheet")]
        public bool ReportTypeSheet { get; set; }

        /// <summary>
        /// 帳票種類 = チェックボックスの状態管理（帳票セット）
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "Set")]
        public bool ReportTypeSet { get; set; }
        /// <summary>
        /// 帳票種類 = チェックボックスの状態管理（帳票ブック）
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "Book")]
        public bool ReportTypeBook { get; set; }

        /// <summary>
        /// チェック状態のドロップダウンリスト
        /// </summary>
        public SelectListEx CheckedStateDropList { get; set; }

        /// <summary>
        /// チェック状態のドロップダウンリストの初期化用の値
        /// </summary>
        public String CheckedStateValue { get; set; }

        /// <summary>
        /// 旧版の検索も行うかどうか
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "IsAllRevision")]
        public bool IsAllRevision { get; set; }

        /// <summary>
        /// ラベル名称
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "serach")]
        public string SearchLabelName { get; set; }

        /// <summary>
        /// ラベル情報リスト
        /// </summary>
        public List<Label> LinkLabels { get; set; }

        /// <summary>
        /// ラベルID
        /// </summary>
        public string ChkLinkLabelID { get; set; }

        /// <summary>
        /// リンク付けされているかどうか
        /// </summary>
        public string LinkLabelStatus { get; set; }

        /// <summary>
        /// 定型名
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_reportName")]
        public string SearchReportName { get; set; }

        /// <summary>
        /// 備考
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_remark")]
        public string SearchRemarks { get; set; }

        /// <summary>
        /// 定型名
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_reportName")]
        public string ReportName { get; set; }

        /// <summary>
        /// 登録者
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_entryUser")]
        public string SearchRegistUser { get; set; }

        /// <summary>
        /// 登録日時(From)
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_entryDate")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchRegistTimeFrom { get; set; }

        /// <summary>
        /// 登録日時(To)
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_entryDate")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchRegistTimeTo { get; set; }

        /// <summary>
        /// 更新者
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_updateUser")]
        public string SearchUpdateUser { get; set; }

        /// <summary>
        /// 更新日時(From)
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_updateDate")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchUpdateTimeFrom { get; set; }

        /// <summary>
        /// 更新日時(To)
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_updateDate")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchUpdateTimeTo { get; set; }

        /// <summary>
        /// CSV出力検索条件（隠し）
        /// </summary>
        public searchData CsvSearch { get; set; }
        /// <summary>
        /// Created in the constructor, so a freshly built model never holds null here; no other
        /// member of this class reads or changes it.
        /// </summary>
        public GroupRoleManager RoleManager { get; set; }

        /// <summary>
        /// 連動テーブル
        /// </summary>
        public SelectListEx CooperationTableList { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DataOutputDefIndexModel()
            : base()
        {
            // Labels starts as an empty list rather than null, so code that enumerates it before
            // any labels are loaded sees zero items instead of failing.
            Labels = new List<Label>();
            // All three report-type checkboxes start checked, so the initial form shows sheets,
            // sets and books all selected until the user clears one.
            ReportTypeSheet = true;
            ReportTypeSet = true;
            ReportTypeBook = true;
            // Starting value of the checked-state dropdown, stored as text because
            // CheckedStateValue is a string; nothing else in this class changes it.
            CheckedStateValue = "-1";

            // Each model instance gets its own GroupRoleManager here.
            RoleManager = new GroupRoleManager();

            // Passes the five column names this list may be sorted by to the base class; they are
            // plain column names without the table prefixes the report list model uses.
            AddSpecificSortableColumns(new string[] {
                "DEF_TOP_ID", 
                "DEF_TOP_NAME",
                "DEF_TOP_ORG",
                "REV_NO",
                "AUTO_GEN"});
            // The default sort column is one of the five names registered just above.
            DefaultSortColumn = "DEF_TOP_ORG";
            // LimitInfo is also created up front, so a view can read it on a new model without a
            // null check.
            LimitInfo = new DataOutputLimitModel();
        }

        /// <summary>
        /// 検証を行います。
        /// </summary>
        /// <param name="validationContext"></param>
        /// <returns></returns>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // Both sides are nullable, so the comparison is lifted: if either date is empty it
            // evaluates to false and no error is raised, which lets the user give only a start or
            // only an end. Only a From later than To, for example From the 10th and To the 1st,
            // produces the error.
            if (SearchRegistTimeFrom > SearchRegistTimeTo)
            {
                // The error is attached to SearchRegistTimeFrom so it shows beside that field;
                // because the method uses yield return, the update-date check below still runs and
                // both errors can come back together.
                yield return new ValidationResult(IRResource.entryDateError, new[] { "SearchRegistTimeFrom" });
            }
            // Same rule for the update-date range, with the same handling of an empty From or To.
            if (SearchUpdateTimeFrom > SearchUpdateTimeTo)
            {
                yield return new ValidationResult(IRResource.updateDateError, new[] { "SearchUpdateTimeFrom" });
            }
        }

    }

    /// <summary>
    /// 定型書式リストクラス
    /// </summary>
    [Serializable]
    public class DefTopSelect
    {
        /// <summary>
        /// 選択判定
        /// </summary>
        public bool SelectTop { get; set; }

        /// <summary>
        /// 定型書式情報
        /// </summary>
        public DefTopWithLabel defTops { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DefTopSelect()
        {
            // The parameterless constructor gives defTops an empty DefTopWithLabel instead of
            // null, so a row built this way can be read without a null check.
            this.defTops = new DefTopWithLabel();
        }

        /// <summary>
        /// 引数付きコンストラクタ
        /// </summary>
        /// <param name="selectTop">選択判定</param>
        /// <param name="defTop">定型書式情報</param>
        public DefTopSelect(bool selectTop, DefTopWithLabel defTop)
        {
            // Stores the flag and the given DefTopWithLabel reference as they are; nothing here
            // substitutes an empty object when null is passed.
            this.SelectTop = selectTop;
            this.defTops = defTop;
        }
    }
}
