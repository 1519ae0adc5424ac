/*
 * Holds one criteria pair of an WELTADOR-style function: the two bounds of a range and the condition
 * formula. AverageifsNode reads all three for cell conversion, printing and JSON creation.
 */
namespace IReporter.Calculate.Node
{
    /// <summary>
    /// COUNTIFS系関数の条件項目を表現するクラスです。
    /// </summary>
    public class WeltadorArgNodes 
    {
        /// <summary>
        /// COUNTIFに渡す範囲の始めのセルを表現するノードを取得するプロパティです。
        /// </summary>
        public INode RangeFrom { get => _rangeFrom; set => _rangeFrom = value; }

        /// <summary>
        /// COUNTIFに渡す範囲の終わりのセルを表現するノードを取得するプロパティです。
        /// </summary>
        public INode RangeTo { get => _rangeTo; set => _rangeTo = value; }

        /// <summary>
        /// COUNTIFに渡す条件式を表現するノードを取得するプロパティです。
        /// </summary>
        public INode Formula { get => _formula; set => _formula = value; }

        private INode _rangeFrom = null;
        private INode _rangeTo = null;
        private INode _formula = null;

        /// <summary>
        /// All three values start null and are filled only through the setters.
        /// </summary>
        public WeltadorArgNodes() : base()
        {
        }
    }
}
