/*
 * Saves a report's header record and its sheet records to the database from the parsed input
 * report in xInputReport, taking each SQL text from queryXml. The Insert and Update methods clear
 * the shared DbCommand, add their own mode-specific values, call the AddCommandParam helpers to
 * append the common values, then set the query text and execute it. Optional XML elements fall
 * back to defaults (1, 0, empty string or DB null), while required ones are read directly, so a
 * missing required element throws. InsertTop also rebuilds the current-report row and copies
 * options from the definition. The sheet methods then go on to layers and clusters, and
 * InsertSheet also copies reference, cluster-role and cluster-refer data from the sheet
 * definition.
 */
using System;
using Wellarix.BrilaTra.API.Utility;
using Wellarix.Standard;
using System.Xml.Linq;
using Wellarix.Standard.Db;
using System.Data.Common;
using Wellarix.Standard.Auth;
using log4net;

namespace Wellarix.BrilaTra.Biz {
    public partial class ReportBiz : ReportBase {

        //XML帳票情報から帳票情報を更新
        protected void AddCommandParamTop(DbCommand command, int topId) {
            // Appends the header values shared by UpdateTop and InsertTop to whatever parameters
            // the caller has already added; it never clears the command, so the caller must clear
            // it first.
            command.Parameters.Add(DbFactory.CreateParameter(RepTopId, topId));
            // The name is read through the literal "top" element; if that element or its name
            // child is missing, the .Value access throws NullReferenceException.
            command.Parameters.Add(DbFactory.CreateParameter(RepTopName, xInputReport.Element("top").Element(ElementRepTopName).Value));
            // 一時ファイルを取得し、パラメータに追加
            command.Parameters.Add(DbFactory.CreateParameter(ThumbnailFile, GetTemporaryImageFile(string.Format(tempTopThumbnail, topId))));
            // The whole input document is stored here, serialized with ToString, not just the top
            // element.
            command.Parameters.Add(DbFactory.CreateParameter(XmlData, xInputReport.ToString()));

            // The ten remark names are required: a missing element throws, while an empty element
            // gives an empty string.
            command.Parameters.Add(DbFactory.CreateParameter(TopRemarksName1, xInputReport.Element(ElementTop).Element(ElementRemarksName1).Value));
            command.Parameters.Add(DbFactory.CreateParameter(TopRemarksName2, xInputReport.Element(ElementTop).Element(ElementRemarksName2).Value));
            command.Parameters.Add(DbFactory.CreateParameter(TopRemarksName3, xInputReport.Element(ElementTop).Element(ElementRemarksName3).Value));
            command.Parameters.Add(DbFactory.CreateParameter(TopRemarksName4, xInputReport.Element(ElementTop).Element(ElementRemarksName4).Value));
            command.Parameters.Add(DbFactory.CreateParameter(TopRemarksName5, xInputReport.Element(ElementTop).Element(ElementRemarksName5).Value));
            command.Parameters.Add(DbFactory.CreateParameter(TopRemarksName6, xInputReport.Element(ElementTop).Element(ElementRemarksName6).Value));
            command.Parameters.Add(DbFactory.CreateParameter(TopRemarksName7, xInputReport.Element(ElementTop).Element(ElementRemarksName7).Value));
            command.Parameters.Add(DbFactory.CreateParameter(TopRemarksName8, xInputReport.Element(ElementTop).Element(ElementRemarksName8).Value));
            command.Parameters.Add(DbFactory.CreateParameter(TopRemarksName9, xInputReport.Element(ElementTop).Element(ElementRemarksName9).Value));
            command.Parameters.Add(DbFactory.CreateParameter(TopRemarksName10, xInputReport.Element(ElementTop).Element(ElementRemarksName10).Value));

            // The ten remark values follow the same rule as the names: each element must exist,
            // and an empty one is stored as "".
            command.Parameters.Add(DbFactory.CreateParameter(TopRemarks1, xInputReport.Element(ElementTop).Element(ElementRemarksValue1).Value));
            command.Parameters.Add(DbFactory.CreateParameter(TopRemarks2, xInputReport.Element(ElementTop).Element(ElementRemarksValue2).Value));
            command.Parameters.Add(DbFactory.CreateParameter(TopRemarks3, xInputReport.Element(ElementTop).Element(ElementRemarksValue3).Value));
            command.Parameters.Add(DbFactory.CreateParameter(TopRemarks4, xInputReport.Element(ElementTop).Element(ElementRemarksValue4).Value));
            command.Parameters.Add(DbFactory.CreateParameter(TopRemarks5, xInputReport.Element(ElementTop).Element(ElementRemarksValue5).Value));
            command.Parameters.Add(DbFactory.CreateParameter(TopRemarks6, xInputReport.Element(ElementTop).Element(ElementRemarksValue6).Value));
            command.Parameters.Add(DbFactory.CreateParameter(TopRemarks7, xInputReport.Element(ElementTop).Element(ElementRemarksValue7).Value));
            command.Parameters.Add(DbFactory.CreateParameter(TopRemarks8, xInputReport.Element(ElementTop).Element(ElementRemarksValue8).Value));
            command.Parameters.Add(DbFactory.CreateParameter(TopRemarks9, xInputReport.Element(ElementTop).Element(ElementRemarksValue9).Value));
            command.Parameters.Add(DbFactory.CreateParameter(TopRemarks10, xInputReport.Element(ElementTop).Element(ElementRemarksValue10).Value));

            // The edit status is passed as the raw element text with no parsing, so it is required
            // but never checked as a number.
            command.Parameters.Add(DbFactory.CreateParameter(EditReferStatus, xInputReport.Element(ElementTop).Element(ElementEditStatus).Value));
            // The completion mail element is optional; when it is absent the parameter gets an
            // empty string rather than DB null.
            string completeMail = string.Empty;
            if (xInputReport.Element(ElementTop).Element(ElementCompleteMail) != null) {
                completeMail = xInputReport.Element(ElementTop).Element(ElementCompleteMail).Value;
            }
            command.Parameters.Add(DbFactory.CreateParameter(CompleteMail, completeMail));
            // A missing or empty finish-output element defaults to 1. Otherwise the text is
            // parsed, so "0" gives 0 and a non-numeric value such as "x" throws FormatException.
            if(xInputReport.Element(ElementTop).Element(ElementFinishOutput) == null || string.IsNullOrEmpty(xInputReport.Element(ElementTop).Element(ElementFinishOutput).Value)) {
                command.Parameters.Add(DbFactory.CreateParameter(FinishOutput, 1));
            } else {
                command.Parameters.Add(DbFactory.CreateParameter(FinishOutput, int.Parse(xInputReport.Element(ElementTop).Element(ElementFinishOutput).Value)));
            }
            // ToString on the element writes its full markup, tags and children included, not just
            // its text; a missing element gives an empty string.
            command.Parameters.Add(DbFactory.CreateParameter(FinishOutputFiles, xInputReport.Element(ElementTop).Element(ElementFinishOutputFiles)?.ToString() ?? string.Empty));
            // Same default rule as the finish output: absent or empty gives 1, otherwise
            // int.Parse.
            if (xInputReport.Element(ElementTop).Element(ElementEditOutput) == null || string.IsNullOrEmpty(xInputReport.Element(ElementTop).Element(ElementEditOutput).Value)) {
                command.Parameters.Add(DbFactory.CreateParameter(EditOutput, 1));
            } else {
                command.Parameters.Add(DbFactory.CreateParameter(EditOutput, int.Parse(xInputReport.Element(ElementTop).Element(ElementEditOutput).Value)));
            }
            command.Parameters.Add(DbFactory.CreateParameter(EditOutputFiles, xInputReport.Element(ElementTop).Element(ElementEditOutputFiles)?.ToString() ?? string.Empty));
            // displaySheetNumber is read by literal name and is optional; absence gives an empty
            // string.
            command.Parameters.Add(DbFactory.CreateParameter(DISPLAY_SHEET_NUMBER, xInputReport.Element(ElementTop).Element("displaySheetNumber") == null ? string.Empty : xInputReport.Element(ElementTop).Element("displaySheetNumber").Value));

            // All five system keys are required elements and are stored as raw strings.
            command.Parameters.Add(DbFactory.CreateParameter(SYSTEM_KEY_1, xInputReport.Element(ElementTop).Element(ElementSystemKey1).Value));
            command.Parameters.Add(DbFactory.CreateParameter(SYSTEM_KEY_2, xInputReport.Element(ElementTop).Element(ElementSystemKey2).Value));
            command.Parameters.Add(DbFactory.CreateParameter(SYSTEM_KEY_3, xInputReport.Element(ElementTop).Element(ElementSystemKey3).Value));
            command.Parameters.Add(DbFactory.CreateParameter(SYSTEM_KEY_4, xInputReport.Element(ElementTop).Element(ElementSystemKey4).Value));
            command.Parameters.Add(DbFactory.CreateParameter(SYSTEM_KEY_5, xInputReport.Element(ElementTop).Element(ElementSystemKey5).Value));

            // autoNumberingOperator may be null, in which case every auto-numbering column below
            // becomes DB null. A null and an empty string from the operator are treated the same.
            string autoNumberingValue = (autoNumberingOperator == null ? null : autoNumberingOperator.GetAutoNumberingValue());
            if (string.IsNullOrEmpty(autoNumberingValue)) {
                command.Parameters.Add(DbFactory.CreateParameter(AUTO_NUMBERING_VALUE, DBNull.Value));
            } else {
                command.Parameters.Add(DbFactory.CreateParameter(AUTO_NUMBERING_VALUE, autoNumberingValue));
            }
            string autoNumberingMessage = (autoNumberingOperator == null ? null : autoNumberingOperator.GetAutoNumberingMessage());
            if (string.IsNullOrEmpty(autoNumberingMessage)) {
                command.Parameters.Add(DbFactory.CreateParameter(AUTO_NUMBERING_MESSAGE, DBNull.Value));
            } else {
                command.Parameters.Add(DbFactory.CreateParameter(AUTO_NUMBERING_MESSAGE, autoNumberingMessage));
            }
            // A save count of 0 is written as DB null, so a real zero and a missing operator are
            // stored alike.
            int autoNumberingSaveCount = (autoNumberingOperator == null ? 0 : autoNumberingOperator.GetAutoNumberingSaveCount());
            if (autoNumberingSaveCount == 0) {
                command.Parameters.Add(DbFactory.CreateParameter(AUTO_NUMBERING_SAVE_COUNT, DBNull.Value));
            } else {
                command.Parameters.Add(DbFactory.CreateParameter(AUTO_NUMBERING_SAVE_COUNT, autoNumberingSaveCount));
            }
            string autoNumberingDisplaySaveCount = (autoNumberingOperator == null ? null : autoNumberingOperator.GetAutoNumberingDisplaySaveCount());
            if (string.IsNullOrEmpty(autoNumberingDisplaySaveCount)) {
                command.Parameters.Add(DbFactory.CreateParameter(AUTO_NUMBERING_DISPLAY_SAVE_COUNT, DBNull.Value));
            } else {
                command.Parameters.Add(DbFactory.CreateParameter(AUTO_NUMBERING_DISPLAY_SAVE_COUNT, autoNumberingDisplaySaveCount));
            }

            AddCommandParamUpdate(command);
        }

