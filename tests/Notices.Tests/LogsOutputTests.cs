using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Xml.Linq;
using Ionic.Zip;
using Newtonsoft.Json.Linq;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Common.Linkage.MbCloud;
using Wellarix.BrilaTra.Util;
using Xunit;

namespace Notices.Tests
{
    /// <summary>
    /// The management site's log screens (operation, user account and input report logs: list, CSV, deletion) through the
    /// 001 classes SystemRepository calls.
    /// </summary>
    public class LogTests : IDisposable
    {
        private readonly NoticeDb db = new NoticeDb();

        public void Dispose()
        {
            db.Exec("DELETE FROM operation_log WHERE user_id = :p0", db.User);
            db.Exec("DELETE FROM user_account_operation_log WHERE user_id = :p0", db.User);
            db.Exec("DELETE FROM input_report_operation_log WHERE sys_update_user = :p0", db.User);
            db.Exec("DELETE FROM mst_group_affiation WHERE user_id = :p0", db.User);
            db.Dispose();
        }

        private void Log(string appType, string device, int daysAgo)
        {
            db.Exec("INSERT INTO operation_log (operation_type, operation_content, app_type, device_type, user_id, user_name, log_time)"
                + " VALUES ('Login', 'LoginSuccess', :p0, :p1, :p2, 'Name', now() - CAST(:p3 AS integer) * interval '1 day')", appType, device, db.User, daysAgo);
        }

        [Fact]
        public void OperationLogIsFilteredAndItsCsvStopsAtTheDownloadLimit()
        {
            Log("Tablet", "iPad", 0);
            Log("Manager", null, 0);
            Log("Designer", "Designer", 0);
            var where = new OperationLogData();
            where.SearchChild.UserId = db.User;
            where.SearchChild.AppTypeDesigner = false;
            where.SearchChild.DeviceTypeiPad = false;

            var log = new OperationLog(db.Cm);
            using (var command = Wellarix.Standard.Db.DbFactory.CreateCommand())
            {
                command.Connection = db.Cm.GetConnection();
                Assert.Equal(1, log.GetLogCount(command, where));
                Assert.Equal("Manager", log.GetLog(command, where, "ORDER BY log.log_id").Single().app_type);
            }

            where.SearchChild.AppTypeDesigner = true;
            where.SearchChild.DeviceTypeiPad = true;
            string path = log.WriteCsv(where, "ORDER BY log.log_id", 65001, new List<string> { "time", "type" }, 2);
            string[] lines = File.ReadAllLines(path, Encoding.UTF8);
            Assert.Equal(3, lines.Length);
            Assert.StartsWith("\"time\",\"type\"", lines[0]);
            Assert.Contains("\"" + db.User + "\"", lines[1]);
        }

        [Fact]
        public void OnlyLogsOlderThanTheDaysKeptAreDeleted()
        {
            Log("Manager", null, 5000);
            Log("Manager", null, 0);
            Assert.True(new OperationLog(db.Cm).DeleteOperationLog(4000) >= 1);
            Assert.Equal(1L, db.Scalar("SELECT COUNT(*) FROM operation_log WHERE user_id = :p0", db.User));
        }

        [Fact]
        public void AUserEditIsLoggedOncePerChangedItemAndListed()
        {
            var ope = new UserAccountOperationLog(db.Cm);
            UserInfo before = ope.GetUserInfo(db.User);
            string groups = ope.GetUserGroupInfo(db.User);
            db.Exec("UPDATE mst_user SET user_name = 'Renamed' WHERE user_id = :p0", db.User);
            db.Exec("INSERT INTO mst_group_affiation (group_id, user_id) VALUES (1, :p0)", db.User);

            ope.UpdateUserManager(before, null, "admin", groups);

            var where = new UserAccountOperationLogData();
            where.SearchChild.UserId = db.User;
            where.SearchChild.AppTypeManager = true;
            using (var command = Wellarix.Standard.Db.DbFactory.CreateCommand())
            {
                command.Connection = db.Cm.GetConnection();
                var rows = ope.GetLog(command, where, "ORDER BY log.log_id");
                Assert.Equal(new[] { "UpdatetUserName", "UpdatetUserGroup" }, rows.Select(r => r.operation_content));
                Assert.All(rows, r => Assert.Equal("admin", r.update_user_id));
                where.SearchChild.OperationTypeUpdate = false;
                Assert.Equal(0, ope.GetLogCount(command, where));
            }
        }

