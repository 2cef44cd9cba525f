/*
 * Sends one-shot I2C writes to sensors on a FreeLinker2 channel and also reads a 128-byte EEPROM
 * block. The two low-level writers fill a reusable request descriptor, serialize it into an
 * SMBLMessage and send it through the parent's writeCommandWaitAck, retrying while the answer is
 * WAIT. Both hold the parent's mWaitAckSyncObj_Write lock while they work. The higher-level
 * helpers build short register frames and pass them to _writeSimple_32Byte. These are Si114x
 * register and command writes, and K-type "redefine" frames made of a three-byte prefix, a
 * register, a length and a payload. writeKType_CalibInfo chains these writes in a fixed order:
 * stop the sensor, read its ID, write the calibration data, then check the ID again.
 */
using System;
using System.Threading;
using com.bridara.common;


namespace com.bridara.scsdk
{
    public partial class FreeLinker2 : SMBLDevice
    {
        public partial class OneShotReadDelegator
        {
            /// <summary>
            /// Reads 128 bytes from slave address 0x57 as four consecutive 32-byte reads into
            /// retValue, which must hold at least 128 bytes. It returns false at the first failed
            /// read, and blocks copied before that failure stay in retValue.
            /// </summary>
            public bool readEEPROM_4Block(int channel, int readAddrOffset, byte[] retValue)
            {
                int readByteCount = 32;
                byte[] readBuffer = new byte[readByteCount];

                for (int i = 0; i < 4; i++)
                {
                    // With readAddrOffset 0 the reads start at 0, 32, 64 and 96. The sum is cast
                    // to byte, so start addresses above 255 wrap: offset 200 gives 200, 232, 8 and
                    // 40.
                    byte addr = (byte)(readAddrOffset + i * readByteCount);
                    bool r = _readEEPROM(channel, 0x57, addr, readByteCount, readBuffer);
                    if (!r) return false;
                    // The shared readBuffer is copied out here before the next iteration
                    // overwrites it.
                    Array.Copy(readBuffer, 0, retValue, i * readByteCount, readByteCount);
                }
                return true;
            }
        }

        /// <summary>
        /// Keeps two request descriptors per instance and reuses them on every call; each method
        /// that fills them does so under the parent's write lock so that calls on other threads do
        /// not mix fields before serialization.
        /// </summary>
        public class OneShotWriteDelegator
        {
            private readonly FreeLinker2 mParent;
            private I2C_IoTimeEventDesc mI2CDesc_Write;
            private I2C_ReadWriteSimpleDesc mI2CDesc_Write32Byte;

            public OneShotWriteDelegator(FreeLinker2 parent)
            {
                this.mParent = parent;
                // These settings are made once and never change: one-shot interrupt mode, zero
                // interval, one read/write, and a MultiCount of 1 in every entry, so the
                // per-channel loop in _writeSimple runs exactly once.
                mI2CDesc_Write = new I2C_IoTimeEventDesc();
                mI2CDesc_Write.INT_mode = HBL_INTRRUPT_MODE.HBL_ONESHOT;
                mI2CDesc_Write.TimeInterval_US = 0;
                mI2CDesc_Write.ReadWriteCount = 1;
                mI2CDesc_Write.AppEvnet = 0;
                mI2CDesc_Write.AppEventCount = 1;

                ArrayUtil.fill<int>(mI2CDesc_Write.Reserved4, 0);
                ArrayUtil.fill<byte>(mI2CDesc_Write.MultiCount, 1);

                mI2CDesc_Write32Byte = new I2C_ReadWriteSimpleDesc();
            }

