/*
 * Holds the state of a report list screen, validates its search date ranges, and declares two data
 * classes that go with it. A left pane shows label items and a right pane shows a paged report
 * list with filter, approval and navigation fields. The constructor sets the defaults a first
 * display needs: all three report-type boxes checked, empty lists, the label page at 1, and five
 * sortable column names handed to the base class. During binding, Validate rejects inverted
 * registration or update date ranges. RepTopWithLabel pairs a rep_top record with its label links,
 * and mst_user carries user account fields with display and validation attributes.
 */
using ConMasManager.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using System.Web.Mvc;

namespace ConMasManager.Models
{
    /// <summary>
    /// Marked Serializable, so every property type it holds, such as Label, SelectListEx,
    /// PaginatedList and GroupRoleManager, must be serializable too, or serializing the model fails
    /// at run time.
    /// </summary>
    [Serializable()]
    public class InputReportIndexModel : SortableListModel, IValidatableObject
    {

        #region 画面見た目制御情報

        /// <summary>
        /// Not set by the constructor, so it is null until bound or assigned.
        /// </summary>
        public string Act { get; set; }

        #endregion

        #region ラベル科目エリア見た目制御情報

        /// <summary>
        /// The constructor sets this to string.Empty, so a new instance never holds null here,
        /// though model binding can still assign null.
        /// </summary>
        public string ActMode { get; set; }

        #endregion

        #region 各画面遷移関連データ

        /// <summary>
        /// ラベルID [画面止まりデータ]
        /// </summary>
        public string LabelID { get; set; }

        #endregion

        #region ラベル科目一覧（左ビュー）

        ///<summary>ラベル科目のリスト</summary>
        public List<Label> Labels { get; set; }

        /// <summary>選択されたラベル科目ID [画面止まりデータ]</summary>
        public string LabelSelectID { get; set; }

        /// <summary>ラベルエディット
        /// </summary>
        public mst_label_def mst_label { get; set; }

        /// <summary>
        /// Held as a string rather than a bool; no default is set, so it stays null until bound or
        /// assigned.
        /// </summary>
        public string IsLabelError { get; set; }

        /// <summary>
        /// This and the two properties below have no default, so all three are null on a new
        /// instance.
        /// </summary>
        public string LabelAct { get; set; }

        public string LabelCreateMode { get; set; }

        /// <summary>
        /// Only stored and carried here; nothing in this class reads or checks its format.
        /// </summary>
        public string LabelParentString { get; set; }

        /// <summary>
        /// ラベル科目部分ビュー用、初回DBアクセスを行うかどうか
        /// </summary>
        public bool IsLabelInitLoad { get; set; } = false;

        /// <summary>
        /// ラベル科目部分ビュー用、子のラベルも表示するかどうか
        /// </summary>
        public bool IsLabelAllDisplay { get; set; } = true;
        #endregion

        #region 右ビュー                         

