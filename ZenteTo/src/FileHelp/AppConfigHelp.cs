/*
 * Reads and writes appSettings entries in the running executable's own configuration file through
 * System.Configuration. SetConfigValue updates an existing key or adds a new one, saves only
 * modified content, then refreshes the cached section. GetConfigValue reopens the file on every
 * call and returns null when the key is absent.
 */
using System.Xml.Serialization;
using ZenteTo.ParamConfig;
using System.Configuration;

namespace ZenteTo.FileHelp
{
    public class AppConfigHelp
    {
        /// <summary>
        /// 增加与修改配置文件AppSetting信息
        /// &lt;add key="key1" value="value1" /&gt;
        /// </summary>
        /// <param name="key">关健字名称</param>
        /// <param name="value">新增或欲修改的内容</param>
        public static void SetConfigValue(string key, string value)
        {
            //取得有所欲修改的内容的组态档目录
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            //判断Key值是否存在，存在时再读取目前的value,反之，则Add
            if (config.AppSettings.Settings[key] != null)
            {
                //存在时修改目前的value
                config.AppSettings.Settings[key].Value = value;

            }
            else
            {
                //不存在则新增
                config.AppSettings.Settings.Add(key, value);
            }
            //存档储存
            config.Save(ConfigurationSaveMode.Modified);
            // Without this refresh, ConfigurationManager.AppSettings would keep serving the values
            // cached before the save.
            ConfigurationManager.RefreshSection("appSettings");
        }

        public static string GetConfigValue(string key)
        {
            //取得有所欲读取的内容的组态档目录
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

            if (config.AppSettings.Settings[key] != null)
            {
                return config.AppSettings.Settings[key].Value;
            }
            else
            {
                // A missing key gives null rather than throwing, so callers must check before
                // using the result.
                return null;
            }

        }

    }

}
