/*
 * Reads and writes a cluster's notification settings, which live inside the XML document stored in
 * one rep_top row. SetWebhookFilter loads the cluster's webhook template IDs and filter from that
 * XML, plus a choice list or time flag from rep_cluster for selection and date clusters.
 * setClustersWebhookInfo turns those IDs into template names and can build the dropdown lists.
 * SaveClusterDirect and SaveClusterWebhook each re-read the XML inside a transaction, write posted
 * values into the cluster's element through a filter object and store the whole document back
 * through UpdateXmlData. Every method finds the cluster element by sheet number, then by cluster
 * ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Xml.Linq;
using System.Data.Common;
using System.Data;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;

namespace ConMasManager.Models {
    public partial class InputReportRepository {

        /// <summary>
        /// Each non-empty webhook field must hold an integer template ID, because int.Parse throws
        /// FormatException on any other text. Names are resolved whether or not comboCreateFlg is
        /// set; the select lists are built only when it is true.
        /// </summary>
        public void setClustersWebhookInfo(rep_cluster cluster, bool comboCreateFlg = false)
        {
            Webhook web_hook = new Webhook(cm);
            List<SelectListExItem> webhook_apply_cluster_list = new List<SelectListExItem>();
            List<SelectListExItem> webhook_approve_cluster_list = new List<SelectListExItem>();
            List<SelectListExItem> webhook_remand_cluster_list = new List<SelectListExItem>();
            List<SelectListExItem> webhook_change_cluster_list = new List<SelectListExItem>();
            // The four lists stay empty unless dropdowns are requested, so the template lookups
            // run only when a list will actually be built.
            if (comboCreateFlg)
            {
                webhook_apply_cluster_list = web_hook.GetWebhookTemplateSelectItems(TemplateKey.WorkFlowApply);
                webhook_approve_cluster_list = web_hook.GetWebhookTemplateSelectItems(TemplateKey.WorkFlowApprove);
                webhook_remand_cluster_list = web_hook.GetWebhookTemplateSelectItems(TemplateKey.WorkFlowRemand);
                webhook_change_cluster_list = web_hook.GetWebhookTemplateSelectItems(TemplateKey.WorkFlowChange);
            }

            // Null and empty IDs are skipped and the matching name field is left as it was; for
            // example "12" leads to GetTemplateName(12).
            if (cluster.apply_webhook != null && cluster.apply_webhook.Length > 0)
                cluster.apply_webhook_name = web_hook.GetTemplateName(int.Parse(cluster.apply_webhook));

            if (cluster.approve_webhook != null && cluster.approve_webhook.Length > 0)
                cluster.approve_webhook_name = web_hook.GetTemplateName(int.Parse(cluster.approve_webhook));

            if (cluster.remand_webhook != null && cluster.remand_webhook.Length > 0)
                cluster.remand_webhook_name = web_hook.GetTemplateName(int.Parse(cluster.remand_webhook));

            if (cluster.change_webhook != null && cluster.change_webhook.Length > 0)
                cluster.change_webhook_name = web_hook.GetTemplateName(int.Parse(cluster.change_webhook));

            if (comboCreateFlg)
            {
                // When comboCreateFlg is true, cluster_type must be non-null here. "Approve"
                // clusters get the apply, approve and remand lists, and every other type gets only
                // the change list.
                if (cluster.cluster_type.Equals("Approve"))
                {
                    // The cluster's current ID is passed as the selected value, so the dropdown
                    // opens on the stored template.
                    cluster.WebhookApplyTempleteList = new SelectListEx(webhook_apply_cluster_list, "VALUE", "TEXT", cluster.apply_webhook);
                    cluster.WebhookApproveTempleteList = new SelectListEx(webhook_approve_cluster_list, "VALUE", "TEXT", cluster.approve_webhook);
                    cluster.WebhookRemandTempleteList = new SelectListEx(webhook_remand_cluster_list, "VALUE", "TEXT", cluster.remand_webhook);
                }
                else
                {
                    cluster.WebhookChangeTempleteList = new SelectListEx(webhook_change_cluster_list, "VALUE", "TEXT", cluster.change_webhook);
                }
            }
        }

        /// <summary>
        /// Fills the cluster's webhook IDs and WebhookFilter from the rep_top XML, then adds
        /// type-specific input data. If no rep_top row exists, the XML step is skipped and the
        /// webhook fields keep whatever values they held before.
        /// </summary>
        public void SetWebhookFilter(rep_cluster cluster)
        {
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();

                // The query uses colon-prefixed named parameters, the style used for every query
                // in these methods.
                cmd.CommandText = "SELECT xml_data FROM rep_top WHERE rep_top_id = :rep_top_id";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_id", cluster.rep_top_id));
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    if (dt.Rows.Count > 0)
                    {
                        // Only the first column of the first row is read and parsed as the whole
                        // document.
                        XElement xml_data = XElement.Parse(dt.Rows[0][0].ToString());
                        // The match compares strings, so sheet number 3 matches "3" but not "03".
                        // First() throws InvalidOperationException when no sheet matches, and a
                        // missing top or sheets element ends in a NullReferenceException.
                        var sheet = (from child in xml_data.Element("top").Element("sheets").Elements("sheet")
                                     where child.Element("sheetNo").Value == cluster.rep_sheet_no.ToString()
                                     select child).First();

                        // The same string match on clusterId applies here, and First() throws when
                        // the cluster is absent.
                        var cluster_data = (from child in sheet.Element("clusters").Elements("cluster")
                                            where child.Element("clusterId").Value == cluster.cluster_id.ToString()
                                            select child).First();

                        Webhook web_hook = new Webhook(cm);
                        // The fields are reset before reading, so a missing or blank XML element
                        // leaves an empty string instead of an earlier value.
                        cluster.apply_webhook = string.Empty;
                        cluster.approve_webhook = string.Empty;
                        cluster.remand_webhook = string.Empty;
                        cluster.change_webhook = string.Empty;
                        // Each of the four children under management/webhook is copied only when
                        // it exists and has non-empty text; otherwise its field stays empty.
                        if (cluster_data.Element("management") != null && cluster_data.Element("management").Element("webhook") != null)
                        {
                            if (cluster_data.Element("management").Element("webhook").Element("apply") != null
                                && !string.IsNullOrEmpty(cluster_data.Element("management").Element("webhook").Element("apply").Value))
                            {
                                cluster.apply_webhook = cluster_data.Element("management").Element("webhook").Element("apply").Value;
                            }

                            if (cluster_data.Element("management").Element("webhook").Element("approve") != null
                                && !string.IsNullOrEmpty(cluster_data.Element("management").Element("webhook").Element("approve").Value))
                            {
                                cluster.approve_webhook = cluster_data.Element("management").Element("webhook").Element("approve").Value;
                            }

                            if (cluster_data.Element("management").Element("webhook").Element("remand") != null
                                && !string.IsNullOrEmpty(cluster_data.Element("management").Element("webhook").Element("remand").Value))
                            {
                                cluster.remand_webhook = cluster_data.Element("management").Element("webhook").Element("remand").Value;
                            }

                            if (cluster_data.Element("management").Element("webhook").Element("change") != null
                                && !string.IsNullOrEmpty(cluster_data.Element("management").Element("webhook").Element("change").Value))
                            {
                                cluster.change_webhook = cluster_data.Element("management").Element("webhook").Element("change").Value;
                            }
                        }

                        // The filter is loaded from the whole cluster element, whether or not a
                        // management/webhook section exists.
                        cluster.WebhookFilter.SetClusterWebhookFilter(cluster_data);
                    }
                }

                // This step runs even when no rep_top row was found. The same command is reused,
                // so its parameters are cleared before the new query.
                if (cluster.cluster_type == "MultiSelect" || cluster.cluster_type == "Select" || cluster.cluster_type == "MultipleChoiceNumber")
                {
                    // The cluster's input_parameter text is keyed by sheet ID and cluster ID, not
                    // by the sheet number used in the XML.
                    cmd.CommandText = "SELECT input_parameter FROM rep_cluster WHERE rep_sheet_id = :rep_sheet_id AND cluster_id = :cluster_id";
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", cluster.rep_sheet_id));
                    cmd.Parameters.Add(DbFactory.CreateParameter("cluster_id", cluster.cluster_id));
                    using (DataTable dt2 = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        if (dt2.Rows.Count > 0)
                        {
                            ClusterParameter cp = new ClusterParameter();

                            string popup_table = string.Empty;
                            string popup_where = string.Empty;
                            // This first-column string is the source passed to getSelectParameter;
                            // popup_table and popup_where are passed by ref for that call to fill.
                            string richtext_table = dt2.Rows[0][0].ToString();
                            switch (cluster.cluster_type)
                            {
                                case "MultiSelect":
                                    // MultiSelect clusters get a multi-select list, with the
                                    // filter's SelectValue as the preselected value and false as
                                    // the last argument.
                                    cluster.MultiSelectClusterList = new MultiSelectListEx(cp.getSelectParameter(richtext_table, string.Empty, ref popup_table, ref popup_where, false),
                                                                                                      "Value",
                                                                                                      "Text",
                                                                                                            cluster.WebhookFilter.SelectValue);
                                    break;
                                // Select and MultipleChoiceNumber share one branch: a
                                // single-select list built with true as the last argument and the
                                // same preselected SelectValue.
                                case "Select":
                                case "MultipleChoiceNumber":
                                    cluster.SelectClusterList = new SelectListEx(cp.getSelectParameter(richtext_table, string.Empty, ref popup_table, ref popup_where, true),
                                                                                               "Value",
                                                                                               "Text",
                                                                                                  cluster.WebhookFilter.SelectValue);
                                    break;
                            }
                        }
                    }
                }
                else if (cluster.cluster_type == "CalendarDate" || cluster.cluster_type == "Date")
                {
                    // For date clusters, the input parameter is fetched through the shared
                    // command, and UseTime is derived from it.
                    var param = ConMasUtility.GetClusterInputParameter(cmd, cluster.rep_sheet_id, cluster.cluster_id);
                    cluster.UseTime = ClusterParameter.UseTime(param);
                }
            }
        }

        /// <summary>
        /// Stores the posted direct recipients in the cluster's XML element. The transaction begins
        /// before the read, so reading and rewriting the document share one transaction.
        /// </summary>
        public void SaveClusterDirect(rep_cluster cluster, string userId)
        {
            TransactionManager tm = new TransactionManager();
            tm.BeginTransaction(cm);
            try
            {
                // One timestamp is captured and passed to UpdateXmlData for the update.
                DateTime createupdateDate = System.DateTime.Now;
                XElement xml_data = null;
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    cmd.Connection = cm.GetConnection();

                    cmd.CommandText = "SELECT xml_data FROM rep_top WHERE rep_top_id = :rep_top_id";
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_id", cluster.rep_top_id));

                    using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        if (dt.Rows.Count > 0)
                        {
                            xml_data = XElement.Parse(dt.Rows[0][0].ToString());
                        }
                    }
                }
                // If no rep_top row exists, nothing is written, yet the transaction is still
                // committed.
                if (xml_data != null)
                {
                    var sheet = (from child in xml_data.Element("top").Element("sheets").Elements("sheet")
                                 where child.Element("sheetNo").Value == cluster.rep_sheet_no.ToString()
                                 select child).First();
                    // The filter is updated only when the sheet has at least one cluster element;
                    // otherwise the document is written back unchanged. First() below still throws
                    // when no clusterId matches.
                    if (sheet.Element("clusters") != null && sheet.Element("clusters").Element("cluster") != null)
                    {
                        var cluster_data = (from child in sheet.Element("clusters").Elements("cluster")
                                            where child.Element("clusterId").Value == cluster.cluster_id.ToString()
                                            select child).First();
                        // Each recipient collection becomes one comma-separated string, and null
                        // or empty input becomes an empty string.
                        cluster.DirectFilter.apply_mail = (cluster.apply_direct == null || cluster.apply_direct.Length == 0) ? string.Empty : string.Join(",", cluster.apply_direct);
                        cluster.DirectFilter.approve_mail = (cluster.approve_direct == null || cluster.approve_direct.Length == 0) ? string.Empty : string.Join(",", cluster.approve_direct);
                        cluster.DirectFilter.remand_mail = (cluster.remand_direct == null || cluster.remand_direct.Length == 0) ? string.Empty : string.Join(",", cluster.remand_direct);
                        cluster.DirectFilter.change_mail = (cluster.change_direct == null || cluster.change_direct.Length == 0) ? string.Empty : string.Join(",", cluster.change_direct);

                        // LINQ to XML returns live nodes from the tree, so edits
                        // UpdateClusterFilter makes to cluster_data change xml_data itself, which
                        // is serialized just below.
                        cluster.DirectFilter.UpdateClusterFilter(cluster_data, cluster.DirectFilter);
                    }

                    // XMLデータを更新
                    UpdateXmlData(cluster.rep_top_id, xml_data.ToString(), userId, createupdateDate, string.Empty);
                }
                // The commit runs only after UpdateXmlData returns without an exception.
                tm.CommitTransaction(cm);
            }
            catch (Exception)
            {
                // Any failure, including a First() with no match or a parse error, rolls back, and
                // "throw;" rethrows with the original stack trace.
                tm.AbortTransaction(cm);
                throw;
            }
        }

        /// <summary>
        /// Follows the same read, update and write sequence as SaveClusterDirect, but stores the
        /// webhook template IDs in WebhookFilter instead of joined recipient lists.
        /// </summary>
        public void SaveClusterWebhook(rep_cluster cluster, string userId)
        {
            TransactionManager tm = new TransactionManager();
            tm.BeginTransaction(cm);
            try
            {
                DateTime createupdateDate = System.DateTime.Now;
                XElement xml_data = null;
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    cmd.Connection = cm.GetConnection();

                    cmd.CommandText = "SELECT xml_data FROM rep_top WHERE rep_top_id = :rep_top_id";
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_id", cluster.rep_top_id));

                    using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        if (dt.Rows.Count > 0)
                        {
                            xml_data = XElement.Parse(dt.Rows[0][0].ToString());
                        }
                    }
                }
                if (xml_data != null)
                {
                    var sheet = (from child in xml_data.Element("top").Element("sheets").Elements("sheet")
                                 where child.Element("sheetNo").Value == cluster.rep_sheet_no.ToString()
                                 select child).First();
                    // As in SaveClusterDirect, a sheet with no cluster elements skips the filter
                    // update and the unchanged document is still saved.
                    if (sheet.Element("clusters") != null && sheet.Element("clusters").Element("cluster") != null)
                    {
                        var cluster_data = (from child in sheet.Element("clusters").Elements("cluster")
                                            where child.Element("clusterId").Value == cluster.cluster_id.ToString()
                                            select child).First();
                        // Each ID string is copied unchanged into the filter's *_mail field; for
                        // example "12" stays "12", and null becomes an empty string.
                        cluster.WebhookFilter.apply_mail = (cluster.apply_webhook == null || cluster.apply_webhook.Length == 0) ? string.Empty : cluster.apply_webhook;
                        cluster.WebhookFilter.approve_mail = (cluster.approve_webhook == null || cluster.approve_webhook.Length == 0) ? string.Empty : cluster.approve_webhook;
                        cluster.WebhookFilter.remand_mail = (cluster.remand_webhook == null || cluster.remand_webhook.Length == 0) ? string.Empty : cluster.remand_webhook;
                        cluster.WebhookFilter.change_mail = (cluster.change_webhook == null || cluster.change_webhook.Length == 0) ? string.Empty : cluster.change_webhook;

                        // UpdateClusterFilter receives the cluster's live XML node and the filter
                        // that was just filled, so the change reaches xml_data before it is saved.
                        cluster.WebhookFilter.UpdateClusterFilter(cluster_data, cluster.WebhookFilter);
                    }

                    // XMLデータを更新
                    UpdateXmlData(cluster.rep_top_id, xml_data.ToString(), userId, createupdateDate, string.Empty);
                }
                // This commit covers the single UpdateXmlData write, or nothing when the rep_top
                // row was not found.
                tm.CommitTransaction(cm);
            }
            catch (Exception)
            {
                // The rollback is followed by a rethrow, so callers still see the original
                // exception.
                tm.AbortTransaction(cm);
                throw;
            }
        }
    }
}
