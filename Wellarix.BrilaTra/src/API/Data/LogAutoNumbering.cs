using System;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 自動採番ログ(log_auto_numbering)の1行です。
    /// DefTop・User は LogAutoNumberingManager.SelectWithDefTop が読み込む関連情報です。
    /// </summary>
    [Serializable]
    public class LogAutoNumbering
    {
        public int LogId { get; set; }
        public int? DefTopId { get; set; }
        public int? DefTopOrg { get; set; }
        public int AutoNumberingRevNo { get; set; }
        /// <summary>操作(CREATE / RESET / MANUAL_RESET)</summary>
        public string Action { get; set; }
        /// <summary>採番規則(top/autoNumbering の XML)</summary>
        public string AutoNumberingSetting { get; set; }
        public string SysRegistTerm { get; set; }
        public string SysRegistUser { get; set; }
        public DateTime? SysRegistTime { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public DateTime? SysUpdateTime { get; set; }

        /// <summary>ログの帳票定義(def_top_id が無いログでは null)</summary>
        public DefTop DefTop { get; set; }
        /// <summary>更新ユーザー</summary>
        public MstUser User { get; set; }
    }
}
