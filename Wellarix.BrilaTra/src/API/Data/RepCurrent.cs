namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 最新リビジョンの帳票(rep_current)の1行
    /// </summary>
    public class RepCurrent
    {
        public int RepTopId { get; set; }
        public int RepTopOrg { get; set; }
    }
}
