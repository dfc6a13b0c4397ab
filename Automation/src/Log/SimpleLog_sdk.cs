/*
 * Appends timestamped lines to one file per log kind per day under the application directory.
 * Every public method formats its message and passes it to Write. Write builds the line, takes one
 * lock, creates the folder, appends UTF-8 bytes and swallows any failure.
 */
using System;
using System.IO;
using System.Text;

namespace Atlas
{
    /// <summary>
    /// 日志：通讯/网络日志、错误日志、运行日志，每种一个文件夹，每天一个文件：
    /// 程序目录\Log\&lt;kind&gt;\yyyy-MM-dd.log，每行以时间开头。
    /// 写入时文件以 FileShare.ReadWrite 打开，读取方也应以 FileShare.ReadWrite 打开。
    /// </summary>
    public class SimpleLog_sdk
    {
        /// <summary>通讯/网络日志（rtbNetLog）</summary>
        public const string Communicate = "Communicate";
        /// <summary>错误日志（异常、警告）</summary>
        public const string Error = "Error";
        /// <summary>运行日志（打包机状态）</summary>
        public const string RunTime = "RunTime";

        /// <summary>
        /// One lock for all kinds, so lines from threads in this process never interleave; it does
        /// not coordinate with other processes.
        /// </summary>
        private static readonly object locker = new object();

        /// <summary>
        /// 今天某种日志的文件路径（kind 为 Communicate、Error 或 RunTime）
        /// </summary>
        public static string GetLogPath(string kind)
        {
            // The date is read on every call, so writes after midnight go to a new file.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", kind, DateTime.Now.ToString("yyyy-MM-dd") + ".log");
        }

        /// <summary>
        /// 通讯日志
        /// </summary>
        public static void CommunicateLog(string msg)
        {
            Write(Communicate, msg);
        }

        /// <summary>
        /// 错误日志
        /// </summary>
        public static void ExceptionLog(string msg)
        {
            Write(Error, msg);
        }

        /// <summary>
        /// 错误日志，带类别（如 "Exception"、"Error"）
        /// </summary>
        public static void ExceptionLog(string type, string msg)
        {
            Write(Error, string.Format("[{0}] {1}", type, msg));
        }

        /// <summary>
        /// 运行日志：标题 + 内容
        /// </summary>
        public static void RunTimeLog(string title, string msg)
        {
            Write(RunTime, string.Format("{0}：{1}", title, msg));
        }

        private static void Write(string kind, string msg)
        {
            // The timestamp is taken before the lock and the path inside it, so a line stamped
            // just before midnight can land in the next day's file.
            string line = string.Format("{0} {1}{2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), msg, Environment.NewLine);
            lock (locker)
            {
                try
                {
                    string path = GetLogPath(kind);
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    // Append creates the file if it is missing and writes at its end; ReadWrite
                    // sharing lets viewers keep the file open while it is written.
                    using (FileStream fs = new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                    {
                        // GetBytes emits no byte-order mark, so appended chunks are plain UTF-8.
                        byte[] bytes = Encoding.UTF8.GetBytes(line);
                        fs.Write(bytes, 0, bytes.Length);
                    }
                }
                catch (Exception)
                {
                    // 日志写不进去不能影响程序本身
                }
            }
        }
    }
}
