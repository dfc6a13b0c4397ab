/*
 * Declares static string fields on MainForm, shared by all its instances.
 */
using Newtonsoft.Json;
using System.IO.Ports;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Automation
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Public, so code outside MainForm can read or replace it.
        /// </summary>
        public static string paramName = "";
        static string printerModel = "";

    }
}
