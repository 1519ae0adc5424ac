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

        [Fact]
        public void TopDetailInquiryFindsTheReportByIdOrSystemKey()
        {
            AddReport();
            db.Exec("UPDATE rep_top SET system_key1 = :u WHERE rep_top_id = :t");
            foreach (string query in new[] { "topId=" + db.TopId, "systemKey1=" + db.User })
            {
                var page = db.Page(query);
                var result = (Wellarix.BrilaTra.API.Biz.ResultXml)new Wellarix.BrilaTra.API.Biz.InputReport.TopDetailInquiry(page.Request, db.Cm, page.AuthManager).Execute();
                Assert.Equal("日常点検", XElement.Parse(result.ResponseBody).Element("top").Element("repTopName").Value);
            }
            // a report the user may not read is not found
            db.Exec("DELETE FROM rep_role WHERE rep_top_id = :t");
            var none = db.Page("topId=" + db.TopId);
            var notFound = (Wellarix.BrilaTra.API.Biz.ResultXml)new Wellarix.BrilaTra.API.Biz.InputReport.TopDetailInquiry(none.Request, db.Cm, none.AuthManager).Execute();
            Assert.Equal("10060", XElement.Parse(notFound.ResponseBody).Element("error").Element("code").Value);
            var bad = db.Page("");
            Assert.Equal(2, new Wellarix.BrilaTra.API.Biz.InputReport.TopDetailInquiry(bad.Request, db.Cm, bad.AuthManager).Validate().ErrorCode);
        }

        [Fact]
        public void DownloadListHoldsTheUsersUnfinishedScheduledReports()
        {
            AddReport();
            db.Exec("INSERT INTO rep_schedule (rep_top_id, start_date, end_date) VALUES (:t, '2031-05-10', '2031-05-12')");
            db.Exec("INSERT INTO rep_schedule_user (schedule_id, user_id) SELECT schedule_id, :u FROM rep_schedule WHERE rep_top_id = :t");
            System.Func<string, XElement> list = query =>
            {
                var page = db.Page(query);
                var api = new Wellarix.BrilaTra.API.Biz.Schedule.ReportListForDownload(page.Request, db.Cm, page.AuthManager, page.Session);
                return XElement.Parse(((Wellarix.BrilaTra.API.Biz.ResultXml)api.Execute()).ResponseBody);
            };
            Assert.Contains(list("fromDate=2031/05/11&toDate=2031/05/20").Descendants("repTopId"), e => e.Value == db.TopId.ToString());
            Assert.DoesNotContain(list("fromDate=2031/06/01").Descendants("repTopId"), e => e.Value == db.TopId.ToString());
            db.Exec("UPDATE rep_schedule SET finish_status = 1 WHERE rep_top_id = :t");
            Assert.DoesNotContain(list("fromDate=2031/05/11").Descendants("repTopId"), e => e.Value == db.TopId.ToString());
        }

        [Fact]
        public void GeneralProcessReachesTheDownloadList()
        {
            var page = db.Page("target=Schedule&process=ReportListForDownload");
            var api = Wellarix.BrilaTra.API.Biz.Api.Create(page.Request, db.Cm, page.AuthManager);
            Assert.False(api.Validate().HasError);
            Assert.Equal("0", XElement.Parse(((Wellarix.BrilaTra.API.Biz.ResultXml)api.Execute()).ResponseBody).Element("error").Element("code").Value);
        }
    }
}
