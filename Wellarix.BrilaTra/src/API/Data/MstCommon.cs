using System;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 共通設定マスタ(mst_common)の1レコード
    /// </summary>
    public class MstCommon
    {
        public int ComId { get; set; }
        public string ComKey { get; set; }
        public int? ComIndex { get; set; }
        public string ComName { get; set; }
        public string ComValue { get; set; }
        public string ComLocale { get; set; }
        public string SysRegistTerm { get; set; }
        public string SysRegistUser { get; set; }
        public DateTime? SysRegistTime { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public DateTime? SysUpdateTime { get; set; }
    }
}
