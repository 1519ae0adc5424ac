using System.Data.Common;
using System.Linq;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// rep_current (最新リビジョンの帳票) のテーブルアクセスです。
    /// </summary>
    public static class RepCurrentManager
    {
        /// <summary>
        /// 基の帳票IDから最新リビジョンの帳票を取得します。存在しない(削除済み)場合は null。
        /// </summary>
        public static RepCurrent SelectByRepTopOrg(DbCommand dbCommand, int repTopOrg)
        {
            dbCommand.Parameters.Clear();
            dbCommand.CommandText = "SELECT rep_top_id, rep_top_org FROM rep_current WHERE rep_top_org = :rep_top_org ORDER BY rep_top_id DESC";
            dbCommand.Parameters.Add(DbFactory.CreateParameter("rep_top_org", repTopOrg));
            return TableRecord.Select<RepCurrent>(dbCommand).FirstOrDefault();
        }
    }
}
