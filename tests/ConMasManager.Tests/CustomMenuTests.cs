using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Web;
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

        custom_menu Menu(int customId)
        {
            var controller = Controller();
            var result = controller.Details(CustomMenuParameter.CustomMenuType.Button, ModelBase.ActionConMasType.ReferType, customId);
            AssertNoError(controller);
            var menu = ((CustomMenuModel)Assert.IsType<ViewResult>(result).Model).CustomMenu.Single();
            Assert.Equal(Title, menu.menu_title);
            return menu;
        }

        string[] Buttons(int customId) =>
            Menu(customId).CustomMenuSettings.OrderBy(b => b.display_number).Select(b => b.custom_menu_id + ":" + b.menu_title).ToArray();

        int CreateMenu()
        {
            var controller = Controller();
            controller.Input(new CustomMenuInputModel { Menu = new custom_menu { menu_title = Title, layout_type = 6, ButtonCount = 2 } });
            AssertNoError(controller);
            return CustomId().Value;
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
        public void Delete_with_no_menu_checked_goes_back_to_the_list()
        {
            int customId = CreateMenu();
            // 一覧の削除ボタン: チェックが無ければ IndexPostString は空で送られる
            var controller = ControllerHost.Attach(new CustomMenuController(), new NameValueCollection { { "IndexPostString", "" } }, session);
            var result = ControllerHost.Submit(controller, "DeleteMenu");
            AssertNoError(controller);
            Assert.Equal("Index", Assert.IsType<RedirectToRouteResult>(result).RouteValues["action"]);
            Assert.Equal(customId, CustomId());
        }

        [Fact]
        public void Button_with_an_image_is_saved_copied_and_deleted_and_the_copy_image_served()
        {
            int customId = CreateMenu();
            byte[] png;
            using (var bitmap = new Bitmap(400, 300))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                png = stream.ToArray();
            }

            // Details[POST] ボタン1 を画像ボタンにする
            var controller = ControllerHost.Attach(new CustomMenuController(), new NameValueCollection(), session, ControllerHost.Uploads(new ControllerHost.PostedFile("photo.png", null, png)));
            var saved = controller.Details(new CustomMenuModel { MenuMode = CustomMenuParameter.CustomMenuType.ButtonDetail, CustomId = customId,
                CustomMenuSetting = new custom_menu_setting { custom_id = customId, custom_menu_id = 1, display_number = 1, menu_title = "photo", customize_type = 1, font_size = 20, device_type = 1, system_key1 = "1" } });
            AssertNoError(controller);
            Assert.IsType<RedirectToRouteResult>(saved);

            // DetailsButtons ButtonCopy: 選んだボタン1 が画像ごと末尾に写る
            controller = Controller();
            Assert.IsType<RedirectToRouteResult>(controller.DetailsButtons(new CustomMenuModel { CustomId = customId, SubActionMethod = "ButtonCopy",
                CustomMenu = new List<custom_menu> { new custom_menu { CustomMenuSettings = new List<custom_menu_setting> { new custom_menu_setting { custom_menu_id = 1, isSelected = true } } } } }));
            AssertNoError(controller);
            Assert.Equal(new[] { "1:photo", "2:button2", "3:photo" }, Buttons(customId));

            controller = Controller();
            var image = Assert.IsType<FileContentResult>(controller.GetMenuImage(customId, 3));
            using (var served = Image.FromStream(new MemoryStream(image.FileContents)))
            {
                Assert.Equal(new Size(200, 150), served.Size);
            }

            // DetailsButtons ButtonDelete: 選んだボタン1・2 を消す
            controller = Controller();
            Assert.IsType<RedirectToRouteResult>(controller.DetailsButtons(new CustomMenuModel { CustomId = customId, SubActionMethod = "ButtonDelete",
                CustomMenu = new List<custom_menu> { new custom_menu { CustomMenuSettings = new List<custom_menu_setting> {
                    new custom_menu_setting { custom_menu_id = 1, isSelected = true }, new custom_menu_setting { custom_menu_id = 2, isSelected = true }, new custom_menu_setting { custom_menu_id = 3 } } } } }));
            AssertNoError(controller);
            Assert.Equal(new[] { "3:photo" }, Buttons(customId));
        }

        [Fact]
        public void Menu_details_and_roles_are_posted_and_read_back()
        {
            int customId = CreateMenu();
            var controller = Controller();
            var saved = controller.Details(new CustomMenuModel { MenuMode = CustomMenuParameter.CustomMenuType.Menu, CustomId = customId,
                CustomMenu = new List<custom_menu> { new custom_menu { custom_id = customId, menu_title = Title, layout_type = 12, font_size = 18, button_font_size = 16, remark = "edited" } } });
            AssertNoError(controller);
            Assert.IsType<RedirectToRouteResult>(saved);
            var menu = Menu(customId);
            Assert.Equal(new object[] { 12, 18, 16, "edited" }, new object[] { menu.layout_type, menu.font_size, menu.button_font_size, menu.remark });

            // 権限: 利用者のグループだけに許す
            controller = Controller();
            Assert.IsType<RedirectToRouteResult>(controller.Role(new CustomMenuRoleModel { MenuId = customId, DetailsMode = CustomMenuRoleModel.DetailModeType.Edit,
                ActionCommonType2 = ModelBase.ActionConMasType.SaveType, GroupRolePage = new PaginatedList<mst_group> { new mst_group { group_id = GroupId, IsReferRole = true } } }));
            AssertNoError(controller);
            controller = Controller();
            var role = (CustomMenuRoleModel)Assert.IsType<PartialViewResult>(controller.Role(customId)).Model;
            Assert.False(role.IsRoleNone);
            Assert.True(role.GroupRolePage.Single(g => g.group_id == GroupId).IsReferRole);
        }

        [Fact]
        public void Index_lists_the_basic_menu_once_beside_the_custom_menus()
        {
            int customId = CreateMenu();
            Exec("INSERT INTO custom_menu (custom_id, menu_title) VALUES (0, '" + Title + "')");   // 基本メニューの行
            var controller = Controller();
            var model = (CustomMenuIndexModel)Assert.IsType<ViewResult>(controller.Index()).Model;
            AssertNoError(controller);
            Assert.Single(model.CustomMenus, m => m.custom_id == 0);
            Assert.Single(model.CustomMenus, m => m.custom_id == customId);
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
