/*
 * Runs the firmware upgrade step of a wizard for one connected interface device and shows its
 * progress. init stores the shared process object and the navigation notifier, registers the page
 * with the SDK singleton as a device state listener, closes the device for the types that are
 * updated from files, and then starts the upgrade that matches the device type. SDK callbacks are
 * moved onto the control's thread with BeginInvoke, where they fill the log box, move the progress
 * bar and set which wizard buttons are enabled. The Next and Back handlers then go to a follow-up
 * page chosen by device type, and Next also unregisters the listener.
 */
using com.bridara.common;
using com.bridara.scapp.uicommon;
using com.bridara.scsdk;
using InterfaceFirmwareUpdate.Properties;
using SharpCommonFramework;
using System;
using System.Collections;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace InterfaceFirmwareUpdate
{
    public partial class Page6_UpgradeStart : UserControl, PageHandler, DeviceStateListener
    {
        /// <summary>
        /// Log tag passed to Log.e when Next or Back meets a device type that has no route.
        /// </summary>
        private const string TAG = "Page6_UpgradeStart";

        /// <summary>
        /// Shared upgrade state that is set in init, so every other member needs init to run first.
        /// Its device info selects the firmware, the failure handling and the navigation, and its
        /// firmware locale selects the ScPro file.
        /// </summary>
        private UpgradeProcessObj mPObj;
        private PageNavigateNotifier mNotifier;

        /// <summary>
        /// SDK singleton; this page registers with it in init and unregisters in onMoveNext_Click.
        /// </summary>
        private SMBLSDK mSDK;

        /// <summary>
        /// Delegate signatures used with BeginInvoke so that appendText, onProgress and the result
        /// handlers run on the thread that owns the controls.
        /// </summary>
        private delegate void MessageHandler(string text);
        private delegate void ProgressHandler(int cur, int max);
        public delegate void InvokeDelegate();
        public delegate void UpdateFailDelegate(int reason);

        /// <summary>
        /// Builds the designer controls, applies the localized label text and fonts, and hooks
        /// auto-scrolling of the log box.
        /// </summary>
        public Page6_UpgradeStart()
        {
            InitializeComponent();

            initText();

            textBox_upgrade.TextChanged += new System.EventHandler(this.textBoxTextChanged);
        }

        /// <summary>
        /// Moves the caret to the end and scrolls there, so each appendText leaves the newest line
        /// in view.
        /// </summary>
        private void textBoxTextChanged(object sender, System.EventArgs e)
        {
            this.textBox_upgrade.SelectionStart = this.textBox_upgrade.Text.Length;
            this.textBox_upgrade.ScrollToCaret();
        }

        /// <summary>
        /// Sets the page state to None until a result callback changes it. The SDK listener is
        /// registered before the upgrade starts, so progress and result events from that upgrade
        /// reach this page.
        /// </summary>
        public void init(UpgradeProcessObj obj, PageNavigateNotifier notifier, Boolean iswirelesssensor = false)
        {
            mPObj = obj;
            mNotifier = notifier;
            mNotifier.setPageState(this, PageState.None);

            mSDK = SMBLSDK.getInstance();
            mSDK.addDeviceStateListener(this);

            // These five types are updated from files through firmwareUpdate_MBL, and the device
            // is closed first. The other types keep the open device, which firmwareUpgradeStart
            // still queries for its firmware version.
            switch (obj.mDeviceInfo.DeviceType)
            {
                case DEVICE_TYPE.FreeLinker:
                case DEVICE_TYPE.Max:
                case DEVICE_TYPE.Max3:
                case DEVICE_TYPE.ScPro:
                case DEVICE_TYPE.ScLite:
                    mSDK.closeDevice();
                    break;
            }

            // Starts the upgrade directly from init; progress and the result come back later
            // through the listener callbacks.
            firmwareUpgradeStart();

            // Runs after the upgrade start. Callback text is queued with BeginInvoke, so when init
            // runs on the UI thread that text is applied after this clear.
            textBox_upgrade.Text = string.Empty;
        }

        /// <summary>
        /// Label text comes from the string table, and the label and log box both use the title
        /// font.
        /// </summary>
        private void initText()
        {
            label_message.Text = StringRes.get(431488559);

            label_message.Font = FontManager.getInstance().APP_FONT_TITLE.getFont();
            textBox_upgrade.Font = FontManager.getInstance().APP_FONT_TITLE.getFont();
        }

        /// <summary>
        /// Enables only Next after a success; onMoveNext_Click then picks the follow-up page.
        /// </summary>
        public void firmwareUpdateSuccess()
        {
            mNotifier.setPageState(this, PageState.EnableMoveNext);
        }

        /// <summary>
        /// For ScPro and ScLite, reason 1056 shows an InputDialog with a localized message and
        /// title and then sends the wizard back to SetUpgradeSwitchPage without changing the button
        /// state. Any other failure, including other reasons on those two types, enables Back and
        /// Cancel.
        /// </summary>
        public void firmwareUpdateFail(int reason)
        {
            switch (mPObj.mDeviceInfo.DeviceType)
            {
                case DEVICE_TYPE.ScPro:
                case DEVICE_TYPE.ScLite:
                    if (1056 == reason)
                    {
                        string mesg = StringRes.get(244923381);
                        string title = StringRes.get(323767653);
                        InputDialog dlg = new InputDialog(mesg, InputType.NUMBER, title);
                        dlg.ShowDialog();
                        mNotifier.setPageNavigate(this, Pages.SetUpgradeSwitchPage);
                        return;
                    }
                    break;
            }
            mNotifier.setPageState(this, PageState.EnableMoveBack | PageState.EnableCancel);
        }

        /// <summary>
        /// Each append replaces Text, which fires textBoxTextChanged and scrolls to the end.
        /// </summary>
        public void appendText(string text)
        {
            textBox_upgrade.Text += text + "\n";
        }

        /// <summary>
        /// Maximum is set before Value so that Value is checked against the new range. For example,
        /// cur 30 with max 120 fills a quarter of the bar.
        /// </summary>
        public void onProgress(int cur, int max)
        {
            progressBar_upgrade.Maximum = max;
            progressBar_upgrade.Value = cur;
        }

        /// <summary>
        /// Chooses the upgrade path from the device type: a file path for firmwareUpdate_MBL,
        /// embedded byte resources for firmwareUpdate_SMBL, or a resource matched by name for
        /// wireless devices.
        /// </summary>
        private void firmwareUpgradeStart()
        {
            DEVICE_TYPE type = mPObj.mDeviceInfo.DeviceType;
            switch (type)
            {
                case DEVICE_TYPE.FreeLinker:
                case DEVICE_TYPE.Max:
                case DEVICE_TYPE.Max3:
                case DEVICE_TYPE.ScPro:
                case DEVICE_TYPE.ScLite:
                    {
                        string fw_path = null;
                        // PATCH.TXT in the install resource folder goes with every MBL update
                        // except Max3, whose case sets it to null.
                        string patch_path = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PATCH.TXT";
                        // The device's Port value is passed as the device id for the MBL update.
                        int device_id = mPObj.mDeviceInfo.Port;

                        switch (mPObj.mDeviceInfo.DeviceType)
                        {
                            case DEVICE_TYPE.ScLite:
                                fw_path = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\LITE_II_SCL_V169.MBL";
                                break;
                            case DEVICE_TYPE.ScPro:
                                {
                                    // Eleven locales each map to their own ScPro file. A locale
                                    // that is not listed leaves fw_path null, and that null is
                                    // passed on to firmwareUpdate_MBL.
                                    switch (mPObj.mFirmwareLocale.Locale)
                                    {
                                        case FIRMWARE_LOCALE.AR: fw_path = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PRO_SCP_0242_AR.MBL"; break;
                                        case FIRMWARE_LOCALE.CN: fw_path = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PRO_SCP_0242_CN.MBL"; break;
                                        case FIRMWARE_LOCALE.ES: fw_path = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PRO_SCP_0242_ES.MBL"; break;
                                        case FIRMWARE_LOCALE.FR: fw_path = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PRO_SCP_0242_FR.MBL"; break;
                                        case FIRMWARE_LOCALE.IT: fw_path = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PRO_SCP_0242_IT.MBL"; break;
                                        case FIRMWARE_LOCALE.JP: fw_path = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PRO_SCP_0242_JP.MBL"; break;
                                        case FIRMWARE_LOCALE.KR: fw_path = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PRO_SCP_0242_KR.MBL"; break;
                                        case FIRMWARE_LOCALE.KZ: fw_path = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PRO_SCP_0242_KZ.MBL"; break;
                                        case FIRMWARE_LOCALE.PO: fw_path = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PRO_SCP_0242_PO.MBL"; break;
                                        case FIRMWARE_LOCALE.RU: fw_path = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PRO_SCP_0242_RU.MBL"; break;
                                        case FIRMWARE_LOCALE.SE: fw_path = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\PRO_SCP_0242_SE.MBL"; break;
                                    }
                                    break;
                                }
                            case DEVICE_TYPE.Max:
                                {
                                    fw_path = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\MAX_V_SCM_V169.MBL";
                                    break;
                                }
                            case DEVICE_TYPE.Max3:
                                fw_path = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\MAX_VA_SCM5A_V162K.bin";
                                patch_path = null;
                                break;

                            case DEVICE_TYPE.FreeLinker:
                                fw_path = Program.APP_DIR.APP_INSTALL_RES.FullName + @"\SCF_V193.MBL";
                                break;
                        }

                        mSDK.firmwareUpdate_MBL(mPObj.mDeviceInfo.DeviceType, device_id, fw_path, patch_path);
                    }
                    break;

                case DEVICE_TYPE.FreeLinker2:
                    {
                        // For the embedded-resource types, an update is sent only when the version
                        // read from the device is below a fixed threshold for that type; otherwise
                        // firmwareUpdate_SMBL is not called. For example, a SmartLinker reporting
                        // 20160101 is below 20160203, so both of its resources are sent.
                        int version = mSDK.getFirmwareVersion();
                        if (version < 420220530)
                        {
                            byte[] RT_BLUE = Properties.Resources.freelinker2;
                            // This type has a single image, so an empty array fills the second
                            // argument.
                            mSDK.firmwareUpdate_SMBL(RT_BLUE, new byte[0]);
                        }
                    }
                    break;
                case DEVICE_TYPE.SmartLinker:
                    {
                        int smb_ver = mSDK.getFirmwareVersion();
                        if (smb_ver < 20160203)
                        {
                            byte[] resbFrMac = Properties.Resources.smartlinker_frimware_a;
                            byte[] resbFr = Properties.Resources.smartlinker_frimware_b;
                            mSDK.firmwareUpdate_SMBL(resbFrMac, resbFr);
                        }
                    }
                    break;
                case DEVICE_TYPE.SensorBox:
                    {
                        int smb_ver2 = mSDK.getFirmwareVersion();
                        if (smb_ver2 < 220160203)
                        {
                            byte[] resbFrMac = Properties.Resources.smartlinker2_frimware_a;
                            byte[] resbFr = Properties.Resources.smartlinker2_frimware_b;
                            mSDK.firmwareUpdate_SMBL(resbFrMac, resbFr);
                        }
                    }
                    break;
                case DEVICE_TYPE.SmartCart:
                    {
                        int smb_ver4 = mSDK.getFirmwareVersion();
                        if (smb_ver4 < 620230829)
                        {
                            byte[] resbFrMac = Properties.Resources.smart_cart_firmware;
                            mSDK.firmwareUpdate_SMBL(resbFrMac, new byte[0]);
                        }
                    }
                    break;
                case DEVICE_TYPE.KDWeather:
                    {
                        int smb_ver4 = mSDK.getFirmwareVersion();
                        if (smb_ver4 < -1)
                        {
                            byte[] resbFrMac = Properties.Resources.kd_weather_firmware;
                            mSDK.firmwareUpdate_SMBL(resbFrMac, new byte[0]);
                        }
                    }
                    break;

                case DEVICE_TYPE.Wireless:
                    {
                        // A null name returns without starting anything. Otherwise the name is
                        // lowercased and its first five characters are matched case-insensitively
                        // against resource keys that contain "WL". Only the first matching entry's
                        // bytes are sent.
                        String device_name = mSDK.getWirelessDeviceName();

                        if (null == device_name) return;
                        device_name = device_name.ToLower();

                        // createIfNotExists and tryParents are both true, so the set is loaded on
                        // demand and the lookup falls back to parent cultures.
                        ResourceSet set = Properties.Resources.ResourceManager.GetResourceSet(System.Globalization.CultureInfo.CurrentCulture, true, true);
                        foreach (DictionaryEntry entry in set)
                        {
                            string key = entry.Key.ToString();
                            if (key.Contains("WL") && key.ToLower().Contains(device_name.Substring(0, 5)))
                            {
                                int index = key.IndexOf("_V");
                                string version = key.Substring(index + 2);

                                // The matched resource value is cast to byte[], so a matching
                                // entry of another type would throw InvalidCastException.
                                byte[] data = (byte[])entry.Value;
                                int current_version = mSDK.getFirmwareVersion();
                                mSDK.firmwareUpdate_Wireless(data);
                                break;
                            }
                        }
                    }
                    break;

                default:
                    // Any device type not listed in this switch throws, so each new interface type
                    // needs a case here.
                    throw new NotImplementedException("인터페이스 종류가 추가되면 여기도 수정해줘야 합니다.!!");
            }

        }

        /// <summary>
        /// SDK callback that posts the start message to the UI thread instead of touching the text
        /// box directly.
        /// </summary>
        public void onDeviceUpdateStart()
        {
            this.BeginInvoke(new MessageHandler(appendText), new string[] { StringRes.get(-1384846882) });
        }

        public void onDeviceUpdateProgress(int maxCount, int successCount, int errorCount)
        {
            // The arguments are reordered to fit onProgress(cur, max), and errorCount is not
            // passed on.
            this.BeginInvoke(new ProgressHandler(onProgress), new object[] { successCount, maxCount });
        }

        public void onDeviceUpdateResult(bool success, int reason)
        {
            // Both posts run in the order they were queued, so the result message appears before
            // the button state changes or the failure dialog opens.
            if (success)
            {
                this.BeginInvoke(new MessageHandler(appendText), new string[] { StringRes.get(-1873304433) });
                this.BeginInvoke(new InvokeDelegate(firmwareUpdateSuccess));
            }
            else
            {
                this.BeginInvoke(new MessageHandler(appendText), new string[] { StringRes.get(-2033638616) });
                this.BeginInvoke(new UpdateFailDelegate(firmwareUpdateFail), new object[] { reason });
            }
        }

        /// <summary>
        /// The other listener events are ignored on this page.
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

        #region 페이지 기본전환버튼 기능
        /// <summary>
        /// Unregisters first so that later SDK events no longer reach this page. It then routes
        /// ScPro and ScLite to UnsetUpgradeSwitchPage, Wireless to UpgradeResultPage and the other
        /// listed types to RestartInterfacePage; an unlisted type is only logged.
        /// </summary>
        public void onMoveNext_Click()
        {
            SMBLSDK.getInstance().removeDeviceStateListener(this);

            switch (mPObj.mDeviceInfo.DeviceType)
            {
                case DEVICE_TYPE.ScPro:
                case DEVICE_TYPE.ScLite:
                    mNotifier.setPageNavigate(this, Pages.UnsetUpgradeSwitchPage);
                    break;
                case DEVICE_TYPE.SmartLinker:
                case DEVICE_TYPE.SensorBox:
                case DEVICE_TYPE.FreeLinker2:
                case DEVICE_TYPE.FreeLinker:
                case DEVICE_TYPE.Max:
                case DEVICE_TYPE.Max3:
                case DEVICE_TYPE.SmartCart:
                case DEVICE_TYPE.KDWeather:
                    mNotifier.setPageNavigate(this, Pages.RestartInterfacePage);
                    break;
                case DEVICE_TYPE.Wireless:
                    mNotifier.setPageNavigate(this, Pages.UpgradeResultPage);
                    break;
                default:
                    Log.e(TAG, "");
                    break;
            }
        }

        /// <summary>
        /// ScPro and ScLite go back to SetUpgradeSwitchPage, the same page the 1056 failure opens,
        /// and the other listed types go to UpgradeInfoPage.
        /// </summary>
        public void onMoveBack_Click()
        {
            switch (mPObj.mDeviceInfo.DeviceType)
            {
                case DEVICE_TYPE.ScPro:
                case DEVICE_TYPE.ScLite:
                    mNotifier.setPageNavigate(this, Pages.SetUpgradeSwitchPage);
                    break;
                case DEVICE_TYPE.SmartLinker:
                case DEVICE_TYPE.SensorBox:
                case DEVICE_TYPE.FreeLinker2:
                case DEVICE_TYPE.FreeLinker:
                case DEVICE_TYPE.Max:
                case DEVICE_TYPE.Max3:
                case DEVICE_TYPE.Wireless:
                case DEVICE_TYPE.SmartCart:
                case DEVICE_TYPE.KDWeather:
                    mNotifier.setPageNavigate(this, Pages.UpgradeInfoPage);
                    break;
                default:
                    Log.e(TAG, "");
                    break;
            }
        }

        /// <summary>
        /// Leaves ending the whole wizard to the notifier.
        /// </summary>
        public void onCancel_Click()
        {
            mNotifier.terminateAll(this);
        }

        /// <summary>
        /// Does nothing when the wizard leaves this page.
        /// </summary>
        public void leave()
        {
        }
        #endregion
    }
}
