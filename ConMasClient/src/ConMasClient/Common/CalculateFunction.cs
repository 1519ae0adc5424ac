/*
 * Pairs two settable strings, Function and DisplayFunction, for one calculator function entry,
 * with no validation.
 */
namespace ConMasClient.Common
{
    /// <summary>
    /// 関数電卓で操作する演算処理値
    /// </summary>
    public class CalculateFunction
    {

        public string Function { get; set; }

        /// <summary>
        /// 電卓表示上の関数コード
        /// </summary>
        public string DisplayFunction { get; set; }
    }
}
