/*
 * Builds binder display names from a name template by replacing placeholders with
 * report-definition, report and period values. Lookups go through GetCachedDefTop and
 * GetCachedRepTop, which are limited to the binder's own source and destination reports and keep
 * results in the class's defTopCache and repTopCache for later calls on the same instance. The two
 * CreateAutoGenerateXml overloads write a conmas/top/sheets XML skeleton for daily and weekly
 * reports, with cluster values left as literal tokens. GetBinderList filters and pages binder
 * records, and attaches to each binder the current reports the user may read, plus a flag saying
 * whether the binder can be deleted.
 */
namespace ConMasManager.Models
{
    using Wellarix.BrilaTra.API;
    using Wellarix.BrilaTra.API.Data;
    using Wellarix.BrilaTra.API.Utility;
    using Wellarix.BrilaTra.Common;
    using Wellarix.BrilaTra.Util;
    using Wellarix.Standard.Db;
    using log4net;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using Newtonsoft.Json.Serialization;
    using System.Web.Mvc;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Xml.Linq;
using System.Collections;
using System.Web.WebPages;
using System.Data.OleDb;
using System.Data.Common;
using System.Text.RegularExpressions;
using Ionic.Zip;

    /// <summary>バインダデータを格納するモデルを表します。</summary>
    public partial class BinderRepository
    {

