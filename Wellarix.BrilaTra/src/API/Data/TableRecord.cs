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
    /// テーブルアクセスクラス(XxxManager)共通の処理です。RepSheetManager と同じく、列名(スネーク)と
    /// エンティティのプロパティ名(パスカル)を対応させて、取得・登録・更新を行います。
    /// </summary>
    internal static class TableRecord
    {
        // システム登録項目・システム更新項目
        private static readonly string[] systemInsertFields = { "sys_regist_term", "sys_regist_user", "sys_regist_time" };
        private static readonly string[] systemUpdateFields = { "sys_update_term", "sys_update_user", "sys_update_time" };

        private static PropertyInfo[] Properties<T>()
        {
            // 列に対応するのはパスカル表記のプロパティのみ
            return typeof(T).GetProperties().Where(p => p.CanWrite && char.IsUpper(p.Name[0]) && !p.Name.Contains("_")).ToArray();
        }

        /// <summary>エンティティの全プロパティに対応する列名</summary>
        public static IEnumerable<string> AllFields<T>()
        {
            return Properties<T>().Select(p => CaseStyleConverter.ToSnakeFromPascal(p.Name)).ToList();
        }

        /// <summary>SELECT 句の列(主キーは常に取得する)</summary>
        public static string Fields(IEnumerable<string> outputFields, params string[] keys)
        {
            var fields = new List<string>(keys);
            fields.AddRange(outputFields.Where(f => !fields.Contains(f)));
            return string.Join(", ", fields);
        }

        /// <summary>IN 句のパラメータを追加し、プレースホルダを返します(空の場合は NULL)。</summary>
        public static string InPlaceholders(DbCommand dbCommand, string name, IEnumerable<int> ids)
        {
            var keys = new List<string>();
            foreach (int id in ids)
            {
                string parameterName = name + "_" + keys.Count;
                dbCommand.Parameters.Add(DbFactory.CreateParameter(parameterName, id));
                keys.Add(":" + parameterName);
            }
            return keys.Count == 0 ? "NULL" : string.Join(", ", keys);
        }

        /// <summary>
        /// コマンドを実行し、結果の列を同名 (スネーク → パスカル) のプロパティへ写します。
        /// </summary>
        public static List<T> Select<T>(DbCommand dbCommand) where T : new()
        {
            var properties = Properties<T>();
            var results = new List<T>();
            using (DataTable dataTable = dbCommand.GetDataSet().Tables[0])
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    var record = new T();
                    foreach (DataColumn column in dataTable.Columns)
                    {
                        PropertyInfo property = properties.Single(p => p.Name == column.ColumnName.ToPascalFromSnake());
                        object value = row[column];
                        if (value == DBNull.Value) continue;
                        Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                        property.SetValue(record, type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type), null);
                    }
                    results.Add(record);
                }
            }
            dbCommand.Parameters.Clear();
            return results;
        }

        private static string Value<T>(DbCommand dbCommand, T record, string field)
        {
            object value = Properties<T>().First(p => p.Name == field.ToPascalFromSnake()).GetValue(record, null);
            if (value == null) return "NULL";
            dbCommand.Parameters.Add(DbFactory.CreateParameter(field, value));
            return ":" + field;
        }

        /// <summary>1件登録します。</summary>
        public static int Insert<T>(DbCommand dbCommand, string table, T record, IEnumerable<string> inputFields)
        {
            dbCommand.Parameters.Clear();
            var fields = inputFields.Distinct().ToList();
            dbCommand.CommandText = string.Format("INSERT INTO {0} ({1}) VALUES ({2})",
                table, string.Join(", ", fields), string.Join(", ", fields.Select(f => Value(dbCommand, record, f))));
            int result = dbCommand.ExecuteNonQuery();
            dbCommand.Parameters.Clear();
            return result;
        }

        /// <summary>
        /// 主キーで1件更新します。主キーとシステム登録項目は更新対象外、システム更新項目は常に更新します。
        /// </summary>
        public static int Update<T>(DbCommand dbCommand, string table, T record, IEnumerable<string> inputFields, params string[] keys)
        {
            dbCommand.Parameters.Clear();
            var fields = inputFields.Except(keys).Except(systemInsertFields).Union(systemUpdateFields).ToList();
            var sets = fields.Select(f => f + " = " + Value(dbCommand, record, f)).ToList();
            var where = keys.Select(k => k + " = " + Value(dbCommand, record, k)).ToList();
            dbCommand.CommandText = string.Format("UPDATE {0} SET {1} WHERE {2}", table, string.Join(", ", sets), string.Join(" AND ", where));
            int result = dbCommand.ExecuteNonQuery();
            dbCommand.Parameters.Clear();
            return result;
        }

        /// <summary>ConnectionManager からコマンドを作って処理を実行します。</summary>
        public static TResult Run<TResult>(ConnectionManager connectionManager, Func<DbCommand, TResult> action)
        {
            using (DbCommand dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                return action(dbCommand);
            }
        }
    }
}
