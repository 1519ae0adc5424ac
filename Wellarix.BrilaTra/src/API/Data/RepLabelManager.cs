using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// rep_label (帳票に付けたラベル) のテーブルアクセスです。
    /// </summary>
    public static class RepLabelManager
    {
        public static class FieldName
        {
            public static readonly string RepTopId = "rep_top_id";
            public static readonly string MstLabelId = "mst_label_id";
        }

        // 複数件取得（帳票ID検索）
        public static IEnumerable<RepLabel> SelectByRepTopId(ConnectionManager connectionManager, int repTopId)
        {
            return TableRecord.Run(connectionManager, cmd =>
            {
                cmd.CommandText = "SELECT rep_top_id, mst_label_id FROM rep_label WHERE rep_top_id = :rep_top_id";
                cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                return TableRecord.Select<RepLabel>(cmd);
            });
        }

        // 登録
        public static int Insert(ConnectionManager connectionManager, IEnumerable<RepLabel> records)
        {
            return TableRecord.Run(connectionManager, cmd =>
                records.Sum(r => TableRecord.Insert(cmd, "rep_label", r, new[] { FieldName.RepTopId, FieldName.MstLabelId })));
        }
    }
}
