namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 帳票定義クラスター(def_cluster)の1行
    /// </summary>
    public class DefCluster
    {
        public int DefSheetId { get; set; }
        public int ClusterId { get; set; }
        public string ClusterName { get; set; }
        public string ClusterType { get; set; }
        public string InputParameter { get; set; }
    }
}
