/*
 * Base for text-type clusters that keeps a line count and reads and writes it through the base
 * class's parameter text helpers; only the Lines key is written or read.
 */
namespace LibConMas.ImageDb
{
    /// <summary>
    /// 文章クラスタのパラメータを表すクラス。
    /// </summary>
    public abstract class TextClusterParameter : ClusterParameter
    {
        public static readonly string ItemRequired = "Required";
        public static readonly string ItemLines = "Lines";

        /// <summary>
        /// Lines starts at 1, so text without a Lines key keeps one line.
        /// </summary>
        public TextClusterParameter()
        {
            this.Lines = 1;
        }

        public int Lines { get; set; }

        /// <summary>
        /// パラメータを取得・設定します。
        /// </summary>
        public override string ParameterText
        {
            get
            {
                return MakeParameterText(new object[] 
                { 
                    ItemLines, this.Lines 
                });
            }
            set
            {
                var items = ParseParameterText(value);
                foreach (var item in items)
                {
                    // A Lines value that int.Parse rejects is swallowed by the empty catch and
                    // leaves the current count unchanged.
                    try
                    {
                        if (item.Key == ItemLines)
                        {
                            this.Lines = int.Parse(item.Value);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
