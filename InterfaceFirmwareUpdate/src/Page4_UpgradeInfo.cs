/*
 * Shows the device's current firmware version next to the version this tool holds for that device
 * type, and decides whether the wizard may continue. init reads the current version from the SDK
 * singleton and compares it with the target from getUpdateFirmwareVersion. It then either reports
 * that no upgrade is needed or fills the patch note. For ScPro devices the user must also choose a
 * language, and the SelectedIndexChanged handler stores that choice in the shared upgrade object
 * and unlocks Next. onMoveNext_Click then routes ScPro and ScLite to the switch page and the other
 * types straight to the start page.
 */
using com.bridara.common;
using com.bridara.scsdk;
using com.bridara.scapp.uicommon;

using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace InterfaceFirmwareUpdate
{
    /// <summary>
    ///  인터페이스 펌웨어 버전과 업데이트된 펌웨어 버전에 관한 정보를 표시한다. 
    ///   
    ///  인터페이스 펌웨어보다 최신 펌웨어가 발견된 경우:
    ///     펌웨어 버전과 패치노트를 출력함
    ///     
    ///  최신 버전과 인터페이스 펌웨어가 동일한 경우:
    ///     업그레이드가 필요 없음을 출력함
    /// </summary>
    public class Page4_UpgradeInfo : UserControl, PageHandler
    {
        private const String TAG = "Page4_UpgradeInfo";

        /*
         * Attributes
         */
        private UpgradeProcessObj mPObj;

        private PageNavigateNotifier mNotifier;

        /// <summary>
        /// Language codes indexed in step with LOCALE_STRING, with index 0 as the placeholder
        /// entry. The tail of the device's version text is looked up here to preselect the current
        /// language.
        /// </summary>
        private static String[] LANGUAGE_STR = new String[]
        {
            "XX", "AR", "CN", "ES", "FR", "IT", "JP", "KR", "KZ", "PO", "RU", "SE"
        };

        /// <summary>
        /// String resource ids for the language combo box entries, one per LANGUAGE_STR entry and
        /// in the same order. Because of this, a combo box index is also an index into
        /// LANGUAGE_STR.
        /// </summary>
        public static int[] LOCALE_STRING = new int[]
        {  2094773407,
            843250540,
            843250582,
            843250633,
            843250655,
            843250726,
            843250745,
            843250770,
            843250778,
            843250882,
            843250934,
            843250941
        };

        /// <summary>
        /// 필수적인 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label_device_version_title;
        private System.Windows.Forms.Label label_upgrade_version_title;
        private System.Windows.Forms.Label label_device_version_value;
        private System.Windows.Forms.TextBox textBox_patch_note;
        private System.Windows.Forms.Label label_upgrade_version_value;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private ComboBox comboBox_language;

       

        public Page4_UpgradeInfo()
        {
            InitializeComponent();
            initText();
        }

        private void initText()
        {
            this.label_device_version_title.Text = StringRes.get(-1344910552);
            this.label_device_version_title.Font = FontManager.getInstance().APP_FONT_TITLE.getFont();

            this.label_upgrade_version_title.Text = StringRes.get(1715149170);
            this.label_upgrade_version_title.Font = FontManager.getInstance().APP_FONT_TITLE.getFont();

            this.label_device_version_value.Font = FontManager.getInstance().APP_FONT_TITLE.getFont();
            this.label_upgrade_version_value.Font = FontManager.getInstance().APP_FONT_TITLE.getFont();

            this.comboBox_language.Font = FontManager.getInstance().APP_FONT_TITLE.getFont();
            this.textBox_patch_note.Font = FontManager.getInstance().APP_FONT_TITLE.getFont();
        }

        public void init(UpgradeProcessObj obj, PageNavigateNotifier notifier, bool iswirelesssensor = false)
        {
            mPObj = obj;

            mNotifier = notifier;

            // Everything is enabled first, and each branch below narrows the state again before
            // returning.
            mNotifier.setPageState(this, PageState.AllEnable);

            SMBLSDK sdk = SMBLSDK.getInstance();

            // Both labels are filled before the comparison, so the no-upgrade path can return with
            // them already shown. If checkUpdateFirmwareVersion returns null for an unknown type,
            // the label shows just "v".
            label_device_version_value.Text = "v" + sdk.getFirmwareVersionText();
            textBox_patch_note.Text = string.Empty;
            label_upgrade_version_value.Text = "v" + checkUpdateFirmwareVersion();

            int currnetFirmwareVersion = sdk.getFirmwareVersion();
            int availableFirmwareVersoin = getUpdateFirmwareVersion();

            const int FIXED_INFERENCE_FIRMWARE1 = 25000000;
            const int FIXED_INFERENCE_FIRMWARE2 = 200000000;
            // A current version strictly between these two bounds skips the normal comparison, and
            // no upgrade is offered. The version shown is the value minus 5000000, printed as
            // four, two and two digits with dots. For example, 30123456 becomes 25123456 and
            // displays as v2512.34.56, and both labels show the same string.
            if (FIXED_INFERENCE_FIRMWARE1 < currnetFirmwareVersion &&
                currnetFirmwareVersion < FIXED_INFERENCE_FIRMWARE2)
            {
                String strFixedFirmwareVersion = "v" + String.Format("{0:####\\.##\\.##}", (currnetFirmwareVersion - 5000000));
                label_device_version_value.Text = strFixedFirmwareVersion;
                comboBox_language.Visible = false;
                textBox_patch_note.Text = StringRes.get(-1184109319);
                label_upgrade_version_value.Text = strFixedFirmwareVersion;

                // Both early exits report the flow as finished to the notifier and leave only Back
                // and Cancel enabled, so Next cannot be pressed.
                mNotifier.upgradeFinish(this);
                mNotifier.setPageState(this, PageState.EnableMoveBack | PageState.EnableCancel);
                return;
            }

            /*
             * No need to upgrade
             */
            if (availableFirmwareVersoin <= currnetFirmwareVersion)
            {                
                textBox_patch_note.Text = StringRes.get(-1184109319);
                comboBox_language.Visible = false;

                mNotifier.upgradeFinish(this);
                mNotifier.setPageState(this, PageState.EnableMoveBack | PageState.EnableCancel);
                return;
            }

            /*
             * Upgrade is possible
             */
            textBox_patch_note.Text += StringRes.get(-1078104628);
            // The second resource string is used as a format pattern, with the target label text,
            // including its "v" prefix, as argument {0}.
            textBox_patch_note.Text += String.Format(StringRes.get(-1643486899), label_upgrade_version_value.Text);
            textBox_patch_note.Text += StringRes.get(-116920041);

            // Only ScPro devices need a firmware language choice. The page state is set to Back
            // and Cancel before SelectedIndex is assigned, because that assignment raises
            // SelectedIndexChanged, which re-enables Next for any index other than 0.
            if (DEVICE_TYPE.ScPro == mPObj.mDeviceInfo.DeviceType)
            {
                mNotifier.setPageState(this, PageState.EnableMoveBack | PageState.EnableCancel);
                // Clearing first keeps entries from piling up when init runs again on the same
                // page instance.
                comboBox_language.Items.Clear();

                foreach (int strId in LOCALE_STRING)
                {
                    comboBox_language.Items.Add(StringRes.get(strId));
                }

                // Everything after the fifth character of the version text is taken as the
                // language code. Substring throws ArgumentOutOfRangeException if the text has
                // fewer than five characters, and yields an empty string if it has exactly five.
                String retDeviceFirmwareVersion = sdk.getFirmwareVersionText().Substring(5);
                if (retDeviceFirmwareVersion.Length <= 0)
                {
                    // When the version text holds no code, the placeholder entry is selected,
                    // which keeps Next disabled until the user picks a language.
                    comboBox_language.SelectedIndex = 0;
                }
                else
                {
                    comboBox_language.SelectedIndex = ArrayUtil.indexOf<String>(LANGUAGE_STR, retDeviceFirmwareVersion);
                }

                comboBox_language.Visible = true;
                // Docking the patch note to the bottom leaves the top of panel3 to the filled
                // combo box. In the other branch the combo box is hidden and the note fills the
                // whole panel.
                textBox_patch_note.Dock = DockStyle.Bottom;
            }
            else
            {
                mNotifier.setPageState(this, PageState.AllEnable);
                comboBox_language.Visible = false;
                textBox_patch_note.Dock = DockStyle.Fill;
            }
        }

        /// <summary>
        /// Returns the target version as an integer that can be compared with
        /// SMBLSDK.getFirmwareVersion. Its cases mirror checkUpdateFirmwareVersion, which returns
        /// the matching display text, so a target changed here must also be changed there.
        /// </summary>
        private int getUpdateFirmwareVersion()
        {
            int retUpdateFirmwareVersion = -1;
            switch (mPObj.mDeviceInfo.DeviceType)
            {
                case DEVICE_TYPE.ScLite:
                    retUpdateFirmwareVersion = 169;
                    break;
                case DEVICE_TYPE.ScPro:
                    retUpdateFirmwareVersion = 242;
                    break;
                case DEVICE_TYPE.Max:
                    retUpdateFirmwareVersion = 169;
                    break;
                case DEVICE_TYPE.Max3:
                    retUpdateFirmwareVersion = 162;
                    break;
                /*
                 * AUTO는 최신 펌웨어가 없다
                 */
                case DEVICE_TYPE.FreeLinker:
                    retUpdateFirmwareVersion = 193;
                    break;
                case DEVICE_TYPE.FreeLinker2:
                    retUpdateFirmwareVersion = 420220530;
                    break;
                case DEVICE_TYPE.SmartLinker:
                    retUpdateFirmwareVersion = 20160203;
                    break;
                case DEVICE_TYPE.SensorBox:
                    retUpdateFirmwareVersion = 220160203;
                    break;
                case DEVICE_TYPE.SmartCart:
                    retUpdateFirmwareVersion = 620230829;
                    break;
                case DEVICE_TYPE.KDWeather:
                    retUpdateFirmwareVersion = -1;
                    break;
                case DEVICE_TYPE.Wireless:
                    SMBLSDK sdk = SMBLSDK.getInstance();
                    String retSensorName = sdk.getWirelessDeviceName();
                    // Wireless sensors are looked up by the first six characters of the device
                    // name, lowercased. A name shorter than six characters makes Substring throw.
                    retUpdateFirmwareVersion = WLSensorUtil.getSensorFimwareversion(retSensorName.Substring(0, 6).ToLower());
                    break;
                default:
                    // Unknown types return -1, which init handles like an up-to-date device.
                    Log.e(TAG, "");
                    return -1;
            }

            return retUpdateFirmwareVersion;
        }

        private String checkUpdateFirmwareVersion()
        {
            String retUpdateFirmwareVersion = null;
            switch (mPObj.mDeviceInfo.DeviceType)
            {
                case DEVICE_TYPE.ScLite:
                    retUpdateFirmwareVersion = "01.69";
                    break;
                case DEVICE_TYPE.ScPro:
                    retUpdateFirmwareVersion = "02.42";
                    break;
                case DEVICE_TYPE.Max:
                    retUpdateFirmwareVersion = "01.69";
                    break;
                case DEVICE_TYPE.Max3:
                    retUpdateFirmwareVersion = "01.62";
                    break;
                /*
                 * AUTO는 최신 펌웨어가 없다
                 */
                case DEVICE_TYPE.FreeLinker:
                    retUpdateFirmwareVersion = "01.93";
                    break;
                case DEVICE_TYPE.FreeLinker2:
                    retUpdateFirmwareVersion = "2022.05.30";
                    break;
                case DEVICE_TYPE.SmartLinker:
                    retUpdateFirmwareVersion = "2016.02.03";
                    break;
                case DEVICE_TYPE.SensorBox:
                    retUpdateFirmwareVersion = "2016.02.03";
                    break;
                case DEVICE_TYPE.SmartCart:
                    retUpdateFirmwareVersion = "2023.08.29";
                    break;
                case DEVICE_TYPE.KDWeather:
                    retUpdateFirmwareVersion = "2022.04.22";
                    break;
                case DEVICE_TYPE.Wireless:
                    SMBLSDK sdk = SMBLSDK.getInstance();
                    String retSensorName = sdk.getWirelessDeviceName();
                    String retHWName= retSensorName.Substring(0, 6);
                    int retSensorFWversion = WLSensorUtil.getSensorFimwareversion(retHWName.ToLower());
                    // For wireless sensors the display text is the plain integer from the lookup,
                    // without dots.
                    retUpdateFirmwareVersion = retSensorFWversion.ToString();
                    break;

                default:
                    Log.e(TAG, "");
                    return null;
            }

            return retUpdateFirmwareVersion;
        }

        public void onMoveNext_Click()
        {
            // Index 0 is the placeholder language, so the user is warned and the page navigates to
            // itself. While the combo box has no items, SelectedIndex is -1 and this check does
            // not fire.
            if (comboBox_language.SelectedIndex == 0)
            {
                MessageBox.Show(StringRes.get(908942709), StringRes.get(-448527430));
                mNotifier.setPageNavigate(this, Pages.UpgradeInfoPage);
                return;
            }

            // ScPro and ScLite go through the page that asks for the hardware upgrade switch to be
            // set. All other listed types start the upgrade directly.
            switch (mPObj.mDeviceInfo.DeviceType)
            {
                case DEVICE_TYPE.ScPro:
                case DEVICE_TYPE.ScLite:
                    mNotifier.setPageNavigate(this, Pages.SetUpgradeSwitchPage);
                    break;
                case DEVICE_TYPE.Max:
                case DEVICE_TYPE.Max3:
                case DEVICE_TYPE.FreeLinker:
                case DEVICE_TYPE.FreeLinker2:
                case DEVICE_TYPE.SmartLinker:
                case DEVICE_TYPE.SensorBox:
                case DEVICE_TYPE.Wireless:
                case DEVICE_TYPE.SmartCart:
                case DEVICE_TYPE.KDWeather:
                    mNotifier.setPageNavigate(this, Pages.UpgradeStartPage);
                    break;
                default:
                    Log.e(TAG, "");
                    break;
            }
        }

        public void onMoveBack_Click()
        {
            /*
             * Close connect port
             */
            SMBLSDK.getInstance().closeDevice();

            mNotifier.setPageNavigate(this, Pages.ConnectInterfacePage);
        }

        public void onCancel_Click()
        {
            mNotifier.terminateAll(this);
        }

        public void leave()
        {

        }


        private void comboBox_language_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The placeholder choice disables Next, leaves only Back and Cancel, and keeps any
            // previously stored locale unchanged.
            if (comboBox_language.SelectedIndex == 0)
            {
                mNotifier.setPageState(this, PageState.EnableMoveBack | PageState.EnableCancel);
                return;
            }

            // The combo box index is passed as is, so this relies on LOCALE_STRING and
            // LANGUAGE_STR keeping the same entry order.
            mPObj.mFirmwareLocale = new FirmwareLocaleInfo(comboBox_language.SelectedIndex);
            mNotifier.setPageState(this, PageState.AllEnable);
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
            this.label_device_version_title = new System.Windows.Forms.Label();
            this.label_upgrade_version_title = new System.Windows.Forms.Label();
            this.label_device_version_value = new System.Windows.Forms.Label();
            this.textBox_patch_note = new System.Windows.Forms.TextBox();
            this.label_upgrade_version_value = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.comboBox_language = new System.Windows.Forms.ComboBox();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_device_version_title
            // 
            this.label_device_version_title.AutoSize = true;
            this.label_device_version_title.Dock = System.Windows.Forms.DockStyle.Left;
            this.label_device_version_title.Location = new System.Drawing.Point(0, 0);
            this.label_device_version_title.Name = "label_device_version_title";
            this.label_device_version_title.Size = new System.Drawing.Size(144, 12);
            this.label_device_version_title.TabIndex = 0;
            this.label_device_version_title.Text = "Current firmware version";
            // 
            // label_upgrade_version_title
            // 
            this.label_upgrade_version_title.AutoSize = true;
            this.label_upgrade_version_title.Dock = System.Windows.Forms.DockStyle.Left;
            this.label_upgrade_version_title.Location = new System.Drawing.Point(0, 0);
            this.label_upgrade_version_title.Name = "label_upgrade_version_title";
            this.label_upgrade_version_title.Size = new System.Drawing.Size(137, 12);
            this.label_upgrade_version_title.TabIndex = 1;
            this.label_upgrade_version_title.Text = "Latest firmware version";
            // 
            // label_device_version_value
            // 
            this.label_device_version_value.AutoSize = true;
            this.label_device_version_value.Dock = System.Windows.Forms.DockStyle.Right;
            this.label_device_version_value.Location = new System.Drawing.Point(413, 0);
            this.label_device_version_value.Name = "label_device_version_value";
            this.label_device_version_value.Size = new System.Drawing.Size(37, 12);
            this.label_device_version_value.TabIndex = 3;
            this.label_device_version_value.Text = "v1.3.0";
            // 
            // textBox_patch_note
            // 
            this.textBox_patch_note.BackColor = System.Drawing.Color.White;
            this.textBox_patch_note.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.textBox_patch_note.Enabled = false;
            this.textBox_patch_note.Location = new System.Drawing.Point(0, 19);
            this.textBox_patch_note.Multiline = true;
            this.textBox_patch_note.Name = "textBox_patch_note";
            this.textBox_patch_note.Size = new System.Drawing.Size(450, 166);
            this.textBox_patch_note.TabIndex = 5;
            // 
            // label_upgrade_version_value
            // 
            this.label_upgrade_version_value.AutoSize = true;
            this.label_upgrade_version_value.Dock = System.Windows.Forms.DockStyle.Right;
            this.label_upgrade_version_value.Location = new System.Drawing.Point(343, 0);
            this.label_upgrade_version_value.Name = "label_upgrade_version_value";
            this.label_upgrade_version_value.Size = new System.Drawing.Size(107, 12);
            this.label_upgrade_version_value.TabIndex = 4;
            this.label_upgrade_version_value.Text = "v1.5.0 (2014.03.23)";
            this.label_upgrade_version_value.Click += new System.EventHandler(this.label_upgrade_version_value_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label_device_version_title);
            this.panel1.Controls.Add(this.label_device_version_value);
            this.panel1.Location = new System.Drawing.Point(25, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(450, 22);
            this.panel1.TabIndex = 6;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label_upgrade_version_title);
            this.panel2.Controls.Add(this.label_upgrade_version_value);
            this.panel2.Location = new System.Drawing.Point(25, 50);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(450, 24);
            this.panel2.TabIndex = 7;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.comboBox_language);
            this.panel3.Controls.Add(this.textBox_patch_note);
            this.panel3.Location = new System.Drawing.Point(25, 80);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(450, 185);
            this.panel3.TabIndex = 8;
            // 
            // comboBox_language
            // 
            this.comboBox_language.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBox_language.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_language.FormattingEnabled = true;
            this.comboBox_language.Location = new System.Drawing.Point(0, 0);
            this.comboBox_language.Name = "comboBox_language";
            this.comboBox_language.Size = new System.Drawing.Size(450, 20);
            this.comboBox_language.TabIndex = 6;
            this.comboBox_language.SelectedIndexChanged += new System.EventHandler(this.comboBox_language_SelectedIndexChanged);
            // 
            // Page4_UpgradeInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = TAG;
            this.Size = new System.Drawing.Size(500, 280);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private void label_upgrade_version_value_Click(object sender, EventArgs e)
        {

        }
    } //END OF Page4_UpgradeInfo

}
