// Stand-in for the package WISEPaaS.DataHub.Edge.DotNet.SDK, only as TelleTra's DeviceOn/BI and
// WISE-PaaS/DataHub pages (SettingMPlus.cs, SettingDataHub.cs) call it. The cloud service behind it is
// not rebuilt: the agent talks MQTT (the shared Stubs.Mqtt client) to a broker, by default a local
// mosquitto. Broker = host and port of DCCS.APIUrl ("tcp://127.0.0.1:1883", "127.0.0.1:1883";
// port 1883 when none is given), client id = NodeId, user name = DCCS.CredentialKey, TLS when
// UseSecure, keep-alive = Heartbeat. Topics, one set per NodeId:
//   datahub/{NodeId}/config  out  UploadConfig: {"Action":"Delsert","Node":{"DeviceList":[...]}}
//   datahub/{NodeId}/data    out  SendData:     {"TagList":[{"DeviceId":..,"TagName":..,"Value":..}]}
//   datahub/{NodeId}/cmd     in   {"Type":"WriteValue","DeviceList":[{"TagList":[{"Name":..,"Value":..}]}]},
//                                 {"Type":"TimeSync","UTCTime":"2024-01-01T00:00:00Z"}, {"Type":"ConfigAck","Result":true}
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Stubs.Mqtt;
using WISEPaaS.DataHub.Edge.DotNet.SDK.Model;

namespace WISEPaaS.DataHub.Edge.DotNet.SDK
{
    public enum ActionType { Create, Update, Delete, Delsert }

    public enum MessageType { WriteValue, TimeSync, ConfigAck }

    public class EdgeAgent
    {
        static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
        static readonly Type[] CommandTypes = { typeof(WriteValueCommand), typeof(TimeSyncCommand), typeof(ConfigAck) };
        MqttConnection mqtt;
        volatile bool stopped;

        public EdgeAgentOptions Options;
        public event EventHandler<EdgeAgentConnectedEventArgs> Connected;
        public event EventHandler<DisconnectedEventArgs> Disconnected;
        public event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public EdgeAgent(EdgeAgentOptions options)
        {
            Options = options;
        }

        public bool IsConnected => mqtt != null && mqtt.IsConnected;

        string Topic(string kind) => "datahub/" + Options.NodeId + "/" + kind;

        /// <summary>Connects in the background; Connected or Disconnected tells the outcome.</summary>
        public void Connect()
        {
            stopped = false;
            new Thread(ConnectLoop) { IsBackground = true, Name = "EdgeAgent connect" }.Start();
        }

        void ConnectLoop()
        {
            while (true)
            {
                MqttConnection connection = null;
                try
                {
                    string url = Options.DCCS.APIUrl;
                    var uri = new Uri(url.Contains("://") ? url : "tcp://" + url);
                    connection = new MqttConnection(uri.Host, uri.IsDefaultPort ? 1883 : uri.Port) { UseTls = Options.UseSecure };
                    connection.MessageReceived += OnMessage;
                    mqtt = connection;
                    connection.Connect(Options.NodeId, Options.DCCS.CredentialKey, null, true, (ushort)(Options.Heartbeat / 1000));
                    connection.Subscribe(Topic("cmd"));
                    connection.ConnectionLost += () => { if (mqtt == connection) OnConnectionLost(); };
                }
                catch (Exception)
                {
                    connection?.Disconnect();
                    Disconnected?.Invoke(this, new DisconnectedEventArgs());
                    if (!Options.AutoReconnect || stopped) return;
                    Thread.Sleep(Options.ReconnectInterval);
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
            if (Options.AutoReconnect && !stopped) Connect();
        }

        public void Disconnect()
        {
            stopped = true;
            if (!IsConnected) return;
            mqtt.Disconnect();
            Disconnected?.Invoke(this, new DisconnectedEventArgs());
        }

        public Task<bool> UploadConfig(ActionType action, EdgeConfig edgeConfig)
            => Publish("config", new { Action = action.ToString(), edgeConfig.Node });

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
            MessageReceived?.Invoke(this, new MessageReceivedEventArgs { Type = type, Message = json.ToObject(CommandTypes[(int)type]) });
        }
    }
}
