/*
 * Parses measurement acknowledgement packets from the device into per-channel circular buffers,
 * and sends one-shot I2C read commands whose replies are copied into caller arrays.
 * Region_ReadAndParse accepts two packet layouts: a fixed one with a 24-byte header and 4-byte
 * words, and a variable one with a 32-byte header whose sample width comes from each channel's
 * IIC_Bnum. Both parsers lock the parser object while they update mPacketDataCounts,
 * mPacketDataStartIdx, mMeasuredDataBuffer and mMeasuredDataCounts. OneShotReadDelegator fills a
 * shared descriptor, sends it with writeCommandWaitAck while holding mWaitAckSyncObj_Read, and on
 * DONE reads the result from mOneShotReadBuffer or the 32-byte descriptor. SyncObj records the
 * last command, its status and when it was sent.
 */
using System;

using com.bridara.common;
using LibUsbDotNet.DeviceNotify;
using LibUsbDotNet;
using LibUsbDotNet.Main;

namespace com.bridara.scsdk
{
    public partial class FreeLinker2 : SMBLDevice
    {
        private partial class Region_ReadAndParse
        {
            /// <summary>
            /// Handles the fixed-layout ack: a 24-byte header followed by every channel's data back
            /// to back, with each channel's byte count stored as an int in the header.
            /// </summary>
            private void process_MeasureDataAck(ByteBuffer measureAck)
            {
                // The lock covers both passes, so a reader of the measured buffers never sees
                // counts updated for only some channels of a packet.
                lock(this)
                {
                    // Channel data starts right after the 24-byte header, and each channel begins
                    // where the previous channel's bytes end.
                    int mPacketBytes = 24;
                    int mBytes = 0;
                    // The first pass walks all four channels, enabled or not, because every
                    // channel's byte count shifts the offsets of the channels after it. For
                    // example, byte counts of 16 and 8 give 4 and 2 words, starting at offsets 24
                    // and 40.
                    for (int ci = 0; ci < 4; ci++)
                    {
                        // The byte counts sit at header offsets 8, 12, 16 and 20, which is (2 +
                        // channel) * 4.
                        int chBytes = measureAck.getIntAt((2 + (ci)) * 4);
                        mPacketDataCounts[ci] = (chBytes) / 4;
                        mPacketDataStartIdx[ci] = (mPacketBytes + mBytes);
                        mBytes += chBytes;
                    }
                    // The second pass copies data only for channels enabled in the measure-start
                    // descriptor. Data from disabled channels is still skipped over through the
                    // offsets computed above.
                    for (int ci = 0; ci < 4; ci++)
                    {
                        if (mParent.mCmdMeasureStart_I2CDesc.ChannelEnable[ci] != 0)
                        {
                            int wi = mPacketDataCounts[ci];
                            // A word count above MULTISAMPLING_BLOCK_NUM ends the whole method, so
                            // this channel and every later channel in the packet are dropped.
                            // Channels already stored are kept.
                            if (MULTISAMPLING_BLOCK_NUM < wi)
                            {
                                Log.e(TAG, "@ReadThrad @process_MeasureDataAck // Data Counts(" + wi + ") is bigger than MULTISAMPLING_BLOCK_NUM");
                                return;
                            }

                            // Each word is a 4-byte int at start + iw * 4 and is pushed into the
                            // channel's circular buffer in arrival order.
                            for (int iw = 0; iw < wi; iw++)
                            {
                                int buf_idx = mPacketDataStartIdx[ci] + iw * 4;
                                mMeasuredDataBuffer[ci].push_back(measureAck.getIntAt(buf_idx));
                            }
                            // Counts whole measurements rather than words. For example, 6 words
                            // with MultiCount 3 add 2, and any remainder is lost by integer
                            // division.
                            mMeasuredDataCounts[ci] += wi / mParent.mCmdMeasureStart_I2CDesc.MultiCount[ci];
                        }
                    }
                }
            }

