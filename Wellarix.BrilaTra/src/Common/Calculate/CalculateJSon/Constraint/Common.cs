namespace Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Constraint
{
    /// <summary>
    /// 共通定義クラス
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// 共通エラー
        /// </summary>
        public const string ERROR = "#VALUE!";
        /// <summary>
        /// 数値エラー
        /// </summary>
        public const string NUM_ERROR = "#NUM!";
        /// <summary>
        /// データ結果無しエラー
        /// </summary>
        public const string NA_ERROR = "#N/A";
        /// <summary>
        /// ゼロ除算エラー
        /// </summary>
        public const string DIV_ERROR = "#DIV/0!";
        /// <summary>
        /// 無効な値参照
        /// </summary>
        public const string REF_ERROR = "#REF!";
    }
}
