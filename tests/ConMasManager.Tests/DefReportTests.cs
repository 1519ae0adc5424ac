using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ConMasManager.Models;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using Xunit;

namespace ConMasManager.Tests
{
    /// <summary>
    /// 帳票定義画面(DefReportController)のジョブを、アクションがロールの確認の後に呼ぶ DefReportRepository で動かす(ライセンス確認の後ろ)。
    /// 利用者・グループ・定義(1シート1クラスター)をテストごとに作り、Dispose で消す。
    /// </summary>
    public class DefReportTests : IDisposable
    {
        private const string User = "defreporttest";
        private readonly ConnectionManager cm = new ConnectionManager(ManagerDb.ConnectionString);
        private readonly DefReportRepository repository;
        private readonly int groupId, defTopId, defSheetId;

        public DefReportTests()
        {
            ManagerDb.SignIn(User);
            cm.GetConnection().Open();
            repository = new DefReportRepository(cm);
            CleanUp();
            Exec("INSERT INTO mst_user (user_id, password, user_name) VALUES (:u, 'pw', 'def report test')");
            Exec("INSERT INTO mst_group (group_name, group_name_path, role_def_read, role_def_update, role_def_delete, role_def_update_manager) VALUES (CAST(:u AS varchar), CAST(:u AS varchar), 1, 1, 1, 1)");
            groupId = Convert.ToInt32(Scalar("SELECT group_id FROM mst_group WHERE group_name = :u"));
            Exec("INSERT INTO mst_group_affiation (group_id, user_id) VALUES (:g, :u)");
            defTopId = Convert.ToInt32(Scalar("SELECT nextval('def_top_def_top_id_seq')"));
            defSheetId = Convert.ToInt32(Scalar("SELECT nextval('def_sheet_def_sheet_id_seq')"));
            Exec("INSERT INTO def_top (def_top_id, def_top_org, rev_no, def_top_name, public_status, def_sheet_count, auto_numbering_rev_no, xml_data,"
                + " sys_regist_user, sys_regist_time, sys_update_user, sys_update_time)"
                + " VALUES (:t, :t, 1, 'def report test', 1, 1, 1, :x, :u, now(), :u, now())");
            Exec("INSERT INTO def_current (def_top_id, def_top_org) VALUES (:t, :t)");
            Exec("INSERT INTO def_role (def_top_id, group_id, role_def_read, role_def_update, role_def_delete) VALUES (:t, :g, 1, 1, 1)");
            Exec("INSERT INTO def_sheet (def_sheet_id, def_top_id, def_sheet_no, def_sheet_name, sys_regist_time, sys_update_time) VALUES (:s, :t, 1, 'sheet', now(), now())");
            Exec("INSERT INTO def_cluster (def_sheet_id, cluster_id, cluster_name, cluster_type, input_parameter, sys_regist_time, sys_update_time) VALUES (:s, 0, 'count', 'Numeric', '', now(), now())");
        }

        public void Dispose()
        {
            CleanUp();
            Exec("DROP SEQUENCE IF EXISTS " + AutoNumbering.GetSequenceName(defTopId, 1));
            cm.Dispose();
            ManagerDb.SignOut();
        }

        /// <summary>この利用者の定義・グループ・利用者を消す(前の回の残りも)</summary>
        private void CleanUp()
        {
            const string mine = "(SELECT def_top_id FROM def_top WHERE sys_regist_user = :u)";
            foreach (var sql in new[] { "DELETE FROM def_cluster WHERE def_sheet_id IN (SELECT def_sheet_id FROM def_sheet WHERE def_top_id IN " + mine + ")",
                "DELETE FROM def_sheet WHERE def_top_id IN " + mine, "DELETE FROM def_role WHERE def_top_id IN " + mine, "DELETE FROM def_lock WHERE def_top_id IN " + mine,
                "DELETE FROM def_current WHERE def_top_id IN " + mine, "DELETE FROM log_auto_numbering WHERE sys_regist_user = :u", "DELETE FROM def_top WHERE sys_regist_user = :u",
                "DELETE FROM mst_group_affiation WHERE user_id = :u", "DELETE FROM mst_group WHERE group_name = :u", "DELETE FROM mst_user WHERE user_id = :u" })
                Exec(sql);
        }

