/*
 * Lets the user pick PLC symbols from a checkbox tree and turns the choice into publish/subscribe
 * items handed to the ApplyClick subscriber. The constructor builds a root, PLC, application,
 * program, symbol tree from the given PLC list by splitting each symbol name on dots, and stores
 * the value type in each symbol node's Tag. In single mode, OK walks the checked symbol leaves and
 * makes one item per symbol, with a slash-separated topic and a one-object JSON payload. In
 * multiple mode the user copies checked symbols into the grid with the add button, and OK packs
 * every grid row into one JSON array under the typed topic. The tree event handlers share flags so
 * that a click anywhere on a node toggles it and a shift-click on a check box fills a range of
 * siblings.
 */
using static TelleTra.ClsCommon;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TelleTra
{
    public partial class FormSymbolGroupSel : Form
    {
        /// <summary>
        /// Signature of the OK callback; it receives the list built in toolOK_Click.
        /// </summary>
        public delegate void EventHandler_ApplyClick(List<PubSubItem> sym);
        /// <summary>
        /// Raised once per successful OK, just before the form closes; not raised on Cancel, when
        /// validation fails, or when the tree has no nodes.
        /// </summary>
        public event EventHandler_ApplyClick ApplyClick;
        
        /// <summary>
        /// Result list, recreated at the start of every OK click; AddtoSingleRecursive appends to
        /// it, so it must exist before that walk starts.
        /// </summary>
        List<PubSubItem> topics;
        
        /// <summary>
        /// Caption for this form's message boxes.
        /// </summary>
        public const string m_DisplayName = "MQTT";     // Form name string

        /// <summary>
        /// Indexes into imageList1 in the order its keys are set: 0 all PLCs (also the tree's
        /// default, so the root uses it), 1 PLC, 2 application, 3 program, 4 symbol.
        /// </summary>
        private const int IMAGE_IDX_PLC_ALL = 0;
        private const int IMAGE_IDX_PLC = 1;
        private const int IMAGE_IDX_APPLICATION = 2;
        private const int IMAGE_IDX_PROGRAM = 3;
        private const int IMAGE_IDX_ANALOG_SYMBOL = 4;

        /// <summary>
        /// Mirrors the radio choice for refreshUIControl; starts false to match radioSingleSym
        /// being checked in the designer. toolOK_Click reads the radio buttons directly instead.
        /// </summary>
        bool isMultipleSym = false;


        /// <summary>
        /// PLC list given to the constructor; may be null, which leaves the root node with no
        /// children.
        /// </summary>
        List<SettingPLC> m_PLCAry;

        public FormSymbolGroupSel(List<SettingPLC> PLCAry)
        {
            InitializeComponent();
            // Runs before any radio event, so the multiple-mode controls start disabled.
            refreshUIControl();
            refreshUISize();

            m_PLCAry = PLCAry;
            TreeNode rootNode = treeView1.Nodes[0];
            // Clears the designer's root children so only PLCs from the list appear.
            rootNode.Nodes.Clear();

            //Add PLC AND Symbol to Tree
            if (m_PLCAry != null)
            {
                // BeginUpdate and EndUpdate hold off redrawing while many nodes are added.
                treeView1.BeginUpdate();
                for (int plcIdx = 0; plcIdx < m_PLCAry.Count; plcIdx++)
                {
                    string plcName = m_PLCAry[plcIdx].m_PLCCfg.PLCName;

                    TreeNode plcNode = new TreeNode(plcName);
                    plcNode.SelectedImageIndex = IMAGE_IDX_PLC;
                    plcNode.ImageIndex = IMAGE_IDX_PLC;
                    rootNode.Nodes.Add(plcNode);

                    //Add Symbol to Tree
                    for (int symIdx = 0; symIdx < m_PLCAry[plcIdx].PLCSymbolAry.Length; symIdx++)
                    {
                        string symFullName = m_PLCAry[plcIdx].PLCSymbolAry[symIdx].sSymbolName;
                        // Example: "MAIN.Prog.Motor.Speed" gives application "MAIN", program
                        // "Prog" and symbol "Motor.Speed", the remaining parts re-joined. Names
                        // need at least two parts; with exactly two, the symbol text is empty.
                        string[] symTextAry = symFullName.Split('.');

                        //-------------[Add Node according to name]-------------------
                        string app_Name = symTextAry[0];
                        string pro_Name = symTextAry[1];
                        string sym_Name = String.Join(".", symTextAry, 2, symTextAry.Length - 2);
                        bool isHaveApp = false;
                        // Nodes are created only when no sibling has the same text, so each
                        // application and program text appears once per parent and each search
                        // finds at most one match.
                        for (int appIdx = 0; appIdx < plcNode.Nodes.Count; appIdx++)
                        {

                            if (app_Name == plcNode.Nodes[appIdx].Text)
                            {
                                isHaveApp = true;
                                bool isHavePro = false;
                                for (int proIdx = 0; proIdx < plcNode.Nodes[appIdx].Nodes.Count; proIdx++)
                                {

                                    if (pro_Name == plcNode.Nodes[appIdx].Nodes[proIdx].Text)
                                    {
                                        isHavePro = true;

                                        TreeNode symNode = new TreeNode(sym_Name);
                                        symNode.SelectedImageIndex = IMAGE_IDX_ANALOG_SYMBOL;
                                        symNode.ImageIndex = IMAGE_IDX_ANALOG_SYMBOL;
                                        // Every symbol node gets this Tag; both recursive walks
                                        // call ToString on it, so any symbol node added elsewhere
                                        // needs one too.
                                        symNode.Tag = m_PLCAry[plcIdx].PLCSymbolAry[symIdx].sValueType;

                                        plcNode.Nodes[appIdx].Nodes[proIdx].Nodes.Add(symNode);
                                        break;

                                    }
                                }

                                // The application exists but has no matching program, so the
                                // program is added with this symbol under it.
                                if (!isHavePro)
                                {
                                    TreeNode proNode = new TreeNode(pro_Name);
                                    proNode.SelectedImageIndex = IMAGE_IDX_PROGRAM;
                                    proNode.ImageIndex = IMAGE_IDX_PROGRAM;

                                    TreeNode symNode = new TreeNode(sym_Name);
                                    symNode.SelectedImageIndex = IMAGE_IDX_ANALOG_SYMBOL;
                                    symNode.ImageIndex = IMAGE_IDX_ANALOG_SYMBOL;
                                    symNode.Tag = m_PLCAry[plcIdx].PLCSymbolAry[symIdx].sValueType;

                                    proNode.Nodes.Add(symNode);
                                    plcNode.Nodes[appIdx].Nodes.Add(proNode);
                                }
                            }
                        }

                        // First symbol of a new application: the whole application, program and
                        // symbol chain is created at once, so every application and program node
                        // has at least one symbol leaf.
                        if (!isHaveApp)
                        {
                            TreeNode appNode = new TreeNode(app_Name);
                            appNode.SelectedImageIndex = IMAGE_IDX_APPLICATION;
                            appNode.ImageIndex = IMAGE_IDX_APPLICATION;

                            TreeNode proNode = new TreeNode(pro_Name);
                            proNode.SelectedImageIndex = IMAGE_IDX_PROGRAM;
                            proNode.ImageIndex = IMAGE_IDX_PROGRAM;

                            TreeNode symNode = new TreeNode(sym_Name);
                            symNode.SelectedImageIndex = IMAGE_IDX_ANALOG_SYMBOL;
                            symNode.ImageIndex = IMAGE_IDX_ANALOG_SYMBOL;
                            symNode.Tag = m_PLCAry[plcIdx].PLCSymbolAry[symIdx].sValueType;

                            proNode.Nodes.Add(symNode);
                            appNode.Nodes.Add(proNode);
                            plcNode.Nodes.Add(appNode);
                        }
                        

                    }
                }
                treeView1.EndUpdate();
            }

            // Shown clears isNode_Expand_Collapse, so any expand event from this initial expansion
            // does not swallow the first node click.
            treeView1.ExpandAll();
        }


        #region
        private void toolOK_Click(object sender, EventArgs e)
        {
            topics = new List<PubSubItem>();

            // With no nodes nothing is collected, the event is not raised and the form stays open.
            if (treeView1.Nodes.Count == 0) return;

            //Single     
            if (radioSingleSym.Checked)
            {
                TreeNode rootNode = treeView1.Nodes[0];
                // Walks PLC nodes and hands each application subtree to AddtoSingleRecursive;
                // starting at application level means a PLC with no symbols, itself a leaf, is
                // never taken for a symbol.
                for (int plcIdx = 0; plcIdx < rootNode.GetNodeCount(false); plcIdx++)
                {
                    for (int appIdx = 0; appIdx < rootNode.Nodes[plcIdx].GetNodeCount(false); appIdx++)
                    {
                        TreeNode appNode = rootNode.Nodes[plcIdx].Nodes[appIdx];
                        AddtoSingleRecursive(appNode);
                    }
                }
            }

            //Multiple
            if (radioMultipleSym.Checked)
            {

                // Validation failures return before ApplyClick and Close, so the form stays open
                // for the user to correct the input.
                if (string.IsNullOrEmpty(txtTopic.Text))
                {
                    MessageBox.Show("Topic can not be empty!", m_DisplayName);
                    return;
                }

                // The limit comes from ClsCommon. Only grid rows count, so tree checks not yet
                // copied with the add button are ignored; an empty grid passes and produces the
                // payload [].
                if(dataGridViewSelSym.RowCount > MAX_SYMBOL_COUNT_PER_MQTT_TOPIC)
                {
                    MessageBox.Show("Exceed the upper limit:" + MAX_SYMBOL_COUNT_PER_MQTT_TOPIC.ToString(), m_DisplayName);
                    return;
                }


                string symbols = "";

                List<SymPayloadObject> sympayloadObj = new List<SymPayloadObject>();

                // Column 0 holds the PLC name and column 1 the application.program.symbol name, as
                // written by AddtoTableRecursive.
                for (int rowIdx = 0; rowIdx < dataGridViewSelSym.RowCount; rowIdx++)
                {
                    string plcName = dataGridViewSelSym[0, rowIdx].Value.ToString();
                    string symName = dataGridViewSelSym[1, rowIdx].Value.ToString();

                    string symFullName = plcName + "." + symName;
                    // Example: PLC "PLC1" and symbol "MAIN.Prog.Speed" give SymValue
                    // "%s,PLC1.MAIN.Prog.Speed.value%".
                    string symValue = "%s," + symFullName + ".value%";

                    SymPayloadObject symPayload = new SymPayloadObject()
                    {
                        PLCName = plcName,
                        SymName = symName,
                        SymValue = symValue
                    };
                    sympayloadObj.Add(symPayload);
                }

                // Serializes the whole list as one JSON array; NullValueHandling.Include keeps
                // null properties in the output.
                symbols = JsonConvert.SerializeObject(sympayloadObj, Formatting.None,
                                        new JsonSerializerSettings
                                        {
                                            NullValueHandling = NullValueHandling.Include
                                        });

                // One item carries all rows: the per-symbol fields stay empty and the symbols live
                // only in the payload.
                PubSubItem topic = new PubSubItem()
                {
                    sPLCName = "",
                    sSymbolName = "",
                    isPub = true,
                    isSub = true,
                    sTopic = txtTopic.Text,
                    sValueType = "",
                    sFullSymbolName = "",
                    sPayload = symbols
                };

                topics.Add(topic);
            }

            // The null check skips raising the event when nothing is subscribed; the form closes
            // either way.
            if (ApplyClick != null)
                ApplyClick(topics);

            Close();
        }

        private void toolCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void treeView1_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Copies the node's new state to every descendant. Setting Checked on a child raises
            // AfterCheck for that child as well, so the cascade also starts again from each level.
            if (e.Node.Nodes.Count > 0)
            {
                foreach (TreeNode node in e.Node.Nodes)
                {
                    bool isChecked = e.Node.Checked;
                    node.Checked = isChecked;
                    CheckChildren(node, isChecked);
                }
            }

        }

        /// <summary>
        /// Depth-first: each node's descendants are set before the node itself.
        /// </summary>
        private void CheckChildren(TreeNode rootNode, bool isChecked)
        {
            foreach (TreeNode node in rootNode.Nodes)
            {
                CheckChildren(node, isChecked);
                node.Checked = isChecked;
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {

            // Rebuilds the grid from the current tree checks instead of appending, so unchecked
            // symbols drop out and no row is duplicated; rows removed with Delete come back if
            // their symbol is still checked.
            dataGridViewSelSym.Rows.Clear();

            TreeNode rootNode = treeView1.Nodes[0];

            // Only level-4 nodes (root 0, PLC 1, application 2, program 3, symbol 4) become rows.
            AddtoTableRecursive(rootNode);

            labTotal.Text = "Total symbols: " + dataGridViewSelSym.RowCount.ToString();

            // Red warns that OK will refuse this many rows; btnDelSym_Click repeats the same
            // check.
            if (dataGridViewSelSym.RowCount > MAX_SYMBOL_COUNT_PER_MQTT_TOPIC)
                labTotal.ForeColor = Color.Red;
            else
                labTotal.ForeColor = SystemColors.ControlText;
        }

        /// <summary>
        /// Collects checked symbol leaves below the given node into topics. Leaves reached from an
        /// application node are always symbols three levels below their PLC node, and the parent
        /// chain below relies on that.
        /// </summary>
        private void AddtoSingleRecursive(TreeNode treeNode)
        {
            if (treeNode.Nodes.Count == 0)
            {
                if (treeNode.Checked == true)
                {
                    string plcName = treeNode.Parent.Parent.Parent.Text;
                    // Rebuilds the original application.program.symbol name from the node texts.
                    string symName = treeNode.Parent.Parent.Text + "." + treeNode.Parent.Text + "." + treeNode.Text;


                    PubSubItem topic = new PubSubItem()
                    {
                        sPLCName = plcName,
                        sSymbolName = symName,
                        isPub = true,
                        isSub = true,
                        sValueType = treeNode.Tag.ToString()
                    };

                    topic.sFullSymbolName = topic.sPLCName + "." + topic.sSymbolName;

                    // Example: PLC "PLC1" with symbol "MAIN.Prog.Speed" gives the full name
                    // "PLC1.MAIN.Prog.Speed" and the topic "/p/PLC1/MAIN/Prog/Speed"; dots inside
                    // the symbol part become slashes too.
                    string topicName = "/p/" + topic.sFullSymbolName;
                    topicName = topicName.Replace(".", "/");
                    topic.sTopic = topicName;

                    string payload = ValueToPayload(topic.sPLCName, topic.sSymbolName, "%s," + topic.sFullSymbolName + ".value%");
                    topic.sPayload = payload;

                    topics.Add(topic);
                }
            }
            else
            {

                foreach (TreeNode node in treeNode.Nodes)
                {
                    AddtoSingleRecursive(node);
                }
            }
        }

        private void AddtoTableRecursive(TreeNode treeNode)
        {
            if (treeNode.Nodes.Count == 0)
            {
                // The level check keeps a PLC node with no symbols, which is also a leaf, out of
                // the grid.
                if (treeNode.Level == 4 && treeNode.Checked == true)
                {
                    string plcName = treeNode.Parent.Parent.Parent.Text;
                    string symName = treeNode.Parent.Parent.Text + "." + treeNode.Parent.Text + "." + treeNode.Text;

                    string[] row = { plcName, symName, treeNode.Tag.ToString() };
                    dataGridViewSelSym.Rows.Add(row);
                }
            }
            else
            {

                foreach (TreeNode node in treeNode.Nodes)
                {
                    AddtoTableRecursive(node);
                }

            }
        }

        /// <summary>
        /// Serializes one SymPayloadObject as a single JSON object; the multiple-mode branch of
        /// toolOK_Click builds the same fields into an array.
        /// </summary>
        private string ValueToPayload(string PLCName, string symName, string symValue)
        {
            string strPayload = "";
            SymPayloadObject sympayloadObj = new SymPayloadObject()
            {
                PLCName = PLCName,
                SymName = symName,
                SymValue = symValue
            };
            strPayload = JsonConvert.SerializeObject(sympayloadObj, Formatting.None,
                                        new JsonSerializerSettings
                                        {
                                            NullValueHandling = NullValueHandling.Include
                                        });

            return strPayload;
        }


        /// <summary>
        /// Fires when this button is checked or unchecked; sets the flag and updates which
        /// multiple-mode controls are enabled.
        /// </summary>
        private void radioSingleSym_CheckedChanged(object sender, EventArgs e)
        {
            isMultipleSym = false;
            refreshUIControl();
        }

        private void radioMultipleSym_CheckedChanged(object sender, EventArgs e)
        {
            isMultipleSym = true;
            refreshUIControl();
        }

        /// <summary>
        /// Enables the topic box, add button, delete bar and grid only in multiple mode; the grid's
        /// background color changes with them so the disabled state is visible.
        /// </summary>
        private void refreshUIControl()
        {
            if (isMultipleSym == false)
            {
                txtTopic.Enabled = false;
                btnAdd.Enabled = false;
                panelSelSymTop.Enabled = false;
                dataGridViewSelSym.Enabled = false;
                dataGridViewSelSym.BackgroundColor = SystemColors.Control;
            }
            else
            {
                txtTopic.Enabled = true;
                btnAdd.Enabled = true;
                panelSelSymTop.Enabled = true;
                dataGridViewSelSym.Enabled = true;
                dataGridViewSelSym.BackgroundColor = SystemColors.ButtonHighlight;
            }
        }

        private void panelSymAll_Resize(object sender, EventArgs e)
        {
            refreshUISize();
        }

        /// <summary>
        /// Splits the width left after the 60-pixel middle strip between tree and grid, giving any
        /// odd pixel to the grid. Example: width 835 gives the tree (835-60)/2 = 387 and the grid
        /// 775-387 = 388; the middle fill panel takes what remains after the splitter.
        /// </summary>
        private void refreshUISize()
        {
            int panelSymAllW = panelSymAll.Width;
            int panelMiddleW = 60;

            panelSymTree.Width = (panelSymAllW - panelMiddleW) / 2;
            panelSelectedSym.Width = (panelSymAllW - panelMiddleW) - panelSymTree.Width;

            // Centers the 30-pixel add button vertically in the middle panel.
            btnAdd.Location = new Point(btnAdd.Location.X, panelMiddle.Height / 2 - 15);
        }

        private void btnDelSym_Click(object sender, EventArgs e)
        {
            DataGridView dataGridView = dataGridViewSelSym;



            if (dataGridView.SelectedRows.Count > 0)
            {
                // Removes rows from the last selected one down to the first; each removal shrinks
                // SelectedRows, so going backwards keeps every remaining index valid.
                for (int i = dataGridView.SelectedRows.Count - 1; i < dataGridView.SelectedRows.Count && i >= 0; i--)
                    dataGridView.Rows.Remove(dataGridView.SelectedRows[i]);
            }

            labTotal.Text = "Total symbols: " + dataGridViewSelSym.RowCount.ToString();

            if (dataGridViewSelSym.RowCount > MAX_SYMBOL_COUNT_PER_MQTT_TOPIC)
                labTotal.ForeColor = Color.Red;
            else
                labTotal.ForeColor = SystemColors.ControlText;
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
        }


        /// <summary>
        /// Last node whose check box was clicked; the anchor for a shift-click range.
        /// </summary>
        TreeNode prevNode = null;
        /// <summary>
        /// Set by BeforeCheck when the mouse hits a check box; read and cleared by the next
        /// NodeMouseClick.
        /// </summary>
        bool isNode_BeforeCheck = false;
        /// <summary>
        /// Set by expand and collapse, so NodeMouseClick ignores the click on the plus/minus glyph
        /// that caused it.
        /// </summary>
        bool isNode_Expand_Collapse = false;
        private void treeView1_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
        }

        /// <summary>
        /// Makes a click anywhere on a node toggle it. When BeforeCheck saw no check-box click the
        /// handler flips Checked itself; when the check box was clicked, the control has already
        /// toggled it.
        /// </summary>
        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (isNode_Expand_Collapse)
            {
                isNode_Expand_Collapse = false;
                return;
            }

            bool isChecked = e.Node.Checked;

            if (isNode_BeforeCheck)
            {
                //code process for previous feature ,prevent from user auto check feature not to work
            }
            else
            {
                e.Node.Checked = !isChecked;
            }

            // Shift-click range: applies only to check-box clicks with Shift alone held, a checked
            // anchor and the same parent. Example: anchor at sibling index 5 and a shift-click on
            // index 2 check indices 2 through 5.
            if (isNode_BeforeCheck == true)
            {
                bool isShiftDown = Control.ModifierKeys == Keys.Shift;
                if (isShiftDown == true)
                {
                    if (prevNode != null)
                    {
                        if (prevNode.Checked == true)
                        {
                            if (prevNode.Parent == e.Node.Parent)
                            {
                                int minIdx = Math.Min(prevNode.Index, e.Node.Index);
                                int maxIdx = Math.Max(prevNode.Index, e.Node.Index);
                                for (int i = minIdx; i <= maxIdx; i++)
                                {
                                    e.Node.Parent.Nodes[i].Checked = true;
                                }
                            }
                        }
                    }
                }
                // Only check-box clicks move the anchor.
                prevNode = e.Node;
            }
            // Cleared on every click that gets past the expand check, so a stale flag cannot
            // affect the next click.
            isNode_BeforeCheck = false;
        }

        private void treeView1_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            // Only a mouse click on the check box counts; a keyboard or code change leaves no flag
            // behind for the next label click.
            if (e.Action == TreeViewAction.ByMouse) isNode_BeforeCheck = true;
        }

        private void treeView1_AfterExpand(object sender, TreeViewEventArgs e)
        {
            isNode_Expand_Collapse = true;
        }

        private void treeView1_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            isNode_Expand_Collapse = true;
        }

        private void FormSymbolGroupSel_Shown(object sender, EventArgs e)
        {
            // Clears any flag left by the constructor's ExpandAll, so the first real node click is
            // not ignored.
            isNode_Expand_Collapse = false;
        }
        #endregion
    }
}
