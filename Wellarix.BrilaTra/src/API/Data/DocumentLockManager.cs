using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// document_lock の1行です(FD文書の編集ロック)。
    /// </summary>
    public class DocumentLock
    {
        public int DocumentId { get; set; }
        public string UserId { get; set; }
        public string SysRegistTerm { get; set; }
        public string SysRegistUser { get; set; }
        public DateTime? SysRegistTime { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public DateTime? SysUpdateTime { get; set; }
    }

    /// <summary>
    /// document_lock のデータマネージャです。
    /// </summary>
    public static class DocumentLockManager
    {
        /// <summary>
        /// 文書のロックを取得します。
        /// </summary>
        public static IEnumerable<DocumentLock> SelectByDocumentId(ConnectionManager connectionManager, int documentId)
        {
            var list = new List<DocumentLock>();
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                dbCommand.CommandText = "SELECT * FROM document_lock WHERE document_id = :document_id";
                dbCommand.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));
                using (var dt = CommandUtility.GetDataSet(dbCommand).Tables[0])
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        list.Add(new DocumentLock
                        {
                            DocumentId = dr.Field<int>("document_id"),
                            UserId = dr.Field<string>("user_id"),
                            SysRegistTerm = dr.Field<string>("sys_regist_term"),
                            SysRegistUser = dr.Field<string>("sys_regist_user"),
                            SysRegistTime = dr.Field<DateTime?>("sys_regist_time"),
                            SysUpdateTerm = dr.Field<string>("sys_update_term"),
                            SysUpdateUser = dr.Field<string>("sys_update_user"),
                            SysUpdateTime = dr.Field<DateTime?>("sys_update_time"),
                        });
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// ロックを登録します。
        /// </summary>
        public static int Insert(ConnectionManager connectionManager, DocumentLock record)
        {
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                dbCommand.CommandText = @"
                    INSERT INTO document_lock
                        (document_id, user_id, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)
                    VALUES
                        (:document_id, :user_id, :sys_regist_term, :sys_regist_user, :sys_regist_time, :sys_update_term, :sys_update_user, :sys_update_time)";
                dbCommand.Parameters.Add(DbFactory.CreateParameter("document_id", record.DocumentId));
                dbCommand.Parameters.Add(DbFactory.CreateParameter("user_id", record.UserId));
                dbCommand.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", record.SysRegistTerm));
                dbCommand.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", record.SysRegistUser));
                dbCommand.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", record.SysRegistTime));
                dbCommand.Parameters.Add(DbFactory.CreateParameter("sys_update_term", record.SysUpdateTerm));
                dbCommand.Parameters.Add(DbFactory.CreateParameter("sys_update_user", record.SysUpdateUser));
                dbCommand.Parameters.Add(DbFactory.CreateParameter("sys_update_time", record.SysUpdateTime));
                return dbCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 文書のロックを解除します。
        /// </summary>
        public static int Delete(ConnectionManager connectionManager, int documentId)
        {
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                dbCommand.CommandText = "DELETE FROM document_lock WHERE document_id = :document_id";
                dbCommand.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));
                return dbCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// ユーザーが端末から掛けたロックを解除します。
        /// </summary>
        public static int Delete(ConnectionManager connectionManager, string userId, string term)
        {
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                dbCommand.CommandText = "DELETE FROM document_lock WHERE user_id = :user_id AND sys_regist_term = :sys_regist_term";
                dbCommand.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                dbCommand.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", term));
                return dbCommand.ExecuteNonQuery();
            }
        }
    }
}
