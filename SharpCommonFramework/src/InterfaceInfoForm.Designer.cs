using com.bridara.scapp.uicommon;

namespace SharpCommonFramework {
	partial class InterfaceInfoForm {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.groupBox_deviceList = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.wirelessListBox = new ImageListBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.interfaceListBox = new ImageListBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.qusbListBox = new ImageListBox();
			this.button_new_bt_pairing = new System.Windows.Forms.Button();
			this.button_connect = new System.Windows.Forms.Button();
			this.groupBox_connectDevice = new System.Windows.Forms.GroupBox();
			this.label_connectDeviceDesc = new System.Windows.Forms.Label();
			this.button_disconnect = new System.Windows.Forms.Button();
			this.label_connectDeviceName = new System.Windows.Forms.Label();
			this.pictureBox_connectDevice = new System.Windows.Forms.PictureBox();
			this.label_form_title = new System.Windows.Forms.Label();
			this.button_exit = new ImageButton();
			System.Windows.Forms.Panel panel_wrap_form = new System.Windows.Forms.Panel();
			System.Windows.Forms.Panel panel_deviceList_top = new System.Windows.Forms.Panel();
			System.Windows.Forms.Panel panel_top = new System.Windows.Forms.Panel();
			System.Windows.Forms.Panel panel_dummy = new System.Windows.Forms.Panel();
			panel_wrap_form.SuspendLayout();
			this.groupBox_deviceList.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			panel_deviceList_top.SuspendLayout();
			this.groupBox_connectDevice.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_connectDevice)).BeginInit();
			panel_top.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel_wrap_form
			// 
			panel_wrap_form.BackColor = System.Drawing.Color.FromArgb(218, 240, 248);
			panel_wrap_form.Controls.Add(this.groupBox_deviceList);
			panel_wrap_form.Controls.Add(this.groupBox_connectDevice);
			panel_wrap_form.Controls.Add(panel_top);
			panel_wrap_form.Dock = System.Windows.Forms.DockStyle.Fill;
			panel_wrap_form.Location = new System.Drawing.Point(8, 38);
			panel_wrap_form.Margin = new System.Windows.Forms.Padding(0);
			panel_wrap_form.Name = "panel_wrap_form";
			panel_wrap_form.Size = new System.Drawing.Size(661, 1154);
			panel_wrap_form.TabIndex = 6;
			// 
			// groupBox_deviceList
			// 
			this.groupBox_deviceList.BackColor = System.Drawing.Color.White;
			this.groupBox_deviceList.Controls.Add(this.groupBox3);
			this.groupBox_deviceList.Controls.Add(this.groupBox2);
			this.groupBox_deviceList.Controls.Add(this.groupBox1);
			this.groupBox_deviceList.Controls.Add(panel_deviceList_top);
			this.groupBox_deviceList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox_deviceList.Location = new System.Drawing.Point(0, 252);
			this.groupBox_deviceList.Margin = new System.Windows.Forms.Padding(4);
			this.groupBox_deviceList.Name = "groupBox_deviceList";
			this.groupBox_deviceList.Padding = new System.Windows.Forms.Padding(15);
			this.groupBox_deviceList.Size = new System.Drawing.Size(661, 902);
			this.groupBox_deviceList.TabIndex = 5;
			this.groupBox_deviceList.TabStop = false;
			this.groupBox_deviceList.Text = "Select Device";
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox3.AutoSize = true;
			this.groupBox3.Controls.Add(this.wirelessListBox);
			this.groupBox3.Location = new System.Drawing.Point(15, 365);
			this.groupBox3.Margin = new System.Windows.Forms.Padding(4);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Padding = new System.Windows.Forms.Padding(4);
			this.groupBox3.Size = new System.Drawing.Size(627, 329);
			this.groupBox3.TabIndex = 11;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Wireless Sensors";
			// 
			// wirelessListBox
			// 
			this.wirelessListBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wirelessListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.wirelessListBox.FontDetail = new System.Drawing.Font("맑은 고딕", 9F);
			this.wirelessListBox.FormattingEnabled = true;
			this.wirelessListBox.HorizontalScrollbar = true;
			this.wirelessListBox.ImageSize = new System.Drawing.Size(64, 64);
			this.wirelessListBox.IntegralHeight = false;
			this.wirelessListBox.ItemHeight = 72;
			this.wirelessListBox.Location = new System.Drawing.Point(4, 28);
			this.wirelessListBox.Margin = new System.Windows.Forms.Padding(4);
			this.wirelessListBox.Name = "wirelessListBox";
			this.wirelessListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
			this.wirelessListBox.Size = new System.Drawing.Size(619, 297);
			this.wirelessListBox.TabIndex = 0;
			this.wirelessListBox.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.wirelessListBox.UseCustomMouseHandle = false;
			this.wirelessListBox.SelectedIndexChanged += new System.EventHandler(this.deviceListBox_SelectedIndexChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.AutoSize = true;
			this.groupBox2.Controls.Add(this.interfaceListBox);
			this.groupBox2.Location = new System.Drawing.Point(15, 113);
			this.groupBox2.Margin = new System.Windows.Forms.Padding(4);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Padding = new System.Windows.Forms.Padding(4);
			this.groupBox2.Size = new System.Drawing.Size(627, 247);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Interface , Multi Sensor";
			// 
			// interfaceListBox
			// 
			this.interfaceListBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.interfaceListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.interfaceListBox.FontDetail = new System.Drawing.Font("맑은 고딕", 9F);
			this.interfaceListBox.FormattingEnabled = true;
			this.interfaceListBox.ImageSize = new System.Drawing.Size(64, 64);
			this.interfaceListBox.IntegralHeight = false;
			this.interfaceListBox.ItemHeight = 72;
			this.interfaceListBox.Location = new System.Drawing.Point(4, 28);
			this.interfaceListBox.Margin = new System.Windows.Forms.Padding(4);
			this.interfaceListBox.Name = "interfaceListBox";
			this.interfaceListBox.Size = new System.Drawing.Size(619, 215);
			this.interfaceListBox.TabIndex = 7;
			this.interfaceListBox.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.interfaceListBox.UseCustomMouseHandle = false;
			this.interfaceListBox.SelectedIndexChanged += new System.EventHandler(this.deviceListBox_SelectedIndexChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.AutoSize = true;
			this.groupBox1.Controls.Add(this.qusbListBox);
			this.groupBox1.Location = new System.Drawing.Point(15, 691);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
			this.groupBox1.Size = new System.Drawing.Size(627, 207);
			this.groupBox1.TabIndex = 10;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "QUSB Sensors";
			// 
			// qusbListBox
			// 
			this.qusbListBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.qusbListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.qusbListBox.FontDetail = new System.Drawing.Font("맑은 고딕", 9F);
			this.qusbListBox.FormattingEnabled = true;
			this.qusbListBox.ImageSize = new System.Drawing.Size(64, 64);
			this.qusbListBox.IntegralHeight = false;
			this.qusbListBox.ItemHeight = 72;
			this.qusbListBox.Location = new System.Drawing.Point(4, 28);
			this.qusbListBox.Margin = new System.Windows.Forms.Padding(4);
			this.qusbListBox.Name = "qusbListBox";
			this.qusbListBox.Size = new System.Drawing.Size(619, 175);
			this.qusbListBox.TabIndex = 0;
			this.qusbListBox.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.qusbListBox.UseCustomMouseHandle = false;
			this.qusbListBox.SelectedIndexChanged += new System.EventHandler(this.deviceListBox_SelectedIndexChanged);
			// 
			// panel_deviceList_top
			// 
			panel_deviceList_top.Controls.Add(this.button_new_bt_pairing);
			panel_deviceList_top.Controls.Add(this.button_connect);
			panel_deviceList_top.Dock = System.Windows.Forms.DockStyle.Top;
			panel_deviceList_top.Location = new System.Drawing.Point(15, 39);
			panel_deviceList_top.Margin = new System.Windows.Forms.Padding(4);
			panel_deviceList_top.Name = "panel_deviceList_top";
			panel_deviceList_top.Size = new System.Drawing.Size(631, 66);
			panel_deviceList_top.TabIndex = 8;
			// 
			// button_new_bt_pairing
			// 
			this.button_new_bt_pairing.BackColor = System.Drawing.Color.FromArgb(116, 198, 239);
			this.button_new_bt_pairing.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_new_bt_pairing.ForeColor = System.Drawing.Color.White;
			this.button_new_bt_pairing.Location = new System.Drawing.Point(334, 0);
			this.button_new_bt_pairing.Margin = new System.Windows.Forms.Padding(9);
			this.button_new_bt_pairing.Name = "button_new_bt_pairing";
			this.button_new_bt_pairing.Size = new System.Drawing.Size(280, 60);
			this.button_new_bt_pairing.TabIndex = 1;
			this.button_new_bt_pairing.Text = "Add bluetooth device";
			this.button_new_bt_pairing.UseVisualStyleBackColor = false;
			this.button_new_bt_pairing.Click += new System.EventHandler(this.button_bt_pairing_Click);
			// 
			// button_connect
			// 
			this.button_connect.BackColor = System.Drawing.Color.FromArgb(116, 198, 239);
			this.button_connect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_connect.ForeColor = System.Drawing.Color.White;
			this.button_connect.Location = new System.Drawing.Point(9, 0);
			this.button_connect.Margin = new System.Windows.Forms.Padding(9);
			this.button_connect.Name = "button_connect";
			this.button_connect.Size = new System.Drawing.Size(280, 60);
			this.button_connect.TabIndex = 6;
			this.button_connect.Text = "Connect";
			this.button_connect.UseVisualStyleBackColor = false;
			this.button_connect.Click += new System.EventHandler(this.button_connect_Click);
			// 
			// groupBox_connectDevice
			// 
			this.groupBox_connectDevice.BackColor = System.Drawing.Color.White;
			this.groupBox_connectDevice.Controls.Add(this.label_connectDeviceDesc);
			this.groupBox_connectDevice.Controls.Add(this.button_disconnect);
			this.groupBox_connectDevice.Controls.Add(this.label_connectDeviceName);
			this.groupBox_connectDevice.Controls.Add(this.pictureBox_connectDevice);
			this.groupBox_connectDevice.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBox_connectDevice.Location = new System.Drawing.Point(0, 87);
			this.groupBox_connectDevice.Margin = new System.Windows.Forms.Padding(4);
			this.groupBox_connectDevice.Name = "groupBox_connectDevice";
			this.groupBox_connectDevice.Padding = new System.Windows.Forms.Padding(15);
			this.groupBox_connectDevice.Size = new System.Drawing.Size(661, 165);
			this.groupBox_connectDevice.TabIndex = 4;
			this.groupBox_connectDevice.TabStop = false;
			this.groupBox_connectDevice.Text = "Connected device";
			// 
			// label_connectDeviceDesc
			// 
			this.label_connectDeviceDesc.BackColor = System.Drawing.Color.White;
			this.label_connectDeviceDesc.ForeColor = System.Drawing.Color.Blue;
			this.label_connectDeviceDesc.Location = new System.Drawing.Point(124, 88);
			this.label_connectDeviceDesc.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label_connectDeviceDesc.Name = "label_connectDeviceDesc";
			this.label_connectDeviceDesc.Padding = new System.Windows.Forms.Padding(4);
			this.label_connectDeviceDesc.Size = new System.Drawing.Size(514, 81);
			this.label_connectDeviceDesc.TabIndex = 6;
			this.label_connectDeviceDesc.Text = "label_info";
			// 
			// button_disconnect
			// 
			this.button_disconnect.BackColor = System.Drawing.Color.FromArgb(116, 198, 239);
			this.button_disconnect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_disconnect.ForeColor = System.Drawing.Color.White;
			this.button_disconnect.Location = new System.Drawing.Point(522, 34);
			this.button_disconnect.Margin = new System.Windows.Forms.Padding(4);
			this.button_disconnect.Name = "button_disconnect";
			this.button_disconnect.Size = new System.Drawing.Size(120, 60);
			this.button_disconnect.TabIndex = 5;
			this.button_disconnect.Text = "Disconnect";
			this.button_disconnect.UseVisualStyleBackColor = false;
			this.button_disconnect.Click += new System.EventHandler(this.button_disconnect_Click);
			// 
			// label_connectDeviceName
			// 
			this.label_connectDeviceName.BackColor = System.Drawing.Color.White;
			this.label_connectDeviceName.ForeColor = System.Drawing.Color.Blue;
			this.label_connectDeviceName.Location = new System.Drawing.Point(124, 44);
			this.label_connectDeviceName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label_connectDeviceName.MaximumSize = new System.Drawing.Size(500, 190);
			this.label_connectDeviceName.Name = "label_connectDeviceName";
			this.label_connectDeviceName.Padding = new System.Windows.Forms.Padding(4);
			this.label_connectDeviceName.Size = new System.Drawing.Size(480, 45);
			this.label_connectDeviceName.TabIndex = 4;
			this.label_connectDeviceName.Text = "label_info";
			// 
			// pictureBox_connectDevice
			// 
			this.pictureBox_connectDevice.Location = new System.Drawing.Point(20, 44);
			this.pictureBox_connectDevice.Margin = new System.Windows.Forms.Padding(4);
			this.pictureBox_connectDevice.Name = "pictureBox_connectDevice";
			this.pictureBox_connectDevice.Size = new System.Drawing.Size(96, 96);
			this.pictureBox_connectDevice.TabIndex = 3;
			this.pictureBox_connectDevice.TabStop = false;
			// 
			// panel_top
			// 
			panel_top.Controls.Add(this.label_form_title);
			panel_top.Controls.Add(this.button_exit);
			panel_top.Controls.Add(panel_dummy);
			panel_top.Dock = System.Windows.Forms.DockStyle.Top;
			panel_top.Location = new System.Drawing.Point(0, 0);
			panel_top.Margin = new System.Windows.Forms.Padding(0);
			panel_top.Name = "panel_top";
			panel_top.Padding = new System.Windows.Forms.Padding(4);
			panel_top.Size = new System.Drawing.Size(661, 87);
			panel_top.TabIndex = 6;
			// 
			// label_form_title
			// 
			this.label_form_title.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label_form_title.Font = new System.Drawing.Font("맑은 고딕", 14F, System.Drawing.FontStyle.Bold);
			this.label_form_title.Location = new System.Drawing.Point(82, 4);
			this.label_form_title.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label_form_title.Name = "label_form_title";
			this.label_form_title.Size = new System.Drawing.Size(523, 79);
			this.label_form_title.TabIndex = 1;
			this.label_form_title.Text = "Interface info";
			this.label_form_title.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// button_exit
			// 
			this.button_exit.BackColor = System.Drawing.Color.FromArgb(116, 198, 239);
			this.button_exit.Dock = System.Windows.Forms.DockStyle.Right;
			this.button_exit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_exit.ForeColor = System.Drawing.Color.White;
			this.button_exit.Image = SharpCommonFramework.Properties.Resources.tesla_icon_exit;
			this.button_exit.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.button_exit.ImageOver = null;
			this.button_exit.ImagePressed = null;
			this.button_exit.Location = new System.Drawing.Point(605, 4);
			this.button_exit.Margin = new System.Windows.Forms.Padding(4);
			this.button_exit.Name = "button_exit";
			this.button_exit.Size = new System.Drawing.Size(52, 79);
			this.button_exit.TabIndex = 2;
			this.button_exit.Text = "Exit";
			this.button_exit.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.button_exit.UseVisualStyleBackColor = false;
			this.button_exit.Click += new System.EventHandler(this.button_exit_Click);
			// 
			// panel_dummy
			// 
			panel_dummy.Dock = System.Windows.Forms.DockStyle.Left;
			panel_dummy.Location = new System.Drawing.Point(4, 4);
			panel_dummy.Margin = new System.Windows.Forms.Padding(4);
			panel_dummy.Name = "panel_dummy";
			panel_dummy.Size = new System.Drawing.Size(78, 79);
			panel_dummy.TabIndex = 4;
			// 
			// InterfaceInfoForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(144F, 144F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.AutoScrollMinSize = new System.Drawing.Size(0, 800);
			this.AutoSize = true;
			this.BackColor = System.Drawing.Color.FromArgb(13, 122, 191);
			this.ClientSize = new System.Drawing.Size(677, 1200);
			this.ControlBox = false;
			this.Controls.Add(panel_wrap_form);
			this.Font = new System.Drawing.Font("맑은 고딕", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
			this.ForeColor = System.Drawing.Color.FromArgb(52, 50, 24);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InterfaceInfoForm";
			this.Padding = new System.Windows.Forms.Padding(8, 38, 8, 8);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = " ";
			panel_wrap_form.ResumeLayout(false);
			this.groupBox_deviceList.ResumeLayout(false);
			this.groupBox_deviceList.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			panel_deviceList_top.ResumeLayout(false);
			this.groupBox_connectDevice.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_connectDevice)).EndInit();
			panel_top.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private ImageButton button_exit;
		private System.Windows.Forms.PictureBox pictureBox_connectDevice;
		private System.Windows.Forms.Button button_disconnect;
		private System.Windows.Forms.Label label_connectDeviceName;
		private System.Windows.Forms.GroupBox groupBox_deviceList;
		private System.Windows.Forms.Button button_new_bt_pairing;
		private System.Windows.Forms.Button button_connect;
		private System.Windows.Forms.Label label_form_title;
		private System.Windows.Forms.GroupBox groupBox_connectDevice;
		private System.Windows.Forms.Label label_connectDeviceDesc;
		private System.Windows.Forms.GroupBox groupBox3;
		private ImageListBox wirelessListBox;
		private System.Windows.Forms.GroupBox groupBox2;
		private ImageListBox interfaceListBox;
		private System.Windows.Forms.GroupBox groupBox1;
		private ImageListBox qusbListBox;
	}
}
