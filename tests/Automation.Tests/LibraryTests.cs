/*
 * Calls the libraries directly, with no form. The calls cover a printer object talking to a
 * loopback TCP listener, the frames CommonCommand builds and the replies it classifies, and
 * ZenteTo's conversions and config helpers. They also cover RegisterTool's refusals and the zoom
 * slider of CustomControls.ProgressBar. Each fact builds what it needs and shares nothing with the
 * others; the one store that persists, AppConfigHelp's, is kept apart by a fresh random key.
 */
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using DorveNor;
using TalriVio;
using Xunit;
using ZenteTo.Compute;
using ZenteTo.Encode;
using ZenteTo.EnumType;
using ZenteTo.FileHelp;
using ZenteTo.ParamConfig;
using ZenteTo.Register;

namespace Automation.Tests
{
    /// <summary>
    /// The four libraries: TalriVio ports, DorveNor commands, ZenteTo helpers, CustomControls.
    /// </summary>
    public class LibraryTests
    {
        [Fact]
        public void TcpPortConnectsSendsAndReadsAndUnknownKindIsRefused()
        {
            // Port 0 makes the system pick a free port, which is read back from LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            try
            {
                // The lower-case kind and the space after the comma still parse as a NET port.
                PrinterObject printer = PrinterObject.CreatePrinterObject("tcp, 127.0.0.1," + port);
                Assert.Equal(PrinterPort.NET, printer.PortType);
                // OpenPort connects first; AcceptTcpClient then returns the listener's end of that
                // connection on this same thread.
                printer.OpenPort();
                using (TcpClient peer = listener.AcceptTcpClient())
                {
                    Assert.True(printer.IsOpen && printer.IsConnect);
                    printer.WriteData(new byte[] { 1, 2, 3 });
                    var received = new byte[3];
                    int count = 0;
                    while (count < 3) count += peer.GetStream().Read(received, count, 3 - count);
                    Assert.Equal(new byte[] { 1, 2, 3 }, received);
                    peer.GetStream().Write(new byte[] { 9, 8 }, 0, 2);
                    // The pause gives the two bytes time to arrive before ReadData is called.
                    System.Threading.Thread.Sleep(100);
                    Assert.Equal(new byte[] { 9, 8 }, printer.ReadData());
                }
                printer.ClosePort();
            }
            finally
            {
                listener.Stop();
            }
            // Assert.Throws matches the exact type, so an unknown kind must raise the base
            // Exception and not a subclass of it.
            Assert.Throws<Exception>(() => PrinterObject.CreatePrinterObject("LPT,1"));
            // A COM setting only builds the object and no port is opened, so COM9 need not exist.
            Assert.Equal(PrinterPort.Serial, PrinterObject.CreatePrinterObject("COM,COM9,9600,None,8,One").PortType);
        }

        [Fact]
        public void CommonCommandBuildsFramesAndChecksSetKeyReplies()
        {
            Assert.Equal("1B 1C 26 20 56 31 20 64 6F 20 22 61 22 0D 0A ", HexText.Array2Hex(CommonCommand.GetCommand_Do("a")));
            // A 15-byte header comes first, then two bytes for the key and two for the count: 202
            // becomes 00 CA and the count 2 becomes 00 02.
            byte[] getKey = CommonCommand.GetCommand_GetKey(0, 202, 2);
            Assert.Equal(19, getKey.Length);
            Assert.Equal(new byte[] { 0x00, 0xCA, 0x00, 0x02 }, getKey.Skip(15).ToArray());
            // SetKey adds the value after the key and its length: key 204 is 00 CC, then a length
            // of 1 and the value 0x50.
            Assert.Equal(new byte[] { 0x00, 0xCC, 0x00, 0x01, 0x50 }, CommonCommand.GetCommand_SetKey(0, 204, new byte[] { 0x50 }).Skip(15).ToArray());
            Assert.EndsWith("setval \"ppl\" \"1\"\r\n", Encoding.UTF8.GetString(CommonCommand.GetCommand_SetVal(Encoding.UTF8, "ppl", "1")));
            Assert.Equal(new byte[] { 0x1B, 0x1C }, CommonCommand.Hex2Byte("1B 1C"));

            // A reply is the key's low byte followed by a two-byte status. 00 00 is a success and
            // 00 04 asks for a restart. A different key byte gives KeyError, and fewer than three
            // bytes give LengthError.
            Assert.Equal(SetKeyStatus.Successful, CommonCommand.CheckSetKeyStatus(204, new byte[] { 0xCC, 0x00, 0x00 }));
            Assert.Equal(SetKeyStatus.NeedRestart, CommonCommand.CheckSetKeyStatus(204, new byte[] { 0xCC, 0x00, 0x04 }));
            Assert.Equal(SetKeyStatus.KeyError, CommonCommand.CheckSetKeyStatus(204, new byte[] { 0xCA, 0x00, 0x00 }));
            Assert.Equal(SetKeyStatus.LengthError, CommonCommand.CheckSetKeyStatus(204, new byte[] { 0xCC, 0x00 }));
            // The overload without a key rejects a one-byte reply as a ValueError.
            Assert.Equal(SetKeyStatus.ValueError, CommonCommand.CheckSetKeyStatus(new byte[] { 7 }));
        }