            /// <summary>
            /// Handles the variable-layout ack. The header is 32 bytes, and each channel's sample
            /// width is taken from IIC_Bnum. Packets that arrive while the device is not RUNNING
            /// are discarded.
            /// </summary>
            private void process_MeasureDataVariableSizeAck(ByteBuffer measureAck)
            {
                //RUNNING 상태가 아닌데 데이터가 올라온 경우가 발생함.
                if(DeviceState.RUNNING != mParent.mDeviceState)
                {
                    // Outside RUNNING, the packet is dropped and every channel's counts and
                    // buffered samples are cleared, so stale data cannot mix with the next run.
                    lock(this)
                    {
                        ArrayUtil.fill(mMeasuredDataCounts, 0);
                        for (int ci = 0; ci < mMeasuredDataBuffer.Length; ci++)
                        {
                            mMeasuredDataBuffer[ci].clear();
                        }
                    }
                    return;
                }



                lock(this)
                {


                    // The header here is 32 bytes, and the per-channel byte counts sit at offsets
                    // 12, 16, 20 and 24, which is (3 + channel) * 4.
                    int mPacketBytes = 32;
                    int mBytes = 0;
                    // The offset pass skips disabled channels without adding their bytes, so the
                    // enabled channels are packed one after another from offset 32.
                    for (int ci = 0; ci < 4; ci++)
                    {
                        if (mParent.mCmdMeasureStart_I2CDesc.ChannelEnable[ci] == 0)
                        {
                            mPacketDataCounts[ci] = 0;
                            continue;
                        }

                        int chBytes = measureAck.getIntAt((3 + (ci)) * 4);
                        int MULTICOUNT = mParent.mCmdMeasureStart_I2CDesc.MultiCount[ci];
                        int IIC_BYTENUM = mParent.mCmdMeasureStart_I2CDesc.IIC_Bnum[ci];
                        // An IIC_Bnum of 0 selects the 4-byte int layout (case 0 below), so 4
                        // bytes per read are used to turn the byte count into a read count.
                        if (0 == IIC_BYTENUM)
                        {
                            IIC_BYTENUM = 4;
                        }


                        // Worked example: with chBytes 12, IIC_Bnum 2 and MultiCount 3, there are
                        // 6 reads, which give 2 measurements.
                        int chushBytes_I2CScan = chBytes / IIC_BYTENUM;  // 측정 명령한 채널의 실제 측정 count
                        mPacketDataCounts[ci] = chushBytes_I2CScan / MULTICOUNT;	// I2CScan 은 1Byte 씩 읽으므로 4 바이트씩 읽는 측정을 위해서는 MULTICOUNT 나눠줌.

                        // A channel whose count comes out zero or less keeps count 0, so the copy
                        // pass below skips it, and it does not advance the offset.
                        if (mPacketDataCounts[ci] <= 0)
                        {
                            Log.e("SK", "채널은 enable 인데, 데이터가 없는 경우!!!. 이런 경우가 많은가???");
                            continue;
                        }
                        
                        
                        // Only a channel that reaches this line gets a start index. The copy pass
                        // reads it only for channels whose count is positive.
                        mPacketDataStartIdx[ci] = (mPacketBytes + mBytes); // BUFFER START POINT
                        mBytes += chBytes;
                    }


                    // The copy pass pushes every single read, MultiCount reads per measurement,
                    // into the channel's buffer. mMeasuredDataCounts grows by the measurement
                    // count, not by the number of reads.
                    for (int ci = 0; ci < 4; ci++)
                    {
                        if (mPacketDataCounts[ci] <= 0)
                        {
                            continue;
                        }

                        int CH_MULTICOUNT = mParent.mCmdMeasureStart_I2CDesc.MultiCount[ci];
                        int CH_START_IDX = mPacketDataStartIdx[ci];
                        int _CountOfMeasuredData = mPacketDataCounts[ci];
                        CircularBuffer<int> _chMeasuredBuffer = mMeasuredDataBuffer[ci];

                        //Add count
                        mMeasuredDataCounts[ci] += _CountOfMeasuredData;


                        // buf_idx is recomputed for every read, as start + (measurement *
                        // MultiCount + read) * width. For example, with start 32, width 2,
                        // MultiCount 3, measurement 1 and read 2, buf_idx is 32 + 5 * 2 = 42.
                        int buf_idx = 0; // IT CAN BE => DATA-PACKET IDX IN THE MEASURE-ACK-BUFFER
                        for (int iData = 0; iData < _CountOfMeasuredData; iData++)
                        {
                            for (int iMulti = 0; iMulti < CH_MULTICOUNT; iMulti++)
                            {
                                // 로그를 남겨도 간헐적으로 넘어오는 경우 발생
                                if (CH_START_IDX >= 4096 || CH_START_IDX <= 0)
                                {
                                    // A start index outside 1..4095 makes the method log and
                                    // return. Channels already copied and their added counts stay,
                                    // and later channels in the packet are not stored.
                                    Log.e(TAG, "==============================================================");
                                    Log.e(TAG, "byte_read_idx=" + CH_START_IDX + ",ch_data_count=" + _CountOfMeasuredData + ",didx=" + iData);
                                    Log.e(TAG, "==============================================================");
                                    return;
                                }

                                int IIC_BYTENUM = mParent.mCmdMeasureStart_I2CDesc.IIC_Bnum[ci];
                                // The switch picks how many bytes each read takes and how they are
                                // turned into an int. Widths 1 to 3 are masked so the stored value
                                // is never negative.
                                switch (IIC_BYTENUM)
                                {
                                    // Case 0 reads a full 4-byte int through ByteBuffer.getIntAt,
                                    // while case 4 goes through ByteUtil with the false flag used
                                    // by the 2- and 3-byte cases.
                                    case 0: // It means I2C_L version => 4byte(low-bit) + 4byte(high-bit)
                                        buf_idx = CH_START_IDX + (iData * CH_MULTICOUNT + iMulti) * 4;
                                        _chMeasuredBuffer.push_back(measureAck.getIntAt(buf_idx));
                                        break;
                                    // A single byte is masked with 0xFF, which gives a value from
                                    // 0 to 255.
                                    case 1:
                                        buf_idx = CH_START_IDX + (iData * CH_MULTICOUNT + iMulti);
                                        _chMeasuredBuffer.push_back(0xFF & measureAck.getAt(buf_idx));
                                        break;
                                    // The 16-bit value is masked to its low 16 bits, so a result
                                    // of -1 is stored as 65535.
                                    case 2:
                                        buf_idx = CH_START_IDX + (iData * CH_MULTICOUNT + iMulti) * 2;
                                        _chMeasuredBuffer.push_back(0xFFFF & ByteUtil.castByteArray_To_Int16(measureAck.array(), buf_idx, false));
                                        break;
                                    case 3:
                                        buf_idx = CH_START_IDX + (iData * CH_MULTICOUNT + iMulti) * 3;
                                        _chMeasuredBuffer.push_back(0xFFFFFF & ByteUtil.castByteArray_To_Int24(measureAck.array(), buf_idx, false));
                                        break;
                                    case 4:
                                        buf_idx = CH_START_IDX + (iData * CH_MULTICOUNT + iMulti) * 4;
                                        _chMeasuredBuffer.push_back(ByteUtil.castByteArray_To_Int32(measureAck.array(), buf_idx, false));
                                        break;
                                    // An unsupported width only logs. Nothing is pushed for that
                                    // read, although the measurement count was already added
                                    // above.
                                    default:
                                        Log.e("Critical", "ReadData channel=" + ci + ", readByteNum=" + mParent.mCmdMeasureStart_I2CDesc.IIC_Bnum[ci]);
                                        break;
                                }
                            }
                        }

                    }
                }
            }
        }


