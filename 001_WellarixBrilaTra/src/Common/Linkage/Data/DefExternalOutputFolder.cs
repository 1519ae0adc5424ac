using System.Data;
using System.Data.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 定義の外部出力先フォルダ(def_external_output_folder)の1行
    /// </summary>
    public class DefExternalOutputFolder
    {
        public int DefTopId { get; set; }
        public int ExternalLinkageId { get; set; }
        public string FolderId { get; set; }
        /// <summary>出力先システム(ExternalOutputConstants.ExternalSystemType)</summary>
        public int? SystemType { get; set; }
        /// <summary>出力先の基点フォルダ(IWpro は "オフィス|キャビネット|フォルダ")</summary>
        public string BaseFolderId { get; set; }
        public string OutputFolderPath { get; set; }
        /// <summary>連携ごとの追加設定(XML)</summary>
        public string OptionalSetting { get; set; }
    }

    /// <summary>
    /// def_external_output_folder のデータを取り扱うクラス
    /// </summary>
    public static class DefExternalOutputFolderManager
    {
        /// <summary>
        /// 定義と出力先システムを指定して1行取得します。存在しない場合は null。
        /// </summary>
        public static DefExternalOutputFolder SelectByDefTopIdAndSystemType(ConnectionManager cm, int defTopId, int systemType)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT def_top_id, external_linkage_id, folder_id, system_type, base_folder_id, output_folder_path, optional_setting"
                    + " FROM def_external_output_folder WHERE def_top_id = :def_top_id AND system_type = :system_type ORDER BY external_linkage_id, folder_id";
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                command.Parameters.Add(DbFactory.CreateParameter("system_type", systemType));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (dt.Rows.Count == 0) return null;
                    DataRow row = dt.Rows[0];
                    return new DefExternalOutputFolder
                    {
                        DefTopId = (int)row["def_top_id"],
                        ExternalLinkageId = (int)row["external_linkage_id"],
                        FolderId = row["folder_id"].ToString(),
                        SystemType = row["system_type"] == System.DBNull.Value ? (int?)null : (int)row["system_type"],
                        BaseFolderId = row["base_folder_id"] as string,
                        OutputFolderPath = row["output_folder_path"] as string,
                        OptionalSetting = row["optional_setting"] as string,
                    };
                }
            }
        }
    }
}
