/*
 * Builds, parses and checks registration codes tied to a machine code, a register type and a
 * validity period, and keeps an accepted code under HKEY_LOCAL_MACHINE\software.
 * CreateRegisterCode mixes the four quarters of the machine code with the 28 digits of two
 * timestamps and a one-digit type, then appends the 32-hex-digit MD5 of that body.
 * AnalyzeRegisterCode checks the hash and reverses the layout. CheckRegisterCode checks a newly
 * entered code and stores it with '#', the current time and a new hash, passed through
 * Encode.Base64.Encrypt. CheckRegisterStatus reads that value back, checks it and rewrites it with
 * the current time.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Linq;
using Microsoft.Win32;


namespace ZenteTo.Register
{
    /// <summary>
    /// 注册工具类
    /// </summary>
    public class RegisterTool
    {
        //计算软件注册码（加密）
        /// <summary>
        /// 计算软件注册码
        /// </summary>
        /// <param name="strRegisterCode"></param>
        /// <param name="strMachineCode"></param>
        /// <param name="intRegisterType"></param>
        /// <param name="dtBeginTime"></param>
        /// <param name="dtEndTime"></param>
        /// <returns></returns>
        public static int CreateRegisterCode(ref string strRegisterCode, string strMachineCode, int intRegisterType, DateTime dtBeginTime, DateTime dtEndTime)
        {
            // Returns -1 for a machine code under four characters and leaves strRegisterCode
            // untouched.
            if (strMachineCode.Length < 4)
            {
                return -1;
            }

            // The type must fit in a single decimal digit, because it is written as one character
            // and AnalyzeRegisterCode reads back exactly one.
            if (intRegisterType < 0 || intRegisterType > 9)
            {
                return -2;
            }

            // Integer division splits the machine code into quarters, with leftover characters
            // going to the later ones. For length 10 the sizes are 2, 3, 2, 3; for length 16 they
            // are 4 each.
            int index1 = strMachineCode.Length / 4;
            int index2 = (strMachineCode.Length / 2) - index1;
            int index3 = (strMachineCode.Length * 3 / 4) - index1 - index2;
            int index4 = strMachineCode.Length - index1 - index2 - index3;
            string strMachineCode_1 = strMachineCode.Substring(0 , index1);
            string strMachineCode_2 = strMachineCode.Substring(index1, index2);
            string strMachineCode_3 = strMachineCode.Substring(index1 + index2, index3);
            string strMachineCode_4 = strMachineCode.Substring(index1 + index2 + index3, index4);
            // Both times become exactly 14 digits, and each digit is placed on its own below.
            string strTimeBegin = dtBeginTime.ToString("yyyyMMddHHmmss");
            string strTimeEnd = dtEndTime.ToString("yyyyMMddHHmmss");
            StringBuilder sb = new StringBuilder();
            // The body is built from these segments in order: 3 time digits; the third quarter
            // with 3 digits in its middle; 4 digits; the first quarter with 3 inside; 4 digits;
            // the fourth quarter with 2 time digits and the type digit inside; 4 digits; the
            // second quarter with 3 inside; 2 digits. That is 29 fixed characters in all, 28 time
            // digits plus the type digit. The body is therefore machine-code length + 29, which
            // AnalyzeRegisterCode relies on.
            sb.Append(strTimeBegin.Substring(13, 1) + strTimeEnd.Substring(1, 1) + strTimeEnd.Substring(7, 1));
            sb.Append(strMachineCode_3.Substring(0, index3 / 2) + strTimeBegin.Substring(8, 1) + strTimeBegin.Substring(5, 1) + strTimeEnd.Substring(4, 1) + strMachineCode_3.Substring(index3 / 2));
            sb.Append(strTimeBegin.Substring(0, 1) + strTimeEnd.Substring(11, 1) + strTimeBegin.Substring(3, 1) + strTimeEnd.Substring(8, 1));
            sb.Append(strMachineCode_1.Substring(0, index1 / 2) + strTimeBegin.Substring(10, 1) + strTimeEnd.Substring(2, 1) + strTimeEnd.Substring(5, 1) + strMachineCode_1.Substring(index1 / 2));
            sb.Append(strTimeBegin.Substring(6, 1) + strTimeEnd.Substring(3, 1) + strTimeBegin.Substring(9, 1) + strTimeEnd.Substring(10, 1));
            // The type digit ends up at body index B1+A1+B2/2+19 in AnalyzeRegisterCode's terms.
            // For a 16-character machine code that is index 29.
            sb.Append(strMachineCode_4.Substring(0, index4 / 2) + strTimeBegin.Substring(12, 1) + strTimeEnd.Substring(6, 1) + intRegisterType.ToString() + strMachineCode_4.Substring(index4 / 2));
            sb.Append(strTimeBegin.Substring(2, 1) + strTimeEnd.Substring(9, 1) + strTimeBegin.Substring(1, 1) + strTimeEnd.Substring(12, 1));
            sb.Append(strMachineCode_2.Substring(0, index2 / 2) + strTimeBegin.Substring(11, 1) + strTimeBegin.Substring(7, 1) + strTimeEnd.Substring(0, 1) + strMachineCode_2.Substring(index2 / 2));
            sb.Append(strTimeBegin.Substring(4, 1) + strTimeEnd.Substring(13, 1));

            // The 16-byte MD5 of the UTF-8 body is appended to the same builder as 32 uppercase
            // hex digits. The full code is therefore machine-code length + 61 characters, for
            // example 77 for length 16.
            MD5 md5 = MD5.Create();
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString()));

            foreach (var elem in hash)
            {
                sb.Append(elem.ToString("X2"));
            }

            // On success the code is passed out only through the ref parameter, and 0 is returned.
            strRegisterCode = sb.ToString();
            return 0;
        }

        /// <summary>
        /// 退出软件
        /// </summary>
        /// <param name="strAppId">程序标识</param>
        /// <returns></returns>
        public static int LogoutRegisterCode(string strAppId)
        {
            //1、判断当前注册表中是否已注册
            int iResult = 0;
            // This is a case-sensitive match on the subkey name against the names under
            // HKLM\software.
            bool bCheckResult;
            RegistryKey RootRegKey = Registry.LocalMachine;
            RegistryKey TestRegKey = RootRegKey.OpenSubKey("software");
            string[] strNames = TestRegKey.GetSubKeyNames();
            bCheckResult = false;
            foreach (string Name in strNames)
            {
                if (Name == "DALNERIX")
                {
                    bCheckResult = true;
                    break;
                }
            }
            if (bCheckResult == false)
            {
                TestRegKey.Close();
                RootRegKey.Close();

                // iResult is never changed, so the method returns 0 whether or not a value was
                // removed.
                return iResult;
            }
            TestRegKey.Close();

            // The key is opened writable because DeleteValue needs write access.
            TestRegKey = RootRegKey.OpenSubKey(@"software\DALNERIX", true);
            strNames = TestRegKey.GetValueNames();
            bCheckResult = false;
            foreach (string Name in strNames)
            {
                if (Name == strAppId)
                {
                    bCheckResult = true;
                    break;
                }
            }
            if (bCheckResult == false)
            {
                TestRegKey.Close();
                RootRegKey.Close();

                return iResult;
            }

            TestRegKey.DeleteValue(strAppId);
            TestRegKey.Close();
            RootRegKey.Close();

            return 0;
        }

        /// <summary>
        /// 检查软件注册情况
        /// </summary>
        /// <param name="strAppId">程序标识</param>
        /// <returns>-2=未注册注册码 -10=注册码长度不合法 -11=无法还原注册码 -12=注册码不合法-被更改 -13=注册码时间格式不合法 -14=注册码时间格式不合法 -15=注册注册码已过期,小于当前时间 -16=机器码不匹配</returns>
        public static int CheckRegisterStatus(string strAppId)
        {
            //1、判断当前注册表中是否已注册
            bool bCheckResult;
            // This is the same two-step lookup as LogoutRegisterCode. A missing subkey or a
            // missing value for strAppId both return -2.
            RegistryKey RootRegKey = Registry.LocalMachine;
            RegistryKey TestRegKey = RootRegKey.OpenSubKey("software");
            string[] strNames = TestRegKey.GetSubKeyNames();
            bCheckResult = false;
            foreach (string Name in strNames)
            {
                if (Name == "DALNERIX")
                {
                    bCheckResult = true;
                    break;
                }
            }
            if (bCheckResult == false)
            {
                TestRegKey.Close();
                RootRegKey.Close();

                return -2;
            }
            TestRegKey.Close();

            // The key is opened writable because a successful check rewrites the value at the end.
            TestRegKey = RootRegKey.OpenSubKey(@"software\DALNERIX", true);
            strNames = TestRegKey.GetValueNames();
            bCheckResult = false;
            foreach (string Name in strNames)
            {
                if (Name == strAppId)
                {
                    bCheckResult = true;
                    break;
                }
            }
            if (bCheckResult == false)
            {
                TestRegKey.Close();
                RootRegKey.Close();

                return -2;
            }

            //2  解析注册。
            string strRegisterCode_1 = TestRegKey.GetValue(strAppId).ToString();
            // After Decrypt, the stored text is expected to be the registration code, '#', a
            // 19-character time and a 32-hex-digit MD5 of everything before it. The 52 below is 1
            // + 19 + 32.
            strRegisterCode_1 = ZenteTo.Encode.Base64.Decrypt(strRegisterCode_1);
            if (strRegisterCode_1.Length < 52)
            {
                TestRegKey.Close();
                RootRegKey.Close();

                return -10;
            }

            string strRegisterCode_2 = strRegisterCode_1.Substring(0, strRegisterCode_1.Length - 32);
            string strCheckCode = strRegisterCode_1.Substring(strRegisterCode_2.Length);
            // The last 32 characters become 16 bytes. Any pair that is not hex returns -11.
            byte[] btCheckCode = new byte[strCheckCode.Length / 2];
            {
                for (int i = 0; i < btCheckCode.Length; i++)
                {
                    if (byte.TryParse(strCheckCode.Substring(i * 2, 2), System.Globalization.NumberStyles.AllowHexSpecifier, null, out btCheckCode[i]) == false)
                    {
                        TestRegKey.Close();
                        RootRegKey.Close();

                        return -11;
                    }
                }
            }
            // Every byte must equal the MD5 of the preceding text, so any edit to the stored value
            // returns -12.
            MD5 md5 = MD5.Create();
            byte[] btResultCode_1 = md5.ComputeHash(Encoding.UTF8.GetBytes(strRegisterCode_2));
            for (int i = 0; i < btResultCode_1.Length; i++)
            {
                if (btResultCode_1[i] != btCheckCode[i])
                {
                    TestRegKey.Close();
                    RootRegKey.Close();

                    return -12;
                }
            }

            //3  验证注册码是否过期。
            int iPos = strRegisterCode_2.LastIndexOf('#');
            // LastIndexOf finds the '#' written before the time, so a '#' earlier in the code does
            // not split it.
            if (iPos < 0)
            {
                TestRegKey.Close();
                RootRegKey.Close();

                return -13;
            }

            string strLogTime = strRegisterCode_2.Substring(iPos + 1);
            DateTime dtLogTime;
            // This time was written by the previous successful check. Text that does not parse as
            // a date returns -14.
            if (DateTime.TryParse(strLogTime, out dtLogTime) == false)
            {
                TestRegKey.Close();
                RootRegKey.Close();

                return -14;
            }

            DateTime dtNow = DateTime.Now;
            // Returns -15 when the current time is earlier than the saved time, that is, when the
            // clock is now behind the last successful check.
            if (dtNow.CompareTo(dtLogTime) < 0)
            {
                TestRegKey.Close();
                RootRegKey.Close();

                return -15;
            }

            //4  验证机器码、使用期限是否合法。
            string strRegisterCode_3 = strRegisterCode_2.Substring(0, iPos);
            string strMachineCodeJsq = null;
            int iRegisterType = 0;
            DateTime dtBeginTime = DateTime.Now;
            DateTime dtEndTime = DateTime.Now;
            // The inner code is parsed again. AnalyzeRegisterCode's own negative codes (-101 to
            // -114) are returned unchanged.
            int iRet = AnalyzeRegisterCode(strRegisterCode_3, ref strMachineCodeJsq, ref iRegisterType, ref dtBeginTime, ref dtEndTime);
            if (iRet < 0)
            {
                TestRegKey.Close();
                RootRegKey.Close();

                return iRet;
            }
            // The machine code in the registration must equal the one ComputerInfo.GetMachineCode
            // gives for this app id; otherwise -16 is returned.
            if (strMachineCodeJsq != DeviceInfo.ComputerInfo.GetMachineCode(strAppId))
            {
                TestRegKey.Close();
                RootRegKey.Close();

                return -16;
            }
            double dbLeftTime = 0;
            // Types other than Constant count whole days from today to the end date. If the end
            // date is 2 days ahead this gives 2; if it was yesterday it gives -1, and -1 is
            // returned.
            if (iRegisterType != (int)EnumRegisterType.Constant)
            {
                dtNow = dtEndTime.Date;
                dbLeftTime = dtNow.Subtract(DateTime.Now.Date).TotalDays;
                if (dbLeftTime < 0)
                {
                    TestRegKey.Close();
                    RootRegKey.Close();

                    return -1;
                }
            }

            // The value is rewritten in the same format CheckRegisterCode writes, with the current
            // time. The next call's -15 check then compares against this moment.
            StringBuilder sbCode2 = new StringBuilder();
            sbCode2.Append(strRegisterCode_3 + "#");
            sbCode2.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

            byte[] btCode2 = md5.ComputeHash(Encoding.UTF8.GetBytes(sbCode2.ToString()));

            foreach (var elem in btCode2)
            {
                sbCode2.Append(elem.ToString("X2"));
            }

            string strCode_1 = Encode.Base64.Encrypt(sbCode2.ToString());
            TestRegKey.SetValue(strAppId, strCode_1);
            TestRegKey.Close();
            RootRegKey.Close();
            // Returns 0 for a Constant type and otherwise days left + 1, so an end date of today
            // gives 1. Callers must treat 0 and positive values as valid.
            if (iRegisterType == (int)EnumRegisterType.Constant)
            {
                return 0;
            }
            else
            {
                return (int)dbLeftTime + 1;
            }
        }

        /// <summary>
        /// 检查注册码的有效性
        /// </summary>
        /// <param name="strAppId">程序标识</param>
        /// <param name="strRegisterCode">注册码字符串</param>
        /// <returns>-1:机器码验证失败; -2:启用时间已经超过3天  -3:注册码已经失效; </returns>
        public static int CheckRegisterCode(string strAppId, string strRegisterCode)
        {
            //1  解析注册码
            string strMachineCode = null;
            int iRegisterType = 0;
            DateTime dtBeginTime = DateTime.Now;
            DateTime dtEndTime = DateTime.Now;
            // Any negative code from AnalyzeRegisterCode is returned before the machine or date
            // checks run.
            int iRet = AnalyzeRegisterCode(strRegisterCode, ref strMachineCode, ref iRegisterType, ref dtBeginTime, ref dtEndTime);
            if (iRet < 0)
            {
                return iRet;
            }

            //2  验证机器码是否合法
            if (strMachineCode != DeviceInfo.ComputerInfo.GetMachineCode(strAppId))
            {
                // Returns -1 if the decoded machine code differs from this machine's code for
                // strAppId.
                return -1;
            }

            //3  验证注册码的启用时间。
            DateTime dtNow = DateTime.Now;
            // Comparing date parts only makes the limit whole days. A begin date 4 days ago gives
            // 4 and returns -2. A begin date in the future gives a negative difference and passes.
            dtNow = dtNow.Date;
            double dbDiff = dtNow.Subtract(dtBeginTime.Date).TotalDays;
            if (dbDiff > 3)
            {
                return -2;
            }

            // An end date of today gives 0 and passes; only a past end date returns -3.
            if (iRegisterType != (int)EnumRegisterType.Constant)
            {
                dtNow = dtEndTime.Date;
                double dbLeftTime = dtNow.Subtract(DateTime.Now.Date).TotalDays;
                if (dbLeftTime < 0)
                {
                    return -3;
                }
            }

            // The stored value is the code, '#', the current time as yyyy-MM-dd HH:mm:ss, and the
            // MD5 of those two parts in hex. CheckRegisterStatus expects exactly this layout.
            StringBuilder sbCode2 = new StringBuilder();
            sbCode2.Append(strRegisterCode + "#");
            sbCode2.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

            MD5 md5 = MD5.Create();
            byte[] btCode2 = md5.ComputeHash(Encoding.UTF8.GetBytes(sbCode2.ToString()));

            foreach (var elem in btCode2)
            {
                sbCode2.Append(elem.ToString("X2"));
            }

            RegistryKey RootRegKey = Registry.LocalMachine;
            // CreateSubKey creates the subkey if missing and opens it writable. SetValue replaces
            // any earlier value for the same app id.
            RegistryKey TestRegKey = RootRegKey.CreateSubKey(@"software\DALNERIX");
            TestRegKey.SetValue(strAppId, Encode.Base64.Encrypt(sbCode2.ToString()));
            TestRegKey.Close();
            RootRegKey.Close();

            return 0;
        }

        /// <summary>
        /// 解析注册码
        /// </summary>
        /// <param name="strRegisterCode">注册码</param>
        /// <param name="strMachineCode"></param>
        /// <param name="intRegisterType"></param>
        /// <param name="dtBeginTime"></param>
        /// <param name="dtEndTime"></param>
        /// <returns></returns>
        public static int AnalyzeRegisterCode(string strRegisterCode, ref string strMachineCode, ref int intRegisterType, ref DateTime dtBeginTime, ref DateTime dtEndTime)
        {
            // A code is body + 32 hash digits and the body is machine-code length + 29. Requiring
            // more than 65 characters therefore means a body of at least 34, or at least 5
            // machine-code characters.
            if (strRegisterCode.Length <= 65)
            {
                return -101;
            }
            //1  解析注册码。
            string strRegisterCode_2 = strRegisterCode.Substring(0, strRegisterCode.Length - 32);
            string strCheckCode = strRegisterCode.Substring(strRegisterCode_2.Length);
            byte[] btCheckCode = new byte[strCheckCode.Length / 2];
            {
                for (int i = 0; i < btCheckCode.Length; i++)
                {
                    // A non-hex pair in the last 32 characters returns -102.
                    if (byte.TryParse(strCheckCode.Substring(i * 2, 2), System.Globalization.NumberStyles.AllowHexSpecifier, null, out btCheckCode[i]) == false)
                    {
                        return -102;
                    }
                }
            }
            MD5 md5 = MD5.Create();
            byte[] btResultCode_1 = md5.ComputeHash(Encoding.UTF8.GetBytes(strRegisterCode_2));
            for (int i = 0; i < btResultCode_1.Length; i++)
            {
                // A body whose MD5 differs from the appended digits returns -103.
                if (btResultCode_1[i] != btCheckCode[i])
                {
                    return -103;
                }
            }

            // Subtracting the 29 fixed characters recovers the machine-code length, and the
            // quarter sizes are computed as in CreateRegisterCode. A1 and A2 are the first and
            // second quarters, B1 and B2 the third and fourth. For a 45-character body, ABLen is
            // 16 and each size is 4.
            int ABLen = strRegisterCode_2.Length - 29;
            int A1Len = ABLen / 4;
            int A2Len = ABLen / 2 - A1Len;
            int B1Len = ABLen * 3 / 4 - A1Len - A2Len;
            int B2Len = ABLen - A1Len - A2Len - B1Len;

            //2  获取注册机器码。
            string strRegisterType = strRegisterCode_2.Substring(B1Len + A1Len + B2Len / 2 + 20 - 1, 1);
            // A non-digit at the type position returns -111. TryParse sets intRegisterType to 0 in
            // that case.
            if (int.TryParse(strRegisterType, out intRegisterType) == false)
            {
                return -111;
            }

            StringBuilder sbCode2 = new StringBuilder();

            // The quarters are rebuilt in original order 1, 2, 3, 4. Each is read from its segment
            // in two halves that skip the three characters inserted in its middle; the segments
            // start at B1+10, B1+A1+B2+24, 3 and B1+A1+17.
            sbCode2.Append(strRegisterCode_2.Substring(B1Len + 10, A1Len / 2));
            sbCode2.Append(strRegisterCode_2.Substring(B1Len + A1Len / 2 + 13, A1Len - A1Len / 2));

            sbCode2.Append(strRegisterCode_2.Substring(B1Len + A1Len + B2Len + 24, A2Len / 2));
            sbCode2.Append(strRegisterCode_2.Substring(B1Len + A1Len + B2Len + A2Len / 2 + 27, A2Len - A2Len / 2));

            sbCode2.Append(strRegisterCode_2.Substring(3, B1Len / 2));
            sbCode2.Append(strRegisterCode_2.Substring(B1Len / 2 + 6, B1Len - B1Len / 2));

            sbCode2.Append(strRegisterCode_2.Substring(B1Len + A1Len + 17, B2Len / 2));
            sbCode2.Append(strRegisterCode_2.Substring(B1Len + A1Len + B2Len / 2 + 20, B2Len - B2Len / 2));

            strMachineCode = sbCode2.ToString();

            //3  获取日期。
            StringBuilder sbCode3 = new StringBuilder();

            {
                // The begin time is rebuilt as yyyy-MM-dd HH:mm:ss from 14 scattered digits, each
                // read where CreateRegisterCode put it. For example, the first year digit is at
                // B1+6, the first character of the four-digit group after the third-quarter
                // segment.
                sbCode3.Append(strRegisterCode_2.Substring(B1Len + 6, 1));
                sbCode3.Append(strRegisterCode_2.Substring(B1Len + A1Len + B2Len + 22, 1));
                sbCode3.Append(strRegisterCode_2.Substring(B1Len + A1Len + B2Len + 20, 1));
                sbCode3.Append(strRegisterCode_2.Substring(B1Len + 8, 1));
                sbCode3.Append("-");
                sbCode3.Append(strRegisterCode_2.Substring(B1Len + A1Len + B2Len + A2Len + 27, 1));
                sbCode3.Append(strRegisterCode_2.Substring(B1Len / 2 + 4, 1));
                sbCode3.Append("-");
                sbCode3.Append(strRegisterCode_2.Substring(B1Len + A1Len + 13, 1));
                sbCode3.Append(strRegisterCode_2.Substring(B1Len + A1Len + B2Len + A2Len / 2 + 25, 1));
                sbCode3.Append(" ");

                sbCode3.Append(strRegisterCode_2.Substring(B1Len / 2 + 3, 1));
                sbCode3.Append(strRegisterCode_2.Substring(B1Len + A1Len + 15, 1));
                sbCode3.Append(":");
                sbCode3.Append(strRegisterCode_2.Substring(B1Len + A1Len / 2 + 10, 1));
                sbCode3.Append(strRegisterCode_2.Substring(B1Len + A1Len + B2Len + A2Len / 2 + 24, 1));
                sbCode3.Append(":");
                sbCode3.Append(strRegisterCode_2.Substring(B1Len + A1Len + B2Len / 2 + 17, 1));
                sbCode3.Append(strRegisterCode_2.Substring(0, 1));
            }
            string strBeginTime = sbCode3.ToString();
            // A begin time that does not parse returns -112, and dtBeginTime is then
            // DateTime.MinValue.
            if (DateTime.TryParse(strBeginTime, out dtBeginTime) == false)
            {
                return -112;
            }

            StringBuilder sbCode4 = new StringBuilder();
            {
                // The end time is rebuilt from its own 14 positions in the same yyyy-MM-dd
                // HH:mm:ss form.
                sbCode4.Append(strRegisterCode_2.Substring(B1Len + A1Len + B2Len + A2Len / 2 + 26, 1));
                sbCode4.Append(strRegisterCode_2.Substring(1, 1));
                sbCode4.Append(strRegisterCode_2.Substring(B1Len + A1Len / 2 + 11, 1));
                sbCode4.Append(strRegisterCode_2.Substring(B1Len + A1Len + 14, 1));
                sbCode4.Append("-");
                sbCode4.Append(strRegisterCode_2.Substring(B1Len / 2 + 5, 1));
                sbCode4.Append(strRegisterCode_2.Substring(B1Len + A1Len / 2 + 12, 1));
                sbCode4.Append("-");
                sbCode4.Append(strRegisterCode_2.Substring(B1Len + A1Len + B2Len / 2 + 18, 1));
                sbCode4.Append(strRegisterCode_2.Substring(2, 1));
                sbCode4.Append(" ");

                sbCode4.Append(strRegisterCode_2.Substring(B1Len + 9, 1));
                sbCode4.Append(strRegisterCode_2.Substring(B1Len + A1Len + B2Len + 21, 1));
                sbCode4.Append(":");
                sbCode4.Append(strRegisterCode_2.Substring(B1Len + A1Len + 16, 1));
                sbCode4.Append(strRegisterCode_2.Substring(B1Len + 7, 1));
                sbCode4.Append(":");
                sbCode4.Append(strRegisterCode_2.Substring(B1Len + A1Len + B2Len + 23, 1));
                sbCode4.Append(strRegisterCode_2.Substring(B1Len + A1Len + B2Len + A2Len + 28, 1));
            }

            string strEndTime = sbCode4.ToString();
            if (DateTime.TryParse(strEndTime, out dtEndTime) == false)
            {
                return -113;
            }

            // An end time earlier than the begin time returns -114. Equal times are accepted.
            if (dtEndTime.CompareTo(dtBeginTime) < 0)
            {
                return -114;
            }

            // Returns 0 only after the hash, type digit, both times and their order have all
            // passed.
            return 0;
        }
    }
}
