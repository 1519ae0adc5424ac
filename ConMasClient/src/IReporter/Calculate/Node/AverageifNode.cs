/*
 * Represents a conditional average over five child nodes: two ends of the range to test, a
 * criterion, and two ends of the range to average. Export expands the test range into cells
 * through the static range callback. Each cell is paired with the one operator and right operand
 * parsed from the criterion. The average range is then expanded into plain cell objects, and both
 * lists go to the engine in a single function object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class AverageifNode : AbstractNode
    {
        /// <summary>
        /// _arg1 and _arg2 are the test-range ends, _arg3 is the criterion, and _arg4 and _arg5 are
        /// the average-range ends.
        /// </summary>
        INode _arg1;
        INode _arg2;
        INode _arg3;
        INode _arg4;
        INode _arg5;

        protected override string FuncName
        {
            get
            {
                return "AVERAGEIF";
            }
        }

        public AverageifNode(
          INode arg1,
          INode arg2,
          INode arg3,
          INode arg4,
          INode arg5
          )
        {
            this._arg1 = arg1;
            this._arg2 = arg2;
            this._arg3 = arg3;
            this._arg4 = arg4;
            this._arg5 = arg5;
        }

        public override INode Evaluate()
        {
            return new StringNode("Not Implemented");
        }

        /// <summary>
        /// Null arguments are skipped during conversion, and each reference is converted under
        /// "AVERAGEIF".
        /// </summary>
        public override void ConvertArgsCellToCluster(string cell, Func<string, string, string, int, string> convertFunc, string funcName, int argument)
        {
            this.ConvertCellToCluster(this._arg1, cell, convertFunc, funcName, argument);
            this.ConvertCellToCluster(this._arg2, cell, convertFunc, funcName, argument);
            this.ConvertCellToCluster(this._arg3, cell, convertFunc, funcName, argument);
            this.ConvertCellToCluster(this._arg4, cell, convertFunc, funcName, argument);
            this.ConvertCellToCluster(this._arg5, cell, convertFunc, funcName, argument);
        }

        public override object CreateJsonObject()
        {
            // Every argument is dereferenced here, so export needs all five to be non-null; any
            // OrNode or AndNode among them returns the marker string.
            if (
                (this._arg1.GetType().Name == "OrNode") ||
                (this._arg1.GetType().Name == "AndNode") ||
                (this._arg2.GetType().Name == "OrNode") ||
                (this._arg2.GetType().Name == "AndNode") ||
                (this._arg3.GetType().Name == "OrNode") ||
                (this._arg3.GetType().Name == "AndNode") ||
                (this._arg4.GetType().Name == "OrNode") ||
                (this._arg4.GetType().Name == "AndNode") ||
                (this._arg5.GetType().Name == "OrNode") ||
                (this._arg5.GetType().Name == "AndNode")
                )
            {
                return "#REF.10001";
            }

            string conditionString; object rightOperandJsonObj;
            // The criterion is parsed once and shared by every condition, so ">=50" gives the
            // operator ">=" and the number 50.
            this.CreateOperatorAndRightOperand(this._arg3, out conditionString, out rightOperandJsonObj);

            List<object> conditions = new List<object>();

            // A test range A1:A3 yields three conditions, A1 >= 50, A2 >= 50 and A3 >= 50. Ends
            // that are not both identifiers yield no conditions.
            foreach (INode arg in this.CreateRangedNodeList(this._arg1, this._arg2))
            {
                var condition = new {
                    type = "condition",
                    value = new {
                        left_operand = arg.CreateJsonObject(),
                        operation = conditionString,
                        right_operand = rightOperandJsonObj
                    }
                };

                conditions.Add(condition);
            }

            var lst = new List<object>();

            // The average range is expanded separately, so its length comes only from what the
            // callback returns for _arg4 and _arg5.
            foreach (INode arg in this.CreateRangedNodeList(this._arg4, this._arg5))
            {
                lst.Add(arg.CreateJsonObject());
            }
            
            return new
            {
                type = "function",
                value = new
                {
                    function_name = "AVERAGEIF",
                    arguments = new
                    {
                        condition_range = conditions,
                        average_range = lst,
                    }
                }
            };
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            // Children are printed in constructor order, one prefixed line each.
            builder.AppendLine("[AverageifNode]");
            builder.Append("|" + new string('|', depth) + "|-");
            this._arg1.PrintNode(depth + 1, builder);
            builder.Append("|" + new string('|', depth) + "|-");
            this._arg2.PrintNode(depth + 1, builder);
            builder.Append("|" + new string('|', depth) + "|-");
            this._arg3.PrintNode(depth + 1, builder);
            builder.Append("|" + new string('|', depth) + "|-");
            this._arg4.PrintNode(depth + 1, builder);
            builder.Append("|" + new string('|', depth) + "|-");
            this._arg5.PrintNode(depth + 1, builder);
        }
    }
}
