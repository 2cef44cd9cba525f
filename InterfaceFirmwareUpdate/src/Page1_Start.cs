/*
 * First page of the upgrade wizard. It shows a start message and lets the user either move on or
 * cancel. init stores the shared upgrade object and the navigation notifier and enables Next and
 * Cancel. The click handlers then hand control back to that notifier.
 */
using com.bridara.common;
using com.bridara.scsdk;
using com.bridara.scapp.uicommon;

using System;
using System.Windows.Forms;

namespace InterfaceFirmwareUpdate
{
    public class Page1_Start : UserControl, PageHandler
    {
        private const String TAG = "Page1_Start";

        private UpgradeProcessObj mPObj;
        private PageNavigateNotifier mNotifier;
        private bool iswlsensor=false;
        /// <summary>
        /// 필수적인 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label_message;

        public Page1_Start()
        {
            // InitializeComponent must run first because initText writes to label_message, which
            // exists only after InitializeComponent creates it.
            InitializeComponent();
            initText();
        }

        public void init(UpgradeProcessObj obj, PageNavigateNotifier notifier, bool iswirelesssensor = false)
        {
            mPObj = obj;
            mNotifier = notifier;
            iswlsensor = iswirelesssensor;
            mNotifier.setPageState(this, PageState.EnableMoveNext | PageState.EnableCancel);
        }

        private void initText()
        {
            this.label_message.Text = StringRes.get(-8096213);
            this.label_message.Font = FontManager.getInstance().APP_FONT_TITLE.getFont();
        }

        public void onMoveNext_Click()
        {
            // Next always leads to the interface selection page. Back is not enabled by init, and
            // its handler does nothing.
            mNotifier.setPageNavigate(this, Pages.SelectInterfacePage);
        }

        public void onMoveBack_Click()
        {
        }

        public void onCancel_Click()
        {
            // Cancel asks the notifier to end the whole wizard.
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
            this.SuspendLayout();
            // 
            // label_message
            // 
            this.label_message.AutoSize = true;
            this.label_message.Location = new System.Drawing.Point(25, 25);
            this.label_message.Name = "label_message";
            this.label_message.Size = new System.Drawing.Size(281, 12);
            this.label_message.TabIndex = 0;
            this.label_message.Text = "ScienceCube Interface 업그레이드를 시작합니다!!";
            // 
            // Page1_Start
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label_message);
            this.Name = TAG;
            this.Size = new System.Drawing.Size(500, 280);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    } //END OF Page1_Start


}
