using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;

namespace ConMasManager.Models
{
    /// <summary>
    /// InputReportRepository(入力帳票画面のコントローラが呼ぶ残りのメンバー)
    /// </summary>
    public partial class InputReportRepository
    {
        #region 帳票名

        /// <summary>
        /// 帳票名の再生成が必要か(帳票名の構成があり、再生成の指定がある)を判定します。
        /// </summary>
        /// <param name="xConMas">報告書XML</param>
        private static bool IsNameRegenerate(XElement xConMas)
        {
            XElement xTop = xConMas.Element("top");
            return xTop.Element("nameParts") != null && xTop.Element("nameParts").Elements("part").Any()
                && xTop.Element("nameRegenerate") != null && xTop.Element("nameRegenerate").Value == "1";
        }

        /// <summary>
        /// 帳票名の構成(top/nameParts)から帳票名を作り、top/repTopName に設定します。
        /// </summary>
        /// <param name="xConMas">報告書XML</param>
        /// <param name="now">処理日時</param>
        private void GenerateRepTopName(XElement xConMas, DateTime now)
        {
            XElement xTop = xConMas.Element("top");
            if (xTop.Element("nameParts") == null || !xTop.Element("nameParts").Elements("part").Any()) return;
            StringBuilder sb = new StringBuilder();
            foreach (var xPart in xTop.Element("nameParts").Elements("part").OrderBy(pt => int.Parse(pt.Element("partId").Value)))
            {
                string value = xPart.Element("value").Value;
                switch (xPart.Element("type").Value)
                {
                    case "date":
                    case "dateTime":
                    case "time":
                        sb.Append(now.ToString(value));
                        break;
                    case "user":
                        sb.Append(value == "id" ? xTop.Element("registUser").Value : xTop.Element("registUserName").Value);
                        break;
                    case "report":
                        sb.Append(xTop.Element(value).Value);
                        break;
                    case "inputValue":
                    case "displayValue":
                        string[] ids = value.Split(',');
                        XElement xCluster = xTop.Element("sheets").Elements("sheet")
                            .First(sht => sht.Element("sheetNo").Value == ids[0])
                            .Element("clusters").Elements("cluster")
                            .First(cl => cl.Element("clusterId").Value == ids[1]);
                        sb.Append(xCluster.Element(xPart.Element("type").Value == "inputValue" ? "value" : "displayValue").Value);
                        break;
                    case "value":
                        sb.Append(value);
                        break;
                }
            }
            xTop.Element("repTopName").Value = sb.ToString();
        }