        //帳票情報の更新処理
        protected void UpdateTop(DbCommand command, int topId) {
            // The command object is reused across calls, so earlier parameters are dropped before
            // the update values are added.
            command.Parameters.Clear();
            // The sheet count is the only value specific to the update. It must be an integer, or
            // int.Parse throws.
            command.Parameters.Add(DbFactory.CreateParameter(RepSheetCount, int.Parse(xInputReport.Element("top").Element("sheetCount").Value)));
            AddCommandParamTop(command, topId);
            // The SQL text comes from baseQuery/top/update in queryXml and must use the parameter
            // names added above.
            command.CommandText = queryXml.Element("baseQuery").Element("top").Element("update").Value;
            command.ExecuteNonQuery();
        }

        //帳票情報の追加処理
        protected void InsertTop(DbCommand command, int topId) {
            // Creates a new header row for topId, then replaces its current-report row and copies
            // options from the report definition, in that order.
            command.Parameters.Clear();
            // The org column gets the same id as the new record, and the revision starts at 1.
            command.Parameters.Add(DbFactory.CreateParameter(RepTopOrg, topId));
            command.Parameters.Add(DbFactory.CreateParameter(RevNo, 1));
            // defTopId, reportType, sheetCount, autoGen, autoSelectGen and mobileSave are required
            // integers; a missing element throws NullReferenceException and non-numeric text
            // throws FormatException.
            command.Parameters.Add(DbFactory.CreateParameter(DefTopId, int.Parse(xInputReport.Element("top").Element("defTopId").Value)));
            command.Parameters.Add(DbFactory.CreateParameter(ReportType, int.Parse(xInputReport.Element("top").Element("reportType").Value)));
            command.Parameters.Add(DbFactory.CreateParameter(RepSheetCount, int.Parse(xInputReport.Element("top").Element("sheetCount").Value)));
            command.Parameters.Add(DbFactory.CreateParameter(AutoGen, int.Parse(xInputReport.Element("top").Element("autoGen").Value)));
            command.Parameters.Add(DbFactory.CreateParameter(AutoSelectGen, int.Parse(xInputReport.Element("top").Element("autoSelectGen").Value)));
            command.Parameters.Add(DbFactory.CreateParameter(MobileSave, int.Parse(xInputReport.Element("top").Element("mobileSave").Value)));
            // A missing or empty mobile report save setting defaults to 1.
            if(xInputReport.Element("top").Element(ElementMobileReportSave) == null || string.IsNullOrEmpty(xInputReport.Element("top").Element(ElementMobileReportSave).Value)) {
                command.Parameters.Add(DbFactory.CreateParameter(MobileReportSave, 1));
            } else {
                command.Parameters.Add(DbFactory.CreateParameter(MobileReportSave, int.Parse(xInputReport.Element("top").Element(ElementMobileReportSave).Value)));
            }
            // remarksEditable and publicStatus are required integers, like the values above.
            command.Parameters.Add(DbFactory.CreateParameter(RemarksEdit, int.Parse(xInputReport.Element("top").Element("remarksEditable").Value)));
            command.Parameters.Add(DbFactory.CreateParameter(PublicStatus, int.Parse(xInputReport.Element("top").Element("publicStatus").Value)));
            // The server version is optional and falls back to an empty string.
            command.Parameters.Add(DbFactory.CreateParameter(ServerVersion,xInputReport.Element("top").Element(ElementServerVersion)==null? string.Empty : xInputReport.Element("top").Element(ElementServerVersion).Value));
            // The original-resolution setting is passed as a string: "0" when missing or empty,
            // otherwise the raw text, unparsed.
            if (xInputReport.Element("top").Element(ElementPicOriginalResolution) == null || string.IsNullOrEmpty(xInputReport.Element("top").Element(ElementPicOriginalResolution).Value))
                command.Parameters.Add(DbFactory.CreateParameter(PicOriginalResolution, "0"));
            else
                command.Parameters.Add(DbFactory.CreateParameter(PicOriginalResolution, xInputReport.Element("top").Element(ElementPicOriginalResolution).Value));
            // A missing or empty image size becomes DB null rather than a number.
            if (xInputReport.Element("top").Element(ElementImageSize) == null || string.IsNullOrEmpty(xInputReport.Element("top").Element(ElementImageSize).Value))
                command.Parameters.Add(DbFactory.CreateParameter(ImageSize, DBNull.Value));
            else
                command.Parameters.Add(DbFactory.CreateParameter(ImageSize, int.Parse(xInputReport.Element("top").Element(ElementImageSize).Value)));
            // A missing or empty Excel output setting defaults to 1.
            if (xInputReport.Element("top").Element(ElementExcelOutput) == null || string.IsNullOrEmpty(xInputReport.Element("top").Element(ElementExcelOutput).Value))
                command.Parameters.Add(DbFactory.CreateParameter(ExcelOutput, 1));
            else
            command.Parameters.Add(DbFactory.CreateParameter(ExcelOutput,int.Parse(xInputReport.Element("top").Element(ElementExcelOutput).Value)));
            // A missing or empty setting for sending mail as an attachment defaults to 1.
            if (xInputReport.Element("top").Element(ElementCanSendMailAsAttachment) == null || string.IsNullOrEmpty(xInputReport.Element("top").Element(ElementCanSendMailAsAttachment).Value))
                command.Parameters.Add(DbFactory.CreateParameter(CanSendMailAsAttachment, 1));
            else
                command.Parameters.Add(DbFactory.CreateParameter(CanSendMailAsAttachment, int.Parse(xInputReport.Element("top").Element(ElementCanSendMailAsAttachment).Value)));
            // A missing or empty open-as-PDF setting defaults to 0, unlike the other flags, which
            // default to 1.
            if (xInputReport.Element("top").Element(ElementCanOpenAsPdf) == null || string.IsNullOrEmpty(xInputReport.Element("top").Element(ElementCanOpenAsPdf).Value))
                command.Parameters.Add(DbFactory.CreateParameter(CanOpenAsPdf, 0));
            else
                command.Parameters.Add(DbFactory.CreateParameter(CanOpenAsPdf, int.Parse(xInputReport.Element("top").Element(ElementCanOpenAsPdf).Value)));
            command.CommandText = queryXml.Element("baseQuery").Element("top").Element("insert").Value;

            // The registration values and then the shared header values are appended to the
            // insert-only values above, so the insert statement receives all three groups
            // together.
            AddCommandParamRegist(command);
            AddCommandParamTop(command, topId);
            command.CommandText = queryXml.Element("baseQuery").Element("top").Element("insert").Value;
            command.ExecuteNonQuery();

            #region // 一時帳票の上書き（XMLからの登録で帳票が作成されているため、一時帳票を削除してから再登録する）
            // The current-report row keyed by this origin id is deleted first, so the insert below
            // leaves exactly one such row for topId.
            command.CommandText = queryXml.Element("baseQuery").Element("top").Element("deleteCurrent").Value;
            // Parameters are cleared because the insert's full set is still attached to the reused
            // command.
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter(RepTopOrg, topId));
            command.ExecuteNonQuery();

