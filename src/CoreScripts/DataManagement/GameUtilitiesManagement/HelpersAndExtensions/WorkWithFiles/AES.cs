using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles
{
    /// <summary>
    /// Password-based AES-CBC for save data. The output is Base64 text of salt, IV and cipher text
    /// in that order, so it fits PlayerPrefs and BinaryWriter.Write(string). A fresh random salt
    /// and IV are drawn on every call, so the same text encrypts differently each time.
    /// </summary>
    public static class AES
    {
        private const int SaltSize = 16;
        private const int IvSize = 16;
        private const int KeySize = 32;
        private const int Iterations = 10000;

        public static string Encrypt(string text, string password)
        {
            var salt = RandomNumberGenerator.GetBytes(SaltSize);
            var iv = RandomNumberGenerator.GetBytes(IvSize);
            var plainBytes = Encoding.UTF8.GetBytes(text ?? string.Empty);

            byte[] cipherBytes;
            using (var aes = Aes.Create())
            {
                aes.Key = DeriveKey(password, salt);
                cipherBytes = aes.EncryptCbc(plainBytes, iv, PaddingMode.PKCS7);
            }

            var result = new byte[SaltSize + IvSize + cipherBytes.Length];
            Buffer.BlockCopy(salt, 0, result, 0, SaltSize);
            Buffer.BlockCopy(iv, 0, result, SaltSize, IvSize);
            Buffer.BlockCopy(cipherBytes, 0, result, SaltSize + IvSize, cipherBytes.Length);
            return Convert.ToBase64String(result);
        }

        /// <summary>
        /// Gives an empty string for empty input, and also, with a warning in the log, for text
        /// that is not Base64, is too short, or does not decrypt with this password. Callers read
        /// an empty result as "no saved data".
        /// </summary>
        public static string Decrypt(string text, string password)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            try
            {
                var data = Convert.FromBase64String(text);
                if (data.Length < SaltSize + IvSize + 16)
                {
                    Debug.LogWarning("AES: encrypted data is too short");
                    return string.Empty;
                }

                var salt = new byte[SaltSize];
                var iv = new byte[IvSize];
                var cipherBytes = new byte[data.Length - SaltSize - IvSize];
                Buffer.BlockCopy(data, 0, salt, 0, SaltSize);
                Buffer.BlockCopy(data, SaltSize, iv, 0, IvSize);
                Buffer.BlockCopy(data, SaltSize + IvSize, cipherBytes, 0, cipherBytes.Length);

                using (var aes = Aes.Create())
                {
                    aes.Key = DeriveKey(password, salt);
                    var plainBytes = aes.DecryptCbc(cipherBytes, iv, PaddingMode.PKCS7);
                    return Encoding.UTF8.GetString(plainBytes);
                }
            }
            catch (FormatException e)
            {
                Debug.LogWarning("AES: encrypted data is not Base64: " + e.Message);
                return string.Empty;
            }
            catch (CryptographicException e)
            {
                Debug.LogWarning("AES: data could not be decrypted: " + e.Message);
                return string.Empty;
            }
        }

        private static byte[] DeriveKey(string password, byte[] salt)
        {
            // PBKDF2 with SHA-256 turns the password and salt into a 256-bit key.
            return Rfc2898DeriveBytes.Pbkdf2(password ?? string.Empty, salt, Iterations, HashAlgorithmName.SHA256, KeySize);
        }
    }
}
