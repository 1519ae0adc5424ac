using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using ConMasClient.Common.ExcelProcessor;
using LibConMas.ImageDb;
using LibConMas.Imaging;
using Xunit;
using Cluster = ConMasClient.Common.ExcelProcessor.Cluster;
using ImageFormat = System.Drawing.Imaging.ImageFormat;

namespace ConMasClient.Tests
{
    // Excel 帳票定義の取り込み (MainWindow.menuFromExcel_Click): after ProcessExcelFile, the XML that ExportToXml wrote and
    // the page images (n.png, as ConvertPdfToImage writes them) are read back as the sheets of the opened definition.
    public class ExcelImportTests
    {
        [Fact]
        public void Import_result_opens_as_sheets_with_placed_clusters_and_the_workbook()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string book = Path.Combine(dir, "book.xlsx");
            File.WriteAllBytes(book, new byte[] { 1, 2, 3 });
            var processor = new ExcelProcessorDevExpress(book, dir);
            processor.ListSheets.Add(new SheetInfo { SheetName = "表紙" });
            var sheet2 = new SheetInfo { SheetName = "明細" };
            sheet2.ListClusters.Add(new Cluster(2, 3, 1, "$A$3", "数量\nnumeric\n\n\n\nMaximum=99"));
            processor.ListSheets.Add(sheet2);
            processor.SaveClusterInfo(new List<SortedSet<ClusterRect>> { new SortedSet<ClusterRect>(),
                new SortedSet<ClusterRect> { new ClusterRect { Left = 0.125f, Top = 0.25f, Right = 0.5f, Bottom = 0.375f } } });
            processor.ExportToXml();
            for (int page = 1; page <= 2; page++)
            {
                using (var bitmap = new Bitmap(40, 60)) bitmap.Save(Path.Combine(dir, page + ".png"), ImageFormat.Png);
            }

            var top = new TopReport();
            var images = new Dictionary<BlankReport, ConMasImage>();
            var sheets = processor.ReadResult(top, images);

            Assert.Equal(new[] { "表紙", "明細" }, sheets.ConvertAll(s => s.Name));
            Assert.Equal(2, sheets[1].SheetNo);
            Assert.Equal(60, images[sheets[1]].Height);
            var cluster = Assert.Single(sheets[1].Clusters);
            Assert.Equal(("数量", ClusterType.Numeric, "Maximum=99"), (cluster.Name, cluster.ClusterType, cluster.InputParameter));
            Assert.Equal((0.125f, 0.25f, 0.5f, 0.375f), (cluster.Left, cluster.Top, cluster.Right, cluster.Bottom));
            Assert.Equal(("xlsx", "book.xlsx", Convert.ToBase64String(new byte[] { 1, 2, 3 })),
                (top.DefinitionFileType, top.DefinitionFileName, top.DefinitionFileValue));
        }
    }
}
