using System;
using System.Collections.Specialized;
using System.Linq;
using System.Web.Mvc;
using ConMasManager.Controllers;
using ConMasManager.Models;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.Standard.Db;
using Xunit;

namespace ConMasManager.Tests
{
    /// <summary>カスタムメニュー画面(CustomMenuController): メニューをボタン付きで作り、詳細・ボタン追加・権限を見て、削除する。CI のデータベースで、ライセンス確認の後ろから。</summary>
    public class CustomMenuTests : IDisposable
    {
        const string User = "cmenu-user";
        const int GroupId = 990177;
        const string Title = "cmenu-test";
        readonly ConnectionManager cm = new ConnectionManager(ManagerDb.ConnectionString);
        readonly ControllerHost.Session session = new ControllerHost.Session();

        public CustomMenuTests()
        {
            ManagerDb.SignIn(User);
            cm.GetConnection().Open();
            Cleanup();
            Exec("INSERT INTO mst_user (user_id, password, user_name) VALUES ('" + User + "', 'pw', 'テスト')");
            Exec("INSERT INTO mst_group (group_id, group_name, group_id_path, group_name_path, role_custom_menu_read, role_custom_menu_update) VALUES (" + GroupId + ", 'cmenu', '" + GroupId + "', 'cmenu', 1, 1)");
            Exec("INSERT INTO mst_group_affiation (group_id, user_id) VALUES (" + GroupId + ", '" + User + "')");
            Common.setLocaleSession(session, cm);   // サインインで設定されるロケール
        }

        public void Dispose()
        {
            Cleanup();
            cm.Dispose();
            ManagerDb.SignOut();
        }

        void Cleanup()
        {
            const string menus = "(SELECT custom_id FROM custom_menu WHERE menu_title = '" + Title + "')";
            Exec("DELETE FROM custom_menu_role WHERE custom_id IN " + menus);
            Exec("DELETE FROM custom_menu_setting WHERE custom_id IN " + menus);
            Exec("DELETE FROM custom_menu WHERE custom_id IN " + menus);
            Exec("DELETE FROM mst_group_affiation WHERE user_id = '" + User + "'");
            Exec("DELETE FROM mst_group WHERE group_id = " + GroupId);
            Exec("DELETE FROM mst_user WHERE user_id = '" + User + "'");
        }

        void Exec(string sql)
        {
            using (var cmd = DbFactory.CreateCommand()) { cmd.Connection = cm.GetConnection(); cmd.CommandText = sql; cmd.ExecuteNonQuery(); }
        }

        int? CustomId()
        {
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                cmd.CommandText = "SELECT custom_id FROM custom_menu WHERE menu_title = '" + Title + "'";
                object id = cmd.ExecuteScalar();
                return id == null ? (int?)null : Convert.ToInt32(id);
            }
        }

        CustomMenuController Controller() => ControllerHost.Attach(new CustomMenuController(), new NameValueCollection(), session);

        static void AssertNoError(Controller controller) =>
            Assert.True(controller.ModelState.IsValid, string.Join(";", controller.ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage + e.Exception)) + ControllerHost.LoggedErrors());

        string[] Buttons(int customId)
        {
            var controller = Controller();
            var result = controller.Details(CustomMenuParameter.CustomMenuType.Button, ModelBase.ActionConMasType.ReferType, customId);
            AssertNoError(controller);
            var menu = ((CustomMenuModel)Assert.IsType<ViewResult>(result).Model).CustomMenu.Single();
            Assert.Equal(Title, menu.menu_title);
            return menu.CustomMenuSettings.OrderBy(b => b.display_number).Select(b => b.custom_menu_id + ":" + b.menu_title).ToArray();
        }

        [Fact]
        public void Menu_is_created_with_buttons_shown_extended_and_deleted()
        {
            // Input[POST]: 2 ボタンのメニュー
            var controller = Controller();
            var input = controller.Input(new CustomMenuInputModel { Menu = new custom_menu { menu_title = Title, layout_type = 6, ButtonCount = 2 } });
            AssertNoError(controller);
            Assert.Equal(1, ((CustomMenuInputModel)Assert.IsType<PartialViewResult>(input).Model).ConMasStatus);
            int customId = CustomId().Value;
            Assert.Equal(new[] { "1:button1", "2:button2" }, Buttons(customId));

            // DetailsButtons ButtonAdd
            controller = Controller();
            Assert.IsType<RedirectToRouteResult>(controller.DetailsButtons(new CustomMenuModel { CustomId = customId, SubActionMethod = "ButtonAdd" }));
            AssertNoError(controller);
            Assert.Equal(new[] { "1:button1", "2:button2", "3:button3" }, Buttons(customId));

            // 権限画面: 利用者のグループが並ぶ
            controller = Controller();
            var role = Assert.IsType<PartialViewResult>(controller.Role(customId));
            AssertNoError(controller);
            var roleModel = (CustomMenuRoleModel)role.Model;
            Assert.False(roleModel.IsCurrentRoleNone);
            Assert.Contains(GroupId, roleModel.GroupRolePage.Select(g => g.group_id));

            // DeleteMenu
            controller = Controller();
            Assert.IsType<RedirectToRouteResult>(controller.DeleteMenu(new CustomMenuIndexModel { IndexPostString = customId.ToString() }));
            AssertNoError(controller);
            Assert.Null(CustomId());
        }

        [Fact]
        public void User_without_the_custom_menu_roles_is_refused()
        {
            Exec("UPDATE mst_group SET role_custom_menu_read = 0, role_custom_menu_update = 0 WHERE group_id = " + GroupId);
            var view = Assert.IsType<ViewResult>(Controller().Index());
            Assert.Equal("RoleError", view.ViewName);
            var input = (CustomMenuInputModel)Assert.IsType<PartialViewResult>(Controller().Input(new CustomMenuInputModel { Menu = new custom_menu { menu_title = Title, layout_type = 6, ButtonCount = 2 } })).Model;
            Assert.False(string.IsNullOrEmpty(input.ErrorMessage));
            Assert.Null(CustomId());
        }
    }
}
