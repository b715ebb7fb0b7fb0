namespace TelleTra
{
    partial class SettingPLC
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelCfg;
        private System.Windows.Forms.CheckBox chkConnIDMode;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPLCName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtPLCAddress;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown numUpdateRate;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label labState;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelCfg = new System.Windows.Forms.Panel();
            this.chkConnIDMode = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPLCName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtPLCAddress = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.numUpdateRate = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.labState = new System.Windows.Forms.Label();
            this.panelCfg.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpdateRate)).BeginInit();
            this.SuspendLayout();
            // 
            // panelCfg
            // 
            this.panelCfg.Controls.Add(this.chkConnIDMode);
            this.panelCfg.Controls.Add(this.label1);
            this.panelCfg.Controls.Add(this.txtPLCName);
            this.panelCfg.Controls.Add(this.label2);
            this.panelCfg.Controls.Add(this.txtPLCAddress);
            this.panelCfg.Controls.Add(this.label3);
            this.panelCfg.Controls.Add(this.txtUserName);
            this.panelCfg.Controls.Add(this.label4);
            this.panelCfg.Controls.Add(this.txtPassword);
            this.panelCfg.Controls.Add(this.label5);
            this.panelCfg.Controls.Add(this.numUpdateRate);
            this.panelCfg.Controls.Add(this.label6);
            this.panelCfg.Controls.Add(this.labState);
            this.panelCfg.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelCfg.Location = new System.Drawing.Point(0, 0);
            this.panelCfg.Name = "panelCfg";
            this.panelCfg.Size = new System.Drawing.Size(365, 622);
            this.panelCfg.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 18);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "PLC Name";
            // 
            // txtPLCName
            // 
            this.txtPLCName.Location = new System.Drawing.Point(132, 15);
            this.txtPLCName.Name = "txtPLCName";
            this.txtPLCName.Size = new System.Drawing.Size(155, 22);
            this.txtPLCName.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 48);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "PLC Address";
            // 
            // txtPLCAddress
            // 
            this.txtPLCAddress.Location = new System.Drawing.Point(132, 45);
            this.txtPLCAddress.Name = "txtPLCAddress";
            this.txtPLCAddress.Size = new System.Drawing.Size(155, 22);
            this.txtPLCAddress.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 78);
            this.label3.Name = "label3";
            this.label3.TabIndex = 4;
            this.label3.Text = "User Name";
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(132, 75);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(155, 22);
            this.txtUserName.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 108);
            this.label4.Name = "label4";
            this.label4.TabIndex = 6;
            this.label4.Text = "Password";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(132, 105);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(155, 22);
            this.txtPassword.TabIndex = 7;
            this.txtPassword.PasswordChar = '*';
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 138);
            this.label5.Name = "label5";
            this.label5.TabIndex = 8;
            this.label5.Text = "Update Rate (ms)";
            // 
            // numUpdateRate
            // 
            this.numUpdateRate.Location = new System.Drawing.Point(132, 135);
            this.numUpdateRate.Name = "numUpdateRate";
            this.numUpdateRate.Size = new System.Drawing.Size(155, 22);
            this.numUpdateRate.TabIndex = 9;
            this.numUpdateRate.Maximum = new decimal(new int[] {
            3600000,
            0,
            0,
            0});
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 168);
            this.label6.Name = "label6";
            this.label6.TabIndex = 10;
            this.label6.Text = "State";
            // 
            // labState
            // 
            this.labState.AutoSize = true;
            this.labState.Location = new System.Drawing.Point(132, 168);
            this.labState.Name = "labState";
            this.labState.TabIndex = 11;
            this.labState.Text = "STATE_PLC_NOT_CONNECTED";
            // 
            // chkConnIDMode
            // 
            this.chkConnIDMode.AutoSize = true;
            this.chkConnIDMode.Location = new System.Drawing.Point(6, 195);
            this.chkConnIDMode.Name = "chkConnIDMode";
            this.chkConnIDMode.TabIndex = 12;
            this.chkConnIDMode.Text = "Connect by ID";
            this.chkConnIDMode.UseVisualStyleBackColor = true;
            // 
            // SettingPLC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panelCfg);
            this.Name = "SettingPLC";
            this.Size = new System.Drawing.Size(800, 622);
            this.panelCfg.ResumeLayout(false);
            this.panelCfg.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpdateRate)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