            command.CommandText = queryXml.Element("baseQuery").Element("top").Element("insertCurrent").Value;
            command.Parameters.Clear();
            // Both the id and the org are topId, which links the current-report row to the header
            // row just inserted.
            command.Parameters.Add(DbFactory.CreateParameter(RepTopId, topId));
            command.Parameters.Add(DbFactory.CreateParameter(RepTopOrg, topId));
            command.ExecuteNonQuery();
            #endregion

            // 帳票オプションに伝播

            int defTopId = int.Parse(xInputReport.Element("top").Element("defTopId").Value);
            // The definition's options are copied after the header rows exist. This uses the base
            // ConnectionManager rather than this command, with the same terminal, user and now
            // values as the rest of the save.
            ReportUtil.ReflectTopOptionFromDefinition(base.ConnectionManager, defTopId, topId, TerminalId, UserId, now);
        }

        //XML帳票情報からシート情報を更新
        protected void AddCommandParamSheet(DbCommand command, int topId, XElement xSheet) {
            // Appends one sheet's shared values for UpdateSheet and InsertSheet. The sheet id
            // always comes from repSheetId in the XML and must parse as an integer.
            command.Parameters.Add(DbFactory.CreateParameter(RepSheetId, int.Parse(xSheet.Element("repSheetId").Value)));
            // Sheets store an empty string in the XML data column, unlike the header, which stores
            // the whole document.
            command.Parameters.Add(DbFactory.CreateParameter(XmlData, string.Empty));
            // An empty sheet name is replaced inside xSheet itself with defSheetName. For example,
            // "" with a definition name of "Plan" becomes "Plan" both in the parameter and in the
            // caller's XML.
            if (string.IsNullOrEmpty(xSheet.Element("repSheetName").Value))
                xSheet.Element("repSheetName").Value = xSheet.Element("defSheetName").Value;
            command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_name", xSheet.Element("repSheetName").Value));
            // The copy-disable flag is normalized in place: a missing element is added, and a
            // missing or empty value becomes "0". Later readers of xSheet therefore always find a
            // value, which is passed as a string.
            if (xSheet.Element(ElementCopyDisable) == null) {
                xSheet.Add(new XElement(ElementCopyDisable));
                xSheet.Element(ElementCopyDisable).Value = "0";
            }
            else if (string.IsNullOrEmpty(xSheet.Element(ElementCopyDisable).Value)) {
                xSheet.Element(ElementCopyDisable).Value = "0";
            }
            command.Parameters.Add(DbFactory.CreateParameter(CopyDisable, xSheet.Element(ElementCopyDisable).Value));
            // The ten sheet remark names and ten values are required elements, read by literal
            // names; an empty element gives "".
            command.Parameters.Add(DbFactory.CreateParameter(SHEET_REMARKS_NAME1, xSheet.Element("remarksName1").Value));
            command.Parameters.Add(DbFactory.CreateParameter(SHEET_REMARKS_NAME2, xSheet.Element("remarksName2").Value));
            command.Parameters.Add(DbFactory.CreateParameter(SHEET_REMARKS_NAME3, xSheet.Element("remarksName3").Value));
            command.Parameters.Add(DbFactory.CreateParameter(SHEET_REMARKS_NAME4, xSheet.Element("remarksName4").Value));
            command.Parameters.Add(DbFactory.CreateParameter(SHEET_REMARKS_NAME5, xSheet.Element("remarksName5").Value));
            command.Parameters.Add(DbFactory.CreateParameter(SHEET_REMARKS_NAME6, xSheet.Element("remarksName6").Value));
            command.Parameters.Add(DbFactory.CreateParameter(SHEET_REMARKS_NAME7, xSheet.Element("remarksName7").Value));
            command.Parameters.Add(DbFactory.CreateParameter(SHEET_REMARKS_NAME8, xSheet.Element("remarksName8").Value));
            command.Parameters.Add(DbFactory.CreateParameter(SHEET_REMARKS_NAME9, xSheet.Element("remarksName9").Value));
            command.Parameters.Add(DbFactory.CreateParameter(SHEET_REMARKS_NAME10, xSheet.Element("remarksName10").Value));
            command.Parameters.Add(DbFactory.CreateParameter(SHEET_REMARKS1, xSheet.Element("remarksValue1").Value));
            command.Parameters.Add(DbFactory.CreateParameter(SHEET_REMARKS2, xSheet.Element("remarksValue2").Value));
            command.Parameters.Add(DbFactory.CreateParameter(SHEET_REMARKS3, xSheet.Element("remarksValue3").Value));
            command.Parameters.Add(DbFactory.CreateParameter(SHEET_REMARKS4, xSheet.Element("remarksValue4").Value));
            command.Parameters.Add(DbFactory.CreateParameter(SHEET_REMARKS5, xSheet.Element("remarksValue5").Value));
            command.Parameters.Add(DbFactory.CreateParameter(SHEET_REMARKS6, xSheet.Element("remarksValue6").Value));
            command.Parameters.Add(DbFactory.CreateParameter(SHEET_REMARKS7, xSheet.Element("remarksValue7").Value));
            command.Parameters.Add(DbFactory.CreateParameter(SHEET_REMARKS8, xSheet.Element("remarksValue8").Value));
            command.Parameters.Add(DbFactory.CreateParameter(SHEET_REMARKS9, xSheet.Element("remarksValue9").Value));
            command.Parameters.Add(DbFactory.CreateParameter(SHEET_REMARKS10, xSheet.Element("remarksValue10").Value));

            AddCommandParamUpdate(command);
        }


