/*
 * Carries one label record as plain get/set properties behind IMstLabelDocument, with no logic of
 * its own. Every property except MstLabelId is a reference or nullable type, so an unset field
 * reads as null rather than as a default value.
 */
using System;

namespace Wellarix.BrilaTra.API.Data
{
    public class MstLabelImageDocument : IMstLabelDocument
    {
        /// <summary>
        /// This is the only non-nullable field, so it reads 0 until it is assigned.
        /// </summary>
        public int MstLabelId
        {
            get;
            set;
        }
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
        /// <summary>
        /// Both the registration time and the update time are nullable, so a record can carry
        /// neither timestamp.
        /// </summary>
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
