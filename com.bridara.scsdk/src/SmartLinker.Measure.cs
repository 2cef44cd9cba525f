/*
 * Runs measurement on a four-channel device: it describes attached sensors to the device, starts
 * and stops sampling, pushes firmware images, writes calibration and range settings, and turns
 * buffered raw samples into calibrated values. Most device commands share one pattern: build an
 * SMBLMessage, call writeCommandWaitAck with a sync object and a timeout, repeat while the result
 * is WAIT, and treat only OK as success. mSensorInfo, indexed by channel 0 to 3, is the
 * per-channel state most methods read; a null slot means nothing is attached and an SC_CABLE entry
 * is a cable rather than a sensor. setMeasureSetting stores the interval that startMeasure sends
 * and that readMeasureData later uses to timestamp samples, so it belongs before startMeasure.
 * getFirmwareVersion can set mDeviceType, which decides the block size and image that
 * firmwareUpdate uses.
 */
using com.bridara.common;
using System;
using System.Collections.Generic;

namespace com.bridara.scsdk
{
    public partial class SmartLinker : SMBLDevice
    {
        /// <summary>
        /// Maps the sensor's SENSOR_ID_CODE to a fixed integer id for each K-type code listed here;
        /// any other code gives -1.
        /// </summary>
        private int getSensorId(SensorDInfoImpl sensorInfo)
        {
            switch(sensorInfo.getSensorId())
            {
                case SENSOR_ID_CODE.SMBL_KTYPE_PHELECTRODE:
                    return 1261646145;
                case SENSOR_ID_CODE.SMBL_KTYPE_O2:
                    return 1261650497;
                case SENSOR_ID_CODE.SMBL_KTYPE_CONDUCTIVITY:
                    return 1261646657;
                case SENSOR_ID_CODE.SMBL_KTYPE_SALINITY:
                    return 1261647425;
                case SENSOR_ID_CODE.SMBL_KTYPE_SALINITY_TYPE_B:
                    return 1261647426;
                case SENSOR_ID_CODE.SMBL_KTYPE_ORP:
                    return 1261646913;
                case SENSOR_ID_CODE.SMBL_KTYPE_DO:
                    return 1261646401;
                case SENSOR_ID_CODE.SMBL_KTYPE_MOTION:
                    return 1261520449;
                case SENSOR_ID_CODE.SMBL_KTYPE_MAGNETICFIELD:
                    return 1261843521;
                case SENSOR_ID_CODE.SMBL_KTYPE_KTEMPERATURE:
                    return 1261713217;
                case SENSOR_ID_CODE.SMBL_KTYPE_VOLTAGE:
                    return 1261842497;
                case SENSOR_ID_CODE.SMBL_KTYPE_CURRENT:
                    return 1261842753;
                case SENSOR_ID_CODE.SMBL_KTYPE_GALVANOMETER:
                    return 1261843009;
                case SENSOR_ID_CODE.SMBL_KTYPE_SOUNDLEVEL:
                    return 1261581635;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Gives -1 for an empty slot, otherwise the id from the descriptor overload; channel must
        /// be a valid index into mSensorInfo or the array access throws.
        /// </summary>
        private int getSensorId(int channel)
        {
            if (mSensorInfo[channel] != null)
            {
                return this.getSensorId(mSensorInfo[channel]);
            }
            return -1;
        }

        /// <summary>
        /// Sends the device a plug-check table: one flag per channel (0 empty, 1 cable, 2 any other
        /// sensor) plus every I2C address in the SDK-wide scan list. The result is true only when
        /// the command is acknowledged with OK.
        /// </summary>
        public override bool checkSensorConnectStatus()
        {
            Log.d(TAG, "@checkSensorConnectStatus");
            ScSensorInformations sensorInformations = SMBLSDK.getInstance().mSensorInfos;
            I2C_PlugCheckSimpleDesc i2CPlugCheckSimpleDesc = new I2C_PlugCheckSimpleDesc();
            // The copy loop below writes one SlaveAddr slot per scan entry, so this count also
            // bounds how many addresses the descriptor must hold.
            i2CPlugCheckSimpleDesc.Max_addr_count = sensorInformations.ScanList.Count;
            for (int i = 0; i < 4; i++)
            {
                if (this.mSensorInfo[i] != null)
                {
                    if (SENSOR_ID_CODE.SC_CABLE == this.mSensorInfo[i].getSensorId())
                    {
                        i2CPlugCheckSimpleDesc.IsCable[i] = 1;
                    }
                    else
                    {
                        i2CPlugCheckSimpleDesc.IsCable[i] = 2;
                    }
                }
                else
                {
                    i2CPlugCheckSimpleDesc.IsCable[i] = 0;
                }
            }
            for (int j = 0; j < i2CPlugCheckSimpleDesc.Max_addr_count; j++)
            {
                ScScanInfo scScanInfo = sensorInformations.ScanList[j];
                // Only the low 8 bits of the scanned address are kept.
                i2CPlugCheckSimpleDesc.SlaveAddr[j] = (byte)scScanInfo.nsccAddress;
            }
            byte[] buf = i2CPlugCheckSimpleDesc.serializeData();
            SMBLMessage command = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_SET_SENSORCHECKDATA_SIMPLE_QUERY, buf, 0, buf.Length);

            CommandStatus errCode = CommandStatus.WAIT;
            // WAIT means no reply within 800 ms, so only WAIT triggers another try; any other
            // status ends the loop at once. The worst case is 5 × 800 = 4000 ms.
            for (int k = 0; k < 5; k++)
            {
                Log.d("kbm", "sdk SetI2cSensorCheckData =" + i2CPlugCheckSimpleDesc.Max_addr_count);
                errCode = writeCommandWaitAck(command, this.mWaitAckSyncObj_SensorCheck, 800L);
                if (CommandStatus.WAIT != errCode)
                {
                    break;
                }
            }
            if(errCode == CommandStatus.OK)
            {
                return true;
            }
            Log.d("kbm", "HBL_Set_I2C_CheckData error,...==");
            return false;
        }
        /// <summary>
        /// Reports whatever type getFirmwareVersion last settled on.
        /// </summary>
        public override DEVICE_TYPE getType()
        {
            return this.mDeviceType;
        }
        /// <summary>
        /// Matches the fixed four-channel loops used throughout this class.
        /// </summary>
        public override int getMaxChannelCount()
        {
            return 4;
        }
        public override int getFirmwareVersion()
        {
            return this.getFirmwareVersion(5);
        }
        /// <summary>
        /// Queries the device only while mFirmwareDate is empty; later calls return the cached
        /// value without any traffic. With retryCount 0 and nothing cached, the loop never runs,
        /// errCode stays WAIT and the result is -1.
        /// </summary>
        public int getFirmwareVersion(int retryCount)
        {
            if (!this.mFirmwareDate.HasValue)
            {
                SMBLMessage command = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_GET_VERSION_QUERY);
                CommandStatus errCode = CommandStatus.WAIT;
                for (int i = 0; i < retryCount; i++)
                {
                    errCode = writeCommandWaitAck(command, this.mWaitAckSyncObj, 800L);
                    if (CommandStatus.WAIT != errCode)
                    {
                        break;
                    }
                }
                if (CommandStatus.OK != errCode)
                {
                    this.mFirmwareDate = null;
                    return -1;
                }
                // An OK ack alone isn't enough: mFirmwareDate must already have been filled by the
                // time the ack returns, otherwise -1 is reported.
                if (!this.mFirmwareDate.HasValue)
                {
                    return -1;
                }
                // The thresholds are tested in this fixed order and the first one exceeded wins;
                // if none is exceeded, mDeviceType keeps its previous value.
                if (BRILEZA_VERSION_THRESHOLD < this.mFirmwareDate.Value)
                {
                    mDeviceType = DEVICE_TYPE.KDWeather;
                }
                else if (SMARTCART_VERSION_THRESHOLD < this.mFirmwareDate.Value)
                {
                    mDeviceType = DEVICE_TYPE.SmartCart;
                }
                else if (FREE_LINKER2_VERSION_THRESHOLD < this.mFirmwareDate.Value)
                {
                    this.mDeviceType = DEVICE_TYPE.FreeLinker2;
                }
                else if (SMART_LINKER2_VERSION_THRESHOLD < this.mFirmwareDate.Value)
                {
                    this.mDeviceType = DEVICE_TYPE.SensorBox;
                }
            }
            return this.mFirmwareDate.Value;
        }
        /// <summary>
        /// Reads mFirmwareDate.Value directly, so a version must have been obtained first or the
        /// Nullable access throws. The matching threshold is stripped with a modulo and the rest is
        /// shown as digits split 4.2.2: 12345678 becomes "1234.56.78".
        /// </summary>
        public override string getFirmwareVersionText()
        {
            int firmwareDateInt = mFirmwareDate.Value;
            if(BRILEZA_VERSION_THRESHOLD < firmwareDateInt)
            {
                firmwareDateInt %= BRILEZA_VERSION_THRESHOLD;
            }
            else if(SMARTCART_VERSION_THRESHOLD < firmwareDateInt)
            {
                firmwareDateInt %= SMARTCART_VERSION_THRESHOLD;
            }
            else if (SMART_LINKER2_VERSION_THRESHOLD < firmwareDateInt)
            {
                firmwareDateInt %= SMART_LINKER2_VERSION_THRESHOLD;
            }
            return String.Format("{0:####\\.##\\.##}", firmwareDateInt);
        }
        /// <summary>
        /// Runs the update in three phases, INIT, one WRITE per block and END, telling the SDK's
        /// device-state listeners about start, progress and result. mFirmwareSideFlag selects the
        /// image on two-image devices and blocks the update when it is negative.
        /// </summary>
        internal void firmwareUpdate(byte[] binary1, byte[] binary2)
        {
            // -1 lifts the connection timeout for the whole update. It is set back to 100 when the
            // update ends or stops after it has started.
            this.mConnection.setTimeout(-1);
            SMBLMessage command = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_OSUPDATE_INIT_QUERY);
            CommandStatus errCode = CommandStatus.WAIT;
            for (int i = 0; i < 5; i++)
            {
                errCode = this.writeCommandWaitAck(command, this.mWaitAckSyncObj, 800L);
                if (CommandStatus.WAIT != errCode)
                {
                    break;
                }
            }
            // If INIT is never acknowledged, the method returns before any listener is told and
            // before mDeviceState changes.
            if (CommandStatus.OK != errCode)
            {
                return;
            }
            // The state before the update is kept so the abort helper can hand it back on failure.
            DeviceState prevDeviceState = mDeviceState;
            mDeviceState = DeviceState.DEVICE_UPDATE;
            // Notifications go to a copy of the listener list, so the whole update reports to one
            // fixed set of listeners.
            List<DeviceStateListener> arrayList = mSDK.getDeviceStateListenerClone();
            if (0 < arrayList.Count)
            {
                foreach (DeviceStateListener current in arrayList)
                {
                    current.onDeviceUpdateStart();
                }
            }
            if (this.mFirmwareSideFlag < 0)
            {
                Log.e("kbm", "firmware update side  error...side=" + this.mFirmwareSideFlag);
                foreach (DeviceStateListener current in arrayList)
                {
                    current.onDeviceUpdateResult(false, SMBLErrorCode.CODE_SMARTBUILDER_FIRMWARE_UPDATE_FAIL);
                }
                this.__firmwareUpdateAbort(mSDK, prevDeviceState);
                return;
            }
            int blockSize = 0;
            byte[] binary = null;
            switch (getType())
            {
                case DEVICE_TYPE.SmartLinker:
                case DEVICE_TYPE.SensorBox:
                    blockSize = 2048;
                    // Side 0 takes binary1; any positive side takes binary2.
                    binary = this.mFirmwareSideFlag == 0 ? binary1 : binary2;
                    break;
                case DEVICE_TYPE.FreeLinker2:
                    blockSize = 256;
                    binary = binary1;
                    break;
                case DEVICE_TYPE.SmartCart:
                    blockSize = 2048;
                    binary = binary1;
                    break;
                case DEVICE_TYPE.KDWeather:
                    blockSize = 256;
                    binary = binary1;
                    break;
            }
            int binSize = binary.Length;
            // One block is always added on top of the whole blocks: 5000 bytes with 2048-byte
            // blocks gives 2 + 1 = 3 blocks (6144 bytes), and exactly 4096 bytes also gives 3
            // blocks, the last one made entirely of padding.
            int blockCount = binary.Length / blockSize + 1;
            byte[] paddedBinary = new byte[blockCount * blockSize];
            Array.Copy(binary, 0, paddedBinary, 0, binary.Length);
            // Everything past the real image is filled with 0xFF up to the block boundary.
            ArrayUtil.fill(paddedBinary, binary.Length, paddedBinary.Length, (byte)255);

