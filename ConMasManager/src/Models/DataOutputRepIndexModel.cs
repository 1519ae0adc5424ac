/*
 * Carries the state of a paginated, sortable list screen of report records: search filters, label
 * selection with a saved page index and query for the label view, paging, status dropdowns and the
 * current page of rows as RepTopSelect items. The constructor sets defaults and gives the
 * SortableListModel base eleven sortable column names prefixed with A. or DEF., so the list can be
 * ordered by report columns or by columns of the related definition. Validate, run through
 * IValidatableObject, rejects a registration or update date range whose start lies after its end.
 * RepTopSelect couples each row with the checkbox flag the view posts back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    /// <summary>
    /// 帳票管理一覧画面用のModelクラスです。
    /// </summary>
    [Serializable]
    public class DataOutputRepIndexModel : SortableListModel, IValidatableObject
    {
        /// <summary>
        /// アクション名
        /// </summary>
        public string Act { get; set; }

        /// <summary>
        /// ラベル名称ビュー差込み前情報
        /// </summary>
        public int LabelPageIndexBackup { get; set; }

        /// <summary>
        /// ラベル名称ビュー差込み前検索条件
        /// </summary>
        public string SearchNameLabelViewBackup { get; set; }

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
        [Display(ResourceType = typeof(IRResource), Name = "pageSize")]
        public int PageSize { get; set; }

        /// <summary>
        /// ページングリスト
        /// </summary>
        public SelectListEx PageSizeList { get; set; }

        /// <summary>
        /// 定型帳票一覧情報
        /// </summary>
        public PaginatedList<RepTopSelect> repTop { get; set; }

        /// <summary>
        /// チェックボックスの値を保持
        /// </summary>
        public string ChkRepTopID { get; set; }

        /// <summary>
        /// 新規申請の表示遷移時間
        /// </summary>
        public int NewDisplayTime { get; set; }

        /// <summary>
        /// 新規申請のインターバル
        /// </summary>
        public int NewInterval { get; set; }

        /// <summary>
        /// 申請一覧表示フラグ
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "approverList")]
        public bool Approver { get; set; } 

        /// <summary>
        /// サーバ側の作成中のみのチェックボックスの値
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "appricantList")]
        public bool Appricant { get; set; }

        /// <summary>
        /// 編集権限管理
        /// </summary>
        public string EditReferStatus { get; set; }

        /// <summary>
        /// 編集権限管理のドロップダウンに表示するリスト 
        /// </summary>
        public SelectListEx EditReferStatusList { get; set; }

        /// <summary>
        /// 公開状態管理 
        /// </summary>
        public string PublicStatus { get; set; }

        /// <summary>
        /// 公開状態管理のドロップダウンに表示するリスト
        /// </summary>
        public SelectListEx PublicStatusList { get; set; }

        /// <summary>
        /// 申請状態管理
        /// </summary>
        public string ApprovalStatus { get; set; }

        /// <summary>
        /// 申請状態管理のドロップダウンに表示するリスト
        /// </summary>
        public SelectListEx ApprovalStatusList { get; set; }

        /// <summary>
        /// 帳票種類 = チェックボックスの状態管理（帳票）
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "reportTypeSheet")]
        public bool ReportTypeSheet { get; set; }

        /// <summary>
        /// 帳票種類 = チェックボックスの状態管理（帳票セット）
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "reportTypeSet")]
        public bool ReportTypeSet { get; set; }

        /// <summary>
        /// 帳票種類 = チェックボックスの状態管理（帳票ブック）
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "reportTypeBook")]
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
        /// 定型一覧検索条件
        /// </summary>
        public ReportSearch SearchInfo { get; set; }

        /// <summary>
        /// ラベル下で検索を行うかどうか
        /// </summary>
        public bool IsLabelUnderSearch { get; set; }

        /// <summary>
        /// 定型名
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "SearchReportName")]
        public string SearchReportName { get; set; }

        /// <summary>
        /// 備考
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "SearchRemarks")]
        public string SearchRemarks { get; set; }

        /// <summary>
        /// 定型名
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "SearchReportName")]
        public string ReportName { get; set; }

        /// <summary>
        /// 抽出値
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "SearchInputValue")]
        public string SearchInputValue { get; set; }

        /// <summary>
        /// 登録者
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "SearchRegistUser")]
        public string SearchRegistUser { get; set; }

        /// <summary>
        /// 登録日時(From)
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "SearchRegistTimeFrom")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchRegistTimeFrom { get; set; }

        /// <summary>
        /// 登録日時(To)
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "SearchRegistTimeFrom")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchRegistTimeTo { get; set; }

        /// <summary>
        /// 更新者
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "SearchUpdateUser")]
        public string SearchUpdateUser { get; set; }

        /// <summary>
        /// 更新日時(From)
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "SearchUpdateTimeFrom")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchUpdateTimeFrom { get; set; }

        /// <summary>
        /// 更新日時(To)
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "SearchUpdateTimeFrom")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchUpdateTimeTo { get; set; }

        /// <summary>
        /// 全出力権限で検索を行うかどうか
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "IsAllOutput")]
        public bool IsAllOutput { get; set; }

        /// <summary>
        /// Set in the constructor, so a new model never has a null RoleManager; no other member of
        /// this class reads it.
        /// </summary>
        public GroupRoleManager RoleManager { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DataOutputRepIndexModel() : base()
        {
            // Labels starts empty rather than null, so enumerating it before labels are loaded
            // yields zero items.
            Labels = new List<Label>();
            // Every report-type checkbox starts checked, so the initial form has sheets, sets and
            // books all selected.
            ReportTypeSheet = true;
            ReportTypeSet = true;
            ReportTypeBook = true;
            // Starting value of the checked-state dropdown; the definition list model uses the
            // same starting value.
            CheckedStateValue = "-1";
            RoleManager = new GroupRoleManager();
            // The saved label-view page index starts at 1 rather than the int default of 0, while
            // SearchNameLabelViewBackup is left null.
            LabelPageIndexBackup = 1;
            // Hands the base class eleven sortable column names, each carrying an A. or DEF.
            // prefix; this model calls SetSpecificSortableColumns where the definition list model
            // calls AddSpecificSortableColumns.
            SetSpecificSortableColumns(new string[] {
                "A.REP_TOP_ID", 
                "A.REP_TOP_NAME",
                "A.REP_TOP_ORG",
                "A.REV_NO",
                "A.EDIT_REFER_STATUS",
                "A.SYS_REGIST_TIME",
                "A.SYS_REGIST_USER",
                "A.SYS_UPDATE_TIME",
                "A.SYS_UPDATE_USER",
                "DEF.DEF_TOP_ID",
                "DEF.DEF_TOP_ORG"});
            DefaultSortColumn = "REP_TOP_ORG";
            // LimitInfo is created here too, so a view can read it on a new model without a null
            // check.
            LimitInfo = new DataOutputLimitModel();
        }

        /// <summary>
        /// 検証を行います。
        /// </summary>
        /// <param name="validationContext"></param>
        /// <returns></returns>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // With nullable dates the comparison is lifted: an empty From or To makes it false, so
            // open-ended ranges pass and only a start after the end, for example From the 20th and
            // To the 5th, is rejected.
            if (SearchRegistTimeFrom > SearchRegistTimeTo)
            {
                // Unlike the definition list model, the message here is a fixed Japanese string
                // rather than an IRResource entry; it is keyed to SearchRegistTimeFrom so it
                // appears beside that field.
                yield return new ValidationResult("登録日の検索範囲が逆転しています。", new[] { "SearchRegistTimeFrom" });
            }
            // yield return lets this second check run even after the first error was produced, so
            // both reversed ranges are reported in one pass.
            if (SearchUpdateTimeFrom > SearchUpdateTimeTo)
            {
                yield return new ValidationResult("更新日の検索範囲が逆転しています。", new[] { "SearchUpdateTimeFrom" });
            }
        }

    }

    /// <summary>
    /// 定型帳票リストクラス
    /// </summary>
    [Serializable]
    public class RepTopSelect
    {
        /// <summary>
        /// 選択判定
        /// </summary>
        public bool SelectTop { get; set; }

        /// <summary>
        /// 定型帳票情報
        /// </summary>
        public RepTopWithLabel RepTopData { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RepTopSelect()
        {
            // Gives RepTopData an empty RepTopWithLabel, so a row created without arguments never
            // holds null.
            this.RepTopData = new RepTopWithLabel();
        }

        /// <summary>
        /// 引数付きコンストラクタ
        /// </summary>
        /// <param name="selectTop">選択判定</param>
        /// <param name="repTop">定型帳票情報</param>
        public RepTopSelect(bool selectTop, RepTopWithLabel repTop)
        {
            // Keeps the passed flag and RepTopWithLabel reference unchanged; a null repTop stays
            // null.
            this.SelectTop = selectTop;
            this.RepTopData = repTop;
        }
    }
}
