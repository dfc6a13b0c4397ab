/*
 * Sends the device's HTTP requests to two services. Platform calls (PostPlatform, PostDeviceInfo,
 * PostHeart) first fetch the server time, then post a JSON body holding deviceId, that time and an
 * AES value of the two; deviceId must be set beforehand. Billing calls go through PostConsume,
 * which signs a request struct's fields with SHA-1 over a sorted key=value string and posts them
 * as a form. Post performs the raw JSON POST, and the nested classes mirror the JSON replies.
 */
using Automation;using Automation.Helper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace Automation
{
    public class PostHelper
    {

        //当前设备序列号
        public static string deviceId = "";
        //AES加密Key
        public static string key = "<AES_KEY>";
        //AES加密偏移量
        public static string offSet = "<AES_IV>";

        public class TimeResult
        {
            //"{\"code\":10000,\"status\":true,\"msg\":\"请求成功\",\"data\":{\"time\":1620011879}}";
            public int code { get; set; }
            public bool status { get; set; }
            public string msg { get; set; }
            public Time data { get; set; }
        }

        public class Time
        {
            public long time { get; set; }
        }

        public class LinkResult
        {
            public string code { get; set; }
            public bool status { get; set; }
            public string msg { get; set; }
            public Link data { get; set; }
        }

        public class Link
        {
            public string link_info { get; set; }
        }

     

        /// <summary>
        /// The config value wins; the fallback applies only when the lookup returns null. url is
        /// declared before the endpoint fields because static initializers run in text order.
        /// Placed later, url would still be null there and each endpoint would start with "/api".
        /// </summary>
        private static string url = ZenteTo.FileHelp.AppConfigHelp.GetConfigValue("PlatformUrl") ?? "https://cloud-service.example";
        public static string urlUploadStatus = string.Format("{0}/api/product.upload_info/uploadStatus", url);
        public static string urlGetServerTime = string.Format("{0}/api/product.obtain/getServerTime", url);
        public static string urlAttributeInfo = string.Format("{0}/api/product.upload_info/attributeInfo", url);
        public static string urlGetMqttServer = string.Format("{0}/api/product.upload_info/getMqttServer", url);
        public static string urlEquipmentInfo = string.Format("{0}/api/product.upload_info/equipmentInfo", url);
        /// <summary>
        /// The billing endpoint has its own config key and is not built from url.
        /// </summary>
        public static string urlRegister = ZenteTo.FileHelp.AppConfigHelp.GetConfigValue("RegisterUrl") ?? "https://update-service.example/api/apiservice/apiroute";

        public class ConnectParam
        {
            public string url { get; set; }
            public string port { get; set; }
            public string username { get; set; }
            public string password { get; set; }
        }
   

        public class ParamSettings
        {
            public string deviceId { get; set; }
            public string gmtCreate { get; set; }
            public string encryption { get; set; }
            public string message_sign { get; set; }
            public Dictionary<string, string> Command { get; set; }
        }

        /// <summary>
        /// Billing request layouts. PostConsume reads their public fields by reflection, so field
        /// names become the posted form keys and every field needs a non-null value.
        /// </summary>
        public struct AddBalerConsume
        {
            public string appId;
            public string timestamp;
            public string signature;
            public string fun;
            public string requestType;
            public string enc;
            public string sn;
        }

        public struct DecBalerConsume
        {
            public string appId;
            public string timestamp;
            public string signature;

            public string fun;
            public string requestType;
            public string num;
            public string sn;
        }

        public class ConsumeReturn
        {
            public string Success { get; set; }
            public int ResultCode { get; set; }
            public string Reason { get; set; }
            public Data data { get; set; }

        }

        public class Data
        {
            public int num { get; set; }
        }

        public struct checkBalerControl
        {
            public string appId;
            public string timestamp;
            public string signature;

            public string fun;
            public string requestType;
            public string sn;
        }

        public class checkBalerStatus
        {
            public string Success { get; set; }
            public int ResultCode { get; set; }
            public string Reason { get; set; }
            public StatusData data { get; set; }

        }

        public class StatusData
        {
            public int status { get; set; }
        }

        public static string appID = "<APP_ID>";
        public static string appKey = "<APP_KEY>";

        /// <summary>
        /// An instance initializer, so constructing a PostHelper performs a blocking POST for the
        /// server time.
        /// </summary>
        private string val = PostHelper.Post(PostHelper.urlGetServerTime, "");

        /// <summary>
        /// 发送平台信息
        /// </summary>
        /// <param name="url"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public static string PostPlatform(string url, string content)
        {
            string val = "";

            //生成uploadStatus的content
            JObject cont = new JObject();
            cont.Add("deviceId", deviceId);
            // GetTime is a separate request, so each platform call makes two round trips.
            string time = GetTime();
            cont.Add("gmtCreate", time);
            // The AES input is deviceId followed directly by the timestamp: "A100" + "1620011879"
            // gives "A1001620011879".
            cont.Add("encryption", Encryption.AesEncrypt(deviceId + time, key, offSet));
            if (!string.IsNullOrEmpty(content))
            {
                // content must be a JSON object; an array or invalid text makes JObject.Parse
                // throw before anything is sent.
                JObject data = JObject.Parse(content);
                cont.Add("items", data);
            }
            val = PostHelper.Post(url, JsonConvert.SerializeObject(cont));
            return val;
        }

        /// <summary>
        /// 发送设备信息
        /// </summary>
        /// <param name="url"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public static string PostDeviceInfo(string url, string content)
        {
            string val = "";

            //生成uploadStatus的content
            JObject cont = new JObject();
            cont.Add("deviceId", deviceId);
            string time = GetTime();
            cont.Add("gmtCreate", time);
            cont.Add("encryption", Encryption.AesEncrypt(deviceId + time, key, offSet));
            if (!string.IsNullOrEmpty(content))
            {
                JObject data = JObject.Parse(content);
                // Same body as PostPlatform except that the payload key is EquipmentInfo.
                cont.Add("EquipmentInfo", data);
            }
            val = PostHelper.Post(url, JsonConvert.SerializeObject(cont));
            return val;
        }

        /// <summary>
        /// 发送设备心跳
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public static string PostHeart(string status)
        {
            string val = "";
            //生成uploadStatus的content
            JObject cont = new JObject();
            cont.Add("deviceId", deviceId);
            string time = GetTime();
            cont.Add("gmtCreate", time);
            cont.Add("encryption", Encryption.AesEncrypt(deviceId + time, key, offSet));
            // The status string is sent as is, with no payload section.
            cont.Add("status", status);
            val = PostHelper.Post(urlUploadStatus, JsonConvert.SerializeObject(cont));
            return val;
        }

        private static string GetTime()
        {
            string val = PostHelper.Post(urlGetServerTime, "");
            PostHelper.TimeResult timeResult = JsonConvert.DeserializeObject<PostHelper.TimeResult>(val);
            // Returns the server's time value as text, e.g. 1620011879 becomes "1620011879". A
            // reply without data throws NullReferenceException here.
            return timeResult.data.time.ToString();
        }

        /// <summary>
        /// 多个参数SHA加密
        /// </summary>
        /// <param name="str1"></param>
        /// <param name="str2"></param>
        /// <param name="str3"></param>
        /// <param name="str4"></param>
        /// <param name="str5"></param>
        /// <param name="str6"></param>
        /// <param name="str7"></param>
        /// <param name="str8"></param>
        /// <param name="str9"></param>
        /// <param name="str10"></param>
        /// <returns></returns>
        public static string SHA(string str1, string str2, string str3, string str4, string str5, string str6, string str7, string str8, string str9, string str10)
        {
            // The values are joined with "&" in argument order, and the hash keeps SHA1's
            // uppercase hex.
            string _SHA = string.Format("{0}&{1}&{2}&{3}&{4}&{5}&{6}&{7}&{8}&{9}", str1, str2, str3, str4, str5, str6, str7, str8, str9, str10);
            return SHA1(_SHA, Encoding.UTF8);
        }

        /// <summary>
        /// 对传入的字符串加密
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static string SHA(string content)
        {
            // Unlike the ten-argument overload, this one lowercases the hash; PostConsume signs
            // with it.
            return SHA1(content, Encoding.UTF8).ToLower();//小写
        }

        /// <summary>
        /// 计费服务的请求（decBalerConsume、checkBalerControl、AddBalerConsume）：按规则签名，字段以表单 POST 到 urlRegister，返回回复
        /// </summary>
        public static string PostConsume(object t)
        {
            //按规则组合
            IDictionary<string, string> bind = new SortedDictionary<string, string>();
            // appKey takes the signature field's place in the signed text, so the key is signed
            // but never posted. For checkBalerControl the signed text is
            // appId=…&appKey=…&fun=…&requestType=…&sn=…&timestamp=…
            foreach (FieldInfo f in t.GetType().GetFields())
            {
                if (f.Name == "signature")
                {
                    bind.Add("appKey", appKey);
                    continue;
                }
                // A null field value throws here, and the caller's catch then handles it with no UI
                // change.
                bind.Add(f.Name, f.GetValue(t).ToString());
            }
            //获取sign
            t.GetType().GetField("signature").SetValue(t, SHA(GetSignContent(bind)));
            // t is a boxed copy of the caller's struct, and the SetValue above changes that box.
            // The loop below posts the new signature, while the caller's own variable keeps its
            // old value.
            NameValueCollection values = new NameValueCollection();
            //赋值
            foreach (FieldInfo f in t.GetType().GetFields())
            {
                values.Add(f.Name, f.GetValue(t).ToString());
            }
            WebClient client = new WebClient();
            // These ServicePointManager settings apply to the whole process and affect every later
            // request, not just this client.
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            // Default._DefaultLanguage is filled by Default.ReadDefaultLanguage, which has to run
            // first for this header to carry a language.
            client.Headers.Add("language", Default._DefaultLanguage);
            // UploadValues sends the fields URL-encoded as a form and throws WebException on a
            // failed request. The reply bytes are decoded as UTF-8.
            byte[] bytes = client.UploadValues(urlRegister, "POST", values);
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// 生成排序字符串（排序需要签名的部分，加&连起来）
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static string GetSignContent(IDictionary<string, string> parameters)
        {
            // 第一步：把字典按Key的字母顺序排序
            IDictionary<string, string> sortedParams = new SortedDictionary<string, string>(parameters);
            IEnumerator<KeyValuePair<string, string>> dem = sortedParams.GetEnumerator();

            // 第二步：把所有参数名和参数值串在一起
            StringBuilder query = new StringBuilder("");

            // {b=2, a=1} gives "a=1&b=2&", and the final Substring trims it to "a=1&b=2". With no
            // non-empty key the builder stays empty and Substring(0, -1) throws
            // ArgumentOutOfRangeException.
            while (dem.MoveNext())
            {
                string key = dem.Current.Key;
                string value = dem.Current.Value;
                // Entries with an empty key are dropped, and values are appended raw with no
                // encoding.
                if (!string.IsNullOrEmpty(key))
                {
                    query.Append(key).Append("=").Append(value).Append("&");
                }
            }
            //去掉多余的‘&’
            return query.ToString().Substring(0, query.Length - 1);
        }

        /// <summary>
        /// SHA1加密
        /// </summary>
        /// <param name="content">需要加密字符串</param>
        /// <param name="encode">指定加密编码</param>
        /// <returns>返回40位大写字符串</returns>
        public static string SHA1(string content, Encoding encode)
        {
            try
            {
                SHA1 sha1 = new SHA1CryptoServiceProvider();
                byte[] bytes_in = encode.GetBytes(content);
                byte[] bytes_out = sha1.ComputeHash(bytes_in);
                sha1.Dispose();
                // BitConverter gives dash-separated pairs like "A9-4A-…"; removing the dashes
                // leaves 40 uppercase hex characters.
                string result = BitConverter.ToString(bytes_out);
                result = result.Replace("-", "");
                return result;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception carrying only the message text.
                throw new Exception("SHA加密出错：" + ex.Message);
            }
        }

        //POST
        public static string Post(string url, string content)
        {
            string result = "";
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            req.KeepAlive = false;
            // HTTP/1.0 without keep-alive opens a new connection for each call.
            req.ProtocolVersion = System.Net.HttpVersion.Version10;
            req.Method = "POST";
            req.ContentType = "application/json-patch+json";
            req.Accept = "text/plain";

            //创建输入流
            byte[] data = Encoding.UTF8.GetBytes(content);
            // ContentLength counts UTF-8 bytes, not characters: "请求" is 2 characters but 6 bytes.
            req.ContentLength = data.Length;
            using (Stream reqStream = req.GetRequestStream())
            {
                reqStream.Write(data, 0, data.Length);
                reqStream.Close();
            }
            //发送请求并获取相应回应数据
            HttpWebResponse response = (HttpWebResponse)req.GetResponse();
            //直到request.GetResponse()程序才开始向目标网页发送Post请求
            Stream stream = response.GetResponseStream();
            // The reply is decoded as UTF-8 whatever charset the server declares. A non-success
            // status makes GetResponse throw WebException before this point.
            using (StreamReader sr = new StreamReader(stream, Encoding.UTF8))
            {
                result = sr.ReadToEnd();
            }
            return result;
        }

        /// <summary>
        /// 获取当前时间戳
        /// </summary>
        /// <param name="now"></param>
        /// <returns></returns>
        public static string GetTimeStamp(DateTime now)
        {
            // TimeZone.ToLocalTime treats the unspecified epoch as UTC, so startTime is the epoch
            // in local time. now must therefore be a local time such as DateTime.Now.
            DateTime startTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            long timeStamp = (long)(now - startTime).TotalMilliseconds;
            // Keeps the first 10 of the 13 millisecond digits, which are the whole seconds:
            // 1620011879123 gives "1620011879".
            return timeStamp.ToString().Substring(0, 10);
        }
    }
}
