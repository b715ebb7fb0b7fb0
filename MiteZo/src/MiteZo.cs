/*
 * Wraps a Sparkplug B edge node for a host that works with tag names, type-name strings and raw
 * byte buffers. InitNode builds the node and its options and hooks the events. Metrics declared
 * through AddMetrics make up the birth list, and StartNode connects. UpdateMetrics then decodes
 * bytes into metrics that PublishMetrics sends. Incoming node commands are turned into name and
 * text pairs for NodeCommandReceived, and a command whose name contains "Rebirth" republishes the
 * birth list in the background. All node state lives in static fields, so every instance drives
 * the same node.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using SparkplugNet.VersionB;
using SparkplugNet.Core.Node;
using SparkplugNet.VersionB.Data;
using Serilog;
using System.Security.Authentication;
using System.Threading.Tasks;
using System.Net.Sockets;
using System.Text;

namespace MiteZo
{
    /// <summary>
    /// Expected call order is InitNode, then AddMetrics for each tag, then StartNode, then repeated
    /// UpdateMetrics and PublishMetrics. ReStartNode and PublishMetrics use m_node without a null
    /// check, so InitNode must have run before them.
    /// </summary>
    public class MiteZo
    {

        /// <summary>
        /// These fields are static, so every MiteZo instance shares one node and one set of
        /// metric lists.
        /// </summary>
        static public SparkplugNode m_node;
        static public SparkplugNodeOptions m_nodeOptions;
        static CancellationTokenSource CancellationTokenSource;
        /// <summary>
        /// Birth list, filled by AddMetrics and updated in place by UpdateMetrics; the same list
        /// object is handed to the SparkplugNode constructor in InitNode.
        /// </summary>
        static public List<Metric> m_nodeMetrics = new List<Metric>();
        /// <summary>
        /// Queue of changed metrics for the next data publish; entries pile up until
        /// ResetNodeMetrics_forUpdate clears it, so each PublishMetrics sends everything added
        /// since the last reset.
        /// </summary>
        static public List<Metric> m_nodeMetrics_forUpdate = new List<Metric>();
        static public bool isBusy = false;     //This flag is used when we're rebirthing,,
                                               //while the SCADA polls for data, The metric counts could be wrong.

        public int telberioTest(int aa, int bb)
        {
            int nRes = 0;

            nRes = aa + bb;
            return nRes;
        }


        /// <summary>
        /// Does nothing when InitNode has not yet created the node.
        /// </summary>
        public async Task StopNode()
        {
            if (m_node != null)
            {
                await m_node.Stop();
            }

        }

        /// <summary>
        /// Clears isBusy before connecting, so updates are accepted again after a restart. If
        /// InitNode has not run, the node is not started and nothing is reported back.
        /// </summary>
        public async Task StartNode()
        {
            isBusy = false;
            if ((m_node != null) && (m_nodeOptions != null))
                await m_node.Start(m_nodeOptions);
        }

        public async Task ReStartNode()
        {
            // Updates stay blocked while the birth metrics are being republished, and are allowed
            // again once that has finished, even when the publish fails.
            isBusy = true;
            try
            {
                await m_node.PublishBirthMetrics(m_nodeMetrics);
            }
            finally
            {
                isBusy = false;
            }


        }


        public void ResetNodeMetrics()
        {
            m_nodeMetrics.Clear();
        }

        public void ResetNodeMetrics_forUpdate()
        {
            m_nodeMetrics_forUpdate.Clear();
        }

        /// <summary>
        /// Creates a fresh cancellation source and node on every call, replacing the shared ones.
        /// The value returned is always 0.
        /// </summary>
        public int InitNode(string BrokerAddress, int Port, string ClientId, string UserName, string Password, bool UseTls, string ClientCertificatePath, string ClientCertificatePassword,
                            SslProtocols sslProtocols, bool verifySrvCert, string ScadaHostIdentifier, string GroupIdentifier, string EdgeNodeIdentifier, int ReconnectInterval, System.Action disconnEvtHandle)
        {
            int nRes = 0;

            CancellationTokenSource = new CancellationTokenSource();

            // The shared birth list is passed in here, so AddMetrics calls should come before
            // StartNode to be in the first birth.
            m_node = new SparkplugNode(m_nodeMetrics, null);
            m_nodeOptions = new SparkplugNodeOptions(
                     BrokerAddress,
                     Port,
                     ClientId,
                     UserName,
                     Password,
                     UseTls,
                     ScadaHostIdentifier,
                     GroupIdentifier,
                     EdgeNodeIdentifier,
                     TimeSpan.FromSeconds(ReconnectInterval),
                     ClientCertificatePath,
                     ClientCertificatePassword,
                     sslProtocols,
                     verifySrvCert,
                     null,
                     null,
                     CancellationTokenSource.Token);

            // A null handler is skipped, so the caller gets no disconnect notice.
            if (disconnEvtHandle != null)
            {
                m_node.OnDisconnected += disconnEvtHandle;
            }

            // Both handlers are instance methods of this object, so the events are raised on
            // whichever instance last called InitNode.
            m_node.NodeCommandReceived += OnVersionBNodeNodeCommandReceived;
            m_node.CertificateValidationResult += OnCertificateValidationResult;
            return nRes;

        }// END: InitNode()  


        public delegate void CertificateValidationResultEventHandler(string result);

        public event CertificateValidationResultEventHandler CertificateValidationResultReceived;

        /// <summary>
        /// Writes the validation text to the console, then passes it on to subscribers, if there
        /// are any.
        /// </summary>
        private void OnCertificateValidationResult(string result)
        {
            Console.WriteLine(result);
            CertificateValidationResultReceived?.Invoke(result);
        }

        public delegate void NodeCommandReceivedEventHandler(string tagName, string tagValue);

        public event NodeCommandReceivedEventHandler NodeCommandReceived;

        /// <summary>
        /// Handles each metric of a node command in turn: a rebirth check first, then a conversion
        /// to text for the host.
        /// </summary>
        private void OnVersionBNodeNodeCommandReceived(List<Metric> mList)
        {
            for (int nIdx = 0; nIdx < mList.Count; nIdx++)
            {
                DataType dataType = (DataType)mList[nIdx].DataType;

                // Matches any metric whose name contains "Rebirth" anywhere, using a
                // case-sensitive comparison.
                if (mList[nIdx].Name.Contains("Rebirth"))
                {
                    // The birth is started without waiting, so the loop goes on at once; ReStartNode
                    // keeps updates out of the metric list meanwhile. The rebirth metric is still
                    // passed on to the host below.
                    Task.Run(() => ReStartNode());
                }



                // With no subscriber, the loop only does the rebirth check.
                if (NodeCommandReceived != null)
                {
                    string strVal = "";
                    // Each integer type is cast back to its signed width before it is formatted.
                    // For example, an IntValue of 255 tagged Int8 gives "-1", and 4294967295
                    // tagged Int32 also gives "-1". A type not listed here leaves strVal as "",
                    // and the event is still raised with that empty text.
                    switch (dataType)
                    {
                        case DataType.Boolean:
                            // Booleans are sent as digits, so true gives "1" and false gives "0".
                            strVal = Convert.ToByte(mList[nIdx].BooleanValue).ToString();
                            break;
                        case DataType.String:
                            strVal = mList[nIdx].StringValue;
                            break;
                        case DataType.Int8:
                            strVal = ((sbyte)mList[nIdx].IntValue).ToString();
                            break;
                        case DataType.Int16:
                            strVal = ((short)(mList[nIdx].IntValue)).ToString();
                            break;
                        case DataType.Int32:
                            strVal = ((Int32)mList[nIdx].IntValue).ToString();
                            break;
                        case DataType.UInt8:
                        case DataType.UInt16:
                            strVal = mList[nIdx].IntValue.ToString();
                            break;
                        case DataType.Int64:
                            strVal = ((Int64)mList[nIdx].LongValue).ToString();
                            break;
                        case DataType.UInt32:
                        case DataType.UInt64:
                            strVal = mList[nIdx].LongValue.ToString();
                            break;
                        case DataType.Float:
                            // G10 keeps ten significant digits, so 0.1f is reported as
                            // "0.1000000015".
                            strVal = mList[nIdx].FloatValue.ToString("G10");
                            break;
                        case DataType.Double:
                            strVal = mList[nIdx].DoubleValue.ToString();
                            break;
                    }


                    NodeCommandReceived(mList[nIdx].Name, strVal);
                }

            }
        }

        /// <summary>
        /// Adds a new metric with a zero or empty starting value and does not check for an existing
        /// name, so calling it twice with one name gives two entries. An unknown type name becomes
        /// a String metric.
        /// </summary>
        public void AddMetrics(string sName, string sDataType)
        {
            Metric mtrcTmp = new Metric();
            mtrcTmp.Name = sName;
            switch (sDataType)
            {
                case "Int8":
                    mtrcTmp.DataType = (uint)DataType.Int8;
                    mtrcTmp.IntValue = 0;
                    break;
                case "Int16":
                    mtrcTmp.DataType = (uint)DataType.Int16;
                    mtrcTmp.IntValue = 0;
                    break;
                case "Int32":
                    mtrcTmp.DataType = (uint)DataType.Int32;
                    mtrcTmp.IntValue = 0;
                    break;
                case "Int64":
                    mtrcTmp.DataType = (uint)DataType.Int64;
                    mtrcTmp.LongValue = 0;
                    break;
                case "UInt8":
                    mtrcTmp.DataType = (uint)DataType.UInt8;
                    mtrcTmp.IntValue = 0;
                    break;
                case "UInt16":
                    mtrcTmp.DataType = (uint)DataType.UInt16;
                    mtrcTmp.IntValue = 0;
                    break;
                case "UInt32":
                    mtrcTmp.DataType = (uint)DataType.UInt32;
                    mtrcTmp.LongValue = 0;
                    break;
                case "UInt64":
                    mtrcTmp.DataType = (uint)DataType.UInt64;
                    mtrcTmp.LongValue = 0;
                    break;
                case "Float":
                    mtrcTmp.DataType = (uint)DataType.Float;
                    mtrcTmp.FloatValue = 0;
                    break;
                case "Double":
                    mtrcTmp.DataType = (uint)DataType.Double;
                    mtrcTmp.DoubleValue = 0;
                    break;
                case "Boolean":
                    mtrcTmp.DataType = (uint)DataType.Boolean;
                    mtrcTmp.BooleanValue = false;
                    break;
                case "String":
                    mtrcTmp.DataType = (uint)DataType.String;
                    mtrcTmp.StringValue = "";
                    break;
                default:
                    mtrcTmp.DataType = (uint)DataType.String;
                    mtrcTmp.StringValue = "";
                    break;
            }
            m_nodeMetrics.Add(mtrcTmp);

        }

        /// <summary>
        /// Decodes rawData according to sDataType and stores the result. It returns false when the
        /// data is null or a rebirth is running, and true otherwise.
        /// </summary>
        public bool UpdateMetrics(string sName, string sDataType, byte[] rawData)
        {
            bool bRes = false;
            if (rawData == null) return bRes;
            if (rawData.Length < 0) return bRes;
            if (isBusy) return bRes;

            bool bFound = false;
            int nMatchIdx = 0;
            // Finds the first metric in the birth list whose name matches exactly; later
            // duplicates are never updated.
            for (int nIdx = 0; nIdx < m_nodeMetrics.Count; nIdx++)
            {
                if (sName == m_nodeMetrics[nIdx].Name)
                {
                    nMatchIdx = nIdx;
                    bFound = true;
                    break;
                }
            }

            Metric mtrcTmp;
            if (bFound)
            {
                mtrcTmp = m_nodeMetrics[nMatchIdx];
            }
            else
            {
                // An unknown name still gets a metric, but it goes only to the update queue, not
                // to the birth list.
                mtrcTmp = new Metric();
            }

            mtrcTmp.Name = sName;
            // Multi-byte values are read with BitConverter in the host's byte order and from
            // offset 0, so rawData must hold at least as many bytes as the type needs. For
            // example, on a little-endian host the bytes {0x34, 0x12} as UInt16 give 4660. An
            // unknown type name keeps the metric's previous type and value.
            switch (sDataType)
            {
                case "Int8":
                    mtrcTmp.DataType = (uint)DataType.Int8;
                    mtrcTmp.IntValue = rawData[0];
                    break;
                case "Int16":
                    mtrcTmp.DataType = (uint)DataType.Int16;
                    // Negative values are stored in two's complement: {0xFF, 0xFF} reads as -1 and
                    // is kept as 4294967295. The command path casts it back to short to undo this.
                    mtrcTmp.IntValue = (uint)(BitConverter.ToInt16(rawData, 0));
                    break;
                case "Int32":
                    mtrcTmp.DataType = (uint)DataType.Int32;
                    mtrcTmp.IntValue = (uint)(BitConverter.ToInt32(rawData, 0));
                    break;
                case "Int64":
                    mtrcTmp.DataType = (uint)DataType.Int64;
                    mtrcTmp.LongValue = (ulong)(BitConverter.ToInt64(rawData, 0));
                    break;
                case "UInt8":
                    mtrcTmp.DataType = (uint)DataType.UInt8;
                    mtrcTmp.IntValue = rawData[0];
                    break;
                case "UInt16":
                    mtrcTmp.DataType = (uint)DataType.UInt16;
                    mtrcTmp.IntValue = BitConverter.ToUInt16(rawData, 0);
                    break;
                case "UInt32":
                    mtrcTmp.DataType = (uint)DataType.UInt32;
                    mtrcTmp.IntValue = BitConverter.ToUInt32(rawData, 0);
                    // UInt32 is written to both fields, so the value is there whichever field is
                    // read later.
                    mtrcTmp.LongValue = BitConverter.ToUInt32(rawData, 0);
                    break;
                case "UInt64":
                    mtrcTmp.DataType = (uint)DataType.UInt64;
                    mtrcTmp.LongValue = (BitConverter.ToUInt64(rawData, 0));
                    break;
                case "Float":
                    mtrcTmp.DataType = (uint)DataType.Float;
                    mtrcTmp.FloatValue = BitConverter.ToSingle(rawData, 0);
                    break;
                case "Double":
                    mtrcTmp.DataType = (uint)DataType.Double;
                    mtrcTmp.DoubleValue = BitConverter.ToDouble(rawData, 0);
                    break;
                case "Boolean":
                    mtrcTmp.DataType = (uint)DataType.Boolean;
                    // Only the lowest bit counts: 3 gives true and 2 gives false.
                    if (rawData[0] % 2 == 0) mtrcTmp.BooleanValue = false; else mtrcTmp.BooleanValue = true;
                    break;
                case "String":
                    mtrcTmp.DataType = (uint)DataType.String;

                    // Text is cut at the first NUL character, so the bytes "AB\0xyz" store "AB". A
                    // buffer with no NUL keeps all of its text.
                    string[] sArray = Encoding.UTF8.GetString(rawData).Split((char)0);
                    mtrcTmp.StringValue = sArray[0];

                    break;

            }

            if (bFound)
            {
                m_nodeMetrics[nMatchIdx] = mtrcTmp;
            }

            // A metric updated several times before a reset is queued once per call.
            m_nodeMetrics_forUpdate.Add(mtrcTmp);

            bRes = true;
            return bRes;

        }


        public async Task PublishMetrics()
        {
            // Sends the whole update queue without clearing it.
            await m_node.PublishMetrics(m_nodeMetrics_forUpdate);
        }

        /// <summary>
        /// Returns false until InitNode has created the node, and after that the node's own
        /// connection flag.
        /// </summary>
        public bool getConnectionStatus()
        {
            bool bRes = false;  //default is false
            if (m_node != null)
                bRes = m_node.IsConnected;
            return bRes;
        }

    }
}
