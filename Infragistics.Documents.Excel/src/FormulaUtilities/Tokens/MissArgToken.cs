/*
 * Represents an omitted argument as a formula operand that evaluates to null, prints as nothing,
 * and dispatches to the visitor's missing-argument method; only the two shared instances exist,
 * one per token class.
 */
namespace Infragistics.Documents.Excel.FormulaUtilities.Tokens
{
    using System;
    using Infragistics.Documents.Excel.FormulaUtilities;
    internal class MissArgToken : OperandToken
    {
        public static readonly MissArgToken Instance = new MissArgToken(Infragistics.Documents.Excel.FormulaUtilities.Tokens.TokenClass.Value);
        public static readonly MissArgToken InstanceArrayClass = new MissArgToken(Infragistics.Documents.Excel.FormulaUtilities.Tokens.TokenClass.Array);

        /// <summary>
        /// Private so callers must use the shared Instance or InstanceArrayClass fields.
        /// </summary>
        private MissArgToken(TokenClass tokenClass) : base(tokenClass)
        {
        }

        /// <summary>
        /// Double dispatch: each Accept overload passes this token, and any argument, to the
        /// matching VisitMissArgToken overload.
        /// </summary>
        public override void Accept(FormulaTokenVisitor visitor)
        {
            visitor.VisitMissArgToken(this);
        }

        public override TResult Accept<TResult>(FormulaTokenVisitor<TResult> visitor)
        {
            return visitor.VisitMissArgToken(this);
        }

        public override TResult Accept<TArgument, TResult>(FormulaTokenVisitor<TArgument, TResult> visitor, TArgument argument)
        {
            return visitor.VisitMissArgToken(this, argument);
        }

        public override object GetCalcValue(FormulaContext context)
        {
            return null;
        }

        public override Token Token
        {
            get
            {
                return Tokens.Token.MissArg;
            }
        }

        public override TokenClass TokenClass
        {
            // Assignments are discarded, so a shared instance keeps the class it was built with.
            set
            {
            }
        }

        public override string ToString(FormulaContext context, ref Infragistics.Documents.Excel.Serialization.GetFormulaStringInfo getFormulaStringInfo)
        {
            return string.Empty;
        }
    }
}
