/*
 * Declares an exception type that adds no members to Exception.
 */
using System;

namespace ObleRo.Exceptions
{
    public class LowerElementId2IndexException : Exception
    {
    }
}
