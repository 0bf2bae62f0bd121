/*
 * Exception wrapping one CheckErrorOfModel, read-only after construction; no message is set, so
 * Message keeps the base default.
 */
using System;

using ObleRo.DataStructure;

namespace ObleRo.Exceptions
{
    public class VelsabexCheckErrorException : Exception
    {
        private CheckErrorOfModel _error;

        public VelsabexCheckErrorException(CheckErrorOfModel error)
        {
            _error = error;
        }

        public CheckErrorOfModel Error
        {
            get { return _error; }
        }
    }
}
