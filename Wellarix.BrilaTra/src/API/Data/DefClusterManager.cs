using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// def_cluster (帳票定義クラスター) のテーブルアクセスです。
    /// </summary>
    public static class DefClusterManager
    {
        public static class FieldName
        {
            public static readonly string DefSheetId = "def_sheet_id";
            public static readonly string ClusterId = "cluster_id";
            public static readonly string ClusterName = "cluster_name";
            public static readonly string ClusterType = "cluster_type";
            public static readonly string InputParameter = "input_parameter";
        }

        // 複数件取得（シートID検索、clusterId 指定時はそのクラスターのみ）
        private static IEnumerable<DefCluster> Select(DbCommand dbCommand, int defSheetId, int? clusterId, IEnumerable<string> outputFields)
        {
            dbCommand.Parameters.Clear();
            dbCommand.CommandText = "SELECT " + TableRecord.Fields(outputFields, FieldName.DefSheetId, FieldName.ClusterId)
                + " FROM def_cluster WHERE def_sheet_id = :def_sheet_id" + (clusterId.HasValue ? " AND cluster_id = :cluster_id" : "");
            dbCommand.Parameters.Add(DbFactory.CreateParameter("def_sheet_id", defSheetId));
            if (clusterId.HasValue) dbCommand.Parameters.Add(DbFactory.CreateParameter("cluster_id", clusterId.Value));
            return TableRecord.Select<DefCluster>(dbCommand);
        }
        public static IEnumerable<DefCluster> Select(ConnectionManager connectionManager, int defSheetId, params string[] outputFields)
        {
            return TableRecord.Run(connectionManager, cmd => Select(cmd, defSheetId, null, outputFields));
        }

        // 単一取得（主キー検索）
        public static DefCluster Select(ConnectionManager connectionManager, int defSheetId, int clusterId, params string[] outputFields)
        {
            return TableRecord.Run(connectionManager, cmd => Select(cmd, defSheetId, clusterId, outputFields)).FirstOrDefault();
        }
    }
}
