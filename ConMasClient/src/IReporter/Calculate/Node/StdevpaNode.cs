/*
 * Computes the population standard deviation for STDEVPA. It takes the mean of a decimal list,
 * sums the squared deviations, divides by the full count and takes the square root through double.
 * The JSON form is built by the base class helper with the name STDEVPA. Printing writes a header
 * and delegates the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class StdevpaNode : AbstractAggregateFunctionNode
    {
        protected override string FuncName => "STDEVPA";
        
        public StdevpaNode()
        {
        }

        public override INode Evaluate()
        {
            IList<decimal> list = EvaluateValues();
            decimal average = list.Average();
            var sum = 0.0M;
            foreach (decimal item in list)
            {
                sum += (item - average) * (item - average);
            }
            // Dividing by n rather than n - 1 gives the population variance: for the values 2 and
            // 4, the squared deviations sum to 2, so the variance is 2 / 2 = 1.
            sum /= (decimal)list.Count();
            // The square root is computed in double and converted back, so a variance of 1 yields
            // exactly 1.
            return new NumberNode((decimal)Math.Sqrt((double)sum));
        }

        public override object CreateJsonObject()
        {
            return CreateJsonObject("STDEVPA", false);
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[StdevpaNode]");

            base.PrintNode(depth, builder);
        }
    }
}
