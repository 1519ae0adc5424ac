/*
 * Reads and updates report definition data through the repository's cm field and the DbFactory and
 * CommandUtility helpers. It compares a report's stored use start date with a requested one and
 * fetches hierarchy, definition-side and navigation label lists through LabelList. It also links
 * labels to reports or unlinks them inside one transaction, and loads a report's sheets into
 * def_sheet objects. Each database method builds its own DbCommand on cm's connection and binds
 * key values as named parameters. FindSheet can also read the report's top XML, whose per-sheet
 * copyDisable values then replace the ones read from DEF_SHEET.
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Properties;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using System.Xml.Linq;
using System.Xml.XPath;
namespace ConMasManager.Models
{
    public partial class DefReportRepository 
    {
        /// <summary>
        /// レポート有効化日の変更チェック
        /// </summary>
        /// <param name="defTopId">レポートID</param>
        /// <param name="value">申請を行う有効化日</param>
        /// <returns>true:変更有り false;変更無し</returns>

        public bool ChangeUseStartDate(int defTopId, DateTime? value)
        {
            // Stays false when no DEF_TOP row matches defTopId, so an unknown report reads as
            // unchanged.
            bool isChanged = false;
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.Parameters.Clear();
                command.CommandText = "SELECT use_start_date FROM def_top WHERE def_top_id = :def_top_id";
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                using (DataTable dtData = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (dtData.Rows.Count > 0)
                    {
                        DateTime? beforeValue = null;
                        // A NULL column leaves beforeValue null, so "no stored date" and "no
                        // requested date" compare as equal below.
                        if (dtData.Rows[0][0] != DBNull.Value)
                            beforeValue = (DateTime)dtData.Rows[0][0];

                        //日付の有無が変更された or 値が変更された時
                        if ( ((value.HasValue && beforeValue.HasValue == false) || (value.HasValue == false && beforeValue.HasValue)) ||
                                value.Equals(beforeValue) == false)
                        {
                            // Nullable Equals treats two nulls as equal and a null against a date
                            // as different, and it compares full DateTime values, so a time-of-day
                            // difference also counts as a change. For example, a requested date
                            // against a stored NULL gives true, and two nulls give false.
                            isChanged = true;
                        }
                    }
                }
            }
            return isChanged;
        }


        /// <summary>
        /// レポートラベル先の取得（検索文字付き）
        /// </summary>
        /// <returns>ラベルサイバーリスト</returns>
        public List<Label> GetLabelLevel(string searchString)
        {
            try
            {
                // The labels come from LabelList in Hierarchy mode, filtered by searchString; any
                // exception is thrown again to the caller.
                LabelList lbl = new LabelList(cm);

                // レポートラベル情報
                List<Label> lstLabel = lbl.GetLabelDefList(LabelList.LabelMode.Hierarchy, "", searchString);

                return lstLabel;
            }

            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 定義側のレポートラベル先の取得（検索文字付き）
        /// </summary>
        /// <returns>ラベルサイバーリスト</returns>
        public List<Label> GetLabelDefLevel(string searchString,string publicStatus = "")
        {
            LabelList lbl = new LabelList(cm);

            // Only publicStatus "1" combined with definition approve mode sets
            // IsDefinisionApproveLabel. Any other value, including the default empty string,
            // leaves the flag as LabelList was constructed.
            if (publicStatus == "1")
            { // true = 公開状態
                if (ConMasUtility.IsDefinitionApproveMode(cm))
                    lbl.IsDefinisionApproveLabel = true;
            }

            // レポートラベル情報
            List<Label> lstLabel = lbl.GetLabelDefList(LabelList.LabelMode.Hierarchy, "", searchString);

            return lstLabel;
        }

        /// <summary>
        /// ナビゲーションラベルの取得（検索文字付き）
        /// </summary>
        /// <returns>ラベルサイバーリスト</returns>
        public List<Label> GetLabelNavi(string searchString)
        {
            try
            {
                // Same lookup as GetLabelLevel, but in Navigation mode.
                LabelList lbl = new LabelList(cm);

                // ナビゲーションラベル情報
                List<Label> lstLabel = lbl.GetLabelDefList(LabelList.LabelMode.Navigation, "", searchString);

                return lstLabel;
            }

            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// レポートにラベルを紐付ける
        /// </summary>
        public void LinkLabel(List<string> defTopIds, List<string> labels, string status, string userId)
        {
            // The transaction starts before the try, so the catch can always abort it. Every
            // insert and delete below runs inside it, so any failure rolls back the whole batch
            // before the exception is thrown again.
            TransactionManager ts = new TransactionManager();
            ts.BeginTransaction(cm);

            try
            {
                using (DbCommand command = DbFactory.CreateCommand())
                {
                command.Connection = cm.GetConnection();

                // 登録日時
                string sysDate = Common.GetNowSqlYYYYMMDDHHMISS(cm);
                // Only "add" and "delete" do work; any other status runs no statement but still
                // commits.
                if (status == "add")
                {//つける

                    // A per-pair existence check makes adding a label that a report already has a
                    // no-op instead of a second DEF_LABEL row.
                    string sql = @"SELECT 'X' FROM  DEF_LABEL WHERE DEF_TOP_ID   = :DefTopId  AND  MST_LABEL_ID = :LabelId";
                    // The registration and update columns get identical values: the machine name
                    // as terminal, userId as user and sysDate as time.
                    string sql2 = @" INSERT INTO DEF_LABEL(  DEF_TOP_ID "
                        + @" ,MST_LABEL_ID "
                        + @" ,SYS_REGIST_TERM "
                        + @" ,SYS_REGIST_USER "
                        + @" ,SYS_REGIST_TIME "
                        + @" ,SYS_UPDATE_TERM "
                        + @" ,SYS_UPDATE_USER "
                        + @" ,SYS_UPDATE_TIME) "
                        + @" VALUES ("
                        + @"  :DefTopId "
                        + @" ,:LabelId "
                        + @" ,'" + System.Environment.MachineName + "' "
                        + @" ,:user_id "
                        + @" , " + sysDate
                        + @" ,'" + System.Environment.MachineName + "' "
                        + @" ,:user_id "
                        + @" , " + sysDate + ")";

                    // Every report is paired with every label; for example, 2 reports and 3 labels
                    // give 6 checks and up to 6 inserts.
                    foreach (string defTopId in defTopIds)
                    {
                        foreach (string label in labels)
                        {
                            // The same command serves both the check and the insert, so its
                            // parameters and text are reset on every pass.
                            command.Parameters.Clear();
                            command.Parameters.Add(DbFactory.CreateParameter("DefTopId", defTopId));
                            command.Parameters.Add(DbFactory.CreateParameter("LabelId", label));
                            command.CommandText = sql;
                            using (DataTable dtView = CommandUtility.GetDataSet(command).Tables[0])
                            {
                                if (dtView.Rows.Count == 0)
                                { // 未登録時
                                    command.Parameters.Clear();
                                    command.Parameters.Add(DbFactory.CreateParameter("DefTopId", defTopId));
                                    command.Parameters.Add(DbFactory.CreateParameter("LabelId", label));
                                    command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                                    command.CommandText = sql2;
                                    command.ExecuteNonQuery();
                                }
                            }
                        }
                    }
                }
                else if (status == "delete")
                {//とる
           
                    // One statement serves every pair, so only the parameters change inside the
                    // loops. A pair that is not linked simply matches no rows.
                    string sql = @" DELETE FROM DEF_LABEL WHERE DEF_TOP_ID   = :DefTopId "
                        + @"  AND  MST_LABEL_ID = :LabelId";
                    command.CommandText = sql;
                    foreach (string defTopId in defTopIds)
                    {
                        foreach (string label in labels)
                        {
                            command.Parameters.Clear();
                            command.Parameters.Add(DbFactory.CreateParameter("DefTopId", defTopId));
                            command.Parameters.Add(DbFactory.CreateParameter("LabelId", label));
                            command.ExecuteNonQuery();
                        }
                    }
                }
                // The commit runs after whichever branch was taken, and still inside the using
                // block.
                ts.CommitTransaction(cm);
                }
            }
            catch (Exception ex)
            {
                ts.AbortTransaction(cm);
                throw ex;
            }
        }

        /// <summary>
        /// Returns the sheets of report def_top_id ordered by DEF_SHEET_NO. A def_sheet_id of -1
        /// means all sheets, and any other value narrows the result to that one sheet.
        /// </summary>
        public List<def_sheet> FindSheet(int def_top_id, string locale, int def_sheet_id = -1, bool isXmlColumn = false)
        {
            try
            {
                using (DbCommand command = DbFactory.CreateCommand())
                {
                    command.Connection = cm.GetConnection();

                    XElement xml = null;
                    // The top XML is fetched once per call, before the query, and only when
                    // isXmlColumn is true; each sheet row is later matched against it.
                    if (isXmlColumn)
                    {
                        ConMasUtility utility = new ConMasUtility(cm);
                        xml = utility.GetTopXml(def_top_id, "def");
                    }

                    // 情報取得SQL
                    command.Parameters.Clear();
                    string wheresql = string.Empty;

                    if (def_sheet_id != -1)
                    {
                        wheresql = " AND A.DEF_SHEET_ID = :DEF_SHEET_ID";
                        command.Parameters.Add(DbFactory.CreateParameter("DEF_SHEET_ID", def_sheet_id));
                    }

                    // ROW_NUMBER runs over the rows left after the WHERE filter, so ROWNUM is
                    // zero-based within the result. Sheets numbered 1, 2 and 5 get 0, 1 and 2, and
                    // a single-sheet query always gets 0. AUTO_SELECT_GEN_NAME comes from a CASE
                    // expression built from the AutoSelectGenOptions enum.
                    command.CommandText = " SELECT A.*, "
                                        + "        ROW_NUMBER() OVER(ORDER BY DEF_SHEET_NO) - 1 AS ROWNUM ,"
                                        + "        " + ConMasUtility.GenerateCaseClauseFromEnum(typeof(AutoSelectGenOptions), "A.AUTO_SELECT_GEN", false) + " AS AUTO_SELECT_GEN_NAME "
                                        + "   FROM  DEF_SHEET AS A "
                                        + "  WHERE A.DEF_TOP_ID = :DEF_TOP_ID" 
                                        + wheresql
                                        + "  ORDER BY A.DEF_SHEET_NO"; 

                    command.Parameters.Add(DbFactory.CreateParameter("DEF_TOP_ID", def_top_id));

                    List<def_sheet> lstSheet = new List<def_sheet>();

                    using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                    {
                        SelectListData sel = new SelectListData(this.cm);
                        foreach (DataRow dr in dt.Rows)
                        {
                            def_sheet sht = new def_sheet();

                            // int.Parse needs these columns to hold non-NULL numbers. Text columns
                            // read through ToString turn NULL into an empty string.
                            sht.rownum = int.Parse(dr["ROWNUM"].ToString());
                            sht.def_sheet_id = int.Parse(dr["DEF_SHEET_ID"].ToString());
                            sht.def_top_id = int.Parse(dr["DEF_TOP_ID"].ToString());
                            sht.def_sheet_no = int.Parse(dr["DEF_SHEET_NO"].ToString());
                            sht.def_sheet_name = dr["DEF_SHEET_NAME"].ToString();
                            sht.auto_select_gen = int.Parse(dr["AUTO_SELECT_GEN"].ToString());
                            sht.auto_select_gen_name = dr["AUTO_SELECT_GEN_NAME"].ToString();
                            // A NULL COPY_DISABLE counts as 0. Only 1 selects the NO label; any
                            // other value shows YES.
                            sht.copy_disable = dr["COPY_DISABLE"] == DBNull.Value ? 0 : int.Parse(dr["COPY_DISABLE"].ToString());
                            sht.copy_disable_name = IRResources.IRResource.SELECTED_AVAILABLE_YES;
                            if (sht.copy_disable == 1)
                                sht.copy_disable_name = IRResources.IRResource.SELECTED_AVAILABLE_NO;

                            sht.background_image = dr["BACKGROUND_IMAGE"].ToString();
                            // Image bytes stay null for a NULL column rather than becoming an
                            // empty array.
                            sht.background_image_file = dr["BACKGROUND_IMAGE_FILE"] == DBNull.Value ? null : (byte[])dr["BACKGROUND_IMAGE_FILE"];
                            sht.thumbnail = dr["THUMBNAIL"].ToString();
                            sht.xml_data = dr["XML_DATA"].ToString();
                            sht.sheet_remarks_name1 = dr["SHEET_REMARKS_NAME1"].ToString();
                            sht.sheet_remarks_name2 = dr["SHEET_REMARKS_NAME2"].ToString();
                            sht.sheet_remarks_name3 = dr["SHEET_REMARKS_NAME3"].ToString();
                            sht.sheet_remarks_name4 = dr["SHEET_REMARKS_NAME4"].ToString();
                            sht.sheet_remarks_name5 = dr["SHEET_REMARKS_NAME5"].ToString();
                            sht.sheet_remarks_name6 = dr["SHEET_REMARKS_NAME6"].ToString();
                            sht.sheet_remarks_name7 = dr["SHEET_REMARKS_NAME7"].ToString();
                            sht.sheet_remarks_name8 = dr["SHEET_REMARKS_NAME8"].ToString();
                            sht.sheet_remarks_name9 = dr["SHEET_REMARKS_NAME9"].ToString();
                            sht.sheet_remarks_name10 = dr["SHEET_REMARKS_NAME10"].ToString();
                            sht.sheet_remarks1 = dr["SHEET_REMARKS1"].ToString();
                            sht.sheet_remarks2 = dr["SHEET_REMARKS2"].ToString();
                            sht.sheet_remarks3 = dr["SHEET_REMARKS3"].ToString();
                            sht.sheet_remarks4 = dr["SHEET_REMARKS4"].ToString();
                            sht.sheet_remarks5 = dr["SHEET_REMARKS5"].ToString();
                            sht.sheet_remarks7 = dr["SHEET_REMARKS7"].ToString();
                            sht.sheet_remarks6 = dr["SHEET_REMARKS6"].ToString();
                            sht.sheet_remarks8 = dr["SHEET_REMARKS8"].ToString();
                            sht.sheet_remarks9 = dr["SHEET_REMARKS9"].ToString();
                            sht.sheet_remarks10 = dr["SHEET_REMARKS10"].ToString();
                            sht.sys_regist_term = dr["SYS_REGIST_TERM"].ToString();
                            sht.sys_regist_user = dr["SYS_REGIST_USER"].ToString();
                            // Both audit times are parsed from the column text, so these columns
                            // must hold values DateTime.Parse accepts.
                            sht.sys_regist_time = DateTime.Parse(dr["SYS_REGIST_TIME"].ToString());
                            sht.sys_update_term = dr["SYS_UPDATE_TERM"].ToString();
                            sht.sys_update_user = dr["SYS_UPDATE_USER"].ToString();
                            sht.sys_update_time = DateTime.Parse(dr["SYS_UPDATE_TIME"].ToString());

                            if (xml != null)  //XMLから情報取得
                            {
                                // Matches a sheet element when its sheetNo text equals
                                // def_sheet_no as a string, e.g. "3" for sheet 3. Sheets without a
                                // matching element keep the values read from the database.
                                int cnt = xml.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == sht.def_sheet_no.ToString()).Count();
                                if (cnt > 0)
                                {
                                    XElement sheetXml = xml.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == sht.def_sheet_no.ToString()).First();

                                    // The XML value overrides the database copy_disable. A missing
                                    // or empty copyDisable element gives 0, which shows the YES
                                    // label.
                                    sht.copy_disable = (sheetXml.Element("copyDisable") != null && !string.IsNullOrEmpty(sheetXml.Element("copyDisable").Value)) ? int.Parse(sheetXml.Element("copyDisable").Value) : 0;
                                    sht.copy_disable_name = IRResources.IRResource.SELECTED_AVAILABLE_YES;
                                    if (sht.copy_disable == 1)
                                        sht.copy_disable_name = IRResources.IRResource.SELECTED_AVAILABLE_NO;
                                }
                            }

                            lstSheet.Add(sht);
                        }
                    }
                    return lstSheet;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
