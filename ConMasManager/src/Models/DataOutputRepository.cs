/*
 * Runs SQL against the template (def_*) and report (rep_*) tables for the data-output screens, and
 * converts output settings between form models and an XML tree whose root element is "conmas". The
 * list methods put their filters on one DbCommand, run a COUNT over a base query and then a paged
 * data query on that same command, so the parameters the filter builders add serve both queries.
 * Output layouts go from a DataOutputItemSelect to XML through FromLayoutItem and back through
 * FromLayoutXml, and DataOutputLayoutManager stores them per template org. The cooperation-view
 * methods list database views named view_report_<org> and keep each view's filters, fields and
 * mbcloud settings in one XML document per org. They also check those settings and send a snapshot
 * definition through ConMasMbCloudApiManager. Every query takes its connection from the
 * ConnectionManager given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Web;

using Ionic.Zip;

using Wellarix.Standard;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.Properties;
using Wellarix.BrilaTra.Properties.IRResources;

using Wellarix.BrilaTra.Common.Linkage;
using Wellarix.BrilaTra.Common.Linkage.MbCloud;

namespace ConMasManager.Models
{
    /// <summary>
    /// データ出力リポジトリクラス
    /// </summary>
    [Serializable()]
    public class DataOutputRepository
    {
        /// <summary>
        /// コネクションマネージャ
        /// </summary>
        protected ConnectionManager cm;

        /// <summary>
        /// Last fallback for the mbcloud date-time format. It is used only when the view's layout
        /// has no stored dateTimeFormat element and DATETIME_FORMAT under MB_SETTING in the common
        /// master is empty. SetSavedCooperationViewItems and GetDateTimeFormatFromMbCloudSettings
        /// apply that same order.
        /// </summary>
        private const string DEFAULT_MOTIONBOARD_DATETIME_FORMAT = "yyyy/MM/dd HH:mm:ss";

        /// <summary>
        /// Physical column name that every cooperation view must output for the mbcloud linkage,
        /// and that becomes an update key of the snapshot. GetSelectRepList and GetProductDesign
        /// also read report ids from result rows by this name, so the base queries must return a
        /// column called rep_top_id.
        /// </summary>
        private const string REQUIRED_FIELD_REP_TOP_ID = "rep_top_id";
        /// <summary>
        /// Second required column. It is checked, and used as an update key, only for views whose
        /// physical name does not split into exactly three underscore-separated parts.
        /// IsValidMbCloudLinkageSettings and CreateOrReplaceMbCloudSnapshot both treat such views
        /// as table views.
        /// </summary>
        private const string REQUIRED_FIELD_REP_ROW_NO = "rep_row_no";

        #region "初期化"
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="cm">コネクションマネージャ</param>
        public DataOutputRepository(ConnectionManager cm)
            : base()
        {
            // Stored once and shared by every method. Each query calls cm.GetConnection() for its
            // own command, and cm itself is handed on to DataOutputLayoutManager, LabelList,
            // ConMasUtility and the other repositories created here.
            this.cm = cm;
        }
        #endregion

        /// <summary>
        /// 並び順の列名を検証します。
        /// </summary>
        private static string SafeSortColumn(string column, string defaultColumn)
        {
            // Column names go straight into ORDER BY, so only letters, digits, underscores and
            // dots are allowed; anything else falls back to the default column.
            if (!string.IsNullOrEmpty(column) && Regex.IsMatch(column, @"^[A-Za-z0-9_.]+$")) return column;
            // Example: "SYS_UPDATE_TIME" and "A.REP_TOP_ORG" come back unchanged. "REV_NO DESC"
            // contains a space, so it fails the pattern and defaultColumn is returned. A null or
            // empty column also gives the default.
            return defaultColumn;
        }

        /// <summary>
        /// 並び順の方向を検証します。
        /// </summary>
        private static string SafeSortDirection(string direction)
        {
            // Anything other than a case-insensitive "DESC" becomes ASC, so no free text reaches
            // the SQL.
            return string.Equals(direction, "DESC", StringComparison.OrdinalIgnoreCase) ? "DESC" : "ASC";
        }

        #region "定義書"
        /// <summary>
        /// 定義書一覧を取得します。
        /// </summary>
        /// <param name="model">検索条件</param>
        /// <param name="userId">ユーザID</param>
        /// <returns>定義書一覧</returns>
        public PaginatedList<DefTopSelect> GetDefIndexList(DataOutputDefIndexModel model, string userId, string locale, List<int> tops = null)
        {
            try
            {
                // One command carries the whole request. The label and search filters add their
                // parameters to it, and the count and page queries run with those parameters. Its
                // parameters are then cleared, and it is reused for one label lookup per template
                // on the page. It is disposed when the using block ends.
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    cmd.Connection = cm.GetConnection();
                    // Starts from an empty parameter list, so only the parameters added below are
                    // bound to the count and page queries.
                    cmd.Parameters.Clear();

                    // Every fragment added to whereStr begins with " AND ". The string is
                    // therefore passed on as the continuation of a WHERE clause, not as a complete
                    // one.
                    string whereStr = string.Empty;

                    //出力タイプ
                    DefReportRepository defRepRepo = new DefReportRepository(cm);
                    // The label filter may add parameters to cmd, so the same command must be used
                    // for both the count and the data query.
                    whereStr += defRepRepo.GetLabelWhere(cmd, model.LabelID, userId, model.IsAllRevision, model.IsLabelUnderSearch);

                    //公開状態
                    if (!string.IsNullOrEmpty(model.PublicStatus) && model.PublicStatus != "-1")
                    {
                        // An empty PublicStatus or the value "-1" means no filter. Any other text
                        // is parsed with Int32.Parse, which throws FormatException for non-numeric
                        // input, and the result is bound as the PUBLIC_STATUS parameter rather
                        // than written into the SQL.
                        whereStr += " AND A.PUBLIC_STATUS = :PUBLIC_STATUS";
                        cmd.Parameters.Add(DbFactory.CreateParameter("PUBLIC_STATUS", Int32.Parse(model.PublicStatus)));
                    }

                    //帳票タイプ
                    if (model.ReportTypeSheet || model.ReportTypeSet || model.ReportTypeBook)
                    {
                        // The IN list is built only from the three fixed codes picked by the
                        // model's booleans, so no request text reaches it. Example: sheet and book
                        // ticked gives " AND A.REPORT_TYPE IN (1,3)".
                        List<int> types = new List<int>();
                        if (model.ReportTypeSheet) { types.Add(1); }
                        if (model.ReportTypeSet) { types.Add(2); }
                        if (model.ReportTypeBook) { types.Add(3); }
                        // Report type codes are fixed: 1 for sheet, 2 for set and 3 for book. With
                        // none ticked, the NOT IN clause returns only rows outside those types.
                        whereStr += " AND A.REPORT_TYPE IN (" + string.Join(",", types) + ")";
                    }
                    else
                    {
                        whereStr += " AND A.REPORT_TYPE NOT IN (1,2,3)";
                    }

                    //定義書を検索する項目
                    if (model.SearchInfo == null) model.SearchInfo = new Models.ReportSearch();
                    // The search object receives cmd too. Any values it filters on can therefore
                    // be bound as parameters on the same command before the count runs.
                    whereStr += model.SearchInfo.GetDefinisitonSearchWhere(cmd);

                    // 表示順番
                    // order by
                    string orderStr = "A." + SafeSortColumn(model.SortColumn, "DEF_TOP_ORG") + " " + SafeSortDirection(model.SortDirection);
                    // A tie-breaker on DEF_TOP_ORG keeps the order stable across pages when the
                    // chosen column has equal values.
                    orderStr += ", A.DEF_TOP_ORG DESC";
                    // Compares the raw model value, not the checked one. Only an exact,
                    // case-sensitive "DEF_TOP_ORG" adds the revision order. Within one template
                    // org, the highest REV_NO then comes first, and equal revisions list the
                    // latest update first.
                    if (model.SortColumn == "DEF_TOP_ORG")
                    {
                        orderStr += ",A.REV_NO DESC,A.SYS_UPDATE_TIME DESC";
                    }

                    // カウント用のベースクエリ作成
                    string queryBase = defRepRepo.GetListBaseQuery(whereStr, userId, locale);

                    // 件数取得
                    int count = 0;

                    // The count nests the base query as a derived table named t1. The closing
                    // parenthesis and the alias are appended only after the EXISTS text, so that
                    // text must be valid as part of the base query's own WHERE clause.
                    StringBuilder sbCount = new StringBuilder();
                    sbCount.Clear();
                    sbCount.Append(" SELECT COUNT(1) AS RECORD_COUNT FROM");
                    sbCount.Append(" (");
                    sbCount.Append(queryBase);

                    string existsQuery = string.Empty;
                    // "0" keeps only the checked tops, "1" only the unchecked ones; any other
                    // value shows all. The same EXISTS clause goes into both count and data query
                    // so the total matches the page.
                    if (model.CheckedStateValue == "0")
                    {
                        // The empty check matters here. CreateExistsQuery returns an empty string
                        // for a null or empty list, which would show every row. " AND 1 = 0" is
                        // used instead so that nothing is returned when no template is checked.
                        existsQuery = (tops == null || tops.Count == 0) ? " AND 1 = 0" : CreateExistsQuery(tops, "def", true);
                    }
                    else if (model.CheckedStateValue == "1")
                    {
                        // For "1" with a null or empty tops list, CreateExistsQuery returns an
                        // empty string. Nothing is excluded, and every matching row counts as
                        // unchecked.
                        existsQuery = CreateExistsQuery(tops, "def", false);
                    }
                    sbCount.Append(existsQuery);
                    sbCount.Append(" ) t1");

                    // The {0} slot in the base query takes extra select columns; the count passes
                    // none.
                    cmd.CommandText = string.Format(sbCount.ToString(), string.Empty);
                    // The count query returns one row with one column. Its text is parsed as the
                    // total that PaginatedList uses to work out FromIndex and ToIndex for the page
                    // query.
                    using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        count = Int32.Parse(dt.Rows[0][0].ToString());
                    }

                    // 検索結果格納
                    PaginatedList<DefTopSelect> result = new PaginatedList<DefTopSelect>(count, model.PageIndex, model.PageSize);

                    // データ取得
                    StringBuilder sbSql = new StringBuilder();
                    // Each column starts with a comma, so this text only works in the {0} slot,
                    // after at least one column the base query already selects. The row loop also
                    // reads DEF_TOP_ID, which this list does not add.
                    sbSql.Clear();
                    sbSql.Append("       ,COALESCE(A.DEF_TOP_NAME, '') AS DEF_TOP_NAME");
                    // COALESCE makes a template with no org its own org, so DEF_TOP_ORG always has
                    // an integer to parse. A NULL REV_NO likewise becomes 1 before Int32.Parse
                    // reads it.
                    sbSql.Append("       ,COALESCE(A.DEF_TOP_ORG, A.DEF_TOP_ID) AS DEF_TOP_ORG");
                    sbSql.Append("       ,COALESCE(A.REV_NO, 1) AS REV_NO");
                    sbSql.Append("       ,COALESCE(A.DEF_TOP_ORG, A.DEF_TOP_ID) AS DEF_TOP_ORG");
                    sbSql.Append("       ,COALESCE(A.REV_NO, 1) AS REV_NO");
                    sbSql.Append("       ,A.TOP_REMARKS1");
                    sbSql.Append("       ,A.AUTO_GEN");
                    // GenerateCaseClauseFromEnum turns the AutoGenOptions enum into a SQL
                    // expression over A.AUTO_GEN. The display name therefore comes back in the
                    // same row as AUTO_GEN_NAME, with no lookup in C#.
                    sbSql.Append("      ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(AutoGenOptions), "A.AUTO_GEN") + " AS AUTO_GEN_NAME");
                    sbSql.Append("       ,A.SYS_REGIST_TIME");
                    sbSql.Append("       ,A.SYS_REGIST_USER");
                    // The name stored on the record is read as the _ORG column. C.USER_NAME and
                    // D.USER_NAME give the user-master names through the C and D aliases of the
                    // base query. GetUserNameDisplay later picks between these for display.
                    sbSql.Append("       ,A.SYS_REGIST_USER_NAME AS SYS_REGIST_USER_NAME_ORG");
                    sbSql.Append("       ,C.USER_NAME AS SYS_REGIST_USER_NAME");
                    sbSql.Append("       ,A.SYS_UPDATE_TIME");
                    sbSql.Append("       ,A.SYS_UPDATE_USER");
                    sbSql.Append("       ,A.SYS_UPDATE_USER_NAME AS SYS_UPDATE_USER_NAME_ORG");
                    sbSql.Append("       ,D.USER_NAME AS SYS_UPDATE_USER_NAME");
                    // Both role flags come from the t3 alias and default to 0 when the user has no
                    // role row for the template. Such a template is still listed, with both flags
                    // at 0.
                    sbSql.Append("       ,COALESCE(t3.role_update, 0) as ROLE_UPDATE");
                    sbSql.Append("       ,COALESCE(t3.role_delete, 0) as ROLE_DELETE");
                    // LOCKED is '1' when the t4 alias yields a non-null user id, otherwise '0'.
                    // CURRENT_FLG follows the same pattern on the cur alias, so both come back as
                    // text that the loop copies without parsing.
                    sbSql.Append("       ,CASE COALESCE(t4.user_id, '0') WHEN '0' THEN '0' ELSE '1' END  as LOCKED");
                    sbSql.Append("       ,CASE COALESCE(cur.def_top_id, '0') WHEN '0' THEN '0' ELSE '1' END  as CURRENT_FLG");

                    // 定義書名検索結果取得
                    cmd.CommandText = string.Format(queryBase, sbSql.ToString()) + existsQuery + " ORDER BY " + orderStr
                        + " OFFSET " + result.FromIndex.ToString() + " limit " + result.ToIndex.ToString();
                    List<DefTopSelect> list = new List<DefTopSelect>();
                    // Rows arrive already sorted and cut to the page by OFFSET and limit. The list
                    // keeps that order, and SetDataSource later receives only this page's items.
                    using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            DefTopWithLabel data = new DefTopWithLabel();

                            // 定義書情報
                            data.def_top_id = Int32.Parse(row["DEF_TOP_ID"].ToString());
                            // A blank name is shown as "...".
                            data.def_top_name = string.IsNullOrEmpty(row["DEF_TOP_NAME"].ToString().Trim()) ? "..." : row["DEF_TOP_NAME"].ToString();
                            data.def_top_org = Int32.Parse(row["DEF_TOP_ORG"].ToString());
                            data.rev_no = Int32.Parse(row["REV_NO"].ToString());
                            data.top_remarks1 = row["TOP_REMARKS1"].ToString();
                            data.auto_gen = Int32.Parse(row["AUTO_GEN"].ToString());
                            data.auto_gen_name = row["AUTO_GEN_NAME"].ToString();
                            data.sys_regist_time = DateTime.Parse(row["SYS_REGIST_TIME"].ToString());
                            data.sys_regist_user = row["SYS_REGIST_USER"].ToString();
                            // GetUserNameDisplay receives three values in this order: the name
                            // stored on the record, the current name from the user master, and the
                            // user id. It returns the text shown for the registering user. The
                            // updating user below is handled the same way.
                            data.sys_regist_user_name = ConMasUtility.GetUserNameDisplay(row["SYS_REGIST_USER_NAME_ORG"].ToString(), row["SYS_REGIST_USER_NAME"].ToString(), data.sys_regist_user);
                            data.sys_update_time = DateTime.Parse(row["SYS_UPDATE_TIME"].ToString());
                            data.sys_update_user = row["SYS_UPDATE_USER"].ToString();
                            data.sys_update_user_name = ConMasUtility.GetUserNameDisplay(row["SYS_UPDATE_USER_NAME_ORG"].ToString(), row["SYS_UPDATE_USER_NAME"].ToString(), data.sys_update_user);
                            data.role_delete = row["ROLE_DELETE"].ToString();
                            data.role_update = row["ROLE_UPDATE"].ToString();
                            data.locked = row["LOCKED"].ToString();
                            data.CurrentFlg = row["CURRENT_FLG"].ToString();

                            // A row is marked selected when its def_top_id appears in tops. A null
                            // tops marks nothing, and repeated ids in tops make no difference
                            // because only the count of matches is tested.
                            if (tops != null && tops.Where(child => child.Equals(data.def_top_id)).Count() > 0)
                            {
                                list.Add(new Models.DefTopSelect(true, data));
                            }
                            else
                            {
                                list.Add(new Models.DefTopSelect(false, data));
                            }
                        }
                    }

                    // ラベル情報
                    cmd.CommandText = "SELECT B.* "
                        + "FROM  DEF_LABEL     AS A "
                            + ",MST_LABEL_DEF AS B "
                        + "WHERE A.MST_LABEL_ID = B.MST_LABEL_ID "
                        + " AND  A.DEF_TOP_ID   = :DEF_TOP_ID "
                        + "ORDER BY B.DIPLAY_NUMBER";

                    // This repeats the EXISTS filter in memory; with an empty tops list, "0"
                    // empties the page, since no row is selected.
                    if (model.CheckedStateValue == "0")
                    {
                        list = list.Where(child => child.SelectTop).ToList();
                    }
                    else if (model.CheckedStateValue == "1")
                    {
                        list = list.Where(child => !child.SelectTop).ToList();
                    }

                    // Runs one label query for each template left on the page, so a page of 20
                    // templates costs 20 more round trips. Clearing the parameters drops the
                    // filter parameters, which no later query needs, and leaves only DEF_TOP_ID
                    // bound.
                    foreach (DefTopSelect row in list)
                    {
                        DbParameter parameter = DbFactory.CreateParameter("DEF_TOP_ID", row.defTops.def_top_id);
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(parameter);
                        using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                        {
                            foreach (DataRow row2 in dt.Rows)
                            {
                                mst_label_def data = new mst_label_def();
                                data.mst_label_id = Int32.Parse(row2["MST_LABEL_ID"].ToString());
                                // A NULL UPPER_LABEL_ID marks a top-level label and becomes
                                // Common.PATH_ROOT. Any other value is parsed as the parent
                                // label's id.
                                data.upper_label_id = ((row2["UPPER_LABEL_ID"] == DBNull.Value) ? Common.PATH_ROOT : Int32.Parse(row2["UPPER_LABEL_ID"].ToString()));
                                data.label_name = row2["LABEL_NAME"].ToString();
                                data.label_id_path = row2["LABEL_ID_PATH"].ToString();
                                data.label_name_path = row2["LABEL_NAME_PATH"].ToString();
                                // The icon id becomes Common.LABEL_NOT_ICON when the column is
                                // NULL, so the int field always holds a value.
                                data.label_icon_id = row2["LABEL_ICON_ID"] == DBNull.Value ? Common.LABEL_NOT_ICON : Int32.Parse(row2["LABEL_ICON_ID"].ToString());
                                data.label_back_color = row2["LABEL_BACK_COLOR"].ToString();
                                data.label_fore_color = row2["LABEL_FORE_COLOR"].ToString();
                                data.label_remarks = row2["LABEL_REMARKS"].ToString();
                                data.diplay_number = Int32.Parse(row2["DIPLAY_NUMBER"].ToString());
                                // Labels are added to the DefTopWithLabel held by the DefTopSelect
                                // already in list. The page items therefore gain their labels in
                                // place, in DIPLAY_NUMBER order.
                                row.defTops.labels.Add(data);
                            }
                        }
                    }

                    // ページングに結果を設定
                    result.SetDataSource(list.AsQueryable());

                    return result;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns "" for a null or empty list. For tops [5,7] and NOT it builds: AND NOT EXISTS
        /// (SELECT 1 FROM ( SELECT 5 AS TOP_ID UNION SELECT 7 AS TOP_ID ) TBL WHERE A.def_top_id =
        /// tbl.TOP_ID ).
        /// </summary>
        private string CreateExistsQuery(List<int> tops, string mode, bool exsistFlg)
        {
            try
            {
                if (tops == null) { return string.Empty; }
                if (tops.Count == 0) { return string.Empty; }
                string keyName = string.Empty;
                if (mode == "def") { keyName = "A.def_top_id"; } else { keyName = "A.rep_top_id"; }
                string whereStr = string.Empty;
                // exsistFlg false puts NOT before EXISTS, which turns the clause from "only these
                // ids" into "all but these ids".
                if (!exsistFlg) { whereStr = "NOT"; }

                // addStr is empty before the first SELECT and " UNION" after it, so the separator
                // falls between items and never before the first one. Example: tops [5] gives only
                // " SELECT 5 AS TOP_ID" inside the parentheses.
                string addStr = string.Empty;
                StringBuilder sb = new StringBuilder();
                sb.Clear();
                // {0} and {1} stay as placeholders until the end, where they take "NOT" or an
                // empty string, and the key column chosen from mode.
                sb.Append(" AND {0} EXISTS ( SELECT 1 FROM");
                sb.Append(" (");
                foreach (int number in tops)
                {
                    sb.Append(addStr);
                    sb.Append(" SELECT");
                    sb.Append(" ");
                    // The values are ints, so only digits and a minus sign reach the SQL text.
                    // UNION drops repeated values, so duplicate ids in tops behave like unique
                    // ones.
                    sb.Append(number.ToString());
                    sb.Append(" AS TOP_ID");
                    addStr = " UNION";
                }
                sb.Append(" ) TBL WHERE {1} = tbl.TOP_ID )");

                // Any mode other than "def" keys on rep_top_id.
                return string.Format(sb.ToString(), whereStr, keyName);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// ラベルツリーの内容を取得する
        /// </summary>
        /// <returns></returns>
        public List<Label> GetLabelLevel(string searchString, string defRepFlg)
        {
            try
            {
                LabelList list = new LabelList(cm);
                // defRepFlg must not be null, because Equals is called on it. "def" reads template
                // labels and any other value reads report labels. Both use Hierarchy mode with an
                // empty second argument and the search text.
                if (defRepFlg.Equals("def"))
                {
                    return list.GetLabelDefList(LabelList.LabelMode.Hierarchy, string.Empty, searchString);
                }
                else
                {
                    return list.GetLabelRepList(LabelList.LabelMode.Hierarchy, string.Empty, searchString);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// ナビのラベルツリーの内容を取得する
        /// </summary>
        /// <returns></returns>
        public List<Label> GetLabelNavi(string searchString)
        {
            try
            {
                LabelList list = new LabelList(cm);
                // Reads template labels only, in Navigation mode instead of Hierarchy, with the
                // same empty second argument as GetLabelLevel.
                return list.GetLabelDefList(LabelList.LabelMode.Navigation, string.Empty, searchString);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 定義書取得
        /// </summary>
        /// <param name="def_top_id"></param>
        /// <returns></returns>
        public def_top FindTop(int def_top_id, string userId, string locale)
        {
            // Loads one template by id, together with its enum display names, the current user's
            // update and delete rights and its lock state. It then looks up the current revision
            // for the same template org.
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                StringBuilder sbSql = new StringBuilder();
                sbSql.Clear();
                sbSql.Append(" SELECT");
                sbSql.Append("  t1.DEF_TOP_ID");
                sbSql.Append(" ,t1.DEF_TOP_ORG");
                sbSql.Append(" ,t1.REV_NO");
                sbSql.Append(" ,t1.DEF_TOP_NAME");
                sbSql.Append(" ,t1.REPORT_TYPE");
                sbSql.Append(" ,t1.DEF_SHEET_COUNT");
                sbSql.Append(" ,t1.AUTO_GEN");
                sbSql.Append(" ,t1.PUBLIC_STATUS");
                sbSql.Append(" ,t1.AUTO_SELECT_GEN");
                sbSql.Append(" ,t1.MOBILE_SAVE");
                sbSql.Append(" ,t1.REMARKS_EDIT");
                sbSql.Append(" ,t1.TOP_REMARKS_NAME1");
                sbSql.Append(" ,t1.TOP_REMARKS_NAME2");
                sbSql.Append(" ,t1.TOP_REMARKS_NAME3");
                sbSql.Append(" ,t1.TOP_REMARKS_NAME4");
                sbSql.Append(" ,t1.TOP_REMARKS_NAME5");
                sbSql.Append(" ,t1.TOP_REMARKS_NAME6");
                sbSql.Append(" ,t1.TOP_REMARKS_NAME7");
                sbSql.Append(" ,t1.TOP_REMARKS_NAME8");
                sbSql.Append(" ,t1.TOP_REMARKS_NAME9");
                sbSql.Append(" ,t1.TOP_REMARKS_NAME10");
                sbSql.Append(" ,t1.TOP_REMARKS1");
                sbSql.Append(" ,t1.TOP_REMARKS2");
                sbSql.Append(" ,t1.TOP_REMARKS3");
                sbSql.Append(" ,t1.TOP_REMARKS4");
                sbSql.Append(" ,t1.TOP_REMARKS5");
                sbSql.Append(" ,t1.TOP_REMARKS6");
                sbSql.Append(" ,t1.TOP_REMARKS7");
                sbSql.Append(" ,t1.TOP_REMARKS8");
                sbSql.Append(" ,t1.TOP_REMARKS9");
                sbSql.Append(" ,t1.TOP_REMARKS10");
                sbSql.Append(" ,t1.SYS_REGIST_TERM");
                sbSql.Append(" ,t1.SYS_REGIST_USER");
                sbSql.Append(" ,t1.SYS_REGIST_USER_NAME AS SYS_REGIST_USER_NAME_ORG");
                sbSql.Append(" ,t1.SYS_REGIST_TIME");
                sbSql.Append(" ,t1.SYS_UPDATE_TERM");
                sbSql.Append(" ,t1.SYS_UPDATE_USER");
                sbSql.Append(" ,t1.SYS_UPDATE_USER_NAME AS SYS_UPDATE_USER_NAME_ORG");
                sbSql.Append(" ,t1.SYS_UPDATE_TIME");
                // Each GenerateCaseClauseFromEnum call yields a SQL expression over one code
                // column. The code and its display name come back side by side, for example
                // PUBLIC_STATUS and PUBLIC_STATUS_NAME.
                sbSql.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(PublicStatusOptions), "t1.public_status") + " as PUBLIC_STATUS_NAME");
                sbSql.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(ReportTypeOptions), "t1.report_type") + " as REPORT_TYPE_NAME");
                sbSql.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(AutoGenOptions), "t1.auto_gen") + " as AUTO_GEN_NAME");
                sbSql.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(AutoSelectGenOptions), "t1.auto_select_gen") + " as AUTO_SELECT_GEN_NAME");
                sbSql.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(MobileSaveOptions), "t1.mobile_save") + " as MOBILE_SAVE_NAME");
                sbSql.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(RemarksEditOptions), "t1.remarks_edit") + " as REMARKS_EDIT_NAME");
                sbSql.Append(" ,t11.user_name as SYS_REGIST_USER_NAME");
                sbSql.Append(" ,t12.user_name as SYS_UPDATE_USER_NAME");
                sbSql.Append(" ,COALESCE(t3.role_update, 0) as ROLE_UPDATE");
                sbSql.Append(" ,COALESCE(t3.role_delete, 0) as ROLE_DELETE");
                sbSql.Append(" ,CASE COALESCE(t4.user_id, '0') WHEN '0' THEN '0' ELSE '1' END  as LOCKED");
                // The lock time comes back as text in the 'yy/mm/dd hh24:mi' pattern, with a
                // two-digit year and a 24-hour clock. It is stored unchanged in lock_date.
                sbSql.Append(" ,to_char(t4.sys_update_time, 'yy/mm/dd hh24:mi') AS LOCK_DATE");
                sbSql.Append(" ,t4.user_id as LOCK_USER_ID");
                sbSql.Append(" ,t5.user_name as LOCK_USER_NAME");
                sbSql.Append(" ,t1.complete_mail AS COMPLETE_MAIL");
                sbSql.Append(" From");
                sbSql.Append("  DEF_TOP t1");
                sbSql.Append("  Left Join mst_user t11 On t1.sys_regist_user = t11.user_id");
                sbSql.Append("  Left Join mst_user t12 On t1.sys_update_user = t12.user_id");
                // The t3 subquery groups def_role by template over every group listed for the user
                // in mst_group_affiation. It takes MAX of each right, so a right granted by any
                // one of those groups counts.
                sbSql.Append(" LEFT OUTER JOIN ( ");
                sbSql.Append("                  SELECT ");
                sbSql.Append("                    def_top_id ");
                sbSql.Append("                  , MAX(role_def_update) AS role_update ");
                sbSql.Append("                  , MAX(role_def_delete) AS role_delete ");
                sbSql.Append("                  FROM def_role ");
                sbSql.Append("                  WHERE group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id) ");
                sbSql.Append("                  GROUP BY def_top_id ");
                sbSql.Append("                 ) t3 ON t1.def_top_id = t3.def_top_id ");
                // t4 and t5 are outer joins, so an unlocked template still returns its row. DBNull
                // converts to an empty string, so LOCK_USER_ID, LOCK_USER_NAME and LOCK_DATE end
                // up empty.
                sbSql.Append(" LEFT OUTER JOIN   def_lock t4 ON t1.def_top_id = t4.def_top_id ");
                sbSql.Append(" LEFT OUTER JOIN   mst_user t5 ON t4.user_id = t5.user_id ");
                // The id is an int, so concatenating it adds only digits. The user id is the one
                // value bound as a parameter.
                sbSql.Append(" WHERE t1.DEF_TOP_ID = " + def_top_id.ToString());
                cmd.CommandText = sbSql.ToString();
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));

                def_top model = new def_top();
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    // With no row, it returns a placeholder named ".." with only the
                    // current-version info set, rather than null.
                    if (dt.Rows.Count == 0)
                    {
                        model.def_top_id = def_top_id;
                        model.def_top_name = "..";
                        //最新版の出力設定取得表示
                        DataRow currentDefRow = GetCurrentDefRow(model.def_top_id);
                        // With no row to read an org from, the requested id itself is passed as
                        // the org value. The placeholder can still show a current revision when
                        // that id is also an org.
                        if (currentDefRow != null)
                        {
                            model.CurrentDefId = currentDefRow["def_top_id"].ToString();
                            model.CurrentDefName = currentDefRow["def_top_name"].ToString();
                        }
                    }

                    // Each row overwrites every field of the same model. If the joins ever
                    // returned several rows, the values of the last row would remain.
                    foreach (DataRow row in dt.Rows)
                    {
                        model.def_top_id = Int32.Parse(row["DEF_TOP_ID"].ToString());
                        model.def_top_org = Int32.Parse(row["DEF_TOP_ORG"].ToString());
                        model.rev_no = Int32.Parse(row["REV_NO"].ToString());
                        model.def_top_name = row["DEF_TOP_NAME"].ToString();
                        model.report_type = Int32.Parse(row["REPORT_TYPE"].ToString());
                        model.def_sheet_count = Int32.Parse(row["DEF_SHEET_COUNT"].ToString());
                        model.auto_gen = Int32.Parse(row["AUTO_GEN"].ToString());
                        model.public_status = Int32.Parse(row["PUBLIC_STATUS"].ToString());
                        model.auto_select_gen = Int32.Parse(row["AUTO_SELECT_GEN"].ToString());
                        model.mobile_save = Int32.Parse(row["MOBILE_SAVE"].ToString());
                        model.remarks_edit = Int32.Parse(row["REMARKS_EDIT"].ToString());
                        model.top_remarks_name1 = row["TOP_REMARKS_NAME1"].ToString();
                        model.top_remarks_name2 = row["TOP_REMARKS_NAME2"].ToString();
                        model.top_remarks_name3 = row["TOP_REMARKS_NAME3"].ToString();
                        model.top_remarks_name4 = row["TOP_REMARKS_NAME4"].ToString();
                        model.top_remarks_name5 = row["TOP_REMARKS_NAME5"].ToString();
                        model.top_remarks_name6 = row["TOP_REMARKS_NAME6"].ToString();
                        model.top_remarks_name7 = row["TOP_REMARKS_NAME7"].ToString();
                        model.top_remarks_name8 = row["TOP_REMARKS_NAME8"].ToString();
                        model.top_remarks_name9 = row["TOP_REMARKS_NAME9"].ToString();
                        model.top_remarks_name10 = row["TOP_REMARKS_NAME10"].ToString();
                        model.top_remarks1 = row["TOP_REMARKS1"].ToString();
                        model.top_remarks2 = row["TOP_REMARKS2"].ToString();
                        model.top_remarks3 = row["TOP_REMARKS3"].ToString();
                        model.top_remarks4 = row["TOP_REMARKS4"].ToString();
                        model.top_remarks5 = row["TOP_REMARKS5"].ToString();
                        model.top_remarks6 = row["TOP_REMARKS6"].ToString();
                        model.top_remarks7 = row["TOP_REMARKS7"].ToString();
                        model.top_remarks8 = row["TOP_REMARKS8"].ToString();
                        model.top_remarks9 = row["TOP_REMARKS9"].ToString();
                        model.top_remarks10 = row["TOP_REMARKS10"].ToString();
                        model.sys_regist_term = row["SYS_REGIST_TERM"].ToString();
                        model.sys_regist_user = row["SYS_REGIST_USER"].ToString();
                        model.sys_regist_time = DateTime.Parse(row["SYS_REGIST_TIME"].ToString());
                        model.sys_update_term = row["SYS_UPDATE_TERM"].ToString();
                        model.sys_update_user = row["SYS_UPDATE_USER"].ToString();
                        model.sys_update_time = DateTime.Parse(row["SYS_UPDATE_TIME"].ToString());
                        model.report_type_name = row["REPORT_TYPE_NAME"].ToString();
                        model.auto_gen_name = row["AUTO_GEN_NAME"].ToString();
                        model.public_status_name = row["PUBLIC_STATUS_NAME"].ToString();
                        model.auto_select_gen_name = row["AUTO_SELECT_GEN_NAME"].ToString();
                        model.mobile_save_name = row["MOBILE_SAVE_NAME"].ToString();
                        model.remarks_edit_name = row["REMARKS_EDIT_NAME"].ToString();
                        model.sys_regist_user_name = ConMasUtility.GetUserNameDisplay(row["SYS_REGIST_USER_NAME_ORG"].ToString(), row["SYS_REGIST_USER_NAME"].ToString(), model.sys_regist_user);
                        model.sys_update_user_name = ConMasUtility.GetUserNameDisplay(row["SYS_UPDATE_USER_NAME_ORG"].ToString(), row["SYS_UPDATE_USER_NAME"].ToString(), model.sys_update_user);
                        model.role_update = row["ROLE_UPDATE"].ToString();
                        model.role_delete = row["ROLE_DELETE"].ToString();
                        model.locked = row["LOCKED"].ToString();
                        model.lock_user_id = row["LOCK_USER_ID"].ToString();
                        model.lock_user_name = row["LOCK_USER_NAME"].ToString();
                        model.lock_date = row["LOCK_DATE"].ToString();
                        model.complete_mail = row["COMPLETE_MAIL"].ToString();

                        //最新版の出力設定取得表示
                        DataRow currentDefRow = GetCurrentDefRow(model.def_top_org);
                        // The lookup uses the template's org rather than its id. CurrentDefId and
                        // CurrentDefName can therefore name another revision of the same template,
                        // and they stay unset when the org has no current row.
                        if (currentDefRow != null)
                        {
                            model.CurrentDefId = currentDefRow["def_top_id"].ToString();
                            model.CurrentDefName = currentDefRow["def_top_name"].ToString();
                        }
                    }
                }
                return model;
            }
        }

        /// <summary>
        /// 定義書簡易取得
        /// </summary>
        /// <param name="topId"></param>
        /// <returns></returns>
        public TopInfo FindTopLight(int topId, string mode, string locale)
        {
            try
            {
                // Any mode other than "def" reads REP_TOP. Both branches alias their columns the
                // same way, so one row loop serves both.
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = cm.GetConnection();
                StringBuilder sbSql = new StringBuilder();
                sbSql.Clear();
                if (mode == "def")
                {
                    sbSql.Append(" SELECT");
                    sbSql.Append("  t1.DEF_TOP_ID       AS TOP_ID");
                    sbSql.Append(" ,t1.REV_NO           AS REV_NO");
                    sbSql.Append(" ,t1.DEF_TOP_NAME     AS TOP_NAME");
                    sbSql.Append(" ,t1.DEF_SHEET_COUNT  AS SHEET_COUNT");
                    // The database formats the update time as text, in year/month/day
                    // hour:minute:second order. It is stored unchanged in LastUpdateDate, with no
                    // DateTime parsing in C#.
                    sbSql.Append(" ,TO_CHAR(t1.sys_update_time, 'YYYY/MM/DD HH24:MI:SS') AS LAST_UPDATE_DATE");
                    sbSql.Append(" ,t1.sys_update_user");
                    sbSql.Append(" ,t1.sys_update_user_name");
                    sbSql.Append(" ,t2.user_name");
                    sbSql.Append(" From");
                    sbSql.Append("  DEF_TOP t1 LEFT JOIN mst_user t2 ON t1.sys_update_user = t2.user_id");
                    sbSql.Append(" WHERE t1.DEF_TOP_ID = :top_id");
                }
                else
                {
                    sbSql.Append(" SELECT");
                    sbSql.Append("  t1.REP_TOP_ID       AS TOP_ID");
                    sbSql.Append(" ,t1.REV_NO           AS REV_NO");
                    sbSql.Append(" ,t1.REP_TOP_NAME     AS TOP_NAME");
                    sbSql.Append(" ,t1.REP_SHEET_COUNT  AS SHEET_COUNT");
                    sbSql.Append(" ,TO_CHAR(t1.sys_update_time, 'YYYY/MM/DD HH24:MI:SS') AS LAST_UPDATE_DATE");
                    sbSql.Append(" ,t1.sys_update_user");
                    sbSql.Append(" ,t1.sys_update_user_name");
                    sbSql.Append(" ,t2.user_name");
                    sbSql.Append(" From");
                    sbSql.Append("  REP_TOP t1 LEFT JOIN mst_user t2 ON t1.sys_update_user = t2.user_id");
                    sbSql.Append(" WHERE t1.REP_TOP_ID = :top_id");
                }
                cmd.CommandText = sbSql.ToString();
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("top_id", topId));

                TopInfo model = new TopInfo();

                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    // With no matching row, TopInfo comes back with its default values, not null.
                    foreach (DataRow row in dt.Rows)
                    {
                        model.Id = Int32.Parse(row["TOP_ID"].ToString());
                        model.Name = row["TOP_NAME"].ToString();
                        model.SheetCount = Int32.Parse(row["SHEET_COUNT"].ToString());
                        // RevNO is kept as text, while Id and SheetCount are parsed to ints.
                        model.RevNO = row["REV_NO"].ToString();
                        model.LastUpdateUser = ConMasUtility.GetUserNameDisplay(row["sys_update_user_name"].ToString(), row["user_name"].ToString(), row["sys_update_user"].ToString());
                        model.LastUpdateDate = row["LAST_UPDATE_DATE"].ToString();
                    }
                }

                return model;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 帳票取得
        /// </summary>
        /// <param name="topId"></param>
        /// <returns></returns>
        public List<SheetInfo> FindSheetLight(int topId, string mode, string local, int sheetId = -1)
        {
            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = cm.GetConnection();
                // Parameters are cleared before the optional sheet_id is added, and top_id is
                // added after the text is formatted. Parameter names are used, not their position,
                // so this order does not matter.
                cmd.Parameters.Clear();
                StringBuilder sbSql = new StringBuilder();
                sbSql.Clear();
                string sheetIdWhere = string.Empty;
                if (mode == "def")
                {
                    // -1 means every sheet; any other value limits to that one sheet.
                    if (sheetId != -1)
                    {
                        sheetIdWhere = " AND t1.DEF_SHEET_ID = :sheet_id";
                        cmd.Parameters.Add(DbFactory.CreateParameter("sheet_id", sheetId));
                    }
                    sbSql.Append(" SELECT");
                    sbSql.Append("  t1.def_sheet_id     AS SHEET_ID");
                    sbSql.Append(" ,t1.def_sheet_no     AS SHEET_NO");
                    sbSql.Append(" ,t1.def_sheet_name   AS SHEET_NAME");
                    // ROWNUM starts at 0 and follows sheet number order, counted within the
                    // filtered rows.
                    sbSql.Append(" ,ROW_NUMBER() OVER(ORDER BY t1.def_sheet_no) - 1 AS ROWNUM");
                    sbSql.Append(" ,t1.background_image AS IMAGE");
                    sbSql.Append(" ,t1.background_image_file AS IMAGE_FILE");
                    sbSql.Append(" FROM");
                    sbSql.Append("  def_sheet t1");
                    sbSql.Append(" WHERE");
                    sbSql.Append("     t1.def_top_id = :top_id");
                    // The {0} slot takes sheetIdWhere, which is empty when all sheets are wanted.
                    sbSql.Append(" {0}");
                    sbSql.Append(" ORDER BY");
                    // The sheet id breaks ties between equal sheet numbers, so the order stays
                    // stable from call to call.
                    sbSql.Append("  t1.def_sheet_no");
                    sbSql.Append(" ,t1.def_sheet_id");
                }
                else
                {
                    if (sheetId != -1)
                    {
                        sheetIdWhere = " AND t1.REP_SHEET_ID = :sheet_id";
                        cmd.Parameters.Add(DbFactory.CreateParameter("sheet_id", sheetId));
                    }
                    sbSql.Append(" SELECT");
                    sbSql.Append("  t1.rep_sheet_id     AS SHEET_ID");
                    sbSql.Append(" ,t1.rep_sheet_no     AS SHEET_NO");
                    sbSql.Append(" ,t1.rep_sheet_name   AS SHEET_NAME");
                    sbSql.Append(" ,ROW_NUMBER() OVER(ORDER BY t1.rep_sheet_no) - 1 AS ROWNUM");
                    sbSql.Append(" ,t1.input_image AS IMAGE");
                    sbSql.Append(" ,t1.input_image_file AS IMAGE_FILE");
                    sbSql.Append(" FROM");
                    sbSql.Append("  rep_sheet t1");
                    sbSql.Append(" WHERE");
                    sbSql.Append("     t1.rep_top_id = :top_id");
                    sbSql.Append(" {0}");
                    sbSql.Append(" ORDER BY");
                    sbSql.Append("  t1.rep_sheet_no");
                    sbSql.Append(" ,t1.rep_sheet_id");
                }
                cmd.CommandText = string.Format(sbSql.ToString(), sheetIdWhere);
                cmd.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                List<SheetInfo> list = new List<SheetInfo>();
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        SheetInfo model = new SheetInfo();
                        // RowNum is the 0-based position the database computes. The list itself
                        // follows the outer ORDER BY, which uses the same sheet-number order.
                        model.RowNum = Int32.Parse(row["ROWNUM"].ToString());
                        model.Id = Int32.Parse(row["SHEET_ID"].ToString());
                        model.SheetNo = Int32.Parse(row["SHEET_NO"].ToString());
                        model.Name = row["SHEET_NAME"].ToString();
                        model.Image = row["IMAGE"].ToString();
                        // A NULL image file becomes null. Otherwise the column is cast to byte[],
                        // so the provider must return binary data for it.
                        model.ImageFile = row["IMAGE_FILE"] == DBNull.Value ? null : (byte[])row["IMAGE_FILE"];
                        list.Add(model);
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// クラスタを取得
        /// </summary>
        /// <param name="defTopId"></param>
        /// <param name="defSheetId"></param>
        /// <param name="selected"></param>
        /// <returns></returns>
        public List<DefClusterSelect> FindClusterSelect(int defTopId, int defSheetId, bool selected = true)
        {
            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = cm.GetConnection();
                StringBuilder sbSql = new StringBuilder();
                sbSql.Append(" SELECT");
                sbSql.Append("  t1.CLUSTER_ID");
                sbSql.Append(" ,t1.CLUSTER_NAME");
                sbSql.Append(" ,t1.CLUSTER_TYPE");
                sbSql.Append(" FROM");
                sbSql.Append("  DEF_SHEET t0 INNER JOIN DEF_CLUSTER t1 ON t0.def_sheet_id = t1.def_sheet_id");
                // Both ids are ints, so concatenating them adds only digits. Clusters come back
                // only when the sheet belongs to the given template.
                sbSql.Append(" WHERE t0.DEF_TOP_ID = " + defTopId.ToString());
                sbSql.Append("   AND t0.DEF_SHEET_ID = " + defSheetId.ToString());
                // Only one sheet can match, so the rows effectively come out in CLUSTER_ID order.
                sbSql.Append(" ORDER BY t0.DEF_SHEET_NO");
                sbSql.Append("         ,t0.DEF_SHEET_ID");
                sbSql.Append("         ,t1.CLUSTER_ID");
                cmd.CommandText = sbSql.ToString();
                List<DefClusterSelect> list = new List<DefClusterSelect>();
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        DefClusterSelect model = new DefClusterSelect();
                        model.ClusterId = Int32.Parse(row["CLUSTER_ID"].ToString());
                        model.ClusterName = row["CLUSTER_NAME"].ToString();
                        // ClusterSpare receives the CLUSTER_TYPE value as text.
                        model.ClusterSpare = row["CLUSTER_TYPE"].ToString();
                        // Every cluster gets the same flag from selected, which defaults to true.
                        model.selectCluster = selected;
                        list.Add(model);
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// シートIDを返却
        /// </summary>
        /// <param name="def_top_id"></param>
        /// <returns></returns>
        public List<string> FindSheetIdList(int def_top_id, string defRepMode = "def")
        {
            try
            {
                List<string> list = new List<string>();
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = cm.GetConnection();
                StringBuilder sbSql = new StringBuilder();
                sbSql.Append(" SELECT");
                // {0} appears five times and every occurrence is replaced by defRepMode. "def"
                // reads def_sheet ids for a def_top_id, and "rep" reads rep_sheet ids for a
                // rep_top_id.
                sbSql.Append("  t0.{0}_SHEET_ID");
                sbSql.Append(" FROM");
                sbSql.Append("  {0}_SHEET t0");
                sbSql.Append(" WHERE t0.{0}_TOP_ID = " + def_top_id.ToString());
                sbSql.Append(" ORDER BY t0.{0}_SHEET_NO");
                sbSql.Append("         ,t0.{0}_SHEET_ID");
                // defRepMode is put into table names as is, so only "def" or "rep" make valid SQL.
                cmd.CommandText = string.Format(sbSql.ToString(), defRepMode);
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        // Ids are returned as strings in sheet-number order. An id that matches no
                        // sheets gives an empty list.
                        list.Add(row[0].ToString());
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region "帳票情報"

        /// <summary>
        /// 帳票一覧を取得します。
        /// </summary>
        /// <param name="model">検索条件</param>
        /// <param name="userId">ユーザID</param>
        /// <returns>帳票一覧</returns>
        public PaginatedList<RepTopSelect> GetRepIndexList(DataOutputRepIndexModel model, List<int> tops,bool isAllRevision, string userId, string locale, List<int> reptops = null)
        {
            try
            {
                // Follows the same sequence as GetDefIndexList on one command: filters, a COUNT, a
                // paged data query, then one label query per report. The filters come from
                // InputReportRepository.
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = cm.GetConnection();

                // The APPROVE_MODE value under SEARCH_SETTING is read through cmd. It only feeds
                // GetApprovalWhere below.
                var approveMode = ConMasUtility.GetMstCommonValue(cmd, "SEARCH_SETTING", "APPROVE_MODE", string.Empty);

                string groupId;
                // groupId is a comma list of the current login's groups, or the literal "null"
                // when there are none, so an IN (...) clause still parses.
                groupId = GetGroupIds(Common.GetUserID(HttpContext.Current.User.Identity.Name));

                cmd.Parameters.Clear();
                // user_id is the first parameter, bound from the argument. It stays on the command
                // for the count and page queries, because nothing clears the list before the label
                // loop.
                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));

                string whereStr = string.Empty;
                string whereStrTop = string.Empty;
                // A null tops applies no template filter at all.
                if (tops != null)
                {
                    whereStrTop = String.Join(",", tops);
                    if (!isAllRevision)
                    {
                        // Without all revisions, the filter widens to every revision that shares
                        // an org with the given template ids.
                        whereStr += " AND A.DEF_TOP_ID IN (SELECT def_top_id FROM def_top WHERE def_top_org IN (SELECT def_top_org FROM def_top WHERE def_top_id IN (" + whereStrTop + ")))";
                    }
                    else
                    {
                        // With all revisions requested, only the exact template ids given are
                        // matched.
                        whereStr += " AND A.DEF_TOP_ID IN (" + whereStrTop + ")";
                    }
                }
                InputReportRepository inputReportRepo = new InputReportRepository(cm);

                // An empty LabelID is written back to the caller's model as "All" before the label
                // filter reads it.
                if (string.IsNullOrEmpty(model.LabelID)) { model.LabelID = "All"; }
                whereStr += inputReportRepo.GetLabelWhere(cmd, model.LabelID, model.IsAllRevision, model.IsLabelUnderSearch);

                bool mergedFlag = false;
                // Text that TryParse cannot read as an ApprovalStatusOptions name or number adds
                // no condition. mergedFlag is true only for Approve, and it goes to the base-query
                // builder.
                if (!string.IsNullOrEmpty(model.ApprovalStatus))
                {
                    SelectListData.ApprovalStatusOptions flag;
                    if (Enum.TryParse<SelectListData.ApprovalStatusOptions>(model.ApprovalStatus, out flag))
                    {
                        whereStr += inputReportRepo.GetApprovalWhere(flag, approveMode, groupId);
                        mergedFlag = flag == SelectListData.ApprovalStatusOptions.Approve;
                    }
                }

                // EditReferStatus follows the same rule as PublicStatus: empty or "-1" skips it,
                // and any other value must parse as an int.
                if (!string.IsNullOrEmpty(model.EditReferStatus) && model.EditReferStatus != "-1")
                {
                    whereStr += " AND A.EDIT_REFER_STATUS = :EDIT_REFER_STATUS";
                    cmd.Parameters.Add(DbFactory.CreateParameter("EDIT_REFER_STATUS", Int32.Parse(model.EditReferStatus)));
                }

                if (!string.IsNullOrEmpty(model.PublicStatus) && model.PublicStatus != "-1")
                {
                    whereStr += " AND A.PUBLIC_STATUS = :PUBLIC_STATUS";
                    cmd.Parameters.Add(DbFactory.CreateParameter("PUBLIC_STATUS", Int32.Parse(model.PublicStatus)));
                }

                //帳票タイプ
                if (model.ReportTypeSheet || model.ReportTypeSet || model.ReportTypeBook)
                {
                    List<int> types = new List<int>();
                    if (model.ReportTypeSheet) { types.Add(1); }
                    if (model.ReportTypeSet) { types.Add(2); }
                    if (model.ReportTypeBook) { types.Add(3); }
                    whereStr += " AND A.REPORT_TYPE IN (" + string.Join(",", types) + ")";
                }
                else
                {
                    whereStr += " AND A.REPORT_TYPE NOT IN (1,2,3)";
                }

                if (model.SearchInfo == null) model.SearchInfo = new Models.ReportSearch();

                // CanUseInputValue is true only when CLUSTER_VALUE_FILTER under SEARCH_SETTING is
                // exactly "1". It is set before the search object builds its WHERE text, so that
                // text can depend on it.
                model.SearchInfo.CanUseInputValue = "1" == ConMasUtility.GetMstCommonValue(cm, "SEARCH_SETTING", "CLUSTER_VALUE_FILTER");

                whereStr += model.SearchInfo.GetReportSearchWhere(cmd);

                // order by
                string orderStr = SafeSortColumn(model.SortColumn, "A.REP_TOP_ORG") + " " + SafeSortDirection(model.SortDirection);
                // The extra revision order applies only when the sort column matches one of these
                // exact strings.
                if (model.SortColumn == "A.REP_TOP_ORG")
                {
                    // Within one report org, the highest REV_NO comes first, then the latest
                    // update. Unlike the template list, no "A." prefix is added to the sort
                    // column, so callers pass qualified names; A.REP_TOP_ORG is the default.
                    orderStr += ",A.REV_NO DESC,A.SYS_UPDATE_TIME DESC";
                }
                else if (model.SortColumn == "DEF.DEF_TOP_ORG")
                {
                    orderStr += ",DEF.REV_NO DESC";
                }



                // カウント用のベースクエリ作成
                string queryBase = inputReportRepo.GetListBaseQueryRapid(whereStr, groupId, mergedFlag);

                // 件数取得
                int count = 0;

                StringBuilder sbCount = new StringBuilder();
                sbCount.Clear();
                // The base query comes from GetListBaseQueryRapid with the group list and
                // mergedFlag as well as the filters. This counts rep_top_id over the derived table
                // t1, and COUNT of a column skips NULLs, unlike COUNT(1) in the template list.
                sbCount.Append(" SELECT COUNT(t1.rep_top_id) AS RECORD_COUNT FROM");
                sbCount.Append(" (");
                sbCount.Append(queryBase);

                string existsQuery = string.Empty;
                if (model.CheckedStateValue == "0")
                {
                    // Same rule as the template list. With "0" and no reptops, " AND 1 = 0"
                    // empties the result, where an empty EXISTS string would show every report.
                    existsQuery = (reptops == null || reptops.Count == 0) ? " AND 1 = 0" : CreateExistsQuery(reptops, "rep", true);
                }
                else if (model.CheckedStateValue == "1")
                {
                    existsQuery = CreateExistsQuery(reptops, "rep", false);
                }
                sbCount.Append(existsQuery);

                sbCount.Append(" ) t1");

                cmd.CommandText = string.Format(sbCount.ToString(), string.Empty);
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    count = Int32.Parse(dt.Rows[0][0].ToString());
                }

                // 検索結果格納
                PaginatedList<RepTopSelect> result = new PaginatedList<RepTopSelect>(count, model.PageIndex, model.PageSize);

                // データ取得
                StringBuilder sbSql = new StringBuilder();
                sbSql.Clear();
                sbSql.Append("      ,COALESCE(A.REP_TOP_NAME, '') AS REP_TOP_NAME");
                sbSql.Append("      ,COALESCE(A.REP_TOP_ORG, A.REP_TOP_ID) AS REP_TOP_ORG");
                sbSql.Append("      ,COALESCE(A.REV_NO, 1) AS REV_NO");
                sbSql.Append("      ,COALESCE(A.REV_NO, 1) AS REV_NO");
                // def is an alias from the base query. COALESCE also gives a revision of 1 and an
                // empty name when no template row is found.
                sbSql.Append("      ,COALESCE(def.def_top_id, -1) AS DEF_TOP_ID");
                sbSql.Append("      ,COALESCE(def.def_top_org, -1) AS DEF_TOP_ORG");
                sbSql.Append("      ,COALESCE(def.rev_no, 1) AS DEF_REV_NO");
                sbSql.Append("      ,COALESCE(def.def_top_name, '') AS DEF_TOP_NAME");
                sbSql.Append("      ,A.TOP_REMARKS1");
                sbSql.Append("      ,A.EDIT_REFER_STATUS");
                sbSql.Append("      ,A.SYS_REGIST_TIME");
                sbSql.Append("      ,A.SYS_REGIST_USER");
                sbSql.Append("      ,A.SYS_REGIST_USER_NAME AS SYS_REGIST_USER_NAME_ORG");
                sbSql.Append("      ,A.SYS_UPDATE_TIME");
                sbSql.Append("      ,A.SYS_UPDATE_USER");
                sbSql.Append("      ,A.SYS_UPDATE_USER_NAME AS SYS_UPDATE_USER_NAME_ORG");
                sbSql.Append("      ,CASE COALESCE(t4.user_id, '0') WHEN '0' THEN '0' ELSE '1' END  as LOCKED");
                sbSql.Append("      ,CASE COALESCE(cur.rep_top_id, '0') WHEN '0' THEN '0' ELSE '1' END  as CURRENT_FLG");
                // These empty columns exist so the loop can write looked-up names into the row
                // before GetUserNameDisplay reads them.
                sbSql.Append("      ,'' AS SYS_REGIST_USER_NAME");
                sbSql.Append("      ,'' AS SYS_UPDATE_USER_NAME");

                // 帳票名検索結果取得
                cmd.CommandText = string.Format(queryBase.ToString(), sbSql.ToString())
                                    + existsQuery
                                    + " ORDER BY " + orderStr
                                    + " OFFSET " + result.FromIndex.ToString() + " limit " + result.ToIndex.ToString();

                List<RepTopSelect> list = new List<RepTopSelect>();
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    // The edit/refer status options are loaded once per page, before the loop, and
                    // matched by their Value text.
                    var listOptEditReferStatus = new SelectListData(cm).GetList(typeof(EditReferStatusOptions));
                    foreach (DataRow row in dt.Rows)
                    {
                        RepTopWithLabel data = new RepTopWithLabel();

                        // 帳票情報
                        data.rep_top_id = Int32.Parse(row["REP_TOP_ID"].ToString());
                        // A name that is blank or only whitespace is shown as "...".
                        data.rep_top_name = string.IsNullOrEmpty(row["REP_TOP_NAME"].ToString().Trim()) ? "..." : row["REP_TOP_NAME"].ToString();
                        data.rep_top_org = Int32.Parse(row["REP_TOP_ORG"].ToString());
                        data.rev_no = Int32.Parse(row["REV_NO"].ToString());
                        data.top_remarks1 = row["TOP_REMARKS1"].ToString();
                        data.edit_refer_status = Int32.Parse(row["EDIT_REFER_STATUS"].ToString());
                        data.sys_regist_time = DateTime.Parse(row["SYS_REGIST_TIME"].ToString());
                        data.sys_regist_user = row["SYS_REGIST_USER"].ToString();
                        data.sys_update_time = DateTime.Parse(row["SYS_UPDATE_TIME"].ToString());
                        data.sys_update_user = row["SYS_UPDATE_USER"].ToString();
                        data.locked = row["LOCKED"].ToString();
                        data.CurrentFlg = row["CURRENT_FLG"].ToString();

                        // A DataRow lookup by name falls back to a case-insensitive match.
                        // "def_top_NAME" therefore finds DEF_TOP_NAME, and the same holds for the
                        // lower-case names below.
                        data.def_top_name = row["def_top_NAME"].ToString();
                        // Direct casts need integer columns; the COALESCE in the select list turns
                        // a missing template into -1.
                        data.def_top_id = (int)row["def_top_id"];
                        data.def_top_org = (int)row["def_top_org"];
                        data.def_rev_no = (int)row["def_rev_no"];

                        data.edit_refer_status_name = string.Empty;
                        // A status with no matching option leaves edit_refer_status_name empty.
                        if (listOptEditReferStatus != null && listOptEditReferStatus.Exists(child => child.Value == data.edit_refer_status.ToString()))
                         data.edit_refer_status_name = listOptEditReferStatus.Where(child => child.Value == data.edit_refer_status.ToString()).First().Text;

                        // The base query returns empty user names, so they are looked up one row
                        // at a time when no name was stored on the record.
                        if (string.IsNullOrEmpty(row["SYS_REGIST_USER_NAME_ORG"].ToString())) row["SYS_REGIST_USER_NAME"] = inputReportRepo.GetUserName(data.sys_regist_user, cmd);
                        // GetUserName receives the same cmd. The label query after the loop sets
                        // its own CommandText and parameters, so anything GetUserName leaves on
                        // the command is replaced.
                        data.sys_regist_user_name = ConMasUtility.GetUserNameDisplay(row["SYS_REGIST_USER_NAME_ORG"].ToString(), row["SYS_REGIST_USER_NAME"].ToString(), data.sys_regist_user);
                        if (string.IsNullOrEmpty(row["SYS_UPDATE_USER_NAME_ORG"].ToString())) row["SYS_UPDATE_USER_NAME"] = inputReportRepo.GetUserName(data.sys_update_user, cmd);
                        data.sys_update_user_name = ConMasUtility.GetUserNameDisplay(row["SYS_UPDATE_USER_NAME_ORG"].ToString(), row["SYS_UPDATE_USER_NAME"].ToString(), data.sys_update_user);

                        // Marks a report selected when its id is in reptops; a null reptops marks
                        // none.
                        if (reptops != null && reptops.Where(child => child == data.rep_top_id).Count() > 0)
                        {
                            list.Add(new RepTopSelect(true, data));
                        }
                        else
                        {
                            list.Add(new RepTopSelect(false, data));
                        }
                    }
                }


                //ラベルを登録する
                cmd.CommandText = "SELECT B.* "
                        + "FROM  REP_LABEL     AS A "
                            + ",MST_LABEL_REP AS B "
                        + "WHERE A.MST_LABEL_ID = B.MST_LABEL_ID "
                        + " AND  A.REP_TOP_ID   = :REP_TOP_ID "
                        + "ORDER BY B.DIPLAY_NUMBER";

                if (model.CheckedStateValue == "0")
                {
                    list = list.Where(child => child.SelectTop).ToList();
                }
                else if (model.CheckedStateValue == "1")
                {
                    list = list.Where(child => !child.SelectTop).ToList();
                }

                // Runs one label query per report on the page. Parameters are cleared each time,
                // so only REP_TOP_ID is bound.
                foreach (RepTopSelect row in list)
                {
                    DbParameter parameter = DbFactory.CreateParameter("REP_TOP_ID", row.RepTopData.rep_top_id);
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(parameter);

                    using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        foreach (DataRow row2 in dt.Rows)
                        {
                            mst_label_rep data = new mst_label_rep();
                            data.mst_label_id = Int32.Parse(row2["MST_LABEL_ID"].ToString());
                            // A NULL parent maps to Common.PATH_ROOT, as for template labels.
                            data.upper_label_id = ((row2["UPPER_LABEL_ID"] == DBNull.Value) ? Common.PATH_ROOT : Int32.Parse(row2["UPPER_LABEL_ID"].ToString()));
                            data.label_name = row2["LABEL_NAME"].ToString();
                            data.label_id_path = row2["LABEL_ID_PATH"].ToString();
                            data.label_name_path = row2["LABEL_NAME_PATH"].ToString();
                            // As with the template labels, a NULL icon id means no icon.
                            data.label_icon_id = row2["LABEL_ICON_ID"] == DBNull.Value ? Common.LABEL_NOT_ICON : Int32.Parse(row2["LABEL_ICON_ID"].ToString());
                            data.label_back_color = row2["LABEL_BACK_COLOR"].ToString();
                            data.label_fore_color = row2["LABEL_FORE_COLOR"].ToString();
                            data.label_remarks = row2["LABEL_REMARKS"].ToString();
                            data.diplay_number = Int32.Parse(row2["DIPLAY_NUMBER"].ToString());
                            row.RepTopData.labels.Add(data);
                        }
                    }
                }

                // ページングに結果を設定
                result.SetDataSource(list.AsQueryable());

                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds the same filtered report base query as GetRepIndexList, without the count, the
        /// EXISTS filter, the order or the paging. It leaves every parameter the query needs on the
        /// caller's cmd, so the returned text must run on that command. Unlike the list, tops
        /// always widen to every revision of their template orgs, and user_id comes from the
        /// logged-in user.
        /// </summary>
        private string GetRepBaseQuery(DataOutputRepIndexModel model, List<int> tops, DbCommand cmd)
        {
            // The caller's command is bound to the shared connection here, so callers need not set
            // it.
            cmd.Connection = cm.GetConnection();

            var approveMode = ConMasUtility.GetMstCommonValue(cmd, "SEARCH_SETTING", "APPROVE_MODE", string.Empty);

            string groupId;
            groupId = GetGroupIds(Common.GetUserID(HttpContext.Current.User.Identity.Name));

            // Parameters are cleared before user_id and the filter parameters go on, so anything
            // the caller added earlier is dropped.
            cmd.Parameters.Clear();

            string whereStr = string.Empty;

            // The login name goes through Common.GetUserID twice, once for the group list and once
            // for this parameter, so both describe the same user.
            cmd.Parameters.Add(DbFactory.CreateParameter("user_id", Common.GetUserID(HttpContext.Current.User.Identity.Name)));

            string whereStrTop = string.Empty;

            if (tops != null)
            {
                whereStrTop = String.Join(",", tops);
                whereStr += " AND A.DEF_TOP_ID IN (SELECT def_top_id FROM def_top WHERE def_top_org IN (SELECT def_top_org FROM def_top WHERE def_top_id IN (" + whereStrTop + ")))";
            }
            InputReportRepository inputReportRepo = new InputReportRepository(cm);

            // As in GetRepIndexList, an empty LabelID is written back to the model as "All".
            if (string.IsNullOrEmpty(model.LabelID)) { model.LabelID = "All"; }
            whereStr += inputReportRepo.GetLabelWhere(cmd, model.LabelID, model.IsAllRevision, model.IsLabelUnderSearch);

            bool mergedFlag = false;
            if (!string.IsNullOrEmpty(model.ApprovalStatus))
            {
                SelectListData.ApprovalStatusOptions flag;
                if (Enum.TryParse<SelectListData.ApprovalStatusOptions>(model.ApprovalStatus, out flag))
                {
                    whereStr += inputReportRepo.GetApprovalWhere(flag, approveMode, groupId);
                    mergedFlag = flag == SelectListData.ApprovalStatusOptions.Approve;
                }
            }

            if (!string.IsNullOrEmpty(model.EditReferStatus) && model.EditReferStatus != "-1")
            {
                whereStr += " AND A.EDIT_REFER_STATUS = :EDIT_REFER_STATUS";
                cmd.Parameters.Add(DbFactory.CreateParameter("EDIT_REFER_STATUS", Int32.Parse(model.EditReferStatus)));
            }

            if (!string.IsNullOrEmpty(model.PublicStatus) && model.PublicStatus != "-1")
            {
                whereStr += " AND A.PUBLIC_STATUS = :PUBLIC_STATUS";
                cmd.Parameters.Add(DbFactory.CreateParameter("PUBLIC_STATUS", Int32.Parse(model.PublicStatus)));
            }

            //帳票タイプ
            if (model.ReportTypeSheet || model.ReportTypeSet || model.ReportTypeBook)
            {
                List<int> types = new List<int>();
                if (model.ReportTypeSheet) { types.Add(1); }
                if (model.ReportTypeSet) { types.Add(2); }
                if (model.ReportTypeBook) { types.Add(3); }
                whereStr += " AND A.REPORT_TYPE IN (" + string.Join(",", types) + ")";
            }
            else
            {
                whereStr += " AND A.REPORT_TYPE NOT IN (1,2,3)";
            }

            if (model.SearchInfo == null) model.SearchInfo = new Models.ReportSearch();

            model.SearchInfo.CanUseInputValue = "1" == ConMasUtility.GetMstCommonValue(cm, "SEARCH_SETTING", "CLUSTER_VALUE_FILTER");

            whereStr += model.SearchInfo.GetReportSearchWhere(cmd);

            // The returned text still contains the {0} slot for extra select columns, which the
            // caller must fill through string.Format.
            return inputReportRepo.GetListBaseQueryRapid(whereStr, groupId, mergedFlag);
        }

        /// <summary>
        /// Returns the ids of all reports that pass the list filters for the given templates,
        /// across every page, without sort or paging.
        /// </summary>
        public List<int> GetSelectRepList(List<int> defList, DataOutputRepIndexModel model)
        {
            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = cm.GetConnection();
                cmd.Parameters.Clear();
                cmd.CommandText = string.Empty;

                List<int> list = new List<int>();
                // {0} is filled with nothing, so only the base query's own columns are selected;
                // they must include rep_top_id for the loop below.
                cmd.CommandText = string.Format(GetRepBaseQuery(model, defList, cmd).ToString(), string.Empty);
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        list.Add(Int32.Parse(row[REQUIRED_FIELD_REP_TOP_ID].ToString()));
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Maps report ids to the distinct template ids they were made from. The query sets no
        /// order.
        /// </summary>
        public List<int> GetSelectRepDefList(List<int> repTopList)
        {
            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = cm.GetConnection();
                cmd.Parameters.Clear();
                cmd.CommandText = string.Empty;

                List<int> list = new List<int>();
                // An empty list gives "IN ()", which PostgreSQL rejects; callers must pass at
                // least one id.
                string whereStr = String.Join(",", repTopList);
                StringBuilder sbSql = new StringBuilder();
                sbSql.Clear();
                // DISTINCT returns one row per template even when several reports share it.
                // Example: reports 10 and 11 from template 3 and report 12 from template 5 give 3
                // and 5.
                sbSql.Append(" SELECT DISTINCT");
                sbSql.Append("  def_top_id");
                sbSql.Append(" FROM");
                sbSql.Append("  rep_top");
                sbSql.Append(" WHERE");
                sbSql.Append("     rep_top_id IN (" + whereStr + ")");
                cmd.CommandText = sbSql.ToString();
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        list.Add(Int32.Parse(row["def_top_id"].ToString()));
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Builds one "id name" line per report, for example "15 Daily check". A null name leaves
        /// the id followed by a single space.
        /// </summary>
        public List<string> GetRepIdAndNameList(IEnumerable<int> repTopIds)
        {
            // Only rep_top_name is requested beyond the id, and the lines follow the order in
            // which RepTopManager.Select returns the reports.
            var repTops = RepTopManager.Select(this.cm, repTopIds, new string[] { "rep_top_name" });
            var repTopIdAndNames = repTops.Select(repTop => string.Join(" ", repTop.RepTopId, repTop.RepTopName ?? string.Empty));
            return repTopIdAndNames.ToList();
        }



        /// <summary>
        /// Returns every template of the given org that has a def_current row, ordered by
        /// def_top_id, so Rows[0] is the lowest such id. The caller receives the table and disposes
        /// it.
        /// </summary>
        public DataTable GetCurrentDef(int defTopOrg)
        {
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = cm.GetConnection();
            cmd.Parameters.Clear();
            cmd.CommandText = string.Empty;

            StringBuilder sbSql = new StringBuilder();

            sbSql.Clear();
            sbSql.Append(" SELECT");
            sbSql.Append("  top.def_top_id");
            sbSql.Append(" ,top.def_top_name");
            sbSql.Append(" ,top.def_top_org");
            sbSql.Append(" ,top.public_status");
            sbSql.Append(" FROM");
            // The inner join drops revisions without a def_current row, so an org with none yields
            // an empty table.
            sbSql.Append("  def_top top INNER JOIN def_current cur ON top.def_top_id = cur.def_top_id");
            sbSql.Append(" WHERE");
            sbSql.Append("      top.def_top_org = :def_top_org");
            sbSql.Append(" ORDER BY def_top_id");
            cmd.CommandText = sbSql.ToString();
            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("def_top_org", defTopOrg));
            return CommandUtility.GetDataSet(cmd).Tables[0];
        }

        public DataRow GetCurrentDefRow(int defTopOrg)
        {
            // Returns null when the org has no current template.
            using (DataTable dt = GetCurrentDef(defTopOrg))
            {
                DataRow row = null;
                if (dt.Rows.Count > 0)
                {
                   // Example: rows (id 4, status 1) and (id 7, status 2) return id 7. If neither
                   // had status "2", id 4 would be returned.
                   row = dt.Rows[0];

                    // When several current rows share an org, the first one with public_status "2"
                    // wins; otherwise the lowest def_top_id.
                    if (dt.Rows.Count > 1)
                        if(dt.Rows.OfType<DataRow>().Where(child => child["public_status"].ToString() == "2").Count() > 0)
                        row = dt.Rows.OfType<DataRow>().Where(child => child["public_status"].ToString() == "2").First();
                }

                return row;
            }
        }







        /// <summary>
        /// Collects the current template of an org and the target reports for the CSV result.
        /// DefTopId and DefTopName come from the current row, and each report id in repList that
        /// exists becomes one TargetReport.
        /// </summary>
        public ResultCsvInfo GetResultCsvInfo(int defTopOrg, List<int> repList)
        {
            ResultCsvInfo resultCsvInfo = new ResultCsvInfo();

            using (DataTable dtCurrent = GetCurrentDef(defTopOrg))
            {
                DataRow currentDefRow = null;
                if (dtCurrent.Rows.Count > 0)
                {
                    currentDefRow = dtCurrent.Rows[0];
                    // Same choice as GetCurrentDefRow: the first row with public_status "2",
                    // otherwise the lowest def_top_id.
                    if (dtCurrent.Rows.Count > 1)
                        if (dtCurrent.Rows.OfType<DataRow>().Where(child => child["public_status"].ToString() == "2").Count() > 0)
                        currentDefRow = dtCurrent.Rows.OfType<DataRow>().Where(child => child["public_status"].ToString() == "2").First();

                    // TargetReportList stays null when the org has no current template.
                    resultCsvInfo.TargetReportList = new List<TargetReport>();
                    resultCsvInfo.DefTopId = Int32.Parse(currentDefRow["def_top_id"].ToString());
                    resultCsvInfo.DefTopName = currentDefRow["def_top_name"].ToString();

                    //対象帳票情報を取得
                    {
                        DbCommand cmd = DbFactory.CreateCommand();
                        cmd.Connection = cm.GetConnection();

                        StringBuilder sbSql = new StringBuilder();
                        sbSql.Clear();
                        sbSql.Append(" SELECT");
                        sbSql.Append("  t1.rep_top_id");
                        sbSql.Append(" ,t1.rep_top_name");
                        sbSql.Append(" ,TO_CHAR(t1.sys_update_time, 'YYYY/MM/DD HH24:MI:SS') AS sys_update_time");
                        // The user master is left-joined, so a report whose updater has no
                        // mst_user row still appears. DBNull converts to an empty string, so its
                        // LastUpdateUser is empty.
                        sbSql.Append(" ,t2.user_name AS USER_NAME");
                        sbSql.Append(" FROM");
                        sbSql.Append("  rep_top t1 LEFT JOIN mst_user t2 ON t1.sys_update_user = t2.user_id");
                        sbSql.Append(" WHERE");
                        // An empty repList gives IN (), which is a syntax error.
                        sbSql.Append("     t1.rep_top_id IN (" + string.Join(",", repList) + ")");
                        sbSql.Append(" ORDER BY rep_top_id");
                        cmd.CommandText = sbSql.ToString();
                        cmd.Parameters.Clear();

                        using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                        {
                            // Reports come back in rep_top_id order. Ids with no rep_top row are
                            // simply absent from the list.
                            foreach (DataRow row in dt.Rows)
                            {
                                TargetReport info = new TargetReport();
                                info.RepTopId = Int32.Parse(row["rep_top_id"].ToString());
                                info.RepTopName = row["rep_top_name"].ToString();
                                info.LastUpdateDate = row["sys_update_time"].ToString();
                                info.LastUpdateUser = row["USER_NAME"].ToString();
                                resultCsvInfo.TargetReportList.Add(info);
                            }
                        }
                    }
                }
            }

            return resultCsvInfo;
        }

        /// <summary>
        /// Changes xSharedFolder in place, so the caller's XML gains the stored password. The
        /// element must have a pass child; SaveOutputLayout always adds one.
        /// </summary>
        private void RefillPasswordOfSharedFolder(int defTopOrg, XElement xSharedFolder, bool isAuto) 
        {
            var pass = xSharedFolder.Element("pass");
            // A password typed in this request wins; the stored layout is read only when the field
            // came back empty.
            if (!string.IsNullOrEmpty(pass.Value)) return;

            // 自動出力レイアウトのパスワードは保存しなくなる
            var dataOutputLayout = DataOutputLayoutManager.Select(
                this.cm,
                defTopOrg,
                new[] { isAuto ? DataOutputLayoutManager.FieldName.AutoOutputLayout : DataOutputLayoutManager.FieldName.ManagerOutputLayout });

            // When the org has no layout row yet, the password stays empty.
            if (dataOutputLayout == null) return;

            // isAuto picks which stored layout is read, the auto one or the manager one, so each
            // keeps its own password.
            var outputLayout = isAuto ? dataOutputLayout.AutoOutputLayout : dataOutputLayout.ManagerOutputLayout;
            var xLayout = outputLayout == null ? null : XElement.Parse(outputLayout);
            if (xLayout == null) return;

            // The pass element was already checked non-empty on entry, so this block only runs
            // when the user left the password blank; the stored AWFM password is copied in so a
            // save without re-entering it does not wipe it.
            if (string.IsNullOrEmpty(pass.Value)) {
                //2回目以降保存（パスワード未入力）の場合
                XElement xDocuShareSharedFolder = xLayout
                                                    .XPathSelectElement(@"top/interfaces/interface[@name='AWFM']/sharedFolder/pass");
                // The XPath is relative to the stored root element, so it walks through top,
                // interfaces, the interface named AWFM, sharedFolder and pass. When the stored
                // layout has no such element, the field stays empty.
                if (xDocuShareSharedFolder != null) { pass.Value = xDocuShareSharedFolder.Value; }
            }
        }

        /// <summary>
        /// 出力レイアウトを保存
        /// </summary>
        /// <param name="selectField"></param>
        /// <returns></returns>
        public int SaveOutputLayout(DataOutputItemSelect selectField, string userId, bool isAuto = false)
        {
            // isSave is true, so repSheetId is left out of the stored XML; only sheetOrg
            // identifies a sheet in a saved layout.
            XElement xConMas = FromLayoutItem(selectField, true);
            // bool.ToString writes "True" or "False", which FromLayoutXml reads back with
            // Boolean.Parse.
            XElement xDocuShare = new XElement("interface", new XAttribute("name", "AWFM"), new XAttribute("enable", selectField.IsDocuShareInterface.ToString()));

            // Folder values are written as element text, and a null value gives an empty element.
            xDocuShare.Add(new XElement("csvFolder", selectField.DocuShareCsvFolder));
            xDocuShare.Add(new XElement("pdfFolder", selectField.DocuSharePdfFolder));
            xDocuShare.Add(new XElement("excelFolder", selectField.DocuShareExcelFolder));
            xDocuShare.Add(new XElement("xdwFolder", selectField.DocuShareXdwFolder));

            // sharedFolder holds path, user and pass. The pass text is taken from the model here
            // and may be filled in from the stored layout further down.
            xDocuShare.Add(new XElement("sharedFolder"));
            xDocuShare.Element("sharedFolder").Add(new XElement("path", selectField.DocuShareSharedFolder));
            xDocuShare.Element("sharedFolder").Add(new XElement("user", selectField.DocuShareSharedFolderUser));
            xDocuShare.Element("sharedFolder").Add(new XElement("pass", selectField.DocuShareSharedFolderPswd));

            xDocuShare.Add(new XElement("variables"));
            xDocuShare.Element("variables").Add(new XElement("dateFormat", selectField.DocuShareDateFormat));
            // csvpath, pdfpath and excelpath are written as empty elements next to the date
            // format.
            xDocuShare.Element("variables").Add(new XElement("csvpath"));
            xDocuShare.Element("variables").Add(new XElement("pdfpath"));
            xDocuShare.Element("variables").Add(new XElement("excelpath"));

            // interfaces is appended under top after the sheets element that FromLayoutItem
            // already built.
            xConMas.Element("top").Add(new XElement("interfaces", xDocuShare));

            // Must run after the interfaces element is attached and before serialisation, because
            // it edits the same pass element that goes into the saved XML.
            RefillPasswordOfSharedFolder(selectField.defTopId, xDocuShare.Element("sharedFolder"), isAuto);

            // One timestamp fills both the register and update columns, and the machine name fills
            // both terminal columns. Only the chosen layout column is named in the field list
            // given to Upsert.
            DateTime now = DateTime.Now;
            var dataOutputLayout = new DataOutputLayout
            {
                DefTopOrg = selectField.defTopId,
                SysRegistTerm = Environment.MachineName,
                SysRegistUser = userId,
                SysRegistTime = now,
                SysUpdateTerm = Environment.MachineName,
                SysUpdateUser = userId,
                SysUpdateTime = now
            };
            if (isAuto)
            {
                dataOutputLayout.AutoOutputLayout = xConMas.ToString();
                // Returns the value of Upsert unchanged.
                return DataOutputLayoutManager.Upsert(cm, dataOutputLayout, new[] { DataOutputLayoutManager.FieldName.AutoOutputLayout });
            }
            else
            {
                dataOutputLayout.ManagerOutputLayout = xConMas.ToString();
                return DataOutputLayoutManager.Upsert(cm, dataOutputLayout, new[] { DataOutputLayoutManager.FieldName.ManagerOutputLayout });
            }
        }

        /// <summary>
        /// 出力レイアウトを削除
        /// </summary>
        /// <param name="selectField"></param>
        /// <returns></returns>
        public int ClearOutputLayout(DataOutputItemSelect selectField, string userId, bool isAuto = false)
        {
            // Both layout columns are requested only to find out whether a row exists for the org.
            var dataOutputLayout = DataOutputLayoutManager.Select(
                this.cm,
                selectField.defTopId,
                new[] { DataOutputLayoutManager.FieldName.ManagerOutputLayout, DataOutputLayoutManager.FieldName.AutoOutputLayout });

            // -1 means there is no layout row for this template; nothing is updated.
            if (dataOutputLayout == null) return -1;

            DateTime now = DateTime.Now;
            // A new object is built so only the update stamp and the one cleared column are
            // written.
            dataOutputLayout = new DataOutputLayout
            {
                DefTopOrg = selectField.defTopId,
                SysUpdateTerm = Environment.MachineName,
                SysUpdateUser = userId,
                SysUpdateTime = now
            };
            if (isAuto)
            {
                // The column is set to null and it is the only field named, so one layout is
                // cleared and the other is left as it is.
                dataOutputLayout.AutoOutputLayout = null;
                return DataOutputLayoutManager.Update(cm, dataOutputLayout, new[] { DataOutputLayoutManager.FieldName.AutoOutputLayout });
            }
            else
            {
                dataOutputLayout.ManagerOutputLayout = null;
                return DataOutputLayoutManager.Update(cm, dataOutputLayout, new[] { DataOutputLayoutManager.FieldName.ManagerOutputLayout });
            }
        }

        /// <summary>
        /// 出力レイアウト選択画面へ変換
        /// </summary>
        /// <param name="xConMas"></param>
        /// <returns></returns>
        public DataOutputItemSelect FromLayoutXml(int defTopOrg, XElement xConMas)
        {
            // defTopId receives the org, not the id of a single revision.
            DataOutputItemSelect result = new DataOutputItemSelect();
            result.defTopId = defTopOrg;

            #region -----実シート

            // The sheets block sits inside this check. A layout without top/fields restores
            // neither field choices nor sheets, while interfaces are read separately further down.
            if (xConMas.Element("top") != null
              && xConMas.Element("top").Element("fields") != null)
            {
                MvcApplication.logger.Debug("AutoNumbering.IsEnabled2 start");

                // 下記のフィールドは常に出力候補にする
                if (AutoNumbering.IsEnabled(this.cm, defTopOrg))
                {
                    // When auto numbering is enabled for the org, its value field joins the
                    // candidates before the selection loop, so a saved choice of it can be
                    // restored.
                    SelectType addField = new SelectType()
                    {
                        FieldId = "Top_auto_numbering_value",
                        FieldName = IRResource.ValueByAutoNumbering
                    };
                    result.TopFields.Add(addField);
                }

                MvcApplication.logger.Debug("AutoNumbering.IsEnabled2 end");


                // A top field is selected only when its FieldId text equals the text of some saved
                // field element. Every other field is explicitly unselected.
                foreach (SelectType field in result.TopFields)
                {
                    if (xConMas.Element("top").Element("fields").Element("field") != null
                      && xConMas.Element("top").Element("fields").Elements("field").Where(child => child.Value == field.FieldId.ToString()).Count() > 0)
                    {
                        field.IsSelected = true;
                    }
                    else
                    {
                        field.IsSelected = false;
                    }
                }

                if (xConMas.Element("top").Element("isClusterDetail") != null)
                {
                    // Expects "True" or "False" as written by FromLayoutItem. Boolean.Parse throws
                    // on other text.
                    result.IsClusterDetails = Boolean.Parse(xConMas.Element("top").Element("isClusterDetail").Value);
                }

                if (xConMas.Element("top").Element("outputType") != null
                  && !string.IsNullOrEmpty(xConMas.Element("top").Element("outputType").Value))
                    result.OutputMode = xConMas.Element("top").Element("outputType").Value;

                // Each output flag is set only when its element exists with the text "1". A
                // missing element leaves the model's default.
                if (xConMas.Element("top").Element("withImageOutput") != null
                  && xConMas.Element("top").Element("withImageOutput").Value == "1")
                    result.IsWithImageOutput = true;

                if (xConMas.Element("top").Element("withPdfOutput") != null
                  && xConMas.Element("top").Element("withPdfOutput").Value == "1")
                    result.IsWithPdfOutput = true;

                if (xConMas.Element("top").Element("withPdfLayerOutput") != null
                  && xConMas.Element("top").Element("withPdfLayerOutput").Value == "1")
                    result.IsWithPdfLayerOutput = true;

                if (xConMas.Element("top").Element("withExcelOutput") != null
                  && xConMas.Element("top").Element("withExcelOutput").Value == "1")
                    result.IsWithExcelOutput = true;

                if (xConMas.Element("top").Element("pdfOutput") != null
                  && xConMas.Element("top").Element("pdfOutput").Value == "1")
                    result.IsPdfOutput = true;

                if (xConMas.Element("top").Element("pdfLayerOutput") != null
                  && xConMas.Element("top").Element("pdfLayerOutput").Value == "1")
                    result.IsPdfLayerOutput = true;

                if (xConMas.Element("top").Element("excelOutput") != null
                  && xConMas.Element("top").Element("excelOutput").Value == "1")
                    result.IsExcelOutput = true;
                // pdfOutputSelect

                if (xConMas.Element("top").Element("pdfOutputSelect") != null
                  && xConMas.Element("top").Element("pdfOutputSelect").Value == "1")
                {
                    // The saved sheet number is copied only when it is non-empty.
                    result.PdfOutputSheetSelect = "1";

                    if (xConMas.Element("top").Element("pdfOutputSelectNo") != null
                      && !string.IsNullOrEmpty(xConMas.Element("top").Element("pdfOutputSelectNo").Value))
                        result.PdfOutputSheetSelectNo = xConMas.Element("top").Element("pdfOutputSelectNo").Value;
                }
                else
                {
                    // A missing element, or any value other than "1", gives "0".
                    result.PdfOutputSheetSelect = "0";
                }

                #endregion

                #region -----シートを設定

                if (xConMas.Element("top") != null
                  && xConMas.Element("top").Element("sheets") != null
                  && xConMas.Element("top").Element("sheets") != null
                  && xConMas.Element("top").Element("sheets").Element("sheet") != null)
                {
                    result.Sheets = new List<DefSheetList>();

                    // シートNoに帳票側のSheetOrgを使用するか
                    var useSheetOrg = ConMasUtility.GetMstCommonValue(cm, "OUTPUT_SETTING", "SHEET_NO_ORG", string.Empty) == "1";

                    foreach (XElement xSheet in xConMas.Element("top").Element("sheets").Elements("sheet"))
                    {
                        DefSheetList data = new DefSheetList();

                        // repSheetId is written only in layouts built with isSave false, so a
                        // stored layout yields null here.
                        data.RepSheetId = xSheet.Element("repSheetId") != null ? xSheet.Element("repSheetId").Value : null;

                        // The copy-sheet limit is looked up from that id, even when it is null.
                        data.MaxCopySheetCount = DataOutput.GetCopySheetCount(data.RepSheetId);

                        // sheetOrg is read without a null check, so every saved sheet element must
                        // carry it or this throws.
                        data.SheetOrg = xSheet.Element("sheetOrg").Value;

                        // useSheetOrg is true when SHEET_NO_ORG under OUTPUT_SETTING is "1", and
                        // then every sheet gains the sheet_no_org field as a candidate.
                        if (useSheetOrg)
                        {
                            data.SheetFields.Add(new SelectType()
                            {
                                FieldId = "Sheet_sheet_no_org",
                                FieldName = IRResource.Sheet_sheet_no_org
                            });
                        }

                        // Sheet fields are matched the same way as top fields, and IsSelectedPost
                        // is kept equal to IsSelected.
                        foreach (SelectType sheetField in data.SheetFields)
                        {
                            // Each sheet element must contain a fields element, even an empty one,
                            // or this throws.
                            if (xSheet.Element("fields").Element("field") != null
                              && xSheet.Element("fields").Elements("field").Where(child => child.Value == sheetField.FieldId.ToString()).Count() > 0)
                            {
                                //リストボックスから移ってきた場合
                                sheetField.IsSelected = true;
                                sheetField.IsSelectedPost = true;
                            }
                            else
                            {
                                //シート分割とかで一シート目のみ指定している場合など
                                sheetField.IsSelected = false;
                                sheetField.IsSelectedPost = false;
                            }
                        }

                        // Clusters are rebuilt from the XML alone. A sheet without clusters ends
                        // with an empty list.
                        data.Clusters = new List<DefClusterSelect>();
                        if (xSheet.Element("clusters") != null && xSheet.Element("clusters").Element("cluster") != null)
                        {
                            foreach (XElement xCluster in xSheet.Element("clusters").Elements("cluster"))
                            {
                                DefClusterSelect clusterData = new DefClusterSelect();
                                // The element text must be an int and the name attribute must be
                                // present, or this throws.
                                clusterData.ClusterId = Int32.Parse(xCluster.Value);
                                clusterData.ClusterName = xCluster.Attribute("name").Value;
                                data.Clusters.Add(clusterData);
                                // Re-scans the cluster list for this id; with duplicate cluster
                                // ids, one matching element flagged "1" marks every copy.
                                if (xSheet.Element("clusters") != null
                                  && xSheet.Element("clusters").Element("cluster") != null
                                  && xSheet.Element("clusters").Elements("cluster").Where(child => child.Value == clusterData.ClusterId.ToString() && child.Attribute("isOutput") != null && child.Attribute("isOutput").Value == "1").Count() > 0)
                                        clusterData.selectCluster = true;
                                else
                                    clusterData.selectCluster = false;

                                // ClusterValueType becomes "1" when a cluster element with this id
                                // carries outputType "1", otherwise "0".
                                if (xSheet.Element("clusters") != null
                                  && xSheet.Element("clusters").Element("cluster") != null
                                  && xSheet.Element("clusters").Elements("cluster").Where(child => child.Value == clusterData.ClusterId.ToString() && child.Attribute("outputType") != null && child.Attribute("outputType").Value == "1").Count() > 0)
                                    clusterData.ClusterValueType = "1";
                                else
                                    clusterData.ClusterValueType = "0";

                            }
                        }
                        result.Sheets.Add(data);
                    }

                    // Sheets with a numeric SheetOrg come first in numeric order, then the rest in
                    // string order. Example: "10", "2", "a" sort as 2, 10, a, where a plain string
                    // sort would give 10, 2, a.
                    result.Sheets.Sort((x, y) =>
                    {
                        if (int.TryParse(x.SheetOrg, out var xOrg) && int.TryParse(y.SheetOrg, out var yOrg))
                        {
                            return xOrg.CompareTo(yOrg);
                        }
                        else if (int.TryParse(x.SheetOrg, out var _))
                        {
                            return -1;
                        }
                        else if (int.TryParse(y.SheetOrg, out var _))
                        {
                            return 1;
                        }
                        else
                        {
                            // Two non-numeric values fall back to String.CompareTo, which compares
                            // by the current culture.
                            return x.SheetOrg.CompareTo(y.SheetOrg);
                        }
                    });
                }

                #endregion
            }

            #region -----利用インターフェースを設定

            if (xConMas.Element("top") != null
              && xConMas.Element("top").Element("interfaces") != null)
            {
                // Reads the first interface element only, and expects csvFolder, pdfFolder,
                // excelFolder, variables/dateFormat and sharedFolder/path and user to exist; only
                // xdwFolder may be absent. The password is never copied back into the model.
                result.IsDocuShareInterface = Boolean.Parse(xConMas.Element("top").Element("interfaces").Element("interface").Attribute("enable").Value);
                result.DocuShareCsvFolder = xConMas.Element("top").Element("interfaces").Element("interface").Element("csvFolder").Value;
                result.DocuSharePdfFolder = xConMas.Element("top").Element("interfaces").Element("interface").Element("pdfFolder").Value;
                result.DocuShareExcelFolder = xConMas.Element("top").Element("interfaces").Element("interface").Element("excelFolder").Value;
                if (xConMas.Element("top").Element("interfaces").Element("interface").Element("xdwFolder") != null)
                {
                    result.DocuShareXdwFolder = xConMas.Element("top").Element("interfaces").Element("interface").Element("xdwFolder").Value;
                }
                result.DocuShareDateFormat = xConMas.Element("top").Element("interfaces").Element("interface").Element("variables").Element("dateFormat").Value;
                result.DocuShareSharedFolder = xConMas.Element("top").Element("interfaces").Element("interface").Element("sharedFolder").Element("path").Value;
                result.DocuShareSharedFolderUser = xConMas.Element("top").Element("interfaces").Element("interface").Element("sharedFolder").Element("user").Value;
            }

            #endregion
            return result;
        }

        /// <summary>
        /// 出力レイアウト設定の全フィールドを出力候補にする
        /// </summary>
        /// <param name="selectField"></param>
        /// <returns></returns>
        public XElement FromLayoutItem(DataOutputItemSelect selectField, bool isSave = false)
        {
            // The root is "conmas" with a top child holding fields, flags and sheets. When saving,
            // SaveOutputLayout adds interfaces afterwards.
            XElement result = new XElement("conmas");

            #region -----実シート

            result.Add(new XElement("top"));
            result.Element("top").Add(new XElement("fields"));
            // Only selected top fields are written, each as a field element containing its FieldId
            // text.
            foreach (var field in selectField.TopFields.Where(child => child.IsSelected))
            {
                result.Element("top").Element("fields").Add(new XElement("field", field.FieldId.ToString()));
            }

            // Always written, as "True" or "False".
            result.Element("top").Add(new XElement("isClusterDetail", selectField.IsClusterDetails.ToString()));

            // outputType is left out when OutputMode is empty, and FromLayoutXml then keeps the
            // model's default.
            if (!string.IsNullOrEmpty(selectField.OutputMode))
                result.Element("top").Add(new XElement("outputType", selectField.OutputMode));

            // Each flag is written only when true and always with the text "1", which matches the
            // checks in FromLayoutXml.
            if (selectField.IsWithImageOutput)
                result.Element("top").Add(new XElement("withImageOutput", "1"));

            if (selectField.IsWithPdfOutput)
                result.Element("top").Add(new XElement("withPdfOutput", "1"));

            if (selectField.IsWithPdfLayerOutput)
                result.Element("top").Add(new XElement("withPdfLayerOutput", "1"));

            if (selectField.IsWithExcelOutput)
                result.Element("top").Add(new XElement("withExcelOutput", "1"));

            if (selectField.IsPdfOutput)
                result.Element("top").Add(new XElement("pdfOutput", "1"));

            if (selectField.IsPdfLayerOutput)
                result.Element("top").Add(new XElement("pdfLayerOutput", "1"));

            if (selectField.IsExcelOutput)
                result.Element("top").Add(new XElement("excelOutput", "1"));

            if (selectField.PdfOutputSheetSelect == "1")
            {
                result.Element("top").Add(new XElement("pdfOutputSelect", "1"));
                // A null sheet number is replaced with an empty string on the model itself, so
                // pdfOutputSelectNo is always present when the flag is "1".
                if (string.IsNullOrEmpty(selectField.PdfOutputSheetSelectNo))
                    selectField.PdfOutputSheetSelectNo = string.Empty;

                result.Element("top").Add(new XElement("pdfOutputSelectNo", selectField.PdfOutputSheetSelectNo));
            }
            else
            {
                // Any other value, including null, is stored as "0".
                result.Element("top").Add(new XElement("pdfOutputSelect", "0"));
            }

            #endregion

            #region -----シート

            result.Element("top").Add(new XElement("sheets"));
            // Every sheet is written, whether or not any of its fields are selected, and each
            // carries its sheetOrg.
            foreach (DefSheetList data in selectField.Sheets)
            {
                XElement xSheet = new XElement("sheet");

                xSheet.Add(new XElement("sheetOrg", data.SheetOrg));

                // repSheetId is written only for the in-memory layout handed to output, never when
                // saving, because it points at one report's sheet rather than at the template.
                if (!isSave) xSheet.Add(new XElement("repSheetId", data.RepSheetId));

                // fields is always added, even when empty, because FromLayoutXml reads it without
                // a null check.
                xSheet.Add(new XElement("fields"));
                foreach (SelectType sheetField in data.SheetFields.Where(child => child.IsSelected))
                {
                    xSheet.Element("fields").Add(new XElement("field", sheetField.FieldId.ToString()));
                }

                xSheet.Add(new XElement("clusters"));
                // Every cluster is written. isOutput and outputType start at "0" and are switched
                // to "1" by the model's flags below.
                foreach (DefClusterSelect cluster in data.Clusters)
                {
                    // Unnamed clusters get "cluster_<id>", for example "cluster_12", so the name
                    // attribute is never empty.
                    if (string.IsNullOrEmpty(cluster.ClusterName))  cluster.ClusterName = "cluster_" + cluster.ClusterId.ToString();

                    XElement xCluster = new XElement("cluster",
                      cluster.ClusterId.ToString(),
                      new XAttribute("isOutput", "0"),
                      new XAttribute("name", cluster.ClusterName),
                      new XAttribute("outputType", "0"));

                    if (cluster.selectCluster)
                        xCluster.Attribute("isOutput").Value = "1";

                    if (cluster.ClusterValueType == "1")
                        xCluster.Attribute("outputType").Value = "1";

                    xSheet.Element("clusters").Add(xCluster);
                }
                result.Element("top").Element("sheets").Add(xSheet);
            }

            #endregion

            return result;
        }

        public DataOutput.ProductDesign GetProductDesign(DataOutputItemSelect layout, List<int> repTopIds)
        {
            // layout.defTopId holds the template org here.
            int defTopOrg = layout.defTopId;
            // GetRepData keeps only the ids that belong to this org, so reports of other templates
            // drop out. The design leaves DefTopName empty, lists Reports in GetRepData's order,
            // and builds XOutputLayout with isSave false so each sheet carries its repSheetId.
            // Field<int> needs rep_top_id to be an integer column.
            using (DataTable repData = GetRepData(defTopOrg, repTopIds))
            {
                // 製品設定の生成
                DataOutput.ProductDesign productDesign = new DataOutput.ProductDesign
                {
                    DefTopOrg = defTopOrg,
                    DefTopName = string.Empty,
                    Reports = repData
                        .AsEnumerable()
                        .Select(dataRow => new DataOutput.RepTopLayoutInfo
                        {
                            RepTopId = dataRow.Field<int>(REQUIRED_FIELD_REP_TOP_ID)
                        })
                        .ToList(),
                    XOutputLayout = FromLayoutItem(layout, false)
                }; // マッピング

                // 戻り値の設定
                return productDesign;
            }
        }

        private DataTable GetRepData(int defTopOrg, List<int> repList)
        {
            // Returns an empty table with no columns for no ids, so Field<int>("rep_top_id") is
            // never reached for it.
            if (repList == null || repList.Count == 0)
                return new DataTable();

            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = cm.GetConnection();
            cmd.Parameters.Clear();

            StringBuilder sbSql = new StringBuilder();
            sbSql.Clear();
            sbSql.Append(" SELECT");
            sbSql.Append("  rep.rep_top_id");
            sbSql.Append(" FROM");
            // The inner join and the org condition keep only reports whose template belongs to
            // defTopOrg. An unknown id simply returns no row.
            sbSql.Append("  rep_top rep INNER JOIN def_top def ON rep.def_top_id = def.def_top_id");
            sbSql.Append(" WHERE");
            sbSql.Append("     rep.rep_top_id IN (" + string.Join(",", repList) + ")");
            sbSql.Append(" AND def.def_top_org = :def_top_org");
            // Rows are ordered by template id and then by report id.
            sbSql.Append(" ORDER BY def.def_top_org, def.def_top_id, rep.rep_top_id");

            cmd.CommandText = sbSql.ToString();
            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("def_top_org", defTopOrg));


            return CommandUtility.GetDataSet(cmd).Tables[0];
        }

        /// <summary>
        /// ユーザに紐づくグループを返却
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        private string GetGroupIds(string userId)
        {
            // Only the first column of each affiliation row is used.
            using (DataTable dt = ConMasUtility.GetGroupAffiation(userId))
            {
                // Returns "null" as text so it can sit inside IN ( ) as a value that matches
                // nothing.
                if (dt.Rows.Count == 0) { return "null"; }
                // Example: groups 3 and 8 give "3,8".
                return string.Join(",", dt.Rows.OfType<DataRow>().Select(child => child[0].ToString()).ToList());
            }
        }
        #endregion

        #region "共同分析"


        #region 共同分析画面(ビュー一覧)
        /// <summary>
        /// 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public PaginatedList<CooperationViewInfo> GetCooperationViewList(DataOutputCooperationViewListModel model, XElement xConMas)
        {
            // Lists the database views of one template org, classifies each one by its name and
            // returns one page of them.
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = this.cm.GetConnection();

                string defTopOrg = string.Empty;
                command.Parameters.Clear();
                command.CommandText = "SELECT def_top_org FROM def_top WHERE def_top_id = :def_top_id";
                // The template id is read from the layout's top/defTopId element and bound as
                // text.
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", xConMas.Element("top").Element("defTopId").Value));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    // Throws if the id has no def_top row, because Rows[0] is read before the
                    // empty check below.
                    defTopOrg = dt.Rows[0][0].ToString();
                }
                // Catches a NULL org, whose text is empty.
                if (string.IsNullOrEmpty(defTopOrg))
                {
                    throw new Exception("def_top_org get from def_top failed. def_top_id:" + xConMas.Element("top").Element("defTopId").Value);
                }

                int count = 0;
                command.Parameters.Clear();
                // relkind 'v' limits pg_class to views, and ILIKE matches without regard to case.
                command.CommandText = @"
                    SELECT COUNT(1) FROM pg_class
                    WHERE relkind = 'v'
                      AND (relname ILIKE :relname1 OR relname ILIKE :relname2)";
                // Underscores are escaped because ILIKE treats an unescaped _ as a one-character
                // wildcard. relname1 matches the single view exactly, and relname2 matches its
                // numbered views.
                command.Parameters.Add(DbFactory.CreateParameter("relname1", string.Format(@"view\_report\_{0}", defTopOrg)));
                // Example: for org 42 the two patterns match view_report_42 and view_report_42_1,
                // but not view_report_420.
                command.Parameters.Add(DbFactory.CreateParameter("relname2", string.Format(@"view\_report\_{0}\_%", defTopOrg)));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    // This total includes views the loop below may skip.
                    count = Int32.Parse(dt.Rows[0][0].ToString());
                }

                // The page window comes from the count and the model's page index and size.
                PaginatedList<CooperationViewInfo> result = new PaginatedList<CooperationViewInfo>(count, model.PageIndex, model.PageSize);

                // Reuses the two relname parameters still on the command from the count query, so
                // the parameter list must not be cleared in between.
                command.CommandText = string.Format(@"
                    SELECT relname FROM pg_class
                    WHERE relkind = 'v'
                      AND (relname ILIKE :relname1 OR relname ILIKE :relname2)
                    ORDER BY relname OFFSET {0} LIMIT {1}", result.FromIndex, result.ToIndex);

                List<CooperationViewInfo> list = new List<CooperationViewInfo>();
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        CooperationViewInfo addItem = new CooperationViewInfo();

                        addItem.PhysicalName = row["relname"].ToString();

                        // Three parts means the single view; four parts with a numeric suffix is a
                        // table or pin view; anything else is skipped. Skipped rows still count in
                        // the total, so a page can hold fewer items than the count suggests.
                        string[] viewNames = addItem.PhysicalName.Split('_');
                        // Example: "view_report_42" splits into three parts and becomes the single
                        // view with ViewNo 0, while "view_report_42_3" gives ViewNo 3.
                        if (viewNames.Length == 3)
                        {
                            addItem.ViewNo = 0;
                            addItem.ViewType = CooperationViewInfo.CooperationViewType.Single;
                        }
                        else if (viewNames.Length == 4)
                        {
                            int viewNo = -1;
                            if (Int32.TryParse(viewNames[3], out viewNo))
                            {
                                addItem.ViewNo = viewNo;

                                // For a table report, the view number is matched against each
                                // table's no element. With no match, TableName stays unset, and a
                                // table without a no element would throw.
                                if (ReportTable.IsTableReport(xConMas))
                                {
                                    addItem.ViewType = CooperationViewInfo.CooperationViewType.Table;

                                    XElement xTable = xConMas
                                        .Element("top")
                                        .Elements("tables")
                                        .Elements("table")
                                        .Where(x => x.Element("no").Value == viewNo.ToString())
                                        .FirstOrDefault();

                                    if (xTable != null)
                                    {
                                        string name = xTable.Element("name").Value;
                                        addItem.TableName = name;
                                    }
                                }
                                else if (ReportTable.IsPinReport(xConMas))
                                {
                                    // A pin report keeps only its number and type, with no table
                                    // name.
                                    addItem.ViewType = CooperationViewInfo.CooperationViewType.Pin;
                                }
                                else
                                {
                                    // PIN帳票／テーブル帳票ではない場合は何もしない。
                                    continue;
                                }
                            }
                            else
                            {
                                // 無効なビュー名の場合は何もしない。
                                continue;
                            }
                        }
                        else
                        {
                            // 無効なビュー名の場合は何もしない。
                            continue;
                        }
                        // ビュー一覧に項目追加。
                        list.Add(addItem);
                    }
                }
                result.SetDataSource(list.AsQueryable());

                return result;
            }
        }
        #endregion



        #region 共同分析画面（出力アイテムの設定）
        public void SetSavedCooperationViewItems(DataOutputCooperationViewDetailModel model, XElement xConMas)
        {
            // xView is null if the layout has no view with this name, and every later access then
            // throws; callers are expected to pass a layout from GetCooperationViewXElement.
            XElement xView = xConMas.Element("top").Element("views").Elements("view")
                .Where(x => x.Element("name").Value == model.PhysicalName).FirstOrDefault();

            #region -----項目情報

            // Restores saved filters into the model. Without a filters element, the model's
            // filters are left as they are.
            if (xView.Element("filters") != null)
            {
                // 以前に保存したレイアウトで検索
                foreach (XElement xFilter in xView.Element("filters").Elements("filter"))
                {
                    if (xFilter.Element("columnName") != null
                      && !string.IsNullOrEmpty(xFilter.Element("columnName").Value))
                    {
                        string columnName = xFilter.Element("columnName").Value;
                        if (model.Fields.Any(f => f.FieldPhysicalName == columnName))
                        {
                            // Saved filters fill the model's empty filter slots in order; once the
                            // slots run out, the rest are dropped, and filters whose column is no
                            // longer among the fields are ignored.
                            var filter = model.Filters.Where(f => string.IsNullOrEmpty(f.ColumnName)).FirstOrDefault();
                            if (filter != null)
                            {
                                filter.ColumnName = columnName;
                                // value1 and value2 are copied only when present, so a missing one
                                // keeps the slot's current value.
                                if (xFilter.Element("value1") != null)
                                    filter.Value1 = xFilter.Element("value1").Value;
                                if (xFilter.Element("value2") != null)
                                    filter.Value2 = xFilter.Element("value2").Value;
                            }
                        }
                    }
                }
            }

            #endregion

            #region &&&&& motionboard cloud 連携情報 &&&&&//

            if (xView.Element("mbcloud") != null)
            {
                // A missing or empty enabled element counts as "0", meaning the linkage is off.
                if (xView.Element("mbcloud").Element("enabled") != null
                    && !string.IsNullOrEmpty(xView.Element("mbcloud").Element("enabled").Value))
                {
                    // モーションボードクラウドトンネル　Enableが保存されている場合
                    model.MbCloudSetting.Enabled = xView.Element("mbcloud").Element("enabled").Value;
                }
                else
                {
                    // モーションボードクラウドトンネル　Enableが保存されていない場合、未使用に
                    model.MbCloudSetting.Enabled = "0";
                }

                // Without a saved encoding, the model keeps the encoding it already had.
                if (xView.Element("mbcloud").Element("encoding") != null
                    && !string.IsNullOrEmpty(xView.Element("mbcloud").Element("encoding").Value))
                {
                    // モーションボードクラウドトンネル　Encodingが保存されている場合
                    model.MbCloudSetting.Encoding = xView.Element("mbcloud").Element("encoding").Value;
                }

                // スナップショット上書き
                if (xView.Element("mbcloud").Element("editOutput") != null
                    && !string.IsNullOrEmpty(xView.Element("mbcloud").Element("editOutput").Value))
                {
                    // モーションボードクラウドトンネル　編集して出力が保存されている場合
                    model.MbCloudSetting.EditOutput = xView.Element("mbcloud").Element("editOutput").Value;
                }

                // データ管理名
                if (xView.Element("mbcloud").Element("dataStorageName") != null
                    && !string.IsNullOrEmpty(xView.Element("mbcloud").Element("dataStorageName").Value))
                {
                    // As with editOutput above, a saved storage name replaces the model's only
                    // when its text is non-empty.
                    model.MbCloudSetting.DataStorageName = xView.Element("mbcloud").Element("dataStorageName").Value;
                }

                // 日時フォーマット
                if (xView.Element("mbcloud").Element("dateTimeFormat")?.Value != null)
                {
                    // 日時の書式が保存されている場合
                    model.MbCloudSetting.DateTimeFormat = xView.Element("mbcloud").Element("dateTimeFormat").Value;
                }
                else
                {
                    // This branch runs only when no dateTimeFormat element exists at all. An
                    // element that exists but is empty is taken as is, because Value is never null
                    // for an existing element. Here the format comes from MB_SETTING, then from
                    // the built-in default.
                    string dateTimeFormat = new ConMasUtility(cm).GetMstCommonValue("MB_SETTING", "DATETIME_FORMAT", string.Empty);

                    model.MbCloudSetting.DateTimeFormat = !string.IsNullOrEmpty(dateTimeFormat) ?
                        dateTimeFormat : DEFAULT_MOTIONBOARD_DATETIME_FORMAT;
                }

                // データ連携の項目名
                if (!string.IsNullOrEmpty(xView.Element("mbcloud").Element("itemNameType")?.Value))
                {
                    model.MbCloudSetting.ItemNameType = xView.Element("mbcloud").Element("itemNameType").Value;
                }
                else
                {
                    // A missing or empty item-name type becomes "0", so display names are used
                    // rather than physical names.
                    model.MbCloudSetting.ItemNameType = "0";
                }
            }
            else
            {
                // モーションボードクラウドトンネル　Enable
                model.MbCloudSetting.Enabled = "0";
                // データ管理名
                model.MbCloudSetting.DataStorageName = model.PhysicalName;
                // 文字コードの初期値はUTF - 8(65001)
                model.MbCloudSetting.Encoding = Encoding.UTF8.CodePage.ToString();

                // 日時の書式の初期値
                string dateTimeFormat = new ConMasUtility(cm).GetMstCommonValue("MB_SETTING", "DATETIME_FORMAT", string.Empty);

                // With no saved mbcloud element, the storage name defaults to the view's physical
                // name and the encoding to UTF-8. The format follows MB_SETTING, then the built-in
                // default.
                model.MbCloudSetting.DateTimeFormat = !string.IsNullOrEmpty(dateTimeFormat) ?
                    dateTimeFormat : DEFAULT_MOTIONBOARD_DATETIME_FORMAT;
                model.MbCloudSetting.ItemNameType = "0";
            }
            #endregion
        }
        #endregion



        #region 共同分析画面（データ連携設定の検証）
        public List<Dictionary<string, string>> ValidateCooperationViewFilters(DataOutputCooperationViewDetailModel model)
        {
            // Each error is a dictionary with a "key", naming the form field as Filters[i].Value1
            // or Value2, and a "message". An empty list means every filter passed.
            List<Dictionary<string, string>> errors = new List<Dictionary<string, string>>();

            // 絞込み条件の入力チェック
            int idx = -1;
            foreach (var filter in model.Filters)
            {
                // idx counts every filter, including skipped empty ones, so keys match the model's
                // list positions like Filters[2].Value1.
                idx++;

                // Slots with no column are skipped without a check.
                if (string.IsNullOrEmpty(filter.ColumnName)) {
                    continue;
                }

                var field = model.Fields.Where(f => f.FieldPhysicalName == filter.ColumnName).FirstOrDefault();
                // field is null if no field has the filter's column name, and this throws.
                switch (field.DataType)
                {
                    // Decimal values are checked with Common.IsNumber. Value1 and Value2 are each
                    // checked only when non-empty, so an open range such as only a lower bound
                    // passes.
                    case DataOutputReportViewField.ReportViewDataType.Decimal:
                        if (!string.IsNullOrEmpty(filter.Value1))
                        {
                            var result = Common.IsNumber(filter.Value1);
                            if (!result)
                            {
                                errors.Add(new Dictionary<string, string> { { "key", string.Format("Filters[{0}].Value1", idx) }, { "message", IRResource.errorNotNumberMessage } });
                            }
                        }
                        if (!string.IsNullOrEmpty(filter.Value2))
                        {
                            var result = Common.IsNumber(filter.Value2);
                            if (!result)
                            {
                                // When Value1 already failed for this filter, Value2 gets a single
                                // space as its message so the text shows once while the field is
                                // still flagged.
                                var message = errors.Any(r => r["key"] == string.Format("Filters[{0}].Value1", idx) && r["message"] == IRResource.errorNotNumberMessage) ?
                                    " " : IRResource.errorNotNumberMessage;

                                errors.Add(new Dictionary<string, string> { { "key", string.Format("Filters[{0}].Value2", idx) }, { "message", message } });
                            }
                        }
                        break;
                    // Date values are checked with Common.IsDate under the same rule for Value1
                    // and Value2.
                    case DataOutputReportViewField.ReportViewDataType.Date:
                        if (!string.IsNullOrEmpty(filter.Value1))
                        {
                            var result = Common.IsDate(filter.Value1);
                            if (!result)
                            {
                                errors.Add(new Dictionary<string, string> { { "key", string.Format("Filters[{0}].Value1", idx) }, { "message", IRResource.errorNotDate} });
                            }
                        }
                        if (!string.IsNullOrEmpty(filter.Value2))
                        {
                            var result = Common.IsDate(filter.Value2);
                            if (!result)
                            {
                                var message = errors.Any(r => r["key"] == string.Format("Filters[{0}].Value1", idx) && r["message"] == IRResource.errorNotDate) ?
                                    " " : IRResource.errorNotDate;

                                errors.Add(new Dictionary<string, string> { { "key", string.Format("Filters[{0}].Value2", idx) }, { "message", message } });
                            }
                        }
                        break;
                    case DataOutputReportViewField.ReportViewDataType.Time:
                        if (!string.IsNullOrEmpty(filter.Value1))
                        {
                            TimeSpan timeValue;
                            // Accepts only exactly hh:mm:ss with two-digit parts, for example
                            // "08:05:00"; "8:05" is rejected.
                            var result = TimeSpan.TryParseExact(filter.Value1, @"hh\:mm\:ss", null, TimeSpanStyles.None, out timeValue);
                            if (!result)
                            {
                                errors.Add(new Dictionary<string, string> { { "key", string.Format("Filters[{0}].Value1", idx) }, { "message", IRResource.errorNotTime }});
                            }
                        }
                        if (!string.IsNullOrEmpty(filter.Value2))
                        {
                            TimeSpan timeValue;
                            var result = TimeSpan.TryParseExact(filter.Value2, @"hh\:mm\:ss", null, TimeSpanStyles.None, out timeValue);
                            if (!result)
                            {
                                var message = errors.Any(r => r["key"] == string.Format("Filters[{0}].Value1", idx) && r["message"] == IRResource.errorNotTime) ?
                                    " " : IRResource.errorNotTime;

                                errors.Add(new Dictionary<string, string> { { "key", string.Format("Filters[{0}].Value2", idx) }, { "message", message } });
                            }
                        }
                        break;
                    // Other data types get no check.
                    default:
                        break;
                }
            }

            return errors;
        }
        #endregion

        #region 共同分析画面（モックアップの作成）
        public PaginatedList<List<string>> GetCooperationViewDataPaginatedList(DataOutputCooperationViewDetailModel model, ReportViewOutput output)
        {
            // Fields and filters must be set on output before counting, because both the count and
            // the data query use them.
            output.Fields = model.Fields;
            output.Filters = model.Filters;

            int count = output.GetReportViewDataCount();
            PaginatedList<List<string>> result = new PaginatedList<List<string>>(count, model.PageData.PageIndex, model.PageData.PageSize);

            // The page window, the requested sort and the model's mbcloud date-time format are
            // passed to the data query, so the preview shows dates in that format.
            List<List<string>> rows = output.GetReportViewData(result.FromIndex, result.ToIndex, model.PageData.SortColumn, model.PageData.SortDirection, model.MbCloudSetting.DateTimeFormat);
            result.SetDataSource(rows.AsQueryable());

            return result;
        }

        /// <summary>
        /// Csv作成
        /// </summary>
        /// <param name="model"></param>
        /// <param name="output"></param>
        /// <returns></returns>
        public byte[] GetGetCooperationViewCsv(DataOutputCooperationViewDetailModel model, ReportViewOutput output)
        {
            // Same setup as the preview: fields and filters go on output before the CSV is built.
            output.Fields = model.Fields;
            output.Filters = model.Filters;

            // Codepageから文字コードを取得(意図的にUTF-8は未指定の場合のみ)
            // このオブジェクト内部でnullがきて[System.Text.Encoding.UTF8]になったりするので注意!!
            if (!string.IsNullOrEmpty(model.Codepage)) {
                try
                {
                    // A codepage that does not parse, or that Encoding.GetEncoding does not know,
                    // is logged and ignored. output.Encord then keeps its previous value.
                    output.Encord = System.Text.Encoding.GetEncoding(Int32.Parse(model.Codepage));
                }
                catch (Exception ex)
                {
                    MvcApplication.logger.Error("invalid encoding. codepage=" + model.Codepage, ex);
                }
            }
            return output.GetReportViewCsv(model.MbCloudSetting.DateTimeFormat);
        }

        /// <summary>
        /// モックアップ作成SQL取得
        /// </summary>
        /// <param name="model"></param>
        /// <param name="output"></param>
        /// <returns></returns>
        public byte[] GetGetCooperationViewSql(DataOutputCooperationViewDetailModel model, ReportViewOutput output)
        {
            // Unlike the CSV, the SQL script takes no date-time format.
            output.Fields = model.Fields;
            output.Filters = model.Filters;

            // Codepageから文字コードを取得　（意図的にUTF-8は未指定の場合のみ）
            // このオブジェクト内部でnullがきて[System.Text.Encoding.UTF8]になったりするので注意!!
            if (!string.IsNullOrEmpty(model.Codepage)) {
                try
                {
                    output.Encord = System.Text.Encoding.GetEncoding(Int32.Parse(model.Codepage));
                }
                catch (Exception ex)
                {
                    MvcApplication.logger.Error("invalid encoding. codepage=" + model.Codepage, ex);
                }
            }
            return output.GetReportViewSql();
        }
        #endregion

        #region 共同分析画面（データ連携設定の保存）
        public int SaveCooperationViewFilters(int defTopOrg, DataOutputCooperationViewDetailModel model, XElement xConMas, string userId, bool isClear=false)
        {
            // The model is serialised to XML so its filters can be copied as elements.
            XElement xModel = model.Model2Xml<DataOutputCooperationViewDetailModel>();

            XElement xView = xConMas.Element("top").Element("views").Elements("view")
                .Where(x => x.Element("name").Value == model.PhysicalName).FirstOrDefault();

            if (xView.Element("filters") != null)
            {
                // The old filters are always removed first, so isClear leaves the view with no
                // filters.
                xView.Element("filters").Remove();
            }
            if (!isClear)
            {
                // Only filters with a column name are stored; empty slots from the form are
                // dropped.
                xView.Add(new XElement("filters", xModel.Element("filters").Elements("filter")
                    .Where(x => x.Element("columnName") != null && !string.IsNullOrEmpty(x.Element("columnName").Value))));
            }

            // The whole layout XML for the org is then stored, not only this view.
            return SaveCooperationViewLayout(defTopOrg, xConMas, userId);
        }
        #endregion

        #region 共同分析画面(モーションボードクラウド連携設定の保存)
        public int SaveCooperationViewMbCloud(DbCommand command, int defTopOrg, DataOutputCooperationViewDetailModel model, XElement xConMas, string userId)
        {
            // The model is serialised so its mbcloud element can be moved into the view.
            XElement xModel = model.Model2Xml<DataOutputCooperationViewDetailModel>();

            XElement xView = xConMas.Element("top").Element("views").Elements("view")
                .Where(x => x.Element("name").Value == model.PhysicalName).FirstOrDefault();
            if (xView.Element("mbcloud") != null)
                xView.Element("mbcloud").Remove();
            // Replaces the whole mbcloud element, so settings missing from the model are lost
            // rather than merged.
            xView.Add(xModel.Element("mbcloud"));
            // Saves on the caller's command, so it joins whatever transaction that command
            // carries.
            return SaveCooperationViewLayout(command, defTopOrg, xConMas, userId);
        }
        #endregion

        #region 共同分析画面（項目選択の保存）
        public int SaveCooperationViewFields(int defTopOrg, DataOutputCooperationViewDetailModel model, XElement xConMas, string userId, bool isClear = false)
        {
            XElement xModel = model.Model2Xml<DataOutputCooperationViewDetailModel>();

            XElement xView = xConMas.Element("top").Element("views").Elements("view")
                .Where(x => x.Element("name").Value == model.PhysicalName).FirstOrDefault();

            // Replaces the saved field list with the model's whole fields element. isClear leaves
            // the view without one.
            if (xView.Element("fields") != null)
            {
                xView.Element("fields").Remove();
            }
            if (!isClear)
            {
                xView.Add(xModel.Element("fields"));
            }

            return SaveCooperationViewLayout(defTopOrg, xConMas, userId);
        }
        #endregion

        public XElement GetCooperationViewXElement(DataOutputCooperationViewDetailModel model)
        {
            XElement xLayoutRoot = null;
            XElement xView = null;

            // The view name is expected as view_report_<defTopOrg>[_<n>], so the third
            // underscore-separated part is the template org id. Example: "view_report_42_3" gives
            // 42.
            int defTopOrg = Int32.Parse(model.PhysicalName.Split('_').ElementAt(2));
            // Reads only the cooperation-view layout column for that org.
            DataOutputLayout outputLayout = DataOutputLayoutManager.Select(
                cm,
                defTopOrg,
                new[] { DataOutputLayoutManager.FieldName.CooperationViewOutputLayout });

            if (outputLayout != null && !string.IsNullOrEmpty(outputLayout.CooperationViewOutputLayout))
            {
                xLayoutRoot = XElement.Parse(outputLayout.CooperationViewOutputLayout);
                // A stored layout that has no view with this name leaves xView null, which the
                // block below handles.
                xView = xLayoutRoot.Element("top").Element("views")
                    .Elements("view").Where(x => x.Element("name").Value == model.PhysicalName).FirstOrDefault();
            }
            else
            {
                // With no stored layout, a new root with an empty views list is started.
                xLayoutRoot = new XElement("conmas");
                xLayoutRoot.Add(new XElement("top", new XElement("views")));
            }
            if (xView == null)
            {
                // Creates the view entry when missing, so later callers always find one element
                // named after the view.
                xView = new XElement("view");
                xView.Add(new XElement("name", model.PhysicalName));
                xLayoutRoot.Element("top").Element("views").Add(xView);
            }
            // Returns the whole root rather than the view, so callers edit the view inside it and
            // save the root.
            return xLayoutRoot;
        }

        private int SaveCooperationViewLayout(int defTopOrg, XElement xConMas, string userId)
        {
            // Upserts the full XML as the org's cooperation-view layout, with one timestamp and
            // the machine name in both the register and update columns. Only that column is named,
            // so the manager and auto layouts are outside the field list.
            DateTime now = DateTime.Now;
            var dataOutputLayout = new DataOutputLayout
            {
                DefTopOrg = defTopOrg,
                SysRegistTerm = Environment.MachineName,
                SysRegistUser = userId,
                SysRegistTime = now,
                SysUpdateTerm = Environment.MachineName,
                SysUpdateUser = userId,
                SysUpdateTime = now
            };
            dataOutputLayout.CooperationViewOutputLayout = xConMas.ToString();
            return DataOutputLayoutManager.Upsert(cm, dataOutputLayout, new[] { DataOutputLayoutManager.FieldName.CooperationViewOutputLayout });
        }

        /// <summary>
        /// Does DataOutputLayoutManager.Upsert with given database command.
        /// </summary>
        /// <param name="command">The database command.</param>
        /// <param name="defTopOrg">The definition top's org.</param>
        /// <param name="xConMas">The root of output layout.</param>
        /// <param name="userId">The end user ID.</param>
        /// <returns>Result of Upsert.</returns>
        private int SaveCooperationViewLayout(DbCommand command, int defTopOrg, XElement xConMas, string userId)
        {
            DateTime now = DateTime.Now;
            var dataOutputLayout = new DataOutputLayout
            {
                DefTopOrg = defTopOrg,
                SysRegistTerm = Environment.MachineName,
                SysRegistUser = userId,
                SysRegistTime = now,
                SysUpdateTerm = Environment.MachineName,
                SysUpdateUser = userId,
                SysUpdateTime = now
            };
            dataOutputLayout.CooperationViewOutputLayout = xConMas.ToString();
            // Unlike the other overload, Upsert receives the caller's command instead of the
            // connection manager.
            return DataOutputLayoutManager.Upsert(command, dataOutputLayout, new[] { DataOutputLayoutManager.FieldName.CooperationViewOutputLayout });
        }

        #region 連携設定検証
        public bool IsValidMbCloudLinkageSettings(DataOutputCooperationViewDetailModel model, out List<(string key, string message)> modelErrors)
        {
            // Each error is a key/message pair, and an empty key marks an error not tied to one
            // form field.
            modelErrors = new List<(string, string)>();

            // Any value other than "1" skips every check and reports the settings as valid.
            if (model.MbCloudSetting.Enabled != "1")
            {
                // 連携しない設定の場合、設定値チェック不要
                return true;
            }

            // 文字コードはUTF-8のみ対応
            if (Encoding.GetEncoding(Int32.Parse(model.MbCloudSetting.Encoding)) != Encoding.UTF8)
            {
                // Reached when the codepage in Encoding names anything other than UTF-8.
                // Int32.Parse throws earlier when the text is not a number.
                model.MbCloudSetting.OpenDetailSetting = true;

                // Example: Encoding "932" gives a message that names shift_jis and utf-8.
                modelErrors.Add((key: "MbCloudSetting.Encoding",
                        message: string.Format(IRResource.MbCloudErrorMessageInvalidEncoding,
                                        Encoding.GetEncoding(Int32.Parse(model.MbCloudSetting.Encoding)).WebName,
                                        Encoding.UTF8.WebName)));
            }

            // データ管理オプションチェック
            string msgRequried = string.Empty;

            // データ管理名必須チェック
            if (string.IsNullOrEmpty(model.MbCloudSetting.DataStorageName))
            {
                // MSG_REQUIRED is formatted with the DataStorageName label, and the error is keyed
                // to that form field.
                msgRequried = string.Format(IRResource.MSG_REQUIRED, IRResource.DataStorageName);
            }

            if (!string.IsNullOrEmpty(msgRequried))
            {
                modelErrors.Add((key: "MbCloudSetting.DataStorageName", message: msgRequried));
            }

            // Only fields marked IsOutput are checked for the required keys, the field count and
            // duplicate names.
            var outputFields = model.Fields.Where(f => f.IsOutput).ToList();
            // Any name that does not split into exactly three parts is treated as a table view, so
            // a pin view also gets the rep_row_no requirement and key.
            var viewType = (model.PhysicalName.Split('_').Length == 3 ?
                CooperationViewInfo.CooperationViewType.Single : CooperationViewInfo.CooperationViewType.Table);
            if (viewType == CooperationViewInfo.CooperationViewType.Single)
            {
                // シンプルビュー
                if (!outputFields.Any(@field => @field.FieldPhysicalName == REQUIRED_FIELD_REP_TOP_ID))
                {
                    // If rep_top_id is not among the fields at all, FirstOrDefault yields null and
                    // this throws rather than reporting an error.
                    modelErrors.Add((string.Empty,
                        string.Format(IRResource.MbCloudErrorMessageRequiredItems, model.Fields.Where(@field => @field.FieldPhysicalName == REQUIRED_FIELD_REP_TOP_ID).FirstOrDefault().FieldDisplayName)));
                }
            }
            else if (viewType == CooperationViewInfo.CooperationViewType.Table)
            {
                // For table views, both missing names are gathered into one message and joined
                // with commas.
                var requiredFields = new List<string>();
                // テーブル帳票
                if (!outputFields.Any(@field => @field.FieldPhysicalName == REQUIRED_FIELD_REP_TOP_ID))
                {
                    requiredFields.Add(model.Fields.Where(@field => @field.FieldPhysicalName == REQUIRED_FIELD_REP_TOP_ID).FirstOrDefault().FieldDisplayName);
                }
                if (!outputFields.Any(@field => @field.FieldPhysicalName == REQUIRED_FIELD_REP_ROW_NO))
                {
                    requiredFields.Add(model.Fields.Where(@field => @field.FieldPhysicalName == REQUIRED_FIELD_REP_ROW_NO).FirstOrDefault().FieldDisplayName);
                }

                if (requiredFields.Count() > 0)
                {
                    modelErrors.Add((string.Empty, string.Format(IRResource.MbCloudErrorMessageRequiredItems, string.Join(",", requiredFields))));
                }
            }
            // 項目数制限チェック
            if (outputFields.Count() > 999)
            {
                // 999 output fields is the upper limit, so 1000 adds this error.
                modelErrors.Add((string.Empty, string.Format(IRResource.MbCloudErrorMessageOverFieldsLimit, 999)));
            }

            // 項目名重複チェック
            List<string> outputFiledNames = null;
            // ItemNameType "1" sends physical column names, anything else sends display names;
            // duplicates are checked on whichever names will actually be sent.
            if (model.MbCloudSetting.ItemNameType == "1")
            {
                outputFiledNames = outputFields.Select(@field => @field.FieldPhysicalName).ToList();
            }
            else
            {
                outputFiledNames = outputFields.Select(@field => @field.FieldDisplayName).ToList();
            }
            // Example: two output fields both shown as "Temp" with ItemNameType "0" raise the
            // duplicate error, even though their physical names differ.
            var duplicateFields = outputFiledNames
                .GroupBy(fieldName => fieldName)
                .Where(g => g.Count() > 1)
                .Select(g => g.Key)
                .ToList();
            if (duplicateFields.Any())
            {
                modelErrors.Add((string.Empty, IRResource.MbCloudErrorMessageDuplicatedFieldName));
            }

            if (modelErrors.Any())
            {
                return false;
            }
            return true;
        }
        #endregion

        #region モーションボードクラウド連携設定送信
        public void CreateOrReplaceMbCloudSnapshot(DataOutputCooperationViewDetailModel model, string useId, out string errorMessage)
        {
            // The client is created for the given user id.
            var client = new ConMasMbCloudApiManager(this.cm, useId);
            // Without a configured linkage, errorMessage is set and the method returns before any
            // API call.
            if (!client.IsConfigured)
            {
                errorMessage = IRResource.MSG_SEND_FAILED + string.Format(IRResource.MessageNotExistFor, IRResource.MotionBoardCloudLinkageSetting);
                return;
            }

            var snapshotDefParams = new SnapshotDefParams();
            // Overwrite maps to "overwrite" and anything else to "never". ReplicationType is
            // always "update".
            if (model.MbCloudSetting.Overwrite)
            {
                snapshotDefParams.OverwriteMode = "overwrite";
            }
            else
            {
                snapshotDefParams.OverwriteMode = "never";
            }
            snapshotDefParams.ReplicationType = "update";
            string conmasDatasource = new ConMasUtility(cm).GetMstCommonValue("MB_SETTING", "DATASOURCE_NAME", string.Empty);
            
            // Falls back to the library default datasource name when MB_SETTING has none.
            snapshotDefParams.SharedCSVPath = !string.IsNullOrEmpty(conmasDatasource) ? conmasDatasource : MbCloudConstants.MB_CLOUD_DATASOURCE_DEFAULT_NAME;

            var viewType = (model.PhysicalName.Split('_').Length == 3 ?
                CooperationViewInfo.CooperationViewType.Single : CooperationViewInfo.CooperationViewType.Table);

            var outputFields = model.Fields.Where(f => f.IsOutput).ToList();
            // Items are added in the order of model.Fields, for output fields only, and named the
            // same way as in the duplicate check of IsValidMbCloudLinkageSettings.
            foreach (var field in outputFields)
            {
                var param = new SnapshotDefParamsItem()
                {
                    Name = model.MbCloudSetting.ItemNameType == "1" ? field.FieldPhysicalName : field.FieldDisplayName,
                    Type = client.GetMbCloudDataType(field.DataType)
                };
                // rep_top_id, plus rep_row_no for table views, become update keys, matching the
                // required fields checked in IsValidMbCloudLinkageSettings.
                bool isKey = (viewType == CooperationViewInfo.CooperationViewType.Single && field.FieldPhysicalName == REQUIRED_FIELD_REP_TOP_ID)
                    || (viewType == CooperationViewInfo.CooperationViewType.Table
                        && (field.FieldPhysicalName == REQUIRED_FIELD_REP_TOP_ID || field.FieldPhysicalName == REQUIRED_FIELD_REP_ROW_NO));
                // bool.ToString gives "True" or "False", and ToLower turns it into "true" or
                // "false".
                param.UpdateKey = isKey.ToString().ToLower();

                snapshotDefParams.Items.Add(param);
            }

            // Cleared before the call, so a successful send leaves an empty message.
            errorMessage = string.Empty;
            try
            {
                client.CreateDefReplication(client.EndpointCreateDefReplication, model.MbCloudSetting.DataStorageName, snapshotDefParams);
            }
            catch (Wellarix.BrilaTra.Common.Linkage.MbCloud.MbCloudApiFailureException ex)
            {
                // This code means a snapshot with this name already exists. The method returns
                // without rethrowing and with errorMessage empty, and flags the model so the
                // screen can ask before overwriting.
                if (ex.Code == "E-MOTION-BOARD-00380")
                {
                    model.MbCloudSetting.ExistsSnapshot = true;
                    // Uses the datasource name that was actually sent.
                    model.MbCloudSetting.MessageConfirmOverwrite = string.Format(IRResource.MbCloudConrimMessageOverwrite, snapshotDefParams.SharedCSVPath, model.MbCloudSetting.DataStorageName);
                    return;
                }
                else if (ex.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    // A 401 response maps to the credential error message.
                    errorMessage = IRResource.MbCloudApiCredentialError;
                }
                else if (ex.StatusCode == System.Net.HttpStatusCode.BadRequest)
                {
                    // A 400 response appends the response body to the message, while 404 and any
                    // other status give only the status number.
                    errorMessage = string.Format(IRResource.MbCloudApiCreateSnapshotError, (int)ex.StatusCode) + " body:" + ex.Content;
                }
                else if (ex.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    errorMessage = string.Format(IRResource.MbCloudApiCreateSnapshotError, (int)ex.StatusCode);
                }
                else
                {
                    errorMessage = string.Format(IRResource.MbCloudApiCreateSnapshotError, (int)ex.StatusCode);
                }
                // Other failures set errorMessage and are still rethrown, so callers get both the
                // message and the exception.
                throw;
            }
        }
        #endregion

        /// <summary>
        /// モーションボードクラウドの日付時刻フォーマットを返却
        /// </summary>
        /// <param name="xConMas"></param>
        /// <param name="viewPhysicalName"></param>
        /// <returns></returns>
        public string GetDateTimeFormatFromMbCloudSettings(XElement xConMas, string viewPhysicalName)
        {
            // Gives the date-time format used for the named view: a stored dateTimeFormat wins,
            // even when empty, and otherwise the MB_SETTING value or the built-in default is used.
            XElement xView = xConMas.Element("top").Element("views").Elements("view")
                .Where(x => x.Element("name").Value == viewPhysicalName).FirstOrDefault();

            // The common setting is read on every call, even when a stored format is returned.
            string dateTimeFormat = new ConMasUtility(cm).GetMstCommonValue("MB_SETTING", "DATETIME_FORMAT", string.Empty);

            // The same order as SetSavedCooperationViewItems: a stored format, then MB_SETTING,
            // then the built-in default.
            if (xView.Element("mbcloud") == null
                || xView.Element("mbcloud").Element("dateTimeFormat")?.Value == null)
            {
                // 定義済みのモーションボードクラウド連携設定がない場合
                // または、日時の書式が保存されていない場合
                return !string.IsNullOrEmpty(dateTimeFormat) ? 
                    dateTimeFormat : DEFAULT_MOTIONBOARD_DATETIME_FORMAT;
            }
            else
            {
                // 日時の書式が保存されている場合
                return xView.Element("mbcloud").Element("dateTimeFormat").Value;
            }
        }
        #endregion
    }
}
