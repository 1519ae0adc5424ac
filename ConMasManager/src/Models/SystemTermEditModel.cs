using System;
using System.Web;
using Wellarix.BrilaTra.Common;

namespace ConMasManager.Models
{
    /// <summary>
    /// 端末登録データのオブジェクトを保持するモデルです
    /// </summary>
    /// <remarks>
    /// [This swiching view][Terminal registration]
    /// </remarks>
    [Serializable]
    public class SystemTermEditModel : SystemModel
    {
        /// <summary>
        /// Holds the terminal record being edited; the remaining fields only drive what the view
        /// shows.
        /// </summary>
        public mst_terminal mst_terminal { get; set; }
        public string term_type { get; set; }  //[This swiching view]
        public SelectListEx termTypeList { get; set; }  //[This swiching view]
        /// <summary>
        /// This is a bool here, while the index model uses a string filter of the same name.
        /// </summary>
        public bool approver { get; set; }

        public bool IsMobileIron { get; set; }

        /// <summary>
        /// スキャンディット⾃動帳票活⽤設定
        /// </summary>
        public bool ScanditEnable { get; set; }
        public bool IsFreeDrawOnly { get; set; }
    }

}
