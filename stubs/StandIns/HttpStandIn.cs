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
        private HttpListener listener;
        private bool limited = true;
        private int bagsLeft;
        private int bagsUsed;

        public int BagsLeft { get { lock (sync) return bagsLeft; } }
        public int BagsUsed { get { lock (sync) return bagsUsed; } }

        /// <summary>Starts listening on 127.0.0.1:port (0 = a free port, see Port) and returns.</summary>
        public void Start(int port)
        {
            if (port == 0)
            {
                TcpListener free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                port = ((IPEndPoint)free.LocalEndpoint).Port;
                free.Stop();
            }
            Port = port;
            listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            Thread thread = new Thread(Listen) { IsBackground = true, Name = "HttpStandIn" };
            thread.Start();
            Log("listening on http://127.0.0.1:{0}/", port);
        }

        public void Stop()
        {
            if (listener != null)
                listener.Close();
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
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                string path = context.Request.Url.AbsolutePath;
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                string name = path.Substring(path.LastIndexOf('/') + 1);
                object answer;
                if (path.StartsWith("/download/"))
                {
                    Download(context, Uri.UnescapeDataString(name));
                    return;
                }
                else if (path == "/api/version/latest")
                    answer = Latest(context.Request.Url.Authority);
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
                Log("{0} {1} {2} -> {3}", context.Request.HttpMethod, path, body, text);
                Reply(context, 200, "application/json", Encoding.UTF8.GetBytes(text));
            }
            catch (Exception ex)
            {
                Log("error: {0}", ex.Message);
                try { Reply(context, 500, "text/plain", Encoding.UTF8.GetBytes(ex.Message)); } catch (Exception) { }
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

        private void Download(HttpListenerContext context, string fileName)
        {
            if (string.IsNullOrEmpty(File) || fileName != Path.GetFileName(File))
            {
                Log("GET /download/{0} -> 404", fileName);
                Reply(context, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
                return;
            }
            byte[] data = System.IO.File.ReadAllBytes(File);
            Log("GET /download/{0} -> {1} bytes", fileName, data.Length);
            Reply(context, 200, "application/octet-stream", data);
        }
        #endregion

        private static void Reply(HttpListenerContext context, int status, string type, byte[] data)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = type;
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.OutputStream.Close();
        }

        private static void Log(string format, params object[] args)
        {
            try { Console.WriteLine("[http " + DateTime.Now.ToString("HH:mm:ss") + "] " + string.Format(format, args)); }
            catch (IOException) { }
        }
    }
}
