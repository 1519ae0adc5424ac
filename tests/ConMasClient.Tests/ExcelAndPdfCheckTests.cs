using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using ConMasClient.Common;
using ConMasClient.Common.ExcelProcessor;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Xunit;
using X = DocumentFormat.OpenXml.Spreadsheet;

namespace ConMasClient.Tests
{
    // Steps of the Excel definition import and the PDF page import that run without WPF.
    public class ExcelAndPdfCheckTests
    {
        [Fact]
        public void Print_area_of_several_ranges_gets_each_sheet_name_quoted()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string book = Path.Combine(dir, "book.xlsx");
            using (var document = SpreadsheetDocument.Create(book, SpreadsheetDocumentType.Workbook))
            {
                var workbookPart = document.AddWorkbookPart();
                workbookPart.Workbook = new X.Workbook();
                var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                worksheetPart.Worksheet = new X.Worksheet(new X.SheetData());
                workbookPart.Workbook.AppendChild(new X.Sheets(new X.Sheet { Id = workbookPart.GetIdOfPart(worksheetPart), SheetId = 1, Name = "Sheet1" }));
                workbookPart.Workbook.AppendChild(new X.DefinedNames(
                    new X.DefinedName("Sheet1!$A$1:$B$2,Sheet1!$D$1:$E$2") { Name = "_xlnm.Print_Area", LocalSheetId = 0 }));
            }

            ExcelProcessorBase.EnsurePrintAreaQuoted_OpenXml(book);

            using (var document = SpreadsheetDocument.Open(book, false))
            {
                var printArea = document.WorkbookPart.Workbook.DefinedNames.Elements<X.DefinedName>().Single();
                Assert.Equal("'Sheet1'!$A$1:$B$2,'Sheet1'!$D$1:$E$2", printArea.Text);
            }
        }

        [Fact]
        public void Old_pdf_is_refused_where_the_decimal_separator_is_a_comma()
        {
            string pdf = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            File.WriteAllText(pdf, "%PDF-1.3\n%%EOF\n");
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                Assert.False(ReportChecker.IsSupportedVersion(pdf));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
