/*
 * Holds the criteria a user enters for searching report records and definition records, and turns
 * them into SQL condition text plus bound parameters. A caller fills the properties and may call
 * ExsistSearchInfo to see whether any criterion was given. It then passes a DbCommand to
 * GetReportSearchWhere or GetDefinisitonSearchWhere, which adds parameters to that command and
 * returns fragments that each start with " AND ". The returned text therefore has to follow an
 * existing WHERE condition in that same command's SQL. Free-text criteria are compared in
 * half-width form with ILIKE, and date bounds come from the private GetDateTime, which combines a
 * date with optional time text.
 */
using Wellarix.Standard.Db;
using System;
using System.Data.Common;
using System.Text;

namespace ConMasManager.Models
{
    /// <summary>
    /// 検索条件クラス(帳表)
    /// </summary>
    [Serializable]
    public class ReportSearch : SearchBase
    {
        /// <summary>管理表ID(From)</summary>
        public string ReportId { get; set; }
        /// <summary>管理表名称</summary>
        public string ReportName { get; set; }
        /// <summary>備考</summary>
        public string Remarks { get; set; }
        /// <summary>入力値</summary>
        public string InputValue { get; set; }
        /// <summary>登録者</summary>
        public string RegistUser { get; set; }
        /// <summary>更新者</summary>
        public string UpdateUser { get; set; }
        /// <summary>システムキー</summary>
        public string SystemKey { get; set; }

        /// <summary>登録年月日(From)</summary>
        public DateTime? RegistDateFrom { get; set; }
        /// <summary>登録時間(From)</summary>
        public string RegistTimeFrom { get; set; }
        /// <summary>登録年月日時間(From)</summary>
        public DateTime? RegistDateTimeFrom { get; set; }
        /// <summary>登録年月日(To)</summary>
        public DateTime? RegistDateTo { get; set; }
        /// <summary>登録時間(To)</summary>
        public string RegistTimeTo { get; set; }
        /// <summary>登録年月日時間(To)</summary>
        public DateTime? RegistDateTimeTo { get; set; }

        /// <summary>更新年月日(From)</summary>
        public DateTime? UpdateDateFrom { get; set; }
        /// <summary>更新時間(From)</summary>
        public string UpdateTimeFrom { get; set; }
        /// <summary>更新年月日時間(From)</summary>
        public DateTime? UpdateDateTimeFrom { get; set; }
        /// <summary>更新年月日(To)</summary>
        public DateTime? UpdateDateTo { get; set; }
        /// <summary>更新時間(To)</summary>
        public string UpdateTimeTo { get; set; }
        /// <summary>更新年月日時間(To)</summary>
        public DateTime? UpdateDateTimeTo { get; set; }

        /// <summary>入力値を検索条件に利用する：true、利用しない：false</summary>
        public bool CanUseInputValue { get; set; } = false;

        /// <summary>帳連携テーブル名</summary>
        public string CooperationTable { get; set; }

        /// <summary>
        /// 検索情報が存在するかを取得
        /// </summary>
        /// <returns>検索情報が存在する場合は true。存在しない場合は false</returns>
        public bool ExsistSearchInfo()
        {
            // Starts as true and turns false only when every criterion tested below is empty.
            var rt = true;

            // ReportId is tested only against null, so an empty string still counts as a given
            // criterion, while the text fields use IsNullOrEmpty; the time strings,
            // CanUseInputValue and CooperationTable are not tested, so criteria holding only a
            // cooperation table code give false.
            if (this.ReportId == null
                && !this.RegistDateFrom.HasValue
                && !this.RegistDateTo.HasValue
                && !this.UpdateDateFrom.HasValue
                && !this.UpdateDateTo.HasValue
                && string.IsNullOrEmpty(this.ReportName)
                && string.IsNullOrEmpty(this.Remarks)
                && string.IsNullOrEmpty(this.InputValue)
                && string.IsNullOrEmpty(this.RegistUser)
                && string.IsNullOrEmpty(this.UpdateUser)
                && string.IsNullOrEmpty(SystemKey)
                )
            {
                rt = false;
            }

            return rt;
        }

