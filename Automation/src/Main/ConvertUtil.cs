/*
 * Bit and byte helpers: splitting a byte into bits, and converting between int and big-endian 4
 * bytes.
 */
namespace Main
{
    public class ConvertUtil
    {
        /// <summary>
        /// 字节拆成 8 位，第 0 项为最低位（bit 0）
        /// </summary>
        public static byte[] toBitArray(byte value)
        {
            byte[] bits = new byte[8];
            for (int i = 0; i < 8; i++)
                bits[i] = (byte)((value >> i) & 0x01);
            return bits;
        }

        /// <summary>
        /// int 转 4 字节，高位在前（大端）
        /// </summary>
        public static byte[] Int_4byte(int value)
        {
            // 258 gives 00 00 01 02; negatives use two's complement, so -1 gives FF FF FF FF.
            return new byte[]
            {
                (byte)(value >> 24),
                (byte)(value >> 16),
                (byte)(value >> 8),
                (byte)value
            };
        }

        /// <summary>
        /// 4 字节（高位在前）转 int，Int_4byte 的逆运算
        /// </summary>
        public static int ByteArrayToInt(byte[] bytes)
        {
            int value = 0;
            // Only the first 4 bytes are used; a shorter array gives a smaller value, e.g. [01,02]
            // gives 258, and an empty array gives 0.
            for (int i = 0; i < bytes.Length && i < 4; i++)
                value = (value << 8) | bytes[i];
            return value;
        }
    }
}
