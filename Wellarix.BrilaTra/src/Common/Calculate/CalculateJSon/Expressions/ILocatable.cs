/*
 * Exposes an item's unique index plus its sheet and cluster numbers.
 */
namespace Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Expressions
{
    public interface ILocatable
    {
        string UniqueIndex { get; }
        int Sheet { get; }
        int ClusterID { get; }
    }
}
