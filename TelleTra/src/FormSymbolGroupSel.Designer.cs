namespace TelleTra
{
    partial class FormSymbolGroupSel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSymbolGroupSel));
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Symbol List");
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolOK = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolCancel = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.panelSymTree = new System.Windows.Forms.Panel();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panelCfg = new System.Windows.Forms.Panel();
            this.labTopicMode = new System.Windows.Forms.Label();
            this.radioSingleSym = new System.Windows.Forms.RadioButton();
            this.radioMultipleSym = new System.Windows.Forms.RadioButton();
            this.labTopic = new System.Windows.Forms.Label();
            this.txtTopic = new System.Windows.Forms.TextBox();
            this.panelSelectedSym = new System.Windows.Forms.Panel();
            this.dataGridViewSelSym = new System.Windows.Forms.DataGridView();
            this.PLCName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelSelSymTop = new System.Windows.Forms.Panel();
            this.labTotal = new System.Windows.Forms.Label();
            this.btnDelSym = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.panelSymAll = new System.Windows.Forms.Panel();
            this.panelMiddle = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.toolStrip1.SuspendLayout();
            this.panelSymTree.SuspendLayout();
            this.panelCfg.SuspendLayout();
            this.panelSelectedSym.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSelSym)).BeginInit();
            this.panelSelSymTop.SuspendLayout();
            this.panelSymAll.SuspendLayout();
            this.panelMiddle.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.AutoSize = false;
            this.toolStrip1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolOK,
            this.toolStripSeparator5,
            this.toolCancel,
            this.toolStripSeparator1});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(834, 40);
            this.toolStrip1.TabIndex = 40;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolOK
            // 
            this.toolOK.Image = ((System.Drawing.Image)(resources.GetObject("toolOK.Image")));
            this.toolOK.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolOK.Name = "toolOK";
            this.toolOK.Size = new System.Drawing.Size(44, 37);
            this.toolOK.Text = "OK";
            this.toolOK.Click += new System.EventHandler(this.toolOK_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 40);
            // 
            // toolCancel
            // 
            this.toolCancel.Image = ((System.Drawing.Image)(resources.GetObject("toolCancel.Image")));
            this.toolCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolCancel.Name = "toolCancel";
            this.toolCancel.Size = new System.Drawing.Size(65, 37);
            this.toolCancel.Text = "Cancel";
            this.toolCancel.Click += new System.EventHandler(this.toolCancel_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 40);
            // 
            // panelSymTree
            // 
            this.panelSymTree.Controls.Add(this.treeView1);
            this.panelSymTree.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelSymTree.Location = new System.Drawing.Point(0, 0);
            this.panelSymTree.Name = "panelSymTree";
            this.panelSymTree.Size = new System.Drawing.Size(401, 527);
            this.panelSymTree.TabIndex = 41;
            // 
            // treeView1
            // 
            this.treeView1.CheckBoxes = true;
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.ImageIndex = 0;
            this.treeView1.ImageList = this.imageList1;
            this.treeView1.Location = new System.Drawing.Point(0, 0);
            this.treeView1.Name = "treeView1";
            treeNode3.Name = "NodeRoot";
            treeNode3.Text = "Symbol List";
            this.treeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode3});
            this.treeView1.SelectedImageIndex = 0;
            this.treeView1.ShowNodeToolTips = true;
            this.treeView1.Size = new System.Drawing.Size(401, 527);
            this.treeView1.TabIndex = 0;
            this.treeView1.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCheck);
            this.treeView1.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCheck);
            this.treeView1.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCollapse);
            this.treeView1.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterExpand);
            this.treeView1.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeSelect);
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            this.treeView1.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseClick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "PLCALL");
            this.imageList1.Images.SetKeyName(1, "PLC");
            this.imageList1.Images.SetKeyName(2, "Application");
            this.imageList1.Images.SetKeyName(3, "Program");
            this.imageList1.Images.SetKeyName(4, "Symbol");
            // 
            // panelCfg
            // 
            this.panelCfg.Controls.Add(this.labTopicMode);
            this.panelCfg.Controls.Add(this.radioSingleSym);
            this.panelCfg.Controls.Add(this.radioMultipleSym);
            this.panelCfg.Controls.Add(this.labTopic);
            this.panelCfg.Controls.Add(this.txtTopic);
            this.panelCfg.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCfg.Location = new System.Drawing.Point(0, 40);
            this.panelCfg.Name = "panelCfg";
            this.panelCfg.Size = new System.Drawing.Size(834, 94);
            this.panelCfg.TabIndex = 56;
            // 
            // labTopicMode
            // 
            this.labTopicMode.AutoSize = true;
            this.labTopicMode.Location = new System.Drawing.Point(6, 10);
            this.labTopicMode.Name = "labTopicMode";
            this.labTopicMode.Size = new System.Drawing.Size(62, 12);
            this.labTopicMode.TabIndex = 126;
            this.labTopicMode.Text = "Topic Mode";
            // 
            // radioSingleSym
            // 
            this.radioSingleSym.AutoSize = true;
            this.radioSingleSym.Checked = true;
            this.radioSingleSym.Location = new System.Drawing.Point(157, 10);
            this.radioSingleSym.Name = "radioSingleSym";
            this.radioSingleSym.Size = new System.Drawing.Size(135, 16);
            this.radioSingleSym.TabIndex = 125;
            this.radioSingleSym.TabStop = true;
            this.radioSingleSym.Text = "Single symbol to a topic";
            this.radioSingleSym.UseVisualStyleBackColor = true;
            this.radioSingleSym.CheckedChanged += new System.EventHandler(this.radioSingleSym_CheckedChanged);
            // 
            // radioMultipleSym
            // 
            this.radioMultipleSym.AutoSize = true;
            this.radioMultipleSym.Location = new System.Drawing.Point(157, 32);
            this.radioMultipleSym.Name = "radioMultipleSym";
            this.radioMultipleSym.Size = new System.Drawing.Size(149, 16);
            this.radioMultipleSym.TabIndex = 124;
            this.radioMultipleSym.Text = "Multiple symbols to a topic";
            this.radioMultipleSym.UseVisualStyleBackColor = true;
            this.radioMultipleSym.CheckedChanged += new System.EventHandler(this.radioMultipleSym_CheckedChanged);
            // 
            // labTopic
            // 
            this.labTopic.AutoSize = true;
            this.labTopic.Location = new System.Drawing.Point(6, 63);
            this.labTopic.Name = "labTopic";
            this.labTopic.Size = new System.Drawing.Size(32, 12);
            this.labTopic.TabIndex = 123;
            this.labTopic.Text = "Topic";
            // 
            // txtTopic
            // 
            this.txtTopic.Location = new System.Drawing.Point(157, 60);
            this.txtTopic.Name = "txtTopic";
            this.txtTopic.Size = new System.Drawing.Size(180, 22);
            this.txtTopic.TabIndex = 122;
            // 
            // panelSelectedSym
            // 
            this.panelSelectedSym.Controls.Add(this.dataGridViewSelSym);
            this.panelSelectedSym.Controls.Add(this.panelSelSymTop);
            this.panelSelectedSym.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelSelectedSym.Location = new System.Drawing.Point(464, 0);
            this.panelSelectedSym.Name = "panelSelectedSym";
            this.panelSelectedSym.Size = new System.Drawing.Size(370, 527);
            this.panelSelectedSym.TabIndex = 57;
            // 
            // dataGridViewSelSym
            // 
            this.dataGridViewSelSym.AllowDrop = true;
            this.dataGridViewSelSym.AllowUserToAddRows = false;
            this.dataGridViewSelSym.AllowUserToDeleteRows = false;
            this.dataGridViewSelSym.AllowUserToResizeRows = false;
            this.dataGridViewSelSym.BackgroundColor = System.Drawing.SystemColors.ButtonHighlight;
            this.dataGridViewSelSym.ColumnHeadersHeight = 25;
            this.dataGridViewSelSym.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.PLCName,
            this.name,
            this.type});
            this.dataGridViewSelSym.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewSelSym.Location = new System.Drawing.Point(0, 25);
            this.dataGridViewSelSym.Name = "dataGridViewSelSym";
            this.dataGridViewSelSym.RowHeadersVisible = false;
            this.dataGridViewSelSym.RowTemplate.Height = 24;
            this.dataGridViewSelSym.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewSelSym.Size = new System.Drawing.Size(370, 502);
            this.dataGridViewSelSym.TabIndex = 45;
            // 
            // PLCName
            // 
            this.PLCName.HeaderText = "PLC Name";
            this.PLCName.Name = "PLCName";
            this.PLCName.ReadOnly = true;
            // 
            // name
            // 
            this.name.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.name.HeaderText = "Sym Name";
            this.name.Name = "name";
            this.name.ReadOnly = true;
            // 
            // type
            // 
            this.type.HeaderText = "Type";
            this.type.Name = "type";
            this.type.ReadOnly = true;
            this.type.Width = 80;
            // 
            // panelSelSymTop
            // 
            this.panelSelSymTop.Controls.Add(this.labTotal);
            this.panelSelSymTop.Controls.Add(this.btnDelSym);
            this.panelSelSymTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSelSymTop.Location = new System.Drawing.Point(0, 0);
            this.panelSelSymTop.Name = "panelSelSymTop";
            this.panelSelSymTop.Size = new System.Drawing.Size(370, 25);
            this.panelSelSymTop.TabIndex = 44;
            // 
            // labTotal
            // 
            this.labTotal.AutoSize = true;
            this.labTotal.Location = new System.Drawing.Point(81, 6);
            this.labTotal.Name = "labTotal";
            this.labTotal.Size = new System.Drawing.Size(0, 12);
            this.labTotal.TabIndex = 127;
            // 
            // btnDelSym
            // 
            this.btnDelSym.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnDelSym.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnDelSym.Location = new System.Drawing.Point(0, 0);
            this.btnDelSym.Name = "btnDelSym";
            this.btnDelSym.Size = new System.Drawing.Size(75, 25);
            this.btnDelSym.TabIndex = 7;
            this.btnDelSym.Text = "Delete";
            this.btnDelSym.UseVisualStyleBackColor = true;
            this.btnDelSym.Click += new System.EventHandler(this.btnDelSym_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
            this.btnAdd.Location = new System.Drawing.Point(15, 259);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(30, 30);
            this.btnAdd.TabIndex = 58;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // panelSymAll
            // 
            this.panelSymAll.Controls.Add(this.panelMiddle);
            this.panelSymAll.Controls.Add(this.splitter1);
            this.panelSymAll.Controls.Add(this.panelSelectedSym);
            this.panelSymAll.Controls.Add(this.panelSymTree);
            this.panelSymAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSymAll.Location = new System.Drawing.Point(0, 134);
            this.panelSymAll.Name = "panelSymAll";
            this.panelSymAll.Size = new System.Drawing.Size(834, 527);
            this.panelSymAll.TabIndex = 59;
            this.panelSymAll.Resize += new System.EventHandler(this.panelSymAll_Resize);
            // 
            // panelMiddle
            // 
            this.panelMiddle.Controls.Add(this.btnAdd);
            this.panelMiddle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMiddle.Location = new System.Drawing.Point(404, 0);
            this.panelMiddle.Name = "panelMiddle";
            this.panelMiddle.Size = new System.Drawing.Size(60, 527);
            this.panelMiddle.TabIndex = 59;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(401, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 527);
            this.splitter1.TabIndex = 58;
            this.splitter1.TabStop = false;
            // 
            // FormSymbolGroupSel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(834, 661);
            this.Controls.Add(this.panelSymAll);
            this.Controls.Add(this.panelCfg);
            this.Controls.Add(this.toolStrip1);
            this.MinimizeBox = false;
            this.Name = "FormSymbolGroupSel";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Symbol to Topic";
            this.Shown += new System.EventHandler(this.FormSymbolGroupSel_Shown);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panelSymTree.ResumeLayout(false);
            this.panelCfg.ResumeLayout(false);
            this.panelCfg.PerformLayout();
            this.panelSelectedSym.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSelSym)).EndInit();
            this.panelSelSymTop.ResumeLayout(false);
            this.panelSelSymTop.PerformLayout();
            this.panelSymAll.ResumeLayout(false);
            this.panelMiddle.ResumeLayout(false);
            this.ResumeLayout(false);

        }



        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolOK;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton toolCancel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Panel panelSymTree;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.Panel panelCfg;
        private System.Windows.Forms.Label labTopic;
        private System.Windows.Forms.TextBox txtTopic;
        private System.Windows.Forms.Label labTopicMode;
        private System.Windows.Forms.RadioButton radioSingleSym;
        private System.Windows.Forms.RadioButton radioMultipleSym;
        private System.Windows.Forms.Panel panelSelectedSym;
        private System.Windows.Forms.Panel panelSelSymTop;
        private System.Windows.Forms.Button btnDelSym;
        private System.Windows.Forms.DataGridView dataGridViewSelSym;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Panel panelSymAll;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel panelMiddle;
        private System.Windows.Forms.DataGridViewTextBoxColumn PLCName;
        private System.Windows.Forms.DataGridViewTextBoxColumn name;
        private System.Windows.Forms.DataGridViewTextBoxColumn type;
        private System.Windows.Forms.Label labTotal;
        private System.Windows.Forms.ImageList imageList1;
    }
}
