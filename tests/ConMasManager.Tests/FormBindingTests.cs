using System;
using System.Collections.Specialized;
using System.Linq;
using System.Web.Mvc;
using System.Web.Routing;
using ConMasManager.Controllers;
using ConMasManager.Models;
using Wellarix.Standard.Db;
using Xunit;

namespace ConMasManager.Tests
{
    /// <summary>
    /// 管理サイトの画面に、ビューが送る項目名のフォームを送る(サイトと同じく MVC のモデルバインダーと検証を通す: ControllerHost.Submit)。
    /// CI のデータベースで、ライセンス確認の後ろから。
    /// </summary>
    public class FormBindingTests : IDisposable
    {
        private const int GroupId = 990261, DefTopId = 990261;
        private const string Admin = "fbadmin", Target = "fbtarget";
        private readonly ConnectionManager cm = new ConnectionManager(ManagerDb.ConnectionString);
        private readonly string savedMail;

        public FormBindingTests()
        {
            ManagerDb.SignIn(Admin);
            cm.GetConnection().Open();
            Cleanup();
            Exec("INSERT INTO mst_user (user_id, password, user_name, use_start_time, use_end_time) VALUES (:u, 'pw', '管理者', '2000-01-01', '2100-01-01'), ('fbtarget', 'pw', '対象', '2000-01-01', '2100-01-01')");
            Exec("INSERT INTO mst_group (group_id, group_name, group_id_path, group_name_path, role_mst_read, role_mst_update, role_mst_create, role_mst_delete, role_label_read_manager, role_label_create_manager, " +
                 "role_label_update_manager, role_schedule_read, role_schedule_create, role_schedule_update, role_def_read_manager) VALUES (:t, 'fb管理', :tp, 'fb管理', 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1)");
            Exec("INSERT INTO mst_group_affiation (group_id, user_id) VALUES (:t, :u), (:t, 'fbtarget')");
            savedMail = Convert.ToString(Scalar("SELECT xml_data FROM mst_mail WHERE mail_file_name = 'Mail.xml'"));
        }

        public void Dispose()
        {
            Exec("UPDATE mst_mail SET xml_data = '" + savedMail.Replace("'", "''") + "' WHERE mail_file_name = 'Mail.xml'");
            Cleanup();
            cm.Dispose();
            ManagerDb.SignOut();
        }

        private void Cleanup()
        {
            const string groups = "(SELECT group_id FROM mst_group WHERE group_name LIKE 'fb%')";
            Exec("DELETE FROM user_account_operation_log WHERE user_id LIKE 'fb%'");
            Exec("DELETE FROM mst_group_affiation WHERE user_id LIKE 'fb%' OR group_id IN " + groups);
            Exec("DELETE FROM def_role WHERE group_id IN " + groups);
            Exec("DELETE FROM mst_group WHERE group_name LIKE 'fb%'");
            Exec("DELETE FROM mst_user WHERE user_id LIKE 'fb%'");
            Exec("DELETE FROM def_label_role WHERE mst_label_id IN (SELECT mst_label_id FROM mst_label_def WHERE label_name LIKE 'fb%')");
            Exec("DELETE FROM mst_label_def WHERE label_name LIKE 'fb%'");
            foreach (string table in new[] { "def_sheet", "def_current", "def_top" }) Exec("DELETE FROM " + table + " WHERE def_top_id = :t");
        }

        private void Exec(string sql) => ManagerDb.Exec(cm, sql, GroupId, Admin);

        private object Scalar(string sql)
        {
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                cmd.CommandText = sql;
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>画面のフォーム(項目名, 値, …)を Ajax の要求として送る</summary>
        private static T Screen<T>(T controller, ControllerHost.Session session, params string[] fields) where T : Controller
        {
            var form = new NameValueCollection { { "X-Requested-With", "XMLHttpRequest" } };
            for (int i = 0; i < fields.Length; i += 2) form.Add(fields[i], fields[i + 1]);
            return ControllerHost.Attach(controller, form, session, ControllerHost.Uploads());
        }

