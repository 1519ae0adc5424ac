/*
 * Saves one report from a client submission. The posted XML is loaded, matched to an existing
 * report or turned into a new one built from its definition, and its sheets, layers and clusters
 * are merged into the stored report XML. The merged XML then goes through auto-numbering,
 * auto-filled registration clusters and name regeneration, and is written in one database
 * transaction together with sheet inserts, updates and deletes, permission copies, locks, file
 * output and binder mapping. Mail, direct-link and webhook notifications are queued during the
 * merge and sent only after commit, and auto labels follow in a second, separate transaction.
 * xSrcReport, xInputReport, xUploadFile, reportTable, tran and autoNumberingOperator are class
 * members assigned here rather than declared, so their values stay set on the instance after the
 * call.
 */
namespace Wellarix.BrilaTra.Biz
{
    using Wellarix.BrilaTra.API.Xml.ReportXmlData;
    using Wellarix.BrilaTra.Biz.API;
    using Wellarix.BrilaTra.Common;
    using Wellarix.BrilaTra.Common.Linkage;
    using Wellarix.BrilaTra.Properties;
    using Wellarix.BrilaTra.Trigger;
    using Wellarix.BrilaTra.Util;
    using Wellarix.BrilaTra.WebPage;
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using System.Text;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Xml;
    using System.Xml.Linq;
    using Db = Wellarix.Standard.Db;

    /// <summary>
    /// 保存
    /// </summary>
    public partial class ReportBiz : ReportBase
    {

