/*
 * Exposes the shared string-shortening helper as an extension method; the arguments are forwarded
 * unchanged, so every truncation rule lives in Utilities.Utilities.
 */
namespace ObleRo.Extensions
{
    /// <summary>
    /// ObleRo.Utilities.Utilities的字符串方法的扩展方法形式
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// 截取字符串指定长度，并在结尾添加省略号。
        /// </summary>
        public static string GetSimplifiedString(this string str, int maxLen)
        {
            return Utilities.Utilities.GetSimplifiedString(str, maxLen);
        }
    }
}
