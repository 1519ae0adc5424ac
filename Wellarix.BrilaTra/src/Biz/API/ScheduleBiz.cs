using System.Data.Common;
using System.Xml.Linq;

using Wellarix.Standard.Db;
using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// 予定(rep_schedule)のAPI Serviceクラス
    /// </summary>
    public class ScheduleBiz : MasterTableBiz
    {
        private static readonly Field[] fields =
        {
            new Field("scheduleId", Kind.Int, key: true, auto: true),
            new Field("repTopId", Kind.Int, required: true),
            new Field("taskId", Kind.Int),
            new Field("orderComment"),
            new Field("workComment"),
            new Field("startDate", Kind.DateTime, required: true),
            new Field("endDate", Kind.DateTime, required: true),
            new Field("startTime"),
            new Field("endTime"),
            new Field("finishStatus", Kind.Int)
        };

        public ScheduleBiz()
            : base("ScheduleBiz.xml")
        {
        }

        protected override Field[] Fields => fields;

        protected override string ElementName => "schedule";

        protected override string DefaultType => FileType.xml.ToString();

        /// <summary>
        /// 予定一覧取得(type 省略時は XML)
        /// </summary>
        public object GetSchedule(ConMasHttpContext httpContext)
        {
            return GetList(httpContext);
        }

        /// <summary>
        /// 予定削除(scheduleId: カンマ区切り)
        /// </summary>
        public XElement DeleteSchedule(ConMasHttpContext httpContext)
        {
            return DeleteByParam(httpContext, "scheduleId");
        }

        /// <summary>
        /// 開始日が終了日より後なら 15000、帳票が無ければ 15001
        /// </summary>
        protected override ResultCode CheckRow(System.Func<string, string> value, out string field)
        {
            field = string.Empty;
            if (HolidayBiz.IsBefore(value("endDate"), value("startDate"))) return ResultCode.scheduleResigstDateError;
            if (IsIgnore(value("repTopId"))) return ResultCode.success;
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = ConnectionManager.GetConnection();
                cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_id", int.Parse(value("repTopId"))));
                cmd.CommandText = Query("existsReport");
                return System.Convert.ToInt32(cmd.ExecuteScalar()) > 0 ? ResultCode.success : ResultCode.scheduleRegistReportError;
            }
        }

        private static bool IsIgnore(string value) => value == "{ignore}";
    }
}
