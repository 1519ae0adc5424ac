// Stand-in for DevExpress.Spreadsheet (DevExpress Spreadsheet core, commercial): only the members the designer's
// Excel import (ExcelProcessorDevExpress) calls on sheets, ranges, cells, defined names and document settings.
// They are interfaces with no engine behind them; the workbook that would hand them out (DevExpress.Docs stand-in)
// cannot load a document here.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using DevExpress.XtraPrinting;

namespace DevExpress.Spreadsheet
{
    public enum DocumentFormat
    {
        Xls,
        Xlsx,
    }

    [Flags]
    public enum ReferenceElement
    {
        RowAbsolute = 1,
        ColumnAbsolute = 2,
    }

    public enum BorderLineStyle
    {
        Thin,
        Medium,
        Dashed,
        Dotted,
        Thick,
        Double,
        Hair,
        MediumDashed,
        DashDot,
        MediumDashDot,
        DashDotDot,
        MediumDashDotDot,
        SlantDashDot,
    }

    public enum SpreadsheetHorizontalAlignment
    {
        Left,
        Right,
    }

    public enum SpreadsheetVerticalAlignment
    {
        Top,
        Bottom,
    }

    public enum WorksheetVisibilityType
    {
        Visible,
        Hidden,
    }

    public interface IWorkbook
    {
        void ExportToPdf(Stream stream, PdfExportOptions options);
    }

    public interface Worksheet
    {
        IWorkbook Workbook { get; }
        int Id { get; }
        int Index { get; }
        string Name { get; }
        bool Visible { get; set; }
        WorksheetVisibilityType VisibilityType { get; set; }
        bool IsProtected { get; }
        IRangeProvider Range { get; }
        IList<int> HorizontalPageBreaks { get; }
        IList<int> VerticalPageBreaks { get; }
        WorksheetPrintOptions PrintOptions { get; }
        WorksheetHeaderFooterOptions HeaderFooterOptions { get; }
        IEnumerable<Comment> Comments { get; }
        ShapeCollection Shapes { get; }
        DefinedNameCollection DefinedNames { get; }
    }

    public interface IRangeProvider
    {
        CellRange this[string reference] { get; }
    }

    public interface CellRange : IEnumerable<Cell>
    {
        int TopRowIndex { get; }
        int BottomRowIndex { get; }
        int LeftColumnIndex { get; }
        int RightColumnIndex { get; }
        bool IsMerged { get; }
        bool HasFormula { get; }
        string Formula { get; set; }
        CellValue Value { get; }
        SpreadsheetFont Font { get; }
        Alignment Alignment { get; }
        Borders Borders { get; }
        Color FillColor { get; set; }
        string GetReferenceA1(ReferenceElement options);
        IList<CellRange> GetMergedRanges();
        void ClearContents();
    }

    public interface Cell : CellRange
    {
    }

    public interface CellValue
    {
        string TextValue { get; }
    }

    public interface SpreadsheetFont
    {
        double Size { get; }
        bool Italic { get; }
        bool Bold { get; }
    }

    public interface Alignment
    {
        SpreadsheetHorizontalAlignment Horizontal { get; }
        SpreadsheetVerticalAlignment Vertical { get; }
    }

    public interface Borders
    {
        Border TopBorder { get; }
        Border LeftBorder { get; }
        Border RightBorder { get; }
        Border BottomBorder { get; }
        Color DiagonalBorderColor { get; set; }
    }

    public interface Border
    {
        Color Color { get; set; }
        BorderLineStyle LineStyle { get; set; }
    }

    public interface Comment
    {
        string Reference { get; }
        string Text { get; }
    }

    public interface ShapeCollection
    {
        void Clear();
    }

    public interface WorksheetPrintOptions
    {
        int FitToHeight { get; }
        int FitToWidth { get; }
        bool FitToPage { get; set; }
    }

    public interface WorksheetHeaderFooterOptions
    {
        bool DifferentOddEven { get; set; }
        bool DifferentFirst { get; set; }
        HeaderFooterSection OddHeader { get; }
        HeaderFooterSection FirstHeader { get; }
        HeaderFooterSection EvenHeader { get; }
        HeaderFooterSection OddFooter { get; }
        HeaderFooterSection FirstFooter { get; }
        HeaderFooterSection EvenFooter { get; }
    }

    public interface HeaderFooterSection
    {
        bool IsEmpty { get; }
        string Left { get; set; }
        string Center { get; set; }
        string Right { get; set; }
    }

    public interface DefinedName
    {
        string Name { get; }
        string RefersTo { get; }
        bool IsGlobal { get; }
    }

    public interface DefinedNameCollection : IEnumerable<DefinedName>
    {
        bool Remove(DefinedName name);
    }

    public interface WorksheetCollection : IEnumerable<Worksheet>
    {
        Worksheet this[int index] { get; }
        void Remove(Worksheet worksheet);
    }

    public interface SheetCollection
    {
        int Count { get; }
    }

    public interface DocumentSettings
    {
        CalculationOptions Calculation { get; }
        WriteProtectionOptions WriteProtection { get; }
    }

    public interface CalculationOptions
    {
        bool Iterative { get; set; }
    }

    public interface WriteProtectionOptions
    {
        bool ReadOnlyRecommended { get; }
        bool IsPasswordProtected { get; }
    }

    public static class RangeExtensions
    {
        public static void ClearComments(this CellRange range)
        {
            throw new NotSupportedException();
        }
    }
}

namespace DevExpress.XtraSpreadsheet.Services
{
    /// <summary>
    /// A service the calculation engine tells of its work; the Excel import's own service only needs to learn that
    /// circular references are being calculated.
    /// </summary>
    public interface ICustomCalculationService
    {
        void OnBeginCircularReferencesCalculation();
    }
}
