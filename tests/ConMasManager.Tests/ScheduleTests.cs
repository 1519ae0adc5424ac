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
