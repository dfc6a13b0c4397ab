/*
 * Converts between text, byte arrays and hexadecimal strings. Hex2Text and Hex2Array drop all
 * whitespace and parse the remaining digit pairs into bytes, and Hex2Text then decodes those bytes
 * with the given encoding. Text2Hex encodes the text and passes the bytes to Array2Hex, which
 * writes each byte as two uppercase digits followed by a space. Output from Array2Hex can be fed
 * straight back to Hex2Array, because the parsers strip the spaces.
 */
using System;
using System.Text;
using System.Linq;
using System.Globalization;

namespace ZenteTo.Encode
{
    /// <summary>
    /// Hex text.
    /// </summary>
    public class HexText
    {
        /// <summary>
        /// Hex2s the text.
        /// </summary>
        /// <returns>The text.</returns>
        /// <param name="strSource">String source.</param>
        /// <param name="encoding">Encoding.</param>
        /// <param name="intResultCode">Int result code.</param>
        public static String Hex2Text(string strSource, Encoding encoding, out int intResultCode)
        {
            // Result code 0 means success; -1 means that the input, once whitespace is removed,
            // has an odd number of characters.
            intResultCode = 0;
            StringBuilder builder = new StringBuilder();
            foreach (char c in strSource.ToCharArray())
            {
                if (!char.IsWhiteSpace(c))
                {
                    builder.Append(c);
                }
            }
            if (builder.Length % 2 != 0)
            {
                intResultCode = -1;
                return "";
            }
            byte[] mBytes = new byte[builder.Length / 2];
            for (int i = 0; i < mBytes.Length; i++)
            {
                // Pairs are read left to right, so "4 1 0a" cleans to "410a" and gives the bytes
                // 0x41 and 0x0A. A non-hex character makes byte.Parse throw a FormatException
                // rather than set the result code.
                string strHex = String.Format("{0}{1}", builder[i * 2], builder[i * 2 + 1]);
                mBytes[i] = byte.Parse(strHex, NumberStyles.AllowHexSpecifier);
            }

            return encoding.GetString(mBytes);
        }

        /// <summary>
        /// Text2s the hex.
        /// </summary>
        /// <returns>The hex.</returns>
        /// <param name="strSource">String source.</param>
        /// <param name="encoding">Encoding.</param>
        public static String Text2Hex(string strSource, Encoding encoding)
        {
            return Array2Hex(encoding.GetBytes(strSource));
        }

        /// <summary>
        /// Hexs the array.
        /// </summary>
        /// <returns>The array.</returns>
        /// <param name="strSource">String source.</param>
        /// <param name="intResultCode">Int result code.</param>
        public static byte[] Hex2Array(string strSource, out int intResultCode)
        {
            intResultCode = 0;
            StringBuilder builder = new StringBuilder();
            foreach (char c in strSource.ToCharArray())
            {
                if (!char.IsWhiteSpace(c))
                {
                    builder.Append(c);
                }
            }
            // An odd count returns null, not an empty array, with the result code set to -1.
            if (builder.Length % 2 != 0)
            {
                intResultCode = -1;
                return null;
            }
            byte[] mBytes = new byte[builder.Length / 2];
            for (int i = 0; i < mBytes.Length; i++)
            {
                string strHex = String.Format("{0}{1}", builder[i * 2], builder[i * 2 + 1]);
                mBytes[i] = byte.Parse(strHex, NumberStyles.AllowHexSpecifier);
            }
            return mBytes;
        }

        /// <summary>
        /// Array2s the hex.
        /// </summary>
        /// <returns>The hex.</returns>
        /// <param name="byteSource">Byte source.</param>
        public static string Array2Hex(byte[] byteSource)
        {
            StringBuilder builder = new StringBuilder();
            foreach (byte v in byteSource)
            {
                    // X2 pads each byte to two uppercase digits, so byte 10 becomes "0A ". Every
                    // byte takes three characters, including a trailing space after the last one.
                    builder.Append(v.ToString("X2"));
                    builder.Append(" ");
            }
            return builder.ToString();
        }
    }
}
