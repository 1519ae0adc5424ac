/*
 * Reads and writes rows of the mst_label_image_document table using bind-parameter SQL that is
 * built as text. Select copies each DataRow into a MstLabelImageDocument and reads only the
 * columns the query returned. Insert builds one multi-row INSERT, and AddInsertParameter appends
 * each VALUES tuple. Update builds one UPDATE in which every column is a CASE keyed on
 * mst_label_id. SetUpdateCondition adds the key parameters, and the WHEN branches from
 * SetUpdateParameter reuse them. Every parameter name ends with the record's position, so all
 * records can share one DbCommand without name clashes.
 */
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 【SqlCreator自動生成】
    /// ドキュメント画像ラベル定義/マスタテーブルCRUD操作クラス
    /// 作成日時：2023/12/14
    /// </summary>
    public static class MstLabelImageDocumentManager
    {
        /// <summary>
        /// 【SqlCreator自動生成】
        /// データベースから次のラベルIDの番号を取得する
        /// 作成日時：2023/12/14
        /// </summary>
        /// <param name="connectionManager">コネクション情報</param>
        public static int GetNextDocumentId(ConnectionManager connectionManager)
        {
            // The using block disposes only the command; the connection belongs to
            // connectionManager and stays open for other calls.
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                // nextval advances the PostgreSQL sequence on every call, so each number returned
                // is used up even if no row is ever written with it; Insert does not generate
                // mst_label_id and writes whatever MstLabelId holds.
                dbCommand.CommandText = "SELECT nextval('mst_label_def_mst_label_id_seq')";
                // ExecuteScalar returns the single value as an object; Convert.ToInt32 throws
                // OverflowException if that value does not fit in an int.
                return Convert.ToInt32(dbCommand.ExecuteScalar());
            }
        }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// 検索SQL対象レコード取得用に使用する
        /// 作成日時：2023/12/14
        /// </summary>
        /// <param name="dbCommand">検索実施用のコマンド</param>
        public static IEnumerable<MstLabelImageDocument> Select(DbCommand dbCommand)
        {
            //返却用オブジェクトの定義
            List<MstLabelImageDocument> retValues = new List<MstLabelImageDocument>();

            //レコードデータからDataTableを作成
            using (var dt = CommandUtility.GetDataSet(dbCommand).Tables[0])
            {
                //返却用変数にデータベースから取得したデータを設定
                foreach (DataRow dr in dt.Rows)
                {
                    // One new object per row; a property whose column is missing from the result
                    // keeps its default, 0 for MstLabelId and null for the rest.
                    MstLabelImageDocument retValue = new MstLabelImageDocument();

                    // Checking Contains first lets callers run a SELECT with any subset of columns
                    // without this mapper failing on absent ones.
                    if (dt.Columns.Contains("mst_label_id"))
                    {
                        // Field<int> needs a non-null value; a DBNull in mst_label_id throws,
                        // whereas the int?, string and DateTime? reads below turn DBNull into
                        // null.
                        retValue.MstLabelId = dr.Field<int>("mst_label_id");
                    }
                    if (dt.Columns.Contains("upper_label_id"))
                    {
                        retValue.UpperLabelId = dr.Field<int?>("upper_label_id");
                    }
                    if (dt.Columns.Contains("label_name"))
                    {
                        retValue.LabelName = dr.Field<string>("label_name");
                    }
                    if (dt.Columns.Contains("label_id_path"))
                    {
                        retValue.LabelIdPath = dr.Field<string>("label_id_path");
                    }
                    if (dt.Columns.Contains("label_name_path"))
                    {
                        retValue.LabelNamePath = dr.Field<string>("label_name_path");
                    }
                    if (dt.Columns.Contains("label_icon_id"))
                    {
                        retValue.LabelIconId = dr.Field<int?>("label_icon_id");
                    }
                    if (dt.Columns.Contains("label_back_color"))
                    {
                        retValue.LabelBackColor = dr.Field<string>("label_back_color");
                    }
                    if (dt.Columns.Contains("label_fore_color"))
                    {
                        retValue.LabelForeColor = dr.Field<string>("label_fore_color");
                    }
                    if (dt.Columns.Contains("label_remarks"))
                    {
                        retValue.LabelRemarks = dr.Field<string>("label_remarks");
                    }
                    if (dt.Columns.Contains("diplay_number"))
                    {
                        retValue.DiplayNumber = dr.Field<int?>("diplay_number");
                    }
                    if (dt.Columns.Contains("sys_regist_term"))
                    {
                        retValue.SysRegistTerm = dr.Field<string>("sys_regist_term");
                    }
                    if (dt.Columns.Contains("sys_regist_user"))
                    {
                        retValue.SysRegistUser = dr.Field<string>("sys_regist_user");
                    }
                    if (dt.Columns.Contains("sys_regist_time"))
                    {
                        retValue.SysRegistTime = dr.Field<DateTime?>("sys_regist_time");
                    }
                    if (dt.Columns.Contains("sys_update_term"))
                    {
                        retValue.SysUpdateTerm = dr.Field<string>("sys_update_term");
                    }
                    if (dt.Columns.Contains("sys_update_user"))
                    {
                        retValue.SysUpdateUser = dr.Field<string>("sys_update_user");
                    }
                    if (dt.Columns.Contains("sys_update_time"))
                    {
                        retValue.SysUpdateTime = dr.Field<DateTime?>("sys_update_time");
                    }
                    if (dt.Columns.Contains("auto_delete"))
                    {
                        retValue.AutoDelete = dr.Field<int?>("auto_delete");
                    }

                    // Rows keep the order the query returned them in.
                    retValues.Add(retValue);
                }
            }

            // The list is fully built before returning, so the caller may dispose the command
            // straight away; with no rows it is empty, not null.
            return retValues;
        }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// 登録SQL実行用に使用する
        /// 作成日時：2023/12/14
        /// </summary>
        /// <param name="connectionManager">コネクション情報</param>
        /// <param name="records">登録対象のレコードデータ</param>
        public static int Insert(ConnectionManager connectionManager, IEnumerable<MstLabelImageDocument> records)
        {
            // A new command is used for every call, so parameters from an earlier Insert never
            // leak into this one.
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();

                // INSERT文の取得
                var sqlStatement = @"
                    INSERT INTO mst_label_image_document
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
                // Collects every tuple; string.Format puts the whole text into the template's
                // single {0} slot after the loop.
                var valuesStatement = new StringBuilder();

                // INSERTする対象レコードの分だけループ
                for (int index = 0; index < records.Count(); index++)
                {
                    // index also becomes the parameter suffix, so the second record binds as
                    // :mst_label_id_1, :upper_label_id_1 and so on.
                    var record = records.ElementAt(index);

                    // valueの始端を覚え書き
                    valuesStatement.Append((index == 0) ? "(" : ", (");


                    // INSERT文用の値を設定
                    AddInsertParameter(dbCommand, valuesStatement, "mst_label_id", record.MstLabelId, index, true);
                    // These calls must stay in the same order as the column list in the INSERT
                    // template, because each one appends the next positional value of the tuple;
                    // only the first call passes isFirstColumn, which suppresses the leading
                    // comma.
                    AddInsertParameter(dbCommand, valuesStatement, "upper_label_id", record.UpperLabelId, index);
                    AddInsertParameter(dbCommand, valuesStatement, "label_name", record.LabelName, index);
                    AddInsertParameter(dbCommand, valuesStatement, "label_id_path", record.LabelIdPath, index);
                    AddInsertParameter(dbCommand, valuesStatement, "label_name_path", record.LabelNamePath, index);
                    AddInsertParameter(dbCommand, valuesStatement, "label_icon_id", record.LabelIconId, index);
                    AddInsertParameter(dbCommand, valuesStatement, "label_back_color", record.LabelBackColor, index);
                    AddInsertParameter(dbCommand, valuesStatement, "label_fore_color", record.LabelForeColor, index);
                    AddInsertParameter(dbCommand, valuesStatement, "label_remarks", record.LabelRemarks, index);
                    AddInsertParameter(dbCommand, valuesStatement, "diplay_number", record.DiplayNumber, index);
                    AddInsertParameter(dbCommand, valuesStatement, "sys_regist_term", record.SysRegistTerm, index);
                    AddInsertParameter(dbCommand, valuesStatement, "sys_regist_user", record.SysRegistUser, index);
                    AddInsertParameter(dbCommand, valuesStatement, "sys_regist_time", record.SysRegistTime, index);
                    AddInsertParameter(dbCommand, valuesStatement, "sys_update_term", record.SysUpdateTerm, index);
                    AddInsertParameter(dbCommand, valuesStatement, "sys_update_user", record.SysUpdateUser, index);
                    AddInsertParameter(dbCommand, valuesStatement, "sys_update_time", record.SysUpdateTime, index);
                    AddInsertParameter(dbCommand, valuesStatement, "auto_delete", record.AutoDelete, index);
                    // With two records the result is "(:mst_label_id_0, :upper_label_id_0, …),
                    // (:mst_label_id_1, null, …)", where null appears for any property that was
                    // null.
                    valuesStatement.Append(")"); // valueの終端
                }

                // DBCommandにSQLを設定
                dbCommand.CommandText = string.Format(sqlStatement, valuesStatement);

                // SQLを実行して登録
                var count = dbCommand.ExecuteNonQuery();

                // Zero affected rows is reported as a generic Exception rather than returned, so
                // callers never see a 0 result.
                if (count == 0) throw new Exception("Failed to insert data.");

                // On success this equals the number of tuples inserted.
                return count;
            }
        }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// 登録SQL実行用に使用する
        /// 作成日時：2023/12/14
        /// </summary>
        /// <param name="connectionManager">コネクション情報</param>
        /// <param name="record">登録対象のレコードデータの配列</param>
        public static int Insert(ConnectionManager connectionManager, MstLabelImageDocument record)
        {
            // The array lets the single-record case go through the same multi-row SQL path,
            // producing one tuple with suffix 0.
            return Insert(connectionManager, new[] { record });
        }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// 更新SQL実行用に使用する
        /// 作成日時：2023/12/14
        /// </summary>
        /// <param name="connectionManager">コネクション情報</param>
        /// <param name="records">更新対象のレコードデータ</param>
        public static int Update(ConnectionManager connectionManager, IEnumerable<MstLabelImageDocument> records)
        {
            // As with Insert, a fresh command per call keeps parameter names from colliding with
            // an earlier call.
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();

                // UPDATE文の取得
                var sqlStatement = @"
                    UPDATE mst_label_image_document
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

                // Holds the IN list of key parameters that fills {mst_label_id}; each builder
                // below gathers the WHEN branches for one SET column across all records.
                var mstLabelIdCondition = new StringBuilder();
                var upperLabelIdStatement = new StringBuilder();
                var labelNameStatement = new StringBuilder();
                var labelIdPathStatement = new StringBuilder();
                var labelNamePathStatement = new StringBuilder();
                var labelIconIdStatement = new StringBuilder();
                var labelBackColorStatement = new StringBuilder();
                var labelForeColorStatement = new StringBuilder();
                var labelRemarksStatement = new StringBuilder();
                var diplayNumberStatement = new StringBuilder();
                // mst_label_id and the sys_regist_* columns have no builder and no SET clause, so
                // Update never changes a row's key or registration data.
                var sysUpdateTermStatement = new StringBuilder();
                var sysUpdateUserStatement = new StringBuilder();
                var sysUpdateTimeStatement = new StringBuilder();
                var autoDeleteStatement = new StringBuilder();

                // UPDATEする対象レコードの分だけループ
                for (int index = 0; index < records.Count(); index++)
                {
                    // If the same ID appears twice, the WHERE matches the row once and each CASE
                    // takes the first matching WHEN, so the earlier record's values win.
                    var record = records.ElementAt(index);

                    // Must run for every index, because it adds the mst_label_id_{index} parameter
                    // that all of that record's WHEN branches refer to; SetUpdateParameter never
                    // adds a key parameter itself.
                    SetUpdateCondition(dbCommand, mstLabelIdCondition, record.MstLabelId, index);
                    // For IDs 5 and 7 this builds "upper_label_id = CASE mst_label_id WHEN
                    // :mst_label_id_0 THEN :upper_label_id_0 WHEN :mst_label_id_1 THEN
                    // :upper_label_id_1 ELSE upper_label_id END", with the two keys bound to 5 and
                    // 7.
                    SetUpdateParameter(dbCommand, upperLabelIdStatement, "upper_label_id", record.UpperLabelId, index);
                    SetUpdateParameter(dbCommand, labelNameStatement, "label_name", record.LabelName, index);
                    SetUpdateParameter(dbCommand, labelIdPathStatement, "label_id_path", record.LabelIdPath, index);
                    SetUpdateParameter(dbCommand, labelNamePathStatement, "label_name_path", record.LabelNamePath, index);
                    SetUpdateParameter(dbCommand, labelIconIdStatement, "label_icon_id", record.LabelIconId, index);
                    SetUpdateParameter(dbCommand, labelBackColorStatement, "label_back_color", record.LabelBackColor, index);
                    SetUpdateParameter(dbCommand, labelForeColorStatement, "label_fore_color", record.LabelForeColor, index);
                    SetUpdateParameter(dbCommand, labelRemarksStatement, "label_remarks", record.LabelRemarks, index);
                    SetUpdateParameter(dbCommand, diplayNumberStatement, "diplay_number", record.DiplayNumber, index);
                    SetUpdateParameter(dbCommand, sysUpdateTermStatement, "sys_update_term", record.SysUpdateTerm, index);
                    // The value parameter is named sys_regist_user_{index}; names only need to be
                    // unique within this command, and the branch still goes into
                    // sysUpdateUserStatement, which fills {sys_update_user}.
                    SetUpdateParameter(dbCommand, sysUpdateUserStatement, "sys_regist_user", record.SysUpdateUser, index);
                    SetUpdateParameter(dbCommand, sysUpdateTimeStatement, "sys_update_time", record.SysUpdateTime, index);
                    SetUpdateParameter(dbCommand, autoDeleteStatement, "auto_delete", record.AutoDelete, index);
                }

                // UPDATE文を作成してDbCommandに設定
                dbCommand.CommandText =
                    sqlStatement.Replace("{mst_label_id}", mstLabelIdCondition.ToString())
                        .Replace("{upper_label_id}", upperLabelIdStatement.ToString())
                        .Replace("{label_name}", labelNameStatement.ToString())
                        .Replace("{label_id_path}", labelIdPathStatement.ToString())
                        .Replace("{label_name_path}", labelNamePathStatement.ToString())
                        .Replace("{label_icon_id}", labelIconIdStatement.ToString())
                        .Replace("{label_back_color}", labelBackColorStatement.ToString())
                        .Replace("{label_fore_color}", labelForeColorStatement.ToString())
                        .Replace("{label_remarks}", labelRemarksStatement.ToString())
                        .Replace("{diplay_number}", diplayNumberStatement.ToString())
                        .Replace("{sys_update_term}", sysUpdateTermStatement.ToString())
                        .Replace("{sys_update_user}", sysUpdateUserStatement.ToString())
                        .Replace("{sys_update_time}", sysUpdateTimeStatement.ToString())
                        .Replace("{auto_delete}", autoDeleteStatement.ToString());

                // SQLを実行して更新
                var count = dbCommand.ExecuteNonQuery();

                // The count is the number of rows matched. It only throws when none of the IDs
                // exist; if only some are missing, a smaller count is returned without an error.
                if (count == 0) throw new Exception("Failed to update data.");

                // Duplicate IDs count once, so this can be less than the number of records passed
                // in.
                return count;
            }
        }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// 更新SQL実行用に使用する
        /// 作成日時：2023/12/14
        /// </summary>
        /// <param name="connectionManager">コネクション情報</param>
        /// <param name="record">更新対象のレコードデータの配列</param>
        public static int Update(ConnectionManager connectionManager, MstLabelImageDocument record)
        {
            // A single record becomes a one-element array and goes through the same CASE-based
            // statement.
            return Update(connectionManager, new[] { record });
        }

        /// <summary>下記Insert文作成用メソッドから呼ばれるメソッド</summary>
        private static void AddInsertParameter<T>(DbCommand dbCommand, StringBuilder valuesStatement, string fieldName, T fieldValue, int sequenceNo, bool isFirstColumn = false)
        {
            // null対応
            if (fieldValue == null)
            {
                // A null becomes a literal null with no parameter, which keeps the tuple's
                // positions aligned with the column list; for a value type such as the int key,
                // fieldValue is never null, so it is always bound.
                valuesStatement.Append((isFirstColumn) ?
                    "null" : ", null");
                // Returning here means no parameter named after this field and index exists for a
                // null value.
                return;
            }

            // パラメータ名
            var paramName = $"{fieldName}_{sequenceNo.ToString()}";

            // Insert文用の設定値
            valuesStatement.Append((isFirstColumn) ?
                ":" + paramName : ", :" + paramName);

            // dbCommandに設定値を保持させる
            dbCommand.Parameters.Add(DbFactory.CreateParameter(paramName, fieldValue));
        }

        /// <summary>下記Update文作成用メソッドから呼ばれるメソッド</summary>
        private static void SetUpdateCondition(DbCommand dbCommand, StringBuilder mstLabelIdCondition, int mstLabelId, int sequenceNo)
        {
            // パラメータ名
            var paramName = $"mst_label_id_{sequenceNo}";

            // mst_label_id(Key)のwhere文用の設定値
            mstLabelIdCondition.Append((sequenceNo == 0) ?
                ":" + paramName : ", :" + paramName);

            // dbCommandに設定値を保持させる
            dbCommand.Parameters.Add(DbFactory.CreateParameter(paramName, mstLabelId));
        }

        /// <summary>下記Update文作成用メソッドから呼ばれるメソッド</summary>
        private static void SetUpdateParameter<T>(DbCommand dbCommand, StringBuilder innerCaseStatement, string fieldName, T fieldValue, int sequenceNo)
        {
            // パラメータ名
            var paramNamePk = $"mst_label_id_{sequenceNo}";
            // paramNamePk refers to the key parameter that SetUpdateCondition added for the same
            // sequenceNo; both methods must build that name identically.
            var paramNameValue = $"{fieldName}_{sequenceNo}";

            // A null property sets the column to null rather than keeping the stored value; the
            // ELSE branch only applies to rows outside the IN list, and the WHERE already excludes
            // those.
            if (fieldValue == null)
            {
                // null対応
                innerCaseStatement.Append(" WHEN :" + paramNamePk + " THEN null");
                // No value parameter is added, so a null field leaves no parameter behind.
                return;
            }

            // Update文用の設定値
            innerCaseStatement.Append(" WHEN :" + paramNamePk + " THEN :" + paramNameValue);

            // dbCommandに設定値を保持させる
            dbCommand.Parameters.Add(DbFactory.CreateParameter(paramNameValue, fieldValue));
        }
    }
}
