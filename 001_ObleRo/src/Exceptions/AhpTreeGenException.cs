using System;

namespace ObleRo.Exceptions
{
    /// <summary>
    /// Raised when generating an AHP tree fails; carries no extra data.
    /// </summary>
    public class AhpTreeGenException : Exception
    {
        
    }
}
