// Stand-in for the package MQTT.Device.DotNet.SDK, only as TelleTra's WebAccess/SCADA page
// (SettingWAMQTT.cs) calls it. The SCADA server behind it is not rebuilt: the agent talks MQTT (the
// shared Stubs.Mqtt client) to the broker of options.MQTT (HostName, Port, Username, Password), by
// default a local mosquitto, with client id = ScadaId, TLS when UseSecure, keep-alive = Heartbeat.
// A failed or lost connection is retried every ReconnectInterval until Disconnect(). Topics, one set
// per ScadaId:
//   scada/{ScadaId}/config  out  UploadConfig: {"Action":"Update","Scada":{"Id":..,"AnalogTagList":[...],...}}
//   scada/{ScadaId}/data    out  SendData:     {"TagList":[{"DeviceId":..,"TagName":..,"Value":..}],"Timestamp":..}
//   scada/{ScadaId}/cmd     in   {"Type":"WriteValue","DeviceList":[{"Id":..,"TagList":[{"Name":..,"Value":..}]}]},
//                                {"Type":"TimeSync","UTCTime":"2024-01-01T00:00:00Z"}, {"Type":"ConfigAck"},
//                                {"Type":"NotificationCommand"}, {"Type":"HeartbeatCommand"}
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Stubs.Mqtt;
using MQTT.Device.DotNet.SDK.Model;

namespace MQTT.Device.DotNet.SDK
{
    public enum ActionType { Update, Delete }

    public enum MessageType { WriteValue, TimeSync, ConfigAck, NotificationCommand, HeartbeatCommand }

    public enum EdgeType { EdgeAgent }

    public enum ConnectType { Active }

    public enum Protocol { MQTT }

    public class EdgeAgent
    {
        static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
        // The notification and heartbeat commands carry nothing: their Message is null.
        static readonly Type[] CommandTypes = { typeof(WriteValueCommand), typeof(TimeSyncCommand), typeof(ConfigAck), null, null };
        MqttConnection mqtt;
        volatile bool stopped;

        readonly EdgeAgentOptions options;
        public event EventHandler<EdgeAgentConnectedEventArgs> Connected;
        public event EventHandler<DisconnectedEventArgs> Disconnected;
        public event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public EdgeAgent(EdgeAgentOptions options)
        {
            this.options = options;
        }

        public bool IsConnected => mqtt != null && mqtt.IsConnected;

        string Topic(string kind) => "scada/" + options.ScadaId + "/" + kind;

        /// <summary>Connects in the background; Connected or Disconnected tells the outcome.</summary>
        public void Connect()
        {
            stopped = false;
            new Thread(ConnectLoop) { IsBackground = true, Name = "EdgeAgent connect" }.Start();
        }

        void ConnectLoop()
        {
            while (!stopped)
            {
                var connection = new MqttConnection(options.MQTT.HostName, options.MQTT.Port) { UseTls = options.UseSecure };
                connection.MessageReceived += OnMessage;
                mqtt = connection;
                try
                {
                    connection.Connect(options.ScadaId, options.MQTT.Username, options.MQTT.Password, true, (ushort)(options.Heartbeat / 1000));
                    connection.Subscribe(Topic("cmd"));
                    connection.ConnectionLost += () => { if (mqtt == connection) OnConnectionLost(); };
                }
                catch (Exception)
                {
                    connection.Disconnect();
                    Disconnected?.Invoke(this, new DisconnectedEventArgs());
                    Thread.Sleep(options.ReconnectInterval);
                    continue;
                }
                if (stopped) connection.Disconnect();
                else Connected?.Invoke(this, new EdgeAgentConnectedEventArgs());
                return;
            }
        }

        void OnConnectionLost()
        {
            Disconnected?.Invoke(this, new DisconnectedEventArgs());
            if (!stopped) Connect();
        }

        public void Disconnect()
        {
            stopped = true;
            if (!IsConnected) return;
            mqtt.Disconnect();
            Disconnected?.Invoke(this, new DisconnectedEventArgs());
        }

        public Task<bool> UploadConfig(ActionType action, EdgeConfig edgeConfig)
            => Publish("config", new { Action = action.ToString(), edgeConfig.Scada });

        public Task<bool> SendData(EdgeData data) => Publish("data", data);

        Task<bool> Publish(string kind, object payload)
        {
            if (!IsConnected) return Task.FromResult(false);
            try
            {
                mqtt.Publish(Topic(kind), Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(payload, JsonSettings)));
                return Task.FromResult(true);
            }
            catch (Exception)
            {
                return Task.FromResult(false);   // the connection dropped meanwhile
            }
        }

        // A message on the command topic; one that is no command of this scheme throws, which the
        // client prints.
        void OnMessage(string topic, byte[] payload)
        {
            var json = JObject.Parse(Encoding.UTF8.GetString(payload));
            var type = json["Type"].ToObject<MessageType>();
            Type commandType = CommandTypes[(int)type];
            MessageReceived?.Invoke(this, new MessageReceivedEventArgs { Type = type, Message = commandType == null ? null : json.ToObject(commandType) });
        }
    }
}
