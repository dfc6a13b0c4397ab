using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Administration.helper;
using Atlas;
using CommunicationTools.Helper;
using Newtonsoft.Json.Linq;
using StandIns;
using Xunit;
using static Automation.Tests.FormHost;

namespace Automation.Tests
{
    /// <summary>
    /// The machine's commands, parameters, switches, presets, remote machine keys, sensor query and exit, and the
    /// rules they rest on, through MainForm (FormHost) against the controller stand-in and the HTTP stand-in
    /// (allowance granted by the test), both started here on free ports.
    /// </summary>
    [Collection("PostHelper")]
    public class ControllerTests : IDisposable
    {
        private readonly HttpStandIn http = new HttpStandIn();
        private readonly ControllerStandIn ctl = new ControllerStandIn();
        // Parameter code → box name (nud…), as SetParamTextbox maps them; null: no box.
        private static readonly string[] Boxes = { "BagLength", "SealingPosition", "FallbackLength", "HeatingTime",
            "FirstPieceHeating", "GratingSensitivity", "PushTime", null, "PressingTime", "DelayedSealing", "BagDischargeSpeed",
            "RewindSpeed", "BreakingSpeed", "FilmReleaseSpeed", "FilmReleaseAcceleration", "FilmReleaseDeceleration",
            "BagBlowing", "BlowAir", "DelayedBagOpening", null, "PushrodTest", null, "PushSpeed", null, null, "StrippingLength",
            "MatchingSpeed", "FirstPieceHeatingNum", "FirstPieceTimeout" };
        // Slide switch → its index on the machine (00 0B [index, 0|1]).
        private static readonly (string, int)[] Switches = { ("btnPauseDevice", 5), ("btnRubberWheelForward", 6),
            ("btnRubberWheelReversal", 7), ("btnPushRodSwitch", 8), ("btnSealingHeating", 9), ("btnRubberWheelSwitch", 10),
            ("btnPushingTransport", 11), ("btnBlowAir", 12), ("btnTightBag", 13), ("btnFanSwitch", 14),
            ("btnBagPushingSwitch", 15), ("btnTightBag1", 17), ("btnSheetPrinting", 19), ("btnFanContinuous", 20),
            ("btnHeatingSwitch", 21) };

        public ControllerTests()
        {
            http.Start(0);
            http.GrantBags(1000);
            ctl.Start(0);
            string url = "http://127.0.0.1:" + http.Port;
            PostHelper.urlGetServerTime = url + "/api/product.obtain/getServerTime";
            PostHelper.urlUploadStatus = url + "/api/product.upload_info/uploadStatus";
            PostHelper.urlAttributeInfo = url + "/api/product.upload_info/attributeInfo";
            PostHelper.urlGetMqttServer = url + "/api/product.upload_info/getMqttServer";
            PostHelper.urlEquipmentInfo = url + "/api/product.upload_info/equipmentInfo";
            PostHelper.urlRegister = url + "/api/apiservice/apiroute";
            PostRequest.updateUrl = url;
            PostHelper.deviceId = "CONTROLLER-TEST-01";
            MainForm.BalerPort = "TCP,127.0.0.1," + ctl.Port;
            MainForm.HeartInterval = 60000;
        }

        public void Dispose()
        {
            http.Stop();
            ctl.Stop();
        }

        // The window, after a Reset has brought the machine's idle state.
        private static FormHost Open()
        {
            FormHost host = new FormHost();
            Click(host, "btnReset");
            Assert.True(host.WaitFor(() => host.Get<bool>("isButtonStart")));
            return host;
        }

