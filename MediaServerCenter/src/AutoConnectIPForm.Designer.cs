namespace MediaServerCenter
{
    partial class AutoConnectIPForm
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Hidden_checkBox = new System.Windows.Forms.CheckBox();
            this.btn_apply = new System.Windows.Forms.Button();
            this.Check_Btn = new System.Windows.Forms.Button();
            this.AutoStart_checkBox = new System.Windows.Forms.CheckBox();
            this.tbox_mdAutoIP = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.lb_curAutoIP = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Hidden_checkBox
            // 
            this.Hidden_checkBox.AutoSize = true;
            this.Hidden_checkBox.Location = new System.Drawing.Point(332, 142);
            this.Hidden_checkBox.Name = "Hidden_checkBox";
            this.Hidden_checkBox.Size = new System.Drawing.Size(115, 22);
            this.Hidden_checkBox.TabIndex = 33;
            this.Hidden_checkBox.Text = "Hidden Form";
            this.Hidden_checkBox.UseVisualStyleBackColor = true;
            this.Hidden_checkBox.Visible = false;
            // 
            // btn_apply
            // 
            this.btn_apply.Location = new System.Drawing.Point(55, 96);
            this.btn_apply.Margin = new System.Windows.Forms.Padding(2);
            this.btn_apply.Name = "btn_apply";
            this.btn_apply.Size = new System.Drawing.Size(108, 30);
            this.btn_apply.TabIndex = 35;
            this.btn_apply.Text = "Apply";
            this.btn_apply.UseVisualStyleBackColor = true;
            this.btn_apply.Click += new System.EventHandler(this.btn_apply_Click);
            // 
            // Check_Btn
            // 
            this.Check_Btn.Location = new System.Drawing.Point(269, 96);
            this.Check_Btn.Name = "Check_Btn";
            this.Check_Btn.Size = new System.Drawing.Size(108, 30);
            this.Check_Btn.TabIndex = 34;
            this.Check_Btn.Text = "Cancel";
            this.Check_Btn.UseVisualStyleBackColor = true;
            this.Check_Btn.Click += new System.EventHandler(this.Check_Btn_Click);
            // 
            // AutoStart_checkBox
            // 
            this.AutoStart_checkBox.AutoSize = true;
            this.AutoStart_checkBox.BackColor = System.Drawing.Color.Transparent;
            this.AutoStart_checkBox.Font = new System.Drawing.Font("Microsoft JhengHei", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.AutoStart_checkBox.ForeColor = System.Drawing.Color.Black;
            this.AutoStart_checkBox.Location = new System.Drawing.Point(297, 70);
            this.AutoStart_checkBox.Margin = new System.Windows.Forms.Padding(2);
            this.AutoStart_checkBox.Name = "AutoStart_checkBox";
            this.AutoStart_checkBox.Size = new System.Drawing.Size(116, 22);
            this.AutoStart_checkBox.TabIndex = 53;
            this.AutoStart_checkBox.TabStop = false;
            this.AutoStart_checkBox.Text = "AutoConnect";
            this.AutoStart_checkBox.UseVisualStyleBackColor = false;
            this.AutoStart_checkBox.CheckedChanged += new System.EventHandler(this.AutoStart_checkBox_CheckedChanged);
            // 
            // tbox_mdAutoIP
            // 
            this.tbox_mdAutoIP.Font = new System.Drawing.Font("Microsoft JhengHei", 10.2F);
            this.tbox_mdAutoIP.Location = new System.Drawing.Point(149, 36);
            this.tbox_mdAutoIP.MaxLength = 20;
            this.tbox_mdAutoIP.Name = "tbox_mdAutoIP";
            this.tbox_mdAutoIP.Size = new System.Drawing.Size(190, 26);
            this.tbox_mdAutoIP.TabIndex = 54;
            this.tbox_mdAutoIP.TabStop = false;
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Microsoft JhengHei", 10.2F);
            this.label5.Location = new System.Drawing.Point(-18, 41);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(160, 18);
            this.label5.TabIndex = 57;
            this.label5.Text = "Edit IP:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lb_curAutoIP
            // 
            this.lb_curAutoIP.AutoSize = true;
            this.lb_curAutoIP.Font = new System.Drawing.Font("Microsoft JhengHei", 10.2F);
            this.lb_curAutoIP.Location = new System.Drawing.Point(148, 11);
            this.lb_curAutoIP.Name = "lb_curAutoIP";
            this.lb_curAutoIP.Size = new System.Drawing.Size(17, 18);
            this.lb_curAutoIP.TabIndex = 55;
            this.lb_curAutoIP.Text = "...";
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Microsoft JhengHei", 10.2F);
            this.label6.Location = new System.Drawing.Point(-18, 11);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(160, 18);
            this.label6.TabIndex = 56;
            this.label6.Text = "Device IP:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // AutoConnectIPForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(430, 133);
            this.Controls.Add(this.tbox_mdAutoIP);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.lb_curAutoIP);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.AutoStart_checkBox);
            this.Controls.Add(this.btn_apply);
            this.Controls.Add(this.Check_Btn);
            this.Controls.Add(this.Hidden_checkBox);
            this.Font = new System.Drawing.Font("Microsoft JhengHei", 10.2F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AutoConnectIPForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Auto Connect";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.AutoConnectIPForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox Hidden_checkBox;
        private System.Windows.Forms.Button btn_apply;
        private System.Windows.Forms.Button Check_Btn;
        private System.Windows.Forms.CheckBox AutoStart_checkBox;
        private System.Windows.Forms.TextBox tbox_mdAutoIP;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lb_curAutoIP;
        private System.Windows.Forms.Label label6;
    }
}
