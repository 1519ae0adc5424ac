namespace ConMasManager.Models
{
    /// <summary>
    /// 並べ替え用の組（位置, 物理名）。DataOutputReportViewModel.SortFields が使う
    /// </summary>
    public class cp<TIdx, TName>
    {
        public TIdx idx { get; set; }

        public TName name { get; set; }

        public cp(TIdx idx, TName name)
        {
            this.idx = idx;
            this.name = name;
        }
    }
}
