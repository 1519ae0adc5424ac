using Wellarix.BrilaTra.API.Xml.ReportXmlData;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Db;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// 報告書更新Biz(WebAPI UpdateReport: アップロードされた XML/CSV(zip) のクラスター値で報告書を書き換える)
    /// </summary>
    public partial class UpdateReportBiz : AutoGenerateBase
    {
        /// <summary>データなし</summary>
        protected const int CODE_DATA_NOTHING = 8;
        /// <summary>完了済みの報告書</summary>
        protected const int CODE_DATA_COMPLETE = 1110;

        /// <summary>アップロードされた報告書XML(1報告書分)</summary>
        protected XElement xSrcReport;

        /// <summary>zipファイル(画像など)</summary>
        protected ZipFile zipFiles = null;

        /// <summary>値の検査を行う(valueCheck=1)</summary>
        protected bool isValueCheck = false;

        /// <summary>空の値でクリアする(clearMode=1)</summary>
        protected string ClearMode = "0";

        /// <summary>完了した報告書も更新する(compulsive=1)</summary>
        protected bool isCompulsive = false;

        /// <summary>複写クラスターにも値を写す(carbonCopy=1)</summary>
        protected bool IsCabonCopy = false;

        /// <summary>ラベルを付け直す(labelMode=1)</summary>
        protected bool isLabelTruncate = false;

        /// <summary>言語</summary>
        protected string _locale = string.Empty;

        private AutoNumberingOperator autoNumberingOperator = null;

        /// <summary>クラスタを更新する自動計算ルール区分</summary>
        private string AutoCalculateType = "1";

        protected Util.ConMasUtility conmasUtil
        {
            get { return new Util.ConMasUtility(ConnectionManager); }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UpdateReportBiz()
        {
            xmlFileName = "ReportBiz.xml";
            topIdSeqName = "rep_top_rep_top_id_seq";
            sheetIdSeqName = "rep_sheet_rep_sheet_id_seq";
            queryXml = XElement.Load(System.Configuration.ConfigurationManager.AppSettings["ClientSettings"] + xmlFileName);
        }

        /// <summary>
        /// アップロードされたファイル(type: xml, csv, xmlZip, csvZip)の報告書ごとに、ロックして値を更新します。
        /// </summary>
        /// <returns>報告書ごとの結果(conmas/error)</returns>
        public XElement Generate(ConMasHttpContext httpContext)
        {
            this.httpContext = httpContext;
            var param = httpContext.Request.Params;
            isValueCheck = param["valueCheck"] == "1";
            ClearMode = string.IsNullOrEmpty(param["clearMode"]) ? "0" : param["clearMode"];
            isCompulsive = param["compulsive"] == "1";
            IsCabonCopy = param["carbonCopy"] == "1";
            IsCalculateEnable = param["calculate"] != "0";
            IsClusterThreshold = param["clusterThreshold"] == "1";
            IsCustomMasterLinkage = param["customMasterLinkage"] == "1";
            IsUserMode = param["userMode"] == "1";
            string type = string.IsNullOrEmpty(param["type"]) ? FileType.xml.ToString() : param["type"];

            if (httpContext.Request.Files.Count == 0)
            {
                return CommonErrorGenerator.GenerateError((int)ResultCode.fileOpenError, "file not found.");
            }
            XElement xConmas;
            try
            {
                Stream inputStream = httpContext.Request.Files[0].InputStream;
                if (type == FileType.xmlZip.ToString() || type == FileType.csvZip.ToString())
                {
                    zipFiles = ZipFile.Read(inputStream, new ReadOptions { Encoding = GetEncoding() });
                    bool isCsv = type == FileType.csvZip.ToString();
                    var memory = new MemoryStream();
                    zipFiles.First(child => child.FileName.ToLower().EndsWith(isCsv ? ".csv" : ".xml")).Extract(memory);
                    memory.Position = 0;
                    inputStream = memory;
                    type = isCsv ? FileType.csv.ToString() : FileType.xml.ToString();
                }
                xConmas = type == FileType.csv.ToString()
                    ? ReadReportCsv(inputStream, GetEncoding(), "repTopId")
                    : XElement.Load(inputStream);
            }
            catch (Exception ex)
            {
                Global.logger.Error("Read Upload File Error.", ex);
                return CommonErrorGenerator.GenerateError((int)ResultCode.fileReadError, ex.Message);
            }

            var results = new XElement("conmas");
            foreach (var xTop in xConmas.Elements("top").ToList())
            {
                int topId;
                if (xTop.Element("repTopId") == null || !int.TryParse(xTop.Element("repTopId").Value, out topId))
                {
                    results.Add(CommonErrorGenerator.GenerateError((int)ResultCode.fieldErrorNoValue, "repTopId").Elements());
                    continue;
                }
                if (!Executelock(topId))
                {
                    results.Add(CommonErrorGenerator.GenerateError(topId, (int)ResultCode.exclusiveError, new List<string>()).Elements());
                    continue;
                }
                try
                {
                    results.Add(Update(new XElement("conmas", new XElement(xTop))).Elements());
                }
                finally
                {
                    ExecuteUnlock(topId);
                }
            }
            return results;
        }

        /// <summary>
        /// CSV(T: 報告書、S: シート、C: クラスター の各行、H は見出し行)を報告書XML(conmas/top…)にします。
        /// 列の並びは一括作成のCSVと同じで、T 行の先頭列は idName の要素になります。
        /// </summary>
        protected XElement ReadReportCsv(Stream inputStream, System.Text.Encoding encoding, string idName)
        {
            var xConmas = new XElement("conmas");
            XElement xTop = null, xSheet = null;
            Func<List<string>, int, string> col = (row, i) => i < row.Count ? row[i] : string.Empty;
            foreach (var row in ReadDataFromCsv(inputStream, encoding, true))
            {
                switch (col(row, 0))
                {
                    case "T":
                        xTop = new XElement("top", new XElement(idName, col(row, 1)), new XElement("repTopName", col(row, 3)));
                        for (int i = 1; i <= 10; i++) xTop.Add(new XElement("remarksValue" + i, col(row, 3 + i)));
                        xTop.Add(new XElement("createRoleMode", col(row, 15)), new XElement("createUserId", col(row, 16)),
                            new XElement("pdfReplacePage", col(row, 17)), new XElement("pdfFileName", col(row, 18)));
                        for (int i = 1; i <= 5; i++) xTop.Add(new XElement("systemKey" + i, col(row, 18 + i)));
                        xTop.Add(new XElement("sheets"));
                        xConmas.Add(xTop);
                        break;
                    case "S":
                        if (xTop == null) break;
                        xSheet = new XElement("sheet", new XElement("sheetNo", col(row, 1)), new XElement("sheetName", col(row, 3)));
                        for (int i = 1; i <= 10; i++) xSheet.Add(new XElement("remarksValue" + i, col(row, 3 + i)));
                        for (int i = 1; i <= 10; i++)
                        {
                            xSheet.Add(new XElement("referenceType" + i, col(row, 11 + i * 3)), new XElement("referenceName" + i, col(row, 12 + i * 3)),
                                new XElement("referenceValue" + i, col(row, 13 + i * 3)));
                        }
                        xSheet.Add(new XElement("clusters"));
                        xTop.Element("sheets").Add(xSheet);
                        break;
                    case "C":
                        if (xSheet == null) break;
                        var xCluster = new XElement("cluster", new XElement("sheetNo", xSheet.Element("sheetNo").Value), new XElement("clusterId", col(row, 1)), new XElement("value", col(row, 3)));
                        for (int i = 1; i <= 10; i++) xCluster.Add(new XElement("remarksValue" + i, col(row, 3 + i)));
                        string[] names = { "comment", "clusterNameChange", "mobileListDisplayNo", "mobileDisplay", "maximum", "minimum", "normalMaximum", "normalMinimum", "editUser", "editUserName", "editTime" };
                        for (int i = 0; i < names.Length; i++)
                        {
                            if (col(row, 14 + i).Length > 0) xCluster.Add(names[i] == "comment" ? new XElement("comment", new XElement("value", col(row, 14 + i))) : new XElement(names[i], col(row, 14 + i)));
                        }
                        if (col(row, 25).Length > 0 || col(row, 26).Length > 0)
                        {
                            xCluster.Add(new XElement("gps", new XElement("lat", col(row, 25)), new XElement("lon", col(row, 26)), new XElement("alt", col(row, 27))));
                        }
                        xSheet.Element("clusters").Add(xCluster);
                        break;
                }
            }
            return xConmas;
        }

        /// <summary>
        /// 入力値の取得。要素がない・{ignore}・空(必須項目、またはクリアモードでないとき)は IGNORE_VALUE
        /// </summary>
        /// <param name="xElement">アップロードされた要素</param>
        /// <param name="isRequired">空の値では書き換えない項目</param>
        protected string GetInputData(XElement xElement, bool isRequired)
        {
            if (xElement == null || xElement.Value == IGNORE_VALUE) return IGNORE_VALUE;
            if (string.IsNullOrEmpty(xElement.Value) && (isRequired || ClearMode != "1")) return IGNORE_VALUE;
            return xElement.Value;
        }

        /// <summary>
        /// 保存済みの報告書XML(rep_top.xml_data)に rep_cluster の値を重ねて返します。更新権限がなければエラーXML
        /// </summary>
        protected XElement GetReportData(int topId, bool clusterRoleSetting)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", httpContext.UserInfo.UserId));
                command.CommandText = queryXml.Element("baseQuery").Element("getData").Element("xmlData").Value;
                XElement xReport;
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (dt.Rows.Count == 0 || string.IsNullOrEmpty(dt.Rows[0]["xml_data"].ToString()))
                    {
                        return CommonErrorGenerator.GenerateError(CODE_DATA_NOTHING, "report not exist.");
                    }
                    if (int.Parse(dt.Rows[0]["role_update"].ToString()) < 1)
                    {
                        return CommonErrorGenerator.GenerateError(3);
                    }
                    xReport = XElement.Parse(dt.Rows[0]["xml_data"].ToString());
                }
                foreach (var xSheet in xReport.Element("top").Element("sheets").Elements("sheet"))
                {
                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", int.Parse(xSheet.Element("repSheetId").Value)));
                    command.CommandText = "SELECT cluster_id, input_value, display_value, input_parameter FROM rep_cluster WHERE rep_sheet_id = :rep_sheet_id";
                    using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            var xCluster = xSheet.Element("clusters").Elements("cluster").FirstOrDefault(c => c.Element("clusterId").Value == row["cluster_id"].ToString());
                            if (xCluster == null) continue;
                            xCluster.SetElementValue("value", row["input_value"].ToString());
                            xCluster.SetElementValue("displayValue", row["display_value"].ToString());
                            if (!(row["input_parameter"] is DBNull)) xCluster.SetElementValue("inputParameters", row["input_parameter"].ToString());
                        }
                    }
                }
                return xReport;
            }
        }

        /// <summary>
        /// 更新した報告書を保存し(ヘッダー・シート・クラスター・参考情報)、自動ラベルを付け替え、通知を送ります。
        /// </summary>
        protected void UpdateTop(int topId, List<MailSendData> mailSendDatas, List<DirectSendData> directSendDatas, List<WebhookSendData> webhookSendDatas, LabelManager labelManager)
        {
            string termId = string.Format(registTerminal, httpContext.Request.UserHostAddress);
            xInputReport.Element("top").Element("sheetCount").Value = xInputReport.Element("top").Element("sheets").Elements("sheet").Count().ToString();
            tran = ConnectionManager.GetConnection().BeginTransaction();
            using (var trans = tran)
            using (DbCommand command = DbFactory.CreateCommand())
            {
                try
                {
                    command.Connection = tran.Connection;
                    command.Transaction = tran;
                    UpdateTop(command, topId);
                    if (xSrcReport.Element("top").Element("sheets") != null)
                    {
                        foreach (var xSrcSheet in xSrcReport.Element("top").Element("sheets").Elements("sheet"))
                        {
                            var xSheet = xInputReport.Element("top").Element("sheets").Elements("sheet").FirstOrDefault(sheet => sheet.Element("sheetNo").Value == xSrcSheet.Element("sheetNo").Value);
                            if (xSheet != null) UpdateSheet(command, topId, xSheet, xSrcSheet);
                        }
                    }
                    // 採番値表示クラスター
                    if (autoNumberingOperator.IsEnabled
                        && (autoNumberingOperator.HasToIssue || autoNumberingOperator.UseSaveCount)
                        && autoNumberingOperator.HasToSetClusterValue
                        && !string.IsNullOrEmpty(autoNumberingOperator.GetAutoNumberingValue()))
                    {
                        autoNumberingOperator.UpdateDisplayCluster(termId, httpContext.UserInfo.UserId, now);
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    Global.logger.Error("Report Update Rollback.", ex);
                    throw;
                }
            }

            // 自動ラベル
            tran = ConnectionManager.GetConnection().BeginTransaction();
            using (var trans = tran)
            using (DbCommand command = DbFactory.CreateCommand())
            {
                try
                {
                    command.Connection = tran.Connection;
                    command.Transaction = tran;
                    labelManager.UpdateAutoLabel(command, xInputReport, httpContext.UserInfo, termId, now, isLabelTruncate);
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    Global.logger.Error("Auto Label Error,", ex);
                }
            }

            // 通知(メール・外部連携・Webhook)
            Mail mail = new Mail(ConnectionManager, httpContext.UserInfo.UserId, string.Empty, string.Empty);
            foreach (MailSendData sendData in mailSendDatas)
            {
                try { mail.Send(sendData.MailType, sendData.TopId, sendData.SheetId, sendData.ClusterId, sendData.TempleteId); }
                catch (Exception ex) { Global.logger.Error("メール送信エラー", ex); }
            }
            if (directSendDatas != null)
            {
                Direct direct = new Direct(ConnectionManager, httpContext.UserInfo.UserId, termId);
                foreach (DirectSendData sendData in directSendDatas)
                {
                    try { direct.Send(sendData.Key, sendData.TopId, sendData.SheetId, sendData.ClusterId, sendData.TemplateIds); }
                    catch (Exception ex) { Global.logger.Error("direct send error.", ex); }
                }
            }
            if (webhookSendDatas != null)
            {
                Webhook webhook = new Webhook(ConnectionManager, httpContext.UserInfo.UserId, termId);
                foreach (WebhookSendData sendData in webhookSendDatas)
                {
                    try { webhook.Send(sendData.Key, sendData.TopId, sendData.TemplateIds, "rep"); }
                    catch (Exception ex) { Global.logger.Error("webhook send error.", ex); }
                }
            }
        }

        /// <summary>
        /// アップロードされたシートのクラスターの値・表示値・備考などを更新します(採番値表示クラスターは自動採番で書く)。
        /// </summary>
        protected void UpdateCluster(DbCommand command, XElement xSheet, XElement xSrcSheet)
        {
            if (xSrcSheet.Element("clusters") == null) return;
            foreach (XElement xSrcCluster in xSrcSheet.Element("clusters").Elements("cluster"))
            {
                var xCluster = xSheet.Element("clusters").Elements("cluster").FirstOrDefault(c => c.Element("clusterId").Value == xSrcCluster.Element("clusterId").Value);
                if (xCluster == null || AutoNumbering.ClusterIs(new ClusterXmlData(xCluster))) continue;

                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", int.Parse(xSheet.Element("repSheetId").Value)));
                command.Parameters.Add(DbFactory.CreateParameter("cluster_id", int.Parse(xCluster.Element("clusterId").Value)));
                command.Parameters.Add(DbFactory.CreateParameter("input_value", xCluster.Element("value").Value));
                command.Parameters.Add(DbFactory.CreateParameter("display_value", xCluster.Element("displayValue").Value));
                command.Parameters.Add(DbFactory.CreateParameter("input_parameter", (string)xCluster.Element("inputParameters") ?? string.Empty));
                for (int i = 1; i <= 10; i++)
                {
                    command.Parameters.Add(DbFactory.CreateParameter("cluster_remarks" + i, (string)xCluster.Element("remarksValue" + i) ?? string.Empty));
                }
                XElement xComment = xCluster.Element("comment");
                XElement xGps = xCluster.Element("gps");
                DateTime editTime;
                command.Parameters.Add(DbFactory.CreateParameter("edit_user", (string)xCluster.Element("editUser") ?? string.Empty));
                command.Parameters.Add(DbFactory.CreateParameter("edit_user_name", (string)xCluster.Element("editUserName") ?? string.Empty));
                command.Parameters.Add(DbFactory.CreateParameter("edit_time", DateTime.TryParse((string)xCluster.Element("editTime"), out editTime) ? (object)editTime : DBNull.Value));
                command.Parameters.Add(DbFactory.CreateParameter("comment_value", xComment == null ? string.Empty : (string)xComment.Element("value") ?? string.Empty));
                command.Parameters.Add(DbFactory.CreateParameter("comment_input_parameters", xComment == null ? string.Empty : (string)xComment.Element("inputParameters") ?? string.Empty));
                command.Parameters.Add(DbFactory.CreateParameter("gps_lat", xGps == null ? string.Empty : (string)xGps.Element("lat") ?? string.Empty));
                command.Parameters.Add(DbFactory.CreateParameter("gps_lon", xGps == null ? string.Empty : (string)xGps.Element("lon") ?? string.Empty));
                command.Parameters.Add(DbFactory.CreateParameter("gps_alt", xGps == null ? string.Empty : (string)xGps.Element("alt") ?? string.Empty));
                command.Parameters.Add(DbFactory.CreateParameter("verified", (string)xCluster.Element("verified") ?? string.Empty));
                command.Parameters.Add(DbFactory.CreateParameter("change_reason", (string)xCluster.Element("changeReason") ?? string.Empty));

                // 一時画像のある画像列(空の一時画像は画像の削除)
                string columns = string.Empty;
                foreach (var file in new[] { new { Temp = tempClusterValueImage, Column = "image_file" }, new { Temp = tempClusterValueBinary, Column = "binary_file" } })
                {
                    string fileName = string.Format(file.Temp, xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value);
                    if (TemporaryFileList == null || !TemporaryFileList.Contains(fileName) || !ExistsTemporaryImageFile(fileName)) continue;
                    byte[] data = GetTemporaryImageFile(fileName);
                    command.Parameters.Add(DbFactory.CreateParameter(file.Column, data == null || data.Length == 0 ? (object)DBNull.Value : data));
                    columns += string.Format(", {0} = :{0}", file.Column);
                }

                string queryName = "other";
                string type = xCluster.Element("type").Value;
                if (type == "Create" || type == "Inspect" || type == "Approve")
                {
                    DateTime date;
                    command.Parameters.Add(DbFactory.CreateParameter("approver", (string)xCluster.Element("approver") ?? string.Empty));
                    command.Parameters.Add(DbFactory.CreateParameter("approver_name", (string)xCluster.Element("approverName") ?? string.Empty));
                    command.Parameters.Add(DbFactory.CreateParameter("approver_date", DateTime.TryParse((string)xCluster.Element("approvalDate"), out date) ? (object)date : DBNull.Value));
                    command.Parameters.Add(DbFactory.CreateParameter("approver_comment", (string)xCluster.Element("approverComment") ?? string.Empty));
                    command.Parameters.Add(DbFactory.CreateParameter("approval_sign", (string)xCluster.Element("approvalSignImage") ?? string.Empty));
                    queryName = "approver";
                    if (type == "Approve")
                    {
                        command.Parameters.Add(DbFactory.CreateParameter("applicant", (string)xCluster.Element("applicant") ?? string.Empty));
                        command.Parameters.Add(DbFactory.CreateParameter("applicant_name", (string)xCluster.Element("applicantName") ?? string.Empty));
                        command.Parameters.Add(DbFactory.CreateParameter("applicant_date", DateTime.TryParse((string)xCluster.Element("applicationDate"), out date) ? (object)date : DBNull.Value));
                        command.Parameters.Add(DbFactory.CreateParameter("applicant_comment", (string)xCluster.Element("applicantComment") ?? string.Empty));
                        queryName = "applicant";
                    }
                }
                command.CommandText = string.Format(queryXml.Element("baseQuery").Element("cluster").Element("update").Element(queryName).Value, columns, string.Empty);
                AddCommandParamUpdate(command);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 作成・点検・承認クラスターの電子署名。アップロードされた値があればログインユーザーを承認者として値を設定します。
        /// </summary>
        /// <returns>値を設定した(承認クラスターの値は 0～3)</returns>
        protected bool SetApprove(XElement xSrcCluster, XElement xCluster, ClusterParameter clusterParameter)
        {
            string value = GetInputData(xSrcCluster.Element("value"), false);
            if (value == IGNORE_VALUE) return false;
            if (xCluster.Element("type").Value == "Approve" && value.Length > 0 && !new[] { "0", "1", "2", "3" }.Contains(value)) return false;

            bool isClear = value.Length == 0;
            xCluster.Element("value").Value = value;
            xCluster.Element("approver").Value = isClear ? string.Empty : httpContext.UserInfo.UserId;
            xCluster.Element("approverName").Value = isClear ? string.Empty : httpContext.UserInfo.UserName;
            xCluster.Element("approvalDate").Value = isClear ? string.Empty : now.ToString("yyyy/MM/dd HH:mm:ss");
            xCluster.Element("approverComment").Value = isClear ? string.Empty : (string)xSrcCluster.Element("approverComment") ?? string.Empty;
            return true;
        }

        /// <summary>
        /// 値を書き換えたクラスターの複写先(carbonCopy/targetCluster)に値と表示値を写し、保存対象に加えます。
        /// </summary>
        protected void CopyCabon(XElement xReport, XElement xSrc)
        {
            foreach (var xSrcCluster in xSrc.Element("top").Element("sheets").Elements("sheet").Elements("clusters").Elements("cluster").ToList())
            {
                string sheetNo = xSrcCluster.Parent.Parent.Element("sheetNo").Value;
                var xCluster = FindCluster(xReport, sheetNo, xSrcCluster.Element("clusterId").Value);
                if (xCluster == null || xCluster.Element("carbonCopy") == null) continue;
                foreach (var xTarget in xCluster.Element("carbonCopy").Elements("targetCluster"))
                {
                    if (xTarget.Element("sheetNo") == null || xTarget.Element("clusterId") == null) continue;
                    var xTargetCluster = FindCluster(xReport, xTarget.Element("sheetNo").Value, xTarget.Element("clusterId").Value);
                    if (xTargetCluster == null) continue;
                    xTargetCluster.Element("value").Value = xCluster.Element("value").Value;
                    xTargetCluster.Element("displayValue").Value = xCluster.Element("displayValue").Value;

                    var xSrcSheet = xSrc.Element("top").Element("sheets").Elements("sheet").FirstOrDefault(s => s.Element("sheetNo").Value == xTarget.Element("sheetNo").Value);
                    if (xSrcSheet == null)
                    {
                        xSrcSheet = new XElement("sheet", new XElement("sheetNo", xTarget.Element("sheetNo").Value), new XElement("clusters"));
                        xSrc.Element("top").Element("sheets").Add(xSrcSheet);
                    }
                    if (xSrcSheet.Element("clusters") == null) xSrcSheet.Add(new XElement("clusters"));
                    if (!xSrcSheet.Element("clusters").Elements("cluster").Any(c => c.Element("clusterId").Value == xTarget.Element("clusterId").Value))
                    {
                        xSrcSheet.Element("clusters").Add(new XElement("cluster", new XElement("sheetNo", xTarget.Element("sheetNo").Value), new XElement("clusterId", xTarget.Element("clusterId").Value)));
                    }
                }
            }
        }

        private static XElement FindCluster(XElement xReport, string sheetNo, string clusterId)
        {
            var xSheet = xReport.Element("top").Element("sheets").Elements("sheet").FirstOrDefault(s => s.Element("sheetNo").Value == sheetNo);
            return xSheet == null ? null : xSheet.Element("clusters").Elements("cluster").FirstOrDefault(c => c.Element("clusterId").Value == clusterId);
        }

        /// <summary>
        /// 報告書の各シートの背景画像・サムネイルを一時画像にします。
        /// </summary>
        protected void SaveTemporarySheetsImage(int topId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                command.CommandText = queryXml.Element("baseQuery").Element("getData").Element("sheetImages").Value;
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
    }
}
