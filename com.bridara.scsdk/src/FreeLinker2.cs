/*
 * Drives a four-channel sensor hub over a connection wrapper. It opens the link and reports
 * connection state, polls which channels have a cable attached, recognises the sensor on each
 * channel, runs its initialisation, and queries and caches the firmware version. Most commands
 * follow one pattern: build an SMBLMessage, send it with writeCommandWaitAck on a dedicated
 * SyncObj, and retry while the status is still WAIT. Cable polling has a second, pipelined form
 * that sends a query without waiting and reads the ack of the previous call. The bitmask in
 * mCmdCheckCableConnect_Result ties cable polling to recognizeSensor, which reads the same bits to
 * decide which channels to clear.
 */
using System;
using System.Collections.Generic;
using com.bridara.common;

namespace com.bridara.scsdk
{
    /**
     * @brief 
     *  FreeLinker2 구현 클래스
     */
    public partial class FreeLinker2 : SMBLDevice
    {
        private const String TAG = "FreeLinker2";

        /// <summary>
        /// Compared only in getFirmwareVersion: a firmware value strictly greater than this sets
        /// mDeviceType to FreeLinker2.
        /// </summary>
        public const int FREE_LINKER2_VERSION_THRESHOLD = 400000000;
        /// <summary>
        /// Sizes every per-channel array in the constructor and bounds every channel loop. The
        /// reload paths in checkCableConnectStatusChanged and its async form return literal
        /// four-element arrays, so those must change together with this value.
        /// </summary>
        public const int MAX_CHANNEL = 4;
        /// <summary>
        /// Length of each channel's snapshot raw-value row and of mSensorMeasureValueRaw, and the
        /// first argument of the DataBlockPool.
        /// </summary>
        private const int MAX_UNIT_COUNT = 8;
        private const int MAX_MSG_QUE_SIZE = 262144;
        /// <summary>
        /// Attempt limit for waited commands. Each retry loop stops at the first status other than
        /// WAIT, so an error status is returned at once and is never retried.
        /// </summary>
        private const int RETRY_COUNT = 5;
        /// <summary>
        /// Serves two limits: consecutive async cable polls whose ack has not yet come back before
        /// the async check gives up with null, and write-and-verify attempts in
        /// reWriteKTypeIdFailSensor.
        /// </summary>
        private const int RETRY_COUNT_ON_MEASURE = 10;

        /// <summary>
        /// Every waited command in this class uses this timeout, including the connect,
        /// sensor-check and version queries, not only reads.
        /// </summary>
        private const int CMD_WAIT_READ_TIMEOUT_MS = 800;               //읽기 response 약 200~250
        private const int CMD_WAIT_WRITE_TIMEOUT_MS = 800;              //쓰기 response 약 200
        private const int CMD_WAIT_FIRMWARE_WRITE_TIMEOUT_MS = 2000;    //펌웨어 쓸 경우

        private const double SEC_TO_US = 1e6;

        public const int KD_I2C_SENSOR_KTYPE_BASE_ADDRESS = 0x00;
        public const int KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS = 0x71;
        public const int KD_I2C_SENSOR_KTYPE_ATMEL_ADDRESS = 0xf1;

        //Address Map of KType Block (param1 세부 조절 가능)
        private const int KTYPE_REGISTER_FACTORY_CALIB_TYPE = 0x13; //1011 Factory Calibration Type(SMBL_1010)
        private const int KTYPE_REGISTER_FACTORY_POINTS = 0x14;     //1012 Factory Calibration User Points(SMBL_1011)
        private const int KTYPE_REGISTER_FACTORY_ADC = 0x30;        //1013 Factory Calibration ADC Points(SMBL_1012)
        private const int KTYPE_REGISTER_USER_CALIB_TYPE = 0x43;    //1014 User Calibration Type(SMBL_1013)
        private const int KTYPE_REGISTER_USER_POINTS = 0x44;        //1015 User Calibration User Points(SMBL_1014)
        private const int KTYPE_REGISTER_USER_ADC = 0x60;           //1016 User Calibration ADC Points(SMBL_1015)

        //C TYPE EEPROM
        public const byte EEPROM_SIP_ADDRESS = 0x57;

        /// <summary>
        /// Used as a bit offset into the cable-status bitmask. Bit 0x10 + i (16 for channel 0, 19
        /// for channel 3) marks channel i as multisample ready.
        /// </summary>
        public const int MULTISAMPLING_BLOCK_NUM = 0x10;

        private const int FREELINKER2_FIRMWARE_BIN_WRITE_BLOCK_SIZE = 256;
        /// <summary>
        /// Starting value (-1, all bits set) for the battery fields. The first real battery reading
        /// therefore differs from the stored one unless it is also -1.
        /// </summary>
        private const int INT_FFFFFFFF = -1;

        public const double BAROMETER_DEFAULT_AP = 1013.25;

        /**
         * @interface Set Device Type (FreeLinker1 or FreeLinker2)
         */
        private DEVICE_TYPE mDeviceType;

        /**
         * @interface 컨테이너 SDK
         */
        private SMBLSDK mSDK;

        /// <summary>
        /// Listener count at the last battery notification. A change forces a resend, so newly
        /// added listeners receive the current battery state even when the battery itself has not
        /// changed.
        /// </summary>
        private int mLastDeviceStateListenerCount;

        /***
         * @breif 2013/09/06 new field
         */
        private SyncObj mWaitAckSyncObj;                                    //기본 동기화 객체   
        private SyncObj mWaitAckSyncObj_Write;
        private SyncObj mWaitAckSyncObj_Read;
        /// <summary>
        /// The async cable check reads its mFlag to learn whether the previous query's ack has
        /// arrived, and resets it to WAIT after sending each new query.
        /// </summary>
        private SyncObj mWaitAckSyncObj_CheckConnect;                       //예외처리 동기화 객체
        private SyncObj mWaitAckSyncObj_SensorCheck;                        //I2CSensor에서 사용하는 예외처리 객체
        private SyncObj mWaitAckSyncObj_FirmwareUpdate;                     //펌웨어 업데이트에서 사용하는 예외처리 객체
        private SyncObj mWaitAckSyncObj_SmartLinker2SensorSelect;           //SmartLinker2 센서 선택(핫스왑)
        private SyncObj mWaitAckSyncObj_FreeLinker2SetRange;                //SmartLinker2 Range Setting

