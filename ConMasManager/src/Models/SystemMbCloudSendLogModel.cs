using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Model;
using System;
using System.ComponentModel.DataAnnotations;

namespace ConMasManager.Models
{
    /// <summary>
    /// 「クラウド連携履歴」画面のモデル。
    /// </summary>
    /// <seealso cref="ConMasManager.Models.SystemModel" />
    [System.Serializable]
    public class SystemMbCloudSendLogModel : SystemModel
    {
        /// <summary>
        /// 画面の表示項目
        /// </summary>
        public PaginatedList<MbCloudSendLogData> SendLogList { get; set; }

        /// <summary>
        /// ページネーション情報
        /// </summary>
        public PageIndexModel PageData { get; set; }

        /// <summary>
        /// 検索項目
        /// </summary>
        public MbCloudSendLogSearchData WhereData { get; set; }

        /// <summary>
        /// 再送信したい送信履歴ログ
        /// </summary>
        public string ResendLogId { get; set; }

        /// <summary>
        /// ダウンロードファイル取得上限数
        /// </summary>
        public int LimitOfDownloadCount { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SystemMbCloudSendLogModel()
        {
            // Only these columns are accepted for sorting. Anything else falls back to
            // SYS_UPDATE_TIME, with the direction default staying DESC.
            this.SendLogList = new PaginatedList<MbCloudSendLogData>();
            this.PageData = new PageIndexModel();
            PageData.SetSpecificSortableColumns(new string[] { "SYS_UPDATE_TIME", "STATUS", "SYS_UPDATE_USER", "REP_TOP_ID", "REP_TOP_NAME", "VIEW_NAME", "ERROR_MESSAGE" });
            // This fallback replaces the base default. It has to be set here, before any incoming
            // SortColumn value is applied.
            PageData.DefaultSortColumn = "SYS_UPDATE_TIME";
            WhereData = new MbCloudSendLogSearchData();
        }
    }

    /// <summary>
    /// 「クラウド連携履歴」画面検索部分のモデル。
    /// </summary>
    [System.Serializable]
    public class MbCloudSendLogSearchData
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
        /// ステータス「リトライ中」かどうか
        /// </summary>
        public bool StatusRetrying { get; set; }

        /// <summary>
        /// ログ登録ユーザー
        /// </summary>
        public string IreporterUser { get; set; }

        /// <summary>
        /// 帳票ID
        /// </summary>
        public string RepTopId { get; set; }

        /// <summary>
        /// 帳票名
        /// </summary>
        public string RepTopName { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MbCloudSendLogSearchData()
        {
            // 初期値
            this.StatusSuccess = true;
            // Success, failure and retrying are all on by default, so the first search lists every
            // send.
            this.StatusFailure = true;
            this.StatusRetrying = true;
        }
    }

    /// <summary>
    /// 「クラウド連携履歴」 画面表示データクラス
    /// サーバから送信してきたデータでログデータに必要な情報をセットするクラス。
    /// </summary>
    [System.Serializable]
    public class MbCloudSendLogData : ConmasMbcloudSendLog
    {
        /// <summary>
        /// 一覧選択情報
        /// </summary>
        public bool IsSelect { get; set; }
    }
}
