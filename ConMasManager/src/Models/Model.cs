/*
 * View and form models for an ASP.NET MVC application, plus one action result that sends text as a
 * CSV download. Most types only carry values between controllers and views. A few constructors set
 * defaults so that collections start non-null, and one stamps the server clock. CsvResult encodes
 * its Data string into a memory buffer and copies those bytes to the HTTP response.
 * CustomMasterIndexModel holds paging, label and search state for a list screen, and it rejects
 * search date ranges whose start is later than their end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;
using System.Web.Mvc;
using System.IO;
using System.Text;
using Wellarix.Standard;
using Wellarix.BrilaTra.Properties;

namespace ConMasManager.Models
{
    //サーバ保守_追加_6_20140729
    /// <summary>
    /// common設定モデル
    /// </summary>
    /// <remarks>サーバ保守_追加_6</remarks>
    [Serializable()]
    public class CommonSettingFormModel
    {

        /// <summary>ロカール</summary>
        public string ConMasSystemSettingLocale { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommonSettingFormModel()
        {
        }
    }

    /// <summary>
    /// サーバ時間リロード
    /// </summary>
    [Serializable()]
    public class CommonReloadModel
    {

        /// <summary>サーバ時間</summary>
        public DateTime NowDate { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommonReloadModel()
        {
            // The value is the server's local clock at the moment the model is built, not a UTC
            // time and not the client's time. It is captured once and does not change afterwards.
            NowDate = DateTime.Now;
        }
    }

    //*******************************************************************************
    //   LabelListView
    //*******************************************************************************
    /// <summary>
    /// LabelListViewModelデータモデル
    /// </summary>
    [Serializable()]
    public class LabelListViewModel : ModelBase
    {
        /// <summary>画面モード(検索・個別選択)</summary>
        public LabelList.ReportMode LabelReportMode { get; set; }

        /// <summary>ラベルID</summary>
        public string LabelID { get; set; }

        /// <summary>表示リンクフラグ</summary>
        public bool IsLink { get; set; }

        /// <summary>ラベルリスト</summary>
        public PaginatedList<Label> Labels { get; set; }

        /// <summary>ラベル一覧ページ数</summary>
        public int LabelPageIndex { get; set; }

        /// <summary>ラベル一覧ページ数</summary>
        public int LabelSelectPageIndex { get; set; }

        /// <summary>ハイパーリンク押下時のタイプ</summary>
        public string PageType { get; set; }

        /// <summary>ラベル一覧表示ページサイズ</summary>
        public int LabelPageSize { get; set; }

        /// <summary>ラベル一覧表示ページ数、件数データ</summary>
        public PageIndexModel PageData { get; set; }

        /// <summary>ラベル選択リスト</summary>
        public string SelectedId { get; set; }

        /// <summary>検索条件　ラベル名</summary>
        public string SearchNameLabelView { get; set; }

        /// <summary>検索条件　ラベル名</summary>
        public string SearchNameLabelSelectView { get; set; }

        /// <summary>ラベルコントローラ非表示</summary>
        public bool IsLabelControllerDisplay { get; set; }
        /// <summary>ラベル愛全体非表示</summary>
		public bool IsLabelAllDisplay { get; set; }
        /// <summary>人手の形式 checkboxかradioか</summary>
        public string InputType { get; set; }
        /// <summary>ラベル付け器ラベルを除外する</summary>
        public bool ExcludeBinderLabel { get; set; }
        /// <summary>
        /// Sets screen defaults: an empty label list, both label areas shown, checkbox input, and
        /// no dual list. Every other property keeps its type default, for example 0 for the page
        /// indexes and null for the strings.
        /// </summary>
        public LabelListViewModel()
        {
            // The paginated list starts empty instead of null, so code that reads Labels on a
            // model built with this constructor gets an empty collection.
            this.Labels = new PaginatedList<Label>();
            this.IsLabelControllerDisplay = true;
            this.IsLabelAllDisplay = true;
            // Checkbox is the default input form. The property comment names radio as the other
            // choice.
            this.InputType = "checkbox";
            // IsDual is assigned here even though it is declared below the constructor. Member
            // order does not matter in C#, so this still sets the default to a single list.
            this.IsDual = false;
        }
        /// <summary>デュアルリスト要否</summary>
        public bool IsDual { get; set; }
    }

    /// <summary>
    /// 図面出力種別
    /// </summary>
    [Serializable()]
    public class CommonPdfViewModel
    {
        /// <summary>
        /// 図面票URL
        /// </summary>
        public int TopId { get; set; }
        /// <summary>
        /// 出力票No
        /// </summary>
        public int SheetNo { get; set; }
        /// <summary>
        /// クラスタ変更ODP表示有無
        /// </summary>
        public bool IsClusterDisplay { get; set; }
        /// <summary>
        /// 検図結果報告書種別
        /// </summary>
        public string defRepType { get; set; }
        /// <summary>
        /// 検図結果報告書所属図面の図面ID
        /// </summary>
        public int RepTopId { get; set; }
        /// <summary>
        /// 層編集モード
        /// </summary>
        public bool IsLayer { get; set; }
        /// <summary>
        /// 初期値判定モード
        /// </summary>
        public bool IsInitJudgeDisplay { get; set; }
        /// <summary>
        /// 強制フォントサイズモード
        /// </summary>
        public bool IsForciblyFontSize { get; set; }
    }

    /// <summary>
    /// CSVのレスポンスを作る
    /// </summary>
    [Serializable()]
    public class CsvResult : FileResult
    {

        #region プロパティ
        /// <summary>CSVのレスポンスデータ</summary>
        public string Data { get; set; }
        /// <summary>Excel環境で開いた時の文字化けを解消するコードページ（指定なしで全角等の文字が文字化けする）</summary>
        public string Codepage { get; set; }
        #endregion
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CsvResult()
            : base("text/csv")
        {
        }

        /// <summary>
        /// Called by the MVC pipeline when the result is executed, after the base FileResult has
        /// set the text/csv content type. The method first encodes the whole Data string into
        /// memory, then copies the bytes to the response in one write.
        /// </summary>
        protected override void WriteFile(HttpResponseBase response)
        {
            // The response stream is never disposed here. Only the local memory stream and writer
            // are placed in using blocks, so the response stays open for the framework to finish.
            var outputStream = response.OutputStream;

            // Buffering in memory first means the response gets the encoded bytes, including any
            // preamble the encoding adds, as one block.
            using (var memoryStream = new MemoryStream())
            {
                System.Text.Encoding Enc;
                // An empty or null Codepage selects UTF-8. Any other value must be a numeric code
                // page identifier.
                if (string.IsNullOrEmpty(Codepage))
                {
                    // With Encoding.UTF8, StreamWriter writes a byte order mark at the start of
                    // the stream, so the CSV begins with those three bytes before the data.
                    Enc = System.Text.Encoding.UTF8;
                }
                else
                {
                    // int.Parse throws FormatException if Codepage is not a number.
                    // Encoding.GetEncoding throws if the number is not a code page known to the
                    // runtime. Either exception escapes WriteFile, so nothing from this method is
                    // written to the response.
                    Enc = System.Text.Encoding.GetEncoding(int.Parse(Codepage));
                }

                // Disposing this writer also disposes memoryStream. That is why the copy to the
                // response happens inside this block and not after it.
                using (StreamWriter streamWriter = new StreamWriter(memoryStream, Enc))
                {
                    // If Data is null, nothing after the preamble is written and the response body
                    // is empty or holds only the preamble.
                    streamWriter.Write(Data);
                    // Flush is required before reading Length. Without it, text still buffered in
                    // the StreamWriter would not be in memoryStream and would be missing from the
                    // output.
                    streamWriter.Flush();
                    // GetBuffer returns the stream's internal array, which is usually larger than
                    // the written data. Passing memoryStream.Length as the count limits the copy
                    // to the bytes actually written. For example, 10 bytes written into a 256-byte
                    // buffer copies only 10. The cast to int assumes the CSV is under 2 GB.
                    outputStream.Write(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
                }
            }
        }
    }

    /// <summary>
    /// カスタムマスタ　一覧モデル
    /// </summary>
    [Serializable()]
    public class CustomMasterIndexModel : SortableListModel, IValidatableObject
    {

        #region Controller、View等遷移用パラメータ

        /// <summary>モード</summary>
        public LabelList.ReportMode Mode { get; set; }

        /// <summary>アクション文字列</summary>
        public string Act { get; set; }

        /// <summary>戻るアクション文字列</summary>
        public string ReturnAct { get; set; }

        /// <summary>アクションモード</summary>
        public string ActMode { get; set; }

        /// <summary>コントローラ名</summary>
        public string ControllerName { get; set; }

        /// <summary>元画面モード</summary>
        public LabelList.ReportMode RetrunMode { get; set; }

        /// <summary>元コントローラ名</summary>
        public string RetrunControllerName { get; set; }

        /// <summary>元アクション名</summary>
        public string RetrunActionMethod { get; set; }

        /// <summary>元画面検索条件文字列</summary>
        public string RetrunParam { get; set; }

        /// <summary>参照票id</summary>
        public string TopId { get; set; }

        #endregion

        #region ラベル関連
        /// <summary>ラベルID</summary>
        public string LabelID { get; set; }

        /// <summary>ラベルリスト</summary>
        public List<Label> Labels { get; set; }

        /// <summary>ラベル選択リスト</summary>
        public string LabelSelectID { get; set; }

        /// <summary>マスタラベルデータモデル</summary>
        public mst_label_def mst_label { get; set; }

        /// <summary>ラベル登録と更新エラーか</summary>
        public string IsLabelError { get; set; }

        /// <summary>アクション</summary>
        public string LabelAct { get; set; }

        /// <summary>ラベルモード</summary>
        public string LabelCreateMode { get; set; }
        public string LabelParentString { get; set; }
        /// <summary>リンクモード</summary>
        public LabelList.ReportMode LabelMode { get; set; }
        #endregion

        #region Custmaster
        /// <summary>ページ数</summary>
        public int PageIndex { get; set; }
        /// <summary>ページサイズ</summary>
        public int PageSize { get; set; }
        /// <summary>ページリスト</summary>
        public SelectListEx PageSizeList { get; set; }
        /// <summary>ページネーション付き一覧</summary>
        public PaginatedList<CustomMasterData> CustomMasterList { get; set; }

        /// <summary>チェックdefトップID</summary>
        public string ChkDefTopID { get; set; }

        /// <summary>寿命</summary>
        public string UseEndDate { get; set; }

        /// <summary>器リスト</summary>
        public SelectListEx UseEndDateList { get; set; }

		/// <summary>マスタ名</summary>
		[Display(ResourceType = typeof(IRResources.IRResource), Name = "serach")]
		public string SearchLabelName { get; set; }
        #endregion

        #region リンク用ラベル
        #region Controller、View等遷移用パラメータ

        /// <summary>リンクが貼られているかどうか</summary>
        public List<Label> LinkLabels { get; set; }

        /// <summary>チェックされたリンクラベルID</summary>
        public string ChkLinkLabelID { get; set; }

        /// <summary>リンクされたリンクラベル</summary>
        public string LinkLabelStatus { get; set; }

        #endregion
        #endregion

        #region 条件
        /// <summary>マスタ名</summary>
        public string SearchMasterName { get; set; }
        /// <summary>マスタキー</summary>
        public string SearchMasterKey { get; set; }

        /// <summary>備考</summary>
		public string SearchRemarks { get; set; }

        /// <summary>携帯保存可否0.携帯登録不可 1.携帯登録可</summary>
        public string SearchMobileSave { get; set; }

        /// <summary>携帯保存可否器リスト</summary>
        public SelectListEx SearchMobileSaveList { get; set; }

        /// <summary>登録者</summary>
        [Display(ResourceType = typeof(IRResources.IRResource), Name = "DefReportResource_entryUser")]
        public string SearchRegistUser { get; set; }

        /// <summary>登録時刻（開始）</summary>
        [Display(ResourceType = typeof(IRResources.IRResource), Name = "DefReportResource_entryDate")]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd}", ApplyFormatInEditMode = true)]
        public DateTime? SearchRegistTimeFrom { get; set; }

        /// <summary>登録時刻（終了）</summary>
        [Display(ResourceType = typeof(IRResources.IRResource), Name = "DefReportResource_entryDate")]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd}", ApplyFormatInEditMode = true)]
        public DateTime? SearchRegistTimeTo { get; set; }

        /// <summary>更新者</summary>
        [Display(ResourceType = typeof(IRResources.IRResource), Name = "DefReportResource_updateUser")]
        public string SearchUpdateUser { get; set; }

        /// <summary>更新時刻（開始）</summary>
        [Display(ResourceType = typeof(IRResources.IRResource), Name = "DefReportResource_updateDate")]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd}", ApplyFormatInEditMode = true)]
        public DateTime? SearchUpdateTimeFrom { get; set; }

        /// <summary>更新時刻（終了）</summary>
        [Display(ResourceType = typeof(IRResources.IRResource), Name = "DefReportResource_updateDate")]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd}", ApplyFormatInEditMode = true)]
        public DateTime? SearchUpdateTimeTo { get; set; }

        #endregion
        #region 図面未選択エラー出力用一時リスト
        /// <summary>円筒ラベルが付与されていない図面ID格納用リスト</summary>
        public List<string> WrongIdList { get; set; }
        #endregion
        #region 図面選択変数
        /// <summary>円筒一覧チェック用（不一致判断用）</summary>
        public string ChkSelectDocID { get; set; }
        /// <summary>
        /// 参照権限一覧モデル
        /// </summary>
        public GroupRoleManager RoleManager { get; set; }
        /// <summary>
        /// 図面一覧モデルコンストラクタ
        /// </summary>
        public CustomMasterIndexModel()
        {
            // Labels and WrongIdList start as empty lists, so they can be appended to without a
            // null check. Other lists, such as LinkLabels and CustomMasterList, stay null until
            // they are assigned.
            Labels = new List<Label>();
            WrongIdList = new List<string>();
            // ActMode starts as an empty string rather than null, so string comparisons on it do
            // not need a null guard.
            ActMode = String.Empty;
            RoleManager = new GroupRoleManager();
			// Passes these five column keys to the SortableListModel base class as the columns
			// this list may be sorted by. Adding a sortable column to the screen means adding its
			// key here.
			this.AddSpecificSortableColumns(new string[] { "MASTER_ID", "MASTER_NAME", "MASTER_KEY", "MOBILE_SAVE", "EXPIRE" });
		}
        #endregion

        #region Implementation of IValidatableObject

        /// <summary>
        /// <see cref="IValidatableObject"/>を実装し、独自のバリデーションを定義する
        /// </summary>
        /// <param name="validationContext">Validationコンテキスト</param>
        /// <returns>ValidationResultのリスト（LINQにより必要なプロパティのみをSelectするメソッドで利用しているため、IEnumerableで返している）</returns>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            //  登録時刻
            if (this.SearchRegistTimeFrom != null && this.SearchRegistTimeTo != null && this.SearchRegistTimeFrom > this.SearchRegistTimeTo)
            {
                // Runs only when both registration dates are set and From is strictly later than
                // To. Equal dates pass, and an open range with one side null passes. For example,
                // From 2014/08/01 and To 2014/07/31 yields this error, tied to
                // SearchRegistTimeFrom so the message shows against the start field.
                yield return new ValidationResult(IRResources.IRResource.entryDateError, new string[] { "SearchRegistTimeFrom" });
            }
			
            //  更新時刻
            if (this.SearchUpdateTimeFrom != null && this.SearchUpdateTimeTo != null && this.SearchUpdateTimeFrom > this.SearchUpdateTimeTo)
            {
                // Checked separately from the registration range, so a single request can yield
                // two errors. With From 2014/08/01 and To 2014/07/31 on both ranges, both messages
                // are returned.
                yield return new ValidationResult(IRResources.IRResource.updateDateError, new string[] { "SearchUpdateTimeFrom" });
            }
        }

        #endregion
    }

    /// <summary>
    /// カスタムマスタデータプロパティ拡張用
    /// </summary>
    [Serializable()]
    public class CustomMasterData : mst_custom_master
    {
        /// <summary>ラベルリスト</summary>
        public List<mst_label_def> labels { get; set; }

        /// <summary>
        /// Extends the custom master row with the labels attached to it, for display in the
        /// paginated list.
        /// </summary>
        public CustomMasterData()
        {
            // The label list starts empty, so a master with no labels has a zero-count list rather
            // than null.
            labels = new List<mst_label_def>();
        }
    }
}
