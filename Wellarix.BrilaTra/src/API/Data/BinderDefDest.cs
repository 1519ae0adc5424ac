/*
 * Serializable data holder pairing a binder definition id with a top-org number, plus registration
 * and update audit fields whose time stamps may be null.
 */
using System;

namespace Wellarix.BrilaTra.API.Data
{
    [Serializable]
    public class BinderDefDest
    {
        public int BinderDefId { get; set; }
        public int DefTopOrg { get; set; }
        public string SysRegistTerm { get; set; }
        public string SysRegistUser { get; set; }
        public DateTime? SysRegistTime { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public DateTime? SysUpdateTime { get; set; }
    }
}
