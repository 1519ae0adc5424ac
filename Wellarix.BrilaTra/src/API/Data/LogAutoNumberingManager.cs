using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using Wellarix.BrilaTra.API.Utility;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 自動採番ログ(log_auto_numbering)のテーブルアクセスです。
    /// </summary>
    public static class LogAutoNumberingManager
    {
        private static readonly PropertyInfo[] properties = typeof(LogAutoNumbering).GetProperties();

        /// <summary>
        /// 定義原版のログ件数
        /// </summary>
        public static int Count(ConnectionManager connectionManager, int defTopOrg)
        {
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                dbCommand.CommandText = "SELECT COUNT(*) FROM log_auto_numbering WHERE def_top_org = :def_top_org";
                dbCommand.Parameters.Add(DbFactory.CreateParameter("def_top_org", defTopOrg));
                return Convert.ToInt32(dbCommand.ExecuteScalar());
            }
        }

        /// <summary>
        /// 定義原版のログを order の順に offset 行目から limit 行取得し、帳票定義(defTopFields の列)と更新ユーザーを付けます。
        /// </summary>
        /// <param name="order">ORDER BY 句(log_auto_numbering の列)</param>
        public static IEnumerable<LogAutoNumbering> SelectWithDefTop(ConnectionManager connectionManager, int defTopOrg, List<string> defTopFields, string order, int offset, int limit)
        {
            var logs = new List<LogAutoNumbering>();
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                dbCommand.CommandText = "SELECT * FROM log_auto_numbering WHERE def_top_org = :def_top_org ORDER BY " + order + ", log_id OFFSET :offset LIMIT :limit";
                dbCommand.Parameters.Add(DbFactory.CreateParameter("def_top_org", defTopOrg));
                dbCommand.Parameters.Add(DbFactory.CreateParameter("offset", offset));
                dbCommand.Parameters.Add(DbFactory.CreateParameter("limit", limit));
                using (var result = dbCommand.GetDataSet().Tables[0])
                {
                    foreach (DataRow row in result.Rows)
                    {
                        var log = new LogAutoNumbering();
                        foreach (DataColumn column in result.Columns)
                        {
                            var property = properties.Single(p => p.Name == CaseStyleConverter.ToPascalFromSnake(column.ColumnName));
                            var value = row[column];
                            property.SetValue(log, value == DBNull.Value ? null : Convert.ChangeType(value, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType), null);
                        }
                        logs.Add(log);
                    }
                }
            }

            var defTopIds = logs.Where(l => l.DefTopId.HasValue).Select(l => l.DefTopId.Value).Distinct().ToList();
            var defTops = DefTopManager.Select(connectionManager, defTopIds, defTopFields).ToDictionary(t => t.DefTopId);
            var userIds = logs.Select(l => l.SysUpdateUser).Where(u => u != null).Distinct().ToList();
            var users = userIds.Count == 0 ? new Dictionary<string, MstUser>()
                : MstUserManager.Select(connectionManager, userIds, new[] { MstUserManager.FieldName.UserId, MstUserManager.FieldName.UserName }).ToDictionary(u => u.UserId);
            foreach (var log in logs)
            {
                DefTop defTop;
                MstUser user;
                log.DefTop = log.DefTopId.HasValue && defTops.TryGetValue(log.DefTopId.Value, out defTop) ? defTop : null;
                log.User = log.SysUpdateUser != null && users.TryGetValue(log.SysUpdateUser, out user) ? user : new MstUser { UserId = log.SysUpdateUser };
            }
            return logs;
        }

        /// <summary>
        /// ログを1件記録します。
        /// </summary>
        public static void Insert(ConnectionManager connectionManager, LogAutoNumbering log)
        {
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                dbCommand.CommandText = "INSERT INTO log_auto_numbering (def_top_id, def_top_org, auto_numbering_rev_no, action, auto_numbering_setting,"
                    + " sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)"
                    + " VALUES (:def_top_id, :def_top_org, :auto_numbering_rev_no, :action, :auto_numbering_setting,"
                    + " :sys_regist_term, :sys_regist_user, :sys_regist_time, :sys_update_term, :sys_update_user, :sys_update_time)";
                dbCommand.Parameters.Add(DbFactory.CreateParameter("def_top_id", log.DefTopId));
                dbCommand.Parameters.Add(DbFactory.CreateParameter("def_top_org", log.DefTopOrg));
                dbCommand.Parameters.Add(DbFactory.CreateParameter("auto_numbering_rev_no", log.AutoNumberingRevNo));
                dbCommand.Parameters.Add(DbFactory.CreateParameter("action", log.Action));
                dbCommand.Parameters.Add(DbFactory.CreateParameter("auto_numbering_setting", log.AutoNumberingSetting));
                dbCommand.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", log.SysRegistTerm));
                dbCommand.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", log.SysRegistUser));
                dbCommand.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", log.SysRegistTime));
                dbCommand.Parameters.Add(DbFactory.CreateParameter("sys_update_term", log.SysUpdateTerm));
                dbCommand.Parameters.Add(DbFactory.CreateParameter("sys_update_user", log.SysUpdateUser));
                dbCommand.Parameters.Add(DbFactory.CreateParameter("sys_update_time", log.SysUpdateTime));
                dbCommand.ExecuteNonQuery();
            }
        }
    }
}
