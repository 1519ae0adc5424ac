using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// rep_fd_sheet の1行です(帳票の FreeDraw シートごとの PDF・irfd ファイル)。
    /// </summary>
    public class RepFdSheet
    {
        public int TopId { get; set; }
        public int FdSheetNo { get; set; }
        public int? SheetIndex { get; set; }
        public byte[] PdfFile { get; set; }
        public byte[] IrfdFile { get; set; }
        public string SysRegistTerm { get; set; }
        public string SysRegistUser { get; set; }
        public DateTime? SysRegistTime { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public DateTime? SysUpdateTime { get; set; }
    }

    /// <summary>
    /// rep_fd_sheet のデータマネージャです。
    /// </summary>
    public static class RepFdSheetManager
    {
        private static readonly PropertyInfo[] properties = typeof(RepFdSheet).GetProperties();

        public static class FieldName
        {
            public static readonly string TopId = "top_id";
            public static readonly string FdSheetNo = "fd_sheet_no";
            public static readonly string SheetIndex = "sheet_index";
            public static readonly string PdfFile = "pdf_file";
            public static readonly string IrfdFile = "irfd_file";
        }

        /// <summary>
        /// 帳票の FreeDraw シートを取得します(項目指定、null はすべての項目。無ければ null)。
        /// </summary>
        public static RepFdSheet Select(ConnectionManager cm, int topId, int fdSheetNo, IEnumerable<string> fields)
        {
            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT " + (fields == null ? "*" : string.Join(", ", fields))
                    + " FROM rep_fd_sheet WHERE top_id = :top_id AND fd_sheet_no = :fd_sheet_no";
                command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                command.Parameters.Add(DbFactory.CreateParameter("fd_sheet_no", fdSheetNo));
                return TableMapper.Select<RepFdSheet>(command, properties).FirstOrDefault();
            }
        }
    }
}
