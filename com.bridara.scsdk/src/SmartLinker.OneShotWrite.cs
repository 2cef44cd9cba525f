/*
 * Sends write commands to I2C sensors attached to SmartLinker channels. A send fills one of the
 * parent's I2C descriptors, serializes it as the payload of an SMBLMessage query and hands it to
 * the parent's writeCommandWaitAck. That call is repeated up to five times while the status stays
 * WAIT, and only OK counts as success. The sensor-specific helpers (KType address, unique id and
 * calibration writes, Si114x register writes) build short byte sequences and all go through
 * _writeSimple_32Byte. The shared descriptors are guarded by mWaitAckSyncObj_Write. Because C#
 * lock is re-entrant, methods already holding it can call _writeSimple_32Byte without blocking.
 */
namespace com.bridara.scsdk
{
    using System;
    using System.Threading;
    using System.IO.Ports;

    using com.bridara.common;

    using LibUsbDotNet;
    using LibUsbDotNet.Main;
    public partial class SmartLinker : SMBLDevice
    {


        public partial class OneShotWriteDelegator
        {

            #region 4byte write 명령


            /// <summary>
            /// Multi-channel write of up to a few 32-bit words to one slave. All channels are
            /// disabled in the descriptor first, so only the given channel takes part in the query.
            /// </summary>
            public bool _writeSimple(int channel, int slaveAddr, byte[] writeDatas, int byteCount)
            {
                lock (mParent.mWaitAckSyncObj_Write)
                {

                    ArrayUtil.fill(mI2CDesc_Write.ChannelEnable, (byte)0);
                    mI2CDesc_Write.ChannelEnable[channel] = 1;
                    mI2CDesc_Write.IIC_Ptype[channel] = I2C_PROTOCOL_TYPE.SCC_WRITE_NOADDRESS_DATA;
                    mI2CDesc_Write.SlaveAddr[channel] = slaveAddr;
                    mI2CDesc_Write.IIC_clk[channel] = I2C_CLK_SPEED.IIC_CLK_100KHZ;
                    mI2CDesc_Write.IIC_Bnum[channel] = byteCount;

                    // Each channel owns 8 word slots in the per-slot arrays, so its slots start at
                    // channel * 8.
                    for (int i = 0; i < mI2CDesc_Write.MultiCount[channel]; ++i)
                    {
                        mI2CDesc_Write.WordAddr[(channel * 8) + i] = 0x00;

                        // The 4 spare bytes let getIntAt(j) read a full word even when fewer than
                        // 4 data bytes remain after j.
                        ByteBuffer writeValues = ByteBuffer.allocate(byteCount + 4);
                        writeValues.clear();

                        if (4 < byteCount)
                        {
                            writeValues.put(writeDatas, 0, byteCount);
                        }
                        else
                        {
                            // Short writes are stored in reverse byte order. For example,
                            // byteCount 2 with data {0x12, 0x34} places 0x34 at position 0 and
                            // 0x12 at position 1 before the word is read.
                            for (int j = 0; j < byteCount; ++j)
                            {
                                writeValues.putAt(byteCount - j - 1, writeDatas[j]);
                            }
                        }

                        int offset = channel * 8;
                        // One word is stored per 4 data bytes, rounded up. For example, byteCount
                        // 9 fills three slots from channel * 8.
                        for (int j = 0; j < byteCount; j += 4)
                        {
                            mI2CDesc_Write.Read_Write_Data[offset] = writeValues.getIntAt(j);
                            offset++;
                        }

                        mI2CDesc_Write.DataBitMask[(channel * 8) + i] = unchecked((int)0xFFFFFFFF);
                        mI2CDesc_Write.Setup_Write_Ptype[(channel * 8) + i] = unchecked((int)0xFFFFFFFF);
                    }

                    mI2CDesc_Write.Data_MaxSize[channel] = 256;



                    byte[] payload = mI2CDesc_Write.serializeData();
                    SMBLMessage queryMsg = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_SNAPSHOT_WRITE_QUERY, payload, 0, payload.Length);

                    // make error bypass.
                    CommandStatus result = CommandStatus.WAIT;
                    // WAIT results are retried, with 800 passed as the wait argument each time.
                    // Any other status ends the loop at once, and anything other than OK then
                    // fails the method.
                    for (int i = 0; i < 5; ++i)
                    {
                        result = mParent.writeCommandWaitAck(queryMsg, mParent.mWaitAckSyncObj_Write, 800);
                        if (CommandStatus.WAIT != result)
                        {
                            break;
                        }
                    }
                    if (CommandStatus.OK == result)
                    {
                        return true;
                    }
                    Log.e(TAG, "@writeSimple // HBL_Write_Data fail.........");


                }


