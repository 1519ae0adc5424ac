/*
 * Aggregate node exported as AVERAGEA; its arguments come from the inherited entry list and are
 * sent under the values key.
 */
using System.Text;

namespace IReporter.Calculate.Node
{
    public class AverageaNode : AbstractAggregateFunctionNode
    {
        protected override string FuncName
        {
            get
            {
                return "AVERAGEA";
            }
        }

        public AverageaNode()
            : base()
        {
        }

        public override INode Evaluate()
        {
            return new StringNode("Not Implemented");
        }

        public override object CreateJsonObject()
        {
            // false selects the values key in the shared builder.
            return this.CreateJsonObject("AVERAGEA", false);
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[AverageaNode]");

            base.PrintNode(depth, builder);
        }
    }
}
