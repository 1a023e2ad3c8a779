/*
 * Keeps one lazily created instance that reads a Base64 key and IV from two lines of an embedded
 * resource. It uses them to AES-encrypt objects serialized to JSON, returning Base64 text, and to
 * reverse that. Encrypt<T> runs JSON then EncryptString, and Decrypt<T> runs DecryptString then
 * JSON, so both depend on LoadKeys having filled the two fields.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace Frameworks
{
    public sealed class CryptoService
    {
        // Singleton instance
        private static readonly Lazy<CryptoService> lazyInstance = new Lazy<CryptoService>(() => new CryptoService());
        /// <summary>
        /// Lazy&lt;T&gt; in its default mode builds the instance at most once, even when several
        /// threads touch Instance first.
        /// </summary>
        public static CryptoService Instance => lazyInstance.Value;
        private string secret;
        private string iv;

        // Private constructor to enforce singleton pattern, and load the keys
        private CryptoService()
        {
            LoadKeys();
        }

        /// <summary>
        /// Clears both fields first, so a failed reload leaves them null instead of holding the
        /// previous values. The first line is the key and the second the IV. A missing resource
        /// gives a null stream, which makes the StreamReader constructor throw. An empty line only
        /// prints a message, and the next Convert.FromBase64String on the null field throws.
        /// </summary>
        public void LoadKeys()
        {
            secret = null;
            iv = null;
            string resourceName = "Voice Analysis.Assets.AES_Secret_Key.txt";
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            using (StreamReader reader = new StreamReader(stream))
            {
                secret = reader.ReadLine();
                iv = reader.ReadLine();
            }

            if (string.IsNullOrEmpty(secret) || string.IsNullOrEmpty(iv))
            {
                Console.WriteLine("Failed to load keys.");
                return;
            }
        }

        public string Encrypt<T>(T obj)
        {
            string serializedObj = JsonConvert.SerializeObject(obj);
            return EncryptString(serializedObj, secret, iv);
        }

        public T Decrypt<T>(string cipherText)
        {
            return JsonConvert.DeserializeObject<T>(DecryptString(cipherText, secret, iv));
        }

        /// <summary>
        /// The writer and CryptoStream are disposed before ToArray so that the final padded block
        /// is flushed into the memory stream. The decoded key and IV lengths must be valid AES
        /// sizes, or the setters throw.
        /// </summary>
        private string EncryptString(string plainText, string secretKey, string iv)
        {
            using (Aes aesAlg = Aes.Create())
            {
                aesAlg.Key = Convert.FromBase64String(secretKey);
                aesAlg.IV = Convert.FromBase64String(iv);

                ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                    {
                        swEncrypt.Write(plainText);
                    }
                    byte[] encrypted = msEncrypt.ToArray();
                    return Convert.ToBase64String(encrypted);
                }
            }
        }

        /// <summary>
        /// Expects Base64 produced by EncryptString with the same key and IV. Altered text or a
        /// different key usually fails during unpadding with a CryptographicException.
        /// </summary>
        private string DecryptString(string cipherText, string secretKey, string iv)
        {
            using (Aes aesAlg = Aes.Create())
            {
                aesAlg.Key = Convert.FromBase64String(secretKey);
                aesAlg.IV = Convert.FromBase64String(iv);

                ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                using (MemoryStream msDecrypt = new MemoryStream(Convert.FromBase64String(cipherText)))
                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                {
                    return srDecrypt.ReadToEnd();
                }
            }
        }
    }
}
