/*
 * Reads custom menus, the menu-settings rows and per-group menu access rules from the database,
 * and rewrites a menu's access rules. SetCutomMenuData opens one command and uses it to read the
 * user's groups, every menu and the role rows through CustomMenuBiz. It then passes each menu row
 * to SetMenuData, which builds the menu and decides IsRole. The group role screen is paged by
 * GetCustomMasterRolePage, which formats one base query twice: once for a count and once for the
 * page of rows. SaveMenuRole deletes a menu's role rows, inserts the selected groups and updates
 * the menu inside a transaction begun on the shared ConnectionManager, using a command the caller
 * supplies.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.Common;
using System.Data;
using System.Data.Common;
using Wellarix.BrilaTra.Biz.API;
using System.Linq;
using System.Web;

namespace ConMasManager.Models
{
    /// <summary>
    /// Data access for custom menus, menu settings and the per-group access rules stored in
    /// custom_menu_role. A menu with no role rows is open to every group; once any row exists, only
    /// the listed groups may use it.
    /// </summary>
    [Serializable]
    public class CustomMenuRepository
    {
        /// <summary>
        /// Every method takes its connection from this field. SetCutomMenuData and SetMenuSettings
        /// call Open on it themselves. The other readers assign it to a command and hand the
        /// command to CommandUtility without calling Open here.
        /// </summary>
        protected ConnectionManager cm;
        /// <summary>
        /// The connection manager is shared by every query here and is the one SaveMenuRole opens
        /// its transaction on.
        /// </summary>
        public CustomMenuRepository(ConnectionManager cm)
        {
            this.cm = cm;
        }
        /// <summary>
        /// An empty or null value becomes defaultInt before parsing, so a blank column reads as 0.
        /// Any other non-numeric text still throws FormatException.
        /// </summary>
        private int ParseInt(string value,string defaultInt="0")
        {
            // A DBNull column turns into an empty string through ToString, so null columns also
            // reach this branch. For example, ParseInt("") and ParseInt(null) both give 0.
            if (string.IsNullOrEmpty(value))value= defaultInt;
            // Whitespace such as " " is not caught by IsNullOrEmpty and throws FormatException. A
            // number outside the Int32 range throws OverflowException.
            return int.Parse(value);
        }
        /// <summary>
        /// Returns the menus as seen by the signed-in user. When customId is null or 0, a basic
        /// entry with custom_id 0 always comes first, even if no row for it exists. When customId
        /// &gt; 0, the list holds only that menu; a row with that id must exist or First throws.
        /// </summary>
        public List<custom_menu> SetCutomMenuData(int? customId = null, int? cutomMenuId = null)
        {
            // インスタンス作成
            CustomMenuBiz customMenu = new CustomMenuBiz(cm, CustomMenuBiz.DeviceType.ACR);
            CustomMenuParameter cm_param = new CustomMenuParameter();

            // 返却用リスト作成
            List<custom_menu> menus = new List<custom_menu>();

            // SQLコマンド
            using (var cmd = DbFactory.CreateCommand())
            {
                // The group lookup and both CustomMenuBiz reads below all run on this one command,
                // so the connection is opened once before them.
                cmd.Connection = cm.GetConnection();
                cmd.Connection.Open();

                string groupList = string.Empty;
                // The user's group ids are joined as "3,7,12". With no group rows, groupList stays
                // empty and the role lookup is given an empty list.
                using (var dt = ConMasUtility.GetGroupAffiation(cmd, Common.GetUserID(HttpContext.Current.User.Identity.Name)))
                {
                    if (dt.Rows.Count > 0)
                    {
                        // dt is kept open past this point, because it is also handed to
                        // SetMenuData as the user's own group rows.
                        groupList = string.Join(",", dt.Rows.OfType<DataRow>().Select(child => child["group_id"].ToString()).ToList());
                    }

                    // メニュー取得
                    using (DataTable dataTable = customMenu.GetMenuData(cmd, false))
                    // ロール取得
                    using (DataTable dataTableGroup = customMenu.GetDataTabelRole(cmd, groupList))
                    {
                        // 基本モードの場合のみ
                        if (customId is null || customId == 0)
                        {
                            // 存在しない場合は先に空のレコードを作る
                            custom_menu basic = new custom_menu();
                            // custom_id 0 marks the basic menu. The loop further down skips rows
                            // with that id, so the basic entry appears at most once in the list.
                            basic.custom_id = 0;
                            // The basic entry is filled only when a custom_id 0 row exists;
                            // otherwise it keeps the defaults of a new custom_menu.
                            if (dataTable.Rows.Count > 0
                                && dataTable.Rows.OfType<DataRow>().Where(child => child["custom_id"].ToString() == 0.ToString()).Count() > 0)
                            {
                                // If several rows carry custom_id 0, only the first one in table
                                // order is copied.
                                DataRow dr = dataTable.Rows.OfType<DataRow>().Where(child => child["custom_id"].ToString() == 0.ToString()).First();
                                // The basic entry copies fewer fields than SetMenuData does.
                                // display_number, layout_type, remark, the sys_* fields and IsRole
                                // are not set here, so they keep the defaults of a new
                                // custom_menu.
                                basic.logo_type = ParseInt(dr["logo_type"].ToString(), "0");
                                basic.customize_type = ParseInt(dr["customize_type"].ToString(), "0");
                                basic.menu_title = dr["menu_title"].ToString();
                                basic.font_size = ParseInt(dr["font_size"].ToString(), "0");
                                basic.bold = ParseInt(dr["bold"].ToString(), "0");
                                // Only the exact text "1" counts as a logo image. An empty column
                                // or any other value gives false.
                                basic.IsLogoImage = dr["image_file"].ToString() == "1" ? true : false;
                                basic.font_color = dr["font_color"].ToString(); // 文字色
                            }
                            // Because it is added before any other menu, the basic entry is at
                            // index 0 whenever customId is null or 0.
                            menus.Add(basic);
                        }

                        // 個別編集モードの場合とその他
                        if (customId > 0)
                        {
                            // 個別編集モードの場合はデータは１件
                            DataRow dr = dataTable.Rows.OfType<DataRow>().Where(child => child["custom_id"].ToString() == customId.ToString()).First();
                            // dataTableGroup holds the role rows returned for groupList, and dt
                            // holds the user's group rows; SetMenuData needs both to decide
                            // IsRole. Nothing has been added to menus before this point, so a
                            // missing row leaves the caller with only the exception.
                            SetMenuData(dr, dataTableGroup, dt, menus);
                        }
                        else
                        {
                            // データ数分返却
                            foreach (DataRow dr in dataTable.Rows)
                            {
                                // 基本メニューの場合は省く
                                if (dr["custom_id"].ToString() != 0.ToString())
                                {
                                    // This branch runs when customId is null, 0 or negative. With
                                    // a null customId, the lifted comparison customId > 0 is
                                    // false, so control lands here and not in the single-menu
                                    // branch.
                                    SetMenuData(dr, dataTableGroup, dt, menus);
                                }
                            }
                        }


                    }
                }
            }
            // For example, in basic mode with menu rows 0, 4 and 9, the list holds the filled
            // basic entry followed by 4 and 9, in the order GetMenuData returned them.
            return menus;
        }


        /// <summary>
        /// Builds one menu and decides IsRole. The admin user always gets true, and so does a menu
        /// with no role rows. A user with no groups gets false on a restricted menu. Otherwise
        /// IsRole is true only if one of the user's groups is listed for the menu.
        /// </summary>
        private void SetMenuData(DataRow dr, DataTable roleDt, DataTable groupDt, List<custom_menu> menus)
        {
            custom_menu result = new custom_menu();
            // custom_id goes through ParseInt, so a blank id would produce a menu with custom_id
            // 0.
            result.custom_id = ParseInt(dr["custom_id"].ToString(), "0");
            result.logo_type = ParseInt(dr["logo_type"].ToString(), "0");
            result.customize_type = ParseInt(dr["customize_type"].ToString(), "0");
            result.menu_title = dr["menu_title"].ToString();
            result.font_size = ParseInt(dr["font_size"].ToString(), "0");
            result.bold = ParseInt(dr["bold"].ToString(), "0");
            result.IsLogoImage = dr["image_file"].ToString() == "1" ? true : false;
            result.font_color = dr["font_color"].ToString(); // 文字色
            // display_number and layout_type apply the same rule as ParseInt, written inline: an
            // empty or DBNull column gives 0, and other non-numeric text throws FormatException.
            result.display_number = string.IsNullOrEmpty(dr["display_number"].ToString()) ? 0 : int.Parse(dr["display_number"].ToString()); // 表示データ件数
            result.layout_type = string.IsNullOrEmpty(dr["layout_type"].ToString()) ? 0 : int.Parse(dr["layout_type"].ToString());
            result.button_font_size = ParseInt(dr["button_font_size"].ToString(), "0");
            result.remark = dr["remark"].ToString(); // 備考(編集画面が表示し、保存で書き戻す)
            // Null times are skipped so DateTime.Parse never sees an empty string; the property
            // then keeps its default value.
            if (!(dr["sys_regist_time"] == DBNull.Value))result.sys_regist_time = DateTime.Parse(dr["sys_regist_time"].ToString()); // システム登録日時
            result.sys_regist_user = dr["sys_regist_user"].ToString(); // システム登録者
            if (!(dr["sys_update_time"] == DBNull.Value)) result.sys_update_time = DateTime.Parse(dr["sys_update_time"].ToString()); // システム更新日時
            result.sys_update_user = dr["sys_update_user"].ToString(); // システム更新者
            // The menu starts out usable. Only the restricted-menu branch below can set IsRole to
            // false, and it is skipped entirely when roleDt is null or the current user is the
            // admin.
            result.IsRole = true;
            // The admin is compared by the raw identity name here, while
            // IsCurrentCustomMasterRoleNone compares the converted user id.
            if (roleDt != null && HttpContext.Current.User.Identity.Name != ConMasUtility.GetConmasAdminUserId() )
            {
                // Role rows are matched to this menu by comparing the text form of custom_id. Any
                // match means the menu is restricted; with no match, the menu is open and IsRole
                // stays true.
                if (roleDt.Rows.OfType<DataRow>().Where(child => child["custom_id"].ToString() == dr["custom_id"].ToString()).Count() > 0)
                {
                    // メニューロールにデータがあり、グループが存在しない場合にFALSE
                    // 作成時にグループが繰り上がって存在しない場合が発生したのでグループの存在チェックを入れました。

                    if (groupDt != null && groupDt.Rows.Count == 0)
                    {
                        result.IsRole = false;
                    }
                    else
                    {
                        // Starts false and flips to true on the first group match. The loop breaks
                        // there, since one match is enough.
                        result.IsRole = false;
                        // dts keeps only this menu's role rows, so the group check below looks
                        // only at groups allowed for this menu and not for other menus.
                        var dts = roleDt.Rows.OfType<DataRow>().Where(child => child["custom_id"].ToString() == dr["custom_id"].ToString()).ToList();

                        foreach (DataRow groupDr in groupDt.Rows)
                        {
                            // Example: the menu has role rows for groups 5 and 8, and the user
                            // belongs to groups 3 and 8. Group 3 finds no match, group 8 does, so
                            // IsRole becomes true and the loop stops.
                            if(dts.Exists(child=> child["group_id"].ToString() == groupDr["group_id"].ToString()))
                            {
                                result.IsRole = true;
                                break;
                            }
                        }

                    }
                }
            }
            // A menu the user may not use is still added, with IsRole false. The list therefore
            // has one entry per processed menu row, whatever the outcome.
            menus.Add(result);
        }
        /// <summary>
        /// メニュー設定取得
        /// メニュー設定は必ず１件保存されているので絞り込み不要
        /// </summary>
        /// <returns></returns>
        public List<custom_menu_setting> SetMenuSettings()
        {
            // インスタンス作成
            CustomMenuBiz customMenu = new CustomMenuBiz(cm, CustomMenuBiz.DeviceType.ACR);
            CustomMenuParameter cm_param = new CustomMenuParameter();

            // 返却用リスト作成
            List<custom_menu> menus = new List<custom_menu>();
            List<custom_menu_setting> cms = new List<custom_menu_setting>();

            // SQLコマンド
            using (var cmd = DbFactory.CreateCommand())
            {
                // As in SetCutomMenuData, the connection is opened here before GetMenuSettingsData
                // runs on this command.
                cmd.Connection = cm.GetConnection();
                cmd.Connection.Open();

                // メニュー設定取得
                using (DataTable dataTable = customMenu.GetMenuSettingsData(cmd, false))
                {
                    //一件の目のデータしか使いませんので絞り込み不要
                    foreach (DataRow dr in dataTable.Rows)
                    {
                        // A new setting object is built for each row, so the returned list has one
                        // entry per row from GetMenuSettingsData, not just the first.
                        custom_menu_setting cms_result = new custom_menu_setting();
                        // custom_id and custom_menu_id use int.Parse directly instead of ParseInt.
                        // A blank or DBNull value in either column therefore throws
                        // FormatException instead of becoming 0.
                        cms_result.custom_id = new int?(int.Parse(dr["custom_id"].ToString()));
                        cms_result.custom_menu_id = new int?(int.Parse(dr["custom_menu_id"].ToString()));
                        cms_result.customize_type = ParseInt(dr["customize_type"].ToString(), "0");
                        cms_result.menu_title = dr["menu_title"].ToString();
                        cms_result.font_size = ParseInt(dr["font_size"].ToString(), "0");
                        cms_result.bold = ParseInt(dr["bold"].ToString(), "0");
                        cms_result.font_color = dr["font_color"].ToString();
                        cms_result.device_menu_title = dr["device_menu_title"].ToString();
                        cms_result.device_font_size = ParseInt(dr["device_font_size"].ToString(), "0");
                        cms_result.device_bold = ParseInt(dr["device_bold"].ToString(), "0");
                        cms_result.device_font_color = dr["device_font_color"].ToString();
                        cms_result.mode = ParseInt(dr["mode"].ToString(), "0");
                        cms_result.search_rule = ParseInt(dr["search_rule"].ToString(), "0");
                        // def_top_id is stored as int?, but a blank column still becomes 0 rather
                        // than null, because ParseInt substitutes the default first.
                        cms_result.def_top_id = new int?(ParseInt(dr["def_top_id"].ToString(), "0"));
                        cms_result.decode_logic = ParseInt(dr["decode_logic"].ToString(), "0");
                        cms_result.device_type = ParseInt(dr["device_type"].ToString(), "0");
                        cms_result.encoding_type = ParseInt(dr["encoding_type"].ToString(), "0");
                        cms_result.uuid = dr["uuid"].ToString();
                        // distance is a ';'-separated list of codes. For example, "0;2" sets
                        // distance0 and distance2 and clears distance1. Unknown codes are ignored.
                        // A blank value leaves all three flags at their defaults.
                        if (!string.IsNullOrEmpty(dr["distance"].ToString()))
                        {
                            cms_result.distance0 = false;
                            cms_result.distance1 = false;
                            cms_result.distance2 = false;
                            // Split keeps empty parts. For example, "0;;2" yields an empty code
                            // that matches no case, so only distance0 and distance2 end up true.
                            foreach (var distance in dr["distance"].ToString().Split(';'))
                            {
                                switch (distance)
                                {
                                    case "0":
                                        cms_result.distance0 = true;
                                        break;
                                    case "1":
                                        cms_result.distance1 = true;
                                        break;
                                    case "2":
                                        cms_result.distance2 = true;
                                        break;
                                }
                            }
                        }
                        // nfc_use_field and the five system keys are read the same way for every
                        // row, whatever decode_logic and device_type hold.
                        cms_result.nfc_use_field = ParseInt(dr["nfc_use_field"].ToString(), "0");
                        cms_result.system_key1 = dr["system_key1"].ToString();
                        cms_result.system_key2 = dr["system_key2"].ToString();
                        cms_result.system_key3 = dr["system_key3"].ToString();
                        cms_result.system_key4 = dr["system_key4"].ToString();
                        cms_result.system_key5 = dr["system_key5"].ToString();
                        // システムキー区間の場合は区間ごとに分割する
                        if (cms_result.decode_logic == 2 && cms_result.device_type != 0)
                        {
                            // １
                            var key = DevideSystemKey(cms_result.system_key1);
                            // Ranges are split only when decode_logic is 2 and device_type is not
                            // 0. Otherwise every *_from and *_to keeps its default. The keys
                            // passed in come from ToString on the row, so they are never null when
                            // they reach IndexOf.
                            cms_result.system_key1_from = key[0].ToString();
                            cms_result.system_key1_to = key[1].ToString();
                            // ２
                            key = DevideSystemKey(cms_result.system_key2);
                            cms_result.system_key2_from = key[0].ToString();
                            cms_result.system_key2_to = key[1].ToString();
                            // ３
                            key = DevideSystemKey(cms_result.system_key3);
                            cms_result.system_key3_from = key[0].ToString();
                            cms_result.system_key3_to = key[1].ToString();
                            // ４
                            key = DevideSystemKey(cms_result.system_key4);
                            cms_result.system_key4_from = key[0].ToString();
                            cms_result.system_key4_to = key[1].ToString();
                            // ５
                            key = DevideSystemKey(cms_result.system_key5);
                            cms_result.system_key5_from = key[0].ToString();
                            cms_result.system_key5_to = key[1].ToString();
                        }

                        // display_number is also stored as int?, and a blank column becomes 0.
                        cms_result.display_number = new int?(ParseInt(dr["display_number"].ToString(), "0")); // 表示データ件数
                        cms_result.IsLogoImage = dr["image_file"].ToString() == "1" ? true : false;
                        cms.Add(cms_result);
                    }
                }
            }
            // When GetMenuSettingsData returns no rows, the result is an empty list and not an
            // exception.
            return cms;
        }
        /// <summary>
        /// Splits "from,to" into two parts, so "A01,A99" gives "A01" and "A99". Without a comma,
        /// both parts are empty strings. Text after a second comma is dropped: "a,b,c" gives "a"
        /// and "b".
        /// </summary>
        private List<string> DevideSystemKey(string value)
        {
            // Both slots start out empty, so callers can read index 0 and index 1 without a bounds
            // check, whatever the input.
            List<string> result = new List<string>() { string.Empty, string.Empty };
            // Examples: "A01" has no comma, so both parts stay empty and the text is not kept.
            // ",B" gives "" and "B".
            if (value.IndexOf(',') > -1)
            {
                result[0] = value.Split(',')[0];
                result[1] = value.Split(',')[1];

            }
            return result;
        }
        /// <summary>
        /// カスタムメニューマスタロールの画面表示用のデータ取得
        /// </summary>
        /// <param name="menuId">カスタムメニューID</param>
        /// <param name="pageData">ページング情報</param>
        /// <param name="groupSearchData">検索条件</param>
        /// <returns>PaginatedList</returns>
        public PaginatedList<mst_group> GetCustomMasterRolePage(int menuId,LabelList.ReportMode mode, PageIndexModel pageData, GropuSearchModel groupSearchData)
        {
            try
            {
                // リポジトリ作成
                using (var cmd = DbFactory.CreateCommand())
                {
                    // The connection is assigned but not opened in this method. Both queries below
                    // run through CommandUtility.GetDataSet on this command.
                    cmd.Connection = cm.GetConnection();

                    // テーブル名指定
                    string roleTableName = "custom_menu_role";

                    // 検索条件
                    // 条件文字
                    string whereStr = string.Empty;
                    // パラメータ
                    cmd.Parameters.Clear();

                    // グループIDで検索
                    if (groupSearchData.GroupId != null)
                    {
                        // Optional filters are appended as extra AND clauses and fill placeholder
                        // {2} of the base query.
                        whereStr += " AND mst.group_id = :group_id";
                        // Each filter adds its clause and its parameter together. With no filters,
                        // whereStr stays empty and placeholder {2} becomes blank.
                        cmd.Parameters.Add(DbFactory.CreateParameter("group_id", groupSearchData.GroupId));
                    }

                    // グループ名称で検索
                    if (!string.IsNullOrWhiteSpace(groupSearchData.GroupName))
                    {
                        // group_name_path is searched, not group_name. The whole hierarchy path
                        // can therefore match.
                        whereStr += " AND mst.group_name_path ILIKE :group_name";
                        // The name is escaped for LIKE and matched case-insensitively with ILIKE,
                        // so % or _ typed by the user match literally.
                        var groupName = ConMasUtility.EscapeLikeString(groupSearchData.GroupName, false);
                        cmd.Parameters.Add(DbFactory.CreateParameter("group_name", groupName));
                    }
                    // ■ロール取得

                    // データ数取得クエリ作成
                    cmd.CommandText = string.Format(BuildMenuRoleBaseQuery(), 
                                                    roleTableName, 
                                                    " COUNT(1) AS RECORD_COUNT",
                                                    whereStr,
                                                    string.Empty);

                    // IDを追加
                    cmd.Parameters.Add(DbFactory.CreateParameter("custom_id", menuId));

                    // データ数を格納
                    int recordCount = 0;
                    // The parameter collection is not cleared between the count and the data
                    // query. group_id, group_name and custom_id stay in place and serve both. The
                    // count is read from row 0, column 0, which is the RECORD_COUNT column.
                    using (var dt = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        // 取得件数をページングクラスのRecordCountにセット
                        recordCount = int.Parse(dt.Rows[0][0].ToString());
                    }

                    // ページングクラス作成
                    PaginatedList<mst_group> result = new PaginatedList<mst_group>(recordCount, pageData.PageIndex, pageData.PageSize);

                    // データ取得クエリ作成
                    cmd.CommandText = string.Format(BuildMenuRoleBaseQuery(),
                                                    roleTableName,
                                                    BuilMenuRoleFieldQuery(),
                                                    whereStr,
                                                    " ORDER BY mst.group_name_path, mst.group_id OFFSET " + result.FromIndex.ToString() + " LIMIT " + result.ToIndex.ToString());

                    // The paging values are added into the SQL text as integers; only the search
                    // values travel as parameters. Ordering by group_name_path and then group_id
                    // puts rows with equal paths in a fixed order from page to page.
                    var dtResult = CommandUtility.GetDataSet(cmd).Tables[0];
                    // SetMasterRole turns the page rows into mst_group objects, and SetDataSource
                    // attaches them to the PaginatedList that already holds the total count.
                    var resultData = SetMasterRole(dtResult);

                    // データをセット
                    result.SetDataSource(resultData.AsQueryable());

                    // 作成したクラスを返す
                    return result;
                }
            }
            catch (Exception err)
            {
                throw err;
            }
        }
        /// <summary>
        /// メニューロール取得クエリ
        /// </summary>
        /// <returns></returns>
        private string BuildMenuRoleBaseQuery()
        {
            // Placeholders are filled with string.Format: {0} is the role table, {1} the select
            // list, {2} the extra AND filters and {3} the trailing ORDER BY and paging text. A
            // literal brace added to this SQL would have to be doubled.
            System.Text.StringBuilder queryStr = new System.Text.StringBuilder();

            queryStr.Append(" SELECT");
            queryStr.Append(" {1}");
            queryStr.Append(" FROM");
            // The left join keeps every group. role.group_id is non-null only for the groups
            // returned by the subquery.
            queryStr.Append("  mst_group mst LEFT JOIN (");
            queryStr.Append("                               SELECT grp.group_id");
            queryStr.Append("                               FROM mst_group grp");
            queryStr.Append("                               WHERE");
            queryStr.Append("                                  1=1");
            queryStr.Append("                               AND (");
            // When the menu has no role rows at all, NOT EXISTS is true for every group, so every
            // group comes out as allowed. Once any row exists, only groups with their own row for
            // :custom_id pass.
            queryStr.Append("                                      NOT EXISTS");
            queryStr.Append("                                      (");
            // :custom_id is used twice, and both uses refer to the one custom_id parameter that
            // the callers add.
            queryStr.Append("                                       SELECT 1 FROM {0} rl");
            queryStr.Append("                                       WHERE rl.custom_id = :custom_id");
            queryStr.Append("                                      )");
            queryStr.Append("                                   OR EXISTS");
            queryStr.Append("                                      (");
            queryStr.Append("                                       SELECT 1 FROM {0} rl");
            queryStr.Append("                                       WHERE rl.custom_id = :custom_id");
            queryStr.Append("                                       ANd rl.group_id = grp.group_id");
            queryStr.Append("                                      )");
            queryStr.Append("                                   )");
            // Rows with group_id -999 are excluded twice: inside the subquery and again in the
            // outer WHERE.
            queryStr.Append("                               AND grp.group_id <> -999 ");
            queryStr.Append("                              ) role ON mst.group_id = role.group_id");
            queryStr.Append(" WHERE mst.group_id <> -999 ");
            queryStr.Append(" {2} ");
            queryStr.Append(" {3} ");

            return queryStr.ToString();
        }
        /// <summary>
        /// メニューロールフィールド文字列を作成
        /// </summary>
        /// <returns></returns>
        private string BuilMenuRoleFieldQuery()
        {
            //■Select部
            StringBuilder selectStr = new StringBuilder();

            // These column names must match the ones SetMasterRole reads: group_id, group_name,
            // group_id_path, group_name_path and master_role.
            selectStr.Append("  mst.group_id");
            selectStr.Append(" ,mst.group_name");
            selectStr.Append(" ,mst.group_id_path");
            selectStr.Append(" ,mst.group_name_path");
            // master_role is 1 when the group was found by the role subquery, and 0 otherwise.
            selectStr.Append(" ,CASE WHEN role.group_id IS NULL THEN 0 ELSE 1 END AS master_role");
            // The returned text contains no leading SELECT, because the base query supplies it
            // around placeholder {1}.
            return selectStr.ToString();
        }

        /// <summary>
        /// データベースデータからメニューグループロールデータを作成する
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private List<mst_group> SetMasterRole(DataTable dt)
        {
            // The list follows the row order of dt, which the data query sorts by name path and
            // then by id.
            List<mst_group> result = new List<mst_group>();
            foreach (DataRow dr in dt.Rows)
            {
                mst_group data = new mst_group();
                // group_id uses int.Parse, so a null or non-numeric id in a row throws
                // FormatException.
                data.group_id = int.Parse(dr["group_id"].ToString());
                data.group_name = dr["group_name"].ToString();
                data.group_id_path = dr["group_id_path"].ToString(); // IDパス
                data.group_name_path = dr["group_name_path"].ToString(); // 名称パス
                // Any master_role value other than "0" counts as allowed.
                data.IsReferRole = dr["master_role"].ToString() == "0" ? false : true; // 参照権限を持っているかどうか
                // Each row adds one group, so the count of the list equals the number of rows on
                // the page.
                result.Add(data);
            }
            return result;
        }
        /// <summary>
        /// ロールが全滅しているかチェック（DB参照プログラム）
        /// </summary>
        /// <param name="customId"></param>
        public bool IsCustomMasterRoleNone(int customId)
        {
            try
            {
                // The result starts true and becomes false as soon as any role row exists. true
                // therefore means the menu has no rules and is open to every group; the current
                // user is not considered.
                bool result = true;
                var cmd = DbFactory.CreateCommand();
                // コネクション設定
                cmd.Connection = cm.GetConnection();

                // テーブル名指定
                string roleTableName = "custom_menu_role";

                // SQLオブジェクト文字列
                StringBuilder queryStr = new StringBuilder();

                // ■ロール取得クエリ文字列
                queryStr.Append(" SELECT");
                // Only group_id is selected, though just the number of rows returned is used.
                queryStr.Append("  group_id");
                queryStr.Append(" FROM");
                queryStr.Append("  {0}");
                queryStr.Append(" WHERE custom_id = :custom_id ");

                // クエリ作成
                cmd.CommandText = string.Format(queryStr.ToString(), roleTableName);

                // パラメータクリア
                cmd.Parameters.Clear();
                // カスタムメニューIDをセット
                cmd.Parameters.Add(DbFactory.CreateParameter("custom_id", customId));
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    // Example: a menu with role rows for groups 5 and 8 returns false. A menu with
                    // no rows returns true.
                    if (dt.Rows.Count > 0)
                        result = false; // ロールが１件以上登録されている場合はFalseを返す
                }
                return result;
            }
            catch (Exception err)
            {
                throw err;
            }
        }
        /// <summary>
        /// メニューグループロールが削除されていてロールが全滅しているかチェック
        /// </summary>
        /// <param name="customId"></param>
        public bool IsCurrentCustomMasterRoleNone(int customId)
        {
            try
            {
                // The returned true means the menu is restricted and none of the current user's
                // groups is listed for it. The admin, a menu with no role rows and a user with a
                // matching group all get false.
                bool result = true;

                // ログインユーザーが管理者なのかどうかを確認
                if (ConMasUtility.GetConmasAdminUserId() == Common.GetUserID(HttpContext.Current.User.Identity.Name))
                    return false;

                var cmd = DbFactory.CreateCommand();
                // コネクション設定
                cmd.Connection = cm.GetConnection();
                // テーブル名指定
                string roleTableName = "custom_menu_role";

                // SQLオブジェクト文字列
                StringBuilder queryStr = new StringBuilder();
                // ■ロール取得クエリ文字列
                queryStr.Append(" SELECT");
                queryStr.Append("  group_id");
                queryStr.Append(" FROM");
                queryStr.Append("  {0}");
                queryStr.Append(" WHERE custom_id = :custom_id ");

                // クエリ作成
                cmd.CommandText = string.Format(queryStr.ToString(), roleTableName);

                // パラメータクリア
                cmd.Parameters.Clear();
                // カスタムメニューIDをセット
                cmd.Parameters.Add(DbFactory.CreateParameter("custom_id", customId));

                // The group lookup uses the overload that takes only the user id, unlike
                // SetCutomMenuData, which passes its open command as well.
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                using (DataTable grpDt = ConMasUtility.GetGroupAffiation(Common.GetUserID(HttpContext.Current.User.Identity.Name)))//自組織配下を取得
                {
                    // ・ロールが存在しない場合はFalseを返す
                    if (dt.Rows.Count == 0)
                        return false;
                    // ・自組織配下が１件も所属していない場合はTrueを返す
                    if (grpDt.Rows.Count == 0)
                        return result;
                    // ・１件でも所属している場合はFalseを返す
                    if (grpDt.Rows.Count > 0)
                    {
                        // Example: role rows for groups 5 and 8. A user in groups 3 and 8 gets
                        // false once 8 matches; a user in groups 3 and 4 gets true.
                        foreach (DataRow grpDr in grpDt.Rows)
                        {
                            // Matching is done on the text form of group_id on both sides.
                            if (dt.Rows.OfType<DataRow>().Where(child=>child["group_id"].ToString() == grpDr["group_id"].ToString()).Count() > 0)
                            {
                                result = false;
                                break;
                            }
                        }
                    }
                    // Reached only after the loop has checked every group without a match, or
                    // after it has stopped on the first match with result set to false.
                    return result;

                }

            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// カスタムメニューのグループロールを全件取得
        /// </summary>
        /// <param name="customId"></param>
        /// <returns></returns>
        public List<mst_group> GetCustomMenuRole(int customId)
        {
            try
            {
                // Returns every group with its allow flag, without paging or filters, for a single
                // menu.
                using (var cmd = DbFactory.CreateCommand())
                {
                    // コネクション設定
                    cmd.Connection = cm.GetConnection();

                    // テーブル名指定
                    string roleTableName = "custom_menu_role";

                    // SQLオブジェクト文字列
                    StringBuilder queryStr = new StringBuilder();

                    // ■ロール取得クエリ文字列
                    queryStr.Append(" SELECT");
                    // These lines repeat the join from BuildMenuRoleBaseQuery and the field list
                    // from BuilMenuRoleFieldQuery, written out in full. A change to the access
                    // rule has to be made in both places.
                    queryStr.Append("  mst.group_id");
                    queryStr.Append(" ,mst.group_name");
                    queryStr.Append(" ,mst.group_id_path");
                    queryStr.Append(" ,mst.group_name_path");
                    queryStr.Append(" ,CASE WHEN role.group_id IS NULL THEN 0 ELSE 1 END AS master_role");
                    queryStr.Append(" FROM");
                    queryStr.Append("  mst_group mst LEFT JOIN (");
                    queryStr.Append("                               SELECT grp.group_id");
                    queryStr.Append("                               FROM mst_group grp");
                    queryStr.Append("                               WHERE");
                    queryStr.Append("                                  1=1");
                    queryStr.Append("                               AND (");
                    queryStr.Append("                                      NOT EXISTS");
                    queryStr.Append("                                      (");
                    queryStr.Append("                                       SELECT 1 FROM {0} rl");
                    queryStr.Append("                                       WHERE rl.custom_id = :custom_id");
                    queryStr.Append("                                      )");
                    queryStr.Append("                                   OR EXISTS");
                    queryStr.Append("                                      (");
                    queryStr.Append("                                       SELECT 1 FROM {0} rl");
                    queryStr.Append("                                       WHERE rl.custom_id = :custom_id");
                    queryStr.Append("                                       ANd rl.group_id = grp.group_id");
                    queryStr.Append("                                      )");
                    queryStr.Append("                                   )");
                    queryStr.Append("                               AND grp.group_id <> -999 ");
                    queryStr.Append("                              ) role ON mst.group_id = role.group_id");
                    queryStr.Append(" WHERE mst.group_id <> -999 ");
                    // The order matches the paged query: name path first, then group id.
                    queryStr.Append(" ORDER BY mst.group_name_path, mst.group_id ");

                    cmd.CommandText = string.Format(queryStr.ToString(), roleTableName);
                    cmd.Parameters.Clear();
                    // カスタムメニューIDをセット
                    cmd.Parameters.Add(DbFactory.CreateParameter("custom_id", customId));
                    // リストオブジェクト
                    List<mst_group> result = new List<mst_group>();
                    using (DataTable dtResult = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        foreach (DataRow dr in dtResult.Rows)
                        {
                            // Each row is mapped the same way as in SetMasterRole. A master_role
                            // value other than "0" gives IsReferRole true.
                            result.Add(new mst_group()
                            {
                                group_id = int.Parse(dr["group_id"].ToString()),
                                group_name = dr["group_name"].ToString(),
                                group_id_path = dr["group_id_path"].ToString(), // IDパス
                                group_name_path = dr["group_name_path"].ToString(), // 名称パス
                                IsReferRole = dr["master_role"].ToString() == "0" ? false : true // 参照権限を持っているかどうか
                            });
                        }
                    }
                    // The list covers every group except -999, including groups that are not
                    // allowed, and those have IsReferRole false.
                    return result;
                }
            }
            catch (Exception err)
            {
                throw err;
            }

        }

        /// <summary>
        /// カスタムメニューロール登録
        /// </summary>
        /// <returns></returns>
        public void SaveMenuRole(DbCommand cmd, List<mst_group> groupList, bool isRoleNone, int customId, string userId, DateTime now, LabelList.ReportMode mode)
        {
            // The transaction is begun on cm, the ConnectionManager this repository shares. The
            // delete, the inserts and UpdateMenu all run through the cmd the caller passes in.
            TransactionManager tm = new TransactionManager();
            tm.BeginTransaction(cm);

            try
            {
                // 影響した数
                int count = 0;

                // テーブル名指定
                string roleTableName = "custom_menu_role";

                // まずは今ある登録情報を消去する
                cmd.CommandText = string.Format("DELETE FROM {0} WHERE custom_id = :custom_id", roleTableName);
                // Clearing the parameters removes whatever the caller left on the shared command
                // before custom_id is added.
                cmd.Parameters.Clear();
                // カスタムメニューIDをセット
                cmd.Parameters.Add(DbFactory.CreateParameter("custom_id", customId));
                // Every existing row for the menu is deleted first, so the inserts below replace
                // the whole set instead of adding to it.
                count = cmd.ExecuteNonQuery();


                // 登録（ロールがあるときのみ）
                if (groupList.Count > 0 && !isRoleNone)
                {
                    // Inserts run only when groupList is non-empty and isRoleNone is false. In any
                    // other case the menu is left with no role rows, which this class reads as
                    // open to every group.
                    System.Text.StringBuilder queryStr = new System.Text.StringBuilder();

                    // ■ロール登録クエリ文字列
                    queryStr.Append(" INSERT INTO {0} (");
                    queryStr.Append("  custom_id");
                    queryStr.Append(" ,group_id");
                    queryStr.Append(" ,sys_regist_term");
                    queryStr.Append(" ,sys_regist_user");
                    queryStr.Append(" ,sys_regist_time");
                    queryStr.Append(" ,sys_update_term");
                    queryStr.Append(" ,sys_update_user");
                    queryStr.Append(" ,sys_update_time");
                    queryStr.Append("  ) VALUES (");
                    queryStr.Append("  :custom_id");
                    queryStr.Append(" ,:group_id");
                    queryStr.Append(" ,:sys_regist_term");
                    queryStr.Append(" ,:sys_regist_user");
                    queryStr.Append(" ,:sys_regist_time");
                    queryStr.Append(" ,:sys_update_term");
                    queryStr.Append(" ,:sys_update_user");
                    queryStr.Append(" ,:sys_update_time");
                    queryStr.Append(" )");
                    // The insert text is set once; only the parameters are rebuilt for each group.
                    cmd.CommandText = string.Format(queryStr.ToString(), roleTableName);

                    // Only groups with IsReferRole true get a row. If the list has entries but
                    // none is flagged, the menu still ends with no role rows and is open to every
                    // group.
                    foreach (var group in groupList.Where(child => child.IsReferRole))
                    {
                        // Parameters are cleared on each pass; otherwise every pass would add a
                        // second set of parameters with the same names.
                        cmd.Parameters.Clear();
                        // カスタムメニューID
                        cmd.Parameters.Add(DbFactory.CreateParameter("custom_id", customId));
                        // グループID
                        cmd.Parameters.Add(DbFactory.CreateParameter("group_id", group.group_id));
                        // システム登録端末
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", System.Environment.MachineName));
                        // システム登録者
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                        // システム登録日時
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", now));
                        // システム更新端末
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", System.Environment.MachineName));
                        // システム更新者
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                        // システム更新日時
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", now));

                        // count adds one insert per allowed group to the number of deleted rows.
                        // The method does not use it afterwards.
                        count += cmd.ExecuteNonQuery();
                    }
                }

                // DBロールの更新
                // インスタンス作成
                CustomMenuBiz customMenu = new CustomMenuBiz(cm, CustomMenuBiz.DeviceType.ACR);
                // The parameter object carries the user, the time and the machine name that
                // UpdateMenu records on the menu.
                CustomMenuParameter cm_param = new CustomMenuParameter();
                cm_param.UserId = userId;
                cm_param.Now = now;
                cm_param.Term = System.Environment.MachineName;
                // The menu's update fields are refreshed in the same transaction, so the role
                // change and the menu update commit together.
                customMenu.UpdateMenu(cmd, cm_param, customId);
                // The commit happens only after the delete, every insert and UpdateMenu have
                // succeeded.
                tm.CommitTransaction(cm);
            }
            catch (Exception err)
            {
                // An exception from any step aborts the transaction before it is rethrown. The
                // caller then sees the exception with none of the role or menu changes committed.
                tm.AbortTransaction(cm);
                throw err;
            }
        }
    }
}
