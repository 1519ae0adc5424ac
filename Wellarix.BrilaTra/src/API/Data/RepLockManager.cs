using System.Data.Common;
using System.Linq;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// rep_lock (帳票の編集ロック) のテーブルアクセスです。
    /// </summary>
    public static class RepLockManager
    {
        /// <summary>
        /// 帳票のロックを取得します。ロックされていない場合は null。
        /// </summary>
        public static RepLock Select(DbCommand dbCommand, int repTopId)
        {
            dbCommand.Parameters.Clear();
            dbCommand.CommandText = "SELECT rep_top_id, user_id, sys_regist_time FROM rep_lock WHERE rep_top_id = :rep_top_id";
            dbCommand.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
            return TableRecord.Select<RepLock>(dbCommand).FirstOrDefault();
        }
    }
}
