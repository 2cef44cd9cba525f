namespace com.bridara.scapp
{
    partial class ReportPanel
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
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.panel_splitter = new System.Windows.Forms.Panel();
            this.webBrowser = new SharpCommonFramework.KDWebBrowser();
            this.button_openTemplate = new com.bridara.scapp.uicommon.ImageButton();
            this.button_openTourReport = new com.bridara.scapp.uicommon.ImageButton();
            this.button_print = new com.bridara.scapp.uicommon.ImageButton();
            this.button_share = new com.bridara.scapp.uicommon.ImageButton();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.FromArgb(247, 247, 247);
            this.flowLayoutPanel1.Controls.Add(this.button_openTemplate);
            this.flowLayoutPanel1.Controls.Add(this.button_openTourReport);
            this.flowLayoutPanel1.Controls.Add(this.button_print);
            this.flowLayoutPanel1.Controls.Add(this.button_share);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(634, 90);
            this.flowLayoutPanel1.TabIndex = 3;
            // 
            // panel_splitter
            // 
            this.panel_splitter.BackColor = System.Drawing.Color.FromArgb(68, 136, 200);
            this.panel_splitter.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_splitter.Location = new System.Drawing.Point(0, 90);
            this.panel_splitter.Name = "panel_splitter";
            this.panel_splitter.Size = new System.Drawing.Size(634, 4);
            this.panel_splitter.TabIndex = 4;
            // 
            // webBrowser
            // 
            this.webBrowser.AllowWebBrowserDrop = false;
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser.Location = new System.Drawing.Point(0, 94);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.ScriptErrorsSuppressed = true;
            this.webBrowser.ScrollPos = 0;
            this.webBrowser.Size = new System.Drawing.Size(634, 594);
            this.webBrowser.TabIndex = 1;
            this.webBrowser.WebBrowserShortcutsEnabled = false;
            this.webBrowser.SharpLinkClicked += new SharpCommonFramework.SharpLinkClickedEventHandler(this.webBrowser_SharpLinkClicked);
            // 
            // button_openTemplate
            // 
            this.button_openTemplate.BackColor = System.Drawing.Color.Transparent;
            this.button_openTemplate.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            this.button_openTemplate.FlatAppearance.BorderSize = 0;
            this.button_openTemplate.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.button_openTemplate.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.button_openTemplate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_openTemplate.Image = com.bridara.scapp.Properties.Resources.menu_report_default;
            this.button_openTemplate.ImageOver = null;
            this.button_openTemplate.ImagePressed = com.bridara.scapp.Properties.Resources.menu_report_default_pressed;
            this.button_openTemplate.Location = new System.Drawing.Point(0, 0);
            this.button_openTemplate.Margin = new System.Windows.Forms.Padding(0);
            this.button_openTemplate.Name = "button_openTemplate";
            this.button_openTemplate.Size = new System.Drawing.Size(68, 84);
            this.button_openTemplate.TabIndex = 4;
            this.button_openTemplate.Text = "Open";
            this.button_openTemplate.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.button_openTemplate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.button_openTemplate.UseVisualStyleBackColor = false;
            this.button_openTemplate.Click += new System.EventHandler(this.button_openTemplate_Click);
            // 
            // button_openTourReport
            // 
            this.button_openTourReport.BackColor = System.Drawing.Color.Transparent;
            this.button_openTourReport.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            this.button_openTourReport.FlatAppearance.BorderSize = 0;
            this.button_openTourReport.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.button_openTourReport.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.button_openTourReport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_openTourReport.Image = com.bridara.scapp.Properties.Resources.menu_report_default;
            this.button_openTourReport.ImageOver = null;
            this.button_openTourReport.ImagePressed = com.bridara.scapp.Properties.Resources.menu_report_default_pressed;
            this.button_openTourReport.Location = new System.Drawing.Point(68, 0);
            this.button_openTourReport.Margin = new System.Windows.Forms.Padding(0);
            this.button_openTourReport.Name = "button_openTourReport";
            this.button_openTourReport.Size = new System.Drawing.Size(78, 84);
            this.button_openTourReport.TabIndex = 6;
            this.button_openTourReport.Text = "Tour report";
            this.button_openTourReport.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.button_openTourReport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.button_openTourReport.UseVisualStyleBackColor = false;
            this.button_openTourReport.Click += new System.EventHandler(this.button_openTourReport_Click);
            // 
            // button_print
            // 
            this.button_print.BackColor = System.Drawing.Color.Transparent;
            this.button_print.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            this.button_print.FlatAppearance.BorderSize = 0;
            this.button_print.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.button_print.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.button_print.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_print.Image = com.bridara.scapp.Properties.Resources.menu_print;
            this.button_print.ImageOver = null;
            this.button_print.ImagePressed = com.bridara.scapp.Properties.Resources.menu_print_pressed;
            this.button_print.Location = new System.Drawing.Point(146, 0);
            this.button_print.Margin = new System.Windows.Forms.Padding(0);
            this.button_print.Name = "button_print";
            this.button_print.Size = new System.Drawing.Size(68, 84);
            this.button_print.TabIndex = 3;
            this.button_print.Text = "Print";
            this.button_print.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.button_print.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.button_print.UseVisualStyleBackColor = false;
            this.button_print.Click += new System.EventHandler(this.button_print_Click);
            // 
            // button_share
            // 
            this.button_share.BackColor = System.Drawing.Color.Transparent;
            this.button_share.Enabled = false;
            this.button_share.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            this.button_share.FlatAppearance.BorderSize = 0;
            this.button_share.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.button_share.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.button_share.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_share.Image = com.bridara.scapp.Properties.Resources.menu_share;
            this.button_share.ImageOver = null;
            this.button_share.ImagePressed = com.bridara.scapp.Properties.Resources.menu_share_pressed;
            this.button_share.Location = new System.Drawing.Point(214, 0);
            this.button_share.Margin = new System.Windows.Forms.Padding(0);
            this.button_share.Name = "button_share";
            this.button_share.Size = new System.Drawing.Size(68, 84);
            this.button_share.TabIndex = 5;
            this.button_share.Text = "Share";
            this.button_share.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.button_share.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.button_share.UseVisualStyleBackColor = false;
            this.button_share.Click += new System.EventHandler(this.button_share_Click);
            // 
            // ReportPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.webBrowser);
            this.Controls.Add(this.panel_splitter);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "ReportPanel";
            this.Size = new System.Drawing.Size(634, 688);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private SharpCommonFramework.KDWebBrowser webBrowser;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private com.bridara.scapp.uicommon.ImageButton button_openTemplate;
        private com.bridara.scapp.uicommon.ImageButton button_print;
        private System.Windows.Forms.Panel panel_splitter;
        private com.bridara.scapp.uicommon.ImageButton button_share;
        private com.bridara.scapp.uicommon.ImageButton button_openTourReport;
    }
}
