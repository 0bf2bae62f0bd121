/*
 * Approximates a double by a fraction a/b with a separate sign flag. The double constructor
 * expands the magnitude with ContinuedFraction and rebuilds several truncations of its term list
 * through the ContinuedFraction constructor. It then keeps the truncation closest to the value.
 * ToString prints either that fraction or the original value in a numeric format, depending on
 * IsScale19 and on the size of a and b.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObleRo.Utilities
{
    /// <summary>
    /// 基于连分数原理的分数逼近
    /// </summary>
    public class Fraction
    {
        /// <summary>
        /// 符号
        /// </summary>
        private bool sign;

        /// <summary>
        /// 分子
        /// </summary>
        private uint a;

        /// <summary>
        /// 原始值
        /// </summary>
        private double oriValue;

        /// <summary>
        /// 分母
        /// </summary>
        private uint b;

        /// <summary>
        /// 是否逼近19尺子。如果为true，则优先使用以19为分母的逼近方式。
        /// </summary>
        private bool isScale19;

        /// <summary>
        /// 显示误差精度
        /// </summary>
        private string _showPreciseString;

        public uint A { get => a; set => a = value; }
        public uint B { get => b; set => b = value; }
        public double OriValue => oriValue;
        public bool IsScale19 { get => isScale19; set => isScale19 = value; }
        public string ShowPreciseString { get => _showPreciseString; set => _showPreciseString = value; }

        public Fraction()
        {
            isScale19 = true;
        }

        /// <summary>
        /// 将浮点数转为连分数表达
        /// </summary>
        /// <param name="val">要转为分数的浮点数</param>
        /// <param name="showPreciseString">误差显示精度</param>
        /// <param name="is19">是否逼近19尺子。如果为true，则优先使用以19为分母的逼近方式。</param>
        public Fraction(double val, string showPreciseString = "F4", bool is19 = true)
        {
            isScale19 = true;
            oriValue = val;
            isScale19 = is19;
            sign = val < 0;
            _showPreciseString = showPreciseString;
            if (sign)
                val = -val;
            // Magnitudes below 1e-12 become exactly 0/1 with a positive sign, so ContinuedFraction
            // is never built from zero or a tiny value.
            if (val < 0.000000000001)
            {
                a = 0;
                b = 1;
                sign = false;
                return;
            }
            ContinuedFraction cf = new ContinuedFraction(val);
            List<uint> nums = new List<uint>(cf.Numbers.Count);
            foreach (uint n in cf.Numbers)
            {
                nums.Add(n);
            }
            // Candidates start four terms before cf.IndexZheng, or at the first term if that index
            // is negative. The earlier prefix stays in cf.Numbers and each later term is appended
            // in turn, so every candidate is a longer truncation.
            int remain = cf.IndexZheng - 4;
            if (remain < 0)
                remain = 0;
            cf.Numbers.RemoveRange(remain, cf.Numbers.Count - remain);

            List<Fraction> fracs = new List<Fraction>();
            List<double> errors = new List<double>();
            for (int i = remain; i < nums.Count; i++)
            {
                cf.Numbers.Add(nums[i]);
                Fraction frac = new Fraction(cf);
                double fracValue = frac.ToDouble();
                fracs.Add(frac);
                errors.Add(Math.Abs(fracValue - val));
            }

            int bestId = 0;
            double minError = 1e100;
            for (int i = 0; i < errors.Count; i++)
            {
                // Strict comparison keeps the earliest, shortest truncation when errors are equal.
                if (errors[i] < minError)
                {
                    bestId = i;
                    minError = errors[i];
                }
            }
            // Only a and b are copied; sign and oriValue keep the values set above, so a negative
            // input stays negative.
            a = fracs[bestId].a;
            b = fracs[bestId].b;
        }

        public Fraction(ContinuedFraction confrac)
        {
            isScale19 = true;
            b = 1;
            sign = false;
            // Evaluates the terms from the last one backward: each step inverts a/b and adds the
            // next earlier term times b. For terms [0, 2]: start at 2/1, invert to 1/2, add 0*2,
            // giving 1/2.
            a = confrac.Numbers[confrac.Numbers.Count - 1];
            for (int i = confrac.Numbers.Count - 2; i >= 0; i--)
            {
                Invert();
                a += b * confrac.Numbers[i];
            }
        }

        public override string ToString()
        {
            if (isScale19)
            {
                // With IsScale19, only 1/1 to 1/9 reach the fraction form below. For example, 2/3
                // prints OriValue with the precision format (0.6667 for F4), and 3/1 prints
                // OriValue with F0.
                if (b > 9)
                    return oriValue.ToString(_showPreciseString);
                if (a != 1)
                {
                    if (b == 1)
                        return oriValue.ToString("F0");
                    return oriValue.ToString(_showPreciseString);
                }
            }
            // Also reached for every value when IsScale19 is false; whole numbers omit the "/1".
            return (sign ? "-" : "") + a + (b == 1 ? "" : "/" + b);
        }

        public double ToDouble()
        {
            double i = a / (double)b;
            return sign ? -i : i;
        }

        private void Invert()
        {
            uint c = b;
            b = a;
            a = c;
        }
    }
}
