using System.Data;
using System.Data.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Util
{
    /// <summary>
    /// 管理サイトの複数の画面で使う処理
    /// </summary>
    public partial class ConMasUtility
    {
        /// <summary>
        /// 基の帳票定義IDからカレント(最新リビジョン)の帳票定義IDを取得します。
        /// </summary>
        /// <param name="defTopOrg">基の帳票定義ID</param>
        /// <returns>カレントの帳票定義ID(該当なしは-1)</returns>
        public int GetCurrentId(int defTopOrg)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = "SELECT def_top_id FROM def_current WHERE def_top_org = :def_top_org";
                command.Parameters.Add(DbFactory.CreateParameter("def_top_org", defTopOrg));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    return dt.Rows.Count < 1 ? -1 : int.Parse(dt.Rows[0][0].ToString());
                }
            }
        }

        /// <summary>
        /// 上長下層データ: ユーザーの所属グループとその下位のすべてのグループ(group_id, upper_group_id, group_name)を取得します。
        /// </summary>
        /// <param name="userId">ユーザーID</param>
        /// <param name="groupId">起点のグループID(0 はユーザーの所属グループすべて)</param>
        public DataTable GetGroupUpperLowerData(string userId, int groupId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = "WITH RECURSIVE r AS ("
                    + " SELECT g.group_id, g.upper_group_id, g.group_name FROM mst_group g"
                    + "  WHERE g.group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)"
                    + (groupId != 0 ? " AND g.group_id = :group_id" : "")
                    + " UNION SELECT g.group_id, g.upper_group_id, g.group_name FROM mst_group g INNER JOIN r ON g.upper_group_id = r.group_id)"
                    + " SELECT group_id, upper_group_id, group_name FROM r ORDER BY group_id";
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                if (groupId != 0) command.Parameters.Add(DbFactory.CreateParameter("group_id", groupId));
                return CommandUtility.GetDataSet(command).Tables[0];
            }
        }
    }
}
