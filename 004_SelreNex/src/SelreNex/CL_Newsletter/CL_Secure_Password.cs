using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SelreNex.CL_Newsletter
{
    /// <summary>
    /// Encrypts the passwords and API keys that are stored in the database and settings files, and
    /// decrypts them for use. AES with a key derived from a fixed passphrase; each value gets its own
    /// random IV, stored in front of the cipher text, and the whole is Base64. Null or empty stays empty.
    /// </summary>
    public static class CL_Secure_Password
    {
        private const string Passphrase = "SelreNex.CL_Secure_Password";
        private static readonly byte[] Salt = Encoding.UTF8.GetBytes("RenraNex-Salt");

        public static string Encrypt(string plainText)
        {
            if (string.IsNullOrEmpty(plainText))
                return string.Empty;

            using (Aes aes = CreateAes())
            using (MemoryStream stream = new MemoryStream())
            {
                aes.GenerateIV();
                stream.Write(aes.IV, 0, aes.IV.Length);
                using (CryptoStream crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] data = Encoding.UTF8.GetBytes(plainText);
                    crypto.Write(data, 0, data.Length);
                }
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        public static string Decrypt(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
                return string.Empty;

            byte[] data = Convert.FromBase64String(cipherText);
            using (Aes aes = CreateAes())
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        private static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(Passphrase, Salt, 1000))
                aes.Key = derive.GetBytes(32);
            return aes;
        }
    }
}
