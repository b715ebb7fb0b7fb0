using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using TelleTra;
using Tests.SelnoviaHandler;
using static AltaDor.PlcLibrary;
using static TelleTra.ClsCommon;

namespace Tests.TelleTra.Gateway
{
    /// <summary>
    /// Test harness: TelleTra's FormMain as the program runs it, against the shared test PLC (symbols
    /// in tests/SelnoviaHandler/TestPlc.cs, TelleTra block) and a real mosquitto.
    ///   new GatewayHarness()   test PLC ready, mosquitto on a free port (Broker: Subscribe, WaitFor,
    ///                          Publish), an empty temp folder holding ConfigPath.
    ///   Config() / Item(...)   an AgentConfig with PLC "PLC1" at 127.0.0.1 (UpdateRate 100 ms) and Auto
    ///                          start; a PubSubItem of PLC1 (published, or subscribed when pub is false).
    ///   WriteConfig(cfg)       writes cfg to ConfigPath as Save does.
    ///   Open()                 runs a new FormMain (m_CfgFile = ConfigPath) on its own STA thread with
    ///                          Application.Run; returns once it is shown, i.e. loaded and auto-started.
    ///   Ui(f => ...)           runs code on the form's thread (Invoke), returning its result.
    ///   Ctl&lt;T&gt;(obj, "name")   a private control (field) of a form or page, to fill or click.
    ///   Close()                closes the window (which stops the agent) and ends the thread; Open() again
    ///                          starts a new FormMain on the same ConfigPath.
    ///   Boxes                  captions of the modal windows (message boxes, dialogs) that the form's
    ///                          thread opened; they are closed at once while CloseDialogs is true.
    ///   WaitUntil(cond)        polls cond every 50 ms; false after the timeout.
    ///   WritePlc / WritePlcString / ReadPlc   the PLC's symbols through PlcLibrary, on an own handle.
    ///   Dispose()              Close(), stop mosquitto, delete the temp folder.
    /// </summary>
    public sealed class GatewayHarness : IDisposable
    {
        static readonly Lazy<uint> PlcHandle = new Lazy<uint>(() =>
        {
            uint handle = HandlerInitByIP("127.0.0.1");
            HandlerConnect(handle, 1000);
            return handle;
        });
        readonly string dir = Path.Combine(Path.GetTempPath(), "telletra-" + Guid.NewGuid().ToString("N"));
        Thread ui;

        public readonly Mosquitto Broker;
        public readonly ConcurrentQueue<string> Boxes = new ConcurrentQueue<string>();
        public volatile bool CloseDialogs = true;
        public string ConfigPath => Path.Combine(dir, "AgentConfig.xml");
        public FormMain Form { get; private set; }

        public GatewayHarness()
        {
            TestPlc.Ensure();
            Directory.CreateDirectory(dir);
            Broker = new Mosquitto();
        }

        public static AgentConfig Config() => new AgentConfig
        {
            Auto_start = true,
            PLCAry = new List<PLCConfiguration> { new PLCConfiguration { PLCName = "PLC1", PLCAddress = "127.0.0.1", UpdateRate = 100 } }
        };

        public static PubSubItem Item(string topic, string symbol, string type, bool pub = true) =>
            new PubSubItem { sTopic = topic, sPLCName = "PLC1", sSymbolName = symbol, sValueType = type, isPub = pub, isSub = !pub };

        public void WriteConfig(AgentConfig cfg)
        {
            using (var writer = new StreamWriter(ConfigPath)) new XmlSerializer(typeof(AgentConfig)).Serialize(writer, cfg);
        }

        public FormMain Open()
        {
            var shown = new ManualResetEventSlim();
            ui = new Thread(() =>
            {
                Form = new FormMain { m_CfgFile = ConfigPath };
                Form.Shown += (s, e) => shown.Set();
                var closer = new System.Windows.Forms.Timer { Interval = 50 };
                closer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && CloseDialogs).ToList()) { Boxes.Enqueue(f.Text); f.Close(); }
                };
                closer.Start();
                Application.Run(Form);
                closer.Dispose();
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            if (!shown.Wait(15000)) throw new TimeoutException("FormMain did not open");
            return Form;
        }

        public T Ui<T>(Func<FormMain, T> func) => (T)Form.Invoke(new Func<T>(() => func(Form)));

        public void Ui(Action<FormMain> action) => Form.Invoke(new Action(() => action(Form)));

        public static string Text(byte[] raw) => System.Text.Encoding.UTF8.GetString(raw).Split('\0')[0];

        public static T Ctl<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);

        public void Close()
        {
            if (ui == null) return;
            Form.BeginInvoke(new Action(Form.Close));
            if (!ui.Join(15000)) throw new TimeoutException("FormMain did not close");
            ui = null;
        }

        public static bool WaitUntil(Func<bool> condition, int timeoutMs = 5000)
        {
            for (var watch = Stopwatch.StartNew(); !condition(); Thread.Sleep(50))
                if (watch.ElapsedMilliseconds > timeoutMs) return false;
            return true;
        }

        /// <summary>Writes a numeric symbol: one 32-bit word per 4 bytes of the value, low word first.</summary>
        public static void WritePlc(string symbol, params uint[] words) =>
            SelnoviaHandlerSyncWriteVarsToPlc(PlcHandle.Value, new[] { symbol }, 1, words, new[] { (uint)words.Length * 4 });

        public static void WritePlcString(string symbol, string text) =>
            SelnoviaHandlerSyncWriteVarToPlc2(PlcHandle.Value, symbol, text, 81);

        /// <summary>The symbol's current bytes (256, the value first).</summary>
        public static byte[] ReadPlc(string symbol)
        {
            IntPtr list = SelnoviaPLCHandlerCycDefineVarList(PlcHandle.Value, new[] { symbol }, 1, 100, 0, 0);
            var values = new PlcVarValueStruct[1];
            uint count = 1;
            SelnoviaPLCHandlerCycReadVars(PlcHandle.Value, list, new uint[] { 256 }, values, ref count);
            SelnoviaPLCHandlerCycDeleteVarList(PlcHandle.Value, list);
            return values[0].byData;
        }

        public void Dispose()
        {
            try { Close(); }
            finally
            {
                Broker.Dispose();
                Directory.Delete(dir, true);
            }
        }
    }
}
