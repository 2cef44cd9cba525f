/*
 * Performs the one-time setup of several digital sensors on a channel before measurement. Some
 * routines read factory calibration registers from the sensor and store the decoded numbers as
 * parameters of the sensor's first two calibration functions. Others write fixed command bytes to
 * configure or start the device. Every routine takes the slave address from the sensor's static
 * SCC access data and goes through the parent's one-shot read or write delegators. The write
 * routines and the soil routine log failures and return false, while the weather routine always
 * returns true. The photogate routine also records how later samples must be read and decoded.
 */
using System;
using com.bridara.common;

namespace com.bridara.scsdk
{
    public partial class FreeLinker2 : SMBLDevice
    {
        internal partial class Region_InitSensor
        {
            //KW-75 센서 보정공식 초기화 수행
            internal bool _Weather(int channel, SensorDInfoImpl sensorInfo)
            {
                int index;
                short val;
                // Slave address taken from the static access info and truncated to a byte, the
                // same way in every routine here.
                byte sensorAddr = (byte)sensorInfo.getStaticStatus().SCCAccess.nsccAddress;
                byte[] readData = new byte[4];
                // Holds the twelve decoded calibration values by item index. Its length
                // MULTISAMPLING_BLOCK_NUM must be at least 12, or the writes to avg[11] below
                // throw. It starts all zero, which the fallback check after the loop relies on.
                double[] avg = new double[MULTISAMPLING_BLOCK_NUM];

                //센서 가용 레지스터의 개수를 알 수 없으므로, 무한 루프 방지를 위한 코드
                int maxCount = 100;

                //보정값 항목 12가지를 읽음. 맞지 않는 항목을 걸러내기 위한 체크용.
                for (int i = 0, _maxDataIndex = -1; _maxDataIndex < 12 && i < maxCount; i++)
                {
                    //1줄(4바이트) 씩 읽음.
                    mParent.mOneShotReadDelegator._readCompactKType_32Byte(channel, sensorAddr, 0x8C, 4, readData);
                    //읽은 데이터의 인덱스 확인.
                    index = readData[3] & 255;
                    // Each read returns one 4-byte line whose byte 3 names the item it carries, so
                    // items are stored by that tag in whatever order the sensor returns them. The
                    // loop ends once a line tagged 12 or higher is seen, or after 100 reads. Tags
                    // of 12 and up are never stored. For example, lines tagged 0 to 11 followed by
                    // one tagged 12 take 13 reads.
                    if (0 <= index && index < 12)
                    {
                        //오프셋 인덱스(3,4,5)의 데이터인 경우, uint16으로 변환.
                        if ((3 <= index) && (index <= 5))
                        {
                            // Items 3 to 5 are decoded as unsigned 16-bit from offset 0 of the
                            // line, so values up to 65535 stay positive. A repeated line for the
                            // same item overwrites the earlier value.
                            avg[index] = ByteUtil.castByteArray_To_Uint16(readData, 0, true);
                        }

                        else
                        {
                            //나머지 인덱스 데이터인 경우는 int16으로 변환.
                            val = ByteUtil.castByteArray_To_Int16(readData, 0, true);
                            // All other items are decoded as signed 16-bit, giving -32768 to
                            // 32767.
                            avg[index] = val;
                        }
                    }
                    //char index를 변환하고, _maxDataIndex와 비교, 더 큰 값(읽어진 최대값)을 _maxDataIndex에 저장.
                    _maxDataIndex = Math.Max(index, _maxDataIndex);
                }

                //해당 레지스터의 항목 값이 하나도 변경되지 않았을 경우, 자외선 센서 초기값인 경우로 간주하여, 해당 값으로 대입.
                if (avg[3] == 0)
                {
                    // A zero in item 3 is taken to mean that no calibration lines were read. The
                    // whole set is then replaced by these fixed values, and any items that were
                    // read are discarded.
                    avg[0] = 9251;
                    avg[1] = -1304;
                    avg[2] = -14339;
                    avg[3] = 33685;
                    avg[4] = 25075;
                    avg[5] = 27554;
                    avg[6] = 5498;
                    avg[7] = 72;
                    avg[8] = -32768;
                    avg[9] = -11075;
                    avg[10] = 2432;
                    avg[11] = 00;
                }

                //보정함수 [0] = 온도 보정함수
                //보정함수 [1] = 습도 보정함수
                sensorInfo.mCalibrationFuncList[0].FunctionParams = avg;
                // Both functions receive the same array reference, so a later change to one
                // function's parameters is seen by the other.
                sensorInfo.mCalibrationFuncList[1].FunctionParams = avg;

                // Always reports success, even when fewer than twelve items arrived: missing items
                // stay zero or the fixed set replaces them.
                return true;
            }

