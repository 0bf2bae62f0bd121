/*
 * Offers two stateless string helpers: one shortens text to a maximum length with a trailing
 * "...", the other writes an XmlDocument as indented text.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace ObleRo.Utilities
{
    public class Utilities
    {
        /// <summary>
        /// 截取字符串指定长度，并在结尾添加省略号。
        /// </summary>
        public static string GetSimplifiedString(string str, int maxLen)
        {
            if (str == null) return null;

            // Strings of four characters or fewer are returned unchanged even when maxLen is
            // smaller; otherwise maxLen must be at least 3, because Substring receives maxLen
            // minus 3.
            if (str.Length <= 4 || str.Length <= maxLen) return str;
            
            StringBuilder sb = new StringBuilder();

            // 减去"..."3个点的长度
            sb.Append(str.Substring(0, maxLen - 3));
            // For example, "abcdefgh" with maxLen 6 gives "abc...", so the result is exactly
            // maxLen characters long.
            sb.Append("...");

            return sb.ToString();
        }

        /// <summary>
        /// 将XML文档格式化输出到字符串
        /// </summary>
        public static string XmlToString(XmlDocument xmlDoc)
        {
            // 将XML文本内容打印输出到字符串中
            MemoryStream mstream = new MemoryStream();
            XmlTextWriter writer = new XmlTextWriter(mstream, null);
            writer.Formatting = Formatting.Indented;
            xmlDoc.Save(writer);

            StreamReader sr = new StreamReader(mstream, Encoding.UTF8);
            // Saving leaves the stream positioned at its end, so it is rewound before reading, or
            // ReadToEnd would return an empty string.
            mstream.Position = 0;

            string xmlStrOutput = sr.ReadToEnd();

            sr.Close();
            mstream.Close();

            return xmlStrOutput;
        }
    }   // Utilities

}   // ObleRo.Utilities
