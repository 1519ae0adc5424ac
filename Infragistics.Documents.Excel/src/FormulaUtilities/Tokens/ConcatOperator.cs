/*
 * The text-join operator token of formulas, written as "&". Only two shared instances exist, one
 * of value class and one of array class. The TokenClass setter ignores assignments, so neither
 * shared instance can be changed.
 */
#region Using directives

using System;
using Infragistics.Documents.Excel.Serialization;

#endregion // Using directives

namespace Infragistics.Documents.Excel.FormulaUtilities.Tokens
{
	#region ConcatOperator class

	internal class ConcatOperator : BinaryOperatorToken
	{
		#region Static Variables

		public static readonly ConcatOperator Instance = new ConcatOperator( TokenClass.Value );
		/// <summary>
		/// Callers that need array class use this instance, because the token class of Instance
		/// can't be switched.
		/// </summary>
		public static readonly ConcatOperator InstanceArrayClass = new ConcatOperator( TokenClass.Array );

		#endregion // Static Variables

		#region Constructor

		private ConcatOperator( TokenClass tokenClass )
			: base( tokenClass )
		{
		}

		#endregion // Constructor

		#region Methods

		#region ToString

		/// <summary>
		/// Every instance prints the same symbol, whatever the context.
		/// </summary>
		public override string ToString( FormulaContext context, ref GetFormulaStringInfo getFormulaStringInfo )
		{
			return "&";
		}

		#endregion // ToString

		#endregion // Methods

		#region Properties

		#region Precedence

		public override int Precedence
		{
			get { return 7; }
		}

		#endregion // Precedence

		#region Token

		public override Token Token
		{
			get { return Token.Concat; }
		}

		#endregion // Token

		#region TokenClass

		// The token class of the shared instances cannot be changed.
		public override TokenClass TokenClass
		{
			set { }
		}

		#endregion // TokenClass

		#endregion // Properties
	}

	#endregion // ConcatOperator class
}
