/*
 * Signals a whole-column or whole-row range (such as A:A) that cannot be expanded into cells;
 * CalculateUtil reports it as "#AllRange".
 */
using System;

namespace IReporter.Calculate
{
    public class AllRangeException : Exception
    {
        public AllRangeException() { }

        public AllRangeException(string message) : base(message) { }
    }
}
