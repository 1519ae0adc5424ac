/*
 * Represents EDATE with a date argument and a month argument. Conversion passes positions 1 and 2
 * to the callback, which CalculateUtil uses to convert each argument according to its role.
 * CreateJsonObject emits a function object holding date and month. If an argument is an OR or AND
 * node it returns "#REF.10001" instead, and if an argument is a string literal it returns "#REF".
 */
using System;
using System.Text;
using IReporter.Calculate;

namespace IReporter.Calculate.Node
{
    public class EdateNode : AbstractNode
    {
        INode _arg1;
        INode _arg2;

        protected override string FuncName { get { return "EDATE"; } }

        public EdateNode(INode arg1, INode arg2)
        {
            _arg1 = arg1;
            _arg2 = arg2;
        }

        /// <summary>
        /// Returns null when an argument, or the result of evaluating it, is missing. Text that
        /// does not parse as a decimal counts as 0.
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
            decimal num, months;
            if (Decimal.TryParse(evaledArg1.Value.ToString(), out num) == false)
            {
                num = 0;
            }
            if (Decimal.TryParse(evaledArg2.Value.ToString(), out months) == false)
            {
                months = 0;
            }
            DateTime date = DateTime.FromOADate((double)Math.Truncate(num));
            return new NumberNode((decimal)date.AddMonths((int)Math.Truncate(months)).ToOADate());
        }

        public override void ConvertArgsCellToCluster(string cell, Func<string, string, string, int, string> convertFunc, string funcName, int argument)
        {
            ConvertCellToCluster(_arg1, cell, convertFunc, funcName, 1);
            ConvertCellToCluster(_arg2, cell, convertFunc, funcName, 2);
        }

        /// <summary>
        /// The checks compare exact runtime class names, so only these node classes themselves
        /// produce the markers. The OR/AND check runs first, so it wins when one argument is a
        /// string and the other is AND.
        /// </summary>
        public override Object CreateJsonObject()
        {
            if (_arg1.GetType().Name == "OrNode" || _arg1.GetType().Name == "AndNode" ||
                _arg2.GetType().Name == "OrNode" || _arg2.GetType().Name == "AndNode")
            {
                return "#REF.10001";
            }
            if (_arg1.GetType().Name == "StringNode" || _arg2.GetType().Name == "StringNode")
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
                    function_name = "EDATE",
                    arguments = new
                    {
                        date = arg1,
                        month = arg2
                    }
                }
            };
        }

        /// <summary>
        /// Prints both arguments one level deeper, date first.
        /// </summary>
        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[EdateNode]");
            builder.Append("|" + new string('|', depth) + "|-");
            _arg1.PrintNode(depth + 1, builder);
            builder.Append("|" + new string('|', depth) + "|-");
            _arg2.PrintNode(depth + 1, builder);
        }
    }
}
