/*
 * Turns strings and file contents into MD5 digests written as 32 lowercase hex characters with no
 * separators. Each public method first produces bytes, either by encoding a string with an
 * encoding chosen by name or by code page or by reading a whole file into one buffer. It then
 * passes those bytes to the private MD5hash and hex-formats the 16 returned bytes itself. The
 * methods share no state, so they can be called in any order, and every exception from encoding
 * lookup, file access or hashing is thrown on to the caller.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace ObleRo.Utilities
{
    /// <summary>
    /// MD5计算方法集合类
    /// </summary>
    public class Md5Crypter
    {
        /// <summary>
        /// 计算字符串utf8编码的md5值
        /// </summary>
        /// <param name="str">字符串</param>
        /// <returns>md5字符串，全小写无中划线</returns>
        public static string MD5OfStringUTF8(string str)
        {
            return MD5OfString(str, "UTF-8");
        }

        /// <summary>
        /// 计算指定编码方式的字符串的md5值
        /// </summary>
        /// <param name="str">字符串</param>
        /// <param name="encodingName">编码名，&示例:utf-8, gb2312, gb18030</param>
        /// <returns>md5字符串，全小写无中划线</returns>
        public static string MD5OfString(string str, string encodingName)
        {
            try
            {
                // Encoding.GetEncoding throws for an unknown encoding name, and the same text
                // yields different digests under different encodings whenever the encodings
                // produce different bytes for it.
                byte[] hash = MD5hash(Encoding.GetEncoding(encodingName).GetBytes(str));
                // 以小写输出
                string md5Str = "";
                string tmp = null;
                for (int i = 0; i < hash.Length; i++)
                {
                    // Format "x" drops a leading zero, so byte 0x0A becomes "a" and is padded to
                    // "0a"; without the padding the digest would be shorter than 32 characters and
                    // ambiguous.
                    tmp = hash[i].ToString("x");
                    md5Str += tmp.Length < 2 ? "0" + tmp : tmp;
                }
                return md5Str;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 计算文件的md5码
        /// </summary>
        public static string MD5OfFile(string filename)
        {
            try
            {
                FileStream fs = null;
                byte[] buff = null;
                byte[] hash;
                string hashStr;
                string item;

                // The stream is closed when the block is left, also on an exception.
                using (fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    // The buffer is sized to the whole file, so the entire file is held in memory
                    // while it is hashed, and an empty file hashes zero bytes.
                    buff = new byte[fs.Length];
                    new BinaryReader(fs).Read(buff, 0, (int)fs.Length);
                }

                hash = MD5hash(buff);
                hashStr = "";
                for (int i = 0; i < hash.Length; i++)
                {
                    item = hash[i].ToString("x");
                    // This is the same zero padding as in the string methods, so file and string
                    // digests of identical bytes are equal.
                    item = item.Length == 1 ? "0" + item : item;
                    hashStr = string.Concat(hashStr, item);
                }
                return hashStr;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 计算指定编码方式的字符串的md5值
        /// </summary>
        /// <param name="str">字符串</param>
        /// <param name="encodingCodepage">代码页，&示例: UTF-8: 65001, Unicode: 1200, GBK: 936, GB18030: 54936</param>
        /// <returns>md5字符串，全小写无中划线</returns>
        public static string MD5OfString(string str, int encodingCodepage)
        {
            try
            {
                // This overload differs from the name-based one only in looking the encoding up by
                // numeric code page, for example 65001 for UTF-8.
                byte[] hash = MD5hash(Encoding.GetEncoding(encodingCodepage).GetBytes(str));
                // 以小写输出
                string md5Str = "";
                string tmp = null;
                for (int i = 0; i < hash.Length; i++)
                {
                    tmp = hash[i].ToString("x");
                    md5Str += tmp.Length < 2 ? "0" + tmp : tmp;
                }
                return md5Str;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #region 私有方法
        private static byte[] MD5hash(byte[] data)
        {
            // A new provider is created on each call, so nothing is shared between calls.
            return new MD5CryptoServiceProvider().ComputeHash(data);
        }
        #endregion
    }
}
