/*
 * Holds the message texts for AesCrypter errors, the names of its plainText, cipherText, Key and
 * IV arguments, and the padding string used when a key has fewer than 32 characters.
 */
namespace ObleRo.Resources
{
    /// <summary>
    /// AesCrypter的提示信息和补齐密钥用的字符
    /// </summary>
    public static class Strings
    {
        public const string mesAesCrypterKeyNotSet = "The AES key is not set.";
        public const string mesAesCrypterKeyIvNotSet = "The AES initialization vector is not set.";
        public const string ssPlainTextArgument = "plainText";
        public const string ssCipherTextArgument = "cipherText";
        public const string ssKeyArgument = "Key";
        public const string ssIvArgument = "IV";

        /// <summary>
        /// 密钥不足32个字符时用来补齐的字符串
        /// </summary>
        public const string sCharToConvert = "#";
    }
}
