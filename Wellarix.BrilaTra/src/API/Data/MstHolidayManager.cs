using System.Collections.Generic;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// mst_holiday (休日) のテーブルアクセスです。
    /// </summary>
    public static class MstHolidayManager
    {
        public static readonly string PrimaryKey = FieldName.HolidayId;

        public static class FieldName
        {
            public static readonly string HolidayId = "holiday_id";
            public static readonly string HolidayFrom = "holiday_from";
            public static readonly string HolidayTo = "holiday_to";
        }

        // 全件取得
        public static IEnumerable<MstHoliday> Select(ConnectionManager connectionManager, params string[] outputFields)
        {
            return TableRecord.Run(connectionManager, cmd =>
            {
                cmd.CommandText = "SELECT " + TableRecord.Fields(outputFields, PrimaryKey) + " FROM mst_holiday ORDER BY holiday_from";
                return TableRecord.Select<MstHoliday>(cmd);
            });
        }
    }
}
