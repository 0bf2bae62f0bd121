/*
 * Parses a numeric string into a double, accepting either a plain number or a single fraction of
 * the form "a/b".
 */
using System;

using ObleRo.Exceptions;

namespace ObleRo.Utilities
{    
    /// <summary>
    /// 数据转换类
    /// </summary>
    public class NumberConvertor
    {
        /// <summary>
        /// 将字符串转换为Double型数据，字符串可以是小数或者分数(形式为a/b)
        /// </summary>
        public static double ToDouble(string numString)
        {
            double num=0;
            // Plain numbers are tried first, parsed with the current culture's number format.
            if (double.TryParse(numString, out num))
            {
                // 如果字符串可以直接转换.
                return num;
            }
            
            // 如果包含/则尝试转换为分数数据
            string[] numParts = numString.Split('/');

            // "1/2/3" splits into three parts and a string without '/' into one, so both are
            // rejected here.
            if (numParts.Length != 2) 
            {
                throw new NumberConvertException("数据类型非法");
            }
            
            bool isNumerator = double.TryParse(numParts[0], out double fz);
            bool isDenominator = double.TryParse(numParts[1], out double fm);
            if (isNumerator && isDenominator)
            {
                // "3/4" gives 0.75, and a zero denominator yields infinity or NaN instead of an
                // exception.
                return (double)(fz / fm);
            }
            else
            {
                throw new NumberConvertException("数据转换失败");
            }
        }
    }
}