        private static void Valid(Controller controller)
        {
            Assert.True(controller.ModelState.IsValid, string.Join(";", controller.ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage + e.Exception)) + ControllerHost.LoggedErrors());
        }

        [Fact]
        public void UserAndGroupFormsSaveWithTheirRows()
        {
            // ユーザー編集(EditUser.cshtml): 所属グループの行(_UserGroups.cshtml)も送る
            var session = new ControllerHost.Session();
            var page = (SystemUserEditModel)((ViewResult)ControllerHost.Submit(Screen(new SystemController(), session, "id", Target), "EditUser", false)).Model;
            var row = page.userGroupsPage.Select((g, i) => new { g, i }).Single(r => r.g.group_id == GroupId);
            string p = "userGroupsPage[" + row.i + "].";
            var user = Screen(new SystemController(), session, "mst_user.user_id", Target, "new_password", "", "confirm_password", "", "NewIdentificationCode", "",
                "mst_user.user_name", "対象2", "mst_user.e_mail", "", "mst_user.use_start_time", "2000/01/01 00:00", "mst_user.use_end_time", "2100/01/01 00:00",
                "mst_user.IsAmiVoiceEnable", "false", "mst_user.FreeDrawEnable", "false", "mst_user.IrchatEnable", "false", "mst_user.MeIdUpn", "", "IsClearImage", "false",
                p + "chk", "true", p + "group_id", GroupId.ToString(), p + "group_name", row.g.group_name, p + "group_admin", "false", "ActionCommonType", "SaveType");
            var saved = ControllerHost.Submit(user, "EditUser");
            Valid(user);
            Assert.Equal("Details", Assert.IsType<RedirectToRouteResult>(saved).RouteValues["action"]);
            Assert.Equal("対象2", Scalar("SELECT user_name FROM mst_user WHERE user_id = 'fbtarget'"));

            // グループの作成と編集(_GroupFields.cshtml): 所属ユーザーの行も送る
            Func<string, string, string[]> group = (id, name) => new[] { "mst_group.group_id", id, "mst_group.group_name", name, "mst_group.upper_group_id", Common.PATH_ROOT.ToString(),
                "mst_group.group_remarks", "", "mst_group.role_rep_read", "true", "GroupUserList[0].chk", "true", "GroupUserList[0].user_id", Target, "GroupUserList[0].user_name", "対象2",
                "ActionCommonType", "SaveType" };
            var create = Screen(new SystemController(), new ControllerHost.Session(), group("0", "fb作成"));
            var created = ControllerHost.Submit(create, "CreateGroup");
            Valid(create);
            int groupId = Convert.ToInt32(Assert.IsType<RedirectToRouteResult>(created).RouteValues["id"]);
            var edit = Screen(new SystemController(), new ControllerHost.Session(), group(groupId.ToString(), "fb編集"));
            Assert.Equal("DetailsGroup", Assert.IsType<RedirectToRouteResult>(ControllerHost.Submit(edit, "EditGroup")).RouteValues["action"]);
            Assert.Equal("fb編集", Scalar("SELECT group_name FROM mst_group WHERE group_id = " + groupId + " AND upper_group_id IS NULL"));
        }

        [Fact]
        public void GroupListIsSearchedAndPagedByItsForm()
        {
            Exec("INSERT INTO mst_group (group_name, group_name_path) VALUES ('fb一覧1', 'fb一覧1'), ('fb一覧2', 'fb一覧2')");
            var list = Screen(new SystemController(), new ControllerHost.Session(), "GroupSearchData.GroupId", "", "GroupSearchData.GroupName", "fb一覧", "PageData.PageSize", "1", "PageData.PageIndex", "1");
            // 一覧の後でライセンス(License.xml)を読むところで誤りになるが、一覧はできている
            var shown = (SystemGroupIndexModel)Assert.IsType<PartialViewResult>(ControllerHost.Submit(list, "GroupList")).Model;
            Assert.Equal(new[] { "fb一覧2" }, shown.mst_groups.Select(g => g.group_name).ToArray());
            Assert.True(shown.mst_groups.HasPreviousPage);
        }

