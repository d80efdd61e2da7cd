using System;
using System.Security.Cryptography;
using System.Text;

namespace Inkjet.Utilities
{
    /// <summary>
    /// Hashing and per-user encryption of strings.
    /// </summary>
    public static class EncryptUtility
    {
        /// <summary>
        /// The MD5 digest (16 bytes) of the UTF-8 bytes of the text.
        /// </summary>
        public static byte[] GetMd5Sum(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                return md5.ComputeHash(Encoding.UTF8.GetBytes(text));
            }
        }

        /// <summary>
        /// Encrypts the text for the current user (DPAPI) and returns it as base64.
        /// </summary>
        public static string Encrypt(string plainText)
        {
            byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(plainText), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(data);
        }

        /// <summary>
        /// Reverses Encrypt; only the user who encrypted the text can decrypt it.
        /// </summary>
        public static string Decrypt(string cipherText)
        {
            byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(cipherText), null, DataProtectionScope.CurrentUser);
            return Encoding.UTF8.GetString(data);
        }
    }
}
