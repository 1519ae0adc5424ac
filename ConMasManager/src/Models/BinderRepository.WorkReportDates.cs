/*
 * Builds the per-report date lists and the source and destination cluster lookups used when
 * creating weekly or daily report binders, and checks that the chosen forms have the right report
 * types. SetReportDates steps through each report's FromDate to ToDate range one day at a time and
 * keeps only the days that IsDateExcluded lets through, by weekday flags, listed dates and
 * holidays. Holidays loads holiday records once into _holidays and reuses that list for later
 * checks on the same repository instance. SetDailyReportDestCluster filters its mappings on
 * model.DailyReportCluster, so SetDailyReportCluster must run first or no destination lists are
 * built. IsValidWorkReportType stops at the first type mismatch and returns its message.
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.Standard.Db;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;

namespace ConMasManager.Models
{
    public partial class BinderRepository
    {
        /// <summary>
        /// 作業日報作成で生成された日付、もしくは作業週報作成で指定された開始日から終了日までの間の日付をDatesプロパティにセットします
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public void SetReportDates(BinderReportCreateModel model)
        {
            
            // Binder types other than weekly and daily match no case, so Dates is left as it was.
            // For weekly binders, a report missing either bound keeps its existing Dates. Example:
            // Monday to Sunday with Saturday and Sunday excluded gives five dates, because
            // ExcludeWeeks is indexed by DayOfWeek, with Sunday as 0 and Saturday as 6.
            switch (model.BinderType)
            {
                // 作業週報バインダー
                case (int)CommonConst.BinderType.WeeklyReport:
                    // 作業週報様式情報分繰り返し
                    foreach (var wr in model.WorkReports)
                    {
                        // 開始日と終了日が入力されているかチェック
                        if (wr.FromDate.HasValue && wr.ToDate.HasValue)
                        {
                            // Datesを初期化
                            wr.Dates = new List<DateTime>();
                            // 開始日から終了日まで１日づつずらして格納
                            for (var d = wr.FromDate.Value; d <= wr.ToDate.Value; d = d.AddDays(1))
                            {
                                // 除外日設定による除外日判定
                                if (!IsDateExcluded(model, d))
                                {
                                    // 除外日でなければ格納
                                    wr.Dates.Add(d);
                                }
                            }
                        }
                    }
                    // A FromDate later than ToDate runs the loop zero times and leaves an empty
                    // list rather than null.
                    break;

                // 作業日報バインダー
                case (int)CommonConst.BinderType.DailyReport:
                    // Datesを初期化
                    model.WorkReports[0].Dates = new List<DateTime>();
                    // Only the first work report is used here, and both FromDate and ToDate must
                    // have values, since reading .Value on an empty nullable throws
                    // InvalidOperationException.
                    for (var d = model.WorkReports[0].FromDate.Value; d <= model.WorkReports[0].ToDate.Value; d = d.AddDays(1))
                    {
                        // 除外日設定による除外日判定
                        if (!IsDateExcluded(model, d))
                        {
                            // 除外日でなければ格納
                            model.WorkReports[0].Dates.Add(d);
                        }
                    }
                    // Dates keeps the time of day of FromDate, because each step only adds whole
                    // days.
                    break;

            }
        }

        /// <summary>
        /// 作業日報様式から、作業週報様式、下位節Noを取得し、Modelに格納します
        /// </summary>
        /// <param name="model"></param>
        public void SetDailyReportCluster(BinderReportCreateModel model)
        {
            // 作業日報様式を取得
            DefTop defTop = DefTopManager.Select(cm, model.SrcDefTops[0].def_top_id, DefTopManager.FieldName.XmlData);

            // xml解析する
            XElement xeTop = XElement.Parse(defTop.XmlData);
            // When the element is absent, DailyReportCluster keeps whatever value it already had.
            if (xeTop.Element("top").Element("dailyReportCluster") != null)
            {
                // The text is expected as "sheetNo,clusterId". With fewer than two parts, indexing
                // throws IndexOutOfRangeException, and int.Parse throws FormatException on
                // non-numeric text.
                var values = xeTop.Element("top").Element("dailyReportCluster").Value.Split(',');
                // Example: "2,15" gives SheetNo 2 and ClusterId 15.
                model.DailyReportCluster = new WorkReportClusterInfo() { SheetNo = int.Parse(values[0]), ClusterId = int.Parse(values[1]) };
            }
        }

        /// <summary>
        ///  出力先様式、転記先マッピングテーブルから、作業週報様式、下位節Noを取得し、Modelに格納します
        /// </summary>
        /// <param name="model"></param>
        public void SetDailyReportDestCluster(BinderReportCreateModel model)
        {
            //　出力先様式を取得
            DefTop defTop = DefTopManager.Select(cm, model.DestDefTops[0].def_top_id, DefTopManager.FieldName.XmlData);

            // xml解析する
            XElement xeTop = XElement.Parse(defTop.XmlData);

            // One inner list is added per mapping from the daily report cluster that matches a
            // table, in mapping order; mappings with no matching table add nothing, so indexes here
            // need not line up with the mapping list.
            model.DailyReporDestClusters = new List<List<WorkReportClusterInfo>>();
            // 対象のバインダー様式で日報クラスターを転記元とする転記先マッピングテーブルを取得して、ループ
            foreach (var mapping in BinderDefMappingTableManager.SelectByBinderDefId(cm.GetConnection().CreateCommand(), model.BinderDefId).Where(x => model.DailyReportCluster != null && x.SrcDefSheetNo == model.DailyReportCluster.SheetNo && x.SrcDefClusterId == model.DailyReportCluster.ClusterId))
            {
                // 取得した転記先マッピングテーブルにひもづく率の値を取得
                List<WorkReportClusterInfo> wrClusterList = new List<WorkReportClusterInfo>();

                // 対象シートの行マッピングテーブルを取得
                XElement xeTable = xeTop.Element("top").Element("tables").Elements("table").FirstOrDefault(xe => xe.Element("no").Value == mapping.DestTableNo.ToString());

                // A mapping whose table number is not in the target form is skipped.
                if (xeTable == null) continue;

                // 行マッピングテーブルの行 (様式の行の順)
                var xeRows = xeTable.Elements("rows").Elements("row");

                // 転記先の列(DestColumnKey)にある各行の項目を取得
                foreach (XElement xeCluster in xeRows.Elements("clusters").Elements("cluster").Where(xe => xe.Element("columnKey").Value == mapping.DestColumnKey))
                {
                    // Modelに格納
                    wrClusterList.Add(new WorkReportClusterInfo() { SheetNo = int.Parse(xeCluster.Element("sheetNo").Value), ClusterId = int.Parse(xeCluster.Element("clusterId").Value) });
                }
                // The list is added even when no row has a cluster under DestColumnKey, so an
                // inner list can be empty.
                model.DailyReporDestClusters.Add(wrClusterList);
            }

        }

        /// <summary>
        /// 対象日がバインダー作成条件にて除外日かどうかをチェックします
        /// </summary>
        /// <param name="model"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        public bool IsDateExcluded(BinderReportCreateModel model, DateTime date)
        {
            // 除外曜日指定済
            if (model.IsExcludeWeeks && model.ExcludeWeeks[(int)date.DayOfWeek])
                return true;

            // 除外日指定済
            if (model.IsExcludeDates && model.ExcludeDates.Split(',').Where(d => !string.IsNullOrWhiteSpace(d)).Select(d => DateTime.Parse(d.Trim())).ToList().Contains(date))
                return true;

            // 祝日除外指定済み
            if (model.IsExcludeHoliday && Holidays.Contains(date))
                return true;

            // Checks run in order: weekday, listed dates, then holidays. ExcludeDates is split and
            // parsed with the current culture on every call, and Contains uses exact DateTime
            // equality. A listed date therefore matches only when its time of day equals the loop
            // date's.
            return false;
        }

        /// <summary>
        /// Holiday dates from all holiday records, with each date held once.
        /// </summary>
        public List<DateTime> Holidays 
        {
            // The list is cached after the first read, so holiday changes saved later are not seen
            // through this instance.
            get {
                // A null cache is the only trigger for loading.
                if (_holidays == null)
                {
                    // The new list is assigned before filling, so it is the one returned on every
                    // later call.
                    _holidays = new List<DateTime>();
                    // すべての休日を取得
                    foreach (MstHoliday rec in MstHolidayManager.Select(cm, MstHolidayManager.FieldName.HolidayFrom, MstHolidayManager.FieldName.HolidayTo))
                    {
                        // 単一休日の場合は、祝日設定の休日を追加
                        if (rec.HolidayFrom.HasValue && !_holidays.Contains(rec.HolidayFrom.Value))
                        {
                            // A record with only HolidayFrom adds that single day.
                            _holidays.Add(rec.HolidayFrom.Value);
                        }

                        // 区間休日の場合は、開始日の翌日から終了日までの間日付を格納する
                        if (rec.HolidayTo.HasValue)
                        {
                            // For a range record, the start day is added above and this loop adds
                            // the following days up to HolidayTo. Example: from the 3rd to the 5th
                            // adds the 3rd, 4th and 5th.
                            for (var d = rec.HolidayFrom.Value.AddDays(1); d <= rec.HolidayTo.Value; d = d.AddDays(1))
                            {
                                // Overlapping records would otherwise add the same day twice; each
                                // Contains check scans the whole list.
                                if (!_holidays.Contains(d)) 
                                    _holidays.Add(d);
                            }
                        }
                    }
                }
                // Callers get the cached list itself, so any change they make to it affects later
                // exclusion checks.
                return _holidays;
            }
        }
        /// <summary>
        /// ワーク日報バインダー作成の時のバリデーションチェック
        /// </summary>
        /// <param name="model"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public bool IsValidWorkReportType(BinderReportCreateModel model ,out string errorMessage)
        {
            // Stays empty when the method returns true.
            errorMessage = string.Empty;
            // バインダータイプは1(作業週報バインダー)or2(作業日報バインダー)のみに対応
            if (model.BinderType == (int)CommonConst.BinderType.WeeklyReport || model.BinderType == (int)CommonConst.BinderType.DailyReport)
            {
                // “様式情報”画面右側のリストは、“日報”の様式のみ選択可能
                if (model.SrcDefTops.Any(def => def.work_report_type != (int)CommonConst.DefWorkReportType.DailyReport))
                {
                    // For both weekly and daily binders, every source form must be a daily report.
                    // An empty SrcDefTops passes.
                    errorMessage = string.Format(IRResource.MessageInvalidSrcReportType, IRResource.DailyReport);
                    // Destination forms are not checked once the source check fails.
                    return false;
                }

                // 作業週報バインダー作成→“転記先帳票”画面左側のリストは、“週報”の様式のみ選択可能                
                if (model.BinderType == (int)CommonConst.BinderType.WeeklyReport)
                {
                    // Weekly binders accept only weekly-report destination forms.
                    if (model.DestDefTops.Any(def => def.work_report_type != (int)CommonConst.DefWorkReportType.WeeklyReport))
                    {
                        // The message names the required type, not the one that was found.
                        errorMessage = string.Format(IRResource.MessageInvalidDestReportType, IRResource.WeeklyReport);
                        // Returns at the first mismatch, whichever form it is.
                        return false;

                    }
                }

                //作業日報バインダー作成→“転記先帳票”画面左側のリストは、“月報”の様式のみ選択可能
                if (model.BinderType == (int)CommonConst.BinderType.DailyReport)
                {
                    // Daily binders accept only monthly-report destination forms.
                    if (model.DestDefTops.Any(def => def.work_report_type != (int)CommonConst.DefWorkReportType.MonthlyReport))
                    {
                        // As with the source check, the message is built from a resource format
                        // string and the required type's name.
                        errorMessage = string.Format(IRResource.MessageInvalidDestReportType, IRResource.MonthlyReport);
                        // The false result is the only signal of failure; no exception is thrown.
                        return false;
                    }
                }
            }
            // Any binder type other than weekly or daily skips every check and is reported as
            // valid.
            return true;
        }

    }
}
