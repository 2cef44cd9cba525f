namespace InterfaceFirmwareUpdate
{
    partial class FirmwareUpdateForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirmwareUpdateForm));
            this.panel_navi = new System.Windows.Forms.FlowLayoutPanel();
            this.stateImageLabel1 = new com.bridara.scapp.uicommon.StateImageLabel();
            this.panel_top = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.button_cancel = new System.Windows.Forms.Button();
            this.button_next = new System.Windows.Forms.Button();
            this.button_back = new System.Windows.Forms.Button();
            this.tabHost_Sliding = new com.bridara.scapp.uicommon.SlidingTabHost();
            this.panel_navi.SuspendLayout();
            this.panel_top.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_navi
            // 
            this.panel_navi.AutoSize = true;
            this.panel_navi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel_navi.Controls.Add(this.stateImageLabel1);
            this.panel_navi.Location = new System.Drawing.Point(12, 5);
            this.panel_navi.Name = "panel_navi";
            this.panel_navi.Size = new System.Drawing.Size(148, 50);
            this.panel_navi.TabIndex = 0;
            this.panel_navi.WrapContents = false;
            // 
            // stateImageLabel1
            // 
            this.stateImageLabel1.Checked = true;
            this.stateImageLabel1.CheckedMessage = "가나다라마바사";
            this.stateImageLabel1.Font = new System.Drawing.Font("나눔고딕", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.stateImageLabel1.ForeColor = System.Drawing.Color.White;
            this.stateImageLabel1.Image = global::InterfaceFirmwareUpdate.Properties.Resources.state_label_bg_body_200;
            this.stateImageLabel1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.stateImageLabel1.ImageHead = global::InterfaceFirmwareUpdate.Properties.Resources.state_label_bg_tail;
            this.stateImageLabel1.ImageTail = null;
            this.stateImageLabel1.Location = new System.Drawing.Point(0, 5);
            this.stateImageLabel1.Margin = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.stateImageLabel1.Name = "stateImageLabel1";
            this.stateImageLabel1.Padding = new System.Windows.Forms.Padding(0, 0, 30, 0);
            this.stateImageLabel1.Size = new System.Drawing.Size(148, 40);
            this.stateImageLabel1.TabIndex = 0;
            this.stateImageLabel1.Text = "가나다라마바사";
            this.stateImageLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel_top
            // 
            this.panel_top.Controls.Add(this.panel_navi);
            this.panel_top.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_top.Location = new System.Drawing.Point(0, 0);
            this.panel_top.Name = "panel_top";
            this.panel_top.Size = new System.Drawing.Size(500, 62);
            this.panel_top.TabIndex = 1;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.button_cancel);
            this.flowLayoutPanel1.Controls.Add(this.button_next);
            this.flowLayoutPanel1.Controls.Add(this.button_back);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 318);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(500, 30);
            this.flowLayoutPanel1.TabIndex = 3;
            // 
            // button_cancel
            // 
            this.button_cancel.Location = new System.Drawing.Point(422, 3);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(75, 23);
            this.button_cancel.TabIndex = 2;
            this.button_cancel.Text = "Cancel";
            this.button_cancel.UseVisualStyleBackColor = true;
            // 
            // button_next
            // 
            this.button_next.Location = new System.Drawing.Point(341, 3);
            this.button_next.Name = "button_next";
            this.button_next.Size = new System.Drawing.Size(75, 23);
            this.button_next.TabIndex = 0;
            this.button_next.Text = "Next";
            this.button_next.UseVisualStyleBackColor = true;
            // 
            // button_back
            // 
            this.button_back.Location = new System.Drawing.Point(260, 3);
            this.button_back.Name = "button_back";
            this.button_back.Size = new System.Drawing.Size(75, 23);
            this.button_back.TabIndex = 1;
            this.button_back.Text = "Back";
            this.button_back.UseVisualStyleBackColor = true;
            // 
            // tabHost_Sliding
            // 
            this.tabHost_Sliding.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabHost_Sliding.Location = new System.Drawing.Point(0, 62);
            this.tabHost_Sliding.Name = "tabHost_Sliding";
            this.tabHost_Sliding.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.tabHost_Sliding.Size = new System.Drawing.Size(500, 256);
            this.tabHost_Sliding.TabIndex = 2;
            // 
            // FirmwareUpdateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(500, 348);
            this.Controls.Add(this.tabHost_Sliding);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panel_top);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FirmwareUpdateForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ScienceCube firmware upgrade program";
            this.panel_navi.ResumeLayout(false);
            this.panel_top.ResumeLayout(false);
            this.panel_top.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.FlowLayoutPanel panel_navi;
        private com.bridara.scapp.uicommon.StateImageLabel stateImageLabel1;
        private System.Windows.Forms.Panel panel_top;
        private com.bridara.scapp.uicommon.SlidingTabHost tabHost_Sliding;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button button_next;
        private System.Windows.Forms.Button button_back;
        private System.Windows.Forms.Button button_cancel;
    }
}
