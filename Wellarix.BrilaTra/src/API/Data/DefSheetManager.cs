using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// def_sheet (帳票定義シート) のテーブルアクセスです。
    /// </summary>
    public static class DefSheetManager
    {
        public static readonly string PrimaryKey = FieldName.DefSheetId;

        public static class FieldName
        {
            public static readonly string DefSheetId = "def_sheet_id";
            public static readonly string DefSheetNo = "def_sheet_no";
            public static readonly string DefSheetName = "def_sheet_name";
        }

        // 複数件取得（帳票定義ID検索）
        public static IEnumerable<DefSheet> SelectByDefTopId(DbCommand dbCommand, int defTopId, IEnumerable<string> outputFields)
        {
            dbCommand.Parameters.Clear();
            dbCommand.CommandText = "SELECT " + TableRecord.Fields(outputFields, PrimaryKey) + " FROM def_sheet WHERE def_top_id = :def_top_id";
            dbCommand.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
            return TableRecord.Select<DefSheet>(dbCommand);
        }
        public static IEnumerable<DefSheet> SelectByDefTopId(ConnectionManager connectionManager, int defTopId, params string[] outputFields)
        {
            return TableRecord.Run(connectionManager, cmd => SelectByDefTopId(cmd, defTopId, outputFields));
        }
    }
}
