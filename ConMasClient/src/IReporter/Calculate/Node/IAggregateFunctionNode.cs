/*
 * A function node whose arguments are a list of ranges or single values (SUM, AVERAGE, COUNT ...).
 */
namespace IReporter.Calculate.Node
{
    public interface IAggregateFunctionNode : INode
    {
        void AddWeltadorArgNodes(WeltadorArgNodes argNodes);
    }
}