            //컬러 센서(0x39) 초기화 명령 전송
            internal bool _Color0x39(int channel, SensorDInfoImpl sensorInfo)
            {
                byte[] writeBuffer = new byte[6];
                byte sensorAddr = (byte)sensorInfo.getStaticStatus().SCCAccess.nsccAddress;

                // Three command/data pairs, each command byte directly followed by its data byte.
                // The helper sends them one byte at a time in this order.
                writeBuffer[0] = 0x80;          //command, 0x80(1000 0000).
                writeBuffer[1] = 0x03;          //data, Enable 기능. Power ON, ADC
                writeBuffer[2] = 0x87;          //command, 0x87(1000 0111).
                writeBuffer[3] = 0x00;          //data, 이득 x1
                writeBuffer[4] = 0x81;          //command, 0x81(1000 0001).
                writeBuffer[5] = 0x01;          //data, Integratig  Timing 0x81(1000 0001), ADC - 0001.

                //6바이트를 1바이트씩 쓰기
                if (!mParent.mOneShotWriteDelegator._writeEachSingleByte(channel, sensorAddr, writeBuffer, writeBuffer.Length))
                {
                    // On a failed write the address is logged at error level and false is
                    // returned; on success only an info line is written.
                    Log.e("Critical", "Init_color0x39 Error = " + sensorAddr);
                    return false;
                } else
                {
                    Log.i("jhl", "Init_color0x39 slaveaddr= " + sensorAddr);
                }
                return true;
            }

            //SMBL-TEMP-0018 센서 보정 초기화
            internal bool _SmartTemperature0x18(int channel, SensorDInfoImpl sensorInfo)
            {
                // The selector is fixed at 3, so the switch below yields calibration type 0x02.
                // The mapping is 0 to 0x03, 1 to 0x00, 2 to 0x01, 3 to 0x02, and any other value
                // to 0x03.
                int preInitCaliType = 3;

                byte caliType;
                switch (preInitCaliType)
                {
                    case 0:
                        caliType = 0x03;
                        break;
                    case 1:
                        caliType = 0x00;
                        break;
                    case 2:
                        caliType = 0x01;
                        break;
                    case 3:
                        caliType = 0x02;
                        break;
                    default:
                        caliType = 0x03;
                        break;
                }

                // Sent one byte at a time in this order: first the factory type selection, then
                // the mode byte.
                byte[] writeFactorys = new byte[4];
                writeFactorys[0] = 0x08;        //factory type reg
                writeFactorys[1] = caliType;    //factory 종류(디폴트)
                writeFactorys[2] = 0x08;        //auto increment
                writeFactorys[3] = 0x05;        //temperture mode

                byte sensorAddr = (byte)sensorInfo.getStaticStatus().SCCAccess.nsccAddress;

                if (!mParent.mOneShotWriteDelegator._writeEachSingleByte(channel, sensorAddr, writeFactorys, writeFactorys.Length))
                {
                    Log.e("Critical", "Init_smarttemperature0x18 Error = " + sensorAddr);
                    return false;
                } else
                {
                    Log.d("jhl", "Init_smarttemperature0x18 slaveaddr= " + sensorAddr);
                }
                return true;
            }