        /// <summary>
        /// 置換対象の文字列を実際の値に変換します。
        /// </summary>
        /// <param name="model">出力元データを渡します。</param>
        /// <param name="binderIndex">バインダ・リポートのインデックスを渡します。</param>
        /// <returns></returns>
        private string GetBinderDisplayName(BinderReportCreateModel model, int binderIndex)
        {
            // Each pass below rewrites this one accumulated string, so later passes see values
            // already substituted by earlier ones.
            string sReplacement = model.BinderName;

            // Matches tokens of the form {digits_def_top_xxx}, where xxx is lowercase letters or
            // digits. For example, "{12_def_top_remarks3}" gives placeholder
            // "{12_def_top_remarks3}", defTopId "12" and column "def_top_remarks3".
            Regex regex = new Regex(@"(?<placeholder>{(?<defTopId>\d+)_(?<column>def_top_[0-9a-z]+)})");

            // NextMatch keeps scanning the string as it was when matching began, so reassigning
            // sReplacement inside the loop does not shift match positions. A placeholder that
            // occurs several times is replaced everywhere on its first hit, and its later matches
            // find nothing left to replace.
            for (Match match = regex.Match(sReplacement); match.Success; match = match.NextMatch())
            {
                string sPlaceholder = match.Groups["placeholder"].Value;
                string sDefTopId = match.Groups["defTopId"].Value;
                string column = match.Groups["column"].Value;

                int defTopId;

                // A digit run too large for int, such as "{99999999999_def_top_name}", fails to
                // parse, so that placeholder stays in the result unchanged.
                if (int.TryParse(sDefTopId, out defTopId))
                {
                    // The lookup yields null when no report in this binder uses the definition, or
                    // when the database has no such record. In either case the placeholder is
                    // replaced with an empty string rather than left in place.
                    DefTop defTop = GetCachedDefTop(defTopId, model.ReportBinders[binderIndex]);

                    // Column names that fit the regex but are not listed here, such as
                    // def_top_remarks11, hit no case and stay in the output as literal text.
                    switch (column)
                    {
                        case "def_top_id":
                            sReplacement = sReplacement.Replace(sPlaceholder, defTop == null ? string.Empty : defTop.DefTopId.ToString());
                            break;
                        case "def_top_name":
                            sReplacement = sReplacement.Replace(sPlaceholder, defTop == null ? string.Empty : defTop.DefTopName);
                            break;
                        case "def_top_remarks1":
                            sReplacement = sReplacement.Replace(sPlaceholder, defTop == null ? string.Empty : defTop.TopRemarks1);
                            break;
                        case "def_top_remarks2":
                            sReplacement = sReplacement.Replace(sPlaceholder, defTop == null ? string.Empty : defTop.TopRemarks2);
                            break;
                        case "def_top_remarks3":
                            sReplacement = sReplacement.Replace(sPlaceholder, defTop == null ? string.Empty : defTop.TopRemarks3);
                            break;
                        case "def_top_remarks4":
                            sReplacement = sReplacement.Replace(sPlaceholder, defTop == null ? string.Empty : defTop.TopRemarks4);
                            break;
                        case "def_top_remarks5":
                            sReplacement = sReplacement.Replace(sPlaceholder, defTop == null ? string.Empty : defTop.TopRemarks5);
                            break;
                        case "def_top_remarks6":
                            sReplacement = sReplacement.Replace(sPlaceholder, defTop == null ? string.Empty : defTop.TopRemarks6);
                            break;
                        case "def_top_remarks7":
                            sReplacement = sReplacement.Replace(sPlaceholder, defTop == null ? string.Empty : defTop.TopRemarks7);
                            break;
                        case "def_top_remarks8":
                            sReplacement = sReplacement.Replace(sPlaceholder, defTop == null ? string.Empty : defTop.TopRemarks8);
                            break;
                        case "def_top_remarks9":
                            sReplacement = sReplacement.Replace(sPlaceholder, defTop == null ? string.Empty : defTop.TopRemarks9);
                            break;
                        case "def_top_remarks10":
                            sReplacement = sReplacement.Replace(sPlaceholder, defTop == null ? string.Empty : defTop.TopRemarks10);
                            break;
                    }
                }
            }


            // Works like the first pass, but the column names refer to a report. The leading
            // digits are still a definition ID, which is mapped to the report created from that
            // definition within this binder. Because this pass runs on the already-substituted
            // string, a rep_top token that appears inside a substituted definition value is
            // expanded too.
            regex = new Regex(@"(?<placeholder>{(?<defTopId>\d+)_(?<column>rep_top_[0-9a-z]+)})");

            for (Match match = regex.Match(sReplacement); match.Success; match = match.NextMatch())
            {
                string sPlaceholder = match.Groups["placeholder"].Value;
                string sDefTopId = match.Groups["defTopId"].Value;
                string column = match.Groups["column"].Value;

                int defTopId;

                if (int.TryParse(sDefTopId, out defTopId))
                {
                    // BinderType is passed so that binders of type 0 may fall back to source
                    // reports when no destination report uses the definition.
                    RepTop repTop = GetCachedRepTop(defTopId, model.ReportBinders[binderIndex], model.BinderType);

                    switch (column)
                    {
                        case "rep_top_id":
                            sReplacement = sReplacement.Replace(sPlaceholder, repTop == null ? string.Empty : repTop.RepTopId.ToString());
                            break;
                        case "rep_top_name":
                            sReplacement = sReplacement.Replace(sPlaceholder, repTop == null ? string.Empty : repTop.RepTopName);
                            break;
                        case "rep_top_remarks1":
                            sReplacement = sReplacement.Replace(sPlaceholder, repTop == null ? string.Empty : repTop.TopRemarks1);
                            break;
                        case "rep_top_remarks2":
                            sReplacement = sReplacement.Replace(sPlaceholder, repTop == null ? string.Empty : repTop.TopRemarks2);
                            break;
                        case "rep_top_remarks3":
                            sReplacement = sReplacement.Replace(sPlaceholder, repTop == null ? string.Empty : repTop.TopRemarks3);
                            break;
                        case "rep_top_remarks4":
                            sReplacement = sReplacement.Replace(sPlaceholder, repTop == null ? string.Empty : repTop.TopRemarks4);
                            break;
                        case "rep_top_remarks5":
                            sReplacement = sReplacement.Replace(sPlaceholder, repTop == null ? string.Empty : repTop.TopRemarks5);
                            break;
                        case "rep_top_remarks6":
                            sReplacement = sReplacement.Replace(sPlaceholder, repTop == null ? string.Empty : repTop.TopRemarks6);
                            break;
                        case "rep_top_remarks7":
                            sReplacement = sReplacement.Replace(sPlaceholder, repTop == null ? string.Empty : repTop.TopRemarks7);
                            break;
                        case "rep_top_remarks8":
                            sReplacement = sReplacement.Replace(sPlaceholder, repTop == null ? string.Empty : repTop.TopRemarks8);
                            break;
                        case "rep_top_remarks9":
                            sReplacement = sReplacement.Replace(sPlaceholder, repTop == null ? string.Empty : repTop.TopRemarks9);
                            break;
                        case "rep_top_remarks10":
                            sReplacement = sReplacement.Replace(sPlaceholder, repTop == null ? string.Empty : repTop.TopRemarks10);
                            break;
                    }
                }
            }

            // Only entries with Dates set are kept, and binderIndex counts positions in that
            // filtered list. It must therefore be below the filtered count, and the selected entry
            // must have FromDate and ToDate values, because .Value is read directly.
            if (model.BinderType == 1 || model.BinderType == 2)       //日報もしくは週報
            {
                List<WorkReport> workReports = model.WorkReports.Where(wr => wr.Dates != null).ToList();
                // Year and month use plain ToString with no padding, so month 3 becomes "3", not
                // "03".
                sReplacement = sReplacement.Replace("{report_year}", model.ReportYear.ToString());
                sReplacement = sReplacement.Replace("{report_month}", model.ReportMonth.ToString());
                // The "/" in a .NET custom date format is the current culture's date separator, so
                // the exact separator follows the thread culture.
                sReplacement = sReplacement.Replace("{report_from_date}", workReports[binderIndex].FromDate.Value.ToString("yyyy/MM/dd"));
                sReplacement = sReplacement.Replace("{report_to_date}", workReports[binderIndex].ToDate.Value.ToString("yyyy/MM/dd"));

                // {report_week_num} is replaced only for type 1. For type 2 the token stays in the
                // name as literal text.
                if (model.BinderType == 1)
                {
                    sReplacement = sReplacement.Replace("{report_week_num}", workReports[binderIndex].WeekNum);
                }
            }

            // Any placeholders that could not be resolved remain as written in the template.
            return sReplacement;
        }

