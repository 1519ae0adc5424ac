using static Wellarix.BrilaTra.Common.MailSend.MailSenderBase;
using Wellarix.BrilaTra.Model;
using System;
using System.ComponentModel.DataAnnotations;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Common;

namespace ConMasManager.Models
{
    /// <summary>
    /// 「メール送信ログ」画面のモデル。
    /// </summary>
    /// <seealso cref="ConMasManager.Models.SystemModel" />
    [System.Serializable]
    public class SystemMailSendLogModel : SystemModel
    {
        /// <summary>
        /// 画面の表示項目
        /// </summary>
        public PaginatedList<MailSendLog> SendLogList { get; set; }

        /// <summary>
        /// ページネーション情報
        /// </summary>
        public PageIndexModel PageData { get; set; }

        /// <summary>
        /// 検索項目
        /// </summary>
        public MailSendLogSearchData WhereData { get; set; }

        /// <summary>
        /// 再送信したいメール送信ログ
        /// </summary>
        public string resendLogId { get; set; }

        /// <summary>
        /// ダウンロードファイル取得上限数
        /// </summary>
        public int LimitOfDownloadCount { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SystemMailSendLogModel()
        {
            // The list and paging objects are created up front so the view can render before any
            // search has run.
            this.SendLogList = new PaginatedList<MailSendLog>();
            this.PageData = new PageIndexModel();
            // This replaces the base SYS_* columns. An invalid sort column falls back to
            // SEND_TIME, and the direction fallback stays DESC because it is not overridden here.
            PageData.SetSpecificSortableColumns(new string[] { "SEND_TIME", "STATUS", "NOTIFICATION_TYPE", "TEMPLATE_ID", "DESTINATION", "SUBJECT", "CONTENT", "ERROR_MESSAGE" });
            // Must be set before SortColumn receives input, or the fallback stays SYS_UPDATE_TIME.
            PageData.DefaultSortColumn = "SEND_TIME";
            WhereData = new MailSendLogSearchData();
        }
    }

    /// <summary>
    /// 「メール送信ログ」画面検索部分のモデル。
    /// </summary>
    [System.Serializable]
    public class MailSendLogSearchData
    {
        /// <summary>
        /// 送信日時From
        /// </summary>
        public DateTime? SendTimeFrom { get; set; }

        /// <summary>
        /// 送信日時FromHour
        /// </summary>
        public DateTime? SendTimeFromHour { get; set; }

        /// <summary>
        /// 送信日時To
        /// </summary>
        public DateTime? SendTimeTo { get; set; }

        /// <summary>
        /// 送信日時ToHour
        /// </summary>
        public DateTime? SendTimeToHour { get; set; }

        /// <summary>
        /// ステータス「成功」かどうか
        /// </summary>
        public bool StatusSuccess { get; set; }

        /// <summary>
        /// ステータス「失敗」かどうか
        /// </summary>
        public bool StatusFailure { get; set; }

        /// <summary>
        /// 種別「申請」かどうか
        /// </summary>
        public bool NotificationTypeApply { get; set; }

        /// <summary>
        /// 種別「差戻し」かどうか
        /// </summary>
        public bool NotificationTypeRemand { get; set; }

        /// <summary>
        /// 種別「承認」かどうか
        /// </summary>
        public bool NotificationTypeApprove { get; set; }

        /// <summary>
        /// 種別「編集中断」かどうか
        /// </summary>
        public bool NotificationTypeEdit { get; set; }

        /// <summary>
        /// 種別「作成完了」かどうか
        /// </summary>
        public bool NotificationTypeComplete { get; set; }

        /// <summary>
        /// 種別「変更」かどうか
        /// </summary>
        public bool NotificationTypeChange { get; set; }

        //端末管理に関するフラグ=================
        //端末積み忘れ報告メール
        public bool NotificationTypeTerminal { get; set; }
        //端末積み忘れ対応結果報告メール
        public bool NotificationTypeTerminalApprove { get; set; }
        //端末管理に関するフラグ=================

        //定義書に関するフラグ=================
        //定義書申請メール
        public bool NotificationTypeDefApply { get; set; }
        //定義書差し戻しメール
        public bool NotificationTypeDefRemand { get; set; }
        //定義書承認メール
        public bool NotificationTypeDefApprove { get; set; }
        //定義書に関するフラグ=================

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MailSendLogSearchData()
        {
            // 初期値
            this.StatusSuccess = true;
            // Every status and notification type filter starts as true, so the first view shows
            // all mail. A new notification type flag also needs a true default here, or its logs
            // will be hidden at first.
            this.StatusFailure = true;
            this.NotificationTypeApply = true;
            this.NotificationTypeRemand = true;
            this.NotificationTypeApprove = true;
            this.NotificationTypeEdit = true;
            this.NotificationTypeComplete = true;
            this.NotificationTypeChange = true;
            //端末管理に関するフラグ=================
            this.NotificationTypeTerminal = true;
            // The terminal-related types are on by default, like the others.
            this.NotificationTypeTerminalApprove = true;
            //端末管理に関するフラグ=================

            //定義書メール検索デフォルト=================
            this.NotificationTypeDefApply = true;
            // The definition-form types are on by default, like the others.
            this.NotificationTypeDefRemand = true;
            this.NotificationTypeDefApprove = true;
            //定義書メール検索デフォルト=================
        }
    }

    /// <summary>
    /// 「メール送信ログ」画面表示データクラス
    /// サーバから送信してきたデータでログデータに必要な情報をセットするクラス。
    /// </summary>
    [System.Serializable]
    public class MailSendLog
    {
        /// <summary>
        /// 一覧選択情報
        /// </summary>
        public bool IsSelect { get; set; }

        /// <summary>
        /// ログID
        /// </summary>
        public string LogId { get; set; }

        /// <summary>
        /// 種別
        /// </summary>
        public string NotificationType { get; set; }

        /// <summary>
        /// テンプレートID
        /// </summary>
        public string TemplateId { get; set; }

        /// <summary>
        /// テンプレート名
        /// </summary>
        public string TemplateName { get; set; }

        /// <summary>
        /// 宛先
        /// </summary>
        public MailSendLogDestination Destination { get; set; }

        /// <summary>
        /// 件名
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// 本文
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 本文短縮
        /// </summary>
        public string ContentShortend { get; set; }

        /// <summary>
        /// 優先度
        /// </summary>
        public string Priority { get; set; }

        /// <summary>
        /// 送信日時
        /// </summary>
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        public DateTime? SendTime { get; set; }

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// iReporter ユーザID
        /// </summary>
        public string IreporterUser { get; set; }

        /// <summary>
        /// ステータス
        /// </summary>
        public string Status { get; set; }
    }

}
