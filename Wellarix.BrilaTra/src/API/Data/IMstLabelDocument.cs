namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// ライブラリ文書ラベル(mst_label_*_document)の共通項目です。
    /// </summary>
    public interface IMstLabelDocument
    {
        int MstLabelId { get; set; }
        int? UpperLabelId { get; set; }
        string LabelName { get; set; }
        string LabelIdPath { get; set; }
        string LabelNamePath { get; set; }
        int? DiplayNumber { get; set; }
        int? AutoDelete { get; set; }
    }
}
