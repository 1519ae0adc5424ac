/*
 * MAX aggregate node. Serializing and printing its arguments are handled by the base aggregate
 * type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class MaxNode : AbstractAggregateFunctionNode
    {
        protected override string FuncName => "MAX";

        public MaxNode() : base()
        {
        }

        public override INode Evaluate()
        {
            return new NumberNode(EvaluateValues().Max());
        }

        public override object CreateJsonObject()
        {
            // It passes true as the helper's flag, unlike MAXA, which passes false.
            return CreateJsonObject(FuncName, true);
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            // The header line comes first, and the base then prints the arguments beneath it.
            builder.AppendLine("[MaxNode]");
            base.PrintNode(depth, builder);
        }
    }
}
