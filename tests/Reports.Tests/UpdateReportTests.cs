using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;
using Xunit;

namespace Reports.Tests
{
    /// <summary>
    /// 004 UpdateReport: UpdateReportBiz.Generate with an uploaded XML or CSV of cluster values, on a saved report whose
    /// cluster 2 calculates twice cluster 1.
    /// </summary>
    [Collection("db")]
    public class UpdateReportTests : System.IDisposable
    {
        readonly ReportDb db = new ReportDb();

        public void Dispose() => db.Dispose();

        // the uploaded file and parameters as the page hands them, with the session of a signed-in request
        class CsvUpload : ConMasHttpContext
        {
            readonly ConMasHttpContext signedIn;
            readonly Request request;
            public CsvUpload(ReportDb db, string query, string file) : base(new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(new StringWriter())), null)
            {
                signedIn = db.Http("");
                UserInfo = signedIn.UserInfo;
                request = new Request { Query = HttpUtility.ParseQueryString(query), File = new MemoryStream(Encoding.UTF8.GetBytes(file)) };
            }
            public override HttpRequestBase Request => request;
            public override HttpSessionStateBase Session => signedIn.Session;
        }
        class Request : HttpRequestBase
        {
            public NameValueCollection Query;
            public Stream File;
            public override NameValueCollection Params => Query;
            public override string UserHostAddress => "127.0.0.1";
            public override HttpFileCollectionBase Files => new FileList { File = File };
        }
        class FileList : HttpFileCollectionBase
        {
            public Stream File;
            public override HttpPostedFileBase this[int index] => new PostedFile { Stream = File };
            public override int Count => 1;
        }
        class PostedFile : HttpPostedFileBase
        {
            public Stream Stream;
            public override Stream InputStream => Stream;
        }

        void AddReport()
        {
            db.AddDefinition();
            XElement made = db.Biz<ReportBiz>().MakeReportFromDefinition(db.Page("topId=" + db.TopId));
            string twice = "{\"type\":\"function\",\"value\":{\"function_name\":\"FOUR_OPERATIONS\",\"arguments\":{\"type\":\"MULTIPLICATION\",\"values\":["
                + "{\"type\":\"cluster\",\"value\":\"S1C1\"},{\"type\":\"number\",\"value\":2}]}}}";
            made.Descendants("clusters").Single().Add(new XElement("cluster", new XElement("sheetNo", "1"), new XElement("clusterId", "2"), new XElement("name", "倍"),
                new XElement("type", "Calculate"), new XElement("value"), new XElement("displayValue"), new XElement("inputParameters", "Function=" + twice + ";Decimal=1")));
            db.AddReportFrom(made);
            db.Exec("INSERT INTO rep_cluster (rep_sheet_id, cluster_id, cluster_name, cluster_type) VALUES (:t, 2, '倍', 'Calculate')");
        }

        static XElement Cluster(string id, string value) => new XElement("cluster", new XElement("sheetNo", "1"), new XElement("clusterId", id), new XElement("value", value));

        XElement Upload(params XElement[] clusters) =>
            new XElement("conmas", new XElement("top", new XElement("repTopId", db.TopId),
                new XElement("sheets", new XElement("sheet", new XElement("sheetNo", "1"), new XElement("clusters", clusters)))));

        object Value(int clusterId) => db.Scalar("SELECT input_value FROM rep_cluster WHERE rep_sheet_id = :t AND cluster_id = " + clusterId);

        [Fact]
        public void XmlValuesReplaceTheClustersAndRecalculate()
        {
            AddReport();
            XElement x = db.Biz<UpdateReportBiz>().Generate(db.Http("", Upload(Cluster("0", "山田"), Cluster("1", "21.5"))));

            Assert.Equal("0", x.Element("error").Element("code").Value);
            Assert.Equal("山田", Value(0));
            Assert.Equal("21.5", Value(1));
            Assert.Equal("43.0", Value(2));
            Assert.Contains("21.5", (string)db.Scalar("SELECT xml_data FROM rep_top WHERE rep_top_id = :t"));
            Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM rep_lock WHERE rep_top_id = :t"));
        }

