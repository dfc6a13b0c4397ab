/*
 * Connects the shared MQTT client to the broker using the IP, Port, ClientId, UserName and
 * PassWord of this partial class. The client is created and its events wired once, and a semaphore
 * lets only one connection attempt run at a time. On failure the error is logged and one delayed
 * retry is scheduled.
 */
using Atlas;
using MQTTnet;
using MQTTnet.Core.Client;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Automation
{
    public partial class MQTTHelper
    {
        // 连接失败后隔多久再连（毫秒）
        private const int RetryDelay = 10000;
        /// <summary>
        /// A concurrent caller waits, then finds IsConnected true and returns.
        /// </summary>
        private readonly SemaphoreSlim connectLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Is 1 while a retry is scheduled; Interlocked.Exchange lets only the first failure in
        /// that window schedule it, so three failing callers cause one retry after 10 s.
        /// </summary>
        private int retryPending;

        /// <summary>
        /// 用 ConnectServer 给的地址和账号连接 Mqtt 服务器；已连接则什么也不做。
        /// 连不上时记日志，隔 RetryDelay 再试，直到连上。
        /// </summary>
        public async Task ConnectMqttServerAsync()
        {
            await connectLock.WaitAsync();
            try
            {
                if (mqttClient == null)
                {
                    mqttClient = new MqttClientFactory().CreateMqttClient();
                    mqttClient.ApplicationMessageReceived += MqttClient_ApplicationMessageReceived;
                    mqttClient.Connected += MqttClient_Connected;
                    mqttClient.Disconnected += MqttClient_Disconnected;
                }
                if (mqttClient.IsConnected)
                    return;

                MqttClientOptions options = new MqttClientOptions
                {
                    Server = IP,
                    Port = string.IsNullOrEmpty(Port) ? 1883 : int.Parse(Port),
                    ClientId = ClientId,
                    UserName = UserName,
                    Password = PassWord
                };
                await mqttClient.ConnectAsync(options);
            }
            catch (Exception ex)
            {
                SimpleLog_sdk.CommunicateLog(string.Format("连接MQTT服务器{0}:{1}失败：{2}", IP, Port, ex.Message));
                if (Interlocked.Exchange(ref retryPending, 1) == 0)
                {
                    _ = Task.Delay(RetryDelay).ContinueWith(t =>
                    {
                        // Cleared before reconnecting so a failed retry can schedule the next one,
                        // which repeats until a connection succeeds.
                        Interlocked.Exchange(ref retryPending, 0);
                        return ConnectMqttServerAsync();
                    });
                }
            }
            finally
            {
                // Released in finally so the early return and the catch path free it too.
                connectLock.Release();
            }
        }
    }
}
