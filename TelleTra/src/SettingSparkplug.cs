/*
 * A WinForms settings panel that edits an MQTT Sparkplug connection and two lists of PLC symbols,
 * one to publish and one to subscribe, and carries values between the PLCs and the broker.
 * Connection settings move between the input controls and m_SparkplugCfg through getSparkplugCfg
 * and setSparkplugCfg. ConnectSparkplug builds a MiteZo node from the stored settings, registers
 * one metric per symbol and starts the node. The grids can be edited freely and are marked with an
 * asterisk until Apply checks their topics and rebuilds m_sym and m_plcsym. m_plcsym is the shared
 * state, read under its own lock by the publish thread, the node-command callback and the UI. The
 * publish thread pushes changed values every 500 ms, incoming node commands are written to the
 * PLC, and a UI timer polls the connection state.
 */
using MiteZo;
using AltaDor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using static MiteZo.MiteZo;
using static AltaDor.PlcLibrary;

namespace TelleTra
{
    using static ClsCommon;

    /// <summary>
    /// User control holding the Sparkplug connection settings on the left and the Publish and
    /// Subscribe symbol grids on the right. It works on three threads: the UI thread, the thread
    /// started by StartPublishThread, and whatever thread MiteZo raises NodeCommandReceived on.
    /// Those threads meet only through m_plcsym and its lock.
    /// </summary>
    public class SettingSparkplug : UserControl
    {
        public const string m_DisplayName = "Sparkplug";

        private DataGridView m_lvLog;
        private List<SettingPLC> m_PLCAry;

        public ClsCommon.SparkplugConfiguration m_SparkplugCfg = new ClsCommon.SparkplugConfiguration();

        /// <summary>
        /// Connection state as seen by the latest tmMonitor_Tick. The previous tick's value is kept
        /// beside it so that a change can be detected.
        /// </summary>
        public bool sparkplugStatus = false;
        public bool pre_sparkplugStatus = false;

        /// <summary>
        /// Node instance; it is replaced on every ConnectSparkplug. Null until the first connect,
        /// and the publish loop, the timer and Apply all test for that before using it.
        /// </summary>
        public MiteZo.MiteZo _miteZo = null;
        public Thread sparkplugClientThread;

        /// <summary>
        /// Flat list of every symbol row, in the order it was built from the grids or passed to
        /// RefreshSymConfiguration.
        /// </summary>
        public List<PubSubItem> m_sym;
        /// <summary>
        /// The symbols from m_sym, grouped by PLC name. Every read or rebuild locks this
        /// dictionary, because the UI, the publish thread and the node-command callback all reach
        /// it.
        /// </summary>
        public Dictionary<string, List<PubSubItem>> m_plcsym;
        /// <summary>
        /// One entry per PLC name in m_plcsym, added with value 0 whenever a new group is created.
        /// _miteZo_NodeCommandReceived reads it by PLC name as the first argument of the PLC write
        /// calls.
        /// </summary>
        public Dictionary<string, uint> m_plchandle;
        public bool isAgentStart = false;
        /// <summary>
        /// Keeps pub_symbol looping while true. StopPublishThread clears it and then waits for the
        /// thread to see the change.
        /// </summary>
        public bool isPubTaskStart = false;

        /// <summary>
        /// Column positions shared by both grids. They match the column order built in
        /// InitializeComponent: Pub, Sub, PLC name, symbol name, topic (tag name), type.
        /// </summary>
        public const int COLUMN_IDX_ENPUB = 0;
        public const int COLUMN_IDX_ENSUB = 1;
        public const int COLUMN_IDX_PLC_NAME = 2;
        public const int COLUMN_IDX_SYM_NAME = 3;
        public const int COLUMN_IDX_TOPIC = 4;
        public const int COLUMN_IDX_DATATYPE = 5;
        /// <summary>
        /// Milliseconds, used both as the publish thread's sleep and as tmMonitor's tick interval.
        /// </summary>
        public const int PUBLISH_TASK_INTERVAL = 500;
        public const int MAX_MQTT_RETRY_CONN_CNT = 30;
        private Panel panelLeft;
        private Button btnSplit;
        private Panel panelRight;
        private ToolStrip toolStrip2;
        private ToolStripLabel toolStripLabel1;
        private ToolStripSeparator toolStripSeparator1;
        private Panel panelCfg;
        private Label labEn;
        private CheckBox chkEnSparkplug;
        private DataGridViewCheckBoxColumn Pub;
        private DataGridViewCheckBoxColumn Subscribe;
        private DataGridViewTextBoxColumn PLCName;
        private DataGridViewTextBoxColumn name;
        private DataGridViewTextBoxColumn topic;
        private DataGridViewTextBoxColumn type;
        private DataGridView dataGridViewPub;
        private System.Windows.Forms.Timer tmMonitor;
        private Button btnExportSym;
        private Button btnImportSym;
        private Button btnDelSym;
        private Button btnAddSym;
        private Button btnApplySym;
        private Panel panelHeader;
        private TabControl tabControl;
        private TabPage tabPub;
        private TabPage tabSub;
        private DataGridView dataGridViewSub;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private Panel panelEnCfg;
        private Label label1;
        private Label label2;
        private NumericUpDown numBrokerPort;
        private TextBox txtBrokerIP;
        private TextBox txtPassword;
        private TextBox txtUserName;
        private Label label4;
        private Label label12;
        private TextBox txtEdgeNodeID;
        private Label label6;
        private TextBox txtGroupID;
        private Label label5;
        private TextBox txtClientID;
        private Label label3;
        private Label label9;
        private CheckBox chkVerifySrvCert;
        private Label label13;
        private ComboBox cmbMqttCertype;
        private Label label10;
        private Label labClientKey;
        private TextBox txtCliPwd;
        private TextBox txtCliCertPath;
        private TextBox txtCACertPath;
        private Button btnBrowseCliCert;
        private Button btnBrowseCA;
        private Label label19;
        private ComboBox cmbMqttSslProtocol;
        private Label labClientCert;
        private Label labCACert;
        private CheckBox chkSecurityEn;
        private FlowLayoutPanel panelGW;
        private IContainer components = null;

        /// <summary>
        /// Builds the controls and fills the protocol list. Starts with empty symbol collections,
        /// then either keeps the designer defaults or loads the given configuration.
        /// </summary>
        public SettingSparkplug(List<SettingPLC> PLCAry, DataGridView lvLog, ref SparkplugConfiguration SparkplugCfg)
        {
            InitializeComponent();

            toolStripLabel1.Text = "Sparkplug Setting";
            labEn.Text = m_DisplayName;

            // Replaces the designer's protocol items with the labels ConnectSparkplug recognises.
            SetMqttSslProtocolComboBox();
            // Selecting index 0 fires cmbMqttCertype_SelectedIndexChanged, which starts the
            // client-certificate inputs disabled.
            cmbMqttCertype.SelectedIndex = 0;

            m_lvLog = lvLog;
            m_PLCAry = PLCAry;
            m_sym = new List<PubSubItem>();
            m_plcsym = new Dictionary<string, List<PubSubItem>>();
            m_plchandle = new Dictionary<string, uint>();

            // When the passed configuration equals a freshly constructed one, it is treated as
            // unset. Only the client ID then changes from the designer defaults.
            if (m_SparkplugCfg.Equals(SparkplugCfg))
            {
                //Set default value
                Random rd = new Random();
                // rd.Next(100000, 999999) returns 100000 to 999998 inclusive, so the suffix always
                // has six digits, for example 482913.
                string clientaddressID = "Codesys_Agent_Sparkplug_" + rd.Next(100000, 999999).ToString();
                txtClientID.Text = clientaddressID;
            }
            else
            {
                // A real configuration replaces m_SparkplugCfg and is pushed into the controls.
                m_SparkplugCfg = SparkplugCfg;
                getSparkplugCfg();
            }

            // The settings panel can be edited only while Sparkplug is enabled, and this matches
            // chkEnSparkplug_CheckedChanged.
            if (chkEnSparkplug.Checked) panelCfg.Enabled = true;
            else panelCfg.Enabled = false;

        }

        /// <summary>
        /// Takes a new configuration and shows it in the controls. It does not reconnect;
        /// ConnectSparkplug must be called again for the node to use it.
        /// </summary>
        public void RefreshConfiguration(ref SparkplugConfiguration SparkplugCfg)
        {
            m_SparkplugCfg = SparkplugCfg;
            getSparkplugCfg();
        }

        /// <summary>
        /// Replaces all symbol state with plcsym and refills both grids from it. A null or empty
        /// list leaves everything cleared.
        /// </summary>
        public void RefreshSymConfiguration(ref List<PubSubItem> plcsym)
        {
            m_sym.Clear();
            lock (m_plcsym)
            {
                // Each per-PLC list is emptied, not just dropped from the dictionary, so any list
                // reference taken earlier no longer yields the old items.
                foreach (var item in m_plcsym) m_plcsym[item.Key].Clear();
                m_plcsym.Clear();
                m_plchandle.Clear();
            }

            dataGridViewPub.Rows.Clear();
            dataGridViewSub.Rows.Clear();
            if (plcsym != null && plcsym.Count > 0)
            {
                // m_sym now refers to the caller's list, not a copy, so later Clear and Add calls
                // on m_sym act on that same list.
                m_sym = plcsym;

                int i = 0;
                for (i = 0; i < m_sym.Count; i++)
                {
                    bool bExist = false;
                    PubSubItem mSym = m_sym[i];

                    // isPub takes precedence. An item with both flags set appears only in the
                    // Publish grid, and one with neither flag set appears in no grid but is still
                    // grouped into m_plcsym below.
                    if (mSym.isPub)
                    {
                        string[] plcpara = new string[] { mSym.isPub.ToString(), "False", mSym.sPLCName, mSym.sSymbolName, mSym.sTopic, mSym.sValueType };
                        dataGridViewPub.Rows.Add(plcpara);
                    }
                    else if (mSym.isSub)
                    {
                        string[] plcpara = new string[] { "False", mSym.isSub.ToString(), mSym.sPLCName, mSym.sSymbolName, mSym.sTopic, mSym.sValueType };
                        dataGridViewSub.Rows.Add(plcpara);
                    }

                    // Linear search for an existing group with this PLC name; a match appends the
                    // item to it.
                    lock (m_plcsym)
                    {
                        foreach (var item in m_plcsym)
                        {
                            if (item.Key == mSym.sPLCName)
                            {
                                m_plcsym[mSym.sPLCName].Add(mSym);
                                bExist = true;
                                break;
                            }
                        }
                    }

                    // A first item for a PLC creates its group and a 0 handle entry. The search
                    // above guarantees the key is new, so neither Add throws for a duplicate key.
                    if (!bExist)
                    {
                        List<PubSubItem> plcItem = new List<PubSubItem>();
                        lock (m_plcsym)
                        {
                            m_plchandle.Add(mSym.sPLCName, 0);
                            m_plcsym.Add(mSym.sPLCName, plcItem);
                            m_plcsym[mSym.sPLCName].Add(mSym);
                        }
                    }
                }
            }

        }
  
