/*
 * Plain holder pairing one expert's id and weight with a list of calculation matrices.
 */
using System.Collections.Generic;

namespace ObleRo.DataStructure
{
    public class ExpertData4Aggregate
    {
        public string Id { get; set; }
        public double Weight { get; set; }
        public List<JudgementMatrix.JudgementMatrix4Calc> Matrices { get; set; }
    }
}
