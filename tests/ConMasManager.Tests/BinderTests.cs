using System;
using System.Collections.Specialized;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;
using ConMasManager.Controllers;
using ConMasManager.Models;
using Wellarix.BrilaTra.API.Data;
using Wellarix.Standard.Db;
using Xunit;

namespace ConMasManager.Tests
{
    /// <summary>
    /// バインダー画面(BinderController)を CI のデータベースで動かす: 転記元の様式 2 つ(各 1 帳票)と転記先の様式 1 つ、バインダー 1 件。
    /// </summary>
    public class BinderTests : IDisposable
    {
        private const int Src1 = 990301, Src2 = 990302, Dest = 990303;   // 様式 (def_top_id = def_top_org)
        private const int Rep1 = 990311, Rep2 = 990312, DestRep = 990313; // 帳票 (rep_top_id = rep_top_org)
        private const int Binder = 990301, Group = 990301;
        private const string UserId = "bindertest";
        // 画面が書くバインダーの行には登録・更新の端末と利用者が必ず入る
        private const string SysColumns = "sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time";
        private const string Sys = "'127.0.0.1', 'bindertest', now(), '127.0.0.1', 'bindertest', now()";
        private readonly ConnectionManager cm = new ConnectionManager(ManagerDb.ConnectionString);

        public BinderTests()
        {
            ManagerDb.SignIn(UserId);
            cm.GetConnection().Open();
            Cleanup();
            Exec("INSERT INTO mst_user (user_id, password, user_name, use_start_time, use_end_time) VALUES (:u, 'pw', 'バインダー', now(), now() + interval '1 year')");
            Exec("INSERT INTO mst_group (group_id, group_name, group_id_path, group_name_path, role_binder_read, role_binder_update, role_binder_delete) VALUES (:g, 'bindertest', :gp, 'bindertest', 1, 1, 1)");
            Exec("INSERT INTO mst_group_affiation (group_id, user_id) VALUES (:g, :u)");
            foreach (int def in new[] { Src1, Src2, Dest })
            {
                Exec("INSERT INTO def_top (def_top_id, def_top_org, rev_no, def_top_name, public_status, def_sheet_count, xml_data, deleted, sys_regist_user, sys_regist_time, sys_update_user, sys_update_time) " +
                     $"VALUES ({def}, {def}, 1, '様式{def}', 1, 1, '<conmas><top><defTopId>{def}</defTopId></top></conmas>', 0, :u, now(), :u, now())");
                Exec($"INSERT INTO def_current (def_top_id, def_top_org) VALUES ({def}, {def})");
                Exec($"INSERT INTO def_role (def_top_id, group_id, role_def_read, role_rep_create, role_rep_read, role_rep_update) VALUES ({def}, :g, 1, 1, 1, 1)");
                Exec($"INSERT INTO def_sheet (def_sheet_id, def_top_id, def_sheet_no, def_sheet_name) VALUES ({def}, {def}, 1, 'シート1')");
                Exec($"INSERT INTO def_cluster (def_sheet_id, cluster_id, cluster_name, cluster_type) VALUES ({def}, 0, '温度', 'InputNumeric')");
            }
            foreach (var rep in new[] { Tuple.Create(Rep1, Src1), Tuple.Create(Rep2, Src2), Tuple.Create(DestRep, Dest) })
            {
                Exec("INSERT INTO rep_top (rep_top_id, rep_top_name, rep_top_org, rev_no, def_top_id, def_top_org, edit_refer_status, public_status, rep_sheet_count, mobile_save, report_type, xml_data, deleted, sys_regist_user, sys_regist_time, sys_update_user, sys_update_time) " +
                     $"VALUES ({rep.Item1}, '帳票{rep.Item1}', {rep.Item1}, 1, {rep.Item2}, {rep.Item2}, 1, 1, 1, 0, 1, '<conmas><top/></conmas>', 0, :u, now(), :u, now())");
                Exec($"INSERT INTO rep_current (rep_top_id, rep_top_org) VALUES ({rep.Item1}, {rep.Item1})");
                Exec($"INSERT INTO rep_role (rep_top_id, group_id, role_rep_read, role_rep_update) VALUES ({rep.Item1}, :g, 1, 1)");
            }
            Exec($"INSERT INTO binder_def (binder_def_id, binder_name, binder_type, edit_status_type, warning_flg, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time) VALUES ({Binder}, 'バインダー990301', 0, 0, 0, '127.0.0.1', :u, now(), '127.0.0.1', :u, now())");
            Exec($"INSERT INTO binder_def_src (binder_def_id, def_top_org, {SysColumns}) VALUES ({Binder}, {Src1}, {Sys}), ({Binder}, {Src2}, {Sys})");
            Exec($"INSERT INTO binder_def_dest (binder_def_id, def_top_org, {SysColumns}) VALUES ({Binder}, {Dest}, {Sys})");
            Exec($"INSERT INTO binder_rep (binder_rep_id, binder_def_id, binder_rep_name, binder_display_name, binder_type, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time) VALUES ({Binder}, {Binder}, 'b990301', 'b990301', 0, '127.0.0.1', :u, now(), '127.0.0.1', :u, now())");
            Exec($"INSERT INTO binder_rep_src (binder_rep_id, rep_top_org, {SysColumns}) VALUES ({Binder}, {Rep1}, {Sys}), ({Binder}, {Rep2}, {Sys})");
            Exec($"INSERT INTO binder_rep_dest (binder_rep_id, rep_top_org, {SysColumns}) VALUES ({Binder}, {DestRep}, {Sys})");
        }

