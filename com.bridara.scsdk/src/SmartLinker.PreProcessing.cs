/*
 * Converts one block of raw integer sensor words into numeric readings in the shared buffer
 * mPreConvert_Datas, choosing the bit layout and scaling by the SENSOR_DATA_TYPE passed in. It
 * also sets mPreConvert_UnitCount, the number of values per reading, which some types override
 * from the caller's unit count. The photogate type keeps per-channel state in
 * mSMBLPhotogateLastData across calls. That type filters samples and returns how many it kept,
 * while every other type returns 1. Readings are written from index 0, so mPreConvert_Datas must
 * be large enough for the expanded output of the chosen type.
 */
using System;
using LibUsbDotNet;
using LibUsbDotNet.Main;
using LibUsbDotNet.Info;
using com.bridara.common;

namespace com.bridara.scsdk
{
    public partial class SmartLinker : SMBLDevice
    {
        protected partial class Region_Calibration
        {
            //return dataCount after processing
            internal int __dataPreProcessingBeforeCalibration(SENSOR_DATA_TYPE accessDataType, int[] rawReadData, int accessUnitCount, int channel)
            {
                // Stays 1 for every type except the photogate filter, which replaces it with the
                // number of samples it kept.
                int dataCount = 1;
                // Defaults the unit count to the caller's count; the weather, split-int16, HDC1000
                // and dust types overwrite it below.
                mPreConvert_UnitCount = accessUnitCount;

                switch (accessDataType)
                {
                    case SENSOR_DATA_TYPE.SC_DTYPE_LIGHT_INNER:
                        for (int i = 0; i < accessUnitCount; i++)
                        {
                            // Bits 12-15 are a power-of-two exponent, and the mantissa takes bits
                            // 8-11 as its high nibble and bits 0-3 as its low nibble, skipping
                            // bits 4-7. Example: 0x3123 gives levelA 3 and levelB 0x13 (19), so
                            // 8*19*0.045 = 6.84.
                            int levelA = (rawReadData[i] >> 12) & 0x0F;
                            int levelB = ((rawReadData[i] >> 4) & 0xF0) | (rawReadData[i] & 0x0F);
                            double ddT1 = Math.Pow(2, levelA) * levelB * 0.045;
                            mPreConvert_Datas[i] = ddT1;
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_HUMIDITY_INNER:
                        for (int i = 0; i < accessUnitCount; i++)
                        {
                            // Scales the low 14 bits to a percentage; for example, 8192 becomes
                            // 50.0.
                            int level = rawReadData[i] & 0x3FFF;
                            double ddT1 = (level) / 16384.0 * 100;
                            if (ddT1 > 100) ddT1 = 100;
                            mPreConvert_Datas[i] = ddT1;
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_AIRTEMP_INNER:
                        for (int i = 0; i < accessUnitCount; i++)
                        {
                            double fValue = 0.0;
                            // The high byte holds a sign flag at bit 4 and the upper magnitude
                            // nibble; the low byte is a 1/16 fraction. Example: 0x0190 gives 1*16
                            // + 144/16 = 25.0, and 0x1FF0 sets the flag, so 255 becomes
                            // 0-(256-255) = -1.0.
                            int iVal = (rawReadData[i] >> 8) & 0xFF;
                            int iTmp = rawReadData[i] & 0xFF;
                            if ((iVal & 0x10) == 0x10)
                            {
                                iVal = iVal & 0x0F;
                                fValue = 0 - (256.0 - ((double)(iVal * 16) + (double)((double)iTmp / 16.0)));
                            }
                            else
                            {
                                iVal = iVal & 0x0F;
                                fValue = ((double)(iVal * 16) + (double)((double)iTmp / 16.0));

                            }

                            mPreConvert_Datas[i] = fValue;
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_UINT8:
                        for (int i = 0; i < accessUnitCount; i++)
                        {
                            // Each unsigned type masks away higher bits, so a negative raw word
                            // still yields a value in the unsigned range.
                            mPreConvert_Datas[i] = (uint)(rawReadData[i] & 0xFF);
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_UINT16:
                        for (int i = 0; i < accessUnitCount; i++)
                        {
                            mPreConvert_Datas[i] = (uint)(rawReadData[i] & 0xFFFF);
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_INT32:
                        for (int i = 0; i < accessUnitCount; i++)
                        {
                            mPreConvert_Datas[i] = (int)(rawReadData[i]);
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_UINT32:
                        for (int i = 0; i < accessUnitCount; i++)
                        {
                            // Masking an int with 0xFFFFFFFF widens it to a long holding the low
                            // 32 bits, so -1 becomes 4294967295.
                            UInt32 uValue = (UInt32)(rawReadData[i] & 0xFFFFFFFF);
                            mPreConvert_Datas[i] = uValue;
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_INT8:
                        for (int i = 0; i < accessUnitCount; i++)
                        {
                            // The casts read the low 8 or 16 bits as signed, so a low byte of 0xFF
                            // gives -1.
                            mPreConvert_Datas[i] = (sbyte)(rawReadData[i]);
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_INT16:
                        for (int i = 0; i < accessUnitCount; i++)
                        {
                            mPreConvert_Datas[i] = (short)(rawReadData[i]);
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_INT16_BYTESWAP:
                        for (int i = 0; i < accessUnitCount; i++)
                        {
                            // Swaps the two low bytes and reads the result as signed: 0x1234
                            // becomes 0x3412, and 0x00FF becomes 0xFF00, which is -256.
                            mPreConvert_Datas[i] = (short)((((rawReadData[i] << 8) & 0xFF00) | (rawReadData[i] >> 8) & 0xFF));
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_UINT16_BYTESWAP:
                        for (int i = 0; i < accessUnitCount; i++)
                        {
                            // Uses the same byte swap without a sign, so 0x00FF becomes 65280.
                            Int64 tmpS64 = ((rawReadData[i] << 8) & 0xFF00) | (rawReadData[i] >> 8) & 0xFF;
                            mPreConvert_Datas[i] = tmpS64;
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_UINT10_BYTESWAP:
                        for (int i = 0; i < accessUnitCount; i++)
                        {
                            // Keeps only the low two bits of the low byte as bits 8-9 above the
                            // high byte, giving 0..1023. Example: 0x8003 becomes 0x300 | 0x80 =
                            // 896.
                            Int64 tmpS64 = ((rawReadData[i] << 8) & 0x300) | (rawReadData[i] >> 8) & 0xFF;
                            mPreConvert_Datas[i] = tmpS64;
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_UINT32_WEATHER:
                        {
                            // The count mismatch is only logged; decoding still runs over every
                            // word.
                            if ((accessUnitCount % 5) != 0)
                            {
                                Log.e("Critical", "SC_DTYPE_INT32_WEATHER multiNum=" + accessUnitCount);
                            }
                            Int64 tmpS64;
                            int idx = 0, value = 0;
                            for (int i = 0; i < accessUnitCount; ++i)
                            {
                                // Each word carries a field index in its upper 16 bits and an
                                // unsigned 16-bit value in its lower 16 bits. Values land in fixed
                                // slots 0-3, so a repeated index overwrites the earlier one.
                                // Example: 0x010001F4 is index 0x100 with value 500, stored as
                                // 50.0 in slot 1.
                                tmpS64 = rawReadData[i] & 0xFFFFFFFF;
                                idx = (int)((tmpS64 >> 16) & 0xFFFF);
                                value = (int)(tmpS64 & 0xFFFF);
                                switch (idx)
                                {
                                    case 0: // temperature (°C)
                                        mPreConvert_Datas[0] = value / 10.0;
                                        break;
                                    case 0x100: // humidity(%)
                                        mPreConvert_Datas[1] = value / 10.0;
                                        break;
                                    case 0x200: // wind_speed(m/s)
                                        mPreConvert_Datas[2] = value;
                                        break;
                                    case 0x300: // wind_direction									//여기는 혹시 나중에 쓸 수 있으니 남겨놨음.
                                        mPreConvert_Datas[3] = value / 100.0;
                                        break;
                                    default:
                                        // Words with an unknown index are logged and leave no
                                        // value behind.
                                        Log.e("sk", "SC_DTYPE_UINT32_WEATHER ii=" + i + ", idx=" + idx + ", value=" + value + ", tmpValue=" + tmpS64.ToString("X"));
                                        break;
                                }
                            }
                            // Four slots are reported regardless of how many words arrived or
                            // which indices were present.
                            mPreConvert_UnitCount = 4; //sr500 wind dir,speed,temp,humidity
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_INT32_DIGITAL_PHOTOGATE:
                        {
                            //연속정보를 스킵처리함. 
                            //처리가 빨라서 연속으로 들어온 정보가 ON, OFF의 변화를 확인을 못하면 그냥 정보를 내린다.
                            //펄스신호가 왔을때 폭이 너무 짧은 정보 또는 노이즈는 판단후 처리한다.
                            int workDataCount = 0;                            
                            for (int ii = 0; ii < accessUnitCount; ii++)
                            {
                                int tmpIntLevel = 0;
                                // Bit 31 is the on/off state and the lower 31 bits are the level.
                                // A sample counts only if its state differs from the last accepted
                                // sample on this channel.
                                bool lastData_OnOff = (0 != (mSMBLPhotogateLastData[channel] & 0x80000000));
                                bool readData_OnOff = (0 != (rawReadData[ii] & 0x80000000));

                                if (lastData_OnOff != readData_OnOff)
                                {
                                    tmpIntLevel = rawReadData[ii] & 0x7FFFFFFF;
                                    // Only levels at or above KTYPE_REGISTER_FACTORY_POINTS are
                                    // kept. A rejected sample does not update the channel's last
                                    // state, so the next sample is compared against the last
                                    // accepted one.
                                    if (KTYPE_REGISTER_FACTORY_POINTS <= tmpIntLevel)
                                    {
                                        mSMBLPhotogateLastData[channel] = rawReadData[ii];
                                        // Accepted levels are packed from index 0, so the output
                                        // can be shorter than the input.
                                        mPreConvert_Datas[workDataCount] = tmpIntLevel;
                                        workDataCount++;
                                    }
                                }
                            }

                            // Can be 0 when no sample changed state or passed the level check.
                            dataCount = workDataCount;
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_INT32_DIGITAL_PHOTOGATE_ADC:                        
                        for (int i = 0; i < accessUnitCount; i++)
                        {
                            mPreConvert_Datas[i] = rawReadData[i];
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_SMBL_ZMD_UINT14:
                        for (int i = 0; i < accessUnitCount; i++)
                        {
                            int tmpI32 = rawReadData[i] & 0x3FFF;
                            mPreConvert_Datas[i] = tmpI32;
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_FLOAT:
                        for (int i = 0; i < accessUnitCount; i++)
                        {
                            // Each word is turned into a float through
                            // int32ToFloatWithReverseByteOrder.
                            float tmpF = int32ToFloatWithReverseByteOrder(rawReadData[i]);
                            mPreConvert_Datas[i] = tmpF;
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_U32_DIV_INT16:
                        for (int i = 0; i < accessUnitCount; i++)
                        {
                            // Each word expands to three slots: signed upper half, signed lower
                            // half, then 0. Example: 0xFFFE0005 gives -2, 5, 0, so the buffer
                            // needs three times the word count.
                            Int16 upperInt16 = (Int16)(rawReadData[i] >> 16);
                            Int16 lowerInt16 = (Int16)rawReadData[i];
                            mPreConvert_Datas[i * 3] = upperInt16;
                            mPreConvert_Datas[i * 3 + 1] = lowerInt16;
                            mPreConvert_Datas[i * 3 + 2] = 0;
                        }
                        mPreConvert_UnitCount = 3;
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_UINT32_HUMIDITY_HDC1000:
                        for (int i = 0; i < accessUnitCount; i++)
                        {
                            int tmpI32_f = (rawReadData[i] >> 16) & 0xFFFF; //upper int16 //humidity(temperature은 시대에 뒤쳐진 것같아 제거함)
                            int tmpI32_l = (rawReadData[i]) & 0xFFFF; //lower int16 //gradient
                            // Unlike the dust type, the lower half goes first. Both halves are
                            // read unsigned, so 0x12340056 gives 86 and then 4660.
                            mPreConvert_Datas[i * 2] = tmpI32_l;
                            mPreConvert_Datas[i * 2 + 1] = tmpI32_f;
                            //+driver에서 판단해주려면, sensordef에 HDC1000_Grad/Humidity로 넣어주세요.
                        }
                        mPreConvert_UnitCount = 2; // int32-->int16. *2 but HDCI000 use only 2 value
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_U32_DIV_INT16_DUST:
                        for (int i = 0; i < accessUnitCount; i++)
                        {
                            // Each word expands to two signed slots, upper half first.
                            Int16 upperInt16 = (Int16)(rawReadData[i] >> 16);
                            Int16 lowerInt16 = (Int16)rawReadData[i];
                            mPreConvert_Datas[i * 2] = upperInt16;
                            mPreConvert_Datas[i * 2 + 1] = lowerInt16;
                        }
                        mPreConvert_UnitCount = 2;
                        break;
                    default:
                        // Unknown types leave the buffer untouched, but the method still returns 1
                        // with the caller's unit count.
                        Log.e("kbm", "SensorCalibrations unknown type=" + accessDataType);
                        break;
                } //switch(accessDataType)
                return dataCount;
            }
        } //protected class Region_Calibration
    }
}
