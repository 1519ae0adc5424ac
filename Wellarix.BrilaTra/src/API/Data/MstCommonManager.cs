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
    /// 共通設定マスタテーブル(mst_common)のデータを取り扱うクラス
    /// </summary>
    public static class MstCommonManager
    {
        private static readonly PropertyInfo[] properties = typeof(MstCommon).GetProperties();

        /// <summary>
        /// 検索結果をレコードに変換します(列名はスネークケース、プロパティ名はパスカルケース)。
        /// </summary>
        /// <param name="dbCommand">検索実施用のコマンド</param>
        public static IEnumerable<MstCommon> Select(DbCommand dbCommand)
        {
            return TableMapper.Select<MstCommon>(dbCommand, properties);
        }

        /// <summary>
        /// com_key で検索します。
        /// </summary>
        /// <param name="connectionManager">ConnectionManager</param>
        /// <param name="comKey">共通キー</param>
        /// <param name="outputFields">SELECT文で結果に含める列名(null は全列)</param>
        public static IEnumerable<MstCommon> SelectByKey(ConnectionManager connectionManager, string comKey, IEnumerable<string> outputFields = null)
        {
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                var fields = outputFields == null ? "*" : string.Join(", ", outputFields);
                dbCommand.CommandText = $"SELECT {fields} FROM mst_common WHERE com_key = :com_key ORDER BY com_index, com_id";
                dbCommand.Parameters.Add(DbFactory.CreateParameter("com_key", comKey));
                return Select(dbCommand);
            }
        }
    }

    /// <summary>
    /// DataTable の列をスネークケース→パスカルケースの同名プロパティへ写すテーブルクラス共通処理
    /// </summary>
    internal static class TableMapper
    {
        public static List<T> Select<T>(DbCommand dbCommand, PropertyInfo[] properties) where T : new()
        {
            var records = new List<T>();
            using (var dt = CommandUtility.GetDataSet(dbCommand).Tables[0])
            {
                foreach (DataRow row in dt.Rows)
                {
                    var record = new T();
                    foreach (DataColumn column in dt.Columns)
                    {
                        var property = properties.Single(p => p.Name == CaseStyleConverter.ToPascalFromSnake(column.ColumnName));
                        var value = row[column];
                        if (value is DBNull)
                        {
                            value = null;
                        }
                        else
                        {
                            // DB の数値型(numeric/bigint)をプロパティの型にそろえる
                            var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                            value = Convert.ChangeType(value, type);
                        }
                        property.SetValue(record, value, null);
                    }
                    records.Add(record);
                }
            }
            return records;
        }
    }
}
