/*
 * Reads rows of the mst_group table into MstGroup objects through a caller's DbCommand. The Select
 * overloads build SQL text either from a list of group ids, each bound as its own numbered
 * parameter, or from a caller's WHERE clause with optional sort and paging, and always add
 * group_id to the selected columns. Every Select overload ends in the core Select(DbCommand),
 * which maps each result column to the MstGroup property whose name matches the converted column
 * name. The ConnectionManager overloads create and dispose a command on the manager's connection
 * and delegate to the DbCommand overloads. Count runs COUNT(*) with the same WHERE handling, and
 * FieldName supplies the column names, with GetAllNames enumerating them for all-column queries.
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
    /// <summary>
    /// Keeps no per-call state; each method works only on the command it is given, so callers can
    /// reuse one command across calls.
    /// </summary>
    public static class MstGroupManager
    {
        #region Propertys and Methods

        /// <summary>
        /// Reflected once per type load and then scanned by name for every cell read in the core
        /// Select.
        /// </summary>
        private static readonly PropertyInfo[] properties = typeof(MstGroup).GetProperties();

        /// <summary>
        /// Names of the three registration audit columns, held in a set for lookup by name.
        /// </summary>
        private static readonly IEnumerable<string> systemInsertFields = new HashSet<string>
        {
            FieldName.SysRegistTerm,
            FieldName.SysRegistUser,
            FieldName.SysRegistTime
        };

        /// <summary>
        /// Names of the three update audit columns, matching the registration set above.
        /// </summary>
        private static readonly IEnumerable<string> systemUpdateFields = new HashSet<string>
        {
            FieldName.SysUpdateTerm,
            FieldName.SysUpdateUser,
            FieldName.SysUpdateTime
        };

        /// <summary>
        /// Added to every field list before a query, so each returned MstGroup carries its GroupId,
        /// the value MstGroupEqualityComparer compares on.
        /// </summary>
        public static readonly string PrimaryKey = FieldName.GroupId;

        /// <summary>
        /// Executes whatever text and parameters the command already holds and reads the first
        /// table of the result. For each row a new MstGroup is filled one column at a time;
        /// properties whose columns were not selected keep their default values.
        /// </summary>
        public static IEnumerable<MstGroup> Select(DbCommand dbCommand)
        {
            var data = new List<MstGroup>();
            // The using block disposes the DataTable, but every value has already been copied into
            // the list, so the returned records outlive it.
            using (var result = dbCommand.GetDataSet().Tables[0])
            {
                var columns = result.Columns;
                foreach (DataRow row in result.Rows)
                {
                    var recode = new MstGroup();
                    foreach (DataColumn column in result.Columns)
                    {
                        var fieldName = column.ColumnName;
                        // Each column name, passed through CaseStyleConverter.ToPascalFromSnake,
                        // must equal exactly one MstGroup property name, or Single throws and the
                        // whole read fails.
                        var propertie = properties.Single(p => p.Name == CaseStyleConverter.ToPascalFromSnake(fieldName));
                        var propertieType = propertie.PropertyType;

                        // Typed Field calls turn DBNull into null for string and the nullable
                        // types, while Field<int> throws on DBNull, so a non-nullable int property
                        // needs a column that never holds NULL.
                        if (propertieType == typeof(string))
                            propertie.SetValue(recode, row.Field<string>(fieldName), null);
                        else if (propertieType == typeof(int))
                            propertie.SetValue(recode, row.Field<int>(fieldName), null);
                        else if (propertieType == typeof(int?))
                            propertie.SetValue(recode, row.Field<int?>(fieldName), null);
                        else if (propertieType == typeof(decimal?))
                            propertie.SetValue(recode, row.Field<decimal?>(fieldName), null);
                        else if (propertieType == typeof(DateTime?))
                            propertie.SetValue(recode, row.Field<DateTime?>(fieldName), null);
                        else
                            propertie.SetValue(recode, row.Field<object>(fieldName), null);
                    }
                    data.Add(recode);
                }
            }
            // The list is fully built before return, so clearing or disposing the command
            // afterward does not affect the result.
            return data;
        }

        /// <summary>
        /// Selects the rows whose group_id is in groupIds, returning only the requested columns
        /// plus group_id. Parameters are cleared first, so anything a caller left on the command is
        /// dropped.
        /// </summary>
        public static IEnumerable<MstGroup> Select(DbCommand dbCommand, IEnumerable<int> groupIds, IEnumerable<string> outputFields)
        {
            dbCommand.Parameters.Clear();

            string sqlSelect = @"
                SELECT {fields}
                  FROM mst_group
                 WHERE group_id IN ({group_id})
            ";

            // Duplicate names are removed so no column is selected twice; the column order in
            // SELECT does not matter because values are mapped by name.
            var fields = new HashSet<string>(outputFields);//重複する要素を除去
            // Adding the key is a no-op when the caller already asked for it.
            fields.Add(PrimaryKey);

            var keys = new List<string>();

            // Each id gets its own parameter, so ids [5, 9] register group_id_0 = 5 and group_id_1
            // = 9 and yield the IN list ":group_id_0, :group_id_1".
            for (var groupIdIdx = 0; groupIdIdx < groupIds.Count(); groupIdIdx++)
            {
                var paramName = "group_id_" + groupIdIdx;
                var groupId = groupIds.ElementAt(groupIdIdx);
                dbCommand.Parameters.Add(DbFactory.CreateParameter(paramName, groupId));

                // Only the SQL text carries the colon prefix; the parameter itself is registered
                // under the bare name.
                var paramNameWithPlaceHolder = ":" + paramName;
                keys.Add(paramNameWithPlaceHolder);
            }

            // Field names are joined into the SQL text directly, so they must be column names,
            // never user input. With an empty groupIds the IN list holds only NULL, which matches no rows.
            dbCommand.CommandText = sqlSelect.Replace("{fields}", string.Join(", ", fields))
                                    .Replace("{group_id}", keys.Count == 0 ? "NULL" : string.Join(", ", keys));

            var result = Select(dbCommand);
            // Resetting parameters and text lets the same command be reused by the next call
            // without stale bindings.
            dbCommand.Parameters.Clear();
            dbCommand.CommandText = null;
            return result;
        }

        /// <summary>
        /// Converts the params array to a list so the call reaches the IEnumerable&lt;string&gt;
        /// overload instead of resolving back to this one.
        /// </summary>
        public static IEnumerable<MstGroup> Select(DbCommand dbCommand, IEnumerable<int> groupIds, params string[] outputFields)
        {
            return Select(dbCommand, groupIds, outputFields.ToList());
        }

        /// <summary>
        /// Uses every FieldName column, so each of those names needs a matching MstGroup property
        /// or the core Select throws.
        /// </summary>
        public static IEnumerable<MstGroup> Select(DbCommand dbCommand, IEnumerable<int> groupIds)
        {
            return Select(dbCommand, groupIds, FieldName.GetAllNames());
        }

        /// <summary>
        /// Creates a command on the manager's connection and delegates; the using block disposes
        /// only the command, and the already filled list is returned unaffected.
        /// </summary>
        public static IEnumerable<MstGroup> Select(ConnectionManager connectionManager, IEnumerable<int> groupIds, IEnumerable<string> outputFields)
        {
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                return Select(dbCommand, groupIds, outputFields);
            }
        }

        /// <summary>
        /// Params form of the overload above, converted to a list for the same reason as the
        /// DbCommand version.
        /// </summary>
        public static IEnumerable<MstGroup> Select(ConnectionManager connectionManager, IEnumerable<int> groupIds, params string[] outputFields)
        {
            return Select(connectionManager, groupIds, outputFields.ToList());
        }

        /// <summary>
        /// All-columns form, using FieldName.GetAllNames as the DbCommand version does.
        /// </summary>
        public static IEnumerable<MstGroup> Select(ConnectionManager connectionManager, IEnumerable<int> groupIds)
        {
            return Select(connectionManager, groupIds, FieldName.GetAllNames());
        }

        /// <summary>
        /// Builds a query from a raw WHERE clause and optional raw sort text, binding whereParams
        /// as named parameters. Both strings go into the SQL as written, so values belong in
        /// whereParams, whose keys must match the placeholders used in the clause.
        /// </summary>
        public static IEnumerable<MstGroup> Select(DbCommand dbCommand, string whereClause, Dictionary<string, object> whereParams
            , IEnumerable<string> outputFields, string sort = null, int offset = -1, int limit = -1)
        {
            dbCommand.Parameters.Clear();

            string sqlSelect = @"
                SELECT {fields}
                  FROM mst_group
                  {where}
                  {orderby}
            ";

            var fields = new HashSet<string>(outputFields);//重複する要素を除去
            fields.Add(PrimaryKey);
            // A null or empty clause leaves out WHERE entirely, so every row of mst_group is
            // returned.
            var where = string.IsNullOrEmpty(whereClause) ? string.Empty : $" WHERE {whereClause}";
            var orderby = string.Empty;
            if (!string.IsNullOrEmpty(sort)) orderby = $" ORDER BY {sort}";
            // Paging is added only when both values are set: offset 20 and limit 10 append "
            // OFFSET 20 LIMIT 10", while setting just one of them adds nothing. Without a sort,
            // the paging text stands alone in the orderby slot.
            if (offset != -1 && limit != -1) orderby += $" OFFSET {offset} LIMIT {limit}";

            dbCommand.CommandText = sqlSelect.Replace("{fields}", string.Join(", ", fields))
                .Replace("{where}", where)
                .Replace("{orderby}", orderby);

            // Null whereParams is allowed for clauses without placeholders; each key is used
            // unchanged as the parameter name.
            if (whereParams != null)
            {
                foreach (var parm in whereParams)
                {
                    dbCommand.Parameters.Add(DbFactory.CreateParameter(parm.Key, parm.Value));
                }
            }

            var result = Select(dbCommand);
            // Cleared after the read for the same reuse reason as in the group id overload.
            dbCommand.Parameters.Clear();
            dbCommand.CommandText = null;
            return result;

        }

        /// <summary>
        /// Connection-based wrapper that creates, uses and disposes its own command, passing sort
        /// and paging through unchanged.
        /// </summary>
        public static IEnumerable<MstGroup> Select(ConnectionManager connectionManager, string whereClause, Dictionary<string, object> whereParams
            , IEnumerable<string> outputFields, string sort = null, int offset = -1, int limit = -1)
        {
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                return Select(dbCommand, whereClause, whereParams, outputFields, sort, offset, limit);
            }
        }

        /// <summary>
        /// Counts rows matching the same kind of raw WHERE clause and named parameters as the
        /// clause-based Select. Unlike the Select builders, it leaves its command text and
        /// parameters on the command after running.
        /// </summary>
        public static int Count(DbCommand dbCommand, string whereClause, Dictionary<string, object> whereParams)
        {
            var sqlSelect = "SELECT COUNT(*) FROM mst_group {where}";
            var where = string.IsNullOrEmpty(whereClause) ? string.Empty : $" WHERE {whereClause}";

            dbCommand.CommandText = sqlSelect.Replace("{where}", where);

            // Clearing after the text is set still happens before execution, so only the
            // parameters added below are bound.
            dbCommand.Parameters.Clear();
            if (whereParams != null)
            {
                foreach (var parm in whereParams)
                {
                    dbCommand.Parameters.Add(DbFactory.CreateParameter(parm.Key, parm.Value));
                }
            }

            using (var result = dbCommand.GetDataSet().Tables[0])
            {
                // The first cell is parsed through its string form, so it does not depend on the
                // numeric type the provider returns for COUNT(*); a count above int.MaxValue makes
                // int.Parse throw.
                return int.Parse(result.Rows[0][0].ToString());
            }
        }
        #endregion

        /// <summary>
        /// Column names of mst_group as static string fields; adding a field here adds that column
        /// to every all-columns query.
        /// </summary>
        public static class FieldName
        {
            public static IEnumerable<string> GetAllNames()
            {
                // GetFields returns the public fields, all of them static strings here, so
                // GetValue(null) can read each one; the LINQ Select is lazy and reads them again
                // each time the result is enumerated.
                var fields = typeof(FieldName).GetFields();
                return fields.Select(f => f.GetValue(null).ToString());
            }

            /// <summary>グループID</summary>
            public static readonly string GroupId = "group_id";
            /// <summary>グループ名</summary>
            public static readonly string GroupName = "group_name";
            /// <summary>上位グループID</summary>
            public static readonly string UpperGroupId = "upper_group_id";
            /// <summary>グループID経路</summary>
            public static readonly string GroupIdPath = "group_id_path";
            /// <summary>グループ名経路</summary>
            public static readonly string GroupNamePath = "group_name_path";
            /// <summary>マスター参照権限</summary>
            public static readonly string RoleMstRead = "role_mst_read";
            /// <summary>マスター更新権限</summary>
            public static readonly string RoleMstUpdate = "role_mst_update";
            /// <summary>マスター追加権限</summary>
            public static readonly string RoleMstCreate = "role_mst_create";
            /// <summary>マスター削除権限</summary>
            public static readonly string RoleMstDelete = "role_mst_delete";
            /// <summary>定型文章参照権限</summary>
            public static readonly string RoleDefRead = "role_def_read";
            /// <summary>定型文章更新権限</summary>
            public static readonly string RoleDefUpdate = "role_def_update";
            /// <summary>定型文章追加権限</summary>
            public static readonly string RoleDefCreate = "role_def_create";
            /// <summary>定型文章削除権限</summary>
            public static readonly string RoleDefDelete = "role_def_delete";
            /// <summary>帳票追加権限</summary>
            public static readonly string RoleRepCreate = "role_rep_create";
            /// <summary>帳票参照権限</summary>
            public static readonly string RoleRepRead = "role_rep_read";
            /// <summary>帳票更新権限</summary>
            public static readonly string RoleRepUpdate = "role_rep_update";
            /// <summary>帳票削除権限</summary>
            public static readonly string RoleRepDelete = "role_rep_delete";
            /// <summary>グループ備考</summary>
            public static readonly string GroupRemarks = "group_remarks";
            /// <summary>削除フラグ</summary>
            public static readonly string Deleted = "deleted";
            /// <summary>登録端末</summary>
            public static readonly string SysRegistTerm = "sys_regist_term";
            /// <summary>登録ユーザー</summary>
            public static readonly string SysRegistUser = "sys_regist_user";
            /// <summary>登録日時</summary>
            public static readonly string SysRegistTime = "sys_regist_time";
            /// <summary>更新端末</summary>
            public static readonly string SysUpdateTerm = "sys_update_term";
            /// <summary>更新ユーザー</summary>
            public static readonly string SysUpdateUser = "sys_update_user";
            /// <summary>更新日時</summary>
            public static readonly string SysUpdateTime = "sys_update_time";
            /// <summary>施工計画図書参照権限</summary>
            public static readonly string RoleLibraryRead = "role_library_read";
            /// <summary>施工計画図書更新権限</summary>
            public static readonly string RoleLibraryUpdate = "role_library_update";
            /// <summary>施工計画図書追加権限</summary>
            public static readonly string RoleLibraryCreate = "role_library_create";
            /// <summary>施工計画図書削除権限</summary>
            public static readonly string RoleLibraryDelete = "role_library_delete";
            /// <summary>施工情報参照権限</summary>
            public static readonly string RoleScheduleRead = "role_schedule_read";
            /// <summary>施工情報更新権限</summary>
            public static readonly string RoleScheduleUpdate = "role_schedule_update";
            /// <summary>施工情報追加権限</summary>
            public static readonly string RoleScheduleCreate = "role_schedule_create";
            /// <summary>施工情報削除権限</summary>
            public static readonly string RoleScheduleDelete = "role_schedule_delete";
            /// <summary>カスタムテーブル参照権限</summary>
            public static readonly string RoleCustomTableRead = "role_custom_table_read";
            /// <summary>カスタムテーブル更新権限</summary>
            public static readonly string RoleCustomTableUpdate = "role_custom_table_update";
            /// <summary>カスタムテーブル追加権限</summary>
            public static readonly string RoleCustomTableCreate = "role_custom_table_create";
            /// <summary>カスタムテーブル削除権限</summary>
            public static readonly string RoleCustomTableDelete = "role_custom_table_delete";
            /// <summary>ユーザーマスター参照権限</summary>
            public static readonly string RoleMstUserRead = "role_mst_user_read";
            /// <summary>ユーザーマスター更新権限</summary>
            public static readonly string RoleMstUserUpdate = "role_mst_user_update";
            /// <summary>ユーザーマスター追加権限</summary>
            public static readonly string RoleMstUserCreate = "role_mst_user_create";
            /// <summary>ユーザーマスター削除権限</summary>
            public static readonly string RoleMstUserDelete = "role_mst_user_delete";
            /// <summary>端末マスター参照権限</summary>
            public static readonly string RoleMstTerminalRead = "role_mst_terminal_read";
            /// <summary>端末マスター更新権限</summary>
            public static readonly string RoleMstTerminalUpdate = "role_mst_terminal_update";
            /// <summary>端末マスター追加権限</summary>
            public static readonly string RoleMstTerminalCreate = "role_mst_terminal_create";
            /// <summary>端末マスター削除権限</summary>
            public static readonly string RoleMstTerminalDelete = "role_mst_terminal_delete";
            /// <summary>基本設定参照権限</summary>
            public static readonly string RoleMstSystemRead = "role_mst_system_read";
            /// <summary>基本設定更新権限</summary>
            public static readonly string RoleMstSystemUpdate = "role_mst_system_update";
            /// <summary>基本設定追加権限</summary>
            public static readonly string RoleMstSystemCreate = "role_mst_system_create";
            /// <summary>基本設定削除権限</summary>
            public static readonly string RoleMstSystemDelete = "role_mst_system_delete";
            /// <summary>データ管理参照権限</summary>
            public static readonly string RoleMstDataRead = "role_mst_data_read";
            /// <summary>データ管理更新権限</summary>
            public static readonly string RoleMstDataUpdate = "role_mst_data_update";
            /// <summary>データ管理追加権限</summary>
            public static readonly string RoleMstDataCreate = "role_mst_data_create";
            /// <summary>データ管理削除権限</summary>
            public static readonly string RoleMstDataDelete = "role_mst_data_delete";
            /// <summary>定型文章管理参照権限</summary>
            public static readonly string RoleDefReadManager = "role_def_read_manager";
            /// <summary>定型文章管理更新権限</summary>
            public static readonly string RoleDefUpdateManager = "role_def_update_manager";
            /// <summary>定型文章管理削除権限</summary>
            public static readonly string RoleDefDeleteManager = "role_def_delete_manager";
            /// <summary>帳票管理参照権限</summary>
            public static readonly string RoleRepReadManager = "role_rep_read_manager";
            /// <summary>帳票管理更新権限</summary>
            public static readonly string RoleRepUpdateManager = "role_rep_update_manager";
            /// <summary>帳票管理削除権限</summary>
            public static readonly string RoleRepDeleteManager = "role_rep_delete_manager";
            /// <summary>帳票スーパー管理権限</summary>
            public static readonly string RoleRepSuperManager = "role_rep_super_manager";
            /// <summary>データ出力権限</summary>
            public static readonly string RoleDataOutput = "role_data_output";
            /// <summary>自動生成権限</summary>
            public static readonly string RoleAutoGenerate = "role_auto_generate";
            /// <summary>ラベル管理参照権限</summary>
            public static readonly string RoleLabelReadManager = "role_label_read_manager";
            /// <summary>ラベル管理作成権限</summary>
            public static readonly string RoleLabelCreateManager = "role_label_create_manager";
            /// <summary>ラベル管理更新権限</summary>
            public static readonly string RoleLabelUpdateManager = "role_label_update_manager";
            /// <summary>ラベル管理削除権限</summary>
            public static readonly string RoleLabelDeleteManager = "role_label_delete_manager";
            /// <summary>カスタムメニュー参照権限</summary>
            public static readonly string RoleCustomMenuRead = "role_custom_menu_read";
            /// <summary>カスタムメニュー更新権限</summary>
            public static readonly string RoleCustomMenuUpdate = "role_custom_menu_update";
            /// <summary>定型文章承認権限</summary>
            public static readonly string RoleDefApprove = "role_def_approve";
            /// <summary>システムキー</summary>
            public static readonly string SystemKey = "system_key";
            /// <summary>API実行権限</summary>
            public static readonly string RoleApiExecute = "role_api_execute";
            /// <summary>ラベル関連データ管理画面　参照権限</summary>
            public static readonly string RoleBinderRead = "role_binder_read";
            /// <summary>ラベル関連データ管理画面　更新権限</summary>
            public static readonly string RoleBinderUpdate = "role_binder_update";
            /// <summary>ラベル関連データ管理画面　削除権限</summary>
            public static readonly string RoleBinderDelete = "role_binder_delete";
            /// <summary>工事帳票不備検知　参照権限</summary>
            public static readonly string RoleIrfdRead = "role_irfd_read";
            /// <summary>工事帳票不備検知　更新権限</summary>
            public static readonly string RoleIrfdUpdate = "role_irfd_update";
            /// <summary>工事帳票不備検知のテンプレートID</summary>
            public static readonly string IrfdTemplateId = "irfd_template_id";
        }
    }
}
