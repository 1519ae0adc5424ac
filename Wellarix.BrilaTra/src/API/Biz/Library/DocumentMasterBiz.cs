using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Utility;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Biz;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// 文書マスタ(mst_common_document / mst_report_document / mst_image_document)の登録と、文書とラベルの紐付け。
    /// 登録はライブラリの作成・更新権限(mst_group role_library_create・role_library_update)を持つユーザーだけが行えます。
    /// パラメータ：documentType(Common/Report/Image、既定 Common)、documentId、documentName、url、mobileSave、labelId(カンマ区切り)、アップロードファイル。
    /// </summary>
    public class DocumentMasterBiz : BaseBiz
    {
        /// <summary>
        /// ユーザーが文書を作成・更新できるかを &lt;conmas&gt;&lt;error&gt;…&lt;/error&gt;&lt;role&gt;1|0&lt;/role&gt;&lt;/conmas&gt; で返します。
        /// </summary>
        public XElement IsDocumentCreateUpdateRole(ConMasHttpContext context)
        {
            XElement result = CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0000_NO_ERROR);
            result.Add(new XElement("role", HasCreateUpdateRole(context.UserInfo.UserId) ? 1 : 0));
            return result;
        }

        /// <summary>
        /// 端末から文書マスタを登録(documentId が無いとき)または更新し、ラベルを紐付けます。
        /// &lt;conmas&gt;&lt;error&gt;…&lt;/error&gt;&lt;documentId&gt;ID&lt;/documentId&gt;&lt;/conmas&gt; を返します。
        /// </summary>
        public XElement Regist(ConMasHttpContext context)
        {
            HttpRequestBase request = context.Request;
            string userId = context.UserInfo.UserId;
            if (!HasCreateUpdateRole(userId))
                return CommonErrorGenerator.GenerateError(3, "Unauthorized to regist the document.");

            string table;
            if (!TryGetTable(request, out table))
                return CommonErrorGenerator.GenerateError(CommonConst.STT_INVALID_PARAMETER, "documentType");
            int documentId;
            bool isNew = string.IsNullOrEmpty(request.Params["documentId"]);
            if (!isNew && !int.TryParse(request.Params["documentId"], out documentId))
                return CommonErrorGenerator.GenerateError(CommonConst.STT_INVALID_PARAMETER, "documentId");
            HttpPostedFileBase file = request.Files.Count > 0 ? request.Files[0] : null;
            string url = request.Params["url"];
            if (isNew && (string.IsNullOrEmpty(request.Params["documentName"]) || (file == null && string.IsNullOrEmpty(url))))
                return CommonErrorGenerator.GenerateError(CommonConst.STT_INVALID_PARAMETER, "documentName");
            List<int> labelIds;
            if (!TryGetLabelIds(request, out labelIds))
                return CommonErrorGenerator.GenerateError(CommonConst.STT_INVALID_PARAMETER, "labelId");

            DateTime now = DateTime.Now;
            string fileName = file == null ? null : Path.GetFileName(file.FileName);
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                if (command.Connection.State != ConnectionState.Open) command.Connection.Open();
                if (isNew)
                {
                    command.CommandText = "SELECT nextval('mst_document_document_id_seq')";
                    documentId = Convert.ToInt32(command.ExecuteScalar());
                    command.CommandText = string.Format(
                        "INSERT INTO {0} (document_id, document_name, document_name_org, document_type, document_save_kbn, document_path, document_mobile_save," +
                        " document_update_time, content_type, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)" +
                        " VALUES (:document_id, :document_name, :document_name_org, :document_type, :document_save_kbn, :document_path, :document_mobile_save," +
                        " :now, :content_type, :term, :user_id, :now, :term, :user_id, :now)", table);
                    command.Parameters.Add(DbFactory.CreateParameter("document_type", file == null ? "URL" : LibraryUtil.ReferenceTypeOfFile(fileName)));
                    command.Parameters.Add(DbFactory.CreateParameter("document_save_kbn",
                        file == null ? 1 : 0));
                }
                else
                {
                    documentId = int.Parse(request.Params["documentId"]);
                    command.CommandText = string.Format(
                        "UPDATE {0} SET document_name = COALESCE(:document_name, document_name), document_name_org = COALESCE(:document_name_org, document_name_org)," +
                        " document_path = COALESCE(:document_path, document_path), document_mobile_save = COALESCE(:document_mobile_save, document_mobile_save)," +
                        " content_type = COALESCE(:content_type, content_type), document_update_time = :now," +
                        " sys_update_term = :term, sys_update_user = :user_id, sys_update_time = :now WHERE document_id = :document_id", table);
                }
                command.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));
                command.Parameters.Add(DbFactory.CreateParameter("document_name", request.Params["documentName"]));
                command.Parameters.Add(DbFactory.CreateParameter("document_name_org", fileName));
                command.Parameters.Add(DbFactory.CreateParameter("document_path", url));
                command.Parameters.Add(DbFactory.CreateParameter("document_mobile_save",
                    string.IsNullOrEmpty(request.Params["mobileSave"]) ? (isNew ? (object)0 : null) : int.Parse(request.Params["mobileSave"])));
                command.Parameters.Add(DbFactory.CreateParameter("content_type", file == null ? null : file.ContentType));
                command.Parameters.Add(DbFactory.CreateParameter("term", request.UserHostName));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                command.Parameters.Add(DbFactory.CreateParameter("now", now));
                if (command.ExecuteNonQuery() == 0)
                    return CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorType.DataNotFound, "document is not found.");

                if (file != null) new DocumentLibrary(ConnectionManager, table).SaveDocument(documentId, file.InputStream);
                SaveLabels(command, table, documentId, labelIds, userId, request.UserHostName, now);
            }

            XElement result = CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0000_NO_ERROR);
            result.Add(new XElement("documentId", documentId));
            return result;
        }

        /// <summary>
        /// 既存の文書(documentType・documentId)にラベル(labelId、カンマ区切り)を紐付け直します (API RegistDocument)。
        /// </summary>
        public string RegistLabelDocument(ConMasHttpContext context)
        {
            HttpRequestBase request = context.Request;
            string userId = context.UserInfo.UserId;
            if (!HasCreateUpdateRole(userId))
                return CommonErrorGenerator.GenerateError(3, "Unauthorized to regist the document.").ToString();
            string table;
            int documentId;
            List<int> labelIds;
            if (!TryGetTable(request, out table) || !int.TryParse(request.Params["documentId"], out documentId) || !TryGetLabelIds(request, out labelIds))
                return CommonErrorGenerator.GenerateError((int)APIBiz.ResultCode.requestErrorValue).ToString();

            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                if (command.Connection.State != ConnectionState.Open) command.Connection.Open();
                command.CommandText = string.Format("SELECT COUNT(*) FROM {0} WHERE document_id = :document_id", table);
                command.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));
                if (Convert.ToInt32(command.ExecuteScalar()) == 0)
                    return CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorType.DataNotFound, "document is not found.").ToString();
                SaveLabels(command, table, documentId, labelIds, userId, request.UserHostName, DateTime.Now);
            }
            XElement result = CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0000_NO_ERROR);
            result.Add(new XElement("documentId", documentId));
            return result.ToString();
        }

        /// <summary>
        /// 管理者、またはライブラリの作成・更新権限を持つグループに属するとき true
        /// </summary>
        private bool HasCreateUpdateRole(string userId)
        {
            if (userId == ConMasUtility.GetConmasAdminUserId()) return true;
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                if (command.Connection.State != ConnectionState.Open) command.Connection.Open();
                command.CommandText = "SELECT COUNT(*) FROM mst_group_affiation aff INNER JOIN mst_group grp ON grp.group_id = aff.group_id" +
                                      " WHERE aff.user_id = :user_id AND COALESCE(grp.deleted, 0) = 0 AND grp.role_library_create = 1 AND grp.role_library_update = 1";
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                return Convert.ToInt32(command.ExecuteScalar()) > 0;
            }
        }

        private static bool TryGetTable(HttpRequestBase request, out string table)
        {
            string type = request.Params["documentType"] ?? "Common";
            table = "mst_" + type.ToLower() + "_document";
            return type == "Common" || type == "Report" || type == "Image";
        }

        private static bool TryGetLabelIds(HttpRequestBase request, out List<int> labelIds)
        {
            labelIds = null;
            if (request.Params["labelId"] == null) return true;
            labelIds = new List<int>();
            foreach (string value in request.Params["labelId"].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int id;
                if (!int.TryParse(value, out id)) return false;
                labelIds.Add(id);
            }
            return true;
        }

        /// <summary>
        /// 文書のラベル(*_document_label)を labelIds に置き換えます。labelIds が null のときは何もしません。
        /// </summary>
        private static void SaveLabels(DbCommand command, string documentTable, int documentId, List<int> labelIds, string userId, string term, DateTime now)
        {
            if (labelIds == null) return;
            string prefix = documentTable.Substring("mst_".Length, documentTable.Length - "mst_".Length - "_document".Length);
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));
            command.Parameters.Add(DbFactory.CreateParameter("term", term));
            command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
            command.Parameters.Add(DbFactory.CreateParameter("now", now));
            command.CommandText = string.Format("DELETE FROM {0}_document_label WHERE document_id = :document_id", prefix);
            command.ExecuteNonQuery();
            foreach (int labelId in labelIds.Distinct())
            {
                command.CommandText = string.Format(
                    "INSERT INTO {0}_document_label (document_id, mst_label_id, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)" +
                    " SELECT :document_id, mst_label_id, :term, :user_id, :now, :term, :user_id, :now FROM mst_label_{0}_document WHERE mst_label_id = :mst_label_id", prefix);
                if (command.Parameters.Contains("mst_label_id")) command.Parameters.RemoveAt("mst_label_id");
                command.Parameters.Add(DbFactory.CreateParameter("mst_label_id", labelId));
                command.ExecuteNonQuery();
            }
        }
    }
}
