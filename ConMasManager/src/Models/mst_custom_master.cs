/*
 * Holds one master record for MVC screens: the Display attributes take their labels from
 * IRResource, and the HiddenInput attributes keep the audit fields out of visible editors. The
 * lifetime is stored twice, as total minutes in life_time and as separate day, hour and minute
 * fields. SetLifeTimeMinuite builds the total from the parts, and SetLifeTimeDay splits the total
 * back into parts, so the two are used in opposite directions. The constructor creates the two
 * process lists and sets mobile_save to 1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using System.Web.Mvc;

using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    /// <summary>
    /// 文書マスタモデル 
    /// </summary>
    [Serializable]
    public class mst_custom_master
    {
        /// <summary>
        /// マスタID
        /// </summary>
        [Required]
        [HiddenInput(DisplayValue = false)]
        [Display(ResourceType = typeof(IRResource), Name = "document_id")]
        public int master_id { get; set; }

        /// <summary>
        /// マスタ種別キー
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "document_name")]
        public string master_key { get; set; }
        
        /// <summary>
        /// マスタ名
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "document_name_org")]
        public string master_name { get; set; }

        /// <summary>
        /// マスタタイプ
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "document_type")]
        public string master_type { get; set; }

        /// <summary>
        /// 携帯保存
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "document_mobile_save")]
        public int mobile_save { get; set; }
        
        /// <summary>
        /// ダウンロード種別
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "document_mobile_save")]
        public int download_type { get; set; }

        /// <summary>
        /// 有効期間
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "document_use_end_time")]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd}", ApplyFormatInEditMode = true, ConvertEmptyStringToNull = true)]
        public DateTime? expire { get; set; }

        /// <summary>
        /// 表⽰件数
        /// </summary>
        public int display_number { get; set; }
        
        /// <summary>
        /// 業務実績コメント初期値と連動する文書レコード情報キー名
        /// </summary>
        public string record_key_name { get; set; }

        /// <summary>
        /// 業務実績コメント初期値と連動する文書レコード情報値名
        /// </summary>
        public string record_value_name { get; set; }

        /// <summary>
        /// 備考
        /// </summary>
        public string remark { get; set; }

        /// <summary>
        /// レコード件数
        /// </summary>
        public int RecordCount { get; set; }

        /// <summary>
        /// パス情報作成用XMLデータ
        /// </summary>
        public XElementEx XMaster { get; set; }

        /// <summary>
        /// 文書レコードMasterXMLデータ
        /// </summary>
        public XElementEx XRecord { get; set; }

        /// <summary>
        /// 登録端末
        /// </summary>
        [HiddenInput(DisplayValue = false)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_term")]
        public string sys_regist_term { get; set; }

        /// <summary>
        /// 登録者ID
        /// </summary>
        [HiddenInput(DisplayValue = false)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_user")]
        public string sys_regist_user { get; set; }

        /// <summary>
        /// 登録日時
        /// </summary>
        [HiddenInput(DisplayValue = false)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_time")]
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        public DateTime sys_regist_time { get; set; }

        /// <summary>
        /// 更新端末
        /// </summary>
        [HiddenInput(DisplayValue = false)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_term")]
        public string sys_update_term { get; set; }

        /// <summary>
        /// 更新者ID
        /// </summary>
        [HiddenInput(DisplayValue = false)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_user")]
        public string sys_update_user { get; set; }

        /// <summary>
        /// 更新日時
        /// </summary>
        [HiddenInput(DisplayValue = false)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_time")]
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        public DateTime sys_update_time { get; set; }

        /// <summary>
        /// 登録者名
        /// </summary>
        [HiddenInput(DisplayValue = false)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_user_name")]
        public string sys_regist_user_name { get; set; }

        /// <summary>
        /// 更新者名
        /// </summary>
        [HiddenInput(DisplayValue = false)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_user_name")]
        public string sys_update_user_name { get; set; }

        /// <summary>
        /// 携帯保存項目名
        /// </summary>
        public string mobile_save_name { get; set; }

        /// <summary>
        /// 受信工程
        /// </summary>
        public List<def_top> DefTop { get; set; }

        /// <summary>
        /// 報告元工程
        /// </summary>
        public List<rep_top> RepTop { get; set; }

        /// <summary>
        /// 存続時間(分)
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "document_life_time")]
        public int? life_time { get; set; }

        /// <summary>
        /// 存続時間(日)
        /// </summary>
        public int? life_time_day { get; set; }

        /// <summary>
        /// 存続時間(時間)
        /// </summary>
        public int? life_time_hour { get; set; }

        /// <summary>
        /// 存続時間(分)
        /// </summary>
        public int? life_time_minuite { get; set; }

        /// <summary>
        /// 手動で文書を受信する
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "document_manual_download")]
        public bool document_manual_download { get; set; }

        /// <summary>
        /// 存続時間(分)取得
        /// </summary>
        public void SetLifeTimeMinuite()
        {
            // The sum starts at 0 and each null part is skipped, so a missing part counts as zero
            // and the result is never null. For example, day 1, hour 2 and minute 30 give 1440 +
            // 120 + 30 = 1590.
            int? lifeMinuite = 0;
            // 存続時間(日)を分に変換してセットする
            if (life_time_day != null) lifeMinuite = lifeMinuite + (life_time_day * 24 * 60);
            // 存続時間(時間)を分に変換してセットする
            if (life_time_hour != null) lifeMinuite = lifeMinuite + (life_time_hour * 60);
            // 存続時間(分)をセットする
            if (life_time_minuite != null) lifeMinuite = lifeMinuite + life_time_minuite;

            // life_time is always overwritten. Even when all three parts are null it becomes 0,
            // not null, which SetLifeTimeDay then treats as having nothing to split.
            life_time = lifeMinuite;

        }

        



        /// <summary>存続時間(日、時間、分)取得</summary>
        public void SetLifeTimeDay()
        {
            // When the total is null or 0, the day, hour and minute fields are left exactly as
            // they were, so they are not reset to zero.
            if (this.life_time != null && this.life_time != 0)
            {
                // The int total is turned into a decimal through its string form, so the divisions
                // below are done in decimal arithmetic.
                decimal x = Decimal.Parse(this.life_time.ToString());
                // The decimal division keeps the fraction. For 1590 minutes this gives about 1.104
                // days, and Truncate cuts it to 1 whole day.
                decimal day = x / 1440;
                this.life_time_day = (int)Decimal.Truncate(day);

                // day is reused to hold the minutes left after removing whole days, and amari gets
                // the same value. For 1590 this is 150.
                var amari = (day = x % 1440);
                // 150 / 60 = 2.5, which Truncate cuts to 2 hours. Because Truncate rounds toward
                // zero, a negative total such as -90 gives 0 days and -1 hour.
                this.life_time_hour = (int)Decimal.Truncate(amari / 60);

                // The cast applies before %, so this is an int remainder. 150 % 60 = 30 minutes,
                // which completes the round trip of 1590 back to 1 day, 2 hours and 30 minutes.
                this.life_time_minuite = (int)amari % 60;
            }
        }

        /// <summary>
        /// Creates both process lists empty, so callers can add to or loop over DefTop and RepTop
        /// without a null check.
        /// </summary>
        public mst_custom_master()
        {
            this.DefTop = new List<def_top>();
            this.RepTop = new List<rep_top>();
            // mobile_save starts at 1, while download_type and the other int fields keep their
            // default of 0.
            this.mobile_save = 1;
        }

    }
}
