/*
 * Holds the state of a screen that lists direct-mail send logs: a paged log list, paging and sort
 * settings, filter conditions, scroll positions, a log ID chosen for resending, and a CSV download
 * cap. The model's constructor builds the list, paging and filter objects, so a new model can be
 * used before any search runs. The filter object's own constructor turns on every status,
 * notification-type and destination-type checkbox, so a fresh filter excludes no category. Text
 * filters and the four date and time bounds start as null.
 */
using Wellarix.BrilaTra.Common;
using System;

namespace ConMasManager.Models
{
    /// <summary>
    /// ダイレクトメール送信ログ管理画面モデルクラス
    /// </summary>
    [Serializable()]
    public class SystemDirectSendLogModel : SystemModel
    {
        /// <summary>
        /// ダイレクトメール送信ログ一覧（ページング）
        /// </summary>
        public PaginatedList<Wellarix.BrilaTra.Common.DirectSendLog> SendLogList { get; set; }

        /// <summary>
        /// ページ情報
        /// </summary>
        public PageIndexModel PageData { get; set; }

        /// <summary>
        /// 抽出条件情報
        /// </summary>
        public SearchData WhereData { get; set; }

        /// <summary>
        /// スクロール水平位置
        /// </summary>
        public string ScrollXPoint { get; set; }

        /// <summary>
        /// スクロール垂直位置
        /// </summary>
        public string ScrollYPoint { get; set; }

        /// <summary>
        /// 再送対象の履歴ID
        /// </summary>
        public string resendLogId { get; set; }

        /// <summary>
        /// CSVダウンロード上限件数
        /// </summary>
        public int LimitOfDownloadCount { get; set; }

        /// <summary>
        /// Only the list, paging and filter objects are created here. ScrollXPoint, ScrollYPoint
        /// and resendLogId stay null, and LimitOfDownloadCount stays 0 until a caller sets them.
        /// </summary>
        public SystemDirectSendLogModel()
        {
            // Starts with an empty paged list rather than null, so the list can be read before a
            // search fills it.
            SendLogList = new PaginatedList<DirectSendLog>();
            PageData = new PageIndexModel();
            // Gives PageIndexModel the nine column names to treat as sortable. Adding a sortable
            // column to the log list means adding its name here.
            PageData.SetSpecificSortableColumns("SEND_TIME",
                                                "STATUS",
                                                "NOTIFICATION_TYPE",
                                                "TEMPLATE_ID",
                                                "DESTINATION_TYPE",
                                                "DESTINATION_MAIL_ADDRESS",
                                                "DESTINATION_GROUP_TALK_ID",
                                                "CONTENT",
                                                "ERROR_MESSAGE");
            // SEND_TIME is one of the nine names registered above, so the default sort key is
            // itself one of the sortable columns.
            PageData.DefaultSortColumn = "SEND_TIME";

            // Every checkbox default comes from the SearchData constructor below.
            WhereData = new SearchData();
        }
    }

    /// <summary>
    /// 抽出条件情報クラス
    /// </summary>
    [Serializable]
    public class SearchData
    {
        /// <summary>
        /// 送信年月日（From）
        /// </summary>
        public DateTime? SendTimeFrom { get; set; }

        /// <summary>
        /// 送信時分（From）
        /// </summary>
        public DateTime? SendTimeFromHour { get; set; }

        /// <summary>
        /// 送信年月日（To）
        /// </summary>
        public DateTime? SendTimeTo { get; set; }

        /// <summary>
        /// 送信時分（To）
        /// </summary>
        public DateTime? SendTimeToHour { get; set; }
        
        /// <summary>
        /// ステータス（成功ログ表示）
        /// </summary>
        public bool StatusSuccess { get; set; }

        /// <summary>
        /// ステータス（失敗ログ表示）
        /// </summary>
        public bool StatusFailure { get; set; }        

        /// <summary>
        /// メール種別（申請）
        /// </summary>
        public bool NotificationTypeApply { get; set; }

