using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Utility;
using Wellarix.BrilaTra.Model;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Biz;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// 端末のカスタムメニュー。メニュー(custom_menu、custom_id 0 が基本メニュー)、そのボタン(custom_menu_setting)、
    /// メニューを使えるグループ(custom_menu_role、行が無いメニューは全グループ)。
    /// 端末へはメニューの XML とロゴ・ボタンのイメージを customMenu.zip にまとめて渡します。
    /// </summary>
    public partial class CustomMenuBiz : BaseBiz
    {
        /// <summary>
        /// 読取デバイスの種類
        /// </summary>
        public enum DeviceType
        {
            EVO_F,
            ACR,
        }

        protected const string XML_FILE_NAME = "customMenu.xml";
        protected const string ZIP_FILE_NAME = "customMenu.zip";

        public DeviceType Device { get; set; }

        public CustomMenuBiz()
        {
        }

        public CustomMenuBiz(ConnectionManager cm, DeviceType deviceType)
        {
            Initialize(cm);
            Device = deviceType;
        }

        /// <summary>
        /// 基本メニュー(custom_id 0)とそのボタンを customMenu.zip にまとめ、そのパスを返します。基本メニューが無いときはエラー XML。
        /// </summary>
        public object GetCustomMenuSettings(ConMasHttpContext context)
        {
            return MakeMenuZip("m.custom_id = 0", context.UserInfo.UserId);
        }

        /// <summary>
        /// condition(custom_menu m の条件)に合うメニューとそのボタンを zip にまとめ、パスを返します。1件も無いときはエラー XML。
        /// </summary>
        protected object MakeMenuZip(string condition, string userId)
        {
            XElement xMenus = new XElement("customMenus");
            var menuImages = new List<MenuImageIF>();
            var buttonImages = new List<MenuSettingImageIF>();
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                if (command.Connection.State != ConnectionState.Open) command.Connection.Open();
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                command.Parameters.Add(DbFactory.CreateParameter("is_admin", userId == ConMasUtility.GetConmasAdminUserId() ? 1 : 0));
                command.CommandText = "SELECT m.* FROM custom_menu m WHERE " + condition + " ORDER BY m.display_number, m.custom_id";
                using (DataTable menus = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (menus.Rows.Count == 0)
                        return CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorType.DataNotFound, "custom menu is not found.");
                    command.CommandText = "SELECT s.* FROM custom_menu_setting s INNER JOIN custom_menu m ON m.custom_id = s.custom_id WHERE " + condition +
                                          " ORDER BY s.custom_id, s.display_number, s.custom_menu_id";
                    using (DataTable buttons = CommandUtility.GetDataSet(command).Tables[0])
                        foreach (DataRow menu in menus.Rows)
                        {
                            int customId = Convert.ToInt32(menu["custom_id"]);
                            XElement xMenu = ToElement("customMenu", menu);
                            menuImages.Add(new MenuImageIF { custom_id = customId, customize_type = ToInt(menu["customize_type"]), image_file = menu["image_file"] as byte[] });
                            XElement xButtons = new XElement("customMenuSettings");
                            foreach (DataRow button in buttons.Select("custom_id = " + customId))
                            {
                                xButtons.Add(ToElement("customMenuSetting", button));
                                buttonImages.Add(new MenuSettingImageIF
                                {
                                    custom_id = customId,
                                    custom_menu_id = Convert.ToInt32(button["custom_menu_id"]),
                                    customize_type = ToInt(button["customize_type"]),
                                    display_number = ToInt(button["display_number"]),
                                    image_file = button["image_file"] as byte[],
                                });
                            }
                            xMenu.Add(xButtons);
                            xMenus.Add(xMenu);
                        }
                }
            }

            XElement xConMas = CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0000_NO_ERROR);
            xConMas.Add(xMenus);
            string zipFolder = Path.Combine(ConfigurationManager.AppSettings["ClientSettings"], "temp", "customMenu_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(zipFolder);
            ZipUtility.MakeZipFile(menuImages, buttonImages, xConMas, zipFolder, XML_FILE_NAME, ZIP_FILE_NAME);
            return Path.Combine(zipFolder, ZIP_FILE_NAME);
        }

        /// <summary>
        /// 行の各列を camelCase の要素にします。イメージは有無(1/0)だけを imageFile に入れます(中身は zip の customMenu_{custom_id}[_{custom_menu_id}])。
        /// </summary>
        private static XElement ToElement(string name, DataRow row)
        {
            XElement element = new XElement(name);
            foreach (DataColumn column in row.Table.Columns)
            {
                if (column.ColumnName.StartsWith("sys_")) continue;
                object value = column.ColumnName == "image_file" ? (row[column] == DBNull.Value ? 0 : 1) : row[column];
                element.Add(new XElement(CaseStyleConverter.ToCamelFromSnake(column.ColumnName), value == DBNull.Value ? string.Empty : value));
            }
            return element;
        }

        private static int? ToInt(object value)
        {
            return value == DBNull.Value ? (int?)null : Convert.ToInt32(value);
        }
    }
}
