namespace ScReportShare
{
	partial class MainForm
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label_uid;
		private System.Windows.Forms.ListBox listBox_report;
		private System.Windows.Forms.CheckBox checkBox_new_window;
		private System.Windows.Forms.ProgressBar progressBar_download;
		
		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			System.Windows.Forms.Panel panel_center;
			System.Windows.Forms.Panel panel_left;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.listBox_report = new System.Windows.Forms.ListBox();
			this.checkBox_new_window = new System.Windows.Forms.CheckBox();
			this.progressBar_download = new System.Windows.Forms.ProgressBar();
			this.label_uid = new System.Windows.Forms.Label();
			panel_center = new System.Windows.Forms.Panel();
			panel_left = new System.Windows.Forms.Panel();
			panel_center.SuspendLayout();
			panel_left.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel_center
			// 
			panel_center.Controls.Add(this.listBox_report);
			panel_center.Controls.Add(this.checkBox_new_window);
			panel_center.Dock = System.Windows.Forms.DockStyle.Fill;
			panel_center.Location = new System.Drawing.Point(384, 0);
			panel_center.Name = "panel_center";
			panel_center.Size = new System.Drawing.Size(200, 311);
			panel_center.TabIndex = 0;
			// 
			// listBox_report
			// 
			this.listBox_report.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listBox_report.Font = new System.Drawing.Font("맑은 고딕", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
			this.listBox_report.FormattingEnabled = true;
			this.listBox_report.IntegralHeight = false;
			this.listBox_report.ItemHeight = 25;
			this.listBox_report.Location = new System.Drawing.Point(0, 20);
			this.listBox_report.Name = "listBox_report";
			this.listBox_report.Size = new System.Drawing.Size(200, 291);
			this.listBox_report.TabIndex = 1;
			// 
			// checkBox_new_window
			// 
			this.checkBox_new_window.AutoSize = true;
			this.checkBox_new_window.Dock = System.Windows.Forms.DockStyle.Top;
			this.checkBox_new_window.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
			this.checkBox_new_window.Location = new System.Drawing.Point(0, 0);
			this.checkBox_new_window.Name = "checkBox_new_window";
			this.checkBox_new_window.Size = new System.Drawing.Size(200, 20);
			this.checkBox_new_window.TabIndex = 1;
			this.checkBox_new_window.Text = "Show report in new window";
			this.checkBox_new_window.UseVisualStyleBackColor = true;
			this.checkBox_new_window.CheckStateChanged += new System.EventHandler(this.checkBox_new_window_CheckStateChanged);
			// 
			// panel_left
			// 
			panel_left.Controls.Add(this.progressBar_download);
			panel_left.Controls.Add(this.label_uid);
			panel_left.Dock = System.Windows.Forms.DockStyle.Left;
			panel_left.Location = new System.Drawing.Point(0, 0);
			panel_left.Name = "panel_left";
			panel_left.Size = new System.Drawing.Size(384, 311);
			panel_left.TabIndex = 2;
			// 
			// progressBar_download
			// 
			this.progressBar_download.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.progressBar_download.Location = new System.Drawing.Point(0, 288);
			this.progressBar_download.Name = "progressBar_download";
			this.progressBar_download.Size = new System.Drawing.Size(384, 23);
			this.progressBar_download.TabIndex = 2;
			// 
			// label_uid
			// 
			this.label_uid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label_uid.Font = new System.Drawing.Font("굴림", 15F);
			this.label_uid.Location = new System.Drawing.Point(0, 0);
			this.label_uid.Name = "label_uid";
			this.label_uid.Size = new System.Drawing.Size(384, 311);
			this.label_uid.TabIndex = 1;
			this.label_uid.Text = "서버와 연결 중입니다.";
			this.label_uid.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(584, 311);
			this.Controls.Add(panel_center);
			this.Controls.Add(panel_left);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(600, 350);
			this.Name = "MainForm";
			this.Text = "Science# Report Share";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.Load += new System.EventHandler(this.MainForm_Load);
			panel_center.ResumeLayout(false);
			panel_center.PerformLayout();
			panel_left.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
