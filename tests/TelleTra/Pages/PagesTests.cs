/*
 * Tests the WebAccess/SCADA and Sparkplug pages against the harness's local broker and test PLC,
 * then the Add, Delete and Apply controls of the symbol list on four pages. Each test writes an
 * AgentConfig through the harness, opens the window, and checks broker messages, values written
 * back to the PLC and the message boxes collected in the harness's Boxes. The Add helper handles
 * the symbol dialog that a click on Add opens: it starts a Windows Forms timer before the click,
 * so the dialog is found and filled from the UI thread while it is open, and it turns the
 * harness's CloseDialogs off for that click.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using TelleTra;
using Tests.TelleTra.Gateway;
using Xunit;
using static TelleTra.ClsCommon;
using static Tests.TelleTra.Gateway.GatewayHarness;

namespace Tests.TelleTra.Pages
{
    // The WebAccess/SCADA and Sparkplug pages end to end, and the symbol list of every page, in
    // FormMain with the shared harness (under Xvfb).
    public class PagesTests
    {
        // Four published and two subscribed items on the symbols Application.TT.{p}_*.
        static List<PubSubItem> Items(string p) => new List<PubSubItem>
        {
            Item("/p/PLC1/bool", $"Application.TT.{p}_bool", "BOOL"), Item("/p/PLC1/int", $"Application.TT.{p}_int", "INT"),
            Item("/p/PLC1/real", $"Application.TT.{p}_real", "REAL"), Item("/p/PLC1/str", $"Application.TT.{p}_str", "STRING"),
            Item("/s/PLC1/wint", $"Application.TT.{p}_wint", "INT", false), Item("/s/PLC1/wstr", $"Application.TT.{p}_wstr", "STRING", false)
        };


        /// <summary>
        /// Projects each entry of a payload's metrics array through show, keeping the order of the
        /// payload.
        /// </summary>
        static string[] Metrics(string payload, Func<JToken, string> show) => JObject.Parse(payload)["metrics"].Select(show).ToArray();

        /// <summary>
        /// Formats a metric as name=value with the invariant culture, so 2.5 shows as "2.5" and a
        /// bool as "True".
        /// </summary>
        static string Value(JToken m) => m["name"] + "=" + Convert.ToString(((JValue)m["value"]).Value, CultureInfo.InvariantCulture);

        // Shows the page's tab and clicks one of its buttons (a click needs the button on screen).
        static void Click(FormMain f, UserControl page, string button)
        {
            // The page must sit directly on a TabPage; otherwise the cast throws.
            Ctl<TabControl>(f, "tabControl").SelectedTab = (TabPage)page.Parent;
            Ctl<Button>(page, button).PerformClick();
        }

        static void ShowTab(UserControl page, string tab) => Ctl<TabControl>(page, "tabControl").SelectedTab = Ctl<TabPage>(page, tab);

        // Clicks Add on the page's Publish or Subscribe tab and, in the symbol dialog, checks the
        // symbols given as tree paths ("PLC1/Application/TT/ap_a") and clicks OK.
        static void Add(GatewayHarness h, FormMain f, UserControl page, string tab, params string[] paths)
        {
            ShowTab(page, tab);
            // This Timer is the Windows Forms one, so Tick runs on the UI thread's message loop,
            // which also runs while the dialog from the click is open.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Ticks before the dialog opens do nothing.
                FormSymbolGroupSel dialog = Application.OpenForms.OfType<FormSymbolGroupSel>().FirstOrDefault();
                if (dialog == null) return;
                // Stopped first so the dialog is filled only once.
                timer.Stop();
                foreach (string path in paths)
                    path.Split('/').Aggregate(Ctl<TreeView>(dialog, "treeView1").Nodes[0], (node, text) => node.Nodes.Cast<TreeNode>().First(n => n.Text == text)).Checked = true;
                Ctl<ToolStripButton>(dialog, "toolOK").PerformClick();
            };
            // CloseDialogs is off during the click so the dialog can be filled, and it is turned
            // back on afterwards.
            h.CloseDialogs = false;
            timer.Start();
            Click(f, page, "btnAddSym");
            // The timer is disposed once the click returns, after the dialog is done.
            timer.Dispose();
            h.CloseDialogs = true;
        }

        [Fact]
        public void WebAccessScadaUploadsWaitsForAckPublishesAndWritesBack()
        {
            using (var h = new GatewayHarness())
            {
                // Topics are built from ProjectName and NodeName, here "Proj" and "wa".
                const string scada = "scada/Proj_wa/";
                h.Broker.Subscribe("scada/#");
                AgentConfig cfg = Config();
                cfg.WAMQTTCfg = new WAMQTTConfiguration { EnWAMQTT = true, ProjectName = "Proj", NodeName = "wa", Port = 502, brokerHostName = "127.0.0.1", brokerPort = h.Broker.Port };
                cfg.WAMQTTplcsym = Items("wa");
                h.WriteConfig(cfg);
                h.Open();

                // Delete, then Update (twice when the agent is connected before the publish thread starts).
                Assert.Equal("Delete", (string)JObject.Parse(h.Broker.WaitFor(scada + "config"))["Action"]);
                JObject update;
                // Skips any further Delete until the Update arrives.
                while ((string)(update = JObject.Parse(h.Broker.WaitFor(scada + "config")))["Action"] == "Delete") { }
                Assert.Equal("Update", (string)update["Action"]);
                JToken s = update["Scada"];
                Assert.Equal("Proj_wa", (string)s["Id"]);
                Func<string, string[]> names = list => s[list].Select(t => (string)t["Name"]).ToArray();
                // INT and REAL go to the analog list, BOOL to the discrete list and STRING to the
                // text list, in item order; the written-back /s items are included.
                Assert.Equal(new[] { "/p/PLC1/int", "/p/PLC1/real", "/s/PLC1/wint" }, names("AnalogTagList"));
                Assert.Equal(new[] { "/p/PLC1/bool" }, names("DiscreteTagList"));
                Assert.Equal(new[] { "/p/PLC1/str", "/s/PLC1/wstr" }, names("TextTagList"));
                // An INT tag's low span is short.MinValue, -32768.
                Assert.Equal(short.MinValue, (double)s["AnalogTagList"][0]["SpanLow"]);

                // The values are read, but none is sent before the SCADA acknowledges the configuration.
                Assert.Equal("-5", h.Ui(f => f.m_WAMQTT.m_sym[1].strCurrSymReadValue));
                // WaitFor with a 1500 ms limit throws TimeoutException when nothing arrives, which
                // shows that no data is sent yet.
                Assert.Throws<TimeoutException>(() => h.Broker.WaitFor(scada + "data", 1500));
                h.Broker.Publish(scada + "cmd", "{\"Type\":\"ConfigAck\"}");
                Func<string, string[]> tags = data => JObject.Parse(data)["TagList"].Select(t => t["DeviceId"] + ":" + t["TagName"] + "=" + t["Value"]).ToArray();
                // After ConfigAck, all six tags are sent with their device ID, including the /s
                // items with their current PLC values.
                string[] all = { "Proj_wa:/p/PLC1/bool=1", "Proj_wa:/p/PLC1/int=-5", "Proj_wa:/p/PLC1/real=1.5", "Proj_wa:/p/PLC1/str=scada", "Proj_wa:/s/PLC1/wint=0", "Proj_wa:/s/PLC1/wstr=none" };
                Assert.Equal(all, tags(h.Broker.WaitFor(scada + "data")));
                // Unchanged values are sent again only on a notification.
                h.Broker.Publish(scada + "cmd", "{\"Type\":\"NotificationCommand\"}");
                Assert.Equal(all, tags(h.Broker.WaitFor(scada + "data")));

                h.Broker.Publish(scada + "cmd", "{\"Type\":\"WriteValue\",\"DeviceList\":[{\"Id\":\"Proj_wa\",\"TagList\":[" +
                    "{\"Name\":\"/s/PLC1/wint\",\"Value\":-1234},{\"Name\":\"/s/PLC1/wstr\",\"Value\":\"written\"}]}]}");
                // INT is read back as 2 bytes with ToInt16.
                Assert.True(WaitUntil(() => BitConverter.ToInt16(ReadPlc("Application.TT.wa_wint"), 0) == -1234));
                Assert.True(WaitUntil(() => Text(ReadPlc("Application.TT.wa_wstr")) == "written"));

                // Apply refuses a tag name with a character of #%&(),.= or space, or longer than 21.
                foreach (string bad in new[] { "/p/PLC1/a b", "/p/PLC1/abcdefghijklmn" })
                    h.Ui(f =>
                    {
                        // Row 0 is the BOOL item; both names are refused (a space in one, 22
                        // characters in the other).
                        Ctl<DataGridView>(f.m_WAMQTT, "dataGridViewPub")[SettingWAMQTT.COLUMN_IDX_TOPIC, 0].Value = bad;
                        Click(f, f.m_WAMQTT, "btnApplySym");
                    });
                // One box for each refused Apply.
                Assert.Equal(new[] { SettingWAMQTT.m_DisplayName, SettingWAMQTT.m_DisplayName }, h.Boxes);
                // A refused Apply leaves m_sym as it was.
                Assert.Equal("/p/PLC1/bool", h.Ui(f => f.m_WAMQTT.m_sym[0].sTopic));

                // A notification that arrives while the publish thread is being stopped does not keep
                // it running: the thread is held at the symbol list until both have happened.
                SettingWAMQTT page = h.Ui(f => f.m_WAMQTT);
                System.Threading.Tasks.Task stop;
                // Taken on the test thread with lock, so the release happens on the same thread.
                // StopPublishThread therefore runs on a task, and the notification arrives while
                // the publish thread is blocked.
                lock (page.m_plcsym)
                {
                    System.Threading.Thread.Sleep(1000);
                    stop = System.Threading.Tasks.Task.Run(() => page.StopPublishThread());
                    System.Threading.Thread.Sleep(200);
                    h.Broker.Publish(scada + "cmd", "{\"Type\":\"NotificationCommand\"}");
                    System.Threading.Thread.Sleep(1000);
                }
                // The stop completes within 5 s once the lock is released, despite the
                // notification.
                Assert.True(stop.Wait(5000));
            }
        }

        [Fact]
        public void SparkplugBirthDataAndCommandWriteBack()
        {
            using (var h = new GatewayHarness())
            {
                // {0} takes the Sparkplug message type, for example NBIRTH, NDATA or NCMD.
                const string sp = "spBv1.0/G1/{0}/N1";
                h.Broker.Subscribe("spBv1.0/#");
                AgentConfig cfg = Config();
                cfg.SparkplugCfg = new SparkplugConfiguration { EnSparkplug = true, brokerHostName = "127.0.0.1", brokerPort = h.Broker.Port, clientId = "sp_test", groupID = "G1", edgenodeID = "N1" };
                cfg.Sparkplugplcsym = Items("sp");
                h.WriteConfig(cfg);
                h.Open();

                // Each metric's data type follows its PLC type: both INT items carry 2 and both
                // STRING items carry 12.
                Assert.Equal(new[] { "/p/PLC1/bool:11", "/p/PLC1/int:2", "/p/PLC1/real:9", "/p/PLC1/str:12", "/s/PLC1/wint:2", "/s/PLC1/wstr:12" },
                    Metrics(h.Broker.WaitFor(string.Format(sp, "NBIRTH")), m => m["name"] + ":" + m["dataType"]));
                Assert.Equal(new[] { "/p/PLC1/bool=True", "/p/PLC1/int=12", "/p/PLC1/real=2.5", "/p/PLC1/str=spark", "/s/PLC1/wint=0", "/s/PLC1/wstr=none" },
                    Metrics(h.Broker.WaitFor(string.Format(sp, "NDATA")), Value));
                // Only the value that changed goes out again.
                WritePlc("Application.TT.sp_int", unchecked((uint)-7));
                // Only the changed INT appears in the next NDATA.
                Assert.Equal(new[] { "/p/PLC1/int=-7" }, Metrics(h.Broker.WaitFor(string.Format(sp, "NDATA")), Value));

                // The command names metrics by topic and gives each a data type matching its birth
                // certificate.
                h.Broker.Publish(string.Format(sp, "NCMD"), "{\"metrics\":[{\"name\":\"/s/PLC1/wint\",\"dataType\":2,\"value\":-1234}," +
                    "{\"name\":\"/s/PLC1/wstr\",\"dataType\":12,\"value\":\"written\"}]}");
                Assert.True(WaitUntil(() => BitConverter.ToInt16(ReadPlc("Application.TT.sp_wint"), 0) == -1234));
                Assert.True(WaitUntil(() => Text(ReadPlc("Application.TT.sp_wstr")) == "written"));

                // Apply refuses a topic that is twice in the Publish list.
                h.Ui(f =>
                {
                    // Row 1 is given row 0's topic, so Publish now holds "/p/PLC1/bool" twice.
                    Ctl<DataGridView>(f.m_Sparkplug, "dataGridViewPub")[SettingSparkplug.COLUMN_IDX_TOPIC, 1].Value = "/p/PLC1/bool";
                    Click(f, f.m_Sparkplug, "btnApplySym");
                });
                Assert.Equal(new[] { SettingSparkplug.m_DisplayName }, h.Boxes);
                // The refused Apply leaves item 1 as the INT topic.
                Assert.Equal("/p/PLC1/int", h.Ui(f => f.m_Sparkplug.m_sym[1].sTopic));
            }
        }

        // Add (symbol dialog), Delete and Apply on every page: Apply rebuilds the items by PLC from
        // both grids; the pages differ in the topics Add makes, in whether a topic may be in both
        // grids (only Sparkplug allows it) and in their tag-name rule (WebAccess/SCADA's is tested above).
        [Fact]
        public void SymbolListAddDeleteApplyOnEveryPage()
        {
            using (var h = new GatewayHarness())
            {
                AgentConfig cfg = Config();
                // A second PLC, so the Subscribe items group under PLC2.
                cfg.PLCAry.Add(new PLCConfiguration { PLCName = "PLC2", PLCAddress = "127.0.0.1", UpdateRate = 100 });
                h.WriteConfig(cfg);
                h.Open();
                // For each page: its accessor, its box title, the topics Add makes, whether a
                // topic may be in both grids, and a refused tag name (null skips that check).
                // Sparkplug topics carry the whole symbol path.
                var pages = new (Func<FormMain, UserControl> page, string name, string pub, string sub, bool bothGrids, string badTag)[]
                {
                    (f => f.m_MPlus, SettingMPlus.m_DisplayName, "/p/PLC1/ap_a", "/s/PLC2/ap_b", false, null),
                    (f => f.m_DataHub, SettingDataHub.m_DisplayName, "/p/PLC1/ap_a", "/s/PLC2/ap_b", false, "/p/PLC1/a.b"),
                    (f => f.m_WAMQTT, SettingWAMQTT.m_DisplayName, "/p/PLC1/ap_a", "/s/PLC2/ap_b", false, null),
                    (f => f.m_Sparkplug, SettingSparkplug.m_DisplayName, "/p/PLC1/Application/TT/ap_a", "/s/PLC2/Application/TT/ap_b", true, "/p/[1]"),
                };
                // Waits until Add is enabled on every page before clicking.
                Assert.True(WaitUntil(() => h.Ui(f => pages.All(p => Ctl<Button>(p.page(f), "btnAddSym").Enabled))));
                foreach (var p in pages)
                    h.Ui(f =>
                    {
                        UserControl page = p.page(f);
                        var pub = Ctl<DataGridView>(page, "dataGridViewPub");
                        Add(h, f, page, "tabPub", "PLC1/Application/TT/ap_a", "PLC1/Application/TT/ap_b");
                        Add(h, f, page, "tabSub", "PLC2/Application/TT/ap_b");
                        ShowTab(page, "tabPub");
                        pub.ClearSelection();
                        // Selects row 1, ap_b, which the Delete removes from Publish.
                        pub.Rows[1].Selected = true;
                        Click(f, page, "btnDelSym");
                        Click(f, page, "btnApplySym");

                        var plcsym = Ctl<Dictionary<string, List<PubSubItem>>>(page, "m_plcsym");
                        // Apply groups the items by PLC, and the PLC handles are keyed the same
                        // way.
                        Assert.Equal(new[] { "PLC1", "PLC2" }, plcsym.Keys);
                        Assert.Equal(new[] { "PLC1", "PLC2" }, Ctl<Dictionary<string, uint>>(page, "m_plchandle").Keys);
                        // What is left is one published INT item per PLC, with the topic Add made.
                        Assert.Equal($"True False Application.TT.ap_a {p.pub} INT", string.Join(" ", plcsym["PLC1"].Select(i => $"{i.isPub} {i.isSub} {i.sSymbolName} {i.sTopic} {i.sValueType}")));
                        Assert.Equal($"False True Application.TT.ap_b {p.sub} INT", string.Join(" ", plcsym["PLC2"].Select(i => $"{i.isPub} {i.isSub} {i.sSymbolName} {i.sTopic} {i.sValueType}")));

                        // The published topic in the Subscribe list too.
                        Ctl<DataGridView>(page, "dataGridViewSub")[4, 0].Value = p.pub;
                        Click(f, page, "btnApplySym");
                        // Pages that refuse a topic in both grids show one box and keep their old
                        // subscribed topic in m_sym[1].
                        Assert.Equal(p.bothGrids ? 0 : 1, h.Boxes.Count(b => b == p.name));
                        Assert.Equal(p.bothGrids ? p.pub : p.sub, Ctl<List<PubSubItem>>(page, "m_sym")[1].sTopic);
                        if (p.badTag != null)
                        {
                            // Row 0's topic in Publish is replaced with the page's refused tag
                            // name.
                            pub[4, 0].Value = p.badTag;
                            Click(f, page, "btnApplySym");
                            // Sparkplug has shown no box before this, so this one makes 1;
                            // DataHub, which already has one, reaches 2.
                            Assert.Equal(p.bothGrids ? 1 : 2, h.Boxes.Count(b => b == p.name));
                            Assert.Equal(p.pub, Ctl<List<PubSubItem>>(page, "m_sym")[0].sTopic);
                        }
                    });
                // Boxes total 5: MPlus 1, DataHub 2, WebAccess/SCADA 1 and Sparkplug 1.
                Assert.Equal(5, h.Boxes.Count);
            }
        }
    }
}