        /// <summary>
        /// One array instance is returned to callers from every cable-status path. Each later call
        /// overwrites it in place, so callers must copy it to keep earlier results.
        /// </summary>
        private bool[] mChannelConnectChangeFlag;                           //PC앱 전달용 변화 정보

        /// <summary>
        /// A true entry makes recognizeSensor retry that channel even when the caller did not
        /// select it. It is cleared only after a successful recognise-and-init.
        /// </summary>
        private bool[] mSensorRecognizeFail;                                //센서 인식 실패 여부, 실패한 적이 있으면 센서검사 시도함.
        /// <summary>
        /// Per-channel scan hint for __recognizeSensor. Values 0 and 0xFF mean no hint; any other
        /// value moves the scan start to the first ScanList entry with that address.
        /// </summary>
        private byte[] mSensorDetectAddress;

        /// <summary>
        /// Set after the first successful synchronous cable query. Until then the async check falls
        /// back to the synchronous one, because no earlier query ack exists to read.
        /// </summary>
        private bool mCheckCableConnect_SuccessAtLeastOnce;
        /// <summary>
        /// Counts consecutive async polls that found the previous query still WAIT. It is reset to
        /// zero on an OK ack.
        /// </summary>
        private int mCheckCableConnec_Async_ErrorCount;

        private Region_InitSensor _InitSensor;
        public bool checkSumErrorDebugFlag;
        protected Region_Calibration _Calibration;
        private Region_ReadAndParse _readAndParse;
        protected OneShotReadDelegator mOneShotReadDelegator;
        protected OneShotWriteDelegator mOneShotWriteDelegator;
        private com.bridara.common.ByteBuffer mOneShotReadBuffer;

        private I2C_IoTimeEventDesc mCmdMeasureStart_I2CDesc;

        /// <summary>
        /// Recognised sensor for each channel, or null when the channel is empty or recognition or
        /// init failed. recognizeSensor copies it out to callers.
        /// </summary>
        private SensorDInfoImpl[] mSensorInfo;

        private int mBatteryFlag = INT_FFFFFFFF;
        private int mLastBatteryRemain = INT_FFFFFFFF;

        /**
         * @breif 2014/08/22 측정 데이터 처리 방식 개선
         */
        private DataBlockPool mDataBlockPool;

        private float mSnapshotInterval;
        private double mMeasureIntervalSec = 0.2; //FreeLinker2_V3/SmartLinker2RecvTask 참고

        private long mMeasureTimeSec;
        private int[] mMeasuredDataCounts;
        private int[][] mSensorSnapshotValueRaw;
        private int[] mSensorMeasureValueRaw;

        /**
         * @breif Firmware Update시 확인한 Firmware Version
         */
        public int mFirmwareSideFlag;                                       // Side 1 Flag (SideFlag: 무조건 ASCII 값 69: 45, 70: 46)
        public int mFirmwareVersionIdx;                                     // Major/Minor Version Index
        /// <summary>
        /// Null until a version query succeeds and again after a failed one; getFirmwareVersion
        /// sends the query only while it is null. getFirmwareVersionText casts it directly, so it
        /// needs a prior successful getFirmwareVersion, because casting a null int? throws
        /// InvalidOperationException.
        /// </summary>
        private int? mFirmwareDate;                                         // Date Version Index

        /// <summary>
        /// Latest cable-status bitmask: bits 0 to 3 mean a cable is connected on channels 0 to 3,
        /// and bits 16 to 19 mean the matching channel is multisample ready.
        /// </summary>
        private int mCmdCheckCableConnect_Result = 0;
        /// <summary>
        /// Bitmask from the previous processCableConnectStatusAck call. It is compared bit by bit
        /// with the current mask to detect connects and disconnects.
        /// </summary>
        private int mCmdCheckCableConnect_ResultOld = 0;

        private BatteryState mLastBatteryState;

        private DateTime mMeasureStartTime;
        /// <summary>
        /// Per-channel range setting. The constructor fills it with 1 for every channel.
        /// </summary>
        private int[] mSensorRange;

        /**
         * @breif 2014/11/20 Device Hot swap 처리 변수 (고급)
         */
        private SENSOR_ID_CODE[] mEnabledChangeSensorInfos;
        private bool[] mIsSensorChanged;
        /// <summary>
        /// When true, the next cable-status check skips the device query, reports all four channels
        /// as changed so sensors are recognised again, and clears this flag.
        /// </summary>
        private bool mNeedSensorReLoad;

