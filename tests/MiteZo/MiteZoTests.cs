/*
 * Runs a MiteZo node against a local mosquitto broker and checks the Sparkplug messages it
 * publishes. xUnit builds a new instance for each test: the node's metric lists are cleared, and
 * the broker is subscribed to every "spBv1.0/" topic before anything is published. Each test calls
 * Init, then StartNode, waits for the birth, and then drives updates, commands, a broker stop or a
 * TLS handshake. Payloads are parsed as JSON and compared as "name:dataType=value" strings.
 * Dispose stops the node before the broker.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Authentication;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;
using Node = MiteZo.MiteZo;

namespace Tests.MiteZo
{
    public class MiteZoTests : IDisposable
    {
        const string Group = "G1", EdgeNode = "N1";
        readonly Mosquitto broker = new Mosquitto();
        readonly Node node = new Node();

        public MiteZoTests()
        {
            // Both metric lists are emptied so each test starts with only the metrics it adds.
            node.ResetNodeMetrics();
            node.ResetNodeMetrics_forUpdate();
            // Subscribing here, before StartNode, ensures the first NBIRTH is captured.
            broker.Subscribe("spBv1.0/#");
        }

        public void Dispose()
        {
            // Dispose cannot await, so it blocks until the node has stopped.
            node.StopNode().Wait();
            broker.Dispose();
        }

        /// <summary>
        /// For example, Topic("NBIRTH") gives "spBv1.0/G1/NBIRTH/N1".
        /// </summary>
        static string Topic(string type) => $"spBv1.0/{Group}/{type}/{EdgeNode}";

        /// <summary>
        /// Only the port, TLS use, certificate verification and the disconnect callback vary
        /// between tests; the group and edge node ids match Topic.
        /// </summary>
        void Init(int port, bool useTls = false, bool verify = false, Action disconnected = null) =>
            node.InitNode("127.0.0.1", port, "mitezo-test", "", "", useTls, null, null, SslProtocols.None, verify, "", Group, EdgeNode, 1, disconnected);

        /// <summary>
        /// A metric {"name":"Speed","dataType":2,"value":0} becomes "Speed:2=0". The invariant
        /// culture keeps 1.5 from printing as "1,5".
        /// </summary>
        static string[] Values(string payload) => JObject.Parse(payload)["metrics"]
            .Select(m => $"{m["name"]}:{m["dataType"]}={Convert.ToString(((JValue)m["value"]).Value, CultureInfo.InvariantCulture)}").ToArray();

        [Fact]
        public async Task StartNodePublishesTheBirthAndStopNodeEndsIt()
        {
            Init(broker.Port);
            node.AddMetrics("Speed", "Int16");
            node.AddMetrics("Label", "String");
            // An unknown type name is still accepted: the birth lists it as dataType 12 with an
            // empty value, like a String.
            node.AddMetrics("Odd", "NoSuchType");
            await node.StartNode();

            string birth = broker.WaitFor(Topic("NBIRTH"));
            // New metrics carry default values: 0 for Int16 and empty text for String.
            Assert.Equal(new[] { "Speed:2=0", "Label:12=", "Odd:12=" }, Values(birth));
            // The birth starts the sequence at 0; the first NDATA checked further down has seq 1.
            Assert.Equal(0, (int)JObject.Parse(birth)["seq"]);
            Assert.True(node.getConnectionStatus());

            await node.StopNode();
            // StopNode publishes a death message and leaves the connection status false.
            broker.WaitFor(Topic("NDEATH"));
            Assert.False(node.getConnectionStatus());
        }

        [Fact]
        public async Task UpdateMetricsConvertsRawBytesByTypeAndPublishMetricsSendsThem()
        {
            Init(broker.Port);
            // Each metric is named after its type, so a failure shows which conversion broke.
            foreach (string type in new[] { "Int8", "Int16", "Int32", "Int64", "UInt8", "UInt16", "UInt32", "UInt64", "Float", "Double", "Boolean", "String" })
                node.AddMetrics(type, type);
            node.AddMetrics("Boolean3", "Boolean");
            await node.StartNode();
            broker.WaitFor(Topic("NBIRTH"));

            // The raw byte 0xFF read as Int8 is -1; UpdateMetrics returns true when it accepts the
            // value.
            Assert.True(node.UpdateMetrics("Int8", "Int8", new byte[] { 0xFF }));
            node.UpdateMetrics("Int16", "Int16", BitConverter.GetBytes((short)-2));
            node.UpdateMetrics("Int32", "Int32", BitConverter.GetBytes(-3));
            node.UpdateMetrics("Int64", "Int64", BitConverter.GetBytes(-4L));
            node.UpdateMetrics("UInt8", "UInt8", new byte[] { 200 });
            node.UpdateMetrics("UInt16", "UInt16", BitConverter.GetBytes(ushort.MaxValue));
            node.UpdateMetrics("UInt32", "UInt32", BitConverter.GetBytes(uint.MaxValue));
            node.UpdateMetrics("UInt64", "UInt64", BitConverter.GetBytes(ulong.MaxValue));
            node.UpdateMetrics("Float", "Float", BitConverter.GetBytes(1.5f));
            node.UpdateMetrics("Double", "Double", BitConverter.GetBytes(2.25));
            // Byte 2 must read False while byte 3 reads True, so not every nonzero byte counts as
            // true.
            node.UpdateMetrics("Boolean", "Boolean", new byte[] { 2 });
            node.UpdateMetrics("Boolean3", "Boolean", new byte[] { 3 });
            // The text is cut at the first NUL, leaving "AB".
            node.UpdateMetrics("String", "String", Encoding.UTF8.GetBytes("AB\0\0CD"));
            // An unknown name is accepted and sent in NDATA as "Extra:3=7", but the next birth
            // leaves it out.
            Assert.True(node.UpdateMetrics("Extra", "Int32", BitConverter.GetBytes(7)));
            // Null bytes are refused.
            Assert.False(node.UpdateMetrics("Int32", "Int32", null));
            // While the static isBusy flag is set, updates are refused. The flag is cleared again
            // at once because it is shared by all instances.
            Node.isBusy = true;
            Assert.False(node.UpdateMetrics("Int32", "Int32", BitConverter.GetBytes(9)));
            Node.isBusy = false;

            await node.PublishMetrics();
            string data = broker.WaitFor(Topic("NDATA"));
            Assert.Equal(new[] { "Int8:1=-1", "Int16:2=-2", "Int32:3=-3", "Int64:4=-4", "UInt8:5=200", "UInt16:6=65535",
                "UInt32:7=4294967295", "UInt64:8=18446744073709551615", "Float:9=1.5", "Double:10=2.25", "Boolean:11=False",
                "Boolean3:11=True", "String:12=AB", "Extra:3=7" }, Values(data));
            Assert.Equal(1, (int)JObject.Parse(data)["seq"]);

            // A restart publishes a new birth carrying the latest values, e.g. Int16 = -2.
            await node.ReStartNode();
            string[] birth = Values(broker.WaitFor(Topic("NBIRTH")));
            Assert.Contains("Int16:2=-2", birth);
            Assert.DoesNotContain("Extra:3=7", birth);
        }

        [Fact]
        public async Task NodeCommandsReachTheHostAsTextAndRebirthRepublishesTheBirth()
        {
            // The handler may run on another thread; TryTake waits up to 5 s for each item.
            var received = new BlockingCollection<string>();
            Init(broker.Port);
            node.NodeCommandReceived += (name, value) => received.Add(name + "=" + value);
            await node.StartNode();
            broker.WaitFor(Topic("NBIRTH"));

            // One metric per dataType from 1 to 13, plus the Rebirth control metric.
            broker.Publish(Topic("NCMD"), @"{""timestamp"":0,""seq"":0,""metrics"":[
                {""name"":""a"",""dataType"":1,""value"":-1}, {""name"":""b"",""dataType"":2,""value"":-2},
                {""name"":""c"",""dataType"":3,""value"":-3}, {""name"":""d"",""dataType"":4,""value"":-4},
                {""name"":""e"",""dataType"":5,""value"":200}, {""name"":""f"",""dataType"":6,""value"":65535},
                {""name"":""g"",""dataType"":7,""value"":4294967295}, {""name"":""h"",""dataType"":8,""value"":18446744073709551615},
                {""name"":""i"",""dataType"":9,""value"":0.1}, {""name"":""j"",""dataType"":10,""value"":2.5},
                {""name"":""k"",""dataType"":11,""value"":true}, {""name"":""l"",""dataType"":12,""value"":""hi""},
                {""name"":""m"",""dataType"":13,""value"":""x""}, {""name"":""Node Control/Rebirth"",""dataType"":11,""value"":true}]}");

            // The Float 0.1 comes back as the nearest float value written with nine significant
            // digits, Booleans come back as 1, and dataType 13 comes back as empty text.
            string[] expected = { "a=-1", "b=-2", "c=-3", "d=-4", "e=200", "f=65535", "g=4294967295", "h=18446744073709551615",
                "i=0.100000001", "j=2.5", "k=1", "l=hi", "m=", "Node Control/Rebirth=1" };
            // A timeout yields null, so a missing command shows up as a mismatch in the assertion
            // rather than as a hang.
            Assert.Equal(expected, expected.Select(_ => received.TryTake(out string item, 5000) ? item : null));
            // The Rebirth command makes the node publish its birth again.
            broker.WaitFor(Topic("NBIRTH"));
        }

        [Fact]
        public async Task LostConnectionIsReported()
        {
            var lost = new ManualResetEventSlim();
            // lost.Set is passed as the disconnect callback, so stopping the broker must trigger
            // it within 5 s.
            Init(broker.Port, disconnected: lost.Set);
            await node.StartNode();
            broker.WaitFor(Topic("NBIRTH"));

            broker.Stop();
            Assert.True(lost.Wait(5000));
            Assert.False(node.getConnectionStatus());
        }

        [Fact]
        public async Task CertificateCheckOutcomeIsPassedOn()
        {
            // A unique temporary folder holds the certificate and key, and the finally block
            // removes it.
            string dir = Path.Combine(Path.GetTempPath(), "mitezo-tls-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            try
            {
                // A self-signed certificate for CN=localhost, valid one day. stderr is read to the
                // end so that openssl cannot block on a full pipe before WaitForExit.
                var openssl = Process.Start(new ProcessStartInfo("openssl", $"req -x509 -newkey rsa:2048 -nodes -keyout {dir}/k.pem -out {dir}/c.pem -days 1 -subj /CN=localhost")
                    { UseShellExecute = false, RedirectStandardError = true });
                openssl.StandardError.ReadToEnd();
                openssl.WaitForExit();
                // Written anew so that mosquitto, which drops root for its own user, can read the key.
                string key = File.ReadAllText(dir + "/k.pem");
                File.Delete(dir + "/k.pem");
                File.WriteAllText(dir + "/k.pem", key);
                // A separate free port keeps the TLS broker from clashing with the plain one.
                int tlsPort = Mosquitto.FreePort();
                var results = new List<string>();
                // Each certificate check reports its outcome as text, collected in order.
                node.CertificateValidationResultReceived += results.Add;

                using (var tlsBroker = new Mosquitto($"listener {tlsPort} 127.0.0.1\ncertfile {dir}/c.pem\nkeyfile {dir}/k.pem"))
                {
                    tlsBroker.Subscribe("spBv1.0/#");
                    // Without verification the self-signed certificate is accepted, and the birth
                    // still arrives.
                    Init(tlsPort, useTls: true, verify: false);
                    await node.StartNode();
                    tlsBroker.WaitFor(Topic("NBIRTH"));
                    Assert.Contains("accepted", results.Single());
                    await node.StopNode();

                    // With verification on, the same certificate is refused: StartNode throws, the
                    // second result says "refused", and the node stays disconnected.
                    Init(tlsPort, useTls: true, verify: true);
                    await Assert.ThrowsAnyAsync<Exception>(() => node.StartNode());
                    Assert.Contains("refused", results[1]);
                    Assert.False(node.getConnectionStatus());
                }
            }
            finally
            {
                // Recursive, so the certificate and key files go with the folder.
                Directory.Delete(dir, true);
            }
        }
    }
}
