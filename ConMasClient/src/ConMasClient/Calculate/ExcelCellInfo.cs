/*
 * One cell of a worksheet as CalculateExcelParser caches it in ExcelSheetInfo (by A1 text and by
 * "row-column" key): its 1-based position, whether its row or column is hidden, whether it is part
 * of a merged block, and the key/value pair the formula converter reads for it.
 */
namespace ConMasClient.Calculate
{
    /// <summary>
    /// EXCEL セル情報
    /// </summary>
    public class ExcelCellInfo
    {
        // 行番号(1から)
        public int RowIndex { get; set; }

        // 列番号(1から)
        public int ColumnIndex { get; set; }

        // 非表示行・列のセル
        public bool Hidden { get; set; }

        // 結合セル
        public bool IsMargedCell { get; set; }

        // 値の種類(cluster, empty など)
        public string Key { get; set; }

        // 値
        public object Value { get; set; }
    }
}
