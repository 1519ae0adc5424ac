using System.Linq;
using System.Text;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Xunit;

namespace Reports.Tests
{
    /// <summary>
    /// Report export (004 DownloadCsv/DownloadReport, 009 GetReportFile, 004 GetClusterValue) through the Biz.API classes.
    /// </summary>
    [Collection("db")]
    public class ReportExportTests : System.IDisposable
    {
        readonly ReportDb db = new ReportDb();

        public void Dispose() => db.Dispose();

        void AddReport()
        {
            db.AddDefinition();
            db.AddReportFrom(db.Biz<ReportBiz>().MakeReportFromDefinition(db.Page("topId=" + db.TopId)));
            db.Exec("UPDATE rep_cluster SET input_value = '21.5', display_value = '21.5' WHERE rep_sheet_id = :t AND cluster_id = 1");
        }

        [Fact]
        public void CsvHoldsTheClusterValuesOfAReadableReport()
        {
            AddReport();
            var biz = db.Biz<DownloadReportBiz>();
            var csv = Assert.IsType<byte[]>(biz.DownloadFile(db.Http("topId=" + db.TopId + "&type=csv")));
            Assert.Contains("\"1\",\"1\",\"温度\",\"InputNumeric\",\"21.5\",\"21.5\"", Encoding.UTF8.GetString(csv));
            Assert.Equal("日常点検.csv", biz.FileGetName);

            Assert.Equal("2", ((XElement)biz.DownloadCsv(db.Http("topId=x"))).Element("error").Element("code").Value);
            db.Exec("DELETE FROM rep_role WHERE rep_top_id = :t");
            Assert.Equal("10060", ((XElement)biz.DownloadCsv(db.Http("topId=" + db.TopId))).Element("error").Element("code").Value);
        }

        [Fact]
        public void ClusterValueAnswersTheInputValueAsText()
        {
            AddReport();
            var biz = db.Biz<ClusterValueBiz>();
            Assert.True(biz.Validate(db.Http("topId=" + db.TopId + "&sheetNo=1&clusterId=1")).IsSuccessful);
            ClusterValueBiz.ResponseFile file = biz.FetchClusterValue(db.Http(""));
            Assert.Equal("21.5", file.TextData);
            Assert.Equal(db.TopId + "_1_1.txt", file.FileName);

            Assert.Equal(10060, biz.Validate(db.Http("topId=" + db.TopId + "&sheetNo=1&clusterId=9")).Code);
            Assert.Equal(2, biz.Validate(db.Http("topId=" + db.TopId)).Code);
        }
    }
}
