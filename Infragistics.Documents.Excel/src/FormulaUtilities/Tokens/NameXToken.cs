/*
 * Formula token for a name qualified by a worksheet and possibly an external workbook. The
 * constructor resolves the workbook reference, takes the worksheet reference from it, scopes the
 * named reference to that worksheet, and connects the token when the context has a workbook.
 * Equivalence adds a worksheet reference check to the base test. Text output always includes the
 * scope name.
 */
using System;
using Infragistics.Documents.Excel.Serialization;
using Infragistics.Documents.Excel.FormulaUtilities.Tokens;
using Infragistics.Documents.Excel.Formula;


namespace Infragistics.Documents.Excel.FormulaUtilities.Tokens
{
	internal class NameXToken : NameToken
	{
		WorksheetReference worksheetReference;

		public NameXToken( TokenClass tokenClass )
			: base( tokenClass )
		{
		}

		/// <summary>
		/// The chained constructor creates a placeholder reference, which is replaced at once by
		/// the named reference built here.
		/// </summary>
		public NameXToken( string workbookFileName, string worksheetName, string name, FormulaContext context, NameType type )
			: this( TokenClass.Reference )
		{
			this.NamedReference = new NamedReferenceUnconnected( name, context.Format, type );

			WorkbookReferenceBase workbookReference = null;
			if ( context.Workbook != null )
			{
				// With no file name, the name is resolved against the current workbook.
				if ( workbookFileName == null )
					workbookReference = context.Workbook.CurrentWorkbookReference;
				else
				{
					WorkbookReferenceBase externalWorkbookRef;
					// A null external workbook map or an unknown file name leaves the reference
					// null, which leads to the unconnected case below.
					if ( context.Workbook.ExternalWorkbooks != null &&
						context.Workbook.ExternalWorkbooks.TryGetValue( workbookFileName, out externalWorkbookRef ) )
						workbookReference = externalWorkbookRef;
				}
			}

			// For example, with no workbook in the context and a file name of "Book1.xls", a new
			// unconnected reference is made for that file name.
			if ( workbookReference == null )
			{
				// View by value is allowed only for OLE object names.
				bool allowViewByValue = ( type == NameType.OleObject );
				workbookReference = new WorkbookReferenceUnconnected( workbookFileName, allowViewByValue );
			}

			this.worksheetReference = workbookReference.GetWorksheetReference( worksheetName );

			// The name's scope comes from the worksheet reference and is set before the token is
			// connected below.
			this.NamedReference.ScopeInternal = this.worksheetReference.NamedReferenceScope;

			if ( context.Workbook != null )
			{
				ConnectReferencesVisitor.ConnectNameXToken( context, this );
			}
		}

		/// <summary>
		/// Implements the visitor pattern.
		/// </summary>
		/// <param name="visitor"></param>
		public override void Accept( FormulaTokenVisitor visitor )
		{
			visitor.VisitNameXToken( this );
		}

		/// <summary>
		/// Implements the visitor pattern.
		/// </summary>
		/// <typeparam name="TResult"></typeparam>
		/// <param name="visitor"></param>
		/// <returns></returns>
		public override TResult Accept<TResult>( FormulaTokenVisitor<TResult> visitor )
		{
			return visitor.VisitNameXToken( this );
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
			return visitor.VisitNameXToken( this, argument );
		}

		/// <summary>
		/// A qualified name always carries a sheet, so it always counts as a 3D reference.
		/// </summary>
		public override bool Is3DReference
		{
			get
			{
				return true;
			}
		}

		public override bool IsEquivalentTo( FormulaContext sourceContext, FormulaToken comparisonToken, FormulaContext comparisonContext )
		{
			// The base check already covers the token type, the worksheet and the named reference;
			// this adds the worksheet reference.
			bool isEquivalentTo = base.IsEquivalentTo( sourceContext, comparisonToken, comparisonContext );
			if ( !isEquivalentTo )
				return false;

			// The cast can't fail here, because the base check passed only for a token of the same
			// type.
			NameXToken comparisonNameXToken = (NameXToken)comparisonToken;

			return object.Equals( this.worksheetReference, comparisonNameXToken.worksheetReference );
		}

		public override bool IsExternalReference
		{
			get
			{
				// Whether the token is external is decided by its worksheet reference alone.
				return this.worksheetReference.IsExternal;
			}
		}

		public override object ScopeReference
		{
			get
			{
				return this.worksheetReference.NamedReferenceScope;
			}
		}

		/// <summary>
		/// Gets the <see cref="Token"/> enum value that represents this token instance.
		/// </summary>
		public override Token Token
		{
			get
			{
				switch ( this.TokenClass )
				{
					case TokenClass.Reference:
						return Token.NameXR;

					case TokenClass.Value:
						return Token.NameXV;

					case TokenClass.Array:
						return Token.NameXA;

					default:
						return Token.NameXV;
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
			// The info is passed by reference, so the caller's flag is saved here and restored in
			// the finally block, even when ToString throws.
			bool origForceIncludeScopeName = getFormulaStringInfo.ForceIncludeScopeName;
			try
			{
				// Forcing the scope name keeps the sheet or workbook qualifier in the text.
				getFormulaStringInfo.ForceIncludeScopeName = true;

				return this.NamedReference.ToString( ref getFormulaStringInfo );
			}
			finally
			{
				getFormulaStringInfo.ForceIncludeScopeName = origForceIncludeScopeName;
			}
		}

		public override WorksheetReference WorksheetReference
		{
			get
			{
				return this.worksheetReference;
			}
			set
			{
				this.worksheetReference = value;
			}
		}
	}
}
