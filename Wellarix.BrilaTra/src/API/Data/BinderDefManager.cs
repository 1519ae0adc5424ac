/*
 * Static data-access routines for the binder_def table, each working on a DbCommand supplied by
 * the caller and replacing that command's text and parameters. Select and Count add the caller's
 * where clause to a fixed query that left-joins mst_user twice, bind the caller's named
 * parameters, and read the result through CommandUtility.GetDataSet. SelectById reads one row by
 * key. Insert, Update and Delete run non-queries and return the affected row count.
 * GetNextBinderDefIdSeq takes a new key from a database sequence, which a caller can set as
 * BinderDefId before Insert, because Insert skips ids below 1.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data;
using System.Data.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    public static class BinderDefManager
    {
        /// <summary>
        /// Column names of binder_def as they appear in the SQL below, which can serve as keys for
        /// Update's updateFields, since those keys are written into the SET list exactly as given.
        /// </summary>
        public static class FieldName
        {
            public static readonly string BinderDefId = "binder_def_id";
            public static readonly string BinderName = "binder_name";
            public static readonly string BinderType = "binder_type";
            public static readonly string EditStatusType = "edit_status_type";
            public static readonly string WarningFlg = "warning_flg";
            public static readonly string BinderCreateCondition = "binder_create_condition";
            public static readonly string SysRegistTerm = "sys_regist_term";
            public static readonly string SysRegistUser = "sys_regist_user";
            public static readonly string SysRegistTime = "sys_regist_time";
            public static readonly string SysUpdateTerm = "sys_update_term";
            public static readonly string SysUpdateUser = "sys_update_user";
            public static readonly string SysUpdateTime = "sys_update_time";
        }

        /// <summary>
        /// Public properties of BinderDef, read once when this class is first initialized.
        /// </summary>
        private static readonly PropertyInfo[] properties
            = typeof(BinderDef).GetProperties();

        /// <summary>
        /// Select is an iterator, so the query is built and run only when the result is first
        /// enumerated, not when Select is called. Rows come back without BinderCreateCondition,
        /// which is left out of the select list, but they do carry the two joined user names that
        /// SelectById does not read.
        /// </summary>
        public static IEnumerable<BinderDef> Select(
            DbCommand command, string whereClause,
            Dictionary<string, object> whereParams, string sort,
            int offset = -1, int limit = -1)
        {
            // Each audit user column gets its own alias of mst_user (ru, uu), so the where clause
            // and sort can refer to b, ru or uu. The left joins keep rows whose user id has no
            // match, and the name then comes back as NULL.
            string query = @"
                SELECT
                    b.binder_def_id
                    , b.binder_name
                    , b.binder_type
                    , b.edit_status_type
                    , b.warning_flg
                    , b.sys_regist_term
                    , b.sys_regist_user
                    , b.sys_regist_time
                    , b.sys_update_term
                    , b.sys_update_user
                    , b.sys_update_time
                    , ru.user_name AS sys_regist_user_name
                    , uu.user_name AS sys_update_user_name
                FROM binder_def b
                LEFT OUTER JOIN mst_user ru ON b.sys_regist_user = ru.user_id
                LEFT OUTER JOIN mst_user uu ON b.sys_update_user = uu.user_id";

            // limit,offsetの処理
            string orderBy = string.Empty;
            // sort goes into the SQL as raw text, e.g. "b.binder_name DESC" gives " ORDER BY
            // b.binder_name DESC".
            if (!String.IsNullOrEmpty(sort)) orderBy = String.Format(" ORDER BY {0}", sort);
            // Paging is added only when both offset and limit differ from -1, and it goes after
            // any ORDER BY. For example, sort "b.binder_def_id", offset 20 and limit 10 give "
            // ORDER BY b.binder_def_id OFFSET 20 LIMIT 10". If either value is -1, all matching
            // rows are returned.
            if (offset != -1 && limit != -1) orderBy += String.Format(" OFFSET {0} LIMIT {1}", offset, limit);

            // where句がnull、または空の場合は''にする
            string where = string.IsNullOrEmpty(whereClause) ? string.Empty : string.Format(" WHERE {0}", whereClause);

            // The parts must stay in this order (base query, then WHERE, then ORDER BY and paging)
            // for the statement to be valid.
            command.CommandText = query + where + orderBy;

            // パラメータ生成
            command.Parameters.Clear();
            // whereParams may be null when the where clause has no placeholders. Each key becomes
            // a parameter name and must match a placeholder written in whereClause.
            if (whereParams != null)
            {
                foreach (var p in whereParams)
                {
                    command.Parameters.Add(DbFactory.CreateParameter(p.Key, p.Value));
                }
            }

            // The numeric flag columns arrive as decimal and are narrowed with decimal.ToInt32,
            // which throws OverflowException on values outside the int range. The binder name cast
            // throws InvalidCastException if it holds NULL; the audit columns and the two joined
            // user names are read as null or empty instead.
            using (var dt = CommandUtility.GetDataSet(command).Tables[0])
            {
                // The whole result set is already loaded into the DataTable, so the command is
                // free once the first row has been yielded.
                foreach (DataRow dr in dt.Rows)
                {
                    yield return new BinderDef
                    {
                        BinderDefId = (int)dr["binder_def_id"],
                        BinderName = (string)dr["binder_name"],
                        BinderType = decimal.ToInt32((decimal)dr["binder_type"]),
                        EditStatusType = decimal.ToInt32((decimal)dr["edit_status_type"]),
                        WarningFlg = decimal.ToInt32((decimal)dr["warning_flg"]),
                        SysRegistTerm = dr["sys_regist_term"] as string,
                        SysRegistUser = dr["sys_regist_user"] as string,
                        SysRegistTime = dr["sys_regist_time"] as DateTime?,
                        SysUpdateTerm = dr["sys_update_term"] as string,
                        SysUpdateUser = dr["sys_update_user"] as string,
                        SysUpdateTime = dr["sys_update_time"] as DateTime?,
                        SysRegistUserName = dr["sys_regist_user_name"] != DBNull.Value ? (string)dr["sys_regist_user_name"] : string.Empty,
                        SysUpdateUserName = dr["sys_update_user_name"] != DBNull.Value ? (string)dr["sys_update_user_name"] : string.Empty
                    };
                }
            }
        }

        /// <summary>
        /// Uses the same FROM and joins as Select, so a where clause and parameters written for
        /// Select also work here. Sort and paging have no effect on the total, which makes this
        /// suitable for counting all pages.
        /// </summary>
        public static int Count(
            DbCommand command, string whereClause, Dictionary<string, object> whereParams)
        {
            string query = @"
                SELECT count(*) FROM binder_def b
                LEFT OUTER JOIN mst_user ru ON b.sys_regist_user = ru.user_id
                LEFT OUTER JOIN mst_user uu ON b.sys_update_user = uu.user_id";

            command.CommandText = string.IsNullOrEmpty(whereClause) ? query
                : String.Format("{0} WHERE {1}", query, whereClause);

            command.Parameters.Clear();
            if (whereParams != null)
            {
                foreach (var p in whereParams)
                {
                    command.Parameters.Add(DbFactory.CreateParameter(p.Key, p.Value));
                }
            }

            using (var dt = CommandUtility.GetDataSet(command).Tables[0])
            {
                // The count is read through its string form, so whatever numeric type the provider
                // returns becomes an int. For example, "42" gives 42, and a count beyond the int
                // range throws.
                return int.Parse(dt.Rows[0][0].ToString());
            }
        }

        /// <summary>
        /// Opens the manager's connection only if it is not already open and does not close it
        /// afterwards. Builds its own command, which is disposed when the lookup finishes.
        /// </summary>
        public static BinderDef SelectById(
            ConnectionManager connectionManager, int binderDefId)
        {
            if (connectionManager.GetConnection().State != System.Data.ConnectionState.Open)
            {
                connectionManager.GetConnection().Open();
            }

            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                return SelectById(command, binderDefId);
            }
        }

        /// <summary>
        /// Unlike Select, this reads binder_create_condition but does no user join, so the
        /// user-name properties keep their defaults. Returns null when no row has the id.
        /// </summary>
        public static BinderDef SelectById(
            DbCommand command, int binderDefId)
        {
            string query = @"
                SELECT
                    binder_def_id
                    , binder_name
                    , binder_type
                    , edit_status_type
                    , warning_flg
                    , binder_create_condition
                    , sys_regist_term
                    , sys_regist_user
                    , sys_regist_time
                    , sys_update_term
                    , sys_update_user
                    , sys_update_time
                FROM binder_def
                WHERE binder_def_id = :binder_def_id";

            command.CommandText = query;
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("binder_def_id", binderDefId));

            using (var dt = CommandUtility.GetDataSet(command).Tables[0])
            {
                // Only the first row is used; with an equality match on the key, at most one row
                // is expected.
                if (dt.Rows.Count > 0)
                {
                    return new BinderDef
                    {
                        BinderDefId = (int)dt.Rows[0]["binder_def_id"],
                        BinderName = (string)dt.Rows[0]["binder_name"],
                        BinderType = decimal.ToInt32((decimal)dt.Rows[0]["binder_type"]),
                        EditStatusType = decimal.ToInt32((decimal)dt.Rows[0]["edit_status_type"]),
                        WarningFlg = decimal.ToInt32((decimal)dt.Rows[0]["warning_flg"]),
                        BinderCreateCondition = (dt.Rows[0]["binder_create_condition"] != DBNull.Value) 
                            ? (string)dt.Rows[0]["binder_create_condition"] : null,
                        SysRegistTerm = dt.Rows[0]["sys_regist_term"] as string,
                        SysRegistUser = dt.Rows[0]["sys_regist_user"] as string,
                        SysRegistTime = dt.Rows[0]["sys_regist_time"] as DateTime?,
                        SysUpdateTerm = dt.Rows[0]["sys_update_term"] as string,
                        SysUpdateUser = dt.Rows[0]["sys_update_user"] as string,
                        SysUpdateTime = dt.Rows[0]["sys_update_time"] as DateTime?
                    };
                }
            }

            return null;
        }

        /// <summary>
        /// Builds the SET list from the dictionary, e.g. {binder_name: "A", warning_flg: 1} gives
        /// "binder_name = :binder_name,warning_flg = :warning_flg". Each key is written into the
        /// SQL text and is also used as the parameter name, so keys must be real column names.
        /// Returns the number of rows changed, which is 0 when the id does not exist.
        /// </summary>
        public static int Update(
            DbCommand command, int binderDefId, Dictionary<string, object> updateFields)
        {
            string query = @"
                UPDATE binder_def
                   SET {0}
                 WHERE binder_def_id = :binder_def_id";

            // The key parameter is added before the field parameters and is bound under the same
            // name as the :binder_def_id placeholder.
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("binder_def_id", binderDefId));

            var list = new List<string>();
            foreach (var field in updateFields)
            {
                list.Add(string.Format("{0} = :{0}", field.Key));
                command.Parameters.Add(DbFactory.CreateParameter(field.Key, field.Value));
            }
            command.CommandText = String.Format(query, String.Join(",", list));

            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Returns the number of rows deleted, which is 0 when no row has the id.
        /// </summary>
        public static int Delete(DbCommand command, int binderDefId)
        {
            command.CommandText = @"DELETE FROM binder_def WHERE binder_def_id = :binder_def_id";

            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("binder_def_id", binderDefId));

            return command.ExecuteNonQuery();
        }

        public static int Insert(DbCommand command, BinderDef binderDef)
        {
            // A null definition or an id below 1 returns 0 without touching the command. Callers
            // therefore get a key (for example from GetNextBinderDefIdSeq) before inserting, and
            // cannot tell this case apart from an insert that wrote no rows.
            if (binderDef == null || binderDef.BinderDefId < 1) { return 0; }

            string query = @"
                INSERT INTO binder_def (
                    binder_def_id
                  , binder_name
                  , binder_type
                  , edit_status_type
                  , warning_flg
                  , binder_create_condition
                  , sys_regist_term
                  , sys_regist_user
                  , sys_regist_time
                  , sys_update_term
                  , sys_update_user
                  , sys_update_time
                 ) VALUES (
                    :binder_def_id
                  , :binder_name
                  , :binder_type
                  , :edit_status_type
                  , :warning_flg
                  , :binder_create_condition
                  , :sys_regist_term
                  , :sys_regist_user
                  , :sys_regist_time
                  , :sys_update_term
                  , :sys_update_user
                  , :sys_update_time
                )";

            // パラメータ生成
            command.Parameters.Clear();
            // One parameter per column of the INSERT, with names that match the placeholders.
            // Values are passed as they come, including null strings and times.
            command.Parameters.Add(DbFactory.CreateParameter("binder_def_id", binderDef.BinderDefId));
            command.Parameters.Add(DbFactory.CreateParameter("binder_name", binderDef.BinderName));
            command.Parameters.Add(DbFactory.CreateParameter("binder_type", binderDef.BinderType));
            command.Parameters.Add(DbFactory.CreateParameter("edit_status_type", binderDef.EditStatusType));
            command.Parameters.Add(DbFactory.CreateParameter("warning_flg", binderDef.WarningFlg));
            command.Parameters.Add(DbFactory.CreateParameter("binder_create_condition", binderDef.BinderCreateCondition));
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", binderDef.SysRegistTerm));
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", binderDef.SysRegistUser));
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", binderDef.SysRegistTime));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", binderDef.SysUpdateTerm));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", binderDef.SysUpdateUser));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_time", binderDef.SysUpdateTime));

            command.CommandText = query;
            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Each call advances binder_def_binder_def_id_seq, so the number is used up even if no row
        /// is later inserted with it.
        /// </summary>
        public static int GetNextBinderDefIdSeq(DbCommand command)
        {
            int nextval = 0;
            // Clears parameters left over from an earlier use of the command, since this query
            // takes none.
            command.Parameters.Clear();
            command.CommandText = "SELECT nextval('binder_def_binder_def_id_seq')";
            using (DataSet ds = CommandUtility.GetDataSet(command))
            {
                // The sequence value is read through its string form, the same way as in Count.
                nextval = int.Parse(ds.Tables[0].Rows[0][0].ToString());
            }
            return nextval;
        } 
    }
}
