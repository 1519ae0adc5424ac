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
    /// ライブラリ文書のデータとファイルを扱います。
    /// ファイルは mst_common LIBRARY/FILE_LOCATION に従い、ライブラリフォルダ(ファイル名は文書ID)または document_file 列に保存します。
    /// </summary>
    public partial class DocumentLibrary
    {
        /// <summary>文書区分(document_kbn)：0 共通、1 帳票、2 画像</summary>
        private static readonly string[] DocumentTables = { "mst_common_document", "mst_report_document", "mst_image_document" };

        private readonly ConnectionManager connectionManager;
        private readonly string tableName;

        /// <param name="tableName">ファイルを保存する文書テーブル(mst_*_document)</param>
        public DocumentLibrary(ConnectionManager connectionManager, string tableName)
        {
            this.connectionManager = connectionManager;
            this.tableName = tableName;
        }

        /// <summary>
        /// 文書の情報を、どのライブラリかを問わず文書IDで取得します(document_kbn 列つき)。
        /// </summary>
        /// <param name="documentId">文書ID</param>
        /// <param name="withFile">ファイル(document_file)も取得するとき true</param>
        public DataTable GetDocumentData(int documentId, bool withFile = false)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                string[] selects = new string[DocumentTables.Length];
                for (int kbn = 0; kbn < DocumentTables.Length; kbn++)
                {
                    selects[kbn] = string.Format(
                        "SELECT {0} AS document_kbn, document_id, document_name, document_name_org, document_type, document_save_kbn, document_path,"
                        + " content_type, document_mobile_save, document_update_time, use_end_time, edit_status, sys_update_time FROM {1} WHERE document_id = :document_id",
                        kbn, DocumentTables[kbn]);
                }
                command.CommandText = string.Join(" UNION ALL ", selects);
                command.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));
                DataTable dt = CommandUtility.GetDataSet(command).Tables[0];
                if (withFile)
                {
                    dt.Columns.Add("document_file", typeof(byte[]));
                    foreach (DataRow dr in dt.Rows)
                    {
                        byte[] file = new DocumentLibrary(connectionManager, DocumentTables[Convert.ToInt32(dr["document_kbn"])]).GetDocument(documentId);
                        dr["document_file"] = (object)file ?? DBNull.Value;
                    }
                }
                return dt;
            }
        }

        /// <summary>
        /// 文書のファイルを取得します(無ければ null)。
        /// </summary>
        public byte[] GetDocument(int documentId)
        {
            return GetFile(documentId, "document_file", documentId.ToString());
        }

        /// <summary>
        /// FD文書の編集ファイル(irfd)を取得します(無ければ null)。
        /// </summary>
        public byte[] GetIrfdFile(int documentId)
        {
            return GetFile(documentId, "irfd_file", documentId + ".irfd");
        }

        /// <summary>
        /// 文書のファイルを保存します。
        /// </summary>
        public void SaveDocument(int documentId, Stream stream)
        {
            SaveFile(documentId, stream, "document_file", documentId.ToString());
        }

        /// <summary>
        /// FD文書の編集ファイル(irfd)を保存します。
        /// </summary>
        public void SaveIrfdFile(int documentId, Stream stream)
        {
            SaveFile(documentId, stream, "irfd_file", documentId + ".irfd");
        }

        private byte[] GetFile(int documentId, string column, string fileName)
        {
            if (LibraryUtil.GetFileLocation(connectionManager) == LibraryFileLocation.FileStorage)
            {
                var fileManager = new LibraryDocumentFileManager(connectionManager);
                return fileManager.VerifyExistenceOf(fileName) ? File.ReadAllBytes(fileManager.GetFilePathOf(fileName)) : null;
            }
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = string.Format("SELECT {0} FROM {1} WHERE document_id = :document_id", column, tableName);
                command.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));
                object value = command.ExecuteScalar();
                return value == null || value == DBNull.Value ? null : (byte[])value;
            }
        }

        private void SaveFile(int documentId, Stream stream, string column, string fileName)
        {
            byte[] data;
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                data = memory.ToArray();
            }
            if (LibraryUtil.GetFileLocation(connectionManager) == LibraryFileLocation.FileStorage)
            {
                var fileManager = new LibraryDocumentFileManager(connectionManager);
                string filePath = fileManager.GetFilePathOf(fileName);
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                File.WriteAllBytes(filePath, data);
                return;
            }
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = string.Format("UPDATE {0} SET {1} = :file WHERE document_id = :document_id", tableName, column);
                command.Parameters.Add(DbFactory.CreateParameter("file", data));
                command.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));
                command.ExecuteNonQuery();
            }
        }
    }
}
