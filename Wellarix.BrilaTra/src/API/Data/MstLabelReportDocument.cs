using System;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// mst_label_report_document の1行です(帳票ライブラリのラベル)。
    /// </summary>
    public class MstLabelReportDocument : IMstLabelDocument
    {
        /// <summary>
        /// Label number. It is non-nullable, unlike the other numeric columns.
        /// </summary>
        public int MstLabelId
        {
            get;
            set;
        }
        /// <summary>
        /// Null for a label that has no parent label.
        /// </summary>
        public int? UpperLabelId
        {
            get;
            set;
        }
        public string LabelName
        {
            get;
            set;
        }
        public string LabelIdPath
        {
            get;
            set;
        }
        public string LabelNamePath
        {
            get;
            set;
        }
        public int? LabelIconId
        {
            get;
            set;
        }
        public string LabelBackColor
        {
            get;
            set;
        }
        public string LabelForeColor
        {
            get;
            set;
        }
        public string LabelRemarks
        {
            get;
            set;
        }
        public int? DiplayNumber
        {
            get;
            set;
        }
        public string SysRegistTerm
        {
            get;
            set;
        }
        public string SysRegistUser
        {
            get;
            set;
        }
        public DateTime? SysRegistTime
        {
            get;
            set;
        }
        public string SysUpdateTerm
        {
            get;
            set;
        }
        public string SysUpdateUser
        {
            get;
            set;
        }
        public DateTime? SysUpdateTime
        {
            get;
            set;
        }
        public int? AutoDelete
        {
            get;
            set;
        }
    }
}
