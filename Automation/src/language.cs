/*
 * Fills the public static message strings of this class from one section of Lang/Languge.xml,
 * chosen by language name. GetXMLValue copies every child element of that section into
 * DicLanguage, then assigns each entry to the public field of the same name. Entries without a
 * matching field are ignored, and fields without an entry keep their earlier value. Any error is
 * logged, not thrown.
 */
using Atlas;
using Automation;
using Automation.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace Automation
{
    public class language
    {
        /// <summary>
        /// Never cleared, so a second GetXMLValue call repeats keys and Add throws. The fields then
        /// keep the first language's values.
        /// </summary>
        protected static Dictionary<string, string> DicLanguage = new Dictionary<string, string>();
        public static string BalerConnectFailed;
        public static string TestMode;
        public static string isExit;
        public static string Tips;
        public static string Error1;
        public static string Error2;
        public static string Error3;
        public static string Error4;
        public static string BalerConnectFailed1;
        public static string Normal;
        public static string Connected;
        public static string Disconnected;
        public static string ErrorMsg1;
        public static string ErrorMsg2;
        public static string ErrorMsg3;
        public static string ErrorMsg4;
        public static string ErrorMsg5;
        public static string ErrorMsg6;
        public static string ErrorMsg7;
        public static string ErrorMsg8;
        public static string ErrorMsg9;
        public static string ErrorMsg10;
        public static string ErrorMsg11;
        public static string ErrorMsg12;
        public static string DeviceWaring;
        public static string DeviceProperly;
        public static string DeviceAbnormality;
        public static string Waring1;
        public static string Waring2;
        public static string Waring3;
        public static string Waring4;
        public static string Waring5;
        public static string DeviceStart;
        public static string DeviceStop;
        public static string DeviceRun;
        public static string Reset;
        public static string Runing;
        public static string PreparingToStop;
        public static string Reseting;
        public static string ClearProduceCount;
        public static string Error5;
        public static string Error6;
        public static string BalerConnected;
        public static string PrinterAddress;
        public static string SelectFile;
        public static string UpdateSuccessed;
        public static string SettingSuccessed;
        public static string CantLoad;
        public static string Error;
        public static string Restart;
        public static string Prompt;
        public static string QuerySensorTips;
        public static string PrinterConnectError;
        public static string ConnectError;
        public static string SameNameError;
        public static string ParamConfigDelete;
        public static string ParamConfigUse;
        public static string ConfigNameNull;
        public static string ParamConfigSelete;
        public static string UpdateDataError;
        public static string BalerConsumeOut;
        public static string BalerConsumeOuting;
        public static string ProgramInitialization;
        public static string ProgramInitializationOver;
        public static string GetDataFail;
        public static string NetworkDelay;

        public static void GetXMLValue(string language)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                Assembly assembly = Assembly.GetExecutingAssembly();
                string filepath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lang", "Languge.xml");
                doc.Load(filepath);
                XmlElement rootElement = doc.DocumentElement;
                // A section name not found under the root gives null and a NullReferenceException,
                // which the outer catch logs.
                XmlNodeList xnl0 = rootElement.SelectSingleNode(language).ChildNodes;
                foreach (XmlNode xn1 in xnl0)
                {
                    // Element names become the keys: <Tips>Hint</Tips> becomes Tips mapped to
                    // "Hint". A name repeated within the section makes Add throw, which stops the
                    // load before any field is set.
                    DicLanguage.Add(xn1.Name, xn1.InnerText);
                }

                foreach (KeyValuePair<string, string> keyValue in DicLanguage)
                {
                    Type myType = typeof(Automation.language);
                    // For these static fields SetValue ignores its first argument, so the value
                    // lands in the shared field. A failure for one entry is swallowed and the
                    // remaining entries continue.
                    try
                    {
                        //获取实体Properties集合
                        FieldInfo field = null;
                        // Only public fields are searched, and names must match exactly, including
                        // case.
                        field = myType.GetFields().FirstOrDefault(f => f.Name == keyValue.Key);

                        //设置实体属性Value
                        field?.SetValue(keyValue.Value, keyValue.Value);
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                SimpleLog_sdk.ExceptionLog(ex.Message);
            }
        }
    }
}
