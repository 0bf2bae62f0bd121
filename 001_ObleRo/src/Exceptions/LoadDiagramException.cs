/*
 * Empty exception type; it only has the implicit parameterless constructor.
 */
using System;

namespace ObleRo.Exceptions
{
    public class LoadDiagramException : Exception
    {
        
    }
}
