// Stand-in for SparkplugNode (Sparkplug B edge node) of the SparkplugNet package, used by MiteZo.
// Over the Stubs.Mqtt client to a real broker: Start connects with an NDEATH will, subscribes to NCMD and
// publishes NBIRTH; PublishBirthMetrics publishes NBIRTH, PublishMetrics NDATA; NCMD messages raise
// NodeCommandReceived; a lost connection raises OnDisconnected and is retried after the reconnect interval
// until Stop or the options' token is cancelled. Topics: spBv1.0/{group}/{NBIRTH|NDATA|NDEATH|NCMD}/{node}.
// Payload (JSON, UTF-8): {"timestamp":<ms since 1970 UTC>,"seq":<0..255>,"metrics":[{"name":..,"dataType":<Sparkplug B number>,"value":..}]}.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Serilog;
using SparkplugNet.Core.Node;
using SparkplugNet.VersionB.Data;
using Stubs.Mqtt;

namespace SparkplugNet.VersionB
{
    public class SparkplugNode
    {
        const ushort KeepAliveSeconds = 30;
        readonly object publishLock = new object();
        List<Metric> knownMetrics;
        SparkplugNodeOptions options;
        volatile MqttConnection mqtt;
        byte[] death;
        volatile bool stopped;
        int seq;

        public event Action OnDisconnected;
        public event Action<List<Metric>> NodeCommandReceived;
        public event Action<string> CertificateValidationResult;

        public bool IsConnected => mqtt?.IsConnected == true;

        /// <summary>
        /// The logger argument is ignored in this stub, whereas the SparkplugNet node writes its
        /// log through the ILogger it is given.
        /// </summary>
        public SparkplugNode(List<Metric> knownMetrics, ILogger logger)
        {
            this.knownMetrics = knownMetrics;
        }

        public Task Start(SparkplugNodeOptions nodeOptions)
        {
            options = nodeOptions;
            stopped = false;
            return Task.Run(() => Connect());
        }

        /// <summary>
        /// Publishes NDEATH (a clean disconnect does not send the will) and disconnects.
        /// </summary>
        public Task Stop()
        {
            stopped = true;
            MqttConnection connection = mqtt;
            if (connection != null && connection.IsConnected)
            {
                try { connection.Publish(Topic("NDEATH"), death); } catch (Exception) { }
                connection.Disconnect();
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// NBIRTH restarts the sequence at 0; the list given becomes the known metrics.
        /// </summary>
        public Task PublishBirthMetrics(List<Metric> metrics)
        {
            knownMetrics = metrics;
            return Run(() => Publish("NBIRTH", metrics));
        }

        public Task PublishMetrics(List<Metric> metrics) => Run(() => Publish("NDATA", metrics));

        void Connect()
        {
            var connection = new MqttConnection(options.BrokerAddress, options.Port)
            {
                UseTls = options.UseTls,
                SslProtocols = options.SslProtocols,
                ClientCertificatePath = options.ClientCertificatePath,
                ClientCertificatePassword = options.ClientCertificatePassword,
                VerifyServerCertificate = options.VerifyServerCertificate
            };
            connection.CertificateValidated += result => CertificateValidationResult?.Invoke(result);
            connection.MessageReceived += OnMessage;
            connection.ConnectionLost += OnConnectionLost;
            // The NDEATH payload carries no metrics here, while Sparkplug B puts a bdSeq metric in
            // both NDEATH and NBIRTH so that a host can pair them; this stub sends no bdSeq.
            death = Payload(0, new List<Metric>());
            connection.Connect(options.ClientId, options.UserName, options.Password, true, KeepAliveSeconds, Topic("NDEATH"), death);
            mqtt = connection;
            try
            {
                connection.Subscribe(Topic("NCMD"));
                Publish("NBIRTH", knownMetrics);
            }
            catch (Exception)
            {
                connection.Disconnect();
                throw;
            }
        }

        void OnConnectionLost()
        {
            OnDisconnected?.Invoke();
            Task.Run(async () =>
            {
                while (!stopped && !options.CancellationToken.IsCancellationRequested)
                {
                    try { await Task.Delay(options.ReconnectInterval, options.CancellationToken); }
                    catch (TaskCanceledException) { return; }
                    if (stopped || IsConnected) return;
                    try
                    {
                        Connect();
                        if (stopped) mqtt.Disconnect();
                        return;
                    }
                    catch (Exception) { }
                }
            });
        }

        void OnMessage(string topic, byte[] payload)
        {
            if (topic != Topic("NCMD")) return;
            var metrics = new List<Metric>();
            foreach (JObject item in JObject.Parse(Encoding.UTF8.GetString(payload))["metrics"])
            {
                var metric = new Metric { Name = (string)item["name"], DataType = (uint)item["dataType"] };
                metric.Value = item["value"];
                metrics.Add(metric);
            }
            NodeCommandReceived?.Invoke(metrics);
        }

        void Publish(string type, List<Metric> metrics)
        {
            MqttConnection connection = mqtt ?? throw new InvalidOperationException("The node is not started");
            lock (publishLock)
            {
                if (type == "NBIRTH") seq = 0;
                connection.Publish(Topic(type), Payload(seq, metrics));
                seq = (seq + 1) % 256;
            }
        }

        string Topic(string type) => "spBv1.0/" + options.GroupIdentifier + "/" + type + "/" + options.EdgeNodeIdentifier;

        /// <summary>
        /// Payloads are JSON text in this stub, unlike SparkplugNet and the Sparkplug B
        /// specification, which encode them as Protocol Buffers messages, so a peer that expects
        /// that encoding cannot read them.
        /// </summary>
        static byte[] Payload(int seq, List<Metric> metrics)
        {
            var payload = new JObject
            {
                ["timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                ["seq"] = seq,
                ["metrics"] = new JArray(metrics.ToArray().Select(m => new JObject { ["name"] = m.Name, ["dataType"] = m.DataType, ["value"] = m.Value }))
            };
            return Encoding.UTF8.GetBytes(payload.ToString(Newtonsoft.Json.Formatting.None));
        }

        static Task Run(Action action)
        {
            try
            {
                action();
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                return Task.FromException(e);
            }
        }
    }
}
