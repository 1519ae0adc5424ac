using System;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// カレント(最新)の帳票定義(def_current)の1行です。
    /// </summary>
    public class DefCurrent
    {
        public int DefTopId { get; set; }
        public int DefTopOrg { get; set; }
    }

    /// <summary>
    /// def_current のテーブルアクセスです。
    /// </summary>
    public static class DefCurrentManager
    {
        /// <summary>
        /// 定義原版のカレントの帳票定義。無ければ null。
        /// </summary>
        public static DefCurrent SelectByDefTopOrg(ConnectionManager connectionManager, int defTopOrg)
        {
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                dbCommand.CommandText = "SELECT def_top_id FROM def_current WHERE def_top_org = :def_top_org";
                dbCommand.Parameters.Add(DbFactory.CreateParameter("def_top_org", defTopOrg));
                object defTopId = dbCommand.ExecuteScalar();
                return defTopId == null || defTopId is DBNull ? null : new DefCurrent { DefTopId = Convert.ToInt32(defTopId), DefTopOrg = defTopOrg };
            }
        }
    }
}
