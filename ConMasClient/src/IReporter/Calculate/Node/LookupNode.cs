/*
 * Describes a LOOKUP call in one of two shapes and turns it into a JSON function description with
 * lookup_value, lookup_vector and result_vector. The vector form keeps five single argument nodes
 * and builds both vectors through the base ranged-list helpers. The array form keeps two explicit
 * node lists. _isVector is set by whichever constructor ran, and every method branches on it so it
 * never reads the fields the other form leaves null.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class LookupNode : AbstractNode
    {
        protected override string FuncName => "LOOKUP";
        
        private INode _arg1;
        private INode _arg2;
        private INode _arg3;
        private INode _arg4;
        private INode _arg5;
        private IList<INode> _argList1;
        private IList<INode> _argList2;
        /// <summary>
        /// Both constructors overwrite this value, so the initializer never decides the form.
        /// </summary>
        private bool _isVector = true;

        /// <summary>
        /// Vector form. As CreateJsonObject shows, arg1 becomes lookup_value, arg2 and arg3 feed
        /// the lookup vector, and arg4 and arg5 feed the result vector. Both lists stay null.
        /// </summary>
        public LookupNode(INode arg1, INode arg2, INode arg3, INode arg4, INode arg5)//ベクトル形式
        {
            _arg1 = arg1;
            _arg2 = arg2;
            _arg3 = arg3;
            _arg4 = arg4;
            _arg5 = arg5;
            _isVector = true;
        }

        /// <summary>
        /// Array form. The two lists give the lookup and result vectors element by element, and
        /// _arg2 to _arg5 stay null.
        /// </summary>
        public LookupNode(INode arg1, IList<INode> argList1, IList<INode> argList2)//配列形式
        {
            _arg1 = arg1;
            _argList1 = argList1;
            _argList2 = argList2;
            _isVector = false;
        }

        public override INode Evaluate()
        {
            return new StringNode("Not Implemented");
        }

        /// <summary>
        /// Every argument node, or every list element in the array form, goes through
        /// ConvertCellToCluster with the same cell, convertFunc, funcName and argument.
        /// </summary>
        public override void ConvertArgsCellToCluster(string cell, Func<string, string, string, int, string> convertFunc, string funcName, int argument)
        {
            ConvertCellToCluster(_arg1, cell, convertFunc, funcName, argument);
            if (_isVector)
            {
                ConvertCellToCluster(_arg2, cell, convertFunc, funcName, argument);
                ConvertCellToCluster(_arg3, cell, convertFunc, funcName, argument);
                ConvertCellToCluster(_arg4, cell, convertFunc, funcName, argument);
                ConvertCellToCluster(_arg5, cell, convertFunc, funcName, argument);
            }
            else
            {
                foreach (var a in _argList1)
                {
                    ConvertCellToCluster(a, cell, convertFunc, funcName, argument);
                }
                foreach (var a in _argList2)
                {
                    ConvertCellToCluster(a, cell, convertFunc, funcName, argument);
                }
            }
        }

        /// <summary>
        /// Only the first argument is checked, and only by its simple type name. When it is an
        /// OrNode or AndNode, the fixed string is returned in place of a function object and
        /// nothing is serialized. A same-named type from another namespace would also match, but a
        /// subclass would not.
        /// </summary>
        public override object CreateJsonObject()
        {
            //-- START HARD CODE --
            //if式及び不一致時にエラーになる処理への対応
            if (_arg1.GetType().Name == "OrNode" || _arg1.GetType().Name == "AndNode")
                return "#REF.10001";
            //-- END HARD CODE --

            var arg1 = _arg1.CreateJsonObject();
            var args1 = new List<object>();
            var args2 = new List<object>();

            // In vector form, every node that the ranged-list helpers return for each pair is
            // serialized in order into its JSON array.
            if (_isVector)
            {
                foreach (var a in CreateRangedLeftNodeList(_arg2, _arg3))
                {
                    args1.Add(a.CreateJsonObject());
                }
                foreach (var a in CreateRangedRightNodeList(_arg4, _arg5))
                {
                    args2.Add(a.CreateJsonObject());
                }
            }
            else
            {
                foreach (var a in _argList1)
                {
                    args1.Add(a.CreateJsonObject());
                }
                foreach (var a in _argList2)
                {
                    args2.Add(a.CreateJsonObject());
                }
            }

            return new
            {
                type = "function",
                value = new
                {
                    function_name = "LOOKUP",
                    arguments = new
                    {
                        lookup_value = arg1,
                        lookup_vector = args1,
                        result_vector = args2
                    }
                }
            };
        }

        /// <summary>
        /// The header line names the form. The array form also writes a label line before each
        /// list, and every child gets the same pipe prefix.
        /// </summary>
        public override void PrintNode(int depth, StringBuilder builder)
        {
            if (_isVector)
                builder.AppendLine("[LookupNode] ベクトル形式");
            else
                builder.AppendLine("[LookupNode] 配列形式");

            builder.Append("|" + new string('|', depth) + "|-");
            _arg1.PrintNode(depth + 1, builder);

            if (_isVector)
            {
                builder.Append("|" + new string('|', depth) + "|-");
                _arg2.PrintNode(depth + 1, builder);
                builder.Append("|" + new string('|', depth) + "|-");
                _arg3.PrintNode(depth + 1, builder);
                builder.Append("|" + new string('|', depth) + "|-");
                _arg4.PrintNode(depth + 1, builder);
                builder.Append("|" + new string('|', depth) + "|-");
                _arg5.PrintNode(depth + 1, builder);
            }
            else
            {
                builder.AppendLine("[検索用配列]");
                foreach (var a in _argList1)
                {
                    builder.Append("|" + new string('|', depth) + "|-");
                    a.PrintNode(depth + 1, builder);
                }
                builder.AppendLine("[結果用配列]");
                foreach (var a in _argList2)
                {
                    builder.Append("|" + new string('|', depth) + "|-");
                    a.PrintNode(depth + 1, builder);
                }
            }
        }
    }
}
