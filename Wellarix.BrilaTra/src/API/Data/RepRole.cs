namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 帳票の権限(rep_role)の1行。権限は 0 なし、1 以上あり。
    /// </summary>
    public class RepRole
    {
        public int RepTopId { get; set; }
        public int GroupId { get; set; }
        public decimal? RoleRepRead { get; set; }
        public decimal? RoleRepUpdate { get; set; }
        public decimal? RoleRepDelete { get; set; }
    }
}
