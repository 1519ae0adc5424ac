using System;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 帳票定義の権限(def_role)の1行です。
    /// </summary>
    [Serializable]
    public class DefRole
    {
        public int DefTopId { get; set; }
        public int GroupId { get; set; }
        public decimal? RoleDefRead { get; set; }
        public decimal? RoleDefUpdate { get; set; }
        public decimal? RoleDefDelete { get; set; }
        public decimal? RoleRepCreate { get; set; }
        public decimal? RoleRepRead { get; set; }
        public decimal? RoleRepUpdate { get; set; }
        public decimal? RoleRepDelete { get; set; }
        public decimal? RoleRepInheritType { get; set; }
        public string SysRegistTerm { get; set; }
        public string SysRegistUser { get; set; }
        public DateTime? SysRegistTime { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public DateTime? SysUpdateTime { get; set; }
    }
}
