/*
 * Turns a formula string into tokens, one per call to GetToken, reading characters through the
 * Peek and Pop members of the base lexer. GetToken skips whitespace and reports end of input.
 * GetTokenCore then chooses a reader by the first character: identifiers and booleans, decimal
 * numbers, quoted sheet-and-cell references, double-quoted strings, or one- and two-character
 * operators. The pairs ++, +-, -+ and -- and the characters & and ^ raise a ParseException instead
 * of yielding a token. The static SplitSheetAndCell works on identifier text afterward, separating
 * a sheet prefix from the cell name at the last '!'.
 */
using System;
using System.Windows;

namespace IReporter.Calculate
{
    public class CalculateLexer : AbstractLexer
    {
        public CalculateLexer(string text) : base(text)
        {
        }


        /// <summary>
        /// Callers loop on this until a token of type EOF comes back. Peek returning '\0' counts as
        /// end of input, so a NUL character inside the text also stops tokenizing.
        /// </summary>
        public override Token GetToken()
        {
            SkipWhiteSpace();

            if (Peek(0) == '\0')
                return new Token() { Type = TokenType.EOF, Value = "EOF" };

            return GetTokenCore();
        }

        private void SkipWhiteSpace()
        {
            for (var ch = Peek(0); ch != '\0' && char.IsWhiteSpace(ch); ch = Peek(0))
                Pop();
        }

        private Token GetTokenCore()
        {
            var token = new Token();
            var ch = Peek(0);

            // Encircled numbers ① to ⑳ may start an identifier alongside letters, '_' and '$'.
            // Digits may follow but not lead, so "1A" lexes as the number 1 and then the
            // identifier "A".
            if (char.IsLetter(ch) || ch == '_' || ch == '$' || IsEncircledNumber(ch))
            {
                token = GetIdentifier();
            }
            else if (char.IsDigit(ch))
            {
                token = GetNumber();
            }
            else if (ch == '\'')
            {
                // A leading single quote starts a quoted sheet name, such as 'My Sheet'!A1, which
                // may hold spaces that the plain identifier reader would stop at.
                token = GetIdentifierOfSheetAndCell();
            }
            else if (ch == '"')
            {
                token = GetString();
            }
            else
            {
                switch (ch)
                {
                    // Only the sign that starts a pair is checked, so "1+-2" and "1--2" are
                    // rejected outright. A sign directly after an operator of another kind, as in
                    // "2*-3", still yields a separate Minus token.
                    case '+':
                        token.Type = TokenType.Plus;
                        if (Peek(1) == '+')
                            throw new ParseException("不正な演算子です（++）");
                        if (Peek(1) == '-')
                            throw new ParseException("不正な演算子です（+-）");
                        break;

                    case '-':
                        token.Type = TokenType.Minus;
                        if (Peek(1) == '+')
                            throw new ParseException("不正な演算子です（-+）");
                        if (Peek(1) == '-')
                            throw new ParseException("不正な演算子です（--）");
                        break;

                    case '&':
                        throw new ParseException("不正な演算子です（&）");

                    case '^':
                        throw new ParseException("不正な演算子です（^）");

                    case '*':
                        token.Type = TokenType.Asterisk;
                        break;

                    case '/':
                        token.Type = TokenType.Slash;
                        break;

                    case '%':
                        token.Type = TokenType.Percent;
                        break;

                    case '(':
                        token.Type = TokenType.OpenParen;
                        break;

                    case ')':
                        token.Type = TokenType.CloseParen;
                        break;

                    case '{':
                        token.Type = TokenType.OpenBrace;
                        break;

                    case '}':
                        token.Type = TokenType.CloseBrace;
                        break;

                    case ',':
                        token.Type = TokenType.Comma;
                        break;

                    case ':':
                        token.Type = TokenType.Colon;
                        break;

                    case ';':
                        token.Type = TokenType.SemiColon;
                        break;

                    case '=':
                        token.Type = TokenType.Equal;
                        break;

                    case '>':
                        // For two-character operators, the extra Pop here plus the common Pop
                        // below consume both characters. Value still holds only the first one, so
                        // ">=" gives GreaterEqual with Value '>'.
                        if (Peek(1) == '=')
                        {
                            token.Type = TokenType.GreaterEqual;
                            Pop();
                        }
                        else
                            token.Type = TokenType.GreaterThan;
                        break;

                    case '<':
                        // "<>" and "!=" both map to NotEqual, so later stages see no difference
                        // between the two spellings.
                        if (Peek(1) == '=')
                        {
                            token.Type = TokenType.LessEqual;
                            Pop();
                        }
                        else if (Peek(1) == '>')
                        {
                            token.Type = TokenType.NotEqual;
                            Pop();
                        }
                        else
                            token.Type = TokenType.LessThan;
                        break;


                    // A lone '!' becomes Unknown rather than an error. The '!' that joins a sheet
                    // and a cell is consumed by the identifier readers and never reaches this
                    // switch.
                    case '!':
                        if (Peek(1) == '=')
                        {
                            token.Type = TokenType.NotEqual;
                            Pop();
                        }
                        else
                            token.Type = TokenType.Unknown;
                        break;

                    // Any other character, such as '#' or '@', is consumed as a one-character
                    // Unknown token instead of throwing.
                    default:
                        token.Type = TokenType.Unknown;
                        break;
                }

                // One Pop serves every operator case, so each case only sets the type. Value is
                // the char itself, not a string.
                Pop();
                token.Value = ch;
            }

            return token;
        }

