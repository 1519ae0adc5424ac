using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Wellarix.Standard.Db;
using Xunit;

namespace Wellarix.ConMasCooperationTable.Tests
{
    /// <summary>
    /// ReportTableManager.ExecuteDefinision as 001 DefinitionBiz calls it: on the caller's command and
    /// transaction (rolled back after each test, DDL included), against the CI database.
    /// </summary>
    public class ReportTableManagerTests : IDisposable
    {
        readonly ConnectionManager cm = new ConnectionManager(ConfigurationManager.ConnectionStrings["db"].ConnectionString);
        readonly DbTransaction tran;
        readonly DbCommand command = DbFactory.CreateCommand();
        readonly string dir = Path.Combine(Path.GetTempPath(), "reporttable-" + Guid.NewGuid().ToString("N"));

        public ReportTableManagerTests()
        {
            cm.GetConnection().Open();
            tran = cm.GetConnection().BeginTransaction();
            command.Connection = cm.GetConnection();
            command.Transaction = tran;
        }

        public void Dispose()
        {
            tran.Rollback();
            cm.Dispose();
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        static XElement Cluster(int id, string type, params object[] content) =>
            new XElement("cluster", new XElement("sheetNo", 1), new XElement("clusterId", id), new XElement("type", type), new XElement("value"), content);

        static XElement Definition(int defTopId, XElement[] clusters, params object[] top) =>
            new XElement("conmas", new XElement("top", new XElement("defTopId", defTopId),
                new XElement("sheets", new XElement("sheet", new XElement("sheetNo", 1), new XElement("clusters", clusters))), top));

        // テーブル帳票: columns (no, key, type) and one row whose cells are clusters 2, 3, ...
        static XElement TableDefinition(int defTopId, params string[] columns)
        {
            var clusters = new[] { Cluster(0, "KeyboardText"), Cluster(1, "FixedText") }
                .Concat(columns.Select((c, i) => Cluster(i + 2, c.EndsWith("numeric") ? "InputNumeric" : "KeyboardText"))).ToArray();
            return Definition(defTopId, clusters, new XElement("tables", new XElement("table", new XElement("no", 1),
                new XElement("columns", columns.Select((c, i) => new XElement("column", new XElement("no", i + 1), new XElement("key", c.Split(':')[0]), new XElement("type", c.Split(':')[1])))),
                new XElement("rows", new XElement("row", new XElement("no", 1), new XElement("name", "row1"),
                    new XElement("clusters", columns.Select((c, i) => new XElement("cluster", new XElement("sheetNo", 1), new XElement("clusterId", i + 2), new XElement("columnKey", c.Split(':')[0])))))))));
        }

        void Execute(string sql, params object[] values)
        {
            command.CommandText = sql;
            command.Parameters.Clear();
            for (int i = 0; i < values.Length; i++) command.Parameters.Add(DbFactory.CreateParameter("p" + i, values[i]));
            command.ExecuteNonQuery();
        }

        DataTable Select(string sql)
        {
            command.CommandText = sql;
            command.Parameters.Clear();
            return CommandUtility.GetDataSet(command).Tables[0];
        }

        void InsertDefinition(int defTopId, int defTopOrg, XElement xml) =>
            Execute("INSERT INTO def_top (def_top_id, def_top_org, xml_data) VALUES (:p0, :p1, :p2)", defTopId, defTopOrg, xml.ToString());

        T Manager<T>(Func<ReportTableConfig, T> create) where T : ReportTableManager
        {
            var manager = create(new ReportTableConfig());
            manager.ConfigData.ReportTableDirectoryPath = dir;
            return manager;
        }

        [Fact]
        public void TableDefinitionBuildsTableAndViewOverAllRevisions()
        {
            InsertDefinition(91001, 91001, TableDefinition(91001, "qty:numeric"));
            InsertDefinition(91002, 91001, TableDefinition(91002, "qty:numeric", "note:text"));
            using (var rtm = Manager(c => new ReportTableManagerTable(c)))
            {
                rtm.ExecuteDefinision(91001, command);
                rtm.ExecuteDefinision(91002, command);
                // registering a revision again replaces its table and its part of the view
                rtm.ExecuteDefinision(91002, command);
            }
            // header cluster 0 (FixedText cluster 1 and the table cells are left out), then the columns by no
            var columns = Select("SELECT column_name FROM information_schema.columns WHERE table_name = 'report_91002_table1' AND column_name LIKE 'cluster%' ORDER BY ordinal_position");
            Assert.Equal(new[] { "cluster_1_0_t", "cluster_qty_n", "cluster_note_t" }, columns.Rows.Cast<DataRow>().Select(r => (string)r[0]));

            Execute("INSERT INTO rep_top (rep_top_id, def_top_id, rep_top_name, deleted) VALUES (91101, 91001, 'old', 0), (91102, 91002, 'new', 0), (91103, 91002, 'deleted', 1), (91104, 91002, 'not current', 0)");
            Execute("INSERT INTO rep_current (rep_top_id) VALUES (91101), (91102), (91103)");
            Execute("INSERT INTO report_91001_table1 (rep_top_id, rep_row_no, rep_row_name, cluster_qty_N) VALUES (91101, 1, 'row1', 1.5)");
            Execute("INSERT INTO report_91002_table1 (rep_top_id, rep_row_no, rep_row_name, cluster_qty_N, cluster_note_T) VALUES (91102, 1, 'row1', 2, 'ok'), (91103, 1, 'row1', 3, 'x'), (91104, 1, 'row1', 4, 'x')");

            var rows = Select("SELECT rep_top_id, rep_row_name, cluster_qty_N, cluster_note_T FROM view_report_91001_table1 ORDER BY rep_top_id");
            Assert.Equal(new[] { 91101, 91102 }, rows.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["rep_top_id"])));
            Assert.Equal(1.5m, Convert.ToDecimal(rows.Rows[0]["cluster_qty_N"]));
            Assert.Equal(DBNull.Value, rows.Rows[0]["cluster_note_T"]);
            Assert.Equal("ok", rows.Rows[1]["cluster_note_T"]);
            Assert.Equal(2, XElement.Load(Path.Combine(dir, "view_report_91001_table1.xml")).Element("definitions").Elements("definition").Count());
        }

