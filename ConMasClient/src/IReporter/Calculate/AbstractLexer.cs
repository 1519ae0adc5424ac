/*
 * Base of the lexers: holds the text and a read position. Peek(n) looks n characters ahead without
 * moving, Pop() returns the current character and moves on; past the end both give '\0'.
 */
namespace IReporter.Calculate
{
    public abstract class AbstractLexer : ILexer
    {
        private readonly string _text;
        private int _position = 0;

        protected AbstractLexer(string text)
        {
            _text = text ?? string.Empty;
        }

        public abstract Token GetToken();

        protected char Peek(int offset)
        {
            int index = _position + offset;
            return index < _text.Length ? _text[index] : '\0';
        }

        protected char Pop()
        {
            char ch = Peek(0);
            if (_position < _text.Length)
                _position++;
            return ch;
        }
    }
}
