/*
 * Raised when a custom attribute value cannot be parsed as its declared type. OutputIntfaceFile
 * catches it, logs it and skips that attribute.
 */
using System;

namespace Wellarix.BrilaTra.Common.Linkage.IWpro
{
    public class IWproAttributeInvalidValueException : Exception
    {
        public IWproAttributeInvalidValueException()
            : base()
        {
        }

        public IWproAttributeInvalidValueException(string message)
         : base(message)
        {
        }

        public IWproAttributeInvalidValueException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
