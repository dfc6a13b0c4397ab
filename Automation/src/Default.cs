/*
 * Keeps the application's language choice and a few flags in an XML settings file next to the
 * executable. ReadDefaultLanguage must run before code that reads _DefaultLanguage, such as the
 * language header in PostHelper.PostConsume. On first run it seeds the file from the thread
 * culture; later runs load the saved value. GetLanguageList reads the option list for one language
 * area.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Automation.Helper;
using static Automation.PostHelper;

namespace Automation
{
    public class Default
    {
        private static string LanguageDefine = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Default.dll");
        private const string DefaultLanguageNode = "Default//DefaultLanguage";
        public static string _DefaultLanguage;
        public static string ReadDefaultLanguage()
        {
            //Read语言
            string language = XmlHelper<object>.Read(LanguageDefine, "Default//SystemLanguage", "");
            // An empty SystemLanguage node marks a first run. A culture such as "zh-CN" is written
            // to both SystemLanguage and DefaultLanguage, so later calls take the else branch.
            if (language == "")
            {
                _DefaultLanguage = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
                XmlHelper<object>.Update(LanguageDefine, "Default//SystemLanguage", "", _DefaultLanguage);
                WriteDefaultLanguage(_DefaultLanguage); //写入默认文化
                return _DefaultLanguage;
            }
            else
            {
                string dlg = XmlHelper<object>.Read(LanguageDefine, DefaultLanguageNode, "");
                // A filled SystemLanguage with an empty DefaultLanguage falls back to "en-US".
                _DefaultLanguage = dlg.Length == 0? "en-US" : dlg;

                return _DefaultLanguage;
            }
        }

        //写默认语言节点
        public static void WriteDefaultLanguage(string lang)
        {
            XmlHelper<object>.Update(LanguageDefine, DefaultLanguageNode, "", lang);
        }

        //写文件实体
        public static void WriteNodeValue(string node, bool value = false)//写2个地方
        {           
            Type myType = typeof(Automation.Default);

            try
            {
                // GetFields returns only public fields, and a static field ignores the first
                // SetValue argument. Any exception, such as a bool written to a string field, is
                // swallowed so the XML update below still runs.
                var field = myType.GetFields().FirstOrDefault(f => f.Name == node);
                field?.SetValue(value, value);
            }
            catch { }

            // The value is stored under Default//node as "True" or "False".
            XmlHelper<object>.Update(LanguageDefine, "Default//"+node, "", value.ToString());
        }


        public static IList GetLanguageList(string lang)
        {
            IList list = new ArrayList();

            XmlReader reader = new XmlTextReader(LanguageDefine);
            XmlDocument doc = new XmlDocument();
            doc.Load(reader);
            XmlNode root = doc.DocumentElement;
            // Selects the Item nodes under the Area whose Language child equals lang; no match
            // gives an empty list.
            var nodes = root.SelectNodes("/Default/List/Area[Language='" + lang + "']/List/Item");
            foreach (XmlNode node in nodes)
            {
                list.Add(node.InnerText);
            }
            reader.Close();

            return list;
        }
    }
}
