/*
 * Shows a borderless dialog for choosing the device to connect to, along with the state of the
 * device that is already connected. A background DeviceSearchTimer scans for devices by several
 * methods in turn and adds what it finds to a list it shares with the form. On a find, the timer
 * calls onDeviceSearched, which moves to the UI thread and sorts the devices into three list boxes
 * by device type. SDK battery and disconnect events arrive through MyDeviceStateListener and
 * refresh the connected-device panel. The chosen devices go back to the caller through
 * SelectDeviceInfo and DialogResult; OnFormClosing stops the timer and removes the listener.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO.Ports;
using System.Diagnostics;

using com.bridara.common;
using com.bridara.scapp.uicommon;
using com.bridara.scsdk;

namespace SharpCommonFramework {
	public partial class InterfaceInfoForm : Form {
		private const string TAG = "InterfaceInfoForm";
		private SMBLSDK mSDK;

		/// <summary>
		/// Set by the caller; onDeviceDisconnected replaces it with an empty array, and an empty
		/// array hides the connected-device group.
		/// </summary>
		private DeviceInfo[] mConnectedDeviceInfo;
		private BatteryState mBatteryState;
		private int mBatteryRemains;
		private MyDeviceStateListener mListener;

		/// <summary>
		/// Shared with DeviceSearchTimer and locked by both it and addDevicesToLiseBox; doConnect
		/// maps selected list items back to entries here.
		/// </summary>
		private List<DeviceInfo> mSearchedDeviceList;
		private DeviceSearchTimer mSearchTimer;

		/// <summary>
		/// Filled by doConnect, with one slot for each selected item in selection order; read by
		/// the caller once DialogResult is OK.
		/// </summary>
		public DeviceInfo[] SelectDeviceInfo;

		private int searchedDeviceCount;

		public InterfaceInfoForm(SMBLSDK sdk, DeviceInfo[] deviceInfo) {
			InitializeComponent();
			initText();
			mSDK = sdk;
			mConnectedDeviceInfo = deviceInfo;

			mBatteryState = BatteryState.Unknown;

			mListener = new MyDeviceStateListener(this);
			mSDK.addDeviceStateListener(mListener);

			mSearchedDeviceList = new List<DeviceInfo>();
			// Seeds the search list with the connected devices, so they appear at once and can be
			// preselected. Null entries and names of two characters or fewer are skipped.
			foreach (DeviceInfo d in mConnectedDeviceInfo) {
				if ((d != null) && (2 < d.Name.Length)) {
					mSearchedDeviceList.Add(d);
				}
			}

			mSearchTimer = new DeviceSearchTimer(this, mSearchedDeviceList);
			// __init is called before __resume, so the timer's ticks begin only after the shared
			// list is seeded.
			mSearchTimer.__init();
			mSearchTimer.__resume();

			// Double-click-to-connect is wired only on the QUSB and interface boxes; the wireless
			// box supports only selecting items and pressing Connect.
			this.qusbListBox.MouseDoubleClick += new MouseEventHandler(deviceListBox_MouseDoubleClick);
			this.interfaceListBox.MouseDoubleClick += new MouseEventHandler(deviceListBox_MouseDoubleClick);

			updateControls();

			this.MouseDown += FormDrag_MouseDown;
		}

		private void initText() {
			// Keeps the designer's English captions and fonts when the string table is not loaded.
			if (StringRes.isInitialized()) {
				this.label_form_title.Text = StringRes.get(-296319905);
				this.label_form_title.Font = FrameworkSetting.DIALOG_FONT_TITLE;

				this.button_exit.Text = StringRes.get(-407938116);
				this.button_exit.Font = FrameworkSetting.DIALOG_FONT_DESCRIPTION;

				this.groupBox_connectDevice.Text = StringRes.get(933209639);
				this.groupBox_connectDevice.Font = FrameworkSetting.DIALOG_FONT_SUB_TITLE_1;
				this.button_disconnect.Text = StringRes.get(-990944398);
				this.button_disconnect.Font = FrameworkSetting.DIALOG_FONT_CONTENT;

				this.groupBox_deviceList.Text = StringRes.get(1205203517);
				this.groupBox_deviceList.Font = FrameworkSetting.DIALOG_FONT_SUB_TITLE_1;
				this.button_connect.Text = StringRes.get(1246519964);
				this.button_connect.Font = FrameworkSetting.DIALOG_FONT_CONTENT;
				this.button_new_bt_pairing.Text = StringRes.get(769682985);
				this.button_new_bt_pairing.Font = FrameworkSetting.DIALOG_FONT_CONTENT;
				this.qusbListBox.Font = FrameworkSetting.DIALOG_FONT_CONTENT;
				this.qusbListBox.FontDetail = FrameworkSetting.DIALOG_FONT_DESCRIPTION;
				this.interfaceListBox.Font = FrameworkSetting.DIALOG_FONT_CONTENT;
				this.interfaceListBox.FontDetail = FrameworkSetting.DIALOG_FONT_DESCRIPTION;
				this.wirelessListBox.Font = FrameworkSetting.DIALOG_FONT_CONTENT;
				this.wirelessListBox.FontDetail = FrameworkSetting.DIALOG_FONT_DESCRIPTION;

				this.label_connectDeviceName.Font = FrameworkSetting.DIALOG_FONT_CONTENT;
				this.label_connectDeviceDesc.Font = FrameworkSetting.DIALOG_FONT_DESCRIPTION;
			}
		}

		private void FormDrag_MouseDown(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Left) {
				Point down = e.Location;
				// Only a left press inside the top padding band (38 px in the designer) counts as
				// a drag; presses elsewhere are ignored.
				if ((0 <= down.X) && (down.X <= this.Width) && (0 <= down.Y)) {
					if (down.Y <= this.Padding.Top) {
						// Releasing the mouse capture and sending WM_NCLBUTTONDOWN with HTCAPTION
						// makes Windows treat the press as a title-bar drag, so the borderless
						// form can be moved.
						Util.ReleaseCapture();
						const int WM_NCLBUTTONDOWN = 0x00A1;
						const int HTCAPTION = 0x2;
						Util.SendMessage(this.Handle, WM_NCLBUTTONDOWN, HTCAPTION, 0);
					}
				}
			}
		}

		protected override void OnFormClosing(FormClosingEventArgs e) {
			base.OnFormClosing(e);

			// Polls __isstop every 10 ms for up to 100 rounds, which is about one second, before
			// stopping the timer by force.
			for (int i = 0; i < 100; i++) {
				if (mSearchTimer.__isstop()) {
					break;
				} else {
					System.Threading.Thread.Sleep(10);
				}
			}

			if (!mSearchTimer.__isstop()) {
				try {
					mSearchTimer.__destory();
					mSearchTimer.__join();
				} catch (Exception ex) {
					Log.e(TAG, "mSearchTimer.join() // " + ex.ToString());
				}
			}

			// The listener is removed last, so after closing the SDK no longer calls into this
			// form.
			mSDK.removeDeviceStateListener(mListener);
		}

		private void updateControls() {
			if (this.InvokeRequired) {
				// SDK listener callbacks may arrive off the UI thread, so the call is queued onto
				// the form's thread.
				this.BeginInvoke(new MethodInvoker(updateControls));
			} else {
				bool isConnected = 0 < mConnectedDeviceInfo.Length;

				groupBox_connectDevice.Visible = isConnected;

				if (isConnected) {
					pictureBox_connectDevice.Image = MyUtil.getDeviceImage(mConnectedDeviceInfo[0]);

					// Strips the "_VIRTUAL_COM" suffix from the enum name, so a type named
					// X_VIRTUAL_COM shows as "X".
					string connectTypeText = mConnectedDeviceInfo[0].ConnectType.ToString().Replace("_VIRTUAL_COM", "");
					string deviceNameText = string.Format("{0}({1})", mConnectedDeviceInfo[0].Name, connectTypeText);

					// With 3 connected devices, otherDeviceCount is 2, and the first device's name
					// is passed through a format string together with that count.
					int otherDeviceCount = mConnectedDeviceInfo.Length - 1;
					if (0 < otherDeviceCount) {
						deviceNameText = string.Format(StringRes.get(-1062005113), deviceNameText, otherDeviceCount);
					}
					label_connectDeviceName.Text = deviceNameText;

					string batteryText = string.Empty;
					// Unknown and any other states leave the battery text empty; FullCharged
					// always shows "100%" whatever mBatteryRemains holds.
					switch (mBatteryState) {
						case BatteryState.LowAlert:
						case BatteryState.Discharge:
						batteryText = string.Format(StringRes.get(1446830182), mBatteryRemains + "%");
						break;
						case BatteryState.Charge:
						batteryText = string.Format(StringRes.get(-1036651275), mBatteryRemains + "%");
						break;
						case BatteryState.FullCharged:
						batteryText = string.Format(StringRes.get(-1431026615), "100%");
						break;
					}

					string portText;
					if (0 < otherDeviceCount) {
						portText = string.Format(StringRes.get(-1062005113), "COM" + mConnectedDeviceInfo[0].Port, otherDeviceCount);
					} else {
						portText = string.Format("COM{0}", mConnectedDeviceInfo[0].Port);
					}

					int firmwareVersion = mSDK.getFirmwareVersion ();
					string firmwareVersionText = mSDK.getFirmwareVersionText ();

					// Values in this range are shown as dotted digits after subtracting 5000000:
					// for example, 30010203 becomes 25010203, which formats as "2501.02.03". Other
					// values keep the SDK's own text.
					if ( 25000000 < firmwareVersion && firmwareVersion < 200000000 ) {
						firmwareVersionText = string.Format ("{0:####\\.##\\.##}", firmwareVersion - 5000000 );
					}

					label_connectDeviceDesc.Text = string.Format ("Ver : {0}\nBattery : {1}\nPort : {2}", firmwareVersionText, batteryText, portText );
				}
			}
		}

		private delegate void DeviceSearchedDelegate(List<DeviceInfo> searchedDeviceList, bool firstScan);

		public void onDeviceSearched(List<DeviceInfo> searchedDeviceList, bool firstScan) {
			if (this.InvokeRequired) {
				this.BeginInvoke(new DeviceSearchedDelegate(onDeviceSearched), new object[] { searchedDeviceList, firstScan });
			} else {
				Log.d(TAG, "Start onDeviceSearched");
				// Reads the form's own list rather than the argument; the timer was built with
				// this same list object.
				addDevicesToLiseBox(mSearchedDeviceList);
			}
		}


        /// <summary>
        /// Matches on Title alone, so two devices with the same title show up only once.
        /// </summary>
        bool islistexistitem(ImageListBox mlistbox, ImageListBoxItem mitem) {
            bool ret = false;
            foreach (ImageListBoxItem litem in mlistbox.Items)
            {
                if(litem.Title == mitem.Title)
                {
                    return true;
                }
            }
            return ret;
        }


		private void addDevicesToLiseBox(List<DeviceInfo> deviceList) {
			// Holds the lock on the shared list while iterating, so the timer cannot change it
			// during the loop.
			lock (deviceList)
			foreach (DeviceInfo d in deviceList) {
				bool d_isSelected = false;

				// A searched device that equals any connected device is preselected when it is
				// added.
				if (0 < mConnectedDeviceInfo.Length) {
					bool isEqual = false;
					foreach (DeviceInfo m in mConnectedDeviceInfo) {
						if ((m != null) && m.Equals(d)) {
							isEqual = true;
							d_isSelected = true;
							break;
						}
					}
				}

				string connectTypeText = d.ConnectType.ToString().Replace("_VIRTUAL_COM", "");

				ImageListBox listBox;
				ImageListBoxItem item;
				switch (d.DeviceType) {
					case DEVICE_TYPE.QuickUSB:
                        listBox = this.qusbListBox;
                       item= new ImageListBoxItem(
    d.Port,
    d.Name,
    "COM" + d.Port,
    MyUtil.getDeviceImage(d),
    (int)d.DeviceType,
    d.ConnectType == DEVICE_CONN_TYPE.BLUETOOTH,
    SharpCommonFramework.Properties.ResourcePub.checkbox32,
    SharpCommonFramework.Properties.ResourcePub.uncheckbox32,
    SharpCommonFramework.Properties.ResourcePub.bluetooth32,
    SharpCommonFramework.Properties.ResourcePub.usbicon32);
						break;
					case DEVICE_TYPE.Wireless:
						listBox = this.wirelessListBox;
						// The wireless title is the SDK's sensor name plus the part after the
						// first '-' in the Bluetooth name. For example, a sensor name "Temp" and a
						// device name "A-12" give "Temp-12  (type)". A name without '-' uses the
						// whole name instead. If the SDK returns null, the title stays null.
						SENSOR_ID_CODE sensorid = WLSensorUtil.getSensorIDCodeByBtname(d.Name);
						string sensorstr = this.mSDK.Wirelesssensorgetname(sensorid);
						string[] btnames = d.Name.Split('-');
						if (sensorstr != null) {
							if (btnames.Length >= 2) {
								sensorstr = sensorstr +"-"+btnames[1];
							} else {
								sensorstr = btnames[0];
							}
							sensorstr = sensorstr + "  (" + connectTypeText + ")";
						}
						string itemstr=d.Name+" , COM" + d.Port;
                        item = new ImageListBoxItem(
    d.Port,
    sensorstr,
    itemstr,
    MyUtil.getDeviceImage(d),
    (int)d.DeviceType,
    d.ConnectType == DEVICE_CONN_TYPE.BLUETOOTH,
    SharpCommonFramework.Properties.ResourcePub.checkbox32,
    SharpCommonFramework.Properties.ResourcePub.uncheckbox32,
    SharpCommonFramework.Properties.ResourcePub.bluetooth32,
    SharpCommonFramework.Properties.ResourcePub.usbicon32);
						break;
					default:
						listBox = this.interfaceListBox;
                        item = new ImageListBoxItem(
    d.Port,
    string.Format("{0}({1})", d.Name, connectTypeText),
    "COM" + d.Port,
    MyUtil.getDeviceImage(d),
    (int)d.DeviceType,
    d.ConnectType == DEVICE_CONN_TYPE.BLUETOOTH,
    SharpCommonFramework.Properties.ResourcePub.checkbox32,
    SharpCommonFramework.Properties.ResourcePub.uncheckbox32,
    SharpCommonFramework.Properties.ResourcePub.bluetooth32,
    SharpCommonFramework.Properties.ResourcePub.usbicon32);
						break;
				}

                // Items are only ever added, never removed, so a device that disappears stays
                // listed. Preselection applies only to items newly added in this pass.
                if(!islistexistitem(listBox, item))
                {
                    listBox.Items.Add(item);

                    if (d_isSelected) {
                        listBox.SelectedItem = item;
                    }
                }
			}
		}
        ImageListBox recentControlListBox;

        private void deviceListBox_MouseDoubleClick(object sender, MouseEventArgs e) {
			// IndexFromPoint returns -1 when the double-click lands below the last item.
			int index = ((ImageListBox)sender).IndexFromPoint(e.Location);
			if (index != -1) {
				ImageListBoxItem item = ((ImageListBox)sender).Items[index] as ImageListBoxItem;
				if (item != null) {
					doConnect(new ImageListBoxItem[]{item});
				}
			}
		}

		private void deviceListBox_SelectedIndexChanged(object sender, EventArgs e) {
            Log.d(TAG, "deviceListBox_SelectedIndexChanged");
            // The first box to raise this event becomes the current box. A selection in a
            // different box clears the previous box's selection, so Connect always acts on a
            // single box.
            if (recentControlListBox == null) recentControlListBox = (ImageListBox)sender;
            if (recentControlListBox != (ImageListBox)sender)
            {
                recentControlListBox.SelectedItems.Clear();
                recentControlListBox = (ImageListBox)sender;
            }
            button_connect.Enabled = (0 < ((ImageListBox)sender).SelectedItems.Count);
		}

		private void button_bt_pairing_Click(object sender, EventArgs e) {
			Process btProcess = new Process();
			// Opens the Windows Bluetooth devices control panel applet, where the user pairs new
			// devices outside this program.
			btProcess.StartInfo.FileName = "bthprops.cpl";
			btProcess.Start();
		}

		private void button_connect_Click(object sender, EventArgs e) {
			// Uses the box that last changed selection; each selected item is copied in order into
			// the array passed to doConnect.
			if (recentControlListBox != null && 0 < recentControlListBox.SelectedItems.Count) {
				ImageListBoxItem[] itemArray = new ImageListBoxItem[recentControlListBox.SelectedItems.Count];
				for (int i = 0; i < itemArray.Length; i++) {
					itemArray[i] = recentControlListBox.SelectedItems[i] as ImageListBoxItem;

				}

				if (itemArray.Length > 0)
					doConnect(itemArray);
			}
		}

		private void doConnect(ImageListBoxItem[] item) {
			// Finds the searched device for each item by matching both Port and device type. A
			// slot with no match stays null. Any match sets DialogResult to OK and closes the
			// form.
			SelectDeviceInfo = new DeviceInfo[item.Length];
			for (int i = 0; i < mSearchedDeviceList.Count; i++) {
				for (int j = 0; j < item.Length; j++) {
					if ((item[j].Id == mSearchedDeviceList[i].Port) && item[j].dtype == (int)mSearchedDeviceList[i].DeviceType) {
						this.DialogResult = DialogResult.OK;
						SelectDeviceInfo[j] = mSearchedDeviceList[i];
						this.Close();

					}
				}
			}
		}

		private void button_disconnect_Click(object sender, EventArgs e) {
			// Abort tells the caller to disconnect; Cancel from Exit means leave things unchanged.
			this.DialogResult = DialogResult.Abort;
			this.Close();
		}

		private void button_exit_Click(object sender, EventArgs e) {
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}


		/// <summary>
		/// Searches for devices in the background and reports finds to the form through
		/// onDeviceSearched.
		/// </summary>
		class DeviceSearchTimer : KdIntervalTimer {
			private InterfaceInfoForm mMainForm;

			private List<DeviceInfo> deviceList;
			private int stepcount;
			private int ivtcount;

			public DeviceSearchTimer(InterfaceInfoForm mainForm, List<DeviceInfo> mlist)
				: base(100, false, "DeviceSearchTimer") {
				mMainForm = mainForm;
				deviceList = mlist;

				stepcount = 0;
				ivtcount = 0;
			}

			public override void onTick(long timeElapsedFromLastCall) {
				Log.d(TAG, "formsTimer_Tick : " + ivtcount);
				ivtcount++;
				// Each call that is not a tenth one only increments the counter and returns.
				if (ivtcount < 10) { return; } else { ivtcount = 0; }
				bool isfind = false;
				lock (deviceList)
				switch (stepcount) {
					case 0:
					isfind = SDKCommon.findBluetoothInterfaceAll(deviceList);
					stepcount++;
					break;
					case 1:
					isfind = SDKCommon.findQucikUsbInterfaceAll(deviceList);
					stepcount++;
					break;
					case 2:
					isfind = SDKCommon.findUsbInterfaceWLSMBL(mMainForm.mSDK, deviceList);
					stepcount++;
					break;
					case 3:
					isfind = SDKCommon.findUsbInterfaceMBL(mMainForm.mSDK, deviceList, false);
					stepcount++;
					break;
					default:
					stepcount = 0;
					break;
				}
				// The UI is refreshed only when the search method reports a find.
				if (isfind) {
					mMainForm.onDeviceSearched(deviceList, false);
				}
				Log.d(TAG, "formsTimer_Tick out");
			}

			public override void onPaused() {
			}
		}


		/// <summary>
		/// Forwards SDK device events to the form; only battery and disconnect events are handled,
		/// and the rest are ignored.
		/// </summary>
		class MyDeviceStateListener : DeviceStateListener {
			private InterfaceInfoForm mForm;

			public MyDeviceStateListener(InterfaceInfoForm parentForm) {
				mForm = parentForm;
			}

			public void onBatteryStateChanged(BatteryState state, int remains) {
				// The state and percentage are stored before updateControls runs, and
				// updateControls reads them on the UI thread.
				mForm.mBatteryState = state;
				mForm.mBatteryRemains = remains;
				mForm.updateControls();
			}

			public void onDeviceDisconnected(int reason) {
				// An empty array makes updateControls hide the connected-device group.
				mForm.mConnectedDeviceInfo = new DeviceInfo[0];
				mForm.updateControls();
			}

			public void onDetectNewSensor() {
			}

			public void onDeviceUpdateStart() {
			}

			public void onDeviceUpdateProgress(int sendCount, int successCount, int errorCount) {
			}

			public void onDeviceUpdateResult(bool success, int reason) {
			}

			public void onDeviceMeasureStopped(int reason) {
			}

			public void onSensorChanged(SensorDInfo[] sensorInfos) {
			}

			public void onBankInfoReceived(bool success, BankInfo[] bankInfos) {
			}

			public void onBankDeleted(bool success, int bankIndex) {
			}
		}
	}
}
