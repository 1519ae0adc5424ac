/*
 * Writes an edited report from the input XML (xInputReport) into the database: one header row, one
 * row per sheet, and each sheet's reference rows. Every method works on a DbCommand supplied by
 * the caller, clearing and refilling its parameters before each statement and taking the SQL text
 * from queryXml under baseQuery. UpdateTop binds the sheet count plus the header set from
 * AddCommandParamTop, then runs the updateFromWebAPI query. UpdateSheet updates the sheet row,
 * calls UpdateCluster, then rewrites the sheet's references through InsertReference, so the
 * command's text and parameters change several times within one call.
 */
using Wellarix.Standard;
using Wellarix.Standard.Db;
using System;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>ドキュメント編集処理</summary>
    public partial class UpdateReportBiz : AutoGenerateBase
    {
        #region ヘッダー用
        /// <summary>コマンドにパラメータを追加（ヘッダー用）</summary>
        /// <param name="command">コマンド</param>
        /// <param name="topId">証明書ID</param>
        protected void AddCommandParamTop(System.Data.Common.DbCommand command, int topId)
        {
            // The caller's topId becomes rep_top_id; every other header value in this method comes
            // from the top element of xInputReport or from autoNumberingOperator.
            command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", topId));
            // Element(...).Value is read without a null check, so a top element lacking repTopName
            // or any of the remarks children below throws NullReferenceException before the
            // command runs.
            command.Parameters.Add(DbFactory.CreateParameter("rep_top_name", xInputReport.Element("top").Element("repTopName").Value));
            // The whole input report is stored as its XML text in xml_data; the sheet method binds
            // an empty string to the same parameter name instead.
            command.Parameters.Add(DbFactory.CreateParameter("xml_data", xInputReport.ToString()));
            // Ten remark name/value pairs map remarksNameN to top_remarks_nameN and remarksValueN
            // to top_remarks N; the XML names differ from the parameter names, so both must be
            // renamed together.
            command.Parameters.Add(DbFactory.CreateParameter("top_remarks_name1", xInputReport.Element("top").Element("remarksName1").Value));
            command.Parameters.Add(DbFactory.CreateParameter("top_remarks_name2", xInputReport.Element("top").Element("remarksName2").Value));
            command.Parameters.Add(DbFactory.CreateParameter("top_remarks_name3", xInputReport.Element("top").Element("remarksName3").Value));
            command.Parameters.Add(DbFactory.CreateParameter("top_remarks_name4", xInputReport.Element("top").Element("remarksName4").Value));
            command.Parameters.Add(DbFactory.CreateParameter("top_remarks_name5", xInputReport.Element("top").Element("remarksName5").Value));
            command.Parameters.Add(DbFactory.CreateParameter("top_remarks_name6", xInputReport.Element("top").Element("remarksName6").Value));
            command.Parameters.Add(DbFactory.CreateParameter("top_remarks_name7", xInputReport.Element("top").Element("remarksName7").Value));
            command.Parameters.Add(DbFactory.CreateParameter("top_remarks_name8", xInputReport.Element("top").Element("remarksName8").Value));
            command.Parameters.Add(DbFactory.CreateParameter("top_remarks_name9", xInputReport.Element("top").Element("remarksName9").Value));
            command.Parameters.Add(DbFactory.CreateParameter("top_remarks_name10", xInputReport.Element("top").Element("remarksName10").Value));
            command.Parameters.Add(DbFactory.CreateParameter("top_remarks1", xInputReport.Element("top").Element("remarksValue1").Value));
            command.Parameters.Add(DbFactory.CreateParameter("top_remarks2", xInputReport.Element("top").Element("remarksValue2").Value));
            command.Parameters.Add(DbFactory.CreateParameter("top_remarks3", xInputReport.Element("top").Element("remarksValue3").Value));
            command.Parameters.Add(DbFactory.CreateParameter("top_remarks4", xInputReport.Element("top").Element("remarksValue4").Value));
            command.Parameters.Add(DbFactory.CreateParameter("top_remarks5", xInputReport.Element("top").Element("remarksValue5").Value));
            command.Parameters.Add(DbFactory.CreateParameter("top_remarks6", xInputReport.Element("top").Element("remarksValue6").Value));
            command.Parameters.Add(DbFactory.CreateParameter("top_remarks7", xInputReport.Element("top").Element("remarksValue7").Value));
            command.Parameters.Add(DbFactory.CreateParameter("top_remarks8", xInputReport.Element("top").Element("remarksValue8").Value));
            command.Parameters.Add(DbFactory.CreateParameter("top_remarks9", xInputReport.Element("top").Element("remarksValue9").Value));
            command.Parameters.Add(DbFactory.CreateParameter("top_remarks10", xInputReport.Element("top").Element("remarksValue10").Value));
            // editStatus is bound under the name edit_refer_status, and like the remarks it is
            // mandatory in the input.
            command.Parameters.Add(DbFactory.CreateParameter("edit_refer_status", xInputReport.Element("top").Element("editStatus").Value));
            // システムキー項目
            command.Parameters.Add(DbFactory.CreateParameter("system_key1", xInputReport.Element("top").Element("systemKey1").Value));
            // systemKey1 to systemKey5 are all required children of top; a missing one throws
            // rather than binding null.
            command.Parameters.Add(DbFactory.CreateParameter("system_key2", xInputReport.Element("top").Element("systemKey2").Value));
            command.Parameters.Add(DbFactory.CreateParameter("system_key3", xInputReport.Element("top").Element("systemKey3").Value));
            command.Parameters.Add(DbFactory.CreateParameter("system_key4", xInputReport.Element("top").Element("systemKey4").Value));
            command.Parameters.Add(DbFactory.CreateParameter("system_key5", xInputReport.Element("top").Element("systemKey5").Value));
            // 完了メールアドレス
            string completeMail = string.Empty;
            // completeMail is optional: when the element is absent the parameter gets an empty
            // string, not DBNull.
            if (xInputReport.Element("top").Element("completeMail") != null)
            {
                // Element is looked up again here rather than cached, so the null test above and
                // this read see the same node.
                completeMail = xInputReport.Element("top").Element("completeMail").Value;
            }
            command.Parameters.Add(DbFactory.CreateParameter("complete_mail", completeMail));
            // 完了時成果出力
            if (xInputReport.Element("top").Element("finishOutput") == null ||
                string.IsNullOrEmpty(xInputReport.Element("top").Element("finishOutput").Value))
            {
                // An absent or empty finishOutput defaults to 1; note the sheet copy_disable
                // default is 0, so the defaults are not uniform.
                command.Parameters.Add(DbFactory.CreateParameter("finish_output", 1));
            }
            else
            {
                // Non-empty text must be an integer: "0" binds 0, while "yes" makes int.Parse
                // throw FormatException and aborts the header update.
                command.Parameters.Add(DbFactory.CreateParameter("finish_output", int.Parse(xInputReport.Element("top").Element("finishOutput").Value)));
            }
            // 完了時成果出力拡張子
            command.Parameters.Add(DbFactory.CreateParameter("finish_output_files", xInputReport.Element("top").Element("finishOutputFiles")?.ToString() ?? string.Empty));
            // 編集時成果出力
            if (xInputReport.Element("top").Element("editOutput") == null ||
                string.IsNullOrEmpty(xInputReport.Element("top").Element("editOutput").Value))
            {
                // editOutput follows the same rule as finishOutput: missing or empty gives 1,
                // otherwise the parsed integer.
                command.Parameters.Add(DbFactory.CreateParameter("edit_output", 1));
            }
            else
            {
                // As above, a non-numeric editOutput throws FormatException here.
                command.Parameters.Add(DbFactory.CreateParameter("edit_output", int.Parse(xInputReport.Element("top").Element("editOutput").Value)));
            }
            // 編集時成果出力拡張子
            command.Parameters.Add(DbFactory.CreateParameter("edit_output_files", xInputReport.Element("top").Element("editOutputFiles")?.ToString() ?? string.Empty));
            // シート目表示
            command.Parameters.Add(DbFactory.CreateParameter("display_sheet_number", xInputReport.Element("top").Element("displaySheetNumber") == null ? string.Empty : xInputReport.Element("top").Element("displaySheetNumber").Value));
            // 報告書自動採番
            string autoNumberingValue = this.autoNumberingOperator == null ? null : this.autoNumberingOperator.GetAutoNumberingValue();
            // A null operator yields null, and null or empty both bind DBNull, so an empty string
            // is never written as the numbering value.
            if (string.IsNullOrEmpty(autoNumberingValue))
            {
                // DBNull.Value is passed explicitly because a plain null would not be a database
                // null parameter value.
                command.Parameters.Add(DbFactory.CreateParameter("auto_numbering_value", DBNull.Value));
            }
            else
            {
                command.Parameters.Add(DbFactory.CreateParameter("auto_numbering_value", autoNumberingValue));
            }
            // The message follows the same null-or-empty to DBNull rule as the numbering value.
            string autoNumberingMessage = this.autoNumberingOperator == null ? null : this.autoNumberingOperator.GetAutoNumberingMessage();
            if (string.IsNullOrEmpty(autoNumberingMessage))
            {
                command.Parameters.Add(DbFactory.CreateParameter("auto_numbering_message", DBNull.Value));
            }
            else
            {
                command.Parameters.Add(DbFactory.CreateParameter("auto_numbering_message", autoNumberingMessage));
            }
            // Without an operator the count falls back to 0, which is then treated the same as a
            // real count of 0.
            int autoNumberingSaveCount = this.autoNumberingOperator == null ? 0 : this.autoNumberingOperator.GetAutoNumberingSaveCount();
            // Zero is stored as DBNull, so a count of 0 can never be distinguished from no
            // numbering in the row; 3 binds 3.
            if (autoNumberingSaveCount == 0)
            {
                command.Parameters.Add(DbFactory.CreateParameter("auto_numbering_save_count", DBNull.Value));
            }
            else
            {
                command.Parameters.Add(DbFactory.CreateParameter("auto_numbering_save_count", autoNumberingSaveCount));
            }
            // The display form of the save count is a string and uses the null-or-empty rule, not
            // the zero rule.
            string autoNumberingDisplaySaveCount = this.autoNumberingOperator == null ? null : this.autoNumberingOperator.GetAutoNumberingDisplaySaveCount();
            if (string.IsNullOrEmpty(autoNumberingDisplaySaveCount))
            {
                command.Parameters.Add(DbFactory.CreateParameter("auto_numbering_display_save_count", DBNull.Value));
            }
            else
            {
                command.Parameters.Add(DbFactory.CreateParameter("auto_numbering_display_save_count", autoNumberingDisplaySaveCount));
            }
            // 更新系情報を追加
            this.AddCommandParamUpdate(command);
        }
        #endregion

        #region ヘッダー
        /// <summary>ヘッダー更新</summary>
        /// <param name="command">コマンド</param>
        /// <param name="topId">証明書ID</param>
        protected void UpdateTop(System.Data.Common.DbCommand command, int topId)
        {
            // パラメータクリア
            command.Parameters.Clear();
            // パラメータ追加
            command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_count", Int32.Parse(xInputReport.Element("top").Element("sheetCount").Value)));
            // rep_sheet_count is bound first from top/sheetCount via Int32.Parse, so a missing or
            // non-numeric sheetCount throws before any header parameter is added;
            // AddCommandParamTop then appends the rest, ending with the update fields.
            this.AddCommandParamTop(command, topId);
            // クエリ設定
            command.CommandText = queryXml.Element("baseQuery").Element("top").Element("updateFromWebAPI").Value;
            // 実行
            command.ExecuteNonQuery();
        }
        #endregion

        #region シート用
        /// <summary>コマンドにパラメータを追加（シート用）</summary>
        /// <param name="command">コマンド</param>
        /// <param name="topId">証明書ID</param>
        /// <param name="xSheet">シートノード</param>
        protected void AddCommandParamSheet(System.Data.Common.DbCommand command, int topId, XElement xSheet)
        {
            // repSheetId is required and must be an integer; it identifies which sheet row the
            // update query targets.
            command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", Int32.Parse(xSheet.Element("repSheetId").Value)));
            // Sheets store no XML of their own here; the full document is kept only in the
            // header's xml_data.
            command.Parameters.Add(DbFactory.CreateParameter("xml_data", String.Empty));
            command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_name", xSheet.Element("repSheetName").Value));
            // copyDisable is optional; absence or empty text gives 0.
            if (xSheet.Element("copyDisable") == null ||
                String.IsNullOrEmpty(xSheet.Element("copyDisable").Value))
            {
                // Default 0 differs from the header output defaults of 1.
                command.Parameters.Add(DbFactory.CreateParameter("copy_disable", 0));
            }
            else
            {
                // Any non-empty copyDisable must parse as an integer, e.g. "1" binds 1, "true"
                // throws FormatException.
                command.Parameters.Add(DbFactory.CreateParameter("copy_disable", Int32.Parse(xSheet.Element("copyDisable").Value)));
            }
            // Sheet remarks mirror the header pattern: remarksNameN to sheet_remarks_nameN and
            // remarksValueN to sheet_remarksN, all ten pairs mandatory in each sheet node.
            command.Parameters.Add(DbFactory.CreateParameter("sheet_remarks_name1", xSheet.Element("remarksName1").Value));
            command.Parameters.Add(DbFactory.CreateParameter("sheet_remarks_name2", xSheet.Element("remarksName2").Value));
            command.Parameters.Add(DbFactory.CreateParameter("sheet_remarks_name3", xSheet.Element("remarksName3").Value));
            command.Parameters.Add(DbFactory.CreateParameter("sheet_remarks_name4", xSheet.Element("remarksName4").Value));
            command.Parameters.Add(DbFactory.CreateParameter("sheet_remarks_name5", xSheet.Element("remarksName5").Value));
            command.Parameters.Add(DbFactory.CreateParameter("sheet_remarks_name6", xSheet.Element("remarksName6").Value));
            command.Parameters.Add(DbFactory.CreateParameter("sheet_remarks_name7", xSheet.Element("remarksName7").Value));
            command.Parameters.Add(DbFactory.CreateParameter("sheet_remarks_name8", xSheet.Element("remarksName8").Value));
            command.Parameters.Add(DbFactory.CreateParameter("sheet_remarks_name9", xSheet.Element("remarksName9").Value));
            command.Parameters.Add(DbFactory.CreateParameter("sheet_remarks_name10", xSheet.Element("remarksName10").Value));
            command.Parameters.Add(DbFactory.CreateParameter("sheet_remarks1", xSheet.Element("remarksValue1").Value));
            command.Parameters.Add(DbFactory.CreateParameter("sheet_remarks2", xSheet.Element("remarksValue2").Value));
            command.Parameters.Add(DbFactory.CreateParameter("sheet_remarks3", xSheet.Element("remarksValue3").Value));
            command.Parameters.Add(DbFactory.CreateParameter("sheet_remarks4", xSheet.Element("remarksValue4").Value));
            command.Parameters.Add(DbFactory.CreateParameter("sheet_remarks5", xSheet.Element("remarksValue5").Value));
            command.Parameters.Add(DbFactory.CreateParameter("sheet_remarks6", xSheet.Element("remarksValue6").Value));
            command.Parameters.Add(DbFactory.CreateParameter("sheet_remarks7", xSheet.Element("remarksValue7").Value));
            command.Parameters.Add(DbFactory.CreateParameter("sheet_remarks8", xSheet.Element("remarksValue8").Value));
            command.Parameters.Add(DbFactory.CreateParameter("sheet_remarks9", xSheet.Element("remarksValue9").Value));
            command.Parameters.Add(DbFactory.CreateParameter("sheet_remarks10", xSheet.Element("remarksValue10").Value));
            // The update fields are appended last, after all sheet-specific values.
            this.AddCommandParamUpdate(command);
        }

        /// <summary>シート更新</summary>
        /// <param name="command">コマンド</param>
        /// <param name="topId">証明書ID</param>
        /// <param name="xSheet">シートノード</param>
        /// <param name="xSrcSheetTemp">元になるシートノード</param>
        protected void UpdateSheet(System.Data.Common.DbCommand command, int topId, XElement xSheet, XElement xSrcSheetTemp)
        {
            // パラメータクリア
            command.Parameters.Clear();
            // パラメータ追加
            this.AddCommandParamSheet(command, topId, xSheet);
            // クエリ設定
            command.CommandText = queryXml.Element("baseQuery").Element("sheet").Element("update").Value;
            // 実行
            command.ExecuteNonQuery();

            // クラスター更新
            this.UpdateCluster(command, xSheet, xSrcSheetTemp);

            // システムキー項目
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", Int32.Parse(xSheet.Element("repSheetId").Value)));
            command.Parameters.Add(DbFactory.CreateParameter("def_sheet_id", Int32.Parse(xSheet.Element("defSheetId").Value)));
            this.AddCommandParamSystem(command);

            // InsertReference sets its own command text and clears the parameters before its first
            // statement.
            this.InsertReference(command, xSheet);
        }
        #endregion

        /// <summary>シート参考情報更新</summary>
        /// <param name="command">コマンド</param>
        /// <param name="xSheet">シートノード</param>
        protected void InsertReference(System.Data.Common.DbCommand command, XElement xSheet)
        {
            // All existing references of the sheet are deleted first, so the inserts below replace
            // the set instead of adding to it; re-sending the same sheet therefore does not
            // duplicate rows.
            command.CommandText = queryXml.Element("baseQuery").Element("reference").Element("delete").Value;
            command.Parameters.Clear();
            // Only rep_sheet_id is bound for the delete, so it removes every reference row of that
            // sheet.
            command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", Int32.Parse(xSheet.Element("repSheetId").Value)));
            command.ExecuteNonQuery();

            // The insert text is set once before the loop; only the parameters are rebuilt for
            // each reference.
            command.CommandText = queryXml.Element("baseQuery").Element("reference").Element("insert").Value;
            // The counter starts at 0 and is incremented before use, so references are numbered
            // from 1 in document order.
            int id = 0;
            // The references element must exist or Element(...).Elements throws; an empty
            // references element just leaves the sheet with no reference rows after the delete.
            foreach (XElement xReference in xSheet.Element("references").Elements("reference"))
            {
                // With three reference nodes the ids are 1, 2 and 3; ids are regenerated on each
                // call rather than taken from the input.
                id++;
                // Clearing per iteration drops the previous row's values, including the system
                // parameters added at the end of the loop.
                command.Parameters.Clear();
                // repSheetId is parsed again for each row; the same value as the delete above.
                command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", Int32.Parse(xSheet.Element("repSheetId").Value)));
                command.Parameters.Add(DbFactory.CreateParameter("reference_id", id));
                // type, name and value are required children of each reference node.
                command.Parameters.Add(DbFactory.CreateParameter("reference_type", xReference.Element("type").Value));
                command.Parameters.Add(DbFactory.CreateParameter("reference_name", xReference.Element("name").Value));
                command.Parameters.Add(DbFactory.CreateParameter("reference_value", xReference.Element("value").Value));
                // The display number reuses the same counter, so display order equals document
                // order, e.g. the second reference gets both id 2 and display number 2.
                command.Parameters.Add(DbFactory.CreateParameter("diplay_number", id));
                int documentId;
                // document_id is optional and parsed with TryParse, so bad text never throws.
                if (xReference.Element("document_id") != null
                    && int.TryParse(xReference.Element("document_id").Value, out documentId))
                {
                    // "15" binds 15; the same node with "abc" or no document_id binds DBNull
                    // instead.
                    command.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));
                }
                else
                {
                    command.Parameters.Add(DbFactory.CreateParameter("document_id", DBNull.Value));
                }
                // System parameters are appended to each row's parameter set because the loop
                // clears the parameters on every pass.
                this.AddCommandParamSystem(command);
                // One insert runs per reference node, in the order the nodes appear in the XML.
                command.ExecuteNonQuery();
            }
        }

    }
}
