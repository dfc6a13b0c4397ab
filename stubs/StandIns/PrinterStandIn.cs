// Stands in for the label printer Automation.exe drives through PrinterHandle: over TCP (TcpObject, the
// printer address chosen in FormPrinterConnect) and over USB (UsbObject, whose stand-in libhprtio.so carries
// the bytes here over TCP, address in HPRTIO_ADDR). A TCP server on 127.0.0.1 that takes the host's bytes as a
// stream, answers each command in one write and only the commands the host reads an answer to, with real state:
//  - "\x1B\x1C& V1 " frames (DorveNor.CommonCommand): getkey/setkey (binary keys, 3-byte set-key status),
//    getval/setval (text settings; pack_length as 4 binary bytes), do-commands (configguration_page prints the
//    configuration page, get_counter answers, download handshakes answer "OK", enter_ota starts an update);
//  - firmware (.bin, do "ota") and font (do "font_download") packets: CRC-32 checked with CheckCrc.GetCrc32_1,
//    the file put back together at its offsets; DD CC BB AA packets of fonts and files after a download
//    handshake (1024 data bytes, CheckCrc.GetCheckSum); YModem after GS u U AA; IMG parts after do "dfu";
//  - ESC/POS NV graphics (GS ( L space, key codes, print; GS 8 L define; FS q / FS p), cuts;
//  - anything else is print data: each ZPL ^XA…^XZ label is printed (kept in Printed, and logged).
// Tests read the state back in-process: Printed, GetValue, Firmware, Font, GetFile, GetImage, BootFirmware, Img.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ZenteTo.CheckCode;

namespace StandIns
{
    public class PrinterStandIn
    {
        /// <summary>One printed job: Kind "label" (ZPL ^XA…^XZ), "test page", "receipt" (ESC/POS up to a cut) or
        /// "text" (print data left when the connection closed).</summary>
        public class PrintedJob
        {
            public string Kind;
            public string Content;
            public override string ToString() { return Kind + ": " + Content; }
        }

        /// <summary>An NV graphic stored under its key code (GS 8 L), 1 bit a dot, rows of (Width + 7) / 8 bytes.</summary>
        public class NvImage
        {
            public int Width;
            public int Height;
            public byte[] Data;
        }

        static readonly byte[] V1 = { 0x1B, 0x1C, 0x26, 0x20, 0x56, 0x31, 0x20 };
        static readonly byte[] PacketHead = { 0xDD, 0xCC, 0xBB, 0xAA };
        static readonly byte[] FontDl = Encoding.ASCII.GetBytes("ZZZFONTDL ");
        /// <summary>Data bytes in one DD CC BB AA packet (the size PrinterHandle sends them with).</summary>
        const int PacketData = 1024;
        /// <summary>Longest binary part a command may say it carries; a longer one is taken as a garbled command.</summary>
        const int MaxPart = 16 * 1024 * 1024;
        const int Dpi = 203;
        /// <summary>Length fed for a label without ^LL and for the configuration page, in dots.</summary>
        const int DefaultLabelDots = 406, TestPageDots = 812;

        /// <summary>Settings as the printer leaves the factory (do "factory_default" restores them).</summary>
        static readonly Dictionary<string, string> Factory = new Dictionary<string, string>
        {
            ["printer_name"] = "iQ4", ["company"] = "Label Printer Co.", ["serial_no"] = "LP0000001",
            ["printer_version"] = "1.0.0", ["ppl"] = "1", ["speed"] = "6", ["density"] = "10",
            ["com_baud"] = "115200", ["com_wordlength"] = "8", ["com_parity"] = "0", ["com_flow"] = "0",
            ["eth_dhcp"] = "0", ["eth_ip"] = "127.0.0.1", ["eth_mask"] = "255.0.0.0", ["eth_gateway"] = "127.0.0.1",
            ["eth_mac"] = "00:1B:82:00:00:01", ["media_power_up"] = "feed", ["reprint_after_error"] = "on",
        };
        /// <summary>Names a value may be given by (setval), stored as the printer's code.</summary>
        static readonly Dictionary<string, string[]> Codes = new Dictionary<string, string[]>
        {
            ["ppl"] = new[] { "tspl", "zpl", "epl", "dpl", "esc/pos" },
            ["com_parity"] = new[] { "none", "odd", "even", "mark", "space" },
            ["com_flow"] = new[] { "none", "xon/xoff", "rts/cts", "rts/cts+xon/xoff" },
            ["eth_dhcp"] = new[] { "off", "on" },
        };
        /// <summary>Numeric settings and their range.</summary>
        static readonly Dictionary<string, int[]> Ranges = new Dictionary<string, int[]>
        {
            ["speed"] = new[] { 1, 12 }, ["density"] = new[] { 0, 30 }, ["com_baud"] = new[] { 1200, 921600 },
            ["com_wordlength"] = new[] { 7, 8 }, ["ppl"] = new[] { 0, 4 }, ["com_parity"] = new[] { 0, 4 },
            ["com_flow"] = new[] { 0, 3 }, ["eth_dhcp"] = new[] { 0, 1 },
        };
        /// <summary>getkey/setkey keys (CommonCommand.ParaKey_…) and the setting each one is.</summary>
        static readonly Dictionary<ushort, string> Keys = new Dictionary<ushort, string>
        {
            [1] = "serial_no", [3] = "company", [4] = "printer_name", [5] = "printer_version",
            [100] = "eth_dhcp", [108] = "com_baud", [109] = "com_parity", [111] = "com_wordlength", [112] = "com_flow",
            [202] = "speed", [203] = "density",
        };
        /// <summary>Keys only the factory level (1 and up) may set; interface keys take effect after a restart.</summary>
        static readonly ushort[] FactoryKeys = { 1, 3, 4, 5 };
        static readonly ushort[] RestartKeys = { 100, 108, 109, 111, 112 };

