// Stand-in for DevExpress.XtraPrinting (DevExpress Printing core, commercial): only the PDF export options that
// the designer's Excel import (ExcelProcessorDevExpress) sets.
namespace DevExpress.XtraPrinting
{
    public enum PdfUACompatibility
    {
        None = 0,
    }

    public class PdfExportOptions
    {
        public PdfUACompatibility PdfUACompatibility { get; set; }

        public string PageRange { get; set; } = string.Empty;
    }
}
