/*
 * Builds and runs the report-list queries behind the input-report screens, plus a lookup of
 * per-group report roles. The CommonIndexModel overload of GetReport copies screen settings into
 * an InputReportIndexModel and calls the main overload. That overload builds a WHERE fragment step
 * by step, with GetLabelWhere first and then the approval, status, type, definition, binder and
 * free-search filters. It wraps the fragment with GetListBaseQueryRapid, counts the matches,
 * fetches one page and fills each row with status names, user names, role and approval flags and
 * labels. GetReportIndexList reuses the same filter steps but returns only ids. Each filter step
 * adds its named parameters to the one shared DbCommand, so the fragment text and the command's
 * parameters must stay together until the list queries have run.
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Data.SqlTypes;

namespace ConMasManager.Models
{
    /// <summary>
    /// 報告書データモデルを操作する機能を集めたクラス
    /// </summary>
    public partial class InputReportRepository
    {
        /// <summary>
        /// カスタムロールを取得する
        /// </summary>
        public void SetCustomRole(int rep_top_id, List<RepRoleWithGroupNamePath> roles)
        {
            // Fills the caller's list with one entry per group that has a role row for the
            // definition behind rep_top_id, with read/update/delete flags for each.
            try
            {
                //DbAccess 
                using (DbCommand command = DbFactory.CreateCommand())
                {
                // The query keeps only groups whose id is above the bound value and whose def_role
                // row belongs to the same def_top_id as the given report, ordered by group path.
                command.Connection = cm.GetConnection();

                StringBuilder sb = new StringBuilder();
                sb.Append(" SELECT A.group_id");
                sb.Append("       ,A.group_name_path");
                sb.Append("       ,COALESCE(B.ROLE_REP_READ   ,0) AS ROLE_REP_READ");
                sb.Append("       ,COALESCE(B.ROLE_REP_UPDATE ,0) AS ROLE_REP_UPDATE");
                sb.Append("       ,COALESCE(B.ROLE_REP_DELETE ,0) AS ROLE_REP_DELETE");
                sb.Append("  FROM  mst_group A LEFT JOIN def_role B ON A.group_id = B.group_id");
                sb.Append("  WHERE A.group_id > :conmasadmin_id");
                sb.Append("    AND B.def_top_id = (SELECT def_top_id FROM rep_top");
                sb.Append("                        WHERE rep_top_id = :rep_top_id)");
                sb.Append("  ORDER BY A.group_name_path");

                command.CommandText = sb.ToString();
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("conmasadmin_id", -999));
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", rep_top_id));

                // Creates an empty list when null is passed, so the loop below can always call
                // Exists and Add.
                if(roles == null)
                    roles = new List<RepRoleWithGroupNamePath>();

                using (DataTable result = command.GetDataSet().Tables[0])
                {
                    foreach (DataRow dr in result.Rows)
                    {
                        // Groups already in the list are skipped, so entries the caller supplied
                        // win over database values and no group is added twice. The cast needs the
                        // group_id column to come back as an int.
                        if (!roles.Exists(child => child.group_id == (int)dr["group_id"]))
                        {
                            var role = new RepRoleWithGroupNamePath();
                            role.rep_top_id = rep_top_id;
                            role.group_id = int.Parse(dr["GROUP_ID"].ToString());
                            role.group_name_path = dr["GROUP_NAME_PATH"].ToString();
                            // A flag is true only when the value's text is "1"; a missing role has
                            // already been turned into 0 by COALESCE and so reads as false.
                            role.role_rep_read = dr["ROLE_REP_READ"].ToString() == "1" ? true : false;
                            role.role_rep_update = dr["ROLE_REP_UPDATE"].ToString() == "1" ? true : false;
                            role.role_rep_delete = dr["ROLE_REP_DELETE"].ToString() == "1" ? true : false;
                            roles.Add(role);
                        }
                        
                    }

                }
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// 報告書リストを、検索条件をもとに抽出する
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public PaginatedList<RepTopWithLabel> GetReport(CommonIndexModel model, string userId, string locale)
        {

            // モデル展開
            InputReportIndexModel InModel = new InputReportIndexModel();
            // Copies the screen model into the search model. The Schedule controller overrides the
            // status filters and page size; every other controller passes its values through.
            InModel.repTop = model.repTops;
            InModel.LabelID = model.LabelID;
            // スケジュール参照一覧表示は公開済み・編集参照区分が1・2のみ表示する
            InModel.PublicStatus = model.ControllerName == "Schedule" ? "2" : model.PublicStatus;
            // For Schedule, "0,1" holds two values, so the main overload turns it into
            // EDIT_REFER_STATUS <= 1, and PublicStatus "2" becomes an equality filter.
            InModel.EditReferStatus = model.ControllerName == "Schedule" ? "0,1" : model.EditReferStatus;
            InModel.ReportTypeSheet = model.ReportTypeSheet;
            InModel.ReportTypeSet = model.ReportTypeSet;
            InModel.ReportTypeBook = model.ReportTypeBook;
            InModel.DefTopId = model.DefTopId;
            InModel.IsUnBind = model.IsUnBind;
            InModel.ForSchedule = model.ControllerName == "Schedule";

            InModel.SearchInfo = model.SearchInfo;
            InModel.SortColumn = model.SortColumn;
            InModel.SortDirection = model.SortDirection;

            InModel.PageIndex = model.PageIndex;

            // スケジュールの場合は別途専用条件で一覧表示する
            if (model.ControllerName == "Schedule")
            {
                // Schedule lists use their own page size setting, PageSizeRep, instead of
                // PageSize.
                InModel.PageSize = model.PageSizeRep;
            }
            else
            {
                InModel.PageSize = model.PageSize;
            }

            PaginatedList<RepTopWithLabel> report = GetReport(InModel, userId, locale);

            // Copies the flag back so the caller can tell whether the total count came from the
            // database or from the configured virtual maximum.
            model.IsNoneCount = InModel.IsNoneCount;

            return report;
        }

        /// <summary>
        /// Filters, counts and pages reports for the user, then enriches each row of the page. All
        /// queries reuse one command, so the parameters added during filtering stay bound through
        /// the count and page queries.
        /// </summary>
        public PaginatedList<RepTopWithLabel> GetReport(InputReportIndexModel model, string userId, string locale)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();

                // Reads the approval mode setting before the parameters are reset. It is passed to
                // GetApprovalWhere together with the user's group ids.
                string approveMode = ConMasUtility.GetMstCommonValue(command, "SEARCH_SETTING", "APPROVE_MODE", string.Empty);//承認区分取得

                //所属グループID取得
                string groupIds = GetGroupIds(userId);

                // Starts the filter parameters from an empty collection, then binds user_id before
                // any filter fragment is added.
                command.Parameters.Clear();

                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));

                //取得条件SQL文追加用
                string wSql = string.Empty;
                StringBuilder sb = new StringBuilder();

                //ラベルを対象とした検索条件をセットする
                //全て　 :ラベルで絞り込まない
                //Trash　:削除区分で絞り込むように変更
                //NoLabel:ラベルが付与されていないもを対象とする
                if (String.IsNullOrEmpty(model.LabelID))
                {
                    // Writes the default back into the model, so the caller also sees "All" after
                    // an empty label.
                    model.LabelID = "All";
                }

                // Always false here, so for any label except Trash, GetLabelWhere also requires a
                // matching rep_current row.
                var is_all_version = false;

                wSql += GetLabelWhere(command, model.LabelID, is_all_version, model.IsLabelUnderSearch);                

                bool isApprove = false;//承認済みステータスか否か

                // A status that does not parse as an ApprovalStatusOptions name or value is
                // ignored, and no approval filter is added. isApprove becomes true only for
                // Approve and is passed to GetListBaseQueryRapid.
                if (!string.IsNullOrEmpty(model.ApprovalStatus))
                {
                    SelectListData.ApprovalStatusOptions approvalStatusVal;
                    if (Enum.TryParse(model.ApprovalStatus, out approvalStatusVal))
                    {
                        wSql += GetApprovalWhere(approvalStatusVal, approveMode, groupIds);
                        isApprove = approvalStatusVal == SelectListData.ApprovalStatusOptions.Approve;  // 承認済みが選択されているか否か
                    }
                }

                // "-1" or empty means no filter. One value gives an equality test. A comma list
                // uses its last element as an upper bound, e.g. "0,1" gives <= 1. The model's
                // value is overwritten with that last element, so int.Parse gets a single number.
                if (!string.IsNullOrEmpty(model.EditReferStatus) && model.EditReferStatus != "-1")
                {
                    string[] editReferValues = model.EditReferStatus.Split(',');

                    if (editReferValues.Length == 1)
                    {
                        wSql += " AND A.EDIT_REFER_STATUS = :EDIT_REFER_STATUS";
                    }
                    else
                    {
                        wSql += " AND A.EDIT_REFER_STATUS <= :EDIT_REFER_STATUS";
                        model.EditReferStatus = editReferValues[editReferValues.Length - 1];
                    }

                    command.Parameters.Add(DbFactory.CreateParameter("EDIT_REFER_STATUS", int.Parse(model.EditReferStatus)));
                }

                if (!string.IsNullOrEmpty(model.PublicStatus) && model.PublicStatus != "-1")
                {
                    wSql += " AND A.PUBLIC_STATUS = :PUBLIC_STATUS";
                    command.Parameters.Add(DbFactory.CreateParameter("PUBLIC_STATUS", int.Parse(model.PublicStatus)));
                }

                // Type 1 is added for sheets and type 2 for sets, e.g. both checked gives IN
                // (1,2). With neither checked, only reports of other types match. Only these
                // constants are concatenated into the text.
                if (model.ReportTypeSheet || model.ReportTypeSet)
                {
                    List<int> reportTypeList = new List<int>();
                    if (model.ReportTypeSheet)
                    {
                        reportTypeList.Add(1);
                    }

                    if (model.ReportTypeSet)
                    {
                        reportTypeList.Add(2);
                    }

                    wSql += @" AND A.REPORT_TYPE IN (" + String.Join(",", reportTypeList) + ")";
                }
                else
                {
                    wSql += @" AND A.REPORT_TYPE NOT IN (1,2)";
                }

                int defTopId = 0;
                // A DefTopId that is not numeric is ignored, and no definition filter is added.
                if (!string.IsNullOrEmpty(model.DefTopId) && int.TryParse(model.DefTopId,out defTopId))
                {
                    wSql += " AND A.def_top_id = :def_top_id";
                    command.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                }

                //未バインダーチェックボックスがOn
                if (model.IsUnBind)
                {
                    // Keeps only reports whose rep_top_org appears in neither the binder source
                    // table nor the binder destination table.
                    wSql += @"
                        AND NOT EXISTS
                        (
                            SELECT rep_top_org FROM binder_rep_src brs
                            WHERE A.rep_top_org = brs.rep_top_org
                        )
                        AND NOT EXISTS
                        (
                            SELECT rep_top_org FROM binder_rep_dest brd
                            WHERE A.rep_top_org = brd.rep_top_org
                        )";
                }

                // CanUseInputValue is set before GetReportSearchWhere runs, so the search builder
                // sees the CLUSTER_VALUE_FILTER setting. The builder receives the command so it
                // can bind its own parameters.
                if (model.SearchInfo == null) model.SearchInfo = new ReportSearch();
                model.SearchInfo.CanUseInputValue = (ConMasUtility.GetMstCommonValue(cm, "SEARCH_SETTING", "CLUSTER_VALUE_FILTER", null) == "1");
                wSql += model.SearchInfo.GetReportSearchWhere(command);

                //ソート
                string sortColumn = Regex.IsMatch(model.SortColumn ?? string.Empty, @"^[A-Za-z0-9_]+$") ? model.SortColumn : "rep_top_id";
                string sortDirection = string.Equals(model.SortDirection, "DESC", StringComparison.OrdinalIgnoreCase) ? "DESC" : "ASC";
                string orderBy = "A." + sortColumn + " " + sortDirection;

                // 抽出件数取得SQL文取得
                string listQuery = GetListBaseQueryRapid(wSql, groupIds, isApprove);

                int recordCount = 0;
                // When the REPORT_LIST_IS_COUNT setting is "0", the count query is skipped and the
                // total is taken from VIRTUAL_COUNT_MAX instead.
                model.IsNoneCount = false;
                //件数をDBから取得するかどうか
                if ("0" == ConMasUtility.GetMstCommonValue(cm, "SEARCH_SETTING", "REPORT_LIST_IS_COUNT", string.Empty)) model.IsNoneCount = true;

                if (!model.IsNoneCount)
                {
                    // Counts the filtered rows by wrapping the base query as a subquery. {0} is
                    // filled with nothing, so no extra columns are selected just for the count.
                    StringBuilder listCountSql = new StringBuilder();
                    listCountSql.Clear();
                    listCountSql.Append(" SELECT COUNT(t1.rep_top_id) AS RECORD_COUNT FROM");
                    listCountSql.Append(" (");
                    listCountSql.Append(listQuery);
                    listCountSql.Append(" ) t1");
                    command.CommandText = string.Format(listCountSql.ToString(), string.Empty);

                    MvcApplication.logger.Debug("get report count fetch start");
                    using (DataTable listCountResult = command.GetDataSet().Tables[0])
                    {
                        MvcApplication.logger.Debug("get report count fetch end");
                        recordCount = int.Parse(listCountResult.Rows[0][0].ToString());
                    }
                }
                else
                {
                    // int.Parse throws a FormatException if VIRTUAL_COUNT_MAX is missing and the
                    // default empty string is returned.
                    recordCount = int.Parse(ConMasUtility.GetMstCommonValue(cm, "SEARCH_SETTING", "VIRTUAL_COUNT_MAX", string.Empty));
                }

                // ページング対象リストのため、定義作成
                PaginatedList<RepTopWithLabel> paginatedList = new PaginatedList<RepTopWithLabel>(recordCount, model.PageIndex, model.PageSize);

                // 抽出SQL文生成
                sb.Clear();
                // Extra columns for the page query. Each starts with a comma so it follows the
                // columns the base query already selects. Because this text is passed as a Format
                // argument and not as the format, the braces in {SAVE_COUNT} are left as they are.
                sb.Append("      ,COALESCE(A.REP_TOP_NAME, '') AS REP_TOP_NAME");
                sb.Append("      ,COALESCE(A.REP_TOP_ORG, A.REP_TOP_ID) AS DEF_TOP_ORG");
                sb.Append("      ,COALESCE(A.REV_NO, 1) AS REV_NO");
                sb.Append("      ,COALESCE(A.REP_TOP_ORG, A.REP_TOP_ID) AS DEF_TOP_ORG");
                sb.Append("      ,COALESCE(A.REV_NO, 1) AS REV_NO");
                sb.Append("      ,A.TOP_REMARKS1");
                sb.Append("      ,A.EDIT_REFER_STATUS");
                sb.Append("      ,A.SYS_REGIST_TIME");
                sb.Append("      ,A.SYS_REGIST_USER");
                sb.Append("      ,A.SYS_REGIST_USER_NAME AS SYS_REGIST_USER_NAME_ORG");
                sb.Append("      ,A.SYS_UPDATE_TIME");
                sb.Append("      ,A.SYS_UPDATE_USER");
                sb.Append("      ,A.SYS_UPDATE_USER_NAME AS SYS_UPDATE_USER_NAME_ORG");
                // Empty name columns are placeholders that the row loop fills when the stored user
                // name is empty.
                sb.Append("      ,'' AS SYS_REGIST_USER_NAME");
                sb.Append("      ,'' AS SYS_UPDATE_USER_NAME");
                // LOCKED is '1' when t4.user_id is neither null nor '0', otherwise '0'.
                sb.Append("      ,CASE COALESCE(t4.user_id, '0') WHEN '0' THEN '0' ELSE '1' END  as LOCKED");
                // Puts the display save count into the numbering text, e.g. "A-{SAVE_COUNT}" with
                // "3" gives "A-3", and a null count gives "A-".
                sb.Append("      ,REPLACE(A.AUTO_NUMBERING_VALUE, '{SAVE_COUNT}', COALESCE(A.AUTO_NUMBERING_DISPLAY_SAVE_COUNT, '')) AS AUTO_NUMBERING_VALUE");
                sb.Append("      ,A.AUTO_NUMBERING_MESSAGE");
                sb.Append("      ,A.AUTO_NUMBERING_SAVE_COUNT");
                sb.Append("      ,A.AUTO_NUMBERING_DISPLAY_SAVE_COUNT");

                // Fills {0} with the extra columns, then adds the validated sort and the paging
                // window from the paginated list.
                command.CommandText = string.Format(listQuery.ToString(), sb.ToString()) + " ORDER BY " + orderBy + " OFFSET " + paginatedList.FromIndex.ToString() + " limit " + paginatedList.ToIndex.ToString();
                
                List<RepTopWithLabel> reports = new List<RepTopWithLabel>();
                using (DataTable dataTable = command.GetDataSet().Tables[0])
                {
                    // An empty page skips the status, approval and role lookups altogether.
                    if (dataTable.Rows.Count > 0)
                    {
                        // ステータス名取得
                        SelectListData selectListData = new SelectListData(cm);
                        List<SelectListExItem> statusNames = selectListData.GetList(typeof(EditReferStatusOptions), false);

                        // The page's ids are joined as "id1,id2,..." so one approval lookup and
                        // one role lookup cover the whole page. Each row then finds its matches by
                        // rep_top_id.
                        using (DataTable approveTypeDt = GetApproveType(string.Join(",", dataTable.Rows.OfType<DataRow>().Select(child => child["rep_top_id"].ToString()).ToList<string>()), command, userId))
                        {
                            using (DataTable repRoleDt = GetReportRole(string.Join(",", dataTable.Rows.OfType<DataRow>().Select(child => child["rep_top_id"].ToString()).ToList<string>()), command, userId))
                            {
                                int ListIndex = 1;
                                foreach (DataRow dr in dataTable.Rows)
                                {
                                    RepTopWithLabel report = new RepTopWithLabel();
                                    report.rep_top_id = int.Parse(dr["REP_TOP_ID"].ToString());
                                    // A name that is empty or only whitespace is shown as "...".
                                    report.rep_top_name = (string.IsNullOrEmpty(dr["REP_TOP_NAME"].ToString().Trim()) ? "..." : dr["REP_TOP_NAME"].ToString());
                                    // DEF_TOP_ORG falls back to rep_top_id in SQL, so it is never
                                    // null when parsed here.
                                    report.rep_top_org = int.Parse(dr["DEF_TOP_ORG"].ToString());
                                    report.rev_no = int.Parse(dr["REV_NO"].ToString());
                                    report.top_remarks1 = dr["TOP_REMARKS1"].ToString();
                                    report.edit_refer_status = int.Parse(dr["EDIT_REFER_STATUS"].ToString());
                                    report.sys_regist_time = DateTime.Parse(dr["SYS_REGIST_TIME"].ToString());
                                    report.sys_regist_user = dr["SYS_REGIST_USER"].ToString();
                                    report.sys_update_time = DateTime.Parse(dr["SYS_UPDATE_TIME"].ToString());
                                    report.sys_update_user = dr["SYS_UPDATE_USER"].ToString();
                                    report.locked = dr["LOCKED"].ToString();
                                    report.auto_numbering_value = dr.Field<string>("AUTO_NUMBERING_VALUE");
                                    report.auto_numbering_message = dr.Field<string>("AUTO_NUMBERING_MESSAGE");
                                    // The save count is set only when the column has text;
                                    // otherwise the property keeps its default.
                                    if (dr["AUTO_NUMBERING_SAVE_COUNT"] != null && !string.IsNullOrEmpty(dr["AUTO_NUMBERING_SAVE_COUNT"].ToString()))
                                    {
                                        report.auto_numbering_save_count = int.Parse(dr["AUTO_NUMBERING_SAVE_COUNT"].ToString());
                                    }
                                    report.auto_numbering_display_save_count = dr.Field<string>("AUTO_NUMBERING_DISPLAY_SAVE_COUNT");

                                    // ステータス名振り分け
                                    report.edit_refer_status_name = string.Empty;
                                    // Matches the numeric status code against the option values as
                                    // strings. With no match, the name stays empty.
                                    if (statusNames != null && statusNames.Exists(child => child.Value == report.edit_refer_status.ToString()))
                                        report.edit_refer_status_name = statusNames.Where(child => child.Value == report.edit_refer_status.ToString()).First().Text;

                                    // 報告書 登録者・更新者氏名存在しない場合(MCMAN-483)
                                    if (string.IsNullOrEmpty(dr["SYS_REGIST_USER_NAME_ORG"].ToString()))
                                        dr["SYS_REGIST_USER_NAME"] = GetUserName(report.sys_regist_user, command);

                                    // 報告書 登録者・更新者氏名表示(MCMAN-469)
                                    report.sys_regist_user_name = ConMasUtility.GetUserNameDisplay(dr["SYS_REGIST_USER_NAME_ORG"].ToString(), dr["SYS_REGIST_USER_NAME"].ToString(), report.sys_regist_user);
                                    // Same lookup and display rule for the updating user.
                                    if (string.IsNullOrEmpty(dr["SYS_UPDATE_USER_NAME_ORG"].ToString()))
                                        dr["SYS_UPDATE_USER_NAME"] = GetUserName(report.sys_update_user, command);
                                    report.sys_update_user_name = ConMasUtility.GetUserNameDisplay(dr["SYS_UPDATE_USER_NAME_ORG"].ToString(), dr["SYS_UPDATE_USER_NAME"].ToString(), report.sys_update_user);

                                    // 編集権限、削除権限確認
                                    report.role_update = "0";
                                    // Both rights default to "0" when the role lookup returns no
                                    // row for this report. Otherwise the first matching row's
                                    // values are copied.
                                    report.role_delete = "0";
                                    if (repRoleDt.Rows.Count > 0 && repRoleDt.Rows.OfType<DataRow>().Where(child => child["rep_top_id"].ToString() == report.rep_top_id.ToString()).Count() > 0)
                                    {
                                        DataRow repRole = repRoleDt.Rows.OfType<DataRow>().Where(child => child["rep_top_id"].ToString() == report.rep_top_id.ToString()).First();
                                        report.role_update = repRole["role_update"].ToString();
                                        report.role_delete = repRole["role_delete"].ToString();
                                    }

                                    // 承認権限確認
                                    report.approve = "0";
                                    // The approve flag is "1" if the approval lookup returned any
                                    // row for this report.
                                    if (approveTypeDt.Rows.Count > 0 && approveTypeDt.Rows.OfType<DataRow>().Where(child => child["rep_top_id"].ToString() == report.rep_top_id.ToString()).Count() > 0)
                                        report.approve = "1";

                                    //modelにページングパラメータを格納させる
                                    report.CurrentPageIndex = model.PageIndex;
                                    // ListIndex numbers the rows from 1 within the current page
                                    // only.
                                    report.ListIndex = ListIndex;
                                    ListIndex++;

                                    reports.Add(report);
                                }
                            }
                        }
                    }
                }

                //ラベル情報取得SQL文作成
                command.CommandText = "SELECT B.* FROM "
                                    + " REP_LABEL     AS A, "
                                    + " MST_LABEL_REP AS B "
                                    + "WHERE A.MST_LABEL_ID = B.MST_LABEL_ID "
                                    + " AND  A.REP_TOP_ID   = :REP_TOP_ID "
                                    + "ORDER BY B.DIPLAY_NUMBER";

                foreach (RepTopWithLabel report in reports)
                {
                    DbParameter p1 = DbFactory.CreateParameter("REP_TOP_ID", report.rep_top_id);
                    // Clears all parameters each time, which also drops the filter parameters;
                    // those are no longer needed once the page has been read.
                    command.Parameters.Clear();
                    command.Parameters.Add(p1);
                    using (DataTable labelDataTable = command.GetDataSet().Tables[0])
                    {
                        foreach (DataRow drl in labelDataTable.Rows)
                        {
                            mst_label_rep mlr = new mst_label_rep();
                            mlr.mst_label_id = int.Parse(drl["MST_LABEL_ID"].ToString());
                            // A null parent label is stored as Common.PATH_ROOT, and a null icon
                            // as Common.LABEL_NOT_ICON.
                            mlr.upper_label_id = (drl["UPPER_LABEL_ID"] == DBNull.Value ? Common.PATH_ROOT : int.Parse(drl["UPPER_LABEL_ID"].ToString()));
                            mlr.label_name = drl["LABEL_NAME"].ToString();
                            mlr.label_id_path = drl["LABEL_ID_PATH"].ToString();
                            mlr.label_name_path = drl["LABEL_NAME_PATH"].ToString();
                            mlr.label_icon_id = drl["LABEL_ICON_ID"] == DBNull.Value ? Common.LABEL_NOT_ICON : int.Parse(drl["LABEL_ICON_ID"].ToString());
                            mlr.label_back_color = drl["LABEL_BACK_COLOR"].ToString();
                            mlr.label_fore_color = drl["LABEL_FORE_COLOR"].ToString();
                            mlr.label_remarks = drl["LABEL_REMARKS"].ToString();
                            mlr.diplay_number = int.Parse(drl["DIPLAY_NUMBER"].ToString());
                            report.labels.Add(mlr);
                        }
                    }
                }

                // 対象一覧をページング対象リストに格納
                paginatedList.SetDataSource(reports.AsQueryable<RepTopWithLabel>());

                return paginatedList;

            }
        }

        /// <summary>
        /// 報告書リストを、検索条件をもとに抽出する
        /// </summary>
        /// <param name="model"></param>
        public List<RepTopWithLabel> GetReportIndexList(InputReportIndexModel model, string userId, int pageIndex, int pageSize)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();

                string approveMode = ConMasUtility.GetMstCommonValue(command, "SEARCH_SETTING", "APPROVE_MODE", string.Empty);//承認区分取得

                //所属グループID取得
                string groupIds = GetGroupIds(userId);

                command.Parameters.Clear();

                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));

                //取得条件SQL文追加用
                string wSql = string.Empty;
                StringBuilder sb = new StringBuilder();

                //ラベルを対象とした検索条件をセットする
                //全て　 :ラベルで絞り込まない
                //Trash　:削除区分で絞り込むように変更
                //NoLabel:ラベルが付与されていないもを対象とする
                if (String.IsNullOrEmpty(model.LabelID))
                {
                    model.LabelID = "All";
                }

                var is_all_version = false;

                wSql += GetLabelWhere(command, model.LabelID, is_all_version, model.IsLabelUnderSearch);                              

                if (!string.IsNullOrEmpty(model.ApprovalStatus))
                {
                    SelectListData.ApprovalStatusOptions approvalStatusVal;
                    if (Enum.TryParse(model.ApprovalStatus, out approvalStatusVal))
                    {
                        wSql += GetApprovalWhere(approvalStatusVal, approveMode, groupIds);
                    }
                }

                if (!string.IsNullOrEmpty(model.EditReferStatus) && model.EditReferStatus != "-1")
                {
                    // Unlike GetReport, this overload has no comma-list handling: the value goes
                    // straight to int.Parse, so it must be a single number.
                    wSql += " AND A.EDIT_REFER_STATUS = :EDIT_REFER_STATUS";
                    command.Parameters.Add(DbFactory.CreateParameter("EDIT_REFER_STATUS", int.Parse(model.EditReferStatus)));
                }

                if (!string.IsNullOrEmpty(model.PublicStatus) && model.PublicStatus != "-1")
                {
                    wSql += " AND A.PUBLIC_STATUS = :PUBLIC_STATUS";
                    command.Parameters.Add(DbFactory.CreateParameter("PUBLIC_STATUS", int.Parse(model.PublicStatus)));
                }

                if (model.ReportTypeSheet || model.ReportTypeSet)
                {
                    List<int> reportTypeList = new List<int>();
                    if (model.ReportTypeSheet)
                    {
                        reportTypeList.Add(1);
                    }

                    if (model.ReportTypeSet)
                    {
                        reportTypeList.Add(2);
                    }

                    wSql += @" AND A.REPORT_TYPE IN (" + String.Join(",", reportTypeList) + ")";
                }
                else
                {
                    wSql += @" AND A.REPORT_TYPE NOT IN (1,2)";
                }

                if (model.SearchInfo == null) model.SearchInfo = new ReportSearch();
                wSql += model.SearchInfo.GetReportSearchWhere(command);

                //ソート
                string sortColumn = Regex.IsMatch(model.SortColumn ?? string.Empty, @"^[A-Za-z0-9_]+$") ? model.SortColumn : "rep_top_id";
                string sortDirection = string.Equals(model.SortDirection, "DESC", StringComparison.OrdinalIgnoreCase) ? "DESC" : "ASC";
                string orderBy = "A." + sortColumn + " " + sortDirection;

                // 抽出SQL文取得
                string listQuery = GetListBaseQueryRapid(wSql, groupIds, false);

                // pageIndex is zero-based here, e.g. pageIndex 2 with pageSize 20 gives OFFSET 40
                // limit 20. {0} gets no extra columns.
                command.CommandText = string.Format(listQuery.ToString(), string.Empty) + " ORDER BY " + orderBy + " OFFSET " + (pageIndex * pageSize).ToString() + " limit " + pageSize.ToString();
                
                List<RepTopWithLabel> reports = new List<RepTopWithLabel>();
                using (DataTable dataTable = command.GetDataSet().Tables[0])
                {
                    if (dataTable.Rows.Count > 0)
                    {
                        int ListIndex = 1;
                        foreach (DataRow dr in dataTable.Rows)
                        {
                            RepTopWithLabel report = new RepTopWithLabel();
                            report.rep_top_id = int.Parse(dr["REP_TOP_ID"].ToString());
                            //modelにページングパラメータを格納させる
                            report.CurrentPageIndex = pageIndex;
                            // ListIndex counts from 1 within the fetched page, and
                            // CurrentPageIndex records which page it came from.
                            report.ListIndex = ListIndex;
                            ListIndex++;
                            reports.Add(report);
                        }
                    }
                }

                return reports;
            }
        }

        /// <summary>
        /// ラベルIDをもとに、Where文を返却する
        /// </summary>
        /// <param name="command">SQL文</param>
        /// <param name="labelId">ラベルID</param>
        /// <param name="isAllRevision">全ver.指定か</param>
        /// <param name="isUnderLabel">下位ラベル</param>
        /// <returns>Where文</returns>
        public string GetLabelWhere(DbCommand command, string labelId, bool isAllRevision = false, bool isUnderLabel = false)
        {
            try
            {
                string wSql = string.Empty;
                StringBuilder sb = new StringBuilder();

                sb.Clear();

                //「Trash」が選択されている
                //削除済みデータ(deleted=1)を対象とする。
                if (labelId == "Trash")
                {
                    // Trash selects only deleted reports and ignores both the current-revision and
                    // label filters.
                    wSql += " AND A.DELETED = 1";
                }
                //Trash以外が選択されている
                else
                {
                    wSql += " AND A.DELETED = 0";

                    // Unless all revisions are asked for, only reports with a row in rep_current
                    // are kept.
                    if (!isAllRevision)
                        wSql += " AND EXISTS (SELECT 1 FROM rep_current WHERE A.rep_top_id = rep_current.rep_top_id)";

                    //「All」:全データ対象 
                    //「NoLabel」:ラベル付けられていないデータ対象
                    //「それ以外」:選択されたラベルが付与されているデータ対象
                    if (String.IsNullOrEmpty(labelId) || labelId == "All")
                    {
                    }
                    else if (labelId == "NoLabel")
                    {
                        // NoLabel keeps reports that have no REP_LABEL row at all.
                        sb.Clear();
                        sb.Append(" AND NOT EXISTS");
                        sb.Append(" (");
                        sb.Append("   SELECT 1 FROM ");
                        sb.Append("REP_LABEL B");
                        sb.Append("   WHERE A.REP_TOP_ID = B.REP_TOP_ID");
                        sb.Append(" )");

                        wSql += sb.ToString();
                    }
                    else if (!String.IsNullOrEmpty(labelId) & isUnderLabel)
                    {
                        // Matches reports carrying the label or any label below it. The recursive
                        // query starts at label_id and repeatedly adds rows whose upper_label_id
                        // is an id already found, e.g. label 5 with child 8 and grandchild 12
                        // matches 5, 8 and 12.
                        sb.Clear();
                        sb.Append(" AND EXISTS");
                        sb.Append(" (");
                        sb.Append("   SELECT 1 FROM ");
                        sb.Append("REP_LABEL B");
                        sb.Append("   WHERE A.REP_TOP_ID = B.REP_TOP_ID");
                        sb.Append("   AND EXISTS");
                        sb.Append("       (");
                        sb.Append("         SELECT under.mst_label_id FROM");
                        sb.Append("         (");
                        sb.Append("           WITH RECURSIVE r AS");
                        sb.Append("           (");
                        sb.Append("             SELECT mst_label_id, label_id_path FROM ");
                        sb.Append("mst_label_rep");
                        sb.Append(" WHERE mst_label_id = :label_id UNION ALL SELECT mst_label_rep.mst_label_id, mst_label_rep.label_id_path from mst_label_rep, r where r.mst_label_id = mst_label_rep.upper_label_id");
                        sb.Append("           )");
                        sb.Append("           SELECT DISTINCT * FROM r ");
                        sb.Append("         ) under");
                        sb.Append("         WHERE under.mst_label_id = B.MST_LABEL_ID ");
                        sb.Append("       )");
                        sb.Append(" )");

                        wSql += sb.ToString();
                        // Any label id other than All, NoLabel or Trash must be numeric, or
                        // int.Parse throws.
                        command.Parameters.Add(DbFactory.CreateParameter("label_id", int.Parse(labelId)));
                    }
                    else
                    {
                        // Without the under-label option, only reports carrying exactly this label
                        // match.
                        sb.Clear();
                        sb.Append(" AND EXISTS");
                        sb.Append(" (");
                        sb.Append("   SELECT 1 FROM ");
                        sb.Append("REP_LABEL B");
                        sb.Append("   WHERE A.REP_TOP_ID = B.REP_TOP_ID");
                        sb.Append("   AND   B.MST_LABEL_ID = :label_id");
                        sb.Append(" )");

                        wSql += sb.ToString();
                        command.Parameters.Add(DbFactory.CreateParameter("label_id", int.Parse(labelId)));
                    }

                }

                // Returns an empty string only when labelId is "All" or empty and isAllRevision is
                // true; otherwise the fragment has at least the deleted test.
                return wSql;
            }
            catch (Exception exc)
            {
                throw exc;
            }

        }

    }


}
