/*
 * Computes the sample standard deviation for STDEV. It averages a decimal list, sums the squared
 * deviations, divides by count minus one and takes the square root through double. Serialization
 * goes through the base class helper with the name STDEV. The debug print adds its own header
 * before delegating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IReporter.Calculate.Node
{
    public class StdevNode : AbstractAggregateFunctionNode
    {
        protected override string FuncName => "STDEV";
        
        public StdevNode()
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
            // The divisor is n - 1: for the values 2 and 4, the mean is 3, the squared deviations
            // sum to 2, and the variance is 2 / 1 = 2.
            tmp /= (decimal)(list.Count() - 1);
            // The conversion to double and back limits the result to double precision: a variance
            // of 2 yields about 1.41421356.
            return new NumberNode((decimal)Math.Sqrt((double)tmp));
        }

        public override object CreateJsonObject()
        {
            return CreateJsonObject("STDEV", false);
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine("[StdevNode]");

            // The same depth is passed on, so the base class output lines up under this header.
            base.PrintNode(depth, builder);
        }
    }
}