        /// <summary>
        /// Reads a run of identifier characters. '!' is included so "Sheet1!A1" stays one token,
        /// and '.' and brackets are included as well, as in "A[-1].B".
        /// </summary>
        private Token GetIdentifier()
        {
            Token token = new Token();
            token.Type = TokenType.Identifier;
            var text = new System.Text.StringBuilder();
            var ch = Peek(0);
            var preCh = '\0';//直前の文字を格納

            while (char.IsLetter(ch)
                || ch == '_'
                || char.IsDigit(ch)
                || ch == '$'
                || ch == '['
                || ch == ']'
                || ch == '-'
                || ch == '+'
                || ch == '!'
                || IsEncircledNumber(ch)
                || ch == '.')
            {
                // A sign is kept only right after '[', so "A[-1]" is one identifier, while "A1-B1"
                // stops at the '-' and leaves it for a Minus token.
                if ((ch == '-' || ch == '+') && preCh != '[')
                {
                    break;
                }

                text.Append(ch);
                preCh = Pop();
                ch = Peek(0);
            }

            token.Value = text.ToString();

            return CheckKeyword(token);
        }

        /// <summary>
        /// Matching ignores case, so "TRUE" and "False" become Boolean tokens. Their Value is still
        /// the original text, not a bool.
        /// </summary>
        private Token CheckKeyword(Token token)
        {
            if (token.Value is string)
            {
                switch (((string)token.Value).ToLower())
                {
                    case "true":
                    case "false":
                        token.Type = TokenType.Boolean;
                        break;
                }
            }
            return token;
        }

        /// <summary>
        /// Collects digits and at most one decimal point, then parses the text with decimal.Parse.
        /// No sign or exponent is read here, and the first character is always a digit.
        /// </summary>
        private Token GetNumber()
        {
            Token token = new Token();
            token.Type = TokenType.Number;
            bool hasDecimal = false;
            var text = new System.Text.StringBuilder();


            for (var ch = Peek(0); ch != '\0'; ch = Peek(0))
            {
                if (char.IsDigit(ch))
                {
                    text.Append(ch);
                    Pop();
                }
                else if (ch == '.' && hasDecimal == false)
                {
                    // The point is taken only when a digit follows it, and that digit is consumed
                    // in the same step. "3." yields 3 and leaves the '.' for the next token,
                    // because hasDecimal is already true when the loop sees it again; "1.5.2"
                    // likewise stops at 1.5.
                    hasDecimal = true;

                    var ch2 = Peek(1);
                    if (ch2 != '\0' && char.IsDigit(ch2))
                    {
                        text.Append(ch);
                        Pop();

                        text.Append(ch2);
                        Pop();
                    }
                }
                else
                {
                    break;
                }
            }

            token.Value = decimal.Parse(text.ToString(), System.Globalization.CultureInfo.InvariantCulture);

            return token;
        }