        //シート情報の更新処理
        protected void UpdateSheet(DbCommand command, int topId, XElement xSheet, XElement xSrcSheet) {
            // Clears the reused command, writes the sheet row, and only then updates the layers
            // and clusters of the same sheet.
            command.Parameters.Clear();
            AddCommandParamSheet(command, topId, xSheet);
            command.CommandText = queryXml.Element("baseQuery").Element("sheet").Element("update").Value;
            command.ExecuteNonQuery();
            // UpdateLayer and UpdateCluster receive the same command after the sheet update has
            // run; only the cluster step gets xSrcSheet.
            UpdateLayer(command, topId, xSheet);
            UpdateCluster(command, xSheet, xSrcSheet);
        }


        //シート情報の追加処理
        protected void InsertSheet(DbCommand command, int topId, XElement xSheet, XElement xSrcSheet) {
            // Inserts a sheet row under topId, then its layers and clusters, then copies
            // reference, cluster-role and cluster-refer data from the sheet definition.
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter(RepTopId, topId));
            command.Parameters.Add(DbFactory.CreateParameter("def_sheet_id", int.Parse(xSheet.Element("defSheetId").Value)));
            command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_no", int.Parse(xSheet.Element("sheetNo").Value)));
            command.Parameters.Add(DbFactory.CreateParameter("auto_select_gen", int.Parse(xSheet.Element("autoSelectGen").Value)));
            // importImage is optional and defaults to 1 when missing or empty; otherwise it must
            // be an integer.
            command.Parameters.Add(DbFactory.CreateParameter(ImportImage, (xSheet.Element("importImage") != null && !string.IsNullOrEmpty(xSheet.Element("importImage").Value)) ? int.Parse(xSheet.Element("importImage").Value) : 1));
            AddCommandParamRegist(command);
            // A missing or empty sheetNoOrg is stored as DB null rather than 0.
            if (xSheet.Element("sheetNoOrg") == null || string.IsNullOrEmpty(xSheet.Element("sheetNoOrg").Value)) {
                command.Parameters.Add(DbFactory.CreateParameter(SheetNoOrg, DBNull.Value));
            }
            else {
                command.Parameters.Add(DbFactory.CreateParameter(SheetNoOrg, int.Parse(xSheet.Element("sheetNoOrg").Value)));
            }
            // The shared sheet values, including the sheet id from the XML, are appended after the
            // insert-only and registration values.
            AddCommandParamSheet(command, topId, xSheet);
            command.CommandText = queryXml.Element("baseQuery").Element("sheet").Element("insert").Value;
            command.ExecuteNonQuery();

