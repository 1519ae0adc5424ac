/*
 * Builds the XML payload for a monthly calendar: the tasks visible to one user, plus the holidays
 * that fall in the same month. GetCalenderList reads year, month and publicStatus from the request
 * and stores them with the user ID in the instance properties. It then fills a conmas root with a
 * tasks element and a holidays element. GetRepCalenderList reuses the same task query, filtered by
 * TopId, with no date or status filter. The private query methods read those properties, so the
 * properties must be set before the XML builders run. The SQL text comes from an XML file that the
 * constructor loads.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Configuration;
using System.Xml.Linq;

using Wellarix.Standard.Biz;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Util;

namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// カレンダー用のデータ取得処理(予定リスト情報取得)
    /// </summary>
    public class GetCalendarListBiz : BaseBiz
    {
        /// <summary>
        /// The constructor resolves this name against the ClientSettings app setting; the file must
        /// provide baseQuery/list and baseQuery/holidayList.
        /// </summary>
        private const string XML_FILE_NAME = "CalendarListBiz.xml";
        protected XElement queryXml;
        protected DateTime NowDate;

        /// <summary>
        /// Only GetCalenderList sets this; GetRepCalenderList leaves it unchanged.
        /// </summary>
        protected WebPage.ConMasPage targetPage;

        /// <summary>
        /// 年
        /// </summary>
        protected int Year { get; set; }
        /// <summary>
        /// 月
        /// </summary>
        protected int Month { get; set; }
        /// <summary>
        /// 行動予定
        /// </summary>
        protected int PublicStatus { get; set; }
        /// <summary>
        /// 現場ID
        /// </summary>
        protected int TopId { get; set; }
        /// <summary>
        /// ユーザーID
        /// </summary>
        protected string UserId { get; set; }

        /// <summary>
        /// 取得する予定開始日
        /// </summary>
        /// <returns></returns>
        private DateTime GetFromDate()
        {
            // First instant of the requested month; a Month out of range, such as 13, makes the
            // DateTime constructor throw ArgumentOutOfRangeException.
            return new DateTime(this.Year, this.Month, 1, 0, 0, 0);
        }

        /// <summary>
        /// 取得する予定終了日
        /// </summary>
        /// <returns></returns>
        private DateTime GetToDate()
        {
            // Last second of the month; DaysInMonth is used, so February of a leap year ends on
            // day 29 at 23:59:59.
            return new DateTime(this.Year, this.Month, DateTime.DaysInMonth(this.Year, this.Month), 23, 59, 59);
        }

        #region
        /// <summary>
        /// 表示する月に該当する休日一覧を取得
        /// </summary>
        /// <returns></returns>
        private DataTable GetHolidayData()
        {
            using (var cmd = DbFactory.CreateCommand())
            {
                var sql = new StringBuilder();

                // The connection comes from the shared ConnectionManager, and only the command is
                // disposed by the using block.
                cmd.Connection = this.ConnectionManager.GetConnection();
                cmd.Parameters.Clear();

                // This method is reached only from GetCalenderList, after Year and Month are set
                // from the request; the -1 values used by GetRepCalenderList would make
                // GetFromDate throw.
                cmd.Parameters.Add(DbFactory.CreateParameter("fromDate", GetFromDate()));
                cmd.Parameters.Add(DbFactory.CreateParameter("toDate", GetToDate()));

                cmd.CommandText = queryXml.Element("baseQuery").Element("holidayList").Value; ;

                // Only the first table of the returned DataSet is used.
                return CommandUtility.GetDataSet(cmd).Tables[0];
            }
        }
        /// <summary>
        /// 休日一覧取得処理
        /// </summary>
        /// <param name="xHolidays"></param>
        /// <returns></returns>
        private XElement GetHolidayXml(XElement xHolidays)
        {
            // Appends one holiday element per row to the element passed in and returns that same
            // element, so a caller can ignore the return value, as GetCalenderList does.
            using (var dt = this.GetHolidayData())
            {
                foreach (DataRow row in dt.Rows)
                {
                    var xTask = new XElement("holiday");

                    // Values are written through ToString, so a database null becomes an empty
                    // element.
                    xTask.Add(new XElement("holidayFrom", row["holiday_from"].ToString()));
                    xTask.Add(new XElement("holidayTo", row["holiday_to"].ToString()));
                    xTask.Add(new XElement("holidayName", row["holiday_name"].ToString()));

                    xHolidays.Add(xTask);

                }
                return xHolidays;
            }

        }
        #endregion

        #region カレンダー用の予定一覧データ取得

        /// <summary>
        /// 予定一覧データ取得
        /// </summary>
        /// <returns></returns>
        private DataTable GetCalenderData()
        {

            using (var cmd = DbFactory.CreateCommand())
            {
                var sql = new StringBuilder();

                cmd.Connection = this.ConnectionManager.GetConnection();
                cmd.Parameters.Clear();

                // The current user is always a filter; each other condition is added only when its
                // property is not -1, which is how GetRepCalenderList turns off the date and
                // status filters.
                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", this.UserId));
                if (this.Year > -1 && this.Month > -1)
                {
                    cmd.Parameters.Add(DbFactory.CreateParameter("fromDate", this.GetFromDate()));
                    cmd.Parameters.Add(DbFactory.CreateParameter("toDate", this.GetToDate()));
                    // A task is included if its span overlaps the month. A task without an end date
                    // is tested on its start date.
                    sql.Append(" AND (sch.start_date <= :toDate AND COALESCE(sch.end_date, sch.start_date) >= :fromDate)");
                }
                if (this.TopId > -1)
                {
                    cmd.Parameters.Add(DbFactory.CreateParameter("top_id", this.TopId));
                    // GetCalenderList sets TopId to -1, so this rep_top_id filter never applies on
                    // the monthly path.
                    sql.Append(" AND top.rep_top_id = :top_id");
                }
                if (this.PublicStatus > -1)
                {
                    cmd.Parameters.Add(DbFactory.CreateParameter("public_status", this.PublicStatus));
                    sql.Append(" AND top.public_status = :public_status");
                }

                // The list query is a format string: the collected conditions, each starting with
                // AND, replace its {0} placeholder, so literal braces in that query must be
                // doubled; with no optional filter active the placeholder becomes empty.
                cmd.CommandText = string.Format(queryXml.Element("baseQuery").Element("list").Value, sql);

                return CommandUtility.GetDataSet(cmd).Tables[0];
            }
        }
        /// <summary>
        /// 検索結果をXMLへ格納
        /// </summary>
        /// <param name="xTasks"></param>
        /// <returns></returns>
        private XElement GetCalenderXml(XElement xTasks)
        {
            string szStartDate = string.Empty;
            string szEndDate = string.Empty;
            // Both date strings are reassigned for every row, so no value carries over from one
            // task to the next.
            using (var dt = GetCalenderData())
            {
                foreach (DataRow row in dt.Rows)
                {
                    var xTask = new XElement("task");

                    xTask.Add(new XElement("taskId", row["task_id"].ToString()));
                    xTask.Add(new XElement("taskName", row["task_name"].ToString()));
                    xTask.Add(new XElement("taskRemark", row["task_remark"].ToString()));
                    xTask.Add(new XElement("orderComment", row["order_comment"].ToString()));
                    xTask.Add(new XElement("workComment", row["work_comment"].ToString()));
                    szStartDate = row["start_date"].ToString();
                    szEndDate = row["end_date"].ToString();
                    // A start_time such as 09:30 is appended as " 09:30:00"; a missing time falls
                    // back to midnight, so startDate always has a time part.
                    if (!string.IsNullOrEmpty(row["start_time"].ToString()))
                    {
                        szStartDate += " " + row["start_time"].ToString() + ":00";
                    }
                    else
                    {
                        szStartDate += " 00:00:00";
                    }
                    // An empty end_date leaves finishDate empty instead of giving it a midnight
                    // time.
                    if (!string.IsNullOrEmpty(szEndDate))
                    {
                        if (!string.IsNullOrEmpty(row["end_time"].ToString()))
                        {
                            szEndDate += " " + row["end_time"].ToString() + ":00";
                        }
                        else
                        {
                            szEndDate += " 00:00:00";
                        }
                    }
                    else
                    {
                        szEndDate = string.Empty;
                    }

                    xTask.Add(new XElement("startDate", szStartDate));
                    xTask.Add(new XElement("finishDate", szEndDate));
                    xTask.Add(new XElement("finishStatus", row["finish_status"].ToString()));

                    // The extra report fields are written only when TopId is -1, which is the
                    // monthly calendar path; the report calendar gets only the task and date
                    // fields.
                    if (this.TopId == -1)
                    {
                        xTask.Add(new XElement("type", row["report_type"].ToString()));
                        xTask.Add(new XElement("itemId", row["rep_top_id"].ToString()));
                        xTask.Add(new XElement("name", row["rep_top_name"].ToString()));
                        // icon_id and detailInfo are fixed values and are not read from the row.
                        xTask.Add(new XElement("icon_id", "0"));
                        xTask.Add(new XElement("editStatus", row["edit_refer_status"].ToString()));
                        xTask.Add(new XElement("registTime", row["sys_regist_time"].ToString()));
                        xTask.Add(new XElement("updateTime", row["sys_update_time"].ToString()));
                        xTask.Add(new XElement("detailInfo"));
                        xTask.Add(new XElement("mobileSave", row["mobile_save"].ToString()));
                        xTask.Add(new XElement("mobileReportSave", row["mobile_report_save"].ToString()));

                        xTask.Add(new XElement("dispRemarks", row["dispRemarks"].ToString()));
                    }

                    xTasks.Add(xTask);
                }

                return xTasks;
            }
        }

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GetCalendarListBiz()
        {
            // The AppSettings value is joined directly to the file name, so it must end with a
            // path separator; if the file is missing, construction throws.
            this.queryXml = XElement.Load(ConfigurationManager.AppSettings["ClientSettings"] + XML_FILE_NAME);

            this.NowDate = DateTime.Now;
        }

        /// <param name="page"></param>
        /// <returns></returns>
        public XElement GetCalenderList(WebPage.ConMasPage page)
        {
            try
            {
                targetPage = page;

                // パラメータをセット
                int year;
                // Each parameter must parse as an integer, and a missing or non-numeric value
                // returns an error element instead of throwing. Ranges are not checked here, so
                // month 13 parses and fails only later, in GetFromDate.
                if (!int.TryParse(targetPage.Request.Params["year"], out year)) { return CommonErrorGenerator.GenerateError(2); }

                int month;
                if (!int.TryParse(targetPage.Request.Params["month"], out month)) { return CommonErrorGenerator.GenerateError(2); }

                int publicStatus;
                if (!int.TryParse(targetPage.Request.Params["publicStatus"], out publicStatus)) { return CommonErrorGenerator.GenerateError(2); }


                Year = year;
                Month = month;
                PublicStatus = publicStatus;
                // TopId -1 turns off the rep_top_id filter and turns on the full set of report
                // fields in each task.
                TopId = -1;
                UserId = targetPage.AuthManager.UserInfo.UserId;

                var xRoot = new XElement("conmas");

                //タスク情報追加
                xRoot.Add(new XElement("tasks"));
                // Both builders append into the child element just added to xRoot and depend on
                // the properties set above.
                GetCalenderXml(xRoot.Element("tasks"));

                //休日情報追加
                xRoot.Add(new XElement("holidays"));
                GetHolidayXml(xRoot.Element("holidays"));

                return xRoot;
            }
            catch (Exception err)
            {
                // Errors are logged and then rethrown to the caller, including DateTime range
                // errors from an invalid month.
                Global.logger.Error(err);
                throw err;
            }
        }

        /// <summary>
        /// 日報用のカレンダー情報を取得
        /// </summary>
        /// <param name="topId"></param>
        /// <param name="userId"></param>
        public XElement GetRepCalenderList(int topId, string userId)
        {
            try
            {
                // -1 turns off the date and status conditions, so this returns every task of the
                // user for this topId, across all months.
                Year = -1;
                Month = -1;
                PublicStatus = -1;
                // A topId of -1 would also drop the rep_top_id filter and switch to the long task
                // format.
                TopId = topId;
                UserId = userId;

                // Returns a bare tasks element, with no holidays and no conmas root.
                var xTasks = new XElement("tasks");
                GetCalenderXml(xTasks);

                return xTasks;
            }
            catch (Exception err)
            {
                Global.logger.Error(err);
                throw err;
            }
        }
    }
}
