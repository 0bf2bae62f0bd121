/*
 * Pairs a string element id with a double weight, which the constructor sets together through the
 * properties. Nothing checks the values, so null ids and negative or non-finite weights are kept
 * as given.
 */
namespace ObleRo.DataStructure
{
    public class PairOfElementIdAndWeight
    {
        public PairOfElementIdAndWeight(string elementId, double weight)
        {
            this.ElementId = elementId;
            this.Weight = weight;
        }

        private string _elementId;

        private double _weight;
        public string ElementId
        {
            get
            {
                return this._elementId;
            }
            set
            {
                this._elementId = value;
            }
        }

        public double Weight
        {
            get
            {
                return this._weight;
            }
            set
            {
                this._weight = value;
            }
        }
    }
}
