// Stand-in for the MQTTnet client library (MQTTnet 2.x API, which NuGet no longer serves for net48).
// A small MQTT 3.1.1 client over TCP, written from the MQTT 3.1.1 specification: CONNECT/CONNACK with
// user name and password, SUBSCRIBE/SUBACK, PUBLISH at QoS 0 both ways, PINGREQ keep-alive, DISCONNECT,
// and a Disconnected event when the link drops. Only the members the program calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet.Core;
using MQTTnet.Core.Client;
using MQTTnet.Core.Packets;
using MQTTnet.Core.Protocol;

namespace MQTTnet
{
    public class MqttClientFactory
    {
        public IMqttClient CreateMqttClient()
        {
            return new MqttClient();
        }
    }
}

namespace MQTTnet.Core.Client
{
    /// <summary>连接参数</summary>
    public class MqttClientOptions
    {
        /// <summary>
        /// MQTTnet's options also let the caller set keep-alive, clean session and timeouts. This
        /// stub has no such settings: MqttClient fixes keep-alive at 15 seconds, always asks for a
        /// clean session, and waits 10 seconds.
        /// </summary>
        public string Server { get; set; }
        public int Port { get; set; } = 1883;
        public string ClientId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    public interface IMqttClient
    {
        bool IsConnected { get; }
        event EventHandler Connected;
        event EventHandler Disconnected;
        event EventHandler<MqttApplicationMessageReceivedEventArgs> ApplicationMessageReceived;
        Task ConnectAsync(MqttClientOptions options);
        Task DisconnectAsync();
        Task SubscribeAsync(IList<TopicFilter> topicFilters);
        Task PublishAsync(IEnumerable<MqttApplicationMessage> applicationMessages);
    }

    internal sealed class MqttClient : IMqttClient
    {
        // 保活周期（秒）：每个周期发一次 PINGREQ，上一个没有回应就当作连接已断
        private const int KeepAliveSeconds = 15;
        private const int TimeoutMs = 10000;

        private readonly object linkLock = new object();
        private readonly Dictionary<ushort, TaskCompletionSource<byte[]>> subAcks = new Dictionary<ushort, TaskCompletionSource<byte[]>>();
        private TcpClient tcp;
        private NetworkStream stream;
        private Timer pingTimer;
        private volatile bool pingPending;
        private int packetId;

        public event EventHandler Connected;
        public event EventHandler Disconnected;
        public event EventHandler<MqttApplicationMessageReceivedEventArgs> ApplicationMessageReceived;

        public bool IsConnected
        {
            get { return stream != null; }
        }

        public async Task ConnectAsync(MqttClientOptions options)
        {
            if (IsConnected)
                throw new InvalidOperationException("MQTT 客户端已连接");
            TcpClient client = new TcpClient();
            NetworkStream s;
            try
            {
                Task connecting = client.ConnectAsync(options.Server, options.Port);
                if (await Task.WhenAny(connecting, Task.Delay(TimeoutMs)) != connecting)
                    throw new TimeoutException(string.Format("连接 {0}:{1} 超时", options.Server, options.Port));
                await connecting;
                s = client.GetStream();
                s.ReadTimeout = TimeoutMs;
                byte[] packet = ConnectPacket(options);
                s.Write(packet, 0, packet.Length);
                byte header;
                byte[] body = ReadPacket(s, out header);
                if (header != 0x20 || body.Length != 2)
                    throw new IOException("服务器没有回 CONNACK");
                // 1 协议版本不支持，2 客户端标识被拒，3 服务不可用，4 用户名或密码错误，5 未授权
                if (body[1] != 0)
                    throw new IOException("服务器拒绝连接，CONNACK 返回码 " + body[1]);
                s.ReadTimeout = Timeout.Infinite;
            }
            catch
            {
                client.Close();
                throw;
            }

            lock (linkLock)
            {
                tcp = client;
                stream = s;
                pingPending = false;
                pingTimer = new Timer(Ping, s, KeepAliveSeconds * 1000, KeepAliveSeconds * 1000);
            }
            new Thread(ReadLoop) { IsBackground = true, Name = "MQTT receive" }.Start(s);
            Connected?.Invoke(this, EventArgs.Empty);
        }

