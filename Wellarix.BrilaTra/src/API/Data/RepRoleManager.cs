using System.Collections.Generic;
using System.Data.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// rep_role (帳票の権限) のテーブルアクセスです。
    /// </summary>
    public static class RepRoleManager
    {
        public static class FieldName
        {
            public static readonly string RepTopId = "rep_top_id";
            public static readonly string GroupId = "group_id";
            public static readonly string RoleRepRead = "role_rep_read";
            public static readonly string RoleRepUpdate = "role_rep_update";
            public static readonly string RoleRepDelete = "role_rep_delete";
        }

        /// <summary>
        /// 帳票に付いた権限のうち、指定グループ(ユーザーの所属グループ)の行を取得します。
        /// </summary>
        public static IEnumerable<RepRole> Select(DbCommand dbCommand, int repTopId, IEnumerable<int> groupIds, IEnumerable<string> outputFields)
        {
            dbCommand.Parameters.Clear();
            dbCommand.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
            dbCommand.CommandText = "SELECT " + TableRecord.Fields(outputFields, FieldName.RepTopId, FieldName.GroupId)
                + " FROM rep_role WHERE rep_top_id = :rep_top_id AND group_id IN (" + TableRecord.InPlaceholders(dbCommand, "group_id", groupIds) + ")";
            return TableRecord.Select<RepRole>(dbCommand);
        }
    }
}