        /// <summary>
        /// 帳系画面(REP_TOP)のwhere部分を取得
        /// </summary>
        /// <param name="command">コマンド</param>
        /// <returns></returns>
        public string GetReportSearchWhere(DbCommand command)
        {
            // Collects every fragment; with no criteria set the result is the empty string and
            // nothing is added to command, so these criteria put no filter on the caller's query.
            var sb = new StringBuilder();

            // キー
            if (!string.IsNullOrWhiteSpace(this.ReportId))
            {
                int i = 0;

                // where句は数値のみと限定させるため、差異を作る
                if (!int.TryParse(this.ReportId, out i))
                {
                    // where句は数値のみと限定させるため、差異を作る
                    sb.Append(" AND 1 = 2");
                }
                else
                {
                    // For a numeric key such as "42" the report id must equal 42; other text such
                    // as "42a" took the branch above and adds the always-false 1 = 2, so no row
                    // matches.
                    sb.Append(" AND a.rep_top_id = :rep_top_id");
                    // The key is parsed again here instead of reusing the out value; this parse
                    // cannot fail because TryParse has just succeeded on the same text.
                    command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", int.Parse(this.ReportId)));
                }
            }

            // 管理表名
            if (!string.IsNullOrWhiteSpace(this.ReportName))
            {
                // i numbers the terms so each gets its own parameter name, rep_top_name_0,
                // rep_top_name_1 and so on, because repeated names would collide in one command.
                int i = 0;

                // Each term returned by SplitAndValueWhere adds its own AND condition, so a row
                // must match every term, not just one of them.
                foreach (var searchStr in Wellarix.BrilaTra.Common.SearchValueUtility.SplitAndValueWhere(this.ReportName))
                {
                    // convert_full2half on the column and ReplaceStringToHalfWidth on the value
                    // put both sides into half-width form, and ILIKE ignores case, so full-width
                    // and half-width input find the same rows.
                    sb.Append($" AND convert_full2half(a.rep_top_name) ILIKE :rep_top_name_{i.ToString()}");
                    // The value is converted to half-width first and then shaped into the ILIKE
                    // pattern by GetLikeSearchString; the name given here must equal the
                    // placeholder text after the colon.
                    command.Parameters.Add(DbFactory.CreateParameter($"rep_top_name_{i.ToString()}", Wellarix.BrilaTra.Common.SearchValueUtility.GetLikeSearchString(Wellarix.BrilaTra.Common.SearchValueUtility.ReplaceStringToHalfWidth(searchStr))));
                    i++;
                }
            }


            //備考
            if (!string.IsNullOrWhiteSpace(this.Remarks))
            {
                int i = 0;
                // The template below writes {0} where string.Format later inserts the term index,
                // giving names such as remarks_0.
                StringBuilder sbRemarks = new StringBuilder();

                foreach (var searchStr in Wellarix.BrilaTra.Common.SearchValueUtility.SplitAndValueWhere(this.Remarks))
                {
                    // A term matches when it is found in any one of the ten remark columns
                    // TOP_REMARKS1 to TOP_REMARKS10, and separate terms are still joined with AND.
                    sbRemarks.Append(" AND (");
                    sbRemarks.Append("         convert_full2half(A.TOP_REMARKS1)  ILIKE :remarks_{0}");
                    sbRemarks.Append("      OR convert_full2half(A.TOP_REMARKS2)  ILIKE :remarks_{0}");
                    sbRemarks.Append("      OR convert_full2half(A.TOP_REMARKS3)  ILIKE :remarks_{0}");
                    sbRemarks.Append("      OR convert_full2half(A.TOP_REMARKS4)  ILIKE :remarks_{0}");
                    sbRemarks.Append("      OR convert_full2half(A.TOP_REMARKS5)  ILIKE :remarks_{0}");
                    sbRemarks.Append("      OR convert_full2half(A.TOP_REMARKS6)  ILIKE :remarks_{0}");
                    sbRemarks.Append("      OR convert_full2half(A.TOP_REMARKS7)  ILIKE :remarks_{0}");
                    sbRemarks.Append("      OR convert_full2half(A.TOP_REMARKS8)  ILIKE :remarks_{0}");
                    sbRemarks.Append("      OR convert_full2half(A.TOP_REMARKS9)  ILIKE :remarks_{0}");
                    sbRemarks.Append("      OR convert_full2half(A.TOP_REMARKS10) ILIKE :remarks_{0}");
                    sbRemarks.Append("     )");
                    // The template goes through string.Format with the index, which is why its
                    // placeholders are written as {0} and not as an interpolated string.
                    sb.Append(string.Format(sbRemarks.ToString(), i.ToString()));
                    // The SQL refers to this one name in all ten ILIKE tests, and a single
                    // parameter is added for it.
                    command.Parameters.Add(DbFactory.CreateParameter($"remarks_{i.ToString()}", Wellarix.BrilaTra.Common.SearchValueUtility.GetLikeSearchString(Wellarix.BrilaTra.Common.SearchValueUtility.ReplaceStringToHalfWidth(searchStr))));
                    i++;
                }
            }

            // 入力値
            if (this.CanUseInputValue)
            {
                // 検索フィールドに値が入っている場合のみ
                if (!string.IsNullOrWhiteSpace(this.InputValue))
                {
                    int i = 0;
                    StringBuilder sbInputValue = new StringBuilder();

                    foreach (var searchStr in Wellarix.BrilaTra.Common.SearchValueUtility.SplitAndValueWhere(this.InputValue))
                    {
                        // The report matches when some cluster on one of its sheets holds an input
                        // value like the term; clusters whose type is in the NOT IN list, such as
                        // FixedText or Image, are left out of the test.
                        sbInputValue.Append(" AND EXISTS");
                        sbInputValue.Append(" (");
                        sbInputValue.Append("   SELECT 1 FROM REP_CLUSTER E INNER JOIN REP_SHEET SH ON E.REP_SHEET_ID = SH.REP_SHEET_ID");
                        // This ties the subquery to the outer row through alias A, so the outer
                        // query must call its report table A or a; PostgreSQL folds unquoted
                        // identifiers, so both spellings name the same alias.
                        sbInputValue.Append("   WHERE A.REP_TOP_ID = SH.REP_TOP_ID");
                        sbInputValue.Append("   AND   SH.REP_SHEET_ID = E.REP_SHEET_ID");
                        sbInputValue.Append("   AND   convert_full2half(E.INPUT_VALUE) ILIKE :input_value_{0}");
                        sbInputValue.Append("   AND   E.CLUSTER_TYPE NOT IN ('FixedText','FreeText','Image','DrawingImage','Create','Inspect','Approve')");
                        sbInputValue.Append(" )");
                        sb.Append(string.Format(sbInputValue.ToString(), i.ToString()));
                        // Same half-width conversion and pattern building as for the name and
                        // remark terms, under input_value_N.
                        command.Parameters.Add(DbFactory.CreateParameter($"input_value_{i.ToString()}", Wellarix.BrilaTra.Common.SearchValueUtility.GetLikeSearchString(Wellarix.BrilaTra.Common.SearchValueUtility.ReplaceStringToHalfWidth(searchStr))));
                        i++;
                    }
                }
            }

            // 登録者
            if (!string.IsNullOrWhiteSpace(this.RegistUser))
            {
                // The whole text, not split into terms, is tested three ways: against the stored
                // user id, against the name in MST_USER for that id, and against the user name
                // stored on the row; any one match is enough.
                sb.Append($" AND (convert_full2half(A.SYS_REGIST_USER) ILIKE :regist_user OR EXISTS( SELECT 1 FROM MST_USER UU WHERE A.SYS_REGIST_USER = UU.USER_ID AND convert_full2half(UU.USER_NAME) ILIKE :regist_user) OR convert_full2half(A.SYS_REGIST_USER_NAME) ILIKE :regist_user)");
                // The single regist_user parameter fills all three placeholders in the fragment
                // above.
                command.Parameters.Add(DbFactory.CreateParameter("regist_user", Wellarix.BrilaTra.Common.SearchValueUtility.GetLikeSearchString(Wellarix.BrilaTra.Common.SearchValueUtility.ReplaceStringToHalfWidth(this.RegistUser))));
            }

            // 更新者
            if (!string.IsNullOrWhiteSpace(this.UpdateUser))
            {
                // Same three-way test as for the registering user, but against the update columns,
                // with one update_user parameter.
                sb.Append($" AND (convert_full2half(A.SYS_UPDATE_USER) ILIKE :update_user OR EXISTS( SELECT 1 FROM MST_USER UU WHERE A.SYS_UPDATE_USER = UU.USER_ID AND convert_full2half(UU.USER_NAME) ILIKE :update_user) OR convert_full2half(A.SYS_UPDATE_USER_NAME) ILIKE :update_user)");
                command.Parameters.Add(DbFactory.CreateParameter("update_user", Wellarix.BrilaTra.Common.SearchValueUtility.GetLikeSearchString(Wellarix.BrilaTra.Common.SearchValueUtility.ReplaceStringToHalfWidth(this.UpdateUser))));
            }

            // システムキー
            if (!string.IsNullOrWhiteSpace(SystemKey))
            {
                int i = 0;
                StringBuilder sbSystemKey = new StringBuilder();

                foreach (var searchStr in Wellarix.BrilaTra.Common.SearchValueUtility.SplitAndValueWhere(this.SystemKey))
                {
                    sbSystemKey.Append(" AND (");
                    // Unlike the other text fields, the system_key columns are not wrapped in
                    // convert_full2half while the value is still converted to half-width; a term
                    // matches when any of the five keys is like it.
                    sbSystemKey.Append("         A.system_key1 ILIKE :system_key_{0}");
                    sbSystemKey.Append("      OR A.system_key2 ILIKE :system_key_{0}");
                    sbSystemKey.Append("      OR A.system_key3 ILIKE :system_key_{0}");
                    sbSystemKey.Append("      OR A.system_key4 ILIKE :system_key_{0}");
                    sbSystemKey.Append("      OR A.system_key5 ILIKE :system_key_{0}");
                    sbSystemKey.Append("     )");
                    sb.Append(string.Format(sbSystemKey.ToString(), i.ToString()));
                    command.Parameters.Add(DbFactory.CreateParameter($"system_key_{i.ToString()}", Wellarix.BrilaTra.Common.SearchValueUtility.GetLikeSearchString(Wellarix.BrilaTra.Common.SearchValueUtility.ReplaceStringToHalfWidth(searchStr))));
                    i++;
                }

            }

            //登録日
            if (this.RegistDateFrom != null)
            {
                // The From bound is inclusive and, with no usable time text, starts at 00:00:00 of
                // that day through GetDateTime's default.
                sb.Append(" AND A.SYS_REGIST_TIME >= :regist_date_time_from");
                command.Parameters.Add(DbFactory.CreateParameter("regist_date_time_from", this.GetDateTime(this.RegistDateFrom, this.RegistTimeFrom)));
            }
            // The To bound is also inclusive (<=). If no time is given, GetDateTime yields
            // the last second of the To day.
            if (this.RegistDateTo != null)
            {
                sb.Append(" AND A.SYS_REGIST_TIME <= :regist_date_time_to");
                command.Parameters.Add(DbFactory.CreateParameter("regist_date_time_to", this.GetDateTime(this.RegistDateTo, this.RegistTimeTo, "23:59:59")));
            }

            // 更新日
            if (this.UpdateDateFrom != null)
            {
                // Update bounds follow the same rule as the registration bounds: for a day D with
                // UpdateTimeFrom "8:30" the bound is D 08:30:00, and with no time it is D
                // 00:00:00.
                sb.Append(" AND A.SYS_UPDATE_TIME >= :update_date_time_from");
                command.Parameters.Add(DbFactory.CreateParameter("update_date_time_from", this.GetDateTime(this.UpdateDateFrom, this.UpdateTimeFrom)));
            }
            if (this.UpdateDateTo != null)
            {
                // With UpdateTimeTo blank the inclusive upper bound is D 23:59:59, so rows updated
                // on day D up to its last whole second are kept.
                sb.Append(" AND A.SYS_UPDATE_TIME <= :update_date_time_to");
                command.Parameters.Add(DbFactory.CreateParameter("update_date_time_to", this.GetDateTime(this.UpdateDateTo, this.UpdateTimeTo, "23:59:59")));
            }
            // The result is either empty or a run of fragments each starting with " AND ", in the
            // order the criteria were tested.
            return sb.ToString();
        }

