using System;
using System.Windows.Forms;

namespace TelleTra
{
    using static ClsCommon;

    public partial class SettingPLC : UserControl
    {
        public const string m_DisplayName = "PLC";
        private DataGridView m_lvLog;

        public PLCConfiguration m_PLCCfg;
        public PubSubItem[] PLCSymbolAry = new PubSubItem[0];   //Symbols of the PLC, empty until loaded

        public SettingPLC(DataGridView lvLog, ref PLCConfiguration PLCCfg)
        {
            InitializeComponent();
            m_lvLog = lvLog;
            m_PLCCfg = PLCCfg;
            getPLCCfg();
        }

        public void getPLCCfg()
        {
            chkConnIDMode.Checked = m_PLCCfg.PLC_Conn_ID_Mode;
            txtPLCName.Text = m_PLCCfg.PLCName;
            txtPLCAddress.Text = m_PLCCfg.PLCAddress;
            txtUserName.Text = m_PLCCfg.PLCUserName;
            txtPassword.Text = m_PLCCfg.PLCPassword;
            numUpdateRate.Value = m_PLCCfg.UpdateRate;
        }

        public void setPLCCfg()
        {
            m_PLCCfg.PLC_Conn_ID_Mode = chkConnIDMode.Checked;
            m_PLCCfg.PLCName = txtPLCName.Text;
            m_PLCCfg.PLCAddress = txtPLCAddress.Text;
            m_PLCCfg.PLCUserName = txtUserName.Text;
            m_PLCCfg.PLCPassword = txtPassword.Text;
            m_PLCCfg.UpdateRate = (uint)numUpdateRate.Value;
        }
    }
}