        /// <summary>
        /// 帳票名を更新します。
        /// </summary>
        private void UpdateRepTopName(ConnectionManager connectionManager, int repTopId, string repTopName, string userId, DateTime updateDate)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = "UPDATE rep_top SET rep_top_name = :rep_top_name, sys_update_term = :sys_update_term, sys_update_user = :sys_update_user, sys_update_time = :sys_update_time WHERE rep_top_id = :rep_top_id";
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_name", repTopName));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_time", updateDate));
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                command.ExecuteNonQuery();
            }
        }

        #endregion

        #region 承認・必須・本人確認

        /// <summary>
        /// ユーザに紐づくグループを返却
        /// </summary>
        private string GetGroupIds(string userId)
        {
            using (DataTable dt = ConMasUtility.GetGroupAffiation(userId))
            {
                // IN ( ) の中で何にも一致しない値として "null" を返す
                if (dt.Rows.Count == 0) { return "null"; }
                return string.Join(",", dt.Rows.OfType<DataRow>().Select(child => child[0].ToString()).ToList());
            }
        }

        /// <summary>
        /// 報告書の更新権限を持ち、かつ承認クラスターの承認者になれる報告書IDを返します。
        /// </summary>
        public List<int> GetRepTopIdsHaveRoleUpdateRepAndApprove(List<int> repTopIds, string userId)
        {
            if (repTopIds.Count == 0) return new List<int>();
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT DISTINCT r.rep_top_id FROM rep_role r INNER JOIN mst_group_affiation a ON a.group_id = r.group_id"
                    + " WHERE a.user_id = :user_id AND r.role_rep_update = 1 AND r.rep_top_id IN (" + string.Join(",", repTopIds) + ")";
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    List<int> hasUpdate = dt.Rows.OfType<DataRow>().Select(r => Convert.ToInt32(r["rep_top_id"])).ToList();
                    // 承認クラスターの承認者(rep_cluster の input_parameter の承認者指定)は ConMasUtility.IsApproveUser で判定する
                    return hasUpdate.Where(id => IsApproveUserOfReport(command, id, userId)).ToList();
                }
            }
        }

        /// <summary>
        /// 報告書のすべての承認クラスターでユーザーが承認者になれるか
        /// </summary>
        private bool IsApproveUserOfReport(DbCommand command, int repTopId, string userId)
        {
            command.Parameters.Clear();
            command.CommandText = "SELECT c.rep_sheet_id, c.cluster_id FROM rep_cluster c INNER JOIN rep_sheet s ON s.rep_sheet_id = c.rep_sheet_id WHERE s.rep_top_id = :rep_top_id AND c.cluster_type = :cluster_type";
            command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
            command.Parameters.Add(DbFactory.CreateParameter("cluster_type", Cluster.TYPE_APPROVE));
            using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
            {
                return dt.Rows.OfType<DataRow>().All(r => ConMasUtility.IsApproveUser(command, Convert.ToInt32(r["rep_sheet_id"]), Convert.ToInt32(r["cluster_id"]), userId));
            }
        }

        /// <summary>
        /// i-Reporter WorkFlow でロックされている報告書IDを返します(rep_top.workflow_lock = 1)。
        /// </summary>
        public List<int> GetRepTopIdsLockedByWorkFlow(List<int> repTopIds)
        {
            if (repTopIds.Count == 0) return new List<int>();
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT rep_top_id FROM rep_top WHERE COALESCE(workflow_lock, 0) = 1 AND rep_top_id IN (" + string.Join(",", repTopIds) + ")";
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    return dt.Rows.OfType<DataRow>().Select(r => Convert.ToInt32(r["rep_top_id"])).ToList();
                }
            }
        }

        /// <summary>
        /// 必須クラスター(入力パラメータ Required=1)がすべて入力済みかを判定します。
        /// </summary>
        /// <param name="repTopId">報告書ID</param>
        /// <param name="excludeApprove">承認クラスターを判定から除く(承認状態を求めている途中のため)</param>
        public bool IsAllRequired(int repTopId, bool excludeApprove)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT c.cluster_type, c.input_parameter, c.input_value FROM rep_cluster c INNER JOIN rep_sheet s ON s.rep_sheet_id = c.rep_sheet_id WHERE s.rep_top_id = :rep_top_id";
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        if (excludeApprove && row["cluster_type"].ToString() == Cluster.TYPE_APPROVE) continue;
                        bool required = row["input_parameter"].ToString().Split(';').Any(p => p.Trim() == "Required=1");
                        if (required && string.IsNullOrEmpty(row["input_value"].ToString())) return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 承認時に本人確認(識別コード)が必要かを判定します。
        /// 共通設定 IDENTIFICATION_SETTING/ENABLE_IDENTIFICATION が "-1" の時は帳票定義の use_identification に従います。
        /// </summary>
        public bool IsRequiredIdentification(List<string> repTopIds)
        {
            var ids = repTopIds.Where(id => !string.IsNullOrEmpty(id)).Select(id => int.Parse(id)).ToList();
            if (ids.Count == 0) return false;
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                string setting = ConMasUtility.GetMstCommonValue(command, "IDENTIFICATION_SETTING", "ENABLE_IDENTIFICATION", string.Empty);
                if (!string.IsNullOrEmpty(setting) && setting != "-1") return setting == "1";
                command.Parameters.Clear();
                command.CommandText = "SELECT COUNT(*) FROM rep_top r INNER JOIN def_top d ON d.def_top_id = r.def_top_id WHERE COALESCE(d.use_identification, 0) = 1 AND r.rep_top_id IN (" + string.Join(",", ids) + ")";
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    return Convert.ToInt32(dt.Rows[0][0]) > 0;
                }
            }
        }

        #endregion

        #region 詳細

        /// <summary>
        /// 詳細(ヘッダー)画面の報告書一覧(版)をセッションに保持します(一覧画面へ戻る時に SessionClearFilter が消す)。
        /// </summary>
        public void DetailsTopPage(HttpSessionStateBase session, InputReportEditTopModel model)
        {
            session["DETAILES_REPORT_TOP_LIST"] = model.RepTops;
        }

        /// <summary>
        /// 報告書の定義ファイル種別(def_top.def_file_type: xls/xlsx、無ければ xlsx)を取得します。
        /// </summary>
        public string GetDefFileType(int repTopId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT d.def_file_type FROM rep_top r INNER JOIN def_top d ON d.def_top_id = r.def_top_id WHERE r.rep_top_id = :rep_top_id";
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                object value = command.ExecuteScalar();
                string type = value == null || value is DBNull ? string.Empty : value.ToString().Trim().TrimStart('.').ToLower();
                return string.IsNullOrEmpty(type) ? "xlsx" : type;
            }
        }

        /// <summary>
        /// FreeDraw シート(rep_fd_sheet)をシート一覧の sheet_index の位置に加えます。
        /// </summary>
        public List<rep_sheet> MargeFdSheet(int repTopId, List<rep_sheet> sheets)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT fd_sheet_no, sheet_index FROM rep_fd_sheet WHERE top_id = :top_id ORDER BY sheet_index, fd_sheet_no";
                command.Parameters.Add(DbFactory.CreateParameter("top_id", repTopId));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        var fdSheet = new rep_sheet { rep_top_id = repTopId, IsFdSheet = true, FdSheetNo = Convert.ToInt32(row["fd_sheet_no"]) };
                        int index = row["sheet_index"] is DBNull ? sheets.Count : Math.Min(Math.Max(Convert.ToInt32(row["sheet_index"]), 0), sheets.Count);
                        sheets.Insert(index, fdSheet);
                    }
                }
            }
            return sheets;
        }

        #endregion

        #region 変更履歴

        private const string CLUSTER_HISTORY_SELECT =
            "SELECT h.history_id, h.rep_sheet_id, s.rep_sheet_no, s.rep_sheet_name, h.cluster_id, c.cluster_name, c.cluster_type,"
            + " h.input_value, h.display_value, h.edit_time, h.edit_user, h.gps_lat, h.gps_lon, h.gps_alt, h.comment_value, h.change_reason,"
            + " h.sys_update_time, h.sys_update_user, (h.image_file IS NOT NULL) AS has_image, (h.recording_file IS NOT NULL) AS has_recording"
            + " FROM history_rep_cluster h INNER JOIN rep_sheet s ON s.rep_sheet_id = h.rep_sheet_id"
            + " INNER JOIN rep_cluster c ON c.rep_sheet_id = h.rep_sheet_id AND c.cluster_id = h.cluster_id";

        /// <summary>
        /// シートの変更履歴(クラスターごとの件数)を取得します。
        /// </summary>
        public DataTable GetClusterHistorySheet(int repSheetId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT cluster_id, COUNT(*) AS history_count FROM history_rep_cluster WHERE rep_sheet_id = :rep_sheet_id GROUP BY cluster_id ORDER BY cluster_id";
                command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", repSheetId));
                return CommandUtility.GetDataSet(command).Tables[0];
            }
        }

        /// <summary>
        /// クラスターの変更履歴を新しい順に取得します。
        /// </summary>
        public List<rep_cluster> GetClusterHistory(int repSheetId, int clusterId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = CLUSTER_HISTORY_SELECT + " WHERE h.rep_sheet_id = :rep_sheet_id AND h.cluster_id = :cluster_id ORDER BY h.sys_update_time DESC, h.history_id DESC";
                command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", repSheetId));
                command.Parameters.Add(DbFactory.CreateParameter("cluster_id", clusterId));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    return dt.Rows.OfType<DataRow>().Select(r => new rep_cluster
                    {
                        rep_sheet_id = Convert.ToInt32(r["rep_sheet_id"]),
                        cluster_id = Convert.ToInt32(r["cluster_id"]),
                        RepSheetNo = Convert.ToInt32(r["rep_sheet_no"]),
                        cluster_name = r["cluster_name"].ToString(),
                        cluster_type = r["cluster_type"].ToString(),
                        input_value = r["input_value"].ToString(),
                        display_value = r["display_value"].ToString(),
                        edit_time = r["edit_time"].ToString(),
                        edit_user = r["edit_user"].ToString(),
                        gps_lat = r["gps_lat"].ToString(),
                        gps_lon = r["gps_lon"].ToString(),
                        gps_alt = r["gps_alt"].ToString(),
                        comment_value = r["comment_value"].ToString(),
                        ChangeReason = r["change_reason"].ToString(),
                        HistoryId = r["history_id"].ToString(),
                        IsInputHistory = true,
                        sys_update_user = r["sys_update_user"].ToString(),
                        sys_update_time = r["sys_update_time"] is DBNull ? DateTime.MinValue : (DateTime)r["sys_update_time"],
                    }).ToList();
                }
            }
        }

        /// <summary>
        /// シート内の前(prev)または次(next)のクラスターIDを取得します。isHistory のときは変更履歴のあるクラスターだけを対象にします。
        /// </summary>
        /// <returns>クラスターID(前後にクラスターがなければ -1)</returns>
        public static int GetPrevNextClusterId(int repSheetId, int clusterId, string prevNext = "prev", bool isHistory = false)
        {
            bool isPrev = prevNext != "next";
            using (ConnectionManager connectionManager = new ConnectionManager(System.Configuration.ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString))
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = "SELECT " + (isPrev ? "MAX" : "MIN") + "(cluster_id) FROM " + (isHistory ? "history_rep_cluster" : "rep_cluster")
                    + " WHERE rep_sheet_id = :rep_sheet_id AND cluster_id " + (isPrev ? "<" : ">") + " :cluster_id";
                command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", repSheetId));
                command.Parameters.Add(DbFactory.CreateParameter("cluster_id", clusterId));
                connectionManager.GetConnection().Open();
                object id = command.ExecuteScalar();
                return id == null || id is DBNull ? -1 : Convert.ToInt32(id);
            }
        }

        /// <summary>
        /// 報告書の変更履歴を取得します(並び順は PageData の並び替え列)。
        /// </summary>
        private List<ClusterHistoryData> FindClusterHistory(int repTopId, PageIndexModel pageData)
        {
            string sortColumn = System.Text.RegularExpressions.Regex.Replace(pageData.SortColumn ?? string.Empty, "[^A-Za-z0-9_]", string.Empty);
            if (string.IsNullOrEmpty(sortColumn)) sortColumn = "SYS_UPDATE_TIME";
            string direction = string.Equals(pageData.SortDirection, "DESC", StringComparison.OrdinalIgnoreCase) ? "DESC" : "ASC";
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT * FROM (" + CLUSTER_HISTORY_SELECT + " WHERE s.rep_top_id = :rep_top_id) t ORDER BY " + sortColumn + " " + direction + ", history_id";
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    return dt.Rows.OfType<DataRow>().Select(r => new ClusterHistoryData
                    {
                        HistoryId = Convert.ToInt32(r["history_id"]),
                        RepSheetId = Convert.ToInt32(r["rep_sheet_id"]),
                        RepSheetNo = Convert.ToInt32(r["rep_sheet_no"]),
                        RepSheetName = r["rep_sheet_name"].ToString(),
                        ClusterId = Convert.ToInt32(r["cluster_id"]),
                        ClusterName = r["cluster_name"].ToString(),
                        ClusterType = r["cluster_type"].ToString(),
                        InputValue = r["input_value"].ToString(),
                        DisplayValue = r["display_value"].ToString(),
                        EditTime = r["edit_time"].ToString(),
                        EditUser = r["edit_user"].ToString(),
                        Gps = string.Join(",", new[] { r["gps_lat"].ToString(), r["gps_lon"].ToString(), r["gps_alt"].ToString() }.Where(v => v.Length > 0)),
                        CommentValue = r["comment_value"].ToString(),
                        ChangeReason = r["change_reason"].ToString(),
                        HasImage = Convert.ToBoolean(r["has_image"]),
                        HasRecording = Convert.ToBoolean(r["has_recording"]),
                        SysUpdateUser = r["sys_update_user"].ToString(),
                        SysUpdateTime = r["sys_update_time"] is DBNull ? (DateTime?)null : (DateTime)r["sys_update_time"],
                    }).ToList();
                }
            }
        }

        /// <summary>
        /// 報告書の変更履歴を1ページ分取得します。
        /// </summary>
        public PaginatedList<ClusterHistoryData> GetClusterHistory(int repTopId, PageIndexModel pageData)
        {
            var list = new PaginatedList<ClusterHistoryData>(FindClusterHistory(repTopId, pageData).AsQueryable(), pageData.PageIndex, pageData.PageSize);
            pageData.TotalPage = list.TotalPages;
            return list;
        }

        /// <summary>
        /// 報告書の変更履歴をCSV(一時ファイル)に出力し、そのパスを返します。isZip は画像・録音を含めないため常に false です。
        /// </summary>
        public string OutputClusterHistoryCsv(int repTopId, PageIndexModel pageData, ref bool isZip)
        {
            isZip = false;
            var sb = new StringBuilder();
            sb.AppendLine(string.Join(",", new[] { "SYS_UPDATE_TIME", "SYS_UPDATE_USER", "REP_SHEET_NO", "REP_SHEET_NAME", "CLUSTER_ID", "CLUSTER_NAME", "INPUT_VALUE", "EDIT_TIME", "EDIT_USER", "GPS", "COMMENT_VALUE", "CHANGE_REASON" }));
            foreach (var h in FindClusterHistory(repTopId, pageData))
            {
                sb.AppendLine(string.Join(",", new[] {
                    h.SysUpdateTime.HasValue ? h.SysUpdateTime.Value.ToString("yyyy/MM/dd HH:mm:ss") : string.Empty, h.SysUpdateUser,
                    h.RepSheetNo.ToString(), h.RepSheetName, h.ClusterId.ToString(), h.ClusterName, h.InputValue,
                    h.EditTime, h.EditUser, h.Gps, h.CommentValue, h.ChangeReason }.Select(v => ConMasUtility.EscapeCsvValue(v ?? string.Empty))));
            }
            string path = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(path, sb.ToString(), new UTF8Encoding(true));
            return path;
        }

        #endregion

        #region 外部出力ログ

        private PaginatedList<LogExternalUpload> GetLogExternalUploadList<T>(string table, int repTopId, PageIndexModel pageData) where T : LogExternalUpload, new()
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT * FROM " + table + " WHERE rep_top_id = :rep_top_id ORDER BY sys_regist_time DESC, log_id DESC";
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    var logs = dt.Rows.OfType<DataRow>().Select(r => (LogExternalUpload)new T
                    {
                        LogId = Convert.ToInt64(r["log_id"]),
                        RepTopId = Convert.ToInt32(r["rep_top_id"]),
                        FolderId = r["folder_id"].ToString(),
                        FolderPath = r["folder_path"].ToString(),
                        FileId = r["file_id"].ToString(),
                        FileName = r["file_name"].ToString(),
                        ErrorCode = r["error_code"] is DBNull ? null : r["error_code"].ToString(),
                        SysRegistUser = r["sys_regist_user"].ToString(),
                        SysRegistTime = r["sys_regist_time"] is DBNull ? (DateTime?)null : (DateTime)r["sys_regist_time"],
                    }).ToList();
                    var list = new PaginatedList<LogExternalUpload>(logs.AsQueryable(), pageData.PageIndex, pageData.PageSize);
                    pageData.TotalPage = list.TotalPages;
                    return list;
                }
            }
        }

        /// <summary>Googleドライブアップロードログ</summary>
        public PaginatedList<LogExternalUpload> GetLogGoogleDriveUploadList(int repTopId, PageIndexModel pageData)
        {
            return GetLogExternalUploadList<LogGoogleDriveUpload>("log_google_drive_upload", repTopId, pageData);
        }

        /// <summary>Boxアップロードログ</summary>
        public PaginatedList<LogExternalUpload> GetLogBoxUploadList(int repTopId, PageIndexModel pageData)
        {
            return GetLogExternalUploadList<LogBoxUpload>("log_box_upload", repTopId, pageData);
        }

        /// <summary>BIM360アップロードログ</summary>
        public PaginatedList<LogExternalUpload> GetLogBim360UploadList(int repTopId, PageIndexModel pageData)
        {
            return GetLogExternalUploadList<LogBim360Upload>("log_bim360_upload", repTopId, pageData);
        }

        #endregion

        #region 手動採番

        /// <summary>
        /// 手動採番の状態(表示・実行の可否)を取得します。
        /// </summary>
        public ManualNumberingStatus GetManualNumberingStatus(string userId, int repTopId)
        {
            var numbering = GetInstanceOfManualNumberingOperator(userId, repTopId);
            return new ManualNumberingStatus
            {
                IsAllowedToDisplay = numbering.IsEnabled,
                IsAllowedToExecute = numbering.HasRole && numbering.IsAllowedToExecuteNumbering,
                ConfirmMessage = string.Empty,
            };
        }

        /// <summary>
        /// 手動採番演算子を生成します。
        /// </summary>
        public ManualNumberingOperator GetInstanceOfManualNumberingOperator(string userId, int repTopId)
        {
            return new ManualNumberingOperator(cm, userId, repTopId);
        }

        /// <summary>
        /// 手動採番演算子(詳細画面の採番ボタン: 未採番の報告書に番号を発行する)
        /// </summary>
        public class ManualNumberingOperator
        {
            private readonly ConnectionManager connectionManager;
            private readonly string userId;
            private readonly int repTopId;
            private string xmlData;
            private readonly AutoNumberingOperator4Edit numbering;

            internal ManualNumberingOperator(ConnectionManager connectionManager, string userId, int repTopId)
            {
                this.connectionManager = connectionManager;
                this.userId = userId;
                this.repTopId = repTopId;
                using (DbCommand command = DbFactory.CreateCommand())
                {
                    command.Connection = connectionManager.GetConnection();
                    command.CommandText = "SELECT xml_data FROM rep_top WHERE rep_top_id = :rep_top_id";
                    command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                    using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                    {
                        xmlData = dt.Rows.Count > 0 ? Convert.ToString(dt.Rows[0][0]) : null;
                    }
                }
                if (!string.IsNullOrEmpty(xmlData))
                {
                    numbering = new AutoNumberingOperator4Edit(connectionManager, XElement.Parse(xmlData));
                    numbering.Load();
                }
            }

            /// <summary>自動採番の設定がある</summary>
            public bool IsEnabled
            {
                get { return numbering != null && numbering.IsEnabled; }
            }

            /// <summary>報告書の更新権限がある</summary>
            public bool HasRole
            {
                get
                {
                    using (DataTable dt = new ConMasUtility(connectionManager).GetReportRole(repTopId, ConMasUtility.DefRepType.Rep, userId))
                    {
                        return dt.Rows.Count > 0 && dt.Rows[0]["role_update"].ToString() == "1";
                    }
                }
            }

            /// <summary>採番の設定があり、まだ番号が発行されていない</summary>
            public bool IsAllowedToExecuteNumbering
            {
                get { return IsEnabled && string.IsNullOrEmpty(numbering.GetAutoNumberingValue()); }
            }

            /// <summary>
            /// 番号を発行し、報告書XML・ヘッダー・表示クラスターに反映します。
            /// </summary>
            public void UpdateData()
            {
                // 連番の発行・更新はコマンドを直接実行するので、閉じた接続なら開く
                if (connectionManager.GetConnection().State != ConnectionState.Open) connectionManager.GetConnection().Open();
                DateTime now = DateTime.Now;
                numbering.Issue(now, userId);
                if (numbering.HasToSetClusterValue)
                {
                    numbering.SetValueToCluster(ref xmlData);
                }
                numbering.UpdateTop(repTopId, userId, now);
                if (numbering.HasToSetClusterValue)
                {
                    numbering.UpdateDisplayCluster(userId, now);
                }
                using (DbCommand command = DbFactory.CreateCommand())
                {
                    command.Connection = connectionManager.GetConnection();
                    command.CommandText = "UPDATE rep_top SET xml_data = :xml_data WHERE rep_top_id = :rep_top_id";
                    command.Parameters.Add(DbFactory.CreateParameter("xml_data", xmlData));
                    command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                    command.ExecuteNonQuery();
                }
            }
        }

        #endregion
    }
}
