using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using iTextSharp.text.pdf;
using Wellarix.BrilaTra.Common;
using Xunit;

namespace Reports.Tests
{
    /// <summary>
    /// The report PDF that DownloadReport (pdf), the management site's download and GetPdf make through PdfEditor.EditPdfFull.
    /// </summary>
    [Collection("db")]
    public class ReportPdfTests : IDisposable
    {
        readonly ReportDb db = new ReportDb();

        public void Dispose() => db.Dispose();

        [Fact]
        public void AJapaneseValueIsReadableTextInTheReportPdf()
        {
            db.AddReport();
            db.Exec("UPDATE rep_cluster SET left_position = '0.1', top_position = '0.1', right_position = '0.5', bottom_position = '0.2' WHERE rep_sheet_id = :t");
            var editor = new PdfEditor(db.TopId, db.Cm, "ja", db.User);
            editor.EditPdfFull(false);
            Assert.Contains("山田", PageText(new PdfReader(editor.GetTempFilePath()), 1));
        }

        /// <summary>The page's shown strings, read back through its fonts' ToUnicode maps (as a PDF reader extracts text).</summary>
        internal static string PageText(PdfReader reader, int page)
        {
            var map = new Dictionary<int, string>();
            PdfDictionary fonts = reader.GetPageN(page).GetAsDict(PdfName.Resources).GetAsDict(PdfName.Font);
            foreach (PdfName name in fonts.Keys)
            {
                var toUnicode = PdfReader.GetPdfObject(((PdfDictionary)PdfReader.GetPdfObject(fonts.Get(name))).Get(PdfName.Tounicode)) as PrStream;
                if (toUnicode == null) continue;
                foreach (Match m in Regex.Matches(Encoding.ASCII.GetString(PdfReader.GetStreamBytes(toUnicode)), @"<(\w{4})><\1><(\w+)>"))
                    map[Convert.ToInt32(m.Groups[1].Value, 16)] = Encoding.BigEndianUnicode.GetString(Enumerable.Range(0, m.Groups[2].Value.Length / 2)
                        .Select(i => Convert.ToByte(m.Groups[2].Value.Substring(i * 2, 2), 16)).ToArray());
            }
            var text = new StringBuilder();
            var parser = new PdfContentParser(new PrTokeniser(reader.GetPageContent(page)));
            var operands = new List<PdfObject>();
            while (parser.Parse(operands).Count > 0)
                foreach (var s in operands.SelectMany(o => o is PdfArray a ? a.ArrayList : new List<PdfObject> { o }).OfType<PdfString>())
                {
                    byte[] b = s.GetBytes();
                    for (int i = 0; i + 1 < b.Length; i += 2)
                        text.Append(map.TryGetValue(b[i] << 8 | b[i + 1], out string c) ? c : string.Empty);
                }
            return text.ToString();
        }
    }
}
