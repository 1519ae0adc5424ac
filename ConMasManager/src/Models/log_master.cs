using System;
using System.Web;
using System.ComponentModel.DataAnnotations;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    /// <summary>
    /// Search and list model for usage logs. It inherits its sorting state from SortableListModel.
    /// log_dateFrom and log_dateTo hold the search range, while log_date holds the access date of a
    /// single row.
    /// </summary>
    [Serializable()]
    /// <summary>
    /// ログ抽出モデル
    /// </summary>
    public class log_master:SortableListModel
    {
        /// <summary>
        /// 利用ログ情報検索ログ区分
        /// </summary>
        public string LogKbn { get; set; }

        /// <summary>
        /// ログID
        /// </summary>
        public int log_id { get; set; }

        /// <summary>
        /// マスタID
        /// </summary>
        public int master_id { get; set; }

        /// <summary>
        /// マスタ種別キー
        /// </summary>
        public string master_key { get; set; }

        /// <summary>
        /// マスタ名
        /// </summary>
        public string master_name { get; set; }

        /// <summary>
        /// アクセス日
        /// </summary>
        public DateTime? log_date { get; set; }

        /// <summary>
        /// アクセス日From
        /// </summary>
        public DateTime? log_dateFrom { get; set; }

        /// <summary>
        /// アクセス日To
        /// </summary>
        public DateTime? log_dateTo { get; set; }

        /// <summary>
        /// ユーザID
        /// </summary>
        public string log_user { get; set; }

        /// <summary>
        /// ユーザ名
        /// </summary>
        public string log_user_name { get; set; }

        /// <summary>
        /// アクセス端末
        /// </summary>
        public string log_term { get; set; }

        /// <summary>
        /// アクセス端末名
        /// </summary>
        public string log_term_name { get; set; }

        /// <summary>
        /// アクセスGPS情報(緯度)
        /// </summary>
        public string log_gps_lat { get; set; }

        /// <summary>
        /// アクセスGPS情報(経度)
        /// </summary>
        public string log_gps_lon { get; set; }

        /// <summary>
        /// アクセスGPS情報(高度)
        /// </summary>
        public string log_gps_alt { get; set; }

        /// <summary>
        /// 工程ID
        /// </summary>
        public string log_top_id { get; set; }

        /// <summary>
        /// 工程名
        /// </summary>
        public string log_top_name { get; set; }


        /// <summary>
        /// 登録端末
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_term")]
        public string sys_regist_term { get; set; }

        /// <summary>
        /// 登録者ID
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_user")]
        public string sys_regist_user { get; set; }

        /// <summary>
        /// 登録日時
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_time")]
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        public DateTime sys_regist_time { get; set; }

        /// <summary>
        /// 更新端末
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_term")]
        public string sys_update_term { get; set; }

        /// <summary>
        /// 更新者ID
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_user")]
        public string sys_update_user { get; set; }

        /// <summary>
        /// 更新日時
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_time")]
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        public DateTime sys_update_time { get; set; }

        /// <summary>
        /// 利用ログ情報
        /// </summary>
        public log_master()
        {
            // LogKbn is a string code, not a number. "0" selects the usage log view when the
            // search screen first opens.
            LogKbn = "0";  // 利用ログ情報を初期表示する

        }
    }
}
