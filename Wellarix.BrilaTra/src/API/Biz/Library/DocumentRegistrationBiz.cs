using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Biz;
using Wellarix.BrilaTra.API.Biz.Library;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.API.Utility;
using Wellarix.BrilaTra.API.Validation;
using Wellarix.BrilaTra.Common;
using Wellarix.Standard.Auth;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// 端末からライブラリへ文書を登録します。
    /// documentId があるときはその文書のファイルを更新します(FD文書は編集権限と編集ロックを確認し、登録後にロックを解除)。
    /// パラメータ：documentId、documentType(Common/Report/Image)、storageMode(File/URL/FD)、documentName、url、
    /// mobileSave・manualDownload・useInOtherApp(Disable/Enable)、editStatus(InEditing/Completed)、アップロードファイル。
    /// </summary>
    public class DocumentRegistrationBiz : LibraryAPIBase
    {
        private readonly Parameters parameters;

        public DocumentRegistrationBiz(HttpRequest request, ConnectionManager connectionManager, BaseAuthManager authManager)
            : base(request, connectionManager, authManager)
        {
            parameters = new Parameters(request);
        }

        private class Parameters : LibraryRequestParameters
        {
            public Parameters(HttpRequest request) : base(request) { }

            public int? DocumentId { get { return string.IsNullOrEmpty(this["documentId"]) ? (int?)null : int.Parse(this["documentId"]); } }
            public string TablePrefix { get { return (this["documentType"] ?? "Common").ToLower(); } }
            public DocumentCategory Category { get { return (DocumentCategory)Enum.Parse(typeof(DocumentCategory), this["documentType"] ?? "Common"); } }
            public StorageModeOptions StorageMode { get { return Option(this["storageMode"], StorageModeOptions.File); } }
            public string DocumentName { get { return this["documentName"]; } }
            public string Url { get { return this["url"]; } }
            public MobileSaveOptions MobileSave { get { return Option(this["mobileSave"], MobileSaveOptions.Disable); } }
            public ManualDownloadOptions ManualDownload { get { return Option(this["manualDownload"], ManualDownloadOptions.Disable); } }
            public UseInOtherAppOptions UseInOtherApp { get { return Option(this["useInOtherApp"], UseInOtherAppOptions.Enable); } }
            public EditReferStatusOptions? EditStatus
            {
                get { return string.IsNullOrEmpty(this["editStatus"]) ? (EditReferStatusOptions?)null : Option(this["editStatus"], EditReferStatusOptions.Completed); }
            }

            private static T Option<T>(string value, T defaultValue)
            {
                return string.IsNullOrEmpty(value) ? defaultValue : (T)Enum.Parse(typeof(T), value);
            }
        }

        public override ValidationResult Validate()
        {
            // FD文書は FreeDraw ライセンスが必要
            if (request.Params["storageMode"] == "FD")
            {
                var licence = new IrfdLicenceValidator(connectionManager);
                if (!licence.CheckLicene(authManager.UserInfo.UserId)) return licence.Result();
            }

            var validator = new RequestParameterValidator(request);
            if (!string.IsNullOrEmpty(request.Params["documentId"]))
                validator.IntegerValue("documentId", RequestParameterValidator.IntegerRange.Positive);
            else
                validator.RequiredParameter("documentName");
            Option<LibraryRequestParameters.DocumentTypeOptions>(validator, "documentType");
            Option<LibraryRequestParameters.StorageModeOptions>(validator, "storageMode");
            Option<LibraryRequestParameters.MobileSaveOptions>(validator, "mobileSave");
            Option<LibraryRequestParameters.ManualDownloadOptions>(validator, "manualDownload");
            Option<LibraryRequestParameters.UseInOtherAppOptions>(validator, "useInOtherApp");
            Option<LibraryRequestParameters.EditReferStatusOptions>(validator, "editStatus");
            if (request.Params["storageMode"] == "URL")
                validator.RequiredParameter("url");
            else
                validator.RequiredFile();
            return validator.Result();
        }

        private void Option<T>(RequestParameterValidator validator, string field)
        {
            if (!string.IsNullOrEmpty(request.Params[field]))
                validator.SpecifiedValue<string>(field, Enum.GetNames(typeof(T)));
        }

        public override ApiResult Execute()
        {
            return new ResultXml(Regist());
        }

        /// <summary>
        /// 文書を登録し、&lt;conmas&gt;&lt;error&gt;&lt;code&gt;0&lt;/code&gt;…&lt;/error&gt;&lt;documentId&gt;ID&lt;/documentId&gt;&lt;/conmas&gt; を返します。
        /// </summary>
        public XElement Regist()
        {
            ValidationResult result = Validate();
            if (result.HasError) return XElement.Parse(result.ResponseBody);

            string userId = authManager.UserInfo.UserId;
            string table = "mst_" + parameters.TablePrefix + "_document";
            HttpPostedFile file = request.Files.Count > 0 ? request.Files[0] : null;
            DateTime now = DateTime.Now;
            int documentId;

            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                if (parameters.DocumentId.HasValue)
                {
                    documentId = parameters.DocumentId.Value;
                    command.CommandText = string.Format("SELECT document_save_kbn FROM {0} WHERE document_id = :document_id", table);
                    command.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));
                    object saveKbn = command.ExecuteScalar();
                    if (saveKbn == null)
                        return CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorType.DataNotFound, "document is not found.");
                    bool isFd = Convert.ToInt32(saveKbn) == (int)LibraryRequestParameters.StorageModeOptions.FD;
                    if (isFd)
                    {
                        var localBiz = new LocalReferenceListBiz();
                        localBiz.Initialize(connectionManager);
                        if (!localBiz.HasFdEditRole(documentId, userId))
                            return CommonErrorGenerator.GenerateError(3, "Unauthorized to editor the document.");
                        if (DocumentLockManager.SelectByDocumentId(connectionManager, documentId).Any(l => l.UserId != userId))
                            return CommonErrorGenerator.GenerateError(-1, "Exclusive Error");
                    }

                    command.CommandText = string.Format(@"
                        UPDATE {0} SET
                            document_name = COALESCE(:document_name, document_name)
                          , document_name_org = COALESCE(:document_name_org, document_name_org)
                          , content_type = COALESCE(:content_type, content_type)
                          , document_path = COALESCE(:document_path, document_path)
                          , document_update_time = :now
                          , edit_status = COALESCE(:edit_status, edit_status)
                          , sys_update_term = :term, sys_update_user = :user_id, sys_update_time = :now
                        WHERE document_id = :document_id", table);
                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));
                    command.Parameters.Add(DbFactory.CreateParameter("document_name", parameters.DocumentName));
                    command.Parameters.Add(DbFactory.CreateParameter("document_name_org", file == null ? null : System.IO.Path.GetFileName(file.FileName)));
                    command.Parameters.Add(DbFactory.CreateParameter("content_type", file == null ? null : file.ContentType));
                    command.Parameters.Add(DbFactory.CreateParameter("document_path", parameters.Url));
                    command.Parameters.Add(DbFactory.CreateParameter("edit_status", parameters.EditStatus.HasValue ? (object)(int)parameters.EditStatus.Value : null));
                    AddSystemParameters(command, userId, now);
                    command.ExecuteNonQuery();

                    if (file != null)
                    {
                        var library = new DocumentLibrary(connectionManager, table);
                        if (isFd) library.SaveIrfdFile(documentId, file.InputStream);
                        else library.SaveDocument(documentId, file.InputStream);
                    }
                    if (isFd) DocumentLockManager.Delete(connectionManager, documentId);
                }
                else
                {
                    command.CommandText = "SELECT nextval('mst_document_document_id_seq')";
                    documentId = Convert.ToInt32(command.ExecuteScalar());

                    var mode = parameters.StorageMode;
                    string fileName = file == null ? null : System.IO.Path.GetFileName(file.FileName);
                    command.CommandText = string.Format(@"
                        INSERT INTO {0}
                            (document_id, document_name, document_name_org, document_type, document_save_kbn, document_path, document_mobile_save,
                             document_update_time, content_type, document_manual_download, is_other_app_open, edit_status,
                             sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)
                        VALUES
                            (:document_id, :document_name, :document_name_org, :document_type, :document_save_kbn, :document_path, :document_mobile_save,
                             :now, :content_type, :document_manual_download, :is_other_app_open, :edit_status,
                             :term, :user_id, :now, :term, :user_id, :now)", table);
                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));
                    command.Parameters.Add(DbFactory.CreateParameter("document_name", parameters.DocumentName));
                    command.Parameters.Add(DbFactory.CreateParameter("document_name_org", fileName));
                    command.Parameters.Add(DbFactory.CreateParameter("document_type",
                        mode == LibraryRequestParameters.StorageModeOptions.URL ? "URL" : mode == LibraryRequestParameters.StorageModeOptions.FD ? "FD" : LibraryUtil.ReferenceTypeOfFile(fileName, parameters.Category)));
                    command.Parameters.Add(DbFactory.CreateParameter("document_save_kbn", (int)mode));
                    command.Parameters.Add(DbFactory.CreateParameter("document_path", parameters.Url));
                    command.Parameters.Add(DbFactory.CreateParameter("document_mobile_save", (int)parameters.MobileSave));
                    command.Parameters.Add(DbFactory.CreateParameter("content_type", file == null ? null : file.ContentType));
                    command.Parameters.Add(DbFactory.CreateParameter("document_manual_download", (int)parameters.ManualDownload));
                    command.Parameters.Add(DbFactory.CreateParameter("is_other_app_open", ((int)parameters.UseInOtherApp).ToString()));
                    command.Parameters.Add(DbFactory.CreateParameter("edit_status", parameters.EditStatus.HasValue ? (object)(int)parameters.EditStatus.Value : null));
                    AddSystemParameters(command, userId, now);
                    command.ExecuteNonQuery();

                    if (file != null)
                    {
                        var library = new DocumentLibrary(connectionManager, table);
                        if (mode == LibraryRequestParameters.StorageModeOptions.FD) library.SaveIrfdFile(documentId, file.InputStream);
                        else library.SaveDocument(documentId, file.InputStream);
                    }
                }
            }

            XElement xResult = CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0000_NO_ERROR);
            xResult.Add(new XElement("documentId", documentId));
            return xResult;
        }

        /// <summary>
        /// 障害時、このユーザーがこのサーバーで掛けた文書ロックを解除します。
        /// </summary>
        public void UnAutoLock()
        {
            DocumentLockManager.Delete(connectionManager, authManager.UserInfo.UserId, Environment.MachineName);
        }

        private static void AddSystemParameters(System.Data.Common.DbCommand command, string userId, DateTime now)
        {
            command.Parameters.Add(DbFactory.CreateParameter("term", Environment.MachineName));
            command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
            command.Parameters.Add(DbFactory.CreateParameter("now", now));
        }
    }
}
