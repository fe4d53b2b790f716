namespace MLDockLib
{
    partial class AboutForm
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
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器
        /// 修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lb_Product_Name = new System.Windows.Forms.Label();
            this.lb_Version = new System.Windows.Forms.Label();
            this.lb_copyright = new System.Windows.Forms.Label();
            this.Close_button = new System.Windows.Forms.Button();
            this.Logo_pic = new System.Windows.Forms.PictureBox();
            this.Logo_pic2 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.Logo_pic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Logo_pic2)).BeginInit();
            this.SuspendLayout();
            // 
            // lb_Product_Name
            // 
            this.lb_Product_Name.BackColor = System.Drawing.Color.Transparent;
            this.lb_Product_Name.Font = new System.Drawing.Font("微軟正黑體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lb_Product_Name.ForeColor = System.Drawing.Color.White;
            this.lb_Product_Name.Location = new System.Drawing.Point(120, 50);
            this.lb_Product_Name.Name = "lb_Product_Name";
            this.lb_Product_Name.Size = new System.Drawing.Size(210, 40);
            this.lb_Product_Name.TabIndex = 0;
            this.lb_Product_Name.Text = "Product Name";
            // 
            // lb_Version
            // 
            this.lb_Version.BackColor = System.Drawing.Color.Transparent;
            this.lb_Version.Font = new System.Drawing.Font("微軟正黑體", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lb_Version.ForeColor = System.Drawing.Color.White;
            this.lb_Version.Location = new System.Drawing.Point(120, 130);
            this.lb_Version.Name = "lb_Version";
            this.lb_Version.Size = new System.Drawing.Size(210, 20);
            this.lb_Version.TabIndex = 1;
            this.lb_Version.Text = "Version Number";
            // 
            // lb_copyright
            // 
            this.lb_copyright.BackColor = System.Drawing.Color.Transparent;
            this.lb_copyright.Font = new System.Drawing.Font("微軟正黑體 Light", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lb_copyright.ForeColor = System.Drawing.Color.White;
            this.lb_copyright.Location = new System.Drawing.Point(120, 160);
            this.lb_copyright.Name = "lb_copyright";
            this.lb_copyright.Size = new System.Drawing.Size(210, 50);
            this.lb_copyright.TabIndex = 2;
            this.lb_copyright.Text = "Copyright Example Corp 2017.\r\nAll right reserved.\r\n\r\n\r\n\r\n";
            // 
            // Close_button
            // 
            this.Close_button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(141)))), ((int)(((byte)(221)))));
            this.Close_button.FlatAppearance.BorderSize = 0;
            this.Close_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Close_button.Location = new System.Drawing.Point(344, 13);
            this.Close_button.Name = "Close_button";
            this.Close_button.Size = new System.Drawing.Size(24, 23);
            this.Close_button.TabIndex = 3;
            this.Close_button.Text = "X";
            this.Close_button.UseVisualStyleBackColor = false;
            this.Close_button.Click += new System.EventHandler(this.Close_button_Click);
            // 
            // Logo_pic
            // 
            this.Logo_pic.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Logo_pic.Location = new System.Drawing.Point(30, 20);
            this.Logo_pic.Name = "Logo_pic";
            this.Logo_pic.Size = new System.Drawing.Size(70, 70);
            this.Logo_pic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Logo_pic.TabIndex = 4;
            this.Logo_pic.TabStop = false;
            // 
            // Logo_pic2
            // 
            this.Logo_pic2.Location = new System.Drawing.Point(350, 130);
            this.Logo_pic2.Name = "Logo_pic2";
            this.Logo_pic2.Size = new System.Drawing.Size(30, 90);
            this.Logo_pic2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Logo_pic2.TabIndex = 5;
            this.Logo_pic2.TabStop = false;
            // 
            // AboutForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(141)))), ((int)(((byte)(221)))));
            this.ClientSize = new System.Drawing.Size(380, 240);
            this.ControlBox = false;
            this.Controls.Add(this.Logo_pic2);
            this.Controls.Add(this.Logo_pic);
            this.Controls.Add(this.Close_button);
            this.Controls.Add(this.lb_copyright);
            this.Controls.Add(this.lb_Version);
            this.Controls.Add(this.lb_Product_Name);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AboutForm";
            ((System.ComponentModel.ISupportInitialize)(this.Logo_pic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Logo_pic2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lb_Product_Name;
        private System.Windows.Forms.Label lb_Version;
        private System.Windows.Forms.Label lb_copyright;
        private System.Windows.Forms.Button Close_button;
        private System.Windows.Forms.PictureBox Logo_pic;
        private System.Windows.Forms.PictureBox Logo_pic2;
    }
}
