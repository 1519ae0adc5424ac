/*
 * Signals a formula that cannot be converted, such as a reference without a cluster; CalculateUtil
 * reports it as "#REF".
 */
using System;

namespace IReporter.Calculate
{
    public class ParseException : Exception
    {
        public ParseException() { }

        public ParseException(string message) : base(message) { }

        public ParseException(string message, Exception innerException) : base(message, innerException) { }

    }
}
