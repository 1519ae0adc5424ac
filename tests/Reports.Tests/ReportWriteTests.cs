using System.Data;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz;
using Xunit;

namespace Reports.Tests
{
    /// <summary>
    /// Making, registering and fetching reports (004/009 MakeReportFromDefinition*, RegistReport*, GetReport*, GetReportList, locks)
    /// through ReportBiz / ReportListBiz as the pages call them.
    /// </summary>
    [Collection("db")]
    public class ReportWriteTests : System.IDisposable
    {
        readonly ReportDb db = new ReportDb();

        public void Dispose() => db.Dispose();

        [Fact]
        public void MakeFromDefinitionNamesTheReportAfterIt()
        {
            db.AddDefinition();
            XElement x = db.Biz<ReportBiz>().MakeReportFromDefinition(db.Page("topId=" + db.TopId));
            Assert.Equal("日常点検", x.Element("top").Element("repTopName").Value);
            Assert.Equal(new[] { "0", "1" }, x.Descendants("cluster").Select(c => c.Element("clusterId").Value));
        }

        [Fact]
        public void NewReportIsRefusedWithoutALicence()
        {
            db.AddDefinition();
            XElement made = db.Biz<ReportBiz>().MakeReportFromDefinition(db.Page("topId=" + db.TopId));
            XElement x = db.Biz<ReportBiz>().Regist(db.Page("command=RegistReport", made));
            Assert.Equal("11050", x.Element("error").Element("code").Value);
        }

        XElement Made()
        {
            db.AddDefinition();
            return db.Biz<ReportBiz>().MakeReportFromDefinition(db.Page("topId=" + db.TopId));
        }

        [Fact]
        public void RegistUpdatesTheReportAndGetReportAnswersTheValues()
        {
            XElement made = Made();
            db.AddReportFrom(new XElement(made));
            made.Element("top").Element("repTopId").Value = db.TopId.ToString();
            made.Descendants("cluster").First(c => c.Element("clusterId").Value == "1").Element("value").Value = "21.5";

            XElement x = db.Biz<ReportBiz>().Regist(db.Page("command=RegistReport", made));
            Assert.Equal("0", x.Element("error").Element("code").Value);

            XElement report = db.Biz<ReportBiz>().GetReport(db.Page("topId=" + db.TopId));
            Assert.Equal("21.5", report.Descendants("cluster").First(c => c.Element("clusterId").Value == "1").Element("value").Value);
            Assert.Equal("21.5", db.Scalar("SELECT input_value FROM rep_cluster WHERE rep_sheet_id = :t AND cluster_id = 1"));
        }

        [Fact]
        public void GetReportGivesOneCalculateModeDefaultingToZero()
        {
            XElement made = Made();
            made.Element("top").Add(new XElement("calculateMode", "1"));
            db.AddReportFrom(made);

            XElement report = db.Biz<ReportBiz>().GetReport(db.Page("topId=" + db.TopId));
            Assert.Equal(new[] { "0" }, report.Element("top").Elements("calculateMode").Select(e => e.Value));
        }

        [Fact]
        public void RegistInPartsStoresTopThenSheetsOnFinish()
        {
            XElement made = Made();
            db.AddReportFrom(new XElement(made));
            made.Element("top").Element("repTopId").Value = db.TopId.ToString();
            made.Descendants("cluster").First(c => c.Element("clusterId").Value == "0").Element("value").Value = "佐藤";
            XElement sheet = new XElement(made.Descendants("sheet").Single());
            XElement top = new XElement(made);
            top.Element("top").Element("sheets").RemoveAll();

            var biz = db.Biz<ReportBiz>();
            Assert.Equal("0", biz.RegistTop(db.Page("", top)).Element("error").Element("code").Value);
            Assert.Equal("0", biz.RegistSheet(db.Page("", new XElement("conmas", sheet))).Element("error").Element("code").Value);
            Assert.Equal("0", biz.RegistFinish(db.Page("command=RegistReportFinish")).Element("error").Element("code").Value);

            Assert.Equal("佐藤", db.Scalar("SELECT input_value FROM rep_cluster WHERE rep_sheet_id = :t AND cluster_id = 0"));
            // the parts are gone: a second finish has nothing to register
            Assert.Equal("10060", biz.RegistFinish(db.Page("command=RegistReportFinish")).Element("error").Element("code").Value);
        }

        [Fact]
        public void SplitDownloadHandsTheTopThenEachSheet()
        {
            db.AddReportFrom(Made());
            var biz = db.Biz<ReportBiz>();
            XElement top = biz.GetReportTop(db.Page("topId=" + db.TopId));
            Assert.Equal(db.TopId.ToString(), top.Element("top").Element("repTopId").Value);
            Assert.Empty(top.Element("top").Element("sheets").Elements());

            XElement sheet = biz.GetReportSheet(db.Page("sheetNo=1"));
            Assert.Equal(new[] { "0", "1" }, sheet.Descendants("cluster").Select(c => c.Element("clusterId").Value));
            Assert.Equal(new byte[] { 0x89, 0x50, 0x4e, 0x47 }, biz.GetBackgroundImage(db.Page("sheetNo=1")));

            Assert.Equal("10060", biz.GetReportSheet(db.Page("sheetNo=2")).Element("error").Element("code").Value);
            Assert.Equal("2", biz.GetReportSheet(db.Page("sheetNo=x")).Element("error").Element("code").Value);
        }

