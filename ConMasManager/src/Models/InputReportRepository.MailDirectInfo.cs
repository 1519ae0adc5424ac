/*
 * Fills a report cluster's notification settings for display, across three channels: mail, direct
 * and webhook. For each event (apply, approve, remand, change) it turns stored template keys into
 * readable names and, when comboCreateFlg is true, builds selection lists that carry the stored
 * keys. SetMailFilter and SetDirectFilter load the report's xml_data from rep_top and find the
 * cluster's node by sheet number and cluster id. They copy that node's per-event template keys
 * onto the cluster and pass the node to the cluster's filter object. They then load choice lists
 * for select-type clusters, or the time flag for date clusters. The name and list builders read
 * whatever keys the cluster already holds. Clusters of type "Approve" get apply, approve and
 * remand lists, and every other type gets only a change list.
 */
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Transactions;
using System.Web;
using System.Xml.Linq;

namespace ConMasManager.Models
{
    public partial class InputReportRepository
    {
        /// <summary>
        /// メール情報の設定
        /// </summary>
        /// <param name="cluster">クラスター</param>
        /// <param name="locale">言語情報</param>
        /// <param name="comboCreateFlg">テンプレート名の取得</param>
        public void SetClusterMailInfo(rep_cluster cluster, String locale, Boolean comboCreateFlg = false)
        {
            // All four lists start empty and are filled only when comboCreateFlg is true; they are
            // read only inside the later comboCreateFlg block, so the empty defaults are never
            // turned into selection lists.
            List<SelectListExItem> mailApplyTempleteList = new List<SelectListExItem>();
            List<SelectListExItem> mailApproveTempleteList = new List<SelectListExItem>();
            List<SelectListExItem> mailRemandTempleteList = new List<SelectListExItem>();
            List<SelectListExItem> mailChangeTempleteList = new List<SelectListExItem>();

            // Each list is fetched once per call, for the given locale, before any key is resolved
            // to a name.
            if (comboCreateFlg)
            {
                mailApplyTempleteList = Common.getMailCompleteTempleteList(Mail.FILE_MAIL_APPLY, locale);
                mailApproveTempleteList = Common.getMailCompleteTempleteList(Mail.FILE_MAIL_APPROVE, locale);
                mailRemandTempleteList = Common.getMailCompleteTempleteList(Mail.FILE_MAIL_REMAND, locale);
                mailChangeTempleteList = Common.getMailCompleteTempleteList(Mail.FILE_MAIL_CHANGE, locale);
            }

            // A name is resolved only when its key is non-empty; a null or empty key leaves the
            // existing *_mail_name value as it is rather than clearing it.
            if (!String.IsNullOrEmpty(cluster.apply_mail))
            {
                cluster.apply_mail_name = Common.getMailTempleteName(Mail.FILE_MAIL_APPLY, cluster.apply_mail, locale);
            }
            if (!String.IsNullOrEmpty(cluster.approve_mail))
            {
                cluster.approve_mail_name = Common.getMailTempleteName(Mail.FILE_MAIL_APPROVE, cluster.approve_mail, locale);
            }
            if (!String.IsNullOrEmpty(cluster.remand_mail))
            {
                cluster.remand_mail_name = Common.getMailTempleteName(Mail.FILE_MAIL_REMAND, cluster.remand_mail, locale);
            }
            if (!String.IsNullOrEmpty(cluster.change_mail))
            {
                cluster.change_mail_name = Common.getMailTempleteName(Mail.FILE_MAIL_CHANGE, cluster.change_mail, locale);
            }

            // Equals is called on cluster_type, so it must be non-null when comboCreateFlg is
            // true; only the exact string "Approve" takes the three-list branch.
            if (comboCreateFlg)
            {
                if (cluster.cluster_type.Equals("Approve"))
                {
                    // 承認クラスター
                    cluster.MailApplyTempleteList = new SelectListEx(mailApplyTempleteList, "VALUE", "TEXT", cluster.apply_mail);
                    // Each list is built with "VALUE" and "TEXT" as the field names and the
                    // cluster's stored key as the last argument, so the list is tied to the key
                    // currently saved for that event.
                    cluster.MailApproveTempleteList = new SelectListEx(mailApproveTempleteList, "VALUE", "TEXT", cluster.approve_mail);
                    cluster.MailRemandTempleteList = new SelectListEx(mailRemandTempleteList, "VALUE", "TEXT", cluster.remand_mail);
                }
                else
                {
                    // 入力クラスター
                    cluster.MailChangeTempleteList = new SelectListEx(mailChangeTempleteList, "VALUE", "TEXT", cluster.change_mail);
                }
            }

            //ロック判定
            rep_top rep_top = FindTop(cluster.rep_top_id, Common.GetUserID(HttpContext.Current.User.Identity.Name), locale, false, false);

            // The lock and status values come from FindTop, which needs the user id taken from
            // HttpContext.Current; this method therefore only works during an HTTP request.
            cluster.Locked = rep_top.locked;
            cluster.EditReferStatus = rep_top.edit_refer_status;
            cluster.CurrentFlg = rep_top.CurrentFlg;
            cluster.WorkflowLock = rep_top.workflowLock;
        }

