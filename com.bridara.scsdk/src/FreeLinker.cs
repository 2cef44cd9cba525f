/*
 * Drives a measurement interface over a serial command protocol and calibrates the data it sends.
 * Commands go out through mConnection, and received bytes are framed by Region_ReadAndParse and
 * routed by device state. While CONNECTED, a reply is matched against the one command stored in
 * mSync_LastCommand, whose waiter in writeCommandWaitAck is woken by notifyAck. While RUNNING,
 * sample values are queued in mMeasureRawValuePool and later drained by readMeasureData through
 * doCalibration. connect must run first, because it hooks the receive handler and creates the
 * parser. Static methods upload firmware through the native upgrade library, and nested worker
 * classes handle memory banks in the background.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using com.bridara.common;
using LibUsbDotNet.DeviceNotify.Info;

namespace com.bridara.scsdk
{
    public class FreeLinker : SMBLDevice
    {
        private const string TAG = "FreeLinker";

        /// <summary>
        /// Culture used both to format the measure interval sent to the device and to parse numbers
        /// in its replies, so a '.' decimal point is written and read whatever the machine's own
        /// culture is.
        /// </summary>
        private static IFormatProvider CULTURE_US = CultureInfo.CreateSpecificCulture("en-US");
        /// <summary>
        /// Sizes every per-channel array. A normal running-mode sample record must hold exactly
        /// this many values before __readMeasureData_FreeLinker treats it as one reading per
        /// channel.
        /// </summary>
        private const int MAX_CHANNEL = 4;
        /// <summary>
        /// A record with this many values is taken as six consecutive readings of the first
        /// connected sensor. It also sizes mMeasureReadTempBuffer and the parser's value buffer, so
        /// no data packet may carry more values than this.
        /// </summary>
        private const int HIGH_SPEED_PACKET_COUNT = 6;
        /// <summary>
        /// Number of attempts made for commands that wait for an acknowledgement, such as the
        /// version, sensor-connect, battery and memory-read requests.
        /// </summary>
        private const int RETRY_COUNT = 5;
        private const int MAX_UNIT_COUNT = 2;
        private const int DATA_BLOCK_BUFFER_SIZE = 256;
        /// <summary>
        /// Divisor for the 32-bit values in a memory-read reply, for example a raw 123456 becomes
        /// 12.3456. parseDataPacket applies the matching factor of 10000 in the other direction to
        /// text values.
        /// </summary>
        private const float FREE_LINKER_FLOAT_TO_INT = 10000f;
        /// <summary>
        /// Start of the version reply. A reply such as "{Ver-1.94}" becomes "1.94" and is then
        /// padded to "01.94" by processPacket_Connect, which getFirmwareVersion turns into 194.
        /// </summary>
        private const string MBL_INTERFACE_VERSION_PREFIX = "{Ver-";

        /// <summary>
        /// The bank-list reply must contain exactly this many comma-separated flags, and
        /// mMemoryBankFlag and the bank-info array are sized by it.
        /// </summary>
        private const int PRO_MAX_BANK_COUNT = 16;
        /// <summary>
        /// Largest number of values requested by one PRO_MEMORY_READ. The two-digit count field in
        /// the reply also caps any chunk at 99.
        /// </summary>
        private const int PRO_MEMORY_READ_DATA_BLOCK_SIZE = 30;
        /// <summary>
        /// Address stride between banks, counted in values: bank index 2 starts at 6252.
        /// </summary>
        private const int PRO_BANK_SIZE = 3126;
        private const int STM32_WAIT_TIMEOUT_COUNT = 3000; // polls of 10 ms: 30 seconds without an answer

        /// <summary>
        /// Holds the single outstanding command and its outcome. The waiting thread and the receive
        /// thread both lock this object: the waiter sets the command and calls Monitor.Wait, and
        /// the receive side records mRet, sets the flag and pulses it through notifyAck.
        /// </summary>
        class SyncObj
        {
            /// <summary>
            /// Set to true only by notifyAck when a matching reply has been handled; read after the
            /// wait ends.
            /// </summary>
            private bool mValue;
            private MBLMessage mCommand;
            private long mWriteTime;
            /// <summary>
            /// Parsed reply payload, such as a BankInfo or a float array, handed back through
            /// writeCommandWaitAck's out parameter.
            /// </summary>
            internal object mRet;

            public SyncObj()
            {
                clear();
            }

            public void setFlag()
            {
                mValue = true;
            }

            public bool getFlag()
            {
                return mValue;
            }

            public long getWaitTime()
            {
                return SystemUtil.currentTimeMillis() - mWriteTime;
            }

            /// <summary>
            /// Records which reply to expect and clears any earlier payload. The flag is not reset
            /// here, so each waiter must call clear() after its wait, as writeCommandWaitAck and
            /// waitSnapshotForLite do.
            /// </summary>
            public void setCmd(MBLMessage cmd)
            {
                mCommand = cmd;
                mWriteTime = SystemUtil.currentTimeMillis();
                mRet = null;
            }

            public MBLMessage getCmd()
            {
                return mCommand;
            }

            /// <summary>
            /// Besides resetting the fields, the null command makes processPacket_Connect drop any
            /// reply that arrives afterwards.
            /// </summary>
            public void clear()
            {
                mValue = false;
                mCommand = null;
                mWriteTime = 0;
                mRet = null;
            }
        }

        private SMBLSDK mSDK;
        private int mLastDeviceStateListenerCount;

        private DEVICE_TYPE mDeviceType;
        /// <summary>
        /// Resolved subtype used by getType when mDeviceType is FreeLinker. It starts as the
        /// constructor's device type, and checkDeviceType only probes for it when it is Unknown.
        /// </summary>
        private DEVICE_TYPE mConfigureFreeLinkerOrMax;
        private Region_ReadAndParse _readAndParse;
        /// <summary>
        /// Receive byte buffer, filled by onConnectionWrapper_DataReceived and emptied packet by
        /// packet by Region_ReadAndParse.
        /// </summary>
        private MBLMessageResvParser mMBLMessageBuffer;
        private SyncObj mSync_LastCommand;

        /// <summary>
        /// Running sample counter. Each sample's time offset is this index times
        /// mMeasureIntervalSec, and startMeasure sets it to 1, so the first sample is stamped one
        /// interval after the start.
        /// </summary>
        private int mMeasureDataIndex;

        /// <summary>
        /// Raw battery gauge value from the last READ_BATTERY_GUAGE reply; -1 means nothing has
        /// been read yet, which getBatteryState reports as Unknown.
        /// </summary>
        private int mBatteryFlag = -1;
        private int mLastBatteryRemain = -1;
        private BatteryState mLastBatteryState;

        /// <summary>
        /// Per-channel sensor ids from the last CHECK_SENSOR_CONNECT reply. The Old copy holds the
        /// previous poll so checkCableConnectStatusChanged can set mChannelConnectChangeFlag for
        /// channels that differ.
        /// </summary>
        private SENSOR_ID_CODE[] mCmdCheckSensorConnect_Result;
        private SENSOR_ID_CODE[] mCmdCheckSensorConnect_ResultOld;
        private bool[] mChannelConnectChangeFlag;

        private int? mFirmwareVersion;
        private string mFirmwareVersionText;
        private SensorDInfoImpl[] mSensorInfo;
        private DataBlockPool mDataBlockPool;

        /// <summary>
        /// Per channel, the alternate id convertSensor may substitute for the reported sensor, and
        /// whether setChangeSensor asked for that substitution.
        /// </summary>
        private SENSOR_ID_CODE[] mEnabledChangeSensorInfos;
        private bool[] mIsSensorChanged;

        private double mMeasureIntervalSec;
        /// <summary>
        /// Snapshot values per channel, written by parseDataPacket and therefore already scaled by
        /// 10000.
        /// </summary>
        private int[] mSensorSnapshotValueRaw;

        /// <summary>
        /// Queue of running-mode data. Each record is pushed as its value count followed by that
        /// many values, and the readers pop in the same order.
        /// </summary>
        private CircularBuffer<int> mMeasureRawValuePool;
        private int[] mMeasureReadTempBuffer;
        private DateTime mMeasureStartTime;

        /// <summary>
        /// One-based range numbers per channel sent with SET_SENSOR_RANGE; all start at 1 and
        /// setRange stores rangeIndex + 1.
        /// </summary>
        private int[] mSensorRange;

        private HeartRateCalcular[] mHeartRateCalcular;
        private BreathsRateCalcular[] mBreathRateCacular;
        /// <summary>
        /// True once startSnapshotForLite has started the device's 0.2 s acquisition for snapshots,
        /// so the start is not repeated. startMeasure resets it.
        /// </summary>
        private bool mUsingLiteVirtualSnapshot;

        /// <summary>
        /// Each worker field is non-null while its background job runs. The job clears it when
        /// finished, and doSpecialCommand refuses to start another of the same kind until then.
        /// </summary>
        private ProGetBankListThread mGetBankListThread;
        private ProGetBankDataThread mGetBankDataThread;
        private ProDeleteBankThread mDeleteBankThread;
        /// <summary>
        /// Which banks the last PRO_MEMORY_BANK_LIST reply reported as in use, read by
        /// ProGetBankListThread.
        /// </summary>
        private bool[] mMemoryBankFlag;

        public FreeLinker(SMBLSDK sdk, ConnectionWrapper[] connWrapper, DEVICE_TYPE deviceType)
            : base(connWrapper)
        {

            mSDK = sdk;
            mLastDeviceStateListenerCount = 0;
            mDeviceType = deviceType;
            mConfigureFreeLinkerOrMax = deviceType;

            mMBLMessageBuffer = new MBLMessageResvParser(DEVICE_CONFIG_INNER_SENSOR);
            mSync_LastCommand = new SyncObj();

            mCmdCheckSensorConnect_Result = new SENSOR_ID_CODE[MAX_CHANNEL];
            ArrayUtil.fill(mCmdCheckSensorConnect_Result, SENSOR_ID_CODE.SC_UNKNOWN);
            mCmdCheckSensorConnect_ResultOld = new SENSOR_ID_CODE[MAX_CHANNEL];
            ArrayUtil.fill(mCmdCheckSensorConnect_ResultOld, SENSOR_ID_CODE.SC_UNKNOWN);
            mChannelConnectChangeFlag = new bool[MAX_CHANNEL];
            mFirmwareVersion = null;
            mFirmwareVersionText = string.Empty;
            mSensorInfo = new SensorDInfoImpl[MAX_CHANNEL];
            mDataBlockPool = new DataBlockPool(2, 1024);

            mSensorSnapshotValueRaw = new int[MAX_CHANNEL];

            mMeasureRawValuePool = new CircularBuffer<int>(1024, false);
            mMeasureReadTempBuffer = new int[HIGH_SPEED_PACKET_COUNT];

            mSensorRange = new int[MAX_CHANNEL];
            ArrayUtil.fill(mSensorRange, 1);

            mHeartRateCalcular = new HeartRateCalcular[MAX_CHANNEL];
            mBreathRateCacular = new BreathsRateCalcular[MAX_CHANNEL];
            mUsingLiteVirtualSnapshot = false;
            mMemoryBankFlag = new bool[PRO_MAX_BANK_COUNT];

            mEnabledChangeSensorInfos = new SENSOR_ID_CODE[MAX_CHANNEL];

            ArrayUtil.fill(mEnabledChangeSensorInfos, SENSOR_ID_CODE.SC_UNKNOWN);
            mIsSensorChanged = new bool[MAX_CHANNEL];
        }

        /// <summary>
        /// Opens the connection only if it is not already open and returns the open error
        /// unchanged. The receive handler and the parser must exist before any command is written,
        /// and the CONNECTED state makes processPacket route replies to processPacket_Connect.
        /// </summary>
        public override int connect()
        {
            if (!mConnection.isOpen())
            {
                int ret = mConnection.open();

                if (ret != ScsdkErrorCode.SCSDK_SUCCESS)
                {
                    return ret;
                }
            }

            mConnection.DataReceived += onConnectionWrapper_DataReceived;
            mConnection.UseReadMethod = false;
            _readAndParse = new Region_ReadAndParse(this);
            mDeviceState = DeviceState.CONNECTED;

            return ScsdkErrorCode.SCSDK_SUCCESS;
        }

        /// <summary>
        /// CLOSING falls into processPacket's default branch, so replies arriving during shutdown
        /// are consumed but ignored.
        /// </summary>
        public override void preprocessDisconnect()
        {
            mDeviceState = DeviceState.CLOSING;
        }

        public override void disConnect()
        {
            mConnection.close();
        }

        /// <summary>
        /// Default probe of five attempts at one second each, so an unresponsive device takes about
        /// five seconds to report WAIT.
        /// </summary>
        public override CommandStatus checkDeviceType()
        {
            const int retryCount = 5;
            const int waitTimeout = 1000;

            return checkDeviceType(retryCount, waitTimeout);
        }

        /// <summary>
        /// The CHECK_INTERFACE_TYPE reply handler sets mDeviceType from the identifying text, so
        /// after OK getType reflects the device. WAIT means no attempt was acknowledged within its
        /// timeout.
        /// </summary>
        public CommandStatus checkDeviceType(int retryCount, int waitTimeout)
        {
            object ret;
            bool result = false;

            for (int i = 0; i < retryCount; i++)
            {
                result = writeCommandWaitAck(MBLMessage.CHECK_INTERFACE_TYPE, waitTimeout, out ret);

                if (result)
                    break;
            }

            if (!result)
            {
                return CommandStatus.WAIT;
            }

            // Max 인터페이스와 Free Linker 펌웨어는 CHECK_INTERFACE_TYPE에 대한 응답이 같으므로 구분자가 되는 명령을 하나 더 주고 받는다.
            if (DEVICE_TYPE.FreeLinker == mDeviceType && DEVICE_TYPE.Unknown == mConfigureFreeLinkerOrMax)
            {
                // The acknowledgement itself is the answer here: a reply to the second probe marks
                // a Max interface, while a timeout after waitTimeout ms leaves it as FreeLinker.
                // The probe runs only once per object, because the subtype is no longer Unknown
                // afterwards.
                result = writeCommandWaitAck(MBLMessage.CHECK_INTERFACE_TYPE_2, waitTimeout, out ret);

                if (result)
                    mConfigureFreeLinkerOrMax = DEVICE_TYPE.Max;
                else
                    mConfigureFreeLinkerOrMax = DEVICE_TYPE.FreeLinker;
            }

            return CommandStatus.OK;
        }

        /// <summary>
        /// The version reply handler stores mFirmwareVersionText, so this call must succeed before
        /// getFirmwareVersion, isOldMaxInterface or batteryCheck can see a real version.
        /// </summary>
        public override CommandStatus checkDeviceConnect()
        {
            object ret;
            bool result = false;

            for (int i = 0; i < RETRY_COUNT; i++)
            {
                result = writeCommandWaitAck(MBLMessage.CHECK_INTERFACE_VERSION, 1000, out ret);

                if (result)
                    return CommandStatus.OK;
            }

            return CommandStatus.WAIT;
        }

        /// <summary>
        /// A gauge value of 10000 or more is read as charging. Examples: 10100 gives 100 remaining,
        /// so FullCharged; 10050 gives Charge; 85 gives Discharge; 12 gives LowAlert because it is
        /// below 15.
        /// </summary>
        private BatteryState getBatteryState()
        {
            if (mBatteryFlag < 0)
                return BatteryState.Unknown;

            if (10000 <= mBatteryFlag)
            {
                if (100 <= getBatteryRemains())
                    return BatteryState.FullCharged;

                return BatteryState.Charge;
            }
            else
            {
                if (getBatteryRemains() < 15)
                    return BatteryState.LowAlert;

                return BatteryState.Discharge;
            }
        }

        /// <summary>
        /// Values whose last three digits are 100 or more report 100. Otherwise the last two digits
        /// are the percentage: 10085 gives 85, 100 and 250 both give 100, and a negative flag gives
        /// -1.
        /// </summary>
        private int getBatteryRemains()
        {
            if (mBatteryFlag < 0)
                return -1;

            if (100 <= (mBatteryFlag % 1000))
                return 100;
            else
                return mBatteryFlag % 100;
        }

        /// <summary>
        /// Polls the sensor connections. On success the reply handler has already filled
        /// mCmdCheckSensorConnect_Result, and the method returns the same shared flag array on
        /// every call, so callers should read it before the next poll. It returns null when no
        /// attempt was acknowledged, and in that case the battery is not checked.
        /// </summary>
        public override bool[] checkCableConnectStatusChanged()
        {
            object cmdRet;
            bool result = false;

            for (int i = 0; i < RETRY_COUNT; i++)
            {
                result = writeCommandWaitAck(MBLMessage.CHECK_SENSOR_CONNECT, 1000, out cmdRet);

                if (result)
                    break;
            }

            if (!result)
            {
                return null;
            }

            // A channel is flagged when its sensor id differs from the previous successful poll.
            // The current ids are then copied over so the next poll compares against this one.
            for (int i = 0; i < mCmdCheckSensorConnect_Result.Length; i++)
            {
                mChannelConnectChangeFlag[i] = mCmdCheckSensorConnect_Result[i] != mCmdCheckSensorConnect_ResultOld[i];
            }

            Array.Copy(mCmdCheckSensorConnect_Result, 0, mCmdCheckSensorConnect_ResultOld, 0, mCmdCheckSensorConnect_ResultOld.Length);

            batteryCheck();

            return mChannelConnectChangeFlag;
        }

        /// <summary>
        /// Sends nothing and reports no changes: every flag is reset to false in the shared array.
        /// </summary>
        public override bool[] checkCableConnectStatusChanged_Async()
        {
            ArrayUtil.fill(mChannelConnectChangeFlag, false);

            return mChannelConnectChangeFlag;
        }

        /// <summary>
        /// Runs only for the resolved FreeLinker subtype with firmware 194 or later, where each
        /// attempt waits 100 ms. Listeners are notified afterwards whether or not an attempt was
        /// acknowledged, using whatever mBatteryFlag holds.
        /// </summary>
        private void batteryCheck()
        {
            if (DEVICE_TYPE.FreeLinker == getType() && 194 <= getFirmwareVersion())
            {
                object ret;
                bool result = false;

                for (int i = 0; i < RETRY_COUNT; i++)
                {
                    result = writeCommandWaitAck(MBLMessage.READ_BATTERY_GUAGE, 100, out ret);

                    if (result)
                    {
                        Log.d(TAG, "send Read Battery Guage Command!");
                        break;
                    }
                }

                notifyBatteryState();
            }
        }

        /// <summary>
        /// Listeners are called only when the state, the remaining percentage or the number of
        /// listeners has changed since the last notification, so a newly added listener receives
        /// the current values once. With no listeners the count is reset to 0, so the next listener
        /// triggers a notification.
        /// </summary>
        private void notifyBatteryState()
        {
            List<DeviceStateListener> observers = mSDK.getDeviceStateListenerClone();

            if (0 < observers.Count)
            {
                BatteryState batteryState = getBatteryState();
                int remains = getBatteryRemains();

                if (mLastBatteryState != batteryState || mLastBatteryRemain != remains || mLastDeviceStateListenerCount != observers.Count)
                {
                    foreach (DeviceStateListener l in observers)
                    {
                        l.onBatteryStateChanged(batteryState, remains);
                    }

                    mLastBatteryState = batteryState;
                    mLastBatteryRemain = remains;
                    mLastDeviceStateListenerCount = observers.Count;
                }
            }
            else
            {
                mLastDeviceStateListenerCount = 0;
            }
        }

        /// <summary>
        /// Rebuilds sensor objects only for selected channels, using the ids from the last
        /// CHECK_SENSOR_CONNECT reply. Unselected channels keep their previous objects, but all
        /// MAX_CHANNEL entries are copied out, so recognizedSensors needs at least four slots. The
        /// rate calculators are dropped because they belong to the old sensor objects.
        /// </summary>
        internal override bool recognizeSensor(bool[] channelSelect, SensorDInfoImpl[] recognizedSensors)
        {
            ScSensorInformations infos = SMBLSDK.getInstance().mSensorInfos;

            for (int i = 0; i < channelSelect.Length; i++)
            {
                if (channelSelect[i])
                {
                    SENSOR_ID_CODE sensorId = mCmdCheckSensorConnect_Result[i];

                    // No sensor or a bare cable leaves the channel empty, and it is then skipped
                    // by readMeasureData and readSnapshotData.
                    if (SENSOR_ID_CODE.SC_UNKNOWN == sensorId || SENSOR_ID_CODE.SC_CABLE == sensorId)
                    {
                        mSensorInfo[i] = null;
                        continue;
                    }

                    ScSensorInfo sensorInfo = infos.findMBLSensorInfoBySensorID(mCmdCheckSensorConnect_Result[i]);

                    if (sensorInfo != null)
                    {
                        mSensorInfo[i] = new SensorDInfoImpl(sensorInfo, i, false);
                    }
                    else
                    {
                        Log.e(TAG, "Can't find SMBLSensors objects !!!" + mCmdCheckSensorConnect_Result[i]);
                        mSensorInfo[i] = null;
                    }
                }
            }

            ArrayUtil.fill(mHeartRateCalcular, null);
            ArrayUtil.fill(mBreathRateCacular, null);

            Array.Copy(mSensorInfo, 0, recognizedSensors, 0, mSensorInfo.Length);

            return true;
        }

        /// <summary>
        /// The flag is read by convertSensor when the next CHECK_SENSOR_CONNECT reply is parsed.
        /// Channel must be 0 to 3, or the array index throws.
        /// </summary>
        public override void setChangeSensor(int channel, bool isChanged)
        {
            mIsSensorChanged[channel] = isChanged;
        }

        public override bool checkSensorConnectStatus()
        {
            return true;
        }

        /// <summary>
        /// For FreeLinker this returns the subtype settled by checkDeviceType (FreeLinker or Max,
        /// or the constructor's value until then).
        /// </summary>
        public override DEVICE_TYPE getType()
        {
            if (DEVICE_TYPE.FreeLinker == mDeviceType)
                return mConfigureFreeLinkerOrMax;
            else
                return mDeviceType;
        }

        /// <summary>
        /// Uses the cached mFirmwareVersion directly, so it stays false until getFirmwareVersion
        /// has parsed the version text.
        /// </summary>
        private bool isOldMaxInterface()
        {
            return (DEVICE_TYPE.Max == getType() && mFirmwareVersion != null && mFirmwareVersion.Value <= 165);
        }

        public override int getMaxChannelCount()
        {
            return MAX_CHANNEL;
        }

        /// <summary>
        /// Parses "NN.MM" text lazily: the first two characters times 100 plus characters 3 and 4,
        /// so "01.94" gives 194. A parse failure is logged and retried on the next call. Until a
        /// value is parsed the method returns 1, which fails version checks such as batteryCheck's
        /// 194 threshold.
        /// </summary>
        public override int getFirmwareVersion()
        {
            if (mFirmwareVersion == null && 0 < mFirmwareVersionText.Length)
            {
                string text = mFirmwareVersionText;

                try
                {
                    mFirmwareVersion = int.Parse(text.Substring(0, 2)) * 100 + int.Parse(text.Substring(3, 2));
                }
                catch (Exception e)
                {
                    Log.e(TAG, e.ToString());
                }
            }

            if (mFirmwareVersion != null)
                return mFirmwareVersion.Value;

            return 1;
        }

        public override string getFirmwareVersionText()
        {
            return mFirmwareVersionText;
        }

        /// <summary>
        /// Static and independent of any connected instance: the listener list is copied once and
        /// the update path is chosen by device type. FreeLinker and Max use the same routine as
        /// ScPro and ScLite, but with the software-trigger flag set.
        /// </summary>
        public static void firmwareUpdate(SMBLSDK sdk, DEVICE_TYPE deviceType, int comPort, string targetFileName, string patchFileName)
        {
            List<DeviceStateListener> listeners = sdk.getDeviceStateListenerClone();

            switch (deviceType)
            {
                case DEVICE_TYPE.ScPro:
                case DEVICE_TYPE.ScLite:

                    _firmwareUpdate_MSP430(listeners, false, comPort, targetFileName, patchFileName);
                    break;

                case DEVICE_TYPE.FreeLinker:
                case DEVICE_TYPE.Max:

                    _firmwareUpdate_MSP430(listeners, true, comPort, targetFileName, patchFileName);
                    break;

                case DEVICE_TYPE.Max3:

                    _firmwareUpdate_STM32(listeners, comPort, targetFileName);
                    break;

                default:
                    throw new NotSupportedException("이 외의 인터페이스 들은 이 코드를 타면 안된다. 이 Exception 을 catch 하지 말아라!. 대신 이 Exception 이 발생하지 않도록 코드를 수정해라!");
            }
        }

        /// <summary>
        /// Creates the native instance, runs the update, and destroys the instance on both paths. A
        /// failure result is reported here only when the first mass erase failed; other failures
        /// are reported inside the update routine. For that case FreeLinker and Max pass on the
        /// routine's own code, while ScPro and ScLite report E_FWUPDATE_FREELINKER_ERASE.
        /// </summary>
        private static bool _firmwareUpdate_MSP430(List<DeviceStateListener> listeners, bool isSWTrigger, int comPort, string targetFileName, string patchFileName)
        {
            __notify_firmwareUpdate_Start(listeners);

            IntPtr pMSP = MBLUpgradeDLL.MSP_CreateInstance(isSWTrigger);

            Log.d(TAG, string.Format("Use 2103 GPIO : {0}", isSWTrigger));

            bool failFirstErase = false;
            int onlyMSPError = __firmwareUpdate_MSP430(listeners, pMSP, comPort, targetFileName, patchFileName, ref failFirstErase);

            if (onlyMSPError != ScsdkErrorCode.SCSDK_SUCCESS)
            {
                if (failFirstErase)
                {
                    __notify_firmwareUpdate_Result(listeners, false, isSWTrigger ? onlyMSPError : ScsdkErrorCode.E_FWUPDATE_FREELINKER_ERASE);
                }

                MBLUpgradeDLL.MSP_Destory(pMSP);
                return false;
            }

            __notify_firmwareUpdate_Result(listeners, true, ScsdkErrorCode.SCSDK_SUCCESS);
            MBLUpgradeDLL.MSP_Destory(pMSP);

            return true;
        }

        /// <summary>
        /// Progress is scaled as 40 preparation and patch steps, one step per file block and 10
        /// closing steps. With 200 blocks the maximum is 250, block i is reported as 40 + i, and
        /// the final report is 250. A failed preparation is retried once after closing the
        /// bootloader, unless the failure was the mass erase.
        /// </summary>
        private static int __firmwareUpdate_MSP430(List<DeviceStateListener> listeners, IntPtr pMSP, int comPort, string targetFileName, string patchFileName, ref bool failFirstErase)
        {
            int maxDownloadPacketCount = MBLUpgradeDLL.MSP_getTextFileBlockCount(pMSP, targetFileName);
            int maxProgressCount = 40 + maxDownloadPacketCount + 10;

            bool patchNeeded = false;
            int ret = __firmwareUpdate_MSP430_prepare(listeners, pMSP, comPort, maxProgressCount, ref failFirstErase, ref patchNeeded);

            if (ret != ScsdkErrorCode.SCSDK_SUCCESS)
            {
                if (failFirstErase)
                    return ret;

                MBLUpgradeDLL.MSP_closeBSL(pMSP);
                ret = __firmwareUpdate_MSP430_prepare(listeners, pMSP, comPort, maxProgressCount, ref failFirstErase, ref patchNeeded);

                if (ret != ScsdkErrorCode.SCSDK_SUCCESS)
                {
                    MBLUpgradeDLL.MSP_closeBSL(pMSP);
                    __notify_firmwareUpdate_Result(listeners, false, ret);
                    return ret;
                }
            }

            //패치가 필요하다고 판단되면
            if (patchNeeded)
            {
                Log.d(TAG, "BSL Load PC");
                // The patch sequence is load PC, send the password again, then program the patch
                // file, with progress at 33, 35 and 40. Each failing step reports and returns its
                // own error code before the main file is sent.
                bool loadPCResult = MBLUpgradeDLL.MSP_loadPC(pMSP, 0x0c22); //loadPC from 2103:3106

                if (!loadPCResult)
                {
                    __notify_firmwareUpdate_Result(listeners, false, ScsdkErrorCode.E_FWUPDATE_LOAD_PC);
                    return ScsdkErrorCode.E_FWUPDATE_LOAD_PC;
                }

                __notify_firmwareUpdate_Progress(listeners, maxProgressCount, 33, 0);

                Log.d(TAG, "BSL send password again");
                bool passwordGetResult = MBLUpgradeDLL.MSP_writeDefaultPassword(pMSP);
                if (!passwordGetResult)
                {
                    __notify_firmwareUpdate_Result(listeners, false, ScsdkErrorCode.E_FWUPDATE_PASSWORD_GET);
                    return ScsdkErrorCode.E_FWUPDATE_PASSWORD_GET;
                }

                __notify_firmwareUpdate_Progress(listeners, maxProgressCount, 35, 0);

                Log.d(TAG, "Apply Patch");
                bool programPatchResult = MBLUpgradeDLL.MSP_programTxtFile(pMSP, patchFileName); //5bytes per delay

                if (!programPatchResult)
                {
                    __notify_firmwareUpdate_Result(listeners, false, ScsdkErrorCode.E_FWUPDATE_PROGRAM_PATCH);
                    return ScsdkErrorCode.E_FWUPDATE_PROGRAM_PATCH;
                }

                __notify_firmwareUpdate_Progress(listeners, maxProgressCount, 40, 0);
                MBLUpgradeDLL.MSP_setPatchLoaded(pMSP, true);
            }

            //BSL reset
            Thread.Sleep(100);

            //Down Load File
            Log.d(TAG, "Send Program");
            Log.d(TAG, string.Format("Target FileName : {0}", targetFileName));

            // Step_0 starts programming and each Step_Next advances it. -1 aborts with
            // E_FWUPDATE_FILE_SEND, 0 counts one block of progress, and 1 ends the loop. Any other
            // value loops again without progress.
            MBLUpgradeDLL.MSP_programTxtFile_Step_0(pMSP, targetFileName);

            bool __running = true;
            int i = 0;
            while (__running)
            {
                int progerssState = MBLUpgradeDLL.MSP_programTxtFile_Step_Next(pMSP);

                switch (progerssState)
                {
                    case -1:
                        MBLUpgradeDLL.MSP_closeBSL(pMSP);
                        __notify_firmwareUpdate_Result(listeners, false, ScsdkErrorCode.E_FWUPDATE_FILE_SEND);
                        return ScsdkErrorCode.E_FWUPDATE_FILE_SEND;

                    case 0:
                        ++i;
                        __notify_firmwareUpdate_Progress(listeners, maxProgressCount, 40 + i, 0);
                        break;

                    case 1:
                        __running = false;
                        break;
                }
            }

            //Upgrade finilize
            Log.d(TAG, "Upgrade finilize");
            MBLUpgradeDLL.MSP_closeBSL(pMSP);

            __notify_firmwareUpdate_Progress(listeners, maxProgressCount, maxProgressCount, 0);

            return ScsdkErrorCode.SCSDK_SUCCESS;
        }

        /// <summary>
        /// Failures here only return a code, and the caller reports them. The sequence and its
        /// progress points are: open the port (5), mass erase (10, a failure sets failFirstErase),
        /// write the password with one retry after 2 s (15), close and wait 3 s, reopen (20), write
        /// the password again (25), then read the bootloader version (30).
        /// </summary>
        private static int __firmwareUpdate_MSP430_prepare(List<DeviceStateListener> listeners, IntPtr pMSP, int comPort, int maxProgressCount, ref bool failFirstErase, ref bool patchNeeded)
        {
            Log.d(TAG, string.Format("Init Comport {0} !!!", comPort));

            bool comOpenRet = MBLUpgradeDLL.MSP_initBSL(pMSP, comPort);

            if (!comOpenRet)
            {
                return ScsdkErrorCode.E_FWUPDATE_INIT;
            }

            __notify_firmwareUpdate_Progress(listeners, maxProgressCount, 5, 0);

            Log.d(TAG, "Mess Erase !!!");
            bool messEraseRet = MBLUpgradeDLL.MSP_massErase(pMSP);

            if (!messEraseRet)
            {
                failFirstErase = true;
                return ScsdkErrorCode.E_FWUPDATE_MESS_ERASE;
            }

            __notify_firmwareUpdate_Progress(listeners, maxProgressCount, 10, 0);

            Log.d(TAG, "Init Password !!!");
            bool initPasswordRet = MBLUpgradeDLL.MSP_writeDefaultPassword(pMSP);

            if (!initPasswordRet)
            {
                Log.d(TAG, "Maybe Mass Erase Occured!");

                Thread.Sleep(2000);
                initPasswordRet = MBLUpgradeDLL.MSP_writeDefaultPassword(pMSP);

                if (!initPasswordRet)
                {
                    return ScsdkErrorCode.E_FWUPDATE_PASSWORD_GET;
                }
            }

            __notify_firmwareUpdate_Progress(listeners, maxProgressCount, 15, 0);

            MBLUpgradeDLL.MSP_closeBSL(pMSP);
            Thread.Sleep(3000);

            Log.d(TAG, "Re-Initialize BSL");

            bool comOpenRet2 = MBLUpgradeDLL.MSP_initBSL(pMSP, comPort);

            if (!comOpenRet2)
            {
                return ScsdkErrorCode.E_FWUPDATE_INIT;
            }

            __notify_firmwareUpdate_Progress(listeners, maxProgressCount, 20, 0);

            Log.d(TAG, "Init Password !!!");
            bool initPasswordRet2 = MBLUpgradeDLL.MSP_writeDefaultPassword(pMSP);

            if (!initPasswordRet2)
            {
                return ScsdkErrorCode.E_FWUPDATE_PASSWORD_GET;
            }

            __notify_firmwareUpdate_Progress(listeners, maxProgressCount, 25, 0);

            Log.d(TAG, "get BSL Version");
            int bslVersion = MBLUpgradeDLL.MSP_getBSLVersion(pMSP);

            if (bslVersion == -1)
                return ScsdkErrorCode.E_FWUPDATE_BSL_GET;

            Log.d(TAG, string.Format("BSL Version {0}", bslVersion));

            // A bootloader version at or below 0x0110 sets patchNeeded. Nothing here resets it to
            // false, so a value set by the first attempt survives a retry.
            if (bslVersion <= 0x0110)
            {
                patchNeeded = true;
            }

            __notify_firmwareUpdate_Progress(listeners, maxProgressCount, 30, 0);

            return ScsdkErrorCode.SCSDK_SUCCESS;
        }

        /// <summary>
        /// STM_LoadFirmwareFile's return value is the packet count used for progress and for ending
        /// the download. On failure the failure result has already been reported inside; this
        /// method drains pending bytes, closes the port, waits 500 ms and destroys the instance. On
        /// success the inner routine has already closed and destroyed it, so only the result is
        /// reported here.
        /// </summary>
        private static bool _firmwareUpdate_STM32(List<DeviceStateListener> listeners, int comPort, string targetFileName)
        {
            __notify_firmwareUpdate_Start(listeners);

            IntPtr pSTM = MBLUpgradeDLL.STM_CreateInstance(targetFileName);
            int maxDownloadPacketCount = MBLUpgradeDLL.STM_LoadFirmwareFile(pSTM);

            int ret = __firmwareUpdate_STM32(listeners, pSTM, comPort, maxDownloadPacketCount);

            if (ret != ScsdkErrorCode.SCSDK_SUCCESS)
            {
                //실패하면 어떻게 되었건 모든 버퍼를 Flush 해주자
                while (MBLUpgradeDLL.STM_IsExist(pSTM))
                {
                    MBLUpgradeDLL.STM_GetByte(pSTM);
                }

                MBLUpgradeDLL.STM_ClosePort(pSTM);

                Thread.Sleep(500);

                MBLUpgradeDLL.STM_Destory(pSTM);
                return false;
            }

            __notify_firmwareUpdate_Result(listeners, true, ScsdkErrorCode.SCSDK_SUCCESS);

            return true;
        }

        private static int __firmwareUpdate_STM32(List<DeviceStateListener> listeners, IntPtr pSTM, int portNum, int maxDownloadPacketCount)
        {
            // Progress runs over 30 + packets + 10 steps. With 100 packets the maximum is 140,
            // packet k is reported as 20 + k, the end of verification as 125, and the final report
            // as 140.
            int maxProgressCount = 30 + maxDownloadPacketCount + 10;

            //port open
            Log.d(TAG, "Try Port Open");
            // Port opened at 115200 baud with 8 data bits. Boot mode and flash erase are then sent
            // with 1 s pauses and progress points 5, 10 and 15.
            bool result = MBLUpgradeDLL.STM_OpenPort(pSTM, portNum, 115200, 8, 0, 0);

            if (!result)
            {
                __notify_firmwareUpdate_Result(listeners, false, ScsdkErrorCode.E_FWUPDATE_INIT);
                return ScsdkErrorCode.E_FWUPDATE_INIT;
            }

            __notify_firmwareUpdate_Progress(listeners, maxProgressCount, 5, 0);
            Thread.Sleep(1000);

            //enter boot mode
            Log.d(TAG, "Enter Boot Mode");
            MBLUpgradeDLL.STM_SendPacket_BootMode(pSTM);

            __notify_firmwareUpdate_Progress(listeners, maxProgressCount, 10, 0);
            Thread.Sleep(1000);

            //erase flash
            Log.d(TAG, "Erase Flash");
            MBLUpgradeDLL.STM_SendPacket_EraseFlash(pSTM);

            __notify_firmwareUpdate_Progress(listeners, maxProgressCount, 15, 0);
            Thread.Sleep(1000);

            bool bWaitValue = true;
            int packetCount = 0;

            //Firmware update algorithm
            byte byResponseCode;
            int idleCount = 0;

            // Waits for the ACK until the device stays silent for STM32_WAIT_TIMEOUT_COUNT polls.
            while (bWaitValue)
            {
                //Check Port Open
                if (MBLUpgradeDLL.STM_IsOpen(pSTM))
                {
                    // First phase: each received byte resets the idle counter. 0x06 is skipped and
                    // waiting continues, 0x05 sends the memory erase and ends the phase, and any
                    // other byte fails with E_FWUPDATE_STM32_ERASE. The port is polled every 10 ms
                    // while it is silent.
                    while (MBLUpgradeDLL.STM_IsExist(pSTM))
                    {
                        byResponseCode = MBLUpgradeDLL.STM_GetByte(pSTM);
                        idleCount = 0;
                        Log.d(TAG, string.Format("ACK : {0}", byResponseCode));

                        if (byResponseCode == 0x06)
                        {
                            continue;
                        }
                        else if (byResponseCode == 0x05)
                        {
                            bWaitValue = false;

                            //Request memory erase
                            Log.d(TAG, "Erase Memory");
                            MBLUpgradeDLL.STM_SendPacket_EraseMemory(pSTM);

                            __notify_firmwareUpdate_Progress(listeners, maxProgressCount, 20, 0);

                            Thread.Sleep(100);

                            break;
                        }
                        else
                        {
                            __notify_firmwareUpdate_Result(listeners, false, ScsdkErrorCode.E_FWUPDATE_STM32_ERASE);
                            return ScsdkErrorCode.E_FWUPDATE_STM32_ERASE;
                        }
                    }
                }
                if (bWaitValue && __firmwareUpdate_STM32_idle(ref idleCount))
                {
                    __notify_firmwareUpdate_Result(listeners, false, ScsdkErrorCode.E_FWUPDATE_STM32_ERASE);
                    return ScsdkErrorCode.E_FWUPDATE_STM32_ERASE;
                }
            }

            bWaitValue = true;
            packetCount = 0;

            Log.d(TAG, "Program downloading...");

            while (bWaitValue)
            {
                //Check Port Open
                if (MBLUpgradeDLL.STM_IsOpen(pSTM))
                {
                    // Second phase: the first byte must be 0x06, which sends packet 0 and moves
                    // on. Any other byte, or a silence past the idle limit, fails with
                    // E_FWUPDATE_STM32_DOWNLOAD.
                    while (MBLUpgradeDLL.STM_IsExist(pSTM))
                    {
                        byResponseCode = MBLUpgradeDLL.STM_GetByte(pSTM);
                        idleCount = 0;

                        if (byResponseCode == 0x06)
                        {
                            bWaitValue = false;

                            //첫패킷 보냄
                            MBLUpgradeDLL.STM_SendPacket_FirmwareDownload(pSTM, 0);

                            packetCount = 0;

                            __notify_firmwareUpdate_Progress(listeners, maxProgressCount, 21, 0);

                            Thread.Sleep(100);

                            break;
                        }
                        else
                        {
                            __notify_firmwareUpdate_Result(listeners, false, ScsdkErrorCode.E_FWUPDATE_STM32_DOWNLOAD);
                            return ScsdkErrorCode.E_FWUPDATE_STM32_DOWNLOAD;
                        }
                    }
                }
                if (bWaitValue && __firmwareUpdate_STM32_idle(ref idleCount))
                {
                    __notify_firmwareUpdate_Result(listeners, false, ScsdkErrorCode.E_FWUPDATE_STM32_DOWNLOAD);
                    return ScsdkErrorCode.E_FWUPDATE_STM32_DOWNLOAD;
                }
            }

            bWaitValue = true;

            while (bWaitValue)
            {
                //Check Port Open
                if (MBLUpgradeDLL.STM_IsOpen(pSTM))
                {
                    while (MBLUpgradeDLL.STM_IsExist(pSTM))
                    {
                        byResponseCode = MBLUpgradeDLL.STM_GetByte(pSTM);
                        idleCount = 0;

                        // Each 0x0D confirms a packet and triggers the next. With 3 packets,
                        // packet 0 went out in phase two, the first 0x0D sends packet 1, the
                        // second sends packet 2, and the third sends DownloadEnd. 0x15 or 0x18
                        // fails, 0x05 answers with Run, 0x06 ends the loop, and other bytes are
                        // ignored.
                        if (byResponseCode == 0x0D) //13
                        {
                            packetCount++;

                            //마지막 패킷보냄
                            if (maxDownloadPacketCount <= packetCount)
                            {
                                MBLUpgradeDLL.STM_SendPacket_DownloadEnd(pSTM);

                                __notify_firmwareUpdate_Progress(listeners, maxProgressCount, 20 + maxDownloadPacketCount, 0);
                            }
                            else
                            {
                                //다음 패킷 보냄
                                MBLUpgradeDLL.STM_SendPacket_FirmwareDownload(pSTM, packetCount);

                                __notify_firmwareUpdate_Progress(listeners, maxProgressCount, 20 + packetCount, 0);
                            }

                            continue;
                        }

                        if (byResponseCode == 0x15)
                        {
                            __notify_firmwareUpdate_Result(listeners, false, ScsdkErrorCode.E_FWUPDATE_STM32_DOWNLOAD);
                            return ScsdkErrorCode.E_FWUPDATE_STM32_DOWNLOAD;
                        }

                        if (byResponseCode == 0x18)
                        {
                            __notify_firmwareUpdate_Result(listeners, false, ScsdkErrorCode.E_FWUPDATE_STM32_DOWNLOAD);
                            return ScsdkErrorCode.E_FWUPDATE_STM32_DOWNLOAD;
                        }

                        //Verify Check. send run command.
                        if (byResponseCode == 0x05)
                        {
                            Log.d(TAG, "Program verifing");

                            //end verify request send run command
                            MBLUpgradeDLL.STM_SendPacket_Run(pSTM);
                            continue;
                        }
                        else if (byResponseCode == 0x06)
                        {
                            bWaitValue = false;

                            Thread.Sleep(1000);
                            break;
                        }
                    }
                }
                if (bWaitValue && __firmwareUpdate_STM32_idle(ref idleCount))
                {
                    __notify_firmwareUpdate_Result(listeners, false, ScsdkErrorCode.E_FWUPDATE_STM32_DOWNLOAD);
                    return ScsdkErrorCode.E_FWUPDATE_STM32_DOWNLOAD;
                }
            }

            __notify_firmwareUpdate_Progress(listeners, maxProgressCount, 20 + maxDownloadPacketCount + 5, 0);

            Log.d(TAG, "Program finishing");

            // Pending bytes are drained before the port is closed and the native instance
            // destroyed.
            while (MBLUpgradeDLL.STM_IsExist(pSTM))
            {
                MBLUpgradeDLL.STM_GetByte(pSTM);
            }

            MBLUpgradeDLL.STM_ClosePort(pSTM);
            Thread.Sleep(500);

            MBLUpgradeDLL.STM_Destory(pSTM);

            __notify_firmwareUpdate_Progress(listeners, maxProgressCount, maxProgressCount, 0);

            return ScsdkErrorCode.SCSDK_SUCCESS;
        }

        // Waits 10 ms before the next poll of a silent device; true once it has stayed silent too long.
        private static bool __firmwareUpdate_STM32_idle(ref int idleCount)
        {
            // The counter is incremented before the comparison, so the 3001st consecutive silent
            // poll returns true, after about 30 s without data.
            Thread.Sleep(10);
            return STM32_WAIT_TIMEOUT_COUNT < ++idleCount;
        }

        /// <summary>
        /// The three notifiers call each listener in list order on the caller's thread. Progress
        /// passes the total as sendCount and the current step as successCount, and every caller in
        /// this class passes 0 for errorCount.
        /// </summary>
        private static void __notify_firmwareUpdate_Start(List<DeviceStateListener> listeners)
        {
            if (0 < listeners.Count)
            {
                foreach (DeviceStateListener l in listeners)
                {
                    l.onDeviceUpdateStart();
                }
            }
        }

        private static void __notify_firmwareUpdate_Progress(List<DeviceStateListener> listeners, int sendCount, int successCount, int errorCount)
        {
            if (0 < listeners.Count)
            {
                foreach (DeviceStateListener l in listeners)
                {
                    l.onDeviceUpdateProgress(sendCount, successCount, errorCount);
                }
            }
        }

        private static void __notify_firmwareUpdate_Result(List<DeviceStateListener> listeners, bool success, int reason)
        {
            if (0 < listeners.Count)
            {
                foreach (DeviceStateListener l in listeners)
                {
                    l.onDeviceUpdateResult(success, reason);
                }
            }
        }

        /// <summary>
        /// Only the interval is kept. It must be positive before startMeasure, which refuses to
        /// start otherwise.
        /// </summary>
        public override void setMeasureSetting(double measureIntervalSec, int measureTimeSec)
        {
            mMeasureIntervalSec = measureIntervalSec;
        }

        /// <summary>
        /// Order matters here. Stale queued data and any pending command are cleared first. Then
        /// the first photogate channel found is configured, the ranges are sent, and the interval
        /// is sent formatted to three decimals (0.05 becomes "0.050"). EXPERIMENT_START follows,
        /// and the rate calculators for the heart and breath sensors are created. RUNNING is set
        /// last, so packets arriving earlier go to processPacket_Connect and, with no pending
        /// command, are dropped.
        /// </summary>
        public override bool startMeasure()
        {
            Log.i(TAG, "startMeasure");

            if (mMeasureIntervalSec <= 0)
            {
                Log.e(TAG, "");
                return false;
            }

            Thread.Sleep(500);

            mUsingLiteVirtualSnapshot = false;

            mMeasureRawValuePool.clear();

            lock (mSync_LastCommand)
            {
                mSync_LastCommand.clear();
            }

            for (int i = 0; i < MAX_CHANNEL; i++)
            {
                SensorDInfoImpl sensorInfo = mSensorInfo[i];

                if (sensorInfo != null && SENSOR_ID_CODE.MBL_PG_023 == sensorInfo.getSensorId())
                {
                    sensorInfo.clearPhotogateData();
                    sensorControl_Photogate(sensorInfo);
                    Thread.Sleep(100);
                    break;
                }
            }

            Log.d(TAG, "Set Sensor Range");
            __setSensorRangeAll();

            Log.d(TAG, "Write SET_EXPERIMENT_CONFIG");
            string intervalText = string.Format(CULTURE_US, "{0:0.000}", mMeasureIntervalSec);

            writeCommand(MBLMessage.SET_EXPERIMENT_CONFIG, intervalText);
            Thread.Sleep(200);

            Log.d(TAG, "Write EXPERIMENT_START");
            writeCommand(MBLMessage.EXPERIMENT_START);

            for (int i = 0; i < MAX_CHANNEL; i++)
            {
                SensorDInfoImpl sensorInfo = mSensorInfo[i];

                if (sensorInfo != null && SENSOR_ID_CODE.MBL_HGH_076 == sensorInfo.getSensorId())
                {
                    mHeartRateCalcular[i] = new HeartRateCalcular(mMeasureIntervalSec);
                }
            }

            for (int i = 0; i < MAX_CHANNEL; i++)
            {
                SensorDInfoImpl sensorInfo = mSensorInfo[i];

                if (sensorInfo != null && SENSOR_ID_CODE.MBL_PRESSURE_099 == sensorInfo.getSensorId())
                {
                    mBreathRateCacular[i] = new BreathsRateCalcular(mMeasureIntervalSec);
                }
            }

            mMeasureStartTime = DateTime.Now;
            mDeviceState = DeviceState.RUNNING;
            mMeasureDataIndex = 1;

            return true;
        }

        /// <summary>
        /// Stops the device, waits 500 ms and returns to CONNECTED, so later packets are matched as
        /// command replies again. Rate calculators and photogate counts are discarded.
        /// </summary>
        public override bool stopMeasure()
        {
            writeCommand(MBLMessage.EXPERIMENT_STOP);
            Thread.Sleep(500);

            mMeasureStartTime = DateTime.Now;
            mDeviceState = DeviceState.CONNECTED;

            ArrayUtil.fill(mHeartRateCalcular, null);
            ArrayUtil.fill(mBreathRateCacular, null);

            for (int i = 0; i < MAX_CHANNEL; i++)
            {
                SensorDInfoImpl sensorInfo = mSensorInfo[i];

                if (sensorInfo != null && SENSOR_ID_CODE.MBL_PG_023 == sensorInfo.getSensorId())
                {
                    sensorInfo.clearPhotogateData();
                }
            }

            return true;
        }

        /// <summary>
        /// Locks the same object that processPacket_Running locks (the parser instance), so
        /// draining and queuing never interleave. connect must have run first, because locking a
        /// null reference throws. FreeLinker and Max3 use one record layout; Max, ScPro and ScLite
        /// use the other.
        /// </summary>
        internal override bool readMeasureData(SensorDInfoImpl[] retValues)
        {
            lock (_readAndParse)
            {
                switch (getType())
                {
                    case DEVICE_TYPE.FreeLinker:
                    case DEVICE_TYPE.Max3:

                        return __readMeasureData_FreeLinker(retValues);

                    case DEVICE_TYPE.Max:
                    case DEVICE_TYPE.ScPro:
                    case DEVICE_TYPE.ScLite:

                        return __readMeasureData_ScPro(retValues);

                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Needs at least MAX_CHANNEL queued ints, and keeps popping records while that many
        /// remain. Example queue [4,a,b,c,d, 6,v1..v6]: the first record gives each connected
        /// channel one block at index × interval, and the second appends six blocks to the first
        /// connected sensor. Records of any other size are popped and dropped. retValues needs at
        /// least four slots and receives the sensor objects whose mDatas grew.
        /// </summary>
        private bool __readMeasureData_FreeLinker(SensorDInfoImpl[] retValues)
        {
            //측정 정보를 읽어들인다.
            if (mMeasureRawValuePool.size() < MAX_CHANNEL)
            {
                return false;
            }

            do
            {
                int readSize = mMeasureRawValuePool.pop();
                mMeasureRawValuePool.pop(mMeasureReadTempBuffer, readSize);

                if (MAX_CHANNEL == readSize)
                {
                    bool anyDataValid = false;
                    // All channels of one record share one time offset, and the index advances
                    // only if at least one channel is connected.
                    double timeOffset = mMeasureDataIndex * mMeasureIntervalSec;

                    for (int i = 0; i < MAX_CHANNEL; i++)
                    {
                        SensorDInfoImpl sensorInfo = mSensorInfo[i];

                        if (sensorInfo != null)
                        {
                            doCalibration(sensorInfo, timeOffset, mMeasureReadTempBuffer[i]);

                            sensorInfo.clearSnapshotCache();
                            doPostCalibration(sensorInfo);
                            retValues[i] = sensorInfo;
                            anyDataValid = true;
                        }
                        else
                        {
                            retValues[i] = null;
                        }
                    }

                    if (anyDataValid)
                        mMeasureDataIndex++;
                }

                //6pcs data packet at once ver.1
                else if (HIGH_SPEED_PACKET_COUNT == readSize)
                {
                    ArrayUtil.fill(retValues, null);
                    int indexOfExistSensor = ArrayUtil.indexOfNotNull(mSensorInfo, 0, mSensorInfo.Length);
                    SensorDInfoImpl sensorInfo = mSensorInfo[indexOfExistSensor];

                    for (int i = 0; i < readSize; i++)
                    {
                        // The index is not advanced inside this loop, so all six readings of a
                        // high-speed record carry the same time offset.
                        doCalibration(sensorInfo, mMeasureDataIndex * mMeasureIntervalSec, mMeasureReadTempBuffer[i]);
                        doPostCalibration(sensorInfo);
                    }

                    sensorInfo.clearSnapshotCache();
                    retValues[indexOfExistSensor] = sensorInfo;
                    mMeasureDataIndex++;
                }
            } while (MAX_CHANNEL <= mMeasureRawValuePool.size());

            return true;
        }

        /// <summary>
        /// Drains the whole queue. Records of 3 values are taken as one sample across channels, and
        /// records of 6 as high-speed readings of the first connected sensor; other sizes are
        /// dropped.
        /// </summary>
        private bool __readMeasureData_ScPro(SensorDInfoImpl[] retValues)
        {
            while (0 < mMeasureRawValuePool.size())
            {
                int readSize = mMeasureRawValuePool.pop();
                mMeasureRawValuePool.pop(mMeasureReadTempBuffer, readSize);

                if (readSize == 3)
                {
                    bool anyDataValid = false;
                    double timeOffset = mMeasureDataIndex * mMeasureIntervalSec;

                    for (int i = 0; i < MAX_CHANNEL; i++)
                    {
                        SensorDInfoImpl sensorInfo = mSensorInfo[i];

                        if (sensorInfo != null)
                        {
                            doCalibration(sensorInfo, timeOffset, mMeasureReadTempBuffer[i]);

                            sensorInfo.clearSnapshotCache();
                            doPostCalibration(sensorInfo);
                            retValues[i] = sensorInfo;
                            anyDataValid = true;
                        }
                        else
                        {
                            retValues[i] = null;
                        }
                    }

                    if (anyDataValid)
                        mMeasureDataIndex++;
                }
                //6pcs data packet at once ver.2
                else if (HIGH_SPEED_PACKET_COUNT == readSize)
                {
                    ArrayUtil.fill(retValues, null);
                    int indexOfExistSensor = ArrayUtil.indexOfNotNull(mSensorInfo, 0, mSensorInfo.Length);
                    SensorDInfoImpl sensorInfo = mSensorInfo[indexOfExistSensor];

                    for (int i = 0; i < readSize; i++)
                    {
                        doCalibration(sensorInfo, mMeasureDataIndex * mMeasureIntervalSec, mMeasureReadTempBuffer[i]);
                        doPostCalibration(sensorInfo);
                    }

                    sensorInfo.clearSnapshotCache();
                    retValues[indexOfExistSensor] = sensorInfo;
                    mMeasureDataIndex++;
                }
            }

            return true;
        }


        /// <summary>
        /// Accepts and ignores the interval. Snapshot timing comes from readSnapshotData's fixed
        /// waits.
        /// </summary>
        public override void setSnapshotSetting(float snapshotInterval)
        {
        }

        /// <summary>
        /// ScLite and old Max interfaces cannot answer READ_SENSOR_SNAPSHOT, so a running 0.2 s
        /// acquisition supplies the next data packet as the snapshot instead. Other devices answer
        /// the request within 1 s. Values are calibrated with offset 0, and on failure retValues is
        /// left untouched and false is returned.
        /// </summary>
        internal override bool readSnapshotData(SensorDInfoImpl[] retValues)
        {
            object ret;
            bool result = false;

            if (mDeviceType != DEVICE_TYPE.ScLite && !isOldMaxInterface())
            {
                result = writeCommandWaitAck(MBLMessage.READ_SENSOR_SNAPSHOT, 1000, out ret);
            }
            else
            {
                startSnapshotForLite();
                result = waitSnapshotForLite();
            }

            if (result)
            {
                for (int i = 0; i < MAX_CHANNEL; i++)
                {
                    if (mSensorInfo[i] != null)
                    {
                        doCalibration(mSensorInfo[i], 0, mSensorSnapshotValueRaw[i]);
                        mSensorInfo[i].makeSnapshotCache();
                        doPostCalibration(mSensorInfo[i]);
                        retValues[i] = mSensorInfo[i];
                    }
                    else
                    {
                        retValues[i] = null;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Takes a block from the pool and appends it to the sensor's mDatas with an extra
        /// reference. Heart and pressure sensors get two values: the raw value times 0.0001, which
        /// undoes parseDataPacket's scaling, and a per-minute rate. The rate is 0 when no
        /// calculator exists, such as during snapshots.
        /// </summary>
        private void doCalibration(SensorDInfoImpl sensorInfo, double dataOffset, int originalValue)
        {
            DataBlockPool.BlockImpl dataBlock = mDataBlockPool.alloc();
            dataBlock.setDataOffset(dataOffset);

            if (SENSOR_ID_CODE.MBL_HGH_076 == sensorInfo.getSensorId())
            {
                const float MEMORY_TO_FLOAT = 0.0001f;
                const float MEMORY_OFFSET = 0.00000000f;

                dataBlock.setSize(2);
                double pulses = (MEMORY_TO_FLOAT * originalValue) + MEMORY_OFFSET;

                dataBlock.setData(0, pulses);

                HeartRateCalcular hb = mHeartRateCalcular[sensorInfo.getChannel()];

                if (hb != null)
                {
                    int bpm = hb.push(pulses);
                    dataBlock.setData(1, bpm);
                }
                else
                {
                    dataBlock.setData(1, 0);
                }

                sensorInfo.mDatas.Add(dataBlock);
                dataBlock.incrRef();
                return;
            }

            if (SENSOR_ID_CODE.MBL_PRESSURE_099 == sensorInfo.getSensorId())
            {
                const float MEMORY_TO_FLOAT = 0.0001f;
                const float MEMORY_OFFSET = 0.00000000f;

                dataBlock.setSize(2);
                double pulses = (MEMORY_TO_FLOAT * originalValue) + MEMORY_OFFSET;

                dataBlock.setData(0, pulses);

                BreathsRateCalcular br = mBreathRateCacular[sensorInfo.getChannel()];

                if (br != null)
                {
                    int cpm = br.push(pulses);
                    dataBlock.setData(1, cpm);
                }
                else
                {
                    dataBlock.setData(1, 0);
                }

                sensorInfo.mDatas.Add(dataBlock);
                dataBlock.incrRef();
                return;
            }

            // Every other sensor must have exactly one unit; otherwise this throws.
            if (1 != sensorInfo.getUnitCount())
            {
                Log.e(TAG, "");
                Log.e(TAG, "Channel = " + sensorInfo.getChannel() + ", " + (sensorInfo.getSensorId()) + ", " + sensorInfo.getUnitCount());
                throw new Exception("Invalid SensorInfo values!!!! // UnitCount must be 1");
            }

            dataBlock.setSize(1);

            CalibrationFunction calibFunc = sensorInfo.getCalibFunc();

            switch (calibFunc.ncalFunction)
            {
                case SENSOR_CAL_FUNCS.CAL_FUNC_POLYNOMIAL_1:
                {
                    double a = calibFunc.FunctionParams[0];
                    double b = calibFunc.FunctionParams[1];

                    // For example a = 0.5, b = 1 and raw 20000 give 10001. The inverse variant
                    // stores the negated result.
                    dataBlock.setData(0, (originalValue * a) + b);
                    break;
                }

                case SENSOR_CAL_FUNCS.CAL_FUNC_POLYNOMIAL_1_INVERSE:
                {
                    double a = calibFunc.FunctionParams[0];
                    double b = calibFunc.FunctionParams[1];

                    dataBlock.setData(0, -((originalValue * a) + b));
                    break;
                }

                case SENSOR_CAL_FUNCS.CAL_FUNC_PHOTOGATE_DROPCOUNT:
                {
                    // Outside RUNNING, for example during a snapshot, the value and offset are 0.
                    // While running, each call counts one drop and stores count × drop volume, and
                    // the offset is replaced by wall-clock seconds since startMeasure.
                    if (mDeviceState == DeviceState.RUNNING)
                    {
                        sensorInfo.mPhotogateDropCount += 1;
                        double distanceSum = sensorInfo.mPhotogateDropCount * sensorInfo.mPhotogateOpt_Drop_Volumn;
                        dataBlock.setData(0, distanceSum);

                        DateTime curTime = DateTime.Now;
                        double timeLapsed = (curTime.Ticks - mMeasureStartTime.Ticks) / TimeSpan.TicksPerMillisecond;

                        dataBlock.setDataOffset(((timeLapsed) / 1000.0));
                    }
                    else
                    {
                        dataBlock.setData(0, 0);
                        dataBlock.setDataOffset(0);
                    }
                    break;
                }

                case SENSOR_CAL_FUNCS.CAL_FUNC_PHOTOGATE_VELOCITY:
                {
                    if (mDeviceState == DeviceState.RUNNING)
                    {
                        // In velocity mode 0 the validity flag flips on every reading, and only
                        // readings that leave it true are kept. A skipped reading gives its block
                        // back through decrRef and adds nothing.
                        if (sensorInfo.mPhotogateOpt_Velocity_Mode == 0)
                        {
                            sensorInfo.mPhotogateOpt_Velocity_User_IsValidThisData = !sensorInfo.mPhotogateOpt_Velocity_User_IsValidThisData;

                            if (!sensorInfo.mPhotogateOpt_Velocity_User_IsValidThisData)
                            {
                                dataBlock.decrRef();
                                return;
                            }
                        }

                        double raw = originalValue / 10000000.0;
                        // Velocity is the configured distance divided by the raw value over
                        // 10000000, with 0 when the raw value is 0. The offset is wall-clock
                        // seconds since startMeasure.
                        double velocity = (raw == 0) ? 0 : sensorInfo.mPhotogateOpt_Velocity_Distance / raw;

                        dataBlock.setData(0, velocity);

                        double timeLapsed = (DateTime.Now.Ticks - mMeasureStartTime.Ticks) / TimeSpan.TicksPerMillisecond;
                        dataBlock.setDataOffset(((timeLapsed) / 1000.0));
                    }
                    else
                    {
                        dataBlock.setData(0, 0);
                        dataBlock.setDataOffset(0);
                    }
                    break;
                }

                default:
                    Log.e(TAG, "");
                    throw new Exception("Invalid SensorInfo values!!!! // Unhandled Calibration Functions!!");
            }

            sensorInfo.mDatas.Add(dataBlock);
            dataBlock.incrRef();
        }

        /// <summary>
        /// Rewrites the first value of the sensor's latest block, so it must run right after
        /// doCalibration has appended that block. It acts only for the electrode amplifier sensor
        /// once its calibration points are complete.
        /// </summary>
        private void doPostCalibration(SensorDInfoImpl sensorInfo)
        {
            if (SENSOR_ID_CODE.MBL_ELECTORDE_AMPLIFIER_061 == sensorInfo.getSensorId())
            {
                if (sensorInfo.isElectronicAmplifierCalibrationComplete())
                {
                    DataBlockPool.BlockImpl dataBlock = sensorInfo.mDatas[sensorInfo.mDatas.Count - 1];

                    double data = dataBlock.getData(0);
                    dataBlock.setData(0, sensorInfo.doCalibrationForElectronicAmplifier(data));
                }
            }
        }

        /// <summary>
        /// The electrode amplifier keeps its calibration points locally. For any other sensor
        /// SENSOR_CALIBRATION is sent with the one-based channel and 1, without pointIndex or
        /// pointValue and without waiting for an acknowledgement.
        /// </summary>
        public override bool setCalibration(int channel, int pointIndex, float pointValue)
        {
            if (mSensorInfo[channel] == null)
                return false;

            if (SENSOR_ID_CODE.MBL_ELECTORDE_AMPLIFIER_061 == mSensorInfo[channel].getSensorId())
            {
                mSensorInfo[channel].setCalibrationForElectronicAmplifier(pointIndex, pointValue);
            }
            else
            {
                writeCommand(MBLMessage.SENSOR_CALIBRATION, channel + 1, 1);
            }

            return true;
        }

        /// <summary>
        /// Same split as setCalibration: a local reset for the electrode amplifier, otherwise
        /// SENSOR_CALIBRATION with the one-based channel and 0.
        /// </summary>
        public override bool resetCalibration(int channel)
        {
            if (mSensorInfo[channel] == null)
                return false;

            if (SENSOR_ID_CODE.MBL_ELECTORDE_AMPLIFIER_061 == mSensorInfo[channel].getSensorId())
            {
                mSensorInfo[channel].resetElectronicAmplifierCalibration();
            }
            else
            {
                writeCommand(MBLMessage.SENSOR_CALIBRATION, channel + 1, 0);
            }

            return true;
        }

        /// <summary>
        /// Returns false when no sensor is recognized on the channel or the sensor does not support
        /// zeroing; otherwise the sensor object decides.
        /// </summary>
        public override bool setCurrentValueAsZero(int channel, bool setAsZero)
        {
            SensorDInfoImpl sensorInfo = mSensorInfo[channel];

            if (sensorInfo == null)
                return false;

            if (!sensorInfo.canZeroSet())
                return false;

            return sensorInfo.setCurrentValueAsZero(setAsZero);
        }

        /// <summary>
        /// Uses the same zero-set capability check as setCurrentValueAsZero before letting the
        /// sensor store the custom value.
        /// </summary>
        public override bool setCurrentValueAsCustomSet(int channel, bool isSetCustomValue, double value)
        {
            SensorDInfoImpl sensorInfo = mSensorInfo[channel];

            if (sensorInfo == null)
                return false;

            if (!sensorInfo.canZeroSet())
                return false;

            return sensorInfo.setCurrentValueAsCustomSet(isSetCustomValue, value);
        }

        /// <summary>
        /// The range is stored on the sensor before the device is told. For a photogate the
        /// selected range picks its operating mode, and an interrupted sleep inside
        /// sensorControl_Photogate returns false with the local range already changed. Other
        /// sensors store rangeIndex + 1, so index 0 is sent as 1, and all ranges are resent.
        /// </summary>
        public override bool setRange(int channel, int unitIndex, int rangeIndex)
        {
            SensorDInfoImpl sensorInfo = mSensorInfo[channel];

            if (sensorInfo == null)
                return false;

            if (!sensorInfo.canRangeChange())
                return false;

            if (rangeIndex < 0 || sensorInfo.getUnit(unitIndex).Ranges.Count <= rangeIndex)
                return false;

            sensorInfo.setUnitRange(unitIndex, rangeIndex);

            if (SENSOR_ID_CODE.MBL_PG_023 == sensorInfo.getSensorId())
            {
                try
                {
                    sensorControl_Photogate(sensorInfo);
                }
                catch (ThreadInterruptedException)
                {
                    return false;
                }
            }
            else
            {
                mSensorRange[channel] = rangeIndex + 1;
                __setSensorRangeAll();
            }

            return true;
        }

        /// <summary>
        /// Sends the stored range numbers of channels 0 to 2 in one command and pauses 100 ms
        /// before the next write.
        /// </summary>
        private void __setSensorRangeAll()
        {
            writeCommand(MBLMessage.SET_SENSOR_RANGE, mSensorRange[0], mSensorRange[1], mSensorRange[2]);
            Thread.Sleep(100);
        }

        /// <summary>
        /// Works only on ScPro. It returns true when a worker was started, and false when the
        /// device type differs, that kind of job is still running, or the command is unknown.
        /// cmdParam[0] must be a boxed int holding a zero-based bank index. Deleting one bank and
        /// deleting all banks share one worker slot, and -1 marks "all".
        /// </summary>
        public override bool doSpecialCommand(int cmd, object[] cmdParam)
        {
            if (DEVICE_TYPE.ScPro != getType())
                return false;

            switch (cmd)
            {
                case SCSDKLib.COMMAND_GET_BANK_LIST:
                {
                    if (mGetBankListThread == null)
                    {
                        Log.i(TAG, "Get Pro Bank List");

                        mGetBankListThread = new ProGetBankListThread(this);
                        mGetBankListThread.start();
                        return true;
                    }
                }

                    break;
                case SCSDKLib.COMMAND_GET_BANK_DATA:
                {
                    if (mGetBankDataThread == null)
                    {
                        Log.i(TAG, "Get Pro Bank Data");

                        mGetBankDataThread = new ProGetBankDataThread(this, (int)cmdParam[0]);
                        mGetBankDataThread.start();
                        return true;
                    }
                }

                    break;

                case SCSDKLib.COMMAND_DELETE_BANK_ALL:
                {
                    if (mDeleteBankThread == null)
                    {
                        Log.i(TAG, "Delete Pro All Bank");

                        mDeleteBankThread = new ProDeleteBankThread(this, -1);
                        mDeleteBankThread.start();
                        return true;
                    }
                }

                    break;
                case SCSDKLib.COMMAND_DELETE_BANK:
                {
                    if (mDeleteBankThread == null)
                    {
                        Log.i(TAG, "Delete Pro Bank");

                        mDeleteBankThread = new ProDeleteBankThread(this, (int)cmdParam[0]);
                        mDeleteBankThread.start();
                        return true;
                    }
                }

                    break;
            }

            return false;
        }

        /// <summary>
        /// Starts acquisition at a 0.2 s interval once and leaves it running between snapshots. The
        /// state stays CONNECTED, so its data packets reach processPacket_Connect and are parsed as
        /// snapshot replies whenever READ_SENSOR_SNAPSHOT is pending.
        /// </summary>
        private void startSnapshotForLite()
        {
            if (!mUsingLiteVirtualSnapshot)
            {
                Log.i(TAG, "Start Virtual Snapshot for LITE-II");

                writeCommand(MBLMessage.SET_EXPERIMENT_CONFIG, "0.2");
                Thread.Sleep(200);
                
                writeCommand(MBLMessage.EXPERIMENT_START);

                mUsingLiteVirtualSnapshot = true;
            }
        }

        /// <summary>
        /// Writes nothing. It marks READ_SENSOR_SNAPSHOT as pending and waits up to 1000 ms for the
        /// next data packet to be accepted, then clears the pending command.
        /// </summary>
        private bool waitSnapshotForLite()
        {
            bool retValue = false;

            lock (mSync_LastCommand)
            {
                mSync_LastCommand.setCmd(MBLMessage.READ_SENSOR_SNAPSHOT);
                Log.d(TAG + "@writeCommandWaitAck", "Wait !! " + mSync_LastCommand.getCmd());
                Monitor.Wait(mSync_LastCommand, 1000);

                retValue = mSync_LastCommand.getFlag();
                if (!retValue)
                {
                    Log.d(TAG + "@writeCommandWaitAck", "Wait Timeout !!" + mSync_LastCommand.getCmd());
                }

                mSync_LastCommand.clear();
            }

            return retValue;
        }

        /// <summary>
        /// The selected range index of unit 0 chooses the photogate mode. Index 0 sends control 1
        /// alone; 1 to 3 send control 2, a timing triple and a slit count, 100 ms apart. The triple
        /// has a single 1: timing modes 0 and 3 set the first place, 1 the second and 2 the third.
        /// Only timing mode 3 sends the configured slit count; the rest send 1. Velocity mode 2
        /// sets the second place and modes 0 and 1 the first. Any other mode value sends no timing
        /// command.
        /// </summary>
        private void sensorControl_Photogate(SensorDInfoImpl sensorInfo)
        {
            int useMode = sensorInfo.getUnit(0).SelectedRangeIndex;

            if (useMode == 0)
            {
                writeCommand(MBLMessage.SENSOR_CONTROL, 1);
            }
            else if (useMode == 1)
            {
                int mode = sensorInfo.mPhotogateOpt_Time_Mode;
                int slitCount = sensorInfo.mPhotogateOpt_Time_SlitCount;

                writeCommand(MBLMessage.SENSOR_CONTROL, 2);
                Thread.Sleep(100);

                switch (mode)
                {
                    case 0:
                    {
                        writeCommand(MBLMessage.SET_PHOTOGATE_TIMING, 1, 0, 0);
                        break;
                    }

                    case 1:
                    {
                        writeCommand(MBLMessage.SET_PHOTOGATE_TIMING, 0, 1, 0);
                        break;
                    }

                    case 2:
                    {
                        writeCommand(MBLMessage.SET_PHOTOGATE_TIMING, 0, 0, 1);
                        break;
                    }

                    case 3:
                    {
                        writeCommand(MBLMessage.SET_PHOTOGATE_TIMING, 1, 0, 0);
                        break;
                    }
                }

                Thread.Sleep(100);

                switch (mode)
                {
                    case 0:
                    case 1:
                    case 2:
                    {
                        writeCommand(MBLMessage.SET_PHOTOGATE_SLITCOUNT, 1);
                        break;
                    }

                    case 3:
                    {
                        writeCommand(MBLMessage.SET_PHOTOGATE_SLITCOUNT, slitCount);
                        break;
                    }
                }
            }
            else if (useMode == 2)
            {
                writeCommand(MBLMessage.SENSOR_CONTROL, 2);
                Thread.Sleep(100);
                writeCommand(MBLMessage.SET_PHOTOGATE_TIMING, 0, 1, 0);
                Thread.Sleep(100);
                writeCommand(MBLMessage.SET_PHOTOGATE_SLITCOUNT, 1);
            }
            else if (useMode == 3)
            {
                int mode = sensorInfo.mPhotogateOpt_Velocity_Mode;

                writeCommand(MBLMessage.SENSOR_CONTROL, 2);
                Thread.Sleep(100);

                switch (mode)
                {
                    case 2:
                    {
                        writeCommand(MBLMessage.SET_PHOTOGATE_TIMING, 0, 1, 0);
                        break;
                    }

                    case 1:
                    {
                        writeCommand(MBLMessage.SET_PHOTOGATE_TIMING, 1, 0, 0);
                        break;
                    }

                    case 0:
                    {
                        writeCommand(MBLMessage.SET_PHOTOGATE_TIMING, 1, 0, 0);
                        break;
                    }
                }

                Thread.Sleep(100);
                writeCommand(MBLMessage.SET_PHOTOGATE_SLITCOUNT, 1);
            }
        }

        /// <summary>
        /// Estimates beats per minute from a buffer sized for 30 s of samples. The threshold is the
        /// mean of the newest 5 s, and falling crossings of it across the whole buffer are counted.
        /// At 0.1 s intervals the buffer holds 300 samples, and push returns 0 until 50 are
        /// present.
        /// </summary>
        public class HeartRateCalcular
        {
            private const float MAX_BUFFER_TIME_SEC = 30;
            private const float CALC_MIN_TIME_SEC = 5;

            private readonly double mInterval;
            private readonly int mMaxCount;
            private readonly int mCalcMinCount;
            private CircularBuffer<double> mRecentValues;

            public HeartRateCalcular(double interval)
            {
                mInterval = interval;
                mMaxCount = (int) (MAX_BUFFER_TIME_SEC / interval);
                mCalcMinCount = (int) (mMaxCount * (CALC_MIN_TIME_SEC / MAX_BUFFER_TIME_SEC));
                mRecentValues = new CircularBuffer<double>(mMaxCount, true);
            }

            public int push(double value)
            {
                mRecentValues.push_back(value);

                double? avgRecentCalcMinTime = getAverageRecentCalcMinTime();

                if (avgRecentCalcMinTime == null)
                    return 0;

                double threshold = avgRecentCalcMinTime.Value;
                int pulseCount = 0;
                bool prev = false;
                bool cur = false;

                for (int i = 0; i < mRecentValues.size(); i++)
                {
                    cur = threshold < mRecentValues.get(i);

                    if (prev && !cur)
                        ++pulseCount;

                    prev = cur;
                }

                // Scales crossings to a minute using the time actually held: 30 crossings in 300
                // samples at 0.1 s give 30 × 60 / 30 = 60, and 10 crossings in 100 samples also
                // give 60. The result is truncated to an int.
                pulseCount = (int) (pulseCount * (60/(mInterval * mRecentValues.size())));
                return pulseCount;
            }

            private double? getAverageRecentCalcMinTime()
            {
                if (mRecentValues.size() < mCalcMinCount)
                    return null;

                int offset = mRecentValues.size() - mCalcMinCount;
                double avg = 0.0;

                for (int i = 0; i < mCalcMinCount; i++)
                {
                    avg += mRecentValues.get(offset + i);
                }

                return avg / mCalcMinCount;
            }
        }

        /// <summary>
        /// Same method as HeartRateCalcular with a buffer sized for 20 s of samples. Until enough
        /// samples exist it repeats the last computed rate, 0 at first, instead of 0. At 0.1 s
        /// intervals, 8 crossings in 200 samples give 8 × 60 / 20 = 24.
        /// </summary>
        public class BreathsRateCalcular
        {
            private const float MAX_BUFFER_TIME_SEC = 20;
            private const float CALC_MIN_TIME_SEC = 5;

            private readonly double mInterval;
            private readonly int mMaxCount;
            private readonly int mCalcMinCount;
            private int recentCount;
            private CircularBuffer<double> mRecentValues;

            public BreathsRateCalcular(double interval)
            {
                mInterval = interval;
                mMaxCount = (int) (MAX_BUFFER_TIME_SEC / interval);
                mCalcMinCount = (int) (mMaxCount * (CALC_MIN_TIME_SEC / MAX_BUFFER_TIME_SEC));
                mRecentValues = new CircularBuffer<double>(mMaxCount, true);
            }

            public int push(double value)
            {
                mRecentValues.push_back(value);

                double? avgRecentCalcMinTime = getAverageRecentCalcMinTime();

                if (avgRecentCalcMinTime == null)
                    return recentCount;

                double threshold = avgRecentCalcMinTime.Value;
                int breathCount = 0;
                bool prev = false;
                bool cur = false;

                for (int i = 0; i < mRecentValues.size(); i++)
                {
                    cur = threshold < mRecentValues.get(i);

                    if (prev && !cur)
                        ++breathCount;

                    prev = cur;
                }

                breathCount = (int) (breathCount * (60/(mInterval * mRecentValues.size())));
                recentCount = breathCount;
                return breathCount;
            }

            private double? getAverageRecentCalcMinTime()
            {
                if (mRecentValues.size() < mCalcMinCount)
                    return null;

                int offset = mRecentValues.size() - mCalcMinCount;
                double avg = 0.0;

                for (int i = 0; i < mCalcMinCount; i++)
                {
                    avg += mRecentValues.get(offset + i);
                }

                return avg / mCalcMinCount;
            }
        }


        /// <summary>
        /// Sends the command's prebuilt bytes without waiting for a reply; any answer arriving with
        /// no pending command is dropped.
        /// </summary>
        private void writeCommand(MBLMessage cmd)
        {
            Log.d(TAG, "Write Cmd = " + cmd.mStrCmd);
            mConnection.writeBytes(cmd.mCommand);
        }

        /// <summary>
        /// Fills the parameters into the command text and sends it as UTF-8. If binding yields
        /// null, nothing is sent and the caller is not told.
        /// </summary>
        private void writeCommand(MBLMessage cmd, params Object[] param)
        {
            string strCmd = cmd.bind(param);

            if (strCmd == null)
                return;

            Log.d(TAG, "Write Cmd = " + strCmd);
            mConnection.writeBytes(System.Text.Encoding.UTF8.GetBytes(strCmd));
        }

        /// <summary>
        /// The expected command is recorded before writing, so a fast reply is still matched.
        /// Monitor.Wait releases the lock, letting the receive thread run processPacket_Connect and
        /// call notifyAck, so replies must arrive on another thread. The method returns the flag,
        /// hands back mRet, and clears the object so later replies are ignored. A false result
        /// means no matching reply came within the timeout.
        /// </summary>
        private bool writeCommandWaitAck(MBLMessage cmd, long waitTimeoutMs, out object ret)
        {
            bool retValue = false;

            lock (mSync_LastCommand)
            {
                mSync_LastCommand.setCmd(cmd);
                Log.d(TAG + "@writeCommandWaitAck", "Write Command !! " + mSync_LastCommand.getCmd());
                mConnection.writeBytes(cmd.mCommand);
                Monitor.Wait(mSync_LastCommand, (int) waitTimeoutMs);

                ret = mSync_LastCommand.mRet;

                retValue = mSync_LastCommand.getFlag();
                if (!retValue)
                {
                    Log.d(TAG + "@writeCommandWaitAck", "Wait Timeout !!" + mSync_LastCommand.getCmd());
                }

                mSync_LastCommand.clear();
            }

            return retValue;
        }

        /// <summary>
        /// Same as the other overload but sends bound text; a command that fails to bind returns
        /// false at once with ret null and nothing written.
        /// </summary>
        private bool writeCommandWaitAck(MBLMessage cmd, object[] param, long waitTimeoutMs, out object ret)
        {
            string strCmd = cmd.bind(param);

            if (strCmd == null)
            {
                ret = null;
                return false;
            }

            bool retValue = false;

            lock (mSync_LastCommand)
            {
                mSync_LastCommand.setCmd(cmd);
                Log.d(TAG + "@writeCommandWaitAck", "Write Command !! " + mSync_LastCommand.getCmd());
                mConnection.writeBytes(System.Text.Encoding.UTF8.GetBytes(strCmd));
                Monitor.Wait(mSync_LastCommand, (int) waitTimeoutMs);

                ret = mSync_LastCommand.mRet;

                retValue = mSync_LastCommand.getFlag();
                if (!retValue)
                {
                    Log.d(TAG + "@writeCommandWaitAck", "Wait Timeout !!" + mSync_LastCommand.getCmd());
                }

                mSync_LastCommand.clear();
            }

            return retValue;
        }

        /// <summary>
        /// Monitor.PulseAll requires the caller to hold the lock on syncObj; every caller does so
        /// inside processPacket_Connect's lock.
        /// </summary>
        private static void notifyAck(SyncObj syncObj)
        {
            syncObj.setFlag();
            Monitor.PulseAll(syncObj);
        }

        /// <summary>
        /// Strips the first and last characters, splits on single spaces and parses each value with
        /// exponent support, then scales it by 10000 and truncates. "{1.5E+00 -2.5E-01}" gives
        /// 15000 and -2500 and returns 2. Any failure, including an empty field from doubled spaces
        /// or more values than datas holds, returns -1, with earlier slots already written.
        /// </summary>
        private static int parseDataPacket(string strCmd, int[] datas)
        {
            try
            {
                strCmd = strCmd.Substring(1, strCmd.Length - 2).Trim();
                string[] strValues = strCmd.Split(' ');

                const NumberStyles ns = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent;

                for (int i = 0; i < strValues.Length; i++)
                {
                    datas[i] = (int)(double.Parse(strValues[i], ns, CULTURE_US) * 10000);
                }

                return strValues.Length;
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Runs on the connection's receive thread. New bytes are appended and every complete
        /// packet is processed; a partial packet stays buffered until more bytes arrive.
        /// </summary>
        private void onConnectionWrapper_DataReceived(byte[] buffer, int byteCounts)
        {
            Log.d(TAG, "==============\nRead Bytes = " + byteCounts + "\n====================");
            mMBLMessageBuffer.pushBytes(buffer, 0, byteCounts);

            SystemUtil.pushTick("Handling");
            _readAndParse.readAndParse();
            SystemUtil.popTick();
        }

        /// <summary>
        /// Background job that lists banks and then reads each used bank's header. Listeners always
        /// receive a result, with null bank infos on failure, and the parent's slot is cleared last
        /// so a new request can start.
        /// </summary>
        private class ProGetBankListThread
        {
            private readonly FreeLinker mParent;
            private Thread mThread;
            private BankInfo[] mBankInfos;

            public ProGetBankListThread(FreeLinker parent)
            {
                mParent = parent;
            }

            public void start()
            {
                mThread = new Thread(thread_proc);
                mThread.Start();
            }

            public void abort()
            {
                if (mThread != null)
                {
                    mThread.Abort();
                }
            }

            public void join()
            {
                if (mThread != null)
                {
                    mThread.Join();
                    mThread = null;
                }
            }

            private void thread_proc()
            {
                bool success = __proc();
                BankInfo[] bankInfos = success ? mBankInfos : null;

                List<DeviceStateListener> listeners = mParent.mSDK.getDeviceStateListenerClone();

                foreach (DeviceStateListener l in listeners)
                {
                    l.onBankInfoReceived(success, bankInfos);
                }

                mParent.mGetBankListThread = null;
            }

            /// <summary>
            /// The bank-list reply fills mMemoryBankFlag, and each used bank's header is then
            /// requested by one-based number. A header that fails is logged and left null. The job
            /// succeeds when no bank is in use or at least one header was read: banks 0 and 3 in
            /// use with bank 3 timing out still succeeds.
            /// </summary>
            private bool __proc()
            {
                object ret;
                bool result = mParent.writeCommandWaitAck(MBLMessage.PRO_MEMORY_BANK_LIST, 1000, out ret);

                if (!result)
                {
                    return false;
                }

                mBankInfos = new BankInfo[PRO_MAX_BANK_COUNT];
                int usedBankCount = 0;
                int readBankCount = 0;

                for (int i = 0; i < mBankInfos.Length; i++)
                {
                    if (mParent.mMemoryBankFlag[i])
                    {
                        usedBankCount++;

                        result = mParent.writeCommandWaitAck(MBLMessage.PRO_MEMORY_BANK_INFO, new object[] { i + 1 }, 1000, out ret);

                        if (!result)
                        {
                            Log.e(TAG, string.Format("Bank {0} 의 정보를 읽어오는데 실패했다!", i + 1));
                        }
                        else
                        {
                            mBankInfos[i] = ret as BankInfo;

                            if (mBankInfos[i] != null)
                                readBankCount++;
                        }
                    }
                }

                if (usedBankCount != 0)
                    return 0 < readBankCount;

                return true;
            }
        }

        /// <summary>
        /// Background job that reads one bank's header and then its data. Listeners get the header
        /// even on failure (it may be null), and the sensors only on success.
        /// </summary>
        private class ProGetBankDataThread
        {
            private readonly FreeLinker mParent;
            private readonly int mBankIndex;
            private Thread mThread;
            private SensorDInfo[] mSensor;
            private BankInfo mBankInfo;

            public ProGetBankDataThread(FreeLinker parent, int bankIndex)
            {
                mParent = parent;
                mBankIndex = bankIndex;
            }

            public void start()
            {
                mThread = new Thread(thread_proc);
                mThread.Start();
            }

            public void abort()
            {
                if (mThread != null)
                {
                    mThread.Abort();
                }
            }

            public void join()
            {
                if (mThread != null)
                {
                    mThread.Join();
                    mThread = null;
                }
            }

            private void thread_proc()
            {
                bool success = __proc();
                SensorDInfo[] sensors = success ? mSensor : null;

                List<DataListener> listeners = mParent.mSDK.getDataListenerClone();

                foreach (DataListener l in listeners)
                {
                    l.onBankDataReceived(mBankInfo, sensors);
                }

                mParent.mGetBankDataThread = null;
            }

            private bool __proc()
            {
                object ret;
                bool result = mParent.writeCommandWaitAck(MBLMessage.PRO_MEMORY_BANK_INFO, new object[] { mBankIndex + 1 }, 1000, out ret);

                if (!result)
                {
                    return false;
                }

                mBankInfo = ret as BankInfo;

                if (mBankInfo == null)
                {
                    return false;
                }

                mSensor = mBankInfo.Channel;
                SensorDInfoImpl[] validSensors = mBankInfo.getValidSensors();

                // Reads in chunks of up to 30 values, each tried up to 5 times, and stops at the
                // first chunk that fails. For bank 1 holding 70 values, the reads are 30, 30 and
                // 10 values at addresses 3126, 3156 and 3186.
                int address = PRO_BANK_SIZE * mBankIndex;
                int remainCount = mBankInfo.mDataCount;
                double intervalSec = mBankInfo.IntervalSec;
                int readCount = 0;

                while (0 < remainCount)
                {
                    if (PRO_MEMORY_READ_DATA_BLOCK_SIZE < remainCount)
                    {
                        readCount = PRO_MEMORY_READ_DATA_BLOCK_SIZE;
                        remainCount -= PRO_MEMORY_READ_DATA_BLOCK_SIZE;
                    }
                    else
                    {
                        readCount = remainCount;
                        remainCount = 0;
                    }

                    Log.d(TAG, string.Format("========== Request {0}:{1}", address, readCount));

                    for (int i = 0; i < RETRY_COUNT; i++)
                    {
                        result = mParent.writeCommandWaitAck(MBLMessage.PRO_MEMORY_READ, new object[] { address, readCount }, 1000, out ret);

                        if (result)
                            break;
                    }

                    if (!result)
                    {
                        return false;
                    }

                    float[] data = (float[])ret;

                    // Values are handed out round-robin across the valid sensors, restarting at
                    // the first sensor for each chunk. Each block's offset is the sensor's block
                    // count times the interval, so a sensor's first value sits one interval in.
                    for (int i = 0; i < data.Length; i++)
                    {
                        SensorDInfoImpl sensorInfo = validSensors[i % validSensors.Length];
                        DataBlockPool.BlockImpl dataBlock = mParent.mDataBlockPool.alloc();

                        dataBlock.incrRef();
                        sensorInfo.mDatas.Add(dataBlock);
                        dataBlock.setSize(1);
                        dataBlock.setDataOffset(sensorInfo.mDatas.Count * intervalSec);
                        dataBlock.setData(0, data[i]);
                    }

                    address += readCount;
                }

                return true;
            }
        }

        /// <summary>
        /// Background job that deletes one bank, or all banks when the index is negative. Listeners
        /// receive the zero-based index, or -1 for all.
        /// </summary>
        private class ProDeleteBankThread
        {
            private readonly FreeLinker mParent;
            private readonly int mBankIndex;
            private Thread mThread;

            public ProDeleteBankThread(FreeLinker parent, int bankIndex)
            {
                mParent = parent;
                mBankIndex = bankIndex;
            }

            public void start()
            {
                mThread = new Thread(thread_proc);
                mThread.Start();
            }

            public void abort()
            {
                if (mThread != null)
                {
                    mThread.Abort();
                }
            }

            public void join()
            {
                if (mThread != null)
                {
                    mThread.Join();
                    mThread = null;
                }
            }

            private void thread_proc()
            {
                bool success = __proc();

                List<DeviceStateListener> listeners = mParent.mSDK.getDeviceStateListenerClone();

                foreach (DeviceStateListener l in listeners)
                {
                    l.onBankDeleted(success, mBankIndex);
                }

                mParent.mDeleteBankThread = null;
            }

            private bool __proc()
            {
                object ret;

                if (mBankIndex < 0)
                {
                    return mParent.writeCommandWaitAck(MBLMessage.PRO_MEMORY_DELETE_ALL_BANK, 1000, out ret);
                }

                return mParent.writeCommandWaitAck(MBLMessage.PRO_MEMORY_DELETE_BANK, new object[] { mBankIndex + 1 }, 1000, out ret);
            }
        }

        /// <summary>
        /// Frames packets out of the receive buffer: first every '{'…end-code packet, then every
        /// '['…']' packet. A found packet is processed, and everything up to its end byte is
        /// removed. The loop stops at a packet whose end has not arrived, leaving the bytes for the
        /// next call.
        /// </summary>
        class Region_ReadAndParse
        {
            private FreeLinker mParent;
            private int[] mParsedMeasureValue;

            public Region_ReadAndParse(FreeLinker parent)
            {
                mParent = parent;
                mParsedMeasureValue = new int[HIGH_SPEED_PACKET_COUNT];
            }

            public void readAndParse()
            {
                try
                {
                    SystemUtil.pushTick("Handling >> {}");

                    if (0 < mParent.mMBLMessageBuffer.size())
                    {
                        int sp = mParent.mMBLMessageBuffer.find(0, (byte) '{');
                        int ep = -1;

                        for (; 0 <= sp && mParent.mMBLMessageBuffer.size() > (sp + 1); sp = mParent.mMBLMessageBuffer.find(0, (byte) '{'))
                        {
                            ep = mParent.mMBLMessageBuffer.find(sp + 1, MBLMessage.PACKET_END_CODE);

                            if (ep <= sp)
                            {
                                break;
                            }

                            Log.d(TAG, "SP = " + sp + ", EP = " + ep);

                            ByteBuffer packet = mParent.mMBLMessageBuffer.getByteBuffer(sp, ep - sp + 1);

                            bool result = processPacket(packet);

                            if (!result)
                            {
                                Log.e(TAG, "");
                            }

                            mParent.mMBLMessageBuffer.drawBytes(ep + 1);

                            if (mParent.mMBLMessageBuffer.size() <= 0)
                            {
                                break;
                            }
                        }
                    }

                    SystemUtil.popTick();
                    SystemUtil.pushTick("Handling >> []");

                    if (0 < mParent.mMBLMessageBuffer.size())
                    {
                        int sp = mParent.mMBLMessageBuffer.find(0, (byte) '[');
                        int ep = -1;

                        for (; 0 <= sp && mParent.mMBLMessageBuffer.size() > (sp + 1); sp = mParent.mMBLMessageBuffer.find(0, (byte) '['))
                        {
                            ep = mParent.mMBLMessageBuffer.find(sp + 1, (byte) ']');

                            // A memory read's reply, "[NN," with NN four-byte values, its BCC and "]",
                            // may hold ']' among its values: it ends where its count says.
                            if (MBLMessage.PRO_MEMORY_READ == mParent.mSync_LastCommand.getCmd() && sp + 3 < mParent.mMBLMessageBuffer.size() && ',' == mParent.mMBLMessageBuffer.get(sp + 3))
                            {
                                // For example a count of 30 means 1 + 2 + 1 + 120 + 1 + 1 = 126
                                // bytes, so ep = sp + 125. If the buffer is shorter, the loop
                                // waits for more data.
                                ep = sp + 5 + 4 * ((mParent.mMBLMessageBuffer.get(sp + 1) - '0') * 10 + (mParent.mMBLMessageBuffer.get(sp + 2) - '0'));
                                if (mParent.mMBLMessageBuffer.size() <= ep) break;
                            }

                            if (ep <= sp)
                            {
                                break;
                            }

                            Log.d(TAG, "SP = " + sp + ", EP = " + ep);

                            ByteBuffer packet = mParent.mMBLMessageBuffer.getByteBuffer(sp, ep - sp + 1);

                            bool result = processPacket(packet);

                            if (!result)
                            {
                                Log.e(TAG, "");
                            }

                            mParent.mMBLMessageBuffer.drawBytes(ep + 1);

                            if (mParent.mMBLMessageBuffer.size() <= 0)
                            {
                                break;
                            }
                        }
                    }

                    SystemUtil.popTick();
                }
                catch (ThreadAbortException e)
                {
                    Log.e("FreeLinker@ReadThread", e.ToString());
                }
            }

            /// <summary>
            /// CONNECTED routes to command-reply matching and RUNNING to sample parsing. Any other
            /// state, including CLOSING, discards the packet; readAndParse only logs a false result
            /// and still consumes the bytes.
            /// </summary>
            private bool processPacket(ByteBuffer buffer)
            {
                switch (mParent.mDeviceState)
                {
                    case DeviceState.CONNECTED:
                        return processPacket_Connect(buffer);

                    case DeviceState.RUNNING:
                        return processPacket_Running(buffer);

                    case DeviceState.NOT_CONNECT:
                    default:
                        Log.d(TAG, "@processPacket // NOT_CONNECTED. 이때 오는 Command 들은 무시한다.");
                        return false;
                }
            }

            /// <summary>
            /// Runs under the command lock, so it cannot interleave with a waiter between setCmd
            /// and Wait. With no pending command the reply is dropped. Each branch checks the reply
            /// shape for the pending command and calls notifyAck on success; a reply that does not
            /// fit leaves the waiter to time out.
            /// </summary>
            private bool processPacket_Connect(ByteBuffer buffer)
            {
                lock (mParent.mSync_LastCommand)
                {
                    if (mParent.mSync_LastCommand.getCmd() == null)
                    {
                        return false;
                    }

                    Log.d(TAG, "@processPacket // position = " + buffer.position() + ", limit = " + buffer.limit());
                    string strCmd = System.Text.Encoding.UTF8.GetString(buffer.array(), buffer.position(), buffer.limit() - buffer.position());
                    MBLMessage lastCommand = mParent.mSync_LastCommand.getCmd();

                    if (MBLMessage.CHECK_INTERFACE_TYPE == lastCommand)
                    {

                        // The first recognized reply maps to FreeLinker rather than Max, and
                        // checkDeviceType's second probe separates the two. The acknowledgement
                        // tests the field, so a type already set also completes the wait.
                        if (strCmd.Contains("{Science Cube MAX}"))
                        {
                            mParent.mDeviceType = DEVICE_TYPE.FreeLinker;
                        }
                        else if (strCmd.Contains("{Science Cube Pro}"))
                        {
                            mParent.mDeviceType = DEVICE_TYPE.ScPro;
                        }
                        else if (strCmd.Contains("{Science Cube Lite II Memory}"))
                        {
                            mParent.mDeviceType = DEVICE_TYPE.ScLite;
                        }
                        else if (strCmd.Contains("{Science Cube MAX03}"))
                        {
                            mParent.mDeviceType = DEVICE_TYPE.Max3;
                        }

                        if (mParent.mDeviceType != DEVICE_TYPE.Unknown)
                        {
                            notifyAck(mParent.mSync_LastCommand);
                            return true;
                        }
                    }
                    else if (MBLMessage.CHECK_INTERFACE_TYPE_2 == lastCommand)
                    {
                        // Any reply containing '[' counts as an answer to the second probe.
                        if (strCmd.Contains("["))
                        {
                            notifyAck(mParent.mSync_LastCommand);
                            return true;
                        }
                    }
                    else if (MBLMessage.CHECK_INTERFACE_VERSION == lastCommand)
                    {
                        if (strCmd.Contains(MBL_INTERFACE_VERSION_PREFIX))
                        {
                            // Example "{Ver-1.94}": the prefix is cut to give "1.94}", the last
                            // character dropped to give "1.94". A '.' at index 1 then triggers
                            // zero-padding to "01.94" and a cut to five characters. A two-digit
                            // major such as "12.34" is kept as is.
                            strCmd = strCmd.Trim();

                            string version = strCmd.Substring((MBL_INTERFACE_VERSION_PREFIX).Length);
                            version = version.Substring(0, version.Length - 1);

                            if (1 == version.IndexOf('.'))
                            {
                                version = "0" + version;
                                version = version.Substring(0, 5);
                            }

                            mParent.mFirmwareVersionText = version;
                            notifyAck(mParent.mSync_LastCommand);
                            return true;
                        }
                    }
                    else if (MBLMessage.READ_BATTERY_GUAGE == lastCommand)
                    {
                        Log.d("READ_BATTERY_GUAGE", string.Format("strCmd : {0}", strCmd));
                            
                        // For a reply "{85}", '{' is at 0 and '}' at 3, so Substring(1, 2) yields
                        // "85" and mBatteryFlag becomes 85. A FormatException is logged and the
                        // packet reported as unhandled.
                        int idxOfTokenStart = strCmd.IndexOf('{');
                        int idxOfTokenEnd = strCmd.IndexOf('}');

                        try
                        {
                            int batteryGauge = int.Parse(strCmd.Substring(idxOfTokenStart + 1, idxOfTokenEnd - 1));
                            mParent.mBatteryFlag = batteryGauge;

                            return true;
                        }
                        catch (FormatException e)
                        {
                            Log.e(TAG, e.ToString());
                        }
                    }
                    else if (MBLMessage.CHECK_INTERFACE_DATE == lastCommand)
                    {
                        try
                        {
                            // Any date reply is accepted and acknowledged; the trimmed text is not
                            // passed back.
                            strCmd = strCmd.Substring(1, strCmd.Length - 2).Trim();

                            notifyAck(mParent.mSync_LastCommand);
                            return true;
                        }
                        catch (Exception e)
                        {
                            Log.e(TAG, e.ToString());
                        }
                    }
                    else if (MBLMessage.CHECK_SENSOR_CONNECT == lastCommand)
                    {
                        try
                        {
                            // Expects "{a,b,c,d}" with exactly MAX_CHANNEL integers. Positive ids
                            // go through convertSensor, zero or negative ones become SC_UNKNOWN. A
                            // wrong count changes nothing, but a parse error midway leaves earlier
                            // channels updated.
                            strCmd = strCmd.Substring(1, strCmd.Length - 2).Trim();
                            string[] values = strCmd.Split(',');

                            if (MAX_CHANNEL != values.Length)
                            {
                                return false;
                            }

                            for (int i = 0; i < values.Length; i++)
                            {
                                int val = int.Parse(values[i]);

                                if (0 < val)
                                {
                                    mParent.mCmdCheckSensorConnect_Result[i] = convertSensor(i, val);
                                }
                                else
                                {
                                    mParent.mCmdCheckSensorConnect_Result[i] = SENSOR_ID_CODE.SC_UNKNOWN; 
                                }
                            }

                            notifyAck(mParent.mSync_LastCommand);
                            return true;
                        }
                        catch (Exception e)
                        {
                            Log.e("FreeLinker@processPacket", e.ToString());
                            return false;
                        }
                    }
                    else if (MBLMessage.READ_SENSOR_SNAPSHOT == lastCommand)
                    {
                        // Snapshot values go straight into mSensorSnapshotValueRaw; an unparsable
                        // reply is not acknowledged.
                        int result = parseDataPacket(strCmd, mParent.mSensorSnapshotValueRaw);

                        if (result < 0)
                        {
                            Log.e("FreeLinker@processPacket", "Packet 을 처리할 수 없습니다!!");
                            return false;
                        }

                        notifyAck(mParent.mSync_LastCommand);
                        return true;
                    }
                    else if (MBLMessage.PRO_MEMORY_BANK_LIST == lastCommand)
                    {
                        // Expects exactly 16 comma-separated flags. An entry whose first character
                        // is '1' marks that bank as used, so "[1,0,…]" marks bank 0 only.
                        strCmd = strCmd.Substring(1, strCmd.Length - 2).Trim();
                        string[] values = strCmd.Split(',');

                        if (PRO_MAX_BANK_COUNT != values.Length)
                        {
                            return false;
                        }

                        for (int i = 0; i < values.Length; i++)
                        {
                            mParent.mMemoryBankFlag[i] = ('1' == values[i][0]);
                        }

                        notifyAck(mParent.mSync_LastCommand);
                        return true;
                    }
                    else if (MBLMessage.PRO_MEMORY_BANK_INFO == lastCommand)
                    {
                        //[범위,단위,센서Id1,센서Id2,센서Id3, 데이터 수]
                        strCmd = strCmd.Substring(1, strCmd.Length - 2).Trim();
                        string[] val_str = strCmd.Split(',');

                        if (6 != val_str.Length)
                        {
                            return false;
                        }

                        int[] val_int = new int[6];

                        try
                        {
                            for (int i = 0; i < 6; i++)
                            {
                                val_int[i] = int.Parse(val_str[i]);
                            }
                        }
                        catch (Exception e)
                        {
                            Log.e(TAG, e.ToString());
                            return false;
                        }

                        SMBLSDK sdk = SMBLSDK.getInstance();
                        ScSensorInformations sensorInfos = sdk.mSensorInfos;

                        // A non-zero first field counts as a whole-second setting and is
                        // multiplied by 1000, so 2 gives 2000. Otherwise the second field is used
                        // as is, so 0 and 500 give 500.
                        int interval = ((val_int[0] == 0) ? (val_int[1]) : (val_int[0] * 1000));
                        SensorDInfo[] sensors = new SensorDInfo[3];

                        for (int i = 0; i < 3; i++)
                        {
                            // A zero sensor id leaves the slot null, and an unrecognized id is
                            // logged and also left null. Slot i receives channel number i.
                            if (0 != val_int[2 + i])
                            {
                                SENSOR_ID_CODE sensorId = EnumUtil.SENSOR_ID_CODE_valueOfMBLSensor(val_int[2 + i]);

                                if (sensorId != SENSOR_ID_CODE.SC_UNKNOWN)
                                {
                                    ScSensorInfo sensorInfo = sensorInfos.findMBLSensorInfoBySensorID(sensorId);
                                    sensors[i] = new SensorDInfoImpl(sensorInfo, i, false);
                                }
                                else
                                {
                                    Log.e(TAG, "");
                                }
                            }
                        }

                        mParent.mSync_LastCommand.mRet = new BankInfo(interval, val_int[5], sensors);
                        notifyAck(mParent.mSync_LastCommand);
                        return true;
                    }
                    else if (MBLMessage.PRO_MEMORY_READ == lastCommand)
                    {
                        //[s,000 데이터수 데이터 BCC]
                        if (',' != strCmd[3])
                        {
                            return false;
                        }

                        // Binary layout: '[', two count digits, ',', count four-byte values, a BCC
                        // byte and ']'. The length must therefore be count × 4 + 6, which is 126
                        // for 30 values, and the same rule framed the packet.
                        int len = buffer.limit() - buffer.mark();
                        int dataCount = 0;

                        buffer.get();

                        byte[] buf_DCount = new byte[2];
                        buffer.get(buf_DCount, 0, 2);
                        string str_DCount = System.Text.Encoding.UTF8.GetString(buf_DCount);

                        buffer.get();

                        dataCount = int.Parse(str_DCount);

                        int expectedPacketLen = dataCount << 2;

                        if ((len) != (expectedPacketLen + 6))
                        {
                            Log.e(TAG, "");
                            return false;
                        }

                        // The BCC is the XOR of the value bytes only, starting after the 4-byte
                        // header, and is compared with the byte just before ']'.
                        byte bcc = buffer.getAt(len - 2);
                        byte calc_bcc = 0;

                        for (int i = 0; i < expectedPacketLen; i++)
                        {
                            calc_bcc ^= buffer.getAt(4 + i);
                        }

                        if (bcc != calc_bcc)
                        {
                            Log.e(TAG, "");
                            return false;
                        }

                        float[] data = new float[dataCount];

                        for (int i = 0; i < dataCount; i++)
                        {
                            // Each value is a big-endian 32-bit integer divided by 10000, so
                            // 0x0001E240 (123456) becomes 12.3456.
                            data[i] = (float)buffer.getIntAsBigEndian() / FREE_LINKER_FLOAT_TO_INT;
                        }

                        mParent.mSync_LastCommand.mRet = data;
                        notifyAck(mParent.mSync_LastCommand);
                        return true;
                    }
                    else if (MBLMessage.PRO_MEMORY_DELETE_ALL_BANK == lastCommand || MBLMessage.PRO_MEMORY_DELETE_BANK == lastCommand)
                    {
                        // String comparison in C# is by value: only a reply of exactly "{1}"
                        // acknowledges a delete.
                        if ("{1}" != strCmd)
                        {
                            return false;
                        }

                        notifyAck(mParent.mSync_LastCommand);
                        return true;
                    }
                    else
                    {
                        Log.d(TAG + "@processPacket", "CONNECT. Last Command = " + mParent.mSync_LastCommand.getCmd());
                    }
                }

                return false;
            }

            /// <summary>
            /// When a pressure sensor of id 032 is reported, 099 is recorded as its alternative,
            /// and 099 is returned if setChangeSensor flagged the channel. Any other sensor clears
            /// both entries, so a change request does not carry over to a different sensor on that
            /// channel.
            /// </summary>
            private SENSOR_ID_CODE convertSensor(int index, int mblSensorId)
            {
                SENSOR_ID_CODE sensorType = EnumUtil.SENSOR_ID_CODE_valueOfMBLSensor(mblSensorId);

                switch (sensorType)
                {
                    case SENSOR_ID_CODE.MBL_PRESSURE_032:
                        mParent.mEnabledChangeSensorInfos[index] = SENSOR_ID_CODE.MBL_PRESSURE_099;

                        if (mParent.mIsSensorChanged[index])
                        {
                            return SENSOR_ID_CODE.MBL_PRESSURE_099;
                        }
                        else
                        {
                            break;
                        }

                    default:
                        mParent.mEnabledChangeSensorInfos[index] = SENSOR_ID_CODE.SC_UNKNOWN;
                        mParent.mIsSensorChanged[index] = false;
                        break;
                }

                return sensorType;
            }

            /// <summary>
            /// Locks the parser instance, the same object readMeasureData locks. Only packets
            /// containing "E+" or "E-" are parsed: 4 values queue as 4 followed by the 4 values.
            /// Other packets, command replies included, are dropped while RUNNING, so acknowledged
            /// commands cannot complete in that state.
            /// </summary>
            private bool processPacket_Running(ByteBuffer buffer)
            {
                lock (this)
                {
                    string strCmd = System.Text.Encoding.UTF8.GetString(buffer.array(), buffer.position(), buffer.limit() - buffer.position());
                    Log.d(TAG, "@processPacket_Running // " + strCmd);

                    if (strCmd.Contains("E+") || strCmd.Contains("E-"))
                    {
                        int size = parseDataPacket(strCmd, mParsedMeasureValue);

                        if (0 < size)
                        {
                            mParent.mMeasureRawValuePool.push_back(size);
                            mParent.mMeasureRawValuePool.push_back(mParsedMeasureValue, 0, size);

                            Console.Write("mParsedMeasureValue : ");

                            // Prints all six slots of the reused buffer, including slots left over
                            // from an earlier, longer packet.
                            foreach (int value in mParsedMeasureValue)
                            {
                                Console.Write("{0}, ", value);
                            }

                            Console.WriteLine("");

                            return true;
                        }
                    }

                    return false;
                }
            }
        }
    }
}
