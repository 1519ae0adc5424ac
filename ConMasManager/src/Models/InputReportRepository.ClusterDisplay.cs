/*
 * Builds the rep_cluster records that describe each input area of one report sheet by combining
 * rows from the sheet cluster query with the report's stored XML definition. FindClusterDisplay
 * first reads that XML, the sheet number and the update info, then runs the cluster query and
 * fills one record per row. For each row it calls SetPinValue and SetVerifiedData, and it reads
 * mail, direct and webhook settings from the matching cluster element. IsReadOnlyCluster stands
 * apart: it reads a cluster's readOnly flag straight from the report XML.
 */
#region System
using System;
#endregion System

#region System.Collections
using System.Collections.Generic;
#endregion System.Collections

#region System.Data
using System.Data;
using System.Data.Common;
#endregion System.Data

#region Wellarix.BrilaTra
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.API.Data;
#endregion Wellarix.BrilaTra

#region Wellarix.Standard.Db
using Wellarix.Standard.Db;
#endregion Wellarix.Standard.Db

#region System.Linq
using System.Linq;
#endregion System.Linq

#region System.Xml.Linq
using System.Xml;
using System.Xml.Linq;

#endregion System.Linq.Xml

namespace ConMasManager.Models
{
    public partial class InputReportRepository
    {
        #region FindClusterDisplay
        /// <summary>
        /// Returns one rep_cluster per row of the sheet cluster query. With the default cluster_id
        /// of -1 every cluster of the sheet is returned; any other value narrows the query to that
        /// one cluster. userId is passed to the query and also decides the administrator role
        /// override; isDraw decides whether FreeDraw clusters get their image lists.
        /// </summary>
        public List<rep_cluster> FindClusterDisplay(int rep_sheet_id, string userId, string locale, int cluster_id = -1, bool isDraw = false)
        {
            DataTable dtImageDrawList = null;
            if (isDraw)
            {
                // The draw list is loaded only when isDraw is set. Otherwise dtImageDrawList stays
                // null and the FreeDraw image step further down is skipped for every row.
                dtImageDrawList = GetDrawList("cluster", rep_sheet_id);
            }

            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();

                XElement xSheet = null;

                #region SheetNo xml_data
                // Joins the sheet to its report top so that one row gives the top id, the whole
                // report XML and this sheet's number; rep_sheet_id is formatted straight into the
                // command text.
                string strCmd = " SELECT top.rep_top_id, top.xml_data, sheet.rep_sheet_no FROM rep_sheet sheet INNER JOIN rep_top top ON sheet.rep_top_id = top.rep_top_id WHERE sheet.rep_sheet_id = {0}";
                DataTable dt = null;
                cmd.CommandText = string.Format(strCmd, rep_sheet_id.ToString());
                // If the join returns no row, sheetNo stays -1 and xSheet, isSortReport and dt
                // keep their initial values.
                int sheetNo = -1;
                bool isSortReport = false;
                using (DataTable dtSheetNoXmlData = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    if (dtSheetNoXmlData.Rows.Count > 0)
                    {
                        XElement doc = XElement.Parse(dtSheetNoXmlData.Rows[0]["xml_data"].ToString());
                        // isSortReport is true only when top/isSortReport exists and its text is
                        // exactly "1"; a missing element counts as false.
                        if (doc.Element("top").Element("isSortReport") != null && doc.Element("top").Element("isSortReport").Value == "1")
                            isSortReport = true;

                        sheetNo = int.Parse(dtSheetNoXmlData.Rows[0]["rep_sheet_no"].ToString());
                        // Picks the sheet element whose sheetNo text equals the database sheet
                        // number, taking the first match. With no match xSheet stays null, so pin
                        // values and the mail, direct and webhook settings are skipped for every
                        // cluster.
                        if (doc.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == sheetNo.ToString()).Count() > 0)
                        {
                            xSheet = doc.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == sheetNo.ToString()).First<XElement>();
                        }

                        var utility = new ConMasUtility(cm);
                        // dt holds the report's update info rows; the Registration and
                        // LatestUpdate types read their displayed value from here, matched by
                        // cluster_id.
                        dt = utility.GetReportUpdateInfo(int.Parse(dtSheetNoXmlData.Rows[0]["rep_top_id"].ToString()), sheetNo);
                    }
                }
                #endregion

                #region Clusters Query
                string myCmd = String.Empty;

