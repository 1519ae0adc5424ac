/*
 * Writes chosen columns of one or more RepSheet records back to rep_sheet in a single UPDATE
 * statement. Each updated column gets a CASE on rep_sheet_id with one WHEN per record, and the
 * WHERE clause limits the update to the records' IDs. The column list is the caller's fields minus
 * the primary key and the system registration columns, plus the three system update columns. Those
 * update columns are read from the records like any other field. The other overloads wrap a single
 * record, default to every FieldName column, or open a command on a ConnectionManager connection
 * and dispose it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using Wellarix.BrilaTra.API.Utility;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    partial class RepSheetManager
    {
        // 変更（主キー検索）
        public static int Update(DbCommand dbCommand, IEnumerable<RepSheet> records, IEnumerable<string> inputFields)
        {
            dbCommand.Parameters.Clear();

            // An empty record list sends nothing to the database and reports 0 rows.
            if (!records.Any())
                return 0;

            string commandText = @"
                UPDATE rep_sheet
                   SET {update_field_statements}
                 WHERE rep_sheet_id IN ({rep_sheet_id_placeholders})
            ";

            string partCommandText = @"
                       {update_field} =
                           CASE rep_sheet_id
                               {when_then_statements}
                               ELSE {update_field}
                           END
            ";

            string whenThenStatementCommandText = @"
                               WHEN {rep_sheet_id} THEN {update_field_value}
            ";

            List<string> updateFieldStatements = new List<string>();
            HashSet<string> repSheetIdPlaceholders = new HashSet<string>();

            // 主キーは入力対象から外す（WHEN の比較対象として使うため）
            HashSet<string> updateFields = new HashSet<string>(inputFields);
            // The key stays only in WHEN and WHERE, so the ID itself is never changed by this
            // method.
            updateFields.RemoveWhere(field => field == PrimaryKey);

            // システム登録項目は入力対象外とする
            foreach (string systemInsertField in systemInsertFields) {
                updateFields.Remove(systemInsertField);
            }

            // システム更新項目は入力対象として割り当てる
            foreach (string systemUpdateField in systemUpdateFields) {
                // Because these are always added, the set is never empty and the j == 0 pass below
                // always runs. Callers must fill the system update properties on each record, or
                // those columns are written as null.
                updateFields.Add(systemUpdateField);
            }

            for (int j = 0; j < updateFields.Count(); j++)
            {
                string updateField = updateFields.ElementAt(j);
                // First takes the property whose name matches the converted column name and throws
                // when none matches.
                PropertyInfo property = properties.First(p => p.Name == updateField.ToPascalFromSnake());
                List<string> whenThenStatements = new List<string>();

                // records is enumerated with Count and ElementAt for every field, so it must yield
                // the same items in the same order each time. Record i always pairs with ID
                // parameter rep_sheet_id_i.
                for (int i = 0; i < records.Count(); i++)
                {
                    RepSheet record = records.ElementAt(i);
                    string repSheetIdParameterName = "rep_sheet_id_" + i;
                    string repSheetIdPlaceholder = ":" + repSheetIdParameterName;

                    // rep_sheet_id_placeholders はループ初回だけ実行
                    if (j == 0) {
                        repSheetIdPlaceholders.Add(repSheetIdPlaceholder);
                        // Each record's ID parameter is added once, on the first field's pass, and
                        // every later CASE reuses it.
                        dbCommand.Parameters.Add(DbFactory.CreateParameter(repSheetIdParameterName, record.RepSheetId));
                    }

                    // rep_sheet_id と、指定された項目を更新
                    object fieldValue = property.GetValue(record, null);

                    // A null value is written as the SQL literal null, so no parameter is added
                    // for it.
                    if (fieldValue == null)
                    {
                        string whenThenStatement = whenThenStatementCommandText.Replace("{rep_sheet_id}", repSheetIdPlaceholder).Replace("{update_field_value}", "null");

                        whenThenStatements.Add(whenThenStatement);
                    }
                    else
                    {
                        // For example, field rep_sheet_name over records 0 and 1 gives parameters
                        // rep_sheet_name_0 and rep_sheet_name_1. The clause becomes
                        // "rep_sheet_name = CASE rep_sheet_id WHEN :rep_sheet_id_0 THEN
                        // :rep_sheet_name_0 WHEN :rep_sheet_id_1 THEN :rep_sheet_name_1 ELSE
                        // rep_sheet_name END".
                        string updateFieldParameterName = updateField + "_" + i;
                        string updateFieldPlaceholder = ":" + updateFieldParameterName;
                        string whenThenStatement = whenThenStatementCommandText.Replace("{rep_sheet_id}", repSheetIdPlaceholder).Replace("{update_field_value}", updateFieldPlaceholder);

                        whenThenStatements.Add(whenThenStatement);

                        Type propertyType = property.PropertyType;
                        DbParameter parameter;
                        // The cast picks the DbFactory.CreateParameter overload that matches the
                        // property type; any other type goes through the object overload.
                        if (propertyType == typeof(string))
                            parameter = DbFactory.CreateParameter(updateFieldParameterName, (string)fieldValue);
                        else if (propertyType == typeof(System.Int32))
                            parameter = DbFactory.CreateParameter(updateFieldParameterName, (System.Int32)fieldValue);
                        else if (propertyType == typeof(System.Nullable<System.Int32>))
                            parameter = DbFactory.CreateParameter(updateFieldParameterName, (System.Nullable<System.Int32>)fieldValue);
                        else if (propertyType == typeof(System.Nullable<System.Decimal>))
                            parameter = DbFactory.CreateParameter(updateFieldParameterName, (System.Nullable<System.Decimal>)fieldValue);
                        else if (propertyType == typeof(System.Nullable<System.DateTime>))
                            parameter = DbFactory.CreateParameter(updateFieldParameterName, (System.Nullable<System.DateTime>)fieldValue);
                        else if (propertyType == typeof(byte[]))
                            parameter = DbFactory.CreateParameter(updateFieldParameterName, (byte[])fieldValue);
                        else
                            parameter = DbFactory.CreateParameter(updateFieldParameterName, fieldValue);
                        dbCommand.Parameters.Add(parameter);
                    }
                }

                // ELSE keeps the current value for a row whose ID has no WHEN in this CASE.
                string updateFieldStatement = partCommandText.Replace("{update_field}", updateField).Replace("{when_then_statements}", string.Join(" ", whenThenStatements));

                updateFieldStatements.Add(updateFieldStatement);
            }

            dbCommand.CommandText = commandText.Replace("{update_field_statements}", string.Join(", ", updateFieldStatements)).Replace("{rep_sheet_id_placeholders}", string.Join(", ", repSheetIdPlaceholders));
            // Returns the affected row count that ExecuteNonQuery reports, and IDs with no
            // matching row add nothing to it.
            int result = dbCommand.ExecuteNonQuery();
            // Parameters and text are cleared after running, so the same command can be reused for
            // a following statement.
            dbCommand.Parameters.Clear();
            dbCommand.CommandText = null;

            return result;
        }
        public static int Update(DbCommand dbCommand, IEnumerable<RepSheet> records, params string[] inputFields)
        {
            return Update(dbCommand, records, inputFields.ToList());
        }
        public static int Update(DbCommand dbCommand, IEnumerable<RepSheet> records)
        {
            return Update(dbCommand, records, FieldName.GetAllNames());
        }
        public static int Update(DbCommand dbCommand, RepSheet record, IEnumerable<string> inputFields)
        {
            // A single record goes through the same CASE-based statement, with one WHEN per
            // column.
            return Update(dbCommand, new RepSheet[] { record }, inputFields);
        }
        public static int Update(DbCommand dbCommand, RepSheet record, params string[] inputFields)
        {
            return Update(dbCommand, record, inputFields.ToList());
        }
        public static int Update(DbCommand dbCommand, RepSheet record)
        {
            return Update(dbCommand, record, FieldName.GetAllNames());
        }

        // 複数件変更（主キー検索）
        public static int Update(ConnectionManager connectionManager, IEnumerable<RepSheet> records, IEnumerable<string> inputFields)
        {
            // Only the command created here is disposed; the connection comes from the
            // ConnectionManager.
            using (DbCommand dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                return Update(dbCommand, records, inputFields);
            }
        }
        public static int Update(ConnectionManager connectionManager, IEnumerable<RepSheet> records, params string[] inputFields)
        {
            return Update(connectionManager, records, inputFields.ToList());
        }
        public static int Update(ConnectionManager connectionManager, IEnumerable<RepSheet> records)
        {
            return Update(connectionManager, records, FieldName.GetAllNames());
        }

        // 単一変更（主キー検索）
        public static int Update(ConnectionManager connectionManager, RepSheet record, IEnumerable<string> inputFields)
        {
            // This is the single-record form of the method above, with the same command lifetime.
            using (DbCommand dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                return Update(dbCommand, record, inputFields);
            }
        }
        public static int Update(ConnectionManager connectionManager, RepSheet record, params string[] inputFields)
        {
            return Update(connectionManager, record, inputFields.ToList());
        }
        public static int Update(ConnectionManager connectionManager, RepSheet record)
        {
            return Update(connectionManager, record, FieldName.GetAllNames());
        }
    }
}
