using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Common;
using Wellarix.Standard.Db;
using Xunit;

namespace Reports.Tests
{
    /// <summary>
    /// A report's values in the tables its definition made when registered (RegistDefinition): the cooperation tables and
    /// their view, the {ir_detail} detail table and a table report's table. The report is ReportDb's TopId (clusters 0 and 1).
    /// </summary>
    [Collection("db")]
    public class CooperationTableTests : IDisposable
    {
        readonly ReportDb db = new ReportDb();
        int def;

        public CooperationTableTests()
        {
            db.Exec("UPDATE mst_group SET role_def_create = 1 WHERE group_id = :g");
        }

        public void Dispose()
        {
            foreach (string name in new[] { "view_report_" + def, "view_report_" + def + "_1", "view_report_" + def + "_table1" })
                db.Exec("DROP VIEW IF EXISTS " + name);
            foreach (string name in new[] { "_s_1", "_1", "_table1" }) db.Exec("DROP TABLE IF EXISTS report_" + def + name);
            db.Exec("DELETE FROM mst_report_table WHERE report_file_name LIKE 'view" + def + "%' OR report_file_name LIKE '" + def + "%'");
            db.Exec("DELETE FROM mst_common WHERE com_key = 'REPORT_TABLE' AND com_name = 'REGIST_IMMEDIATELY'");
            File.Delete(Path.Combine(System.Configuration.ConfigurationManager.AppSettings["ClientSettings"], "reporttable", "view_report_" + def + "_table1.xml"));
            const string mine = "(SELECT def_top_id FROM def_top WHERE sys_regist_user = :u)";
            foreach (var sql in new[] { "DELETE FROM def_cluster WHERE def_sheet_id IN (SELECT def_sheet_id FROM def_sheet WHERE def_top_id IN " + mine + ")",
                "DELETE FROM def_sheet WHERE def_top_id IN " + mine, "DELETE FROM def_role WHERE def_top_id IN " + mine,
                "DELETE FROM def_lock WHERE def_top_id IN " + mine, "DELETE FROM def_current WHERE def_top_id IN " + mine, "DELETE FROM def_top WHERE sys_regist_user = :u" })
                db.Exec(sql);
            db.Dispose();
        }

        /// <summary>
        /// Registers ReportDb's definition (cluster 0 text, 1 number) again as a new published one with cooperationTable,
        /// the clusters' remarksValue1.. and the tables given, as the designer uploads it, and makes report TopId of it.
        /// </summary>
        XElement Report(string cooperationTable, string[] remarks0, string[] remarks1, XElement tables = null, bool stored = true)
        {
            db.AddDefinition();
            var upload = XElement.Parse((string)db.Scalar("SELECT xml_data FROM def_top WHERE def_top_id = :t"));
            upload.Element("top").Element("defTopId").Value = "";
            upload.Element("top").Element("publicStatus").Value = "2";
            upload.Element("top").Add(new XElement("cooperationTable", cooperationTable), tables,
                new XElement("registTime"), new XElement("registUser"), new XElement("updateTime"), new XElement("updateUser"));
            foreach (var cluster in upload.Descendants("cluster"))
            {
                string[] remarks = cluster.Element("clusterId").Value == "0" ? remarks0 : remarks1;
                cluster.Add(Enumerable.Range(1, 10).Select(i => new XElement("remarksValue" + i, remarks.ElementAtOrDefault(i - 1))));
            }
            Assert.Equal("0", db.Biz<DefinitionBiz>().Regist(db.Page("", upload)).Element("error").Element("code").Value);
            def = Convert.ToInt32(db.Scalar("SELECT MAX(def_top_id) FROM def_top WHERE sys_regist_user = :u AND def_top_id <> :t"));
            XElement made = db.Biz<ReportBiz>().MakeReportFromDefinition(db.Page("topId=" + def));
            if (stored) db.AddReportFrom(made);
            return made;
        }

        static void Set(XElement report, int clusterId, string value) =>
            report.Descendants("cluster").First(c => c.Element("clusterId").Value == clusterId.ToString()).Element("value").Value = value;

        /// <summary>
        /// A new report's values, as Regist writes them after its report licence check (in its transaction; a report not yet
        /// stored is stored in it first, as Regist's InsertTop does).
        /// </summary>
        void Insert(XElement report, bool store = false)
        {
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = db.Cm.GetConnection();
                cmd.Transaction = cmd.Connection.BeginTransaction();
                if (store) db.AddReportFrom(report);
                using (var table = new ReportTable(report, cmd)) table.Insert(cmd);
                cmd.Transaction.Commit();
            }
        }

        string Regist(XElement report) => db.Biz<ReportBiz>().Regist(db.Page("command=RegistReport", report)).Element("error").Element("code").Value;