        /// <summary>
        /// 定義書(SHT_TOP)のwhere部分を取得
        /// </summary>
        /// <param name="command">コマンド</param>
        /// <returns></returns>
        public string GetDefinisitonSearchWhere(DbCommand command)
        {
            // Builds the same kind of fragment list as GetReportSearchWhere, but against
            // definition columns, without the input-value search and with a cooperation table
            // filter at the end; parameter names are shared with the report method, so calling
            // both with one command would add each name twice.
            var sb = new StringBuilder();

            // キー
            if (!string.IsNullOrWhiteSpace(this.ReportId))
            {
                int i = 0;

                // where句は数値のみと限定させるため、差異を作る
                if (!int.TryParse(this.ReportId, out i))
                {
                    // where句は数値のみと限定させるため、差異を作る
                    sb.Append(" AND 1 = 2");
                }
                else
                {
                    // A numeric key filters def_top_id; non-numeric text took the branch above and
                    // matches nothing.
                    sb.Append(" AND a.def_top_id = :def_top_id");
                    command.Parameters.Add(DbFactory.CreateParameter("def_top_id", int.Parse(this.ReportId)));
                }
            }

            // 定義書名
            if (!string.IsNullOrWhiteSpace(this.ReportName))
            {
                int i = 0;

                foreach (var searchStr in Wellarix.BrilaTra.Common.SearchValueUtility.SplitAndValueWhere(this.ReportName))
                {
                    // Each term must be found in def_top_name, compared in half-width form exactly
                    // as report names are.
                    sb.Append($" AND convert_full2half(a.def_top_name) ILIKE :def_top_name_{i.ToString()}");
                    command.Parameters.Add(DbFactory.CreateParameter($"def_top_name_{i.ToString()}", Wellarix.BrilaTra.Common.SearchValueUtility.GetLikeSearchString(Wellarix.BrilaTra.Common.SearchValueUtility.ReplaceStringToHalfWidth(searchStr))));
                    i++;
                }
            }

            //備考
            if (!string.IsNullOrWhiteSpace(this.Remarks))
            {
                int i = 0;
                StringBuilder sbRemarks = new StringBuilder();

                foreach (var searchStr in Wellarix.BrilaTra.Common.SearchValueUtility.SplitAndValueWhere(this.Remarks))
                {
                    // Same ten remark columns and the same remarks_N parameter names as in the
                    // report search.
                    sbRemarks.Append(" AND (");
                    sbRemarks.Append("         convert_full2half(A.TOP_REMARKS1)  ILIKE :remarks_{0}");
                    sbRemarks.Append("      OR convert_full2half(A.TOP_REMARKS2)  ILIKE :remarks_{0}");
                    sbRemarks.Append("      OR convert_full2half(A.TOP_REMARKS3)  ILIKE :remarks_{0}");
                    sbRemarks.Append("      OR convert_full2half(A.TOP_REMARKS4)  ILIKE :remarks_{0}");
                    sbRemarks.Append("      OR convert_full2half(A.TOP_REMARKS5)  ILIKE :remarks_{0}");
                    sbRemarks.Append("      OR convert_full2half(A.TOP_REMARKS6)  ILIKE :remarks_{0}");
                    sbRemarks.Append("      OR convert_full2half(A.TOP_REMARKS7)  ILIKE :remarks_{0}");
                    sbRemarks.Append("      OR convert_full2half(A.TOP_REMARKS8)  ILIKE :remarks_{0}");
                    sbRemarks.Append("      OR convert_full2half(A.TOP_REMARKS9)  ILIKE :remarks_{0}");
                    sbRemarks.Append("      OR convert_full2half(A.TOP_REMARKS10) ILIKE :remarks_{0}");
                    sbRemarks.Append("     )");
                    sb.Append(string.Format(sbRemarks.ToString(), i.ToString()));
                    command.Parameters.Add(DbFactory.CreateParameter($"remarks_{i.ToString()}", Wellarix.BrilaTra.Common.SearchValueUtility.GetLikeSearchString(Wellarix.BrilaTra.Common.SearchValueUtility.ReplaceStringToHalfWidth(searchStr))));
                    i++;
                }
            }

            // 登録者
            if (!string.IsNullOrWhiteSpace(this.RegistUser))
            {
                // Same three-way user match as in the report search, against the registering user.
                sb.Append($" AND (convert_full2half(A.SYS_REGIST_USER) ILIKE :regist_user OR EXISTS( SELECT 1 FROM MST_USER UU WHERE A.SYS_REGIST_USER = UU.USER_ID AND convert_full2half(UU.USER_NAME) ILIKE :regist_user) OR convert_full2half(A.SYS_REGIST_USER_NAME) ILIKE :regist_user)");
                command.Parameters.Add(DbFactory.CreateParameter("regist_user", Wellarix.BrilaTra.Common.SearchValueUtility.GetLikeSearchString(Wellarix.BrilaTra.Common.SearchValueUtility.ReplaceStringToHalfWidth(this.RegistUser))));
            }

            // 更新者
            if (!string.IsNullOrWhiteSpace(this.UpdateUser))
            {
                // Same three-way user match, against the updating user.
                sb.Append($" AND (convert_full2half(A.SYS_UPDATE_USER) ILIKE :update_user OR EXISTS( SELECT 1 FROM MST_USER UU WHERE A.SYS_UPDATE_USER = UU.USER_ID AND convert_full2half(UU.USER_NAME) ILIKE :update_user) OR convert_full2half(A.SYS_UPDATE_USER_NAME) ILIKE :update_user)");
                command.Parameters.Add(DbFactory.CreateParameter("update_user", Wellarix.BrilaTra.Common.SearchValueUtility.GetLikeSearchString(Wellarix.BrilaTra.Common.SearchValueUtility.ReplaceStringToHalfWidth(this.UpdateUser))));
            }

            // システムキー
            if (!string.IsNullOrWhiteSpace(SystemKey))
            {
                int i = 0;
                StringBuilder sbSystemKey = new StringBuilder();

                foreach (var searchStr in Wellarix.BrilaTra.Common.SearchValueUtility.SplitAndValueWhere(this.SystemKey))
                {
                    sbSystemKey.Append(" AND (");
                    // System keys are again compared without convert_full2half on the columns.
                    sbSystemKey.Append("         A.system_key1 ILIKE :system_key_{0}");
                    sbSystemKey.Append("      OR A.system_key2 ILIKE :system_key_{0}");
                    sbSystemKey.Append("      OR A.system_key3 ILIKE :system_key_{0}");
                    sbSystemKey.Append("      OR A.system_key4 ILIKE :system_key_{0}");
                    sbSystemKey.Append("      OR A.system_key5 ILIKE :system_key_{0}");
                    sbSystemKey.Append("     )");
                    sb.Append(string.Format(sbSystemKey.ToString(), i.ToString()));
                    command.Parameters.Add(DbFactory.CreateParameter($"system_key_{i.ToString()}", Wellarix.BrilaTra.Common.SearchValueUtility.GetLikeSearchString(Wellarix.BrilaTra.Common.SearchValueUtility.ReplaceStringToHalfWidth(searchStr))));
                    i++;
                }

            }

            //登録日
            if (this.RegistDateFrom != null)
            {
                // Date bounds use GetDateTime exactly as in the report search: From defaults to
                // 00:00:00 and To to 23:59:59.
                sb.Append(" AND A.SYS_REGIST_TIME >= :regist_date_time_from");
                command.Parameters.Add(DbFactory.CreateParameter("regist_date_time_from", GetDateTime(this.RegistDateFrom, this.RegistTimeFrom)));
            }
            if (this.RegistDateTo != null)
            {
                sb.Append(" AND A.SYS_REGIST_TIME <= :regist_date_time_to");
                command.Parameters.Add(DbFactory.CreateParameter("regist_date_time_to", GetDateTime(this.RegistDateTo, this.RegistTimeTo, "23:59:59")));
            }

            // 更新日
            if (this.UpdateDateFrom != null)
            {
                sb.Append(" AND A.SYS_UPDATE_TIME >= :update_date_time_from");
                command.Parameters.Add(DbFactory.CreateParameter("update_date_time_from", GetDateTime(this.UpdateDateFrom, this.UpdateTimeFrom)));
            }
            if (this.UpdateDateTo != null)
            {
                sb.Append(" AND A.SYS_UPDATE_TIME <= :update_date_time_to");
                command.Parameters.Add(DbFactory.CreateParameter("update_date_time_to", GetDateTime(this.UpdateDateTo, this.UpdateTimeTo, "23:59:59")));
            }

            // 帳票連携テーブル名
            if (!string.IsNullOrEmpty(CooperationTable) && int.TryParse(CooperationTable, out int cooperationTblCd) && cooperationTblCd > -1)
            {
                // The filter is added only when CooperationTable parses to an integer of zero or
                // more: "3" gives cooperation_table = 3, while "-1", "" or "abc" add nothing,
                // meaning no filter instead of no match, unlike a non-numeric ReportId.
                sb.Append(" AND A.cooperation_table = :cooperation_table");
                // The parsed integer is bound, not the text, so input with surrounding spaces such
                // as " 3 " still binds 3.
                command.Parameters.Add(DbFactory.CreateParameter("cooperation_table", cooperationTblCd));
            }

            // As in the report method, an empty result means no definition criteria were applied.
            return sb.ToString();
        }

        // ReportSearchクラスのみで利用
        private DateTime GetDateTime(DateTime? date, string time, string defaultTime = "00:00:00")
        {
            // Needs date to have a value, since date.Value throws InvalidOperationException on
            // null; every caller tests the date before calling.
            DateTime dateTime;
            // Only the time of day is taken from time: any date part it carries is dropped and
            // replaced by date.
            if (DateTime.TryParse(time, out DateTime writeTime))
            {

                // The date is printed as yyyy/MM/dd and joined with the time printed as HH:mm:ss,
                // then parsed back, so fractions of a second are cut; for time "9:05" the result
                // is that day at 09:05:00.
                dateTime = DateTime.Parse(date.Value.ToString("yyyy/MM/dd") + " " + DateTime.Parse(time).ToString("HH:mm:ss"));
            }
            else
            {
   
                // When the time text is null, empty or not parseable, the bound falls back to
                // defaultTime: midnight for a "From" bound, 23:59:59 of that day for a "To" bound.
                dateTime = DateTime.Parse(date.Value.ToString("yyyy/MM/dd") + " " + defaultTime);
            }

            // The result always falls on the calendar day of date, at the given time or at
            // defaultTime.
            return dateTime;
        }
    }
}
