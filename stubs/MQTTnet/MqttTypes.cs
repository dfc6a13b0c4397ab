// Stand-in for the MQTTnet client library (MQTTnet 2.x API, which NuGet no longer serves for net48).
// Only the message types the program uses; the wire protocol is in MqttClient.cs.
using System;
using MQTTnet.Core.Protocol;

namespace MQTTnet.Core.Protocol
{
    /// <summary>服务质量：本替代库只收发 QoS 0</summary>
    public enum MqttQualityOfServiceLevel
    {
        AtMostOnce = 0
    }
}

namespace MQTTnet.Core.Packets
{
    /// <summary>订阅用的主题过滤器</summary>
    public class TopicFilter
    {
        public TopicFilter(string topic, MqttQualityOfServiceLevel qualityOfServiceLevel)
        {
            Topic = topic;
            QualityOfServiceLevel = qualityOfServiceLevel;
        }

        public string Topic { get; }
        public MqttQualityOfServiceLevel QualityOfServiceLevel { get; }
    }
}

namespace MQTTnet.Core
{
    /// <summary>一条应用消息（主题 + 内容）</summary>
    public class MqttApplicationMessage
    {
        public MqttApplicationMessage(string topic, byte[] payload, MqttQualityOfServiceLevel qualityOfServiceLevel, bool retain)
        {
            Topic = topic;
            Payload = payload ?? new byte[0];
            QualityOfServiceLevel = qualityOfServiceLevel;
            Retain = retain;
        }

        public string Topic { get; }
        public byte[] Payload { get; }
        public MqttQualityOfServiceLevel QualityOfServiceLevel { get; }
        public bool Retain { get; }
    }

    public class MqttApplicationMessageReceivedEventArgs : EventArgs
    {
        public MqttApplicationMessageReceivedEventArgs(MqttApplicationMessage applicationMessage)
        {
            ApplicationMessage = applicationMessage;
        }

        public MqttApplicationMessage ApplicationMessage { get; }
    }
}
