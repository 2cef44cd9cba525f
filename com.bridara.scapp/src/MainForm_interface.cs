/*
 * Receives the SDK's device-state and data callbacks, which can arrive on SDK threads. Most of
 * them become a UserCmd posted to the UI thread. Snapshot and measurement batches are only stored
 * in locked collections, which mainMessageHandler_timeout drains every 100 ms. The USB search
 * worker and the toast thread are here too; both reach the form through posted or invoked
 * commands.
 */
using System;
using System.Windows.Forms;

using com.bridara.scsdk;

using System.Collections.Generic;
using com.bridara.common;
using System.Threading;
using SharpCommonFramework;

namespace com.bridara.scapp
{
    public partial class MainForm : Form, DeviceStateListener, DataListener
    {
        #region DeviceStateListener
        public void onDeviceUpdateStart()
        {
            // Each callback returns early once the form is disposed or disposing, so nothing is
            // posted to a closing window.
            if (this.IsDisposed || this.Disposing) return;
            UserCmd cmd = new UserCmd(UserCmd.Type.FIRMWARE_UPDATE_START, null);
            this.callAsyncMainMessageHandler(cmd);
        }

        public void onDeviceUpdateProgress(int sendCount, int successCount, int errorCount)
        {
            if (this.IsDisposed || this.Disposing) return;
            // The parameter order {sendCount, successCount, errorCount} is what
            // FIRMWARE_UPDATE_PROGRESS reads.
            UserCmd cmd = new UserCmd(UserCmd.Type.FIRMWARE_UPDATE_PROGRESS, new object[] { sendCount, successCount, errorCount });
            this.callAsyncMainMessageHandler(cmd);
        }

        public void onDeviceUpdateResult(bool success, int reason)
        {
            if (this.IsDisposed || this.Disposing) return;
            UserCmd cmd = new UserCmd(UserCmd.Type.FIRMWARE_UPDATE_END, new object[] { success, reason });
            this.callAsyncMainMessageHandler(cmd);
        }

        public void onDeviceMeasureStopped(int reason)
        {
            if (this.IsDisposed || this.Disposing) return;
            // The non-null parameter array marks the stop as device-reported, so measureStop is
            // not called again.
            UserCmd cmd = new UserCmd(UserCmd.Type.MEASURE_STOP, new object[] { reason });
            this.callAsyncMainMessageHandler(cmd);
        }

        public void onDeviceDisconnected(int reason)
        {
            if (this.IsDisposed || this.Disposing) return;
            // Likewise, the reason array tells DISCONNECT_DEVICE not to close the device itself.
            UserCmd cmd = new UserCmd(UserCmd.Type.DISCONNECT_DEVICE, new object[] { reason });
            this.callAsyncMainMessageHandler(cmd);
        }

        public void onDetectNewSensor()
        {
            if (this.IsDisposed || this.Disposing) return;
            UserCmd cmd = new UserCmd(UserCmd.Type.DETECT_NEW_SENSOR, null);
            this.callAsyncMainMessageHandler(cmd);
        }

        public void onSensorChanged(SensorDInfo[] sensorInfos)
        {
            if (this.IsDisposed || this.Disposing) return;
            UserCmd cmd = new UserCmd(UserCmd.Type.SENSOR_CHANGED, new object[] { sensorInfos });
            this.callAsyncMainMessageHandler(cmd);
        }

        public void onBatteryStateChanged(BatteryState state, int remains)
        {
            if (this.IsDisposed || this.Disposing) return;
            UserCmd cmd = new UserCmd(UserCmd.Type.BATTERY_CHANGED, new object[] { state, remains });
            this.callAsyncMainMessageHandler(cmd);
        }

        public void onBankInfoReceived(bool success, BankInfo[] bankInfos)
        {
        }

        public void onBankDeleted(bool success, int bankIndex)
        {
        }
        #endregion