        private static void Click(FormHost host, string button) => host.Call("ButtonClick", host.Get<Button>(button), EventArgs.Empty);
        private static string Text(FormHost host, string control) => host.Invoke(() => host.Get<Control>(control).Text);
        private static string Tag(FormHost host, Button button) => host.Invoke(() => (string)button.Tag);
        // The dialog with this text has been shown (times times) and every dialog is closed again.
        private static void Answered(FormHost host, string text, int times = 1) => Assert.True(host.WaitFor(() =>
            host.DialogTexts().Count(t => t == text) >= times && !Application.OpenForms.Cast<Form>().Any(f => f.Modal)), text);
        // Programs started from the tests' folder (a restart), ended here; how many there were.
        private static int EndRestarted()
        {
            int count = 0;
            foreach (string dir in Directory.GetDirectories("/proc"))
                try
                {
                    if (File.ReadAllText(Path.Combine(dir, "cmdline")).Contains("Automation.exe"))
                    {
                        System.Diagnostics.Process.GetProcessById(int.Parse(Path.GetFileName(dir))).Kill();
                        count++;
                    }
                }
                catch (Exception) { }
            return count;
        }
        private static int Code(Control box) => Array.IndexOf(Boxes, box.Name.Substring(3));
        private static byte[] Records(params int[] codeValues) =>
            Enumerable.Range(0, codeValues.Length / 2).SelectMany(i => new[] { (byte)codeValues[2 * i] }.Concat(Main.ConvertUtil.Int_4byte(codeValues[2 * i + 1]))).ToArray();

        // Reset, Start, pause, Stop, Manual sealing, Clear count (with its question) and both Factory resets
        // reach the machine, and its state frames drive the buttons and the count.
        [Fact]
        public void MachineCommandsReachTheControllerAndItsStateDrivesTheButtons()
        {
            ctl.BagIntervalMs = 300;
            using (FormHost host = Open())
            {
                Assert.Equal(language.Reset, Text(host, "btnReset"));
                Click(host, "btnManualSealing");
                Assert.True(host.WaitFor(() => ctl.SealCount == 1));

                Click(host, "btnDeviceStart");
                Assert.True(host.WaitFor(() => Text(host, "btnDeviceStart") == language.Runing && ctl.State == 1));
                Assert.Equal(12, ctl.PrinterSpeed);
                Assert.True(host.WaitFor(() => ctl.BagCount >= 2 && Text(host, "lbProduceCount") == ctl.BagCount.ToString()));

                host.Call("SwitchButton_Click", host.Get<Button>("btnPauseDevice"), EventArgs.Empty);
                Click(host, "btnDeviceStop");
                Assert.True(host.WaitFor(() => Text(host, "btnDeviceStop") == language.PreparingToStop && ctl.State == 2));
                host.Call("SwitchButton_Click", host.Get<Button>("btnPauseDevice"), EventArgs.Empty);
                Assert.True(host.WaitFor(() => Text(host, "btnDeviceStop") == language.DeviceStop && Text(host, "btnDeviceStart") == language.DeviceRun));
                Assert.Equal(0, ctl.State);

                Click(host, "btnProdeceCountClear");
                Answered(host, language.ClearProduceCount);
                Assert.NotEqual(0, ctl.BagCount);
                host.Answer = (f, t) => t == language.ClearProduceCount ? DialogResult.Yes : DialogResult.Cancel;
                Click(host, "btnProdeceCountClear");
                Assert.True(host.WaitFor(() => ctl.BagCount == 0 && Text(host, "lbProduceCount") == "0"));

                NumericUpDown bag = host.Get<NumericUpDown>("nudBagLength"), discharge = host.Get<NumericUpDown>("nudBagDischargeSpeed");
                host.Invoke(() => { bag.Value = 520; discharge.Value = 99; });
                host.Call("numericUpDown_Validated", bag, EventArgs.Empty);
                host.Call("numericUpDown_Validated", discharge, EventArgs.Empty);
                Click(host, "btnFactoryReset");
                Assert.True(host.WaitFor(() => ctl.Param(0) == 300 && bag.Value == 300));
                Assert.Equal(99, ctl.Param(10));
                Click(host, "btnFactoryReset1");
                Assert.True(host.WaitFor(() => ctl.Param(10) == 60 && discharge.Value == 60));
            }
        }

