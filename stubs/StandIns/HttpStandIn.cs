// Stand-in for the three HTTP services Automation.exe calls, on 127.0.0.1:
//  - the cloud platform (PostHelper.url…): getServerTime, attributeInfo, equipmentInfo, uploadStatus,
//    getMqttServer; checks `encryption` = Encryption.AesEncrypt(deviceId + gmtCreate, key, iv) and keeps what
//    was uploaded (GET /stand-in/uploads reads it back);
//  - the consumption (bag allowance) service (PostHelper.urlRegister): checkBalerControl, decBalerConsume,
//    addBalerConsume; checks `signature` the way the program makes it. It is a billing service: it answers
//    unpaid (limit on, no bags left) and refuses every recharge code; only a test's own in-process call
//    (GrantBags / GrantUnlimited) gives an allowance. GET /stand-in/bags shows the bags used and left;
//  - the software update service (Administration.helper): GET /api/version/latest gives the version and
//    download address it was started with, GET /download/<file name> serves that file.
using Automation;
using Automation.Helper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StandIns
{
    public class HttpStandIn
    {
        // What the platform checks `encryption` and the consumption service `signature` with: the program's keys.
        public string Key = PostHelper.key;
        public string Iv = PostHelper.offSet;
        public string AppKey = PostHelper.appKey;
        // Update service: the version it offers and the file behind its download address (none: no update).
        public string Version;
        public string File;
        public bool Forced;
        // MQTT broker getMqttServer hands out, "host:port[:user:pass]" (none: no broker).
        public string Mqtt;

        public int Port { get; private set; }
        public readonly List<JObject> Uploads = new List<JObject>();

        private readonly object sync = new object();
        private TcpListener listener;
        private bool limited = true;
        private int bagsLeft;
        private int bagsUsed;

        public int BagsLeft { get { lock (sync) return bagsLeft; } }
        public int BagsUsed { get { lock (sync) return bagsUsed; } }

        /// <summary>Starts listening on 127.0.0.1:port (0 = a free port, see Port) and returns.</summary>
        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Thread thread = new Thread(Listen) { IsBackground = true, Name = "HttpStandIn" };
            thread.Start();
            Log("listening on http://127.0.0.1:{0}/", Port);
        }

        public void Stop()
        {
            if (listener != null)
                listener.Stop();
        }

        /// <summary>Gives the allowance n more bags. Only tests call this, in-process; nothing the program sends can.</summary>
        public void GrantBags(int n)
        {
            lock (sync) bagsLeft += n;
        }

        /// <summary>Lifts the limit (checkBalerControl status 0, decBalerConsume 220). Only tests call this, in-process.</summary>
        public void GrantUnlimited()
        {
            lock (sync) limited = false;
        }

        private void Listen()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        // One HTTP/1.x request per connection (blocking reads on this thread), answered with "Connection: close".
        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    stream.ReadTimeout = 10000;
                    List<byte> head = new List<byte>();
                    while (head.Count < 4 || head[head.Count - 4] != '\r' || head[head.Count - 3] != '\n' || head[head.Count - 2] != '\r' || head[head.Count - 1] != '\n')
                    {
                        int b = stream.ReadByte();
                        if (b < 0)
                            return;
                        head.Add((byte)b);
                    }
                    string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    string[] request = lines[0].Split(' ');
                    Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (string line in lines.Skip(1))
                    {
                        int colon = line.IndexOf(':');
                        if (colon > 0)
                            headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                    }
                    string value;
                    if (headers.TryGetValue("Expect", out value) && value.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                        stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"), 0, 25);
                    byte[] body = new byte[headers.TryGetValue("Content-Length", out value) ? int.Parse(value) : 0];
                    for (int read = 0, n; read < body.Length; read += n)
                        if ((n = stream.Read(body, read, body.Length - read)) == 0)
                            return;
                    string host = headers.TryGetValue("Host", out value) ? value : "127.0.0.1:" + Port;
                    Answer answer = Handle(request[0], request[1].Split('?')[0], host, Encoding.UTF8.GetString(body));
                    byte[] top = Encoding.ASCII.GetBytes(string.Format("HTTP/1.1 {0} {1}\r\nContent-Type: {2}\r\nContent-Length: {3}\r\nConnection: close\r\n\r\n",
                        answer.Status, answer.Status == 200 ? "OK" : "Error", answer.Type, answer.Data.Length));
                    stream.Write(top, 0, top.Length);
                    stream.Write(answer.Data, 0, answer.Data.Length);
                    // The client closes first, once it has read the answer.
                    client.Client.Shutdown(SocketShutdown.Send);
                    while (stream.Read(body = new byte[256], 0, 256) > 0) { }
                }
                catch (Exception ex)
                {
                    Log("connection: {0}", ex.Message);
                }
            }
        }

        private class Answer
        {
            public int Status = 200;
            public string Type = "application/json";
            public byte[] Data;
        }

        private Answer Handle(string method, string path, string authority, string body)
        {
            try
            {
                string name = path.Substring(path.LastIndexOf('/') + 1);
                object answer;
                if (path.StartsWith("/download/"))
                    return Download(Uri.UnescapeDataString(name));
                else if (path == "/api/version/latest")
                    answer = Latest(authority);
                else if (path == "/stand-in/uploads")
                    lock (sync) answer = new JArray(Uploads);
                else if (path == "/stand-in/bags")
                    lock (sync) answer = new { limited, left = bagsLeft, used = bagsUsed };
                else if (name == "apiroute")
                    answer = Consumption(ParseForm(body));
                else if (name == "getServerTime")
                    answer = TimeAnswer(200, true, "success");
                else
                    answer = Platform(name, body);
                string text = answer is JToken ? ((JToken)answer).ToString(Formatting.None) : JsonConvert.SerializeObject(answer);
                Log("{0} {1} {2} -> {3}", method, path, body, text);
                return new Answer { Data = Encoding.UTF8.GetBytes(text) };
            }
            catch (Exception ex)
            {
                Log("error: {0}", ex.Message);
                return new Answer { Status = 500, Type = "text/plain", Data = Encoding.UTF8.GetBytes(ex.Message) };
            }
        }

        #region 平台
        private object Platform(string name, string body)
        {
            if (name != "attributeInfo" && name != "equipmentInfo" && name != "uploadStatus" && name != "getMqttServer")
                return TimeAnswer(404, false, "unknown interface " + name);
            JObject request = JObject.Parse(body);
            string deviceId = (string)request["deviceId"];
            string gmtCreate = (string)request["gmtCreate"];
            long time;
            if (string.IsNullOrEmpty(deviceId) || !long.TryParse(gmtCreate, out time))
                return TimeAnswer(400, false, "deviceId and gmtCreate required");
            if ((string)request["encryption"] != Encryption.AesEncrypt(deviceId + gmtCreate, Key, Iv))
                return TimeAnswer(401, false, "encryption check failed");
            if (Math.Abs(Now() - time) > 300)
                return TimeAnswer(401, false, "gmtCreate out of date");
            if (name == "getMqttServer")
                return MqttServer();
            request.Remove("encryption");
            request.AddFirst(new JProperty("interface", name));
            lock (sync) Uploads.Add(request);
            return TimeAnswer(200, true, "success");
        }

        // PostHelper.TimeResult
        private static object TimeAnswer(int code, bool status, string msg)
        {
            return new { code, status, msg, data = new { time = Now() } };
        }

        // PostHelper.LinkResult, link_info = PostHelper.ConnectParam as JSON text
        private object MqttServer()
        {
            if (string.IsNullOrEmpty(Mqtt))
                return new { code = "404", status = false, msg = "no MQTT server", data = (object)null };
            string[] parts = Mqtt.Split(':');
            PostHelper.ConnectParam param = new PostHelper.ConnectParam
            {
                url = parts[0],
                port = parts[1],
                username = parts.Length > 2 ? parts[2] : "",
                password = parts.Length > 3 ? parts[3] : ""
            };
            return new { code = "200", status = true, msg = "success", data = new { link_info = JsonConvert.SerializeObject(param) } };
        }

        private static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
        #endregion

        #region 耗材（计费）
        private object Consumption(Dictionary<string, string> form)
        {
            string signature;
            form.TryGetValue("signature", out signature);
            IDictionary<string, string> bind = new SortedDictionary<string, string>();
            foreach (KeyValuePair<string, string> field in form)
                if (field.Key != "signature")
                    bind.Add(field.Key, field.Value);
            bind.Add("appKey", AppKey);
            if (!string.Equals(signature, PostHelper.SHA(PostHelper.GetSignContent(bind)), StringComparison.OrdinalIgnoreCase))
                return ConsumeAnswer(403, "signature check failed", null);
            string fun;
            form.TryGetValue("fun", out fun);
            lock (sync)
            {
                switch ((fun ?? "").ToLowerInvariant())
                {
                    case "checkbalercontrol":
                        return ConsumeAnswer(200, "success", new { status = limited ? 1 : 0 });
                    case "decbalerconsume":
                        int num;
                        if (!int.TryParse(form.ContainsKey("num") ? form["num"] : null, out num) || num < 0)
                            return ConsumeAnswer(400, "num required", null);
                        if (!limited)
                            return ConsumeAnswer(220, "no limit", null);
                        bagsUsed += num;
                        bagsLeft = Math.Max(0, bagsLeft - num);
                        return ConsumeAnswer(200, "success", new { num = bagsLeft });
                    case "addbalerconsume":
                        Log("recharge code refused: {0}", form.ContainsKey("enc") ? form["enc"] : "");
                        return ConsumeAnswer(400, "recharge code refused", new { num = bagsLeft });
                    default:
                        return ConsumeAnswer(404, "unknown fun " + fun, null);
                }
            }
        }

        // PostHelper.ConsumeReturn / checkBalerStatus
        private static object ConsumeAnswer(int code, string reason, object data)
        {
            return new { Success = (code == 200).ToString().ToLower(), ResultCode = code, Reason = reason, data };
        }

        private static Dictionary<string, string> ParseForm(string body)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split(new[] { '=' }, 2);
                form[Decode(kv[0])] = kv.Length > 1 ? Decode(kv[1]) : "";
            }
            return form;
        }

        private static string Decode(string text)
        {
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }
        #endregion

        #region 更新
        private object Latest(string authority)
        {
            if (string.IsNullOrEmpty(Version) || string.IsNullOrEmpty(File))
                return new { code = 404, status = false, msg = "no version", data = (object)null };
            string fileName = Path.GetFileName(File);
            string versionUrl = string.Format("http://{0}/download/{1}", authority, Uri.EscapeDataString(fileName));
            return new { code = 200, status = true, msg = "success", data = new { versionNo = Version, versionUrl, fileName, forced = Forced } };
        }

        private Answer Download(string fileName)
        {
            if (string.IsNullOrEmpty(File) || fileName != Path.GetFileName(File))
            {
                Log("GET /download/{0} -> 404", fileName);
                return new Answer { Status = 404, Type = "text/plain", Data = Encoding.UTF8.GetBytes("not found") };
            }
            byte[] data = System.IO.File.ReadAllBytes(File);
            Log("GET /download/{0} -> {1} bytes", fileName, data.Length);
            return new Answer { Type = "application/octet-stream", Data = data };
        }
        #endregion

        private static void Log(string format, params object[] args)
        {
            try { Console.WriteLine("[http " + DateTime.Now.ToString("HH:mm:ss") + "] " + string.Format(format, args)); }
            catch (IOException) { }
        }
    }
}
