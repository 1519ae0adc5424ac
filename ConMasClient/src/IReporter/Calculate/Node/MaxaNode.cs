/*
 * MAXA aggregate node. It relies on its base type for the shared aggregate JSON builder and for
 * printing its arguments.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class MaxaNode : AbstractAggregateFunctionNode
    {
        protected override string FuncName => "MAXA";

        public MaxaNode() : base()
        {
        }

        public override INode Evaluate()
        {
            return new NumberNode(EvaluateValues().Max());
        }

        public override object CreateJsonObject()
        {
            // It passes false as the helper's flag, while MAX passes true. The name and this flag
            // are all that separate their JSON.
            return CreateJsonObject(FuncName, false);
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[MaxaNode]");
            base.PrintNode(depth, builder);
        }
    }
}
