using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.API.FileManager;
using Wellarix.BrilaTra.API.Utility;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 管理サイト(007 文書画面)が使うライブラリ文書の処理
    /// </summary>
    public partial class DocumentLibrary
    {
        /// <summary>
        /// ファイル名から文書の種別(document_type: PDF, EXCEL, PHOTO …)を返します。
        /// </summary>
        public static string GetExtensionIcon(string fileName, DocumentMode? mode)
        {
            DocumentCategory? category = null;
            if (mode == DocumentMode.CommonLibrary) category = DocumentCategory.Common;
            else if (mode == DocumentMode.ReportLibrary) category = DocumentCategory.Report;
            else if (mode == DocumentMode.ImageLibrary) category = DocumentCategory.Image;
            return LibraryUtil.ReferenceTypeOfFile(fileName, category);
        }

        /// <summary>
        /// 文書の情報(文書テーブルのすべての項目、document_kbn つき)を、どのライブラリかを問わず文書IDで取得します。
        /// </summary>
        /// <param name="documentId">文書ID</param>
        /// <param name="withFile">ファイル(document_file)も取得するとき true</param>
        /// <param name="condition">追加の条件(AND から始まる。空なら無し)</param>
        /// <param name="withIrfdFile">FD文書の編集ファイル(irfd_file)も取得するとき true</param>
        public DataTable GetDocumentData(int documentId, bool withFile, string condition, bool withIrfdFile)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                string[] selects = new string[DocumentTables.Length];
                for (int kbn = 0; kbn < DocumentTables.Length; kbn++)
                {
                    selects[kbn] = string.Format("SELECT {0} AS document_kbn, * FROM {1} WHERE document_id = :document_id {2}", kbn, DocumentTables[kbn], condition);
                }
                command.CommandText = string.Join(" UNION ALL ", selects);
                command.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));
                DataTable dt = CommandUtility.GetDataSet(command).Tables[0];
                foreach (DataRow dr in dt.Rows)
                {
                    var library = new DocumentLibrary(connectionManager, DocumentTables[Convert.ToInt32(dr["document_kbn"])]);
                    dr["document_file"] = withFile ? (object)library.GetDocument(documentId) ?? DBNull.Value : DBNull.Value;
                    dr["irfd_file"] = withIrfdFile ? (object)library.GetIrfdFile(documentId) ?? DBNull.Value : DBNull.Value;
                }
                return dt;
            }
        }

        /// <summary>
        /// 文書を削除します(文書の行と権限・ラベル・定義/帳票との紐付け・編集ロック・ファイル)。
        /// </summary>
        /// <param name="documentId">文書ID</param>
        /// <param name="userId">削除したユーザー(ログ用)</param>
        public void DeleteDocument(int documentId, string userId)
        {
            string labelTable = tableName.Replace("mst_", string.Empty) + "_label";
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                foreach (string table in new[] { tableName + "_role", labelTable, "def_report_document", "rep_report_document", "document_lock", tableName })
                {
                    command.Parameters.Clear();
                    command.CommandText = "DELETE FROM " + table + " WHERE document_id = :document_id";
                    command.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));
                    command.ExecuteNonQuery();
                }
            }
            if (LibraryUtil.GetFileLocation(connectionManager) == LibraryFileLocation.FileStorage)
            {
                var fileManager = new LibraryDocumentFileManager(connectionManager);
                foreach (string fileName in new[] { documentId.ToString(), documentId + ".irfd" })
                {
                    if (fileManager.VerifyExistenceOf(fileName)) File.Delete(fileManager.GetFilePathOf(fileName));
                }
            }
            Global.logger.Info(string.Format("document deleted. document_id:{0} user:{1}", documentId, userId));
        }
    }
}
