/*
 * Holds the state of the standard-report list screen. This covers search filters, label tree and
 * label operation fields, paging and sort settings, and the current page of report definitions. It
 * also holds inputs for approval and usage-period edits of one or several definitions. The model
 * extends SortableListModel and implements IValidatableObject, so its date-range checks run during
 * model validation. DefTopWithLabel adds label definitions to def_top and is the element type of
 * the paginated list. Only the constructors set defaults; other values come from binding or
 * callers.
 */
using Wellarix.BrilaTra.API;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace ConMasManager.Models
{
    /// <summary>
    /// Many string properties (Act, ActMode, LabelAct, approveEditStatus and the IsInValid flags)
    /// carry mode or flag text rather than typed values. Their meaning is fixed by the code that
    /// reads them, not here.
    /// </summary>
    [Serializable]
    public class DefReportIndexModel : SortableListModel, IValidatableObject
    {
        /// <summary>
        /// 処理モード
        /// </summary>
        public string Act { get; set; }

        /// <summary>
        /// 処理モード
        /// (その検索やラベル関連等)
        /// </summary>
        public string ActMode { get; set; }

        /// <summary>
        /// ラベルID
        /// </summary>
        public string LabelID { get; set; }

        /// <summary>
        /// ラベル情報
        /// </summary>
        public List<Label> Labels { get; set; }

        /// <summary>
        /// ラベル選択ID
        /// </summary>
        public string LabelSelectID { get; set; }

        /// <summary>
        /// ラベル情報
        /// </summary>
        public mst_label_def mst_label { get; set; }

        /// <summary>
        /// 処理結果
        /// </summary>
        public string IsLabelError { get; set; }

        /// <summary>
        /// ラベル用処理モード
        /// </summary>
        public string LabelAct { get; set; }

        /// <summary>
        /// ラベル追加モード
        /// </summary>
        public string LabelCreateMode { get; set; }

        /// <summary>
        /// ラベル階層文字列
        /// </summary>
        public string LabelParentString { get; set; }

        /// <summary>
        /// PageIndex
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// PageSize
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// ページサイズリスト
        /// </summary>
        public SelectListEx PageSizeList { get; set; }

        /// <summary>
        /// 標準雛型
        /// </summary>
        public PaginatedList<DefTopWithLabel> defTops { get; set; }

        /// <summary>
        /// チェックボックスID
        /// </summary>
        public string ChkDefTopID { get; set; }

        /// <summary>
        /// 公開ステータス
        /// </summary>
        public string PublicStatus { get; set; }

        /// <summary>
        /// 公開ステータスリスト
        /// </summary>
        public SelectListEx PublicStatusList { get; set; }

        /// <summary>
        /// 票
        /// </summary>
        [Display(Name = "Sheet", ResourceType = typeof(IRResource))]
        public bool ReportTypeSheet { get; set; }

        /// <summary>
        /// セット
        /// </summary>
        [Display(Name = "Set", ResourceType = typeof(IRResource))]
        public bool ReportTypeSet { get; set; }

        /// <summary>
        /// ブック
        /// </summary>
        [Display(Name = "Book", ResourceType = typeof(IRResource))]
        public bool ReportTypeBook { get; set; }

        /// <summary>
        /// レポートタイプ
        /// </summary>
        public string WorkReportType { get; set; }

        /// <summary>
        /// 検索フィルター文字列
        /// </summary>
        [Display(Name = "serach", ResourceType = typeof(IRResource))]
        public string SearchLabelName { get; set; }

        /// <summary>
        /// 使用状況で使われるラベル情報
        /// </summary>
        public List<Label> LinkLabels { get; set; }

        /// <summary>
        /// 使用状況で使われるラベル、チェックボックスID
        /// </summary>
        public string ChkLinkLabelID { get; set; }

        /// <summary>
        /// 使用状況で使われるラベル、処理ステータス
        /// </summary>
        public string LinkLabelStatus { get; set; }

        /// <summary>
        /// 検索時に使用するだけの変数を格納した構造データ
        /// </summary>
        public ReportSearch SearchInfo { get; set; }

        /// <summary>
        /// 選択ラベル以下も検索にて使用
        /// </summary>
        public bool IsLabelUnderSearch { get; set; }

        /// <summary>
        /// レポート名
        /// </summary>
        [Display(Name = "DefReportResource_reportName", ResourceType = typeof(IRResource))]
        public string SearchReportName { get; set; }

        /// <summary>
        /// 備考
        /// </summary>
        [Display(Name = "DefReportResource_remark", ResourceType = typeof(IRResource))]
        public string SearchRemarks { get; set; }

        /// <summary>
        /// レポート名
        /// </summary>
        [Display(Name = "DefReportResource_reportName", ResourceType = typeof(IRResource))]
        public string ReportName { get; set; }

        /// <summary>
        /// 登録者
        /// </summary>
        [Display(Name = "DefReportResource_entryUser", ResourceType = typeof(IRResource))]
        public string SearchRegistUser { get; set; }

        /// <summary>
        /// 登録日時（自）
        /// </summary>
        [Display(Name = "DefReportResource_entryDate", ResourceType = typeof(IRResource))]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchRegistTimeFrom { get; set; }

        /// <summary>
        /// 登録日時（至）
        /// </summary>
        [Display(Name = "DefReportResource_entryDate", ResourceType = typeof(IRResource))]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchRegistTimeTo { get; set; }

        /// <summary>
        /// 更新者
        /// </summary>
        [Display(Name = "DefReportResource_updateUser", ResourceType = typeof(IRResource))]
        public string SearchUpdateUser { get; set; }

        /// <summary>
        /// 更新日時（自）
        /// </summary>
        [Display(Name = "DefReportResource_updateDate", ResourceType = typeof(IRResource))]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchUpdateTimeFrom { get; set; }

        /// <summary>
        /// 更新日時（至）
        /// </summary>
        [Display(Name = "DefReportResource_updateDate", ResourceType = typeof(IRResource))]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchUpdateTimeTo { get; set; }

        /// <summary>
        /// SearchSystemKey
        /// </summary>
        public string SearchSystemKey { get; set; }

        /// <summary>
        /// ロックID一覧
        /// </summary>
        public List<string> WrongIdList { get; set; }

        /// <summary>
        /// 表示(区分ラベル)
        /// </summary>
        public searchData CsvSearch { get; set; }

        /// <summary>
        /// Defaults to false through the initializer; nothing in this model sets it true.
        /// </summary>
        public bool HasRepUpdateRole { get; set; } = false;

        /// <summary>
        /// Created in the constructor, so it is non-null unless a caller replaces it.
        /// </summary>
        public GroupRoleManager RoleManager { get; set; }

        /// <summary>
        /// Sets up defaults for a fresh search screen: an empty label list, an empty WrongIdList, a
        /// new role manager and all three report-type filters on. Other lists such as LinkLabels
        /// and defTops stay null until assigned.
        /// </summary>
        public DefReportIndexModel()
        {
            this.Labels = new List<Label>();
            // With all three type flags true, the initial search covers sheet, set and book
            // reports alike.
            this.ReportTypeSheet = true;
            this.ReportTypeSet = true;
            this.ReportTypeBook = true;
            this.WrongIdList = new List<string>();
            // ActMode starts as an empty string rather than null, so string comparisons on it work
            // before any action is chosen.
            this.ActMode = string.Empty;
            RoleManager = new GroupRoleManager();
            // Passes the five column keys to the base class's AddSpecificSortableColumns; sort
            // requests on this list draw on these keys.
            AddSpecificSortableColumns(new[] {
                "DEF_TOP_ID",
                "DEF_TOP_NAME",
                "DEF_TOP_ORG",
                "REV_NO",
                "AUTO_GEN",
            });
        }

        /// <summary>
        /// データに問題はないかをチェックする
        /// </summary>
        /// <param name="validationContext"></param>
        /// <returns></returns>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // Registration dates are compared only when both ends are given. Equal dates pass, but
            // a From one day after To fails. The error names SearchRegistTimeFrom so it appears
            // next to that field.
            if (this.SearchRegistTimeFrom != null && this.SearchRegistTimeTo != null && this.SearchRegistTimeFrom > this.SearchRegistTimeTo)
            {
                yield return new ValidationResult(IRResource.entryDateError, new string[] { "SearchRegistTimeFrom" });
            }

            // The update range is checked the same way and independently. Because Validate is an
            // iterator, both errors come back together when both ranges are reversed.
            if (this.SearchUpdateTimeFrom != null && this.SearchUpdateTimeTo != null && this.SearchUpdateTimeFrom > this.SearchUpdateTimeTo)
            {
                yield return new ValidationResult(IRResource.updateDateError, new string[] { "SearchUpdateTimeFrom" });
            }
        }

        /// <summary>
        /// 承認ステータス更新時の承認コメント
        /// </summary>
        public string approveComment { get; set; }

        /// <summary>
        /// 承認ステータス更新時の標準雛形ID
        /// </summary>
        public string approveTopIds { get; set; }

        /// <summary>
        /// 編集を有効化[ON:OFF]
        /// </summary>
        public string approveEditStatus { get; set; }

        /// <summary>
        /// 「標準帳票定義使用期間」を使用するか
        /// </summary>
        public bool UseDefTerm { get; set; }

        /// <summary>
        /// 標準帳票定義使用期間
        /// 開始日
        /// </summary>
        public string UseStartDateApprove { get; set; }

        /// <summary>
        /// 標準帳票定義使用期間
        /// 終了日
        /// </summary>
        public string UseEndDateApprove { get; set; }

        /// <summary>
        /// 標準帳票定義使用期間
        /// 開始時間
        /// </summary>
        public string UseStartTimeApprove { get; set; }

        /// <summary>
        /// 標準帳票定義使用期間
        /// 終了時間
        /// </summary>
        public string UseEndTimeApprove { get; set; }

        /// <summary>
        /// 「標準帳票定義使用期間」の入力状況
        /// [4桁かつ数値：true、それ以外：false]
        /// </summary>
        public string IsInValidDefTerm { get; set; }

        /// <summary>
        /// 複数標準レポート表示用プロパティ
        /// 標準レポートID（複数可能、カンマ区切り）
        /// </summary>
        public string MultiDefTopIds { get; set; }
        /// <summary>
        /// 複数標準レポート編集用プロパティ
        /// 「標準帳票定義使用期間」の入力状況
        /// [4桁かつ数値：true、それ以外：false]
        /// </summary>
        public string IsInValidMultiDefTop { get; set; }

        /// <summary>
        /// 複数標準レポート編集用プロパティ
        /// 標準帳票定義使用期間
        /// 開始日
        /// </summary>
        public string UseStartDateMultiEdit { get; set; }

        /// <summary>
        /// 複数標準レポート編集用プロパティ
        /// 標準帳票定義使用期間
        /// 終了日
        /// </summary>
        public string UseEndDateMultiEdit { get; set; }

        /// <summary>
        /// 複数標準レポート編集用プロパティ
        /// 標準帳票定義使用期間
        /// 開始時間
        /// </summary>
        public string UseStartTimeMultiEdit { get; set; }

        /// <summary>
        /// 複数標準レポート編集用プロパティ
        /// 標準帳票定義使用期間
        /// 終了時間
        /// </summary>
        public string UseEndTimeMultiEdit { get; set; }

        /// <summary>
        /// 指定した標準レポートのライフタイム情報
        /// </summary>
        public def_top LifeTime { get; set; }
    }

    /// <summary>
    /// A report definition row that also carries its label definitions; the paginated defTops list
    /// of the index model uses this type.
    /// </summary>
    [Serializable]
    public class DefTopWithLabel : def_top
    {
        /// <summary>
        /// Label definitions attached to this definition; an empty list means none.
        /// </summary>
        public List<mst_label_def> labels { get; set; }

        /// <summary>
        /// Starts labels as an empty list so rows without labels can be enumerated without a null
        /// check.
        /// </summary>
        public DefTopWithLabel()
        {
            this.labels = new List<mst_label_def>();
        }
    }
}
