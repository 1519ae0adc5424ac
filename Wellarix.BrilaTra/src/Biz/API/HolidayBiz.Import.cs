using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;

using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.Common;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// 休日のCSV取込 (007 休日画面: SetCSVData でチェックして一覧を見せ、ImportData で登録)。CSV の列は 名称,期間From,期間To
    /// </summary>
    public partial class HolidayBiz
    {
        /// <summary>
        /// CSV の1行 (エラーが無ければ ErrorCd は空)
        /// </summary>
        [Serializable]
        public class HolidayData
        {
            public string HolidayName { get; set; }
            public string HolidayFrom { get; set; }
            public string HolidayTo { get; set; }
            /// <summary>EnumClass.HolidayErrCode の数値</summary>
            public string ErrorCd { get; set; }
            public string ErrorMessage { get; set; }
        }

        /// <summary>
        /// CSV を読み、行ごとにチェックした一覧を返す
        /// </summary>
        public List<HolidayData> SetCSVData(Stream inputStream, UserInfo userInfo, string encodingCode)
        {
            var list = new List<HolidayData>();
            int codePage;
            if (!int.TryParse(encodingCode, out codePage)) codePage = -1;
            foreach (var row in ReadDataFromCsv(inputStream, GetEncoding(codePage)))
            {
                var data = new HolidayData();
                list.Add(data);
                if (row.Count != 3)
                {
                    data.ErrorCd = ((int)EnumClass.HolidayErrCode.CsvData).ToString();
                    continue;
                }
                data.HolidayName = row[0];
                data.HolidayFrom = row[1];
                data.HolidayTo = row[2];
                DateTime from, to;
                if (row.Any(string.IsNullOrEmpty))
                {
                    data.ErrorCd = ((int)EnumClass.HolidayErrCode.Required).ToString();
                }
                else if (!DateTime.TryParse(row[1], out from) || !DateTime.TryParse(row[2], out to) || to < from)
                {
                    data.ErrorCd = ((int)EnumClass.HolidayErrCode.Date).ToString();
                }
                else if (IsDuplicate(from, to) || list.Take(list.Count - 1).Any(d => string.IsNullOrEmpty(d.ErrorCd)
                    && DateTime.Parse(d.HolidayFrom) <= to && from <= DateTime.Parse(d.HolidayTo)))
                {
                    data.ErrorCd = ((int)EnumClass.HolidayErrCode.DupHoliday).ToString();
                }
            }
            return list;
        }

        /// <summary>
        /// エラーの無い行を登録する (1トランザクション)
        /// </summary>
        public void ImportData(List<HolidayData> holidayList, UserInfo userInfo, string terminal)
        {
            using (var tran = ConnectionManager.GetConnection().BeginTransaction())
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = tran.Connection;
                cmd.Transaction = tran;
                try
                {
                    foreach (var data in holidayList.Where(d => string.IsNullOrEmpty(d.ErrorCd)))
                    {
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(DbFactory.CreateParameter("holiday_id", null));
                        cmd.Parameters.Add(DbFactory.CreateParameter("holiday_name", data.HolidayName));
                        cmd.Parameters.Add(DbFactory.CreateParameter("holiday_from", DateTime.Parse(data.HolidayFrom)));
                        cmd.Parameters.Add(DbFactory.CreateParameter("holiday_to", DateTime.Parse(data.HolidayTo)));
                        foreach (string kind in new[] { "regist", "update" })
                        {
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_" + kind + "_term", terminal));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_" + kind + "_user", userInfo.UserId));
                            cmd.Parameters.Add(DbFactory.CreateParameter("sys_" + kind + "_time", now));
                        }
                        cmd.CommandText = Query("insert");
                        cmd.ExecuteNonQuery();
                    }
                    tran.Commit();
                }
                catch
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>期間の重なる休日が登録済みか</summary>
        private bool IsDuplicate(DateTime from, DateTime to)
        {
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = ConnectionManager.GetConnection();
                cmd.CommandText = "SELECT COUNT(*) FROM mst_holiday WHERE holiday_from <= :holiday_to AND :holiday_from <= holiday_to";
                cmd.Parameters.Add(DbFactory.CreateParameter("holiday_from", from));
                cmd.Parameters.Add(DbFactory.CreateParameter("holiday_to", to));
                return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
            }
        }
    }
}
