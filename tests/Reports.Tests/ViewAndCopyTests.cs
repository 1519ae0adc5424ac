using System.Linq;
using System.Text;
using System.Web;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Xunit;

namespace Reports.Tests
{
    /// <summary>
    /// 004 CopyReport, DownloadReportViewCsv and ExecuteViewSelect through their Biz.API classes.
    /// </summary>
    [Collection("db")]
    public class ViewAndCopyTests : System.IDisposable
    {
        readonly ReportDb db = new ReportDb();
        string View => "view_report_" + db.TopId;

        // the XML filters pass as the 004 Web.config lets them (requestValidationMode 2.0, pages validateRequest false)
        // (System.Web's first HttpRequest switches ConfigurationManager over to a web configuration: the test's own is put back)
        static ViewAndCopyTests()
        {
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
            var configSystem = typeof(System.Configuration.ConfigurationManager).GetField("configSystem", flags);
            object appConfig = configSystem.GetValue(null);
            typeof(HttpRequest).GetField("validateRequestNewMode", flags).SetValue(null, false);
            configSystem.SetValue(null, appConfig);
        }

        public void Dispose()
        {
            db.Exec("DROP VIEW IF EXISTS " + View);
            db.Dispose();
        }

        /// <summary>A report of the definition, and its report view of one row per cluster (温度 21.5, 点検者 empty).</summary>
        void AddReportAndView()
        {
            db.AddDefinition();
            db.AddReportFrom(db.Biz<ReportBiz>().MakeReportFromDefinition(db.Page("topId=" + db.TopId)));
            db.Exec("UPDATE rep_cluster SET input_value = '21.5' WHERE rep_sheet_id = :t AND cluster_id = 1");
            db.Exec("CREATE VIEW " + View + " AS SELECT s.rep_top_id, c.cluster_id AS rep_row_no, c.cluster_name, c.input_value"
                + " FROM rep_sheet s INNER JOIN rep_cluster c ON c.rep_sheet_id = s.rep_sheet_id WHERE s.rep_top_id = " + db.TopId);
        }

        static string Code(object result) => ((XElement)result).Element("error").Element("code").Value;

        [Fact]
        public void CopyIsRefusedWithoutALicenceAfterTheRoleChecks()
        {
            db.AddDefinition();
            db.AddReportFrom(db.Biz<ReportBiz>().MakeReportFromDefinition(db.Page("topId=" + db.TopId)));
            var biz = db.Biz<CopyReportBiz>();
            string query = "topId=" + db.TopId + "&copyMode=1";

            Assert.Equal("2", Code(biz.CopyReport(db.Http("topId=x"))));
            // no licence on this machine: the copy is refused and no report is made
            Assert.Equal("11050", Code(biz.CopyReport(db.Http(query))));
            Assert.Equal(1L, System.Convert.ToInt64(db.Scalar("SELECT COUNT(1) FROM rep_top WHERE def_top_id = :t")));
            // the copy-disabled definition and a group without the create role are refused before the licence check
            db.Exec("UPDATE def_role SET role_rep_create = 0 WHERE def_top_id = :t");
            Assert.Equal("3", Code(biz.CopyReport(db.Http(query))));
            db.Exec("UPDATE def_top SET report_copy_enable = 0 WHERE def_top_id = :t");
            Assert.Equal("18001", Code(biz.CopyReport(db.Http(query))));
            // a source report the user may not read is not found
            db.Exec("DELETE FROM rep_role WHERE rep_top_id = :t");
            Assert.Equal("10060", Code(biz.CopyReport(db.Http(query))));
        }

        [Fact]
        public void ViewCsvHoldsTheFilteredRows()
        {
            AddReportAndView();
            var biz = db.Biz<DownloadReportViewBiz>();
            string filters = "<filters><filter><columnName>cluster_name</columnName><value1>温</value1></filter></filters>";
            var csv = Assert.IsType<byte[]>(biz.DownloadCsv(db.Http("viewName=" + View + "&encoding=65001&filters=" + HttpUtility.UrlEncode(filters))));
            string text = Encoding.UTF8.GetString(csv).TrimStart('\uFEFF');
            Assert.Equal("\"rep_top_id\",\"rep_row_no\",\"cluster_name\",\"input_value\"\r\n\"" + db.TopId + "\",\"1\",\"温度\",\"21.5\"\r\n", text);
            Assert.Equal(View + ".csv", biz.FileGetName);

            Assert.Equal("2", Code(biz.DownloadCsv(db.Http("viewName=rep_top&encoding=65001"))));
            Assert.Equal("2", Code(biz.DownloadCsv(db.Http("viewName=" + View + "&filters=%3Cfilters"))));
            // without the definition's report read role the view is not found
            db.Exec("UPDATE def_role SET role_rep_read = 0 WHERE def_top_id = :t");
            Assert.Equal("10060", Code(biz.DownloadCsv(db.Http("viewName=" + View + "&encoding=65001"))));
        }

        [Fact]
        public void ViewSelectAnswersTheCountAndTheSortedPage()
        {
            AddReportAndView();
            var biz = db.Biz<ExecuteViewSelectBiz>();
            XElement result = biz.GetList(db.Http("viewName=" + View + "&fields=rep_row_no,cluster_name&sortColumn=rep_row_no&sortDirection=DESC&limit=1"));
            Assert.Equal("2", result.Element("count").Value);
            var row = result.Element("rows").Elements("row").Single();
            Assert.Equal(new[] { "rep_row_no=1", "cluster_name=温度" }, row.Elements("column").Select(c => c.Attribute("name").Value + "=" + c.Value));

            string filters = "<filters><filter><columnName>rep_row_no</columnName><value1>0</value1><value2>0</value2></filter></filters>";
            result = biz.GetList(db.Http("viewName=" + View + "&filters=" + HttpUtility.UrlEncode(filters)));
            Assert.Equal("1", result.Element("count").Value);
            Assert.Equal("点検者", result.Descendants("column").Single(c => c.Attribute("name").Value == "cluster_name").Value);

            Assert.Equal("2", Code(biz.GetList(db.Http("viewName=" + View + "&limit=x"))));
            Assert.Equal("10060", Code(biz.GetList(db.Http("viewName=view_report_0"))));
        }
    }
}