        /// <summary>Bytes one .bin/font packet says it carries (getval "pack_length").</summary>
        public uint PackLength = 1024;
        /// <summary>Flash for firmware, for downloaded fonts and files, and NV graphics memory, in bytes.</summary>
        public int FirmwareCapacity = 4 * 1024 * 1024;
        public int FileCapacity = 1024 * 1024;
        public int ImageCapacity = 256 * 1024;
        public int Port { get; private set; }

        readonly object gate = new object();
        readonly Dictionary<string, string> values = new Dictionary<string, string>(Factory);
        readonly Dictionary<string, double> counters = new Dictionary<string, double> { ["feed"] = 0, ["heat"] = 0, ["cut"] = 0 };
        readonly List<PrintedJob> printed = new List<PrintedJob>();
        readonly Dictionary<string, MemoryStream> files = new Dictionary<string, MemoryStream>();
        readonly Dictionary<string, NvImage> images = new Dictionary<string, NvImage>();
        readonly List<NvImage> bitImages = new List<NvImage>();
        readonly MemoryStream firmware = new MemoryStream(), font = new MemoryStream(), img = new MemoryStream();
        readonly List<Conn> conns = new List<Conn>();
        DateTime poweredOn = DateTime.Now;
        bool otaMode, bootMode;
        string bootName;
        byte[] bootFirmware;
        TcpListener listener;
        volatile bool running;

        public string Model { get { return GetValue("printer_name"); } set { lock (gate) values["printer_name"] = value; } }
        /// <summary>What getval answers for a name (null: the printer has no such setting).</summary>
        public string GetValue(string name) { lock (gate) return Value(name); }
        public List<PrintedJob> Printed { get { lock (gate) return printed.ToList(); } }
        /// <summary>The .bin received through do "ota", at its offsets.</summary>
        public byte[] Firmware { get { lock (gate) return firmware.ToArray(); } }
        /// <summary>The font received through do "font_download".</summary>
        public byte[] Font { get { lock (gate) return font.ToArray(); } }
        /// <summary>A file received in DD CC BB AA packets, by "kind/name" of its handshake, e.g. "labels/E_a.zpl.prn".</summary>
        public byte[] GetFile(string name) { lock (gate) return files.TryGetValue(name, out MemoryStream f) ? f.ToArray() : null; }
        /// <summary>An NV graphic by its two-character key code, e.g. "00".</summary>
        public NvImage GetImage(string keyCode) { lock (gate) return images.TryGetValue(keyCode, out NvImage i) ? i : null; }
        /// <summary>The file received over YModem, and its name.</summary>
        public byte[] BootFirmware { get { lock (gate) return bootFirmware; } }
        public string BootFirmwareName { get { lock (gate) return bootName; } }
        /// <summary>The IMG parts (76-byte head and data) received after do "dfu", one after another.</summary>
        public byte[] Img { get { lock (gate) return img.ToArray(); } }

        enum Mode { Normal, YHead, YData, YEnd, YRun, ImgHead, ImgData }

        class Conn
        {
            public TcpClient Client;
            public NetworkStream Stream;
            public byte[] Buf = new byte[64 * 1024];
            public int Count;
            public Mode Mode;
            public string Target;
            public int Length;
            public string YName;
            public long YSize;
            public byte YSeq;
            public MemoryStream YFile;
            public readonly StringBuilder Pending = new StringBuilder();
            public readonly Decoder Text = Encoding.UTF8.GetDecoder();
        }

        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            running = true;
            new Thread(AcceptLoop) { IsBackground = true }.Start();
            Console.WriteLine($"printer stand-in on 127.0.0.1:{Port}, model {Model}");
        }

