using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using iTextSharp.text.pdf;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using Xunit;

namespace Reports.Tests
{
    /// <summary>
    /// The 001 pieces the management site's report screens call: report copy, sheet links on approval, the sheet PDF and thumbnail.
    /// </summary>
    [Collection("db")]
    public class ManagerPiecesTests : IDisposable
    {
        readonly ReportDb db = new ReportDb();

        public void Dispose() => db.Dispose();

        [Fact]
        public void CopyChecksTheDefinitionItsRoleAndTheLicenceBeforeMakingAReport()
        {
            db.AddDefinition();
            db.Exec("INSERT INTO rep_top (rep_top_id, rep_top_name, rep_top_org, rev_no, def_top_id, deleted, xml_data) VALUES (:t, '日常点検', :t, 1, :t, 0, '<conmas><top/></conmas>')");
            var copy = new ReportCopy(db.Cm, ReportCopy.CopyMode.CurrentRevision, db.TopId);
            Assert.True(copy.IsDefRole(db.User, "role_rep_create"));
            Assert.False(copy.IsDefRole(db.User, "role_rep_delete"));

            // no licence here: the report-count licence refuses, and nothing is made
            XElement result = copy.CopyInputReport(db.TopId, false, db.User, DateTime.Now, "ja", true);
            Assert.Equal("11050", result.Element("error").Element("code").Value);
            Assert.Null(copy.NewRepTopId);

            db.Exec("UPDATE def_top SET report_copy_enable = 0 WHERE def_top_id = :t");
            Assert.Equal("18001", copy.CopyInputReport(db.TopId, false, db.User, DateTime.Now, "ja", true).Element("error").Element("code").Value);
            db.Exec("DELETE FROM def_role WHERE def_top_id = :t");
            db.Exec("UPDATE def_top SET report_copy_enable = 1 WHERE def_top_id = :t");
            Assert.Equal("3", copy.CopyInputReport(db.TopId, false, db.User, DateTime.Now, "ja", true).Element("error").Element("code").Value);
        }

        static XElement Cluster(int id, string value) =>
            new XElement("cluster", new XElement("clusterId", id), new XElement("value", value), new XElement("displayValue", value));

        [Fact]
        public void ACompletedClusterFillsItsLinkedClusterAndNoticesAnEmptyOne()
        {
            db.AddReport();
            var xConMas = new XElement("conmas", new XElement("top", new XElement("repTopId", db.TopId),
                new XElement("sheets", new XElement("sheet", new XElement("sheetNo", 1), new XElement("repSheetId", db.TopId),
                    new XElement("clusters", Cluster(1, "4"), Cluster(2, "")))),
                new XElement("networks", new XElement("network", new XElement("prevSheetNo", 1), new XElement("prevClusterId", 1),
                    new XElement("nextSheetNo", 1), new XElement("nextClusterId", 2)))));
            var util = new ConMasUtility(db.Cm);
            var apply = new XElement("apply");
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = db.Cm.GetConnection();
                util.ApplyAutoNetwork(cmd, xConMas, 1, 1, "term", false, apply);
                Assert.Equal(db.TopId + "/" + db.TopId + "/2", string.Join("/", apply.Element("mail").Elements().Select(e => e.Value)));

                util.AutoInputNetwork(cmd, xConMas, 1, 1, "term", DateTime.Now, db.User);
            }
            Assert.Equal("4", xConMas.Descendants("cluster").Last().Element("value").Value);
            Assert.Equal("4", db.Scalar("SELECT input_value FROM rep_cluster WHERE rep_sheet_id = :t AND cluster_id = 2"));
            Assert.Equal("21", db.Scalar("SELECT input_value FROM rep_cluster WHERE rep_sheet_id = :t AND cluster_id = 1"));
        }

        [Fact]
        public void TheSheetPdfDrawsOnlyTheChosenClusterValue()
        {
            db.AddReport();
            db.Exec("UPDATE rep_cluster SET left_position = '0.1', top_position = '0.1', right_position = '0.5', bottom_position = '0.2', display_value = 'OK' || cluster_id WHERE rep_sheet_id = :t");
            var editor = new PdfEditor(db.Cm, "ja", db.User, 1, db.TopId) { ClusterId = 2 };
            var reader = new PdfReader(editor.EditPdfSheet(1));
            Assert.Equal(1, reader.NumberOfPages);
            string content = ReportPdfTests.PageText(reader, 1);
            Assert.Contains("OK2", content);
            Assert.DoesNotContain("OK1", content);
        }

        [Fact]
        public void TheThumbnailIsMadeFromTheFirstSheetWithoutBeingWritten()
        {
            db.AddReport();
            var editor = new PdfEditor(db.Cm, "ja", db.User, 1, db.TopId);
            Assert.Null(editor.UpdateThumbnail());
            var png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = db.Cm.GetConnection();
                cmd.CommandText = "UPDATE rep_sheet SET background_image_file = :png WHERE rep_top_id = " + db.TopId;
                cmd.Parameters.Add(DbFactory.CreateParameter("png", png));
                cmd.ExecuteNonQuery();
            }
            byte[] thumbnail = editor.UpdateThumbnail();
            Assert.Equal("PNG", Encoding.ASCII.GetString(thumbnail, 1, 3));
            Assert.IsType<DBNull>(db.Scalar("SELECT thumbnail_file FROM rep_top WHERE rep_top_id = :t"));
        }
    }
}
