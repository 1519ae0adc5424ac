using System;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz.API;
using Xunit;

namespace Reports.Tests
{
    /// <summary>
    /// 004 CreateBinder: BinderBiz.Create on a binder definition whose cluster 1 of the source definition maps to cluster 2 of the
    /// destination definition (source = report TopId, destination = report TopId + 100000).
    /// </summary>
    [Collection("db")]
    public class BinderTests : IDisposable
    {
        readonly ReportDb db = new ReportDb();

        public BinderTests()
        {
            foreach (var t in new[] { ":t", ":t + 100000" })
            {
                db.Exec("INSERT INTO def_top (def_top_id, def_top_org, rev_no, def_top_name) VALUES (" + t + ", " + t + ", 1, 'バインダー')");
                db.Exec("INSERT INTO rep_top (rep_top_id, rep_top_org, rev_no, def_top_id, rep_top_name, edit_refer_status, deleted, xml_data) VALUES (" + t + ", " + t + ", 1, " + t + ", 'バインダー', 1, 0, "
                    + "'<conmas><top><sheets><sheet><clusters><cluster><sheetNo>1</sheetNo><clusterId>2</clusterId><value /><displayValue /></cluster></clusters></sheet></sheets></top></conmas>')");
                db.Exec("INSERT INTO rep_current (rep_top_id, rep_top_org) VALUES (" + t + ", " + t + ")");
                db.Exec("INSERT INTO rep_sheet (rep_sheet_id, rep_top_id, rep_sheet_no) VALUES (" + t + ", " + t + ", 1)");
                db.Exec("INSERT INTO rep_cluster (rep_sheet_id, cluster_id, cluster_name, input_value, display_value) VALUES (" + t + ", 1, '温度', '21', '21.0'), (" + t + ", 2, '転記', '', '')");
            }
            const string sys = "sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time", now = "'1', :u, now(), '1', :u, now()";
            db.Exec("INSERT INTO binder_def (binder_def_id, binder_name, binder_type, edit_status_type, warning_flg, " + sys + ") VALUES (:t, '週報', 0, 0, 0, " + now + ")");
            db.Exec("INSERT INTO binder_def_src (binder_def_id, def_top_org, " + sys + ") VALUES (:t, :t, " + now + ")");
            db.Exec("INSERT INTO binder_def_dest (binder_def_id, def_top_org, " + sys + ") VALUES (:t, :t + 100000, " + now + ")");
            db.Exec("INSERT INTO binder_def_mapping_cluster (binder_def_id, src_def_top_org, src_def_sheet_no, src_def_cluster_id, dest_def_top_org, dest_def_sheet_no, dest_def_cluster_id, read_only, " + sys + ") "
                + "VALUES (:t, :t, 1, 1, :t + 100000, 1, 2, 1, " + now + ")");
        }

        public void Dispose()
        {
            foreach (var table in new[] { "binder_rep_mapping_cluster", "binder_rep_mapping_table", "binder_rep_src", "binder_rep_dest" })
                db.Exec("DELETE FROM " + table + " WHERE binder_rep_id IN (SELECT binder_rep_id FROM binder_rep WHERE binder_def_id = :t)");
            foreach (var table in new[] { "binder_rep", "binder_def_mapping_cluster", "binder_def_src", "binder_def_dest", "binder_def" })
                db.Exec("DELETE FROM " + table + " WHERE binder_def_id = :t");
            foreach (var table in new[] { "rep_cluster WHERE rep_sheet_id", "rep_sheet WHERE rep_top_id", "rep_current WHERE rep_top_id", "rep_top WHERE rep_top_id", "def_top WHERE def_top_id" })
                db.Exec("DELETE FROM " + table + " IN (:t, :t + 100000)");
            db.Dispose();
        }

        XElement Create(string query) => db.Biz<BinderBiz>().Create(db.Http(query));

        [Fact]
        public void BinderIsCreatedAndTheMappedValueCopied()
        {
            XElement result = Create("binderDefId=" + db.TopId + "&srcTopIds=" + db.TopId + "&destTopId=" + (db.TopId + 100000) + "&binderName=第1週");

            Assert.Equal("0", result.Descendants("code").Single().Value);
            int binderRepId = int.Parse(result.Descendants("binderRepId").Single().Value);
            Assert.Equal("第1週", db.Scalar("SELECT binder_display_name FROM binder_rep WHERE binder_rep_id = " + binderRepId));
            Assert.Equal(db.TopId, Convert.ToInt32(db.Scalar("SELECT rep_top_org FROM binder_rep_src WHERE binder_rep_id = " + binderRepId)));
            Assert.Equal("1,2,1", db.Scalar("SELECT src_rep_cluster_id || ',' || dest_rep_cluster_id || ',' || read_only FROM binder_rep_mapping_cluster WHERE binder_rep_id = " + binderRepId));
            // the source's cluster 1 now stands in the destination's cluster 2, in its row and in its XML
            Assert.Equal("21", db.Scalar("SELECT input_value FROM rep_cluster WHERE rep_sheet_id = :t + 100000 AND cluster_id = 2"));
            Assert.Contains("<value>21</value>", (string)db.Scalar("SELECT xml_data FROM rep_top WHERE rep_top_id = :t + 100000"));
        }

        [Fact]
        public void ReportOfAnotherDefinitionOrMissingParameterIsRefused()
        {
            // the destination report is not of a source definition of the binder
            XElement wrong = Create("binderDefId=" + db.TopId + "&srcTopIds=" + (db.TopId + 100000) + "&destTopId=" + (db.TopId + 100000));
            XElement missing = Create("binderDefId=" + db.TopId);

            Assert.Equal("20001", wrong.Descendants("code").Single().Value);
            Assert.Equal("2", missing.Descendants("code").Single().Value);
            Assert.Null(db.Scalar("SELECT binder_rep_id FROM binder_rep WHERE binder_def_id = :t"));
        }

        [Fact]
        public void BinderDefinitionNeverUpdatedIsUsedAsIs()
        {
            // a definition never updated: its rows have no update terminal, user or time
            foreach (var table in new[] { "binder_def", "binder_def_dest", "binder_def_mapping_cluster" })
                db.Exec("UPDATE " + table + " SET sys_update_term = NULL, sys_update_user = NULL, sys_update_time = NULL WHERE binder_def_id = :t");

            XElement result = Create("binderDefId=" + db.TopId + "&srcTopIds=" + db.TopId + "&destTopId=" + (db.TopId + 100000) + "&binderName=第1週");

            Assert.Equal("0", result.Descendants("code").Single().Value);
            Assert.Equal("21", db.Scalar("SELECT input_value FROM rep_cluster WHERE rep_sheet_id = :t + 100000 AND cluster_id = 2"));
        }
    }
}
