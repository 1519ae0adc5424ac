/*
 * Turns the instruction text of one field into a Field object. Parse creates a one-shot parser
 * whose constructor reads the first token. From then on the parser keeps exactly one token of
 * lookahead in _currentToken and moves _currentPosition through _fieldText as each token is
 * consumed. Each time the caller advances, it chooses one of three lexer states: Default
 * recognizes the upper-case field keywords, operators, numbers and switches;
 * ArgumentOrSwitchExpectedNext only splits words, quotes and switches; IsInQuotedString collects
 * raw text up to a closing quote. TryParseFieldType picks the field object from the first token,
 * and TryParseSwitches then feeds the switches that follow into that object.
 */
using System;
using System.Text;
using Infragistics.Documents.Core;

namespace Infragistics.Documents.OfficeOpenXml.Word
{
    /// <summary>
    /// Each instance parses one string once and is never reset, and the constructor is private, so
    /// the static Parse is the only way in. The TryParse methods expect _currentToken to hold the
    /// next unconsumed token on entry. They leave it holding the first token they did not use, so
    /// the calls can be chained in order without reading any text twice.
    /// </summary>
    internal sealed class FieldParser
    {
        #region Fields

        /// <summary>
        /// Index of the next character the lexer will read. It runs from 0 up to _fieldText.Length
        /// and equals the length once the text is used up. Every lexer helper advances it, and
        /// several of them save and restore it to back out of a partial match.
        /// </summary>
        private int _currentPosition;
        /// <summary>
        /// One-token lookahead: the token read most recently but not yet consumed by the parsing
        /// methods. Only the constructor and TryConsumeCurrentToken change it, and
        /// TryConsumeCurrentToken is where the lexer state for the following token is chosen.
        /// </summary>
        private Token _currentToken;
        /// <summary>
        /// The whole instruction text being parsed. Most tokens take their text as a slice of it;
        /// quoted strings are the exception, because they are rebuilt with their escape backslashes
        /// removed.
        /// </summary>
        private readonly string _fieldText;

        #endregion // Fields

        #region Constructor

        /// <summary>
        /// Stores the text and primes the lookahead, so the parsing methods can inspect
        /// _currentToken at once. The text must not be null, because reading the first token reads
        /// its Length. An empty or all-whitespace text leaves a Null token, which TryParseFieldType
        /// rejects.
        /// </summary>
        private FieldParser(string fieldText)
        {
            _fieldText = fieldText;
            // The first token is read in Default state because only that state recognizes field
            // keywords such as HYPERLINK.
            _currentToken = GetNextToken(LexerState.Default);
        }

        #endregion // Constructor

        #region Private Methods

        /// <summary>
        /// Returns the characters consumed since startPosition, which is the raw text of the token
        /// just scanned. For example, with startPosition 0 and _currentPosition 9 after reading
        /// HYPERLINK, it returns that nine-letter word.
        /// </summary>
        private string GetCurrentTextStartingAt(int startPosition)
        {
            return _fieldText.Substring(startPosition, _currentPosition - startPosition);
        }

        /// <summary>
        /// Skips whatever the given state treats as insignificant, then hands off to the scanner
        /// for that state. The state comes from the caller rather than from a field, so the same
        /// characters can be read as a keyword or as plain text depending on what the parser
        /// expects next.
        /// </summary>
        private Token GetNextToken(LexerState currentState)
        {
            // In Default and ArgumentOrSwitchExpectedNext this skips tab, LF, CR and space. In
            // IsInQuotedString it skips nothing, so leading spaces inside quotes stay part of the
            // text.
            MovePastInsignificantContent(currentState);

            switch (currentState)
            {
                case LexerState.Default:
                    return GetNextTokenDefault();
                case LexerState.ArgumentOrSwitchExpectedNext:
                    return GetNextTokenArgumentOrSwitchExpectedNext();
                case LexerState.IsInQuotedString:
                    return GetNextTokenIsInQuotedString();
                // An unknown state yields the Null token, which no parsing method accepts, so
                // parsing stops there.
                default:
                    return new Token();
            }
        }

        /// <summary>
        /// Scans the token after a keyword or switch, where an argument or another switch may
        /// follow. Unlike Default it does not look for keywords, so an unquoted argument such as
        /// PAGE comes back as TextOrIdentifier rather than as the PAGE keyword. It recognizes an
        /// opening quote, the three formatting switch starts, a field-specific switch, or a run of
        /// non-whitespace characters.
        /// </summary>
        private Token GetNextTokenArgumentOrSwitchExpectedNext()
        {
            // startPosition marks the token's first character for GetCurrentTextStartingAt; any
            // whitespace before it has already been skipped.
            int startPosition = _currentPosition;

            char nextChar = ReadNextChar();
            switch (nextChar)
            {
                // Only the opening quote is returned here. The caller then switches to
                // IsInQuotedString to read the quoted text.
                case '\"':
                    return new Token(TokenType.DoubleQuote, GetCurrentTextStartingAt(startPosition));
                // A backslash starts a switch, and the second character decides which kind. For \#
                // the token text is the two characters backslash and hash.
                case '\\':
                    char nextNextChar = ReadNextChar();
                    switch (nextNextChar)
                    {
                        case '#':
                            return new Token(TokenType.NumericFormattingSwitchStart, GetCurrentTextStartingAt(startPosition));
                        case '*':
                            return new Token(TokenType.GeneralFormattingSwitchStart, GetCurrentTextStartingAt(startPosition));
                        case '@':
                            return new Token(TokenType.DateAndTimeFormattingSwitchStart, GetCurrentTextStartingAt(startPosition));
                        default:
                            // Any other printable, non-whitespace character makes a field-specific
                            // switch. Its token text runs from the backslash to the next
                            // whitespace or non-character. For example, \l followed by a space
                            // gives the token text \l, and TryParseFieldSpecificSwitch later drops
                            // the backslash.
                            if (IsWhitespace(nextNextChar) == false && IsCharacter(nextNextChar))
                            {
                                while (_currentPosition < _fieldText.Length && IsWhitespace(_fieldText[_currentPosition]) == false && IsCharacter(_fieldText[_currentPosition]))
                                {
                                    ++_currentPosition;
                                }

                                return new Token(TokenType.FieldSpecificSwitchStart, GetCurrentTextStartingAt(startPosition));
                            }
                            break;
                    }
                    break;
            }

            // Any other valid character starts a plain word, which runs to the next whitespace or
            // non-character. Quotes and backslashes inside the run do not end it.
            if (IsWhitespace(nextChar) == false && IsCharacter(nextChar))
            {
                while (_currentPosition < _fieldText.Length && IsWhitespace(_fieldText[_currentPosition]) == false && IsCharacter(_fieldText[_currentPosition]))
                {
                    ++_currentPosition;
                }

                return new Token(TokenType.TextOrIdentifier, GetCurrentTextStartingAt(startPosition));
            }

            // Reached at the end of the text or on a character outside the accepted ranges. At the
            // end, ReadNextChar returns the zero char, which IsCharacter rejects. The Null token
            // stops every parsing loop.
            return new Token();
        }

