/*
 * Represents a whitespace attribute in a formula: a count of characters and a WhitespaceType that
 * decides whether the printed token is spaces or line breaks. Create hands out shared instances
 * from a per-thread dictionary keyed by WhitespaceId, so an equal count and type on one thread
 * yield the same object. Visitors reach the token through the VisitAttrSpaceToken overloads, and
 * equivalence compares count and type after the base check. WhitespaceId supplies the key's
 * equality and hash so that the dictionary matches pairs by value.
 */
using System;
using System.Collections.Generic;
using Infragistics.Documents.Excel.FormulaUtilities.Tokens;
using Infragistics.Documents.Excel.Serialization;

namespace Infragistics.Documents.Excel.FormulaUtilities.Tokens
{
	/// <summary>
	/// This spreadsheet page formula token represents an Attribute (Attr) page formula token
	/// that specifies whitespace is to be introduced into the formula.
	/// </summary>
	internal class AttrSpaceToken : AttrTokenBase
	{
		#region Fields

		private byte numberOfWhitespaceChars;	// B (1 bytes)
		private WhitespaceType whitespaceType;	// 1 byte

		/// <summary>
		/// ThreadStatic gives each thread its own dictionary, so Create needs no locking. A field
		/// initializer would run on only one thread, so the dictionary is created lazily instead.
		/// </summary>
		[ThreadStatic]
		static Dictionary<WhitespaceId, AttrSpaceToken> _cachedWhitespace;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Leaves the count at 0 and the type at its default value; both can be filled in later
		/// through the setters.
		/// </summary>
		public AttrSpaceToken()
		{
		}

		/// <summary>
		/// Create uses this to build the instance it then caches.
		/// </summary>
		protected AttrSpaceToken(byte numberOfWhitespaceChars, WhitespaceType whitespaceType)
			: this()
		{
			this.numberOfWhitespaceChars = numberOfWhitespaceChars;
			this.whitespaceType = whitespaceType;
		}

		#endregion Constructors

		#region Methods

		public static AttrSpaceToken Create(byte numberOfWhitespaceChars, WhitespaceType whitespaceType)
		{
			// The first call on each thread finds null here and builds that thread's dictionary.
			if (_cachedWhitespace == null)
				_cachedWhitespace = new Dictionary<WhitespaceId, AttrSpaceToken>();

			var id = new WhitespaceId(whitespaceType, numberOfWhitespaceChars);

			AttrSpaceToken asp;
			// On a miss the new token is stored, so the next call with the same pair returns it;
			// Create(2, t) called twice on one thread gives one object. Because the instance is
			// shared, a change made through its setters is seen by every holder.
			if (!_cachedWhitespace.TryGetValue(id, out asp))
			{
				asp = new AttrSpaceToken(numberOfWhitespaceChars, whitespaceType);
				_cachedWhitespace[id] = asp;
			} 

			return asp;
		}

		/// <summary>
		/// Causes the <see cref="FormulaTokenVisitor"/> to visit the item. 
		/// Corresponds to the Visitor design pattern. 
		/// </summary>
		/// <param name="visitor">The <see cref="FormulaTokenVisitor"/> being visited.</param>
		public override void Accept(FormulaTokenVisitor visitor)
		{
			// Dispatches to the whitespace-specific visit rather than the default one.
			visitor.VisitAttrSpaceToken(this);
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
			return visitor.VisitAttrSpaceToken(this);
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
			return visitor.VisitAttrSpaceToken(this, argument);
		}

