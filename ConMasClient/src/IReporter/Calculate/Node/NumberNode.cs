/*
 * Holds a decimal constant. It evaluates to itself, serializes as a JSON number object, and prints
 * its value in the debug tree.
 */
using System.Text;

namespace IReporter.Calculate.Node
{
    public class NumberNode : ObjectNode
    {
        /// <summary>
        /// Hides the object-typed base Value with a decimal view, and a null stored value reads as
        /// 0. Code that reaches the node through an ObjectNode reference still gets the boxed
        /// object, not this property.
        /// </summary>
        public new decimal Value
        {
            get
            {
                if (base.Value != null)
                {
                    return (decimal)base.Value;
                }
                else
                {
                    return decimal.Zero;
                }
            }
        }

        /// <summary>
        /// The decimal is boxed into the base value, so the cast in the getter holds for every
        /// value set through this constructor.
        /// </summary>
        public NumberNode(decimal value) : base(value)
        {
        }

        public override INode Evaluate()
        {
            return this;
        }

        public override object CreateJsonObject()
        {
            return new
            {
                type = "number",
                value = Value
            };
        }

        public override string GetResultString()
        {
            return Value.ToString();
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine(string.Format("[NumberNode: {0}]", Value));
        }
    }
}
