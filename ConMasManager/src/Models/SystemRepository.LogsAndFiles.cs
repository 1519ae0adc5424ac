/*
 * Serves the administration screens that list, export to CSV and purge three kinds of operation
 * logs, and that page through, look up and delete backup, auto-output and server log files. It
 * also reads and writes "document-only editable" template settings and loads the stored connection
 * settings for the MB cloud linkage. Database work goes through the shared connection manager
 * `cm`, which each method opens when it is not already open; the connection is not closed here.
 * For paged log lists the order is always: count the matching rows, build a `PaginatedList` from
 * that total, build a sort clause, append paging, then fetch. File operations are passed straight
 * to the `BackupFileBiz`, `AutoOutputFileBiz` and `ServerLogFileBiz` helpers, and batch deletes
 * report only the names that failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel.DataAnnotations;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;
using System.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.API;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common.Linkage;
using Wellarix.BrilaTra.Model;

namespace ConMasManager.Models
{
    public partial class SystemRepository
    {
        #region パブリックメソッド
        /// <summary>
        /// ユーザアカウント操作ログ取得
        /// </summary>
        /// <param name="whereData">条件</param>
        /// <param name="pageModel">ページ切り替え用モデル</param>
        /// <returns>取得結果</returns>
        public PaginatedList<UserAccountOperationLogData> GetUserAccountOperationLog(UserAccountOperationLogData whereData, PageIndexModel pageModel)
        {
            // The connection held by `cm` is shared by the whole repository, so it is opened only
            // when needed and reused across calls.
            if (this.cm.GetConnection().State != ConnectionState.Open) this.cm.GetConnection().Open();
            ConMasUtility utility = new ConMasUtility(this.cm);
            // The command is disposed when the block ends, but the connection it borrows stays
            // open for later calls.
            using (var dbCommand = DbFactory.CreateCommand())
            {
                //コネクションの設定
                dbCommand.Connection = this.cm.GetConnection();
                UserAccountOperationLog logObj = new UserAccountOperationLog();
                string orderStr = "";
                // The total must be counted before the list is built, because `PaginatedList`
                // works out `FromIndex` and `ToIndex` from the total, the page index and the page
                // size.
                int totalCount = logObj.GetLogCount(dbCommand, whereData);
                PaginatedList<UserAccountOperationLogData> logData = new PaginatedList<UserAccountOperationLogData>(totalCount, pageModel.PageIndex, pageModel.PageSize);
                //ソート情報
                orderStr = "";
                // Building the sort string can also rewrite `pageModel.SortColumn` and
                // `SortDirection` when the requested column is unknown, so the view shows the sort
                // that was actually used.
                orderStr = this.GetUserAccountOperationLogSortString(pageModel);
                // The paging clause is appended after ORDER BY, so the `GetLog` call receives one
                // string that holds both the sort and the paging. For example, with the default
                // sort this string begins " ORDER BY log.log_time ASC,log.log_id " and then the
                // OFFSET and LIMIT taken from the list.
                orderStr = orderStr + " OFFSET " + logData.FromIndex.ToString() + " LIMIT " + logData.ToIndex.ToString();
                // The fetched rows become the page's data source. The total counted earlier is
                // kept separately for the page links.
                logData.SetDataSource(logObj.GetLog(dbCommand, whereData, orderStr).AsQueryable());
                return logData;
            }
        }

        /// <summary>
        /// Writes the user account operation log rows that match `whereData` to a CSV file and
        /// returns its path. The rows use the same sort order as the on-screen list, but no paging
        /// clause is added.
        /// </summary>
        public string GetUserAccountOperationLogCsvFilePath(UserAccountOperationLogData whereData, PageIndexModel pageModel)
        {
            ConMasUtility utility = new ConMasUtility(this.cm);
            using (var dbCommand = DbFactory.CreateCommand()) 
            {
                //コネクションの設定
                dbCommand.Connection = this.cm.GetConnection();

                // The sort clause is built first because a download limit, if any, is appended
                // after it. LIMIT has to follow ORDER BY in the SQL text.
                string orderStr = GetUserAccountOperationLogSortString(pageModel);
               
                // CSV文字エンコードの取得
                string encodeStr = utility.GetMstCommonValue("ENCODING", Common.GetLocale());
                // When no encoding is set for the current locale, it falls back to 65001, the
                // UTF-8 code page number.
                if (string.IsNullOrEmpty(encodeStr)) encodeStr = "65001";
                // A stored value that is not a whole number makes `int.Parse` throw a
                // `FormatException`, so the export stops before any query runs.
                int encode = int.Parse(encodeStr);

                // ダウンロード上限値
                int csvLimitCount = ConMasUtility.GetLimitOfDownloadCount(cm);
                // A limit of zero or less adds no LIMIT clause, so every matching row is exported.
                if( csvLimitCount > 0)
                {
                    // The query asks for one row more than the limit. For example, a limit of 5000
                    // adds " LIMIT 5001". The limit itself is passed to `WriteCsv` separately.
                    orderStr += " LIMIT " + (csvLimitCount + 1).ToString();
                }
                // The header captions come from localized resources, and their order sets the CSV
                // column order. This file does not show how they line up with the row fields, so
                // keep the order unchanged.
                List<string> headerList = new List<string>();
                headerList.Add(Wellarix.BrilaTra.Properties.IRResources.IRResource.ControlDateTime);
                headerList.Add(Wellarix.BrilaTra.Properties.IRResources.IRResource.OperationType);
                headerList.Add(Wellarix.BrilaTra.Properties.IRResources.IRResource.OperationContent);
                headerList.Add(Wellarix.BrilaTra.Properties.IRResources.IRResource.user_id);
                headerList.Add(Wellarix.BrilaTra.Properties.IRResources.IRResource.user_name);
                headerList.Add(Wellarix.BrilaTra.Properties.IRResources.IRResource.term_id);
                headerList.Add(Wellarix.BrilaTra.Properties.IRResources.IRResource.physical_id);
                headerList.Add(Wellarix.BrilaTra.Properties.IRResources.IRResource.term_name);
                headerList.Add(Wellarix.BrilaTra.Properties.IRResources.IRResource.ClientAddress);
                headerList.Add(Wellarix.BrilaTra.Properties.IRResources.IRResource.AppType);
                headerList.Add(Wellarix.BrilaTra.Properties.IRResources.IRResource.UpdateUserID);
                UserAccountOperationLog logObj = new UserAccountOperationLog();
                // The encoding, headers and limit are all passed to the log object, which performs
                // the query and writes the file itself.
                return logObj.WriteCsv(whereData, orderStr, encode, headerList, csvLimitCount);
            }
        }

        /// <summary>
        /// 並び順の方向をASCまたはDESCに正規化する
        /// </summary>
        /// <param name="sortDirection">並び順の方向</param>
        /// <returns>ASCまたはDESC</returns>
        private static string GetSafeSortDirection(string sortDirection)
        {
            // Only "DESC", compared case-insensitively, is kept as DESC. Any other value,
            // including null or an empty string, becomes "ASC". For example, "desc" gives "DESC"
            // and "descending" gives "ASC".
            return string.Equals(sortDirection, "DESC", StringComparison.OrdinalIgnoreCase) ? "DESC" : "ASC";
        }

        /// <summary>
        /// ユーザアカウント操作ログ並び順抽出
        /// </summary>
        /// <param name="pageModel">ページ切り替え用モデル</param>
        /// <returns>取得結果</returns>
        private string GetUserAccountOperationLogSortString(PageIndexModel pageModel)
        {
            // Builds the ORDER BY clause by mapping the requested column key to a fixed column
            // name. This keeps caller text out of the SQL, since only the literals in these cases
            // and a normalized direction are ever added.
            string ret = " ORDER BY ";
            string direction = GetSafeSortDirection(pageModel.SortDirection);
            // Column keys are matched exactly and case-sensitively. For example, "User_Id" falls
            // through to the default case.
            switch (pageModel.SortColumn)
            {
                case "log_id":
                    // `log_id` sorts on its own. Every other column gets `log.log_id` added as a
                    // second key, so rows with equal values keep a fixed order from one page to
                    // the next.
                    ret = ret + "log.log_id " + direction;
                    break;
                case "operation_type":
                    ret = ret + "log.operation_type " + direction;
                    ret += ",log.log_id ";
                    break;
                case "operation_content":
                    ret = ret + "log.operation_content " + direction;
                    ret += ",log.log_id ";
                    break;
                case "log_time":
                    ret = ret + "log.log_time " + direction;
                    ret += ",log.log_id ";
                    break;
                case "app_type":
                    ret = ret + "log.app_type " + direction;
                    ret += ",log.log_id ";
                    break;
                case "user_id":
                    // Example: SortColumn "user_id" with SortDirection "desc" gives " ORDER BY
                    // log.user_id DESC,log.log_id ".
                    ret = ret + "log.user_id " + direction;
                    ret += ",log.log_id ";
                    break;
                case "user_name":
                    ret = ret + "log.user_name " + direction;
                    ret += ",log.log_id ";
                    break;
                case "term_id":
                    ret = ret + "log.term_id " + direction;
                    ret += ",log.log_id ";
                    break;
                case "physical_id":
                    ret = ret + "log.physical_id " + direction;
                    ret += ",log.log_id ";
                    break;
                case "term_name":
                    ret = ret + "log.term_name " + direction;
                    ret += ",log.log_id ";
                    break;
                case "client_ip_address":
                    ret = ret + "log.client_ip_address " + direction;
                    ret += ",log.log_id ";
                    break;
                case "update_user_id":
                    ret = ret + "log.update_user_id " + direction;
                    ret += ",log.log_id ";
                    break;
                // An unknown or null column falls back to log time. The model is then reset to
                // log_time ascending so the view's sort marker matches on first display. The
                // clause itself still uses the direction that was normalized above.
                default:
                    ret = ret + "log.log_time " + direction;
                    ret += ",log.log_id ";
                    //初期表示時のソート画像表示のため
                    pageModel.SortDirection = "ASC";
                    pageModel.SortColumn = "log_time";
                    break;
            }
            return ret;
        }

        /// <summary>
        /// 様式編集画面オペレーションログの取得
        /// </summary>
        /// <param name="whereData">条件</param>
        /// <param name="pageModel">ページ切り替え用モデル</param>
        /// <returns>取得結果</returns>
        public PaginatedList<OperationLogData> GetDefinitionFormOperationLog(OperationLogData whereData, PageIndexModel pageModel)
        {
            // Follows the same count, sort, page and fetch sequence as the user account log list,
            // but for form-definition edit logs.
            if (this.cm.GetConnection().State != ConnectionState.Open) this.cm.GetConnection().Open();
            ConMasUtility utility = new ConMasUtility(this.cm);
            using (var dbCommand = DbFactory.CreateCommand())
            {
                //コネクションの設定
                dbCommand.Connection = this.cm.GetConnection();
                //オペレーションログ
                DefinitionFormOperationLog logObj = new DefinitionFormOperationLog(this.cm);
                //検索クエリの条件を設定
                //件数取得用クエリ
                int totalCount = logObj.GetLogCount(dbCommand, whereData);
                //一覧データ取得用クエリ
                PaginatedList<OperationLogData> logData = new PaginatedList<OperationLogData>(totalCount, pageModel.PageIndex, pageModel.PageSize);
                //ソート情報
                string orderStr = "";
                orderStr = this.GetDefinitionFormOperationLogSortString(pageModel);
                // OFFSET and LIMIT take their values from the list built on the total above, so
                // the count and the page always share the same filter in `whereData`.
                orderStr = orderStr + " OFFSET " + logData.FromIndex.ToString() + " LIMIT " + logData.ToIndex.ToString();
                logData.SetDataSource(logObj.GetLog(dbCommand, whereData, orderStr).AsQueryable());
                return logData;
            }
        }

        /// <summary>
        /// 様式編集オペレーションログのCSVファイル出力
        /// </summary>
        /// <param name="whereData">条件</param>
        /// <param name="pageModel">ページ切り替え用モデル</param>
        /// <returns>CSVファイルパス</returns>
        public string GetDefinitionFormOperationCsvPath(OperationLogData whereData, PageIndexModel pageModel)
        {
            // The connection is opened here as in the list methods, and the same encoding fallback
            // and download limit rules apply.
            if (this.cm.GetConnection().State != ConnectionState.Open) this.cm.GetConnection().Open();
            ConMasUtility utility = new ConMasUtility(this.cm);
            using (var dbCommand = DbFactory.CreateCommand())
            {
                //コネクションの設定
                dbCommand.Connection = this.cm.GetConnection();

                // CSV文字エンコードの取得
                string encodeStr = utility.GetMstCommonValue("ENCODING", Common.GetLocale());
                if (string.IsNullOrEmpty(encodeStr)) encodeStr = "65001";
                int encode = int.Parse(encodeStr);

                // This export has five columns: time, operation type, form definition id, form
                // definition name and user id.
                List<string> headerList = new List<string>();
                headerList.Add(Wellarix.BrilaTra.Properties.IRResources.IRResource.ControlDateTime);
                headerList.Add(Wellarix.BrilaTra.Properties.IRResources.IRResource.OperationType);
                headerList.Add(Wellarix.BrilaTra.Properties.IRResources.IRResource.def_top_id);
                headerList.Add(Wellarix.BrilaTra.Properties.IRResources.IRResource.def_top_name);
                headerList.Add(Wellarix.BrilaTra.Properties.IRResources.IRResource.user_id);

                // The sort follows the on-screen list, including the reset to log_time when the
                // column is unknown.
                string orderStr = GetDefinitionFormOperationLogSortString(pageModel);
                // ダウンロード上限値
                int csvLimitCount = ConMasUtility.GetLimitOfDownloadCount(cm);
                if (csvLimitCount > 0)
                {
                    // As with the user account export, the query asks for one row more than the
                    // configured limit, and the limit is passed on to `WriteCsv`.
                    orderStr += " LIMIT " + (csvLimitCount + 1).ToString();
                }
                DefinitionFormOperationLog logObj = new DefinitionFormOperationLog(cm);
                return logObj.WriteCsv(whereData, orderStr, encode, headerList, csvLimitCount);
            }
        }

        /// <summary>
        /// 様式編集オペレーションログ並び順抽出
        /// </summary>
        /// <param name="pageModel">ページ切り替え用モデル</param>
        /// <returns>取得結果</returns>
        private string GetDefinitionFormOperationLogSortString(PageIndexModel pageModel)
        {
            // Maps the form-definition log sort keys to columns. Except for FormId, each key gets
            // `def_top_id` as a second key so that ties keep a fixed order.
            string ret = " ORDER BY ";
            string direction = GetSafeSortDirection(pageModel.SortDirection);
            switch (pageModel.SortColumn)
            {
                case "FormId":
                    ret = ret + "log.def_top_id " + direction;
                    break;
                case "FormName":
                    ret = ret + "log.def_top_name " + direction;
                    ret += ",log.def_top_id ";
                    break;
                case "user_id":
                    // The screen's "user_id" key maps to the `sys_update_user` column, and
                    // "log_time" below maps to `sys_update_time`.
                    ret = ret + "log.sys_update_user " + direction;
                    ret += ",log.def_top_id ";
                    break;
                case "log_time":
                    ret = ret + "log.sys_update_time " + direction;
                    ret += ",log.def_top_id ";
                    break;
                case "log_type":
                    ret = ret + "log.log_type " + direction;
                    ret += ",log.def_top_id ";
                    break;
                // An unknown key falls back to update time and rewrites the model to log_time
                // ascending for the view.
                default:
                    ret = ret + "log.sys_update_time " + direction;
                    ret += ",log.def_top_id ";
                    //初期表示時のソート画像表示のため
                    pageModel.SortDirection = "ASC";
                    pageModel.SortColumn = "log_time";
                    break;
            }
            return ret;
        }

        /// <summary>
        /// 入力帳票編集画面オペレーションログの取得
        /// </summary>
        /// <param name="whereData">条件</param>
        /// <param name="pageModel">ページ切り替え用モデル</param>
        /// <returns>取得結果</returns>
        public PaginatedList<OperationLogData> GetInputReportOperationLog(OperationLogData whereData, PageIndexModel pageModel)
        {
            // Follows the same paged-list sequence, but for input-report edit logs.
            if (this.cm.GetConnection().State != ConnectionState.Open) this.cm.GetConnection().Open();
            ConMasUtility utility = new ConMasUtility(this.cm);
            using (var dbCommand = DbFactory.CreateCommand())
            {
                //コネクションの設定
                dbCommand.Connection = this.cm.GetConnection();
                //オペレーションログ
                InputReportOperationLog logObj = new InputReportOperationLog(this.cm);
                //検索クエリの条件を設定
                //件数取得用クエリ
                int totalCount = logObj.GetLogCount(dbCommand, whereData);
                //一覧データ取得用クエリ
                PaginatedList<OperationLogData> logData = new PaginatedList<OperationLogData>(totalCount, pageModel.PageIndex, pageModel.PageSize);
                //ソート情報
                string orderStr = "";
                orderStr = this.GetInputReportOperationLogSortString(pageModel);
                orderStr = orderStr + " OFFSET " + logData.FromIndex.ToString() + " LIMIT " + logData.ToIndex.ToString();
                // Rows are fetched with the combined ORDER BY, OFFSET and LIMIT string and set as
                // the page's data.
                logData.SetDataSource(logObj.GetLog(dbCommand, whereData, orderStr).AsQueryable());
                return logData;
            }
        }

        /// <summary>
        /// 入力帳票編集オペレーションログのCSVファイル出力
        /// </summary>
        /// <param name="whereData">条件</param>
        /// <param name="pageModel">ページ切り替え用モデル</param>
        /// <returns>CSVファイルパス</returns>
        public string GetInputReportOperationCsvPath(OperationLogData whereData, PageIndexModel pageModel)
        {
            // Exports input-report edit logs. It has two more columns than the form-definition
            // export, for the auto-numbering value and message.
            if (this.cm.GetConnection().State != ConnectionState.Open) this.cm.GetConnection().Open();
            ConMasUtility utility = new ConMasUtility(this.cm);
            using (var dbCommand = DbFactory.CreateCommand())
            {
                //コネクションの設定
                dbCommand.Connection = this.cm.GetConnection();
                // CSV文字エンコードの取得

                string encodeStr = utility.GetMstCommonValue("ENCODING", Common.GetLocale());
                if (string.IsNullOrEmpty(encodeStr)) encodeStr = "65001";
                int encode = int.Parse(encodeStr);

                List<string> headerList = new List<string>();
                headerList.Add(Wellarix.BrilaTra.Properties.IRResources.IRResource.ControlDateTime);
                headerList.Add(Wellarix.BrilaTra.Properties.IRResources.IRResource.OperationType);
                headerList.Add(Wellarix.BrilaTra.Properties.IRResources.IRResource.rep_top_id);
                headerList.Add(Wellarix.BrilaTra.Properties.IRResources.IRResource.rep_top_name);
                headerList.Add(Wellarix.BrilaTra.Properties.IRResources.IRResource.user_id);
                headerList.Add(Wellarix.BrilaTra.Properties.IRResources.IRResource.AutoNumberingValue);
                headerList.Add(Wellarix.BrilaTra.Properties.IRResources.IRResource.AutoNumberingMessage);

                // The sort clause comes before the optional LIMIT so the SQL keeps a valid clause
                // order.
                string orderStr = GetInputReportOperationLogSortString(pageModel);
                // ダウンロード上限値
                int csvLimitCount = ConMasUtility.GetLimitOfDownloadCount(cm);
                if (csvLimitCount > 0)
                {
                    orderStr += " LIMIT " + (csvLimitCount + 1).ToString();
                }
                InputReportOperationLog logObj = new InputReportOperationLog(cm);
                return logObj.WriteCsv(whereData, orderStr, encode, headerList, csvLimitCount);
            }
        }

        /// <summary>
        /// 入力帳票編集オペレーションログ並び順抽出
        /// </summary>
        /// <param name="pageModel">ページ切り替え用モデル</param>
        /// <returns>取得結果</returns>
        private string GetInputReportOperationLogSortString(PageIndexModel pageModel)
        {
            // Same mapping as for form-definition logs, but on `rep_top_*` columns, with two extra
            // keys for the auto-numbering columns. `rep_top_id` is the second key everywhere
            // except FormId.
            string ret = " ORDER BY ";
            string direction = GetSafeSortDirection(pageModel.SortDirection);
            switch (pageModel.SortColumn)
            {
                case "FormId":
                    ret = ret + "log.rep_top_id " + direction;
                    break;
                case "FormName":
                    ret = ret + "log.rep_top_name " + direction;
                    ret += ",log.rep_top_id ";
                    break;
                case "user_id":
                    ret = ret + "log.sys_update_user " + direction;
                    ret += ",log.rep_top_id ";
                    break;
                case "log_time":
                    ret = ret + "log.sys_update_time " + direction;
                    ret += ",log.rep_top_id ";
                    break;
                case "log_type":
                    ret = ret + "log.log_type " + direction;
                    ret += ",log.rep_top_id ";
                    break;
                case "AutoNumberingValue":
                    ret = ret + "log.auto_numbering_value " + direction;
                    ret += ",log.rep_top_id ";
                    break;
                case "AutoNumberingMessage":
                    ret = ret + "log.auto_numbering_message " + direction;
                    ret += ",log.rep_top_id ";
                    break;
                // An unknown key sorts by update time and resets the model to log_time ascending.
                default:
                    ret = ret + "log.sys_update_time " + direction;
                    ret += ",log.rep_top_id ";
                    //初期表示時のソート画像表示のため
                    pageModel.SortDirection = "ASC";
                    pageModel.SortColumn = "log_time";
                    break;
            }
            return ret;
        }

        /// <summary>
        /// バックアップファイル一覧のPagination用データを取得する
        /// </summary>
        /// <param name="fileType"></param>
        /// <param name="pageNo"></param>
        /// <param name="pageSize"></param>
        /// <param name="searchText"></param>
        /// <returns></returns>
        public Pagination GetBackupFilesPagination(BackupFileType fileType, int pageNo, int pageSize, string searchText = null)
        {
            // Only the count is fetched here. The rows for a page come from `FindBackupFiles` with
            // the same type and search text.
            int totalCount = BackupFileBiz.Count(fileType, searchText);
            return new Pagination()
            {
                PageNo = pageNo,
                PageSize = pageSize,
                TotalItems = totalCount,
                RouteValuesWithoutProperty = new System.Web.Routing.RouteValueDictionary() {
                    { "type", (int)fileType },
                    { "searchText", searchText }
                }
            };
        }

        /// <summary>
        /// バックアップファイル一覧を取得する
        /// </summary>
        /// <param name="fileType"></param>
        /// <param name="pageNo"></param>
        /// <param name="pageSize"></param>
        /// <param name="searchText"></param>
        /// <returns></returns>
        public IList<BackupFile> FindBackupFiles(BackupFileType fileType, int pageNo, int pageSize, string searchText = null)
        {
            int count = pageSize;
            // `pageNo` is 1-based. For example, page 3 with a page size of 20 gives offset 40 and
            // count 20, and page 1 gives offset 0. Values below 1 are passed on without any check.
            int offset = (pageNo - 1) * pageSize;
            return BackupFileBiz.List(fileType, offset, count, searchText);
        }

        /// <summary>
        /// 指定したバックアップファイルの情報を返す
        /// </summary>
        /// <param name="fileType"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public BackupFile GetBackupFile(BackupFileType fileType, string fileName)
        {
            return BackupFileBiz.GetBackupFile(fileType, fileName);
        }

        /// <summary>
        /// バックアップファイルを削除する
        /// </summary>
        /// <param name="fileType"></param>
        /// <param name="fileNames"></param>
        /// <returns>ファイル削除処理に失敗したファイル情報</returns>
        public IList<string> DeleteBackupFile(BackupFileType fileType, string[] fileNames)
        {
            // Tries to delete each name in the order given and collects the names whose delete
            // returned false. `ToList` runs the deletes right away. An empty array returns an
            // empty list, and a name listed twice is tried twice.
            return fileNames.Where(fileName => !BackupFileBiz.DeleteBackupFile(fileType, fileName)).ToList();
        }

        /// <summary>
        /// 帳票自動出力ファイル一覧のPagination用データを取得する
        /// </summary>
        /// <param name="path"></param>
        /// <param name="pageNo"></param>
        /// <param name="pageSize"></param>
        /// <param name="searchText"></param>
        /// <returns></returns>
        public Pagination GetAutoOutputFilesPagination(string path, int pageNo, int pageSize, string searchText = null)
        {
            // Counts the auto-output files under `path` that match the search text. The route
            // values keep `currentPath` so the page links stay in the same folder.
            int totalCount = AutoOutputFileBiz.Count(path, searchText);
            return new Pagination()
            {
                PageNo = pageNo,
                PageSize = pageSize,
                TotalItems = totalCount,
                RouteValuesWithoutProperty = new System.Web.Routing.RouteValueDictionary() {
                    { "currentPath", path },
                    { "searchText", searchText }
                }
            };
        }

        /// <summary>
        /// ログファイル一覧のPagination用データを取得する
        /// </summary>
        /// <param name="path"></param>
        /// <param name="pageNo"></param>
        /// <param name="pageSize"></param>
        /// <param name="searchText"></param>
        /// <returns></returns>
        public Pagination GetServerLogFilesPagination(string path, int pageNo, int pageSize, string searchText = null)
        {
            // Same as the auto-output version, but for server log files, with the folder carried
            // in the route values as `rootPath`.
            int totalCount = ServerLogFileBiz.Count(path, searchText);
            return new Pagination()
            {
                PageNo = pageNo,
                PageSize = pageSize,
                TotalItems = totalCount,
                RouteValuesWithoutProperty = new System.Web.Routing.RouteValueDictionary() {
                    { "rootPath", path },
                    { "searchText", searchText }
                }
            };
        }
        
        /// <summary>
        /// 帳票自動出力ファイル一覧を取得する
        /// </summary>
        /// <param name="path"></param>
        /// <param name="pageNo"></param>
        /// <param name="pageSize"></param>
        /// <param name="searchText"></param>
        /// <returns></returns>
        public IList<AutoOutputFile> FindAutoOutputFiles(string path, int pageNo, int pageSize, string searchText = null)
        {
            int count = pageSize;
            int offset = (pageNo - 1) * pageSize;
            // Uses the same 1-based offset calculation as the backup file list. For example, page
            // 2 with a size of 50 skips 50 files.
            return AutoOutputFileBiz.List(path, offset, count, searchText);
        }

        /// <summary>
        /// Returns every matching file in the folder, with no paging.
        /// </summary>
        public IList<AutoOutputFile> FindAutoOutputFiles(string path, string searchText = null)
        {
            int offset = 0;
            // `int.MaxValue` is passed as the count so the helper's count limit never cuts the
            // result short.
            int count = int.MaxValue; //IList<AutoOutputFile>.Countで所持数が制限されてしまうことへの回避
            return AutoOutputFileBiz.List(path, offset, count, searchText);
        }

        /// <summary>
        /// 指定した帳票自動出力ファイルの情報を返す
        /// </summary>
        /// <param name="path"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public AutoOutputFile GetAutoOutputFile(string path, string fileName)
        {
            return AutoOutputFileBiz.GetAutoOutputFile(path, fileName);
        }

        /// <summary>
        /// 帳票自動出力ファイルを削除する
        /// </summary>
        /// <param name="path"></param>
        /// <param name="fileNames"></param>
        /// <returns>ファイル削除処理に失敗したファイル情報</returns>
        public IList<string> DeleteAutoOutputFile(string path, string[] fileNames)
        {
            // Returns the names whose delete failed. The deletes run in order as the list is
            // built.
            return fileNames.Where(fileName => !AutoOutputFileBiz.DeleteAutoOutputFile(path, fileName)).ToList();
        }

        /// <summary>
        /// 帳票自動出力ルートパスを取得する
        /// </summary>
        /// <returns></returns>
        public string GetAutoOutputRootPath()
        {
            return AutoOutputFileBiz.GetAutoOutputRootPath();
        }

        /// <summary>
        /// ログファイル一覧を取得する
        /// </summary>
        /// <param name="path"></param>
        /// <param name="pageNo"></param>
        /// <param name="pageSize"></param>
        /// <param name="searchText"></param>
        /// <returns></returns>
        public IList<ServerLogFile> FindServerLogFiles(string path, int pageNo, int pageSize, string searchText = null)
        {
            int count = pageSize;
            int offset = (pageNo - 1) * pageSize;
            // Page 1 starts at offset 0. Each later page skips `pageSize` more files.
            return ServerLogFileBiz.List(path, offset, count, searchText);
        }

        /// <summary>
        /// 指定したログファイルの情報を返す
        /// </summary>
        /// <param name="path"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public ServerLogFile GetServerLogFile(string path, string fileName)
        {
            return ServerLogFileBiz.GetServerLogFile(path, fileName);
        }

        /// <summary>
        /// ログファイルを削除する
        /// </summary>
        /// <param name="path"></param>
        /// <param name="fileNames"></param>
        /// <returns>ファイル削除処理に失敗したファイル情報</returns>
        public IList<string> DeleteServerLogFile(string path, string[] fileNames)
        {
            // Each server log file name is deleted once per time it appears. Only the names whose
            // delete returned false are returned.
            return fileNames.Where(fileName => !ServerLogFileBiz.DeleteServerLogFile(path, fileName)).ToList();
        }

        /// <summary>
        /// ログのルートパスを取得する
        /// </summary>
        /// <returns></returns>
        public string GetServerLogFilePath(string appenderName)
        {
            // The root path is looked up by appender name, so each log appender can have its own
            // folder.
            return ServerLogFileBiz.GetServerLogFileRootPath(appenderName);
        }

        /// <summary>
        /// ユーザアカウント操作ログの削除
        /// </summary>
        /// <param name="delDays">削除対象日数</param>
        /// <returns>処理件数</returns>
        public int DeleteOperationLog(int delDays)
        {
            // The connection is opened before the log object is built, and the log object then
            // performs the delete. `delDays` is passed through unchanged, and the number of rows
            // processed is returned.
            if (this.cm.GetConnection().State != ConnectionState.Open) this.cm.GetConnection().Open();
            OperationLog logObj = new OperationLog(cm);
            return logObj.DeleteOperationLog(delDays);
        }
        /// <summary>
        /// 様式編集画面オペレーションログの削除
        /// </summary>
        /// <param name="delDays">削除対象日数</param>
        /// <returns>処理件数</returns>
        public int DeleteDefinitionFormOperationLog(int delDays)
        {
            // Same purge sequence as above, for form-definition edit logs.
            if (this.cm.GetConnection().State != ConnectionState.Open) this.cm.GetConnection().Open();
            DefinitionFormOperationLog logObj = new DefinitionFormOperationLog(cm);
            return logObj.DeleteOperationLog(delDays);
        }
        /// <summary>
        /// 入力帳票編集画面オペレーションログの削除
        /// </summary>
        /// <param name="delDays">削除対象日数</param>
        /// <returns>処理件数</returns>
        public int DeleteInputReportOperationLog(int delDays)
        {
            // Same purge sequence as above, for input-report edit logs.
            if (this.cm.GetConnection().State != ConnectionState.Open) this.cm.GetConnection().Open();
            InputReportOperationLog logObj = new InputReportOperationLog(cm);
            return logObj.DeleteOperationLog(delDays);
        }

        /// <summary>
        /// 文書のみ編集可能設定画面の検索処理
        /// </summary>
        /// <param name="model">検索条件</param>
        /// <returns>抽出結果</returns>
        public PaginatedList<MstIrfdTemplate> SelectIrfdTemplageList(SystemIrfdTemplateIndexModel model)
        {
            if (this.cm.GetConnection().State != ConnectionState.Open) this.cm.GetConnection().Open();
            using (var dbCommand = DbFactory.CreateCommand())
            {
                //コネクションの設定
                dbCommand.Connection = this.cm.GetConnection();

                // 検索件数取得
                int totalCount = MstIrfdTemplateManager.Count(dbCommand, model.SearchName);
                // The page bounds come from the total count, and the same `FromIndex`/`ToIndex`
                // pair is passed to `Select` below. Results are always ordered by `template_id`
                // ascending.
                var paginatedList = new PaginatedList<MstIrfdTemplate>(totalCount, model.pageIndex, model.pageSize);

                // 検索
                var items = MstIrfdTemplateManager.Select(dbCommand, model.SearchName, 
                    "template_id ASC",
                    paginatedList.FromIndex, paginatedList.ToIndex).ToList();

                // 「文書のみ編集可能設定なし」名称変換
                var noUserFormTemplate = items.FirstOrDefault(template => template.TemplateId == DEFAULT_IRFD_TEMPLATE_ID);
                if (noUserFormTemplate != null)
                {
                    // `ResourceManager.GetString` returns null for a key that does not exist, in
                    // which case the stored name is kept.
                    var resourceName = Wellarix.BrilaTra.Properties.IRResources.IRResource.ResourceManager.GetString(noUserFormTemplate.TemplateName);
                    if (!string.IsNullOrEmpty(resourceName)) noUserFormTemplate.TemplateName = resourceName;
                }
                paginatedList.SetDataSource(items.AsQueryable());
                return paginatedList;
            }
        }

        /// <summary>
        /// 文書のみ編集可能設定を取得
        /// </summary>
        /// <param name="model">取得キーと取得結果格納</param>
        public void SetIrfdTemplateEditModel(SystemIrfdTemplateEditModel model)
        {
            if (this.cm.GetConnection().State != ConnectionState.Open) this.cm.GetConnection().Open();
            using (var dbCommand = DbFactory.CreateCommand())
            {
                //コネクションの設定
                dbCommand.Connection = this.cm.GetConnection();

                // When no row matches `TemplateId`, the model is left exactly as it came in.
                var template = MstIrfdTemplateManager.SelectById(dbCommand, model.TemplateId);
                if (template != null)
                {
                    model.TemplateName = template.TemplateName;
                    // A null database value becomes false.
                    model.DocumentMobileSave = template.DocumentMobileSave.GetValueOrDefault();
                    // 保存期限を日・時間・分に分割して設定
                    var (lifeTimeDay, lifeTimeHour, lifeTimeMinute) = template.GetLifeTimeDay();
                    model.DocumentLifeTimeDay = lifeTimeDay != null ? lifeTimeDay.ToString() : null;
                    model.DocumentLifeTimeHour = lifeTimeHour != null ? lifeTimeHour.ToString() : null;
                    model.DocumentLifeTimeMinute = lifeTimeMinute != null ? lifeTimeMinute.ToString() : null;
                    model.UseEndTime = template.UseEndTime;
                    // A null flag becomes false, as with the mobile-save setting above.
                    model.IsOtherAppOpen = template.IsOtherAppOpen.GetValueOrDefault();
                }
            }
        }

        /// <summary>
        /// 文書のみ編集可能設定を更新
        /// </summary>
        /// <param name="model">文書のみ編集可能設定の編集用モデル</param>
        public void UpsertIrfdTemplate(SystemIrfdTemplateEditModel model)
        {
            if (this.cm.GetConnection().State != ConnectionState.Open) this.cm.GetConnection().Open();
            using (var dbCommand = DbFactory.CreateCommand())
            {
                //コネクションの設定
                dbCommand.Connection = this.cm.GetConnection();

                // The host name and user are read from the current HTTP request, so this method
                // needs an active request context.
                string term = System.Web.HttpContext.Current.Request.UserHostName;
                string userId = Common.GetUserID(System.Web.HttpContext.Current.User.Identity.Name);
                // One timestamp is used for every system column, so the registration and update
                // times of a new row are equal.
                DateTime time = DateTime.Now;

                // A template id of -1 means the template has no row yet, so a new one is inserted.
                // Any other id updates the existing row.
                if (model.TemplateId == -1)
                {
                    // DBにデータがない場合、insertする
                    MstIrfdTemplateManager.Insert(dbCommand, new MstIrfdTemplate()
                    {
                        TemplateName = model.TemplateName,
                        DocumentMobileSave = model.DocumentMobileSave,
                        // DB上は保存期限（分）としてのみ保持する
                        DocumentLifeTime = model.GetLifeTimeMinuite(),
                        UseEndTime = model.UseEndTime,
                        IsOtherAppOpen = model.IsOtherAppOpen,
                        //以下システム項目
                        SysRegistTerm = term,
                        SysRegistUser = userId,
                        SysRegistTime = time,
                        SysUpdateTerm = term,
                        SysUpdateUser = userId,
                        SysUpdateTime = time,
                    });
                }
                else
                {
                    // DBにデータがある場合、updateする
                    var updRecord = new Dictionary<string, object>()
                    {
                        { MstIrfdTemplateManager.FieldName.TemplateName, model.TemplateName },
                        { MstIrfdTemplateManager.FieldName.DocumentMobileSave, model.DocumentMobileSave },
                        // DB上は保存期限（分）としてのみ保持する
                        { MstIrfdTemplateManager.FieldName.DocumentLifeTime, model.GetLifeTimeMinuite() },
                        { MstIrfdTemplateManager.FieldName.UseEndTime, model.UseEndTime },
                        { MstIrfdTemplateManager.FieldName.IsOtherAppOpen, model.IsOtherAppOpen },
                        //以下システム項目
                        { MstIrfdTemplateManager.FieldName.SysUpdateTerm, term },
                        { MstIrfdTemplateManager.FieldName.SysUpdateUser, userId },
                        { MstIrfdTemplateManager.FieldName.SysUpdateTime, time },
                    };
                    // The default template's name is removed from the update set, so its stored
                    // name, which is used as a resource key, is never overwritten. Every other
                    // field is still updated.
                    if (model.TemplateId == DEFAULT_IRFD_TEMPLATE_ID) updRecord.Remove(MstIrfdTemplateManager.FieldName.TemplateName);
                    // Only the fields left in the dictionary are written for the given template
                    // id.
                    MstIrfdTemplateManager.Update(dbCommand, model.TemplateId, updRecord);
                }
            }
        }

        /// <summary>
        /// 文書のみ編集可能設定を削除
        /// </summary>
        /// <param name="templateIds">削除対象の文書のみ編集可能設定の区分が格納されている配列</param>
        /// <returns>削除に失敗した区分の一覧</returns>
        public List<int> DeleteIrfdTemplate(int[] templateIds)
        {
            List<int> result = new List<int>();

            if (this.cm.GetConnection().State != ConnectionState.Open) this.cm.GetConnection().Open();
            using (var dbCommand = DbFactory.CreateCommand())
            {
                //コネクションの設定
                dbCommand.Connection = this.cm.GetConnection();

                // Each id is handled on its own, so a failure does not stop the remaining deletes.
                foreach (int id in templateIds)
                {
                    // The default template is skipped without an error and is not added to the
                    // failure list.
                    if(id == DEFAULT_IRFD_TEMPLATE_ID)
                    {
                        // 「文章のみ編集可能設定なし）」は削除ができないため
                        continue;
                    }
                    try
                    {
                        MstIrfdTemplateManager.Delete(dbCommand, id);
                    }
                    catch (Exception ex)
                    {
                        // The exception message is logged and the id is recorded as failed. The
                        // exception is not rethrown.
                        MvcApplication.logger.Error(ex.Message);
                        // 削除に失敗した区分を処理結果として保持する
                        result.Add(id);
                    }
                }
            }

            // The result holds only the ids whose delete threw. An empty input array gives an
            // empty list.
            return result;
        }

        /// <summary>
        /// MBクラウドとの接続設定を読み込む
        /// </summary>
        /// <param name="model"></param>
        public void LoadMbCloudSetting(SystemMbCloudModel model)
        {
            // The settings are stored as XML under a fixed key in the external linkage table.
            var mstLinkage = MstExternalLinkageManager.SelectByKey(cm, MbCloudConstants.MB_CLOUD_SETTING_KEY);
            if (mstLinkage != null && !string.IsNullOrEmpty(mstLinkage.XmlData))
            {
                // Malformed XML makes `XElement.Parse` throw, and the exception reaches the
                // caller.
                var xmlElm = XElement.Parse(mstLinkage.XmlData);

                // Each field is copied only when its element exists and has text. Otherwise the
                // model keeps whatever value it already had.
                if (xmlElm.Element("url") != null && !string.IsNullOrEmpty(xmlElm.Element("url").Value))
                    model.Url = xmlElm.Element("url").Value;
                if (!string.IsNullOrEmpty(xmlElm.Element("endpointCreateDefReplication")?.Value))
                    model.EndpointCreateDefReplication = xmlElm.Element("endpointCreateDefReplication")?.Value;
                if (xmlElm.Element("tenant") != null && !string.IsNullOrEmpty(xmlElm.Element("tenant").Value))
                    model.Tenant = xmlElm.Element("tenant").Value;
                if (xmlElm.Element("id") != null && !string.IsNullOrEmpty(xmlElm.Element("id").Value))
                    model.MbId = xmlElm.Element("id").Value;
                // Only the text "0" turns real-time linkage off. A missing element or any other
                // text gives 1. For example, "0" gives 0, while "false" or no element gives 1.
                model.RealtimeLinkageEnabled = xmlElm.Element("realtimeLinkageEnabled") != null && xmlElm.Element("realtimeLinkageEnabled").Value == "0" ? 0 : 1;

                // The existing settings row marks the model as an update rather than a new entry.
                model.IsNew = false;
            }
            else
            {
                // With no stored row, or an empty XML value, linkage is off and the model is
                // marked new. The other fields are left untouched.
                model.RealtimeLinkageEnabled = 0;
                model.IsNew = true;
            }
        }
        #endregion
    }
}
