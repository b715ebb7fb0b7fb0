// Stand-in for the model classes of the package MQTT.Device.DotNet.SDK, only the members that
// TelleTra's WebAccess/SCADA page uses: the agent's options, the SCADA and tag configuration and the
// data it publishes as JSON, and the commands and event arguments it hands back.
using System;
using System.Collections.Generic;

namespace MQTT.Device.DotNet.SDK.Model
{
    public class EdgeAgentOptions
    {
        public int ReconnectInterval;   // ms between connection attempts
        public string ScadaId;
        public EdgeType Type;
        public int Heartbeat;           // ms, used as the MQTT keep-alive
        public bool DataRecover;        // not done: data sent while disconnected is not kept
        public ConnectType ConnectType;
        public bool UseSecure;
        public MQTTOptions MQTT;
    }

    public class MQTTOptions
    {
        public string HostName;
        public int Port;
        public string Username, Password;
        public Protocol ProtocolType;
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
        public ScadaConfig Scada;

        public class ScadaConfig
        {
            public string Id, Description;
            public int PortNumber, HeartBeat, BackupDeviceId;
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
            public bool NeedLog, AlarmEnable;
            public double SpanHigh, SpanLow;
            public string EngineerUnit, DisplayFormat;
            public int HHPriority, HighPriority, LowPriority, LLPriority;
            public double HHAlarmLimit, HighAlarmLimit, LowAlarmLimit, LLAlarmLimit;
        }

        public class DiscreteTagConfig : TagConfig
        {
            public bool AlarmEnable;
            public string State0, State1, State2, State3, State4, State5, State6, State7;
            public int State0AlarmPriority, State1AlarmPriority, State2AlarmPriority, State3AlarmPriority,
                       State4AlarmPriority, State5AlarmPriority, State6AlarmPriority, State7AlarmPriority;
        }

        public class TextTagConfig : TagConfig { }
    }

    public class EdgeData
    {
        public List<Tag> TagList = new List<Tag>();
        public DateTime Timestamp;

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
            public string Id;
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

    public class ConfigAck { }
}