        /// <summary>
        /// クラスターのメールフィルター情報の設定
        /// </summary>
        /// <param name="cluster">メールフィルター情報をセットしたいクラスター</param>
        public void SetMailFilter(rep_cluster cluster)
        {

            // DB接続
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                // The connection comes from cm, and this one command object is reused for every
                // query below by replacing CommandText and its parameters.
                cmd.Connection = cm.GetConnection();

                // The colon-prefixed name must match the parameter name added below.
                cmd.CommandText = "SELECT xml_data FROM rep_top WHERE rep_top_id = :rep_top_id";

                // Clearing first keeps only this query's parameter on the command.
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_id", cluster.rep_top_id));

                // クラスター設定のXMLを取得
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    // XMLを解析
                    if (dt.Rows.Count > 0)
                    {
                        // クラスターの設定情報をキー毎に分ける
                        XElement xs = XElement.Parse(dt.Rows[0][0].ToString());

                        // 1.配置されているシートのシートNoが保持するXMLを取得
                        // 2.シートに配置されているクラスターから該当シートを取得
                        XElement cl = xs.Element("top").Element("sheets").Elements("sheet")
                            .Where(child => child.Element("sheetNo").Value == cluster.rep_sheet_no.ToString()).First()
                            .Element("clusters").Elements("cluster")
                            .Where(child => child.Element("clusterId").Value == cluster.cluster_id.ToString()).First();

                        // 2015.11.18 メールフィルターからメールテンプレート設定に変更
                        cluster.apply_mail = String.Empty;
                        // All four keys are reset to empty before reading, so an event missing
                        // from the XML cannot keep a value from earlier. The reset happens only
                        // when the rep_top row exists; if no row is found, the keys are left as
                        // they were.
                        cluster.approve_mail = String.Empty;
                        cluster.remand_mail = String.Empty;
                        cluster.change_mail = String.Empty;

                        // The management and mail nodes are optional. Each event element is copied
                        // only when it exists and has text. For example,
                        // <mail><apply>A</apply><approve/></mail> gives apply_mail "A", while
                        // approve_mail, remand_mail and change_mail stay empty.
                        if (cl.Element("management") != null && cl.Element("management").Element("mail") != null)
                        {
                            if (cl.Element("management").Element("mail").Element("apply") != null && !String.IsNullOrEmpty(cl.Element("management").Element("mail").Element("apply").Value))
                            {
                                cluster.apply_mail = cl.Element("management").Element("mail").Element("apply").Value;
                            }
                            if (cl.Element("management").Element("mail").Element("approve") != null && !String.IsNullOrEmpty(cl.Element("management").Element("mail").Element("approve").Value))
                            {
                                cluster.approve_mail = cl.Element("management").Element("mail").Element("approve").Value;
                            }
                            if (cl.Element("management").Element("mail").Element("remand") != null && !String.IsNullOrEmpty(cl.Element("management").Element("mail").Element("remand").Value))
                            {
                                cluster.remand_mail = cl.Element("management").Element("mail").Element("remand").Value;
                            }
                            if (cl.Element("management").Element("mail").Element("change") != null && !String.IsNullOrEmpty(cl.Element("management").Element("mail").Element("change").Value))
                            {
                                cluster.change_mail = cl.Element("management").Element("mail").Element("change").Value;
                            }
                        }

                        // XMLよりフィルターの情報を取得
                        cluster.MailFileter.SetClusterMailFilter(cl);
                    }
                }

