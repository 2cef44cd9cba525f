namespace SharpCommonFramework
{
	partial class ChartSelectForm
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
			this.imageListBox = new com.bridara.scapp.uicommon.ImageListBox();
			this.button_from_file = new System.Windows.Forms.Button();
			this.label_sub_title = new System.Windows.Forms.Label();
			this.label_form_title = new System.Windows.Forms.Label();
			this.button_cancel = new com.bridara.scapp.uicommon.ImageButton();
			this.button_apply = new com.bridara.scapp.uicommon.ImageButton();
			System.Windows.Forms.Panel panel_wrap_form = new System.Windows.Forms.Panel();
			System.Windows.Forms.Panel panel_top = new System.Windows.Forms.Panel();
			panel_wrap_form.SuspendLayout();
			panel_top.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel_wrap_form
			// 
			panel_wrap_form.BackColor = System.Drawing.Color.FromArgb(218, 240, 248);
			panel_wrap_form.Controls.Add(this.imageListBox);
			panel_wrap_form.Controls.Add(this.button_from_file);
			panel_wrap_form.Controls.Add(this.label_sub_title);
			panel_wrap_form.Controls.Add(panel_top);
			panel_wrap_form.Dock = System.Windows.Forms.DockStyle.Fill;
			panel_wrap_form.Location = new System.Drawing.Point(5, 25);
			panel_wrap_form.Margin = new System.Windows.Forms.Padding(0);
			panel_wrap_form.Name = "panel_wrap_form";
			panel_wrap_form.Size = new System.Drawing.Size(390, 490);
			panel_wrap_form.TabIndex = 0;
			// 
			// imageListBox
			// 
			this.imageListBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.imageListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.imageListBox.FontDetail = null;
			this.imageListBox.FormattingEnabled = true;
			this.imageListBox.ImageSize = new System.Drawing.Size(250, 175);
			this.imageListBox.IntegralHeight = false;
			this.imageListBox.ItemHeight = 181;
			this.imageListBox.Location = new System.Drawing.Point(0, 94);
			this.imageListBox.Name = "imageListBox";
			this.imageListBox.Size = new System.Drawing.Size(390, 396);
			this.imageListBox.TabIndex = 5;
			this.imageListBox.SelectedIndexChanged += new System.EventHandler(this.imageListBox_SelectedIndexChanged);
			this.imageListBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.imageListBox_MouseDoubleClick);
			// 
			// button_from_file
			// 
			this.button_from_file.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.button_from_file.AutoSize = true;
			this.button_from_file.BackColor = System.Drawing.Color.FromArgb(116, 198, 239);
			this.button_from_file.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_from_file.ForeColor = System.Drawing.Color.White;
			this.button_from_file.Location = new System.Drawing.Point(242, 61);
			this.button_from_file.Name = "button_from_file";
			this.button_from_file.Size = new System.Drawing.Size(145, 30);
			this.button_from_file.TabIndex = 4;
			this.button_from_file.Text = "From File ...";
			this.button_from_file.UseVisualStyleBackColor = false;
			this.button_from_file.Click += new System.EventHandler(this.button_from_file_Click);
			// 
			// label_sub_title
			// 
			this.label_sub_title.BackColor = System.Drawing.Color.FromArgb(73, 171, 210);
			this.label_sub_title.Dock = System.Windows.Forms.DockStyle.Top;
			this.label_sub_title.Font = new System.Drawing.Font("맑은 고딕", 12F, System.Drawing.FontStyle.Bold);
			this.label_sub_title.ForeColor = System.Drawing.Color.White;
			this.label_sub_title.Location = new System.Drawing.Point(0, 58);
			this.label_sub_title.Margin = new System.Windows.Forms.Padding(0);
			this.label_sub_title.Name = "label_sub_title";
			this.label_sub_title.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.label_sub_title.Size = new System.Drawing.Size(390, 36);
			this.label_sub_title.TabIndex = 1;
			this.label_sub_title.Text = "Chart to capture screenshot";
			this.label_sub_title.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel_top
			// 
			panel_top.Controls.Add(this.label_form_title);
			panel_top.Controls.Add(this.button_cancel);
			panel_top.Controls.Add(this.button_apply);
			panel_top.Dock = System.Windows.Forms.DockStyle.Top;
			panel_top.Location = new System.Drawing.Point(0, 0);
			panel_top.Margin = new System.Windows.Forms.Padding(0);
			panel_top.Name = "panel_top";
			panel_top.Padding = new System.Windows.Forms.Padding(3);
			panel_top.Size = new System.Drawing.Size(390, 58);
			panel_top.TabIndex = 1;
			// 
			// label_form_title
			// 
			this.label_form_title.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label_form_title.Font = new System.Drawing.Font("맑은 고딕", 14F, System.Drawing.FontStyle.Bold);
			this.label_form_title.Location = new System.Drawing.Point(55, 3);
			this.label_form_title.Name = "label_form_title";
			this.label_form_title.Size = new System.Drawing.Size(280, 52);
			this.label_form_title.TabIndex = 1;
			this.label_form_title.Text = "Chart Select";
			this.label_form_title.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// button_cancel
			// 
			this.button_cancel.BackColor = System.Drawing.Color.FromArgb(116, 198, 239);
			this.button_cancel.Dock = System.Windows.Forms.DockStyle.Left;
			this.button_cancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_cancel.ForeColor = System.Drawing.Color.White;
			this.button_cancel.Image = global::SharpCommonFramework.Properties.Resources.tesla_icon_cancel;
			this.button_cancel.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.button_cancel.Location = new System.Drawing.Point(3, 3);
			this.button_cancel.Name = "button_cancel";
			this.button_cancel.Size = new System.Drawing.Size(52, 52);
			this.button_cancel.TabIndex = 5;
			this.button_cancel.Text = "cancel";
			this.button_cancel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.button_cancel.UseVisualStyleBackColor = false;
			this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
			// 
			// button_apply
			// 
			this.button_apply.BackColor = System.Drawing.Color.FromArgb(116, 198, 239);
			this.button_apply.Dock = System.Windows.Forms.DockStyle.Right;
			this.button_apply.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_apply.ForeColor = System.Drawing.Color.White;
			this.button_apply.Image = global::SharpCommonFramework.Properties.Resources.tesla_icon_ok;
			this.button_apply.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.button_apply.Location = new System.Drawing.Point(335, 3);
			this.button_apply.Name = "button_apply";
			this.button_apply.Size = new System.Drawing.Size(52, 52);
			this.button_apply.TabIndex = 0;
			this.button_apply.Text = "apply";
			this.button_apply.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.button_apply.UseVisualStyleBackColor = false;
			this.button_apply.Click += new System.EventHandler(this.button_apply_Click);
			// 
			// ChartSelectForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.FromArgb(13, 122, 191);
			this.ClientSize = new System.Drawing.Size(400, 520);
			this.ControlBox = false;
			this.Controls.Add(panel_wrap_form);
			this.Font = new System.Drawing.Font("맑은 고딕", 9F);
			this.ForeColor = System.Drawing.Color.FromArgb(52, 50, 24);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChartSelectForm";
			this.Padding = new System.Windows.Forms.Padding(5, 25, 5, 5);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			panel_wrap_form.ResumeLayout(false);
			panel_wrap_form.PerformLayout();
			panel_top.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Label label_form_title;
		private com.bridara.scapp.uicommon.ImageButton button_apply;
		private System.Windows.Forms.Label label_sub_title;
		private com.bridara.scapp.uicommon.ImageButton button_cancel;
		private System.Windows.Forms.Button button_from_file;
		private com.bridara.scapp.uicommon.ImageListBox imageListBox;
	}
}
