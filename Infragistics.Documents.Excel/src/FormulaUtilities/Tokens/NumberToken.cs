/*
 * Formula operand token holding a double constant, always of the value class. All three Accept
 * forms dispatch to the visitor's number handler. Calculation receives the raw double, equivalence
 * compares exact values, and formatting uses the context's culture.
 */
#region Using directives

using Infragistics.Documents.Excel.CalcEngine;
using Infragistics.Documents.Excel.Serialization;

#endregion // Using directives

namespace Infragistics.Documents.Excel.FormulaUtilities.Tokens
{
	#region NumberToken class

	internal class NumberToken : OperandToken
	{
		#region Member Variables

		private double value;

		#endregion // Member Variables

		#region Constructor

		/// <summary>
		/// The parameterless form leaves the value at 0 until Value is set.
		/// </summary>
		public NumberToken()
			: base(TokenClass.Value)
		{
		}

		public NumberToken( double value )
			: this()
		{
			this.value = value;
		}

		#endregion // Constructor

		#region Accept Overloads

		public override void Accept( FormulaTokenVisitor visitor )
		{
			visitor.VisitNumberToken( this );
		}

		public override TResult Accept<TResult>( FormulaTokenVisitor<TResult> visitor )
		{
			return visitor.VisitNumberToken( this );
		}

		public override TResult Accept<TArgument, TResult>( FormulaTokenVisitor<TArgument, TResult> visitor, TArgument argument )
		{
			return visitor.VisitNumberToken( this, argument );
		}

		#endregion // Accept Overloads

		#region Methods

		#region GetCalcValue

		public override object GetCalcValue( FormulaContext context )
		{
			// Returned as a boxed double.
			return this.value;
		}

		#endregion // GetCalcValue

		#region IsEquivalentTo

		public override bool IsEquivalentTo( FormulaContext sourceContext, FormulaToken comparisonToken, FormulaContext comparisonContext )
		{
			if ( !base.IsEquivalentTo( sourceContext, comparisonToken, comparisonContext ) )
				return false;

			NumberToken otherToken = (NumberToken)comparisonToken;
			// This is an exact double comparison, so 0.1 + 0.2 is not equivalent to 0.3, and NaN
			// never equals NaN.
			return this.value == otherToken.value;
		}

		#endregion // IsEquivalentTo

		#region ToString

		public override string ToString( FormulaContext context, ref GetFormulaStringInfo getFormulaStringInfo )
		{
			// Uses the context culture, so 1.5 prints as "1,5" where the comma is the decimal
			// separator.
			return value.ToString( context.Culture );
		}

		#endregion // ToString
		#endregion // Methods

		#region Properties

		#region Token

		public override Token Token
		{
			get { return Token.Number; }
		}

		#endregion // Token

		#region Value

		public double Value
		{
			get { return this.value; }
			set { this.value = value; }
		}

		#endregion // Value

		#endregion // Properties
	}

	#endregion // NumberToken class
}
