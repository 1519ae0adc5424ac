/*
 * Describes one numbered, named table row and the clusters placed in it; its cluster list starts
 * out empty.
 */
using System.Collections.Generic;

public class TableRow
{
    public int No { get; set; }
    public string Name { get; set; }
    private List<TableCluster> clusters = new List<TableCluster>();
    public List<TableCluster> Clusters {
        get => clusters;
        set => clusters = value;
    }
}