        /// <summary>
        /// Builds identifier text that keeps the surrounding single quotes. SplitSheetAndCell later
        /// strips them when it finds them at both ends of the sheet part.
        /// </summary>
        private Token GetIdentifierOfSheetAndCell()
        {

            char chSinglequote = '\'';
            Token token = new Token();
            token.Type = TokenType.Identifier;
            var text = new System.Text.StringBuilder();

            // 先頭のクォート
            text.Append(chSinglequote);
            Pop();
            
            var ch = Peek(0);
            while ((ch != chSinglequote || (ch == chSinglequote && Peek(1) == chSinglequote)) 
                && ch != '\0')
            {
                // エスケープ文字は無視する（文字はそのまま追加する）
                if (ch == '\\')
                {
                    // A backslash is dropped, and the character after it is appended as written,
                    // whatever it is.
                    Pop();
                    ch = Peek(0);
                    text.Append(ch);
                    Pop();
                }
                else
                {
                    if (ch == chSinglequote)
                    {
                        // A doubled quote is copied as both quote characters, not collapsed to one
                        // as GetString does.
                        text.Append(ch);
                        Pop();
                        ch = Peek(0);
                    }
                    text.Append(ch);
                    Pop();
                }
                ch = Peek(0);
            }

            // 末尾のクォート
            if (ch == chSinglequote)
            {
                text.Append(chSinglequote);
                Pop();
            }

            // セル名以降はGetIdentifierと同様
            ch = Peek(0);
            var lastch = '\0';
            // Uses the same character set as GetIdentifier except '.'; here '!' links the quoted
            // sheet to its cell name.
            while (char.IsLetter(ch)
                || ch == '_'
                || char.IsDigit(ch)
                || ch == '$'
                || ch == '['
                || ch == ']'
                || ch == '-'
                || ch == '+'
                || ch == '!'
                || IsEncircledNumber(ch))
            {
                if ((ch == '-' || ch == '+') && lastch != '[')
                {
                    break;
                }

                text.Append(ch);
                lastch = Pop();
                ch = Peek(0);
            }

            token.Value = text.ToString();

            return token;
        }

        /// <summary>
        /// Returns the text between double quotes without the quotes. A doubled quote gives one
        /// quote, so "say ""hi""" yields say "hi", and a backslash escapes the next character.
        /// </summary>
        private Token GetString()
        {
            char chDoublequote = '\"';
            Token token = new Token();
            token.Type = TokenType.String;

            var text = new System.Text.StringBuilder();

            // 先頭の文字列
            Pop();

            var ch = Peek(0);
            while (ch != '\0')
            {
                if (ch == chDoublequote)
                {
                    // ダブルクォート
                    if (Peek(1) == chDoublequote)
                    {
                        Pop();
                        ch = Peek(0);

                        text.Append(ch);
                        Pop();
                    }
                    else
                    {
                        // A lone quote ends the string. If none is found, the loop stops at end of
                        // input and the collected text is returned without an error.
                        break;
                    }
                }
                // エスケープ文字
                else if (ch == '\\')
                {
                    Pop();
                    ch = Peek(0);
                    text.Append(ch);
                    Pop();
                }
                else
                {
                    text.Append(ch);
                    Pop();
                }

                ch = Peek(0);
            }

            // 末尾の文字列
            if (ch == chDoublequote)
            {
                Pop();
            }

            token.Value = text.ToString();

            return token;
        }



        // @211a 丸数字チェック関数追加
        private bool IsEncircledNumber(char ch)
        {
            // Accepts only the twenty characters ① through ⑳; any other character falls to the
            // default and returns false.
            bool bRev;
            switch (ch)
            {
                case '①':
                case '②':
                case '③':
                case '④':
                case '⑤':
                case '⑥':
                case '⑦':
                case '⑧':
                case '⑨':
                case '⑩':
                case '⑪':
                case '⑫':
                case '⑬':
                case '⑭':
                case '⑮':
                case '⑯':
                case '⑰':
                case '⑱':
                case '⑲':
                case '⑳':
                    bRev = true;
                    break;

                default:
                    {
                        bRev = false;
                        break;
                    }
            }
            return (bRev);
        }




        /// <summary>
        /// Splits at the last '!', so any earlier '!' stays in the sheet part. "'My Sheet'!B2"
        /// gives sheet "My Sheet" and cell "B2", and "Sheet1!A1" gives "Sheet1" and "A1".
        /// </summary>
        public static void SplitSheetAndCell(string id, out string sheetName, out string cellName)
        {
            var indexOfInitialSheet = id.LastIndexOf('!');
            // With no '!', or nothing after it, as in "A1" or "Sheet1!", the sheet is empty and
            // the whole id becomes the cell name.
            if (indexOfInitialSheet >= 0 && id.Length > (indexOfInitialSheet + 1))
            {
                var initialSheet = id.Substring(0, indexOfInitialSheet);
                cellName = id.Substring(indexOfInitialSheet + 1);
                // sheetName keeps the raw prefix unless it is quoted at both ends with at least
                // one character inside. "''" stays as it is, and doubled quotes inside are not
                // collapsed.
                sheetName = initialSheet;

                // シート名が存在する場合の処理
                if (initialSheet.Length >= 3 && initialSheet[0] == '\'' && initialSheet[initialSheet.Length - 1] == '\'')
                {
                    // 先頭と末尾がシングルクォートとき
                    sheetName = initialSheet.Substring(1, initialSheet.Length - 2);
                }
            }
            else
            {
                sheetName = "";
                cellName = id;
            }
        }
    }
}
