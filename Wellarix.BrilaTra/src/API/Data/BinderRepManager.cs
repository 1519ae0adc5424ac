using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// バインダーのテーブル(binder_rep*, binder_def_src, binder_def_mapping_table)の共通の読み書き。
    /// 列名はプロパティ名のスネークケース(BinderRepId → binder_rep_id)です。
    /// </summary>
    internal static class BinderTable
    {
        internal static string Column(string property)
        {
            // BinderRep.BinderName は binder_rep_name 列
            if (property == "BinderName") return "binder_rep_name";
            return Regex.Replace(property, "(?<=[a-z0-9])([A-Z])", "_$1").ToLower();
        }

        static IEnumerable<System.Reflection.PropertyInfo> Columns<T>(DataColumnCollection columns)
        {
            return typeof(T).GetProperties().Where(p => columns.Contains(Column(p.Name)));
        }

        internal static List<T> Select<T>(DbCommand command, string sql, Dictionary<string, object> parameters) where T : new()
        {
            command.CommandText = sql;
            command.Parameters.Clear();
            foreach (var p in parameters ?? new Dictionary<string, object>())
            {
                command.Parameters.Add(DbFactory.CreateParameter(p.Key, p.Value));
            }
            var list = new List<T>();
            using (var dt = CommandUtility.GetDataSet(command).Tables[0])
            {
                var props = Columns<T>(dt.Columns).ToList();
                foreach (DataRow dr in dt.Rows)
                {
                    var row = new T();
                    foreach (var prop in props)
                    {
                        object value = dr[Column(prop.Name)];
                        if (value == DBNull.Value) continue;
                        Type type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                        prop.SetValue(row, type == typeof(string) ? value.ToString() : Convert.ChangeType(value, type));
                    }
                    list.Add(row);
                }
            }
            return list;
        }

        internal static List<T> SelectBy<T>(DbCommand command, string table, string keyColumn, int key) where T : new()
        {
            return Select<T>(command, string.Format("SELECT * FROM {0} WHERE {1} = :{1}", table, keyColumn),
                new Dictionary<string, object> { { keyColumn, key } });
        }

        internal static int Insert<T>(DbCommand command, string table, IEnumerable<T> rows)
        {
            int count = 0;
            var props = typeof(T).GetProperties().Where(p => !p.Name.EndsWith("UserName")).ToList();
            command.CommandText = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", table,
                string.Join(", ", props.Select(p => Column(p.Name))), string.Join(", ", props.Select(p => ":" + Column(p.Name))));
            foreach (var row in rows.ToList())
            {
                command.Parameters.Clear();
                foreach (var prop in props)
                {
                    command.Parameters.Add(DbFactory.CreateParameter(Column(prop.Name), prop.GetValue(row)));
                }
                count += command.ExecuteNonQuery();
            }
            return count;
        }

        internal static int Delete(DbCommand command, string table, string keyColumn, int key)
        {
            command.CommandText = string.Format("DELETE FROM {0} WHERE {1} = :{1}", table, keyColumn);
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter(keyColumn, key));
            return command.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// binder_rep (バインダー) のデータアクセス
    /// </summary>
    public static class BinderRepManager
    {
        const string FROM = @"
                FROM binder_rep b
                LEFT OUTER JOIN mst_user ru ON b.sys_regist_user = ru.user_id
                LEFT OUTER JOIN mst_user uu ON b.sys_update_user = uu.user_id
                WHERE b.binder_def_id = :binder_def_id";

        /// <summary>バインダー定義から作成したバインダー</summary>
        public static IEnumerable<BinderRep> Select(DbCommand command, int binderDefId)
        {
            return BinderTable.SelectBy<BinderRep>(command, "binder_rep", "binder_def_id", binderDefId);
        }

        /// <summary>
        /// バインダー一覧。condition は " AND …" の形で b(binder_rep), ru/uu(登録者/更新者の mst_user) を参照でき、
        /// orderBy はそのまま ORDER BY に、offset/limit はページの先頭位置と件数です。
        /// </summary>
        public static IEnumerable<BinderRep> Select(DbCommand command, int binderDefId, string userId, string condition,
            Dictionary<string, object> parameters, string orderBy, int offset, int limit)
        {
            var p = new Dictionary<string, object>(parameters ?? new Dictionary<string, object>()) { { "binder_def_id", binderDefId } };
            string sql = "SELECT b.*, ru.user_name AS sys_regist_user_name, uu.user_name AS sys_update_user_name" + FROM + condition;
            if (!string.IsNullOrWhiteSpace(orderBy)) sql += " ORDER BY " + orderBy;
            if (offset >= 0 && limit > 0) sql += string.Format(" OFFSET {0} LIMIT {1}", offset, limit);
            return BinderTable.Select<BinderRep>(command, sql, p);
        }

        /// <summary>バインダー一覧の件数 (Select と同じ条件)</summary>
        public static int Count(DbCommand command, int binderDefId, string userId, string condition, Dictionary<string, object> parameters)
        {
            command.CommandText = "SELECT count(*)" + FROM + condition;
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("binder_def_id", binderDefId));
            foreach (var p in parameters ?? new Dictionary<string, object>())
            {
                command.Parameters.Add(DbFactory.CreateParameter(p.Key, p.Value));
            }
            return Convert.ToInt32(command.ExecuteScalar());
        }

        public static BinderRep SelectById(DbCommand command, int binderRepId)
        {
            return BinderTable.SelectBy<BinderRep>(command, "binder_rep", "binder_rep_id", binderRepId).FirstOrDefault();
        }

        public static int Insert(DbCommand command, BinderRep binderRep)
        {
            return BinderTable.Insert(command, "binder_rep", new[] { binderRep });
        }

        public static int Delete(DbCommand command, int binderRepId)
        {
            return BinderTable.Delete(command, "binder_rep", "binder_rep_id", binderRepId);
        }

        public static int GetNextBinderRepIdSeq(DbCommand command)
        {
            command.Parameters.Clear();
            command.CommandText = "SELECT nextval('binder_rep_binder_rep_id_seq')";
            return Convert.ToInt32(command.ExecuteScalar());
        }
    }

    /// <summary>binder_rep_src (バインダーの転記元の報告書) のデータアクセス</summary>
    public static class BinderRepSrcManager
    {
        public static IEnumerable<BinderRepSrc> SelectByBinderRepId(DbCommand command, int binderRepId)
        {
            return BinderTable.SelectBy<BinderRepSrc>(command, "binder_rep_src", "binder_rep_id", binderRepId);
        }

        public static int Insert(DbCommand command, IEnumerable<BinderRepSrc> rows)
        {
            return BinderTable.Insert(command, "binder_rep_src", rows);
        }

        public static int Delete(DbCommand command, int binderRepId)
        {
            return BinderTable.Delete(command, "binder_rep_src", "binder_rep_id", binderRepId);
        }
    }

    /// <summary>binder_rep_dest (バインダーの転記先の報告書) のデータアクセス</summary>
    public static class BinderRepDestManager
    {
        public static IEnumerable<BinderRepDest> SelectByBinderRepId(DbCommand command, int binderRepId)
        {
            return BinderTable.SelectBy<BinderRepDest>(command, "binder_rep_dest", "binder_rep_id", binderRepId);
        }

        public static int Insert(DbCommand command, BinderRepDest row)
        {
            return BinderTable.Insert(command, "binder_rep_dest", new[] { row });
        }

        public static int Delete(DbCommand command, int binderRepId)
        {
            return BinderTable.Delete(command, "binder_rep_dest", "binder_rep_id", binderRepId);
        }
    }

    /// <summary>binder_rep_mapping_cluster のデータアクセス</summary>
    public static class BinderRepMappingClusterManager
    {
        public static IEnumerable<BinderRepMappingCluster> SelectByBinderRepId(DbCommand command, int binderRepId)
        {
            return BinderTable.SelectBy<BinderRepMappingCluster>(command, "binder_rep_mapping_cluster", "binder_rep_id", binderRepId);
        }

        public static int Insert(DbCommand command, IEnumerable<BinderRepMappingCluster> rows)
        {
            return BinderTable.Insert(command, "binder_rep_mapping_cluster", rows);
        }

        public static int Delete(DbCommand command, int binderRepId)
        {
            return BinderTable.Delete(command, "binder_rep_mapping_cluster", "binder_rep_id", binderRepId);
        }
    }

    /// <summary>binder_rep_mapping_table のデータアクセス</summary>
    public static class BinderRepMappingTableManager
    {
        public static IEnumerable<BinderRepMappingTable> SelectByBinderRepId(DbCommand command, int binderRepId)
        {
            return BinderTable.SelectBy<BinderRepMappingTable>(command, "binder_rep_mapping_table", "binder_rep_id", binderRepId);
        }

        public static int Insert(DbCommand command, IEnumerable<BinderRepMappingTable> rows)
        {
            return BinderTable.Insert(command, "binder_rep_mapping_table", rows);
        }

        public static int Delete(DbCommand command, int binderRepId)
        {
            return BinderTable.Delete(command, "binder_rep_mapping_table", "binder_rep_id", binderRepId);
        }
    }

    /// <summary>binder_def_src (バインダー定義の転記元の帳票定義) のデータアクセス</summary>
    public static class BinderDefSrcManager
    {
        public static IEnumerable<BinderDefSrc> SelectByBinderDefId(DbCommand command, int binderDefId)
        {
            return BinderTable.SelectBy<BinderDefSrc>(command, "binder_def_src", "binder_def_id", binderDefId);
        }

        public static int Insert(DbCommand command, IEnumerable<BinderDefSrc> rows)
        {
            return BinderTable.Insert(command, "binder_def_src", rows);
        }

        public static int Delete(DbCommand command, int binderDefId)
        {
            return BinderTable.Delete(command, "binder_def_src", "binder_def_id", binderDefId);
        }
    }

    /// <summary>binder_def_mapping_table (転記元クラスターと転記先の表の列の対応) のデータアクセス</summary>
    public static class BinderDefMappingTableManager
    {
        public static IEnumerable<BinderDefMappingTable> SelectByBinderDefId(DbCommand command, int binderDefId)
        {
            return BinderTable.SelectBy<BinderDefMappingTable>(command, "binder_def_mapping_table", "binder_def_id", binderDefId);
        }

        public static int Insert(DbCommand command, IEnumerable<BinderDefMappingTable> rows)
        {
            return BinderTable.Insert(command, "binder_def_mapping_table", rows);
        }

        public static int Delete(DbCommand command, int binderDefId)
        {
            return BinderTable.Delete(command, "binder_def_mapping_table", "binder_def_id", binderDefId);
        }
    }
}
