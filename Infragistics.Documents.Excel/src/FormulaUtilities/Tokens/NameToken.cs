/*
 * Formula token for a defined name. Each token holds a named reference, created unconnected from a
 * name, a format and a name type. When the formula context has a workbook, the constructor hands
 * the token to the reference-connecting visitor. Evaluation returns the reference's calc reference
 * and text comes from the reference. Two tokens are equivalent only when they pass the base check,
 * belong to the same worksheet and hold equal references.
 */
using Infragistics.Documents.Excel.Serialization;
using Infragistics.Documents.Excel.Formula;


namespace Infragistics.Documents.Excel.FormulaUtilities.Tokens
{
	internal class NameToken : ReferenceToken
	{
		NamedReferenceBase namedReference;

		public NameToken( TokenClass tokenClass )
			: base( tokenClass )
		{
			// This constructor starts with a nameless, unconnected Excel 2007 formula reference;
			// the NamedReference setter can replace it.
			this.namedReference = new NamedReferenceUnconnected( null, WorkbookFormat.Excel2007, NameType.Formula );
		}

		/// <summary>
		/// Tokens built from a name here are always of the reference class.
		/// </summary>
		public NameToken( string name, FormulaContext context, NameType type )
			: base( TokenClass.Reference )
		{
			this.namedReference = new NamedReferenceUnconnected( name, context.Format, type );
			if ( context.Workbook != null )
			{
				// Without a workbook the reference stays unconnected.
				ConnectReferencesVisitor.ConnectNameToken( context, this );
			}
		}

		/// <summary>
		/// Implements the visitor pattern.
		/// </summary>
		/// <param name="visitor"></param>
		public override void Accept( FormulaTokenVisitor visitor )
		{
			visitor.VisitNameToken( this );
		}

		/// <summary>
		/// Implements the visitor pattern.
		/// </summary>
		/// <typeparam name="TResult"></typeparam>
		/// <param name="visitor"></param>
		/// <returns></returns>
		public override TResult Accept<TResult>( FormulaTokenVisitor<TResult> visitor )
		{
			return visitor.VisitNameToken( this );
		}

		/// <summary>
		/// Implements the visitor pattern.
		/// </summary>
		/// <typeparam name="TArgument"></typeparam>
		/// <typeparam name="TResult"></typeparam>
		/// <param name="visitor"></param>
		/// <param name="argument"></param>
		/// <returns></returns>
		public override TResult Accept<TArgument, TResult>( FormulaTokenVisitor<TArgument, TResult> visitor, TArgument argument )
		{
			return visitor.VisitNameToken( this, argument );
		}

		/// <summary>
		/// Returns the calculated value for the token.
		/// </summary>
		/// <param name="context">The formula context.</param>
		/// <returns></returns>
		public override object GetCalcValue( FormulaContext context )
		{
			return this.NamedReference.CalcReference;
		}

		public override bool IsEquivalentTo( FormulaContext sourceContext, FormulaToken comparisonToken, FormulaContext comparisonContext )
		{
			bool isEquivalentTo = base.IsEquivalentTo( sourceContext, comparisonToken, comparisonContext );
			if ( !isEquivalentTo )
				return false;

			// Tokens from different worksheets never count as equivalent, even with the same name
			// text.
			if ( sourceContext.Worksheet != comparisonContext.Worksheet )
				return false;

			// At this point we know the tokens are the exact same type

			NameToken comparisonNameToken = (NameToken)comparisonToken;

			// object.Equals also treats two null references as equal.
			return object.Equals( this.NamedReference, comparisonNameToken.NamedReference );
		}

		/// <summary>
		/// Gets the <see cref="Token"/> enum value that represents this token instance.
		/// </summary>
		public override Token Token
		{
			get
			{
				// Each token class maps to its own name token kind; any other class falls back to
				// the value form.
				switch ( this.TokenClass )
				{
					case TokenClass.Reference:
						return Token.NameR;

					case TokenClass.Value:
						return Token.NameV;

					case TokenClass.Array:
						return Token.NameA;
					default:
						return Token.NameV;
				}
			}
		}

		/// <summary>
		/// Returns the string representation of the formula token.
		/// </summary>
		/// <param name="context">The related <see cref="FormulaContext"/>.</param>
		/// <param name="getFormulaStringInfo">Additional info for retrieving the string. May be updated by.</param>
		/// <returns></returns>
		public override string ToString( FormulaContext context, ref GetFormulaStringInfo getFormulaStringInfo )
		{
			// The text comes only from the named reference, so the context isn't used.
			return this.namedReference.ToString( ref getFormulaStringInfo );
		}

		public string Name
		{
			get
			{
				return this.namedReference.Name;
			}
		}

		public NamedReferenceBase NamedReference
		{
			get
			{
				return this.namedReference;
			}
			set
			{
				this.namedReference = value;
			}
		}

		/// <summary>
		/// A plain name has no scope, so this returns null; subclasses return their own scope.
		/// </summary>
		public virtual object ScopeReference
		{
			get
			{
				return null;
            }
		}
    }
}
