/*
 * Lets the user recover an interface's firmware by choosing a serial port, a device type and, for
 * one type, a firmware language, then starting a flash through the SMBLSDK singleton. init must
 * run first: it fills the lists, stores the shared UpgradeProcessObj and navigation notifier, and
 * registers the page as the SDK's device-state listener. button_start_Click locks the controls and
 * starts the update, and the SDK reports back through onDeviceUpdateProgress and
 * onDeviceUpdateResult. Those callbacks marshal onto the UI thread, and the result callback
 * unlocks the controls again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using com.bridara.common;
using com.bridara.scapp.uicommon;
using SharpCommonFramework;
using com.bridara.scapp.common;
using com.bridara.scsdk;
using InterfaceFirmwareUpdate.Properties;

namespace InterfaceFirmwareUpdate
{
    public partial class Page0_RecoveryMode : UserControl, PageHandler, DeviceStateListener
    {
        private const string TAG = "Page0_RecoveryMode";

        /// <summary>
        /// Shared upgrade state; the SmartLinker-family path writes mDeviceInfo here so that later
        /// pages can reopen the same port and device type.
        /// </summary>
        UpgradeProcessObj mPObj;
        PageNavigateNotifier mNotifier;

        /// <summary>
        /// The labels, combo boxes and buttons are placed at first index 0, 1 and 2, matching their
        /// x positions in the designer, and at second index 0–2 per row; the start button sits
        /// alone at second index 3, below the others.
        /// </summary>
        GridArrangeAdapter mGridAdapter;

        /// <summary>
        /// Signature of onProgress, so that it can be queued onto the UI thread with BeginInvoke.
        /// </summary>
        private delegate void ProgressHandler(int cur, int max);

        public Page0_RecoveryMode()
        {
            InitializeComponent();
            
            mGridAdapter = new GridArrangeAdapter(panel_center, 3, 4);

            mGridAdapter.setChild(label_comport,            0, 0, ContentAlignment.MiddleRight, StretchMode.HEIGHT);
            mGridAdapter.setChild(label_interface,          0, 1, ContentAlignment.MiddleRight, StretchMode.HEIGHT);
            mGridAdapter.setChild(label_language,           0, 2, ContentAlignment.MiddleRight, StretchMode.HEIGHT);
                                                         
            mGridAdapter.setChild(comboBox_comport,         1, 0, ContentAlignment.MiddleCenter, StretchMode.HEIGHT);
            mGridAdapter.setChild(comboBox_interface,       1, 1, ContentAlignment.MiddleCenter, StretchMode.HEIGHT);
            mGridAdapter.setChild(comboBox_language,        1, 2, ContentAlignment.MiddleCenter, StretchMode.HEIGHT);
                                                         
            mGridAdapter.setChild(button_comport_refresh,   2, 0, ContentAlignment.MiddleLeft, StretchMode.HEIGHT);
            mGridAdapter.setChild(button_start,             2, 3, ContentAlignment.MiddleLeft, StretchMode.HEIGHT);
        }

        /// <summary>
        /// The page can be re-entered, so every list is cleared and rebuilt, and the start button
        /// and language box begin disabled until an interface is picked.
        /// </summary>
        public void init(UpgradeProcessObj obj, PageNavigateNotifier notifier, bool iswirelesssensor = false)
        {
            serialPortNameRefresh();

            // The order of these items is the index-to-type mapping that button_start_Click's
            // switch relies on; index 1 (ScPro) is the only entry that enables the language box.
            comboBox_interface.Items.Clear();
            comboBox_interface.Items.Add(DEVICE_TYPE.ScLite.ToString());
            comboBox_interface.Items.Add(DEVICE_TYPE.ScPro.ToString());
            comboBox_interface.Items.Add(DEVICE_TYPE.Max.ToString());
            comboBox_interface.Items.Add(DEVICE_TYPE.Max3.ToString());
            comboBox_interface.Items.Add(DEVICE_TYPE.FreeLinker.ToString());
            comboBox_interface.Items.Add(DEVICE_TYPE.SmartLinker.ToString());
            comboBox_interface.Items.Add(DEVICE_TYPE.SensorBox.ToString());
            comboBox_interface.Items.Add(DEVICE_TYPE.SmartCart.ToString());
            comboBox_interface.Items.Add(DEVICE_TYPE.KDWeather.ToString());

            
            comboBox_language.Items.Clear();
            // The language index is later cast to FIRMWARE_LOCALE, so this list's order must line
            // up with that enum's values.
            foreach (int idx in Page4_UpgradeInfo.LOCALE_STRING)
            {
                comboBox_language.Items.Add(StringRes.get(idx));
            }
            // Entry 0 is preselected, and button_start_Click refuses to flash ScPro while the
            // index is 0 or less, so the user must pick a later entry.
            comboBox_language.SelectedIndex = 0;
            comboBox_language.Enabled = false;

            button_start.Enabled = false;

            label_msg.Text = string.Empty;

            // Arranged after the lists are filled, so the layout uses the final control contents.
            mGridAdapter.arrange();

            mPObj = obj;
            mNotifier = notifier;
            mNotifier.setPageState(this, PageState.EnableCancel);
            mNotifier.upgradeFinish(this);

            SMBLSDK sdk = SMBLSDK.getInstance();
            // Removing all listeners and closing any open device before adding this page leaves it
            // as the sole receiver of the SDK callbacks handled below.
            sdk.clearDeviceStateListener();
            sdk.closeDevice();
            sdk.addDeviceStateListener(this);
        }

        #region Implement PageHandler
        public void onMoveNext_Click()
        {
        }

        public void onMoveBack_Click()
        {
        }

        public void onCancel_Click()
        {
            // Cancel ends the whole process through the notifier instead of navigating back.
            mNotifier.terminateAll(this);
        }

        public void leave()
        {
        }
        #endregion Implement PageHandler

        #region
        private void button_comport_refresh_Click(object sender, EventArgs e)
        {
            serialPortNameRefresh();
        }

        /// <summary>
        /// Rebuilds the list from the ports the OS reports and selects the first one; if there are
        /// none, nothing is selected and the start button returns without acting.
        /// </summary>
        private void serialPortNameRefresh()
        {
            comboBox_comport.Items.Clear();
            string[] portNames = System.IO.Ports.SerialPort.GetPortNames();
            foreach (string name in portNames)
            {
                comboBox_comport.Items.Add(name);
            }
            if (0 < portNames.Length)
            {
                comboBox_comport.SelectedIndex = 0;
            }
        }

        private void comboBox_interface_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any selection enables Start, and it stays enabled while selections change.
            if (0 <= comboBox_interface.SelectedIndex)
            {
                button_start.Enabled = true;
            }

            bool beMicomFW = 1 == comboBox_interface.SelectedIndex;
            comboBox_language.Enabled = beMicomFW;
        }

        private void button_start_Click(object sender, EventArgs e)
        {
            // Silently ignores the click unless both a port and an interface are selected.
            if (comboBox_comport.SelectedIndex < 0 || comboBox_interface.SelectedIndex < 0)
            {
                return;
            }

            bool beMicomFW = 1 == comboBox_interface.SelectedIndex;
            if (beMicomFW && comboBox_language.SelectedIndex <= 0)
            {
                return;
            }

            // A port name whose text after the first three characters is not an integer, or a name
            // shorter than three characters, throws; the info dialog is shown and nothing is
            // flashed.
            int intPort = 0;
            try
            {
                string strPort = comboBox_comport.SelectedItem as string;
                intPort = int.Parse(strPort.Substring(3));  // COM5  ===>   5
            }
            catch (Exception)
            {
                string title = StringRes.get(584557157);
                string msg = StringRes.get(1859863650);
                new InputDialog(title, InputType.INFO, msg, InputDialogButtons.OK).ShowDialog();
                return;
            }

            DEVICE_TYPE type;
            // Mirrors the order of the items added in init; an out-of-range index shows a dialog
            // instead of flashing.
            switch (comboBox_interface.SelectedIndex)
            {
                case 0: type = DEVICE_TYPE.ScLite; break;
                case 1: type = DEVICE_TYPE.ScPro; break;
                case 2: type = DEVICE_TYPE.Max; break;
                case 3: type = DEVICE_TYPE.Max3; break;
                case 4: type = DEVICE_TYPE.FreeLinker; break;
                case 5: type = DEVICE_TYPE.SmartLinker; break;
                case 6: type = DEVICE_TYPE.SensorBox; break;
                case 7: type = DEVICE_TYPE.SmartCart; break;
                case 8: type = DEVICE_TYPE.KDWeather; break;

                default:
                    string title = StringRes.get(584557157);
                    string msg = StringRes.get(-403851663);
                    new InputDialog(title, InputType.INFO, msg, InputDialogButtons.OK).ShowDialog();
                    return;
            }

            // Locks navigation and all inputs for the duration of the update; onDeviceUpdateResult
            // is where they are re-enabled.
            mNotifier.setPageState(this, PageState.None);
            comboBox_comport.Enabled = false;
            comboBox_interface.Enabled = false;
            comboBox_language.Enabled = false;
            button_start.Enabled = false;
            label_msg.Text = string.Empty;

            SMBLSDK sdk = SMBLSDK.getInstance();
            switch (type)
            {
                // MBL-style devices get a firmware path and a patch path under the install
                // resource folder, and the SDK performs the whole flash on the port number parsed
                // above.
                case DEVICE_TYPE.ScLite:
                    {
                        string firmware = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\LITE_II_SCL_V169.MBL";
                        string patch = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PATCH.TXT";
                        sdk.firmwareUpdate_MBL(type, intPort, firmware, patch);
                    }
                    break;
                case DEVICE_TYPE.ScPro:
                    {
                        string firmware = null;
                        // The language index is cast to FIRMWARE_LOCALE; any value without its own
                        // case, including those past the listed locales, falls back to the KR
                        // image.
                        switch ((FIRMWARE_LOCALE)comboBox_language.SelectedIndex)
                        {
                            case FIRMWARE_LOCALE.AR: firmware = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PRO_SCP_0242_AR.MBL"; break;
                            case FIRMWARE_LOCALE.CN: firmware = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PRO_SCP_0242_CN.MBL"; break;
                            case FIRMWARE_LOCALE.ES: firmware = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PRO_SCP_0242_ES.MBL"; break;
                            case FIRMWARE_LOCALE.FR: firmware = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PRO_SCP_0242_FR.MBL"; break;
                            case FIRMWARE_LOCALE.IT: firmware = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PRO_SCP_0242_IT.MBL"; break;
                            case FIRMWARE_LOCALE.JP: firmware = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PRO_SCP_0242_JP.MBL"; break;
                            case FIRMWARE_LOCALE.KZ: firmware = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PRO_SCP_0242_KZ.MBL"; break;
                            case FIRMWARE_LOCALE.PO: firmware = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PRO_SCP_0242_PO.MBL"; break;
                            case FIRMWARE_LOCALE.RU: firmware = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PRO_SCP_0242_RU.MBL"; break;
                            case FIRMWARE_LOCALE.SE: firmware = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PRO_SCP_0242_SE.MBL"; break;
                            default: firmware = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PRO_SCP_0242_KR.MBL"; break;
                        }

                        string patch = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PATCH.TXT";
                        sdk.firmwareUpdate_MBL(type, intPort, firmware, patch);
                    }
                    break;
                case DEVICE_TYPE.Max:
                    {
                        string firmware = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\MAX_V_SCM_V169.MBL";
                        string patch = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PATCH.TXT";
                        sdk.firmwareUpdate_MBL(type, intPort, firmware, patch);
                    }
                    break;
                case DEVICE_TYPE.Max3:
                    {
                        // Max3 uses a .bin image and passes null for the patch.
                        string firmware = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\MAX_VA_SCM5A_V162K.bin";
                        sdk.firmwareUpdate_MBL(type, intPort, firmware, null);
                    }
                    break;
                case DEVICE_TYPE.FreeLinker:
                    {
                        string firmware = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\SCF_V193.MBL";
                        string patch = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PATCH.TXT";
                        sdk.firmwareUpdate_MBL(type, intPort, firmware, patch);
                    }
                    break;
                // These types are flashed from embedded byte arrays, which requires the device to
                // be opened first as a USB virtual COM connection.
                case DEVICE_TYPE.SmartLinker:
                case DEVICE_TYPE.SensorBox:
                case DEVICE_TYPE.SmartCart:
                case DEVICE_TYPE.KDWeather:
                    {
                        SerialPortConnection conn = new SerialPortConnection(intPort, DEVICE_CONN_TYPE.USB_VIRTUAL_COM);
                        int rv = sdk.openDevice(new SerialPortConnection[] { conn }, type);
                        // On failure the device is closed and the result handler is called
                        // directly, which unlocks the controls and shows "Fail" (or the mismatch
                        // warning).
                        if (rv != ErrorCode.SUCCESS) 
                        {
                            sdk.closeDevice();
                            onDeviceUpdateResult(false, rv);
                            return; 
                        }

                        // Records the port, type and connection type for the following pages; the
                        // remaining fields are left empty or zero.
                        mPObj.mDeviceInfo = new DeviceInfo(type.ToString(), intPort, type, DEVICE_CONN_TYPE.USB_VIRTUAL_COM, string.Empty, 0, null, SENSOR_ID_CODE.SC_UNKNOWN);

                        if (type == DEVICE_TYPE.SmartLinker)
                        {
                            // SmartLinker and SensorBox take two image parts, while SmartCart and
                            // KDWeather pass an empty second array.
                            sdk.firmwareUpdate_SMBL(Resources.smartlinker_frimware_a, Resources.smartlinker_frimware_b);
                        }
                        else if (type == DEVICE_TYPE.SensorBox)
                        {
                            sdk.firmwareUpdate_SMBL(Resources.smartlinker2_frimware_a, Resources.smartlinker2_frimware_b);
                        }
                        else if (type == DEVICE_TYPE.SmartCart)
                        {
                            sdk.firmwareUpdate_SMBL(Resources.smart_cart_firmware, new byte[0]);
                        }
                        else if (type == DEVICE_TYPE.KDWeather)
                        {
                            sdk.firmwareUpdate_SMBL(Resources.kd_weather_firmware, new byte[0]);
                        }
                    }
                    break;
                default:
                    throw new InvalidOperationException("위에서 다 체크했으니까, 이 코드가 호출되면 안되는데!!!");
            }
        }
        #endregion

        #region Implement DeviceStateListener
        /// <summary>
        /// Maximum is set before Value because ProgressBar rejects a Value above the current
        /// Maximum; an SDK cur greater than max would still throw here.
        /// </summary>
        public void onProgress(int cur, int max)
        {
            progressBar.Maximum = max;
            progressBar.Value = cur;
        }

        public void onDeviceUpdateStart()
        {

        }

        /// <summary>
        /// Called from the SDK, so the update is queued onto the UI thread; successCount becomes
        /// the bar position and errorCount is ignored.
        /// </summary>
        public void onDeviceUpdateProgress(int maxCount, int successCount, int errorCount)
        {
            this.BeginInvoke(new ProgressHandler(onProgress), successCount, maxCount);
        }

        /// <summary>
        /// Invoke blocks the caller until the UI work is done; this also works when called on the
        /// UI thread from button_start_Click's failure path.
        /// </summary>
        public void onDeviceUpdateResult(bool success, int reason)
        {
            this.Invoke((MethodInvoker)(()=>
            {
                // Only a DEVICE_MISMATCH failure gets a warning dialog; every other failure just
                // shows "Fail".
                if (!success && ErrorCode.DEVICE_MISMATCH == reason)
                {
                    string title = StringRes.get(244923381);
                    string msg = StringRes.get(323767653);
                    new InputDialog(title, InputType.WARN, msg, InputDialogButtons.OK).ShowDialog();
                }

                label_msg.Text = (success) ? "Success" : "Fail";
                comboBox_comport.Enabled = true;
                comboBox_interface.Enabled = true;
                button_start.Enabled = true;

                // Restores the language box to the same rule used in
                // comboBox_interface_SelectedIndexChanged.
                bool beMicomFW = 1 == comboBox_interface.SelectedIndex;
                comboBox_language.Enabled = beMicomFW;

                mNotifier.setPageState(this, PageState.EnableCancel);
            }));
        }

        /// <summary>
        /// The remaining listener callbacks are not needed on this page and do nothing.
        /// </summary>
        public void onDeviceMeasureStopped(int reason)
        {

        }

        public void onDeviceDisconnected(int reason)
        {

        }

        public void onDetectNewSensor()
        {

        }

        public void onSensorChanged(SensorDInfo[] sensorInfos)
        {

        }

        public void onBatteryStateChanged(BatteryState state, int remains)
        {

        }

        public void onBankInfoReceived(bool success, BankInfo[] bankInfos)
        {

        }

        public void onBankDeleted(bool success, int bankIndex)
        {

        }
        #endregion
    }
}
