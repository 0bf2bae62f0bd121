/*
 * Message-only exception; the constructor just forwards its text to Exception.
 */
using System;

namespace ObleRo.Exceptions
{
    public class DataStructureException : Exception
    {
        public DataStructureException(string message) : base(message) { }
    }
}
