using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Model;
using System;
using System.ComponentModel.DataAnnotations;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Common;

namespace ConMasManager.Models
{
    /// <summary>
    /// 「IWpro連携設定画面」のモデル。
    /// </summary>
    /// <seealso cref="ConMasManager.Models.SystemModel" />
    [System.Serializable]
    public class SystemIWproModel : SystemModel
    {
        /// <summary>
        /// OAuth認証状態（「認証済み」を表す true、未認証を表す false）
        /// </summary>
        public bool IsOAuthAuthenticated { get; set; }

        /// <summary>
        /// OAuth認証したユーザー名
        /// </summary>
        public string OAuthUser { get; set; }
    }

    /// <summary>
    /// 「IWpro隣接図連携時 アップロードログ」画面のモデル。
    /// </summary>
    /// <seealso cref="ConMasManager.Models.SystemModel" />
    [System.Serializable]
    public class SystemIWproUploadLogModel : SystemModel
    {
        /// <summary>
        /// 画面の表示項目
        /// </summary>
        public PaginatedList<IWproUploadLogData> UploadLogList { get; set; }

        /// <summary>
        /// ページネーション情報
        /// </summary>
        public PageIndexModel PageData { get; set; }

        /// <summary>
        /// 検索項目
        /// </summary>
        public IWproUploadLogSearchData WhereData { get; set; }

        /// <summary>
        /// 連携ログの対象レコード
        /// </summary>
        public string TargetId { get; set; }

        /// <summary>
        /// ダウンロードファイル取得上限数
        /// </summary>
        public int LimitOfDownloadCount { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SystemIWproUploadLogModel()
        {
            // SetSpecificSortableColumns replaces the default list. Any other column sent for
            // sorting falls back to SYS_UPDATE_TIME. The direction default stays DESC.
            this.UploadLogList = new PaginatedList<IWproUploadLogData>();
            this.PageData = new PageIndexModel();
            PageData.SetSpecificSortableColumns(new string[] { "SYS_UPDATE_TIME", "STATUS", "FAILURE_COUNT", "IR_USER_ID", "REP_TOP_ID", "OFFICE_ID", "CABINET_ID", "BASE_FOLDER_ID", "FOLDER_PATH", "OUTPUT_FOLDER_PATH", "FILE_NAME", "ERROR_MESSAGE" });
            PageData.DefaultSortColumn = "SYS_UPDATE_TIME";
            // The search starts with all statuses selected, as set in IWproUploadLogSearchData.
            WhereData = new IWproUploadLogSearchData();
        }
    }

    /// <summary>
    /// 「IWpro隣接図連携時 アップロードログ」画面検索部分のモデル。
    /// </summary>
    [System.Serializable]
    public class IWproUploadLogSearchData
    {
        /// <summary>
        /// 実行日時From
        /// </summary>
        public DateTime? ExecTimeFrom { get; set; }

        /// <summary>
        /// 実行日時FromHour
        /// </summary>
        public DateTime? ExecTimeFromHour { get; set; }

        /// <summary>
        /// 実行日時To
        /// </summary>
        public DateTime? ExecTimeTo { get; set; }

        /// <summary>
        /// 実行日時ToHour
        /// </summary>
        public DateTime? ExecTimeToHour { get; set; }

        /// <summary>
        /// ステータス「成功」かどうか
        /// </summary>
        public bool StatusSuccess { get; set; }

        /// <summary>
        /// ステータス「リトライ」かどうか
        /// </summary>
        public bool StatusRetrying { get; set; }

        /// <summary>
        /// ステータス「失敗」かどうか
        /// </summary>
        public bool StatusFailure { get; set; }

        /// <summary>
        /// 失敗回数
        /// </summary>
        public string FailureCount { get; set; }


        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string ErrorMessage { get; set; }
        /// <summary>
        /// アップロードしたファイル
        /// </summary>
        public string UploadFile { get; set; }
        /// <summary>
        /// アウトプットフォルダパス
        /// </summary>
        public string OutputFolder { get; set; }
        /// <summary>
        /// ベースフォルダID
        /// </summary>
        public string BaseFolderId { get; set; }
        /// <summary>
        /// キャビネットID
        /// </summary>
        public string CabinetId { get; set; }
        /// <summary>
        /// オフィスID
        /// </summary>
        public string OfficeId { get; set; }

        /// <summary>
        /// 帳票マスタ帳票IDまたは履歴資料一覧帳票ID
        /// </summary>
        public string RepTopId { get; set; }
        /// <summary>
        /// iReporter ユーザID
        /// </summary>
        public string IreporterUser { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public IWproUploadLogSearchData()
        {
            // 初期値
            this.StatusSuccess = true;
            // All three status filters default to on, so the first search shows every status.
            this.StatusRetrying = true;
            this.StatusFailure = true;
        }
    }

    /// <summary>
    /// 「IWpro隣接図連携時 」 アップロードログ画面表示データクラス
    /// サーバから送信してきたデータでログデータに必要な情報をセットするクラス。
    /// </summary>
    [System.Serializable]
    public class IWproUploadLogData : LogIWproUpload
    {
        /// <summary>
        /// 一覧選択情報
        /// </summary>
        public bool IsSelect { get; set; }
    }
}
