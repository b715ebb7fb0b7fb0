/*
 * Provides a settings panel that edits the MQTT broker and project settings for a SCADA edge
 * connection, keeps the lists of PLC symbols to publish or subscribe, and carries their traffic
 * through the SDK's EdgeAgent. Grid edits take effect only when Apply rebuilds m_sym and the
 * per-PLC dictionary m_plcsym and calls wacfg, which, while connected, deletes and then re-uploads
 * the tag configuration. A background thread in pub_symbol wakes every 500 ms, retries a lost
 * connection after a run of failed checks, and, once a ConfigAck, heartbeat or notification
 * message has set WACFGSTATE to run, sends each symbol whose current value differs from its last
 * published one. Write commands from the server are matched by topic to subscribed symbols and
 * written to the PLC with the handle kept per PLC in m_plchandle. UI handlers, the publish thread
 * and the agent's event handlers all touch m_plcsym, and each of them walks or changes it only
 * while holding a lock on it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using AltaDor;
using System.Text.RegularExpressions;
using System.Threading;
using MQTT.Device.DotNet.SDK;
using MiteZo;

namespace TelleTra
{
    public partial class SettingWAMQTT : UserControl
    {
        #region Variables
        /// <summary>
        /// Serves as the caption of every MessageBox shown here and as the text of the enable
        /// label; log lines carry their own prefix instead.
        /// </summary>
        public const string m_DisplayName = "WebAccess/SCADA";
        /// <summary>
        /// Log grid owned by the caller; LogAdd inserts two-cell rows of timestamp and message at
        /// its top, so the newest entry is always row 0.
        /// </summary>
        private DataGridView m_lvLog;
        /// <summary>
        /// PLC list shared with the caller; the Add dialog chooses symbols from it and the monitor
        /// timer counts its symbols to decide whether Add is enabled.
        /// </summary>
        private List<SettingPLC> m_PLCAry;
        /// <summary>
        /// Connection settings copied into the controls by getWAMQTTCfg and filled back from them
        /// by setWAMQTTCfg; ConnectWAMQTT, the tag upload and the publish code read GroupID, broker
        /// and port from here rather than from the controls.
        /// </summary>
        public ClsCommon.WAMQTTConfiguration m_WAMQTTCfg;

        /// <summary>
        /// Set true by a Connected event that follows a disconnect and false by the Disconnected
        /// event or DisconnectWAMQTT; it decides whether a Connected event re-uploads the tag
        /// configuration.
        /// </summary>
        public bool WAMQTTConnectStatus = false;
        /// <summary>
        /// Set only by EnableControlPanel, as the opposite of the enable flag it receives.
        /// </summary>
        public bool isAgentStart = false;
        /// <summary>
        /// Loop flag for pub_symbol: StartPublishThread sets it before starting the thread and
        /// StopPublishThread clears it, after which the thread leaves its loop on its next wake-up.
        /// </summary>
        public bool isPubTaskStart = false;

        /// <summary>
        /// Gate for publishing: pub_symbol sends nothing while this is WACFGSTATE_INIT. ConfigAck,
        /// NotificationCommand and HeartbeatCommand messages set it to WACFGSTATE_RUN, and
        /// StopPublishThread puts it back to WACFGSTATE_INIT.
        /// </summary>
        public int WACFGSTATE = WACFGSTATE_INIT; /* 0: init, 1:running */
        /// <summary>
        /// Reset to 0 by wacfg before each configuration upload and by StopPublishThread.
        /// </summary>
        public int WACFG_ACK_Cnt = 0;            /* default: 0, 1:ok */

        /// <summary>
        /// The SDK agent, created by ConnectWAMQTT only while this is null and set back to null by
        /// DisconnectWAMQTT; wacfg and DeleteAllConfig return, and pub_symbol skips its pass, while
        /// it is null.
        /// </summary>
        public EdgeAgent _edgeAgent = null;

        /// <summary>
        /// Thread running pub_symbol; StopPublishThread joins it and then drops the reference.
        /// </summary>
        public Thread WAMQTTClientThread;

        public const int WACFGSTATE_INIT = 0;
        public const int WACFGSTATE_RUN = 1;

        /// <summary>
        /// Counts 500 ms passes of pub_symbol that found the agent disconnected; reaching
        /// MAX_MQTT_RETRY_CONN_CNT triggers one ConnectWAMQTT call and restarts the count.
        /// </summary>
        private int RetryReconnect = 0;
        /// <summary>
        /// Counts reconnect attempts since the agent was last seen connected, so only the first
        /// attempt of an outage writes "Reconnecting..." to the log.
        /// </summary>
        private int RetryCount = 0;
        /// <summary>
        /// With PUBLISH_TASK_INTERVAL at 500 ms, 20 disconnected passes put about 10 s between
        /// reconnect attempts.
        /// </summary>
        public int MAX_MQTT_RETRY_CONN_CNT = 20;
        /// <summary>
        /// Flat list of every symbol row as last applied or loaded, Publish rows before Subscribe
        /// rows after Apply; after RefreshSymConfiguration it is the caller's own list rather than
        /// a copy.
        /// </summary>
        public List<ClsCommon.PubSubItem> m_sym;
        /// <summary>
        /// Symbols grouped by PLC name; this is what pub_symbol, force_pub_symbol, the tag upload
        /// and the write handler walk, and the object locked around every change to it or to
        /// m_plchandle.
        /// </summary>
        public Dictionary<string, List<ClsCommon.PubSubItem>> m_plcsym;
        /// <summary>
        /// Handle per PLC name passed to the PLC write calls; each key is added together with the
        /// matching m_plcsym key, starting at 0, and both dictionaries are cleared together.
        /// </summary>
        public Dictionary<string, uint> m_plchandle;
        /// <summary>
        /// Column positions shared by both grids, matching the order the columns are added in
        /// InitializeComponent: Pub, Sub, PLC name, symbol name, topic (headed Tag Name), type. The
        /// two check-box columns are hidden but still hold the flags.
        /// </summary>
        public const int COLUMN_IDX_ENPUB = 0;
        public const int COLUMN_IDX_ENSUB = 1;
        public const int COLUMN_IDX_PLC_NAME = 2;
        public const int COLUMN_IDX_SYM_NAME = 3;
        public const int COLUMN_IDX_TOPIC = 4;
        public const int COLUMN_IDX_DATATYPE = 5;
        /// <summary>
        /// Published STRING values are cut to this many characters; a 100-character value goes out
        /// as its first 70.
        /// </summary>
        public const int WAMQTT_MAX_STRING_LENGTH = 70;
        public const int WAMQTT_MAX_FRECTION_LENGTH = 10;
        /// <summary>
        /// Sleep in milliseconds at the start of each pub_symbol pass; it also sets most of how
        /// long StopPublishThread waits for an idle thread.
        /// </summary>
        public const int PUBLISH_TASK_INTERVAL = 500;
        #endregion Variables

        #region "Form & Menu Contorl"
        /// <summary>
        /// Builds the controls, sets the header and label text, creates empty symbol collections,
        /// then loads the passed configuration into the controls and matches panelCfg's enabled
        /// state to the enable check box. The symbol grids stay empty until RefreshSymConfiguration
        /// is called.
        /// </summary>
        public SettingWAMQTT(List<SettingPLC> PLCAry, DataGridView lvLog, ref ClsCommon.WAMQTTConfiguration WAMQTTCfg)
        {
            InitializeComponent();
            toolStripLabel1.Text = "WebAccess/SCADA Setting";
            labEn.Text = m_DisplayName;
            m_lvLog = lvLog;
            m_PLCAry = PLCAry;
            m_sym = new List<ClsCommon.PubSubItem>();
            m_plcsym = new Dictionary<string, List<ClsCommon.PubSubItem>>();
            m_plchandle = new Dictionary<string, UInt32>();

            if (!m_WAMQTTCfg.Equals(WAMQTTCfg))
            {
                this.m_WAMQTTCfg = WAMQTTCfg;
                getWAMQTTCfg();
            }
            // CheckedChanged does not fire when Checked keeps its starting value of false, so
            // without this line panelCfg would stay enabled for a disabled configuration.
            if (chkEnWAMQTT.Checked) panelCfg.Enabled = true;
            else panelCfg.Enabled = false;

        }
        /// <summary>
        /// Replaces the stored configuration and reloads every field from it, without the equality
        /// check the constructor makes; GroupID is rebuilt from the project and node names as part
        /// of that.
        /// </summary>
        public void RefreshConfiguration(ref ClsCommon.WAMQTTConfiguration WAMQTTCfg)
        {
            this.m_WAMQTTCfg = WAMQTTCfg;
            getWAMQTTCfg();
        }

        /// <summary>
        /// Rebuilds both grids and the per-PLC dictionary from a symbol list. Items with isPub go
        /// to the Publish grid, otherwise items with isSub go to the Subscribe grid, and every
        /// item, shown or not, is grouped under its PLC name in m_plcsym with a 0 handle for each
        /// new PLC. The tag configuration on the server is not re-uploaded here.
        /// </summary>
        public void RefreshSymConfiguration(ref List<ClsCommon.PubSubItem> plcsym)
        {
            // Clears the old list in place; when an earlier call stored a caller's list in m_sym,
            // that caller's list is emptied too.
            m_sym.Clear();
            lock (m_plcsym)
            {
                foreach (KeyValuePair<string, List<ClsCommon.PubSubItem>> pair in m_plcsym)
                {
                    // Each per-PLC list is emptied before the dictionary drops it, so anything
                    // else still holding one of those lists sees it empty.
                    m_plcsym[pair.Key].Clear();
                }
                m_plcsym.Clear();
                m_plchandle.Clear();
            }
            dataGridViewPub.Rows.Clear();
            dataGridViewSub.Rows.Clear();
            // On a null or empty list both grids and the dictionary stay empty and m_sym keeps the
            // now empty old list.
            if (plcsym != null && plcsym.Count > 0)
            {
                // Stores the caller's reference, not a copy, so later clears here or in Apply
                // empty the caller's list.
                this.m_sym = plcsym;
                for (int i = 0; i < m_sym.Count; i++)
                {
                    bool inPlcAry = false;
                    ClsCommon.PubSubItem psitem = m_sym[i];
                    string[] row;
                    // An item with both flags set is shown only on the Publish grid; one with
                    // neither flag is shown nowhere but is still grouped below and so still
                    // published and declared.
                    if (psitem.isPub)
                    {
                        row = new string[] { psitem.isPub.ToString(), "False", psitem.sPLCName, psitem.sSymbolName, psitem.sTopic, psitem.sValueType };
                        dataGridViewPub.Rows.Add(row);
                    }
                    else if (psitem.isSub)
                    {
                        row = new string[] { "False", psitem.isSub.ToString(), psitem.sPLCName, psitem.sSymbolName, psitem.sTopic, psitem.sValueType };
                        dataGridViewSub.Rows.Add(row);
                    }
                    // Looks for an existing group with this PLC name by comparing keys one by one
                    // and stops at the first match.
                    lock (m_plcsym)
                    {
                        foreach (KeyValuePair<string, List<ClsCommon.PubSubItem>> pair in m_plcsym)
                        {
                            if (pair.Key == psitem.sPLCName)
                            {
                                m_plcsym[psitem.sPLCName].Add(psitem);
                                inPlcAry = true;
                                break;
                            }
                        }
                    }
                    // First item for this PLC: a 0 handle and a new list are added under the same
                    // key, keeping the keys of m_plchandle and m_plcsym identical.
                    if (inPlcAry == false)
                    {
                        List<ClsCommon.PubSubItem> sym_ary = new List<ClsCommon.PubSubItem>();
                        lock (m_plcsym)
                        {
                            m_plchandle.Add(psitem.sPLCName, 0);
                            m_plcsym.Add(psitem.sPLCName, sym_ary);
                            m_plcsym[psitem.sPLCName].Add(psitem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes a prefixed, timestamped line to the top of the caller's log grid from any thread;
        /// if that fails, the exception text is shown in a MessageBox instead.
        /// </summary>
        private void LogAdd(String msg)
        {
            try
            {
                msg = ("[WebAccess/SCADA] " + msg);
                // Invariant culture keeps the "/" and ":" separators literal regardless of the
                // user's locale, and the fff part adds milliseconds.
                string[] log = { DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:fff", System.Globalization.CultureInfo.InvariantCulture), msg };
                // Calls from the publish thread or agent handlers are queued onto the grid's UI
                // thread with BeginInvoke, which returns without waiting for the insert.
                if (m_lvLog.InvokeRequired)
                    m_lvLog.BeginInvoke(new MethodInvoker(() => m_lvLog.Rows.Insert(0, log)));
                else
                    m_lvLog.Rows.Insert(0, log);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), m_DisplayName);
            }
        }

        /// <summary>
        /// Copies every stored setting into the controls and recomputes GroupID as ProjectName +
        /// "_" + NodeName, e.g. project Plant and node Line1 give Plant_Line1.
        /// </summary>
        public void getWAMQTTCfg()
        {
            chkEnWAMQTT.Checked = m_WAMQTTCfg.EnWAMQTT;
            txtProjectName.Text = m_WAMQTTCfg.ProjectName;
            txtNodeName.Text = m_WAMQTTCfg.NodeName;
            // Port and brokerPort must lie within 0 to 65535, the range of both NumericUpDown
            // controls; a value outside it makes the Value setter throw
            // ArgumentOutOfRangeException.
            numPort.Value = m_WAMQTTCfg.Port;
            txtBrokerIP.Text = m_WAMQTTCfg.brokerHostName;
            numBrokerPort.Value = m_WAMQTTCfg.brokerPort;
            txtUserName.Text = m_WAMQTTCfg.UserName;
            txtPassword.Text = m_WAMQTTCfg.Password;
            this.m_WAMQTTCfg.GroupID = (this.m_WAMQTTCfg.ProjectName + "_" + this.m_WAMQTTCfg.NodeName);
        }

        /// <summary>
        /// Copies the controls back into m_WAMQTTCfg and returns true. It returns false with only
        /// the enable flag changed when an enabled configuration has an empty project, node or
        /// broker field, and also returns false after showing any exception.
        /// </summary>
        public bool setWAMQTTCfg()
        {
            try
            {
                bool isSuccess = true;
                m_WAMQTTCfg.EnWAMQTT = chkEnWAMQTT.Checked;
                // Empty fields are accepted while the connection is disabled, so a disabled
                // configuration can be stored half filled.
                if (m_WAMQTTCfg.EnWAMQTT)
                    if (string.IsNullOrEmpty(txtProjectName.Text) || string.IsNullOrEmpty(txtNodeName.Text) || string.IsNullOrEmpty(txtBrokerIP.Text))
                    {
                        MessageBox.Show("WebAccess/SCADA configuration can not be empty !", m_DisplayName);
                        return false;
                    }
                m_WAMQTTCfg.ProjectName = txtProjectName.Text;
                m_WAMQTTCfg.NodeName = txtNodeName.Text;
                m_WAMQTTCfg.Port = (int)numPort.Value;
                m_WAMQTTCfg.brokerHostName = txtBrokerIP.Text;
                m_WAMQTTCfg.GroupID = (this.m_WAMQTTCfg.ProjectName + "_" + m_WAMQTTCfg.NodeName);
                m_WAMQTTCfg.brokerPort = (int)numBrokerPort.Value;
                // An empty username or password is stored as null, and ConnectWAMQTT passes these
                // values straight into the MQTT options.
                if (string.IsNullOrEmpty(txtUserName.Text))
                    m_WAMQTTCfg.UserName = null;
                else
                    m_WAMQTTCfg.UserName = txtUserName.Text;
                if (string.IsNullOrEmpty(txtPassword.Text))
                    m_WAMQTTCfg.Password = null;
                else
                    m_WAMQTTCfg.Password = txtPassword.Text;
                return isSuccess;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), m_DisplayName);
                return false;
            }
        }
        /// <summary>
        /// Builds the agent from the stored settings and starts connecting, logging and returning
        /// when project, node or broker host is empty. It does nothing while an agent already
        /// exists, so changed settings take effect only after DisconnectWAMQTT has cleared
        /// _edgeAgent.
        /// </summary>
        public void ConnectWAMQTT()
        {
            if (string.IsNullOrEmpty(m_WAMQTTCfg.ProjectName) || string.IsNullOrEmpty(m_WAMQTTCfg.NodeName) || string.IsNullOrEmpty(m_WAMQTTCfg.brokerHostName))
            {
                LogAdd("WebAccess/SCADA configuration can not be empty !");
                return;
            }

            if (_edgeAgent == null)
            {
                //Scada ID(Max: 20 characters)
                //This ID is used to identify which SCADA the device is belong to.
                //This ID is also used to create the message topic for MQTT

                MQTT.Device.DotNet.SDK.Model.EdgeAgentOptions edgeAgent_Options = new MQTT.Device.DotNet.SDK.Model.EdgeAgentOptions()
                {
                    ReconnectInterval = 1000,
                    ScadaId = m_WAMQTTCfg.GroupID,
                    Type = EdgeType.EdgeAgent,
                    Heartbeat = 60000,
                    DataRecover = false,
                    ConnectType = ConnectType.Active,
                    UseSecure = false
                };

                // Broker host, port and credentials come from m_WAMQTTCfg as last set through
                // setWAMQTTCfg or RefreshConfiguration, not from the controls.
                edgeAgent_Options.MQTT = new MQTT.Device.DotNet.SDK.Model.MQTTOptions()
                {
                    HostName = m_WAMQTTCfg.brokerHostName,
                    Port = Convert.ToInt32(m_WAMQTTCfg.brokerPort),
                    Username = m_WAMQTTCfg.UserName,
                    Password = m_WAMQTTCfg.Password,
                    ProtocolType = MQTT.Device.DotNet.SDK.Protocol.MQTT
                };

                _edgeAgent = new MQTT.Device.DotNet.SDK.EdgeAgent(edgeAgent_Options);


                // The handlers are attached before Connect so a Connected event raised while
                // connecting is not missed.
                _edgeAgent.Connected += _edgeAgent_Connected;
                _edgeAgent.Disconnected += _edgeAgent_Disconnected;
                _edgeAgent.MessageReceived += _edgeAgent_MessageReceived;
                _edgeAgent.Connect();

            }

        }

        /// <summary>
        /// Disconnects and drops the agent so the next ConnectWAMQTT builds a new one from the
        /// current settings; with no agent this returns at once.
        /// </summary>
        public void DisconnectWAMQTT()
        {
            if (_edgeAgent == null)
                return;
            _edgeAgent.Disconnect();
            _edgeAgent = null;
            WAMQTTConnectStatus = false;
        }
        #endregion Form & Menu Contorl
        #region "WAMQTT Function"

        /// <summary>
        /// On connected
        /// </summary>
        void _edgeAgent_Connected(object sender, MQTT.Device.DotNet.SDK.Model.EdgeAgentConnectedEventArgs e)
        {

            // Only a Connected event that follows a disconnect runs wacfg, so the tag
            // configuration is uploaded once per connection; the log line is written for every
            // Connected event.
            if (!WAMQTTConnectStatus)
            {
                wacfg();
                WAMQTTConnectStatus = true;
            }

            LogAdd("Connect success!");
        }

        /// <summary>
        /// On disconnected
        /// </summary>
        void _edgeAgent_Disconnected(object sender, MQTT.Device.DotNet.SDK.Model.DisconnectedEventArgs e)
        {
            // Clearing the status makes the next Connected event upload the tag configuration
            // again; WACFGSTATE is left as it is.
            WAMQTTConnectStatus = false;
        }

        /// <summary>
        /// Asks the server to delete the configuration of the node whose Id is GroupID, blocking on
        /// the upload and ignoring its result. wacfg calls it right before UpdateWAMQTTTagConfig.
        /// </summary>
        private void DeleteAllConfig()
        {
            if (_edgeAgent == null)
                return;
            MQTT.Device.DotNet.SDK.Model.EdgeConfig cfg = new MQTT.Device.DotNet.SDK.Model.EdgeConfig();

            // Trim drops spaces only at the ends of GroupID, e.g. " Plant_Line1" becomes
            // "Plant_Line1".
            cfg.Scada = new MQTT.Device.DotNet.SDK.Model.EdgeConfig.ScadaConfig()
            {
                Id = m_WAMQTTCfg.GroupID.Trim(),
                Description = ("Codesys_MQTT_Agent"),
                PortNumber = this.m_WAMQTTCfg.Port,
                HeartBeat = 60,
                BackupDeviceId = 0
            };

            // .Result blocks the calling thread, which during Apply is the UI thread, until the
            // SDK completes the upload.
            var result = _edgeAgent.UploadConfig(MQTT.Device.DotNet.SDK.ActionType.Delete, cfg).Result;

        }

        /// <summary>
        /// Builds one configuration message describing every symbol in m_plcsym as a tag named by
        /// its topic, sorted into discrete, analog or text lists by PLC type name, and uploads it
        /// as an Update; the SDK's result is returned, and wacfg ignores it.
        /// </summary>
        private bool UpdateWAMQTTTagConfig()
        {
            bool result = false;
            MQTT.Device.DotNet.SDK.Model.EdgeConfig cfg = new MQTT.Device.DotNet.SDK.Model.EdgeConfig();

            cfg.Scada = new MQTT.Device.DotNet.SDK.Model.EdgeConfig.ScadaConfig()
            {
                Id = m_WAMQTTCfg.GroupID.Trim(),
                Description = ("Codesys_MQTT_Agent"),
                PortNumber = this.m_WAMQTTCfg.Port,
                HeartBeat = 60,
                BackupDeviceId = 0
            };
            if (cfg.Scada.AnalogTagList != null)
                cfg.Scada.AnalogTagList.Clear();

            if (cfg.Scada.DiscreteTagList != null)
                cfg.Scada.DiscreteTagList.Clear();

            if (cfg.Scada.TextTagList != null)
                cfg.Scada.TextTagList.Clear();

            // Fresh, empty lists are created for all three kinds, so the upload lists only the
            // tags added below.
            cfg.Scada.AnalogTagList = new List<MQTT.Device.DotNet.SDK.Model.EdgeConfig.AnalogTagConfig>();
            cfg.Scada.DiscreteTagList = new List<MQTT.Device.DotNet.SDK.Model.EdgeConfig.DiscreteTagConfig>();
            cfg.Scada.TextTagList = new List<MQTT.Device.DotNet.SDK.Model.EdgeConfig.TextTagConfig>();


            // Held through the whole walk so the publish thread and message handler cannot change
            // the groups mid-build; with no PLCs the node is uploaded with three empty tag lists.
            lock (m_plcsym)
            {
                if (m_plcsym.Count > 0)
                {
                    foreach (KeyValuePair<string, List<ClsCommon.PubSubItem>> pair in m_plcsym)
                    {
                        for (int x = 0; x < pair.Value.Count; x++)
                        {
                            ClsCommon.PubSubItem psitem = pair.Value[x];
                            // The type name picks the tag kind and its span; any type name not
                            // listed here produces no tag, so such a symbol is never declared to
                            // the server even though it is still published.
                            switch (psitem.sValueType)
                            {
                            // BOOL becomes a discrete tag with states "0" and "1" and no alarms;
                            // the other six states are left empty.
                            case "BOOL":
                                MQTT.Device.DotNet.SDK.Model.EdgeConfig.DiscreteTagConfig DiscreteTag = new MQTT.Device.DotNet.SDK.Model.EdgeConfig.DiscreteTagConfig
                                {
                                    Name = psitem.sTopic,
                                    Description = psitem.sTopic,
                                    ReadOnly = false,
                                    ArraySize = 0,
                                    AlarmEnable = false,
                                    State0 = "0",
                                    State1 = "1",
                                    State2 = string.Empty,
                                    State3 = string.Empty,
                                    State4 = string.Empty,
                                    State5 = string.Empty,
                                    State6 = string.Empty,
                                    State7 = string.Empty,
                                    State0AlarmPriority = 0,
                                    State1AlarmPriority = 0,
                                    State2AlarmPriority = 0,
                                    State3AlarmPriority = 0,
                                    State4AlarmPriority = 0,
                                    State5AlarmPriority = 0,
                                    State6AlarmPriority = 0,
                                    State7AlarmPriority = 0
                                };
                                cfg.Scada.DiscreteTagList.Add(DiscreteTag);
                                break;
                            // 8-bit unsigned types get a 0 to 255 span.
                            case "USINT":
                            case "BYTE":
                                MQTT.Device.DotNet.SDK.Model.EdgeConfig.AnalogTagConfig AnalogByte = new MQTT.Device.DotNet.SDK.Model.EdgeConfig.AnalogTagConfig
                                {
                                    Name = psitem.sTopic,
                                    Description = psitem.sTopic,
                                    ReadOnly = false,
                                    ArraySize = 0,
                                    NeedLog = true,
                                    SpanHigh = System.Byte.MaxValue,
                                    SpanLow = System.Byte.MinValue,
                                    EngineerUnit = string.Empty,
                                    AlarmEnable = false,
                                    HHPriority = 0,
                                    HHAlarmLimit = 0,
                                    HighPriority = 0,
                                    HighAlarmLimit = 0,
                                    LowPriority = 0,
                                    LowAlarmLimit = 0,
                                    LLPriority = 0,
                                    LLAlarmLimit = 0
                                };
                                cfg.Scada.AnalogTagList.Add(AnalogByte);
                                break;
                            // 16-bit unsigned types get a 0 to 65535 span.
                            case "UINT":
                            case "WORD":
                                MQTT.Device.DotNet.SDK.Model.EdgeConfig.AnalogTagConfig AnalogUshort = new MQTT.Device.DotNet.SDK.Model.EdgeConfig.AnalogTagConfig
                                {
                                    Name = psitem.sTopic,
                                    Description = psitem.sTopic,
                                    ReadOnly = false,
                                    ArraySize = 0,
                                    NeedLog = true,
                                    SpanHigh = System.UInt16.MaxValue,
                                    SpanLow = System.UInt16.MinValue,
                                    EngineerUnit = string.Empty,
                                    AlarmEnable = false,
                                    HHPriority = 0,
                                    HHAlarmLimit = 0,
                                    HighPriority = 0,
                                    HighAlarmLimit = 0,
                                    LowPriority = 0,
                                    LowAlarmLimit = 0,
                                    LLPriority = 0,
                                    LLAlarmLimit = 0
                                };
                                cfg.Scada.AnalogTagList.Add(AnalogUshort);
                                break;
                            // All unsigned 32- and 64-bit types share the UInt32 span of 0 to
                            // 4294967295; 64-bit values beyond it are still published as decimal
                            // text.
                            case "UDINT":
                            case "DWORD":
                            case "LWORD":
                            case "ULINT":
                                MQTT.Device.DotNet.SDK.Model.EdgeConfig.AnalogTagConfig AnalogUInt = new MQTT.Device.DotNet.SDK.Model.EdgeConfig.AnalogTagConfig
                                {
                                    Name = psitem.sTopic,
                                    Description = psitem.sTopic,
                                    ReadOnly = false,
                                    ArraySize = 0,
                                    NeedLog = true,
                                    SpanHigh = System.UInt32.MaxValue,
                                    SpanLow = System.UInt32.MinValue,
                                    EngineerUnit = string.Empty,
                                    AlarmEnable = false,
                                    HHPriority = 0,
                                    HHAlarmLimit = 0,
                                    HighPriority = 0,
                                    HighAlarmLimit = 0,
                                    LowPriority = 0,
                                    LowAlarmLimit = 0,
                                    LLPriority = 0,
                                    LLAlarmLimit = 0
                                };
                                cfg.Scada.AnalogTagList.Add(AnalogUInt);
                                break;
                            // SINT spans -128 to 127.
                            case "SINT":
                                MQTT.Device.DotNet.SDK.Model.EdgeConfig.AnalogTagConfig AnalogSByte = new MQTT.Device.DotNet.SDK.Model.EdgeConfig.AnalogTagConfig
                                {
                                    Name = psitem.sTopic,
                                    Description = psitem.sTopic,
                                    ReadOnly = false,
                                    ArraySize = 0,
                                    NeedLog = true,
                                    SpanHigh = System.SByte.MaxValue,
                                    SpanLow = System.SByte.MinValue,
                                    EngineerUnit = string.Empty,
                                    AlarmEnable = false,
                                    HHPriority = 0,
                                    HHAlarmLimit = 0,
                                    HighPriority = 0,
                                    HighAlarmLimit = 0,
                                    LowPriority = 0,
                                    LowAlarmLimit = 0,
                                    LLPriority = 0,
                                    LLAlarmLimit = 0
                                };
                                cfg.Scada.AnalogTagList.Add(AnalogSByte);
                                break;
                            // INT spans -32768 to 32767.
                            case "INT":
                                MQTT.Device.DotNet.SDK.Model.EdgeConfig.AnalogTagConfig AnalogShort = new MQTT.Device.DotNet.SDK.Model.EdgeConfig.AnalogTagConfig
                                {
                                    Name = psitem.sTopic,
                                    Description = psitem.sTopic,
                                    ReadOnly = false,
                                    ArraySize = 0,
                                    NeedLog = true,
                                    SpanHigh = System.Int16.MaxValue,
                                    SpanLow = System.Int16.MinValue,
                                    EngineerUnit = string.Empty,
                                    AlarmEnable = false,
                                    HHPriority = 0,
                                    HHAlarmLimit = 0,
                                    HighPriority = 0,
                                    HighAlarmLimit = 0,
                                    LowPriority = 0,
                                    LowAlarmLimit = 0,
                                    LLPriority = 0,
                                    LLAlarmLimit = 0,
                                };
                                cfg.Scada.AnalogTagList.Add(AnalogShort);
                                break;
                            // DINT and LINT share the Int32 span of -2147483648 to 2147483647.
                            case "DINT":
                            case "LINT":
                                MQTT.Device.DotNet.SDK.Model.EdgeConfig.AnalogTagConfig AnalogInt = new MQTT.Device.DotNet.SDK.Model.EdgeConfig.AnalogTagConfig
                                {
                                    Name = psitem.sTopic,
                                    Description = psitem.sTopic,
                                    ReadOnly = false,
                                    ArraySize = 0,
                                    NeedLog = true,
                                    SpanHigh = System.Int32.MaxValue,
                                    SpanLow = System.Int32.MinValue,
                                    EngineerUnit = string.Empty,
                                    AlarmEnable = false,
                                    HHPriority = 0,
                                    HHAlarmLimit = 0,
                                    HighPriority = 0,
                                    HighAlarmLimit = 0,
                                    LowPriority = 0,
                                    LowAlarmLimit = 0,
                                    LLPriority = 0,
                                    LLAlarmLimit = 0,
                                };
                                cfg.Scada.AnalogTagList.Add(AnalogInt);
                                break;
                            // Both floating types reuse the Int32 span and add the display format
                            // string "6.10" for the server.
                            case "REAL":
                            case "LREAL":
                                MQTT.Device.DotNet.SDK.Model.EdgeConfig.AnalogTagConfig AnalogFloat = new MQTT.Device.DotNet.SDK.Model.EdgeConfig.AnalogTagConfig
                                {
                                    Name = psitem.sTopic,
                                    Description = psitem.sTopic,
                                    ReadOnly = false,
                                    ArraySize = 0,
                                    NeedLog = true,
                                    SpanHigh = System.Int32.MaxValue,
                                    SpanLow = System.Int32.MinValue,
                                    EngineerUnit = string.Empty,
                                    DisplayFormat="6.10",
                                    AlarmEnable = false,
                                    HHPriority = 0,
                                    HHAlarmLimit = 0,
                                    HighPriority = 0,
                                    HighAlarmLimit = 0,
                                    LowPriority = 0,
                                    LowAlarmLimit = 0,
                                    LLPriority = 0,
                                    LLAlarmLimit = 0
                                };
                                cfg.Scada.AnalogTagList.Add(AnalogFloat);
                                break;
                            // STRING becomes a text tag with no span; values are cut to
                            // WAMQTT_MAX_STRING_LENGTH before they are published.
                            case "STRING":
                                MQTT.Device.DotNet.SDK.Model.EdgeConfig.TextTagConfig TextTag = new MQTT.Device.DotNet.SDK.Model.EdgeConfig.TextTagConfig
                                {
                                    Name = psitem.sTopic,
                                    Description = psitem.sTopic,
                                    ReadOnly = false,
                                    ArraySize = 0
                                };
                                cfg.Scada.TextTagList.Add(TextTag);
                                break;
                            }
                        }
                    }

                }
            }


            // Blocks until the SDK reports the upload result.
            result = _edgeAgent.UploadConfig(MQTT.Device.DotNet.SDK.ActionType.Update, cfg).Result;

            return result;
        }
        /// <summary>
        /// Shows or hides the left settings panel; the button shows "&lt;" while the panel is
        /// visible and "&gt;" while it is hidden.
        /// </summary>
        private void btnSplit_Click(object sender, EventArgs e)
        {
            if (!panelLeft.Visible)
            {
                panelLeft.Visible = true;
                btnSplit.Text = "<";
            }
            else
            {
                panelLeft.Visible = false;
                btnSplit.Text = ">";
            }
        }

        /// <summary>
        /// Makes grid contents live: it refuses when any topic repeats across both grids or fails
        /// ChkTagName, otherwise rebuilds m_sym and m_plcsym from the rows, re-uploads the tag
        /// configuration through wacfg, removes the * from both tab titles and logs the change.
        /// </summary>
        private void toolApplySym_Click(object sender, EventArgs e)
        {
            //check Topic is Not Same
            int i = 0;
            bool SameEvent = false;
            string SameValue = "";
            // Holds every topic of both grids, Publish rows first, because topics must be unique
            // across both grids and not just within one.
            string[] ary = new string[dataGridViewPub.RowCount + dataGridViewSub.RowCount];
            int aryIdx = 0;
            for (i = 0; i < dataGridViewPub.RowCount; i++)
            {

                ary[aryIdx] = ClsCommon.chkTableCellValieToString(dataGridViewPub[COLUMN_IDX_TOPIC, i].Value);
                aryIdx++;
            }
            for (i = 0; i < dataGridViewSub.RowCount; i++)
            {

                ary[aryIdx] = ClsCommon.chkTableCellValieToString(dataGridViewSub[COLUMN_IDX_TOPIC, i].Value);
                aryIdx++;
            }
            // Compares each topic with every later one and stops at the first repeat; e.g. topics
            // /p/A/x, /s/A/x, /p/A/x stop at i = 0, j = 2 and report /p/A/x.
            for (i = 0; i < ary.Length; i++)
            {
                string TopicName1 = ary[i];
                for (int j = i + 1; j < ary.Length; j++)
                {
                    string TopicName2 = ary[j];
                    if (TopicName1 == TopicName2)
                    {
                        SameEvent = true;
                        SameValue = TopicName2;
                        break;
                    }
                }
                if (SameEvent)
                {
                    break;
                }
                //   a[i] 與其後的變數 a[i+1], a[i+2], ..., a[n] 一一進行比較
            }
            if (SameEvent)
            {
                MessageBox.Show("Dupicate Topic: " + SameValue, m_DisplayName);
            }
            else
            {
                //check Topic Name Rule
                for (int onePage = 0; onePage < tabControl.TabPages.Count; onePage++)
                {
                    // Walks the tab pages in order and maps each to its grid; a page that is
                    // neither tab ends the walk.
                    DataGridView tabDGV = dataGridViewPub;
                    if (tabControl.TabPages[onePage] == tabPub)
                    {
                        tabDGV = dataGridViewPub;
                    }
                    else if (tabControl.TabPages[onePage] == tabSub)
                    {
                        tabDGV = dataGridViewSub;
                    }
                    else
                    {
                        break;
                    }
                    for (i = 0; i < tabDGV.RowCount; i++)
                    {
                        string TopicName = ClsCommon.chkTableCellValieToString(tabDGV[COLUMN_IDX_TOPIC, i].Value);
                        // The first invalid topic stops Apply with a message before anything has
                        // been changed.
                        bool isValid = ChkTagName(TopicName);
                        if (!isValid)
                        {
                            MessageBox.Show("Tag name \"" + TopicName + "\" is invalid. \nThe maximum length of the string is 21. \n &.,%=#() and space are not allowed.", m_DisplayName);
                            return;
                        }
                    }
                }
                //clear
                lock (m_plcsym)
                {
                    // From here the old groups and handles are discarded, so every PLC's handle
                    // entry starts again at 0.
                    foreach (KeyValuePair<string, List<ClsCommon.PubSubItem>> pair in m_plcsym)
                    {
                        m_plcsym[pair.Key].Clear();
                    }
                    m_plcsym.Clear();
                    m_plchandle.Clear();
                }
                // Rebuilt below from the grids in tab and row order.
                m_sym.Clear();
                for (int onePage = 0; onePage < tabControl.TabPages.Count; onePage++)
                {
                    DataGridView tabDGV = dataGridViewPub;
                    if (tabControl.TabPages[onePage] == tabPub)
                    {
                        tabDGV = dataGridViewPub;
                    }
                    else if (tabControl.TabPages[onePage] == tabSub)
                    {
                        tabDGV = dataGridViewSub;
                    }
                    else
                    {
                        break;
                    }
                    for (i = 0; i < tabDGV.RowCount; i++)
                    {
                        // 加入Publish List & Subscribe List & Create Dictionary m_plcsym
                        ClsCommon.PubSubItem psitem = new ClsCommon.PubSubItem();
                        // The hidden Pub and Sub check-box cells decide the flags; rows added
                        // through the Add dialog hold "True" in the column of their tab, which
                        // Convert.ToBoolean turns into true.
                        psitem.isPub = Convert.ToBoolean(tabDGV[COLUMN_IDX_ENPUB, i].Value);
                        psitem.isSub = Convert.ToBoolean(tabDGV[COLUMN_IDX_ENSUB, i].Value);
                        // Only the six grid columns are copied into the new item.
                        psitem.sTopic = ClsCommon.chkTableCellValieToString(tabDGV[COLUMN_IDX_TOPIC, i].Value);
                        psitem.sPLCName = ClsCommon.chkTableCellValieToString(tabDGV[COLUMN_IDX_PLC_NAME, i].Value);
                        psitem.sSymbolName = ClsCommon.chkTableCellValieToString(tabDGV[COLUMN_IDX_SYM_NAME, i].Value);
                        psitem.sValueType = ClsCommon.chkTableCellValieToString(tabDGV[COLUMN_IDX_DATATYPE, i].Value);
                        // Rows are appended Publish grid first, then Subscribe, following the tab
                        // order.
                        this.m_sym.Add(psitem);
                        bool inPlcAry = false;
                        lock (m_plcsym)
                        {
                            foreach (KeyValuePair<string, List<ClsCommon.PubSubItem>> pair in m_plcsym)
                            {
                                if (pair.Key == psitem.sPLCName)
                                {
                                    m_plcsym[psitem.sPLCName].Add(psitem);
                                    inPlcAry = true;
                                    break;
                                }
                            }
                        }
                        // Same grouping as RefreshSymConfiguration: a new PLC name gets an empty
                        // list and a 0 handle under the same key.
                        if (inPlcAry == false)
                        {
                            List<ClsCommon.PubSubItem> sym_ary = new List<ClsCommon.PubSubItem>();
                            lock (m_plcsym)
                            {
                                m_plchandle.Add(psitem.sPLCName, 0);
                                m_plcsym.Add(psitem.sPLCName, sym_ary);
                                m_plcsym[psitem.sPLCName].Add(psitem);
                            }
                        }
                    }
                }


                // Uploads the new tag set only while the agent is connected; otherwise the next
                // Connected event after a disconnect uploads it.
                wacfg();

                tabPub.Text = "Publish";
                tabSub.Text = "Subscribe";
                LogAdd("Publish / Subscribe list changed.");
            }


        }

        /// <summary>
        /// Opens the symbol chooser modally over the PLC list; its ApplyClick event hands the
        /// chosen symbols to frmSelSym_ApplyAddSymClick, and the dialog is disposed once it closes.
        /// </summary>
        private void toolAddSym_Click(object sender, EventArgs e)
        {

            FormSymbolGroupSel frmSelSym = new FormSymbolGroupSel(m_PLCAry);
            frmSelSym.ApplyClick += new FormSymbolGroupSel.EventHandler_ApplyClick(frmSelSym_ApplyAddSymClick);
            frmSelSym.ShowDialog();
            frmSelSym.Dispose();
            frmSelSym = null;
        }
        /// <summary>
        /// Adds chosen symbols as rows to the grid of the selected tab, giving each a topic made of
        /// the tab's prefix, the PLC name and the last dot-separated part of the symbol name, then
        /// sorts that grid by topic and stars its title. The rows are not live until Apply.
        /// </summary>
        private void frmSelSym_ApplyAddSymClick(List<ClsCommon.PubSubItem> sym)
        {
            string tabTitle = "";
            if (tabControl.SelectedTab == tabPub)
            {
                for (int i = 0; i < sym.Count; i++)
                {
                    // e.g. PLC1 with symbol Application.Motor.Speed gives /p/PLC1/Speed, and a
                    // symbol with no dot uses its whole name. Two symbols ending in the same part
                    // on one PLC get the same topic, which Apply then refuses as a duplicate.
                    string[] ss = sym[i].sSymbolName.Split('.');
                    string symTopic = ("/p/" + sym[i].sPLCName + "/" + ss[ss.Length - 1]);
                    string[] row = { "True", "False", sym[i].sPLCName, sym[i].sSymbolName, symTopic, sym[i].sValueType };
                    dataGridViewPub.Rows.Add(row);

                }
                tabTitle = "Publish *";
                // Sorting goes through dataGridViewPub_SortCompare, which compares the cell texts
                // with ClsCommon.Compare.
                dataGridViewPub.Sort(dataGridViewPub.Columns[COLUMN_IDX_TOPIC], System.ComponentModel.ListSortDirection.Ascending);
            }
            else if (tabControl.SelectedTab == tabSub)
            {
                for (int i = 0; i < sym.Count; i++)
                {
                    string[] ss = sym[i].sSymbolName.Split('.');
                    string symTopic = ("/s/" + sym[i].sPLCName + "/" + ss[ss.Length - 1]);
                    string[] row = { "False", "True", sym[i].sPLCName, sym[i].sSymbolName, symTopic, sym[i].sValueType };
                    dataGridViewSub.Rows.Add(row);
                }
                tabTitle = "Subscribe *";
                dataGridViewSub.Sort(dataGridViewSub.Columns[COLUMN_IDX_TOPIC], System.ComponentModel.ListSortDirection.Ascending);
            }


            // The title is starred only when at least one symbol was added.
            if (sym.Count > 0)
                tabControl.SelectedTab.Text = tabTitle;
        }
        /// <summary>
        /// Removes the selected rows of the current tab's grid and stars its title; m_plcsym and
        /// the server keep the old symbols until Apply.
        /// </summary>
        private void toolDelSym_Click(object sender, EventArgs e)
        {
            string TitleText = "";
            DataGridView tabDGV = dataGridViewPub;
            if (this.tabControl.SelectedTab == this.tabPub)
            {
                tabDGV = dataGridViewPub;
                TitleText = "Publish *";
            }
            else if (this.tabControl.SelectedTab == this.tabSub)
            {
                tabDGV = dataGridViewSub;
                TitleText = "Subscribe *";
            }
            if (tabDGV.SelectedRows.Count > 0)
            {
                // Walks down from the last selected index; each Remove shrinks SelectedRows, so
                // the index still points at a remaining selected row, and the i < 0 check is what
                // ends the loop.
                for (int i = tabDGV.SelectedRows.Count - 1; i < tabDGV.SelectedRows.Count; i--)
                {
                    if (i < 0)
                        break;
                    tabDGV.Rows.Remove(tabDGV.SelectedRows[i]);
                }
                this.tabControl.SelectedTab.Text = TitleText;
            }
        }

        /// <summary>
        /// Loads a symbol list from an XML file chosen by the user and shows it through
        /// RefreshSymConfiguration; a cancelled dialog does nothing and any read or parse failure
        /// is only logged.
        /// </summary>
        private void toolImportSym_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog sfd = new OpenFileDialog();
                sfd.DefaultExt = "xml";
                sfd.Filter = "xml files (*.xml)|*.xml";
                sfd.Title = ("Open a symbol list file.");
                if (sfd.ShowDialog() != DialogResult.OK) return;
                List<ClsCommon.PubSubItem> plcsym = new List<ClsCommon.PubSubItem>();
                string strName = sfd.FileName;
                // The serializer is built for List<ClsCommon.PubSubItem>, the same type Export
                // writes, so files saved by Export load here.
                XmlSerializer xmlser = new XmlSerializer(plcsym.GetType());
                using StreamReader f = new StreamReader(strName);
                plcsym = (List<ClsCommon.PubSubItem>)xmlser.Deserialize(f);
                f.Close();

                // This already regroups m_plcsym, but the server configuration is not re-uploaded,
                // so both titles are starred until Apply runs wacfg.
                this.RefreshSymConfiguration(ref plcsym);
                this.tabPub.Text = ("Publish *");
                this.tabSub.Text = ("Subscribe *");
            }
            catch (Exception)
            {
                LogAdd("Load symbol list file fail.");
            }
        }

        /// <summary>
        /// Saves the rows of both grids as an XML list of PubSubItem, Publish rows first, to a file
        /// chosen by the user; a failure while building or writing is only logged.
        /// </summary>
        private void toolExportSym_Click(object sender, EventArgs e)
        {
            try
            {
                List<ClsCommon.PubSubItem> plcsym = new List<ClsCommon.PubSubItem>();
                int i;
                ClsCommon.PubSubItem psitem;
                for (i = 0; i < dataGridViewPub.RowCount; i++)
                {
                    psitem = new ClsCommon.PubSubItem();
                    psitem.isPub = Convert.ToBoolean(dataGridViewPub[COLUMN_IDX_ENPUB, i].Value);
                    // Each grid exports only its own flag and forces the other to false, so a row
                    // whose own flag is set lands on the same tab when the file is imported.
                    psitem.isSub = false;
                    psitem.sTopic = ClsCommon.chkTableCellValieToString(dataGridViewPub[COLUMN_IDX_TOPIC, i].Value);
                    psitem.sPLCName = ClsCommon.chkTableCellValieToString(dataGridViewPub[COLUMN_IDX_PLC_NAME, i].Value);
                    psitem.sSymbolName = ClsCommon.chkTableCellValieToString(dataGridViewPub[COLUMN_IDX_SYM_NAME, i].Value);
                    psitem.sValueType = ClsCommon.chkTableCellValieToString(dataGridViewPub[COLUMN_IDX_DATATYPE, i].Value);
                    plcsym.Add(psitem);
                }
                for (i = 0; i < dataGridViewSub.RowCount; i++)
                {
                    psitem = new ClsCommon.PubSubItem();
                    psitem.isPub = false;
                    psitem.isSub = Convert.ToBoolean(dataGridViewSub[COLUMN_IDX_ENSUB, i].Value);
                    psitem.sTopic = ClsCommon.chkTableCellValieToString(dataGridViewSub[COLUMN_IDX_TOPIC, i].Value);
                    psitem.sPLCName = ClsCommon.chkTableCellValieToString(dataGridViewSub[COLUMN_IDX_PLC_NAME, i].Value);
                    psitem.sSymbolName = ClsCommon.chkTableCellValieToString(dataGridViewSub[COLUMN_IDX_SYM_NAME, i].Value);
                    psitem.sValueType = ClsCommon.chkTableCellValieToString(dataGridViewSub[COLUMN_IDX_DATATYPE, i].Value);
                    plcsym.Add(psitem);
                }


                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "xml files (*.xml)|*.xml";
                sfd.Title = ("Save symbol list.");
                // A cancel is recognised by the empty FileName rather than by the dialog result.
                sfd.ShowDialog();
                if (sfd.FileName != "")
                {
                    string strName = sfd.FileName;
                    XmlSerializer xmlser = new XmlSerializer(plcsym.GetType());
                    using StreamWriter s = new StreamWriter(strName);
                    xmlser.Serialize(s, plcsym);
                    s.Close();
                    LogAdd("Save symbol list file success.");
                }


            }
            catch (Exception)
            {
                LogAdd("Save symbol list file fail.");
            }
        }
        #endregion


        #region Publish Flow
        /// <summary>
        /// Uploads the tag configuration if already connected, then starts pub_symbol on a new
        /// thread; the flag is set before Start so the thread's first check sees it.
        /// </summary>
        public void StartPublishThread()
        {
            wacfg();
            isPubTaskStart = true;
            this.WAMQTTClientThread = new Thread(new ThreadStart(pub_symbol));
            this.WAMQTTClientThread.Name = "WAMQTTClientThread";
            this.WAMQTTClientThread.Start();
        }
        /// <summary>
        /// Puts the state back to WACFGSTATE_INIT, clears the loop flag and waits for the publish
        /// thread to end; any exception is shown in a MessageBox.
        /// </summary>
        public void StopPublishThread()
        {
            try
            {
                this.WACFGSTATE = SettingWAMQTT.WACFGSTATE_INIT;
                this.WACFG_ACK_Cnt = 0;
                this.isPubTaskStart = false;
                if (this.WAMQTTClientThread != null)
                {
                    // Join blocks the caller until pub_symbol reaches its flag check after the
                    // current sleep, or longer while a send is in progress.
                    this.WAMQTTClientThread.Join();
                    this.WAMQTTClientThread = null;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), m_DisplayName);
            }
        }

        /// <summary>
        /// Replaces the server's tag configuration: when an agent exists and is connected, it
        /// deletes the node's configuration and then uploads one built from m_plcsym. Failures are
        /// shown in a MessageBox.
        /// </summary>
        private void wacfg()
        {
            try
            {
                if (_edgeAgent == null)
                    return;
                if (_edgeAgent.IsConnected)
                {
                    WACFG_ACK_Cnt = 0;

                    // Deleting first and then updating leaves the node described only by the tags
                    // built from the current m_plcsym.
                    DeleteAllConfig();

                    UpdateWAMQTTTagConfig();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), m_DisplayName);
            }
        }
        /// <summary>
        /// Sends every symbol that has a current value, changed or not, in one SendData call; the
        /// NotificationCommand handler calls it. It applies the same value formatting as pub_symbol
        /// and records each sent value as published.
        /// </summary>
        private void force_pub_symbol()
        {
            try
            {
                MQTT.Device.DotNet.SDK.Model.EdgeData data = new MQTT.Device.DotNet.SDK.Model.EdgeData();
                // Held through the send, so the publish thread cannot send the same values at the
                // same time.
                lock (m_plcsym)
                {
                    if (m_plcsym.Count > 0)
                    {
                        if (data != null)
                            if (data.TagList.Count > 0)
                            {
                                data.TagList.Clear();
                            }
                        data = new MQTT.Device.DotNet.SDK.Model.EdgeData();
                        List<ClsCommon.PubSubItem> sentItems = new List<ClsCommon.PubSubItem>();

                        foreach (KeyValuePair<string, List<ClsCommon.PubSubItem>> pair in m_plcsym)
                        {
                            int i = 0;
                            for (i = 0; i < pair.Value.Count; i++)
                            {
                                ClsCommon.PubSubItem psitem = pair.Value[i];
                                try
                                {
                                    // Symbols with no value yet are skipped rather than sent as
                                    // null.
                                    if (psitem.strCurrSymReadValue == null) continue;
                                    switch (psitem.sValueType)
                                    {
                                        // STRING values are cut to 70 characters, e.g. a
                                        // 100-character string keeps its first 70.
                                        case "STRING":
                                            psitem.strCurrSymReadValue = psitem.strCurrSymReadValue.Substring(0, Math.Min(psitem.strCurrSymReadValue.Length, WAMQTT_MAX_STRING_LENGTH));
                                            break;
                                        // 64-bit types take their text from the first 8 bytes of
                                        // rawData rather than from the stored text; rawData
                                        // shorter than 8 bytes throws, and the catch below logs it
                                        // and skips only this symbol.
                                        case "LWORD":
                                        case "ULINT":
                                            psitem.strCurrSymReadValue = BitConverter.ToUInt64(psitem.rawData, 0).ToString();
                                            break;
                                        // Bytes 01 00 00 00 00 00 00 00 read as 1 on a
                                        // little-endian machine; FF in all eight bytes reads as -1
                                        // here and as 18446744073709551615 for ULINT.
                                        case "LINT":
                                            byte[] BTARY = psitem.rawData;
                                            long ENCVALUE = BitConverter.ToInt64(BTARY, 0);
                                            string StringValue = ENCVALUE.ToString();
                                            psitem.strCurrSymReadValue = StringValue.ToString();
                                            break;
                                    }
                                    //==================                                
                                    if (psitem.sValueType == "STRING")
                                    {
                                        psitem.strCurrSymReadValue = psitem.strCurrSymReadValue.Substring(0, Math.Min(psitem.strCurrSymReadValue.Length, WAMQTT_MAX_STRING_LENGTH));
                                    }
                                    // for overflow
                                    if (psitem.sValueType == "LWORD")
                                    {
                                        // A ulong prints at most 20 digits, so this 70-character
                                        // cut leaves LWORD text whole.
                                        psitem.strCurrSymReadValue = psitem.strCurrSymReadValue.Substring(0, Math.Min(psitem.strCurrSymReadValue.Length, WAMQTT_MAX_STRING_LENGTH));
                                    }
                                    MQTT.Device.DotNet.SDK.Model.EdgeData.Tag tag = new MQTT.Device.DotNet.SDK.Model.EdgeData.Tag()
                                    {
                                        DeviceId = m_WAMQTTCfg.GroupID,
                                        TagName = psitem.sTopic,
                                        Value = psitem.strCurrSymReadValue
                                    };
                                    data.TagList.Add(tag);
                                    // Set on every tag, so the batch carries the time of its last
                                    // tag.
                                    data.Timestamp = DateTime.Now;

                                    // Records the value as published so pub_symbol skips it until
                                    // it changes.
                                    psitem.strPrevPubValue = psitem.strCurrSymReadValue;
                                    sentItems.Add(psitem);
                                    // Stores the item back into its group so the list entry holds
                                    // the updated value fields.
                                    pair.Value[i] = psitem;
                                }
                                catch (Exception ex)
                                {
                                    LogAdd("force_pub_symbol() exception: " + ex.ToString());
                                }
                            }
                        }
                        if (data.TagList.Count > 0)
                        {
                            // Blocks until the SDK reports whether the batch was sent.
                            bool result = _edgeAgent.SendData(data).Result;
                            // Values that were not sent count as unpublished, so the next pass sends them again.
                            if (!result) sentItems.ForEach(item => item.strPrevPubValue = null);
                            data.TagList.Clear();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), m_DisplayName);
            }
        }
        /// <summary>
        /// Publish thread body: every 500 ms it checks the stop flag, waits out or retries a lost
        /// connection, waits for WACFGSTATE to reach run, and then sends one batch of the symbols
        /// whose values changed since last published. An exception outside the per-symbol handling
        /// ends the thread after a MessageBox.
        /// </summary>
        private void pub_symbol()
        {
            try
            {
                MQTT.Device.DotNet.SDK.Model.EdgeData data = new MQTT.Device.DotNet.SDK.Model.EdgeData();
                while (true)
                {
                    // Sleeping first means the stop flag is seen at most one interval after
                    // StopPublishThread clears it, and a fresh thread waits 500 ms before its
                    // first send.
                    Thread.Sleep(PUBLISH_TASK_INTERVAL);
                    if (isPubTaskStart == false)
                    {
                        break;
                    }
                    // With no agent there is nothing to retry; the loop waits until ConnectWAMQTT
                    // creates one.
                    if (_edgeAgent == null)
                        continue;
                    // Each disconnected pass counts toward a reconnect attempt, and nothing is
                    // published while disconnected.
                    if (!_edgeAgent.IsConnected)
                    {
                        RetryReconnect++;
                        // e.g. the 20th disconnected pass, about 10 s in, calls ConnectWAMQTT and
                        // resets the pass count; RetryCount keeps growing, so the
                        // "Reconnecting..." line appears once per outage.
                        if (RetryReconnect >= MAX_MQTT_RETRY_CONN_CNT)
                        {
                            if (RetryCount == 0) LogAdd("Reconnecting...");
                            RetryCount++;

                            ConnectWAMQTT();

                            RetryReconnect = 0;
                        }
                        continue;
                    }
                    // A connected pass ends the outage, so the next outage logs "Reconnecting..."
                    // again.
                    RetryReconnect = 0;
                    RetryCount = 0;
                    // Connected but not yet acknowledged: values wait until a ConfigAck, heartbeat
                    // or notification message sets WACFGSTATE_RUN.
                    if (WACFGSTATE != WACFGSTATE_RUN)
                    {
                        continue;
                    }


                    //====================================================Publish
                    lock (m_plcsym)
                    {
                        if (m_plcsym.Count > 0)
                        {
                            if (data != null)
                                if (data.TagList.Count > 0)
                                {
                                    data.TagList.Clear();
                                }
                            // A new batch object each pass, so a failed batch is never resent as
                            // it stands; its values come back through their cleared published
                            // markers.
                            data = new MQTT.Device.DotNet.SDK.Model.EdgeData();
                            List<ClsCommon.PubSubItem> sentItems = new List<ClsCommon.PubSubItem>();
                            foreach (KeyValuePair<string, List<ClsCommon.PubSubItem>> pair in m_plcsym)
                            {
                                int i = 0;
                                for (i = 0; i < pair.Value.Count; i++)
                                {
                                    ClsCommon.PubSubItem psitem = pair.Value[i];

                                    // Only changed values are sent: a value read as "12" after
                                    // "11" was published goes out, and "12" read again on the next
                                    // pass does not. Two nulls compare equal and are skipped.
                                    if (psitem.strPrevPubValue != psitem.strCurrSymReadValue)
                                    {
                                        try
                                        {
                                            switch (psitem.sValueType)
                                            {
                                                // The formatting here matches force_pub_symbol:
                                                // STRING cut to 70 characters and the 64-bit types
                                                // rebuilt from rawData.
                                                case "STRING":
                                                    psitem.strCurrSymReadValue = psitem.strCurrSymReadValue.Substring(0, Math.Min(psitem.strCurrSymReadValue.Length, WAMQTT_MAX_STRING_LENGTH));
                                                    break;
                                                case "LWORD":
                                                case "ULINT":
                                                    psitem.strCurrSymReadValue = BitConverter.ToUInt64(psitem.rawData, 0).ToString();
                                                    break;
                                                case "LINT":
                                                    byte[] BTARY = psitem.rawData;
                                                    long ENCVALUE = BitConverter.ToInt64(BTARY, 0);
                                                    string StringValue = ENCVALUE.ToString();
                                                    psitem.strCurrSymReadValue = StringValue.ToString();
                                                    break;
                                            }
                                            //==================                                
                                            if (psitem.sValueType == "STRING")
                                            {
                                                psitem.strCurrSymReadValue = psitem.strCurrSymReadValue.Substring(0, Math.Min(psitem.strCurrSymReadValue.Length, WAMQTT_MAX_STRING_LENGTH));
                                            }
                                            // for overflow
                                            if (psitem.sValueType == "LWORD")
                                            {
                                                psitem.strCurrSymReadValue = psitem.strCurrSymReadValue.Substring(0, Math.Min(psitem.strCurrSymReadValue.Length, WAMQTT_MAX_STRING_LENGTH));
                                            }
                                            MQTT.Device.DotNet.SDK.Model.EdgeData.Tag tag = new MQTT.Device.DotNet.SDK.Model.EdgeData.Tag()
                                            {
                                                DeviceId = m_WAMQTTCfg.GroupID,
                                                TagName = psitem.sTopic,
                                                Value = psitem.strCurrSymReadValue
                                            };
                                            data.TagList.Add(tag);
                                            data.Timestamp = DateTime.Now;

                                            // Marking the value as published happens before the
                                            // send and is undone below for the whole batch when
                                            // SendData fails.
                                            psitem.strPrevPubValue = psitem.strCurrSymReadValue;
                                            sentItems.Add(psitem);
                                            pair.Value[i] = psitem;
                                        }
                                        catch (Exception ex)
                                        {
                                            LogAdd("pub_symbol() exception: " + ex.ToString());
                                        }
                                    }
                                }
                            }
                            if (data.TagList.Count > 0)
                            {
                                bool result = _edgeAgent.SendData(data).Result;
                                // On failure every batched item loses its published marker and is
                                // sent again on the next 500 ms pass.
                                if (!result) sentItems.ForEach(item => item.strPrevPubValue = null);
                                data.TagList.Clear();
                            }
                        }
                    }
                    // End Publish =========
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), m_DisplayName);
            }
        }


        /// <summary>
        /// On message received
        /// </summary>
        void _edgeAgent_MessageReceived(object sender, MQTT.Device.DotNet.SDK.Model.MessageReceivedEventArgs e)
        {

            // Handles server messages: write commands are applied to the PLC; acknowledgements,
            // heartbeats and notifications set WACFGSTATE to run, a notification first
            // republishing all values; time sync is only printed. Failures are logged.
            try
            {

                switch (e.Type)
                {
                    case MQTT.Device.DotNet.SDK.MessageType.WriteValue:
                        try
                        {
                            // Each device and its tags are printed to the console before any
                            // matching.
                            var data = (MQTT.Device.DotNet.SDK.Model.WriteValueCommand)e.Message;

                            foreach (var device in data.DeviceList)
                            {
                                Console.WriteLine("DeviceId: {0}", device.Id);
                                foreach (var tag in device.TagList)
                                {
                                    Console.WriteLine("TagName: {0}, Value: {1}", tag.Name, tag.Value.ToString());
                                }
                            }
                            //=====================================================================Check topic
                            lock (m_plcsym)
                            {
                                // Held while writing to the PLC, so the publish thread waits until
                                // the writes of one command finish.
                                if (m_plcsym.Count > 0)
                                {
                                    foreach (KeyValuePair<string, List<ClsCommon.PubSubItem>> pair in m_plcsym)
                                    {
                                        int i = 0;
                                        for (i = 0; i < pair.Value.Count; i++)
                                        {
                                            ClsCommon.PubSubItem psitem = pair.Value[i];
                                            foreach (var device in data.DeviceList)
                                            {
                                                foreach (var tag in device.TagList)
                                                {
                                                    // A server tag matches a symbol by topic alone; the
                                                    // device id is not compared.
                                                    if (tag.Name == psitem.sTopic)
                                                    {
                                                        // Only subscribed symbols accept writes; a published
                                                        // symbol with the same topic is left alone.
                                                        if (psitem.isSub)
                                                        {
                                                            string strSetVal = tag.Value.ToString();
                                                            // A value equal to the one last published for this
                                                            // symbol is not written back to the PLC.
                                                            if (strSetVal != psitem.strPrevPubValue)
                                                            {
                                                                int lenAry = 1;
                                                                string[] symAry = new string[lenAry];
                                                                // Rounds the byte size up to whole 32-bit words: 1
                                                                // or 2 bytes give 1 and 8 bytes give 2; a size of 0
                                                                // gives an empty array, so the store into
                                                                // valuesAry[0] throws and the write is logged as
                                                                // failed.
                                                                int num32bit = ((int)(psitem.uiValueSize + 0x03) / 0x04);
                                                                uint[] valuesAry = new uint[num32bit];
                                                                uint[] szArry = new uint[lenAry];
                                                                uint retErrArry;
                                                                //
                                                                switch ((PlcLibrary.PlcTypeClass)psitem.ulTypeId)
                                                                {
                                                                    // Values arrive as decimal text and are parsed for
                                                                    // the PLC type; text that does not fit, such as 300
                                                                    // for a BYTE, makes Parse throw and the catch logs
                                                                    // the failure.
                                                                    case PlcLibrary.PlcTypeClass.DATATYPE_BOOL:
                                                                    case PlcLibrary.PlcTypeClass.DATATYPE_USINT:
                                                                    case PlcLibrary.PlcTypeClass.DATATYPE_BYTE:
                                                                        Byte wValue = Byte.Parse(strSetVal);
                                                                        valuesAry[0] = wValue;
                                                                        break;
                                                                    case PlcLibrary.PlcTypeClass.DATATYPE_UINT:
                                                                    case PlcLibrary.PlcTypeClass.DATATYPE_WORD:
                                                                        ushort wValue16 = ushort.Parse(strSetVal);
                                                                        valuesAry[0] = wValue16;
                                                                        break;
                                                                    case PlcLibrary.PlcTypeClass.DATATYPE_UDINT:
                                                                    case PlcLibrary.PlcTypeClass.DATATYPE_DWORD:
                                                                        uint wValue32 = uint.Parse(strSetVal);
                                                                        valuesAry[0] = wValue32;
                                                                        break;
                                                                    case PlcLibrary.PlcTypeClass.DATATYPE_ULINT:
                                                                    case PlcLibrary.PlcTypeClass.DATATYPE_LWORD:
                                                                        // The 8 bytes are split into 32-bit words in memory
                                                                        // order; on a little-endian machine 4294967298 gives
                                                                        // valuesAry[0] = 2 and valuesAry[1] = 1.
                                                                        ulong wValue64 = ulong.Parse(strSetVal);
                                                                        byte[] bytesConv = BitConverter.GetBytes(wValue64);
                                                                        for (int x = 0; x < valuesAry.Length; x++)
                                                                        {
                                                                            valuesAry[x] = BitConverter.ToUInt32(bytesConv, x * 4);
                                                                        }
                                                                        break;
                                                                    // Negative values are sign-extended into the word:
                                                                    // SINT -1 becomes 4294967295 and INT -2 becomes
                                                                    // 4294967294.
                                                                    case PlcLibrary.PlcTypeClass.DATATYPE_SINT:
                                                                        sbyte wValue8 = sbyte.Parse(strSetVal);
                                                                        valuesAry[0] = (uint)wValue8;
                                                                        break;
                                                                    case PlcLibrary.PlcTypeClass.DATATYPE_INT:
                                                                        short wValue16net = Int16.Parse(strSetVal);
                                                                        valuesAry[0] = (uint)wValue16net;
                                                                        break;
                                                                    case PlcLibrary.PlcTypeClass.DATATYPE_DINT:
                                                                        int wValue32net = Int32.Parse(strSetVal);
                                                                        valuesAry[0] = (uint)wValue32net;
                                                                        break;
                                                                    case PlcLibrary.PlcTypeClass.DATATYPE_LINT:
                                                                        long wValue64net = long.Parse(strSetVal);
                                                                        byte[] bytesConvnet = BitConverter.GetBytes(wValue64net);
                                                                        for (int x = 0; x < valuesAry.Length; x++)
                                                                        {
                                                                            valuesAry[x] = BitConverter.ToUInt32(bytesConvnet, x * 4);
                                                                        }
                                                                        break;
                                                                    // The float's bit pattern is stored, not its value:
                                                                    // 1.5 becomes 0x3FC00000.
                                                                    case PlcLibrary.PlcTypeClass.DATATYPE_REAL:
                                                                        float wValue32Float = float.Parse(strSetVal);
                                                                        uint Value32 = BitConverter.ToUInt32(BitConverter.GetBytes(wValue32Float), 0);
                                                                        valuesAry[0] = Value32;
                                                                        break;
                                                                    // LREAL splits the double's 8 bytes into two words
                                                                    // the same way as the 64-bit integers.
                                                                    case PlcLibrary.PlcTypeClass.DATATYPE_LREAL:
                                                                        double wValue64Float = double.Parse(strSetVal);
                                                                        byte[] bytesConv64 = BitConverter.GetBytes(wValue64Float);
                                                                        for (int x = 0; x < valuesAry.Length; x++)
                                                                        {
                                                                            valuesAry[x] = BitConverter.ToUInt32(bytesConv64, x * 4);
                                                                        }
                                                                        break;
                                                                }
                                                                //===
                                                                symAry[0] = psitem.sSymbolName;
                                                                szArry[0] = psitem.uiValueSize;
                                                                // BOOL keeps only the lowest bit, so 3 writes 1 and
                                                                // 2 writes 0.
                                                                if (psitem.ulTypeId == (uint)PlcLibrary.PlcTypeClass.DATATYPE_BOOL) valuesAry[0] = (valuesAry[0] % 2);
                                                                // STRING has no case in the switch above; the text
                                                                // itself goes to the string write call together with
                                                                // the symbol's byte size.
                                                                if (psitem.ulTypeId == (uint)PlcLibrary.PlcTypeClass.DATATYPE_STRING)
                                                                {//STRING
                                                                    retErrArry = PlcLibrary.SelnoviaHandlerSyncWriteVarToPlc2(m_plchandle[pair.Key], psitem.sSymbolName, strSetVal, psitem.uiValueSize);
                                                                }
                                                                else
                                                                {//OTHER
                                                                    // Other types write one symbol, with its byte size,
                                                                    // from the packed words, using the handle stored
                                                                    // under this PLC's name in m_plchandle.
                                                                    retErrArry = PlcLibrary.SelnoviaHandlerSyncWriteVarsToPlc(m_plchandle[pair.Key], symAry, (uint)lenAry, valuesAry, szArry);
                                                                }
                                                                // A non-OK PLC result is logged with its enum name,
                                                                // and matching continues with the next tag.
                                                                if (retErrArry != (uint)PlcLibrary.PLC_RESULT.OK) LogAdd("Write value to PLC fail! " + (PlcLibrary.PLC_RESULT)retErrArry);
                                                            }
                                                        }

                                                    }

                                                } // foreach 
                                            } //foreach


                                        }
                                    }
                                }
                            }
                            //======================================================================End(Check topic)
                        }
                        catch (Exception ex)
                        {
                            LogAdd("Write value to PLC fail! " + ex.ToString());
                        }
                        break;

                    case MQTT.Device.DotNet.SDK.MessageType.TimeSync:
                        var command = (MQTT.Device.DotNet.SDK.Model.TimeSyncCommand)e.Message;

                        Console.WriteLine("UTC Time: {0}", command.UTCTime.ToString());
                        break;

                    // A configuration acknowledgement opens the publish gate; the ack's contents
                    // are not inspected.
                    case MQTT.Device.DotNet.SDK.MessageType.ConfigAck:
                        var ack = (MQTT.Device.DotNet.SDK.Model.ConfigAck)e.Message;

                        WACFGSTATE = WACFGSTATE_RUN;
                        break;
                    // A notification triggers a full republish of every known value, then opens
                    // the gate so the publish thread resumes sending changes.
                    case MQTT.Device.DotNet.SDK.MessageType.NotificationCommand:

                        this.force_pub_symbol();

                        WACFGSTATE = WACFGSTATE_RUN;
                        break;
                    // A heartbeat also opens the gate, so publishing starts even if no ConfigAck
                    // arrives.
                    case MQTT.Device.DotNet.SDK.MessageType.HeartbeatCommand:

                        WACFGSTATE = WACFGSTATE_RUN;
                        break;



                    default:
                        break;
                
                }
            }
            catch (Exception ex)
            {
                LogAdd("Receive message fail! " + ex.ToString());
            }
        }
        #endregion Publish Flow

        /// <summary>
        /// Runs every 1000 ms and enables Add only when the PLCs together hold at least one symbol;
        /// an exception is shown in a MessageBox.
        /// </summary>
        private void tmMonitor_Tick(object sender, System.EventArgs e)
        {
            try
            {
                int PLC_Symbol_Count = 0;
                for (int i = 0; i < m_PLCAry.Count; i++)
                {
                    PLC_Symbol_Count += m_PLCAry[i].PLCSymbolAry.Length;
                }
                if (PLC_Symbol_Count > 0)
                {
                    btnAddSym.Enabled = true;
                }
                else
                {
                    btnAddSym.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), m_DisplayName);
            }
        }
        /// <summary>
        /// Any finished cell edit stars the title of the selected tab to mark grid contents that
        /// are not yet applied.
        /// </summary>
        private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            string TitleText = "";
            if (this.tabControl.SelectedTab == this.tabPub)
            {
                TitleText = "Publish *";
            }
            else if (this.tabControl.SelectedTab == this.tabSub)
            {
                TitleText = "Subscribe *";
            }
            this.tabControl.SelectedTab.Text = TitleText;
        }

        /// <summary>
        /// The settings fields are editable only while the enable box is checked.
        /// </summary>
        private void chkEnWAMQTT_CheckedChanged(object sender, EventArgs e)
        {
            if (chkEnWAMQTT.Checked) panelCfg.Enabled = true;
            else panelCfg.Enabled = false;
        }
        /// <summary>
        /// Enables or disables the whole left panel, so no setting can change while it is disabled,
        /// and stores the opposite of enable in isAgentStart.
        /// </summary>
        public void EnableControlPanel(bool enable)
        {
            isAgentStart = !enable;
            this.panelLeft.Enabled = enable;
        }
        /// <summary>
        /// Returns true when the whole name is 1 to 21 characters long and none of them is #, %,
        /// &amp;, (, ), comma, period, space or =.
        /// </summary>
        private bool ChkTagName(string tagName)
        {
            bool result = false;
            // e.g. /p/PLC1/Speed (13 characters, slashes allowed) passes, Motor Speed fails on the
            // space, and a 22-character name fails on length.
            string pattern = "^([^#%&(),. =]){1,21}$";
            Match m = Regex.Match(tagName, pattern, RegexOptions.IgnoreCase);
            if (m.Success)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Replaces the grid's default comparison for every column with ClsCommon.Compare on the
        /// cell texts; Handled tells the grid to use SortResult.
        /// </summary>
        private void dataGridViewPub_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            var Rt = ClsCommon.Compare(e.CellValue1.ToString(), e.CellValue2.ToString());
            e.SortResult = Rt;
            e.Handled = true;
        }

        /// <summary>
        /// Same comparison for the Subscribe grid, so both grids order rows alike.
        /// </summary>
        private void dataGridViewSub_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            var Rt = ClsCommon.Compare(e.CellValue1.ToString(), e.CellValue2.ToString());
            e.SortResult = Rt;
            e.Handled = true;
        }
    }
}