        /// <summary>
        /// Only builds objects and per-channel state; no device I/O happens here. The SyncObj names
        /// are labels passed to each object.
        /// </summary>
        public FreeLinker2(SMBLSDK sdk, ConnectionWrapper[] connWrapper): base(connWrapper)
        {
            mDeviceType = DEVICE_TYPE.FreeLinker2;
            mSDK = sdk;

            mLastDeviceStateListenerCount = 0;

            /***
             * @breif 2013/09/06 new code
             */
            mWaitAckSyncObj = new SyncObj("Basic Sync Obj");
            mWaitAckSyncObj_Write = new SyncObj("Simple Write Sync Obj");
            mWaitAckSyncObj_Read = new SyncObj("Simple Read Sync Obj");
            mWaitAckSyncObj_CheckConnect = new SyncObj("Check Connect Sync Obj");
            mWaitAckSyncObj_SensorCheck = new SyncObj("Sensor Check Data Sync Obj");
            mWaitAckSyncObj_FirmwareUpdate = new SyncObj("Firmware Update Sync Obj");
            mWaitAckSyncObj_SmartLinker2SensorSelect = new SyncObj("SmartLinker2 Sensor Select Sync Obj");
            mWaitAckSyncObj_FreeLinker2SetRange = new SyncObj("FreeLinker2 set Range Obj");
            // The channel arrays start all false, and mSensorDetectAddress starts at 0, which
            // __recognizeSensor treats as no scan hint.
            mChannelConnectChangeFlag = new bool[MAX_CHANNEL];
            mSensorRecognizeFail = new bool[MAX_CHANNEL];
            mSensorDetectAddress = new byte[MAX_CHANNEL];

            /**
            * @breif Sensor Initial Region
            */
            _InitSensor = new Region_InitSensor(this);

            /**
             * @breif Calibration Parameters
             */
            _Calibration = new Region_Calibration(this);

            /**
             * @breif General I2C & UART Read Parse Region (CMD) Only
             */
            _readAndParse = new Region_ReadAndParse(this);

            mOneShotReadDelegator = new OneShotReadDelegator(this);
            mOneShotWriteDelegator = new OneShotWriteDelegator(this);
            mOneShotReadBuffer = com.bridara.common.ByteBuffer.allocate(128);

            /**
             * @breif Measure for I2C
             */
            mCmdMeasureStart_I2CDesc = new I2C_IoTimeEventDesc();

            /**
             * @breif 2014/8/21 추가 Field
             */
            mSensorInfo = new SensorDInfoImpl[MAX_CHANNEL];
            // Called with MAX_UNIT_COUNT and 1024.
            mDataBlockPool = new DataBlockPool(MAX_UNIT_COUNT, 1024);
            mMeasuredDataCounts = new int[MAX_CHANNEL];
            mSensorSnapshotValueRaw = new int[MAX_CHANNEL][];
            // Each channel gets its own MAX_UNIT_COUNT-long row, so snapshot values of different
            // channels do not share storage.
            for (int i = 0; i < MAX_CHANNEL; i++)
            {
                mSensorSnapshotValueRaw[i] = new int[MAX_UNIT_COUNT];
            }
            mSensorMeasureValueRaw = new int[MAX_UNIT_COUNT];

            /**
             * @breif 2014/09/10 Sensor Range Feature
             */
            mSensorRange = new int[MAX_CHANNEL];
            com.bridara.common.ArrayUtil.fill(mSensorRange, 1);

            /**
             * @breif 2014/11/20 변경 센서 관련
             */
            mEnabledChangeSensorInfos = new SENSOR_ID_CODE[MAX_CHANNEL];
            // SC_UNKNOWN marks a channel with no pending sensor change.
            com.bridara.common.ArrayUtil.fill(mEnabledChangeSensorInfos, SENSOR_ID_CODE.SC_UNKNOWN);
            mIsSensorChanged = new bool[MAX_CHANNEL];
        }

        /**
         * @breif 
         *  연결 성공시 FreeLinker2에 필요한 초기화 작업을 수행합니다.
         */
        public override int connect()
        {
            // Opens the connection only if it is not already open. A nonzero open result is
            // returned unchanged and no handler is attached in that case.
            if (!mConnection.isOpen())
            {
                int result = mConnection.open();
                if (result != 0)
                {
                    return result;
                }
            }

            /**
             * @breif 이벤트 핸들러 등록
             */
            mConnection.DataReceived += onConnectionWrapper_DataReceived;
            // Set to false together with the DataReceived subscription above, so incoming data is
            // handled through onConnectionWrapper_DataReceived.
            mConnection.UseReadMethod = false;

            /**
             * @breif 초기화
             */
            mDeviceState = DeviceState.CONNECTED;

            return 0;
        }
        public override void preprocessDisconnect()
        {
            // Only changes the state to CLOSING; the connection stays open until disConnect is
            // called.
            mDeviceState = DeviceState.CLOSING;
        }

        public override void disConnect()
        {
            // Only closes the connection; the device state and the DataReceived subscription are
            // left as they are.
            mConnection.close();
        }

        public override CommandStatus checkDeviceType() 
        {
            // Always reports OK without sending anything to the device.
            return CommandStatus.OK;
        }

        public override CommandStatus checkDeviceConnect()
        {
            // The connect query carries no payload. Up to RETRY_COUNT attempts are made, each
            // waiting CMD_WAIT_READ_TIMEOUT_MS, and the last status is returned, so persistent
            // silence yields WAIT.
            SMBLMessage pkt = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_CONNECT_QUERY, null, 0, 0);
            CommandStatus cmdStatus = CommandStatus.WAIT;
            for (int i = 0; i < RETRY_COUNT; i++)
            {
                cmdStatus = writeCommandWaitAck(pkt, mWaitAckSyncObj, CMD_WAIT_READ_TIMEOUT_MS);
                if (CommandStatus.WAIT != cmdStatus) break;
            }
            return cmdStatus;
        }

        public override bool[] checkCableConnectStatusChanged()
        {
            if (mNeedSensorReLoad)
            {
                mNeedSensorReLoad = false;
                // The reload request takes precedence over a real query, and the flag is cleared
                // so only one call reports the forced change.
                return new bool[] { true, true, true, true };
            }

            SMBLMessage pkt = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_SENSOR_CONNECT_STATUS_QUERY, null, 0, 0);
            CommandStatus cmdStatus = CommandStatus.WAIT;
            for (int i = 0; i < RETRY_COUNT; i++)
            {
                // Waits on the dedicated check-connect SyncObj; the async form reads the same
                // object's flag.
                cmdStatus = writeCommandWaitAck(pkt, mWaitAckSyncObj_CheckConnect, CMD_WAIT_READ_TIMEOUT_MS);
                if (CommandStatus.WAIT != cmdStatus) break;
            }

