/*
 * Serializable row holder that links a binder definition's source (top-org, sheet number, cluster
 * id) to a destination given by top-org, table number and a string column key. It also carries an
 * integer ReadOnly value and the audit fields.
 */
using System;

namespace Wellarix.BrilaTra.API.Data
{
    [Serializable]
    public class BinderDefMappingTable
    {
        public int BinderDefId { get; set; }
        public int SrcDefTopOrg { get; set; }
        public int SrcDefSheetNo { get; set; }
        public int SrcDefClusterId { get; set; }
        public int DestDefTopOrg { get; set; }
        public int DestTableNo { get; set; }
        public string DestColumnKey { get; set; }
        public int ReadOnly { get; set; }
        public string SysRegistTerm { get; set; }
        public string SysRegistUser { get; set; }
        public DateTime? SysRegistTime { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public DateTime? SysUpdateTime { get; set; }
    }
}
