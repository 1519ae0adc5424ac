/*
 * Edit model for a definition's top-level settings. It carries def_top and def_top_option together
 * with the select lists the edit screen needs. Four string properties show def_top's usage start
 * and end dates and times as text: each getter formats the value from def_top on the first read
 * that finds its backing field null, then keeps that text. The setters store the posted value,
 * turning null into an empty string. The constructor only builds the role manager and a page model
 * with a fixed set of sortable columns.
 */
using Wellarix.BrilaTra.API.Data;
using System;
using System.Collections.Generic;
using static Wellarix.BrilaTra.Logic.StaticValues;
using static Wellarix.BrilaTra.Constraint.DefReportConst;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;
using System.ComponentModel.DataAnnotations;

namespace ConMasManager.Models
{
    /// <summary>
    /// 定義書トップ編集用モデル
    /// </summary>
    [Serializable]
    public class DefReportEditTopModel : EditTopModel
    {
        /// <summary>
        /// Backing fields for the four text properties. Null means nothing has been formatted or
        /// set yet, while an empty string means the field was set to blank, and the getters then
        /// stop falling back to def_top.
        /// </summary>
        private string useStartDate;
        private string useEndDate;
        private string useStartTime;
        private string useEndTime;

        /// <summary>
        /// キャンセル制御フラグ
        /// </summary>
        public string isCanceled { get; set; }

        /// <summary>
        /// 定義書情報
        /// </summary>
        public def_top def_top { get; set; }

        /// <summary>
        /// 定義書情報付属情報
        /// </summary>
        public def_top_option def_top_option { get; set; }

        /// <summary>
        /// 定義書シート情報
        /// </summary>
        public PaginatedList<def_sheet> def_sheets { get; set; }

        /// <summary>
        /// 自動出力リスト
        /// </summary>
        public SelectListEx AutoGenList { get; set; }

        /// <summary>
        /// 定義書公開ステータスリスト
        /// </summary>
        public SelectListEx PublicStatusList { get; set; }

        /// <summary>
        /// 自動出力選択リスト
        /// </summary>
        public SelectListEx AutoSelectGenList { get; set; }
        
        /// <summary>
        /// 複製許可リスト
        /// </summary>
        public SelectListEx MobileSaveList { get; set; }

        /// <summary>
        /// 修正点リスト
        /// </summary>
        public SelectListEx RemarksEditList { get; set; }

        /// <summary>
        /// 設定格納リスト
        /// </summary>
        public SelectListEx EditStatusList { get; set; }

        /// <summary>
        /// メール完成時文面テンプレート
        /// </summary>
        public SelectListEx MailCompleteTempleteList { get; set; }
        
        /// <summary>
        /// メール修正時文面テンプレート
        /// </summary>
        public SelectListEx MailEditTempleteList { get; set; }
        
        /// <summary>
        /// ダイレクト完成時文面テンプレート
        /// </summary>
        public MultiSelectListEx DirectCompleteTempleteList { get; set; }
        
        /// <summary>
        /// ダイレクト修正時文面テンプレート
        /// </summary>
        public MultiSelectListEx DirectEditTempleteList { get; set; }
        
        /// <summary>
        /// Webhook完成時文面テンプレート
        /// </summary>
        public SelectListEx WebhookCompleteTempleteList { get; set; }
        
        /// <summary>
        /// Webhook修正時文面テンプレート
        /// </summary>
        public SelectListEx WebhookEditTempleteList { get; set; }

        /// <summary>
        /// 出力設定リスト
        /// </summary>
        public SelectListEx OutputSettingList { get; set; }

        /// <summary>
        /// 複製許可リスト
        /// </summary>
        public SelectListEx MobileReportSaveList { get; set; }

        /// <summary>
        /// 制御状態
        /// </summary>
        public List<SelectListExItem> AvailableList { get; set; }

        /// <summary>
        /// Yes、No
        /// </summary>
        public List<SelectListExItem> YesNoList { get; set; }

        /// <summary>
        /// 改定履歴残し件数
        /// </summary>
        public List<SelectListExItem> ClusterHistoryLevelList { get; set; }

        /// <summary>
        /// 色情報リスト
        /// </summary>
        public List<SelectListExItem> ColorListNoBlank { get; set; }

        /// <summary>
        /// 必須チェックモードリスト
        /// </summary>
        public List<SelectListExItem> RequiredCheckModeList { get; set; }

        /// <summary>
        /// 必須保存モードリスト
        /// </summary>
        public List<SelectListExItem> RequiredSaveModeList { get; set; }

        /// <summary>
        /// 定義書情報
        /// </summary>
        public List<def_top> DefTops { get; set; }

        /// <summary>
        /// 人名確認確認の文面
        /// </summary>
        public string ConfirmDefMessage { get; set; }

        /// <summary>
        /// 人名確認確認のタイプ
        /// </summary>
        public string ConfirmDefUserType { get; set; }

        /// <summary>
        /// 自動保存して確認切り替えフラグ
        /// </summary>
        public string approveEditStatus { get; set; }

        /// <summary>
        /// 定義書詳細モードかどうか
        /// </summary>
        public bool IsDefinitionMode { get; set; }

        /// <summary>
        /// 定義書詳細モードかどうか
        /// </summary>
        public bool IsPrintLayout { get; set; }

        /// <summary>
        /// 自動改ページファイル
        /// </summary>
        public string printLayoutFileName { get; set; }

        /// <summary>
        /// 自動改ページファイルのバージョン
        /// </summary>
        public string printLayoutFileLastWriteTime { get; set; }

