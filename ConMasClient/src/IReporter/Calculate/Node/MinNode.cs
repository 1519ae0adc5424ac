/*
 * MIN aggregate node. Serializing and printing its arguments come from the base aggregate type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class MinNode : AbstractAggregateFunctionNode
    {
        protected override string FuncName => "MIN";

        public MinNode() : base()
        {
        }

        public override INode Evaluate()
        {
            return new NumberNode(EvaluateValues().Min());
        }

        public override object CreateJsonObject()
        {
            // It passes true as the helper's flag, unlike MINA, which passes false.
            return CreateJsonObject(FuncName, true);
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            // The header line comes first, and the base then prints the arguments beneath it.
            builder.AppendLine("[MinNode]");
            base.PrintNode(depth, builder);
        }
    }
}