        [Fact]
        public void TopLevelLabelIsCreatedAndEdited()
        {
            // 作成(Create.cshtml + _EditFields.cshtml): 上位ラベルは最上位(一覧の先頭の選択肢)
            ManagerDb.GiveSession();
            var session = new ControllerHost.Session();
            var opened = Screen(new LabelController(), session, "mode", "Def");
            var open = (LabelEditModel)((PartialViewResult)ControllerHost.Submit(opened, "Create", false)).Model;
            Valid(opened);
            string root = open.upperLabelList.First().Value;
            Func<string, string, string[]> label = (id, name) => new[] { "mst_label.upper_label_id", root, "mode", "Def", "mst_label.mst_label_id", id, "LabelPageIndexBackup", "0",
                "mst_label.label_name", name, "mst_label.label_icon_id", "1", "mst_label.diplay_number", "1", "mst_label.label_remarks", "", "mst_label.IsRepCopy", "true",
                "IsRoleNone", "true", "GroupSearchData.GroupName", "", "PageData.PageSize", "20", "PageData.PageIndex", "0", "mst_label.GroupRolePages[0].group_id", GroupId.ToString(),
                "mst_label.GroupRolePages[0].group_name", "fb管理", "mst_label.GroupRolePages[0].IsReferRole", "false", "ActionCommonType", "SaveType" };
            var create = Screen(new LabelController(), session, label(open.mst_label.mst_label_id.ToString(), "fbラベル"));
            var created = (LabelEditModel)Assert.IsType<PartialViewResult>(ControllerHost.Submit(create, "Create")).Model;
            Valid(create);
            Assert.Equal("success", created.result);
            int id = Convert.ToInt32(Scalar("SELECT mst_label_id FROM mst_label_def WHERE label_name = 'fbラベル' AND upper_label_id IS NULL"));

            // 編集(Edit.cshtml): 最上位のまま名前を変える
            var edit = Screen(new LabelController(), session, label(id.ToString(), "fbラベル2"));
            ControllerHost.Submit(edit, "Edit");
            Valid(edit);
            Assert.Equal("fbラベル2", Scalar("SELECT label_name FROM mst_label_def WHERE mst_label_id = " + id + " AND upper_label_id IS NULL"));
        }

        [Fact]
        public void CalendarIsShownAgainFromTheHolidayListsBackLink()
        {
            // HolidayView.cshtml の「戻る」リンクが送る値
            var back = Screen(new ScheduleController(), new ControllerHost.Session(), "year", "2091", "month", "4", "userId", Admin, "groupId", GroupId.ToString(), "display", "0", "link", "false");
            var model = (ScheduleCalendarModel)Assert.IsType<ViewResult>(ControllerHost.Submit(back, "CalendarView", false)).Model;
            Valid(back);
            Assert.Equal(Admin, model.SchUserId);
        }

        [Fact]
        public void ScheduleRegistrationWithItsDatesInOrderIsValid()
        {
            // RegistTask.cshtml: 予約日から終息日までの予定(取消で閉じる)
            var regist = Screen(new CommonController(), new ControllerHost.Session(), "SchData.schedule_id", "-1", "SchData.start_date", "2091/04/10", "SchData.end_date", "2091/04/11",
                "SchData.task_id", "1", "SchData.task_name", "fb予定", "SchAction", "Cancel");
            Assert.IsType<RedirectToRouteResult>(ControllerHost.Submit(regist, "RegistTask"));
            Valid(regist);
        }

