/*
 * Holds the output settings for one pin: a pin number plus lists of sheet numbers and cluster ids
 * for the pin's item and image targets.
 */
using System.Collections.Generic;

namespace LibConMas.ImageDb
{
    /// <summary>
    ///ピン出力用データクラス
    /// </summary>
    public class PinDetail
    {
        /// <summary>
        /// All four lists start empty rather than null, so callers can add to them at once; each
        /// list may hold more than one entry.
        /// </summary>
        public PinDetail()
        {
            // ピン項目・ピン画像設定用のコントロールはMulti対応なので、List<int>
            this.PinItemSheetNo = new List<int>();
            this.PinItemClusterId = new List<int>();
            this.PinImageSheetNo = new List<int>();
            this.PinImageClusterId = new List<int>();
        }
        /// <summary>
        /// ピン番号
        /// </summary>
        public int PinNo { get; set; }

        /// <summary>
        /// ピン項目シート番号
        /// </summary>
        public List<int> PinItemSheetNo { get; set; }

        /// <summary>
        /// ピン項目クラスタ番号
        /// </summary>
        public List<int> PinItemClusterId { get; set; }

        /// <summary>
        /// ピン画像シート番号
        /// </summary>
        public List<int> PinImageSheetNo { get; set; }

        /// <summary>
        /// ピン画像クラスタ番号
        /// </summary>
        public List<int> PinImageClusterId { get; set; }
    }
}
