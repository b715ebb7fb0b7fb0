/*
 * A settings page for one PLC: it edits the connection settings and, while connected, owns the
 * library handle, the symbol list and the latest value array that FormMain reads. Connect copies
 * the controls into m_PLCCfg, opens the connection, loads the symbols, defines a cyclic read list,
 * reads once and starts a background thread that reads again at a fixed interval. Disconnect
 * reverses these steps: it stops the thread, deletes the list, disconnects and clears the values
 * and handle. The thread writes m_PLCValues and isReadFail while the UI thread reads them, and
 * LogAdd marshals log rows onto the UI thread.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using AltaDor;
using static AltaDor.PlcLibrary;

namespace TelleTra
{
    using static ClsCommon;

    public partial class SettingPLC : UserControl
    {
        public const string m_DisplayName = "PLC";
        /// <summary>
        /// The form's log grid, shared with every page.
        /// </summary>
        private DataGridView m_lvLog;

        /// <summary>
        /// Changes only through setPLCCfg from the controls; getPLCCfg copies the other way.
        /// </summary>
        public PLCConfiguration m_PLCCfg;
        /// <summary>
        /// Starts as an empty array, so searching it or sizing a read works before any connection.
        /// </summary>
        public PubSubItem[] PLCSymbolAry = new PubSubItem[0];   //Symbols of the PLC, empty until loaded
        public PLCState m_PLCState;                             //Handle and state of the connection
        public PlcVarValueStruct[] m_PLCValues;                 //Latest values, parallel to PLCSymbolAry (null until read)
        public const uint PLC_CONNECT_TIMEOUT = 5000;           //(millisecond)
        /// <summary>
        /// Zero means no cyclic list is defined; Disconnect deletes the list only when this is set.
        /// </summary>
        private IntPtr m_hCycVarList = IntPtr.Zero;
        private Thread plcConnThread;
        /// <summary>
        /// Remembers an ongoing read failure so that a spell of failures is logged once; cleared by
        /// the next good read.
        /// </summary>
        private bool isReadFail = false;
        /// <summary>
        /// Manual-reset event: Disconnect sets it to end the read loop, and Connect resets it
        /// before starting a new thread.
        /// </summary>
        private readonly ManualResetEvent plcConnStop = new ManualResetEvent(false);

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
            // NumericUpDown throws if the value lies outside its range, which the designer sets to
            // 0..3600000.
            numUpdateRate.Value = m_PLCCfg.UpdateRate;
        }

        public void setPLCCfg()
        {
            m_PLCCfg.PLC_Conn_ID_Mode = chkConnIDMode.Checked;
            m_PLCCfg.PLCName = txtPLCName.Text;
            m_PLCCfg.PLCAddress = txtPLCAddress.Text;
            m_PLCCfg.PLCUserName = txtUserName.Text;
            m_PLCCfg.PLCPassword = txtPassword.Text;
            // The designer range 0..3600000 keeps the cast within uint.
            m_PLCCfg.UpdateRate = (uint)numUpdateRate.Value;
        }

        private void LogAdd(string msg)
        {
            try
            {
                msg = "[" + m_PLCCfg.PLCName + "] " + msg;
                string[] log = { DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:fff", CultureInfo.InvariantCulture), msg };
                // The connection thread logs as well, so calls from other threads are posted to
                // the grid's thread with BeginInvoke, which does not wait.
                if (m_lvLog.InvokeRequired)
                    m_lvLog.BeginInvoke(new MethodInvoker(() => m_lvLog.Rows.Insert(0, log)));
                else
                    m_lvLog.Rows.Insert(0, log);
            }
            catch (Exception ex)
            {
                // Any failure while logging is shown in a message box rather than thrown to the
                // caller.
                MessageBox.Show(ex.ToString(), m_DisplayName);
            }
        }

        private void RefreshState()
        {
            // Asks the library for the handle's state and shows the enum name on the page.
            m_PLCState.plcState = (PLC_HANDLER_STATE)PlcLibrary.HandlerGetState(m_PLCState.plchandle);
            labState.Text = m_PLCState.plcState.ToString();
        }

        /// <summary>
        /// Connects to the PLC, loads its symbols into PLCSymbolAry, defines one cyclic list over
        /// them with UpdateRate and reads it now and then every TIME_REFRESH_SYMBOL seconds on the
        /// connection thread into m_PLCValues. The settings are locked until Disconnect.
        /// </summary>
        public void Connect()
        {
            setPLCCfg();
            // The panel is locked here and stays locked through every early return below until
            // Disconnect re-enables it.
            panelCfg.Enabled = false;
            string user = m_PLCCfg.PLCUserName;
            // ID mode passes the address text as it is, while IP mode validates it first; an empty
            // user name selects the init call without credentials.
            if (m_PLCCfg.PLC_Conn_ID_Mode)
            {
                if (String.IsNullOrEmpty(user)) m_PLCState.plchandle = PlcLibrary.HandlerInit(m_PLCCfg.PLCAddress);
                else m_PLCState.plchandle = PlcLibrary.HandlerInit_User(m_PLCCfg.PLCAddress, user, m_PLCCfg.PLCPassword);
            }
            else
            {
                string ip = GetValidatedIP(m_PLCCfg.PLCAddress);
                // An empty result means the address is not valid: nothing is connected and the
                // handle keeps its earlier value.
                if (ip == "")
                {
                    LogAdd("Invalid IP address: " + m_PLCCfg.PLCAddress);
                    return;
                }
                if (String.IsNullOrEmpty(user)) m_PLCState.plchandle = PlcLibrary.HandlerInitByIP(ip);
                else m_PLCState.plchandle = PlcLibrary.HandlerInitByIP_User(ip, user, m_PLCCfg.PLCPassword);
            }
            // Blocks for up to PLC_CONNECT_TIMEOUT, 5000 ms.
            uint ret = PlcLibrary.HandlerConnect(m_PLCState.plchandle, PLC_CONNECT_TIMEOUT);
            RefreshState();
            if (ret != (uint)PLC_RESULT.OK)
            {
                LogAdd("Connect fail: " + (PLC_RESULT)ret);
                return;
            }

            // The buffer holds up to MAX_SYMBOLS entries; the library sets count to the number it
            // filled.
            PlcSymbolDescStruct[] desc = new PlcSymbolDescStruct[MAX_SYMBOLS];
            uint count = 0;
            ret = PlcLibrary.SelnoviaHandlerGetAllItems(m_PLCState.plchandle, MAX_SYMBOLS, desc, ref count);
            if (ret != (uint)PLC_RESULT.OK)
            {
                LogAdd("Load symbols fail: " + (PLC_RESULT)ret);
                return;
            }
            // Each symbol becomes an item tagged with this PLC's name, and names keeps the same
            // order, so the cyclic list and the values follow PLCSymbolAry's order.
            PubSubItem[] symAry = new PubSubItem[count];
            string[] names = new string[count];
            for (int i = 0; i < count; i++)
            {
                symAry[i] = new PubSubItem
                {
                    sPLCName = m_PLCCfg.PLCName,
                    sSymbolName = desc[i].pszName,
                    sValueType = typeIDToString(desc[i].ulTypeId),
                    ulTypeId = desc[i].ulTypeId,
                    uiValueSize = desc[i].ulSize
                };
                names[i] = desc[i].pszName;
            }
            PLCSymbolAry = symAry;

            // The cycle of the list is the configured UpdateRate.
            m_hCycVarList = PlcLibrary.SelnoviaPLCHandlerCycDefineVarList(m_PLCState.plchandle, names, count, m_PLCCfg.UpdateRate, 0, 0);
            if (m_hCycVarList == IntPtr.Zero)
            {
                LogAdd("Define cyclic list fail.");
                return;
            }
            LogAdd("Connect success! " + count + " symbols.");
            // The first read happens synchronously, so values can exist before StartAgent's first
            // hand-over.
            ReadValues();
            plcConnStop.Reset();
            // WaitOne returns true once plcConnStop is set, ending the loop; otherwise it times
            // out after TIME_REFRESH_SYMBOL * 1000 ms and reads, e.g. every 2000 ms if that
            // constant were 2.
            plcConnThread = new Thread(() => { while (!plcConnStop.WaitOne(TIME_REFRESH_SYMBOL * 1000)) ReadValues(); });
            plcConnThread.Name = "plcConnThread";
            // A background thread does not keep the process alive on exit.
            plcConnThread.IsBackground = true;
            plcConnThread.Start();
        }

        private void ReadValues()
        {
            // The array is taken once so sizes, values and count all match the same symbol list.
            PubSubItem[] symAry = PLCSymbolAry;
            uint[] sizes = new uint[symAry.Length];
            for (int i = 0; i < symAry.Length; i++) sizes[i] = symAry[i].uiValueSize;
            PlcVarValueStruct[] values = new PlcVarValueStruct[symAry.Length];
            // Passed in as the capacity of values and set by the library on return.
            uint count = (uint)symAry.Length;
            uint ret = PlcLibrary.SelnoviaPLCHandlerCycReadVars(m_PLCState.plchandle, m_hCycVarList, sizes, values, ref count);
            if (ret != (uint)PLC_RESULT.OK)
            {
                // Logged once per failure spell, not every cycle; the last values are kept
                if (!isReadFail) LogAdd("Read symbols fail: " + (PLC_RESULT)ret);
                isReadFail = true;
                return;
            }
            isReadFail = false;
            // The whole array is replaced, so a reader holding the old reference keeps a
            // consistent set.
            m_PLCValues = values;
        }

        /// <summary>
        /// Stops the connection thread, deletes the cyclic list and disconnects; the settings can be
        /// edited again.
        /// </summary>
        public void Disconnect()
        {
            // Re-enabled first, so the settings become editable again even when Connect stopped
            // early.
            panelCfg.Enabled = true;
            if (plcConnThread != null)
            {
                // Set and then Join waits for any read in progress to end before the list it uses
                // is deleted.
                plcConnStop.Set();
                plcConnThread.Join();
                plcConnThread = null;
            }
            if (m_hCycVarList != IntPtr.Zero)
            {
                PlcLibrary.SelnoviaPLCHandlerCycDeleteVarList(m_PLCState.plchandle, m_hCycVarList);
                m_hCycVarList = IntPtr.Zero;
            }
            // A handle of 0 means no init happened or Disconnect already ran, so the library is
            // not called.
            if (m_PLCState.plchandle == 0) return;
            uint ret = PlcLibrary.HandlerDisconnect(m_PLCState.plchandle);
            if (ret != (uint)PLC_RESULT.OK) LogAdd("Disconnect fail: " + (PLC_RESULT)ret);
            RefreshState();
            // Clearing the values makes UpdatePageSymbols skip value conversion, and handle 0
            // makes a second Disconnect return early.
            m_PLCValues = null;
            m_PLCState.plchandle = 0;
        }
    }
}