		/// <summary>
		/// Returns whether a token is equivalent to this token.
		/// Two whitespace tokens are equivalent if they have the same number
		/// of whitespace characters and the same whitespace type.
		/// </summary>
		/// <param name="sourceContext">The <see cref="FormulaContext" /> of the <see cref="Formula"/> 
		/// to which <b>this instance</b> belongs.</param>
		/// <param name="comparisonToken">The token to make a comparison with.</param>
		/// <param name="comparisonContext">The <see cref="FormulaContext" /> of the <see cref="Formula"/> 
		/// to which the <paramref name="comparisonToken"/> belongs.</param>
		/// <returns>True, if considered equivalent; otherwise, false.</returns>
		public override Boolean IsEquivalentTo(FormulaContext sourceContext, FormulaToken comparisonToken, FormulaContext comparisonContext)
		{
			if (false == base.IsEquivalentTo(sourceContext, comparisonToken, comparisonContext))
				return false;

			// Reached only after the base check succeeds; the cast throws if comparisonToken is
			// not an AttrSpaceToken.
			AttrSpaceToken attrSpaceToken = (AttrSpaceToken)comparisonToken;

			return this.numberOfWhitespaceChars == attrSpaceToken.numberOfWhitespaceChars &&
				this.whitespaceType == attrSpaceToken.whitespaceType;
		}

		/// <summary>
		/// Returns the display string representation for this token.
		/// </summary>
		/// <param name="context">The <see cref="FormulaContext" /> of the <see cref="Formula"/> 
		/// to which this token belongs.</param>
		/// <param name="getFormulaStringInfo">Optional information used when the token is performing
		/// a complicated string conversion.</param>
		/// <returns>Returns a <b>String</b> representation that would appear in (or when converted to a <b>String</b>
		/// would appear in if part of) the formula (as if the token was 'evaluated' 
		/// before being added to the collection of string values being joined).</returns>
		public override string ToString(FormulaContext context, ref GetFormulaStringInfo getFormulaStringInfo)
		{
			// The four space kinds print spaces and any other type prints line feeds. For example,
			// a count of 3 with SpacesBeforeNextToken gives three spaces, a count of 2 with
			// another type gives two line feeds, and a count of 0 gives an empty string either
			// way.
			switch (this.whitespaceType)
			{
				case WhitespaceType.SpacesBeforeNextToken:
				case WhitespaceType.SpacesBeforeOpeningParens:
				case WhitespaceType.SpacesBeforeClosingParens:
				case WhitespaceType.SpacesFollowEqualitySign:
					return new String(' ', this.numberOfWhitespaceChars);
				default: 
					return new String('\n', this.numberOfWhitespaceChars);
			}
		}

		#endregion Methods

		#region Properties

		/// <summary>
		/// Gets the type of the attribute token.
		/// </summary>
		public override AttrType Type
		{
			get { return AttrType.Space; }
		}

		public byte NumberOfWhitespaceChars
		{
			get { return this.numberOfWhitespaceChars; }
			set { this.numberOfWhitespaceChars = value; }
		} 

		public WhitespaceType WhitespaceType
		{
			get { return this.whitespaceType; }
			set { this.whitespaceType = value; }
		}

		#endregion Properties
	}

	/// <summary>
	/// Value key for the cache that pairs type and count; the dictionary relies on the two
	/// overrides below to compare keys by value.
	/// </summary>
	struct WhitespaceId
	{
		readonly byte NumberOfWhitespaceChars;
		readonly WhitespaceType WhitespaceType;

		public WhitespaceId(WhitespaceType whitespaceType, byte numberOfWhitespaceChars)
		{
			this.NumberOfWhitespaceChars = numberOfWhitespaceChars;
			this.WhitespaceType = whitespaceType;
		}

		public override bool Equals(object obj)
		{
			// The nullable as-cast has no value for null or for any other type, and such an object
			// compares unequal.
			var id = obj as WhitespaceId?;

			if (!id.HasValue)
				return false;

			return id.Value.NumberOfWhitespaceChars == this.NumberOfWhitespaceChars && id.Value.WhitespaceType == this.WhitespaceType;
		}

		public override int GetHashCode()
		{
			// The count fills bits 8 to 15 and the type's byte value fills bits 0 to 7, so a count
			// of 3 hashes to 768 plus that byte. Pairs whose types differ in the low byte always
			// get different hashes.
			return (this.NumberOfWhitespaceChars << 8) | (byte)this.WhitespaceType;
		}
	}
}
