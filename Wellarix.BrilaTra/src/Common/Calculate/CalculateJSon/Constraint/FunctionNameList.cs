/*
 * Defines the function names as string constants, grouped by comment into basic, logical,
 * statistical, math, lookup, text and other functions, where each constant's value is its own
 * identifier spelled exactly the same in upper case.
 */
namespace Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Constraint
{
    /// <summary>
    /// 機能名リストクラス
    /// </summary>
    public static class FunctionNameList
    {
        // 基本機能
        public const string FOUR_OPERATIONS = "FOUR_OPERATIONS";

        // 論理関数
        public const string IF = "IF";
        public const string IFERROR = "IFERROR";

        // 統計関数
        public const string AVEDEV = "AVEDEV";
        /// <summary>
        /// AVERAGEA, MAXA, MINA, STDEVA and STDEVPA are separate strings from their plain forms, so
        /// an exact comparison with AVERAGE does not match AVERAGEA.
        /// </summary>
        public const string AVERAGE = "AVERAGE";
        public const string AVERAGEA = "AVERAGEA";
        public const string AVERAGEIF = "AVERAGEIF";
        public const string AVERAGEIFS = "AVERAGEIFS";
        public const string COUNT = "COUNT";
        public const string COUNTA = "COUNTA";
        public const string COUNTBLANK = "COUNTBLANK";
        public const string COUNTIF = "COUNTIF";
        public const string MAX = "MAX";
        public const string MAXA = "MAXA";
        public const string MEDIAN = "MEDIAN";
        public const string MIN = "MIN";
        public const string MINA = "MINA";
        public const string MODE = "MODE";
        public const string PERCENTRANK = "PERCENTRANK";
        public const string STDEV = "STDEV";
        public const string STDEVA = "STDEVA";
        public const string STDEVP = "STDEVP";
        public const string STDEVPA = "STDEVPA";

        // 数学/三角関数
        public const string ABS = "ABS";
        public const string ROUND = "ROUND";
        public const string ROUNDDOWN = "ROUNDDOWN";
        public const string ROUNDUP = "ROUNDUP";
        public const string SUM = "SUM";
        public const string SUMIF = "SUMIF";
        public const string SUMIFS = "SUMIFS";

        // 検索/行列関数
        public const string AREAS = "AREAS";

        public const string LOOKUP = "LOOKUP";
        public const string VLOOKUP = "VLOOKUP";

        // 文字列操作関数
        public const string ASC = "ASC";

        /// <summary>
        /// All values are upper case, so a lower-case name such as concatenate equals none of them
        /// under an ordinal, case-sensitive comparison.
        /// </summary>
        public const string CONCATENATE = "CONCATENATE";
        public const string LEFT = "LEFT";
        public const string LEN = "LEN";
        public const string MID = "MID";
        public const string RIGHT = "RIGHT";

        // その他
        public const string AND = "AND";

        /// <summary>
        /// AND and OR sit under the other-functions heading rather than with IF and IFERROR, but
        /// the grouping is only a comment and changes no value.
        /// </summary>
        public const string OR = "OR";
        public const string SQRT = "SQRT";
    }
}
