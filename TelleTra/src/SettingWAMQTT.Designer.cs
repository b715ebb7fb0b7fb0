namespace TelleTra
{
    partial class SettingWAMQTT
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.panelCfg = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.chkSecurityEn = new System.Windows.Forms.CheckBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.numPort = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.numBrokerPort = new System.Windows.Forms.NumericUpDown();
            this.txtBrokerIP = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.txtProjectName = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.txtNodeName = new System.Windows.Forms.TextBox();
            this.panelEnCfg = new System.Windows.Forms.Panel();
            this.labEn = new System.Windows.Forms.Label();
            this.chkEnWAMQTT = new System.Windows.Forms.CheckBox();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSplit = new System.Windows.Forms.Button();
            this.panelRight = new System.Windows.Forms.Panel();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPub = new System.Windows.Forms.TabPage();
            this.dataGridViewPub = new System.Windows.Forms.DataGridView();
            this.Pub = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Subscribe = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.PLCName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.topic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabSub = new System.Windows.Forms.TabPage();
            this.dataGridViewSub = new System.Windows.Forms.DataGridView();
            this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewCheckBoxColumn2 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelGW = new System.Windows.Forms.FlowLayoutPanel();
            this.btnApplySym = new System.Windows.Forms.Button();
            this.btnAddSym = new System.Windows.Forms.Button();
            this.btnDelSym = new System.Windows.Forms.Button();
            this.btnImportSym = new System.Windows.Forms.Button();
            this.btnExportSym = new System.Windows.Forms.Button();
            this.tmMonitor = new System.Windows.Forms.Timer(this.components);
            this.panelLeft.SuspendLayout();
            this.panelCfg.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBrokerPort)).BeginInit();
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
            this.panelLeft.Size = new System.Drawing.Size(365, 500);
            this.panelLeft.TabIndex = 50;
            // 
            // panelCfg
            // 
            this.panelCfg.Controls.Add(this.label10);
            this.panelCfg.Controls.Add(this.chkSecurityEn);
            this.panelCfg.Controls.Add(this.txtPassword);
            this.panelCfg.Controls.Add(this.txtUserName);
            this.panelCfg.Controls.Add(this.label5);
            this.panelCfg.Controls.Add(this.label12);
            this.panelCfg.Controls.Add(this.label4);
            this.panelCfg.Controls.Add(this.numPort);
            this.panelCfg.Controls.Add(this.label1);
            this.panelCfg.Controls.Add(this.label2);
            this.panelCfg.Controls.Add(this.numBrokerPort);
            this.panelCfg.Controls.Add(this.txtBrokerIP);
            this.panelCfg.Controls.Add(this.label21);
            this.panelCfg.Controls.Add(this.txtProjectName);
            this.panelCfg.Controls.Add(this.label22);
            this.panelCfg.Controls.Add(this.txtNodeName);
            this.panelCfg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCfg.Location = new System.Drawing.Point(0, 86);
            this.panelCfg.Name = "panelCfg";
            this.panelCfg.Size = new System.Drawing.Size(365, 414);
            this.panelCfg.TabIndex = 55;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(6, 222);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(81, 12);
            this.label10.TabIndex = 142;
            this.label10.Text = "SSL/TLS Secure";
            this.label10.Visible = false;
            // 
            // chkSecurityEn
            // 
            this.chkSecurityEn.AutoSize = true;
            this.chkSecurityEn.Location = new System.Drawing.Point(132, 217);
            this.chkSecurityEn.Name = "chkSecurityEn";
            this.chkSecurityEn.Size = new System.Drawing.Size(56, 16);
            this.chkSecurityEn.TabIndex = 141;
            this.chkSecurityEn.Text = "Enable";
            this.chkSecurityEn.UseVisualStyleBackColor = true;
            this.chkSecurityEn.Visible = false;
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(132, 182);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(160, 22);
            this.txtPassword.TabIndex = 140;
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(132, 152);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(160, 22);
            this.txtUserName.TabIndex = 138;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 192);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(48, 12);
            this.label5.TabIndex = 139;
            this.label5.Text = "Password";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(6, 162);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(51, 12);
            this.label12.TabIndex = 137;
            this.label12.Text = "Username";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 72);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(24, 12);
            this.label4.TabIndex = 134;
            this.label4.Text = "Port";
            // 
            // numPort
            // 
            this.numPort.Location = new System.Drawing.Point(132, 62);
            this.numPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numPort.Name = "numPort";
            this.numPort.Size = new System.Drawing.Size(66, 22);
            this.numPort.TabIndex = 135;
            this.numPort.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 102);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(113, 12);
            this.label1.TabIndex = 128;
            this.label1.Text = "MQTT Broker Address";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 132);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(95, 12);
            this.label2.TabIndex = 130;
            this.label2.Text = "MQTT Broker Port";
            // 
            // numBrokerPort
            // 
            this.numBrokerPort.Location = new System.Drawing.Point(132, 122);
            this.numBrokerPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numBrokerPort.Name = "numBrokerPort";
            this.numBrokerPort.Size = new System.Drawing.Size(66, 22);
            this.numBrokerPort.TabIndex = 131;
            this.numBrokerPort.Value = new decimal(new int[] {
            1883,
            0,
            0,
            0});
            // 
            // txtBrokerIP
            // 
            this.txtBrokerIP.Location = new System.Drawing.Point(132, 92);
            this.txtBrokerIP.Name = "txtBrokerIP";
            this.txtBrokerIP.Size = new System.Drawing.Size(160, 22);
            this.txtBrokerIP.TabIndex = 129;
            this.txtBrokerIP.Text = "127.0.0.1";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(6, 13);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(67, 12);
            this.label21.TabIndex = 123;
            this.label21.Text = "Project Name";
            // 
            // txtProjectName
            // 
            this.txtProjectName.Location = new System.Drawing.Point(132, 3);
            this.txtProjectName.MaxLength = 15;
            this.txtProjectName.Name = "txtProjectName";
            this.txtProjectName.Size = new System.Drawing.Size(155, 22);
            this.txtProjectName.TabIndex = 122;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(6, 43);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(60, 12);
            this.label22.TabIndex = 125;
            this.label22.Text = "Node Name";
            // 
            // txtNodeName
            // 
            this.txtNodeName.Location = new System.Drawing.Point(132, 33);
            this.txtNodeName.MaxLength = 15;
            this.txtNodeName.Name = "txtNodeName";
            this.txtNodeName.Size = new System.Drawing.Size(155, 22);
            this.txtNodeName.TabIndex = 124;
            // 
            // panelEnCfg
            // 
            this.panelEnCfg.Controls.Add(this.labEn);
            this.panelEnCfg.Controls.Add(this.chkEnWAMQTT);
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
            this.labEn.Size = new System.Drawing.Size(56, 12);
            this.labEn.TabIndex = 100;
            this.labEn.Text = "WAMQTT";
            // 
            // chkEnWAMQTT
            // 
            this.chkEnWAMQTT.AutoSize = true;
            this.chkEnWAMQTT.Location = new System.Drawing.Point(132, 18);
            this.chkEnWAMQTT.Name = "chkEnWAMQTT";
            this.chkEnWAMQTT.Size = new System.Drawing.Size(56, 16);
            this.chkEnWAMQTT.TabIndex = 99;
            this.chkEnWAMQTT.Text = "Enable";
            this.chkEnWAMQTT.UseVisualStyleBackColor = true;
            this.chkEnWAMQTT.CheckedChanged += new System.EventHandler(this.chkEnWAMQTT_CheckedChanged);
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
            this.toolStripLabel1.Size = new System.Drawing.Size(106, 22);
            this.toolStripLabel1.Text = "WAMQTT Setting";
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
            this.btnSplit.Size = new System.Drawing.Size(15, 500);
            this.btnSplit.TabIndex = 52;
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
            this.panelRight.Size = new System.Drawing.Size(476, 500);
            this.panelRight.TabIndex = 53;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPub);
            this.tabControl.Controls.Add(this.tabSub);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 35);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(476, 465);
            this.tabControl.TabIndex = 44;
            // 
            // tabPub
            // 
            this.tabPub.Controls.Add(this.dataGridViewPub);
            this.tabPub.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tabPub.Location = new System.Drawing.Point(4, 22);
            this.tabPub.Name = "tabPub";
            this.tabPub.Padding = new System.Windows.Forms.Padding(3);
            this.tabPub.Size = new System.Drawing.Size(468, 439);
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
            this.dataGridViewPub.Size = new System.Drawing.Size(462, 433);
            this.dataGridViewPub.TabIndex = 40;
            this.dataGridViewPub.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellEndEdit);
            this.dataGridViewPub.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.dataGridViewPub_SortCompare);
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
            // tabSub
            // 
            this.tabSub.Controls.Add(this.dataGridViewSub);
            this.tabSub.Location = new System.Drawing.Point(4, 22);
            this.tabSub.Name = "tabSub";
            this.tabSub.Padding = new System.Windows.Forms.Padding(3);
            this.tabSub.Size = new System.Drawing.Size(468, 439);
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
            this.dataGridViewSub.Size = new System.Drawing.Size(462, 433);
            this.dataGridViewSub.TabIndex = 41;
            this.dataGridViewSub.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellEndEdit);
            this.dataGridViewSub.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.dataGridViewSub_SortCompare);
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
            this.panelGW.Size = new System.Drawing.Size(476, 35);
            this.panelGW.TabIndex = 45;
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
            // tmMonitor
            // 
            this.tmMonitor.Enabled = true;
            this.tmMonitor.Interval = 1000;
            this.tmMonitor.Tick += new System.EventHandler(this.tmMonitor_Tick);
            // 
            // SettingWAMQTT
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.btnSplit);
            this.Controls.Add(this.panelLeft);
            this.Name = "SettingWAMQTT";
            this.Size = new System.Drawing.Size(856, 500);
            this.panelLeft.ResumeLayout(false);
            this.panelLeft.PerformLayout();
            this.panelCfg.ResumeLayout(false);
            this.panelCfg.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBrokerPort)).EndInit();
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

        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Panel panelCfg;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox txtProjectName;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox txtNodeName;
        private System.Windows.Forms.Panel panelEnCfg;
        private System.Windows.Forms.Label labEn;
        private System.Windows.Forms.CheckBox chkEnWAMQTT;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Button btnSplit;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPub;
        private System.Windows.Forms.DataGridView dataGridViewPub;
        private System.Windows.Forms.TabPage tabSub;
        private System.Windows.Forms.DataGridView dataGridViewSub;
        private System.Windows.Forms.Button btnExportSym;
        private System.Windows.Forms.Button btnImportSym;
        private System.Windows.Forms.Button btnDelSym;
        private System.Windows.Forms.Button btnAddSym;
        private System.Windows.Forms.Button btnApplySym;
        private System.Windows.Forms.Timer tmMonitor;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numPort;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numBrokerPort;
        private System.Windows.Forms.TextBox txtBrokerIP;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox chkSecurityEn;
        private System.Windows.Forms.FlowLayoutPanel panelGW;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Pub;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Subscribe;
        private System.Windows.Forms.DataGridViewTextBoxColumn PLCName;
        private System.Windows.Forms.DataGridViewTextBoxColumn name;
        private System.Windows.Forms.DataGridViewTextBoxColumn topic;
        private System.Windows.Forms.DataGridViewTextBoxColumn type;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
    }
}
