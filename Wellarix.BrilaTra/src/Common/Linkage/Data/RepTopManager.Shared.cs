using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    public static partial class RepTopManager
    {
        public static partial class FieldName
        {
            public static readonly string RepTopOrg = "rep_top_org";
            public static readonly string DefTopOrg = "def_top_org";
            public static readonly string Deleted = "deleted";
            public static readonly string SysRegistUserName = "sys_regist_user_name";
            public static readonly string SysUpdateUserName = "sys_update_user_name";
            public static readonly string AutoNumberingValue = "auto_numbering_value";
            public static readonly string AutoNumberingMessage = "auto_numbering_message";
            public static readonly string AutoNumberingSaveCount = "auto_numbering_save_count";
            public static readonly string AutoNumberingDisplaySaveCount = "auto_numbering_display_save_count";
        }

        // 単一取得（主キー検索）、無ければ null
        public static RepTop Select(DbCommand dbCommand, int repTopId, IEnumerable<string> outputFields)
        {
            return Select(dbCommand, new[] { repTopId }, outputFields).FirstOrDefault();
        }
        public static RepTop Select(DbCommand dbCommand, int repTopId, params string[] outputFields)
        {
            return Select(dbCommand, repTopId, outputFields.AsEnumerable());
        }
        public static RepTop Select(ConnectionManager connectionManager, int repTopId, params string[] outputFields)
        {
            return Select(connectionManager, new[] { repTopId }, outputFields).FirstOrDefault();
        }

        // 変更（主キー検索）: システム更新項目(sys_update_term/user/time)も書き込みます
        public static int Update(DbCommand dbCommand, RepTop record, params string[] inputFields)
        {
            return TableRecord.Update(dbCommand, "rep_top", record, inputFields, PrimaryKey);
        }
        public static int Update(ConnectionManager connectionManager, RepTop record, params string[] inputFields)
        {
            return TableRecord.Run(connectionManager, cmd => Update(cmd, record, inputFields));
        }
    }
}
