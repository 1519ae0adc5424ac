namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 帳票ラベルマスタ(mst_label_rep)の1行
    /// </summary>
    public class MstLabelRep
    {
        /// <summary>ラベルID</summary>
        public int MstLabelId { get; set; }
        /// <summary>上位ラベルID</summary>
        public int? UpperLabelId { get; set; }
        /// <summary>ラベル名</summary>
        public string LabelName { get; set; }
        /// <summary>ラベルID経路</summary>
        public string LabelIdPath { get; set; }
        /// <summary>ラベルアイコンID</summary>
        public int? LabelIconId { get; set; }
        /// <summary>表示番号</summary>
        public int? DiplayNumber { get; set; }
        /// <summary>BINDER帳票ID(BINDER配下のラベルのみ)</summary>
        public int? BinderRepId { get; set; }
    }
}