        [Fact]
        public void InputReportLogListsAndWritesItsAutoNumberingColumns()
        {
            db.Exec("INSERT INTO input_report_operation_log (log_type, rep_top_id, rep_top_name, auto_numbering_value, auto_numbering_message, sys_update_user)"
                + " VALUES ('Update', :p0, 'Report', 'A-001', 'issued', :p1)", db.RepTopId, db.User);
            var where = new OperationLogData();
            where.SearchChild.UserId = db.User;
            var log = new InputReportOperationLog(db.Cm);
            using (var command = Wellarix.Standard.Db.DbFactory.CreateCommand())
            {
                command.Connection = db.Cm.GetConnection();
                var row = log.GetLog(command, where, "ORDER BY log.rep_top_id").Single();
                Assert.Equal(db.RepTopId, row.FormId);
                Assert.Equal("A-001", row.AutoNumberingValue);
            }
            string csv = File.ReadAllText(log.WriteCsv(where, "", 65001, new List<string> { "h" }, 0));
            Assert.Contains("\"A-001\",\"issued\"", csv);
        }
    }

    /// <summary>
    /// Report outputs of the management site: the Excel file written into the definition's workbook, the data output CSV zip
    /// and the report view (cooperation view) data with its MotionBoard Cloud definition sent to the stand-in.
    /// </summary>
    public class DataOutputTests : IDisposable
    {
        private readonly NoticeDb db = new NoticeDb();
        private readonly string view;

        public DataOutputTests()
        {
            view = "view_report_" + db.User;
            db.Exec("INSERT INTO def_top (def_top_id, def_top_name, def_file_type) VALUES (:p0, 'Def', 'xlsx')", db.RepTopId);
            db.Exec("UPDATE rep_top SET def_top_id = :p0 WHERE rep_top_id = :p0", db.RepTopId);
            db.Exec("INSERT INTO def_sheet (def_sheet_id, def_top_id, def_sheet_no) VALUES (:p0, :p0, 1)", db.RepTopId);
            db.Exec("INSERT INTO def_cluster (def_sheet_id, cluster_id, cluster_name) VALUES (:p0, 0, 'Weight')", db.RepTopId);
            db.Exec("INSERT INTO rep_sheet (rep_sheet_id, rep_top_id, def_sheet_id, rep_sheet_no) VALUES (:p0, :p0, :p0, 1)", db.RepTopId);
            db.Exec("INSERT INTO rep_cluster (rep_sheet_id, cluster_id, cluster_name, input_value, display_value, cell_addr) VALUES (:p0, 0, 'Weight', '12.5', '12.5 kg', 'B3')", db.RepTopId);
        }

        public void Dispose()
        {
            db.Exec("DROP VIEW IF EXISTS " + view);
            db.Exec("DELETE FROM rep_cluster WHERE rep_sheet_id = :p0", db.RepTopId);
            db.Exec("DELETE FROM rep_sheet WHERE rep_sheet_id = :p0", db.RepTopId);
            db.Exec("DELETE FROM def_cluster WHERE def_sheet_id = :p0", db.RepTopId);
            db.Exec("DELETE FROM def_sheet WHERE def_sheet_id = :p0", db.RepTopId);
            db.Exec("DELETE FROM def_top WHERE def_top_id = :p0", db.RepTopId);
            db.Exec("DELETE FROM mst_external_linkage WHERE linkage_key = 'mbcloud'");
            db.Dispose();
        }

