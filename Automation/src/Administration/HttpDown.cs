/*
 * Downloads a file from a URL into an Update folder under the application directory and reports
 * success as a bool. The file is named after the last segment of the URL path. Errors are logged
 * and return false instead of being thrown.
 */
using Atlas;
using System;
using System.IO;
using System.Net;

namespace Administration.helper
{
    public class HttpDown
    {
        /// <summary>
        /// 把更新包下载到程序目录下的 Update 文件夹，成功返回 true
        /// </summary>
        public static bool HttpDownloadUpdate(string url)
        {
            // Declared outside the try so the catch can delete a partial file; it stays null if
            // the failure comes before the path is built.
            string path = null;
            try
            {
                string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Update");
                Directory.CreateDirectory(dir);
                path = Path.Combine(dir, Path.GetFileName(new Uri(url).LocalPath));
                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(url, path);
                }
                SimpleLog_sdk.CommunicateLog("更新包已下载：" + path);
                return true;
            }
            catch (Exception ex)
            {
                //下载失败时删除不完整的文件
                if (path != null && File.Exists(path))
                    File.Delete(path);
                SimpleLog_sdk.ExceptionLog("下载更新包失败：" + ex.Message);
                return false;
            }
        }
    }
}
