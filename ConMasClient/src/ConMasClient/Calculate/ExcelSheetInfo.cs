/*
 * Holds one worksheet's data: two cell-info maps, the sheet's position among the current sheets
 * and among the sheets before protection, row and column hidden flags, print-area bounds with
 * their state flags, and a snapshot of the used range's values. Everything is read and written
 * through public properties, and setters can replace a whole collection. The only logic is
 * GetCellValue, which turns absolute 1-based sheet coordinates into indexes of the used-range
 * snapshot. UsedRangeTopRow, UsedRangeTopColumn, both counts and UsedRangeValues must therefore be
 * filled together before it is called.
 */
using System.Collections.Generic;

namespace ConMasClient.Calculate
{
    /// <summary>
    /// EXCEL Sheet情報
    /// </summary>
    public class ExcelSheetInfo
    {
        // セル情報(A1 or RnCn)
        private IDictionary<string, ExcelCellInfo> _cellInfoByA1Map = new Dictionary<string, ExcelCellInfo>();
        public IDictionary<string, ExcelCellInfo> CellInfoByA1Map { get { return _cellInfoByA1Map; } set { _cellInfoByA1Map = value; } }

        // セル情報(行列)
        private IDictionary<string, ExcelCellInfo> _cellInfoByRowColumnMap = new Dictionary<string, ExcelCellInfo>();
        public IDictionary<string, ExcelCellInfo> CellInfoByRowColumnMap { get { return _cellInfoByRowColumnMap; } set { _cellInfoByRowColumnMap = value; } }

        // シート名
        private string _sheetName = "";
        public string SheetName { get { return _sheetName; } set { _sheetName = value; } }

        // シート番号
        private int _sheetNo = 0;
        public int SheetNo { get { return _sheetNo; } set { _sheetNo = value; } }

        // オリジナル(保護前) シート番号
        private int _sheetNoOfOriginalSheets = 0;
        public int SheetNoOfOriginalSheets { get { return _sheetNoOfOriginalSheets; } set { _sheetNoOfOriginalSheets = value; } }

        // 行非表示データ
        private IDictionary<int, bool> _rowHiddenMap = new Dictionary<int, bool>();
        public IDictionary<int, bool> RowHiddenMap { get { return _rowHiddenMap; } set { _rowHiddenMap = value; } }

        // 列非表示データ
        private IDictionary<int, bool> _columnHiddenMap = new Dictionary<int, bool>();
        public IDictionary<int, bool> ColumnHiddenMap { get { return _columnHiddenMap; } set { _columnHiddenMap = value; } }

        // 印刷領域処理済みフラグ
        private bool _isPrintAreaInitialized = false;
        public bool IsPrintAreaInitialized { get { return _isPrintAreaInitialized; } set { _isPrintAreaInitialized = value; } }

        // 印刷領域（有効）
        private bool _isPrintAreaAvailable = true;
        /// <summary>
        /// Starts true while IsPrintAreaInitialized starts false, so a fresh instance reports an
        /// available print area whose bounds are all zero until something sets them.
        /// </summary>
        public bool IsPrintAreaAvailable { get { return _isPrintAreaAvailable; } set { _isPrintAreaAvailable = value; } }

        // 印刷範囲開始行
        private int _printStartRow = 0;
        public int PrintStartRow { get { return _printStartRow; } set { _printStartRow = value; } }

        // 印刷範囲終了行
        private int _printEndRow = 0;
        public int PrintEndRow { get { return _printEndRow; } set { _printEndRow = value; } }

        // 印刷範囲開始列
        private int _printStartColumn = 0;
        public int PrintStartColumn { get { return _printStartColumn; } set { _printStartColumn = value; } }

        // 印刷範囲終了列
        private int _printEndColumn = 0;
        public int PrintEndColumn { get { return _printEndColumn; } set { _printEndColumn = value; } }

        // 使用領域の先頭行
        private int _usedRangeTopRow = 0;
        public int UsedRangeTopRow { get { return _usedRangeTopRow; } set { _usedRangeTopRow = value; } }

        // 使用領域の先頭列
        private int _usedRangeTopColumn = 0;
        public int UsedRangeTopColumn { get { return _usedRangeTopColumn; } set { _usedRangeTopColumn = value; } }

        // 使用領域の行数
        private int _usedRangeRowCount = 0;
        public int UsedRangeRowCount { get { return _usedRangeRowCount; } set { _usedRangeRowCount = value; } }

        // 使用領域の列数
        private int _usedRangeColumnCount = 0;
        public int UsedRangeColumnCount { get { return _usedRangeColumnCount; } set { _usedRangeColumnCount = value; } }

        // 使用領域のセル値の2次元配列
        private object[,] _usedRangeValues = null;
        /// <summary>
        /// GetCellValue reads this with indexes from 1 up to UsedRangeRowCount and
        /// UsedRangeColumnCount, so the array must be 1-based and at least that large in each
        /// dimension.
        /// </summary>
        public object[,] UsedRangeValues { get { return _usedRangeValues; } set { _usedRangeValues = value; } }

        /// <summary>
        /// 値の取得
        /// 使用領域で取得出来ないものは null を返す
        /// </summary>
        /// <param name="tmpRowIndex">行（1～）</param>
        /// <param name="tmpColumnIndex">列（1～）</param>
        /// <returns>値</returns>
        public object GetCellValue(int tmpRowIndex, int tmpColumnIndex)
        {
            // With no snapshot loaded, every cell reads as null instead of throwing.
            if(UsedRangeValues == null)
            {
                return null;
            }

            // Shifts the sheet row into snapshot space. With UsedRangeTopRow 3 and
            // UsedRangeRowCount 10, sheet row 5 becomes index 3, row 2 becomes 0 and row 13
            // becomes 11; the last two fall outside 1..10 and return null.
            int row = tmpRowIndex - UsedRangeTopRow + 1;
            if(row < 1 || UsedRangeRowCount < row)
            {
                return null;
            }

            // Same shift for columns, checked against UsedRangeTopColumn and UsedRangeColumnCount.
            int col = tmpColumnIndex - UsedRangeTopColumn + 1;
            if (col < 1 || UsedRangeColumnCount < col)
            {
                return null;
            }

            return UsedRangeValues[row, col];
        }

    }
}