        // A fault shows on the label and in the error log and holds back Start; the start
        // key off holds back Start and Stop until the machine is idle again.
        [Fact]
        public void FaultAndStartKeyShowAndHoldBackTheMachine()
        {
            using (FormHost host = Open())
            {
                ctl.RaiseFault(3, 2);
                Assert.True(host.WaitFor(() => Text(host, "lbStatus") == language.DeviceAbnormality));
                Assert.Contains(language.ErrorMsg6, Text(host, "rtbErrorLog"));
                Click(host, "btnDeviceStart");
                Answered(host, language.Error2);
                ctl.ClearFaults();
                Assert.True(host.WaitFor(() => Text(host, "lbStatus") == language.DeviceProperly));
                Assert.Equal(0, ctl.State);

                ctl.SetStartKey(false);
                Assert.True(host.WaitFor(() => !host.Get<bool>("isButtonStart")));
                Click(host, "btnDeviceStop");
                Answered(host, language.Error3);
                ctl.SetStartKey(true);
                Assert.True(host.WaitFor(() => host.Get<bool>("isButtonStart")));
                // a fault that comes while Start waits after the speed command holds back the run command
                System.Threading.Tasks.Task.Run(() =>
                {
                    while (ctl.PrinterSpeed == 0) System.Threading.Thread.Sleep(5);
                    ctl.RaiseFault(3, 2);
                });
                Click(host, "btnDeviceStart");
                Answered(host, language.Error2, 2);
                Assert.False(host.Get<bool>("isStart"));
                ctl.ClearFaults();
                Assert.True(host.WaitFor(() => !host.Get<bool>("boolException")));
                Click(host, "btnDeviceStart");
                Assert.True(host.WaitFor(() => ctl.State == 1));
            }
        }

        // Each box is sent when it loses focus; bag length 450+ and 300 set the fallback length, which is resent.
        [Fact]
        public void EachBoxIsSentWhenItLosesFocus()
        {
            using (FormHost host = Open())
            {
                for (int code = 1; code < Boxes.Length; code++)
                {
                    if (Boxes[code] == null)
                        continue;
                    NumericUpDown box = host.Get<NumericUpDown>("nud" + Boxes[code]);
                    int value = host.Invoke(() => (int)(box.Value = box.Minimum + code + 1));
                    host.Call("numericUpDown_Validated", box, EventArgs.Empty);
                    Assert.Equal(value, ctl.Param(code));
                }
                NumericUpDown bag = host.Get<NumericUpDown>("nudBagLength"), fallback = host.Get<NumericUpDown>("nudFallbackLength");
                foreach (var (length, expected) in new[] { (500, 20), (350, 20), (300, 70), (450, 20) })
                {
                    host.Invoke(() => bag.Value = length);
                    host.Call("numericUpDown_Validated", bag, EventArgs.Empty);
                    Assert.Equal(length, ctl.Param(0));
                    Assert.Equal(expected, ctl.Param(2));
                    Assert.Equal(expected, host.Invoke(() => fallback.Value));
                }
            }
        }

        // The two lists and every slide switch are sent, and show the machine's new state.
        [Fact]
        public void ListsAndSwitchesAreSentAndShown()
        {
            using (FormHost host = Open())
            {
                foreach (int index in new[] { 1, 0 })
                {
                    host.Invoke(() => host.Get<ComboBox>("cbxPushDirection").SelectedIndex = index);
                    host.Invoke(() => host.Get<ComboBox>("cbxSealingMode").SelectedIndex = index);
                    Assert.Equal(index, ctl.Switch(16));
                    Assert.Equal(index, ctl.Switch(18));
                }
                foreach (var (name, index) in Switches)
                {
                    Button button = host.Get<Button>(name);
                    bool on = !bool.Parse(Tag(host, button));
                    host.Call("SwitchButton_Click", button, EventArgs.Empty);
                    Assert.Equal(on ? 1 : 0, ctl.Switch(index));
                    Assert.True(host.WaitFor(() => Tag(host, button) == (on ? "true" : "false")), name);
                }
            }
        }

