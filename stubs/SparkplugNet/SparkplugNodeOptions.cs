// Stand-in for SparkplugNodeOptions of the SparkplugNet package, used by MiteZo (InitNode): the
// broker, MQTT and TLS settings, Sparkplug ids and reconnect interval that the stand-in SparkplugNode uses.
using System;
using System.Security.Authentication;
using System.Threading;

namespace SparkplugNet.Core.Node
{
    public class SparkplugNodeOptions
    {
        public string BrokerAddress, ClientId, UserName, Password, GroupIdentifier, EdgeNodeIdentifier;
        public string ClientCertificatePath, ClientCertificatePassword;
        public int Port;
        public bool UseTls, VerifyServerCertificate;
        public TimeSpan ReconnectInterval;
        public SslProtocols SslProtocols;
        public CancellationToken CancellationToken;

        /// <summary>
        /// The SCADA host id and the two parameters MiteZo passes as null are taken but not used.
        /// </summary>
        public SparkplugNodeOptions(string brokerAddress, int port, string clientId, string userName, string password,
            bool useTls, string scadaHostIdentifier, string groupIdentifier, string edgeNodeIdentifier,
            TimeSpan reconnectInterval, string clientCertificatePath, string clientCertificatePassword,
            SslProtocols sslProtocols, bool verifyServerCertificate, object unused1, object unused2,
            CancellationToken cancellationToken)
        {
            BrokerAddress = brokerAddress;
            Port = port;
            ClientId = clientId;
            UserName = userName;
            Password = password;
            UseTls = useTls;
            GroupIdentifier = groupIdentifier;
            EdgeNodeIdentifier = edgeNodeIdentifier;
            ReconnectInterval = reconnectInterval;
            ClientCertificatePath = clientCertificatePath;
            ClientCertificatePassword = clientCertificatePassword;
            SslProtocols = sslProtocols;
            VerifyServerCertificate = verifyServerCertificate;
            CancellationToken = cancellationToken;
        }
    }
}
