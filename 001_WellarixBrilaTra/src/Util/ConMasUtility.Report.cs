using System.Data;
using System.Data.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Util
{
    public partial class ConMasUtility
    {
        /// <summary>
        /// ユーザーの所属グループ(利用期間内)を取得します。
        /// </summary>
        /// <param name="command">コマンド</param>
        /// <param name="userId">ユーザーID</param>
        /// <returns>group_id 列の一覧</returns>
        public static DataTable GetGroupAffiation(DbCommand command, string userId)
        {
            command.Parameters.Clear();
            command.CommandText = @"
                SELECT group_id
                  FROM mst_group_affiation
                 WHERE user_id = :user_id
                   AND (use_start_time IS NULL OR use_start_time <= now())
                   AND (use_end_time IS NULL OR use_end_time >= now())
                 ORDER BY group_id";
            command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
            return CommandUtility.GetDataSet(command).Tables[0];
        }
    }
}
