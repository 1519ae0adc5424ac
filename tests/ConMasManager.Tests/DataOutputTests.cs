using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using System.Xml.Linq;
using ConMasManager.Controllers;
using ConMasManager.Models;
using Wellarix.Standard.Db;
using Xunit;

namespace ConMasManager.Tests
{
    /// <summary>
    /// データ出力(DataOutputController): 定義書を選び、その報告書を選び、確認して CSV(zip)に出力する。CI のデータベースで、ライセンス確認の後ろから。
    /// </summary>
    public class DataOutputTests : IDisposable
    {
        private const int TopId = 990171;
        private const string UserId = "dotest";
        private readonly ConnectionManager cm = new ConnectionManager(ManagerDb.ConnectionString);
        private readonly ControllerHost.Session session = new ControllerHost.Session();

        public DataOutputTests()
        {
            ManagerDb.SignIn(UserId);
            ManagerDb.GiveSession();   // ラベルの一覧は HttpContext.Current.Session も読む
            cm.GetConnection().Open();
            Cleanup();
            Exec("INSERT INTO mst_user (user_id, password, user_name) VALUES (:u, 'pw', 'テスト')");
            Exec("INSERT INTO mst_group (group_id, group_name, group_id_path, group_name_path, role_rep_read_manager, role_data_output) VALUES (:t, :u, :tp, 'dotest', 1, 1)");
            Exec("INSERT INTO mst_group_affiation (group_id, user_id) VALUES (:t, :u)");
            var top = new XElement("conmas", new XElement("top", new XElement("defTopId", TopId), new XElement("repTopName", "出力点検"),
                new XElement("sheets", new XElement("sheet", new XElement("sheetNo", 1), new XElement("clusters")))));
            Exec("INSERT INTO def_top (def_top_id, def_top_org, rev_no, def_top_name, public_status, def_sheet_count, xml_data, deleted, sys_regist_user, sys_regist_time, sys_update_user, sys_update_time) " +
                 "VALUES (:t, :t, 1, '出力点検', 1, 1, '" + top + "', 0, :u, now(), :u, now())");
            Exec("INSERT INTO def_sheet (def_sheet_id, def_top_id, def_sheet_no, def_sheet_name) VALUES (:t, :t, 1, '表紙')");
            Exec("INSERT INTO def_cluster (def_sheet_id, cluster_id, cluster_name) VALUES (:t, 0, '点検者'), (:t, 1, '温度')");
            Exec("INSERT INTO def_current (def_top_id, def_top_org) VALUES (:t, :t)");
            Exec("INSERT INTO def_role (def_top_id, group_id, role_def_read, role_rep_create, role_rep_read, role_rep_update) VALUES (:t, :t, 1, 1, 1, 1)");
            Exec("INSERT INTO rep_top (rep_top_id, rep_top_name, rep_top_org, rev_no, def_top_id, edit_refer_status, public_status, rep_sheet_count, mobile_save, report_type, xml_data, deleted, sys_regist_user, sys_regist_time, sys_update_user, sys_update_time) " +
                 "VALUES (:t, '出力点検 990171', :t, 1, :t, 1, 1, 1, 0, 1, '" + top + "', 0, :u, now(), :u, now())");
            Exec("INSERT INTO rep_sheet (rep_sheet_id, rep_top_id, rep_sheet_no, rep_sheet_name) VALUES (:t, :t, 1, '表紙')");
            Exec("INSERT INTO rep_cluster (rep_sheet_id, cluster_id, cluster_name, cluster_type, input_value) VALUES (:t, 0, '点検者', 'KeyboardText', '山田'), (:t, 1, '温度', 'InputNumeric', '21')");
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
            Exec("DROP VIEW IF EXISTS view_report_" + TopId);
            foreach (string table in new[] { "rep_role", "rep_current", "rep_sheet", "rep_top", "def_role", "def_current", "def_top" })
            {
                Exec("DELETE FROM " + table + " WHERE " + (table.StartsWith("rep") ? "rep_top_id" : "def_top_id") + " = :t");
            }
            Exec("DELETE FROM rep_cluster WHERE rep_sheet_id = :t");
            Exec("DELETE FROM def_cluster WHERE def_sheet_id = :t");
            Exec("DELETE FROM def_sheet WHERE def_sheet_id = :t");
            Exec("DELETE FROM data_output_layout WHERE def_top_org = :t");
            Exec("DELETE FROM rep_label WHERE rep_top_id = :t");
            Exec("DELETE FROM mst_label_rep WHERE mst_label_id = :t");
            Exec("DELETE FROM mst_group_affiation WHERE user_id = :u");
            Exec("DELETE FROM mst_group WHERE group_id = :t");
            Exec("DELETE FROM mst_user WHERE user_id = :u");
        }

