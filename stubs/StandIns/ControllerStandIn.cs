// Stands in for the machine controller (the "baler") that Automation.exe drives over its controller link
// (balerHandle, the BalerPort setting pointed at "TCP,127.0.0.1,<port>"): a TCP server on 127.0.0.1 that
// answers the program's frames as the machine would, with real state. Frames are built and taken apart
// only with Automation.Helper.CommandHelper, where the frame and the report codes are written once.
// Console lines (Execute): "fault <byte 2|3> <bit 0-7>", "warn <bit 0-4>", "clear [fault|warn]",
// "key off|on" (start key), "status".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Automation.Helper;
using Main;

namespace StandIns
{
    public class ControllerStandIn
    {
        /// <summary>Parameter codes answered for 00 0E [1] (settings tab) and [2] (factory tab), as the boxes
        /// sit on tabPage3 and tabPage4 (20, the pushrod test on the debug tab, goes with the factory group).
        /// 23/24 are the production count and total; 29…35 are the switches 15…21 as records.</summary>
        static readonly byte[] Group1 = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 22, 23, 29, 30, 31, 32, 33 };
        static readonly byte[] Group2 = { 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 24, 25, 26, 27, 28, 34, 35 };
        /// <summary>Factory values: parameter code → value (00 0D restores them).</summary>
        static readonly Dictionary<int, int> FactoryParams = new Dictionary<int, int>
        {
            [0] = 300, [1] = 50, [2] = 70, [3] = 30, [4] = 40, [5] = 5, [6] = 20, [7] = 10, [8] = 15, [9] = 5,
            [10] = 60, [11] = 40, [12] = 50, [13] = 60, [14] = 20, [15] = 20, [16] = 10, [17] = 10, [18] = 5,
            [19] = 0, [20] = 0, [21] = 0, [22] = 50, [25] = 10, [26] = 50, [27] = 3, [28] = 10,
        };
        /// <summary>Factory switch states: index → value (15 push switch … 21 heating; 16, 18 list indexes).</summary>
        static readonly Dictionary<int, int> FactorySwitches = new Dictionary<int, int>
        {
            [15] = 1, [16] = 0, [17] = 0, [18] = 0, [19] = 0, [20] = 0, [21] = 1,
        };
        static readonly byte[] TypeCommand = { 0x00, 0x01 }, TypePrinter = { 0x00, 0x03 }, TypeQuery = { 0x00, 0x00 };

        public const string Version = "BL-2.1.0";
        /// <summary>Time one bag takes while running (steps 3…13, then the count goes up).</summary>
        public int BagIntervalMs = 1000;
        public int Port { get; private set; }

        readonly object gate = new object();
        readonly Dictionary<int, int> parameters = new Dictionary<int, int>(FactoryParams);
        readonly Dictionary<int, int> switches = new Dictionary<int, int>(FactorySwitches);
        readonly byte[] faults = { 0xFF, 0xFF, 0xFF, 0xFF };
        byte warnings = 0xFF;
        bool keyOn = true;
        int totalCount;
        readonly List<NetworkStream> clients = new List<NetworkStream>();
        TcpListener listener;
        volatile bool running;

