using Zenretia.Common;

namespace Zenretia.Login.Services
{
    /// <summary>Encrypts the login ID and password kept for the auto login, through <see cref="CommonUtil"/> (AES with a random IV in front, the key hashed from the machine's key).</summary>
    internal static class CredentialCipher
    {
        public static string Encrypt(string plain, string key) => CommonUtil.Encrypt(plain, key);

        public static string Decrypt(string stored, string key) => CommonUtil.Decrypt(stored, key);
    }
}
