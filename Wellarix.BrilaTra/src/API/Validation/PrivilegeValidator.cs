using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Validation
{
    /// <summary>
    /// ユーザの帳票定義アクセス権(def_role)を検証します。
    /// </summary>
    public class PrivilegeValidator
    {
        /// <summary>
        /// 検証する権限
        /// </summary>
        public enum PrivilegeOptions
        {
            /// <summary>帳票定義更新権限(role_def_update)</summary>
            Updater,
        }

        private readonly ConnectionManager connectionManager;
        private readonly string userId;

        public PrivilegeValidator(ConnectionManager connectionManager, string userId)
        {
            this.connectionManager = connectionManager;
            this.userId = userId;
        }

        /// <summary>
        /// 指定したすべての帳票定義について、ユーザの所属グループのいずれかに権限があるかを返します。
        /// </summary>
        /// <param name="option">権限</param>
        /// <param name="defTopIds">帳票定義ID</param>
        /// <returns>すべてに権限がある場合true</returns>
        public bool GrantedToSpecificDefinitions(PrivilegeOptions option, IEnumerable<int> defTopIds)
        {
            foreach (int defTopId in defTopIds.Distinct())
            {
                using (DbCommand command = DbFactory.CreateCommand())
                {
                    command.Connection = connectionManager.GetConnection();
                    command.CommandText =
                        "SELECT 1 FROM def_role rl INNER JOIN mst_group_affiation aff ON rl.group_id = aff.group_id" +
                        " WHERE rl.def_top_id = :def_top_id AND aff.user_id = :user_id AND rl.role_def_update = 1" +
                        "   AND (aff.use_start_time IS NULL OR aff.use_start_time <= now())" +
                        "   AND (aff.use_end_time IS NULL OR aff.use_end_time >= now())";
                    command.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                    command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                    using (DataSet ds = CommandUtility.GetDataSet(command))
                    {
                        if (ds.Tables[0].Rows.Count < 1) return false;
                    }
                }
            }
            return true;
        }
    }
}
