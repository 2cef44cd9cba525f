/*
 * Wizard page that tells the user to set the upgrade switch back and shows a matching picture for
 * ScLite or ScPro. init enables only Next and Cancel. Next leads to the interface restart page,
 * and no path leads back from here.
 */
using com.bridara.common;
using com.bridara.scsdk;
using com.bridara.scapp.uicommon;

using System;
using System.Windows.Forms;

namespace InterfaceFirmwareUpdate
{
    public class Page7_UnsetUpgradeSwitch : UserControl, PageHandler
    {
        private const String TAG = "Page7_UnsetUpgradeSwitch";

        /*
         * Attributes
         */
        private UpgradeProcessObj mPObj;
        private PageNavigateNotifier mNotifier;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label_message;
        private System.Windows.Forms.PictureBox pictureBox_upgrade_switch;

        public Page7_UnsetUpgradeSwitch()
        {
            InitializeComponent();
            initText();
        }

        public void init(UpgradeProcessObj obj, PageNavigateNotifier notifier, bool iswirelesssensor = false)
        {
            mPObj = obj;

            mNotifier = notifier;

            // Back stays disabled, which keeps the throwing onMoveBack_Click from being reached
            // through the button.
            mNotifier.setPageState(this, PageState.EnableMoveNext | PageState.EnableCancel);

            // Uses the _2 images, while the switch-setting page uses the _1 images. Other types
            // are only logged and show no picture.
            switch (mPObj.mDeviceInfo.DeviceType)
            {
                case DEVICE_TYPE.ScLite:
                    pictureBox_upgrade_switch.Image = Properties.Resources.upgrade_switch_lite_2;
                    break;
                case DEVICE_TYPE.ScPro:
                    pictureBox_upgrade_switch.Image = Properties.Resources.upgrade_switch_pro_2;
                    break;
                default:
                    Log.e(TAG, "");
                    break;
            }
        }

        private void initText()
        {
            this.label_message.Text = StringRes.get(1023628309);
            this.label_message.Font = FontManager.getInstance().APP_FONT_TITLE.getFont();
        }

        public void onMoveNext_Click()
        {
            mNotifier.setPageNavigate(this, Pages.RestartInterfacePage);
        }

        public void onMoveBack_Click()
        {
            // Reaching this raises InvalidOperationException, since the page state never enables
            // Back.
            throw new InvalidOperationException("이게 호출되면 안되는데??");
        }

        public void onCancel_Click()
        {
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
            this.label_message.Size = new System.Drawing.Size(258, 12);
            this.label_message.TabIndex = 1;
            this.label_message.Text = "Please change the interface to normal-mode";
            // 
            // pictureBox_upgrade_switch
            // 
            this.pictureBox_upgrade_switch.InitialImage = null;
            this.pictureBox_upgrade_switch.Location = new System.Drawing.Point(25, 40);
            this.pictureBox_upgrade_switch.Name = "pictureBox_upgrade_switch";
            this.pictureBox_upgrade_switch.Size = new System.Drawing.Size(450, 225);
            this.pictureBox_upgrade_switch.TabIndex = 2;
            this.pictureBox_upgrade_switch.TabStop = false;
            // 
            // Page7_UnsetUpgradeSwitch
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

    } //END OF Page7_UnsetUpgradeSwitch
}// END OF InterfaceFirmwareUpdate
