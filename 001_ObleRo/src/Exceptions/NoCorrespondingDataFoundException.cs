/*
 * Exception type with no members and no message-taking constructor.
 */
using System;

namespace ObleRo.Exceptions
{
    public class NoCorrespondingDataFoundException : Exception
    {
        
    }
}
