using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using ConMasManager.Models;
using Wellarix.BrilaTra.Common;
using Wellarix.Standard.Db;
using Xunit;

namespace ConMasManager.Tests
{
    /// <summary>
    /// 入力帳票画面(InputReportController)が呼ぶ InputReportRepository と ReportCopy を CI のデータベースで動かす(ライセンス確認の後ろ)。
    /// </summary>
    public class InputReportTests : IDisposable
    {
        private const int TopId = 990161;
        private const string UserId = "irtest";
        private readonly ConnectionManager cm = new ConnectionManager(ManagerDb.ConnectionString);
        private readonly InputReportRepository repository;

        public InputReportTests()
        {
            ManagerDb.SignIn(UserId);
            cm.GetConnection().Open();
            repository = new InputReportRepository(cm);
            Cleanup();
            Exec("INSERT INTO mst_user (user_id, password, user_name) VALUES (:u, 'pw', 'テスト')");
            Exec("INSERT INTO mst_group (group_id, group_name, group_id_path, group_name_path) VALUES (:t, :u, :tp, 'irtest')");
            Exec("INSERT INTO mst_group_affiation (group_id, user_id) VALUES (:t, :u)");
            var top = new XElement("conmas", new XElement("top", new XElement("defTopId", TopId), new XElement("repTopName", "日常点検"),
                new XElement("sheets", new XElement("sheet", new XElement("sheetNo", 1), new XElement("clusters")))));
            Exec("INSERT INTO def_top (def_top_id, def_top_org, rev_no, def_top_name, public_status, def_sheet_count, xml_data, deleted, sys_regist_user, sys_regist_time, sys_update_user, sys_update_time) " +
                 "VALUES (:t, :t, 1, '日常点検', 1, 1, '" + top + "', 0, :u, now(), :u, now())");
            Exec("INSERT INTO def_current (def_top_id, def_top_org) VALUES (:t, :t)");
            Exec("INSERT INTO def_role (def_top_id, group_id, role_def_read, role_rep_create, role_rep_read, role_rep_update) VALUES (:t, :t, 1, 1, 1, 1)");
            Exec("INSERT INTO rep_top (rep_top_id, rep_top_name, rep_top_org, rev_no, def_top_id, edit_refer_status, public_status, rep_sheet_count, mobile_save, report_type, xml_data, deleted, sys_regist_user, sys_regist_time, sys_update_user, sys_update_time) " +
                 "VALUES (:t, '日常点検 990161', :t, 1, :t, 1, 1, 1, 0, 1, '" + top + "', 0, :u, now(), :u, now())");
            Exec("INSERT INTO rep_sheet (rep_sheet_id, rep_top_id, rep_sheet_no, rep_sheet_name) VALUES (:t, :t, 1, '表紙')");
            Exec("INSERT INTO rep_cluster (rep_sheet_id, cluster_id, cluster_name, cluster_type, input_value) VALUES (:t, 0, '点検者', 'KeyboardText', '山田'), (:t, 1, '温度', 'InputNumeric', '21'), (:t, 2, '備考', 'KeyboardText', '')");
            Exec("INSERT INTO rep_current (rep_top_id, rep_top_org) VALUES (:t, :t)");
            Exec("INSERT INTO rep_role (rep_top_id, group_id, role_rep_read, role_rep_update) VALUES (:t, :t, 1, 1)");
        }

        public void Dispose()
        {
            Cleanup();
            cm.Dispose();
            ManagerDb.SignOut();
        }

        private void Cleanup()
        {
            Exec("DELETE FROM history_rep_cluster WHERE rep_sheet_id = :t");
            foreach (string table in new[] { "rep_role", "rep_current", "rep_sheet", "rep_top", "def_role", "def_current", "def_top" })
            {
                Exec("DELETE FROM " + table + " WHERE " + (table.StartsWith("rep") ? "rep_top_id" : "def_top_id") + " = :t");
            }
            Exec("DELETE FROM rep_cluster WHERE rep_sheet_id = :t");
            Exec("DELETE FROM mst_group_affiation WHERE user_id = :u");
            Exec("DELETE FROM mst_group WHERE group_id = :t");
            Exec("DELETE FROM mst_user WHERE user_id = :u");
        }

        private void Exec(string sql)
        {
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                cmd.CommandText = sql;
                if (Regex.IsMatch(sql, ":t\\b")) cmd.Parameters.Add(DbFactory.CreateParameter("t", TopId));
                if (sql.Contains(":tp")) cmd.Parameters.Add(DbFactory.CreateParameter("tp", TopId.ToString()));
                if (sql.Contains(":u")) cmd.Parameters.Add(DbFactory.CreateParameter("u", UserId));
                cmd.ExecuteNonQuery();
            }
        }

        [Fact]
        public void SearchByNameListsTheReportOfTheUsersGroup()
        {
            var model = new InputReportIndexModel { PageIndex = 0, PageSize = 10, SearchInfo = new ReportSearch { ReportName = "990161" } };
            var found = repository.GetReport(model, UserId, "ja-JP");
            Assert.Equal(new[] { TopId }, found.Select(r => r.rep_top_id).ToArray());

            model = new InputReportIndexModel { PageIndex = 0, PageSize = 10, SearchInfo = new ReportSearch { ReportName = "no such report" } };
            Assert.Empty(repository.GetReport(model, UserId, "ja-JP"));
        }

        [Fact]
        public void CopyIsRefusedWithoutLicence()
        {
            var copy = new ReportCopy(cm, ReportCopy.CopyMode.CurrentRevision, TopId);
            Assert.True(copy.IsDefRole(UserId, "role_rep_create"));
            XElement result = copy.CopyInputReport(TopId, false, UserId, DateTime.Now, "ja-JP", true);
            Assert.Equal("11050", result.Element("error").Element("code").Value);
        }

        [Fact]
        public void ClusterHistoryIsListedAndWrittenAsCsv()
        {
            Exec("INSERT INTO history_rep_cluster (rep_sheet_id, cluster_id, input_value, display_value, edit_user, sys_update_user, sys_update_time) VALUES (:t, 1, '20', '20', :u, :u, now() - interval '1 hour'), (:t, 1, '21', '21', :u, :u, now())");
            var page = new PageIndexModel { PageIndex = 0, PageSize = 10 };
            var history = repository.GetClusterHistory(TopId, page);
            Assert.Equal(new[] { "20", "21" }, history.Select(h => h.InputValue).ToArray());

            bool isZip = true;
            string path = repository.OutputClusterHistoryCsv(TopId, page, ref isZip);
            string csv = File.ReadAllText(path);
            Assert.False(isZip);
            Assert.Contains("温度", csv);
            Assert.True(csv.IndexOf("20") < csv.IndexOf("21"));

            // 詳細画面の前後リンク: 履歴のあるクラスターだけを辿る
            Assert.Equal(1, InputReportRepository.GetPrevNextClusterId(TopId, 0, "next", true));
            Assert.Equal(-1, InputReportRepository.GetPrevNextClusterId(TopId, 1, "next", true));
            Assert.Equal(2, InputReportRepository.GetPrevNextClusterId(TopId, 1, "next"));
        }
    }
}