        [Fact]
        public void DefinitionTopTabShowsTheRevisions()
        {
            Exec("INSERT INTO def_top (def_top_id, def_top_org, rev_no, def_top_name, public_status, def_sheet_count, deleted, sys_regist_user, sys_regist_time, sys_update_user, sys_update_time, update_definition_app, designer_display_version) " +
                 "VALUES (:t, :t, 1, 'fb定義', 1, 1, 0, :u, now(), :u, now(), 'ConMasDesigner', '8.2')");
            Exec("INSERT INTO def_current (def_top_id, def_top_org) VALUES (:t, :t)");
            Exec("INSERT INTO def_role (def_top_id, group_id, role_def_read, role_def_update) VALUES (:t, :t, 1, 1)");
            Exec("INSERT INTO def_sheet (def_sheet_id, def_top_id, def_sheet_no, def_sheet_name, sys_regist_time, sys_update_time) VALUES (:t, :t, 1, 'sheet', now(), now())");
            // Details.cshtml のタブ(DetailsTop のリンク)
            var top = Screen(new DefReportController(), new ControllerHost.Session(), "defTopId", DefTopId.ToString(), "pageIndex", "0");
            var model = (DefReportEditTopModel)Assert.IsType<PartialViewResult>(ControllerHost.Submit(top, "DetailsTop", false)).Model;
            Valid(top);
            Assert.Equal("ConMas Designer 8.2", model.DefTops.Single().UpdateDefinitionApp);
        }

        [Fact]
        public void MailSenderKeepsOrReplacesItsPassword()
        {
            // EditMailBase.cshtml: 保存済みのパスワードは hidden、新しいパスワードは new_pass / confirm_pass
            Func<string, string[]> mail = newPass => new[] { "mailBase.server", "127.0.0.1", "mailBase.port", "2525", "mailBase.ssl", "false", "mailBase.user", "fb",
                "mailBase.pass", "old", "new_pass", newPass, "confirm_pass", newPass, "mailBase.UseOAuth", "false", "mailBase.signature", "" };
            foreach (var pass in new[] { new[] { "", "old" }, new[] { "new", "new" } })
            {
                var save = Screen(new SystemController(), new ControllerHost.Session(), mail(pass[0]));
                Assert.Equal("BackIndex", Assert.IsType<PartialViewResult>(ControllerHost.Submit(save, "EditMailBase")).ViewName);
                Valid(save);
                Assert.Equal("<pass>" + pass[1] + "</pass>", System.Text.RegularExpressions.Regex.Match(Convert.ToString(Scalar("SELECT xml_data FROM mst_mail WHERE mail_file_name = 'Mail.xml'")), "<pass>.*?</pass>").Value);
            }
        }
    }

    public partial class InputReportTests
    {
        [Fact]
        public void ListApprovalPostsTheIdentificationTokenItAskedFor()
        {
            GrantManager();
            var session = ApprovalSession();
            session.Remove("ApproveIdentificationToken");
            session.Remove("ApproveRepTopIds");
            // IndexList.cshtml の承認: まず本人確認の要否と印を取り(GetIdentificationRequired)、その印を添えて一覧に送る
            var ask = Controller(Ajax("repTopIds", TopId.ToString()), session);
            string token = (string)new RouteValueDictionary(Assert.IsType<JsonResult>(ControllerHost.Submit(ask, "GetIdentificationRequired")).Data)["authenticationToken"];
            var approve = Controller(Ajax("ChkRepTopID", TopId.ToString(), "PageIndex", "0", "approveRepTopId", "-1", "approveEditStatus", "4", "approveComment", "ok",
                "approveIdentificationState", token, "Act", "APPROVE"), session);
            Assert.IsType<PartialViewResult>(ControllerHost.Submit(approve, "IndexList"));
            AssertNoError(approve);
            Assert.Equal("4", Scalar("SELECT input_value FROM rep_cluster WHERE rep_sheet_id = :t AND cluster_id = 3"));
        }
    }
}
