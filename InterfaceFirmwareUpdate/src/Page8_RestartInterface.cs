/*
 * Waits for the interface to come back after a firmware update, using the port and type saved in
 * UpgradeProcessObj.mDeviceInfo. init registers the page as an SDK listener and starts a worker
 * thread. The thread waits 4 s, then calls openDevice once a second until it succeeds, and then
 * enables Next on the UI thread. A disconnect callback starts a new check with no wait if the
 * previous thread has finished. Next and Cancel interrupt and join the thread and unregister the
 * listener before navigating.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using com.bridara.common;
using com.bridara.scapp.uicommon;
using System.Diagnostics;
using com.bridara.scsdk;


namespace InterfaceFirmwareUpdate
{
    public partial class Page8_RestartInterface : UserControl, PageHandler, DeviceStateListener
    {
        private const string TAG = "Page8_RestartInterface";

        UpgradeProcessObj mPObj;
        PageNavigateNotifier mNotifier;

        /// <summary>
        /// Built once in init and reused by every check thread.
        /// </summary>
        SerialPortConnection mConn;

        ThreadStart mStarter;
        Thread mConnectionCheckThread;

        private delegate void MethodDelegate();
        private delegate void MethodDelegateParameter(string text);

        public Page8_RestartInterface()
        {
            InitializeComponent();

            initText();
        }

        public void init(UpgradeProcessObj obj, PageNavigateNotifier notifier, bool iswirelesssensor = false)
        {
            mPObj = obj;
            mNotifier = notifier;
            mNotifier.setPageState(this, PageState.EnableCancel);

            SMBLSDK.getInstance().addDeviceStateListener(this);

            mConn = new SerialPortConnection(mPObj.mDeviceInfo.Port, mPObj.mDeviceInfo.ConnectType);
            // The lambda reads mPObj when the thread runs, so mPObj must be assigned before Start.
            mStarter = new ThreadStart(() => { checkDeviceConnect(mConn, mPObj.mDeviceInfo.DeviceType, 4000 /* wait for timeout */); });
            mConnectionCheckThread = new Thread(mStarter);

            // A freshly constructed thread is never alive, so this always starts it.
            if (false == mConnectionCheckThread.IsAlive)
            {
                mConnectionCheckThread.Start();
            }
        }

        void initText()
        {
            label_message.Text = StringRes.get(-1185819216);              // "Please restart Interface"

            label_message.Font = FontManager.getInstance().APP_FONT_TITLE.getFont();
            label_checking_connection.Text = StringRes.get(-231974554);   // "Checking connection with Interface"

            label_checking_connection.Font = FontManager.getInstance().APP_FONT_TITLE.getFont();
        }

        #region Implement PageHandler
        public void onMoveNext_Click()
        {
            // Interrupt wakes the thread's Sleep, and its catch returns, so Join waits for the
            // loop to end before the listener is removed and the page changes.
            if (mConnectionCheckThread.IsAlive)
            {
                mConnectionCheckThread.Interrupt();
                mConnectionCheckThread.Join();
            }

            SMBLSDK.getInstance().removeDeviceStateListener(this);

            mNotifier.setPageNavigate(this, Pages.UpgradeResultPage);
        }

        public void onMoveBack_Click()
        {
        }

        public void onCancel_Click()
        {
            if (mConnectionCheckThread.IsAlive)
            {
                mConnectionCheckThread.Interrupt();
                mConnectionCheckThread.Join();
            }

            SMBLSDK.getInstance().removeDeviceStateListener(this);

            mNotifier.terminateAll(this);
        }

        public void leave()
        {

        }
        #endregion Implement PageHandler

        /// <summary>
        /// Runs on a worker thread, so every UI change goes through BeginInvoke.
        /// </summary>
        public void checkDeviceConnect(ConnectionWrapper connection, DEVICE_TYPE type, int waitMilliSec)
        {
            int rv = -1;

            // An interrupt during this initial wait ends the check without touching the UI.
            if (0 < waitMilliSec)
            {
                try
                {
                    Thread.Sleep(waitMilliSec);
                }
                catch (ThreadInterruptedException tie)
                {
                    Log.e(TAG, tie.StackTrace.ToString());
                    return;
                }
            }

            this.BeginInvoke(new MethodDelegateParameter(setInterfaceConnectText), StringRes.get(-231974554));      // "Checking connection with Interface"

            // There is no attempt limit; the loop ends only on SUCCESS or an interrupt.
            while (ErrorCode.SUCCESS != rv)
            {
                try
                {
                    rv = SMBLSDK.getInstance().openDevice(new SerialPortConnection[] { (SerialPortConnection)connection }, type);
                    Thread.Sleep(1000);
                }
                catch (ThreadInterruptedException tie)
                {
                    Log.e(TAG, tie.StackTrace.ToString());
                    return;
                }
                catch (Exception ex)
                {
                    Log.e(TAG, "openDevice Exception!!!" + ex.StackTrace.ToString());
                }
            }

            this.BeginInvoke(new MethodDelegate(nextButtonEnable));
        }

        void nextButtonEnable()
        {
            setInterfaceConnectText(StringRes.get(-640832131));         // "Checking completed."

            // Enables Next and gives it its normal label, replacing any Skip text set after a
            // disconnect.
            mNotifier.setPageState(this, PageState.EnableMoveNext);
            mNotifier.setNextButtonText(this, StringRes.get(-759396025));        // "다음"
        }

        void skipButtonEnable()
        {
            mNotifier.setNextButtonText(this, StringRes.get(-759332365));        // "Skip"
        }

        void setInterfaceConnectText(string text)
        {
            label_checking_connection.Text = text;
        }

        #region Implement DeviceStateListener
        public void onDeviceUpdateStart()
        {

        }

        public void onDeviceUpdateProgress(int sendCount, int successCount, int errorCount)
        {

        }

        public void onDeviceUpdateResult(bool success, int reason)
        {

        }

        public void onDeviceMeasureStopped(int reason)
        {

        }

        /// <summary>
        /// May arrive off the UI thread. It only relabels the Next button as Skip and does not
        /// change the page state.
        /// </summary>
        public void onDeviceDisconnected(int reason)
        {
            ThreadStart tmp = null;
            this.BeginInvoke(new MethodDelegate(skipButtonEnable));

            if (false == mConnectionCheckThread.IsAlive)
            {
                // tmp is always null, so a new starter with zero initial wait is created each
                // time.
                mStarter = tmp 
                           ?? new ThreadStart(() => { checkDeviceConnect(mConn, mPObj.mDeviceInfo.DeviceType, 0); });
                mConnectionCheckThread = new Thread(mStarter);
                mConnectionCheckThread.Start();
            }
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
