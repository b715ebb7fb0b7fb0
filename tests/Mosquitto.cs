using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Stubs.Mqtt;

namespace Tests
{
    /// <summary>
    /// Test helper: a real mosquitto on a free 127.0.0.1 port (plus any extra config lines, e.g. a TLS
    /// listener), with an observer client (the Stubs.Mqtt client) that collects the messages of the
    /// subscribed topics. Stop kills the broker; Dispose stops it.
    /// </summary>
    public sealed class Mosquitto : IDisposable
    {
        readonly string configPath = Path.GetTempFileName();
        readonly BlockingCollection<KeyValuePair<string, string>> messages = new BlockingCollection<KeyValuePair<string, string>>();
        Process process;
        MqttConnection observer;

        public int Port { get; } = FreePort();

        public Mosquitto(string extraConfig = "")
        {
            File.WriteAllText(configPath, $"listener {Port} 127.0.0.1\nallow_anonymous true\nlog_dest none\n{extraConfig}\n");
            process = Process.Start(new ProcessStartInfo("/usr/sbin/mosquitto", "-c " + configPath) { UseShellExecute = false });
            for (var watch = Stopwatch.StartNew(); ; Thread.Sleep(50))
            {
                try
                {
                    observer = new MqttConnection("127.0.0.1", Port);
                    observer.MessageReceived += (topic, payload) => messages.Add(new KeyValuePair<string, string>(topic, Encoding.UTF8.GetString(payload)));
                    observer.Connect("observer" + Port, null, null, true, 60);
                    break;
                }
                catch (Exception) when (watch.ElapsedMilliseconds < 5000 && !process.HasExited) { }
            }
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Subscribe(string topicFilter) => observer.Subscribe(topicFilter);

        public void Publish(string topic, string payload) => observer.Publish(topic, Encoding.UTF8.GetBytes(payload));

        /// <summary>
        /// The payload of the next collected message on the topic; earlier messages on other topics are dropped.
        /// </summary>
        public string WaitFor(string topic, int timeoutMs = 5000)
        {
            for (var watch = Stopwatch.StartNew(); messages.TryTake(out var message, Math.Max(0, timeoutMs - (int)watch.ElapsedMilliseconds));)
                if (message.Key == topic) return message.Value;
            throw new TimeoutException("No message on " + topic);
        }

        public void Stop()
        {
            observer.Disconnect();
            if (!process.HasExited) process.Kill();
            process.WaitForExit();
        }

        public void Dispose()
        {
            Stop();
            File.Delete(configPath);
        }
    }
}
