/*
 * Builds and runs the SQL behind the report definition list screens. Label, status, type and
 * search filters become WHERE fragments, and their bound parameters go onto one shared DbCommand.
 * Those fragments are wrapped in a base query that keeps only definitions the user's groups may
 * read, then counted, paged and sorted, and each returned definition's labels are loaded by a
 * follow-up query. The base queries keep {0} (and {1}) placeholders that callers fill with
 * string.Format, so column lists are injected after filtering is built, and GetLabelWhere must be
 * given the same command that later executes. Revision history, a role-table query builder and two
 * helpers that maintain def_current complete the file.
 */
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Text.RegularExpressions;
using System.Linq.Expressions;
using System.Transactions;
using Wellarix.BrilaTra.API.Data;

namespace ConMasManager.Models
{
    public partial class DefReportRepository
    {

        // 参照ロール以下の共通クエリを作成
        private string BuildRoleBaseQuery(string where, LabelList.ReportMode mode)
        {
            // Both branches build the same shape and differ only in which role table (rep_role or
            // def_role) is left-joined and which top-id column is compared with :TOP_ID; the
            // caller must fill {0} with a select list and {1} with a trailing clause via
            // string.Format and bind TOP_ID.
            var sb = new StringBuilder();
            if (mode == LabelList.ReportMode.Rep)
            {
                sb.Append(" SELECT");
                sb.Append(" {0}");
                // The LEFT JOIN keeps every group row even when no role row exists for this top
                // id, so B columns come back NULL for unassigned groups.
                sb.Append("  FROM  MST_GROUP AS A LEFT JOIN rep_role AS B");
                sb.Append("        ON A.GROUP_ID = B.GROUP_ID");
                sb.Append("        AND B.rep_top_id = :TOP_ID");
                // The fixed GROUP_ID > -999 condition gives the WHERE a first term, so the
                // caller's fragment appended next must begin with its own AND, and it must not
                // contain braces because the text later passes through string.Format.
                sb.Append("  WHERE A.GROUP_ID > " + (-999).ToString());
                sb.Append(" " + where);
                sb.Append(" {1}");
            }
            else
            {
                sb.Append(" SELECT");
                sb.Append(" {0}");
                sb.Append("  FROM  MST_GROUP AS A LEFT JOIN def_role AS B");
                sb.Append("        ON A.GROUP_ID = B.GROUP_ID");
                sb.Append("        AND B.DEF_TOP_ID = :TOP_ID");
                sb.Append("  WHERE A.GROUP_ID > " + (-999).ToString());
                sb.Append(" " + where);
                sb.Append(" {1}");
            }

            return sb.ToString();
        }

        /// <summary>
        /// ラベルリストから取得する
        /// </summary>
        /// <param name="model"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public PaginatedList<DefTopWithLabel> GetReport(CommonIndexModel model, string userId, string locale)
        {
            // Copies the shared index model into the definition-specific model and delegates to
            // the overload below; the quick-search fields such as SearchReportName and the
            // registration and update ranges are not copied from model.
            DefReportIndexModel defModel = new DefReportIndexModel();

            defModel.defTops = model.defTops;
            defModel.LabelID = model.LabelID;
            // For the Schedule controller the status filter is forced to "2" whatever the caller
            // sent; elsewhere the value passes through, and empty or "-1" later means no status
            // filter.
            defModel.PublicStatus = (model.ControllerName == "Schedule") ? "2" : model.PublicStatus;
            defModel.ReportTypeSheet = model.ReportTypeSheet;
            defModel.ReportTypeSet = model.ReportTypeSet;
            defModel.ReportTypeBook = model.ReportTypeBook;
            defModel.HasRepUpdateRole = model.HasRepUpdateRole;
            defModel.WorkReportType = model.WorkReportType;
            defModel.SearchInfo = model.SearchInfo;
            defModel.SortColumn = model.SortColumn;
            defModel.SortDirection = model.SortDirection;
            defModel.PageIndex = model.PageIndex;
            // Schedule pages by PageSizeDef instead of PageSize.
            if (model.ControllerName == "Schedule")
            {
                defModel.PageSize = model.PageSizeDef;
            }
            else
            {
                defModel.PageSize = model.PageSize;
            }

            return GetReport(defModel, userId, locale);
        }