            //LM75 센서 측정 시작.
            internal bool _AirTemperature0x4D(int channel, SensorDInfoImpl sensorInfo)
            {
                // The id is fixed at 0, so mode is KTYPE_REGISTER_USER_ADC. Ids 1 to 3 would
                // select 0x00, 0x20 and 0x40.
                int sensorId = 0;

                byte mode;
                switch (sensorId)
                {
                    case 0:
                        mode = KTYPE_REGISTER_USER_ADC;
                        break;
                    case 1:
                        mode = 0x00;
                        break;
                    case 2:
                        mode = 0x20;
                        break;
                    case 3:
                        mode = 0x40;
                        break;
                    default:
                        mode = KTYPE_REGISTER_USER_ADC;
                        break;
                }

                // Register 0x01 followed by the mode byte, sent together through the simple block
                // write rather than byte by byte as the other initializers do.
                byte[] buffer = new byte[2];
                buffer[0] = 0x01;
                buffer[1] = mode;

                byte sensorAddr = (byte)sensorInfo.getStaticStatus().SCCAccess.nsccAddress;
                if (!mParent.mOneShotWriteDelegator._writeSimple_32Byte(channel, sensorAddr, buffer, buffer.Length))
                {
                    Log.e("Critical", "_AirTemperature0x4D Error = " + sensorAddr);
                    return false;
                } else
                {
                    Log.d("jhl", "_AirTemperature0x4D slaveaddr= " + sensorAddr);
                }
                return true;
            }

            //레지스터 연결되지 않은 CPG, DPG 복합센서 시작. 
            internal bool _PhotogateDigital0x1e(int channel, SensorDInfoImpl sensorInfo)
            {
                // Default timing command. It is kept whenever none of the cases below matches:
                // range index 0 or 2, an unknown time or velocity mode, or a fence slit count
                // outside 1 to 10.
                SMBL_PHOTOGATE_MTREQUEST_COMMAND time_setting = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_T1_LOW;
                // The selected range of unit 0 decides both the timing command and, further down,
                // how samples are read.
                int channelIndex = sensorInfo.getUnit(0).SelectedRangeIndex;

                // Range 1 picks the timing from the time mode, and in fence mode from the slit
                // count. Range 3 picks it from the velocity mode, where modes 0 and 1 give the
                // same T3 command.
                switch (channelIndex)
                {
                    case 1:
                        switch (sensorInfo.mPhotogateOpt_Time_Mode)
                        {
                            case 0: //PPP
                                time_setting = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_T3_LOW_AND_HIGH;
                                break;
                            case 1: //PP
                                time_setting = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_T1_LOW;
                                break;
                            case 2: //CP
                                time_setting = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_T2_HIGH;
                                break;
                            case 3: //FENCE
                                switch (sensorInfo.mPhotogateOpt_Time_SlitCount)
                                {
                                    case 1:
                                        time_setting = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_FENCE_T1;
                                        break;
                                    case 2:
                                        time_setting = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_FENCE_T2;
                                        break;
                                    case 3:
                                        time_setting = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_FENCE_T3;
                                        break;
                                    case 4:
                                        time_setting = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_FENCE_T4;
                                        break;
                                    case 5:
                                        time_setting = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_FENCE_T5;
                                        break;
                                    case 6:
                                        time_setting = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_FENCE_T6;
                                        break;
                                    case 7:
                                        time_setting = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_FENCE_T7;
                                        break;
                                    case 8:
                                        time_setting = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_FENCE_T8;
                                        break;
                                    case 9:
                                        time_setting = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_FENCE_T9;
                                        break;
                                    case 10:
                                        time_setting = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_FENCE_T10;
                                        break;
                                }
                                break;
                        }
                        break;
                    case 2:
                        time_setting = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_T1_LOW;
                        break;
                    case 3:
                        switch (sensorInfo.mPhotogateOpt_Velocity_Mode)
                        {
                            case 0: //DPC_VEL_PP: 
                                time_setting = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_T3_LOW_AND_HIGH;
                                break;
                            case 1: //DPC_VEL_CP: 
                                time_setting = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_T3_LOW_AND_HIGH;
                                break;
                            case 2: //DPC_VEL_DP: 
                                time_setting = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_T1_LOW;
                                break;
                        }
                        break;
                }

                // Range 0 reads 2-byte ADC samples. Every other range reads 4-byte words without a
                // register address, which pre-processing decodes as a state bit plus a count in
                // the lower 31 bits.
                if (channelIndex == 0)  //DPG-ADC
                {
                    sensorInfo.mPhotogateSccAccessType = I2C_PROTOCOL_TYPE.READ_ADC_DATA;
                    sensorInfo.mPhotogateSccReadByteCount = 2;
                    sensorInfo.mPhotogateSccDataType = SENSOR_DATA_TYPE.SC_DTYPE_INT32_DIGITAL_PHOTOGATE_ADC;
                }
                else
                {
                    sensorInfo.mPhotogateSccAccessType = I2C_PROTOCOL_TYPE.SCC_READ_NOADDRESS_DATA;
                    sensorInfo.mPhotogateSccReadByteCount = 4;
                    sensorInfo.mPhotogateSccDataType = SENSOR_DATA_TYPE.SC_DTYPE_INT32_DIGITAL_PHOTOGATE;
                }

                // Used only for the diagnostic log line that follows.
                UnitAccess unitAccess = sensorInfo.getStaticStatus().SCCAccess.unitAccessList[0];
                Log.d("Photogate", unitAccess.sccSetupType + " // " + ((int)unitAccess.nsccSetupType).ToString("X"));

                byte sensorAddr = (byte)sensorInfo.getStaticStatus().SCCAccess.nsccAddress;

                // The chosen timing command as a byte, followed by 0x11, written one byte each.
                byte[] writeBuffer = new byte[2];
                writeBuffer[0] = (byte)time_setting;
                writeBuffer[1] = 0x11;

                bool ret = mParent.mOneShotWriteDelegator._writeEachSingleByte(channel, sensorAddr, writeBuffer, writeBuffer.Length);

                Log.d("Photogate", "SimpleI2CWrite slaveaddr = " + sensorAddr.ToString("X") + ", return = " + ret);

                // The write result is returned directly after a debug log, with no error-level log
                // on failure.
                return ret;
            }

