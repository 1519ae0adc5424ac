/*
 * MEDIAN aggregate node. It serializes through the base aggregate JSON helper and prints its
 * arguments through the base printer.
 */
using System.Text;

namespace IReporter.Calculate.Node
{
    public class MedianNode : AbstractAggregateFunctionNode
    {
        protected override string FuncName => "MEDIAN";

        public MedianNode() : base()
        {
        }

        public override INode Evaluate()
        {
            return new StringNode("Not Implemented");
        }

        public override object CreateJsonObject()
        {
            // It uses the same flag value, true, as MAX, MIN and MODE. Only the function name
            // differs.
            return CreateJsonObject(FuncName, true);
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[MedianNode]");
            base.PrintNode(depth, builder);
        }
    }
}
