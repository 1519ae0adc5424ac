using System;

namespace ConMasManager.Models
{
    /// <summary>
    /// 帳票ライブラリ利用ログ(log_library_download / log_library_refer)
    /// </summary>
    [Serializable]
    public class log_library : SortableListModel
    {
        /// <summary>利用ログ情報検索ログ区分</summary>
        public string LogKbn { get; set; }

        /// <summary>ログID</summary>
        public int log_id { get; set; }

        /// <summary>文書ID</summary>
        public int document_id { get; set; }

        /// <summary>アクセス日</summary>
        public DateTime? log_date { get; set; }

        /// <summary>アクセス日From</summary>
        public DateTime? log_dateFrom { get; set; }

        /// <summary>アクセス日To</summary>
        public DateTime? log_dateTo { get; set; }

        /// <summary>ユーザID</summary>
        public string log_user { get; set; }

        /// <summary>ユーザ名</summary>
        public string log_user_name { get; set; }

        /// <summary>アクセス端末</summary>
        public string log_term { get; set; }

        /// <summary>アクセス端末名</summary>
        public string log_term_name { get; set; }

        /// <summary>アクセスGPS情報(緯度)</summary>
        public string log_gps_lat { get; set; }

        /// <summary>アクセスGPS情報(経度)</summary>
        public string log_gps_lon { get; set; }

        /// <summary>アクセスGPS情報(高度)</summary>
        public string log_gps_alt { get; set; }

        /// <summary>工程ID</summary>
        public string log_top_id { get; set; }

        /// <summary>工程名</summary>
        public string log_top_name { get; set; }

        /// <summary>登録端末</summary>
        public string sys_regist_term { get; set; }

        /// <summary>登録者ID</summary>
        public string sys_regist_user { get; set; }

        /// <summary>登録日時</summary>
        public DateTime sys_regist_time { get; set; }

        /// <summary>更新端末</summary>
        public string sys_update_term { get; set; }

        /// <summary>更新者ID</summary>
        public string sys_update_user { get; set; }

        /// <summary>更新日時</summary>
        public DateTime sys_update_time { get; set; }

        /// <summary>
        /// 利用ログ情報（ダウンロードログを初期表示する）
        /// </summary>
        public log_library()
        {
            LogKbn = "0";
        }
    }
}
