using System.Dynamic;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Expressions;
using Binder = Microsoft.CSharp.RuntimeBinder.Binder;
namespace Wellarix.BrilaTra.Common.Calculate.CalculateJSon
{
    public partial class ConverterNotRecursive : IConverter
    {
    }
}
