/*
 * A function node with a leading range (Arg1:Arg2) followed by range/criteria pairs (SUMIFS, AVERAGEIFS).
 */
using System.Collections.Generic;

namespace IReporter.Calculate.Node
{
    public interface IWeltadorFunctionNode : INode
    {
        INode Arg1 { get; set; }
        INode Arg2 { get; set; }
        IList<WeltadorArgNodes> ArgList { get; set; }
    }
}