        [Fact]
        public void PinDefinitionBuildsTableAndViewWithPinItemColumns()
        {
            var pin = new XElement("pin", new XElement("pinDetail", new XElement("pinNo", 1),
                new XElement("pinItems", new XElement("pinItem", new XElement("sheetNo", 1), new XElement("clusterId", 2)))));
            InsertDefinition(92001, 92001, Definition(92001, new[] { Cluster(0, "DrawingImage", pin), Cluster(1, "Date"), Cluster(2, "Numeric") }));
            using (var rtm = Manager(c => new ReportTableManagerPin(c)))
            {
                rtm.ExecuteDefinision(92001, command);
            }
            Execute("INSERT INTO rep_top (rep_top_id, def_top_id, deleted) VALUES (92101, 92001, 0)");
            Execute("INSERT INTO rep_current (rep_top_id) VALUES (92101)");
            Execute("INSERT INTO report_92001_pin1 (rep_top_id, rep_row_no, pin_point, pin_x, pin_y, cluster_1_1_D, cluster_1_2_N) VALUES (92101, 1, '10,20', 10, 20, '2024-04-30', 7)");

            var rows = Select("SELECT pin_point, pin_x, cluster_1_1_D, cluster_1_2_N FROM view_report_92001_pin1");
            Assert.Single(rows.Rows);
            Assert.Equal("10,20", rows.Rows[0]["pin_point"]);
            Assert.Equal(new DateTime(2024, 4, 30), rows.Rows[0]["cluster_1_1_D"]);
            Assert.Equal(7m, Convert.ToDecimal(rows.Rows[0]["cluster_1_2_N"]));
        }

        [Fact]
        public void DefinitionOfAnotherKindMakesNoTable()
        {
            InsertDefinition(93001, 93001, TableDefinition(93001, "qty:numeric"));
            using (var rtm = Manager(c => new ReportTableManagerPin(c)))
            {
                rtm.ExecuteDefinision(93001, command);
            }
            Assert.Empty(Select("SELECT relname FROM pg_class WHERE relname LIKE 'report_93001%'").Rows);
        }
    }
}