        [Fact]
        public void ZenteToHelpers()
        {
            Assert.Equal("0A FF ", HexText.Array2Hex(new byte[] { 0x0A, 0xFF }));
            int code;
            // A round trip through hex text in UTF-8 keeps Chinese text intact; code 0 reports
            // success.
            Assert.Equal("打包", HexText.Hex2Text(HexText.Text2Hex("打包", Encoding.UTF8), Encoding.UTF8, out code));
            Assert.Equal(0, code);
            // An odd number of hex digits cannot form whole bytes: the result is null and the code
            // is -1.
            Assert.Null(HexText.Hex2Array("0A1", out code));
            Assert.Equal(-1, code);

            Assert.Equal("打包机 abc", Base64.Decrypt(Base64.Encrypt("打包机 abc")));

            // 800 dots at 203 dpi are 800 / 203 × 25.4 ≈ 100.1 mm, returned as 100. A resolution
            // of 0 gives 0. Going back, 100 mm is 100 / 25.4 × 203 ≈ 799.2 dots, returned as 799.
            Assert.Equal(100, PrinterConvert.Dot2Mm(800, 203));
            Assert.Equal(0, PrinterConvert.Dot2Mm(800, 0));
            Assert.Equal(799, PrinterConvert.Mm2Dot(100, 203));

            // Type 4 lists its four values in this order, which is not sorted; an unknown type
            // gives an empty list.
            Assert.Equal(new[] { "1", "2", "4", "3" }, TypeConfig.GetConfigType("4").Select(i => i.Value).ToArray());
            Assert.Empty(TypeConfig.GetConfigType("99"));

            var groups = new[] { 3, 1, 2 }.Select(o => new ParamGroupConfig { ShowOrder = o }).ToList();
            // GetSortArray orders the groups by ShowOrder, ascending.
            Assert.Equal(new[] { 1, 2, 3 }, ParamGroupConfig.GetSortArray(groups).Select(g => g.ShowOrder).ToArray());

            // The random key is absent from the store on the first read. Setting it twice checks
            // that the second value replaces the first.
            string key = "LibraryTests." + Guid.NewGuid().ToString("N");
            Assert.Null(AppConfigHelp.GetConfigValue(key));
            AppConfigHelp.SetConfigValue(key, "1");
            AppConfigHelp.SetConfigValue(key, "2");
            Assert.Equal("2", AppConfigHelp.GetConfigValue(key));
        }

        [Fact]
        public void RegisterToolRefusesWithoutAStoredKey()
        {
            // A text that is not a register code is refused with -101, and a name with no stored
            // key reads back a negative status.
            Assert.Equal(-101, RegisterTool.CheckRegisterCode("Automation", "not a register code"));
            Assert.True(RegisterTool.CheckRegisterStatus("Automation.NoKey." + Guid.NewGuid().ToString("N")) < 0);
        }

        [Fact]
        public void ProgressBarSetvalueRaisesZoomValueChanged()
        {
            // Setvalue accepts up to 250. With 200 it raises ZoomValueChanged once and keeps the
            // value in Tag; with 251 it throws ArgumentException or a subclass.
            var bar = new CustomControls.ProgressBar();
            int raised = 0;
            bar.ZoomValueChanged += (s, e) => raised++;
            Assert.True(bar.Setvalue(200));
            Assert.Equal(1, raised);
            Assert.Equal(200, bar.Tag);
            Assert.ThrowsAny<ArgumentException>(() => bar.Setvalue(251));
            // the reset button brings the zoom back to 100, also from the slider's maximum
            bar.Setvalue(250);
            // The private click handler is called by reflection with a null sender, as a click
            // would call it.
            typeof(CustomControls.ProgressBar).GetMethod("btnZoomReset_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(bar, new object[] { null, EventArgs.Empty });
            Assert.Equal(100, bar.Tag);
        }
    }
}
