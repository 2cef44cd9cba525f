/*
 * Opens the dialogs that mainMessageHandler starts with BeginInvoke: device selection, program
 * preferences and measurement settings. A confirmed device selection is opened on a separate
 * thread, and its result returns to the UI thread as a CONNECT_DEVICE command.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using com.bridara.scsdk;
using com.bridara.common;
using SharpCommonFramework;
using com.bridara.scapp.uicommon;
using System.Speech.Synthesis;
namespace com.bridara.scapp
{
    public partial class MainForm : Form
    {
        #region UIHandler additional View : InterfaceConnectionSettingForm, MeasureSettingForm, ProgramPreferencesForm


        /// <summary>
        /// OK reconnects to the chosen devices on a new thread and turns on the experiment panel's
        /// busy indicator. Abort posts a user disconnect. Any other result does nothing.
        /// </summary>
        private void showDialogAsync_InterfaceInfoForm()
        {
            InterfaceInfoForm infoForm = new InterfaceInfoForm(this.mSDK, this.mConnectedDevice);
            DialogResult result = infoForm.ShowDialog(this);
            switch (result)
            {
                case DialogResult.OK:
                    {
                        this.centerPanel_Experiment.indicator_circler_enable(true);

                        ThreadStart threadStartDelegator = new ThreadStart(() =>
                        {
                            try
                            {
                                // Runs on the connection thread: the old device is closed and the
                                // device and sensor fields are cleared before the new device is
                                // opened.
                                this.mSDK.closeDevice();

                                this.mConnectedDevice = new DeviceInfo[0];
                                this.mSensorInfos = null;

                                ConnectionWrapper[] connectWrappers;
                                DEVICE_TYPE mode = DEVICE_TYPE.Unknown;

                                DeviceInfo[] selected = infoForm.SelectDeviceInfo;

                                // Test devices take no ports. A wireless selection opens every
                                // Wireless entry together. Any other type opens the serial port
                                // of the first selected device.
                                if (DEVICE_TYPE.QuickUSB == selected[0].DeviceType)
                                {
                                    connectWrappers = new USBConnection[0];
                                    mode = DEVICE_TYPE.QuickUSB;
                                }
                                else if (DEVICE_TYPE.Wireless == selected[0].DeviceType)
                                {
                                    connectWrappers = new SerialPortConnection[selected.Length];
                                    mode = DEVICE_TYPE.Wireless;

                                    for (int i = 0; i < selected.Length; i++)
                                    {
                                        if (DEVICE_TYPE.Wireless == selected[i].DeviceType)
                                        {
                                            connectWrappers[i] = new SerialPortConnection(selected[i].Port, selected[i].ConnectType);
                                        }
                                    }
                                }
                                else
                                {
                                    connectWrappers = new SerialPortConnection[] { new SerialPortConnection(selected[0].Port, selected[0].ConnectType) };
                                    mode = selected[0].DeviceType;
                                }

                                // The first selected device's name goes into the CONNECT_DEVICE
                                // result for the toast.
                                int ret = this.mSDK.openDevice(connectWrappers, mode);
                                String title = selected[0].Name;

                                if (0 == ret)
                                {
                                    // On success the auto-search stops and the selection becomes
                                    // mConnectedDevice. If checkFirmware started the updater, the
                                    // code becomes 1072, which makes CONNECT_DEVICE close the app.
                                    this.stopAsyncUsbConnect();
                                    this.mConnectedDevice = selected;
                                    Boolean cancelConnect = this.checkFirmware();
                                    if (cancelConnect)
                                    {
                                        ret = 1072;
                                    }
                                }


                                // The state changes to Conn when the UI thread handles this
                                // command.
                                UserCmd userCmd = new UserCmd(UserCmd.Type.CONNECT_DEVICE, new Object[] { ret, title });
                                this.callAsyncMainMessageHandler(userCmd);
                                Log.d(TAG, "connetThread 3:");
                            }
                            catch (Exception ex)
                            {
                                // An exception here is logged and reported as a failed
                                // CONNECT_DEVICE.
                                Log.e(TAG, ex.ToString());
                                UserCmd failCmd = new UserCmd(UserCmd.Type.CONNECT_DEVICE, new Object[] { -1, String.Empty });
                                this.callAsyncMainMessageHandler(failCmd);
                            }
                        });

                        Thread connThread = new Thread(threadStartDelegator);
                        connThread.Start();

                        break;
                    }
                case DialogResult.Abort:
                    {
                        UserCmd userCmd = new UserCmd(UserCmd.Type.DISCONNECT_DEVICE, null);
                        this.callAsyncMainMessageHandler(userCmd);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        private void showDialogAsync_ProgramPreferencesForm()
        {
            // Modal; nothing is read back from it here.
            ProgramPreferencesForm dlg = new ProgramPreferencesForm();
            dlg.ShowDialog(this);
        }

        private void showDialogAsync_MeasureSettingForm()
        {

            //택타일 USB연결 엔터값 조절
            double sampling_base = 1000;
            // The base passed to the settings dialog is 100 when any connected device uses a USB
            // virtual COM port, and 1000 otherwise.
            foreach (DeviceInfo minfo in this.mConnectedDevice)
            {
                Log.d("MainForm", "showDialogAsync_MeasureSettingForm minfo:" + minfo.ConnectType);

                if (DEVICE_CONN_TYPE.USB_VIRTUAL_COM == minfo.ConnectType)
                {
                    sampling_base = 100;
                    break;
                }
            }

            MeasureSettingForm dlg = new MeasureSettingForm(this.mMeasureSetting,this.mSensorInfos, sampling_base);
            dlg.ShowDialog(this);
            // Settings are copied back from the dialog without checking its result. The buttons
            // are then refreshed, so a change of measurement type shows or hides the Event button.
            this.mMeasureSetting.copyFrom(dlg.mSetting);

            uiUpdate_menuButtonsAndLayout();
        }
        #endregion
    }
}
