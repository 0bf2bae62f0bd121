/*
 * Two small mutable records that attach a double to string keys: one holds a single id with a
 * value, the other holds two texts with a value. The constructors store their arguments unchanged,
 * with no range or null checks.
 */
namespace Common.DataStruct
{
    public class StringDoublePair
    {
        private string _id;
        private double  _value;

        public string Id { get => _id; set => _id = value; }
        public double Value { get => _value; set => _value = value; }

        public StringDoublePair(string id, double val)
        {
            Id = id;
            Value = val;
        }
    }
    /// <summary>
    /// Same shape as StringDoublePair, but the value is keyed by two strings instead of one.
    /// </summary>
    public class StringStringDoubleTriple
    {
        private string _text1;
        private string _text2;
        private double _value;

        public string Text1 { get => _text1; set => _text1 = value; }
        public string Text2 { get => _text2; set => _text2 = value; }
        public double Value { get => _value; set => _value = value; }

        public StringStringDoubleTriple(string text1, string text2, double val)
        {
            Text1 = text1;
            Text2 = text2;
            Value = val;
        }
    }
}
