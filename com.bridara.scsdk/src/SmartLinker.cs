/*
 * Drives a multi-channel sensor linker over a connection wrapper. It opens the link and subscribes
 * to received data, then queries the device and each channel's cable status with acknowledged
 * writes. It identifies and initialises the sensor on each channel. Cable status lives in a bit
 * word, mCmdCheckCableConnect_Result, which processCableConnectStatusAck turns into per-channel
 * change flags and recognizeSensor reads as connect bits, so a status check must come before
 * recognition. Recognition walks the SDK's scan list and reads an ID through the one-shot read
 * delegator. It matches that ID against inclusive detect ranges, then runs the matching init
 * helper on _InitSensor and finally any EEPROM calibration read.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml.Serialization;

using com.bridara.common;

namespace com.bridara.scsdk
{
    public partial class SmartLinker : SMBLDevice
    {
        private const String TAG = "SmartLinker";

        public const int SMART_LINKER2_VERSION_THRESHOLD = 200000000;
        public const int FREE_LINKER2_VERSION_THRESHOLD = 400000000;
        public const int SMARTCART_VERSION_THRESHOLD = 600000000;
        public const int KDWEATHER_VERSION_THRESHOLD = 700000000;
        /// <summary>
        /// BRILEZA has the same value as KDWEATHER, so a version compared against either threshold
        /// gives the same result.
        /// </summary>
        public const int BRILEZA_VERSION_THRESHOLD = KDWEATHER_VERSION_THRESHOLD;

        /// <summary>
        /// Sizes every per-channel array and bounds every channel loop; in the cable status word,
        /// bits 0 to 3 carry the connect state of channels 0 to 3.
        /// </summary>
        public const int MAX_CHANNEL = 4;
        public const int MAX_CHANNEL_COUNT = MAX_CHANNEL;
        /// <summary>
        /// Aliases the SDK's OK code, so connect can compare the result of open() against the value
        /// the connection reports on success.
        /// </summary>
        private static class ErrorCode { public const int NONE = SdkConsts.RESULT_OK; }
        private const int MAX_UNIT_COUNT = 8; 	//가장 알맞게 찾은 결과 값
        private const int MAX_MSG_QUE_SIZE = 262144;
        /// <summary>
        /// Bounds the synchronous query loops; another attempt is made only while the result is
        /// still WAIT, so at most five writes are sent per call.
        /// </summary>
        private const int RETRY_COUNT = 5;

        /// <summary>
        /// Serves two limits: the number of consecutive async cable-check timeouts tolerated before
        /// failing, and the number of ID rewrite attempts in reWriteKTypeIdFailSensor.
        /// </summary>
        private const int RETRY_COUNT_ON_MEASURE = 10;
        /// <summary>
        /// Per-attempt ack wait, so a synchronous query that keeps timing out blocks for about 5 ×
        /// 800 = 4000 ms before returning WAIT.
        /// </summary>
        private const int CMD_WAIT_READ_TIMEOUT_MS = 800;
        private const int CMD_WAIT_WRITE_TIMEOUT_MS = 800;
        private const int CMD_WAIT_FIRMWARE_WRITE_TIMEOUT_MS = 2000;
        private const double SEC_TO_US = 1000000.0;

        //cTypeEEPROM
        public const byte EEPROM_SIP_ADDRESS = 0x57;

        public const int MULTISAMPLING_BLOCK_NUM = 16;

        const int SMARTLINKER_FIRMWARE_BIN_WRITE_BLOCK_SIZE = 2048;
        const int FREELINKER2_FIRMWARE_BIN_WRITE_BLOCK_SIZE = 256;
        const int SMARTCART_FIRMWARE_BIN_WRITE_BLOCK_SIZE = 2048;
        const int KDWEATHER_FIRMWARE_BIN_WRITE_BLOCK_SIZE = 256;

        /// <summary>
        /// Minus one has all 32 bits set in two's complement, which is the value passed as the last
        /// argument of the K-type unique ID write.
        /// </summary>
        const int INT_FFFFFFFF = -1;

        /// <summary>
        /// Standard sea-level atmospheric pressure in hPa.
        /// </summary>
        public const double BAROMETER_DEFAULT_AP = 1013.25;

        private DEVICE_TYPE mDeviceType;
        private SMBLSDK mSDK;
        private int mLastDeviceStateListenerCount;

        /// <summary>
        /// Each command kind waits on its own sync object, so an ack flag for one kind is never
        /// consumed by a waiter of another; checkDeviceConnect uses this basic one.
        /// </summary>
        private SyncObj mWaitAckSyncObj;
        private SyncObj mWaitAckSyncObj_Write;
        private SyncObj mWaitAckSyncObj_Read;
        /// <summary>
        /// Shared between the synchronous and asynchronous cable checks; the async path reads its
        /// flag to learn whether the previous query was answered.
        /// </summary>
        private SyncObj mWaitAckSyncObj_CheckConnect;
        private SyncObj mWaitAckSyncObj_SensorCheck;
        private SyncObj mWaitAckSyncObj_FirmwareUpdate;
        private SyncObj mWaitAckSyncObj_SmartLinker2SensorSelect;

        /// <summary>
        /// Returned to callers by reference, so the array a caller holds is overwritten by the next
        /// cable check.
        /// </summary>
        private bool[] mChannelConnectChangeFlag;
        /// <summary>
        /// Marks channels whose last recognition failed; recognizeSensor retries these even when
        /// the caller did not select them.
        /// </summary>
        private bool[] mSensorRecognizeFail;

        /// <summary>
        /// A value other than 0 or 0xff makes the scan start at the first scan-list entry with that
        /// address instead of at entry 0.
        /// </summary>
        private byte[] mSensorDetectAddress;

        /// <summary>
        /// Stays false until one synchronous cable check succeeds; until then the async variant
        /// falls back to the blocking call.
        /// </summary>
        private bool mCheckCableConnect_SuccessAtLeastOnce = false;
        /// <summary>
        /// Counts consecutive async cable checks whose previous ack had not arrived; reset to zero
        /// on the first OK.
        /// </summary>
        private int mCheckCableConnec_Async_ErrorCount = 0;
        private SmartLinker.Region_InitSensor _InitSensor;
        public bool checkSumErrorDebugFlag = false;

        protected SmartLinker.Region_Calibration _Calibration;
        private SmartLinker.Region_ReadAndParse _readAndParse;

        protected OneShotReadDelegator mOneShotReadDelegator;
        protected OneShotWriteDelegator mOneShotWriteDelegator;

        /**
     * reads the buffer as I2C format and get the data block (use with OneShotI2CDo).
     */
        private ByteBuffer mOneShotReadBuffer;

        // 주기적으로 읽기 위한 명령어.
        private I2C_IoTimeEventDesc mCmdMeasureStart_I2CDesc;
        /// <summary>
        /// One entry per channel: the sensor recognised there, or null after a disconnect or a
        /// failed recognition.
        /// </summary>
        private SensorDInfoImpl[] mSensorInfo;
        private DataBlockPool mDataBlockPool;

        private float mSnapshotInterval;
        private long mMeasureTimeSec;
        private int[] mMeasuredDataCounts;
        private int[][] mSensorSnapshotValueRaw;
        private int[] mSensorMeasureValueRaw;
        /// <summary>
        /// Status word: bit ch is the cable connect state of channel ch and bit 16 + ch its valid
        /// flag; the Old copy keeps the previous word for change detection.
        /// </summary>
        private int mCmdCheckCableConnect_Result;
        private int mCmdCheckCableConnect_ResultOld;

        // 디바이스 배터리
        private BatteryState mLastBatteryState;

        public int mFirmwareSideFlag;
        public int mFirmwareVersionIdx;
        private int? mFirmwareDate;

        private double mMeasureIntervalSec = 0.2;

        /// <summary>
        /// Both start at -1, so the first battery check notifies listeners unless the reported
        /// values happen to equal -1.
        /// </summary>
        private Int32 mBatteryFlag = -1;
        private int mLastBatteryRemain = -1;

        /// <summary>
        /// Sets the device type, creates one sync object per command kind and arrays sized to four
        /// channels, and builds the helper regions around this instance. It also allocates a
        /// 128-byte one-shot read buffer, a pool of 8 blocks of 1024, and raw value rows of eight
        /// ints.
        /// </summary>
        public SmartLinker(SMBLSDK sdk, ConnectionWrapper[] connWrapper) : base(connWrapper)
        {
            mDeviceType = DEVICE_TYPE.SmartLinker;

            mSDK = sdk;
            mLastDeviceStateListenerCount = 0;

            mWaitAckSyncObj = new SyncObj("Basic Sync Obj");

            mWaitAckSyncObj_Write = new SyncObj("Simple Write Sync Obj");
            mWaitAckSyncObj_Read = new SyncObj("Simple Read Sync Obj");
            mWaitAckSyncObj_CheckConnect = new SyncObj("Check Connect Sync Obj");
            mWaitAckSyncObj_SensorCheck = new SyncObj("Sensor Check Data Sync Obj");
            mWaitAckSyncObj_FirmwareUpdate = new SyncObj("Firmware Update Sync Obj");
            mWaitAckSyncObj_SmartLinker2SensorSelect = new SyncObj("SmartLinker2 Sensor Select Sync Obj");

            mChannelConnectChangeFlag = new bool[MAX_CHANNEL];
            mSensorRecognizeFail = new bool[MAX_CHANNEL];
            mSensorDetectAddress = new byte[MAX_CHANNEL];

            _InitSensor = new SmartLinker.Region_InitSensor(this);
            _Calibration = new SmartLinker.Region_Calibration(this);
            _readAndParse = new SmartLinker.Region_ReadAndParse(this);

            mOneShotReadDelegator = new OneShotReadDelegator(this);
            mOneShotWriteDelegator = new OneShotWriteDelegator(this);
            mOneShotReadBuffer = ByteBuffer.allocate(128);
            mCmdMeasureStart_I2CDesc = new I2C_IoTimeEventDesc(); ;
            mSensorInfo = new SensorDInfoImpl[MAX_CHANNEL];
            mDataBlockPool = new DataBlockPool(MAX_UNIT_COUNT, 1024);
            mMeasuredDataCounts = new int[MAX_CHANNEL];
            mSensorSnapshotValueRaw = new int[MAX_CHANNEL][];


            // Each channel gets its own eight-int snapshot row, so channels never share snapshot
            // storage.
            for (int i = 0; i < MAX_CHANNEL; ++i)
            {
                mSensorSnapshotValueRaw[i] = new int[8];
            }
            mSensorMeasureValueRaw = new int[8];
        }

        /// <summary>
        /// Opens the connection only when it is not already open; a failing open returns its code
        /// at once, before the data handler is attached or the state changes.
        /// </summary>
        public override int connect()
        {
            if ( !mConnection.isOpen() )
            {
                int result = mConnection.open();

                if(ErrorCode.NONE != result)
                {
                    return result;
                }
            }
            
            mConnection.DataReceived += new ConnectionWrapper.DataReceivedEventHandler(onConnectionWrapper_DataReceived);
            mConnection.UseReadMethod = false;
            // The state becomes CONNECTED only after the handler is attached, so replies to later
            // commands have somewhere to go.
            mDeviceState = DeviceState.CONNECTED;


            return ErrorCode.NONE;
        }

        /**
    * prevent to receive important message before disconnection sequence.
    */
        public override void preprocessDisconnect()
        {
            // Switching to CLOSING before disConnect is called keeps incoming messages from being
            // treated as normal traffic while the link shuts down.
            mDeviceState = DeviceState.CLOSING;
        }

        /**
    * disconnect to channel or close streaming channel.
    */
        public override void disConnect()
        {
            mConnection.close();
        }

        /// <summary>
        /// Returns OK without any exchange with the device.
        /// </summary>
        public override CommandStatus checkDeviceType()
        {
            return CommandStatus.OK;
        }

        public override CommandStatus checkDeviceConnect()
        {


            // The connect query carries no payload.
            SMBLMessage m_w = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_CONNECT_QUERY, null, 0, 0);
         
            CommandStatus ret = CommandStatus.WAIT;
            // Only WAIT (no ack in time) causes another attempt; OK or any other status ends the
            // loop at once, and five timeouts in a row return WAIT.
            for (int retry = 0; retry < RETRY_COUNT; retry++)
            {
                ret = writeCommandWaitAck(m_w, mWaitAckSyncObj, CMD_WAIT_READ_TIMEOUT_MS);
                if (CommandStatus.WAIT != ret)
                {
                    break;
                }
            }

            return ret;
        }


        /// <summary>
        /// Blocking cable check: sends the status query with up to five attempts and returns the
        /// per-channel change flags, or null on failure.
        /// </summary>
        public override bool[] checkCableConnectStatusChanged()
        {
            SMBLMessage m_w = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_SENSOR_CONNECT_STATUS_QUERY, null, 0, 0);

            CommandStatus ret = CommandStatus.WAIT;
            for (int retry = 0; retry < RETRY_COUNT; retry++)
            {
                ret = writeCommandWaitAck(m_w, mWaitAckSyncObj_CheckConnect, CMD_WAIT_READ_TIMEOUT_MS);
                if (CommandStatus.WAIT != ret)
                {
                    break;
                }
            }
            // Any status other than OK, including WAIT after all attempts, is reported as null and
            // leaves the success flag unchanged.
            if (CommandStatus.OK != ret)
            {
                return null;
            }

            // After one success, later async checks stop falling back to this blocking path.
            mCheckCableConnect_SuccessAtLeastOnce = true;

            return processCableConnectStatusAck();
        }

        /// <summary>
        /// Non-blocking cable check: each call judges the reply to the query sent by the previous
        /// call and then sends the next query. A reply therefore surfaces one call late.
        /// </summary>
        public override bool[] checkCableConnectStatusChanged_Async()
        {
            // 연결 체크하는데  성공한 경우가 없다면 일단 동기식으로 진행한뒤 그냥 리턴 연결을 시작해서 무조건 한번이라도 성공시켜 놓고 바로 리턴하거나
            // 아니다 중간에 끊어진 것이다. 그런경우는 비동기를 사용해 응답을 확인하고 리턴
            if (!mCheckCableConnect_SuccessAtLeastOnce )
            {
                return checkCableConnectStatusChanged();
            }

            //  이전에 보냇던것 체크
            CommandStatus ret = mWaitAckSyncObj_CheckConnect.mFlag;
            // WAIT means the previous ack has not arrived; the call counts it and still sends a
            // new query. Up to the ninth consecutive timeout the caller gets an all-false array,
            // and on the tenth it gets null without a new query being sent.
            if (CommandStatus.WAIT == ret)
            {
                mCheckCableConnec_Async_ErrorCount++;
                Log.d(TAG, String.Format("checkCableConnectStatusChanged_Async Timeout {0} times!!!\nWaitTime = {1} ms",
                                                    mCheckCableConnec_Async_ErrorCount, mWaitAckSyncObj_CheckConnect.getWaitTime()));
                if (RETRY_COUNT_ON_MEASURE <= mCheckCableConnec_Async_ErrorCount)
                {
                    // 실패로 간주
                    return null;
                }
            }
            else if (CommandStatus.OK == ret)
            {
                mCheckCableConnec_Async_ErrorCount = 0;
            }
            else
            {
                // Any status other than WAIT or OK fails at once, and no new query goes out.
                Log.e(TAG, "");
                return null;
            }

            SMBLMessage.Cmd cmd = SMBLMessage.Cmd.MTSYNC_CMD_SENSOR_CONNECT_STATUS_QUERY;
            SMBLMessage m_w = SMBLMessage.createMessage(cmd, null, 0, 0);
            // The next query is sent without waiting; its reply is examined on the following call.
            writeCommand(m_w);

            lock (mWaitAckSyncObj_CheckConnect)
            {
                // Rearms the flag to WAIT under the object's lock, so the next call can tell
                // whether this query's ack came back.
                mWaitAckSyncObj_CheckConnect.resetFlag(cmd, CommandStatus.WAIT);
            }

            // On OK the status word from the previous reply is processed. After a timeout the
            // caller sees no changes on any channel.
            if (CommandStatus.OK == ret )
            {
                return processCableConnectStatusAck();
            }
            else
            {
                ArrayUtil.fill(mChannelConnectChangeFlag, false);
                return mChannelConnectChangeFlag;
            }
        }

        /// <summary>
        /// Does two jobs after a cable status reply: it notifies battery listeners when something
        /// relevant changed, then derives per-channel change flags from the status word.
        /// </summary>
        private bool[] processCableConnectStatusAck()
        {

            // 디바이스 배터리 정보 처리
            List<DeviceStateListener> listener_clone = mSDK.getDeviceStateListenerClone();
            // Listeners are notified only when the battery state or remaining value changed, or
            // when the listener count changed, so newly added listeners receive the current state.
            if (0 < listener_clone.Count)
            {
                BatteryState batteryState = getBatteryState();
                int batteryRemain = getBatteryRemains();
                if ((mLastBatteryState != batteryState) ||
                   (mLastBatteryRemain != batteryRemain) ||
                   (mLastDeviceStateListenerCount != listener_clone.Count))
                {
                    foreach (DeviceStateListener h in listener_clone)
                    {
                        h.onBatteryStateChanged(batteryState, batteryRemain);
                    }
                    mLastBatteryState = batteryState;
                    mLastBatteryRemain = batteryRemain;
                    mLastDeviceStateListenerCount = listener_clone.Count;
                }
            }
            else
            {
                // With no listeners the count is reset, so adding listeners later differs from the
                // stored count and forces a notification.
                mLastDeviceStateListenerCount = 0;
            }


            // chanel 휴 사이 변화 체크
            {
                {
                    bool oldConnect, curConnect, isValid;
                    for (int ch = 0; ch < MAX_CHANNEL; ch++)
                    {
                        // Example: Old = 0x00000001 and Result = 0x00010003. Channel 0 is still
                        // connected with valid bit 16 set, so its flag is false. Channel 1 is
                        // newly connected, so true. Channels 2 and 3 have valid bits 18 and 19
                        // clear, so true as well.
                        oldConnect = (mCmdCheckCableConnect_ResultOld >> ch & 0x01) == 1;
                        curConnect = (mCmdCheckCableConnect_Result >> ch & 0x01) == 1;
                        // The valid bits start at bit 16; MULTISAMPLING_BLOCK_NUM supplies that
                        // offset.
                        isValid = (mCmdCheckCableConnect_Result >> (MULTISAMPLING_BLOCK_NUM + ch) & 0x01) == 1;

                        // A channel whose valid bit is clear is always reported as changed, even
                        // if its connect bit did not move.
                        if (curConnect != oldConnect || isValid == false)
                        {
                            mChannelConnectChangeFlag[ch] = true;
                        }
                        else
                        {
                            mChannelConnectChangeFlag[ch] = false;
                        }
                    }

                    // Saving the current word makes the next call compare against this reply.
                    mCmdCheckCableConnect_ResultOld = mCmdCheckCableConnect_Result;

                    return mChannelConnectChangeFlag;
                }
            }
        }

        /// <summary>
        /// Re-recognises only the selected channels and those that failed before; other channels
        /// keep their earlier result. It always returns true, so callers learn the outcome from the
        /// null or non-null entries of recognizedSensors.
        /// </summary>
        internal override bool recognizeSensor(bool[] channelSelect, SensorDInfoImpl[] recognizedSensors)
        {
            // 독립적으로 나누어서 처리해도 됨
            for (int i = 0; i < MAX_CHANNEL; ++i)
            {
                if (channelSelect[i] || mSensorRecognizeFail[i])
                {
                    // Reads the connect bit from the latest status word, so a cable status check
                    // must have run first.
                    bool connect = ((mCmdCheckCableConnect_Result >> i) & 0x01) == 1;
                    if (connect == false)
                    {
                        Log.d("!!!!!!!!!!", "@recognizeSensor // Channel Clear // Ch = " + (i + 1));
                        // A disconnected channel is cleared but not marked as failed, so it is not
                        // retried until it is selected again.
                        mSensorInfo[i] = null;
                    }
                    else
                    {
                        bool isInit = false;

                        bool keytypeid0 = false;
                        // keytypeid0 is set by the scan when a K-type sensor answered the 16-bit
                        // ID read.
                        ScSensorInfo scSensorInfo = __recognizeSensor(i, ref keytypeid0);

                        if (scSensorInfo != null)
                        {
                            SensorDInfoImpl sensorInfo = new SensorDInfoImpl(scSensorInfo, i, keytypeid0);
                            isInit = initSensor(i, sensorInfo);
                            if (isInit == true)
                            {
                                mSensorInfo[i] = sensorInfo;
                                mSensorRecognizeFail[i] = false;
                            }
                        }
                        // A failure to find a scan match or to initialise clears the channel and
                        // marks it for retry on the next call.
                        if (isInit == false)
                        {
                            Log.e("!!!!!!!!!!", "@recognizeSensor // Channel Clear // Ch = " + (i + 1));

                            mSensorInfo[i] = null;
                            mSensorRecognizeFail[i] = true;
                        }
                    }
                }
            }

            // Copies all four channels, not only the selected ones, so recognizedSensors must hold
            // at least MAX_CHANNEL entries.
            Array.Copy(mSensorInfo, 0, recognizedSensors, 0, MAX_CHANNEL);

            return true;
        }

        /**
	     * detect valid sensor info in specific channel .
	     */
        private ScSensorInfo __recognizeSensor(int channel, ref bool KTypeIdZero)
        {
            // The scan list comes from the SDK singleton; entries are tried in list order and the
            // first detect range that matches wins.
            ScSensorInformations sensorInfos = SMBLSDK.getInstance().mSensorInfos;
            List<ScScanInfo> scanList = sensorInfos.ScanList;
            int scanListSize = scanList.Count;
            int startIndex = 0;

            // A stored detect address makes the scan begin at the first entry with that address;
            // entries before it are then never tried on this channel.
            if ((mSensorDetectAddress[channel] != 0) && (0xff != mSensorDetectAddress[channel]))
            { // 기기별 동작을 관리하는 용도로 사용  address는 0xff로 들어와서는 안된다.
                for (startIndex = 0; startIndex < scanListSize; startIndex++)
                {
                    ScScanInfo si = sensorInfos.ScanList[startIndex];
                    if ((byte)si.nsccAddress == mSensorDetectAddress[channel])
                    {
                        break;
                    }
                }
                // When no entry has the stored address, the scan falls back to the whole list.
                if (scanListSize <= startIndex)
                {
                    startIndex = 0;
                }
            }

            // One 32-byte buffer is reused for every entry and is not cleared between reads.
            byte[] data = new byte[32];

            for (int scanIndex = startIndex; scanIndex < scanListSize; ++scanIndex)
            {
                ScScanInfo scScanInfo = sensorInfos.ScanList[scanIndex];
                // Reset for each entry, so on return the flag reflects only the last entry tried.
                KTypeIdZero = false;
                Log.d("kbm", "scan index+++==" + scanIndex + " nsccAddress=" + scScanInfo.nsccAddress.ToString("X"));
                Log.d("SK", "ScanSensor // " + scScanInfo.type);

                bool result = false;
                long readdata = 0;

                // On FreeLinker2 only entries at address 0x22 are read, as four bytes; every other
                // entry leaves result false and is skipped.
                if (mDeviceType == DEVICE_TYPE.FreeLinker2)
                {
                    if (scScanInfo.nsccAddress == 0x22)
                    {
                        result = mOneShotReadDelegator._readCompactAddress_32Byte(channel,
                                (byte)scScanInfo.nsccAddress, (byte)scScanInfo.nsccWordAddress, 0x04, data);

                        if (result == true)
                        {
                            readdata = ByteUtil.castByteArray_To_Uint32(data, 0, true);
                        }
                    }
                }
                else
                {


                    // Every path in this branch ends in continue, so an entry at the K-type base
                    // address never produces a match itself. After a successful read it only calls
                    // changeKTypeSensorAddress for the channel.
                    if (scScanInfo.nsccAddress == KD_I2C_SENSOR_KTYPE_BASE_ADDRESS)
                    {
                        Log.d(TAG, "ScanSensor > Check K-Type");

                        if (scScanInfo.nsccAccessType == I2C_PROTOCOL_TYPE.SCC_READ_ADDRESS_DATA)
                        {
                            result = mOneShotReadDelegator._readCompactAddress_32Byte(channel,
                                 KD_I2C_SENSOR_KTYPE_BASE_ADDRESS, (byte)scScanInfo.nsccWordAddress, (byte)scScanInfo.nsccReadbyteNum, data);
                            readdata = ByteUtil.castByteArray_To_Uint32(data, 0, true);
                        }
                        else if (scScanInfo.nsccAccessType == I2C_PROTOCOL_TYPE.SCC_READ_NOADDRESS_DATA)
                        {
                            result = mOneShotReadDelegator._readCompact_32Byte(channel,
                                KD_I2C_SENSOR_KTYPE_BASE_ADDRESS, (byte)scScanInfo.nsccReadbyteNum, data);
                            readdata = ByteUtil.castByteArray_To_Uint32(data, 0, true);
                        }
                        else
                        {
                            result = false;
                            Log.e(TAG, "");
                        }

                        if (result == false)
                        {
                            continue;
                        }


                        bool zeroRet = mOneShotWriteDelegator.changeKTypeSensorAddress(channel);
                        if (zeroRet == false)
                        {
                            continue;
                        }

                        Log.i(TAG, "ScanSensor > Check K-Type // ktype detect readdata = 0x" + readdata.ToString("X"));
                        continue;
                    }
                    else if (KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS == scScanInfo.nsccAddress)
                    {
                        Log.d(TAG, "ScanSensor > Read_Ktype_SensorID");

                        // A word address of 0 selects the 16-bit ID read. An all-ones reply of
                        // 0xffff counts as no sensor, while any other value sets KTypeIdZero.
                        if (scScanInfo.nsccWordAddress == 0)
                        {
                            readdata = getUnsignedShort(mOneShotReadDelegator.readKTypeSensorIdZero(channel));
                            if (readdata != 0xffff)
                            {
                                Log.i(TAG, "ScanSensor > Read_Ktype_SensorID > readdata = " + readdata.ToString("X"));
                                KTypeIdZero = true;
                                result = true;
                            }
                        }
                        else
                        {
                            // An ID of 0xffffffff after conversion to unsigned counts as no
                            // sensor.
                            readdata = getUnsignedInt(mOneShotReadDelegator.readKTypeSensorId(channel));
                            if (readdata != 0xffffffff)
                            {
                                Log.i(TAG, "ScanSensor > Read_Ktype_SensorID > readdata = " + readdata.ToString("X"));
                                result = true;
                            }
                        }
                    }
                    else if (KD_I2C_SENSOR_KTYPE_ATMEL_ADDRESS == scScanInfo.nsccAddress)
                    {
                        Log.d(TAG, "ScanSensor > Read_KType_Atmel_SensorID");

                        readdata = getUnsignedInt(mOneShotReadDelegator.readKTypeAtmelSensorId(channel));
                        if (readdata != 0xffffffff)
                        {
                            Log.i(TAG, "ScanSensor > Read_KType_Atmel_SensorID > readdata = " + readdata.ToString("X"));
                            result = true;
                        }
                    }

                    else
                    {
                        Log.d(TAG, "ScanSensor > else");

                        if (scScanInfo.nsccAccessType == I2C_PROTOCOL_TYPE.SCC_READ_ADDRESS_DATA)
                        {
                            result = mOneShotReadDelegator._readCompactAddress_32Byte(channel,
                                (byte)scScanInfo.nsccAddress, (byte)scScanInfo.nsccWordAddress, (byte)scScanInfo.nsccReadbyteNum, data);
                        }
                        else if (scScanInfo.nsccAccessType == I2C_PROTOCOL_TYPE.SCC_READ_NOADDRESS_DATA)
                        {
                            result = mOneShotReadDelegator._readCompact_32Byte(channel,
                                (byte)scScanInfo.nsccAddress, (byte)scScanInfo.nsccReadbyteNum, data);
                        }
                        else
                        {
                            result = false;
                            Log.e(TAG, "");
                        }

                        if (result == true)
                        {
                            // The read width chooses the conversion: IIC_DATA32 and
                            // DATA32_NOBYTESWAP differ only in the byte-order flag passed to the
                            // cast. An unlisted width leaves readdata at 0, which still matches
                            // any detect range that contains 0.
                            switch (scScanInfo.nsccReadbyteNum)
                            {
                                case IIC_READ_BYTE_NUM.IIC_DATA32:
                                    readdata = ByteUtil.castByteArray_To_Uint32(data, 0, false);
                                    break;
                                case IIC_READ_BYTE_NUM.DATA32_NOBYTESWAP:
                                    readdata = ByteUtil.castByteArray_To_Uint32(data, 0, true);
                                    break;
                                case IIC_READ_BYTE_NUM.IIC_DATA24:
                                    readdata = ByteUtil.castByteArray_To_Uint24(data, 0, false);
                                    break;
                                case IIC_READ_BYTE_NUM.IIC_DATA16:
                                    readdata = ByteUtil.castByteArray_To_Uint16(data, 0, false);
                                    break;
                                case IIC_READ_BYTE_NUM.IIC_DATA8:
                                    readdata = data[0] & 0xff;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                
                if (result == true)
                {
                    for (int detectIndex = 0; detectIndex < scScanInfo.DetectList.Count; ++detectIndex)
                    {
                        ScanDetectValue dvinfo = scScanInfo.DetectList[detectIndex];
                        // Both range ends are inclusive; with nminV = 0x10 and nmaxV = 0x1F, a
                        // read of 0x1F matches but 0x20 does not.
                        if (dvinfo.nminV <= readdata && readdata <= dvinfo.nmaxV)
                        {
                            Log.i(TAG, "@recognize // sensor info ready uid=" + dvinfo.sensorID);
                            Log.i(TAG, "@recognize // sensor detect ch=" + channel + " uid=" + dvinfo.sensorID + ",readdata= 0x" + readdata.ToString("X"));
                            return dvinfo.sensorInfo;
                        }
                        else
                        {

                            Log.d(TAG, "@recognize // sensor detect not match ch=" + channel + ",readdata=" + readdata.ToString("X") +
                                ",dvinfo.nminV=" + dvinfo.nminV.ToString("X") + ",dvinfo.nmaxV=" + dvinfo.nmaxV.ToString("X"));
                        }
                    }
                }
            }
            // Null means no entry in the scan list produced a matching ID on this channel.
            return null;
        }

        /// <summary>
        /// Runs the ID rewrite check, then the sensor-specific init chosen by sensor ID, then the
        /// EEPROM calibration read for C- or Z-type sensors. Any failing step makes the whole init
        /// fail.
        /// </summary>
        private bool initSensor(int channel, SensorDInfoImpl sensorInfo)
        {
            // atmel과 k-type은 전송규격상 주소 0x19를 사용할 수 없으므로 센서 ID가 0x19 의 값을 가질 수 없다. 이런 문제가 있는 SN들에 대해 시리얼 넘버를 다시 쓰도록한다
            if (reWriteKTypeIdFailSensor(channel, sensorInfo) == false)
            {
                return false;
            }


            Log.d(TAG, "@InitSensor // channel= " + channel + ",uid=" + sensorInfo.getSensorId().ToString());
            // IDs with no case here get no sensor-specific init and go straight to the EEPROM
            // step.
            switch (sensorInfo.getSensorId())
            {
                case SENSOR_ID_CODE.SMBL_TRIAXIALACCELERATION:
                    if (_InitSensor._TriaxialAcceleration(channel, sensorInfo) == false)
                        return false;

                    break;


                case SENSOR_ID_CODE.SMBL_KTYPE_HUMIDITY:
                case SENSOR_ID_CODE.SMBL_KTYPE_PHELECTRODE:
                case SENSOR_ID_CODE.SMBL_KTYPE_MOTION:
                case SENSOR_ID_CODE.SMBL_KTYPE_MAGNETICFIELD:
                case SENSOR_ID_CODE.SMBL_KTYPE_KTEMPERATURE:
                case SENSOR_ID_CODE.SMBL_KTYPE_PRESSURE_TYPEA:
                case SENSOR_ID_CODE.SMBL_KTYPE_PRESSURE_TYPEB:
                case SENSOR_ID_CODE.SMBL_KTYPE_VOLTAGE:
                case SENSOR_ID_CODE.SMBL_KTYPE_CURRENT:
                case SENSOR_ID_CODE.SMBL_KTYPE_O2:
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
                case SENSOR_ID_CODE.SMBL_KTYPE_DO:
                case SENSOR_ID_CODE.SMBL_KTYPE_DUST:
                case SENSOR_ID_CODE.SMBL_KTYPE_FLOW:
                case SENSOR_ID_CODE.SMBL_KTYPE_GAS_VOLUMN:
                case SENSOR_ID_CODE.SMBL_KTYPE_SOUNDLEVEL:
                case SENSOR_ID_CODE.SMBL_KTYPE_WHEATHER_RAINGAUGE:
                case SENSOR_ID_CODE.SMBL_KTYPE_WIND_VANE:
                case SENSOR_ID_CODE.SMBL_KTYPE_WIND_SPEED:

                    if (_InitSensor._KType(channel, sensorInfo) == false)
                        return false;
                    break;


                case SENSOR_ID_CODE.SMBL_LIGHT:
                case SENSOR_ID_CODE.SMBL_LIGHT_EEPROM:
                    if (_InitSensor._Light0x23(channel, sensorInfo) == false)
                        return false;
                    break;

                case SENSOR_ID_CODE.SMBL_BAROMETER:
                    if (_InitSensor._Barometer0x77(channel, sensorInfo) == false)
                        return false;
                    break;
                // The weather sensor needs both its own init and the generic K-type init, in that
                // order; failure of either fails the sensor.
                case SENSOR_ID_CODE.SMBL_KTYPE_WEATHER:
                    if (_InitSensor._Weather(channel, sensorInfo) == false)
                        return false;
                    if (_InitSensor._KType(channel, sensorInfo) == false)
                        return false;
                    break;


                case SENSOR_ID_CODE.SMBL_COLOR:
                    if (_InitSensor._Color0x39(channel, sensorInfo) == false)
                        return false;
                    break;

                case SENSOR_ID_CODE.SMBL_SMARTTEMPERATURE:
                    if (_InitSensor._SmartTemperature0x18(channel, sensorInfo) == false)
                        return false;
                    break;


                case SENSOR_ID_CODE.SMBL_AIRTEMPERATURE:
                    if (_InitSensor._AirTemperature0x4D(channel, sensorInfo) == false)
                        return false;
                    break;
                // UV index and heart rate share one init helper and differ only by the boolean
                // argument.
                case SENSOR_ID_CODE.SMBL_UVINDEX_INNER:
                    if (_InitSensor._HeartRateInner(channel, sensorInfo, true) == false)
                        return false;
                    break;
                case SENSOR_ID_CODE.SMBL_HERTRATE_INNER:
                    if (_InitSensor._HeartRateInner(channel, sensorInfo, false) == false)
                        return false;
                    break;

                case SENSOR_ID_CODE.SMBL_PHOTOGATE_DIGITAL:
                    if (_InitSensor._PhotogateDigital0x1e(channel, sensorInfo) == false)
                        return false;
                    break;


                case SENSOR_ID_CODE.SMBL_LIGHT_INNER:
                    if (_InitSensor._LightInner(channel, sensorInfo) == false)
                        return false;
                    break;

                case SENSOR_ID_CODE.SMBL_GEOMEGNETIC_INNER:
                    if (_InitSensor._GeomagnecticInner(channel, sensorInfo) == false)
                        return false;
                    break;

                case SENSOR_ID_CODE.SMBL_GEOMEGNETIC_3110_INNER:
                    if (_InitSensor._Geomagnectic_Mag3110_Inner(channel, sensorInfo) == false)
                        return false;
                    break;

                case SENSOR_ID_CODE.SMBL_CTYPE_SOIL_MOISTURE:
                    if (_InitSensor._SoilMoisture(channel, sensorInfo) == false)
                        return false;
                    break;

                default:
                    break;


            }

            Log.d(TAG, "@InitSensor // nsensorType= " + sensorInfo.getStaticStatus().SCCAccess.nsensorType);

            // The calibration info is post-processed only after the EEPROM read succeeds; a failed
            // read fails init without post-processing.
            if (sensorInfo.getStaticStatus().SCCAccess.nsensorType == SENSOR_TYPE.C_EEPROM_TYPE)
            {
                bool a_retValue = _InitSensor._CTypeEEPROM(channel, sensorInfo);
                if (a_retValue == false)
                    return false;

                _InitSensor._CTypeEEPROM_Process_After_CalibrationInfo_Read(sensorInfo);
            }
            else if (sensorInfo.getStaticStatus().SCCAccess.nsensorType == SENSOR_TYPE.Z_EEPROM_TYPE)
            {
                bool a_retValue = _InitSensor._ZTypeEEPROM(channel, sensorInfo);
                if (a_retValue == false)
                    return false;

                _InitSensor._ZTypeEEPROM_Process_After_CalibrationInfo_Read(sensorInfo);
            }

            return true;
        }

        /// <summary>
        /// Runs only for sensors flagged as needing an ID rewrite; unflagged sensors pass at once.
        /// </summary>
        private bool reWriteKTypeIdFailSensor(int channel, SensorDInfoImpl sensorInfo)
        {
            if (sensorInfo.mNeedReWriteKTypeId == true)
            {
                int sensorId = getSensorId(sensorInfo);
                // An ID of -1 cannot be written, so init fails without touching the device.
                if (-1 == sensorId)
                {
                    Log.e(TAG, "");
                    return false;
                }

                bool writeRet;
                int readRet;

                // Each attempt writes the ID, waits 100 ms and reads it back. Only an exact
                // read-back match clears the flag and succeeds, so ten failed attempts spend at
                // least one second sleeping before failing.
                for (int retryIdx = 0; retryIdx < RETRY_COUNT_ON_MEASURE; retryIdx++)
                {
                    Log.d(TAG, "Try K-Type Sensor Id ReWrite = " + sensorInfo.getSensorId().ToString());
                    writeRet = mOneShotWriteDelegator.writeKType_UniqueID(channel, sensorId, INT_FFFFFFFF);
                    if (writeRet == true)
                    {
                        Thread.Sleep(100);
                        readRet = mOneShotReadDelegator.readKTypeSensorId(channel);
                        if (sensorId == readRet)
                        {
                            sensorInfo.mNeedReWriteKTypeId = false;
                            Log.i(TAG, "Try K-Type Sensor Id ReWrite Success");
                            return true;
                        }
                    }
                }
                Log.e(TAG, "");
                return false;
            }
            return true;
        }
    }
}