        public void Stop()
        {
            running = false;
            listener?.Stop();
            lock (gate)
            {
                foreach (Conn c in conns)
                    c.Client.Close();
                conns.Clear();
            }
        }

        void AcceptLoop()
        {
            while (running)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch { return; }
                client.NoDelay = true;
                Conn c = new Conn { Client = client, Stream = client.GetStream() };
                lock (gate) conns.Add(c);
                new Thread(() => Serve(c)) { IsBackground = true }.Start();
            }
        }

        void Serve(Conn c)
        {
            byte[] chunk = new byte[64 * 1024];
            try
            {
                while (running)
                {
                    int n = c.Stream.Read(chunk, 0, chunk.Length);
                    if (n <= 0)
                        break;
                    lock (gate)
                    {
                        if (c.Count + n > c.Buf.Length)
                            Array.Resize(ref c.Buf, Math.Max(c.Buf.Length * 2, c.Count + n));
                        Buffer.BlockCopy(chunk, 0, c.Buf, c.Count, n);
                        c.Count += n;
                        int used;
                        while (c.Count > 0 && (used = Step(c)) > 0)
                        {
                            Buffer.BlockCopy(c.Buf, used, c.Buf, 0, c.Count - used);
                            c.Count -= used;
                        }
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            catch (Exception e)
            {
                Log("connection dropped: " + e.Message);
            }
            lock (gate)
            {
                // What is left unparsed is print data; a job still open is printed when its connection ends.
                if (c.Mode == Mode.Normal && c.Count > 0)
                    AddText(c, 0, c.Count);
                EndJob(c, "text");
                conns.Remove(c);
            }
            c.Client.Close();
        }

        void Reply(Conn c, byte[] data)
        {
            try { c.Stream.Write(data, 0, data.Length); }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }

        void Reply(Conn c, string text) { Reply(c, Encoding.UTF8.GetBytes(text)); }

        static void Log(string text) { Console.WriteLine("printer: " + text); }

        /// <summary>Takes one command (or run of print data) from the head of the connection's input: the bytes
        /// used, 0 while it is not all there yet.</summary>
        int Step(Conn c)
        {
            switch (c.Mode)
            {
                case Mode.YHead:
                case Mode.YData:
                case Mode.YEnd:
                case Mode.YRun:
                    return YModem(c);
                case Mode.ImgHead:
                    // A frame (do "dfu" sent again) ends the IMG parts.
                    int frame = Starts(c, V1);
                    if (frame == 0)
                        return 0;
                    if (frame > 0)
                    {
                        c.Mode = Mode.Normal;
                        break;
                    }
                    if (c.Count < 76)
                        return 0;
                    c.Length = BitConverter.ToInt32(c.Buf, 4);
                    if (c.Length <= 0 || c.Length > Math.Min(FirmwareCapacity, MaxPart))
                    {
                        Log("IMG part refused: length " + c.Length);
                        Reply(c, new byte[] { 0x03 });
                        return 76;
                    }
                    img.Write(c.Buf, 0, 76);
                    c.Mode = Mode.ImgData;
                    Reply(c, new byte[] { 0x00 });
                    return 76;
                case Mode.ImgData:
                    if (c.Count < c.Length)
                        return 0;
                    img.Write(c.Buf, 0, c.Length);
                    Log($"IMG part of {c.Length} bytes written ({img.Length} in all)");
                    c.Mode = Mode.ImgHead;
                    Reply(c, new byte[] { 0x00 });
                    return c.Length;
            }

            byte b = c.Buf[0];
            int v1 = Starts(c, V1);
            if (v1 > 0)
                return Frame(c);
            if (v1 == 0)
                return 0;
            if (bootMode && b == 0x31)
            {
                // The boot loader answers '1' (download) with 'C': YModem with CRC-16.
                c.Mode = Mode.YHead;
                Reply(c, new byte[] { 0x43 });
                return 1;
            }
            if (b == 0x1D || b == 0x1B || b == 0x1C)
                return Escape(c);
            if (b == 0x12)
            {
                if (c.Count < 2)
                    return 0;
                if (c.Buf[1] == (byte)'F')
                {
                    Handshake(c, "fonts/FONT");
                    return 2;
                }
            }
            if (b == 0xDD)
            {
                int head = Starts(c, PacketHead);
                if (head == 0)
                    return 0;
                if (head > 0)
                    return Packet(c);
            }
            if (Starts(c, FontDl) > 0)
            {
                Handshake(c, "fonts/FONT");
                return FontDl.Length;
            }
            // Print data, up to the next byte that may start a command.
            int end = 1;
            while (end < c.Count)
            {
                byte x = c.Buf[end];
                if (x == 0x1B || x == 0x1C || x == 0x1D || x == 0x12 || x == 0xDD)
                    break;
                if (x == (byte)'Z' && end + FontDl.Length <= c.Count && c.Buf.Skip(end).Take(FontDl.Length).SequenceEqual(FontDl))
                    break;
                end++;
            }
            AddText(c, 0, end);
            return end;
        }

        /// <summary>1: the input starts with p; 0: it is a shorter beginning of p; -1: it is not.</summary>
        static int Starts(Conn c, byte[] p)
        {
            int n = Math.Min(c.Count, p.Length);
            for (int i = 0; i < n; i++)
                if (c.Buf[i] != p[i])
                    return -1;
            return c.Count >= p.Length ? 1 : 0;
        }

        static List<string> Quoted(string text)
        {
            List<string> list = new List<string>();
            int i = 0;
            while ((i = text.IndexOf('"', i)) >= 0)
            {
                int j = text.IndexOf('"', i + 1);
                if (j < 0)
                    break;
                list.Add(text.Substring(i + 1, j - i - 1));
                i = j + 1;
            }
            return list;
        }

        /// <summary>A "\x1B\x1C& V1 " frame: text up to CR LF, then the binary part some commands have.</summary>
        int Frame(Conn c)
        {
            int crlf = -1;
            for (int i = V1.Length; i + 1 < c.Count; i++)
                if (c.Buf[i] == 0x0D && c.Buf[i + 1] == 0x0A)
                {
                    crlf = i;
                    break;
                }
            if (crlf < 0)
                return c.Count > 4096 ? V1.Length : 0;
            string text = Encoding.UTF8.GetString(c.Buf, V1.Length, crlf - V1.Length);
            int at = crlf + 2;
            string word = text.Split(' ')[0];
            List<string> args = Quoted(text);
            switch (word)
            {
                case "getkey":
                    {
                        if (c.Count < at + 4)
                            return 0;
                        ushort key = BitConverter.ToUInt16(c.Buf, at + 1);
                        byte length = c.Buf[at + 3];
                        string name;
                        // A key the printer does not have gets no answer.
                        if (Keys.TryGetValue(key, out name))
                            Reply(c, KeyBytes(name, length));
                        else
                            Log("getkey " + key + ": no such key");
                        return at + 4;
                    }
                case "setkey":
                    {
                        if (c.Count < at + 4 || c.Count < at + 4 + c.Buf[at + 3])
                            return 0;
                        byte level = c.Buf[at];
                        ushort key = BitConverter.ToUInt16(c.Buf, at + 1);
                        byte[] value = new byte[c.Buf[at + 3]];
                        Buffer.BlockCopy(c.Buf, at + 4, value, 0, value.Length);
                        byte status = SetKey(level, key, value);
                        byte[] keyBytes = BitConverter.GetBytes(key);
                        Reply(c, new byte[] { keyBytes[0], keyBytes[1], status });
                        return at + 4 + value.Length;
                    }
                case "getval":
                    {
                        string name = args.Count > 0 ? args[0] : "";
                        if (name == "pack_length")
                            Reply(c, BitConverter.GetBytes(PackLength));
                        else
                        {
                            string value = Value(name);
                            if (value == null)
                                Log("getval " + name + ": no such setting");
                            else
                                Reply(c, value.Length > 0 ? Encoding.UTF8.GetBytes(value) : new byte[] { 0 });
                        }
                        return at;
                    }
                case "setval":
                    if (args.Count >= 2)
                        SetValue(args[0], args[1]);
                    return at;
                case "do":
                    return Do(c, args, at);
                default:
                    Log("unknown command: " + text);
                    return at;
            }
        }

        int Do(Conn c, List<string> args, int at)
        {
            string name = args.Count > 0 ? args[0] : "";
            string[] words = name.Split(' ');
            switch (words[0])
            {
                case "ota":
                case "font_download":
                    {
                        // offset u32, length u32, CRC-32 u32, then the data; answer 1B 1C 26, offset, status.
                        if (c.Count < at + 12)
                            return 0;
                        uint offset = BitConverter.ToUInt32(c.Buf, at);
                        int length = BitConverter.ToInt32(c.Buf, at + 4);
                        uint crc = BitConverter.ToUInt32(c.Buf, at + 8);
                        if (length < 0 || length > MaxPart)
                            length = 0;
                        if (c.Count < at + 12 + length)
                            return 0;
                        bool ota = words[0] == "ota";
                        byte status = WritePart(ota ? firmware : font, ota ? FirmwareCapacity : FileCapacity - (int)files.Values.Sum(f => f.Length),
                            !ota || otaMode, offset, c.Buf, at + 12, length, crc);
                        if (status == 0 && length < PackLength)
                            Log($"{(ota ? "firmware" : "font")} received: {offset + length} bytes, CRC-32 {CheckCrc.GetCrc32_1((ota ? firmware : font).ToArray(), 0, offset + (uint)length):X8}");
                        byte[] answer = new byte[8];
                        answer[0] = 0x1B;
                        answer[1] = 0x1C;
                        answer[2] = 0x26;
                        Array.Copy(BitConverter.GetBytes(offset), 0, answer, 3, 4);
                        answer[7] = status;
                        Reply(c, answer);
                        return at + 12 + length;
                    }
                case "dfu":
                    Log("IMG update: waiting for parts");
                    c.Mode = Mode.ImgHead;
                    img.SetLength(0);
                    return at;
                case "download":
                    Handshake(c, (args.Count > 1 ? args[1] : "files") + "/" + (args.Count > 2 ? args[2] : "FILE"));
                    return at;
                case "enter_ota":
                    otaMode = true;
                    Log("firmware update mode");
                    return at;
                case "reset_printer":
                    otaMode = false;
                    bootMode = false;
                    poweredOn = DateTime.Now;
                    Log("restarted");
                    return at;
                case "factory_default":
                    values.Clear();
                    foreach (KeyValuePair<string, string> kv in Factory)
                        values[kv.Key] = kv.Value;
                    Log("factory settings restored");
                    return at;
                case "configguration_page":
                    {
                        StringBuilder page = new StringBuilder("CONFIGURATION");
                        foreach (string key in Factory.Keys.Concat(new[] { "mileage", "remain_capacity" }))
                            page.Append('\n').Append(key).Append(": ").Append(Value(key));
                        Feed(TestPageDots);
                        Print("test page", page.ToString());
                        return at;
                    }
                case "get_counter":
                    {
                        string counter = words.Length > 1 ? words[1] : "";
                        if (counter == "hour")
                            Reply(c, ((int)(DateTime.Now - poweredOn).TotalHours).ToString(CultureInfo.InvariantCulture));
                        else if (counters.ContainsKey(counter))
                            Reply(c, ((long)counters[counter]).ToString(CultureInfo.InvariantCulture));
                        return at;
                    }
                case "clear_counter":
                    if (words.Length > 1 && counters.ContainsKey(words[1]))
                        counters[words[1]] = 0;
                    else if (words.Length > 1 && words[1] == "hour")
                        poweredOn = DateTime.Now;
                    return at;
                default:
                    Log("do " + name);
                    return at;
            }
        }

        /// <summary>Writes one packet of a file at its offset; status 0 accepted, 1 CRC wrong, 2 not where the file
        /// has got to or past the room there is, 3 not in update mode.</summary>
        static byte WritePart(MemoryStream file, int capacity, bool allowed, uint offset, byte[] buf, int at, int length, uint crc)
        {
            if (!allowed)
                return 3;
            if (CheckCrc.GetCrc32_1(buf, at, (uint)length) != crc)
                return 1;
            if (offset > file.Length || offset + (long)length > capacity)
                return 2;
            file.SetLength(offset);
            file.Position = offset;
            file.Write(buf, at, length);
            return 0;
        }

        void Handshake(Conn c, string target)
        {
            c.Target = target;
            files[target] = new MemoryStream();
            Log("download " + target);
            Reply(c, "OK");
        }

        /// <summary>DD CC BB AA, index i32, length i16, 1024 data bytes, checksum u16; the answer echoes the first 8
        /// bytes, then status u16 (0 accepted, 1 checksum wrong, 2 not where the file has got to or too big, 3 no
        /// download begun) and the checksum of those 10 bytes.</summary>
        int Packet(Conn c)
        {
            int size = 10 + PacketData + 2;
            if (c.Count < size)
                return 0;
            int index = BitConverter.ToInt32(c.Buf, 4);
            int length = BitConverter.ToInt16(c.Buf, 8);
            ushort sum = BitConverter.ToUInt16(c.Buf, 10 + PacketData);
            ushort status = 0;
            MemoryStream file;
            if (c.Target == null || !files.TryGetValue(c.Target, out file))
                status = 3;
            else if ((ushort)CheckCrc.GetCheckSum(c.Buf, 0, 10 + PacketData) != sum)
                status = 1;
            else if (index < 0 || length < 0 || length > PacketData || (long)index * PacketData > file.Length
                || FreeFileSpace() - (index * PacketData + length - file.Length) < 0)
                status = 2;
            else
            {
                file.SetLength((long)index * PacketData);
                file.Position = file.Length;
                file.Write(c.Buf, 10, length);
                if (length < PacketData)
                    Log($"{c.Target}: {file.Length} bytes");
            }
            byte[] answer = new byte[12];
            Buffer.BlockCopy(c.Buf, 0, answer, 0, 8);
            Array.Copy(BitConverter.GetBytes(status), 0, answer, 8, 2);
            Array.Copy(BitConverter.GetBytes((ushort)CheckCrc.GetCheckSum(answer, 0, 10)), 0, answer, 10, 2);
            Reply(c, answer);
            return size;
        }

        /// <summary>ESC, FS and GS commands of the ESC/POS side.</summary>
        int Escape(Conn c)
        {
            if (c.Count < 2)
                return 0;
            byte b = c.Buf[0], f = c.Buf[1];
            if (b == 0x1B && f == 0x40)
                return 2;
            if (b == 0x1B && f == 0x61)
                return c.Count < 3 ? 0 : 3;
            if (b == 0x1D && f == 0x56)
            {
                if (c.Count < 3)
                    return 0;
                int length = c.Buf[2] == 0x41 || c.Buf[2] == 0x42 ? 4 : 3;
                if (c.Count < length)
                    return 0;
                counters["cut"]++;
                EndJob(c, "receipt");
                return length;
            }
            if (b == 0x1D && f == 0x75)
            {
                if (c.Count < 4)
                    return 0;
                if (c.Buf[2] == 0x55 && c.Buf[3] == 0xAA)
                {
                    bootMode = true;
                    Log("boot loader: waiting for YModem");
                    return 4;
                }
            }
            if (b == 0x1D && f == 0x28)
            {
                // GS ( L pL pH m fn …
                if (c.Count < 5)
                    return 0;
                int length = 5 + c.Buf[3] + c.Buf[4] * 256;
                if (c.Count < length)
                    return 0;
                if (c.Buf[2] == 0x4C && length >= 7)
                    NvGraphics(c, c.Buf[6], length);
                return length;
            }
            if (b == 0x1D && f == 0x38)
            {
                // GS 8 L p1 p2 p3 p4 m fn a kc1 kc2 b xL xH yL yH c data: define an NV graphic.
                if (c.Count < 7)
                    return 0;
                long length = 7 + (long)BitConverter.ToUInt32(c.Buf, 3);
                if (length > 7 + MaxPart)
                    return 1;
                if (c.Count < length)
                    return 0;
                if (c.Buf[2] == 0x4C && c.Buf[8] == 0x43 && length >= 18)
                {
                    string kc = Encoding.ASCII.GetString(c.Buf, 10, 2);
                    NvImage image = new NvImage { Width = BitConverter.ToUInt16(c.Buf, 13), Height = BitConverter.ToUInt16(c.Buf, 15) };
                    image.Data = new byte[length - 18];
                    Buffer.BlockCopy(c.Buf, 18, image.Data, 0, image.Data.Length);
                    images.Remove(kc);
                    if (image.Data.Length != (image.Width + 7) / 8 * image.Height)
                        Log($"NV graphic {kc}: {image.Data.Length} bytes do not make {image.Width}x{image.Height} dots");
                    else if (image.Data.Length > FreeImageSpace())
                        Log($"NV graphic {kc}: no room for {image.Data.Length} bytes");
                    else
                    {
                        images[kc] = image;
                        Log($"NV graphic {kc} stored: {image.Width}x{image.Height}");
                    }
                }
                return (int)length;
            }
            if (b == 0x1C && f == 0x71)
            {
                // FS q n [xL xH yL yH d1…dk]1…n: define NV bit images (replacing all), k = x * y * 8.
                if (c.Count < 3)
                    return 0;
                int at = 3;
                List<NvImage> defined = new List<NvImage>();
                for (int i = 0; i < c.Buf[2]; i++)
                {
                    if (c.Count < at + 4)
                        return 0;
                    NvImage image = new NvImage { Width = BitConverter.ToUInt16(c.Buf, at) * 8, Height = BitConverter.ToUInt16(c.Buf, at + 2) * 8 };
                    int k = image.Width * image.Height / 8;
                    if (c.Count < at + 4 + k)
                        return 0;
                    image.Data = new byte[k];
                    Buffer.BlockCopy(c.Buf, at + 4, image.Data, 0, k);
                    defined.Add(image);
                    at += 4 + k;
                }
                bitImages.Clear();
                bitImages.AddRange(defined);
                Log($"{defined.Count} NV bit image(s) stored");
                return at;
            }
            if (b == 0x1C && f == 0x70)
            {
                // FS p n m: print NV bit image n.
                if (c.Count < 4)
                    return 0;
                int n = c.Buf[2];
                if (n >= 1 && n <= bitImages.Count)
                    c.Pending.Append($"[NV bit image {n}: {bitImages[n - 1].Width}x{bitImages[n - 1].Height}]");
                return 4;
            }
            // Any other escape byte is taken as print data.
            AddText(c, 0, 1);
            return 1;
        }

        /// <summary>GS ( L functions: 0 total and 3 free NV graphics memory, 64 key codes, 69 print.</summary>
        void NvGraphics(Conn c, byte fn, int length)
        {
            switch (fn)
            {
                case 0x00:
                    Reply(c, Encoding.ASCII.GetBytes("\x37\x30" + ImageCapacity + "\0"));
                    break;
                case 0x03:
                    Reply(c, Encoding.ASCII.GetBytes("\x37\x31" + FreeImageSpace() + "\0"));
                    break;
                case 0x40:
                    if (length >= 9 && c.Buf[7] == (byte)'K' && c.Buf[8] == (byte)'C')
                        Reply(c, Encoding.ASCII.GetBytes("\x37\x72\x40" + string.Concat(images.Keys.OrderBy(k => k, StringComparer.Ordinal)) + "\0"));
                    break;
                case 0x45:
                    if (length >= 9)
                    {
                        string kc = Encoding.ASCII.GetString(c.Buf, 7, 2);
                        NvImage image;
                        if (images.TryGetValue(kc, out image))
                            c.Pending.Append($"[NV graphic {kc}: {image.Width}x{image.Height}]");
                        else
                            Log("print NV graphic " + kc + ": none stored");
                    }
                    break;
            }
        }

        int FreeImageSpace() { return ImageCapacity - images.Values.Sum(i => i.Data.Length); }

        int FreeFileSpace() { return FileCapacity - (int)files.Values.Sum(f => f.Length) - (int)font.Length; }

        /// <summary>YModem in the boot loader: header block, 1024-byte blocks, EOT, the empty header, then '3' runs.</summary>
        int YModem(Conn c)
        {
            byte b = c.Buf[0];
            if (c.Mode == Mode.YRun)
            {
                c.Mode = Mode.Normal;
                if (b == 0x33)
                {
                    bootMode = false;
                    Log($"boot loader: running new firmware {bootName} ({bootFirmware.Length} bytes)");
                    return 1;
                }
                return Step(c);
            }
            if (c.Mode == Mode.YData && b == 0x04)
            {
                c.Mode = Mode.YEnd;
                Reply(c, new byte[] { 0x06 });
                return 1;
            }
            int data = b == 0x02 ? 1024 : 128;
            if (b != 0x01 && b != 0x02)
                return 1;
            if (c.Count < data + 5)
                return 0;
            ushort crc = (ushort)(c.Buf[3 + data] << 8 | c.Buf[4 + data]);
            byte[] block = new byte[data];
            Buffer.BlockCopy(c.Buf, 3, block, 0, data);
            if (c.Buf[1] != (byte)~c.Buf[2] || CheckCrc.GetCrc16_1(block, (ushort)data) != crc)
            {
                Reply(c, new byte[] { 0x15 });
                return data + 5;
            }
            if (c.Mode == Mode.YHead)
            {
                // File name, NUL, size in decimal (and more fields after a space).
                int zero = Array.IndexOf(block, (byte)0);
                int sizeEnd = zero < 0 ? -1 : Array.IndexOf(block, (byte)0, zero + 1);
                long size = 0;
                if (zero <= 0 || !long.TryParse(Encoding.ASCII.GetString(block, zero + 1, (sizeEnd < 0 ? data : sizeEnd) - zero - 1).Split(' ')[0],
                    NumberStyles.Integer, CultureInfo.InvariantCulture, out size))
                {
                    // No file: the batch is empty.
                    c.Mode = Mode.Normal;
                    Reply(c, new byte[] { 0x06 });
                    return data + 5;
                }
                c.YName = Encoding.UTF8.GetString(block, 0, zero);
                c.YSize = size;
                c.YFile = new MemoryStream();
                c.YSeq = 0;
                c.Mode = Mode.YData;
                Log($"YModem: {c.YName}, {c.YSize} bytes");
                Reply(c, new byte[] { 0x06, 0x43 });
            }
            else if (c.Mode == Mode.YData)
            {
                if (c.Buf[1] == (byte)(c.YSeq + 1))
                {
                    c.YFile.Write(block, 0, data);
                    c.YSeq++;
                }
                else if (c.Buf[1] != c.YSeq)
                {
                    Reply(c, new byte[] { 0x15 });
                    return data + 5;
                }
                Reply(c, new byte[] { 0x06 });
            }
            else
            {
                // The empty header ends the batch; the file is cut to the size its header gave.
                byte[] file = c.YFile.ToArray();
                Array.Resize(ref file, (int)Math.Min(file.Length, c.YSize));
                bootFirmware = file;
                bootName = c.YName;
                c.Mode = Mode.YRun;
                Reply(c, new byte[] { 0x06 });
            }
            return data + 5;
        }

        /// <summary>Print data: text goes to the connection's open job; each complete ZPL label is printed.</summary>
        void AddText(Conn c, int at, int length)
        {
            char[] chars = new char[length + 4];
            int n = c.Text.GetChars(c.Buf, at, length, chars, 0);
            c.Pending.Append(chars, 0, n);
            while (true)
            {
                string text = c.Pending.ToString();
                int start = text.IndexOf("^XA", StringComparison.OrdinalIgnoreCase);
                int end = start < 0 ? -1 : text.IndexOf("^XZ", start, StringComparison.OrdinalIgnoreCase);
                if (end < 0)
                    break;
                string label = text.Substring(start, end + 3 - start);
                c.Pending.Remove(0, end + 3);
                int dots = DefaultLabelDots;
                int ll = label.IndexOf("^LL", StringComparison.OrdinalIgnoreCase);
                if (ll >= 0)
                {
                    string digits = new string(label.Skip(ll + 3).TakeWhile(char.IsDigit).ToArray());
                    if (digits.Length > 0)
                        dots = int.Parse(digits, CultureInfo.InvariantCulture);
                }
                Feed(dots);
                Print("label", label);
            }
        }

        void EndJob(Conn c, string kind)
        {
            string text = c.Pending.ToString();
            c.Pending.Clear();
            if (text.Trim().Length == 0)
                return;
            Feed(DefaultLabelDots);
            Print(kind, text);
        }

        void Feed(int dots)
        {
            counters["feed"] += (double)dots / Dpi;
            counters["heat"] += (double)dots / Dpi;
        }

        void Print(string kind, string content)
        {
            printed.Add(new PrintedJob { Kind = kind, Content = content });
            Log("printed " + kind + ": " + content.Replace("\r", "").Replace('\n', ' '));
        }

        /// <summary>getval's answer (null: no such setting). mileage is the length fed, in inches.</summary>
        string Value(string name)
        {
            if (name == "mileage")
                return ((long)counters["feed"]).ToString(CultureInfo.InvariantCulture);
            if (name == "remain_capacity")
                return FreeFileSpace().ToString(CultureInfo.InvariantCulture);
            string value;
            return values.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>setval: a setting takes a value in its range or one of its names; anything else is ignored, as is
        /// a name the printer does not have or only reports.</summary>
        void SetValue(string name, string value)
        {
            if (!values.ContainsKey(name) || Array.IndexOf(FactoryKeys.Select(k => Keys[k]).ToArray(), name) >= 0)
            {
                Log($"setval {name}: not a setting");
                return;
            }
            string[] names;
            if (Codes.TryGetValue(name, out names) && Array.IndexOf(names, value.ToLowerInvariant()) >= 0)
                value = Array.IndexOf(names, value.ToLowerInvariant()).ToString(CultureInfo.InvariantCulture);
            int[] range;
            int number;
            if (Ranges.TryGetValue(name, out range)
                && (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) || number < range[0] || number > range[1]))
            {
                Log($"setval {name} \"{value}\": out of range");
                return;
            }
            if (name.StartsWith("eth_") && name != "eth_dhcp" && name != "eth_mac" && !IPAddress.TryParse(value, out IPAddress ip))
            {
                Log($"setval {name} \"{value}\": not an address");
                return;
            }
            values[name] = value;
            Log($"setval {name} = {value}");
        }

        /// <summary>getkey: a numeric setting little-endian, a text one ASCII, NUL-padded, in exactly length bytes.</summary>
        byte[] KeyBytes(string name, byte length)
        {
            byte[] answer = new byte[length];
            string value = Value(name);
            byte[] bytes = Ranges.ContainsKey(name)
                ? BitConverter.GetBytes(int.Parse(value, CultureInfo.InvariantCulture))
                : Encoding.ASCII.GetBytes(value);
            Array.Copy(bytes, answer, Math.Min(bytes.Length, length));
            return answer;
        }

        /// <summary>setkey status: 0 done, 1 value refused, 2 level too low, 3 no such key, 4 done, takes effect after
        /// a restart.</summary>
        byte SetKey(byte level, ushort key, byte[] value)
        {
            string name;
            if (!Keys.TryGetValue(key, out name))
                return 3;
            if (Array.IndexOf(FactoryKeys, key) >= 0 && level < 1)
                return 2;
            string text;
            if (Ranges.ContainsKey(name))
            {
                if (value.Length < 1 || value.Length > 4)
                    return 1;
                byte[] four = new byte[4];
                Array.Copy(value, four, value.Length);
                int number = BitConverter.ToInt32(four, 0);
                if (number < Ranges[name][0] || number > Ranges[name][1])
                    return 1;
                text = number.ToString(CultureInfo.InvariantCulture);
            }
            else
                text = Encoding.ASCII.GetString(value).TrimEnd('\0');
            values[name] = text;
            Log($"setkey {key} ({name}) = {text}");
            return (byte)(Array.IndexOf(RestartKeys, key) >= 0 ? 4 : 0);
        }
    }
}
