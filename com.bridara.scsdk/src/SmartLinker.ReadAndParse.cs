/*
 * Turns measurement acknowledgements into per-channel sample queues and performs blocking one-shot
 * I2C reads on the linker's sensor channels. The measurement parser reads per-channel byte counts
 * from the packet header. It lays the channels' data end to end after a 32-byte header and pushes
 * each decoded value into that channel's CircularBuffer. The read delegator fills a reusable
 * descriptor, serializes it into an SMBLMessage and sends it through the parent's
 * writeCommandWaitAck. On an OK status it copies results out of the parent's one-shot read buffer
 * or the descriptor's RWData. Every delegator read holds the parent's mWaitAckSyncObj_Read lock,
 * so reads on one SmartLinker run one at a time.
 */
using System;
using com.bridara.common;

namespace com.bridara.scsdk
{
    /// <summary>
    /// SmartLinker를 제어하기 위한 Class
    /// </summary>
    public partial class SmartLinker : SMBLDevice 
    {
        private partial class Region_ReadAndParse
        {
            /// <summary>
            /// Decodes one variable-size measurement ack in two passes over four channels. The
            /// first pass derives each channel's sample count and data start offset from the
            /// header. The second reads the values, appends them to mMeasuredDataBuffer and adds to
            /// mMeasuredDataCounts. The bytes are split using the parent's
            /// mCmdMeasureStart_I2CDesc, so that descriptor's enable flags, widths and multi counts
            /// decide the layout. Both passes run under a lock on this region object, so counts and
            /// buffers change together.
            /// </summary>
            private void process_MeasureDataVariableSizeAck(ByteBuffer measureAck)
            {
                // Outside the RUNNING state the packet is ignored and every queued sample is
                // discarded: all counts are zeroed and every channel buffer is cleared.
                if (this.mParent.mDeviceState != DeviceState.RUNNING)
                {
                    lock (this)
                    {
                        ArrayUtil.fill(this.mMeasuredDataCounts, 0);
                        for (int ch = 0; ch < this.mMeasuredDataBuffer.Length; ch++)
                        {
                            this.mMeasuredDataBuffer[ch].clear();
                        }
                    }
                    return;
                }

                lock (this)
                {
                    // Channel data begins after a 32-byte header. dataOffset accumulates the byte
                    // counts of the channels placed before the current one.
                    int headerSize = 32;
                    int dataOffset = 0;
                    for (int ch = 0; ch < 4; ch++)
                    {
                        // A disabled channel gets a count of 0, so the second pass skips it and it
                        // takes no space in the data area.
                        if (this.mParent.mCmdMeasureStart_I2CDesc.ChannelEnable[ch] == 0)
                        {
                            this.mPacketDataCounts[ch] = 0;
                        }
                        else
                        {
                            // The header holds each channel's byte count as a 4-byte int at offset
                            // 12 + 4*ch, that is 12, 16, 20 and 24 for channels 0 to 3.
                            int byteCount = measureAck.getIntAt((3 + ch) * 4);
                            int multiCount = this.mParent.mCmdMeasureStart_I2CDesc.MultiCount[ch];
                            int readByteNum = this.mParent.mCmdMeasureStart_I2CDesc.IIC_Bnum[ch];
                            // A width code of 0 is treated as 4-byte values, here and in the
                            // decode switch below.
                            if (readByteNum == 0)
                            {
                                readByteNum = 4;
                            }
                            // Example: byteCount 48 with 2-byte values and MultiCount 3 gives 24
                            // values and 8 samples. An enabled channel's MultiCount must be
                            // nonzero, since integer division by 0 throws.
                            int valueCount = byteCount / readByteNum;
                            this.mPacketDataCounts[ch] = valueCount / multiCount;
                            // A channel with no whole sample only logs. Its start index keeps its
                            // previous value and dataOffset does not advance.
                            if (this.mPacketDataCounts[ch] <= 0)
                            {
                                Log.e("SK", "채널은 enable 인데, 데이터가 없는 경우!!!. 이런 경우가 많은가???");
                            }
                            else
                            {
                                // Example: if channel 0 carries 48 bytes and channel 1 also has
                                // data, channel 0 starts at byte 32 and channel 1 at byte 80.
                                this.mPacketDataStartIdx[ch] = headerSize + dataOffset;
                                dataOffset += byteCount;
                            }
                        }
                    }

                    for (int ch = 0; ch < 4; ch++)
                    {
                        if (this.mPacketDataCounts[ch] <= 0)
                            continue;

                        int multiCount = this.mParent.mCmdMeasureStart_I2CDesc.MultiCount[ch];
                        int startIdx = this.mPacketDataStartIdx[ch];
                        int dataCount = this.mPacketDataCounts[ch];
                        CircularBuffer<int> buffer = this.mMeasuredDataBuffer[ch];
                        // The count is added before decoding, so it includes this channel's
                        // samples even if decoding returns early or the width code reaches the
                        // default branch.
                        this.mMeasuredDataCounts[ch] += dataCount;

                        int readIdx = 0;
                        for (int di = 0; di < dataCount; di++)
                        {
                            for (int mi = 0; mi < multiCount; mi++)
                            {
                                // Only the channel's start offset is checked, against the range 1
                                // to 4095. An out-of-range start logs and returns from the whole
                                // method, leaving values from channels already decoded in their
                                // buffers.
                                if (startIdx >= 4096 || startIdx <= 0)
                                {
                                    Log.e("dev", "==============================================================");
                                    Log.e("dev", "byte_read_idx=" + startIdx + ",ch_data_count=" + dataCount + ",didx=" + di);
                                    Log.e("dev", "==============================================================");
                                    return;
                                }

                                // Values sit back to back, value number di*multiCount+mi, so the
                                // byte index is the start plus that number times the width.
                                // Example: width 3, multiCount 2, di 1, mi 1 gives value 3 at
                                // start+9. Widths 1 to 3 are masked to unsigned values; width 4
                                // and code 0 are pushed as read.
                                switch (this.mParent.mCmdMeasureStart_I2CDesc.IIC_Bnum[ch])
                                {
                                    case 0:
                                        readIdx = startIdx + (di * multiCount + mi) * 4;
                                        buffer.push_back(measureAck.getIntAt(readIdx));
                                        break;
                                    case 1:
                                        readIdx = startIdx + (di * multiCount + mi);
                                        buffer.push_back(0xFF & measureAck.getAt(readIdx));
                                        break;
                                    case 2:
                                        readIdx = startIdx + (di * multiCount + mi) * 2;
                                        buffer.push_back(0xFFFF & ByteUtil.castByteArray_To_Int16(measureAck.array(), readIdx, false));
                                        break;
                                    case 3:
                                        readIdx = startIdx + (di * multiCount + mi) * 3;
                                        buffer.push_back(0xFFFFFF & ByteUtil.castByteArray_To_Int24(measureAck.array(), readIdx, false));
                                        break;
                                    case 4:
                                        readIdx = startIdx + (di * multiCount + mi) * 4;
                                        buffer.push_back(ByteUtil.castByteArray_To_Int32(measureAck.array(), readIdx, false));
                                        break;
                                    // Width codes above 4 push nothing for the slot and only log.
                                    default:
                                        Log.e("Critical", "ReadData channel=" + ch + ", readByteNum=" + this.mParent.mCmdMeasureStart_I2CDesc.IIC_Bnum[ch]);
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds the last command set on it, that command's status and the clock time it was set.
        /// mFlag is internal and can be changed directly, which leaves mCmd and mWriteTime as they
        /// were.
        /// </summary>
        internal class SyncObj
        {
            public readonly string mTag;
            private long mWriteTime = 0;
            private SMBLMessage.Cmd mCmd = SMBLMessage.Cmd.MTSYNC_CMD_UNDEFINED;
            internal CommandStatus mFlag = CommandStatus.WAIT;
            public SyncObj(string tag)
            {
                mTag = tag;
            }
            /// <summary>
            /// Milliseconds since the last resetFlag. Before any resetFlag it returns the whole
            /// currentTimeMillis value, because mWriteTime starts at 0.
            /// </summary>
            public long getWaitTime()
            {
                return (SystemUtil.currentTimeMillis() - mWriteTime);
            }
            /// <summary>
            /// Sets command and status together and restarts the wait timer.
            /// </summary>
            public void resetFlag(SMBLMessage.Cmd cmd, CommandStatus flag)
            {
                mCmd = cmd;
                mFlag = flag;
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

        /// <summary>
        /// Performs blocking one-shot reads through the parent SmartLinker. Each read method takes
        /// the parent's mWaitAckSyncObj_Read lock and fills one of two reusable descriptors. It
        /// then sends the result with writeCommandWaitAck and copies data out only when the status
        /// is OK.
        /// </summary>
        public class OneShotReadDelegator
        {
            private readonly SmartLinker mParent;
            /// <summary>
            /// Reusable descriptor for the snapshot-query reads. Each method overwrites only the
            /// fields it uses, so values from an earlier call remain in slots it leaves alone.
            /// </summary>
            internal I2C_IoTimeEventDesc mI2CDesc_Read;
            /// <summary>
            /// Compact descriptor for the 32-byte single-channel reads. Its RWData carries the
            /// outgoing prefix bytes and is the array results are copied from.
            /// </summary>
            internal I2C_ReadWriteSimpleDesc mI2CDesc_Read32Byte;

            /// <summary>
            /// Set after a successful multi-channel snapshot. The single-channel snapshot-query
            /// reads clear it, so the next multi-channel snapshot sends its full descriptor.
            /// </summary>
            private bool mLastCmdIs_SnapShotMultiChannel;
            /// <summary>
            /// Serialized descriptor of the last successful multi-channel snapshot. It is compared
            /// byte for byte to decide whether the payload-free simple query is enough.
            /// </summary>
            private byte[] mLastCmdBytes_SnapShotMultiChannel;

            public OneShotReadDelegator(SmartLinker parent)
            {
                mParent = parent;

                // One-shot mode with a single read and no interval. None of the read methods
                // change these fields.
                this.mI2CDesc_Read = new I2C_IoTimeEventDesc();
                mI2CDesc_Read.INT_mode = HBL_INTRRUPT_MODE.HBL_ONESHOT;
                mI2CDesc_Read.TimeInterval_US = 0;
                mI2CDesc_Read.ReadWriteCount = 1;
                mI2CDesc_Read.AppEvnet = 0;
                mI2CDesc_Read.AppEventCount = 1;

                this.mLastCmdIs_SnapShotMultiChannel = false;
                this.mLastCmdBytes_SnapShotMultiChannel = null;

                this.mI2CDesc_Read32Byte = new I2C_ReadWriteSimpleDesc();
            }

            /// <summary>
            /// 연결된 모든 Sensor 채널의 Snapshot 값을 읽어옴
            /// </summary>
            public bool _readSnapShotMultiChannel()
            {
                // Reads every channel whose sensor info is present and not SC_CABLE into
                // mSensorSnapshotValueRaw. It returns true only on an OK status.
                lock (this.mParent.mWaitAckSyncObj_Read)
                {
                    // I2CIO Description 셋팅
                    for (int ch = 0; ch < this.mParent.mSensorInfo.Length; ch++)
                    {
                        // Empty slots and cable entries are disabled. Every other channel is
                        // enabled and filled from its sensor's static SCC access settings and read
                        // byte count.
                        if (this.mParent.mSensorInfo[ch] != null && mParent.mSensorInfo[ch].getSensorId() != SENSOR_ID_CODE.SC_CABLE)
                        {
                            SensorDInfoImpl sensorInfo = this.mParent.mSensorInfo[ch];
                            ScSensorInfo staticStatus = sensorInfo.getStaticStatus();
                            
                            // Reserved4 carries the sensor ID code for the channel.
                            this.mI2CDesc_Read.ChannelEnable[ch] = 1;
                            this.mI2CDesc_Read.Reserved4[ch] = (int)sensorInfo.getSensorId();
                            this.mI2CDesc_Read.IIC_Ptype[ch] = sensorInfo.getSccAccessType();
                            this.mI2CDesc_Read.SlaveAddr[ch] = staticStatus.SCCAccess.nsccAddress;
                            this.mI2CDesc_Read.IIC_clk[ch] = staticStatus.SCCAccess.nsccSpeed;
                            this.mI2CDesc_Read.IIC_Bnum[ch] = sensorInfo.getSccAccessReadByteCount();


                            // RW_Config (static status) 에 저장된 값은 신뢰할 수 없다.
                            if (this.mParent.mDeviceType == DEVICE_TYPE.FreeLinker2 && this.mI2CDesc_Read.SlaveAddr[ch] == 34)
                            {
                                this.mI2CDesc_Read.IIC_Bnum[ch] = 4;
                            }


                            // unitAccessList must hold at most 8 entries, because unit slots live
                            // at ch*8+mi in the per-unit arrays. For example, channel 2, unit 3 is
                            // slot 19. The count is cast to byte.
                            this.mI2CDesc_Read.MultiCount[ch] = (byte)staticStatus.SCCAccess.unitAccessList.Count;
                            for (int mi = 0; mi < this.mI2CDesc_Read.MultiCount[ch]; mi++)
                            {
                                UnitAccess unit = staticStatus.SCCAccess.unitAccessList[mi];

                                this.mI2CDesc_Read.WordAddr[ch * 8 + mi] = (byte)unit.nsccWordAddress;
                                this.mI2CDesc_Read.DataBitMask[ch * 8 + mi] = unit.nsccReadBitmask;

                                this.mI2CDesc_Read.Setup_Write_Ptype[ch * 8 + mi] = (int)unit.nsccSetupType;
                                this.mI2CDesc_Read.Setup_Write_WordAddr[ch * 8 + mi] = (byte)unit.nsccSetupWordAddress;
                                this.mI2CDesc_Read.Setup_Write_Bnum[ch * 8 + mi] = (byte)unit.nsccSetupBytenum;
                                this.mI2CDesc_Read.Setup_Write_Data[ch * 8 + mi] = unit.sccSetupDatas;
                                this.mI2CDesc_Read.Setup_Write_Delay[ch * 8 + mi] = unit.sccSetupDelay;
                            }
                        }
                        else
                        {
                            this.mI2CDesc_Read.ChannelEnable[ch] = (byte)0;
                        }
                    }

                    var measureCmd = (SMBLMessage)null;
                    // -----------------------------------------------------
                    // Write Command
                    var i2cdesc_Serial = this.mI2CDesc_Read.serializeData();
                    // If the serialized descriptor matches the last successful multi-channel one
                    // byte for byte, a SIMPLE_QUERY with no payload is sent instead of the full
                    // descriptor.
                    if (this.mLastCmdIs_SnapShotMultiChannel && this.mLastCmdBytes_SnapShotMultiChannel != null && ArrayUtil.equals(i2cdesc_Serial, this.mLastCmdBytes_SnapShotMultiChannel))
                    {
                        measureCmd = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_SNAPSHOT_READ_SIMPLE_QUERY, null, 0, 0);
                    }
                    else
                    {
                        measureCmd = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_SNAPSHOT_READ_QUERY, i2cdesc_Serial, 0, i2cdesc_Serial.Length);
                    }
                    // A single attempt is made, with 1000 as the wait argument. The single-channel
                    // reads instead retry up to 5 times.
                    var retFlag = this.mParent.writeCommandWaitAck(measureCmd, this.mParent.mWaitAckSyncObj_Read, 1000);
                    if (retFlag == CommandStatus.OK)
                    {
                        // The cache is updated only after an OK status, so after a failure the
                        // full descriptor is sent again.
                        this.mLastCmdIs_SnapShotMultiChannel = true;
                        this.mLastCmdBytes_SnapShotMultiChannel = i2cdesc_Serial;

                        // -----------------------------------------------------
                        int bufpos = 0;
                        for (int ch = 0; ch < this.mParent.mSensorInfo.Length; ch++)
                        {
                            if (this.mParent.mSensorInfo[ch] != null && mParent.mSensorInfo[ch].getSensorId() != SENSOR_ID_CODE.SC_CABLE)
                            {
                                int multiCount = this.mI2CDesc_Read.MultiCount[ch];
                                for (int mi = 0; mi < multiCount; mi++)
                                {
                                    // Each channel owns 32 bytes in the one-shot buffer, one
                                    // 4-byte int per unit. For example, channel 1, unit 2 reads
                                    // offset 40.
                                    bufpos = ch * 8 * 4 + mi * 4;
                                    this.mParent.mSensorSnapshotValueRaw[ch][mi] = this.mParent.mOneShotReadBuffer.getIntAt(bufpos);
                                }
                            }
                        }
                        // -----------------------------------------------------
                        return true;
                    }
                }

                // Any status other than OK returns false and leaves mSensorSnapshotValueRaw
                // unchanged.
                return false;
            }

            /// <summary>
            /// Reads one value on one channel with caller-supplied scan settings. It returns the
            /// int at the channel's buffer area passed through getUnsignedInt, or null when the
            /// status is not OK.
            /// </summary>
            public Nullable<long> _readBySensorScanInfo(int channel, ScScanInfo ssinfo)
            {
                lock (this.mParent.mWaitAckSyncObj_Read)
                {
                    // I2CIO Description 셋팅

                    ArrayUtil.fill(this.mI2CDesc_Read.Reserved4, 0);
                    // Only the requested channel is enabled. channel must be a valid index into
                    // the descriptor arrays.
                    ArrayUtil.fill(this.mI2CDesc_Read.ChannelEnable, (byte)0);
                    {
                        this.mI2CDesc_Read.ChannelEnable[channel] = 1;
                        this.mI2CDesc_Read.IIC_Ptype[channel] = ssinfo.nsccAccessType;
                        this.mI2CDesc_Read.SlaveAddr[channel] = ssinfo.nsccAddress;
                        this.mI2CDesc_Read.IIC_clk[channel] = ssinfo.nsccSpeed;
                        this.mI2CDesc_Read.IIC_Bnum[channel] = (byte)ssinfo.nsccReadbyteNum;
                        this.mI2CDesc_Read.MultiCount[channel] = 1;
                        for (int mi = 0; mi < this.mI2CDesc_Read.MultiCount[channel]; mi++)
                        {
                            this.mI2CDesc_Read.WordAddr[channel * 8 + mi] = (byte)ssinfo.nsccWordAddress;
                            this.mI2CDesc_Read.DataBitMask[channel * 8 + mi] = ssinfo.nsccReadBitmask;
                            // Setup_Write_Ptype is set to -1 for the slot, the same value the
                            // other single-register snapshot reads write.
                            this.mI2CDesc_Read.Setup_Write_Ptype[channel * 8 + mi] = -1;
                        }
                    }

                    // Write Command
                    var i2cdesc_Serial = this.mI2CDesc_Read.serializeData();
                    var measureCmd = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_SNAPSHOT_READ_QUERY, i2cdesc_Serial, 0, i2cdesc_Serial.Length);

                    // Without this, a later multi-channel snapshot whose descriptor matches the
                    // cached bytes would send only the simple query.
                    this.mLastCmdIs_SnapShotMultiChannel = false;

                    int bufpos = channel * 8 * 4;

                    CommandStatus retFlag = CommandStatus.WAIT;
                    // Retries up to 5 times while the status stays WAIT. Any other status ends the
                    // loop at once, and only OK counts as success.
                    for(int i=0; i<5; i++)
                    {
                        retFlag = this.mParent.writeCommandWaitAck(measureCmd, this.mParent.mWaitAckSyncObj_Read, 800);
                        if (retFlag != CommandStatus.WAIT)
                            break;
                    }
                    if (retFlag == CommandStatus.OK)
                    {
                        // Only the first 4 bytes of the channel's 32-byte area are read, matching
                        // MultiCount 1.
                        return getUnsignedInt(this.mParent.mOneShotReadBuffer.getIntAt(bufpos));
                    }
                }

                return null;
            }

            /// <summary>
            /// Reads readBytes bytes from register regAddr on the device at slaveAddr at 100 kHz.
            /// The bytes are copied from the start of the channel's 32-byte area in the one-shot
            /// buffer, so retArray must hold at least readBytes bytes.
            /// </summary>
            public bool _readEEPROM(int channel, int slaveAddr, byte regAddr, int readBytes, byte[] retArray)
            {
                lock (this.mParent.mWaitAckSyncObj_Read)
                {
                    ArrayUtil.fill(this.mI2CDesc_Read.Reserved4, 0);
                    ArrayUtil.fill(this.mI2CDesc_Read.ChannelEnable, (byte)0);
                    {
                        this.mI2CDesc_Read.ChannelEnable[channel] = 1;
                        this.mI2CDesc_Read.IIC_Ptype[channel] = I2C_PROTOCOL_TYPE.SCC_READ_ADDRESS_DATA;
                        this.mI2CDesc_Read.SlaveAddr[channel] = slaveAddr;
                        this.mI2CDesc_Read.IIC_clk[channel] = I2C_CLK_SPEED.IIC_CLK_100KHZ;
                        this.mI2CDesc_Read.IIC_Bnum[channel] = readBytes;
                        this.mI2CDesc_Read.MultiCount[channel] = 1;
                        for (int mi = 0; mi < this.mI2CDesc_Read.MultiCount[channel]; mi++)
                        {
                            this.mI2CDesc_Read.WordAddr[channel * 8 + mi] = regAddr;
                            this.mI2CDesc_Read.DataBitMask[channel * 8 + mi] = -1;
                            this.mI2CDesc_Read.Setup_Write_Ptype[channel * 8 + mi] = -1;
                        }
                    }

                    // Write Command
                    var i2cdesc_Serial = this.mI2CDesc_Read.serializeData();
                    var measureCmd = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_SNAPSHOT_READ_QUERY, i2cdesc_Serial, 0, i2cdesc_Serial.Length);

                    // This read replaces mI2CDesc_Read's contents, so the cached multi-channel
                    // query is marked stale.
                    this.mLastCmdIs_SnapShotMultiChannel = false;

                    CommandStatus retFlag = CommandStatus.WAIT;
                    for (int i = 0; i < 5; i++)
                    {
                        retFlag = this.mParent.writeCommandWaitAck(measureCmd, this.mParent.mWaitAckSyncObj_Read, 800);
                        if (retFlag != CommandStatus.WAIT)
                            break;
                    }
                    if (retFlag == CommandStatus.OK)
                    {
                        int bufpos = 0;
                        bufpos = channel * 8 * 4;
                        for (int i = 0; i < readBytes; i++)
                        {
                            retArray[i] = this.mParent.mOneShotReadBuffer.getAt(bufpos + i);
                        }

                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Reads readBytes registers starting at regAddr, one byte per request. One built
            /// message is reused, and only its address byte changes between requests. It returns
            /// false at the first failing register, with earlier bytes already in retArray. A
            /// readBytes of 0 returns true without sending anything.
            /// </summary>
            public bool _readKTypeEachSingleByte(int channel, int slaveAddr, byte regAddr, int readBytes, byte[] retArray)
            {
                lock (this.mParent.mWaitAckSyncObj_Read)
                {
                    ArrayUtil.fill(this.mI2CDesc_Read.Reserved4, 0);
                    ArrayUtil.fill(this.mI2CDesc_Read.ChannelEnable, (byte)0);
                    {
                        this.mI2CDesc_Read.ChannelEnable[channel] = 1;
                        this.mI2CDesc_Read.IIC_Ptype[channel] = I2C_PROTOCOL_TYPE.SCC_KTYPE_READ_REG_DATA;
                        this.mI2CDesc_Read.SlaveAddr[channel] = slaveAddr;
                        this.mI2CDesc_Read.IIC_clk[channel] = I2C_CLK_SPEED.IIC_CLK_100KHZ;
                        this.mI2CDesc_Read.IIC_Bnum[channel] = 1;
                        this.mI2CDesc_Read.MultiCount[channel] = 1;
                        for (int mi = 0; mi < this.mI2CDesc_Read.MultiCount[channel]; mi++)
                        {
                            this.mI2CDesc_Read.WordAddr[channel * 8 + mi] = regAddr;
                            this.mI2CDesc_Read.DataBitMask[channel * 8 + mi] = -1;
                            this.mI2CDesc_Read.Setup_Write_Ptype[channel * 8 + mi] = -1;
                        }
                    }

                    // Write Command
                    var i2cdesc_Serial = this.mI2CDesc_Read.serializeData();
                    var measureCmd = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_SNAPSHOT_READ_QUERY, i2cdesc_Serial, 0, i2cdesc_Serial.Length);

                    this.mLastCmdIs_SnapShotMultiChannel = false;

                    int bufpos = channel * 8 * 4;

                    // Byte offset in the message buffer that is rewritten for each register: 12
                    // plus KTYPE_REGISTER_USER_POINTS plus 8 per channel.
                    int bufferWrites = 12 + KTYPE_REGISTER_USER_POINTS + channel * 8;

                    var buf = measureCmd.getBuffer();
                    for (int i = 0; i < readBytes; i++)
                    {
                        // regAddr + i is cast to byte, so addresses past 0xFF wrap to 0x00. The
                        // checksum at capacity-8 is recomputed after each change; otherwise the
                        // message would carry the previous register's checksum.
                        buf.putAt(bufferWrites, (byte)(regAddr + i));
                        buf.putIntAt(buf.capacity() - 8, measureCmd.computeCheckSum());

                        CommandStatus retFlag = CommandStatus.WAIT;
                        for (int j = 0; j < 5; j++)
                        {
                            retFlag = this.mParent.writeCommandWaitAck(measureCmd, this.mParent.mWaitAckSyncObj_Read, 800);
                            if (retFlag != CommandStatus.WAIT)
                                break;
                        }
                        if (retFlag == CommandStatus.OK)
                        {
                            // Each request yields one byte, taken from the start of the channel's
                            // area.
                            retArray[i] = this.mParent.mOneShotReadBuffer.getAt(bufpos);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                return true;
            }

            /// <summary>
            /// Reads readBytes bytes with no register address, using word address 0. The bytes are
            /// copied from the channel's 32-byte area of the one-shot buffer.
            /// </summary>
            public bool _readSimple(int channel, int slaveAddr, int readBytes, byte[] retArray)
            {
                lock (this.mParent.mWaitAckSyncObj_Read)
                {
                    ArrayUtil.fill(this.mI2CDesc_Read.ChannelEnable, (byte)0);
                    {
                        this.mI2CDesc_Read.ChannelEnable[channel] = 1;
                        this.mI2CDesc_Read.IIC_Ptype[channel] = I2C_PROTOCOL_TYPE.SCC_READ_NOADDRESS_DATA;
                        this.mI2CDesc_Read.SlaveAddr[channel] = slaveAddr;
                        this.mI2CDesc_Read.IIC_clk[channel] = I2C_CLK_SPEED.IIC_CLK_100KHZ;
                        this.mI2CDesc_Read.IIC_Bnum[channel] = readBytes;
                        this.mI2CDesc_Read.MultiCount[channel] = 1;
                        for (int mi = 0; mi < this.mI2CDesc_Read.MultiCount[channel]; mi++)
                        {
                            this.mI2CDesc_Read.WordAddr[channel * 8 + mi] = 0;
                            this.mI2CDesc_Read.DataBitMask[channel * 8 + mi] = -1;
                            this.mI2CDesc_Read.Setup_Write_Ptype[channel * 8 + mi] = -1;
                        }
                    }

                    // Write Command
                    var i2cdesc_Serial = this.mI2CDesc_Read.serializeData();
                    var measureCmd = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_SNAPSHOT_READ_QUERY, i2cdesc_Serial, 0, i2cdesc_Serial.Length);

                    this.mLastCmdIs_SnapShotMultiChannel = false;

                    int bufpos = channel * 8 * 4;

                    CommandStatus retFlag = CommandStatus.WAIT;
                    for (int i = 0; i < 5; i++)
                    {
                        retFlag = this.mParent.writeCommandWaitAck(measureCmd, this.mParent.mWaitAckSyncObj_Read, 800);
                        if (retFlag != CommandStatus.WAIT)
                            break;
                    }
                    if (retFlag == CommandStatus.OK)
                    {
                        for (int i = 0; i < readBytes; i++)
                        {
                            retArray[i] = this.mParent.mOneShotReadBuffer.getAt(bufpos + i);
                        }

                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Reads readBytes bytes on one channel through the compact 32-byte command rather than
            /// the snapshot query. readBytes is cast to byte and must fit both RWData and retArray.
            /// mI2CDesc_Read is not touched, so the multi-channel cache flag is left as it was.
            /// </summary>
            public bool _readCompact_32Byte(int channel, int slaveAddr, int readBytes, byte[] retArray)
            {
                lock (this.mParent.mWaitAckSyncObj_Read)
                {
                    this.mI2CDesc_Read32Byte.Channel = (byte)channel;
                    this.mI2CDesc_Read32Byte.SlaveAddr = (byte)slaveAddr;
                    this.mI2CDesc_Read32Byte.IIC_clk = 4;

                    this.mI2CDesc_Read32Byte.RWCount = (byte)readBytes;

                    // RWData is zeroed before serializing, so no bytes from an earlier compact
                    // read are sent again.
                    ArrayUtil.fill(this.mI2CDesc_Read32Byte.RWData, (byte)0);

                    var i2cdesc_Serial = this.mI2CDesc_Read32Byte.serializeData();

                    var measureCmd_32Byte = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_I2C_ONECHANNEL_READ_32BYTE_QUERY, i2cdesc_Serial, 0, i2cdesc_Serial.Length);

                    CommandStatus retFlag = CommandStatus.WAIT;
                    for (int i = 0; i < 5; i++)
                    {
                        retFlag = this.mParent.writeCommandWaitAck(measureCmd_32Byte, this.mParent.mWaitAckSyncObj_Read, 800);
                        if (retFlag != CommandStatus.WAIT)
                            break;
                    }
                    if (retFlag == CommandStatus.OK)
                    {
                        // After OK, the first readBytes bytes of RWData are copied to retArray.
                        Array.Copy(this.mI2CDesc_Read32Byte.RWData, 0, retArray, 0, readBytes);
                        return true;
                    }
                    Log.e(TAG, "@readSimple // HBL_Read_Data fail.........");
                }

                return false;
            }

            /// <summary>
            /// Same as _readCompact_32Byte, except that the outgoing RWData starts with the byte
            /// 0x89 followed by regAddr, and the rest is zero.
            /// </summary>
            public bool _readCompactAddress_32Byte(int channel, int slaveAddr, byte regAddr, int readBytes, byte[] retArray)
            {
                lock (this.mParent.mWaitAckSyncObj_Read)
                {
                    this.mI2CDesc_Read32Byte.Channel = (byte)channel;
                    this.mI2CDesc_Read32Byte.SlaveAddr = (byte)slaveAddr;
                    this.mI2CDesc_Read32Byte.IIC_clk = 4;

                    this.mI2CDesc_Read32Byte.RWCount = (byte)readBytes;

                    ArrayUtil.fill(this.mI2CDesc_Read32Byte.RWData, (byte)0);
                    this.mI2CDesc_Read32Byte.RWData[0] = 0x89;
                    this.mI2CDesc_Read32Byte.RWData[1] = regAddr;

                      var i2cdesc_Serial = this.mI2CDesc_Read32Byte.serializeData();

                    var measureCmd_32Byte = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_I2C_ONECHANNEL_READ_32BYTE_QUERY, i2cdesc_Serial, 0, i2cdesc_Serial.Length);

                    CommandStatus retFlag = CommandStatus.WAIT;
                    for (int i = 0; i < 5; i++)
                    {
                        retFlag = this.mParent.writeCommandWaitAck(measureCmd_32Byte, this.mParent.mWaitAckSyncObj_Read, 800);
                        if (retFlag != CommandStatus.WAIT)
                            break;
                    }
                    if (retFlag == CommandStatus.OK)
                    {
                        Array.Copy(this.mI2CDesc_Read32Byte.RWData, 0, retArray, 0, readBytes);
                        return true;
                    }
                    Log.e(TAG, "@readSimple // HBL_Read_Data fail.........");
                }

                return false;
            }

            /// <summary>
            /// Compact read whose outgoing RWData starts with 0x4B followed by regAddr. For 1 to 4
            /// bytes the result comes back in reversed byte order; longer reads are copied
            /// unchanged.
            /// </summary>
            public bool _readCompactKType_32Byte(int channel, int slaveAddr, byte regAddr, int readBytes, byte[] retArray)
            {
                lock (this.mParent.mWaitAckSyncObj_Read)
                {
                    this.mI2CDesc_Read32Byte.Channel = (byte)channel;
                    this.mI2CDesc_Read32Byte.SlaveAddr = (byte)slaveAddr;
                    this.mI2CDesc_Read32Byte.IIC_clk = 4;
                    this.mI2CDesc_Read32Byte.RWCount = (byte)readBytes;

                    ArrayUtil.fill(this.mI2CDesc_Read32Byte.RWData, (byte)0);
                    this.mI2CDesc_Read32Byte.RWData[0] = 0x4B;
                    this.mI2CDesc_Read32Byte.RWData[1] = regAddr;

                    var i2cdesc_Serial = this.mI2CDesc_Read32Byte.serializeData();

                    var measureCmd_32Byte = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_I2C_ONECHANNEL_READ_32BYTE_QUERY, i2cdesc_Serial, 0, i2cdesc_Serial.Length);

                    CommandStatus retFlag = CommandStatus.WAIT;
                    for (int i = 0; i < 5; i++)
                    {
                        retFlag = this.mParent.writeCommandWaitAck(measureCmd_32Byte, this.mParent.mWaitAckSyncObj_Read, 800);
                        if (retFlag != CommandStatus.WAIT)
                            break;
                    }
                    if (retFlag == CommandStatus.OK)
                    {
                        // Example: RWData {0x11,0x22,0x33,0x44} with readBytes 4 gives retArray
                        // {0x44,0x33,0x22,0x11}. With readBytes 1 the single byte is copied as is.
                        switch (readBytes)
                        {
                            case 1:
                                retArray[0] = this.mI2CDesc_Read32Byte.RWData[0];
                                break;
                            case 2:
                                retArray[0] = this.mI2CDesc_Read32Byte.RWData[1];
                                retArray[1] = this.mI2CDesc_Read32Byte.RWData[0];
                                break;
                            case 3:
                                retArray[0] = this.mI2CDesc_Read32Byte.RWData[2];
                                retArray[1] = this.mI2CDesc_Read32Byte.RWData[1];
                                retArray[2] = this.mI2CDesc_Read32Byte.RWData[0];
                                break;
                            case 4:
                                retArray[0] = this.mI2CDesc_Read32Byte.RWData[3];
                                retArray[1] = this.mI2CDesc_Read32Byte.RWData[2];
                                retArray[2] = this.mI2CDesc_Read32Byte.RWData[1];
                                retArray[3] = this.mI2CDesc_Read32Byte.RWData[0];
                                break;
                            default:
                                Array.Copy(this.mI2CDesc_Read32Byte.RWData, 0, retArray, 0, readBytes);
                                break;
                        }
                        return true;
                    }
                    Log.e(TAG, "@readSimple // HBL_Read_Data fail.........");
                }

                return false;
            }
            
            

            /// <summary>
            /// Reads 4 bytes at register 0x78, already reversed by _readCompactKType_32Byte, and
            /// converts them with ByteUtil's Int32 cast using flag true. It returns -1 on failure,
            /// which cannot be told apart from an ID whose bits read as -1.
            /// </summary>
            public int readKTypeSensorId(int channel)
            {
                var buf = new byte[4];
                if (this._readCompactKType_32Byte(channel, KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS, (byte)0x78, 4, buf))
                {
                    return ByteUtil.castByteArray_To_Int32(buf, 0, true);
                }

                return -1;
            }

            /// <summary>
            /// Same pattern with 2 bytes at register 0x00 and the Int16 cast; it returns -1 on
            /// failure.
            /// </summary>
            public int readKTypeSensorIdZero(int channel)
            {
                var buf = new byte[2];
                if (this._readCompactKType_32Byte(channel, KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS, (byte)0x00, 2, buf))
                {
                    return ByteUtil.castByteArray_To_Int16(buf, 0, true);
                }

                return -1;
            }

            /// <summary>
            /// Reads registers 0x78 to 0x7B as four separate 1-byte requests, so no reversal
            /// happens, then converts them with flag false. The outer lock keeps other reads from
            /// running between the four requests. The nested lock in _readCompactKType_32Byte is
            /// taken again by the same thread, which C# lock allows.
            /// </summary>
            public int readKTypeAtmelSensorId(int channel)
            {
                lock (this.mParent.mWaitAckSyncObj_Read)
                {
                    var buf = new byte[4];
                    var tempBuf = new byte[1];
                    for (int i = 0; i < 4; i++)
                    {
                        var ret = this._readCompactKType_32Byte(channel, KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS, (byte)(0x78 + i), 1, tempBuf);
                        if (!ret)
                            return -1;
                        buf[i] = tempBuf[0];
                    }

                    return ByteUtil.castByteArray_To_Int32(buf, 0, false);
                }
            }

            /// <summary>
            /// Reads 128 bytes as four 32-byte _readEEPROM calls at slave address 87. Block n
            /// starts at readAddrOffset + 32*n, and retValue must hold 128 bytes. It returns false
            /// at the first failed block, with earlier blocks already copied.
            /// </summary>
            public bool readEEPROM_4Block(int channel, int readAddrOffset, byte[] retValue)
            {
                int readBytes = 32;
                // 32 bytes fill exactly one channel's area of the one-shot buffer.
                byte[] readBuf = new byte[readBytes];
                for (int blockNum = 0; blockNum < 4; blockNum++)
                {
                    // The cast keeps the low 8 bits. For example, offset 200 makes block 2 request
                    // address 264, which is sent as 8.
                    byte regAddr = (byte)(readAddrOffset + blockNum * readBytes);
                    var ret = this._readEEPROM(channel, 87, regAddr, readBytes, readBuf);
                    if (!ret)
                        return false;

                    Array.Copy(readBuf, 0, retValue, blockNum * readBytes, readBytes);
                }
                return true;
            }
        }

        public partial class OneShotWriteDelegator
        {
            private readonly SmartLinker mParent;
            private I2C_IoTimeEventDesc mI2CDesc_Write;
            private I2C_ReadWriteSimpleDesc mI2CDesc_Write32Byte;

            /// <summary>
            /// Presets the write descriptor for one-shot use: one read/write, no interval,
            /// Reserved4 zeroed and MultiCount 1 on every channel.
            /// </summary>
            public OneShotWriteDelegator(SmartLinker parent)
            {
                mParent = parent;

                this.mI2CDesc_Write = new I2C_IoTimeEventDesc();
                this.mI2CDesc_Write.INT_mode = HBL_INTRRUPT_MODE.HBL_ONESHOT;
                this.mI2CDesc_Write.TimeInterval_US = 0;
                this.mI2CDesc_Write.ReadWriteCount = 1;
                this.mI2CDesc_Write.AppEvnet = 0;
                this.mI2CDesc_Write.AppEventCount = 1;
                ArrayUtil.fill(this.mI2CDesc_Write.Reserved4, 0);
                ArrayUtil.fill(this.mI2CDesc_Write.MultiCount, (byte)1);

                this.mI2CDesc_Write32Byte = new I2C_ReadWriteSimpleDesc();
            }
        }
    }
}
