/*
 * Holds the three arguments of a MID text extraction and serializes them as a named JSON function
 * with text, start_num and num_chars. Cell references in all three arguments are mapped through
 * the base conversion, and the node prints as a three-child debug tree.
 */
using System;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class MidNode : AbstractNode
    {
        protected override string FuncName => "MID";
        
        private INode _arg1;
        private INode _arg2;
        private INode _arg3;

        /// <summary>
        /// The arguments are kept in call order, and that order decides which JSON key each one
        /// lands under.
        /// </summary>
        public MidNode(INode arg1, INode arg2, INode arg3)
        {
            _arg1 = arg1;
            _arg2 = arg2;
            _arg3 = arg3;
        }

        public override INode Evaluate()
        {
            return new StringNode("Not Implemented");
        }

        public override void ConvertArgsCellToCluster(string cell, Func<string, string, string, int, string> convertFunc, string funcName, int argument)
        {
            // All three arguments are mapped with identical parameters, whatever their position.
            ConvertCellToCluster(_arg1, cell, convertFunc, funcName, argument);
            ConvertCellToCluster(_arg2, cell, convertFunc, funcName, argument);
            ConvertCellToCluster(_arg3, cell, convertFunc, funcName, argument);
        }

        /// <summary>
        /// Unlike LOOKUP, all three arguments are checked by simple type name. If any of them is an
        /// OrNode or AndNode, the fixed string is returned and no argument is serialized. Otherwise
        /// each argument is serialized under its own key, so the text comes from arg1, start_num
        /// from arg2 and num_chars from arg3.
        /// </summary>
        public override object CreateJsonObject()
        {
            //-- START HARD CODE --
            //if式及び不一致時にエラーになる処理への対応
            if (_arg1.GetType().Name == "OrNode" || _arg1.GetType().Name == "AndNode"
                || _arg2.GetType().Name == "OrNode" || _arg2.GetType().Name == "AndNode"
                || _arg3.GetType().Name == "OrNode" || _arg3.GetType().Name == "AndNode")
                return "#REF.10001";
            //-- END HARD CODE --

            return new
            {
                type = "function",
                value = new
                {
                    function_name = "MID",
                    arguments = new
                    {
                        text = _arg1.CreateJsonObject(),
                        start_num = _arg2.CreateJsonObject(),
                        num_chars = _arg3.CreateJsonObject()
                    }
                }
            };
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            // The header line is followed by one prefixed line per argument, in call order.
            builder.AppendLine("[MidNode]");
            builder.Append("|" + new string('|', depth) + "|-");
            _arg1.PrintNode(depth + 1, builder);
            builder.Append("|" + new string('|', depth) + "|-");
            _arg2.PrintNode(depth + 1, builder);
            builder.Append("|" + new string('|', depth) + "|-");
            _arg3.PrintNode(depth + 1, builder);
        }
    }
}
