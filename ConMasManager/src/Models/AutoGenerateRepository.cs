/*
 * Lists record-book definitions for a paged, filterable screen, loads single definitions, reports
 * and sheets for detail views, and builds blank import templates from the XML stored with each
 * definition. Every method makes its own command on the connection from the shared
 * ConnectionManager field, builds SQL text from string pieces plus named parameters, and maps
 * DataTable rows onto model objects. GetDefIndexList counts matching rows first and then fetches
 * one page with the same WHERE and EXISTS text, and after that runs one label query per page row.
 * The three template builders all start from GetDefGenerateXData and walk top, sheets and clusters
 * in the stored XML. The numbering methods draw values from database sequences, and RegistReport
 * opens the connection when needed and hands the XML to ReportRegist.
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace ConMasManager.Models
{
    /// <summary>
    /// 記録書自動生成リポジトリクラス
    /// </summary>
    [Serializable]
    public class AutoGenerateRepository
    {
        // DBコネクション管理
        protected ConnectionManager cm;

        /// <summary>
        /// Keeps the given ConnectionManager for the life of the object. Every method below asks it
        /// for a connection through GetConnection, so all queries from one repository instance go
        /// through whatever connection this manager hands out.
        /// </summary>
        public AutoGenerateRepository(ConnectionManager cm)
        {
            this.cm = cm;
        }

        /// <summary>
        /// 記録書一覧情報取得
        /// </summary>
        /// <param name="model">検索条件</param>
        /// <param name="userId">ログインユーザID</param>
        /// <param name="locale">ロケール情報</param>
        public PaginatedList<DefTopSelect> GetDefIndexList(AutoGenerateIndexModel model, string userId, string locale
            , List<int> tops = null)
        {

            // Builds one WHERE fragment in sql while passing cmd to the helpers that add
            // conditions, wraps it in the base list query, runs it once as a count and once as a
            // page, and then loads the labels of each page row. tops drives both the checked-state
            // filter and the SelectTop flag on each row. Passing null means no row is selected.
            try
            {
                // This one command object is reused for the count query, the page query and the
                // label queries. Anything bound on it before the page query is still bound when
                // the page query runs.
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();
                // Starts with no parameters before cmd is handed to the WHERE helpers below, so
                // only values bound during this call are present.
                cmd.Parameters.Clear();

                // SQL文字列
                string sql = string.Empty;

                // 記録書リポジトリ
                DefReportRepository defRepository = new DefReportRepository(cm);

                // ラベルWHERE句
                sql += defRepository.GetLabelWhere(cmd, model.LabelID, userId,
                    model.IsAllRevision, model.IsLabelUnderSearch);

                // 非表示は含めない
                sql += " AND A.PUBLIC_STATUS <> 0";

                #region 公開状態

                // PublicStatus arrives as text. Empty or "-1" means any status. Any other value
                // must parse as an int, so text such as "abc" makes int.Parse throw and the whole
                // call fail. For example, "2" adds " AND A.PUBLIC_STATUS = :PUBLIC_STATUS" with 2
                // bound.
                if (!string.IsNullOrEmpty(model.PublicStatus) && model.PublicStatus != "-1")
                {
                    // The earlier " AND A.PUBLIC_STATUS <> 0" stays in force, so a PublicStatus of
                    // "0" combines both conditions and matches no row at all.
                    sql += " AND A.PUBLIC_STATUS = :PUBLIC_STATUS";
                    cmd.Parameters.Add(DbFactory.CreateParameter("PUBLIC_STATUS", int.Parse(model.PublicStatus)));
                }

                #endregion

                #region 記録書種別

                // Report types are 1 for sheet, 2 for set and 3 for book. The IDs come from fixed
                // integers, so they are joined into the IN list directly.
                if (model.ReportTypeSheet || model.ReportTypeSet || model.ReportTypeBook)
                {
                    // Example: with sheet and book ticked and set not ticked, the list becomes [1,
                    // 3] and the clause becomes " AND A.REPORT_TYPE IN (1,3)".
                    List<int> reportTypes = new List<int>();

                    if (model.ReportTypeSheet)
                    {
                        reportTypes.Add(1);
                    }
                    if (model.ReportTypeSet)
                    {
                        reportTypes.Add(2);
                    }
                    if (model.ReportTypeBook)
                    {
                        reportTypes.Add(3);
                    }

                    // 文字列に変換して条件セットを作る
                    sql += " AND A.REPORT_TYPE IN (" + string.Join(",", reportTypes) + ")";
                }
                else
                {
                    // 全部落とす不正条件
                    sql += " AND A.REPORT_TYPE NOT IN (1,2,3)";
                }

                #endregion

                #region 検索条件

                // 検索条件はセットアップ無しの場合があるため、即時初期化を行う 
                if (model.SearchInfo == null) model.SearchInfo = new ReportSearch();

                // WHERE句の生成
                sql += model.SearchInfo.GetDefinisitonSearchWhere(cmd);

                #endregion

                // 自動作成を行っている記録書が対象
                sql += " AND A.AUTO_GEN = 1";

                // 非表示は含めない
                sql += " AND A.PUBLIC_STATUS <> '0'";

                // ソート条件
                string sortColumn = Regex.Replace(model.SortColumn ?? string.Empty, "[^A-Za-z0-9_]", string.Empty);
                // Only letters, digits and underscores survive in the sort column, and the
                // direction is always exactly ASC or DESC. For example, "DEF_TOP_NAME; x" becomes
                // "A.DEF_TOP_NAMEx ASC".
                string sortDirection = string.Equals((model.SortDirection ?? string.Empty).Trim(), "DESC", StringComparison.OrdinalIgnoreCase) ? "DESC" : "ASC";
                // sort is used only in the ORDER BY of the page query and never in the count
                // query. The stripped column name must still be a column of the base query's A
                // table. An empty SortColumn leaves only "A." before the direction.
                string sort = "A." + sortColumn + " " + sortDirection;
                // This compares the raw SortColumn, not the stripped one, so the extra revision
                // and update-time keys are added only for an exact "DEF_TOP_ORG".
                if (model.SortColumn == "DEF_TOP_ORG")
                {
                    // 記録書IDでソートする場合にはリビジョンでもソートする
                    sort += ",A.REV_NO DESC ,A.SYS_UPDATE_TIME DESC";
                }

                // GetListBaseQuery turns sql into the full list query for this user and locale.
                // The count text and the page text both append further text straight after it, and
                // exQryStr starts with " AND", so the base query has to end where one more WHERE
                // condition can follow.
                string baseQryStr = defRepository.GetListBaseQuery(sql, userId, locale);

                // Holds the total number of rows that match every filter. It is handed to
                // PaginatedList together with PageIndex and PageSize, and the page bounds come
                // from that object.
                int count = 0;
                StringBuilder sb = new StringBuilder();

                sb.Clear();
                // The count query wraps the whole base query plus the EXISTS filter in a derived
                // table, so COUNT(1) counts exactly the rows that the page query can draw from.
                sb.Append(" SELECT COUNT(1) AS RECORD_COUNT FROM");
                sb.Append(" (");
                // baseQryStr still holds its {0} slot at this point. The slot is filled only when
                // the whole count text is formatted below.
                sb.Append(baseQryStr);

                // Stays empty when CheckedStateValue is neither "0" nor "1", so neither query gets
                // a selection filter and every row can appear.
                string exQryStr = string.Empty;
                // "0" keeps only definitions in tops and "1" keeps only those not in tops. Any
                // other value applies no selection filter. Filtering in SQL keeps the total count
                // and the paging offsets in line with the filtered rows.
                if (model.CheckedStateValue == "0")
                {
                    // Example: tops [5, 9] gives " AND  EXISTS (...)" over IDs 5 and 9. A null or
                    // empty tops gives " AND 1 = 0", so the count is 0 and the page is empty.
                    exQryStr = CreateExistsQuery(tops, "def", true);
                }
                else if (model.CheckedStateValue == "1")
                {
                    // With a null or empty tops this returns an empty string, so no row is
                    // excluded and every row counts as not selected.
                    exQryStr = CreateExistsQuery(tops, "def", false);
                }
                // exQryStr goes inside the parentheses, so the EXISTS test joins the conditions of
                // the base query before the derived table is closed.
                sb.Append(exQryStr);

                sb.Append(" ) t1");

                // The base query has a {0} slot for extra select columns. The count query fills it
                // with nothing, and the list query fills it with the column list below. Any other
                // literal brace in the base query would have to be doubled to survive
                // string.Format.
                cmd.CommandText = string.Format(sb.ToString(), string.Empty);


                // 総数を取得
                using (DataTable dataTable = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    // The count query returns a single row whose first cell holds the record
                    // count.
                    count = int.Parse(dataTable.Rows[0][0].ToString());
                }

                // ページングを行った一覧情報の生成
                PaginatedList<DefTopSelect> paginatedList = new PaginatedList<DefTopSelect>(
                    count,
                    model.PageIndex,
                    model.PageSize);

                // A fresh builder collects the extra select columns that fill the {0} slot of the
                // base query. Each piece starts with a comma, so the slot must come after at least
                // one column that the base query already selects.
                sb = new StringBuilder();
                sb.Clear();

                // A null name becomes an empty string here. The row mapping later shows blank
                // names as "...".
                sb.Append("       ,COALESCE(A.DEF_TOP_NAME, '') AS DEF_TOP_NAME");

                // A row with no DEF_TOP_ORG falls back to its own DEF_TOP_ID. For example, a row
                // with ID 12 and a null origin reports origin 12, so int.Parse below always
                // receives a value.
                sb.Append("       ,COALESCE(A.DEF_TOP_ORG, A.DEF_TOP_ID) AS DEF_TOP_ORG");
                // A null revision is read as 1, so the int.Parse of REV_NO in the row mapping
                // never meets an empty value.
                sb.Append("       ,COALESCE(A.REV_NO, 1) AS REV_NO");
                sb.Append("       ,COALESCE(A.DEF_TOP_ORG, A.DEF_TOP_ID) AS DEF_TOP_ORG");
                sb.Append("       ,COALESCE(A.REV_NO, 1) AS REV_NO");
                sb.Append("       ,A.TOP_REMARKS1");

                // AUTO_GEN is returned as the raw code, and the next column turns the same code
                // into a display name through a CASE expression built from the AutoGenOptions
                // enum.
                sb.Append("       ,A.AUTO_GEN");

                // 自動作成値
                sb.Append("      ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(AutoGenOptions), "A.AUTO_GEN", false) + " AS AUTO_GEN_NAME");

                // Both registration and update users come back twice: the name stored on the row
                // under the _ORG alias and the name from the joined user tables C and D. Both are
                // later passed to GetUserNameDisplay together with the user ID.
                sb.Append("       ,A.SYS_REGIST_TIME");
                sb.Append("       ,A.SYS_REGIST_USER");
                sb.Append("       ,A.SYS_REGIST_USER_NAME AS SYS_REGIST_USER_NAME_ORG");
                sb.Append("       ,C.USER_NAME AS SYS_REGIST_USER_NAME");
                sb.Append("       ,A.SYS_UPDATE_TIME");
                sb.Append("       ,A.SYS_UPDATE_USER");
                sb.Append("       ,A.SYS_UPDATE_USER_NAME AS SYS_UPDATE_USER_NAME_ORG");
                sb.Append("       ,D.USER_NAME AS SYS_UPDATE_USER_NAME");
                // t3 is joined in the base query. COALESCE turns a missing rights row into 0 for
                // both update and delete, so the row mapping always reads a value.
                sb.Append("       ,COALESCE(t3.role_update, 0) as ROLE_UPDATE");
                sb.Append("       ,COALESCE(t3.role_delete, 0) as ROLE_DELETE");

                // ﾛｯｸフラグ
                sb.Append("       ,CASE COALESCE(t4.user_id, '0') WHEN '0' THEN '0' ELSE '1' END  as LOCKED");

                // 今月フラグ
                sb.Append("       ,CASE COALESCE(cur.def_top_id, '0') WHEN '0' THEN '0' ELSE '1' END  as CURRENT_FLG");

                // The same EXISTS clause is appended here as in the count query, so the page is
                // cut from the same set that was counted.
                cmd.CommandText = string.Format(baseQryStr, sb.ToString()) + exQryStr
                    + " ORDER BY " + sort
                    + " OFFSET " + paginatedList.FromIndex
                    + " limit " + paginatedList.ToIndex;

                // Rows are collected in the order the page query returned them, which is the ORDER
                // BY built from the sort column and direction.
                List<DefTopSelect> result = new List<DefTopSelect>();
                // The page query runs on cmd with every parameter from the count query still
                // bound, because both texts contain the same WHERE placeholders.
                using (DataTable dataTable = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    // 一覧情報バインド
                    foreach (DataRow dr in dataTable.Rows)
                    {

                        // Each row is mapped into a DefTopWithLabel. Its labels list stays empty
                        // until the label query below fills it.
                        DefTopWithLabel defTopWithLabel = new DefTopWithLabel();
                        // DEF_TOP_ID and AUTO_GEN come straight from the table without COALESCE,
                        // so a null in either makes int.Parse throw. Origin and revision are
                        // already covered by the COALESCE in the select list.
                        defTopWithLabel.def_top_id = int.Parse(dr["DEF_TOP_ID"].ToString());
                        // A blank or whitespace-only name is shown as "...", so the row still has
                        // something to click.
                        defTopWithLabel.def_top_name = string.IsNullOrEmpty(dr["DEF_TOP_NAME"].ToString().Trim()) ? "..." : dr["DEF_TOP_NAME"].ToString();
                        defTopWithLabel.def_top_org = int.Parse(dr["DEF_TOP_ORG"].ToString());
                        defTopWithLabel.rev_no = int.Parse(dr["REV_NO"].ToString());
                        // A null TOP_REMARKS1 arrives as DBNull, and DBNull.ToString gives an
                        // empty string, so the field is never null.
                        defTopWithLabel.top_remarks1 = dr["TOP_REMARKS1"].ToString();

                        defTopWithLabel.auto_gen = int.Parse(dr["AUTO_GEN"].ToString());

                        // 自動作成値
                        defTopWithLabel.auto_gen_name = dr["AUTO_GEN_NAME"].ToString();

                        // 登録時刻
                        defTopWithLabel.sys_regist_time = DateTime.Parse(dr["SYS_REGIST_TIME"].ToString());
                        // 登録者ユーザ
                        defTopWithLabel.sys_regist_user = dr["SYS_REGIST_USER"].ToString();
                        // 登録者ユーザ名
                        defTopWithLabel.sys_regist_user_name = ConMasUtility.GetUserNameDisplay(
                            dr["SYS_REGIST_USER_NAME_ORG"].ToString(),
                            dr["SYS_REGIST_USER_NAME"].ToString(),
                            defTopWithLabel.sys_regist_user);

                        // 更新時刻
                        defTopWithLabel.sys_update_time = DateTime.Parse(dr["SYS_UPDATE_TIME"].ToString());
                        // 更新ユーザ
                        defTopWithLabel.sys_update_user = dr["SYS_UPDATE_USER"].ToString();
                        // 更新ユーザ名
                        defTopWithLabel.sys_update_user_name = ConMasUtility.GetUserNameDisplay(
                            dr["SYS_UPDATE_USER_NAME_ORG"].ToString(),
                            dr["SYS_UPDATE_USER_NAME"].ToString(),
                            defTopWithLabel.sys_update_user);

                        // 編集アカウント取得
                        defTopWithLabel.role_delete = dr["ROLE_DELETE"].ToString();
                        defTopWithLabel.role_update = dr["ROLE_UPDATE"].ToString();

                        // 固定表示情報初期化
                        defTopWithLabel.locked = dr["LOCKED"].ToString();
                        // CURRENT_FLG is "1" when the cur join in the base query found a row for
                        // this definition and "0" otherwise. LOCKED follows the same pattern with
                        // the t4 join.
                        defTopWithLabel.CurrentFlg = dr["CURRENT_FLG"].ToString();

                        #region 選択済み状態判定

                        // A row is marked selected when its def_top_id appears anywhere in tops. A
                        // null tops leaves every row unselected.
                        if (tops != null && tops.Where(child => child.Equals(defTopWithLabel.def_top_id)).Count() > 0)
                        {
                            // The selected flag is stored with the row. It drives the in-memory
                            // filter below and reaches the caller through the page data.
                            result.Add(new DefTopSelect(true, defTopWithLabel));
                        }
                        else
                        {
                            result.Add(new DefTopSelect(false, defTopWithLabel));
                        }

                        #endregion
                    }
                }

                // One label query is reused for every row. The parameters are cleared inside the
                // loop, so only DEF_TOP_ID is bound from here on.
                cmd.CommandText = "SELECT B.* FROM  DEF_LABEL     AS A "
                        + "     ,MST_LABEL_DEF AS B"
                        + " WHERE A.MST_LABEL_ID = B.MST_LABEL_ID "
                        + " AND  A.DEF_TOP_ID   = :DEF_TOP_ID"
                        + " ORDER BY B.DIPLAY_NUMBER";
                // 一覧情報分ラベル情報を生成する

                // 選択状態でフィルタ
                if (model.CheckedStateValue == "0")
                {
                    // Applies the same checked-state rule in memory. The page query already
                    // filtered with the same tops, so no page row is dropped here, and the page
                    // size and total count stay in line.
                    result = result.Where(child => child.SelectTop).ToList();
                }
                else if (model.CheckedStateValue == "1")
                {
                    result = result.Where(child => !child.SelectTop).ToList();
                }

                // One label query runs for each row left in result, so a page of N rows makes N
                // more round trips to the database.
                foreach (DefTopSelect defTopSelect in result)
                {
                    // The ID is bound as an int to the :DEF_TOP_ID placeholder of the label SQL,
                    // which is the only placeholder that text contains.
                    DbParameter kdbp1 = DbFactory.CreateParameter("DEF_TOP_ID",
                                                                   defTopSelect.defTops.def_top_id);
                    // Clearing first drops the parameters from the list query, whose placeholders
                    // are not in this label SQL.
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(kdbp1);

                    // Label rows come back ordered by DIPLAY_NUMBER, so each row's labels are
                    // attached in display order.
                    using (DataTable dataTable = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        foreach (DataRow dr in dataTable.Rows)
                        {
                            mst_label_def tmpLabel = new mst_label_def();
                            // MST_LABEL_ID and DIPLAY_NUMBER are parsed as int and must not be
                            // null. The text columns read as empty strings when null.
                            tmpLabel.mst_label_id = int.Parse(dr["MST_LABEL_ID"].ToString());
                            // A null parent label is mapped to Common.PATH_ROOT, which marks a
                            // top-level label.
                            tmpLabel.upper_label_id = dr["UPPER_LABEL_ID"] == System.DBNull.Value ? Common.PATH_ROOT : int.Parse(dr["UPPER_LABEL_ID"].ToString());
                            tmpLabel.label_name = dr["LABEL_NAME"].ToString();
                            tmpLabel.label_id_path = dr["LABEL_ID_PATH"].ToString();
                            tmpLabel.label_name_path = dr["LABEL_NAME_PATH"].ToString();
                            // A null icon is mapped to Common.LABEL_NOT_ICON rather than left as
                            // null.
                            tmpLabel.label_icon_id = dr["LABEL_ICON_ID"] == System.DBNull.Value ? Common.LABEL_NOT_ICON : int.Parse(dr["LABEL_ICON_ID"].ToString());
                            tmpLabel.label_back_color = dr["LABEL_BACK_COLOR"].ToString();
                            tmpLabel.label_fore_color = dr["LABEL_FORE_COLOR"].ToString();
                            tmpLabel.label_remarks = dr["LABEL_REMARKS"].ToString();
                            tmpLabel.diplay_number = int.Parse(dr["DIPLAY_NUMBER"].ToString());
                            // The label is added to the row object held in result, and that same
                            // list becomes the page data below.
                            defTopSelect.defTops.labels.Add(tmpLabel);
                        }
                    }
                }

                // The page data is the filtered result, with its labels attached.
                paginatedList.SetDataSource(result.AsQueryable());
                return paginatedList;
            }
            catch (Exception ex)
            {
                // Any failure while building, running or mapping the queries is passed on to the
                // caller, and nothing is recovered here. The other methods end the same way.
                throw ex;
            }
        }

        /// <summary>
        /// Exists句の作成
        /// </summary>
        /// <param name="tops">記録書IDリスト</param>
        /// <param name="mode">検索種別</param>
        /// <param name="exsistFlg">記録書情報有無</param>
        /// <returns>Exists句(AND含む)</returns>
        private string CreateExistsQuery(List<int> tops, string mode, bool exsistFlg)
        {
            // Returns a fragment that starts with " AND", so it can be appended straight after
            // other conditions. mode only chooses between two fixed column names and is never
            // written into the SQL. Only the int IDs from tops go into the text.
            try
            {
                // A null or empty tops list selects nothing, so the existence filter matches no
                // row and the not-exists filter adds no condition at all.
                if (tops == null)
                {
                    // Example: a null tops with exsistFlg true gives " AND 1 = 0", a condition
                    // that no row meets. With exsistFlg false it gives an empty string.
                    return exsistFlg ? " AND 1 = 0" : string.Empty;
                }

                // An empty list is handled exactly like null.
                if (tops.Count == 0)
                {
                    return exsistFlg ? " AND 1 = 0" : string.Empty;
                }

                string field = string.Empty;
                // "def" tests A.def_top_id; any other mode tests A.rep_top_id.
                if (mode == "def")
                {
                    field = "A.def_top_id";
                }
                else
                {
                    field = "A.rep_top_id";
                }

                // exsTex is "NOT" for the not-exists form and empty otherwise. It fills the {0}
                // slot below.
                string exsTex = string.Empty;

                if (!exsistFlg)
                {
                    exsTex = "NOT";
                }

                string union = string.Empty;

                StringBuilder sb = new StringBuilder();
                sb.Clear();
                // Placeholder {0} takes "NOT" or nothing, and {1} takes the column. For example,
                // tops [5, 9] with exsistFlg false give " AND NOT EXISTS ( SELECT 1 FROM ( SELECT
                // 5 AS TOP_ID UNION SELECT 9 AS TOP_ID ) TBL WHERE A.def_top_id = tbl.TOP_ID )".
                sb.Append(" AND {0} EXISTS ( SELECT 1 FROM");
                sb.Append(" (");

                // The IDs are written in list order. Each one becomes a single-row SELECT inside
                // the derived table TBL.
                foreach (int tp in tops)
                {
                    sb.Append(union);

                    sb.Append(" SELECT");
                    sb.Append(" ");
                    // Only int values are written into the SQL text, as digits.
                    sb.Append(tp.ToString());
                    sb.Append(" AS TOP_ID");

                    // The separator is empty before the first row and " UNION" before every later
                    // row. UNION also removes duplicate IDs.
                    union = " UNION";
                }

                // The condition names the alias as tbl while the derived table is named TBL.
                // Unquoted identifiers are not case-sensitive in SQL, so both refer to the same
                // alias.
                sb.Append(" ) TBL WHERE {1} = tbl.TOP_ID )");

                // string.Format fills only {0} and {1}. The text holds no other braces, and the
                // IDs are plain digits, so nothing else is replaced. With exsistFlg true, {0}
                // becomes empty and leaves "AND  EXISTS".
                return string.Format(sb.ToString(), exsTex, field);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// ラベルツリー情報取得
        /// </summary>
        /// <returns>ラベル情報</returns>
        public List<Label> GetLabelLevel(string searchString, string defRepFlg)
        {
            // Returns the hierarchy label tree for either definitions or reports. defRepFlg must
            // not be null, because Equals is called on it. The empty second argument and
            // searchString are passed to LabelList unchanged.
            try
            {
                // ラベル（階層表示）
                LabelList labelList = new LabelList(this.cm);
                // "def" returns definition labels; any other value returns report labels.
                if (defRepFlg.Equals("def"))
                {
                    return labelList.GetLabelDefList(LabelList.LabelMode.Hierarchy, "", searchString);
                }
                else
                {
                    return labelList.GetLabelRepList(LabelList.LabelMode.Hierarchy, "", searchString);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// ラベルナビ情報取得
        /// </summary>
        /// <returns>ラベル情報</returns>
        public List<Label> GetLabelNavi(string searchString)
        {
            // Same call as the definition branch of GetLabelLevel, but it asks LabelList for
            // Navigation mode instead of Hierarchy.
            try
            {
                // ラベル(ナビゲーション)取得
                LabelList labelList = new LabelList(this.cm);
                return labelList.GetLabelDefList(LabelList.LabelMode.Navigation, "", searchString);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region 記録書チェック処理

        /// <summary>
        /// トップ情報取得
        /// </summary>
        /// <param name="defTopIds">記録書IDリスト</param>
        /// <returns>topテーブルリスト</returns>
        public List<def_top> FindTopList(List<int> defTopIds, string userId)
        {
            // Loads one def_top for each matching ID, together with the names of the registering
            // and updating users. IDs that match no row are simply absent from the result. With no
            // ORDER BY, the order of the rows is whatever the database returns.
            try
            {

                List<def_top> resultList = new List<def_top>();

                // No parameters are bound. The whole query is literal text, with the int IDs
                // joined into it.
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();

                // defTopIds must hold at least one ID, because the IDs are joined straight into
                // the IN list.
                string tops = string.Join(",", defTopIds);

                // 記録書情報(結線情報取得)
                StringBuilder sb = new StringBuilder();
                sb.Clear();
                sb.Append(" SELECT");
                sb.Append("  t1.DEF_TOP_ID");
                sb.Append(" ,t1.DEF_TOP_NAME");
                sb.Append(" ,t1.TOP_REMARKS_NAME1");
                sb.Append(" ,t1.TOP_REMARKS_NAME2");
                sb.Append(" ,t1.TOP_REMARKS_NAME3");
                sb.Append(" ,t1.TOP_REMARKS_NAME4");
                sb.Append(" ,t1.TOP_REMARKS_NAME5");
                sb.Append(" ,t1.TOP_REMARKS_NAME6");
                sb.Append(" ,t1.TOP_REMARKS_NAME7");
                sb.Append(" ,t1.TOP_REMARKS_NAME8");
                sb.Append(" ,t1.TOP_REMARKS_NAME9");
                sb.Append(" ,t1.TOP_REMARKS_NAME10");
                sb.Append(" ,t1.TOP_REMARKS1");
                sb.Append(" ,t1.TOP_REMARKS2");
                sb.Append(" ,t1.TOP_REMARKS3");
                sb.Append(" ,t1.TOP_REMARKS4");
                sb.Append(" ,t1.TOP_REMARKS5");
                sb.Append(" ,t1.TOP_REMARKS6");
                sb.Append(" ,t1.TOP_REMARKS7");
                sb.Append(" ,t1.TOP_REMARKS8");
                sb.Append(" ,t1.TOP_REMARKS9");
                sb.Append(" ,t1.TOP_REMARKS10");
                sb.Append(" ,t1.SYS_REGIST_TERM");
                sb.Append(" ,t1.SYS_REGIST_USER");
                sb.Append(" ,t1.SYS_REGIST_TIME");
                sb.Append(" ,t1.SYS_UPDATE_TERM");
                sb.Append(" ,t1.SYS_UPDATE_USER");
                sb.Append(" ,t1.SYS_UPDATE_TIME");
                // User names come from left joins on mst_user. A user ID with no user row gives an
                // empty name rather than dropping the definition.
                sb.Append(" ,t11.user_name as SYS_REGIST_USER_NAME");
                sb.Append(" ,t12.user_name as SYS_UPDATE_USER_NAME");
                sb.Append(" From");
                sb.Append("  DEF_TOP t1 ");
                sb.Append("             Left Join mst_user t11 On t1.sys_regist_user = t11.user_id");
                sb.Append("             Left Join mst_user t12 On t1.sys_update_user = t12.user_id");
                // Example: IDs [3, 7] give " WHERE t1.DEF_TOP_ID IN (3,7)". A repeated ID in the
                // list still yields its row only once.
                sb.Append(" WHERE t1.DEF_TOP_ID IN (" + tops + ")");

                cmd.CommandText = sb.ToString();
                using (DataTable dataTable = CommandUtility.GetDataSet(cmd).Tables[0])
                {

                    // 一覧情報バインド
                    foreach (DataRow dr in dataTable.Rows)
                    {

                        def_top defTop = new def_top();

                        // DEF_TOP_ID and both timestamps are parsed, so a null in any of them
                        // throws. Every other column is copied as text, with null read as an empty
                        // string.
                        defTop.def_top_id = int.Parse(dr["DEF_TOP_ID"].ToString());
                        defTop.def_top_name = dr["DEF_TOP_NAME"].ToString();
                        defTop.top_remarks_name1 = dr["TOP_REMARKS_NAME1"].ToString();
                        defTop.top_remarks_name2 = dr["TOP_REMARKS_NAME2"].ToString();
                        defTop.top_remarks_name3 = dr["TOP_REMARKS_NAME3"].ToString();
                        defTop.top_remarks_name4 = dr["TOP_REMARKS_NAME4"].ToString();
                        defTop.top_remarks_name5 = dr["TOP_REMARKS_NAME5"].ToString();
                        defTop.top_remarks_name6 = dr["TOP_REMARKS_NAME6"].ToString();
                        defTop.top_remarks_name7 = dr["TOP_REMARKS_NAME7"].ToString();
                        defTop.top_remarks_name8 = dr["TOP_REMARKS_NAME8"].ToString();
                        defTop.top_remarks_name9 = dr["TOP_REMARKS_NAME9"].ToString();
                        defTop.top_remarks_name10 = dr["TOP_REMARKS_NAME10"].ToString();
                        defTop.top_remarks1 = dr["TOP_REMARKS1"].ToString();
                        defTop.top_remarks2 = dr["TOP_REMARKS2"].ToString();
                        defTop.top_remarks3 = dr["TOP_REMARKS3"].ToString();
                        defTop.top_remarks4 = dr["TOP_REMARKS4"].ToString();
                        defTop.top_remarks5 = dr["TOP_REMARKS5"].ToString();
                        defTop.top_remarks6 = dr["TOP_REMARKS6"].ToString();
                        defTop.top_remarks7 = dr["TOP_REMARKS7"].ToString();
                        defTop.top_remarks8 = dr["TOP_REMARKS8"].ToString();
                        defTop.top_remarks9 = dr["TOP_REMARKS9"].ToString();
                        defTop.top_remarks10 = dr["TOP_REMARKS10"].ToString();
                        defTop.sys_regist_term = dr["SYS_REGIST_TERM"].ToString();
                        defTop.sys_regist_user = dr["SYS_REGIST_USER"].ToString();
                        defTop.sys_regist_time = DateTime.Parse(dr["SYS_REGIST_TIME"].ToString());
                        defTop.sys_update_term = dr["SYS_UPDATE_TERM"].ToString();
                        defTop.sys_update_user = dr["SYS_UPDATE_USER"].ToString();
                        defTop.sys_update_time = DateTime.Parse(dr["SYS_UPDATE_TIME"].ToString());
                        defTop.sys_regist_user_name = dr["SYS_REGIST_USER_NAME"].ToString();
                        defTop.sys_update_user_name = dr["SYS_UPDATE_USER_NAME"].ToString();

                        resultList.Add(defTop);

                    }

                }

                return resultList;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// トップ情報取得
        /// </summary>
        /// <param name="def_top_id">記録書ID</param>
        /// <returns>topテーブル</returns>
        public def_top FindTop(int def_top_id, string userId, string locale)
        {
            // Loads one definition in a single query, with display names for its coded columns,
            // the caller's update and delete rights, and lock details. The definition ID is
            // written into the SQL as an int, while the locale and user ID are bound as
            // parameters.
            try
            {

                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();


                // 記録書情報(結線情報取得)
                StringBuilder sb = new StringBuilder();

                sb.Clear();
                sb.Append(" SELECT");
                sb.Append("  t1.DEF_TOP_ID");
                sb.Append(" ,t1.DEF_TOP_ORG");
                sb.Append(" ,t1.REV_NO");
                sb.Append(" ,t1.DEF_TOP_NAME");
                sb.Append(" ,t1.REPORT_TYPE");
                sb.Append(" ,t1.DEF_SHEET_COUNT");
                sb.Append(" ,t1.AUTO_GEN");
                sb.Append(" ,t1.PUBLIC_STATUS");
                sb.Append(" ,t1.AUTO_SELECT_GEN");
                sb.Append(" ,t1.MOBILE_SAVE");
                sb.Append(" ,t1.REMARKS_EDIT");
                sb.Append(" ,t1.TOP_REMARKS_NAME1");
                sb.Append(" ,t1.TOP_REMARKS_NAME2");
                sb.Append(" ,t1.TOP_REMARKS_NAME3");
                sb.Append(" ,t1.TOP_REMARKS_NAME4");
                sb.Append(" ,t1.TOP_REMARKS_NAME5");
                sb.Append(" ,t1.TOP_REMARKS_NAME6");
                sb.Append(" ,t1.TOP_REMARKS_NAME7");
                sb.Append(" ,t1.TOP_REMARKS_NAME8");
                sb.Append(" ,t1.TOP_REMARKS_NAME9");
                sb.Append(" ,t1.TOP_REMARKS_NAME10");
                sb.Append(" ,t1.TOP_REMARKS1");
                sb.Append(" ,t1.TOP_REMARKS2");
                sb.Append(" ,t1.TOP_REMARKS3");
                sb.Append(" ,t1.TOP_REMARKS4");
                sb.Append(" ,t1.TOP_REMARKS5");
                sb.Append(" ,t1.TOP_REMARKS6");
                sb.Append(" ,t1.TOP_REMARKS7");
                sb.Append(" ,t1.TOP_REMARKS8");
                sb.Append(" ,t1.TOP_REMARKS9");
                sb.Append(" ,t1.TOP_REMARKS10");
                sb.Append(" ,t1.SYS_REGIST_TERM");
                sb.Append(" ,t1.SYS_REGIST_USER");
                sb.Append(" ,t1.SYS_REGIST_TIME");
                sb.Append(" ,t1.SYS_UPDATE_TERM");
                sb.Append(" ,t1.SYS_UPDATE_USER");
                sb.Append(" ,t1.SYS_UPDATE_TIME");
                // Each *_NAME column comes from its own filtered copy of MST_COMMON, joined on the
                // code value and the locale.
                sb.Append(" ,t2.com_name as PUBLIC_STATUS_NAME");
                sb.Append(" ,t6.com_name as REPORT_TYPE_NAME");
                sb.Append(" ,t7.com_name as AUTO_GEN_NAME");
                sb.Append(" ,t8.com_name as AUTO_SELECT_GEN_NAME");
                sb.Append(" ,t9.com_name as MOBILE_SAVE_NAME");
                sb.Append(" ,t10.com_name as REMARKS_EDIT_NAME");
                sb.Append(" ,t11.user_name as SYS_REGIST_USER_NAME");
                sb.Append(" ,t12.user_name as SYS_UPDATE_USER_NAME");
                sb.Append(" ,COALESCE(t3.role_update, 0) as ROLE_UPDATE");
                sb.Append(" ,COALESCE(t3.role_delete, 0) as ROLE_DELETE");
                // A definition counts as locked when any def_lock row exists for it.
                sb.Append(" ,CASE COALESCE(t4.user_id, '0') WHEN '0' THEN '0' ELSE '1' END  as LOCKED");
                // The lock time is preformatted as yy/mm/dd hh24:mi text.
                sb.Append(" ,to_char(t4.sys_update_time, 'yy/mm/dd hh24:mi') AS LOCK_DATE");
                // LOCK_USER_ID, LOCK_USER_NAME and LOCK_DATE are null when no def_lock row exists,
                // and the mapping reads them as empty strings.
                sb.Append(" ,t4.user_id as LOCK_USER_ID");
                sb.Append(" ,t5.user_name as LOCK_USER_NAME");

                // complete_mail is read in the same query and copied to the result as text.
                sb.Append(" ,t1.complete_mail AS COMPLETE_MAIL");

                sb.Append(" From");
                // Every lookup filters on the same :locale parameter, so all names come back in
                // one language. When no row matches, the name stays null and reads as an empty
                // string.
                sb.Append("  DEF_TOP t1 Left Join (SELECT com_value, com_name FROM MST_COMMON Where COM_KEY = 'PUBLIC_STATUS' AND COM_LOCALE = :locale) t2");
                // The fm modifier drops the padding to_char adds, so 1 becomes '1' and can match
                // the text in com_value.
                sb.Append("             On to_char(t1.public_status, 'fm9') = t2.com_value");
                // The other five lookups follow the same pattern with a different COM_KEY. The
                // code column is turned into unpadded text and matched against com_value in the
                // chosen locale.
                sb.Append("  Left Join (SELECT com_value, com_name FROM MST_COMMON Where COM_KEY = 'REPORT_TYPE' AND COM_LOCALE = :locale) t6");
                sb.Append("             On to_char(t1.report_type, 'fm9') = t6.com_value");
                sb.Append("  Left Join (SELECT com_value, com_name FROM MST_COMMON Where COM_KEY = 'AUTO_GEN' AND COM_LOCALE = :locale) t7");
                sb.Append("             On to_char(t1.auto_gen, 'fm9') = t7.com_value");
                sb.Append("  Left Join (SELECT com_value, com_name FROM MST_COMMON Where COM_KEY = 'AUTO_SELECT_GEN' AND COM_LOCALE = :locale) t8");
                sb.Append("             On to_char(t1.auto_select_gen, 'fm9') = t8.com_value");
                sb.Append("  Left Join (SELECT com_value, com_name FROM MST_COMMON Where COM_KEY = 'MOBILE_SAVE' AND COM_LOCALE = :locale) t9");
                sb.Append("             On to_char(t1.mobile_save, 'fm9') = t9.com_value");
                sb.Append("  Left Join (SELECT com_value, com_name FROM MST_COMMON Where COM_KEY = 'REMARKS_EDIT' AND COM_LOCALE = :locale) t10");
                sb.Append("             On to_char(t1.remarks_edit, 'fm9') = t10.com_value");
                sb.Append("  Left Join mst_user t11 On t1.sys_regist_user = t11.user_id");
                sb.Append("  Left Join mst_user t12 On t1.sys_update_user = t12.user_id");
                // t3 reduces def_role to one row per definition through GROUP BY, so joining it
                // cannot repeat definition rows.
                sb.Append(" LEFT OUTER JOIN ( ");
                sb.Append("                  SELECT ");
                sb.Append("                    def_top_id ");
                // Taking MAX across the user's groups means a right granted by any one group wins.
                // For example, groups that give 0 and 1 for update yield 1.
                sb.Append("                  , MAX(role_def_update) AS role_update ");
                sb.Append("                  , MAX(role_def_delete) AS role_delete ");
                sb.Append("                  FROM def_role ");
                // Rights are the MAX over every group the user belongs to. A user with no role row
                // gets 0 through the COALESCE above.
                sb.Append("                  WHERE group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id) ");
                sb.Append("                  GROUP BY def_top_id ");
                sb.Append("                 ) t3 ON t1.def_top_id = t3.def_top_id ");
                // def_lock is joined without aggregation. If several lock rows exist for one
                // definition, the query returns one row per lock, and the mapping loop keeps the
                // values of the last row it reads.
                sb.Append(" LEFT OUTER JOIN   def_lock t4 ON t1.def_top_id = t4.def_top_id ");
                sb.Append(" LEFT OUTER JOIN   mst_user t5 ON t4.user_id = t5.user_id ");
                // def_top_id is an int, so its text holds only digits and possibly a minus sign.
                sb.Append(" WHERE t1.DEF_TOP_ID = " + def_top_id.ToString());

                cmd.CommandText = sb.ToString();
                // Clears any earlier parameters before binding. :locale appears six times in the
                // text and :user_id once, and each name is bound only once.
                cmd.Parameters.Clear();
                // Null locale or user ID is bound as an empty string, which simply matches no
                // lookup or role rows.
                cmd.Parameters.Add(DbFactory.CreateParameter("locale", locale ?? string.Empty));
                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId ?? string.Empty));

                // When no row matches, an empty def_top with default values is returned instead of
                // null.
                def_top defTop = new def_top();

                using (DataTable dataTable = CommandUtility.GetDataSet(cmd).Tables[0])
                {

                    // 一覧情報バインド
                    foreach (DataRow dr in dataTable.Rows)
                    {

                        // Origin, revision, report type, sheet count and the four flags are parsed
                        // as int. A null in any of them makes int.Parse throw, because this query
                        // has no COALESCE for them.
                        defTop.def_top_id = int.Parse(dr["DEF_TOP_ID"].ToString());
                        defTop.def_top_org = int.Parse(dr["DEF_TOP_ORG"].ToString());
                        defTop.rev_no = int.Parse(dr["REV_NO"].ToString());
                        defTop.def_top_name = dr["DEF_TOP_NAME"].ToString();
                        defTop.report_type = int.Parse(dr["REPORT_TYPE"].ToString());
                        defTop.def_sheet_count = int.Parse(dr["DEF_SHEET_COUNT"].ToString());
                        defTop.auto_gen = int.Parse(dr["AUTO_GEN"].ToString());
                        defTop.public_status = int.Parse(dr["PUBLIC_STATUS"].ToString());
                        defTop.auto_select_gen = int.Parse(dr["AUTO_SELECT_GEN"].ToString());
                        defTop.mobile_save = int.Parse(dr["MOBILE_SAVE"].ToString());
                        defTop.remarks_edit = int.Parse(dr["REMARKS_EDIT"].ToString());
                        defTop.top_remarks_name1 = dr["TOP_REMARKS_NAME1"].ToString();
                        defTop.top_remarks_name2 = dr["TOP_REMARKS_NAME2"].ToString();
                        defTop.top_remarks_name3 = dr["TOP_REMARKS_NAME3"].ToString();
                        defTop.top_remarks_name4 = dr["TOP_REMARKS_NAME4"].ToString();
                        defTop.top_remarks_name5 = dr["TOP_REMARKS_NAME5"].ToString();
                        defTop.top_remarks_name6 = dr["TOP_REMARKS_NAME6"].ToString();
                        defTop.top_remarks_name7 = dr["TOP_REMARKS_NAME7"].ToString();
                        defTop.top_remarks_name8 = dr["TOP_REMARKS_NAME8"].ToString();
                        defTop.top_remarks_name9 = dr["TOP_REMARKS_NAME9"].ToString();
                        defTop.top_remarks_name10 = dr["TOP_REMARKS_NAME10"].ToString();
                        defTop.top_remarks1 = dr["TOP_REMARKS1"].ToString();
                        defTop.top_remarks2 = dr["TOP_REMARKS2"].ToString();
                        defTop.top_remarks3 = dr["TOP_REMARKS3"].ToString();
                        defTop.top_remarks4 = dr["TOP_REMARKS4"].ToString();
                        defTop.top_remarks5 = dr["TOP_REMARKS5"].ToString();
                        defTop.top_remarks6 = dr["TOP_REMARKS6"].ToString();
                        defTop.top_remarks7 = dr["TOP_REMARKS7"].ToString();
                        defTop.top_remarks8 = dr["TOP_REMARKS8"].ToString();
                        defTop.top_remarks9 = dr["TOP_REMARKS9"].ToString();
                        defTop.top_remarks10 = dr["TOP_REMARKS10"].ToString();
                        defTop.sys_regist_term = dr["SYS_REGIST_TERM"].ToString();
                        defTop.sys_regist_user = dr["SYS_REGIST_USER"].ToString();
                        defTop.sys_regist_time = DateTime.Parse(dr["SYS_REGIST_TIME"].ToString());
                        defTop.sys_update_term = dr["SYS_UPDATE_TERM"].ToString();
                        defTop.sys_update_user = dr["SYS_UPDATE_USER"].ToString();
                        defTop.sys_update_time = DateTime.Parse(dr["SYS_UPDATE_TIME"].ToString());
                        defTop.report_type_name = dr["REPORT_TYPE_NAME"].ToString();
                        defTop.auto_gen_name = dr["AUTO_GEN_NAME"].ToString();
                        defTop.public_status_name = dr["PUBLIC_STATUS_NAME"].ToString();
                        defTop.auto_select_gen_name = dr["AUTO_SELECT_GEN_NAME"].ToString();
                        defTop.mobile_save_name = dr["MOBILE_SAVE_NAME"].ToString();
                        defTop.remarks_edit_name = dr["REMARKS_EDIT_NAME"].ToString();
                        defTop.sys_regist_user_name = dr["SYS_REGIST_USER_NAME"].ToString();
                        defTop.sys_update_user_name = dr["SYS_UPDATE_USER_NAME"].ToString();

                        // The rights and the lock flag are kept as the text that ToString gives
                        // for the query values, not as numbers.
                        defTop.role_update = dr["ROLE_UPDATE"].ToString();
                        defTop.role_delete = dr["ROLE_DELETE"].ToString();
                        defTop.locked = dr["LOCKED"].ToString();
                        defTop.lock_user_id = dr["LOCK_USER_ID"].ToString();
                        defTop.lock_user_name = dr["LOCK_USER_NAME"].ToString();
                        defTop.lock_date = dr["LOCK_DATE"].ToString();

                        defTop.complete_mail = dr["COMPLETE_MAIL"].ToString();
                    }
                }

                return defTop;

            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// トップライト情報取得
        /// </summary>
        /// <param name="topId">記録書ID</param>
        /// <returns>topテーブル</returns>
        public TopInfo FindTopLight(int topId, string mode, string locale)
        {
            // Returns the ID, name, revision, sheet count, last updater and last update time of
            // one definition or one report, chosen by mode. The ID is bound as a parameter in both
            // branches.
            try
            {

                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();


                // SQL文字列
                StringBuilder sb = new StringBuilder();

                // SQL生成
                sb.Clear();
                // "def" reads DEF_TOP; any other mode reads REP_TOP under the same aliases, so the
                // binding below serves both.
                if (mode == "def")
                {

                    sb.Append(" SELECT");
                    sb.Append("  t1.DEF_TOP_ID       AS TOP_ID");
                    sb.Append(" ,t1.REV_NO           AS REV_NO");
                    sb.Append(" ,t1.DEF_TOP_NAME     AS TOP_NAME");
                    sb.Append(" ,t1.DEF_SHEET_COUNT  AS SHEET_COUNT");
                    // The last update time is returned as preformatted text, not as a DateTime.
                    sb.Append(" ,TO_CHAR(t1.sys_update_time, 'YYYY/MM/DD HH24:MI:SS') AS LAST_UPDATE_DATE");
                    // The updater name comes from a left join, so a user ID with no user row
                    // leaves LastUpdateUser empty.
                    sb.Append(" ,t2.user_name");
                    sb.Append(" From");
                    sb.Append("  DEF_TOP t1 LEFT JOIN mst_user t2 ON t1.sys_update_user = t2.user_id");
                    sb.Append(" WHERE t1.DEF_TOP_ID = :top_id");
                }
                else
                {

                    sb.Append(" SELECT");
                    sb.Append("  t1.REP_TOP_ID       AS TOP_ID");
                    sb.Append(" ,t1.REV_NO           AS REV_NO");
                    sb.Append(" ,t1.REP_TOP_NAME     AS TOP_NAME");
                    sb.Append(" ,t1.REP_SHEET_COUNT  AS SHEET_COUNT");
                    sb.Append(" ,TO_CHAR(t1.sys_update_time, 'YYYY/MM/DD HH24:MI:SS') AS LAST_UPDATE_DATE");
                    sb.Append(" ,t2.user_name");
                    sb.Append(" From");
                    sb.Append("  REP_TOP t1 LEFT JOIN mst_user t2 ON t1.sys_update_user = t2.user_id");
                    sb.Append(" WHERE t1.REP_TOP_ID = :top_id");
                }

                cmd.CommandText = sb.ToString();
                cmd.Parameters.Clear();
                // Both branches use the same :top_id placeholder, so one binding serves either SQL
                // text.
                cmd.Parameters.Add(DbFactory.CreateParameter("top_id", topId));

                // When no row matches, a TopInfo with default values is returned.
                TopInfo topInfo = new TopInfo();
                using (DataTable dataTable = CommandUtility.GetDataSet(cmd).Tables[0])
                {

                    // 一覧情報バインド
                    foreach (DataRow dr in dataTable.Rows)
                    {
                        // SHEET_COUNT must be non-null for int.Parse. REV_NO is kept as text, so a
                        // null revision becomes an empty string.
                        topInfo.Id = int.Parse(dr["TOP_ID"].ToString());
                        topInfo.Name = dr["TOP_NAME"].ToString();
                        topInfo.SheetCount = int.Parse(dr["SHEET_COUNT"].ToString());
                        topInfo.RevNO = dr["REV_NO"].ToString();
                        topInfo.LastUpdateUser = dr["user_name"].ToString();
                        topInfo.LastUpdateDate = dr["LAST_UPDATE_DATE"].ToString();
                    }
                }

                return topInfo;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// シートライト情報取得
        /// </summary>
        /// <param name="topId">記録書ID</param>
        /// <returns>シートテーブル</returns>
        public List<SheetInfo> FindSheetLight(int topId, string mode, string local, int sheetId = -1)
        {
            // Lists the sheets of one definition or report, optionally narrowed to a single sheet,
            // in sheet-number order. Both branches give their columns the same aliases, so one
            // mapping loop reads either result.
            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();
                cmd.Parameters.Clear();

                StringBuilder sb = new StringBuilder();

                sb.Clear();
                // wsql stays empty unless a sheet filter is chosen. It fills the {0} slot after
                // the top condition.
                string wsql = string.Empty;
                if (mode == "def")
                {

                    // A sheetId of -1 means all sheets, and no sheet filter is bound.
                    if (sheetId != -1)
                    {
                        // The sheet condition is joined to the top condition with AND, so it
                        // narrows the result within the given definition rather than searching all
                        // sheets.
                        wsql = " AND t1.DEF_SHEET_ID = :sheet_id";
                        cmd.Parameters.Add(DbFactory.CreateParameter("sheet_id", sheetId));
                    }

                    sb.Append(" SELECT");
                    sb.Append("  t1.def_sheet_id     AS SHEET_ID");
                    sb.Append(" ,t1.def_sheet_no     AS SHEET_NO");
                    sb.Append(" ,t1.def_sheet_name   AS SHEET_NAME");
                    // ROWNUM is a zero-based position in sheet number order, so sheets numbered 1,
                    // 2 and 5 get 0, 1 and 2. It is computed after the WHERE clause, so a
                    // single-sheet lookup always gets 0.
                    sb.Append(" ,ROW_NUMBER() OVER(ORDER BY t1.def_sheet_no) - 1 AS ROWNUM");
                    // IMAGE is the background image column on definition sheets. The report branch
                    // puts input_image under the same alias.
                    sb.Append(" ,t1.background_image AS IMAGE");
                    sb.Append(" FROM");
                    sb.Append("  def_sheet t1");
                    sb.Append(" WHERE");
                    sb.Append("     t1.def_top_id = :top_id");
                    // This slot is the only brace pair in the text, so string.Format below
                    // replaces nothing else.
                    sb.Append(" {0}");
                    sb.Append(" ORDER BY");
                    sb.Append("  t1.def_sheet_no");
                    // Sheet ID breaks ties between sheets with the same number, so the order is
                    // fixed from one call to the next.
                    sb.Append(" ,t1.def_sheet_id");
                }
                else
                {
                    if (sheetId != -1)
                    {
                        wsql = " AND t1.REP_SHEET_ID = :sheet_id";
                        cmd.Parameters.Add(DbFactory.CreateParameter("sheet_id", sheetId));
                    }

                    sb.Append(" SELECT");
                    sb.Append("  t1.rep_sheet_id     AS SHEET_ID");
                    sb.Append(" ,t1.rep_sheet_no     AS SHEET_NO");
                    sb.Append(" ,t1.rep_sheet_name   AS SHEET_NAME");
                    sb.Append(" ,ROW_NUMBER() OVER(ORDER BY t1.rep_sheet_no) - 1 AS ROWNUM");
                    sb.Append(" ,t1.input_image AS IMAGE");
                    sb.Append(" FROM");
                    sb.Append("  rep_sheet t1");
                    sb.Append(" WHERE");
                    sb.Append("     t1.rep_top_id = :top_id");
                    sb.Append(" {0}");
                    sb.Append(" ORDER BY");
                    sb.Append("  t1.rep_sheet_no");
                    sb.Append(" ,t1.rep_sheet_id");
                }

                // {0} takes the optional sheet condition or nothing. The top_id parameter is added
                // after sheet_id, so parameter order differs between the two cases.
                cmd.CommandText = string.Format(sb.ToString(), wsql);
                cmd.Parameters.Add(DbFactory.CreateParameter("top_id", topId));

                List<SheetInfo> resultList = new List<SheetInfo>();
                using (DataTable dataTable = CommandUtility.GetDataSet(cmd).Tables[0])
                {

                    // 一覧情報バインド
                    foreach (DataRow dr in dataTable.Rows)
                    {
                        SheetInfo sRow = new SheetInfo();
                        // RowNum, ID and sheet number are parsed as int. ROW_NUMBER never returns
                        // null, so RowNum is always present.
                        sRow.RowNum = int.Parse(dr["ROWNUM"].ToString());
                        sRow.Id = int.Parse(dr["SHEET_ID"].ToString());
                        sRow.SheetNo = int.Parse(dr["SHEET_NO"].ToString());
                        sRow.Name = dr["SHEET_NAME"].ToString();
                        sRow.Image = dr["IMAGE"].ToString();
                        resultList.Add(sRow);
                    }
                }

                return resultList;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        #endregion

        #region 記録書自動生成

        /// <summary>
        /// 記録書情報取得
        /// </summary>
        /// <param name="defTopIds">記録書IDリスト</param>
        /// <returns>記録書XMLリスト</returns>
        public List<XElement> GetDefGenerateXData(List<int> defTopIds)
        {
            // Reads the stored xml_data text of each listed definition and parses it into an
            // XElement. All three template builders below start from this list.
            try
            {
                List<XElement> resultList = new List<XElement>();

                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();

                // defTopIds must be non-empty, because an empty list would leave "IN ()" with
                // nothing between the parentheses. Example: [4, 2] gives IN (4,2), and the rows
                // still come back as 2 and then 4.
                string tops = string.Join(",", defTopIds);

                // 記録書情報(結線情報取得)
                StringBuilder sb = new StringBuilder();
                sb.Clear();
                sb.Append(" SELECT");
                sb.Append("  t1.xml_data");
                sb.Append(" From");
                sb.Append("  def_top t1 ");
                sb.Append(" WHERE t1.DEF_TOP_ID IN (" + tops + ")");
                // Output follows ascending definition ID, not the order of defTopIds, and
                // duplicate IDs yield one entry each.
                sb.Append(" ORDER BY t1.def_top_id");

                cmd.CommandText = sb.ToString();
                using (DataTable dataTable = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    // 一覧情報バインド
                    foreach (DataRow dr in dataTable.Rows)
                    {
                        // xml_data must be well-formed XML; XElement.Parse throws otherwise.
                        resultList.Add(XElement.Parse(dr["xml_data"].ToString()));
                    }
                }

                return resultList;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 記録書データベース作成CSV情報生成
        /// </summary>
        /// <param name="defTopIds">記録書IDリスト</param>
        /// <returns>CSV情報</returns>
        public string CreateTempleteCsvString(List<int> defTopIds)
        {
            // Builds one CSV template with a set of blocks for each definition. The top block
            // carries the definition ID and name, the document, schedule and notice blocks are
            // blank rows to fill in, and each sheet adds its own block followed by its input-item
            // and voice-item blocks. The voice helper created here is asked, item by item, whether
            // an item takes voice input.
            try
            {
                // AmiVoice
                AmiVoice amiVoice = new AmiVoice(this.cm);

                // 記録書情報取得
                List<XElement> defs = GetDefGenerateXData(defTopIds);

                // 出力文字列
                StringBuilder sb = new StringBuilder();
                sb.Clear();

                // cnt tracks rows written in the current block, so each block's header row is
                // written only once per sheet.
                int cnt = 0;

                // Definitions come in the ascending ID order of GetDefGenerateXData. Each stored
                // XML must hold a top element with defTopId, defTopName and sheets, or an
                // Element(...).Value call meets null and throws.
                foreach (XElement defXml in defs)
                {
                    // 上部
                    var top = defXml.Element("top");

                    // Every block is an "H" row naming the columns, followed by a data row whose
                    // first cell is its record type: T for top, D for document, P for schedule, M
                    // for notice, S for sheet, C for input item and V for voice item.
                    sb.Append(string.Format("\"{0}\"", "H"));
                    // Header captions are read from IRResource, while record letters such as H and
                    // T are fixed strings.
                    sb.Append(string.Format(",\"{0}\"", IRResource.def_top_id));
                    sb.Append(string.Format(",\"{0}\"", IRResource.def_top_name));
                    sb.Append(string.Format(",\"{0}\"", IRResource.rep_top_name));

                    sb.Append(string.Format(",\"{0}\"", IRResource.top_remarks1));
                    sb.Append(string.Format(",\"{0}\"", IRResource.top_remarks2));
                    sb.Append(string.Format(",\"{0}\"", IRResource.top_remarks3));
                    sb.Append(string.Format(",\"{0}\"", IRResource.top_remarks4));
                    sb.Append(string.Format(",\"{0}\"", IRResource.top_remarks5));
                    sb.Append(string.Format(",\"{0}\"", IRResource.top_remarks6));
                    sb.Append(string.Format(",\"{0}\"", IRResource.top_remarks7));
                    sb.Append(string.Format(",\"{0}\"", IRResource.top_remarks8));
                    sb.Append(string.Format(",\"{0}\"", IRResource.top_remarks9));
                    sb.Append(string.Format(",\"{0}\"", IRResource.top_remarks10));
                    sb.Append(string.Format(",\"{0}\"", IRResource.label_name));

                    sb.Append(string.Format(",\"{0}\"", IRResource.CreateRoleMode));
                    sb.Append(string.Format(",\"{0}\"", IRResource.CreateUserId));
                    sb.Append(string.Format(",\"{0}\"", IRResource.pdfReplacePage));
                    sb.Append(string.Format(",\"{0}\"", IRResource.pdfFileName));

                    // system_key is a format string. Filling it with 1 to 5 gives five distinct
                    // captions for the five system key columns.
                    sb.Append(string.Format(",\"{0}\"", string.Format(IRResource.system_key, 1)));
                    sb.Append(string.Format(",\"{0}\"", string.Format(IRResource.system_key, 2)));
                    sb.Append(string.Format(",\"{0}\"", string.Format(IRResource.system_key, 3)));
                    sb.Append(string.Format(",\"{0}\"", string.Format(IRResource.system_key, 4)));
                    sb.Append(string.Format(",\"{0}\"", string.Format(IRResource.system_key, 5)));

                    sb.Append(Environment.NewLine);

                    // The T row has the same 23 cells as the H row after the record letter: the
                    // definition ID, the escaped name and 21 empty cells.
                    sb.Append(string.Format("\"{0}\"", "T"));
                    sb.Append(string.Format(",\"{0}\"", top.Element("defTopId").Value));
                    // Names go through EscapeCsvValue because they are free text inside a quoted
                    // cell. Numeric IDs are written as they are.
                    sb.Append(string.Format(",\"{0}\"", ConMasUtility.EscapeCsvValue(top.Element("defTopName").Value)));
                    // From here on, every cell of the T row is left empty for the user to fill:
                    // report name, ten remarks, label, role mode, user, PDF page, PDF file name
                    // and five system keys, 21 cells in all.
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));

                    sb.Append(Environment.NewLine);

                    // Documents
                    sb.Append(string.Format("\"{0}\"", "H"));
                    // The document block has eight captions, and its D row has eight empty cells,
                    // so the block is one blank slot.
                    sb.Append(string.Format(",\"{0}\"", IRResource.document_name_org));
                    sb.Append(string.Format(",\"{0}\"", IRResource.document_name));

                    sb.Append(string.Format(",\"{0}\"", IRResource.document_type));
                    sb.Append(string.Format(",\"{0}\"", IRResource.document_save_kbn));
                    sb.Append(string.Format(",\"{0}\"", IRResource.document_mobile_save));
                    sb.Append(string.Format(",\"{0}\"", IRResource.document_use_end_time));
                    sb.Append(string.Format(",\"{0}\"", IRResource.label_name));
                    sb.Append(string.Format(",\"{0}\"", IRResource.GroupRoleSetting));

                    sb.Append(Environment.NewLine);

                    sb.Append(string.Format("\"{0}\"", "D"));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));

                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));

                    sb.Append(Environment.NewLine);

                    // 点検コース
                    sb.Append(string.Format("\"{0}\"", "H"));
                    // The schedule block has seven captions, and its P row has seven empty cells.
                    sb.Append(string.Format(",\"{0}\"", IRResource.task_id));
                    sb.Append(string.Format(",\"{0}\"", IRResource.TaskUser));

                    sb.Append(string.Format(",\"{0}\"", IRResource.start_date));
                    sb.Append(string.Format(",\"{0}\"", IRResource.end_date));
                    sb.Append(string.Format(",\"{0}\"", IRResource.order_comment));
                    sb.Append(string.Format(",\"{0}\"", IRResource.work_comment));
                    sb.Append(string.Format(",\"{0}\"", IRResource.auto_download));

                    sb.Append(Environment.NewLine);

                    sb.Append(string.Format("\"{0}\"", "P"));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));

                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));

                    sb.Append(Environment.NewLine);

                    // お知らせ
                    sb.Append(string.Format("\"{0}\"", "H"));

                    // The notice block has eight captions, and its M row has eight empty cells.
                    sb.Append(string.Format(",\"{0}\"", IRResource.MessageIcon));
                    sb.Append(string.Format(",\"{0}\"", IRResource.MessageHeader));
                    sb.Append(string.Format(",\"{0}\"", IRResource.MessageBody));
                    sb.Append(string.Format(",\"{0}\"", IRResource.MessageImageHeader));
                    sb.Append(string.Format(",\"{0}\"", IRResource.MessageUrl));
                    sb.Append(string.Format(",\"{0}\"", IRResource.use_start_time));
                    sb.Append(string.Format(",\"{0}\"", IRResource.use_end_time));
                    sb.Append(string.Format(",\"{0}\"", IRResource.MessageImage));

                    sb.Append(Environment.NewLine);

                    sb.Append(string.Format("\"{0}\"", "M"));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));

                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));
                    sb.Append(string.Format(",\"{0}\"", string.Empty));

                    sb.Append(Environment.NewLine);

                    // シート情報を作成
                    foreach (XElement sheetElem in top.Element("sheets").Elements("sheet"))
                    {
                        // Every sheet repeats its own header: sheet number, definition sheet name,
                        // report sheet name, ten remarks and thirty reference columns, 43 captions
                        // in all.
                        sb.Append(string.Format("\"{0}\"", "H"));
                        sb.Append(string.Format(",\"{0}\"", IRResource.def_sheet_no));
                        sb.Append(string.Format(",\"{0}\"", IRResource.def_sheet_name));
                        sb.Append(string.Format(",\"{0}\"", IRResource.rep_sheet_name));

                        sb.Append(string.Format(",\"{0}\"", IRResource.sheet_remarks1));
                        sb.Append(string.Format(",\"{0}\"", IRResource.sheet_remarks2));
                        sb.Append(string.Format(",\"{0}\"", IRResource.sheet_remarks3));
                        sb.Append(string.Format(",\"{0}\"", IRResource.sheet_remarks4));
                        sb.Append(string.Format(",\"{0}\"", IRResource.sheet_remarks5));
                        sb.Append(string.Format(",\"{0}\"", IRResource.sheet_remarks6));
                        sb.Append(string.Format(",\"{0}\"", IRResource.sheet_remarks7));
                        sb.Append(string.Format(",\"{0}\"", IRResource.sheet_remarks8));
                        sb.Append(string.Format(",\"{0}\"", IRResource.sheet_remarks9));
                        sb.Append(string.Format(",\"{0}\"", IRResource.sheet_remarks10));

                        // Each of the ten references gets three header columns, type, name and
                        // value, each suffixed with its number. For example, the first reference
                        // gives reference_type1, reference_name1 and reference_value1.
                        for (int i = 1; i <= 10; i++)
                        {
                            sb.Append(string.Format(",\"{0}\"", IRResource.reference_type + i.ToString()));
                            sb.Append(string.Format(",\"{0}\"", IRResource.reference_name + i.ToString()));
                            sb.Append(string.Format(",\"{0}\"", IRResource.reference_value + i.ToString()));
                        }
                        sb.Append(Environment.NewLine);

                        // The S row fills only the sheet number and the escaped definition sheet
                        // name. The other 41 cells stay empty, 11 here and 30 in the loop below.
                        sb.Append(string.Format("\"{0}\"", "S"));
                        sb.Append(string.Format(",\"{0}\"", sheetElem.Element("sheetNo").Value));
                        sb.Append(string.Format(",\"{0}\"", ConMasUtility.EscapeCsvValue(sheetElem.Element("defSheetName").Value)));
                        sb.Append(string.Format(",\"{0}\"", string.Empty));
                        sb.Append(string.Format(",\"{0}\"", string.Empty));
                        sb.Append(string.Format(",\"{0}\"", string.Empty));
                        sb.Append(string.Format(",\"{0}\"", string.Empty));
                        sb.Append(string.Format(",\"{0}\"", string.Empty));
                        sb.Append(string.Format(",\"{0}\"", string.Empty));
                        sb.Append(string.Format(",\"{0}\"", string.Empty));
                        sb.Append(string.Format(",\"{0}\"", string.Empty));
                        sb.Append(string.Format(",\"{0}\"", string.Empty));
                        sb.Append(string.Format(",\"{0}\"", string.Empty));
                        sb.Append(string.Format(",\"{0}\"", string.Empty));
                        for (int i = 1; i <= 10; i++)
                        {
                            sb.Append(string.Format(",\"{0}\"", string.Empty));
                            sb.Append(string.Format(",\"{0}\"", string.Empty));
                            sb.Append(string.Format(",\"{0}\"", string.Empty));
                        }
                        sb.Append(Environment.NewLine);

                        // A sheet with no cluster at all writes neither the C block nor the V
                        // block.
                        if (sheetElem.Element("clusters").Element("cluster") != null)
                        {
                            // ただし数値キーパッド項目は含めない（除外する）
                            cnt = 0;
                            // Only items with external = 1 are listed, and numeric inputs whose
                            // inputParameters contain KeypadMode=2, in any case, are excluded.
                            // Items are ordered by clusterId as a number, so 10 follows 9. type
                            // and inputParameters must exist on every external item.
                            foreach (XElement clusterElem in sheetElem.Element("clusters").Elements("cluster")
                                                                                          .Where(child => child.Element("external") != null
                                                                                                       && child.Element("external").Value == "1"
                                                                                                       && (child.Element("type").Value != "InputNumeric" || !Regex.IsMatch(child.Element("inputParameters").Value, "KeypadMode=2", RegexOptions.IgnoreCase)))
                                                                                          .OrderBy(child => int.Parse(child.Element("clusterId").Value)))
                            {
                                // The header row is written just before the first matching item.
                                // When none match, the sheet gets no C block.
                                if (cnt == 0)
                                {
                                    // 入力値/回答一覧
                                    sb.Append(string.Format("\"{0}\"", "H"));
                                    // The C header has 27 captions after the record letter, and
                                    // every C row below writes exactly 27 cells to match.
                                    sb.Append(string.Format(",\"{0}\"", IRResource.cluster_id));
                                    sb.Append(string.Format(",\"{0}\"", IRResource.cluster_name));

                                    sb.Append(string.Format(",\"{0}\"", IRResource.input_value));

                                    sb.Append(string.Format(",\"{0}\"", IRResource.cluster_remarks1));
                                    sb.Append(string.Format(",\"{0}\"", IRResource.cluster_remarks2));
                                    sb.Append(string.Format(",\"{0}\"", IRResource.cluster_remarks3));
                                    sb.Append(string.Format(",\"{0}\"", IRResource.cluster_remarks4));
                                    sb.Append(string.Format(",\"{0}\"", IRResource.cluster_remarks5));
                                    sb.Append(string.Format(",\"{0}\"", IRResource.cluster_remarks6));
                                    sb.Append(string.Format(",\"{0}\"", IRResource.cluster_remarks7));
                                    sb.Append(string.Format(",\"{0}\"", IRResource.cluster_remarks8));
                                    sb.Append(string.Format(",\"{0}\"", IRResource.cluster_remarks9));
                                    sb.Append(string.Format(",\"{0}\"", IRResource.cluster_remarks10));

                                    sb.Append(string.Format(",\"{0}\"", IRResource.DatabaseResource_comment));

                                    sb.Append(string.Format(",\"{0}\"", IRResource.ClusterNameChange));
                                    sb.Append(string.Format(",\"{0}\"", IRResource.MobileListDisplayNo));
                                    sb.Append(string.Format(",\"{0}\"", IRResource.MobileDisplay));

                                    sb.Append(string.Format(",\"{0}\"", IRResource.MaximumValue));
                                    sb.Append(string.Format(",\"{0}\"", IRResource.MinimumValue));

                                    sb.Append(string.Format(",\"{0}\"", IRResource.NormalMaximumValue));
                                    sb.Append(string.Format(",\"{0}\"", IRResource.NormalMinimumValue));

                                    sb.Append(string.Format(",\"{0}\"", IRResource.DatabaseResource_edit_user));
                                    sb.Append(string.Format(",\"{0}\"", IRResource.DatabaseResource_edit_user_name));
                                    sb.Append(string.Format(",\"{0}\"", IRResource.DatabaseResource_edit_time));
                                    sb.Append(string.Format(",\"{0}\"", IRResource.gps_lat));
                                    sb.Append(string.Format(",\"{0}\"", IRResource.gps_lon));
                                    sb.Append(string.Format(",\"{0}\"", IRResource.gps_alt));

                                    sb.Append(Environment.NewLine);
                                }

                                // The C row lines up with its header: ID, escaped name, an empty
                                // input value, ten empty remarks and an empty comment, then the
                                // seven name-change, list-number, display and limit columns, then
                                // six more cells.
                                sb.Append(string.Format("\"{0}\"", "C"));
                                sb.Append(string.Format(",\"{0}\"", clusterElem.Element("clusterId").Value));
                                sb.Append(string.Format(",\"{0}\"", ConMasUtility.EscapeCsvValue(clusterElem.Element("name").Value)));

                                sb.Append(string.Format(",\"{0}\"", string.Empty));

                                sb.Append(string.Format(",\"{0}\"", string.Empty));
                                sb.Append(string.Format(",\"{0}\"", string.Empty));
                                sb.Append(string.Format(",\"{0}\"", string.Empty));
                                sb.Append(string.Format(",\"{0}\"", string.Empty));
                                sb.Append(string.Format(",\"{0}\"", string.Empty));
                                sb.Append(string.Format(",\"{0}\"", string.Empty));
                                sb.Append(string.Format(",\"{0}\"", string.Empty));
                                sb.Append(string.Format(",\"{0}\"", string.Empty));
                                sb.Append(string.Format(",\"{0}\"", string.Empty));
                                sb.Append(string.Format(",\"{0}\"", string.Empty));
                                sb.Append(string.Format(",\"{0}\"", string.Empty));

                                // These columns carry the literal {ignore} instead of an empty
                                // value.
                                sb.Append(string.Format(",\"{0}\"", "{ignore}"));
                                sb.Append(string.Format(",\"{0}\"", "{ignore}"));
                                sb.Append(string.Format(",\"{0}\"", "{ignore}"));
                                sb.Append(string.Format(",\"{0}\"", "{ignore}"));
                                sb.Append(string.Format(",\"{0}\"", "{ignore}"));
                                sb.Append(string.Format(",\"{0}\"", "{ignore}"));
                                sb.Append(string.Format(",\"{0}\"", "{ignore}"));

                                // These last six cells sit under the edit user, edit user name,
                                // edit time and the three GPS captions.
                                sb.Append(string.Format(",\"{0}\"", string.Empty));
                                sb.Append(string.Format(",\"{0}\"", string.Empty));
                                sb.Append(string.Format(",\"{0}\"", string.Empty));
                                sb.Append(string.Format(",\"{0}\"", string.Empty));
                                sb.Append(string.Format(",\"{0}\"", string.Empty));
                                sb.Append(string.Format(",\"{0}\"", string.Empty));

                                sb.Append(Environment.NewLine);

                                // Counting the rows written is what stops the header from being
                                // written again for the next item of the same sheet.
                                cnt++;
                            }

                            // The voice block starts its own header count. It lists external items
                            // that AmiVoice accepts as voice input, and applies no keypad
                            // exclusion.
                            cnt = 0;
                            // This second pass walks the same clusters again. An external item
                            // that takes voice input and is not excluded by the keypad rule
                            // appears in both the C block and the V block.
                            foreach (XElement clusterElem in sheetElem.Element("clusters").Elements("cluster")
                                                                                          .Where(child => child.Element("external") != null
                                                                                                       && child.Element("external").Value == "1"
                                                                                                       && amiVoice.IsAmiVoiceClusterType(child.Element("type").Value, child.Element("inputParameters").Value))
                                                                                          .OrderBy(child => int.Parse(child.Element("clusterId").Value)))
                            {
                                if (cnt == 0)
                                {
                                    // The V header has five captions: ID, name, voice value,
                                    // answer back and answer-back value, matching the five cells
                                    // of each V row.
                                    sb.Append(string.Format("\"{0}\"", "H"));
                                    sb.Append(string.Format(",\"{0}\"", IRResource.cluster_id));
                                    sb.Append(string.Format(",\"{0}\"", IRResource.cluster_name));
                                    sb.Append(string.Format(",\"{0}\"", IRResource.VoiceValue));

                                    sb.Append(string.Format(",\"{0}\"", IRResource.AnswerBack));
                                    sb.Append(string.Format(",\"{0}\"", IRResource.AnswerbackValue));

                                    sb.Append(Environment.NewLine);
                                }

                                sb.Append(string.Format("\"{0}\"", "V"));
                                sb.Append(string.Format(",\"{0}\"", clusterElem.Element("clusterId").Value));
                                sb.Append(string.Format(",\"{0}\"", ConMasUtility.EscapeCsvValue(clusterElem.Element("name").Value)));

                                // All three voice columns are written as {ignore}.
                                sb.Append(string.Format(",\"{0}\"", "{ignore}"));
                                sb.Append(string.Format(",\"{0}\"", "{ignore}"));
                                sb.Append(string.Format(",\"{0}\"", "{ignore}"));

                                sb.Append(Environment.NewLine);

                                cnt++;
                            }
                        }
                    }
                }

                // When none of the IDs match a definition, the result is an empty string.
                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 記録書自動生成XML情報生成
        /// </summary>
        /// <param name="defTopIds">記録書IDリスト</param>
        /// <returns>記録書自動生成XML情報</returns>
        public string CreateTempleteXmlString(List<int> defTopIds)
        {
            // Builds the XML form of the CSV template, with one top element per definition under a
            // conmas root, and the same fields either left empty or set to {ignore}. Unlike the
            // CSV, a grammar entry is made only for voice items that also passed the input-item
            // filter, because the voice check runs inside that loop.
            try
            {
                // AmiVoice
                AmiVoice amiVoice = new AmiVoice(this.cm);

                // 記録書情報取得
                List<XElement> defs = GetDefGenerateXData(defTopIds);

                // 出力XML
                XElement conmas = new XElement("conmas");

                foreach (XElement defXml in defs)
                {
                    // 上部
                    var top = defXml.Element("top");

                    // tag生成
                    XElement topElem = new XElement("top");
                    // Only the definition ID and name are copied from the stored XML. Every other
                    // top field is written as an empty element.
                    topElem.Add(new XElement("defTopId", top.Element("defTopId").Value));
                    topElem.Add(new XElement("defTopName", top.Element("defTopName").Value));
                    topElem.Add(new XElement("repTopName", string.Empty));
                    topElem.Add(new XElement("remarksValue1", string.Empty));
                    topElem.Add(new XElement("remarksValue2", string.Empty));
                    topElem.Add(new XElement("remarksValue3", string.Empty));
                    topElem.Add(new XElement("remarksValue4", string.Empty));
                    topElem.Add(new XElement("remarksValue5", string.Empty));
                    topElem.Add(new XElement("remarksValue6", string.Empty));
                    topElem.Add(new XElement("remarksValue7", string.Empty));
                    topElem.Add(new XElement("remarksValue8", string.Empty));
                    topElem.Add(new XElement("remarksValue9", string.Empty));
                    topElem.Add(new XElement("remarksValue10", string.Empty));

                    topElem.Add(new XElement("createRoleMode", string.Empty));
                    topElem.Add(new XElement("createUserId", string.Empty));
                    topElem.Add(new XElement("pdfReplacePage", string.Empty));
                    topElem.Add(new XElement("pdfFileName", string.Empty));
                    topElem.Add(new XElement("systemKey1", string.Empty));
                    topElem.Add(new XElement("systemKey2", string.Empty));
                    topElem.Add(new XElement("systemKey3", string.Empty));
                    topElem.Add(new XElement("systemKey4", string.Empty));
                    topElem.Add(new XElement("systemKey5", string.Empty));

                    // 空タグ初期化
                    topElem.Add(new XElement("sheets"));
                    // The document, schedule and notice sections each hold one skeleton entry with
                    // empty child elements to be filled in.
                    topElem.Add(new XElement("documents", new XElement("document", new XElement("documentName"),
                                                                                   new XElement("documentDisplayName"),
                                                                                   new XElement("documentIcon"),
                                                                                   new XElement("documentSaveType"),
                                                                                   new XElement("documentMobileSave"),
                                                                                   new XElement("useEndTime"),
                                                                                   new XElement("referRole"))));
                    // Elements created with no content serialize as self-closing tags, so these
                    // skeletons show every field name with nothing filled in.
                    topElem.Add(new XElement("schedules", new XElement("schedule", new XElement("taskId"),
                                                                                   new XElement("user"),
                                                                                   new XElement("startDate"),
                                                                                   new XElement("endDate"),
                                                                                   new XElement("comment1"),
                                                                                   new XElement("comment2"),
                                                                                   new XElement("autoDownload"))));
                    topElem.Add(new XElement("notice", new XElement("icon"),
                                                       new XElement("messageHeader"),
                                                       new XElement("messageBody"),
                                                       new XElement("imageHeader"),
                                                       new XElement("url"),
                                                       new XElement("useStartDate"),
                                                       new XElement("useEndDate"),
                                                       new XElement("imageFileName")));


                    // Sheets are written in the order they appear in the stored XML. No sorting is
                    // applied, as in the CSV.
                    foreach (XElement sheetElem in top.Element("sheets").Elements("sheet"))
                    {
                        XElement sheetTag = new XElement("sheet");
                        // The sheet number and definition sheet name come from the stored sheet.
                        // The report sheet name, remarks and references start empty.
                        sheetTag.Add(new XElement("sheetNo", sheetElem.Element("sheetNo").Value));
                        sheetTag.Add(new XElement("defSheetName", sheetElem.Element("defSheetName").Value));
                        sheetTag.Add(new XElement("sheetName", string.Empty));
                        sheetTag.Add(new XElement("remarksValue1", string.Empty));
                        sheetTag.Add(new XElement("remarksValue2", string.Empty));
                        sheetTag.Add(new XElement("remarksValue3", string.Empty));
                        sheetTag.Add(new XElement("remarksValue4", string.Empty));
                        sheetTag.Add(new XElement("remarksValue5", string.Empty));
                        sheetTag.Add(new XElement("remarksValue6", string.Empty));
                        sheetTag.Add(new XElement("remarksValue7", string.Empty));
                        sheetTag.Add(new XElement("remarksValue8", string.Empty));
                        sheetTag.Add(new XElement("remarksValue9", string.Empty));
                        sheetTag.Add(new XElement("remarksValue10", string.Empty));

                        // The references become thirty elements written in interleaved order:
                        // referenceType1, referenceName1, referenceValue1, then the same three for
                        // 2, and so on up to 10.
                        for (int i = 1; i <= 10; i++)
                        {
                            sheetTag.Add(new XElement("referenceType" + i.ToString(), string.Empty));
                            sheetTag.Add(new XElement("referenceName" + i.ToString(), string.Empty));
                            sheetTag.Add(new XElement("referenceValue" + i.ToString(), string.Empty));
                        }

                        // Empty containers are added first, so the loops below can append to them
                        // through Element.
                        sheetTag.Add(new XElement("clusters"));
                        sheetTag.Add(new XElement("grammars"));

                        // Each stored sheet must have a clusters element. When it holds no
                        // cluster, the sheet gets empty clusters and grammars containers.
                        if (sheetElem.Element("clusters").Elements("cluster") != null)
                        {

                            // ただし数値キーパッド項目は含めない（除外する）
                            foreach (XElement clusterElem in sheetElem.Element("clusters").Elements("cluster")
                                                                                          .Where(child => child.Element("external") != null
                                                                                                       && child.Element("external").Value == "1"
                                                                                                       && (child.Element("type").Value != "InputNumeric" || !Regex.IsMatch(child.Element("inputParameters").Value, "KeypadMode=2", RegexOptions.IgnoreCase)))
                                                                                          .OrderBy(child => int.Parse(child.Element("clusterId").Value)))
                            {
                                // The items are picked by the same filter as the CSV C block and
                                // come in numeric clusterId order.
                                XElement clusterTag = new XElement("cluster");
                                // Each cluster repeats its sheetNo, so an entry still identifies
                                // its sheet when read on its own.
                                clusterTag.Add(new XElement("sheetNo", sheetElem.Element("sheetNo").Value));
                                clusterTag.Add(new XElement("clusterId", clusterElem.Element("clusterId").Value));
                                clusterTag.Add(new XElement("clusterName", clusterElem.Element("name").Value));
                                // The value, remarks, comment and editor fields start empty, while
                                // the seven display and limit fields carry {ignore}, matching the
                                // C row of the CSV.
                                clusterTag.Add(new XElement("value", string.Empty));
                                clusterTag.Add(new XElement("remarksValue1", string.Empty));
                                clusterTag.Add(new XElement("remarksValue2", string.Empty));
                                clusterTag.Add(new XElement("remarksValue3", string.Empty));
                                clusterTag.Add(new XElement("remarksValue4", string.Empty));
                                clusterTag.Add(new XElement("remarksValue5", string.Empty));
                                clusterTag.Add(new XElement("remarksValue6", string.Empty));
                                clusterTag.Add(new XElement("remarksValue7", string.Empty));
                                clusterTag.Add(new XElement("remarksValue8", string.Empty));
                                clusterTag.Add(new XElement("remarksValue9", string.Empty));
                                clusterTag.Add(new XElement("remarksValue10", string.Empty));

                                clusterTag.Add(new XElement("comment", string.Empty));
                                clusterTag.Add(new XElement("clusterNameChange", "{ignore}"));
                                clusterTag.Add(new XElement("mobileListDisplayNo", "{ignore}"));
                                clusterTag.Add(new XElement("mobileDisplay", "{ignore}"));
                                clusterTag.Add(new XElement("maximum", "{ignore}"));
                                clusterTag.Add(new XElement("minimum", "{ignore}"));
                                clusterTag.Add(new XElement("allowMaxValue", "{ignore}"));
                                clusterTag.Add(new XElement("allowMinValue", "{ignore}"));
                                clusterTag.Add(new XElement("editUser", string.Empty));
                                clusterTag.Add(new XElement("editUserName", string.Empty));
                                clusterTag.Add(new XElement("editTime", string.Empty));

                                // GPS is a nested element with empty lat, lon and alt children,
                                // where the CSV uses three flat columns.
                                XElement gps = new XElement("gps");
                                gps.Add(new XElement("lat", string.Empty));
                                gps.Add(new XElement("lon", string.Empty));
                                gps.Add(new XElement("alt", string.Empty));

                                clusterTag.Add(gps);
                                // Appends to the clusters container added above. sheetTag has only
                                // one clusters child, so Element finds that container.
                                sheetTag.Element("clusters").Add(clusterTag);

                                // 音声入力対象の項目は文法情報も生成する
                                if (amiVoice.IsAmiVoiceClusterType(clusterElem.Element("type").Value, clusterElem.Element("inputParameters").Value))
                                {
                                    // A grammar entry reuses the element name cluster inside
                                    // grammars, with the same sheet number, ID and name as its
                                    // cluster entry.
                                    XElement grammarTag = new XElement("cluster");
                                    grammarTag.Add(new XElement("sheetNo", sheetElem.Element("sheetNo").Value));
                                    grammarTag.Add(new XElement("clusterId", clusterElem.Element("clusterId").Value));
                                    grammarTag.Add(new XElement("clusterName", clusterElem.Element("name").Value));

                                    // words, answerBack and inputAnswerback all carry {ignore},
                                    // like the three voice columns of the CSV V row.
                                    grammarTag.Add(new XElement("words", "{ignore}"));
                                    grammarTag.Add(new XElement("answerBack", "{ignore}"));
                                    grammarTag.Add(new XElement("inputAnswerback", "{ignore}"));

                                    sheetTag.Element("grammars").Add(grammarTag);
                                }
                            }

                        }

                        // The finished sheet is added to the top's sheets container only after all
                        // of its clusters and grammars are in place.
                        topElem.Element("sheets").Add(sheetTag);
                    }

                    conmas.Add(topElem);
                }

                // XElement.ToString gives indented XML text without an XML declaration.
                return conmas.ToString();

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 記録書簡易取込用CSV情報生成
        /// </summary>
        /// <param name="defTopIds">記録書IDリスト</param>
        /// <returns>CSV情報</returns>
        public string CreateTempleteSimpleCsvString(List<int> defTopIds)
        {
            // Builds a flat CSV with two rows per definition: an H row naming one column per input
            // item across all sheets, and an R row with the definition ID followed by one empty
            // cell per item.
            try
            {

                // 記録書情報取得
                List<XElement> defs = GetDefGenerateXData(defTopIds);

                // 出力文字列
                StringBuilder sb = new StringBuilder();
                sb.Clear();
                // lineSB collects one empty cell for each header column, so the R row has as many
                // cells as the H row. It is cleared after each definition.
                StringBuilder lineSB = new StringBuilder();
                lineSB.Clear();

                foreach (XElement defXml in defs)
                {
                    // 上部
                    var top = defXml.Element("top");

                    // ヘッダを出力
                    sb.Append(string.Format("\"{0}\"", "H"));
                    // The second header cell is the literal defTopId, which sits above the
                    // definition ID written as the second cell of the R row.
                    sb.Append(string.Format(",\"{0}\"", "defTopId"));
                    // Sheets are walked in stored order and items in numeric clusterId order. For
                    // example, sheet 1 with items 2 and 10 followed by sheet 2 with item 1 gives
                    // the columns S1C2, S1C10 and S2C1.
                    foreach (XElement sheetElem in top.Element("sheets").Elements("sheet"))
                    {
                        // A sheet with no cluster adds no columns.
                        if (sheetElem.Element("clusters").Element("cluster") != null)
                        {
                            // ただし数値キーパッド項目は含めない（除外する）
                            foreach (XElement clusterElem in sheetElem.Element("clusters").Elements("cluster")
                                                                                          .Where(child => child.Element("external") != null
                                                                                                       && child.Element("external").Value == "1"
                                                                                                       && (child.Element("type").Value != "InputNumeric" || !Regex.IsMatch(child.Element("inputParameters").Value, "KeypadMode=2", RegexOptions.IgnoreCase)))
                                                                                          .OrderBy(child => int.Parse(child.Element("clusterId").Value)))
                            {
                                // Column names join sheet number and cluster ID; for example,
                                // sheet 2 item 15 becomes "S2C15". All sheets of one definition
                                // share a single header row.
                                sb.Append(string.Format(",\"{0}\"", "S" + sheetElem.Element("sheetNo").Value + "C" + clusterElem.Element("clusterId").Value));
                                // Every header column adds one empty cell to lineSB at the same
                                // moment, which keeps the two rows the same width.
                                lineSB.Append(string.Format(",\"{0}\"", string.Empty));
                            }
                        }
                    }
                    sb.Append(Environment.NewLine);

                    // Example: a definition with ID 8 and three item columns gives the row
                    // "R","8","","","".
                    sb.Append(string.Format("\"{0}\"", "R"));
                    sb.Append(string.Format(",\"{0}\"", top.Element("defTopId").Value));
                    sb.Append(lineSB.ToString());
                    // Clearing here keeps the empty cells of one definition from being carried
                    // into the next definition's R row.
                    lineSB.Clear();

                    sb.Append(Environment.NewLine);
                }

                return sb.ToString();

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region 記録書生成

        /// <summary>
        /// 記録書ID番台採番
        /// </summary>
        /// <returns>記録書ID</returns>
        public int NumberingRepTopId()
        {
            // ret starts at -1 but is returned only after GetSequence assigns it, so a failure
            // surfaces as an exception rather than as -1.
            int ret = -1;

            try
            {
                // The command is tied to the shared connection and handed to GetSequence, so the
                // sequence call runs on that connection.
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();

                // APIが継続採番されてしまうかも
                ConMasUtility cu = new ConMasUtility(cm);
                // Each call takes a fresh value from rep_top_rep_top_id_seq. A value that has been
                // taken is not given back when the work later fails.
                ret = cu.GetSequence("rep_top_rep_top_id_seq",
                    ConMasUtility.SequenceFunctionType.Nextval, cmd);

                return ret;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// シートID番台採番
        /// </summary>
        /// <returns>シートID</returns>
        public XElement NumberingSheetId(XElement DefXml)
        {
            // Fills repSheetId for every sheet in the given XML that has it empty, drawing one new
            // value from rep_sheet_rep_sheet_id_seq for each such sheet. Sheets that already hold
            // an ID keep it, so a second call does not renumber them. XML without top or sheets
            // comes back unchanged.
            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();

                // APIが継続採番されてしまうかも
                ConMasUtility cu = new ConMasUtility(cm);

                // ルール化されているため判断は不要
                if (DefXml.Element("top") != null && DefXml.Element("top").Element("sheets") != null)
                {
                    // Each sheet must have a repSheetId element, because its Value is read and
                    // written directly. A sheet without one makes the call throw.
                    foreach (XElement sheetElem in DefXml.Element("top").Element("sheets").Elements("sheet"))
                    {
                        // 本ロジックは継続した処理が必要になるため、初回かどうかで処理を分ける
                        if (string.IsNullOrEmpty(sheetElem.Element("repSheetId").Value))
                            sheetElem.Element("repSheetId").Value = ConMasUtility.GetSequence(cmd,
                                "rep_sheet_rep_sheet_id_seq", ConMasUtility.SequenceFunctionType.Nextval).ToString();
                    }
                }

                // The XML passed in is changed in place, and the same instance is returned.
                return DefXml;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 記録書登録処理
        /// </summary>
        /// <param name="repXml">記録書XML</param>
        /// <param name="userId">ログインユーザID</param>
        /// <param name="userName">ログインユーザ名</param>
        /// <param name="hostName">ホスト名</param>
        /// <returns>記録書XML</returns>
        public XElement RegistReport(XElement repXml, string userId, string userName, string hostName)
        {
            // 返却値用
            XElement xe = null;

            // 現在時刻用
            DateTime date = DateTime.Now;

            // Registers a report by passing repXml to ReportRegist.Regist together with the
            // command, the user ID, the user name, the host name and a timestamp, and returns the
            // XML that Regist gives back. The timestamp is local time from DateTime.Now.
            try
            {
                // The command is created here and passed to Regist, so Regist receives a command
                // already tied to the ConnectionManager's connection.
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();

                // The connection is opened only when it is not already open. It stays with the
                // ConnectionManager after this call.
                if (cmd.Connection.State != ConnectionState.Open) cmd.Connection.Open();

                // 記録書登録機能
                ReportRegist reportRegist = new ReportRegist(this.cm);
                // One timestamp taken before the call is passed in for the whole registration.
                xe = reportRegist.Regist(cmd, repXml, userId, userName, hostName, date);

                return xe;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion
    }
}
