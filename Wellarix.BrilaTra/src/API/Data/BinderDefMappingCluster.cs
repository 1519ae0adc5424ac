/*
 * Serializable row holder that links a binder definition to a source and a destination, each given
 * by top-org, sheet number and cluster id. It also carries an integer ReadOnly value and the
 * registration and update audit fields.
 */
using System;

namespace Wellarix.BrilaTra.API.Data
{
    [Serializable]
    public class BinderDefMappingCluster
    {
        public int BinderDefId { get; set; }
        public int SrcDefTopOrg { get; set; }
        public int SrcDefSheetNo { get; set; }
        public int SrcDefClusterId { get; set; }
        public int DestDefTopOrg { get; set; }
        public int DestDefSheetNo { get; set; }
        public int DestDefClusterId { get; set; }
        public int ReadOnly { get; set; }
        public string SysRegistTerm { get; set; }
        public string SysRegistUser { get; set; }
        public DateTime? SysRegistTime { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public DateTime? SysUpdateTime { get; set; }
    }
}
