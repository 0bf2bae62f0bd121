using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ObleRo.Utilities
{
    public class AesCrypter
    {
        #region: Feldek
        // Az AES algoritmus által használt 256 bites (azaz 32 bájtos) kulcs
        private byte[] _keyBytes;

        // Inicializációs vektor
        private byte[] _keyIv;

        // A titkosítás és visszafejtés során felhasználandó kulcs string formában
        private string _key;
        #endregion: Feldek

        #region: Tulajdonságok
        public byte[] KeyIv { get => _keyIv; set => _keyIv = value; }
        /// <summary>
        /// Setting Key recomputes the byte key at once, so the string and byte forms always stay in
        /// step.
        /// </summary>
        public string Key { get => _key; set { _key = value; _keyBytes = GetKey(_key); } }
        #endregion: Tulajdonságok

        #region: Konstruktorok
        public AesCrypter(string key, byte[] keyIv)
        {
            // IV is assigned before Key so a failure in GetKey leaves the IV already stored.
            KeyIv = keyIv;
            Key = key;
        }
        #endregion: Konstruktorok

        #region: Publikus metódusok
        // A titkosítást végző metódus
        public string Encrypt(string message)
        {
            if (_keyBytes == null)
            {
                throw new Exception(Resources.Strings.mesAesCrypterKeyNotSet);
            }

            if (_keyIv == null)
            {
                throw new Exception(Resources.Strings.mesAesCrypterKeyIvNotSet);
            }

            // Output is Base64 of raw ciphertext only; the IV is not included, so the receiver
            // must hold the same IV.
            return Convert.ToBase64String(EncryptStringToBytes_Aes(message, _keyBytes, _keyIv));
        }

        // A visszafejtést végző metódus
        public string Decrypt(string encryptedString)
        {
            byte[] encryptedArray;
            if (_keyBytes == null)
            {
                throw new Exception(Resources.Strings.mesAesCrypterKeyNotSet);
            }
            else
            {
                if (_keyIv != null)
                {
                    // Throws FormatException on text that is not valid Base64, before any
                    // decryption is attempted.
                    encryptedArray = Convert.FromBase64String(encryptedString);
                    return DecryptStringFromBytes_Aes(encryptedArray, _keyBytes, _keyIv);
                }
                else
                {
                    throw new Exception(Resources.Strings.mesAesCrypterKeyIvNotSet);
                }
            }
        }
        #endregion: Publikus metódusok

        #region: Nem publikus metódusok
        // A kulcs megkapja a titkosításhoz használható formátumot
        private byte[] GetKey(string key)
        {
            // Pads with the resource filler text until at least 32 characters; if that text is
            // empty this loop never ends, and a null key throws on Length.
            while (key.Length < 32)
            {
                key += Resources.Strings.sCharToConvert;
            }

            // Cuts to 32 characters so the UTF-8 byte count is at least 32; padding above
            // guarantees the length is reached, so Substring cannot throw.
            key = key.Substring(0, 32);

            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            if (keyBytes.Length > 32)
            {
                // Multi-byte characters can push the UTF-8 form past 32 bytes; truncating keeps
                // the key exactly 256 bits, possibly splitting a character's byte sequence.
                Array.Resize(ref keyBytes, 32);
            }

            return keyBytes;
        }

        #region: Az AES titkosítás
        // A titkosítást végző metódus
        // From http://msdn.microsoft.com/en-us/library/system.security.cryptography.aes.aspx
        private byte[] EncryptStringToBytes_Aes(string plainText, byte[] key, byte[] iv)
        {
            // Check arguments.
            if (plainText == null || plainText.Length <= 0)
            {
                // An empty message is rejected as well as null, so an empty string cannot be
                // encrypted.
                throw new ArgumentNullException(Resources.Strings.ssPlainTextArgument);
            }

            if (key == null || key.Length <= 0)
            {
                throw new ArgumentNullException(Resources.Strings.ssKeyArgument);
            }

            if (iv == null || iv.Length <= 0)
            {
                throw new ArgumentNullException(Resources.Strings.ssIvArgument);
            }

            byte[] encrypted = null;

            // Create an Aes object
            // with the specified key and IV.
            using (Aes aesAlg = Aes.Create())
            {
                // If Aes.Create returns null, encrypted stays null and the caller's Base64
                // conversion throws.
                if (aesAlg != null)
                {
                    // Key length must be 16, 24 or 32 bytes and IV 16 bytes, or the setter throws
                    // CryptographicException.
                    aesAlg.Key = key;
                    aesAlg.IV = iv;

                    // Create an encryptor to perform the stream transform.
                    ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                    // Create the streams used for encryption.
                    using (MemoryStream msEncrypt = new MemoryStream())
                    {
                        using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                        {
                            // StreamWriter defaults to UTF-8 without a byte order mark, which
                            // matches the UTF-8 reader used for decryption.
                            using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                            {
                                // Write all data to the stream.
                                swEncrypt.Write(plainText);
                            }
                            // Read only after the StreamWriter is disposed, which flushes the
                            // CryptoStream and writes the final padded block; reading earlier
                            // would lose the last block.
                            encrypted = msEncrypt.ToArray();
                        }
                    }
                }
            }

            // Return the encrypted bytes from the memory stream.
            return encrypted;
        }

        // A visszafejtést végző metódus
        // From http://msdn.microsoft.com/en-us/library/system.security.cryptography.aes.aspx
        private string DecryptStringFromBytes_Aes(byte[] cipherText, byte[] key, byte[] iv)
        {
            // Check arguments.
            if (cipherText == null || cipherText.Length <= 0)
            {
                throw new ArgumentNullException(Resources.Strings.ssCipherTextArgument);
            }

            if (key == null || key.Length <= 0)
            {
                throw new ArgumentNullException(Resources.Strings.ssKeyArgument);
            }
            if (iv == null || iv.Length <= 0)
            {
                throw new ArgumentNullException(Resources.Strings.ssIvArgument);
            }
            
            string plaintext = null;

            // Create an Aes object
            // with the specified key and IV.
            using (Aes aesAlg = Aes.Create())
            {
                // If Aes.Create returns null, the method returns null instead of throwing.
                if (aesAlg != null)
                {
                    aesAlg.Key = key;
                    aesAlg.IV = iv;

                    // Create a decryptor to perform the stream transform.
                    ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                    // Create the streams used for decryption.
                    using (MemoryStream msDecrypt = new MemoryStream(cipherText))
                    {
                        // A wrong key or IV usually surfaces here as a padding
                        // CryptographicException while reading.
                        using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                        {
                            using (StreamReader srDecrypt = new StreamReader(csDecrypt, Encoding.UTF8))
                            {
                                // Read the decrypted bytes from the decrypting stream
                                // and place them in a string.
                                plaintext = srDecrypt.ReadToEnd();
                            }
                        }
                    }
                }
            }
            return plaintext;
        }
        #endregion: Az AES titkosítás
        #endregion: Nem publikus metódusok
    }
}
