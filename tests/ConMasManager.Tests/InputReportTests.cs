using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Web.Mvc;
using ConMasManager.Controllers;
using ConMasManager.Models;
using Wellarix.BrilaTra.Common;
using Wellarix.Standard.Db;
using Xunit;

namespace ConMasManager.Tests
{
    /// <summary>
    /// 入力帳票画面(InputReportController)が呼ぶ InputReportRepository と ReportCopy を CI のデータベースで動かす(ライセンス確認の後ろ)。
    /// </summary>
    public partial class InputReportTests : IDisposable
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
            Exec("INSERT INTO mst_user (user_id, password, user_name, use_start_time, use_end_time) VALUES (:u, 'pw', 'テスト', '2000-01-01', '2100-01-01')");
            Exec("INSERT INTO mst_group (group_id, group_name, group_id_path, group_name_path, role_rep_read_manager) VALUES (:t, :u, :tp, 'irtest', 1)");
            Exec("INSERT INTO mst_group_affiation (group_id, user_id) VALUES (:t, :u)");
            // 帳票の XML が必ず持つ見出しの要素(編集・承認で書き換える)
            var heading = new[] { "autoGen", "autoSelectGen", "mobileSave", "remarksEditable", "publicStatus", "editStatus", "registTime", "registUser", "updateTime", "updateUser" }
                .Concat(Enumerable.Range(1, 10).SelectMany(i => new[] { "remarksName" + i, "remarksValue" + i })).Select(name => new XElement(name, ""));
            var top = new XElement("conmas", new XElement("top", new XElement("defTopId", TopId), new XElement("repTopId", TopId), new XElement("repTopName", "日常点検"), heading,
                new XElement("sheets", new XElement("sheet", new XElement("sheetNo", 1), new XElement("repSheetId", TopId), new XElement("clusters",
                    new[] { "KeyboardText:山田", "InputNumeric:21", "KeyboardText:", "Approve:2" }.Select((c, i) => new XElement("cluster", new XElement("sheetNo", 1), new XElement("clusterId", i),
                        new XElement("type", c.Split(':')[0]), new XElement("value", c.Split(':')[1]), new XElement("displayValue", c.Split(':')[1]),
                        new XElement("inputParameters", ""), new XElement("verified", ""))))))));
            Exec("INSERT INTO def_top (def_top_id, def_top_org, rev_no, def_top_name, public_status, def_sheet_count, xml_data, deleted, sys_regist_user, sys_regist_time, sys_update_user, sys_update_time) " +
                 "VALUES (:t, :t, 1, '日常点検', 1, 1, '" + top + "', 0, :u, now(), :u, now())");
            Exec("INSERT INTO def_current (def_top_id, def_top_org) VALUES (:t, :t)");
            Exec("INSERT INTO def_role (def_top_id, group_id, role_def_read, role_rep_create, role_rep_read, role_rep_update) VALUES (:t, :t, 1, 1, 1, 1)");
            Exec("INSERT INTO rep_top (rep_top_id, rep_top_name, rep_top_org, rev_no, def_top_id, edit_refer_status, public_status, rep_sheet_count, mobile_save, report_type, xml_data, deleted, sys_regist_user, sys_regist_time, sys_update_user, sys_update_time) " +
                 "VALUES (:t, '日常点検 990161', :t, 1, :t, 1, 1, 1, 0, 1, '" + top + "', 0, :u, now(), :u, now())");
            Exec("INSERT INTO rep_sheet (rep_sheet_id, rep_top_id, rep_sheet_no, rep_sheet_name, auto_select_gen, sys_regist_time, sys_update_time) VALUES (:t, :t, 1, '表紙', 0, now(), now())");
            Exec("INSERT INTO rep_cluster (rep_sheet_id, cluster_id, cluster_name, cluster_type, input_value, sys_regist_time, sys_update_time) VALUES (:t, 0, '点検者', 'KeyboardText', '山田', now(), now()), (:t, 1, '温度', 'InputNumeric', '21', now(), now()), (:t, 2, '備考', 'KeyboardText', '', now(), now())");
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
            Exec("DELETE FROM rep_reference WHERE rep_sheet_id = :t");
            Exec("DELETE FROM rep_cluster_role WHERE rep_sheet_id = :t");
            Exec("DELETE FROM rep_label WHERE rep_top_id = :t");
            Exec("DELETE FROM rep_lock WHERE rep_top_id = :t");
            Exec("DELETE FROM data_output_layout WHERE def_top_org = :t");
            Exec("DELETE FROM mst_label_rep WHERE mst_label_id = :t OR label_name = 'irtest 990161'");
            Exec("DELETE FROM mst_group_affiation WHERE user_id = :u");
            Exec("DELETE FROM mst_group WHERE group_id = :t");
            Exec("DELETE FROM mst_user WHERE user_id = :u");
            // 承認で完了した帳票の自動出力(ClientSettings の output/)
            string output = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../SettingFiles/xml/output");
            if (Directory.Exists(output))
                foreach (string file in Directory.GetFiles(output, TopId + "_*")) File.Delete(file);
        }

        private string Scalar(string sql)
        {
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                cmd.CommandText = sql;
                cmd.Parameters.Add(DbFactory.CreateParameter("t", TopId));
                return cmd.ExecuteScalar()?.ToString();
            }
        }

        /// <summary>利用者のグループに帳票の変更・削除の管理ロールを与える</summary>
        private void GrantManager()
        {
            Exec("UPDATE mst_group SET role_rep_update_manager = 1, role_rep_delete_manager = 1 WHERE group_id = :t");
        }

        private void Exec(string sql) => ManagerDb.Exec(cm, sql, TopId, UserId);

        // 一覧(IndexList)は Ajax でだけ返る: 画面と同じく X-Requested-With を付けて送る
        private static System.Collections.Specialized.NameValueCollection Ajax(params string[] pairs)
        {
            var form = new System.Collections.Specialized.NameValueCollection { { "X-Requested-With", "XMLHttpRequest" } };
            for (int i = 0; i < pairs.Length; i += 2) form.Add(pairs[i], pairs[i + 1]);
            return form;
        }

        private static InputReportController Controller(System.Collections.Specialized.NameValueCollection form = null, ControllerHost.Session session = null)
        {
            var controller = ControllerHost.Attach(new InputReportController(), form, session);
            // サイトの応答は名前で読んだ Cookie をその場で作る(ControllerHost の応答は作らないので先に置く)。HttpCookie の
            // コンストラクタは Web の設定を読み、以後 app.config が読めなくなるので、設定を読まずに作る
            foreach (string name in new[] { "ConMasCookie_ReportIndex_IsLabelUnderSearch", "ConMasCookie_ReportIndex_ApprovalStatusSelectedValue" })
            {
                var cookie = (System.Web.HttpCookie)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(System.Web.HttpCookie));
                var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                typeof(System.Web.HttpCookie).GetField("name", flags).SetValue(cookie, name);
                typeof(System.Web.HttpCookie).GetField("values", flags).SetValue(cookie, Activator.CreateInstance(typeof(System.Web.HttpCookie).GetNestedType("CookieNVC", System.Reflection.BindingFlags.NonPublic), true));
                controller.Response.Cookies.Add(cookie);
            }
            return controller;
        }

        private static void AssertNoError(Controller controller)
        {
            string logged = ControllerHost.LoggedErrors();
            Assert.True(controller.ModelState.IsValid, string.Join(";", controller.ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage + e.Exception)) + logged);
        }

        [Fact]
        public void IndexListsTheReportsThroughTheController()
        {
            var controller = Controller();
            var index = Assert.IsType<ViewResult>(controller.Index(null, new InputReportIndexModel()));
            AssertNoError(controller);
            Assert.Equal("-1", Assert.IsType<InputReportIndexModel>(index.Model).PublicStatus);

            controller = Controller(Ajax());
            var model = new InputReportIndexModel { Act = "SEARCH", SearchInfo = new ReportSearch { ReportName = "990161" } };
            var list = Assert.IsType<PartialViewResult>(controller.IndexList(model));
            AssertNoError(controller);
            Assert.Equal(new[] { TopId }, Assert.IsType<InputReportIndexModel>(list.Model).repTop.Select(r => r.rep_top_id).ToArray());

            controller = Controller(Ajax());
            model = new InputReportIndexModel { Act = "SEARCH", SearchInfo = new ReportSearch { ReportName = "no such report" } };
            Assert.Empty(Assert.IsType<InputReportIndexModel>(Assert.IsType<PartialViewResult>(controller.IndexList(model)).Model).repTop);

            // 画面の登録日(To)は日付だけ: その日の午後に登録された帳票も入る
            Exec("UPDATE rep_top SET sys_regist_time = '2020-03-05 14:30' WHERE rep_top_id = :t");
            controller = Controller(Ajax("Act", "SEARCH", "SearchInfo.ReportName", "990161", "SearchInfo.RegistDateTo", "2020/03/05"));
            list = Assert.IsType<PartialViewResult>(ControllerHost.Submit(controller, "IndexList"));
            AssertNoError(controller);
            Assert.Equal(new[] { TopId }, Assert.IsType<InputReportIndexModel>(list.Model).repTop.Select(r => r.rep_top_id).ToArray());
        }

        /// <summary>承認できる承認欄(クラスター 3、入力完了 "2")と、サインイン後の承認に要るセッション</summary>
        private ControllerHost.Session ApprovalSession()
        {
            Exec("INSERT INTO rep_cluster (rep_sheet_id, cluster_id, cluster_name, cluster_type, input_value, sys_regist_time, sys_update_time) VALUES (:t, 3, '承認', 'Approve', '2', now(), now())");
            Exec("INSERT INTO rep_cluster_role (rep_sheet_id, cluster_id, group_id) VALUES (:t, 3, :t)");

            ManagerDb.SignInWithRequest(UserId);
            var session = new ControllerHost.Session();
            session["URL_HOST"] = "http://127.0.0.1/ConMasManager/";
            Common.setLocaleSession(session, cm);   // サインイン時にセッションに置く表示言語
            // 承認は本人確認(Identification)で受けた印と帳票 ID がセッションと合うときだけ
            session["ApproveIdentificationToken"] = "token";
            session["ApproveRepTopIds"] = TopId.ToString();
            return session;
        }

        [Fact]
        public void ALabelIsAddedAndTheLabelModeSwitchedFromTheListScreen()
        {
            var session = new ControllerHost.Session();
            var controller = Controller(null, session);
            var add = new InputReportIndexModel { LabelAct = "LABEL_MANAGEMENT_ADD", LabelSelectID = "", mst_label = new mst_label_def { label_name = "irtest 990161", label_icon_id = 1, diplay_number = 1 } };
            var back = Assert.IsType<RedirectToRouteResult>(controller.Index(add));
            AssertNoError(controller);
            Assert.Equal("BACK_INDEX", back.RouteValues["act"]);
            Assert.Equal("1", Scalar("SELECT count(*) FROM mst_label_rep WHERE label_name = 'irtest 990161' AND upper_label_id IS NULL"));

            Assert.IsType<RedirectToRouteResult>(Controller(null, session).Index(new InputReportIndexModel { LabelAct = "LABEL_MODE_CHANGE_HIDDEN" }));
            Assert.Equal("1", session["SESSION_REPORT_LABEL_MODE"]);
        }

        [Fact]
        public void BulkApproveLinkLabelAndDeleteFromTheList()
        {
            GrantManager();
            Exec("INSERT INTO mst_label_rep (mst_label_id, label_name, label_id_path, label_name_path, label_icon_id, diplay_number) VALUES (:t, 'irtest', :tp, 'irtest', 1, 1)");
            var session = ApprovalSession();
            var controller = Controller(Ajax(), session);
            var approve = new InputReportIndexModel { Act = "APPROVE", approveRepTopId = -1, ChkRepTopID = TopId.ToString(), approveEditStatus = "4", approveComment = "ok", approveIdentificationState = "token", PageSize = 10 };
            Assert.IsType<PartialViewResult>(controller.IndexList(approve));
            AssertNoError(controller);
            Assert.Equal("4", Scalar("SELECT input_value FROM rep_cluster WHERE rep_sheet_id = :t AND cluster_id = 3"));
            Assert.Equal(UserId, Scalar("SELECT approver FROM rep_cluster WHERE rep_sheet_id = :t AND cluster_id = 3"));

            controller = Controller(Ajax());
            var link = new InputReportIndexModel { Act = "LINK_LABEL", ChkRepTopID = TopId.ToString(), ChkLinkLabelID = TopId.ToString(), LinkLabelStatus = "add", PageSize = 10 };
            Assert.IsType<PartialViewResult>(controller.IndexList(link));
            AssertNoError(controller);
            Assert.Equal("1", Scalar("SELECT count(*) FROM rep_label WHERE rep_top_id = :t AND mst_label_id = :t"));

            controller = Controller(Ajax());
            var delete = new InputReportIndexModel { Act = "DELETE_REPORT", ChkRepTopID = TopId.ToString(), PageSize = 10 };
            Assert.IsType<PartialViewResult>(controller.IndexList(delete));
            AssertNoError(controller);
            Assert.Equal("1", Scalar("SELECT deleted FROM rep_top WHERE rep_top_id = :t"));
        }

        [Fact]
        public void DetailsShowTheReportAndItsTop()
        {
            var controller = Controller();
            var details = Assert.IsType<ViewResult>(controller.Details(TopId));
            AssertNoError(controller);
            var model = Assert.IsType<InputReportEditModel>(details.Model);
            Assert.Equal("日常点検 990161", model.rep_top.rep_top_name);
            Assert.Equal(new[] { "表紙" }, model.rep_sheets.Select(r => r.rep_sheet_name).ToArray());

            controller = Controller(Ajax());
            var top = Assert.IsType<PartialViewResult>(controller.DetailsTop(TopId));
            AssertNoError(controller);
            Assert.Equal(TopId, Assert.IsType<InputReportEditTopModel>(top.Model).rep_top.rep_top_id);
        }

        [Fact]
        public void AClusterIsApprovedFromTheTopDetails()
        {
            GrantManager();
            var session = ApprovalSession();
            var controller = Controller(Ajax(), session);
            var model = new InputReportEditTopModel { rep_top = new rep_top { rep_top_id = TopId }, approveEditStatus = "4", approveRepSheetId = TopId, approveClusterId = 3, approveComment = "ok", approveIdentificationState = "token" };
            var result = Assert.IsType<RedirectToRouteResult>(controller.DetailsTop(model));
            AssertNoError(controller);
            Assert.Equal("DetailsTop", result.RouteValues["action"]);
            Assert.Equal("4", Scalar("SELECT input_value FROM rep_cluster WHERE rep_sheet_id = :t AND cluster_id = 3"));
        }

        [Fact]
        public void EditedTopIsPostedAndReadBack()
        {
            GrantManager();
            var controller = Controller(Ajax());
            var edit = Assert.IsType<PartialViewResult>(controller.EditTop(TopId));
            AssertNoError(controller);
            var model = Assert.IsType<InputReportEditTopModel>(edit.Model);
            Assert.Equal("1", Scalar("SELECT count(*) FROM rep_lock WHERE rep_top_id = :t"));

            Assert.Equal("日常点検 990161", model.rep_top.rep_top_name);

            ManagerDb.SignInWithRequest(UserId);
            model.rep_top.top_remarks1 = "点検済み";
            controller = Controller(Ajax());
            controller.EditTop(model);
            AssertNoError(controller);
            Assert.Equal("点検済み", Scalar("SELECT top_remarks1 FROM rep_top WHERE rep_top_id = :t"));
            Assert.Contains("<remarksValue1>点検済み</remarksValue1>", Scalar("SELECT xml_data FROM rep_top WHERE rep_top_id = :t"));

        }

        [Fact]
        public void CopyIsRefusedAtTheReportLicence()
        {
            // 帳票数のライセンスが無い(11050): 複写せず、詳細画面へ戻して LicenseReportError を出す
            GrantManager();
            ManagerDb.SignInWithRequest(UserId);
            var controller = Controller(new System.Collections.Specialized.NameValueCollection { { "conmasCopyReportMode", "0" }, { "conmasCopyReportId", TopId.ToString() } });
            var back = Assert.IsType<RedirectToRouteResult>(controller.CopyInputReport());
            Assert.Equal("Details", back.RouteValues["action"]);
            Assert.Equal(TopId.ToString(), back.RouteValues["repTopId"].ToString());
            Assert.Equal("ID=" + TopId + " " + Wellarix.BrilaTra.Properties.IRResources.IRResource.LicenseReportError, controller.TempData[MyHelper.PopupAlertType.ConMasReportCopy.ToString()]);
            Assert.Equal("1", Scalar("SELECT count(*) FROM rep_top WHERE rep_top_org = :t"));
            Assert.Contains("License can't be read", ControllerHost.LoggedErrors());
        }

        [Fact]
        public void CopyTopMakesANewRevisionAndTheNameIsRead()
        {
            // 複写は帳票の更新管理の権限で(一覧の複写 CopyInputReport と同じ)
            GrantManager();
            ManagerDb.SignInWithRequest(UserId);
            var controller = Controller();
            var details = Assert.IsType<RedirectToRouteResult>(controller.CopyTop(TopId));
            AssertNoError(controller);
            int copy = (int)details.RouteValues["repTopId"];
            try
            {
                Assert.NotEqual(TopId, copy);
                Assert.Equal("2", Scalar("SELECT count(*) FROM rep_top WHERE rep_top_org = :t"));
                // 複写の名前は帳票 XML の repTopName
                Assert.Equal("日常点検", Assert.IsType<ContentResult>(Controller().GetRepTopName(copy)).Content);
            }
            finally
            {
                Exec("DELETE FROM rep_cluster WHERE rep_sheet_id IN (SELECT rep_sheet_id FROM rep_sheet WHERE rep_top_id IN (SELECT rep_top_id FROM rep_top WHERE rep_top_org = :t AND rep_top_id <> :t))");
                foreach (string table in new[] { "rep_sheet", "rep_role", "rep_label", "rep_current" })
                    Exec("DELETE FROM " + table + " WHERE rep_top_id IN (SELECT rep_top_id FROM rep_top WHERE rep_top_org = :t AND rep_top_id <> :t)");
                Exec("DELETE FROM rep_top WHERE rep_top_org = :t AND rep_top_id <> :t");
            }
        }

        [Fact]
        public void ReportIsDownloadedAsCsv()
        {
            ManagerDb.SignInWithRequest(UserId);
            var session = new ControllerHost.Session();
            Common.setLocaleSession(session, cm);
            var controller = Controller(null, session);
            var result = controller.DownLoadAction("csv", TopId.ToString());
            Assert.True(result is FileContentResult, (result as ViewResult)?.ViewName + ControllerHost.LoggedErrors());
            var file = (FileContentResult)result;
            Assert.Equal("text/csv", file.ContentType);
            string csv = System.Text.Encoding.UTF8.GetString(file.FileContents);
            Assert.Contains("山田", csv);
            Assert.Contains("21", csv);
        }

        [Fact]
        public void InnerExcelIsUploadedInPlaceOfTheDefinitionBook()
        {
            GrantManager();
            Exec("UPDATE def_top SET def_file = convert_to('PK-old', 'UTF8'), def_file_type = 'xlsx' WHERE def_top_id = :t");
            var book = new ControllerHost.PostedFile("def.xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", System.Text.Encoding.UTF8.GetBytes("PK-new"));
            var controller = ControllerHost.Attach(new InputReportController(), null, null, new Dictionary<string, System.Web.HttpPostedFileBase> { { "patchedExcel", book } });
            var back = Assert.IsType<RedirectToRouteResult>(controller.UploadInnerExcel(new InputReportEditTopModel { rep_top = new rep_top { rep_top_id = TopId } }));
            Assert.Equal(Common.ErrorCode.Success.ToString(), back.RouteValues["errorCode"]);
            Assert.Equal("PK-new", Scalar("SELECT convert_from(def_file, 'UTF8') FROM def_top WHERE def_top_id = :t"));
            Assert.Equal("PK-old", Scalar("SELECT convert_from(def_file_backup, 'UTF8') FROM def_top WHERE def_top_id = :t"));
        }

        [Fact]
        public void LibraryLinkIsEditedAndSaved()
        {
            GrantManager();
            var session = new ControllerHost.Session();
            var controller = Controller(null, session);
            var model = Assert.IsType<DefReportEditReferenceModel>(Assert.IsType<ViewResult>(controller.EditLibrary(TopId, 0, "EDIT")).Model);
            AssertNoError(controller);
            Assert.Equal(10, model.rep_references.Count);
            model.rep_references[0].reference_name = "手順書";
            model.rep_references[0].reference_type = "URL";
            model.rep_references[0].reference_value = "http://127.0.0.1/manual";
            model.rep_references[0].diplay_number_text = "1";
            model.Act = "COMMIT";
            controller = Controller(null, session);
            var back = Assert.IsType<RedirectToRouteResult>(controller.EditLibrary(model));
            AssertNoError(controller);
            Assert.Equal("Details", back.RouteValues["action"]);
            Assert.Equal("手順書 http://127.0.0.1/manual", Scalar("SELECT reference_name || ' ' || reference_value FROM rep_reference WHERE rep_sheet_id = :t"));
        }

        [Fact]
        public void LibraryLinkSavesNoBlankRows()
        {
            // 10 行のうち 1 行だけ入力して保存する: 空行は登録しない
            GrantManager();
            var session = new ControllerHost.Session();
            var model = Assert.IsType<DefReportEditReferenceModel>(Assert.IsType<ViewResult>(Controller(null, session).EditLibrary(TopId, 0, "EDIT")).Model);
            model.rep_references[0].reference_name = "手順書";
            model.rep_references[0].reference_value = "http://127.0.0.1/manual";
            model.Act = "COMMIT";
            var controller = Controller(null, session);
            Assert.IsType<RedirectToRouteResult>(controller.EditLibrary(model));
            AssertNoError(controller);
            Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT count(*) FROM rep_reference WHERE rep_sheet_id = :t")));
        }

        [Fact]
        public void DeleteRevivalAndUnlock()
        {
            GrantManager();
            Exec("UPDATE rep_role SET role_rep_delete = 1 WHERE rep_top_id = :t");
            var model = new InputReportEditTopModel { rep_top = new rep_top { rep_top_id = TopId } };
            Assert.IsType<RedirectToRouteResult>(Controller().Delete(model));
            Assert.Equal("1", Scalar("SELECT deleted FROM rep_top WHERE rep_top_id = :t"));
            model.actMode = "REVIVAL";
            Assert.IsType<RedirectToRouteResult>(Controller().Delete(model));
            Assert.Equal("0", Scalar("SELECT deleted FROM rep_top WHERE rep_top_id = :t"));

            Exec("INSERT INTO rep_lock (rep_top_id, user_id) VALUES (:t, 'someone')");
            var controller = Controller();
            Assert.IsType<RedirectToRouteResult>(controller.UnLock(model));
            AssertNoError(controller);
            Assert.Equal("0", Scalar("SELECT count(*) FROM rep_lock WHERE rep_top_id = :t"));
        }

        [Fact]
        public void InnerExcelDownloadGivesTheDefinitionBookAndKeepsABackup()
        {
            GrantManager();
            Exec("UPDATE def_top SET def_file = convert_to('PK-book', 'UTF8'), def_file_type = 'xlsx' WHERE def_top_id = :t");
            var controller = Controller();
            var got = controller.DownLoadInnerExcel(TopId);
            Assert.True(got is FileContentResult, (got as ViewResult)?.ViewName + ControllerHost.LoggedErrors());
            var file = (FileContentResult)got;
            Assert.True(controller.ModelState.IsValid, ControllerHost.LoggedErrors());
            Assert.Equal("PK-book", System.Text.Encoding.UTF8.GetString(file.FileContents));
            Assert.Equal("def990161.xlsx", file.FileDownloadName);
            Assert.Equal("PK-book", Scalar("SELECT convert_from(def_file_backup, 'UTF8') FROM def_top WHERE def_top_id = :t"));
        }

        [Fact]
        public void AUserWithoutTheReportManagerRoleIsRefused()
        {
            // 参照の管理ロールだけ: 一括削除は断る
            var controller = Controller(Ajax());
            var refused = Assert.IsType<PartialViewResult>(controller.IndexList(new InputReportIndexModel { Act = "DELETE_REPORT", ChkRepTopID = TopId.ToString() }));
            Assert.Equal("RoleError", refused.ViewName);
            Assert.Equal("0", Scalar("SELECT deleted FROM rep_top WHERE rep_top_id = :t"));

            // 帳票の管理ロールがなければ一覧には入れずスケジュールへ
            Exec("UPDATE mst_group SET role_rep_read_manager = 0 WHERE group_id = :t");
            var redirect = Assert.IsType<RedirectToRouteResult>(Controller().Index(null, new InputReportIndexModel()));
            Assert.Equal("Schedule", redirect.RouteValues["controller"]);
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
