/*
 * Environments look up values by string name, reporting success as a bool with a possibly null
 * value.
 */
namespace Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Expressions {
    public interface IExpressionEnviroment {
#nullable enable
        bool TryGet(string name, out object? value);
    }
}
