/*
 * Runs the wizard page where the user picks a connected interface device to upgrade. init stores
 * the shared process object and navigator, decides from the target device type whether Bluetooth
 * may be scanned, and starts a search; the search button repeats it. deviceSearch runs
 * deviceSearchProc as an async task that fills mDeviceList with matching USB and Bluetooth
 * devices, and deviceSearchComplete then rebuilds the list box from that list. Selecting a row
 * enables Next, and onMoveNext_Click opens the chosen device through the SDK. On success it stores
 * the device in the process object and moves to the upgrade info page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using com.bridara.common;
using com.bridara.scapp.uicommon;
using com.bridara.scsdk;
using SharpCommonFramework;

namespace InterfaceFirmwareUpdate
{
    public class Page3_ConnectInterface : UserControl, PageHandler
    {
        private const string TAG = "Page3_ConnectInterface";
        private const string DEVICE_DRIVER_SETUP_URL = "http://files.example/url/updates/driver/setup.exe";

        /// <summary>
        /// Process object shared across pages: mDeviceType is read here and mDeviceInfo is written
        /// once a device opens.
        /// </summary>
        private UpgradeProcessObj mPObj;
        private PageNavigateNotifier mNotifier;
        /// <summary>
        /// Replaced by a new empty list at each search start, filled by deviceSearchProc, then read
        /// by deviceSearchComplete and onMoveNext_Click. Rows are added in its order, so a row
        /// index equals the index here.
        /// </summary>
        private List<DeviceInfo> mDeviceList;

        /// <summary>
        /// Set by init from the target device type; deviceSearchProc scans Bluetooth only when it
        /// is true.
        /// </summary>
        private bool mAllowBluetooth;

        private IContainer components = null;
        private Label label_message;
        private Label label_message_sub;
        private ImageListBox deviceListBox;
        private Button button_search;
        private Label label_error_msg;

        public Page3_ConnectInterface()
        {
            // InitializeComponent must come first, because it creates the controls that initText
            // writes to.
            InitializeComponent();
            initText();

            //View Event setup
            deviceListBox.SelectedIndexChanged += new EventHandler(this.deviceListBox_SelectedIndexChanged);
            button_search.Click += new System.EventHandler(this.button_search_Click);
        }

        /// <summary>
        /// Replaces the designer texts with resource strings and applies the title font;
        /// label_error_msg only gets a font because its text is set per search and connect attempt.
        /// </summary>
        private void initText()
        {
            label_message.Text = StringRes.get(415370499);
            label_message.Font = FontManager.getInstance().APP_FONT_TITLE.getFont();
            label_message_sub.Text = StringRes.get(1636796915);
            label_message_sub.Font = FontManager.getInstance().APP_FONT_TITLE.getFont();
            button_search.Text = StringRes.get(2038331796);
            button_search.Font = FontManager.getInstance().APP_FONT_TITLE.getFont();
            label_error_msg.Font = FontManager.getInstance().APP_FONT_TITLE.getFont();
        }

        #region >>>>> PageHandler Implement
        //!!! Page 은 반드시 Public 함수로 다음 함수들을 구현해야 합니다.
        //Page가 초기 시점에 호출 됨.
        public void init(UpgradeProcessObj obj, PageNavigateNotifier notifier, bool iswirelesssensor = false)
        {
            mPObj = obj;
            mNotifier = notifier;
            // Next stays off until a row is selected, which goes through
            // deviceListBox_SelectedIndexChanged.
            mNotifier.setPageState(this, PageState.EnableMoveBack | PageState.EnableCancel);

            switch (mPObj.mDeviceType)
            {
                case DEVICE_TYPE.ScLite:case DEVICE_TYPE.Max3:case DEVICE_TYPE.Max:
                case DEVICE_TYPE.ScPro:case DEVICE_TYPE.FreeLinker:
                    mAllowBluetooth = false;
                    break;
                case DEVICE_TYPE.SmartLinker:
                case DEVICE_TYPE.SensorBox:
                case DEVICE_TYPE.FreeLinker2:
                case DEVICE_TYPE.SmartCart:
                case DEVICE_TYPE.Wireless:
                case DEVICE_TYPE.KDWeather:
                    mAllowBluetooth = true;
                    break;
                // An unlisted type logs and returns before the error label is cleared and before
                // any search, so the list stays empty.
                default:
                    mAllowBluetooth = false;
                    Log.e(TAG, "");
                    return;
            }

            label_error_msg.Text = string.Empty;
            //Proc
            deviceSearch();
        }

        public void onMoveNext_Click()
        {
            label_error_msg.Text = string.Empty;

            ImageListBoxItem item = this.deviceListBox.SelectedItem as ImageListBoxItem;
            if (null == item)
            {
                return;
            }

            // Id is the port number, because addDevicesToLiseBox passes info.Port as the item id;
            // the row shown as "COM4" carries 4 and matches the DeviceInfo with Port 4.
            int idx = item.Id;
            DeviceInfo info = null;
            foreach (DeviceInfo one in this.mDeviceList)
            {
                if (idx == one.Port)
                {
                    info = one;
                    break;
                }
            }
            if (null == info)
            {
                return;
            }

            // Only OK in the dialog opens the driver setup address and ends the wizard; any other
            // result leaves the page as it is.
            if (info.isOldDriver())
            {
                InputDialog modal = new InputDialog(StringRes.get(397641539), InputType.General, StringRes.get(-1476614926), InputDialogButtons.OK, null);
                modal.fitToScreenCenter();
                DialogResult res = modal.ShowDialog();
                if (DialogResult.OK == res)
                {
                    Process.Start(DEVICE_DRIVER_SETUP_URL);
                    mNotifier.upgradeFinish(this);
                    mNotifier.terminateAll(this);
                }
            }
            else
            {
                // Turns Next back off and shows a status message before the open attempt; a
                // successful open clears the message again.
                this.mNotifier.setPageState(this, PageState.EnableMoveBack | PageState.EnableCancel);
                this.label_error_msg.Text = StringRes.get(1112910379);

                SMBLSDK sdk = SMBLSDK.getInstance();
                // The connection is built from the chosen device's port and connection type and
                // opened as a one-element array together with its device type.
                SerialPortConnection conn = new SerialPortConnection(info.Port, info.ConnectType);
                int result = sdk.openDevice(new SerialPortConnection[] { conn }, info.DeviceType);
                // A result of 0 counts as success; any other value keeps the user on this page
                // with a message chosen by connection type.
                if (0 == result)
                {
                    this.label_error_msg.Text = string.Empty;
                    mPObj.mDeviceInfo = info;
                    mNotifier.setPageNavigate(this, Pages.UpgradeInfoPage);
                }
                else
                {
                    if (DEVICE_CONN_TYPE.USB_VIRTUAL_COM == info.ConnectType)
                    {
                        label_error_msg.Text = StringRes.get(686380960);
                    }
                    else if (DEVICE_CONN_TYPE.BLUETOOTH == info.ConnectType)
                    {
                        label_error_msg.Text = StringRes.get(1455081154);
                    }
                }
            }
        }

        public void onMoveBack_Click()
        {
            // Back returns to the interface selection page.
            mNotifier.setPageNavigate(this, Pages.SelectInterfacePage);
        }

        public void onCancel_Click()
        {
            // Cancel ends the whole wizard, not just this page.
            mNotifier.terminateAll(this);
        }

        public void leave()
        {

        }
        #endregion <<<<< PageHandler Implement

        private void button_search_Click(object sender, EventArgs e)
        {
            // The selection is cleared before the state is reset. The selection handler enables
            // all buttons, so setPageState must follow to turn Next off again. After a manual
            // search, deviceSearchComplete therefore finds no earlier selection to restore.
            deviceListBox.SelectedIndex = -1;
            mNotifier.setPageState(this, PageState.EnableMoveBack | PageState.EnableCancel);
            deviceSearch();
        }

        private void deviceSearch()
        {
            Log.i(TAG, "deviceSearch");
            // The button stays disabled until deviceSearchComplete, so a second search cannot
            // start while mDeviceList is being filled.
            this.button_search.Enabled = false;
            deviceListBox.Cursor = Cursors.WaitCursor;
            this.mDeviceList = new List<DeviceInfo>();

            KdAsyncTask task = new KdAsyncTask(this, null);
            task.Task += new AsyncTaskHandler(deviceSearchProc);
            task.OnComplete += new AsyncTaskHandler(deviceSearchComplete);
            task.start();
        }

        private void deviceSearchProc(object param)
        {
            List<DeviceInfo> usbDeviceList = new List<DeviceInfo>();
            bool ret = SDKCommon.findUsbInterfaceAll(SMBLSDK.getInstance(), usbDeviceList, true);
            if (ret)
            {
                foreach (DeviceInfo info in usbDeviceList)
                {
                    // A Max target accepts both Max and Max3 devices found over USB; every other
                    // type needs an exact match.
                    if (this.mPObj.mDeviceType == DEVICE_TYPE.Max)
                    {
                        if (info.DeviceType == DEVICE_TYPE.Max3 || info.DeviceType == DEVICE_TYPE.Max)
                        {
                            this.mDeviceList.Add(info);
                        }
                    }
                    else
                    {
                        if (info.DeviceType == this.mPObj.mDeviceType)
                        {
                            this.mDeviceList.Add(info);
                        }
                    }
                }
            }

            // Bluetooth results are filtered by exact type only and appended after the USB ones.
            if (mAllowBluetooth)
            {
                List<DeviceInfo> blueToothDeviceList = new List<DeviceInfo>();
                bool ret2 = SDKCommon.findBluetoothInterfaceAll(blueToothDeviceList);
                if (ret2)
                {
                    foreach (DeviceInfo info in blueToothDeviceList)
                    {
                        if (info.DeviceType == this.mPObj.mDeviceType)
                        {
                            this.mDeviceList.Add(info);
                        }
                    }
                }
            }
        }

        //after thread end
        private void deviceSearchComplete(object param)
        {
            // Runs once the task finishes: re-enables searching and rebuilds the rows from
            // mDeviceList.
            this.button_search.Enabled = true;
            deviceListBox.Cursor = Cursors.Default;

            // The selected port is saved before Items.Clear so it can be reselected afterwards; -1
            // means nothing was selected.
            int prevDevId = -1;
            if (null != deviceListBox.SelectedItem)
            {
                ImageListBoxItem item = (ImageListBoxItem)deviceListBox.SelectedItem;
                prevDevId = item.Id;
            }

            deviceListBox.BeginUpdate();
            deviceListBox.Items.Clear();

            addDevicesToLiseBox(mDeviceList);

            deviceListBox.EndUpdate();

            // Only a positive port is restored. Example: COM3 was selected and mDeviceList[1] has
            // Port 3, so SelectedIndex becomes 1, which raises SelectedIndexChanged and enables
            // Next again.
            if (0 < prevDevId)
            {
                for (int i = 0; i < mDeviceList.Count; ++i)
                {
                    if (mDeviceList[i].Port == prevDevId)
                    {
                        deviceListBox.SelectedIndex = i;
                        break;
                    }
                }
            }
        }


        private void addDevicesToLiseBox(List<DeviceInfo> deviceList)
        {
            foreach (DeviceInfo info in deviceList)
            {
                // The second line of the row shows "COM" plus the port, so Port 4 appears as
                // "COM4". The id is the port, used for matching in onMoveNext_Click and for
                // restoring the selection.
                deviceListBox.Items.Add(new ImageListBoxItem(info.Port, info.Name, "COM" + info.Port, MyUtil.getDeviceImage(info), 0, false, null, null, null, null));
            }
        }

        private void deviceListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The handler does not check whether a row is selected; callers that reset the list
            // set the page state again afterwards.
            this.mNotifier.setPageState(this, PageState.AllEnable);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Texts set here are replaced by initText, and the label_error_msg text
        /// is cleared in init.
        /// </summary>
        private void InitializeComponent()
        {
            this.label_message = new Label();
            this.label_message_sub = new Label();
            this.button_search = new Button();
            this.label_error_msg = new Label();
            this.deviceListBox = new ImageListBox();
            this.SuspendLayout();
            // 
            // label_message
            // 
            this.label_message.AutoSize = true;
            this.label_message.Location = new Point(25, 25);
            this.label_message.Name = "label_message";
            this.label_message.Size = new Size(153, 12);
            this.label_message.TabIndex = 0;
            this.label_message.Text = "인터페이스를 연결해주세요";
            // 
            // label_message_sub
            // 
            this.label_message_sub.AutoSize = true;
            this.label_message_sub.Location = new Point(40, 50);
            this.label_message_sub.Name = "label_message_sub";
            this.label_message_sub.Size = new Size(242, 12);
            this.label_message_sub.TabIndex = 2;
            this.label_message_sub.Text = "USB 연결 또는 장치 켜기(bluetooth 사용시)";
            // 
            // button_search
            // 
            this.button_search.Location = new Point(400, 79);
            this.button_search.Name = "button_search";
            this.button_search.Size = new Size(75, 23);
            this.button_search.TabIndex = 9;
            this.button_search.Text = "장치 검색";
            this.button_search.UseVisualStyleBackColor = true;
            // 
            // label_error_msg
            // 
            this.label_error_msg.AutoSize = true;
            this.label_error_msg.ForeColor = Color.Red;
            this.label_error_msg.Location = new Point(40, 79);
            this.label_error_msg.Name = "label_error_msg";
            this.label_error_msg.Size = new Size(12, 12);
            this.label_error_msg.TabIndex = 10;
            this.label_error_msg.Text = "a";
            // 
            // deviceListBox
            // 
            this.deviceListBox.DrawMode = DrawMode.OwnerDrawFixed;
            this.deviceListBox.FontDetail = new Font("맑은 고딕", 9F);
            this.deviceListBox.FormattingEnabled = true;
            this.deviceListBox.ImageSize = new Size(64, 64);
            this.deviceListBox.IntegralHeight = false;
            this.deviceListBox.ItemHeight = 70;
            this.deviceListBox.Location = new Point(25, 115);
            this.deviceListBox.Name = "deviceListBox";
            this.deviceListBox.Size = new Size(450, 150);
            this.deviceListBox.TabIndex = 8;
            this.deviceListBox.UseCustomMouseHandle = false;
            // 
            // Page3_ConnectInterface
            // 
            this.AutoScaleDimensions = new SizeF(7F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.label_error_msg);
            this.Controls.Add(this.button_search);
            this.Controls.Add(this.deviceListBox);
            this.Controls.Add(this.label_message_sub);
            this.Controls.Add(this.label_message);
            this.Name = "Page3_ConnectInterface";
            this.Size = new Size(500, 280);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
