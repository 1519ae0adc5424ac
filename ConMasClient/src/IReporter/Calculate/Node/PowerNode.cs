/*
 * Represents POWER with a base and an exponent. Conversion passes positions 1 and 2 to the
 * callback, which CalculateUtil uses to convert each argument according to its role.
 * CreateJsonObject emits a function object with number and exponent only when both arguments
 * belong to a node class listed in _supportedNode. Otherwise it returns a marker string in place
 * of the object. Evaluate computes the power numerically through double.
 */
using System;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class PowerNode : AbstractNode
    {
        /// <summary>
        /// Allow-list of argument node class names, compared by exact runtime name. A node class
        /// that POWER should accept must be added here, or the formula becomes "#REF".
        /// </summary>
        private string[] _supportedNode = {"IdentifierNode", "NumberNode", "PlusNode", "MinusNode", "ModNode", "DivideNode", "MultiplyNode",
                "PositiveNode", "NegativeNode", "IfNode", "IfErrorNode", "AvedevNode", "AverageNode", "AverageaNode", "AverageifNode",
                "AverageifsNode", "CountNode", "CountaNode", "CountblankNode", "CountifNode", "MaxNode", "MaxaNode", "MedianNode",
                "MinNode", "MinaNode", "ModeNode", "PercentrankNode", "StdevNode", "StdevaNode", "StdevpNode", "StdevpaNode", "AbsNode",
                "RoundNode", "RounddownNode", "RoundupNode", "SumNode", "SumifNode", "SumifsNode", "LookupNode", "VlookupNode", "AreasNode",
                "SqrtNode", "PowerNode"};
        INode _arg1;
        INode _arg2;

        protected override string FuncName { get { return "POWER"; } }

        public PowerNode(INode arg1, INode arg2)
        {
            _arg1 = arg1;
            _arg2 = arg2;
        }

        /// <summary>
        /// Text that does not parse counts as 0. Both values pass through double for Math.Pow, so 2
        /// and 10 give 1024. A result beyond the decimal range, or a NaN such as a negative base
        /// with a fractional exponent gives, yields null, as a division by zero does in DivideNode.
        /// </summary>
        public override INode Evaluate()
        {
            if (_arg1 == null || _arg2 == null)
            {
                return null;
            }
            var evaledArg1 = (ObjectNode)_arg1.Evaluate();
            var evaledArg2 = (ObjectNode)_arg2.Evaluate();
            if (evaledArg1 == null || evaledArg2 == null)
            {
                return null;
            }
            decimal num, scale;
            if (Decimal.TryParse(evaledArg1.Value.ToString(), out num) == false)
            {
                num = 0;
            }
            if (Decimal.TryParse(evaledArg2.Value.ToString(), out scale) == false)
            {
                scale = 0;
            }
            double result = Math.Pow((double)num, (double)scale);
            if (double.IsNaN(result) || Math.Abs(result) >= (double)decimal.MaxValue)
            {
                return null;
            }
            return new NumberNode((decimal)result);
        }

        public override void ConvertArgsCellToCluster(string cell, Func<string, string, string, int, string> convertFunc, string funcName, int argument)
        {
            ConvertCellToCluster(_arg1, cell, convertFunc, funcName, 1);
            ConvertCellToCluster(_arg2, cell, convertFunc, funcName, 2);
        }

        public override Object CreateJsonObject()
        {
            // The OR/AND check runs before the allow-list, so these arguments get the distinct
            // "#REF.10001" marker rather than the plain "#REF" their absence from the list would
            // give.
            if (_arg1.GetType().Name == "OrNode" || _arg1.GetType().Name == "AndNode" ||
                _arg2.GetType().Name == "OrNode" || _arg2.GetType().Name == "AndNode")
            {
                return "#REF.10001";
            }
            // Every other argument type not in the list, such as a string literal, yields "#REF".
            if (IsSupportedNode(_arg1.GetType().Name) == false || IsSupportedNode(_arg2.GetType().Name) == false)
            {
                return "#REF";
            }
            Object arg1 = _arg1.CreateJsonObject();
            Object arg2 = _arg2.CreateJsonObject();
            return new
            {
                type = "function",
                value = new
                {
                    function_name = "POWER",
                    arguments = new
                    {
                        number = arg1,
                        exponent = arg2
                    }
                }
            };
        }

        /// <summary>
        /// Linear, case-sensitive search for an exact match.
        /// </summary>
        private bool IsSupportedNode(string nodeTypeName)
        {
            return Array.Exists(_supportedNode, elem => elem == nodeTypeName);
        }

        /// <summary>
        /// Prints both arguments one level deeper, base first.
        /// </summary>
        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[PowerNode]");
            builder.Append("|" + new string('|', depth) + "|-");
            _arg1.PrintNode(depth + 1, builder);
            builder.Append("|" + new string('|', depth) + "|-");
            _arg2.PrintNode(depth + 1, builder);
        }
    }
}
