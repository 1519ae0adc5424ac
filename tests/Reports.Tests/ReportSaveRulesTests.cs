using System;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Xunit;

namespace Reports.Tests
{
    /// <summary>
    /// Rules report saving (ReportBiz.Regist, UpdateReportBiz) rests on: auto-numbering, binder mapping, the app version limits
    /// and finding a report by its system keys (GetReportTop).
    /// </summary>
    [Collection("db")]
    public class ReportSaveRulesTests : IDisposable
    {
        readonly ReportDb db = new ReportDb();
        int Def => db.TopId;

        public void Dispose()
        {
            foreach (var sql in new[] {
                "DROP SEQUENCE IF EXISTS rep_auto_numbering_" + Def + "_1_seq", "DELETE FROM def_top WHERE def_top_org = :t",
                "DELETE FROM mst_common WHERE com_key = 'CONSTRAINED_FUNCTION'",
                "DELETE FROM binder_rep_src WHERE binder_rep_id = :t", "DELETE FROM binder_rep_dest WHERE binder_rep_id = :t",
                "DELETE FROM binder_rep WHERE binder_rep_id = :t", "DELETE FROM binder_def_mapping_cluster WHERE binder_def_id = :t",
                "DELETE FROM rep_cluster WHERE rep_sheet_id = :t + 1", "DELETE FROM rep_sheet WHERE rep_top_id = :t + 1",
                "DELETE FROM rep_current WHERE rep_top_org IN (:t, :t + 1)", "DELETE FROM rep_top WHERE rep_top_id = :t + 1" })
                db.Exec(sql);
            db.Dispose();
        }

        XElement Report(string timing, string editStatus = "0") => XElement.Parse(
            "<conmas><top><defTopId>" + Def + "</defTopId><repTopId/><editStatus>" + editStatus + "</editStatus>" +
            "<autoNumbering><startValue>7</startValue><digit>4</digit><zeroPadding>1</zeroPadding><numberingTiming>" + timing + "</numberingTiming>" +
            "<useSaveCount>1</useSaveCount><saveCount><digit>2</digit><zeroPadding>1</zeroPadding></saveCount><parts>" +
            "<part><partId>2</partId><type>9</type></part><part><partId>1</partId><type>8</type><value>No-</value></part>" +
            "<part><partId>3</partId><type>10</type></part></parts></autoNumbering>" +
            "<sheets><sheet><sheetNo>1</sheetNo><clusters><cluster><sheetNo>1</sheetNo><clusterId>1</clusterId><type>KeyboardText</type>" +
            "<inputParameters>AutoNumber=1;</inputParameters><value/><displayValue/></cluster></clusters></sheet></sheets></top></conmas>");

        [Fact]
        public void AutoNumberingIssuesFromTheDefinitionSequenceAndShowsTheSaveCount()
        {
            db.Exec("INSERT INTO def_top (def_top_id, def_top_org, auto_numbering_rev_no, deleted) VALUES (:t, :t, 1, 0)");
            XElement report = Report("1");
            var op = new AutoNumberingOperator(db.Cm, report, true);
            Assert.True(op.IsEnabled && op.HasToIssue && op.HasToSetClusterValue);

            op.Issue(DateTime.Now, db.User);
            op.IncrementSaveCount();
            op.SetAutoNumberingClusterXml();

            Assert.Equal("No-0007", op.GetAutoNumberingValue());
            Assert.Equal("No-000701", report.Descendants("cluster").Single().Element("value").Value);
            var next = new AutoNumberingOperator(db.Cm, Report("1"), true);
            next.Issue(DateTime.Now, db.User);
            Assert.Equal("No-0008", next.GetAutoNumberingValue());
        }

        [Fact]
        public void FinalSaveNumbersOnlyTheCompletedReport()
        {
            Assert.False(new AutoNumberingOperator(db.Cm, Report("2", "1"), false).HasToIssue);
            Assert.True(new AutoNumberingOperator(db.Cm, Report("2", "4"), false).HasToIssue);
        }