        /// <summary>
        /// キャッシュから報告書定義を取得します。（キャッシュになかったらDBから持ってきて、レポート内に存在しないものはキャッシュには登録しない。）
        /// </summary>
        /// <param name="defTopId">報告書定義IDを指定します。</param>
        /// <param name="reportBinder">バインダデータを指定します。</param>
        /// <returns></returns>
        private DefTop GetCachedDefTop(int defTopId, ReportBinder reportBinder)
        {
            // Definitions not used by any rep_top in the binder's source or destination lists
            // return null before the cache is consulted, so such IDs are never queried or cached.
            if (!reportBinder.SrcRepTops.Any(r => r.def_top_id == defTopId) && !reportBinder.DestRepTops.Any(r => r.def_top_id == defTopId))
                return null;

            // The cache is keyed by definition ID and lives on the repository instance. Repeated
            // placeholders for one definition, even across binders, therefore cost a single
            // Select.
            if (defTopCache.ContainsKey(defTopId))
                return defTopCache[defTopId];

            DefTop defTop = DefTopManager.Select(this.cm, defTopId, new string[] {
                DefTopManager.FieldName.DefTopName,
                DefTopManager.FieldName.TopRemarks1,
                DefTopManager.FieldName.TopRemarks2,
                DefTopManager.FieldName.TopRemarks3,
                DefTopManager.FieldName.TopRemarks4,
                DefTopManager.FieldName.TopRemarks5,
                DefTopManager.FieldName.TopRemarks6,
                DefTopManager.FieldName.TopRemarks7,
                DefTopManager.FieldName.TopRemarks8,
                DefTopManager.FieldName.TopRemarks9,
                DefTopManager.FieldName.TopRemarks10});

            // A definition missing from the database is not cached, so the next call for the same
            // ID queries again.
            if (defTop == null)
                return null;

            defTopCache.Add(defTopId, defTop);

            return defTop;
        }

