/*
 * Serializable view model for the report edit screen. It carries the report's top record, its
 * definition and options, a page of sheets, the cluster rows, and the option lists that fill the
 * screen's settings controls. It also holds paging and sort state for the cluster change-history
 * list, along with approval, manual-numbering and error values that travel with the screen. The
 * constructor creates only the cluster list, the role manager and the paging object. Every other
 * reference-typed property, including rep_sheets, ClusterHistoryList and all select lists, stays
 * null until the code that builds the model assigns it.
 */
using Wellarix.Standard;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.API.Utility;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Biz.API;

namespace ConMasManager.Models {
    /// <summary>
    /// 
    /// InputReportEditTopModel
    /// 
    /// </summary>
    [Serializable]
    public class InputReportEditTopModel : EditTopModel {

		/// <summary>
		/// 編集要求
		/// </summary>
		public string isCanceled { get; set; }

        /// <summary>
        /// 報告書トップテーブル
        /// </summary>
        public rep_top rep_top { get; set; }

        /// <summary>
        /// 定義トップテーブル
        /// </summary>
        public def_top def_top { get; set; }

        /// <summary>
        /// 報告書トップオプション
        /// </summary>
        public rep_top_option rep_top_option { get; set; }

        /// <summary>
        /// 報告書シートテーブル
        /// </summary>
        public PaginatedList<rep_sheet> rep_sheets { get; set; }

        /// <summary>
        /// 報告書クラスタテーブル
        /// </summary>
        public List<rep_cluster> rep_clusters { get; set; }
		
		/// <summary>
		/// Single-select option lists for the report's settings controls. None of them is created
		/// in the constructor, so each one is null until it is assigned.
		/// </summary>
		public SelectListEx AutoGenList { get; set; }
		public SelectListEx AutoSelectGenList { get; set; }
		public SelectListEx PublicStatusList { get; set; }
		public SelectListEx MobileSaveList { get; set; }
		public SelectListEx RemarksEditList { get; set; }


		/// <summary>
		/// The mail and webhook templates for the complete and edit events use single-select lists.
		/// The direct templates use MultiSelectListEx, so they can hold several chosen items.
		/// </summary>
		public SelectListEx MailCompleteTempleteList { get; set; }
		public SelectListEx MailEditTempleteList { get; set; }
		public MultiSelectListEx DirectCompleteTempleteList { get; set; }
		public MultiSelectListEx DirectEditTempleteList { get; set; }
		public SelectListEx WebhookCompleteTempleteList { get; set; }
		public SelectListEx WebhookEditTempleteList { get; set; }
		/// <summary>
		/// 完了提出済みのフラグ
		/// </summary>
		public bool IsComplete { get; set; }

		/// <summary>
		/// 完了編集有効管理者かどうか
		/// </summary>
		public bool IsCompleteSuperManager { get; set; }
		
        /// <summary>
        /// 報告書トップテーブルの一覧
        /// </summary>
        public List<rep_top> RepTops { get; set; }

        /// <summary>
        /// Two more single-select lists that are also left null by the constructor. Whoever fills
        /// the model must assign them before the view reads them.
        /// </summary>
        public SelectListEx OutputSettingList { get; set; }
        public SelectListEx MobileReportSaveList { get; set; }

