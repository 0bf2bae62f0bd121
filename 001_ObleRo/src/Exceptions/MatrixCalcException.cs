/*
 * Exception holding a caller-supplied message and nothing else beyond Exception.
 */
using System;

namespace ObleRo.Exceptions
{
    public class MatrixCalcException : Exception
    {
        public MatrixCalcException(string message) : base(message) { }
    }
}
