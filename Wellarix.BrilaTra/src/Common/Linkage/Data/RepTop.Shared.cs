using System;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// rep_top の管理サイトで使う列(バインダー・自動採番)
    /// </summary>
    public partial class RepTop
    {
        public int? RepTopOrg { get; set; }
        public int? DefTopOrg { get; set; }
        /// <summary>削除フラグ(1 削除済み)</summary>
        public decimal? Deleted { get; set; }
        public string SysRegistUserName { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public string SysUpdateUserName { get; set; }
        public string AutoNumberingValue { get; set; }
        public string AutoNumberingMessage { get; set; }
        public int? AutoNumberingSaveCount { get; set; }
        public string AutoNumberingDisplaySaveCount { get; set; }
    }
}
