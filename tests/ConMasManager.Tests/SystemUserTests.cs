using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;
using ConMasManager.Controllers;
using ConMasManager.Models;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Auth;
using Wellarix.Standard.Db;
using Xunit;

namespace ConMasManager.Tests
{
    /// <summary>
    /// システム設定画面のユーザー・グループ・端末(SystemController)を CI のデータベースで(ライセンス確認の後ろから)動かす。
    /// </summary>
    public class SystemUserTests : IDisposable
    {
        private const int GroupId = 990191, NoRoleGroupId = 990192;
        private const string Admin = "sysuadmin", NoRole = "sysunorole", Target = "sysutarget";
        private readonly ConnectionManager cm = new ConnectionManager(ManagerDb.ConnectionString);

        // 押印画像(PNG)
        private static readonly byte[] Png = Stamp();

        private static byte[] Stamp()
        {
            using (var bitmap = new System.Drawing.Bitmap(48, 48))
            using (var stream = new MemoryStream())
            {
                for (int i = 0; i < 48; i++) bitmap.SetPixel(i, (i * 7) % 48, System.Drawing.Color.Red);
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                return stream.ToArray();
            }
        }

        public SystemUserTests()
        {
            ManagerDb.SignIn(Admin);
            cm.GetConnection().Open();
            Cleanup();
            Exec("INSERT INTO mst_user (user_id, password, user_name) VALUES (:a, 'pw', '管理者'), (:n, 'pw', '権限なし')");
            Exec("INSERT INTO mst_group (group_id, group_name, group_id_path, group_name_path, role_mst_read, role_mst_update, role_mst_create, role_mst_delete) " +
                 "VALUES (:g, 'sysu管理', :gp, 'sysu管理', 1, 1, 1, 1)");
            Exec("INSERT INTO mst_group (group_id, group_name, group_id_path, group_name_path, role_rep_read_manager) VALUES (:ng, 'sysu参照', :ngp, 'sysu参照', 1)");
            Exec("INSERT INTO mst_group_affiation (group_id, user_id) VALUES (:g, :a), (:ng, :n)");
        }

        public void Dispose()
        {
            Cleanup();
            cm.Dispose();
            ManagerDb.SignOut();
        }

        private void Cleanup()
        {
            const string groups = "(SELECT group_id FROM mst_group WHERE group_name LIKE 'sysu%')";
            Exec("DELETE FROM user_account_operation_log WHERE user_id LIKE 'sysu%'");
            Exec("DELETE FROM history_user_password WHERE user_id LIKE 'sysu%'");
            Exec("DELETE FROM mst_group_affiation WHERE user_id LIKE 'sysu%' OR group_id IN " + groups);
            Exec("DELETE FROM def_role WHERE group_id IN " + groups);
            Exec("DELETE FROM mst_group WHERE group_name LIKE 'sysu%'");
            Exec("DELETE FROM mst_user WHERE user_id LIKE 'sysu%'");
            Exec("DELETE FROM mst_terminal WHERE physical_id LIKE 'SYSU-%'");
        }

        private object Exec(string sql, params object[] values)
        {
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                cmd.CommandText = sql;
                var named = new Dictionary<string, object> { { "g", GroupId }, { "gp", GroupId.ToString() }, { "ng", NoRoleGroupId }, { "ngp", NoRoleGroupId.ToString() }, { "a", Admin }, { "n", NoRole }, { "t", Target } };
                foreach (string name in Regex.Matches(sql, ":(\\w+)").Cast<Match>().Select(m => m.Groups[1].Value).Distinct())
                {
                    if (named.ContainsKey(name)) cmd.Parameters.Add(DbFactory.CreateParameter(name, named[name]));
                }
                for (int i = 0; i < values.Length; i++) cmd.Parameters.Add(DbFactory.CreateParameter("p" + i, values[i]));
                return cmd.ExecuteScalar();
            }
        }

