/*
 * Hosts the WISE-PaaS/DataHub settings panel. It edits the connection fields and two grids of
 * publish and subscribe symbols, and links PLC symbols to DataHub tags through the SDK's
 * EdgeAgent. Apply and Import rebuild a flat symbol list and a per-PLC dictionary from the grids,
 * and update_symbol then replaces the device's tag configuration on the server. A background
 * thread started by StartPublishThread polls every 500 ms, reconnects after repeated disconnected
 * passes and sends only changed values. Incoming write commands are matched by tag name to
 * subscribed symbols and written to the PLC, with the per-PLC dictionary locked on itself wherever
 * it is used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Globalization;
using System.Configuration;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using WISEPaaS.DataHub.Edge.DotNet.SDK;
using WISEPaaS.DataHub.Edge.DotNet.SDK.Model;
using static TelleTra.ClsCommon;
using static AltaDor.PlcLibrary;

namespace TelleTra
{
    public partial class SettingDataHub : UserControl
    {
        #region "Declare variables"
        /// <summary>
        /// Prefixed to every log line and used as the title of every message box; the constructor
        /// also builds the tool strip label and the enable label from it.
        /// </summary>
        public const string m_DisplayName = "WISE-PaaS/DataHub";
        /// <summary>
        /// Used as Id, Name, Type and Description of the single device uploaded to DataHub and as
        /// the DeviceId of every published tag, so configuration and data refer to the same device.
        /// </summary>
        public const string m_DeviceName = "TelleTra";
        /// <summary>
        /// Shared log grid owned by the caller; LogAdd inserts rows into it and switches to the
        /// grid's UI thread when called from elsewhere.
        /// </summary>
        DataGridView m_lvLog = null;
        private List<SettingPLC> m_PLCAry;
        /// <summary>
        /// getDataHubCfg copies these settings into the text boxes and the Enable checkbox, and
        /// setDataHubCfg copies the controls back.
        /// </summary>
        public DataHubConfiguration m_DataHubCfg;
        /// <summary>
        /// Replaced rather than reused on every ConnectDataHub call; stays null until the first
        /// connection attempt with all three settings filled in.
        /// </summary>
        public WISEPaaS.DataHub.Edge.DotNet.SDK.EdgeAgent _edgeAgent = null;                // DataHub

        public Thread dataHubClientThread = null;
        /// <summary>
        /// Flat list of applied symbols, rebuilt by Apply in tab order with the publish grid first,
        /// and replaced outright by RefreshSymConfiguration.
        /// </summary>
        public List<PubSubItem> m_sym;
        /// <summary>
        /// The same symbols grouped by PLC name. Every access, from the UI, the publish thread or
        /// the write-command handler, takes a lock on this dictionary.
        /// </summary>
        public Dictionary<string, List<PubSubItem>> m_plcsym;
        /// <summary>
        /// Per-PLC handle keyed like m_plcsym and passed to the PLC write calls; each new PLC name
        /// is entered here with 0.
        /// </summary>
        public Dictionary<string, uint> m_plchandle;
        /// <summary>
        /// These indexes follow the order the designer adds columns to both grids: Pub, Sub, PLC
        /// Name, Sym Name, Tag Name, Type. The two checkbox columns are hidden and hold "True" or
        /// "False" strings.
        /// </summary>
        public const int COLUMN_IDX_ENPUB = 0;
        public const int COLUMN_IDX_ENSUB = 1;
        public const int COLUMN_IDX_PLC_NAME = 2;
        public const int COLUMN_IDX_SYM_NAME = 3;
        public const int COLUMN_IDX_TOPIC = 4;
        public const int COLUMN_IDX_DATATYPE = 5;
        /// <summary>
        /// Set when the agent reports a connection; nothing in this class clears it again.
        /// </summary>
        public bool ConnectOnce = false;
        /// <summary>
        /// Holds the inverse of the flag last passed to EnableControlPanel.
        /// </summary>
        public bool isAgentStart = false;
        #endregion

        #region "Contructor"
        public SettingDataHub(List<SettingPLC> PLCAry, DataGridView lvLog, ref DataHubConfiguration DataHubCfg)
        {
            InitializeComponent();
            this.toolStripLabel1.Text = m_DisplayName + " Setting";
            this.labEn.Text = m_DisplayName;
            m_lvLog = lvLog;
            m_PLCAry = PLCAry;
            m_sym = new List<PubSubItem>();
            m_plcsym = new Dictionary<string, List<PubSubItem>>();
            m_plchandle = new Dictionary<string, uint>();
            // The settings are copied into the field and shown in the controls only when they
            // differ from the field's current value; otherwise the controls keep their designer
            // defaults.
            if (m_DataHubCfg.Equals(DataHubCfg) == false)
            {
                m_DataHubCfg = DataHubCfg;
                getDataHubCfg();
            }

            // Needed in addition to the CheckedChanged handler, because setting Checked in
            // getDataHubCfg raises that event only when the value actually changes, and the panel
            // starts out enabled.
            if (chkEnDataHub.Checked == true) this.panelCfg.Enabled = true;
            else this.panelCfg.Enabled = false;
        }

        /// <summary>
        /// Reloads the controls from new settings without comparing them with the current ones
        /// first.
        /// </summary>
        public void RefreshConfiguration(ref DataHubConfiguration DataHubCfg)
        {
            m_DataHubCfg = DataHubCfg;
            getDataHubCfg();
        }

        /// <summary>
        /// Replaces the shown and applied symbols with the given list. Both grids and the per-PLC
        /// grouping are cleared, then each item is placed in a grid and grouped by PLC name. m_sym
        /// takes the caller's list reference rather than a copy, so both sides share one list
        /// afterwards.
        /// </summary>
        public void RefreshSymConfiguration(ref List<PubSubItem> plcsym)
        {
                m_sym.Clear();
                // The grouping is cleared under the lock, so the publish thread and the
                // write-command handler never see a half-emptied mapping.
                lock (m_plcsym) 
                {
                    foreach (var plcsym_each in m_plcsym)
                    {
                        m_plcsym[plcsym_each.Key].Clear();
                    }
                    m_plcsym.Clear();
                    m_plchandle.Clear();
                }

                dataGridViewPub.Rows.Clear();
                dataGridViewSub.Rows.Clear();
                // A null or empty list leaves both grids and the mapping empty.
                if (plcsym != null && plcsym.Count > 0)
                {
                    m_sym = plcsym;
                    for (int c = 0; c < m_sym.Count; c++)
                    {
                        bool isAdded = false;
                        PubSubItem sym = m_sym[c];
                        // An item flagged for publish goes only to the publish grid, even if it is
                        // also flagged for subscribe. An item with neither flag is shown in no
                        // grid but is still grouped below.
                        if (sym.isPub == true)
                        {
                            string[] row = new string[] { sym.isPub.ToString(), "False", sym.sPLCName, sym.sSymbolName, sym.sTopic, sym.sValueType };
                            dataGridViewPub.Rows.Add(row);
                        }
                        else if(sym.isSub == true)
                        {
                            string[] row = new string[] { "False", sym.isSub.ToString(), sym.sPLCName, sym.sSymbolName, sym.sTopic, sym.sValueType };
                            dataGridViewSub.Rows.Add(row);
                        }
                        // Linear search over the keys for this item's PLC name; when the name is
                        // found, the item joins that group.
                        lock (m_plcsym)
                        {
                            foreach (var plcsym_each in m_plcsym)
                            {
                                if (plcsym_each.Key == sym.sPLCName)
                                {
                                    m_plcsym[sym.sPLCName].Add(sym);
                                    isAdded = true;
                                    break;
                                }
                            }
                        }
                        // First item of a PLC: create its group and a handle entry of 0. Example:
                        // items on PLC1, PLC2 and PLC1 produce two keys, with PLC1 holding two
                        // items.
                        if (!isAdded)
                        {
                            List<PubSubItem> psia = new List<PubSubItem>();
                            lock (m_plcsym)
                            {
                                m_plchandle.Add(sym.sPLCName, 0);
                                m_plcsym.Add(sym.sPLCName, psia);
                                m_plcsym[sym.sPLCName].Add(sym);
                            }
                        }
                    }
                }
        }

        /// <summary>
        /// Prefixes the message with the display name, stamps it with local time in yyyy/MM/dd
        /// HH:mm:ss:fff form and inserts it at row 0, so the newest entry is on top.
        /// </summary>
        private void LogAdd(string msg)
        {
            try
            {
                msg = "[" + SettingDataHub.m_DisplayName + "] " + msg;
                string[] log = { System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:fff", CultureInfo.InvariantCulture), msg };
                // Calls from the publish thread or SDK events are queued onto the log grid's
                // thread with BeginInvoke, which returns without waiting for the insert.
                if (m_lvLog.InvokeRequired == true)
                    m_lvLog.BeginInvoke(new MethodInvoker(
                    delegate ()
                    {
                        m_lvLog.Rows.Insert(0, log);
                    }));
                else m_lvLog.Rows.Insert(0, log);
            }
            catch (Exception ex)
            {
                // A logging failure is shown in a message box instead of reaching the caller.
                MessageBox.Show(ex.ToString(), m_DisplayName);
            }
        }

        /// <summary>
        /// Pushes the stored settings into the controls. Setting the Enable checkbox raises
        /// CheckedChanged when its value changes, which enables or disables the config panel.
        /// </summary>
        public void getDataHubCfg()
        {
            this.chkEnDataHub.Checked = m_DataHubCfg.EnDataHub;
            this.txtDataHubNodeID.Text = m_DataHubCfg.DataHubNodeID;
            this.txtDataHubCredentialKey.Text = m_DataHubCfg.DataHubCredentialKey;
            this.txtDataHubAPIUrl.Text = m_DataHubCfg.DataHubAPIUrl;
        }

        /// <summary>
        /// Copies the controls into the stored settings. It returns false when DataHub is enabled
        /// and any of node ID, credential key or API URL is empty. The enable flag is stored before
        /// that check, so a false result still leaves it updated while the three text fields keep
        /// their old values.
        /// </summary>
        public bool setDataHubCfg()
        {
            try
            {
                bool ret = true;
                m_DataHubCfg.EnDataHub = this.chkEnDataHub.Checked;
                // The fields are required only when DataHub is enabled; when it is disabled, empty
                // values are copied as they are.
                if (m_DataHubCfg.EnDataHub == true)
                if (string.IsNullOrEmpty(this.txtDataHubNodeID.Text) || string.IsNullOrEmpty(this.txtDataHubCredentialKey.Text) || string.IsNullOrEmpty(this.txtDataHubAPIUrl.Text))
                {
                    MessageBox.Show("WISE-PaaS/DataHub configuration can not be empty !", m_DisplayName);
                    return false;
                }
                m_DataHubCfg.DataHubNodeID = this.txtDataHubNodeID.Text;
                m_DataHubCfg.DataHubCredentialKey = this.txtDataHubCredentialKey.Text;
                m_DataHubCfg.DataHubAPIUrl = this.txtDataHubAPIUrl.Text;
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), m_DisplayName);
                return false;
            }
        }
        #endregion

        #region "Data Hub"
        /// <summary>
        /// Builds a new EdgeAgent from the stored settings and calls Connect. With any of the three
        /// settings empty, it only logs a message and returns. A successful connection is reported
        /// through the Connected handler, which uploads the tag configuration.
        /// </summary>
        public void ConnectDataHub()
        {
            if (string.IsNullOrEmpty(m_DataHubCfg.DataHubNodeID) || string.IsNullOrEmpty(m_DataHubCfg.DataHubCredentialKey) || string.IsNullOrEmpty(m_DataHubCfg.DataHubAPIUrl))
            {
                LogAdd("WISE-PaaS/DataHub configuration can not be empty !");
                return;
            }

            // An existing agent is disconnected if connected and then dropped, so every call,
            // including each retry from the publish loop, starts from a fresh agent.
            if (_edgeAgent != null)
            {
                if (_edgeAgent.IsConnected)
                    _edgeAgent.Disconnect();
                _edgeAgent = null;
            }

            if (_edgeAgent == null)
            {
                #region Setup Options
                // Auto-reconnect is off here; reconnection is driven by the publish loop's retry
                // counter instead. All three values are trimmed, so stray spaces typed into the
                // text boxes do not reach the SDK.
                EdgeAgentOptions options = new EdgeAgentOptions()
                {
                    DCCS = new DCCSOptions()
                    {
                        CredentialKey = m_DataHubCfg.DataHubCredentialKey.Trim(),
                        APIUrl = m_DataHubCfg.DataHubAPIUrl.Trim()
                    },
                    AutoReconnect = false,
                    ReconnectInterval = 1000,
                    NodeId = m_DataHubCfg.DataHubNodeID.Trim(),
                    Heartbeat = 60000,                                      // 60s
                    DataRecover = false,
                    UseSecure = false
                };
                #endregion

                // The handlers attach to the new agent before Connect is called, so the Connected
                // event is not missed.
                _edgeAgent = new EdgeAgent(options);

                _edgeAgent.Connected += _edgeAgent_Connected;
                _edgeAgent.Disconnected += _edgeAgent_Disconnected;
                _edgeAgent.MessageReceived += this._edgeAgent_MessageReceived;
            }
            else
            {
                _edgeAgent.Options.NodeId = m_DataHubCfg.DataHubNodeID.Trim();
                _edgeAgent.Options.UseSecure = false;
                _edgeAgent.Options.DCCS = new DCCSOptions()
                {
                    CredentialKey = m_DataHubCfg.DataHubCredentialKey.Trim(),
                    APIUrl = m_DataHubCfg.DataHubAPIUrl.Trim()
                };
            }
            _edgeAgent.Connect();
        }

        /// <summary>
        /// Disconnects the current agent but keeps it. If the publish loop is running, it then
        /// counts disconnected passes and reconnects.
        /// </summary>
        public void DisconnectDataHub()
        {
            if (_edgeAgent == null) return;
            _edgeAgent.Disconnect();
        }

        /// <summary>
        /// On every connection, the server-side tag configuration is rebuilt from the current
        /// grouping before the success is logged. The upload blocks this handler until the server
        /// answers, and only then is ConnectOnce set.
        /// </summary>
        private void _edgeAgent_Connected(object sender, EdgeAgentConnectedEventArgs e)
        {
            update_symbol();
            ConnectOnce = true;

            LogAdd("Connect success!");
        }

        private void _edgeAgent_Disconnected(object sender, DisconnectedEventArgs e)
        {
        }

        /// <summary>
        /// Asks DataHub to delete the configuration by uploading a Delete action with an empty
        /// node. It blocks on the task and discards the result, and does nothing when no agent
        /// exists.
        /// </summary>
        private void DeleteAllConfig()
        {
            if (_edgeAgent == null)
            {
                return;
            }
            EdgeConfig config = new EdgeConfig();
            config.Node = new EdgeConfig.NodeConfig();
            var res = _edgeAgent.UploadConfig(ActionType.Delete, config).Result;
        }

        /// <summary>
        /// Builds one device named m_DeviceName with one tag per grouped symbol, chosen by the
        /// symbol's type string, then uploads it with Delsert and returns the server's result. The
        /// tag names are the symbols' topics: the same names pub_symbol sends data under and
        /// incoming write commands are matched against.
        /// </summary>
        private bool UpdateDataHubTagConfig()
        {
            bool ret = false;

            EdgeConfig edgeConfig = new EdgeConfig();
            edgeConfig.Node = new EdgeConfig.NodeConfig();
            edgeConfig.Node.DeviceList = new List<EdgeConfig.DeviceConfig>();
            EdgeConfig.DeviceConfig deviceCfg = new EdgeConfig.DeviceConfig()
            {
                Id = m_DeviceName,
                Name = m_DeviceName,
                Type = m_DeviceName,
                Description = m_DeviceName
            };
            if (deviceCfg.AnalogTagList != null) deviceCfg.AnalogTagList.Clear();
            if (deviceCfg.DiscreteTagList != null) deviceCfg.DiscreteTagList.Clear();
            if (deviceCfg.TextTagList != null) deviceCfg.TextTagList.Clear();
            // Fresh lists on each call, so tags from an earlier upload are never carried over.
            deviceCfg.AnalogTagList = new List<EdgeConfig.AnalogTagConfig>();
            deviceCfg.DiscreteTagList = new List<EdgeConfig.DiscreteTagConfig>();
            deviceCfg.TextTagList = new List<EdgeConfig.TextTagConfig>();
            lock (m_plcsym)
            {
                if (m_plcsym.Count > 0)
                {
                    foreach (var plcsym_each in m_plcsym)
                    {
                        for (int c = 0; c < plcsym_each.Value.Count; c++)
                        {
                            PubSubItem sym = plcsym_each.Value[c];
                            switch (sym.sValueType)
                            {
                                // BOOL becomes a discrete tag with two states, 0 and 1, which
                                // matches the 0 or 1 values pub_symbol sends for BOOL.
                                case "BOOL":
                                    var DigiTagCfg = new EdgeConfig.DiscreteTagConfig()
                                    {
                                        Name = sym.sTopic,
                                        Description = sym.sTopic,
                                        ReadOnly = false,
                                        ArraySize = 0,
                                        State0 = "0",                              // for discrete tag type
                                        State1 = "1",
                                        State2 = String.Empty,
                                        State3 = String.Empty,
                                        State4 = String.Empty,
                                        State5 = String.Empty,
                                        State6 = String.Empty,
                                        State7 = String.Empty
                                    };
                                    deviceCfg.DiscreteTagList.Add(DigiTagCfg);
                                    break;
                                // All integer and floating-point types share one analog tag form:
                                // span 0 to 1000, no unit, 4 integer digits and 2 fraction digits
                                // for display.
                                case "USINT":
                                case "BYTE":
                                case "UINT":
                                case "WORD":
                                case "UDINT":
                                case "DWORD":
                                case "SINT":
                                case "INT":
                                case "DINT":
                                case "REAL":
                                case "LINT":
                                case "LREAL":
                                case "LWORD":
                                case "ULINT":
                                    var AnalogTagCfg = new EdgeConfig.AnalogTagConfig()
                                    {
                                        Name = sym.sTopic,
                                        Description = sym.sTopic,
                                        ReadOnly = false,
                                        ArraySize = 0,
                                        SpanHigh = 1000,                             // for analog tag type
                                        SpanLow = 0,
                                        EngineerUnit = String.Empty,
                                        IntegerDisplayFormat = 4,
                                        FractionDisplayFormat = 2
                                    };
                                    deviceCfg.AnalogTagList.Add(AnalogTagCfg);
                                    break;
                                // STRING becomes a text tag with no extra settings.
                                case "STRING":
                                    var TextTagCfg = new EdgeConfig.TextTagConfig()
                                    {
                                        Name = sym.sTopic,
                                        Description = sym.sTopic,
                                        ReadOnly = false,
                                        ArraySize = 0
                                    };
                                    deviceCfg.TextTagList.Add(TextTagCfg);
                                    break;
                                // Any other type string gets no tag configuration, though
                                // pub_symbol may still send its value under the topic.
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            edgeConfig.Node.DeviceList.Add(deviceCfg);
            // Blocks the calling thread until the upload task completes. It is reached from the
            // Connected handler and, through Apply, from the UI thread.
            ret = _edgeAgent.UploadConfig(ActionType.Delsert, edgeConfig).Result;
            return ret;
        }
        #endregion

        #region "Click Event"
        /// <summary>
        /// Collapses or restores the settings panel; the arrow on the button points the way the
        /// next click moves it.
        /// </summary>
        private void btnSplit_Click(object sender, EventArgs e)
        {
            if (this.panelLeft.Visible == false)
            {
                this.panelLeft.Visible = true;
                this.btnSplit.Text = "<";
            }
            else
            {
                this.panelLeft.Visible = false;
                this.btnSplit.Text = ">";
            }
        }

        /// <summary>
        /// Validates the topics in both grids, then rebuilds m_sym and the per-PLC grouping from
        /// them and re-uploads the tag configuration. All validation runs before the old mapping is
        /// cleared, so a rejected Apply leaves the previously applied symbols in use.
        /// </summary>
        private void toolApplySym_Click(object sender, EventArgs e)
        {
            int i;
            bool chkSamedata = false;
            string sDupTopic = "";
            // The topics of both grids go into one array, so a topic may not appear in publish and
            // subscribe at the same time.
            string[] sTopic = new string[dataGridViewPub.RowCount + dataGridViewSub.RowCount];

            int cnt = 0;
            for (i = 0; i < dataGridViewPub.RowCount; i++)
            {
                sTopic[cnt] = ClsCommon.chkTableCellValieToString(dataGridViewPub[COLUMN_IDX_TOPIC, i].Value);
                cnt++;
            }
            for (i = 0; i < dataGridViewSub.RowCount; i++)
            {
                sTopic[cnt] = ClsCommon.chkTableCellValieToString(dataGridViewSub[COLUMN_IDX_TOPIC, i].Value);
                cnt++;
            }

            // The pairwise comparison stops at the first repeat, and only that one topic is
            // reported. Example: topics A, B, A stop at i=0, j=2 with sDupTopic = A.
            for (i = 0; i < sTopic.Length; i++)
            {
                string src = sTopic[i];
                for (int j = i + 1; j < sTopic.Length; j++)
                {
                    string dest = sTopic[j];
                    if (src == dest)
                    {
                        chkSamedata = true;
                        sDupTopic = dest;
                        break;
                    }
                }
                if (chkSamedata)
                {
                    break;
                }
            }

            if (chkSamedata)
            {
                MessageBox.Show("Dupicate Topic: " + sDupTopic, m_DisplayName);
                return;
            }

            // Every topic must pass ChkTagName; the first failing one is reported and nothing is
            // applied.
            for (int j = 0; j < this.tabControl.TabPages.Count; j++)
            {
                DataGridView dataGridView = dataGridViewPub;
                if (this.tabControl.TabPages[j] == tabPub)
                {
                    dataGridView = dataGridViewPub;
                }
                else if (this.tabControl.TabPages[j] == tabSub)
                {
                    dataGridView = dataGridViewSub;
                }
                else { break; }

                for (i = 0; i < dataGridView.RowCount; i++)
                {
                    string _sTopic = ClsCommon.chkTableCellValieToString(dataGridView[COLUMN_IDX_TOPIC, i].Value);
                    bool result = ChkTagName(_sTopic);
                    if (result == false)
                    {
                        MessageBox.Show("Tag name \"" + _sTopic + "\" is invalid. \nThe maximum length of the string is 128. \n \".,\" and space are not allowed.", m_DisplayName);
                        return;
                    }
                }
            }

            lock (m_plcsym)
            {
                foreach (var plcsym_each in m_plcsym)
                {
                    m_plcsym[plcsym_each.Key].Clear();
                }
                m_plcsym.Clear();
                m_plchandle.Clear();
            }

            m_sym.Clear();

            // Rows are read in tab order, publish grid first. The checkbox cells hold strings that
            // Convert.ToBoolean turns back into bools.
            for (int j = 0; j < this.tabControl.TabPages.Count; j++)
            {
                DataGridView dataGridView = dataGridViewPub;
                if (this.tabControl.TabPages[j] == tabPub)
                {
                    dataGridView = dataGridViewPub;
                }
                else if (this.tabControl.TabPages[j] == tabSub) 
                {
                    dataGridView = dataGridViewSub;
                }
                else { break; }           
                
                for (i = 0; i < dataGridView.RowCount; i++)
                {
                    PubSubItem s = new PubSubItem();
                    s.isPub = System.Convert.ToBoolean(dataGridView[COLUMN_IDX_ENPUB, i].Value);
                    s.isSub = System.Convert.ToBoolean(dataGridView[COLUMN_IDX_ENSUB, i].Value);
                    s.sTopic = ClsCommon.chkTableCellValieToString(dataGridView[COLUMN_IDX_TOPIC, i].Value);
                    s.sPLCName = ClsCommon.chkTableCellValieToString(dataGridView[COLUMN_IDX_PLC_NAME, i].Value);
                    s.sSymbolName = ClsCommon.chkTableCellValieToString(dataGridView[COLUMN_IDX_SYM_NAME, i].Value);
                    s.sValueType = ClsCommon.chkTableCellValieToString(dataGridView[COLUMN_IDX_DATATYPE, i].Value);

                    m_sym.Add(s);
                    bool isAdded = false;
                    lock (m_plcsym)
                    {
                        foreach (var plcsym_each in m_plcsym)
                        {
                            if (plcsym_each.Key == s.sPLCName)
                            {
                                m_plcsym[s.sPLCName].Add(s);
                                isAdded = true;
                                break;
                            }
                        }
                    }
                    // A new PLC name gets a new group and a handle entry of 0, the same as in
                    // RefreshSymConfiguration.
                    if (!isAdded)
                    {
                        List<PubSubItem> psia = new List<PubSubItem>();
                        lock (m_plcsym)
                        {
                            m_plchandle.Add(s.sPLCName, 0);
                            m_plcsym.Add(s.sPLCName, psia);
                            m_plcsym[s.sPLCName].Add(s);
                        }
                    }
                }
            }
            // The tag configuration is uploaded only if an agent exists and is connected;
            // otherwise the new topics reach DataHub on the next Connected event. The tab titles
            // lose their * marker once the symbols are applied.
            update_symbol();
            tabPub.Text = "Publish";
            tabSub.Text = "Subscribe";
            LogAdd("Publish / Subscribe list changed.");
        }

        /// <summary>
        /// Opens the symbol selection dialog modally; the chosen symbols arrive through its
        /// ApplyClick event, handled by frmSelSym_ApplyAddSymClick.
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
        /// Appends the chosen symbols to the grid of the selected tab with a generated topic, sorts
        /// that grid by topic and marks the tab with * until Apply. Example: PLC1 with symbol
        /// MAIN.fb.Counter gives /p/PLC1/Counter on the publish tab or /s/PLC1/Counter on the
        /// subscribe tab.
        /// </summary>
        void frmSelSym_ApplyAddSymClick(List<PubSubItem> sym)
        {
            string text = "";
            if (this.tabControl.SelectedTab == tabPub)
            {
                for (int i = 0; i < sym.Count; i++)
                {
                    // Only the part after the last dot is kept, and a name without dots is used
                    // whole. A PLC name containing a dot or a space makes the topic fail
                    // ChkTagName at Apply.
                    string[] sname = sym[i].sSymbolName.Split('.');
                    string tp = "/p/" + sym[i].sPLCName + "/" + sname[sname.Length - 1];
                    string[] row = { "True", "False", sym[i].sPLCName, sym[i].sSymbolName, tp, sym[i].sValueType };
                    dataGridViewPub.Rows.Add(row);
                }
                text = "Publish *";
                dataGridViewPub.Sort(dataGridViewPub.Columns[COLUMN_IDX_TOPIC], ListSortDirection.Ascending);
            }
            else if (this.tabControl.SelectedTab == tabSub)
            {
                for (int i = 0; i < sym.Count; i++)
                {
                    string[] sname = sym[i].sSymbolName.Split('.');
                    string tp = "/s/" + sym[i].sPLCName + "/" + sname[sname.Length - 1];
                    string[] row = { "False", "True", sym[i].sPLCName, sym[i].sSymbolName, tp, sym[i].sValueType };
                    dataGridViewSub.Rows.Add(row);
                }
                text = "Subscribe *";
                dataGridViewSub.Sort(dataGridViewSub.Columns[COLUMN_IDX_TOPIC], ListSortDirection.Ascending);
            }

            // The tab is marked as changed only when something was added.
            if (sym.Count > 0) this.tabControl.SelectedTab.Text = text;
        }

        /// <summary>
        /// Removes the selected rows of the current tab's grid and marks that tab as changed.
        /// </summary>
        private void toolDelSym_Click(object sender, EventArgs e)
        {
            string text = "";
            DataGridView dataGridView = dataGridViewPub;
            if (this.tabControl.SelectedTab == tabPub)
            {
                dataGridView = dataGridViewPub;
                text = "Publish *";
            }
            else if (this.tabControl.SelectedTab == tabSub)
            {
                dataGridView = dataGridViewSub;
                text = "Subscribe *";
            }

            if (dataGridView.SelectedRows.Count > 0)
            {
                // Counts down from the last selected index and leaves through the check below once
                // i drops under 0. Removing a row shrinks SelectedRows, so working from the end
                // keeps the remaining indexes valid.
                for (int i = dataGridView.SelectedRows.Count - 1; i < dataGridView.SelectedRows.Count; i--)
                {
                    if (i < 0)
                    {
                        break;
                    }
                    dataGridView.Rows.Remove(dataGridView.SelectedRows[i]);
                }
                this.tabControl.SelectedTab.Text = text;
            }
        }

        /// <summary>
        /// Loads a symbol list saved by Export and shows it in the grids. The list is not applied
        /// until Apply, hence both tabs get the * marker.
        /// </summary>
        private void toolImportSym_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.DefaultExt = "xml";
                ofd.Filter = "xml files (*.xml)|*.xml";
                ofd.Title = "Open a symbol list file.";
                if (ofd.ShowDialog() != DialogResult.OK) return;

                List<PubSubItem> symlist = new List<PubSubItem>();
                string filename = ofd.FileName;
                XmlSerializer formatter = new XmlSerializer(symlist.GetType());
                using StreamReader reader = new StreamReader(filename);
                // DTDs are refused and no resolver is set, so reading the file does not fetch any
                // external resource.
                XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings() { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
                symlist = (List<PubSubItem>)formatter.Deserialize(xmlReader);
                reader.Close();

                RefreshSymConfiguration(ref symlist);
                tabPub.Text = "Publish *";
                tabSub.Text = "Subscribe *";
            }
            catch (Exception)
            {
                // Any read or format error is only logged. Deserialization happens before
                // RefreshSymConfiguration, so a bad file leaves the grids as they were.
                LogAdd("Load symbol list file fail.");
            }
        }

        /// <summary>
        /// Writes both grids to an XML file in the same List&lt;PubSubItem&gt; form that Import
        /// reads. Publish rows are saved with isSub false and subscribe rows with isPub false.
        /// </summary>
        private void toolExportSym_Click(object sender, EventArgs e)
        {
            try
            {
                List<PubSubItem> symlist = new List<PubSubItem>();
                for (int i = 0; i < dataGridViewPub.RowCount; i++)
                {
                    PubSubItem s = new PubSubItem();
                    s.isPub = System.Convert.ToBoolean(dataGridViewPub[COLUMN_IDX_ENPUB, i].Value);
                    s.isSub = false;
                    s.sTopic = ClsCommon.chkTableCellValieToString(dataGridViewPub[COLUMN_IDX_TOPIC, i].Value);
                    s.sPLCName = ClsCommon.chkTableCellValieToString(dataGridViewPub[COLUMN_IDX_PLC_NAME, i].Value);
                    s.sSymbolName = ClsCommon.chkTableCellValieToString(dataGridViewPub[COLUMN_IDX_SYM_NAME, i].Value);
                    s.sValueType = ClsCommon.chkTableCellValieToString(dataGridViewPub[COLUMN_IDX_DATATYPE, i].Value);
                    symlist.Add(s);
                }
                for (int i = 0; i < dataGridViewSub.RowCount; i++)
                {
                    PubSubItem s = new PubSubItem();
                    s.isPub = false;
                    s.isSub = System.Convert.ToBoolean(dataGridViewSub[COLUMN_IDX_ENSUB, i].Value);
                    s.sTopic = ClsCommon.chkTableCellValieToString(dataGridViewSub[COLUMN_IDX_TOPIC, i].Value);
                    s.sPLCName = ClsCommon.chkTableCellValieToString(dataGridViewSub[COLUMN_IDX_PLC_NAME, i].Value);
                    s.sSymbolName = ClsCommon.chkTableCellValieToString(dataGridViewSub[COLUMN_IDX_SYM_NAME, i].Value);
                    s.sValueType = ClsCommon.chkTableCellValieToString(dataGridViewSub[COLUMN_IDX_DATATYPE, i].Value);
                    symlist.Add(s);
                }

                SaveFileDialog svd = new SaveFileDialog();
                svd.Filter = "xml files (*.xml)|*.xml";
                svd.Title = "Save symbol list.";
                svd.ShowDialog();

                // Cancelling the dialog leaves FileName empty, so nothing is written.
                if (svd.FileName != "")
                {
                    string filename = svd.FileName;
                    XmlSerializer formatter = new XmlSerializer(symlist.GetType());
                    using StreamWriter writer = new StreamWriter(filename);
                    formatter.Serialize(writer, symlist);
                    writer.Close();
                    LogAdd("Save symbol list file success.");
                }
            }
            catch (Exception)
            {
                LogAdd("Save symbol list file fail.");
            }
        }

        /// <summary>
        /// Sets the run flag before starting the thread, so the loop's first check after its
        /// initial sleep keeps it running. Each call creates a new thread.
        /// </summary>
        public void StartPublishThread()
        {
            isPubTaskStart = true;
            dataHubClientThread = new Thread(this.pub_symbol);
            dataHubClientThread.Name = "dataHubClientThread";
            dataHubClientThread.Start();
        }

        /// <summary>
        /// Clears the flag and waits for the thread to leave its loop. The thread notices only
        /// after its current sleep, so this call can block for about 500 ms plus one pass.
        /// </summary>
        public void StopPublishThread()
        {
            try
            {
                isPubTaskStart = false;
                if (dataHubClientThread != null)
                {
                    dataHubClientThread.Join();
                    dataHubClientThread = null;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), m_DisplayName);
            }
        }

        #endregion

        #region "data hub tag"
        /// <summary>
        /// Replaces the server-side tag configuration when connected: first a Delete of everything,
        /// then a Delsert of the current grouping. Without a connected agent it does nothing, and
        /// errors appear in a message box instead of reaching the caller.
        /// </summary>
        private void update_symbol()
        {
            try
            {
                if (_edgeAgent == null) return;
                if (_edgeAgent.IsConnected == true)
                {
                    DeleteAllConfig();
                    UpdateDataHubTagConfig();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), m_DisplayName);
            }
        }

        /// <summary>
        /// Run flag, read by the publish loop once per pass.
        /// </summary>
        public bool isPubTaskStart = false;
        public const int PUBLISH_TASK_INTERVAL = 500;
        /// <summary>
        /// Publish loop on dataHubClientThread. Each pass sleeps 500 ms and stops if the flag is
        /// cleared. It then either counts toward a reconnect while disconnected, or sends every
        /// symbol whose read value changed since it was last published.
        /// </summary>
        private void pub_symbol()
        {
            try
            {
                EdgeData data = new EdgeData();
                while (true)
                {
                    Thread.Sleep(PUBLISH_TASK_INTERVAL);

                    if (isPubTaskStart == false)
                    {
                        break;
                    }

                    // With no agent yet, the pass does nothing; the loop only reconnects agents
                    // that already exist.
                    if (_edgeAgent == null)
                    {
                    }
                    else if (_edgeAgent.IsConnected == false)
                    {
                        // One count per disconnected pass. At 20 passes, about 10 s at 500 ms
                        // each, ConnectDataHub builds a new agent. "Reconnecting..." is logged
                        // only for the first attempt in a run of failures, because RetryCount is
                        // reset once a pass sees the agent connected.
                        RetryReconnect++;
                        if (RetryReconnect >= MAX_MQTT_RETRY_CONN_CNT)
                        {
                            if (RetryCount == 0) LogAdd("Reconnecting...");
                            RetryCount++;
                            ConnectDataHub();
                            RetryReconnect = 0;
                        }
                    }
                    else
                    {
                        RetryReconnect = 0;
                        RetryCount = 0;
                        // The lock is held for the whole pass, including SendData, so Apply,
                        // Import and write commands wait until the send completes.
                        lock (m_plcsym)
                        {
                            if (m_plcsym.Count > 0)
                            {
                                if (data != null)
                                    if (data.TagList.Count > 0)
                                    {
                                        data.TagList.Clear();
                                    }

                                data = new EdgeData();
                                List<PubSubItem> sentItems = new List<PubSubItem>();
                                foreach (var plcsym_each in m_plcsym)
                                {
                                    for (int c = 0; c < plcsym_each.Value.Count; c++)
                                    {
                                        PubSubItem sym = plcsym_each.Value[c];
                                        // A symbol is sent only when its current read string
                                        // differs from the last published string and its type is
                                        // known; unchanged values send nothing.
                                        if (sym.strPrevPubValue != sym.strCurrSymReadValue && sym.ulTypeId != (uint)PlcTypeClass.DATATYPE_UNKNOWN)
                                        {
                                            try
                                            {
                                                if (sym.rawData.Length < 0) continue;
                                                var tag = new EdgeData.Tag()
                                                {
                                                    DeviceId = m_DeviceName,
                                                    TagName = sym.sTopic
                                                };
                                                // Numbers are decoded from rawData starting at
                                                // offset 0 with BitConverter, which follows the
                                                // machine's byte order. Example for UINT: rawData
                                                // {0x34, 0x12} gives 0x1234 = 4660 on a
                                                // little-endian machine.
                                                switch (sym.ulTypeId)
                                                {
                                                    case (uint)PlcTypeClass.DATATYPE_BOOL:
                                                        // Only the lowest bit counts: a raw byte of 3
                                                        // publishes 1, and 2 publishes 0.
                                                        tag.Value = sym.rawData[0] % 2;
                                                        break;
                                                    case (uint)PlcTypeClass.DATATYPE_BYTE:
                                                    case (uint)PlcTypeClass.DATATYPE_USINT:
                                                        tag.Value = sym.rawData[0];
                                                        break;
                                                    case (uint)PlcTypeClass.DATATYPE_WORD:
                                                    case (uint)PlcTypeClass.DATATYPE_UINT:
                                                        tag.Value = BitConverter.ToUInt16(sym.rawData, 0);
                                                        break;
                                                    case (uint)PlcTypeClass.DATATYPE_DWORD:
                                                    case (uint)PlcTypeClass.DATATYPE_UDINT:
                                                        tag.Value = BitConverter.ToUInt32(sym.rawData, 0);
                                                        break;
                                                    case (uint)PlcTypeClass.DATATYPE_LWORD:
                                                    case (uint)PlcTypeClass.DATATYPE_ULINT:
                                                        tag.Value = BitConverter.ToUInt64(sym.rawData, 0);
                                                        break;
                                                    case (uint)PlcTypeClass.DATATYPE_SINT:
                                                        // Reinterprets the byte as signed: 0xFF publishes
                                                        // -1.
                                                        tag.Value = (sbyte)sym.rawData[0];
                                                        break;
                                                    case (uint)PlcTypeClass.DATATYPE_INT:
                                                        tag.Value = BitConverter.ToInt16(sym.rawData, 0);
                                                        break;
                                                    case (uint)PlcTypeClass.DATATYPE_DINT:
                                                        tag.Value = BitConverter.ToInt32(sym.rawData, 0);
                                                        break;
                                                    case (uint)PlcTypeClass.DATATYPE_LINT:
                                                        tag.Value = BitConverter.ToInt64(sym.rawData, 0);
                                                        break;
                                                    case (uint)PlcTypeClass.DATATYPE_LREAL:
                                                        tag.Value = BitConverter.ToDouble(sym.rawData, 0);
                                                        break;
                                                    case (uint)PlcTypeClass.DATATYPE_REAL:
                                                        tag.Value = BitConverter.ToSingle(sym.rawData, 0);
                                                        break;
                                                    // STRING, and any type without its own case,
                                                    // publishes the read value's string form instead of
                                                    // raw bytes.
                                                    case (uint)PlcTypeClass.DATATYPE_STRING:
                                                        tag.Value = sym.strCurrSymReadValue;
                                                        break;
                                                    default:
                                                        tag.Value = sym.strCurrSymReadValue;
                                                        break;
                                                }
                                                // The value is recorded as published now; sentItems
                                                // keeps these items so that a failed send can undo
                                                // this.
                                                data.TagList.Add(tag);
                                                sym.strPrevPubValue = sym.strCurrSymReadValue;
                                                sentItems.Add(sym);
                                                plcsym_each.Value[c] = sym;
                                            }
                                            catch (Exception ex)
                                            {
                                                // A conversion error, for example rawData shorter
                                                // than the type needs, skips only this symbol. Its
                                                // previous value was not updated, so it stays
                                                // unpublished and is tried again on the next pass.
                                                LogAdd("Convert type exception: " + ex.ToString());
                                            }
                                        }
                                    }
                                }
                                if (data.TagList.Count > 0)
                                {
                                    // Blocks this thread until the SDK reports the send result.
                                    var res = _edgeAgent.SendData(data).Result;
                                    // Values that were not sent count as unpublished, so the next pass sends them again.
                                    if (!res) sentItems.ForEach(item => item.strPrevPubValue = null);
                                    data.TagList.Clear();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here ends the loop, so publishing stops until StartPublishThread is
                // called again; the message box is shown from the publish thread.
                MessageBox.Show(ex.ToString(), m_DisplayName);
            }
        }
        #endregion

        #region "Event"

        public bool _chkSubscribeAtFirst = false;
        public bool _chkPublishAtFirst = false;

        /// <summary>
        /// Handles commands from DataHub. For WriteValue, every tag in every device of the command
        /// is compared by name with every grouped symbol's topic, without looking at the device id.
        /// Matches on subscribe symbols are converted to the symbol's PLC type and written to the
        /// PLC.
        /// </summary>
        private void _edgeAgent_MessageReceived(object sender, MessageReceivedEventArgs e)
        {
            try
            {
                switch (e.Type)
                {
                    //接收到遠端寫入指令
                    case MessageType.WriteValue:
                        WriteValueCommand message = (WriteValueCommand)e.Message;

                        lock (m_plcsym)
                        {
                            if (m_plcsym.Count > 0)
                            {
                                foreach (var plcsym_each in m_plcsym)
                                {
                                    for (int c = 0; c < plcsym_each.Value.Count; c++)
                                    {
                                        PubSubItem sym = plcsym_each.Value[c];
                                        foreach (var device in message.DeviceList)
                                        {
                                            foreach (var tag in device.TagList)
                                            {
                                                if (tag.Name == sym.sTopic)
                                                {
                                                    if (sym.isSub == true)
                                                    {
                                                        string val = tag.Value.ToString();

                                                        // A value equal to the last published string is not
                                                        // written, so a command that echoes the current
                                                        // published value causes no PLC write.
                                                        if (val != sym.strPrevPubValue)
                                                        {
                                                            int max = 1;
                                                            string[] sWinVarAry = new string[max];
                                                            // Number of 32-bit words the value needs, rounded
                                                            // up: a size of 1, 2 or 4 gives 1 word, and a size
                                                            // of 8 gives 2.
                                                            int valCnt = (int)((sym.uiValueSize + 3) / 4);
                                                            uint[] u32WriteData = new uint[valCnt];
                                                            uint[] u32dataSize = new uint[max];

                                                            switch (sym.ulTypeId)
                                                            {
                                                                case (uint)PlcTypeClass.DATATYPE_BOOL:
                                                                case (uint)PlcTypeClass.DATATYPE_BYTE:
                                                                case (uint)PlcTypeClass.DATATYPE_USINT:
                                                                    // Parse uses the current culture and throws on text
                                                                    // outside the type's range. The catch at the end
                                                                    // logs it and abandons the rest of this command.
                                                                    byte bval = byte.Parse(val);
                                                                    u32WriteData[0] = bval;
                                                                    break;
                                                                case (uint)PlcTypeClass.DATATYPE_WORD:
                                                                case (uint)PlcTypeClass.DATATYPE_UINT:
                                                                    ushort wval = ushort.Parse(val);
                                                                    u32WriteData[0] = wval;
                                                                    break;
                                                                case (uint)PlcTypeClass.DATATYPE_DWORD:
                                                                case (uint)PlcTypeClass.DATATYPE_UDINT:
                                                                    uint dwval = uint.Parse(val);
                                                                    u32WriteData[0] = dwval;
                                                                    break;
                                                                case (uint)PlcTypeClass.DATATYPE_LWORD:
                                                                case (uint)PlcTypeClass.DATATYPE_ULINT:
                                                                    // Split into 32-bit words in BitConverter's byte
                                                                    // order: word 0 from bytes 0 to 3, word 1 from bytes
                                                                    // 4 to 7.
                                                                    ulong qwval = ulong.Parse(val);
                                                                    byte[] bitleqw = BitConverter.GetBytes(qwval);
                                                                    for (int i = 0; i < u32WriteData.Length; i++)
                                                                    {
                                                                        u32WriteData[i] = BitConverter.ToUInt32(bitleqw, i * 4);
                                                                    }
                                                                    break;
                                                                case (uint)PlcTypeClass.DATATYPE_SINT:
                                                                    sbyte sival = sbyte.Parse(val);
                                                                    // Signed values are sign-extended into the 32-bit
                                                                    // word, so -1 becomes 0xFFFFFFFF, while the size
                                                                    // passed below is the symbol's own size.
                                                                    u32WriteData[0] = (uint)sival;
                                                                    break;
                                                                case (uint)PlcTypeClass.DATATYPE_INT:
                                                                    short ival = short.Parse(val);
                                                                    u32WriteData[0] = (uint)ival;
                                                                    break;
                                                                case (uint)PlcTypeClass.DATATYPE_DINT:
                                                                    int dival = int.Parse(val);
                                                                    u32WriteData[0] = (uint)dival;
                                                                    break;
                                                                case (uint)PlcTypeClass.DATATYPE_LINT:
                                                                    long lival = long.Parse(val);
                                                                    byte[] bitlei = BitConverter.GetBytes(lival);
                                                                    for (int i = 0; i < u32WriteData.Length; i++)
                                                                    {
                                                                        u32WriteData[i] = BitConverter.ToUInt32(bitlei, i * 4);
                                                                    }
                                                                    break;
                                                                case (uint)PlcTypeClass.DATATYPE_REAL:
                                                                    // The float's bit pattern, not its numeric value, is
                                                                    // stored: 1.0 becomes 0x3F800000.
                                                                    float fval = float.Parse(val);
                                                                    byte[] bitf = BitConverter.GetBytes(fval);
                                                                    var ifval = BitConverter.ToUInt32(bitf, 0);
                                                                    u32WriteData[0] = ifval;
                                                                    break;
                                                                case (uint)PlcTypeClass.DATATYPE_LREAL:
                                                                    double dbval = double.Parse(val);
                                                                    byte[] bitdb = BitConverter.GetBytes(dbval);
                                                                    for (int i = 0; i < u32WriteData.Length; i++)
                                                                    {
                                                                        u32WriteData[i] = BitConverter.ToUInt32(bitdb, i * 4);
                                                                    }
                                                                    break;
                                                                default:
                                                                    break;
                                                            }

                                                            sWinVarAry[0] = sym.sSymbolName;
                                                            u32dataSize[0] = sym.uiValueSize;
                                                            // BOOL keeps only the lowest bit, so a command value
                                                            // of 3 writes 1.
                                                            if (sym.ulTypeId == (uint)PlcTypeClass.DATATYPE_BOOL) u32WriteData[0] = u32WriteData[0] % 2;
                                                            uint ret;
                                                            // STRING is written as text through its own call.
                                                            // All other types go as one variable, with the word
                                                            // buffer and the symbol's value size.
                                                            if (sym.ulTypeId == (uint)PlcTypeClass.DATATYPE_STRING)
                                                            {
                                                                ret = SelnoviaHandlerSyncWriteVarToPlc2(m_plchandle[plcsym_each.Key], sym.sSymbolName, val, sym.uiValueSize);
                                                            }
                                                            else
                                                            {
                                                                ret = SelnoviaHandlerSyncWriteVarsToPlc(m_plchandle[plcsym_each.Key], sWinVarAry, (uint)max, u32WriteData, u32dataSize);
                                                            }
                                                            // A non-OK result is logged with its enum name, and
                                                            // the handler goes on with the remaining tags.
                                                            if (ret != (uint)PLC_RESULT.OK) LogAdd("Write value to PLC fail! " + (PLC_RESULT)ret);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;

                    //接收時間同步指令
                    case MessageType.TimeSync:
                        // Time sync and config acknowledgements are only printed to the console.
                        TimeSyncCommand comand = (TimeSyncCommand)e.Message;
                        Console.WriteLine("UTC Time: {0}", comand.UTCTime.ToString());
                        break;

                    //接收到上傳Config的回復
                    case MessageType.ConfigAck:
                        ConfigAck ack = (ConfigAck)e.Message;
                        Console.WriteLine(string.Format("Upload Config Result: {0}", ack.Result.ToString()));
                        break;

                }
            }
            catch (Exception ex)
            {
                LogAdd("Write value to PLC fail! " + ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// A counter of disconnected passes and a counter of reconnect attempts, both used only by
        /// the publish loop; MAX_MQTT_RETRY_CONN_CNT passes trigger one reconnect attempt.
        /// </summary>
        int RetryReconnect = 0;
        int RetryCount = 0;
        public int MAX_MQTT_RETRY_CONN_CNT = 20;

        #region "Monitor Timer"
        /// <summary>
        /// On each tick, every 500 ms at the designer's interval, Add is enabled only when the PLCs
        /// together report at least one symbol to choose from.
        /// </summary>
        private void tmMonitor_Tick(object sender, EventArgs e)
        {
            try
            {
                int iSymCnt = 0;
                for (int i = 0; i < m_PLCAry.Count; i++)
                {
                    iSymCnt += m_PLCAry[i].PLCSymbolAry.Length;
                }

                if (iSymCnt > 0)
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
        #endregion

        #region "test code"
        /// <summary>
        /// These handlers belong to buttons the designer keeps hidden: connect, disconnect, delete
        /// all configuration, upload a sample configuration, and update with an empty device.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            ConnectDataHub();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            if (_edgeAgent == null) return;
            _edgeAgent.Disconnect();
        }

        private void button3_Click(object sender, EventArgs e)
        {
            if (_edgeAgent == null) return;
            EdgeConfig config = new EdgeConfig();
            config.Node = new EdgeConfig.NodeConfig();
            var res = _edgeAgent.UploadConfig(ActionType.Delete, config).Result;
        }

        private void button4_Click(object sender, EventArgs e)
        {
            if (_edgeAgent == null) return;
            EdgeConfig edgeConfig = new EdgeConfig();
            edgeConfig.Node = new EdgeConfig.NodeConfig();
            edgeConfig.Node.DeviceList = new List<EdgeConfig.DeviceConfig>();

            // A single pass that builds one device with three sample tags of each kind (ATag1 to
            // ATag3 analog, DTag1 to DTag3 discrete, TTag1 to TTag3 text) and uploads it with
            // Create.
            for (int i = 1; i <= 1; i++)
            {
                EdgeConfig.DeviceConfig deviceCfg = new EdgeConfig.DeviceConfig()
                {
                    Id = m_DeviceName,
                    Name = m_DeviceName,
                    Type = m_DeviceName,
                    Description = m_DeviceName
                };
                deviceCfg.AnalogTagList = new List<EdgeConfig.AnalogTagConfig>();
                deviceCfg.DiscreteTagList = new List<EdgeConfig.DiscreteTagConfig>();
                deviceCfg.TextTagList = new List<EdgeConfig.TextTagConfig>();
                for (int j = 1; j <= 3; j++)
                {
                    var AnalogTagCfg = new EdgeConfig.AnalogTagConfig()
                    {
                        Name = "ATag" + j.ToString(),
                        Description = "ATag " + j.ToString(),
                        ReadOnly = false,
                        ArraySize = 0,
                        SpanHigh = 1000,                             // for analog tag type
                        SpanLow = 0,
                        EngineerUnit = String.Empty,
                        IntegerDisplayFormat = 4,
                        FractionDisplayFormat = 2
                    };
                    deviceCfg.AnalogTagList.Add(AnalogTagCfg);
                }
                for (int j = 1; j <= 3; j++)
                {
                    var DigiTagCfg = new EdgeConfig.DiscreteTagConfig()
                    {
                        Name = "DTag" + j.ToString(),
                        Description = "DTag " + j.ToString(),
                        ReadOnly = false,
                        ArraySize = 0,
                        State0 = "0",                              // for discrete tag type
                        State1 = "1",
                        State2 = String.Empty,
                        State3 = String.Empty,
                        State4 = String.Empty,
                        State5 = String.Empty,
                        State6 = String.Empty,
                        State7 = String.Empty
                    };
                    deviceCfg.DiscreteTagList.Add(DigiTagCfg);
                }
                for (int j = 1; j <= 3; j++)
                {
                    var TextTagCfg = new EdgeConfig.TextTagConfig()
                    {
                        Name = "TTag" + j.ToString(),
                        Description = "TTag " + j.ToString(),
                        ReadOnly = false,
                        ArraySize = 0
                    };
                    deviceCfg.TextTagList.Add(TextTagCfg);
                }
                edgeConfig.Node.DeviceList.Add(deviceCfg);
            }
            var res = _edgeAgent.UploadConfig(ActionType.Create, edgeConfig).Result;
        }

        #endregion

        /// <summary>
        /// Both grids share this handler: any finished cell edit marks the currently selected tab
        /// as changed until Apply.
        /// </summary>
        private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            string text = "";
            if (this.tabControl.SelectedTab == tabPub)
            {
                text = "Publish *";
            }
            else if (this.tabControl.SelectedTab == tabSub)
            {
                text = "Subscribe *";
            }
            this.tabControl.SelectedTab.Text = text;
        }

        /// <summary>
        /// Keeps the connection fields usable only while DataHub is enabled.
        /// </summary>
        private void chkEnDataHub_CheckedChanged(object sender, EventArgs e)
        {
            if (chkEnDataHub.Checked == true) this.panelCfg.Enabled = true;
            else this.panelCfg.Enabled = false;
        }

        /// <summary>
        /// Locks the whole settings panel while the agent runs and records that in isAgentStart;
        /// passing true unlocks it.
        /// </summary>
        public void EnableControlPanel(bool enable)
        {
            isAgentStart = !enable;
            this.panelLeft.Enabled = enable;
        }
        
        /// <summary>
        /// Uploads the device with empty tag lists using the Update action.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            if (_edgeAgent == null) return;
            EdgeConfig config = new EdgeConfig();
            config.Node = new EdgeConfig.NodeConfig();
            config.Node.DeviceList = new List<EdgeConfig.DeviceConfig>();

            EdgeConfig.DeviceConfig deviceCfg = new EdgeConfig.DeviceConfig()
            {
                Id = m_DeviceName,
                Name = m_DeviceName,
                Type = m_DeviceName,
                Description = m_DeviceName
            };
            deviceCfg.AnalogTagList = new List<EdgeConfig.AnalogTagConfig>();
            deviceCfg.DiscreteTagList = new List<EdgeConfig.DiscreteTagConfig>();
            deviceCfg.TextTagList = new List<EdgeConfig.TextTagConfig>();
            config.Node.DeviceList.Add(deviceCfg);

            var res = _edgeAgent.UploadConfig(ActionType.Update, config).Result;
        }

        /// <summary>
        /// Returns true when the name has 1 to 128 characters. Examples: /p/PLC1/Counter passes,
        /// while MAIN.Counter and an empty string fail.
        /// </summary>
        private bool ChkTagName(String tagName)   // a string without space, dot and comma.
        {
            bool ret = false;
            String regex = "^([^,. ]){1,128}$";
            Match match = Regex.Match(tagName, regex, RegexOptions.IgnoreCase);

            if (match.Success)
            {
                ret = true;
            }
            else {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Sorts the publish grid with ClsCommon.Compare on the cells' string forms; setting
        /// Handled makes the grid use this result instead of its default comparison.
        /// </summary>
        private void dataGridViewPub_SortCompare(object sender, DataGridViewSortCompareEventArgs e) 
        {
            int cmp = ClsCommon.Compare(e.CellValue1.ToString(), e.CellValue2.ToString());
            e.SortResult = cmp;
            e.Handled = true;
        }

        /// <summary>
        /// Same comparison for the subscribe grid.
        /// </summary>
        private void dataGridViewSub_SortCompare(object sender, DataGridViewSortCompareEventArgs e) 
        {
            int cmp = ClsCommon.Compare(e.CellValue1.ToString(), e.CellValue2.ToString());
            e.SortResult = cmp;
            e.Handled = true;
        }
    }
}
