using System.Data.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 報告書クラスターの描画画像(rep_cluster_draw_image)
    /// </summary>
    public static class RepClusterDrawManager
    {
        // 削除（シートID・クラスターID）
        public static int Delete(ConnectionManager connectionManager, int repSheetId, int clusterId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = "DELETE FROM rep_cluster_draw_image WHERE rep_sheet_id = :rep_sheet_id AND cluster_id = :cluster_id";
                command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", repSheetId));
                command.Parameters.Add(DbFactory.CreateParameter("cluster_id", clusterId));
                return command.ExecuteNonQuery();
            }
        }
    }
}
