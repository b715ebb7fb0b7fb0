// Stand-in: a small MQTT 3.1.1 client written for this project, because no MQTT client package loads
// on net48 here. Used by the stand-ins of SparkplugNet, WISEPaaS.DataHub.Edge.DotNet.SDK and
// MQTT.Device.DotNet.SDK. It does TCP (optionally TLS), CONNECT/CONNACK with an optional will,
// PUBLISH QoS 0 both ways, SUBSCRIBE QoS 0 (a refused one throws), PINGREQ within the keep-alive and
// DISCONNECT; a receive thread hands each incoming message and the loss of the connection (also a broker
// silent for 1.5 keep-alive periods) to the caller.
using System;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace Stubs.Mqtt
{
    public sealed class MqttConnection
    {
        const int ReplyTimeoutMs = 10000;
        readonly string host;
        readonly int port;
        readonly object writeLock = new object();
        readonly object subscribeLock = new object();
        readonly AutoResetEvent subAck = new AutoResetEvent(false);
        TcpClient tcp;
        volatile Stream stream;
        Timer pingTimer;
        ushort packetId;
        byte subAckCode;

        public bool UseTls;
        public SslProtocols SslProtocols;
        public string ClientCertificatePath;
        public string ClientCertificatePassword;
        public bool VerifyServerCertificate;
        public event Action<string> CertificateValidated;
        public event Action<string, byte[]> MessageReceived;
        public event Action ConnectionLost;

        public bool IsConnected => stream != null;

        public MqttConnection(string host, int port)
        {
            this.host = host;
            this.port = port;
        }

        public void Connect(string clientId, string userName, string password, bool cleanSession, ushort keepAliveSeconds,
                            string willTopic = null, byte[] willPayload = null, bool willRetain = false)
        {
            if (IsConnected) throw new InvalidOperationException("Already connected");
            var client = new TcpClient();
            Stream s;
            try
            {
                client.Connect(host, port);
                client.ReceiveTimeout = ReplyTimeoutMs;
                s = client.GetStream();
                if (UseTls)
                {
                    var ssl = new SslStream(s, false, CheckServerCertificate);
                    var certs = new X509CertificateCollection();
                    if (!string.IsNullOrEmpty(ClientCertificatePath))
                        certs.Add(new X509Certificate2(ClientCertificatePath, ClientCertificatePassword));
                    ssl.AuthenticateAsClient(host, certs, SslProtocols, false);
                    s = ssl;
                }

                bool hasUser = !string.IsNullOrEmpty(userName), hasPassword = hasUser && password != null;
                var body = new MemoryStream();
                WriteString(body, Encoding.UTF8.GetBytes("MQTT"));
                body.WriteByte(4);
                body.WriteByte((byte)((cleanSession ? 0x02 : 0) | (willTopic != null ? 0x04 | (willRetain ? 0x20 : 0) : 0)
                                      | (hasPassword ? 0x40 : 0) | (hasUser ? 0x80 : 0)));
                body.WriteByte((byte)(keepAliveSeconds >> 8));
                body.WriteByte((byte)keepAliveSeconds);
                WriteString(body, Encoding.UTF8.GetBytes(clientId ?? ""));
                if (willTopic != null)
                {
                    WriteString(body, Encoding.UTF8.GetBytes(willTopic));
                    WriteString(body, willPayload ?? new byte[0]);
                }
                if (hasUser) WriteString(body, Encoding.UTF8.GetBytes(userName));
                if (hasPassword) WriteString(body, Encoding.UTF8.GetBytes(password));
                WritePacket(s, 0x10, body.ToArray());

                byte[] connack = ReadPacket(s, out byte header);
                if ((header >> 4) != 2 || connack.Length != 2) throw new IOException("No CONNACK from the broker");
                if (connack[1] != 0) throw new InvalidOperationException("Connection refused, CONNACK return code " + connack[1]);
                client.ReceiveTimeout = keepAliveSeconds * 1500;   // 0 (no keep-alive): none
            }
            catch
            {
                client.Close();
                throw;
            }

            lock (writeLock)
            {
                tcp = client;
                stream = s;
                if (keepAliveSeconds > 0)
                    pingTimer = new Timer(_ => Ping(s), null, keepAliveSeconds * 500, keepAliveSeconds * 500);
            }
            new Thread(() => ReceiveLoop(s)) { IsBackground = true, Name = "MQTT receive" }.Start();
        }

        public void Publish(string topic, byte[] payload, bool retain = false)
        {
            var body = new MemoryStream();
            WriteString(body, Encoding.UTF8.GetBytes(topic));
            body.Write(payload ?? new byte[0], 0, payload?.Length ?? 0);
            // Always sends at QoS 0, with no packet id, so the broker sends no PUBACK. MQTT 3.1.1
            // also allows QoS 1 and 2, which this client never uses.
            Send(retain ? (byte)0x31 : (byte)0x30, body.ToArray());
        }

        /// <summary>
        /// Waits for the SUBACK, so messages published to the topic after this returns reach the caller.
        /// </summary>
        public void Subscribe(string topic)
        {
            lock (subscribeLock)
            {
                var body = new MemoryStream();
                packetId = (ushort)(packetId % ushort.MaxValue + 1);
                body.WriteByte((byte)(packetId >> 8));
                body.WriteByte((byte)packetId);
                WriteString(body, Encoding.UTF8.GetBytes(topic));
                // The requested QoS byte is always 0. MQTT 3.1.1 lets a subscriber ask for QoS 1
                // or 2, which this client never does, so the broker delivers each message to it at
                // most once.
                body.WriteByte(0);
                subAck.Reset();
                Send(0x82, body.ToArray());
                if (!subAck.WaitOne(ReplyTimeoutMs) || !IsConnected) throw new IOException("No SUBACK for " + topic);
                if (subAckCode == 0x80) throw new InvalidOperationException("Subscription refused for " + topic);
            }
        }

        public void Disconnect()
        {
            lock (writeLock)
            {
                if (stream == null) return;
                try { WritePacket(stream, 0xE0, new byte[0]); } catch (Exception) { }
                Close();
            }
        }

        void Send(byte header, byte[] body)
        {
            lock (writeLock)
            {
                if (stream == null) throw new InvalidOperationException("Not connected");
                WritePacket(stream, header, body);
            }
        }

        void Ping(Stream s)
        {
            lock (writeLock)
            {
                if (stream != s) return;
                // A failed write closes the socket, so the receive thread reports the loss.
                try { WritePacket(s, 0xC0, new byte[0]); } catch (Exception) { tcp.Close(); }
            }
        }

        void ReceiveLoop(Stream s)
        {
            try
            {
                while (true)
                {
                    byte[] body = ReadPacket(s, out byte header);
                    // Packet types other than SUBACK and PUBLISH, such as PINGRESP, are read and
                    // dropped. A missing PINGRESP is noticed only when the receive timeout set
                    // after CONNACK expires.
                    if ((header >> 4) == 9)
                    {
                        subAckCode = body[2];
                        subAck.Set();
                    }
                    if ((header >> 4) != 3) continue;
                    int topicLength = (body[0] << 8) | body[1];
                    string topic = Encoding.UTF8.GetString(body, 2, topicLength);
                    // QoS 1 and 2 messages carry a packet id after the topic.
                    int start = 2 + topicLength + (((header >> 1) & 3) > 0 ? 2 : 0);
                    byte[] payload = new byte[body.Length - start];
                    Array.Copy(body, start, payload, 0, payload.Length);
                    // A QoS 1 or 2 message is handed to the caller but never acknowledged. MQTT
                    // 3.1.1 expects the receiver to answer with PUBACK or PUBREC, which this
                    // client never sends.
                    try { MessageReceived?.Invoke(topic, payload); }
                    catch (Exception e) { Console.Error.WriteLine(e); }
                }
            }
            catch (Exception) { }
            bool lost;
            lock (writeLock)
            {
                lost = stream == s;
                if (lost) Close();
            }
            subAck.Set();
            if (lost) ConnectionLost?.Invoke();
        }

        void Close()
        {
            pingTimer?.Dispose();
            pingTimer = null;
            stream = null;
            tcp.Close();
        }

        bool CheckServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            bool ok = errors == SslPolicyErrors.None;
            CertificateValidated?.Invoke(ok ? "Server certificate valid: " + certificate?.Subject
                : "Server certificate not valid (" + errors + ")" + (VerifyServerCertificate ? ", refused" : ", accepted without verification"));
            return ok || !VerifyServerCertificate;
        }

        static void WriteString(Stream body, byte[] data)
        {
            body.WriteByte((byte)(data.Length >> 8));
            body.WriteByte((byte)data.Length);
            body.Write(data, 0, data.Length);
        }

        static void WritePacket(Stream s, byte header, byte[] body)
        {
            var packet = new MemoryStream();
            packet.WriteByte(header);
            int length = body.Length;
            do
            {
                byte digit = (byte)(length % 128);
                length /= 128;
                packet.WriteByte(length > 0 ? (byte)(digit | 0x80) : digit);
            } while (length > 0);
            packet.Write(body, 0, body.Length);
            s.Write(packet.ToArray(), 0, (int)packet.Length);
            s.Flush();
        }

        static byte[] ReadPacket(Stream s, out byte header)
        {
            header = ReadBytes(s, 1)[0];
            int length = 0, shift = 0;
            byte digit;
            do
            {
                digit = ReadBytes(s, 1)[0];
                length |= (digit & 0x7F) << shift;
                shift += 7;
            } while ((digit & 0x80) != 0);
            return ReadBytes(s, length);
        }

        static byte[] ReadBytes(Stream s, int count)
        {
            byte[] data = new byte[count];
            for (int read = 0; read < count;)
            {
                int n = s.Read(data, read, count - read);
                if (n <= 0) throw new EndOfStreamException("Connection closed by the broker");
                read += n;
            }
            return data;
        }
    }
}