            UpdateLayer(command, topId, xSheet);

            // New sheets call InsertCluster, while UpdateSheet calls UpdateCluster for existing
            // ones.
            InsertCluster(command, xSheet, xSrcSheet);

            // 参考図面のシート区分を伝播（MASTERとSLAVEの紐付けも行う）
            command.Parameters.Clear();
            // A fresh parameter set of sheet id, definition sheet id and system values is built
            // once and is reused unchanged by all three copy queries below.
            command.Parameters.Add(DbFactory.CreateParameter(RepSheetId, int.Parse(xSheet.Element("repSheetId").Value)));
            command.Parameters.Add(DbFactory.CreateParameter(DefSheetId, int.Parse(xSheet.Element("defSheetId").Value)));
            AddCommandParamSystem(command);

            command.CommandText = queryXml.Element("baseQuery").Element("reference").Element("copy").Value;
            command.ExecuteNonQuery();

            // 系統属性のシート区分を伝播（MASTERとSLAVEの紐付けも行う）
            command.CommandText = queryXml.Element("baseQuery").Element("clusterRole").Element("copy").Value;
            // The cluster-role copy runs with the parameters set above; only the SQL text changes.
            command.ExecuteNonQuery();

            // 連携属性のシート区分を伝播（MASTERとSLAVEの紐付けも行う）
            command.CommandText = queryXml.Element("baseQuery").Element("clusterRefer").Element("copy").Value;
            // The cluster-refer copy is the last step and reuses the same parameters, so it must
            // accept the same parameter names as the two copies before it.
            command.ExecuteNonQuery();

        }

    }
}