                return false;
            }

            #endregion



            #region 32byte를 지원하는 method



            /// <summary>
            /// Single-channel write of up to 32 bytes through the one-channel descriptor. Channel,
            /// slave address and count are stored as bytes, so values above 255 are truncated.
            /// </summary>
            public bool _writeSimple_32Byte(int channel, int slaveAddr, byte[] writeDatas, int byteCount)
            {
                lock (mParent.mWaitAckSyncObj_Write)
                {
                    mI2CDesc_Write32Byte.Channel = (byte)channel;
                    mI2CDesc_Write32Byte.SlaveAddr = (byte)slaveAddr;
                    mI2CDesc_Write32Byte.IIC_clk = 0x04;// 4==100KHZ, 1=10KHZ, 2==30KHZ
                    mI2CDesc_Write32Byte.RWCount = (byte)byteCount;


                    // Array.Copy throws if writeDatas holds fewer than byteCount bytes.
                    Array.Copy(writeDatas, 0, mI2CDesc_Write32Byte.RWData, 0, byteCount);

                    byte[] payload = mI2CDesc_Write32Byte.serializeData();
                    SMBLMessage queryMsg = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_I2C_ONECHANNEL_WRITE_32BYTE_QUERY, payload, 0, payload.Length);

                    // make error bypass.
                    CommandStatus result = CommandStatus.WAIT;
                    for (int i = 0; i < 5; ++i)
                    {
                        result = mParent.writeCommandWaitAck(queryMsg, mParent.mWaitAckSyncObj_Write, 800);
                        if (CommandStatus.WAIT != result)
                        {
                            break;
                        }
                    }
                    if (CommandStatus.OK == result)
                    {
                        return true;
                    }
                    Log.e(TAG, "@writeSimple // HBL_Write_Data fail.........");

                }
                return false;
            }

            /// <summary>
            /// Writes the data as separate one-byte transactions to the same slave. It stops at the
            /// first failure, leaving earlier bytes already written. A byteCount of 0 sends nothing
            /// and returns true.
            /// </summary>
            public bool _writeEachSingleByte(int channel, int slaveAddr, byte[] writeDatas, int byteCount)
            {
                lock (mParent.mWaitAckSyncObj_Write)
                {
                    bool ret = false;

                    byte[] temp = new byte[1];

                    for (int i = 0; i < byteCount; ++i)
                    {
                        temp[0] = writeDatas[i];
                        ret = _writeSimple_32Byte(channel, slaveAddr, temp, 1);
                        if (false == ret)
                        {
                            return false;
                        }

                    }
                    return true;
                }

            }

                #endregion


            #region KTYPE, SI114X Redefine Address, UUID writer methods

            /// <summary>
            /// Sends a three-byte sequence to slave address 0 whose last byte is the redefine base
            /// address. The KType helpers below then use that address.
            /// </summary>
            public bool changeKTypeSensorAddress(int channel)
            {
                int slaveAddr = 0x00;
                byte newAddr = KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS;

                byte[] writeDatas = new byte[3];
                writeDatas[0] = unchecked((byte)(0xAA));
                writeDatas[1] = unchecked((byte)(0x55));
                writeDatas[2] = newAddr;

                return _writeSimple_32Byte(channel, slaveAddr, writeDatas, 3);

            }


            /**
             * @channel : 연결된 Swallow 채널
             * @address : Register 0x18 ~ 0x1D 의 I2C Address
             * @value   : 입력값
             * @return  결과
             */
            public bool Si114xWriteToRegister(int channel, byte slaveaddr, byte reg, byte value)
            {
                // The first byte selects the register and the second is written to it.
                byte[] writeDatas = new byte[2];

                writeDatas[0] = reg;
                writeDatas[1] = value;

                return _writeSimple_32Byte(channel, slaveaddr, writeDatas, 2);
            }


            /// <summary>
            /// Equivalent to Si114xWriteToRegister with register 0x18.
            /// </summary>
            public bool Si114xSendcmd(int channel, byte slaveaddr, byte cmd)
            {
                byte[] writeDatas = new byte[2];

                writeDatas[0] = unchecked((byte)(0x18));
                writeDatas[1] = cmd;

                return _writeSimple_32Byte(channel, slaveaddr, writeDatas, 2);
            }