        /// <summary>
        /// 報告書保存処理
        /// </summary>
        /// <param name="page">ConMasPage</param>
        /// <returns>処理結果XML</returns>
        public XElement Regist(ConMasPage page)
        {
            #region 事前準備

            // Start marker with the session ID. The matching End marker is logged just before the
            // result is returned, so the early error returns log no End.
            Global.logger.Debug("Start" +
                string.Format("(SessionID : {0})", page.Session.SessionID));

            // returnCode is never reassigned in this method, so a save that reaches the end
            // reports code 0. Failures leave either through the early error returns or through
            // thrown exceptions.
            int returnCode = 0;
            // Stored on the instance because later code, such as the locale lookup during file
            // output, reads this.page rather than the parameter.
            this.page = page;
            bool isNewData;
            // Unlocking is the default. On a new report a false value allows Executelock to run,
            // and on an existing report a true value, or an applicant lock, makes ExecuteUnlock
            // run.
            bool isUnlock = true;
            bool hasToDelete = false;
            /* 不備調査機能利用権限によって、原本を残して不備事後調査を保存する */
            if ("1" == ConMasUtility.GetMstCommonValue(ConnectionManager, "CONMAS_FUNCTION", "INVESTIGATION", ""))
            {
                // Set only when the INVESTIGATION value under CONMAS_FUNCTION is exactly "1"; any
                // other value, including the empty default, leaves it false. Its one use is
                // deciding whether the missing-seal patch below also writes log and XML copies to
                // the investigation folder.
                hasToDelete = true;
            }

            // An absent unlock parameter, or any value other than "0", keeps isUnlock true.
            if (page.Request.Params["unlock"] != null && page.Request.Params["unlock"] == "0")
            {
                isUnlock = false;
            }
            /// <summary>コンテキストメール送信データリスト</summary>
            List<MailSendData> mailSendDataList = new List<MailSendData>();
            /// <summary>クラスターフィルター</summary>
            ClusterMailFilter cmailFilter = new ClusterMailFilter();
            /// <summary>外部連携入力通知送信準備</summary>
            Direct direct = Direct.isLinked(ConnectionManager) ? new Direct(ConnectionManager, page.AuthManager.UserInfo.UserId, page.Session["termId"].ToString()) : null;
            /// <summary>外部連携入力通知送信データリスト</summary>
            List<DirectSendData> directSendDataList = Direct.isLinked(ConnectionManager) ? new List<DirectSendData>() : null;
            /// <summary>外部連携WebHook送信準備</summary>
            Webhook webhook = Webhook.isLinked(ConnectionManager) ? new Webhook(ConnectionManager, page.AuthManager.UserInfo.UserId, page.Session["termId"].ToString()) : null;
            /// <summary>外部連携WebHook送信データリスト</summary>
            List<WebhookSendData> webhookSendDataList = Webhook.isLinked(ConnectionManager) ? new List<WebhookSendData>() : null;
            // One utility instance on the same connection manager is reused for user lookup,
            // cluster-to-remarks conversion, registration and update cluster values, lock
            // parameters, role setup and external cooperation output.
            ConMasUtility util = new ConMasUtility(ConnectionManager);

            // Loads the filter's default template before the cluster loop calls AppendMailSendData
            // on the same filter.
            cmailFilter.GetDefaultTemplete();
            // Default completion and edit template IDs are fetched once, up front. They are used
            // only when the report's own completeMail or editMail element is missing or empty.
            // When the default is also empty, no report-level mail is queued for that status.
            string completeTempateId = Mail.GetDefaultTempleteId(Mail.Type.Complete);
            string editTempateId = Mail.GetDefaultTempleteId(Mail.Type.Edit);
            // Passed to the binder mapping at the end of the transaction. It is "1" unless the
            // AUTO_CALCULATE_TYPE common value is exactly "0", so a missing setting, which returns
            // the empty default, keeps "1".
            string MbAutoCalculateMode = "1";
            if (ConMasUtility.GetMstCommonValue(ConnectionManager, "CONMAS_FUNCTION", "AUTO_CALCULATE_TYPE", String.Empty) == "0")
            {
                MbAutoCalculateMode = "0";
            }

            // Created before the try so that the finally block disposes it on every exit. This
            // includes the early error returns for licence, deleted definition, completed report
            // and read-only report.
            LabelManager labelManager = new LabelManager();
            try
            {

            // Holds the external application ID only when the report ID had to be resolved through
            // it. For a new report, a non-blank value is stored with InsertRepTopAppId inside the
            // transaction.
            string _repTopAppId = string.Empty;

            // A RegistReport command carries the submission as the first uploaded file;
            // Request.Files[0] requires at least one file to be present. Any other command reads
            // the submission, and the image XML into xUploadFile, from temp files named with the
            // session ID under the ClientSettings folder.
            if (page.Request.Params["command"] == "RegistReport")
            {
                xSrcReport = System.Xml.Linq.XElement.Load(System.Xml.XmlReader.Create(page.Request.Files[0].InputStream));
            }
            else
            {
                xSrcReport = System.Xml.Linq.XElement.Load(
                    ConfigurationManager.AppSettings["ClientSettings"] +
                    string.Format(@"temp\set_{0}.xml", page.Session.SessionID));
                // xUploadFile is loaded only on this path; the RegistReport path leaves whatever
                // the instance already held.
                xUploadFile = System.Xml.Linq.XElement.Load(
                    ConfigurationManager.AppSettings["ClientSettings"] +
                    string.Format(@"temp\image_{0}.xml", page.Session.SessionID));
            }

            string reportName = xSrcReport.Element("top").Element("repTopName").Value;

            int repTopId = 0;
            // A numeric, non-zero repTopId wins. Otherwise a non-blank repTopAppId is looked up:
            // repTopId "0" with repTopAppId "X9" calls GetRepTopIDInRepTopAppId, and if that also
            // yields 0 the save continues as a new report.
            if (!int.TryParse(xSrcReport.Element("top").Element("repTopId").Value, out repTopId) || repTopId == 0)
            {
                if(xSrcReport.Element("top").Element("repTopAppId") != null && !string.IsNullOrWhiteSpace(xSrcReport.Element("top").Element("repTopAppId").Value))
                {
                    _repTopAppId = xSrcReport.Element("top").Element("repTopAppId").Value;
                    repTopId = GetRepTopIDInRepTopAppId(xSrcReport.Element("top").Element("repTopAppId").Value);
                }
            }

            // A zero ID at this point means a new report, so the licence for the number of reports
            // is checked before a new ID is taken.
            if (repTopId == 0)
            {
                if (!License.IsNumbersLicense(ConnectionManager, "rep"))
                {
                    Global.logger.Error("Report License Error");
                    // Returns the licence error element directly; no temporary image or database
                    // work has happened yet in this method.
                    return CommonErrorGenerator.GenerateError(11050, "report license error.");
                }

                // ライセンス契約数未満データである場合

                repTopId = GetNextTopId();
                // The new report XML starts from the definition data for the defTopId in the
                // submission. If that data has no top element, the definition is treated as
                // deleted and ACTIVE_DELETED is returned.
                xInputReport = GetDefinitionData(int.Parse(xSrcReport.Element("top").Element("defTopId").Value), false, false, false, false, true);
                if (xInputReport.Element("top") == null)
                {
                    return CommonErrorGenerator.GenerateError((int)ConMasPage.COMMON_ERRORCODE.ACTIVE_DELETED);
                }
                isNewData = true;
                // The same now value stamps both registTime and updateTime, so on a new report the
                // two are identical. The yyyy/MM/dd HH:mm:ss text is what the auto date clusters
                // and the result tokens later read back.
                xInputReport.Element("top").Element("repTopId").Value = repTopId.ToString();
                xInputReport.Element("top").Element("registTime").Value = now.ToString("yyyy/MM/dd HH:mm:ss");
                xInputReport.Element("top").Element("registUser").Value = page.AuthManager.UserInfo.UserId;
                // registUserName may be absent from the definition data, so it is added when
                // missing and overwritten otherwise. The update user name below follows the same
                // pattern.
                if (xInputReport.Element("top").Element("registUserName") == null)
                {
                    xInputReport.Element("top").Add(new XElement("registUserName", page.AuthManager.UserInfo.UserName));
                }
                else
                {
                    xInputReport.Element("top").Element("registUserName").Value = page.AuthManager.UserInfo.UserName;
                }
                xInputReport.Element("top").Element("updateTime").Value = now.ToString("yyyy/MM/dd HH:mm:ss");
                xInputReport.Element("top").Element("updateUser").Value = page.AuthManager.UserInfo.UserId;
                if (xInputReport.Element("top").Element("updateUserName") == null)
                {
                    xInputReport.Element("top").Add(new XElement("updateUserName", page.AuthManager.UserInfo.UserName));
                }
                else
                {
                    xInputReport.Element("top").Element("updateUserName").Value = page.AuthManager.UserInfo.UserName;
                }

                // Every sheet gets a fresh repSheetId. The order is by sheetNo as a string, so
                // sheets "1", "2" and "10" take their IDs in the order "1", "10", "2".
                foreach (var xSheet in xInputReport.Element("top").Element("sheets").Elements("sheet").OrderBy(sht => sht.Element("sheetNo").Value))
                {
                    xSheet.Element("repSheetId").Value = GetNextSheetId().ToString();
                }

                // Each system key is removed if present and appended again empty. A new report
                // therefore never inherits system keys, and all five end up as the last children
                // of top, in key order.
                if (xInputReport.Element("top").Element("systemKey1") != null) xInputReport.Element("top").Element("systemKey1").Remove();
                xInputReport.Element("top").Add(new XElement("systemKey1", string.Empty));
                if (xInputReport.Element("top").Element("systemKey2") != null) xInputReport.Element("top").Element("systemKey2").Remove();
                xInputReport.Element("top").Add(new XElement("systemKey2", string.Empty));
                if (xInputReport.Element("top").Element("systemKey3") != null) xInputReport.Element("top").Element("systemKey3").Remove();
                xInputReport.Element("top").Add(new XElement("systemKey3", string.Empty));
                if (xInputReport.Element("top").Element("systemKey4") != null) xInputReport.Element("top").Element("systemKey4").Remove();
                xInputReport.Element("top").Add(new XElement("systemKey4", string.Empty));
                if (xInputReport.Element("top").Element("systemKey5") != null) xInputReport.Element("top").Element("systemKey5").Remove();
                xInputReport.Element("top").Add(new XElement("systemKey5", string.Empty));
            }
            else
            {
                // For an existing report the stored XML is loaded. It is rejected when completed
                // (editStatus "4", reported with the reportCompleted message) or when readOnly is
                // "1" (reported as ACTIVE_DELETED).
                xInputReport = GetReportData(repTopId, false, false, false);
                if (xInputReport.Element("top").Element("editStatus").Value == "4")
                {
                    return CommonErrorGenerator.GenerateError((int)ConMasPage.COMMON_ERRORCODE.OPEN, Properties.IRResources.IRResource.ResourceManager.GetString(ReportBase.ErrorCode.reportCompleted.ToString()));
                }
                if (xInputReport.Element("top").Element("readOnly").Value == "1")
                {
                    return CommonErrorGenerator.GenerateError((int)ConMasPage.COMMON_ERRORCODE.ACTIVE_DELETED);
                }
                // The previous name, remarks and cluster values are captured before the merge
                // below overwrites them. The same labelManager later runs UpdateAutoLabel for this
                // report.
                labelManager.SetPreviousTopNameAndRemarks(xInputReport);
                labelManager.SetPreviousClusterValues(xInputReport, ConnectionManager);
                // registTime and registUser keep their stored values; only the update fields are
                // refreshed for an existing report.
                isNewData = false;
                xInputReport.Element("top").Element("updateTime").Value = now.ToString("yyyy/MM/dd HH:mm:ss");
                xInputReport.Element("top").Element("updateUser").Value = page.AuthManager.UserInfo.UserId;
                if (xInputReport.Element("top").Element("updateUserName") == null)
                {
                    xInputReport.Element("top").Add(new XElement("updateUserName", page.AuthManager.UserInfo.UserName));
                }
                else
                {
                    xInputReport.Element("top").Element("updateUserName").Value = page.AuthManager.UserInfo.UserName;
                }
            }

            // Collects the sheetNo of every sheet copied during this save. The update path uses it
            // to choose InsertSheet over UpdateSheet, and AddCopySheetCabon receives it together
            // with the deleted sheet numbers.
            List<int> insertSheetList = new List<int>();
            // A submitted Base64 thumbnail is decoded and kept as a temporary image under the
            // tempTopThumbnail name for this report ID. Malformed Base64 makes
            // Convert.FromBase64String throw FormatException before any database work starts.
            if (xSrcReport.Element("top").Element("thumbnail") != null && xSrcReport.Element("top").Element("thumbnail").Value.Length > 0)
            {
                AddTemporaryImageFile(Convert.FromBase64String(xSrcReport.Element("top").Element("thumbnail").Value),
                    string.Format(tempTopThumbnail, repTopId.ToString()));
            }
            else
            {
                // Without a submitted thumbnail, SaveTemporaryTopImage gets the definition ID for
                // a new report and -1 for an existing one.
                if (isNewData)
                {
                    SaveTemporaryTopImage(repTopId, int.Parse(xSrcReport.Element("top").Element("defTopId").Value));
                }
                else
                {
                    SaveTemporaryTopImage(repTopId, -1);
                }
            }

            // Name, edit status and the ten remarks are copied verbatim. Each element must exist
            // in both documents, because Element(...).Value on a missing element throws
            // NullReferenceException. The edit status copied here later selects the completion or
            // the draft branch.
            xInputReport.Element("top").Element("repTopName").Value = xSrcReport.Element("top").Element("repTopName").Value;
            xInputReport.Element("top").Element("editStatus").Value = xSrcReport.Element("top").Element("editStatus").Value;
            xInputReport.Element("top").Element("remarksValue1").Value = xSrcReport.Element("top").Element("remarksValue1").Value;
            xInputReport.Element("top").Element("remarksValue2").Value = xSrcReport.Element("top").Element("remarksValue2").Value;
            xInputReport.Element("top").Element("remarksValue3").Value = xSrcReport.Element("top").Element("remarksValue3").Value;
            xInputReport.Element("top").Element("remarksValue4").Value = xSrcReport.Element("top").Element("remarksValue4").Value;
            xInputReport.Element("top").Element("remarksValue5").Value = xSrcReport.Element("top").Element("remarksValue5").Value;
            xInputReport.Element("top").Element("remarksValue6").Value = xSrcReport.Element("top").Element("remarksValue6").Value;
            xInputReport.Element("top").Element("remarksValue7").Value = xSrcReport.Element("top").Element("remarksValue7").Value;
            xInputReport.Element("top").Element("remarksValue8").Value = xSrcReport.Element("top").Element("remarksValue8").Value;
            xInputReport.Element("top").Element("remarksValue9").Value = xSrcReport.Element("top").Element("remarksValue9").Value;
            xInputReport.Element("top").Element("remarksValue10").Value = xSrcReport.Element("top").Element("remarksValue10").Value;

            // ReportTable is built from the definition ID, the report ID and the cooperationTable
            // value, which defaults to "0" when the element is absent. The connection is opened
            // first if needed, and the using block disposes only the command.
            using (DbCommand command = Db.DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                if (!(command.Connection.State == ConnectionState.Open)) command.Connection.Open();
                reportTable = new ReportTable(xInputReport.Element("top").Element("defTopId").Value,
                        repTopId, xInputReport.Element("top").Element("cooperationTable") == null ? "0" : xInputReport.Element("top").Element("cooperationTable").Value, command);
            }

            // Captures the display sheet list stored before this save. It is compared below with
            // the list as it stands after the submitted value is applied, to find the sheets to
            // delete.
            string editDisplaySheetNumber = string.Empty; // 表示シート
            if (xInputReport.Element("top").Element("displaySheetNumber") != null)
                editDisplaySheetNumber = xInputReport.Element("top").Element("displaySheetNumber").Value;
            // A submitted list is accepted only if every comma-separated item parses as an int.
            // "1,3" replaces the stored list, while "1,x" is ignored and the stored list kept. An
            // empty submitted value removes the element; an absent element leaves the stored list
            // unchanged.
            if (xSrcReport.Element("top").Element("displaySheetNumber") != null && !string.IsNullOrEmpty(xSrcReport.Element("top").Element("displaySheetNumber").Value))
            {
                int targetNumber = -1;
                bool isErrorMode = false;
                foreach (var checkValue in xSrcReport.Element("top").Element("displaySheetNumber").Value.Split(','))
                {
                    if (!int.TryParse(checkValue, out targetNumber))
                    {
                        isErrorMode = true;
                        break;
                    }
                }
                if (!isErrorMode)
                {
                    if (xInputReport.Element("top").Element("displaySheetNumber") == null)
                        xInputReport.Element("top").Add(new XElement("displaySheetNumber"));
                    xInputReport.Element("top").Element("displaySheetNumber").Value = xSrcReport.Element("top").Element("displaySheetNumber").Value;
                }
            }
            else if(xSrcReport.Element("top").Element("displaySheetNumber") != null && string.IsNullOrEmpty(xSrcReport.Element("top").Element("displaySheetNumber").Value))
            {
                if (xInputReport.Element("top").Element("displaySheetNumber") != null)
                    xInputReport.Element("top").Elements("displaySheetNumber").Remove();
            }

            List<int> deleteSheetList = new List<int>();
            List<int> deleteSheetNoList = new List<int>();
            // Splitting an empty string yields one empty item, so a missing list on either side
            // becomes [""] rather than an empty list.
            List<string> srcSheetNo = editDisplaySheetNumber.Split(',').ToList();
            string inputDisplaySheetNumber = (xInputReport.Element("top").Element("displaySheetNumber") == null) ? string.Empty : xInputReport.Element("top").Element("displaySheetNumber").Value;
            List<string> inputSheetNo = inputDisplaySheetNumber.Split(',').ToList();

            // For an existing report, a sheet listed before but not after is removed: stored
            // "1,2,3" and submitted "1,3" remove sheet 2. An empty submitted list removes the
            // element, so every existing sheet from the stored list is taken out. New reports skip
            // this step.
            if (!isNewData)
            {
                foreach (string sheetNo in srcSheetNo)
                {
                    if (!inputSheetNo.Exists(child => child == sheetNo))
                    {
                        // Numbers without a matching sheet element are skipped, so a stale number
                        // in the stored list has no effect.
                        if (xInputReport.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == sheetNo).Count() > 0)
                        {
                            string repSheetId = xInputReport.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == sheetNo).First().Element("repSheetId").Value;
                            // When a cooperation table is in use (value present and not "0"), the
                            // first {ir_detail} cluster of the sheet supplies its row key as
                            // "remarksValue2,remarksValue4", for example "A,3". That key is queued
                            // in DeleteRowNoList for the report table.
                            if (xInputReport.Element("top").Element("cooperationTable") != null && !string.IsNullOrEmpty(xInputReport.Element("top").Element("cooperationTable").Value) && xInputReport.Element("top").Element("cooperationTable").Value != "0")
                            {
                                var x = xInputReport.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == sheetNo).First();
                                if (x.Element("clusters") != null && x.Element("clusters").Element("cluster") != null)
                                {
                                    var lp4 = x.Element("clusters").Elements("cluster").Where(cl => cl.Element("remarksValue1").Value == "{ir_detail}").FirstOrDefault();
                                    if (lp4 != null)
                                    {
                                        reportTable.DeleteRowNoList.Add(
                                            string.Format("{0},{1}", lp4.Element("remarksValue2").Value, lp4.Element("remarksValue4").Value)
                                        );
                                    }
                                    lp4 = null;
                                }
                                x = null;
                            }
                            // The sheet element is removed from the XML here. Its database rows
                            // are deleted only in the update path, through deleteSheetList, after
                            // reportTable.Update.
                            xInputReport.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == sheetNo).First().Remove();
                            if (xInputReport.Element("top").Element("networks") != null && xInputReport.Element("top").Element("networks").Element("network") != null)
                            {
                                // Networks that point at the removed sheet, as either previous or
                                // next sheet, are dropped with it.
                                xInputReport.Element("top").Element("networks").Elements("network").Where(child => child.Element("prevSheetNo").Value == sheetNo || child.Element("nextSheetNo").Value == sheetNo).Remove();
                            }
                            // repSheetId later drives DeleteSheet, and sheetNo goes to
                            // AddCopySheetCabon. int.Parse throws if either value is not numeric.
                            deleteSheetList.Add(int.Parse(repSheetId));
                            deleteSheetNoList.Add(int.Parse(sheetNo));
                        }
                    }
                }
            }
            // Layer values stored for this report are loaded once, then filtered per sheet and
            // layer inside the merge loop.
            DataTable layerInputValues = new DataTable();
            using (DbCommand command = Db.DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();

                layerInputValues = ConMasUtility.GetLeyerComment(command, repTopId);
            }

            // Merge loop. Each submitted sheet is first checked for being a copy of an existing
            // sheet, then its values are written onto the stored sheet with the same sheetNo.
            foreach (var xSrcSheet in xSrcReport.Element("top").Element("sheets").Elements("sheet"))
            {
                // A sheet counts as a copy when it names a source in sheetNoOrg, no stored sheet
                // has its sheetNo yet, and a stored sheet has the sheetNoOrg number. With stored
                // sheets 1–3, a submitted sheet 4 with sheetNoOrg 2 becomes a copy of sheet 2. On
                // a later save, sheet 4 already exists and is just updated.
                if (xSrcSheet.Element("sheetNoOrg") != null && !string.IsNullOrEmpty(xSrcSheet.Element("sheetNoOrg").Value) && xInputReport.Element("top").Element("sheets").Elements("sheet").Where(sheet => sheet.Element("sheetNo").Value == xSrcSheet.Element("sheetNo").Value).Count() == 0 && xInputReport.Element("top").Element("sheets").Elements("sheet").Where(sheet => sheet.Element("sheetNo").Value == xSrcSheet.Element("sheetNoOrg").Value).Count() > 0)
                {
                    // The XElement constructor deep-copies the source sheet, so edits below leave
                    // the source untouched. The copy gets a new repSheetId and the submitted sheet
                    // numbers.
                    XElement xAddSheet = new XElement(xInputReport.Element("top").Element("sheets").Elements("sheet").Where(sheet => sheet.Element("sheetNo").Value == xSrcSheet.Element("sheetNoOrg").Value).First());

                    if (xAddSheet.Element("repSheetId") == null) xAddSheet.Add(new XElement("repSheetId"));
                    xAddSheet.Element("repSheetId").Value = GetNextSheetId().ToString();

                    xAddSheet.Element("sheetNo").Value = xSrcSheet.Element("sheetNo").Value;
                    if (xAddSheet.Element("sheetNoOrg") == null) xAddSheet.Add(new XElement("sheetNoOrg"));
                    xAddSheet.Element("sheetNoOrg").Value = xSrcSheet.Element("sheetNoOrg").Value;

                    // Only when the source has layers are they dropped and replaced by the
                    // defaults from SetDefaultSheetLayer, so the copy keeps no layer input from
                    // the source.
                    if (xAddSheet.Element("layers") != null)
                    {
                        xAddSheet.Element("layers").Remove();
                        ConMasUtility.SetDefaultSheetLayer(xAddSheet);
                    }

                    if (xAddSheet.Element("clusters") != null && xAddSheet.Element("clusters").Element("cluster") != null)
                    {
                        // Every cluster of the copy moves to the new sheetNo and loses its value,
                        // display value and any approval or application fields, leaving the
                        // source's layout without its data.
                        foreach (var xCluster in xAddSheet.Element("clusters").Elements("cluster"))
                        {
                            xCluster.Element("sheetNo").Value = xSrcSheet.Element("sheetNo").Value;
                            xCluster.Element("value").Value = string.Empty;
                            xCluster.Element("displayValue").Value = string.Empty;
                            if (xCluster.Element("approver") != null) xCluster.Element("approver").Value = string.Empty;
                            if (xCluster.Element("approverName") != null) xCluster.Element("approverName").Value = string.Empty;
                            if (xCluster.Element("approvalDate") != null) xCluster.Element("approvalDate").Value = string.Empty;
                            if (xCluster.Element("approverComment") != null) xCluster.Element("approverComment").Value = string.Empty;
                            if (xCluster.Element("approvalSignImage") != null) xCluster.Element("approvalSignImage").Value = string.Empty;
                            if (xCluster.Element("applicant") != null) xCluster.Element("applicant").Value = string.Empty;
                            if (xCluster.Element("applicantName") != null) xCluster.Element("applicantName").Value = string.Empty;
                            if (xCluster.Element("applicationDate") != null) xCluster.Element("applicationDate").Value = string.Empty;
                            if (xCluster.Element("applicantComment") != null) xCluster.Element("applicantComment").Value = string.Empty;
                            // DrawingImage pins are taken from the submitted cluster with the same
                            // clusterId instead of the source sheet. First throws if the
                            // submission lacks that cluster.
                            if (xCluster.Element("type").Value == "DrawingImage")
                            {
                                var srcSheetCluster = xSrcSheet.Element("clusters").Elements("cluster")
                                    .Where(cluster => cluster.Element("clusterId").Value == xCluster.Element("clusterId").Value).First();
                                xCluster.Element("pin").ReplaceAll(srcSheetCluster.Element("pin").Elements("pinDetail"));
                            }

                            // A non-empty pin number is likewise taken from the submitted cluster
                            // with the same clusterId.
                            if (xCluster.Element("pinNo") != null && !string.IsNullOrEmpty(xCluster.Element("pinNo").Value))
                            {
                                var srcSheetCluster = xSrcSheet.Element("clusters").Elements("cluster")
                                    .Where(cluster => cluster.Element("clusterId").Value == xCluster.Element("clusterId").Value).First();
                                xCluster.Element("pinNo").Value = srcSheetCluster.Element("pinNo").Value;
                            }

                            // When the report table is a target, a copied {ir_header} cluster has
                            // remarks 1–3 cleared, so the copy no longer carries the header
                            // marker.
                            if (reportTable.Target && xCluster.Element("remarksValue1").Value == "{ir_header}")
                            {
                                xCluster.Element("remarksValue1").Value = string.Empty;
                                xCluster.Element("remarksValue2").Value = string.Empty;
                                xCluster.Element("remarksValue3").Value = string.Empty;
                            }
                            // A copied {ir_detail} cluster gets the next row number in its group:
                            // the highest remarksValue4 among {ir_detail} clusters in xInputReport
                            // with the same remarksValue2, plus one. Rows 1, 2 and 3 in group "A"
                            // give the copy 4, and "A,4" is queued for insertion. Copies appended
                            // earlier in this loop are already in xInputReport and are counted.
                            if (reportTable.Target && xCluster.Element("remarksValue1").Value == "{ir_detail}")
                            {
                                var lp2 = xInputReport.Element("top").Element("sheets").Elements("sheet").Elements("clusters").Elements("cluster")
                                    .Where(cl => cl.Element("remarksValue1").Value == "{ir_detail}" && cl.Element("remarksValue2").Value == xCluster.Element("remarksValue2").Value)
                                    .Max(cl => decimal.Parse(cl.Element("remarksValue4").Value));

                                decimal newNumber = lp2 + 1;

                                xCluster.Element("remarksValue4").Value = newNumber.ToString();

                                reportTable.InsertRowNoList.Add(
                                    string.Format("{0},{1}", xCluster.Element("remarksValue2").Value, newNumber)
                                );
                            }

                        }
                    }
                    // Each network touching the source sheet is duplicated, with the source number
                    // replaced by the copy's number on whichever end matched. The copy therefore
                    // joins the same connections as its source.
                    if (xInputReport.Element("top").Element("networks") != null && xInputReport.Element("top").Element("networks").Element("network") != null)
                    {

                        foreach (var xNetWork in xInputReport.Element("top").Element("networks").Elements("network").Where(child => child.Element("prevSheetNo").Value == xAddSheet.Element("sheetNoOrg").Value || child.Element("nextSheetNo").Value == xAddSheet.Element("sheetNoOrg").Value))
                        {
                            var addNetwork = new System.Xml.Linq.XElement(xNetWork);
                            if (addNetwork.Element("prevSheetNo").Value == xAddSheet.Element("sheetNoOrg").Value) addNetwork.Element("prevSheetNo").Value = xAddSheet.Element("sheetNo").Value;
                            if (addNetwork.Element("nextSheetNo").Value == xAddSheet.Element("sheetNoOrg").Value) addNetwork.Element("nextSheetNo").Value = xAddSheet.Element("sheetNo").Value;
                            xInputReport.Element("top").Element("networks").Add(addNetwork);
                        }
                    }
                    // Table rows whose first cluster lies on the source sheet are duplicated for
                    // the copy. They are numbered after the current highest row number, or 0 for
                    // an empty table: with rows 1–5, two of them from the source, the new rows are
                    // 6 and 7. rowData is materialized before any row is added, so new rows are
                    // not matched again.
                    if (xInputReport.Element("top").Element("tables") != null)
                    {
                        // 内部共通報告テーブルに行データを追加する

                        xInputReport.Element("top").Element("tables").Elements("table").ToList().ForEach(xTable => {

                            var rowData = xTable.Element("rows").Elements("row")
                                .Where(x => x.Elements("clusters").Elements("cluster").First().Element("sheetNo").Value == xAddSheet.Element("sheetNoOrg").Value)
                                .OrderBy(x => int.Parse(x.Element("no").Value)).ToList();

                            // 最後の行番号を取得する
                            int lastRowNo = xTable.Element("rows").Elements("row").OrderByDescending(x => int.Parse(x.Element("no").Value)).Select(x => int.Parse(x.Element("no").Value)).FirstOrDefault();
                            // Each new row keeps the source row's name and its clusterId and
                            // columnKey pairs, but points at the copy's sheetNo and carries no
                            // values. lastRowNo rises by one per added row.
                            rowData.ForEach(xRow => {
                                XElement addRow = new XElement("row");

                                // 行番号
                                addRow.Add(new XElement("no", lastRowNo + 1));

                                // 行抬頭
                                addRow.Add(new XElement("name", xRow.Element("name").Value));

                                // クラスター情報
                                XElement addClusters = new XElement("clusters");
                                foreach (XElement clusters in xRow.Elements("clusters").Elements("cluster"))
                                {
                                    XElement addCluster = new XElement("cluster");
                                    addCluster.Add(new XElement("sheetNo", xAddSheet.Element("sheetNo").Value));
                                    addCluster.Add(new XElement("clusterId", clusters.Element("clusterId").Value));
                                    addCluster.Add(new XElement("columnKey", clusters.Element("columnKey").Value));
                                    addClusters.Add(addCluster);
                                }
                                addRow.Add(addClusters);
                                xTable.Element("rows").Add(addRow);
                                lastRowNo++;
                            });
                        });
                    }
                    // The copy is recorded and appended at the end of sheets, so the stored-sheet
                    // lookup that follows finds it.
                    insertSheetList.Add(int.Parse(xAddSheet.Element("sheetNo").Value));
                    xInputReport.Element("top").Element("sheets").Add(xAddSheet);
                }

                // シート情報更新
                XElement xSheet = xInputReport.Element("top").Element("sheets").Elements("sheet").Where(sheet => sheet.Element("sheetNo").Value == xSrcSheet.Element("sheetNo").Value).First();
                // Sheet remarks 1–10 are copied onto the stored sheet. The lookup with First
                // throws when no stored sheet has the submitted sheetNo and the sheet did not
                // qualify as a copy.
                xSheet.Element("remarksValue1").Value = xSrcSheet.Element("remarksValue1").Value;
                xSheet.Element("remarksValue2").Value = xSrcSheet.Element("remarksValue2").Value;
                xSheet.Element("remarksValue3").Value = xSrcSheet.Element("remarksValue3").Value;
                xSheet.Element("remarksValue4").Value = xSrcSheet.Element("remarksValue4").Value;
                xSheet.Element("remarksValue5").Value = xSrcSheet.Element("remarksValue5").Value;
                xSheet.Element("remarksValue6").Value = xSrcSheet.Element("remarksValue6").Value;
                xSheet.Element("remarksValue7").Value = xSrcSheet.Element("remarksValue7").Value;
                xSheet.Element("remarksValue8").Value = xSrcSheet.Element("remarksValue8").Value;
                xSheet.Element("remarksValue9").Value = xSrcSheet.Element("remarksValue9").Value;
                xSheet.Element("remarksValue10").Value = xSrcSheet.Element("remarksValue10").Value;
                // sheetNoOrg is copied whenever the submission names one, including on later saves
                // of a sheet that was copied before.
                if (xSrcSheet.Element("sheetNoOrg") != null && !string.IsNullOrEmpty(xSrcSheet.Element("sheetNoOrg").Value))
                {
                    if (xSheet.Element("sheetNoOrg") == null) xSheet.Add(new XElement("sheetNoOrg"));
                    xSheet.Element("sheetNoOrg").Value = xSrcSheet.Element("sheetNoOrg").Value;
                }

                // A non-empty input image is kept as a temporary image keyed by sheetNo. Its
                // thumbnail is read from the same submitted sheet, which must then carry a
                // thumbnail element.
                if (xSrcSheet.Element("inputImage") != null && xSrcSheet.Element("inputImage").Value.Length > 0)
                {
                    AddTemporaryImageFile(Convert.FromBase64String(xSrcSheet.Element("inputImage").Value),
                        string.Format(tempSheetInputImage, xSrcSheet.Element("sheetNo").Value));
                    AddTemporaryImageFile(Convert.FromBase64String(xSrcSheet.Element("thumbnail").Value),
                        string.Format(tempSheetThumbnail, xSrcSheet.Element("sheetNo").Value));
                }

                // Layer values come first from the database for this sheetNo and layer, using a
                // filter such as "rep_sheet_no = 2 AND layer_id = 1". A submitted layer with the
                // same layerNo then overrides them. Stored input parameters are applied only when
                // non-empty.
                if (xSheet.Element("layers") != null && xSheet.Element("layers").Element("layer") != null)
                {
                    foreach (var xLayer in xSheet.Element("layers").Elements("layer"))
                    {
                        if (xLayer.Element("layerNo") != null)
                        {
                            if (layerInputValues.Select($" rep_sheet_no = {xSrcSheet.Element("sheetNo").Value} AND layer_id = {xLayer.Element("layerNo").Value}").Count() > 0)
                            {
                                if (xLayer.Element("value") == null) xLayer.Add(new XElement("value"));
                                xLayer.Element("value").Value = layerInputValues.Select($" rep_sheet_no = {xSrcSheet.Element("sheetNo").Value} AND layer_id = {xLayer.Element("layerNo").Value}")[0]["input_value"].ToString();
                                if (!string.IsNullOrEmpty(layerInputValues.Select($" rep_sheet_no = {xSrcSheet.Element("sheetNo").Value} AND layer_id = {xLayer.Element("layerNo").Value}")[0]["input_parameters"].ToString()))
                                {
                                    if (xLayer.Element("inputParameters") == null) xLayer.Add(new XElement("inputParameters"));
                                    xLayer.Element("inputParameters").Value = layerInputValues.Select($" rep_sheet_no = {xSrcSheet.Element("sheetNo").Value} AND layer_id = {xLayer.Element("layerNo").Value}")[0]["input_parameters"].ToString();
                                }
                            }

                            // Only the first submitted layer is checked for a layerNo. When it has
                            // one, every stored layer gets a value element, even if no submitted
                            // layer matches it.
                            if (xSrcSheet.Element("layers") != null && xSrcSheet.Element("layers").Element("layer") != null && xSrcSheet.Element("layers").Element("layer").Element("layerNo") != null)
                            {
                                if (xLayer.Element("value") == null) xLayer.Add(new XElement("value"));
                                if (xSrcSheet.Element("layers").Elements("layer").Where(child => child.Element("layerNo").Value == xLayer.Element("layerNo").Value).Count() > 0)
                                {
                                    var xSrcLayer = xSrcSheet.Element("layers").Elements("layer").Where(child => child.Element("layerNo").Value == xLayer.Element("layerNo").Value).First();
                                    xLayer.Element("value").Value = xSrcLayer.Element("value").Value;
                                    if (xSrcLayer.Element("inputParameters") != null)
                                    {
                                        if (xLayer.Element("inputParameters") == null) xLayer.Add(new XElement("inputParameters"));
                                        xLayer.Element("inputParameters").Value = xSrcLayer.Element("inputParameters").Value;
                                    }
                                }
                            }
                        }
                    }
                }
                // Each submitted cluster is matched by clusterId to the stored cluster on the same
                // sheet; First throws when the stored sheet lacks it. Auto-numbering clusters are
                // skipped entirely, so their value is left to the auto-numbering step and they
                // queue no notifications.
                foreach (var xSrcCluster in xSrcSheet.Element("clusters").Elements("cluster"))
                {
                    var xCluster = xSheet.Element("clusters").Elements("cluster").Where(cluster => cluster.Element("clusterId").Value == xSrcCluster.Element("clusterId").Value).First();
                    if (AutoNumbering.ClusterIs(new ClusterXmlData(xCluster)))
                    {
                        continue;
                    }
                    // 差戻し理由を追加
                    if (!isNewData)
                    {
                        // Runs before the stored value is overwritten, so it sees the stored and
                        // the submitted cluster side by side. New reports skip it.
                        CheckedChangeReson(xCluster, xSrcCluster);
                    }
                    /// <summary>クラスターフィルター </summary>
                    cmailFilter.AppendMailSendData(xSrcCluster.Element("value").Value, xCluster.Element("value").Value, repTopId, int.Parse(xSheet.Element("repSheetId").Value), xCluster, ref mailSendDataList);
                    // Like the mail filter call above, the direct-link and webhook calls get the
                    // submitted value and the still-unchanged stored value, plus the report,
                    // repSheetId and cluster. Their lists are null when the link was not
                    // configured at the start, and the null checks then skip them.
                    if (directSendDataList != null)
                    {
                        direct.AppendSendData(xSrcCluster.Element("value").Value, xCluster.Element("value").Value, repTopId, int.Parse(xSheet.Element("repSheetId").Value), xCluster, ref directSendDataList);
                    }
                    if (webhookSendDataList != null)
                    {
                        webhook.AppendSendData(xSrcCluster.Element("value").Value, xCluster.Element("value").Value, repTopId, int.Parse(xSheet.Element("repSheetId").Value), xCluster, ref webhookSendDataList);
                    }
                    // For these four types, the value and displayValue of both the submitted and
                    // the stored cluster are emptied, so the XML carries no content for them. The
                    // re-edit lock check below looks at the temporary image file for these types
                    // instead. All other types take the submitted value and displayValue.
                    if (xCluster.Element("type").Value == "Image" || xCluster.Element("type").Value == "DrawingImage"
                        || xCluster.Element("type").Value == "FreeText"
                        || xCluster.Element("type").Value == "FixedText")
                    {
                        xSrcCluster.Element("value").Value = string.Empty;
                        xSrcCluster.Element("displayValue").Value = string.Empty;
                        xCluster.Element("value").Value = string.Empty;
                        xCluster.Element("displayValue").Value = string.Empty;
                    }
                    else
                    {
                        xCluster.Element("value").Value = xSrcCluster.Element("value").Value;
                        xCluster.Element("displayValue").Value = xSrcCluster.Element("displayValue").Value;
                    }
                    // The file extension of an audio recording is copied only when submitted;
                    // otherwise the stored extension stays.
                    if (xCluster.Element("type").Value == "AudioRecording")
                    {
                        if (xSrcCluster.Element("fileExtension") != null)
                        {
                            if (xCluster.Element("fileExtension") == null) xCluster.Add(new XElement("fileExtension"));
                            xCluster.Element("fileExtension").Value = xSrcCluster.Element("fileExtension").Value;
                        }
                    }

                    // editUser and editUserName elements are ensured on the stored cluster and
                    // overwritten only when the submission has them.
                    if (xCluster.Element("editUser") == null) xCluster.Add(new XElement("editUser"));
                    if (xSrcCluster.Element("editUser") != null) xCluster.Element("editUser").Value = xSrcCluster.Element("editUser").Value;

                    if (xCluster.Element("editUserName") == null) xCluster.Add(new XElement("editUserName"));
                    if (xSrcCluster.Element("editUserName") != null) xCluster.Element("editUserName").Value = xSrcCluster.Element("editUserName").Value;

                    // The previous editTime is recorded on the submitted cluster as
                    // editTimeBefore, empty when there was none, before the new time is applied.
                    // The submitted sheet is later handed to InsertSheet and UpdateSheet, so this
                    // added element travels with it.
                    if (xCluster.Element("editTime") == null)
                    {
                        xCluster.Add(new XElement("editTime"));
                        xSrcCluster.Add(new XElement("editTimeBefore", string.Empty));
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(xCluster.Element("editTime").Value)) xSrcCluster.Add(new XElement("editTimeBefore", xCluster.Element("editTime").Value));
                        else xSrcCluster.Add(new XElement("editTimeBefore", string.Empty));
                    }

                    // editTime is replaced only when the submission carries one; otherwise the
                    // stored time stays.
                    if (xSrcCluster.Element("editTime") != null)
                        xCluster.Element("editTime").Value = xSrcCluster.Element("editTime").Value;

                    /// <summary>
                    /// クラスター選択肢説明文テキストの仕様を変更したための処理
                    /// 選択肢説明文テキストの区切り文字"||"にエスケープし"|"を追加
                    /// </summary>
                    if (xCluster.Element("type").Value == "Select" || xCluster.Element("type").Value == "MultiSelect" || xCluster.Element("type").Value == "MultipleChoiceNumber" || xCluster.Element("type").Value == "MCNCalculate")
                        if (xSrcCluster.Element("inputParameters").Value.IndexOf(",,") < 0 && xSrcCluster.Element("inputParameters").Value.IndexOf(";;") < 0
                        && (xCluster.Element("inputParameters").Value.IndexOf(",,") > -1 || xCluster.Element("inputParameters").Value.IndexOf(";;") > -1)
                        )
                        {
                            // For the selection types, if the submitted parameters contain neither
                            // ",," nor ";;" but the stored ones contain either, the stored
                            // parameters win. Stored "a,,b" with submitted "a,b" keeps "a,,b".
                            xSrcCluster.Element("inputParameters").Value = xCluster.Element("inputParameters").Value;
                        }

                    // Runs on both clusters before the next step copies the submitted
                    // inputParameters onto the stored cluster. Whatever it leaves in the submitted
                    // parameters is therefore what gets stored.
                    PatchAcrossDayMode(xSrcCluster, xCluster);

                    // From here on, the stored cluster's parameters equal the submitted ones, and
                    // the approval checks below read them.
                    xCluster.Element("inputParameters").Value = xSrcCluster.Element("inputParameters").Value;

                    if (xCluster.Element("type").Value == "FreeText"
                        && xSrcCluster.Element("value").Value.Length > 0
                        && !(xCluster.Element("displayValue").Value.Length > 0))
                        xCluster.Element("displayValue").Value = xSrcCluster.Element("value").Value;

                    // Create, Inspect and Approve clusters take the approver fields. If the stored
                    // cluster lacks one, the submitted element itself is added, and LINQ to XML
                    // clones it because it already has a parent. Approve clusters also take the
                    // four applicant fields.
                    if (xCluster.Element("type").Value == "Create"
                        || xCluster.Element("type").Value == "Inspect"
                        || xCluster.Element("type").Value == "Approve")
                    {
                        if (xCluster.Element("approver") == null)
                        {
                            xCluster.Add(xSrcCluster.Element("approver"));
                        }
                        else
                        {
                            xCluster.Element("approver").Value = xSrcCluster.Element("approver").Value;
                        }

                        if (xCluster.Element("approverName") == null)
                        {
                            xCluster.Add(xSrcCluster.Element("approverName"));
                        }
                        else
                        {
                            xCluster.Element("approverName").Value = xSrcCluster.Element("approverName").Value;
                        }

                        if (xCluster.Element("approvalDate") == null)
                        {
                            xCluster.Add(xSrcCluster.Element("approvalDate"));
                        }
                        else
                        {
                            xCluster.Element("approvalDate").Value = xSrcCluster.Element("approvalDate").Value;
                        }

                        if (xCluster.Element("approverComment") == null)
                        {
                            xCluster.Add(xSrcCluster.Element("approverComment"));
                        }
                        else
                        {
                            xCluster.Element("approverComment").Value = xSrcCluster.Element("approverComment").Value;
                        }

                        if (xCluster.Element("approvalSignImage") == null)
                        {
                            xCluster.Add(xSrcCluster.Element("approvalSignImage"));
                        }
                        else
                        {
                            xCluster.Element("approvalSignImage").Value = xSrcCluster.Element("approvalSignImage").Value;
                        }

                        if (xCluster.Element("type").Value == "Approve")
                        {
                            if (xCluster.Element("applicant") == null)
                            {
                                xCluster.Add(xSrcCluster.Element("applicant"));
                            }
                            else
                            {
                                xCluster.Element("applicant").Value = xSrcCluster.Element("applicant").Value;
                            }

                            if (xCluster.Element("applicantName") == null)
                            {
                                xCluster.Add(xSrcCluster.Element("applicantName"));
                            }
                            else
                            {
                                xCluster.Element("applicantName").Value = xSrcCluster.Element("applicantName").Value;
                            }

                            if (xCluster.Element("applicationDate") == null)
                            {
                                xCluster.Add(xSrcCluster.Element("applicationDate"));
                            }
                            else
                            {
                                xCluster.Element("applicationDate").Value = xSrcCluster.Element("applicationDate").Value;
                            }

                            if (xCluster.Element("applicantComment") == null)
                            {
                                xCluster.Add(xSrcCluster.Element("applicantComment"));
                            }
                            else
                            {
                                xCluster.Element("applicantComment").Value = xSrcCluster.Element("applicantComment").Value;
                            }
                        }

                        // An Approve cluster with value "2", "3" or "4" but no applicant is
                        // credited to the current user.
                        if (xCluster.Element("type").Value == "Approve")
                        {
                            if ((xCluster.Element("value").Value == "2" || xCluster.Element("value").Value == "3" || xCluster.Element("value").Value == "4")
                                && string.IsNullOrEmpty(xCluster.Element("applicant").Value))
                            {
                                xCluster.Element("applicant").Value = page.AuthManager.UserInfo.UserId;
                                xCluster.Element("applicantName").Value = page.AuthManager.UserInfo.UserName;
                            }
                        }

                        // For any of the three types, an empty approver on value "3" or "4" is
                        // filled with the current user's ID and name.
                        if ((xCluster.Element("value").Value == "3" || xCluster.Element("value").Value == "4") && string.IsNullOrEmpty(xCluster.Element("approver").Value))
                        {

                            xCluster.Element("approver").Value = page.AuthManager.UserInfo.UserId;
                            xCluster.Element("approverName").Value = page.AuthManager.UserInfo.UserName;
                        }

                        // 承認クラスターの値が承認・検収済み、かつ印影で設定された場合に印鑑画像が空の場合
                        if (xCluster.Element("type").Value == "Approve"
                            && xCluster.Element("inputParameters").Value.IndexOf("SignType=0") > -1
                            && xCluster.Element("value").Value == "4" && string.IsNullOrWhiteSpace(xCluster.Element("approvalSignImage").Value))
                        {
                            // Logged at Info level, with the full submitted cluster XML, when an
                            // Approve cluster has SignType=0 in its parameters, value "4" and a
                            // blank sign image.
                            string hasToWrite = "★印影なしのためパッチ" +
                                " 詳細:" + xSrcCluster.ToString();
                            Global.logger.Info(hasToWrite);

                            // With the investigation setting on, the log text, the merged report
                            // and the submission are written to the investigation folder under the
                            // report ID, for example "15.log", "15.xml" and "15_SRC.xml".
                            if (hasToDelete)
                            {
                                ConMasUtility.WriteOtherFolder("investigation", xInputReport.Element("top").Element("repTopId").Value + ".log", hasToWrite);
                                ConMasUtility.WriteOtherFolder("investigation", xInputReport.Element("top").Element("repTopId").Value + ".xml", xInputReport.ToString());
                                ConMasUtility.WriteOtherFolder("investigation", xInputReport.Element("top").Element("repTopId").Value + "_SRC.xml", xSrcReport.ToString());
                            }
                            // 印影の値をユーザーIDから印影を取得する
                            using (DataTable userSign = util.GetUser(page.AuthManager.UserInfo.UserId, true))
                            {
                                // The blank sign image is filled from the current user's
                                // approval_sign column. When no user row is found, it stays blank.
                                if (userSign.Rows.Count > 0)
                                    xCluster.Element("approvalSignImage").Value = userSign.Rows[0]["approval_sign"].ToString();
                            }
                        }
                    }
                    // A Calculate cluster takes a submitted function only when it is non-empty; an
                    // empty or missing function keeps the stored one.
                    if (xCluster.Element("type").Value == "Calculate")
                    {
                        if (xSrcCluster.Element("function") != null && !string.IsNullOrEmpty(xSrcCluster.Element("function").Value))
                        {
                            if (xCluster.Element("function") == null) xCluster.Add(new XElement("function"));
                            xCluster.Element("function").Value = xSrcCluster.Element("function").Value;
                        }
                    }

                    // pinNo is replaced only with a non-empty submitted value, while pinValue is
                    // replaced even with an empty one. Both need the element on both sides.
                    if (xCluster.Element("pinNo") != null && xSrcCluster.Element("pinNo") != null)
                    {
                        if (!string.IsNullOrEmpty(xSrcCluster.Element("pinNo").Value))
                        {
                            xCluster.Element("pinNo").Value = xSrcCluster.Element("pinNo").Value;
                        }
                    }

                    if (xCluster.Element("pinValue") != null && xSrcCluster.Element("pinValue") != null)
                    {
                        if (!string.IsNullOrEmpty(xSrcCluster.Element("pinValue").Value))
                        {
                            xCluster.Element("pinValue").Value = xSrcCluster.Element("pinValue").Value;
                        }
                        else
                        {
                            xCluster.Element("pinValue").Value = "";
                        }
                    }

                    if (xCluster.Element("type").Value == "DrawingImage")
                    {
                        // Each submitted pin is matched to the stored pin with the same pinNo;
                        // First throws if it is absent. For all seven pin properties below, a
                        // submitted element, even an empty one, replaces the stored value and
                        // creates the element if needed. A missing submitted element leaves the
                        // stored property untouched.
                        foreach (var xSrcPinDetail in xSrcCluster.Element("pin").Elements("pinDetail"))
                        {
                            var xPin = xCluster.Element("pin").Elements("pinDetail").Where(pin => pin.Element("pinNo").Value == xSrcPinDetail.Element("pinNo").Value).First();
                            if (xSrcPinDetail.Element("pinValue") != null)
                            {
                                if (!string.IsNullOrEmpty(xSrcPinDetail.Element("pinValue").Value))
                                {
                                    if (xPin.Element("pinValue") == null) xPin.Add(new XElement("pinValue"));
                                    xPin.Element("pinValue").Value = xSrcPinDetail.Element("pinValue").Value;
                                }
                                else
                                {
                                    if (xPin.Element("pinValue") == null) xPin.Add(new XElement("pinValue"));
                                    xPin.Element("pinValue").Value = "";
                                }
                            }

                            if (xSrcPinDetail.Element("pinColor") != null)
                            {
                                if (!string.IsNullOrEmpty(xSrcPinDetail.Element("pinColor").Value))
                                {
                                    if (xPin.Element("pinColor") == null) xPin.Add(new XElement("pinColor"));
                                    xPin.Element("pinColor").Value = xSrcPinDetail.Element("pinColor").Value;
                                }
                                else
                                {
                                    if (xPin.Element("pinColor") == null) xPin.Add(new XElement("pinColor"));
                                    xPin.Element("pinColor").Value = "";
                                }
                            }

                            // Pin and connection points, and their background variants below,
                            // follow the same replace-or-create rule as pinValue and pinColor.
                            if (xSrcPinDetail.Element("pinPoint") != null)
                            {
                                if (!string.IsNullOrEmpty(xSrcPinDetail.Element("pinPoint").Value))
                                {
                                    if (xPin.Element("pinPoint") == null) xPin.Add(new XElement("pinPoint"));
                                    xPin.Element("pinPoint").Value = xSrcPinDetail.Element("pinPoint").Value;
                                }
                                else
                                {
                                    if (xPin.Element("pinPoint") == null) xPin.Add(new XElement("pinPoint"));
                                    xPin.Element("pinPoint").Value = "";
                                }
                            }

                            if (xSrcPinDetail.Element("connectPoint") != null)
                            {
                                if (!string.IsNullOrEmpty(xSrcPinDetail.Element("connectPoint").Value))
                                {
                                    if (xPin.Element("connectPoint") == null) xPin.Add(new XElement("connectPoint"));
                                    xPin.Element("connectPoint").Value = xSrcPinDetail.Element("connectPoint").Value;
                                }
                                else
                                {
                                    if (xPin.Element("connectPoint") == null) xPin.Add(new XElement("connectPoint"));
                                    xPin.Element("connectPoint").Value = "";
                                }
                            }

                            if (xSrcPinDetail.Element("pinPointForBackground") != null)
                            {
                                if (!string.IsNullOrEmpty(xSrcPinDetail.Element("pinPointForBackground").Value))
                                {
                                    if (xPin.Element("pinPointForBackground") == null) xPin.Add(new XElement("pinPointForBackground"));
                                    xPin.Element("pinPointForBackground").Value = xSrcPinDetail.Element("pinPointForBackground").Value;
                                }
                                else
                                {
                                    if (xPin.Element("pinPointForBackground") == null) xPin.Add(new XElement("pinPointForBackground"));
                                    xPin.Element("pinPointForBackground").Value = "";
                                }
                            }

                            if (xSrcPinDetail.Element("connectPointForBackground") != null)
                            {
                                if (!string.IsNullOrEmpty(xSrcPinDetail.Element("connectPointForBackground").Value))
                                {
                                    if (xPin.Element("connectPointForBackground") == null) xPin.Add(new XElement("connectPointForBackground"));
                                    xPin.Element("connectPointForBackground").Value = xSrcPinDetail.Element("connectPointForBackground").Value;
                                }
                                else
                                {
                                    if (xPin.Element("connectPointForBackground") == null) xPin.Add(new XElement("connectPointForBackground"));
                                    xPin.Element("connectPointForBackground").Value = "";
                                }
                            }

                            if (xSrcPinDetail.Element("pinDirection") != null)
                            {
                                if (!string.IsNullOrEmpty(xSrcPinDetail.Element("pinDirection").Value))
                                {
                                    if (xPin.Element("pinDirection") == null) xPin.Add(new XElement("pinDirection"));
                                    xPin.Element("pinDirection").Value = xSrcPinDetail.Element("pinDirection").Value;
                                }
                                else
                                {
                                    if (xPin.Element("pinDirection") == null) xPin.Add(new XElement("pinDirection"));
                                    xPin.Element("pinDirection").Value = "";
                                }
                            }

                            if (xSrcPinDetail.Element("pinShape") != null)
                            {
                                if (!string.IsNullOrEmpty(xSrcPinDetail.Element("pinShape").Value))
                                {
                                    if (xPin.Element("pinShape") == null) xPin.Add(new XElement("pinShape"));
                                    xPin.Element("pinShape").Value = xSrcPinDetail.Element("pinShape").Value;
                                }
                                else
                                {
                                    if (xPin.Element("pinShape") == null) xPin.Add(new XElement("pinShape"));
                                    xPin.Element("pinShape").Value = "";
                                }
                            }
                        }
                    }
                }
            }

            // Carbon copy, report copy, divided copy and user custom master settings are adjusted
            // once the sheet set is final. They receive the numbers of the copied and deleted
            // sheets.
            AddCopySheetCabon(xInputReport, insertSheetList, deleteSheetNoList, "carbonCopy");
            AddCopySheetCabon(xInputReport, insertSheetList, deleteSheetNoList, "reportCopy");
            AddCopySheetCabon(xInputReport, insertSheetList, deleteSheetNoList, "dividedCopy");
            AddCopySheetCabon(xInputReport, insertSheetList, deleteSheetNoList, "userCustomMaster");

            // 通番自動採番
            this.autoNumberingOperator = new AutoNumberingOperator(this.ConnectionManager, xInputReport, isNewData);
            // Auto-numbering steps run in a fixed order when enabled. An existing report loads its
            // stored state first, a number is issued only when required and none exists yet, the
            // save count is incremented, and finally the value is written to its cluster.
            if (this.autoNumberingOperator.IsEnabled)
            {
                {
                    if (!isNewData)
                    {
                        this.autoNumberingOperator.Load();
                    }
                }
                {
                    if (this.autoNumberingOperator.HasToIssue)
                    {
                        if (string.IsNullOrEmpty(this.autoNumberingOperator.GetAutoNumberingValue()))
                        {
                            // A report that already has a number keeps it. Issuing uses the same
                            // now and current user as the rest of the save.
                            this.autoNumberingOperator.Issue(now, page.AuthManager.UserInfo.UserId);
                        }
                    }
                }
                {
                    if (this.autoNumberingOperator.UseSaveCount)
                    {
                        this.autoNumberingOperator.IncrementSaveCount();
                    }
                }
                {
                    if (this.autoNumberingOperator.HasToSetClusterValue)
                    {
                        this.autoNumberingOperator.SetAutoNumberingClusterXml();
                    }
                }
            }

            // データ登録
            xInputReport = util.ClusterValueToRemarks(xInputReport);

            //自動登録クラスターの値設定（登録日,登録者,最終更新日,最終更新者）
            foreach (var xCluster in xInputReport.Element("top")
                .Element("sheets").Elements("sheet")
                .Elements("clusters").Elements("cluster")
                .Where(child =>
                    child.Element("type").Value == "Registration"
                    || child.Element("type").Value == "LatestUpdate"
                    || child.Element("type").Value == "RegistrationDate"
                    || child.Element("type").Value == "LatestUpdateDate"))
            {
                // User clusters get the registering or updating user, formatted per their
                // inputParameters, with displayValue equal to value. Date clusters store the raw
                // time string formatted without parameters in value, and a parameter-formatted
                // version in displayValue.
                switch (xCluster.Element("type").Value.ToString())
                {
                    case "Registration":
                        xCluster.Element("value").Value = util.GetReportRegistUpdateUserInfo(xCluster.Element("inputParameters").Value, xInputReport.Element("top").Element("registUser").Value, xInputReport.Element("top").Element("registUserName").Value);
                        xCluster.Element("displayValue").Value = xCluster.Element("value").Value;
                        break;
                    case "LatestUpdate":
                        xCluster.Element("value").Value = util.GetReportRegistUpdateUserInfo(xCluster.Element("inputParameters").Value, xInputReport.Element("top").Element("updateUser").Value, xInputReport.Element("top").Element("updateUserName").Value);
                        xCluster.Element("displayValue").Value = xCluster.Element("value").Value;
                        break;
                    case "RegistrationDate":  //縦長、半角
                        xCluster.Element("value").Value = util.GetReportRegistUpdateTimeInfo(xInputReport.Element("top").Element("registTime").Value);
                        xCluster.Element("displayValue").Value = util.GetReportRegistUpdateTimeInfo(xCluster.Element("inputParameters").Value, xInputReport.Element("top").Element("registTime").Value);
                        break;
                    case "LatestUpdateDate":
                        xCluster.Element("value").Value = util.GetReportRegistUpdateTimeInfo(xInputReport.Element("top").Element("updateTime").Value);
                        xCluster.Element("displayValue").Value = util.GetReportRegistUpdateTimeInfo(xCluster.Element("inputParameters").Value, xInputReport.Element("top").Element("updateTime").Value);
                        break;
                    default:
                        break;
                }
            }

            // 報告書名設定
            if (xInputReport.Element("top").Element("nameParts") != null
                && xInputReport.Element("top").Element("nameParts").Elements("part").Count() > 0
                && ((isNewData || (!isNewData && xInputReport.Element("top").Element("nameRegenerate") != null && xInputReport.Element("top").Element("nameRegenerate").Value == "1"))
                    || this.autoNumberingOperator.NeedsToNameRegenerate))
            {
                // The name is rebuilt when nameParts exist and the report is new, asks for
                // regeneration with nameRegenerate "1", or auto-numbering requires it. Parts are
                // joined in numeric partId order.
                StringBuilder sb = new StringBuilder();
                foreach (var xParts in xInputReport.Element("top").Element("nameParts").Elements("part").OrderBy(pt => int.Parse(pt.Element("partId").Value)).ToList())
                {
                    // date, dateTime and time format now with the part value as a .NET format
                    // string. user appends the registering user's ID for "id" and the name
                    // otherwise. report reads the top element named by the value, and inputValue
                    // and displayValue read "sheetNo,clusterId". Parts report "remarksValue1" =
                    // "A", value "-" and inputValue "1,5" with value "X" give "A-X". Unknown types
                    // append nothing.
                    switch (xParts.Element("type").Value)
                    {
                        case "date":
                        case "dateTime":
                        case "time":
                            sb.Append(now.ToString(xParts.Element("value").Value));
                            break;
                        case "user":
                            if (xParts.Element("value").Value == "id")
                            {
                                sb.Append(xInputReport.Element("top").Element("registUser").Value);
                            }
                            else
                            {
                                sb.Append(xInputReport.Element("top").Element("registUserName").Value);
                            }
                            break;
                        case "report":
                            sb.Append(xInputReport.Element("top").Element(xParts.Element("value").Value).Value);
                            break;
                        case "inputValue":
                            List<string> inputValueId = xParts.Element("value").Value.Split(',').ToList();
                            sb.Append(xInputReport.Element("top").Element("sheets").Elements("sheet")
                                .Where(sht => sht.Element("sheetNo").Value == inputValueId[0])
                                .First().Element("clusters").Elements("cluster")
                                .Where(clst => clst.Element("clusterId").Value == inputValueId[1])
                                .First().Element("value").Value);
                            break;
                        case "displayValue":
                            List<string> displayValueId = xParts.Element("value").Value.Split(',').ToList();
                            sb.Append(xInputReport.Element("top").Element("sheets").Elements("sheet")
                                .Where(sht => sht.Element("sheetNo").Value == displayValueId[0])
                                .First().Element("clusters").Elements("cluster")
                                .Where(clst => clst.Element("clusterId").Value == displayValueId[1])
                                .First().Element("displayValue").Value);
                            break;
                        case "value":
                            sb.Append(xParts.Element("value").Value);
                            break;
                    }
                }
                // The rebuilt name replaces the submitted name copied earlier.
                xInputReport.Element("top").Element("repTopName").Value = sb.ToString();
            }

            // 帳票上層登録処理

            Global.logger.Debug("Regist___DB_Start");

            /// <summary> 施工者ロック設定 </summary>
            bool isApplicantLock = false;
            // Entries look like "S1C12" for sheet 1, cluster 12. The list is returned in the
            // lockCluster result token.
            List<string> lockClusterList = new List<string>();
            // Set right after Commit, so the catch below can tell a failure that must roll back
            // from one that occurs after the data is committed.
            bool isCommitted = false;

            // tran is a member and is reused later for the label transaction; the using block
            // disposes it when the block ends.
            tran = ConnectionManager.GetConnection().BeginTransaction();
            using (var trans = tran)
                using (DbCommand command = Db.DbFactory.CreateCommand())
                {
                    try
                    {
                        // シート数の設定
                        xInputReport.Element("top").Element("sheetCount").Value = xInputReport.Element("top").Element("sheets").Elements("sheet").Count().ToString();

                        // 排除項目削除
                        command.Connection = tran.Connection;
                        // Every query below that uses this command runs inside the transaction.
                        command.Transaction = tran;
                        // These four sections are removed before anything is stored, including the
                        // optional XML dump further down.
                        if (xInputReport.Element("top").Element("localLabels") != null) xInputReport.Element("top").Element("localLabels").Remove();
                        if (xInputReport.Element("top").Element("localFiles") != null) xInputReport.Element("top").Element("localFiles").Remove();
                        if (xInputReport.Element("top").Element("tasks") != null) xInputReport.Element("top").Element("tasks").Remove();
                        if (xInputReport.Element("top").Element("repLabels") != null) xInputReport.Element("top").Element("repLabels").Remove();

                        // lockList holds triples of sheetNo, type and one "Group=..." item for
                        // Check clusters that got locked, so the rest of their check group can be
                        // locked too.
                        List<List<string>> lockList = new List<List<string>>(); // 施工者ロック対象リスト
                        List<string> usingList = new List<string>(); // ロック対象クラスターリスト

                        // Applicant lock, applied only when reEditDisable is "1". Both loops read
                        // xInputReport, so xSheet is found by sheetNo within the same document the
                        // outer loop walks.
                        if (xInputReport.Element("top").Element("reEditDisable") != null && !string.IsNullOrEmpty(xInputReport.Element("top").Element("reEditDisable").Value) && xInputReport.Element("top").Element("reEditDisable").Value == "1")
                        {
                            foreach (var xSrcSheet in xInputReport.Element("top").Element("sheets").Elements("sheet"))
                            {
                                var xSheet = xInputReport.Element("top").Element("sheets").Elements("sheet").Where(sheet => sheet.Element("sheetNo").Value == xSrcSheet.Element("sheetNo").Value).First();

                                foreach (var xSrcCluster in xSrcSheet.Element("clusters").Elements("cluster"))
                                {
                                    var xCluster = xSheet.Element("clusters").Elements("cluster").Where(cluster => cluster.Element("clusterId").Value == xSrcCluster.Element("clusterId").Value).First();

                                    bool valueCheck = false;
                                    // File-based cluster types count as filled only when a
                                    // temporary image exists for their sheetNo and clusterId and
                                    // holds at least one byte. Their value was emptied during the
                                    // merge, so it cannot be used here.
                                    if (xCluster.Element("type").Value == "FixedText" || xCluster.Element("type").Value == "FreeDraw" ||
                                        xCluster.Element("type").Value == "DrawingImage" || xCluster.Element("type").Value == "Image" ||
                                        xCluster.Element("type").Value == "FreeText" || xCluster.Element("type").Value == "AudioRecording")
                                    {
                                        // 上記クラスタータイプの何かしらのファイルがあれば施工者ロックを設定する
                                        byte[] tempFile = null;
                                        bool existsResult = false;

                                        existsResult = ExistsTemporaryImageFile(
                                            string.Format(tempClusterValueImage,
                                                xSrcCluster.Element("sheetNo").Value,
                                                xCluster.Element("clusterId").Value));
                                        if (existsResult)
                                        {
                                            tempFile = GetTemporaryImageFile(
                                                string.Format(tempClusterValueImage,
                                                    xSrcCluster.Element("sheetNo").Value,
                                                    xCluster.Element("clusterId").Value));
                                        }

                                        if (tempFile != null && tempFile.Length != 0)
                                        {
                                            valueCheck = true;
                                        }
                                    }
                                    else if (xCluster.Element("type").Value == "Action")
                                    {
                                        // アクションクラスタの場合は実行の有無を施工者ロックを設定する
                                        ClusterParameter param = new ClusterParameter();
                                        // An Action cluster counts as filled only for the action
                                        // type named in the condition, and only when both editUser
                                        // and editTime are non-empty.
                                        param.ParseActionParameter(xCluster.Element("inputParameters").Value);
                                        if (param.ActionType == "conmasIotGateway" &&
                                            xCluster.Element("editUser") != null && !string.IsNullOrEmpty(xCluster.Element("editUser").Value) &&
                                            xCluster.Element("editTime") != null && !string.IsNullOrEmpty(xCluster.Element("editTime").Value))
                                        {
                                            valueCheck = true;
                                        }
                                    }
                                    else
                                    {
                                        // それ以外のクラスタは値の有無を施工者ロックを設定する
                                        if (!string.IsNullOrEmpty(xCluster.Element("value").Value))
                                        {
                                            valueCheck = true;
                                        }
                                    }
                                    // Filled clusters get the Locked parameter through
                                    // AddLockedToParameter. They are recorded in lockClusterList
                                    // only if the parsed parameters then hold Locked=1.
                                    if (valueCheck)
                                    {
                                        // 施工者ロック設定
                                        xCluster.Element("inputParameters").Value = util.AddLockedToParameter(xCluster);

                                        // 施工者ロック設定されていた場合にクラスタ一覧を登録するクエリ用に値を格納
                                        if (util.ParseParameterText(xCluster.Element("inputParameters").Value).Any(param => param.Key == "Locked" && param.Value == "1"))
                                        {
                                            lockClusterList.Add(string.Format("S{0}C{1}", xCluster.Element("sheetNo").Value, xCluster.Element("clusterId").Value));
                                        }

                                        // A locked Check cluster registers each of its Group=
                                        // items that does not contain "-1". "Group=2" therefore
                                        // makes every Check cluster on its sheet with the same
                                        // item get locked below, even an empty one.
                                        if( xCluster.Element("type").Value == "Check")
                                        {
                                            string[] arrInputParameters;
                                            arrInputParameters = xCluster.Element("inputParameters").Value.Split(';');
                                            foreach (var s in Array.FindAll
                                                (arrInputParameters, s => (s.IndexOf("Group=") != -1)))
                                            {
                                                if (!s.Contains("-1"))
                                                {
                                                    // A fresh list per entry keeps each stored triple
                                                    // independent of the others.
                                                    usingList = new List<string>();
                                                    usingList.Add(xCluster.Element("sheetNo").Value);
                                                    usingList.Add(xCluster.Element("type").Value);//チェック
                                                    usingList.Add(s);//チェックグループ
                                                    lockList.Add(usingList);
                                                }
                                            }
                                        }
                                    }
                                }

                                // Second pass for this sheet. Every Check cluster whose sheetNo
                                // and type match a recorded triple, and whose parameters hold
                                // exactly the recorded Group= item, is locked and recorded the
                                // same way.
                                foreach (List<string> lockClusterWork in lockList)
                                {
                                    string[] lockClusterWk = lockClusterWork.ToArray();

                                    //施工者ロック対象クラスタの対象項目があれば施工者ロック処理を行います。
                                    if (lockClusterWk.Length == 3)
                                    {
                                        foreach (var xCluster in xSrcSheet.Element("clusters").Elements("cluster").Where(cluster => cluster.Element("sheetNo").Value == lockClusterWk[0]
                                        && cluster.Element("type").Value == lockClusterWk[1]))
                                        {

                                            string[] arrInputParameters;
                                            arrInputParameters = xCluster.Element("inputParameters").Value.Split(';');
                                            foreach (var s in Array.FindAll
                                                (arrInputParameters, s => (s.IndexOf("Group=") != -1)))
                                            {
                                                if (s == lockClusterWk[2])
                                                {

                                                    // 施工者ロック設定
                                                    xCluster.Element("inputParameters").Value = util.AddLockedToParameter(xCluster);

                                                    // 施工者ロック設定されていた場合にクラスタ一覧を登録するクエリ用に値を格納
                                                    if (util.ParseParameterText(xCluster.Element("inputParameters").Value).Any(param => param.Key == "Locked" && param.Value == "1"))
                                                    {
                                                        lockClusterList.Add(string.Format("S{0}C{1}", xCluster.Element("sheetNo").Value, xCluster.Element("clusterId").Value));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        //帳票参照からの参照ファイルがある場合。
                        if (xSrcReport.Element("top").Element("referenceLogs") != null
                                && xSrcReport.Element("top").Element("referenceLogs").Element("referenceLog") != null)
                        {
                            // Reference log errors are caught and only logged, so they do not roll
                            // back the save. Each log reads Rows[0] of the document data directly,
                            // so the document has to be found.
                            try
                            {
                                LocalReferenceListBiz refrLogBiz = (LocalReferenceListBiz)this.CreateBizInstance(typeof(LocalReferenceListBiz));
                                refrLogBiz.targetPage = page;
                                Common.DocumentLibrary ddl = new Common.DocumentLibrary(base.ConnectionManager, "mst_common_document");
                                foreach (var logElm in xSrcReport.Element("top").Element("referenceLogs").Elements("referenceLog"))
                                {
                                    if(logElm.Element("localFileId") != null)
                                    {
                                        using (DataTable dt = ddl.GetDocumentData(int.Parse(logElm.Element("localFileId").Value), false))
                                        {

                                            LocalReferenceListBiz.LibraryLogData logData = new LocalReferenceListBiz.LibraryLogData();
                                            logData.document_id = int.Parse(logElm.Element("localFileId").Value);
                                            logData.document_name = dt.Rows[0]["document_name"].ToString();
                                            logData.document_kbn = int.Parse(dt.Rows[0]["document_kbn"].ToString());
                                            logData.document_top_id = repTopId;

                                            //帳票参照したタイミングでログLOAD時間を登録。
                                            DateTime referDatetime;
                                            // The client's logTime is used when it parses as a
                                            // DateTime; otherwise the server's current time is
                                            // stored.
                                            if (logElm.Element("logTime") != null && DateTime.TryParse(logElm.Element("logTime").Value, out referDatetime))
                                            {
                                                logData.log_date = referDatetime;
                                            }
                                            else
                                            {
                                                //上記値が正常に取得できない場合はサーバー側の時間で補完する。
                                                logData.log_date = DateTime.Now;
                                            }
                                            logData.log_user = page.AuthManager.UserInfo.UserId;
                                            logData.log_term = page.Session["termId"].ToString();
                                            // GPS is optional, and each of lat, lon and alt is
                                            // copied only when present.
                                            if (logElm.Element("gps") != null)
                                            {
                                                //GPSを登録。
                                                if (logElm.Element("gps").Element("lat")
                                                        != null) logData.log_gps_lat = logElm.Element("gps").Element("lat").Value;
                                                if (logElm.Element("gps").Element("lon")
                                                        != null) logData.log_gps_lon = logElm.Element("gps").Element("lon").Value;
                                                if (logElm.Element("gps").Element("alt")
                                                        != null) logData.log_gps_alt = logElm.Element("gps").Element("alt").Value;
                                            }

                                            // The log insert uses the transaction's command.
                                            refrLogBiz.InsertLog(command, LocalReferenceListBiz.LogOutputKbn.Refer, logData);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Global.logger.Error("referLogOutputError", ex);
                            }

                        }
                        if (isNewData)
                        {
                            // For a new report: the top row, the optional application ID, then
                            // each sheet in sheetNo string order together with the submitted sheet
                            // of the same number (null when not submitted), then the report table
                            // rows.
                            InsertTop(command, repTopId);
                            if (!string.IsNullOrWhiteSpace(_repTopAppId))
                            {
                                InsertRepTopAppId(command, repTopId, _repTopAppId);
                            }

                            foreach (var xSheet in xInputReport.Element("top").Element("sheets").Elements("sheet").OrderBy(sht => sht.Element("sheetNo").Value))
                            {
                                var xSrcSheet = xSrcReport.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == xSheet.Element("sheetNo").Value).FirstOrDefault();
                                InsertSheet(command, repTopId, xSheet, xSrcSheet);
                            }
                            reportTable.Insert(command);

                            // アクセス権限(5権限)
                            int defTopId = int.Parse(xInputReport.Element("top").Element("defTopId").Value);

                            // Parameters are cleared before the label copy so that values from
                            // earlier queries are not bound again.
                            command.Parameters.Clear();//clear sql parameter
                            command.Parameters.Add(Db.DbFactory.CreateParameter("rep_top_id", repTopId));
                            command.Parameters.Add(Db.DbFactory.CreateParameter("def_top_id", defTopId));
                            AddCommandParamSystem(command);
                            command.CommandText = queryXml.Element("baseQuery").Element("label").Element("copy").Value;
                            command.ExecuteNonQuery();

                            // アクセス権限(ロール)
                            if (roleCreateMode == "1")
                            {
                                //1:参加グループ権限のデフォルト値のみコピーする
                                command.CommandText = queryXml.Element("baseQuery").Element("role").Element("copyGroupOnly").Value;
                                // The role copy query is chosen by roleCreateMode, and modes "1"
                                // to "3" add user_id. Parameters are not cleared after the label
                                // copy, so the role queries also get rep_top_id, def_top_id and
                                // the system parameters. Any other mode uses the plain copy query.
                                command.Parameters.Add(Db.DbFactory.CreateParameter("user_id", page.AuthManager.UserInfo.UserId));
                                command.ExecuteNonQuery();
                            }
                            else if (roleCreateMode == "2")
                            {
                                //2:参加グループ(僚前の組織)＋参加グループで追加した組織
                                command.CommandText = queryXml.Element("baseQuery").Element("role").Element("copyGroupOver").Value;
                                command.Parameters.Add(Db.DbFactory.CreateParameter("user_id", page.AuthManager.UserInfo.UserId));
                                command.ExecuteNonQuery();
                            }
                            else if (roleCreateMode == "3")
                            {
                                //3:参加グループ(僚前の組織[パス完全一致])＋参加グループで追加した組織(該当組織に下位組織を含む)
                                command.CommandText = queryXml.Element("baseQuery").Element("role").Element("copyGroupOverUnder").Value;
                                command.Parameters.Add(Db.DbFactory.CreateParameter("user_id", page.AuthManager.UserInfo.UserId));
                                command.ExecuteNonQuery();
                            }
                            else
                            {
                                //デフォルト(従来通り、帳票に設定されている組織にすべてセット）
                                command.CommandText = queryXml.Element("baseQuery").Element("role").Element("copy").Value;
                                command.ExecuteNonQuery();
                            }

                            // Admin role and always-resident group role setup go through util and
                            // do not take this command.
                            util.InvestAdminRole("rep", repTopId, now);

                            /// <summary>
                            /// doレポートを作成時に施工者組織を常駐設定する
                            /// </summary>
                            util.InvestReportRoleAlwaysGroup(int.Parse(xInputReport.Element("top").Element("defTopId").Value), repTopId, now, page.AuthManager.UserInfo.UserId);

                            // 帳票帳票資料情報
                            command.Parameters.Clear();//clear sql parameter
                            // Report documents and report master data are copied from the
                            // definition, each with freshly cleared parameters.
                            command.Parameters.Add(Db.DbFactory.CreateParameter("rep_top_id", repTopId));
                            command.Parameters.Add(Db.DbFactory.CreateParameter("def_top_id", defTopId));
                            AddCommandParamSystem(command);
                            command.CommandText = queryXml.Element("baseQuery").Element("reportDocument").Element("copy").Value;
                            command.ExecuteNonQuery();

                            // 帳票マスター情報
                            command.Parameters.Clear();//clear sql parameter
                            command.Parameters.Add(Db.DbFactory.CreateParameter("rep_top_id", repTopId));
                            command.Parameters.Add(Db.DbFactory.CreateParameter("def_top_id", defTopId));
                            AddCommandParamSystem(command);
                            command.CommandText = queryXml.Element("baseQuery").Element("reportMaster").Element("copy").Value;
                            command.ExecuteNonQuery();

                            /// <summary>施工者ロック </summary>
                            isApplicantLock = util.IsApplicantLock(repTopId, page.AuthManager.UserInfo.UserId);
                            /// <summary> 作籍ロック条件 </summary>
                            bool isLock = true;
                            if (xInputReport.Element("top").Element("lockMode") != null && xInputReport.Element("top").Element("lockMode").Value == "1")
                                isLock = false; // 作籍ロックモードの場合は作籍ロック設定行わない
                            // Locks only when the client sent unlock=0, the user has no applicant
                            // lock and lockMode is not "1". unlock=0 with no applicant lock and no
                            // lockMode element runs Executelock; an absent unlock parameter skips
                            // it.
                            if ((!isUnlock && !isApplicantLock) && isLock)
                                Executelock(command, repTopId);

                            MessageBiz messageBiz = new MessageBiz();
                            // Only the first message row of the definition is linked, and only
                            // when a top organization is found for it.
                            using (DataTable messageInfo = messageBiz.GetMessageTopId(command, int.Parse(xInputReport.Element("top").Element("defTopId").Value), MstMessage.MessageType.DEF))
                                if (messageInfo.Rows.Count > 0)
                                {
                                    MstMessage message = new MstMessage();
                                    message.TopOrgId = messageBiz.GetTopOrg(command, int.Parse(xInputReport.Element("top").Element("defTopId").Value), MstMessage.MessageType.DEF);
                                    message.MessageId = int.Parse(messageInfo.Rows[0]["message_id"].ToString());
                                    message.UserId = page.AuthManager.UserInfo.UserId;
                                    message.Term = page.Session["termId"].ToString();
                                    message.UpdateDate = now;
                                    if (message.TopOrgId.HasValue) messageBiz.SaveLinkMessage(tran, command, message);
                                }

                        }
                        else
                        {
                            // For an existing report: a top row update, then each submitted sheet
                            // in string sheetNo order is inserted if copied in this save and
                            // updated otherwise. Stored sheets that were not submitted are not
                            // rewritten here.
                            UpdateTop(command, repTopId);

                            if (xSrcReport.Element("top").Element("sheets").Element("sheet") != null)
                            {
                                foreach (var xSrcSheet in xSrcReport.Element("top").Element("sheets").Elements("sheet").OrderBy(sht => sht.Element("sheetNo").Value))
                                {
                                    var xSheet = xInputReport.Element("top").Element("sheets").Elements("sheet").Where(sheet => sheet.Element("sheetNo").Value == xSrcSheet.Element("sheetNo").Value).First();
                                    if (insertSheetList != null && insertSheetList.Exists(child => child == int.Parse(xSheet.Element("sheetNo").Value)))
                                    {
                                        InsertSheet(command, repTopId, xSheet, xSrcSheet);
                                    }
                                    else
                                    {
                                        UpdateSheet(command, repTopId, xSheet, xSrcSheet);
                                    }
                                }
                            }

                            // 通番自動採番
                            if (this.autoNumberingOperator.IsEnabled
                                && (this.autoNumberingOperator.HasToIssue || this.autoNumberingOperator.UseSaveCount)
                                && this.autoNumberingOperator.HasToSetClusterValue
                                && !string.IsNullOrEmpty(this.autoNumberingOperator.GetAutoNumberingValue()))
                            {
                                // Runs only when a number exists and is written to a cluster. The
                                // display cluster is updated, and the clusters from
                                // GetUpdateCluster4ReportTable are added to reportTable before
                                // Update runs.
                                this.autoNumberingOperator.UpdateDisplayCluster(page.Session["termId"].ToString(), page.AuthManager.UserInfo.UserId, now);
                                foreach (var xCluster in this.autoNumberingOperator.GetUpdateCluster4ReportTable())
                                {
                                    reportTable.AddCluster(xCluster);
                                }
                            }
                            // Update receives the merged XML. The row keys in InsertRowNoList and
                            // DeleteRowNoList were collected during the merge.
                            reportTable.Update(command, xInputReport);

                            if (deleteSheetList.Count > 0)
                            {
                                // Deleted sheets are removed by repSheetId after the report table
                                // update.
                                foreach (var sheetid in deleteSheetList)
                                {
                                    DeleteSheet(command, sheetid);
                                }
                            }

                            // 帳票情報
                            // 再発防止 作籍ロック処理
                            isApplicantLock = util.IsApplicantLock(repTopId, page.AuthManager.UserInfo.UserId);
                            // Unlike the new-report path, an existing report is unlocked when
                            // unlocking was not refused or when the user has an applicant lock.
                            // unlock=0 without an applicant lock leaves the lock state as it is.
                            if (isUnlock || isApplicantLock) ExecuteUnlock(command, repTopId);
                        }
                        // Runs for both new and existing reports, before the isFirstSheetFD check
                        // below.
                        RegistReportFdSheet(command, repTopId);

                        // The thumbnail is rebuilt through PdfEditor only when the first sheet is
                        // not FD and auto-numbering asks for it.
                        if (!this.isFirstSheetFD && this.autoNumberingOperator.NeedsToUpdateThumbnail)
                        {
                            var locale = Wellarix.BrilaTra.API.Utility.SystemUtil.GetLocale(ConnectionManager);
                            using (var pdfEditor = new Common.PdfEditor(repTopId, ConnectionManager, locale, UserId)) {
                                pdfEditor.UpdateThumbnail(true);
                            }
                        }

                        // One writer serves the optional XML dump, the completion or draft file
                        // output and the external cooperation file.
                        ReportWriter m_writer = new ReportWriter(ConnectionManager);

                        XElement xMaster = Wellarix.BrilaTra.API.Utility.DefinitionUtil.GetAutoOutputLayout(ConnectionManager,
                                                        Int32.Parse(xInputReport.Element("top").Element("defTopId").Value));

                        command.Parameters.Clear();
                        // An enabled AWFM interface in the definition's auto output layout sets
                        // the writer's date format and turns off its header.
                        if (xMaster != null && xMaster.Element("top") != null && xMaster.Element("top").Element("interfaces") != null)
                        {
                            XElement exAWFM = xMaster.Element("top").Element("interfaces").Elements("interface")
                                .FirstOrDefault(x => x.Attribute("name").Value == "AWFM" && x.Attribute("enable").Value.ToLower() == "true");

                            if (exAWFM != null)
                            {
                                m_writer.DateFormat = exAWFM.Element("variables").Element("dateFormat").Value;
                                m_writer.WithHeader = false;
                            }
                        }
#pragma warning disable 618
                        // Dumps the merged XML when the TMP_XML setting is true. Unlike the FINISH
                        // and EDIT settings below, a value that bool.Parse cannot read throws here
                        // and rolls the save back.
                        if (bool.Parse(m_writer.GetOutPutSetting(ReportWriter.OutputSetting.TMP_XML)))
                        {
                            xInputReport.Save(ConfigurationManager.AppSettings["ClientSettings"] + string.Format(@"report\report{0}.xml", repTopId));
                        }
#pragma warning restore 618

                        MbCloudSendOperator minaOperator = new MbCloudSendOperator(ConnectionManager, page.AuthManager.UserInfo.UserId, page.Session["termId"].ToString());
                        // editStatus "4" takes the completion branch; every other status is
                        // handled as a draft.
                        if (xInputReport.Element("top").Element("editStatus").Value == "4")
                        {
                            // 完了
                            Global.logger.Debug("Regist___Output_File");

                            try
                            {
                                bool isOutPut;
                                try
                                {
                                    // If the FINISH setting cannot be read, completion files are
                                    // produced anyway. The EDIT setting below defaults to no
                                    // output instead.
                                    isOutPut = bool.Parse(m_writer.GetOutPutSetting(ReportWriter.OutputSetting.FINISH));
                                }
                                catch (Exception ex)
                                {
                                    Global.logger.Debug("FINISH Output Setting Not Found.", ex);
                                    isOutPut = true;
                                }
                                if (isOutPut)
                                {
                                    // The user's culture is used only if it is one of the base
                                    // locales; otherwise the DefaultCulcure app setting applies.
                                    String locale = this.page.AuthManager.UserInfo.CultureName;
                                    if (!util.GetBaseLocales().Exists(child => child == locale))
                                    {
                                        locale = ConfigurationManager.AppSettings["DefaultCulcure"];
                                    }
                                    m_writer.Locale = locale;
                                    if (xInputReport.Element("top").Element("finishCreateSortedReport") != null && xInputReport.Element("top").Element("finishCreateSortedReport").Value == "1")
                                    {
                                        m_writer.isAutoCreateSortedReport = true;
                                    }
                                    // The second argument is true here and false in the draft
                                    // branch.
                                    m_writer.OutputAllFile(repTopId, true);

                                    ExternalOutputOperator externalOutputOperator = new ExternalOutputOperator(
                                        ConnectionManager, repTopId, page.AuthManager.UserInfo.UserId, page.Session["termId"].ToString(), now);
                                    // Server-side files are deleted only when the upload succeeded
                                    // and the operator is set to delete them.
                                    if (externalOutputOperator.UploadFiles(m_writer, true))
                                    {
                                        if (externalOutputOperator.DeleteServerFiles)
                                        {
                                            m_writer.DeleteAllDownLoadFile();
                                        }
                                    }
                                }

                                // コンテキストメールを追加
                                try
                                {
                                    // The report's own completion template wins over the default;
                                    // with neither, no completion mail is queued. Errors while
                                    // queuing are only logged.
                                    if (xInputReport.Element("top").Element("completeMail") != null && !string.IsNullOrEmpty(xInputReport.Element("top").Element("completeMail").Value))
                                    {
                                        mailSendDataList.Add(new MailSendData(Mail.Type.Complete,
                                        repTopId, -1, -1, xInputReport.Element("top").Element("completeMail").Value));
                                    }
                                    else if (!string.IsNullOrEmpty(completeTempateId))
                                    {
                                        mailSendDataList.Add(new MailSendData(Mail.Type.Complete,
                                        repTopId, -1, -1, completeTempateId));
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Global.logger.Error(ex);
                                }

                                // 外部連携リスト
                                if (directSendDataList != null)
                                {
                                    try
                                    {
                                        // Direct-link and webhook completion entries carry the
                                        // template IDs the report's top element yields for
                                        // Complete. Sheet and cluster IDs are -1, as in the mail
                                        // entry.
                                        directSendDataList.Add(new DirectSendData(TemplateKey.Complete, repTopId, -1, -1, direct.GetTemplateIds(xInputReport.Element("top"), TemplateKey.Complete)));
                                    }
                                    catch (Exception ex)
                                    {
                                        Global.logger.Error(ex);
                                    }
                                }
                                if (webhookSendDataList != null)
                                {
                                    try
                                    {
                                        webhookSendDataList.Add(new WebhookSendData(TemplateKey.Complete, repTopId, -1, -1, webhook.GetTemplateIds(xInputReport.Element("top"), TemplateKey.Complete)));
                                    }
                                    catch (Exception ex)
                                    {
                                        Global.logger.Error(ex);
                                    }
                                }
                                // CSV sending is inside this try, so a failure here is also
                                // rethrown and rolls the save back.
                                minaOperator.SendCsv(repTopId, true);
                            }
                            catch (Exception ex)
                            {
                                // Rethrowing sends the error to the outer catch, which rolls back
                                // because nothing has been committed yet.
                                Global.logger.Error("Report File Output Error", ex);
                                throw ex;
                            }
                        }
                        else
                        {
                            // 草案
                            try
                            {
                                bool isOutPut;
                                try
                                {
                                    // Draft output runs only when the EDIT setting is explicitly
                                    // true.
                                    isOutPut = bool.Parse(m_writer.GetOutPutSetting(ReportWriter.OutputSetting.EDIT));
                                }
                                catch (Exception ex)
                                {
                                    Global.logger.Debug("Edit Output Setting Not Found.", ex);
                                    isOutPut = false;
                                }
                                if (isOutPut)
                                {
                                    String locale = this.page.AuthManager.UserInfo.CultureName;
                                    if (!util.GetBaseLocales().Exists(child => child == locale))
                                    {
                                        locale = ConfigurationManager.AppSettings["DefaultCulcure"];
                                    }
                                    m_writer.Locale = locale;
                                    m_writer.OutputAllFile(repTopId, false);

                                    ExternalOutputOperator externalOutputOperator = new ExternalOutputOperator(
                                        ConnectionManager, repTopId, page.AuthManager.UserInfo.UserId, page.Session["termId"].ToString(), now);
                                    if (externalOutputOperator.UploadFiles(m_writer, false))
                                    {
                                        if (externalOutputOperator.DeleteServerFiles)
                                        {
                                            m_writer.DeleteAllDownLoadFile();
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Global.logger.Error("Report File Output Error", ex);
                                throw ex;
                            }

                            // Edit mail is queued the same way as the completion mail, using
                            // editMail or the default edit template. It is reached only when draft
                            // output did not throw.
                            try
                            {
                                if (xInputReport.Element("top").Element("editMail") != null && !string.IsNullOrEmpty(xInputReport.Element("top").Element("editMail").Value))
                                {
                                    mailSendDataList.Add(new MailSendData(Mail.Type.Edit,
                                    repTopId, -1, -1, xInputReport.Element("top").Element("editMail").Value));
                                }
                                else if (!string.IsNullOrEmpty(editTempateId))
                                {
                                    mailSendDataList.Add(new MailSendData(Mail.Type.Edit,
                                    repTopId, -1, -1, editTempateId));
                                }
                            }
                            catch (Exception ex)
                            {
                                Global.logger.Error(ex);
                            }

                            // 外部連携リスト
                            if (directSendDataList != null)
                            {
                                try
                                {
                                    directSendDataList.Add(new DirectSendData(TemplateKey.Edit, repTopId, -1, -1, direct.GetTemplateIds(xInputReport.Element("top"), TemplateKey.Edit)));
                                }
                                catch (Exception ex)
                                {
                                    Global.logger.Error(ex);
                                }
                            }
                            if (webhookSendDataList != null)
                            {
                                try
                                {
                                    webhookSendDataList.Add(new WebhookSendData(TemplateKey.Edit, repTopId, -1, -1, webhook.GetTemplateIds(xInputReport.Element("top"), TemplateKey.Edit)));
                                }
                                catch (Exception ex)
                                {
                                    Global.logger.Error(ex);
                                }
                            }
                            // The draft CSV send has no try of its own, so a failure reaches the
                            // outer catch and rolls back.
                            minaOperator.SendCsv(repTopId, false);
                        }

                        // External cooperation output and binder mapping still run inside the
                        // transaction, before commit.
                        util.OutputExternalCooperationFile(m_writer, xMaster, repTopId, xInputReport);

                        BinderMappingOperator binderMappingOperator = new BinderMappingOperator(ConnectionManager, page.AuthManager.UserInfo.UserId, page.Session["termId"].ToString(), Wellarix.BrilaTra.API.Utility.SystemUtil.GetLocale(ConnectionManager), true, MbAutoCalculateMode);
                        binderMappingOperator.ExecRepMapping(repTopId, true);

                        // Once committed, isCommitted is set, so exceptions from triggers and
                        // sending are logged without rollback or rethrow.
                        tran.Commit();
                        isCommitted = true;

                        List<InterfaceModel> interfaceList = new List<InterfaceModel>();
                        // Interface triggers receive the saved report ID and the merged XML after
                        // commit.
                        interfaceList.Add(new InterfaceRepTable(repTopId, xInputReport));
                        using (TriggerManager manager = new TriggerManager(interfaceList, ConnectionManager))
                        {
                            manager.Interface();
                        }

                        // コンテキストメール送信
                        try
                        {
                            Global.logger.Debug("Send_mail___Start" +
                                string.Format("(SessionID : {0})", page.Session.SessionID));

                            // Each queued mail is sent separately. One failure is logged and the
                            // rest still go out.
                            Mail mail = new Mail(ConnectionManager, page.AuthManager.UserInfo.UserId, string.Empty, string.Empty);

                            foreach (MailSendData sendData in mailSendDataList)
                            {
                                try
                                {
                                    mail.Send(sendData.MailType, sendData.TopId, sendData.SheetId, sendData.ClusterId, sendData.TempleteId);
                                }
                                catch (Exception ex)
                                {
                                    Global.logger.Error("メール送信エラー", ex);
                                }
                            }
                            Global.logger.Debug("Send_mail___End" +
                                string.Format("(SessionID : {0})", page.Session.SessionID));
                        }
                        catch (Exception ex)
                        {
                            Global.logger.Error("メール送信エラー", ex);
                        }

                        // 外部連携リスト送信

                        if (direct != null && directSendDataList != null)
                        {
                            try
                            {
                                Global.logger.Debug("Send_direct___Start" +
                                    string.Format("(SessionID : {0})", page.Session.SessionID));
                                // Direct-link sends use the same per-item handling, and run only
                                // when the link was configured at the start.
                                foreach (DirectSendData sendData in directSendDataList)
                                {
                                    try
                                    {
                                        direct.Send(sendData.Key, sendData.TopId, sendData.SheetId, sendData.ClusterId, sendData.TemplateIds);
                                    }
                                    catch (Exception ex)
                                    {
                                        Global.logger.Error("direct send error.", ex);
                                    }
                                }
                                Global.logger.Debug("Send_direct___End" +
                                    string.Format("(SessionID : {0})", page.Session.SessionID));
                            }
                            catch (Exception ex)
                            {
                                Global.logger.Error("direct send error.", ex);
                            }
                        }

                        // WebHookリスト送信

                        if (webhook != null && webhookSendDataList != null)
                        {
                            try
                            {
                                Global.logger.Debug("Send_webhook___Start" +
                                    string.Format("(SessionID : {0})", page.Session.SessionID));
                                foreach (WebhookSendData sendData in webhookSendDataList)
                                {
                                    try
                                    {
                                        // Definition-level keys (apply, remand, approve) are sent
                                        // with "def", and every other key with "rep".
                                        if (sendData.Key == TemplateKey.DefApply || sendData.Key == TemplateKey.DefRemand || sendData.Key == TemplateKey.DefApprove)
                                        {
                                            webhook.Send(sendData.Key, sendData.TopId, sendData.TemplateIds, "def");
                                        }
                                        else
                                        {
                                            webhook.Send(sendData.Key, sendData.TopId, sendData.TemplateIds, "rep");
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Global.logger.Error("webhook send error.", ex);
                                    }
                                }
                                Global.logger.Debug("Send_webhook___End" +
                                    string.Format("(SessionID : {0})", page.Session.SessionID));
                            }
                            catch (Exception ex)
                            {
                                Global.logger.Error("webhook send error.", ex);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // After commit, errors are only logged. Before commit, the transaction is
                        // rolled back and the error rethrown, which leaves through the finally
                        // block and skips the labels and the result.
                        if (isCommitted)
                        {
                            Global.logger.Error("Report Entry Interface Error.", ex);
                        }
                        else
                        {
                            tran.Rollback();
                            Global.logger.Error("Report Entry Rollback.", ex);
                            throw ex;
                        }
                    }
                }

            ///////////////////////////////
            // 以下ラベル処理
            /////////////////////////////// 

            Global.logger.Debug("Auto_Label___Start" +
                string.Format("(SessionID : {0})", page.Session.SessionID));

            // Labels use a second transaction. A label failure is rolled back and logged while the
            // committed report save stands.
            tran = ConnectionManager.GetConnection().BeginTransaction();
            using (var trans = tran)
                using (DbCommand command = Db.DbFactory.CreateCommand())
                {
                    // その他クラスター情報をラベルに登録
                    try
                    {
                        command.Connection = tran.Connection;
                        // New reports get their labels created; existing reports get them updated
                        // by the labelManager that captured the previous values before the merge.
                        if (isNewData)
                        {
                            labelManager.CreateAutoLabel(command, xInputReport, page.AuthManager.UserInfo, page.Session["termId"].ToString(), now);
                        }
                        else
                        {
                            labelManager.UpdateAutoLabel(command, xInputReport, page.AuthManager.UserInfo, page.Session["termId"].ToString(), now, true);
                        }
                        tran.Commit();
                    }
                    catch (Exception ex)
                    {
                        tran.Rollback();
                        Global.logger.Error("Auto Label Error,", ex);
                    }
                }

            Global.logger.Debug("Auto_Label___End" +
                string.Format("(SessionID : {0})", page.Session.SessionID));

            #endregion

            // Result tokens include "repTopId=15", "applicantLock=0", the register and update
            // user, name and time, and repTopName. autoNumber and lockCluster are added only when
            // present.
            List<string> token = new List<string>();
            token.Add(string.Format("repTopId={0}", repTopId.ToString()));
            // applicantLock reports the IsApplicantLock result taken in whichever save path ran.
            if (isApplicantLock)
            {
                token.Add("applicantLock=1");
            }
            else
            {
                token.Add("applicantLock=0");
            }

            token.Add("registUser=" + xInputReport.Element("top").Element("registUser").Value);
            token.Add("registUserName=" + xInputReport.Element("top").Element("registUserName").Value);
            token.Add("registTime=" + xInputReport.Element("top").Element("registTime").Value);
            token.Add("updateUser=" + xInputReport.Element("top").Element("updateUser").Value);
            token.Add("updateUserName=" + xInputReport.Element("top").Element("updateUserName").Value);
            token.Add("updateTime=" + xInputReport.Element("top").Element("updateTime").Value);
            token.Add("repTopName=" + xInputReport.Element("top").Element("repTopName").Value);
            // autoNumber uses the numbering value with the save count embedded.
            if (autoNumberingOperator != null && autoNumberingOperator.IsEnabled)
            {
                token.Add("autoNumber=" + autoNumberingOperator.GetAutoNumberingValueWithEmbeddedSaveCount());
            }
            // lockCluster joins the entries with commas, for example "lockCluster=S1C3,S2C7".
            if (lockClusterList != null && lockClusterList.Count > 0)
            {
                token.Add("lockCluster=" + string.Join(",", lockClusterList));
            }

            Global.logger.Debug("End" +
                string.Format("(SessionID : {0})", page.Session.SessionID));
            // GenerateError builds the result element from code 0 and the tokens.
            return CommonErrorGenerator.GenerateError(returnCode, token);
            }
            finally
            {
                // Runs on every exit, including the early error returns and rethrown failures.
                labelManager.Dispose();
            }
        }
    }
}