        // Opening the settings tab and the factory tab fills their boxes and switches with the machine's values.
        [Fact]
        public void OpeningTheSettingsAndFactoryTabsFillsThem()
        {
            using (FormHost host = Open())
            {
                TabControl tabs = host.Get<TabControl>("SwitchTabs");
                // The factory tab first: opening it after the settings tab also asks the printer (isPrinterPage, set by
                // the settings group's code 33 record) and its message box is no part of this test.
                foreach (int tab in new[] { 3, 2 })
                {
                    NumericUpDown[] boxes = host.Invoke(() => tabs.TabPages[tab].Controls.OfType<NumericUpDown>().Where(n => Code(n) >= 0).ToArray());
                    Button[] buttons = host.Invoke(() => tabs.TabPages[tab].Controls.OfType<Button>().Where(b => Switches.Any(s => s.Item1 == b.Name)).ToArray());
                    Assert.NotEmpty(boxes);
                    // Values the machine does not hold, set without sending.
                    host.Invoke(() =>
                    {
                        foreach (NumericUpDown n in boxes)
                            n.Value = n.Minimum == ctl.Param(Code(n)) ? n.Minimum + 1 : n.Minimum;
                        foreach (Button b in buttons)
                            b.Tag = ctl.Switch(Switches.First(s => s.Item1 == b.Name).Item2) == 1 ? "false" : "true";
                    });
                    host.Invoke(() => tabs.SelectedIndex = tab);
                    Assert.True(host.WaitFor(() => boxes.All(n => n.Value == ctl.Param(Code(n)))), "tab " + tab);
                    Assert.True(host.WaitFor(() => buttons.All(b => (string)b.Tag == (ctl.Switch(Switches.First(s => s.Item1 == b.Name).Item2) == 1 ? "true" : "false"))));
                }
            }
        }

        // A preset saved under a new name is listed, its values reach the machine when used, and it is deleted.
        [Fact]
        public void APresetIsSavedUsedOnTheMachineAndDeleted()
        {
            string name = "controller-test-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "ParamConfig.xml");
            byte[] shipped = File.ReadAllBytes(file);
            try
            {
                using (FormHost host = Open())
                {
                    NumericUpDown bag = host.Get<NumericUpDown>("nudBagLength"), rewind = host.Get<NumericUpDown>("nudRewindSpeed");
                    ComboBox list = host.Get<ComboBox>("cmbParamList");
                    host.Answer = (f, t) =>
                    {
                        if (f is FormParamSave)
                        {
                            f.Controls["tbxName"].Text = name;
                            ((Button)f.Controls["btnOK"]).PerformClick();
                            return DialogResult.OK;
                        }
                        return t.StartsWith(language.ParamConfigUse) || t.StartsWith(language.ParamConfigDelete) ? DialogResult.Yes : DialogResult.Cancel;
                    };
                    host.Invoke(() => { bag.Value = 421; rewind.Value = 37; });
                    host.Call("btnSaveParamConfig_Click", null, EventArgs.Empty);
                    string[] listed = host.Invoke(() => list.Items.Cast<object>().Select(i => i.ToString()).ToArray());
                    Assert.Contains(name, listed);
                    Assert.Equal(name, host.Invoke(() => list.Text));
                    // DEFAULT is in the file's list but not in the form's
                    Assert.Contains("DEFAULT", InitParamHelper.paramNameList);
                    Assert.DoesNotContain("DEFAULT", listed);

                    host.Invoke(() => { bag.Value = 300; rewind.Value = 40; list.Text = name; });
                    host.Call("btnUseConfig_Click", null, EventArgs.Empty);
                    Assert.Equal(421, ctl.Param(0));
                    Assert.Equal(37, ctl.Param(11));
                    Assert.Equal(421, host.Invoke(() => bag.Value));

                    host.Call("btnDeleteConfig_Click", null, EventArgs.Empty);
                    Assert.DoesNotContain(name, host.Invoke(() => list.Items.Cast<object>().Select(i => i.ToString()).ToArray()));
                    Assert.DoesNotContain(name, InitParamHelper.paramNameList);
                }
            }
            finally
            {
                File.WriteAllBytes(file, shipped);
                MainForm.paramName = "";
            }
        }

        // An update that does not start (no file chosen) leaves the controller link reading its answers.
        [Fact]
        public void AnUpdateThatDoesNotStartLeavesTheControllerAnswering()
        {
            using (FormHost host = Open())
            {
                host.Call("btnUpdate_Click", host.Get<Button>("btnUpdate"), EventArgs.Empty);
                Answered(host, language.SelectFile);
                Click(host, "btnManualSealing");
                Assert.True(host.WaitFor(() => ctl.SealCount == 1 && host.Get<int>("Results") == 1));
            }
        }

