using System;
using System.Data;
using System.Data.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Util
{
    /// <summary>
    /// ConMasUtility: 管理サイトの入力帳票画面が使うメンバー
    /// </summary>
    public partial class ConMasUtility
    {
        /// <summary>
        /// 権限を調べる帳票の種類(定義: def_role、報告書: rep_role)。同じ種類に複数の名前があります。
        /// </summary>
        public enum DefRepType
        {
            /// <summary>帳票定義</summary>
            Def = 0, DEF = Def, DEFINITION = Def, DefReport = Def, Defreport = Def, def = Def, def_top = Def, define = Def,
            /// <summary>報告書</summary>
            Rep = 1, REP = Rep, REPORT = Rep, Report = Rep, Input = Rep, input = Rep, Standard = Rep, view = Rep, タグ別_帳票種別 = Rep,
        }

        /// <summary>
        /// ユーザーの所属グループに付いた帳票の権限(role_read, role_update, role_delete の最大値)を1行で取得します。
        /// </summary>
        /// <param name="topId">定義ID(def_top_id)または報告書ID(rep_top_id)</param>
        /// <param name="type">帳票の種類</param>
        /// <param name="userId">ユーザーID</param>
        public DataTable GetReportRole(int topId, DefRepType type, string userId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = type == DefRepType.Def
                    ? "SELECT COALESCE(MAX(r.role_def_read), 0) AS role_read, COALESCE(MAX(r.role_def_update), 0) AS role_update, COALESCE(MAX(r.role_def_delete), 0) AS role_delete"
                      + " FROM def_role r INNER JOIN mst_group_affiation a ON a.group_id = r.group_id WHERE r.def_top_id = :top_id AND a.user_id = :user_id"
                    : "SELECT COALESCE(MAX(r.role_read), 0) AS role_read, COALESCE(MAX(r.role_update), 0) AS role_update, COALESCE(MAX(r.role_delete), 0) AS role_delete"
                      + " FROM rep_role r INNER JOIN mst_group_affiation a ON a.group_id = r.group_id WHERE r.rep_top_id = :top_id AND a.user_id = :user_id";
                command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                return CommandUtility.GetDataSet(command).Tables[0];
            }
        }
    }
}
