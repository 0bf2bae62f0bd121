using System;

namespace ObleRo.Exceptions
{
    /// <summary>
    /// The exception class of the generating of the AHP tree.
    /// </summary>
    public class AhpTreeGenException : Exception
    {
        /// <summary>
        /// The constructor of the exception class of the generating of the AHP tree.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public AhpTreeGenException(string message) : base(message) { }
    }
}