        [Fact]
        public void ARegisteredThenUpdatedReportShowsItsValuesInTheView()
        {
            XElement report = Report("1", new string[0], new string[0]);
            Set(report, 0, "山田");
            Set(report, 1, "21.5");
            Insert(report);
            XElement result = db.Biz<ExecuteViewSelectBiz>().GetList(db.Http("viewName=view_report_" + def));
            Assert.Equal("1", result.Element("count").Value);
            Assert.Equal(new[] { "rep_top_id=" + db.TopId, "cluster_1_0_t=山田", "cluster_1_1_n=21.5000000000" },
                result.Descendants("column").Select(c => c.Attribute("name").Value + "=" + c.Value));

            Set(report, 1, "30");
            Assert.Equal("0", Regist(report));
            var csv = (byte[])db.Biz<DownloadReportViewBiz>().DownloadCsv(db.Http("viewName=view_report_" + def + "&encoding=65001"));
            Assert.Equal("\"rep_top_id\",\"cluster_1_0_t\",\"cluster_1_1_n\"\r\n\"" + db.TopId + "\",\"山田\",\"30.0000000000\"\r\n", Encoding.UTF8.GetString(csv).TrimStart('\uFEFF'));
        }

        [Fact]
        public void ADetailRowAddedByACopiedSheetIsDeletedWithIt()
        {
            XElement report = Report("1", new[] { ReportTable.IR_HEADER, "", "1" }, new[] { ReportTable.IR_DETAIL, "1", "1", "1" });
            Set(report, 0, "山田");
            Set(report, 1, "5");
            Insert(report);

            // the client copies sheet 1 as sheet 2 (a new detail row, 7 entered) and shows both
            XElement copy = new XElement(report.Descendants("sheet").Single());
            copy.Element("sheetNo").Value = "2";
            copy.Element("sheetNoOrg").Value = "1";
            Set(copy, 1, "7");
            report.Element("top").Element("sheets").Add(copy);
            report.Element("top").SetElementValue("displaySheetNumber", "1,2");
            Assert.Equal("0", Regist(report));
            Func<object> rows = () => db.Scalar("SELECT string_agg(rep_row_no || ':' || header_1_t || ':' || coalesce(detail_1_n::text, ''), ';' ORDER BY rep_row_no) FROM report_" + def + "_1 WHERE rep_top_id = :t");
            Assert.Equal("1:山田:5.0000000000;2:山田:7.0000000000", rows());

            // the copy is removed again
            report.Element("top").Element("sheets").Elements("sheet").Last().Remove();
            report.Element("top").SetElementValue("displaySheetNumber", "1");
            Assert.Equal("0", Regist(report));
            Assert.Equal("1:山田:5.0000000000", rows());
        }

        [Fact]
        public void ATableReportRegisteredImmediatelyReachesItsTable()
        {
            db.Exec("INSERT INTO mst_common (com_key, com_name, com_value) VALUES ('REPORT_TABLE', 'REGIST_IMMEDIATELY', '1')");
            var tables = new XElement("tables", new XElement("table", new XElement("no", "1"),
                new XElement("columns", new XElement("column", new XElement("no", "1"), new XElement("key", "temp"), new XElement("type", "numeric"))),
                new XElement("rows", new XElement("row", new XElement("no", "1"), new XElement("name", "朝"),
                    new XElement("clusters", new XElement("cluster", new XElement("sheetNo", "1"), new XElement("clusterId", "1"), new XElement("columnKey", "temp")))))));
            XElement report = Report("0", new string[0], new string[0], tables);
            Set(report, 0, "山田");
            Set(report, 1, "21.5");
            Func<object> rows = () => db.Scalar("SELECT string_agg(rep_row_no || ':' || rep_row_name || ':' || cluster_1_0_t || ':' || cluster_temp_n, ';') FROM report_" + def + "_table1 WHERE rep_top_id = :t");
            Assert.Equal("0", Regist(report));
            Assert.Equal("1:朝:山田:21.5000000000", rows());
            // saved again, the report's rows are replaced
            Set(report, 1, "30");
            Assert.Equal("0", Regist(report));
            Assert.Equal("1:朝:山田:30.0000000000", rows());
        }

        [Fact]
        public void ANewTableReportRegisteredImmediatelyReachesItsTableOnItsFirstSave()
        {
            db.Exec("INSERT INTO mst_common (com_key, com_name, com_value) VALUES ('REPORT_TABLE', 'REGIST_IMMEDIATELY', '1')");
            Func<string, string, XElement> row = (no, name) => new XElement("row", new XElement("no", no), new XElement("name", name),
                new XElement("clusters", new XElement("cluster", new XElement("sheetNo", "1"), new XElement("clusterId", "1"), new XElement("columnKey", "temp"))));
            var tables = new XElement("tables", new XElement("table", new XElement("no", "1"),
                new XElement("columns", new XElement("column", new XElement("no", "1"), new XElement("key", "temp"), new XElement("type", "numeric"))),
                new XElement("rows", row("1", "朝"), row("2", "夕"))));
            XElement report = Report("0", new string[0], new string[0], tables, false);
            Set(report, 1, "21.5");
            Insert(report, true);
            Assert.Equal("1:朝:21.5000000000;2:夕:21.5000000000", db.Scalar("SELECT string_agg(rep_row_no || ':' || rep_row_name || ':' || cluster_temp_n, ';' ORDER BY rep_row_no) FROM report_" + def + "_table1 WHERE rep_top_id = :t"));
        }
    }
}
