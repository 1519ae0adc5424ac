/*
 * Describes a scheduled report entry that links a reporting process (rep_top_id) to a target
 * process (def_top_id) for one task. It carries ten label/value pairs of extra information,
 * project, order and process codes and names, and the users and groups who receive the report. The
 * recipients are held in two lists of small classes, rep_schedule_user and rep_schedule_group, and
 * each entry keeps its own schedule_id. A nested mst_task object and the FromTime and ToTime
 * strings travel with the schedule. The constructor fills in defaults, so a new instance has a
 * task id of -1, empty recipient lists and a start date of the current moment.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.ComponentModel.DataAnnotations;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    /// <summary>
    /// def_top_id, end_date and finish_status are nullable, so each can be absent, but rep_top_id
    /// and start_date always hold a value. The "{0:#.#}" format on the two process ids uses only
    /// optional digit placeholders. An id of 12 shows as "12", but 0 shows as an empty string, and
    /// because ApplyFormatInEditMode is set, an unset id appears blank in edit fields as well. The
    /// time-of-day fields FromTime and ToTime are plain strings and are separate from the DateTime
    /// start_date and end_date.
    /// </summary>
    [Serializable]
    public class mst_schedule
    {
        /// <summary>予約ID</summary>
        [Display(ResourceType = typeof(IRResource), Name = "schedule_id")]
        public int schedule_id { get; set; }

        /// <summary>報告元工程ID</summary>
        [Display(ResourceType = typeof(IRResource), Name = "rep_top_id")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:#.#}")]
        public int rep_top_id { get; set; }

        /// <summary>報告元工程名称</summary>
        [Display(ResourceType = typeof(IRResource), Name = "rep_top_name")]
        public string rep_top_name { get; set; }

        /// <summary>予約先工程ID</summary>
        [Display(ResourceType = typeof(IRResource), Name = "def_top_id")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:#.#}")]
        public int? def_top_id { get; set; }

        /// <summary>予約先工程名称</summary>
        [Display(ResourceType = typeof(IRResource), Name = "def_top_name")]
        public string def_top_name { get; set; }

        /// <summary>
        /// 業務ID
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "task_id")]
        public int task_id { get; set; }
        /// <summary>工程コメント</summary>
        [Display(ResourceType = typeof(IRResource), Name = "order_comment")]
        public string order_comment { get; set; }

        /// <summary>工程コメント</summary>
        [Display(ResourceType = typeof(IRResource), Name = "work_comment")]
        public string work_comment { get; set; }

        /// <summary>予約日</summary>
        [Display(ResourceType = typeof(IRResource), Name = "start_date")]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd}", ApplyFormatInEditMode = true)]
        public DateTime start_date { get; set; }
        /// <summary>
        ///  終息日
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "end_date")]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd}", ApplyFormatInEditMode = true, ConvertEmptyStringToNull = true)]
        public DateTime? end_date { get; set; }
        /// <summary>
        /// 終息状態
        /// </summary>
        public int? finish_status { get; set; }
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
        /// <summary>登録日時</summary>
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
        /// 報告種別 [true]:付き物報告 [false]:付き物以外
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "ReportType")]
        public bool report_type { get; set; }

        /// <summary>
        /// 入力種別 [true]:必須 [false]:任意
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "InputType")]
        public bool input_type { get; set; }

        /// <summary>
        /// 自動開始フラグ
        /// </summary>
        public bool start_type { get; set; }
        /// <summary>
        /// 報告元名
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "task_name")]
        public string task_name { get; set; }
        /// <summary>
        /// 報告元説明
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "task_remark")]
        public string task_remark { get; set; }
        /// <summary>
        /// 補足情報1
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "comment_label1")]
        public string comment_label1 { get; set; }
        /// <summary>
        /// 補足情報2
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "comment_label2")]
        public string comment_label2 { get; set; }
        /// <summary>
        /// 補足情報3
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "comment_label3")]
        public string comment_label3 { get; set; }
        /// <summary>
        /// 補足情報4
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "comment_label4")]
        public string comment_label4 { get; set; }
        /// <summary>
        /// 補足情報5
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "comment_label5")]
        public string comment_label5 { get; set; }
        /// <summary>
        /// 補足情報6
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "comment_label6")]
        public string comment_label6 { get; set; }
        /// <summary>
        /// 補足情報7
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "comment_label7")]
        public string comment_label7 { get; set; }
        /// <summary>
        /// 補足情報8
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "comment_label8")]
        public string comment_label8 { get; set; }
        /// <summary>
        /// 補足情報9
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "comment_label9")]
        public string comment_label9 { get; set; }
        /// <summary>
        /// 補足情報10
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "comment_label10")]
        public string comment_label10 { get; set; }
        /// <summary>
        /// 補足情報値1
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "Comment1")]
        public string comment_value1 { get; set; }
        /// <summary>
        /// 補足情報値2
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "Comment2")]
        public string comment_value2 { get; set; }
        /// <summary>
        /// 補足情報値3
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "Comment3")]
        public string comment_value3 { get; set; }
        /// <summary>
        /// 補足情報値4
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "Comment4")]
        public string comment_value4 { get; set; }
        /// <summary>
        /// 補足情報値5
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "Comment5")]
        public string comment_value5 { get; set; }
        /// <summary>
        /// 補足情報値6
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "Comment6")]
        public string comment_value6 { get; set; }
        /// <summary>
        /// 補足情報値7
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "Comment7")]
        public string comment_value7 { get; set; }
        /// <summary>
        /// 補足情報値8
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "Comment8")]
        public string comment_value8 { get; set; }
        /// <summary>
        /// 補足情報値9
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "Comment9")]
        public string comment_value9 { get; set; }
        /// <summary>
        /// 補足情報値10
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "Comment10")]
        public string comment_value10 { get; set; }
        /// <summary>
        /// 案件コード
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "project_code")]
        public string project_code { get; set; }
        /// <summary>
        /// 案件名
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "project_name")]
        public string project_name { get; set; }
        /// <summary>
        /// 工程コード
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "order_code")]
        public string order_code { get; set; }
        /// <summary>
        /// 工程名
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "order_name")]
        public string order_name { get; set; }
        /// <summary>
        /// 完了工程コード
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "process_code")]
        public string process_code { get; set; }
        /// <summary>
        /// 完了工程名
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "process_name")]
        public string process_name { get; set; }
        /// <summary>
        /// 報告先ユーザ情報
        /// </summary>
        public List<ConMasManager.Models.rep_schedule_user> schedule_users { get; set; }
        /// <summary>
        /// 報告先所属情報
        /// </summary>
        public List<ConMasManager.Models.rep_schedule_group> schedule_groups { get; set; }

        /// <summary>
        /// 業務情報
        /// </summary>
        public mst_task Task { get; set; }
        /// <summary>
        /// 時間Form
        /// </summary>
        public string FromTime { get; set; }
        /// <summary>
        /// 時間To
        /// </summary>
        public string ToTime { get; set; }
        /// <summary>
        /// カレンダーの項目名辞書キー
        /// </summary>
        public string CalendarPrefix { get; set; }

        /// <summary>
        /// 自動ダウンロード [true]:あり [false]:なし
        /// </summary>
        public bool auto_download { get; set; }

        /// <summary>
        /// Sets the starting state that a new, unsaved schedule is built from. The date fields not
        /// set here keep their defaults: end_date is null and sys_regist_time and sys_update_time
        /// hold DateTime.MinValue.
        /// </summary>
        public mst_schedule()
        {
            // task_id starts at -1 rather than the int default of 0. A test for whether a task has
            // been chosen therefore has to compare with -1.
            task_id = -1;
            // Both recipient lists start empty and non-null, so users and groups can be added and
            // views can loop over them without a null check. Nothing here copies this object's
            // schedule_id into the entries, so each rep_schedule_group or rep_schedule_user entry
            // must have its schedule_id set by the caller.
            schedule_groups = new List<ConMasManager.Models.rep_schedule_group>();
            schedule_users = new List<ConMasManager.Models.rep_schedule_user>();
            // Task is a separate object from task_id, and assigning one does not update the other.
            // Creating it here means that reading members through Task on a fresh schedule does
            // not hit a null reference.
            Task = new mst_task();
            // DateTime.Now is local time and includes the time of day. The display format shows
            // only yyyy/MM/dd, but the stored value still carries the hours and minutes, so a
            // schedule created in the afternoon compares as later than that day's midnight.
            start_date = DateTime.Now;
            // FromTime starts at midnight as the text "00:00", while ToTime is left null, so code
            // that reads ToTime has to allow for a missing value.
            FromTime = "00:00";
        }
    }

    /// <summary>
    /// 予約先個人
    /// </summary>
    [Serializable]
    public class rep_schedule_user 
    {
        /// <summary>
        /// 予約先個人ユーザID
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "user_id")]
        public string user_id { get; set; }

        /// <summary>
        /// 予約ID
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "schedule_id")]
        public int schedule_id { get; set; }
    }

    /// <summary>
    /// 予約先所属
    /// </summary>
    [Serializable]
    public class rep_schedule_group
    {
        /// <summary>
        /// 予約先ユーザ所属ID
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "group_id")]
        public int group_id { get; set; }

        /// <summary>
        /// 予約ID
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "schedule_id")]
        public int schedule_id { get; set; }
    }
}
