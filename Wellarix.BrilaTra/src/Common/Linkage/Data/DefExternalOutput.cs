using System;
using System.Data;
using System.Data.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 定義の外部出力設定(def_external_output)の1行
    /// </summary>
    public class DefExternalOutput
    {
        public int DefTopId { get; set; }
        /// <summary>出力するシステム(ExternalOutputConstants.ExternalSystemType のフラグ)</summary>
        public int? EnabledSystemTypes { get; set; }
        /// <summary>1: アップロード成功後にサーバーのファイルを削除</summary>
        public int? DeleteServerFiles { get; set; }
        /// <summary>1: 失敗しても次の出力先へ続ける</summary>
        public int? IsContinueIfError { get; set; }
        public string SysRegistTerm { get; set; }
        public string SysRegistUser { get; set; }
        public DateTime? SysRegistTime { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public DateTime? SysUpdateTime { get; set; }
    }

    /// <summary>
    /// def_external_output のデータを取り扱うクラス
    /// </summary>
    public static class DefExternalOutputManager
    {
        /// <summary>
        /// 定義の外部出力設定。無い場合は null。
        /// </summary>
        public static DefExternalOutput SelectByDefTopId(ConnectionManager cm, int defTopId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT def_top_id, enabled_system_types, delete_server_files, is_continue_if_error"
                    + " FROM def_external_output WHERE def_top_id = :def_top_id ORDER BY external_linkage_id";
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (dt.Rows.Count == 0) return null;
                    DataRow row = dt.Rows[0];
                    return new DefExternalOutput
                    {
                        DefTopId = (int)row["def_top_id"],
                        EnabledSystemTypes = row["enabled_system_types"] as int?,
                        DeleteServerFiles = row["delete_server_files"] as int?,
                        IsContinueIfError = row["is_continue_if_error"] as int?,
                    };
                }
            }
        }

        /// <summary>
        /// 定義の外部出力設定を登録(既にあれば更新)します。
        /// </summary>
        public static int Upsert(ConnectionManager cm, DefExternalOutput data)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                if (command.Connection.State != ConnectionState.Open) command.Connection.Open();
                command.CommandText = @"INSERT INTO def_external_output (def_top_id, external_linkage_id, enabled_system_types, delete_server_files, is_continue_if_error,
                        sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)
                    VALUES (:def_top_id, 0, :enabled_system_types, :delete_server_files, :is_continue_if_error,
                        :sys_regist_term, :sys_regist_user, :sys_regist_time, :sys_update_term, :sys_update_user, :sys_update_time)
                    ON CONFLICT (def_top_id, external_linkage_id) DO UPDATE SET enabled_system_types = :enabled_system_types,
                        delete_server_files = :delete_server_files, is_continue_if_error = :is_continue_if_error,
                        sys_update_term = :sys_update_term, sys_update_user = :sys_update_user, sys_update_time = :sys_update_time";
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", data.DefTopId));
                command.Parameters.Add(DbFactory.CreateParameter("enabled_system_types", data.EnabledSystemTypes));
                command.Parameters.Add(DbFactory.CreateParameter("delete_server_files", data.DeleteServerFiles));
                command.Parameters.Add(DbFactory.CreateParameter("is_continue_if_error", data.IsContinueIfError));
                command.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", data.SysRegistTerm));
                command.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", data.SysRegistUser));
                command.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", data.SysRegistTime));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", data.SysUpdateTerm));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", data.SysUpdateUser));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_time", data.SysUpdateTime));
                return command.ExecuteNonQuery();
            }
        }
    }
}