            // The checksum is the plain sum of the image bytes read as unsigned values 0 to 255,
            // and it covers only the real image, not the 0xFF padding.
            int checkSum = 0;
            for (int j = 0; j < binary.Length; j++)
            {
                checkSum += (binary[j] & 255);
            }

            // Each WRITE payload is a 4-byte block index, then the 4-byte block size, then the
            // block data.
            int packetSize = 8 + blockSize;
            ByteBuffer byteBuffer = ByteBuffer.allocate(packetSize);


            int timeoutCount = 0;
            for (int k = 0; k < blockCount; k++)
            {
                // One buffer is reused for every block, so it is reset before each block is
                // written into it.
                byteBuffer.reset();
                byteBuffer.putInt(k);
                byteBuffer.putInt(blockSize);
                byteBuffer.put(paddedBinary, k * blockSize, blockSize);
                Log.i("kbm", "try firmware write // block=" + k);
                SMBLMessage command2 = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_OSUPDATE_WRITE_QUERY, byteBuffer.array(), 0, packetSize);
                CommandStatus errCode2 = CommandStatus.WAIT;
                // Each block gets RETRY_COUNT_ON_MEASURE tries of 2000 ms each. timeoutCount is
                // never reset between blocks, so it counts timeouts over the whole update.
                for (int l = 0; l < RETRY_COUNT_ON_MEASURE; l++)
                {
                    Log.i("kbm", "Send CheckSum = 0x" + command2.getCheckSum().ToString("X"));
                    errCode2 = this.writeCommandWaitAck(command2, this.mWaitAckSyncObj_FirmwareUpdate, 2000L);
                    if (CommandStatus.WAIT != errCode2)
                    {
                        break;
                    }
                    timeoutCount++;
                    Log.e("kbm", "firmware download wait ack TIMEOUT!! ....block=" + k);
                }
                if (CommandStatus.OK == errCode2)
                {
                    // Progress passes the zero-based index k, so the last report for 3 blocks is
                    // (3, 2, timeouts).
                    if (0 < arrayList.Count)
                    {
                        foreach (DeviceStateListener current in arrayList)
                        {
                            current.onDeviceUpdateProgress(blockCount, k, timeoutCount);
                        }
                        continue;
                    }
                    continue;
                }
                else
                {
                    // Any non-OK result for a block, including running out of retries, ends the
                    // update: state is restored first, then the listeners get the failure.
                    Log.e("kbm", "firmware download error...block=" + k);
                    this.__firmwareUpdateAbort(mSDK, prevDeviceState);
                    if (0 < arrayList.Count)
                    {
                        foreach (DeviceStateListener current in arrayList)
                        {
                            current.onDeviceUpdateResult(false, SMBLErrorCode.CODE_SMARTBUILDER_FIRMWARE_UPDATE_FAIL);
                        }
                        return;
                    }
                    return;
                }
            }
            // END carries mFirmwareVersionIdx + 1, the checksum and the unpadded image length,
            // which together let the device check what it received.
            packetSize = 12;
            ByteBuffer byteBuffer2 = ByteBuffer.allocate(packetSize);
            byteBuffer2.putInt(this.mFirmwareVersionIdx + 1);
            byteBuffer2.putInt(checkSum);
            byteBuffer2.putInt(binSize);
            Log.i("kbm", "firmware end // mFirmwareVersionIdx=" + this.mFirmwareVersionIdx + ",checksum=" + checkSum + ",binsize=" + binSize);
            SMBLMessage command3 = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_OSUPDATE_END_QUERY, byteBuffer2.array(), 0, packetSize);
            CommandStatus errCode3 = CommandStatus.WAIT;
            for (int n = 0; n < 5; n++)
            {
                errCode3 = this.writeCommandWaitAck(command3, this.mWaitAckSyncObj, 800L);
                if (CommandStatus.WAIT != errCode3)
                {
                    break;
                }
            }
            if (CommandStatus.OK != errCode3)
            {
                Log.e("kbm", "firmware update end error...");
                this.__firmwareUpdateAbort(mSDK, prevDeviceState);
                if (0 < arrayList.Count)
                {
                    foreach (DeviceStateListener current in arrayList)
                    {
                        current.onDeviceUpdateResult(false, SMBLErrorCode.CODE_SMARTBUILDER_FIRMWARE_UPDATE_FAIL);
                    }
                    return;
                }
                return;
            }
            else
            {
                // Only on this path are the listeners told of success, the SDK's updating flag
                // cleared and the normal 100 timeout restored.
                Log.i("kbm", "firmware update end OK...");
                if (0 < arrayList.Count)
                {
                    foreach (DeviceStateListener current in arrayList)
                    {
                        current.onDeviceUpdateResult(true, 0);
                    }
                }
                mSDK.setIsFirmwareUpdating(false);
                mSDK.onFirmwareUpdateEnd();
                this.mConnection.setTimeout(100);
            }
        }

        /// <summary>
        /// Only stores the values; nothing reaches the device until startMeasure builds its
        /// descriptor from them.
        /// </summary>
        public override void setMeasureSetting(double measureIntervalSec, int measureTimeSec)
        {
            this.mMeasureIntervalSec = measureIntervalSec;
            this.mMeasureTimeSec = (long)measureTimeSec;
        }
        /// <summary>
        /// Fills the shared mCmdMeasureStart_I2CDesc with timing and per-channel I2C access
        /// details, runs per-sensor setup, resets sample counters and calibration state, then sends
        /// RUN. mDeviceState becomes RUNNING only after an OK ack.
        /// </summary>
        public override bool startMeasure()
        {
            this.mCmdMeasureStart_I2CDesc.INT_mode = HBL_INTRRUPT_MODE.HBL_INTERRUPT;
            // The interval in microseconds: 0.01 s gives 10000.
            int num = (int)(this.mMeasureIntervalSec * 1000000.0d);
            this.mCmdMeasureStart_I2CDesc.TimeInterval_US = num;
            // Sample count is total time divided by interval: 60 s at 0.01 s gives 6000. A result
            // of zero or less, such as a measure time of 0, becomes int.MaxValue, so sampling goes
            // on until stopMeasure.
            this.mCmdMeasureStart_I2CDesc.ReadWriteCount = (int)((double)this.mMeasureTimeSec * (1.0d / this.mMeasureIntervalSec));
            if (this.mCmdMeasureStart_I2CDesc.ReadWriteCount <= 0)
            {
                this.mCmdMeasureStart_I2CDesc.ReadWriteCount = 2147483647;
            }
            this.mCmdMeasureStart_I2CDesc.AppEvnet = 0;
            this.mCmdMeasureStart_I2CDesc.AppEventCount = 1;
            this.mCmdMeasureStart_I2CDesc.Reserved1 = 0;
            this.mCmdMeasureStart_I2CDesc.EventOption = 0;
            for (int i = 0; i < 4; i++)
            {
                this.mCmdMeasureStart_I2CDesc.Data_Index[i] = 0;
                if (this.mSensorInfo[i] != null)
                {
                    SensorDInfoImpl sensorDInfoImpl = this.mSensorInfo[i];
                    ScSensorInfo staticStatus = sensorDInfoImpl.getStaticStatus();
                    this.mCmdMeasureStart_I2CDesc.ChannelEnable[i] = 1;
                    // Every enabled channel samples at the one shared interval.
                    this.mCmdMeasureStart_I2CDesc.SamplingTime_US[i] = this.mCmdMeasureStart_I2CDesc.TimeInterval_US;

                    // Sensor-specific one-shot setup is written before the RUN command goes out.
                    __startMeasure_Init(i, sensorDInfoImpl, num);

                    this.mCmdMeasureStart_I2CDesc.Reserved4[i] = (int)staticStatus.uid_code;
                    // Below 1000 µs per sample, an analog ZMD sensor is read as raw ADC data
                    // instead of through its usual access type.
                    if (num < 1000 && sensorDInfoImpl.mIsAnalogZmd)
                    {
                        mCmdMeasureStart_I2CDesc.IIC_Ptype[i] = I2C_PROTOCOL_TYPE.READ_ADC_DATA;
                    }
                    else
                    {
                        mCmdMeasureStart_I2CDesc.IIC_Ptype[i] = sensorDInfoImpl.getSccAccessType();
                    }
                    this.mCmdMeasureStart_I2CDesc.SlaveAddr[i] = staticStatus.SCCAccess.nsccAddress;
                    this.mCmdMeasureStart_I2CDesc.IIC_clk[i] = staticStatus.SCCAccess.nsccSpeed;
                    this.mCmdMeasureStart_I2CDesc.IIC_Bnum[i] = sensorDInfoImpl.getSccAccessReadByteCount();
                    this.mCmdMeasureStart_I2CDesc.Data_MaxSize[i] = 2147483647;
                    this.mCmdMeasureStart_I2CDesc.MultiCount[i] = (byte)staticStatus.SCCAccess.unitAccessList.Count;
                    // Unit-access entries are stored at i * 8 + j, which gives each channel 8
                    // slots, so a sensor can use at most 8 entries without running into the next
                    // channel's slots.
                    for (int j = 0; j < this.mCmdMeasureStart_I2CDesc.MultiCount[i]; j++)
                    {
                        UnitAccess unitAccess = staticStatus.SCCAccess.unitAccessList[j];
                        this.mCmdMeasureStart_I2CDesc.WordAddr[i * 8 + j] = (byte)unitAccess.nsccWordAddress;
                        this.mCmdMeasureStart_I2CDesc.DataBitMask[i * 8 + j] = unitAccess.nsccReadBitmask;
                        this.mCmdMeasureStart_I2CDesc.Setup_Write_Ptype[i * 8 + j] = (int)unitAccess.nsccSetupType;
                        this.mCmdMeasureStart_I2CDesc.Setup_Write_WordAddr[i * 8 + j] = (byte)unitAccess.nsccSetupWordAddress;
                        this.mCmdMeasureStart_I2CDesc.Setup_Write_Bnum[i * 8 + j] = (byte)unitAccess.nsccSetupBytenum;
                        this.mCmdMeasureStart_I2CDesc.Setup_Write_Data[i * 8 + j] = unitAccess.sccSetupDatas;
                        this.mCmdMeasureStart_I2CDesc.Setup_Write_Delay[i * 8 + j] = unitAccess.sccSetupDelay;
                    }
                }
                else
                {
                    this.mCmdMeasureStart_I2CDesc.ChannelEnable[i] = 0;
                    this.mCmdMeasureStart_I2CDesc.SamplingTime_US[i] = 0;
                }
            }
            Log.d(TAG, "@startMeasure // ReadWriteCount = " + this.mCmdMeasureStart_I2CDesc.ReadWriteCount);
            Log.d(TAG, "@startMeasure // TimeInterval_US = " + this.mCmdMeasureStart_I2CDesc.TimeInterval_US);
            // Counters start at 1, so the first sample read back gets time 1 × interval rather
            // than 0.
            ArrayUtil.fill(this.mMeasuredDataCounts, 1);
            this._Calibration.onMeasureStartInit();

            byte[] buf = this.mCmdMeasureStart_I2CDesc.serializeData();
            SMBLMessage command = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_RUN_QUERY, buf, 0, buf.Length);
            CommandStatus errCode = CommandStatus.WAIT;
            for (int j = 0; j < 5; j++)
            {
                errCode = this.writeCommandWaitAck(command, this.mWaitAckSyncObj, 800L);
                if (CommandStatus.WAIT != errCode)
                {
                    break;
                }
            }
            if (CommandStatus.OK != errCode)
            {
                Log.e(TAG, "Measure start error=");
                return false;
            }
            this.mDeviceState = DeviceState.RUNNING;
            return true;
        }
        /// <summary>
        /// One-shot setup for sensors that need a register write before sampling; any other sensor
        /// needs none and gives true. For the motion B types, one byte is written: 128 plus
        /// SEC_TO_US divided by the sampling time in microseconds, rounded.
        /// </summary>
        private bool __startMeasure_Init(int channel, SensorDInfoImpl sensorInfo, double samplingtimeUS)
        {
            switch (sensorInfo.getSensorId())
            {
                case SENSOR_ID_CODE.SMBL_KTYPE_MOTION_B:
                case SENSOR_ID_CODE.SMBL_KTYPE_MOTION_B_PENDULUM:
                    byte[] data = new byte[1] { (byte)(128 + Math.Round(SEC_TO_US / samplingtimeUS)) };
                    return mOneShotWriteDelegator._writeSimple_32Byte(channel,
                        (byte)sensorInfo.getStaticStatus().SCCAccess.nsccAddress,
                        data, 1);
                case SENSOR_ID_CODE.SMBL_TRIAXIALACCELERATION:
                    return _InitSensor._TriaxialAcceleration(channel, sensorInfo);
                case SENSOR_ID_CODE.SMBL_PHOTOGATE_DIGITAL:
                    // Stored photogate data is cleared so readings from an earlier run don't carry
                    // over.
                    sensorInfo.clearPhotogateData();
                    return _InitSensor._PhotogateDigital0x1e(channel, sensorInfo);
                default:
                    return true;
            }
        }

        /// <summary>
        /// Sends STOP and, on OK, returns the device to CONNECTED and sets the interval back to 1.0
        /// s, which a later startMeasure will use unless setMeasureSetting is called again. Motion
        /// B sensors then get a stop byte written and photogate data is cleared.
        /// </summary>
        public override bool stopMeasure()
        {
            SMBLMessage command = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_STOP_QUERY);
            CommandStatus errCode = CommandStatus.WAIT;
            for (int i = 0; i < 5; i++)
            {
                errCode = this.writeCommandWaitAck(command, this.mWaitAckSyncObj, 800L);
                if (CommandStatus.WAIT != errCode)
                {
                    break;
                }
            }
            if (CommandStatus.OK != errCode)
            {
                Log.e(TAG, "STOP MEASURE FAIL !!");
                return false;
            }
            Log.d(TAG, "STOP MEASURE OK!!");

            this.mDeviceState = DeviceState.CONNECTED;
            this.mMeasureIntervalSec = 1.0d;

            this._Calibration.onMeasureStopInit();
            for (int i = 0; i < 4; i++)
            {
                SensorDInfoImpl sensor = mSensorInfo[i];
                if(sensor == null)
                {
                    continue;
                }
                switch(sensor.getSensorId())
                {
                    case SENSOR_ID_CODE.SMBL_KTYPE_MOTION_B:
                    case SENSOR_ID_CODE.SMBL_KTYPE_MOTION_B_PENDULUM:
                        byte[] data = new byte[1] { 133 };
                        bool result = mOneShotWriteDelegator._writeSimple_32Byte(i,
                                        (byte)sensor.getStaticStatus().SCCAccess.nsccAddress, 
                                        data, 1);
                        // A failed stop byte is only logged; stopMeasure still reports success
                        // once STOP itself was acknowledged.
                        if(result == false)
                        {
                            Log.e(TAG, "SMBL_KTYPE_MOTION_B Stop Command ACK FAIL!!!!!");
                        }
                        break;
                    case SENSOR_ID_CODE.SMBL_PHOTOGATE_DIGITAL:
                        sensor.clearPhotogateData();
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Drains the samples that _readAndParse has buffered for each channel, calibrating each
        /// one with its timestamp; the lock on _readAndParse guards its buffers and pending counts
        /// during the drain. Empty and cable channels get null in retValues, and the result is
        /// always true.
        /// </summary>
        internal override bool readMeasureData(SensorDInfoImpl[] retValues)
        {
            lock (_readAndParse)
            {
                for (int i = 0; i < 4; i++)
                {
                    bool enabled = this.mSensorInfo[i] != null && !(SENSOR_ID_CODE.SC_CABLE == this.mSensorInfo[i].getSensorId());
                    if (enabled)
                    {
                        SensorDInfoImpl sensorInfo = this.mSensorInfo[i];
                        int measuredCnt = mMeasuredDataCounts[i];

                        bool mIsDigitalPhotogateSensor = sensorInfo.getSensorId() == SENSOR_ID_CODE.SMBL_PHOTOGATE_DIGITAL &&
                            (sensorInfo.mPhotogateSccDataType == SENSOR_DATA_TYPE.SC_DTYPE_INT32_DIGITAL_PHOTOGATE);

                        // The number of pending samples is read once, and exactly that many are
                        // consumed and later subtracted.
                        int realCount = _readAndParse.mMeasuredDataCounts[i];
                        if(0 < realCount)
                        {
                            int multiblockNum = mCmdMeasureStart_I2CDesc.MultiCount[i];
                            CircularBuffer<int> buffer = _readAndParse.mMeasuredDataBuffer[i];
                            for (int j = 0; j < realCount; j++)
                            {
                                double time;
                                if (mIsDigitalPhotogateSensor)
                                {
                                    // The digital photogate in its INT32 data type is timed by
                                    // sample index, not by seconds.
                                    time = measuredCnt + j;
                                }
                                else
                                {
                                    // With measuredCnt 1 and interval 0.5 s, three pending samples
                                    // get times 0.5, 1.0 and 1.5.
                                    time = (measuredCnt + j) * this.mMeasureIntervalSec;
                                }
                                // Each sample takes MultiCount ints from the channel's circular
                                // buffer, one per unit-access entry set in startMeasure.
                                buffer.pop(mSensorMeasureValueRaw, multiblockNum);
                                this._Calibration.doCalibration(sensorInfo, time, mSensorMeasureValueRaw, (float)this.mMeasureIntervalSec);
                            }
                            // Advancing the counter keeps time continuous across calls: the next
                            // read starts at measuredCnt + realCount.
                            mMeasuredDataCounts[i] += realCount;
                        }
                        else
                        {
                            Log.d(TAG, string.Format("@readMeasureData // channel = {0}, dataCount = {1}", i, realCount));
                        }

                        sensorInfo.clearSnapshotCache();
                        retValues[i] = sensorInfo;
                        // Subtracting, rather than zeroing, takes away only the samples consumed
                        // in this pass.
                        _readAndParse.mMeasuredDataCounts[i] -= realCount;
                    }
                    else
                    {
                        retValues[i] = null;
                    }
                }
                return true;
            }
        }


        /// <summary>
        /// Only stores the interval for later use.
        /// </summary>
        public override void setSnapshotSetting(float snapshotInterval)
        {
            this.mSnapshotInterval = snapshotInterval;
        }

        /// <summary>
        /// Reads all channels in one call, then calibrates each sensor's raw snapshot at time 0
        /// with a fixed 0.2 interval and builds its snapshot cache. When the read fails, retValues
        /// is left untouched and false is returned.
        /// </summary>
        internal override bool readSnapshotData(SensorDInfoImpl[] retValues)
        {
            bool success = mOneShotReadDelegator._readSnapShotMultiChannel();
            if(success)
            {
                for (int i = 0; i < 4; i++)
                {
                    bool enabled = this.mSensorInfo[i] != null && !(SENSOR_ID_CODE.SC_CABLE == this.mSensorInfo[i].getSensorId());
                    if (enabled)
                    {
                        _Calibration.doCalibration(mSensorInfo[i], 0, mSensorSnapshotValueRaw[i],0.2f);
                        mSensorInfo[i].makeSnapshotCache();
                        retValues[i] = mSensorInfo[i];
                    }
                    else
                    {
                        retValues[i] = null;
                    }
                }
            }
            return success;
        }


        /// <summary>
        /// Changes one calibration point and rewrites the whole set: the 7 current points (user
        /// points if set, otherwise factory ones) are copied, pointIndex gets the new value paired
        /// with the sensor's current ADC reading, and the set is sent. Only calibratable K-type
        /// sensors qualify, and any exception becomes false.
        /// </summary>
        public override bool setCalibration(int channel, int pointIndex, float pointValue)
        {
            SensorDInfoImpl sensorInfo = mSensorInfo[channel];
            if (sensorInfo == null || (SENSOR_ID_CODE.SC_CABLE == sensorInfo.getSensorId()) || !sensorInfo.canUserCalibration() || !sensorInfo.isKType())
            {
                return false;
            }
            // The arrays are MULTISAMPLING_BLOCK_NUM long but only the first 7 entries are copied;
            // the rest stay 0.
            float[] pointValues = new float[MULTISAMPLING_BLOCK_NUM];
            int[] curADCValue = new int[MULTISAMPLING_BLOCK_NUM];
            if (sensorInfo.mIsUserCalibrationSet)
            {
                for (int i = 0; i < 7; i++)
                {
                    pointValues[i] = sensorInfo.mKTypeCoEfficients_SensorValue_ByUser[i];
                    curADCValue[i] = sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[i];
                }
            }
            else
            {
                for (int i = 0; i < 7; i++)
                {
                    pointValues[i] = sensorInfo.mKTypeCoEfficients_SensorValue_ByFactory[i];
                    curADCValue[i] = sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[i];
                }
            }
            pointValues[pointIndex] = pointValue;
            curADCValue[pointIndex] = sensorInfo.mKTypeCurADCValue;
            try
            {
                return __SetKType_Calibration(channel, pointValues, curADCValue, false);
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Sends all-zero points with factoryReset set, which also forces the point count to 0.
        /// </summary>
        public override bool resetCalibration(int channel)
        {
            SensorDInfoImpl sensorInfo = mSensorInfo[channel];
            if (sensorInfo == null || (SENSOR_ID_CODE.SC_CABLE == sensorInfo.getSensorId()) || !sensorInfo.canUserCalibration())
            {
                return false;
            }
            float[] pointValues = new float[MULTISAMPLING_BLOCK_NUM];
            int[] curADCValue = new int[MULTISAMPLING_BLOCK_NUM];
            ArrayUtil.fill(pointValues, 0.0f);
            ArrayUtil.fill(curADCValue, 0);
            try
            {
                return __SetKType_Calibration(channel, pointValues, curADCValue, true);
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Three steps run in order and short-circuit: write the calibration info, reload it into
        /// the sensor descriptor, restart the K-type sensor. The first step that fails stops the
        /// chain and gives false.
        /// </summary>
        private bool __SetKType_Calibration(int channel, float[] dataValues, int[] adcValues, bool factoryReset)
        {
            // The point count comes from the sensor's calibration function; a factory reset
            // overrides it to 0.
            int calibFuncCnt = EnumUtil.SENSOR_CAL_FUNCS_getCalibrationPointCount(mSensorInfo[channel].getCalibFunc().ncalFunction);
            if (factoryReset)
            {
                calibFuncCnt = 0;
            }

            if (mOneShotWriteDelegator.writeKType_CalibInfo(channel, false, calibFuncCnt, adcValues, dataValues)
                && _InitSensor._Ktype_Calibrationinfos(channel, mSensorInfo[channel])
                && _InitSensor._KType_StartCommand(channel))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Refused for an empty channel or a sensor that doesn't allow zero setting; otherwise the
        /// sensor object handles it.
        /// </summary>
        public override bool setCurrentValueAsZero(int channel, bool setAsZero)
        {
            SensorDInfoImpl sensorInfo = mSensorInfo[channel];
            if (sensorInfo == null || !(sensorInfo.canZeroSet()))
            {
                return false;
            }
            return sensorInfo.setCurrentValueAsZero(setAsZero);
        }

        /// <summary>
        /// Same gate as zero setting, canZeroSet, before the custom value goes to the sensor.
        /// </summary>
        public override bool setCurrentValueAsCustomSet(int channel, bool isSetCustomValue, double value)
        {
            SensorDInfoImpl sensorInfo = mSensorInfo[channel];
            if (sensorInfo == null || !(sensorInfo.canZeroSet()))
            {
                return false;
            }
            return sensorInfo.setCurrentValueAsCustomSet(isSetCustomValue,value);
        }

        /// <summary>
        /// Checks the range index against the unit's list, stores the choice on the sensor, then
        /// re-initializes the sensor so the device uses it. Only triaxial acceleration, light and
        /// digital photogate have a re-init here; for any other id the range is already stored but
        /// false is returned.
        /// </summary>
        public override bool setRange(int channel, int unitIndex, int rangeIndex)
        {
            SensorDInfoImpl sensorInfo = mSensorInfo[channel];
            if (sensorInfo == null || !sensorInfo.canRangeChange())
            {
                return false;
            }
            if (rangeIndex < 0 || sensorInfo.getUnit(unitIndex).Ranges.Count <= rangeIndex)
            {
                return false;
            }
            sensorInfo.setUnitRange(unitIndex, rangeIndex);
            try
            {
                bool success = false;
                switch (sensorInfo.getSensorId())
                {
                    case SENSOR_ID_CODE.SMBL_TRIAXIALACCELERATION:
                        success = _InitSensor._TriaxialAcceleration(channel, sensorInfo);
                        break;
                    case SENSOR_ID_CODE.SMBL_LIGHT:
                    case SENSOR_ID_CODE.SMBL_LIGHT_EEPROM:
                        success = _InitSensor._Light0x23(channel, sensorInfo);
                        break;
                    case SENSOR_ID_CODE.SMBL_PHOTOGATE_DIGITAL:
                        success = _InitSensor._PhotogateDigital0x1e(channel, sensorInfo);
                        break;
                }
                return success;
            }
            catch (Exception ex)
            {
                Log.e(TAG, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Device-specific commands chosen by number; cmdParam entries must be boxed ints, since
        /// they are unboxed with (int) casts. An unknown number gives false.
        /// </summary>
        public override bool doSpecialCommand(int cmd, object[] cmdParam)
        {
            switch (cmd)
            {
                case 4096: //Sensor Select
                    {
                        try
                        {
                            return mOneShotWriteDelegator.writeSmartLinker2InnerSensorSelect((int)cmdParam[0]);
                        }
                        catch (Exception ex)
                        {
                            Log.e(TAG, ex.ToString());
                            return false;
                        }
                    }
                case 4352:
                    {
                        int channel = (int)cmdParam[0];
                        SensorDInfoImpl sensorInfo = mSensorInfo[channel];
                        byte[] value = new byte[1] { 0xC0 };
                        bool result = mOneShotWriteDelegator._writeSimple_32Byte(channel,
                                        (byte)(sensorInfo.getStaticStatus().SCCAccess.nsccAddress),
                                        value, 1);
                        if (result == false)
                        {
                            Log.e("Motion Pendulum", "CONTROL_READY Write Fail");
                            return false;
                        }
                        Log.d("Motion Pendulum", "CONTROL_READY Write Success");
                        return true;
                    }
                // The low 12 bits of sampleTime go out as three nibbles tagged 0xD0, 0xE0 and
                // 0xF0, then 0xC5: sampleTime 0x123 becomes D3, E2, F1, C5. Higher bits are
                // dropped.
                case 4353:
                    {
                        int channel = (int)cmdParam[0];
                        int sampleTime = (int)cmdParam[1];
                        SensorDInfoImpl sensorInfo = mSensorInfo[channel];
                        byte[] values = new byte[4]{
                            (byte)(0xD0 | ((sampleTime >> 0) & 0x0F)),
                            (byte)(0xE0 | ((sampleTime >> 4) & 0x0F)),
                            (byte)(0xF0 | ((sampleTime >> 8) & 0x0F)),
                            0xC5
                    };
                        bool result = mOneShotWriteDelegator._writeEachSingleByte(channel,
                                        (byte)(sensorInfo.getStaticStatus().SCCAccess.nsccAddress),
                                        values, 4);
                        if (result == false)
                        {
                            Log.e("Motion Pendulum", "CONTROL_START Write Fail");
                            return false;
                        }
                        Log.d("Motion Pendulum", "CONTROL_START Write Success");
                        return true;
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// Writes the message bytes straight to the connection with no ack wait or retry, unlike
        /// writeCommandWaitAck.
        /// </summary>
        private void writeCommand(SMBLMessage cmd)
        {
            this.mConnection.writeBytes(cmd.getByteArray());
        }
    }
}
