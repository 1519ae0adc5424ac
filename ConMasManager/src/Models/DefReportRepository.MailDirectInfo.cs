/*
 * Fills def_cluster objects with their mail-template and direct-template settings so they can be
 * shown and edited. The mail info methods and the direct info methods turn the template ids
 * already stored on a cluster into display names. When asked, they also build dropdown lists with
 * the stored ids preselected. The two filter methods read the cluster's definition from the XML
 * kept in def_top and reset and refill those id fields. They then hand the XML element to the
 * cluster's filter object and, depending on cluster_type, build the cluster's value list or its
 * time flag. Mail settings hold one id string per event, while direct settings hold an array of
 * ids. Because the filter methods write the same id fields the info methods read, running a filter
 * method first makes the names and selections reflect the stored XML.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;

namespace ConMasManager.Models
{
    public partial class DefReportRepository
    {

        /// <summary>
        /// Works on a whole list of clusters. The four template lists are fetched once, before the
        /// loop, and every cluster's dropdown is built from the same fetched items. When
        /// comboCreateFlg is false the lists stay empty and are never used, so only the *_name
        /// fields change.
        /// </summary>
        public void SetClustersMailInfo(List<def_cluster> clusters, string locale, bool comboCreateFlg = false)
        {
            // These are empty lists until comboCreateFlg asks for the real ones. That keeps the
            // variables non-null without paying for four template lookups when no dropdowns are
            // needed.
            List<SelectListExItem> applyMailTemplete = new List<SelectListExItem>();
            List<SelectListExItem> approveMailTemplete = new List<SelectListExItem>();
            List<SelectListExItem> remandMailTemplete = new List<SelectListExItem>();
            List<SelectListExItem> changeMailTemplete = new List<SelectListExItem>();
            if (comboCreateFlg)
            {
                applyMailTemplete = Common.getMailCompleteTempleteList(Mail.FILE_MAIL_APPLY, locale);
                approveMailTemplete = Common.getMailCompleteTempleteList(Mail.FILE_MAIL_APPROVE, locale);
                remandMailTemplete = Common.getMailCompleteTempleteList(Mail.FILE_MAIL_REMAND, locale);
                changeMailTemplete = Common.getMailCompleteTempleteList(Mail.FILE_MAIL_CHANGE, locale);
            }

            // An empty clusters list makes this a no-op apart from the template fetches above.
            foreach (var cluster in clusters)
            {
                // A name is looked up only for a non-empty id. A null or empty id leaves the
                // matching *_name field as it was, so a value left from earlier use of the object
                // is not cleared.
                if (!string.IsNullOrEmpty(cluster.apply_mail))
                {
                    cluster.apply_mail_name = Common.getMailTempleteName(Mail.FILE_MAIL_APPLY, cluster.apply_mail, locale);
                }
                if (!string.IsNullOrEmpty(cluster.approve_mail))
                {
                    cluster.approve_mail_name = Common.getMailTempleteName(Mail.FILE_MAIL_APPROVE, cluster.approve_mail, locale);
                }
                if (!string.IsNullOrEmpty(cluster.remand_mail))
                {
                    cluster.remand_mail_name = Common.getMailTempleteName(Mail.FILE_MAIL_REMAND, cluster.remand_mail, locale);
                }
                if (!string.IsNullOrEmpty(cluster.change_mail))
                {
                    cluster.change_mail_name = Common.getMailTempleteName(Mail.FILE_MAIL_CHANGE, cluster.change_mail, locale);
                }

                // Approve clusters get the three apply/approve/remand dropdowns and every other
                // cluster type gets only the change dropdown. For example, a cluster_type of
                // "Input" ends up with MailChangeTempleteList set and the other three untouched. A
                // null cluster_type throws NullReferenceException on Equals.
                if (comboCreateFlg)
                {
                    if (cluster.cluster_type.Equals("Approve"))
                    {
                        // The stored id is passed as the selected value, so the dropdown opens on
                        // the cluster's current template.
                        cluster.MailApplyTempleteList = new SelectListEx(applyMailTemplete, "VALUE", "TEXT", cluster.apply_mail);
                        cluster.MailApproveTempleteList = new SelectListEx(approveMailTemplete, "VALUE", "TEXT", cluster.approve_mail);
                        cluster.MailRemandTempleteList = new SelectListEx(remandMailTemplete, "VALUE", "TEXT", cluster.remand_mail);
                    }
                    else
                    {
                        cluster.MailChangeTempleteList = new SelectListEx(changeMailTemplete, "VALUE", "TEXT", cluster.change_mail);
                    }
                }
            }
        }

        /// <summary>
        /// Single-cluster form of SetClustersMailInfo with the same steps: resolve names for
        /// non-empty ids, then, if comboCreateFlg is set, build dropdowns split by whether
        /// cluster_type is "Approve". The template lists are fetched on each call, so calling this
        /// in a loop fetches them once per cluster.
        /// </summary>
        public void SetClusterMailInfo(def_cluster cluster, string locale, bool comboCreateFlg = false)
        {
            List<SelectListExItem> applyMailTemplete = new List<SelectListExItem>();
            List<SelectListExItem> approveMailTemplete = new List<SelectListExItem>();
            List<SelectListExItem> remandMailTemplete = new List<SelectListExItem>();
            List<SelectListExItem> changeMailTemplete = new List<SelectListExItem>();
            if (comboCreateFlg)
            {
                applyMailTemplete = Common.getMailCompleteTempleteList(Mail.FILE_MAIL_APPLY, locale);
                approveMailTemplete = Common.getMailCompleteTempleteList(Mail.FILE_MAIL_APPROVE, locale);
                remandMailTemplete = Common.getMailCompleteTempleteList(Mail.FILE_MAIL_REMAND, locale);
                changeMailTemplete = Common.getMailCompleteTempleteList(Mail.FILE_MAIL_CHANGE, locale);
            }
            if (!string.IsNullOrEmpty(cluster.apply_mail))
            {
                cluster.apply_mail_name = Common.getMailTempleteName(Mail.FILE_MAIL_APPLY, cluster.apply_mail, locale);
            }
            if (!string.IsNullOrEmpty(cluster.approve_mail))
            {
                cluster.approve_mail_name = Common.getMailTempleteName(Mail.FILE_MAIL_APPROVE, cluster.approve_mail, locale);
            }
            if (!string.IsNullOrEmpty(cluster.remand_mail))
            {
                cluster.remand_mail_name = Common.getMailTempleteName(Mail.FILE_MAIL_REMAND, cluster.remand_mail, locale);
            }
            if (!string.IsNullOrEmpty(cluster.change_mail))
            {
                cluster.change_mail_name = Common.getMailTempleteName(Mail.FILE_MAIL_CHANGE, cluster.change_mail, locale);
            }

            // The same rule applies as in the list version: "Approve" gets apply/approve/remand
            // lists and anything else gets the change list. cluster_type must not be null here.
            if (comboCreateFlg)
            {
                if (cluster.cluster_type.Equals("Approve"))
                {
                    cluster.MailApplyTempleteList = new SelectListEx(applyMailTemplete, "VALUE", "TEXT", cluster.apply_mail);
                    cluster.MailApproveTempleteList = new SelectListEx(approveMailTemplete, "VALUE", "TEXT", cluster.approve_mail);
                    cluster.MailRemandTempleteList = new SelectListEx(remandMailTemplete, "VALUE", "TEXT", cluster.remand_mail);
                }
                else
                {
                    cluster.MailChangeTempleteList = new SelectListEx(changeMailTemplete, "VALUE", "TEXT", cluster.change_mail);
                }
            }
        }

        /// <summary>
        /// Loads the stored mail settings for one cluster from the def_top XML, then prepares the
        /// controls used to pick the filter value. The XML part runs only when a def_top row exists
        /// for def_top_id. If none exists, the mail ids and MailFileter keep their previous state,
        /// but the value-list and time steps below still run.
        /// </summary>
        public void SetMailFilter(def_cluster cluster)
        {
            // One command object is reused for every query in this method. That is why each query
            // clears Parameters before adding its own.
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                cmd.CommandText = "SELECT xml_data FROM def_top WHERE def_top_id = :def_top_id";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", cluster.def_top_id));
                using (DataTable xmlTable = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    if (xmlTable.Rows.Count > 0)
                    {
                        // Walks root → top → sheets → the sheet whose sheetNo text equals
                        // def_sheet_no as a string → clusters → the cluster whose clusterId text
                        // equals cluster_id. A missing element along the path gives a null and a
                        // NullReferenceException. No matching sheet or cluster makes First throw
                        // InvalidOperationException. The comparison is on exact text, so a sheetNo
                        // of "01" would not match def_sheet_no 1.
                        XElement targetCluster = XElement.Parse(xmlTable.Rows[0][0].ToString()).Element("top")
                                                .Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == cluster.def_sheet_no.ToString()).First()
                                                .Element("clusters").Elements("cluster").Where(child => child.Element("clusterId").Value == cluster.cluster_id.ToString()).First();

                        // All four ids are cleared before reading. An event that is absent from
                        // the XML, or has an empty element, ends up as an empty string rather than
                        // keeping a stale id.
                        cluster.apply_mail = string.Empty;
                        cluster.approve_mail = string.Empty;
                        cluster.remand_mail = string.Empty;
                        cluster.change_mail = string.Empty;
                        // The management and mail elements are both optional. Without them all
                        // four ids stay empty, and the filter is still set from the cluster
                        // element below.
                        if (targetCluster.Element("management") != null && targetCluster.Element("management").Element("mail") != null)
                        {
                            // Each event is read the same way: the element must exist and have
                            // non-empty text, otherwise the empty string set above stays.
                            if (targetCluster.Element("management").Element("mail").Element("apply") != null &&
                                !string.IsNullOrEmpty(targetCluster.Element("management").Element("mail").Element("apply").Value))
                            {
                                cluster.apply_mail = targetCluster.Element("management").Element("mail").Element("apply").Value;
                            }
                            if (targetCluster.Element("management").Element("mail").Element("approve") != null &&
                                !string.IsNullOrEmpty(targetCluster.Element("management").Element("mail").Element("approve").Value))
                            {
                                cluster.approve_mail = targetCluster.Element("management").Element("mail").Element("approve").Value;
                            }
                            if (targetCluster.Element("management").Element("mail").Element("remand") != null &&
                                !string.IsNullOrEmpty(targetCluster.Element("management").Element("mail").Element("remand").Value))
                            {
                                cluster.remand_mail = targetCluster.Element("management").Element("mail").Element("remand").Value;
                            }
                            if (targetCluster.Element("management").Element("mail").Element("change") != null &&
                                !string.IsNullOrEmpty(targetCluster.Element("management").Element("mail").Element("change").Value))
                            {
                                cluster.change_mail = targetCluster.Element("management").Element("mail").Element("change").Value;
                            }
                        }
                        // The whole cluster element is handed over, so the filter object reads its
                        // own part of the XML. This runs before the value lists are built, because
                        // they preselect MailFileter.SelectValue.
                        cluster.MailFileter.SetClusterMailFilter(targetCluster);
                    }
                }

                // Only the three selection-type clusters need a list of choices, and only the two
                // date types need the time flag. Any other type gets neither.
                if (cluster.cluster_type == "MultiSelect" || cluster.cluster_type == "Select" ||
                    cluster.cluster_type == "MultipleChoiceNumber")
                {
                    // The choices come from the cluster's input_parameter column, keyed by
                    // def_sheet_id and cluster_id. With no matching row, no list is built and the
                    // list properties keep whatever they held.
                    cmd.CommandText = "SELECT input_parameter FROM def_cluster WHERE def_sheet_id = :def_sheet_id AND cluster_id = :cluster_id";
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("def_sheet_id", cluster.def_sheet_id));
                    cmd.Parameters.Add(DbFactory.CreateParameter("cluster_id", cluster.cluster_id));
                    using (DataTable inputDataTable = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        if (inputDataTable.Rows.Count > 0)
                        {
                            // SQL and MTAB__FIELD are filled by reference by getSelectParameter
                            // but are not used afterwards in this method. The string.Empty
                            // argument is passed as is.
                            var param = new ClusterParameter();
                            string SQL = string.Empty;
                            string MTAB__FIELD = string.Empty;
                            // The first column of the first row is the raw input_parameter text,
                            // and it is parsed into choices by getSelectParameter.
                            string DefaultValue = inputDataTable.Rows[0][0].ToString();

                            switch (cluster.cluster_type)
                            {
                                case "MultiSelect":
                                    // MultiSelect passes false as the last argument of
                                    // getSelectParameter and wraps the result in a
                                    // MultiSelectListEx. Select and MultipleChoiceNumber pass true
                                    // and use a single-select SelectListEx. Both preselect the
                                    // filter's SelectValue.
                                    cluster.MultiSelectClusterList = new MultiSelectListEx(param.getSelectParameter(DefaultValue, string.Empty, ref SQL, ref MTAB__FIELD, false), "Value", "Text", cluster.MailFileter.SelectValue);
                                    break;

                                case "Select":
                                case "MultipleChoiceNumber":
                                    cluster.SelectClusterList = new SelectListEx(param.getSelectParameter(DefaultValue, string.Empty, ref SQL, ref MTAB__FIELD, true), "Value", "Text", cluster.MailFileter.SelectValue);
                                    break;
                            }
                        }
                    }
                }
                else if (cluster.cluster_type == "CalendarDate" || cluster.cluster_type == "Date")
                {
                    // 日時指定時間幅設定
                    string inputValue = ConMasUtility.GetClusterInputParameter(cmd, cluster.def_sheet_id, cluster.cluster_id, true);
                    // The input parameter is fetched through the same command, and UseTime derives
                    // from it whether the date filter carries a time part.
                    cluster.UseTime = ClusterParameter.UseTime(inputValue);
                }
            }
        }

        /// <summary>
        /// Direct counterpart of SetClustersMailInfo. Each direct setting is an array of template
        /// ids, so names are comma-joined and dropdowns are multi-selects. One Direct instance
        /// built on this repository's cm serves every lookup in the call.
        /// </summary>
        public void setClustersDirectInfo(List<def_cluster> clusters, bool comboCreateFlg = false)
        {
            var Direct = new Direct(this.cm);

            List<SelectListExItem> applyDirectTemplete = new List<SelectListExItem>();
            List<SelectListExItem> approveDirectTemplete = new List<SelectListExItem>();
            List<SelectListExItem> remandDirectTemplete = new List<SelectListExItem>();
            List<SelectListExItem> changeDirectTemplete = new List<SelectListExItem>();

            // The four template item lists are fetched once for the whole clusters list and only
            // when dropdowns are requested. Otherwise they stay empty and unused.
            if (comboCreateFlg)
            {
                applyDirectTemplete = Direct.GetDirectTemplateSelectItems(TemplateKey.ApplyDirect);
                approveDirectTemplete = Direct.GetDirectTemplateSelectItems(TemplateKey.ApproveDirect);
                remandDirectTemplete = Direct.GetDirectTemplateSelectItems(TemplateKey.RemandDirect);
                changeDirectTemplete = Direct.GetDirectTemplateSelectItems(TemplateKey.ChangeDirect);
            }

            foreach (var cluster in clusters)
            {
                // A null or zero-length array leaves apply_direct_name unchanged. Otherwise every
                // id is mapped to its template name in array order and joined with commas, with no
                // space. For example, ids {"a","b"} become "nameOfA,nameOfB".
                if (cluster.apply_direct != null && cluster.apply_direct.Length > 0)
                {
                    cluster.apply_direct_name = string.Join(",", cluster.apply_direct.Select(r =>
                            Direct.GetTemplateName(TemplateKey.ApplyDirect, r)
                    ));
                }
                if (cluster.approve_direct != null && cluster.approve_direct.Length > 0)
                {
                    cluster.approve_direct_name = string.Join(",", cluster.approve_direct.Select(r =>
                        Direct.GetTemplateName(TemplateKey.ApproveDirect, r)
                    ));
                }
                if (cluster.remand_direct != null && cluster.remand_direct.Length > 0)
                {
                    cluster.remand_direct_name = string.Join(",", cluster.remand_direct.Select(r =>
                        Direct.GetTemplateName(TemplateKey.RemandDirect, r)
                    ));
                }
                if (cluster.change_direct != null && cluster.change_direct.Length > 0)
                {
                    cluster.change_direct_name = string.Join(",", cluster.change_direct.Select(r =>
                        Direct.GetTemplateName(TemplateKey.ChangeDirect, r)
                    ));
                }

                // "Approve" clusters get apply/approve/remand multi-selects and all other types
                // get only the change multi-select. A null cluster_type throws on Equals.
                if (comboCreateFlg)
                {
                    if (cluster.cluster_type.Equals("Approve"))
                    {
                        // The whole id array is passed as the selection, so every stored template
                        // is preselected. A null array is passed through as is.
                        cluster.DirectApplyTempleteList = new MultiSelectListEx(applyDirectTemplete, "VALUE", "TEXT", cluster.apply_direct);
                        cluster.DirectApproveTempleteList = new MultiSelectListEx(approveDirectTemplete, "VALUE", "TEXT", cluster.approve_direct);
                        cluster.DirectRemandTempleteList = new MultiSelectListEx(remandDirectTemplete, "VALUE", "TEXT", cluster.remand_direct);
                    }
                    else
                    {
                        cluster.DirectChangeTempleteList = new MultiSelectListEx(changeDirectTemplete, "VALUE", "TEXT", cluster.change_direct);
                    }
                }
            }
        }

        /// <summary>
        /// Single-cluster overload with the same name as the list version. It creates its own
        /// Direct instance and, when requested, fetches the four template lists on each call.
        /// </summary>
        public void setClustersDirectInfo(def_cluster cluster, bool comboCreateFlg = false)
        {
            var Direct = new Direct(this.cm);

            List<SelectListExItem> applyDirectTemplete = new List<SelectListExItem>();
            List<SelectListExItem> approveDirectTemplete = new List<SelectListExItem>();
            List<SelectListExItem> remandDirectTemplete = new List<SelectListExItem>();
            List<SelectListExItem> changeDirectTemplete = new List<SelectListExItem>();

            if (comboCreateFlg)
            {
                applyDirectTemplete = Direct.GetDirectTemplateSelectItems(TemplateKey.ApplyDirect);
                approveDirectTemplete = Direct.GetDirectTemplateSelectItems(TemplateKey.ApproveDirect);
                remandDirectTemplete = Direct.GetDirectTemplateSelectItems(TemplateKey.RemandDirect);
                changeDirectTemplete = Direct.GetDirectTemplateSelectItems(TemplateKey.ChangeDirect);
            }
            // Same naming rule as the list version: ids are mapped to names and comma-joined, and
            // a null or empty array leaves the name untouched.
            if (cluster.apply_direct != null && cluster.apply_direct.Length > 0)
            {
                cluster.apply_direct_name = string.Join(",", cluster.apply_direct.Select(r => 
                        Direct.GetTemplateName(TemplateKey.ApplyDirect, r)
                ));
            }
            if (cluster.approve_direct != null && cluster.approve_direct.Length > 0)
            {
                cluster.approve_direct_name = string.Join(",", cluster.approve_direct.Select(r => 
                    Direct.GetTemplateName(TemplateKey.ApproveDirect, r)
                ));
            }
            if (cluster.remand_direct != null && cluster.remand_direct.Length > 0)
            {
                cluster.remand_direct_name = string.Join(",", cluster.remand_direct.Select(r => 
                    Direct.GetTemplateName(TemplateKey.RemandDirect, r)
                ));
            }
            if (cluster.change_direct != null && cluster.change_direct.Length > 0)
            {
                cluster.change_direct_name = string.Join(",", cluster.change_direct.Select(r => 
                    Direct.GetTemplateName(TemplateKey.ChangeDirect, r)
                ));
            }

            // Same dropdown split by cluster_type as the list version.
            if (comboCreateFlg)
            {
                if (cluster.cluster_type.Equals("Approve"))
                {
                    cluster.DirectApplyTempleteList = new MultiSelectListEx(applyDirectTemplete, "VALUE", "TEXT", cluster.apply_direct);
                    cluster.DirectApproveTempleteList = new MultiSelectListEx(approveDirectTemplete, "VALUE", "TEXT", cluster.approve_direct);
                    cluster.DirectRemandTempleteList = new MultiSelectListEx(remandDirectTemplete, "VALUE", "TEXT", cluster.remand_direct);
                }
                else
                {
                    cluster.DirectChangeTempleteList = new MultiSelectListEx(changeDirectTemplete, "VALUE", "TEXT", cluster.change_direct);
                }
            }
        }

        /// <summary>
        /// Direct counterpart of SetMailFilter. It reads the direct-template ids from the def_top
        /// XML, keeps only ids that Direct reports as existing templates, and sets DirectFilter.
        /// Like SetMailFilter, it then builds the value list or time flag. With no def_top row, the
        /// ids and DirectFilter keep their previous state.
        /// </summary>
        public void SetDirectFilter(def_cluster cluster)
        {

            // One command is reused for every query in this method, which is why each query clears
            // Parameters first.
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                cmd.CommandText = "SELECT xml_data FROM def_top WHERE def_top_id = :def_top_id";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", cluster.def_top_id));
                using (DataTable xmlTable = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    if (xmlTable.Rows.Count > 0)
                    {
                        // Same XML path and failure cases as in SetMailFilter: a missing element
                        // gives a NullReferenceException, and a missing sheet or cluster match
                        // makes First throw.
                        XElement targetCluster = XElement.Parse(xmlTable.Rows[0][0].ToString()).Element("top")
                                                .Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == cluster.def_sheet_no.ToString()).First()
                                                .Element("clusters").Elements("cluster").Where(child => child.Element("clusterId").Value == cluster.cluster_id.ToString()).First();

                        var Direct = new Direct(this.cm);
                        // Each array is reset to empty first, so an event absent from the XML
                        // yields an empty array rather than null or a stale value.
                        cluster.apply_direct = new string[] { };
                        cluster.approve_direct = new string[] { };
                        cluster.remand_direct = new string[] { };
                        cluster.change_direct = new string[] { };
                        if (targetCluster.Element("management") != null && targetCluster.Element("management").Element("direct") != null)
                        {
                            if (targetCluster.Element("management").Element("direct").Element("apply") != null &&
                                !string.IsNullOrEmpty(targetCluster.Element("management").Element("direct").Element("apply").Value))
                            {
                                // The text is split on commas without trimming, and each part is
                                // kept only if IsExistTemplate accepts it for this event's key.
                                // For example, "t1,t2" where only t1 exists gives {"t1"}. A part
                                // with a leading space is checked with the space included.
                                cluster.apply_direct = targetCluster.Element("management").Element("direct").Element("apply").Value.Split(',')
                                    .Where(s => Direct.IsExistTemplate(TemplateKey.ApplyDirect, s)).ToArray();
                            }
                            if (targetCluster.Element("management").Element("direct").Element("approve") != null &&
                                !string.IsNullOrEmpty(targetCluster.Element("management").Element("direct").Element("approve").Value))
                            {
                                cluster.approve_direct = targetCluster.Element("management").Element("direct").Element("approve").Value.Split(',')
                                    .Where(s => Direct.IsExistTemplate(TemplateKey.ApproveDirect, s)).ToArray();
                            }
                            if (targetCluster.Element("management").Element("direct").Element("remand") != null &&
                                !string.IsNullOrEmpty(targetCluster.Element("management").Element("direct").Element("remand").Value))
                            {
                                cluster.remand_direct = targetCluster.Element("management").Element("direct").Element("remand").Value.Split(',')
                                    .Where(s => Direct.IsExistTemplate(TemplateKey.RemandDirect, s)).ToArray();
                            }
                            if (targetCluster.Element("management").Element("direct").Element("change") != null &&
                                !string.IsNullOrEmpty(targetCluster.Element("management").Element("direct").Element("change").Value))
                            {
                                cluster.change_direct = targetCluster.Element("management").Element("direct").Element("change").Value.Split(',')
                                    .Where(s => Direct.IsExistTemplate(TemplateKey.ChangeDirect, s)).ToArray();
                            }
                        }
                        // The cluster element is handed to DirectFilter before the value lists
                        // below read its SelectValue.
                        cluster.DirectFilter.SetClusterDirectFilter(targetCluster);
                    }
                }

                // Only the selection-type clusters get a value list and only the date types get
                // the time flag. Other types are left alone.
                if (cluster.cluster_type == "MultiSelect" || cluster.cluster_type == "Select" ||
                    cluster.cluster_type == "MultipleChoiceNumber")
                {
                    // Parameters are cleared because the def_top_id parameter from the first query
                    // is still on the reused command.
                    cmd.CommandText = "SELECT input_parameter FROM def_cluster WHERE def_sheet_id = :def_sheet_id AND cluster_id = :cluster_id";
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("def_sheet_id", cluster.def_sheet_id));
                    cmd.Parameters.Add(DbFactory.CreateParameter("cluster_id", cluster.cluster_id));
                    using (DataTable inputDataTable = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        if (inputDataTable.Rows.Count > 0)
                        {
                            var param = new ClusterParameter();
                            string SQL = string.Empty;
                            string MTAB__FIELD = string.Empty;
                            string DefaultValue = inputDataTable.Rows[0][0].ToString();

                            switch (cluster.cluster_type)
                            {
                                case "MultiSelect":
                                    // DirectFilter is cast to ClusterMailFilter to read
                                    // SelectValue. If DirectFilter is not of that type, the cast
                                    // throws InvalidCastException. MultiSelect passes false to
                                    // getSelectParameter and Select or MultipleChoiceNumber pass
                                    // true, as in SetMailFilter.
                                    cluster.MultiSelectClusterList = new MultiSelectListEx(param.getSelectParameter(DefaultValue, string.Empty, ref SQL, ref MTAB__FIELD, false), "Value", "Text", ((ClusterMailFilter)cluster.DirectFilter).SelectValue);
                                    break;

                                case "Select":
                                case "MultipleChoiceNumber":
                                    cluster.SelectClusterList = new SelectListEx(param.getSelectParameter(DefaultValue, string.Empty, ref SQL, ref MTAB__FIELD, true), "Value", "Text", ((ClusterMailFilter)cluster.DirectFilter).SelectValue);
                                    break;
                            }
                        }
                    }
                }
                else if (cluster.cluster_type == "CalendarDate" || cluster.cluster_type == "Date")
                {
                    // 日時指定時間幅設定
                    string inputValue = ConMasUtility.GetClusterInputParameter(cmd, cluster.def_sheet_id, cluster.cluster_id, true);
                    // For CalendarDate and Date clusters, the input parameter is read through the
                    // reused command and UseTime derives from it whether a time part is used.
                    cluster.UseTime = ClusterParameter.UseTime(inputValue);
                }
            }
        }
    }
}
