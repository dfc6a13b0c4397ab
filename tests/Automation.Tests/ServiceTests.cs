/*
 * Drives MainForm through FormHost against the local `http` server and the `controller` server,
 * then checks what the window shows, what reaches `http` and what the error log gains. The
 * constructor points every PostHelper address, the update address and MainForm.BalerPort at the
 * ports of this instance's two servers before any window opens. Each test sets its grant, version,
 * file or key on `http` first, then opens a FormHost, calls private handlers by name and waits on
 * dialog texts, uploads or log lines. The PostHelper collection keeps these tests from running in
 * parallel, since they share those static settings.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Administration.helper;
using Atlas;
using Newtonsoft.Json.Linq;
using StandIns;
using Xunit;
using static Automation.Tests.FormHost;

namespace Automation.Tests
{
    /// <summary>
    /// Start, upload, bag allowance and software update through MainForm (FormHost), PostHelper
    /// and Administration.helper, against the HTTP stand-in (platform, consumption, update) and the controller
    /// stand-in, both started here on free ports.
    /// </summary>
    [Collection("PostHelper")]
    public class ServiceTests : IDisposable
    {
        private readonly HttpStandIn http = new HttpStandIn();
        private readonly ControllerStandIn controller = new ControllerStandIn();
        /// <summary>
        /// A new name per instance, so each test writes and deletes its own update file and never
        /// reads a file left by another test.
        /// </summary>
        private readonly string updateFile = Path.Combine(Path.GetTempPath(), "Automation_" + Guid.NewGuid().ToString("N") + ".zip");
        /// <summary>
        /// Sixteen random bytes serve as the update content, so the downloaded copy can be compared
        /// byte for byte with what was served.
        /// </summary>
        private readonly byte[] updateBytes = Guid.NewGuid().ToByteArray();

        public ServiceTests()
        {
            // Port 0 lets each server take a free port, which is read back through Port below.
            http.Start(0);
            controller.Start(0);
            string url = "http://127.0.0.1:" + http.Port;
            // These fields are static, so they must be set here, before FormHost creates the
            // window that reads them.
            PostHelper.urlGetServerTime = url + "/api/product.obtain/getServerTime";
            PostHelper.urlUploadStatus = url + "/api/product.upload_info/uploadStatus";
            PostHelper.urlAttributeInfo = url + "/api/product.upload_info/attributeInfo";
            PostHelper.urlGetMqttServer = url + "/api/product.upload_info/getMqttServer";
            PostHelper.urlEquipmentInfo = url + "/api/product.upload_info/equipmentInfo";
            PostHelper.urlRegister = url + "/api/apiservice/apiroute";
            PostRequest.updateUrl = url;
            PostHelper.deviceId = "SERVICE-TEST-01";
            // The "TCP,host,port" form sends the form's controller traffic to the local controller
            // server.
            MainForm.BalerPort = "TCP,127.0.0.1," + controller.Port;
            // The file must exist before a test hands it to http.File for download.
            File.WriteAllBytes(updateFile, updateBytes);
        }

        public void Dispose()
        {
            // AutomaticDetection asks the update service 3 s after the window opened: let it ask this test's stand-in.
            System.Threading.Thread.Sleep(3500);
            // Two tests lower this static interval to 200 ms; resetting it keeps later windows
            // from sending heartbeats that fast.
            MainForm.HeartInterval = 60000;
            http.Stop();
            controller.Stop();
            File.Delete(updateFile);
        }

        private string Downloaded()
        {
            // The expected place btnRenew_Click saves to, e.g. "<temp>/Automation_ab12.zip" gives
            // "<base>/Update/Automation_ab12.zip".
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Update", Path.GetFileName(updateFile));
        }

        // The window opens with the allowance the service gives and the update button for a newer version,
        // which downloads the file and asks to exit (answered No here).
        [Fact]
        public void StartShowsAllowanceAndUpdateButtonDownloads()
        {
            // The grant, version and file must be set before the window opens, because the window
            // reads them while it starts.
            http.GrantBags(20);
            http.Version = "1.0.1.0";
            http.File = updateFile;
            using (FormHost host = new FormHost())
            {
                Assert.True(host.Get<bool>("isInit"));
                Assert.Equal("20", host.Invoke(() => host.Get<Label>("lbBagCount").Text));
                Assert.True(host.Invoke(() => host.Get<Button>("btnDeviceStart").Enabled));
                Button renew = host.Get<Button>("btnRenew");
                Assert.True(host.Invoke(() => renew.Visible));
                // The button's Tag holds the download address, which ends with the served file's
                // name.
                Assert.EndsWith("/download/" + Path.GetFileName(updateFile), host.Invoke(() => (string)renew.Tag));

                // Call runs the private handler by name, as a click would.
                host.Call("btnRenew_Click", renew, EventArgs.Empty);
                Assert.Equal(updateBytes, File.ReadAllBytes(Downloaded()));
                Assert.Contains(language.isExit, host.DialogTexts());
                // Declining the exit leaves the update button in place.
                Assert.True(host.Invoke(() => renew.Visible));
            }
        }

        // Forced update: AutomaticDetection (3 s after start) downloads the forced update and exits (answered No).
        [Fact]
        public void ForcedUpdateIsDownloadedAtStart()
        {
            http.GrantBags(20);
            http.Version = "1.0.1.0";
            http.File = updateFile;
            // With Forced set, no click is needed; the 15 s wait below covers the 3 s delay before
            // AutomaticDetection runs plus the download.
            http.Forced = true;
            using (FormHost host = new FormHost())
            {
                Assert.True(host.WaitFor(() => host.DialogTexts().Contains(language.isExit), 15000));
                Assert.Equal(updateBytes, File.ReadAllBytes(Downloaded()));
            }
        }

        // The heartbeat and, once, uploadParams (device info and the controller's parameters) reach the platform.
        [Fact]
        public void HeartbeatAndParametersAreUploaded()
        {
            http.GrantBags(20);
            string log = SimpleLog_sdk.GetLogPath(SimpleLog_sdk.Error);
            // Remembering the log length here lets ReadFrom see only the lines written during this
            // test.
            long start = File.Exists(log) ? new FileInfo(log).Length : 0;
            // A short interval makes the first heartbeat arrive within the wait; Dispose restores
            // it.
            MainForm.HeartInterval = 200;
            using (FormHost host = new FormHost())
            {
                // uploadParams ends with the printer part, which fails (no printer here) and is logged.
                Assert.True(host.WaitFor(() => http.Uploads.Any(u => (string)u["interface"] == "attributeInfo")
                    && ReadFrom(log, start).Contains("上传打印机参数失败"), 20000));
                JObject heart = http.Uploads.First(u => (string)u["interface"] == "uploadStatus");
                Assert.Equal("SERVICE-TEST-01", (string)heart["deviceId"]);
                // The heartbeat reports status "1" for this device.
                Assert.Equal("1", (string)heart["status"]);
                JObject device = http.Uploads.First(u => (string)u["interface"] == "equipmentInfo");
                // SoftwareVersion comes from MainForm's assembly version, FirmwareVersion from
                // what the controller reports.
                Assert.Equal(typeof(MainForm).Assembly.GetName().Version.ToString(), (string)device["EquipmentInfo"]["SoftwareVersion"]);
                Assert.Equal(ControllerStandIn.Version, (string)device["EquipmentInfo"]["FirmwareVersion"]);
                JToken param = http.Uploads.First(u => (string)u["interface"] == "attributeInfo")["items"]["SerialService"];
                // BagLength must equal the controller's first parameter, proving the form read it
                // from the controller.
                Assert.Equal(controller.Param(0).ToString(), (string)param["BagLength"]["value"]);
                Assert.Equal(ControllerStandIn.Version, (string)param["BalerVersion"]["value"]);
            }
        }

        // Unpaid at start (Start disabled, no-bags message); a recharge code goes out and its refusal is shown.
        [Fact]
        public void UnpaidAtStartAndRechargeCodeRefused()
        {
            // No GrantBags call, so the service reports zero bags.
            using (FormHost host = new FormHost())
            {
                Assert.Equal("0", host.Invoke(() => host.Get<Label>("lbBagCount").Text));
                Assert.False(host.Invoke(() => host.Get<Button>("btnDeviceStart").Enabled));
                Assert.Contains(language.BalerConsumeOut, host.DialogTexts());

                // Fills the code and presses OK only in FormAddBag; any other dialog is answered
                // Cancel.
                host.Answer = (dialog, text) =>
                {
                    if (dialog is FormAddBag)
                    {
                        dialog.Controls.Find("tbxCode", true)[0].Text = "CODE-0001";
                        ((Button)dialog.Controls.Find("btnOK", true)[0]).PerformClick();
                    }
                    return DialogResult.Cancel;
                };
                host.Call("btnAddBag_Click", null, EventArgs.Empty);
                Assert.Contains("recharge code refused", host.DialogTexts());
                // The refused code adds nothing, so the count stays 0 and Start stays disabled.
                Assert.Equal(0, http.BagsLeft);
                Assert.False(host.Invoke(() => host.Get<Button>("btnDeviceStart").Enabled));
            }
            // the ten-field signature joins the ten fields in order
            Assert.Equal(PostHelper.SHA1("a&b&c&d&e&f&g&h&i&j", System.Text.Encoding.UTF8), PostHelper.SHA("a", "b", "c", "d", "e", "f", "g", "h", "i", "j"));
        }

        // The use is reported every 10 bags; when none are left the machine is stopped and
        // Start disabled.
        [Fact]
        public void NoBagsLeftStopsMachineAndDisablesStart()
        {
            // Ten bags at one per 300 ms run out in about 3 s; the first report of 10 uses them
            // all.
            http.GrantBags(10);
            controller.BagIntervalMs = 300;
            using (FormHost host = new FormHost())
            {
                // Starting with only 10 bags brings up the low-bags message rather than the
                // no-bags one.
                Assert.Contains(language.BalerConsumeOuting, host.DialogTexts());
                // The Start click is handled only once the form has set isButtonStart.
                Assert.True(host.WaitFor(() => host.Get<bool>("isButtonStart")));
                host.Call("ButtonClick", host.Get<Button>("btnDeviceStart"), EventArgs.Empty);
                // State 1 means the controller is running, 0 below means it was stopped.
                Assert.True(host.WaitFor(() => controller.State == 1));

                // The 20 s wait covers ten bags plus the report round trip.
                Assert.True(host.WaitFor(() => http.BagsUsed == 10 && !host.Get<Button>("btnDeviceStart").Enabled, 20000));
                Assert.Equal("0", host.Invoke(() => host.Get<Label>("lbBagCount").Text));
                Assert.True(host.WaitFor(() => controller.State == 0));
                Assert.Contains(language.BalerConsumeOut, host.DialogTexts());
            }
        }

        // Result 220 switches to unlimited mode.
        [Fact]
        public void Result220SwitchesToUnlimited()
        {
            using (FormHost host = new FormHost())
            {
                // btnAddBag is checked on the second tab, where the visibility test below looks
                // for it.
                host.Invoke(() => host.Get<TabControl>("SwitchTabs").SelectedIndex = 1);
                Assert.True(host.Invoke(() => host.Get<Button>("btnAddBag").Visible));
                // Granted after start, so only the explicit getBalerConsume call below sees result
                // 220.
                http.GrantUnlimited();
                Assert.True((bool)host.Call("getBalerConsume", 0, true));
                Assert.Equal(0, host.Get<int>("BalerBagStatus"));
                // Unlimited mode shows 999999, hides the add-bag button and enables Start.
                Assert.Equal("999999", host.Invoke(() => host.Get<Label>("lbBagCount").Text));
                Assert.False(host.Invoke(() => host.Get<Button>("btnAddBag").Visible));
                Assert.True(host.Invoke(() => host.Get<Button>("btnDeviceStart").Enabled));
            }
        }

        // An upload the platform refuses (its key differs from the program's) is logged as failed.
        [Fact]
        public void RefusedUploadIsLoggedAsFailed()
        {
            http.GrantBags(20);
            // With a different key the platform refuses every upload, so none is recorded and each
            // part is logged as failed.
            http.Key = "another device key";
            string log = SimpleLog_sdk.GetLogPath(SimpleLog_sdk.Error);
            long start = File.Exists(log) ? new FileInfo(log).Length : 0;
            MainForm.HeartInterval = 200;
            using (FormHost host = new FormHost())
            {
                Assert.True(host.WaitFor(() => ReadFrom(log, start).Contains("上传打包机设备信息失败") && ReadFrom(log, start).Contains("上传打包机参数失败")
                    && ReadFrom(log, start).Contains("上传打印机参数失败"), 20000));
                Assert.Empty(http.Uploads);
            }
        }

        // An older version shows no update button.
        [Fact]
        public void OlderVersionShowsNoUpdateButton()
        {
            http.GrantBags(20);
            http.File = updateFile;
            // A newer version first shows the button; InitAbout then asks again and hides it for
            // 0.9.0.0.
            http.Version = "1.0.1.0";
            using (FormHost host = new FormHost())
            {
                Button renew = host.Get<Button>("btnRenew");
                Assert.True(host.Invoke(() => renew.Visible));
                http.Version = "0.9.0.0";
                host.Call("InitAbout");
                Assert.False(host.Invoke(() => renew.Visible));
            }
        }
    }
}
