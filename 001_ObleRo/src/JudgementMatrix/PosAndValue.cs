using System;

namespace ObleRo.JudgementMatrix
{
    /// <summary>
    /// 表示矩阵中带有行列位置的值。
    /// </summary>
    public class PosAndValue : IComparable
    {
        private double _value;

        /// <summary>
        /// 获取或设置当前结构所表示的值。
        /// </summary>
        public double Value
        {
            get { return _value; }
            set { _value = value; }
        }

        private int _row;

        /// <summary>
        /// 获取或设置当前值在矩阵中的行位置。
        /// </summary>
        public int Row
        {
            get { return _row; }
            set { _row = value; }
        }

        private int _column;

        /// <summary>
        /// 获取或设置当前值在矩阵中的列位置。
        /// </summary>
        public int Column
        {
            get { return _column; }
            set { _column = value; }
        }

        /// <summary>
        /// 根据给定的参数初始化对象。
        /// </summary>
        /// <param name="val">当前值。不能为 double.MaxValue 或者 double.NaN</param>
        /// <param name="row">矩阵行位置。</param>
        /// <param name="col">矩阵列位置。</param>
        public PosAndValue(double val, int row, int col)
        {
            _value = val;
            _row = row;
            _column = col;
        }

        /// <summary>
        /// 比较当前 PosAndValue 实例与指定的对象。
        /// </summary>
        /// <param name="obj">要比较对象。</param>
        /// <returns>如 1 表示当前实例大于 obj，-1 表示当前实例小于 obj，0表示和 obj 相等。</returns>
        public int CompareTo(object obj)
        {
            return _value.CompareTo(((PosAndValue)obj).Value);
        }
    }
}