        /// <summary>
        /// キャッシュからレポート報告書を取得します。（キャッシュになかったらDBから持ってきて、レポート内に存在しないものはキャッシュには登録しない。）
        /// </summary>
        /// <param name="defTopId">報告書定義IDを指定します。</param>
        /// <param name="reportBinder">バインダデータを指定します。</param>
        /// <param name="binderType">バインダタイプを指定します。</param>
        /// <returns></returns>
        private RepTop GetCachedRepTop(int defTopId, ReportBinder reportBinder, int binderType)
        {
            // A destination report wins. Source reports are searched only when binderType is 0.
            // When several reports share the definition, the first one in list order is used.
            rep_top repTopTemp = reportBinder.DestRepTops.Where(r => r.def_top_id == defTopId).FirstOrDefault();
            if (repTopTemp == null && binderType == 0)
                repTopTemp = reportBinder.SrcRepTops.Where(r => r.def_top_id == defTopId).FirstOrDefault();
            if (repTopTemp == null)
                return null;
            // This cache is keyed by report ID, not definition ID, so the same definition mapped
            // to different reports in different binders gives separate entries.
            if (repTopCache.ContainsKey(repTopTemp.rep_top_id))
                return repTopCache[repTopTemp.rep_top_id];

            RepTop repTop = RepTopManager.Select(this.cm, repTopTemp.rep_top_id, new string[] {
                RepTopManager.FieldName.RepTopName,
                RepTopManager.FieldName.TopRemarks1,
                RepTopManager.FieldName.TopRemarks2,
                RepTopManager.FieldName.TopRemarks3,
                RepTopManager.FieldName.TopRemarks4,
                RepTopManager.FieldName.TopRemarks5,
                RepTopManager.FieldName.TopRemarks6,
                RepTopManager.FieldName.TopRemarks7,
                RepTopManager.FieldName.TopRemarks8,
                RepTopManager.FieldName.TopRemarks9,
                RepTopManager.FieldName.TopRemarks10});

            // The Select result is stored even if it is null, so later calls for that report ID
            // return null from the cache without querying.
            repTopCache.Add(repTopTemp.rep_top_id, repTop);

            return repTop;
        }

        /// <summary>
        /// 日報用の自動作成用のxmlを作成する。
        /// </summary>
        /// <param name="defTop">自動作成元となるdef_top情報を指定します。</param>
        /// <param name="dailyReportCluster">日報の欄情報を指定します</param>
        /// <returns></returns>
        private string CreateAutoGenerateXml(def_top defTop, WorkReportClusterInfo dailyReportCluster = null)
        {
            // The output has the shape conmas > top > (defTopId, empty repTopName, sheets > sheet
            // > (sheetNo, clusters)), with one sheet element per definition sheet in ascending
            // sheet number.
            XElement root = new XElement("conmas");

            XElement top = new XElement("top");
            top.Add(new XElement("defTopId", defTop.def_top_id));
            top.Add(new XElement("repTopName")); // 帳票名は空 (作成時に様式名になる)
            XElement sheetsXElement = new XElement("sheets");
            foreach (DefSheet s in DefSheetManager.SelectByDefTopId(cm, defTop.def_top_id, new string[] { DefSheetManager.FieldName.DefSheetNo }).OrderBy(s => s.DefSheetNo))
            {
                XElement sheetXElement = new XElement("sheet", new XElement("sheetNo", s.DefSheetNo));

                //クラスターElement設定
                XElement clustersXElement = new XElement("clusters");
                // Only the sheet whose number equals the cluster's SheetNo gets a cluster entry.
                // When no cluster is given, every clusters element is empty. DefSheetNo must be
                // non-null here, because .Value is read.
                if (dailyReportCluster != null && s.DefSheetNo.Value == dailyReportCluster.SheetNo)
                {
                    XElement cluster = new XElement("cluster");
                    cluster.Add(new XElement("sheetNo", s.DefSheetNo.Value));
                    cluster.Add(new XElement("clusterId", dailyReportCluster.ClusterId));
                    // The value is the literal text {dailyReportClusterValue}, not a real value,
                    // so any substitution has to happen on the returned string.
                    cluster.Add(new XElement("value", "{dailyReportClusterValue}"));
                    clustersXElement.Add(cluster);
                }

                sheetXElement.Add(clustersXElement);
                sheetsXElement.Add(sheetXElement);
            }
            top.Add(sheetsXElement);
            root.Add(top);

            // XElement.ToString yields indented XML with no XML declaration.
            string xml = root.ToString();

            return xml;
        }

