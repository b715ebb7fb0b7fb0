/*
 * Drives the gateway's main window through its toolbar, PLC page and edge pages, and checks the
 * results on the harness's local broker and test PLC. The first test enters settings by hand and
 * saves them, then reopens the window so the saved file is loaded and auto-started, then stops,
 * starts again and closes. The second writes a configuration file before opening, then follows one
 * edge page through tag upload, change-only publishing, a resend after a dropped connection and
 * write-back from a cloud command. Both subscribe on the broker before opening the window, so
 * messages sent while it loads can still be waited for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using TelleTra;
using Xunit;
using static AltaDor.PlcLibrary;
using static TelleTra.ClsCommon;
using static Tests.TelleTra.Gateway.GatewayHarness;

namespace Tests.TelleTra.Gateway
{
    // FormMain with its PLC and protocol pages, end to end (under Xvfb).
    public class GatewayTests
    {
        /// <summary>
        /// Maps each entry of a data payload's TagList from its TagName to its Value token;
        /// ToDictionary throws if the same tag name appears twice in one payload.
        /// </summary>
        static Dictionary<string, JToken> Tags(string data) =>
            JObject.Parse(data)["TagList"].ToDictionary(t => (string)t["TagName"], t => t["Value"]);


        /// <summary>
        /// Covers the whole life of a hand-made configuration: a refused and an accepted save, a
        /// reload with Auto start, Stop, Start, and stop on close.
        /// </summary>
        [Fact]
        public void SaveLoadAutoStartStartAndStop()
        {
            using (var h = new GatewayHarness())
            {
                // Subscribed before Open so the messages published on auto-start can be waited for
                // later.
                h.Broker.Subscribe("datahub/#");
                h.Open();
                // A user enters a PLC and the DataHub page, lists one symbol and ticks Auto start.
                h.Ui(f =>
                {
                    // Adds the only PLC, so the rest of the test reaches it as m_PLCAry[0].
                    Ctl<ToolStripButton>(f, "toolAddPLC").PerformClick();
                    // Without "Connect by ID" the address must be an IP address; with it, any address goes.
                    SettingPLC plc = f.m_PLCAry[0];
                    // "plc-a" is not an IP address, so the first Start must fail for this PLC.
                    Ctl<TextBox>(plc, "txtPLCAddress").Text = "plc-a";
                    Ctl<ToolStripButton>(f, "toolStart").PerformClick();
                    // The log's second column holds the message text, prefixed with the PLC's
                    // name.
                    Assert.Contains(Ctl<DataGridView>(f, "dataGridViewLog").Rows.Cast<DataGridViewRow>(), r => (string)r.Cells[1].Value == "[PLC1] Invalid IP address: plc-a");
                    // The failed start leaves the PLC with no symbols.
                    Assert.Empty(plc.PLCSymbolAry);
                    Ctl<ToolStripButton>(f, "toolStop").PerformClick();
                    // With Connect by ID the same non-IP address reaches STATE_RUNNING.
                    Ctl<CheckBox>(plc, "chkConnIDMode").Checked = true;
                    Ctl<ToolStripButton>(f, "toolStart").PerformClick();
                    Assert.Equal("STATE_RUNNING", Ctl<Label>(plc, "labState").Text);
                    Ctl<ToolStripButton>(f, "toolStop").PerformClick();
                    Ctl<CheckBox>(plc, "chkConnIDMode").Checked = false;
                    // Restores a real address for the saved configuration.
                    Ctl<TextBox>(f.m_PLCAry[0], "txtPLCAddress").Text = "127.0.0.1";
                    // Checked again after the reload as 100u.
                    Ctl<NumericUpDown>(f.m_PLCAry[0], "numUpdateRate").Value = 100;
                    Ctl<CheckBox>(f.m_DataHub, "chkEnDataHub").Checked = true;
                    Ctl<TextBox>(f.m_DataHub, "txtDataHubNodeID").Text = "run";
                    Ctl<TextBox>(f.m_DataHub, "txtDataHubCredentialKey").Text = "key";
                    // Points the DataHub page at the local broker, so its traffic appears under
                    // datahub/run/ (the node ID entered above).
                    Ctl<TextBox>(f.m_DataHub, "txtDataHubAPIUrl").Text = "127.0.0.1:" + h.Broker.Port;
                    var list = new List<PubSubItem> { Item("/p/PLC1/run", "Application.TT.run_udint", "UDINT") };
                    // The list is passed by ref.
                    f.m_DataHub.RefreshSymConfiguration(ref list);
                    Ctl<ToolStripButton>(f, "toolAutoStart").PerformClick();
                    // A page that refuses its settings stops the save.
                    Ctl<CheckBox>(f.m_MPlus, "chkEnMPlus").Checked = true;
                    // Save runs with MPlus enabled but not configured, which is the refused case.
                    Ctl<ToolStripButton>(f, "toolSave").PerformClick();
                });
                // Exactly one message box appears, titled with the MPlus page's name, and nothing
                // is written.
                Assert.Equal(new[] { SettingMPlus.m_DisplayName }, h.Boxes);
                Assert.False(File.Exists(h.ConfigPath));
                h.Ui(f =>
                {
                    Ctl<CheckBox>(f.m_MPlus, "chkEnMPlus").Checked = false;
                    Ctl<ToolStripButton>(f, "toolSave").PerformClick();
                });
                Assert.True(File.Exists(h.ConfigPath));
                // Saving alone does not start any agent; only Auto start on the next load does.
                Assert.False(h.Ui(f => f.isAgentStart));
                h.Close();

                // A new window loads the file and, with Auto start, connects and publishes.
                h.Open();
                // 42 is what the test PLC holds in run_udint; receiving it proves the reload
                // connected to the PLC and to the broker.
                Assert.Equal(42, (int)Tags(h.Broker.WaitFor("datahub/run/data"))["/p/PLC1/run"]);
                h.Ui(f =>
                {
                    Assert.True(Ctl<ToolStripButton>(f, "toolAutoStart").Checked);
                    // Single also checks that exactly one PLC was saved and loaded.
                    Assert.Equal("127.0.0.1", f.m_PLCAry.Single().m_PLCCfg.PLCAddress);
                    Assert.Equal(100u, f.m_PLCAry[0].m_PLCCfg.UpdateRate);
                    Assert.Equal("STATE_RUNNING", Ctl<Label>(f.m_PLCAry[0], "labState").Text);
                    // The symbol's type and its 4-byte size come from the PLC after connecting.
                    Assert.Contains(f.m_PLCAry[0].PLCSymbolAry, s => s.sSymbolName == "Application.TT.run_udint" && s.sValueType == "UDINT" && s.uiValueSize == 4);
                    Assert.True(f.m_DataHub.isAgentStart);
                    // MPlus was disabled before the accepted save, so it stays off.
                    Assert.False(f.m_MPlus.isAgentStart);

                    // Stop takes both the PLC handler and the DataHub agent down.
                    Ctl<ToolStripButton>(f, "toolStop").PerformClick();
                    Assert.Equal("STATE_PLC_NOT_CONNECTED", Ctl<Label>(f.m_PLCAry[0], "labState").Text);
                    Assert.False(f.m_DataHub.isAgentStart);
                    Assert.False(f.m_DataHub._edgeAgent.IsConnected);
                });

                // Start connects again and uploads the tag configuration; closing the window stops.
                h.Ui(f => Ctl<ToolStripButton>(f, "toolStart").PerformClick());
                // After a restart, the configuration upload again begins with a Delete.
                Assert.Equal("Delete", (string)JObject.Parse(h.Broker.WaitFor("datahub/run/config"))["Action"]);
                Assert.Equal(42, (int)Tags(h.Broker.WaitFor("datahub/run/data"))["/p/PLC1/run"]);
                // The handle is read on the form's thread so its state can still be queried after
                // the window is gone.
                uint handle = h.Ui(f => f.m_PLCAry[0].m_PLCState.plchandle);
                Assert.Equal((int)PLC_HANDLER_STATE.STATE_RUNNING, HandlerGetState(handle));
                h.Close();
                // Closing the window leaves the handler disconnected without pressing Stop.
                Assert.Equal((int)PLC_HANDLER_STATE.STATE_PLC_NOT_CONNECTED, HandlerGetState(handle));
                // The refused save's box is still the only one for the whole test.
                Assert.Single(h.Boxes);
            }
        }

        // DeviceOn/BI and WISE-PaaS/DataHub: tag upload on connect, values sent on change, write-back.
        [Theory]
        [InlineData("mp")]
        [InlineData("dh")]
        public void EdgePageUploadsPublishesAndWritesBack(string p)
        {
            // Run once for the MPlus page ("mp") and once for the DataHub page ("dh"), both
            // pointed at the same local broker.
            using (var h = new GatewayHarness())
            {
                h.Broker.Subscribe("datahub/#");
                // For example, "dh" gives node "node_dh" and symbols "Application.TT.dh_bool" and
                // so on.
                string node = "node_" + p, sym = "Application.TT." + p;
                var items = new List<PubSubItem>
                {
                    Item("/p/PLC1/bool", sym + "_bool", "BOOL"), Item("/p/PLC1/dint", sym + "_dint", "DINT"),
                    Item("/p/PLC1/str", sym + "_str", "STRING"), Item("/s/PLC1/wdint", sym + "_wdint", "DINT", false),
                    Item("/s/PLC1/wstr", sym + "_wstr", "STRING", false)
                };
                AgentConfig cfg = Config();
                // Only the chosen page is enabled and given the items.
                if (p == "mp")
                {
                    cfg.MPlusCfg = new MPlusConfiguration { EnMPlus = true, MplusScadaID = node, MplusCredentialKey = "k", MplusAPIUrl = "127.0.0.1:" + h.Broker.Port };
                    cfg.MPlusplcsym = items;
                }
                else
                {
                    cfg.DataHubCfg = new DataHubConfiguration { EnDataHub = true, DataHubNodeID = node, DataHubCredentialKey = "k", DataHubAPIUrl = "127.0.0.1:" + h.Broker.Port };
                    cfg.DataHubplcsym = items;
                }
                // The file is written before Open so the page starts from it.
                h.WriteConfig(cfg);
                h.Open();

                // The first config message clears the node with an empty Delete before the real
                // upload.
                Assert.Equal("{\"Action\":\"Delete\",\"Node\":{}}", h.Broker.WaitFor($"datahub/{node}/config"));
                JObject delsert = JObject.Parse(h.Broker.WaitFor($"datahub/{node}/config"));
                Assert.Equal("Delsert", (string)delsert["Action"]);
                // All tags go to one device, sorted by type: BOOL as discrete, DINT as analog,
                // STRING as text, including the written-back /s items.
                JToken device = delsert["Node"]["DeviceList"].Single();
                Func<string, string[]> names = list => device[list].Select(t => (string)t["Name"]).ToArray();
                Assert.Equal(new[] { "/p/PLC1/bool" }, names("DiscreteTagList"));
                Assert.Equal(new[] { "/p/PLC1/dint", "/s/PLC1/wdint" }, names("AnalogTagList"));
                Assert.Equal(new[] { "/p/PLC1/str", "/s/PLC1/wstr" }, names("TextTagList"));

                var tags = Tags(h.Broker.WaitFor($"datahub/{node}/data"));
                // The BOOL arrives as 1, not as true.
                Assert.Equal(1, (int)tags["/p/PLC1/bool"]);
                Assert.Equal(-1000, (int)tags["/p/PLC1/dint"]);
                Assert.Equal("hello", (string)tags["/p/PLC1/str"]);

                // Only the value that changed is sent again.
                WritePlc(sym + "_dint", unchecked((uint)-2000));
                tags = Tags(h.Broker.WaitFor($"datahub/{node}/data"));
                // Only the changed tag is in this payload.
                Assert.Equal(new[] { "/p/PLC1/dint" }, tags.Keys);
                Assert.Equal(-2000, (int)tags["/p/PLC1/dint"]);

                // A value whose send fails is sent again once the page is connected, though it has not
                // changed since. The form's thread holds the page's list (its hand-over goes on), so the
                // publish thread waits past its connection check until the agent has dropped.
                UserControl page = h.Ui(f => p == "mp" ? (UserControl)f.m_MPlus : f.m_DataHub);
                // Ctl reaches the page's private symbol dictionary; the same instance is locked
                // below.
                var plcsym = Ctl<Dictionary<string, List<PubSubItem>>>(page, "m_plcsym");
                PubSubItem dint = plcsym["PLC1"].Single(i => i.sSymbolName == sym + "_dint");
                h.Ui(f => Monitor.Enter(plcsym));
                // Gives the publish thread time to pass its connection check and block on the held
                // list.
                Thread.Sleep(1000);
                // The agent drops while the publish thread is still blocked, so its next send
                // fails.
                Ctl<WISEPaaS.DataHub.Edge.DotNet.SDK.EdgeAgent>(page, "_edgeAgent").Disconnect();
                WritePlc(sym + "_dint", unchecked((uint)-3000));
                // The PLC read still updates the item while the list is held.
                Assert.True(WaitUntil(() => dint.strCurrSymReadValue == "-3000"));
                h.Ui(f => Monitor.Exit(plcsym));
                // Lets the publish thread try, and fail, to send -3000 while disconnected.
                Thread.Sleep(1000);
                h.Ui(f => { if (p == "mp") f.m_MPlus.ConnectMPlus(); else f.m_DataHub.ConnectDataHub(); });
                // After reconnecting, -3000 is sent again although it has not changed since the
                // failed send.
                Assert.Equal(-3000, (int)Tags(h.Broker.WaitFor($"datahub/{node}/data"))["/p/PLC1/dint"]);

                // The command names tags by their topic; only the /s items are meant to be
                // written.
                h.Broker.Publish($"datahub/{node}/cmd", "{\"Type\":\"WriteValue\",\"DeviceList\":[{\"TagList\":[" +
                    "{\"Name\":\"/s/PLC1/wdint\",\"Value\":-1234},{\"Name\":\"/s/PLC1/wstr\",\"Value\":\"written\"}]}]}");
                // DINT is read back as 4 bytes with ToInt32.
                Assert.True(WaitUntil(() => BitConverter.ToInt32(ReadPlc(sym + "_wdint"), 0) == -1234));
                Assert.True(WaitUntil(() => Text(ReadPlc(sym + "_wstr")) == "written"));
                // No message box appears in this run.
                Assert.Empty(h.Boxes);
            }
        }
    }
}
