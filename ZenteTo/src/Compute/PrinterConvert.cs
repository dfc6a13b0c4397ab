namespace ZenteTo.Compute
{
    /// <summary>
    /// Printer convert.
    /// </summary>
    public class PrinterConvert
    {
        /// <summary>
        /// Dot to Mm.
        /// </summary>
        /// <returns>The mm.</returns>
        /// <param name="intDotValue">Int dot value.</param>
        /// <param name="intDpiValue">Int dpi value.</param>
        public static int Dot2Mm(int intDotValue, ushort intDpiValue)
        {
            // A dpi of 0 returns 0 rather than dividing by zero.
            if (intDpiValue == 0)
            {
                return 0;
            }
            // The cast truncates toward zero: 800 dots at 203 dpi is 100.098 mm, which gives 100.
            return (int)((25.4 / intDpiValue) * intDotValue);
        }

        /// <summary>
        /// Mm to Dot.
        /// </summary>
        /// <returns>The dot.</returns>
        /// <param name="intMmValue">Int mm value.</param>
        /// <param name="intDpiValue">Int dpi value.</param>
        public static int Mm2Dot(int intMmValue, ushort intDpiValue)
        {
            if (intDpiValue < 0)
            {
                return 0;
            }
            // The cast truncates: 100 mm at 203 dpi is 799.2, which gives 799 dots. A dpi of 0
            // gives 0.
            return (int)((intDpiValue / 25.4) * intMmValue);
        }
    }
}