        /// <summary>
        /// 週報用の自動作成用のxmlを作成する。
        /// </summary>
        /// <param name="defTop">自動作成元となるdef_top情報を指定します。</param>
        /// <param name="dates">日付一覧情報を指定します。</param>
        /// <param name="destClusters">週報欄一覧情報を指定します。</param>
        /// <returns></returns>
        private string CreateAutoGenerateXml(def_top defTop, List<DateTime> dates, List<List<WorkReportClusterInfo>> destClusters)
        {
            XElement root = new XElement("conmas");

            XElement top = new XElement("top");


            top.Add(new XElement("defTopId", defTop.def_top_id));
            top.Add(new XElement("repTopName")); // 帳票名は空 (作成時に様式名になる)
            XElement sheetsXElement = new XElement("sheets");
            foreach (DefSheet s in DefSheetManager.SelectByDefTopId(cm, defTop.def_top_id, new string[] { DefSheetManager.FieldName.DefSheetNo }).OrderBy(s => s.DefSheetNo))
            {
                XElement sheetXElement = new XElement("sheet", new XElement("sheetNo", s.DefSheetNo));

                //クラスターElement設定
                XElement clustersXElement = new XElement("clusters");
                // destClusters[0] must contain at least one entry, or the indexer throws. All
                // clusters from every inner list are written under this one sheet number, even if
                // their own SheetNo differs.
                if (destClusters.Count > 0 && s.DefSheetNo == destClusters[0][0].SheetNo)      //週報の時、一番初めの要素のsheet情報を確認すれば良い。
                {
                    foreach (List<WorkReportClusterInfo> infos in destClusters)
                    {   //clusterInfo毎に回す
                        // Each inner list contributes at most dates.Count clusters, and any
                        // entries beyond that are dropped. For example, with 7 dates and inner
                        // lists of 7 and 3 entries, 10 clusters are written.
                        for (int i = 0; i < dates.Count; i++)
                        {   //7日分ではなく、情報が設定されていたら設定するように回す。
                            if (infos.Count > i)
                            {
                                XElement clusterE = new XElement("cluster");
                                clusterE.Add(new XElement("sheetNo", s.DefSheetNo.Value));
                                clusterE.Add(new XElement("clusterId", infos[i].ClusterId));
                                // The token index is the position within the inner list, so the
                                // indexes restart for each list. In the example above, the tokens
                                // run 0 to 6 for the first list and 0 to 2 for the second.
                                clusterE.Add(new XElement("value", "{dailyReportClusterValue" + i + "}"));
                                clustersXElement.Add(clusterE);
                            }
                        }
                    }
                }

                sheetXElement.Add(clustersXElement);
                sheetsXElement.Add(sheetXElement);
            }
            top.Add(sheetsXElement);
            root.Add(top);

            string xml = root.ToString();

            return xml;
        }

