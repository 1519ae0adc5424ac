/*
 * A lexer hands out one token per GetToken call and a token of type EOF at the end.
 */
namespace IReporter.Calculate
{
    public interface ILexer
    {
        Token GetToken();
    }
}
