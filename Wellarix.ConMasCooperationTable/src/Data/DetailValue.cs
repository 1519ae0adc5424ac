using System.Collections.Generic;

namespace Wellarix.ConMasCooperationTable.Data
{
    /// <summary>
    /// 詳細帳票の値を扱うオブジェクト
    /// </summary>
    public class DetailValue
    {
        /// <summary>
        /// 値を格納するフィールド
        /// </summary>
        public DetailField Field { get; set; }

        /// <summary>
        /// 行番号
        /// </summary>
        public int RowNo { get; set; }

        /// <summary>
        /// 行名
        /// </summary>
        public string RowName { get; set; }

        /// <summary>
        /// シート番号
        /// </summary>
        public int SheetNo { get; set; }

        /// <summary>
        /// 値を読み込んだクラスタのID
        /// </summary>
        public int ClusterIndex { get; set; }

        /// <summary>
        /// 値
        /// </summary>
        public string Value { get; set; }
    }

    /// <summary>
    /// 詳細帳票の値の一覧
    /// </summary>
    public class DetailValues
    {
        public List<DetailValue> Values { get; } = new List<DetailValue>();
    }

    /// <summary>
    /// 詳細テーブルの1行分の独自パラメータ
    /// </summary>
    public class DetailRow
    {
        /// <summary>
        /// 行名(table)
        /// </summary>
        public string RowName { get; set; }

        /// <summary>
        /// ピン位置(pin)
        /// </summary>
        public string PinPoint { get; set; }

        /// <summary>
        /// ピンX座標(pin)
        /// </summary>
        public decimal? PinX { get; set; }

        /// <summary>
        /// ピンY座標(pin)
        /// </summary>
        public decimal? PinY { get; set; }
    }
}
