namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 画像を登録するクラスターの情報(管理サイトの InputReportRepository.FindClusterReportData が rep_cluster から詰める)
    /// Common/PointWriter.cs の ClusterReportData に partial を付けてから src に入れる。
    /// </summary>
    public partial class ClusterReportData
    {
        public int SheetNo { get; set; }
        public int RepSheetId { get; set; }
        public int ClusterId { get; set; }
        public string ClusterType { get; set; }
        public string InputParameter { get; set; }
        public string Top { get; set; }
        public string Bottom { get; set; }
        public string Right { get; set; }
        public string Left { get; set; }
        public string InputValue { get; set; }
        public string DisplayValue { get; set; }
        public string SignImage { get; set; }
        public byte[] ImageFile { get; set; }
    }
}
