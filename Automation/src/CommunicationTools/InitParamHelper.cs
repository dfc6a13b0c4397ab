/*
 * Stores named parameter presets in an XML file and loads one preset at a time into static string
 * properties. Every operation re-reads the file through Load, works on that document under one
 * lock and writes it back with Save when it changed anything, so no document is cached between
 * calls. GetInitValue matches each parameter property to the preset child element with the same
 * name. WriteParams adds or overwrites a single value, and DeleteConfig removes a whole preset
 * except DEFAULT.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace CommunicationTools.Helper
{
    /// <summary>
    /// 参数配置（预设）：保存在程序目录 Config\ParamConfig.xml，
    /// 每个预设是一个 &lt;Param Name="..."&gt;，其下每个参数一个元素（元素名 = 参数键，文本 = 值）。
    /// 随程序发布的 DEFAULT 预设也在 paramNameList 里，可以读取；窗体的预设列表不显示它。
    /// </summary>
    public class InitParamHelper
    {
        private const string DefaultName = "DEFAULT";
        /// <summary>
        /// One lock for every operation, so a read-modify-write inside this process cannot
        /// interleave with another.
        /// </summary>
        private static readonly object locker = new object();
        private static string ConfigPath
        {
            // Rebuilt from the application directory on every access.
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "ParamConfig.xml"); }
        }

        // GetInitValue 读出的当前预设的值；预设里没有的参数为 null
        public static string BagLength { get; set; }
        public static string SealingPosition { get; set; }
        public static string FallbackLength { get; set; }
        public static string HeatingTime { get; set; }
        public static string PushSpeed { get; set; }
        public static string PushTime { get; set; }
        public static string PressingTime { get; set; }
        public static string DelayedSealing { get; set; }
        public static string FirstPieceHeating { get; set; }
        public static string GratingSensitivity { get; set; }
        public static string StrippingLength { get; set; }
        public static string MatchingSpeed { get; set; }
        public static string BagDischargeSpeed { get; set; }
        public static string RewindSpeed { get; set; }
        public static string BreakingSpeed { get; set; }
        public static string FilmReleaseSpeed { get; set; }
        public static string FilmReleaseAcceleration { get; set; }
        public static string FilmReleaseDeceleration { get; set; }
        public static string BagBlowing { get; set; }
        public static string BlowAir { get; set; }
        public static string DelayedBagOpening { get; set; }
        public static string FirstPieceHeatingNum { get; set; }
        public static string FirstPieceTimeout { get; set; }
        public static string PrintSpeed { get; set; }
        public static string PushDirection { get; set; }
        public static string SealingMode { get; set; }
        public static string BagPushingSwitch { get; set; }
        public static string TightBag1 { get; set; }
        public static string SheetPrinting { get; set; }
        public static string FanContinuous { get; set; }
        public static string HeatingSwitch { get; set; }
        public static string ExpoMode { get; set; }

        /// <summary>
        /// 所有预设的名称（含 DEFAULT），按文件中的顺序
        /// </summary>
        public static List<string> paramNameList
        {
            get
            {
                List<string> names = new List<string>();
                lock (locker)
                {
                    // GetElementsByTagName searches all descendants of the root; a Param without a
                    // Name attribute shows up as an empty string.
                    foreach (XmlElement param in Load().DocumentElement.GetElementsByTagName("Param"))
                        names.Add(param.GetAttribute("Name"));
                }
                return names;
            }
        }

        /// <summary>
        /// 读出预设 name 的全部参数到上面的属性；预设不存在时全部为 null
        /// </summary>
        public static void GetInitValue(string name)
        {
            lock (locker)
            {
                XmlElement param = Find(Load(), name);
                // Reflection picks each public static writable string property, which covers all
                // parameter properties; paramNameList is a List and is skipped.
                foreach (PropertyInfo p in typeof(InitParamHelper).GetProperties(BindingFlags.Public | BindingFlags.Static))
                {
                    if (p.PropertyType != typeof(string) || !p.CanWrite)
                        continue;
                    // When the preset is missing, param is null and every property is set to null,
                    // so no values remain from the previously loaded preset.
                    XmlNode value = param?[p.Name];
                    p.SetValue(null, value?.InnerText);
                }
            }
        }

        /// <summary>
        /// 写预设 name 的一个参数，预设或参数不存在时新建
        /// </summary>
        public static void WriteParams(string name, string key, string value)
        {
            lock (locker)
            {
                XmlDocument doc = Load();
                XmlElement param = Find(doc, name);
                if (param == null)
                {
                    param = doc.CreateElement("Param");
                    param.SetAttribute("Name", name);
                    doc.DocumentElement.AppendChild(param);
                }
                // A key that is not a valid XML name is encoded, e.g. "a b" becomes "a_x0020_b";
                // GetInitValue looks up raw property names, so only keys that are already valid
                // names are read back.
                string element = XmlConvert.EncodeLocalName(key);
                // Reuses the first existing element for the key rather than adding a second one.
                XmlNode node = param[element] ?? param.AppendChild(doc.CreateElement(element));
                node.InnerText = value;
                Save(doc);
            }
        }

        /// <summary>
        /// 删除预设 name；DEFAULT 不删除
        /// </summary>
        public static void DeleteConfig(string name)
        {
            // Checked before taking the lock; the comparison is exact and case-sensitive, so a
            // preset named "default" can be deleted.
            if (name == DefaultName)
                return;
            lock (locker)
            {
                XmlDocument doc = Load();
                XmlElement param = Find(doc, name);
                if (param != null)
                {
                    doc.DocumentElement.RemoveChild(param);
                    Save(doc);
                }
            }
        }

        /// <summary>
        /// Returns the first Param with that Name, so later duplicates are never reached; a null
        /// name matches nothing because GetAttribute never returns null.
        /// </summary>
        private static XmlElement Find(XmlDocument doc, string name)
        {
            foreach (XmlElement param in doc.DocumentElement.GetElementsByTagName("Param"))
            {
                if (param.GetAttribute("Name") == name)
                    return param;
            }
            return null;
        }

        // 文件不存在时为空配置，第一次写入时建出
        private static XmlDocument Load()
        {
            // A missing file yields an in-memory document with an empty root, so reads find no
            // presets and the first Save creates the file.
            XmlDocument doc = new XmlDocument();
            if (File.Exists(ConfigPath))
                doc.Load(ConfigPath);
            else
                doc.AppendChild(doc.CreateElement("ParamConfig"));
            return doc;
        }

        private static void Save(XmlDocument doc)
        {
            // The Config folder is created first because XmlDocument.Save does not create
            // directories.
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigPath));
            doc.Save(ConfigPath);
        }
    }
}