        private void Exec(string sql) => ManagerDb.Exec(cm, sql, TopId, UserId);

        private DataOutputController Controller() => ControllerHost.Attach(new DataOutputController(), new NameValueCollection(), session);

        private static void AssertNoError(Controller controller) =>
            Assert.True(controller.ModelState.IsValid, string.Join(";", controller.ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage + e.Exception)) + ControllerHost.LoggedErrors());

        [Fact]
        public void DefinitionsThenReportsAreListedAndChosen()
        {
            var controller = Controller();
            var index = Assert.IsType<ViewResult>(controller.Index(null, new DataOutputDefIndexModel()));
            AssertNoError(controller);
            Assert.Equal("", index.ViewName);

            controller = Controller();
            var defs = Assert.IsType<PartialViewResult>(controller.IndexList(new DataOutputDefIndexModel { PageSize = 100, SearchInfo = new ReportSearch { ReportName = "出力点検" } }));
            AssertNoError(controller);
            Assert.Contains(TopId, ((DataOutputDefIndexModel)defs.Model).defTopSelect.Select(d => d.defTops.def_top_id));

            controller = Controller();
            Assert.IsType<ViewResult>(controller.RepIndex(TopId + ":1", new DataOutputRepIndexModel()));
            AssertNoError(controller);

            controller = Controller();
            var reps = Assert.IsType<PartialViewResult>(controller.RepIndexList(new DataOutputRepIndexModel { PageSize = 100, ChkRepTopID = TopId + ":1" }));
            AssertNoError(controller);
            var row = ((DataOutputRepIndexModel)reps.Model).repTop.Single(r => r.RepTopData.rep_top_id == TopId);
            Assert.True(row.SelectTop);
        }

        [Fact]
        public void ReportListShowsALabelWithoutAnIcon()
        {
            Exec("INSERT INTO mst_label_rep (mst_label_id, label_name, label_id_path, label_name_path, label_icon_id, diplay_number) VALUES (:t, '出力', :tp, '出力', NULL, 1)");
            Exec("INSERT INTO rep_label (rep_top_id, mst_label_id) VALUES (:t, :t)");
            var controller = Controller();
            Assert.IsType<ViewResult>(controller.RepIndex(TopId + ":1", new DataOutputRepIndexModel()));
            controller = Controller();
            var reps = Assert.IsType<PartialViewResult>(controller.RepIndexList(new DataOutputRepIndexModel { PageSize = 100, ChkRepTopID = TopId + ":1" }));
            AssertNoError(controller);
            var label = ((DataOutputRepIndexModel)reps.Model).repTop.Single(r => r.RepTopData.rep_top_id == TopId).RepTopData.labels.Single();
            Assert.Equal("出力", label.label_name);
            Assert.Equal(Common.LABEL_NOT_ICON, label.label_icon_id);
        }

        [Fact]
        public void ChosenReportIsConfirmedAndOutputAsCsv()
        {
            var controller = Controller();
            var confirm = Assert.IsType<ViewResult>(controller.Confirm(TopId + ":1"));
            AssertNoError(controller);
            var info = ((DataOutputConfirmModel)confirm.Model).CsvInfo.Single();
            Assert.Equal(new[] { TopId }, info.TargetReportList.Select(r => r.RepTopId).ToArray());

            controller = Controller();
            var result = controller.Output();
            AssertNoError(controller);
            string csv = Csv(Assert.IsType<FileContentResult>(result));
            Assert.Contains("山田", csv);
            Assert.Contains("21", csv);
        }

        [Fact]
        public void LayoutIsEditedSavedAndDecidesTheOutputColumns()
        {
            // 保存前は全シート・全クラスター
            session[DataOutputSessionConst.SESSION_SELECT_REP_ID] = new System.Collections.Generic.List<int> { TopId };
            var controller = Controller();
            var edit = Assert.IsType<ViewResult>(controller.Edit(TopId));
            AssertNoError(controller);
            var layout = ((DataOutputEditModel)edit.Model).outputSelectData;
            Assert.Equal(new[] { "点検者:True", "温度:True" }, layout.Sheets.Single().Clusters.Select(c => c.ClusterName + ":" + c.selectCluster).ToArray());

            layout.Sheets.Single().Clusters[0].selectCluster = false;
            controller = Controller();
            var saved = controller.Edit(new DataOutputEditModel { outputSelectData = layout });
            AssertNoError(controller);
            Assert.IsType<RedirectToRouteResult>(saved);

            controller = Controller();
            edit = Assert.IsType<ViewResult>(controller.Edit(TopId));
            Assert.Equal(new[] { "点検者:False", "温度:True" }, ((DataOutputEditModel)edit.Model).outputSelectData.Sheets.Single().Clusters.Select(c => c.ClusterName + ":" + c.selectCluster).ToArray());

            controller = Controller();
            var result = controller.Output();
            AssertNoError(controller);
            string csv = Csv(Assert.IsType<FileContentResult>(result));
            Assert.Contains("21", csv);
            Assert.DoesNotContain("山田", csv);
        }

