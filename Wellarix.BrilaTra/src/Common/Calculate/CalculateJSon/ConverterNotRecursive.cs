/*
 * Converts a JSON formula tree, given as a string or a JToken, into a tree of IExpression objects
 * without recursion. ConvertJSonToExpression seeds an explicit stack with (root token, null
 * parent) pairs and pops them one at a time. CreateExpression builds each node and pushes that
 * node's child tokens onto the same stack, with the new node as their parent. Each popped
 * expression is then appended to its parent's ChildExpressions. Siblings are pushed in reverse, so
 * the depth-first traversal appends children in document order. Function and argument classes are
 * found by reflection from names in the JSON.
 */
using System.Dynamic;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Expressions;
using Binder = Microsoft.CSharp.RuntimeBinder.Binder;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Constraint;
namespace Wellarix.BrilaTra.Common.Calculate.CalculateJSon
{
    /// <summary>
    /// JSon(計算式の木。014 の計算式解析が書く形)を式木に変換する。深い式でも再帰せず、スタックで辿る
    /// </summary>
    public partial class ConverterNotRecursive : IConverter
    {
        /// <summary>
        /// json: JSon文字列または JToken。変換できない形・未対応の関数は FormatException / NotSupportedException
        /// </summary>
        public IExpression ConvertJSonToExpression(object json)
        {
            // A non-JToken input is turned into a string with invariant culture and parsed, so
            // invalid JSON text makes JToken.Parse throw before any node is built.
            JToken rootToken = json as JToken ?? JToken.Parse(Convert.ToString(json, CultureInfo.InvariantCulture));
            IExpression root = null;
            // (JSonのノード, 親の式)。兄弟は逆順に積み、前から取り出す
            var stack = new Stack<KeyValuePair<JToken, IExpression>>();
            stack.Push(new KeyValuePair<JToken, IExpression>(rootToken, null));
            while (stack.Count > 0)
            {
                var item = stack.Pop();
                IExpression expression = CreateExpression(item.Key, item.Value, stack);
                // Only the seeded pair has a null parent, so root is set exactly once, by the
                // first pop.
                if (item.Value == null) root = expression;
                else item.Value.ChildExpressions.Add(expression);
            }
            return root;
        }

        private static IExpression CreateExpression(JToken token, IExpression parent, Stack<KeyValuePair<JToken, IExpression>> stack)
        {
            // A node that is not a JSON object, such as a plain string, is rejected here.
            var node = token as JObject;
            // クライアントが変換に失敗した式は "#REF" 等の文字列になる
            if (node == null) throw new FormatException(Constraint.Common.REF_ERROR + " " + token);
            JToken value = node[JSonKeyList.Value];
            // A missing type key casts to null and falls to the default branch, which throws.
            switch ((string)node[JSonKeyList.Type])
            {
                case TypeList.Cluster:
                    return new ClusterExpression(parent, (string)value);
                case TypeList.Number:
                    return new NumberExpression(parent, value.Value<decimal>());
                case TypeList.Text:
                    return new TextExpression(parent, (string)value);
                case TypeList.Boolean:
                    return new BooleanExpression(parent, value.Value<bool>());
                case TypeList.Condition:
                    var condition = new ConditionExpression(parent, (string)value[TypeList.Operation]);
                    // The right operand is pushed before the left, so the left is popped first and
                    // becomes ChildExpressions[0] of the condition.
                    stack.Push(new KeyValuePair<JToken, IExpression>(value[ArgList.RightOperand], condition));
                    stack.Push(new KeyValuePair<JToken, IExpression>(value[ArgList.LeftOperand], condition));
                    return condition;
                case TypeList.Function:
                    return CreateFunction((string)value[JSonKeyList.FunctionName], value[JSonKeyList.Arguments] as JObject, parent, stack);
                default:
                    throw new FormatException(Constraint.Common.REF_ERROR + " " + node[JSonKeyList.Type]);
            }
        }

        /// <summary>
        /// function_name の関数({関数名}Expression)を作り、arguments の各キーを引数({キー名}Expression)にする
        /// </summary>
        private static IExpression CreateFunction(string functionName, JObject arguments, IExpression parent, Stack<KeyValuePair<JToken, IExpression>> stack)
        {
            // A function name X resolves to the class XExpression in AbstractExpression's
            // namespace, and that class must implement IFunctionExpression.
            Type functionType = FindExpressionType(functionName + "Expression");
            if (functionType == null || !typeof(IFunctionExpression).IsAssignableFrom(functionType))
            {
                throw new NotSupportedException(functionName);
            }
            // The chosen class must have a constructor that takes the parent expression, or
            // Activator throws.
            var function = (IExpression)Activator.CreateInstance(functionType, parent);
            var pending = new List<KeyValuePair<JToken, IExpression>>();
            // A missing or non-object arguments value gives a function with no arguments.
            foreach (JProperty argument in (arguments ?? new JObject()).Properties())
            {
                // 四則演算の種類
                if (argument.Name == JSonKeyList.Type && function is FOUR_OPERATIONSExpression)
                {
                    ((FOUR_OPERATIONSExpression)function).OperationType = (string)argument.Value;
                    continue;
                }
                // Snake case becomes Pascal case: "first_arg" gives "FirstArg". Empty segments
                // stay empty, so "a__b" gives "AB".
                string argName = string.Concat(argument.Name.Split('_').Select(w => w.Length == 0 ? w : char.ToUpperInvariant(w[0]) + w.Substring(1)));
                Type argType = FindExpressionType(argName + "Expression");
                if (argType == null || !typeof(ArgumentExpression).IsAssignableFrom(argType))
                {
                    throw new NotSupportedException(functionName + "." + argument.Name);
                }
                var arg = (ArgumentExpression)Activator.CreateInstance(argType, function);
                // The argument node is attached at once, not through the stack, and only its
                // values are queued with the argument as their parent.
                function.ChildExpressions.Add(arg);
                var array = argument.Value as JArray;
                // An array value marks the argument as a list, and each element becomes its own
                // child. Any other value becomes a single child.
                arg.IsList = array != null;
                foreach (JToken child in array != null ? (IEnumerable<JToken>)array : new[] { argument.Value })
                {
                    pending.Add(new KeyValuePair<JToken, IExpression>(child, arg));
                }
            }
            // Pending values are pushed in reverse so the first argument's first value is popped
            // first, which keeps argument order.
            for (int i = pending.Count - 1; i >= 0; i--)
            {
                stack.Push(pending[i]);
            }
            return function;
        }

        private static Type FindExpressionType(string name)
        {
            // GetType with throwOnError false returns null when no such type exists in that
            // assembly, which the callers turn into NotSupportedException.
            return typeof(AbstractExpression).Assembly.GetType(typeof(AbstractExpression).Namespace + "." + name, false);
        }
    }
}
