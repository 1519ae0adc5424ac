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
    /// def_role (帳票定義の権限) のテーブルアクセスです。DefTopManager と同じ形で、列名は FieldName から選びます。
    /// </summary>
    public static class DefRoleManager
    {
        private static readonly PropertyInfo[] properties = typeof(DefRole).GetProperties();

        /// <summary>
        /// 帳票定義の、グループ(groupIds)ごとの権限を取得します。outputFields を省くと全列です。
        /// </summary>
        public static IEnumerable<DefRole> Select(ConnectionManager connectionManager, int defTopId, IEnumerable<int> groupIds, params string[] outputFields)
        {
            var fields = new HashSet<string>(outputFields.Length == 0 ? FieldName.GetAllNames() : outputFields);
            fields.Add(FieldName.DefTopId);
            fields.Add(FieldName.GroupId);

            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                dbCommand.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                var keys = new List<string>();
                foreach (var groupId in groupIds)
                {
                    var paramName = "group_id_" + keys.Count;
                    dbCommand.Parameters.Add(DbFactory.CreateParameter(paramName, groupId));
                    keys.Add(":" + paramName);
                }
                // 空のグループでは 1 件も返さない
                if (keys.Count == 0) keys.Add("NULL");
                dbCommand.CommandText = "SELECT " + string.Join(", ", fields) + " FROM def_role WHERE def_top_id = :def_top_id AND group_id IN (" + string.Join(", ", keys) + ")";

                var data = new List<DefRole>();
                using (var result = dbCommand.GetDataSet().Tables[0])
                {
                    foreach (DataRow row in result.Rows)
                    {
                        var record = new DefRole();
                        foreach (DataColumn column in result.Columns)
                        {
                            var property = properties.Single(p => p.Name == CaseStyleConverter.ToPascalFromSnake(column.ColumnName));
                            var value = row[column];
                            property.SetValue(record, value == DBNull.Value ? null : Convert.ChangeType(value, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType), null);
                        }
                        data.Add(record);
                    }
                }
                return data;
            }
        }

        public static class FieldName
        {
            public static IEnumerable<string> GetAllNames()
            {
                return typeof(FieldName).GetFields().Select(f => f.GetValue(null).ToString());
            }

            public static readonly string DefTopId = "def_top_id";
            public static readonly string GroupId = "group_id";
            public static readonly string RoleDefRead = "role_def_read";
            public static readonly string RoleDefUpdate = "role_def_update";
            public static readonly string RoleDefDelete = "role_def_delete";
            public static readonly string RoleRepCreate = "role_rep_create";
            public static readonly string RoleRepRead = "role_rep_read";
            public static readonly string RoleRepUpdate = "role_rep_update";
            public static readonly string RoleRepDelete = "role_rep_delete";
            public static readonly string RoleRepInheritType = "role_rep_inherit_type";
            public static readonly string SysRegistTerm = "sys_regist_term";
            public static readonly string SysRegistUser = "sys_regist_user";
            public static readonly string SysRegistTime = "sys_regist_time";
            public static readonly string SysUpdateTerm = "sys_update_term";
            public static readonly string SysUpdateUser = "sys_update_user";
            public static readonly string SysUpdateTime = "sys_update_time";
        }
    }
}