        [Fact]
        public void TheExcelFileHasTheClusterValueInItsCellOfTheDefinitionWorkbook()
        {
            var book = new XSSFWorkbook();
            book.CreateSheet("First").CreateRow(0).CreateCell(0).SetCellValue("Title");
            var stream = new MemoryStream();
            book.Write(stream, true);
            db.Exec("UPDATE def_top SET def_file = :p1 WHERE def_top_id = :p0", db.RepTopId, stream.ToArray());

            var writer = new ExcelWriter(db.Cm) { BinaryMode = true };
            string path = writer.WriteExcel(db.RepTopId);

            Assert.Equal(path, writer.GetTempFilePath());
            using (var file = File.OpenRead(path))
            {
                ISheet sheet = WorkbookFactory.Create(file).GetSheetAt(0);
                Assert.Equal("Title", sheet.GetRow(0).GetCell(0).StringCellValue);
                Assert.Equal(12.5, sheet.GetRow(2).GetCell(1).NumericCellValue);
            }
        }

        [Fact]
        public void TheDataOutputZipHoldsOneCsvRowPerReport()
        {
            var output = new DataOutput(db.Cm, db.User, "ja");
            output.CustomDesign(new List<int> { db.RepTopId }, false);
            var design = Assert.Single(output.ProductDesigns);
            output.OutputData(design, string.Empty, "report_" + db.RepTopId, true);

            using (var zip = ZipFile.Read(output.GetZip()))
            {
                var entry = Assert.Single(zip.Entries, e => e.FileName == "report_" + db.RepTopId + ".csv");
                var csv = new StreamReader(entry.OpenReader(), Encoding.UTF8).ReadToEnd().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(2, csv.Length);
                Assert.EndsWith(",\"Weight\"", csv[0]);
                Assert.Equal(string.Format("\"{0}\",\"Report {0}\",\"12.5\"", db.RepTopId), csv[1]);
            }
        }

        [Fact]
        public void TheReportViewIsFilteredAndItsDefinitionReachesMotionBoardCloud()
        {
            db.Exec("CREATE VIEW " + view + " AS SELECT rep_top_id, rep_top_name, CAST(sys_update_time AS date) AS updated FROM rep_top WHERE rep_top_id IN (" + db.RepTopId + ", 1)");
            var output = new ReportViewOutput(db.Cm, view);
            output.Filters = new List<DataOutputReportViewFilter> { new DataOutputReportViewFilter { ColumnName = "rep_top_id", Value1 = db.RepTopId.ToString() } };
            foreach (var field in output.Fields) field.IsOutput = field.FieldPhysicalName != "updated";

            Assert.Equal(1, output.GetReportViewDataCount());
            Assert.Equal(new[] { db.RepTopId.ToString(), "Report " + db.RepTopId }, output.GetReportViewData(0, 10, "rep_top_id", "DESC", null).Single());
            Assert.Contains("INSERT INTO \"" + view + "\"", Encoding.UTF8.GetString(output.GetReportViewSql()));

            string storage = "storage_" + db.User;
            db.Linkage("mbcloud", new XElement("mbcloud", new XElement("url", "https://mbcloud.example.com/api"),
                new XElement("endpointCreateDefReplication", "/replications/" + storage), new XElement("id", "user"), new XElement("password", "pw")));
            var client = new ConMasMbCloudApiManager(db.Cm, db.User);
            var parameters = new SnapshotDefParams { OverwriteMode = "never", ReplicationType = "update" };
            parameters.Items.AddRange(output.Fields.Where(f => f.IsOutput).Select(f => new SnapshotDefParamsItem { Name = f.FieldPhysicalName, Type = client.GetMbCloudDataType(f.DataType), UpdateKey = "false" }));
            client.CreateDefReplication(client.EndpointCreateDefReplication, storage, parameters);

            using (var http = new HttpClient())
            {
                var sent = (JArray)JObject.Parse(http.GetStringAsync("http://127.0.0.1:8090/api/replications/" + storage).Result)["items"];
                Assert.Equal(storage, (string)sent.Single()["name"]);
                Assert.Equal("number", (string)sent.Single()["items"][0]["type"]);
            }
        }
    }
}
