/*
 * Reads, deletes and bulk-inserts rows of binder_def_mapping_cluster. Each row links a source
 * triple (top org, sheet number, cluster id) to a destination triple under one binder definition
 * id, together with a read_only value. Every method works on a caller-supplied command and resets
 * its text and parameters on each call, so the methods can be chained on one command inside the
 * caller's transaction. The two selects are lazy iterators over CommandUtility.GetDataSet. They
 * map rows the same way except for how they read the register term and user. Delete and Insert run
 * immediately and return affected row counts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// The class holds no fields; all state lives on the command passed in.
    /// </summary>
    public static class BinderDefMappingClusterManager
    {
        /// <summary>
        /// Lazy iterator over every mapping of a definition; the query runs on first enumeration.
        /// </summary>
        public static IEnumerable<BinderDefMappingCluster> SelectByBinderDefId(
            DbCommand command, int binderDefId)
        {
            // This assignment is inside the iterator body, so the command is left unchanged until
            // the caller first enumerates the result.
            command.CommandText = @"
                SELECT
                    binder_def_id
                    , src_def_top_org
                    , src_def_sheet_no
                    , src_def_cluster_id
                    , dest_def_top_org
                    , dest_def_sheet_no
                    , dest_def_cluster_id
                    , read_only
                    , sys_regist_term
                    , sys_regist_user
                    , sys_regist_time
                    , sys_update_term
                    , sys_update_user
                    , sys_update_time
                FROM binder_def_mapping_cluster
                WHERE binder_def_id = :binder_def_id";

            // Clearing removes parameters left over from an earlier call on the same command.
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("binder_def_id", binderDefId));
            // The DataTable is disposed when enumeration finishes or stops early.
            using (var dt = CommandUtility.GetDataSet(command).Tables[0])
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // SysRegistTerm and SysRegistUser use direct string casts here, so a NULL in
                    // either throws InvalidCastException, whereas Select reads them with as and
                    // gives null. ReadOnly arrives as decimal, and decimal.ToInt32 throws
                    // OverflowException outside the int range.
                    yield return new BinderDefMappingCluster
                    {
                        BinderDefId = (int)dr["binder_def_id"],
                        SrcDefTopOrg = (int)dr["src_def_top_org"],
                        SrcDefSheetNo = (int)dr["src_def_sheet_no"],
                        SrcDefClusterId = (int)dr["src_def_cluster_id"],
                        DestDefTopOrg = (int)dr["dest_def_top_org"],
                        DestDefSheetNo = (int)dr["dest_def_sheet_no"],
                        DestDefClusterId = (int)dr["dest_def_cluster_id"],
                        ReadOnly = decimal.ToInt32((decimal)dr["read_only"]),
                        SysRegistTerm = (string)dr["sys_regist_term"],
                        SysRegistUser = (string)dr["sys_regist_user"],
                        SysRegistTime = dr["sys_regist_time"] as DateTime?,
                        SysUpdateTerm = dr["sys_update_term"] as string,
                        SysUpdateUser = dr["sys_update_user"] as string,
                        SysUpdateTime = dr["sys_update_time"] as DateTime?,
                    };
                }
            }
        }

        /// <summary>
        /// The where clause is raw SQL text; only whereParams values are bound. A null or empty
        /// clause returns all mappings.
        /// </summary>
        public static IEnumerable<BinderDefMappingCluster> Select(
            DbCommand command, string whereClause, Dictionary<string, object> whereParams)
        {
            // The column list matches SelectByBinderDefId. For example, a clause "binder_def_id =
            // :binder_def_id" with that key in whereParams returns the same rows.
            string query = @"
            SELECT
                binder_def_id
                , src_def_top_org
                , src_def_sheet_no
                , src_def_cluster_id
                , dest_def_top_org
                , dest_def_sheet_no
                , dest_def_cluster_id
                , read_only
                , sys_regist_term
                , sys_regist_user
                , sys_regist_time
                , sys_update_term
                , sys_update_user
                , sys_update_time
            FROM binder_def_mapping_cluster";

            // The clause is appended verbatim with no table alias. For example, "src_def_top_org =
            // :src" produces "FROM binder_def_mapping_cluster WHERE src_def_top_org = :src".
            command.CommandText = String.IsNullOrEmpty(whereClause) ? query
                : String.Format("{0} WHERE {1}", query, whereClause);

            command.Parameters.Clear();
            // A null dictionary binds nothing, so any placeholder in the clause is left without a
            // value.
            if (whereParams != null)
            {
                foreach (var p in whereParams)
                {
                    // Each key is used as given as the parameter name, without the colon that
                    // appears in the SQL text.
                    command.Parameters.Add(DbFactory.CreateParameter(p.Key, p.Value));
                }
            }

            using (var dt = CommandUtility.GetDataSet(command).Tables[0])
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // This mapping differs from SelectByBinderDefId only in reading the register
                    // term and user with as.
                    yield return new BinderDefMappingCluster
                    {
                        BinderDefId = (int)dr["binder_def_id"],
                        SrcDefTopOrg = (int)dr["src_def_top_org"],
                        SrcDefSheetNo = (int)dr["src_def_sheet_no"],
                        SrcDefClusterId = (int)dr["src_def_cluster_id"],
                        DestDefTopOrg = (int)dr["dest_def_top_org"],
                        DestDefSheetNo = (int)dr["dest_def_sheet_no"],
                        DestDefClusterId = (int)dr["dest_def_cluster_id"],
                        ReadOnly = decimal.ToInt32((decimal)dr["read_only"]),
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
        /// Removes every cluster mapping of the definition and returns the row count.
        /// </summary>
        public static int Delete(DbCommand command, int binderDefId)
        {
            // The delete runs immediately and returns 0 when the definition has no mappings.
            command.CommandText = @"DELETE FROM binder_def_mapping_cluster WHERE binder_def_id = :binder_def_id";

            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("binder_def_id", binderDefId));

            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// One INSERT per item on the same command, so all rows share the caller's transaction. An
        /// empty sequence inserts nothing and returns 0. A failure partway leaves earlier rows in
        /// place unless the caller rolls back.
        /// </summary>
        public static int Insert(
            DbCommand command, IEnumerable<BinderDefMappingCluster> binderDefMappingClusters)
        {
            // cnt sums the ExecuteNonQuery results. For example, three items that each insert one
            // row end with cnt at 3.
            int cnt = 0;
            string query = @"
                INSERT INTO binder_def_mapping_cluster (
                    binder_def_id
                  , src_def_top_org
                  , src_def_sheet_no
                  , src_def_cluster_id
                  , dest_def_top_org
                  , dest_def_sheet_no
                  , dest_def_cluster_id
                  , read_only
                  , sys_regist_term
                  , sys_regist_user
                  , sys_regist_time
                  , sys_update_term
                  , sys_update_user
                  , sys_update_time
                 ) VALUES (
                    :binder_def_id
                  , :src_def_top_org
                  , :src_def_sheet_no
                  , :src_def_cluster_id
                  , :dest_def_top_org
                  , :dest_def_sheet_no
                  , :dest_def_cluster_id
                  , :read_only
                  , :sys_regist_term
                  , :sys_regist_user
                  , :sys_regist_time
                  , :sys_update_term
                  , :sys_update_user
                  , :sys_update_time
                )";

            // A null sequence throws NullReferenceException here, and a null element throws on its
            // first property read below.
            foreach (var binderDefMappingCluster in binderDefMappingClusters)
            {
                // パラメータ生成
                command.Parameters.Clear();
                // The parameters are rebuilt for every item after the clear, so no value from the
                // previous row carries over.
                command.Parameters.Add(DbFactory.CreateParameter("binder_def_id", binderDefMappingCluster.BinderDefId));
                command.Parameters.Add(DbFactory.CreateParameter("src_def_top_org", binderDefMappingCluster.SrcDefTopOrg));
                command.Parameters.Add(DbFactory.CreateParameter("src_def_sheet_no", binderDefMappingCluster.SrcDefSheetNo));
                command.Parameters.Add(DbFactory.CreateParameter("src_def_cluster_id", binderDefMappingCluster.SrcDefClusterId));
                command.Parameters.Add(DbFactory.CreateParameter("dest_def_top_org", binderDefMappingCluster.DestDefTopOrg));
                command.Parameters.Add(DbFactory.CreateParameter("dest_def_sheet_no", binderDefMappingCluster.DestDefSheetNo));
                command.Parameters.Add(DbFactory.CreateParameter("dest_def_cluster_id", binderDefMappingCluster.DestDefClusterId));
                // ReadOnly is bound as an int; both selects read it back as decimal and narrow it
                // with decimal.ToInt32.
                command.Parameters.Add(DbFactory.CreateParameter("read_only", binderDefMappingCluster.ReadOnly));
                command.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", binderDefMappingCluster.SysRegistTerm));
                command.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", binderDefMappingCluster.SysRegistUser));
                command.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", binderDefMappingCluster.SysRegistTime));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", binderDefMappingCluster.SysUpdateTerm));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", binderDefMappingCluster.SysUpdateUser));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_time", binderDefMappingCluster.SysUpdateTime));

                // The same text is reassigned on every pass; nothing reaches the database until
                // ExecuteNonQuery.
                command.CommandText = query;
                // An exception here stops the loop, so cnt is never returned and rows inserted
                // earlier remain unless the caller rolls back.
                cnt += command.ExecuteNonQuery();
            }

            // The total is the sum of rows inserted across all items.
            return cnt;
        }
    }
}
