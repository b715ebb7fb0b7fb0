/*
 * A settings panel for the DeviceOn/BI edge connection that also owns the list of PLC symbols to
 * publish to, or accept writes from, the DataHub edge agent. Grid edits, XML import and the Apply
 * button all rebuild m_sym and the per-PLC map m_plcsym. That map is locked and shared by the UI
 * thread, the publish thread started by StartPublishThread, and the agent's message callback. On
 * each connect and each Apply, the tag configuration is deleted and uploaded again from m_plcsym.
 * The publish loop then sends only values that changed, and incoming WriteValue commands on
 * subscribed topics are converted to raw words and written to the PLC.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Threading;

using WISEPaaS.DataHub.Edge.DotNet.SDK;
using WISEPaaS.DataHub.Edge.DotNet.SDK.Model;
using AltaDor;
using static AltaDor.PlcLibrary;

namespace TelleTra
{
    using static ClsCommon;

    public partial class SettingMPlus : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Caption used for the enable label, the log prefix and every message box shown by this
        /// control.
        /// </summary>
        public const string m_DisplayName = "DeviceOn/BI";
        /// <summary>
        /// Id, name, type and description of the single device under which every tag is configured
        /// and published.
        /// </summary>
        public const string m_DeviceName = "TelleTra";
        /// <summary>
        /// Log grid owned by the caller; LogAdd inserts rows into it from any thread.
        /// </summary>
        private System.Windows.Forms.DataGridView m_lvLog;
        /// <summary>
        /// PLC list supplied by the caller; the timer reads its symbol arrays, and it is passed to
        /// the symbol picker dialog.
        /// </summary>
        private List<SettingPLC> m_PLCAry;

        /// <summary>
        /// Current connection settings: loaded into the text boxes by getMPlusCfg, written back by
        /// setMPlusCfg, and read by ConnectMPlus.
        /// </summary>
        public MPlusConfiguration m_MPlusCfg;
        /// <summary>
        /// Set to true in the Connected handler after the first successful connect and the tag
        /// upload.
        /// </summary>
        public bool ConnectOnce = false;
        public bool isAgentStart = false;
        public bool isPubTaskStart = false;
        /// <summary>
        /// Counts publish-loop passes made while disconnected; a reconnect is attempted when it
        /// reaches MAX_MQTT_RETRY_CONN_CNT.
        /// </summary>
        private int RetryReconnect = 0;
        /// <summary>
        /// Counts reconnect attempts in the current outage, so that "Reconnecting..." is logged
        /// only for the first one; it is reset once the agent is connected again.
        /// </summary>
        private int RetryCount = 0;
        /// <summary>
        /// With PUBLISH_TASK_INTERVAL at 500 ms, 20 passes means one reconnect attempt roughly
        /// every 10 seconds while the link is down.
        /// </summary>
        public int MAX_MQTT_RETRY_CONN_CNT = 20;
        public EdgeAgent _edgeAgent; 
        public Thread mplusClientThread;
        public List<PubSubItem> m_sym;
        /// <summary>
        /// Symbols grouped by PLC name. It is also the lock object for this map and for
        /// m_plchandle, and it is shared by the UI thread, the publish thread and the agent's
        /// message handler.
        /// </summary>
        public Dictionary<string, List<PubSubItem>> m_plcsym;
        /// <summary>
        /// PLC name to handle used for writes; each entry is added with 0 at the same time as its
        /// m_plcsym group, so the two keep identical keys.
        /// </summary>
        public Dictionary<string, UInt32> m_plchandle;

        /// <summary>
        /// These indices follow the designer's column order in both grids: Pub, Sub, PLC Name, Sym
        /// Name, Tag Name (the topic) and Type.
        /// </summary>
        public const int COLUMN_IDX_ENPUB = 0;
        public const int COLUMN_IDX_ENSUB = 1;
        public const int COLUMN_IDX_PLC_NAME = 2;
        public const int COLUMN_IDX_SYM_NAME = 3;
        public const int COLUMN_IDX_TOPIC = 4;
        public const int COLUMN_IDX_DATATYPE = 5;
        /// <summary>
        /// Sleep time of the publish loop, in milliseconds, and also the monitor timer's tick
        /// interval.
        /// </summary>
        public const int PUBLISH_TASK_INTERVAL = 500;

        /// <summary>
        /// Builds the controls, keeps the caller's log grid and PLC list, and creates empty symbol
        /// collections. The configuration panel starts enabled only when the loaded configuration
        /// has the feature enabled.
        /// </summary>
        public SettingMPlus(List<SettingPLC> PLCAry, System.Windows.Forms.DataGridView lvLog, ref MPlusConfiguration MPlusCfg)
        {
            InitializeComponent();

            this.toolStripLabel1.Text = "DeviceOn/BI Setting";
            labEn.Text = m_DisplayName;
            m_lvLog = lvLog;
            m_PLCAry = PLCAry;
            m_sym = new List<PubSubItem>();
            m_plcsym = new Dictionary<string, List<PubSubItem>>();
            m_plchandle = new Dictionary<string, UInt32>();

            // The passed configuration is stored and shown only when it differs from the current
            // field value; otherwise the text boxes keep their designer defaults.
            if (m_MPlusCfg.Equals(MPlusCfg) == false)
            {
                m_MPlusCfg = MPlusCfg;
                getMPlusCfg();
            }
            // Same rule as chkEnMPlus_CheckedChanged, applied once here because assigning Checked
            // in getMPlusCfg may not raise the event when the value does not change.
            if (this.chkEnMPlus.Checked) this.panelCfg.Enabled = true;
            else this.panelCfg.Enabled = false;
        }

        /// <summary>
        /// Replaces the stored configuration and pushes it into the text boxes and the enable
        /// checkbox. The cloud connection is not touched.
        /// </summary>
        public void RefreshConfiguration(ref MPlusConfiguration MPlusfg)
        {
            m_MPlusCfg = MPlusfg;
            getMPlusCfg();
        }

        /// <summary>
        /// Replaces both grids and the per-PLC map with the given symbols. After this call m_sym
        /// refers to the caller's list object itself, so a later Clear on m_sym also empties the
        /// caller's list. The tag configuration is not uploaded here; that waits for Apply or the
        /// next connect.
        /// </summary>
        public void RefreshSymConfiguration(ref List<PubSubItem> plcsym)
        {
            // Clears the previously held list, which may be one that a caller handed in earlier.
            m_sym.Clear();
            // Each group list is emptied before the map is cleared, so anyone still holding a
            // group sees it empty.
            lock (m_plcsym)
            {
                foreach(KeyValuePair<string, List<PubSubItem>> plcsymval in m_plcsym)
                {
                    m_plcsym[plcsymval.Key].Clear();
                }
                m_plcsym.Clear();
                m_plchandle.Clear();
            }

            this.dataGridViewPub.Rows.Clear();
            this.dataGridViewSub.Rows.Clear();

            // A null or empty list leaves the grids and maps empty.
            if (plcsym != null && plcsym.Count > 0)
            {
                bool isSetPlhHandle = false;

                // Row values are strings because the checkbox columns use "True" and "False" as
                // their TrueValue and FalseValue.
                m_sym = plcsym;
                for (int i = 0; i < m_sym.Count; i++)
                {
                    isSetPlhHandle = false;

                    PubSubItem sym = m_sym[i];
                    // An item marked both pub and sub appears only in the Publish grid. An item
                    // marked neither appears in no grid, but it is still grouped into m_plcsym
                    // below.
                    if (sym.isPub)
                    {
                        string[] arr1 = { sym.isPub.ToString(), "False", sym.sPLCName, sym.sSymbolName, sym.sTopic, sym.sValueType };
                        dataGridViewPub.Rows.Add(arr1);
                    }
                    else if (sym.isSub)
                    {
                        // A subscribe row sets only the Sub column; the Pub column is "False".
                        string[] arr1 = { "False", sym.isSub.ToString(), sym.sPLCName, sym.sSymbolName, sym.sTopic, sym.sValueType };
                        dataGridViewSub.Rows.Add(arr1);
                    }

                    // Looks for an existing group for this PLC name. Matching the key by scanning
                    // gives the same result as ContainsKey.
                    lock (m_plcsym)
                    {
                        foreach (KeyValuePair<string, List<PubSubItem>> kvppubsub in m_plcsym)
                        {
                            if (kvppubsub.Key == sym.sPLCName)
                            {
                                m_plcsym[sym.sPLCName].Add(sym);
                                isSetPlhHandle = true;
                                break;
                            }                            
                        }
                    }
                    // The first symbol of a PLC creates its group and a handle entry of 0. Because
                    // both maps are cleared together and filled together, Add cannot meet a
                    // duplicate key here.
                    if (isSetPlhHandle == false)
                    {
                        var lstsym = new List<PubSubItem>();
                        lock(m_plcsym)
                        {
                            m_plchandle.Add(sym.sPLCName, 0);
                            m_plcsym.Add(sym.sPLCName, lstsym);
                            m_plcsym[sym.sPLCName].Add(sym);
                        }                        
                    }
                }    
            }
        }

        /// <summary>
        /// Prefixes the message, stamps it with the local time to the millisecond, and inserts it
        /// as the top row so that the newest entry is shown first.
        /// </summary>
        private void LogAdd(string msg)
        {
            try
            {
                msg = "[DeviceOn/BI] " + msg;
                string[] log =
                {
                        System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:fff", System.Globalization.CultureInfo.InvariantCulture),
                        msg
                    };
                
                // Calls from the publish thread or from agent callbacks are queued onto the log
                // grid's UI thread with BeginInvoke and do not wait. Calls made on the UI thread
                // insert the row directly.
                if (m_lvLog.InvokeRequired)
                    m_lvLog.BeginInvoke(new MethodInvoker(() => m_lvLog.Rows.Insert(0, log)));
                else                    
                    m_lvLog.Rows.Insert(0, log);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString(), m_DisplayName);
            }
        }

        /// <summary>
        /// Copies the stored configuration into the enable checkbox and the three text boxes.
        /// </summary>
        public void getMPlusCfg()
        {
            this.chkEnMPlus.Checked = m_MPlusCfg.EnMPlus;
            this.txtMplusScadaID.Text = m_MPlusCfg.MplusScadaID;
            this.txtMplusCredentialKey.Text = m_MPlusCfg.MplusCredentialKey;
            this.txtMplusAPIUrl.Text = m_MPlusCfg.MplusAPIUrl;
        }

        /// <summary>
        /// Reads the form back into m_MPlusCfg. It returns false and shows a message when the
        /// feature is enabled and any of the three fields is empty, and also returns false on an
        /// exception.
        /// </summary>
        public bool setMPlusCfg()
        {
            try
            {
                bool blnret = true;

                // The enable flag is stored before validation, so it stays updated even when the
                // method returns false and the text fields are left as they were.
                m_MPlusCfg.EnMPlus = this.chkEnMPlus.Checked;
                // Empty fields are accepted when the feature is disabled.
                if (m_MPlusCfg.EnMPlus)
                {
                    if (     (String.IsNullOrEmpty(this.txtMplusScadaID.Text) == true)
                        || (String.IsNullOrEmpty(this.txtMplusCredentialKey.Text) == true)
                        || (String.IsNullOrEmpty(this.txtMplusAPIUrl.Text) == true) )
                    {
                        System.Windows.Forms.MessageBox.Show("DeviceOn/BI configuration can not be empty !", m_DisplayName);
                        return false;
                    }
                }
                // Text is stored as typed; ConnectMPlus trims it later.
                m_MPlusCfg.MplusScadaID = this.txtMplusScadaID.Text;
                m_MPlusCfg.MplusCredentialKey = this.txtMplusCredentialKey.Text;
                m_MPlusCfg.MplusAPIUrl = this.txtMplusAPIUrl.Text;

                return blnret;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString(), m_DisplayName);
                return false;
            }
        }

        /// <summary>
        /// Validates the stored configuration, not the text boxes, and logs if any field is empty.
        /// An existing agent is disconnected and discarded, then a new agent is built from the
        /// trimmed settings, its three event handlers are attached, and Connect starts the
        /// connection.
        /// </summary>
        public void ConnectMPlus()
        {
            // An empty field here only logs a message, because this method is also called from the
            // publish thread, where a message box would block.
            if ( (String.IsNullOrEmpty(m_MPlusCfg.MplusScadaID) == true)
                || (String.IsNullOrEmpty(m_MPlusCfg.MplusCredentialKey) == true)
                || (String.IsNullOrEmpty(m_MPlusCfg.MplusAPIUrl) == true))
            {
                LogAdd("DeviceOn/BI configuration can not be empty !");
                return ;
            }
            // The old agent is always set to null here, so each call builds a fresh agent rather
            // than changing the options of the old one.
            if (_edgeAgent != null)
            {
                if (_edgeAgent.IsConnected)
                    _edgeAgent.Disconnect();
                _edgeAgent = null;
            }
            if (_edgeAgent == null)
            {
                // AutoReconnect is off because pub_symbol drives reconnection itself, through
                // RetryReconnect and repeated calls to this method.
                var edgeAgentOptions = new EdgeAgentOptions
                {
                    DCCS = new DCCSOptions
                    {
                        CredentialKey = m_MPlusCfg.MplusCredentialKey.Trim(),
                        APIUrl = m_MPlusCfg.MplusAPIUrl.Trim()
                    },
                    AutoReconnect = false,
                    ReconnectInterval = 1000, // (millisecond) 
                    NodeId = m_MPlusCfg.MplusScadaID.Trim(),
                    Heartbeat = 60000, // upload status interval (millisecond) 
                    DataRecover = false,
                    UseSecure = false
                };
                // Handlers are attached only to the newly created agent; the discarded agent is
                // not detached from them.
                _edgeAgent = new EdgeAgent(edgeAgentOptions);

                _edgeAgent.Connected += _edgeAgent_Connected;
                _edgeAgent.Disconnected += _edgeAgent_Disconnected;
                _edgeAgent.MessageReceived += _edgeAgent_MessageReceived;
            }
            else
            {
                _edgeAgent.Options.NodeId = m_MPlusCfg.MplusScadaID.Trim();
                _edgeAgent.Options.UseSecure = false;
                _edgeAgent.Options.DCCS = new DCCSOptions
                {
                    CredentialKey = m_MPlusCfg.MplusCredentialKey.Trim(),
                    APIUrl = m_MPlusCfg.MplusAPIUrl.Trim()
                };
            }

            // Connect returns at once; success is reported through _edgeAgent_Connected.
            _edgeAgent.Connect();
        }

        /// <summary>
        /// Does nothing when no agent has been created yet; the agent object is kept for a later
        /// reconnect.
        /// </summary>
        public void DisconnectMPlus()
        {
            if (_edgeAgent == null) return;
            _edgeAgent.Disconnect();
        }

        /// <summary>
        /// Runs on the agent's callback thread. It re-uploads the tag configuration so that the
        /// cloud matches m_plcsym, then marks the first connect and logs it through the thread-safe
        /// LogAdd.
        /// </summary>
        void _edgeAgent_Connected(object sender, EdgeAgentConnectedEventArgs e)
        {
            // Must run before any data is sent, so that published tag names exist in the uploaded
            // configuration.
            update_symbol();
            ConnectOnce = true;
            LogAdd("Connect success!");
        }

        /// <summary>
        /// Nothing is done here; the publish loop notices IsConnected going false and reconnects on
        /// its own.
        /// </summary>
        void _edgeAgent_Disconnected(object sender, WISEPaaS.DataHub.Edge.DotNet.SDK.Model.DisconnectedEventArgs e)
        {
        }

        /// <summary>
        /// Sends a Delete action with a node config that lists no devices. The call blocks on the
        /// upload result and ignores it.
        /// </summary>
        private void DeleteAllConfig()
        {
            if (_edgeAgent == null) return;

            // create empty config and delete all
            EdgeConfig edgeConfig = new EdgeConfig();
            edgeConfig.Node = new EdgeConfig.NodeConfig();

            // .Result blocks the calling thread until the upload finishes; when it is reached from
            // the Connected callback, that callback thread waits.
            var response = _edgeAgent.UploadConfig(ActionType.Delete, edgeConfig).Result;
        }

        /// <summary>
        /// Builds one device named m_DeviceName and sorts every symbol in m_plcsym into discrete,
        /// analog or text tags by its type string, using the topic as the tag name. It then uploads
        /// the result with Delsert and returns the upload result. The upload happens even when
        /// there are no symbols, giving the device empty tag lists.
        /// </summary>
        private bool UpdateMplusTagConfig()
        {
            bool blnret = false;

            var edgeConfig = new EdgeConfig();
            edgeConfig.Node = new EdgeConfig.NodeConfig();

            // The three tag lists are created fresh, so only the current symbols are uploaded.
            edgeConfig.Node.DeviceList = new List<EdgeConfig.DeviceConfig>();
            EdgeConfig.DeviceConfig deviceConfig = new EdgeConfig.DeviceConfig
            {
                Id = m_DeviceName,
                Name = m_DeviceName,
                Type = m_DeviceName,
                Description = m_DeviceName
            };
            if(deviceConfig.AnalogTagList != null)
                deviceConfig.AnalogTagList.Clear();
            if(deviceConfig.DiscreteTagList != null)
                deviceConfig.DiscreteTagList.Clear();
            if (deviceConfig.TextTagList != null)
                deviceConfig.TextTagList.Clear();

            deviceConfig.AnalogTagList = new List<EdgeConfig.AnalogTagConfig>();
            deviceConfig.DiscreteTagList = new List<EdgeConfig.DiscreteTagConfig>();
            deviceConfig.TextTagList = new List<EdgeConfig.TextTagConfig>();
            //send device
            lock (m_plcsym)
            {
                // Symbols from every PLC go under the same single device, so topics must be unique
                // across PLCs; toolApplySym_Click checks this.
                if (m_plcsym.Count > 0)
                {
                    foreach (KeyValuePair<string, List<PubSubItem>> plcsymval in m_plcsym)
                    {

                        for (int i = 0; i < plcsymval.Value.Count; i++)
                        {
                            PubSubItem psitem = plcsymval.Value[i];
                            // Grouping is by the text in the Type column; for example, a symbol of
                            // type "INT" becomes an analog tag, and "BOOL" becomes a discrete tag
                            // with states "0" and "1".
                            switch (psitem.sValueType)
                            {
                                // BOOL maps to a two-state discrete tag, matching pub_symbol,
                                // which publishes the low bit (0 or 1).
                                case "BOOL":
                                    var dTag = new EdgeConfig.DiscreteTagConfig
                                    {
                                        Name = psitem.sTopic,
                                        Description = psitem.sTopic,
                                        ReadOnly = false,
                                        ArraySize = 0,
                                        State0 = "0",
                                        State1 = "1",
                                        State2 = string.Empty,
                                        State3 = string.Empty,
                                        State4 = string.Empty,
                                        State5 = string.Empty,
                                        State6 = string.Empty,
                                        State7 = string.Empty
                                    };
                                    deviceConfig.DiscreteTagList.Add(dTag);
                                    break;
                                // All integer and floating-point PLC types share one analog tag
                                // layout, with span 0 to 1000 and display formats 4 and 2.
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
                                    var aTag = new EdgeConfig.AnalogTagConfig
                                    {
                                        Name = psitem.sTopic,
                                        Description = psitem.sTopic,
                                        ReadOnly = false,
                                        ArraySize = 0,
                                        SpanHigh = 1000,
                                        SpanLow = 0,
                                        EngineerUnit = string.Empty,
                                        IntegerDisplayFormat = 4,
                                        FractionDisplayFormat = 2
                                    };
                                    deviceConfig.AnalogTagList.Add(aTag);
                                    break;
                                // STRING symbols become text tags, and pub_symbol publishes them
                                // as the read string.
                                case "STRING":
                                    var tTag = new EdgeConfig.TextTagConfig
                                    {
                                        Name = psitem.sTopic,
                                        Description = psitem.sTopic,
                                        ReadOnly = false,
                                        ArraySize = 0,
                                        
                                    };
                                    deviceConfig.TextTagList.Add(tTag);
                                    break;
                                // Any other type string gets no tag, so the cloud has no matching
                                // tag configured for it.
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            // The device is added after its lists are filled, so it carries every tag built above.
            edgeConfig.Node.DeviceList.Add(deviceConfig);
            // Blocks on the upload and returns its boolean result.
            blnret = _edgeAgent.UploadConfig(ActionType.Delsert, edgeConfig).Result;
            return blnret;
        }

        /// <summary>
        /// Shows or hides the left settings panel and flips the arrow on the split button so that
        /// it points the way the panel will move next.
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
        /// First rejects the change if any topic repeats across both grids. It then rebuilds m_sym
        /// and the per-PLC groups from the grid rows, uploads the new tag configuration if
        /// connected, clears the "*" marks from the tab captions and logs the change.
        /// </summary>
        private void toolApplySym_Click(object sender, EventArgs e)
        {
            #region duplicate check
            int i = 0;
            bool isDuplicate = false;
            string strDuplicate = "";
            // Topics from both grids are collected into one array, because tags from both grids
            // share a single device namespace.
            string[] strtopic = new string[this.dataGridViewPub.RowCount + this.dataGridViewSub.RowCount];
            int cntrow = 0;
            
            for (i = 0; i < this.dataGridViewPub.RowCount; i++)
            {
                strtopic[cntrow] = ClsCommon.chkTableCellValieToString(this.dataGridViewPub[COLUMN_IDX_TOPIC, i].Value);
                cntrow++;
            }
            for (i = 0; i < this.dataGridViewSub.RowCount; i++)
            {
                strtopic[cntrow] = ClsCommon.chkTableCellValieToString(this.dataGridViewSub[COLUMN_IDX_TOPIC, i].Value);
                cntrow++;
            }
            //check duplicate
            for (i = 0; i < strtopic.Length; i++)
            {
                // Pairwise comparison stops at the first repeat. For example, the topics
                // ["/p/A/x", "/s/A/y", "/p/A/x"] stop at i=0, j=2 and report "/p/A/x".
                string strval1 = strtopic[i];
                // Starting j at i+1 compares each pair only once and never compares an entry with
                // itself.
                for (int j = i + 1; j < strtopic.Length; j++)
                {
                    string strval2 = strtopic[j];
                    if (strval1 == strval2)
                    {
                        isDuplicate = true;
                        strDuplicate = strval2;
                        break;
                    }
                }
                if (isDuplicate)
                {
                    break;
                }
            }
            #endregion
            if (isDuplicate)
            {
                MessageBox.Show("Dupicate Topic: " + strDuplicate, m_DisplayName);
                return;
            }

            // The old grouping is discarded under the lock, so the publish thread and message
            // handler see either the old map or an empty map while the rebuild runs.
            lock (m_plcsym)
            {
                foreach (KeyValuePair<string, List<PubSubItem>> kvppubsub in m_plcsym)
                {
                    m_plcsym[kvppubsub.Key].Clear();
                }
                m_plcsym.Clear();
                m_plchandle.Clear();
            }
            // m_sym may be the list a caller passed to RefreshSymConfiguration, and that list is
            // emptied here too.
            m_sym.Clear();

            // The tabs are walked in their order, with Publish rows first and then Subscribe rows,
            // so m_sym keeps that order.
            for (int k = 0; k < this.tabControl.TabPages.Count; k++)
            {
                // Defaults to the Publish grid; a tab that is neither page stops the loop.
                DataGridView grid = this.dataGridViewPub;
                if (this.tabControl.TabPages[k] == this.tabPub)
                {
                    grid = this.dataGridViewPub;
                }
                else if (this.tabControl.TabPages[k] == this.tabSub)
                {
                    grid = this.dataGridViewSub;
                }
                else break;

                // Each row becomes a new item. Its pub and sub flags come from the hidden checkbox
                // columns, which hold "True" or "False" strings.
                for (i = 0; i < grid.RowCount; i++)
                {
                    var sym = new PubSubItem();
                    // Convert.ToBoolean parses the "True" and "False" text stored in the cell.
                    sym.isPub = Convert.ToBoolean(grid[COLUMN_IDX_ENPUB, i].Value);
                    sym.isSub = Convert.ToBoolean(grid[COLUMN_IDX_ENSUB, i].Value);
                    sym.sTopic = ClsCommon.chkTableCellValieToString(grid[COLUMN_IDX_TOPIC, i].Value);
                    sym.sPLCName = ClsCommon.chkTableCellValieToString(grid[COLUMN_IDX_PLC_NAME, i].Value);
                    sym.sSymbolName = ClsCommon.chkTableCellValieToString(grid[COLUMN_IDX_SYM_NAME, i].Value);
                    sym.sValueType = ClsCommon.chkTableCellValieToString(grid[COLUMN_IDX_DATATYPE, i].Value);
                    m_sym.Add(sym);

                    // Grouping uses the same rule as RefreshSymConfiguration: append to an
                    // existing PLC group, or create the group and a 0 handle entry.
                    bool isplcsym = false;
                    lock (m_plcsym)
                    {
                        foreach (KeyValuePair<string, List<PubSubItem>> kvppubsub in m_plcsym)
                        {
                            if (kvppubsub.Key == sym.sPLCName)
                            {
                                m_plcsym[sym.sPLCName].Add(sym);
                                isplcsym = true;
                                break;
                            }
                        }
                    }
                    // Both maps were cleared above, so this Add runs only once per PLC name and
                    // cannot hit a duplicate key.
                    if (isplcsym == false)
                    {
                        List<PubSubItem> lstsym = new List<PubSubItem>();
                        lock (m_plcsym)
                        {
                            m_plchandle.Add(sym.sPLCName, 0);
                            m_plcsym.Add(sym.sPLCName, lstsym);
                            m_plcsym[sym.sPLCName].Add(sym);
                        }
                    }
                }                
            }
            // Uploads the new tag set only when the agent is connected; otherwise the next connect
            // does it.
            update_symbol();
            // Plain captions mean the grids now match what was applied; the edit handlers add " *"
            // back.
            tabPub.Text = "Publish";
            tabSub.Text = "Subscribe";

            LogAdd("Publish / Subscribe list changed.");
        }

        /// <summary>
        /// Opens the symbol picker modally over the caller's PLC list. Chosen symbols arrive
        /// through the ApplyClick event, before ShowDialog returns.
        /// </summary>
        private void toolAddSym_Click(object sender, EventArgs e)
        {
            var frmSelSym = new FormSymbolGroupSel(m_PLCAry);
            frmSelSym.ApplyClick += frmSelSym_ApplyAddSymClick;
            // The dialog is disposed right after it closes, so its ApplyClick subscription does
            // not outlive it.
            frmSelSym.ShowDialog();
            frmSelSym.Dispose();
            frmSelSym = null;
        }

        /// <summary>
        /// Adds the picked symbols as rows of the grid on the selected tab, with a generated topic,
        /// then sorts that grid by topic and marks the tab as changed.
        /// </summary>
        private void frmSelSym_ApplyAddSymClick(List<PubSubItem> sym)
        {
            string strmsg = "";
            // Rows go to the tab currently shown; if neither tab matches, nothing is added.
            if (this.tabControl.SelectedTab == this.tabPub)
            {
                for (int i = 0; i < sym.Count; i++)
                {
                    
                    // Only the last dotted segment of the symbol name is used in the topic.
                    string[] symarr = sym[i].sSymbolName.Split('.');
                    // For example, PLC "PLC1" and symbol "MAIN.Motor.Speed" give "/p/PLC1/Speed".
                    // The same short name on one PLC therefore gives the same topic, which Apply
                    // rejects as a duplicate.
                    string topic = "/p/" + sym[i].sPLCName + "/" + symarr[symarr.Length - 1];
                    string[] arr1 = { "True", "False",  sym[i].sPLCName, sym[i].sSymbolName, topic, sym[i].sValueType }; 
                    dataGridViewPub.Rows.Add(arr1);
                }
                strmsg = "Publish *";
                // Sorting goes through dataGridViewPub_SortCompare, which decides the topic order.
                dataGridViewPub.Sort(dataGridViewPub.Columns[COLUMN_IDX_TOPIC], ListSortDirection.Ascending);
             }
            else if (this.tabControl.SelectedTab == this.tabSub)
            {
                for (int i = 0; i < sym.Count; i++)
                {
                    string[] symarr = sym[i].sSymbolName.Split('.');
                    string topic = "/s/" + sym[i].sPLCName + "/" + symarr[symarr.Length - 1];
                    string[] arr1 = { "False", "True", sym[i].sPLCName, sym[i].sSymbolName, topic, sym[i].sValueType };
                    dataGridViewSub.Rows.Add(arr1);
                }
                strmsg = "Subscribe *";
                dataGridViewSub.Sort(dataGridViewSub.Columns[COLUMN_IDX_TOPIC], ListSortDirection.Ascending);
            }
            // An empty selection leaves the caption unchanged.
            if(sym.Count > 0)
                this.tabControl.SelectedTab.Text = strmsg;
        }

        /// <summary>
        /// Removes the selected rows of the grid on the current tab and marks that tab as changed.
        /// m_plcsym is not touched until Apply.
        /// </summary>
        private void toolDelSym_Click(object sender, EventArgs e)
        {
            string strmsg = "";
            // Falls back to the Publish grid when neither tab matches, so the selection there is
            // deleted.
            DataGridView grid = this.dataGridViewPub;
            if (this.tabControl.SelectedTab == this.tabPub)
            {
                grid = this.dataGridViewPub;
                strmsg = "Publish *";
            }
            else if (this.tabControl.SelectedTab == this.tabSub)
            {
                grid = this.dataGridViewSub;
                strmsg = "Subscribe *";
            }

            // With no row selected, nothing is removed and the caption stays unchanged.
            if (grid.SelectedRows.Count > 0)
            {
                // Counts down from the last selected index, stopping when it goes below zero.
                // Removing the last entry first keeps the lower indices of SelectedRows valid as
                // the collection shrinks.
                for (int i = grid.SelectedRows.Count - 1; i < grid.SelectedRows.Count; i--)
                {
                    if (i < 0) break;
                    // Rows are removed from the grid only, not from m_sym or m_plcsym.
                    grid.Rows.Remove(grid.SelectedRows[i]);
                }
                // The asterisk marks edits that toolApplySym_Click has not yet applied.
                this.tabControl.SelectedTab.Text = strmsg;
            }
        }

        /// <summary>
        /// Loads a symbol list saved by toolExportSym_Click, replaces the grids and the per-PLC map
        /// through RefreshSymConfiguration, and marks both tabs as changed.
        /// </summary>
        private void toolImportSym_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog fileDialog = new OpenFileDialog();
                fileDialog.DefaultExt = "xml";
                fileDialog.Filter = "xml files (*.xml)|*.xml";
                fileDialog.Title = "Open a symbol list file.";
                // A cancelled dialog leaves the lists unchanged; a file that cannot be read is
                // logged.
                if (fileDialog.ShowDialog() != DialogResult.OK) return;

                // An empty list is created first only so that its runtime type can set up the
                // serializer for List<PubSubItem>.
                List<PubSubItem> plcsym = new List<PubSubItem>();
                string fName = fileDialog.FileName;
                // The file must be an XML list of PubSubItem, in the format that
                // toolExportSym_Click writes.
                XmlSerializer ser = new XmlSerializer(plcsym.GetType());
                using StreamReader reader = new StreamReader(fName);
                // A file that does not match the expected format throws here and is caught below,
                // leaving the grids as they were.
                plcsym = (List<PubSubItem>)ser.Deserialize(reader);
                reader.Close();

                // The publish thread sees the imported groups at once, but the cloud tag
                // configuration is not uploaded until Apply or the next connect.
                RefreshSymConfiguration(ref plcsym);
                // Both tabs are marked because both grids were replaced.
                tabPub.Text = "Publish *";
                tabSub.Text = "Subscribe *";
            }
            catch (Exception)
            {
                // Only a fixed message is logged; the exception details are discarded.
                LogAdd("Load symbol list file fail.");
            }
        }
        /// <summary>
        /// Builds a list from both grids and, when a file name was chosen, serializes it as XML.
        /// Publish rows are saved with isSub false and Subscribe rows with isPub false, so
        /// importing the file puts each row back into the same grid.
        /// </summary>
        private void toolExportSym_Click(object sender, EventArgs e)
        {
            try
            {
                // The list is built from the grid contents, including edits that have not been
                // applied.
                List<PubSubItem> plcsym = new List<PubSubItem>();
                for (int i = 0; i < this.dataGridViewPub.RowCount; i++)
                {
                    var sym = new PubSubItem();
                    sym.isPub = Convert.ToBoolean(this.dataGridViewPub[COLUMN_IDX_ENPUB, i].Value);
                    // Forced to false so a Publish row cannot also be treated as a subscription
                    // after import.
                    sym.isSub = false;
                    sym.sTopic = ClsCommon.chkTableCellValieToString(this.dataGridViewPub[COLUMN_IDX_TOPIC, i].Value);
                    sym.sPLCName = ClsCommon.chkTableCellValieToString(this.dataGridViewPub[COLUMN_IDX_PLC_NAME, i].Value);
                    sym.sSymbolName = ClsCommon.chkTableCellValieToString(this.dataGridViewPub[COLUMN_IDX_SYM_NAME, i].Value);
                    sym.sValueType = ClsCommon.chkTableCellValieToString(this.dataGridViewPub[COLUMN_IDX_DATATYPE, i].Value);
                    plcsym.Add(sym);
                }

                for (int i = 0; i < this.dataGridViewSub.RowCount; i++)
                {
                    var sym = new PubSubItem();
                    // Forced to false so RefreshSymConfiguration puts this row back into the
                    // Subscribe grid.
                    sym.isPub = false;
                    sym.isSub = Convert.ToBoolean(this.dataGridViewSub[COLUMN_IDX_ENSUB, i].Value);
                    sym.sTopic = ClsCommon.chkTableCellValieToString(this.dataGridViewSub[COLUMN_IDX_TOPIC, i].Value);
                    sym.sPLCName = ClsCommon.chkTableCellValieToString(this.dataGridViewSub[COLUMN_IDX_PLC_NAME, i].Value);
                    sym.sSymbolName = ClsCommon.chkTableCellValieToString(this.dataGridViewSub[COLUMN_IDX_SYM_NAME, i].Value);
                    sym.sValueType = ClsCommon.chkTableCellValieToString(this.dataGridViewSub[COLUMN_IDX_DATATYPE, i].Value);
                    plcsym.Add(sym);
                }

                // The dialog result is not checked; a cancel leaves FileName empty, and the test
                // below skips writing.
                SaveFileDialog fileDialog = new SaveFileDialog();
                fileDialog.Filter = "xml files (*.xml)|*.xml";
                fileDialog.Title = "Save symbol list.";
                fileDialog.ShowDialog();
                // Only a non-empty file name is written; the file is overwritten if it exists.
                if (fileDialog.FileName != "")
                {
                    String fName = fileDialog.FileName;
                    // Uses the same serializer type as toolImportSym_Click, so files round-trip
                    // between the two.
                    XmlSerializer Serializer = new XmlSerializer(plcsym.GetType());
                    using StreamWriter ritr = new StreamWriter(fName);
                    Serializer.Serialize(ritr, plcsym);
                    ritr.Close();
                    LogAdd("Save symbol list file success.");
                }
            }
            catch (Exception)
            {
                LogAdd("Save symbol list file fail.");
            }
        }
        /// <summary>
        /// Sets the run flag before starting the thread; pub_symbol stops on its first check if the
        /// flag is false.
        /// </summary>
        public void StartPublishThread()
        {
            // Must be set before Start, or the loop would see false after its first sleep and
            // exit.
            isPubTaskStart = true;
            // Each call creates a new thread; calling this twice without StopPublishThread leaves
            // two loops running and keeps only the newer thread in the field.
            mplusClientThread = new Thread(pub_symbol);
            mplusClientThread.Name = "mplusClientThread";
            mplusClientThread.Start();
        }
        /// <summary>
        /// Clears the run flag, then waits for the publish thread to finish.
        /// </summary>
        public void StopPublishThread()
        {
            try
            {
                // The loop checks this flag right after each sleep, so the Join below usually
                // waits up to about one interval plus any send in progress.
                isPubTaskStart = false;
                if (mplusClientThread != null)
                {
                    // Join blocks the calling thread, usually the UI thread, until pub_symbol
                    // returns.
                    mplusClientThread.Join();
                    mplusClientThread = null;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString(), m_DisplayName);
            }
        }
        /// <summary>
        /// When the agent is connected, deletes the cloud tag configuration and uploads one built
        /// from m_plcsym; errors show a message box.
        /// </summary>
        private void update_symbol()
        {
            try
            {
                // With no agent, or a disconnected one, nothing is uploaded; the Connected handler
                // calls this again after the next connect.
                if (_edgeAgent == null) return;
                if (_edgeAgent.IsConnected)
                {
                    // Delete runs first so that the upload leaves only the current tags, and tags
                    // removed from the grids do not remain.
                    DeleteAllConfig();
                    UpdateMplusTagConfig();
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString(), m_DisplayName);
            }
        }

        /// <summary>
        /// Publish loop: every interval it checks the stop flag, reconnects when needed, and sends
        /// values for symbols whose current read value differs from the last one sent. A failed
        /// send clears the remembered values so that those items are sent again on the next pass.
        /// </summary>
        private void pub_symbol()
        {
            try
            {
                // isPubTaskStart is set by StartPublishThread and cleared by StopPublishThread, and
                // the loop sees that within one sleep interval.
                EdgeData edgeData = new EdgeData();
                // Leaves only through the stop flag or an exception. An exception ends the thread
                // after a message box, and it is not restarted here.
                while (true)
                {
                    // Sleeping first delays the first publish by one interval after start.
                    Thread.Sleep(PUBLISH_TASK_INTERVAL);

                    if (isPubTaskStart == false)
                    {
                        break;
                    }
                    // Waits until ConnectMPlus has created an agent; the loop itself creates none
                    // before that.
                    if (_edgeAgent == null)
                    {
                        continue;
                    }                    
                    // The reconnect is paced by counting passes rather than by a separate timer.
                    if (_edgeAgent.IsConnected == false)
                    {
                        // For example, with 500 ms passes, the 20th pass while disconnected calls
                        // ConnectMPlus and resets the count, so the next attempt comes about 10
                        // seconds later.
                        RetryReconnect++;
                        // The threshold is a public field, so the pace can be changed at run time.
                        if (RetryReconnect >= MAX_MQTT_RETRY_CONN_CNT)
                        {
                            // RetryCount is zero only on the first attempt of an outage, so the
                            // log is not repeated every 10 seconds.
                            if (RetryCount == 0)
                                LogAdd("Reconnecting...");
                            RetryCount++;
                            // ConnectMPlus discards the old agent and builds a new one on this
                            // thread.
                            ConnectMPlus();
                            RetryReconnect = 0;
                        }
                        continue;
                    }
                    // A connected pass ends the outage, so both counters are reset.
                    RetryReconnect = 0;
                    RetryCount = 0;

                    // Holding the lock for the whole build and send keeps Apply and Import from
                    // changing the groups during a pass; the UI waits for the send while the lock
                    // is held.
                    lock (m_plcsym)
                    {
                        if (m_plcsym.Count > 0)
                        {
                            // Each pass starts from a new EdgeData, so tags from an earlier pass
                            // are never resent.
                            if (edgeData != null)
                                if (edgeData.TagList.Count > 0)
                                {
                                    edgeData.TagList.Clear();
                                }
                            edgeData = new EdgeData();
                            // Records the items included in this pass, so that their remembered
                            // values can be undone if the send fails.
                            List<PubSubItem> sentItems = new List<PubSubItem>();
                            foreach (KeyValuePair<string, List<PubSubItem>> kvptime in m_plcsym)
                            {
                                for (int i = 0; i < kvptime.Value.Count; i++)
                                {
                                    PubSubItem psitem = kvptime.Value[i];

                                    // A change is detected by comparing the current read string
                                    // with the last published string; for example, "12" versus
                                    // "12" is skipped, and "13" versus "12" is sent.
                                    if (psitem.strPrevPubValue == psitem.strCurrSymReadValue)
                                        continue;
                                    // Symbols of unknown type are never published.
                                    if (psitem.ulTypeId == (UInt32)PlcTypeClass.DATATYPE_UNKNOWN)
                                        continue;

                                    try
                                    {
                                        if (psitem.rawData.Length < 0)
                                            continue;

                                        // Tags are addressed by the single device and the topic,
                                        // matching the names uploaded by UpdateMplusTagConfig.
                                        var tag = new EdgeData.Tag
                                        {
                                            DeviceId = m_DeviceName,
                                            TagName = psitem.sTopic
                                        };
                                        // The raw bytes are decoded by the symbol's type id, using
                                        // BitConverter in the machine's byte order from offset 0.
                                        // For example, REAL bytes 00 00 80 3F give 1.0 on a
                                        // little-endian machine.
                                        switch ((PlcTypeClass)psitem.ulTypeId)
                                        {
                                            case PlcTypeClass.DATATYPE_BOOL:
                                                // Only the lowest bit counts; for example, a raw
                                                // byte of 3 publishes 1, and 2 publishes 0.
                                                tag.Value = psitem.rawData[0]%2;
                                                break;
                                            case PlcTypeClass.DATATYPE_USINT:
                                            case PlcTypeClass.DATATYPE_BYTE:
                                                tag.Value = psitem.rawData[0];
                                                break;
                                            case PlcTypeClass.DATATYPE_SINT:
                                                // The byte is reinterpreted as signed, so 0xFF
                                                // publishes -1.
                                                tag.Value = (sbyte)psitem.rawData[0];
                                                break;
                                            case PlcTypeClass.DATATYPE_UINT:
                                            case PlcTypeClass.DATATYPE_WORD:
                                                // Reads two bytes; a rawData shorter than the type
                                                // needs throws, is logged below, and is retried on
                                                // the next pass.
                                                tag.Value = BitConverter.ToUInt16(psitem.rawData, 0);
                                                break;
                                            case PlcTypeClass.DATATYPE_INT:
                                                tag.Value = BitConverter.ToInt16(psitem.rawData, 0);
                                                break;
                                            case PlcTypeClass.DATATYPE_UDINT:
                                            case PlcTypeClass.DATATYPE_DWORD:
                                                tag.Value = BitConverter.ToUInt32(psitem.rawData, 0);
                                                break;
                                            case PlcTypeClass.DATATYPE_DINT:
                                                tag.Value = BitConverter.ToInt32(psitem.rawData, 0);
                                                break;
                                            case PlcTypeClass.DATATYPE_ULINT:
                                            case PlcTypeClass.DATATYPE_LWORD:
                                                tag.Value = BitConverter.ToUInt64(psitem.rawData, 0);
                                                break;
                                            case PlcTypeClass.DATATYPE_LINT:
                                                tag.Value = BitConverter.ToInt64(psitem.rawData, 0);
                                                break;
                                            case PlcTypeClass.DATATYPE_REAL:
                                                tag.Value = BitConverter.ToSingle(psitem.rawData, 0);
                                                break;
                                            case PlcTypeClass.DATATYPE_LREAL:
                                                tag.Value = BitConverter.ToDouble(psitem.rawData, 0);
                                                break;
                                            // Strings are published from the read text rather than
                                            // decoded from the raw bytes.
                                            case PlcTypeClass.DATATYPE_STRING:
                                                tag.Value = psitem.strCurrSymReadValue;
                                                break;
                                            // Any other type id also falls back to the read text.
                                            default:
                                                tag.Value = psitem.strCurrSymReadValue;
                                                break;
                                        }
                                        edgeData.TagList.Add(tag);
                                        // The current value is remembered only after the tag is
                                        // built. If the conversion or the send fails, the item is
                                        // retried on the next pass.
                                        psitem.strPrevPubValue = psitem.strCurrSymReadValue;
                                        sentItems.Add(psitem);
                                        kvptime.Value[i] = psitem;
                                    }
                                    catch (Exception ex)
                                    {
                                        LogAdd("Convert type exception: " + ex.ToString());
                                    }
                                }
                            }
                            // Nothing is sent on a pass where no value changed.
                            if (edgeData.TagList.Count > 0)
                            {
                                // Blocks this thread, while holding the lock, until the send
                                // reports success or failure.
                                var response = _edgeAgent.SendData(edgeData).Result;
                                // Clearing the remembered value makes the comparison above differ
                                // on the next pass, so the same items are sent again.
                                if (!response) sentItems.ForEach(item => item.strPrevPubValue = null);
                                edgeData.TagList.Clear();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString(), m_DisplayName);
            }        
        }

        /// <summary>
        /// Handles cloud commands on the agent's callback thread. For a WriteValue command, each
        /// tag whose name matches the topic of a subscribed symbol is parsed by the symbol's type
        /// into 32-bit words, or passed as text for STRING, and written to that symbol's PLC. Time
        /// sync and config acknowledgements are only printed to the console.
        /// </summary>
        void _edgeAgent_MessageReceived(object sender, MessageReceivedEventArgs e)
        {
            try
            {
                // Any parse or write exception ends the whole command, and later tags in it are
                // not written; the error is logged at the end.
                switch (e.Type)
                {
                    // 1. Write Command
                    case MessageType.WriteValue:
                        WriteValueCommand writeValueCmd = (WriteValueCommand)e.Message;

                        foreach (var device in writeValueCmd.DeviceList)
                        {
                        }

                        // The lock keeps the groups stable while the command is matched against
                        // every symbol.
                        lock (m_plcsym)
                        {
                            if (m_plcsym.Count > 0)
                            {
                                foreach (KeyValuePair<string, List<PubSubItem>> kvppubsub in m_plcsym)
                                {
                                    for(int i = 0; i < kvppubsub.Value.Count; i ++)
                                    {
                                        PubSubItem psitem = kvppubsub.Value[i];
                                        foreach (var device in writeValueCmd.DeviceList)
                                        {
                                            foreach (var tag in device.TagList)
                                            {
                                                // Only items flagged isSub are written; a tag that
                                                // matches only a publish topic is ignored.
                                                if((tag.Name == psitem.sTopic) && (psitem.isSub == true))
                                                {
                                                    // The incoming value is handled as text and parsed
                                                    // for each PLC type below.
                                                    string newval = tag.Value.ToString();
                                                    // A value equal to the last published value is not
                                                    // written back, so an echo of the current value
                                                    // causes no PLC write.
                                                    if (newval == psitem.strPrevPubValue) continue;
                                                    else
                                                    {
                                                        // Each write covers one variable, so the name and
                                                        // size arrays hold one element.
                                                        UInt32 count = 1;
                                                        string[] name = new string[count];
                                                        // The value buffer is the byte size rounded up to
                                                        // whole 32-bit words; for example, 1 or 2 bytes need
                                                        // 1 word, and 8 bytes need 2 words.
                                                        UInt32 arraylen = (psitem.uiValueSize + 3) / 4;
                                                        UInt32[] value = new UInt32[arraylen];
                                                        UInt32[] valuesize = new UInt32[count];
                                                        // A type without a case here, including STRING,
                                                        // leaves the buffer zero; STRING is written as text
                                                        // further down.
                                                        switch ((PlcTypeClass)psitem.ulTypeId)
                                                        {
                                                            case PlcTypeClass.DATATYPE_BOOL:
                                                            case PlcTypeClass.DATATYPE_USINT:
                                                            case PlcTypeClass.DATATYPE_BYTE:
                                                                {
                                                                    // BOOL shares the byte parse, so the text must be a
                                                                    // number from 0 to 255; it is reduced to one bit
                                                                    // below.
                                                                    byte newval1 = byte.Parse(newval);
                                                                    value[0] = newval1;
                                                                }
                                                                break;
                                                            case PlcTypeClass.DATATYPE_UINT:
                                                            case PlcTypeClass.DATATYPE_WORD:
                                                                {
                                                                    UInt16 newval2 = UInt16.Parse(newval);
                                                                    value[0] = newval2;
                                                                }
                                                                break;
                                                            case PlcTypeClass.DATATYPE_UDINT:
                                                            case PlcTypeClass.DATATYPE_DWORD:
                                                                {
                                                                    UInt32 newval3 = UInt32.Parse(newval);
                                                                    value[0] = newval3;
                                                                }
                                                                break;
                                                            case PlcTypeClass.DATATYPE_ULINT:
                                                            case PlcTypeClass.DATATYPE_LWORD:
                                                                {
                                                                    // 64-bit values are split into 32-bit words by
                                                                    // reading their bytes 4 at a time in the machine's
                                                                    // byte order.
                                                                    UInt64 newval4 = UInt64.Parse(newval);
                                                                    // The loop copies value.Length words, so an 8-byte
                                                                    // value size copies both halves, for example bytes 0
                                                                    // to 3 and then 4 to 7.
                                                                    byte[] b_value = BitConverter.GetBytes(newval4);
                                                                    for (int j = 0; j < value.Length; j++)
                                                                    {
                                                                        value[j] = BitConverter.ToUInt32(b_value, j * 4);
                                                                    }
                                                                    
                                                                }
                                                                break;
                                                            case PlcTypeClass.DATATYPE_SINT:
                                                                {
                                                                    sbyte sbval = sbyte.Parse(newval);
                                                                    // Negative values are widened with their sign, so
                                                                    // "-1" becomes 0xFFFFFFFF, and the PLC write takes
                                                                    // only uiValueSize bytes of it.
                                                                    value[0] = (uint)sbval;
                                                                }
                                                                break;
                                                            case PlcTypeClass.DATATYPE_INT:
                                                                {
                                                                    Int16 i16val = Int16.Parse(newval);
                                                                    // Same sign-widening as SINT; for example, "-2"
                                                                    // becomes 0xFFFFFFFE.
                                                                    value[0] = (UInt32)i16val;
                                                                }
                                                                break;
                                                            case PlcTypeClass.DATATYPE_DINT:
                                                                {
                                                                    Int32 newval3 = Int32.Parse(newval);
                                                                    value[0] = (UInt32)newval3;
                                                                }
                                                                break;
                                                            case PlcTypeClass.DATATYPE_LINT:
                                                                {
                                                                    Int64 newval5 = Int64.Parse(newval);
                                                                    byte[] b_value = BitConverter.GetBytes(newval5);
                                                                    for (int j = 0; j < value.Length; j++)
                                                                    {
                                                                        value[j] = BitConverter.ToUInt32(b_value, j * 4);

                                                                    }
                                                                }
                                                                break;
                                                            case PlcTypeClass.DATATYPE_REAL:
                                                                {

                                                                    // The float bit pattern is stored as-is in one word;
                                                                    // for example, "1" gives 0x3F800000.
                                                                    float newval5 = float.Parse(newval);
                                                                    // Converting through bytes keeps the exact bits
                                                                    // instead of rounding the number to an integer.
                                                                    var v = BitConverter.ToUInt32(BitConverter.GetBytes(newval5), 0);
                                                                    value[0] = v;

                                                                }
                                                                break;

                                                            case PlcTypeClass.DATATYPE_LREAL:
                                                                {

                                                                    // The double is split into two words the same way as
                                                                    // LINT and ULINT.
                                                                    double newval5 = double.Parse(newval);
                                                                    byte[] b_value = BitConverter.GetBytes(newval5);
                                                                    for (int j = 0; j < value.Length; j++)
                                                                    {
                                                                        value[j] = BitConverter.ToUInt32(b_value, j * 4);

                                                                    }
                                                                }
                                                                break;
                                                        }
                                                        // The variable name written on the PLC is the symbol
                                                        // name, not the topic.
                                                        name[0] = psitem.sSymbolName;
                                                        valuesize[0] = psitem.uiValueSize;

                                                        // Keeps only the low bit; for example, a command
                                                        // value of 3 writes 1.
                                                        if (psitem.ulTypeId == (UInt32)PlcTypeClass.DATATYPE_BOOL)
                                                            value[0] = value[0] % 2;

                                                        // Strings bypass the word buffer and go through the
                                                        // text write call with the symbol's size.
                                                        if (psitem.ulTypeId == (UInt32)PlcTypeClass.DATATYPE_STRING)
                                                        {
                                                            // The PLC handle is looked up by the group's key, so
                                                            // it must already be present in m_plchandle for that
                                                            // PLC name.
                                                            UInt32 tmpval = PlcLibrary.SelnoviaHandlerSyncWriteVarToPlc2(m_plchandle[kvppubsub.Key],
                                                                                                                                psitem.sSymbolName,
                                                                                                                                newval, psitem.uiValueSize);
                                                            if (tmpval != (uint)PlcLibrary.PLC_RESULT.OK) LogAdd("Write value to PLC fail! " + (PlcLibrary.PLC_RESULT)tmpval);
                                                        }
                                                        else
                                                        {
                                                            // Non-string types are written as one variable built
                                                            // from the word buffer and the symbol's value size.
                                                            UInt32 tmpval = PlcLibrary.SelnoviaHandlerSyncWriteVarsToPlc(m_plchandle[kvppubsub.Key], name, count, value, valuesize);
                                                            if (tmpval != (uint)PlcLibrary.PLC_RESULT.OK) LogAdd("Write value to PLC fail! " + (PlcLibrary.PLC_RESULT)tmpval);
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

                    // The time sent by the cloud is only printed to the console; the local clock
                    // is not changed.
                    case MessageType.TimeSync:
                        TimeSyncCommand timeSyncCommand = (TimeSyncCommand)e.Message;
                        Console.WriteLine("UTC Time: {0}", timeSyncCommand.UTCTime.ToString());
                        break;

                    // The result of a configuration upload is only printed to the console.
                    case MessageType.ConfigAck:
                        ConfigAck uploadAck = (ConfigAck)e.Message;
                        Console.WriteLine(string.Format("Upload Config Result: {0}", uploadAck.Result.ToString()));
                        break;
                }
            }
            catch(Exception ex)
            {
                // Any failure in a command, including a parse error or a missing handle, is logged
                // with the full exception text.
                LogAdd("Write value to PLC fail! " + ex.ToString());
            }
        }

        /// <summary>
        /// Runs on the UI thread every PUBLISH_TASK_INTERVAL ms. It enables Add only when at least
        /// one PLC in the caller's list has symbols to pick.
        /// </summary>
        private void tmMonitor_Tick(object sender, EventArgs e)
        {
            try
            {
                int symCount = 0;
                // Sums the symbol array lengths of all PLCs; a PLC with a null array throws, and
                // that is reported by the message box below.
                for (int i = 0; i < m_PLCAry.Count; i++)
                {
                    symCount += m_PLCAry[i].PLCSymbolAry.Length;
                }
                if (symCount > 0)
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
                System.Windows.Forms.MessageBox.Show(ex.ToString(), m_DisplayName);
            }
        }

        /// <summary>
        /// Hidden designer button that runs the same connect path as the publish loop.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            ConnectMPlus();
        }

        /// <summary>
        /// Hidden button that disconnects the agent but keeps it, so the publish loop will
        /// reconnect while it runs.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (_edgeAgent == null) return;
            _edgeAgent.Disconnect();
        }

        /// <summary>
        /// Hidden button that does the same Delete of all configuration as DeleteAllConfig.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            if (_edgeAgent == null) return;

            // create empty config and delete all
            EdgeConfig edgeConfig = new EdgeConfig();
            edgeConfig.Node = new EdgeConfig.NodeConfig();

            var response = _edgeAgent.UploadConfig(ActionType.Delete, edgeConfig).Result;
        }

        /// <summary>
        /// Hidden button that uploads a fixed Create configuration: one device with three analog,
        /// three discrete and three text tags named ATag1 to ATag3, DTag1 to DTag3 and TTag1 to
        /// TTag3.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            if (_edgeAgent == null) return;

            EdgeConfig edgeConfig = new EdgeConfig();
            edgeConfig.Node = new EdgeConfig.NodeConfig();


            edgeConfig.Node.DeviceList = new List<EdgeConfig.DeviceConfig>();

            // Runs exactly once, building the single device.
            for (int i = 1; i <= 1; i++)
            {
                var deviceConfig = new EdgeConfig.DeviceConfig
                {
                    Id = m_DeviceName,
                    Name = m_DeviceName,
                    Type = m_DeviceName,
                    Description = m_DeviceName
                };

                deviceConfig.AnalogTagList = new List<EdgeConfig.AnalogTagConfig>();
                deviceConfig.DiscreteTagList = new List<EdgeConfig.DiscreteTagConfig>();
                deviceConfig.TextTagList = new List<EdgeConfig.TextTagConfig>();

                for (int j = 1; j <= 3; j++)
                {
                    var aTag = new EdgeConfig.AnalogTagConfig
                    {
                        Name = "ATag" + j.ToString(),
                        Description = "ATag " + j.ToString(),
                        ReadOnly = false,
                        ArraySize = 0,
                        SpanHigh = 1000,
                        SpanLow = 0,
                        EngineerUnit = string.Empty,
                        IntegerDisplayFormat = 4,
                        FractionDisplayFormat = 2
                    };
                    deviceConfig.AnalogTagList.Add(aTag);
                }

                for (int j = 1; j <= 3; j++)
                {
                    var dTag = new EdgeConfig.DiscreteTagConfig
                    {
                        Name = "DTag" + j.ToString(),
                        Description = "DTag " + j.ToString(),
                        ReadOnly = false,
                        ArraySize = 0,
                        State0 = "0",
                        State1 = "1",
                        State2 = string.Empty,
                        State3 = string.Empty,
                        State4 = string.Empty,
                        State5 = string.Empty,
                        State6 = string.Empty,
                        State7 = string.Empty
                    };
                    deviceConfig.DiscreteTagList.Add(dTag);
                }

                for (int j = 1; j <= 3; j++)
                {
                    var tTag = new EdgeConfig.TextTagConfig
                    {
                        Name = "TTag" + j.ToString(),
                        Description = "TTag " + j.ToString(),
                        ReadOnly = false,
                        ArraySize = 0
                    };
                    deviceConfig.TextTagList.Add(tTag);
                }

                edgeConfig.Node.DeviceList.Add(deviceConfig);
            }

            // Blocks on the upload and ignores its result.
            var response = _edgeAgent.UploadConfig(ActionType.Create, edgeConfig).Result;
        }

        /// <summary>
        /// Any finished cell edit marks the selected tab with an asterisk until Apply. This assumes
        /// the edited grid is the one on the selected tab.
        /// </summary>
        private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            string strmsg = "";
            if (this.tabControl.SelectedTab == this.tabPub)
            {
                strmsg = "Publish *";
            }
            else if (this.tabControl.SelectedTab == this.tabSub)
            {
                strmsg = "Subscribe *";
            }
            // If neither tab is selected, the caption becomes empty.
            this.tabControl.SelectedTab.Text = strmsg;
        }

        /// <summary>
        /// Enables the configuration fields only while the feature checkbox is checked.
        /// </summary>
        private void chkEnMPlus_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkEnMPlus.Checked) this.panelCfg.Enabled = true;
            else this.panelCfg.Enabled = false;
        }

        /// <summary>
        /// Passing false marks the agent as started and locks the whole left panel, enable checkbox
        /// included; passing true reverses both.
        /// </summary>
        public void EnableControlPanel(bool enable)
        {
            isAgentStart = !enable;
            this.panelLeft.Enabled = enable;
        }

        /// <summary>
        /// Hidden button that uploads an Update for the device with empty tag lists, and ignores
        /// the result.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            if (_edgeAgent == null) return;

            var edgeConfig = new EdgeConfig();
            edgeConfig.Node = new EdgeConfig.NodeConfig();

            edgeConfig.Node.DeviceList = new List<EdgeConfig.DeviceConfig>();
            EdgeConfig.DeviceConfig deviceConfig = new EdgeConfig.DeviceConfig
            {
                Id = m_DeviceName,
                Name = m_DeviceName,
                Type = m_DeviceName,
                Description = m_DeviceName
            };
            deviceConfig.AnalogTagList = new List<EdgeConfig.AnalogTagConfig>();
            deviceConfig.DiscreteTagList = new List<EdgeConfig.DiscreteTagConfig>();
            deviceConfig.TextTagList = new List<EdgeConfig.TextTagConfig>();
            //send device
            edgeConfig.Node.DeviceList.Add(deviceConfig);


            bool blnret = _edgeAgent.UploadConfig(ActionType.Update, edgeConfig).Result;
        }

        /// <summary>
        /// Replaces the grid's default ordering with ClsCommon.Compare on the two cells' text;
        /// Handled tells the grid to use this result.
        /// </summary>
        private void dataGridViewPub_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            int re = ClsCommon.Compare(e.CellValue1.ToString(), e.CellValue2.ToString());
            e.SortResult = re;
            e.Handled = true;
        }

        /// <summary>
        /// Same text comparison as the Publish grid, so both grids sort topics alike.
        /// </summary>
        private void dataGridViewSub_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            int re = ClsCommon.Compare(e.CellValue1.ToString(), e.CellValue2.ToString());
            e.SortResult = re;
            e.Handled = true;
        }
    }
}
