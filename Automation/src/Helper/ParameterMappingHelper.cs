/*
 * Maps a raw printer reply value to a display name through a per-key table.
 */
using System.Collections.Generic;

namespace Automation.Helper
{
    /// <summary>
    /// 打印机 getval 回复的数值转成显示/上传用的名称（ppl、com_parity、com_flow、eth_dhcp）。
    /// 表里没有的值（例如打印机已经回复名称）去掉首尾控制字符后原样返回。
    /// </summary>
    public class ParameterMappingHelper
    {
        private static readonly Dictionary<string, Dictionary<string, string>> maps = new Dictionary<string, Dictionary<string, string>>
        {
            // 指令集
            ["ppl"] = new Dictionary<string, string> { ["0"] = "TSPL", ["1"] = "ZPL", ["2"] = "EPL", ["3"] = "DPL", ["4"] = "ESC/POS" },
            // 串口校验，顺序同 System.IO.Ports.Parity
            ["com_parity"] = new Dictionary<string, string> { ["0"] = "None", ["1"] = "Odd", ["2"] = "Even", ["3"] = "Mark", ["4"] = "Space" },
            // 串口流控，顺序同 System.IO.Ports.Handshake
            ["com_flow"] = new Dictionary<string, string> { ["0"] = "None", ["1"] = "XON/XOFF", ["2"] = "RTS/CTS", ["3"] = "RTS/CTS+XON/XOFF" },
            // DHCP 开关
            ["eth_dhcp"] = new Dictionary<string, string> { ["0"] = "Off", ["1"] = "On" },
        };

        public static string GetParamName(string key, string value)
        {
            string raw = (value ?? "").Trim(new char[] { '\u0007', '\0', '\u0012', ' ', '\r', '\n' });
            Dictionary<string, string> map;
            string name;
            // A null key skips the lookup, since Dictionary throws on null keys; lookups are
            // case-sensitive, so "PPL" returns the raw text.
            if (key != null && maps.TryGetValue(key, out map) && map.TryGetValue(raw, out name))
                return name;
            return raw;
        }
    }
}