        private static string Errors(Controller controller)
        {
            return string.Join(";", controller.ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage + e.Exception)) + ControllerHost.LoggedErrors();
        }

        /// <summary>画面のコントローラ(Ajax の要求、files はアップロードするファイル)</summary>
        private static SystemController Controller(ControllerHost.Session session = null, params HttpPostedFileBase[] files)
        {
            var form = new NameValueCollection { { "X-Requested-With", "XMLHttpRequest" } };
            return ControllerHost.Attach(new SystemController(), form, session, ControllerHost.Uploads(files));
        }

        private mst_user SavedUser()
        {
            using (var sr = new SystemRepositoryScope())
            {
                return sr.Repository.SelectUser(Target).FirstOrDefault();
            }
        }

        [Fact]
        public void UserIsRefusedWithoutLicenceThenEditedAndFound()
        {
            var user = new mst_user { user_id = Target, password = "Pass1234!", user_name = "テスト", use_start_time = DateTime.Today, use_end_time = DateTime.Today.AddYears(1) };
            var create = new SystemUserCreateModel { ActionCommonType = ModelBase.ActionConMasType.SaveType, mst_user = user, confirm_password = user.password };
            create.userGroups.Add(new UserGroup { group_id = GroupId, chk = true });
            var controller = Controller();
            // ライセンス(License.xml)が読めないので登録されない
            Assert.IsType<ViewResult>(controller.CreateUser(create));
            Assert.Contains("License.xml", Errors(controller));
            Assert.Null(SavedUser());

            // ライセンス確認の後ろ: 画面が確認の後に呼ぶ登録
            create = new SystemUserCreateModel { mst_user = user };
            create.userGroups.Add(new UserGroup { group_id = GroupId, chk = true });
            using (var scope = new SystemRepositoryScope()) scope.Repository.InsertUser(create, Admin);

            // 編集画面は全グループを出し、所属に印を付ける。所属を付け替えて保存する
            var session = new ControllerHost.Session();
            var page = Assert.IsType<SystemUserEditModel>(Assert.IsType<ViewResult>(Controller(session).EditUser(Target)).Model);
            Assert.True(page.userGroupsPage.Single(g => g.group_id == GroupId).chk);
            Assert.False(page.userGroupsPage.Single(g => g.group_id == NoRoleGroupId).chk);
            user.user_name = "変更後";
            var edit = new SystemUserEditModel { ActionCommonType = ModelBase.ActionConMasType.SaveType, mst_user = user };
            edit.userGroupsPage.Add(new UserGroup { group_id = GroupId, chk = false });
            edit.userGroupsPage.Add(new UserGroup { group_id = NoRoleGroupId, chk = true });
            controller = Controller(session);
            var result = controller.EditUser(edit);
            Assert.True(controller.ModelState.IsValid, Errors(controller));
            Assert.Equal("Details", Assert.IsType<RedirectToRouteResult>(result).RouteValues["action"]);

            var index = Assert.IsType<SystemUserIndexModel>(Assert.IsType<ViewResult>(Controller().Index(new SystemUserIndexModel { searchId = Target })).Model);
            Assert.Equal("変更後", index.mst_users.Single().user_name);
            Assert.Equal(Target + ",変更後", Controller().SearchUserDirect(Target).Data);
            var details = Assert.IsType<SystemUserDetailsModel>(Assert.IsType<ViewResult>(Controller().Details(Target)).Model);
            Assert.Equal(new[] { NoRoleGroupId }, details.userGroups.Select(g => g.group_id).ToArray());
        }

        [Fact]
        public void SignIsUploadedShownAndKeptAsTheStamp()
        {
            Exec("INSERT INTO mst_user (user_id, password, user_name) VALUES (:t, 'pw', 'テスト')");
            var session = new ControllerHost.Session();
            var edit = new SystemUserEditModel { ActionCommonType = ModelBase.ActionConMasType.SaveType, mst_user = new mst_user { user_id = Target, user_name = "テスト" } };
            var controller = Controller(session, new ControllerHost.PostedFile("sign.png", "image/png", Png));
            var result = controller.EditUser(edit);
            Assert.True(controller.ModelState.IsValid, Errors(controller));
            Assert.IsType<RedirectToRouteResult>(result);

            Assert.Equal(Png, Assert.IsType<FileContentResult>(Controller(session).GetTemporaryUserSign()).FileContents);
            Assert.Equal(Png, Assert.IsType<FileContentResult>(Controller().GetStamp(Target)).FileContents);
        }

        [Fact]
        public void AccountOperationLogListsAndDownloadsTheUsersEntries()
        {
            Exec("INSERT INTO mst_user (user_id, password, user_name) VALUES (:t, 'pw', 'テスト')");
            // 登録画面がライセンス確認の後に書く記録
            using (var log = new UserAccountOperationLog())
            {
                log.CreateUserManager(new UserInfo { UserId = Target, UserName = "テスト" }, null, Admin);
            }
            var model = new UserAccountOperationLogModel { ActionCommonType = ModelBase.ActionConMasType.SearchType, whereData = new UserAccountOperationLogData { user_id = Target } };
            var controller = Controller();
            var shown = Assert.IsType<UserAccountOperationLogModel>(Assert.IsType<ViewResult>(controller.UserAccountOperationLog(model)).Model);
            Assert.True(controller.ModelState.IsValid, Errors(controller));
            var entry = Assert.Single(shown.OperationLogList);
            Assert.Equal(Admin, entry.update_user_id);

            model.ActionCommonType = ModelBase.ActionConMasType.CsvType;
            var csv = Assert.IsType<FilePathResult>(Controller().UserAccountOperationLog(model));
            Assert.Contains(Target, File.ReadAllText(csv.FileName));
        }

        private int SaveGroup(SystemGroupEditModel model, bool create)
        {
            model.ActionCommonType = ModelBase.ActionConMasType.SaveType;
            var controller = Controller();
            var result = create ? controller.CreateGroup(model) : controller.EditGroup(model);
            Assert.True(controller.ModelState.IsValid, Errors(controller));
            var details = Assert.IsType<RedirectToRouteResult>(result);
            Assert.Equal("DetailsGroup", details.RouteValues["action"]);
            return Convert.ToInt32(details.RouteValues["id"]);
        }

        [Fact]
        public void GroupWithRolesIsCreatedUnderItsParentEditedListedAndDeleted()
        {
            var parent = new SystemGroupEditModel();
            parent.mst_group.group_name = "sysu親";
            parent.mst_group.upper_group_id = Common.PATH_ROOT;
            parent.mst_group.role_rep_read = true;
            parent.GroupUserList = new PaginatedList<GroupUser>(new[] { new GroupUser { user_id = NoRole, chk = true } }.AsQueryable(), 0, 10);
            int parentId = SaveGroup(parent, true);
            var child = new SystemGroupEditModel();
            child.mst_group.group_name = "sysu子";
            child.mst_group.upper_group_id = parentId;
            int childId = SaveGroup(child, true);

            using (var scope = new SystemRepositoryScope()) child.mst_group = scope.Repository.SelectGroup(childId, false).Single();
            child.mst_group.group_name = "sysu子2";
            child.mst_group.role_mst_user_read = true;
            Assert.Equal(childId, SaveGroup(child, false));

            using (var scope = new SystemRepositoryScope())
            {
                var saved = scope.Repository.SelectGroup(childId, false).Single();
                Assert.Equal("sysu親" + Common.PATH_SEPARATE + "sysu子2", saved.group_name_path);
                Assert.True(saved.role_mst_user_read);
                Assert.True(scope.Repository.SelectGroup(parentId, false).Single().role_rep_read);
                Assert.Equal(NoRole, scope.Repository.SelectUsersBelongingToGroup(parentId, false).Single(u => u.chk).user_id);
            }
            var list = new SystemGroupIndexModel();
            list.GroupSearchData.GroupName = "sysu子";
            var listed = Assert.IsType<SystemGroupIndexModel>(Assert.IsType<PartialViewResult>(Controller().GroupList(list)).Model);
            Assert.Equal(new[] { childId }, listed.mst_groups.Select(g => g.group_id).ToArray());

            var delete = new SystemGroupEditModel { act = "delete" };
            delete.mst_group.group_id = childId;
            Assert.Equal("BackIndex", Assert.IsType<PartialViewResult>(Controller().DetailsGroup(delete)).ViewName);
            using (var scope = new SystemRepositoryScope()) Assert.Empty(scope.Repository.SelectGroup(childId, false));
        }

        [Fact]
        public void DefaultAndFreeDrawRolesAreSaved()
        {
            const string settings = "FROM mst_common WHERE com_key = 'SYSTEM_ROLE_SETTING' OR (com_key = 'LIBRARY' AND com_name = 'FD_DEFAULT_ROLE')";
            Exec("CREATE TEMP TABLE sysu_common AS SELECT * " + settings);
            try
            {
                var roles = new SystemGroupIndexModel { SystemDefRoleMode = "1", SystemRepRoleMode = "2", IsAutoGroupSetting = true, SystemRoleModeAutoType = "1", DefaultRepCreateRoleMode1 = "3" };
                Assert.Equal("GroupList", Assert.IsType<RedirectToRouteResult>(Controller().EditDefaultRole(roles)).RouteValues["action"]);
                Assert.Equal("GroupList", Assert.IsType<RedirectToRouteResult>(Controller().EditFdRole(new SystemGroupIndexModel { DefaultFdRoleMode = "4" })).RouteValues["action"]);
                Assert.Equal("", ControllerHost.LoggedErrors());

                var shown = Assert.IsType<SystemGroupIndexModel>(Assert.IsType<PartialViewResult>(Controller().EditDefaultRole()).Model);
                Assert.Equal(new[] { "1", "2", "3", "1" }, new[] { shown.SystemDefRoleModeList.SelectedValue, shown.SystemRepRoleModeList.SelectedValue, shown.DefaultRepCreateRoleMode, shown.SystemRoleModeAutoType }.Select(v => v?.ToString()).ToArray());
                Assert.True(shown.IsAutoGroupSetting);
                var fd = Assert.IsType<SystemGroupIndexModel>(Assert.IsType<PartialViewResult>(Controller().EditFdRole()).Model);
                Assert.Equal("4", fd.DefaultFdRoleModeList.SelectedValue?.ToString());
            }
            finally
            {
                Exec("DELETE " + settings);
                Exec("INSERT INTO mst_common SELECT * FROM sysu_common");
                Exec("DROP TABLE sysu_common");
            }
        }

        [Fact]
        public void TerminalIsCreatedEditedAndCountedOnlyOnceApproved()
        {
            var create = new SystemTermEditModel { term_type = "iPad", mst_terminal = new mst_terminal { physical_id = "SYSU-1", term_name = "点検用", applicant = Admin, applicant_name = "管理者" } };
            var controller = Controller();
            var result = controller.CreateTerm(create);
            Assert.True(controller.ModelState.IsValid, Errors(controller));
            int termId = Convert.ToInt32(Assert.IsType<RedirectToRouteResult>(result).RouteValues["id"]);

            var edit = new SystemTermEditModel { mst_terminal = new mst_terminal { term_id = termId, term_name = "点検用2", UseEdgeOCR = true } };
            controller = Controller();
            result = controller.EditTerm(edit);
            Assert.True(controller.ModelState.IsValid, Errors(controller));
            Assert.Equal("DetailsTerm", Assert.IsType<RedirectToRouteResult>(result).RouteValues["action"]);

            // 承認はライセンス数(License.xml)を見るので、ここでは承認されない
            var approve = new SystemTermIndexModel { ConMasAction = "ApproveAction", TermCheckIdList = termId.ToString() };
            Assert.IsType<PartialViewResult>(Controller().TermList(approve));
            Assert.Contains("License.xml", ControllerHost.LoggedErrors());

            using (var scope = new SystemRepositoryScope())
            {
                var sr = scope.Repository;
                var saved = sr.SelectTerm(termId).Single();
                Assert.Equal(new object[] { "iPad", "SYSU-1", "点検用2", true, "" }, new object[] { saved.term_type, saved.physical_id, saved.term_name, saved.UseEdgeOCR, saved.approver ?? "" });
                int before = sr.SelectTermCount("iPad");
                // ライセンス確認の後ろ: 一覧が確認の後に呼ぶ承認
                sr.ApproveTerm(new List<mst_terminal> { new mst_terminal { term_id = termId } }, Admin);
                Assert.Equal(before + 1, sr.SelectTermCount("iPad"));
                Assert.Equal(new[] { termId }, sr.SelectTermList(new SystemTermIndexModel { SearchPhysicalId = "SYSU-", approver = "1" }, "ja-JP").Select(t => t.term_id).ToArray());

                var delete = new SystemTermEditModel { act = "delete", mst_terminal = new mst_terminal { term_id = termId } };
                Assert.Equal("BackIndex", Assert.IsType<PartialViewResult>(Controller().DetailsTerm(delete)).ViewName);
                Assert.Empty(sr.SelectTerm(termId));
                Assert.Equal(before, sr.SelectTermCount("iPad"));
            }
        }

        [Fact]
        public void EdgeOCRCredentialIsImportedForTheChosenTerminalsBehindTheLicence()
        {
            // 画面とエクスポートは EdgeOCR のライセンス(License.xml)を読むところで止まる
            Assert.Throws<FileNotFoundException>(() => Controller().EdgeOCRCredentialSetting(null));
            Assert.Throws<FileNotFoundException>(() => Controller().ExportEdgeOCRCertificateFile());
            Assert.Throws<FileNotFoundException>(() => Controller().ConfirmEdgeOCRCredentialSetting(new SystemEdgeOCRCredentialModel()));

            long termId = -1;
            Exec("CREATE TEMP TABLE sysu_linkage AS SELECT * FROM mst_external_linkage WHERE linkage_key = 'edgeocr'");
            Exec("CREATE TEMP TABLE sysu_edgeocr AS SELECT term_id FROM mst_terminal WHERE use_edgeocr = 1");
            try
            {
                using (var scope = new SystemRepositoryScope())
                {
                    var sr = scope.Repository;
                    sr.InsertTerm(new SystemTermEditModel { term_type = "iPad", mst_terminal = new mst_terminal { physical_id = "SYSU-OCR", term_name = "OCR" } }, Admin, ref termId);
                    // ライセンス確認の後ろ: 取り込んだファイルの証明書と端末を保存する
                    var import = new EdgeOCRCredentialImportFileModel { EdgeOCRTokenId = "token-1", EdgeOCRCertificate = "CERT",
                        Terminals = new List<EdgeOCRCredentialTerminalModel> { new EdgeOCRCredentialTerminalModel(termId.ToString(), "SYSU-OCR") } };
                    sr.UpdateEdgeOCRInfoAndEdgeOCRUseTerminals(import, scope.Connection);

                    var info = sr.GetEdgeOCRInfo();
                    Assert.Equal(new[] { "token-1", "CERT" }, new[] { info.TokenId, info.Certificate });
                    Assert.Equal(new[] { (int)termId }, sr.GetTerminalIdsUseEdgeOCR().ToArray());
                    // エクスポートに書く端末(端末ID・物理ID)
                    var exported = sr.GetTerminals(sr.GetTerminalIdsUseEdgeOCR()).Single();
                    Assert.Equal(new object[] { (int)termId, "SYSU-OCR", true }, new object[] { exported.term_id, exported.physical_id, exported.UseEdgeOCR });
                }
            }
            finally
            {
                Exec("DELETE FROM mst_external_linkage WHERE linkage_key = 'edgeocr'");
                Exec("INSERT INTO mst_external_linkage SELECT * FROM sysu_linkage");
                Exec("UPDATE mst_terminal SET use_edgeocr = 1 WHERE term_id IN (SELECT term_id FROM sysu_edgeocr)");
                Exec("DROP TABLE sysu_linkage, sysu_edgeocr");
            }
        }

        [Fact]
        public void SavesReturnToTheMenuTheyName()
        {
            // アップロード登録は act で、ライセンス適用・Webhook 保存は Manage / mode で戻り先のメニューを渡す
            var index = Assert.IsType<SystemUserIndexModel>(Assert.IsType<ViewResult>(Controller().Index(new SystemUserIndexModel { act = "upload" })).Model);
            Assert.Equal(SystemModel.Manage.upload, index.mode);
            var back = Assert.IsType<RedirectToRouteResult>(Controller().Details(null, Manage: SystemModel.Manage.license));
            Assert.Equal(SystemModel.Manage.license, back.RouteValues["mode"]);
        }

        [Fact]
        public void GoogleCredentialSettingShowsTheEnabledServiceAccount()
        {
            Exec("CREATE TEMP TABLE sysu_google AS SELECT * FROM mst_google_credential");
            try
            {
                Exec("UPDATE mst_google_credential SET enabled = 0");
                MstGoogleCredentialManager.UpsertAndToggleEnable(cm, new MstGoogleCredential { CredentialType = GoogleCredentialType.ServiceAccount, Credential = "{\"client_email\":\"sysu@example.com\"}", Enabled = true,
                    SysRegistTerm = "test", SysRegistUser = Admin, SysRegistTime = DateTime.Now, SysUpdateTerm = "test", SysUpdateUser = Admin, SysUpdateTime = DateTime.Now });
                var controller = Controller();
                var model = Assert.IsType<SystemGoogleCredentialModel>(Assert.IsType<ViewResult>(controller.GoogleCredentialSetting()).Model);
                Assert.True(controller.ModelState.IsValid, Errors(controller));
                Assert.Equal("sysu@example.com", model.EmailAddress);
            }
            finally
            {
                Exec("DELETE FROM mst_google_credential");
                Exec("INSERT INTO mst_google_credential SELECT * FROM sysu_google");
                Exec("DROP TABLE sysu_google");
            }
        }

        [Fact]
        public void MissingCredentialTextIsReportedAsNotJson()
        {
            var errors = new SystemGoogleCredentialModel().Validate(null);
            Assert.Equal(Wellarix.BrilaTra.Properties.IRResources.IRResource.ErrorFormatJson, Assert.Single(errors)["message"]);
        }

        [Fact]
        public void UserWhoseGroupLacksTheRoleIsRefused()
        {
            ManagerDb.SignIn(NoRole);
            var user = new mst_user { user_id = Target, password = "Pass1234!", user_name = "テスト" };
            Assert.Equal("RoleError", Assert.IsType<ViewResult>(Controller().CreateUser(new SystemUserCreateModel { ActionCommonType = ModelBase.ActionConMasType.SaveType, mst_user = user })).ViewName);
            Assert.Equal("RoleError", Assert.IsType<ViewResult>(Controller().EditUser(new SystemUserEditModel { ActionCommonType = ModelBase.ActionConMasType.SaveType, mst_user = user })).ViewName);
            Assert.Equal("RoleError", Assert.IsType<ViewResult>(Controller().EditUser(Admin)).ViewName);
            Assert.Equal("RoleError", Assert.IsType<ViewResult>(Controller().Details(Admin)).ViewName);
            Assert.Equal("RoleError", Assert.IsType<ViewResult>(Controller().GoogleCredentialSetting()).ViewName);
            Assert.Null(SavedUser());
        }

        /// <summary>ライセンス確認の後ろに置かれたテスト用の接続とリポジトリ</summary>
        private sealed class SystemRepositoryScope : IDisposable
        {
            public readonly ConnectionManager Connection = new ConnectionManager(ManagerDb.ConnectionString);
            public readonly SystemRepository Repository;
            public SystemRepositoryScope() { Connection.GetConnection().Open(); Repository = new SystemRepository(Connection); }
            public void Dispose() { Connection.Dispose(); }
        }
    }
}
