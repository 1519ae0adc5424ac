using System;
using System.Data;
using System.Data.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 外部出力(Google Drive / Box / BIM360)のアップロードログの1行。ErrorCode は null が成功です。
    /// </summary>
    public abstract class LogExternalUpload
    {
        public long LogId { get; set; }
        public int RepTopId { get; set; }
        public string FolderId { get; set; }
        public string FolderPath { get; set; }
        public string FileId { get; set; }
        public string FileName { get; set; }
        public string ErrorCode { get; set; }
        public string SysRegistTerm { get; set; }
        public string SysRegistUser { get; set; }
        public DateTime? SysRegistTime { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public DateTime? SysUpdateTime { get; set; }

        /// <summary>
        /// 1行追加します。
        /// </summary>
        internal static int Insert(ConnectionManager cm, string table, LogExternalUpload log)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                if (command.Connection.State != ConnectionState.Open) command.Connection.Open();
                command.CommandText = "INSERT INTO " + table + @" (rep_top_id, folder_id, folder_path, file_id, file_name, error_code,
                        sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)
                    VALUES (:rep_top_id, :folder_id, :folder_path, :file_id, :file_name, :error_code,
                        :sys_regist_term, :sys_regist_user, :sys_regist_time, :sys_update_term, :sys_update_user, :sys_update_time)";
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", log.RepTopId));
                command.Parameters.Add(DbFactory.CreateParameter("folder_id", log.FolderId));
                command.Parameters.Add(DbFactory.CreateParameter("folder_path", log.FolderPath));
                command.Parameters.Add(DbFactory.CreateParameter("file_id", log.FileId));
                command.Parameters.Add(DbFactory.CreateParameter("file_name", log.FileName));
                command.Parameters.Add(DbFactory.CreateParameter("error_code", log.ErrorCode));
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

    /// <summary>Google Drive アップロードログ(log_google_drive_upload)</summary>
    public class LogGoogleDriveUpload : LogExternalUpload { }

    /// <summary>Box アップロードログ(log_box_upload)</summary>
    public class LogBoxUpload : LogExternalUpload { }

    /// <summary>BIM360 アップロードログ(log_bim360_upload)</summary>
    public class LogBim360Upload : LogExternalUpload { }

    public static class LogGoogleDriveUploadManager
    {
        public static int Insert(ConnectionManager cm, LogGoogleDriveUpload log) => LogExternalUpload.Insert(cm, "log_google_drive_upload", log);
    }

    public static class LogBoxUploadManager
    {
        public static int Insert(ConnectionManager cm, LogBoxUpload log) => LogExternalUpload.Insert(cm, "log_box_upload", log);
    }

    public static class LogBim360UploadManager
    {
        public static int Insert(ConnectionManager cm, LogBim360Upload log) => LogExternalUpload.Insert(cm, "log_bim360_upload", log);
    }
}
