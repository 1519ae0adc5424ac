using Wellarix.Standard.Db;
using System.Data;
using System.Data.Common;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 外部連携設定テーブル(mst_external_linkage)のデータを取り扱うクラス
    /// </summary>
    public static class MstExternalLinkageManager
    {
        /// <summary>
        /// キーを指定して1行取得します。存在しない場合は null。
        /// </summary>
        public static MstExternalLinkage SelectByKey(ConnectionManager cm, string key)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT linkage_key, xml_data FROM mst_external_linkage WHERE linkage_key = :linkage_key";
                command.Parameters.Add(DbFactory.CreateParameter("linkage_key", key));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (dt.Rows.Count == 0) return null;
                    return new MstExternalLinkage
                    {
                        LinkageKey = dt.Rows[0]["linkage_key"].ToString(),
                        XmlData = dt.Rows[0]["xml_data"] == System.DBNull.Value ? null : dt.Rows[0]["xml_data"].ToString(),
                    };
                }
            }
        }

        /// <summary>
        /// キーを指定して削除します。
        /// </summary>
        public static int Delete(ConnectionManager cm, string key)
        {
            if (cm.GetConnection().State != ConnectionState.Open) cm.GetConnection().Open();
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "DELETE FROM mst_external_linkage WHERE linkage_key = :linkage_key";
                command.Parameters.Add(DbFactory.CreateParameter("linkage_key", key));
                return command.ExecuteNonQuery();
            }
        }
    }
}