            /// <summary>
            /// Writes byteCount bytes to slaveAddr on one channel at 100 kHz with no word address,
            /// packing the bytes into ints in that channel's slice of Read_Write_Data. It returns
            /// true only when the device answers ACK.
            /// </summary>
            public bool _writeSimple(int channel, int slaveAddr, byte[] writeDatas, int byteCount)
            {
                lock (mParent.mWaitAckSyncObj_Write)
                {
                    // Only the selected channel is enabled, and all the others are cleared,
                    // because the descriptor still holds the values of earlier calls.
                    ArrayUtil.fill<byte>(mI2CDesc_Write.ChannelEnable, 0);
                    mI2CDesc_Write.ChannelEnable[channel] = 1;

                    mI2CDesc_Write.IIC_Ptype[channel] = I2C_PROTOCOL_TYPE.SCC_WRITE_NOADDRESS_DATA;
                    mI2CDesc_Write.SlaveAddr[channel] = slaveAddr;
                    mI2CDesc_Write.IIC_clk[channel] = I2C_CLK_SPEED.IIC_CLK_100KHZ;
                    mI2CDesc_Write.IIC_Bnum[channel] = byteCount;

                    // Each channel owns eight consecutive slots, from channel*8 onward, in
                    // WordAddr, Read_Write_Data, DataBitMask and Setup_Write_Ptype.
                    for (int i = 0; i < mI2CDesc_Write.MultiCount[channel]; i++)
                    {
                        mI2CDesc_Write.WordAddr[(channel * 8) + i] = 0;

                        // The 4 spare bytes let getIntAt read a whole int at the last step even
                        // when byteCount is not a multiple of 4. For example, byteCount 6 reads
                        // bytes 4..7 of a 10-byte buffer.
                        ByteBuffer buf = ByteBuffer.allocate(byteCount  + 4);
                        buf.clear();
                        // Data longer than 4 bytes is copied in order. Data of 4 bytes or fewer is
                        // stored reversed, so {A,B,C} lands as C,B,A at positions 0..2 before it
                        // is read back as one int.
                        if (4 < byteCount)
                        {
                            buf.put(writeDatas, 0, byteCount);
                        }
                        else
                        {
                            for (int j = 0; j < byteCount; j++)
                                buf.putAt(byteCount - j - 1, writeDatas[j]);
                        }

                        int offset = channel * 8;
                        // One int is taken per 4 bytes, so byteCount 6 fills slots channel*8 and
                        // channel*8+1.
                        for (int j = 0; j < byteCount; j += 4)
                        {
                            mI2CDesc_Write.Read_Write_Data[offset] = buf.getIntAt(j);
                            offset++;
                        }

                        mI2CDesc_Write.DataBitMask[(channel * 8) + i] = -1;
                        mI2CDesc_Write.Setup_Write_Ptype[(channel * 8) + i] = -1;
                    }

                    mI2CDesc_Write.Data_MaxSize[channel] = FREELINKER2_FIRMWARE_BIN_WRITE_BLOCK_SIZE;

                    byte[] requestMessage = mI2CDesc_Write.serializeData();
                    SMBLMessage smblMessage = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_SNAPSHOT_WRITE_QUERY, requestMessage, 0, requestMessage.Length);

                    CommandStatus responseStatus = CommandStatus.WAIT;
                    // Makes up to five attempts, each with timeout argument 800. A WAIT result
                    // tries again, any other status ends the loop, and only ACK counts as success.
                    for (int i = 0; i < 5; i++)
                    {
                        responseStatus = mParent.writeCommandWaitAck(smblMessage, mParent.mWaitAckSyncObj_Write, 800);

                        if (CommandStatus.WAIT != responseStatus) break;
                    }

                    if (CommandStatus.ACK == responseStatus)
                    {
                        return true;
                    }
                    else
                    {
                        Log.e(TAG, "@writeSimple // HBL_Write_Data fail.........");
                    }
                }

                return false;
            }

            /// <summary>
            /// Max 32 byte
            /// </summary>
            public bool _writeSimple_32Byte(int channel, int slaveAddr, byte[] writeDatas, int byteCount)
            {
                // Uses the compact one-channel descriptor at 400 kHz, and channel, slave address
                // and count are each cast to byte. byteCount must not exceed the length of
                // writeDatas or RWData, or Array.Copy throws.
                lock (mParent.mWaitAckSyncObj_Write)
                {
                    mI2CDesc_Write32Byte.Channel = (byte)channel;
                    mI2CDesc_Write32Byte.SlaveAddr = (byte)slaveAddr;
                    mI2CDesc_Write32Byte.IIC_clk = (int)I2C_CLK_SPEED.IIC_CLK_400KHZ;
                    mI2CDesc_Write32Byte.RWCount = (byte)byteCount;
                    Array.Copy(writeDatas, 0, mI2CDesc_Write32Byte.RWData, 0, byteCount);

                    byte[] requestMessage = mI2CDesc_Write32Byte.serializeData();
                    SMBLMessage smblMessage = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_I2C_ONECHANNEL_WRITE_32BYTE_QUERY, requestMessage, 0, requestMessage.Length);

                    CommandStatus responseStatus = CommandStatus.WAIT;
                    for (int i = 0; i < 5; i++)
                    {
                        responseStatus = mParent.writeCommandWaitAck(smblMessage, mParent.mWaitAckSyncObj_Write, 800);

                        if (CommandStatus.WAIT != responseStatus) break;
                    }

                    if (CommandStatus.ACK == responseStatus)
                    {
                        return true;
                    }
                    else
                    {
                        Log.e(TAG, "@writeSimple // HBL_Write_Data fail.........");
                    }
                }

