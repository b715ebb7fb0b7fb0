// Stand-in for the model classes of the package WISEPaaS.DataHub.Edge.DotNet.SDK, only the members
// that TelleTra's DeviceOn/BI and WISE-PaaS/DataHub pages use: the agent's options, the tag
// configuration and data it publishes as JSON, and the commands and event arguments it hands back.
using System;
using System.Collections.Generic;

namespace WISEPaaS.DataHub.Edge.DotNet.SDK.Model
{
    public class EdgeAgentOptions
    {
        public DCCSOptions DCCS;
        public bool AutoReconnect;
        public int ReconnectInterval;   // ms between attempts when AutoReconnect
        public string NodeId;
        public int Heartbeat;           // ms, used as the MQTT keep-alive
        public bool DataRecover;        // not done: data sent while disconnected is not kept
        public bool UseSecure;
    }

    public class DCCSOptions
    {
        public string CredentialKey;
        public string APIUrl;
    }

    public class EdgeAgentConnectedEventArgs : EventArgs { }

    public class DisconnectedEventArgs : EventArgs { }

    public class MessageReceivedEventArgs : EventArgs
    {
        public MessageType Type;
        public object Message;
    }

    public class EdgeConfig
    {
        public NodeConfig Node;

        public class NodeConfig
        {
            public List<DeviceConfig> DeviceList;
        }

        public class DeviceConfig
        {
            public string Id, Name, Type, Description;
            public List<AnalogTagConfig> AnalogTagList;
            public List<DiscreteTagConfig> DiscreteTagList;
            public List<TextTagConfig> TextTagList;
        }

        public class TagConfig
        {
            public string Name, Description;
            public bool ReadOnly;
            public int ArraySize;
        }

        public class AnalogTagConfig : TagConfig
        {
            public double SpanHigh, SpanLow;
            public string EngineerUnit;
            public int IntegerDisplayFormat, FractionDisplayFormat;
        }

        public class DiscreteTagConfig : TagConfig
        {
            public string State0, State1, State2, State3, State4, State5, State6, State7;
        }

        public class TextTagConfig : TagConfig { }
    }

    public class EdgeData
    {
        public List<Tag> TagList = new List<Tag>();

        public class Tag
        {
            public string DeviceId, TagName;
            public object Value;
        }
    }

    public class WriteValueCommand
    {
        public List<Device> DeviceList;

        public class Device
        {
            public List<Tag> TagList;
        }

        public class Tag
        {
            public string Name;
            public object Value;
        }
    }

    public class TimeSyncCommand
    {
        public DateTime UTCTime;
    }

    public class ConfigAck
    {
        public bool Result;
    }
}
