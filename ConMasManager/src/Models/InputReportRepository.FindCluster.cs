/*
 * Loads the cluster rows of a report sheet from the database and turns each row into a view object
 * with its edit role, choice lists, approval user lists and date/time parts set. The main
 * FindCluster takes its SQL from GetSheetClusterQuery, copies each row into a rep_cluster, and
 * then adjusts the role in a fixed order: group role, exclusive mode, admin user, re-edit lock and
 * numeric keypad mode. When mail info or the input lock is requested, the report XML is read
 * first, and the matching sheet element supplies pin values and mail filters for each row.
 * FindClusterTop does a lighter load across all sheets of one report. FindClusterReportData and
 * the two-argument FindCluster read raw values and binary columns straight from the data table.
 * getEditClusterUserList builds the user drop-downs that Approve, Create and Inspect clusters
 * show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Data.Common;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard;
using Wellarix.Standard.Db;
using log4net;
using Ionic.Zip;

namespace ConMasManager.Models
{
    public partial class InputReportRepository
    {
        /// <summary>
        /// 報告書修正作図エリア作成用
        /// </summary>
        /// <param name="rep_sheet_id"></param>
        /// <param name="isMailInfo"></param>
        /// <returns></returns>
        public List<rep_cluster> FindCluster(int rep_sheet_id, string userId, string locale, int cluster_id = -1, bool isMailInfo = false, bool isInputParamLocked = false, bool isFromEditSheet = false)
        {
            // Any exception ends the whole load and is passed on, so no partial list is returned.
            // Such an exception can come from int.Parse or DateTime.Parse on a bad row.
            try
            {
                // 管理者ユーザID
                String conmasAdminUserId = ConMasUtility.GetConmasAdminUserId();

                // One command object serves both queries in turn: first the optional XML query,
                // then the cluster query that replaces its CommandText.
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();

                // xml and sheetXml stay null unless the branch below finds a row. When sheetXml is
                // null, each pin value is read from the table column and no mail filter is
                // applied.
                XElement xml = null;
                XElement sheetXml = null;
                bool isSortReport = false;
                // The report XML is read only when a caller needs mail filters or the re-edit
                // lock. Plain edit loads skip this extra query.
                if (isMailInfo || isInputParamLocked)
                {
                    System.Text.StringBuilder xmlQuery = new System.Text.StringBuilder();
                    xmlQuery.Clear();
                    // Joins the sheet to its report top so that one row gives both the stored XML
                    // and this sheet's number within the report.
                    xmlQuery.Append(" SELECT top.xml_data, sheet.rep_sheet_no FROM rep_sheet sheet INNER JOIN rep_top top ON sheet.rep_top_id = top.rep_top_id WHERE sheet.rep_sheet_id = {0}");
                    cmd.CommandText = String.Format(xmlQuery.ToString(), rep_sheet_id.ToString());
                    int sheetNo = -1;
                    // Only the first row is read. If no row comes back, xml, sheetXml and
                    // isSortReport keep their initial values.
                    using (DataTable xmlDt = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        if (xmlDt.Rows.Count > 0)
                        {
                            xml = XElement.Parse(xmlDt.Rows[0][("xml_data")].ToString());
                            // isSortReport becomes true only when top/isSortReport exists and its
                            // text is exactly "1". A missing element or any other text leaves it
                            // false.
                            if (xml.Element("top").Element("isSortReport") != null && xml.Element("top").Element("isSortReport").Value == "1") isSortReport = true;
                            sheetNo = int.Parse(xmlDt.Rows[0][("rep_sheet_no")].ToString());
                            // Looks for the sheet element whose sheetNo text equals rep_sheet_no.
                            // For example, rep_sheet_no 3 picks the first sheet element with
                            // sheetNo "3". If there is no match, sheetXml stays null.
                            if (xml.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == sheetNo.ToString()).Count() > 0)
                            {
                                sheetXml = xml.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == sheetNo.ToString()).First();
                            }
                        }
                    }
                }

                // The report top is needed for use_exclusive_mode_manager in the per-row role
                // check below. A null result turns that check off.
                rep_top top = FindTopSheetId(rep_sheet_id, userId, locale, false, false);

                // Extra SQL text appended to the cluster query. The default cluster_id of -1 means
                // every cluster of the sheet. For example, 5 gives " AND t1.CLUSTER_ID = 5".
                string clusterRoleWhere = string.Empty;
                if (cluster_id != -1)
                {
                    clusterRoleWhere = " AND t1.CLUSTER_ID = " + cluster_id.ToString();
                }

                // This is appended after the cluster filter, so both conditions can apply
                // together. It keeps DrawingPinNo and PinItemTableNo clusters out of the result at
                // query level.
                if(isFromEditSheet)
                {
                    clusterRoleWhere += " AND t1.CLUSTER_TYPE NOT IN ('DrawingPinNo','PinItemTableNo')";
                }

                // The four status lists are fetched once per call and shared by every row. Approve
                // clusters choose between the Approve and Applicant lists by their input value;
                // Create and Inspect each use their own list.
                List<SelectListExItem> appDocList = GetApproveList("Approve");
                List<SelectListExItem> appMgrList = GetApproveList("Applicant");
                List<SelectListExItem> appervalList1 = GetApproveList("Create");
                List<SelectListExItem> appervalList2 = GetApproveList("Inspect");

                // グループに紐づくクラスターを取得
                cmd.CommandText = GetSheetClusterQuery(rep_sheet_id, userId, clusterRoleWhere);

                // Rows are added in the order the query returns them, except for the pin images
                // that are dropped at the end of the loop.
                List<rep_cluster> assyClsuterList = new List<rep_cluster>();

                // One parser instance is reused to read input_parameter for every choice-type
                // cluster in the loop.
                ClusterParameter param = new ClusterParameter();
                // Check-box choices, used only when building the mail-info list for Check
                // clusters.
                List<SelectListExItem> checkList = ConMasManager.Models.Common.GetCheckList();

                using (DataTable clusterDt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    foreach (DataRow dr in clusterDt.Rows)
                    {
                        rep_cluster cluster = new rep_cluster();

                        // Ids and the registration and update times go through Parse, so a null or
                        // malformed value throws and stops the whole load. The two approval dates
                        // below use TryParse instead.
                        cluster.rep_sheet_id = int.Parse(dr["REP_SHEET_ID"].ToString());
                        cluster.cluster_id = int.Parse(dr["CLUSTER_ID"].ToString());
                        cluster.cluster_name = dr["CLUSTER_NAME"].ToString();
                        cluster.cluster_type = dr["CLUSTER_TYPE"].ToString();
                        cluster.input_parameter = dr["INPUT_PARAMETER"].ToString();
                        cluster.left_position = dr["LEFT_POSITION"].ToString();
                        cluster.right_position = dr["RIGHT_POSITION"].ToString();
                        cluster.top_position = dr["TOP_POSITION"].ToString();
                        cluster.bottom_position = dr["BOTTOM_POSITION"].ToString();
                        cluster.input_value = dr["INPUT_VALUE"].ToString();
                        cluster.display_value = dr["DISPLAY_VALUE"].ToString();
                        cluster.applicant = dr["APPLICANT"].ToString();
                        cluster.applicant_name = dr["APPLICANT_NAME"].ToString();
                        cluster.applicant_comment = dr["APPLICANT_COMMENT"].ToString();
                        // A null column becomes an empty string, which fails TryParse and leaves
                        // applicant_date at its prior value. The same holds for approver_date
                        // below.
                        DateTime applicant_date;
                        if (DateTime.TryParse(dr["APPLICANT_DATE"].ToString(), out applicant_date))
                        {
                            cluster.applicant_date = applicant_date;
                        }
                        cluster.approver = dr["APPROVER"].ToString();
                        cluster.approver_name = dr["APPROVER_NAME"].ToString();
                        cluster.approver_comment = dr["APPROVER_COMMENT"].ToString();
                        DateTime approver_date;
                        if (DateTime.TryParse(dr["APPROVER_DATE"].ToString(), out approver_date))
                        {
                            cluster.approver_date = approver_date;
                        }
                        cluster.approval_sign = dr["APPROVAL_SIGN"].ToString();
                        cluster.sys_regist_term = dr["SYS_REGIST_TERM"].ToString();
                        cluster.sys_regist_user = dr["SYS_REGIST_USER"].ToString();
                        cluster.sys_regist_time = DateTime.Parse(dr["SYS_REGIST_TIME"].ToString());
                        cluster.sys_update_term = dr["SYS_UPDATE_TERM"].ToString();
                        cluster.sys_update_user = dr["SYS_UPDATE_USER"].ToString();
                        cluster.sys_update_time = DateTime.Parse(dr["SYS_UPDATE_TIME"].ToString());
                        cluster.cluster_role = dr["CLUSTER_ROLE"].ToString();
                        cluster.apply_mail = dr["apply_mail"].ToString();
                        cluster.approve_mail = dr["approve_mail"].ToString();
                        cluster.remand_mail = dr["remand_mail"].ToString();
                        cluster.change_mail = dr["change_mail"].ToString();
                        cluster.comment_value = dr["comment_value"].ToString();

                        // Only the text "1" counts as verified; null, "0" or any other value gives
                        // false.
                        cluster.IsVerified = dr["verified"].ToString() == "1" ? true : false;
                        // The stored pin_value column is used when there is no sheet XML, when the
                        // report is a sort report, or when the cluster is DrawingPinNo. Otherwise
                        // SetPinValue takes the value from the sheet XML.
                        if (sheetXml == null || isSortReport || cluster.cluster_type == "DrawingPinNo")
                            cluster.pin_value = dr["pin_value"].ToString();
                        else
                            SetPinValue(sheetXml, cluster);
                        // 権限ロールに登録者のユーザーIDが含まれていたら 権限ロール'1'（なんでも出来る）を指定する
                        cluster.cluster_role = ConMasUtility.GetClusterRole(dr);

                        // 排他モードを使っている場合で作業者（管理者権限を持たなアカウントは除く）が作業者以外の場合
                        // クラスターロールを編集不不可'0'に設定
                        if (top != null && top.use_exclusive_mode_manager==1 && !String.IsNullOrEmpty(dr["edit_user"].ToString()) && !String.IsNullOrEmpty(cluster.input_value) && userId != dr["edit_user"].ToString() && cluster.cluster_type != "Create" && cluster.cluster_type != "Inspect" && cluster.cluster_type != "Approve")
                            cluster.cluster_role = "0";

                        // This runs after the exclusive-mode lock, so the admin user can edit
                        // clusters that another user is editing. The re-edit lock and keypad check
                        // that follow can still set the role back to "0".
                        if (userId == conmasAdminUserId)
                            cluster.cluster_role = "1";

                        // xml is set only in the branch above, which runs whenever this flag is
                        // true.
                        if (isInputParamLocked)
                        {
                            // reEditDisable counts only when it is exactly "1". For example, with
                            // it set, role "1" becomes "0" while role "2" stays "2", and this
                            // happens even for the admin user.
                            if (xml.Element("top").Element("reEditDisable") != null && !String.IsNullOrEmpty(xml.Element("top").Element("reEditDisable").Value) && xml.Element("top").Element("reEditDisable").Value == "1")
                            {
                                if (cluster.cluster_role != "2")
                                    cluster.cluster_role = "0";
                            }
                        }
                        // メール通知条件をXmlからセッションに取得
                        if (sheetXml != null && sheetXml.Element("clusters").Elements("cluster").Where(child => child.Element("clusterId").Value == cluster.cluster_id.ToString()).Count() > 0)
                        {
                            // The first cluster element with this clusterId supplies the mail
                            // filter. Its SelectValue is the preselection used by the mail-info
                            // lists below.
                            XElement element = sheetXml.Element("clusters").Elements("cluster").Where(child => child.Element("clusterId").Value == cluster.cluster_id.ToString()).First();
                            cluster.MailFileter.SetClusterMailFilter(element);
                        }

                        // In mail-info mode the lists are built with an empty input value and
                        // preselected from the mail filter, not from the stored input. Approval
                        // lists, verification data and the change reason are left unset.
                        if (isMailInfo)
                        {
                            String selectListExItems = string.Empty;
                            String setSelectValue = string.Empty;

                            // The last getSelectParameter argument is false for MultiSelect and
                            // true for Select and MultipleChoiceNumber, in both branches of this
                            // method.
                            if (cluster.cluster_type.Equals("MultiSelect"))
                            {
                                // クラスター_メール通知でのMultiSelectの選択項目をセッションから取得
                                cluster.MultiSelectClusterList = new MultiSelectListEx(param.getSelectParameter(cluster.input_parameter, string.Empty, ref selectListExItems, ref setSelectValue, false), "Value", "Text", cluster.MailFileter.SelectValue);
                            }
                            else if (cluster.cluster_type.Equals("Select"))
                            {
                                // クラスター_メール通知でのSelectの初期選択項目などをセッションから取得
                                cluster.SelectClusterList = new SelectListEx(param.getSelectParameter(cluster.input_parameter, string.Empty, ref selectListExItems, ref setSelectValue, true), "Value", "Text", cluster.MailFileter.SelectValue);
                            }
                            else if (cluster.cluster_type.Equals("Check"))
                            {
                                // クラスター_メール通知での初期選択項目「チェックあり」をセッションから取得
                                cluster.SelectClusterList = new SelectListEx(checkList, "Value", "Text", cluster.MailFileter.SelectValue);
                            }
                            else if (cluster.cluster_type.Equals("MultipleChoiceNumber"))
                            {
                                // In mail-info mode MultipleChoiceNumber is read with
                                // getSelectParameter. The normal branch uses GetToggleParameter
                                // instead.
                                cluster.SelectClusterList = new SelectListEx(param.getSelectParameter(cluster.input_parameter, string.Empty, ref selectListExItems, ref setSelectValue, true), "Value", "Text", cluster.MailFileter.SelectValue);
                            }
                        }
                        else
                        {
                            // Normal edit mode: the lists are preselected from the stored input
                            // value, and the approval and verification details are filled in.
                            if (cluster.cluster_type.Equals("MultiSelect"))
                            {
                                String selectListExItems = string.Empty;
                                String setSelectValue = string.Empty;
                                //選択肢並び順とToggleのboxを取得
                                var selectListExList = param.getSelectParameter(cluster.input_parameter, cluster.input_value, ref selectListExItems, ref setSelectValue, false);
                                // The stored value is comma separated, so "A,C" selects A and C,
                                // and the same array is kept in multi_input_value. An empty input
                                // value splits into one empty string.
                                cluster.MultiSelectClusterList = new MultiSelectListEx(selectListExList, "Value", "Text", cluster.input_value.Split(','));
                                cluster.multi_input_value = cluster.input_value.Split(',');

                                // getSelectParameter fills these two strings through its ref
                                // arguments while it builds the list.
                                cluster.SelectListExItems = selectListExItems;
                                cluster.SelectListLabels = setSelectValue;
                                cluster.IsKeyboardEnable = ClusterParameter.IsKeyboardEnable(cluster.input_parameter);
                                // When the stored value counts as keyboard input against the
                                // option list, the raw value is also copied to KeyboardValue so it
                                // can be shown as typed.
                                cluster.IsKeyboardInput = param.IsKeyboardInput(cluster.input_value, selectListExList as List<SelectListExItem>);
                                if (cluster.IsKeyboardInput)
                                {
                                    cluster.KeyboardValue = cluster.input_value;
                                }
                            }
                            else if (cluster.cluster_type.Equals("Select"))
                            {
                                String selectListExItems = string.Empty;
                                String setSelectValue = string.Empty;
                                var selectListExList = param.getSelectParameter(cluster.input_parameter, cluster.input_value, ref selectListExItems, ref setSelectValue, true);
                                cluster.SelectClusterList = new SelectListEx(selectListExList, "Value", "Text", cluster.input_value);
                                cluster.SelectListExItems = selectListExItems;
                                cluster.SelectListLabels = setSelectValue;

                                cluster.IsKeyboardEnable = ClusterParameter.IsKeyboardEnable(cluster.input_parameter);
                                cluster.IsKeyboardInput = param.IsKeyboardInput(cluster.input_value, selectListExList);
                                if (cluster.IsKeyboardInput)
                                {
                                    cluster.KeyboardValue = cluster.input_value;
                                }
                            }
                            else if (cluster.cluster_type.Equals("MultipleChoiceNumber"))
                            {
                                String selectListExItems = string.Empty;
                                String setSelectValue = string.Empty;
                                // The ref arguments here come in the reverse order from
                                // getSelectParameter: labels first, then items. The selection uses
                                // display_value, not input_value.
                                cluster.SelectClusterList = new SelectListEx(param.GetToggleParameter(cluster.input_parameter, ref setSelectValue, ref selectListExItems, true), "Value", "Text", cluster.display_value);
                                cluster.SelectListExItems = selectListExItems;
                                cluster.SelectListLabels = setSelectValue;
                            }

                            // Check and Action share one rule. "TRUE" in any letter case, or "1",
                            // gives true. Any other value, including "0" and empty, gives false.
                            if (cluster.cluster_type.Equals("Check") || cluster.cluster_type == "Action")
                            {
                                if (cluster.input_value.ToUpper() == "TRUE" || cluster.input_value == "1")
                                {
                                    cluster.input_check_value = true;
                                }
                                else
                                {
                                    cluster.input_check_value = false;
                                }
                            }

                            if (cluster.cluster_type.Equals("Approve"))
                            {
                                // Input values 2, 3 and 4 use the Approve status list. Any other
                                // value, including empty, uses the Applicant list. For example,
                                // "3" shows the Approve list and "1" shows the Applicant list.
                                if (cluster.input_value != "2" && cluster.input_value != "3" && cluster.input_value != "4")
                                {
                                    cluster.ApproveStatusList = new SelectListEx(appMgrList, "Value", "Text", cluster.input_value);
                                }
                                else
                                {
                                    cluster.ApproveStatusList = new SelectListEx(appDocList, "Value", "Text", cluster.input_value);
                                }
                                // Two separate drop-downs are built: one is seeded with the stored
                                // applicant and one with the stored approver. Each also offers the
                                // current user.
                                cluster.AppricantUserList = this.getEditClusterUserList(cluster.rep_sheet_id, cluster.cluster_id, cluster.applicant, cluster.applicant_name, userId);
                                cluster.ApproveUserList = this.getEditClusterUserList(cluster.rep_sheet_id, cluster.cluster_id, cluster.approver, cluster.approver_name, userId);
                                // 署名の印影入力タイプ
                                cluster.SignType = param.GetSignTypeParameter(cluster.input_parameter);

                                // The same 2, 3 and 4 test as above picks the mode. For example,
                                // "4" gives mode "1" and an empty value gives mode "0".
                                if (cluster.input_value != "2" && cluster.input_value != "3" && cluster.input_value != "4")
                                {
                                    cluster.ApproveMode = "0";//文書承認
                                }
                                else
                                {
                                    cluster.ApproveMode = "1";//作業者承認
                                }
                            }
                            else if (cluster.cluster_type.Equals("Create"))
                            {
                                cluster.ApproveStatusList = new SelectListEx(appervalList1, "Value", "Text", cluster.input_value);
                                // Create and Inspect keep a single user, so only the approver
                                // drop-down is built for them.
                                cluster.ApproveUserList = this.getEditClusterUserList(cluster.rep_sheet_id, cluster.cluster_id, cluster.approver, cluster.approver_name, userId);
                                // 署名の印影入力タイプ
                                cluster.SignType = param.GetSignTypeParameter(cluster.input_parameter);
                            }
                            else if (cluster.cluster_type.Equals("Inspect"))
                            {
                                cluster.ApproveStatusList = new SelectListEx(appervalList2, "Value", "Text", cluster.input_value);
                                cluster.ApproveUserList = this.getEditClusterUserList(cluster.rep_sheet_id, cluster.cluster_id, cluster.approver, cluster.approver_name, userId);
                                // 署名の印影入力タイプ
                                cluster.SignType = param.GetSignTypeParameter(cluster.input_parameter);
                            }else if (cluster.cluster_type.Equals("InputNumeric"))
                            {
                                // The match ignores case and looks anywhere in input_parameter.
                                // Because it runs after the admin override, a match sets role "0"
                                // even for the admin user.
                                if (Regex.IsMatch(cluster.input_parameter, "KeypadMode=2", RegexOptions.IgnoreCase))
                                {
                                    cluster.cluster_role = "0"; 
                                }
                            }

                            // Verification details and the change reason are filled only in this
                            // branch. Mail-info loads leave them unset.
                            SetVerifiedData(cluster, dr);
                            cluster.ChangeReason = dr["change_reason"].ToString();

                        }
                        // 入力データの初期設定を変更（DataBaseには保存しない）
                        if (cluster.cluster_type == "CalendarDate" || cluster.cluster_type == "Date")
                        {
                            // 日付時分秒クラスター
                            cluster.UseTime = ClusterParameter.UseTime(cluster.input_parameter);
                            // When the time is used and the value parses, it is split into a date
                            // part and a time part. For example, a value at 13:07:09 gives
                            // input_value_time "13:07:09". An unparseable value leaves both parts
                            // unset.
                            if (cluster.UseTime)
                            {
                                // 分秒あり
                                DateTime tmpInputValue;
                                if (DateTime.TryParse(cluster.input_value, out tmpInputValue))
                                {
                                    // In a .NET custom format, "/" is replaced by the current
                                    // culture's date separator, and TryParse above also follows
                                    // the current culture.
                                    cluster.input_value_date = tmpInputValue.ToString("yyyy/MM/dd");
                                    cluster.input_value_time = tmpInputValue.ToString("HH:mm:ss");
                                }
                            }
                        }
                        // Pin images named PinImage or PinImage2 that have no pin value are left
                        // out of the result when called from the edit sheet. Every other cluster
                        // is added.
                        if (isFromEditSheet && cluster.cluster_type == "Image" && (cluster.cluster_name == "PinImage" || cluster.cluster_name == "PinImage2") && String.IsNullOrEmpty(cluster.pin_value))
                        {
                        }
                        else
                            assyClsuterList.Add(cluster);
                    }
                }

                // An empty list means the query returned no rows, or that every row was a dropped
                // pin image.
                return assyClsuterList;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns raw values and the image bytes for one sheet of a report, optionally for a
        /// single cluster. It filters on both the top id and the sheet id, so a sheet that belongs
        /// to another report gives an empty list.
        /// </summary>
        public List<ClusterReportData> FindClusterReportData(int repTopId, int repSheetId, int clusterId = -1)
        {
            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();
                cmd.Parameters.Clear();

                StringBuilder sbQuery = new StringBuilder();

                string clusterWhere = string.Empty;
                // Any id of 0 or more filters, and any negative id returns all clusters. For
                // example, -2 returns every cluster here, whereas the main FindCluster filters on
                // -2 and finds none.
                if (clusterId > -1)
                {
                    // The condition uses a bound parameter. string.Format below puts it into the
                    // {0} slot, and an empty string when there is no filter.
                    clusterWhere = " AND cl.cluster_id = :cluster_id";
                    cmd.Parameters.Add(DbFactory.CreateParameter("cluster_id", clusterId));
                }

                sbQuery.Clear();
                sbQuery.Append(" SELECT ");
                sbQuery.Append("  sh.rep_sheet_id");
                sbQuery.Append(" ,sh.rep_sheet_no");
                sbQuery.Append(" ,cl.cluster_id");
                sbQuery.Append(" ,cl.cluster_type");
                sbQuery.Append(" ,cl.input_parameter");
                sbQuery.Append(" ,cl.LEFT_POSITION");
                sbQuery.Append(" ,cl.RIGHT_POSITION");
                sbQuery.Append(" ,cl.TOP_POSITION");
                sbQuery.Append(" ,cl.BOTTOM_POSITION");
                sbQuery.Append(" ,cl.INPUT_VALUE");
                sbQuery.Append(" ,cl.DISPLAY_VALUE");
                sbQuery.Append(" ,cl.APPROVAL_SIGN");
                sbQuery.Append(" ,cl.IMAGE_FILE");
                sbQuery.Append(" FROM  rep_sheet sh INNER JOIN rep_cluster cl ON sh.rep_sheet_id = cl.rep_sheet_id");
                sbQuery.Append(" WHERE");
                sbQuery.Append("     sh.rep_top_id = :rep_top_id");
                sbQuery.Append(" AND sh.rep_sheet_id = :rep_sheet_id");
                sbQuery.Append(" {0}");
                // Rows are sorted by sheet id and then cluster id, so callers get the clusters in
                // id order.
                sbQuery.Append(" ORDER BY sh.rep_sheet_id");
                sbQuery.Append("         ,cl.cluster_id");
                cmd.CommandText = string.Format(sbQuery.ToString(), clusterWhere);


                // The remaining parameters are added after the optional cluster_id parameter.
                // Parameters.Clear above makes sure the command holds only these.
                cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                cmd.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", repSheetId));

                List<ClusterReportData> assyClsuterList = new List<ClusterReportData>();

                // EFで取得するとBytea型が正しく取得できないので直接取得
                using (DataTable clusterDt = CommandUtility.GetDataSet(cmd).Tables[0])
                {

                    foreach (DataRow dr in clusterDt.Rows)
                    {
                        ClusterReportData cluster = new ClusterReportData();

                        // Sheet number and ids go through int.Parse, so a null value throws and
                        // ends the load.
                        cluster.SheetNo = int.Parse(dr["REP_SHEET_NO"].ToString());
                        cluster.RepSheetId = int.Parse(dr["REP_SHEET_ID"].ToString());
                        cluster.ClusterId = int.Parse(dr["CLUSTER_ID"].ToString());
                        cluster.ClusterType = dr["CLUSTER_TYPE"].ToString();
                        cluster.InputParameter = dr["INPUT_PARAMETER"].ToString();
                        cluster.Top = dr["TOP_POSITION"].ToString();
                        cluster.Bottom = dr["BOTTOM_POSITION"].ToString();
                        cluster.Right = dr["RIGHT_POSITION"].ToString();
                        cluster.Left = dr["LEFT_POSITION"].ToString();
                        cluster.InputValue = dr["INPUT_VALUE"].ToString();
                        cluster.DisplayValue = dr["DISPLAY_VALUE"].ToString();
                        cluster.SignImage = dr["APPROVAL_SIGN"].ToString();
                        // A database null becomes a null array; otherwise the column value is cast
                        // straight to a byte array.
                        cluster.ImageFile = dr["IMAGE_FILE"] == DBNull.Value ? null : (Byte[])dr["IMAGE_FILE"];

                        assyClsuterList.Add(cluster);
                    }
                }

                return assyClsuterList;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 表紙エリア作図用
        /// </summary>
        /// <returns></returns>
        public List<rep_cluster> FindClusterTop(int rep_top_id, string userId, string locale)
        {
            // Loads every cluster on every sheet of one report, with a role computed in SQL from
            // the user's groups and none of the per-type lists or role overrides of the main
            // FindCluster.
            try
            {

                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();

                // 対象書類に紐づくクラスターを取得
                StringBuilder sbQuery = new StringBuilder();
                sbQuery.Clear();
                // DISTINCT merges duplicate rows that the join on role rows could produce for the
                // same cluster.
                sbQuery.Append(" SELECT DISTINCT");
                sbQuery.Append("  t1.REP_SHEET_ID");
                sbQuery.Append(" ,t3.REP_SHEET_NO");
                sbQuery.Append(" ,t1.CLUSTER_ID");
                sbQuery.Append(" ,t1.CLUSTER_NAME");
                sbQuery.Append(" ,t1.CLUSTER_TYPE");
                sbQuery.Append(" ,t1.INPUT_PARAMETER");
                sbQuery.Append(" ,t1.LEFT_POSITION");
                sbQuery.Append(" ,t1.RIGHT_POSITION");
                sbQuery.Append(" ,t1.TOP_POSITION");
                sbQuery.Append(" ,t1.BOTTOM_POSITION");
                sbQuery.Append(" ,t1.INPUT_VALUE");
                sbQuery.Append(" ,t1.DISPLAY_VALUE");
                sbQuery.Append(" ,t1.APPLICANT");
                sbQuery.Append(" ,t1.APPLICANT_NAME");
                sbQuery.Append(" ,t1.APPLICANT_COMMENT");
                sbQuery.Append(" ,t1.APPLICANT_DATE");
                sbQuery.Append(" ,t1.APPROVER");
                sbQuery.Append(" ,t1.APPROVER_NAME");
                sbQuery.Append(" ,t1.APPROVER_COMMENT");
                sbQuery.Append(" ,t1.APPROVER_DATE");
                sbQuery.Append(" ,t1.APPROVAL_SIGN");
                sbQuery.Append(" ,t1.SYS_REGIST_TERM");
                sbQuery.Append(" ,t1.SYS_REGIST_USER");
                sbQuery.Append(" ,t1.SYS_REGIST_TIME");
                sbQuery.Append(" ,t1.SYS_UPDATE_TERM");
                sbQuery.Append(" ,t1.SYS_UPDATE_USER");
                sbQuery.Append(" ,t1.SYS_UPDATE_TIME");
                // t2 holds clusters that have at least one role row but none for a group the user
                // belongs to. So a cluster with no role rows gets '1', one with a row for the
                // user's group gets '1', and one limited to other groups gets '0'.
                sbQuery.Append(" ,CASE WHEN t2.rep_sheet_id IS NULL THEN '1' ELSE '0' END  as CLUSTER_ROLE");
                sbQuery.Append(" ,t1.apply_mail");
                sbQuery.Append(" ,t1.approve_mail");
                sbQuery.Append(" ,t1.remand_mail");
                sbQuery.Append(" ,t1.change_mail");
                sbQuery.Append(" ,t1.verified");
                sbQuery.Append(" FROM  REP_SHEET t3 INNER JOIN REP_CLUSTER t1 ON t3.rep_sheet_id = t1.rep_sheet_id");
                sbQuery.Append("       LEFT JOIN");
                sbQuery.Append("       (");
                sbQuery.Append("          SELECT");
                sbQuery.Append("            rep_cluster.rep_sheet_id");
                sbQuery.Append("          , rep_cluster.cluster_id");
                sbQuery.Append("          FROM rep_cluster INNER JOIN rep_sheet ON rep_cluster.rep_sheet_id = rep_sheet.rep_sheet_id");
                sbQuery.Append("          WHERE rep_sheet.rep_top_id = :rep_top_id");
                sbQuery.Append("            AND EXISTS");
                sbQuery.Append("             (SELECT rep_sheet_id, cluster_id FROM rep_cluster_role");
                sbQuery.Append("               WHERE rep_cluster.rep_sheet_id = rep_cluster_role.rep_sheet_id");
                sbQuery.Append("               AND rep_cluster.cluster_id   = rep_cluster_role.cluster_id)");
                sbQuery.Append("            AND NOT EXISTS");
                sbQuery.Append("             (SELECT rep_sheet_id, cluster_id, group_id FROM rep_cluster_role");
                sbQuery.Append("               WHERE rep_cluster.rep_sheet_id = rep_cluster_role.rep_sheet_id");
                sbQuery.Append("                 AND rep_cluster.cluster_id   = rep_cluster_role.cluster_id");
                sbQuery.Append("                 AND group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id))");
                sbQuery.Append("       ) t2 ON t1.rep_sheet_id = t2.rep_sheet_id AND t1.CLUSTER_ID = t2.CLUSTER_ID");
                // All sheets of the report are included. They are sorted by cluster id only, so
                // clusters with the same id on different sheets sit next to each other.
                sbQuery.Append(" WHERE t3.REP_TOP_ID = :rep_top_id");
                sbQuery.Append(" ORDER BY t1.CLUSTER_ID");

                cmd.CommandText = sbQuery.ToString();
                cmd.Parameters.Clear();
                // rep_top_id appears twice in the query text but is added once by name, and both
                // places take the same value.
                cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_id", rep_top_id));
                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));

                List<rep_cluster> assyClsuterList = new List<rep_cluster>();
                ClusterParameter param = new ClusterParameter();

                using (DataTable clusterDt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    foreach (DataRow dr in clusterDt.Rows)
                    {
                        rep_cluster cluster = new rep_cluster();

                        cluster.rep_sheet_id = int.Parse(dr["REP_SHEET_ID"].ToString());
                        // Unlike the main FindCluster, this load also sets the sheet number, so
                        // callers can tell the sheets apart.
                        cluster.RepSheetNo = int.Parse(dr["REP_SHEET_NO"].ToString());
                        cluster.cluster_id = int.Parse(dr["CLUSTER_ID"].ToString());
                        cluster.cluster_name = dr["CLUSTER_NAME"].ToString();
                        cluster.cluster_type = dr["CLUSTER_TYPE"].ToString();
                        cluster.input_parameter = dr["INPUT_PARAMETER"].ToString();
                        cluster.left_position = dr["LEFT_POSITION"].ToString();
                        cluster.right_position = dr["RIGHT_POSITION"].ToString();
                        cluster.top_position = dr["TOP_POSITION"].ToString();
                        cluster.bottom_position = dr["BOTTOM_POSITION"].ToString();
                        cluster.input_value = dr["INPUT_VALUE"].ToString();
                        cluster.display_value = dr["DISPLAY_VALUE"].ToString();
                        cluster.applicant = dr["APPLICANT"].ToString();
                        cluster.applicant_name = dr["APPLICANT_NAME"].ToString();
                        cluster.applicant_comment = dr["APPLICANT_COMMENT"].ToString();
                        DateTime applicant_date;
                        if (DateTime.TryParse(dr["APPLICANT_DATE"].ToString(), out applicant_date))
                        {
                            cluster.applicant_date = applicant_date;
                        }
                        cluster.approver = dr["APPROVER"].ToString();
                        cluster.approver_name = dr["APPROVER_NAME"].ToString();
                        cluster.approver_comment = dr["APPROVER_COMMENT"].ToString();
                        DateTime approver_date;
                        if (DateTime.TryParse(dr["APPROVER_DATE"].ToString(), out approver_date))
                        {
                            cluster.approver_date = approver_date;
                        }
                        cluster.approval_sign = dr["APPROVAL_SIGN"].ToString();
                        cluster.sys_regist_term = dr["SYS_REGIST_TERM"].ToString();
                        cluster.sys_regist_user = dr["SYS_REGIST_USER"].ToString();
                        cluster.sys_regist_time = DateTime.Parse(dr["SYS_REGIST_TIME"].ToString());
                        cluster.sys_update_term = dr["SYS_UPDATE_TERM"].ToString();
                        cluster.sys_update_user = dr["SYS_UPDATE_USER"].ToString();
                        cluster.sys_update_time = DateTime.Parse(dr["SYS_UPDATE_TIME"].ToString());
                        // The role is taken as the query computed it. No admin, exclusive-mode or
                        // re-edit override is applied here.
                        cluster.cluster_role = dr["CLUSTER_ROLE"].ToString();
                        cluster.apply_mail = dr["apply_mail"].ToString();
                        cluster.approve_mail = dr["approve_mail"].ToString();
                        cluster.remand_mail = dr["remand_mail"].ToString();
                        cluster.change_mail = dr["change_mail"].ToString();

                        // Verification data is set for every row, the same way the normal branch
                        // of the main FindCluster does it.
                        SetVerifiedData(cluster, dr);

                        assyClsuterList.Add(cluster);
                    }
                }

                return assyClsuterList;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Overload that fetches only the binary columns of one cluster: the image, the recording
        /// and the recording's extension. Every other field of each returned object keeps its
        /// default.
        /// </summary>
        public List<rep_cluster> FindCluster(int rep_sheet_id, int cluster_id)
        {
            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();

                StringBuilder sb = new StringBuilder();
                sb.Clear();
                sb.Append(" SELECT");
                sb.Append("  t1.image_file");
                sb.Append(" ,t1.recording_file");
                sb.Append(" ,t1.recording_file_extension");
                sb.Append(" FROM  REP_CLUSTER t1");
                // Both ids are int values formatted into the text, so this query takes no
                // parameters.
                sb.Append(" WHERE t1.REP_SHEET_ID = " + rep_sheet_id.ToString());
                sb.Append("  AND  t1.CLUSTER_ID = " + cluster_id.ToString());

                cmd.CommandText = sb.ToString();

                List<rep_cluster> assyClsuterList = new List<rep_cluster>();
                ClusterParameter param = new ClusterParameter();

                // EFでImageを取得すると、Bytea型が正しく取得できないので直接取得
                using (DataTable clusterDt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    foreach (DataRow dr in clusterDt.Rows)
                    {
                        rep_cluster cluster = new rep_cluster();
                        // Each database null maps to null, so callers can test for a missing image
                        // or recording before they use the bytes.
                        cluster.image_file = dr["image_file"] == DBNull.Value ? null : (Byte[])dr["image_file"];
                        cluster.RecordingFile = dr["recording_file"] == DBNull.Value ? null : (Byte[])dr["recording_file"];
                        cluster.RecordingFileExtension = dr["recording_file_extension"] == DBNull.Value ? null : dr["recording_file_extension"].ToString();
                        assyClsuterList.Add(cluster);
                    }
                }

                return assyClsuterList;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds a user drop-down with an empty entry, then the stored user if there is one, then
        /// the current user read from mst_user. For example, stored "u2" and current "u1" gives "",
        /// u2, u1 with u2 selected, and an empty stored user gives "", u1 with nothing selected.
        /// </summary>
        private SelectListEx getEditClusterUserList(int repSheetId, int clusterId, string userid, string userName, string myUserId)
        {
            try
            {
                List<SelectListExItem> selectList = new List<SelectListExItem>();

                // The empty first entry gives a blank choice, so an unset cluster shows no user.
                selectList.Add(new SelectListExItem() { Text = string.Empty, Value = string.Empty });

                //承認が選択されている場合初期表示
                if (!String.IsNullOrEmpty(userid))
                {
                    selectList.Add(new SelectListExItem { Value = userid, Text = userName });
                    // When the stored user is the current user, the list is returned at once as
                    // "", u1 with u1 selected, and no query runs. This keeps the same user from
                    // being listed twice.
                    if (userid == myUserId)
                    {
                        return new SelectListEx(selectList, "Value", "Text", userid);
                    }
                }

                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();

                StringBuilder sbQuery = new StringBuilder();
                sbQuery.Clear();
                sbQuery.Append(" SELECT");
                sbQuery.Append("  t1.user_id");
                sbQuery.Append(" ,t1.user_name");
                sbQuery.Append(" FROM");
                sbQuery.Append(" mst_user t1");
                sbQuery.Append(" WHERE");
                sbQuery.Append("     t1.user_id = :user_id");

                cmd.CommandText = sbQuery.ToString();
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", myUserId));

                using (DataTable userDt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    // If the current user is not in mst_user, the list keeps only the empty entry
                    // and the stored user.
                    if (userDt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in userDt.Rows)
                        {
                            selectList.Add(new SelectListExItem { Value = dr["user_id"].ToString(), Text = dr["user_name"].ToString() });
                        }
                    }
                }

                // The selected value stays the stored user id even though the current user was
                // appended, so the drop-down first shows who is saved on the cluster.
                return new SelectListEx(selectList, "Value", "Text", userid);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
