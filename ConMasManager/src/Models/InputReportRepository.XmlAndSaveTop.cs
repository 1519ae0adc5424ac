/*
 * Writes a report's stored state back into its XML and saves it as a single transaction.
 * EditClusterXmlData finds each cluster of one sheet in the XML and overwrites its values,
 * approval fields, mail settings, input parameters and verified flag with the rows FindCluster
 * returns. UpdateXmlData writes a finished XML string to rep_top and then hands the same XML and
 * command to ReportTable to store the input values. SaveTop begins a transaction on the shared cm
 * connection and updates the top record and its XML. When the model is complete, it also issues an
 * auto number, regenerates the name, runs mapping, writes report files and uploads them. It then
 * runs the triggers and commits, or aborts if any step throws.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Text;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Common.Linkage;
using Wellarix.BrilaTra.API.Utility;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using System.Xml.Serialization;
using Wellarix.Standard.Util;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq.Expressions;
using Wellarix.Standard;
using Wellarix.BrilaTra.Trigger;

namespace ConMasManager.Models
{
    public partial class InputReportRepository
    {
    /// <summary>
    /// cluster属性を編集する
    /// </summary>
    /// <param name="repSheetId"></param>
    /// <param name="userId"></param>
    /// <param name="xmlString"></param>
    /// <param name="locale"></param>
    /// <returns></returns>
    private string EditClusterXmlData(int repSheetId, string userId, string xmlString, string locale)
    {
        try
        {
            // Whitespace-only input skips all editing and is returned exactly as it was passed in.
            if (!string.IsNullOrEmpty(xmlString.Trim()))
            {

                // The parsed root must hold a "top" child, so the path searched below is
                // root/top/sheets/sheet/clusters/cluster.
                XElement top = XElement.Parse(xmlString);
                // Each rep_cluster row holds the stored values for one cluster of this sheet, and
                // each row is matched to an XML cluster by clusterId.
                List<rep_cluster> clusters = FindCluster(repSheetId, userId, locale);

                foreach (var cluster in clusters)
                {
                    // Both the sheet and the cluster are matched by comparing element text with
                    // the id's ToString(). First() throws when no sheet or no cluster matches, so
                    // such a case ends in the catch and never reaches the null check.
                    XElement targetCluster = top.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("repSheetId").Value.Equals(repSheetId.ToString())).First().Element("clusters").Elements("cluster").Where(child => child.Element("clusterId").Value.Equals(cluster.cluster_id.ToString())).First();
                    if (targetCluster != null)
                    {
                        //固定文言は進捗更新しない
                        if (cluster.cluster_type == "FixedText")
                        {
                        }
                        else if (cluster.cluster_type == "Image" || cluster.cluster_type == "FreeText" || cluster.cluster_type == "DrawingImage")
                        {
                        }
                        else
                        {
                            //承認項目の場合
                            if (cluster.cluster_type.Equals("Approve"))
                            {
                                // Approve clusters get the value pair plus the full applicant and
                                // approver blocks. FixedText, Image, FreeText and DrawingImage
                                // keep their values and receive only the mail, inputParameters and
                                // verified updates that follow.
                                targetCluster.Element("value").Value = cluster.input_value;
                                targetCluster.Element("displayValue").Value = cluster.display_value;

                                // Element() returns null for a missing child, so each child is
                                // added before its Value is set. Older XML that lacks these
                                // elements therefore gains them here.
                                if (targetCluster.Element("applicant") == null) targetCluster.Add(new XElement("applicant"));
                                targetCluster.Element("applicant").Value = cluster.applicant;

                                if (targetCluster.Element("applicantName") == null) targetCluster.Add(new XElement("applicantName"));
                                targetCluster.Element("applicantName").Value = cluster.applicant_name;

                                if (targetCluster.Element("applicationDate") == null) targetCluster.Add(new XElement("applicationDate"));
                                // Dates go through ConvertNullableDateTimeToFormattedStr because
                                // applicant_date and approver_date are nullable DateTime values,
                                // while the XML holds text.
                                targetCluster.Element("applicationDate").Value = ConMasUtility.ConvertNullableDateTimeToFormattedStr(cluster.applicant_date);

                                if (targetCluster.Element("applicantComment") == null) targetCluster.Add(new XElement("applicantComment"));
                                targetCluster.Element("applicantComment").Value = cluster.applicant_comment;

                                if (targetCluster.Element("approver") == null) targetCluster.Add(new XElement("approver"));
                                targetCluster.Element("approver").Value = cluster.approver;

                                if (targetCluster.Element("approverName") == null) targetCluster.Add(new XElement("approverName"));
                                targetCluster.Element("approverName").Value = cluster.approver_name;

                                if (targetCluster.Element("approvalDate") == null) targetCluster.Add(new XElement("approvalDate"));
                                targetCluster.Element("approvalDate").Value = ConMasUtility.ConvertNullableDateTimeToFormattedStr(cluster.approver_date);

                                if (targetCluster.Element("approverComment") == null) targetCluster.Add(new XElement("approverComment"));
                                targetCluster.Element("approverComment").Value = cluster.approver_comment;

                                if (targetCluster.Element("approvalSignImage") == null) targetCluster.Add(new XElement("approvalSignImage"));
                                targetCluster.Element("approvalSignImage").Value = cluster.approval_sign;
                            }
                            // 指示項目・点検項目の場合
                            else if (cluster.cluster_type.Equals("Create") || cluster.cluster_type.Equals("Inspect"))
                            {
                                // Create and Inspect clusters carry approver data but no applicant
                                // elements, so only the approver block is written here.
                                targetCluster.Element("value").Value = cluster.input_value;
                                targetCluster.Element("displayValue").Value = cluster.display_value;
                                if (targetCluster.Element("approver") == null) targetCluster.Add(new XElement("approver"));
                                targetCluster.Element("approver").Value = cluster.approver;

                                if (targetCluster.Element("approverName") == null) targetCluster.Add(new XElement("approverName"));
                                targetCluster.Element("approverName").Value = cluster.approver_name;

                                if (targetCluster.Element("approvalDate") == null) targetCluster.Add(new XElement("approvalDate"));
                                targetCluster.Element("approvalDate").Value = ConMasUtility.ConvertNullableDateTimeToFormattedStr(cluster.approver_date);

                                if (targetCluster.Element("approverComment") == null) targetCluster.Add(new XElement("approverComment"));
                                targetCluster.Element("approverComment").Value = cluster.approver_comment;

                                if (targetCluster.Element("approvalSignImage") == null) targetCluster.Add(new XElement("approvalSignImage"));
                                targetCluster.Element("approvalSignImage").Value = cluster.approval_sign;
                            }
                            else
                            {
                                // Every other input type passes its values through nullToString
                                // before assigning them, unlike the Approve, Create and Inspect
                                // branches.
                                targetCluster.Element("value").Value = nullToString(cluster.input_value);
                                targetCluster.Element("displayValue").Value = nullToString(cluster.display_value);
                            }
                        }
                        // Management and then mail are created first, so that every later chained
                        // Element("management").Element("mail") call finds an existing parent.
                        if (targetCluster.Element("management") == null)
                        {
                            targetCluster.Add(new XElement("management"));
                        }
                        if (targetCluster.Element("management").Element("mail") == null)
                        {
                            targetCluster.Element("management").Add(new XElement("mail"));
                        }
                        if (targetCluster.Element("management").Element("mail").Element("apply") == null)
                        {
                            targetCluster.Element("management").Element("mail").Add(new XElement("apply"));
                        }
                        if (targetCluster.Element("management").Element("mail").Element("approve") == null)
                        {
                            targetCluster.Element("management").Element("mail").Add(new XElement("approve"));
                        }
                        if (targetCluster.Element("management").Element("mail").Element("remand") == null)
                        {
                            targetCluster.Element("management").Element("mail").Add(new XElement("remand"));
                        }
                        if (targetCluster.Element("management").Element("mail").Element("change") == null)
                        {
                            targetCluster.Element("management").Element("mail").Add(new XElement("change"));
                        }

                        // Approve clusters keep the apply, approve and remand addresses and clear
                        // change. Every other type gets the reverse, with only the change address
                        // kept.
                        if (cluster.cluster_type.Equals("Approve"))
                        {
                            //メール情報を設定する
                            targetCluster.Element("management").Element("mail").Element("apply").Value = cluster.apply_mail;
                            targetCluster.Element("management").Element("mail").Element("approve").Value = cluster.approve_mail;
                            targetCluster.Element("management").Element("mail").Element("remand").Value = cluster.remand_mail;
                            targetCluster.Element("management").Element("mail").Element("change").Value = string.Empty;
                        }
                        else
                        {
                            //メール情報を設定する
                            targetCluster.Element("management").Element("mail").Element("apply").Value = string.Empty;
                            targetCluster.Element("management").Element("mail").Element("approve").Value = string.Empty;
                            targetCluster.Element("management").Element("mail").Element("remand").Value = string.Empty;
                            targetCluster.Element("management").Element("mail").Element("change").Value = cluster.change_mail;
                        }

                        // Unlike the other fields, inputParameters is never created, so it must
                        // already exist in each matched cluster.
                        targetCluster.Element("inputParameters").Value = cluster.input_parameter;

                        // The verified element holds "1" when cluster.Verified is true and an
                        // empty string otherwise. It is never set to "0".
                        string verified = string.Empty;
                        if (cluster.Verified) verified = "1";
                        if (targetCluster.Element("verified") == null) targetCluster.Add(new XElement("verified"));
                        targetCluster.Element("verified").Value = verified;
                    }
                }
                // Only the re-serialized document is returned, which holds every cluster edited in
                // the loop above.
                xmlString = top.ToString();
            }
            return xmlString;
        }
        catch (Exception err) { throw err; }
    }

    /// <summary>
    /// 上流工程更新処理
    /// </summary>
    /// <param name="repTopId"></param>
    /// <param name="xmlString"></param>
    /// <param name="userId"></param>
    /// <param name="updateDate"></param>
    /// <param name="editStatus"></param>
    /// <param name="thumbnail"></param>
    private void UpdateXmlData(int repTopId, string xmlString, string userId, DateTime updateDate, string editStatus = "", byte[] thumbnail = null)
    {
        try
        {
            #region UPDATE処理

            // The command uses the cm connection, so this update runs inside whatever transaction
            // the caller opened on cm, as SaveTop does.
            using (DbCommand commandUpdate = DbFactory.CreateCommand())
            {
            commandUpdate.Connection = cm.GetConnection();
            StringBuilder sqlbUpdate = new StringBuilder();
            sqlbUpdate.Clear();
            sqlbUpdate.Append(" UPDATE rep_top SET");
            sqlbUpdate.Append("  xml_data = :xml_data");
            // Placeholders {0} and {1} receive the optional edit_refer_status and thumbnail_file
            // fragments. Each one is an empty string when not used, so that column stays
            // unchanged.
            sqlbUpdate.Append("  {0}");
            sqlbUpdate.Append("  {1}");
            sqlbUpdate.Append(" ,sys_update_term = :sys_update_term");
            sqlbUpdate.Append(" ,sys_update_user = :sys_update_user");
            // The user name is looked up from mst_user by the same sys_update_user parameter. An
            // unknown user id therefore stores no name.
            sqlbUpdate.Append(" ,sys_update_user_name = (SELECT user_name FROM mst_user WHERE user_id = :sys_update_user)");
            sqlbUpdate.Append(" ,sys_update_time = :sys_update_time");
            sqlbUpdate.Append(" WHERE");
            sqlbUpdate.Append("     rep_top_id = :rep_top_id");


            // パラメータ・セット
            commandUpdate.Parameters.Clear();
            // Only rep_top_id selects the row, and the whole xml_data column is replaced with the
            // string passed in.
            commandUpdate.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
            commandUpdate.Parameters.Add(DbFactory.CreateParameter("xml_data", xmlString));
            commandUpdate.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
            commandUpdate.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
            commandUpdate.Parameters.Add(DbFactory.CreateParameter("sys_update_time", updateDate));

            string editReferStatus = string.Empty;
            // Any non-empty editStatus is parsed with int.Parse, so a non-numeric status throws
            // FormatException before the update runs.
            if (!string.IsNullOrEmpty(editStatus))
            {
                editReferStatus = " ,edit_refer_status = :edit_refer_status";
                commandUpdate.Parameters.Add(DbFactory.CreateParameter("edit_refer_status", int.Parse(editStatus)));
            }

            string sqlThumb = string.Empty;
            // A null or zero-length thumbnail leaves thumbnail_file untouched rather than clearing
            // it.
            if (thumbnail != null && thumbnail.Length > 0)
            {
                sqlThumb = ",thumbnail_file = :thumbnail_file";
                commandUpdate.Parameters.Add(DbFactory.CreateParameter("thumbnail_file", thumbnail));
            }

            // Parameters are added before the text is built, but the two optional parameters exist
            // only when their fragment is also formatted in. For example, an editStatus of "2"
            // with no thumbnail yields ",edit_refer_status = :edit_refer_status" in {0} and
            // nothing in {1}.
            commandUpdate.CommandText = string.Format(sqlbUpdate.ToString(), editReferStatus, sqlThumb);
            commandUpdate.ExecuteNonQuery();

            // 入力値セット
            using (ReportTable reportAPI = new ReportTable(XElement.Parse(xmlString), commandUpdate))
            {
                // After the row update, the same command and the freshly parsed XML go to
                // ReportTable, which stores the input values inside the same connection.
                reportAPI.Update(commandUpdate);
            }
            }
            #endregion
        }
        catch (Exception err) { throw err; }
    }

    /// <summary>
    /// 上流工程更新処理
    /// </summary>
    /// <param name="model"></param>
    /// <param name="userId"></param>
    public void SaveTop(InputReportEditTopModel model, string userId)
    {
        // Every database step below, including mapping, numbering and triggers, runs on cm inside
        // this transaction, and it is committed only at the end.
        var tm = new TransactionManager();
        tm.BeginTransaction(cm);

        try
        {
            // One timestamp is captured and passed to every update, numbering call and upload, so
            // all records of this save share the same time.
            DateTime updateDate = DateTime.Now;

            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                rep_top top = model.rep_top;

                // トップを更新
                UpdateRepTop(command, model, top, userId);

                //XMLを作る処理
                string editedXmlData = EditTopXmlData(top.rep_top_id, userId, updateDate, top);

                // Numbering, name regeneration and the later output steps run only when the model
                // is marked complete by a user or by a super manager.
                if (model.IsComplete || model.IsCompleteSuperManager)
                {
                    // The numbering operator reads its settings from the edited XML, so it sees
                    // the values just written by EditTopXmlData.
                    var autoNumberingOperator = new AutoNumberingOperator4Edit(cm, XElement.Parse(editedXmlData));
                    autoNumberingOperator.Load();
                    //処理が有効な場合のみ往信番号を発行する
                    if (autoNumberingOperator.IsEnabled)
                    {
                        //往信番号を発行する
                        if (autoNumberingOperator.HasToIssue && string.IsNullOrEmpty(autoNumberingOperator.GetAutoNumberingValue()))
                        {
                            // A number is issued only when numbering is enabled, required, and not
                            // already present. Saving an already numbered report again therefore
                            // keeps its existing number.
                            autoNumberingOperator.Issue(updateDate, userId);

                            //クラスタに自動採番された値をセットする　指定されている場合のみ実行
                            if (autoNumberingOperator.HasToSetClusterValue)
                            {
                                // SetValueToCluster rewrites editedXmlData by reference, so the
                                // new number reaches the XML that is saved later.
                                autoNumberingOperator.SetValueToCluster(ref editedXmlData);
                            }

                            //ヘッダ項目に自動採番された値をセットする
                            autoNumberingOperator.UpdateTop(top.rep_top_id, userId, updateDate);

                            //表示部クラスタに自動採番された値をセットする　指定されている場合のみ実行
                            if (autoNumberingOperator.HasToSetClusterValue)
                            {
                                //表示部クラスタの更新
                                autoNumberingOperator.UpdateDisplayCluster(userId, updateDate);
                            }
                        }
                    }
                    // The XML is parsed afresh here so that the check sees any number set into a
                    // cluster above. Either the XML itself or the numbering operator can require a
                    // new name.
                    if (IsNameRegenerate(XElement.Parse(editedXmlData)) || autoNumberingOperator.NeedsToNameRegenerate)
                    {
                        XElement editedXelementData = XElement.Parse(editedXmlData);
                        // GenerateRepTopName edits the element in place, and the new repTopName is
                        // then read back from it.
                        GenerateRepTopName(editedXelementData, updateDate);

                        string editedRepTopName = editedXelementData.Element("top").Element("repTopName").Value;
                        UpdateRepTopName(cm, top.rep_top_id, editedRepTopName, userId, updateDate);
                        // The renamed XML replaces the string, so the rep_top name column and the
                        // stored XML agree.
                        editedXmlData = editedXelementData.ToString();

                    }
                }

                // トップXMLデータを更新
                UpdateXmlData(top.rep_top_id, editedXmlData, userId, updateDate);

                //トップオプションを更新
                if (model.rep_top_option.rep_top_id == 0) model.rep_top_option.rep_top_id = model.rep_top.rep_top_id;
                // A new option record has rep_top_id 0, so it is first linked to this top before
                // the upsert.
                UpsertRepTopOption(model.rep_top_option, userId);

                // 日常点検・巡視の場合、入力値からデータ値を計算して再々登録する
                if (model.IsComplete || model.IsCompleteSuperManager)
                {
                    //区間入力の実施有無取得
                    String auto_flg = "1";
                    // The flag stays "1" unless the master value is exactly "0". A missing master
                    // entry returns String.Empty and so keeps "1".
                    if (ConMasUtility.GetMstCommonValue(cm, "CONMAS_FUNCTION", "AUTO_CALCULATE_TYPE", String.Empty) == "0")
                        auto_flg = "0";

                    BinderMappingOperator mo = new BinderMappingOperator(cm, userId,
                        Environment.MachineName, Common.GetLocale(), false, auto_flg);
                    // Mapping runs after the XML update, so it reads the values saved in this
                    // transaction.
                    mo.ExecRepMapping(top.rep_top_id, true);

                    //報告書出力
                    ReportWriter writer = new ReportWriter(cm);
                    ConMasUtility util = new ConMasUtility(cm);

                    XElement autoOutputLayout = DefinitionUtil.GetAutoOutputLayout(cm, top.def_top_id);

                    command.Parameters.Clear();
                    if (autoOutputLayout != null && autoOutputLayout.Element("top").Element("interfaces") != null)
                    {
                        // Only an interface named "AWFM" whose enable attribute reads "true", in
                        // any letter case, switches the writer to its own date format with no
                        // header.
                        XElement awfmLink = autoOutputLayout.Element("top").Element("interfaces").Elements("interface").Where(x => x.Attribute("name").Value == "AWFM" && x.Attribute("enable").Value.ToLower() == "true").FirstOrDefault();

                        if (awfmLink != null)
                        {
                            //At this point, it has been judged that autoOutputLayout is not null
                            writer.DateFormat = awfmLink.Element("variables").Element("dateFormat").Value;
                            writer.WithHeader = false;
                        }
                    }
                    XElement actXml = XElement.Parse(editedXmlData);
                    //HyperV用 ファイルソート対応
                    //ファイルソートが完了していることを確認して、、、
                    if (actXml.Element("top").Element("finishCreateSortedReport") != null)
                    {
                        // Sorted output is marked as already done only when
                        // finishCreateSortedReport exists and holds "1".
                        if (actXml.Element("top").Element("finishCreateSortedReport").Value == "1")
                        {
                            //ファイルソートは済んでいる
                            writer.isAutoCreateSortedReport = true;
                        }
                    }
                    //HyperV用 ファイルソート対応 ここまで

                    writer.Locale = Common.GetLocale();
                    // Files are written first, then the external cooperation file, and the upload
                    // step uses the same writer.
                    writer.OutputAllFile(top.rep_top_id);
                    util.OutputExternalCooperationFile(writer, autoOutputLayout, top.rep_top_id);
                    ExternalOutputOperator outOp = new ExternalOutputOperator(
                        cm, top.rep_top_id, userId, Environment.MachineName, updateDate);
                    // Server files are deleted only when the upload returns true and the operator
                    // asks for deletion, so a failed upload leaves them in place.
                    if (outOp.UploadFiles(writer, true))
                    {
                        if (outOp.DeleteServerFiles)
                        {
                            writer.DeleteAllDownLoadFile();
                        }
                    }
                }

                //上流工程のトリガーを実行する
                List<InterfaceModel> intfs = new List<InterfaceModel>();
                // Triggers receive the final XML, including any number and regenerated name, and
                // run on cm before the commit.
                intfs.Add(new InterfaceRepTable(top.rep_top_id, XElement.Parse(editedXmlData)));
                using(var intf = new TriggerManager(intfs, cm))
                {
                    intf.Interface();
                }
            }

            // Committing last means any failure above, including output, upload or triggers, rolls
            // back every database change of this save.
            tm.CommitTransaction(cm);
        }
        catch (Exception err)
        {
            // The abort runs before logging, and the bare throw passes the original exception and
            // its stack trace on to the caller.
            tm.AbortTransaction(cm);
            MvcApplication.logger.Error("SaveTop failed.", err);
            throw;
        }
    }
    }
}