        /// <summary>
        /// Prepends a timestamped, prefixed line to the shared log grid, so the newest entry is row
        /// 0. The publish thread and the node-command callback call this, so off-thread calls are
        /// queued with BeginInvoke and do not block.
        /// </summary>
        private void LogAdd(String msg)
        {
            try
            {
                msg = "[Sparkplug] " + msg;
                string[] log = { DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:fff", CultureInfo.InvariantCulture),
                                        msg };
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
        #region User Interface Methods
       
        /// <summary>
        /// Copies m_SparkplugCfg into the controls. Setting chkEnSparkplug.Checked and
        /// cmbMqttCertype.SelectedIndex fires their change handlers, which enable or disable the
        /// matching inputs.
        /// </summary>
        public void getSparkplugCfg()
        {
            chkEnSparkplug.Checked = m_SparkplugCfg.EnSparkplug;
            txtBrokerIP.Text = m_SparkplugCfg.brokerHostName;
            numBrokerPort.Value = m_SparkplugCfg.brokerPort;
            txtUserName.Text = m_SparkplugCfg.UserName;
            txtPassword.Text = m_SparkplugCfg.Password;
            txtClientID.Text = m_SparkplugCfg.clientId;
            txtGroupID.Text = m_SparkplugCfg.groupID;
            txtEdgeNodeID.Text = m_SparkplugCfg.edgenodeID;            
            chkSecurityEn.Checked = m_SparkplugCfg.secure;
            chkVerifySrvCert.Checked = m_SparkplugCfg.verifySrvCert;
            cmbMqttSslProtocol.SelectedItem = m_SparkplugCfg.strProtocol;
            txtCACertPath.Text = m_SparkplugCfg.caPath;
            txtCliCertPath.Text = m_SparkplugCfg.cliPath;
            txtCliPwd.Text = m_SparkplugCfg.cliPwd;
            // certtype must be -1, 0 or 1, the indices this combo box holds; any other value makes
            // the SelectedIndex setter throw, which the caller must handle.
            cmbMqttCertype.SelectedIndex = m_SparkplugCfg.certtype;
        }

        /// <summary>
        /// Copies the controls back into m_SparkplugCfg. Returns false when Sparkplug is enabled
        /// but the broker address, group ID or edge node ID is empty, or when any step throws.
        /// </summary>
        public bool setSparkplugCfg()
        {
            try
            {
                bool ret = true;
                
                // EnSparkplug is written before the check. A failed check therefore leaves the new
                // enable flag stored while every other field keeps its previous value.
                m_SparkplugCfg.EnSparkplug = chkEnSparkplug.Checked;
                
                if (m_SparkplugCfg.EnSparkplug)
                {
                    if (string.IsNullOrEmpty(txtBrokerIP.Text) ||
                           string.IsNullOrEmpty(txtGroupID.Text) ||
                           string.IsNullOrEmpty(txtEdgeNodeID.Text))
                    {
                        MessageBox.Show("Sparkplug configuration can not be empty !", m_DisplayName);
                        return false;
                    }
                }

                m_SparkplugCfg.brokerHostName = txtBrokerIP.Text;
                m_SparkplugCfg.brokerPort = (int)numBrokerPort.Value;
                m_SparkplugCfg.UserName = txtUserName.Text;
                m_SparkplugCfg.Password = txtPassword.Text;
                m_SparkplugCfg.clientId = txtClientID.Text;
                m_SparkplugCfg.groupID = txtGroupID.Text;
                m_SparkplugCfg.edgenodeID = txtEdgeNodeID.Text;
                m_SparkplugCfg.secure = chkSecurityEn.Checked;
                m_SparkplugCfg.verifySrvCert = chkVerifySrvCert.Checked;
                // SelectedItem is null when nothing is selected, and the cast then stores null.
                m_SparkplugCfg.strProtocol = (string)cmbMqttSslProtocol.SelectedItem;
                m_SparkplugCfg.certtype = cmbMqttCertype.SelectedIndex;
                m_SparkplugCfg.caPath = txtCACertPath.Text;
                m_SparkplugCfg.cliPath = txtCliCertPath.Text;
                m_SparkplugCfg.cliPwd = txtCliPwd.Text;

                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), m_DisplayName);
                return false;
            }
        }

