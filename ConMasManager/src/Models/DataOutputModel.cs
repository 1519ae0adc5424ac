using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using System.Web.Mvc;
using System.Xml.Linq;
using static Wellarix.BrilaTra.Properties.Resources;

namespace ConMasManager.Models
{
    /// <summary>
    /// View model for the export confirmation screen, marked serializable because instances of
    /// these models can be kept between requests. Each entry of CsvInfo groups the reports chosen
    /// for one form.
    /// </summary>
    [Serializable]
    public class DataOutputConfirmModel
    {
        /// <summary>
        /// CSV出力要求文字列
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "CsvString")]
        public List<string> CsvString { get; set; }
        /// <summary>
        /// 全てのトップが自動出力を保持しているかどうか
        /// </summary>
        public bool IsAutoOutput { get; set; }

        /// <summary>
        /// 報告書出力情報一覧
        /// </summary>
        public List<ResultCsvInfo> CsvInfo { get; set; }
        /// <summary>
        /// 業務権限モデル
        /// </summary>
        public GroupRoleManager RoleManager { get; set; }

        /// <summary>
        /// 改定履歴のページ件数
        /// </summary>
        public int ClusterPageSize { get; set; }

        /// <summary>
        /// データ出力確認画面の初期化処理を行う
        /// </summary>
        public DataOutputConfirmModel()
        {
            // Every list and the role manager start non-null, so a view can enumerate or query
            // them even when no form was chosen.
            CsvString = new List<string>();
            CsvInfo = new List<ResultCsvInfo>();
            RoleManager = new GroupRoleManager();
            // The revision-history list shows 10 rows per page unless a caller sets another size.
            ClusterPageSize = 10;
        }
    }

    /// <summary>
    /// Export details for one form: its id and name, the reports to output, the output layout and
    /// the preview rows. None of these properties is initialised here, so each may be null until
    /// filled.
    /// </summary>
    [Serializable]
    public class ResultCsvInfo
    {
        /// <summary>
        /// 定義書ID
        /// </summary>
        public int DefTopId
        {
            get; set;
        }
        
        /// <summary>
        /// 帳票名
        /// </summary>
        public string DefTopName
        {
            get; set;
        }

        /// <summary>
        /// 出力帳票リスト
        /// </summary>
        public List<TargetReport> TargetReportList
        {
            get; set;
        }
        /// <summary>
        /// 帳票出力設定ファイル
        /// </summary>
        public XElement XOutputLayout
        {
            // The layout is held as an XElement tree rather than as text, so callers read or
            // change it with LINQ to XML.
            get; set;
        }

        /// <summary>
        /// プレビュー用CSV配列
        /// </summary>
        public List<List<string>> PreviewRecords
        {
            // Outer list is rows, inner list is the cell values of one row, in the layout's column
            // order as supplied by the caller.
            get; set;
        }
    }

    /// <summary>
    /// One report in an export; the update date and user are held as display strings, so any
    /// formatting happens before they are stored here.
    /// </summary>
    [Serializable]
    public class TargetReport
    {
        /// <summary>
        /// 帳票ID
        /// </summary>
        public int RepTopId
        {
            get; set;
        }

        /// <summary>
        /// 帳票名
        /// </summary>
        public string RepTopName
        {
            get; set;
        }

        /// <summary>
        /// 最終更新日
        /// </summary>
        public string LastUpdateDate
        {
            get; set;
        }

        /// <summary>
        /// 最終更新者
        /// </summary>
        public string LastUpdateUser
        {
            get; set;
        }
    }

    /// <summary>
    /// Shared detail model for forms and reports; ViewName picks which detail view renders it, and
    /// BackPageId with BackPageLabel drive the return link.
    /// </summary>
    [Serializable]
    public class DataOutputDetailInfoModel
    {
        /// <summary>
        /// データ出力詳細の表示モード
        /// </summary>
        public string Mode { get; set; }

        /// <summary>
        /// 帰り先のアクションに渡すパラメータへのアクション名
        /// </summary>
        public string BackPageId { get; set; }

        /// <summary>
        /// 戻り先ページのラベル
        /// </summary>
        public string BackPageLabel { get; set; }

        /// <summary>
        /// 呼び出し先画面の名称（定義書用or報告書用の詳細画面の名称）
        /// </summary>
        public string ViewName { get; set; }

        /// <summary>
        /// トップ情報
        /// </summary>
        public TopInfo topInfo { get; set; }

        /// <summary>
        /// トップ情報ヘッダ
        /// </summary>
        public TopInfoHeader topInfoHeader { get; set; }

        /// <summary>
        /// シート情報一覧
        /// </summary>
        public PaginatedList<SheetInfo> sheetInfoList { get; set; }

        /// <summary>
        /// 業務権限モデル
        /// </summary>
        public GroupRoleManager RoleManager { get; set; }

        /// <summary>
        /// データ出力設定詳細画面の初期化処理を行う
        /// </summary>
        public DataOutputDetailInfoModel()
        {
            // Strings start empty rather than null so views can compare or print them without null
            // checks.
            BackPageId = string.Empty;
            BackPageLabel = string.Empty;
            ViewName = string.Empty;
            topInfo = new TopInfo();
            topInfoHeader = new TopInfoHeader();
            Mode = string.Empty;
            // An empty paged sheet list lets the view draw an empty table when no sheet has been
            // loaded.
            sheetInfoList = new PaginatedList<SheetInfo>();
            RoleManager = new GroupRoleManager();
        }
    }

    /// <summary>
    /// トップ情報
    /// </summary>
    [Serializable]
    public class TopInfo
    {
        /// <summary>
        /// 帳票ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 帳票名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// シート数
        /// </summary>
        public int SheetCount { get; set; }

        /// <summary>
        /// リビジョン番号
        /// </summary>
        public string RevNO { get; set; }

        /// <summary>
        /// 最終更新者
        /// </summary>
        public string LastUpdateUser { get; set; }

        /// <summary>
        /// 最終更新日時
        /// </summary>
        public string LastUpdateDate { get; set; }
    }

    /// <summary>
    /// トップ情報ヘッダー
    /// </summary>
    [Serializable]
    public class TopInfoHeader
    {
        /// <summary>
        /// 帳票ID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 帳票名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// シート数
        /// </summary>
        public string SheetCount { get; set; }

        /// <summary>
        /// 改定番号
        /// </summary>
        public string RevNO { get; set; }

        /// <summary>
        /// 最終更新者
        /// </summary>
        public string LastUpdateUser { get; set; }

        /// <summary>
        /// 最終更新日時
        /// </summary>
        public string LastUpdateDate { get; set; }
    }

    /// <summary>
    /// シート情報一覧モデル
    /// </summary>
    [Serializable]
    public class SheetInfo
    {
        /// <summary>
        /// シートID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// シート名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// シート番号
        /// </summary>
        public int SheetNo { get; set; }

        /// <summary>
        /// シート行数
        /// </summary>
        public int RowNum { get; set; }

        /// <summary>
        /// 画像URL
        /// </summary>
        public string Image { get; set; }

        /// <summary>
        /// 画像ファイル
        /// </summary>
        public byte[] ImageFile { get; set; }
    }

    /// <summary>
    /// Session key names shared by the export screens. Writer and reader must use the same
    /// constant, so renaming a value loses whatever is already stored under the old key.
    /// </summary>
    [Serializable]
    public class DataOutputSessionConst
    {
        /// <summary>
        /// Key strings are not all spelled the same way as their constant names, so use the
        /// constant rather than a literal.
        /// </summary>
        public const string SESSION_SELECT_DEF_DATA = "SESSION_SELECT_DEF_DATA";
        public const string SESSION_SELECT_DEF_ID = "SESSION_SELECT_DEF_ID";
        public const string SESSION_SELECT_REP_ID = "SESSION_SELECT_REP_ID";
        public const string SESSION_SELECT_REP_DEF_ID = "SESSION_SELECT_REP_DEF_ID";
        public const string SESSION_DEF_INDEX_MODEL = "DataOutputDefIndexModel";
        public const string SESSION_REP_INDEX_MODEL = "DataOutputRepIndexModel";
        public const string SESSION_IS_ALL_REVISION = "SESSION_IS_ALL_REVISION";
        public const string SESSION_COOPERATION_VIEW_LIST_MODEL = "DataOutputCooperationViewListModel";
        public const string SESSION_COOPERATION_VIEW_FIELD = "DataOutputCooperationViewField";

    }
}
