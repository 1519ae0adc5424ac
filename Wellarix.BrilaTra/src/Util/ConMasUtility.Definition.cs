using System;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Data;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Util
{
    /// <summary>
    /// 帳票定義(def_*)に関する共通処理
    /// </summary>
    public partial class ConMasUtility
    {
        /// <summary>
        /// サーバのバージョンを取得します。
        /// </summary>
        /// <returns>バージョン文字列</returns>
        public static string GetServerVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// 指定した帳票定義と同じ基の帳票定義を持つカレント(最新)の帳票定義IDを取得します。
        /// </summary>
        /// <param name="command">DbCommand(接続済)</param>
        /// <param name="defTopId">帳票定義ID</param>
        /// <returns>カレントの帳票定義ID(該当なしは-1)</returns>
        public static int GetCurrentId(DbCommand command, int defTopId)
        {
            command.CommandText = "SELECT cur.def_top_id FROM def_current cur INNER JOIN def_top top ON cur.def_top_org = top.def_top_org WHERE top.def_top_id = :def_top_id";
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
            using (DataSet ds = CommandUtility.GetDataSet(command))
            {
                if (ds.Tables[0].Rows.Count < 1) return -1;
                return int.Parse(ds.Tables[0].Rows[0][0].ToString());
            }
        }

        /// <summary>
        /// #C6532 グループ管理者権限者によるアクセス権柔軟化対応
        /// 管理者権限(role_def_*_manager)を持つグループに、帳票定義のアクセス権(def_role)を付与します。
        /// </summary>
        /// <param name="type">対象("def")</param>
        /// <param name="topId">トップID</param>
        /// <param name="now">更新日時</param>
        public void InvestAdminRole(string type, int topId, DateTime now)
        {
            // 帳票(rep)の権限は帳票定義アクセス権から作られるため、ここでは帳票定義のみを扱う
            if (type != "def") return;

            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText =
                    "INSERT INTO def_role (def_top_id, group_id, role_def_read, role_def_update, role_def_delete, role_rep_create, role_rep_read, role_rep_update, role_rep_delete, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)" +
                    " SELECT :def_top_id, grp.group_id, grp.role_def_read_manager, grp.role_def_update_manager, grp.role_def_delete_manager, 0, grp.role_rep_read_manager, grp.role_rep_update_manager, grp.role_rep_delete_manager, :sys_term, :sys_user, :sys_time, :sys_term, :sys_user, :sys_time" +
                    "   FROM mst_group grp" +
                    "  WHERE grp.deleted = 0" +
                    "    AND (grp.role_def_read_manager = 1 OR grp.role_def_update_manager = 1 OR grp.role_def_delete_manager = 1)" +
                    "    AND NOT EXISTS (SELECT 1 FROM def_role rl WHERE rl.def_top_id = :def_top_id AND rl.group_id = grp.group_id)";
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", topId));
                command.Parameters.Add(DbFactory.CreateParameter("sys_term", Environment.MachineName));
                command.Parameters.Add(DbFactory.CreateParameter("sys_user", "system"));
                command.Parameters.Add(DbFactory.CreateParameter("sys_time", now));
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 帳票定義・帳票の定義XML(xml_data)を取得します。
        /// </summary>
        /// <param name="topId">トップID</param>
        /// <param name="type">"def"(def_top) または "rep"(rep_top)</param>
        /// <returns>定義XML(該当なし・XML無しは null)</returns>
        public XElement GetTopXml(int topId, string type)
        {
            string table = type == "rep" ? "rep_top" : "def_top";
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = "SELECT xml_data FROM " + table + " WHERE " + table + "_id = :top_id";
                command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                // 閉じた接続のままでも読めるようにアダプター(CommandUtility)で読む
                DataTable dt = CommandUtility.GetDataSet(command).Tables[0];
                object xml = dt.Rows.Count > 0 ? dt.Rows[0][0] : null;
                if (xml == null || xml is DBNull || string.IsNullOrEmpty(xml.ToString())) return null;
                return XElement.Parse(xml.ToString());
            }
        }

        /// <summary>
        /// 列挙型の値を表示名(OptionExtensions.Text)に変える CASE 式を作ります。
        /// 例: CASE t1.auto_gen WHEN 0 THEN '無効' WHEN 1 THEN '有効' ELSE '' END
        /// </summary>
        /// <param name="enumType">列挙型</param>
        /// <param name="column">列(式)</param>
        /// <param name="elseEmpty">どの値にも当たらないとき空文字にするか(false なら NULL)</param>
        public static string GenerateCaseClauseFromEnum(Type enumType, string column, bool elseEmpty = true)
        {
            var sb = new StringBuilder("CASE " + column);
            foreach (Enum value in Enum.GetValues(enumType))
            {
                sb.AppendFormat(" WHEN {0} THEN '{1}'", Convert.ToInt64(value), value.Text().Replace("'", "''"));
            }
            if (elseEmpty) sb.Append(" ELSE ''");
            sb.Append(" END");
            return sb.ToString();
        }
    }
}
