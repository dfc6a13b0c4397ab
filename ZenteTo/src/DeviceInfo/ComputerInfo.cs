using System;
using System.Management;
using System.Text;

namespace ZenteTo.DeviceInfo
{
    /// <summary>
    /// Compute info and get computer infomation
    /// </summary>
    public class ComputerInfo
    {
        /// <summary>
        /// 读取硬件信息
        /// </summary>
        /// <returns>The hardware info.</returns>
        /// <param name="strHardwarePath">String hardware path.</param>
        /// <param name="strHardwareProperties">String hardware properties.</param>
        public static string GetHardwareInfo(string strHardwarePath, string strHardwareProperties)
        {
            // Joins the property value from every instance of the WMI class with no separator, so
            // two disks with serials "A1" and "B2" give "A1B2".
            String info = "";
            ManagementClass cimobject = new ManagementClass(strHardwarePath);
            ManagementObjectCollection moc = cimobject.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                // Instances that lack the property or hold a null value are skipped; if none
                // match, the result is an empty string.
                if (mo.Properties[strHardwareProperties] != null && mo.Properties[strHardwareProperties].Value != null)
                {
                    info += mo.Properties[strHardwareProperties].Value.ToString();
                }
            }
            return info;
        }

        /// <summary>
        /// Gets the board identifier.
        /// </summary>
        /// <returns>The board identifier.</returns>
        public static string GetBoardId()
        {
            return GetHardwareInfo("Win32_BaseBoard", "SerialNumber");
        }

        /// <summary>
        /// Gets the cpu identifier.
        /// </summary>
        /// <returns>The cpu identifier.</returns>
        public static string GetCpuId()
        {
            return GetHardwareInfo("Win32_Processor", "ProcessorId");
        }

        /// <summary>
        /// Gets the harddisk identifier.
        /// </summary>
        /// <returns>The harddisk identifier.</returns>
        public static string GetHarddiskId()
        {
            return GetHardwareInfo("Win32_PhysicalMedia", "SerialNumber");
        }

        /// <summary>
        /// Gets the machine code.
        /// </summary>
        /// <returns>The machine code.</returns>
        public static string GetMachineCode(string strAppId)
        {
            // Upper-casing lets lowercase letters pass the A-Z filter below instead of being
            // dropped.
            string strBoardId = GetBoardId().ToUpper();
            string strCpuId = GetCpuId().ToUpper();
            string strHardSreialNumber = GetHarddiskId().ToUpper();
            strAppId = strAppId.ToUpper();
            char[] aryBoard = strBoardId.ToCharArray();
            char[] aryCpu = strCpuId.ToCharArray();
            char[] aryHard = strHardSreialNumber.ToCharArray();
            char[] aryApp = strAppId.ToCharArray();
            StringBuilder sb = new StringBuilder();

            // The loop runs to the length of the longest source, and shorter sources simply add
            // nothing at the higher positions.
            int c1 = Math.Max(aryApp.Length, Math.Max(aryBoard.Length, Math.Max(aryCpu.Length, aryHard.Length)));
            // Characters are taken from the last position down to the first, and at each position
            // in the order app, board, CPU, disk. For example, app "AB", board "12", CPU "X" and
            // an empty disk give "B2A1X". Changing this order changes the code produced for the
            // same machine.
            for (int i = c1 - 1; i >= 0; i--)
            {
                if (i < aryApp.Length)
                {
                    if (IsUppercaseNumeric(aryApp[i]))
                    {
                        sb.Append(aryApp[i]);
                    }
                }
                if (i < aryBoard.Length)
                {
                    if (IsUppercaseNumeric(aryBoard[i]))
                    {
                        sb.Append(aryBoard[i]);
                    }
                }
                if (i < aryCpu.Length)
                {
                    if (IsUppercaseNumeric(aryCpu[i]))
                    {
                        sb.Append(aryCpu[i]);
                    }
                }
                if (i < aryHard.Length)
                {
                    if (IsUppercaseNumeric(aryHard[i]))
                    {
                        sb.Append(aryHard[i]);
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Determines whether character is upper case and number.
        /// </summary>
        /// <returns><c>true</c> if character is upper case and number; otherwise, <c>false</c>.</returns>
        /// <param name="character">Character.</param>
        public static bool IsUppercaseNumeric(Char character)
        {
            // Accepts only ASCII '0'-'9' (48-57) and 'A'-'Z' (65-90), so punctuation, spaces and
            // non-ASCII letters are dropped.
            if (character >= 48 && character <= 57)
                return true;

            if (character >= 65 && character <= 90)
                return true;

            return false;
        }

    }
}