        /// <summary>
        /// ページインデックス
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// ページサイズ
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "pageSize")]
        public int PageSize { get; set; }

        /// <summary>ページサイズ選択リスト</summary>
        public SelectListEx PageSizeList { get; set; }

        /// <summary>
        /// The constructor does not create this list, so it is null until it is assigned; views
        /// reading it before then must allow for null.
        /// </summary>
        public PaginatedList<RepTopWithLabel> repTop { get; set; }

        /// <summary>
        /// 選択したIdを格納するリスト
        /// </summary>
        public string ChkRepTopID { get; set; }

        #region 画面動作状態

        /// <summary>
        /// Neither of these two ints is set here, so both are 0 unless bound or assigned.
        /// </summary>
        public int NewDisplayTime { get; set; }
        public int NewInterval { get; set; }
        /// <summary>
        /// Defaults to false through its initializer; the constructor does not change it.
        /// </summary>
        public bool IsNoneCount { get; set; } = false;
        /// <summary>
        /// 承認者確認
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "approverList")]
        public bool Approver { get; set; } = false;

        /// <summary>
        /// 申請中確認
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "appricantList")]
        public bool Appricant { get; set; } = false;

        /// <summary>
        /// 編集・参照状態
        /// </summary>
        public string EditReferStatus { get; set; }

        /// <summary>
        /// 編集・参照状態情報
        /// </summary>
        public SelectListEx EditReferStatusList { get; set; }

        /// <summary>
        /// 公開状態
        /// </summary>
        public string PublicStatus { get; set; }

        /// <summary>
        /// 公開状態情報
        /// </summary>
        public SelectListEx PublicStatusList { get; set; }

        /// <summary>
        /// 承認状態
        /// </summary>
        public string ApprovalStatus { get; set; }

        /// <summary>
        /// 承認状態情報
        /// </summary>
        public SelectListEx ApprovalStatusList { get; set; }

        /// <summary>
        /// 帳票種類　シート
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "reportTypeSheet")]
        public bool ReportTypeSheet { get; set; } = false;

        /// <summary>
        /// 帳票種類　セット
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "reportTypeSet")]
        public bool ReportTypeSet { get; set; } = false;

        /// <summary>
        /// 帳票種類　ブック
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "reportTypeBook")]
        public bool ReportTypeBook { get; set; }

        /// <summary>
        /// 帳票管理 帳票情報検索画面用のキー情報
        /// </summary>
        public string SearchSystemKey { get; set; }

        /// <summary>
        /// 帳票管理 帳票情報検索画面用の帳票IDフィルタリング
        /// </summary>
        public string DefTopId { get; set; }
        
        /// <summary>
        /// ラベル科目検索ボックス
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "InputReportResource_search")]
        public string SearchLabelName { get; set; }

        /// <summary>
        /// ラベルリンク管理ラベルリスト格納用
        /// </summary>
        public List<Label> LinkLabels { get; set; }

        /// <summary>
        /// ラベルリンク管理チェックされているラベルIDを格納するリスト
        /// </summary>
        public string ChkLinkLabelID { get; set; }

        /// <summary>
        /// Has no default, so it is null until bound.
        /// </summary>
        public string LinkLabelStatus { get; set; }

        /// <summary>
        /// ラベル一覧画面において検索することができるか
        /// 通常の検索と逆転
        /// </summary>
        public bool IsLabelUnderSearch { get; set; } = false;

        /// <summary>
        /// 検索情報格納用
        /// </summary>
        public ReportSearch SearchInfo { get; set; }

        /// <summary>
        /// 検索項目　帳票名称
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "SearchReportName")]
        public string SearchReportName { get; set; }

        /// <summary>
        /// 検索項目　備考
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "SearchRemarks")]
        public string SearchRemarks { get; set; }

        /// <summary>
        /// 検索項目　ラベル名称
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "SearchReportName")]
        public string ReportName { get; set; }

        /// <summary>
        /// 検索項目　検索入力値
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "SearchInputValue")]
        public string SearchInputValue { get; set; }

        /// <summary>
        /// 検索項目 作成者
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "SearchRegistUser")]
        public string SearchRegistUser { get; set; }

        /// <summary>
        /// 検索項目　登録日時の範囲　自
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "SearchRegistTimeFrom")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchRegistTimeFrom { get; set; }

        /// <summary>
        /// 検索項目　登録日時の範囲　至
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "SearchRegistTimeFrom")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchRegistTimeTo { get; set; }

        /// <summary>
        /// 検索項目 更新者
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "SearchUpdateUser")]
        public string SearchUpdateUser { get; set; }

        /// <summary>
        /// 検索項目　更新日時の範囲　自
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "SearchUpdateTimeFrom")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchUpdateTimeFrom { get; set; }

        /// <summary>
        /// 検索項目　更新日時の範囲　至
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "SearchUpdateTimeFrom")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchUpdateTimeTo { get; set; }

        /// <summary>
        /// 編集状態を一時保持
        /// </summary>
        public string approveEditStatus { get; set; }

        /// <summary>
        /// 最新版帳票IDを一時保持
        /// </summary>
        public int approveRepTopId { get; set; }

        /// <summary>
        /// コメントの入力
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "approveComment")]
        public string approveComment { get; set; }

        /// <summary>
        /// ユーザー本人確認
        /// </summary>
        public string approveIdentificationState { get; set; }

        /// <summary>
        /// 認証コード
        /// </summary>
        public List<string> WrongIdList { get; set; }

        /// <summary>
        /// 画面遷移時の選択項目
        /// </summary>
        public GroupRoleManager RoleManager { get; set; }

        /// <summary>
        /// ラベルエディット画面戻り用ページインデックス
        /// </summary>
        public int LabelPageIndexBackup { get; set; }


        /// <summary>
        /// ラベルページング画面戻り用ラベル名称検索情報
        /// </summary>
        public string SearchNameLabelViewBackup { get; set; }

        /// <summary>
        /// 登録者、承認者条件の編集状態を今まで通り使用するかを管理する項目
        /// 今まで通りならbool値false、今まで通りでない場合はtrue
        /// </summary>
        public bool IsUnBind { get; set; } = false;

        /// <summary>
        /// 帳票情報検索を、帳票インポートスケジューラーから起動しているかの判定
        /// </summary>
        public bool ForSchedule { get; set; } = false;
        #endregion
        #endregion

        /// <summary>
        /// Property initializers run before this body, so where both set a value, the body's value
        /// stands. IsLabelInitLoad starts false from its initializer and ends true here.
        /// ReportTypeSheet and ReportTypeSet end true, not false. Labels, WrongIdList and
        /// RoleManager are created here, while LinkLabels, repTop and SearchInfo stay null.
        /// </summary>
        public InputReportIndexModel()
        {
            // Creating these collections up front lets code add to or loop over them without null
            // checks on a fresh model.
            Labels = new List<Label>();
            // All three report-type flags start checked, so a first display treats sheet, set and
            // book as all selected. ReportTypeBook has no initializer, so this line is what turns
            // it on.
            this.ReportTypeSheet = true;
            this.ReportTypeSet = true;
            this.ReportTypeBook = true;
            WrongIdList = new List<string>();
            // Gives ActMode an empty-string default, so comparisons on a new instance need no null
            // check.
            ActMode = string.Empty;
            RoleManager = new GroupRoleManager();

            //初回表示時から1ページ目だけ表示するため
            LabelPageIndexBackup = 1;

            // Passes five database-style column names to the base class's
            // AddSpecificSortableColumns. A column a caller sorts by must match one of these
            // strings exactly, or a sort on it depends on how the base class treats unknown names.
            AddSpecificSortableColumns("REP_TOP_ID", "REP_TOP_NAME", "REP_TOP_ORG", "REV_NO", "EDIT_REFER_STATUS");
            // Overrides the false initializer on IsLabelInitLoad. Without this line, the label
            // partial view on a new model would see false.
            this.IsLabelInitLoad = true;
            this.IsLabelAllDisplay = true;

        }

        #region IValidatableObject メンバ

        /// <summary>
        /// Written as an iterator, so each result is produced only when the caller enumerates it,
        /// and both checks can yield in a single call. Each check needs both ends of its range
        /// filled. A range with only From or only To set is open-ended and passes. Equal From and
        /// To dates also pass, because the test is a strict greater-than. For example, a
        /// registration From on the 10th and To on the 1st of the same month gives one error, while
        /// From and To both on the 10th give none.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // Copies the four search bounds into locals so the two checks below read them through
            // short names; the values are nullable DateTime, so an empty form field arrives as
            // null here.
            DateTime? start_regist_time = this.SearchRegistTimeFrom,
                      end_regist_time = this.SearchRegistTimeTo,
                      start_update_time = this.SearchUpdateTimeFrom,
                      end_update_time = this.SearchUpdateTimeTo;

            // Both HasValue tests must pass before the dates are compared, so a blank bound never
            // counts as an inverted range.
            if (start_regist_time.HasValue && end_regist_time.HasValue && start_regist_time > end_regist_time)
            {
                // The error is attached to the SearchRegistTimeFrom member name, so MVC shows it
                // next to the From field and not as a model-level message.
                yield return new ValidationResult("登録日の検索範囲が逆転しています。", new[] { "SearchRegistTimeFrom" });
            }

            // Independent of the registration check above; if both ranges are inverted, two
            // separate ValidationResults are yielded in order, registration first.
            if (start_update_time.HasValue && end_update_time.HasValue && start_update_time > end_update_time)
            {
                // Attached to SearchUpdateTimeFrom so the message appears beside the update-range
                // From field.
                yield return new ValidationResult("更新日の検索範囲が逆転しています。", new[] { "SearchUpdateTimeFrom" });
            }

        }

        #endregion
    }

    /// <summary>
    /// 帳票単体のデータ用クラス
    /// </summary>
    [Serializable()]
    public class RepTopWithLabel : rep_top
    {
        /// <summary>
        /// ラベル リスト
        /// </summary>
        public List<mst_label_rep> labels { get; set; }

        /// <summary>
        /// Creates labels as an empty list, so a record with no linked labels has Count 0 instead
        /// of null. Inherited rep_top members are left as they are.
        /// </summary>
        public RepTopWithLabel()
        {
            labels = new List<mst_label_rep>();
        }
    }


    /// <summary>
    /// Account fields for one user, carrying display, format and validation attributes. user_id is
    /// required and also has a Remote attribute. With client-side validation enabled, a Remote
    /// attribute makes MVC call the MstUser_UserIdAvailable action on the Common controller and
    /// show userIdAvailableMessage if that action rejects the value. password and
    /// IdentificationCode are marked DataType.Password, so editor templates render them as password
    /// inputs. The date and time fields display as year/month/day plus hour and minute. Resource
    /// lookups all go through IRResource, so every Name or ErrorMessageResourceName used here must
    /// exist in that resource, or rendering or validation throws.
    /// </summary>
    [Serializable()]
    public class mst_user
    {
        /// <summary>
        /// ユーザーID
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Remote("MstUser_UserIdAvailable", "Common", ErrorMessageResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), ErrorMessageResourceName = "userIdAvailableMessage")]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "user_id")]
        public string user_id { get; set; }

        /// <summary>
        /// パスワード
        /// </summary>
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "password")]
        public string password { get; set; }
        /// <summary>
        /// 認証コード
        /// </summary>
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "IdentificationCode")]
        public string IdentificationCode { get; set; }
        /// <summary>
        /// ユーザー名
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "user_name")]
        public string user_name { get; set; }

        /// <summary>
        /// e_mail
        /// </summary>
        [DataType(DataType.EmailAddress)]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "e_mail")]
        public string e_mail { get; set; }

        /// <summary>
        /// 押印
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "approval_sign")]
        public string approval_sign { get; set; }

        /// <summary>
        /// ユーザー有効期限開始
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "use_start_time")]
        public DateTime use_start_time { get; set; }

        /// <summary>
        /// ユーザー有効期限終了
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "use_end_time")]
        public DateTime use_end_time { get; set; }

        /// <summary>
        /// システム登録日
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "sys_regist_term")]
        public string sys_regist_term { get; set; }

        /// <summary>
        /// システム登録者
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "sys_regist_user")]
        public string sys_regist_user { get; set; }

        /// <summary>
        /// システム登録時間
        /// </summary>
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "sys_regist_time")]
        public DateTime sys_regist_time { get; set; }

        /// <summary>
        /// システム更新日
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "sys_update_term")]
        public string sys_update_term { get; set; }

        /// <summary>
        /// システム更新者
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "sys_update_user")]
        public string sys_update_user { get; set; }

        /// <summary>
        /// システム更新時間
        /// </summary>
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "sys_update_time")]
        public DateTime sys_update_time { get; set; }


        /// <summary>
        /// アカウントロック
        /// </summary>
        public bool acc_locked { get; set; }

        /// <summary>
        /// アカウントロック日
        /// </summary>
        public string acc_lock_date { get; set; }

        /// <summary>
        /// Each of these two settings is stored twice, as a string and as a bool. Nothing in this
        /// class links the two forms or keeps them in step, so each pair must be filled
        /// consistently by whatever code sets it.
        /// </summary>
        public string AmiVoiceEnable { get; set; }
        public bool IsAmiVoiceEnable { get; set; }

        public string WorkFlowEnable { get; set; }
        public bool IsWorkFlowEnable { get; set; }

        /// <summary>
        /// フリーハンド設定フラグ
        /// </summary>
        public bool FreeDrawEnable { get; set; }

        /// <summary>
        /// A plain bool with no attributes and no default, so it is false unless set.
        /// </summary>
        public bool IrchatEnable { get; set; }

        public string MeIdUpn { get; set; }
        public string MeIdOid { get; set; }
    }
}