        [Fact]
        public void BinderMappingCopiesTheSourceValueIntoTheDestinationReport()
        {
            // source report :t (definition org 1, sheet 1 cluster 2) -> destination report :t+1 (definition org 2, sheet 1 cluster 5)
            db.AddReport();
            db.Exec("INSERT INTO def_top (def_top_id, def_top_org, deleted) VALUES (:t, :t, 0), (:t + 1, :t, 0)");
            db.Exec("UPDATE rep_top SET def_top_id = :t WHERE rep_top_id = :t");
            db.Exec("INSERT INTO rep_top (rep_top_id, rep_top_org, def_top_id, xml_data) VALUES (:t + 1, :t + 1, :t + 1, " +
                "'<conmas><top><sheets><sheet><clusters><cluster><sheetNo>1</sheetNo><clusterId>5</clusterId><value/><displayValue/></cluster></clusters></sheet></sheets></top></conmas>')");
            db.Exec("INSERT INTO rep_current (rep_top_id, rep_top_org) VALUES (:t + 1, :t + 1)");
            db.Exec("INSERT INTO rep_sheet (rep_sheet_id, rep_top_id, rep_sheet_no) VALUES (:t + 1, :t + 1, 1)");
            db.Exec("INSERT INTO rep_cluster (rep_sheet_id, cluster_id, input_value) VALUES (:t + 1, 5, '')");
            db.Exec("INSERT INTO binder_rep (binder_rep_id, binder_def_id) VALUES (:t, :t)");
            db.Exec("INSERT INTO binder_rep_src (binder_rep_id, rep_top_org) VALUES (:t, :t)");
            db.Exec("INSERT INTO binder_rep_dest (binder_rep_id, rep_top_org) VALUES (:t, :t + 1)");
            db.Exec("INSERT INTO binder_def_mapping_cluster (binder_def_id, src_def_top_org, src_def_sheet_no, src_def_cluster_id, dest_def_top_org, dest_def_sheet_no, dest_def_cluster_id) VALUES (:t, :t, 1, 2, :t, 1, 5)");

            new BinderMappingOperator(db.Cm, db.User, "1", null, false, "1").ExecRepMapping(Def, true);

            Assert.Equal("山田", db.Scalar("SELECT input_value FROM rep_cluster WHERE rep_sheet_id = :t + 1 AND cluster_id = 5"));
            Assert.Contains("<value>山田</value>", db.Scalar("SELECT xml_data FROM rep_top WHERE rep_top_id = :t + 1").ToString());
        }

        [Fact]
        public void OlderAppIsRefusedOnlyForAFunctionTheReportUses()
        {
            db.Exec("INSERT INTO mst_common (com_key, com_name, com_value) VALUES ('CONSTRAINED_FUNCTION', 'iOS:DrawingImage', '8.2')");
            XElement pin = XElement.Parse("<conmas><top><sheets><sheet><clusters><cluster><type>DrawingImage</type></cluster></clusters></sheet></sheets></top></conmas>");

            var old = new ConstrainedFunction(ConstrainedFunction.AppType.iOS, pin, "8.1.3", false);
            Assert.False(old.ValidVersion(db.Cm));
            Assert.Equal("DrawingImage", old.KeyName);
            Assert.True(new ConstrainedFunction(ConstrainedFunction.AppType.iOS, pin, "8.2.0", false).ValidVersion(db.Cm));
            Assert.True(new ConstrainedFunction(ConstrainedFunction.AppType.iOS, Report("1"), "8.1.3", false).ValidVersion(db.Cm));
        }

        [Fact]
        public void SystemKeysFindOneReportOrTellDuplicates()
        {
            db.AddReport();
            db.Exec("UPDATE rep_top SET system_key1 = :u WHERE rep_top_id = :t");
            db.Exec("INSERT INTO rep_current (rep_top_id, rep_top_org) VALUES (:t, :t)");
            var util = new ConMasUtility(db.Cm);
            Assert.Equal(Def.ToString(), util.GetTopId(db.User, null, null, null, null, false));
            Assert.Equal(string.Empty, util.GetTopId(db.User + "x", null, null, null, null, false));

            db.Exec("INSERT INTO rep_top (rep_top_id, rep_top_org, system_key1) VALUES (:t + 1, :t + 1, :u)");
            db.Exec("INSERT INTO rep_current (rep_top_id, rep_top_org) VALUES (:t + 1, :t + 1)");
            Assert.Equal("DUPLICATES", util.GetTopId(db.User, null, null, null, null, false));
        }
    }
}
