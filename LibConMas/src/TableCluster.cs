/// <summary>
/// Places one cluster, identified by sheet number and cluster id, under a table column key.
/// </summary>
public class TableCluster
{
    public int SheetNo { get; set; }
    public int ClusterId { get; set; }
    public string ColumnKey { get; set; }
}
