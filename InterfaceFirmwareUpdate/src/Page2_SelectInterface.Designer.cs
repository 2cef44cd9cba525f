namespace InterfaceFirmwareUpdate
{
	partial class Page2_SelectInterface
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Page2_SelectInterface));
			this.label_select_interface = new System.Windows.Forms.Label();
			this.label_connection_type = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.button_KDWeather = new com.bridara.scapp.uicommon.ImageRadioButton();
			this.button_SmartCart = new com.bridara.scapp.uicommon.ImageRadioButton();
			this.button_Wireless = new com.bridara.scapp.uicommon.ImageRadioButton();
			this.pictureBox_usb = new com.bridara.scapp.uicommon.GrayscalePictureBox();
			this.pictureBox_bluetooth = new com.bridara.scapp.uicommon.GrayscalePictureBox();
			this.button_SensorBox = new com.bridara.scapp.uicommon.ImageRadioButton();
			this.button_SmartLinker = new com.bridara.scapp.uicommon.ImageRadioButton();
			this.button_FreeLinker2 = new com.bridara.scapp.uicommon.ImageRadioButton();
			this.button_FreeLinker = new com.bridara.scapp.uicommon.ImageRadioButton();
			this.button_Max = new com.bridara.scapp.uicommon.ImageRadioButton();
			this.button_Pro = new com.bridara.scapp.uicommon.ImageRadioButton();
			this.button_Lite = new com.bridara.scapp.uicommon.ImageRadioButton();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_usb)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_bluetooth)).BeginInit();
			this.SuspendLayout();
			// 
			// label_select_interface
			// 
			this.label_select_interface.AutoSize = true;
			this.label_select_interface.Location = new System.Drawing.Point(12, 12);
			this.label_select_interface.Name = "label_select_interface";
			this.label_select_interface.Size = new System.Drawing.Size(290, 12);
			this.label_select_interface.TabIndex = 0;
			this.label_select_interface.Text = "Please choose interface that you want to upgrade.";
			// 
			// label_connection_type
			// 
			this.label_connection_type.AutoSize = true;
			this.label_connection_type.Location = new System.Drawing.Point(377, 39);
			this.label_connection_type.Name = "label_connection_type";
			this.label_connection_type.Size = new System.Drawing.Size(203, 12);
			this.label_connection_type.TabIndex = 9;
			this.label_connection_type.Text = "Available way to connect interface.";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(27, 37);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 12);
			this.label1.TabIndex = 12;
			this.label1.Text = "ScLite";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(98, 37);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(39, 12);
			this.label2.TabIndex = 13;
			this.label2.Text = "ScPro";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(169, 37);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(36, 12);
			this.label3.TabIndex = 14;
			this.label3.Text = "Max3";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(234, 37);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(53, 12);
			this.label4.TabIndex = 15;
			this.label4.Text = "Wireless";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(16, 141);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(64, 12);
			this.label5.TabIndex = 16;
			this.label5.Text = "FreeLinker";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(82, 141);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(70, 12);
			this.label6.TabIndex = 17;
			this.label6.Text = "FreeLinker2";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(154, 141);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(72, 12);
			this.label7.TabIndex = 18;
			this.label7.Text = "SmartLinker";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(227, 141);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(67, 12);
			this.label8.TabIndex = 19;
			this.label8.Text = "SensorBox";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(297, 39);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(61, 12);
			this.label9.TabIndex = 21;
			this.label9.Text = "SmartCart";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(297, 141);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(66, 12);
			this.label10.TabIndex = 23;
			this.label10.Text = "KDWeather";
			// 
			// button_KDWeather
			// 
			this.button_KDWeather.Appearance = System.Windows.Forms.Appearance.Button;
			this.button_KDWeather.BackColor = System.Drawing.Color.Transparent;
			this.button_KDWeather.BackgroundImagePressed = null;
			this.button_KDWeather.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
			this.button_KDWeather.FlatAppearance.BorderSize = 0;
			this.button_KDWeather.FlatAppearance.CheckedBackColor = System.Drawing.Color.Transparent;
			this.button_KDWeather.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.button_KDWeather.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.button_KDWeather.Image = global::InterfaceFirmwareUpdate.Properties.Resources.interface_kd_weather;
			this.button_KDWeather.ImageOver = null;
			this.button_KDWeather.ImagePressed = null;
			this.button_KDWeather.Location = new System.Drawing.Point(294, 158);
			this.button_KDWeather.Name = "button_KDWeather";
			this.button_KDWeather.PressedForeColor = System.Drawing.SystemColors.ControlText;
			this.button_KDWeather.Size = new System.Drawing.Size(70, 70);
			this.button_KDWeather.TabIndex = 22;
			this.button_KDWeather.TabStop = true;
			this.button_KDWeather.UseVisualStyleBackColor = false;
			// 
			// button_SmartCart
			// 
			this.button_SmartCart.Appearance = System.Windows.Forms.Appearance.Button;
			this.button_SmartCart.BackColor = System.Drawing.Color.Transparent;
			this.button_SmartCart.BackgroundImagePressed = null;
			this.button_SmartCart.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
			this.button_SmartCart.FlatAppearance.BorderSize = 0;
			this.button_SmartCart.FlatAppearance.CheckedBackColor = System.Drawing.Color.Transparent;
			this.button_SmartCart.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.button_SmartCart.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.button_SmartCart.Image = ((System.Drawing.Image)(resources.GetObject("button_SmartCart.Image")));
			this.button_SmartCart.ImageOver = null;
			this.button_SmartCart.ImagePressed = null;
			this.button_SmartCart.Location = new System.Drawing.Point(294, 56);
			this.button_SmartCart.Name = "button_SmartCart";
			this.button_SmartCart.PressedForeColor = System.Drawing.SystemColors.ControlText;
			this.button_SmartCart.Size = new System.Drawing.Size(70, 70);
			this.button_SmartCart.TabIndex = 20;
			this.button_SmartCart.TabStop = true;
			this.button_SmartCart.UseVisualStyleBackColor = false;
			// 
			// button_Wireless
			// 
			this.button_Wireless.Appearance = System.Windows.Forms.Appearance.Button;
			this.button_Wireless.BackColor = System.Drawing.Color.Transparent;
			this.button_Wireless.BackgroundImagePressed = null;
			this.button_Wireless.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
			this.button_Wireless.FlatAppearance.BorderSize = 0;
			this.button_Wireless.FlatAppearance.CheckedBackColor = System.Drawing.Color.Transparent;
			this.button_Wireless.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.button_Wireless.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.button_Wireless.Image = global::InterfaceFirmwareUpdate.Properties.Resources.interface_wireless_sensor;
			this.button_Wireless.ImageOver = null;
			this.button_Wireless.ImagePressed = null;
			this.button_Wireless.Location = new System.Drawing.Point(224, 56);
			this.button_Wireless.Name = "button_Wireless";
			this.button_Wireless.PressedForeColor = System.Drawing.SystemColors.ControlText;
			this.button_Wireless.Size = new System.Drawing.Size(70, 70);
			this.button_Wireless.TabIndex = 11;
			this.button_Wireless.TabStop = true;
			this.button_Wireless.UseVisualStyleBackColor = false;
			// 
			// pictureBox_usb
			// 
			this.pictureBox_usb.Image = global::InterfaceFirmwareUpdate.Properties.Resources.usb;
			this.pictureBox_usb.Location = new System.Drawing.Point(379, 66);
			this.pictureBox_usb.Name = "pictureBox_usb";
			this.pictureBox_usb.Size = new System.Drawing.Size(60, 60);
			this.pictureBox_usb.TabIndex = 8;
			this.pictureBox_usb.TabStop = false;
			// 
			// pictureBox_bluetooth
			// 
			this.pictureBox_bluetooth.Image = global::InterfaceFirmwareUpdate.Properties.Resources.bluetooth;
			this.pictureBox_bluetooth.Location = new System.Drawing.Point(445, 66);
			this.pictureBox_bluetooth.Name = "pictureBox_bluetooth";
			this.pictureBox_bluetooth.Size = new System.Drawing.Size(60, 60);
			this.pictureBox_bluetooth.TabIndex = 7;
			this.pictureBox_bluetooth.TabStop = false;
			// 
			// button_SensorBox
			// 
			this.button_SensorBox.Appearance = System.Windows.Forms.Appearance.Button;
			this.button_SensorBox.BackColor = System.Drawing.Color.Transparent;
			this.button_SensorBox.BackgroundImagePressed = null;
			this.button_SensorBox.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
			this.button_SensorBox.FlatAppearance.BorderSize = 0;
			this.button_SensorBox.FlatAppearance.CheckedBackColor = System.Drawing.Color.Transparent;
			this.button_SensorBox.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.button_SensorBox.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.button_SensorBox.Image = global::InterfaceFirmwareUpdate.Properties.Resources.interface_sensor_box;
			this.button_SensorBox.ImageOver = null;
			this.button_SensorBox.ImagePressed = null;
			this.button_SensorBox.Location = new System.Drawing.Point(224, 158);
			this.button_SensorBox.Name = "button_SensorBox";
			this.button_SensorBox.PressedForeColor = System.Drawing.SystemColors.ControlText;
			this.button_SensorBox.Size = new System.Drawing.Size(70, 70);
			this.button_SensorBox.TabIndex = 6;
			this.button_SensorBox.TabStop = true;
			this.button_SensorBox.UseVisualStyleBackColor = false;
			// 
			// button_SmartLinker
			// 
			this.button_SmartLinker.Appearance = System.Windows.Forms.Appearance.Button;
			this.button_SmartLinker.BackColor = System.Drawing.Color.Transparent;
			this.button_SmartLinker.BackgroundImagePressed = null;
			this.button_SmartLinker.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
			this.button_SmartLinker.FlatAppearance.BorderSize = 0;
			this.button_SmartLinker.FlatAppearance.CheckedBackColor = System.Drawing.Color.Transparent;
			this.button_SmartLinker.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.button_SmartLinker.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.button_SmartLinker.Image = global::InterfaceFirmwareUpdate.Properties.Resources.interface_smart_linker;
			this.button_SmartLinker.ImageOver = null;
			this.button_SmartLinker.ImagePressed = null;
			this.button_SmartLinker.Location = new System.Drawing.Point(154, 158);
			this.button_SmartLinker.Name = "button_SmartLinker";
			this.button_SmartLinker.PressedForeColor = System.Drawing.SystemColors.ControlText;
			this.button_SmartLinker.Size = new System.Drawing.Size(70, 70);
			this.button_SmartLinker.TabIndex = 5;
			this.button_SmartLinker.TabStop = true;
			this.button_SmartLinker.UseVisualStyleBackColor = false;
			// 
			// button_FreeLinker2
			// 
			this.button_FreeLinker2.Appearance = System.Windows.Forms.Appearance.Button;
			this.button_FreeLinker2.BackColor = System.Drawing.Color.Transparent;
			this.button_FreeLinker2.BackgroundImagePressed = null;
			this.button_FreeLinker2.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
			this.button_FreeLinker2.FlatAppearance.BorderSize = 0;
			this.button_FreeLinker2.FlatAppearance.CheckedBackColor = System.Drawing.Color.Transparent;
			this.button_FreeLinker2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.button_FreeLinker2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.button_FreeLinker2.Image = ((System.Drawing.Image)(resources.GetObject("button_FreeLinker2.Image")));
			this.button_FreeLinker2.ImageOver = null;
			this.button_FreeLinker2.ImagePressed = null;
			this.button_FreeLinker2.Location = new System.Drawing.Point(84, 158);
			this.button_FreeLinker2.Name = "button_FreeLinker2";
			this.button_FreeLinker2.PressedForeColor = System.Drawing.SystemColors.ControlText;
			this.button_FreeLinker2.Size = new System.Drawing.Size(70, 70);
			this.button_FreeLinker2.TabIndex = 4;
			this.button_FreeLinker2.TabStop = true;
			this.button_FreeLinker2.UseVisualStyleBackColor = false;
			// 
			// button_FreeLinker
			// 
			this.button_FreeLinker.Appearance = System.Windows.Forms.Appearance.Button;
			this.button_FreeLinker.BackColor = System.Drawing.Color.Transparent;
			this.button_FreeLinker.BackgroundImagePressed = null;
			this.button_FreeLinker.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
			this.button_FreeLinker.FlatAppearance.BorderSize = 0;
			this.button_FreeLinker.FlatAppearance.CheckedBackColor = System.Drawing.Color.Transparent;
			this.button_FreeLinker.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.button_FreeLinker.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.button_FreeLinker.Image = ((System.Drawing.Image)(resources.GetObject("button_FreeLinker.Image")));
			this.button_FreeLinker.ImageOver = null;
			this.button_FreeLinker.ImagePressed = null;
			this.button_FreeLinker.Location = new System.Drawing.Point(14, 158);
			this.button_FreeLinker.Name = "button_FreeLinker";
			this.button_FreeLinker.PressedForeColor = System.Drawing.SystemColors.ControlText;
			this.button_FreeLinker.Size = new System.Drawing.Size(70, 70);
			this.button_FreeLinker.TabIndex = 4;
			this.button_FreeLinker.TabStop = true;
			this.button_FreeLinker.UseVisualStyleBackColor = false;
			// 
			// button_Max
			// 
			this.button_Max.Appearance = System.Windows.Forms.Appearance.Button;
			this.button_Max.BackColor = System.Drawing.Color.Transparent;
			this.button_Max.BackgroundImagePressed = null;
			this.button_Max.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
			this.button_Max.FlatAppearance.BorderSize = 0;
			this.button_Max.FlatAppearance.CheckedBackColor = System.Drawing.Color.Transparent;
			this.button_Max.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.button_Max.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.button_Max.Image = global::InterfaceFirmwareUpdate.Properties.Resources.interface_max;
			this.button_Max.ImageOver = null;
			this.button_Max.ImagePressed = null;
			this.button_Max.Location = new System.Drawing.Point(154, 56);
			this.button_Max.Name = "button_Max";
			this.button_Max.PressedForeColor = System.Drawing.SystemColors.ControlText;
			this.button_Max.Size = new System.Drawing.Size(70, 70);
			this.button_Max.TabIndex = 3;
			this.button_Max.TabStop = true;
			this.button_Max.UseVisualStyleBackColor = false;
			// 
			// button_Pro
			// 
			this.button_Pro.Appearance = System.Windows.Forms.Appearance.Button;
			this.button_Pro.BackColor = System.Drawing.Color.Transparent;
			this.button_Pro.BackgroundImagePressed = null;
			this.button_Pro.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
			this.button_Pro.FlatAppearance.BorderSize = 0;
			this.button_Pro.FlatAppearance.CheckedBackColor = System.Drawing.Color.Transparent;
			this.button_Pro.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.button_Pro.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.button_Pro.Image = global::InterfaceFirmwareUpdate.Properties.Resources.interface_pro;
			this.button_Pro.ImageOver = null;
			this.button_Pro.ImagePressed = null;
			this.button_Pro.Location = new System.Drawing.Point(84, 56);
			this.button_Pro.Name = "button_Pro";
			this.button_Pro.PressedForeColor = System.Drawing.SystemColors.ControlText;
			this.button_Pro.Size = new System.Drawing.Size(70, 70);
			this.button_Pro.TabIndex = 2;
			this.button_Pro.TabStop = true;
			this.button_Pro.UseVisualStyleBackColor = false;
			// 
			// button_Lite
			// 
			this.button_Lite.Appearance = System.Windows.Forms.Appearance.Button;
			this.button_Lite.BackColor = System.Drawing.Color.Transparent;
			this.button_Lite.BackgroundImagePressed = null;
			this.button_Lite.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
			this.button_Lite.FlatAppearance.BorderSize = 0;
			this.button_Lite.FlatAppearance.CheckedBackColor = System.Drawing.Color.Transparent;
			this.button_Lite.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.button_Lite.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.button_Lite.Image = global::InterfaceFirmwareUpdate.Properties.Resources.interface_lite;
			this.button_Lite.ImageOver = null;
			this.button_Lite.ImagePressed = null;
			this.button_Lite.Location = new System.Drawing.Point(14, 56);
			this.button_Lite.Name = "button_Lite";
			this.button_Lite.PressedForeColor = System.Drawing.SystemColors.ControlText;
			this.button_Lite.Size = new System.Drawing.Size(70, 70);
			this.button_Lite.TabIndex = 1;
			this.button_Lite.TabStop = true;
			this.button_Lite.UseVisualStyleBackColor = false;
			// 
			// Page2_SelectInterface
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label10);
			this.Controls.Add(this.button_KDWeather);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.button_SmartCart);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.button_Wireless);
			this.Controls.Add(this.label_connection_type);
			this.Controls.Add(this.pictureBox_usb);
			this.Controls.Add(this.pictureBox_bluetooth);
			this.Controls.Add(this.button_SensorBox);
			this.Controls.Add(this.button_SmartLinker);
			this.Controls.Add(this.button_FreeLinker2);
			this.Controls.Add(this.button_FreeLinker);
			this.Controls.Add(this.button_Max);
			this.Controls.Add(this.button_Pro);
			this.Controls.Add(this.button_Lite);
			this.Controls.Add(this.label_select_interface);
			this.Name = "Page2_SelectInterface";
			this.Size = new System.Drawing.Size(596, 262);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_usb)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_bluetooth)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label label_select_interface;
		private com.bridara.scapp.uicommon.ImageRadioButton button_Lite;
		private com.bridara.scapp.uicommon.ImageRadioButton button_Pro;
		private com.bridara.scapp.uicommon.ImageRadioButton button_Max;
		private com.bridara.scapp.uicommon.ImageRadioButton button_FreeLinker;
		private com.bridara.scapp.uicommon.ImageRadioButton button_SmartLinker;
		private com.bridara.scapp.uicommon.ImageRadioButton button_SensorBox;
		private com.bridara.scapp.uicommon.GrayscalePictureBox pictureBox_bluetooth;
		private com.bridara.scapp.uicommon.GrayscalePictureBox pictureBox_usb;
		private System.Windows.Forms.Label label_connection_type;
		private com.bridara.scapp.uicommon.ImageRadioButton button_Wireless;
		private com.bridara.scapp.uicommon.ImageRadioButton button_FreeLinker2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private com.bridara.scapp.uicommon.ImageRadioButton button_SmartCart;
		private System.Windows.Forms.Label label10;
		private com.bridara.scapp.uicommon.ImageRadioButton button_KDWeather;
	}
}
