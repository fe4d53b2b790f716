namespace MediaServerCenter
{
    partial class SettingForm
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

        private void InitializeComponent()
        {
            this.btn_Mddockpwd = new System.Windows.Forms.Button();
            this.btn_apply = new System.Windows.Forms.Button();
            this.tbox_setPwd = new System.Windows.Forms.TextBox();
            this.tbox_mdAutoIP = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lb_curAutoIP = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lb_IPaddrtxt = new System.Windows.Forms.Label();
            this.tbox_setSSID = new System.Windows.Forms.TextBox();
            this.btn_Mddockssid = new System.Windows.Forms.Button();
            this.AutoStart_checkBox = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lb_curChsta = new System.Windows.Forms.Label();
            this.lb_cursetchtxt = new System.Windows.Forms.Label();
            this.Check_Btn = new System.Windows.Forms.Button();
            this.Hidden_checkBox = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbox_mdSSID = new System.Windows.Forms.TextBox();
            this.cbox_DeviceMode = new System.Windows.Forms.ComboBox();
            this.tbox_mdMASK = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lb_curMASK = new System.Windows.Forms.Label();
            this.lb_MDssidTxt = new System.Windows.Forms.Label();
            this.lb_curIP = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tbox_mdIP = new System.Windows.Forms.TextBox();
            this.lb_curSSID = new System.Windows.Forms.Label();
            this.lb_curssidtxt = new System.Windows.Forms.Label();
            this.lb_MDipTxt = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_Mddockpwd
            // 
            this.btn_Mddockpwd.Location = new System.Drawing.Point(41, 46);
            this.btn_Mddockpwd.Margin = new System.Windows.Forms.Padding(2);
            this.btn_Mddockpwd.Name = "btn_Mddockpwd";
            this.btn_Mddockpwd.Size = new System.Drawing.Size(125, 24);
            this.btn_Mddockpwd.TabIndex = 29;
            this.btn_Mddockpwd.Text = "Change PW";
            this.btn_Mddockpwd.UseVisualStyleBackColor = true;
            this.btn_Mddockpwd.Visible = false;
            // 
            // btn_apply
            // 
            this.btn_apply.Location = new System.Drawing.Point(68, 221);
            this.btn_apply.Margin = new System.Windows.Forms.Padding(2);
            this.btn_apply.Name = "btn_apply";
            this.btn_apply.Size = new System.Drawing.Size(108, 30);
            this.btn_apply.TabIndex = 29;
            this.btn_apply.Text = "Apply";
            this.btn_apply.UseVisualStyleBackColor = true;
            this.btn_apply.Click += new System.EventHandler(this.btn_apply_Click);
            // 
            // tbox_setPwd
            // 
            this.tbox_setPwd.Location = new System.Drawing.Point(104, 63);
            this.tbox_setPwd.Margin = new System.Windows.Forms.Padding(2);
            this.tbox_setPwd.MaxLength = 16;
            this.tbox_setPwd.Name = "tbox_setPwd";
            this.tbox_setPwd.Size = new System.Drawing.Size(185, 26);
            this.tbox_setPwd.TabIndex = 3;
            this.tbox_setPwd.Visible = false;
            this.tbox_setPwd.WordWrap = false;
            // 
            // tbox_mdAutoIP
            // 
            this.tbox_mdAutoIP.Font = new System.Drawing.Font("Microsoft JhengHei", 10.2F);
            this.tbox_mdAutoIP.Location = new System.Drawing.Point(189, 47);
            this.tbox_mdAutoIP.MaxLength = 20;
            this.tbox_mdAutoIP.Name = "tbox_mdAutoIP";
            this.tbox_mdAutoIP.Size = new System.Drawing.Size(190, 26);
            this.tbox_mdAutoIP.TabIndex = 35;
            this.tbox_mdAutoIP.TabStop = false;
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Microsoft JhengHei", 10.2F);
            this.label5.Location = new System.Drawing.Point(21, 52);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(160, 18);
            this.label5.TabIndex = 38;
            this.label5.Text = "Edit IP:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Microsoft JhengHei", 10.2F);
            this.label6.Location = new System.Drawing.Point(21, 22);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(160, 18);
            this.label6.TabIndex = 37;
            this.label6.Text = "IPCKVM IP:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lb_curAutoIP
            // 
            this.lb_curAutoIP.AutoSize = true;
            this.lb_curAutoIP.Font = new System.Drawing.Font("Microsoft JhengHei", 10.2F);
            this.lb_curAutoIP.Location = new System.Drawing.Point(188, 22);
            this.lb_curAutoIP.Name = "lb_curAutoIP";
            this.lb_curAutoIP.Size = new System.Drawing.Size(17, 18);
            this.lb_curAutoIP.TabIndex = 36;
            this.lb_curAutoIP.Text = "...";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(112, 26);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(50, 18);
            this.label1.TabIndex = 12;
            this.label1.Text = "SSID : ";
            // 
            // lb_IPaddrtxt
            // 
            this.lb_IPaddrtxt.AutoSize = true;
            this.lb_IPaddrtxt.Location = new System.Drawing.Point(72, 72);
            this.lb_IPaddrtxt.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lb_IPaddrtxt.Name = "lb_IPaddrtxt";
            this.lb_IPaddrtxt.Size = new System.Drawing.Size(83, 18);
            this.lb_IPaddrtxt.TabIndex = 4;
            this.lb_IPaddrtxt.Text = "Passwords :";
            this.lb_IPaddrtxt.Visible = false;
            // 
            // tbox_setSSID
            // 
            this.tbox_setSSID.Location = new System.Drawing.Point(104, 23);
            this.tbox_setSSID.Margin = new System.Windows.Forms.Padding(2);
            this.tbox_setSSID.MaxLength = 32;
            this.tbox_setSSID.Name = "tbox_setSSID";
            this.tbox_setSSID.Size = new System.Drawing.Size(185, 26);
            this.tbox_setSSID.TabIndex = 11;
            this.tbox_setSSID.WordWrap = false;
            // 
            // btn_Mddockssid
            // 
            this.btn_Mddockssid.FlatAppearance.BorderSize = 0;
            this.btn_Mddockssid.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Blue;
            this.btn_Mddockssid.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Mddockssid.Font = new System.Drawing.Font("Microsoft JhengHei", 10.2F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.btn_Mddockssid.Location = new System.Drawing.Point(87, 30);
            this.btn_Mddockssid.Margin = new System.Windows.Forms.Padding(2);
            this.btn_Mddockssid.Name = "btn_Mddockssid";
            this.btn_Mddockssid.Size = new System.Drawing.Size(141, 26);
            this.btn_Mddockssid.TabIndex = 30;
            this.btn_Mddockssid.TabStop = false;
            this.btn_Mddockssid.Text = "Advanced Settings";
            this.btn_Mddockssid.UseVisualStyleBackColor = true;
            this.btn_Mddockssid.Visible = false;
            // 
            // AutoStart_checkBox
            // 
            this.AutoStart_checkBox.AutoSize = true;
            this.AutoStart_checkBox.Location = new System.Drawing.Point(104, 65);
            this.AutoStart_checkBox.Margin = new System.Windows.Forms.Padding(2);
            this.AutoStart_checkBox.Name = "AutoStart_checkBox";
            this.AutoStart_checkBox.Size = new System.Drawing.Size(95, 22);
            this.AutoStart_checkBox.TabIndex = 21;
            this.AutoStart_checkBox.Text = "AutoStart ";
            this.AutoStart_checkBox.UseVisualStyleBackColor = true;
            this.AutoStart_checkBox.Visible = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btn_Mddockpwd);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.lb_IPaddrtxt);
            this.groupBox1.Controls.Add(this.tbox_setSSID);
            this.groupBox1.Controls.Add(this.lb_curChsta);
            this.groupBox1.Controls.Add(this.lb_cursetchtxt);
            this.groupBox1.Controls.Add(this.btn_Mddockssid);
            this.groupBox1.Controls.Add(this.tbox_setPwd);
            this.groupBox1.Controls.Add(this.AutoStart_checkBox);
            this.groupBox1.Location = new System.Drawing.Point(465, 342);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(303, 98);
            this.groupBox1.TabIndex = 27;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Local";
            this.groupBox1.Visible = false;
            // 
            // lb_curChsta
            // 
            this.lb_curChsta.AutoSize = true;
            this.lb_curChsta.Location = new System.Drawing.Point(166, 30);
            this.lb_curChsta.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lb_curChsta.Name = "lb_curChsta";
            this.lb_curChsta.Size = new System.Drawing.Size(110, 18);
            this.lb_curChsta.TabIndex = 24;
            this.lb_curChsta.Text = "Not Connected";
            this.lb_curChsta.Visible = false;
            // 
            // lb_cursetchtxt
            // 
            this.lb_cursetchtxt.AutoSize = true;
            this.lb_cursetchtxt.Location = new System.Drawing.Point(101, 34);
            this.lb_cursetchtxt.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lb_cursetchtxt.Name = "lb_cursetchtxt";
            this.lb_cursetchtxt.Size = new System.Drawing.Size(146, 18);
            this.lb_cursetchtxt.TabIndex = 22;
            this.lb_cursetchtxt.Text = "Current set channel :";
            this.lb_cursetchtxt.Visible = false;
            // 
            // Check_Btn
            // 
            this.Check_Btn.Location = new System.Drawing.Point(282, 221);
            this.Check_Btn.Name = "Check_Btn";
            this.Check_Btn.Size = new System.Drawing.Size(108, 30);
            this.Check_Btn.TabIndex = 4;
            this.Check_Btn.Text = "Cancel";
            this.Check_Btn.UseVisualStyleBackColor = true;
            this.Check_Btn.Click += new System.EventHandler(this.Check_Btn_Click);
            // 
            // Hidden_checkBox
            // 
            this.Hidden_checkBox.AutoSize = true;
            this.Hidden_checkBox.Location = new System.Drawing.Point(414, 297);
            this.Hidden_checkBox.Name = "Hidden_checkBox";
            this.Hidden_checkBox.Size = new System.Drawing.Size(115, 22);
            this.Hidden_checkBox.TabIndex = 30;
            this.Hidden_checkBox.Text = "Hidden Form";
            this.Hidden_checkBox.UseVisualStyleBackColor = true;
            this.Hidden_checkBox.Visible = false;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.tbox_mdAutoIP);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.lb_curAutoIP);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Font = new System.Drawing.Font("Microsoft JhengHei", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.groupBox3.Location = new System.Drawing.Point(80, 305);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox3.Size = new System.Drawing.Size(395, 81);
            this.groupBox3.TabIndex = 31;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Auto Connect";
            this.groupBox3.Visible = false;
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Microsoft JhengHei", 10.2F);
            this.label7.Location = new System.Drawing.Point(37, 67);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(160, 16);
            this.label7.TabIndex = 55;
            this.label7.Text = "Device Mode:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tbox_mdSSID
            // 
            this.tbox_mdSSID.Font = new System.Drawing.Font("Microsoft JhengHei", 10.2F);
            this.tbox_mdSSID.Location = new System.Drawing.Point(205, 32);
            this.tbox_mdSSID.MaxLength = 20;
            this.tbox_mdSSID.Name = "tbox_mdSSID";
            this.tbox_mdSSID.Size = new System.Drawing.Size(190, 26);
            this.tbox_mdSSID.TabIndex = 42;
            this.tbox_mdSSID.TabStop = false;
            // 
            // cbox_DeviceMode
            // 
            this.cbox_DeviceMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbox_DeviceMode.FormattingEnabled = true;
            this.cbox_DeviceMode.Location = new System.Drawing.Point(205, 65);
            this.cbox_DeviceMode.Name = "cbox_DeviceMode";
            this.cbox_DeviceMode.Size = new System.Drawing.Size(121, 26);
            this.cbox_DeviceMode.TabIndex = 54;
            this.cbox_DeviceMode.TabStop = false;
            this.cbox_DeviceMode.SelectedIndexChanged += new System.EventHandler(this.cbox_DeviceMode_SelectedIndexChanged);
            // 
            // tbox_mdMASK
            // 
            this.tbox_mdMASK.Font = new System.Drawing.Font("Microsoft JhengHei", 10.2F);
            this.tbox_mdMASK.Location = new System.Drawing.Point(205, 182);
            this.tbox_mdMASK.MaxLength = 20;
            this.tbox_mdMASK.Name = "tbox_mdMASK";
            this.tbox_mdMASK.Size = new System.Drawing.Size(190, 26);
            this.tbox_mdMASK.TabIndex = 44;
            this.tbox_mdMASK.TabStop = false;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Microsoft JhengHei", 10.2F);
            this.label4.Location = new System.Drawing.Point(37, 187);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(160, 16);
            this.label4.TabIndex = 53;
            this.label4.Text = "Edit Subnet MASK:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft JhengHei", 10.2F);
            this.label2.Location = new System.Drawing.Point(37, 157);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(160, 16);
            this.label2.TabIndex = 52;
            this.label2.Text = "Subnet MASK:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lb_curMASK
            // 
            this.lb_curMASK.AutoSize = true;
            this.lb_curMASK.Font = new System.Drawing.Font("Microsoft JhengHei", 10.2F);
            this.lb_curMASK.Location = new System.Drawing.Point(204, 157);
            this.lb_curMASK.Name = "lb_curMASK";
            this.lb_curMASK.Size = new System.Drawing.Size(17, 18);
            this.lb_curMASK.TabIndex = 51;
            this.lb_curMASK.Text = "...";
            // 
            // lb_MDssidTxt
            // 
            this.lb_MDssidTxt.Font = new System.Drawing.Font("Microsoft JhengHei", 10.2F);
            this.lb_MDssidTxt.Location = new System.Drawing.Point(37, 37);
            this.lb_MDssidTxt.Name = "lb_MDssidTxt";
            this.lb_MDssidTxt.Size = new System.Drawing.Size(160, 16);
            this.lb_MDssidTxt.TabIndex = 50;
            this.lb_MDssidTxt.Text = "Edit ID:";
            this.lb_MDssidTxt.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lb_curIP
            // 
            this.lb_curIP.AutoSize = true;
            this.lb_curIP.Font = new System.Drawing.Font("Microsoft JhengHei", 10.2F);
            this.lb_curIP.Location = new System.Drawing.Point(204, 97);
            this.lb_curIP.Name = "lb_curIP";
            this.lb_curIP.Size = new System.Drawing.Size(17, 18);
            this.lb_curIP.TabIndex = 49;
            this.lb_curIP.Text = "...";
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Microsoft JhengHei", 10.2F);
            this.label3.Location = new System.Drawing.Point(37, 7);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(160, 16);
            this.label3.TabIndex = 48;
            this.label3.Text = "ID:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tbox_mdIP
            // 
            this.tbox_mdIP.Font = new System.Drawing.Font("Microsoft JhengHei", 10.2F);
            this.tbox_mdIP.Location = new System.Drawing.Point(205, 122);
            this.tbox_mdIP.MaxLength = 20;
            this.tbox_mdIP.Name = "tbox_mdIP";
            this.tbox_mdIP.Size = new System.Drawing.Size(190, 26);
            this.tbox_mdIP.TabIndex = 43;
            this.tbox_mdIP.TabStop = false;
            // 
            // lb_curSSID
            // 
            this.lb_curSSID.AutoSize = true;
            this.lb_curSSID.Font = new System.Drawing.Font("Microsoft JhengHei", 10.2F);
            this.lb_curSSID.Location = new System.Drawing.Point(204, 7);
            this.lb_curSSID.Name = "lb_curSSID";
            this.lb_curSSID.Size = new System.Drawing.Size(17, 18);
            this.lb_curSSID.TabIndex = 47;
            this.lb_curSSID.Text = "...";
            // 
            // lb_curssidtxt
            // 
            this.lb_curssidtxt.Font = new System.Drawing.Font("Microsoft JhengHei", 10.2F);
            this.lb_curssidtxt.Location = new System.Drawing.Point(37, 97);
            this.lb_curssidtxt.Name = "lb_curssidtxt";
            this.lb_curssidtxt.Size = new System.Drawing.Size(160, 16);
            this.lb_curssidtxt.TabIndex = 46;
            this.lb_curssidtxt.Text = "IP:";
            this.lb_curssidtxt.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lb_MDipTxt
            // 
            this.lb_MDipTxt.Font = new System.Drawing.Font("Microsoft JhengHei", 10.2F);
            this.lb_MDipTxt.Location = new System.Drawing.Point(37, 127);
            this.lb_MDipTxt.Name = "lb_MDipTxt";
            this.lb_MDipTxt.Size = new System.Drawing.Size(160, 16);
            this.lb_MDipTxt.TabIndex = 45;
            this.lb_MDipTxt.Text = "Edit IP:";
            this.lb_MDipTxt.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // SettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(430, 261);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.tbox_mdSSID);
            this.Controls.Add(this.cbox_DeviceMode);
            this.Controls.Add(this.tbox_mdMASK);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lb_curMASK);
            this.Controls.Add(this.lb_MDssidTxt);
            this.Controls.Add(this.lb_curIP);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbox_mdIP);
            this.Controls.Add(this.lb_curSSID);
            this.Controls.Add(this.lb_curssidtxt);
            this.Controls.Add(this.lb_MDipTxt);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.Hidden_checkBox);
            this.Controls.Add(this.btn_apply);
            this.Controls.Add(this.Check_Btn);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("Microsoft JhengHei", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Device Setting";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.SettingForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btn_Mddockpwd;
        private System.Windows.Forms.Button btn_apply;
        private System.Windows.Forms.TextBox tbox_setPwd;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lb_IPaddrtxt;
        private System.Windows.Forms.TextBox tbox_setSSID;
        private System.Windows.Forms.Button btn_Mddockssid;
        private System.Windows.Forms.CheckBox AutoStart_checkBox;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lb_curChsta;
        private System.Windows.Forms.Label lb_cursetchtxt;
        private System.Windows.Forms.Button Check_Btn;
        private System.Windows.Forms.TextBox tbox_mdAutoIP;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lb_curAutoIP;
        private System.Windows.Forms.CheckBox Hidden_checkBox;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbox_mdSSID;
        private System.Windows.Forms.ComboBox cbox_DeviceMode;
        private System.Windows.Forms.TextBox tbox_mdMASK;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lb_curMASK;
        private System.Windows.Forms.Label lb_MDssidTxt;
        private System.Windows.Forms.Label lb_curIP;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbox_mdIP;
        private System.Windows.Forms.Label lb_curSSID;
        private System.Windows.Forms.Label lb_curssidtxt;
        private System.Windows.Forms.Label lb_MDipTxt;
    }
}
