/*
 * Exception carrying just a message string passed to the base class.
 */
using System;

namespace ObleRo.Exceptions
{
    public class InvalidateMatrixDataException : Exception
    {
        public InvalidateMatrixDataException(string message) : base(message) { }
    }
}
