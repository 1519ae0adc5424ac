namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 帳票ラベルマスタ(mst_label_rep)の1行
    /// </summary>
    public class MstLabelRep
    {
        /// <summary>ラベルID</summary>
        public int? MstLabelId { get; set; }
        /// <summary>BINDER帳票ID(BINDER配下のラベルのみ)</summary>
        public int? BinderRepId { get; set; }
    }
}
