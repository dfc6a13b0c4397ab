/*
 * Wraps one MQTT client connection for the device. ConnectServer stores the broker settings and
 * starts connecting in the background, and each successful connection subscribes to the device's
 * command topic. A disconnect starts a new connection attempt. Incoming payloads are decoded as
 * UTF-8 and handed to MessageReceivedEvent. SubscribeAsync and PublishAsync connect first when
 * there is no client or it is offline, and both report failure as false instead of throwing.
 */
using Atlas;
using Automation.Helper;
using MQTTnet;
using MQTTnet.Core;
using MQTTnet.Core.Client;
using MQTTnet.Core.Packets;
using MQTTnet.Core.Protocol;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace Automation
{
    public partial class MQTTHelper
    {
        public delegate void MessageReceived(string msg);
        /// <summary>
        /// Called with BeginInvoke, so the handler runs on a thread-pool thread and must marshal to
        /// the UI itself. BeginInvoke requires a single target, so assign one handler.
        /// </summary>
        public MessageReceived MessageReceivedEvent;

        IMqttClient mqttClient = null; //MQTT客户端
        string UserName;
        string PassWord;
        string IP;
        string Port;
        string ClientId = Guid.NewGuid().ToString();

        /// <summary>
        /// 客户端成功连接到Mqtt服务器后执行的方法
        /// </summary> 
        private void MqttClient_Connected(object sender, EventArgs e)
        {
            SimpleLog_sdk.CommunicateLog("已连接到MQTT服务器！");
            // Runs on the thread pool so the event handler returns at once. With deviceId "A100"
            // the topic is "Send_Command_A100", so PostHelper.deviceId must be set before
            // connecting.
            Task.Run(async () =>
            {             
                await SubscribeAsync(string.Format("Send_Command_{0}", PostHelper.deviceId));
            });
        }

        /// <summary>
        /// 客户端断开Mqtt服务器后执行的方法
        /// </summary> 
        private void MqttClient_Disconnected(object sender, EventArgs e)
        {
            SimpleLog_sdk.CommunicateLog("已断开MQTT连接！" + e.ToString());
            try
            {
                Task.Run(async () =>
                {
                    await ConnectMqttServerAsync();
                });
            }
            catch (Exception es)
            {
                SimpleLog_sdk.CommunicateLog("重连失败：" + es.Message);
            }
        }

        /// <summary>
        /// 客户端已经连接到Mqtt服务器，收到服务端发布的订阅消息后执行的方法
        /// </summary> 
        private void MqttClient_ApplicationMessageReceived(object sender, MqttApplicationMessageReceivedEventArgs e)
        {
            SimpleLog_sdk.ExceptionLog("接收到MQTT服务端消息：" + Encoding.UTF8.GetString(e.ApplicationMessage.Payload));
            string msg = Encoding.UTF8.GetString(e.ApplicationMessage.Payload);
            MessageReceivedEvent?.BeginInvoke(msg, null, null);
        }
        #region 订阅/发布主题方法
        /// <summary>  
        /// 订阅主题  
        /// </summary>  
        /// <param name="topic"></param>  
        /// <returns></returns>  
        public async Task<bool> SubscribeAsync(string topic)
        {
            bool res = false;
            if (mqttClient == null || !mqttClient.IsConnected)
            {
                // An exception from this connect call escapes SubscribeAsync because it sits
                // outside the try. A client that is still null afterwards fails inside the try and
                // returns false.
                await ConnectMqttServerAsync();
            }

            try
            {
                // QoS AtMostOnce delivers each message at most once, with no acknowledgement, so
                // messages can be lost.
                await mqttClient.SubscribeAsync(new List<TopicFilter>() { new TopicFilter(topic, MqttQualityOfServiceLevel.AtMostOnce) });

                res = true;
            }
            catch (Exception ex)
            {
                SimpleLog_sdk.ExceptionLog("订阅主题失败：" + ex.Message);
            }
            return res;
        }

        /// <summary>  
        /// 发布主题  
        /// </summary>  
        /// <param name="topic"></param>  
        /// <returns></returns>  
        public async Task<bool> PublishAsync(string topic, string content = "")
        {
            bool res = false;
            SimpleLog_sdk.CommunicateLog("开始发布主题：" + topic);
            try
            {
                // An empty topic is rejected before any connection attempt.
                if (string.IsNullOrEmpty(topic))
                {
                    SimpleLog_sdk.ExceptionLog("发布主题不能为空");
                    return res;
                }

                if (mqttClient == null || !mqttClient.IsConnected)
                {
                    await ConnectMqttServerAsync();
                }

                // The last argument is the retain flag, so the broker keeps no copy for later
                // subscribers. An omitted content sends an empty payload.
                MqttApplicationMessage appMsg = new MqttApplicationMessage(topic, Encoding.UTF8.GetBytes(content), MqttQualityOfServiceLevel.AtMostOnce, false);

                await mqttClient.PublishAsync(
                new MqttApplicationMessage[]
                    {
                        appMsg
                    }
                );

                SimpleLog_sdk.CommunicateLog("发布主题：" + topic);

                res = true;
            }
            catch (Exception ex)
            {
                SimpleLog_sdk.ExceptionLog("发布主题异常：" + ex.Message);
            }
            return res;
        }

        #endregion
        public void ConnectServer(string userName, string passWord, string ip, string port)
        {
            // An empty ip returns early and leaves previously stored settings untouched.
            if(string.IsNullOrEmpty(ip))
            {
                SimpleLog_sdk.ExceptionLog("服务器地址不能为空");
                return;
            }

            UserName = userName;
            PassWord = passWord;
            IP = ip;
            Port = port;

            // The connection is made in the background, so this returns before it is established.
            Task.Run(async () =>
            {
                await ConnectMqttServerAsync();
            });
        }
    }
}