                // For cluster_id 12 this yields the extra condition " AND t1.CLUSTER_ID = 12",
                // which GetSheetClusterQuery adds to the query.
                if (cluster_id != -1)
                {
                    myCmd = " AND t1.CLUSTER_ID = " + cluster_id.ToString();
                }
                // The same command object is reused; its text is replaced only after the first
                // result set has been fully read.
                cmd.CommandText = GetSheetClusterQuery(rep_sheet_id, userId, myCmd);
                #endregion

                #region
                var rep_cluster_list = new List<rep_cluster>();

                //ConMas管理者のユーザーID
                var AdminId = ConMasUtility.GetConmasAdminUserId();
                #endregion

                using (var dt2 = CommandUtility.GetDataSet(cmd).Tables[0])
                {

                    foreach (DataRow dr in dt2.Rows)
                    {
                        var r = new rep_cluster();
                        r.rep_sheet_id = int.Parse(dr["REP_SHEET_ID"].ToString());
                        r.cluster_id = int.Parse(dr["CLUSTER_ID"].ToString());
                        r.cluster_name = dr["CLUSTER_NAME"].ToString();
                        r.cluster_type = dr["CLUSTER_TYPE"].ToString();
                        r.input_parameter = dr["INPUT_PARAMETER"].ToString();
                        r.left_position = dr["LEFT_POSITION"].ToString();
                        r.right_position = dr["RIGHT_POSITION"].ToString();
                        r.top_position = dr["TOP_POSITION"].ToString();
                        r.bottom_position = dr["BOTTOM_POSITION"].ToString();
                        r.input_value = dr["INPUT_VALUE"].ToString();
                        r.display_value = dr["DISPLAY_VALUE"].ToString();
                        r.applicant = dr["APPLICANT"].ToString();
                        r.applicant_name = dr["APPLICANT_NAME"].ToString();
                        r.applicant_comment = dr["APPLICANT_COMMENT"].ToString();
                        DateTime applicant_date;
                        // The applicant date is set only when the text parses. A DBNull or empty
                        // column becomes "" and fails the parse, leaving the field at its default;
                        // .Date drops any time part.
                        if (DateTime.TryParse(dr["APPLICANT_DATE"].ToString(), out applicant_date))
                        {
                            r.applicant_date = applicant_date.Date;
                        }
                        r.approver = dr["APPROVER"].ToString();
                        r.approver_name = dr["APPROVER_NAME"].ToString();
                        r.approver_comment = dr["APPROVER_COMMENT"].ToString();
                        DateTime approver_date;
                        if (DateTime.TryParse(dr["APPROVER_DATE"].ToString(), out approver_date))
                        {
                            r.approver_date = approver_date.Date;
                        }
                        r.approval_sign = dr["APPROVAL_SIGN"].ToString();
                        r.sys_regist_term = dr["SYS_REGIST_TERM"].ToString();
                        r.sys_regist_user = dr["SYS_REGIST_USER"].ToString();
                        // Unlike the applicant and approver dates, the registration and update
                        // times use DateTime.Parse, so an empty or malformed value throws and no
                        // list is returned at all.
                        r.sys_regist_time = DateTime.Parse(dr["SYS_REGIST_TIME"].ToString());
                        r.sys_update_term = dr["SYS_UPDATE_TERM"].ToString();
                        r.sys_update_user = dr["SYS_UPDATE_USER"].ToString();
                        r.sys_update_time = DateTime.Parse(dr["SYS_UPDATE_TIME"].ToString());
                        r.cluster_role = dr["CLUSTER_ROLE"].ToString();
                        r.apply_mail = dr["apply_mail"].ToString();
                        r.approve_mail = dr["approve_mail"].ToString();
                        r.remand_mail = dr["remand_mail"].ToString();
                        r.change_mail = dr["change_mail"].ToString();

                        //図面しかないのにクラスター登録するとisShortReport設定時にString.FormatでErrorになるため追加
                        if (isSortReport || r.cluster_type == "DrawingPinNo")
                            r.pin_value = dr["pin_value"].ToString();
                        else
                            SetPinValue(xSheet, r);

                        // Overwrites the CLUSTER_ROLE column value read above with the role worked
                        // out from the whole row; the administrator check below can then replace
                        // it with "1".
                        r.cluster_role = ConMasUtility.GetClusterRole(dr);

                        //ConMact管理者には支給以外（自分）の権限を編集以上にする
                        if (userId == AdminId)
                            r.cluster_role = "1";


                        #region
                        // The cluster element is matched by clusterId inside the selected sheet.
                        // When the sheet or the cluster is missing, the mail filter, direct and
                        // webhook fields are not touched and keep the defaults of a new
                        // rep_cluster.
                        if (xSheet != null &&
                            xSheet.Element("clusters").Elements("cluster").
                            Where(child => child.Element("clusterId").Value == r.cluster_id.ToString()).Count() > 0)
                        {
                            XElement cluster = xSheet.Element("clusters").Elements("cluster").
                                Where(child => child.Element("clusterId").Value == r.cluster_id.ToString()).First<XElement>();
                            r.MailFileter.SetClusterMailFilter(cluster);

                            #region Direct
                            // The direct lists start empty so that an unlinked Direct or a missing
                            // management/direct element leaves arrays with no entries.
                            r.apply_direct = new string[0];
                            r.approve_direct = new string[0];
                            r.remand_direct = new string[0];
                            r.change_direct = new string[0];

                            // Each event's comma-separated list is kept only for names that
                            // IsExistTemplate accepts under that event's template key. For
                            // example, "a,b" where only b exists for ApproveCluster yields
                            // approve_direct = ["b"]; empty segments from ",," are checked like
                            // any other name.
                            if (Direct.isLinked(cm))
                            {
                                var direct = new Direct(cm);
                                if (cluster.Element("management") != null && cluster.Element("management").Element("direct") != null)
                                {
                                    if (cluster.Element("management").Element("direct").Element("apply") != null && !String.IsNullOrEmpty(cluster.Element("management").Element("direct").Element("apply").Value))
                                    {
                                        r.apply_direct = cluster.Element("management").Element("direct").Element("apply").Value.Split(',').Where(s => direct.IsExistTemplate(TemplateKey.CreateCluster, s)).ToArray();
                                    }
                                    if (cluster.Element("management").Element("direct").Element("approve") != null && !String.IsNullOrEmpty(cluster.Element("management").Element("direct").Element("approve").Value))
                                    {
                                        r.approve_direct = cluster.Element("management").Element("direct").Element("approve").Value.Split(',').Where(s => direct.IsExistTemplate(TemplateKey.ApproveCluster, s)).ToArray();
                                    }
                                    if (cluster.Element("management").Element("direct").Element("remand") != null && !String.IsNullOrEmpty(cluster.Element("management").Element("direct").Element("remand").Value))
                                    {
                                        r.remand_direct = cluster.Element("management").Element("direct").Element("remand").Value.Split(',').Where(s => direct.IsExistTemplate(TemplateKey.RemandCluster, s)).ToArray();
                                    }
                                    if (cluster.Element("management").Element("direct").Element("change") != null && !String.IsNullOrEmpty(cluster.Element("management").Element("direct").Element("change").Value))
                                    {
                                        r.change_direct = cluster.Element("management").Element("direct").Element("change").Value.Split(',').Where(s => direct.IsExistTemplate(TemplateKey.ChangeCluster, s)).ToArray();
                                    }
                                }
                            }

                            // The direct filter is set from the cluster element whether or not
                            // Direct is linked.
                            r.DirectFilter.SetClusterDirectFilter(cluster);
                            #endregion
                            #region Webhook
                            r.apply_webhook = string.Empty;
                            r.approve_webhook = string.Empty;
                            r.remand_webhook = string.Empty;
                            r.change_webhook = string.Empty;

                            // Webhook values are copied as raw strings, with no splitting or
                            // template check; each stays empty when webhooks are not linked or the
                            // matching element is missing or blank.
                            if (Webhook.isLinked(cm))
                            {
                                var webhook = new Webhook(cm);
                                if (cluster.Element("management") != null && cluster.Element("management").Element("webhook") != null)
                                {
                                    if (cluster.Element("management").Element("webhook").Element("apply") != null && !String.IsNullOrEmpty(cluster.Element("management").Element("webhook").Element("apply").Value))
                                    {
                                        r.apply_webhook = cluster.Element("management").Element("webhook").Element("apply").Value;
                                    }
                                    if (cluster.Element("management").Element("webhook").Element("approve") != null && !String.IsNullOrEmpty(cluster.Element("management").Element("webhook").Element("approve").Value))
                                    {
                                        r.approve_webhook = cluster.Element("management").Element("webhook").Element("approve").Value;
                                    }
                                    if (cluster.Element("management").Element("webhook").Element("remand") != null && !String.IsNullOrEmpty(cluster.Element("management").Element("webhook").Element("remand").Value))
                                    {
                                        r.remand_webhook = cluster.Element("management").Element("webhook").Element("remand").Value;
                                    }
                                    if (cluster.Element("management").Element("webhook").Element("change") != null && !String.IsNullOrEmpty(cluster.Element("management").Element("webhook").Element("change").Value))
                                    {
                                        r.change_webhook = cluster.Element("management").Element("webhook").Element("change").Value;
                                    }
                                }
                            }
                            // The webhook filter is set from the cluster element whether or not
                            // webhooks are linked.
                            r.WebhookFilter.SetClusterWebhookFilter(cluster);
                            #endregion
                        }
                        #endregion

                        if (r.cluster_type.Equals("MultiSelect"))
                        {
                            // MultiSelect values are split on commas: "A,C" gives ["A","C"], and
                            // an empty input gives a single empty string.
                            r.multi_input_value = r.input_value.Split(',');
                        }

                        if (r.cluster_type.Equals("Check") || r.cluster_type == "Action")
                        {
                            // For Check and Action clusters, "true" in any letter case or "1"
                            // counts as checked; any other text, including empty, is unchecked.
                            if (r.input_value.ToUpper() == "TRUE" || r.input_value == "1")
                            {
                                r.input_check_value = true;
                            }
                            else
                            {
                                r.input_check_value = false;
                            }
                        }

                        if (r.cluster_type == "CalendarDate" || r.cluster_type == "Date")
                        {
                            // Calendar and date clusters read their UseTime setting from the input
                            // parameter text.
                            r.UseTime = ClusterParameter.UseTime(r.input_parameter);
                        }
                        //自由作図情報・選択画像情報設定
                        if (dtImageDrawList != null && r.cluster_type == "FreeDraw")
                        {
                            // The DataTable filter keeps the draw rows of this sheet whose key_id
                            // equals the cluster id; each matching row adds one image entry, and
                            // key_id is stored as rep_layer_id.
                            var assumpSelFiltered = dtImageDrawList.Select(" rep_sheet_id = "  + r.rep_sheet_id.ToString()
                                    + " AND key_id = " + r.cluster_id.ToString());
                            foreach (DataRow selCorectDr in assumpSelFiltered)
                            {
                                var mydata = new rep_image_draw();
                                mydata.rep_sheet_id = int.Parse(selCorectDr["rep_sheet_id"].ToString());
                                mydata.rep_layer_id = int.Parse(selCorectDr["key_id"].ToString());
                                mydata.image_no = int.Parse(selCorectDr["image_no"].ToString());
                                r.clusterDrawList.Add(mydata);
                            }
                        }
                        #region
                        r.edit_user = dr["edit_user"].ToString();
                        r.edit_user_name = dr["edit_user_name"].ToString();
                        r.edit_time = dr["edit_time"].ToString();
                        r.gps_lat = dr["gps_lat"].ToString();
                        r.gps_lon = dr["gps_lon"].ToString();
                        r.gps_alt = dr["gps_alt"].ToString();
                        r.comment_value = dr["comment_value"].ToString();
                        r.sys_update_user_name = dr["sys_update_user_name"].ToString();
                        r.sys_update_term_type = dr["sys_update_term_type"].ToString();
                        #endregion
                        //登録日、最終更新日
                        if (r.cluster_type == "Registration" || r.cluster_type == "LatestUpdate" || r.cluster_type == "RegistrationDate" || r.cluster_type == "LatestUpdateDate")
                        {
                            // For registration and latest-update clusters, the first update info
                            // row with the same cluster_id replaces both input_value and
                            // display_value; with no matching row the database values stay.
                            if (dt.Rows.Count > 0 && dt.Rows.OfType<DataRow>().Where(child => child["cluster_id"].ToString() == r.cluster_id.ToString()).Count() > 0)
                            {
                                DataRow dr2 = dt.Rows.OfType<DataRow>().Where(child => child["cluster_id"].ToString() == r.cluster_id.ToString()).First<DataRow>();
                                r.input_value = dr2["value"].ToString();
                                r.display_value = dr2["value"].ToString();
                            }
                        }

                        // Must run after the update-date replacement above, because the
                        // verification rules read input_value and display_value.
                        SetVerifiedData(r, dr);

                        r.ChangeReason = dr["change_reason"].ToString();
                        // Falls back to "m4a" when the column is DBNull or empty.
                        r.RecordingFileExtension = (dr["recording_file_extension"] is System.DBNull || string.IsNullOrEmpty(dr["recording_file_extension"].ToString())? "m4a": dr["recording_file_extension"].ToString());

                        rep_cluster_list.Add(r);

                    }
                }
                return rep_cluster_list;
            }
        }
        #endregion

        #region SetPinValue
        /// <summary>
        /// Gives a cluster the pin value of any DrawingImage pin that lists it. It is called only
        /// for clusters that are neither DrawingPinNo nor part of a sort report; a null sheet
        /// returns with pin_value untouched.
        /// </summary>
        private void SetPinValue(XElement xSheet, rep_cluster cluster)
        {
            if (xSheet == null)
                return;

            //最初に、DrawingImageを取得する。
            IEnumerable<XElement> imgClusterList = xSheet.Elements("clusters").Elements("cluster").Where(child => child.Element("type").Value == "DrawingImage");
            //次に、ImageのPinのValueを取得する。
            foreach (var imgCluster in imgClusterList)
            {
                // The loops never break, so when several pin details list the same cluster, the
                // last one in document order wins. If none list it, pin_value is left as it was.
                foreach (XElement pinDetail in imgCluster.Element("pin").Elements("pinDetail"))
                {
                    if (pinDetail.Element("pinValue") == null || string.IsNullOrEmpty(pinDetail.Element("pinValue").Value))
                    {
                        continue;
                    }
                    else
                    {
                        // A pin detail is skipped unless it has both pinItems and pinImages, even
                        // when the cluster appears in the one that exists.
                        if (pinDetail.Element("pinItems") == null)
                        {
                            continue;
                        }
                        if (pinDetail.Element("pinImages") == null)
                        {
                            continue;
                        }

                        // A match on the cluster id in either pinItems or pinImages assigns the
                        // same pinValue.
                        if (pinDetail.Element("pinItems").Elements("pinItem").Where(child => child.Element("clusterId").Value == cluster.cluster_id.ToString()).Count() > 0)
                        {
                            cluster.pin_value = pinDetail.Element("pinValue").Value;
                        }
                        else if (pinDetail.Element("pinImages").Elements("pinImage").Where(child => child.Element("clusterId").Value == cluster.cluster_id.ToString()).Count() > 0)
                        {
                            cluster.pin_value = pinDetail.Element("pinValue").Value;
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Verifyed
        /// </summary>
        private void SetVerifiedData(rep_cluster r, DataRow dr)
        {
            // Verified is true only when the column text is exactly "1". IsVerified is only ever
            // set to true below and never reset, so a record whose rule does not hit keeps its
            // prior value.
            r.Verified = (dr["verified"].ToString() == "1" ? true : false);
            if (r.cluster_type == "FixedText" ||
                r.cluster_type == "FreeText" ||
                r.cluster_type == "Image" ||
                r.cluster_type == "DrawingImage" ||
                r.cluster_type == "FreeDraw" ||
                r.cluster_type == "AudioRecording")
            {
                // For text, image, drawing and audio clusters the test is on input_value: a
                // verified cluster counts as verified unless its input is exactly "1". For
                // example, Verified with input "" sets IsVerified.
                if (r.input_value != "1" && r.Verified)
                    r.IsVerified = true;
            }
            else if (r.cluster_type == "Check")
            {
                // For Check clusters, a verified cluster with an empty display value or "FALSE" in
                // any letter case sets IsVerified.
                if ((string.IsNullOrEmpty(r.display_value) || r.display_value.ToUpper() == "FALSE") && r.Verified)
                    r.IsVerified = true;
            }
            else
            {
                // Every other type sets IsVerified only when its display value is empty.
                if (string.IsNullOrEmpty(r.display_value) && r.Verified)
                    r.IsVerified = true;
            }
        }

        #region IsReadOnlyCluster
        /// <summary>
        /// Loads the report XML for repTopId, finds the sheet by its repSheetId element and the
        /// cluster by clusterId, and returns true only when that cluster's readOnly text is "1". It
        /// returns false when there is no record or XML, or when the sheet, cluster or readOnly
        /// element is missing.
        /// </summary>
        public bool IsReadOnlyCluster(int repTopId, int repSheetId, int clusterId)
        {
            // The null-conditional turns a missing record into a null string, which returns false
            // below.
            var core_xml = RepTopManager.Select(cm, repTopId, new string[] { RepTopManager.FieldName.XmlData })?.XmlData;
            if (core_xml == null)
                return false;

            // This lookup matches on the repSheetId element, whereas FindClusterDisplay matches
            // the sheet on sheetNo.
            XElement xSheet = XElement.Parse(core_xml).Element("top").Element("sheets").Elements("sheet").FirstOrDefault(child => child.Element("repSheetId").Value == repSheetId.ToString());
            var readOnly = xSheet?.Element("clusters").Elements("cluster").FirstOrDefault(child => child.Element("clusterId").Value == clusterId.ToString())?.Element("readOnly")?.Value;

            return readOnly != null && readOnly == "1";
        }
        #endregion
    }
}
