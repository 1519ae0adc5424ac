using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz;
using Xunit;
using ManagerReportBiz = Wellarix.BrilaTra.Biz.Manager.ReportBiz;

namespace Reports.Tests
{
    /// <summary>
    /// The report-reading jobs of 004/009 (GetReportDetail, GetCalendarList, Views/ReportList) through the Biz classes the pages call.
    /// </summary>
    [Collection("db")]
    public class ReportReadTests : System.IDisposable
    {
        readonly ReportDb db = new ReportDb();

        public void Dispose() => db.Dispose();

        [Fact]
        public void DetailAnswersTheReportWithItsClustersAndUrlScheme()
        {
            db.AddReport();
            XElement x = db.Biz<ReportDetailBiz>().GetDetail(db.Page("topId=" + db.TopId));

            XElement detail = x.Element("detailInfo");
            Assert.Equal("点検表", detail.Element("topName").Value);
            Assert.Equal("jp.co.wellarix.ireporter.openreport:repid=" + db.TopId, detail.Element("urlScheme").Value);
            Assert.Equal(new[] { "1", "2" }, detail.Element("clusters").Elements("cluster").Select(c => c.Element("clusterId").Value));
        }

        [Fact]
        public void DetailHidesClustersOnlyOtherGroupsMaySee()
        {
            db.AddReport();
            // cluster 2: role and refer rows for a group the user is not in; cluster 1: also the user's group
            db.Exec("INSERT INTO rep_cluster_role (rep_sheet_id, cluster_id, group_id) VALUES (:t, 1, -1), (:t, 2, -1)");
            db.Exec("INSERT INTO rep_cluster_refer (rep_sheet_id, cluster_id, group_id) VALUES (:t, 1, :g), (:t, 2, -1)");

            XElement x = db.Biz<ReportDetailBiz>().GetDetail(db.Page("topId=" + db.TopId));

            Assert.Equal(new[] { "1" }, x.Element("detailInfo").Element("clusters").Elements("cluster").Select(c => c.Element("clusterId").Value));
        }

        [Fact]
        public void DetailForAUserInNoGroupHidesTheRestrictedClusters()
        {
            db.AddReport();
            db.Exec("INSERT INTO rep_cluster_role (rep_sheet_id, cluster_id, group_id) VALUES (:t, 2, :g)");
            db.Exec("INSERT INTO rep_cluster_refer (rep_sheet_id, cluster_id, group_id) VALUES (:t, 2, :g)");
            db.Exec("DELETE FROM mst_group_affiation WHERE user_id = :u");

            XElement x = db.Biz<ReportDetailBiz>().GetDetail(db.Page("topId=" + db.TopId));

            Assert.Equal(new[] { "1" }, x.Element("detailInfo").Element("clusters").Elements("cluster").Select(c => c.Element("clusterId").Value));
        }

        [Fact]
        public void DetailOfSeveralTopsAndBadParameters()
        {
            db.AddReport();
            XElement set = db.Biz<ReportDetailBiz>().GetDetail(db.Page("topIds=" + db.TopId + ",-5&resultType=2"));
            // a report that does not exist adds no detailInfo
            Assert.Single(set.Elements("detailInfo"));

            Assert.Equal("2", db.Biz<ReportDetailBiz>().GetDetail(db.Page("topId=abc")).Element("error").Element("code").Value);
            Assert.Equal("2", db.Biz<ReportDetailBiz>().GetDetail(db.Page("")).Element("error").Element("code").Value);
        }

        [Fact]
        public void CalendarListsTheUsersSchedulesAndHolidaysOfTheMonth()
        {
            db.AddReport();
            db.Exec("INSERT INTO rep_schedule (rep_top_id, order_comment, start_date, end_date, start_time) VALUES (:t, '指示', '2031-05-10', '2031-05-11', '09:30')");
            db.Exec("INSERT INTO rep_schedule_user (schedule_id, user_id) SELECT schedule_id, :u FROM rep_schedule WHERE rep_top_id = :t");
            db.Exec("INSERT INTO mst_holiday (holiday_name, holiday_from, holiday_to) VALUES ('r-test', '2031-05-03', '2031-05-05')");
            try
            {
                var biz = db.Biz<GetCalendarListBiz>();
                XElement x = biz.GetCalenderList(db.Page("year=2031&month=5&publicStatus=-1"));

                XElement task = x.Element("tasks").Elements("task").Single(t => t.Element("itemId").Value == db.TopId.ToString());
                Assert.Equal("2031/05/10 09:30:00", task.Element("startDate").Value);
                Assert.Equal("2031/05/11 00:00:00", task.Element("finishDate").Value);
                Assert.Contains(x.Element("holidays").Elements("holiday"), h => h.Element("holidayName").Value == "r-test");

                // another month: neither the task nor the holiday
                XElement june = biz.GetCalenderList(db.Page("year=2031&month=6&publicStatus=-1"));
                Assert.DoesNotContain(june.Element("tasks").Elements("task"), t => t.Element("itemId").Value == db.TopId.ToString());
                Assert.DoesNotContain(june.Element("holidays").Elements("holiday"), h => h.Element("holidayName").Value == "r-test");

                Assert.Equal("2", biz.GetCalenderList(db.Page("year=2031&publicStatus=-1")).Element("error").Element("code").Value);
            }
            finally
            {
                db.Exec("DELETE FROM mst_holiday WHERE holiday_name = 'r-test'");
            }
        }

        [Fact]
        public void CalendarListsAScheduleSpanningTheWholeMonth()
        {
            db.AddReport();
            db.Exec("INSERT INTO rep_schedule (rep_top_id, order_comment, start_date, end_date) VALUES (:t, '長期', '2031-04-20', '2031-06-10')");
            db.Exec("INSERT INTO rep_schedule_user (schedule_id, user_id) SELECT schedule_id, :u FROM rep_schedule WHERE rep_top_id = :t");

            XElement may = db.Biz<GetCalendarListBiz>().GetCalenderList(db.Page("year=2031&month=5&publicStatus=-1"));
            Assert.Contains(may.Element("tasks").Elements("task"), t => t.Element("itemId").Value == db.TopId.ToString());
        }

        [Fact]
        public void DevReportListFiltersByLabel()
        {
            db.AddReport();
            var biz = db.Biz<ManagerReportBiz>();
            Assert.Contains(biz.GetList(db.Page("")).Rows.Cast<System.Data.DataRow>(), r => r["rep_top_id"].ToString() == db.TopId.ToString());
            Assert.DoesNotContain(biz.GetList(db.Page("label=completed")).Rows.Cast<System.Data.DataRow>(), r => r["rep_top_id"].ToString() == db.TopId.ToString());
            // an unknown label answers an empty table
            Assert.Equal(0, biz.GetList(db.Page("label=nosuch")).Rows.Count);
        }
    }
}