        // The machine keys of a remote message reach the controller, and the upload after them carries its values.
        [Fact]
        public void RemoteMachineKeysReachTheControllerAndAreUploaded()
        {
            using (FormHost host = Open())
            {
                bool heating = !bool.Parse(Tag(host, host.Get<Button>("btnHeatingSwitch")));
                host.Call("OnMessageReceived", "{\"deviceId\":\"CONTROLLER-TEST-01\",\"Command\":{\"BagLength\":\"480\",\"StrippingLength\":\"33\",\"PushDirection\":\"1\",\"HeatingSwitch\":\"1\"}}");
                JObject upload = null;
                Assert.True(host.WaitFor(() => (upload = http.Uploads.ToArray().LastOrDefault(j => j["items"]?["SerialService"]?["BagLength"] != null)) != null, 20000));
                Assert.Equal(new[] { 480, 20, 33, 1, heating ? 1 : 0 }, new[] { ctl.Param(0), ctl.Param(2), ctl.Param(25), ctl.Switch(16), ctl.Switch(21) });
                JToken sent = upload["items"]["SerialService"];
                Assert.Equal(new[] { "480", "20", "33", "1", heating ? "true" : "false" },
                    new[] { "BagLength", "FallbackLength", "StrippingLength", "PushDirection", "HeatingSwitch" }.Select(k => (string)sent[k]["value"]));
            }
        }

        // The sensor query is sent and its result logged as Send does (refused while running), the Settings button
        // answers, and exit asks, reports the bags used and resets the machine.
        [Fact]
        public void SensorQuerySettingsButtonAndExit()
        {
            ctl.BagIntervalMs = 150;
            string log = SimpleLog_sdk.GetLogPath(SimpleLog_sdk.Communicate);
            long start = File.Exists(log) ? new FileInfo(log).Length : 0;
            using (FormHost host = Open())
            {
                host.Invoke(() => host.Get<ComboBox>("cbxSensorType").SelectedIndex = 2);
                host.Call("btnGetCurrentStatus_Click", null, EventArgs.Empty);
                Assert.Equal(2, ctl.LastSensor);
                Assert.Contains("获取打包机传感器侦测值成功", ReadFrom(log, start));
                host.Call("btnSetting_Click", null, EventArgs.Empty);
                Assert.Contains(language.SettingSuccessed, host.DialogTexts());

                Click(host, "btnDeviceStart");
                Assert.True(host.WaitFor(() => host.Get<int>("BagPackingCount") >= 2));
                host.Call("btnGetCurrentStatus_Click", null, EventArgs.Empty);
                Assert.Contains(language.QuerySensorTips, host.DialogTexts());
                host.Call("SwitchButton_Click", host.Get<Button>("btnPauseDevice"), EventArgs.Empty);
                int used = http.BagsUsed, bags = host.Get<int>("BagPackingCount");

                // a language restart that the exit question declines keeps this program and starts no other
                string current = host.Get<string>("CurrentLanguage");
                host.Answer = (f, t) => t == language.Restart ? DialogResult.Yes : DialogResult.Cancel;
                try
                {
                    host.Call("LanguageSet", current == "en-US" ? "pt-BR" : "en-US");
                }
                finally
                {
                    Default.WriteDefaultLanguage(current);
                }
                Assert.Contains(language.isExit, host.DialogTexts());
                System.Threading.Thread.Sleep(2000);
                Assert.Equal(0, EndRestarted());
                host.Answer = (f, t) => DialogResult.Cancel;

                host.Invoke(() => host.Form.Close());
                Assert.Contains(language.isExit, host.DialogTexts());
                Assert.False(host.Invoke(() => host.Form.IsDisposed));
                host.Answer = (f, t) => t == language.isExit ? DialogResult.Yes : DialogResult.Cancel;
                host.Invoke(() => host.Form.Close());
                Assert.True(host.Invoke(() => host.Form.IsDisposed));
                Assert.Equal(used + bags, http.BagsUsed);
                Assert.Equal(0, ctl.State);
            }
        }