        public Task DisconnectAsync()
        {
            return Task.Run(() =>
            {
                NetworkStream s = stream;
                if (s == null)
                    return;
                try
                {
                    Send(s, new byte[] { 0xE0, 0x00 });
                }
                finally
                {
                    Drop(s);
                }
            });
        }

        public async Task SubscribeAsync(IList<TopicFilter> topicFilters)
        {
            NetworkStream s = CurrentStream();
            ushort id = (ushort)(Interlocked.Increment(ref packetId) % 0xFFFF + 1);
            List<byte> body = new List<byte> { (byte)(id >> 8), (byte)id };
            foreach (TopicFilter filter in topicFilters)
            {
                AddString(body, filter.Topic);
                body.Add((byte)filter.QualityOfServiceLevel);
            }
            TaskCompletionSource<byte[]> ack = new TaskCompletionSource<byte[]>();
            lock (subAcks)
                subAcks[id] = ack;
            try
            {
                Send(s, Packet(0x82, body));
                if (await Task.WhenAny(ack.Task, Task.Delay(TimeoutMs)) != ack.Task)
                    throw new TimeoutException("等待 SUBACK 超时");
                byte[] suback = await ack.Task;
                for (int i = 2; i < suback.Length; i++)
                {
                    if (suback[i] == 0x80)
                        throw new IOException("服务器拒绝订阅 " + topicFilters[i - 2].Topic);
                }
            }
            finally
            {
                lock (subAcks)
                    subAcks.Remove(id);
            }
        }

        public Task PublishAsync(IEnumerable<MqttApplicationMessage> applicationMessages)
        {
            return Task.Run(() =>
            {
                NetworkStream s = CurrentStream();
                foreach (MqttApplicationMessage message in applicationMessages)
                {
                    List<byte> body = new List<byte>();
                    AddString(body, message.Topic);
                    body.AddRange(message.Payload);
                    Send(s, Packet((byte)(0x30 | (int)message.QualityOfServiceLevel << 1 | (message.Retain ? 1 : 0)), body));
                }
            });
        }

        private NetworkStream CurrentStream()
        {
            NetworkStream s = stream;
            if (s == null)
                throw new InvalidOperationException("MQTT 客户端未连接");
            return s;
        }

        private void Send(NetworkStream s, byte[] packet)
        {
            lock (linkLock)
            {
                if (stream != s)
                    throw new InvalidOperationException("MQTT 连接已断开");
                s.Write(packet, 0, packet.Length);
            }
        }

        private void ReadLoop(object state)
        {
            NetworkStream s = (NetworkStream)state;
            try
            {
                while (true)
                {
                    byte header;
                    byte[] body = ReadPacket(s, out header);
                    pingPending = false; // 收到任何报文都说明连接还在
                    switch (header >> 4)
                    {
                        case 3: // PUBLISH
                            int topicLength = body[0] << 8 | body[1];
                            string topic = Encoding.UTF8.GetString(body, 2, topicLength);
                            // MQTTnet answers a QoS 1 or 2 PUBLISH with PUBACK or PUBREC. This
                            // stub only skips the packet identifier, sends no acknowledgement and
                            // reports every message as AtMostOnce.
                            int start = 2 + topicLength + (((header >> 1) & 3) > 0 ? 2 : 0);
                            byte[] payload = new byte[body.Length - start];
                            Array.Copy(body, start, payload, 0, payload.Length);
                            MqttApplicationMessage message = new MqttApplicationMessage(topic, payload, MqttQualityOfServiceLevel.AtMostOnce, (header & 1) != 0);
                            ApplicationMessageReceived?.Invoke(this, new MqttApplicationMessageReceivedEventArgs(message));
                            break;
                        case 9: // SUBACK
                            TaskCompletionSource<byte[]> ack;
                            lock (subAcks)
                                subAcks.TryGetValue((ushort)(body[0] << 8 | body[1]), out ack);
                            ack?.TrySetResult(body);
                            break;
                    }
                }
            }
            catch (Exception)
            {
                // 读不到数据：服务器关闭了连接，或本端已断开
            }
            Drop(s);
        }

