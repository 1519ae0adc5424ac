using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.Common;
using System.Xml.Linq;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz.API
{
    public partial class AutoGenerateBiz : AutoGenerateBase
    {
        /// <summary>報告書の自動採番(保存済みの番号はなく、定義の規則で発行する)</summary>
        partial class AutoNumberingOperator : Wellarix.BrilaTra.Biz.AutoNumberingOperator
        {
            public AutoNumberingOperator(ConnectionManager connectionManager, XElement xmlData) : base(connectionManager, xmlData, true) { }
        }

        /// <summary>シートのコピーを禁止する(定義から変えたシート)</summary>
        protected void SetSheetCopyDisable(XElement xSheet)
        {
            xSheet.SetElementValue("copyDisable", "1");
        }

        /// <summary>報告書のコピーを禁止する(定義から変えた報告書)</summary>
        protected void SetReporttCopyDisable(XElement xReport)
        {
            xReport.Element("top").SetElementValue("isReportCopy", "0");
        }

        /// <summary>帳票定義IDの最新リビジョン(def_current)。見つからなければそのまま</summary>
        protected string GetTargetDefTopId(string defTopId)
        {
            int id;
            if (!int.TryParse(defTopId, out id)) return defTopId;
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                command.CommandText = "SELECT c.def_top_id FROM def_current c JOIN def_top d ON d.def_top_org = c.def_top_org WHERE d.def_top_id = :def_top_id";
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", id));
                object current = command.ExecuteScalar();
                return current == null || current is System.DBNull ? defTopId : current.ToString();
            }
        }

        /// <summary>帳票定義の各シートの背景画像・サムネイルを一時画像にします。</summary>
        protected void SaveTemporarySheetsImage(int defTopId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                command.Parameters.Add(DbFactory.CreateParameter("top_id", defTopId));
                command.CommandText = queryXml.Element("baseQuery").Element("createData").Element("sheetImages").Value;
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        string sheetNo = row["sheet_no"].ToString();
                        if (row["background_image_file"] is byte[]) AddTemporaryImageFile((byte[])row["background_image_file"], string.Format(tempSheetBackgroundImage, sheetNo));
                        if (row["thumbnail_file"] is byte[]) AddTemporaryImageFile((byte[])row["thumbnail_file"], string.Format(tempSheetThumbnail, sheetNo));
                    }
                }
            }
        }

        /// <summary>
        /// 作成した報告書(xInputReport)をDBに登録します(報告書・シート・レイヤー・クラスター、定義からの権限・参照・ラベル等の複写)。
        /// </summary>
        /// <param name="topId">報告書ID</param>
        protected void RegistTop(int topId)
        {
            XElement xTop = xInputReport.Element("top");
            int defTopId = int.Parse(xTop.Element("defTopId").Value);
            if (ConnectionManager.GetConnection().State != ConnectionState.Open) ConnectionManager.GetConnection().Open();
            using (DbTransaction tran = ConnectionManager.GetConnection().BeginTransaction())
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                command.Transaction = tran;
                try
                {
                    // 報告書
                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", topId));
                    command.Parameters.Add(DbFactory.CreateParameter("rep_top_org", topId));
                    command.Parameters.Add(DbFactory.CreateParameter("rev_no", 1));
                    command.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                    command.Parameters.Add(DbFactory.CreateParameter("rep_top_name", xTop.Element("repTopName").Value));
                    command.Parameters.Add(DbFactory.CreateParameter("thumbnail_file", GetTemporaryImageFile(string.Format(tempTopThumbnail, topId))));
                    command.Parameters.Add(DbFactory.CreateParameter("xml_data", xInputReport.ToString()));
                    foreach (var pair in new[] { "report_type:reportType:0", "rep_sheet_count:sheetCount:0", "auto_gen:autoGen:0", "auto_select_gen:autoSelectGen:0",
                        "mobile_save:mobileSave:0", "mobile_report_save:mobileReportSave:1", "remarks_edit:remarksEditable:0", "public_status:publicStatus:0",
                        "excel_output:excelOutput:1", "can_send_mail_as_attachment:canSendMailAsAttachment:1", "can_open_as_pdf:canOpenAsPdf:0",
                        "finish_output:finishOutput:1", "edit_output:editOutput:1" })
                    {
                        var names = pair.Split(':');
                        string value = (string)xTop.Element(names[1]);
                        command.Parameters.Add(DbFactory.CreateParameter(names[0], int.Parse(string.IsNullOrEmpty(value) ? names[2] : value)));
                    }
                    string imageSize = (string)xTop.Element("imageSize");
                    command.Parameters.Add(DbFactory.CreateParameter("image_size", string.IsNullOrEmpty(imageSize) ? (object)DBNull.Value : int.Parse(imageSize)));
                    string picOriginalResolution = (string)xTop.Element("picOriginalResolution");
                    command.Parameters.Add(DbFactory.CreateParameter("pic_original_resolution", string.IsNullOrEmpty(picOriginalResolution) ? "0" : picOriginalResolution));
                    foreach (var pair in new[] { "server_version:serverVersion", "edit_refer_status:editStatus", "complete_mail:completeMail", "display_sheet_number:displaySheetNumber",
                        "system_key1:systemKey1", "system_key2:systemKey2", "system_key3:systemKey3", "system_key4:systemKey4", "system_key5:systemKey5" })
                    {
                        var names = pair.Split(':');
                        command.Parameters.Add(DbFactory.CreateParameter(names[0], (string)xTop.Element(names[1]) ?? string.Empty));
                    }
                    command.Parameters.Add(DbFactory.CreateParameter("finish_output_files", xTop.Element("finishOutputFiles")?.ToString() ?? string.Empty));
                    command.Parameters.Add(DbFactory.CreateParameter("edit_output_files", xTop.Element("editOutputFiles")?.ToString() ?? string.Empty));
                    for (int i = 1; i <= 10; i++)
                    {
                        command.Parameters.Add(DbFactory.CreateParameter("top_remarks_name" + i, (string)xTop.Element("remarksName" + i) ?? string.Empty));
                        command.Parameters.Add(DbFactory.CreateParameter("top_remarks" + i, (string)xTop.Element("remarksValue" + i) ?? string.Empty));
                    }
                    string numberingValue = autoNumberingOperator == null ? null : autoNumberingOperator.GetAutoNumberingValue();
                    string numberingMessage = autoNumberingOperator == null ? null : autoNumberingOperator.GetAutoNumberingMessage();
                    int numberingSaveCount = autoNumberingOperator == null ? 0 : autoNumberingOperator.GetAutoNumberingSaveCount();
                    string numberingDisplaySaveCount = autoNumberingOperator == null ? null : autoNumberingOperator.GetAutoNumberingDisplaySaveCount();
                    command.Parameters.Add(DbFactory.CreateParameter("auto_numbering_value", string.IsNullOrEmpty(numberingValue) ? (object)DBNull.Value : numberingValue));
                    command.Parameters.Add(DbFactory.CreateParameter("auto_numbering_message", string.IsNullOrEmpty(numberingMessage) ? (object)DBNull.Value : numberingMessage));
                    command.Parameters.Add(DbFactory.CreateParameter("auto_numbering_save_count", numberingSaveCount == 0 ? (object)DBNull.Value : numberingSaveCount));
                    command.Parameters.Add(DbFactory.CreateParameter("auto_numbering_display_save_count", string.IsNullOrEmpty(numberingDisplaySaveCount) ? (object)DBNull.Value : numberingDisplaySaveCount));
                    AddCommandParamSystem(command);
                    command.CommandText = queryXml.Element("baseQuery").Element("top").Element("insert").Value;
                    command.ExecuteNonQuery();

                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", topId));
                    command.Parameters.Add(DbFactory.CreateParameter("rep_top_org", topId));
                    command.CommandText = queryXml.Element("baseQuery").Element("top").Element("insertCurrent").Value;
                    command.ExecuteNonQuery();

                    // シート
                    foreach (var xSheet in xTop.Element("sheets").Elements("sheet").OrderBy(sht => int.Parse(sht.Element("sheetNo").Value)))
                    {
                        var xSrcSheet = xSrcReport.Element("top").Element("sheets").Elements("sheet").FirstOrDefault(child => child.Element("sheetNo").Value == xSheet.Element("sheetNo").Value);
                        InsertSheet(command, topId, xSheet, xSrcSheet);
                    }
                    if (reportTable != null) reportTable.Insert(command);

                    // 定義から権限・ラベル・資料・マスターを複写
                    foreach (var query in new[] { "label", "role", "reportDocument", "reportMaster" })
                    {
                        command.Parameters.Clear();
                        command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", topId));
                        command.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                        AddCommandParamSystem(command);
                        command.CommandText = queryXml.Element("baseQuery").Element(query).Element("copy").Value;
                        command.ExecuteNonQuery();
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    Global.logger.Error("RegistTop Error.", ex);
                    throw;
                }
            }
            var util = new Wellarix.BrilaTra.Util.ConMasUtility(this.ConnectionManager);
            util.InvestAdminRole("rep", topId, now);
            util.InvestReportRoleAlwaysGroup(defTopId, topId, now, httpContext.UserInfo.UserId);
        }

        /// <summary>シート(レイヤー・クラスター)を登録し、定義の参照・系統属性・連携属性を複写します。</summary>
        protected void InsertSheet(DbCommand command, int topId, XElement xSheet, XElement xSrcSheet)
        {
            if (xSheet.Element("repSheetId") == null) xSheet.Add(new XElement("repSheetId"));
            xSheet.Element("repSheetId").Value = GetNextSheetId().ToString();
            if (string.IsNullOrEmpty((string)xSheet.Element("repSheetName"))) xSheet.SetElementValue("repSheetName", (string)xSheet.Element("defSheetName") ?? string.Empty);
            if (string.IsNullOrEmpty((string)xSheet.Element("copyDisable"))) xSheet.SetElementValue("copyDisable", "0");
            int repSheetId = int.Parse(xSheet.Element("repSheetId").Value);
            string sheetNoOrg = (string)xSheet.Element("sheetNoOrg");
            string importImage = (string)xSheet.Element("importImage");

            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", topId));
            command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", repSheetId));
            command.Parameters.Add(DbFactory.CreateParameter("def_sheet_id", int.Parse(xSheet.Element("defSheetId").Value)));
            command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_no", int.Parse(xSheet.Element("sheetNo").Value)));
            command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_name", xSheet.Element("repSheetName").Value));
            command.Parameters.Add(DbFactory.CreateParameter("auto_select_gen", int.Parse((string)xSheet.Element("autoSelectGen") ?? "0")));
            command.Parameters.Add(DbFactory.CreateParameter("import_image", string.IsNullOrEmpty(importImage) ? 1 : int.Parse(importImage)));
            command.Parameters.Add(DbFactory.CreateParameter("sheet_no_org", string.IsNullOrEmpty(sheetNoOrg) ? (object)DBNull.Value : int.Parse(sheetNoOrg)));
            command.Parameters.Add(DbFactory.CreateParameter("copy_disable", xSheet.Element("copyDisable").Value));
            command.Parameters.Add(DbFactory.CreateParameter("xml_data", string.Empty));
            for (int i = 1; i <= 10; i++)
            {
                command.Parameters.Add(DbFactory.CreateParameter("sheet_remarks_name" + i, (string)xSheet.Element("remarksName" + i) ?? string.Empty));
                command.Parameters.Add(DbFactory.CreateParameter("sheet_remarks" + i, (string)xSheet.Element("remarksValue" + i) ?? string.Empty));
            }
            AddCommandParamSystem(command);
            command.CommandText = queryXml.Element("baseQuery").Element("sheet").Element("insert").Value;
            command.ExecuteNonQuery();

            // レイヤー
            if (xSheet.Element("layers") != null)
            {
                foreach (XElement xLayer in xSheet.Element("layers").Elements("layer").Where(child => !string.IsNullOrEmpty((string)child.Element("layerNo"))))
                {
                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", repSheetId));
                    command.Parameters.Add(DbFactory.CreateParameter("layer_id", int.Parse(xLayer.Element("layerNo").Value)));
                    command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", topId));
                    command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_no", int.Parse(xSheet.Element("sheetNo").Value)));
                    command.Parameters.Add(DbFactory.CreateParameter("image_file", DBNull.Value));
                    command.Parameters.Add(DbFactory.CreateParameter("binary_file", DBNull.Value));
                    command.Parameters.Add(DbFactory.CreateParameter("input_value", (string)xLayer.Element("value") ?? string.Empty));
                    command.Parameters.Add(DbFactory.CreateParameter("input_parameters", (string)xLayer.Element("inputParameters") ?? string.Empty));
                    AddCommandParamSystem(command);
                    command.CommandText = queryXml.Element("baseQuery").Element("layer").Element("insert").Value;
                    command.ExecuteNonQuery();
                }
            }

            // クラスター
            if (xSheet.Element("clusters") != null)
            {
                foreach (XElement xCluster in xSheet.Element("clusters").Elements("cluster"))
                {
                    XElement xComment = xCluster.Element("comment");
                    XElement xGps = xCluster.Element("gps");
                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", repSheetId));
                    command.Parameters.Add(DbFactory.CreateParameter("cluster_id", int.Parse(xCluster.Element("clusterId").Value)));
                    foreach (var pair in new[] { "cluster_name:name", "cluster_type:type", "input_parameter:inputParameters", "left_position:left", "right_position:right",
                        "top_position:top", "bottom_position:bottom", "input_value:value", "display_value:displayValue", "approver:approver", "approver_name:approverName",
                        "approver_comment:approverComment", "approval_sign:approvalSignImage", "applicant:applicant", "applicant_name:applicantName",
                        "applicant_comment:applicantComment", "edit_user:editUser", "edit_user_name:editUserName", "verified:verified", "change_reason:changeReason" })
                    {
                        var names = pair.Split(':');
                        command.Parameters.Add(DbFactory.CreateParameter(names[0], (string)xCluster.Element(names[1]) ?? string.Empty));
                    }
                    for (int i = 1; i <= 10; i++)
                    {
                        command.Parameters.Add(DbFactory.CreateParameter("cluster_remarks" + i, (string)xCluster.Element("remarksValue" + i) ?? string.Empty));
                    }
                    foreach (var pair in new[] { "approver_date:approvalDate", "applicant_date:applicationDate", "edit_time:editTime" })
                    {
                        var names = pair.Split(':');
                        DateTime date;
                        command.Parameters.Add(DbFactory.CreateParameter(names[0], DateTime.TryParse((string)xCluster.Element(names[1]), out date) ? (object)date : DBNull.Value));
                    }
                    command.Parameters.Add(DbFactory.CreateParameter("comment_value", xComment == null ? string.Empty : (string)xComment.Element("value") ?? string.Empty));
                    command.Parameters.Add(DbFactory.CreateParameter("comment_input_parameters", xComment == null ? string.Empty : (string)xComment.Element("inputParameters") ?? string.Empty));
                    command.Parameters.Add(DbFactory.CreateParameter("gps_lat", xGps == null ? string.Empty : (string)xGps.Element("lat") ?? string.Empty));
                    command.Parameters.Add(DbFactory.CreateParameter("gps_lon", xGps == null ? string.Empty : (string)xGps.Element("lon") ?? string.Empty));
                    command.Parameters.Add(DbFactory.CreateParameter("gps_alt", xGps == null ? string.Empty : (string)xGps.Element("alt") ?? string.Empty));
                    // 一時画像(画像・バイナリ)があれば列に加える
                    string columns = string.Empty;
                    string values = string.Empty;
                    foreach (var file in new[] { new { Temp = tempClusterValueImage, Column = "image_file" }, new { Temp = tempClusterValueBinary, Column = "binary_file" } })
                    {
                        string fileName = string.Format(file.Temp, xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value);
                        if (!ExistsTemporaryImageFile(fileName)) continue;
                        command.Parameters.Add(DbFactory.CreateParameter(file.Column, GetTemporaryImageFile(fileName)));
                        columns += ", " + file.Column;
                        values += ", :" + file.Column;
                    }
                    AddCommandParamSystem(command);
                    command.CommandText = string.Format(queryXml.Element("baseQuery").Element("cluster").Element("insert").Value, columns, values);
                    command.ExecuteNonQuery();
                    if (reportTable != null) reportTable.AddCluster(xCluster);
                }
            }

            // 参考図面・系統属性・連携属性のシート区分を伝播
            foreach (var query in new[] { "reference", "clusterRole", "clusterRefer" })
            {
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", repSheetId));
                command.Parameters.Add(DbFactory.CreateParameter("def_sheet_id", int.Parse(xSheet.Element("defSheetId").Value)));
                AddCommandParamSystem(command);
                command.CommandText = queryXml.Element("baseQuery").Element(query).Element("copy").Value;
                command.ExecuteNonQuery();
            }
        }
    }
}
