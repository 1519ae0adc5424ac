/*
 * Reads, deletes and inserts rows of binder_def_dest, each of which pairs a binder definition id
 * with a def_top_org value. Each method takes a caller's command and overwrites its CommandText
 * and parameter list, so one command can be reused for successive calls. The ConnectionManager
 * overload builds its own command on the shared connection and copies the lazy result into a list
 * before disposing that command. The selects turn rows from CommandUtility.GetDataSet into
 * BinderDefDest objects. Delete and Insert return the ExecuteNonQuery row count.
 */
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// The class has no fields, so calls share nothing except the command or connection the caller
    /// passes in.
    /// </summary>
    public static class BinderDefDestManager
    {
        /// <summary>
        /// Opens the shared connection if needed and leaves it open. The result is read in full
        /// before the command is disposed.
        /// </summary>
        public static IEnumerable<BinderDefDest> SelectByBinderDefId(ConnectionManager connectionManager, int binderDefId)
        {
            // Any state but Open, such as Closed, leads to Open(). An already open connection is
            // used as it is, and nothing here closes it afterwards.
            if (connectionManager.GetConnection().State != System.Data.ConnectionState.Open)
            {
                connectionManager.GetConnection().Open();
            }

            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                // Wrapping the iterator in a new List enumerates it fully here. If the iterator
                // itself were returned, the query would run only after the using block had
                // disposed the command.
                return new List<BinderDefDest>(SelectByBinderDefId(command, binderDefId));
            }
        }

        /// <summary>
        /// Lazy iterator; the query runs on first enumeration, so the command must still be usable
        /// then. An unknown id gives an empty sequence.
        /// </summary>
        public static IEnumerable<BinderDefDest> SelectByBinderDefId(DbCommand command, int binderDefId)
        {
            // The row mapping below reads these column names, so a column renamed in this list
            // must also be renamed there.
            string query = @"
                SELECT
                    binder_def_id
                    , def_top_org
                    , sys_regist_term
                    , sys_regist_user
                    , sys_regist_time
                    , sys_update_term
                    , sys_update_user
                    , sys_update_time
                FROM binder_def_dest
                WHERE binder_def_id = :binder_def_id";

            // Because the method is an iterator, even these assignments run only on first
            // enumeration. Clearing first drops parameters left by an earlier call on the same
            // command, so only binder_def_id is bound.
            command.CommandText = query;
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("binder_def_id", binderDefId));

            // A NULL in any of the audit columns is read as null.
            using (var dt = CommandUtility.GetDataSet(command).Tables[0])
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // BinderDefId and DefTopOrg are unboxed with direct int casts, so a NULL or a
                    // non-int value in either column throws InvalidCastException during
                    // enumeration.
                    yield return new BinderDefDest
                    {
                        BinderDefId = (int)dr["binder_def_id"],
                        DefTopOrg = (int)dr["def_top_org"],
                        SysRegistTerm = dr["sys_regist_term"] as string,
                        SysRegistUser = dr["sys_regist_user"] as string,
                        SysRegistTime = dr["sys_regist_time"] as DateTime?,
                        SysUpdateTerm = dr["sys_update_term"] as string,
                        SysUpdateUser = dr["sys_update_user"] as string,
                        SysUpdateTime = dr["sys_update_time"] as DateTime?,
                    };
                }
            }
        }

        /// <summary>
        /// Reverse lookup: the binder definitions allowed to hold the given template.
        /// </summary>
        public static IEnumerable<BinderDefDest> SelectByDefTopOrg(DbCommand command, int defTopOrg)
        {
            // The column list and mapping are the same as in SelectByBinderDefId; only the filter
            // column differs. For example, defTopOrg 5 yields one object per binder_def_id linked
            // to 5.
            string query = @"
                SELECT
                    binder_def_id
                    , def_top_org
                    , sys_regist_term
                    , sys_regist_user
                    , sys_regist_time
                    , sys_update_term
                    , sys_update_user
                    , sys_update_time
                FROM binder_def_dest
                WHERE def_top_org = :def_top_org";

            command.CommandText = query;
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("def_top_org", defTopOrg));

            // The DataTable is disposed when enumeration ends or when the caller stops early,
            // because the iterator's Dispose runs this using block.
            using (var dt = CommandUtility.GetDataSet(command).Tables[0])
            {
                foreach (DataRow dr in dt.Rows)
                {
                    yield return new BinderDefDest
                    {
                        BinderDefId = (int)dr["binder_def_id"],
                        DefTopOrg = (int)dr["def_top_org"],
                        SysRegistTerm = dr["sys_regist_term"] as string,
                        SysRegistUser = dr["sys_regist_user"] as string,
                        SysRegistTime = dr["sys_regist_time"] as DateTime?,
                        SysUpdateTerm = dr["sys_update_term"] as string,
                        SysUpdateUser = dr["sys_update_user"] as string,
                        SysUpdateTime = dr["sys_update_time"] as DateTime?,
                    };
                }
            }
        }

        /// <summary>
        /// Deletes every template link of the definition and returns how many were removed.
        /// </summary>
        public static int Delete(DbCommand command, int binderDefId)
        {
            // Unlike the selects, this method is not an iterator, so the delete runs as soon as it
            // is called. The result is 0 when the id has no links.
            command.CommandText = @"DELETE FROM binder_def_dest WHERE binder_def_id = :binder_def_id";

            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("binder_def_id", binderDefId));

            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// The id must be 1 or more; otherwise nothing is inserted and 0 is returned.
        /// </summary>
        public static int Insert(DbCommand command, BinderDefDest binderDefDest)
        {
            // The check comes before the command is touched, so a rejected object leaves the
            // command's text and parameters as they were. For example, BinderDefId 0 returns 0 at
            // once.
            if (binderDefDest == null || binderDefDest.BinderDefId < 1) { return 0; }

            string query = @"
                INSERT INTO binder_def_dest (
                    binder_def_id
                  , def_top_org
                  , sys_regist_term
                  , sys_regist_user
                  , sys_regist_time
                  , sys_update_term
                  , sys_update_user
                  , sys_update_time
                 ) VALUES (
                    :binder_def_id
                  , :def_top_org
                  , :sys_regist_term
                  , :sys_regist_user
                  , :sys_regist_time
                  , :sys_update_term
                  , :sys_update_user
                  , :sys_update_time
                )";

            // パラメータ生成
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("binder_def_id", binderDefDest.BinderDefId));
            command.Parameters.Add(DbFactory.CreateParameter("def_top_org", binderDefDest.DefTopOrg));
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", binderDefDest.SysRegistTerm));
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", binderDefDest.SysRegistUser));
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", binderDefDest.SysRegistTime));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", binderDefDest.SysUpdateTerm));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", binderDefDest.SysUpdateUser));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_time", binderDefDest.SysUpdateTime));

            // Setting the text after the parameters is harmless, because nothing runs until
            // ExecuteNonQuery.
            command.CommandText = query;
            // A single VALUES row gives 1 on success.
            return command.ExecuteNonQuery();
        }
    }
}
