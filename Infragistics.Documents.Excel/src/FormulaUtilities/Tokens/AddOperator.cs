/*
 * Models the binary addition operator as a stateless token whose precedence, token code and text
 * are the same for both of its shared instances.
 */
namespace Infragistics.Documents.Excel.FormulaUtilities.Tokens
{
    using System;
    using Infragistics.Documents.Excel.FormulaUtilities;
    using Infragistics.Documents.Excel.Serialization;

    internal class AddOperator : BinaryOperatorToken
    {
        public static readonly AddOperator Instance = new AddOperator(Infragistics.Documents.Excel.FormulaUtilities.Tokens.TokenClass.Value);
        public static readonly AddOperator InstanceArrayClass = new AddOperator(Infragistics.Documents.Excel.FormulaUtilities.Tokens.TokenClass.Array);

        /// <summary>
        /// Private so only the value-class and array-class singletons exist.
        /// </summary>
        private AddOperator(TokenClass tokenClass) : base(tokenClass)
        {
        }

        public override int Precedence
        {
            get
            {
                return 6;
            }
        }

        public override Token Token
        {
            get
            {
                return Tokens.Token.Add;
            }
        }

        public override TokenClass TokenClass
        {
            // Ignores the assigned class, keeping each shared instance's class fixed.
            set
            {
            }
        }

        /// <summary>
        /// Returns only the operator symbol; the operands are not written here.
        /// </summary>
        public override string ToString(FormulaContext context, ref GetFormulaStringInfo getFormulaStringInfo)
        {
            return "+";
        }
    }
}