        public void Dispose()
        {
            Cleanup();
            cm.Dispose();
            ManagerDb.SignOut();
        }

        private void Cleanup()
        {
            foreach (string table in new[] { "binder_rep_src", "binder_rep_dest", "binder_rep_mapping_cluster", "binder_rep_mapping_table", "binder_rep" })
                Exec($"DELETE FROM {table} WHERE binder_rep_id = {Binder}");
            foreach (string table in new[] { "binder_def_src", "binder_def_dest", "binder_def_mapping_cluster", "binder_def_mapping_table", "binder_def" })
                Exec($"DELETE FROM {table} WHERE binder_def_id = {Binder}");
            Exec($"DELETE FROM def_cluster WHERE def_sheet_id BETWEEN {Src1} AND {Dest}");
            foreach (string table in new[] { "def_sheet", "def_role", "def_current", "def_top" })
                Exec($"DELETE FROM {table} WHERE def_top_id BETWEEN {Src1} AND {Dest}");
            foreach (string table in new[] { "rep_role", "rep_current", "rep_top" })
                Exec($"DELETE FROM {table} WHERE rep_top_id BETWEEN {Rep1} AND {DestRep}");
            Exec("DELETE FROM mst_group_affiation WHERE user_id = :u");
            Exec("DELETE FROM mst_group WHERE group_id = :g");
            Exec("DELETE FROM mst_user WHERE user_id = :u");
        }

        private void Exec(string sql)
        {
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                cmd.CommandText = sql;
                if (Regex.IsMatch(sql, ":g\\b")) cmd.Parameters.Add(DbFactory.CreateParameter("g", Group));
                if (sql.Contains(":gp")) cmd.Parameters.Add(DbFactory.CreateParameter("gp", Group.ToString()));
                if (sql.Contains(":u")) cmd.Parameters.Add(DbFactory.CreateParameter("u", UserId));
                cmd.ExecuteNonQuery();
            }
        }

