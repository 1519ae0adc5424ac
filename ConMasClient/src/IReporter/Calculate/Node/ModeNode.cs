using System.Text;

namespace IReporter.Calculate.Node
{
    public class ModeNode : AbstractAggregateFunctionNode
    {
        protected override string FuncName => "MODE";

        public ModeNode() : base()
        {
        }

        public override INode Evaluate()
        {
            return new StringNode("Not Implemented");
        }

        public override object CreateJsonObject()
        {
            return CreateJsonObject(FuncName, true);
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[ModeNode]");
            base.PrintNode(depth, builder);
        }
    }
}
