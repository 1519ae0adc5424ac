namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// ラベル情報(ConMasUtility.SplitLabel の結果)です。
    /// </summary>
    public class LabelInfo
    {
        /// <summary>
        /// ラベルアイコンID(1～10)
        /// </summary>
        public int LabelIconId { get; set; }

        /// <summary>
        /// ラベル名
        /// </summary>
        public string LabelName { get; set; }
    }
}
