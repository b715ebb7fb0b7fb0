/*
 * Hosts the main window of the agent: four protocol settings pages, one page per PLC, a shared log
 * grid, and the start, stop and save commands. Settings come from an XML file beside the
 * executable on load and go back to it on save. Starting connects every PLC, clears the last
 * published values, copies the PLC symbol data into each protocol page once, starts each enabled
 * protocol, and then repeats the copy on a timer. The PLC pages own the connections and value
 * arrays, while the protocol pages own dictionaries keyed by PLC name, which UpdatePageSymbols
 * fills under a lock on each dictionary. StopAgent undoes StartAgent in reverse order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;
using AltaDor;

namespace TelleTra
{
    using static ClsCommon;

    public partial class FormMain : Form
    {
        public const string m_DisplayName = "TelleTra";

        /// <summary>
        /// The whole configuration, read and written as one object; SaveConfig fills its fields
        /// from the pages just before writing.
        /// </summary>
        public AgentConfig m_AgentCfg;
        /// <summary>
        /// PLC pages in tab order after the protocol pages; this same list object is passed to each
        /// protocol page's constructor.
        /// </summary>
        public List<SettingPLC> m_PLCAry = new List<SettingPLC>();
        public SettingMPlus m_MPlus;
        public SettingDataHub m_DataHub;
        public SettingWAMQTT m_WAMQTT;
        public SettingSparkplug m_Sparkplug;
        /// <summary>
        /// Resolved against the application's base directory, not the working directory, so
        /// starting from another folder still finds the same file.
        /// </summary>
        public string m_CfgFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AgentConfig.xml");
        /// <summary>
        /// Guard that makes StartAgent and StopAgent do nothing when called in the wrong state,
        /// e.g. closing the form without ever starting.
        /// </summary>
        public bool isAgentStart = false;

        public FormMain()
        {
            // Must run first, because the pages created below receive dataGridViewLog and are
            // added to tabControl, which it creates.
            InitializeComponent();

            // The protocol pages are added before any PLC, so they always fill the first four tabs
            // and tab 0 is never a PLC page.
            m_MPlus = new SettingMPlus(m_PLCAry, dataGridViewLog, ref m_AgentCfg.MPlusCfg);
            AddPage(NAME_DEVICE_ON_BI, m_MPlus);
            m_DataHub = new SettingDataHub(m_PLCAry, dataGridViewLog, ref m_AgentCfg.DataHubCfg);
            AddPage(NAME_WISEPAAS_DATAHUB, m_DataHub);
            m_WAMQTT = new SettingWAMQTT(m_PLCAry, dataGridViewLog, ref m_AgentCfg.WAMQTTCfg);
            AddPage(NAME_WAMQTT, m_WAMQTT);
            m_Sparkplug = new SettingSparkplug(m_PLCAry, dataGridViewLog, ref m_AgentCfg.SparkplugCfg);
            AddPage(NAME_SPARKPLUG, m_Sparkplug);
        }

        /// <summary>
        /// The page becomes the tab's only control, which is what toolRemovePLC_Click tests through
        /// Controls[0].
        /// </summary>
        private void AddPage(string title, UserControl page)
        {
            TabPage tab = new TabPage(title);
            page.Dock = DockStyle.Fill;
            tab.Controls.Add(page);
            tabControl.TabPages.Add(tab);
        }

        /// <summary>
        /// PLC pages follow the protocol pages, in the order of m_PLCAry.
        /// </summary>
        public void AddPLC(PLCConfiguration PLCCfg)
        {
            // The page keeps the configuration in m_PLCCfg and fills its controls from it at once.
            SettingPLC plc = new SettingPLC(dataGridViewLog, ref PLCCfg);
            AddPage(PLCCfg.PLCName, plc);
            m_PLCAry.Add(plc);
        }

        private void toolAddPLC_Click(object sender, EventArgs e)
        {
            // Adding is refused at MAX_PLC_DEVICE pages; nothing changes and only a message box is
            // shown.
            if (m_PLCAry.Count >= MAX_PLC_DEVICE)
            {
                MessageBox.Show("Exceed the upper limit:" + MAX_PLC_DEVICE.ToString(), m_DisplayName);
                return;
            }
            // Picks the smallest unused "PLC" + n name: with PLC1 and PLC3 present, n stops at 2.
            // It compares m_PLCCfg.PLCName, which follows the text box only after setPLCCfg, so an
            // unsaved rename is not seen.
            int n = 1;
            while (m_PLCAry.Exists(p => p.m_PLCCfg.PLCName == "PLC" + n)) n++;
            AddPLC(new PLCConfiguration { PLCName = "PLC" + n, UpdateRate = 1000 });
        }

        private void toolRemovePLC_Click(object sender, EventArgs e)
        {
            // Only PLC pages can be removed; with no selection or a protocol page selected nothing
            // happens.
            TabPage tab = tabControl.SelectedTab;
            if (tab == null || !(tab.Controls[0] is SettingPLC plc)) return;
            // Removed from the list first, so UpdatePageSymbols no longer finds this PLC and its
            // items keep their last values.
            m_PLCAry.Remove(plc);
            tabControl.SelectedIndex = 0;   // Mono shows an empty page when the selected tab is removed
            tabControl.TabPages.Remove(tab);
            // TabPages.Remove does not dispose the tab, so it is disposed here together with the
            // page inside it.
            tab.Dispose();
        }

        /// <summary>
        /// Newest entry goes to row 0. There is no Invoke here, so it must run on the UI thread, as
        /// every caller in this form does.
        /// </summary>
        private void LogAdd(string msg)
        {
            // Invariant culture keeps the timestamp digits and separators independent of the
            // user's locale; milliseconds follow a colon.
            string[] log = { DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:fff", CultureInfo.InvariantCulture), "[" + m_DisplayName + "] " + msg };
            dataGridViewLog.Rows.Insert(0, log);
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            // With no file or a failed read, Auto_start is read from m_AgentCfg as it already
            // stood.
            LoadConfig();
            if (m_AgentCfg.Auto_start) StartAgent();
        }

        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Ends the publish threads and PLC connections before the window goes; does nothing if
            // the agent was never started.
            StopAgent();
        }

        private void toolStart_Click(object sender, EventArgs e) { StartAgent(); }

        private void toolStop_Click(object sender, EventArgs e) { StopAgent(); }

        private void toolSave_Click(object sender, EventArgs e) { SaveConfig(); }

        /// <summary>
        /// Reads m_CfgFile, when it exists, and hands the settings to the PLC and protocol pages.
        /// </summary>
        public void LoadConfig()
        {
            // Without a file the pages keep what their constructors set and nothing is logged.
            if (!File.Exists(m_CfgFile)) return;
            try
            {
                // If deserializing throws, m_AgentCfg is not replaced and none of the steps below
                // run: no PLC pages are created and no page is refreshed.
                using (StreamReader reader = new StreamReader(m_CfgFile))
                    m_AgentCfg = (AgentConfig)new XmlSerializer(typeof(AgentConfig)).Deserialize(reader);
            }
            catch (Exception ex)
            {
                LogAdd("Load configuration fail: " + ex.Message);
                return;
            }
            // PLC pages are created in file order, so tabs and m_PLCAry follow it; each protocol
            // page then gets its settings and its symbol list.
            foreach (PLCConfiguration PLCCfg in m_AgentCfg.PLCAry) AddPLC(PLCCfg);
            m_MPlus.RefreshConfiguration(ref m_AgentCfg.MPlusCfg);
            m_MPlus.RefreshSymConfiguration(ref m_AgentCfg.MPlusplcsym);
            m_DataHub.RefreshConfiguration(ref m_AgentCfg.DataHubCfg);
            m_DataHub.RefreshSymConfiguration(ref m_AgentCfg.DataHubplcsym);
            m_WAMQTT.RefreshConfiguration(ref m_AgentCfg.WAMQTTCfg);
            m_WAMQTT.RefreshSymConfiguration(ref m_AgentCfg.WAMQTTplcsym);
            m_Sparkplug.RefreshConfiguration(ref m_AgentCfg.SparkplugCfg);
            m_Sparkplug.RefreshSymConfiguration(ref m_AgentCfg.Sparkplugplcsym);
            // The button mirrors the loaded flag, so the next save writes it back unchanged unless
            // it is clicked.
            toolAutoStart.Checked = m_AgentCfg.Auto_start;
            LogAdd("Load configuration: " + m_CfgFile);
        }

        // The configuration of the items only: read values and the last published value are not saved.
        private static List<PubSubItem> SymConfig(List<PubSubItem> syms)
        {
            // Builds new items for the file, leaving the live items of the page as they are.
            return syms.Select(sym => { PubSubItem c = sym.CloneSymbolConfig(); c.sTopic = sym.sTopic; c.sPayload = sym.sPayload; return c; }).ToList();
        }

        /// <summary>
        /// Takes every page's settings (a page that refuses its settings stops the save) and the
        /// symbol lists, and writes them to m_CfgFile.
        /// </summary>
        public bool SaveConfig()
        {
            // Short-circuits: the first page whose set method returns false stops the rest from
            // being asked, and the file and m_AgentCfg are left unchanged.
            if (!m_MPlus.setMPlusCfg() || !m_DataHub.setDataHubCfg() || !m_WAMQTT.setWAMQTTCfg() || !m_Sparkplug.setSparkplugCfg()) return false;
            m_AgentCfg.Auto_start = toolAutoStart.Checked;
            m_AgentCfg.MPlusCfg = m_MPlus.m_MPlusCfg;
            m_AgentCfg.DataHubCfg = m_DataHub.m_DataHubCfg;
            m_AgentCfg.WAMQTTCfg = m_WAMQTT.m_WAMQTTCfg;
            m_AgentCfg.SparkplugCfg = m_Sparkplug.m_SparkplugCfg;
            m_AgentCfg.MPlusplcsym = SymConfig(m_MPlus.m_sym);
            m_AgentCfg.DataHubplcsym = SymConfig(m_DataHub.m_sym);
            m_AgentCfg.WAMQTTplcsym = SymConfig(m_WAMQTT.m_sym);
            m_AgentCfg.Sparkplugplcsym = SymConfig(m_Sparkplug.m_sym);
            // setPLCCfg first copies each PLC page's controls into its m_PLCCfg, so unsaved edits
            // on PLC pages are saved too, in tab order.
            m_AgentCfg.PLCAry = m_PLCAry.Select(plc => { plc.setPLCCfg(); return plc.m_PLCCfg; }).ToList();
            try
            {
                using (StreamWriter writer = new StreamWriter(m_CfgFile))
                    new XmlSerializer(typeof(AgentConfig)).Serialize(writer, m_AgentCfg);
            }
            catch (Exception ex)
            {
                // m_AgentCfg already holds the new values at this point even though the file was
                // not written.
                LogAdd("Save configuration fail: " + ex.Message);
                return false;
            }
            LogAdd("Save configuration success.");
            return true;
        }

        /// <summary>
        /// Connects the PLCs, hands their symbols to the pages once, then connects and starts every
        /// enabled protocol page; the hand-over then runs every TIME_UPDATE_SYMBOL ms.
        /// </summary>
        public void StartAgent()
        {
            if (isAgentStart) return;
            isAgentStart = true;
            // Each PLC connects on the calling thread, one after another, each waiting up to
            // PLC_CONNECT_TIMEOUT ms; a PLC that fails only logs and is left without symbols.
            foreach (SettingPLC plc in m_PLCAry) plc.Connect();
            // Every value is published again after a restart, not only the ones that change.
            foreach (List<PubSubItem> syms in new[] { m_MPlus.m_sym, m_DataHub.m_sym, m_WAMQTT.m_sym, m_Sparkplug.m_sym })
                foreach (PubSubItem item in syms) item.strPrevPubValue = null;
            // Runs before any protocol is connected or its publish thread started, so the items
            // already hold the PLC values by then.
            UpdateSymbols();
            // The page's set method must accept its controls and the protocol must be enabled;
            // otherwise that protocol is skipped while the others can still start.
            if (m_MPlus.setMPlusCfg() && m_MPlus.m_MPlusCfg.EnMPlus)
            {
                m_MPlus.ConnectMPlus();
                m_MPlus.StartPublishThread();
                m_MPlus.EnableControlPanel(false);
            }
            if (m_DataHub.setDataHubCfg() && m_DataHub.m_DataHubCfg.EnDataHub)
            {
                m_DataHub.ConnectDataHub();
                m_DataHub.StartPublishThread();
                m_DataHub.EnableControlPanel(false);
            }
            if (m_WAMQTT.setWAMQTTCfg() && m_WAMQTT.m_WAMQTTCfg.EnWAMQTT)
            {
                m_WAMQTT.ConnectWAMQTT();
                m_WAMQTT.StartPublishThread();
                m_WAMQTT.EnableControlPanel(false);
            }
            if (m_Sparkplug.setSparkplugCfg() && m_Sparkplug.m_SparkplugCfg.EnSparkplug)
            {
                m_Sparkplug.ConnectSparkplug();
                m_Sparkplug.StartPublishThread();
                m_Sparkplug.EnableControlPanel(false);
            }
            // The interval TIME_UPDATE_SYMBOL comes from the designer; ticks run on the UI thread.
            tmUpdateSymbol.Start();
            // Adding and removing PLCs is blocked while running, so the PLC list stays fixed until
            // StopAgent.
            toolStart.Enabled = toolAddPLC.Enabled = toolRemovePLC.Enabled = false;
            toolStop.Enabled = true;
            LogAdd("Agent start.");
        }

        /// <summary>
        /// Stops the started pages in reverse order, then the hand-over and the PLCs.
        /// </summary>
        public void StopAgent()
        {
            if (!isAgentStart) return;
            // Each protocol is stopped only if its own flag is set, so disabled or unstarted
            // protocols are skipped; its publish thread stops before it disconnects.
            if (m_Sparkplug.isAgentStart)
            {
                m_Sparkplug.StopPublishThread();
                Task.Run(() => m_Sparkplug.DisconnectSparkplug()).Wait();   // off the UI thread: its await would need this thread
                m_Sparkplug.EnableControlPanel(true);
            }
            if (m_WAMQTT.isAgentStart)
            {
                m_WAMQTT.StopPublishThread();
                m_WAMQTT.DisconnectWAMQTT();
                m_WAMQTT.EnableControlPanel(true);
            }
            if (m_DataHub.isAgentStart)
            {
                m_DataHub.StopPublishThread();
                m_DataHub.DisconnectDataHub();
                m_DataHub.EnableControlPanel(true);
            }
            if (m_MPlus.isAgentStart)
            {
                m_MPlus.StopPublishThread();
                m_MPlus.DisconnectMPlus();
                m_MPlus.EnableControlPanel(true);
            }
            tmUpdateSymbol.Stop();
            // PLCs go last; after Disconnect each has m_PLCValues null and handle 0.
            foreach (SettingPLC plc in m_PLCAry) plc.Disconnect();
            isAgentStart = false;
            toolStart.Enabled = toolAddPLC.Enabled = toolRemovePLC.Enabled = true;
            toolStop.Enabled = false;
            LogAdd("Agent stop.");
        }

        private void tmUpdateSymbol_Tick(object sender, EventArgs e)
        {
            UpdateSymbols();
        }

        private void UpdateSymbols()
        {
            // Every protocol page has its own dictionaries, filled in turn from the same PLC
            // pages.
            UpdatePageSymbols(m_MPlus.m_plcsym, m_MPlus.m_plchandle);
            UpdatePageSymbols(m_DataHub.m_plcsym, m_DataHub.m_plchandle);
            UpdatePageSymbols(m_WAMQTT.m_plcsym, m_WAMQTT.m_plchandle);
            UpdatePageSymbols(m_Sparkplug.m_plcsym, m_Sparkplug.m_plchandle);
        }

        /// <summary>
        /// Hands each PLC's handle, and the type, size and latest value of its symbols, to a page's
        /// items (published and subscribed alike).
        /// </summary>
        private void UpdatePageSymbols(Dictionary<string, List<PubSubItem>> plcsym, Dictionary<string, uint> plchandle)
        {
            // Locks the page's dictionary itself for the whole copy, so code locking the same
            // dictionary sees the items before or after a full update, never halfway.
            lock (plcsym)
            {
                foreach (KeyValuePair<string, List<PubSubItem>> kvp in plcsym)
                {
                    // Items are grouped by PLC name; a name with no matching PLC page is skipped
                    // and its items keep their old values.
                    SettingPLC plc = m_PLCAry.Find(p => p.m_PLCCfg.PLCName == kvp.Key);
                    if (plc == null) continue;
                    // The handle is copied even when the PLC is not connected, in which case it is
                    // 0.
                    plchandle[kvp.Key] = plc.m_PLCState.plchandle;
                    // Both arrays are read once, because the connection thread swaps in a new
                    // m_PLCValues on each good read; one snapshot keeps the indices matched for
                    // this pass.
                    PubSubItem[] symAry = plc.PLCSymbolAry;
                    PlcLibrary.PlcVarValueStruct[] values = plc.m_PLCValues;
                    foreach (PubSubItem item in kvp.Value)
                    {
                        // The index found also points into values, as both arrays share the order
                        // of PLCSymbolAry: the third symbol's value is values[2].
                        int idx = Array.FindIndex(symAry, sym => sym.sSymbolName == item.sSymbolName);
                        if (idx < 0) continue;
                        item.ulTypeId = symAry[idx].ulTypeId;
                        item.uiValueSize = symAry[idx].uiValueSize;
                        // Before the first good read or after Disconnect there are no values; type
                        // and size are still updated, the value fields are not.
                        if (values == null) continue;
                        // A buffer sized for the type is filled from the PLC bytes, then turned
                        // into a string and from that string into a number, so raw, string and
                        // number fields stay in step.
                        allocRawDataByType(item.ulTypeId, out byte[] raw);
                        getRawDataByType(values[idx].byData, raw, item.ulTypeId);
                        item.rawData = raw;
                        item.strCurrSymReadValue = changeFormatToString(raw, item.ulTypeId);
                        item.currSymReadValue = changeFormatToUint(item.strCurrSymReadValue, item.ulTypeId);
                    }
                }
            }
        }
    }
}
