/*
 * Defines the four key strings of a JSON calculation node: type, value, function name and
 * arguments.
 */
namespace Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Constraint
{
    /// <summary>
    /// JSonキーリストクラス
    /// </summary>
    public static class JSonKeyList
    {
        public const string Type = "type";
        public const string Value = "value";
        public const string FunctionName = "function_name";
        public const string Arguments = "arguments";
    }
}
