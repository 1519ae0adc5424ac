/*
 * Approves or rejects approval clusters on a report, then carries the change through to linked
 * data, and also replaces a report's labels and group roles. The single-report ApproveCluster
 * opens a transaction and hands the work to ApproveClusterMain. That method edits the report's
 * XML, updates rep_cluster rows for the cluster and its carbon-copy targets using GetCabonCopyList
 * and CreateApproveQuery, then runs linkage, auto-numbering, name regeneration, label
 * recalculation, thumbnail, mapping, file output and triggers. The list-based ApproveCluster
 * selects approvable clusters for the user and runs the single-report path under an auto lock for
 * each row whose report is neither read-only nor locked. SaveLabel and both SaveRole overloads
 * each delete a report's rows and reinsert the selected ones inside one transaction on the shared
 * connection manager cm.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.Common;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Text;
using System.Security.Cryptography;
using System.Linq.Expressions;
using System.Resources;
using Wellarix.Standard.Auth;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Common.Linkage;
using Wellarix.BrilaTra.API.Utility;
using Wellarix.BrilaTra.Trigger;
using Google.Apis.Auth.OAuth2;

namespace ConMasManager.Models
{
    public partial class InputReportRepository
    {
        /// <summary>
        /// Sets up a ReportWriter for the report and gives its FileNameBase to an ExcelWriter, so
        /// the Excel file takes the same base name, then writes the workbook. Any exception is
        /// logged and not rethrown, so callers cannot tell whether the file was created.
        /// </summary>
        private void createExcel(int repTopId, string userId, string locale)
        {
            try
            {
                string path = string.Empty;
                ReportWriter writer = new ReportWriter(this.cm);
                ExcelWriter excelWriter = new ExcelWriter(this.cm);
                writer.SetBaseSetting(repTopId, false);
                // FileNameBase is read only after SetBaseSetting has been applied to repTopId on
                // the same writer.
                excelWriter.FileNameBase = writer.FileNameBase;
                path = excelWriter.WriteExcel(repTopId);
            }
            catch (Exception e)
            {
                // The error is only logged, so a failed Excel export never interrupts the caller.
                MvcApplication.logger.Error("EXCEL作成エラー", e);
            }
        }

        #region 入力画面からのステータス操作
        /// <summary>
        /// 承認/否認処理
        /// </summary>
        public void ApproveCluster(string approveStatus, int repTopId, int repSheetId, int clusterId, string comment, string userId, string locale, DateTime updateDate, XElement xApply)
        {
            // The shared connection is opened before the transaction starts. The command is bound
            // to both the connection and the transaction, so every statement ApproveClusterMain
            // and its helpers run through cmd belongs to this one transaction.
            cm.GetConnection().Open();
            using (DbTransaction transaction = cm.GetConnection().BeginTransaction())
            {
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    try
                    {
                        cmd.Connection = cm.GetConnection();
                        cmd.Transaction = transaction;

                        string inputLockedClusterParameter = ApproveClusterMain(cmd, repTopId, repSheetId, clusterId, approveStatus, comment, userId, locale, updateDate, xApply);

                        // The commit happens only after the whole approval sequence returns. Any
                        // exception rolls back the statements run through cmd and is rethrown to
                        // the caller.
                        transaction.Commit();
                    }
                    catch (Exception e)
                    {
                        transaction.Rollback();
                        throw e;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the report's edit status as it stands after AdjustEditStatus and, when the sheet
        /// is found, after ApplyAutoNetwork. The order of steps matters: the XML is edited in
        /// memory, rows are updated, linkage and numbering are applied, the XML is saved once by
        /// UpdateXmlData, and only then do mapping, file output and triggers run against the saved
        /// state.
        /// </summary>
        string ApproveClusterMain(DbCommand cmd, int repTopId, int repSheetId, int clusterId, string approveStatus, string comment, string userId, string locale, DateTime updateDate, XElement xApply)
        {
            // When the common setting REPORT_APPROVE_SETTING / UPDATE_TIME_LATELY_MODE is exactly
            // "1", the caller's updateDate is replaced by the current time. Every timestamp
            // written below then uses the processing moment.
            if (ConMasUtility.GetMstCommonValue(cm, "REPORT_APPROVE_SETTING", "UPDATE_TIME_LATELY_MODE") == "1") updateDate = DateTime.Now;

            string resultStatus = string.Empty;

            // This XML tree is the single working copy. The steps below mutate it, and it is
            // persisted near the end.
            XElement xConMas = XElement.Parse(this.EditTopXmlData(repTopId, userId, updateDate));
            string inputLockedClusterParameter = string.Empty;

            ConMasUtility util = new ConMasUtility(cm);

            #region 自動ロック
            // Auto-lock applies only for status "4" when top/reEditDisable is "1". Each cluster
            // returned by FindCluster gets "4" in its XML value. inputLockedClusterParameter keeps
            // the locked parameter of the last cluster handled.
            if (approveStatus == "4")
            {
                var clusters = this.FindCluster(repSheetId, userId, locale, clusterId, false, false, false);
                // Checking for null before reading Value avoids a NullReferenceException on
                // reports whose XML has no reEditDisable element.
                if (xConMas.Element("top").Element("reEditDisable") != null && !string.IsNullOrEmpty(xConMas.Element("top").Element("reEditDisable").Value))
                {
                    if (xConMas.Element("top").Element("reEditDisable").Value == "1")
                    {
                        if (clusters.Count > 0)
                        {
                            foreach (var cluster in clusters)
                            {
                                // First() throws when the sheet or cluster id is missing from the
                                // XML. Inside ApproveCluster that rolls the whole approval back.
                                var xTarget = xConMas.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("repSheetId").Value.Equals(repSheetId.ToString())).First().Element("clusters").Elements("cluster").Where(child => child.Element("clusterId").Value.Equals(cluster.cluster_id.ToString())).First();
                                xTarget.Element("value").Value = "4";
                                inputLockedClusterParameter = util.AddLockedToParameter(xTarget);
                            }
                        }
                    }
                }
            }
            #endregion

            LabelManager labelManager  = new LabelManager();
            // Cluster values are captured before anything changes. After all edits,
            // SetChangedClusterValues can compare against them to decide whether labels must be
            // recalculated.
            labelManager.SetPreviousClusterValues(xConMas, cmd);

            // The list holds the approved cluster first, followed by its carbon-copy targets.
            // Building it also copies the source value into those targets in the XML.
            var addClusters = this.GetCabonCopyList(xConMas, repSheetId, clusterId);
            foreach (rep_cluster cluster in addClusters)
            {
                cmd.Parameters.Clear();
                // Only the approved cluster itself gets the locked input_parameter, and only when
                // auto-lock produced one. Because that string is set only for status "4", the
                // extra column that CreateApproveQuery adds in this case is always bound.
                if (repSheetId == cluster.rep_sheet_id && clusterId == cluster.cluster_id && !string.IsNullOrEmpty(inputLockedClusterParameter))
                {
                    cmd.CommandText = this.CreateApproveQuery(approveStatus, userId, true);
                    cmd.Parameters.Add(DbFactory.CreateParameter("input_parameter", inputLockedClusterParameter));
                }
                else
                {
                    cmd.CommandText = this.CreateApproveQuery(approveStatus, userId);
                }

                // Both input_value and display_value receive approveStatus, with null turned into
                // an empty string. The parameter names must match the placeholders in
                // CreateApproveQuery.
                cmd.Parameters.Add(DbFactory.CreateParameter("approver", userId));
                cmd.Parameters.Add(DbFactory.CreateParameter("approver_comment", comment));
                cmd.Parameters.Add(DbFactory.CreateParameter("approve_date", updateDate));
                cmd.Parameters.Add(DbFactory.CreateParameter("input_value", approveStatus ?? string.Empty));
                cmd.Parameters.Add(DbFactory.CreateParameter("display_value", approveStatus ?? string.Empty));
                cmd.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", cluster.rep_sheet_id));
                cmd.Parameters.Add(DbFactory.CreateParameter("cluster_id", cluster.cluster_id));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", updateDate));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                // verified is bound under the same approveStatus != "0" test that
                // CreateApproveQuery uses to add the column. The two conditions must change
                // together, or the statement and its parameters will no longer match.
                if (approveStatus != "0")
                    cmd.Parameters.Add(DbFactory.CreateParameter("verified", "0"));

                cmd.ExecuteNonQuery();

                // For status "4", each updated row, including carbon-copy targets, updates
                // linked-process data for its own sheet number.
                if (approveStatus == "4")
                {
                    // 連携工程の情報を更新
                    util.AutoInputNetwork(cmd, xConMas, cluster.RepSheetNo, cluster.cluster_id, Environment.MachineName, updateDate, userId);
                }
            }

            // 連動項目のクラスターを更新
            foreach (int repSheetId1 in addClusters.Select(child =>  child.rep_sheet_id).Distinct().ToList())
            {
                // Each distinct sheet touched above is rebuilt once through EditClusterXmlData.
                // Each pass takes the previous result, so the linked-cluster changes of all
                // touched sheets add up in xConMas.
                xConMas = XElement.Parse(this.EditClusterXmlData(repSheetId1, userId, xConMas.ToString(), locale));
            }

            // 更新後のステータスを設定
            resultStatus = AdjustEditStatus(repTopId, userId, false);
            // The adjusted status is written into top/editStatus before ApplyAutoNetwork, which
            // reads the XML.
            SetEditStatusXmlString(xConMas, resultStatus);

            // 工程シートの連携を実施
            var sheets = FindSheetMini(repTopId, repSheetId);
            // ApplyAutoNetwork can change editStatus in the XML, so resultStatus is read again
            // from it. If FindSheetMini returns no sheet, this step is skipped and the adjusted
            // status stands.
            if (sheets.Count > 0)
            {
                util.ApplyAutoNetwork(cmd, xConMas, sheets[0].rep_sheet_no, clusterId, Environment.MachineName, false, xApply);
                resultStatus = xConMas.Element("top").Element("editStatus").Value;
            }

            // 自動発行
            var autoNumberingOperator = new AutoNumberingOperator4Edit(this.cm, xConMas);
            // Auto-numbering runs only when the report's settings enable it. Load must run before
            // HasToIssue and the value checks are used.
            if (autoNumberingOperator.IsEnabled)
            {
                autoNumberingOperator.Load();
                // A number is issued only when the final status is "4", issuing is required and no
                // number exists yet. Re-approving a report that already has a number therefore
                // does not issue a second one.
                if (resultStatus == "4" && autoNumberingOperator.HasToIssue
                    && string.IsNullOrEmpty(autoNumberingOperator.GetAutoNumberingValue()))
                {
                    autoNumberingOperator.Issue(updateDate, userId);
                }
                // 更新ボタンや承認ボタンを押下した時にカウントアップする
                if (autoNumberingOperator.UseSaveCount)
                {
                    autoNumberingOperator.IncrementSaveCount();
                }
                if (autoNumberingOperator.HasToSetClusterValue)
                {
                    autoNumberingOperator.SetValueToCluster();
                }

                // The top record is updated when a number may have been issued or the save count
                // changed. The displayed cluster is updated only when the number is also shown in
                // a cluster.
                if (autoNumberingOperator.HasToIssue || autoNumberingOperator.UseSaveCount)
                {
                    autoNumberingOperator.UpdateTop(repTopId, userId, updateDate);
                    if (autoNumberingOperator.HasToSetClusterValue)
                    {
                        autoNumberingOperator.UpdateDisplayCluster(userId, updateDate);
                    }
                }
            }

            string repTopName;
            // The report name is regenerated when the XML asks for it or numbering requires it.
            // The XML and the database row are both updated with the same name.
            if (IsNameRegenerate(xConMas) || autoNumberingOperator.NeedsToNameRegenerate)
            {
                this.GenerateRepTopName(xConMas, updateDate);
                repTopName = xConMas.Element("top").Element("repTopName").Value;
                this.UpdateRepTopName(cm, repTopId, repTopName, userId, updateDate);
            }

            // This comes after every XML edit above, so changes from linkage and numbering count
            // toward the label comparison.
            labelManager.SetChangedClusterValues(xConMas);
            // ラベル再計算
            if (labelManager.IsChangedPreviousClusterValues)
            {
                // User info uses Common.GetLocale() rather than the locale argument. The host name
                // comes from HttpContext.Current, so this step needs an active HTTP request.
                BaseUserInfo userInfo = Common.GetUserInfo(userId, Common.GetLocale());
                labelManager.UpdateAutoLabel(cmd, xConMas, userInfo, System.Web.HttpContext.Current.Request.UserHostName, updateDate);
            }

            // サムネイル更新
            byte[] pdfSize = null;
            // The thumbnail is regenerated only when the approved sheet is sheet number 1.
            // Otherwise pdfSize stays null when it is passed to UpdateXmlData.
            if (sheets.Count > 0 && sheets[0].rep_sheet_no == 1)
            {
                PdfEditor pdfEditor = new PdfEditor(cm, locale, userId, sheets[0].def_top_id, repTopId);
                pdfSize = pdfEditor.UpdateThumbnail();
            }

            // The in-memory XML and final status are saved once, after all edits to xConMas are
            // done.
            UpdateXmlData(repTopId, xConMas.ToString(), userId, updateDate, resultStatus, pdfSize);

            // 計算マッピング
            string autoCalculateType = "1";
            // The calculation type defaults to "1" and becomes "0" only when CONMAS_FUNCTION /
            // AUTO_CALCULATE_TYPE is exactly "0".
            if (ConMasUtility.GetMstCommonValue(cm, "CONMAS_FUNCTION", "AUTO_CALCULATE_TYPE") == "0") autoCalculateType = "0";
            // 計算マッピング
            BinderMappingOperator repOperator = new BinderMappingOperator(cm, userId, Environment.MachineName, locale, false, autoCalculateType);
            // Mapping runs after UpdateXmlData, so it works on the saved report.
            repOperator.ExecRepMapping(repTopId);

            //EXCEL出力処理
            if (resultStatus == "4")
            {
                // Files are written and sent out only when the final status is "4".
                ReportWriter writer = new ReportWriter(this.cm);

                // defTopId is read from the XML. int.Parse throws if it is missing or not numeric.
                XElement interfaces = DefinitionUtil.GetAutoOutputLayout(cm, int.Parse(xConMas.Element("top").Element("defTopId").Value));

                cmd.Parameters.Clear();
                if (interfaces != null && interfaces.Element("top").Element("interfaces") != null)
                {
                    // When an interface named AWFM is enabled (compared case-insensitively as
                    // "true"), its dateFormat is used and header output is turned off.
                    // Attribute(...).Value throws if an interface lacks the name or enable
                    // attribute.
                    XElement awfmElement = interfaces.Element("top").Element("interfaces").Elements("interface").Where(x => x.Attribute("name").Value == "AWFM" && x.Attribute("enable").Value.ToLower() == "true").FirstOrDefault();
                    if (awfmElement != null)
                    {
                        writer.DateFormat = awfmElement.Element("variables").Element("dateFormat").Value;

                        writer.WithHeader = false;
                    }
                }
                // When finishCreateSortedReport is "1", the writer also creates the sorted report
                // on output.
                if (xConMas.Element("top").Element("finishCreateSortedReport") != null && xConMas.Element("top").Element("finishCreateSortedReport").Value == "1")
                {
                    //完了時にソーティングファイルを作成する設定の場合
                    writer.isAutoCreateSortedReport = true;
                }

                writer.Locale = Common.GetLocale();
                // All files are written first, because the external cooperation file and the
                // upload both use this writer's output.
                writer.OutputAllFile(repTopId);

                util.OutputExternalCooperationFile(writer, interfaces, repTopId);
                var interfaceOperator = new ExternalOutputOperator(this.cm, repTopId, userId, Environment.MachineName, updateDate);

                // Server-side download files are deleted only when the upload succeeds and the
                // interface settings ask for deletion.
                if (interfaceOperator.UploadFiles(writer, true))
                {
                    if (interfaceOperator.DeleteServerFiles)
                    {
                        writer.DeleteAllDownLoadFile();
                    }
                }

            }

            // トリガー処理
            List<InterfaceModel> list = new List<InterfaceModel>();
            // Triggers receive the report with its final XML. The using block disposes the manager
            // even if Interface throws.
            list.Add(new InterfaceRepTable(repTopId, xConMas));

            using (TriggerManager manager = new TriggerManager(list, cm))
            {
                manager.Interface();
            }

            // Returns the same status that was saved by UpdateXmlData.
            return resultStatus;
        }

        /// <summary>
        /// 承認/否認処理用のSQLクエリを生成します。
        /// </summary>
        /// <param name="approveStatus">ステータス</param>
        /// <param name="userId">ログインユーザーID</param>
        /// <param name="isClusterLock">クラスターをロックする場合はtrue</param>
        private string CreateApproveQuery(string approveStatus, string userId, bool isClusterLock = false)
        {
            // Builds an UPDATE for the single rep_cluster row keyed by rep_sheet_id and
            // cluster_id. approver_name is looked up from mst_user inside the statement.
            // approval_sign is set only for status "4", and input_parameter only when
            // isClusterLock is also true.
            StringBuilder query = new StringBuilder();
            query.Append(" UPDATE rep_cluster");
            query.Append(" SET   input_value      = :input_value");
            query.Append("      ,display_value    = :display_value");
            query.Append("      ,approver         = :approver");
            query.Append("      ,approver_name    = (SELECT user_name FROM mst_user WHERE user_id = :approver)");
            query.Append("      ,approver_date    = :approve_date");
            query.Append("      ,approver_comment = :approver_comment");

            if (approveStatus == "4")
            {
                query.Append("      ,approval_sign = (SELECT approval_sign FROM mst_user WHERE user_id = :approver)");
                if (isClusterLock)
                {
                    query.Append("      ,input_parameter = :input_parameter");
                }
            }
            // verified appears only when approveStatus is not "0". The caller binds the parameter
            // under the same test.
            if (approveStatus != "0")
                query.Append("      ,verified = :verified");
            // sys_update_term records the server's machine name.
            query.Append("      ,sys_update_term = '" + Environment.MachineName + "'");
            query.Append("      ,sys_update_user = :sys_update_user");
            query.Append("      ,sys_update_time = :sys_update_time");

            query.Append(" WHERE rep_sheet_id    = :rep_sheet_id");
            query.Append(" AND  cluster_id       = :cluster_id");

            return query.ToString();
        }

        private void SetEditStatusXmlString(XElement xConMas, string editStatus)
        {
            // Throws NullReferenceException if the XML lacks top or editStatus.
            xConMas.Element("top").Element("editStatus").Value = editStatus;
        }

        /// <summary>
        /// 承認/否認処理
        /// </summary>
        public void ApproveCluster(string approveStatus, List<string> repTopIds, string comment, string userId, ref System.Data.DataTable approveDt, string locale, XElement xApplyMail)
        {
            try
            {
                // This command has no transaction. Each row's approval opens and commits its own
                // transaction, so approvals that finished earlier stay committed if a later row
                // throws.
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = cm.GetConnection();

                // One timestamp is shared by every approval in this batch.
                DateTime updateDate = DateTime.Now;
                List<string> alreadylockRepTop = new List<string>();
                // Each id goes through int.Parse, so a non-numeric id throws before any query
                // runs. For example, ["12", " 7"] becomes "12,7". An empty list yields "IN ()".
                string ids = string.Join(",", repTopIds.Select(id => int.Parse(id).ToString()));

                StringBuilder query = new StringBuilder();
                query.Append(" SELECT DISTINCT");
                query.Append("  T3.rep_top_id");
                query.Append(" ,T2.rep_sheet_id");
                query.Append(" ,T2.cluster_id");
                query.Append(" ,T3.rep_sheet_no");
                query.Append(" ,T2.INPUT_PARAMETER");
                query.Append(" FROM");
                query.Append("  REP_CLUSTER_ROLE T1");
                query.Append("   INNER JOIN REP_CLUSTER T2 ON T1.REP_SHEET_ID = T2.REP_SHEET_ID AND T1.CLUSTER_ID = T2.CLUSTER_ID");
                query.Append("   INNER JOIN REP_SHEET T3 ON T1.REP_SHEET_ID = T3.REP_SHEET_ID");
                // Selects Approve-type clusters whose input value is '2' and whose cluster role
                // groups include one of the user's groups. DISTINCT collapses duplicates when the
                // user belongs to several such groups. The ordering processes rows by report, then
                // sheet, then cluster.
                query.Append(" WHERE T1.GROUP_ID IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)");
                query.Append("   AND T2.CLUSTER_TYPE = 'Approve'");
                query.Append("   AND T2.INPUT_VALUE = '2'");
                query.Append("   AND T3.rep_top_id IN (" + ids + ") ");
                query.Append(" ORDER BY T3.rep_top_id, T2.rep_sheet_id, T2.cluster_id");
                cmd.CommandText = query.ToString();
                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));

                // The caller's table is replaced through ref. On return it holds only the rows
                // that were approved.
                approveDt = CommandUtility.GetDataSet(cmd).Tables[0];
                List<DataRow> removeDtList = new List<DataRow>();
                foreach (DataRow row in approveDt.Rows)
                {
                    // Rows are collected and removed after the loop, not during it, because
                    // removing from Rows while enumerating it would break the foreach.
                    if (!IsReadOnlyCluster(int.Parse(row["rep_top_id"].ToString()), int.Parse(row["rep_sheet_id"].ToString()), int.Parse(row["cluster_id"].ToString())))
                    {
                        // When GetLock returns true, the row is skipped and later removed.
                        if (!GetLock(int.Parse(row["rep_top_id"].ToString()), userId))
                        {
                            // ロック中でなければ、ロックして処理
                            AutoLock(int.Parse(row["rep_top_id"].ToString()), userId);
                            try
                            {
                                // Each row is approved in its own transaction under the auto lock
                                // taken just before.
                                ApproveCluster(approveStatus, int.Parse(row["rep_top_id"].ToString()), int.Parse(row["rep_sheet_id"].ToString()), int.Parse(row["cluster_id"].ToString()), comment, userId, locale, updateDate, xApplyMail);
                            }
                            finally
                            {
                                // The auto lock taken above is released even if the approval
                                // throws.
                                UnAutoLock(userId);
                            }
                        }
                        else
                        {
                            // Rows for reports where GetLock returned true are dropped from the
                            // result.
                            removeDtList.Add(row);
                        }
                    }
                    else
                    {
                        // Read-only clusters are dropped from the result.
                        removeDtList.Add(row);
                    }
                }

                // 対象外もしくはロック済みの伝票は削除
                foreach (DataRow row in removeDtList)
                {
                    // Removing the rows here leaves only the rows that went through approval.
                    approveDt.Rows.Remove(row);
                }
            }
            catch (Exception e)
            {
                // Exceptions are rethrown after any earlier per-row approvals have already
                // committed.
                throw e;
            }
        }

        /// <summary>
        /// Returns an empty list when the sheet or cluster id is not in the XML. Otherwise the
        /// first entry is the cluster itself, followed by each carbonCopy target that can be found.
        /// The source value is written into each target's XML value along the way. Example: cluster
        /// 3 on sheet id 10 with a target of sheetNo 2, cluster 5, yields [(10,3), (id of sheetNo
        /// 2, 5)].
        /// </summary>
        public List<rep_cluster> GetCabonCopyList(XElement xConMas, int sheetId, int clusterId)
        {
            List<rep_cluster> ret = new List<rep_cluster>();

            if (xConMas.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("repSheetId").Value == sheetId.ToString()).Count() == 0)
                return ret;

            XElement xSheet = xConMas.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("repSheetId").Value == sheetId.ToString()).First();

            if (xSheet.Element("clusters").Elements("cluster").Where(child => child.Element("clusterId").Value == clusterId.ToString()).Count() == 0)
                return ret;

            // 工程シートIDとクラスターIDをセットして返却
            rep_cluster cluster = new rep_cluster();
            cluster.rep_sheet_id = sheetId;
            cluster.cluster_id = clusterId;
            // int.Parse throws if the sheet has no numeric sheetNo.
            cluster.RepSheetNo = int.Parse(xSheet.Element("sheetNo").Value);
            ret.Add(cluster);


            // このクラスターの転記先を取得してリストに追加
            XElement xCluster = xSheet.Element("clusters").Elements("cluster").Where(child => child.Element("clusterId").Value == clusterId.ToString()).First();
            // Targets are examined only when carbonCopy has at least one targetCluster.
            if (xCluster.Element("carbonCopy") != null && xCluster.Element("carbonCopy").Element("targetCluster") != null)
                foreach (XElement xTarget in xCluster.Element("carbonCopy").Elements("targetCluster"))
                {
                    // Targets whose sheet or cluster is not in the XML are skipped silently.
                    if (xConMas.Element("top").Element("sheets") != null && xConMas.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == xTarget.Element("sheetNo").Value).Count() > 0)
                    {
                        XElement xOtherSheet = xConMas.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == xTarget.Element("sheetNo").Value).First();
                        if (xOtherSheet.Element("clusters") != null && xOtherSheet.Element("clusters").Elements("cluster").Where(child => child.Element("clusterId").Value == xTarget.Element("clusterId").Value).Count() > 0)
                        {
                            XElement xOtherCluster = xOtherSheet.Element("clusters").Elements("cluster").Where(child => child.Element("clusterId").Value == xTarget.Element("clusterId").Value).First();
                            // The target's XML value is overwritten with the source cluster's
                            // value. This changes the caller's xConMas.
                            xOtherCluster.Element("value").Value = xCluster.Element("value").Value;

                            // 工程シートIDとクラスターIDをセットして返却
                            rep_cluster otherCluster = new rep_cluster();
                            otherCluster.rep_sheet_id = int.Parse(xOtherSheet.Element("repSheetId").Value);
                            otherCluster.cluster_id = int.Parse(xOtherCluster.Element("clusterId").Value);
                            // The target's RepSheetNo is read from the cluster element's own
                            // sheetNo child.
                            otherCluster.RepSheetNo = int.Parse(xOtherCluster.Element("sheetNo").Value);
                            ret.Add(otherCluster);
                        }
                    }
                }
            return ret;
        }
        #endregion

        /// <summary>
        /// 帳票に表示するラベルを保存する
        /// </summary>
        /// <param name="model"></param>
        /// <param name="userId"></param>
        public void SaveLabel(InputReportEditLabelModel model, string userId)
        {
            // Replaces the report's labels inside one transaction. All REP_LABEL rows for the
            // report are deleted, then one row is inserted per checked label. A failure aborts
            // both steps, so the old labels remain. If no label is checked, the report ends up
            // with none.
            TransactionManager tm = new TransactionManager();
            tm.BeginTransaction(cm);
            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = cm.GetConnection();

                #region ラベル情報を更新する
                // dbNow is SQL text for the database's current time. It is placed directly into
                // the INSERT for both the regist and update times.
                string dbNow = Common.GetNowSqlYYYYMMDDHHMISS(cm);
                cmd.CommandText = "DELETE FROM REP_LABEL WHERE REP_TOP_ID = " + model.rep_top_id.ToString();
                cmd.ExecuteNonQuery();

                cmd.CommandText =
                    " INSERT INTO REP_LABEL("
                    + "  REP_TOP_ID "
                    + " ,MST_LABEL_ID "
                    + " ,SYS_REGIST_TERM "
                    + " ,SYS_REGIST_USER "
                    + " ,SYS_REGIST_TIME "
                    + " ,SYS_UPDATE_TERM "
                    + " ,SYS_UPDATE_USER "
                    + " ,SYS_UPDATE_TIME"
                    + ") VALUES ("
                    + "   " + model.rep_top_id.ToString()
                    + " , :MST_LABEL_ID "
                    + " ,'" + Environment.MachineName + "' "
                    + " ,:SYS_USER "
                    + " , " + dbNow + " "
                    + " ,'" + Environment.MachineName + "' "
                    + " ,:SYS_USER "
                    + " , " + dbNow + ")";
                foreach (Label label in model.labels)
                {
                    // Unchecked labels are skipped, so only checked ones are stored.
                    if (!label.Chk) continue;
                    // Parameters are cleared and rebound on every insert because the same command
                    // is reused for each label.
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("MST_LABEL_ID", label.ID));
                    cmd.Parameters.Add(DbFactory.CreateParameter("SYS_USER", userId));
                    cmd.ExecuteNonQuery();
                }
                #endregion

                // The commit happens only after the delete and all inserts have succeeded.
                tm.CommitTransaction(cm);
            }
            catch (Exception exp)
            {
                tm.AbortTransaction(cm);
                throw exp;
            }

        }

        /// <summary>
        /// 帳票に表示するロールを保存する
        /// </summary>
        /// <param name="model"></param>
        /// <param name="userId"></param>
        public void SaveRole(InputReportEditRoleModel model, string userId)
        {
            // Replaces the report's group roles inside one transaction. Existing REP_ROLE rows are
            // deleted, then a row is inserted for each role that has at least one right. The admin
            // role is added last. The regist and update times both use the application clock value
            // now.
            TransactionManager tm = new TransactionManager();
            ConMasUtility util = new ConMasUtility(cm);
            tm.BeginTransaction(cm);
            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = cm.GetConnection();

                DateTime now = DateTime.Now;
                string dbNow = Common.GetNowSqlYYYYMMDDHHMISS(cm);

                #region 権限情報を更新する
                cmd.CommandText = "DELETE FROM REP_ROLE WHERE REP_TOP_ID = " + model.repTopId.ToString();
                cmd.ExecuteNonQuery();

                cmd.CommandText =
                    " INSERT INTO REP_ROLE("
                    + "  REP_TOP_ID "
                    + " ,GROUP_ID "
                    + " ,ROLE_REP_READ "
                    + " ,ROLE_REP_UPDATE "
                    + " ,ROLE_REP_DELETE "
                    + " ,SYS_REGIST_TERM "
                    + " ,SYS_REGIST_USER "
                    + " ,SYS_REGIST_TIME "
                    + " ,SYS_UPDATE_TERM "
                    + " ,SYS_UPDATE_USER "
                    + " ,SYS_UPDATE_TIME"
                    + ") VALUES ("
                    + "   " + model.repTopId.ToString()
                    + " ,:GROUP_ID "
                    + " ,:ROLE_REP_READ "
                    + " ,:ROLE_REP_UPDATE "
                    + " ,:ROLE_REP_DELETE "
                    + " ,'" + Environment.MachineName + "' "
                    + " ,:sys_user "
                    + " ,:sys_regist_time "
                    + " ,'" + Environment.MachineName + "' "
                    + " ,:sys_user "
                    + " ,:sys_update_time)";
                foreach (RepRoleWithGroupNamePath role in model.roles)
                {
                    //参照権限、更新権限、削除権限がなければDBにINSERTを行わない
                    if (!role.role_rep_read && !role.role_rep_update && !role.role_rep_delete)
                        continue;

                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("GROUP_ID", role.group_id));
                    // Boolean rights are stored as 1 or 0.
                    cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_REP_READ", role.role_rep_read ? 1 : 0));
                    cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_REP_UPDATE", role.role_rep_update ? 1 : 0));
                    cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_REP_DELETE", role.role_rep_delete ? 1 : 0));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_user", userId));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", now));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", now));
                    cmd.ExecuteNonQuery();
                }
                #endregion

                // Runs inside the same transaction after the inserts, so an abort also undoes it.
                util.InvestAdminRole("rep", model.repTopId, now);

                tm.CommitTransaction(cm);
            }
            catch (Exception exp)
            {
                tm.AbortTransaction(cm);
                throw exp;
            }
        }

        /// <summary>
        /// 帳票に表示するロールを保存する
        /// </summary>
        /// <param name="topId"></param>
        /// <param name="roles"></param>
        public void SaveRole(int topId, List<DefRoleWithGroupNamePath> roles)
        {
            // Works like the model-based overload, but takes the user id from the current HTTP
            // identity, so it needs an active request. The report id is bound as a parameter, and
            // the command is disposed by the using block.
            TransactionManager tm = new TransactionManager();
            ConMasUtility util = new ConMasUtility(cm);
            tm.BeginTransaction(cm);
            string userId = Common.GetUserID(HttpContext.Current.User.Identity.Name);
            try
            {
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    cmd.Connection = cm.GetConnection();

                    DateTime now = DateTime.Now;
                    string dbNow = Common.GetNowSqlYYYYMMDDHHMISS(cm);

                    #region 権限情報を更新する
                    // All existing roles for the report are removed before the selected ones are
                    // inserted again.
                    cmd.CommandText = "DELETE FROM REP_ROLE WHERE REP_TOP_ID = :TOP_ID";
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("TOP_ID", topId));
                    cmd.ExecuteNonQuery();

                    cmd.CommandText =
                        " INSERT INTO REP_ROLE("
                        + "  REP_TOP_ID "
                        + " ,GROUP_ID "
                        + " ,ROLE_REP_READ "
                        + " ,ROLE_REP_UPDATE "
                        + " ,ROLE_REP_DELETE "
                        + " ,SYS_REGIST_TERM "
                        + " ,SYS_REGIST_USER "
                        + " ,SYS_REGIST_TIME "
                        + " ,SYS_UPDATE_TERM "
                        + " ,SYS_UPDATE_USER "
                        + " ,SYS_UPDATE_TIME"
                        + ") VALUES ("
                        + "  :TOP_ID "
                        + " ,:GROUP_ID "
                        + " ,:ROLE_REP_READ "
                        + " ,:ROLE_REP_UPDATE "
                        + " ,:ROLE_REP_DELETE "
                        + " ,'" + Environment.MachineName + "' "
                        + " ,:sys_user "
                        + " ,:sys_regist_time "
                        + " ,'" + Environment.MachineName + "' "
                        + " ,:sys_user "
                        + " ,:sys_update_time)";
                    foreach (DefRoleWithGroupNamePath role in roles)
                    {
                        //参照権限、更新権限、削除権限がなければDBにINSERTを行わない
                        if (!role.role_rep_read && !role.role_rep_update && !role.role_rep_delete)
                            continue;

                        cmd.Parameters.Clear();
                        cmd.Parameters.Clear();
                        // TOP_ID is added again on every pass because Clear also removes it.
                        cmd.Parameters.Add(DbFactory.CreateParameter("TOP_ID", topId));
                        cmd.Parameters.Add(DbFactory.CreateParameter("GROUP_ID", role.group_id));
                        cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_REP_READ", role.role_rep_read ? 1 : 0));
                        cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_REP_UPDATE", role.role_rep_update ? 1 : 0));
                        cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_REP_DELETE", role.role_rep_delete ? 1 : 0));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_user", userId));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", now));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", now));
                        cmd.ExecuteNonQuery();
                    }
                    #endregion

                    // The admin role is applied inside the same transaction, after the role rows
                    // are written.
                    util.InvestAdminRole("rep", topId, now);

                    // The commit happens only after the delete, the inserts and the admin-role
                    // step have all succeeded.
                    tm.CommitTransaction(cm);
                }
            }
            catch (Exception exp)
            {
                tm.AbortTransaction(cm);
                throw exp;
            }
        }


    }
}
