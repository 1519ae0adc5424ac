/*
 * Base for binary comparison nodes. It evaluates both operands, fills in a default for any missing
 * side, and passes the pair to the subclass's two-argument Evaluate. It also converts cell
 * references in both operands and exports a condition object carrying the subclass's Operator
 * text.
 */
using System;

namespace IReporter.Calculate.Node
{
    public abstract class AbstractConditionNode : AbstractNode
    {
        protected INode _left;
        protected INode _right;

        public abstract string Operator
        {
            get;
            set;
        }

        public AbstractConditionNode()
            :base()
        {
        }

        public override INode Evaluate()
        {
            // An operand counts as missing both when its node is null and when its evaluation
            // returns null.
            ObjectNode evaledLeft = null;
            if (this._left != null)
                evaledLeft = (ObjectNode)this._left.Evaluate();

            ObjectNode evaledRight = null;
            if (this._right != null)
                evaledRight = (ObjectNode)this._right.Evaluate();

            // A missing side takes 0 when the other side is numeric or also missing, and an empty
            // string otherwise. So A1>5 with an empty A1 compares 0 > 5, and A1="x" compares "" =
            // "x".
            if ((evaledLeft == null) && (evaledRight == null))
            {
                evaledLeft = new NumberNode(0);
                evaledRight = new NumberNode(0);
            }
            else if (evaledLeft == null)
            {
                if (evaledRight is NumberNode)
                {
                    evaledLeft = new NumberNode(0);
                }
                else
                {
                    evaledLeft = new StringNode("");
                }
            }
            else if (evaledRight == null)
            {
                if (evaledLeft is NumberNode)
                {
                    evaledRight = new NumberNode(0);
                }
                else
                {
                    evaledRight = new StringNode("");
                }
            }

            return this.Evaluate(evaledLeft, evaledRight);
        }

        /// <summary>
        /// Subclasses always receive two non-null operands, because of the defaults filled in
        /// above.
        /// </summary>
        protected abstract INode Evaluate(ObjectNode evaledLeft, ObjectNode evaledRight);

        public override void ConvertArgsCellToCluster(string cell, Func<string, string, string, int, string> convertFunc, string funcName, int argument)
        {
            this.ConvertCellToCluster(this._left, cell, convertFunc, funcName, argument);
            this.ConvertCellToCluster(this._right, cell, convertFunc, funcName, argument);
        }

        public override object CreateJsonObject()
        {
            // Both operands are dereferenced here without a check, so export needs both to be
            // non-null.
            object left = this._left.CreateJsonObject();
            object right = this._right.CreateJsonObject();
            return new
            {
                type = "condition",
                value = new
                {
                    left_operand = left,
                    operation = this.Operator,
                    right_operand = right,
                }
            };
        }
    }
}