        /// <summary>
        /// ラベルリストから取得する
        /// </summary>
        /// <param name="model"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public PaginatedList<DefTopWithLabel> GetReport(DefReportIndexModel model, string userId, string locale)
        {
            try
            {

                // 定義体一覧を取得
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    // Runs three stages on this one command: a COUNT over the filtered base query,
                    // the paged detail select, then one label query per returned definition; the
                    // parameters added while building the WHERE serve the first two stages and are
                    // cleared by the label stage.
                    cmd.Connection = this.cm.GetConnection();
                    // Starts empty because every filter below, including GetLabelWhere and the
                    // detail search, appends its own parameters to this command.
                    cmd.Parameters.Clear();

                    string whereClause = string.Empty;

                    // ラベル条件作成
                    whereClause += this.GetLabelWhere(cmd, model.LabelID, userId, false, model.IsLabelUnderSearch);

                    // public_status
                    if (!string.IsNullOrEmpty(model.PublicStatus) && model.PublicStatus != "-1")
                    {
                        whereClause += " AND A.PUBLIC_STATUS = :PUBLIC_STATUS";
                        // Only empty and "-1" skip this filter; any other non-numeric value makes
                        // int.Parse throw.
                        cmd.Parameters.Add(DbFactory.CreateParameter("PUBLIC_STATUS", int.Parse(model.PublicStatus)));
                    }

                    // 種別チェックを確認
                    if (((model.ReportTypeSheet == true || model.ReportTypeSet == true) || model.ReportTypeBook == true))
                    {
                        List<int> typeList = new List<int>();

                        // Checkboxes map to fixed codes, sheet 1, set 2 and book 3, so sheet and
                        // book checked gives IN (1,3); the list holds only these integers, not
                        // user text.
                        if (model.ReportTypeSheet) typeList.Add(1);
                        if (model.ReportTypeSet) typeList.Add(2);
                        if (model.ReportTypeBook) typeList.Add(3);

                        whereClause += " AND A.REPORT_TYPE IN (" + String.Join(",", typeList) + ")";
                    }
                    else
                    {
                        // With no type checked the list is not unfiltered: only rows whose
                        // REPORT_TYPE is outside 1 to 3 remain.
                        whereClause += " AND A.REPORT_TYPE NOT IN (1,2,3)";
                    }

                    // 更新権限フィルター
                    if (model.HasRepUpdateRole)
                    {
                        // t3 is the per-definition role aggregate joined in GetListBaseQuery;
                        // COALESCE turns a missing role row into 0, so such definitions are
                        // excluded.
                        whereClause += " AND COALESCE(t3.role_rep_update, 0) > 0";
                    }

                    // 帳票の区分
                    int typeNum;
                    // A non-numeric WorkReportType is ignored here, whereas a non-numeric
                    // PublicStatus throws above.
                    if (!string.IsNullOrEmpty(model.WorkReportType) && int.TryParse(model.WorkReportType, out typeNum))
                    {
                        whereClause += " AND A.work_report_type = :work_report_type";
                        cmd.Parameters.Add(DbFactory.CreateParameter("work_report_type", typeNum));
                    }

                    // 定義体一覧詳細検索条件を用いた絞り込み
                    if (model.SearchInfo == null) model.SearchInfo = new ReportSearch();
                    // SearchInfo was defaulted on the line before, so this call always has an
                    // object; it receives cmd so the fragment it returns can bind its parameters
                    // there.
                    whereClause += model.SearchInfo.GetDefinisitonSearchWhere(cmd);

                    // 【簡易検索専用】検索文字列を使ってレポート名を絞り込む
                    if (!string.IsNullOrWhiteSpace(model.SearchReportName))
                    {
                        whereClause += " AND A.DEF_TOP_NAME LIKE :search_report_name";
                        // The trimmed text is wrapped in % for a contains match, so " abc "
                        // becomes %abc%.
                        cmd.Parameters.Add(DbFactory.CreateParameter("search_report_name", "%" + model.SearchReportName.Trim() + "%"));
                    }
                    // 【簡易検索専用】備考１だった値を、定義体の備考欄に対する検索文字列として設定
                    if (!string.IsNullOrWhiteSpace(model.SearchRemarks))
                    {
                        whereClause += Common.ConstructRemarkSearchQuery(model.SearchRemarks);
                    }
                    // 【簡易検索専用】登録ユーザーとして入力された文字を使って絞り込む
                    if (!string.IsNullOrWhiteSpace(model.SearchRegistUser))
                    {
                        // One parameter name appears twice so the stored user id and the joined
                        // user name from C match the same pattern.
                        whereClause += " AND (A.SYS_REGIST_USER LIKE :search_regist_user";
                        whereClause += "      OR C.USER_NAME LIKE :search_regist_user)";
                        cmd.Parameters.Add(DbFactory.CreateParameter("search_regist_user", "%" + model.SearchRegistUser.Trim() + "%"));
                    }
                    if (model.SearchRegistTimeFrom.HasValue)
                    {
                        // Dates are written into the SQL as literals rather than bound; the From
                        // bound starts at 00:00:00 and the To bound ends at 23:59:59, so a From
                        // and To on the same day select that whole day.
                        whereClause += " AND A.SYS_REGIST_TIME >= TO_TIMESTAMP('" + model.SearchRegistTimeFrom.Value.ToString("yyyy/MM/dd") + " 00:00:00', 'YYYY/MM/DD HH24:MI:SS')";
                    }
                    if (model.SearchRegistTimeTo.HasValue)
                    {
                        whereClause += " AND A.SYS_REGIST_TIME <= TO_TIMESTAMP('" + model.SearchRegistTimeTo.Value.ToString("yyyy/MM/dd") + " 23:59:59', 'YYYY/MM/DD HH24:MI:SS')";
                    }
                    // 【簡易検索専用】更新ユーザーとして入力された文字を使って絞り込む
                    if (!string.IsNullOrWhiteSpace(model.SearchUpdateUser))
                    {
                        // Same pattern as the registering user, but against the update user id and
                        // the name joined as D.
                        whereClause += " AND (A.SYS_UPDATE_USER LIKE :search_update_user";
                        whereClause += "      OR D.USER_NAME LIKE :search_update_user)";
                        cmd.Parameters.Add(DbFactory.CreateParameter("search_update_user", "%" + model.SearchUpdateUser.Trim() + "%"));
                    }
                    if (model.SearchUpdateTimeFrom.HasValue)
                    {
                        whereClause += " AND A.SYS_UPDATE_TIME >= TO_TIMESTAMP('" + model.SearchUpdateTimeFrom.Value.ToString("yyyy/MM/dd") + " 00:00:00', 'YYYY/MM/DD HH24:MI:SS')";
                    }
                    if (model.SearchUpdateTimeTo.HasValue)
                    {
                        whereClause += " AND A.SYS_UPDATE_TIME <= TO_TIMESTAMP('" + model.SearchUpdateTimeTo.Value.ToString("yyyy/MM/dd") + " 23:59:59', 'YYYY/MM/DD HH24:MI:SS')";
                    }
                    // 【簡易検索専用】システムキー
                    if (!string.IsNullOrWhiteSpace(model.SearchSystemKey))
                    {
                        whereClause += Common.ConstructSystemKeySearchQuery(model.SearchSystemKey);
                    }

                    // ソート条件
                    var sortClause = BuildSortClause(model.SortColumn, model.SortDirection);

                    // SQL文作成
                    var query = GetListBaseQuery(whereClause, userId, locale);

                    // トータル件数を作成する
                    var total_count = 0;
                    // The total for the pager is counted over the same WHERE text and the same
                    // bound parameters as the page query that follows.
                    var sb2 = new StringBuilder();
                    sb2.Clear();

                    sb2.Append(" SELECT COUNT(1) AS RECORD_COUNT FROM");
                    sb2.Append(" (");
                    sb2.Append(query);
                    sb2.Append(" ) t1");

                    // Formatting with an empty string removes the {0} placeholder, so the counted
                    // subquery selects only A.DEF_TOP_ID.
                    cmd.CommandText = string.Format(sb2.ToString(), string.Empty);

                    using (DataTable dTable = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        total_count = int.Parse(dTable.Rows[0][0].ToString());
                    }


                    // The total count, PageIndex and PageSize are passed to the PaginatedList,
                    // whose FromIndex and ToIndex drive the OFFSET and limit below.
                    var result = new PaginatedList<DefTopWithLabel>(total_count, model.PageIndex, model.PageSize);

                    // 全ての情報をまとめて１回のSQLで取得するのではなく、定義体一つに対して
                    // そのラベル情報を都度取得しセットする
                    StringBuilder sb = new StringBuilder();
                    sb.Clear();
                    // These columns are injected into {0} right after A.DEF_TOP_ID, so each starts
                    // with a comma; NULL DEF_TOP_ORG falls back to the row's own id and NULL
                    // REV_NO to 1, which the int.Parse calls below depend on.
                    sb.Append("       ,COALESCE(A.DEF_TOP_NAME, '') AS DEF_TOP_NAME");
                    sb.Append("       ,COALESCE(A.DEF_TOP_ORG, A.DEF_TOP_ID) AS DEF_TOP_ORG");
                    sb.Append("       ,COALESCE(A.REV_NO, 1) AS REV_NO");
                    sb.Append("       ,COALESCE(A.DEF_TOP_ORG, A.DEF_TOP_ID) AS DEF_TOP_ORG");
                    sb.Append("       ,COALESCE(A.REV_NO, 1) AS REV_NO");
                    sb.Append("       ,A.TOP_REMARKS1");
                    sb.Append("       ,A.AUTO_GEN");
                    // AUTO_GEN_NAME is a CASE expression generated from the AutoGenOptions enum
                    // over A.AUTO_GEN.
                    sb.Append("      ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(AutoGenOptions), "A.AUTO_GEN", false) + " AS AUTO_GEN_NAME");
                    sb.Append("       ,A.PUBLIC_STATUS");
                    sb.Append("       ,A.SYS_REGIST_TIME");
                    sb.Append("       ,A.SYS_REGIST_USER");
                    sb.Append("       ,A.SYS_REGIST_USER_NAME AS SYS_REGIST_USER_NAME_ORG");
                    // C and D are the registering and updating users joined in the base query; the
                    // names stored on the row are kept apart as the _ORG columns so the display
                    // helper can choose between the two.
                    sb.Append("       ,C.USER_NAME AS SYS_REGIST_USER_NAME");
                    sb.Append("       ,A.SYS_UPDATE_TIME");
                    sb.Append("       ,A.SYS_UPDATE_USER");
                    sb.Append("       ,A.SYS_UPDATE_USER_NAME AS SYS_UPDATE_USER_NAME_ORG");
                    sb.Append("       ,D.USER_NAME AS SYS_UPDATE_USER_NAME");
                    sb.Append("       ,COALESCE(t3.role_update, 0) as ROLE_UPDATE");
                    sb.Append("       ,COALESCE(t3.role_delete, 0) as ROLE_DELETE");
                    // t4 is the def_lock join: no lock row gives '0', and a lock row gives '1'
                    // unless its user id is itself '0'.
                    sb.Append("       ,CASE COALESCE(t4.user_id, '0') WHEN '0' THEN '0' ELSE '1' END  as LOCKED");

                    // The column and direction come from BuildSortClause, FromIndex becomes the
                    // OFFSET and ToIndex becomes the limit value.
                    cmd.CommandText = string.Format(query, sb.ToString()) + " ORDER BY " + sortClause + " OFFSET " + result.FromIndex.ToString() + " limit " + result.ToIndex.ToString();

                    var defList = new List<DefTopWithLabel>();

                    using (DataTable dTable = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        // ListIndex counts from 1 within this page only; CurrentPageIndex records
                        // which page the row came from.
                        var idx = 1;
                        foreach (DataRow dRow in dTable.Rows)
                        {
                            DefTopWithLabel info = new DefTopWithLabel();

                            info.def_top_id = int.Parse(dRow["DEF_TOP_ID"].ToString());
                            // A blank or whitespace-only name is shown as "...", otherwise the
                            // untrimmed name is kept.
                            info.def_top_name = (string.IsNullOrEmpty(dRow["DEF_TOP_NAME"].ToString().Trim()) ? "..." : dRow["DEF_TOP_NAME"].ToString());
                            info.def_top_org = int.Parse(dRow["DEF_TOP_ORG"].ToString());
                            info.rev_no = int.Parse(dRow["REV_NO"].ToString());
                            info.top_remarks1 = dRow["TOP_REMARKS1"].ToString();
                            info.auto_gen = int.Parse(dRow["AUTO_GEN"].ToString());
                            info.auto_gen_name = dRow["AUTO_GEN_NAME"].ToString();
                            info.public_status = int.Parse(dRow["PUBLIC_STATUS"].ToString());
                            // A NULL timestamp turns into an empty string here and DateTime.Parse
                            // throws, so the list relies on these columns being set.
                            info.sys_regist_time = DateTime.Parse(dRow["SYS_REGIST_TIME"].ToString());
                            info.sys_regist_user = dRow["SYS_REGIST_USER"].ToString();
                            // The display helper receives the name stored on the definition, the
                            // current user master name and the user id.
                            info.sys_regist_user_name = ConMasUtility.GetUserNameDisplay(dRow["SYS_REGIST_USER_NAME_ORG"].ToString(), dRow["SYS_REGIST_USER_NAME"].ToString(), info.sys_regist_user);
                            info.sys_update_time = DateTime.Parse(dRow["SYS_UPDATE_TIME"].ToString());
                            info.sys_update_user = dRow["SYS_UPDATE_USER"].ToString();
                            info.sys_update_user_name = ConMasUtility.GetUserNameDisplay(dRow["SYS_UPDATE_USER_NAME_ORG"].ToString(), dRow["SYS_UPDATE_USER_NAME"].ToString(), info.sys_update_user);
                            info.role_delete = dRow["ROLE_DELETE"].ToString();
                            info.role_update = dRow["ROLE_UPDATE"].ToString();
                            info.locked = dRow["LOCKED"].ToString();

                            info.CurrentPageIndex = model.PageIndex;
                            info.ListIndex = idx;
                            idx++;

                            defList.Add(info);
                        }
                    }

                    //
                    // label情報セット
                    //
                    cmd.CommandText = "SELECT B.* " +
                                      "FROM   DEF_LABEL     AS A      " +
                                      "      ,MST_LABEL_DEF AS B " +
                                      "WHERE  A.MST_LABEL_ID = B.MST_LABEL_ID " +
                                      "AND    A.DEF_TOP_ID   = :DEF_TOP_ID " +
                                      "ORDER BY B.DIPLAY_NUMBER";
                    // The label query text is set once and reused; each pass clears the parameters
                    // and binds only DEF_TOP_ID, so a page of 20 definitions costs 20 extra
                    // queries, each returning labels ordered by display number.
                    foreach (var item in defList)
                    {
                        DbParameter param = DbFactory.CreateParameter("DEF_TOP_ID", item.def_top_id);
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(param);

                        using (DataTable dTable2 = CommandUtility.GetDataSet(cmd).Tables[0])
                        {
                            foreach (DataRow dRow2 in dTable2.Rows)
                            {
                                mst_label_def info = new mst_label_def();
                                info.mst_label_id = int.Parse(dRow2["MST_LABEL_ID"].ToString());
                                // A NULL parent becomes Common.PATH_ROOT and a NULL icon
                                // Common.LABEL_NOT_ICON, so the integer fields never receive NULL.
                                info.upper_label_id = dRow2["UPPER_LABEL_ID"] == DBNull.Value ? Common.PATH_ROOT : int.Parse(dRow2["UPPER_LABEL_ID"].ToString());
                                info.label_name = dRow2["LABEL_NAME"].ToString();
                                info.label_id_path = dRow2["LABEL_ID_PATH"].ToString();
                                info.label_name_path = dRow2["LABEL_NAME_PATH"].ToString();
                                info.label_icon_id = dRow2["LABEL_ICON_ID"] == DBNull.Value ? Common.LABEL_NOT_ICON : int.Parse(dRow2["LABEL_ICON_ID"].ToString());
                                info.label_back_color = dRow2["LABEL_BACK_COLOR"].ToString();
                                info.label_fore_color = dRow2["LABEL_FORE_COLOR"].ToString();
                                info.label_remarks = dRow2["LABEL_REMARKS"].ToString();
                                info.diplay_number = int.Parse(dRow2["DIPLAY_NUMBER"].ToString());

                                item.labels.Add(info);
                            }
                        }
                    }
                    // Attaches the loaded page rows to the result that was sized from the total
                    // count.
                    result.SetDataSource(defList.AsQueryable());

                    return result;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns only definition ids for one page, using the same label, status, type and
        /// detail-search filters as GetReport but no quick-search, update-role or work-type
        /// filters, no count and no labels. Paging is computed here: OFFSET is pageIndex*pageSize,
        /// so pageIndex 2 and pageSize 20 skip 40 rows and take 20, which makes pageIndex
        /// zero-based. The locale comes from Common.GetLocale instead of a parameter.
        /// </summary>
        public List<DefTopWithLabel> GetReportIndexList(DefReportIndexModel model, string userId, int pageIndex, int pageSize)
        {
            // 定義体一覧を取得
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = this.cm.GetConnection();
                cmd.Parameters.Clear();
                string whereClause = string.Empty;

                // ラベル条件作成
                whereClause += this.GetLabelWhere(cmd, model.LabelID, userId, false, model.IsLabelUnderSearch);

                // public_status
                if (!string.IsNullOrEmpty(model.PublicStatus) && model.PublicStatus != "-1")
                {
                    whereClause += " AND A.PUBLIC_STATUS = :PUBLIC_STATUS";
                    cmd.Parameters.Add(DbFactory.CreateParameter("PUBLIC_STATUS", int.Parse(model.PublicStatus)));
                }

                // 種別チェックを確認
                if (((model.ReportTypeSheet == true || model.ReportTypeSet == true) || model.ReportTypeBook == true))
                {
                    List<int> typeList = new List<int>();

                    if (model.ReportTypeSheet) typeList.Add(1);
                    if (model.ReportTypeSet) typeList.Add(2);
                    if (model.ReportTypeBook) typeList.Add(3);

                    whereClause += " AND A.REPORT_TYPE IN (" + String.Join(",", typeList) + ")";
                }
                else
                {
                    whereClause += " AND A.REPORT_TYPE NOT IN (1,2,3)";
                }

                // 定義体一覧詳細検索条件を用いた絞り込み
                if (model.SearchInfo == null) model.SearchInfo = new ReportSearch();
                whereClause += model.SearchInfo.GetDefinisitonSearchWhere(cmd);

                // ソート条件
                var sortClause = BuildSortClause(model.SortColumn, model.SortDirection);

                // SQL文作成
                var query = GetListBaseQuery(whereClause, userId, Common.GetLocale());

                // 一覧情報のみ取得
                cmd.CommandText = string.Format(query, string.Empty) + " ORDER BY " + sortClause + " OFFSET " + (pageIndex * pageSize).ToString() + " limit " + pageSize.ToString();

                // The base query's {0} was formatted away, so each row carries only DEF_TOP_ID.
                var defList = new List<DefTopWithLabel>();

                using (DataTable dTable = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    var idx = 1;
                    foreach (DataRow dRow in dTable.Rows)
                    {
                        DefTopWithLabel info = new DefTopWithLabel();

                        info.def_top_id = int.Parse(dRow["DEF_TOP_ID"].ToString());
                        // Only the id and the page position are filled; every other field keeps
                        // the object's defaults.
                        info.CurrentPageIndex = pageIndex;
                        info.ListIndex = idx;
                        idx++;

                        defList.Add(info);
                    }
                }
                return defList;

            }
        }

        // ソート条件を作成（列名と並び順は識別子とASC/DESCのみ許可）
        private static string BuildSortClause(string sortColumn, string sortDirection)
        {
            // Only a plain identifier is accepted as the column, otherwise DEF_TOP_ID is used;
            // "SYS_UPDATE_TIME" passes, while "name; x" falls back. The column is always prefixed
            // with A., so it must exist on DEF_TOP.
            var column = (sortColumn != null && Regex.IsMatch(sortColumn, @"^[A-Za-z_][A-Za-z0-9_]*$")) ? sortColumn : "DEF_TOP_ID";
            // Anything other than a case-insensitive DESC, including null, gives ASC.
            var direction = string.Equals(sortDirection, "DESC", StringComparison.OrdinalIgnoreCase) ? "DESC" : "ASC";
            return "A." + column + " " + direction;
        }

        /// <summary>
        /// Lists every revision that shares the def_top_org of the given definition, ordered by
        /// revision number then id. A non-empty userId keeps only revisions where one of that
        /// user's groups has role_def_read above zero, while null or empty applies no role filter;
        /// isDeleted true also returns revisions marked deleted.
        /// </summary>
        public List<def_top> GetDefHistoryList(int defTopId, string userId, string locale, bool isDeleted = false)
        {
            try
            {
                var list = new List<def_top>();

                // 定義体基本情報を取得
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                cmd.Connection = this.cm.GetConnection();

                // 一覧情報のみ取得
                var sb = new StringBuilder();
                sb.Append(" SELECT");
                sb.Append("  top.def_top_id");
                sb.Append(" ,top.def_top_name");
                sb.Append(" ,top.def_top_org");
                sb.Append(" ,top.rev_no");
                // public_status_name is a CASE expression generated from PublicStatusOptions over
                // top.public_status.
                sb.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(PublicStatusOptions), "top.public_status", false)
                        + " as public_status_name");
                sb.Append(" ,top.sys_regist_time");
                sb.Append(" ,top.sys_regist_user");
                sb.Append(" ,top.sys_regist_user_name AS sys_regist_user_name_org");
                sb.Append(" ,userR.user_name AS sys_regist_user_name");
                sb.Append(" ,top.sys_update_time");
                sb.Append(" ,top.sys_update_user");
                sb.Append(" ,top.sys_update_user_name AS sys_update_user_name_org");
                sb.Append(" ,userU.user_name AS sys_update_user_name");
                sb.Append(" ,top.public_status");
                sb.Append(" ,top.deleted");
                sb.Append(" ,top.designer_display_version");
                sb.Append(" ,top.update_definition_app");
                // Maps the two stored designer app identifiers to display labels with
                // designer_display_version appended; any other value gives an empty string.
                sb.Append(" ,CASE top.update_definition_app");
                sb.Append("     WHEN 'ConMasDesigner' THEN 'ConMas Designer ' || top.designer_display_version");
                sb.Append("     WHEN 'IRepoDesigner' THEN 'i-Repo Designer ' || top.designer_display_version");
                sb.Append("     ELSE '' END AS display_update_definition_app");
                sb.Append(" FROM");
                sb.Append("  def_top top");
                sb.Append("          LEFT JOIN mst_user userR ON top.sys_regist_user = userR.user_id");
                sb.Append("          LEFT JOIN mst_user userU ON top.sys_update_user = userU.user_id");
                sb.Append(" WHERE");
                // The subquery resolves the family from the given id, so passing any revision
                // returns the whole family; if that row's org is NULL, the IN comparison matches
                // no row.
                sb.Append("      top.def_top_org IN (SELECT def_top_org FROM def_top WHERE def_top_id = :def_top_id)");

                if (!string.IsNullOrEmpty(userId))
                {
                    sb.Append("  AND top.def_top_id IN (");
                    sb.Append("                         SELECT");
                    sb.Append("                          def_top_id");
                    sb.Append("                         FROM def_role");
                    sb.Append("                         WHERE group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)");
                    sb.Append("                         GROUP BY def_top_id HAVING MAX(role_def_read) > 0");
                    sb.Append("                       )");
                }

                // 削除されたリビジョンの表示可否
                if (!isDeleted)
                {
                    // Without this condition deleted revisions are listed next to live ones in the
                    // same revision order.
                    sb.Append("  AND top.deleted = 0");
                }

                sb.Append(" ORDER BY");
                sb.Append("  top.rev_no");
                sb.Append(" ,top.def_top_id");
                cmd.CommandText = sb.ToString();

                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                // user_id is bound only when the role subquery was appended, which keeps
                // placeholders and parameters in step.
                if (!string.IsNullOrEmpty(userId)) cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));