        [Fact]
        public void CsvRowsUpdateTheReport()
        {
            AddReport();
            string csv = "\"T\",\"" + db.TopId + "\",\"\",\"点検済み\"\r\n\"S\",\"1\",\"表紙\",\"\"\r\n\"C\",\"1\",\"温度\",\"7\"\r\n";
            XElement x = db.Biz<UpdateReportBiz>().Generate(new CsvUpload(db, "type=csv&encoding=65001", csv));

            Assert.Equal("0", x.Element("error").Element("code").Value);
            Assert.Equal("7", Value(1));
            Assert.Equal("14.0", Value(2));
            Assert.Equal("点検済み", db.Scalar("SELECT rep_top_name FROM rep_top WHERE rep_top_id = :t"));
        }

        [Fact]
        public void CsvWithABlankLineBetweenRecordsUpdatesTheReport()
        {
            AddReport();
            string csv = "\"T\",\"" + db.TopId + "\",\"\",\"点検済み\"\r\n\"S\",\"1\",\"表紙\",\"\"\r\n\r\n\"C\",\"1\",\"温度\",\"7\"\r\n";
            XElement x = db.Biz<UpdateReportBiz>().Generate(new CsvUpload(db, "type=csv&encoding=65001", csv));

            Assert.Equal("0", x.Element("error").Element("code").Value);
            Assert.Equal("7", Value(1));
        }

        [Fact]
        public void ASheetWithoutClustersUpdatesOnlyItsName()
        {
            AddReport();
            var upload = new XElement("conmas", new XElement("top", new XElement("repTopId", db.TopId),
                new XElement("sheets", new XElement("sheet", new XElement("sheetNo", "1"), new XElement("sheetName", "二枚目")))));
            XElement x = db.Biz<UpdateReportBiz>().Generate(db.Http("", upload));

            Assert.Equal("0", x.Element("error").Element("code").Value);
            Assert.Contains("二枚目", (string)db.Scalar("SELECT xml_data FROM rep_top WHERE rep_top_id = :t"));
        }

        [Fact]
        public void ValueCheckRefusesOutOfRangeNumbersAndClearModeEmptiesThem()
        {
            AddReport();
            db.Exec("UPDATE rep_top SET xml_data = replace(xml_data, 'Required=0;</inputParameters>\n        <value />', 'Decimal=1;Maximum=100;</inputParameters>\n        <value />') WHERE rep_top_id = :t");
            db.Exec("UPDATE rep_cluster SET input_parameter = 'Decimal=1;Maximum=100;', input_value = '5' WHERE rep_sheet_id = :t AND cluster_id = 1");
            var biz = db.Biz<UpdateReportBiz>();

            XElement refused = biz.Generate(db.Http("valueCheck=1", Upload(Cluster("1", "100.25"))));
            Assert.Equal("1101", refused.Element("error").Element("code").Value);
            Assert.Equal("1", refused.Element("error").Element("clusterId").Value);
            Assert.Equal("5", Value(1));

            // without clearMode an empty value leaves the cluster as it is; with clearMode=1 it empties it
            Assert.Equal("0", biz.Generate(db.Http("", Upload(Cluster("1", "")))).Element("error").Element("code").Value);
            Assert.Equal("5", Value(1));
            Assert.Equal("0", biz.Generate(db.Http("clearMode=1", Upload(Cluster("1", "")))).Element("error").Element("code").Value);
            Assert.Equal("", Value(1));
        }

        [Fact]
        public void CompletedReportIsNotUpdatedAndLockedReportIsRefused()
        {
            AddReport();
            db.Exec("UPDATE rep_top SET xml_data = replace(xml_data, '<editStatus>0</editStatus>', '<editStatus>4</editStatus>') WHERE rep_top_id = :t");
            XElement done = db.Biz<UpdateReportBiz>().Generate(db.Http("", Upload(Cluster("1", "3"))));
            Assert.Equal("1110", done.Element("error").Element("code").Value);

            db.Exec("INSERT INTO rep_lock (rep_top_id, user_id) VALUES (:t, 'other')");
            XElement locked = db.Biz<UpdateReportBiz>().Generate(db.Http("compulsive=1", Upload(Cluster("1", "3"))));
            Assert.Equal("10070", locked.Element("error").Element("code").Value);
            db.Exec("DELETE FROM rep_lock WHERE rep_top_id = :t");
        }
    }
}
