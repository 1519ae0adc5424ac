/*
 * View models and small data holders for the binder master screens: the definition editor, the
 * searchable binder list and the binder or label creation screen. Each screen model implements
 * IValidatableObject, so its Validate method adds cross-field errors on top of the attribute
 * checks. The edit model also answers per-cluster questions for the view from its DefClusters and
 * DailyReportCluster. The create model fills its defaults in the constructor through Initialize:
 * current year and month, weekday choices, five week rows and one exclude condition per
 * ExcludeType value. Its checks then branch on CreateType and BinderType.
 */
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.ComponentModel.DataAnnotations;
using Wellarix.BrilaTra.API.Data;

namespace ConMasManager.Models
{
    /// <summary>
    /// バインダーマスタ編集画面モデル
    /// </summary>
    [Serializable]
    public class BinderMasterEditModel : ModelBase, IValidatableObject
    {
        public string Act { get; set; }                                 //! 処理区分（編集／複製／新規)
        public int BinderDefId { get; set; }                            //! バインダー定義ID
        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Display(ResourceType = typeof(IRResource), Name = "BinderMasterName")]
        public string BinderName { get; set; }                          //! バインダー名
        public int BinderType { get; set; }                             //! バインダー種別
        public int EditStatusType { get; set; }                         //! 0:編集中、1:編集完了
        /// <summary>
        /// Validate counts only entries with def_top_id &gt; 0 as selected, so rows with id 0 or
        /// below act as empty dropdown slots.
        /// </summary>
        public List<def_top> SrcDefTops { get; set; }                   //! 定義の種類（集計元）
        public List<def_top> DestDefTops { get; set; }                  //! 定義の種類（集計先）
        public List<def_sheet> DefSheets { get; set; }                  //! 帳票定義
        public List<def_cluster> DefClusters { get; set; }              //! クラスター定義
        public List<DefColumn> DefColumns { get; set; }                 //! 読み取りおよび書き出し先の項目リスト
        public List<BinderDefMapping> BinderMapping { get; set; }       //! バインダー帳票マッピング情報
        public bool HasBinderMapping { get; set; }                      //! バインダー帳票マッピング情報存在しているかどうか
        public WorkReportClusterInfo DailyReportCluster { get; set; }   //! 日報クラスター情報
        /// <summary>
        /// Every list gets an empty instance here, but DailyReportCluster stays null until it is
        /// assigned, and IsDailyReportCluster needs it set.
        /// </summary>
        public BinderMasterEditModel() : base()
        {
            this.SrcDefTops = new List<def_top>();
            this.DestDefTops = new List<def_top>();
            this.DefSheets = new List<def_sheet>();
            this.DefClusters = new List<def_cluster>();
            this.DefColumns = new List<DefColumn>();
            this.BinderMapping = new List<BinderDefMapping>();
        }
        /// <summary>読み取り定義リスト取得（DropDownのようなHTML生成時に利用）</summary>
        public List<SelectListItem> GetSrcDefList()
        {
            List<SelectListItem> items = new List<SelectListItem>();
            // Value is the item's position after sorting by def_top_id, not the id itself, and
            // unselected rows with id 0 are included. For example, ids 7 and 3 give Value "0" for
            // id 3 and Value "1" for id 7.
            foreach (var srcDefId in SrcDefTops.OrderBy(def => def.def_top_id).Select((defTop, index) => new { defTop, index }))
            {
                items.Add(new SelectListItem
                {
                    Value = srcDefId.index.ToString(),
                    Text = srcDefId.defTop.def_top_name
                });
            }
            return items;
        }
        /// <summary>マッピングを除外するクラスター種別かどうか判定</summary>
        public bool IsMappingExcludeClusterType(string clusterType)
        {
            // Returns true only when clusterType is one of the entries in
            // BinderConstants.MAPPING_EXCLUDE_CLUSTER_TYPE.
            return BinderConstants.MAPPING_EXCLUDE_CLUSTER_TYPE.Contains(clusterType);
        }
        /// <summary>連番自動付与対象クラスター判定</summary>
        public bool IsAutoNumberingCluster(int defSheetId, int clusterId)
        {
            // Finds the first cluster matching both sheet id and cluster id. When none matches,
            // the null-conditional access gives null and the method returns false.
            string inputParams = DefClusters.FirstOrDefault(c => c.def_sheet_id == defSheetId && c.cluster_id == clusterId)?.input_parameter;
            if (!string.IsNullOrEmpty(inputParams))
            {
                InputParametersDictionary dic = new InputParametersDictionary(inputParams);
                // The AutoNumber parameter must be exactly "1" to count. Any other value, such as
                // "0", yields false.
                return dic.ValueOf("AutoNumber") == "1";
            }
            return false;
        }
        /// <summary>日報クラスター判定</summary>
        public bool IsDailyReportCluster(int sheetNo, int clusterId)
        {
            // Takes a sheet number, unlike IsAutoNumberingCluster, which takes a def_sheet_id, and
            // compares it with the stored daily report cluster position.
            return sheetNo == DailyReportCluster.SheetNo && clusterId == DailyReportCluster.ClusterId;
        }
        /// <summary>
        /// バリデーション
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // 選択必須チェック。バインダー種別と関係なく必須。
            if (this.SrcDefTops.Where(def => def.def_top_id > 0).Count() == 0)
            {
                // The three source checks form one else-if chain, so at most one source-count
                // error is returned. Weekly with selected ids 5 and 8 counts 2, which exceeds 1
                // and gives the limit message. Binder types other than Sights and Weekly get no
                // upper limit here.
                yield return new ValidationResult(String.Format(IRResource.MSG_REQUIRED_SELECT, IRResource.SrcDefinition));
            }
            // 読み取り定義の選択可能な個数のチェック
            else if (this.BinderType == (int)CreateBinderType.BinderType_Sights && this.SrcDefTops.Where(def => def.def_top_id > 0).Count() > BinderConstants.SRC_DEF_LIMIT)
            {
                yield return new ValidationResult(String.Format(IRResource.MessageSelectLimit, IRResource.SrcDefinition, BinderConstants.SRC_DEF_LIMIT));
            }
            else if (this.BinderType == (int)CreateBinderType.BinderType_Weekly && this.SrcDefTops.Where(def => def.def_top_id > 0).Count() > 1)
            {
                yield return new ValidationResult(String.Format(IRResource.MessageSelectLimit, IRResource.SrcDefinition, 1));
            }
            // 選択必須チェック。バインダー種別と関係なく必須。
            if (this.DestDefTops.Where(def => def.def_top_id > 0).Count() == 0)
            {
                // Together with the next branch, this requires exactly one destination with a
                // positive id.
                yield return new ValidationResult(String.Format(IRResource.MSG_REQUIRED_SELECT, IRResource.DestDefinition));
            }
            // 書き出し定義の選択可能な個数のチェック
            else if (this.DestDefTops.Where(def => def.def_top_id > 0).Count() > 1)
            {
                yield return new ValidationResult(String.Format(IRResource.MessageSelectLimit, IRResource.DestDefinition, 1));
            }
            //定義の拡張アプリ選択の重複チェック
            foreach (var duplicate in this.SrcDefTops.Where(def => def.def_top_id > 0).GroupBy(def => new { def.def_top_id }).Where(def => def.Count() > 1))
            {
                yield return new ValidationResult(String.Format(IRResource.MessageDuplicateFor, IRResource.SrcDefinition) + " ID:" + duplicate.Key);
            }
            //読み取り定義と書き出し定義の同じ選択チェック
            foreach (var srcDefTop in this.SrcDefTops.Where(def => def.def_top_id > 0))
            {
                if (this.DestDefTops.Any(def => def.def_top_id == srcDefTop.def_top_id))
                {
                    yield return new ValidationResult(String.Format(IRResource.MessageNotSelectSameDef, IRResource.SrcDefinition, IRResource.DestDefinition) + " ID:" + srcDefTop.def_top_id);
                }
            }
        }
    }

    /// <summary>
    /// バインダー帳票マッピング情報クラス
    /// </summary>
    [Serializable]
    public class BinderDefMapping
    {
        public int BinderDefId { get; set; }                       //! バインダー定義ID
        /// <summary>
        /// 読み取り定義組織ID
        /// </summary>
        public int SrcDefTopOrg { get; set; }
        /// <summary>
        /// 読み取り定義帳票番号
        /// </summary>
        public int SrcDefSheetNo { get; set; }
        /// <summary>
        /// 読み取り定義クラスターID
        /// </summary>
        public int SrcDefClusterId { get; set; }
        /// <summary>
        /// 書き出し先定義組織ID
        /// </summary>
        public int DestDefTopOrg { get; set; }
        /// <summary>
        /// 書き出し先定義帳票番号
        /// </summary>
        public int DestDefSheetNo { get; set; }
        /// <summary>
        /// 書き出し先定義クラスターID
        /// </summary>
        public int DestDefClusterId { get; set; }
        /// <summary>
        /// 出力先テーブル番号
        /// </summary>
        public int DestTableNo { get; set; }
        /// <summary>
        /// 出力先カラムキー
        /// </summary>
        public string DestColumnKey { get; set; }
        /// <summary>
        /// 読み取り専用フラグ
        /// </summary>
        public int ReadOnly { get; set; }

        /// <summary>
        /// Parameterless constructor keeps every field at its default, 0 or null, so callers fill
        /// the mapping after construction.
        /// </summary>
        public BinderDefMapping()
        {
        }
    }

    /// <summary>
    /// 読み取りおよび書き出し先の項目クラス
    /// </summary>
    [Serializable]
    public class DefColumn
    {
        /// <summary>
        /// テーブル番号
        /// </summary>
        public int TableNo { get; set; }
        /// <summary>
        /// テーブル名称
        /// </summary>
        public string TableName { get; set; }
        /// <summary>
        /// カラム番号（インデックス）
        /// </summary>
        public int ColumnNo { get; set; }
        /// <summary>
        /// カラムキー
        /// </summary>
        public string ColumnKey { get; set; }
        /// <summary>
        /// カラム名称
        /// </summary>
        public string ColumnName { get; set; }
        /// <summary>
        /// 帳票番号
        /// </summary>
        public int SheetNo { get; set; }
        /// <summary>
        /// クラスター情報
        /// </summary>
        public def_cluster Cluster { get; set; }

        /// <summary>
        /// Cluster stays null unless a caller assigns it.
        /// </summary>
        public DefColumn()
        {
        }
    }

    /// <summary>
    /// バインダー定義一覧モデル
    /// </summary>
    [Serializable]
    public class BinderMasterIndexModel : SortableListModel, IValidatableObject
    {
        public string Act { get; set; }                                 //! 処理区分（[新規]／[編集]／[バインダーの作成]）
        public int TargetBinderMasterId { get; set; }                   //! バインダーマスタID
        public int PageIndex { get; set; }                              //! ページインデックス
        public int PageSize { get; set; }                               //! ページサイズ
        public SelectListEx PageSizeList { get; set; }                  //! ドロップダウンリスト
        public PaginatedList<BinderDef> BinderMasterList { get; set; }  //! バインダーマスタ一覧
        public string SearchBinderMasterId { get; set; }                //! 検索条件：バインダーマスタID
        public string SearchBinderMasterName { get; set; }              //! 検索条件：バインダーマスタ名
        public string SearchBinderType { get; set; }                    //! 検索条件：バインダー種類
        public SelectListEx SearchBinderTypeList { get; set; }          //! ドロップダウンリスト
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_entryUser")]
        public string SearchRegistUser { get; set; }                    //! 検索条件：登録ユーザー
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_entryDate")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchRegistTimeFrom { get; set; }             //! 検索条件：登録日時from
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_entryDate")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchRegistTimeTo { get; set; }               //! 検索条件：登録日時to
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_updateUser")]
        public string SearchUpdateUser { get; set; }                    //! 検索条件：更新ユーザー
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_updateDate")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchUpdateTimeFrom { get; set; }             //! 検索条件：更新日時from
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_updateDate")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchUpdateTimeTo { get; set; }               //! 検索条件：更新日時to
        /// <summary>
        /// Created in the constructor, so the list view can use it before any assignment.
        /// </summary>
        public GroupRoleManager RoleManager { get; set; }               //! 一覧表示の権限管理マネージャー

        public BinderMasterIndexModel() : base()
        {
            this.RoleManager = new GroupRoleManager();
            // Registers the uppercase column keys that the SortableListModel base accepts as sort
            // targets for this list.
            AddSpecificSortableColumns("BINDER_DEF_ID", "BINDER_NAME", "BINDER_TYPE");
        }
        /// <summary>バインダー種別ドロップダウンリストの作成</summary>
        public void CreateSearchBinderTypeList()
        {
            // The leading empty item selects no binder type; SearchBinderType is a string so it
            // can hold this blank value. The Sights entry uses the literal text "N:1", while the
            // other two use resource strings.
            var items = new List<SelectListExItem>{
                new SelectListExItem{
                    Value = "",
                    Text = ""
                },
                new SelectListExItem{
                    Value = ((int)CreateBinderType.BinderType_Sights).ToString(),
                    Text = "N:1"
                },
                new SelectListExItem(){
                    Value = ((int)CreateBinderType.BinderType_Weekly).ToString(),
                    Text = IRResource.Daily2Weekly
                },
                new SelectListExItem(){
                    Value = ((int)CreateBinderType.BinderType_Monthly).ToString(),
                    Text = IRResource.Daily2Monthly
            }
            };
            // Initial selected value "" matches the blank first item.
            SearchBinderTypeList = new SelectListEx(items, "Value", "Text", "");
        }
        /// <summary>バリデーション</summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            //対象登録日付FromとToの比較チェック
            if (SearchRegistTimeFrom != null && SearchRegistTimeTo != null && SearchRegistTimeFrom > SearchRegistTimeTo)
            {
                yield return new ValidationResult(IRResource.entryDateError, new[] { "SearchRegistTimeFrom" });
            }
            //対象更新日付FromとToの比較チェック
            if (SearchUpdateTimeFrom != null && SearchUpdateTimeTo != null && SearchUpdateTimeFrom > SearchUpdateTimeTo)
            {
                // Same rule for the update date range, bound to SearchUpdateTimeFrom.
                yield return new ValidationResult(IRResource.updateDateError, new[] { "SearchUpdateTimeFrom" });
            }
        }
    }

    /// <summary>
    /// バインダー作成画面モデルクラス
    /// </summary>
    [Serializable]
    public class BinderReportCreateModel : ModelBase, IValidatableObject
    {
        public string Act { get; set; }                                         //! 処理区分（作成・編集）
        public int BinderDefId { get; set; }                                    //! バインダー定義ID
        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Display(ResourceType = typeof(IRResource), Name = "BinderName")]
        public string BinderName { get; set; }                                  //! バインダー名
        public int BinderType { get; set; }                                     //! バインダー種別
        public int EditStatusType { get; set; }                                 //! 0:編集中、1:編集完了
        public List<def_top> SrcDefTops { get; set; }                           //! 定義の種類（集計元）
        public List<def_top> DestDefTops { get; set; }                          //! 定義の種類（集計先）
        /// <summary>
        /// Compared in Validate against BinderReportCreateType.TYPE_CREATE and TYPE_LABLE_CREATE;
        /// any other value skips every check.
        /// </summary>
        public int CreateType { get; set; }                                     //! 作成種別(バインダー：0/ラベル：1)
        /// <summary>
        /// Kept as a string so Validate can tell an empty entry from a non-numeric one and report
        /// each differently.
        /// </summary>
        public string BinderSetCount { get; set; }                              //! 作成セット数
        public bool IsLabelCreate { get; set; }                                 //! ラベル作成の有無
        public int? UpperLabelId { get; set; }                                  //! ラベルID
        public int LabelIconId { get; set; }                                    //! ラベルアイコンID
        public List<rep_top> SrcRepTops { get; set; }                           //! 帳票定義の種類（集計元）
        public List<rep_top> DestRepTops { get; set; }                          //! 帳票定義の種類（集計先）
        public AutoGenerateFileSelectModel FileSelect { get; set; }             //! バインダー生成ファイルの選択
        public List<ReportBinder> ReportBinders { get; set; }                   //! バインダー帳票
        public ProcessingModalModel ProcessingModalModel { get; set; }          //! プログレスモーダルダイアログで利用
        public bool HasBinderMapping { get; set; }                              //! バインダー帳票マッピング情報存在しているかどうか
        // ▼デイリー⇒週報/月報
        public int ReportYear { get; set; }                                     //! 年
        public int ReportMonth { get; set; }                                    //! 月
        public int ReportStartWeek { get; set; }                                //! 週の始まり
        public SelectListEx ReportStartWeekList { get; set; }                   //! リスト
        public List<WorkReport> WorkReports { get; set; }                       //! 週報/月報用日レポート設定
        public bool IsExcludeWeeks { get; set; }                                //! 除く曜日の設定の有無
        public List<bool> ExcludeWeeks { get; set; }                            //! 除く曜日情報
        public List<string> WeekNames { get; set; }                             //! 曜日リスト
        public bool IsExcludeDates { get; set; }                                //! 除く日付の設定の有無
        public string ExcludeDates { get; set; }                                //! 除く日付
        public bool IsExcludeHoliday { get; set; }                              //! 祝日を除く
        public List<ExcludeCondition> ExcludeConditions { get; set; }                   //! ビューに渡す無視パターン
        public WorkReportClusterInfo DailyReportCluster { get; set; }           //! 日報クラスター情報
        /// <summary>
        /// Holds one inner list per group of target clusters.
        /// </summary>
        public List<List<WorkReportClusterInfo>> DailyReporDestClusters { get; set; }           //! 週報/月報対象クラスター情報
        /// <summary>
        /// SrcDefTops and DestDefTops are not created here and remain null until assigned.
        /// Initialize runs last, after the label defaults are set.
        /// </summary>
        public BinderReportCreateModel() : base()
        {
            SrcRepTops = new List<rep_top>();
            DestRepTops = new List<rep_top>();
            FileSelect = new AutoGenerateFileSelectModel();
            ReportBinders = new List<ReportBinder>();
            this.ProcessingModalModel = new ProcessingModalModel();

            IsLabelCreate = true;
            LabelIconId = 1;

            Initialize();
        }


        /// <summary>
        /// Each call overwrites year and month with today's local date and rebuilds WorkReports,
        /// ExcludeWeeks and ExcludeConditions, discarding values already entered in them.
        /// </summary>
        public void Initialize()
        {
            var today = DateTime.Now;
            this.ReportYear = today.Year;
            this.ReportMonth = today.Month;

            // ▼選択リスト作成
            this.WeekNames = new List<string>
            {
                IRResource.Sunday,
                IRResource.Monday,
                IRResource.Tuesday,
                IRResource.Wednesday,
                IRResource.Thursday,
                IRResource.Friday ,
                IRResource.Saturday
            };
            // Values "0" to "6" are positions in WeekNames, so "0" is Sunday and "6" is Saturday.
            var items = new List<SelectListExItem>();
            for (int i = 0; i < WeekNames.Count; i++)
            {
                items.Add(new SelectListExItem
                {
                    Value = i.ToString(),
                    Text = WeekNames[i]
                });
            }
            this.ReportStartWeekList = new SelectListEx(items, "Value", "Text", "");


            this.WorkReports = new List<WorkReport>();
            // Five rows with WeekNum "1" to "5". Weekly validation checks all rows, while Monthly
            // validation reads only row 0.
            for (int i = 1; i <= 5; i++)
            {
                WorkReports.Add(new WorkReport { WeekNum = i.ToString() });
            }

            // Seven flags, one per entry of WeekNames in the same order, all cleared by default.
            this.ExcludeWeeks = new List<bool> { false, false, false, false, false, false, false };

            this.ExcludeConditions = new List<ExcludeCondition>();
            // Builds values 1 to N, where N is the number of ExcludeType members, so one condition
            // is created per member only when the enum is numbered consecutively from 1.
            for (int i = 1; i <= Enum.GetValues(typeof(ExcludeType)).Length; i++)
            {
                ExcludeConditions.Add(new ExcludeCondition
                {
                    Type = (ExcludeType)Enum.ToObject(typeof(ExcludeType), i)
                });
            }
        }

        /// <summary>バリデーション</summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // ▼作成の場合
            if (CreateType == (int)BinderReportCreateType.TYPE_CREATE)
            {
                // For Sights, the set count is required and must parse as an integer of at least
                // 1. "0" and "abc" both give the ErrorGreaterInt message, while " 3" passes
                // because int.TryParse accepts surrounding whitespace by default.
                if (this.BinderType == (int)CreateBinderType.BinderType_Sights)
                {
                    if (string.IsNullOrEmpty(BinderSetCount))
                    {
                        yield return new ValidationResult(
                            String.Format(IRResource.MSG_REQUIRED, IRResource.CreateBinderNum),
                            new[] { "BinderSetCount" }
                        );
                    }
                    else
                    {
                        if (!int.TryParse(BinderSetCount, out var count) || count < 1)
                        {
                            yield return new ValidationResult(
                                String.Format(IRResource.ErrorGreaterInt, 1),
                                new[] { "BinderSetCount" }
                            );
                        }
                    }
                }


                if (this.BinderType == (int)CreateBinderType.BinderType_Weekly)
                {
                    // The empty member name makes this a form-level error, raised when every week
                    // row has neither date.
                    if (WorkReports.All(w => w.FromDate == null && w.ToDate == null))
                    {
                        yield return new ValidationResult(
                            String.Format(IRResource.MSG_REQUIRED, IRResource.CreateWeek),
                            new[] { "" }
                        );
                    }

                    // Each half-filled row reports the missing side under its indexed field name,
                    // for example WorkReports[2].ToDate. The order of the two dates is not
                    // compared.
                    for (int i = 0; i < WorkReports.Count; i++)
                    {
                        if (WorkReports[i].FromDate == null && WorkReports[i].ToDate != null)
                        {
                            yield return new ValidationResult(
                                String.Format(IRResource.MSG_REQUIRED, IRResource.StartDate),
                                new[] { $"WorkReports[{i}].FromDate" }
                            );
                        }
                        if (WorkReports[i].FromDate != null && WorkReports[i].ToDate == null)
                        {
                            yield return new ValidationResult(
                                String.Format(IRResource.MSG_REQUIRED, IRResource.EndDate),
                                new[] { $"WorkReports[{i}].ToDate" }
                            );
                        }
                    }
                }

                if (this.BinderType == (int)CreateBinderType.BinderType_Monthly)
                {
                    // Monthly reads only the first row, so WorkReports must hold at least one
                    // entry, as Initialize provides.
                    if (WorkReports[0].FromDate == null)
                    {
                        yield return new ValidationResult(
                            String.Format(IRResource.MSG_REQUIRED, IRResource.StartDate),
                            new[] { $"WorkReports[0].FromDate" }
                        );
                    }

                    if (WorkReports[0].ToDate == null)
                    {
                        yield return new ValidationResult(
                            String.Format(IRResource.MSG_REQUIRED, IRResource.EndDate),
                            new[] { $"WorkReports[0].ToDate" }
                        );
                    }
                }

                //除外日付のチェック
                if (IsExcludeDates)
                {
                    // Checked only when IsExcludeDates is set; with the flag off, any text in
                    // ExcludeDates is ignored.
                    if (!string.IsNullOrEmpty(ExcludeDates))
                    {
                        // The list is split on commas and blank pieces are skipped. Each
                        // unparsable piece returns its own ExcludeDates error, so "x,,y" gives two
                        // identical messages. Parsing follows the current culture's date rules.
                        var dates = ExcludeDates.Split(',');
                        foreach (var item in dates)
                        {
                            if (string.IsNullOrWhiteSpace(item))
                            {
                                continue;
                            }
                            if (!DateTime.TryParse(item.Trim(), out DateTime _))
                            {
                                yield return new ValidationResult(
                                    IRResource.ErrorDateFormat,
                                    new[] { "ExcludeDates" }
                                );
                            }
                        }
                    }
                }
            }

            // ▼ラベルだけ作成
            if (CreateType == (int)BinderReportCreateType.TYPE_LABLE_CREATE)
            {
                // At least one report must be selected.
                if (!SrcRepTops.Any(rep => rep.rep_top_id > 0))
                {
                    // Report entries with rep_top_id of 0 or below count as unselected.
                    yield return new ValidationResult(
                        String.Format(IRResource.MSG_REQUIRED_SELECT, IRResource.Report),
                        new[] { "" }
                    );
                }
                // For Sights, picking two or more reports that share the same def_top_id yields a
                // single limit error, however many groups break the rule.
                if (this.BinderType == (int)CreateBinderType.BinderType_Sights && SrcRepTops.Where(rep => rep.rep_top_id > 0).GroupBy(rep => new { rep.def_top_id }).Where(rep => rep.Count() > 1).Any())
                {
                    yield return new ValidationResult(
                        String.Format(IRResource.MessageSelectLimit, IRResource.Report, 1),
                        new[] { "" }
                    );
                }
            }
        }
    }

    /// <summary>
    /// バインダー帳票クラス
    /// </summary>
    [Serializable]
    public class ReportBinder
    {
        public List<rep_top> SrcRepTops { get; set; }       //! バインダー帳票定義リスト（集計元）
        public List<rep_top> DestRepTops { get; set; }      //! バインダー帳票定義リスト（集計先）
        public ReportBinder()
        {
            // Both lists start empty so the view can add rows without null checks.
            this.SrcRepTops = new List<rep_top>();
            this.DestRepTops = new List<rep_top>();
        }

    }

    /// <summary>
    /// 週報/月報用日レポート設定クラス
    /// </summary>
    [Serializable]
    public class WorkReport
    {
        /// <summary>
        /// Filled with "1" to "5" by BinderReportCreateModel.Initialize.
        /// </summary>
        public string WeekNum { get; set; }                     //! 週番号
        [Display(ResourceType = typeof(IRResource), Name = "StartDate")]
        public DateTime? FromDate { get; set; }                 //! 開始日
        [Display(ResourceType = typeof(IRResource), Name = "EndDate")]
        public DateTime? ToDate { get; set; }                   //! 終了日
        /// <summary>
        /// Not created by the constructor, so it stays null until a caller assigns it.
        /// </summary>
        public List<DateTime> Dates { get; set; }               //! 日付リスト

        public WorkReport(){}
    }

    /// <summary>
    /// 日報クラスター情報クラス
    /// </summary>
    [Serializable]
    public class WorkReportClusterInfo
    {
        public int SheetNo { get; set; }                    //! 帳票番号
        public int ClusterId { get; set; }                  //! クラスターID

        public WorkReportClusterInfo() {}
    }


    /// <summary>
    /// 除外期間情報クラス
    /// ・年度内の全ての週、または全ての同曜日それぞれを除外対象とするか
    /// ・登録日付指定の場合の選択状態と日付情報
    /// </summary>
    [Serializable]
    public class ExcludeCondition
    {
        /// <summary>
        /// Its values are produced by BinderReportCreateModel.Initialize, one condition per
        /// ExcludeType member.
        /// </summary>
        public ExcludeType Type { get; set; }           //! 除外対象 1: 全ての週、2:全ての曜日、3:登録日
        public List<int> Weeks { get; set; }            //! 年度内の全ての週、または全ての同曜日それぞれを除外対象とするかを次元弐データで格納する
        public List<DateTime> Dates { get; set; }       //! 除外日付

        /// <summary>
        /// Both lists start empty, so conditions built by Initialize hold no weeks or dates until a
        /// caller fills them.
        /// </summary>
        public ExcludeCondition()
        {
            this.Weeks = new List<int>();
            this.Dates = new List<DateTime>();
        }
    }

}
