using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Linq;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.Standard.Db;
using Xunit;

namespace ConMasManager.Tests
{
    /// <summary>Custom menus (CustomMenu/Input, Details, DetailsButtons, DeleteMenu): the CustomMenuBiz calls the actions make after the role check.</summary>
    public class CustomMenuTests : IDisposable
    {
        readonly ConnectionManager cm = new ConnectionManager(ManagerDb.ConnectionString);
        readonly DbCommand command = DbFactory.CreateCommand();
        readonly CustomMenuBiz biz;
        readonly CustomMenuParameter param = new CustomMenuParameter { UserId = "custom-menu-test", Now = DateTime.Now, Term = "test" };
        int customId;

        public CustomMenuTests()
        {
            biz = new CustomMenuBiz(cm, CustomMenuBiz.DeviceType.EVO_F);
            command.Connection = cm.GetConnection();
        }

        public void Dispose()
        {
            if (customId > 0) biz.DeleteMenu(command, customId, param);
            command.Dispose();
            cm.Dispose();
        }

        CustomMenuSettingData Button(int id, string title) =>
            new CustomMenuSettingData { custom_id = customId, custom_menu_id = id, display_number = id, menu_title = title, font_size = 16, font_color = "0,0,0", system_key1 = "1", device_type = 1 };

        DataRow[] Buttons() => biz.GetMenuSettingsData(command, false).Select("custom_id = " + customId, "display_number");

        [Fact]
        public void Input_then_button_operations_keep_ids_and_display_order()
        {
            // Input[POST]: a new menu with two default buttons
            customId = biz.GetNewCustomId(command, 1);
            biz.SaveMenu(new CustomMenuData { custom_id = customId, menu_title = "menu", layout_type = 6, font_size = 50, font_color = "0,0,0",
                button_font_size = biz.GetDefaultButtonSize(command, 6), display_number = biz.GetMenuDisplayNumber(command) }, param, command);
            biz.SaveMenu(Button(1, "button1"), param, command);
            biz.SaveMenu(Button(2, "button2"), param, command);

            DataRow menu = biz.GetMenuData(command, false).Select("custom_id = " + customId).Single();
            Assert.Equal(30, Convert.ToInt32(menu["button_font_size"]));
            Assert.Equal("0", menu["image_file"].ToString());
            Assert.Equal(2, biz.GetButtonCount(command, customId));

            // Details[POST] of a button with an image, then again without: the image stays
            biz.SaveMenu(new CustomMenuSettingData { custom_id = customId, custom_menu_id = 2, display_number = 2, menu_title = "two", customize_type = 1,
                image_file = new byte[] { 1, 2, 3 }, image_file_name = "b.png" }, param, command);
            biz.SaveMenu(Button(2, "two again"), param, command);
            string name = null;
            int imageType = -1;
            Assert.Equal(new byte[] { 1, 2, 3 }, biz.GetCustomMenuImage(ref name, ref imageType, customId, 2));
            Assert.Equal("b.png", name);

            // DetailsButtons ButtonAdd, then ButtonDelete of the first: ids go on, display numbers close up
            Assert.Equal(3, biz.GetButtonId(command, customId));
            biz.SaveMenu(Button(biz.GetButtonId(command, customId), "button3"), param, command);
            biz.DeleteButton(command, param, customId, 1);
            biz.UpdateButtonDisplayValue(command, customId);
            Assert.Equal(new[] { "2:1", "3:2" }, Buttons().Select(r => r["custom_menu_id"] + ":" + r["display_number"]).ToArray());

            // DeleteMenu
            biz.DeleteMenu(command, customId, param);
            Assert.Empty(biz.GetMenuData(command, false).Select("custom_id = " + customId));
            Assert.Empty(Buttons());
        }
    }
}
