namespace ZenteTo.CheckCode
{
    /// <summary>
    /// Check codes of download packets.
    /// </summary>
    public class CheckCrc
    {
        /// <summary>
        /// CRC-32 (IEEE 802.3, reflected, initial value and final xor 0xFFFFFFFF) of data[offset .. offset + length).
        /// </summary>
        public static uint GetCrc32_1(byte[] data, int offset, uint length)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = offset; i < offset + length; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return ~crc;
        }

        /// <summary>
        /// CRC-16/XMODEM (polynomial 0x1021, initial value 0) of the first length bytes, as YModem uses it.
        /// </summary>
        public static ushort GetCrc16_1(byte[] data, ushort length)
        {
            ushort crc = 0;
            for (int i = 0; i < length; i++)
            {
                crc ^= (ushort)(data[i] << 8);
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
                }
            }
            return crc;
        }

        /// <summary>
        /// Sum of the bytes data[offset .. offset + length).
        /// </summary>
        public static int GetCheckSum(byte[] data, int offset, int length)
        {
            int sum = 0;
            for (int i = offset; i < offset + length; i++)
            {
                sum += data[i];
            }
            return sum;
        }
    }
}
