/*
 * Returns a value for a sheet and cluster number, given a context object.
 */
namespace Wellarix.BrilaTra.Common.Calculate.Provider
{
    public interface IProvider
    {
        object GetValue(int sheetNo, int clusterid, object context);
    }
}
