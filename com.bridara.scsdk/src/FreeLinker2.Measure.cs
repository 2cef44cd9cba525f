/*
 * Handles a FreeLinker2 device's firmware upload, starting and stopping a measurement, reading
 * streamed and snapshot data, calibration, zero and range settings, and sending text commands.
 * setMeasureSetting stores the interval and duration. startMeasure turns these and the four
 * mSensorInfo channels into mCmdMeasureStart_I2CDesc, sends it with the RUN query and sets RUNNING
 * once the device acknowledges. readMeasureData then drains samples queued in _readAndParse, using
 * the MultiCount and mMeasuredDataCounts that startMeasure set, and stopMeasure sends STOP and
 * resets per-sensor state. Most device queries go through writeCommandWaitAck and are retried
 * while the status stays WAIT, and text commands pass through writeCommand and
 * createFreeLinkerPayload.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using com.bridara.common;

namespace com.bridara.scsdk
{
    public partial class FreeLinker2 : SMBLDevice
    {
        /// <summary>
        /// Uploads binary1 in fixed-size blocks between an INIT query and an END query. Listeners
        /// from the SDK hear about the start, the progress after each block and the final result.
        /// Once the INIT query has been acknowledged, every failure reports
        /// CODE_SMARTBUILDER_FIRMWARE_UPDATE_FAIL and then calls __firmwareUpdateAbort with the
        /// saved previous device state.
        /// </summary>
        internal void firmwareUpdate(byte[] binary1, byte[] binary2)
        {
            // The connection timeout is -1 while the update runs. It is set back to 100 when the
            // update ends or stops after it has started.
            this.mConnection.setTimeout(-1);
            // The INIT query carries no payload.
            SMBLMessage command = SMBLMessage.createMessage(
                SMBLMessage.Cmd.MTSYNC_CMD_OSUPDATE_INIT_QUERY, null, 0, 0);

            CommandStatus commandStatus = CommandStatus.WAIT;

            // Up to 5 tries of 800 ms each. The loop stops at the first status that is not WAIT,
            // so a failure status ends the retries at once.
            for (int i = 0; i < 5; i++)
            {
                commandStatus = this.writeCommandWaitAck(command, this.mWaitAckSyncObj, 800L);
                if (CommandStatus.WAIT != commandStatus)
                {
                    break;
                }
            }

            // An unacknowledged INIT returns before the device state or any listener is touched.
            if (commandStatus != CommandStatus.OK)
            {
                return;
            }

            // The previous state is kept so that every abort path can hand it to
            // __firmwareUpdateAbort.
            DeviceState prevDeviceState = this.mDeviceState;
            this.mDeviceState = DeviceState.DEVICE_UPDATE;
            // The list obtained here is used for every notification in this call, so listeners
            // registered later during the update are not notified.
            List<DeviceStateListener> listenrClone = this.mSDK.getDeviceStateListenerClone();
            if (0 < listenrClone.Count)
            {
                foreach (DeviceStateListener listener in listenrClone)
                {
                    listener.onDeviceUpdateStart();
                }
            }

            // A negative side flag aborts before any block is sent. Listeners still get
            // onDeviceUpdateStart first and then the failure result.
            if (this.mFirmwareSideFlag < 0)
            {
                Log.e("fwupdate", "firmware update side  error...side=" + this.mFirmwareSideFlag);
                foreach (DeviceStateListener listener in listenrClone)
                {
                    listener.onDeviceUpdateResult(false, SMBLErrorCode.CODE_SMARTBUILDER_FIRMWARE_UPDATE_FAIL);
                }
                this.__firmwareUpdateAbort(this.mSDK, prevDeviceState);
                return;
            }

            DEVICE_TYPE deviceType = this.getType();

            // blocksize and binarySour are only assigned for a FreeLinker2 device type.
            int blocksize = 0;
            int totalbinSize = 0;
            byte[] binarySour = null;
            if (DEVICE_TYPE.FreeLinker2 == deviceType)
            {
                blocksize = FREELINKER2_FIRMWARE_BIN_WRITE_BLOCK_SIZE;
                binarySour = binary1;
            }

            byte[] binarySource = null;

            totalbinSize = binarySour.Length;
            // The block count rounds up by always adding one. With a block size of 256, a
            // 1000-byte binary gives 1000/256+1 = 4 blocks in a 1024-byte buffer. A 1024-byte
            // binary gives 5 blocks, the last one made entirely of padding.
            int blockCount = binarySour.Length / blocksize + 1;
            binarySource = new byte[blockCount * blocksize];

            Array.Copy(binarySour, 0, binarySource, 0, binarySour.Length);
            // Everything past the real binary is filled with 0xFF, so the last block is sent at
            // full size.
            ArrayUtil.fill<byte>(binarySource, binarySour.Length, binarySource.Length, (byte)255);

            // The checksum is a plain int sum of the byte values of the unpadded binary only. The
            // 0xFF padding is not included.
            int checkSum = 0;
            for (int j = 0; j < binarySour.Length; j++)
            {
                checkSum += (int)binarySour[j] & 255;
            }

            // Each WRITE packet is the block index, then the block size, each written with putInt,
            // then the block's bytes.
            int packetSize = 8 + blocksize;
            ByteBuffer byteBuffer = ByteBuffer.allocate(packetSize);
            int timeoutCount = 0;
            for (int k = 0; k < blockCount; k++)
            {
                // The single buffer is reset and reused for every block. Its array() is passed
                // with length packetSize.
                byteBuffer.reset();
                byteBuffer.putInt(k);
                byteBuffer.putInt(blocksize);
                byteBuffer.put(binarySource, k * blocksize, blocksize);

                Log.i("fwupdate", "try firmware write // block=" + k);

                SMBLMessage command2 = SMBLMessage.createMessage(
                    SMBLMessage.Cmd.MTSYNC_CMD_OSUPDATE_WRITE_QUERY, byteBuffer.array(), 0, packetSize);

                CommandStatus commandStatus2 = CommandStatus.WAIT;
                // Each block gets up to 20 tries with a 20 ms ack wait, using its own sync object.
                // timeoutCount counts timeouts across all blocks and is never reset per block.
                for (int l = 0; l < 20; l++)
                {
                    Log.i("fwupdate", "Send CheckSum = 0x" + command2.getCheckSum().ToString("X"));

                    commandStatus2 = this.writeCommandWaitAck(
                        command2, this.mWaitAckSyncObj_FirmwareUpdate, 20L);

                    if (CommandStatus.WAIT != commandStatus2)
                    {
                        break;
                    }

                    timeoutCount++;
                    Log.e("fwupdate", "firmware download wait ack TIMEOUT!! ....block=" + k);
                }

                // A block that never gets an OK status ends the whole update: either 20 WAIT
                // statuses in a row, or any other status. No later blocks are sent.
                if (commandStatus2 != CommandStatus.OK)
                {
                    Log.e("fwupdate", "firmware download error...block=" + k);
                    if (0 < listenrClone.Count)
                    {
                        foreach (DeviceStateListener listener in listenrClone)
                        {
                            listener.onDeviceUpdateResult(false, SMBLErrorCode.CODE_SMARTBUILDER_FIRMWARE_UPDATE_FAIL);
                        }
                    }
                    this.__firmwareUpdateAbort(this.mSDK, prevDeviceState);
                    return;
                }

                // Progress goes out only after a block is acknowledged. It carries the total block
                // count, the zero-based index of the block just written and the running timeout
                // total.
                if (0 < listenrClone.Count)
                {
                    foreach (DeviceStateListener listener in listenrClone)
                    {
                        listener.onDeviceUpdateProgress(blockCount, k, timeoutCount);
                    }
                }
            }

            // The END payload is three ints: mFirmwareVersionIdx + 1, the checksum and the
            // original unpadded binary length.
            packetSize = 12;
            ByteBuffer byteBuffer2 = ByteBuffer.allocate(packetSize);
            byteBuffer2.putInt(this.mFirmwareVersionIdx + 1);
            byteBuffer2.putInt(checkSum);
            byteBuffer2.putInt(totalbinSize);

            Log.i("fwupdate", "firmware end // mFirmwareVersionIdx=" + mFirmwareVersionIdx + ",checksum=" + checkSum + ",binsize=" + totalbinSize);

            SMBLMessage command3 = SMBLMessage.createMessage(
                SMBLMessage.Cmd.MTSYNC_CMD_OSUPDATE_END_QUERY, byteBuffer2.array(), 0, packetSize);

            CommandStatus commandStatus3 = CommandStatus.WAIT;

            // Same pattern as INIT: up to 5 tries of 800 ms, stopping at the first status that is
            // not WAIT.
            for (int m = 0; m < 5; m++)
            {
                commandStatus3 = this.writeCommandWaitAck(command3, this.mWaitAckSyncObj, 800L);

                if (CommandStatus.WAIT != commandStatus3)
                {
                    break;
                }
            }

            if (commandStatus3 != CommandStatus.OK)
            {
                Log.e("fwupdate", "firmware update end error...");
                if (0 < listenrClone.Count)
                {
                    foreach (DeviceStateListener listener in listenrClone)
                    {
                        listener.onDeviceUpdateResult(false, SMBLErrorCode.CODE_SMARTBUILDER_FIRMWARE_UPDATE_FAIL);
                    }
                }
                this.__firmwareUpdateAbort(this.mSDK, prevDeviceState);
                return;
            }
            Log.i("fwupdate", "firmware update end OK...");
            if (0 < listenrClone.Count)
            {
                foreach (DeviceStateListener listener in listenrClone)
                {
                    listener.onDeviceUpdateResult(true, 0);
                }
            }
            // On success the SDK updating flag is cleared and the update end is reported.
            this.mSDK.setIsFirmwareUpdating(false);
            this.mSDK.onFirmwareUpdateEnd();
            this.mConnection.setTimeout(100);
        }

        /// <summary>
        /// Only stores the values, without checking them. startMeasure reads both values, and
        /// readMeasureData uses the interval to timestamp samples.
        /// </summary>
        public override void setMeasureSetting(double measureIntervalSec, int measureTimeSec)
        {
            this.mMeasureIntervalSec = measureIntervalSec;
            this.mMeasureTimeSec = measureTimeSec;
        }

        /// <summary>
        /// Builds the measure-start descriptor from the stored settings and the current sensors,
        /// resets the sample counters and calibration state, then sends RUN. It returns false if
        /// RUN is not acknowledged with OK, and in that case the device state stays as it was.
        /// </summary>
        public override bool startMeasure()
        {
            this.mCmdMeasureStart_I2CDesc.INT_mode = HBL_INTRRUPT_MODE.HBL_INTERRUPT;

            // The interval is converted to microseconds with SEC_TO_US and truncated to int. The
            // same value is the global interval, the per-channel sampling time and the rate input
            // to __startMeasure_Init.
            int num = (int)(this.mMeasureIntervalSec * SEC_TO_US);

            this.mCmdMeasureStart_I2CDesc.TimeInterval_US = num;

            // The number of reads is the duration divided by the interval, truncated, so 10 s at
            // 0.5 s gives 20. A result of zero or less, such as a duration of 0, is replaced with
            // int.MaxValue.
            this.mCmdMeasureStart_I2CDesc.ReadWriteCount = (int)(this.mMeasureTimeSec * (1.0 / this.mMeasureIntervalSec));
            if (this.mCmdMeasureStart_I2CDesc.ReadWriteCount <= 0)
            {
                this.mCmdMeasureStart_I2CDesc.ReadWriteCount = int.MaxValue;
            }

            this.mCmdMeasureStart_I2CDesc.AppEvnet = 0;
            this.mCmdMeasureStart_I2CDesc.AppEventCount = 1;
            this.mCmdMeasureStart_I2CDesc.Reserved1 = 0;
            this.mCmdMeasureStart_I2CDesc.EventOption = 0;

            // The descriptor has four channels. A channel with no sensor is only marked disabled
            // with a sampling time of 0, and its other fields keep whatever they held before.
            for (int i = 0; i < 4; i++)
            {
                this.mCmdMeasureStart_I2CDesc.Data_Index[i] = 0;
                if (this.mSensorInfo[i] != null)
                {
                    SensorDInfoImpl sensorDInfoImpl = this.mSensorInfo[i];
                    ScSensorInfo staticStatus = sensorDInfoImpl.getStaticStatus();

                    this.mCmdMeasureStart_I2CDesc.ChannelEnable[i] = 1;
                    this.mCmdMeasureStart_I2CDesc.SamplingTime_US[i] = this.mCmdMeasureStart_I2CDesc.TimeInterval_US;
                    // Sensor-specific setup is written to the device here, before the RUN command
                    // is sent.
                    this.__startMeasure_Init(i, sensorDInfoImpl, (double)num);
                    this.mCmdMeasureStart_I2CDesc.Reserved4[i] = (int)staticStatus.uid_code;

                    // An analog ZMD sensor sampled faster than every 1000 microseconds is read as
                    // ADC data instead of with its usual access type.
                    if (num < 1000 && sensorDInfoImpl.mIsAnalogZmd)
                    {
                        this.mCmdMeasureStart_I2CDesc.IIC_Ptype[i] = I2C_PROTOCOL_TYPE.READ_ADC_DATA;
                    }
                    else
                    {
                        this.mCmdMeasureStart_I2CDesc.IIC_Ptype[i] = sensorDInfoImpl.getSccAccessType();
                    }

                    this.mCmdMeasureStart_I2CDesc.SlaveAddr[i] = staticStatus.SCCAccess.nsccAddress;
                    this.mCmdMeasureStart_I2CDesc.IIC_clk[i] = staticStatus.SCCAccess.nsccSpeed;
                    this.mCmdMeasureStart_I2CDesc.IIC_Bnum[i] = sensorDInfoImpl.getSccAccessReadByteCount();
                    this.mCmdMeasureStart_I2CDesc.Data_MaxSize[i] = int.MaxValue;
                    // The 099 pressure sensor uses only the first access entry, whatever the
                    // length of its unitAccessList.
                    if (SENSOR_ID_CODE.MBL_PRESSURE_099 == sensorDInfoImpl.getSensorId())
                    {
                        this.mCmdMeasureStart_I2CDesc.MultiCount[i] = 1;
                    }
                    else
                    {
                        this.mCmdMeasureStart_I2CDesc.MultiCount[i] = (byte)staticStatus.SCCAccess.unitAccessList.Count;
                    }

                    // The per-access arrays hold eight slots per channel, and entry j of channel i
                    // is at i*8+j. For example, channel 2 entry 1 lands at index 17. MultiCount
                    // entries are read from unitAccessList, so the list must have at least that
                    // many.
                    for (int j = 0; j < (int)this.mCmdMeasureStart_I2CDesc.MultiCount[i]; j++)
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

            // The counters start at 1, not 0. readMeasureData uses them as the first sample index,
            // so the first sample is timestamped at one full interval.
            ArrayUtil.fill<int>(this.mMeasuredDataCounts, 1);
            // Calibration state is reset before RUN is sent, whether or not the device then
            // acknowledges.
            this._Calibration.onMeasureStartInit();

            byte[] arg_50E_0 = this.mCmdMeasureStart_I2CDesc.serializeData();

            SMBLMessage command = SMBLMessage.createMessage(
                SMBLMessage.Cmd.MTSYNC_CMD_RUN_QUERY, arg_50E_0, 0, arg_50E_0.Length);

            CommandStatus commandStatus = CommandStatus.WAIT;
            for (int k = 0; k < 5; k++)
            {
                commandStatus = this.writeCommandWaitAck(command, this.mWaitAckSyncObj, 800L);
                if (CommandStatus.WAIT != commandStatus)
                { break; }
            }

            if (commandStatus != CommandStatus.OK)
            {
                Log.e(TAG, "Measure start error=");
                return false;
            }

            // The start time and RUNNING are set only after an OK acknowledgement.
            this.mMeasureStartTime = DateTime.Now;
            this.mDeviceState = DeviceState.RUNNING;
            return true;
        }

        /// <summary>
        /// Runs per-sensor setup before a measurement. Its result is true for sensors that need
        /// nothing and for MBL_PG_023, whose photogate data is only cleared. The other handled
        /// sensors return the result of their device write.
        /// </summary>
        private bool __startMeasure_Init(int channel, SensorDInfoImpl sensorInfo, double samplingtimeUS)
        {
            SENSOR_ID_CODE sensorId = sensorInfo.getSensorId();
            switch (sensorId)
            {
                case SENSOR_ID_CODE.SMBL_KTYPE_MOTION_B:
                case SENSOR_ID_CODE.SMBL_KTYPE_MOTION_B_PENDULUM:
                    byte[] motion = new byte[1];
                    // Motion sensors get one byte: 128 plus the number of samples per second,
                    // rounded. For example, if samplingtimeUS is SEC_TO_US/20, the byte is 148.
                    motion[0] = (byte)(128.0 + Math.Round(SEC_TO_US / samplingtimeUS));
                    return this.mOneShotWriteDelegator._writeSimple_32Byte(
                        channel,
                        (byte)sensorInfo.getStaticStatus().SCCAccess.nsccAddress, motion, 1);

                case SENSOR_ID_CODE.SMBL_TRIAXIALACCELERATION:

                    return this._InitSensor._TriaxialAcceleration(channel, sensorInfo);

                case SENSOR_ID_CODE.MBL_PG_023:
                    sensorInfo.clearPhotogateData();
                    break;

                case SENSOR_ID_CODE.SMBL_PHOTOGATE_DIGITAL:
                    sensorInfo.clearPhotogateData();

                    return this._InitSensor._PhotogateDigital0x1e(channel, sensorInfo);
            }
            return true;
        }

        /// <summary>
        /// Sends STOP with up to 5 tries. Only on an OK status does it return the device to
        /// CONNECTED and reset the measurement and sensor state. A failed stop-byte write to a
        /// motion sensor is only logged and does not change the true result.
        /// </summary>
        public override bool stopMeasure()
        {
            SMBLMessage command = SMBLMessage.createMessage(
                SMBLMessage.Cmd.MTSYNC_CMD_STOP_QUERY, null, 0, 0);

            CommandStatus commandStatus = CommandStatus.WAIT;
            for (int qq = 0; qq < 5; qq++)
            {
                commandStatus = this.writeCommandWaitAck(command, this.mWaitAckSyncObj, 800L);
                if (CommandStatus.WAIT != commandStatus)
                { break; }
            }
            if (commandStatus != CommandStatus.OK)
            {
                Log.e(TAG, "STOP MEASURE FAIL !!");
                return false;
            }

            Log.d(TAG, "STOP MEASURE OK!!");
            // mMeasureStartTime is also reset to now on a stop.
            this.mMeasureStartTime = DateTime.Now;

            this.mDeviceState = DeviceState.CONNECTED;

            // The interval goes back to 1.0 s. A later startMeasure without a new
            // setMeasureSetting measures at 1 s.
            this.mMeasureIntervalSec = 1.0;

            this._Calibration.onMeasureStopInit();

            for (int i = 0; i < 4; i++)
            {
                SensorDInfoImpl sensorDInfoImpl = this.mSensorInfo[i];
                if (sensorDInfoImpl != null)
                {
                    switch (sensorDInfoImpl.getSensorId())
                    {
                        case SENSOR_ID_CODE.SMBL_KTYPE_MOTION_B:
                        case SENSOR_ID_CODE.SMBL_KTYPE_MOTION_B_PENDULUM:
                            byte[] motion = new byte[1];
                            motion[0] = 133;
                            bool ret = this.mOneShotWriteDelegator._writeSimple_32Byte(
                                i, (byte)sensorDInfoImpl.getStaticStatus().SCCAccess.nsccAddress, motion, 1);
                            if (ret == false)
                            {
                                Log.e(TAG, "SMBL_KTYPE_MOTION_B Stop Command ACK FAIL!!!!!");
                            }
                            break;
                        case SENSOR_ID_CODE.MBL_PG_023:
                            sensorDInfoImpl.clearPhotogateData();
                            break;
                        case SENSOR_ID_CODE.SMBL_PHOTOGATE_DIGITAL:
                            sensorDInfoImpl.clearPhotogateData();
                            break;

                    }
                }
            }
            return true;
        }

        /// <summary>
        /// For each occupied non-cable channel, pops every pending sample from _readAndParse and
        /// timestamps it. Each sample is fed through _Calibration, and the sensor object is
        /// returned in retValues at the channel's index. Empty or cable channels get null. The
        /// whole pass happens inside one lock on _readAndParse, and the method always returns true.
        /// </summary>
        internal override bool readMeasureData(SensorDInfoImpl[] retValues)
        {
            lock (this._readAndParse)
            {
                for (int channel = 0; channel < 4; channel++)
                {
                    if (mSensorInfo[channel] != null && SENSOR_ID_CODE.SC_CABLE != mSensorInfo[channel].getSensorId())
                    {
                        SensorDInfoImpl sensorInfo = mSensorInfo[channel];
                        // noffset is the index of the next sample for this channel, counted since
                        // startMeasure set it to 1.
                        int noffset = this.mMeasuredDataCounts[channel];
                        bool isPhotogateDigitaSensor =
                            sensorInfo.getSensorId() == SENSOR_ID_CODE.SMBL_PHOTOGATE_DIGITAL
                                && sensorInfo.mPhotogateSccDataType == SENSOR_DATA_TYPE.SC_DTYPE_INT32_DIGITAL_PHOTOGATE;

                        int pendingSensorDataCount = _readAndParse.mMeasuredDataCounts[channel];
                        if (0 < pendingSensorDataCount)
                        {
                            int multiCount = mCmdMeasureStart_I2CDesc.MultiCount[channel];
                            CircularBuffer<int> dataQueue = _readAndParse.mMeasuredDataBuffer[channel];
                            for (int sensorMeasuredDataIdx = 0; sensorMeasuredDataIdx < pendingSensorDataCount; sensorMeasuredDataIdx++)
                            {
                                double measuredAtSec;
                                // The int32 digital photogate is given the sample index itself as
                                // its time value. Other sensors get index × interval: at 0.5 s
                                // with noffset 1 and 3 pending, that is 0.5, 1.0 and 1.5, and the
                                // next call starts at 2.0.
                                if (isPhotogateDigitaSensor)
                                {
                                    measuredAtSec = (double)(noffset + sensorMeasuredDataIdx);
                                }
                                else
                                {
                                    measuredAtSec = (noffset + sensorMeasuredDataIdx) * this.mMeasureIntervalSec;
                                }

                                // Each sample takes MultiCount values from the channel queue into
                                // one shared raw buffer, which is overwritten for every sample.
                                dataQueue.pop(this.mSensorMeasureValueRaw, multiCount);
                                _Calibration.doCalibration(
                                    sensorInfo, measuredAtSec, this.mSensorMeasureValueRaw, (float)this.mMeasureIntervalSec);
                            }
                            this.mMeasuredDataCounts[channel] += pendingSensorDataCount;
                        }
                        else
                        {
                            Log.d(TAG, string.Format("@readMeasureData // channel = {0}, dataCount = {1}", channel, pendingSensorDataCount));
                        }

                        // Any snapshot cache is cleared so that the returned sensor reflects the
                        // streamed data.
                        sensorInfo.clearSnapshotCache();
                        retValues[channel] = sensorInfo;
                        // Only the number just processed is subtracted from the pending count.
                        // With nothing pending, this changes nothing.
                        _readAndParse.mMeasuredDataCounts[channel] -= pendingSensorDataCount;
                    }
                    else
                    {
                        retValues[channel] = null;
                    }
                }
            }
            return true;
        }

        public override void setSnapshotSetting(float snapshotInterval)
        {
            this.mSnapshotInterval = snapshotInterval;
        }

        /// <summary>
        /// Reads all channels once through the one-shot read delegator, then calibrates each
        /// occupied non-cable channel from mSensorSnapshotValueRaw. The calibration uses time 0 and
        /// a fixed 0.2 s interval. If the read fails, retValues is left untouched and false is
        /// returned.
        /// </summary>
        internal override bool readSnapshotData(SensorDInfoImpl[] retValues)
        {
            bool getResult = mOneShotReadDelegator._readSnapShotMultiChannel();

            if (getResult)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (this.mSensorInfo[i] != null && this.mSensorInfo[i].getSensorId() != SENSOR_ID_CODE.SC_CABLE)
                    {
                        this._Calibration.doCalibration(mSensorInfo[i], 0.0, this.mSensorSnapshotValueRaw[i], 0.200000003f);
                        // The cache is built before doPostCalibration runs, so the amplifier
                        // adjustment is applied to the latest data block after the cache exists.
                        this.mSensorInfo[i].makeSnapshotCache();

                        this.doPostCalibration(mSensorInfo[i]);

                        retValues[i] = this.mSensorInfo[i];
                    }
                    else
                    {
                        retValues[i] = null;
                    }
                }
            }
            return getResult;
        }

        /// <summary>
        /// Only for the 061 electrode amplifier whose calibration is complete: replaces the first
        /// value of the newest data block with its calibrated value. The sensor must already hold
        /// at least one data block.
        /// </summary>
        private void doPostCalibration(SensorDInfoImpl sensorInfo)
        {
            if (SENSOR_ID_CODE.MBL_ELECTORDE_AMPLIFIER_061 == sensorInfo.getSensorId()
                && sensorInfo.isElectronicAmplifierCalibrationComplete()
            )
            {
                DataBlockPool.BlockImpl block = sensorInfo.mDatas[sensorInfo.mDatas.Count - 1];

                Double value = block.getData(0);

                block.setData(0, sensorInfo.doCalibrationForElectronicAmplifier(value));
            }
        }

        /// <summary>
        /// The 061 amplifier stores the calibration point locally. Every other sensor gets a text
        /// calibration command with a 1-based channel and a 1-based point index. writeCommand
        /// reports nothing back, so true is returned whenever the channel has a sensor.
        /// </summary>
        public override bool setCalibration(int channel, int pointIndex, float pointValue)
        {
            var sensorInfo = this.mSensorInfo[channel];

            if (this.mSensorInfo[channel] == null)
            {
                return false;
            }

            if (SENSOR_ID_CODE.MBL_ELECTORDE_AMPLIFIER_061 == this.mSensorInfo[channel].getSensorId())
            {
                this.mSensorInfo[channel].setCalibrationForElectronicAmplifier(pointIndex, pointValue);
            }
            else
            {
                SMBLMessage.Cmd cmd = SMBLMessage.Cmd.MTSYNC_CMD_CALIBRATION_QUERY;
                FreeLinker2Message cmdMsg = FreeLinker2Message.SENSOR_CALIBRATION;
                this.writeCommand(cmd, cmdMsg, new object[]
                {
                    channel + 1,
                    pointIndex + 1
                });
            }
            return true;
        }

        /// <summary>
        /// Marks the channel and always sets the reload flag, even when isChanged is false.
        /// </summary>
        public override void setChangeSensor(int channel, bool isChanged)
        {
            this.mIsSensorChanged[channel] = isChanged;
            this.mNeedSensorReLoad = true;

        }

        /// <summary>
        /// Works like setCalibration, but the point index sent is 0. setCalibration sends
        /// pointIndex + 1, which is at least 1 for any non-negative index.
        /// </summary>
        public override bool resetCalibration(int channel)
        {
            if (this.mSensorInfo[channel] == null)
            {
                return false;
            }

            if (SENSOR_ID_CODE.MBL_ELECTORDE_AMPLIFIER_061 == this.mSensorInfo[channel].getSensorId())
            {
                this.mSensorInfo[channel].resetElectronicAmplifierCalibration();
            }
            else
            {
                SMBLMessage.Cmd cmd = SMBLMessage.Cmd.MTSYNC_CMD_CALIBRATION_QUERY;
                FreeLinker2Message cmdMsg = FreeLinker2Message.SENSOR_CALIBRATION;
                this.writeCommand(cmd, cmdMsg, new object[]
                {
                    channel+1,
                    0
                });
            }
            return true;
        }

        /// <summary>
        /// The number of calibration points comes from the sensor's calibration function, and a
        /// factory reset forces it to 0. The three device steps are chained with &amp;&amp;, so a
        /// failure skips the steps after it and returns false.
        /// </summary>
        private bool __SetKType_Calibration(int channel, float[] sensorValues, int[] adcValues, bool factoryReset)
        {
            int calibrationPointCount = EnumUtil.SENSOR_CAL_FUNCS_getCalibrationPointCount(this.mSensorInfo[channel].getCalibFunc().ncalFunction);

            if (factoryReset)
            {
                calibrationPointCount = 0;
            }
            if (this.mOneShotWriteDelegator.writeKType_CalibInfo(channel, false, calibrationPointCount, adcValues, sensorValues)
                && this._InitSensor._Ktype_Calibrationinfos(channel, this.mSensorInfo[channel])
                && this._InitSensor._KType_StartCommand(channel))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Declines with false when the channel is empty or the sensor does not allow zero setting.
        /// Otherwise the sensor's own result is returned.
        /// </summary>
        public override bool setCurrentValueAsZero(int channel, bool setAsZero)
        {
            SensorDInfoImpl sensorInfo = this.mSensorInfo[channel];
            if (sensorInfo == null || !sensorInfo.canZeroSet())
            {
                return false;
            }
            return sensorInfo.setCurrentValueAsZero(setAsZero);
        }

        /// <summary>
        /// Uses the same canZeroSet check as setCurrentValueAsZero before applying the custom
        /// value.
        /// </summary>
        public override bool setCurrentValueAsCustomSet(int channel, bool isSetCustomValue, double value)
        {
            SensorDInfoImpl sensorInfo = this.mSensorInfo[channel];
            if (sensorInfo == null || !sensorInfo.canZeroSet())
            {
                return false;
            }
            return sensorInfo.setCurrentValueAsCustomSet(isSetCustomValue, value);
        }

        /// <summary>
        /// Rejects a range index that is below 0 or not less than the unit's range count. Otherwise
        /// it stores the selection on the sensor before any device command is sent.
        /// </summary>
        public override bool setRange(int channel, int unitIndex, int rangeIndex)
        {
            SensorDInfoImpl sensorInfo = this.mSensorInfo[channel];

            if (sensorInfo == null || !sensorInfo.canRangeChange())
            {
                return false;
            }

            if (rangeIndex < 0 || sensorInfo.getUnit(unitIndex).Ranges.Count <= rangeIndex)
            {
                return false;
            }
            sensorInfo.setUnitRange(unitIndex, rangeIndex);

            if (SENSOR_ID_CODE.MBL_PG_023 == sensorInfo.getSensorId())
            {
                try
                {
                    // The photogate is set up through a sequence of commands with sleeps between
                    // them. If that sequence is interrupted, false is returned, but the sensor's
                    // unit range stays changed.
                    this.sensorControl_Photogate(sensorInfo);
                }
                catch (ThreadInterruptedException)
                {
                    return false;
                }
                return true;
            }
            else
            {
                // Ranges are kept 1-based for all four channels and always sent together. Changing
                // one channel therefore resends the stored ranges of the other three.
                this.mSensorRange[channel] = rangeIndex + 1;

                SMBLMessage.Cmd cmd = SMBLMessage.Cmd.MTSYNC_CMD_RANGECHANGE_QUERY;
                FreeLinker2Message cmdMsg = FreeLinker2Message.SET_SENSOR_RANGE;
                this.writeCommand(cmd, cmdMsg, new object[]
                {
                    this.mSensorRange[0],
                    this.mSensorRange[1],
                    this.mSensorRange[2],
                    this.mSensorRange[3]
                });

                System.Threading.Thread.Sleep(100);
                return true;
            }
        }

        /// <summary>
        /// Sends a text command padded to a 32-byte zero-filled payload and waits up to 1000 ms for
        /// its acknowledgement. The status is not returned. If the payload cannot be built, nothing
        /// is sent. Array.Copy throws if the payload is longer than 32 bytes.
        /// </summary>
        private void writeCommand(SMBLMessage.Cmd cmd, FreeLinker2Message msg, object[] param)
        {
            byte[] freeLinkerPayload = this.createFreeLinkerPayload(msg, param);
            if (freeLinkerPayload != null)
            {
                Log.i("writeCommand", System.Text.Encoding.Default.GetString(freeLinkerPayload));

                byte[] destinationArray = new byte[32];
                Array.Copy(freeLinkerPayload, destinationArray, freeLinkerPayload.Length);
                CommandStatus commandStatus = this.writeCommandWaitAck(SMBLMessage.createMessage(
                    cmd, destinationArray, 0, destinationArray.Length), this.mWaitAckSyncObj_FreeLinker2SetRange, 1000L);
            }
        }

        private byte[] createFreeLinkerPayload(FreeLinker2Message cmd, object[] param)
        {
            // A null from bind is passed on as null, which makes writeCommand send nothing.
            // Otherwise the text is encoded as UTF-8.
            string str = cmd.bind(param);
            if (str == null)
            {
                return null;
            }
            return System.Text.Encoding.UTF8.GetBytes(str);
        }

        /// <summary>
        /// Configures the MBL_PG_023 photogate from its selected range index. Range 0 sends only
        /// SENSOR_CONTROL 1. Ranges 1 to 3 send SENSOR_CONTROL 2, then a timing flag triple, then a
        /// slit count, with 100 ms pauses between them. Any other index sends nothing.
        /// </summary>
        private void sensorControl_Photogate(SensorDInfoImpl sensorInfo)
        {
            int selectedRangeIndex = sensorInfo.getUnit(0).SelectedRangeIndex;

            if (0 == selectedRangeIndex)
            {
                this.writeCommand(SMBLMessage.Cmd.MTSYNC_CMD_RANGECHANGE_QUERY
                    , FreeLinker2Message.SENSOR_CONTROL
                    , new object[] { 1 });
                return;
            }
            else if (1 == selectedRangeIndex)
            {
                int mode = sensorInfo.mPhotogateOpt_Time_Mode;
                int slitCount = sensorInfo.mPhotogateOpt_Time_SlitCount;

                this.writeCommand(SMBLMessage.Cmd.MTSYNC_CMD_RANGECHANGE_QUERY
                    , FreeLinker2Message.SENSOR_CONTROL
                    , new object[] { 2 });

                System.Threading.Thread.Sleep(100);

                // Modes 0 and 3 send the same timing flags. A mode outside 0 to 3 sends no timing
                // command, but the pause still happens.
                switch (mode)
                {
                    case 0:
                        this.writeCommand(SMBLMessage.Cmd.MTSYNC_CMD_RANGECHANGE_QUERY
                            , FreeLinker2Message.SET_PHOTOGATE_TIMING
                            , new object[] { 1, 0, 0 });
                        break;
                    case 1:
                        this.writeCommand(SMBLMessage.Cmd.MTSYNC_CMD_RANGECHANGE_QUERY
                            , FreeLinker2Message.SET_PHOTOGATE_TIMING
                            , new object[] { 0, 1, 0 });
                        break;
                    case 2:
                        this.writeCommand(SMBLMessage.Cmd.MTSYNC_CMD_RANGECHANGE_QUERY
                            , FreeLinker2Message.SET_PHOTOGATE_TIMING
                            , new object[] { 0, 0, 1 });
                        break;
                    case 3:
                        this.writeCommand(SMBLMessage.Cmd.MTSYNC_CMD_RANGECHANGE_QUERY
                            , FreeLinker2Message.SET_PHOTOGATE_TIMING
                            , new object[] { 1, 0, 0 });
                        break;
                }
                System.Threading.Thread.Sleep(100);

                // Only mode 3 uses the configured slit count. Modes 0 to 2 always send 1, and any
                // other mode sends no slit-count command.
                switch (mode)
                {
                    case 0:
                    case 1:
                    case 2:
                        this.writeCommand(SMBLMessage.Cmd.MTSYNC_CMD_RANGECHANGE_QUERY
                            , FreeLinker2Message.SET_PHOTOGATE_SLITCOUNT
                            , new object[] { 1 });

                        break;
                    case 3:

                        this.writeCommand(SMBLMessage.Cmd.MTSYNC_CMD_RANGECHANGE_QUERY
                            , FreeLinker2Message.SET_PHOTOGATE_SLITCOUNT
                            , new object[] { slitCount });

                        break;
                }
            }
            else if (2 == selectedRangeIndex)
            {
                this.writeCommand(SMBLMessage.Cmd.MTSYNC_CMD_RANGECHANGE_QUERY
                    , FreeLinker2Message.SENSOR_CONTROL
                    , new object[] { 2 });

                System.Threading.Thread.Sleep(100);

                this.writeCommand(SMBLMessage.Cmd.MTSYNC_CMD_RANGECHANGE_QUERY
                    , FreeLinker2Message.SET_PHOTOGATE_TIMING
                    , new object[] { 0, 1, 0 });

                System.Threading.Thread.Sleep(100);

                this.writeCommand(SMBLMessage.Cmd.MTSYNC_CMD_RANGECHANGE_QUERY
                    , FreeLinker2Message.SET_PHOTOGATE_SLITCOUNT
                    , new object[] { 1 });
            }
            else if (3 == selectedRangeIndex)
            {
                int mode = sensorInfo.mPhotogateOpt_Velocity_Mode;
                this.writeCommand(SMBLMessage.Cmd.MTSYNC_CMD_RANGECHANGE_QUERY
                    , FreeLinker2Message.SENSOR_CONTROL
                    , new object[] { 2 });

                System.Threading.Thread.Sleep(100);

                // Velocity modes 0 and 1 share the flags 1,0,0, and mode 2 sends 0,1,0. The slit
                // count is always 1.
                switch (mode)
                {
                    case 2:
                        this.writeCommand(SMBLMessage.Cmd.MTSYNC_CMD_RANGECHANGE_QUERY
                            , FreeLinker2Message.SET_PHOTOGATE_TIMING
                            , new object[] { 0, 1, 0 });
                        break;
                    case 1:
                        this.writeCommand(SMBLMessage.Cmd.MTSYNC_CMD_RANGECHANGE_QUERY
                            , FreeLinker2Message.SET_PHOTOGATE_TIMING
                            , new object[] { 1, 0, 0 });
                        break;
                    case 0:
                        this.writeCommand(SMBLMessage.Cmd.MTSYNC_CMD_RANGECHANGE_QUERY
                            , FreeLinker2Message.SET_PHOTOGATE_TIMING
                            , new object[] { 1, 0, 0 });
                        break;
                }
                System.Threading.Thread.Sleep(100);

                this.writeCommand(SMBLMessage.Cmd.MTSYNC_CMD_RANGECHANGE_QUERY
                    , FreeLinker2Message.SET_PHOTOGATE_SLITCOUNT
                    , new object[] { 1 });
            }
        }

        /// <summary>
        /// Handles three special commands. Any other command code returns false.
        /// </summary>
        public override bool doSpecialCommand(int cmd, object[] cmdParam)
        {
            bool ret;
            switch (cmd)
            {
                case SpecialCommand.FreeLinker2_Inner_Sensor_Select://FreeLinker2 전용 인터널 센서
                    {
                        try
                        {
                            // Any exception here is logged and turns into false, including a
                            // failed cast of cmdParam[0]. The motion-pendulum cases below do not
                            // catch exceptions.
                            ret = this.mOneShotWriteDelegator.writeSmartLinker2InnerSensorSelect((int)cmdParam[0]);
                        }
                        catch (System.Exception ex)
                        {
                            Log.e(TAG, ex.ToString());
                            ret = false;
                        }
                    }
                    break;
                case SpecialCommand.MotionPendulum_CONTROL_READY:
                    {
                        int channel = (int)cmdParam[0];
                        SensorDInfoImpl sensorInfo = this.mSensorInfo[channel];

                        byte[] bytes = new byte[1];
                        bytes[0] = 192;

                        bool result = this.mOneShotWriteDelegator._writeSimple_32Byte(channel, (byte)sensorInfo.getStaticStatus().SCCAccess.nsccAddress, bytes, 1);
                        if (!result)
                        {
                            Log.e("Motion Pendulum", "CONTROL_READY Write Fail");
                            return false;
                        }
                        Log.d("Motion Pendulum", "CONTROL_READY Write Success");
                        return true;
                    }

                case SpecialCommand.MotionPendulum_CONTROL_START:
                    {
                        int channel = (int)cmdParam[0];
                        int param = (int)cmdParam[1];

                        SensorDInfoImpl sensorInfo = this.mSensorInfo[channel];

                        byte[] bytes = new byte[4];
                        // The low 12 bits of param are split into three nibbles behind the
                        // prefixes 0xD, 0xE and 0xF, followed by a fixed 0xC5. For example, param
                        // 0x123 gives D3, E2, F1, C5. Higher bits are dropped.
                        bytes[0] = (byte)(0xd0 | (param & 0x0000000f));
                        bytes[1] = (byte)(0xe0 | (param & 0x000000f0) >> 4);
                        bytes[2] = (byte)(0xf0 | (param & 0x00000f00) >> 8);
                        bytes[3] = (byte)(0xc5);

                        bool result = this.mOneShotWriteDelegator._writeEachSingleByte(channel, (byte)sensorInfo.getStaticStatus().SCCAccess.nsccAddress, bytes, 4);
                        if (!result)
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

            return ret;
        }

        /// <summary>
        /// Writes the raw message bytes directly to the connection, with no acknowledgement wait
        /// and no retry.
        /// </summary>
        private void writeCommand(SMBLMessage cmd)
        {
            this.mConnection.writeBytes(cmd.getByteArray());
        }
    }
}
