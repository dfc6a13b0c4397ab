using System;
using System.Security.Cryptography;
using System.Text;

namespace Automation.Helper
{
    public class Encryption
    {
        /// <summary>
        /// AES 加密，结果为 Base64。
        /// 规则（平台端按同样规则校验 encryption）：AES-CBC，PKCS7 填充，明文按 UTF-8；
        /// 密钥 = key 的 UTF-8 字节，不足补 0x00、超出截断，长度取 16/24/32 中不小于它的最小者（超过 32 取 32）；
        /// 向量 = iv 的 UTF-8 字节，补 0x00 或截断到 16 字节。
        /// 例如 PostHelper 的 "&lt;AES_KEY&gt;"（9 字节）补成 16 字节，即 AES-128。
        /// </summary>
        public static string AesEncrypt(string text, string key, string iv)
        {
            byte[] keyBytes = Encoding.UTF8.GetBytes(key ?? "");
            int keyLength = keyBytes.Length <= 16 ? 16 : keyBytes.Length <= 24 ? 24 : 32;
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                aes.Key = Fit(keyBytes, keyLength);
                aes.IV = Fit(Encoding.UTF8.GetBytes(iv ?? ""), 16);
                byte[] plain = Encoding.UTF8.GetBytes(text ?? "");
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
                }
            }
        }

        // 补 0x00 或截断到 length 字节
        private static byte[] Fit(byte[] bytes, int length)
        {
            byte[] result = new byte[length];
            Array.Copy(bytes, result, Math.Min(bytes.Length, length));
            return result;
        }
    }
}