        /// <summary>
        /// メール種別（差戻し）
        /// </summary>
        public bool NotificationTypeRemand { get; set; }

        /// <summary>
        /// メール種別（承認）
        /// </summary>
        public bool NotificationTypeApprove { get; set; }

        /// <summary>
        /// メール種別（編集）
        /// </summary>
        public bool NotificationTypeEdit { get; set; }

        /// <summary>
        /// メール種別（完了）
        /// </summary>
        public bool NotificationTypeComplete { get; set; }

        /// <summary>
        /// メール種別（権限変更）
        /// </summary>
        public bool NotificationTypeChange { get; set; }

        /// <summary>
        /// メール種別（端末解除申請）
        /// </summary>
        public bool NotificationTypeTerminal { get; set; }

        /// <summary>
        /// メール種別（端末解除申請再申請）
        /// </summary>
        public bool NotificationTypeTerminalApprove { get; set; }

        /// <summary>
        /// メール種別（デフォルトルール申請）
        /// </summary>
        public bool NotificationTypeDefApply { get; set; }

        /// <summary>
        /// メール種別（デフォルトルール差戻し）
        /// </summary>
        public bool NotificationTypeDefRemand { get; set; }

        /// <summary>
        /// メール種別（デフォルトルール承認）
        /// </summary>
        public bool NotificationTypeDefApprove { get; set; }

        /// <summary>
        /// スケジュール返答状況未入力メール
        /// </summary>
        public bool NotificationTypeSchedule { get; set; }

        /// <summary>
        /// テンプレート名
        /// </summary>
        public string TemplateName { get; set; }

        /// <summary>
        /// 情報の取得先種別（ダイレクトメール）
        /// </summary>
        public bool DestinationTypeDirect { get; set; }

        /// <summary>
        /// 情報の取得先種別（ログインユーザ）
        /// </summary>
        public bool DestinationTypeLoginUser { get; set; }

        /// <summary>
        /// 情報の取得先種別（申請者）
        /// </summary>
        public bool DestinationTypeApplicant { get; set; }

        /// <summary>
        /// 情報の取得先種別（承認者）
        /// </summary>
        public bool DestinationTypeApprover { get; set; }

        /// <summary>
        /// 情報の取得先種別（クラスターロール所有者）
        /// </summary>
        public bool DestinationTypeClusterRoleHolder { get; set; }

        /// <summary>
        /// 情報の取得先種別（レポートロール所有者）
        /// </summary>
        public bool DestinationTypeReportRoleHolder { get; set; }

        /// <summary>
        /// 情報の取得先種別（備考１）
        /// </summary>
        public bool DestinationTypeReportRemarks1 { get; set; }

        /// <summary>
        /// 情報の取得先種別（備考２）
        /// </summary>
        public bool DestinationTypeReportRemarks2 { get; set; }

        /// <summary>
        /// 情報の取得先種別（備考３）
        /// </summary>
        public bool DestinationTypeReportRemarks3 { get; set; }

        /// <summary>
        /// 情報の取得先種別（備考４）
        /// </summary>
        public bool DestinationTypeReportRemarks4 { get; set; }

        /// <summary>
        /// 情報の取得先種別（備考５）
        /// </summary>
        public bool DestinationTypeReportRemarks5 { get; set; }

        /// <summary>
        /// 情報の取得先種別（備考６）
        /// </summary>
        public bool DestinationTypeReportRemarks6 { get; set; }

        /// <summary>
        /// 情報の取得先種別（備考７）
        /// </summary>
        public bool DestinationTypeReportRemarks7 { get; set; }

        /// <summary>
        /// 情報の取得先種別（備考８）
        /// </summary>
        public bool DestinationTypeReportRemarks8 { get; set; }

        /// <summary>
        /// 情報の取得先種別（備考９）
        /// </summary>
        public bool DestinationTypeReportRemarks9 { get; set; }

        /// <summary>
        /// 情報の取得先種別（備考10）
        /// </summary>
        public bool DestinationTypeReportRemarks10 { get; set; }

