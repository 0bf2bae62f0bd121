/*
 * Pairs a criterion ID with a weight that stays 1.0 until set.
 */
namespace ObleRo.DataStructure
{
    public class CriterionWeightSetting
    {
        public CriterionWeightSetting()
        {
            Weight = 1.0;
        }

        public string Id { get; set; }

        public double Weight { get; set; }
    }
}
