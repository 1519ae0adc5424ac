using System;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// def_top_option (トップ単位のオプション) の 1 行です。
    /// </summary>
    public class DefTopOption
    {
        public int DefTopId { get; set; }
        /// <summary>PDF 出力時の文字サイズ縮小量 (未設定は null)</summary>
        public int? PdfFontsizeDeduction { get; set; }
        public string SysRegistTerm { get; set; }
        public string SysRegistUser { get; set; }
        public DateTime? SysRegistTime { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public DateTime? SysUpdateTime { get; set; }
    }
}
