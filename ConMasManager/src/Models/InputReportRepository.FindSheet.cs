/*
 * Loads a report's sheets and maps each row of a REP_SHEET/REP_TOP join into a rep_sheet.
 * FindSheet can also overlay copy-disable settings from the report's top XML, attach image-draw
 * layer rows and layer input values, and reorder the result by the report's display_sheet_number
 * sequence. FindSheetMini runs a lighter query for one sheet id and fills only names, numbers,
 * flags and remarks. GetApproveList returns fixed status choices for a named list type.
 * GetSheetClusterQuery builds the SQL text for a sheet's clusters, with per-user role and refer
 * flags. Every query takes its connection from the shared cm field, and ids are concatenated into
 * the SQL text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Data;
using System.Data.Common;
using System.Web;
using System.IO;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using log4net;
using System.Text;
using System.Data.SqlClient;
using System.ComponentModel.DataAnnotations;
using System.Web.Security;

namespace ConMasManager.Models
{
    public partial class InputReportRepository
    {
        /// <summary>
        /// 単票情報を取得
        /// </summary>
        /// <param name="rep_top_id">帳票ID</param>
        /// <param name="rep_sheet_id">単票ID</param>
        /// <param name="isLayer">レイヤー情報の取得フラグ</param>
        /// <returns>単票情報</returns>
        public List<rep_sheet> FindSheet(int rep_top_id
                                , int rep_sheet_id = -1
                                , bool isLayer = false
                                , bool isXmlColumn = false)
        {
            // Any exception from building the XML, querying or parsing rows is rethrown to the
            // caller, so a single bad row aborts the whole load and no partial list is returned.
            try
            {
                // The command is created from DbFactory and bound to the connection supplied by
                // the shared cm field; the same command object is reused when the SQL text is set
                // below.
                DbCommand command = DbFactory.CreateCommand();
                command.Connection = cm.GetConnection();

                XElement top = null;
                // The top XML is read only once, before the loop, and only when isXmlColumn is
                // true; a null top skips the copy-disable override for every row.
                if (isXmlColumn)
                {
                    ConMasUtility cmu = new ConMasUtility(cm);
                    top = cmu.GetTopXml(rep_top_id, "rep");
                }

                string whereWord = string.Empty;
                // -1 is the default and means every sheet of the report. Any other value narrows
                // the join to that sheet, e.g. rep_sheet_id 12 gives the suffix " AND
                // SH.rep_sheet_id = 12".
                if (rep_sheet_id != -1)
                {
                    whereWord = " AND SH.rep_sheet_id = " + rep_sheet_id;
                }

                DataTable draw = null;
                // The "layer" draw rows are fetched once with the same rep_sheet_id, which may be
                // -1, and are filtered per sheet inside the loop, so the database is not queried
                // again for each row.
                if(isLayer)draw = GetDrawList("layer", rep_sheet_id);

                // DEF_TOP_ID and DEF_SHEET_ID fall back to -1 when null. ROWNUM is zero-based in
                // REP_SHEET_NO order: sheet numbers 3, 5 and 9 give ROWNUM 0, 1 and 2.
                // display_sheet_number comes from REP_TOP, so every row carries the same value.
                command.CommandText = "SELECT        SH.REP_SHEET_ID      ,SH.REP_TOP_ID      ,COALESCE(TOP.DEF_TOP_ID, -1) AS DEF_TOP_ID      ,COALESCE(SH.DEF_SHEET_ID, -1) AS DEF_SHEET_ID      ,SH.REP_SHEET_NAME      ,SH.REP_SHEET_NO      ,SH.AUTO_SELECT_GEN      ,SH.COPY_DISABLE      ,SH.BACKGROUND_IMAGE_FILE      ,SH.INPUT_IMAGE_FILE      ,SH.THUMBNAIL_FILE      ,SH.XML_DATA      ,SH.SHEET_REMARKS_NAME1      ,SH.SHEET_REMARKS_NAME2      ,SH.SHEET_REMARKS_NAME3      ,SH.SHEET_REMARKS_NAME4      ,SH.SHEET_REMARKS_NAME5      ,SH.SHEET_REMARKS_NAME6      ,SH.SHEET_REMARKS_NAME7      ,SH.SHEET_REMARKS_NAME8      ,SH.SHEET_REMARKS_NAME9      ,SH.SHEET_REMARKS_NAME10      ,SH.SHEET_REMARKS1      ,SH.SHEET_REMARKS2      ,SH.SHEET_REMARKS3      ,SH.SHEET_REMARKS4      ,SH.SHEET_REMARKS5      ,SH.SHEET_REMARKS7      ,SH.SHEET_REMARKS6      ,SH.SHEET_REMARKS8      ,SH.SHEET_REMARKS9      ,SH.SHEET_REMARKS10      ,SH.SYS_REGIST_TERM      ,SH.SYS_REGIST_USER      ,SH.SYS_REGIST_TIME      ,SH.SYS_UPDATE_TERM      ,SH.SYS_UPDATE_USER      ,SH.SYS_UPDATE_TIME      ,ROW_NUMBER() OVER(ORDER BY SH.REP_SHEET_NO) - 1 AS ROWNUM      ,TOP.display_sheet_number FROM  REP_SHEET SH INNER JOIN REP_TOP TOP ON SH.rep_top_id = TOP.rep_top_id WHERE SH.REP_TOP_ID = " + rep_top_id + whereWord + " ORDER BY SH.REP_SHEET_NO";
                
                List<rep_sheet> rep_sheet_list = new List<rep_sheet>();

                // The result is taken from the first table of the data set, and the table is
                // disposed when the loop ends.
                using (DataTable dt1 = CommandUtility.GetDataSet(command).Tables[0])
                {
                    foreach (DataRow r in dt1.Rows)
                    {
                        rep_sheet rep_sheet = new rep_sheet();

                        // rownum starts as the SQL position and may be overwritten by the
                        // display-order pass after the loop.
                        rep_sheet.rownum = int.Parse(r["ROWNUM"].ToString());
                        rep_sheet.rep_sheet_id = int.Parse(r["REP_SHEET_ID"].ToString());
                        rep_sheet.rep_top_id = int.Parse(r["REP_TOP_ID"].ToString());
                        // The value is -1 when the sheet or report has no definition link, because
                        // the query replaces null with -1.
                        rep_sheet.def_top_id = int.Parse(r["DEF_TOP_ID"].ToString());
                        rep_sheet.def_sheet_id = int.Parse(r["DEF_SHEET_ID"].ToString());
                        rep_sheet.rep_sheet_name = r["REP_SHEET_NAME"].ToString();
                        rep_sheet.rep_sheet_no = int.Parse(r["REP_SHEET_NO"].ToString());
                        rep_sheet.auto_select_gen = int.Parse(r["AUTO_SELECT_GEN"].ToString());
                        // A null COPY_DISABLE reads as 0. When a matching sheet is found in the
                        // top XML, this value is replaced below.
                        rep_sheet.copy_disable = r["COPY_DISABLE"] == DBNull.Value ? 0 : int.Parse(r["COPY_DISABLE"].ToString());
                        rep_sheet.xml_data = r["XML_DATA"].ToString();
                        rep_sheet.sheet_remarks_name1 = r["SHEET_REMARKS_NAME1"].ToString();
                        rep_sheet.sheet_remarks_name2 = r["SHEET_REMARKS_NAME2"].ToString();
                        rep_sheet.sheet_remarks_name3 = r["SHEET_REMARKS_NAME3"].ToString();
                        rep_sheet.sheet_remarks_name4 = r["SHEET_REMARKS_NAME4"].ToString();
                        rep_sheet.sheet_remarks_name5 = r["SHEET_REMARKS_NAME5"].ToString();
                        rep_sheet.sheet_remarks_name6 = r["SHEET_REMARKS_NAME6"].ToString();
                        rep_sheet.sheet_remarks_name7 = r["SHEET_REMARKS_NAME7"].ToString();
                        rep_sheet.sheet_remarks_name8 = r["SHEET_REMARKS_NAME8"].ToString();
                        rep_sheet.sheet_remarks_name9 = r["SHEET_REMARKS_NAME9"].ToString();
                        rep_sheet.sheet_remarks_name10 = r["SHEET_REMARKS_NAME10"].ToString();
                        rep_sheet.sheet_remarks1 = r["SHEET_REMARKS1"].ToString();
                        rep_sheet.sheet_remarks2 = r["SHEET_REMARKS2"].ToString();
                        rep_sheet.sheet_remarks3 = r["SHEET_REMARKS3"].ToString();
                        rep_sheet.sheet_remarks4 = r["SHEET_REMARKS4"].ToString();
                        rep_sheet.sheet_remarks5 = r["SHEET_REMARKS5"].ToString();
                        rep_sheet.sheet_remarks7 = r["SHEET_REMARKS7"].ToString();
                        rep_sheet.sheet_remarks6 = r["SHEET_REMARKS6"].ToString();
                        rep_sheet.sheet_remarks8 = r["SHEET_REMARKS8"].ToString();
                        rep_sheet.sheet_remarks9 = r["SHEET_REMARKS9"].ToString();
                        rep_sheet.sheet_remarks10 = r["SHEET_REMARKS10"].ToString();
                        rep_sheet.sys_regist_term = r["SYS_REGIST_TERM"].ToString();
                        rep_sheet.sys_regist_user = r["SYS_REGIST_USER"].ToString();
                        // The timestamp is parsed from its string form under the current culture.
                        // A null value would give an empty string, which DateTime.Parse rejects
                        // with an exception.
                        rep_sheet.sys_regist_time = DateTime.Parse(r["SYS_REGIST_TIME"].ToString());
                        rep_sheet.sys_update_term = r["SYS_UPDATE_TERM"].ToString();
                        rep_sheet.sys_update_user = r["SYS_UPDATE_USER"].ToString();
                        rep_sheet.sys_update_time = DateTime.Parse(r["SYS_UPDATE_TIME"].ToString());
                        // Binary columns are kept as raw byte arrays. Null in the database becomes
                        // a null reference, never an empty array.
                        rep_sheet.thumbnail_file = r["THUMBNAIL_FILE"] == DBNull.Value ? null : (byte[])r["THUMBNAIL_FILE"];
                        rep_sheet.background_image_file = r["BACKGROUND_IMAGE_FILE"] == DBNull.Value ? null : (byte[])r["BACKGROUND_IMAGE_FILE"];
                        rep_sheet.input_image_file = r["INPUT_IMAGE_FILE"] == DBNull.Value ? null : (byte[])r["INPUT_IMAGE_FILE"];
                        // This is identical for every row, and only the first list entry's copy is
                        // read when reordering.
                        rep_sheet.display_sheet_number = r["display_sheet_number"].ToString();

                        if (top != null)
                        {
                            // A sheet element matches when its sheetNo text equals the sheet
                            // number's decimal string, e.g. "5" for rep_sheet_no 5. The sequence
                            // is counted here and searched again on the next match.
                            int count = top.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == rep_sheet.rep_sheet_no.ToString()).Count();
                            if (count > 0)
                            {
                                // If several XML sheets share the same sheetNo, only the first one
                                // is used.
                                XElement sheet = top.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == rep_sheet.rep_sheet_no.ToString()).First();

                                // When a match is found, the XML value overrides the database
                                // COPY_DISABLE. A missing or empty copyDisable element gives 0, so
                                // the XML can clear a database value of 1.
                                rep_sheet.copy_disable = sheet.Element("copyDisable") != null && !string.IsNullOrEmpty(sheet.Element("copyDisable").Value) ? int.Parse(sheet.Element("copyDisable").Value) : 0;

                                // The display name is the "available" text unless copy_disable is
                                // exactly 1. It is set only when the XML matched, so without a
                                // match copy_disable_name keeps whatever rep_sheet starts with.
                                rep_sheet.copy_disable_name = Wellarix.BrilaTra.Properties.IRResources.IRResource.SELECTED_AVAILABLE_YES;
                                if (rep_sheet.copy_disable == 1)
                                    rep_sheet.copy_disable_name = Wellarix.BrilaTra.Properties.IRResources.IRResource.SELECTED_AVAILABLE_NO;
                            }
                        }
                        if (draw != null) {
                            // DataTable.Select picks this sheet's rows from the draw list fetched
                            // once before the loop. The rows are added in the order Select returns
                            // them.
                            foreach (DataRow d in draw.Select(" rep_sheet_id = " + rep_sheet.rep_sheet_id)) {
                                rep_image_draw r_dw = new rep_image_draw();
                                r_dw.rep_sheet_id = int.Parse(d["rep_sheet_id"].ToString());
                                // The draw row's key_id column is stored as the layer id.
                                r_dw.rep_layer_id = int.Parse(d["key_id"].ToString());
                                r_dw.image_no = int.Parse(d["image_no"].ToString());
                                rep_sheet.layerDrawList.Add(r_dw);
                            }
                        }

                        //ベースイメージIDを除いたレイヤー情報のみ取得
                        foreach (DataRow r2 in GetLayerInfo(rep_sheet.rep_sheet_id).Rows)
                        {
                            // GetLayerInfo runs once per sheet whatever isLayer is, so loading N
                            // sheets issues N extra queries. Each returned row becomes one
                            // rep_layer with its input value as a string.
                            rep_layer r_l = new rep_layer();
                            r_l.rep_sheet_id = int.Parse(r2["rep_sheet_id"].ToString());
                            r_l.rep_layer_id = int.Parse(r2["layer_id"].ToString());
                            r_l.input_value = r2["input_value"].ToString();

                            rep_sheet.Layers.Add(r_l);
                        }

                        // A sheet is added only after its XML override, draw rows and layers are
                        // attached, so the list stays in REP_SHEET_NO order at this point.
                        rep_sheet_list.Add(rep_sheet);

                    }
                }
                
                //リストの並びをdisplay_sheet_numberの値に従ってソートしなおす
                if (rep_sheet_list != null && rep_sheet_list.Count > 0 && !string.IsNullOrEmpty(rep_sheet_list[0].display_sheet_number))
                {
                    // The sequence is read from the first sheet and split on commas. Tokens that
                    // do not parse as integers, and numbers with no loaded sheet, are skipped.
                    // Example: with sheets 1, 2 and 3 and "3,1,2", the new order is 3, 1, 2 with
                    // rownum 0, 1, 2. The new list replaces the original only when the counts
                    // match, so a sequence that omits a sheet keeps the SQL order.
                    List<rep_sheet> temp_rep_sheet_list = new List<rep_sheet>();
                    int sheetNo = -1;
                    int rownum = 0;
                    string[] str_seq = rep_sheet_list[0].display_sheet_number.Split(',');
                    foreach (string str in str_seq)
                    {
                        if (int.TryParse(str, out sheetNo))
                        {
                            //ソート対象リストに存在している帳票単票が追加する対象
                            if (rep_sheet_list.Exists(child => child.rep_sheet_no == sheetNo))
                            {
                                // If two loaded sheets share a sheet number, the first in SQL
                                // order is always the one taken.
                                rep_sheet rsheet = rep_sheet_list.Where(child => child.rep_sheet_no == sheetNo).First();
                                // rownum is written on the same objects held by the original list,
                                // so these values stay changed even when the count check keeps the
                                // original list.
                                rsheet.rownum = rownum; //表示する順番
                                temp_rep_sheet_list.Add(rsheet);
                                rownum++;
                            }
                        }
                    }
                    //取得された件数とソートされた件数が同じ場合は入れ替え
                    if (rep_sheet_list.Count == temp_rep_sheet_list.Count) rep_sheet_list = temp_rep_sheet_list;
                }

                // An empty list is returned when the report has no sheets or the given sheet id
                // does not match.
                return rep_sheet_list;
            }
            catch (Exception ex)
            {
                // Exceptions are rethrown to the caller rather than handled here.
                throw ex;
            }
        }

        /// <summary>
        /// 単票情報を取得(ミニ)
        /// </summary>
        /// <param name="rep_top_id">帳票ID</param>
        /// <param name="rep_sheet_id">単票ID</param>
        /// <returns>単票情報</returns>
        public List<rep_sheet> FindSheetMini(int rep_top_id, int rep_sheet_id)
        {
            try
            {
                // The command takes its connection from the shared cm field, just as FindSheet's
                // does.
                DbCommand command = DbFactory.CreateCommand();
                command.Connection = cm.GetConnection();

                // Both the report id and the sheet id are required filters. No images, XML, audit
                // columns, ROWNUM or display order are selected, so those rep_sheet fields keep
                // their defaults.
                command.CommandText = "SELECT        SH.REP_SHEET_ID      ,SH.REP_TOP_ID      ,COALESCE(TOP.DEF_TOP_ID, -1) AS DEF_TOP_ID      ,COALESCE(SH.DEF_SHEET_ID, -1) AS DEF_SHEET_ID      ,SH.REP_SHEET_NAME      ,SH.REP_SHEET_NO      ,SH.AUTO_SELECT_GEN      ,SH.COPY_DISABLE      ,SH.SHEET_REMARKS_NAME1      ,SH.SHEET_REMARKS_NAME2      ,SH.SHEET_REMARKS_NAME3      ,SH.SHEET_REMARKS_NAME4      ,SH.SHEET_REMARKS_NAME5      ,SH.SHEET_REMARKS_NAME6      ,SH.SHEET_REMARKS_NAME7      ,SH.SHEET_REMARKS_NAME8      ,SH.SHEET_REMARKS_NAME9      ,SH.SHEET_REMARKS_NAME10      ,SH.SHEET_REMARKS1      ,SH.SHEET_REMARKS2      ,SH.SHEET_REMARKS3      ,SH.SHEET_REMARKS4      ,SH.SHEET_REMARKS5      ,SH.SHEET_REMARKS7      ,SH.SHEET_REMARKS6      ,SH.SHEET_REMARKS8      ,SH.SHEET_REMARKS9      ,SH.SHEET_REMARKS10 FROM  REP_SHEET SH INNER JOIN REP_TOP TOP ON SH.rep_top_id = TOP.rep_top_id WHERE SH.REP_TOP_ID = " + rep_top_id +
                "   AND SH.REP_SHEET_ID = " + rep_sheet_id + " ORDER BY SH.REP_SHEET_NO";

                List<rep_sheet> rep_sheet_list = new List<rep_sheet>();

                using (DataTable dt1 = CommandUtility.GetDataSet(command).Tables[0])
                {
                    foreach (DataRow r in dt1.Rows)
                    {
                        rep_sheet rep_sheet = new rep_sheet();

                        rep_sheet.rep_sheet_id = int.Parse(r["REP_SHEET_ID"].ToString());
                        rep_sheet.rep_top_id = int.Parse(r["REP_TOP_ID"].ToString());
                        rep_sheet.def_top_id = int.Parse(r["DEF_TOP_ID"].ToString());
                        rep_sheet.def_sheet_id = int.Parse(r["DEF_SHEET_ID"].ToString());
                        rep_sheet.rep_sheet_name = r["REP_SHEET_NAME"].ToString();
                        rep_sheet.rep_sheet_no = int.Parse(r["REP_SHEET_NO"].ToString());
                        rep_sheet.auto_select_gen = int.Parse(r["AUTO_SELECT_GEN"].ToString());
                        // A null COPY_DISABLE reads as 0. Unlike FindSheet, no top-XML override is
                        // applied and copy_disable_name is not set.
                        rep_sheet.copy_disable = r["COPY_DISABLE"] == DBNull.Value ? 0 : int.Parse(r["COPY_DISABLE"].ToString());
                        rep_sheet.sheet_remarks_name1 = r["SHEET_REMARKS_NAME1"].ToString();
                        rep_sheet.sheet_remarks_name2 = r["SHEET_REMARKS_NAME2"].ToString();
                        rep_sheet.sheet_remarks_name3 = r["SHEET_REMARKS_NAME3"].ToString();
                        rep_sheet.sheet_remarks_name4 = r["SHEET_REMARKS_NAME4"].ToString();
                        rep_sheet.sheet_remarks_name5 = r["SHEET_REMARKS_NAME5"].ToString();
                        rep_sheet.sheet_remarks_name6 = r["SHEET_REMARKS_NAME6"].ToString();
                        rep_sheet.sheet_remarks_name7 = r["SHEET_REMARKS_NAME7"].ToString();
                        rep_sheet.sheet_remarks_name8 = r["SHEET_REMARKS_NAME8"].ToString();
                        rep_sheet.sheet_remarks_name9 = r["SHEET_REMARKS_NAME9"].ToString();
                        rep_sheet.sheet_remarks_name10 = r["SHEET_REMARKS_NAME10"].ToString();
                        rep_sheet.sheet_remarks1 = r["SHEET_REMARKS1"].ToString();
                        rep_sheet.sheet_remarks2 = r["SHEET_REMARKS2"].ToString();
                        rep_sheet.sheet_remarks3 = r["SHEET_REMARKS3"].ToString();
                        rep_sheet.sheet_remarks4 = r["SHEET_REMARKS4"].ToString();
                        rep_sheet.sheet_remarks5 = r["SHEET_REMARKS5"].ToString();
                        rep_sheet.sheet_remarks7 = r["SHEET_REMARKS7"].ToString();
                        rep_sheet.sheet_remarks6 = r["SHEET_REMARKS6"].ToString();
                        rep_sheet.sheet_remarks8 = r["SHEET_REMARKS8"].ToString();
                        rep_sheet.sheet_remarks9 = r["SHEET_REMARKS9"].ToString();
                        rep_sheet.sheet_remarks10 = r["SHEET_REMARKS10"].ToString();
                                                
                        // No layers or draw rows are attached here, so the result is only the base
                        // sheet fields.
                        rep_sheet_list.Add(rep_sheet);
                    }
                }

                // The list is empty when no sheet matches both ids.
                return rep_sheet_list;
            }
            catch (Exception ex)
            {
                // Exceptions are rethrown unchanged to the caller.
                throw ex;
            }
        }

        /// <summary>
        /// 承認・作成検索ステータス用セレクトリストを取得
        /// </summary>
        /// <param name="listType">セレクトリスト固有値</param>
        /// <returns>承認、作成、点検セレクトリスト値</returns>
        public List<SelectListExItem> GetApproveList(string listType)
        {
            try
            {
                // The comparisons are exact and case-sensitive. Any other listType, including
                // null, returns an empty list. Every known list starts with a clear entry valued
                // "0".
                List<SelectListExItem> selectList = new List<SelectListExItem>();

                //承認
                if (listType == "Approve")
                {
                    // The approval list offers 0, 2, 3 and 4 and has no "1". Its clear entry uses
                    // the ClearApplicant text, while the other lists use Clear.
                    selectList.Add(new SelectListExItem { Text = Wellarix.BrilaTra.Properties.IRResources.IRResource.ClearApplicant, Value = "0" });

                    selectList.Add(new SelectListExItem { Text = Wellarix.BrilaTra.Properties.IRResources.IRResource.ApproveWait, Value = "2" });

                    selectList.Add(new SelectListExItem { Text = Wellarix.BrilaTra.Properties.IRResources.IRResource.ConMasResource_remand, Value = "3" });

                    selectList.Add(new SelectListExItem { Text = Wellarix.BrilaTra.Properties.IRResources.IRResource.ConMasResource_approve, Value = "4" });
                }
                //申請
                else if (listType == "Applicant")
                {
                    selectList.Add(new SelectListExItem { Text = Wellarix.BrilaTra.Properties.IRResources.IRResource.Clear, Value = "0" });

                    // The applicant list has only the clear entry and "1".
                    selectList.Add(new SelectListExItem { Text = Wellarix.BrilaTra.Properties.IRResources.IRResource.ConMasResource_applicant, Value = "1" });
                }
                //作成
                else if (listType == "Create")
                {
                    selectList.Add(new SelectListExItem { Text = Wellarix.BrilaTra.Properties.IRResources.IRResource.Clear, Value = "0" });

                    // The create list maps its status text to "4", the same value the approval
                    // list uses for approve.
                    selectList.Add(new SelectListExItem { Text = Wellarix.BrilaTra.Properties.IRResources.IRResource.Create, Value = "4" });
                }
                //点検
                else if (listType == "Inspect")
                {
                    selectList.Add(new SelectListExItem { Text = Wellarix.BrilaTra.Properties.IRResources.IRResource.Clear, Value = "0" });

                    // The inspect list also uses "4", so the create and inspect choices carry the
                    // same value and differ only in their text.
                    selectList.Add(new SelectListExItem { Text = Wellarix.BrilaTra.Properties.IRResources.IRResource.Inspect, Value = "4" });
                }
                return selectList;
            }
            catch (Exception ex)
            {
                // Exceptions are rethrown to the caller.
                throw ex;
            }
        }

        /// <summary>
        /// セルの内容を取得するSQLを作成
        /// </summary>
        /// <param name="rep_sheet_id">帳票IDID</param>
        /// <param name="userId">ユーザーID</param>
        /// <param name="sqlWhere">条件文</param>
        /// <returns></returns>
        private string GetSheetClusterQuery(int rep_sheet_id, string userId, string sqlWhere)
        {
            // A null userId becomes an empty string, and single quotes are doubled before the id
            // is placed inside quoted literals, e.g. O'Neil becomes O''Neil.
            StringBuilder sb = new StringBuilder();
            string escapedUserId = (userId ?? string.Empty).Replace("'", "''");

            sb.Clear();
            sb.Append(" SELECT");
            sb.Append("  t1.REP_SHEET_ID");
            sb.Append(" ,t1.CLUSTER_ID");
            sb.Append(" ,t1.CLUSTER_NAME");
            sb.Append(" ,t1.CLUSTER_TYPE");
            sb.Append(" ,t1.INPUT_PARAMETER");
            sb.Append(" ,t1.LEFT_POSITION");
            sb.Append(" ,t1.RIGHT_POSITION");
            sb.Append(" ,t1.TOP_POSITION");
            sb.Append(" ,t1.BOTTOM_POSITION");
            // For Image, DrawingImage, FreeText, FixedText and FreeDraw clusters, INPUT_VALUE is a
            // '0'/'1' flag for whether image_file is empty or present. AudioRecording does the
            // same with recording_file. Every other type returns its stored input value.
            sb.Append(" ,CASE WHEN t1.CLUSTER_TYPE = 'Image' OR t1.CLUSTER_TYPE = 'DrawingImage' OR t1.CLUSTER_TYPE = 'FreeText' OR t1.CLUSTER_TYPE = 'FixedText' OR t1.cluster_type = 'FreeDraw' THEN");
            sb.Append("      CASE WHEN t1.image_file is null OR t1.image_file = '' THEN");
            sb.Append("       '0'");
            sb.Append("      ELSE");
            sb.Append("       '1'");
            sb.Append("      END");
            sb.Append("  WHEN t1.CLUSTER_TYPE = 'AudioRecording' THEN");
            sb.Append("      CASE WHEN t1.recording_file is null OR t1.recording_file = '' THEN");
            sb.Append("       '0'");
            sb.Append("      ELSE");
            sb.Append("       '1'");
            sb.Append("      END");
            sb.Append("  ELSE");
            sb.Append("      t1.INPUT_VALUE");
            sb.Append("  END AS INPUT_VALUE");
            // A FreeDraw cluster shows its raw input value as its display value. Every other type
            // uses DISPLAY_VALUE.
            sb.Append(" ,CASE WHEN t1.CLUSTER_TYPE = 'FreeDraw' THEN t1.input_value ELSE t1.DISPLAY_VALUE END AS DISPLAY_VALUE");
            sb.Append(" ,t1.APPLICANT");
            sb.Append(" ,t1.APPLICANT_NAME");
            sb.Append(" ,t1.APPLICANT_COMMENT");
            sb.Append(" ,t1.APPLICANT_DATE");
            sb.Append(" ,t1.APPROVER");
            sb.Append(" ,t1.APPROVER_NAME");
            sb.Append(" ,t1.APPROVER_COMMENT");
            sb.Append(" ,t1.APPROVER_DATE");
            sb.Append(" ,t1.APPROVAL_SIGN");
            sb.Append(" ,t1.SYS_REGIST_TERM");
            sb.Append(" ,t1.SYS_REGIST_USER");
            sb.Append(" ,t1.SYS_REGIST_TIME");
            sb.Append(" ,t1.SYS_UPDATE_TERM");
            sb.Append(" ,t1.SYS_UPDATE_USER");
            sb.Append(" ,t1.SYS_UPDATE_TIME");
            // t2 lists clusters that have role rows but none in any group of this user.
            // CLUSTER_ROLE is '0' only for those. It is '1' when the cluster has no role rows or
            // the user belongs to one of its role groups.
            sb.Append(" ,CASE WHEN t2.rep_sheet_id IS NULL THEN '1' ELSE '0' END  as CLUSTER_ROLE");
            // REFER_ROLE follows the same rule against rep_cluster_refer: it is '0' when refer
            // rows exist and none match any of the user's groups.
            sb.Append(" ,CASE WHEN t3.rep_sheet_id IS NULL THEN '1' ELSE '0' END  as REFER_ROLE");
            // t4 is every cluster with at least one role row, so NONE_ROLE is '1' only when the
            // cluster has no role rows at all.
            sb.Append(" ,CASE WHEN t4.rep_sheet_id IS NULL THEN '1' ELSE '0' END  as NONE_ROLE");
            sb.Append(" ,t1.apply_mail");
            sb.Append(" ,t1.approve_mail");
            sb.Append(" ,t1.remand_mail");
            sb.Append(" ,t1.change_mail");
            sb.Append(" ,t1.edit_user");
            sb.Append(" ,t1.edit_user_name");
            // edit_time is returned as formatted text rather than a timestamp; a null edit_time
            // stays null.
            sb.Append(" ,TO_CHAR(t1.edit_time, 'yyyy/MM/DD HH24:MI:SS') AS edit_time");
            sb.Append(" ,t1.gps_lat");
            sb.Append(" ,t1.gps_lon");
            sb.Append(" ,t1.gps_alt");
            // Null comment values, user names and terminal types are turned into empty strings, so
            // readers get '' instead of null for these three columns.
            sb.Append(" ,coalesce(t1.comment_value, '') AS comment_value");
            sb.Append(" ,COALESCE(mst_user.user_name, '') AS sys_update_user_name");
            sb.Append(" ,COALESCE(term.term_type, '') AS sys_update_term_type");
            sb.Append(" ,t1.verified");
            sb.Append(" ,t1.change_reason");
            sb.Append(" ,t1.pin_value");
            sb.Append(" ,t1.recording_file_extension");
            sb.Append(" FROM  REP_CLUSTER t1");
            sb.Append("       LEFT JOIN (");
            sb.Append("          SELECT");
            sb.Append("            rep_cluster.rep_sheet_id");
            sb.Append("          , rep_cluster.cluster_id");
            sb.Append("          FROM rep_cluster ");
            // Each subquery is limited to the same sheet id as the outer WHERE, so the left joins
            // only ever match clusters of this sheet.
            sb.Append("          WHERE rep_cluster.rep_sheet_id = " + rep_sheet_id);
            sb.Append("            AND EXISTS");
            sb.Append("             (SELECT rep_sheet_id, cluster_id FROM rep_cluster_role");
            sb.Append("               WHERE rep_cluster.rep_sheet_id = rep_cluster_role.rep_sheet_id");
            sb.Append("               AND rep_cluster.cluster_id   = rep_cluster_role.cluster_id)");
            sb.Append("            AND NOT EXISTS");
            sb.Append("             (SELECT rep_sheet_id, cluster_id, group_id FROM rep_cluster_role");
            sb.Append("               WHERE rep_cluster.rep_sheet_id = rep_cluster_role.rep_sheet_id");
            sb.Append("                 AND rep_cluster.cluster_id   = rep_cluster_role.cluster_id");
            // The escaped user id is compared as a string literal. Group membership comes from
            // mst_group_affiation, and an empty id matches only rows whose user_id is empty.
            sb.Append("                 AND group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = '" + escapedUserId + "'))");
            sb.Append("       ) t2 ON t1.rep_sheet_id = t2.rep_sheet_id AND t1.CLUSTER_ID = t2.CLUSTER_ID");
            sb.Append("       LEFT JOIN (");
            sb.Append("          SELECT");
            sb.Append("            rep_cluster.rep_sheet_id");
            sb.Append("          , rep_cluster.cluster_id");
            sb.Append("          FROM rep_cluster ");
            sb.Append("          WHERE rep_cluster.rep_sheet_id = " + rep_sheet_id);
            sb.Append("            AND EXISTS");
            sb.Append("             (SELECT rep_sheet_id, cluster_id FROM rep_cluster_refer");
            sb.Append("               WHERE rep_cluster.rep_sheet_id = rep_cluster_refer.rep_sheet_id");
            sb.Append("               AND rep_cluster.cluster_id   = rep_cluster_refer.cluster_id)");
            sb.Append("            AND NOT EXISTS");
            sb.Append("             (SELECT rep_sheet_id, cluster_id, group_id FROM rep_cluster_refer");
            sb.Append("               WHERE rep_cluster.rep_sheet_id = rep_cluster_refer.rep_sheet_id");
            sb.Append("                 AND rep_cluster.cluster_id   = rep_cluster_refer.cluster_id");
            sb.Append("                 AND group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = '" + escapedUserId + "'))");
            sb.Append("       ) t3 ON t1.rep_sheet_id = t3.rep_sheet_id AND t1.CLUSTER_ID = t3.CLUSTER_ID");
            sb.Append("       LEFT JOIN (");
            sb.Append("          SELECT");
            sb.Append("            rep_cluster.rep_sheet_id");
            sb.Append("          , rep_cluster.cluster_id");
            sb.Append("          FROM rep_cluster ");
            sb.Append("          WHERE rep_cluster.rep_sheet_id = " + rep_sheet_id);
            sb.Append("            AND EXISTS");
            sb.Append("             (SELECT rep_sheet_id, cluster_id FROM rep_cluster_role");
            sb.Append("               WHERE rep_cluster.rep_sheet_id = rep_cluster_role.rep_sheet_id");
            sb.Append("               AND rep_cluster.cluster_id   = rep_cluster_role.cluster_id)");
            sb.Append("       ) t4 ON t1.rep_sheet_id = t4.rep_sheet_id AND t1.CLUSTER_ID = t4.CLUSTER_ID");
            // Only terminals of type 'iPad' join, so sys_update_term_type is 'iPad' or ''. term_id
            // is converted to text to compare with sys_update_term.
            sb.Append("       LEFT JOIN mst_terminal term ON t1.sys_update_term = TEXT(term.term_id) AND term.term_type = 'iPad'");
            // The user join supplies sys_update_user_name. A missing user gives '' through the
            // COALESCE above.
            sb.Append("       LEFT JOIN mst_user ON t1.sys_update_user = mst_user.user_id");
            sb.Append(" WHERE t1.REP_SHEET_ID = " + rep_sheet_id);
            // sqlWhere is appended verbatim after the sheet filter. It must start with a space and
            // a connective such as " AND ...", and an empty string adds no condition.
            sb.Append(sqlWhere);
            // Clusters are returned in CLUSTER_ID order.
            sb.Append(" ORDER BY t1.CLUSTER_ID");

            return sb.ToString();
        }

    }
}
