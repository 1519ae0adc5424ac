/*
 * Wraps one Excel COM worksheet behind the ExcelWorksheetBase members and hands out ExcelRangeCom
 * wrappers for its cells. Instances come only from CreateWorksheet, which keeps the sheets that
 * are visible. Each instance holds its COM sheet until Dispose releases it. The print-area methods
 * read PageSetup and the page breaks, then release every COM object they fetch in finally blocks,
 * so a failed call does not leave Excel references open. They log start and end, and they log and
 * rethrow any error.
 */
using System;
using System.Collections.Generic;
using RalviZo.Lib;
using Excel = Microsoft.Office.Interop.Excel;

namespace RalviZo.ExcelLib
{
    // Excel Worksheet
    public class ExcelWorksheetCom : ExcelWorksheetBase, IDisposable
    {
        /// <summary>
        /// The COM sheet used by every member; it is released in Dispose, so nothing may be called
        /// after that.
        /// </summary>
        private Excel.Worksheet _worksheet;

        // Private constructor
        private ExcelWorksheetCom(Excel.Worksheet worksheet)
        {
            _worksheet = worksheet;
        }

        // Worksheet name
        public override string Name
        {
            get
            {
                return _worksheet.Name;
            }
        }

        // Create a worksheet
        public static ExcelWorksheetCom[] CreateWorksheet(Excel.Sheets worksheets)
        {
            try
            {
                LogController.logger.Info("CreateWorksheet Start.");

                List<ExcelWorksheetCom> outWorksheetList = new List<ExcelWorksheetCom>(worksheets.Count);
                // Excel collections are 1-based, so the loop runs from 1 to Count inclusive; for
                // sheets that are visible, hidden, visible, the result wraps sheets 1 and 3.
                for (int i = 1; i <= worksheets.Count; i++)
                {
                    if (worksheets[i].Visible == (int)Excel.XlSheetVisibility.xlSheetVisible)
                        outWorksheetList.Add(new ExcelWorksheetCom(worksheets[i]));
                }
                // Callers receive null, not an empty array, when no sheet is visible.
                if (outWorksheetList.Count == 0)
                    return null;
                else
                    return outWorksheetList.ToArray();
            }
            finally
            { 
                LogController.logger.Info("CreateWorksheet End.");
            }
        }

        // Gets a cell range specified by address
        public override ExcelRangeBase GetRange(string address)
        {
            return new ExcelRangeCom(_worksheet.Cells[address]);
        }

        // Gets the cell range specified by the row column
        public override ExcelRangeBase GetRange(int row, int col)
        {
            // Row and column are 1-based, as in Excel.
            return new ExcelRangeCom(_worksheet.Cells[row, col]);
        }

        // All drawings are deleted in the sheet.
        public override void ClearShapes()
        {
            Excel.Shapes shapes = null;
            Excel.Shape shape = null;
            try
            {
                LogController.logger.Info("ClearShapes Start.");

                // Gets a collection of graphic shapes
                shapes = _worksheet.Shapes;

                // Deletes from the last index down because each Delete shifts the later shapes one
                // place lower; counting up would skip shapes. With 3 shapes it deletes 3, 2, then
                // 1.
                for (int i = shapes.Count; i >= 1; i--)
                {
                    shape = shapes.Item(i);
                    // Delete shape
                    shape.Delete();
                    ComRelease.FinalReleaseComObjects(shape);
                    shape = null;
                }
            }
            finally
            {
                // Runs even if a Delete throws, releasing the collection and the shape fetched
                // last.
                ComRelease.FinalReleaseComObjects(shape, shapes);

                LogController.logger.Info("ClearShapes End.");
            }
        }

        // If there is no print area, or it spans more than one page, an error key is returned.
        public override string ExistsPrintAreaOnePage()
        {
            // Returns a key rather than throwing for a failed check; an empty string means both
            // checks passed.
            LogController.logger.Info("ExistsPrintAreaOnePage Start.");

            try
            {
                Excel.PageSetup pageSetup = _worksheet.PageSetup;
                Excel.Pages pages = null;
                // The inner finally releases pageSetup on both early returns as well as on
                // success.
                try
                {
                    // If there are no print areas
                    if (string.IsNullOrEmpty(pageSetup.PrintArea))
                        return "PrintAreaRequired";
                    // If the print area spans more than one page
                    pages = pageSetup.Pages;
                    if (pages.Count > 1)
                        return "TooManyPrintAreas";
                }
                finally
                {
                    ComRelease.FinalReleaseComObjects(pages);
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(pageSetup);
                }

                // Reached only when both checks pass; the early returns skip this log line.
                LogController.logger.Info("ExistsPrintAreaOnePage End.");
                return String.Empty;
            }
            catch (Exception ex)
            {
                // The error is logged, then rethrown to the caller.
                LogController.logger.Error("ExistsPrintAreaOnePage Error.", ex);
                throw ex;
            }
        }

