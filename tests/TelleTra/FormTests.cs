/*
 * Opens TelleTra's forms in-process and works them through their private controls, which Ctl
 * fetches by field name. It checks tab pages, log rows, the edit-topic callback and what the
 * symbol selection dialog hands back. ClickClosingMessageBoxes lets a click that opens a modal box
 * finish by closing that box from a UI timer. PlcList builds one SettingPLC named PLC1 whose
 * symbol array is replaced by the given names, all typed INT.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json;
using TelleTra;
using Xunit;
using static TelleTra.ClsCommon;
using static Tests.TelleTra.Gateway.GatewayHarness;

namespace Tests.TelleTra
{
    // Drives the forms through their own controls; runs under Xvfb (xvfb-run).
    public class FormTests
    {

        // Runs click while a UI timer closes any modal box it opens; returns how many were closed.
        static int ClickClosingMessageBoxes(Action click)
        {
            // A WinForms Timer ticks on the UI thread's message loop, which a modal box keeps
            // running. So Tick can close the box while click is still blocked inside it, and click
            // then returns.
            int closed = 0;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) { closed++; f.Close(); }
            };
            timer.Start();
            click();
            timer.Dispose();
            return closed;
        }

        static List<SettingPLC> PlcList(params string[] symbols)
        {
            // cfg is passed by ref, as the SettingPLC constructor requires.
            var cfg = new PLCConfiguration { PLCName = "PLC1" };
            var plc = new SettingPLC(new DataGridView(), ref cfg);
            plc.PLCSymbolAry = symbols.Select(s => new PubSubItem { sPLCName = "PLC1", sSymbolName = s, sValueType = "INT" }).ToArray();
            return new List<SettingPLC> { plc };
        }

        [Fact]
        public void FormMainOpensWithItsPagesAndLog()
        {
            // A random relative file name, which normally names no existing configuration file.
            using (var form = new FormMain { m_CfgFile = System.IO.Path.GetRandomFileName() })
            {
                form.Show();
                var tabs = Ctl<TabControl>(form, "tabControl");
                Assert.Equal(new[] { NAME_DEVICE_ON_BI, NAME_WISEPAAS_DATAHUB, NAME_WAMQTT, NAME_SPARKPLUG },
                    tabs.TabPages.Cast<TabPage>().Select(t => t.Text));
                Assert.IsType<SettingSparkplug>(tabs.TabPages[3].Controls[0]);

                // Adding a PLC appends a fifth tab after the four fixed pages. Its control is the
                // same SettingPLC object as m_PLCAry[0].
                Ctl<ToolStripButton>(form, "toolAddPLC").PerformClick();
                Assert.Equal("PLC1", tabs.TabPages[4].Text);
                Assert.Same(form.m_PLCAry[0], tabs.TabPages[4].Controls[0]);

                // Applying on the DeviceOn/BI page adds a log row, and its message is in column 1
                // of row 0.
                Ctl<Button>(form.m_MPlus, "btnApplySym").PerformClick();
                var log = Ctl<DataGridView>(form, "dataGridViewLog");
                Assert.Equal("[DeviceOn/BI] Publish / Subscribe list changed.", log[1, 0].Value);

                // With the PLC page selected, removing it empties m_PLCAry and leaves only the
                // four fixed pages.
                tabs.SelectedIndex = 4;
                Ctl<ToolStripButton>(form, "toolRemovePLC").PerformClick();
                Assert.Empty(form.m_PLCAry);
                Assert.Equal(4, tabs.TabCount);
            }
        }

        [Fact]
        public void FormEditTopicHandsBackOnOkOnly()
        {
            var got = new List<string>();
            // OK passes the edited topic and payload to ApplyClick and disposes the form. Cancel
            // disposes it without raising ApplyClick, so got keeps its single entry.
            var form = new FormEditTopic("/t", "{}");
            form.ApplyClick += (t, p) => got.Add(t + "|" + p);
            form.Show();
            Assert.NotNull(Ctl<ToolStripButton>(form, "toolOK").Image);
            Ctl<RichTextBox>(form, "txtTopic").Text = "/t2";
            Ctl<RichTextBox>(form, "txtPayload").Text = "{\"a\":1}";
            Ctl<ToolStripButton>(form, "toolOK").PerformClick();
            Assert.Equal(new[] { "/t2|{\"a\":1}" }, got);
            Assert.True(form.IsDisposed);

            form = new FormEditTopic("/t", "{}");
            form.ApplyClick += (t, p) => got.Add(t);
            form.Show();
            Ctl<ToolStripButton>(form, "toolCancel").PerformClick();
            Assert.Single(got);
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void FormSymbolGroupSelSingleModeHandsBackCheckedSymbols()
        {
            List<PubSubItem> got = null;
            // The tree is built as root, then PLC, then one level per dot-separated part of the
            // symbol name. So App.Prog.a sits under App and then Prog.
            var form = new FormSymbolGroupSel(PlcList("App.Prog.a", "App.Prog.b", "App.Prog2.c"));
            form.ApplyClick += s => got = s;
            form.Show();
            var tree = Ctl<TreeView>(form, "treeView1");
            TreeNode plc = tree.Nodes[0].Nodes[0];
            Assert.Equal("PLC1", plc.Text);
            Assert.Equal(new[] { "Prog", "Prog2" }, plc.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(new[] { "a", "b" }, plc.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.NotNull(Ctl<Button>(form, "btnAdd").Image);

            plc.Nodes[0].Nodes[1].Checked = true;      // the program node checks its symbol
            plc.Nodes[0].Nodes[0].Nodes[1].Checked = true;
            Ctl<ToolStripButton>(form, "toolOK").PerformClick();

            // Results come in tree order. The topic is "/p/PLC1/" followed by the symbol name with
            // dots turned into slashes. The payload's Value holds a %s,PLC1.<symbol>.value%
            // placeholder.
            Assert.Equal(new[] { "App.Prog.b", "App.Prog2.c" }, got.Select(s => s.sSymbolName));
            Assert.Equal("/p/PLC1/App/Prog/b", got[0].sTopic);
            Assert.Equal("{\"PLC\":\"PLC1\",\"Sym\":\"App.Prog.b\",\"Value\":\"%s,PLC1.App.Prog.b.value%\"}", got[0].sPayload);
            Assert.Equal("INT", got[0].sValueType);
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void FormSymbolGroupSelMultipleModeBuildsOneTopicUpTo300Symbols()
        {
            List<PubSubItem> got = null;
            // In multiple mode, checking the root selects all 301 symbols, and Add lists them in
            // the grid.
            var form = new FormSymbolGroupSel(PlcList(Enumerable.Range(0, 301).Select(i => "App.Prog.s" + i).ToArray()));
            form.ApplyClick += s => got = s;
            form.Show();
            var tree = Ctl<TreeView>(form, "treeView1");
            var ok = Ctl<ToolStripButton>(form, "toolOK");
            var add = Ctl<Button>(form, "btnAdd");
            Ctl<RadioButton>(form, "radioMultipleSym").Checked = true;
            tree.Nodes[0].Checked = true;
            add.PerformClick();
            Assert.Equal(301, Ctl<DataGridView>(form, "dataGridViewSelSym").RowCount);

            // OK is refused, each time with one message box and no ApplyClick, first for the empty
            // topic and then for more than 300 symbols.
            Assert.Equal(1, ClickClosingMessageBoxes(ok.PerformClick));          // empty topic
            Ctl<TextBox>(form, "txtTopic").Text = "/group";
            Assert.Equal(1, ClickClosingMessageBoxes(ok.PerformClick));          // more than 300
            Assert.Null(got);

            // s300 is unchecked through the path root, PLC1, App, Prog, s300. After Add, OK gives
            // a single item with an empty sSymbolName, whose payload is a JSON array of the 300
            // symbols in order.
            tree.Nodes[0].Nodes[0].Nodes[0].Nodes[0].Nodes[300].Checked = false;
            add.PerformClick();
            ok.PerformClick();
            var item = Assert.Single(got);
            Assert.Equal("/group", item.sTopic);
            Assert.Equal("", item.sSymbolName);
            var payload = JsonConvert.DeserializeObject<List<SymPayloadObject>>(item.sPayload);
            Assert.Equal(300, payload.Count);
            Assert.Equal("App.Prog.s299", payload[299].SymName);
            Assert.Equal("%s,PLC1.App.Prog.s0.value%", payload[0].SymValue);
        }
    }
}