        /// <summary>
        /// 情報の取得先種別（クラスターロール文字）
        /// </summary>
        public bool DestinationTypeReportClusterValue { get; set; }

        /// <summary>
        /// 情報の取得先種別（デフォルトルール申請者）
        /// </summary>
        public bool DestinationTypeDefApplicant { get; set; }

        /// <summary>
        /// 情報の取得先種別（デフォルトルール承認者）
        /// </summary>
        public bool DestinationTypeDefApprover { get; set; }

        /// <summary>
        /// 情報の取得先種別（デフォルトルール更新者ロール所有者）
        /// </summary>
        public bool DestinationTypeDefUpdateRole { get; set; }

        /// <summary>
        /// 情報の取得先種別（デフォルトルール新規作成ロール所有者）
        /// </summary>
        public bool DestinationTypeRepCreateRole { get; set; }

        /// <summary>
        /// 情報の取得先種別（端末解除申請者）
        /// </summary>
        public bool DestinationTypeTerminalApplicant { get; set; }

        /// <summary>
        /// 情報の取得先種別（スケジュールユーザ）
        /// </summary>
        public bool DestinationTypeScheduleUser { get; set; }

        /// <summary>
        /// 宛先表示名
        /// </summary>
        public bool DestinationTypeTalkName { get; set; }

        /// <summary>
        /// 宛先メールアドレス
        /// </summary>
        public string DestinationMailAddress { get; set; }

        /// <summary>
        /// 宛先トーク名
        /// </summary>
        public string DestinationTalkGroupName { get; set; }
        

        /// <summary>
        /// Sets all 38 bool filters to true: 2 status flags, 12 notification-type flags and 24
        /// destination-type flags. TemplateName, DestinationMailAddress, DestinationTalkGroupName
        /// and the four DateTime? bounds are left null. A new bool filter added to this class
        /// starts as false, and so unchecked, unless it is also set here.
        /// </summary>
        public SearchData()
        {
            // Both status flags start on, so a new filter covers success and failure logs alike.
            StatusSuccess = true;
            StatusFailure = true;
            // All twelve notification-type flags start on, from NotificationTypeApply through
            // NotificationTypeSchedule.
            NotificationTypeApply = true;
            NotificationTypeRemand = true;
            NotificationTypeApprove = true;
            NotificationTypeEdit = true;
            NotificationTypeComplete = true;
            NotificationTypeChange = true;
            NotificationTypeTerminal = true;
            NotificationTypeTerminalApprove = true;
            NotificationTypeDefApply = true;
            NotificationTypeDefRemand = true;
            NotificationTypeDefApprove = true;
            NotificationTypeSchedule = true;
            // All twenty-four destination-type flags start on. This includes the ten remarks flags
            // and the final DestinationTypeTalkName.
            DestinationTypeDirect = true;
            DestinationTypeLoginUser = true;
            DestinationTypeApplicant = true;
            DestinationTypeApprover = true;
            DestinationTypeClusterRoleHolder = true;
            DestinationTypeReportRoleHolder = true;
            DestinationTypeReportRemarks1 = true;
            DestinationTypeReportRemarks2 = true;
            DestinationTypeReportRemarks3 = true;
            DestinationTypeReportRemarks4 = true;
            DestinationTypeReportRemarks5 = true;
            DestinationTypeReportRemarks6 = true;
            DestinationTypeReportRemarks7 = true;
            DestinationTypeReportRemarks8 = true;
            DestinationTypeReportRemarks9 = true;
            DestinationTypeReportRemarks10 = true;
            DestinationTypeReportClusterValue = true;
            DestinationTypeDefApplicant = true;
            DestinationTypeDefApprover = true;
            DestinationTypeDefUpdateRole = true;
            DestinationTypeRepCreateRole = true;
            DestinationTypeTerminalApplicant = true;
            DestinationTypeScheduleUser = true;
            DestinationTypeTalkName = true;
        }
    }
}
