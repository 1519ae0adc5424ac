using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 文書のライブラリ区分(管理サイトの文書画面)です。
    /// </summary>
    public enum DocumentMode
    {
        CommonLibrary,
        ReportLibrary,
        ImageLibrary,
    }

    /// <summary>
    /// common_document_irfd の1行です(FD文書の版ごとの irfd・PDF)。
    /// </summary>
    public class CommonDocumentIrfd
    {
        public int DocumentId { get; set; }
        public int RevNo { get; set; }
        public byte[] IrfdFile { get; set; }
        public string IrfdFileName { get; set; }
        public byte[] PdfFile { get; set; }
        public string PdfFileName { get; set; }
        /// <summary>文書名(mst_common_document.document_name)</summary>
        public string DocumentName { get; set; }
        public string SysRegistTerm { get; set; }
        public string SysRegistUser { get; set; }
        public DateTime? SysRegistTime { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public DateTime? SysUpdateTime { get; set; }
    }

    /// <summary>
    /// common_document_irfd のデータマネージャです。
    /// </summary>
    public static class CommonDocumentIrfdManager
    {
        private static readonly PropertyInfo[] properties = typeof(CommonDocumentIrfd).GetProperties();

        public static class FieldName
        {
            public static readonly string DocumentId = "document_id";
            public static readonly string RevNo = "rev_no";
            public static readonly string IrfdFile = "irfd_file";
            public static readonly string IrfdFileName = "irfd_file_name";
            public static readonly string PdfFile = "pdf_file";
            public static readonly string PdfFileName = "pdf_file_name";
            public static readonly string SysRegistTerm = "sys_regist_term";
            public static readonly string SysRegistUser = "sys_regist_user";
            public static readonly string SysRegistTime = "sys_regist_time";
            public static readonly string SysUpdateTerm = "sys_update_term";
            public static readonly string SysUpdateUser = "sys_update_user";
            public static readonly string SysUpdateTime = "sys_update_time";
        }

        private static IEnumerable<CommonDocumentIrfd> Select(ConnectionManager cm, IEnumerable<string> fields, string where, Dictionary<string, object> parameters, string orderBy = null, int offset = -1, int limit = -1)
        {
            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                string columns = fields == null ? "irfd.*, doc.document_name" : string.Join(", ", fields.Select(f => "irfd." + f));
                command.CommandText = "SELECT " + columns + " FROM common_document_irfd irfd"
                    + " LEFT JOIN mst_common_document doc ON doc.document_id = irfd.document_id WHERE " + where
                    + (string.IsNullOrEmpty(orderBy) ? string.Empty : " ORDER BY " + orderBy)
                    + (offset != -1 && limit != -1 ? " OFFSET " + offset + " LIMIT " + limit : string.Empty);
                foreach (var parameter in parameters) command.Parameters.Add(DbFactory.CreateParameter(parameter.Key, parameter.Value));
                return TableMapper.Select<CommonDocumentIrfd>(command, properties);
            }
        }

        /// <summary>
        /// 文書の版を取得します(項目指定)。
        /// </summary>
        public static IEnumerable<CommonDocumentIrfd> SelectByDocumentId(ConnectionManager cm, int documentId, IEnumerable<string> fields)
        {
            return Select(cm, fields, "irfd.document_id = :document_id", new Dictionary<string, object> { { "document_id", documentId } });
        }

        /// <summary>
        /// 文書の版を並び順・範囲を指定して取得します。
        /// </summary>
        public static IEnumerable<CommonDocumentIrfd> SelectByDocumentId(ConnectionManager cm, int documentId, string orderBy, int offset, int limit)
        {
            return Select(cm, null, "irfd.document_id = :document_id", new Dictionary<string, object> { { "document_id", documentId } }, orderBy, offset, limit);
        }

        /// <summary>
        /// 文書の指定した版を取得します(無ければ null)。
        /// </summary>
        public static CommonDocumentIrfd SelectByDocumentIdAndRevNo(ConnectionManager cm, int documentId, int revNo)
        {
            return Select(cm, null, "irfd.document_id = :document_id AND irfd.rev_no = :rev_no",
                new Dictionary<string, object> { { "document_id", documentId }, { "rev_no", revNo } }).FirstOrDefault();
        }

        /// <summary>
        /// 版を登録します。
        /// </summary>
        public static int Insert(DbCommand command, CommonDocumentIrfd record)
        {
            command.Parameters.Clear();
            command.CommandText = @"INSERT INTO common_document_irfd
                (document_id, rev_no, irfd_file, irfd_file_name, pdf_file, pdf_file_name, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)
                VALUES (:document_id, :rev_no, :irfd_file, :irfd_file_name, :pdf_file, :pdf_file_name, :sys_regist_term, :sys_regist_user, :sys_regist_time, :sys_update_term, :sys_update_user, :sys_update_time)";
            command.Parameters.Add(DbFactory.CreateParameter("document_id", record.DocumentId));
            command.Parameters.Add(DbFactory.CreateParameter("rev_no", record.RevNo));
            command.Parameters.Add(DbFactory.CreateParameter("irfd_file", record.IrfdFile));
            command.Parameters.Add(DbFactory.CreateParameter("irfd_file_name", record.IrfdFileName));
            command.Parameters.Add(DbFactory.CreateParameter("pdf_file", record.PdfFile));
            command.Parameters.Add(DbFactory.CreateParameter("pdf_file_name", record.PdfFileName));
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", record.SysRegistTerm));
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", record.SysRegistUser));
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", record.SysRegistTime));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", record.SysUpdateTerm));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", record.SysUpdateUser));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_time", record.SysUpdateTime));
            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// 版の項目を更新します(キー: 項目名)。
        /// </summary>
        public static int Update(DbCommand command, int documentId, int revNo, Dictionary<string, object> values)
        {
            command.Parameters.Clear();
            command.CommandText = "UPDATE common_document_irfd SET " + string.Join(", ", values.Keys.Select(k => k + " = :" + k))
                + " WHERE document_id = :key_document_id AND rev_no = :key_rev_no";
            foreach (var value in values) command.Parameters.Add(DbFactory.CreateParameter(value.Key, value.Value));
            command.Parameters.Add(DbFactory.CreateParameter("key_document_id", documentId));
            command.Parameters.Add(DbFactory.CreateParameter("key_rev_no", revNo));
            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// 文書の版をすべて削除します。
        /// </summary>
        public static int Delete(DbCommand command, int documentId)
        {
            command.Parameters.Clear();
            command.CommandText = "DELETE FROM common_document_irfd WHERE document_id = :document_id";
            command.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));
            return command.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// common_document_irfd_role の1行です(FD文書の参照・編集権限)。
    /// </summary>
    public class CommonDocumentIrfdRole
    {
        public int DocumentId { get; set; }
        public int GroupId { get; set; }
        public int? RoleIrfdRead { get; set; }
        public int? RoleIrfdUpdate { get; set; }
        public string SysRegistTerm { get; set; }
        public string SysRegistUser { get; set; }
        public DateTime? SysRegistTime { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public DateTime? SysUpdateTime { get; set; }
    }

    /// <summary>
    /// common_document_irfd_role のデータマネージャです。
    /// </summary>
    public static class CommonDocumentIrfdRoleManager
    {
        private static readonly PropertyInfo[] properties = typeof(CommonDocumentIrfdRole).GetProperties();

        /// <summary>
        /// 条件(テーブル名 common_document_irfd_role で参照できます)で権限を取得します。
        /// </summary>
        public static IEnumerable<CommonDocumentIrfdRole> Select(DbCommand command, string where, Dictionary<string, object> parameters)
        {
            command.Parameters.Clear();
            command.CommandText = "SELECT * FROM common_document_irfd_role" + (string.IsNullOrEmpty(where) ? string.Empty : " WHERE " + where);
            if (parameters != null)
                foreach (var parameter in parameters) command.Parameters.Add(DbFactory.CreateParameter(parameter.Key, parameter.Value));
            return TableMapper.Select<CommonDocumentIrfdRole>(command, properties);
        }

        /// <summary>
        /// 文書の権限を取得します。
        /// </summary>
        public static IEnumerable<CommonDocumentIrfdRole> SelectByDocumentId(DbCommand command, int documentId)
        {
            return Select(command, "document_id = :document_id", new Dictionary<string, object> { { "document_id", documentId } });
        }

        /// <summary>
        /// 権限を登録します。
        /// </summary>
        public static int Insert(DbCommand command, CommonDocumentIrfdRole record)
        {
            command.Parameters.Clear();
            command.CommandText = @"INSERT INTO common_document_irfd_role
                (document_id, group_id, role_irfd_read, role_irfd_update, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)
                VALUES (:document_id, :group_id, :role_irfd_read, :role_irfd_update, :sys_regist_term, :sys_regist_user, :sys_regist_time, :sys_update_term, :sys_update_user, :sys_update_time)";
            command.Parameters.Add(DbFactory.CreateParameter("document_id", record.DocumentId));
            command.Parameters.Add(DbFactory.CreateParameter("group_id", record.GroupId));
            command.Parameters.Add(DbFactory.CreateParameter("role_irfd_read", record.RoleIrfdRead));
            command.Parameters.Add(DbFactory.CreateParameter("role_irfd_update", record.RoleIrfdUpdate));
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", record.SysRegistTerm));
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", record.SysRegistUser));
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", record.SysRegistTime));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", record.SysUpdateTerm));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", record.SysUpdateUser));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_time", record.SysUpdateTime));
            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// 文書の権限をすべて削除します。
        /// </summary>
        public static int Delete(DbCommand command, int documentId)
        {
            command.Parameters.Clear();
            command.CommandText = "DELETE FROM common_document_irfd_role WHERE document_id = :document_id";
            command.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));
            return command.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// 文書(mst_common_document / mst_report_document / mst_image_document)の1行です。
    /// </summary>
    public class MstDocument
    {
        public int DocumentId { get; set; }
        public string DocumentName { get; set; }
        public int? DocumentSaveKbn { get; set; }
        public int? EditStatus { get; set; }
    }

    /// <summary>
    /// 3つのライブラリの文書をまとめて取得するデータマネージャです。
    /// </summary>
    public static class MstDocumentManager
    {
        private static readonly PropertyInfo[] properties = typeof(MstDocument).GetProperties();

        /// <summary>
        /// 文書を取得します。condition は別名 doc に対する AND から始まる条件です。
        /// </summary>
        public static IEnumerable<MstDocument> Select(DocumentCategory category, ConnectionManager cm, string condition, Dictionary<string, object> parameters)
        {
            var tables = new List<string>();
            if (category == DocumentCategory.AUTO || category == DocumentCategory.Common) tables.Add("mst_common_document");
            if (category == DocumentCategory.AUTO || category == DocumentCategory.Report) tables.Add("mst_report_document");
            if (category == DocumentCategory.AUTO || category == DocumentCategory.Image) tables.Add("mst_image_document");
            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = string.Join(" UNION ALL ", tables.Select(t =>
                    "SELECT doc.document_id, doc.document_name, doc.document_save_kbn, doc.edit_status FROM " + t + " doc WHERE 1 = 1 " + condition));
                if (parameters != null)
                    foreach (var parameter in parameters) command.Parameters.Add(DbFactory.CreateParameter(parameter.Key, parameter.Value));
                return TableMapper.Select<MstDocument>(command, properties);
            }
        }
    }

    /// <summary>
    /// mst_common_document の項目を更新するデータマネージャです。
    /// </summary>
    public static class MstCommonDocumentManager
    {
        public static class FieldName
        {
            public static readonly string IrfdText = "irfd_text";
            public static readonly string EditStatus = "edit_status";
        }

        /// <summary>
        /// 文書の項目を更新します(キー: 項目名)。
        /// </summary>
        public static int Update(DbCommand command, int documentId, Dictionary<string, object> values)
        {
            command.Parameters.Clear();
            command.CommandText = "UPDATE mst_common_document SET " + string.Join(", ", values.Keys.Select(k => k + " = :" + k))
                + " WHERE document_id = :key_document_id";
            foreach (var value in values) command.Parameters.Add(DbFactory.CreateParameter(value.Key, value.Value));
            command.Parameters.Add(DbFactory.CreateParameter("key_document_id", documentId));
            return command.ExecuteNonQuery();
        }

        public static int Update(ConnectionManager cm, int documentId, Dictionary<string, object> values)
        {
            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                return Update(command, documentId, values);
            }
        }
    }
}
