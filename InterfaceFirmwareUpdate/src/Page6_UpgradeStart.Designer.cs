namespace InterfaceFirmwareUpdate
{
    partial class Page6_UpgradeStart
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
            this.progressBar_upgrade = new System.Windows.Forms.ProgressBar();
            this.textBox_upgrade = new System.Windows.Forms.TextBox();
            this.label_message = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // progressBar_upgrade
            // 
            this.progressBar_upgrade.Location = new System.Drawing.Point(15, 226);
            this.progressBar_upgrade.Name = "progressBar_upgrade";
            this.progressBar_upgrade.Size = new System.Drawing.Size(470, 20);
            this.progressBar_upgrade.TabIndex = 0;
            // 
            // textBox_upgrade
            // 
            this.textBox_upgrade.BackColor = System.Drawing.Color.White;
            this.textBox_upgrade.Location = new System.Drawing.Point(15, 50);
            this.textBox_upgrade.Multiline = true;
            this.textBox_upgrade.Name = "textBox_upgrade";
            this.textBox_upgrade.ReadOnly = true;
            this.textBox_upgrade.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox_upgrade.Size = new System.Drawing.Size(470, 170);
            this.textBox_upgrade.TabIndex = 1;
            // 
            // label_message
            // 
            this.label_message.AutoSize = true;
            this.label_message.Location = new System.Drawing.Point(25, 25);
            this.label_message.Name = "label_message";
            this.label_message.Size = new System.Drawing.Size(81, 12);
            this.label_message.TabIndex = 2;
            this.label_message.Text = "Processing...";
            // 
            // Page6_UpgradeStart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label_message);
            this.Controls.Add(this.textBox_upgrade);
            this.Controls.Add(this.progressBar_upgrade);
            this.Name = "Page6_UpgradeStart";
            this.Size = new System.Drawing.Size(500, 280);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ProgressBar progressBar_upgrade;
        private System.Windows.Forms.TextBox textBox_upgrade;
        private System.Windows.Forms.Label label_message;
    }
}
