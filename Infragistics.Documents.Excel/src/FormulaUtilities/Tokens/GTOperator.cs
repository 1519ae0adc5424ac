/*
 * Greater-than operator token, shared as two singletons: one of the value class and one of the
 * array class. The private constructor means no other instances exist. Its text is always ">"
 * whatever the context.
 */
using System;
using Infragistics.Documents.Excel.Serialization;


namespace Infragistics.Documents.Excel.FormulaUtilities.Tokens
{
	internal class GTOperator : BinaryOperatorToken
	{
		#region Private Constructors

		private GTOperator( TokenClass tokenClass )
			: base( tokenClass )
		{
		}

		#endregion

		#region Public Statics

		/// <summary>
		/// Callers pick the instance that matches the token class they need, because the class of a
		/// singleton can't be changed.
		/// </summary>
		public static readonly GTOperator Instance = new GTOperator( TokenClass.Value );
		public static readonly GTOperator InstanceArrayClass = new GTOperator( TokenClass.Array );

		#endregion

		#region Public Properties

		public override int Precedence
		{
			get
			{
				return 8;
			}
		}

		public override Token Token
		{
			get
			{
				return Token.GT;
			}
		}

		public override TokenClass TokenClass
		{
			// Setting the token class on this singleton would mix it up with other singletons
			set
			{
			}
		}

		#endregion

		#region Public Methods

		public override string ToString( FormulaContext context, ref GetFormulaStringInfo getFormulaStringInfo )
		{
			// The symbol doesn't depend on the context or the string info.
			return ">";
		}

		#endregion
	}
}
