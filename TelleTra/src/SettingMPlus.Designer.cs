namespace TelleTra
{
    partial class SettingMPlus
    {
        /// <summary> 
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Button btnSplit;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Panel panelCfg;
        private System.Windows.Forms.Label labEn;
        private System.Windows.Forms.CheckBox chkEnMPlus;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox txtMplusScadaID;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox txtMplusCredentialKey;
        private System.Windows.Forms.CheckBox ckbMplusSecure;
        private System.Windows.Forms.TextBox txtMplusAPIUrl;
        private System.Windows.Forms.DataGridView dataGridViewPub;
        private System.Windows.Forms.Timer tmMonitor;
        private System.Windows.Forms.Button btnExportSym;
        private System.Windows.Forms.Button btnImportSym;
        private System.Windows.Forms.Button btnDelSym;
        private System.Windows.Forms.Button btnAddSym;
        private System.Windows.Forms.Button btnApplySym;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Pub;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Subscribe;
        private System.Windows.Forms.DataGridViewTextBoxColumn PLCName;
        private System.Windows.Forms.DataGridViewTextBoxColumn name;
        private System.Windows.Forms.DataGridViewTextBoxColumn topic;
        private System.Windows.Forms.DataGridViewTextBoxColumn type;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPub;
        private System.Windows.Forms.TabPage tabSub;
        private System.Windows.Forms.DataGridView dataGridViewSub;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Panel panelEnCfg;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.FlowLayoutPanel panelGW;

        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 元件設計工具產生的程式碼

        /// <summary> 
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.panelCfg = new System.Windows.Forms.Panel();
            this.button5 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.label21 = new System.Windows.Forms.Label();
            this.txtMplusScadaID = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.txtMplusCredentialKey = new System.Windows.Forms.TextBox();
            this.ckbMplusSecure = new System.Windows.Forms.CheckBox();
            this.txtMplusAPIUrl = new System.Windows.Forms.TextBox();
            this.panelEnCfg = new System.Windows.Forms.Panel();
            this.labEn = new System.Windows.Forms.Label();
            this.chkEnMPlus = new System.Windows.Forms.CheckBox();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSplit = new System.Windows.Forms.Button();
            this.panelRight = new System.Windows.Forms.Panel();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPub = new System.Windows.Forms.TabPage();
            this.dataGridViewPub = new System.Windows.Forms.DataGridView();
            this.tabSub = new System.Windows.Forms.TabPage();
            this.dataGridViewSub = new System.Windows.Forms.DataGridView();
            this.btnExportSym = new System.Windows.Forms.Button();
            this.btnImportSym = new System.Windows.Forms.Button();
            this.btnDelSym = new System.Windows.Forms.Button();
            this.btnAddSym = new System.Windows.Forms.Button();
            this.btnApplySym = new System.Windows.Forms.Button();
            this.tmMonitor = new System.Windows.Forms.Timer(this.components);
            this.panelGW = new System.Windows.Forms.FlowLayoutPanel();
            this.Pub = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Subscribe = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.PLCName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.topic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewCheckBoxColumn2 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelLeft.SuspendLayout();
            this.panelCfg.SuspendLayout();
            this.panelEnCfg.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPub.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPub)).BeginInit();
            this.tabSub.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSub)).BeginInit();
            this.panelGW.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.AutoScroll = true;
            this.panelLeft.Controls.Add(this.panelCfg);
            this.panelLeft.Controls.Add(this.panelEnCfg);
            this.panelLeft.Controls.Add(this.panelHeader);
            this.panelLeft.Controls.Add(this.toolStrip2);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(365, 622);
            this.panelLeft.TabIndex = 49;
            // 
            // panelCfg
            // 
            this.panelCfg.Controls.Add(this.button5);
            this.panelCfg.Controls.Add(this.button4);
            this.panelCfg.Controls.Add(this.button3);
            this.panelCfg.Controls.Add(this.button2);
            this.panelCfg.Controls.Add(this.button1);
            this.panelCfg.Controls.Add(this.label21);
            this.panelCfg.Controls.Add(this.txtMplusScadaID);
            this.panelCfg.Controls.Add(this.label23);
            this.panelCfg.Controls.Add(this.label22);
            this.panelCfg.Controls.Add(this.txtMplusCredentialKey);
            this.panelCfg.Controls.Add(this.ckbMplusSecure);
            this.panelCfg.Controls.Add(this.txtMplusAPIUrl);
            this.panelCfg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCfg.Location = new System.Drawing.Point(0, 86);
            this.panelCfg.Name = "panelCfg";
            this.panelCfg.Size = new System.Drawing.Size(365, 536);
            this.panelCfg.TabIndex = 55;
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(85, 332);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(54, 23);
            this.button5.TabIndex = 133;
            this.button5.Text = "update";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Visible = false;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(85, 303);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(54, 23);
            this.button4.TabIndex = 132;
            this.button4.Text = "upload";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Visible = false;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(85, 274);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(76, 23);
            this.button3.TabIndex = 131;
            this.button3.Text = "delete all cfg";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Visible = false;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(85, 241);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(54, 20);
            this.button2.TabIndex = 130;
            this.button2.Text = "disconnect";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Visible = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(85, 215);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(54, 20);
            this.button1.TabIndex = 129;
            this.button1.Text = "connect";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(6, 15);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(45, 12);
            this.label21.TabIndex = 123;
            this.label21.Text = "Node ID";
            // 
            // txtMplusScadaID
            // 
            this.txtMplusScadaID.Location = new System.Drawing.Point(132, 10);
            this.txtMplusScadaID.Name = "txtMplusScadaID";
            this.txtMplusScadaID.Size = new System.Drawing.Size(155, 22);
            this.txtMplusScadaID.TabIndex = 122;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(6, 75);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(82, 12);
            this.label23.TabIndex = 127;
            this.label23.Text = "DCCS API URL";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(6, 45);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(75, 12);
            this.label22.TabIndex = 125;
            this.label22.Text = "Credential Key";
            // 
            // txtMplusCredentialKey
            // 
            this.txtMplusCredentialKey.Location = new System.Drawing.Point(132, 41);
            this.txtMplusCredentialKey.Name = "txtMplusCredentialKey";
            this.txtMplusCredentialKey.Size = new System.Drawing.Size(155, 22);
            this.txtMplusCredentialKey.TabIndex = 124;
            // 
            // ckbMplusSecure
            // 
            this.ckbMplusSecure.AutoSize = true;
            this.ckbMplusSecure.Location = new System.Drawing.Point(6, 105);
            this.ckbMplusSecure.Name = "ckbMplusSecure";
            this.ckbMplusSecure.Size = new System.Drawing.Size(55, 16);
            this.ckbMplusSecure.TabIndex = 128;
            this.ckbMplusSecure.Text = "Secure";
            this.ckbMplusSecure.UseVisualStyleBackColor = true;
            this.ckbMplusSecure.Visible = false;
            // 
            // txtMplusAPIUrl
            // 
            this.txtMplusAPIUrl.Location = new System.Drawing.Point(132, 72);
            this.txtMplusAPIUrl.Name = "txtMplusAPIUrl";
            this.txtMplusAPIUrl.Size = new System.Drawing.Size(155, 22);
            this.txtMplusAPIUrl.TabIndex = 126;
            // 
            // panelEnCfg
            // 
            this.panelEnCfg.Controls.Add(this.labEn);
            this.panelEnCfg.Controls.Add(this.chkEnMPlus);
            this.panelEnCfg.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelEnCfg.Location = new System.Drawing.Point(0, 50);
            this.panelEnCfg.Name = "panelEnCfg";
            this.panelEnCfg.Size = new System.Drawing.Size(365, 36);
            this.panelEnCfg.TabIndex = 133;
            // 
            // labEn
            // 
            this.labEn.AutoSize = true;
            this.labEn.Location = new System.Drawing.Point(6, 18);
            this.labEn.Name = "labEn";
            this.labEn.Size = new System.Drawing.Size(66, 12);
            this.labEn.TabIndex = 100;
            this.labEn.Text = m_DisplayName;
            // 
            // chkEnMPlus
            // 
            this.chkEnMPlus.AutoSize = true;
            this.chkEnMPlus.Location = new System.Drawing.Point(132, 18);
            this.chkEnMPlus.Name = "chkEnMPlus";
            this.chkEnMPlus.Size = new System.Drawing.Size(56, 16);
            this.chkEnMPlus.TabIndex = 99;
            this.chkEnMPlus.Text = "Enable";
            this.chkEnMPlus.UseVisualStyleBackColor = true;
            this.chkEnMPlus.CheckedChanged += new System.EventHandler(this.chkEnMPlus_CheckedChanged);
            // 
            // panelHeader
            // 
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Location = new System.Drawing.Point(0, 25);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(365, 25);
            this.panelHeader.TabIndex = 129;
            this.panelHeader.Visible = false;
            // 
            // toolStrip2
            // 
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripSeparator1});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(365, 25);
            this.toolStrip2.TabIndex = 39;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(120, 22);
            this.toolStripLabel1.Text = "DeviceOn/BI Setting";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // btnSplit
            // 
            this.btnSplit.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnSplit.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnSplit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSplit.Location = new System.Drawing.Point(365, 0);
            this.btnSplit.Name = "btnSplit";
            this.btnSplit.Size = new System.Drawing.Size(15, 622);
            this.btnSplit.TabIndex = 51;
            this.btnSplit.Text = "<";
            this.btnSplit.UseVisualStyleBackColor = true;
            this.btnSplit.Click += new System.EventHandler(this.btnSplit_Click);
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.tabControl);
            this.panelRight.Controls.Add(this.panelGW);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRight.Location = new System.Drawing.Point(380, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(420, 622);
            this.panelRight.TabIndex = 52;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPub);
            this.tabControl.Controls.Add(this.tabSub);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 35);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(420, 587);
            this.tabControl.TabIndex = 44;
            // 
            // tabPub
            // 
            this.tabPub.Controls.Add(this.dataGridViewPub);
            this.tabPub.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tabPub.Location = new System.Drawing.Point(4, 22);
            this.tabPub.Name = "tabPub";
            this.tabPub.Padding = new System.Windows.Forms.Padding(3);
            this.tabPub.Size = new System.Drawing.Size(412, 561);
            this.tabPub.TabIndex = 0;
            this.tabPub.Text = "Publish";
            this.tabPub.UseVisualStyleBackColor = true;
            // 
            // dataGridViewPub
            // 
            this.dataGridViewPub.AllowDrop = true;
            this.dataGridViewPub.AllowUserToAddRows = false;
            this.dataGridViewPub.AllowUserToDeleteRows = false;
            this.dataGridViewPub.AllowUserToResizeRows = false;
            this.dataGridViewPub.BackgroundColor = System.Drawing.SystemColors.ButtonHighlight;
            this.dataGridViewPub.ColumnHeadersHeight = 25;
            this.dataGridViewPub.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Pub,
            this.Subscribe,
            this.PLCName,
            this.name,
            this.topic,
            this.type});
            this.dataGridViewPub.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewPub.Location = new System.Drawing.Point(3, 3);
            this.dataGridViewPub.Name = "dataGridViewPub";
            this.dataGridViewPub.RowHeadersVisible = false;
            this.dataGridViewPub.RowTemplate.Height = 24;
            this.dataGridViewPub.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewPub.Size = new System.Drawing.Size(406, 555);
            this.dataGridViewPub.TabIndex = 40;
            this.dataGridViewPub.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellEndEdit);
            this.dataGridViewPub.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.dataGridViewPub_SortCompare);
            // 
            // tabSub
            // 
            this.tabSub.Controls.Add(this.dataGridViewSub);
            this.tabSub.Location = new System.Drawing.Point(4, 22);
            this.tabSub.Name = "tabSub";
            this.tabSub.Padding = new System.Windows.Forms.Padding(3);
            this.tabSub.Size = new System.Drawing.Size(412, 561);
            this.tabSub.TabIndex = 1;
            this.tabSub.Text = "Subscribe";
            this.tabSub.UseVisualStyleBackColor = true;
            // 
            // dataGridViewSub
            // 
            this.dataGridViewSub.AllowDrop = true;
            this.dataGridViewSub.AllowUserToAddRows = false;
            this.dataGridViewSub.AllowUserToDeleteRows = false;
            this.dataGridViewSub.AllowUserToResizeRows = false;
            this.dataGridViewSub.BackgroundColor = System.Drawing.SystemColors.ButtonHighlight;
            this.dataGridViewSub.ColumnHeadersHeight = 25;
            this.dataGridViewSub.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewCheckBoxColumn1,
            this.dataGridViewCheckBoxColumn2,
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3,
            this.dataGridViewTextBoxColumn4});
            this.dataGridViewSub.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewSub.Location = new System.Drawing.Point(3, 3);
            this.dataGridViewSub.Name = "dataGridViewSub";
            this.dataGridViewSub.RowHeadersVisible = false;
            this.dataGridViewSub.RowTemplate.Height = 24;
            this.dataGridViewSub.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewSub.Size = new System.Drawing.Size(406, 555);
            this.dataGridViewSub.TabIndex = 41;
            this.dataGridViewSub.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellEndEdit);
            this.dataGridViewSub.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.dataGridViewSub_SortCompare);
            // 
            // btnExportSym
            // 
            this.btnExportSym.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnExportSym.Location = new System.Drawing.Point(327, 3);
            this.btnExportSym.Name = "btnExportSym";
            this.btnExportSym.Size = new System.Drawing.Size(75, 25);
            this.btnExportSym.TabIndex = 9;
            this.btnExportSym.Text = "Export";
            this.btnExportSym.UseVisualStyleBackColor = true;
            this.btnExportSym.Click += new System.EventHandler(this.toolExportSym_Click);
            // 
            // btnImportSym
            // 
            this.btnImportSym.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnImportSym.Location = new System.Drawing.Point(246, 3);
            this.btnImportSym.Name = "btnImportSym";
            this.btnImportSym.Size = new System.Drawing.Size(75, 25);
            this.btnImportSym.TabIndex = 8;
            this.btnImportSym.Text = "Import";
            this.btnImportSym.UseVisualStyleBackColor = true;
            this.btnImportSym.Click += new System.EventHandler(this.toolImportSym_Click);
            // 
            // btnDelSym
            // 
            this.btnDelSym.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnDelSym.Location = new System.Drawing.Point(165, 3);
            this.btnDelSym.Name = "btnDelSym";
            this.btnDelSym.Size = new System.Drawing.Size(75, 25);
            this.btnDelSym.TabIndex = 7;
            this.btnDelSym.Text = "Delete";
            this.btnDelSym.UseVisualStyleBackColor = true;
            this.btnDelSym.Click += new System.EventHandler(this.toolDelSym_Click);
            // 
            // btnAddSym
            // 
            this.btnAddSym.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnAddSym.Location = new System.Drawing.Point(84, 3);
            this.btnAddSym.Name = "btnAddSym";
            this.btnAddSym.Size = new System.Drawing.Size(75, 25);
            this.btnAddSym.TabIndex = 6;
            this.btnAddSym.Text = "Add";
            this.btnAddSym.UseVisualStyleBackColor = true;
            this.btnAddSym.Click += new System.EventHandler(this.toolAddSym_Click);
            // 
            // btnApplySym
            // 
            this.btnApplySym.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnApplySym.Location = new System.Drawing.Point(3, 3);
            this.btnApplySym.Name = "btnApplySym";
            this.btnApplySym.Size = new System.Drawing.Size(75, 25);
            this.btnApplySym.TabIndex = 5;
            this.btnApplySym.Text = "Apply";
            this.btnApplySym.UseVisualStyleBackColor = true;
            this.btnApplySym.Click += new System.EventHandler(this.toolApplySym_Click);
            // 
            // tmMonitor
            // 
            this.tmMonitor.Enabled = true;
            this.tmMonitor.Interval = PUBLISH_TASK_INTERVAL;
            this.tmMonitor.Tick += new System.EventHandler(this.tmMonitor_Tick);
            // 
            // panelGW
            // 
            this.panelGW.Controls.Add(this.btnApplySym);
            this.panelGW.Controls.Add(this.btnAddSym);
            this.panelGW.Controls.Add(this.btnDelSym);
            this.panelGW.Controls.Add(this.btnImportSym);
            this.panelGW.Controls.Add(this.btnExportSym);
            this.panelGW.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelGW.Location = new System.Drawing.Point(0, 0);
            this.panelGW.Name = "panelGW";
            this.panelGW.Size = new System.Drawing.Size(420, 35);
            this.panelGW.TabIndex = 45;
            // 
            // Pub
            // 
            this.Pub.FalseValue = "False";
            this.Pub.Frozen = true;
            this.Pub.HeaderText = "Pub";
            this.Pub.Name = "Pub";
            this.Pub.TrueValue = "True";
            this.Pub.Visible = false;
            this.Pub.Width = 25;
            // 
            // Subscribe
            // 
            this.Subscribe.FalseValue = "False";
            this.Subscribe.Frozen = true;
            this.Subscribe.HeaderText = "Sub";
            this.Subscribe.Name = "Subscribe";
            this.Subscribe.TrueValue = "True";
            this.Subscribe.Visible = false;
            this.Subscribe.Width = 25;
            // 
            // PLCName
            // 
            this.PLCName.HeaderText = "PLC Name";
            this.PLCName.Name = "PLCName";
            // 
            // name
            // 
            this.name.HeaderText = "Sym Name";
            this.name.Name = "name";
            this.name.Width = 200;
            // 
            // topic
            // 
            this.topic.HeaderText = "Tag Name";
            this.topic.Name = "topic";
            this.topic.Width = 200;
            // 
            // type
            // 
            this.type.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.type.HeaderText = "Type";
            this.type.Name = "type";
            this.type.ReadOnly = true;
            // 
            // dataGridViewCheckBoxColumn1
            // 
            this.dataGridViewCheckBoxColumn1.FalseValue = "False";
            this.dataGridViewCheckBoxColumn1.Frozen = true;
            this.dataGridViewCheckBoxColumn1.HeaderText = "Pub";
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            this.dataGridViewCheckBoxColumn1.TrueValue = "True";
            this.dataGridViewCheckBoxColumn1.Visible = false;
            this.dataGridViewCheckBoxColumn1.Width = 25;
            // 
            // dataGridViewCheckBoxColumn2
            // 
            this.dataGridViewCheckBoxColumn2.FalseValue = "False";
            this.dataGridViewCheckBoxColumn2.Frozen = true;
            this.dataGridViewCheckBoxColumn2.HeaderText = "Sub";
            this.dataGridViewCheckBoxColumn2.Name = "dataGridViewCheckBoxColumn2";
            this.dataGridViewCheckBoxColumn2.TrueValue = "True";
            this.dataGridViewCheckBoxColumn2.Visible = false;
            this.dataGridViewCheckBoxColumn2.Width = 25;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "PLC Name";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Sym Name";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 200;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.HeaderText = "Tag Name";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Width = 200;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn4.HeaderText = "Type";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            // 
            // SettingMPlus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.btnSplit);
            this.Controls.Add(this.panelLeft);
            this.Name = "SettingMPlus";
            this.Size = new System.Drawing.Size(800, 622);
            this.panelLeft.ResumeLayout(false);
            this.panelLeft.PerformLayout();
            this.panelCfg.ResumeLayout(false);
            this.panelCfg.PerformLayout();
            this.panelEnCfg.ResumeLayout(false);
            this.panelEnCfg.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.panelRight.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabPub.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPub)).EndInit();
            this.tabSub.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSub)).EndInit();
            this.panelGW.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
