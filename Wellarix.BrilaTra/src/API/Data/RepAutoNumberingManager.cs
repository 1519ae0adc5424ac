using System;
using System.Data;
using System.Data.Common;
using Wellarix.BrilaTra.API.Data.Sequence;
using Wellarix.BrilaTra.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 自動採番の連番シーケンス(rep_auto_numbering_{定義原版ID}_{採番改訂番号}_seq、Common.AutoNumbering が作る)の操作です。
    /// </summary>
    public static class RepAutoNumberingManager
    {
        /// <summary>
        /// 連番シーケンスがあるか
        /// </summary>
        public static bool Exists(ConnectionManager connectionManager, int defTopOrg, int autoNumberingRevNo)
        {
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                dbCommand.CommandText = "SELECT COUNT(*) FROM pg_class WHERE relkind = 'S' AND relname = :name AND pg_table_is_visible(oid)";
                dbCommand.Parameters.Add(DbFactory.CreateParameter("name", AutoNumbering.GetSequenceName(defTopOrg, autoNumberingRevNo)));
                return Convert.ToInt32(dbCommand.ExecuteScalar()) > 0;
            }
        }

        /// <summary>
        /// 連番シーケンスの状態
        /// </summary>
        public static SequenceProperty Select(ConnectionManager connectionManager, int defTopOrg, int autoNumberingRevNo)
        {
            string name = AutoNumbering.GetSequenceName(defTopOrg, autoNumberingRevNo);
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                dbCommand.CommandText = "SELECT last_value, is_called FROM " + name;
                using (var result = dbCommand.GetDataSet().Tables[0])
                {
                    var row = result.Rows[0];
                    return new SequenceProperty
                    {
                        SequenceName = name,
                        LastValue = Convert.ToInt64(row["last_value"]),
                        IsCalled = Convert.ToBoolean(row["is_called"]),
                    };
                }
            }
        }

        /// <summary>
        /// 連番シーケンスの値を設定します(isCalled が false なら次の採番で value を返します)。
        /// </summary>
        public static void SetVal(ConnectionManager connectionManager, int defTopOrg, int autoNumberingRevNo, long value, bool isCalled)
        {
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                dbCommand.CommandText = string.Format("SELECT setval('{0}', :value, {1})", AutoNumbering.GetSequenceName(defTopOrg, autoNumberingRevNo), isCalled ? "true" : "false");
                dbCommand.Parameters.Add(DbFactory.CreateParameter("value", value));
                dbCommand.ExecuteNonQuery();
            }
        }
    }
}
