/*
 * Exposes a calculation result as raw, display and computed values, with separate calculation and
 * conversion error flags.
 */
namespace Wellarix.BrilaTra.Common.Calculate.ClusterInfo
{
    public interface ICalculateResult
    {
        string Value { get; }
        string DisplayValue { get; }
        object CalculateValue { get; }
        bool OccuredCalculateError { get; }
        bool OccuredConvertError { get; }
    }
}
