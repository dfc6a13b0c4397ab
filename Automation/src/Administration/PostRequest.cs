/*
 * Asks the update service for its latest version and returns the version number, download URL,
 * file name and forced flag through out parameters. RenewI does a GET on
 * {updateUrl}/api/version/latest, deserializes the JSON into VersionResult and unpacks data. Renew
 * is a two-output wrapper around it that drops the name and the flag. Network and JSON errors are
 * logged and reported as false.
 */
using Atlas;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Text;

namespace Administration.helper
{
    /// <summary>
    /// 向更新服务查询最新版本（服务地址取配置 UpdateUrl）
    /// </summary>
    public class PostRequest
    {
        //更新服务地址
        public static string updateUrl = ZenteTo.FileHelp.AppConfigHelp.GetConfigValue("UpdateUrl") ?? "https://update-service.example";

        /// <summary>
        /// Envelope of the service's JSON reply; only code and data affect the result, while status
        /// and msg are read but never checked.
        /// </summary>
        public class VersionResult
        {
            public int code { get; set; }
            public bool status { get; set; }
            public string msg { get; set; }
            public VersionInfo data { get; set; }
        }

        public class VersionInfo
        {
            //最新版本号
            public string versionNo { get; set; }
            //下载地址
            public string versionUrl { get; set; }
            //安装包文件名
            public string fileName { get; set; }
            //是否强制更新
            public bool forced { get; set; }
        }

        /// <summary>
        /// 最新版本的版本号与下载地址
        /// </summary>
        public static bool Renew(out string no, out string url)
        {
            string name;
            bool forced;
            return RenewI(out no, out url, out name, out forced);
        }

        /// <summary>
        /// 最新版本的版本号、下载地址、安装包文件名与是否强制更新；服务无法访问或没有版本时返回 false
        /// </summary>
        public static bool RenewI(out string no, out string url, out string name, out bool forced)
        {
            // Outputs are cleared first, so every false return leaves them null and false.
            no = url = name = null;
            forced = false;
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    string r = client.DownloadString(updateUrl.TrimEnd('/') + "/api/version/latest");
                    VersionResult result = JsonConvert.DeserializeObject<VersionResult>(r);
                    // A reply with code 200 but no data object counts as "no version" and returns
                    // false.
                    if (result == null || result.code != 200 || result.data == null)
                        return false;
                    no = result.data.versionNo;
                    url = result.data.versionUrl;
                    name = result.data.fileName;
                    forced = result.data.forced;
                    return true;
                }
            }
            catch (Exception ex)
            {
                SimpleLog_sdk.ExceptionLog("查询软件版本失败：" + ex.Message);
                return false;
            }
        }
    }
}
