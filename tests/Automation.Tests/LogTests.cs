using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Atlas;
using Xunit;

namespace Automation.Tests
{
    /// <summary>
    /// Logs, through the form's own handlers.
    /// </summary>
    public class LogTests
    {
        [Fact]
        public void LogsWrittenAreWhatTheFormShows()
        {
            MainForm.BalerPort = "TCP,127.0.0.1,1";
            string mark = Guid.NewGuid().ToString("N");
            using (FormHost host = new FormHost(false))
            {
                // run log: each line as written, once, also after a second refresh (other test runs may write too)
                SimpleLog_sdk.RunTimeLog("test", "run " + mark);
                host.Call("RefreshLog");
                SimpleLog_sdk.RunTimeLog("test", "run2 " + mark);
                host.Call("RefreshLog");
                string[] run = File.ReadAllLines(SimpleLog_sdk.GetLogPath(SimpleLog_sdk.RunTime)).Where(l => l.Contains(mark)).ToArray();
                string[] shown = host.Invoke(() => host.Get<RichTextBox>("rtbRunLog").Text).Split('\n').Where(l => l.Contains(mark)).ToArray();
                Assert.Equal(2, run.Length);
                Assert.Equal(run, shown);
                Assert.EndsWith("test：run2 " + mark, shown[1]);

                // network log: the button opens tab 7 with the communication log, the caret at the new part
                SimpleLog_sdk.CommunicateLog("net " + mark);
                host.Call("btnNetStatus_Click", null, EventArgs.Empty);
                Assert.Equal(7, host.Invoke(() => host.Get<TabControl>("SwitchTabs").SelectedIndex));
                SimpleLog_sdk.CommunicateLog("net2 " + mark);
                host.Call("btnNetStatus_Click", null, EventArgs.Empty);
                string net = File.ReadAllLines(SimpleLog_sdk.GetLogPath(SimpleLog_sdk.Communicate)).Single(l => l.Contains("net2 " + mark));
                host.Invoke(() =>
                {
                    RichTextBox box = host.Get<RichTextBox>("rtbNetLog");
                    Assert.Contains("net " + mark, box.Text);
                    // the new part holds the second line and not the first (other runs may write between them)
                    string added = box.Text.Substring(box.SelectionStart);
                    Assert.Contains(net + "\n", added.Replace("\r\n", "\n"));
                    Assert.DoesNotContain("net " + mark, added);
                });

                // error log: a warning frame (bit 0 low) is shown in the error box and written to the error log
                host.Call("balerWarning", new byte[] { 0xFE });
                Assert.Contains(language.Waring1, host.Invoke(() => host.Get<RichTextBox>("rtbErrorLog").Text));
                Assert.Contains("[Error] " + language.Waring1, File.ReadAllText(SimpleLog_sdk.GetLogPath(SimpleLog_sdk.Error)));
            }
        }
    }
}