        public byte State { get; private set; }
        public int BagCount { get; private set; }
        public int PrinterSpeed { get; private set; }
        public int SealCount { get; private set; }
        public int LastSensor { get; private set; } = -1;
        public int Param(int code) { lock (gate) return parameters[code]; }
        public int Switch(int index) { lock (gate) return switches.TryGetValue(index, out int v) ? v : 0; }

        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            running = true;
            new Thread(AcceptLoop) { IsBackground = true }.Start();
            new Thread(CycleLoop) { IsBackground = true }.Start();
            Console.WriteLine($"controller stand-in on 127.0.0.1:{Port}, firmware {Version}");
        }

        public void Stop()
        {
            running = false;
            listener?.Stop();
            lock (gate)
            {
                foreach (var c in clients) c.Close();
                clients.Clear();
            }
        }

        void AcceptLoop()
        {
            while (running)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                var stream = client.GetStream();
                lock (gate)
                {
                    clients.Add(stream);
                    // On connect the machine announces its firmware, state, faults and warnings.
                    Write(stream, Frame(CommandHelper.ReportVersion, System.Text.Encoding.ASCII.GetBytes(Version)),
                        Frame(CommandHelper.ReportState, State), Frame(CommandHelper.ReportFault, faults),
                        Frame(CommandHelper.ReportWarning, warnings));
                }
                new Thread(() => ReadLoop(client, stream)) { IsBackground = true }.Start();
            }
        }

        void ReadLoop(TcpClient client, NetworkStream stream)
        {
            var buffer = new List<byte>();
            var chunk = new byte[1024];
            try
            {
                int n;
                while (running && (n = stream.Read(chunk, 0, chunk.Length)) > 0)
                {
                    buffer.AddRange(chunk.Take(n));
                    while (CommandHelper.TryTakeFrame(buffer, out byte[] type, out byte[] control, out byte[] data))
                    {
                        // Type FF is the program's own acknowledgement (PrinterHandle.SendAck): nothing to answer.
                        if (type[0] == 0xFF) continue;
                        lock (gate)
                        {
                            var replies = new List<byte[]>();
                            bool ok = Handle(type, control, data, replies);
                            replies.Add(Frame(CommandHelper.ReportResult, (byte)(ok ? 1 : 0)));
                            Console.WriteLine($"<< {BitConverter.ToString(type)} {BitConverter.ToString(control)} [{BitConverter.ToString(data)}] -> {(ok ? 1 : 0)}");
                            Write(stream, replies.ToArray());
                        }
                    }
                }
            }
            catch (Exception) { }
            lock (gate) clients.Remove(stream);
            client.Close();
        }

        /// <summary>Carries out one frame; the reports it causes go into replies. Called under gate.</summary>
        bool Handle(byte[] type, byte[] control, byte[] data, List<byte[]> replies)
        {
            if (type.SequenceEqual(TypePrinter) && control[1] == 0x02 && data.Length == 1)
            {
                PrinterSpeed = data[0];
                return true;
            }
            if (type.SequenceEqual(TypeQuery) && control[1] == 0x08 && data.Length == 1)
            {
                // Four sensors (grating, pushrod, sealing, film); 0xFF is what the program sends with none chosen.
                LastSensor = data[0];
                return data[0] < 4;
            }
            if (!type.SequenceEqual(TypeCommand) || control[0] != 0 || data.Length == 0) return false;
            switch (control[1])
            {
                case 0x0B:
                    return data.Length == 2 && Action(data[0], data[1], replies);
                case 0x0C:
                    if (data.Length == 1)
                    {
                        // [0x18] asks for the production count and total; any other code for that parameter.
                        if (data[0] == 23 || data[0] == 24)
                        {
                            replies.Add(ParamFrame(CommandHelper.ReportParam, 23));
                            replies.Add(ParamFrame(CommandHelper.ReportParam, 24));
                            return true;
                        }
                        if (!parameters.ContainsKey(data[0])) return false;
                        replies.Add(ParamFrame(CommandHelper.ReportParam, data[0]));
                        return true;
                    }
                    if (data.Length != 5 || !parameters.ContainsKey(data[0])) return false;
                    parameters[data[0]] = ConvertUtil.ByteArrayToInt(data.Skip(1).ToArray());
                    replies.Add(ParamFrame(CommandHelper.ReportParam, data[0]));
                    return true;
                case 0x0D:
                case 0x0E:
                    if (data[0] != 1 && data[0] != 2) return false;
                    byte[] group = data[0] == 1 ? Group1 : Group2;
                    if (control[1] == 0x0D)
                    {
                        foreach (int code in group)
                        {
                            if (FactoryParams.ContainsKey(code)) parameters[code] = FactoryParams[code];
                            if (FactorySwitches.ContainsKey(code - 14)) switches[code - 14] = FactorySwitches[code - 14];
                        }
                    }
                    replies.Add(CommandHelper.GetSendData(CommandHelper.ReportType, new byte[] { 0, CommandHelper.ReportParamAll },
                        group.SelectMany(code => ParamRecord(code)).ToArray()));
                    return true;
            }
            return false;
        }

        /// <summary>00 0B [index, value]: 0 reset, 1 run, 2 stop, 3 manual sealing, 4 clear count; 5…21 switches
        /// (5 pause, 6…14 hardware debug, 15…21 settings; 16 push direction and 18 sealing mode are list indexes).</summary>
        bool Action(int index, int value, List<byte[]> replies)
        {
            switch (index)
            {
                case 0:
                    SetState(keyOn ? (byte)0 : (byte)255, replies);
                    return true;
                case 1:
                    if (!keyOn) { SetState(255, replies); return false; }
                    if (faults.Any(b => b != 0xFF)) return false;
                    if (State == 0) SetState(1, replies);
                    return true;
                case 2:
                    if (State == 1) SetState(2, replies);
                    return true;
                case 3:
                    // Sealing by hand only when the machine is not cycling: heat (9), then back to idle.
                    if (State != 0) return false;
                    SealCount++;
                    replies.Add(Frame(CommandHelper.ReportState, 9));
                    replies.Add(Frame(CommandHelper.ReportState, 0));
                    return true;
                case 4:
                    BagCount = 0;
                    replies.Add(ParamFrame(CommandHelper.ReportParam, 23));
                    return true;
            }
            if (index > 21) return false;
            switches[index] = value;
            replies.Add(Frame(CommandHelper.ReportSwitch, (byte)index, (byte)value));
            return true;
        }

        /// <summary>While running (or stopping) one bag per BagIntervalMs, reporting steps 3…13 and then count 23.</summary>
        void CycleLoop()
        {
            while (running)
            {
                if (State != 1 && State != 2) { Thread.Sleep(50); continue; }
                for (byte step = 3; step <= 13 && running; step++)
                {
                    Thread.Sleep(Math.Max(1, BagIntervalMs / 11));
                    // Switch 5 is the pause (btnPauseDevice): the machine holds where it is while it is on.
                    while (running && Switch(5) == 1 && (State == 1 || State == 2)) Thread.Sleep(50);
                    lock (gate)
                    {
                        if (State != 1 && State != 2) break;
                        if (step < 13) { Broadcast(Frame(CommandHelper.ReportState, step)); continue; }
                        BagCount++;
                        totalCount++;
                        Broadcast(Frame(CommandHelper.ReportState, step), ParamFrame(CommandHelper.ReportParam, 23));
                        // A requested stop takes effect once the bag in hand is done.
                        if (State == 2) { State = 0; Broadcast(Frame(CommandHelper.ReportState, 0)); }
                    }
                }
            }
        }

        void SetState(byte state, List<byte[]> replies)
        {
            State = state;
            replies.Add(Frame(CommandHelper.ReportState, state));
        }

        /// <summary>Makes fault bit (byte 2 or 3, bit 0…7) active; a running machine stops.</summary>
        public void RaiseFault(int index, int bit)
        {
            if (index < 2 || index > 3 || bit < 0 || bit > 7) throw new ArgumentOutOfRangeException(nameof(bit), "fault byte 2|3, bit 0-7");
            lock (gate)
            {
                faults[index] &= (byte)~(1 << bit);
                var frames = new List<byte[]> { Frame(CommandHelper.ReportFault, faults) };
                if (State == 1 || State == 2) SetState(0, frames);
                Broadcast(frames.ToArray());
            }
        }

        public void RaiseWarning(int bit)
        {
            if (bit < 0 || bit > 4) throw new ArgumentOutOfRangeException(nameof(bit), "warning bit 0-4");
            lock (gate)
            {
                warnings &= (byte)~(1 << bit);
                Broadcast(Frame(CommandHelper.ReportWarning, warnings));
            }
        }

        public void ClearFaults()
        {
            lock (gate)
            {
                for (int i = 0; i < faults.Length; i++) faults[i] = 0xFF;
                Broadcast(Frame(CommandHelper.ReportFault, faults));
            }
        }

        public void ClearWarnings()
        {
            lock (gate)
            {
                warnings = 0xFF;
                Broadcast(Frame(CommandHelper.ReportWarning, warnings));
            }
        }

        /// <summary>The start key: off stops the machine and reports 255, on reports idle.</summary>
        public void SetStartKey(bool on)
        {
            lock (gate)
            {
                keyOn = on;
                var frames = new List<byte[]>();
                SetState(on ? (byte)0 : (byte)255, frames);
                Broadcast(frames.ToArray());
            }
        }

        /// <summary>One console line; returns what to print.</summary>
        public string Execute(string line)
        {
            string[] w = (line ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (w.Length > 0 ? w[0].ToLower() : "")
                {
                    case "fault": RaiseFault(int.Parse(w[1]), int.Parse(w[2])); break;
                    case "warn": RaiseWarning(int.Parse(w[1])); break;
                    case "clear":
                        if (w.Length == 1 || w[1] == "fault") ClearFaults();
                        if (w.Length == 1 || w[1] == "warn") ClearWarnings();
                        break;
                    case "key": SetStartKey(w[1] == "on"); break;
                    case "status": break;
                    default: return "commands: fault <2|3> <bit 0-7> | warn <bit 0-4> | clear [fault|warn] | key off|on | status";
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            lock (gate)
                return $"state {State}, bags {BagCount} (total {totalCount}), faults {BitConverter.ToString(faults)}, warnings {warnings:X2}, key {(keyOn ? "on" : "off")}";
        }

        IEnumerable<byte> ParamRecord(int code)
        {
            int value = code == 23 ? BagCount : code == 24 ? totalCount : code >= 29 ? Switch(code - 14) : parameters[code];
            return new[] { (byte)code }.Concat(ConvertUtil.Int_4byte(value));
        }

        byte[] ParamFrame(byte report, int code) => Frame(report, ParamRecord(code).ToArray());

        static byte[] Frame(byte report, params byte[] data) =>
            CommandHelper.GetSendData(CommandHelper.ReportType, new byte[] { 0, report }, data);

        void Broadcast(params byte[][] frames)
        {
            foreach (var c in clients.ToArray()) Write(c, frames);
        }

        void Write(NetworkStream stream, params byte[][] frames)
        {
            byte[] bytes = frames.SelectMany(f => f).ToArray();
            try { stream.Write(bytes, 0, bytes.Length); }
            catch (Exception) { clients.Remove(stream); }
        }
    }
}
