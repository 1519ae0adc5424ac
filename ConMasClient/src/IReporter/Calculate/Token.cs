/*
 * Holds one lexer token: its TokenType and its value as a plain object. A new token is Unknown
 * until the lexer assigns a type.
 */
using System;

namespace IReporter.Calculate
{
    public class Token
    {
        private TokenType _type;
        private Object _value;

        public TokenType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public Object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public Token()
        {
            Type = TokenType.Unknown;
        }
    }
}
