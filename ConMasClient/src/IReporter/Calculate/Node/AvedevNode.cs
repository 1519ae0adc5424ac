/*
 * Aggregate node exported as AVEDEV; its arguments come from the inherited entry list and are sent
 * under the numbers key.
 */
using System.Text;

namespace IReporter.Calculate.Node
{
    public class AvedevNode : AbstractAggregateFunctionNode
    {
        protected override string FuncName
        {
            get
            {
                return "AVEDEV";
            }
        }

        public AvedevNode()
            :base()
        {
        }

        public override INode Evaluate()
        {
            return new StringNode("Not Implemented");
        }

        public override object CreateJsonObject()
        {
            // true selects the numbers key in the shared builder.
            return this.CreateJsonObject("AVEDEV", true);
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[AvedevNode]");

            base.PrintNode(depth, builder);
        }
    }
}
