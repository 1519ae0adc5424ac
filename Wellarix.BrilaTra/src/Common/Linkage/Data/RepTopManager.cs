using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using Wellarix.BrilaTra.API.Utility;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// rep_top (帳票トップ) のテーブルアクセスです。DefTopManager と同じ形で、列名は FieldName から選びます。
    /// </summary>
    public static partial class RepTopManager
    {
        private static readonly PropertyInfo[] properties = typeof(RepTop).GetProperties();

        public static readonly string PrimaryKey = FieldName.RepTopId;

        /// <summary>
        /// コマンドを実行し、結果の列を同名 (スネーク → パスカル) のプロパティへ写します。
        /// </summary>
        public static IEnumerable<RepTop> Select(DbCommand dbCommand)
        {
            var data = new List<RepTop>();
            using (var result = dbCommand.GetDataSet().Tables[0])
            {
                foreach (DataRow row in result.Rows)
                {
                    var recode = new RepTop();
                    foreach (DataColumn column in result.Columns)
                    {
                        var propertie = properties.Single(p => p.Name == CaseStyleConverter.ToPascalFromSnake(column.ColumnName));
                        var value = row[column];
                        propertie.SetValue(recode, value == DBNull.Value ? null : value, null);
                    }
                    data.Add(recode);
                }
            }
            return data;
        }

        public static IEnumerable<RepTop> Select(DbCommand dbCommand, IEnumerable<int> repTopIds, IEnumerable<string> outputFields)
        {
            dbCommand.Parameters.Clear();
            var fields = new HashSet<string>(outputFields);
            fields.Add(PrimaryKey);
            var keys = new List<string>();
            var ids = repTopIds.ToList();
            for (var idx = 0; idx < ids.Count; idx++)
            {
                var paramName = "rep_top_id_" + idx;
                dbCommand.Parameters.Add(DbFactory.CreateParameter(paramName, ids[idx]));
                keys.Add(":" + paramName);
            }
            // 空の ID リストでは 1 件も返さない
            if (keys.Count == 0) keys.Add("NULL");
            dbCommand.CommandText = string.Format("SELECT {0} FROM rep_top WHERE rep_top_id IN ({1})", string.Join(", ", fields), string.Join(", ", keys));
            var result = Select(dbCommand);
            dbCommand.Parameters.Clear();
            dbCommand.CommandText = null;
            return result;
        }

        public static IEnumerable<RepTop> Select(ConnectionManager connectionManager, IEnumerable<int> repTopIds, IEnumerable<string> outputFields)
        {
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                return Select(dbCommand, repTopIds, outputFields);
            }
        }

        public static partial class FieldName
        {
            public static readonly string RepTopId = "rep_top_id";
            public static readonly string RepTopName = "rep_top_name";
            public static readonly string DefTopId = "def_top_id";
            public static readonly string PublicStatus = "public_status";
            public static readonly string EditReferStatus = "edit_refer_status";
            public static readonly string XmlData = "xml_data";
            public static readonly string FinishOutput = "finish_output";
            public static readonly string EditOutput = "edit_output";
            public static readonly string TopRemarks1 = "top_remarks1";
            public static readonly string TopRemarks2 = "top_remarks2";
            public static readonly string TopRemarks3 = "top_remarks3";
            public static readonly string TopRemarks4 = "top_remarks4";
            public static readonly string TopRemarks5 = "top_remarks5";
            public static readonly string TopRemarks6 = "top_remarks6";
            public static readonly string TopRemarks7 = "top_remarks7";
            public static readonly string TopRemarks8 = "top_remarks8";
            public static readonly string TopRemarks9 = "top_remarks9";
            public static readonly string TopRemarks10 = "top_remarks10";
            public static readonly string SysRegistTime = "sys_regist_time";
            public static readonly string SysUpdateTime = "sys_update_time";
        }
    }
}