            //SMBL-SOIL-060 센서 보정 초기화. 
            /// <summary>
            /// 지온흙보정요소계수
            /// </summary>
            internal bool _SoilMoisture(int channel, SensorDInfoImpl sensorInfo)
            {
                byte sensorAddr = (byte)sensorInfo.getStaticStatus().SCCAccess.nsccAddress;
                // Four consecutive registers starting here each hold one 4-byte factory value.
                byte regFactoryPoints = KTYPE_REGISTER_FACTORY_POINTS;
                // Receives 16 bytes, so MULTISAMPLING_BLOCK_NUM must be at least 16 for the copies
                // below.
                byte[] readRegbyte = new byte[MULTISAMPLING_BLOCK_NUM];
                byte[] readData = new byte[4];

                int i;
                for (i = 0; (i) < 4; ++i)
                {
                    // A failed read returns false before any parameter changes, because values are
                    // written only after all four reads succeed.
                    var result = mParent.mOneShotReadDelegator._readCompactAddress_32Byte(channel, sensorAddr, (byte)(regFactoryPoints + i), 4, readData);
                    if (!result)
                    {
                        Log.e(TAG, "_SoilMoisture readFail reg=0x" + (regFactoryPoints + i).ToString("X"));
                        return false;
                    }
                    // Register i lands at bytes 4i to 4i+3, keeping register order.
                    Array.Copy(readData, 0, readRegbyte, 4 * i, (int)4);
                }

                CalibrationFunction calibrationFunction = sensorInfo.mCalibrationFuncList[0];
                // Reads four floats in sequence from the 16 bytes, one per register, in this
                // ByteBuffer wrapper's byte order.
                ByteBuffer bb = ByteBuffer.wrap(readRegbyte);
                for (i = 0; i < 4; i++)
                {
                    float tmp = bb.getFloat();
                    // Writes into the existing parameter array of function 0, which must already
                    // hold at least four entries.
                    calibrationFunction.FunctionParams[i] = tmp;
                    Log.d(TAG, "_SoilMoisture : " + i + " // " + tmp);
                }
                // Function 1 is given the same array, so both functions share these four values.
                sensorInfo.mCalibrationFuncList[1].FunctionParams = calibrationFunction.FunctionParams;
                return true;
            }
        }
    }
}
