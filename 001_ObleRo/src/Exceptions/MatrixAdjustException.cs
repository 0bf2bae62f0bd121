/*
 * Member-less exception, so it cannot be given a custom message.
 */
using System;

namespace ObleRo.Exceptions
{
    public class MatrixAdjustException : Exception
    {
        
    }
}
