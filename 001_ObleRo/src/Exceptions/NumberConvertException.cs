/*
 * Exception that wraps a message and adds no fields of its own.
 */
using System;


namespace ObleRo.Exceptions
{
    public class NumberConvertException : Exception
    {
        public NumberConvertException(string message) : base(message) { }
    }
}
