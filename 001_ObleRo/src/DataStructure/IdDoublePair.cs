namespace ObleRo.DataStructure
{
    /// <summary>
    /// An element id and its weight, as the summary of the AHP matrices keeps them.
    /// </summary>
    public class IdDoublePair
    {
        private string _id;
        private double _value;

        public string Id { get => _id; set => _id = value; }
        public double Value { get => _value; set => _value = value; }

        public IdDoublePair(string id, double val)
        {
            Id = id;
            Value = val;
        }
    }
}
