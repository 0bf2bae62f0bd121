/*
 * Exception that adds nothing beyond a message passed to Exception.
 */
using System;

namespace ObleRo.Exceptions
{
    public class WeigthsIntegrateException : Exception
    {
        public WeigthsIntegrateException(string message) : base(message) { }
    }
}
