namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 帳票に付けたラベル(rep_label)の1行
    /// </summary>
    public class RepLabel
    {
        public int RepTopId { get; set; }
        public int MstLabelId { get; set; }

        // 列名表記の別名 (バインダー作成で使用)
        public int rep_top_id { get { return RepTopId; } set { RepTopId = value; } }
        public int label_id { get { return MstLabelId; } set { MstLabelId = value; } }
    }
}
