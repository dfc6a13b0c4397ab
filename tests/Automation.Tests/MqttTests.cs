/*
 * Starts a mosquitto broker on a free loopback port, with one user in a password file, and
 * connects both MQTTHelper and an MQTTnet client to it. It then checks both directions. A command
 * the client publishes on Send_Command_<deviceId> must reach the helper's MessageReceivedEvent. A
 * status the helper publishes on Receive_Status_<deviceId> must reach the client. The broker is
 * killed and its directory removed whether the test passes or fails.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet;
using MQTTnet.Core;
using MQTTnet.Core.Client;
using MQTTnet.Core.Packets;
using MQTTnet.Core.Protocol;
using Xunit;

namespace Automation.Tests
{
    /// <summary>
    /// Remote settings over MQTT: MQTTHelper against Debian's mosquitto, started here on a free
    /// port with a password file, and a second client of the MQTTnet stand-in on the other side.
    /// The helper subscribes to Send_Command_&lt;PostHelper.deviceId&gt;, a static: tests that set it share
    /// the collection "PostHelper" so they don't run at the same time.
    /// </summary>
    [Collection("PostHelper")]
    public class MqttTests
    {
        [Fact]
        public async Task HelperGetsItsCommandTopicAndPublishAsyncPublishes()
        {
            // One directory per run holds the password file and the config, so two runs never
            // share files.
            string dir = Path.Combine(Path.GetTempPath(), "mqtt-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            int port = FreePort();
            string passwd = Path.Combine(dir, "passwd");
            // -c creates the file and -b takes the password from the command line. WaitForExit
            // ensures the file exists before the broker reads it.
            Process.Start("mosquitto_passwd", string.Format("-b -c \"{0}\" tester secret", passwd)).WaitForExit();
            string conf = Path.Combine(dir, "mosquitto.conf");
            File.WriteAllText(conf, string.Format("listener {0} 127.0.0.1\nallow_anonymous false\npassword_file {1}\n", port, passwd));
            Process broker = Process.Start(new ProcessStartInfo("mosquitto", "-c \"" + conf + "\"") { UseShellExecute = false });
            IMqttClient peer = new MqttClientFactory().CreateMqttClient();
            try
            {
                // The broker binds the port some time after it starts, so the test waits until
                // connections are accepted.
                WaitForPort(port);
                // Set before ConnectServer, because the helper's command topic is built from it.
                PostHelper.deviceId = "MQTT-TEST-01";
                var received = new TaskCompletionSource<string>();
                var helper = new MQTTHelper();
                // TrySetResult ignores repeats, since the retry loop below may deliver the command
                // more than once.
                helper.MessageReceivedEvent += msg => received.TrySetResult(msg);
                helper.ConnectServer("tester", "secret", "127.0.0.1", port.ToString());

                var published = new TaskCompletionSource<MqttApplicationMessage>();
                peer.ApplicationMessageReceived += (s, e) => published.TrySetResult(e.ApplicationMessage);
                await peer.ConnectAsync(new MqttClientOptions { Server = "127.0.0.1", Port = port, ClientId = "peer", UserName = "tester", Password = "secret" });
                // With AtMostOnce the broker stores nothing for this client, so the subscription
                // must be in place before the helper publishes.
                await peer.SubscribeAsync(new List<TopicFilter> { new TopicFilter("Receive_Status_MQTT-TEST-01", MqttQualityOfServiceLevel.AtMostOnce) });

                // The helper subscribes once its connection is up: send until its callback has the message.
                string command = "{\"deviceId\":\"MQTT-TEST-01\",\"Command\":{\"BagLength\":\"420\"}}";
                // At most 50 tries of about 200 ms each, roughly 10 s, before the assert below
                // reports a failure.
                for (int i = 0; i < 50 && !received.Task.IsCompleted; i++)
                {
                    await peer.PublishAsync(new[] { new MqttApplicationMessage("Send_Command_MQTT-TEST-01", Encoding.UTF8.GetBytes(command), MqttQualityOfServiceLevel.AtMostOnce, false) });
                    await Task.WhenAny(received.Task, Task.Delay(200));
                }
                Assert.True(received.Task.IsCompleted, "MQTTHelper did not hand on the command");
                Assert.Equal(command, await received.Task);

                // PublishAsync returns true once the message has been sent.
                Assert.True(await helper.PublishAsync("Receive_Status_MQTT-TEST-01", "{\"status\":\"运行\"}"));
                // The 5 s delay bounds the wait; if the delay ends first, WhenAny returns it and
                // the Same check fails.
                Assert.Same(published.Task, await Task.WhenAny(published.Task, Task.Delay(5000)));
                MqttApplicationMessage message = await published.Task;
                Assert.Equal("Receive_Status_MQTT-TEST-01", message.Topic);
                Assert.Equal("{\"status\":\"运行\"}", Encoding.UTF8.GetString(message.Payload));
                await peer.DisconnectAsync();
            }
            finally
            {
                // Kill and WaitForExit end the broker before Delete runs, so no open file is left
                // in the directory.
                broker.Kill();
                broker.WaitForExit();
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Binding port 0 makes the system pick an unused port; stopping the listener frees it so
        /// mosquitto can bind it.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void WaitForPort(int port)
        {
            // 50 tries with 100 ms after each refusal: about 5 s before the TimeoutException.
            for (int i = 0; i < 50; i++)
            {
                try
                {
                    // Only whether the connect succeeds matters, so the client is closed at once.
                    using (new TcpClient("127.0.0.1", port))
                        return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new TimeoutException("mosquitto did not start on port " + port);
        }
    }
}