        // Rule: the label shows the latest of fault and warning; clearing one while the other stands shows the other, and
        // "Normal" is logged only once both are clear.
        [Fact]
        public void FaultAndWarningLabelCombinations()
        {
            using (FormHost host = Open())
            {
                Func<int> normals = () => Text(host, "rtbErrorLog").Split('\n').Count(l => l.TrimEnd().EndsWith(" " + language.Normal));
                int before = normals();
                ctl.RaiseFault(2, 3);
                Assert.True(host.WaitFor(() => Text(host, "lbStatus") == language.DeviceAbnormality && Text(host, "rtbErrorLog").Contains(language.ErrorMsg12)));
                ctl.RaiseWarning(0);
                Assert.True(host.WaitFor(() => Text(host, "lbStatus") == language.DeviceWaring && Text(host, "rtbErrorLog").Contains(language.Waring1)));
                ctl.ClearFaults();
                Assert.True(host.WaitFor(() => !host.Get<bool>("boolException")));
                Assert.Equal(language.DeviceWaring, Text(host, "lbStatus"));
                ctl.RaiseFault(3, 7);
                Assert.True(host.WaitFor(() => Text(host, "lbStatus") == language.DeviceAbnormality));
                ctl.ClearWarnings();
                Assert.True(host.WaitFor(() => !host.Get<bool>("boolError")));
                Assert.Equal(language.DeviceAbnormality, Text(host, "lbStatus"));
                Assert.Equal(before, normals());
                ctl.ClearFaults();
                Assert.True(host.WaitFor(() => Text(host, "lbStatus") == language.DeviceProperly));
                Assert.Equal(before + 1, normals());
            }
        }

        // Rule: SetParamAll steps over codes 7, 19, 21 and a second code 0, and a value outside a box's range skips only that box.
        [Fact]
        public void SetParamAllSkipsCodesAndOutOfRangeValues()
        {
            using (FormHost host = Open())
            {
                NumericUpDown grating = host.Get<NumericUpDown>("nudGratingSensitivity");
                decimal kept = host.Invoke(() => grating.Value);
                host.Set("isPrinterPage", true);
                host.Call("SetParamAll", Records(0, 401, 7, 999, 19, 999, 1, 57, 21, 999, 0, 602, 5, 100000, 8, 33, 33, 1));
                Assert.True(host.WaitFor(() => host.Get<NumericUpDown>("nudPressingTime").Value == 33));
                // the sheet-printing record (33) takes its own value, not the first record's
                Assert.False(host.Get<bool>("isPrinterPage"));
                Assert.Equal(401, host.Invoke(() => host.Get<NumericUpDown>("nudBagLength").Value));
                Assert.Equal(57, host.Invoke(() => host.Get<NumericUpDown>("nudSealingPosition").Value));
                Assert.Equal(kept, host.Invoke(() => grating.Value));
            }
        }

        // Rule: the use is reported every 10 bags counted from the first count seen, which then becomes the new baseline.
        [Fact]
        public void AllowanceIsReportedEvery10BagsFromItsBaseline()
        {
            using (FormHost host = Open())
            {
                int used = http.BagsUsed;
                foreach (int count in new[] { 120, 125, 130, 135 })
                    host.Call("SetParamTextbox", Records(23, count));
                Assert.True(host.WaitFor(() => Text(host, "lbProduceCount") == "135"));
                Assert.Equal(used + 10, http.BagsUsed);
                host.Call("SetParamTextbox", Records(23, 140));
                Assert.True(host.WaitFor(() => http.BagsUsed == used + 20));
            }
        }

        // Rule: while the controller is unreachable every command is refused with BalerConnectFailed and nothing changes.
        [Fact]
        public void CommandsAreRefusedWhileTheControllerIsUnreachable()
        {
            ctl.Stop();
            using (FormHost host = new FormHost())
            {
                Action[] commands =
                {
                    () => Click(host, "btnReset"),
                    () => Click(host, "btnDeviceStart"),
                    () => host.Call("numericUpDown_Validated", host.Get<NumericUpDown>("nudBagLength"), EventArgs.Empty),
                    () => host.Call("SwitchButton_Click", host.Get<Button>("btnTightBag1"), EventArgs.Empty),
                    () => host.Invoke(() => host.Get<TabControl>("SwitchTabs").SelectedIndex = 2),
                };
                for (int i = 0; i < commands.Length; i++)
                {
                    commands[i]();
                    Answered(host, language.BalerConnectFailed, i + 1);
                }
                Assert.False(host.Get<bool>("isReset"));
                Assert.Equal("false", Tag(host, host.Get<Button>("btnTightBag1")));
            }
        }
    }
}
