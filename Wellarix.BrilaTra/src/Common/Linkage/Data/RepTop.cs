using System;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 帳票(rep_top)の1行。外部出力で使う列です。
    /// </summary>
    public partial class RepTop
    {
        public int RepTopId { get; set; }
        public string RepTopName { get; set; }
        public int? DefTopId { get; set; }
        public decimal? PublicStatus { get; set; }
        public decimal? EditReferStatus { get; set; }
        public string XmlData { get; set; }
        /// <summary>完了時出力(0 しない、1 する、2 ファイル指定)</summary>
        public decimal? FinishOutput { get; set; }
        /// <summary>作成時出力(0 しない、1 する、2 ファイル指定)</summary>
        public decimal? EditOutput { get; set; }
        public string TopRemarks1 { get; set; }
        public string TopRemarks2 { get; set; }
        public string TopRemarks3 { get; set; }
        public string TopRemarks4 { get; set; }
        public string TopRemarks5 { get; set; }
        public string TopRemarks6 { get; set; }
        public string TopRemarks7 { get; set; }
        public string TopRemarks8 { get; set; }
        public string TopRemarks9 { get; set; }
        public string TopRemarks10 { get; set; }
        public DateTime? SysRegistTime { get; set; }
        public DateTime? SysUpdateTime { get; set; }
    }

    /// <summary>公開区分(rep_top.public_status)</summary>
    public enum PublicStatusOptions { Private = 0, Public = 1 }

    /// <summary>編集状態(rep_top.edit_refer_status)</summary>
    public enum EditReferStatusOptions { InEditing = 1, Completed = 4 }

    public static class StatusOptionsExtensions
    {
        public static string Text(this PublicStatusOptions value) => value.ToString();

        public static string Text(this EditReferStatusOptions value) => value.ToString();
    }
}
