/*
 * Encrypts and decrypts UTF-8 text with any SymmetricAlgorithm type T. Both directions call
 * Create, which derives the key by PBKDF2 from a fixed passphrase and salt, so text encrypted with
 * one T decrypts only with the same T. Encrypt writes the fresh IV ahead of the cipher bytes, and
 * Decrypt reads it back from there before decrypting the rest.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Dorlevel.Framework.SsoService.SsoContracts.Security
{
    /// <summary>
    /// Encrypts texts with a symmetric algorithm and a key of this installation. Each value gets its own
    /// IV, written before the cipher text; the result is Base64, made URL-safe unless urlSafe is false.
    /// </summary>
    public static class CipherUtility
    {
        private const string Passphrase = "Dorlevel.Framework.SsoService";
        private static readonly byte[] Salt = Encoding.UTF8.GetBytes("SsoContracts.Security");

        public static string Encrypt<T>(string value, bool urlSafe = true) where T : SymmetricAlgorithm, new()
        {
            using (T algorithm = Create<T>())
            using (var stream = new MemoryStream())
            {
                stream.Write(algorithm.IV, 0, algorithm.IV.Length);
                // The CryptoStream must be disposed before stream.ToArray below, so that the final
                // padded block is written.
                using (var crypto = new CryptoStream(stream, algorithm.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(value);
                    crypto.Write(bytes, 0, bytes.Length);
                }
                string text = Convert.ToBase64String(stream.ToArray());
                // Only + and / are swapped; = padding stays as it is.
                return urlSafe ? text.Replace('+', '-').Replace('/', '_') : text;
            }
        }

        public static string Decrypt<T>(string value) where T : SymmetricAlgorithm, new()
        {
            byte[] data = Convert.FromBase64String(value.Replace('-', '+').Replace('_', '/'));
            using (T algorithm = Create<T>())
            {
                // The IV is one block long, for example 16 bytes for a 128-bit block. Input
                // shorter than that makes Array.Copy throw.
                byte[] iv = new byte[algorithm.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                algorithm.IV = iv;
                using (var crypto = new CryptoStream(new MemoryStream(data, iv.Length, data.Length - iv.Length), algorithm.CreateDecryptor(), CryptoStreamMode.Read))
                using (var reader = new StreamReader(crypto, Encoding.UTF8))
                    return reader.ReadToEnd();
            }
        }

        private static T Create<T>() where T : SymmetricAlgorithm, new()
        {
            var algorithm = new T();
            // Uses 10000 iterations. The key length follows T's default KeySize: for example, 256
            // bits gives 32 bytes for Aes.
            using (var key = new Rfc2898DeriveBytes(Passphrase, Salt, 10000))
                algorithm.Key = key.GetBytes(algorithm.KeySize / 8);
            algorithm.GenerateIV();
            return algorithm;
        }
    }
}
