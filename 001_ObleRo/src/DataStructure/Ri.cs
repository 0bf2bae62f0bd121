/*
 * Holds the average random consistency index for each matrix order. Each instance works on its own
 * copy of the static default table, and Clone copies that copy again, so instances never share an
 * array.
 */
using System;

namespace ObleRo.DataStructure
{
    /// <summary>
    /// 平均随机一致性指标RI表(按矩阵阶数n)
    /// </summary>
    public class Ri : ICloneable
    {
        /// <summary>
        /// Saaty的RI值，下标为矩阵阶数n；n≤2时为0
        /// </summary>
        private static readonly double[] DefaultValues =
        {
            0, 0, 0, 0.58, 0.90, 1.12, 1.24, 1.32, 1.41, 1.45, 1.49, 1.51, 1.48, 1.56, 1.57, 1.59
        };

        private double[] _values;

        public Ri()
        {
            _values = (double[])DefaultValues.Clone();
        }

        /// <summary>
        /// 从内存中的表取得n阶矩阵的RI：n≤2时为0，表中没有的n返回-1
        /// </summary>
        public double GetRiByNFromMem(int n)
        {
            if (n <= 2) return 0;
            // The table has 16 entries, indices 0 to 15, so any order of 16 or more gets -1
            // instead of an index exception.
            if (n >= _values.Length) return -1;
            return _values[n];
        }

        public object Clone()
        {
            Ri ret = new Ri();
            ret._values = (double[])_values.Clone();
            return ret;
        }
    }
}
