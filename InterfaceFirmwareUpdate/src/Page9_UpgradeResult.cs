/*
 * Final wizard page that reports the upgrade as finished and shows the firmware version the device
 * now reports. init allows only Cancel, tells the notifier the upgrade is finished, and then fills
 * the result label from the SDK. Cancel ends the wizard, and Next and Back do nothing.
 */
using com.bridara.common;
using com.bridara.scsdk;
using com.bridara.scapp.uicommon;

using System;
using System.Windows.Forms;

namespace InterfaceFirmwareUpdate
{
    public class Page9_UpgradeResult : UserControl, PageHandler
    {
        private const String TAG = "Page9_UpgradeResult";

        /*
         * Attributes
         */
        private UpgradeProcessObj mPObj;
        private PageNavigateNotifier mNotifier;
        /// <summary>
        /// SDK singleton fetched in init and used here only to read the version text.
        /// </summary>
        private SMBLSDK mSDK;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label_message;
        private System.Windows.Forms.Label label_result;

        public Page9_UpgradeResult()
        {
            InitializeComponent();
            initText();
        }

        public void init(UpgradeProcessObj obj, PageNavigateNotifier notifier, bool iswirelesssensor = false)
        {
            mPObj = obj;

            mNotifier = notifier;

            mNotifier.setPageState(this, PageState.EnableCancel);

            mSDK = SMBLSDK.getInstance();

            // upgradeFinish is called before the label is filled, so the notifier is told even if
            // reading the version fails below.
            mNotifier.upgradeFinish(this);

            DEVICE_TYPE type = mPObj.mDeviceInfo.DeviceType;
            switch (type)
            {
                case DEVICE_TYPE.Wireless:
                    // Wireless sensors get an empty result line instead of a version.
                    label_result.Text = "";
                    return;
                default:
                    try
                    {
                        // A non-empty version text is inserted into the success format, and an
                        // empty one selects a separate message. The SDK is queried twice here,
                        // once for the test and once for the text.
                        if (!String.Empty.Equals(mSDK.getFirmwareVersionText()))
                        {
                            label_result.Text = String.Format(StringRes.get(488403411), mSDK.getFirmwareVersionText());
                        }
                        else
                        {
                            label_result.Text = StringRes.get(-1555512701);
                        }

                    }
                    catch (Exception e)
                    {
                        Log.e(TAG, e.StackTrace.ToString());
                    }
                    break;
            }
           
        }

        public void initText()
        {
            this.label_message.Text = StringRes.get(-927595600);
            this.label_message.Font = FontManager.getInstance().APP_FONT_TITLE.getFont();

            this.label_result.Font = FontManager.getInstance().APP_FONT_TITLE.getFont();
        }

        public void onMoveNext_Click()
        {
        }

        public void onMoveBack_Click()
        {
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
            this.label_result = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label_message
            // 
            this.label_message.AutoSize = true;
            this.label_message.Location = new System.Drawing.Point(25, 25);
            this.label_message.Name = "label_message";
            this.label_message.Size = new System.Drawing.Size(189, 12);
            this.label_message.TabIndex = 0;
            this.label_message.Text = "The installation was successful.";
            // 
            // label_result
            // 
            this.label_result.AutoSize = true;
            this.label_result.Location = new System.Drawing.Point(40, 50);
            this.label_result.Name = "label_result";
            this.label_result.Size = new System.Drawing.Size(186, 12);
            this.label_result.TabIndex = 1;
            this.label_result.Text = "Current firmware version check.";
            // 
            // Page9_UpgradeResult
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label_result);
            this.Controls.Add(this.label_message);
            this.Name = TAG;
            this.Size = new System.Drawing.Size(500, 280);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    } //END OF Page9_UpgradeResult
}