            if (CommandStatus.OK != cmdStatus)
            {
                // Null means the device never gave an OK ack; the stored bitmasks are left
                // untouched.
                return null;
            }
            else
            {
                // Once set, later async calls use the pipelined path instead of this blocking one.
                mCheckCableConnect_SuccessAtLeastOnce = true;
                return processCableConnectStatusAck();
            }
        }

        /// <summary>
        /// Pipelined poll: each call sends a new status query without waiting and interprets the
        /// ack of the query sent by the previous call. For example, on call N the flag shows OK
        /// from call N-1's query, so the stored bitmask is processed and a fresh query goes out for
        /// call N+1.
        /// </summary>
        public override bool[] checkCableConnectStatusChanged_Async()
        {
            if (mNeedSensorReLoad)
            {
                mNeedSensorReLoad = false;
                return new bool[] { true, true, true, true };
            }

            if (!mCheckCableConnect_SuccessAtLeastOnce)
            {
                return checkCableConnectStatusChanged();
            }

            // The flag is read before the new query is sent. It therefore still holds the outcome
            // of the previous query.
            CommandStatus prevCommandStatus = mWaitAckSyncObj_CheckConnect.mFlag;
            if (CommandStatus.WAIT == prevCommandStatus)
            {
                ++mCheckCableConnec_Async_ErrorCount;
                Log.d(TAG, string.Format("checkCableConnectStatusChanged_Async Timeout {0} times!!!\nWaitTime = {1} ms", mCheckCableConnec_Async_ErrorCount, mWaitAckSyncObj_CheckConnect.getWaitTime()));
                // On the tenth consecutive poll without an ack (RETRY_COUNT_ON_MEASURE), null is
                // returned and no further query is sent. Below that limit a new query is still
                // sent.
                if (RETRY_COUNT_ON_MEASURE <= mCheckCableConnec_Async_ErrorCount)
                {
                    return null;
                }
            }
            else if (CommandStatus.OK == prevCommandStatus)
            {
                mCheckCableConnec_Async_ErrorCount = 0;
            }
            else
            {
                // Any flag other than WAIT or OK ends the poll with null, without sending a new
                // query.
                Log.e(TAG, "##### Internal Error - codeid6 #####");
                return null;
            }

            SMBLMessage.Cmd cmd = SMBLMessage.Cmd.MTSYNC_CMD_SENSOR_CONNECT_STATUS_QUERY;

            SMBLMessage pkt = SMBLMessage.createMessage(cmd, null, 0, 0);
            writeCommand(pkt);

            lock (mWaitAckSyncObj_CheckConnect)
            {
                // Marks the freshly sent query as pending. The next call can then tell whether its
                // ack came back in between.
                mWaitAckSyncObj_CheckConnect.resetFlag(cmd, CommandStatus.WAIT);
            }

            if (CommandStatus.OK == prevCommandStatus)
            {
                return processCableConnectStatusAck();
            }
            else
            {
                // After a missed ack, no channel is reported as changed, and the old bitmask is
                // left as it was for the next successful poll.
                ArrayUtil.fill(mChannelConnectChangeFlag, false);
                return mChannelConnectChangeFlag;
            }
        }

        /// <summary>
        /// First pushes battery changes to listeners, then converts the current and previous
        /// bitmasks into per-channel change flags, and finally stores the current mask as the new
        /// old one. Both sync and async paths call it only after an OK ack.
        /// </summary>
        private bool[] processCableConnectStatusAck()
        {
            /**
             * @breif 배터리 정보의 변화 감지
             */
            List<DeviceStateListener> clonedListenerSet = mSDK.getDeviceStateListenerClone();
            // Without listeners, battery state is not read at all and the count is reset to 0.
            // When listeners appear later, the count mismatch forces a notification.
            if (0 < clonedListenerSet.Count)
            {
                BatteryState currentBatteryState = getBatteryState();
                int currentBatteryRemain = getBatteryRemains();
                // Listeners are notified when battery state, battery remaining or the listener
                // count differs from the last notification. The stored values are updated only
                // after every listener has been called.
                if (mLastBatteryState != currentBatteryState ||
                    mLastBatteryRemain != currentBatteryRemain ||
                    mLastDeviceStateListenerCount != clonedListenerSet.Count)
                {
                    foreach (DeviceStateListener deviceStateListener in clonedListenerSet)
                    {
                        deviceStateListener.onBatteryStateChanged(currentBatteryState, currentBatteryRemain);
                    }
                    mLastBatteryState = currentBatteryState;
                    mLastBatteryRemain = currentBatteryRemain;
                    mLastDeviceStateListenerCount = clonedListenerSet.Count;
                }
            }
            else
            {
                mLastDeviceStateListenerCount = 0;
            }

            /**
             * @breif 케이블 연결 상태 변화 비트맵 설정
             */
            for (int i = 0; i < MAX_CHANNEL; ++i)
            {
                bool isChannelCableConnect = (((mCmdCheckCableConnect_Result >> i) & 1) == 1);
                bool multiSampleReady = (((mCmdCheckCableConnect_Result >> (MULTISAMPLING_BLOCK_NUM + i)) & 1) == 1);
                bool isOldChannelCableConnect = (((mCmdCheckCableConnect_ResultOld >> i) & 1) == 1);
                // A channel counts as changed when its cable bit flipped or its multisample-ready
                // bit is clear. Example: current 0x000F0003 and old 0x00000001 give channel 0
                // false, channel 1 true (newly connected), and channels 2 and 3 false, since their
                // ready bits 18 and 19 are set.
                if (isChannelCableConnect != isOldChannelCableConnect || !multiSampleReady)
                {
                    mChannelConnectChangeFlag[i] = true;
                    continue;
                }
                mChannelConnectChangeFlag[i] = false;
            }
            // Updating the old mask here means each connect or disconnect edge is reported by only
            // one call.
            mCmdCheckCableConnect_ResultOld = mCmdCheckCableConnect_Result;

            return mChannelConnectChangeFlag;
        }

        /// <summary>
        /// Walks every channel, but handles only selected channels and channels that failed before.
        /// It reads cable bits from the last cable-status bitmask, so a cable-status check must run
        /// first for current data. The method always returns true; per-channel results are in
        /// recognizedSensors, with null for no sensor.
        /// </summary>
        internal override bool recognizeSensor(bool[] channelSelect, SensorDInfoImpl[] recognizedSensors)
        {
            for (int i = 0; i < MAX_CHANNEL; ++i)
            {
                if (!channelSelect[i] && !mSensorRecognizeFail[i])
                {
                    continue;
                }

                //채널 상태 읽기
                bool isChannelCableConnect = (((mCmdCheckCableConnect_Result >> i) & 1) == 1);
                // A channel without a cable is cleared but not marked as failed, so it is not
                // retried until it is selected again.
                if (!isChannelCableConnect)
                {
                    Log.d("!!!!!!!!!!", "@recognizeSensor // Channel Clear // Ch = " + (i+1));
                    mSensorInfo[i] = null;
                    continue;
                }

                //센서인식 및 초기화
                bool isOk = false;
                bool KTypeIdZero = false;
                // Recognition and init must both succeed before a channel keeps its sensor; a
                // sensor that is recognised but fails init is treated as a failure.
                ScSensorInfo dinfo = __recognizeSensor(i, ref KTypeIdZero);
                if (dinfo != null)
                {
                    SensorDInfoImpl sensorInfo = new SensorDInfoImpl(dinfo, i, KTypeIdZero);
                    isOk = initSensor(i, sensorInfo);
                    if (isOk)
                    {
                        mSensorInfo[i] = sensorInfo;
                        mSensorRecognizeFail[i] = false;
                    }
                }
                if (!isOk)
                {
                    Log.e("!!!!!!!!!!", "@recognizeSensor // Channel Clear // Ch = " + (i + 1));
                    mSensorInfo[i] = null;
                    // Failed channels are retried on every later call, even when they are not
                    // selected.
                    mSensorRecognizeFail[i] = true;   //다음번에 다시 시도
                }
            }
            // Copies all four entries, including unchanged ones, so recognizedSensors must have at
            // least MAX_CHANNEL elements.
            System.Array.Copy(mSensorInfo, 0, recognizedSensors, 0, MAX_CHANNEL);
            return true;
        }

        /// <summary>
        /// Scans the SDK's shared scan list from a hint position to its end. It reads a 4-byte
        /// identity value from the sensor and returns the sensor info of the first detect range
        /// that holds it. When nothing matches, the result is null.
        /// </summary>
        private ScSensorInfo __recognizeSensor(int channel, ref bool KTypeIdZero)
        {
            ScSensorInformations localAcess = SMBLSDK.getInstance().mSensorInfos;

            List<ScScanInfo> ScanList = localAcess.ScanList;
            int ScanCount = ScanList.Count;
            int ScanStartIndex = 0;
            // With a usable hint, scanning starts at the first entry whose address matches it, and
            // earlier entries are skipped. When no entry matches, the scan starts from 0 again.
            if (0 != mSensorDetectAddress[channel] && 0xFF != mSensorDetectAddress[channel])
            {
                ScanStartIndex = 0;
                for (; ScanStartIndex < ScanCount; ++ScanStartIndex)
                {
                    ScScanInfo tmpScanInfo = localAcess.ScanList[ScanStartIndex];
                    if ((byte)tmpScanInfo.nsccAddress == mSensorDetectAddress[channel])
                    {
                        break;
                    }
                }
                if (ScanStartIndex >= ScanCount)
                {
                    ScanStartIndex = 0;
                }
            }

            // A single 32-byte buffer is reused for every entry; only its first four bytes are
            // read back.
            byte[] rBuffer = new byte[32];
            for (int scan_i = ScanStartIndex; scan_i < ScanCount; ++scan_i)
            {
                ScScanInfo scanInfo = localAcess.ScanList[scan_i];

                // Cleared for each entry before any read, so a value from an earlier entry never
                // carries over.
                KTypeIdZero = false;
                Log.d("jdoe", "scan index+++==" + scan_i + " nsccAddress=" + scanInfo.nsccAddress.ToString("X"));
                Log.d("SK", "ScanSensor // " + scanInfo.type);

                bool isScanSuccess = false;
                long tmpr = 0;

                // A read is attempted only on a FreeLinker2 device and only for entries with
                // address 0x22. Any other entry leaves isScanSuccess false and is skipped.
                if (mDeviceType == DEVICE_TYPE.FreeLinker2)
                {
                    if (scanInfo.nsccAddress == 0x22)
                    {
                        isScanSuccess = mOneShotReadDelegator._readCompactAddress_32Byte(channel, (byte)scanInfo.nsccAddress, (byte)scanInfo.nsccWordAddress, 4, rBuffer);
                        if (isScanSuccess)
                        {
                            // Turns the first four bytes into an unsigned 32-bit value held in a
                            // long, so large values stay non-negative when compared with the
                            // ranges.
                            tmpr = ByteUtil.castByteArray_To_Uint32(rBuffer, 0, true);
                        }
                    }
                }

                if (isScanSuccess)
                {
                    for (int x = 0; x < scanInfo.DetectList.Count; x++)
                    {
                        ScanDetectValue DVinfo = scanInfo.DetectList[x];
                        // Both bounds are inclusive, and the first matching range in DetectList
                        // wins. A value that matches no range lets the scan go on to the next
                        // entry.
                        if (DVinfo.nminV <= tmpr && tmpr <= DVinfo.nmaxV)
                        {
                            Log.i(TAG, "@recognize // sensor info ready uid=" + DVinfo.sensorID);
                            Log.i(TAG, "@recognize // sensor detect ch=" + channel + " uid=" + DVinfo.sensorID + ",readdata= 0x" + tmpr.ToString("X"));
                            return DVinfo.sensorInfo;
                        }
                        else
                        {
                            Log.d(TAG, "@recognize // sensor detect not match ch=" + channel + ",readdata=" + tmpr.ToString("X") + ",dvinfo.nminV=" + DVinfo.nminV.ToString("X") + ",dvinfo.nmaxV=" + DVinfo.nmaxV.ToString("X"));
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Sensor-specific init runs only after any pending K-type ID rewrite has succeeded. A
        /// second EEPROM stage then runs depending on the sensor's static SCC access type. Any
        /// failing step returns false, and recognizeSensor then clears the channel and marks it
        /// failed.
        /// </summary>
        private bool initSensor(int channel, SensorDInfoImpl sensorInfo)
        {
            if (!reWriteKTypeIdFailSensor(channel, sensorInfo))
            {
                return false;
            }

            Log.d(TAG, "@InitSensor // channel= " + channel + ",uid=" + sensorInfo.getSensorId().ToString());
            switch (sensorInfo.getSensorId())
            {
                case SENSOR_ID_CODE.SMBL_TRIAXIALACCELERATION:
                    if (!_InitSensor._TriaxialAcceleration(channel, sensorInfo))
                    {
                        return false;
                    }
                    break;
                case SENSOR_ID_CODE.SMBL_KTYPE_HUMIDITY:        // SMBL_KTYPE_SOIL_HUMIDITY
                case SENSOR_ID_CODE.SMBL_KTYPE_PHELECTRODE:
                case SENSOR_ID_CODE.SMBL_KTYPE_MOTION:
                case SENSOR_ID_CODE.SMBL_KTYPE_MAGNETICFIELD:
                case SENSOR_ID_CODE.SMBL_KTYPE_KTEMPERATURE:
                case SENSOR_ID_CODE.SMBL_KTYPE_PRESSURE_TYPEA:
                case SENSOR_ID_CODE.SMBL_KTYPE_PRESSURE_TYPEB:
                case SENSOR_ID_CODE.SMBL_KTYPE_VOLTAGE:
                case SENSOR_ID_CODE.SMBL_KTYPE_CURRENT:
                case SENSOR_ID_CODE.SMBL_KTYPE_O2:              // SMBL_KTYPE_DO_GAS
                case SENSOR_ID_CODE.SMBL_KTYPE_CO2:
                case SENSOR_ID_CODE.SMBL_KTYPE_RADIATION:
                case SENSOR_ID_CODE.SMBL_KTYPE_GALVANOMETER:
                case SENSOR_ID_CODE.SMBL_KTYPE_CONDUCTIVITY:
                case SENSOR_ID_CODE.SMBL_KTYPE_SALINITY:
                case SENSOR_ID_CODE.SMBL_KTYPE_SALINITY_TYPE_B:
                case SENSOR_ID_CODE.SMBL_KTYPE_ORP:
                case SENSOR_ID_CODE.SMBL_KTYPE_HGH:
                case SENSOR_ID_CODE.SMBL_KTYPE_SOUND:
                case SENSOR_ID_CODE.SMBL_KTYPE_STETHOSCOPE:
                case SENSOR_ID_CODE.SMBL_KTYPE_DO:              // SMBL_KTYPE_DO_LIQUID
                case SENSOR_ID_CODE.SMBL_KTYPE_DUST:
                case SENSOR_ID_CODE.SMBL_KTYPE_FLOW:
                case SENSOR_ID_CODE.SMBL_KTYPE_GAS_VOLUMN:
                case SENSOR_ID_CODE.SMBL_KTYPE_SOUNDLEVEL:
                case SENSOR_ID_CODE.SMBL_KTYPE_WHEATHER_RAINGAUGE:
                case SENSOR_ID_CODE.SMBL_KTYPE_WIND_VANE:
                case SENSOR_ID_CODE.SMBL_KTYPE_WIND_SPEED:
                    // All K-type sensors listed above share the same generic K-type init.
                    if (!_InitSensor._KType(channel, sensorInfo))
                    {
                        return false;
                    }
                    break;
                case SENSOR_ID_CODE.SMBL_LIGHT_EEPROM:  //Eeprom Type Light - 0x23
                case SENSOR_ID_CODE.SMBL_LIGHT:         //Register Type Light - 0x46
                    if (!_InitSensor._Light0x23(channel, sensorInfo))
                    {
                        return false;
                    }
                    break;
                case SENSOR_ID_CODE.SMBL_BAROMETER:
                    if (!_InitSensor._Barometer0x77(channel, sensorInfo))
                    {
                        return false;
                    }
                    break;
                // The weather sensor needs its own init followed by the generic K-type init, and
                // both must succeed.
                case SENSOR_ID_CODE.SMBL_KTYPE_WEATHER:
                    if (!_InitSensor._Weather(channel, sensorInfo))
                    {
                        return false;
                    }
                    if (!_InitSensor._KType(channel, sensorInfo))
                    {
                        return false;
                    }
                    break;
                case SENSOR_ID_CODE.SMBL_COLOR:
                    if (!_InitSensor._Color0x39(channel, sensorInfo))
                    {
                        return false;
                    }
                    break;
                case SENSOR_ID_CODE.SMBL_SMARTTEMPERATURE:
                    if (!_InitSensor._SmartTemperature0x18(channel, sensorInfo))
                    {
                        return false;
                    }
                    break;
                case SENSOR_ID_CODE.SMBL_PHOTOGATE_DIGITAL:
                    if (!_InitSensor._PhotogateDigital0x1e(channel, sensorInfo))
                    {
                        return false;
                    }
                    break;
                case SENSOR_ID_CODE.SMBL_AIRTEMPERATURE:
                    if (!_InitSensor._AirTemperature0x4D(channel, sensorInfo))
                    {
                        return false;
                    }
                    break;
                case SENSOR_ID_CODE.SMBL_UVINDEX_INNER:
                    // UV index and heart rate share one init routine; the boolean selects UV index
                    // (true) or heart rate (false).
                    if (!_InitSensor._HeartRateInner(channel, sensorInfo, true))
                    {
                        return false;
                    }
                    break;
                case SENSOR_ID_CODE.SMBL_HERTRATE_INNER:
                    if (!_InitSensor._HeartRateInner(channel, sensorInfo, false))
                    {
                        return false;
                    }
                    break;
                case SENSOR_ID_CODE.SMBL_LIGHT_INNER:
                    if (!_InitSensor._LightInner(channel, sensorInfo))
                    {
                        return false;
                    }
                    break;
                case SENSOR_ID_CODE.SMBL_GEOMEGNETIC_INNER:
                    if (!_InitSensor._GeomagnecticInner(channel, sensorInfo))
                    {
                        return false;
                    }
                    break;
                case SENSOR_ID_CODE.SMBL_GEOMEGNETIC_3110_INNER:
                    if (!_InitSensor._Geomagnectic_Mag3110_Inner(channel, sensorInfo))
                    {
                        return false;
                    }
                    break;
                case SENSOR_ID_CODE.SMBL_CTYPE_SOIL_MOISTURE:
                    if (!_InitSensor._SoilMoisture(channel, sensorInfo))
                    {
                        return false;
                    }
                    break;
                case SENSOR_ID_CODE.SMBL_AIRTEMPERATURE_INNER:
                case SENSOR_ID_CODE.SMBL_HUMIDITY_INNER:
                case SENSOR_ID_CODE.SMBL_GPS_TYPE_A:
                case SENSOR_ID_CODE.SMBL_GPS_TYPE_B:
                // These IDs and any unlisted ID need no sensor-specific init, but they still go
                // through the EEPROM stage below.
                default:
                    break;
            }
            Log.d(TAG, "@InitSensor // nsensorType= " + sensorInfo.getStaticStatus().SCCAccess.nsensorType);
            // C and Z EEPROM types each read calibration data and then post-process it; the
            // post-processing result is not checked. Other sensor types skip this stage.
            if (sensorInfo.getStaticStatus().SCCAccess.nsensorType == SENSOR_TYPE.C_EEPROM_TYPE)
            {
                bool eepromInitOk = _InitSensor._CTypeEEPROM(channel, sensorInfo);
                if (!eepromInitOk)
                {
                    return false;
                }
                _InitSensor._CTypeEEPROM_Process_After_CalibrationInfo_Read(sensorInfo);
            }
            else if (sensorInfo.getStaticStatus().SCCAccess.nsensorType == SENSOR_TYPE.Z_EEPROM_TYPE)
            {
                bool eepromInitOk = _InitSensor._ZTypeEEPROM(channel, sensorInfo);
                if (!eepromInitOk)
                {
                    return false;
                }
                _InitSensor._ZTypeEEPROM_Process_After_CalibrationInfo_Read(sensorInfo);
            }
            return true;
        }

        /// <summary>
        /// Does nothing unless the sensor is flagged for a K-type ID rewrite. It then makes up to
        /// RETRY_COUNT_ON_MEASURE (10) attempts: write the ID, wait 100 ms, and read it back. A
        /// matching read-back clears the flag and returns true; otherwise false is returned.
        /// </summary>
        private bool reWriteKTypeIdFailSensor(int channel, SensorDInfoImpl sensorInfo)
        {
            if (sensorInfo.mNeedReWriteKTypeId)
            {
                int desiredSensorId = getSensorId(sensorInfo);
                // A sensor with no K-type ID mapping cannot be rewritten and fails init.
                if (-1 == desiredSensorId)
                {
                    Log.e(TAG, "Invalid Sensor ID!");
                    return false;
                }

                for (int i = 0; i < RETRY_COUNT_ON_MEASURE; i++)
                {
                    Log.d(TAG, "Try K-Type Sensor Id ReWrite = " + sensorInfo.getSensorId().ToString());
                    bool isOk = mOneShotWriteDelegator.writeKType_UniqueID(channel, desiredSensorId, -1);
                    if (isOk)
                    {
                        // The pause comes before the verifying read. A failed write skips both the
                        // pause and the read and goes straight to the next attempt.
                        System.Threading.Thread.Sleep(100);
                        {
                            int verify = mOneShotReadDelegator.readKTypeSensorId(channel);
                            if (desiredSensorId == verify)
                            {
                                sensorInfo.mNeedReWriteKTypeId = false;
                                Log.i(TAG, "Try K-Type Sensor Id ReWrite Success");
                                return true;
                            }
                        }
                    }
                }
                Log.e(TAG, "Sensor Id ReWrite try failed");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Maps a sensor ID to the K-type ID written to the device. Some names differ between the
        /// two enums, such as VOLTAGE to VOLTMETER, CURRENT to AMMETER, DO to DO_LIQUID, and
        /// SALINITY to SALINITY_TYPE_A. Unlisted IDs, including some K-type sensors handled by
        /// initSensor such as SMBL_KTYPE_HUMIDITY, return -1.
        /// </summary>
        private int getSensorId(SensorDInfoImpl sensorInfo)
        {
            switch (sensorInfo.getSensorId())
            {
            case SENSOR_ID_CODE.SMBL_KTYPE_PHELECTRODE:
                return (int)I2C_SENSOR_KTYPE_ID.SMBL_KTYPE_PHELECTRODE;
            case SENSOR_ID_CODE.SMBL_KTYPE_O2:
                return (int)I2C_SENSOR_KTYPE_ID.SMBL_KTYPE_O2;
            case SENSOR_ID_CODE.SMBL_KTYPE_CONDUCTIVITY:
                return (int)I2C_SENSOR_KTYPE_ID.SMBL_KTYPE_CONDUCTIVITY;
            case SENSOR_ID_CODE.SMBL_KTYPE_SALINITY:
                return (int)I2C_SENSOR_KTYPE_ID.SMBL_KTYPE_SALINITY_TYPE_A;
            case SENSOR_ID_CODE.SMBL_KTYPE_SALINITY_TYPE_B:
                return (int)I2C_SENSOR_KTYPE_ID.SMBL_KTYPE_SALINITY_TYPE_B;
            case SENSOR_ID_CODE.SMBL_KTYPE_ORP:
                return (int)I2C_SENSOR_KTYPE_ID.SMBL_KTYPE_ORP;
            case SENSOR_ID_CODE.SMBL_KTYPE_DO:
                return (int)I2C_SENSOR_KTYPE_ID.SMBL_KTYPE_DO_LIQUID;
            case SENSOR_ID_CODE.SMBL_KTYPE_MOTION:
                return (int)I2C_SENSOR_KTYPE_ID.SMBL_KTYPE_MOTION;
            case SENSOR_ID_CODE.SMBL_KTYPE_MAGNETICFIELD:
                return (int)I2C_SENSOR_KTYPE_ID.SMBL_KTYPE_MAGNETICFIELD;
            case SENSOR_ID_CODE.SMBL_KTYPE_KTEMPERATURE:
                return (int)I2C_SENSOR_KTYPE_ID.SMBL_KTYPE_KTEMPERATURE;
            case SENSOR_ID_CODE.SMBL_KTYPE_VOLTAGE:
                return (int)I2C_SENSOR_KTYPE_ID.SMBL_KTYPE_VOLTMETER;
            case SENSOR_ID_CODE.SMBL_KTYPE_CURRENT:
                return (int)I2C_SENSOR_KTYPE_ID.SMBL_KTYPE_AMMETER;
            case SENSOR_ID_CODE.SMBL_KTYPE_GALVANOMETER:
                return (int)I2C_SENSOR_KTYPE_ID.SMBL_KTYPE_GALVANOMETER;
            case SENSOR_ID_CODE.SMBL_KTYPE_SOUNDLEVEL:
                return (int)I2C_SENSOR_KTYPE_ID.SMBL_KTYPE_SOUND_LEVEL;
            default:
                return -1;
            }
        }

        /// <summary>
        /// Returns -1 for a channel with no recognised sensor, otherwise the K-type ID mapping for
        /// that channel's sensor.
        /// </summary>
        private int getSensorId(int channel)
        {
            if (null != mSensorInfo[channel])
            {
                return getSensorId(mSensorInfo[channel]);
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Sends the device a plug-check descriptor with one status per channel and one slave
        /// address per scan-list entry. It retries while the status is WAIT and returns true only
        /// on an OK ack.
        /// </summary>
        public override bool checkSensorConnectStatus()
        {
            Log.d(TAG, "@checkSensorConnectStatus");

            ScSensorInformations localAccess = SMBLSDK.getInstance().mSensorInfos;
            I2C_PlugCheckSimpleDesc _SCheckData = new I2C_PlugCheckSimpleDesc();

            _SCheckData.Max_addr_count = localAccess.ScanList.Count;

            int i;
            for (i = 0; i < MAX_CHANNEL; ++i)
            {
                // Each channel is reported as cable, another sensor, or not connected, based only
                // on what mSensorInfo currently holds.
                if (null != mSensorInfo[i])
                {
                    if (SENSOR_ID_CODE.SC_CABLE == mSensorInfo[i].getSensorId())
                    {
                        _SCheckData.IsCable[i] = (byte)I2C_SENSOR_CHECKED_STATUS.kSENSOR_IS_CABLE;
                    }
                    else
                    {
                        _SCheckData.IsCable[i] = (byte)I2C_SENSOR_CHECKED_STATUS.kSENSOR_IS_OTHER;
                    }
                }
                else
                {
                    _SCheckData.IsCable[i] = (byte)I2C_SENSOR_CHECKED_STATUS.kSENSOR_NOT_CONNECTED;
                }
            }

            // Addresses are copied in scan-list order and cut to a byte, matching the byte cast
            // used in __recognizeSensor.
            for (i = 0; i < _SCheckData.Max_addr_count; ++i)
            {
                ScScanInfo scanInfo = localAccess.ScanList[i];
                _SCheckData.SlaveAddr[i] = (byte)scanInfo.nsccAddress;
            }

            byte[] _Buff = _SCheckData.serializeData();
            SMBLMessage  cmdPkt = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_SET_SENSORCHECKDATA_SIMPLE_QUERY, _Buff, 0, _Buff.Length);
            CommandStatus cmdStatus = CommandStatus.WAIT;
            for (int i_retry = 0; i_retry < RETRY_COUNT; ++i_retry)
            {
                Log.d("jdoe", "sdk SetI2cSensorCheckData ="+ _SCheckData.Max_addr_count);
                cmdStatus = this.writeCommandWaitAck(cmdPkt, mWaitAckSyncObj_SensorCheck, CMD_WAIT_READ_TIMEOUT_MS);

                if (CommandStatus.WAIT != cmdStatus)
                    break;
            }
            if (CommandStatus.OK == cmdStatus)
            {
                return true;
            }
            else
            {
                Log.d("jdoe", "HBL_Set_I2C_CheckData error,...==");
                return false;
            }
        }

        /*******  Copy from SmartLinker2 * 2014/08/21 *******/
        public override DEVICE_TYPE getType()
        {
            return mDeviceType;
        }

        public override int getMaxChannelCount()
        {
            return MAX_CHANNEL;
        }

        public override int getFirmwareVersion()
        {
            return getFirmwareVersion(RETRY_COUNT);
        }
        
        public int getFirmwareVersion(int retryCount)
        {
            // The version is queried only while no value is cached; a cached value is returned
            // with no device traffic.
            if (null == mFirmwareDate)
            {
                SMBLMessage pkt = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_GET_VERSION_QUERY, null, 0, 0);
                CommandStatus cmdStatus = CommandStatus.WAIT;
                for (int i = 0; i < retryCount; ++i)
                {
                    cmdStatus = writeCommandWaitAck(pkt, mWaitAckSyncObj, CMD_WAIT_READ_TIMEOUT_MS);
                    if (CommandStatus.WAIT != cmdStatus) break;
                }
                if (CommandStatus.OK != cmdStatus)
                {
                    // Leaving the cache null makes the next call query again. The -1 return
                    // signals failure.
                    mFirmwareDate = null;
                    return -1;
                }

                // A lifted comparison with a null int? is false, so a null value here leaves the
                // device type unchanged. The cast on the return line would then throw.
                if (FREE_LINKER2_VERSION_THRESHOLD < mFirmwareDate)
                {
                    mDeviceType = DEVICE_TYPE.FreeLinker2;
                }
            }

            return (int)mFirmwareDate;
        }

        public override string getFirmwareVersionText()
        {
            // Needs a prior successful getFirmwareVersion, because mFirmwareDate is cast without a
            // null check.
            int fwDate = (int)mFirmwareDate;
            // The escaped dots are literal, so the last four digits are split into two pairs and
            // the leftmost placeholder takes the remaining digits. For example, 12345678 gives
            // "1234.56.78" and 123456789 gives "12345.67.89".
            return String.Format("{0:####\\.##\\.##}", fwDate);
        }
        /*******  Copy End ************/
    }
}