        /// <summary>
        /// 利用開始日（画面連携用）
        /// </summary>
        public string UseStartDate
        {
            // def_top is not created by the constructor. Reading this while the backing field is
            // null and def_top is unset throws NullReferenceException, unless the setter has
            // already run.
            get
            {
                // The date is formatted as a four-digit year, two-digit month and two-digit day.
                // In .NET the "/" in a custom format becomes the current culture's date separator,
                // so the output is not always slash-separated.
                if (useStartDate == null)
                    if (def_top.UseStartDate != null)
                        useStartDate = def_top.UseStartDate.Value.ToString ( "yyyy/MM/dd");
                // If def_top.UseStartDate is null, this returns null and the next read tries
                // again, so a date added to def_top later is picked up. Once text is cached, later
                // changes to def_top.UseStartDate are not reflected.
                return useStartDate;
            }
            // The value posted from the screen replaces the derived text and is returned on later
            // reads, without being checked against def_top.
            set
            {
                // Null is stored as an empty string. A field set to null or blank therefore reads
                // back as empty and never falls back to the def_top date again.
                useStartDate = value ?? String.Empty;
            }
        }

        /// <summary>
        ///  利用終了日（画面連携用）
        /// </summary>
        public string UseEndDate
        {
            // This follows the same lazy-format-and-cache rule as UseStartDate, using
            // def_top.UseEndDate instead, and also needs def_top to be set when nothing is cached.
            get
            {
                
                if (useEndDate == null)
                    if (def_top.UseEndDate != null)
                        useEndDate = def_top.UseEndDate.Value.ToString("yyyy/MM/dd");
                // This returns null only while both the cached text and def_top.UseEndDate are
                // null.
                return useEndDate;
            }
            set
            {
                // As with the start date, null becomes empty, so a cleared end date stays empty on
                // later reads.
                useEndDate = value ?? String.Empty;
            }
        }

        /// <summary>
        /// 利用開始時間（画面連携用）
        /// </summary>
        public string UseStartTime
        {
            // This uses the same caching rule as the date properties, but for
            // def_top.UseStartTime.
            get
            {
                // The value is formatted as two-digit hours and minutes around a literal colon;
                // for example, nine hours and five minutes becomes "09:05".
                if (useStartTime == null)
                    if (def_top.UseStartTime != null)
                        useStartTime = def_top.UseStartTime.Value.ToString(@"hh\:mm");
                // This returns null while def_top.UseStartTime is null and nothing has been set,
                // and later reads retry.
                return useStartTime;
            }
            set
            {
                // Null is stored as empty, so the start time is treated as set and def_top is no
                // longer read.
                useStartTime = value ?? String.Empty;
            }
        }
        /// <summary>
        /// 利用終了時間（画面連携用）
        /// </summary>
        public string UseEndTime
        {
            get
            {
                // This uses the same hours-and-minutes format as UseStartTime, applied to
                // def_top.UseEndTime, and only while the backing field is still null.
                if (useEndTime == null)
                    if (def_top.UseEndTime != null)
                        useEndTime = def_top.UseEndTime.Value.ToString(@"hh\:mm");
                return useEndTime;
            }
            set
            {
                // Null is stored as an empty string, which stops later reads from deriving the end
                // time from def_top.
                useEndTime = value ?? String.Empty;
            }
        }

        /// <summary>
        /// 帳票詳細画面で表示する自動採番リセット状態
        /// </summary>
        public RepAutoNumberingResetStatus RepAutoNumberingResetStatus { get; set; }
        /// <summary>
        /// 処理モード
        /// </summary>
        public string actMode { get; set; }
        
        /// <summary>
        /// 呼び出し主なコンドローラ名
        /// </summary>
        public string backController { get; set; }

        /// <summary>
        /// データ出力の連携編集フィルター情報
        /// </summary>
        public searchData CsvSearch { get; set; }

        /// <summary>
        /// 業務権限モデル
        /// </summary>
        public GroupRoleManager RoleManager { get; set; }
        /// <summary>
        /// 部署・端末連携表が変化したか
        /// </summary>
        public bool HasCooperationTable { get; set; }
        /// <summary>
        /// 定義書トップ-定義書など以外の情報[自動採番情報]
        /// </summary>
        public PaginatedList<LogAutoNumbering> AutoNumberingLogList { get; set; }
        /// <summary>
        /// 定義書トップ-定義書など以外の情報[自動出力情報]
        /// </summary>
        public PageIndexModel PageData { get; set; }
        
        /// <summary>
        /// 定義書トップ編集用モデルの初期化
        /// </summary>
        public DefReportEditTopModel()
        {
            //// 報告書に対する業務権限を取得
            RoleManager = new GroupRoleManager();
            // PageData must exist before the sortable columns can be registered on the next line.
            PageData = new PageIndexModel();
            // Registers eight column names as sortable for this page model. AutoNumberingLogList
            // is not created here and stays null, and RepAutoNumberingResetStatus, being a struct,
            // starts with both flags false and a null message.
            PageData.SetSpecificSortableColumns("SYS_UPDATE_TIME", "SYS_UPDATE_USER", "USER_NAME", "DEF_TOP_ID", "REV_NO",
                "PUBLIC_STATUS", "ACTION", "AUTO_NUMBERING_REV_NO");
        }
    }

    /// <summary>
    /// 報告書編集（詳細）画面の自動採番のリセットのステータス
    /// </summary>
    [Serializable]
    public struct RepAutoNumberingResetStatus
    {
        /// <summary>
        /// このステータスで UI の状態変更を指示するかどうか
        /// </summary>
        public bool IsAllowedToDisplay { get; set; }
        /// <summary>
        /// このステータスで自動採番のリセットを許可するかどうか
        /// </summary>
        public bool IsAllowedToExecute { get; set; }
        /// <summary>
        /// リセットボタンのクリック時の確認メッセージ
        /// </summary>
        public string ConfirmMessage { get; set; }
    }
}
