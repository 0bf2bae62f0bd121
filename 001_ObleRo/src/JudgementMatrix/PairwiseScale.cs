/*
 * PairwiseScale stores a pairwise-comparison scale as the comma-separated string
 * ScalesValueString, whose entries sit on either side of an equal marker (EqualScaleString). It
 * converts between three forms: signed user indices such as 3 or -4, zero-based positions in the
 * split list, and numeric values. The constructors fill the list from constants by scale type, and
 * VerifyScaleData checks that the list is balanced and numeric. Every lookup splits
 * ScalesValueString again on each call, so a changed string takes effect at once.
 * GetSimilarIndexByDoubleValue parses all values, finds the closest entry, and turns its position
 * back into a user index through GetIndexByZeroBasedIndex.
 */
using System;
using ObleRo.Utilities;

namespace ObleRo.JudgementMatrix
{
    /// <summary>
    /// 表示相对度量标准的结构（尺度结构）。相对度量设计为一个单位为一个尺度等级。
    /// </summary>
    public class PairwiseScale
    {
        // 当值没有设值的时候，为这个值。
        static readonly int NullValue = -1;

        /// <summary>
        /// 获取没有取值的无效值。
        /// </summary>
        public static int NaValue { get { return NullValue; } }

        /// <summary>
        /// 获取或设置标准的类型。
        /// </summary>
        public ScaleType TypeOfScale { get; set; }

        /// <summary>
        /// 获取或设置标准的标识。
        /// </summary>
        public Guid ScaleId { get; set; }

        /// <summary>
        /// 获取或设置标准的名称。
        /// </summary>
        public string ScaleName { get; set; }

        /// <summary>
        /// 获取或设置标准中的各种度量是否为互反的。
        /// </summary>
        public bool IsReciprocal { get; set; }

        /// <summary>
        /// 获取或设置标准中，表示标准相等的字符串， 比如“相同”等。
        /// </summary>
        public string EqualScaleString { get; set; }

        /// <summary>
        /// 获取或设置标准中，所有标准的取值字符串。
        /// </summary>
        public string ScalesValueString { get; set; }

        /// <summary>
        /// 构造比较类型的实例。
        /// </summary>
        public PairwiseScale()
        {
            // Gives the same settings as the Scale19 branch of the typed constructor, so both
            // constructors start from the same default scale.
            TypeOfScale = ScaleType.Scale19;
            EqualScaleString = Const.ScaleIndexEqualValue;
            ScaleName = Const.ScaleNameDictionary[Const.ScaleType1_9];
            IsReciprocal = true;

            ScalesValueString = ConstNum.STR123456789;
        }

        /// <summary>
        /// 根据一个标准类型构造当前实例。
        /// </summary>
        public PairwiseScale(ScaleType scaleType)
        {
            TypeOfScale = scaleType;
            switch (scaleType)
            {
                // The default branch repeats the Scale19 settings, so a ScaleType value without
                // its own case falls back to that scale.
                default:
                    ScaleName = Const.ScaleNameDictionary[Const.ScaleType1_9];
                    ScalesValueString = ConstNum.STR123456789;
                    IsReciprocal = true;
                    EqualScaleString = Const.ScaleIndexEqualValue;
                    break;
                case ScaleType.Scale19:
                    ScaleName = Const.ScaleNameDictionary[Const.ScaleType1_9];
                    ScalesValueString = ConstNum.STR123456789;
                    IsReciprocal = true;
                    EqualScaleString = Const.ScaleIndexEqualValue;
                    break;
                case ScaleType.Scale15:
                    ScaleName = Const.ScaleNameDictionary[Const.ScaleType1_7];
                    ScalesValueString = ConstScale.STR111357;
                    IsReciprocal = true;
                    EqualScaleString = Const.ScaleIndexEqualValue;
                    break;
                case ScaleType.Scale13:
                    ScaleName = Const.ScaleNameDictionary[Const.ScaleType2_6];
                    ScalesValueString = ConstScale.STR22456;
                    IsReciprocal = true;
                    EqualScaleString = Const.ScaleIndexEqualValue;
                    break;
                case ScaleType.Scale12:
                    ScaleName = Const.ScaleNameDictionary[Const.ScaleType1_2];
                    ScalesValueString = ConstNum.STR11112;
                    IsReciprocal = true;
                    EqualScaleString = Const.ScaleIndexEqualValue;
                    break;
            }
        }

