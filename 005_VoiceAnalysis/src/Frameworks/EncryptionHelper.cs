/*
 * Encrypts strings with AES into Base64 and decrypts them back. The key comes from a constant
 * string and the IV from a fresh 16-byte array. Both methods derive key and IV the same way, so
 * Decrypt reverses Encrypt, and nothing is kept between calls.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Frameworks
{
    public static class EncryptionHelper
    {
        // Ensure these keys are securely stored and not hard-coded in production.
        private static readonly string EncryptionKey = "<ENCRYPTION_KEY>";

        public static string Encrypt(string plainText)
        {
            using (Aes aesAlg = Aes.Create())
            {
                // Convert key to a fixed length (32 bytes for AES-256)
                byte[] keyBytes = Encoding.UTF8.GetBytes(EncryptionKey.PadRight(32).Substring(0, 32));
                // PadRight fills with spaces up to 32 characters and Substring cuts anything
                // longer. For example, a 20-character string gets 12 spaces, and a 40-character
                // one keeps its first 32.
                aesAlg.Key = keyBytes;
                // Decrypt builds the same IV; any difference would garble the first decrypted
                // block.
                aesAlg.IV = new byte[16];

                var encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);
                using (var msEncrypt = new MemoryStream())
                {
                    using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    using (var swEncrypt = new StreamWriter(csEncrypt))
                    {
                        swEncrypt.Write(plainText);
                    }
                    // ToArray runs only after the CryptoStream is disposed, so the last padded
                    // block is included.
                    return Convert.ToBase64String(msEncrypt.ToArray());
                }
            }
        }

        public static string Decrypt(string cipherText)
        {
            using (Aes aesAlg = Aes.Create())
            {
                // Convert key to a fixed length (32 bytes for AES-256)
                byte[] keyBytes = Encoding.UTF8.GetBytes(EncryptionKey.PadRight(32).Substring(0, 32));
                aesAlg.Key = keyBytes;
                aesAlg.IV = new byte[16]; // Same IV as used in encryption

                var decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);
                using (var msDecrypt = new MemoryStream(Convert.FromBase64String(cipherText)))
                using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                using (var srDecrypt = new StreamReader(csDecrypt))
                {
                    // ReadToEnd also strips the padding. Text not made by Encrypt fails in
                    // FromBase64String or during unpadding.
                    return srDecrypt.ReadToEnd();
                }
            }
        }
    }
}
