/*
 * Defines the argument names of calculation functions as string constants, grouped by comment into
 * text, condition, arithmetic, lookup and range arguments, so code that reads or builds function
 * arguments shares one spelling instead of repeating literals.
 */
namespace Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Constraint
{
    /// <summary>
    /// 引数の一覧クラス
    /// </summary>
    public static class ArgList
    {
        // テキスト
        public const string NumChars = "num_chars";
        /// <summary>
        /// These are compile-time constants, so their values are copied into any code that uses
        /// them, and a changed string reaches other assemblies only after they are rebuilt.
        /// </summary>
        public const string StartNum = "start_num";
        public const string NumDigits = "num_digits";

        // 条件式
        public const string LogicalTest = "logical_test";

        // テキスト
        public const string Texts = "texts";

        // 四則演算・共通
        public const string Value = "value";
        /// <summary>
        /// Value and Values are different keys that differ by one letter, and mixing them up
        /// selects a different argument.
        /// </summary>
        public const string Values = "values";
        public const string ValueIfTrue = "value_if_true";
        public const string ValueIfFalse = "value_if_false";
        public const string ValueIfError = "value_if_error";
        public const string LeftOperand = "left_operand";
        public const string RightOperand = "right_operand";

        public const string Numbers = "numbers";
        public const string LookupValue = "lookup_value";
        public const string LookupVector = "lookup_vector";
        public const string ResultVector = "result_vector";
        public const string TableArray = "table_array";
        public const string ColIndexNum = "col_index_num";
        public const string RangeLookup = "range_lookup";

        public const string Array = "array";

        public const string X = "x";
        public const string Significance = "significance";

        public const string ConditionRange = "condition_range";
        public const string AverageRange = "average_range";
        public const string SumRange = "sum_range";

        public const string Reference = "reference";
    }
}
