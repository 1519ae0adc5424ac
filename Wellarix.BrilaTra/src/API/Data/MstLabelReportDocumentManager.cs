/*
 * Reads and writes rows of the mst_label_report_document table as MstLabelReportDocument objects,
 * using connections taken from a ConnectionManager. Select maps each row of the first result table
 * to a record and fills only the properties whose columns the query returned. Insert and Update
 * each build one SQL statement for a whole batch. Insert appends one parenthesised VALUES tuple
 * per record; Update builds, for each column, a CASE on mst_label_id with one WHEN per record,
 * plus an IN list for the WHERE clause. Parameters are named by column plus record index, so
 * values from different records never collide, and both writes throw when no row is affected.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Wellarix.Standard;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// Report label Data Manager
    /// </summary>
    public static class MstLabelReportDocumentManager
    {
        /// <summary>
        /// Returns the next value of a database sequence through nextval. Each call advances the
        /// sequence, even if the caller never inserts a row with that value. Convert.ToInt32 throws
        /// if the value is outside the int range.
        /// </summary>
        public static int GetNextDocumentId(ConnectionManager connectionManager)
        {
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                dbCommand.CommandText = "SELECT nextval('mst_label_report_document_mst_label_id_seq')";
                return Convert.ToInt32(dbCommand.ExecuteScalar());
            }
        }
        /// <summary>
        /// Query
        /// </summary>
        /// <param name="dbCommand"></param>
        /// <returns></returns>
        public static IEnumerable<MstLabelReportDocument> Select(DbCommand dbCommand)
        {
            var list = new List<MstLabelReportDocument>();
            // Only the first table of the returned data set is read, and any further result sets
            // are ignored.
            using (var dt = CommandUtility.GetDataSet(dbCommand).Tables[0])
            {
                foreach (DataRow dr in dt.Rows)
                {
                    var record = new MstLabelReportDocument();
                    // These column checks let the same method serve queries that select only some
                    // columns. A column that is absent leaves its property at the default: 0 for
                    // MstLabelId and null for every other property.
                    if (dt.Columns.Contains("mst_label_id"))
                        record.MstLabelId = dr.Field<int>("mst_label_id");
                    if (dt.Columns.Contains("upper_label_id"))
                        record.UpperLabelId = dr.Field<int?>("upper_label_id");
                    if (dt.Columns.Contains("label_name"))
                        record.LabelName = dr.Field<string>("label_name");
                    if (dt.Columns.Contains("label_id_path"))
                        record.LabelIdPath = dr.Field<string>("label_id_path");
                    if (dt.Columns.Contains("label_name_path"))
                        record.LabelNamePath = dr.Field<string>("label_name_path");
                    if (dt.Columns.Contains("label_icon_id"))
                        record.LabelIconId = dr.Field<int?>("label_icon_id");
                    if (dt.Columns.Contains("label_back_color"))
                        record.LabelBackColor = dr.Field<string>("label_back_color");
                    if (dt.Columns.Contains("label_fore_color"))
                        record.LabelForeColor = dr.Field<string>("label_fore_color");
                    if (dt.Columns.Contains("label_remarks"))
                        record.LabelRemarks = dr.Field<string>("label_remarks");
                    if (dt.Columns.Contains("diplay_number"))
                        record.DiplayNumber = dr.Field<int?>("diplay_number");
                    if (dt.Columns.Contains("sys_regist_term"))
                        record.SysRegistTerm = dr.Field<string>("sys_regist_term");
                    if (dt.Columns.Contains("sys_regist_user"))
                        record.SysRegistUser = dr.Field<string>("sys_regist_user");
                    if (dt.Columns.Contains("sys_regist_time"))
                        record.SysRegistTime = dr.Field<DateTime?>("sys_regist_time");
                    if (dt.Columns.Contains("sys_update_term"))
                        record.SysUpdateTerm = dr.Field<string>("sys_update_term");
                    if (dt.Columns.Contains("sys_update_user"))
                        record.SysUpdateUser = dr.Field<string>("sys_update_user");
                    if (dt.Columns.Contains("sys_update_time"))
                        record.SysUpdateTime = dr.Field<DateTime?>("sys_update_time");
                    if (dt.Columns.Contains("auto_delete"))
                        record.AutoDelete = dr.Field<int?>("auto_delete");
                    list.Add(record);
                }
            }
            // An empty result gives an empty list, not null.
            return list;
        }
        /// <summary>
        /// Insert Records
        /// </summary>
        /// <param name="connectionManager"></param>
        /// <param name="records"></param>
        /// <returns></returns>
        public static int Insert(ConnectionManager connectionManager, IEnumerable<MstLabelReportDocument> records)
        {
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                // string.Format fills {0} with the generated tuples. The column order in this list
                // must match the order of the AddInsertParameter calls below, because values are
                // matched to columns by position.
                string commandText = @"
                    INSERT INTO mst_label_report_document
                        (
                           mst_label_id
                         , upper_label_id
                         , label_name
                         , label_id_path
                         , label_name_path
                         , label_icon_id
                         , label_back_color
                         , label_fore_color
                         , label_remarks
                         , diplay_number
                         , sys_regist_term
                         , sys_regist_user
                         , sys_regist_time
                         , sys_update_term
                         , sys_update_user
                         , sys_update_time
                         , auto_delete
                        )
                    VALUES {0}
                ";
                var valuesStatement = new StringBuilder();

                // The index i picks the tuple separator and also forms the parameter suffix. For
                // two records, the text becomes (:mst_label_id_0, ...), (:mst_label_id_1, ...).
                for (int i = 0; i < records.Count(); i++)
                {
                    var record = records.ElementAt(i);
                    valuesStatement.Append(i == 0 ? "(" : ", (");

                    // Passing true here suppresses the leading comma, only for the first value in
                    // each tuple.
                    AddInsertParameter(dbCommand, valuesStatement, "mst_label_id", record.MstLabelId, i, true);
                    AddInsertParameter(dbCommand, valuesStatement, "upper_label_id", record.UpperLabelId, i);
                    AddInsertParameter(dbCommand, valuesStatement, "label_name", record.LabelName, i);
                    AddInsertParameter(dbCommand, valuesStatement, "label_id_path", record.LabelIdPath, i);
                    AddInsertParameter(dbCommand, valuesStatement, "label_name_path", record.LabelNamePath, i);
                    AddInsertParameter(dbCommand, valuesStatement, "label_icon_id", record.LabelIconId, i);
                    AddInsertParameter(dbCommand, valuesStatement, "label_back_color", record.LabelBackColor, i);
                    AddInsertParameter(dbCommand, valuesStatement, "label_fore_color", record.LabelForeColor, i);
                    AddInsertParameter(dbCommand, valuesStatement, "label_remarks", record.LabelRemarks, i);
                    AddInsertParameter(dbCommand, valuesStatement, "diplay_number", record.DiplayNumber, i);
                    AddInsertParameter(dbCommand, valuesStatement, "sys_regist_term", record.SysRegistTerm, i);
                    AddInsertParameter(dbCommand, valuesStatement, "sys_regist_user", record.SysRegistUser, i);
                    AddInsertParameter(dbCommand, valuesStatement, "sys_regist_time", record.SysRegistTime, i);
                    AddInsertParameter(dbCommand, valuesStatement, "sys_update_term", record.SysUpdateTerm, i);
                    AddInsertParameter(dbCommand, valuesStatement, "sys_update_user", record.SysUpdateUser, i);
                    AddInsertParameter(dbCommand, valuesStatement, "sys_update_time", record.SysUpdateTime, i);
                    AddInsertParameter(dbCommand, valuesStatement, "auto_delete", record.AutoDelete, i);

                    valuesStatement.Append(")");
                }
                // If records is empty, valuesStatement stays empty and the statement is left with
                // VALUES followed by no tuples.
                dbCommand.CommandText = string.Format(commandText, valuesStatement);
                var result = dbCommand.ExecuteNonQuery();
                // ExecuteNonQuery returns the number of affected rows. A result of zero is turned
                // into an exception, so callers get either a positive count or an error.
                if (result == 0)
                    throw new Exception("Failed to insert data.");

                return result;
            }
        }
        /// <summary>
        /// Insert a Record
        /// </summary>
        /// <param name="connectionManager"></param>
        /// <param name="record"></param>
        /// <returns></returns>
        public static int Insert(ConnectionManager connectionManager, MstLabelReportDocument record)
        {
            // Wraps the single record in a one-element array so it goes through the batch path,
            // with every parameter suffixed _0.
            return Insert(connectionManager, new[] { record });
        }
        /// <summary>
        /// Update Records
        /// </summary>
        /// <param name="connectionManager"></param>
        /// <param name="records"></param>
        /// <returns></returns>
        public static int Update(ConnectionManager connectionManager, IEnumerable<MstLabelReportDocument> records)
        {
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                // Each placeholder becomes a run of WHEN clauses keyed on mst_label_id. The ELSE
                // branch keeps a row's current value for any id not in the batch. The sys_regist_*
                // columns do not appear in this statement, so an update leaves them unchanged.
                string commandText = @"
                    UPDATE mst_label_report_document
                       SET upper_label_id =
                           CASE mst_label_id
                               {upper_label_id}
                               ELSE upper_label_id
                           END
                         , label_name =
                           CASE mst_label_id
                               {label_name}
                               ELSE label_name
                           END
                         , label_id_path =
                           CASE mst_label_id
                               {label_id_path}
                               ELSE label_id_path
                           END
                         , label_name_path =
                           CASE mst_label_id
                               {label_name_path}
                               ELSE label_name_path
                           END
                         , label_icon_id =
                           CASE mst_label_id
                               {label_icon_id}
                               ELSE label_icon_id
                           END
                         , label_back_color =
                           CASE mst_label_id
                               {label_back_color}
                               ELSE label_back_color
                           END
                         , label_fore_color =
                           CASE mst_label_id
                               {label_fore_color}
                               ELSE label_fore_color
                           END
                         , label_remarks =
                           CASE mst_label_id
                               {label_remarks}
                               ELSE label_remarks
                           END
                         , diplay_number =
                           CASE mst_label_id
                               {diplay_number}
                               ELSE diplay_number
                           END
                         , sys_update_term =
                           CASE mst_label_id
                               {sys_update_term}
                               ELSE sys_update_term
                           END
                         , sys_update_user =
                           CASE mst_label_id
                               {sys_update_user}
                               ELSE sys_update_user
                           END
                         , sys_update_time =
                           CASE mst_label_id
                               {sys_update_time}
                               ELSE sys_update_time
                           END
                         , auto_delete =
                           CASE mst_label_id
                               {auto_delete}
                               ELSE auto_delete
                           END
                     WHERE mst_label_id IN ({mst_label_id})
                ";
                // There is one builder per CASE and one for the IN list. They are filled in step,
                // so index i refers to the same record in every builder.
                var mstLabelIdCondition = new StringBuilder();
                var upperLabelIdValuesStatement = new StringBuilder();
                var labelNameValuesStatement = new StringBuilder();
                var labelIdPathValuesStatement = new StringBuilder();
                var labelNamePathValuesStatement = new StringBuilder();
                var labelIconIdValuesStatement = new StringBuilder();
                var labelBackColorValuesStatement = new StringBuilder();
                var labelForeColorValuesStatement = new StringBuilder();
                var labelRemarksValuesStatement = new StringBuilder();
                var diplayNumberValuesStatement = new StringBuilder();
                var sysUpdateTermValuesStatement = new StringBuilder();
                var sysUpdateUserValuesStatement = new StringBuilder();
                var sysUpdateTimeValuesStatement = new StringBuilder();
                var autoDeleteValuesStatement = new StringBuilder();

                // If the same id appears twice in the batch, the first WHEN for it wins in each
                // CASE, and the row is counted only once in the result.
                for (int i = 0; i < records.Count(); i++)
                {
                    var record = records.ElementAt(i);
                    // This call runs first for each record and registers mst_label_id_i. The
                    // SetUpdateParameter calls that follow reuse that parameter in their WHEN
                    // clauses instead of adding their own.
                    SetUpdateCondition(dbCommand, mstLabelIdCondition, record.MstLabelId, i);
                    SetUpdateParameter(dbCommand, upperLabelIdValuesStatement, "upper_label_id", record.UpperLabelId, i);
                    SetUpdateParameter(dbCommand, labelNameValuesStatement, "label_name", record.LabelName, i);
                    SetUpdateParameter(dbCommand, labelIdPathValuesStatement, "label_id_path", record.LabelIdPath, i);
                    SetUpdateParameter(dbCommand, labelNamePathValuesStatement, "label_name_path", record.LabelNamePath, i);
                    SetUpdateParameter(dbCommand, labelIconIdValuesStatement, "label_icon_id", record.LabelIconId, i);
                    SetUpdateParameter(dbCommand, labelBackColorValuesStatement, "label_back_color", record.LabelBackColor, i);
                    SetUpdateParameter(dbCommand, labelForeColorValuesStatement, "label_fore_color", record.LabelForeColor, i);
                    SetUpdateParameter(dbCommand, labelRemarksValuesStatement, "label_remarks", record.LabelRemarks, i);
                    SetUpdateParameter(dbCommand, diplayNumberValuesStatement, "diplay_number", record.DiplayNumber, i);
                    SetUpdateParameter(dbCommand, sysUpdateTermValuesStatement, "sys_update_term", record.SysUpdateTerm, i);
                    // The name passed here only forms the parameter name sys_regist_user_i. The
                    // value goes into the sys_update_user CASE because of the builder that is
                    // passed.
                    SetUpdateParameter(dbCommand, sysUpdateUserValuesStatement, "sys_regist_user", record.SysUpdateUser, i);
                    SetUpdateParameter(dbCommand, sysUpdateTimeValuesStatement, "sys_update_time", record.SysUpdateTime, i);
                    SetUpdateParameter(dbCommand, autoDeleteValuesStatement, "auto_delete", record.AutoDelete, i);

                }
                // The template uses named braces, which string.Format would reject, so each
                // placeholder is swapped with Replace. With two records, the label_name CASE reads
                // WHEN :mst_label_id_0 THEN :label_name_0 WHEN :mst_label_id_1 THEN :label_name_1.
                dbCommand.CommandText = commandText
                    .Replace("{mst_label_id}", mstLabelIdCondition.ToString())
                    .Replace("{upper_label_id}", upperLabelIdValuesStatement.ToString())
                    .Replace("{label_name}", labelNameValuesStatement.ToString())
                    .Replace("{label_id_path}", labelIdPathValuesStatement.ToString())
                    .Replace("{label_name_path}", labelNamePathValuesStatement.ToString())
                    .Replace("{label_icon_id}", labelIconIdValuesStatement.ToString())
                    .Replace("{label_back_color}", labelBackColorValuesStatement.ToString())
                    .Replace("{label_fore_color}", labelForeColorValuesStatement.ToString())
                    .Replace("{label_remarks}", labelRemarksValuesStatement.ToString())
                    .Replace("{diplay_number}", diplayNumberValuesStatement.ToString())
                    .Replace("{sys_update_term}", sysUpdateTermValuesStatement.ToString())
                    .Replace("{sys_update_user}", sysUpdateUserValuesStatement.ToString())
                    .Replace("{sys_update_time}", sysUpdateTimeValuesStatement.ToString())
                    .Replace("{auto_delete}", autoDeleteValuesStatement.ToString());

                var result = dbCommand.ExecuteNonQuery();
                // Zero affected rows raises an exception; this happens, for example, when none of
                // the given ids exists. Otherwise the method returns the number of matched rows.
                if (result == 0)
                    throw new Exception("Failed to update data.");

                return result;
            }
        }
        /// <summary>
        /// Update a Record
        /// </summary>
        /// <param name="connectionManager"></param>
        /// <param name="record"></param>
        /// <returns></returns>
        public static int Update(ConnectionManager connectionManager, MstLabelReportDocument record)
        {
            // The single record travels the batch path as a one-element array, so its parameters
            // end in _0.
            return Update(connectionManager, new[] { record });
        }

        /// <summary>
        /// Appends one value slot to the current tuple. A null reference or an empty
        /// Nullable&lt;T&gt; is written inline as null and adds no parameter. Any other value gets
        /// a placeholder named field_sequence, which is then bound. For example, label_name with
        /// sequenceNo 2 appends ", :label_name_2". A non-nullable int is never null, so MstLabelId
        /// is always sent as a parameter.
        /// </summary>
        private static void AddInsertParameter<T>(DbCommand dbCommand, StringBuilder valuesStatement, string fieldName, T fieldValue, int sequenceNo, bool isFirstColumn = false)
        {
            if (fieldValue == null)
            {
                valuesStatement.Append(isFirstColumn ? "null" : ", null");
            }
            else
            {
                var paramName = fieldName + "_" + sequenceNo;
                valuesStatement.Append(isFirstColumn ? ":" + paramName : ", :" + paramName);
                dbCommand.Parameters.Add(DbFactory.CreateParameter(paramName, fieldValue));
            }
        }

        /// <summary>
        /// Adds :mst_label_id_sequence to the IN list, with a comma before every entry after the
        /// first. It also creates the parameter that the WHEN clauses of the same record share.
        /// </summary>
        private static void SetUpdateCondition(DbCommand dbCommand, StringBuilder mstLabelIdCondition, int mstLabelId, int sequenceNo)
        {
            var paramName = "mst_label_id_" + sequenceNo;
            mstLabelIdCondition.Append(sequenceNo == 0 ? ":" + paramName : ", :" + paramName);
            dbCommand.Parameters.Add(DbFactory.CreateParameter(paramName, mstLabelId));
        }

        /// <summary>
        /// Appends one WHEN branch for the record whose id parameter has the same sequence number.
        /// A null value is written as THEN null, so the matched row's column is set to null rather
        /// than kept through the ELSE branch.
        /// </summary>
        private static void SetUpdateParameter<T>(DbCommand dbCommand, StringBuilder innerCaseStatement, string fieldName, T fieldValue, int sequenceNo)
        {
            var whenParamName = "mst_label_id_" + sequenceNo;
            if (fieldValue == null)
            {
                innerCaseStatement.Append(" WHEN :" + whenParamName + " THEN null");
            }
            else
            {
                var paramName = fieldName + "_" + sequenceNo;
                innerCaseStatement.Append(" WHEN :" + whenParamName + " THEN :" + paramName);
                dbCommand.Parameters.Add(DbFactory.CreateParameter(paramName, fieldValue));
            }
        }

    }
}