            /// <summary>
            /// Two dependent writes: the value goes to register 0x17, then the command byte to
            /// 0x18. Only the low 5 bits of address are used; for example, address 0x25 gives 0xA0
            /// + 0x05 = 0xA5. The second write is skipped when the first fails.
            /// </summary>
            public bool Si114xParamSet(int channel, byte slaveaddr, byte address, byte value)
            {
                byte cmd = (byte)((0xA0) + (address & 0x1F));

                byte[] writeDatas = new byte[2];

                writeDatas[0] = unchecked((byte)(0x17));
                writeDatas[1] = value;

                bool status = _writeSimple_32Byte(channel, slaveaddr, writeDatas, 2);
                if (false == status)
                {
                    return false;
                }
                writeDatas[0] = unchecked((byte)(0x18));
                writeDatas[1] = cmd;

                return _writeSimple_32Byte(channel, slaveaddr, writeDatas, 2);
            }
            /// <summary>
            /// In the shown KType writes, byte 4 equals the number of value bytes that follow from
            /// offset 5, and the write length is 5 plus that count. Here that gives 4 bytes of
            /// whoami and a length of 9.
            /// </summary>
            public bool writeKType_UniqueID(int channel, int whoami, int fid)
            {
                byte[] writeDatas = new byte[32];

                writeDatas[0] = 0x57;
                writeDatas[1] = 0x5a;
                writeDatas[2] = unchecked((byte)0xa5);
                writeDatas[3] = 0x78;
                writeDatas[4] = 0x04;

                ByteUtil.castInt32_To_ByteArray(whoami, false, writeDatas, 5);
                if (false == mParent.mOneShotWriteDelegator._writeSimple_32Byte(channel, KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS, writeDatas, 9))
                {
                    return false;
                }

                // A fid of -1 skips the second write. Any other value is cast to a 16-bit short
                // and sent as 2 bytes, giving a length of 7.
                if (-1 != fid)
                {
                    writeDatas[0] = 0x57;
                    writeDatas[1] = 0x5a;
                    writeDatas[2] = unchecked((byte)0xa5);
                    writeDatas[3] = 0x00;
                    writeDatas[4] = 0x02;
                    ByteUtil.castInt16_To_ByteArray((short)fid, false, writeDatas, 5);
                    if (false == mParent.mOneShotWriteDelegator._writeSimple_32Byte(channel, KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS, writeDatas, 7))
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// The sensor is stopped first. Its id is read before any calibration write, because
            /// the id is compared again afterwards.
            /// </summary>
            public bool writeKType_CalibInfo(int channel, bool factoryArea, int calibPoints, int[] adValue, float[] pointValue)
            {

                if (false == mParent._InitSensor._KType_StopCommand(channel))
                {
                    return false;
                }



                int whoami = mParent.getSensorId(channel);
                Log.d(TAG, "@WriteKtype_Calinfo // sensor WhoAmI = 0x" + whoami.ToString("X"));
                // An id of -1 aborts before anything is written.
                if (-1 == whoami)
                {
                    return false;
                }
                byte calibrationType = (byte)calibPoints;

                byte calib_type_address;
                byte calib_pt_address;
                byte adc_value_address;

                // The factory and user areas differ only in the three register bases used below.
                if (factoryArea)
                {
                    calib_type_address = KTYPE_REGISTER_FACTORY_CALIB_TYPE;
                    calib_pt_address = KTYPE_REGISTER_FACTORY_POINTS;
                    adc_value_address = KTYPE_REGISTER_FACTORY_ADC;
                }
                else
                {
                    calib_type_address = KTYPE_REGISTER_USER_CALIB_TYPE;
                    calib_pt_address = KTYPE_REGISTER_USER_POINTS;
                    adc_value_address = KTYPE_REGISTER_USER_ADC;
                }



                byte[] writeDatas = new byte[32];

                writeDatas[0] = unchecked((byte)0x57);
                writeDatas[1] = unchecked((byte)0x5A);
                writeDatas[2] = unchecked((byte)0xA5);
                writeDatas[3] = calib_type_address;
                writeDatas[4] = unchecked((byte)0x01);
                writeDatas[5] = unchecked(calibrationType);

                bool status = mParent.mOneShotWriteDelegator._writeSimple_32Byte(channel, KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS, writeDatas, 6);
                if (false == status)
                {
                    Log.e("KTypeCalib", "WriteKtype_Calinfo error-0");
                    return false;
                }
                Thread.Sleep(100);

                int i;
                writeDatas[0] = unchecked((byte)0x57);
                writeDatas[1] = unchecked((byte)0x5A);
                writeDatas[2] = unchecked((byte)0xA5);
                writeDatas[4] = unchecked((byte)0x04);
                // Each point is a 4-byte float, so point i goes to the point base + i * 4; for
                // example, i = 2 gives base + 8. The address is cast to a byte and wraps past 255.
                // pointValue must hold at least calibPoints entries.
                for (i = 0; i < calibPoints; i++)
                {
                    writeDatas[3] = (byte)(calib_pt_address + (i * 4));
                    ByteUtil.castFloat_To_ByteArray(pointValue[i], true, writeDatas, 5);
                    status = mParent.mOneShotWriteDelegator._writeSimple_32Byte(channel, KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS, writeDatas, 9);
                    if (false == status)
                    {
                        Log.e("KTypeCalib", "WriteKtype_Calinfo error-1=" + i);
                        return false;
                    }
                    Thread.Sleep(100);
                }


                writeDatas[0] = unchecked((byte)0x57);
                writeDatas[1] = unchecked((byte)0x5A);
                writeDatas[2] = unchecked((byte)0xA5);
                writeDatas[4] = unchecked((byte)0x02);
                // ADC values are 2 bytes each at the ADC base + i * 2. Each value is cast to
                // UInt16, keeping only its low 16 bits.
                for (i = 0; i < calibPoints; i++)
                {
                    writeDatas[3] = (byte)(adc_value_address + (i * 2));
                    ByteUtil.castUint16_To_ByteArray((UInt16)adValue[i], true, writeDatas, 5);
                    status = mParent.mOneShotWriteDelegator._writeSimple_32Byte(channel, KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS, writeDatas, 7);
                    if (false == status)
                    {
                        Log.e("KTypeCalib", "WriteKtype_Calinfo error-3=" + i);
                        return false;
                    }
                    Thread.Sleep(100);
                }
                int cwhoami = mParent.mOneShotReadDelegator.readKTypeSensorId(channel);
                // If the id read back differs, the original whoami is rewritten up to
                // RETRY_COUNT_ON_MEASURE times, with a 300 ms pause before each re-read. The loop
                // stops at the first match.
                if (cwhoami != whoami)
                {
                    for (int n = 0; n < RETRY_COUNT_ON_MEASURE; ++n)
                    {
                        Log.d("KTypeCalib", "error after sensorwhoami =" + cwhoami.ToString("X"));
                        status = writeKType_UniqueID(channel, whoami, -1);
                        if (true == status)
                        {
                            Thread.Sleep(300);
                            cwhoami = mParent.mOneShotReadDelegator.readKTypeSensorId(channel);
                            if (cwhoami == whoami)
                            {
                                break;
                            }
                        }
                    }
                }
                Log.d("KTypeCalib", "----------sensorwhoami =" + cwhoami.ToString("X"));

                // Reaching this point returns true whether or not the ids now match. Only a failed
                // write or a -1 id returns false.
                return true;
            }


            #endregion


            #region FL2 사용자 설정

            /**
			 * @value : SmartLinker2.h 참조
			 * */
            public bool writeSmartLinker2InnerSensorSelect(int value)
            {
                // The selection value is sent as a single 4-byte payload.
                ByteBuffer buffer = ByteBuffer.allocate(4);
                buffer.putInt((int)value);

                SMBLMessage queryMsg = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_INNER_SENSOR_ENABLE, buffer.array(), 0, 4);
                CommandStatus result = CommandStatus.WAIT;
                for (int i = 0; i < 5; ++i)
                {
                    // This path does not take mWaitAckSyncObj_Write and waits on its own sync
                    // object. It uses the same five-try retry on WAIT as the I2C writes.
                    result = mParent.writeCommandWaitAck(queryMsg, mParent.mWaitAckSyncObj_SmartLinker2SensorSelect, 800);
                    if (CommandStatus.WAIT != result)
                    {
                        break;
                    }
                }

                if (CommandStatus.OK != result)
                {
                    Log.e(TAG, "Measure start error=");
                    return false;
                }

                return true;

            }


            #endregion


        }

    }
}
