using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// rep_cluster (帳票クラスター) のテーブルアクセスです。列は RepCluster のプロパティと同じです。
    /// </summary>
    public static partial class RepClusterManager
    {
        private static readonly string[] PrimaryKeys = { FieldName.RepSheetId, FieldName.ClusterId };

        public static class FieldName
        {
            public static IEnumerable<string> GetAllNames() { return TableRecord.AllFields<RepCluster>(); }

            public static readonly string RepSheetId = "rep_sheet_id";
            public static readonly string ClusterId = "cluster_id";
            public static readonly string ClusterName = "cluster_name";
            public static readonly string InputValue = "input_value";
            public static readonly string DisplayValue = "display_value";
        }

        // 複数件取得（シートID検索、全項目）
        public static IEnumerable<RepCluster> Select(DbCommand dbCommand, int repSheetId)
        {
            return Select(dbCommand, repSheetId, null, FieldName.GetAllNames());
        }

        // 単一取得（主キー検索）
        public static RepCluster Select(DbCommand dbCommand, int repSheetId, int clusterId, IEnumerable<string> outputFields)
        {
            return Select(dbCommand, repSheetId, (int?)clusterId, outputFields).FirstOrDefault();
        }

        private static IEnumerable<RepCluster> Select(DbCommand dbCommand, int repSheetId, int? clusterId, IEnumerable<string> outputFields)
        {
            dbCommand.Parameters.Clear();
            dbCommand.CommandText = "SELECT " + TableRecord.Fields(outputFields, PrimaryKeys)
                + " FROM rep_cluster WHERE rep_sheet_id = :rep_sheet_id" + (clusterId.HasValue ? " AND cluster_id = :cluster_id" : "")
                + " ORDER BY cluster_id";
            dbCommand.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", repSheetId));
            if (clusterId.HasValue) dbCommand.Parameters.Add(DbFactory.CreateParameter("cluster_id", clusterId.Value));
            return TableRecord.Select<RepCluster>(dbCommand);
        }

        // 登録（全項目）
        public static int Insert(DbCommand dbCommand, RepCluster record)
        {
            return TableRecord.Insert(dbCommand, "rep_cluster", record, FieldName.GetAllNames());
        }

        // 変更（主キー検索）
        public static int Update(ConnectionManager connectionManager, RepCluster record, IEnumerable<string> inputFields)
        {
            return TableRecord.Run(connectionManager, cmd => TableRecord.Update(cmd, "rep_cluster", record, inputFields, PrimaryKeys));
        }
    }
}