                // This step sits outside the rep_top block, so it runs even when no xml_data row
                // was found. In that case MailFileter.SelectValue is whatever the filter held
                // before this call.
                if (cluster.cluster_type == "MultiSelect" || cluster.cluster_type == "Select" || cluster.cluster_type == "MultipleChoiceNumber")
                {
                    //選択肢、複数選択のメール条件リストを取得する
                    cmd.CommandText = "SELECT input_parameter FROM rep_cluster WHERE rep_sheet_id = :rep_sheet_id AND cluster_id = :cluster_id";
                    // The rep_top_id parameter from the first query is still attached, so it is
                    // cleared before the two new ones are added.
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", cluster.rep_sheet_id));
                    cmd.Parameters.Add(DbFactory.CreateParameter("cluster_id", cluster.cluster_id));
                    using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        if (dt.Rows.Count > 0)
                        {
                            // apply and mail exist only to satisfy the ref parameters of
                            // getSelectParameter; their returned values are not used here.
                            ClusterParameter cp = new ClusterParameter();
                            String apply = String.Empty;
                            String mail = String.Empty;

                            switch (cluster.cluster_type)
                            {
                                case "MultiSelect":
                                    // MultiSelect builds a multi-select list and passes false as
                                    // the last flag. Select and MultipleChoiceNumber build a
                                    // single-select list and pass true. In every case the values
                                    // the filter has already selected are passed along.
                                    cluster.MultiSelectClusterList = new MultiSelectListEx(cp.getSelectParameter(dt.Rows[0][0].ToString(), String.Empty, ref apply, ref mail, false), "Value", "Text", cluster.MailFileter.SelectValue);
                                    break;
                                case "Select":
                                case "MultipleChoiceNumber":
                                    cluster.SelectClusterList = new SelectListEx(cp.getSelectParameter(dt.Rows[0][0].ToString(), String.Empty, ref apply, ref mail, true), "Value", "Text", cluster.MailFileter.SelectValue);
                                    break;
                            }
                        }
                    }
                }
                // 2017/3/22 7.1.0 メールフィルターの日付     日付だけだったところを日時にも対応した
                else if (cluster.cluster_type == "CalendarDate" ||
                    cluster.cluster_type == "Date")
                {
                    // 外部参照の場合、入力パラメータは参照先から取得する
                    string inputParameter = ConMasUtility.GetClusterInputParameter(cmd, cluster.rep_sheet_id, cluster.cluster_id, false);

                    // UseTime is set only for CalendarDate and Date clusters; for any other type
                    // it keeps its previous value.
                    cluster.UseTime = ClusterParameter.UseTime(inputParameter);
                }
            }
        }

        /// <summary>
        /// クラスター配置時の設定 (ダイレクト)
        /// </summary>
        /// <param name="clusters">クラスターリスト</param>
        /// <param name="comboCreateFlg">セレクトリスト作成のフラグ</param>
        public void setClustersDirectInfo(List<rep_cluster> clusters, Boolean comboCreateFlg = false)
        {
            // ダイレクト
            var d = new Direct(cm);
            // The four lists are fetched at most once per call and shared by every cluster in the
            // loop, so the template source is read once for the whole list.
            List<SelectListExItem> DirectApplyTempleteList = new List<SelectListExItem>();
            List<SelectListExItem> DirectApproveTempleteList = new List<SelectListExItem>();
            List<SelectListExItem> DirectRemandTempleteList = new List<SelectListExItem>();
            List<SelectListExItem> DirectChangeTempleteList = new List<SelectListExItem>();

            if (comboCreateFlg)
            {
                DirectApplyTempleteList = d.GetDirectTemplateSelectItems(TemplateKey.申請);
                DirectApproveTempleteList = d.GetDirectTemplateSelectItems(TemplateKey.承認);
                DirectRemandTempleteList = d.GetDirectTemplateSelectItems(TemplateKey.差戻);
                DirectChangeTempleteList = d.GetDirectTemplateSelectItems(TemplateKey.変更);
            }

            foreach (var cluster in clusters)
            {
                // Direct keys are string arrays. Each key is resolved on its own, and the names
                // are joined with commas in array order; for example, keys {"k1","k2"} give the
                // name of k1, then a comma, then the name of k2. A null or empty array leaves the
                // name as it was.
                if (cluster.apply_direct != null && cluster.apply_direct.Length > 0)
                {
                    cluster.apply_direct_name = string.Join(",", cluster.apply_direct.Select(r => d.GetTemplateName(TemplateKey.申請, r)));
                }
                if (cluster.approve_direct != null && cluster.approve_direct.Length > 0)
                {
                    cluster.approve_direct_name = string.Join(",", cluster.approve_direct.Select(r => d.GetTemplateName(TemplateKey.承認, r)));
                }
                if (cluster.remand_direct != null && cluster.remand_direct.Length > 0)
                {
                    cluster.remand_direct_name = string.Join(",", cluster.remand_direct.Select(r => d.GetTemplateName(TemplateKey.差戻, r)));
                }
                if (cluster.change_direct != null && cluster.change_direct.Length > 0)
                {
                    cluster.change_direct_name = string.Join(",", cluster.change_direct.Select(r => d.GetTemplateName(TemplateKey.変更, r)));
                }

                // This check runs per cluster, so one call can give some clusters three lists and
                // others only the change list, depending on each cluster_type.
                if (comboCreateFlg)
                {
                    if (cluster.cluster_type.Equals("Approve"))
                    {
                        // MultiSelectListEx is used because a direct setting holds an array of
                        // keys, so several templates can be chosen for one event; the cluster's
                        // key array is passed with the items.
                        cluster.DirectApplyTempleteList = new MultiSelectListEx(DirectApplyTempleteList, "VALUE", "TEXT", cluster.apply_direct);
                        cluster.DirectApproveTempleteList = new MultiSelectListEx(DirectApproveTempleteList, "VALUE", "TEXT", cluster.approve_direct);
                        cluster.DirectRemandTempleteList = new MultiSelectListEx(DirectRemandTempleteList, "VALUE", "TEXT", cluster.remand_direct);
                    }
                    else
                    {
                        // Non-Approve clusters get only the change list; their apply, approve and
                        // remand lists are not touched.
                        cluster.DirectChangeTempleteList = new MultiSelectListEx(DirectChangeTempleteList, "VALUE", "TEXT", cluster.change_direct);
                    }
                }
            }
        }

        /// <summary>
        /// クラスター設定時の編集設定および選択肢項目の設定 (ダイレクト)
        /// </summary>
        /// <param name="cluster">クラスターリスト</param>
        /// <param name="comboCreateFlg">セレクトリスト作成のフラグ</param>
        public void setClustersDirectInfo(rep_cluster cluster, Boolean comboCreateFlg = false)
        {
            // ダイレクト
            var d = new Direct(cm);
            // Same steps as the list overload, for one cluster. Calling this repeatedly for many
            // clusters fetches the template lists again on each call when comboCreateFlg is true.
            List<SelectListExItem> DirectApplyTempleteList = new List<SelectListExItem>();
            List<SelectListExItem> DirectApproveTempleteList = new List<SelectListExItem>();
            List<SelectListExItem> DirectRemandTempleteList = new List<SelectListExItem>();
            List<SelectListExItem> DirectChangeTempleteList = new List<SelectListExItem>();

            if (comboCreateFlg)
            {
                DirectApplyTempleteList = d.GetDirectTemplateSelectItems(TemplateKey.申請);
                DirectApproveTempleteList = d.GetDirectTemplateSelectItems(TemplateKey.承認);
                DirectRemandTempleteList = d.GetDirectTemplateSelectItems(TemplateKey.差戻);
                DirectChangeTempleteList = d.GetDirectTemplateSelectItems(TemplateKey.変更);
            }

            // As in the list overload, each key in the array is resolved with the template kind
            // for its event, and the names are comma-joined.
            if (cluster.apply_direct != null && cluster.apply_direct.Length > 0)
            {
                cluster.apply_direct_name = string.Join(",", cluster.apply_direct.Select(r => d.GetTemplateName(TemplateKey.申請, r)));
            }
            if (cluster.approve_direct != null && cluster.approve_direct.Length > 0)
            {
                cluster.approve_direct_name = string.Join(",", cluster.approve_direct.Select(r => d.GetTemplateName(TemplateKey.承認, r)));
            }
            if (cluster.remand_direct != null && cluster.remand_direct.Length > 0)
            {
                cluster.remand_direct_name = string.Join(",", cluster.remand_direct.Select(r => d.GetTemplateName(TemplateKey.差戻, r)));
            }
            if (cluster.change_direct != null && cluster.change_direct.Length > 0)
            {
                cluster.change_direct_name = string.Join(",", cluster.change_direct.Select(r => d.GetTemplateName(TemplateKey.変更, r)));
            }

            // cluster_type must be non-null here because Equals is called on it.
            if (comboCreateFlg)
            {
                if (cluster.cluster_type.Equals("Approve"))
                {
                    cluster.DirectApplyTempleteList = new MultiSelectListEx(DirectApplyTempleteList, "VALUE", "TEXT", cluster.apply_direct);
                    cluster.DirectApproveTempleteList = new MultiSelectListEx(DirectApproveTempleteList, "VALUE", "TEXT", cluster.approve_direct);
                    cluster.DirectRemandTempleteList = new MultiSelectListEx(DirectRemandTempleteList, "VALUE", "TEXT", cluster.remand_direct);
                }
                else
                {
                    cluster.DirectChangeTempleteList = new MultiSelectListEx(DirectChangeTempleteList, "VALUE", "TEXT", cluster.change_direct);
                }
            }
        }

        /// <summary>
        /// クラスターのメールフィルター情報の設定 (ダイレクト)
        /// </summary>
        /// <param name="cluster">ダイレクトフィルター情報をセットしたいクラスター</param>
        public void SetDirectFilter(rep_cluster cluster)
        {

            // DB接続
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                // One command object serves the rep_top query and any later rep_cluster or
                // input-parameter lookup.
                cmd.Connection = cm.GetConnection();

                cmd.CommandText = "SELECT xml_data FROM rep_top WHERE rep_top_id = :rep_top_id";

                cmd.Parameters.Clear();
                // Cleared first so only rep_top_id is bound for this query.
                cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_id", cluster.rep_top_id));

                // クラスター設定のXMLを取得
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    // XMLを解析
                    if (dt.Rows.Count > 0)
                    {
                        // クラスターの設定情報をキー毎に分ける
                        XElement xs = XElement.Parse(dt.Rows[0][0].ToString());

                        // 1.配置されているシートのシートNoが保持するXMLを取得
                        // 2.シートに配置されているクラスターから該当シートを取得
                        XElement cl = xs.Element("top").Element("sheets").Elements("sheet")
                            .Where(child => child.Element("sheetNo").Value == cluster.rep_sheet_no.ToString()).First()
                            .Element("clusters").Elements("cluster")
                            .Where(child => child.Element("clusterId").Value == cluster.cluster_id.ToString()).First();

                        // This Direct instance is only used to check that each stored key still
                        // names a template of the right kind.
                        var d = new Direct(cm);
                        // The keys are reset to empty arrays rather than null, so the Length
                        // checks in setClustersDirectInfo see zero instead of skipping on null. As
                        // with mail, this reset happens only when the rep_top row exists.
                        cluster.apply_direct = new string[0];
                        cluster.approve_direct = new string[0];
                        cluster.remand_direct = new string[0];
                        cluster.change_direct = new string[0];

                        // Each event's text is split on commas, and only the parts that
                        // IsExistTemplate accepts for that event's kind are kept. For example,
                        // "t1,t2,t9" gives {"t1","t2"} when t9 is not an existing apply template.
                        // Order is preserved.
                        if (cl.Element("management") != null && cl.Element("management").Element("direct") != null)
                        {
                            if (cl.Element("management").Element("direct").Element("apply") != null && !String.IsNullOrEmpty(cl.Element("management").Element("direct").Element("apply").Value))
                            {
                                cluster.apply_direct = cl.Element("management").Element("direct").Element("apply").Value.Split(',').Where(s => d.IsExistTemplate(TemplateKey.申請, s)).ToArray();
                            }
                            if (cl.Element("management").Element("direct").Element("approve") != null && !String.IsNullOrEmpty(cl.Element("management").Element("direct").Element("approve").Value))
                            {
                                cluster.approve_direct = cl.Element("management").Element("direct").Element("approve").Value.Split(',').Where(s => d.IsExistTemplate(TemplateKey.承認, s)).ToArray();
                            }
                            if (cl.Element("management").Element("direct").Element("remand") != null && !String.IsNullOrEmpty(cl.Element("management").Element("direct").Element("remand").Value))
                            {
                                cluster.remand_direct = cl.Element("management").Element("direct").Element("remand").Value.Split(',').Where(s => d.IsExistTemplate(TemplateKey.差戻, s)).ToArray();
                            }
                            if (cl.Element("management").Element("direct").Element("change") != null && !String.IsNullOrEmpty(cl.Element("management").Element("direct").Element("change").Value))
                            {
                                cluster.change_direct = cl.Element("management").Element("direct").Element("change").Value.Split(',').Where(s => d.IsExistTemplate(TemplateKey.変更, s)).ToArray();
                            }
                        }

                        // XMLよりフィルターの情報を取得
                        cluster.DirectFilter.SetClusterDirectFilter(cl);
                    }
                }

                // Runs regardless of whether the rep_top row was found, like the matching step in
                // SetMailFilter.
                if (cluster.cluster_type == "MultiSelect" || cluster.cluster_type == "Select" || cluster.cluster_type == "MultipleChoiceNumber")
                {
                    //選択肢、複数選択のメール条件リストを取得する
                    cmd.CommandText = "SELECT input_parameter FROM rep_cluster WHERE rep_sheet_id = :rep_sheet_id AND cluster_id = :cluster_id";
                    // Removes the rep_top_id parameter left from the first query before binding
                    // sheet and cluster ids.
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", cluster.rep_sheet_id));
                    cmd.Parameters.Add(DbFactory.CreateParameter("cluster_id", cluster.cluster_id));
                    using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        if (dt.Rows.Count > 0)
                        {
                            // As in SetMailFilter, apply and mail only receive
                            // getSelectParameter's ref outputs and are not read afterwards.
                            ClusterParameter cp = new ClusterParameter();
                            String apply = String.Empty;
                            String mail = String.Empty;

                            switch (cluster.cluster_type)
                            {
                                case "MultiSelect":
                                    // DirectFilter is cast to ClusterMailFilter to reach
                                    // SelectValue. If DirectFilter holds any other type, the cast
                                    // throws InvalidCastException.
                                    cluster.MultiSelectClusterList = new MultiSelectListEx(cp.getSelectParameter(dt.Rows[0][0].ToString(), String.Empty, ref apply, ref mail, false), "Value", "Text", ((ClusterMailFilter)cluster.DirectFilter).SelectValue);
                                    break;
                                case "Select":
                                case "MultipleChoiceNumber":
                                    // Select and MultipleChoiceNumber share this branch and pass
                                    // true as the last flag, while MultiSelect passes false.
                                    cluster.SelectClusterList = new SelectListEx(cp.getSelectParameter(dt.Rows[0][0].ToString(), String.Empty, ref apply, ref mail, true), "Value", "Text", ((ClusterMailFilter)cluster.DirectFilter).SelectValue);
                                    break;
                            }
                        }
                    }
                }
                // 2017/3/22 7.1.0 メールフィルターの日付     日付だけだったところを日時にも対応した
                else if (cluster.cluster_type == "CalendarDate" ||
                    cluster.cluster_type == "Date")
                {
                    // 外部参照の場合、入力パラメータは参照先から取得する
                    string inputParameter = ConMasUtility.GetClusterInputParameter(cmd, cluster.rep_sheet_id, cluster.cluster_id, false);

                    // Only CalendarDate and Date clusters get UseTime here. The value comes from
                    // the input parameter returned by GetClusterInputParameter for this sheet and
                    // cluster.
                    cluster.UseTime = ClusterParameter.UseTime(inputParameter);
                }
            }
        }


        /// <summary>
        /// クラスター配置時の設定 (ウェブフック)
        /// </summary>
        /// <param name="clusters">クラスターリスト</param>
        /// <param name="comboCreateFlg">セレクトリスト作成のフラグ</param>
        public void setClustersWebhookInfo(List<rep_cluster> clusters, Boolean comboCreateFlg = false)
        {
            // ウェブフック
            var w = new Webhook(cm);
            // The webhook lists are fetched at most once per call and shared by all clusters in
            // the loop.
            List<SelectListExItem> WebhookApplyTempleteList = new List<SelectListExItem>();
            List<SelectListExItem> WebhookApproveTempleteList = new List<SelectListExItem>();
            List<SelectListExItem> WebhookRemandTempleteList = new List<SelectListExItem>();
            List<SelectListExItem> WebhookChangeTempleteList = new List<SelectListExItem>();

            if (comboCreateFlg)
            {
                WebhookApplyTempleteList = w.GetWebhookTemplateSelectItems(TemplateKey.申請);
                WebhookApproveTempleteList = w.GetWebhookTemplateSelectItems(TemplateKey.承認);
                WebhookRemandTempleteList = w.GetWebhookTemplateSelectItems(TemplateKey.差戻);
                WebhookChangeTempleteList = w.GetWebhookTemplateSelectItems(TemplateKey.変更);
            }

            foreach (var cluster in clusters)
            {
                // A webhook key is a single string that is parsed as an Int32 before the name
                // lookup. For example, "12" calls GetTemplateName(12). A non-numeric key makes
                // Int32.Parse throw a FormatException, and a null or empty key is skipped.
                if (cluster.apply_webhook != null && cluster.apply_webhook.Length > 0)
                {
                    cluster.apply_webhook_name = w.GetTemplateName(Int32.Parse(cluster.apply_webhook));
                }
                if (cluster.approve_webhook != null && cluster.approve_webhook.Length > 0)
                {
                    cluster.approve_webhook_name = w.GetTemplateName(Int32.Parse(cluster.approve_webhook));
                }
                if (cluster.remand_webhook != null && cluster.remand_webhook.Length > 0)
                {
                    cluster.remand_webhook_name = w.GetTemplateName(Int32.Parse(cluster.remand_webhook));
                }
                if (cluster.change_webhook != null && cluster.change_webhook.Length > 0)
                {
                    cluster.change_webhook_name = w.GetTemplateName(Int32.Parse(cluster.change_webhook));
                }

                // The same split as the mail and direct builders: "Approve" clusters get three
                // lists, and any other type gets only the change list.
                if (comboCreateFlg)
                {
                    if (cluster.cluster_type.Equals("Approve"))
                    {
                        // SelectListEx is used here, not the multi-select type, because each
                        // webhook event holds one key string; that key is passed with the items.
                        cluster.WebhookApplyTempleteList = new SelectListEx(WebhookApplyTempleteList, "VALUE", "TEXT", cluster.apply_webhook);
                        cluster.WebhookApproveTempleteList = new SelectListEx(WebhookApproveTempleteList, "VALUE", "TEXT", cluster.approve_webhook);
                        cluster.WebhookRemandTempleteList = new SelectListEx(WebhookRemandTempleteList, "VALUE", "TEXT", cluster.remand_webhook);
                    }
                    else
                    {
                        // Non-Approve clusters receive only the change webhook list, built from
                        // the change key.
                        cluster.WebhookChangeTempleteList = new SelectListEx(WebhookChangeTempleteList, "VALUE", "TEXT", cluster.change_webhook);
                    }
                }
            }
        }
    }
}
