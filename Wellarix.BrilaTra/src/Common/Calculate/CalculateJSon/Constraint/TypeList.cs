/*
 * Defines the type strings for calculation nodes, mixing lower-case kind names, upper-case
 * arithmetic names and comparison symbols.
 */
namespace Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Constraint
{
    /// <summary>
    /// タイプリストクラス
    /// </summary>
    public static class TypeList
    {
        public const string Function = "function";
        /// <summary>
        /// The four arithmetic names are upper case while the other kinds are lower case, so
        /// case-sensitive checks need these exact spellings.
        /// </summary>
        public const string Addition = "ADDITION";
        public const string Subtraction = "SUBTRACTION";
        public const string Multiplication = "MULTIPLICATION";
        public const string Division = "DIVISION";
        public const string Cluster = "cluster";
        public const string Number = "number";
        public const string Text = "text";
        public const string Boolean = "boolean";
        public const string Condition = "condition";
        public const string Operation = "operation";
        /// <summary>
        /// Comparison entries hold the operator text itself, and NOT_EQUAL is written as &lt;&gt;
        /// rather than !=.
        /// </summary>
        public const string EQUAL = "=";
        public const string NOT_EQUAL = "<>";
        public const string GREATER_EQUAL = ">=";
        public const string GREATER_THAN = ">";
        public const string LESS_EQUAL = "<=";
        public const string LESS_THAN = "<";
    }
}
