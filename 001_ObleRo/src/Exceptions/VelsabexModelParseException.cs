/*
 * Exception holding a list of CheckErrorOfModel entries. The getter returns the stored list
 * itself, so callers can change its contents; no message is set.
 */
using System;
using System.Collections.Generic;
using ObleRo.DataStructure;

namespace ObleRo.Exceptions
{
    public class VelsabexModelParseException : Exception
    {
        private List<CheckErrorOfModel> _errors;

        public VelsabexModelParseException(List<CheckErrorOfModel> errors)
        {
            _errors = errors;
        }

        public List<CheckErrorOfModel> Errors
        {
            get { return _errors; }
        }
    }
}