        /// <summary>
        /// Records which command is pending, its current status, and when it was written, so a
        /// waiter can measure how long it has waited.
        /// </summary>
        internal class SyncObj
        {
            public readonly string mTag;
            private Int64 mWriteTime = 0L;
            private SMBLMessage.Cmd mCmd = SMBLMessage.Cmd.MTSYNC_CMD_UNDEFINED;
            /// <summary>
            /// mFlag is internal rather than private, so code outside this class can change the
            /// status directly without going through resetFlag.
            /// </summary>
            internal CommandStatus mFlag = CommandStatus.WAIT;

            public SyncObj(string tag)
            {
                this.mTag = tag;
            }

            /// <summary>
            /// Returns the milliseconds elapsed since the last resetFlag call. Before any reset,
            /// mWriteTime is 0, so the value is the full current clock reading.
            /// </summary>
            public Int64 getWaitTime()
            {
                return SystemUtil.currentTimeMillis() - mWriteTime;
            }

            /// <summary>
            /// Sets the command and status together and restarts the wait clock from now.
            /// </summary>
            public void resetFlag(SMBLMessage.Cmd cmd, CommandStatus flag)
            {
                this.mCmd = cmd;
                this.mFlag = flag;
                mWriteTime = SystemUtil.currentTimeMillis();
            }

            public CommandStatus getFlag()
            {
                return mFlag;
            }

            public SMBLMessage.Cmd getCmd()
            {
                return mCmd;
            }

        }

        public partial class OneShotReadDelegator
        {
            /// <summary>
            /// The owning device. Its read sync object, sensor info, and one-shot reply buffer are
            /// used by every read method here.
            /// </summary>
            private readonly FreeLinker2 mParent;

            /// <summary>
            /// A single descriptor is reused by every snapshot-style read. Each method rewrites the
            /// fields it needs while holding mWaitAckSyncObj_Read.
            /// </summary>
            internal I2C_IoTimeEventDesc mI2CDesc_Read;
            internal I2C_ReadWriteSimpleDesc mI2CDesc_Read32Byte;

            /// <summary>
            /// Records whether the last snapshot command was the full multi-channel query. Only if
            /// so may an identical descriptor be sent as the shorter SIMPLE query.
            /// </summary>
            private bool mLastCmdIs_SnapShotMultiChannel = false;
            private byte[] mLastCmdBytes_SnapShotMultiChannel = null;

            /// <summary>
            /// Sets the descriptor up for one-shot use: zero interval, one read/write, and an app
            /// event count of 1. These values are never changed by the methods shown.
            /// </summary>
            public OneShotReadDelegator(FreeLinker2 parent)
            {
                mParent = parent;
                mI2CDesc_Read = new I2C_IoTimeEventDesc();
                mI2CDesc_Read.INT_mode = HBL_INTRRUPT_MODE.HBL_ONESHOT;
                mI2CDesc_Read.TimeInterval_US = 0;
                mI2CDesc_Read.ReadWriteCount = 1;
                mI2CDesc_Read.AppEvnet = 0;
                mI2CDesc_Read.AppEventCount = 1;

                mLastCmdIs_SnapShotMultiChannel = false;
                mLastCmdBytes_SnapShotMultiChannel = null;

                mI2CDesc_Read32Byte = new I2C_ReadWriteSimpleDesc();
            }