        /// <summary>
        /// 检查标准数据的取值是否正确。
        /// </summary>
        /// <returns>取值是否正确。</returns>
        public bool VerifyScaleData()
        {
            // Counts the entries before the first equal marker and the entries after it; the
            // markers themselves are never counted. For "a,b,E,c,d" with marker E both counts are
            // 2, so the list is balanced. With no marker at all, every entry counts as before, so
            // a list with entries fails.
            int nMinusCount = 0;
            int nCount = 0;
            bool isBeforeEqualValue = true;
            string[] strVals = ScalesValueString.Split(',');

            for (int i = 0; i < strVals.Length; i++)
            {
                if (strVals[i].Equals(EqualScaleString))
                {
                    isBeforeEqualValue = false;
                }
                else if (isBeforeEqualValue)
                {
                    nCount++;
                }
                else
                {
                    nMinusCount++;
                }
            }

            if (nCount != nMinusCount)
            {
                return false;
            }

            // Runs as a second pass that only checks that every entry converts to a number. Any
            // exception from the conversion makes the scale invalid.
            try
            {
                for (int i = 0; i < strVals.Length; i++)
                {
                    NumberConvertor.ToDouble(strVals[i]);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 获取当前标度的所有取值。
        /// </summary>
        /// <returns>当前标度的所有取值字符串。</returns>
        public double[] GetScaleValues()
        {
            string[] strVals = ScalesValueString.Split(',');

            double[] vals = new double[strVals.Length];

            try
            {
                for (int i = 0; i < strVals.Length; i++)
                {
                    double val = NumberConvertor.ToDouble(strVals[i]);
                    vals[i] = val;
                }
            }
            catch (Exception)
            {
                // Returns null instead of a partly filled array when any entry fails to convert.
                return null;
            }

            return vals;
        }

        /// <summary>
        /// 获取当前标度的个数。
        /// </summary>
        /// <returns>尺度个数。</returns>
        public int NumberOfScaleLevel()
        {
            // Counts the entries up to the first marker and adds one for the marker itself. For 17
            // entries with the marker at position 8, the result is 9. With no marker, the result
            // is Length + 1.
            string[] strVals = ScalesValueString.Split(',');

            int nCount = 0;
            int i = 0;

            for (; i < strVals.Length; i++)
            {
                if (strVals[i].Equals(EqualScaleString))
                {
                    break;
                }
                nCount++;
            }


            return nCount + 1;
        }

        /// <summary>
        /// 根据序号取得当前标度的某个级别值字符串。
        /// </summary>
        /// <param name="index">序号值。例如3，-4等。</param>
        /// <returns>序号对应的尺度的取值。</returns>
        public string GetScaleLevelStringByIndex(int index)
        {
            string[] strVals = ScalesValueString.Split(',');

            // For an odd-length balanced list, Length / 2 is the marker's position. With 17
            // entries nCount is 8. Index 3 maps to 8+3-1=10 and index -4 maps to 8-4+1=5. Both 1
            // and -1 land on the marker at 8. An index outside the list throws
            // IndexOutOfRangeException at the array access.
            int nCount = strVals.Length / 2;

            // 转换用户给定的 index 为 0 基索引。
            int realOffsetIndex = 0;
            if (index > 0)
            {
                realOffsetIndex = nCount + index - 1;
            }
            else
            {
                realOffsetIndex = nCount + index + 1;
            }

            return strVals[realOffsetIndex];
        }

        /// <summary>
        /// 根据用户标度的序号取得 0 基序号。
        /// </summary>
        /// <param name="index">序号值。例如3，-4等。</param>
        /// <returns>序号对应的尺度的的 0 基索引。</returns>
        public int GetZeroBasedScaleLevelByIndex(int index)
        {
            // Indices at or beyond the column bounds give the last or first position, so they are
            // never mapped through nCount.
            if (index >= Const.MaxColumnNumber)
            {
                // Clamps indices at or past the bounds to the ends of the list. This matches the
                // MinColumnNumber and MaxColumnNumber values that GetSimilarIndexByDoubleValue
                // returns for values outside the scale.
                return ScalesValueString.Split(',').Length - 1;
            }

            if (index <= Const.MinColumnNumber)
            {
                return 0;
            }

            int nCount = ScalesValueString.Split(',').Length / 2;

            int retIndex = 0;
            if (index > 0)
            {
                retIndex = nCount + index - 1;
            }
            else
            {
                retIndex = nCount + index + 1;
            }

            return retIndex;
        }

        /// <summary>
        /// 根据用户尺度的序号值，取得尺度级别的实际值。
        /// </summary>
        /// <param name="index">序号。</param>
        /// <returns>尺度级别。</returns>
        public double GetScaleLevelValueByIndex(int index)
        {
            return NumberConvertor.ToDouble(GetScaleLevelStringByIndex(index));
        }

        /// <summary>
        /// 根据用户给定的尺度的 0 基序号取得用户序号。
        /// </summary>
        /// <param name="indexZeroBased">0 基序号。</param>
        /// <returns>用户序号。</returns>
        public int GetIndexByZeroBasedIndex(int indexZeroBased)
        {
            // Inverts the mapping in GetZeroBasedScaleLevelByIndex, using nCount = marker position
            // + 1. With 17 entries nCount is 9: position 8 gives 1, position 5 gives 5-9=-4, and
            // position 10 gives 10-9+2=3.
            int nCount = NumberOfScaleLevel();
            if (indexZeroBased == nCount - 1)
            {
                return 1;
            }

            if (indexZeroBased < nCount)
            {
                return indexZeroBased - nCount;
            }
            else
            {
                return indexZeroBased - nCount + 2;
            }
        }

        /// <summary>
        /// 获取用户指定的数值接近当前尺度的那个索引。
        /// </summary>
        /// <param name="val">用户指定的实数，不能为 -1。对应于属性 IsReciprocal。</param>
        /// <returns>模糊序号。</returns>
        public int GetSimilarIndexByDoubleValue(double val)
        {
            int i;
            double prev;
            int ind;

            // Treats an input of -1 (within 1e-8) as the no-value sentinel and returns it
            // unchanged, so -1 can never be matched as a scale value.
            if (Math.Abs(val - NaValue) < 0.00000001)
            {
                return NaValue;
            }

            double[] vals = GetScaleValues();

            // 如果在尺度值的左边，则直接判断为第一个尺度
            if (val < vals[0])
            {
                // The entries are expected in ascending order, so the first and last values bound
                // the scale.
                return Const.MinColumnNumber;
            }

            // 如果在尺度值的右边，则直接判断为最后一个尺度
            if (val > vals[vals.Length - 1])
            {
                return Const.MaxColumnNumber;
            }

            // The loop returns at once on an exact match within 1e-8. Otherwise it stops at the
            // first entry larger than val. Since val passed the left-edge check without matching
            // vals[0], ind is at least 1, which keeps vals[ind - 1] in range.
            ind = 0;

            // 判断在什么范围
            for (i = 0; i < vals.Length; i++)
            {
                // 首先判断是否有相同的值
                if (Math.Abs(val - vals[i]) < 0.00000001)
                {
                    return GetIndexByZeroBasedIndex(i);
                }

                // 如果尺度值比当前值大
                if (val < vals[i])
                {
                    ind = i;
                    break;
                }
            }

            // 中点
            prev = vals[ind - 1];
            // Splits the gap between the two neighbouring entries at its midpoint, and a tie goes
            // to the upper entry. With neighbours 3 and 5 the midpoint is 4: an input of 4 picks
            // the entry 5, while 3.9 picks the entry 3.
            double tmp = prev + (vals[ind] - prev) / 2;

            // 如果比中间值大
            if (val >= tmp)
            {
                return GetIndexByZeroBasedIndex(ind);
            }
            else
            {
                return GetIndexByZeroBasedIndex(ind - 1);
            }
        }

        /// <summary>
        /// 根据给定的值取得其对称位置上的值。
        /// </summary>
        /// <param name="val">给定的值。</param>
        /// <returns>对称位置上的值。</returns>
        public double GetDiagonalValue(double val)
        {
            // A reciprocal scale mirrors a value as 1/val, so 4 becomes 0.25; an input of 0 gives
            // positive infinity under double division. Otherwise the value is mirrored as 1 - val,
            // so 0.7 becomes 0.3.
            if (IsReciprocal)
            {
                return 1 / val;
            }
            else
            {
                return 1 - val;
            }
        }
    }
}