        #region DataListener
        public void onReadSnapshotValue(SensorDInfo[] retSensorValues)
        {
            if (this.IsDisposed || this.Disposing) return;
            // Only appends; the timeout handler later posts the newest entry.
            lock (mSnapshotDataQueue)
            {
                mSnapshotDataQueue.Add(retSensorValues);
            }
        }

        public void onReadMeasureValue(SensorDInfo[] retSensorValues)
        {
            if (this.IsDisposed || this.Disposing) return;
            // Every batch is kept in order for the timeout handler.
            lock (mMeasureDataQueue)
            {
                mMeasureDataQueue.Enqueue(retSensorValues);
            }
        }

        /// <summary>
        /// Stored bank data goes straight to the UI thread as STORED_DATA_RECEIVED.
        /// </summary>
        public void onBankDataReceived(BankInfo bank, SensorDInfo[] retSensorValues)
        {
            if (this.IsDisposed || this.Disposing) return;
            UserCmd cmd = new UserCmd(UserCmd.Type.STORED_DATA_RECEIVED, new object[] { bank, retSensorValues });
            this.callAsyncMainMessageHandler(cmd);
        }
        #endregion

        #region USB Device Search
        /// <summary>
        /// Stops the search worker. It waits up to 100 × 100 ms = 10 s for the worker to end by
        /// itself, logging each extra wait, then interrupts it if it is still running and joins it.
        /// Finally it empties mSearchedDeviceList, which may be the worker's own list. The caller
        /// is blocked while it waits.
        /// </summary>
        private void stopAsyncUsbConnect()
        {
            if (mAsyncUsbConnectDelegator != null)
            {
                if (mAsyncUsbConnectDelegator.IsRun)
                {
                    for (int i = 0; i < 100; i++)
                    {
                        System.Threading.Thread.Sleep(100);
                        if (!mAsyncUsbConnectDelegator.IsRun)
                        {
                            break;
                        }
                        else
                        {
                            Log.e(TAG, "mAsyncUsbConnectDelegator abort() : " + i);
                        }
                    }
                }

                try
                {
                    mAsyncUsbConnectDelegator.abortusb();
                    mAsyncUsbConnectDelegator.join();
                }
                catch (System.Exception ex)
                {
                    Log.e(TAG, "mAsyncUsbConnectDelegator.join() // " + ex);
                }

                mAsyncUsbConnectDelegator = null;
            }

            mSearchedDeviceList.Clear();
            Log.i(TAG, "Usb Search stopped!!");
        }

        /// <summary>
        /// Runs on the worker thread. It records the found list and moves straight to
        /// ConnectingFirstUsbDevice without a UI refresh; the next timeout tick opens a device from
        /// the list. The field is given the worker's list object itself.
        /// </summary>
        private void onUsbDeviceSearched(List<DeviceInfo> searchedDevices)
        {
            this.mState = AppState.ConnectingFirstUsbDevice;
            this.mSearchedDeviceList = searchedDevices;
        }

        /// <summary>
        /// One search per instance: start launches a thread that calls
        /// SDKCommon.findUsbInterfaceAll once, hands the list to the form when that returns true,
        /// and clears mRun. A new instance is created for each search.
        /// </summary>
        private class AsyncUsbDeviceConnect
        {
            private readonly MainForm mParent;
            private bool mRun;
            private Thread mThread;
            private List<DeviceInfo> deviceList = new List<DeviceInfo>();

            public AsyncUsbDeviceConnect(MainForm parent)
            {
                mParent = parent;
                mThread = new Thread(this.thread_proc);
                mThread.Name = "AsyncUsbDeviceConnect";
            }

            public void start()
            {
                // mRun is set before the thread starts, so IsRun reads true at once and the timer
                // does not start a second search.
                this.mRun = true;
                deviceList.Clear();
                mThread.Start();
            }

            public void abortusb()
            {
                if (mRun)
                {
                    // Interrupt raises ThreadInterruptedException only when the thread blocks in a
                    // wait, sleep or join; thread_proc catches it and ends.
                    mThread.Interrupt();
                    mRun = false;
                }
            }
            public void join()
            {
                // Joins only when mRun is false, that is after abortusb or after the search has
                // ended.
                if (!mRun)
                {
                    mThread.Join();
                    mThread = null;
                }
            }