        /// <summary>
        /// Starts a new node from m_SparkplugCfg, not from the text boxes. Edits only take effect
        /// after setSparkplugCfg has stored them. The text boxes are still what the emptiness check
        /// below reads.
        /// </summary>
        public void ConnectSparkplug()
        {
            try
            {
                if (string.IsNullOrEmpty(txtBrokerIP.Text) || 
                    string.IsNullOrEmpty(txtGroupID.Text) ||
                    string.IsNullOrEmpty(txtEdgeNodeID.Text))
                {
                    MessageBox.Show("Sparkplug configuration can not be empty !", m_DisplayName);
                    return;
                }

                _miteZo = new MiteZo.MiteZo();

                SslProtocols protocol = SslProtocols.None;
                // Only the exact labels produced by SetMqttSslProtocolComboBox are matched. Any
                // other string, including null, leaves SslProtocols.None.
                switch (m_SparkplugCfg.strProtocol)
                {
                    case "SSLv3":
                        protocol = SslProtocols.Ssl3;
                        break;
                    case "TLSv1_0":
                        protocol = SslProtocols.Tls;
                        break;
                    case "TLSv1_1":
                        protocol = SslProtocols.Tls11;
                        break;
                    case "TLSv1_2":
                        protocol = SslProtocols.Tls12;
                        break;
                    case "TLSv1_3":
                        protocol = SslProtocols.Tls13;
                        break;
                    default:
                        protocol = SslProtocols.None;
                        break;
                }

                _miteZo.InitNode(m_SparkplugCfg.brokerHostName,
                                  m_SparkplugCfg.brokerPort,
                                  m_SparkplugCfg.clientId,
                                  m_SparkplugCfg.UserName,
                                  m_SparkplugCfg.Password,
                                  m_SparkplugCfg.secure,
                                  m_SparkplugCfg.cliPath,
                                  m_SparkplugCfg.cliPwd,
                                  protocol,
                                  m_SparkplugCfg.verifySrvCert,
                                  "",
                                  m_SparkplugCfg.groupID,
                                  m_SparkplugCfg.edgenodeID,
                                  20,
                                  OnVersionBNodeDisconnected);
                // Handlers are attached to the new instance each time the method runs.
                // UpdateSparkplugTagConfig needs _miteZo set first, or it returns without
                // registering metrics.
                _miteZo.NodeCommandReceived += _miteZo_NodeCommandReceived;
                _miteZo.CertificateValidationResultReceived += _miteZo_CertificateValidationResultReceived;
                UpdateSparkplugTagConfig();
                // StartNode runs on the thread pool and this method returns at once. The result
                // shows up later through getConnectionStatus in tmMonitor_Tick, and exceptions
                // inside that task do not reach the catch below.
                Task.Run(() => _miteZo.StartNode());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Sends the node's certificate validation message to the log grid.
        /// </summary>
        private void _miteZo_CertificateValidationResultReceived(string result)
        {
            LogAdd(result);
        }

        private void OnVersionBNodeDisconnected()
        {
        }

        /// <summary>
        /// Awaits StopNode on the current instance and clears sparkplugStatus. _miteZo stays
        /// non-null, so the timer keeps polling the stopped instance.
        /// </summary>
        public async Task DisconnectSparkplug()
        {
            try
            {
                if(_miteZo != null) await _miteZo.StopNode();
                sparkplugStatus = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        //Register every configured symbol as a node metric with its Sparkplug value type.
        private void UpdateSparkplugTagConfig()
        {
            // Without a node there is nothing to register on; ConnectSparkplug calls this again
            // after creating one.
            if (_miteZo == null) return;

            // The registered metrics are reset and then rebuilt in full: one metric per grouped
            // symbol, named by its topic and typed from ulTypeId by ClsCommon.
            _miteZo.ResetNodeMetrics();
            lock (m_plcsym)
            {
                if (m_plcsym.Count > 0)
                {
                    foreach (KeyValuePair<string, List<PubSubItem>> element in m_plcsym)
                    {
                        int j = 0;
                        for (j = 0; j < element.Value.Count; j++)
                        {
                            PubSubItem mSym = element.Value[j];
                            // The type comes from ulTypeId, which this class never sets itself.
                            // The value an item carries when it arrives here is what decides the
                            // metric type.
                            string sparkplugType = ClsCommon.changeType_CodesysToSparkplug((PlcTypeClass)mSym.ulTypeId);
                            _miteZo.AddMetrics(mSym.sTopic, sparkplugType);
                        }
                    }
                }
            }
        }
        #endregion
        #region Task Thread

        #region Toolbar & datagridview Control event

        /// <summary>
        /// Collapses or restores the settings panel. The button caption points the way the next
        /// click will move the edge.
        /// </summary>
        private void btnSplit_Click(object sender, EventArgs e)
        {
            if (panelLeft.Visible == false)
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
        /// Applies the edited grids. The topics within each grid must be unique and must pass
        /// ChkTagName. The symbol state is then rebuilt from the grid rows, the node metrics are
        /// re-registered, and a connected node is restarted. Any failed check shows a message and
        /// changes nothing.
        /// </summary>
        private void toolApplySym_Click(object sender, EventArgs e)
        {
            int i = 0;
            bool bDupTopic = false;
            string sDupTopic = "";

            DataGridView dataGridView = dataGridViewPub;

            //Check Publish symbol duplication
            dataGridView = dataGridViewPub;
            // Pairwise comparison within one grid, so n rows take n(n-1)/2 comparisons; 4 rows
            // take 6. A topic that appears once in each grid passes, because the grids are checked
            // separately.
            for (i = 0; i < dataGridView.RowCount; i++)
            {
                string sTopic = ClsCommon.chkTableCellValieToString(dataGridView[COLUMN_IDX_TOPIC, i].Value);

                for (int j = i + 1; j < dataGridView.RowCount; j++)
                {
                    string sTopic2 = ClsCommon.chkTableCellValieToString(dataGridView[COLUMN_IDX_TOPIC, j].Value);
                    if (sTopic == sTopic2)
                    {
                        bDupTopic = true;
                        sDupTopic = sTopic2;
                        break;
                    }
                }
                if (bDupTopic) break;
            }

            //Check Subscribe symbol duplication
            dataGridView = dataGridViewSub;
            for (i = 0; i < dataGridView.RowCount; i++)
            {
                string sTopic = ClsCommon.chkTableCellValieToString(dataGridView[COLUMN_IDX_TOPIC, i].Value);

                for (int j = i + 1; j < dataGridView.RowCount; j++)
                {
                    string sTopic2 = ClsCommon.chkTableCellValieToString(dataGridView[COLUMN_IDX_TOPIC, j].Value);
                    if (sTopic == sTopic2)
                    {
                        bDupTopic = true;
                        sDupTopic = sTopic2;
                        break;
                    }
                }
                if (bDupTopic) break;
            }

            if (bDupTopic)
            {
                MessageBox.Show("Dupicate Topic: " + sDupTopic, m_DisplayName);
                return;
            }
            else
            {
                // Walks the tab pages in order and stops at the first page that is neither the
                // Publish nor the Subscribe tab.
                for (int i_Tab = 0; i_Tab < tabControl.TabPages.Count; i_Tab++)
                {
                    dataGridView = dataGridViewPub;
                    if (tabControl.TabPages[i_Tab] == tabPub) { dataGridView = dataGridViewPub; }
                    else if (tabControl.TabPages[i_Tab] == tabSub) { dataGridView = dataGridViewSub; }
                    else break;

                    for (i = 0; i < dataGridView.RowCount; i++)
                    {
                        string Topic = ClsCommon.chkTableCellValieToString(dataGridView[COLUMN_IDX_TOPIC, i].Value);
                        bool bTagValid = ChkTagName(Topic);
                        if (!bTagValid)
                        {
                            MessageBox.Show("Tag name \"" + Topic + "\" is invalid. \nThe maximum length of the string is 128. \n \"[ ] \\ \" are not allowed.", m_DisplayName);
                            return;
                        }
                    }
                }

                // From here on the old symbol state is discarded; every check above has already
                // passed.
                lock (m_plcsym)
                {
                    foreach (var item in m_plcsym) m_plcsym[item.Key].Clear();
                    m_plcsym.Clear();
                    m_plchandle.Clear();
                }
                m_sym.Clear();

                for (int i_Tab = 0; i_Tab < tabControl.TabPages.Count; i_Tab++)
                {
                    dataGridView = dataGridViewPub;
                    if (tabControl.TabPages[i_Tab] == tabPub) { dataGridView = dataGridViewPub; }
                    else if (tabControl.TabPages[i_Tab] == tabSub) { dataGridView = dataGridViewSub; }
                    else break;

                    for (i = 0; i < dataGridView.RowCount; i++)
                    {
                        // Each row becomes a new PubSubItem carrying only these six fields. Every
                        // other field, such as ulTypeId or the last published value, is left as a
                        // new PubSubItem sets it.
                        PubSubItem Item = new PubSubItem();
                        Item.isPub = Convert.ToBoolean(dataGridView[COLUMN_IDX_ENPUB, i].Value);
                        Item.isSub = Convert.ToBoolean(dataGridView[COLUMN_IDX_ENSUB, i].Value);
                        Item.sTopic = ClsCommon.chkTableCellValieToString(dataGridView[COLUMN_IDX_TOPIC, i].Value);
                        Item.sPLCName = ClsCommon.chkTableCellValieToString(dataGridView[COLUMN_IDX_PLC_NAME, i].Value);
                        Item.sSymbolName = ClsCommon.chkTableCellValieToString(dataGridView[COLUMN_IDX_SYM_NAME, i].Value);
                        Item.sValueType = ClsCommon.chkTableCellValieToString(dataGridView[COLUMN_IDX_DATATYPE, i].Value);

                        m_sym.Add(Item);

                        bool bExist = false;
                        lock (m_plcsym)
                        {
                            foreach (var item in m_plcsym)
                            {
                                if (item.Key == Item.sPLCName)
                                {
                                    m_plcsym[Item.sPLCName].Add(Item);
                                    bExist = true;
                                    break;
                                }
                            }
                        }

                        // Same grouping rule as RefreshSymConfiguration: first item for a PLC name
                        // creates the group and a 0 handle.
                        if (!bExist)
                        {
                            List<PubSubItem> plcItem = new List<PubSubItem>();
                            lock (m_plcsym)
                            {
                                m_plchandle.Add(Item.sPLCName, 0);
                                m_plcsym.Add(Item.sPLCName, plcItem);
                                m_plcsym[Item.sPLCName].Add(Item);
                            }
                        }
                    }
                }
                
                UpdateSparkplugTagConfig();
                // The restart only happens while connected; a disconnected node picks up the
                // re-registered metrics when it is next started.
                if(_miteZo != null && _miteZo.getConnectionStatus()) _miteZo.ReStartNode();
                // Clearing the asterisks marks both grids as matching the applied state.
                tabPub.Text = "Publish";
                tabSub.Text = "Subscribe";
                LogAdd("Publish / Subscribe list changed.");
            }
        } //end of function 
        
        /// <summary>
        /// Opens the symbol picker modally. Its ApplyClick adds the chosen symbols to the grid of
        /// the selected tab.
        /// </summary>
        private void toolAddSym_Click(object sender, EventArgs e)
        {
            FormSymbolGroupSel frmSelSym = new FormSymbolGroupSel(m_PLCAry);
            frmSelSym.ApplyClick += new FormSymbolGroupSel.EventHandler_ApplyClick(frmSelSym_ApplyAddSymClick);
            frmSelSym.ShowDialog();
            // ShowDialog only returns after the picker closes, so disposing it here cannot cut
            // short the ApplyClick callback.
            frmSelSym.Dispose();
            frmSelSym = null;
        }

        /// <summary>
        /// Add symbol to PubSubItem
        /// </summary>
        /// <param name="sym"></param>
        private void frmSelSym_ApplyAddSymClick(List<PubSubItem> sym)
        {
            string tabName = "";
            if (tabControl.SelectedTab == tabPub)
            {
                for (int i = 0; i < sym.Count; i++)
                {
                    // Example: Application.PLC_PRG.arr[2] becomes /p/Application.PLC_PRG.arr[2],
                    // then /p/Application/PLC_PRG/arr[2], and finally
                    // /p/Application/PLC_PRG/arr__2__. Brackets are removed, so the topic can pass
                    // ChkTagName.
                    string sTopic = "/p/" + sym[i].sFullSymbolName;
                    sTopic = sTopic.Replace(".", "/").Replace("[", "__").Replace("]", "__");            //Replace "." to "/" for publishing as a group, replace "[" to "__" & replace "]" to "__"
                    string[] plcpara = { "True", "False", sym[i].sPLCName, sym[i].sSymbolName, sTopic, sym[i].sValueType };
                    dataGridViewPub.Rows.Add(plcpara);
                }
                tabName = "Publish *";
                // Sorting goes through dataGridViewPub_SortCompare, not the default cell
                // comparison.
                dataGridViewPub.Sort(dataGridViewPub.Columns[COLUMN_IDX_TOPIC], ListSortDirection.Ascending);
            }
            else if (tabControl.SelectedTab == tabSub)
            {
                for (int i = 0; i < sym.Count; i++)
                {
                    // Same derivation as for publish, with the /s/ prefix.
                    string sTopic = "/s/" + sym[i].sFullSymbolName;
                    sTopic = sTopic.Replace(".", "/").Replace("[", "__").Replace("]", "__"); //Replace "." to "/" for publishing as a group, replace "[" to "__" & replace "]" to "__"
                    string[] plcpara = { "False", "True", sym[i].sPLCName, sym[i].sSymbolName, sTopic, sym[i].sValueType };
                    dataGridViewSub.Rows.Add(plcpara);
                }
                tabName = "Subscribe *";
                dataGridViewSub.Sort(dataGridViewSub.Columns[COLUMN_IDX_TOPIC], ListSortDirection.Ascending);
            }
            // An empty selection leaves the tab title untouched.
            if (sym.Count > 0) tabControl.SelectedTab.Text = tabName;
        }

        /// <summary>
        /// Removes the selected rows of the current tab's grid and marks that tab as changed. The
        /// symbol state is only rebuilt by Apply.
        /// </summary>
        private void toolDelSym_Click(object sender, EventArgs e)
        {
            string tabName = "";
            DataGridView dataGridView = dataGridViewPub;
            if (tabControl.SelectedTab == tabPub)
            {
                dataGridView = dataGridViewPub;
                tabName = "Publish *";
            }
            else if (tabControl.SelectedTab == tabSub)
            {
                dataGridView = dataGridViewSub;
                tabName = "Subscribe *";
            }

            //remove from datagridview list
            if (dataGridView.SelectedRows.Count > 0)
            {
                // Runs from the last selected index down to 0. The loop condition stays true as i
                // falls, so the i < 0 check is what ends it. Removing from the end keeps every
                // lower index pointing at a row that is still selected.
                for (int i = dataGridView.SelectedRows.Count - 1; i < dataGridView.SelectedRows.Count; i--)
                {
                    if (i < 0) break;
                    dataGridView.Rows.Remove(dataGridView.SelectedRows[i]);
                }
                tabControl.SelectedTab.Text = tabName;
            }
        }

        /// <summary>
        /// Loads a symbol list from XML and hands it to RefreshSymConfiguration. Both grids and
        /// m_plcsym are replaced at once, but node metrics are not re-registered, so both tabs are
        /// marked as changed until Apply.
        /// </summary>
        private void toolImportSym_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog op = new OpenFileDialog();
                op.DefaultExt = "xml";
                op.Filter = "xml files (*.xml)|*.xml";
                op.Title = "Open a symbol list file.";
                // A cancelled dialog changes nothing; a file that cannot be read is logged.
                if (op.ShowDialog() != DialogResult.OK) return;

                List<PubSubItem> sym = new List<PubSubItem>();
                string sPath = op.FileName;
                var se = new XmlSerializer(sym.GetType());
                using var sr = new StreamReader(sPath);
                // DTD processing is prohibited and no resolver is set, so the file cannot pull in
                // external entities.
                var xr = XmlReader.Create(sr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
                sym = (List<PubSubItem>)se.Deserialize(xr);
                sr.Close();

                RefreshSymConfiguration(ref sym);

                tabPub.Text = "Publish *";
                tabSub.Text = "Subscribe *";
            }
            catch (Exception)
            {
                // Any failure, including bad XML or an unreadable path, is only logged, and the
                // state before the import is kept when the failure comes before
                // RefreshSymConfiguration.
                LogAdd("Load symbol list file fail.");
            }
        }

        /// <summary>
        /// Writes the current grid contents, not the applied state, to XML. Publish rows are
        /// written first, with isSub forced false, then Subscribe rows with isPub forced false.
        /// </summary>
        private void toolExportSym_Click(object sender, EventArgs e)
        {
            try
            {
                List<PubSubItem> sym = new List<PubSubItem>();
                SaveFileDialog op;

                for (int i = 0; i < dataGridViewPub.RowCount; i++)
                {
                    PubSubItem Item = new PubSubItem();
                    Item.isPub = Convert.ToBoolean(dataGridViewPub[COLUMN_IDX_ENPUB, i].Value);
                    Item.isSub = false;
                    Item.sTopic = ClsCommon.chkTableCellValieToString(dataGridViewPub[COLUMN_IDX_TOPIC, i].Value);
                    Item.sPLCName = ClsCommon.chkTableCellValieToString(dataGridViewPub[COLUMN_IDX_PLC_NAME, i].Value);
                    Item.sSymbolName = ClsCommon.chkTableCellValieToString(dataGridViewPub[COLUMN_IDX_SYM_NAME, i].Value);
                    Item.sValueType = ClsCommon.chkTableCellValieToString(dataGridViewPub[COLUMN_IDX_DATATYPE, i].Value);
                    sym.Add(Item);
                }
                for (int i = 0; i < dataGridViewSub.RowCount; i++)
                {
                    PubSubItem Item = new PubSubItem();
                    Item.isPub = false;
                    Item.isSub = Convert.ToBoolean(dataGridViewSub[COLUMN_IDX_ENSUB, i].Value);
                    Item.sTopic = ClsCommon.chkTableCellValieToString(dataGridViewSub[COLUMN_IDX_TOPIC, i].Value);
                    Item.sPLCName = ClsCommon.chkTableCellValieToString(dataGridViewSub[COLUMN_IDX_PLC_NAME, i].Value);
                    Item.sSymbolName = ClsCommon.chkTableCellValieToString(dataGridViewSub[COLUMN_IDX_SYM_NAME, i].Value);
                    Item.sValueType = ClsCommon.chkTableCellValieToString(dataGridViewSub[COLUMN_IDX_DATATYPE, i].Value);
                    sym.Add(Item);
                }

                op = new SaveFileDialog();
                op.Filter = "xml files (*.xml)|*.xml";
                op.Title = "Save symbol list.";
                op.ShowDialog();
                // Cancelling the dialog leaves FileName empty, so nothing is written.
                if (op.FileName != "")
                {
                    string sPath = op.FileName;
                    var se = new XmlSerializer(sym.GetType());
                    using var sr = new StreamWriter(sPath);
                    se.Serialize(sr, sym);
                    sr.Close();

                    LogAdd("Save symbol list file success.");
                }
            }
            catch (Exception)
            {
                LogAdd("Save symbol list file fail.");
            }
        }

        /// <summary>
        /// The flag is raised before Start, so pub_symbol cannot exit on its first check.
        /// </summary>
        public void StartPublishThread()
        {
            isPubTaskStart = true;
            sparkplugClientThread = new Thread(this.pub_symbol);
            sparkplugClientThread.Name = "sparkplugClientThread";
            sparkplugClientThread.Start();
        }

        public void StopPublishThread()
        {
            try
            {
                isPubTaskStart = false;
                if (sparkplugClientThread != null)
                {
                    // Join blocks the caller until pub_symbol notices the cleared flag. That takes
                    // up to one PUBLISH_TASK_INTERVAL sleep plus the pass already in progress.
                    sparkplugClientThread.Join();
                    sparkplugClientThread = null;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), m_DisplayName);
            }
        }

        /// <summary>
        ///  Periodically publishes the symbol values that changed since the last publish.
        /// </summary>
        private void pub_symbol()
        {
            try
            {
                // The flag is set by StartPublishThread before the thread starts, so a
                // StopPublishThread right after it still ends the loop.
                while (true)
                {
                    // The sleep comes first, so the first pass runs one interval after start and a
                    // stop request waits out at most one sleep.
                    Thread.Sleep(PUBLISH_TASK_INTERVAL);
                    if (!isPubTaskStart) { break; }

                    // Without a node, or while disconnected, the pass is skipped but the loop
                    // keeps running, so publishing resumes by itself after a reconnect.
                    if (_miteZo == null) { continue; }
                    if (!_miteZo.getConnectionStatus()) { continue; }

                    lock (m_plcsym)
                    {
                        // The lock is held for the whole pass, so Apply, imports and incoming
                        // commands wait until the changed metrics have been queued.
                        if (m_plcsym.Count > 0)
                        {
                            bool bUpdateMetric = false;
                            _miteZo.ResetNodeMetrics_forUpdate();
                            foreach (KeyValuePair<string, List<PubSubItem>> element in m_plcsym)
                            {
                                int j = 0;
                                for (j = 0; j < element.Value.Count; j++)
                                {
                                    PubSubItem mSym = element.Value[j];

                                    // A symbol is offered only when its current read text differs
                                    // from the last published text and its type is known. For
                                    // example, "10" then "11" is offered, and "11" then "11" is
                                    // skipped. isPub is not tested, so any grouped item that meets
                                    // both conditions is offered.
                                    if (!string.Equals(mSym.strPrevPubValue, mSym.strCurrSymReadValue) && mSym.ulTypeId != (uint)PlcTypeClass.DATATYPE_UNKNOWN)
                                    {
                                        try
                                        {
                                            string sparkplugType = ClsCommon.changeType_CodesysToSparkplug((PlcTypeClass)mSym.ulTypeId);

                                            if (_miteZo.UpdateMetrics(mSym.sTopic, sparkplugType, mSym.rawData))
                                            {
                                                // The published text is recorded only when
                                                // UpdateMetrics reports success, so a failed update
                                                // is retried on the next pass.
                                                mSym.strPrevPubValue = mSym.strCurrSymReadValue;
                                                // Writing the item back into the list is what keeps
                                                // the change when PubSubItem is a value type.
                                                element.Value[j] = mSym;
                                                bUpdateMetric = true;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            LogAdd("pub_symbol() exception: " + ex.ToString());
                                        }
                                    }
                                }
                            }

                            // PublishMetrics runs on the thread pool, only when at least one
                            // metric changed in this pass, and the loop does not wait for it.
                            if(bUpdateMetric) Task.Run(() => _miteZo.PublishMetrics());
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
        /// Handles a value pushed to the node for a tag. Each subscribed symbol whose topic equals
        /// tagName gets the text converted to the PLC type and written through PlcLibrary. The
        /// failing item and any exception are logged, and an exception skips any remaining matches.
        /// </summary>
        private void _miteZo_NodeCommandReceived(string tagName, string tagValue)
        {
            try
            {
                lock (m_plcsym)
                {
                    if (m_plcsym.Count > 0)
                    {
                        foreach (KeyValuePair<string, List<PubSubItem>> element in m_plcsym)
                        {
                            int j = 0;
                            for (j = 0; j < element.Value.Count; j++)
                            {
                                PubSubItem mSym = element.Value[j];

                                if (tagName == mSym.sTopic && mSym.isSub)
                                {
                                    string value = tagValue;

                                    // A value equal to the last published text for this symbol is
                                    // not written back to the PLC.
                                    if (value != mSym.strPrevPubValue)
                                    {
                                        int num = 1;    //one array at the time
                                        string[] symName = new string[num];
                                        // Rounds the byte size up to whole 32-bit words: 1 byte
                                        // gives 1, 2 bytes give 1, and 8 bytes give 2. A
                                        // uiValueSize of 0 gives an empty array, and the
                                        // tempValue[0] writes below then throw, which the outer
                                        // catch logs.
                                        uint tagSize = (mSym.uiValueSize + 3) / 4;      //actual valume for writing has to be multiple of 4 after casting to uint
                                        uint[] tempValue = new uint[tagSize];
                                        uint[] valueLen = new uint[num];
                                        uint gStatus;

                                        switch ((PlcTypeClass)mSym.ulTypeId)
                                        {
                                            case PlcTypeClass.DATATYPE_BOOL:
                                            case PlcTypeClass.DATATYPE_USINT:
                                            case PlcTypeClass.DATATYPE_BYTE:
                                                // Parse uses the current culture and throws on text
                                                // that is not a number or is out of range, for
                                                // example "300" for BYTE. BOOL shares this branch,
                                                // so it must arrive as a number such as 0 or 1.
                                                byte bData = byte.Parse(value);
                                                tempValue[0] = bData;
                                                break;
                                            case PlcTypeClass.DATATYPE_UINT:
                                            case PlcTypeClass.DATATYPE_WORD:
                                                ushort wData = ushort.Parse(value);
                                                tempValue[0] = wData;
                                                break;
                                            case PlcTypeClass.DATATYPE_UDINT:
                                            case PlcTypeClass.DATATYPE_DWORD:
                                                uint udData = uint.Parse(value);
                                                tempValue[0] = udData;
                                                break;
                                            case PlcTypeClass.DATATYPE_ULINT:
                                            case PlcTypeClass.DATATYPE_LWORD:
                                                ulong ulData = ulong.Parse(value);
                                                // The 8 bytes are split into consecutive 32-bit
                                                // words in the machine's byte order. On a
                                                // little-endian host, 0x0000000100000002 gives
                                                // tempValue[0] = 2 and tempValue[1] = 1.
                                                var uBytes = BitConverter.GetBytes(ulData); //UInt64 to byte array
                                                for (int m = 0; m < tempValue.Length; m++)
                                                {
                                                    tempValue[m] = BitConverter.ToUInt32(uBytes, m * 4);
                                                }
                                                break;
                                            case PlcTypeClass.DATATYPE_SINT:
                                                sbyte i8 = sbyte.Parse(value);
                                                // The cast sign-extends, so -1 becomes 0xFFFFFFFF.
                                                // Only the low valueLen bytes are passed with the
                                                // length.
                                                tempValue[0] = (uint)i8;
                                                break;
                                            case PlcTypeClass.DATATYPE_INT:
                                                short i16 = short.Parse(value);
                                                tempValue[0] = (uint)i16;
                                                break;
                                            case PlcTypeClass.DATATYPE_DINT:
                                                int i32 = int.Parse(value);
                                                tempValue[0] = (uint)i32;
                                                break;
                                            case PlcTypeClass.DATATYPE_LINT:
                                                long lData = long.Parse(value);
                                                var bytes = BitConverter.GetBytes(lData); //Int64 to byte array
                                                for (int m = 0; m < tempValue.Length; m++)
                                                {
                                                    tempValue[m] = BitConverter.ToUInt32(bytes, m * 4);
                                                }
                                                break;
                                            case PlcTypeClass.DATATYPE_REAL:
                                                float fData = float.Parse(value);
                                                // The float's bit pattern is stored unchanged: 1.0
                                                // becomes 0x3F800000, not 1.
                                                var fBytes = BitConverter.GetBytes(fData);
                                                var fData2 = BitConverter.ToUInt32(fBytes, 0);
                                                tempValue[0] = fData2;
                                                break;
                                            case PlcTypeClass.DATATYPE_LREAL:
                                                double ldData = double.Parse(value);
                                                var dBytes = BitConverter.GetBytes(ldData); //Double to byte array
                                                for (int m = 0; m < tempValue.Length; m++)
                                                {
                                                    tempValue[m] = BitConverter.ToUInt32(dBytes, m * 4);
                                                }
                                                break;
                                        }

                                        symName[0] = mSym.sSymbolName;
                                        valueLen[0] = mSym.uiValueSize;
                                        // Keeps only the lowest bit for BOOL, so an input of 3
                                        // writes 1.
                                        if (mSym.ulTypeId == (uint)PlcTypeClass.DATATYPE_BOOL)
                                            tempValue[0] = tempValue[0] % 2;

                                        if (mSym.ulTypeId == (uint)PlcTypeClass.DATATYPE_STRING)        //string read and write will trigger vartoplc error
                                        {
                                            // STRING symbols go through
                                            // SelnoviaHandlerSyncWriteVarToPlc2 with the raw text
                                            // and uiValueSize. Every other type goes through
                                            // SelnoviaHandlerSyncWriteVarsToPlc with the
                                            // one-element name, word and length arrays.
                                            gStatus = PlcLibrary.SelnoviaHandlerSyncWriteVarToPlc2(m_plchandle[element.Key], mSym.sSymbolName, value, mSym.uiValueSize);
                                        }
                                        else
                                            gStatus = PlcLibrary.SelnoviaHandlerSyncWriteVarsToPlc(m_plchandle[element.Key], symName, (uint)num, tempValue, valueLen);
                                        // Any status other than OK is logged by its PLC_RESULT
                                        // name; the item is not retried.
                                        if (gStatus != (uint)PlcLibrary.PLC_RESULT.OK) LogAdd("Write value to PLC fail! " + (PlcLibrary.PLC_RESULT)gStatus);
                                    }//end of if (value != mSym.strPrevPubValue)
                                }//end of  if (tagName == mSym.sTopic && mSym.isSub) 
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogAdd("Write value to PLC fail! " + ex.ToString());
            }
        }

        /// <summary>
        /// Runs on the UI thread every PUBLISH_TASK_INTERVAL. It enables Add only while at least
        /// one PLC has symbols, and it logs when the connection comes up.
        /// </summary>
        private void tmMonitor_Tick(object sender, EventArgs e)
        {
            try
            {
                int PLC_SYM_Count = 0;
                // Counts every symbol across all PLCs; the total only matters as zero or non-zero.
                for (int i = 0; i < m_PLCAry.Count; i++) PLC_SYM_Count += m_PLCAry[i].PLCSymbolAry.Length;
                if (PLC_SYM_Count > 0)
                {
                    btnAddSym.Enabled = true;
                }
                else
                {
                    btnAddSym.Enabled = false;
                }

                pre_sparkplugStatus = sparkplugStatus;
                if (_miteZo != null) sparkplugStatus = _miteZo.getConnectionStatus();
                else sparkplugStatus = false;

                // Only a false to true change is logged; losing the connection writes nothing
                // here.
                if (pre_sparkplugStatus != sparkplugStatus)
                {
                    if (sparkplugStatus == true)
                    {
                        LogAdd("Connect success!");
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), m_DisplayName);
            }
        }

        /// <summary>
        /// Marks the tab being edited as holding changes that have not been applied.
        /// </summary>
        private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            string sTabName = "";
            if (tabControl.SelectedTab == tabPub) { sTabName = "Publish *"; }
            else if (tabControl.SelectedTab == tabSub) { sTabName = "Subscribe *"; }

            tabControl.SelectedTab.Text = sTabName;
        }

        /// <summary>
        /// Greys the settings fields whenever Sparkplug is disabled; the enable checkbox itself
        /// sits outside panelCfg.
        /// </summary>
        private void chkEnSparkplug_CheckedChanged(object sender, EventArgs e)
        {
            if (chkEnSparkplug.Checked) panelCfg.Enabled = true;
            else panelCfg.Enabled = false;
        }
        #endregion
        #endregion

        /// <summary>
        /// The argument has the opposite sense to isAgentStart: disabling the panel records that
        /// the agent has started.
        /// </summary>
        public void EnableControlPanel(bool enable)
        {
            isAgentStart = !enable;
            panelLeft.Enabled = enable;
        }

        // Check Tag Name
        private bool ChkTagName(string tagName)
        {
            bool isValid = false;
            string pattern = "^([^\\[\\]]){1,128}$";
            Match match = Regex.Match(tagName, pattern, RegexOptions.IgnoreCase);

            if (match.Success)
            {
                isValid = true;
            }
            else isValid = false;

            return isValid;
        }

        /// <summary>
        /// Fills the protocol list with the labels that ConnectSparkplug maps back to SslProtocols
        /// values, leaving out None, Ssl2, Default and any name not listed.
        /// </summary>
        public void SetMqttSslProtocolComboBox()
        {
            cmbMqttSslProtocol.BeginUpdate();
            cmbMqttSslProtocol.Items.Clear();

            // Names come back ordered by their numeric values. The first label added, which is
            // also the default selection, is therefore the lowest mapped protocol the runtime
            // defines.
            foreach (var protocol in Enum.GetNames(typeof(SslProtocols)))
            {
                string str = "";
                switch (protocol)
                {
                    case "None":
                    case "Ssl2":
                    case "Default":
                        break;
                    case "Ssl3":
                        str = "SSLv3";
                        break;
                    case "Tls":
                        str = "TLSv1_0";
                        break;
                    case "Tls11":
                        str = "TLSv1_1";
                        break;
                    case "Tls12":
                        str = "TLSv1_2";
                        break;
                    case "Tls13":
                        str = "TLSv1_3";
                        break;
                    default:
                        break;
                }

                if (str != "") cmbMqttSslProtocol.Items.Add(str);
            }
            if (cmbMqttSslProtocol.Items.Count > 0) cmbMqttSslProtocol.SelectedIndex = 0;
            cmbMqttSslProtocol.EndUpdate();
        }

        private void cmbMqttCertype_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 (CA certificate only) disables the client certificate and key inputs, and
            // index 1 enables them. Index -1 leaves them unchanged.
            if (cmbMqttCertype.SelectedIndex == 0)
            {
                labClientCert.Enabled = false;
                labClientKey.Enabled = false;
                txtCliCertPath.Enabled = false;
                btnBrowseCliCert.Enabled = false;
                txtCliPwd.Enabled = false;
            }
            if (cmbMqttCertype.SelectedIndex == 1)
            {
                labClientCert.Enabled = true;
                labClientKey.Enabled = true;
                txtCliCertPath.Enabled = true;
                btnBrowseCliCert.Enabled = true;
                txtCliPwd.Enabled = true;
            }
        }

        private void dataGridViewSub_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            // Both grids sort by ClsCommon.Compare on the cell text. Setting Handled tells the
            // grid to use this result instead of its own comparison.
            int compareResult = ClsCommon.Compare(e.CellValue1.ToString(), e.CellValue2.ToString());
            e.SortResult = compareResult;
            e.Handled = true;
        }

        private void dataGridViewPub_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            int compareResult = ClsCommon.Compare(e.CellValue1.ToString(), e.CellValue2.ToString());
            e.SortResult = compareResult;
            e.Handled = true;
        }

        /// <summary>
        /// Disposes the designer container, which owns tmMonitor, before the base control cleans
        /// up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the settings panel docked left, the split button beside it, and the
        /// tabbed grids filling the right. The grid columns are added in the order the COLUMN_IDX
        /// constants assume. Their hidden checkbox columns use the strings True and False, which is
        /// why rows are added as strings and read back with Convert.ToBoolean. tmMonitor is enabled
        /// here, so its ticks need no separate start.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.panelLeft = new Panel();
            this.panelCfg = new Panel();
            this.label9 = new Label();
            this.chkVerifySrvCert = new CheckBox();
            this.label13 = new Label();
            this.cmbMqttCertype = new ComboBox();
            this.label10 = new Label();
            this.labClientKey = new Label();
            this.txtCliPwd = new TextBox();
            this.txtCliCertPath = new TextBox();
            this.txtCACertPath = new TextBox();
            this.btnBrowseCliCert = new Button();
            this.btnBrowseCA = new Button();
            this.label19 = new Label();
            this.cmbMqttSslProtocol = new ComboBox();
            this.labClientCert = new Label();
            this.labCACert = new Label();
            this.chkSecurityEn = new CheckBox();
            this.txtEdgeNodeID = new TextBox();
            this.label6 = new Label();
            this.txtGroupID = new TextBox();
            this.label5 = new Label();
            this.txtClientID = new TextBox();
            this.label3 = new Label();
            this.txtPassword = new TextBox();
            this.txtUserName = new TextBox();
            this.label4 = new Label();
            this.label12 = new Label();
            this.label1 = new Label();
            this.label2 = new Label();
            this.numBrokerPort = new NumericUpDown();
            this.txtBrokerIP = new TextBox();
            this.panelEnCfg = new Panel();
            this.labEn = new Label();
            this.chkEnSparkplug = new CheckBox();
            this.panelHeader = new Panel();
            this.toolStrip2 = new ToolStrip();
            this.toolStripLabel1 = new ToolStripLabel();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.btnSplit = new Button();
            this.panelRight = new Panel();
            this.tabControl = new TabControl();
            this.tabPub = new TabPage();
            this.dataGridViewPub = new DataGridView();
            this.tabSub = new TabPage();
            this.dataGridViewSub = new DataGridView();
            this.btnExportSym = new Button();
            this.btnImportSym = new Button();
            this.btnDelSym = new Button();
            this.btnAddSym = new Button();
            this.btnApplySym = new Button();
            this.tmMonitor = new System.Windows.Forms.Timer(this.components);
            this.panelGW = new FlowLayoutPanel();
            this.Pub = new DataGridViewCheckBoxColumn();
            this.Subscribe = new DataGridViewCheckBoxColumn();
            this.PLCName = new DataGridViewTextBoxColumn();
            this.name = new DataGridViewTextBoxColumn();
            this.topic = new DataGridViewTextBoxColumn();
            this.type = new DataGridViewTextBoxColumn();
            this.dataGridViewCheckBoxColumn1 = new DataGridViewCheckBoxColumn();
            this.dataGridViewCheckBoxColumn2 = new DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
            this.panelLeft.SuspendLayout();
            this.panelCfg.SuspendLayout();
            ((ISupportInitialize)this.numBrokerPort).BeginInit();
            this.panelEnCfg.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPub.SuspendLayout();
            ((ISupportInitialize)this.dataGridViewPub).BeginInit();
            this.tabSub.SuspendLayout();
            ((ISupportInitialize)this.dataGridViewSub).BeginInit();
            this.panelGW.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.AutoScroll = true;
            this.panelLeft.Controls.Add(this.panelCfg);
            this.panelLeft.Controls.Add(this.panelEnCfg);
            this.panelLeft.Controls.Add(this.panelHeader);
            this.panelLeft.Controls.Add(this.toolStrip2);
            this.panelLeft.Dock = DockStyle.Left;
            this.panelLeft.Location = new Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new Size(365, 622);
            this.panelLeft.TabIndex = 49;
            // 
            // panelCfg
            // 
            this.panelCfg.Controls.Add(this.label9);
            this.panelCfg.Controls.Add(this.chkVerifySrvCert);
            this.panelCfg.Controls.Add(this.label13);
            this.panelCfg.Controls.Add(this.cmbMqttCertype);
            this.panelCfg.Controls.Add(this.label10);
            this.panelCfg.Controls.Add(this.labClientKey);
            this.panelCfg.Controls.Add(this.txtCliPwd);
            this.panelCfg.Controls.Add(this.txtCliCertPath);
            this.panelCfg.Controls.Add(this.txtCACertPath);
            this.panelCfg.Controls.Add(this.btnBrowseCliCert);
            this.panelCfg.Controls.Add(this.btnBrowseCA);
            this.panelCfg.Controls.Add(this.label19);
            this.panelCfg.Controls.Add(this.cmbMqttSslProtocol);
            this.panelCfg.Controls.Add(this.labClientCert);
            this.panelCfg.Controls.Add(this.labCACert);
            this.panelCfg.Controls.Add(this.chkSecurityEn);
            this.panelCfg.Controls.Add(this.txtEdgeNodeID);
            this.panelCfg.Controls.Add(this.label6);
            this.panelCfg.Controls.Add(this.txtGroupID);
            this.panelCfg.Controls.Add(this.label5);
            this.panelCfg.Controls.Add(this.txtClientID);
            this.panelCfg.Controls.Add(this.label3);
            this.panelCfg.Controls.Add(this.txtPassword);
            this.panelCfg.Controls.Add(this.txtUserName);
            this.panelCfg.Controls.Add(this.label4);
            this.panelCfg.Controls.Add(this.label12);
            this.panelCfg.Controls.Add(this.label1);
            this.panelCfg.Controls.Add(this.label2);
            this.panelCfg.Controls.Add(this.numBrokerPort);
            this.panelCfg.Controls.Add(this.txtBrokerIP);
            this.panelCfg.Dock = DockStyle.Fill;
            this.panelCfg.Location = new Point(0, 86);
            this.panelCfg.Name = "panelCfg";
            this.panelCfg.Size = new Size(365, 536);
            this.panelCfg.TabIndex = 55;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(6, 253);
            this.label9.Name = "label9";
            this.label9.Size = new Size(121, 12);
            this.label9.TabIndex = 166;
            this.label9.Text = "Verify Server Certifacate";
            // 
            // chkVerifySrvCert
            // 
            this.chkVerifySrvCert.AutoSize = true;
            this.chkVerifySrvCert.Location = new Point(132, 252);
            this.chkVerifySrvCert.Name = "chkVerifySrvCert";
            this.chkVerifySrvCert.Size = new Size(56, 16);
            this.chkVerifySrvCert.TabIndex = 165;
            this.chkVerifySrvCert.Text = "Enable";
            this.chkVerifySrvCert.UseVisualStyleBackColor = true;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new Point(6, 313);
            this.label13.Name = "label13";
            this.label13.Size = new Size(80, 12);
            this.label13.TabIndex = 164;
            this.label13.Text = "Certificate Type";
            // 
            // cmbMqttCertype
            // 
            this.cmbMqttCertype.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbMqttCertype.FormattingEnabled = true;
            this.cmbMqttCertype.Items.AddRange(new object[] {
            "CA certificate only",
            "Self signed certificates"});
            this.cmbMqttCertype.Location = new Point(132, 307);
            this.cmbMqttCertype.Name = "cmbMqttCertype";
            this.cmbMqttCertype.Size = new Size(160, 20);
            this.cmbMqttCertype.TabIndex = 163;
            this.cmbMqttCertype.SelectedIndexChanged += new EventHandler(this.cmbMqttCertype_SelectedIndexChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new Point(6, 223);
            this.label10.Name = "label10";
            this.label10.Size = new Size(81, 12);
            this.label10.TabIndex = 162;
            this.label10.Text = "SSL/TLS Secure";
            // 
            // labClientKey
            // 
            this.labClientKey.AutoSize = true;
            this.labClientKey.Location = new Point(6, 373);
            this.labClientKey.Name = "labClientKey";
            this.labClientKey.Size = new Size(101, 12);
            this.labClientKey.TabIndex = 161;
            this.labClientKey.Text = "Client Key Password";
            // 
            // txtCliPwd
            // 
            this.txtCliPwd.Location = new Point(132, 368);
            this.txtCliPwd.Name = "txtCliPwd";
            this.txtCliPwd.PasswordChar = '*';
            this.txtCliPwd.Size = new Size(160, 22);
            this.txtCliPwd.TabIndex = 152;
            // 
            // txtCliCertPath
            // 
            this.txtCliCertPath.Location = new Point(132, 337);
            this.txtCliCertPath.Name = "txtCliCertPath";
            this.txtCliCertPath.Size = new Size(160, 22);
            this.txtCliCertPath.TabIndex = 156;
            // 
            // txtCACertPath
            // 
            this.txtCACertPath.Location = new Point(132, 398);
            this.txtCACertPath.Name = "txtCACertPath";
            this.txtCACertPath.Size = new Size(160, 22);
            this.txtCACertPath.TabIndex = 153;
            this.txtCACertPath.Visible = false;
            // 
            // btnBrowseCliCert
            // 
            this.btnBrowseCliCert.AutoSize = true;
            this.btnBrowseCliCert.Location = new Point(298, 337);
            this.btnBrowseCliCert.Name = "btnBrowseCliCert";
            this.btnBrowseCliCert.Size = new Size(50, 23);
            this.btnBrowseCliCert.TabIndex = 160;
            this.btnBrowseCliCert.Text = "Browse";
            this.btnBrowseCliCert.UseVisualStyleBackColor = true;
            // 
            // btnBrowseCA
            // 
            this.btnBrowseCA.Location = new Point(298, 397);
            this.btnBrowseCA.Name = "btnBrowseCA";
            this.btnBrowseCA.Size = new Size(49, 23);
            this.btnBrowseCA.TabIndex = 159;
            this.btnBrowseCA.Text = "Browse";
            this.btnBrowseCA.UseVisualStyleBackColor = true;
            this.btnBrowseCA.Visible = false;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new Point(6, 283);
            this.label19.Name = "label19";
            this.label19.Size = new Size(44, 12);
            this.label19.TabIndex = 158;
            this.label19.Text = "Protocol";
            // 
            // cmbMqttSslProtocol
            // 
            this.cmbMqttSslProtocol.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbMqttSslProtocol.FormattingEnabled = true;
            this.cmbMqttSslProtocol.Items.AddRange(new object[] {
            "SSLv3",
            "TLSv1.0",
            "TLSv1.1",
            "TLSv1.2"});
            this.cmbMqttSslProtocol.Location = new Point(132, 277);
            this.cmbMqttSslProtocol.Name = "cmbMqttSslProtocol";
            this.cmbMqttSslProtocol.Size = new Size(160, 20);
            this.cmbMqttSslProtocol.TabIndex = 157;
            // 
            // labClientCert
            // 
            this.labClientCert.AutoSize = true;
            this.labClientCert.Location = new Point(6, 343);
            this.labClientCert.Name = "labClientCert";
            this.labClientCert.Size = new Size(79, 12);
            this.labClientCert.TabIndex = 155;
            this.labClientCert.Text = "Client Cert Path";
            // 
            // labCACert
            // 
            this.labCACert.AutoSize = true;
            this.labCACert.Location = new Point(6, 403);
            this.labCACert.Name = "labCACert";
            this.labCACert.Size = new Size(67, 12);
            this.labCACert.TabIndex = 154;
            this.labCACert.Text = "CA Cert Path";
            this.labCACert.Visible = false;
            // 
            // chkSecurityEn
            // 
            this.chkSecurityEn.AutoSize = true;
            this.chkSecurityEn.Location = new Point(132, 222);
            this.chkSecurityEn.Name = "chkSecurityEn";
            this.chkSecurityEn.Size = new Size(56, 16);
            this.chkSecurityEn.TabIndex = 151;
            this.chkSecurityEn.Text = "Enable";
            this.chkSecurityEn.UseVisualStyleBackColor = true;
            // 
            // txtEdgeNodeID
            // 
            this.txtEdgeNodeID.Location = new Point(132, 188);
            this.txtEdgeNodeID.Name = "txtEdgeNodeID";
            this.txtEdgeNodeID.Size = new Size(160, 22);
            this.txtEdgeNodeID.TabIndex = 150;
            this.txtEdgeNodeID.Text = "EdgeNode";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(6, 193);
            this.label6.Name = "label6";
            this.label6.Size = new Size(72, 12);
            this.label6.TabIndex = 149;
            this.label6.Text = "Edge Node ID";
            // 
            // txtGroupID
            // 
            this.txtGroupID.Location = new Point(132, 158);
            this.txtGroupID.Name = "txtGroupID";
            this.txtGroupID.Size = new Size(160, 22);
            this.txtGroupID.TabIndex = 148;
            this.txtGroupID.Text = "CodesysAgent";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(6, 163);
            this.label5.Name = "label5";
            this.label5.Size = new Size(50, 12);
            this.label5.TabIndex = 147;
            this.label5.Text = "Group ID";
            // 
            // txtClientID
            // 
            this.txtClientID.Location = new Point(132, 128);
            this.txtClientID.Name = "txtClientID";
            this.txtClientID.Size = new Size(160, 22);
            this.txtClientID.TabIndex = 146;
            this.txtClientID.Text = "Codesys_Agent";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(6, 133);
            this.label3.Name = "label3";
            this.label3.Size = new Size(48, 12);
            this.label3.TabIndex = 145;
            this.label3.Text = "Client ID";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new Point(132, 98);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new Size(160, 22);
            this.txtPassword.TabIndex = 144;
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new Point(132, 68);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new Size(160, 22);
            this.txtUserName.TabIndex = 142;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(6, 103);
            this.label4.Name = "label4";
            this.label4.Size = new Size(48, 12);
            this.label4.TabIndex = 143;
            this.label4.Text = "Password";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new Point(6, 73);
            this.label12.Name = "label12";
            this.label12.Size = new Size(51, 12);
            this.label12.TabIndex = 141;
            this.label12.Text = "Username";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(6, 13);
            this.label1.Name = "label1";
            this.label1.Size = new Size(78, 12);
            this.label1.TabIndex = 137;
            this.label1.Text = "Broker Address";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(6, 43);
            this.label2.Name = "label2";
            this.label2.Size = new Size(60, 12);
            this.label2.TabIndex = 139;
            this.label2.Text = "Broker Port";
            // 
            // numBrokerPort
            // 
            this.numBrokerPort.Location = new Point(132, 38);
            this.numBrokerPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numBrokerPort.Name = "numBrokerPort";
            this.numBrokerPort.Size = new Size(66, 22);
            this.numBrokerPort.TabIndex = 140;
            this.numBrokerPort.Value = new decimal(new int[] { 1883, 0, 0, 0 });
            // 
            // txtBrokerIP
            // 
            this.txtBrokerIP.Location = new Point(132, 8);
            this.txtBrokerIP.Name = "txtBrokerIP";
            this.txtBrokerIP.Size = new Size(160, 22);
            this.txtBrokerIP.TabIndex = 138;
            this.txtBrokerIP.Text = "127.0.0.1";
            // 
            // panelEnCfg
            // 
            this.panelEnCfg.Controls.Add(this.labEn);
            this.panelEnCfg.Controls.Add(this.chkEnSparkplug);
            this.panelEnCfg.Dock = DockStyle.Top;
            this.panelEnCfg.Location = new Point(0, 50);
            this.panelEnCfg.Name = "panelEnCfg";
            this.panelEnCfg.Size = new Size(365, 36);
            this.panelEnCfg.TabIndex = 133;
            // 
            // labEn
            // 
            this.labEn.AutoSize = true;
            this.labEn.Location = new Point(6, 18);
            this.labEn.Name = "labEn";
            this.labEn.Size = new Size(53, 12);
            this.labEn.TabIndex = 100;
            this.labEn.Text = m_DisplayName;
            // 
            // chkEnSparkplug
            // 
            this.chkEnSparkplug.AutoSize = true;
            this.chkEnSparkplug.Location = new Point(132, 18);
            this.chkEnSparkplug.Name = "chkEnSparkplug";
            this.chkEnSparkplug.Size = new Size(56, 16);
            this.chkEnSparkplug.TabIndex = 99;
            this.chkEnSparkplug.Text = "Enable";
            this.chkEnSparkplug.UseVisualStyleBackColor = true;
            this.chkEnSparkplug.CheckedChanged += new EventHandler(this.chkEnSparkplug_CheckedChanged);
            // 
            // panelHeader
            // 
            this.panelHeader.Dock = DockStyle.Top;
            this.panelHeader.Location = new Point(0, 25);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new Size(365, 25);
            this.panelHeader.TabIndex = 129;
            this.panelHeader.Visible = false;
            // 
            // toolStrip2
            // 
            this.toolStrip2.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripSeparator1});
            this.toolStrip2.Location = new Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new Size(365, 25);
            this.toolStrip2.TabIndex = 39;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new Size(108, 22);
            this.toolStripLabel1.Text = "Sparkplug Setting";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // btnSplit
            // 
            this.btnSplit.Dock = DockStyle.Left;
            this.btnSplit.FlatAppearance.BorderColor = Color.White;
            this.btnSplit.FlatStyle = FlatStyle.Flat;
            this.btnSplit.Location = new Point(365, 0);
            this.btnSplit.Name = "btnSplit";
            this.btnSplit.Size = new Size(15, 622);
            this.btnSplit.TabIndex = 51;
            this.btnSplit.Text = "<";
            this.btnSplit.UseVisualStyleBackColor = true;
            this.btnSplit.Click += new EventHandler(this.btnSplit_Click);
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.tabControl);
            this.panelRight.Controls.Add(this.panelGW);
            this.panelRight.Dock = DockStyle.Fill;
            this.panelRight.Location = new Point(380, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new Size(420, 622);
            this.panelRight.TabIndex = 52;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPub);
            this.tabControl.Controls.Add(this.tabSub);
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.Location = new Point(0, 35);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(420, 587);
            this.tabControl.TabIndex = 44;
            // 
            // tabPub
            // 
            this.tabPub.Controls.Add(this.dataGridViewPub);
            this.tabPub.ForeColor = SystemColors.ControlText;
            this.tabPub.Location = new Point(4, 22);
            this.tabPub.Name = "tabPub";
            this.tabPub.Padding = new Padding(3);
            this.tabPub.Size = new Size(412, 561);
            this.tabPub.TabIndex = 0;
            this.tabPub.Text = "Publish";
            this.tabPub.UseVisualStyleBackColor = true;
            // 
            // dataGridViewPub
            // 
            this.dataGridViewPub.AllowDrop = true;
            this.dataGridViewPub.AllowUserToAddRows = false;
            this.dataGridViewPub.AllowUserToDeleteRows = false;
            this.dataGridViewPub.AllowUserToResizeRows = false;
            this.dataGridViewPub.BackgroundColor = SystemColors.ButtonHighlight;
            this.dataGridViewPub.ColumnHeadersHeight = 25;
            this.dataGridViewPub.Columns.AddRange(new DataGridViewColumn[] {
            this.Pub,
            this.Subscribe,
            this.PLCName,
            this.name,
            this.topic,
            this.type});
            this.dataGridViewPub.Dock = DockStyle.Fill;
            this.dataGridViewPub.Location = new Point(3, 3);
            this.dataGridViewPub.Name = "dataGridViewPub";
            this.dataGridViewPub.RowHeadersVisible = false;
            this.dataGridViewPub.RowTemplate.Height = 24;
            this.dataGridViewPub.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewPub.Size = new Size(406, 555);
            this.dataGridViewPub.TabIndex = 40;
            this.dataGridViewPub.CellEndEdit += new DataGridViewCellEventHandler(this.dataGridView_CellEndEdit);
            this.dataGridViewPub.SortCompare += new DataGridViewSortCompareEventHandler(this.dataGridViewPub_SortCompare);
            // 
            // tabSub
            // 
            this.tabSub.Controls.Add(this.dataGridViewSub);
            this.tabSub.Location = new Point(4, 22);
            this.tabSub.Name = "tabSub";
            this.tabSub.Padding = new Padding(3);
            this.tabSub.Size = new Size(412, 561);
            this.tabSub.TabIndex = 1;
            this.tabSub.Text = "Subscribe";
            this.tabSub.UseVisualStyleBackColor = true;
            // 
            // dataGridViewSub
            // 
            this.dataGridViewSub.AllowDrop = true;
            this.dataGridViewSub.AllowUserToAddRows = false;
            this.dataGridViewSub.AllowUserToDeleteRows = false;
            this.dataGridViewSub.AllowUserToResizeRows = false;
            this.dataGridViewSub.BackgroundColor = SystemColors.ButtonHighlight;
            this.dataGridViewSub.ColumnHeadersHeight = 25;
            this.dataGridViewSub.Columns.AddRange(new DataGridViewColumn[] {
            this.dataGridViewCheckBoxColumn1,
            this.dataGridViewCheckBoxColumn2,
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3,
            this.dataGridViewTextBoxColumn4});
            this.dataGridViewSub.Dock = DockStyle.Fill;
            this.dataGridViewSub.Location = new Point(3, 3);
            this.dataGridViewSub.Name = "dataGridViewSub";
            this.dataGridViewSub.RowHeadersVisible = false;
            this.dataGridViewSub.RowTemplate.Height = 24;
            this.dataGridViewSub.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewSub.Size = new Size(406, 555);
            this.dataGridViewSub.TabIndex = 41;
            this.dataGridViewSub.CellEndEdit += new DataGridViewCellEventHandler(this.dataGridView_CellEndEdit);
            this.dataGridViewSub.SortCompare += new DataGridViewSortCompareEventHandler(this.dataGridViewSub_SortCompare);
            // 
            // btnExportSym
            // 
            this.btnExportSym.FlatStyle = FlatStyle.System;
            this.btnExportSym.Location = new Point(327, 3);
            this.btnExportSym.Name = "btnExportSym";
            this.btnExportSym.Size = new Size(75, 25);
            this.btnExportSym.TabIndex = 9;
            this.btnExportSym.Text = "Export";
            this.btnExportSym.UseVisualStyleBackColor = true;
            this.btnExportSym.Click += new EventHandler(this.toolExportSym_Click);
            // 
            // btnImportSym
            // 
            this.btnImportSym.FlatStyle = FlatStyle.System;
            this.btnImportSym.Location = new Point(246, 3);
            this.btnImportSym.Name = "btnImportSym";
            this.btnImportSym.Size = new Size(75, 25);
            this.btnImportSym.TabIndex = 8;
            this.btnImportSym.Text = "Import";
            this.btnImportSym.UseVisualStyleBackColor = true;
            this.btnImportSym.Click += new EventHandler(this.toolImportSym_Click);
            // 
            // btnDelSym
            // 
            this.btnDelSym.FlatStyle = FlatStyle.System;
            this.btnDelSym.Location = new Point(165, 3);
            this.btnDelSym.Name = "btnDelSym";
            this.btnDelSym.Size = new Size(75, 25);
            this.btnDelSym.TabIndex = 7;
            this.btnDelSym.Text = "Delete";
            this.btnDelSym.UseVisualStyleBackColor = true;
            this.btnDelSym.Click += new EventHandler(this.toolDelSym_Click);
            // 
            // btnAddSym
            // 
            this.btnAddSym.FlatStyle = FlatStyle.System;
            this.btnAddSym.Location = new Point(84, 3);
            this.btnAddSym.Name = "btnAddSym";
            this.btnAddSym.Size = new Size(75, 25);
            this.btnAddSym.TabIndex = 6;
            this.btnAddSym.Text = "Add";
            this.btnAddSym.UseVisualStyleBackColor = true;
            this.btnAddSym.Click += new EventHandler(this.toolAddSym_Click);
            // 
            // btnApplySym
            // 
            this.btnApplySym.FlatStyle = FlatStyle.System;
            this.btnApplySym.Location = new Point(3, 3);
            this.btnApplySym.Name = "btnApplySym";
            this.btnApplySym.Size = new Size(75, 25);
            this.btnApplySym.TabIndex = 5;
            this.btnApplySym.Text = "Apply";
            this.btnApplySym.UseVisualStyleBackColor = true;
            this.btnApplySym.Click += new EventHandler(this.toolApplySym_Click);
            // 
            // tmMonitor
            // 
            this.tmMonitor.Enabled = true;
            this.tmMonitor.Interval = PUBLISH_TASK_INTERVAL;
            this.tmMonitor.Tick += new EventHandler(this.tmMonitor_Tick);
            // 
            // panelGW
            // 
            this.panelGW.Controls.Add(this.btnApplySym);
            this.panelGW.Controls.Add(this.btnAddSym);
            this.panelGW.Controls.Add(this.btnDelSym);
            this.panelGW.Controls.Add(this.btnImportSym);
            this.panelGW.Controls.Add(this.btnExportSym);
            this.panelGW.Dock = DockStyle.Top;
            this.panelGW.Location = new Point(0, 0);
            this.panelGW.Name = "panelGW";
            this.panelGW.Size = new Size(420, 35);
            this.panelGW.TabIndex = 45;
            // 
            // Pub
            // 
            this.Pub.FalseValue = "False";
            this.Pub.Frozen = true;
            this.Pub.HeaderText = "Pub";
            this.Pub.Name = "Pub";
            this.Pub.TrueValue = "True";
            this.Pub.Visible = false;
            this.Pub.Width = 25;
            // 
            // Subscribe
            // 
            this.Subscribe.FalseValue = "False";
            this.Subscribe.Frozen = true;
            this.Subscribe.HeaderText = "Sub";
            this.Subscribe.Name = "Subscribe";
            this.Subscribe.TrueValue = "True";
            this.Subscribe.Visible = false;
            this.Subscribe.Width = 25;
            // 
            // PLCName
            // 
            this.PLCName.HeaderText = "PLC Name";
            this.PLCName.Name = "PLCName";
            // 
            // name
            // 
            this.name.HeaderText = "Sym Name";
            this.name.Name = "name";
            this.name.Width = 200;
            // 
            // topic
            // 
            this.topic.HeaderText = "Tag Name";
            this.topic.Name = "topic";
            this.topic.Width = 200;
            // 
            // type
            // 
            this.type.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.type.HeaderText = "Type";
            this.type.Name = "type";
            this.type.ReadOnly = true;
            // 
            // dataGridViewCheckBoxColumn1
            // 
            this.dataGridViewCheckBoxColumn1.FalseValue = "False";
            this.dataGridViewCheckBoxColumn1.Frozen = true;
            this.dataGridViewCheckBoxColumn1.HeaderText = "Pub";
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            this.dataGridViewCheckBoxColumn1.TrueValue = "True";
            this.dataGridViewCheckBoxColumn1.Visible = false;
            this.dataGridViewCheckBoxColumn1.Width = 25;
            // 
            // dataGridViewCheckBoxColumn2
            // 
            this.dataGridViewCheckBoxColumn2.FalseValue = "False";
            this.dataGridViewCheckBoxColumn2.Frozen = true;
            this.dataGridViewCheckBoxColumn2.HeaderText = "Sub";
            this.dataGridViewCheckBoxColumn2.Name = "dataGridViewCheckBoxColumn2";
            this.dataGridViewCheckBoxColumn2.TrueValue = "True";
            this.dataGridViewCheckBoxColumn2.Visible = false;
            this.dataGridViewCheckBoxColumn2.Width = 25;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "PLC Name";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Sym Name";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 200;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.HeaderText = "Tag Name";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Width = 200;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn4.HeaderText = "Type";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            // 
            // SettingSparkplug
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.btnSplit);
            this.Controls.Add(this.panelLeft);
            this.Name = "SettingSparkplug";
            this.Size = new Size(800, 622);
            this.panelLeft.ResumeLayout(false);
            this.panelLeft.PerformLayout();
            this.panelCfg.ResumeLayout(false);
            this.panelCfg.PerformLayout();
            ((ISupportInitialize)this.numBrokerPort).EndInit();
            this.panelEnCfg.ResumeLayout(false);
            this.panelEnCfg.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.panelRight.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabPub.ResumeLayout(false);
            ((ISupportInitialize)this.dataGridViewPub).EndInit();
            this.tabSub.ResumeLayout(false);
            ((ISupportInitialize)this.dataGridViewSub).EndInit();
            this.panelGW.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
