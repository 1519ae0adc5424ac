using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz.API;
using Xunit;

namespace Reports.Tests
{
    /// <summary>
    /// Auto-generation from an uploaded file (management site AutoGenerate / binders): ValidGenerate reads the file
    /// into report XML, Generate hands each report to Regist, where the report-count licence refuses it here.
    /// </summary>
    [Collection("db")]
    public class AutoGenerateTests : IDisposable
    {
        readonly ReportDb db = new ReportDb();

        public void Dispose() => db.Dispose();

        AutoGenerateBiz Biz()
        {
            var biz = new AutoGenerateBiz(db.Http(""));
            biz.Initialize(db.Cm);
            return biz;
        }

        static Stream Text(string text) => new MemoryStream(Encoding.UTF8.GetBytes(text));

        int Reports() => Convert.ToInt32(db.Scalar("SELECT count(*) FROM rep_top WHERE def_top_id = :t"));

        [Fact]
        public void AnXmlUploadIsReadAndEachReportGoesToRegist()
        {
            db.AddDefinition();
            var upload = new XElement("conmas", new XElement("top", new XElement("defTopId", db.TopId), new XElement("repTopName", "朝の点検"),
                new XElement("sheets", new XElement("sheet", new XElement("sheetNo", 1), new XElement("clusters",
                    new XElement("cluster", new XElement("sheetNo", 1), new XElement("clusterId", 1), new XElement("value", "21.5")))))));

            XElement valid = Biz().ValidGenerate("Xml", Text(upload.ToString()), 65001, "0");
            Assert.Null(valid.Element("message"));
            Assert.Equal("朝の点検", valid.Element("top").Element("repTopName").Value);

            // no licence here: the report is refused with 11050 and nothing is made
            XElement result = Biz().Generate("xml", Text(upload.ToString()), 65001, "top");
            Assert.Equal("11050", result.Element("results").Element("conmas").Element("error").Element("code").Value);
            Assert.Equal(0, Reports());
        }

        [Fact]
        public void ACsvUploadBuildsTheReportsFromItsRecordsByColumnPosition()
        {
            db.AddDefinition();
            // 管理サイトの CSV 雛形の並び: H は見出し、T は帳票ID・定義名・帳票名・備考…、S はシート番号…、C はクラスターID・名前・値…
            string csv = "H,帳票ID,定義名,帳票名,備考1\r\n"
                + "T," + db.TopId + ",点検,朝の点検,A棟\r\nS,1\r\nC,0,点検者,佐藤\r\nC,1,温度,\"21,5\"\r\n"
                + "T," + db.TopId + ",点検,夕方の点検,B棟\r\nS,1\r\nC,1,温度,19\r\n";

            XElement valid = Biz().ValidGenerate("csv", Text(csv), 65001, "0");
            Assert.Equal(new[] { "朝の点検", "夕方の点検" }, valid.Elements("top").Select(t => t.Element("repTopName").Value));
            Assert.Equal("A棟", valid.Element("top").Element("remarksValue1").Value);
            Assert.Equal(new[] { "佐藤", "21,5" }, valid.Element("top").Descendants("cluster").Select(c => c.Element("value").Value));
            Assert.Equal("19", valid.Elements("top").Last().Descendants("cluster").Single().Element("value").Value);

            XElement result = Biz().Generate("Csv", Text(csv), 65001, "top");
            Assert.Equal(new[] { "11050", "11050" }, result.Element("results").Elements("conmas").Select(c => c.Element("error").Element("code").Value));
            Assert.Equal(0, Reports());
        }

        [Fact]
        public void ABlankLineInACsvUploadIsSkipped()
        {
            db.AddDefinition();
            string csv = "T," + db.TopId + ",点検,朝の点検,A棟\r\n\r\nS,1\r\nC,1,温度,19\r\n";

            XElement valid = Biz().ValidGenerate("csv", Text(csv), 65001, "0");
            Assert.Null(valid.Element("message"));
            Assert.Equal("19", valid.Element("top").Descendants("cluster").Single().Element("value").Value);
        }

        [Fact]
        public void AFileThatCannotBeReadIsAnsweredWithAMessageAndAGeneralError()
        {
            string csv = "X,1,朝の点検\r\n";  // a record of no known type
            Assert.Equal("MSG_FILE_FORMAT_ERROR", Biz().ValidGenerate("csv", Text(csv), 65001, "0").Element("message").Value);
            Assert.Equal("-1", Biz().Generate("csv", Text(csv), 65001, "top").Element("error").Element("code").Value);
        }
    }
}
