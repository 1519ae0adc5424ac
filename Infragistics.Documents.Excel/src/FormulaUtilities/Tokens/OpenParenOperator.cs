/*
 * Represents the open parenthesis in a parsed formula as one shared token. It sits at the top of
 * operator precedence and prints as a bare opening bracket. Only the static Instance exists, built
 * through the private constructor. It has no dedicated visitor method, so all three Accept
 * overloads route to DefaultVisit, and a visitor that must treat the parenthesis specially has to
 * test for it there.
 */
using System;
using Infragistics.Documents.Excel.FormulaUtilities.Tokens;
using Infragistics.Documents.Excel.Serialization;

namespace Infragistics.Documents.Excel.FormulaUtilities.Tokens
{
	/// <summary>
	/// Defines the open paren '(' operator Ptg.
	/// </summary>
	/// <remarks>
	/// <para>See class <see cref="SingletonToken" /> for a description of singletons.</para>
	/// <para>
	/// This operator causes all operators that follow it to be evaluated before the operators
	/// that precede it, where "preceding" and "following" are defined by the <see cref="Precedence"/>
	/// of the operators.
	/// </para>
	/// </remarks>
	internal class OpenParenOperator : OperatorToken
	{
		/// <summary>
		/// The base constructor is the only place the class is set, because the override setter
		/// below discards every write.
		/// </summary>
		private OpenParenOperator() : base(TokenClass.Control) { }

		/// <summary>
		/// Created once during type initialization. Every open parenthesis in every formula refers
		/// to this object, so it must hold no per-formula state.
		/// </summary>
		public static readonly OpenParenOperator Instance = new OpenParenOperator();

		#region Overrides

		/// <summary>
		/// Causes the <see cref="FormulaTokenVisitor"/> to visit the item. 
		/// Corresponds to the Visitor design pattern. 
		/// </summary>
		/// <param name="visitor">The <see cref="FormulaTokenVisitor"/> being visited.</param>
		public override void Accept(FormulaTokenVisitor visitor)
		{
			// Uses DefaultVisit rather than a type-specific visit method, so a visitor sees this
			// token only through its fallback.
			visitor.DefaultVisit(this);
		}

		/// <summary>
		/// Causes the <see cref="FormulaTokenVisitor{TResult}"/> to visit the item.
		/// Corresponds to the Visitor design pattern.
		/// </summary>
		/// <typeparam name="TResult">
		/// The return type of the <see cref="FormulaTokenVisitor{TResult}.DefaultVisit(FormulaToken)"/> methods.
		/// </typeparam>
		/// <param name="visitor">The <see cref="FormulaTokenVisitor{TResult}"/> being visited.</param>
		/// <returns>The value returned by the <b>Visit</b> method of the <paramref name="visitor"/>.</returns>
		public override TResult Accept<TResult>(FormulaTokenVisitor<TResult> visitor)
		{
			// Returns whatever the visitor's fallback produces; no result is computed here.
			return visitor.DefaultVisit(this);
		}

		/// <summary>
		/// Causes the <see cref="FormulaTokenVisitor{TArgument, TResult}"/> to visit the item.
		/// Corresponds to the Visitor design pattern.
		/// </summary>
		/// <typeparam name="TArgument">
		/// The type of the parameter being passed to the <paramref name="visitor"/>.
		/// </typeparam>
		/// <typeparam name="TResult">
		/// The return type of the 
		/// <see cref="FormulaTokenVisitor{TArgument, TResult}.DefaultVisit(FormulaToken, TArgument)"/> methods.
		/// </typeparam>
		/// <param name="visitor">The <see cref="FormulaTokenVisitor{TResult}"/> being visited.</param>
		/// <param name="argument">An argument specific to the <paramref name="visitor"/>.</param>
		/// <returns>The value returned by the <b>Visit</b> method of the <paramref name="visitor"/>.</returns>
		public override TResult Accept<TArgument, TResult>(FormulaTokenVisitor<TArgument, TResult> visitor, TArgument argument)
		{
			// The argument is passed to the fallback unchanged.
			return visitor.DefaultVisit(this, argument);
		}

		/// <summary>
		/// Gets the precedence of the operator, with highest precedence 
		/// relative to the precedence of operators. 
		/// The returned value is in the range of 
		/// [<see cref="Int32.MinValue"/>, <see cref="Int32.MaxValue"/>].
		/// </summary>
		/// <remarks>
		/// <para>
		/// Operators (including function calls)
		/// that have a higher precedence are evaluated before the operators
		/// that have a lower precedence. Operators have
		/// default precedence values, but the use of parentheses changes
		/// the precedence. The open paren operator has the highest precedence.
		/// </para>
		/// </remarks>
		public override Int32 Precedence
		{
			// No Int32 value is larger, so a comparison by precedence never ranks another operator
			// above this one; another operator ties only if it also returns Int32.MaxValue.
			get { return Int32.MaxValue; }
		}

		/// <summary>
		/// Gets the <see cref="Token"/> for this token.
		/// </summary>
		public override Token Token
		{
			get { return (Token)(-1); }
		}

		/// <summary>
		/// Gets the <see cref="TokenClass" /> value that is a bit mask
		/// specifying the kind of operand this token is and how it
		/// relates to the other tokens in the same formula.
		/// </summary>
		/// <remarks>
		/// <para>The open parenthesis is of class <see cref="TokenClass.Control"/> and 
		/// does not allow that value to change to another <see cref="TokenClass"/>.
		/// </para>
		/// </remarks>
		public override TokenClass TokenClass
		{
			// Because every assignment is dropped, setting a class on this token in one formula
			// cannot change it in the other formulas that share Instance.
			set { /* Do nothing because this value cannot be changed. */ }
		}

		/// <summary>
		/// Returns the display string representation for this token.
		/// </summary>
		/// <param name="context">The <see cref="FormulaContext" /> of the <see cref="Formula"/> 
		/// to which this token belongs.</param>
		/// <param name="getFormulaStringInfo">Optional information used when the token is performing
		/// a complicated string conversion.</param>
		/// <returns>A representation of the operator.</returns>
		public override String ToString(FormulaContext context,
			ref GetFormulaStringInfo getFormulaStringInfo)
		{
			// Fixed text: neither the context nor the string info is read, so the output is the
			// same in every formula.
			return "(";
		}

		#endregion Overrides
	}
}
