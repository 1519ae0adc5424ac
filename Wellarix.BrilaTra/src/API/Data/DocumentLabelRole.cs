using System;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 文書ラベル権限(common_document_label_role)の1行です。
    /// </summary>
    public class CommonDocumentLabelRole
    {
        public int MstLabelId { get; set; }
        public int GroupId { get; set; }
        public string SysRegistTerm { get; set; }
        public string SysRegistUser { get; set; }
        public DateTime? SysRegistTime { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public DateTime? SysUpdateTime { get; set; }
    }

    /// <summary>
    /// 文書ラベル権限(report_document_label_role)の1行です。
    /// </summary>
    public class ReportDocumentLabelRole : CommonDocumentLabelRole
    {
    }
}
