// The label printer: PrinterHandle and the form against the printer stand-in started here. USB goes
// through the stand-in libhprtio.so (beside the test assembly), pointed at the stand-in with HPRTIO_ADDR.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Automation;
using DorveNor;
using StandIns;
using TalriVio;
using Newtonsoft.Json.Linq;
using Xunit;
using ZenteTo.EnumType;

namespace Automation.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each fact. Each fact therefore gets its own printer, started
    /// in the constructor on a fresh port and stopped in Dispose. Dispose also deletes the files
    /// that TempFile wrote.
    /// </summary>
    public class PrinterTests : IDisposable
    {
        readonly PrinterStandIn printer = new PrinterStandIn();
        /// <summary>
        /// Every status the handle reports, in order; the facts read the last one as the download's
        /// outcome.
        /// </summary>
        readonly List<DownloadStatus> statuses = new List<DownloadStatus>();
        readonly List<string> temp = new List<string>();

        public PrinterTests()
        {
            // Port 0: the printer takes a free port, which the facts read back from printer.Port.
            printer.Start(0);
        }

        public void Dispose()
        {
            printer.Stop();
            foreach (string file in temp)
                File.Delete(file);
        }

        PrinterHandle Connect(string setting)
        {
            PrinterHandle handle = new PrinterHandle();
            // The handler adds to the list under a lock on the list itself.
            handle.DownloadAction += (status, param) => { lock (statuses) statuses.Add(status); };
            handle.SetPrinter(PrinterObject.CreatePrinterObject(setting));
            return handle;
        }

        PrinterHandle Tcp() { return Connect("TCP,127.0.0.1," + printer.Port); }

        PrinterHandle Usb()
        {
            // HPRTIO_ADDR must name the printer's port before the USB printer object is created.
            Environment.SetEnvironmentVariable("HPRTIO_ADDR", "127.0.0.1:" + printer.Port);
            return Connect("USB");
        }

        string TempFile(string name, byte[] data)
        {
            // Eight random hex characters in front keep each name unique while keeping the given
            // name and extension, from which the label download builds its stored name.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N").Substring(0, 8) + name);
            File.WriteAllBytes(path, data);
            temp.Add(path);
            return path;
        }

        static byte[] Bytes(int length)
        {
            byte[] data = new byte[length];
            // Seeding the random generator with the length means the same length always gives the
            // same bytes, so a failing run can be repeated.
            new Random(length).NextBytes(data);
            return data;
        }

        [Fact]
        public void Settings_are_read_and_set_by_key_and_by_name()
        {
            PrinterHandle handle = Tcp();
            byte[] model = new byte[20];
            // model is a 20-byte buffer passed by ref. The name comes back padded with NULs, which
            // TrimEnd removes.
            Assert.True(handle.GetKeyParam(0, CommonCommand.ParaKey_printer_name, ref model));
            Assert.Equal("iQ4", Encoding.ASCII.GetString(model).TrimEnd('\0'));

            // The speed is set by key and read back both by key and by name, so both ways must
            // reach one setting.
            Assert.Equal(SetKeyStatus.Successful, handle.SetKeyParam(0, CommonCommand.ParaKey_print_speed, (short)9));
            Assert.True(handle.GetKeyParam(0, CommonCommand.ParaKey_print_speed, out short speed));
            Assert.Equal(9, speed);
            Assert.True(handle.GetValueParam("speed", Encoding.UTF8, out string text));
            Assert.Equal("9", text);

            handle.SetValueParam(Encoding.UTF8, "density", "14");
            Assert.True(handle.GetValueParam("density", Encoding.UTF8, out text));
            Assert.Equal("14", text);
            // The baud rate is accepted but needs a restart. The printer name, a 20-byte ASCII
            // field, is refused as Unauthorized.
            Assert.Equal(SetKeyStatus.NeedRestart, handle.SetKeyParam(0, CommonCommand.ParaKey_uart_baudrate, 9600));
            Assert.Equal(SetKeyStatus.Unauthorized, handle.SetKeyParam(0, CommonCommand.ParaKey_printer_name, 20, Encoding.ASCII, "X"));
            handle.Dispose();
        }

        [Fact]
        public void Do_commands_and_raw_hex_reach_the_printer()
        {
            PrinterHandle handle = Tcp();
            handle.DoAction(CommonCommand.Do_configguration_page);
            // GetDoResult returns the reply to the do command as text.
            Assert.True(handle.GetDoResult(CommonCommand.Do_get_counter_feed, Encoding.ASCII, out string feed));
            Assert.Equal("4", feed);
            // The configuration page arrives as a printed test page that lists the starting speed
            // of 6.
            Assert.Contains(printer.Printed, job => job.Kind == "test page" && job.Content.Contains("speed: 6"));

            // setkey level 0, key 202 (CA 00), 1 byte: 5
            Assert.True(handle.SendHexString("1B 1C 26 20 56 31 20 73 65 74 6B 65 79 0D 0A 00 CA 00 01 05", true, out string reply));
            // The reply is the key byte followed by 00 00, the success status that
            // CheckSetKeyStatus expects.
            Assert.Equal("CA 00 00 ", reply);
            Assert.Equal("5", printer.GetValue("speed"));
            handle.Dispose();
        }

        [Fact]
        public void Font_2_download_arrives_whole()
        {
            // 2500 random bytes are compared byte for byte, so a piece lost or sent twice would
            // show.
            byte[] font = Bytes(2500);
            PrinterHandle handle = Tcp();
            handle.Download_Font_2(TempFile("font.bin", font));
            Assert.Equal(DownloadStatus.DownloadSuccess_Complete, statuses.Last());
            Assert.Equal(font, printer.Font);
            handle.Dispose();
        }

        [Fact]
        public void Label_file_download_arrives_under_its_name()
        {
            byte[] label = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("^XA^FO50,50^A0N,40,40^FDStored^FS^XZ\r\n", 40)));
            PrinterHandle handle = Tcp();
            string path = TempFile("stored.prn", label);
            handle.Download_Files(path, 1, DownloadType.LABELS, "ZPL");
            Assert.Equal(DownloadStatus.DownloadSuccess_Complete, statuses.Last());
            // The file is stored under labels/E_ plus its name without extension, followed by
            // .zpl.prn, for type LABELS with language ZPL.
            Assert.Equal(label, printer.GetFile("labels/E_" + Path.GetFileNameWithoutExtension(path) + ".zpl.prn"));
            handle.Dispose();
        }

        [Fact]
        public void Image_download_takes_grey_from_red_green_and_blue_and_prints()
        {
            // Left half yellow (red + green: light), right half blue (dark).
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".bmp");
            temp.Add(path);
            // A 16×8 picture in 24-bit RGB; on the printer it becomes 1 bit per dot, two bytes per
            // row.
            using (Bitmap bmp = new Bitmap(16, 8, PixelFormat.Format24bppRgb))
            {
                for (int y = 0; y < 8; y++)
                    for (int x = 0; x < 16; x++)
                        bmp.SetPixel(x, y, x < 8 ? Color.Yellow : Color.Blue);
                bmp.Save(path, ImageFormat.Bmp);
            }
            PrinterHandle handle = Tcp();
            handle.Download_Image(path, true, 1);

            // The image is stored under the name 00, which GetImageList also returns below.
            PrinterStandIn.NvImage image = printer.GetImage("00");
            Assert.NotNull(image);
            // Dithered: the yellow half comes out nearly all white, the blue half nearly all black.
            Assert.InRange(BlackDots(image.Data, 0), 0, 8);
            // Each half is 8 rows of 8 dots, 64 dots in all. The yellow half may have at most 8
            // black dots and the blue half at least 56.
            Assert.InRange(BlackDots(image.Data, 1), 56, 64);
            // 16×8 dots at 1 bit per dot take 16 bytes of the printer's image capacity.
            Assert.Equal(printer.ImageCapacity - 16, handle.ImageQuerySpace());
            Assert.Equal("00", Encoding.ASCII.GetString(handle.GetImageList().Single()));
            Assert.Contains(printer.Printed, job => job.Kind == "receipt" && job.Content.Contains("[NV graphic 00: 16x8]"));
            handle.Dispose();
        }

        /// <summary>Black dots in byte column (of two) of an image 16 dots wide.</summary>
        static int BlackDots(byte[] data, int column)
        {
            // Even-indexed bytes make up the left column and odd-indexed bytes the right; the '1'
            // digits in each byte's binary text are its black dots.
            return data.Where((b, i) => i % 2 == column).Sum(b => Convert.ToString(b, 2).Count(bit => bit == '1'));
        }

        [Fact]
        public void YModem_update_arrives_whole()
        {
            // YModem also carries the file name, which is checked against BootFirmwareName below.
            byte[] firmware = Bytes(2100);
            string path = TempFile("fw.hex", firmware);
            PrinterHandle handle = Tcp();
            handle.PrinterUpdate_YModem(path);
            Assert.Equal(DownloadStatus.DownloadSuccess_Complete, statuses.Last());
            Assert.Equal(firmware, printer.BootFirmware);
            Assert.Equal(Path.GetFileName(path), printer.BootFirmwareName);
            handle.Dispose();
        }

        [Fact]
        public void Bin_update_fails_when_a_packet_is_refused()
        {
            // Room for one packet only: the printer refuses the second one each time it is sent.
            printer.FirmwareCapacity = 1024;
            // The firmware goes over USB; the failure is caused by the printer's 1024-byte room.
            PrinterHandle handle = Usb();
            handle.PrinterUpdate_Bin(TempFile("big.bin", Bytes(3000)));
            Assert.Equal(DownloadStatus.DownloadFaild, statuses.Last());
            Assert.DoesNotContain(DownloadStatus.DownloadSuccess_Complete, statuses);
            // Only the first 1024-byte packet was kept.
            Assert.Equal(1024, printer.Firmware.Length);
            // the printer gone: a failed read marks the USB port closed
            printer.Stop();
            // Reads are repeated, for up to 10 s, until the failed read has marked the port
            // closed.
            Assert.True(Until(() => { handle.printer.ReadData(1); return !handle.printer.IsOpen; }));
            handle.Dispose();
        }

        // ---- the form: the machine's window with its controller and services, and the printer above ----

        sealed class Machine : IDisposable
        {
            /// <summary>
            /// Sets up a whole machine: a controller on a free port given as BalerPort, and an HTTP
            /// service with 100 bags granted that answers the form's requests. The form is shown
            /// after the addresses are set, so its Load runs against both.
            /// </summary>
            public readonly ControllerStandIn Controller = new ControllerStandIn();
            public readonly HttpStandIn Http = new HttpStandIn();
            public readonly FormHost Host;

            public Machine()
            {
                Controller.Start(0);
                Http.Start(0);
                Http.GrantBags(100);
                string api = "http://127.0.0.1:" + Http.Port + "/api/";
                // These addresses are statics shared by all tests, so they are set before the form
                // is made.
                PostHelper.urlGetServerTime = api + "getServerTime";
                PostHelper.urlAttributeInfo = api + "attributeInfo";
                PostHelper.urlEquipmentInfo = api + "equipmentInfo";
                PostHelper.urlUploadStatus = api + "uploadStatus";
                PostHelper.urlGetMqttServer = api + "getMqttServer";
                PostHelper.urlRegister = api + "apiroute";
                Administration.helper.PostRequest.updateUrl = "http://127.0.0.1:" + Http.Port;
                // An id set by an earlier test is kept; otherwise a fixed one is used.
                if (string.IsNullOrEmpty(PostHelper.deviceId))
                    PostHelper.deviceId = "PRINTER-TEST";
                MainForm.BalerPort = "TCP,127.0.0.1," + Controller.Port;
                // The form is shown, so Load starts its services with the addresses and port set
                // above.
                Host = new FormHost();
            }

            public T Get<T>(string name) { return Host.Get<T>(name); }

            public void Dispose()
            {
                // The printer status loop outlives the form: with queries off it only waits.
                Controller.Stop();
                // Set on the form's thread while the form still exists, before the host disposes
                // it.
                Host.Set("isAllowQuery", false);
                Host.Dispose();
                Http.Stop();
            }
        }

        static bool Until(Func<bool> condition, int timeoutMs = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            // Unlike FormHost.WaitFor, this runs the condition on the test thread, which suits
            // checks on the printer or the controller rather than on controls.
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Thread.Sleep(50);
            }
            return true;
        }

        /// <summary>Connects through FormPrinterConnect and waits for the status loop's first pass (speed to the controller),
        /// unless the controller is offline.</summary>
        void ConnectPrinter(Machine m, bool online = true)
        {
            // Runs on the dialog's thread for each modal form. For FormPrinterConnect it fills the
            // IP and port, calls btnOK_Click as a click would, and returns OK. Any other dialog is
            // cancelled.
            m.Host.Answer = (dialog, text) =>
            {
                if (!(dialog is FormPrinterConnect))
                    return DialogResult.Cancel;
                dialog.Controls["tbxIP"].Text = "127.0.0.1";
                dialog.Controls["tbxPort"].Text = printer.Port.ToString();
                typeof(FormPrinterConnect).GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { null, EventArgs.Empty });
                return DialogResult.OK;
            };
            // Call waits for the click handler, while the FormHost watcher answers the connect
            // dialog it opens.
            m.Host.Call("btnPrinterConnect_Click", m.Get<Button>("btnPrinterConnect"), EventArgs.Empty);
            if (online)
                Assert.True(Until(() => m.Controller.PrinterSpeed != 0, 20000));
        }

        [Fact]
        public void Form_connects_keeps_the_controller_at_the_printers_speed_and_shows_it_lost()
        {
            using (Machine m = new Machine())
            {
                // while the controller is offline the printer is refused and left unconnected, so a later click connects it
                m.Host.Invoke(() => m.Get<PrinterHandle>("balerHandle").printer.IsOpen = false);
                ConnectPrinter(m, false);
                // The refusal is a MessageBox whose text FormHost records.
                Assert.True(m.Host.WaitFor(() => m.Host.DialogTexts().Contains(language.BalerConnectFailed)));
                Assert.False(m.Get<bool>("printerStatus"));
                Assert.Equal(language.Disconnected, m.Host.Invoke(() => m.Get<Button>("btnPrinterStatus").Text));
                m.Host.Invoke(() => m.Get<PrinterHandle>("balerHandle").printer.IsOpen = true);
                ConnectPrinter(m);
                // 6 is the printer's speed, which the status loop passes to the controller.
                Assert.Equal(6, m.Controller.PrinterSpeed);
                Assert.True(m.Host.WaitFor(() => m.Get<Button>("btnPrinterStatus").Text == language.Connected));
                Assert.Equal(language.PrinterAddress + "127.0.0.1:" + printer.Port, m.Host.Invoke(() => m.Get<Label>("lbPrinterIP").Text));

                printer.Stop();
                // After the printer stops, the status loop must show it disconnected within 20 s.
                Assert.True(m.Host.WaitFor(() => m.Get<Button>("btnPrinterStatus").Text == language.Disconnected, 20000));
                Assert.False(m.Get<bool>("printerStatus"));
            }
        }

        [Fact]
        public void Form_sets_the_print_speed_and_the_factory_tab_reads_it_back()
        {
            using (Machine m = new Machine())
            {
                ConnectPrinter(m);
                NumericUpDown speed = m.Get<NumericUpDown>("nudPrintSpeed");
                // Setting Value does not raise Validated, so the handler is called directly with
                // the box as sender.
                m.Host.Invoke(() => speed.Value = 9);
                m.Host.Call("numericUpDown_Validated", speed, EventArgs.Empty);
                Assert.True(Until(() => printer.GetValue("speed") == "9"));

                m.Host.Invoke(() => speed.Value = 1);
                // Opening tab 3 reads the speed back from the printer, replacing the 1 set just
                // above with 9.
                m.Host.Invoke(() => m.Get<TabControl>("SwitchTabs").SelectedIndex = 3);
                Assert.True(m.Host.WaitFor(() => speed.Value == 9));
            }
        }

        [Fact]
        public void Form_prints_the_test_page_and_the_sample_labels()
        {
            using (Machine m = new Machine())
            {
                ConnectPrinter(m);
                // ButtonClick receives the test page button as its sender.
                m.Host.Call("ButtonClick", m.Get<Button>("btnPrintTestPage"), EventArgs.Empty);
                Assert.True(Until(() => printer.Printed.Any(job => job.Kind == "test page")));

                TextBox box = m.Get<TextBox>("tbxExpo");
                string demo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Demo");
                // Each six-digit code prints its Demo label: 123456 prints Demo1.prn and 234567
                // prints Demo2.prn. 999999 clears the box and prints nothing.
                m.Host.Invoke(() => box.Text = "123456");
                Assert.True(Until(() => printer.Printed.Any(job => job.Kind == "label" && job.Content == File.ReadAllText(Path.Combine(demo, "Demo1.prn")).Trim())));
                m.Host.Invoke(() => box.Text = "234567");
                Assert.True(Until(() => printer.Printed.Any(job => job.Kind == "label" && job.Content == File.ReadAllText(Path.Combine(demo, "Demo2.prn")).Trim())));
                m.Host.Invoke(() => box.Text = "999999");
                Assert.Equal("", m.Host.Invoke(() => box.Text));
                Thread.Sleep(300);
                // The pause lets any extra job arrive: exactly the test page and the two labels
                // must have printed.
                Assert.Equal(3, printer.Printed.Count);
            }
        }

        [Fact]
        public void Form_without_a_printer_refuses_speed_and_test_page()
        {
            using (Machine m = new Machine())
            {
                // Set as if the printer tab were open, with no printer connected.
                m.Host.Set("isPrinterPage", true);
                m.Host.Call("ButtonClick", m.Get<Button>("btnPrintTestPage"), EventArgs.Empty);
                NumericUpDown speed = m.Get<NumericUpDown>("nudPrintSpeed");
                m.Host.Invoke(() => speed.Value = 9);
                m.Host.Call("numericUpDown_Validated", speed, EventArgs.Empty);
                // Both refusals open dialogs, Error5 and ConnectError. Until waits because the
                // watcher records them asynchronously.
                Assert.True(Until(() => m.Host.DialogTexts().Contains(language.Error5)));
                Assert.Contains(language.ConnectError, m.Host.DialogTexts());
                Assert.Empty(printer.Printed);
                // Neither the test page nor the new speed reached the printer: the speed is still
                // 6.
                Assert.Equal("6", printer.GetValue("speed"));
            }
        }

        [Fact]
        public void Form_updates_the_printer_firmware_over_usb_and_gives_the_button_back()
        {
            using (Machine m = new Machine())
            {
                // The form's firmware update goes over USB, so HPRTIO_ADDR must point at the
                // printer.
                Environment.SetEnvironmentVariable("HPRTIO_ADDR", "127.0.0.1:" + printer.Port);
                Button update = m.Get<Button>("btnUpdate");
                m.Host.Invoke(() => m.Get<TabControl>("SwitchTabs").SelectedTab = update.Parent as TabPage);
                Assert.True(m.Host.Invoke(() => update.Visible));
                byte[] firmware = Bytes(3000);
                m.Host.Invoke(() => m.Get<TextBox>("tbxSelectFile_Printer").Text = TempFile("fw.bin", firmware));
                m.Host.Call("btnUpdate_Click", update, EventArgs.Empty);
                // The button is hidden while the update runs and must come back when it ends.
                Assert.False(m.Host.Invoke(() => update.Visible));
                Assert.True(m.Host.WaitFor(() => update.Visible, 20000));
                // With enough capacity, all 3000 bytes arrive whole.
                Assert.Equal(firmware, printer.Firmware);

                // refused: the button comes back all the same
                printer.FirmwareCapacity = 1024;
                m.Host.Call("btnUpdate_Click", update, EventArgs.Empty);
                Assert.True(m.Host.WaitFor(() => update.Visible, 20000));
                // With a capacity of 1024, only the first packet is kept.
                Assert.Equal(1024, printer.Firmware.Length);
            }
        }

        [Fact]
        public void Remote_printer_settings_reach_the_printer_and_come_back_in_the_upload()
        {
            using (Machine m = new Machine())
            {
                ConnectPrinter(m);
                // Each key sets one printer value: TSPL becomes ppl 0, and density, speed, reprint
                // after error and power-up action follow in the order checked below.
                m.Host.Call("paramSetting_MQTT", new Dictionary<string, string>
                {
                    ["TnstructionSet"] = "TSPL", ["PrintDensity"] = "12", ["PrintSpeed"] = "8", ["ErrorRetype"] = "off", ["ActionAfterStartup"] = "none",
                });
                Assert.Equal(new[] { "0", "12", "8", "off", "none" },
                    new[] { "ppl", "density", "speed", "reprint_after_error", "media_power_up" }.Select(printer.GetValue));
                // The last upload to the HTTP service carries the settings under
                // items.SerialService, each with a value; the instruction set comes back in lower
                // case.
                JToken sent = m.Http.Uploads.Last()["items"]["SerialService"];
                Assert.Equal(new[] { "tspl", "12", "8", "off", "none" },
                    new[] { "TnstructionSet", "PrintDensity", "PrintSpeed", "ErrorRetype", "ActionAfterStartup" }.Select(key => (string)sent[key]["value"]));
            }
        }
    }
}
