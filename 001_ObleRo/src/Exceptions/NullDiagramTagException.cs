using System;

namespace ObleRo.Exceptions
{
    /// <summary>
    /// Raised when a diagram's tag is null; adds no extra fields.
    /// </summary>
    public class NullDiagramTagException : Exception
    {
        
    }
}
