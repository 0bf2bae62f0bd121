/*
 * Exception whose only content is the message handed to the base Exception.
 */
using System;

namespace ObleRo.Exceptions
{
    public class BlockedSuperMatrixException : Exception
    {
        public BlockedSuperMatrixException(string message) : base(message) { }
    }
}
