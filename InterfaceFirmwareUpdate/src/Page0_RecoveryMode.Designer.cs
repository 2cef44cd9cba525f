namespace InterfaceFirmwareUpdate
{
    partial class Page0_RecoveryMode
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
            this.label_comport = new System.Windows.Forms.Label();
            this.comboBox_comport = new System.Windows.Forms.ComboBox();
            this.button_comport_refresh = new System.Windows.Forms.Button();
            this.comboBox_interface = new System.Windows.Forms.ComboBox();
            this.label_interface = new System.Windows.Forms.Label();
            this.button_start = new System.Windows.Forms.Button();
            this.label_language = new System.Windows.Forms.Label();
            this.comboBox_language = new System.Windows.Forms.ComboBox();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.panel_center = new System.Windows.Forms.Panel();
            this.label_msg = new System.Windows.Forms.Label();
            this.panel_center.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_comport
            // 
            this.label_comport.AutoSize = true;
            this.label_comport.Location = new System.Drawing.Point(81, 73);
            this.label_comport.Name = "label_comport";
            this.label_comport.Size = new System.Drawing.Size(46, 12);
            this.label_comport.TabIndex = 0;
            this.label_comport.Text = "COM : ";
            // 
            // comboBox_comport
            // 
            this.comboBox_comport.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_comport.FormattingEnabled = true;
            this.comboBox_comport.Items.AddRange(new object[] {
            "AA",
            "BB"});
            this.comboBox_comport.Location = new System.Drawing.Point(160, 70);
            this.comboBox_comport.Name = "comboBox_comport";
            this.comboBox_comport.Size = new System.Drawing.Size(121, 20);
            this.comboBox_comport.TabIndex = 1;
            // 
            // button_comport_refresh
            // 
            this.button_comport_refresh.Location = new System.Drawing.Point(301, 68);
            this.button_comport_refresh.Name = "button_comport_refresh";
            this.button_comport_refresh.Size = new System.Drawing.Size(75, 23);
            this.button_comport_refresh.TabIndex = 2;
            this.button_comport_refresh.Text = "Refresh";
            this.button_comport_refresh.UseVisualStyleBackColor = true;
            this.button_comport_refresh.Click += new System.EventHandler(this.button_comport_refresh_Click);
            // 
            // comboBox_interface
            // 
            this.comboBox_interface.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_interface.FormattingEnabled = true;
            this.comboBox_interface.Location = new System.Drawing.Point(160, 101);
            this.comboBox_interface.Name = "comboBox_interface";
            this.comboBox_interface.Size = new System.Drawing.Size(121, 20);
            this.comboBox_interface.TabIndex = 3;
            this.comboBox_interface.SelectedIndexChanged += new System.EventHandler(this.comboBox_interface_SelectedIndexChanged);
            // 
            // label_interface
            // 
            this.label_interface.AutoSize = true;
            this.label_interface.Location = new System.Drawing.Point(81, 104);
            this.label_interface.Name = "label_interface";
            this.label_interface.Size = new System.Drawing.Size(65, 12);
            this.label_interface.TabIndex = 4;
            this.label_interface.Text = "Interface : ";
            // 
            // button_start
            // 
            this.button_start.Location = new System.Drawing.Point(301, 168);
            this.button_start.Name = "button_start";
            this.button_start.Size = new System.Drawing.Size(75, 23);
            this.button_start.TabIndex = 5;
            this.button_start.Text = "Start";
            this.button_start.UseVisualStyleBackColor = true;
            this.button_start.Click += new System.EventHandler(this.button_start_Click);
            // 
            // label_language
            // 
            this.label_language.AutoSize = true;
            this.label_language.Location = new System.Drawing.Point(81, 135);
            this.label_language.Name = "label_language";
            this.label_language.Size = new System.Drawing.Size(73, 12);
            this.label_language.TabIndex = 6;
            this.label_language.Text = "Language : ";
            // 
            // comboBox_language
            // 
            this.comboBox_language.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_language.FormattingEnabled = true;
            this.comboBox_language.Location = new System.Drawing.Point(160, 132);
            this.comboBox_language.Name = "comboBox_language";
            this.comboBox_language.Size = new System.Drawing.Size(121, 20);
            this.comboBox_language.TabIndex = 7;
            // 
            // progressBar
            // 
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar.Location = new System.Drawing.Point(0, 257);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(500, 23);
            this.progressBar.TabIndex = 8;
            // 
            // panel_center
            // 
            this.panel_center.Controls.Add(this.label_comport);
            this.panel_center.Controls.Add(this.comboBox_comport);
            this.panel_center.Controls.Add(this.comboBox_language);
            this.panel_center.Controls.Add(this.button_comport_refresh);
            this.panel_center.Controls.Add(this.label_language);
            this.panel_center.Controls.Add(this.comboBox_interface);
            this.panel_center.Controls.Add(this.button_start);
            this.panel_center.Controls.Add(this.label_interface);
            this.panel_center.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_center.Location = new System.Drawing.Point(0, 0);
            this.panel_center.Name = "panel_center";
            this.panel_center.Size = new System.Drawing.Size(500, 280);
            this.panel_center.TabIndex = 9;
            // 
            // label_msg
            // 
            this.label_msg.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label_msg.Location = new System.Drawing.Point(0, 231);
            this.label_msg.Name = "label_msg";
            this.label_msg.Size = new System.Drawing.Size(500, 26);
            this.label_msg.TabIndex = 10;
            this.label_msg.Text = "label1";
            // 
            // Page0_RecoveryMode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label_msg);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.panel_center);
            this.Name = "Page0_RecoveryMode";
            this.Size = new System.Drawing.Size(500, 280);
            this.panel_center.ResumeLayout(false);
            this.panel_center.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label_comport;
        private System.Windows.Forms.ComboBox comboBox_comport;
        private System.Windows.Forms.Button button_comport_refresh;
        private System.Windows.Forms.ComboBox comboBox_interface;
        private System.Windows.Forms.Label label_interface;
        private System.Windows.Forms.Button button_start;
        private System.Windows.Forms.Label label_language;
        private System.Windows.Forms.ComboBox comboBox_language;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Panel panel_center;
        private System.Windows.Forms.Label label_msg;
    }
}
