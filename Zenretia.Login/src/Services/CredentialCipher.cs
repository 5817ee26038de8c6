using System;
using System.Security.Cryptography;
using System.Text;

namespace Zenretia.Login.Services
{
    /// <summary>Encrypts the login ID and password kept for the auto login (AES, the key hashed from the machine's key).</summary>
    internal static class CredentialCipher
    {
        public static string Encrypt(string plain, string key)
        {
            using var aes = Create(key);
            var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), aes.IV);
            return Convert.ToBase64String([.. aes.IV, .. cipher]);
        }

        public static string Decrypt(string stored, string key)
        {
            using var aes = Create(key);
            var bytes = Convert.FromBase64String(stored);
            var iv = bytes.AsSpan(0, aes.BlockSize / 8);
            return Encoding.UTF8.GetString(aes.DecryptCbc(bytes.AsSpan(iv.Length), iv));
        }

        private static Aes Create(string key)
        {
            var aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
            return aes;
        }
    }
}
