/*
 * Writes an object as AES-encrypted XML and reads it back. SymDecrypt can read a file only with
 * the same key, IV and serialized type that SymEncrypt used. Both build their cipher through
 * CreateAes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Reads and writes objects as symmetrically encrypted XML files (AES). Key and IV are given
    /// base64-encoded by the caller; an invalid key fails with an exception.
    /// </summary>
    public static class CryptoHelper
    {
        public static void SymEncrypt(string fileName, object data, string key, string iv)
        {
            // The using order matters: the CryptoStream is disposed first and writes the final
            // padded block before the file is closed.
            using (Aes aes = CreateAes(key, iv))
            using (var file = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            using (var crypto = new CryptoStream(file, aes.CreateEncryptor(), CryptoStreamMode.Write))
            {
                new XmlSerializer(data.GetType()).Serialize(crypto, data);
            }
        }

        /// <summary>
        /// The type must be the one the data was serialized as, or XmlSerializer throws.
        /// </summary>
        public static object SymDecrypt(string fileName, Type type, string key, string iv)
        {
            using (Aes aes = CreateAes(key, iv))
            using (var file = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            using (var crypto = new CryptoStream(file, aes.CreateDecryptor(), CryptoStreamMode.Read))
            {
                return new XmlSerializer(type).Deserialize(crypto);
            }
        }

        private static Aes CreateAes(string key, string iv)
        {
            // Both strings must be valid base64, and the decoded key must have an AES key size
            // (16, 24 or 32 bytes) and the IV 16 bytes; otherwise the conversion or the setters
            // throw.
            byte[] keyBytes = Convert.FromBase64String(key);
            byte[] ivBytes = Convert.FromBase64String(iv);
            Aes aes = Aes.Create();
            aes.Key = keyBytes;
            aes.IV = ivBytes;
            return aes;
        }
    }
}