        private int Exec(string sql) { using (var cmd = Command(sql)) return cmd.ExecuteNonQuery(); }
        private object Scalar(string sql) { using (var cmd = Command(sql)) return cmd.ExecuteScalar(); }
        private System.Data.Common.DbCommand Command(string sql)
        {
            var cmd = DbFactory.CreateCommand();
            cmd.Connection = cm.GetConnection();
            cmd.CommandText = sql;
            cmd.Parameters.Add(DbFactory.CreateParameter("u", User));
            cmd.Parameters.Add(DbFactory.CreateParameter("g", groupId));
            cmd.Parameters.Add(DbFactory.CreateParameter("t", defTopId));
            cmd.Parameters.Add(DbFactory.CreateParameter("s", defSheetId));
            if (sql.Contains(":x")) cmd.Parameters.Add(DbFactory.CreateParameter("x", DefinitionXml().ToString()));
            return cmd;
        }

        /// <summary>デザイナーが登録した定義の XML(トップの項目、採番の開始値、1シート1クラスター)</summary>
        private XElement DefinitionXml()
        {
            var top = new XElement("top", new XElement("defTopName", "def report test"), new XElement("autoGen", "0"), new XElement("autoSelectGen", "0"),
                new XElement("mobileSave", "0"), new XElement("remarksEditable", "0"), new XElement("publicStatus", "1"),
                new XElement("registTime"), new XElement("registUser"), new XElement("updateTime"), new XElement("updateUser"),
                new XElement("autoNumbering", new XElement("startValue", "3")),
                new XElement("sheets", new XElement("sheet", new XElement("sheetNo", "1"), new XElement("defSheetId", defSheetId), new XElement("defSheetName", "sheet"),
                    new XElement("autoSelectGen", "0"), new XElement("references"), new XElement("clusters", new XElement("cluster", new XElement("sheetNo", "1"), new XElement("clusterId", "0"),
                    new XElement("name", "count"), new XElement("type", "Numeric"), new XElement("inputParameters"), new XElement("management", new XElement("mail")))))));
            for (int i = 1; i <= 10; i++)
            {
                top.Add(new XElement("remarksName" + i), new XElement("remarksValue" + i));
                top.Element("sheets").Element("sheet").Add(new XElement("remarksName" + i), new XElement("remarksValue" + i));
            }
            return new XElement("conmas", top);
        }

        [Fact]
        public void ListAndDetailsShowTheDefinition()
        {
            var search = new DefReportIndexModel { SearchReportName = "def report test", PublicStatus = "-1", PageSize = 20, SortColumn = "DEF_TOP_ID", SortDirection = "DESC" };
            Assert.Contains(repository.GetReport(search, User, "ja"), d => d.def_top_id == defTopId);
            // 簡易検索の備考・システムキーの条件も同じ一覧の SQL に入る
            search.SearchRemarks = "no such remark";
            search.SearchSystemKey = "it's";
            Assert.DoesNotContain(repository.GetReport(search, User, "ja"), d => d.def_top_id == defTopId);

            Assert.Equal("def report test", repository.FindTop(defTopId, User, "ja").def_top_name);
            Assert.Equal("sheet", repository.FindSheet(defTopId, "ja").Single().def_sheet_name);
            Assert.Equal("count", repository.FindCluster(defSheetId, User).Single().cluster_name);
        }

        [Fact]
        public void EditedTopAndSheetAreReadBack()
        {
            var top = new DefReportEditTopModel { def_top = repository.FindTop(defTopId, User, "ja", true), def_top_option = new def_top_option() };
            top.def_top.def_top_name = "renamed";
            repository.SaveTop(top, User);
            Assert.Equal("renamed", repository.FindTop(defTopId, User, "ja").def_top_name);

            var sheet = new DefReportEditSheetModel { def_sheets = new PaginatedList<def_sheet>(repository.FindSheet(defTopId, "ja").AsQueryable(), 0, 1), def_references = new List<def_reference>() };
            sheet.def_sheets[0].def_sheet_name = "first";
            repository.SaveSheet(sheet, User);
            Assert.Equal("first", repository.FindSheet(defTopId, "ja").Single().def_sheet_name);
        }