        // Sets the print area to the first page's cell range.
        public ExcelRangeBase GetFirstPagePrintArea()
        {
            // Declared outside the try so the outer finally can release them on every path.
            Excel.Range firstValidCell = null;
            Excel.Range firstValidCol = null;
            Excel.PageSetup pageSetup = null;
            Excel.Range printArea = null;
            try
            {
                LogController.logger.Info("SetPrintArea Start.");

                // PageSetup object acquisition
                pageSetup = _worksheet.PageSetup;
                // Without a print area, nothing on the sheet is changed and null is returned.
                if (string.IsNullOrEmpty(pageSetup.PrintArea))
                    return null;

                // Acquires the print area range object
                printArea = _worksheet.Range[pageSetup.PrintArea];
                var range = printArea;

                // Zero marks that no break was found; the clamps below then replace it with the
                // print area's last row or column.
                int row = 0;
                int col = 0;
                Excel.HPageBreaks hpage = null;
                Excel.HPageBreak pageBreak = null;
                Excel.VPageBreaks vpage = null;
                Excel.VPageBreak colBreake = null;
                try
                {
                    hpage = _worksheet.HPageBreaks;
                    vpage = _worksheet.VPageBreaks;

                    //When there are page breaks in the row's direction
                    if (hpage.Count > 0)
                    {
                        // Only the first break counts. Its Location is the first cell of the next
                        // page, so one less gives the end of page one. A break at row 41 gives row
                        // 40.
                        pageBreak = hpage[1];
                        firstValidCell = pageBreak.Location;
                        // Specifies the end row of the first page in the row's direction = in order to - 1 specify
                        row = firstValidCell.Row - 1;
                    }
                    if (vpage.Count > 0)
                    {
                        colBreake = vpage[1];
                        firstValidCol = colBreake.Location;
                        // Specifies the end column of the first page in the column's direction
                        col = firstValidCol.Column - 1;
                    }
                }
                finally
                {
                    // The break objects are released here; the Location ranges are released in the
                    // outer finally.
                    ComRelease.FinalReleaseComObjects(pageBreak, colBreake, hpage, vpage);
                }
                // If there is no page break or it lies beyond the print area
                if (row <= 0 || row > range.Cells[range.Cells.Count].Row)
                    // The last row of the print area is used instead
                    row = range.Cells[range.Cells.Count].Row;
                // Row and column are each clamped to the print area's last cell. With a print area
                // of A1:H60 and a vertical break at column L, col is 11, which is greater than 8,
                // so it becomes 8.
                if (col <= 0 || col > range.Cells[range.Cells.Count].Column)
                    // The last column of the print area is used instead
                    col = range.Cells[range.Cells.Count].Column;

                // We make print ranges from the start row of the printing range to the end row of the first page, the first column of the printing range, and the last column.
                range = _worksheet.Range[range.Cells[1, 1], _worksheet.Cells[row, col]];

                // Specifies the target range as print range
                pageSetup.PrintArea = range.get_Address(ReferenceStyle: Excel.XlReferenceStyle.xlA1);

                LogController.logger.Info("SetPrintArea End.");
                // The sheet's print area has already been overwritten, so this method changes the
                // workbook as well as returning the range.
                return new ExcelRangeCom((Excel.Range)range);
            }
            catch (Exception ex)
            {
                LogController.logger.Error("SetPrintArea Error.", ex);
                throw ex;
            }
            finally
            {
                // pageSetup is released here on every path, including the early null return.
                ComRelease.FinalReleaseComObjects(firstValidCell, firstValidCol, printArea, pageSetup);
            }
        }

        /// <summary>
        /// Releases only the sheet; ranges handed out by GetRange belong to their own wrappers.
        /// </summary>
        public void Dispose()
        {
            ComRelease.FinalReleaseComObjects(_worksheet);
        }
    }
}
