/*
 * Kinds of token that CalculateLexer reports and CalculateParser reads.
 */
namespace IReporter.Calculate
{
    public enum TokenType
    {
        Unknown,
        EOF,
        Identifier,
        Number,
        String,
        Boolean,
        Plus,
        Minus,
        Asterisk,
        Slash,
        Percent,
        Mod,
        Equal,
        NotEqual,
        LessThan,
        LessEqual,
        GreaterThan,
        GreaterEqual,
        OpenParen,
        CloseParen,
        OpenBrace,
        CloseBrace,
        Comma,
        Colon,
        SemiColon,
    }
}
