/*
 * Derives matrix entries from two scale values, either as a ratio that can be clamped to the scale
 * range or as the first value's share of their sum.
 */
namespace Common.AlrivanSurvey
{
    public class ScaleValueConverter
    {
        /// <summary>
        /// 计算倒数比值(用于横向矩阵填充)
        /// </summary>
        /// <param name="x">行标度</param>
        /// <param name="y">列标度</param>
        /// <param name="scaleNumber">标度上限(超出该上限或其倒数者，将被替换)</param>
        /// <param name="canLargeThanScaleLimit">比值结果允许超出合法标度范围</param>
        public static double Reciprocal(double x, double y, int scaleNumber, bool canLargeThanScaleLimit)
        {
            double res = x / y;
            // When clamping, the result is kept within 1/scaleNumber to scaleNumber; for example,
            // x=9 and y=1/3 with scaleNumber 9 gives 27, which is cut to 9.
            if (!canLargeThanScaleLimit)
            {
                if (res > scaleNumber)
                    res = scaleNumber;
                else if (res < 1d / scaleNumber)
                    res = 1d / scaleNumber;
            }

            return res;
        }

        /// <summary>
        /// 计算补余(用于纵向矩阵填充)
        /// </summary>
        /// <param name="x">行标度</param>
        /// <param name="y">列标度</param>
        public static double Complementation(double x, double y)
        {
            // For example, x=3 and y=1 give 0.75; if x+y is zero, the result is infinity, or NaN
            // when both are zero.
            return x / (x + y);
        }
    }
}