        private void Ping(object state)
        {
            NetworkStream s = (NetworkStream)state;
            if (pingPending)
            {
                Drop(s); // 上一个 PINGREQ 在一个保活周期内没有回应
                return;
            }
            pingPending = true;
            try
            {
                Send(s, new byte[] { 0xC0, 0x00 });
            }
            catch (Exception)
            {
                Drop(s);
            }
        }

        /// <summary>关闭这条连接（只处理一次），然后通知 Disconnected</summary>
        private void Drop(NetworkStream s)
        {
            lock (linkLock)
            {
                if (stream != s)
                    return;
                stream = null;
                pingTimer.Dispose();
                tcp.Close();
            }
            lock (subAcks)
            {
                foreach (TaskCompletionSource<byte[]> ack in subAcks.Values)
                    ack.TrySetException(new IOException("MQTT 连接已断开"));
            }
            Disconnected?.Invoke(this, EventArgs.Empty);
        }

        private static byte[] ConnectPacket(MqttClientOptions options)
        {
            List<byte> body = new List<byte>();
            AddString(body, "MQTT");
            body.Add(4); // 协议级别 4 = MQTT 3.1.1
            bool hasUser = !string.IsNullOrEmpty(options.UserName);
            bool hasPassword = hasUser && options.Password != null; // 3.1.1：没有用户名就不能带密码
            body.Add((byte)((hasUser ? 0x80 : 0) | (hasPassword ? 0x40 : 0) | 0x02)); // 0x02 = Clean Session
            body.Add(0);
            body.Add(KeepAliveSeconds);
            AddString(body, options.ClientId);
            if (hasUser)
                AddString(body, options.UserName);
            if (hasPassword)
                AddString(body, options.Password);
            return Packet(0x10, body);
        }

        /// <summary>固定报头（类型+标志，剩余长度变长编码）加报文体</summary>
        private static byte[] Packet(byte header, List<byte> body)
        {
            List<byte> packet = new List<byte> { header };
            int length = body.Count;
            do
            {
                byte b = (byte)(length % 128);
                length /= 128;
                packet.Add(length > 0 ? (byte)(b | 0x80) : b);
            } while (length > 0);
            packet.AddRange(body);
            return packet.ToArray();
        }

        /// <summary>UTF-8 字符串：两字节长度（高位在前）+ 内容</summary>
        private static void AddString(List<byte> body, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text ?? "");
            body.Add((byte)(bytes.Length >> 8));
            body.Add((byte)bytes.Length);
            body.AddRange(bytes);
        }

        private static byte[] ReadPacket(Stream s, out byte header)
        {
            header = ReadBytes(s, 1)[0];
            int length = 0;
            for (int shift = 0; ; shift += 7)
            {
                byte b = ReadBytes(s, 1)[0];
                length |= (b & 0x7F) << shift;
                if ((b & 0x80) == 0 || shift >= 21)
                    break;
            }
            return ReadBytes(s, length);
        }

        private static byte[] ReadBytes(Stream s, int count)
        {
            byte[] buffer = new byte[count];
            for (int got = 0; got < count;)
            {
                int n = s.Read(buffer, got, count - got);
                if (n <= 0)
                    throw new EndOfStreamException("连接已被服务器关闭");
                got += n;
            }
            return buffer;
        }
    }
}