        /// <summary>
        /// バインダ情報の一覧取得
        /// </summary>
        /// <param name="model">検索条件情報を指定します</param>
        /// <param name="userId">ユーザーIDを指定します。</param>
        /// <returns>ページング情報（バインダ情報）を返却します。</returns>
        public PaginatedList<BinderData> GetBinderList(BinderListModel model, string userId)
        {
            // The shared connection is opened only when it is not already open.
            if (cm.GetConnection().State != System.Data.ConnectionState.Open) cm.GetConnection().Open();
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                // condition collects " AND ..." fragments with :name parameters. The same string
                // and dictionary go to both Count and Select, so the total and the page rows use
                // identical filters.
                string condition = string.Empty;
                Dictionary<string, object> parameters = new Dictionary<string, object>();

                int intId;
                // An ID that does not parse as an int is silently ignored, which widens the search
                // instead of matching nothing.
                if (!string.IsNullOrEmpty(model.SearchBinderId) && int.TryParse(model.SearchBinderId.Trim(), out intId))
                {
                    condition += " AND b.binder_rep_id = :binder_rep_id";
                    parameters.Add("binder_rep_id", intId);
                }
                // This check uses IsNullOrEmpty, so a name made only of spaces passes and is
                // trimmed to an empty value. The user filters below use IsNullOrWhiteSpace
                // instead, which skips such input.
                if (!string.IsNullOrEmpty(model.SearchBinderName))
                {
                    condition += " AND b.binder_display_name ILIKE :binder_display_name";
                    parameters.Add("binder_display_name", ConMasUtility.EscapeLikeString(model.SearchBinderName.Trim(), false));
                }
                int intType;
                if (!string.IsNullOrEmpty(model.SearchBinderType) && int.TryParse(model.SearchBinderType.Trim(), out intType))
                {
                    condition += " AND b.binder_type = :binder_type";
                    parameters.Add("binder_type", intType);
                }
                if (!string.IsNullOrWhiteSpace(model.SearchRegistUser))
                {
                    // One parameter is bound twice, so a row matches if either the registering
                    // login ID or that user's name (through alias ru) fits the pattern.
                    condition += " AND (b.sys_regist_user ILIKE :register_user OR ru.user_name ILIKE :register_user)";
                    parameters.Add("register_user", ConMasUtility.EscapeLikeString(model.SearchRegistUser.Trim(), false));
                }
                if (model.SearchRegistTimeFrom != null)
                {
                    // The date filters are inclusive whole days: From starts at 00:00:00, and To
                    // ends at 23:59:59. Setting From and To to the same day selects that entire
                    // day. The yyyy/MM/dd text is read back with the 'YYYY/MM/DD' mask.
                    condition += " AND b.sys_regist_time >= TO_TIMESTAMP('" + model.SearchRegistTimeFrom.Value.ToString("yyyy/MM/dd") + " 00:00:00', 'YYYY/MM/DD HH24:MI:SS')";
                }
                if (model.SearchRegistTimeTo != null)
                {
                    condition += " AND b.sys_regist_time <= TO_TIMESTAMP('" + model.SearchRegistTimeTo.Value.ToString("yyyy/MM/dd") + " 23:59:59', 'YYYY/MM/DD HH24:MI:SS')";
                }
                if (!string.IsNullOrWhiteSpace(model.SearchUpdateUser))
                {
                    condition += " AND (b.sys_update_user ILIKE :update_user OR uu.user_name ILIKE :update_user)";
                    parameters.Add("update_user", ConMasUtility.EscapeLikeString(model.SearchUpdateUser.Trim(), false));
                }
                if (model.SearchUpdateTimeFrom != null)
                {
                    condition += " AND b.sys_update_time >= TO_TIMESTAMP('" + model.SearchUpdateTimeFrom.Value.ToString("yyyy/MM/dd") + " 00:00:00', 'YYYY/MM/DD HH24:MI:SS')";
                }
                if (model.SearchUpdateTimeTo != null)
                {
                    condition += " AND b.sys_update_time <= TO_TIMESTAMP('" + model.SearchUpdateTimeTo.Value.ToString("yyyy/MM/dd") + " 23:59:59', 'YYYY/MM/DD HH24:MI:SS')";
                }

                // Count
                int totalCount = BinderRepManager.Count(cmd, model.BinderMasterId, userId, condition, parameters);
                // The total is counted before any rows are selected, so that PaginatedList can
                // work out FromIndex and ToIndex for the requested page.
                PaginatedList<BinderData> paginatedList = new PaginatedList<BinderData>(totalCount, model.PageIndex, model.PageSize);

                // Select
                if (model.SortColumn == null)
                {
                    // The default sort is written back into the model, so the caller sees the sort
                    // that was actually applied.
                    model.SortColumn = "sys_update_time";
                    model.SortDirection = "desc";
                }
                string sortColumn = model.SortColumn;
                // Only identifier-shaped names, made of letters, digits and underscores and not
                // starting with a digit, are accepted as sort columns. Any other value falls back
                // to sys_update_time, while the requested direction is kept.
                if (!Regex.IsMatch(sortColumn, @"\A[A-Za-z_][A-Za-z0-9_]*\z"))
                {
                    sortColumn = "sys_update_time";
                }
                string sortDirection = model.SortDirection == null ? string.Empty : model.SortDirection.Trim();
                // Only asc or desc, in any letter case, is accepted. Anything else becomes empty,
                // which leaves the direction to the database default.
                if (!string.Equals(sortDirection, "asc", StringComparison.OrdinalIgnoreCase)
                    && !string.Equals(sortDirection, "desc", StringComparison.OrdinalIgnoreCase))
                {
                    sortDirection = string.Empty;
                }
                // For example, column "binder_display_name" with direction "ASC" gives
                // "b.binder_display_name ASC". An empty direction leaves a trailing space, which
                // does no harm.
                string orderBy = string.Format("{0} {1}", "b." + sortColumn, sortDirection);
                int from = paginatedList.FromIndex;
                int to = paginatedList.ToIndex;

                // Each binder row in the page is projected into a BinderData as the sequence is
                // enumerated, issuing several further queries per row through the same command.
                IEnumerable<BinderData> query = BinderRepManager.Select(cmd, model.BinderMasterId, userId, condition, parameters, orderBy, from, to)
                .Select(r =>
                {
                    SelectListData selectListData = new SelectListData(cm);
                    // The status option list is rebuilt for every row. It only serves to turn
                    // status codes into display names.
                    List<SelectListExItem> list = selectListData.GetList(typeof(EditReferStatusOptions), false);

                    BinderData result = new BinderData
                    {
                        BinderRep = r,
                    };

                    // Each source link stores an original report ID. RepCurrent resolves it to the
                    // current report, and null is returned when that resolution fails, so the link
                    // is dropped.
                    foreach (RepTop repTop in BinderRepSrcManager.SelectByBinderRepId(cmd, r.BinderRepId)
                        .Select(binderRep =>
                        {
                            RepCurrent repCurrent = RepCurrentManager.SelectByRepTopOrg(cmd, binderRep.RepTopOrg);
                            //削除されfalseを返却されているため、流し内。
                            if (repCurrent == null) { return null; }
                            return RepTopManager.Select(cmd, repCurrent.RepTopId, new string[] {
                            RepTopManager.FieldName.RepTopName,
                            RepTopManager.FieldName.SysRegistTime,
                            RepTopManager.FieldName.SysRegistUserName,
                            RepTopManager.FieldName.SysUpdateTime,
                            RepTopManager.FieldName.SysUpdateUserName,
                            RepTopManager.FieldName.EditReferStatus,
                            RepTopManager.FieldName.Deleted
                            });
                        })
                        .Where(rep =>
                        {
                            // Reports flagged Deleted = 1 are dropped, as are reports where none
                            // of the user's affiliation roles grants a read right above 0. The
                            // affiliation IDs are recomputed for every report.
                            if (rep == null || rep.Deleted.Value == 1) { return false; }
                            return RepRoleManager.Select(cmd, rep.RepTopId, SystemUtil.GetAffiliationIds(cm, userId),
                            new string[] { RepRoleManager.FieldName.RoleRepRead }).Any(role => role.RoleRepRead > 0);
                        })
                        .OrderBy(rep => rep.RepTopId))
                    {
                        // The status name is the Text of the option whose Value equals the status
                        // code as a string, or an empty string when no option matches.
                        result.RepTops.Add(
                        new rep_top
                        {
                            rep_top_id = repTop.RepTopId,
                            rep_top_name = repTop.RepTopName,
                            sys_regist_time = repTop.SysRegistTime.Value,
                            sys_regist_user_name = repTop.SysRegistUserName,
                            sys_update_time = repTop.SysUpdateTime.Value,
                            sys_update_user_name = repTop.SysUpdateUserName,
                            edit_refer_status = int.Parse(repTop.EditReferStatus.ToString()),
                            edit_refer_status_name = list.Exists(child => child.Value == repTop.EditReferStatus.ToString())
                                                    ? list.Where(child => child.Value == repTop.EditReferStatus.ToString()).DefaultIfEmpty().First().Text
                                                    : string.Empty,
                        }
                        );
                    }

                    // Destination reports are appended after the source reports. Each group is
                    // sorted by RepTopId on its own, so the combined list is not sorted as a
                    // whole, and a report linked on both sides appears twice.
                    foreach (RepTop repTop in BinderRepDestManager.SelectByBinderRepId(cmd, r.BinderRepId)
                        .Select(binderRep =>
                        {
                            RepCurrent repCurrent = RepCurrentManager.SelectByRepTopOrg(cmd, binderRep.RepTopOrg);
                            //削除されfalseを返却されているため、流し内。
                            if (repCurrent == null) { return null; }
                            return RepTopManager.Select(cmd, repCurrent.RepTopId, new string[] {
                            RepTopManager.FieldName.RepTopName,
                            RepTopManager.FieldName.SysRegistTime,
                            RepTopManager.FieldName.SysRegistUserName,
                            RepTopManager.FieldName.SysUpdateTime,
                            RepTopManager.FieldName.SysUpdateUserName,
                            RepTopManager.FieldName.EditReferStatus,
                            RepTopManager.FieldName.Deleted
                            });
                        })
                        .Where(rep =>
                        {
                            if (rep == null || rep.Deleted.Value == 1) { return false; }
                            return RepRoleManager.Select(cmd, rep.RepTopId, SystemUtil.GetAffiliationIds(cm, userId),
                            new string[] { RepRoleManager.FieldName.RoleRepRead }).Any(role => role.RoleRepRead > 0);
                        })
                        .OrderBy(rep => rep.RepTopId))
                    {
                        result.RepTops.Add(
                        new rep_top
                        {
                            rep_top_id = repTop.RepTopId,
                            rep_top_name = repTop.RepTopName,
                            sys_regist_time = repTop.SysRegistTime.Value,
                            sys_regist_user_name = repTop.SysRegistUserName,
                            sys_update_time = repTop.SysUpdateTime.Value,
                            sys_update_user_name = repTop.SysUpdateUserName,
                            edit_refer_status = int.Parse(repTop.EditReferStatus.ToString()),
                            edit_refer_status_name = list.Exists(child => child.Value == repTop.EditReferStatus.ToString())
                                                    ? list.Where(child => child.Value == repTop.EditReferStatus.ToString()).DefaultIfEmpty().First().Text
                                                    : string.Empty,
                        });
                    }

                    // All over an empty list is true, so a binder with no visible reports depends
                    // only on IsBinderRoleDelete. Otherwise every listed report must be unlocked,
                    // be deletable by one of the user's roles, and have status None. Reports
                    // hidden from the user by the read check are not examined.
                    result.CanDelete = result.RepTops.All(ex =>
                    {
                        RepLock repLock = RepLockManager.Select(cmd, ex.rep_top_id);
                        bool exist = RepRoleManager.Select(cmd, ex.rep_top_id, SystemUtil.GetAffiliationIds(cm, userId),
                            new string[] { RepRoleManager.FieldName.RoleRepDelete }).Any(role => role.RoleRepDelete > 0);

                        return repLock == null && exist && ex.edit_refer_status == (int)EditReferStatus.None;
                    }) && Common.IsBinderRoleDelete(null);

                    return result;

                });

                // Paging has already been applied in SQL through from and to, so the data source
                // holds only this page's rows.
                paginatedList.SetDataSource(query.AsQueryable());

                return paginatedList;
            }
        }

    }
}
