/*
 * Maps Saaty 1/9 to 9 judgement values onto an even-step scale and back: 3 becomes 2, 1/3 becomes
 * -2, and each function undoes the other.
 */
namespace ObleRo.DataStructure
{
    /// <summary>
    /// Saaty 1/9～9标度与等距级差标度之间的转换：1对应0，互反值对称，1→3→5每个主级差为2
    /// </summary>
    public static class EvenAnd129Converter
    {
        public static double GetEvenFrom129(double value)
        {
            if (value >= 1) return value - 1;
            return 1 - 1 / value;
        }

        public static double Get129FromEven(double value)
        {
            if (value >= 0) return value + 1;
            return 1 / (1 - value);
        }
    }
}