            private void thread_proc()
            {
                try
                {
                    Boolean serched = SDKCommon.findUsbInterfaceAll(mParent.mSDK, deviceList, false);
                    if (serched)
                    {
                        mParent.onUsbDeviceSearched(deviceList);
                    }
                    this.mRun = false;
                    Log.d(TAG, "End of USB Device Search");
                }
                catch (ThreadInterruptedException)
                {
                }
            }

            public bool IsRun
            {
                get
                {
                    return this.mRun;
                }
            }
        }

        #endregion

        #region Toast Manager
        /// <summary>
        /// Shows one toast at a time. push_back replaces the current toast, or drops the new one
        /// when the current toast is not cancelable. A background thread invokes SHOW_TOAST_MSG,
        /// then every 33 ms advances the toast's time and invokes UPDATE_TOAST_MSG until the toast
        /// is no longer valid. With nothing to show, the thread waits on mSyncObject.
        /// </summary>
        private class ScToastManager : ToastManager
        {
            private readonly MainForm mMainForm;
            private Toast mToast;
            private object mSyncObject;
            private bool mRun;
            private Thread mThread;

            public ScToastManager(MainForm mainForm)
            {
                mMainForm = mainForm;
                mSyncObject = new object();
                mRun = true;
                mToast = null;
                mThread = new Thread(this.thread_proc);
                mThread.Name = "ToastManager";
                mThread.Start();
            }

            public void destory()
            {
                // Clears mRun, interrupts any Wait or Sleep, and waits for the thread to end.
                lock (this)
                {
                    mRun = false;
                    mThread.Interrupt();
                    mThread.Join();
                }
            }

            public override void push_back(Toast toast)
            {
                // After destory, new toasts are ignored.
                if (!mRun) return;

                lock (this)
                {
                    if (mToast != null)
                    {
                        // A non-cancelable toast, such as the firmware progress toast, keeps its
                        // place and the new one is dropped.
                        if (!mToast.mIsCancelable) return;
                        mToast.close();
                    }
                    mToast = toast;
                }

                // Wakes the display thread if it is waiting.
                lock (mSyncObject)
                {
                    Monitor.PulseAll(mSyncObject);
                }
            }

            private void thread_proc()
            {
                try
                {
                    while (mRun)
                    {
                        Toast toast = null;
                        lock (this)
                        {
                            if (mToast != null)
                            {
                                // An expired toast is cleared so the thread goes back to waiting.
                                if (mToast.isValid)
                                {
                                    toast = mToast;
                                }
                                else
                                {
                                    mToast = null;
                                }
                            }
                        }

                        if (toast != null)
                        {
                            UserCmd showCmd = new UserCmd(UserCmd.Type.SHOW_TOAST_MSG, new object[] { toast });
                            // Invoke waits until the form has set the toast.
                            mMainForm.callMainMessageHandler(showCmd);
                            while (toast.isValid)
                            {
                                // 33 ms per step gives about 30 updates a second; each step also
                                // lowers the toast's remaining time by 33.
                                Thread.Sleep(33);
                                toast.timeElapsed(33);
                                if (!mRun) return;

                                UserCmd updateCmd = new UserCmd(UserCmd.Type.UPDATE_TOAST_MSG, null);
                                mMainForm.callMainMessageHandler(updateCmd);
                            }
                        }
                        else
                        {
                            lock (mSyncObject)
                            {
                                // mToast is checked again under mSyncObject before waiting.
                                // push_back takes the same lock to pulse, so a toast set before
                                // this check is seen, and one set after it wakes the wait.
                                if (mToast == null) Monitor.Wait(mSyncObject);
                            }
                        }
                    }
                }
                catch (ThreadInterruptedException)
                {
                    Log.i(TAG, "ScToastManager destorying");
                }
            }
        }
        #endregion

    }
}
