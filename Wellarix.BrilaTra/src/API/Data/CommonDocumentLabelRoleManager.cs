/*
 * Turns the rows of a query result into CommonDocumentLabelRole objects, one per row. Select reads
 * the first table of the data set that CommandUtility.GetDataSet returns for the given command.
 * Because Select is an iterator, that call happens only when enumeration starts, not when Select
 * is called.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    public static class CommonDocumentLabelRoleManager
    {
        public static IEnumerable<CommonDocumentLabelRole> Select(DbCommand dbCommand)
        {
            // The table is disposed when the foreach ends or the caller disposes the enumerator
            // early; a data set with no tables makes [0] throw.
            using (var dataTable = CommandUtility.GetDataSet(dbCommand).Tables[0])
            {
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    var record = new CommonDocumentLabelRole();

                    // A column missing from the result leaves its property at the default. An int
                    // column holding DBNull makes Field<int> throw.
                    if (dataTable.Columns.Contains("mst_label_id")) record.MstLabelId = dataRow.Field<int>("mst_label_id");                    
                    if (dataTable.Columns.Contains("group_id")) record.GroupId = dataRow.Field<int>("group_id");                    
                    if (dataTable.Columns.Contains("sys_regist_term")) record.SysRegistTerm = dataRow.Field<string>("sys_regist_term");                   
                    if (dataTable.Columns.Contains("sys_regist_user")) record.SysRegistUser = dataRow.Field<string>("sys_regist_user");                   
                    // DateTime? keeps a null time as null instead of throwing.
                    if (dataTable.Columns.Contains("sys_regist_time")) record.SysRegistTime = dataRow.Field<DateTime?>("sys_regist_time");                   
                    if (dataTable.Columns.Contains("sys_update_term")) record.SysUpdateTerm = dataRow.Field<string>("sys_update_term");                   
                    if (dataTable.Columns.Contains("sys_update_user")) record.SysUpdateUser = dataRow.Field<string>("sys_update_user");                   
                    if (dataTable.Columns.Contains("sys_update_time")) record.SysUpdateTime = dataRow.Field<DateTime?>("sys_update_time");

                    // Each row yields a new record as it is read, so a caller that stops early
                    // never builds the rest.
                    yield return record;
                }
            }
        }
    }
}