            // I2C_PROTOCOL_TYPE 은 SNAP SHOT READ에서 여권없음(I2CSCAN 에서만 유효)
            // 명령 버퍼 내용이 이전과 동일한 경우 사이즈가 작은 SIMPLE 명령을 사용.
            public bool _readSnapShotMultiChannel()
            {
                // The lock serializes every read method that shares mI2CDesc_Read and
                // mOneShotReadBuffer. One call's descriptor and reply cannot interleave with
                // another's.
                lock (mParent.mWaitAckSyncObj_Read)
                {

                    // Every channel with sensor info that is not SC_CABLE is enabled and filled
                    // from that sensor's static access description. Other channels are disabled.
                    for (int ci = 0; ci < mParent.mSensorInfo.Length; ci++)
                    {
                        if (mParent.mSensorInfo[ci] != null && SENSOR_ID_CODE.SC_CABLE != mParent.mSensorInfo[ci].getSensorId())
                        {
                            SensorDInfoImpl chInfoDescSupport = mParent.mSensorInfo[ci] as SensorDInfoImpl;
                            ScSensorInfo sensor = chInfoDescSupport.getStaticStatus();

                            mI2CDesc_Read.ChannelEnable[ci] = 1;
                            mI2CDesc_Read.Reserved4[ci] = (int)chInfoDescSupport.getSensorId();
                            mI2CDesc_Read.IIC_Ptype[ci] = chInfoDescSupport.getSccAccessType();
                            mI2CDesc_Read.SlaveAddr[ci] = sensor.SCCAccess.nsccAddress;
                            mI2CDesc_Read.IIC_clk[ci] = sensor.SCCAccess.nsccSpeed;
                            mI2CDesc_Read.IIC_Bnum[ci] = chInfoDescSupport.getSccAccessReadByteCount();
                            // For a FreeLinker2 device, slave address 0x22 overrides the sensor's
                            // read byte count with 4.
                            if(mParent.mDeviceType == DEVICE_TYPE.FreeLinker2
                                && mI2CDesc_Read.SlaveAddr[ci] == 0x22)
                            {
                                mI2CDesc_Read.IIC_Bnum[ci] = 4;
                            }
                            // Each channel owns eight consecutive entries in the per-unit arrays,
                            // indexed ci * 8 + j. One entry is filled for each unit access of the
                            // sensor.
                            mI2CDesc_Read.MultiCount[ci] = (Byte)(sensor.SCCAccess.unitAccessList.Count);
                            for (int j = 0; j < mI2CDesc_Read.MultiCount[ci]; j++)
                            {
                                UnitAccess unit = sensor.SCCAccess.unitAccessList[j];
                                mI2CDesc_Read.WordAddr[ci * 8 + j] = (byte)unit.nsccWordAddress;
                                mI2CDesc_Read.DataBitMask[ci * 8 + j] = unit.nsccReadBitmask;
                                mI2CDesc_Read.Setup_Write_Ptype[ci * 8 + j] = (int)unit.nsccSetupType;
                                mI2CDesc_Read.Setup_Write_WordAddr[ci * 8 + j] = (byte)unit.nsccSetupWordAddress;
                                mI2CDesc_Read.Setup_Write_Bnum[ci * 8 + j] = (byte)unit.nsccSetupBytenum;
                                mI2CDesc_Read.Setup_Write_Data[ci * 8 + j] = unit.sccSetupDatas;
                                mI2CDesc_Read.Setup_Write_Delay[ci * 8 + j] = unit.sccSetupDelay;
                            }
                        }
                        else
                        {
                            mI2CDesc_Read.ChannelEnable[ci] = 0;
                        }
                    }

                    SMBLMessage cmdMsgReadData = null;
                    // The serialized descriptor is compared byte for byte with the one last sent.
                    // An identical descriptor goes out as the SIMPLE query with no payload.
                    byte[] serialized_buf = mI2CDesc_Read.serializeData();
                    if(mLastCmdIs_SnapShotMultiChannel && null != mLastCmdBytes_SnapShotMultiChannel && ArrayUtil.equals(serialized_buf, mLastCmdBytes_SnapShotMultiChannel))
                    {
                        cmdMsgReadData = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_SNAPSHOT_READ_SIMPLE_QUERY, null, 0, 0);
                    }
                    else
                    {
                        cmdMsgReadData = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_SNAPSHOT_READ_QUERY, serialized_buf, 0, serialized_buf.Length);
                    }
                    
