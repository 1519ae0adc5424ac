/*
 * Declares the tree side of a calculation expression, where each node evaluates itself, links to
 * its parent and children, and carries a settable context.
 */
using System.Collections.Generic;

namespace Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Expressions
{ 
    public partial interface IExpression
    {
        dynamic Eval();

        bool IsUpdate { get; set; }
        IExpression ParentExpression { get; }
        List<IExpression> ChildExpressions { get; }
        Context Context { get; set; }
        IExpression GetChildExpressionByArgType(System.Type t);
        IExpression FindAncestorExcelFunction();
    }
}