        [Fact]
        public void MakeFromDefinitionInPartsHandsTheDefinitionSheets()
        {
            db.AddDefinition();
            var biz = db.Biz<ReportBiz>();
            XElement top = biz.MakeReportFromDefinitionTop(db.Page("topId=" + db.TopId));
            Assert.Equal("日常点検", top.Element("top").Element("repTopName").Value);
            Assert.Empty(top.Element("top").Element("sheets").Elements());
            XElement sheet = biz.MakeReportFromDefinitionSheet(db.Page("sheetNo=1"));
            Assert.Equal(db.TopId.ToString(), sheet.Descendants("sheet").Single().Element("defSheetId").Value);
        }

        [Fact]
        public void TheDefinitionsExcelIsHandedBackWithItsType()
        {
            db.AddDefinition();
            db.Exec("UPDATE def_top SET def_file = decode('504b0304', 'hex'), def_file_type = 'xlsx' WHERE def_top_id = " + db.TopId);
            var biz = db.Biz<ReportBiz>();
            using (DataTable tbl = biz.GetBackgroundExcel(db.Page("topId=" + db.TopId)))
            {
                Assert.Equal(new byte[] { 0x50, 0x4b, 3, 4 }, (byte[])tbl.Rows[0]["def_file"]);
                Assert.Equal("xlsx", tbl.Rows[0]["def_file_type"]);
            }
            Assert.Null(biz.GetBackgroundExcel(db.Page("topId=x")));
        }

        [Fact]
        public void ListAnswersTheCurrentReportsTheUserMayRead()
        {
            db.AddReportFrom(Made());
            var list = db.Biz<ReportListBiz>();
            XElement x = list.GetList(db.Page("sortId=0&sortType=asc"));
            Assert.Equal("日常点検", x.Element("reports").Elements("report").Single(r => r.Element("repTopId").Value == db.TopId.ToString()).Element("repTopName").Value);
            Assert.DoesNotContain(list.GetList(db.Page("labelId=0")).Element("reports").Elements("report"), r => r.Element("repTopId").Value == db.TopId.ToString());

            db.Exec("UPDATE rep_role SET role_rep_read = 0 WHERE rep_top_id = :t");
            Assert.DoesNotContain(list.GetList(db.Page("")).Element("reports").Elements("report"), r => r.Element("repTopId").Value == db.TopId.ToString());
        }

        [Fact]
        public void LockUnlockAndWorkflowLock()
        {
            db.AddReportFrom(Made());
            var biz = db.Biz<ReportBiz>();
            Assert.Equal("0", biz.Lock(db.Page("topId=" + db.TopId)).Element("error").Element("code").Value);
            Assert.Equal(db.User, db.Scalar("SELECT user_id FROM rep_lock WHERE rep_top_id = :t"));
            biz.Unlock(db.Page("topId=" + db.TopId));
            Assert.Null(db.Scalar("SELECT user_id FROM rep_lock WHERE rep_top_id = :t"));

            biz.LockWorkflow(db.Page("topId=" + db.TopId));
            Assert.Equal(1m, db.Scalar("SELECT workflow_lock FROM rep_top WHERE rep_top_id = :t"));
            biz.UnlockWorkflow(db.Page("topId=" + db.TopId));
            Assert.Equal(0m, db.Scalar("SELECT workflow_lock FROM rep_top WHERE rep_top_id = :t"));
        }

        [Fact]
        public void RegistPutsTheReportUnderItsAutoLabel()
        {
            XElement made = Made();
            db.AddReportFrom(new XElement(made));
            db.Exec("INSERT INTO mst_label_rep (label_name, auto_creation, auto_label_name, auto_sheet_no, auto_cluster_index) VALUES (:u, 1, '{report:repTopName}-{report:clusterValue}', 1, 0)");
            try
            {
                made.Element("top").Element("repTopId").Value = db.TopId.ToString();
                made.Descendants("cluster").First(c => c.Element("clusterId").Value == "0").Element("value").Value = "佐藤";
                db.Biz<ReportBiz>().Regist(db.Page("command=RegistReport", made));

                Assert.Equal("日常点検-佐藤", db.Scalar("SELECT m.label_name FROM rep_label r JOIN mst_label_rep m ON m.mst_label_id = r.mst_label_id " +
                    "WHERE r.rep_top_id = :t AND m.upper_label_id = (SELECT mst_label_id FROM mst_label_rep WHERE label_name = :u)"));
            }
            finally
            {
                db.Exec("DELETE FROM rep_label WHERE rep_top_id = :t");
                db.Exec("DELETE FROM mst_label_rep WHERE upper_label_id = (SELECT mst_label_id FROM mst_label_rep WHERE label_name = :u)");
                db.Exec("DELETE FROM mst_label_rep WHERE label_name = :u");
            }
        }
    }
}
