/*
 * Exception with no members, so it is raised without a custom message.
 */
using System;

namespace ObleRo.Exceptions
{
    public class AhpCalcException : Exception
    {
        
    }
}