        private static void AssertNoError(Controller controller)
        {
            Assert.True(controller.ModelState.IsValid, string.Join(";", controller.ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage + e.Exception)) + ControllerHost.LoggedErrors());
        }

        [Fact]
        public void IndexListShowsTheBinder()
        {
            var controller = ControllerHost.Attach(new BinderController());
            Assert.IsType<ViewResult>(controller.Index(null, new BinderMasterIndexModel()));
            AssertNoError(controller);

            controller = ControllerHost.Attach(new BinderController(), new NameValueCollection { { "X-Requested-With", "XMLHttpRequest" } });
            var view = Assert.IsType<PartialViewResult>(controller.IndexList(new BinderMasterIndexModel { SearchBinderMasterId = Binder.ToString() }));
            AssertNoError(controller);
            Assert.Equal(new[] { "バインダー990301" }, ((BinderMasterIndexModel)view.Model).BinderMasterList.Select(b => b.BinderName).ToArray());
        }

        [Fact]
        public void DetailsAndMappingSaveAClusterMapping()
        {
            var controller = ControllerHost.Attach(new BinderController());
            var view = Assert.IsType<ViewResult>(controller.Details(Binder));
            AssertNoError(controller);
            var shown = (BinderMasterEditModel)view.Model;
            Assert.Equal(new[] { Src1, Src2 }, shown.SrcDefTops.Select(d => d.def_top_id).ToArray());
            Assert.Equal(Dest, shown.DestDefTops.Single().def_top_id);

            // 「マッピング」: 転記先の欄ごとにマッピングの行が並ぶ
            var session = new ControllerHost.Session();
            controller = ControllerHost.Attach(new BinderController(), null, session);
            shown.Act = "MAPPING";
            view = Assert.IsType<ViewResult>(controller.Details(shown));
            AssertNoError(controller);
            Assert.Equal("Mapping", view.ViewName);
            var row = ((BinderMasterEditModel)view.Model).BinderMapping.Single();
            Assert.Equal(new[] { Dest, 1, 0 }, new[] { row.DestDefTopOrg, row.DestDefSheetNo, row.DestDefClusterId });

            // 転記元 Src2 の温度 → 転記先の温度 を保存
            controller = ControllerHost.Attach(new BinderController(), null, session);
            var posted = new BinderMasterEditModel { BinderDefId = Binder, BinderType = 0, Act = "SAVE" };
            posted.BinderMapping.Add(new BinderDefMapping { SrcDefTopOrg = Src2, SrcDefSheetNo = 1, SrcDefClusterId = 0, DestDefTopOrg = Dest, DestDefSheetNo = 1, DestDefClusterId = 0 });
            Assert.IsType<RedirectToRouteResult>(controller.Mapping(posted));
            AssertNoError(controller);
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                var saved = BinderDefMappingClusterManager.SelectByBinderDefId(cmd, Binder).Single();
                Assert.Equal(new[] { Src2, Dest }, new[] { saved.SrcDefTopOrg, saved.DestDefTopOrg });
            }
        }

        [Fact]
        public void CreateFromTwoReportsStopsAtTheReportLicence()
        {
            var session = new ControllerHost.Session();
            var controller = ControllerHost.Attach(new BinderController(), null, session);
            var view = Assert.IsType<ViewResult>(controller.Create(Binder, (int)BinderCreateTypeEnum.BinderCreateTypeEdit));
            AssertNoError(controller);

            // 既存の帳票 2 つからバインダーを作る: 準備で転記元の帳票が入り、転記先の帳票の作成へ進む
            // 作成と生成は HttpContext.GetService(typeof(HttpApplication)).Context(要求を持つ)を ConMasHttpContext に渡す
            ManagerDb.GiveRequest();
            controller = ControllerHost.Attach(new BinderController(), null, session);
            var posted = new BinderReportCreateModel { Act = "PREPARE", BinderName = "作成", BinderType = 0, CreateType = (int)BinderCreateTypeEnum.BinderCreateTypeEdit, BinderSetCount = "1" };
            posted.SrcRepTops.Add(new rep_top { rep_top_id = Rep1 });
            posted.SrcRepTops.Add(new rep_top { rep_top_id = Rep2 });
            view = Assert.IsType<ViewResult>(controller.Create(posted));
            AssertNoError(controller);
            var prepared = (BinderReportCreateModel)view.Model;
            Assert.Equal("GENERATE", prepared.Act);
            Assert.Equal(new[] { Rep1, Rep2 }, prepared.ReportBinders.Single().SrcRepTops.Select(r => r.rep_top_id).ToArray());

            // 次の生成 = 転記先の帳票の作成: 帳票数のライセンスが無いので断られる
            controller = ControllerHost.Attach(new BinderController(), new NameValueCollection { { "X-Requested-With", "XMLHttpRequest" } }, session);
            var refused = Assert.IsType<JsonResult>(controller.GenerateNext());
            Assert.Equal(500, controller.Response.StatusCode);
            string message = refused.Data.GetType().GetProperty("ErrorMessage").GetValue(refused.Data).ToString();
            Assert.True(message.Contains("code:11050"), message + ControllerHost.LoggedErrors());
        }

        [Fact]
        public void CreateIsRefusedWithARoleErrorWhenTheUserHasNoRoleOnTheDestination()
        {
            Exec($"DELETE FROM def_role WHERE def_top_id = {Dest}");
            var session = new ControllerHost.Session();
            var controller = ControllerHost.Attach(new BinderController(), null, session);
            Assert.IsType<ViewResult>(controller.Create(Binder, (int)BinderCreateTypeEnum.BinderCreateTypeEdit));

            ManagerDb.GiveRequest();
            controller = ControllerHost.Attach(new BinderController(), null, session);
            var posted = new BinderReportCreateModel { Act = "PREPARE", BinderName = "作成", BinderType = 0, CreateType = (int)BinderCreateTypeEnum.BinderCreateTypeEdit, BinderSetCount = "1" };
            posted.SrcRepTops.Add(new rep_top { rep_top_id = Rep1 });
            Assert.IsType<ViewResult>(controller.Create(posted));
            string errors = string.Join(";", controller.ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
            Assert.Equal(Wellarix.BrilaTra.Properties.IRResources.IRResource.ErrorRoleCreate + " ID:" + Dest, errors);
        }

        [Fact]
        public void DailyToWeeklyCreateWritesTheDatesIntoTheMappedTableColumn()
        {
            // 日報(日付欄 1-0)→週報(表 1 の列 date、3 行)のバインダー: 日付欄を列 date へ転記する
            Exec($"UPDATE binder_def SET binder_type = 1 WHERE binder_def_id = {Binder}");
            Exec($"DELETE FROM binder_def_src WHERE binder_def_id = {Binder} AND def_top_org = {Src2}");
            Exec($"UPDATE def_top SET work_report_type = 1, xml_data = '<conmas><top><defTopId>{Src1}</defTopId><dailyReportCluster>1,0</dailyReportCluster></top></conmas>' WHERE def_top_id = {Src1}");
            string rows = string.Concat(Enumerable.Range(1, 3).Select(id => $"<row><clusters><cluster><sheetNo>1</sheetNo><clusterId>{id}</clusterId><columnKey>date</columnKey></cluster><cluster><sheetNo>1</sheetNo><clusterId>{id + 10}</clusterId><columnKey>note</columnKey></cluster></clusters></row>"));
            Exec($"UPDATE def_top SET work_report_type = 2, xml_data = '<conmas><top><defTopId>{Dest}</defTopId><workReportTableNo>1</workReportTableNo><tables><table><no>1</no><name>週</name><rows>{rows}</rows></table></tables></top></conmas>' WHERE def_top_id = {Dest}");
            Exec($"INSERT INTO binder_def_mapping_table (binder_def_id, src_def_top_org, src_def_sheet_no, src_def_cluster_id, dest_def_top_org, dest_table_no, dest_column_key, {SysColumns}) VALUES ({Binder}, {Src1}, 1, 0, {Dest}, 1, 'date', {Sys})");

            var session = new ControllerHost.Session();
            var controller = ControllerHost.Attach(new BinderController(), null, session);
            Assert.IsType<ViewResult>(controller.Create(Binder, null));
            AssertNoError(controller);

            // 作成と生成は HttpContext.GetService(typeof(HttpApplication)).Context(要求を持つ)を ConMasHttpContext に渡す
            ManagerDb.GiveRequest();
            controller = ControllerHost.Attach(new BinderController(), null, session);
            var posted = new BinderReportCreateModel { Act = "PREPARE", BinderName = "週報", BinderType = 1, CreateType = 0, BinderSetCount = "1" };
            posted.WorkReports[0].FromDate = new DateTime(2026, 1, 5);
            posted.WorkReports[0].ToDate = new DateTime(2026, 1, 7);
            var prepared = (BinderReportCreateModel)Assert.IsType<ViewResult>(controller.Create(posted)).Model;
            AssertNoError(controller);
            Assert.Equal("GENERATE", prepared.Act);

            // 日報 3 日分 + 週報 1 つ。週報の自動作成ファイルは列 date の 3 行に 1 日目から順に日付を入れる
            var generateData = (BinderAutoGenerateData)session["SESSION_BINDER_AUTO_GENRATE_DATA"];
            Assert.Equal(4, generateData.TotalCount());
            var clusters = System.Xml.Linq.XElement.Load(generateData.DestFilePaths.Single()).Descendants("cluster");
            Assert.Equal(new[] { "1:{dailyReportClusterValue0}", "2:{dailyReportClusterValue1}", "3:{dailyReportClusterValue2}" },
                clusters.Select(c => c.Element("clusterId").Value + ":" + c.Element("value").Value).ToArray());
        }

        [Fact]
        public void BinderListAndDetailsShowTheBinderReports()
        {
            var controller = ControllerHost.Attach(new BinderController());
            var view = Assert.IsType<ViewResult>(controller.BinderList(Binder, null));
            AssertNoError(controller);
            var binder = ((BinderListModel)view.Model).BinderList.Single();
            Assert.Equal(Binder, binder.BinderRep.BinderRepId);

            controller = ControllerHost.Attach(new BinderController());
            view = Assert.IsType<ViewResult>(controller.BinderDetails(Binder, Binder));
            AssertNoError(controller);
            var details = (BinderDetailsModel)view.Model;
            Assert.Equal(new[] { Rep1, Rep2 }, details.SrcRepTops.Select(r => r.rep_top_id).OrderBy(i => i).ToArray());
            Assert.Equal(DestRep, details.DestRepTop.rep_top_id);
        }

        [Fact]
        public void UserWithoutBinderRoleIsRefused()
        {
            Exec("UPDATE mst_group SET role_binder_read = 0, role_binder_update = 0, role_binder_delete = 0 WHERE group_id = :g");
            var controller = ControllerHost.Attach(new BinderController());
            Assert.Equal("RoleError", Assert.IsType<ViewResult>(controller.Index(null, new BinderMasterIndexModel())).ViewName);
            Assert.Equal("RoleError", Assert.IsType<ViewResult>(controller.Details(Binder)).ViewName);
        }
    }
}
