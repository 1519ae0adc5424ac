/*
 * A parser turns the tokens of a lexer into a node tree; the Debug members print the tokens or the tree.
 */
namespace IReporter.Calculate
{
    public interface IParser
    {
        INode Parse(ILexer lexer);
        void DebugOutLexicalInformation(string text);
        void DebugOutParsingInformation(INode node, string text);
    }
}