        [Fact]
        public void SavedRolesAreReadBack()
        {
            var roles = repository.FindRole(true, defTopId);
            roles.Single(r => r.group_id == groupId).role_rep_read = true;
            repository.SaveRole(defTopId, roles.Select(r => { r.EditFlg = "1"; return r; }).ToList(), 0);
            Assert.True(repository.FindRole(true, defTopId).Single(r => r.group_id == groupId).role_rep_read);
        }

        [Fact]
        public void DeleteMarksTheDefinitionAndUnlockDropsTheLock()
        {
            Exec("INSERT INTO def_lock (def_top_id, user_id) VALUES (:t, :u)");
            repository.UnLock(new List<string> { defTopId.ToString() }, User);
            Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT count(*) FROM def_lock WHERE def_top_id = :t")));

            repository.Delete(new List<string> { defTopId.ToString() }, User, "ja");
            Assert.Equal(1, Convert.ToInt32(Scalar("SELECT deleted FROM def_top WHERE def_top_id = :t")));
        }

        [Fact]
        public void DeletingTheOnlyPublishedRevisionLeavesTheUnpublishedOne()
        {
            // 公開済みの版(rev 1)を削除する: 同じ原本の未公開の版(rev 2)は残る
            Exec("UPDATE def_top SET public_status = 2 WHERE def_top_id = :t");
            Exec("INSERT INTO def_top (def_top_id, def_top_org, rev_no, def_top_name, public_status, def_sheet_count, auto_numbering_rev_no, xml_data,"
                + " sys_regist_user, sys_regist_time, sys_update_user, sys_update_time)"
                + " VALUES (nextval('def_top_def_top_id_seq'), :t, 2, 'def report test', 1, 1, 1, :x, :u, now(), :u, now())");
            repository.Delete(new List<string> { defTopId.ToString() }, User, "ja");
            Assert.Equal(1, Convert.ToInt32(Scalar("SELECT deleted FROM def_top WHERE def_top_id = :t")));
            Assert.Equal(0, Convert.ToInt32(Scalar("SELECT deleted FROM def_top WHERE def_top_org = :t AND rev_no = 2")));
        }

        [Fact]
        public void AutoNumberingResetSetsTheStartValueAndLogsIt()
        {
            string seq = AutoNumbering.GetSequenceName(defTopId, 1);
            Exec("CREATE SEQUENCE " + seq + " START WITH 3 MINVALUE 3");
            Scalar("SELECT nextval('" + seq + "')");
            var reset = repository.GetInstanceOfRepAutoNumberingSequenceOperator(User, defTopId);
            Assert.True(reset.IsAllowedToExecuteReset);
            reset.ResetSequenceValue();
            Assert.Equal(3L, Convert.ToInt64(Scalar("SELECT nextval('" + seq + "')")));
            Assert.Equal("MANUAL_RESET", repository.GetAutoNumberingLog(defTopId, new PageIndexModel { PageIndex = 0, PageSize = 10 }).Single().Action);
        }

        [Fact]
        public void AUserOutsideTheDefinitionRolesIsRefused()
        {
            // 各アクションが最初に見るロール: 定義のグループに属さない利用者には行が無く、画面は RoleError を返す
            using (var role = new ConMasUtility(cm).GetReportRole(defTopId, ConMasUtility.DefRepType.DEF, "nobody"))
                Assert.True(role == null || role.Rows.Count == 0 || (role.Rows[0]["role_read"].ToString() != "1" && role.Rows[0]["role_update"].ToString() != "1"));
            using (var role = new ConMasUtility(cm).GetReportRole(defTopId, ConMasUtility.DefRepType.DEF, User))
                Assert.Equal("1", role.Rows[0]["role_update"].ToString());
        }
    }
}
