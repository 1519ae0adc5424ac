using System;
using System.Data;
using System.Data.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// 管理画面(ConMasManager のカスタムメニュー画面)から使うメニュー・ボタン・権限の読み書き。
    /// コマンドは呼出し元のもの(トランザクションも呼出し元)を使います。
    /// </summary>
    public partial class CustomMenuBiz
    {
        /// <summary>画像以外の列(custom_menu / custom_menu_setting)</summary>
        private const string MENU_COLUMNS = "custom_id, display_number, layout_type, customize_type, logo_type, menu_title, font_size, button_font_size, bold, font_color, remark";
        private const string BUTTON_COLUMNS = "custom_id, custom_menu_id, display_number, logo_type, customize_type, menu_title, font_size, bold, font_color, "
            + "device_menu_title, device_font_size, device_bold, device_font_color, mode, search_rule, def_top_id, decode_logic, device_type, encoding_type, "
            + "uuid, distance, nfc_use_field, system_key1, system_key2, system_key3, system_key4, system_key5, remark";

        /// <summary>
        /// コマンドに SQL を設定し、パラメータを消して接続を開きます。
        /// </summary>
        private static DbCommand Prepare(DbCommand command, string sql)
        {
            command.CommandText = sql;
            command.Parameters.Clear();
            if (command.Connection.State != ConnectionState.Open)
                command.Connection.Open();
            return command;
        }

        private static int ScalarInt(DbCommand command)
        {
            object value = command.ExecuteScalar();
            return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value);
        }

        private static void AddSysParameters(DbCommand command, CustomMenuParameter param)
        {
            command.Parameters.Add(DbFactory.CreateParameter("sys_user", param.UserId));
            command.Parameters.Add(DbFactory.CreateParameter("sys_term", param.Term));
            command.Parameters.Add(DbFactory.CreateParameter("sys_time", param.Now == DateTime.MinValue ? DateTime.Now : param.Now));
        }

        /// <summary>
        /// メニュー一覧(表示順)。withImage が false のときは image_file を有無(1/0)で返します。
        /// </summary>
        public DataTable GetMenuData(DbCommand command, bool withImage)
        {
            Prepare(command, "SELECT " + MENU_COLUMNS + ", " + (withImage ? "image_file" : "CASE WHEN image_file IS NULL THEN 0 ELSE 1 END AS image_file")
                + ", image_file_name, sys_regist_user, sys_regist_time, sys_update_user, sys_update_time FROM custom_menu ORDER BY display_number, custom_id");
            return CommandUtility.GetDataSet(command).Tables[0];
        }

        /// <summary>
        /// 全メニューのボタン一覧(メニュー・表示順)。withImage が false のときは image_file を有無(1/0)で返します。
        /// </summary>
        public DataTable GetMenuSettingsData(DbCommand command, bool withImage)
        {
            Prepare(command, "SELECT " + BUTTON_COLUMNS + ", " + (withImage ? "image_file" : "CASE WHEN image_file IS NULL THEN 0 ELSE 1 END AS image_file")
                + ", image_file_name FROM custom_menu_setting ORDER BY custom_id, display_number, custom_menu_id");
            return CommandUtility.GetDataSet(command).Tables[0];
        }

        /// <summary>
        /// メニューの利用グループ(custom_menu_role)の全行。行の無いメニューは全グループが使えます。
        /// 行のあるメニューをユーザーの所属グループ(groupList)で使えるかは呼出し元が判定します。
        /// </summary>
        public DataTable GetDataTabelRole(DbCommand command, string groupList)
        {
            Prepare(command, "SELECT custom_id, group_id FROM custom_menu_role ORDER BY custom_id, group_id");
            return CommandUtility.GetDataSet(command).Tables[0];
        }

        /// <summary>
        /// メニュー(customMenuId が null のとき)またはボタンの画像。fileName に登録時のファイル名、
        /// imageType にメニューはロゴ区分、ボタンはカスタマイズ区分を返します。画像が無いときは null。
        /// </summary>
        public byte[] GetCustomMenuImage(ref string fileName, ref int imageType, int? customId, int? customMenuId = null)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                if (customMenuId.HasValue)
                {
                    Prepare(command, "SELECT image_file, image_file_name, customize_type AS image_type FROM custom_menu_setting WHERE custom_id = :custom_id AND custom_menu_id = :custom_menu_id");
                    command.Parameters.Add(DbFactory.CreateParameter("custom_menu_id", customMenuId.Value));
                }
                else
                {
                    Prepare(command, "SELECT image_file, image_file_name, logo_type AS image_type FROM custom_menu WHERE custom_id = :custom_id");
                }
                command.Parameters.Add(DbFactory.CreateParameter("custom_id", customId ?? 0));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (dt.Rows.Count == 0) return null;
                    fileName = dt.Rows[0]["image_file_name"] as string ?? string.Empty;
                    imageType = dt.Rows[0]["image_type"] == DBNull.Value ? 0 : Convert.ToInt32(dt.Rows[0]["image_type"]);
                    return dt.Rows[0]["image_file"] as byte[];
                }
            }
        }

        /// <summary>
        /// レイアウト(ボタン数 6/12/20)ごとのボタンの既定フォントサイズ(mst_common CUSTOM_MENU/BUTTON_FONT_SIZE_{layoutType})
        /// </summary>
        public int GetDefaultButtonSize(DbCommand command, int layoutType)
        {
            if (command.Connection.State != ConnectionState.Open) command.Connection.Open();
            int size;
            return int.TryParse(ConMasUtility.GetMstCommonValue(command, "CUSTOM_MENU", "BUTTON_FONT_SIZE_" + layoutType), out size) ? size : 16;
        }

        /// <summary>基本メニュー以外のメニュー数</summary>
        public int GetMenuCount(DbCommand command)
        {
            Prepare(command, "SELECT COUNT(1) FROM custom_menu WHERE custom_id > 0");
            return ScalarInt(command);
        }

        /// <summary>新しいメニューID(最大ID+1、minId 以上)</summary>
        public int GetNewCustomId(DbCommand command, int minId)
        {
            Prepare(command, "SELECT COALESCE(MAX(custom_id), 0) + 1 FROM custom_menu");
            return Math.Max(ScalarInt(command), minId);
        }

        /// <summary>新しいメニューの表示順(最大+1)</summary>
        public int GetMenuDisplayNumber(DbCommand command)
        {
            Prepare(command, "SELECT COALESCE(MAX(display_number), 0) + 1 FROM custom_menu");
            return ScalarInt(command);
        }

        /// <summary>メニューのボタン数</summary>
        public int GetButtonCount(DbCommand command, int customId)
        {
            Prepare(command, "SELECT COUNT(1) FROM custom_menu_setting WHERE custom_id = :custom_id");
            command.Parameters.Add(DbFactory.CreateParameter("custom_id", customId));
            return ScalarInt(command);
        }

        /// <summary>新しいボタンID(メニュー内の最大+1)</summary>
        public int GetButtonId(DbCommand command, int customId)
        {
            Prepare(command, "SELECT COALESCE(MAX(custom_menu_id), 0) + 1 FROM custom_menu_setting WHERE custom_id = :custom_id");
            command.Parameters.Add(DbFactory.CreateParameter("custom_id", customId));
            return ScalarInt(command);
        }

        /// <summary>新しいボタンの表示順(メニュー内の最大+1)</summary>
        public int GetButtonDisplayNumber(DbCommand command, int customId)
        {
            Prepare(command, "SELECT COALESCE(MAX(display_number), 0) + 1 FROM custom_menu_setting WHERE custom_id = :custom_id");
            command.Parameters.Add(DbFactory.CreateParameter("custom_id", customId));
            return ScalarInt(command);
        }

        /// <summary>
        /// メニューを登録または更新します(image_file が null のときは画像を変えません)。
        /// </summary>
        public void SaveMenu(CustomMenuData menu, CustomMenuParameter param, DbCommand command)
        {
            Prepare(command, "INSERT INTO custom_menu (" + MENU_COLUMNS + ", image_file, image_file_name, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)"
                + " VALUES (:custom_id, :display_number, :layout_type, :customize_type, :logo_type, :menu_title, :font_size, :button_font_size, :bold, :font_color, :remark,"
                + " :image_file, :image_file_name, :sys_term, :sys_user, :sys_time, :sys_term, :sys_user, :sys_time)"
                + " ON CONFLICT (custom_id) DO UPDATE SET display_number = EXCLUDED.display_number, layout_type = EXCLUDED.layout_type,"
                + " customize_type = EXCLUDED.customize_type, logo_type = EXCLUDED.logo_type, menu_title = EXCLUDED.menu_title, font_size = EXCLUDED.font_size,"
                + " button_font_size = EXCLUDED.button_font_size, bold = EXCLUDED.bold, font_color = EXCLUDED.font_color, remark = EXCLUDED.remark,"
                + " image_file = COALESCE(EXCLUDED.image_file, custom_menu.image_file),"
                + " image_file_name = CASE WHEN EXCLUDED.image_file IS NULL THEN custom_menu.image_file_name ELSE EXCLUDED.image_file_name END,"
                + " sys_update_term = EXCLUDED.sys_update_term, sys_update_user = EXCLUDED.sys_update_user, sys_update_time = EXCLUDED.sys_update_time");
            command.Parameters.Add(DbFactory.CreateParameter("custom_id", menu.custom_id));
            command.Parameters.Add(DbFactory.CreateParameter("display_number", menu.display_number));
            command.Parameters.Add(DbFactory.CreateParameter("layout_type", menu.layout_type));
            command.Parameters.Add(DbFactory.CreateParameter("customize_type", menu.customize_type));
            command.Parameters.Add(DbFactory.CreateParameter("logo_type", menu.logo_type));
            command.Parameters.Add(DbFactory.CreateParameter("menu_title", menu.menu_title));
            command.Parameters.Add(DbFactory.CreateParameter("font_size", menu.font_size));
            command.Parameters.Add(DbFactory.CreateParameter("button_font_size", menu.button_font_size));
            command.Parameters.Add(DbFactory.CreateParameter("bold", menu.bold));
            command.Parameters.Add(DbFactory.CreateParameter("font_color", menu.font_color));
            command.Parameters.Add(DbFactory.CreateParameter("remark", menu.remark));
            AddImageParameters(command, menu.image_file, menu.image_file_name);
            AddSysParameters(command, param);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// ボタンを登録または更新します(image_file が null のときは画像を変えません)。
        /// </summary>
        public void SaveMenu(CustomMenuSettingData button, CustomMenuParameter param, DbCommand command)
        {
            Prepare(command, "INSERT INTO custom_menu_setting (" + BUTTON_COLUMNS + ", image_file, image_file_name, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)"
                + " VALUES (:custom_id, :custom_menu_id, :display_number, :logo_type, :customize_type, :menu_title, :font_size, :bold, :font_color,"
                + " :device_menu_title, :device_font_size, :device_bold, :device_font_color, :mode, :search_rule, :def_top_id, :decode_logic, :device_type, :encoding_type,"
                + " :uuid, :distance, :nfc_use_field, :system_key1, :system_key2, :system_key3, :system_key4, :system_key5, :remark,"
                + " :image_file, :image_file_name, :sys_term, :sys_user, :sys_time, :sys_term, :sys_user, :sys_time)"
                + " ON CONFLICT (custom_id, custom_menu_id) DO UPDATE SET display_number = EXCLUDED.display_number, logo_type = EXCLUDED.logo_type,"
                + " customize_type = EXCLUDED.customize_type, menu_title = EXCLUDED.menu_title, font_size = EXCLUDED.font_size, bold = EXCLUDED.bold,"
                + " font_color = EXCLUDED.font_color, device_menu_title = EXCLUDED.device_menu_title, device_font_size = EXCLUDED.device_font_size,"
                + " device_bold = EXCLUDED.device_bold, device_font_color = EXCLUDED.device_font_color, mode = EXCLUDED.mode, search_rule = EXCLUDED.search_rule,"
                + " def_top_id = EXCLUDED.def_top_id, decode_logic = EXCLUDED.decode_logic, device_type = EXCLUDED.device_type, encoding_type = EXCLUDED.encoding_type,"
                + " uuid = EXCLUDED.uuid, distance = EXCLUDED.distance, nfc_use_field = EXCLUDED.nfc_use_field, system_key1 = EXCLUDED.system_key1,"
                + " system_key2 = EXCLUDED.system_key2, system_key3 = EXCLUDED.system_key3, system_key4 = EXCLUDED.system_key4, system_key5 = EXCLUDED.system_key5,"
                + " remark = EXCLUDED.remark, image_file = COALESCE(EXCLUDED.image_file, custom_menu_setting.image_file),"
                + " image_file_name = CASE WHEN EXCLUDED.image_file IS NULL THEN custom_menu_setting.image_file_name ELSE EXCLUDED.image_file_name END,"
                + " sys_update_term = EXCLUDED.sys_update_term, sys_update_user = EXCLUDED.sys_update_user, sys_update_time = EXCLUDED.sys_update_time");
            command.Parameters.Add(DbFactory.CreateParameter("custom_id", button.custom_id));
            command.Parameters.Add(DbFactory.CreateParameter("custom_menu_id", button.custom_menu_id));
            command.Parameters.Add(DbFactory.CreateParameter("display_number", button.display_number));
            command.Parameters.Add(DbFactory.CreateParameter("logo_type", button.logo_type));
            command.Parameters.Add(DbFactory.CreateParameter("customize_type", button.customize_type));
            command.Parameters.Add(DbFactory.CreateParameter("menu_title", button.menu_title));
            command.Parameters.Add(DbFactory.CreateParameter("font_size", button.font_size));
            command.Parameters.Add(DbFactory.CreateParameter("bold", button.bold));
            command.Parameters.Add(DbFactory.CreateParameter("font_color", button.font_color));
            command.Parameters.Add(DbFactory.CreateParameter("device_menu_title", button.device_menu_title));
            command.Parameters.Add(DbFactory.CreateParameter("device_font_size", button.device_font_size));
            command.Parameters.Add(DbFactory.CreateParameter("device_bold", button.device_bold));
            command.Parameters.Add(DbFactory.CreateParameter("device_font_color", button.device_font_color));
            command.Parameters.Add(DbFactory.CreateParameter("mode", button.mode));
            command.Parameters.Add(DbFactory.CreateParameter("search_rule", button.search_rule));
            command.Parameters.Add(DbFactory.CreateParameter("def_top_id", button.def_top_id));
            command.Parameters.Add(DbFactory.CreateParameter("decode_logic", button.decode_logic));
            command.Parameters.Add(DbFactory.CreateParameter("device_type", button.device_type));
            command.Parameters.Add(DbFactory.CreateParameter("encoding_type", button.encoding_type));
            command.Parameters.Add(DbFactory.CreateParameter("uuid", button.uuid));
            command.Parameters.Add(DbFactory.CreateParameter("distance", button.distance));
            command.Parameters.Add(DbFactory.CreateParameter("nfc_use_field", button.nfc_use_field));
            command.Parameters.Add(DbFactory.CreateParameter("system_key1", button.system_key1));
            command.Parameters.Add(DbFactory.CreateParameter("system_key2", button.system_key2));
            command.Parameters.Add(DbFactory.CreateParameter("system_key3", button.system_key3));
            command.Parameters.Add(DbFactory.CreateParameter("system_key4", button.system_key4));
            command.Parameters.Add(DbFactory.CreateParameter("system_key5", button.system_key5));
            command.Parameters.Add(DbFactory.CreateParameter("remark", button.remark));
            AddImageParameters(command, button.image_file, button.image_file_name);
            AddSysParameters(command, param);
            command.ExecuteNonQuery();
        }

        private static void AddImageParameters(DbCommand command, byte[] image, string imageName)
        {
            DbParameter imageParameter = DbFactory.CreateParameter("image_file", image);
            imageParameter.DbType = DbType.Binary;
            command.Parameters.Add(imageParameter);
            command.Parameters.Add(DbFactory.CreateParameter("image_file_name", imageName));
        }

        /// <summary>メニューの表示順を更新します。</summary>
        public void SaveMenuDisplayNuber(DbCommand command, CustomMenuParameter param, int customId, int displayNumber)
        {
            Prepare(command, "UPDATE custom_menu SET display_number = :display_number, sys_update_term = :sys_term, sys_update_user = :sys_user, sys_update_time = :sys_time WHERE custom_id = :custom_id");
            command.Parameters.Add(DbFactory.CreateParameter("display_number", displayNumber));
            command.Parameters.Add(DbFactory.CreateParameter("custom_id", customId));
            AddSysParameters(command, param);
            command.ExecuteNonQuery();
        }

        /// <summary>ボタンの表示順を更新します。</summary>
        public void SaveButtonDisplayNumber(DbCommand command, CustomMenuParameter param, int customId, int customMenuId, int displayNumber)
        {
            Prepare(command, "UPDATE custom_menu_setting SET display_number = :display_number, sys_update_term = :sys_term, sys_update_user = :sys_user, sys_update_time = :sys_time"
                + " WHERE custom_id = :custom_id AND custom_menu_id = :custom_menu_id");
            command.Parameters.Add(DbFactory.CreateParameter("display_number", displayNumber));
            command.Parameters.Add(DbFactory.CreateParameter("custom_id", customId));
            command.Parameters.Add(DbFactory.CreateParameter("custom_menu_id", customMenuId));
            AddSysParameters(command, param);
            command.ExecuteNonQuery();
        }

        /// <summary>メニューの更新者・日時を更新します(権限の変更時)。</summary>
        public void UpdateMenu(DbCommand command, CustomMenuParameter param, int customId)
        {
            Prepare(command, "UPDATE custom_menu SET sys_update_term = :sys_term, sys_update_user = :sys_user, sys_update_time = :sys_time WHERE custom_id = :custom_id");
            command.Parameters.Add(DbFactory.CreateParameter("custom_id", customId));
            AddSysParameters(command, param);
            command.ExecuteNonQuery();
        }

        /// <summary>コピー元メニューの利用グループをコピー先にも登録します。</summary>
        public void CopyMenuRole(DbCommand command, CustomMenuParameter param, int srcCustomId, int destCustomId)
        {
            Prepare(command, "INSERT INTO custom_menu_role (custom_id, group_id, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)"
                + " SELECT :dest_custom_id, group_id, :sys_term, :sys_user, :sys_time, :sys_term, :sys_user, :sys_time FROM custom_menu_role WHERE custom_id = :src_custom_id");
            command.Parameters.Add(DbFactory.CreateParameter("dest_custom_id", destCustomId));
            command.Parameters.Add(DbFactory.CreateParameter("src_custom_id", srcCustomId));
            AddSysParameters(command, param);
            command.ExecuteNonQuery();
        }

        /// <summary>メニューのボタンをすべて削除します。</summary>
        public void DeleteAllButton(DbCommand command, CustomMenuParameter param, int customId)
        {
            Prepare(command, "DELETE FROM custom_menu_setting WHERE custom_id = :custom_id");
            command.Parameters.Add(DbFactory.CreateParameter("custom_id", customId));
            command.ExecuteNonQuery();
        }

        /// <summary>ボタンを1件削除します。</summary>
        public void DeleteButton(DbCommand command, CustomMenuParameter param, int customId, int customMenuId)
        {
            Prepare(command, "DELETE FROM custom_menu_setting WHERE custom_id = :custom_id AND custom_menu_id = :custom_menu_id");
            command.Parameters.Add(DbFactory.CreateParameter("custom_id", customId));
            command.Parameters.Add(DbFactory.CreateParameter("custom_menu_id", customMenuId));
            command.ExecuteNonQuery();
        }

        /// <summary>メニューをボタン・利用グループごと削除します。</summary>
        public void DeleteMenu(DbCommand command, int customId, CustomMenuParameter param)
        {
            foreach (string table in new[] { "custom_menu_setting", "custom_menu_role", "custom_menu" })
            {
                Prepare(command, "DELETE FROM " + table + " WHERE custom_id = :custom_id");
                command.Parameters.Add(DbFactory.CreateParameter("custom_id", customId));
                command.ExecuteNonQuery();
            }
        }

        /// <summary>メニューの表示順を 1 からの連番に詰めます(基本メニューは除く)。</summary>
        public void UpdateMenuDisplayValue(DbCommand command)
        {
            Prepare(command, "UPDATE custom_menu m SET display_number = n.rn FROM (SELECT custom_id, ROW_NUMBER() OVER (ORDER BY display_number, custom_id) AS rn"
                + " FROM custom_menu WHERE custom_id > 0) n WHERE m.custom_id = n.custom_id");
            command.ExecuteNonQuery();
        }

        /// <summary>メニューのボタンの表示順を 1 からの連番に詰めます。</summary>
        public void UpdateButtonDisplayValue(DbCommand command, int customId)
        {
            Prepare(command, "UPDATE custom_menu_setting s SET display_number = n.rn FROM (SELECT custom_menu_id, ROW_NUMBER() OVER (ORDER BY display_number, custom_menu_id) AS rn"
                + " FROM custom_menu_setting WHERE custom_id = :custom_id) n WHERE s.custom_id = :custom_id AND s.custom_menu_id = n.custom_menu_id");
            command.Parameters.Add(DbFactory.CreateParameter("custom_id", customId));
            command.ExecuteNonQuery();
        }
    }
}
