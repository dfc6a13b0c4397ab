/*
 * Returns true only when the service's version string is newer than this assembly's version.
 * Whitespace and leading V/v are stripped first, so " v1.2.3" compares as 1.2.3; an empty or
 * unparsable string gives false.
 */
using System;

namespace Administration.helper
{
    public class Update
    {
        /// <summary>
        /// 更新服务给出的版本号是否比本程序（Automation 程序集）的版本新
        /// </summary>
        public static bool CheckUpdate(string no)
        {
            Version latest;
            if (string.IsNullOrEmpty(no) || !Version.TryParse(no.Trim().TrimStart('V', 'v'), out latest))
                return false;
            return latest > typeof(Update).Assembly.GetName().Version;
        }
    }
}
