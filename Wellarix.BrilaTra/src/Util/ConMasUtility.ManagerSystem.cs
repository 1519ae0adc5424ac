using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Util
{
    /// <summary>
    /// ConMasManager のシステム設定・ログ・帳票編集で使う共通処理
    /// </summary>
    public partial class ConMasUtility
    {
        /// <summary>iReporter の稼働形態</summary>
        public enum iReporterPlatform
        {
            /// <summary>オンプレミス</summary>
            OnPremise,
            /// <summary>クラウド</summary>
            Cloud,
        }

        /// <summary>
        /// 稼働形態を返します(appSettings "iReporterPlatform"、無ければオンプレミス)。
        /// </summary>
        public static iReporterPlatform GetIReporterPlatform()
        {
            iReporterPlatform platform;
            return Enum.TryParse(ConfigurationManager.AppSettings["iReporterPlatform"], true, out platform) ? platform : iReporterPlatform.OnPremise;
        }

        /// <summary>
        /// CSVダウンロードの上限件数(mst_common CSV_DOWNLOAD_SETTING/LIMIT_OF_DOWNLOAD_COUNT)。未設定・数値以外は 0(上限なし)。
        /// </summary>
        public static int GetLimitOfDownloadCount(ConnectionManager cm)
        {
            int limit;
            return int.TryParse(GetMstCommonValue(cm, "CSV_DOWNLOAD_SETTING", "LIMIT_OF_DOWNLOAD_COUNT"), out limit) ? limit : 0;
        }

        /// <summary>
        /// 上位グループの帳票定義アクセス権(def_role)をグループに引き継ぎます(無い行は追加、ある行は上位と同じ権限に更新)。
        /// </summary>
        public void SyncDefRole(long groupId, long upperGroupId, DateTime now, string userId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = "INSERT INTO def_role (def_top_id, group_id, role_def_read, role_def_update, role_def_delete,"
                    + " role_rep_create, role_rep_read, role_rep_update, role_rep_delete, role_rep_inherit_type,"
                    + " sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)"
                    + " SELECT def_top_id, :group_id, role_def_read, role_def_update, role_def_delete,"
                    + " role_rep_create, role_rep_read, role_rep_update, role_rep_delete, role_rep_inherit_type,"
                    + " :term, :user_id, :now, :term, :user_id, :now FROM def_role WHERE group_id = :upper_group_id"
                    + " ON CONFLICT (def_top_id, group_id) DO UPDATE SET role_def_read = EXCLUDED.role_def_read,"
                    + " role_def_update = EXCLUDED.role_def_update, role_def_delete = EXCLUDED.role_def_delete,"
                    + " role_rep_create = EXCLUDED.role_rep_create, role_rep_read = EXCLUDED.role_rep_read,"
                    + " role_rep_update = EXCLUDED.role_rep_update, role_rep_delete = EXCLUDED.role_rep_delete,"
                    + " role_rep_inherit_type = EXCLUDED.role_rep_inherit_type,"
                    + " sys_update_term = EXCLUDED.sys_update_term, sys_update_user = EXCLUDED.sys_update_user, sys_update_time = EXCLUDED.sys_update_time";
                command.Parameters.Add(DbFactory.CreateParameter("group_id", (int)groupId));
                command.Parameters.Add(DbFactory.CreateParameter("upper_group_id", (int)upperGroupId));
                command.Parameters.Add(DbFactory.CreateParameter("term", Environment.MachineName));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                command.Parameters.Add(DbFactory.CreateParameter("now", now));
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 帳票(rep)・帳票定義(def)のロックを解除します。
        /// </summary>
        /// <param name="defRep">"def" または "rep"</param>
        /// <param name="topId">トップID</param>
        /// <param name="command">DbCommand(接続済、トランザクションはそのまま使う)</param>
        public void ReleaseConMasLock(string defRep, int topId, DbCommand command)
        {
            string table = defRep == "def" ? "def" : "rep";
            command.Parameters.Clear();
            command.CommandText = string.Format("DELETE FROM {0}_lock WHERE {0}_top_id = :top_id", table);
            command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
            command.ExecuteNonQuery();
        }
    }
}
