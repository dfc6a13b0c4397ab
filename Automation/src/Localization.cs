/*
 * Loads one language file into keyed dictionaries and pushes the translations onto WinForms forms,
 * menus and toolbars. Load must succeed before any Refresh method is useful. The Refresh methods
 * only look up keys and leave text unchanged when a key is missing. Keys are a prefix plus "."
 * plus a name: parseXml uses the enclosing element name as the prefix, and the Refresh methods use
 * a form name or a Tag. All state is static, so one language is active for the whole process.
 */
using Atlas;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace Automation
{
    public class Localization
    {
        public const string ItemSeparator = ".";

        // language to use
        public static string Lang { get; private set; }
        public static bool HasLang { get; set; }
        // Menu translations
        private static Dictionary<string, string> menu = new Dictionary<string, string>();
        public static Dictionary<string, string> Menu { get { return menu; } private set { } }
        // Toolbar translations
        private static Dictionary<string, string> toolbar = new Dictionary<string, string>();
        public static Dictionary<string, string> Toolbar { get { return toolbar; } private set { } }
        // Form translations
        private static Dictionary<string, string> dialog = new Dictionary<string, string>();
        public static Dictionary<string, string> Dialog { get { return dialog; } private set { } }

        // Form translations
        private static Dictionary<string, string> formlang = new Dictionary<string, string>();
        public static Dictionary<string, string> FormLang { get { return formlang; } private set { } }

        // Global translations
        private static Dictionary<string, string> global = new Dictionary<string, string>();
        public static Dictionary<string, string> Global { get { return global; } private set { } }

        public static bool Load(string lang)
        {
            //Name Save Lang File
            if (Lang != null && Lang.Equals(lang))
            {
                return true; //已经加载，不重复加载
            }

            bool success = false;
            
            string langFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lang", lang + ".xml");

            // Lang is set before reading, but readLanguage replaces it with the file's language
            // attribute. When that attribute differs from lang or is absent, the early return
            // above does not fire and every call reloads.
            Lang = lang;
            // The dictionaries are emptied before reading, so a failed load leaves them empty or
            // partly filled, never mixed with the previous language.
            menu.Clear();
            toolbar.Clear();
            dialog.Clear();
            formlang.Clear();
            global.Clear();


            try
            {
                success = readLanguage(langFile);
                if (!success)
                    Lang = null; //未加载成功，下次重新加载
            }
            catch (Exception e)
            {
                SimpleLog_sdk.CommunicateLog(e.Message.ToString());
                throw;
            }

            return success;
        }
        private static bool readLanguage(string path)
        {
            XmlReader reader;
            //Read Language Save File
            try
            {
                //FileName
                reader = XmlReader.Create(path); 
            }
            catch (Exception e)
            {
                // A missing or unreadable file is logged and reported as false rather than thrown.
                SimpleLog_sdk.CommunicateLog(e.Message);
                return false;
            }

            try
            {
                // The Resource element carries the language attribute. Because the reader only
                // moves forward, the four sections must appear in the file in the order Menu,
                // Toolbar, Form, Dialog.
                reader.ReadToFollowing("Resource");
                Lang = reader.GetAttribute("language");

                parseXml(reader, "Menu", menu);
                parseXml(reader, "Toolbar", toolbar);
                parseXml(reader, "Form", formlang);
                parseXml(reader, "Dialog", dialog);
            }
            catch (Exception e)
            {
                SimpleLog_sdk.CommunicateLog(e.Message);
                return false;
            }
            finally
            {
                reader.Close();
            }

            return true;
        }
        private static void parseXml(XmlReader reader, string item, Dictionary<string, string> obj)
        {
            try
            {
                // If the section does not appear after the current position, ReadToFollowing
                // leaves the reader at the end and ReadSubtree then throws. The wrapped
                // XmlException makes readLanguage return false.
                reader.ReadToFollowing(item);
                XmlReader read = reader.ReadSubtree();
                // path holds the name of the last non-Item element, starting with the section
                // itself. For <Form><MainForm><Item key="btnStart"
                // value="Start"/></MainForm></Form> the entry is "MainForm.btnStart" mapped to
                // "Start".
                string path = "";
                while (read.Read())
                {
                    // Dictionary.Add throws on a repeated key, which fails the whole load.
                    if (read.NodeType == XmlNodeType.Element)
                        if (read.Name == "Item")
                            obj.Add(path + ItemSeparator + read.GetAttribute("key"), read.GetAttribute("value"));
                        else
                            path = read.Name;
                }
            }
            catch (Exception e)
            {
                throw new XmlException(item + ": " + e.Message, e);
            }
        }

        /// <summary>
        /// 设置窗体上控件的本地化
        /// </summary>
        /// <param name="control">窗体容器</param>
        /// <param name="formName">包含控件的窗体的名称</param>
        /// <param name="dict">含有本地化数据的Dictionary对象</param>
        public static void SetControlsLanguage(Control control, string formName, Dictionary<string, string> dict)
        {
            // Tree views and combo boxes are translated from FormLang whatever dict is passed.
            // Other controls use dict with the key formName.ControlName.
            foreach (Control cControl in control.Controls)
            {
                if (cControl is TreeView)
                {
                    SetTreeViewLanguage(((TreeView)cControl).Nodes, formName);
                }
                else if (cControl is ComboBox)
                {
                    SetComboBoxItemsLanguage((ComboBox)cControl, formName);
                }
                else 
                {
                    string val = "";
                    if (dict.TryGetValue(formName + ItemSeparator + cControl.Name, out val))//第一次匹配
                    {
                        // A control whose name contains "tabControl" must be a TabControl, and its
                        // value is a comma list with one title per page. "General,Advanced" titles
                        // pages 0 and 1; more pieces than pages throws.
                        if (cControl.Name.Contains("tabControl"))
                        {
                            string[] page = val.Split(',');
                            for (int j = 0; j < page.Length; j++)
                            {
                                ((TabControl)cControl).TabPages[j].Text = page[j];
                            }
                        }
                        // The whole, unsplit value is still assigned to the control's own Text.
                        cControl.Text = val;
                    }
                }

                //递归调用---第二次匹配
                //Controls内的标签类控件嵌套，需要的时候递归调用
                if (cControl.HasChildren)
                    SetControlsLanguage(cControl, formName, dict);
            }
        }

        /// <summary>
        /// Setting TreeView Language
        /// </summary>
        /// <param name="tns">TreeView Node</param>
        /// <param name="formName"></param>
        public static void SetTreeViewLanguage(TreeNodeCollection tns, string formName)
        {
            // Nodes are matched by Tag, not Text, so a node with no Tag looks up "formName." and
            // is normally left unchanged. Child nodes are visited at every depth.
            foreach (TreeNode item in tns)
            {
                string val = "";
                if (FormLang.TryGetValue(formName + "." + item.Tag?.ToString(), out val))
                    item.Text = val;
                if (item.Nodes.Count > 0)
                {
                    //递归
                    SetTreeViewLanguage(item.Nodes, formName);
                }
            }
        }

        /// <summary>
        /// Setting ComboBox Items Language
        /// </summary>
        /// <param name="cbx">ComboBox</param>
        /// <param name="formName"></param>
        public static void SetComboBoxItemsLanguage(ComboBox cbx, string formName)
        {
            for (int i = 0; i < cbx.Items.Count ; i++)
            {
                // Items are keyed by box name plus zero-based index; "MainForm.cbxMode0" is the
                // first item of cbxMode. Matching items are replaced in place.
                if (FormLang.TryGetValue(formName + "." + cbx.Name + i, out string val))
                    cbx.Items[i] = val;
            }
        }

        /// <summary>
        /// 根据渲染的语言文件，来刷新form里面的资源
        /// </summary>
        /// <param name="form"></param>
        public static void RefreshFormLanguage(Form form)
        {
            string val = "";
            // The window title uses the form name twice, e.g. "MainForm.MainForm".
            if (FormLang.TryGetValue(form.Name + "." + form.Name, out val))
            {
                form.Text = val;
            }
            SetControlsLanguage(form, form.Name, FormLang);
        }

        /// <summary>
        /// 根据渲染的语言文件，来刷新form里面的资源
        /// </summary>
        /// <param name="form"></param>
        public static void RefreshDialogLanguage(Form form)
        {
            string val = "";
            // Dialogs take their title and plain controls from the Dialog section, but tree views
            // and combo boxes inside them still read FormLang.
            if (dialog.TryGetValue(form.Name + "." + form.Name, out val))
            {
                form.Text = val;
            }
            SetControlsLanguage(form, form.Name, dialog);
        }

        /// <summary>
        /// 重新赋值Menu列表显示的文本
        /// </summary>
        /// <param name="formmenu"></param>
        public static void RefreshMenuLanguage(MenuStrip formmenu)
        {
            // Every top-level item must be a ToolStripMenuItem or the loop's cast throws. All
            // three levels are keyed by the top-level item's Tag plus each item's own Name; items
            // below the third level are not visited.
            foreach (ToolStripMenuItem item in formmenu.Items)
            {
                string val = "";
                if (Menu.TryGetValue(item.Tag?.ToString() + "." + item.Name, out val))//含有
                    item.Text = val;
                foreach (ToolStripItem subItem in item.DropDownItems)
                {
                    if (subItem is ToolStripMenuItem)
                    {
                        string val1 = "";
                        if (Menu.TryGetValue(item.Tag?.ToString() + "." + subItem.Name, out val1))//含有
                            subItem.Text = val1;

                        foreach (ToolStripItem tool in ((ToolStripMenuItem)subItem).DropDownItems)//第三层
                        {
                            if (tool is ToolStripMenuItem)
                            {
                                string val2 = "";
                                if (Menu.TryGetValue(item.Tag?.ToString() + "." + tool.Name, out val2))//含有
                                    tool.Text = val2;
                            }
                        }
                    }
                }
            }
        }

        public static void RefreshToolbarLanguage(ToolStrip toolbar)
        {
            foreach (ToolStripItem item in toolbar.Items)
            {
                string val = "";
                // The key prefix is the strip's Tag, not the item's, and a match sets both the
                // caption and the tooltip.
                if (Toolbar.TryGetValue(toolbar.Tag?.ToString() + "." + item.Name, out val))//含有
                {
                    item.Text = val;
                    item.ToolTipText = val;
                }
            }
        }

        public static void RefreshToolbarLanguage(ContextMenuStrip contextMenuStrip)
        {
            // Only direct items are visited; nested drop-down items keep their text.
            foreach (ToolStripItem item in contextMenuStrip.Items)
            {
                string val = "";
                if (Toolbar.TryGetValue(contextMenuStrip.Tag?.ToString() + "." + item.Name, out val))//含有
                {
                    item.Text = val;
                    item.ToolTipText = val;
                }
            }
        }

        private static string GetText(string key, Dictionary<string, string> dict)
        {
            string _text = "";
            // A missing key yields an empty string rather than null.
            if (dict.TryGetValue(key, out string val))
                _text = val;
            return _text;
        }

    }
}
