/*
 * Converts strings to and from Base64 text through their UTF-8 bytes; Decrypt throws
 * FormatException when its input is not valid Base64.
 */
using System;
using System.Text;

namespace ZenteTo.Encode
{
    /// <summary>
    /// Base64 text of UTF-8 strings.
    /// </summary>
    public class Base64
    {
        public static string Encrypt(string strText)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(strText));
        }

        public static string Decrypt(string strBase64)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(strBase64));
        }
    }
}