        /// <summary>
        /// Scans one token in Default state. Upper-case keywords are matched with a hand-written
        /// prefix tree: each level reads one character with ReadNextChar and branches on it. The
        /// tail is then checked with MovePastRemainingText, or, where several keywords share a
        /// prefix, with MovePastText followed by alternative tails. Matching is case-sensitive, so
        /// lower-case names are never keywords. When no branch returns, the consumed characters are
        /// not given back; the word scan at the end still slices from startPosition, so the whole
        /// run becomes one TextOrIdentifier token.
        /// </summary>
        private Token GetNextTokenDefault()
        {
            int startPosition = _currentPosition;

            // startChar is kept because the word scan at the end tests it to decide whether the
            // token is a word at all.
            char startChar = ReadNextChar();
            switch (startChar)
            {
                // Keywords ending in an open parenthesis are formula functions. They pass true for
                // allowTextAfter because the parenthesis already marks the end of the name, and
                // the parenthesis becomes part of the token text.
                case 'A':
                    {
                        char secondChar = ReadNextChar();
                        switch (secondChar)
                        {
                            case 'B':
                                // Worked example: for ABS(2) the scanner reads A and B, then
                                // matches S and the parenthesis. It returns ABSFunc with text ABS(
                                // and leaves _currentPosition at the 2.
                                if (MovePastRemainingText("S(", true))
                                    return new Token(TokenType.ABSFunc, GetCurrentTextStartingAt(startPosition));
                                break;
                            // No keyword is matched for these second letters, so control leaves
                            // the switch and the run is scanned as a plain word.
                            case 'C':
                            case 'T':
                                break;
                            case 'D':
                                {
                                    char nextThirdChar = ReadNextChar();
                                    switch (nextThirdChar)
                                    {
                                        case 'D':
                                            if (MovePastRemainingText("RESSBLOCK", false))
                                                return new Token(TokenType.ADDRESSBLOCK, GetCurrentTextStartingAt(startPosition));
                                            break;
                                        case 'V':
                                            if (MovePastRemainingText("ANCE", false))
                                                return new Token(TokenType.ADVANCE, GetCurrentTextStartingAt(startPosition));
                                            break;
                                        default:
                                            break;
                                    }

                                    break;
                                }
                            case 'N':
                                if (MovePastRemainingText("D(", true))
                                    return new Token(TokenType.ANDFunc, GetCurrentTextStartingAt(startPosition));
                                break;
                            case 'S':
                                if (MovePastRemainingText("K", false))
                                    return new Token(TokenType.ASK, GetCurrentTextStartingAt(startPosition));
                                break;
                            case 'U':
                                {
                                    char nextThirdChar = ReadNextChar();
                                    if (nextThirdChar == 'T')
                                    {
                                        char nextFourthChar = ReadNextChar();
                                        switch (nextFourthChar)
                                        {
                                            case 'H':
                                                if (MovePastRemainingText("OR", false))
                                                    return new Token(TokenType.AUTHOR, GetCurrentTextStartingAt(startPosition));
                                                break;
                                            case 'O':
                                                // AUTOTEXT and AUTOTEXTLIST share a prefix, so TEXT
                                                // is consumed first and then the tails are compared.
                                                // The empty tail consumes nothing and succeeds only
                                                // when no letter follows, so AUTOTEXT is returned
                                                // only when the word ends right after TEXT.
                                                if (MovePastText("TEXT"))
                                                {
                                                    if (MovePastRemainingText("LIST", false))
                                                    {
                                                        return new Token(TokenType.AUTOTEXTLIST, GetCurrentTextStartingAt(startPosition));
                                                    }
                                                    else if (MovePastRemainingText("", false))
                                                    {
                                                        return new Token(TokenType.AUTOTEXT, GetCurrentTextStartingAt(startPosition));
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                    break;
                                }

                            case 'V':
                                if (MovePastRemainingText("ERAGE(", true))
                                    return new Token(TokenType.AVERAGEFunc, GetCurrentTextStartingAt(startPosition));
                                break;
                        }

                        break;
                    }
                case 'B':
                    {
                        char nextSecondChar = ReadNextChar();
                        switch (nextSecondChar)
                        {
                            case 'I':
                                if (MovePastRemainingText("BLIOGRAPHY", false))
                                    return new Token(TokenType.BIBLIOGRAPHY, GetCurrentTextStartingAt(startPosition));
                                break;
                            case 'Y':
                                if (MovePastRemainingText("TES", false))
                                    return new Token(TokenType.BYTES, GetCurrentTextStartingAt(startPosition));
                                break;
                        }
                        break;
                    }
                // The C branch covers keywords that share one or two leading letters, such as
                // COMMENTS, COMPANY, COMPARE and COUNT(. Each extra level reads one more character
                // before the tails are compared.
                case 'C':
                    switch (ReadNextChar())
                    {
                        case 'A':
                            if (MovePastRemainingText("TEGORY", false))
                                return new Token(TokenType.CATEGORY, GetCurrentTextStartingAt(startPosition));
                            break;
                        case 'H':
                            if (MovePastText("ARACTERS"))
                            {
                                if (MovePastRemainingText("WITHSPACES", false))
                                {
                                    return new Token(TokenType.CHARACTERSWITHSPACES, GetCurrentTextStartingAt(startPosition));
                                }
                                else if (MovePastRemainingText("", false))
                                {
                                    return new Token(TokenType.CHARACTERS, GetCurrentTextStartingAt(startPosition));
                                }
                            }
                            break;
                        case 'I':
                            if (MovePastRemainingText("TATION", false))
                                return new Token(TokenType.CITATION, GetCurrentTextStartingAt(startPosition));
                            break;
                        case 'O':
                            char thirdChar = ReadNextChar();
                            switch (thirdChar)
                            {
                                case 'M':
                                    char fourthChar = ReadNextChar();
                                    switch (fourthChar)
                                    {
                                        case 'M':
                                            if (MovePastRemainingText("ENTS", false))
                                                return new Token(TokenType.COMMENTS, GetCurrentTextStartingAt(startPosition));
                                            break;
                                        case 'P':
                                            // After COMP and A, the tails NY and RE are tried in
                                            // turn. With COMPARE, the NY test fails on its first
                                            // character and restores the position, so RE then
                                            // matches and the token is COMPARE.
                                            if (MovePastText("A"))
                                            {
                                                if (MovePastRemainingText("NY", false))
                                                {
                                                    return new Token(TokenType.COMPANY, GetCurrentTextStartingAt(startPosition));
                                                }
                                                else if (MovePastRemainingText("RE", false))
                                                {
                                                    return new Token(TokenType.COMPARE, GetCurrentTextStartingAt(startPosition));
                                                }
                                            }
                                            break;
                                    }
                                    break;
                                case 'U':
                                    if (MovePastRemainingText("NT(", true))
                                        return new Token(TokenType.COUNTFunc, GetCurrentTextStartingAt(startPosition));
                                    break;
                            }

                            break;
                        case 'R':
                            if (MovePastText("EATE"))
                            {
                                if (MovePastRemainingText("DATE", false))
                                {
                                    return new Token(TokenType.CREATEDATE, GetCurrentTextStartingAt(startPosition));
                                }
                                else if (MovePastRemainingText("TIME", false))
                                {
                                    return new Token(TokenType.CREATETIME, GetCurrentTextStartingAt(startPosition));
                                }
                            }
                            break;
                    }
                    break;
                case 'D':
                    {
                        char nextSecondChar = ReadNextChar();
                        switch (nextSecondChar)
                        {
                            case 'A':
                                // DATABASE and DATE share DAT. The tail ABASE is tried first; for
                                // DATE it fails on its first character and restores the position,
                                // so E can match.
                                if (MovePastText("T"))
                                {
                                    if (MovePastRemainingText("ABASE", false))
                                    {
                                        return new Token(TokenType.DATABASE, GetCurrentTextStartingAt(startPosition));
                                    }
                                    else if (MovePastRemainingText("E", false))
                                    {
                                        return new Token(TokenType.DATE, GetCurrentTextStartingAt(startPosition));
                                    }
                                }
                                break;
                            case 'E':
                                if (MovePastRemainingText("FINED(", true))
                                    return new Token(TokenType.DEFINEDFunc, GetCurrentTextStartingAt(startPosition));
                                break;
                            case 'O':
                                if (MovePastText("C"))
                                {
                                    if (MovePastRemainingText("PROPERTY", false))
                                    {
                                        return new Token(TokenType.DOCPROPERTY, GetCurrentTextStartingAt(startPosition));
                                    }
                                    else if (MovePastRemainingText("VARIABLE", false))
                                    {
                                        return new Token(TokenType.DOCVARIABLE, GetCurrentTextStartingAt(startPosition));
                                    }
                                }
                                break;
                        }
                        break;
                    }
                case 'E':
                    if (MovePastRemainingText("DITTIME", false))
                        return new Token(TokenType.EDITTIME, GetCurrentTextStartingAt(startPosition));
                    break;
                case 'F':
                    {
                        char nextSecondChar = ReadNextChar();
                        switch (nextSecondChar)
                        {
                            case 'A':
                                if (MovePastRemainingText("LSE", false))
                                    return new Token(TokenType.FALSE, GetCurrentTextStartingAt(startPosition));
                                break;
                            case 'I':
                                // The L and the E are checked one at a time. For FILLIN, L matches
                                // but E fails against the second L, and that failure restores only
                                // to just after the first L. The FILLIN test therefore compares
                                // LIN against the remaining text and succeeds. For FIX, L fails,
                                // and the FILLIN test also fails on the X.
                                if (MovePastText("L") && MovePastText("E"))
                                {
                                    if (MovePastRemainingText("NAME", false))
                                    {
                                        return new Token(TokenType.FILENAME, GetCurrentTextStartingAt(startPosition));
                                    }
                                    else if (MovePastRemainingText("SIZE", false))
                                    {
                                        return new Token(TokenType.FILESIZE, GetCurrentTextStartingAt(startPosition));
                                    }
                                }
                                else if (MovePastRemainingText("LIN", false))
                                {
                                    return new Token(TokenType.FILLIN, GetCurrentTextStartingAt(startPosition));
                                }
                                break;
                            case 'O':
                                if (MovePastText("RM"))
                                {
                                    if (MovePastRemainingText("CHECKBOX", false))
                                    {
                                        return new Token(TokenType.FORMCHECKBOX, GetCurrentTextStartingAt(startPosition));
                                    }
                                    else if (MovePastRemainingText("DROPDOWN", false))
                                    {
                                        return new Token(TokenType.FORMDROPDOWN, GetCurrentTextStartingAt(startPosition));
                                    }
                                    else if (MovePastRemainingText("TEXT", false))
                                    {
                                        return new Token(TokenType.FORMTEXT, GetCurrentTextStartingAt(startPosition));
                                    }
                                }
                                break;
                        }
                        break;
                    }
                case 'G':
                    {
                        char nextSecondChar = ReadNextChar();
                        switch (nextSecondChar)
                        {
                            case 'O':
                                if (MovePastRemainingText("TOBUTTON", false))
                                    return new Token(TokenType.GOTOBUTTON, GetCurrentTextStartingAt(startPosition));
                                break;
                            case 'R':
                                if (MovePastRemainingText("EETINGLINE", false))
                                    return new Token(TokenType.GREETINGLINE, GetCurrentTextStartingAt(startPosition));
                                break;
                        }
                        break;
                    }
                case 'H':
                    // HYPERLINK is consumed as a whole before choosing between HYPERLINKBASE and
                    // HYPERLINK. The plain form is accepted only when no letter follows, so
                    // HYPERLINKS becomes a word rather than the keyword.
                    if (MovePastText("YPERLINK"))
                    {
                        if (MovePastRemainingText("BASE", false))
                        {
                            return new Token(TokenType.HYPERLINKBASE, GetCurrentTextStartingAt(startPosition));
                        }
                        else if (MovePastRemainingText("", false))
                        {
                            return new Token(TokenType.HYPERLINK, GetCurrentTextStartingAt(startPosition));
                        }
                    }
                    break;
                case 'I':
                    {
                        char nextSecondChar = ReadNextChar();
                        switch (nextSecondChar)
                        {
                            // IF has only two letters, so only the check that no letter follows
                            // remains. WELTADOR, for example, falls through to the word scan and
                            // becomes one word.
                            case 'F':
                                if (MovePastRemainingText("", false))
                                    return new Token(TokenType.IF, GetCurrentTextStartingAt(startPosition));
                                break;
                            case 'N':
                                char nextThirdChar = ReadNextChar();
                                switch (nextThirdChar)
                                {
                                    case 'C':
                                        if (MovePastText("LUDE"))
                                        {
                                            if (MovePastRemainingText("PICTURE", false))
                                            {
                                                return new Token(TokenType.INCLUDEPICTURE, GetCurrentTextStartingAt(startPosition));
                                            }
                                            else if (MovePastRemainingText("TEXT", false))
                                            {
                                                return new Token(TokenType.INCLUDETEXT, GetCurrentTextStartingAt(startPosition));
                                            }
                                        }
                                        break;
                                    case 'D':
                                        if (MovePastRemainingText("EX", false))
                                            return new Token(TokenType.INDEX, GetCurrentTextStartingAt(startPosition));
                                        break;
                                    case 'T':
                                        // INT( reuses the IN prefix already read, and the function
                                        // form keeps its parenthesis in the token text.
                                        if (MovePastRemainingText("(", true))
                                            return new Token(TokenType.INTFunc, GetCurrentTextStartingAt(startPosition));
                                        break;
                                }

                                break;
                        }
                        break;
                    }
                case 'K':
                    if (MovePastRemainingText("EYWORDS", false))
                        return new Token(TokenType.KEYWORDS, GetCurrentTextStartingAt(startPosition));
                    break;
                case 'L':
                    {
                        char nextSecondChar = ReadNextChar();
                        switch (nextSecondChar)
                        {
                            case 'A':
                                if (MovePastText("ST"))
                                {
                                    // LASTSAVEDBY and LASTSAVEDTIME share LASTSAVED, while
                                    // LASTPRINTED shares only LAST. If SAVED does not match,
                                    // MovePastText restores to just after LAST, so PRINTED is
                                    // compared from there.
                                    if (MovePastText("SAVED"))
                                    {
                                        if (MovePastRemainingText("BY", false))
                                        {
                                            return new Token(TokenType.LASTSAVEDBY, GetCurrentTextStartingAt(startPosition));
                                        }
                                        else if (MovePastRemainingText("TIME", false))
                                        {
                                            return new Token(TokenType.LASTSAVEDTIME, GetCurrentTextStartingAt(startPosition));
                                        }
                                    }
                                    else if (MovePastRemainingText("PRINTED", false))
                                    {
                                        return new Token(TokenType.LASTPRINTED, GetCurrentTextStartingAt(startPosition));
                                    }
                                }
                                break;
                            case 'I':
                                char nextThirdChar = ReadNextChar();
                                switch (nextThirdChar)
                                {
                                    case 'N':
                                        char fourthChar = ReadNextChar();
                                        switch (fourthChar)
                                        {
                                            case 'E':
                                                if (MovePastRemainingText("S", false))
                                                    return new Token(TokenType.LINES, GetCurrentTextStartingAt(startPosition));
                                                break;
                                            case 'K':
                                                // LINK is complete once its fourth letter K is read,
                                                // so only the check that no letter follows remains;
                                                // LINES was already split off at that fourth
                                                // character.
                                                if (MovePastRemainingText("", false))
                                                    return new Token(TokenType.LINK, GetCurrentTextStartingAt(startPosition));
                                                break;
                                        }
                                        break;
                                    case 'S':
                                        if (MovePastRemainingText("TNUM", false))
                                            return new Token(TokenType.LISTNUM, GetCurrentTextStartingAt(startPosition));
                                        break;
                                }

                                break;
                        }
                        break;
                    }
                case 'M':
                    {
                        char nextSecondChar = ReadNextChar();
                        switch (nextSecondChar)
                        {
                            case 'A':
                                char thirdChar = ReadNextChar();
                                switch (thirdChar)
                                {
                                    case 'C':
                                        if (MovePastRemainingText("ROBUTTON", false))
                                            return new Token(TokenType.MACROBUTTON, GetCurrentTextStartingAt(startPosition));
                                        break;
                                    case 'N':
                                        if (MovePastRemainingText("AGER", false))
                                            return new Token(TokenType.MANAGER, GetCurrentTextStartingAt(startPosition));
                                        break;
                                    case 'X':
                                        if (MovePastRemainingText("(", true))
                                            return new Token(TokenType.MAXFunc, GetCurrentTextStartingAt(startPosition));
                                        break;
                                }
                                break;
                            case 'E':
                                if (MovePastText("RGE"))
                                {
                                    if (MovePastRemainingText("FIELD", false))
                                    {
                                        return new Token(TokenType.MERGEFIELD, GetCurrentTextStartingAt(startPosition));
                                    }
                                    else if (MovePastRemainingText("REC", false))
                                    {
                                        return new Token(TokenType.MERGEREC, GetCurrentTextStartingAt(startPosition));
                                    }
                                    else if (MovePastRemainingText("SEQ", false))
                                    {
                                        return new Token(TokenType.MERGESEQ, GetCurrentTextStartingAt(startPosition));
                                    }
                                }
                                break;
                            case 'I':
                                if (MovePastRemainingText("N(", true))
                                    return new Token(TokenType.MINFunc, GetCurrentTextStartingAt(startPosition));
                                break;
                            case 'O':
                                if (MovePastRemainingText("D(", true))
                                    return new Token(TokenType.MODFunc, GetCurrentTextStartingAt(startPosition));
                                break;
                        }
                        break;
                    }
                case 'N':
                    {
                        char nextSecondChar = ReadNextChar();
                        switch (nextSecondChar)
                        {
                            case 'A':
                                if (MovePastRemainingText("MEOFAPPLICATION", false))
                                    return new Token(TokenType.NAMEOFAPPLICATION, GetCurrentTextStartingAt(startPosition));
                                break;
                            case 'E':
                                if (MovePastText("XT"))
                                {
                                    if (MovePastRemainingText("IF", false))
                                    {
                                        return new Token(TokenType.NEXTIF, GetCurrentTextStartingAt(startPosition));
                                    }
                                    else if (MovePastRemainingText("", false))
                                    {
                                        return new Token(TokenType.NEXT, GetCurrentTextStartingAt(startPosition));
                                    }
                                }
                                break;
                            case 'O':
                                if (MovePastText("T"))
                                {
                                    if (MovePastRemainingText("EREF", false))
                                    {
                                        return new Token(TokenType.NOTEREF, GetCurrentTextStartingAt(startPosition));
                                    }
                                    else if (MovePastRemainingText("(", true))
                                    {
                                        return new Token(TokenType.NOTFunc, GetCurrentTextStartingAt(startPosition));
                                    }
                                }
                                break;
                            case 'U':
                                if (MovePastText("M"))
                                {
                                    if (MovePastRemainingText("CHARS", false))
                                    {
                                        return new Token(TokenType.NUMCHARS, GetCurrentTextStartingAt(startPosition));
                                    }
                                    else if (MovePastRemainingText("PAGES", false))
                                    {
                                        return new Token(TokenType.NUMPAGES, GetCurrentTextStartingAt(startPosition));
                                    }
                                    else if (MovePastRemainingText("WORDS", false))
                                    {
                                        return new Token(TokenType.NUMWORDS, GetCurrentTextStartingAt(startPosition));
                                    }
                                }
                                break;
                        }
                        break;
                    }
                case 'O':
                    {
                        char nextSecondChar = ReadNextChar();
                        switch (nextSecondChar)
                        {
                            case 'D':
                                if (MovePastRemainingText("MADOCID", false))
                                    return new Token(TokenType.ODMADOCID, GetCurrentTextStartingAt(startPosition));
                                break;
                            case 'R':
                                if (MovePastRemainingText("(", true))
                                    return new Token(TokenType.ORFunc, GetCurrentTextStartingAt(startPosition));
                                break;
                        }
                        break;
                    }
                case 'P':
                    {
                        char nextSecondChar = ReadNextChar();
                        switch (nextSecondChar)
                        {
                            case 'A':
                                {
                                    char thirdChar = ReadNextChar();
                                    switch (thirdChar)
                                    {
                                        case 'G':
                                            // PAGEREF, PAGES and PAGE share PAGE. For PAGES, the
                                            // REF test fails on R and restores, then S matches
                                            // with nothing after it. The empty tail comes last and
                                            // accepts PAGE only when the word ends there.
                                            if (MovePastText("E"))
                                            {
                                                if (MovePastRemainingText("REF", false))
                                                {
                                                    return new Token(TokenType.PAGEREF, GetCurrentTextStartingAt(startPosition));
                                                }
                                                else if (MovePastRemainingText("S", false))
                                                {
                                                    return new Token(TokenType.PAGES, GetCurrentTextStartingAt(startPosition));
                                                }
                                                else if (MovePastRemainingText("", false))
                                                {
                                                    return new Token(TokenType.PAGE, GetCurrentTextStartingAt(startPosition));
                                                }
                                            }
                                            break;
                                        case 'R':
                                            if (MovePastRemainingText("AGRAPHS", false))
                                                return new Token(TokenType.PARAGRAPHS, GetCurrentTextStartingAt(startPosition));
                                            break;
                                    }
                                    break;
                                }
                            case 'R':
                                {
                                    char thirdChar = ReadNextChar();
                                    switch (thirdChar)
                                    {
                                        case 'I':
                                            char fourthChar = ReadNextChar();
                                            switch (fourthChar)
                                            {
                                                case 'N':
                                                    if (MovePastText("T"))
                                                    {
                                                        if (MovePastRemainingText("DATE", false))
                                                        {
                                                            return new Token(TokenType.PRINTDATE, GetCurrentTextStartingAt(startPosition));
                                                        }
                                                        else if (MovePastRemainingText("", false))
                                                        {
                                                            return new Token(TokenType.PRINT, GetCurrentTextStartingAt(startPosition));
                                                        }
                                                    }
                                                    break;
                                                case 'V':
                                                    if (MovePastRemainingText("ATE", false))
                                                        return new Token(TokenType.PRIVATE, GetCurrentTextStartingAt(startPosition));
                                                    break;
                                            }
                                            break;
                                        case 'O':
                                            if (MovePastRemainingText("DUCT(", true))
                                                return new Token(TokenType.PRODUCTFunc, GetCurrentTextStartingAt(startPosition));
                                            break;
                                    }

                                    break;
                                }
                        }
                        break;
                    }
                case 'Q':
                    if (MovePastRemainingText("UOTE", false))
                        return new Token(TokenType.QUOTE, GetCurrentTextStartingAt(startPosition));
                    break;
                case 'R':
                    {
                        char nextSecondChar = ReadNextChar();
                        switch (nextSecondChar)
                        {
                            case 'D':
                                if (MovePastRemainingText("", false))
                                    return new Token(TokenType.RD, GetCurrentTextStartingAt(startPosition));
                                break;
                            case 'E':
                                char thirdChar = ReadNextChar();
                                switch (thirdChar)
                                {
                                    case 'F':
                                        if (MovePastRemainingText("", false))
                                            return new Token(TokenType.REF, GetCurrentTextStartingAt(startPosition));
                                        break;
                                    case 'V':
                                        if (MovePastRemainingText("ISIONNUMBER", false))
                                        {
                                            return new Token(TokenType.REVISIONNUMBER, GetCurrentTextStartingAt(startPosition));
                                        }
                                        else if (MovePastRemainingText("NUM", false))
                                        {
                                            return new Token(TokenType.REVNUM, GetCurrentTextStartingAt(startPosition));
                                        }
                                        break;
                                }
                                break;
                            case 'O':
                                if (MovePastRemainingText("UND(", true))
                                    return new Token(TokenType.ROUNDFunc, GetCurrentTextStartingAt(startPosition));
                                break;
                        }
                        break;
                    }
                case 'S':
                    {
                        char nextSecondChar = ReadNextChar();
                        switch (nextSecondChar)
                        {
                            case 'A':
                                if (MovePastRemainingText("VEDATE", false))
                                    return new Token(TokenType.SAVEDATE, GetCurrentTextStartingAt(startPosition));
                                break;
                            case 'E':
                                char thirdChar = ReadNextChar();
                                switch (thirdChar)
                                {
                                    case 'C':
                                        char fourthChar = ReadNextChar();
                                        switch (fourthChar)
                                        {
                                            case 'T':
                                                if (MovePastText("ION"))
                                                {
                                                    if (MovePastRemainingText("PAGES", false))
                                                    {
                                                        return new Token(TokenType.SECTIONPAGES, GetCurrentTextStartingAt(startPosition));
                                                    }
                                                    else if (MovePastRemainingText("", false))
                                                    {
                                                        return new Token(TokenType.SECTION, GetCurrentTextStartingAt(startPosition));
                                                    }
                                                }
                                                break;
                                            case 'U':
                                                if (MovePastRemainingText("RITY", false))
                                                    return new Token(TokenType.SECURITY, GetCurrentTextStartingAt(startPosition));
                                                break;
                                        }
                                        break;
                                    case 'Q':
                                        if (MovePastRemainingText("", false))
                                            return new Token(TokenType.SEQ, GetCurrentTextStartingAt(startPosition));
                                        break;
                                    case 'T':
                                        if (MovePastRemainingText("", false))
                                            return new Token(TokenType.SET, GetCurrentTextStartingAt(startPosition));
                                        break;
                                }

                                break;
                            case 'H':
                                if (MovePastRemainingText("APE", false))
                                    return new Token(TokenType.SHAPE, GetCurrentTextStartingAt(startPosition));
                                break;
                            case 'I':
                                if (MovePastRemainingText("GN(", true))
                                    return new Token(TokenType.SIGNFunc, GetCurrentTextStartingAt(startPosition));
                                break;
                            case 'K':
                                if (MovePastRemainingText("IPIF", false))
                                    return new Token(TokenType.SKIPIF, GetCurrentTextStartingAt(startPosition));
                                break;
                            case 'T':
                                if (MovePastRemainingText("YLEREF", false))
                                    return new Token(TokenType.STYLEREF, GetCurrentTextStartingAt(startPosition));
                                break;
                            case 'U':
                                char nextThirdChar = ReadNextChar();
                                switch (nextThirdChar)
                                {
                                    case 'B':
                                        if (MovePastRemainingText("JECT", false))
                                            return new Token(TokenType.SUBJECT, GetCurrentTextStartingAt(startPosition));
                                        break;
                                    case 'M':
                                        if (MovePastRemainingText("(", true))
                                            return new Token(TokenType.SUMFunc, GetCurrentTextStartingAt(startPosition));
                                        break;
                                }

                                break;
                            case 'Y':
                                if (MovePastRemainingText("MBOL", false))
                                    return new Token(TokenType.SYMBOL, GetCurrentTextStartingAt(startPosition));
                                break;
                        }
                        break;
                    }
                case 'T':
                    {
                        char nextSecondChar = ReadNextChar();
                        switch (nextSecondChar)
                        {
                            case 'A':
                                if (MovePastRemainingText("", false))
                                    return new Token(TokenType.TA, GetCurrentTextStartingAt(startPosition));
                                break;
                            case 'C':
                                if (MovePastRemainingText("", false))
                                    return new Token(TokenType.TC, GetCurrentTextStartingAt(startPosition));
                                break;
                            case 'E':
                                if (MovePastRemainingText("MPLATE", false))
                                    return new Token(TokenType.TEMPLATE, GetCurrentTextStartingAt(startPosition));
                                break;
                            case 'I':
                                char nextThirdChar = ReadNextChar();
                                switch (nextThirdChar)
                                {
                                    case 'M':
                                        if (MovePastRemainingText("E", false))
                                            return new Token(TokenType.TIME, GetCurrentTextStartingAt(startPosition));
                                        break;
                                    case 'T':
                                        if (MovePastRemainingText("LE", false))
                                            return new Token(TokenType.TITLE, GetCurrentTextStartingAt(startPosition));
                                        break;
                                }

                                break;
                            case 'O':
                                char thirdChar = ReadNextChar();
                                switch (thirdChar)
                                {
                                    case 'A':
                                        if (MovePastRemainingText("", false))
                                            return new Token(TokenType.TOA, GetCurrentTextStartingAt(startPosition));
                                        break;
                                    case 'C':
                                        if (MovePastRemainingText("", false))
                                            return new Token(TokenType.TOC, GetCurrentTextStartingAt(startPosition));
                                        break;
                                    case 'T':
                                        if (MovePastRemainingText("ALEDITINGTIME", false))
                                            return new Token(TokenType.TOTALEDITINGTIME, GetCurrentTextStartingAt(startPosition));
                                        break;
                                }
                                break;
                            case 'R':
                                if (MovePastRemainingText("UE", false))
                                    return new Token(TokenType.TRUE, GetCurrentTextStartingAt(startPosition));
                                break;
                        }
                        break;
                    }
                case 'U':
                    if (MovePastText("SER"))
                    {
                        if (MovePastRemainingText("ADDRESS", false))
                        {
                            return new Token(TokenType.USERADDRESS, GetCurrentTextStartingAt(startPosition));
                        }
                        else if (MovePastRemainingText("INITIALS", false))
                        {
                            return new Token(TokenType.USERINITIALS, GetCurrentTextStartingAt(startPosition));
                        }
                        else if (MovePastRemainingText("NAME", false))
                        {
                            return new Token(TokenType.USERNAME, GetCurrentTextStartingAt(startPosition));
                        }
                    }
                    break;
                case 'W':
                    if (MovePastRemainingText("ORDS", false))
                        return new Token(TokenType.WORDS, GetCurrentTextStartingAt(startPosition));
                    break;
                case 'X':
                    if (MovePastRemainingText("E", false))
                        return new Token(TokenType.XE, GetCurrentTextStartingAt(startPosition));
                    break;
                // Single-character operators and punctuation are tokens on their own and need no
                // lookahead.
                case '=':
                    return new Token(TokenType.EqualsSign, GetCurrentTextStartingAt(startPosition));
                case ':':
                    return new Token(TokenType.Colon, GetCurrentTextStartingAt(startPosition));
                case ',':
                    return new Token(TokenType.Comma, GetCurrentTextStartingAt(startPosition));
                // A < may start <> or <=, or stand alone, so one more character is read and given
                // back if it is not part of the operator.
                case '<':
                    {
                        int savedPosition = _currentPosition;

                        char nextSecondChar = ReadNextChar();
                        switch (nextSecondChar)
                        {
                            case '>':
                                return new Token(TokenType.NotEquals, GetCurrentTextStartingAt(startPosition));
                            case '=':
                                return new Token(TokenType.LessThanOrEqual, GetCurrentTextStartingAt(startPosition));
                            default:
                                // Restoring to savedPosition, just after the <, hands the extra
                                // character back. For <5 the token is < and the 5 is read next as
                                // a number.
                                _currentPosition = savedPosition;
                                return new Token(TokenType.LessThan, GetCurrentTextStartingAt(startPosition));
                        }
                    }
                // The same one-character lookahead as for <: for >= both characters form
                // GreaterThanOrEqual, otherwise the second character is given back.
                case '>':
                    {
                        int savedPosition = _currentPosition;

                        char nextSecondChar = ReadNextChar();
                        if (nextSecondChar == '=')
                            return new Token(TokenType.GreaterThanOrEqual, GetCurrentTextStartingAt(startPosition));
                        else
                        {
                            _currentPosition = savedPosition;
                            return new Token(TokenType.GreaterThan, GetCurrentTextStartingAt(startPosition));
                        }
                    }
                case '\"':
                    return new Token(TokenType.DoubleQuote, GetCurrentTextStartingAt(startPosition));
                case '(':
                    return new Token(TokenType.OpenParen, GetCurrentTextStartingAt(startPosition));
                case ')':
                    return new Token(TokenType.CloseParen, GetCurrentTextStartingAt(startPosition));
                // Switches can also appear where the parser lexes in Default state, such as right
                // after an argument. The switch recognition from ArgumentOrSwitchExpectedNext is
                // therefore repeated here.
                case '\\':
                    {
                        char nextSecondChar = ReadNextChar();
                        switch (nextSecondChar)
                        {
                            case '#':
                                return new Token(TokenType.NumericFormattingSwitchStart, GetCurrentTextStartingAt(startPosition));
                            case '*':
                                return new Token(TokenType.GeneralFormattingSwitchStart, GetCurrentTextStartingAt(startPosition));
                            case '@':
                                return new Token(TokenType.DateAndTimeFormattingSwitchStart, GetCurrentTextStartingAt(startPosition));
                            default:
                                if (IsWhitespace(nextSecondChar) == false && IsCharacter(nextSecondChar))
                                {
                                    while (_currentPosition < _fieldText.Length && IsWhitespace(_fieldText[_currentPosition]) == false && IsCharacter(_fieldText[_currentPosition]))
                                    {
                                        ++_currentPosition;
                                    }

                                    return new Token(TokenType.FieldSpecificSwitchStart, GetCurrentTextStartingAt(startPosition));
                                }
                                break;
                        }
                        break;
                    }
                case '-':
                    return new Token(TokenType.Minus, GetCurrentTextStartingAt(startPosition));
                case '^':
                    return new Token(TokenType.Caret, GetCurrentTextStartingAt(startPosition));
                case '*':
                    return new Token(TokenType.Asterisk, GetCurrentTextStartingAt(startPosition));
                case '/':
                    return new Token(TokenType.Slash, GetCurrentTextStartingAt(startPosition));
                case '%':
                    return new Token(TokenType.Percent, GetCurrentTextStartingAt(startPosition));
                case '+':
                    return new Token(TokenType.Plus, GetCurrentTextStartingAt(startPosition));
                case ';':
                    return new Token(TokenType.Semicolon, GetCurrentTextStartingAt(startPosition));
                // A leading period followed by digits is a number such as .5, while a bare period
                // is punctuation. MovePastDecimalDigits reports whether it moved, and that decides
                // the token kind.
                case '.':
                    if (MovePastDecimalDigits())
                        return new Token(TokenType.Number, GetCurrentTextStartingAt(startPosition));
                    else
                        return new Token(TokenType.Period, GetCurrentTextStartingAt(startPosition));
                // A digit starts a number. When the digits are followed by a period, the fraction
                // digits are read as well. For 12.5 the scan reads 1, moves past 2, reads the
                // period and moves past 5, so the token text is 12.5.
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                    {
                        MovePastDecimalDigits();
                        int savedPosition = _currentPosition;
                        // ReadNextChar advances even when the character is not a period, which is
                        // why the else branch resets the position.
                        if (ReadNextChar() == '.')
                        {
                            MovePastDecimalDigits();
                        }
                        else
                        {
                            _currentPosition = savedPosition;
                        }
                        return new Token(TokenType.Number, GetCurrentTextStartingAt(startPosition));
                    }
            }

            // Handles anything no branch returned. If the first character is printable and not
            // whitespace, the token is a word ending at the next whitespace or non-character. The
            // word includes any characters the keyword branches had already consumed.
            if (IsWhitespace(startChar) == false && IsCharacter(startChar))
            {
                while (_currentPosition < _fieldText.Length && IsWhitespace(_fieldText[_currentPosition]) == false && IsCharacter(_fieldText[_currentPosition]))
                {
                    ++_currentPosition;
                }

                return new Token(TokenType.TextOrIdentifier, GetCurrentTextStartingAt(startPosition));
            }

            // Whitespace cannot reach this point because it was skipped before scanning, so this
            // is the end of the text or an invalid character.
            return new Token();
        }

        /// <summary>
        /// Scans inside a quoted argument. A quote at the current position yields a DoubleQuote
        /// token and is consumed. Otherwise the text up to the next unescaped quote is collected
        /// and that quote is left for the next call, so the parser sees the text and the closing
        /// quote as two tokens.
        /// </summary>
        private Token GetNextTokenIsInQuotedString()
        {
            // In the parser's sequence this branch returns the closing quote, because the opening
            // one is lexed in another state before IsInQuotedString is chosen.
            if (_currentPosition < _fieldText.Length && _fieldText[_currentPosition] == '\"')
            {
                ++_currentPosition;
                // The token text is a fixed quote string rather than a slice, since no start
                // position was recorded.
                return new Token(TokenType.DoubleQuote, "\"");
            }

            // The text is copied character by character instead of sliced because escape
            // backslashes are dropped from it.
            StringBuilder stringBuilder = new StringBuilder(10);

            while (_currentPosition < _fieldText.Length)
            {
                char ch = _fieldText[_currentPosition];
                switch (ch)
                {
                    // The closing quote is not consumed here; the next call in the same state
                    // returns it as DoubleQuote.
                    case '\"':
                        return new Token(TokenType.TextOrIdentifier, stringBuilder.ToString());
                    // A backslash makes the next character literal, so a quote can appear inside
                    // the text: for a\"b the result is a"b. A backslash as the very last character
                    // is dropped, since nothing follows it to take.
                    case '\\':
                        if (_currentPosition + 1 < _fieldText.Length)
                        {
                            ++_currentPosition;
                            stringBuilder.Append(_fieldText[_currentPosition]);
                        }
                        break;
                    default:
                        stringBuilder.Append(ch);
                        break;
                }

                // Moves past the character just appended, or past the escaped character after a
                // backslash.
                ++_currentPosition;
            }

            // Text that runs to the end without a closing quote is still returned. The next call
            // at the end returns an empty TextOrIdentifier, so the parser's request for the
            // closing DoubleQuote fails.
            return new Token(TokenType.TextOrIdentifier, stringBuilder.ToString());
        }

        /// <summary>
        /// Accepts tab, LF and CR plus the ranges 0x20 to 0xD7FF and 0xE000 to 0xFFFD. Other
        /// control characters, lone surrogate halves and U+FFFE or U+FFFF are rejected, so each
        /// half of a surrogate pair ends a word. Callers pair it with IsWhitespace because the
        /// accepted set includes the whitespace characters.
        /// </summary>
        private static bool IsCharacter(char c)
        {
            switch (c)
            {
                case '\x9':
                case '\xA':
                case '\xD':
                    return true;
                default:
                    if (' ' <= c && c <= '\xD7FF')
                        return true;
                    if ('\xE000' <= c && c <= '\xFFFD')
                        return true;
                    return false;
            }
        }

        /// <summary>
        /// Only ASCII 0 to 9 count, unlike char.IsDigit, which also accepts other Unicode decimal
        /// digits.
        /// </summary>
        private static bool IsDecimalDigit(char c)
        {
            switch (c)
            {
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Decides for each lexer state what GetNextToken skips before a token. Inside quotes every
        /// character is kept.
        /// </summary>
        private static bool IsInsignificant(char c, LexerState currentState)
        {
            switch (currentState)
            {
                case LexerState.Default:
                case LexerState.ArgumentOrSwitchExpectedNext:
                    return IsWhitespace(c);
                case LexerState.IsInQuotedString:
                    return false;
            }

            return false;
        }

        /// <summary>
        /// Only tab, LF, CR and space count. Other Unicode spaces, such as the no-break space, are
        /// treated as word characters.
        /// </summary>
        private static bool IsWhitespace(char c)
        {
            switch (c)
            {
                case '\x9':
                case '\xA':
                case '\xD':
                case ' ':
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Moves past a run of ASCII digits and returns whether at least one was found. When there
        /// are no digits the position is unchanged.
        /// </summary>
        private bool MovePastDecimalDigits()
        {
            bool currentCharIsDecimal = false;

            while (_currentPosition < _fieldText.Length && IsDecimalDigit(_fieldText[_currentPosition]))
            {
                currentCharIsDecimal = true;
                ++_currentPosition;
            }

            return currentCharIsDecimal;
        }

        /// <summary>
        /// Stops at the end of the text or at the first significant character, so the scanners
        /// start exactly on a token's first character.
        /// </summary>
        private void MovePastInsignificantContent(LexerState currentState)
        {
            while (_currentPosition < _fieldText.Length && IsInsignificant(_fieldText[_currentPosition], currentState))
            {
                ++_currentPosition;
            }
        }

        /// <summary>
        /// Matches the rest of a keyword at the current position. On a character mismatch or the
        /// end of the text it restores the position and returns false. When allowTextAfter is
        /// false, a letter right after the tail also gives false, but the position then stays after
        /// the tail. An empty remainingText consumes nothing and applies only that letter check.
        /// Example: for ASK, after A and S were read, K matches and the text ends, so it returns
        /// true.
        /// </summary>
        private bool MovePastRemainingText(string remainingText, bool allowTextAfter)
        {
            int savedPosition = _currentPosition;

            for (int i = 0; i < remainingText.Length; ++i)
            {
                // _currentPosition is incremented inside the comparison even when the comparison
                // fails; the restore below undoes that.
                if (_fieldText.Length > _currentPosition && remainingText[i] == _fieldText[_currentPosition++])
                {
                    continue;
                }
                _currentPosition = savedPosition;
                return false;
            }

            // Only letters end the match here, so ASK1 and ASK( still count as ASK while ASKS does
            // not. char.IsLetter accepts letters of any script.
            if (allowTextAfter == false &&
                _currentPosition < _fieldText.Length &&
                char.IsLetter(_fieldText[_currentPosition]))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Consumes a shared prefix before alternative tails are tried. Unlike
        /// MovePastRemainingText it never checks what follows, and it restores the position on any
        /// mismatch.
        /// </summary>
        private bool MovePastText(string text)
        {
            int savedPosition = _currentPosition;

            for (int i = 0; i < text.Length; ++i)
            {
                if (_fieldText.Length > _currentPosition && text[i] == _fieldText[_currentPosition++])
                {
                    continue;
                }

                _currentPosition = savedPosition;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the next character and advances, or returns the zero char without advancing at
        /// the end. The zero char matches no case and fails IsCharacter, so reading past the end
        /// simply ends a match.
        /// </summary>
        private char ReadNextChar()
        {
            if (_currentPosition < _fieldText.Length)
            {
                return _fieldText[_currentPosition++];
            }

            return '\x0';
        }

        #endregion // Private Methods

        #region Public Methods

        /// <summary>
        /// Returns the field built from the text, or null when the first token is not a field kind
        /// that gets built. Switch parsing cannot make it fail: it stops at the first token it does
        /// not accept, and the rest of the text is not read. Example: for HYPERLINK "target" \l "a"
        /// the result is a HyperlinkField for target, with switch l applied with argument a.
        /// </summary>
        public static Field Parse(string fieldText)
        {
            Field field;
            FieldParser parser = new FieldParser(fieldText);

            // TryParseFieldType consumes the keyword and any leading argument, leaving the first
            // switch in _currentToken.
            if (parser.TryParseFieldType(out field) == false)
                return null;

            // Switches are applied to the field as they are read, so the field must exist before
            // this call.
            parser.TryParseSwitches(field);

            return field;
        }

        /// <summary>
        /// Consumes the lookahead only if it has the expected type, and reads the following token
        /// in the given state. On a type mismatch nothing moves, which lets callers test
        /// alternatives in turn. The state argument is where the grammar decides how the next piece
        /// of text is read.
        /// </summary>
        private bool TryConsumeCurrentToken(TokenType tokenType, LexerState nextTokenLexerState)
        {
            if (_currentToken.Type != tokenType)
                return false;

            _currentToken = GetNextToken(nextTokenLexerState);

            return true;
        }

        /// <summary>
        /// TryParseFieldType routes date and time keywords here. This reports through
        /// Utilities.LogDebuggerError and returns false with a null field, so Parse returns null
        /// for them. The other category methods below with the same body behave the same way.
        /// </summary>
        private bool TryParseDateAndTime(out Field field)
        {
            Utilities.LogDebuggerError("This field type is not supported.");
            field = null;
            return false;
        }

        /// <summary>
        /// The category is set before the token check, so it is assigned even when false is
        /// returned; callers use it only on success.
        /// </summary>
        private bool TryParseDateAndTimeFormattingSwitch(out FormattingCategory switchType, out string argument)
        {
            switchType = FormattingCategory.DateAndTime;
            return TryParseFormattingSwitchHelper(TokenType.DateAndTimeFormattingSwitchStart, out argument);
        }

        /// <summary>
        /// Receives keywords such as IF, COMPARE and MACROBUTTON, logs, and returns false.
        /// </summary>
        private bool TryParseDocumentAutomation(out Field field)
        {
            Utilities.LogDebuggerError("This field type is not supported.");
            field = null;
            return false;
        }

        /// <summary>
        /// Receives keywords such as FILENAME and NUMPAGES, logs, and returns false.
        /// </summary>
        private bool TryParseDocumentInformation(out Field field)
        {
            Utilities.LogDebuggerError("This field type is not supported.");
            field = null;
            return false;
        }

        /// <summary>
        /// Receives AUTHOR, TITLE and the other property keywords, logs, and returns false.
        /// </summary>
        private bool TryParseDocumentProperty(out Field field)
        {
            Utilities.LogDebuggerError("This field type is not supported.");
            field = null;
            return false;
        }

        /// <summary>
        /// Receives formulas that start with an equals sign, as well as ADVANCE and SYMBOL; it logs
        /// and returns false.
        /// </summary>
        private bool TryParseEquationsAndFormulas(out Field field)
        {
            Utilities.LogDebuggerError("This field type is not supported.");
            field = null;
            return false;
        }

        /// <summary>
        /// Reads one argument, either a bare word or a quoted string. A bare word is consumed and
        /// the next token is read in Default state. For a quote, the opening quote is consumed so
        /// the text is read in IsInQuotedString state. The text is then consumed while the closing
        /// quote is read in that same state, and finally the closing quote is consumed with Default
        /// state for whatever follows.
        /// </summary>
        private bool TryParseFieldArgument(out string argument)
        {
            if (_currentToken.Type == TokenType.TextOrIdentifier)
            {
                argument = _currentToken.Text;
                return TryConsumeCurrentToken(TokenType.TextOrIdentifier, LexerState.Default);
            }
            else if (TryConsumeCurrentToken(TokenType.DoubleQuote, LexerState.IsInQuotedString))
            {
                // _currentToken now holds the quoted text, because consuming the opening quote
                // lexed it in IsInQuotedString state.
                argument = _currentToken.Text;
                // Both consumes must succeed. Text that runs to the end without a closing quote
                // returns false, though argument already holds the text that was read.
                return TryConsumeCurrentToken(TokenType.TextOrIdentifier, LexerState.IsInQuotedString)
                    && TryConsumeCurrentToken(TokenType.DoubleQuote, LexerState.Default);
            }
            else
            {
                argument = null;
                return false;
            }
        }

        /// <summary>
        /// Reads one field-specific switch and its optional argument. It returns true once the
        /// switch token is consumed, even when no word or quote follows. In that case argument is
        /// null and the next token, such as another switch, stays in _currentToken.
        /// </summary>
        private bool TryParseFieldSpecificSwitch(out string switchType, out string argument)
        {
            if (_currentToken.Type == TokenType.FieldSpecificSwitchStart)
            {
                // Drops the leading backslash, so the token text \o becomes the switch type o. The
                // token always starts with a backslash followed by at least one character, so the
                // substring stays in range.
                switchType = _currentToken.Text.Substring(1);
                // The argument is lexed in ArgumentOrSwitchExpectedNext, so a bare word after the
                // switch is taken as text even if it spells a keyword.
                if (TryConsumeCurrentToken(TokenType.FieldSpecificSwitchStart, LexerState.ArgumentOrSwitchExpectedNext) == false)
                {
                    argument = null;
                    return false;
                }
                // The result is ignored so that a switch without an argument is still reported to
                // the caller.
                TryParseFieldArgument(out argument);
                return true;
            }
            else
            {
                switchType = null;
                argument = null;
                return false;
            }
        }

        /// <summary>
        /// Dispatches on the first token to one method per field category, and each method consumes
        /// what it recognizes. Only TryParseLinksAndReferences builds fields, and only for
        /// HYPERLINK, INCLUDEPICTURE and SHAPE; the other categories log and return false.
        /// </summary>
        private bool TryParseFieldType(out Field field)
        {
            switch (_currentToken.Type)
            {
                case TokenType.CREATEDATE:
                case TokenType.DATE:
                case TokenType.EDITTIME:
                case TokenType.PRINTDATE:
                case TokenType.SAVEDATE:
                case TokenType.TIME:
                    return TryParseDateAndTime(out field);
                case TokenType.COMPARE:
                case TokenType.DOCVARIABLE:
                case TokenType.GOTOBUTTON:
                case TokenType.IF:
                case TokenType.MACROBUTTON:
                case TokenType.PRINT:
                case TokenType.PRIVATE:
                    return TryParseDocumentAutomation(out field);
                case TokenType.FILENAME:
                case TokenType.FILESIZE:
                case TokenType.LASTSAVEDBY:
                case TokenType.NUMCHARS:
                case TokenType.NUMPAGES:
                case TokenType.NUMWORDS:
                case TokenType.TEMPLATE:
                    return TryParseDocumentInformation(out field);
                case TokenType.AUTHOR:
                case TokenType.COMMENTS:
                case TokenType.DOCPROPERTY:
                case TokenType.KEYWORDS:
                case TokenType.SUBJECT:
                case TokenType.TITLE:
                    return TryParseDocumentProperty(out field);
                case TokenType.EqualsSign:
                case TokenType.ADVANCE:
                case TokenType.SYMBOL:
                    return TryParseEquationsAndFormulas(out field);
                case TokenType.INDEX:
                case TokenType.RD:
                case TokenType.TA:
                case TokenType.TC:
                case TokenType.TOA:
                case TokenType.TOC:
                case TokenType.XE:
                    return TryParseIndexAndTables(out field);
                case TokenType.AUTOTEXT:
                case TokenType.AUTOTEXTLIST:
                case TokenType.BIBLIOGRAPHY:
                case TokenType.CITATION:
                case TokenType.HYPERLINK:
                case TokenType.INCLUDEPICTURE:
                case TokenType.INCLUDETEXT:
                case TokenType.LINK:
                case TokenType.NOTEREF:
                case TokenType.PAGEREF:
                case TokenType.QUOTE:
                case TokenType.REF:
                case TokenType.SHAPE:
                case TokenType.STYLEREF:
                // A field that begins with a quote goes to the links category. That method does
                // not handle a DoubleQuote token, so it logs and returns false.
                case TokenType.DoubleQuote:
                    return TryParseLinksAndReferences(out field);
                // A bare word is tried as a link first and then as a user-defined field; both log
                // and return false, so such text yields null. This includes a lower-case keyword
                // such as hyperlink, which the case-sensitive lexer does not recognize.
                case TokenType.TextOrIdentifier:
                    if (TryParseLinksAndReferences(out field))
                        return true;
                    return TryParseUserDefinedField(out field);
                case TokenType.ADDRESSBLOCK:
                case TokenType.ASK:
                case TokenType.DATABASE:
                case TokenType.FILLIN:
                case TokenType.GREETINGLINE:
                case TokenType.MERGEFIELD:
                case TokenType.MERGEREC:
                case TokenType.MERGESEQ:
                case TokenType.NEXT:
                case TokenType.NEXTIF:
                case TokenType.SET:
                case TokenType.SKIPIF:
                    return TryParseMailMerge(out field);
                case TokenType.LISTNUM:
                case TokenType.PAGE:
                case TokenType.REVNUM:
                case TokenType.SECTION:
                case TokenType.SECTIONPAGES:
                case TokenType.SEQ:
                    return TryParseNumbering(out field);
                case TokenType.USERADDRESS:
                case TokenType.USERINITIALS:
                case TokenType.USERNAME:
                    return TryParseUserInformation(out field);
                case TokenType.FORMCHECKBOX:
                case TokenType.FORMDROPDOWN:
                case TokenType.FORMTEXT:
                    return TryParseFormField(out field);
                // Any other first token yields null without logging. This covers Null for empty
                // text, and operators or formula functions other than the equals sign.
                default:
                    field = null;
                    return false;
            }
        }

        /// <summary>
        /// Reads at most one formatting switch and takes its category from the switch token: \@ for
        /// date and time, \# for numeric, \* for general.
        /// </summary>
        private bool TryParseFormattingSwitch(out FormattingCategory switchType, out string argument)
        {
            switch (_currentToken.Type)
            {
                case TokenType.DateAndTimeFormattingSwitchStart:
                    return TryParseDateAndTimeFormattingSwitch(out switchType, out argument);
                case TokenType.NumericFormattingSwitchStart:
                    return TryParseNumericFormattingSwitch(out switchType, out argument);
                case TokenType.GeneralFormattingSwitchStart:
                    return TryParseGeneralFormattingSwitch(out switchType, out argument);
                default:
                    // DateAndTime here is only a value for the out parameter; false tells the
                    // caller to ignore it.
                    switchType = FormattingCategory.DateAndTime;
                    argument = null;
                    return false;
            }
        }

        /// <summary>
        /// Shared body of the three formatting-switch readers. It checks the start token, then
        /// consumes it so the argument is lexed in ArgumentOrSwitchExpectedNext, then reads the
        /// argument. If no argument follows, the switch has still been consumed but false is
        /// returned, so TryParseSwitches does not apply it.
        /// </summary>
        private bool TryParseFormattingSwitchHelper(TokenType startTokenType, out string argument)
        {
            if (_currentToken.Type != startTokenType)
            {
                argument = null;
                return false;
            }

            if (TryConsumeCurrentToken(startTokenType, LexerState.ArgumentOrSwitchExpectedNext) == false)
            {
                argument = null;
                return false;
            }

            // Here the argument is required, unlike for field-specific switches.
            return TryParseSwitchArgument(out argument);
        }

        /// <summary>
        /// Receives the three form-field keywords, logs, and returns false.
        /// </summary>
        private bool TryParseFormField(out Field field)
        {
            Utilities.LogDebuggerError("This field type is not supported.");
            field = null;
            return false;
        }

        private bool TryParseGeneralFormattingSwitch(out FormattingCategory switchType, out string argument)
        {
            switchType = FormattingCategory.General;
            return TryParseFormattingSwitchHelper(TokenType.GeneralFormattingSwitchStart, out argument);
        }

        /// <summary>
        /// Receives index and table keywords such as TOC and XE, logs, and returns false.
        /// </summary>
        private bool TryParseIndexAndTables(out Field field)
        {
            Utilities.LogDebuggerError("This field type is not supported.");
            field = null;
            return false;
        }

        /// <summary>
        /// Builds the three supported link-style fields. Each case consumes its keyword and lexes
        /// the next token in ArgumentOrSwitchExpectedNext, so the argument is read without keyword
        /// matching. HYPERLINK and INCLUDEPICTURE need an argument; without one, false is returned
        /// and Parse returns null. SHAPE takes no argument and leaves the next token for switch
        /// parsing.
        /// </summary>
        private bool TryParseLinksAndReferences(out Field field)
        {
            field = null;

            switch (_currentToken.Type)
            {
                case TokenType.HYPERLINK:
                    if (TryConsumeCurrentToken(TokenType.HYPERLINK, LexerState.ArgumentOrSwitchExpectedNext) == false)
                        return false;
                    string hyperLink;
                    if (TryParseFieldArgument(out hyperLink) == false)
                        return false;
                    // Only the first argument becomes the target; anything after it is left to
                    // TryParseSwitches.
                    field = new HyperlinkField(hyperLink);
                    return true;
                case TokenType.INCLUDEPICTURE:
                    if (TryConsumeCurrentToken(TokenType.INCLUDEPICTURE, LexerState.ArgumentOrSwitchExpectedNext) == false)
                        return false;
                    string imagePath;
                    if (TryParseFieldArgument(out imagePath) == false)
                        return false;
                    field = new IncludePictureField(imagePath);
                    return true;
                case TokenType.SHAPE:
                    if (TryConsumeCurrentToken(TokenType.SHAPE, LexerState.ArgumentOrSwitchExpectedNext) == false)
                        return false;
                    field = new ShapeField();
                    return true;
            }

            // Every other token routed here, including AUTOTEXT, REF and a bare word, is logged
            // and rejected with field still null.
            Utilities.LogDebuggerError("This field type is not supported.");
            return false;
        }

        /// <summary>
        /// Receives mail-merge keywords such as MERGEFIELD and ASK, logs, and returns false.
        /// </summary>
        private bool TryParseMailMerge(out Field field)
        {
            Utilities.LogDebuggerError("This field type is not supported.");
            field = null;
            return false;
        }

        private bool TryParseNumericFormattingSwitch(out FormattingCategory switchType, out string argument)
        {
            switchType = FormattingCategory.Numeric;
            return TryParseFormattingSwitchHelper(TokenType.NumericFormattingSwitchStart, out argument);
        }

        /// <summary>
        /// Receives numbering keywords such as PAGE and SEQ, logs, and returns false.
        /// </summary>
        private bool TryParseNumbering(out Field field)
        {
            Utilities.LogDebuggerError("This field type is not supported.");
            field = null;
            return false;
        }

        /// <summary>
        /// Uses the same grammar as TryParseFieldArgument: a bare word or a quoted string. The next
        /// token is left lexed in Default state, so a following switch is recognized.
        /// </summary>
        private bool TryParseSwitchArgument(out string argument)
        {
            if (_currentToken.Type == TokenType.TextOrIdentifier)
            {
                argument = _currentToken.Text;
                return TryConsumeCurrentToken(TokenType.TextOrIdentifier, LexerState.Default);
            }
            else if (TryConsumeCurrentToken(TokenType.DoubleQuote, LexerState.IsInQuotedString))
            {
                argument = _currentToken.Text;
                return TryConsumeCurrentToken(TokenType.TextOrIdentifier, LexerState.IsInQuotedString)
                    && TryConsumeCurrentToken(TokenType.DoubleQuote, LexerState.Default);
            }
            else
            {
                argument = null;
                return false;
            }
        }

        /// <summary>
        /// Applies switches in a fixed order: any number of field-specific switches, at most one
        /// formatting switch, then any number of field-specific switches again. For HYPERLINK "t"
        /// \l "a" \* MERGEFORMAT \o "x", switch l is applied first, then the general formatting
        /// switch with MERGEFORMAT, then o. A second formatting switch ends parsing, and whatever
        /// follows it is not read. What the field does with each switch is decided by its
        /// ApplyFieldSpecificSwitch and ApplyFormattingSwitch.
        /// </summary>
        private void TryParseSwitches(Field field)
        {
            string switchType;
            string argument;

            // Each call consumes one switch, so the loop ends at the first token that is not a
            // field-specific switch, including the Null token at the end of the text.
            while (TryParseFieldSpecificSwitch(out switchType, out argument))
                field.ApplyFieldSpecificSwitch(switchType, argument);

            FormattingCategory formattingSwitchCategory;
            // A formatting switch token with no argument is consumed and skipped without being
            // applied.
            if (TryParseFormattingSwitch(out formattingSwitchCategory, out argument))
                field.ApplyFormattingSwitch(formattingSwitchCategory, argument);

            // Picks up the field-specific switches written after the formatting switch.
            while (TryParseFieldSpecificSwitch(out switchType, out argument))
                field.ApplyFieldSpecificSwitch(switchType, argument);
        }

        /// <summary>
        /// Reached only for bare words that TryParseLinksAndReferences rejected; it logs and
        /// returns false.
        /// </summary>
        private bool TryParseUserDefinedField(out Field field)
        {
            Utilities.LogDebuggerError("This field type is not supported.");
            field = null;
            return false;
        }

        /// <summary>
        /// Receives the user information keywords, which are logged and rejected like the other
        /// categories that are not built.
        /// </summary>
        private bool TryParseUserInformation(out Field field)
        {
            Utilities.LogDebuggerError("This field type is not supported.");
            field = null;
            return false;
        }

        #endregion // Public Methods

        #region Nested Data Structures

        /// <summary>
        /// A lexed token: its kind plus the text it was scanned from. default(Token) has Type Null
        /// and a null Text, which is what the scanners return when nothing matches.
        /// </summary>
        private struct Token
        {
            public readonly TokenType Type;
            public readonly string Text;

            /// <summary>
            /// For most tokens Text is a slice of the field text. It holds the unescaped content
            /// for quoted text, and null for the Null token.
            /// </summary>
            public Token(TokenType type, string text = null)
            {
                Type = type;
                Text = text;
            }
        }

        /// <summary>
        /// The parser chooses this for each next token, and it is never stored. It controls both
        /// what counts as skippable whitespace and which scanner runs.
        /// </summary>
        private enum LexerState : byte
        {
            /// <summary>
            /// Recognizes keywords, operators, numbers and switches; used for the first token and
            /// after arguments.
            /// </summary>
            Default,
            /// <summary>
            /// Used after a keyword or switch; words are not matched against keywords.
            /// </summary>
            ArgumentOrSwitchExpectedNext,
            /// <summary>
            /// Used between the quotes of an argument: nothing is skipped, and a backslash escapes
            /// the next character.
            /// </summary>
            IsInQuotedString,
        }

        /// <summary>
        /// Byte-backed token kinds. The upper-case names are mostly field keywords, and names
        /// ending in Func are formula functions whose token text includes the open parenthesis. The
        /// rest cover punctuation, operators, switch starts, numbers and plain text.
        /// </summary>
        private enum TokenType : byte
        {
            /// <summary>
            /// The first member, so it is the value of an unset Type; it marks the end of the text
            /// or an unrecognized character.
            /// </summary>
            Null,
            CREATEDATE,
            DATE,
            EDITTIME,
            PRINTDATE,
            SAVEDATE,
            TIME,
            COMPARE,
            DOCVARIABLE,
            GOTOBUTTON,
            IF,
            MACROBUTTON,
            PRINT,
            PRIVATE,
            FILENAME,
            FILESIZE,
            LASTSAVEDBY,
            NUMCHARS,
            NUMPAGES,
            NUMWORDS,
            TEMPLATE,
            AUTHOR,
            COMMENTS,
            DOCPROPERTY,
            KEYWORDS,
            SUBJECT,
            TITLE,
            EqualsSign,
            ADVANCE,
            SYMBOL,
            INDEX,
            RD,
            TA,
            TC,
            TOA,
            TOC,
            XE,
            AUTOTEXT,
            AUTOTEXTLIST,
            BIBLIOGRAPHY,
            CITATION,
            HYPERLINK,
            INCLUDEPICTURE,
            INCLUDETEXT,
            LINK,
            NOTEREF,
            PAGEREF,
            QUOTE,
            REF,
            SHAPE,
            STYLEREF,
            ADDRESSBLOCK,
            ASK,
            DATABASE,
            FILLIN,
            GREETINGLINE,
            MERGEFIELD,
            MERGEREC,
            MERGESEQ,
            NEXT,
            NEXTIF,
            SET,
            SKIPIF,
            LISTNUM,
            PAGE,
            REVNUM,
            SECTION,
            SECTIONPAGES,
            SEQ,
            USERADDRESS,
            USERINITIALS,
            USERNAME,
            FORMCHECKBOX,
            FORMDROPDOWN,
            FORMTEXT,
            Colon,
            Comma,
            NotEquals,
            LessThan,
            LessThanOrEqual,
            GreaterThan,
            GreaterThanOrEqual,
            BYTES,
            CATEGORY,
            CHARACTERS,
            CHARACTERSWITHSPACES,
            COMPANY,
            CREATETIME,
            HYPERLINKBASE,
            LASTPRINTED,
            LASTSAVEDTIME,
            LINES,
            MANAGER,
            NAMEOFAPPLICATION,
            ODMADOCID,
            PAGES,
            PARAGRAPHS,
            REVISIONNUMBER,
            SECURITY,
            TOTALEDITINGTIME,
            WORDS,
            DoubleQuote,
            OpenParen,
            CloseParen,
            DateAndTimeFormattingSwitchStart,
            NumericFormattingSwitchStart,
            GeneralFormattingSwitchStart,
            FieldSpecificSwitchStart,
            Period,
            ABSFunc,
            ANDFunc,
            AVERAGEFunc,
            COUNTFunc,
            DEFINEDFunc,
            FALSE,
            INTFunc,
            MAXFunc,
            MINFunc,
            MODFunc,
            NOTFunc,
            ORFunc,
            PRODUCTFunc,
            ROUNDFunc,
            SIGNFunc,
            SUMFunc,
            TRUE,
            GeneralSwitch,
            Minus,
            Caret,
            Asterisk,
            Slash,
            Percent,
            Plus,
            Number,
            NumericSwitch,
            Semicolon,
            /// <summary>
            /// A bare word or the contents of a quoted argument. It is also the result for
            /// keyword-like words that do not match a keyword exactly.
            /// </summary>
            TextOrIdentifier,
        }

        #endregion // Nested Data Structures
    }
}
