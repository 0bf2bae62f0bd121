/*
 * Plain exception whose constructor forwards its message to the base Exception.
 */
using System;

namespace ObleRo.Exceptions
{
    public class Md5VerifyFailedException : Exception
    {
        public Md5VerifyFailedException(string message) : base(message) { }
    }
}
