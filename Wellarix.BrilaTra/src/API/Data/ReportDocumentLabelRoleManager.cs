/*
 * Builds ReportDocumentLabelRole objects from a query result, one object per data row. Select
 * reads only the first table of the data set that CommandUtility.GetDataSet returns. The query
 * runs lazily, once the caller begins enumerating.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    public static class ReportDocumentLabelRoleManager
    {
        public static IEnumerable<ReportDocumentLabelRole> Select(DbCommand dbCommand)
        {
            // Disposal of the table waits until enumeration completes or the enumerator is
            // disposed. If no table comes back, Tables[0] throws.
            using (var dataTable = CommandUtility.GetDataSet(dbCommand).Tables[0])
            {
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    var record = new ReportDocumentLabelRole();

                    // Each property is filled only when its column is present; otherwise it keeps
                    // its default value. Field<int> throws if the value is DBNull.
                    if (dataTable.Columns.Contains("mst_label_id")) record.MstLabelId = dataRow.Field<int>("mst_label_id");                    
                    if (dataTable.Columns.Contains("group_id")) record.GroupId = dataRow.Field<int>("group_id");                    
                    if (dataTable.Columns.Contains("sys_regist_term")) record.SysRegistTerm = dataRow.Field<string>("sys_regist_term");                   
                    if (dataTable.Columns.Contains("sys_regist_user")) record.SysRegistUser = dataRow.Field<string>("sys_regist_user");                   
                    // A nullable DateTime lets a DBNull time come through as null.
                    if (dataTable.Columns.Contains("sys_regist_time")) record.SysRegistTime = dataRow.Field<DateTime?>("sys_regist_time");                   
                    if (dataTable.Columns.Contains("sys_update_term")) record.SysUpdateTerm = dataRow.Field<string>("sys_update_term");                   
                    if (dataTable.Columns.Contains("sys_update_user")) record.SysUpdateUser = dataRow.Field<string>("sys_update_user");                   
                    if (dataTable.Columns.Contains("sys_update_time")) record.SysUpdateTime = dataRow.Field<DateTime?>("sys_update_time");

                    // Records are produced one at a time, so each enumeration reruns the command.
                    yield return record;
                }
            }
        }
    }
}
