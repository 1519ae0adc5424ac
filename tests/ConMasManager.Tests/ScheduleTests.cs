using System;
using System.IO;
using System.Linq;
using System.Text;
using ConMasManager.Models;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.Standard.Db;
using Xunit;

namespace ConMasManager.Tests
{
    /// <summary>
    /// 予定画面(ScheduleController)の休日の取込・編集とカレンダー表示を、アクションが呼ぶ HolidayBiz / ScheduleRepository で動かす(ライセンス確認の後ろ)。
    /// </summary>
    public class ScheduleTests : IDisposable
    {
        private const string User = "scheduletest";
        private readonly ConnectionManager cm = new ConnectionManager(ManagerDb.ConnectionString);
        private readonly ScheduleRepository repository;

        public ScheduleTests()
        {
            ManagerDb.SignIn(User);
            cm.GetConnection().Open();
            repository = new ScheduleRepository(cm);
        }

        public void Dispose()
        {
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                cmd.CommandText = "DELETE FROM mst_holiday WHERE sys_regist_user = :u";
                cmd.Parameters.Add(DbFactory.CreateParameter("u", User));
                cmd.ExecuteNonQuery();
            }
            cm.Dispose();
            ManagerDb.SignOut();
        }

        [Fact]
        public void HolidayIsGeneratedEditedAndShownOnTheCalendar()
        {
            // 休日の一括作成(CSV取込): 2行目は期間が逆なのでエラー、1行目だけ登録
            var biz = new HolidayBiz();
            biz.Initialize(cm);
            var userInfo = new UserInfo { UserId = User };
            var csv = new MemoryStream(Encoding.UTF8.GetBytes("創立記念日,2091/04/10,2091/04/11\r\n逆,2091/05/02,2091/05/01\r\n"));
            var list = biz.SetCSVData(csv, userInfo, "65001");
            Assert.True(string.IsNullOrEmpty(list[0].ErrorCd));
            Assert.False(string.IsNullOrEmpty(list[1].ErrorCd));
            biz.ImportData(list, userInfo, "127.0.0.1");

            var holiday = repository.GetHoliday(2091).Single();
            Assert.Equal("創立記念日", holiday.holiday_name);

            // 休日の編集
            holiday.holiday_name = "記念日";
            holiday.holiday_to = new DateTime(2091, 4, 12);
            repository.SaveHoliday(holiday);
            Assert.Equal("記念日", repository.GetHoliday(2091, 4).Single().holiday_name);

            // カレンダーの4/12に休日が付く
            var month = new Calendar().GetCalendarMonth(2091, 4);
            repository.SetCalenderSch(month);
            var day = month.Weeks.SelectMany(w => w.Days).First(d => d != null && d.Month == 4 && d.Day == 12);
            Assert.Equal("記念日", day.HolidayList.Single().holiday_name);
        }

        [Fact]
        public void ScheduleSpanningTheWholeMonthIsShownOnceOnItsDays()
        {
            // 3月から6月までの予定: 4月のカレンダーの前後にはみ出していても、4月の日に出る。利用者2人・グループ2つに割り当てても1件
            const int id = 990381;
            string[] cleanup = { "DELETE FROM rep_schedule_user WHERE schedule_id = :t", "DELETE FROM rep_schedule_group WHERE schedule_id = :t", "DELETE FROM rep_schedule WHERE schedule_id = :t",
                "DELETE FROM rep_role WHERE rep_top_id = :t", "DELETE FROM rep_top WHERE rep_top_id = :t",
                "DELETE FROM mst_group_affiation WHERE group_id = :t", "DELETE FROM mst_group WHERE group_id = :t" };
            foreach (var sql in cleanup) ManagerDb.Exec(cm, sql, id, User);
            try
            {
                ManagerDb.Exec(cm, "INSERT INTO mst_group (group_id, group_name, group_id_path, group_name_path) VALUES (:t, 'scheduletest', :tp, 'scheduletest')", id, User);
                ManagerDb.Exec(cm, "INSERT INTO mst_group_affiation (group_id, user_id) VALUES (:t, :u)", id, User);
                ManagerDb.Exec(cm, "INSERT INTO rep_top (rep_top_id, rep_top_name, rep_top_org, rev_no, edit_refer_status, public_status, report_type, deleted) VALUES (:t, '長期点検', :t, 1, 1, 1, 0, 0)", id, User);
                ManagerDb.Exec(cm, "INSERT INTO rep_role (rep_top_id, group_id, role_rep_read) VALUES (:t, :t, 1)", id, User);
                ManagerDb.Exec(cm, "INSERT INTO rep_schedule (schedule_id, rep_top_id, start_date, end_date, report_type) VALUES (:t, :t, '2091-03-01', '2091-06-30', 0)", id, User);
                ManagerDb.Exec(cm, "INSERT INTO rep_schedule_user (schedule_id, user_id) VALUES (:t, :u), (:t, :u || '2')", id, User);
                ManagerDb.Exec(cm, "INSERT INTO rep_schedule_group (schedule_id, group_id) VALUES (:t, :t), (:t, :t + 1)", id, User);

                var month = new Calendar().GetCalendarMonth(2091, 4);
                repository.SetCalenderSch(month, User);
                var day = month.Weeks.SelectMany(w => w.Days).First(d => d != null && d.Month == 4 && d.Day == 15);
                Assert.Single(day.SchDataList, s => s.schedule_id == id);
            }
            finally
            {
                foreach (var sql in cleanup) ManagerDb.Exec(cm, sql, id, User);
            }
        }

        [Fact]
        public void CalendarOfAYearIsShownAgainWhenTheSessionHasNoTaskRegistration()
        {
            // 年付きのカレンダーを開き直す(再読み込み): セッションに予定登録からの戻り情報が無くても、その年月を出す
            var controller = ControllerHost.Attach(new ConMasManager.Controllers.ScheduleController());
            var shown = Assert.IsType<System.Web.Mvc.ViewResult>(controller.CalendarView(2091, 4, "", "", 12));
            var model = Assert.IsType<ScheduleCalendarModel>(shown.Model);
            Assert.Equal(2091, model.CurrentYear);
            Assert.Equal(4, model.CurrentMonth);
        }
    }
}
