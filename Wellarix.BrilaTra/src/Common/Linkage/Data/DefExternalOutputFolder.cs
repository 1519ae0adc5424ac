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
        /// <summary>出力先フォルダの選択種別(ExternalOutputConstants.OutputFolderSelectType)</summary>
        public int? FolderSelectType { get; set; }
        public string SysRegistTerm { get; set; }
        public string SysRegistUser { get; set; }
        public System.DateTime? SysRegistTime { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public System.DateTime? SysUpdateTime { get; set; }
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
                command.CommandText = "SELECT def_top_id, external_linkage_id, folder_id, system_type, base_folder_id, output_folder_path, optional_setting, folder_select_type"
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
                        FolderSelectType = row["folder_select_type"] == System.DBNull.Value ? (int?)null : (int)row["folder_select_type"],
                    };
                }
            }
        }

        /// <summary>
        /// 定義と出力先システムの出力先を登録します。既にあれば更新します(登録項目はそのまま)。
        /// 連携IDを指定しない場合は出力先システム種別を、フォルダIDを指定しない場合は "0" を使います。
        /// </summary>
        public static void Upsert(ConnectionManager cm, DefExternalOutputFolder folder)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", folder.DefTopId));
                command.Parameters.Add(DbFactory.CreateParameter("external_linkage_id", folder.ExternalLinkageId != 0 ? folder.ExternalLinkageId : folder.SystemType ?? 0));
                command.Parameters.Add(DbFactory.CreateParameter("folder_id", folder.FolderId ?? "0"));
                command.Parameters.Add(DbFactory.CreateParameter("system_type", (object)folder.SystemType ?? System.DBNull.Value));
                command.Parameters.Add(DbFactory.CreateParameter("base_folder_id", (object)folder.BaseFolderId ?? System.DBNull.Value));
                command.Parameters.Add(DbFactory.CreateParameter("output_folder_path", (object)folder.OutputFolderPath ?? System.DBNull.Value));
                command.Parameters.Add(DbFactory.CreateParameter("optional_setting", (object)folder.OptionalSetting ?? System.DBNull.Value));
                command.Parameters.Add(DbFactory.CreateParameter("folder_select_type", (object)folder.FolderSelectType ?? System.DBNull.Value));
                command.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", (object)folder.SysRegistTerm ?? System.DBNull.Value));
                command.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", (object)folder.SysRegistUser ?? System.DBNull.Value));
                command.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", (object)folder.SysRegistTime ?? System.DBNull.Value));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", (object)folder.SysUpdateTerm ?? System.DBNull.Value));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", (object)folder.SysUpdateUser ?? System.DBNull.Value));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_time", (object)folder.SysUpdateTime ?? System.DBNull.Value));
                command.CommandText = "UPDATE def_external_output_folder SET base_folder_id = :base_folder_id, output_folder_path = :output_folder_path,"
                    + " optional_setting = :optional_setting, folder_select_type = :folder_select_type,"
                    + " sys_update_term = :sys_update_term, sys_update_user = :sys_update_user, sys_update_time = :sys_update_time"
                    + " WHERE def_top_id = :def_top_id AND system_type = :system_type";
                if (command.ExecuteNonQuery() > 0) return;
                command.CommandText = "INSERT INTO def_external_output_folder (def_top_id, external_linkage_id, folder_id, system_type, base_folder_id,"
                    + " output_folder_path, optional_setting, folder_select_type, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)"
                    + " VALUES (:def_top_id, :external_linkage_id, :folder_id, :system_type, :base_folder_id, :output_folder_path, :optional_setting, :folder_select_type,"
                    + " :sys_regist_term, :sys_regist_user, :sys_regist_time, :sys_update_term, :sys_update_user, :sys_update_time)";
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 定義と出力先システムの出力先を削除します。
        /// </summary>
        public static void Delete(ConnectionManager cm, int defTopId, int systemType)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "DELETE FROM def_external_output_folder WHERE def_top_id = :def_top_id AND system_type = :system_type";
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                command.Parameters.Add(DbFactory.CreateParameter("system_type", systemType));
                command.ExecuteNonQuery();
            }
        }
    }
}