                    // Makes a single attempt with a 1000 ms wait, unlike the other reads here,
                    // which retry up to five times.
                    CommandStatus ret = mParent.writeCommandWaitAck(cmdMsgReadData, mParent.mWaitAckSyncObj_Read, 1000L);
                    // The descriptor bytes are remembered only after DONE, so a failed send never
                    // enables the SIMPLE query next time.
                    if (CommandStatus.DONE == ret)
                    {
                        mLastCmdIs_SnapShotMultiChannel = true;
                        mLastCmdBytes_SnapShotMultiChannel = serialized_buf;

                        int ResultStart_IDX = 0;
                        for (int ci = 0; ci < mParent.mSensorInfo.Length; ci++)
                        {
                            if (mParent.mSensorInfo[ci] != null && SENSOR_ID_CODE.SC_CABLE != mParent.mSensorInfo[ci].getSensorId())
                            {
                                int data_Multicount = mI2CDesc_Read.MultiCount[ci];
                                for (int j = 0; j < data_Multicount; j++)
                                {
                                    // The reply holds one 32-byte slot per channel with one int
                                    // per unit. For example, channel 2, unit 1 is read at 2 * 32 +
                                    // 4 = 68.
                                    ResultStart_IDX = ci * 8 * 4 + j * 4;
                                    mParent.mSensorSnapshotValueRaw[ci][j] = mParent.mOneShotReadBuffer.getIntAt(ResultStart_IDX);
                                }

                            }
                        }
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Reads one value from a single channel described by a scan info. It returns that
            /// value as an unsigned 64-bit number, or null if the command never reaches DONE.
            /// </summary>
            public Int64? _readBySensorScanInfo(int channel, ScScanInfo ssinfo)
            {
                lock (mParent.mWaitAckSyncObj_Read)
                {
                    // Reserved4 and ChannelEnable are cleared so that channels enabled by an
                    // earlier snapshot are not read again. Only the requested channel is enabled.
                    ArrayUtil.fill(mI2CDesc_Read.Reserved4, 0);
                    ArrayUtil.fill(mI2CDesc_Read.ChannelEnable, (byte)0);

                    mI2CDesc_Read.ChannelEnable[channel] = 1;
                    mI2CDesc_Read.IIC_Ptype[channel] = ssinfo.nsccAccessType;
                    mI2CDesc_Read.SlaveAddr[channel] = ssinfo.nsccAddress;
                    mI2CDesc_Read.IIC_clk[channel] = ssinfo.nsccSpeed;
                    mI2CDesc_Read.IIC_Bnum[channel] = (Byte)ssinfo.nsccReadbyteNum;
                    // Reads a single unit with no setup write; a Setup_Write_Ptype of -1 is
                    // written for it, as in the EEPROM, K-type and simple reads.
                    mI2CDesc_Read.MultiCount[channel] = 1;
                    for (int j = 0; j < mI2CDesc_Read.MultiCount[channel]; j++)
                    {
                        mI2CDesc_Read.WordAddr[channel * 8 + j] = (byte)ssinfo.nsccWordAddress;
                        mI2CDesc_Read.DataBitMask[channel * 8 + j] = ssinfo.nsccReadBitmask;
                        mI2CDesc_Read.Setup_Write_Ptype[channel * 8 + j] = -1;
                    }

                    byte[] serialized_buf = mI2CDesc_Read.serializeData();
                    SMBLMessage cmdMsgReadData = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_SNAPSHOT_READ_QUERY, serialized_buf, 0, serialized_buf.Length);

                    
                    // This call overwrites the shared descriptor, so the next multi-channel
                    // snapshot must send the full query again rather than the SIMPLE one.
                    mLastCmdIs_SnapShotMultiChannel = false;

                    int ResultStart_IDX = channel * 8 * 4;
                    CommandStatus status = CommandStatus.WAIT;
                    // Retries up to five times, 800 ms each, only while the status stays WAIT. Any
                    // other status ends the loop at once.
                    for (int i = 0; i < 5; i++)
                    {
                        status = mParent.writeCommandWaitAck(cmdMsgReadData, mParent.mWaitAckSyncObj_Read, 800L);
                        if (CommandStatus.WAIT != status)
                        {
                            break;
                        }
                    }

                    if (CommandStatus.DONE == status)
                    {
                        // The raw int at the start of the channel's 32-byte slot is passed through
                        // getUnsignedInt before being returned.
                        return getUnsignedInt(mParent.mOneShotReadBuffer.getIntAt(ResultStart_IDX));
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            /// <summary>
            /// Reads readBytes bytes from register regAddr at slaveAddr on one channel at 100 kHz.
            /// retArray must hold at least readBytes bytes.
            /// </summary>
            public bool _readEEPROM(int channel, int slaveAddr, byte regAddr, int readBytes, byte[] retArray)
            {
                lock (mParent.mWaitAckSyncObj_Read)
                {
                    ArrayUtil.fill(mI2CDesc_Read.Reserved4, 0);
                    ArrayUtil.fill(mI2CDesc_Read.ChannelEnable, (byte)0);

                    mI2CDesc_Read.ChannelEnable[channel] = 1;
                    mI2CDesc_Read.IIC_Ptype[channel] = I2C_PROTOCOL_TYPE.SCC_READ_ADDRESS_DATA;
                    mI2CDesc_Read.SlaveAddr[channel] = slaveAddr;
                    mI2CDesc_Read.IIC_clk[channel] = I2C_CLK_SPEED.IIC_CLK_100KHZ;
                    // The whole byte count goes into one read, and the bytes come back in order
                    // from the start of the channel's 32-byte reply slot.
                    mI2CDesc_Read.IIC_Bnum[channel] = readBytes;
                    mI2CDesc_Read.MultiCount[channel] = 1;
                    for (int j = 0; j < mI2CDesc_Read.MultiCount[channel]; j++)
                    {
                        mI2CDesc_Read.WordAddr[channel * 8 + j] = regAddr;
                        mI2CDesc_Read.DataBitMask[channel * 8 + j] = -1;
                        mI2CDesc_Read.Setup_Write_Ptype[channel * 8 + j] = -1;
                    }

                    byte[] serialized_buf = mI2CDesc_Read.serializeData();
                    SMBLMessage cmdMsgReadData = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_SNAPSHOT_READ_QUERY, serialized_buf, 0, serialized_buf.Length);

                    mLastCmdIs_SnapShotMultiChannel = false;

                    CommandStatus ret = CommandStatus.WAIT;
                    for (int i = 0; i < 5; i++)
                    {
                        ret = mParent.writeCommandWaitAck(cmdMsgReadData, mParent.mWaitAckSyncObj_Read, 800L);
                        if (CommandStatus.WAIT != ret)
                        {
                            break;
                        }
                    }

                    if (CommandStatus.DONE == ret)
                    {
                        int ResultStart_IDX = 0;
                        ResultStart_IDX = channel * 8 * 4;
                        // On failure, retArray is left untouched and false is returned.
                        for (int ri = 0; ri < readBytes; ri++)
                        {
                            retArray[ri] = mParent.mOneShotReadBuffer.getAt(ResultStart_IDX + ri);
                        }
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            /// <summary>
            /// Reads readBytes consecutive K-type registers one byte at a time. One message is
            /// built, then patched and resent for each register.
            /// </summary>
            public bool _readKTypeEachSingleByte(int channel, int slaveAddr, byte regAddr, int readBytes, byte[] retArray)
            {
                lock (mParent.mWaitAckSyncObj_Read)
                {
                    ArrayUtil.fill(mI2CDesc_Read.Reserved4, 0);
                    ArrayUtil.fill(mI2CDesc_Read.ChannelEnable, (byte)0);

                    mI2CDesc_Read.ChannelEnable[channel] = 1;
                    mI2CDesc_Read.IIC_Ptype[channel] = I2C_PROTOCOL_TYPE.SCC_KTYPE_READ_REG_DATA;
                    mI2CDesc_Read.SlaveAddr[channel] = slaveAddr;
                    mI2CDesc_Read.IIC_clk[channel] = I2C_CLK_SPEED.IIC_CLK_100KHZ;
                    mI2CDesc_Read.IIC_Bnum[channel] = 1;
                    mI2CDesc_Read.MultiCount[channel] = 1;
                    for (int j = 0; j < mI2CDesc_Read.MultiCount[channel]; j++)
                    {
                        mI2CDesc_Read.WordAddr[channel * 8 + j] = regAddr;
                        mI2CDesc_Read.DataBitMask[channel * 8 + j] = -1;
                        mI2CDesc_Read.Setup_Write_Ptype[channel * 8 + j] = -1;
                    }

                    byte[] serialized_buf = mI2CDesc_Read.serializeData();
                    SMBLMessage cmdMsgReadData = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_SNAPSHOT_READ_QUERY, serialized_buf, 0, serialized_buf.Length);

                    mLastCmdIs_SnapShotMultiChannel = false;

                    int ResultStart_IDX = channel * 8 * 4;
                    
                    // The register byte is patched at 12 + KTYPE_REGISTER_USER_POINTS + channel *
                    // 8 in the built message. The channel * 8 term follows the same per-channel
                    // slot indexing as WordAddr.
                    int _byteHeaderSize = 12;
                    int _kTypeReadRegUserPointSize = KTYPE_REGISTER_USER_POINTS;
                    int _sccAccessTypeRW16_32Size
                        = _byteHeaderSize
                        + _kTypeReadRegUserPointSize
                        + channel * 8;
                    ByteBuffer cmdMsgReadDataBuf = cmdMsgReadData.getBuffer();
                    // For example, with regAddr 0x10 and readBytes 3, registers 0x10, 0x11 and
                    // 0x12 are read in turn. The byte cast wraps, so 0xFF + 1 becomes 0x00.
                    for (int ri = 0; ri < readBytes; ri++)
                    {
                        // After the register byte changes, the checksum in the last eight bytes of
                        // the buffer is recomputed, so the patched message stays consistent.
                        cmdMsgReadDataBuf.putAt(_sccAccessTypeRW16_32Size, (byte)(regAddr + ri));

                        // CHECK SUM
                        cmdMsgReadDataBuf.putIntAt(cmdMsgReadDataBuf.capacity() - 8, cmdMsgReadData.computeCheckSum());

                        
                        // Each register gets its own retry loop of up to five 800 ms waits.
                        CommandStatus ret = CommandStatus.WAIT;
                        for (int i = 0; i < 5; i++)
                        {
                            ret = mParent.writeCommandWaitAck(cmdMsgReadData, mParent.mWaitAckSyncObj_Read, 800L);
                            if (CommandStatus.WAIT != ret)
                            {
                                break;
                            }
                        }

                        if (CommandStatus.DONE == ret)
                        {
                            // Only the first byte of the channel's reply slot is taken, because
                            // IIC_Bnum is 1.
                            retArray[ri] = mParent.mOneShotReadBuffer.getAt(ResultStart_IDX);
                        }
                        else
                        {
                            // The first register that fails ends the method with false. Bytes
                            // already read remain in retArray.
                            return false;
                        }
                    }
                }
                return true;
            }

            /// <summary>
            /// Reads readBytes bytes from slaveAddr with no register address, using word address 0
            /// and the no-address read protocol.
            /// </summary>
            public bool _readSimple(int channel, int slaveAddr, int readBytes, byte[] retArray)
            {
                lock (mParent.mWaitAckSyncObj_Read)
                {
                    ArrayUtil.fill(mI2CDesc_Read.ChannelEnable, (byte)0);

                    mI2CDesc_Read.ChannelEnable[channel] = 1;
                    mI2CDesc_Read.IIC_Ptype[channel] = I2C_PROTOCOL_TYPE.SCC_READ_NOADDRESS_DATA;
                    mI2CDesc_Read.SlaveAddr[channel] = slaveAddr;
                    mI2CDesc_Read.IIC_clk[channel] = I2C_CLK_SPEED.IIC_CLK_100KHZ;
                    mI2CDesc_Read.IIC_Bnum[channel] = readBytes;
                    mI2CDesc_Read.MultiCount[channel] = 1;
                    for (int j = 0; j < mI2CDesc_Read.MultiCount[channel]; j++)
                    {
                        mI2CDesc_Read.WordAddr[channel * 8 + j] = 0;
                        mI2CDesc_Read.DataBitMask[channel * 8 + j] = -1;
                        mI2CDesc_Read.Setup_Write_Ptype[channel * 8 + j] = -1;
                    }

                    byte[] serialized_buf = mI2CDesc_Read.serializeData();
                    SMBLMessage cmdMsgReadData = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_SNAPSHOT_READ_QUERY, serialized_buf, 0, serialized_buf.Length);


                    mLastCmdIs_SnapShotMultiChannel = false;

                    // As in the EEPROM read, the bytes come from the start of the channel's
                    // 32-byte slot in mOneShotReadBuffer.
                    int ResultStart_IDX = channel * 8 * 4;
                    CommandStatus status = CommandStatus.WAIT;
                    for (int i = 0; i < 5; i++)
                    {
                        status = mParent.writeCommandWaitAck(cmdMsgReadData, mParent.mWaitAckSyncObj_Read, 800L);
                        if (CommandStatus.WAIT != status)
                        {
                            break;
                        }
                    }

                    if (CommandStatus.DONE == status)
                    {
                        
                        for (int ri = 0; ri < readBytes; ri++)
                        {
                            retArray[ri] = mParent.mOneShotReadBuffer.getAt(ResultStart_IDX + ri);
                        }
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Sends the compact 32-byte read command through the separate mI2CDesc_Read32Byte
            /// descriptor rather than the snapshot descriptor.
            /// </summary>
            public bool _readCompact_32Byte(int channel, int slaveAddr, int readBytes, byte[] retArray)
            {
                lock (mParent.mWaitAckSyncObj_Read)
                {
                    mI2CDesc_Read32Byte.Channel = (Byte)channel;
                    mI2CDesc_Read32Byte.SlaveAddr = (Byte)slaveAddr;
                    // The clock field is set to the constant 4 in all three compact reads. The
                    // channel, address and count are cast to a byte, so values above 255 wrap.
                    mI2CDesc_Read32Byte.IIC_clk = 4;
                    mI2CDesc_Read32Byte.RWCount = (Byte)readBytes;
                    // RWData is zeroed before each send. With no prefix bytes written, this plain
                    // compact read sends an all-zero data area.
                    ArrayUtil.fill(mI2CDesc_Read32Byte.RWData, (byte)0);
                    byte[] serial_buf = mI2CDesc_Read32Byte.serializeData();

                    SMBLMessage cmdMsgRead = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_I2C_ONECHANNEL_READ_32BYTE_QUERY, serial_buf, 0, serial_buf.Length);
                    CommandStatus ret = CommandStatus.WAIT;
                    for (int i = 0; i < 5; i++)
                    {
                        ret = mParent.writeCommandWaitAck(cmdMsgRead, mParent.mWaitAckSyncObj_Read, 800L);
                        if (CommandStatus.WAIT != ret)
                        {
                            break;
                        }
                    }
                    if (CommandStatus.DONE == ret)
                    {
                        // On DONE, the first readBytes bytes of mI2CDesc_Read32Byte.RWData are
                        // copied out unchanged.
                        Array.Copy(mI2CDesc_Read32Byte.RWData, 0, retArray, 0, readBytes);
                        return true;
                    }
                    else
                    {
                        Log.e(TAG, "@readSimple // HBL_Read_Data fail.........");
                    }
                }
                return false;
            }

            /// <summary>
            /// Same as the plain compact read, except that RWData starts with the constant 0x89
            /// followed by the register address.
            /// </summary>
            public bool _readCompactAddress_32Byte(int channel, int slaveAddr, byte regAddr, int readBytes, byte[] retArray)
            {
                lock (mParent.mWaitAckSyncObj_Read)
                {
                    mI2CDesc_Read32Byte.Channel = (Byte)channel;
                    mI2CDesc_Read32Byte.SlaveAddr = (Byte)slaveAddr;
                    mI2CDesc_Read32Byte.IIC_clk = 4;
                    mI2CDesc_Read32Byte.RWCount = (Byte)readBytes;
                    ArrayUtil.fill(mI2CDesc_Read32Byte.RWData, (byte)0);
                    mI2CDesc_Read32Byte.RWData[0] = 0x89;
                    mI2CDesc_Read32Byte.RWData[1] = regAddr;
                    byte[] serial_buf = mI2CDesc_Read32Byte.serializeData();

                    SMBLMessage cmdMsgRead = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_I2C_ONECHANNEL_READ_32BYTE_QUERY, serial_buf, 0, serial_buf.Length);
                    CommandStatus ret = CommandStatus.WAIT;
                    for (int i = 0; i < 5; i++)
                    {
                        ret = mParent.writeCommandWaitAck(cmdMsgRead, mParent.mWaitAckSyncObj_Read, 800L);
                        if (CommandStatus.WAIT != ret)
                        {
                            break;
                        }
                    }
                    if (CommandStatus.DONE == ret)
                    {
                        Array.Copy(mI2CDesc_Read32Byte.RWData, 0, retArray, 0, readBytes);
                        return true;
                    }
                    else
                    {
                        Log.e(TAG, "@readSimple // HBL_Read_Data fail.........");
                    }
                }
                return false;
            }

            /// <summary>
            /// A K-type variant that puts the constant 0x4B and the register address in RWData,
            /// then reverses byte order for reads of 1 to 4 bytes.
            /// </summary>
            public bool _readCompactKType_32Byte(int channel, int slaveAddr, byte regAddr, int readBytes, byte[] retArray)
            {
                lock (mParent.mWaitAckSyncObj_Read)
                {
                    mI2CDesc_Read32Byte.Channel = (Byte)channel;
                    mI2CDesc_Read32Byte.SlaveAddr = (Byte)slaveAddr;
                    mI2CDesc_Read32Byte.IIC_clk = 4;
                    mI2CDesc_Read32Byte.RWCount = (Byte)readBytes;
                    ArrayUtil.fill(mI2CDesc_Read32Byte.RWData, (byte)0);
                    mI2CDesc_Read32Byte.RWData[0] = 0x4B;
                    mI2CDesc_Read32Byte.RWData[1] = regAddr;
                    byte[] serial_buf = mI2CDesc_Read32Byte.serializeData();

                    SMBLMessage cmdMsgRead = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_I2C_ONECHANNEL_READ_32BYTE_QUERY, serial_buf, 0, serial_buf.Length);
                    CommandStatus ret = CommandStatus.WAIT;
                    for (int i = 0; i < 5; i++)
                    {
                        ret = mParent.writeCommandWaitAck(cmdMsgRead, mParent.mWaitAckSyncObj_Read, 800L);
                        if (CommandStatus.WAIT != ret)
                        {
                            break;
                        }
                    }
                    if (CommandStatus.DONE == ret)
                    {
                        // For 2 to 4 bytes, the returned order is reversed. For example, RWData
                        // {0x34, 0x12} with readBytes 2 becomes retArray {0x12, 0x34}.
                        switch(readBytes)
                        {
                            case 1:
                                retArray[0] = mI2CDesc_Read32Byte.RWData[0];
                                break;
                            case 2:
                                retArray[0] = mI2CDesc_Read32Byte.RWData[1];
                                retArray[1] = mI2CDesc_Read32Byte.RWData[0];
                                break;
                            case 3:
                                retArray[0] = mI2CDesc_Read32Byte.RWData[2];
                                retArray[1] = mI2CDesc_Read32Byte.RWData[1];
                                retArray[2] = mI2CDesc_Read32Byte.RWData[0];
                                break;
                            case 4:
                                retArray[0] = mI2CDesc_Read32Byte.RWData[3];
                                retArray[1] = mI2CDesc_Read32Byte.RWData[2];
                                retArray[2] = mI2CDesc_Read32Byte.RWData[1];
                                retArray[3] = mI2CDesc_Read32Byte.RWData[0];
                                break;
                           // Lengths above 4, and zero or negative lengths, fall through to a
                           // plain copy with no reordering.
                           default:
                                Array.Copy(mI2CDesc_Read32Byte.RWData, 0, retArray, 0, readBytes);
                                break;
                        }
                        return true;
                    }
                    else
                    {
                        Log.e(TAG, "@readSimple // HBL_Read_Data fail.........");
                    }
                }
                return false;
            }


            ///////////////////////////////
            //KTYPE상의 SENSOR_CODE읽기

            public int readKTypeSensorId(int channel)
            {
                // Reads four K-type bytes starting at register 120 in one compact read and
                // combines them with the true flag. It returns -1 if the read fails.
                byte[] retVal = new byte[4];
                bool success = _readCompactKType_32Byte(channel, KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS, 120, 4, retVal);
                if(!success)
                {
                    return -1;
                }

                return ByteUtil.castByteArray_To_Int32(retVal, 0, true);
            }
            public int readKTypeSensorIdZero(int channel)
            {
                byte[] retVal = new byte[2];
                // Reads two bytes from register 0 and combines them with the true flag. It returns
                // -1 if the read fails.
                bool success = _readCompactKType_32Byte(channel, KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS, 0, 2, retVal);
                if(!success)
                {
                    return -1;
                }

                return ByteUtil.castByteArray_To_Int16(retVal, 0, true);
            }
            public int readKTypeAtmelSensorId(int channel)
            {
                // The lock is held across all four single-byte reads. Because C# locks are
                // re-entrant, the nested locks in _readCompactKType_32Byte do not block, and no
                // other read can run between them.
                lock (mParent.mWaitAckSyncObj_Read)
                {
                    byte[] retVal = new byte[4];
                    byte[] buff = new byte[1];
                    // Registers 120 to 123 are read one byte at a time into retVal[0] to
                    // retVal[3]. Any failed byte returns -1.
                    for (int i = 0; i < 4; i++)
                    {
                        bool success = _readCompactKType_32Byte(channel, KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS, (byte)(120 + i), 1, buff);
                        if (!success)
                        {
                            return -1;
                        }
                        retVal[i] = buff[0];
                    }
                    // Unlike readKTypeSensorId, the four bytes are combined with the false flag.
                    return ByteUtil.castByteArray_To_Int32(retVal, 0, false);
                }
            }
            //end of KTYPE상의 SENSOR_CODE읽기
            ///////////////////////////////

        }

    }
}
