using System;
using System.Web;
using System.ComponentModel.DataAnnotations;
using Wellarix.BrilaTra.Properties.IRResources;
using System.Web.Mvc;

namespace ConMasManager.Models
{
    /// <summary>
    /// 休日設定モデル
    /// </summary>
    [Serializable]
    public class mst_holiday
    {
        /// <summary>チェックボックス値</summary>
        public bool IsCheckBoxValue { get; set; }

        /// <summary>
        /// 休日ID
        /// </summary>
        public int holiday_id { get; set; }

        /// <summary>
        /// 休みの理由
        /// </summary>
        public string holiday_name { get; set; }

        /// <summary>
        /// 休みの開始日
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd}", ApplyFormatInEditMode = true, ConvertEmptyStringToNull = true)]
        public DateTime? holiday_from { get; set; }

        /// <summary>
        /// 休みの終了日
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd}", ApplyFormatInEditMode = true, ConvertEmptyStringToNull = true)]
        public DateTime? holiday_to { get; set; }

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
    }
}
