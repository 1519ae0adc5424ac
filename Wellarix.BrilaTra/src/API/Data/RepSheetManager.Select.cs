/*
 * Reads rep_sheet rows into RepSheet objects, searching either by rep_sheet_id or by rep_top_id.
 * Every search overload ends in Select(DbCommand). That method runs the prepared command and
 * copies each result column onto the RepSheet property found in the shared properties array. The
 * ID searches build one parameterised IN list and always add the primary key to the requested
 * columns. When no columns are given, they fall back to every FieldName column. ConnectionManager
 * overloads only create a command on the supplied connection and dispose it afterwards. Single-ID
 * overloads wrap the ID in an array and return the first row or null.
 */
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
    partial class RepSheetManager
    {
        // 複数件取得
        public static IEnumerable<RepSheet> Select(DbCommand dbCommand)
        {
            // Every row is copied into this list before the DataTable is disposed, so callers can
            // still enumerate the result after the table and command are gone.
            List<RepSheet> results = new List<RepSheet>();

            // Only the first table of the DataSet from GetDataSet is read, and the command must
            // already carry its CommandText and parameters.
            using (DataTable dataTable = dbCommand.GetDataSet().Tables[0])
            {
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    RepSheet record = new RepSheet();

                    // Only columns present in the result are set, so properties for columns that
                    // were not selected keep their RepSheet defaults.
                    foreach (DataColumn dataColumn in dataTable.Columns)
                    {
                        string fieldName = dataColumn.ColumnName;
                        // Single throws when no property, or more than one, matches the converted
                        // column name, so every selected column must map to exactly one RepSheet
                        // property.
                        PropertyInfo property = properties.Single(p => p.Name == fieldName.ToPascalFromSnake());
                        Type propertyType = property.PropertyType;
                        // The type chain picks a typed Field<T> read. A plain Int32 property needs
                        // a non-null column value, while the nullable types, string and byte[]
                        // take a database null as null.
                        if (propertyType == typeof(string))
                            property.SetValue(record, dataRow.Field<string>(fieldName), null);
                        else if (propertyType == typeof(System.Int32))
                            property.SetValue(record, dataRow.Field<System.Int32>(fieldName), null);
                        else if (propertyType == typeof(System.Nullable<System.Int32>))
                            property.SetValue(record, dataRow.Field<System.Nullable<System.Int32>>(fieldName), null);
                        else if (propertyType == typeof(System.Nullable<System.Decimal>))
                            property.SetValue(record, dataRow.Field<System.Nullable<System.Decimal>>(fieldName), null);
                        else if (propertyType == typeof(System.Nullable<System.DateTime>))
                            property.SetValue(record, dataRow.Field<System.Nullable<System.DateTime>>(fieldName), null);
                        else if (propertyType == typeof(byte[]))
                            property.SetValue(record, dataRow.Field<byte[]>(fieldName), null);
                        else
                            property.SetValue(record, dataRow.Field<object>(fieldName), null);
                    }

                    results.Add(record);
                }
            }

            return results;
        }

        // 複数件取得（主キー検索）
        public static IEnumerable<RepSheet> Select(DbCommand dbCommand, IEnumerable<int> repSheetIds, IEnumerable<string> outputFields)
        {
            // Clearing first means a reused command carries no parameters left over from an
            // earlier call.
            dbCommand.Parameters.Clear();

            string commandText = @"
                SELECT {fields}
                  FROM rep_sheet
                 WHERE rep_sheet_id IN ({rep_sheet_id})
            ";

            // The set drops duplicate column names. Its order is not fixed, which does no harm
            // because rows are mapped back by column name.
            HashSet<string> outputFieldSet = new HashSet<string>(outputFields);
            outputFieldSet.Add(PrimaryKey);  // 主キーは常に取得する

            List<string> placeholderList = new List<string>();
            // The ID sequence is enumerated again by Count and ElementAt on each pass, so it must
            // yield the same items every time.
            for (int i = 0; i < repSheetIds.Count(); i++)
            {
                // The i-th ID becomes parameter rep_sheet_id_i with placeholder :rep_sheet_id_i.
                // For example, IDs {10, 20} give "rep_sheet_id IN (:rep_sheet_id_0,
                // :rep_sheet_id_1)".
                string parameterName = "rep_sheet_id_" + i;
                int repSheetId = repSheetIds.ElementAt(i);
                dbCommand.Parameters.Add(DbFactory.CreateParameter(parameterName, repSheetId));

                string placeholder = ":" + parameterName;
                placeholderList.Add(placeholder);
            }

            // An empty ID list returns an empty result without querying, since it would otherwise
            // leave an empty IN list in the SQL.
            if (placeholderList.Count == 0)
                return new List<RepSheet>();

            // Column names are joined straight into the SQL text, while ID values travel only as
            // parameters.
            dbCommand.CommandText = commandText
                .Replace("{fields}", string.Join(", ", outputFieldSet))
                .Replace("{rep_sheet_id}", string.Join(", ", placeholderList));

            return Select(dbCommand);
        }
        /// <summary>
        /// A call that names no fields binds to the next overload and selects every column. Only an
        /// explicitly empty array reaches here, and then only the primary key is selected.
        /// </summary>
        public static IEnumerable<RepSheet> Select(DbCommand dbCommand, IEnumerable<int> repSheetIds, params string[] outputFields)
        {
            return Select(dbCommand, repSheetIds, outputFields.ToList());
        }
        public static IEnumerable<RepSheet> Select(DbCommand dbCommand, IEnumerable<int> repSheetIds)
        {
            // Defaults to every column listed in FieldName.
            return Select(dbCommand, repSheetIds, FieldName.GetAllNames());
        }

        // 単一取得（主キー検索）
        public static RepSheet Select(DbCommand dbCommand, int repSheetId, IEnumerable<string> outputFields)
        {
            IEnumerable<RepSheet> results = Select(dbCommand, new int[] { repSheetId }, outputFields);
            // A primary-key search is expected to match at most one row, and no match yields null.
            return results.Any() ? results.First() : null;
        }
        public static RepSheet Select(DbCommand dbCommand, int repSheetId, params string[] outputFields)
        {
            return Select(dbCommand, repSheetId, outputFields.ToList());
        }
        public static RepSheet Select(DbCommand dbCommand, int repSheetId)
        {
            return Select(dbCommand, repSheetId, FieldName.GetAllNames());
        }

        // 複数件取得（主キー検索）
        public static IEnumerable<RepSheet> Select(ConnectionManager connectionManager, IEnumerable<int> repSheetIds, IEnumerable<string> outputFields)
        {
            // The command is disposed when the search returns, but the results are already copied
            // into a list and stay usable. Only the command is disposed here, not the connection.
            using (DbCommand dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                return Select(dbCommand, repSheetIds, outputFields);
            }
        }
        public static IEnumerable<RepSheet> Select(ConnectionManager connectionManager, IEnumerable<int> repSheetIds, params string[] outputFields)
        {
            return Select(connectionManager, repSheetIds, outputFields.ToList());
        }
        public static IEnumerable<RepSheet> Select(ConnectionManager connectionManager, IEnumerable<int> repSheetIds)
        {
            return Select(connectionManager, repSheetIds, FieldName.GetAllNames());
        }

        // 単一取得（主キー検索）
        public static RepSheet Select(ConnectionManager connectionManager, int repSheetId, IEnumerable<string> outputFields)
        {
            IEnumerable<RepSheet> results = Select(connectionManager, new int[] { repSheetId }, outputFields);
            return results.Any() ? results.First() : null;
        }
        public static RepSheet Select(ConnectionManager connectionManager, int repSheetId, params string[] outputFields)
        {
            return Select(connectionManager, repSheetId, outputFields.ToList());
        }
        public static RepSheet Select(ConnectionManager connectionManager, int repSheetId)
        {
            return Select(connectionManager, repSheetId, FieldName.GetAllNames());
        }

        // 複数件取得（TOP算定資料ID検索）
        public static IEnumerable<RepSheet> SelectByTop(DbCommand dbCommand, IEnumerable<int> repTopIds, IEnumerable<string> outputFields)
        {
            // Follows the same flow as the rep_sheet_id search but filters on rep_top_id, naming
            // the parameters rep_top_id_i.
            dbCommand.Parameters.Clear();

            string commandText = @"
                SELECT {fields}
                  FROM rep_sheet
                 WHERE rep_top_id IN ({rep_top_id})
            ";

            HashSet<string> outputFieldSet = new HashSet<string>(outputFields);
            outputFieldSet.Add(PrimaryKey);  // 主キーは常に取得する

            List<string> placeholderList = new List<string>();
            for (int i = 0; i < repTopIds.Count(); i++)
            {
                string parameterName = "rep_top_id_" + i;
                int repSheetId = repTopIds.ElementAt(i);
                dbCommand.Parameters.Add(DbFactory.CreateParameter(parameterName, repSheetId));

                string placeholder = ":" + parameterName;
                placeholderList.Add(placeholder);
            }

            // As in the primary-key search, an empty ID list returns an empty result before any
            // SQL is set.
            if (placeholderList.Count == 0)
                return new List<RepSheet>();

            dbCommand.CommandText = commandText
                .Replace("{fields}", string.Join(", ", outputFieldSet))
                .Replace("{rep_top_id}", string.Join(", ", placeholderList));

            return Select(dbCommand);
        }
        public static IEnumerable<RepSheet> SelectByTop(DbCommand dbCommand, IEnumerable<int> repTopIds, params string[] outputFields)
        {
            return SelectByTop(dbCommand, repTopIds, outputFields.ToList());
        }
        public static IEnumerable<RepSheet> SelectByTop(DbCommand dbCommand, IEnumerable<int> repTopIds)
        {
            return SelectByTop(dbCommand, repTopIds, FieldName.GetAllNames());
        }

        // 単一取得（TOP算定資料ID検索）
        public static RepSheet SelectByTop(DbCommand dbCommand, int repTopIds, IEnumerable<string> outputFields)
        {
            IEnumerable<RepSheet> results = SelectByTop(dbCommand, new int[] { repTopIds }, outputFields);
            // Several rows can share one rep_top_id and the query has no ORDER BY. First therefore
            // returns whichever matching row the database returned first, or null when none match.
            return results.Any() ? results.First() : null;
        }
        public static RepSheet SelectByTop(DbCommand dbCommand, int repTopIds, params string[] outputFields)
        {
            return SelectByTop(dbCommand, repTopIds, outputFields.ToList());
        }
        public static RepSheet SelectByTop(DbCommand dbCommand, int repTopIds)
        {
            return SelectByTop(dbCommand, repTopIds, FieldName.GetAllNames());
        }

        // 複数件取得（TOP算定資料ID検索）
        public static IEnumerable<RepSheet> SelectByTop(ConnectionManager connectionManager, IEnumerable<int> repTopIds, IEnumerable<string> outputFields)
        {
            // Only the command created here is disposed; the results are already held in a list.
            using (DbCommand dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                return SelectByTop(dbCommand, repTopIds, outputFields);
            }
        }
        public static IEnumerable<RepSheet> SelectByTop(ConnectionManager connectionManager, IEnumerable<int> repTopIds, params string[] outputFields)
        {
            return SelectByTop(connectionManager, repTopIds, outputFields.ToList());
        }
        public static IEnumerable<RepSheet> SelectByTop(ConnectionManager connectionManager, IEnumerable<int> repTopIds)
        {
            return SelectByTop(connectionManager, repTopIds, FieldName.GetAllNames());
        }

        // 単一取得（TOP算定資料ID検索）
        public static RepSheet SelectByTop(ConnectionManager connectionManager, int repTopIds, IEnumerable<string> outputFields)
        {
            // Applies the same single-row rule as the DbCommand overload: the first of possibly
            // several matches, or null.
            IEnumerable<RepSheet> results = SelectByTop(connectionManager, new int[] { repTopIds }, outputFields);
            return results.Any() ? results.First() : null;
        }
        public static RepSheet SelectByTop(ConnectionManager connectionManager, int repTopIds, params string[] outputFields)
        {
            return SelectByTop(connectionManager, repTopIds, outputFields.ToList());
        }
        public static RepSheet SelectByTop(ConnectionManager connectionManager, int repTopIds)
        {
            return SelectByTop(connectionManager, repTopIds, FieldName.GetAllNames());
        }
    }
}
