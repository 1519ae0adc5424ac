using System;
using System.Data.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// IWpro アップロードログ(log_iwpro_upload)の1行。Status は IWproLinkStatus の値です。
    /// </summary>
    public class LogIWproUpload
    {
        public long LogId { get; set; }
        public decimal Status { get; set; }
        public int RepTopId { get; set; }
        public int OfficeId { get; set; }
        public int CabinetId { get; set; }
        public string BaseFolderId { get; set; }
        public string OutputFolderId { get; set; }
        public string OutputFolderPath { get; set; }
        public string FileId { get; set; }
        public string FileName { get; set; }
        public string ErrorMessage { get; set; }
        public int FailureCount { get; set; }
        public string IRUserId { get; set; }
        public string InterfaceXml { get; set; }
        public string SysRegistTerm { get; set; }
        public string SysRegistUser { get; set; }
        public DateTime? SysRegistTime { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public DateTime? SysUpdateTime { get; set; }
    }

    /// <summary>
    /// log_iwpro_upload のデータを取り扱うクラス
    /// </summary>
    public static class LogIWproUploadManager
    {
        /// <summary>
        /// 1行追加します(018 の接続は未接続で渡されるので、閉じていれば開きます)。
        /// </summary>
        public static int Insert(ConnectionManager cm, LogIWproUpload log)
        {
            if (cm.GetConnection().State != System.Data.ConnectionState.Open) cm.GetConnection().Open();
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = @"INSERT INTO log_iwpro_upload (
                        status, rep_top_id, office_id, cabinet_id, base_folder_id, output_folder_id, output_folder_path,
                        file_id, file_name, error_message, failure_count, ir_user_id, interface_xml,
                        sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time
                    ) VALUES (
                        :status, :rep_top_id, :office_id, :cabinet_id, :base_folder_id, :output_folder_id, :output_folder_path,
                        :file_id, :file_name, :error_message, :failure_count, :ir_user_id, :interface_xml,
                        :sys_regist_term, :sys_regist_user, :sys_regist_time, :sys_update_term, :sys_update_user, :sys_update_time
                    )";
                command.Parameters.Add(DbFactory.CreateParameter("status", log.Status));
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", log.RepTopId));
                command.Parameters.Add(DbFactory.CreateParameter("office_id", log.OfficeId));
                command.Parameters.Add(DbFactory.CreateParameter("cabinet_id", log.CabinetId));
                command.Parameters.Add(DbFactory.CreateParameter("base_folder_id", log.BaseFolderId));
                command.Parameters.Add(DbFactory.CreateParameter("output_folder_id", log.OutputFolderId));
                command.Parameters.Add(DbFactory.CreateParameter("output_folder_path", log.OutputFolderPath));
                command.Parameters.Add(DbFactory.CreateParameter("file_id", log.FileId));
                command.Parameters.Add(DbFactory.CreateParameter("file_name", log.FileName));
                command.Parameters.Add(DbFactory.CreateParameter("error_message", log.ErrorMessage));
                command.Parameters.Add(DbFactory.CreateParameter("failure_count", log.FailureCount));
                command.Parameters.Add(DbFactory.CreateParameter("ir_user_id", log.IRUserId));
                command.Parameters.Add(DbFactory.CreateParameter("interface_xml", log.InterfaceXml));
                command.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", log.SysRegistTerm));
                command.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", log.SysRegistUser));
                command.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", log.SysRegistTime));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", log.SysUpdateTerm));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", log.SysUpdateUser));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_time", log.SysUpdateTime));
                return command.ExecuteNonQuery();
            }
        }
    }
}
