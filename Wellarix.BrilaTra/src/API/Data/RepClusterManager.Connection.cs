using System.Data.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    public static partial class RepClusterManager
    {
        // 単一取得（主キー検索、接続から）
        public static RepCluster Select(ConnectionManager connectionManager, int repSheetId, int clusterId, params string[] outputFields)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                return Select(command, repSheetId, clusterId, outputFields);
            }
        }
    }
}
