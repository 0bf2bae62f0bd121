/*
 * Empty exception class relying on the implicit default constructor only.
 */
using System;

namespace ObleRo.Exceptions
{
    public class NullDiagramException : Exception
    {
        
    }
}