        private static string Csv(FileContentResult file)
        {
            using (var zip = Ionic.Zip.ZipFile.Read(new MemoryStream(file.FileContents)))
                return new StreamReader(zip.Entries.Single(e => e.FileName.EndsWith(".csv")).OpenReader(), Encoding.UTF8).ReadToEnd();
        }

        [Fact]
        public void CooperationViewIsListedItsFieldsSavedAndItsDataDownloaded()
        {
            // 報告書テーブルの連携ビュー(view_report_<定義の元ID>)
            Exec("CREATE VIEW view_report_" + TopId + " AS SELECT rep_top_id, rep_top_name, '21'::text AS temperature FROM rep_top WHERE rep_top_id = " + TopId);
            var controller = Controller();
            var result = controller.CooperationViewList(new DataOutputCooperationViewListModel { DefTopId = TopId });
            AssertNoError(controller);
            var view = ((DataOutputCooperationViewListModel)Assert.IsType<ViewResult>(result).Model).CooperationViewList.Single();
            Assert.Equal("view_report_" + TopId, view.PhysicalName);
            Assert.Equal(CooperationViewInfo.CooperationViewType.Single, view.ViewType);

            // 初期値: 帳票名(基本項目)は出さない
            controller = Controller();
            result = controller.CooperationViewDetail(TopId, new DataOutputCooperationViewDetailModel { PhysicalName = view.PhysicalName });
            AssertNoError(controller);
            var detail = (DataOutputCooperationViewDetailModel)Assert.IsType<ViewResult>(result).Model;
            Assert.Equal(new[] { TopId.ToString(), "21" }, detail.ViewDataList.Single().ToArray());

            // 帳票名も出すように保存すると CSV に出る
            detail.Fields.ForEach(f => f.IsOutput = true);
            controller = Controller();
            result = controller.CooperationViewDetail(TopId, new DataOutputCooperationViewDetailModel { PhysicalName = view.PhysicalName, Fields = detail.Fields }, false);
            AssertNoError(controller);
            Assert.IsType<RedirectToRouteResult>(result);

            controller = Controller();
            result = controller.CooperationViewDetail(TopId, new DataOutputCooperationViewDetailModel { PhysicalName = view.PhysicalName, Act = "CSV" });
            AssertNoError(controller);
            string csv = Encoding.UTF8.GetString(Assert.IsType<FileContentResult>(result).FileContents);
            Assert.Contains("\"" + TopId + "\",\"出力点検 990171\",\"21\"", csv);
        }

        [Fact]
        public void DetailInfoListsTheSheetsOfTheReport()
        {
            var controller = Controller();
            var view = Assert.IsType<ViewResult>(controller.DetailInfo(TopId, "rep"));
            AssertNoError(controller);
            var model = (DataOutputDetailInfoModel)view.Model;
            Assert.Equal("出力点検 990171", model.topInfo.Name);
            Assert.Equal(new[] { "表紙" }, model.sheetInfoList.Select(s => s.Name).ToArray());
        }

        [Fact]
        public void ThumbnailServesTheSheetImage()
        {
            byte[] jpeg = { 0xFF, 0xD8, 0xFF, 0xD9 };
            Exec("UPDATE rep_sheet SET input_image = '" + Convert.ToBase64String(jpeg) + "' WHERE rep_sheet_id = :t");
            var controller = Controller();
            var image = Assert.IsType<FileContentResult>(controller.GetThumbnail(TopId, TopId, "rep"));
            Assert.Equal(jpeg, image.FileContents);
            Assert.Equal("image/jpeg", image.ContentType);
        }

        [Fact]
        public void UserWithoutTheDataOutputRoleIsRefused()
        {
            Exec("UPDATE mst_group SET role_data_output = 0 WHERE group_id = :t");
            var view = Assert.IsType<ViewResult>(Controller().Index(null, new DataOutputDefIndexModel()));
            Assert.Equal("RoleError", view.ViewName);
        }
    }
}
