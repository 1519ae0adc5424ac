/*
 * Computes the sample standard deviation for STDEVA. It takes the mean, sums the squared
 * deviations from it, divides by count minus one and takes the square root. The JSON form comes
 * from the base class helper, called with the name STDEVA. Printing writes a header line and hands
 * the rest to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class StdevaNode : AbstractAggregateFunctionNode
    {
        protected override string FuncName => "STDEVA";

        public StdevaNode()
        {
        }

        public override INode Evaluate()
        {
            IList<decimal> list = EvaluateValues();
            decimal average = list.Average();
            decimal tmp = 0;
            foreach (decimal item in list)
            {
                tmp += (item - average) * (item - average);
            }
            // A single value leaves a divisor of 0, which gives no value as DivideNode does.
            if (list.Count() < 2)
            {
                return null;
            }
            // Dividing by count minus one gives the sample variance, unlike StdevpaNode, which
            // divides by the full count.
            tmp /= (decimal)(list.Count() - 1);
            // The square root is taken in double, so the result carries double precision before it
            // is converted back to decimal.
            return new NumberNode((decimal)Math.Sqrt((double)tmp));
        }

        public override object CreateJsonObject()
        {
            return CreateJsonObject("STDEVA", false);
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[StdevaNode]");

            // The header is written first, and the base class continues at the same depth.
            base.PrintNode(depth, builder);
        }
    }
}
