/*
 * Holds a formula as two strings, a base form and a full form, plus a list of VariableOfFormula
 * entries. It is a plain holder with public get/set access and no checks, so any value, including
 * null, is accepted. The constructor assigns through the properties and keeps the caller's list
 * reference.
 */
using System.Collections.Generic;

namespace ObleRo.DataStructures
{
    public class CtrlCriteriaIntegerFormula
    {
        private string _baseFormula;
        private string _fullFormula;
        private List<VariableOfFormula> _variableNames;

        public string BaseFormula
        {
            get { return _baseFormula; }
            set { _baseFormula = value; }
        }

        public string FullFormula
        {
            get { return _fullFormula; }
            set { _fullFormula = value; }
        }

        public List<VariableOfFormula> VariableNames
        {
            get { return _variableNames; }
            set { _variableNames = value; }
        }

        public CtrlCriteriaIntegerFormula(string baseFormula, string fullFormula, List<VariableOfFormula> varNames)
        {
            BaseFormula = baseFormula;
            FullFormula = fullFormula;
            VariableNames = varNames;
        }
    }    
}
