/*
 * For each of four languages in turn, writes the choice with Default.WriteDefaultLanguage, empties
 * the language class's DicLanguage cache and its static string fields, and builds a FormHost
 * without showing the form, so only MainForm's constructor loads the texts. The fields must then
 * equal the entries of Lang/Languge.xml for that language. Localization.FormLang must match
 * MainForm's title, controls and combo box items, and Localization.Dialog must match three
 * dialogs. The finally block puts back the saved language and refills the cache, because later
 * tests in the process read the same statics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace Automation.Tests
{
    /// <summary>
    /// Language: the language saved in Default.dll is what the main window starts in, with every
    /// message of `language` (Lang\Languge.xml) and every text of Lang\&lt;lang&gt;.xml on its controls and on the dialogs'.
    /// </summary>
    public class LanguageTests
    {
        /// <summary>
        /// The order of langs also gives the SelectedIndex that cbxLanguage must show for each
        /// language.
        /// </summary>
        [Fact]
        public void EachLanguageLoadsEveryMessageAndTheWindowTexts()
        {
            string[] langs = { "zh-CN", "zh-TW", "en-US", "pt-BR" };
            XElement messages = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lang", "Languge.xml")).Root;
            // Only the public static string fields count as messages; each one must be filled
            // after start-up.
            FieldInfo[] fields = typeof(language).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(string)).ToArray();
            // language.GetXMLValue fills a static dictionary once per process; a restart clears it and the fields
            var loaded = (Dictionary<string, string>)typeof(language).GetField("DicLanguage", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // A static the form reads while it is built, so it is set before any host is made.
            MainForm.BalerPort = "TCP,127.0.0.1,1";
            // Kept so that the finally block leaves Default.dll holding the language it held
            // before the test.
            string saved = Default.ReadDefaultLanguage();
            try
            {
                for (int i = 0; i < langs.Length; i++)
                {
                    // the choice as cbxLanguage saves it, then a fresh start
                    Default.WriteDefaultLanguage(langs[i]);
                    // Without clearing the cache and nulling the fields, the previous language's
                    // values would still be there and would pass the not-empty check.
                    loaded.Clear();
                    foreach (FieldInfo f in fields)
                        f.SetValue(null, null);
                    using (FormHost host = new FormHost(false))
                    {
                        // No MessageBox or other modal form may open during start-up in any
                        // language.
                        Assert.Empty(host.DialogTexts());
                        foreach (FieldInfo f in fields)
                        {
                            string text = (string)f.GetValue(null);
                            Assert.False(string.IsNullOrEmpty(text), langs[i] + " " + f.Name);
                            // Languge.xml holds one element per language, with one child per field
                            // name.
                            Assert.Equal(messages.Element(langs[i]).Element(f.Name).Value, text);
                        }

                        Assert.Equal(langs[i], Localization.Lang);
                        host.Invoke(() =>
                        {
                            MainForm form = host.Form;
                            Assert.Equal(Localization.FormLang["MainForm.MainForm"], form.Text);
                            // Each key is "MainForm." plus a control name; the window title has
                            // its own key, checked just above.
                            foreach (var item in Localization.FormLang.Where(k => k.Key.StartsWith("MainForm.") && k.Key != "MainForm.MainForm"))
                            {
                                string name = item.Key.Substring("MainForm.".Length);
                                Control[] found = form.Controls.Find(name, true);
                                // A name found exactly once is a control, and its Text is
                                // compared.
                                if (found.Length == 1)
                                {
                                    Assert.Equal(item.Value, found[0].Text);
                                    continue;
                                }
                                // "cbxSealingMode1": item 1 of cbxSealingMode
                                string box = name.TrimEnd("0123456789".ToCharArray());
                                // Single throws when no control, or more than one, has the name
                                // without its digits, so a key that names neither a control nor a
                                // combo box item fails the test.
                                ComboBox cbx = (ComboBox)form.Controls.Find(box, true).Single();
                                Assert.Equal(item.Value, cbx.Items[int.Parse(name.Substring(box.Length))]);
                            }
                            Assert.Equal(language.Reset, form.Controls.Find("btnReset", true)[0].Text);
                            // cbxLanguage lists the languages in the same order as langs.
                            Assert.Equal(i, ((ComboBox)form.Controls.Find("cbxLanguage", true)[0]).SelectedIndex);
                            // the dialogs: every label and button in the language
                            foreach (Form dialog in new Form[] { new FormAddBag(), new FormParamSave(), new FormPrinterConnect() })
                                using (dialog)
                                    foreach (Control c in dialog.Controls.Cast<Control>().Where(c => !(c is TextBox)))
                                        Assert.Equal(Localization.Dialog[dialog.Name + "." + c.Name], c.Text);
                        });
                    }
                }
            }
            finally
            {
                // Runs even after a failed assert, so a broken language is not left saved for the
                // next start.
                Default.WriteDefaultLanguage(saved);
                loaded.Clear();
                // Refills the dictionary and the fields with the saved language for the tests that
                // run after this one.
                language.GetXMLValue(saved);
            }
        }
    }
}
