using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TelleTra
{
    using static ClsCommon;

    public partial class FormMain : Form
    {
        public const string m_DisplayName = "TelleTra";

        public AgentConfig m_AgentCfg;
        public List<SettingPLC> m_PLCAry = new List<SettingPLC>();
        public SettingMPlus m_MPlus;
        public SettingDataHub m_DataHub;
        public SettingWAMQTT m_WAMQTT;
        public SettingSparkplug m_Sparkplug;

        public FormMain()
        {
            InitializeComponent();
            m_AgentCfg.PLCAry = new List<PLCConfiguration>();

            m_MPlus = new SettingMPlus(m_PLCAry, dataGridViewLog, ref m_AgentCfg.MPlusCfg);
            AddPage(NAME_DEVICE_ON_BI, m_MPlus);
            m_DataHub = new SettingDataHub(m_PLCAry, dataGridViewLog, ref m_AgentCfg.DataHubCfg);
            AddPage(NAME_WISEPAAS_DATAHUB, m_DataHub);
            m_WAMQTT = new SettingWAMQTT(m_PLCAry, dataGridViewLog, ref m_AgentCfg.WAMQTTCfg);
            AddPage(NAME_WAMQTT, m_WAMQTT);
            m_Sparkplug = new SettingSparkplug(m_PLCAry, dataGridViewLog, ref m_AgentCfg.SparkplugCfg);
            AddPage(NAME_SPARKPLUG, m_Sparkplug);
        }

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
            SettingPLC plc = new SettingPLC(dataGridViewLog, ref PLCCfg);
            AddPage(PLCCfg.PLCName, plc);
            m_PLCAry.Add(plc);
        }

        private void toolAddPLC_Click(object sender, EventArgs e)
        {
            if (m_PLCAry.Count >= MAX_PLC_DEVICE)
            {
                MessageBox.Show("Exceed the upper limit:" + MAX_PLC_DEVICE.ToString(), m_DisplayName);
                return;
            }
            AddPLC(new PLCConfiguration { PLCName = "PLC" + (m_PLCAry.Count + 1).ToString(), UpdateRate = 1000 });
        }

        private void toolRemovePLC_Click(object sender, EventArgs e)
        {
            TabPage tab = tabControl.SelectedTab;
            if (tab == null || !(tab.Controls[0] is SettingPLC plc)) return;
            m_PLCAry.Remove(plc);
            tabControl.SelectedIndex = 0;   // Mono shows an empty page when the selected tab is removed
            tabControl.TabPages.Remove(tab);
            tab.Dispose();
        }
    }
}
