using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Biz;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// 参照資料(ライブラリ文書)の一覧・取得を行います。
    /// </summary>
    public class LocalReferenceListBiz : BaseBiz
    {
        /// <summary>帳票定義・帳票の区分</summary>
        public enum DefRepMode { Def, Rep }

        /// <summary>ログの区分</summary>
        public enum LogOutputKbn { Download, Refer }

        /// <summary>FD文書の保存区分</summary>
        private const int FD_SAVE_KBN = 2;

        /// <summary>
        /// ライブラリのログ(log_library_download / log_library_refer)の内容です。
        /// </summary>
        public class LibraryLogData
        {
            public int document_id { get; set; }
            public string document_name { get; set; }
            public int document_kbn { get; set; }
            public int? document_top_id { get; set; }
            public DateTime log_date { get; set; }
            public string log_user { get; set; }
            public string log_term { get; set; }
            public string log_gps_lat { get; set; }
            public string log_gps_lon { get; set; }
            public string log_gps_alt { get; set; }
        }

        /// <summary>呼び出し元ページ</summary>
        public ConMasPage targetPage;

        /// <summary>処理中のユーザー</summary>
        private string userId;
        /// <summary>GetDocumentInfo で取得した文書ID</summary>
        private int documentId;

        #region 一覧
        /// <summary>
        /// 共通ライブラリの参照資料一覧を返します(ログインユーザーが参照できるもの)。
        /// </summary>
        public XElement GetCommonLibraryList(ConMasPage page)
        {
            targetPage = page;
            return GetCommonLibraryList(page.AuthManager.UserInfo.UserId);
        }

        /// <summary>
        /// 共通ライブラリの参照資料一覧を返します。
        /// &lt;conmas&gt;&lt;localLabels&gt;…&lt;/localLabels&gt;&lt;localFiles&gt;…&lt;/localFiles&gt;&lt;/conmas&gt;
        /// </summary>
        public XElement GetCommonLibraryList(string userId)
        {
            return GetLibraryList(DocumentCategory.Common, userId, null, null);
        }

        /// <summary>
        /// ライブラリの参照資料一覧を返します(ラベル・文書IDで絞り込み可)。
        /// </summary>
        public XElement GetLibraryList(DocumentCategory category, string userId, int? labelId, int? documentId)
        {
            this.userId = userId;
            string prefix = category == DocumentCategory.Report ? "report" : category == DocumentCategory.Image ? "image" : "common";
            var parameters = new Dictionary<string, object>();
            string condition = string.Empty;
            if (labelId.HasValue)
            {
                condition += string.Format(" AND A.document_id IN (SELECT document_id FROM {0}_document_label WHERE mst_label_id = :mst_label_id)", prefix);
                parameters.Add("mst_label_id", labelId.Value);
            }
            if (documentId.HasValue)
            {
                condition += " AND A.document_id = :document_id";
                parameters.Add("document_id", documentId.Value);
            }
            return CreateLibraryList("mst_" + prefix + "_document", "mst_" + prefix + "_document_role", prefix + "_document_label",
                "mst_label_" + prefix + "_document", prefix + "_document_label_role", condition, parameters);
        }

        /// <summary>
        /// 帳票定義・帳票に紐付く帳票ライブラリの参照資料一覧を返します。
        /// </summary>
        public XElement GetReportLibraryList(int topId, DefRepMode mode, string userId)
        {
            this.userId = userId;
            string condition = mode == DefRepMode.Def
                ? " AND A.document_id IN (SELECT document_id FROM def_report_document WHERE def_top_id = :top_id)"
                : " AND A.document_id IN (SELECT document_id FROM rep_report_document WHERE rep_top_id = :top_id)";
            return CreateLibraryList("mst_report_document", "mst_report_document_role", "report_document_label", "mst_label_report_document",
                "report_document_label_role", condition, new Dictionary<string, object> { { "top_id", topId } });
        }

        /// <summary>
        /// シートの参照資料(rep_reference / def_reference)を表示順に10件まで返します。
        /// &lt;references&gt;&lt;reference&gt;…&lt;/reference&gt;&lt;/references&gt;
        /// </summary>
        public XElement GetReportTop10List(int sheetId, DefRepMode mode, string userId)
        {
            this.userId = userId;
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                command.CommandText = mode == DefRepMode.Def
                    ? "SELECT * FROM def_reference WHERE def_sheet_id = :sheet_id ORDER BY diplay_number LIMIT 10"
                    : "SELECT * FROM rep_reference WHERE rep_sheet_id = :sheet_id ORDER BY diplay_number LIMIT 10";
                command.Parameters.Add(DbFactory.CreateParameter("sheet_id", sheetId));
                using (DataSet ds = CommandUtility.GetDataSet(command))
                {
                    ds.DataSetName = "references";
                    ds.Tables[0].TableName = "reference";
                    return XElement.Parse(ds.GetXml());
                }
            }
        }

        private XElement CreateLibraryList(string documentTable, string roleTable, string labelTable, string labelMasterTable, string labelRoleTable,
            string condition, Dictionary<string, object> parameters)
        {
            bool isAdmin = userId == ConMasUtility.GetConmasAdminUserId();
            XElement localLabels = new XElement("localLabels");
            XElement localFiles = new XElement("localFiles");
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                command.CommandText = string.Format(@"
                    SELECT A.*, CASE WHEN EXISTS (SELECT 1 FROM document_lock L WHERE L.document_id = A.document_id) THEN 1 ELSE 0 END AS locked
                      FROM {0} A
                     WHERE (A.use_end_time IS NULL OR A.use_end_time >= now()) {1} {2}
                     ORDER BY A.document_name, A.document_id", documentTable, condition, isAdmin ? string.Empty : string.Format(ReferRoleCondition, roleTable));
                AddParameters(command, parameters);
                if (!isAdmin) command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        localFiles.Add(new XElement("localFile",
                            new XElement("localFileId", dr["document_id"]),
                            new XElement("name", dr["document_name"]),
                            new XElement("fileName", dr["document_name_org"]),
                            new XElement("type", dr["document_type"]),
                            new XElement("saveKbn", dr["document_save_kbn"]),
                            new XElement("path", dr["document_path"]),
                            new XElement("contentType", dr["content_type"]),
                            new XElement("mobileSave", dr["document_mobile_save"]),
                            new XElement("updateTime", FormatTime(dr["document_update_time"])),
                            new XElement("useEndTime", FormatTime(dr["use_end_time"])),
                            new XElement("lifeTime", dr["document_life_time"]),
                            new XElement("manualDownload", dr["document_manual_download"]),
                            new XElement("otherAppOpen", dr["is_other_app_open"]),
                            new XElement("editStatus", dr["edit_status"]),
                            new XElement("lock", dr["locked"]),
                            new XElement("remarks", dr["remarks"]),
                            new XElement("labels")));
                    }
                }

                // ラベル(ラベル権限の行が無いラベルは全グループが参照可)
                command.CommandText = string.Format(@"
                    SELECT DL.document_id, M.*
                      FROM {0} DL INNER JOIN {1} M ON DL.mst_label_id = M.mst_label_id
                     WHERE {2}
                     ORDER BY M.diplay_number, M.mst_label_id", labelTable, labelMasterTable,
                    isAdmin ? "1 = 1" : string.Format(@"(NOT EXISTS (SELECT 1 FROM {0} LR WHERE LR.mst_label_id = M.mst_label_id)
                        OR EXISTS (SELECT 1 FROM {0} LR WHERE LR.mst_label_id = M.mst_label_id
                                   AND LR.group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)))", labelRoleTable));
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    var files = localFiles.Elements("localFile").ToDictionary(e => e.Element("localFileId").Value);
                    var labelIds = new HashSet<string>();
                    foreach (DataRow dr in dt.Rows)
                    {
                        XElement file;
                        if (!files.TryGetValue(dr["document_id"].ToString(), out file)) continue;
                        file.Element("labels").Add(new XElement("labelId", dr["mst_label_id"]));
                        if (!labelIds.Add(dr["mst_label_id"].ToString())) continue;
                        localLabels.Add(new XElement("label",
                            new XElement("labelId", dr["mst_label_id"]),
                            new XElement("iconId", dr["label_icon_id"]),
                            new XElement("name", dr["label_name"]),
                            new XElement("upperLabelId", dr["upper_label_id"]),
                            new XElement("labelIdPath", dr["label_id_path"]),
                            new XElement("labelNamePath", dr["label_name_path"]),
                            new XElement("displayNumber", dr["diplay_number"])));
                    }
                }
            }
            return new XElement("conmas", localLabels, localFiles);
        }

        /// <summary>
        /// 参照権限の条件({0}:権限テーブル)。FD文書は common_document_irfd_role の参照・編集権限、他は権限テーブル(行が無ければ全員可)。
        /// </summary>
        private const string ReferRoleCondition = @"
                       AND (COALESCE(A.document_save_kbn, 0) <> 2 AND (
                              EXISTS (SELECT 1 FROM {0} rl WHERE A.document_id = rl.document_id
                                         AND rl.group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id))
                              OR NOT EXISTS (SELECT 1 FROM {0} rl WHERE A.document_id = rl.document_id))
                         OR COALESCE(A.document_save_kbn, 0) = 2 AND
                              EXISTS (SELECT 1 FROM common_document_irfd_role rl WHERE A.document_id = rl.document_id
                                         AND rl.group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)
                                         AND (COALESCE(rl.role_irfd_read, 0) = 1 OR COALESCE(rl.role_irfd_update, 0) = 1)))";
        #endregion

        #region 取得
        /// <summary>
        /// 参照資料のファイルを取得します(パラメータ documentId、fileType)。
        /// </summary>
        /// <returns>document_id, document_save_kbn, document_name_org, content_type, document_file の1行(参照できないときは0行)</returns>
        public DataTable GetDocumentInfo(ConMasPage page)
        {
            targetPage = page;
            int id;
            if (!int.TryParse(page.Request.Params["documentId"], out id)) return CreateDocumentTable();
            return GetDocumentInfo(id, page.Request.Params["fileType"], page.AuthManager.UserInfo.UserId, Convert.ToString(page.Session["termId"]));
        }

        /// <summary>
        /// 参照資料のファイルを取得します。FD文書で fileType が "1" のときは編集用ファイル(irfd)を返します。
        /// </summary>
        public DataTable GetDocumentInfo(int documentId, string fileType, string userId, string termId)
        {
            this.userId = userId;
            this.documentId = documentId;
            DataTable result = CreateDocumentTable();
            bool isAdmin = userId == ConMasUtility.GetConmasAdminUserId();
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                command.CommandText = @"SELECT A.* FROM mst_common_document A WHERE A.document_id = :document_id"
                    + (isAdmin ? string.Empty : string.Format(ReferRoleCondition, "mst_common_document_role"));
                command.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (dt.Rows.Count == 0) return result;
                    DataRow doc = dt.Rows[0];
                    bool isFdFile = Convert.ToString(doc["document_save_kbn"]) == FD_SAVE_KBN.ToString() && fileType == "1";
                    var library = new DocumentLibrary(ConnectionManager, "mst_common_document");
                    byte[] file = isFdFile ? library.GetIrfdFile(documentId) : library.GetDocument(documentId);
                    result.Rows.Add(documentId, doc["document_save_kbn"], doc["document_name_org"], doc["content_type"], (object)file ?? DBNull.Value);

                    command.Parameters.Clear();
                    InsertLog(command, LogOutputKbn.Download, new LibraryLogData
                    {
                        document_id = documentId,
                        document_name = Convert.ToString(doc["document_name"]),
                        document_kbn = 0,
                        log_date = DateTime.Now,
                        log_user = userId,
                        log_term = termId,
                    });
                }
            }
            return result;
        }

        private static DataTable CreateDocumentTable()
        {
            DataTable table = new DataTable("document");
            table.Columns.Add("document_id", typeof(int));
            table.Columns.Add("document_save_kbn", typeof(string));
            table.Columns.Add("document_name_org", typeof(string));
            table.Columns.Add("content_type", typeof(string));
            table.Columns.Add("document_file", typeof(byte[]));
            return table;
        }

        /// <summary>
        /// ログインユーザーが FreeDraw ライセンス(またはFreeDraw専用ライセンス)を持つかを判定します。
        /// </summary>
        public bool HasFreeDrawLicence()
        {
            ConMasUtility util = new ConMasUtility(ConnectionManager);
            return util.HasFreeDrawLicence(userId) || util.HasFreeDrawOnlyLicence();
        }

        /// <summary>
        /// ログインユーザーが GetDocumentInfo で取得したFD文書の編集権限を持つかを判定します。
        /// </summary>
        public bool HasFdEditRole()
        {
            return HasFdEditRole(documentId, userId);
        }

        /// <summary>
        /// ユーザーがFD文書の編集権限(common_document_irfd_role.role_irfd_update)を持つかを判定します。管理者は常に true。
        /// </summary>
        public bool HasFdEditRole(int documentId, string userId)
        {
            if (userId == ConMasUtility.GetConmasAdminUserId()) return true;
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                command.CommandText = @"
                    SELECT COUNT(1) FROM common_document_irfd_role
                     WHERE document_id = :document_id AND COALESCE(role_irfd_update, 0) = 1
                       AND group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)";
                command.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                return Convert.ToInt32(command.ExecuteScalar()) > 0;
            }
        }

        /// <summary>
        /// 文書を編集のためロックします。他のユーザーがロック中のときは false。
        /// </summary>
        /// <param name="tbl">GetDocumentInfo の結果</param>
        public bool LockDocument(DataTable tbl)
        {
            int id = Convert.ToInt32(tbl.Rows[0]["document_id"]);
            var locks = DocumentLockManager.SelectByDocumentId(ConnectionManager, id).ToList();
            if (locks.Any(l => l.UserId != userId)) return false;
            if (locks.Any()) return true;

            DateTime now = DateTime.Now;
            DocumentLockManager.Insert(ConnectionManager, new DocumentLock
            {
                DocumentId = id,
                UserId = userId,
                SysRegistTerm = Environment.MachineName,
                SysRegistUser = userId,
                SysRegistTime = now,
                SysUpdateTerm = Environment.MachineName,
                SysUpdateUser = userId,
                SysUpdateTime = now,
            });
            return true;
        }
        #endregion

        #region ログ
        /// <summary>
        /// ライブラリのログを登録します。
        /// </summary>
        public void InsertLog(DbCommand command, LogOutputKbn kbn, LibraryLogData data)
        {
            command.CommandText = string.Format(@"
                INSERT INTO {0}
                    (document_id, document_name, document_kbn, {1} log_date, log_user, log_user_name, log_term, log_term_name,
                     log_gps_lat, log_gps_lon, log_gps_alt, sys_regist_term, sys_regist_user, sys_update_term, sys_update_user)
                VALUES
                    (:document_id, :document_name, :document_kbn, {2} :log_date, :log_user,
                     (SELECT user_name FROM mst_user WHERE user_id = CAST(:log_user AS varchar)), :log_term, NULL,
                     :log_gps_lat, :log_gps_lon, :log_gps_alt, :sys_term, :log_user, :sys_term, :log_user)",
                kbn == LogOutputKbn.Refer ? "log_library_refer" : "log_library_download",
                kbn == LogOutputKbn.Refer ? "document_top_id," : string.Empty,
                kbn == LogOutputKbn.Refer ? ":document_top_id," : string.Empty);
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("document_id", data.document_id));
            command.Parameters.Add(DbFactory.CreateParameter("document_name", data.document_name));
            command.Parameters.Add(DbFactory.CreateParameter("document_kbn", data.document_kbn));
            if (kbn == LogOutputKbn.Refer) command.Parameters.Add(DbFactory.CreateParameter("document_top_id", data.document_top_id));
            command.Parameters.Add(DbFactory.CreateParameter("log_date", data.log_date));
            command.Parameters.Add(DbFactory.CreateParameter("log_user", data.log_user));
            command.Parameters.Add(DbFactory.CreateParameter("log_term", data.log_term));
            command.Parameters.Add(DbFactory.CreateParameter("log_gps_lat", data.log_gps_lat));
            command.Parameters.Add(DbFactory.CreateParameter("log_gps_lon", data.log_gps_lon));
            command.Parameters.Add(DbFactory.CreateParameter("log_gps_alt", data.log_gps_alt));
            command.Parameters.Add(DbFactory.CreateParameter("sys_term", Environment.MachineName));
            command.ExecuteNonQuery();
        }
        #endregion

        private static void AddParameters(DbCommand command, Dictionary<string, object> parameters)
        {
            command.Parameters.Clear();
            foreach (var parameter in parameters) command.Parameters.Add(DbFactory.CreateParameter(parameter.Key, parameter.Value));
        }

        private static string FormatTime(object value)
        {
            return value == DBNull.Value ? string.Empty : ((DateTime)value).ToString("yyyy/MM/dd HH:mm:ss");
        }
    }
}
