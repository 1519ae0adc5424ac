using System;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// クラスターの変更履歴の1行(history_rep_cluster、管理サイトの変更履歴一覧と CSV)
    /// </summary>
    [Serializable]
    public class ClusterHistoryData
    {
        /// <summary>履歴ID</summary>
        public int HistoryId { get; set; }
        /// <summary>シートID</summary>
        public int RepSheetId { get; set; }
        /// <summary>シート番号</summary>
        public int RepSheetNo { get; set; }
        /// <summary>シート名</summary>
        public string RepSheetName { get; set; }
        /// <summary>クラスターID</summary>
        public int ClusterId { get; set; }
        /// <summary>クラスター名</summary>
        public string ClusterName { get; set; }
        /// <summary>クラスター種別</summary>
        public string ClusterType { get; set; }
        /// <summary>入力値</summary>
        public string InputValue { get; set; }
        /// <summary>表示値</summary>
        public string DisplayValue { get; set; }
        /// <summary>入力日時</summary>
        public string EditTime { get; set; }
        /// <summary>入力者</summary>
        public string EditUser { get; set; }
        /// <summary>GPS(緯度,経度,高度)</summary>
        public string Gps { get; set; }
        /// <summary>コメント</summary>
        public string CommentValue { get; set; }
        /// <summary>変更理由</summary>
        public string ChangeReason { get; set; }
        /// <summary>画像あり</summary>
        public bool HasImage { get; set; }
        /// <summary>録音あり</summary>
        public bool HasRecording { get; set; }
        /// <summary>更新者</summary>
        public string SysUpdateUser { get; set; }
        /// <summary>更新日時</summary>
        public DateTime? SysUpdateTime { get; set; }
    }
}
