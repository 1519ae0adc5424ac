using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.ComponentModel.DataAnnotations;
using Wellarix.Standard;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
  /// <summary>
  /// カスタムマスタアップロードモデル
  /// </summary>
  [Serializable]
  public class CustomMasterUploadModel
  {
    /// <summary>
    /// DBコネクション管理クラス
    /// </summary>
    public ConnectionManager _connectionManager { get; set; }

    /// <summary>
    /// 文字コード選択リスト
    /// </summary>
    public SelectListEx EncodingTypeList { get; set; }

    /// <summary>
    /// 文字コード
    /// </summary>
    public string EncodingType { get; set; }

    /// <summary>
    /// ファイルタイプ選択リスト
    /// </summary>
    public SelectListEx FileTypeList { get; set; }

    /// <summary>
    /// ファイルタイプ
    /// </summary>
    public string FileType { get; set; }

    /// <summary>
    /// XML-CONMASデータ
    /// </summary>
    public XElementEx XConMas { get; set; }

    /// <summary>
    /// ファイルエラー
    /// </summary>
    public string FileError { get; set; }

    /// <summary>
    /// 実行対象モード(0:選択待ち 1:作成モード 2:編集モード)
    /// </summary>
    public DetailModeType DetailsMode { get; set; }

    /// <summary>
    /// 編集権限
    /// </summary>
    public enum DetailModeType
    {
      /// <summary>
      /// Values 0, 1 and 2 match the mode numbers in the DetailsMode comment; keep them fixed if
      /// they are posted or stored as integers.
      /// </summary>
      Search = 0,
      Create = 1,
      Edit = 2,
    }

    /// <summary>
    ///  動作制御
    /// </summary>
    public string act { get; set; }

    /// <summary>
    /// 実行結果
    /// </summary>
    public string result { get; set; }

    /// <summary>
    /// コントロール選択リスト(動作制御)
    /// </summary>
    public LabelList.ReportMode mode { get; set; }

    /// <summary>
    /// 入力値情報
    /// </summary>
    public mst_report_document Document { get; set; }

    /// <summary>
    /// ラベル情報リスト
    /// </summary>
    public List<Label> labels { get; set; }

    public SelectListEx ReferenceTypeList { get; set; }

    public SelectListEx ReferenceTypeListUrl { get; set; }

    /// <summary>
    /// Temporary path where the uploaded document is saved.
    /// </summary>
    public string DocumentSaveTempPath { get; set; }
    /// <summary>
    /// 削除対象ID
    /// </summary>
    public string DeleteObjectId { get; set; }

    /// <summary>
    /// 権限一覧コンボボックス用
    /// </summary>
    public List<SelectListExItem> SelectRoleListItem { get; set; }

    /// <summary>
    /// 登録してある権限メニュー一覧用
    /// </summary>
    public List<mst_group> GroupRole { get; set; }

    /// <summary>
    /// なしの選択肢用
    /// </summary>
    [Display(ResourceType = typeof(IRResource), Name = "NoneRoleSetting")]
    public bool IsRoleNone { get; set; }

    /// <summary>
    /// 一番下の権限を使用するチェック用
    /// </summary>
    [Display(ResourceType = typeof(IRResource), Name = "bottom_layer")]
    public bool IsBottomLayer { get; set; }

    /// <summary>
    /// Flag for an automatic numbering failure, kept apart from FileError.
    /// </summary>
    public bool IsAutoRequestError { get; set; }

    /// <summary>
    /// Lists and Document are created here so views can enumerate them at once. autoRequestInfo,
    /// XConMas and the select lists stay null until a caller sets them.
    /// </summary>
    public CustomMasterUploadModel()
    {
      this.Document = new mst_report_document();
      this.labels = new List<Label>();
      GroupRole = new List<mst_group>();
      SelectRoleListItem = new List<SelectListExItem>();
    }


    /// <summary>
    /// 自動採番用モデル
    /// </summary>
    public AutoRequest autoRequestInfo { get; set; }

    /// <summary>
    /// State carried across the automatic numbering requests. It is marked Serializable so it can
    /// be stored between requests together with the outer model.
    /// </summary>
    [Serializable]
    public class AutoRequest
    {
      /// <summary>
      /// 自動採番インデックス
      /// </summary>
      public int AutoRequestIndex { get; set; }
      /// <summary>
      /// 自動採番リクエスト回数
      /// </summary>
      /// <value>
      /// The auto request maximum.
      /// </value>
      public int AutoRequestMax { get; set; }
      /// <summary>
      /// 自動採番リスト
      /// </summary>
      /// <value>
      /// The csv list.
      /// </value>
      public List<string> CsvList { get; set; }
      /// <summary>
      /// Pageコード
      /// </summary>
      /// <value>
      /// Pageコード
      /// </value>
      public int PageCode { get; set; }

      /// <summary>
      /// User ID recorded with each automatic numbering request.
      /// </summary>
      public string UserId { get; set; }

      /// <summary>
      /// Terminal recorded with each automatic numbering request.
      /// </summary>
      public string Terminal { get; set; }
      /// <summary>
      /// 画像リスト
      /// </summary>
      public Dictionary<string, string> ImageList { get; set; }

      /// <summary>
      /// 最下層
      /// </summary>
      /// <value>
      /// 最下層
      /// </value>
      public bool IsBottomLayer { get; set; }

    }

  }

  /// <summary>
  /// カスタムマスタ全文模モデル
  /// </summary>
  [Serializable]
  public class CustomMasterEditModel : ModelBase
  {
    /// <summary>
    /// 編集権限
    /// </summary>
    public enum DetailModeType
    {
      /// <summary>
      /// This nested enum is separate from CustomMasterUploadModel.DetailModeType even though the
      /// values match. The two types cannot be assigned to each other without a cast.
      /// </summary>
      Search = 0,
      Create = 1,
      Edit = 2,
    }
    /// <summary>
    ///  動作制御
    /// </summary>
    public DetailModeType DetailsMode { get; set; }

    /// <summary>
    ///  動作制御
    /// </summary>
    public string act { get; set; }

    /// <summary>
    /// 実行結果
    /// </summary>
    public string result { get; set; }

    /// <summary>
    /// コントロール選択リスト(動作制御)
    /// </summary>
    public LabelList.ReportMode mode { get; set; }

    /// <summary>
    /// マスタ
    /// </summary>
    public mst_custom_master Master { get; set; }

    /// <summary>
    /// ラベル情報リスト
    /// </summary>
    public List<Label> labels { get; set; }

    /// <summary>
    /// 削除対象ID
    /// </summary>
    public string DeleteObjectId { get; set; }


    /// <summary>
    /// 権限一覧コンボボックス用
    /// </summary>
    public List<SelectListExItem> SelectRoleListItem { get; set; }

    /// <summary>
    /// 登録してある権限メニュー一覧用
    /// </summary>
    public List<mst_group> GroupRole { get; set; }
    /// <summary>
    /// 権限一覧表示用
    /// </summary>
    public PaginatedList<mst_group> GroupRolePage { get; set;  }

    /// <summary>
    /// ページング用モデル
    /// </summary>
    public PageIndexModel PageData { get; set; }

    /// <summary>
    /// 検索権限モデル
    /// </summary>
    public GropuSearchModel GroupSearchData { get; set; }
    /// <summary>
    /// なしの選択肢用
    /// </summary>
    [Display(ResourceType = typeof(IRResource), Name = "NoneRoleSetting")]
    public bool IsRoleNone { get; set; }

    /// <summary>
    /// 現権限をクリアするチェック用
    /// </summary>
    public bool IsCurrentRoleNone { get; set; }

    /// <summary>
    /// 検索中走査用
    /// 検索条件のSelectListExItem.Text
    /// </summary>
    public string SearchRecordKey { get; set; }

    /// <summary>
    /// 検索中走査用
    /// 検索条件のtext_search_xmlにManagerGroup等
    /// </summary>
    public string SearchRecordValue { get; set; }

    /// <summary>
    /// 検索中走査用
    /// なし、一型、すべてのラジオボタンの値
    /// </summary>
    public string SearchType { get; set; }

    /// <summary>
    /// Masterから解析したXML-MASTERを取得します。
    /// </summary>
    public XElementEx XMaster
    {
      // Returns null instead of throwing when Master, its XMaster, the masters element or its
      // first master child is missing, so views can test for null. Only the first master element
      // is wrapped; any later siblings are ignored.
      get
      {
        if (this.Master == null) return null;
        if (this.Master.XMaster == null) return null;
        var xMasters = this.Master.XMaster.Element("masters");
        if (xMasters == null) return null;
        var xMaster = xMasters.Element("master");
        if (xMaster == null) return null;
        return new XElementEx(xMaster);
      }
    }

    /// <summary>
    /// Masterから解析したXML-RECORDを取得します。
    /// </summary>
    public XElementEx XRecord
    {
      // Mirrors XMaster for the record side: null at the first missing level, and only the first
      // record element under records is used.
      get
      {
        if (this.Master == null) return null;
        if (this.Master.XRecord == null) return null;
        var xRecords = this.Master.XRecord.Element("records");
        if (xRecords == null) return null;
        var xRecord = xRecords.Element("record");
        if (xRecord == null) return null;
        return new XElementEx(xRecord);
      }
    }

    /// <summary>
    /// プレビューを表示可能かを取得します。
    /// </summary>
    public bool CanPreview
    {
      // Preview needs the master definition plus some record data. An explicit record wins;
      // otherwise a defaultRecord child of the master is enough. Without a master, preview is
      // always false, even if a record exists.
      get
      {
        var xMaster = XMaster;
        if (xMaster == null) return false;
        var xRecord = XRecord;
        if (xRecord != null) return true;
        var xDefaultRecord = xMaster.Element("defaultRecord");
        if (xDefaultRecord != null) return true;
        return false;
      }
    }

    /// <summary>
    /// Collections and paging models are created up front so the view and model binding never meet
    /// a null list. Master starts empty, so XMaster and XRecord return null and CanPreview is false
    /// until data is loaded.
    /// </summary>
    public CustomMasterEditModel()
    {
      this.Master = new mst_custom_master();
      this.labels = new List<Label>();
      GroupRole = new List<mst_group>();
      SelectRoleListItem = new List<SelectListExItem>();
      PageData = new PageIndexModel();
      GroupRolePage = new PaginatedList<mst_group>();
      GroupSearchData = new GropuSearchModel();
    }
  }

  /// <summary>
  /// カスタムマスタログモデル
  /// </summary>
  [Serializable]
  public class CustomMasterLogModel
  {
    /// <summary>
    ///  動作制御
    /// </summary>
    public LabelList.ReportMode mode { get; set; }

    /// <summary>
    /// 検索情報
    /// </summary>
    public log_master_where WhereData { get; set; }

    /// <summary>
    /// ページサイズ選択リスト
    /// </summary>
    public SelectListEx PageSizeList { get; set; }

    /// <summary>
    /// ログ情報
    /// </summary>
    public PaginatedList<log_master> logList { get; set; }
    /// <summary>
    /// マスタ
    /// </summary>
    public mst_custom_master Master { get; set; }

    /// <summary>
    /// 現権限をクリアするチェック用
    /// </summary>
    public bool IsCurrentRoleNone { get; set; }
    /// <summary>
    /// The constructor sets up Master, logList and WhereData so a view can read them before any
    /// search runs.
    /// </summary>
    public CustomMasterLogModel()
    {
      this.Master = new mst_custom_master();
      this.logList = new PaginatedList<log_master>();
      this.WhereData = new log_master_where();
      // Only these columns may be chosen as the log sort key. LOG_ID is not in the list but is the
      // default, so the first listing sorts by LOG_ID until the user picks one of these.
      this.WhereData.SetSpecificSortableColumns(new
         string[] { "LOG_DATE", "LOG_USER", "LOG_USER_NAME", "DOCUMENT_TOP_ID",
                    "LOG_TERM", "LOG_TERM_NAME" });
      // Default sort column used when no sortable column has been selected.
      this.WhereData.DefaultSortColumn = "LOG_ID";
    }
  }

  /// <summary>
  /// Search conditions for the master log list. It extends log_master so the same fields serve as
  /// filters, and adds the paging state. PageSize is expected to come from PageSizeList.
  /// </summary>
  [Serializable]
  public class log_master_where : log_master
  {
    /// <summary>
    /// ページ番号
    /// </summary>
    public int PageIndex { get; set; }

    /// <summary>
    /// ページサイズ
    /// </summary>
    [Display(ResourceType = typeof(IRResource), Name = "pageSize")]
    public int PageSize { get; set; }
  }

  /// <summary>
  /// マスタ権限モデル
  /// カスタムメニューで使用
  /// </summary>
  public class CustomMenuRoleModel : ModelBase
  {
    /// <summary>
    /// 編集権限
    /// </summary>
    public enum DetailModeType
    {
      /// <summary>
      /// Separate type again; keep its numbers in step with the other DetailModeType enums if views
      /// post them as integers.
      /// </summary>
      Search = 0,
      Create = 1,
      Edit = 2,
    }

    /// <summary>
    ///  動作制御
    /// </summary>
    public DetailModeType DetailsMode { get; set; }

    /// <summary>
    ///  動作制御
    /// </summary>
    public string act { get; set; }

    /// <summary>
    /// 実行結果
    /// </summary>
    public string result { get; set; }

    /// <summary>
    /// コントロール選択リスト(動作制御)
    /// </summary>
    public LabelList.ReportMode mode { get; set; }

    /// <summary>
    /// メニューID
    /// </summary>
    public int MenuId { get; set; }

    /// <summary>
    /// 削除対象ID
    /// </summary>
    public string DeleteObjectId { get; set; }


    /// <summary>
    /// 権限一覧コンボボックス用
    /// </summary>
    public List<SelectListExItem> SelectRoleListItem { get; set; }

    /// <summary>
    /// 登録してある権限メニュー一覧用
    /// </summary>
    public List<mst_group> GroupRole { get; set; }
    /// <summary>
    /// 権限一覧表示用
    /// </summary>
    public PaginatedList<mst_group> GroupRolePage { get; set; }

    /// <summary>
    /// ページング用モデル
    /// </summary>
    public PageIndexModel PageData { get; set; }

    /// <summary>
    /// 検索権限モデル
    /// </summary>
    public GropuSearchModel GroupSearchData { get; set; }
    /// <summary>
    /// なしの選択肢用
    /// </summary>
    [Display(ResourceType = typeof(IRResource), Name = "NoneRoleSetting")]
    public bool IsRoleNone { get; set; }

    /// <summary>
    /// 現権限をクリアするチェック用
    /// </summary>
    public bool IsCurrentRoleNone { get; set; }

    /// <summary>
    /// 検索中走査用
    /// 検索条件のSelectListExItem.Text
    /// </summary>
    public string SearchRecordKey { get; set; }

    /// <summary>
    /// 検索中走査用
    /// 検索条件のtext_search_xmlにManagerGroup等
    /// </summary>
    public string SearchRecordValue { get; set; }

    /// <summary>
    /// 検索中走査用
    /// なし、一型、すべてのラジオボタンの値
    /// </summary>
    public string RoleStatus { get; set; }

     /// <summary>
     /// Same null-avoiding setup as CustomMasterEditModel, but there is no master here; the menu is
     /// identified only by MenuId.
     /// </summary>
     public CustomMenuRoleModel()
    {
      GroupRole = new List<mst_group>();
      SelectRoleListItem = new List<SelectListExItem>();
      PageData = new PageIndexModel();
      GroupRolePage = new PaginatedList<mst_group>();
      GroupSearchData = new GropuSearchModel();
    }
  }
}
