/*
 * Holds the chosen control structure for a calculation, with an optional expression, its numeric
 * arguments and per-criterion weights.
 */
using System.Collections.Generic;

namespace ObleRo.DataStructure
{
    public class ControlSetting
    {
        /// <summary>
        /// Starts with AhpWithFormula, no expression and empty non-null lists, so callers can add
        /// entries without null checks.
        /// </summary>
        public ControlSetting()
        {
            ControlStructure = ControlStructureType.AhpWithFormula;
            CalcExpression = null;
            CalcArgs = new List<double>();
            WeightOfCriteria = new List<CriterionWeightSetting>();
        }
        public ControlStructureType ControlStructure { get; set; }

        public string CalcExpression { get; set; }

        public List<double> CalcArgs { get; set; }

        public List<CriterionWeightSetting> WeightOfCriteria { get; set; }
    }
}
