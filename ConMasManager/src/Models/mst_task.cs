using System;
using System.ComponentModel.DataAnnotations;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    /// <summary>
    /// 業務マスタ(mst_task)
    /// </summary>
    [Serializable]
    public class mst_task
    {
        /// <summary>業務ID</summary>
        [Display(ResourceType = typeof(IRResource), Name = "task_id")]
        public int task_id { get; set; }

        /// <summary>業務名</summary>
        [Display(ResourceType = typeof(IRResource), Name = "task_name")]
        public string task_name { get; set; }

        /// <summary>備考</summary>
        [Display(ResourceType = typeof(IRResource), Name = "task_remark")]
        public string task_remark { get; set; }

        /// <summary>表示順</summary>
        public int diplay_number { get; set; }

        public string sys_regist_term { get; set; }
        public string sys_regist_user { get; set; }
        public DateTime sys_regist_time { get; set; }
        public string sys_update_term { get; set; }
        public string sys_update_user { get; set; }
        public DateTime sys_update_time { get; set; }
    }
}
