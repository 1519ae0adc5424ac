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
    /// data_output_layout のテーブルアクセスです。レイアウト列は呼び出し側が FieldName で選び、選んだ列だけを読み書きします。
    /// </summary>
    public static class DataOutputLayoutManager
    {
        private static readonly PropertyInfo[] properties = typeof(DataOutputLayout).GetProperties();

        public static readonly string PrimaryKey = FieldName.DefTopOrg;

        private static readonly string[] systemInsertFields = { FieldName.SysRegistTerm, FieldName.SysRegistUser, FieldName.SysRegistTime };
        private static readonly string[] systemUpdateFields = { FieldName.SysUpdateTerm, FieldName.SysUpdateUser, FieldName.SysUpdateTime };

        /// <summary>
        /// 原本 ID のレイアウトを取得します。行が無い場合は null です。
        /// </summary>
        public static DataOutputLayout Select(DbCommand dbCommand, int defTopOrg, IEnumerable<string> outputFields)
        {
            var fields = new HashSet<string>(outputFields);//重複する要素を除去
            fields.Add(PrimaryKey);
            dbCommand.Parameters.Clear();
            dbCommand.CommandText = $"SELECT {string.Join(", ", fields)} FROM data_output_layout WHERE def_top_org = :def_top_org";
            dbCommand.Parameters.Add(DbFactory.CreateParameter("def_top_org", defTopOrg));

            DataOutputLayout recode = null;
            using (var result = dbCommand.GetDataSet().Tables[0])
            {
                foreach (DataRow row in result.Rows)
                {
                    recode = new DataOutputLayout();
                    foreach (DataColumn column in result.Columns)
                    {
                        var value = row[column];
                        properties.Single(p => p.Name == CaseStyleConverter.ToPascalFromSnake(column.ColumnName))
                            .SetValue(recode, value == DBNull.Value ? null : value, null);
                    }
                }
            }
            dbCommand.Parameters.Clear();
            dbCommand.CommandText = string.Empty;
            return recode;
        }

        public static DataOutputLayout Select(ConnectionManager connectionManager, int defTopOrg, IEnumerable<string> outputFields)
        {
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                return Select(dbCommand, defTopOrg, outputFields);
            }
        }

        /// <summary>
        /// 指定列と更新者情報を更新します。戻り値は更新件数です。
        /// </summary>
        public static int Update(DbCommand dbCommand, DataOutputLayout layout, IEnumerable<string> updateFields)
        {
            var fields = new HashSet<string>(updateFields.Concat(systemUpdateFields));
            fields.Remove(PrimaryKey);
            SetParameters(dbCommand, layout, fields);
            dbCommand.CommandText = $"UPDATE data_output_layout SET {string.Join(", ", fields.Select(f => f + " = :" + f))} WHERE def_top_org = :def_top_org";
            return Execute(dbCommand);
        }

        public static int Update(ConnectionManager connectionManager, DataOutputLayout layout, IEnumerable<string> updateFields)
        {
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                return Update(dbCommand, layout, updateFields);
            }
        }

        /// <summary>
        /// 行が無ければ登録し、あれば指定列と更新者情報を更新します (他のレイアウト列はそのまま)。
        /// </summary>
        public static int Upsert(DbCommand dbCommand, DataOutputLayout layout, IEnumerable<string> upsertFields)
        {
            var updates = new HashSet<string>(upsertFields.Concat(systemUpdateFields));
            updates.Remove(PrimaryKey);
            var inserts = new HashSet<string>(updates.Concat(systemInsertFields));
            inserts.Add(PrimaryKey);
            SetParameters(dbCommand, layout, inserts);
            dbCommand.CommandText = $"INSERT INTO data_output_layout ({string.Join(", ", inserts)}) VALUES ({string.Join(", ", inserts.Select(f => ":" + f))})"
                + $" ON CONFLICT (def_top_org) DO UPDATE SET {string.Join(", ", updates.Select(f => f + " = :" + f))}";
            return Execute(dbCommand);
        }

        public static int Upsert(ConnectionManager connectionManager, DataOutputLayout layout, IEnumerable<string> upsertFields)
        {
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                return Upsert(dbCommand, layout, upsertFields);
            }
        }

        /// <summary>
        /// 原本 ID の行を削除します。
        /// </summary>
        public static int Delete(ConnectionManager connectionManager, IEnumerable<int> defTopOrgs)
        {
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                var keys = new List<string>();
                foreach (var org in defTopOrgs)
                {
                    var paramName = "def_top_org_" + keys.Count;
                    dbCommand.Parameters.Add(DbFactory.CreateParameter(paramName, org));
                    keys.Add(":" + paramName);
                }
                if (keys.Count == 0) return 0;
                dbCommand.CommandText = $"DELETE FROM data_output_layout WHERE def_top_org IN ({string.Join(", ", keys)})";
                return Execute(dbCommand);
            }
        }

        private static void SetParameters(DbCommand dbCommand, DataOutputLayout layout, IEnumerable<string> fields)
        {
            dbCommand.Parameters.Clear();
            foreach (var field in fields.Concat(new[] { PrimaryKey }).Distinct())
            {
                var value = properties.Single(p => p.Name == CaseStyleConverter.ToPascalFromSnake(field)).GetValue(layout, null);
                dbCommand.Parameters.Add(DbFactory.CreateParameter(field, value));
            }
        }

        private static int Execute(DbCommand dbCommand)
        {
            var count = dbCommand.ExecuteNonQuery();
            dbCommand.Parameters.Clear();
            dbCommand.CommandText = string.Empty;
            return count;
        }

        public static class FieldName
        {
            public static readonly string DefTopOrg = "def_top_org";
            public static readonly string ManagerOutputLayout = "manager_output_layout";
            public static readonly string AutoOutputLayout = "auto_output_layout";
            public static readonly string CooperationViewOutputLayout = "cooperation_view_output_layout";
            public static readonly string SysRegistTerm = "sys_regist_term";
            public static readonly string SysRegistUser = "sys_regist_user";
            public static readonly string SysRegistTime = "sys_regist_time";
            public static readonly string SysUpdateTerm = "sys_update_term";
            public static readonly string SysUpdateUser = "sys_update_user";
            public static readonly string SysUpdateTime = "sys_update_time";
        }
    }
}