                return false;
            }

            /// <summary>
            /// Sends each byte as its own one-byte frame, in order, and stops at the first failure.
            /// The inner call takes the same lock again, which works because C# lock (Monitor) is
            /// reentrant on the same thread.
            /// </summary>
            public bool _writeEachSingleByte(int channel, int slaveAddr, byte[] writeDatas, int byteCount)
            {
                lock (mParent.mWaitAckSyncObj_Write)
                {
                    bool isOK = false;
                    byte[] buffer = new byte[1];
                    for (int i = 0; i < byteCount; i++)
                    {
                        buffer[0] = writeDatas[i];
                        isOK = _writeSimple_32Byte(channel, slaveAddr, buffer, 1);
                        if (!isOK) return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Sends 0xAA, 0x55 and the redefine base address to slave address 0, which is the I2C
            /// general-call address rather than the address of one sensor.
            /// </summary>
            public bool changeKTypeSensorAddress(int channel)
            {
                int slaveAddressToChange = 0x00;
                byte data = SMBLDevice.KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS;
                byte[] datas = { 0xAA, 0x55, data };
                return _writeSimple_32Byte(channel, slaveAddressToChange, datas, datas.Length);
            }

            public bool Si114xWriteToRegister(int channel, byte slaveaddr, byte reg, byte value)
            {
                byte[] data = new byte[2];
                data[0] = reg;
                data[1] = value;

                return _writeSimple_32Byte(channel, slaveaddr, data, 2);
            }

            /// <summary>
            /// Puts cmd into register 0x18 as a two-byte register/value frame.
            /// </summary>
            public bool Si114xSendcmd(int channel, byte slaveaddr, byte cmd)
            {
                byte[] data = new byte[2];
                data[0] = 0x18;
                data[1] = cmd;

                return _writeSimple_32Byte(channel, slaveaddr, data, 2);
            }

            /// <summary>
            /// Makes two writes. First it puts value into register 0x17, then it puts into 0x18 a
            /// command byte built from 0xA0 and the low five bits of address, so address 0x21 gives
            /// 0xA1. The command is sent only if the value write succeeded.
            /// </summary>
            public bool Si114xParamSet(int channel, byte slaveaddr, byte address, byte value)
            {
                byte cmdBuffer = (byte)(0xA0 | (address & 0x1F));

                byte[] data = new byte[2];
                data[0] = 0x17;
                data[1] = value;
                bool r = _writeSimple_32Byte(channel, slaveaddr, data, 2);
                if (!r) return false;
                data[0] = 0x18;
                data[1] = cmdBuffer;
                return _writeSimple_32Byte(channel, slaveaddr, data, 2);
            }

            /// <summary>
            /// K타입 센서의 디바이스 아이디를 반영한다.
            /// </summary>
            public bool writeKType_UniqueID(int channel, int whoami, int fid)
            {
                // In every redefine frame, bytes 0..2 are the fixed prefix, byte 3 is the target
                // register, byte 4 is the payload length, and the payload starts at byte 5. This
                // buffer must therefore hold at least 9 elements.
                byte[] request = new byte[RETRY_COUNT_ON_MEASURE];

                request[0] = SMBLDevice.KD_I2C_SENSOR_KTYPE_REDEFINE1; //0x57
                request[1] = SMBLDevice.KD_I2C_SENSOR_KTYPE_REDEFINE2; //0x5A
                request[2] = SMBLDevice.KD_I2C_SENSOR_KTYPE_REDEFINE3; //0xA5
                request[3] = SMBLDevice.KTYPE_REGISTER_DEVICE_ID; //0x78

                request[4] = 4;
                // whoami fills bytes 5..8, which is why 9 bytes are sent.
                ByteUtil.castInt32_To_ByteArray(whoami, false, request, 5);

                bool isSuccess = mParent.mOneShotWriteDelegator._writeSimple_32Byte(channel, SMBLDevice.KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS, request, 9);
                if (!isSuccess) return false;

                // An fid of -1 skips the second write. Otherwise fid is cast to short, so only its
                // low 16 bits are sent (0x12345 becomes 0x2345), in a 7-byte frame to register
                // 0x00.
                if (-1 != fid)
                {
                    request[0] = SMBLDevice.KD_I2C_SENSOR_KTYPE_REDEFINE1; //0x57
                    request[1] = SMBLDevice.KD_I2C_SENSOR_KTYPE_REDEFINE2; //0x5A
                    request[2] = SMBLDevice.KD_I2C_SENSOR_KTYPE_REDEFINE3; //0xA5

                    request[3] = 0x00;//주소
                    request[4] = 0x02;//길이
                    ByteUtil.castInt16_To_ByteArray((short)fid, false, request, 5); //펌 버전
                    isSuccess = mParent.mOneShotWriteDelegator._writeSimple_32Byte(channel, SMBLDevice.KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS, request, 7);
                    if (!isSuccess) return false;
                }

                return true;
            }

            /// <summary>
            /// K Type 센서의 캘리브레이션 정보를 센서에 기록한다. (Sensor ID는 기록 시 갱신해 준다)
            /// </summary>
            public bool writeKType_CalibInfo(int channel, bool factoryArea, int calibPoints, int[] adValue, float[] pointValue)
            {
                // Runs in a fixed order: stop the sensor, read its ID, write the point count,
                // write the point values, write the ADC values, then check the ID. A failed stop
                // or an ID of -1 ends the method before anything is written, though the ID is
                // logged before the -1 check.
                bool isSuccess = mParent._InitSensor._KType_StopCommand(channel);
                if (!isSuccess) return false;

                int whoami = mParent.getSensorId(channel);
                Log.d(TAG, @"@WriteKtype_Calinfo // sensor WhoAmI = 0x" + whoami.ToString("X"));
                if (-1 == whoami) return false;

                byte pointCount = (byte)calibPoints;

                //- 센서에 캘리브레이션 정보 기입
                byte addrType, addrPtr, addrAdc;
                // factoryArea chooses which register set, factory or user, receives the count, the
                // point values and the ADC values.
                if (factoryArea)
                {
                    addrType = SMBLDevice.KTYPE_REGISTER_FACTORY_CALIB_TYPE;
                    addrPtr = SMBLDevice.KTYPE_REGISTER_FACTORY_POINTS;
                    addrAdc = SMBLDevice.KTYPE_REGISTER_FACTORY_ADC;
                }
                else
                {
                    addrType = SMBLDevice.KTYPE_REGISTER_USER_CALIB_TYPE;
                    addrPtr = SMBLDevice.KTYPE_REGISTER_USER_POINTS;
                    addrAdc = SMBLDevice.KTYPE_REGISTER_USER_ADC;
                }

                //- 포인트 개수 설정한다.
                byte[] buf = new byte[32];

                buf[0] = SMBLDevice.KD_I2C_SENSOR_KTYPE_REDEFINE1; //0x57 (V2 rev2 보드의 A-MCU로 부터 수신한 Redefine Write)
                buf[1] = SMBLDevice.KD_I2C_SENSOR_KTYPE_REDEFINE2; //0x5A
                buf[2] = SMBLDevice.KD_I2C_SENSOR_KTYPE_REDEFINE3; //0xA5

                buf[3] = addrType;
                buf[4] = 1; //byte-count
                buf[5] = pointCount;
                isSuccess = mParent.mOneShotWriteDelegator._writeSimple_32Byte(channel, SMBLDevice.KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS, buf, 6);
                if (!isSuccess)
                {
                    Log.e("dev", "WriteKtype_Calinfo error-0");
                    return false;
                }
                // After each successful frame the code pauses 100 ms (Thread.Sleep takes
                // milliseconds) before sending the next one.
                Thread.Sleep(100);

                //- 측정값 4바이트씩 쓰기
                buf[0] = SMBLDevice.KD_I2C_SENSOR_KTYPE_REDEFINE1; //0x57
                buf[1] = SMBLDevice.KD_I2C_SENSOR_KTYPE_REDEFINE2; //0x5A
                buf[2] = SMBLDevice.KD_I2C_SENSOR_KTYPE_REDEFINE3; //0xA5
                buf[4] = 4; //4byte
                // Each point value is a 4-byte float at its own register, so calibPoints 3 writes
                // to addrPtr, addrPtr+4 and addrPtr+8. pointValue and adValue must each have at
                // least calibPoints entries. Only bytes 0..8 of buf are sent, so stale bytes after
                // them do no harm.
                for (int i = 0; i < calibPoints; i++)
                {
                    buf[3] = (byte)(addrPtr + i * 4);
                    ByteUtil.castFloat_To_ByteArray(pointValue[i], true, buf, 5);
                    isSuccess = mParent.mOneShotWriteDelegator._writeSimple_32Byte(channel, SMBLDevice.KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS, buf, 9);
                    if (!isSuccess)
                    {
                        Log.e("dev", "WriteKtype_Calinfo error-1=" + i);
                        return false;
                    }
                    Thread.Sleep(100);
                }

                //- ADC-VALUE 쓰기
                buf[0] = SMBLDevice.KD_I2C_SENSOR_KTYPE_REDEFINE1; //0x57
                buf[1] = SMBLDevice.KD_I2C_SENSOR_KTYPE_REDEFINE2; //0x5A
                buf[2] = SMBLDevice.KD_I2C_SENSOR_KTYPE_REDEFINE3; //0xA5

                buf[4] = 2; //2byte
                for (int j = 0; j < calibPoints; j++)
                {
                    // ADC values go out as unsigned 16-bit numbers at addrAdc, addrAdc+2 and so
                    // on. The ushort cast keeps only the low 16 bits, so 70000 becomes 4464.
                    buf[3] = (byte)(addrAdc + j * 2);
                    ByteUtil.castUint16_To_ByteArray((ushort)adValue[j], true, buf, 5);
                    isSuccess = mParent.mOneShotWriteDelegator._writeSimple_32Byte(channel, SMBLDevice.KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS, buf, 7);
                    if (!isSuccess)
                    {
                        Log.e("dev", "WriteKtype_Calinfo error-3=" + j);
                        return false;
                    }
                    Thread.Sleep(100);
                }

                //---------> verify....
                int verify_whoami = mParent.mOneShotReadDelegator.readKTypeSensorId(channel);
                // If the ID read back differs from the original, the code rewrites the ID alone
                // (fid -1) up to RETRY_COUNT_ON_MEASURE times, waiting 300 ms and reading it again
                // after each successful write. The result is only logged, and the method returns
                // true either way.
                if (verify_whoami != whoami)
                {
                    for (int i = 0; i < RETRY_COUNT_ON_MEASURE; i++)
                    {
                        Log.d("dev", "error after sensorwhoami =" + verify_whoami.ToString("X"));
                        isSuccess = writeKType_UniqueID(channel, whoami, -1);
                        if (isSuccess)
                        {
                            Thread.Sleep(300);
                            verify_whoami = mParent.mOneShotReadDelegator.readKTypeSensorId(channel);
                            if (verify_whoami == whoami) break;
                        }
                    }
                }
                Log.d("dev", "----------sensorwhoami =" + verify_whoami.ToString("X"));
                //---------< verify....

                return true;
            }

            /// <summary>
            /// Sends a 4-byte int as the inner-sensor-enable command under its own sync object. It
            /// uses the same scheme as the writers: up to five attempts while the answer is WAIT,
            /// and true only on ACK.
            /// </summary>
            public bool writeSmartLinker2InnerSensorSelect(int value)
            {
                ByteBuffer data = ByteBuffer.allocate(4);
                data.putInt(value);
                SMBLMessage query = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_INNER_SENSOR_ENABLE, data.array(), 0, 4);
                CommandStatus rt = CommandStatus.WAIT;
                for (int i = 0; i < 5; i++)
                {
                    rt = mParent.writeCommandWaitAck(query, mParent.mWaitAckSyncObj_SmartLinker2SensorSelect, 800);
                    if (CommandStatus.WAIT != rt) break;
                }

                if (CommandStatus.ACK != rt)
                {
                    Log.e(TAG, "Measure start error=");
                    return false;
                }

                return true;
            }


        }
    }
}