        /// <summary>
        /// 出力データ種類
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = nameof(Wellarix.BrilaTra.Properties.IRResources.IRResource.CsvAutoType))]
        public bool CsvAutoType { get; set; }

        /// <summary>
        /// 出力データ
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = nameof(Wellarix.BrilaTra.Properties.IRResources.IRResource.CsvDataOutputType))]
        public bool CsvDataOutputType { get; set; }

		public bool IsLayer { get; set; }

		//初期状態判定表示フラグ
		public bool IsInitJudgeDisplay { get; set; }
		public bool isForciblyFontSize { get; set; }
		/// <summary>
		/// Unlike the SelectListEx properties above, these are plain lists of SelectListExItem. The
		/// constructor does not create them, so they are null until assigned.
		/// </summary>
		public List<SelectListExItem> YesNoList { get; set; }
		public List<SelectListExItem> ClusterHistoryLevelList { get; set; }
        public List<SelectListExItem> ColorListNoBlank { get; set; }
        public List<SelectListExItem> RequiredCheckModeList { get; set; }
        public List<SelectListExItem> RequiredSaveModeList { get; set; }

        /// <summary>
        /// グループ
        /// </summary>
        public GroupRoleManager RoleManager { get; set; }


		/// <summary>
		/// クラスタ履歴データ
		/// </summary>
		public PaginatedList<ClusterHistoryData> ClusterHistoryList { get; set; }

		/// <summary>
		/// Holds the paging and sort state for ClusterHistoryList. The constructor creates it and
		/// limits the sortable history columns to a fixed set, so sorting by any other column name
		/// falls outside that set.
		/// </summary>
		public PageIndexModel PageData { get; set; }


        /// <summary>
        /// Plain flag with no default other than false. Nothing in this model reads or sets it.
        /// </summary>
        public bool IsNoneCount { get; set; }

        /// <summary>
        /// 手動採番を何もせずに実行できるかどうか
        /// </summary>
        public ManualNumberingStatus ManualNumberingStatus { get; set; }


        /// <summary>
        /// 処理モード"add":追加else編集"upd"または"wrk"
        /// </summary>
        public string actMode { get; set; }


		/// <summary>
		/// メッセージと戻りURLのため、エラーコード
		/// </summary>
		public string ErrorCode { get; set; }

        /// <summary>
        /// メッセージと戻りURLのため、承認操作モード
        /// </summary>
        public string EnableHistorySetting { get; set; }

        /// <summary>
        /// メッセージと戻りURLのため／画面用
        /// </summary>
        public string ApprovalErrorMessage { get; set; }

        /// <summary>
        /// 承認ステータス（再編集か、中 止か）
        /// </summary>
        public string approveEditStatus { get; set; }

        /// <summary>
        /// シートID（承認用）
        /// </summary>
        public int approveRepSheetId { get; set; }

        /// <summary>
        /// クラスターID（承認用）
        /// </summary>
        public int approveClusterId { get; set; }

        /// <summary>
        /// 再編集統一のコメント
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = nameof(Wellarix.BrilaTra.Properties.IRResources.IRResource.approveComment))]
        public string approveComment { get; set; }

        /// <summary>
        /// モバイルダウンロード時の識別状態
        /// </summary>
        public string approveIdentificationState { get; set; }

        /// <summary>
        /// 再編集理由リスト
        /// </summary>
        public SelectListEx EditStatusList { get; set; }

        /// <summary>
        /// ページのインデックス
        /// </summary>
        public int pageIndex { get; set; }

        /// <summary>
        /// Creates only rep_clusters, RoleManager and PageData. Code that reads rep_clusters can
        /// add to it without a null check, but the other collection and list properties need
        /// assigning first.
        /// </summary>
        public InputReportEditTopModel() {
            rep_clusters = new List<rep_cluster>();
            RoleManager = new GroupRoleManager();

            // PageData must exist before its sortable columns and default direction are
            // configured. Assigning it after those calls would throw a NullReferenceException.
            PageData = new PageIndexModel();
            // 履歴の並び順の制御
            PageData.SetSpecificSortableColumns(new string[] {
                "SYS_UPDATE_TIME"
                , "SYS_UPDATE_USER", "REP_SHEET_NO"
                , "REP_SHEET_NAME"
                , "CLUSTER_ID"
                , "CLUSTER_NAME"
                , "INPUT_VALUE"
                , "EDIT_TIME"
                , "EDIT_USER"
                , "GPS"
                , "COMMENT_VALUE"
                , "CHANGE_REASON"
            });
            // Sets the default direction for the history sort to ascending, as the string "ASC",
            // once the fixed column set has been registered.
            PageData.DefaultSortDirection = "ASC";
        }

        


    }
}
