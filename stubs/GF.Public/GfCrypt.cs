// Stand-in for GfCrypt of the maker's GF.Public library (can't be had): the program's own cipher
// for the sign-in code and the encrypted settings, written from its callers.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace GF.Public
{
    /// <summary>
    /// 对称加密：AES-256-CBC，密钥取自密钥文本的 SHA-256，随机 IV 写在密文前，输出十六进制文本。
    /// </summary>
    public static class GfCrypt
    {
        public static string EnCrypt(string text, string key)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = KeyOf(key);
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(text);
                byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                byte[] all = new byte[aes.IV.Length + cipher.Length];
                Buffer.BlockCopy(aes.IV, 0, all, 0, aes.IV.Length);
                Buffer.BlockCopy(cipher, 0, all, aes.IV.Length, cipher.Length);
                return Convert.ToHexString(all);
            }
        }

        public static string DeCrypt(string text, string key)
        {
            byte[] all = Convert.FromHexString(text.Trim());
            using (Aes aes = Aes.Create())
            {
                aes.Key = KeyOf(key);
                byte[] iv = new byte[16];
                Buffer.BlockCopy(all, 0, iv, 0, 16);
                aes.IV = iv;
                byte[] plain = aes.CreateDecryptor().TransformFinalBlock(all, 16, all.Length - 16);
                return Encoding.UTF8.GetString(plain);
            }
        }

        private static byte[] KeyOf(string key)
        {
            return SHA256.HashData(Encoding.UTF8.GetBytes(key ?? ""));
        }
    }
}