                using (DataTable dTable = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    foreach (DataRow dRow in dTable.Rows)
                    {
                        def_top info = new def_top();
                        info.def_top_id = int.Parse(dRow["def_top_id"].ToString());
                        info.def_top_name = dRow["def_top_name"].ToString();
                        // A NULL org falls back to the row's own id and a NULL revision to 1, the
                        // same defaults the list query applies with COALESCE.
                        info.def_top_org = dRow["def_top_org"] != DBNull.Value ? int.Parse(dRow["def_top_org"].ToString()) : info.def_top_id;
                        info.rev_no = dRow["rev_no"] != DBNull.Value ? int.Parse(dRow["rev_no"].ToString()) : 1;
                        info.public_status_name = dRow["public_status_name"].ToString();
                        info.sys_regist_time = DateTime.Parse(dRow["sys_regist_time"].ToString());
                        info.sys_regist_user = dRow["sys_regist_user"].ToString();
                        info.sys_regist_user_name = ConMasUtility.GetUserNameDisplay(dRow["sys_regist_user_name_org"].ToString(), dRow["sys_regist_user_name"].ToString(), info.sys_regist_user);
                        info.sys_update_time = DateTime.Parse(dRow["sys_update_time"].ToString());
                        info.sys_update_user = dRow["sys_update_user"].ToString();
                        info.sys_update_user_name = ConMasUtility.GetUserNameDisplay(dRow["sys_update_user_name_org"].ToString(), dRow["sys_update_user_name"].ToString(), info.sys_update_user);
                        info.public_status = dRow["public_status"] != null ? int.Parse(dRow["public_status"].ToString()) : 0;
                        info.deleted = dRow["public_status"] != null ? int.Parse(dRow["deleted"].ToString()) : 0;
                        // Receives the display label built by the CASE expression, not the raw
                        // update_definition_app value.
                        info.UpdateDefinitionApp = dRow["display_update_definition_app"].ToString();
                        list.Add(info);
                    }
                }
                return list;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Turns a label selector into a WHERE fragment over alias A and adds the parameters it
        /// needs to command, so the fragment only works when run on that same command. Trash, All
        /// or empty, NoLabel, Charge, Approve, Applicant and Remand are handled by name; any other
        /// value is parsed as a numeric label id and matched either exactly or, with isUnderLabel,
        /// together with all its descendant labels.
        /// </summary>
        public string GetLabelWhere(DbCommand command, string labelId, string userId, bool isAllRevision = false, bool isUnderLabel = false)
        {
            try
            {
                string whereClause = string.Empty;

                // ラベル条件作成
                var query = new StringBuilder();
                query.Clear();

                // ゴミ箱・ラベルなし・チャージなど
                if (labelId == "Trash")
                {
                    // Trash returns only deleted rows and skips the current-revision check, so
                    // every deleted revision appears.
                    whereClause += " AND A.DELETED = 1";
                }
                else
                {
                    // 削除済レポート除外
                    whereClause += " AND A.DELETED = 0";

                    // Allページで更新日時順に並び替えを行う際、isAllRevisionを渡し、最新版のみを取得するのをやめる
                    if (!isAllRevision)
                        whereClause += " AND EXISTS (SELECT 1 FROM def_current WHERE A.def_top_id = def_current.def_top_id)";

                    // Outside Trash the fragment already excludes deleted rows and, unless
                    // isAllRevision, requires a def_current row; All or empty adds nothing beyond
                    // that.
                    if (string.IsNullOrEmpty(labelId) || labelId == "All")
                    {
                        // 現ユーザのDEFロールのグループに割り当てられた全てのDEFを取得
                    }
                    else if (labelId == "NoLabel")
                    {
                        // 現ユーザのDEFロールのグループに割り当てられた全てのラベルなしDEFを取得
                        query.Clear();
                        // NoLabel keeps definitions with no DEF_LABEL row at all.
                        query.Append(" AND NOT EXISTS");
                        query.Append("     (");
                        query.Append("       SELECT 1 FROM DEF_LABEL B");
                        query.Append("       WHERE A.DEF_TOP_ID = B.DEF_TOP_ID");
                        query.Append("     )");

                        whereClause += query.ToString();
                    }
                    else if (labelId == "Charge")
                    {
                        // Charge depends on the current user's approve role from GroupRoleManager:
                        // with it, rows in approve status 2 plus status-3 rows whose def_approver
                        // is userId; without it, status 2 or 3 rows whose def_applicant is userId.
                        // Both cases also require public_status 1.
                        var ugrMng = new GroupRoleManager();

                        query.Clear();
                        query.Append(" AND A.public_status = 1");
                        if (ugrMng.role_def_approve)
                        {
                            query.Append(" AND ((");
                            query.Append("          A.def_approve_status = 2");
                            query.Append("     ) OR (");
                            query.Append("          A.def_approve_status = 3");
                            query.Append("      AND A.def_approver = :def_approver");
                            query.Append("     ))");
                            command.Parameters.Add(DbFactory.CreateParameter("def_approver", userId));
                        }
                        else
                        {
                            query.Append(" AND A.def_approve_status IN (2,3)");
                            query.Append(" AND A.def_applicant = :def_applicant");
                            command.Parameters.Add(DbFactory.CreateParameter("def_applicant", userId));
                        }
                        whereClause += query.ToString();

                    }
                    else if (labelId == "Approve")
                    {
                        // Approve adds no user condition, so every status-2 row with public_status
                        // 1 is included.
                        query.Clear();
                        query.Append(" AND A.public_status = 1");
                        query.Append(" AND A.def_approve_status = 2");
                        whereClause += query.ToString();
                    }
                    else if (labelId == "Applicant")
                    {
                        // Applicant narrows the same status-2 condition to rows whose
                        // def_applicant is userId.
                        query.Clear();
                        query.Append(" AND A.public_status = 1");
                        query.Append(" AND A.def_approve_status = 2");
                        query.Append(" AND A.def_applicant = :def_applicant");
                        whereClause += query.ToString();
                        command.Parameters.Add(DbFactory.CreateParameter("def_applicant", userId));
                    }
                    else if (labelId == "Remand")
                    {
                        // Remand keeps status-3 rows matched on def_approver for users with the
                        // approve role and on def_applicant otherwise; in the else branch the
                        // parameter is added before its placeholder text, which works because
                        // parameters are bound by name.
                        var ugrMng = new GroupRoleManager();

                        query.Clear();
                        query.Append(" AND A.public_status = 1");
                        if (ugrMng.role_def_approve)
                        {
                            query.Append(" AND A.def_approve_status = 3");
                            query.Append(" AND A.def_approver = :def_approver");
                            command.Parameters.Add(DbFactory.CreateParameter("def_approver", userId));
                        }
                        else
                        {
                            query.Append(" AND A.def_approve_status = 3");
                            command.Parameters.Add(DbFactory.CreateParameter("def_applicant", userId));
                            query.Append(" AND A.def_applicant = :def_applicant");
                        }
                        whereClause += query.ToString();
                    }
                    else if (!string.IsNullOrEmpty(labelId) & isUnderLabel)
                    {
                        // A recursive CTE walks mst_label_def from :label_id down through
                        // upper_label_id links, collecting that label and every descendant, and a
                        // definition matches if any of its labels is in the set; with label 5,
                        // child 8 and grandchild 12, definitions tagged 5, 8 or 12 all match.
                        query.Clear();
                        query.Append(" AND EXISTS");
                        query.Append(" (");
                        query.Append("   SELECT 1 FROM DEF_LABEL B");
                        query.Append("   WHERE A.DEF_TOP_ID = B.DEF_TOP_ID");
                        query.Append("   AND EXISTS");
                        query.Append("       (");
                        query.Append("         SELECT under.mst_label_id FROM");
                        query.Append("         (");
                        query.Append("           WITH RECURSIVE r AS");
                        query.Append("           (");
                        query.Append("             SELECT mst_label_id, label_id_path FROM mst_label_def WHERE mst_label_id = :label_id UNION ALL SELECT mst_label_def.mst_label_id, mst_label_def.label_id_path from mst_label_def, r where r.mst_label_id = mst_label_def.upper_label_id");
                        query.Append("           )");
                        query.Append("           SELECT DISTINCT * FROM r ");
                        query.Append("         ) under");
                        query.Append("         WHERE under.mst_label_id = B.MST_LABEL_ID ");
                        query.Append("       )");
                        query.Append(" )");

                        whereClause += query.ToString();
                        // A selector that matched no named case and is not numeric makes int.Parse
                        // throw here.
                        command.Parameters.Add(DbFactory.CreateParameter("label_id", int.Parse(labelId)));

                    }
                    else
                    {
                        // Reached for a label id without isUnderLabel: only definitions tagged
                        // with exactly that label match.
                        query.Clear();
                        query.Append(" AND EXISTS");
                        query.Append("     (");
                        query.Append("       SELECT 1 FROM DEF_LABEL B");
                        query.Append("       WHERE A.DEF_TOP_ID = B.DEF_TOP_ID");
                        query.Append("       AND   B.MST_LABEL_ID = :label_id");
                        query.Append("     )");
                        whereClause += query.ToString();
                        command.Parameters.Add(DbFactory.CreateParameter("label_id", int.Parse(labelId)));
                    }
                }
                return whereClause;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        /// <summary>
        /// Builds the base SELECT over DEF_TOP as A, with the joins that filters and column lists
        /// refer to: C and D for user names, t3 for the user's per-definition role maxima, t4 for
        /// locks and cur for current rows. The WHERE always keeps only definitions where some group
        /// of the user has role_def_read above zero, then appends sqlWhere, which must start with
        /// AND. {0} is left after A.DEF_TOP_ID, so the result has to go through string.Format.
        /// </summary>
        public string GetListBaseQuery(string sqlWhere, string userId, string locale)
        {
            try
            {
                // userId is written into the SQL as a literal in two places, so single quotes are
                // doubled first; a null id becomes an empty string.
                var safeUserId = (userId ?? string.Empty).Replace("'", "''");
                var sb = new StringBuilder();
                sb.Clear();

                // 定義体基本情報を取得
                sb.Append(" SELECT");
                sb.Append("        A.DEF_TOP_ID");
                sb.Append("        {0}");
                sb.Append(" FROM  DEF_TOP A");
                // ロック情報を参照するため、実装
                sb.Append("         LEFT JOIN MST_USER C ON A.SYS_REGIST_USER = C.USER_ID");
                sb.Append("         LEFT JOIN MST_USER D ON A.SYS_UPDATE_USER = D.USER_ID");
                sb.Append("         LEFT OUTER JOIN (");
                sb.Append("                           SELECT");
                sb.Append("                            def_top_id");
                // MAX over the user's groups keeps the strongest grant per definition, so groups
                // granting 0 and 1 give role_update 1.
                sb.Append("                           , MAX(role_def_update) AS role_update");
                sb.Append("                           , MAX(role_def_delete) AS role_delete");
                sb.Append("                           , MAX(role_rep_update) AS role_rep_update");
                sb.Append("                           FROM def_role");
                sb.Append("                           WHERE group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = '" + safeUserId + "')");
                sb.Append("                           GROUP BY def_top_id");
                sb.Append("                         ) t3 ON a.def_top_id = t3.def_top_id");
                sb.Append("         LEFT OUTER JOIN def_lock t4 ON a.def_top_id = t4.def_top_id");
                sb.Append("         LEFT OUTER JOIN def_current cur ON A.def_top_id = cur.def_top_id");
                sb.Append(" WHERE 1 = 1");
                sb.Append(" AND   A.def_top_id IN (");
                sb.Append("                         SELECT");
                sb.Append("                          def_top_id");
                sb.Append("                         FROM def_role");
                sb.Append("                         WHERE group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = '" + safeUserId + "')");
                sb.Append("                         GROUP BY def_top_id HAVING MAX(role_def_read) > 0");
                sb.Append("                       )");

                // sqlWhere is appended after the read-role condition as is, with no separator
                // added.
                sb.Append(sqlWhere);

                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 定義体CURRENT情報を登録する（orgで判定し、公開ステータスが公開状態のもの全て更新）
        /// </summary>
        /// <param name="topId">トップID</param>
        /// <param name="orgId">オリジナルのトップID</param>
        /// <returns></returns>
        private void InsertCurrent(DbCommand cmd, int topId, int orgId)
        {
            // Makes topId the current revision of family orgId using the caller's command: first
            // it deletes the family's def_current rows whose definition has public_status 2, then
            // it inserts the new pair. Rows whose definition has another status are kept, so a
            // family can hold more than one current row. The order matters: inserting first would
            // let the delete also remove the new row if its own status is already 2.
            try
            {

                // 以前カレントだったリビジョンはカレントから外す
                cmd.CommandText = "DELETE FROM def_current WHERE def_top_org = :def_top_org AND EXISTS(SELECT 1 FROM def_top top WHERE top.public_status = 2 AND def_current.def_top_id = top.def_top_id)";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("def_top_org", orgId));
                cmd.ExecuteNonQuery();

                // カレントにinsert
                cmd.CommandText = "INSERT INTO def_current (def_top_id, def_top_org) VALUES (:def_top_id, :def_top_org)";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", topId));
                cmd.Parameters.Add(DbFactory.CreateParameter("def_top_org", orgId));
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 公開定義としてdef_topにinsert（代物のためcurrentに登録する）
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="topId"></param>
        /// <param name="orgId"></param>
        private void InsertPublicCurrent(DbCommand cmd, int topId, int orgId)
        {
            // Adds topId to def_current only when it has no row there yet, so repeated calls
            // create no duplicate; unlike InsertCurrent, it leaves the family's other current rows
            // alone.
            try
            {

                // 公開定義としてdef_topにinsert（代物のためcurrentに登録する）
                cmd.CommandText = "SELECT COUNT(1) FROM def_current WHERE def_top_id = :def_top_id";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", topId));

                using (DataTable dTable = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    // 帳票がcurrentにない場合は代物の可能性もあるためinsert
                    if (int.Parse(dTable.Rows[0][0].ToString()) == 0)
                    {
                        // The count query bound only def_top_id, so the parameters are cleared and
                        // both ids are bound again for the insert on the same command.
                        cmd.CommandText = "INSERT INTO def_current (def_top_id, def_top_org) VALUES (:def_top_id, :def_top_org)";
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", topId));
                        cmd.Parameters.Add(DbFactory.CreateParameter("def_top_org", orgId));
                        cmd.ExecuteNonQuery();

                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
