/*
 * MINA aggregate node. It reuses the base aggregate JSON builder and the base tree printer for its
 * arguments.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class MinaNode : AbstractAggregateFunctionNode
    {
        protected override string FuncName => "MINA";

        public MinaNode() : base()
        {
        }

        public override INode Evaluate()
        {
            return new NumberNode(EvaluateValues().Min());
        }

        public override object CreateJsonObject()
        {
            // It passes false as the helper's flag, while MIN passes true. The name and this flag
            // are all that distinguish their JSON.
            return CreateJsonObject(FuncName, false);
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[MinaNode]");
            base.PrintNode(depth, builder);
        }
    }
}
