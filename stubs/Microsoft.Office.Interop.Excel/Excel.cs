// Stand-in for Microsoft.Office.Interop.Excel: only the members the designer's Excel formula reader
// (CalculateExcelParser, WorksheetChecker) calls. Excel itself is not rebuilt: there is no Excel to
// automate here, so starting the Application fails with NotSupportedException and nothing else is reached.
using System;
using System.Collections;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Application()
        {
            throw new NotSupportedException("Excel automation (COM) is not available on this machine.");
        }

        public bool DisplayAlerts { get; set; }

        public Workbooks Workbooks { get { throw new NotSupportedException(); } }

        public void Quit()
        {
            throw new NotSupportedException();
        }
    }

    public interface Workbooks
    {
        Workbook Open(string Filename);
    }

    public interface Workbook
    {
        Sheets Sheets { get; }

        void Close(object SaveChanges, object Filename, object RouteWorkbook);
    }

    public interface Sheets : IEnumerable
    {
        int Count { get; }

        dynamic this[object Index] { get; }
    }

    public interface Worksheet
    {
        int Index { get; }

        string Name { get; }

        XlSheetVisibility Visible { get; }

        Range UsedRange { get; }

        Range Cells { get; }

        Range Rows { get; }

        Range Columns { get; }

        Range Range { get; }

        Range CircularReference { get; }
    }

    public interface Range
    {
        dynamic this[object RowIndex, object ColumnIndex = null] { get; }

        int Row { get; }

        int Column { get; }

        int Count { get; }

        Range Rows { get; }

        Range Columns { get; }

        dynamic Value2 { get; }

        dynamic MergeCells { get; }

        dynamic Hidden { get; }
    }

    public enum XlSheetVisibility
    {
        xlSheetHidden = 0,
    }
}
