/*
 * Reads or writes one node's text or attribute in an XML file, loading the whole file on each call
 * and saving it after writes. Read turns XML and IO errors into ""; Update lets every exception
 * propagate.
 */
using System.IO;
using System.Xml;

namespace Automation.Helper
{
    /// <summary>
    /// XML 文件读写。node 为从文档开始的 XPath（如 "Default//SystemLanguage"），
    /// attribute 为空时读写节点文本，否则读写该属性。
    /// </summary>
    public class XmlHelper<T>
    {
        /// <summary>
        /// 读取节点文本或属性，文件、节点或属性不存在时返回 ""
        /// </summary>
        public static string Read(string path, string node, string attribute)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // A missing file is a FileNotFoundException, which is an IOException, so it gives
                // ""; other exception types still propagate.
                doc.Load(LocalPath(path));
                XmlNode xn = doc.SelectSingleNode(node);
                if (xn == null)
                    return "";
                if (string.IsNullOrEmpty(attribute))
                    return xn.InnerText;
                // Attributes is null for non-element nodes such as text, which also gives "".
                XmlAttribute xa = xn.Attributes?[attribute];
                return xa == null ? "" : xa.Value;
            }
            catch (XmlException)
            {
                return "";
            }
            catch (IOException)
            {
                return "";
            }
        }

        /// <summary>
        /// 写节点文本或属性并保存；节点不存在时按路径逐级建出
        /// </summary>
        public static void Update(string path, string node, string attribute, string value)
        {
            string file = LocalPath(path);
            XmlDocument doc = new XmlDocument();
            // The file must already exist; Update does not create it.
            doc.Load(file);
            XmlNode xn = doc.SelectSingleNode(node);
            if (xn == null)
            {
                XmlNode parent = doc;
                // Path segments are treated as plain child names from the document down, so
                // "Default//SystemLanguage" becomes Default then SystemLanguage, each found or
                // created as a direct child.
                foreach (string name in node.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries))
                {
                    XmlNode child = parent.SelectSingleNode(name);
                    if (child == null)
                        child = parent.AppendChild(doc.CreateElement(name));
                    parent = child;
                }
                xn = parent;
            }
            if (string.IsNullOrEmpty(attribute))
                xn.InnerText = value;
            else
                ((XmlElement)xn).SetAttribute(attribute, value);
            doc.Save(file);
        }

        // 代码里的路径用 "\" 分隔，在 Linux（Mono）下换成 "/"
        private static string LocalPath(string path)
        {
            // "Config\\a.xml" becomes "Config/a.xml" on Linux and stays unchanged on Windows.
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }
    }
}
