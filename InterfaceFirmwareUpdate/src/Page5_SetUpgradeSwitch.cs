/*
 * Wizard page for ScLite and ScPro devices that shows a picture of the upgrade switch position the
 * user must set. init enables every button and picks the image by device type. Next goes to the
 * upgrade start page. Back reopens the serial connection and returns to the version information
 * page.
 */
using com.bridara.common;
using com.bridara.scsdk;
using com.bridara.scapp.uicommon;

using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace InterfaceFirmwareUpdate
{
    public class Page5_SetUpgradeSwitch : UserControl, PageHandler
    {
        private const String TAG = "Page5_SetUpgradeSwitch";

        /*
         * Attributes
         */
        private UpgradeProcessObj mPObj;
        private PageNavigateNotifier mNotifier;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label_message;
        private System.Windows.Forms.PictureBox pictureBox_upgrade_switch;

        public Page5_SetUpgradeSwitch()
        {
            InitializeComponent();
            // initText needs label_message, which InitializeComponent creates, so this order
            // matters.
            initText();
        }

        public void init(UpgradeProcessObj obj, PageNavigateNotifier notifier, bool iswirelesssensor = false)
        {
            mPObj = obj;

            mNotifier = notifier;

            mNotifier.setPageState(this, PageState.AllEnable);

            // Only ScLite and ScPro have images here. Any other type is logged and the picture box
            // stays empty.
            switch (mPObj.mDeviceInfo.DeviceType)
            {
                case DEVICE_TYPE.ScLite:
                    pictureBox_upgrade_switch.Image = Properties.Resources.upgrade_switch_lite_1;
                    break;
                case DEVICE_TYPE.ScPro:
                    pictureBox_upgrade_switch.Image = Properties.Resources.upgrade_switch_pro_1;
                    break;
                default:
                    Log.e(TAG, "");
                    break;
            }
        }

        private void initText()
        {
            this.label_message.Text = StringRes.get(541058676);
            this.label_message.Font = FontManager.getInstance().APP_FONT_TITLE.getFont();
        }

        public void onMoveNext_Click()
        {
            mNotifier.setPageNavigate(this, Pages.UpgradeStartPage);
        }

        /// <summary>
        /// The connection is closed and reopened on the stored port and connection type before
        /// going back, because the info page reads the firmware version from the SDK in its init.
        /// </summary>
        public void onMoveBack_Click()
        {
            SMBLSDK sdk = SMBLSDK.getInstance();
            sdk.closeDevice();
            
            SerialPortConnection connection = new SerialPortConnection(
                mPObj.mDeviceInfo.Port,
                mPObj.mDeviceInfo.ConnectType);

            // openDevice takes an array of connections, and here the array holds exactly the one
            // built from the stored device info.
            sdk.openDevice(new SerialPortConnection[] { connection }, mPObj.mDeviceInfo.DeviceType);

            mNotifier.setPageNavigate(this, Pages.UpgradeInfoPage);
        }

        public void onCancel_Click()
        {
            mNotifier.terminateAll(this);
        }

        public void leave()
        {

        }

        #region Windows Form Designer generated code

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
            this.label_message = new System.Windows.Forms.Label();
            this.pictureBox_upgrade_switch = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_upgrade_switch)).BeginInit();
            this.SuspendLayout();
            // 
            // label_message
            // 
            this.label_message.AutoSize = true;
            this.label_message.Location = new System.Drawing.Point(25, 25);
            this.label_message.Name = "label_message";
            this.label_message.Size = new System.Drawing.Size(274, 12);
            this.label_message.TabIndex = 0;
            this.label_message.Text = "Please change the interface to download-mode";
            // 
            // pictureBox_upgrade_switch
            // 
            this.pictureBox_upgrade_switch.InitialImage = null;
            this.pictureBox_upgrade_switch.Location = new System.Drawing.Point(25, 40);
            this.pictureBox_upgrade_switch.Name = "pictureBox_upgrade_switch";
            this.pictureBox_upgrade_switch.Size = new System.Drawing.Size(450, 225);
            this.pictureBox_upgrade_switch.TabIndex = 1;
            this.pictureBox_upgrade_switch.TabStop = false;
            // 
            // Page5_SetUpgradeSwitch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox_upgrade_switch);
            this.Controls.Add(this.label_message);
            this.Name = TAG;
            this.Size = new System.Drawing.Size(500, 280);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_upgrade_switch)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    } //END OF Page5_SetUpgradeSwitch
} //END OF InterfaceFirmwareUpdate
