/*
 * A leaf that wraps any value. It evaluates to itself, has no children to remap, and renders its
 * value with ToString for results and debug output. The arithmetic nodes cast every evaluated
 * child to this type.
 */
using System.Text;

namespace IReporter.Calculate.Node
{
    public class ObjectNode : AbstractNode
    {
        protected override string FuncName => "";

        public virtual object Value
        {
            get
            {
                return _value;
            }
        }

        /// <summary>
        /// The constructor replaces this initializer, so _value holds whatever was passed,
        /// including null.
        /// </summary>
        private object _value = new object();

        public ObjectNode(object value)
        {
            _value = value;
        }

        public override INode Evaluate()
        {
            return this;
        }

        /// <summary>
        /// A leaf holds no child references, so there is nothing to remap.
        /// </summary>
        public override void ConvertArgsCellToCluster(string cell, System.Func<string, string, string, int, string> convertFunc, string funcName, int argument)
        {
        }

        /// <summary>
        /// Requires a non-null value, because ToString is called on it directly.
        /// </summary>
        public override string GetResultString()
        {
            return _value.ToString();
        }

        public override void PrintNode(int depth, StringBuilder builder)
        {
            builder.AppendLine(string.Format("[ObjectNode: {0}]", _value));
        }
    }
}
