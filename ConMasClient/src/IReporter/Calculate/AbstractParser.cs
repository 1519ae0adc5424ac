/*
 * Base of the parsers.
 */
namespace IReporter.Calculate
{
    public abstract class AbstractParser : IParser
    {
        public abstract INode Parse(ILexer lexer);
        public abstract void DebugOutLexicalInformation(string text);
        public abstract void DebugOutParsingInformation(INode node, string text);
    }
}
