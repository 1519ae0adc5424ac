/*
 * Opens a workbook through Excel automation and answers range queries against it. It keeps
 * per-sheet caches so each cell, row and column is read from the sheet at most once. The
 * constructor resolves the path, starts Excel, opens the book and calls LoadUsedRangeValues, which
 * builds an ExcelSheetInfo per sheet through GetSheetInfo and CreateSheetInfo.
 * GetSpecifiedRangeInformation parses an A1 range and sets up the sheet's print-area bounds on
 * first use. For each cell it reuses the cached ExcelCellInfo, or builds one from the worksheet
 * (inside the print area) or from the preloaded value (outside it). Dispose, or the finalizer,
 * releases the COM objects from the sheet up to the application.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using ConMasClient.Common;
using System.Threading;

using System.Runtime.InteropServices.ComTypes;
using System.Security.Principal;
using System.IO;

namespace ConMasClient.Calculate
{
    /// <summary>
    /// 収入按分のためのExcelパーサ―
    /// </summary>
    public class CalculateExcelParser:IDisposable
    {
        string _fullPath; //Excelのファイル名
        public string FullPath => _fullPath;
        Application _excel; //Excelアプリケーション
        Workbooks _workbooks; //Excelブック
        Workbook _workbook; //Workブック
        Sheets _sheets;
        /// <summary>
        /// Shared "current sheet" handle that CreateSheetInfo, GetSpecifiedRangeInformation and
        /// IsMergedCell all reassign; code that reads _worksheet must run right after one of them
        /// has pointed it at the intended sheet. ReleaseExcelComObject releases whatever it holds
        /// last.
        /// </summary>
        Worksheet _worksheet;

        AnalyzeExcelFunction _aef = new AnalyzeExcelFunction();

        bool _isDispose;
        /// <summary>
        /// Set only when a file was found and opened; every public reader checks it first and
        /// returns an empty or false result when it is not set.
        /// </summary>
        bool _isLoaded;

        public bool IsLoaded => _isLoaded;

        /// <summary>
        /// Unanchored pattern of letters followed by digits; GetRowColumnString takes the first
        /// match, so "C10" yields column "C" and row "10".
        /// </summary>
        Regex _a1CellRegex = new Regex( "([A-Za-z]+)([0-9]+)");

        /// <summary>
        /// Both maps point at the same ExcelSheetInfo objects; CreateSheetInfo fills them, keyed by
        /// sheet name and by the computed SheetNo (the visible-sheet count, or a negative number
        /// for a hidden sheet).
        /// </summary>
        IDictionary<string, ExcelSheetInfo> _sheetInfoByNameMap = new Dictionary<string, ExcelSheetInfo>();
        IDictionary<int, ExcelSheetInfo> _sheetInfoByNoMap = new Dictionary<int, ExcelSheetInfo>();

        /// <summary>
        /// 解放する対象
        /// </summary>
        private enum EnumReleaseMode
        {
            /// <summary>
            /// The values rise with each outer COM level, and ReleaseExcelComObject releases every
            /// level up to and including the chosen one, so App releases everything.
            /// </summary>
            Sheet = 0,
            Sheets = 1,
            Book = 2,
            Books = 3,
            App = 4,
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="excelFullPath"></param>
        public CalculateExcelParser(string excelFullPath) //Excelを開いて、情報を取得する
        {
            // Without an existing file (or a same-named .xls) the constructor returns early with
            // _isLoaded false and no Excel process started, leaving all COM fields null.
            _isDispose = false;
            _fullPath = excelFullPath;

            //ファイルが無い場合は同名のxlsファイルを探す

            bool isExcelPathReadable = false;

            if (File.Exists(excelFullPath))
            {
                isExcelPathReadable = true;
            }
            else if (string.IsNullOrEmpty(excelFullPath)) //ファイル名がnullか空白
            {
                isExcelPathReadable = false;
            }
            else
            {
                // Fallback example: for a missing "dir\book.xlsx" this checks "dir\book.xls" and,
                // if it exists, uses that path from then on through FullPath.
                string directoryPath = Path.GetDirectoryName(excelFullPath);
                string fileNameWithoutEx = Path.GetFileNameWithoutExtension(excelFullPath);
                string xlsPath = Path.Combine(directoryPath, string.Format("{0}{1}", fileNameWithoutEx, ".xls"));

                if (File.Exists(xlsPath))
                {
                    _fullPath = xlsPath;
                    isExcelPathReadable = true;

                }
                else
                {
                    isExcelPathReadable = false;
                } 
            }

            if (!isExcelPathReadable)
            {
                _isLoaded = false;
                return;
            }


            _excel = new Application();
            try
            {
            // Alerts are turned off for the whole session so opening and closing the book does not
            // stop on dialogs; ReleaseExcelComObject turns them back on just before Quit.
            _excel.DisplayAlerts = false;

            ReleaseExcelComObject(EnumReleaseMode.Books);

            _workbooks = _excel.Workbooks;
            // Opens FullPath rather than the parameter, so the .xls fallback chosen above is the
            // file actually opened.
            _workbook = _workbooks.Open(FullPath);
            _sheets = _workbook.Sheets;
            _isLoaded = true;
            // Runs after _isLoaded is set because LoadUsedRangeValues returns at once when the
            // flag is false.
            LoadUsedRangeValues();
            }
            catch
            {
                _isLoaded = false;
                ReleaseExcelComObject(EnumReleaseMode.App);
                throw;
            }
        }

        ~CalculateExcelParser()
        {
            // The flag keeps the finalizer from releasing again after an explicit Dispose; Dispose
            // also suppresses finalization.
            if (!_isDispose)
            {
                Dispose();
            }
        }

        public void Dispose()
        {
           
            // App mode walks every level, and each field already null is skipped, so a second
            // Dispose releases nothing more.
            ReleaseExcelComObject(EnumReleaseMode.App);
            _isDispose = true;
            GC.SuppressFinalize(this);
        }

        public int GetSheetNoBySheetName(string sheetName)
        {
            // Returns -1 when the name was never put into the map by CreateSheetInfo, so callers
            // must treat negative results as "not found" (a hidden sheet's own SheetNo is also
            // negative).
            int sheetNo = -1;
            if (_sheetInfoByNameMap.ContainsKey(sheetName))
            {
                sheetNo = _sheetInfoByNameMap[sheetName].SheetNo;
            }

            return sheetNo;
        }

        /// <summary>
        /// シート数、使用範囲、使用値を読む
        /// </summary>
        private void LoadUsedRangeValues()
        {
            if (!_isLoaded)
            {
                return;
            }

              try
              {
                  foreach (Worksheet sheet in _sheets)
                  { 
                      // Called with the sheet's 1-based position in the Sheets collection; when
                      // the info is not cached yet, CreateSheetInfo runs and leaves _worksheet set
                      // to the sheet it walked to, which the next line reads.
                      ExcelSheetInfo sheetInfo = GetSheetInfo(sheet.Index);

                      Range range = _worksheet.UsedRange;

                      sheetInfo.UsedRangeRowCount = range.Rows.Count;
                      sheetInfo.UsedRangeColumnCount = range.Columns.Count;
                      sheetInfo.UsedRangeTopRow = range.Row;
                      sheetInfo.UsedRangeTopColumn = range.Column;
                      // Value2 holds a two-dimensional array for a multi-cell range, null for an
                      // empty one and a single scalar for a one-cell range; the branches below
                      // turn all three into an object[,].
                      dynamic value = range.Value2;

                      if (value is Object[,])
                      {
                          sheetInfo.UsedRangeValues = (Object[,])value;
                      }
                      else
                      {
                          if (value == null) //空白セル
                          {
                              // An empty used range becomes a 0-by-0 array, so UsedRangeValues is
                              // never null after loading.
                              sheetInfo.UsedRangeValues = new object[0, 0];
                          }
                          else //1セル
                          {
                              sheetInfo.UsedRangeValues = new Object[1, 1];
                              sheetInfo.UsedRangeValues[0, 0] = value;
                          }
                      }

                      // Only the Range is released here; the loop's sheet variable is not released
                      // in this method.
                      Marshal.ReleaseComObject(range);
                  }

              }
              catch (Exception e)
              {
                  throw e;
              }
        }


        /// <summary>
        /// 指定範囲の構造と値を取得する
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <param name="rangeString"></param>
        public IList<IList<IDictionary<string, Object>>> GetSpecifiedRangeInformation(int sheetNo, string rangeString)
        {
            // Each inner list collects the cells of one column, top to bottom, because the outer
            // loop below runs over columns.
            List<IList<IDictionary<string, Object>>> rows = new List<IList<IDictionary<string, Object>>>();

            if (!_isLoaded)
            {
                return rows;
            }

            try
            {
                int rowCount, columnCount, topRowIndex, topColumnIndex; //rowCount:行数、columnCount:列数、topRowIndex:開始行番号、topColumnIndex:開始列番号
                // Bad range text (no colon, or a side without letters and digits) ends the call
                // with an empty list instead of an error.
                if (!GetRangeCountAndTopIndex(rangeString, out rowCount, out columnCount, out topRowIndex, out topColumnIndex))
                {
                    return rows;
                }

                // Must run before the loop so the print bounds used by IsInPrintArea are set for
                // this sheet; it only does work on the first call per sheet.
                CreatePrintAreaInfomation(sheetNo); //初回アクセス時印刷部分情報を作る
                ExcelSheetInfo sheetInfo = GetSheetInfo(sheetNo); //シートIDから、シート情報をとる

                // Points the shared _worksheet at this sheet; GetCellInformationFromWorksheet
                // reads row and column hidden state through _worksheet and depends on this
                // assignment.
                ReleaseExcelComObject(EnumReleaseMode.Sheet);
                _worksheet = _sheets[sheetInfo.SheetNoOfOriginalSheets];

                for (int columnIndex = 1; columnIndex <= columnCount; columnIndex++)
                {

                    // Example for "B2:C3": top row 2 and top column 2 with two rows and two
                    // columns, so the cells visited are keys "2-2","3-2","2-3","3-3" in that
                    // order.
                    int tmpColumnIndex = topColumnIndex + columnIndex - 1;

                    List<IDictionary<string, Object>> cells = new List<IDictionary<string, Object>>();

                    for (int rowIndex = 1; rowIndex <= rowCount; rowIndex++)
                    {
                        int tmpRowIndex = topRowIndex + rowIndex - 1;

                        bool isInPrintArea = IsInPrintArea(sheetInfo, tmpRowIndex, tmpColumnIndex); //印刷エリアか？

                        // The "row-column" key ties this cell to its cached ExcelCellInfo; the
                        // same format is used when the cell is first stored.
                        string tmpRowColumnKey = string.Format("{0}-{1}", tmpRowIndex, tmpColumnIndex);

                        bool isIncludedInputInformation;
                        IDictionary<string, Object> cellInfo = null;

                        // A cached cell returns the key and value from its first read, even if it
                        // was first built outside the print area, and does not touch the sheet
                        // again.
                        if (sheetInfo.CellInfoByRowColumnMap.ContainsKey(tmpRowColumnKey)) //既に読んでいた
                        {
                            isIncludedInputInformation = GetCellInformationFromCellInfoMap(tmpRowIndex,
                                                                                            tmpColumnIndex,
                                                                                            sheetInfo,
                                                                                            tmpRowColumnKey,
                                                                                            out cellInfo);
                        }
                        else //まだ読んでいない
                        {
                            // The value comes from the ExcelSheetInfo, not from the live sheet,
                            // and is passed to both builders below.
                            Object value = sheetInfo.GetCellValue(tmpRowIndex, tmpColumnIndex);

                            if (isInPrintArea) //印刷エリアであれば値含む情報を作る
                            {
                                // Only cells inside the print area cost a COM call; the cell
                                // object is released right after its hidden, merged and comment
                                // data have been read.
                                dynamic cell = _worksheet.Cells[tmpRowIndex, tmpColumnIndex]; //ワークシートからCellデータを取得

                                isIncludedInputInformation = GetCellInformationFromWorksheet(tmpRowIndex,
                                                                                                tmpColumnIndex,
                                                                                                sheetInfo,
                                                                                                tmpRowColumnKey, 
                                                                                                cell,
                                                                                                value,
                                                                                 out cellInfo);

                                Marshal.ReleaseComObject(cell);
                            }
                            else //印刷エリアでなければ値の情報を作る
                            {

                                isIncludedInputInformation = GetCellInformationForNotPrintArea(tmpRowIndex,
                                                                                               tmpColumnIndex,
                                                                                               sheetInfo,
                                                                                               tmpRowColumnKey,
                                                                                               value,
                                                                                               out cellInfo);
                            }

                        }


                        if (isIncludedInputInformation) //非表示でないセルのみ送信
                        {
                            cells.Add(cellInfo);
                        }

                    }
                    
                    // A column whose cells are all hidden adds no entry, so the outer list can be
                    // shorter than the range's column count.
                    if (cells.Count > 0)
                    {
                        //セルがある列のみ送信
                        rows.Add(cells);
                    }

                }

            }
            catch (Exception e)
            {
                throw (e);
            }

            return rows;
        }

        /// <summary>
        /// ExcelSheetInfoを生成する
        /// 既に生成されている場合はそこからフェッチする
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        private ExcelSheetInfo GetSheetInfo(int sheetNo)
        {
            ExcelSheetInfo sheetInfo;
            // The cache is keyed by the SheetNo that CreateSheetInfo computed, so a lookup only
            // hits when the number asked for equals that computed number.
            if (_sheetInfoByNoMap.ContainsKey(sheetNo))
            {
                sheetInfo = _sheetInfoByNoMap[sheetNo];
            }
            else
            {
                sheetInfo = CreateSheetInfo(sheetNo);
            }

            return sheetInfo;
        }

        /// <summary>
        /// ExcelSheetInfoを生成する
        /// </summary>
        /// <param name="sheetNo"></param>
        private ExcelSheetInfo CreateSheetInfo(int sheetNo)
        {
            // Walks sheets in order until the sheetNo-th one, counting how many visible sheets
            // were passed on the way; that count becomes the sheet's SheetNo.
            int _visibleSheetCount = 0;
            int tmpSheetCount = 0;
            bool _isVibible = false;

            foreach (Worksheet sheet in _sheets)
            {
                ReleaseExcelComObject(EnumReleaseMode.Sheet);
                _worksheet = sheet;
                tmpSheetCount++;

                if (sheet.Visible != XlSheetVisibility.xlSheetHidden)
                {
                    _visibleSheetCount++;
                    // _isVibible is set false for a visible sheet and true for a hidden one, and
                    // only the value for the target sheet is used after the loop.
                    _isVibible = false;
                }
                else
                {
                    _isVibible = true;
                }

                if (tmpSheetCount == sheetNo)
                {
                    if (_isVibible)
                    {
                        // Example: sheets [visible, hidden, visible]; asking for 3 gives SheetNo
                        // 2, asking for 2 hits the hidden sheet and gives SheetNo -2.
                        _visibleSheetCount = -1 * sheetNo;
                    }
                    break;
                }
            }

            // If sheetNo is larger than the number of sheets, the loop ends without a break and
            // the info describes the last sheet.
            ExcelSheetInfo sheetInfo = new ExcelSheetInfo();
            sheetInfo.SheetName = _worksheet.Name;
            sheetInfo.SheetNo = _visibleSheetCount;
            // Index keeps the position in the full Sheets collection, hidden sheets included; the
            // readers use it to fetch the sheet from _sheets.
            sheetInfo.SheetNoOfOriginalSheets = _worksheet.Index;

            _sheetInfoByNameMap[sheetInfo.SheetName] = sheetInfo;
            _sheetInfoByNoMap[sheetInfo.SheetNo] = sheetInfo;

            return sheetInfo;
        }


        /// <summary>
        /// 範囲文字列から行数、列数、開始行番号、開始列番号を取得する
        /// </summary>
        /// <param name="rangeString"></param>
        /// <param name="rowsCount"></param>
        /// <param name="columnsCount"></param>
        /// <param name="topRowIndex"></param>
        /// <param name="topColumnIndex"></param>
        /// <returns></returns>
        private bool GetRangeCountAndTopIndex(string rangeString, out int rowsCount, out int columnsCount, out int topRowIndex, out int topColumnIndex)
        {
            rowsCount = 0;
            columnsCount = 0;
            topRowIndex = 0;
            topColumnIndex = 0;

            string rangeFrom;
            string rangeTo;

            // Both ends are required; a single-cell string such as "A1" returns false and all four
            // outputs stay zero.
            if (!GetRangeFromToString(rangeString, out rangeFrom, out rangeTo))
            {
                return false;
            }

            string columnStringFrom;
            string rowStringFrom;

            if (!GetRowColumnString(rangeFrom, out rowStringFrom, out columnStringFrom)) //文字列Fromから列文字列、行文字列を取得
            {
                return false;
            }

            string columnStringTo;
            string rowStringTo;

            if (!GetRowColumnString(rangeTo, out rowStringTo, out columnStringTo)) //文字列Toから列文字列、行文字列を取得
            {
                return false;
            }

            int columnIndexFrom = ChangeAlphabetToNum(columnStringFrom); //列から列番号を取得
            // int.Parse is safe here only because the regex group holds digits; a row number too
            // large for int would throw OverflowException.
            int rowIndexFrom = int.Parse(rowStringFrom);                 //行から行番号を取得

            int columnIndexTo = ChangeAlphabetToNum(columnStringTo);  //列から列番号を取得
            int rowIndexTo = int.Parse(rowStringTo);                  //行から行番号を取得

            // The ends may be given in either order; GetCellCountAndTopIndex sorts them, so
            // "D7:A1" and "A1:D7" give the same counts and top indexes.
            GetCellCountAndTopIndex(rowIndexFrom, rowIndexTo, out rowsCount, out topRowIndex);       //行数、開始行番号を取得
            GetCellCountAndTopIndex(columnIndexFrom, columnIndexTo, out columnsCount, out topColumnIndex); //列数、開始列番号を取得

            return true;
        }

        /// <summary>
        /// 印刷範囲情報を作る 初回アクセス時のみ
        /// </summary>
        /// <param name="sheetNo"></param>
        private void CreatePrintAreaInfomation(int sheetNo)
        {
            ExcelSheetInfo sheetInfo = GetSheetInfo(sheetNo);

            if (sheetInfo.IsPrintAreaInitialized)
            {
                return;
            }

            // Marked as initialized before the print area is read, so a sheet whose print area
            // cannot be parsed keeps IsPrintAreaAvailable false and is not read again.
            sheetInfo.IsPrintAreaInitialized = true;

            dynamic sheet = _sheets[sheetInfo.SheetNoOfOriginalSheets];

            // An unset print area comes back empty, and a value that is not a string becomes null
            // through "as"; both take the early return below.
            dynamic pageSetup = sheet.PageSetup;
            string printArea = pageSetup.PrintArea as string;
            Marshal.ReleaseComObject(pageSetup);

            if (string.IsNullOrEmpty(printArea)) //印刷範囲未設定
            {
                sheetInfo.IsPrintAreaAvailable = false;
                Marshal.ReleaseComObject(sheet);
                return;
            }

            string rangeFrom;
            string rangeTo;

            // The same split as for request ranges, so a print area of one cell or a text without
            // a colon is treated as unavailable.
            if (!GetRangeFromToString(printArea, out rangeFrom, out rangeTo)) //印刷範囲が単一のセルなとき
            {
                sheetInfo.IsPrintAreaAvailable = false;
                Marshal.ReleaseComObject(sheet);
                return;
            }

            rangeFrom = _aef.ChangeRCtoAlphabet(rangeFrom);
            rangeTo = _aef.ChangeRCtoAlphabet(rangeTo);

            string printRangeA1 = string.Format("{0}:{1}", rangeFrom, rangeTo); //Rangeオブジェクトで検索できるA1セル表示範囲
            dynamic rangeAxis = sheet.Range[printRangeA1];

            sheetInfo.PrintStartRow = rangeAxis.Rows.Row;       //印刷範囲開始行
            // End is start plus count minus one; for a print area B3:E10, Rows.Row is 3 and
            // Rows.Count is 8, giving rows 3 to 10, and columns 2 to 5 in the same way.
            sheetInfo.PrintEndRow = rangeAxis.Rows.Count + sheetInfo.PrintStartRow - 1;         //印刷範囲最終行
            sheetInfo.PrintStartColumn = rangeAxis.Columns.Column;    //印刷範囲開始列
            sheetInfo.PrintEndColumn = rangeAxis.Columns.Count + sheetInfo.PrintStartColumn - 1;    //印刷範囲最終列

            sheetInfo.IsPrintAreaAvailable = true;

            Marshal.ReleaseComObject(rangeAxis);
            Marshal.ReleaseComObject(sheet);
        }

        /// <summary>
        /// 印刷エリアか？
        /// </summary>
        /// <param name="sheetInfo"></param>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <returns></returns>
        private bool IsInPrintArea(ExcelSheetInfo sheetInfo, int rowIndex, int columnIndex)
        {
            // All four bounds are inclusive; with print rows 3 to 10, rows 3 and 10 pass and row
            // 11 fails. Only the stored bounds are compared here.
            if (sheetInfo.PrintEndRow < rowIndex) //印刷範囲終了行より大きい
            {
                return false;
            }

            if (sheetInfo.PrintStartRow > rowIndex) //印刷範囲開始行より小さい
            {
                return false;
            }

            if (sheetInfo.PrintEndColumn < columnIndex) //印刷範囲終了列より大きい
            {
                return false;
            }

            if (sheetInfo.PrintStartColumn > columnIndex) //印刷範囲開始列より小さい
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 既に読んだセル情報をセルマップから取得する
        /// </summary>
        /// <param name="tmpRowIndex"></param>
        /// <param name="tmpColumnIndex"></param>
        /// <param name="tmpSheetInfo"></param>
        /// <returns></returns>
        private bool GetCellInformationFromCellInfoMap(int tmpRowIndex, int tmpColumnIndex, ExcelSheetInfo tmpSheetInfo, string tmpRowColumnKey, out IDictionary<string, Object> cellInfo)
        {
            bool isIncludedInputInformation = true;
            cellInfo = new Dictionary<string, object>();

            // The caller only calls this after checking that the key exists, so the "empty" branch
            // is reached only when the map is used another way.
            if (tmpSheetInfo.CellInfoByRowColumnMap.ContainsKey(tmpRowColumnKey))
            {
                ExcelCellInfo tmpCellInfo = tmpSheetInfo.CellInfoByRowColumnMap[tmpRowColumnKey];

                // A cell marked hidden on its first read stays excluded on every later request.
                if (tmpCellInfo.Hidden)
                {
                    isIncludedInputInformation = false;
                }

                cellInfo["key"] = tmpCellInfo.Key;
                cellInfo["value"] = tmpCellInfo.Value;

            }
            else
            {
                cellInfo["key"] = "empty";
                cellInfo["value"] = "";
            }

            return isIncludedInputInformation;
        }


        /// <summary>
        /// ワークシートからセル情報を取得し、ExcelCellInfo、ExcelSheetInfoにセットし、値をcellInfo変数に設定する
        /// </summary>
        /// <param name="tmpRowIndex"></param>
        /// <param name="tmpColumnIndex"></param>
        /// <param name="tmpSheetInfo"></param>
        /// <param name="tmpRowColumnKey"></param>
        /// <param name="cell"></param>
        /// <param name="value"></param>
        /// <param name="cellInfo"></param>
        /// <returns></returns>
        private bool GetCellInformationFromWorksheet(int tmpRowIndex, int tmpColumnIndex, ExcelSheetInfo tmpSheetInfo, string tmpRowColumnKey, dynamic cell, Object value, out IDictionary<string, Object> cellInfo)
        {
            bool isIncludedInputInformation = true;

            ExcelCellInfo tmpCellInfoA = new ExcelCellInfo(); //セル情報を生成しExcelSheetInfoにセット
            tmpCellInfoA.RowIndex = tmpRowIndex;
            tmpCellInfoA.ColumnIndex = tmpColumnIndex;

            string rcString = string.Format("R{0}C{1}", tmpRowIndex, tmpColumnIndex);
            string a1String = _aef.ChangeRCtoAlphabet(rcString);

            // The cell is put into both caches before its hidden and comment state is known; the
            // same object is filled in below, so the cached entries end up complete.
            tmpSheetInfo.CellInfoByA1Map[a1String] = tmpCellInfoA;
            tmpSheetInfo.CellInfoByRowColumnMap[tmpRowColumnKey] = tmpCellInfoA;

            // Hidden state is cached per column and per row index, so each column or row is asked
            // from the sheet once however many cells share it.
            if (!tmpSheetInfo.ColumnHiddenMap.ContainsKey(tmpColumnIndex))
            {
                Range columns = _worksheet.Columns;
                dynamic column = columns[tmpColumnIndex];
                tmpSheetInfo.ColumnHiddenMap[tmpColumnIndex] = column.Hidden; //シートで列の非表示情報取得
                Marshal.ReleaseComObject(column);
                Marshal.ReleaseComObject(columns);
            }
            // A hidden column or a hidden row is enough to exclude the cell; its key and value are
            // still computed and cached.
            if (tmpSheetInfo.ColumnHiddenMap[tmpColumnIndex]) //非表示列であれば、不可視セル情報を設定
            {
                tmpCellInfoA.Hidden = true;
                isIncludedInputInformation = false;
            }

            if (!tmpSheetInfo.RowHiddenMap.ContainsKey(tmpRowIndex))
            {
                Range rows = _worksheet.Rows;
                dynamic row = rows[tmpRowIndex];
                tmpSheetInfo.RowHiddenMap[tmpRowIndex] = row.Hidden; //シートで行の非表示情報取得
                Marshal.ReleaseComObject(row);
                Marshal.ReleaseComObject(rows);
            }
            if (tmpSheetInfo.RowHiddenMap[tmpRowIndex])
            {
                tmpCellInfoA.Hidden = true;
                isIncludedInputInformation = false; //非表示行であれば、不可視セル情報を設定
            }

            cellInfo = new Dictionary<string, object>();

            if (cell != null)
            {
                if (cell.MergeCells) //結合情報
                {
                    tmpCellInfoA.IsMargedCell = true;
                }

                SetValueToCellInfo(value, cellInfo); //セルへ値を設定

                // A comment whose shape has string alternative text replaces the value set above
                // with key "cluster" and a reference made of sheet name and R1C1 address, e.g.
                // sheet "Data", row 4, column 2 gives "Data!R4C2".
                if (cell.Comment != null)    //Cellにコメント付属
                {
                    dynamic shape = cell.Comment.Shape;
                    if (shape != null)
                    {
                        if (shape.AlternativeText is string) //該当セルのCommentのAlternative Textにリンク内容が書かれている
                        {
                            cellInfo["key"] = "cluster";
                            string idString = string.Format("{0}!R{1}C{2}", tmpSheetInfo.SheetName, tmpRowIndex, tmpColumnIndex);
                            cellInfo["value"] = idString;
                        }
                    }
                }
            }
            else
            {
                cellInfo["key"] = "empty";
                cellInfo["value"] = "";
            }

            // Copying the final key and value into the cached ExcelCellInfo lets
            // GetCellInformationFromCellInfoMap return the same result later without touching the
            // sheet.
            tmpCellInfoA.Key = cellInfo["key"] as string;
            tmpCellInfoA.Value = cellInfo["value"];

            return isIncludedInputInformation;
        }


        /// <summary>
        /// セル情報へ値を設定する
        /// </summary>
        /// <param name="value"></param>
        /// <param name="cellInfo"></param>
        private void SetValueToCellInfo(object value, IDictionary<string, Object> cellInfo)
        {

            if (value != null)
            {
                if (value is string)
                {
                    cellInfo["key"] = "string";
                    cellInfo["value"] = value as string;
                }
                else if (value is double)
                {
                    cellInfo["key"] = "number";
                    // Numbers leave as decimal; the explicit double-to-decimal cast throws
                    // OverflowException for NaN, infinity or values outside decimal's range.
                    cellInfo["value"] = (decimal)(double)value;
                }
                else if (value is decimal)
                {
                    cellInfo["key"] = "number";
                    cellInfo["value"] = (decimal)value;
                }
                else
                {
                    // Any other type, such as a bool, is sent as its ToString text under the
                    // "string" key.
                    cellInfo["key"] = "string";
                    cellInfo["value"] = value.ToString();
                }
            }
            else
            {
                cellInfo["key"] = "empty";
                cellInfo["value"] = "";
            }
        }


        /// <summary>
        /// 印刷エリア外のセルの情報を取得する
        /// </summary>
        /// <param name="tmpRowIndex"></param>
        /// <param name="tmpColumnIndex"></param>
        /// <param name="tmpSheetInfo"></param>
        /// <param name="tmpRowColumnKey"></param>
        /// <param name="value"></param>
        /// <param name="cellInfo"></param>
        /// <returns></returns>
        private bool GetCellInformationForNotPrintArea(int tmpRowIndex, int tmpColumnIndex, ExcelSheetInfo tmpSheetInfo, string tmpRowColumnKey, Object value, out IDictionary<string, Object> cellInfo)
        {
            // Cells outside the print area are never checked for hidden rows or columns, merges or
            // comments, so they are always included and carry only their value.
            bool isIncludedInputInformation = true;

            ExcelCellInfo tmpCellInfoA = new ExcelCellInfo(); //セル情報を生成しExcelSheetInfoにセット
            tmpCellInfoA.RowIndex = tmpRowIndex;
            tmpCellInfoA.ColumnIndex = tmpColumnIndex;

            string rcString = string.Format("R{0}C{1}", tmpRowIndex, tmpColumnIndex);
            string a1String = _aef.ChangeRCtoAlphabet(rcString);

            tmpSheetInfo.CellInfoByA1Map[a1String] = tmpCellInfoA;
            tmpSheetInfo.CellInfoByRowColumnMap[tmpRowColumnKey] = tmpCellInfoA;

            cellInfo = new Dictionary<string, object>();
            SetValueToCellInfo(value, cellInfo);

            tmpCellInfoA.Key = cellInfo["key"] as string;
            tmpCellInfoA.Value = cellInfo["value"];

            return isIncludedInputInformation;
        }

        /// <summary>
        /// 2つの番号から個数と開始番号を取得する
        /// </summary>
        /// <param name="fromIndex"></param>
        /// <param name="toIndex"></param>
        /// <param name="count"></param>
        /// <param name="topIndex"></param>
        private void GetCellCountAndTopIndex(int fromIndex, int toIndex, out int count, out int topIndex)
        {
            // Equal indexes take the else branch and give a count of 1; e.g. from 5 to 2 gives
            // count 4 and top index 2.
            if (toIndex > fromIndex)
            {
                count = toIndex - fromIndex + 1;
                topIndex = fromIndex;
            }
            else
            {
                count = fromIndex - toIndex + 1;
                topIndex = toIndex;
            }
        }

        /// <summary>
        /// セル名から、行番号を表す文字列、列記号を表す文字列を取得する
        /// </summary>
        /// <param name="a1String"></param>
        /// <param name="rowString"></param>
        /// <param name="columnString"></param>
        /// <returns></returns>
        private bool GetRowColumnString(string a1String, out string rowString, out string columnString)
        {
            // "$" is removed first so absolute addresses such as "$C$10" give "C" and "10"; a text
            // without letters followed by digits returns false with both outputs empty.
            Match m = _a1CellRegex.Match(a1String.Replace("$",""));

            if (!m.Success)
            {
                columnString = "";
                rowString = "";
                return false;
            }
            else
            {
                columnString = m.Groups[1].Value; //最初の値はマッチで全体を表すアイテム
                rowString = m.Groups[2].Value;
                return true;
            }

        }

        /// <summary>
        /// 範囲文字列から、範囲FromとRangeToを示す文字列を取出す
        /// </summary>
        /// <param name="rangeString"></param>
        /// <param name="rangeFrom"></param>
        /// <param name="rangeTo"></param>
        /// <returns></returns>
        private bool GetRangeFromToString(string rangeString, out string rangeFrom, out string rangeTo)
        {
            //列名　A1などの2つのCellからなる RangeCellを変数に分ける
            string[] rangeList = rangeString.Replace("$", "").Split(':');

            if (rangeList.Length < 2) //範囲が単一のセルなとき
            {
                rangeFrom = "";
                rangeTo = "";
                return false;
            }

            // When the text has more than one colon, only the first two parts are used.
            rangeFrom = rangeList[0]; //ex. A1
            rangeTo = rangeList[1];  //example： D7

            return true;
        }


        /// <summary>
        /// セルが結合されているか
        /// </summary>
        public bool IsMergedCell(int sheetNo, string a1Cell)
        {
            if (!_isLoaded)
            {
                return false;
            }

            try
            {
                bool isCellInMatchRange;
                if (_sheetInfoByNoMap.ContainsKey(sheetNo)) //シートの情報が生成済み
                {
                    ExcelSheetInfo sheetInfo = _sheetInfoByNoMap[sheetNo];
                    // The A1 key must be written exactly as _aef.ChangeRCtoAlphabet wrote it when
                    // the cell was cached; otherwise the sheet is asked again, and that answer is
                    // not cached.
                    if (sheetInfo.CellInfoByA1Map.ContainsKey(a1Cell)
                        && IsInPrintArea(sheetInfo, sheetInfo.CellInfoByA1Map[a1Cell].RowIndex, sheetInfo.CellInfoByA1Map[a1Cell].ColumnIndex)) //以前検索したセルである
                    {
                        isCellInMatchRange = sheetInfo.CellInfoByA1Map[a1Cell].IsMargedCell; //前の値を再利用
                    }
                    else //以前検索したセルではない
                    {
                        ReleaseExcelComObject(EnumReleaseMode.Sheet);
                        _worksheet = _sheets[sheetInfo.SheetNoOfOriginalSheets];

                        Range cell = _worksheet.Range[a1Cell];
                        isCellInMatchRange = cell.MergeCells; //シートから結合情報を取得
                        Marshal.ReleaseComObject(cell);
                    }
                }
                else
                {
                    // For a sheet not seen before, this builds and caches its ExcelSheetInfo as a
                    // side effect, but the merge answer itself is not cached.
                    ExcelSheetInfo newSheetInfo = CreateSheetInfo(sheetNo);
                    ReleaseExcelComObject(EnumReleaseMode.Sheet);
                    _worksheet = _sheets[newSheetInfo.SheetNoOfOriginalSheets];

                    Range cell = _worksheet.Range[a1Cell];
                    isCellInMatchRange = cell.MergeCells; //シートから結合情報を取得
                    Marshal.ReleaseComObject(cell);
                }

                return isCellInMatchRange;
            }
            catch
            {
                // Any failure, including a bad address or a sheet number with no sheets, is
                // reported as "not merged".
                return false;
            }
        }

        /// <summary>
        ///  COMを開放する処理
        /// </summary>
        /// <param name="ReleaseMode">解放する型(0:ｼｰﾄ、1:ｼｰﾄｺﾚｸｼｮﾝ、2:ﾌﾞｯｸ、3:ﾌﾞｯｸｺﾚｸｼｮﾝ、4:EXCEL)</param>
        private void ReleaseExcelComObject(EnumReleaseMode ReleaseMode)
        {
            try
            {
                //現在のワークシートを開放
                if (_worksheet != null) 
                {
                    // The current worksheet is released in every mode, so any caller that later
                    // needs _worksheet has to fetch it again.
                    Marshal.ReleaseComObject(_worksheet);
                    _worksheet = null;
                }

                if (ReleaseMode == EnumReleaseMode.Sheet)
                {
                    return;
                }

                //ﾜｰｸｼｰﾄｺﾚｸｼｮﾝを開放
                if (_sheets != null) 
                {
                    Marshal.ReleaseComObject(_sheets);
                    _sheets = null;
                }

                if (ReleaseMode == EnumReleaseMode.Sheets)
                {
                    return;
                }

                //ﾜｰｸﾌﾞｯｸを閉じる
                if (_workbook != null)
                {
                    try
                    {
                        Thread.Sleep(300); //Excelのバックグラウンド処理、印刷、貼り付け、下線表示?等で、エラーが出るのを防ぐ
                        // The finally block releases the workbook and clears the field even if
                        // Close throws; the exception then passes to the caller.
                        _workbook.Close(Type.Missing, Type.Missing, Type.Missing);

                    }
                    finally
                    {
                       Marshal.ReleaseComObject(_workbook);
                       _workbook = null;
                    }
                }

                if (ReleaseMode == EnumReleaseMode.Book)
                {
                    return;
                }

                //ﾜｰｸﾌﾞｯｸｺﾚｸｼｮﾝを開放
                if (_workbooks != null)
                {
                    Marshal.ReleaseComObject(_workbooks);
                    _workbooks = null;
                }

                if (ReleaseMode == EnumReleaseMode.Books)
                {
                    return;
                }

                //Excelアプリケーションを開放
                if (_excel != null)
                {
                    try
                    {
                        // Alerts are restored before Quit, and the finally block releases the
                        // application object even when Quit fails.
                        _excel.DisplayAlerts = true;
                        _excel.Quit();
                    }
                    finally
                    {
                        Marshal.ReleaseComObject(_excel);
                        _excel = null;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// エクセルのアルファベットを表す文字列を数値にする
        /// </summary>
        /// <param name="stAlphabets"></param>
        /// <returns></returns>
        private int ChangeAlphabetToNum(string stAlphabets)
        {
            int iCountTotalOfAlpahbets = 0;

            //アルファベットを数字へ変換し、26進数として合計する
            int numOfStrPart = 0;
            // Letters are read from right to left, each multiplied by the next power of 26; for
            // "AB" the result is AlphabetToNum("B") plus AlphabetToNum("A") times 26.
            int numOfStrLength = stAlphabets.Length;
            int numOfStrKeta = 1;

            for (int i = 1; i <= numOfStrLength; i++)
            {
                numOfStrPart = _aef.AlphabetToNum(stAlphabets[numOfStrLength - i].ToString());
                iCountTotalOfAlpahbets = iCountTotalOfAlpahbets + (numOfStrPart * numOfStrKeta);
                // An empty string skips the loop and returns 0, and a very long letter string can
                // overflow int.
                numOfStrKeta = numOfStrKeta * 26; //桁あげ
            }

            return iCountTotalOfAlpahbets;
        }
    }
}
