using System;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 休日(mst_holiday)の1行。HolidayTo があれば HolidayFrom からの期間の休日。
    /// </summary>
    public class MstHoliday
    {
        public int HolidayId { get; set; }
        public string HolidayName { get; set; }
        public DateTime? HolidayFrom { get; set; }
        public DateTime? HolidayTo { get; set; }
    }
}
