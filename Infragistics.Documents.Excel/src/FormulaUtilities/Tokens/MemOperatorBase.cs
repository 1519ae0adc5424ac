/*
 * Base for memory-operator tokens that carry the byte size of a reference subexpression. Two such
 * tokens are equivalent only when the base check passes and their sizes match. Each token prints
 * as the name of its runtime class.
 */
using System;

namespace Infragistics.Documents.Excel.FormulaUtilities.Tokens
{
	internal abstract class MemOperatorBase : SpecialFormulaToken
	{
		#region Members

		private UInt16 sizeOfRefSubExpression;

		#endregion Members

		#region Constructor

		public MemOperatorBase(TokenClass tokenClass)
			: base(tokenClass)
		{
        }

		#endregion Constructor

		#region Methods

		public override Boolean IsEquivalentTo(FormulaContext sourceContext, FormulaToken comparisonToken, FormulaContext comparisonContext)
		{
			if (false == base.IsEquivalentTo(sourceContext, comparisonToken, comparisonContext))
				return false;

			// Reached only after the base check succeeds; the cast throws if comparisonToken is
			// not a MemOperatorBase.
			MemOperatorBase memOperator = (MemOperatorBase)comparisonToken;

			return this.sizeOfRefSubExpression == memOperator.sizeOfRefSubExpression;
		}

		public override String ToString(FormulaContext context, ref Serialization.GetFormulaStringInfo getFormulaStringInfo)
		{
			// GetType returns the derived class, so each subclass prints its own name rather than
			// formula text.
			return this.GetType().Name;
		}

		#endregion Methods

		#region Properties

		/// <summary>
		/// Gets / sets the size, in bytes, of the reference subexpression contained by the token.
		/// </summary>
		public UInt16 SizeOfRefSubExpression
		{
			get { return this.sizeOfRefSubExpression; }
			set { this.sizeOfRefSubExpression = value; }
		}

		#endregion Properties
	}
}
