namespace InterfaceFirmwareUpdate
{
    partial class Page8_RestartInterface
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
            this.label_message = new System.Windows.Forms.Label();
            this.label_checking_connection = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label_message
            // 
            this.label_message.AutoSize = true;
            this.label_message.Location = new System.Drawing.Point(25, 25);
            this.label_message.Name = "label_message";
            this.label_message.Size = new System.Drawing.Size(139, 12);
            this.label_message.TabIndex = 0;
            this.label_message.Text = "Please restart interface.";
            // 
            // label_checking_connection
            // 
            this.label_checking_connection.AutoSize = true;
            this.label_checking_connection.Location = new System.Drawing.Point(40, 50);
            this.label_checking_connection.Name = "label_checking_connection";
            this.label_checking_connection.Size = new System.Drawing.Size(215, 12);
            this.label_checking_connection.TabIndex = 1;
            this.label_checking_connection.Text = "Checking connection with interface...";
            // 
            // Page8_RestartInterface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label_checking_connection);
            this.Controls.Add(this.label_message);
            this.Name = "Page8_RestartInterface";
            this.Size = new System.Drawing.Size(500, 280);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label_message;
        private System.Windows.Forms.Label label_checking_connection;
    }
}
