/*
 * Holds the setup routines for several digital sensors and the per-sample calibration stage that
 * turns their raw readings into data blocks. Each `Region_InitSensor` routine takes the sensor's
 * bus address from its static status and does one-shot writes and/or reads through the parent's
 * delegators. The results go either into the sensor's calibration function parameters or into
 * photogate fields that later reads use. `Region_Calibration` keeps per-channel averaging buffers
 * for heart-rate and geomagnetic processing: `onMeasureStartInit` resizes them from the measure
 * interval, and the stop hooks clear them. `doCalibration` then converts each raw sample into a
 * pooled data block and appends it to the sensor.
 */
using System;
using System.Linq;
using com.bridara.common;

namespace com.bridara.scsdk
{
    /// <summary>
    /// Smartsensor Arduino Processor is applied 
    /// </summary>
    public partial class SmartLinker : SMBLDevice
    {
        #region Region_InitSensor
        internal partial class Region_InitSensor
        {
            /// <summary>
            /// Sends a one-byte command and then reads a 32-byte coefficient block. It decodes
            /// eleven 16-bit values, 2 bytes apiece, into calibration parameters 0 to 10 in a fixed
            /// signed/unsigned order. Slot 15 gets `BAROMETER_DEFAULT_AP`, and slots 11 to 14 stay
            /// 0. The method returns false if either bus transfer fails, and in that case no
            /// parameters are stored.
            /// </summary>
            internal bool _Barometer0x77(int channel, SensorDInfoImpl sensorInfo)
            {

                // Only `command[0]` is sent, because the write below passes a length of 1.
                byte[] command = new byte[4];
                byte[] data = new byte[32];
                byte nslaveAddress = (byte)sensorInfo.getStaticStatus().SCCAccess.nsccAddress;

                command[0] = 0xaa;
                bool bRet = mParent.mOneShotWriteDelegator._writeSimple_32Byte(channel, nslaveAddress, command, 1);
                if (bRet == false)
                {
                    com.bridara.common.Log.e("Critical", "Init_barometer0x77 Error = " + nslaveAddress);
                    return false;
                }

                // The read fills all 32 bytes, but decoding only uses bytes 0 to 21.
                bRet = mParent.mOneShotReadDelegator._readSimple(channel, nslaveAddress, 32, data);
                if (bRet == false)
                {
                    com.bridara.common.Log.e("Critical", "Init_barometer0x77 Error = " + nslaveAddress);
                    return false;
                }

                // `MULTISAMPLING_BLOCK_NUM` must be at least 16 or the write to index 15 below
                // throws.
                double[] funcParams = new double[MULTISAMPLING_BLOCK_NUM];
                int funcParam_index = 0;
                int nByteaddrOffset = 0;
                // Values 0 to 2 are read as signed from offsets 0, 2 and 4. The running offset is
                // always 2 × the parameter index, so value 6 starts at byte 12.
                for (int i = 0; i < 3; i++)
                {
                    Int16 value = ByteUtil.castByteArray_To_Int16(data, nByteaddrOffset, false);
                    funcParams[funcParam_index] = value;
                    com.bridara.common.Log.d("dbg", "barometer Coeffic = " + funcParam_index + "==" + funcParams[funcParam_index]);
                    funcParam_index++;
                    nByteaddrOffset += 2;
                }
                // Values 3 to 5 are read as unsigned, so the raw bytes keep their full 0 to 65535
                // range instead of becoming negative.
                for (int i = 0; i < 3; i++)
                {
                    ushort value = ByteUtil.castByteArray_To_Uint16(data, nByteaddrOffset, false);
                    funcParams[funcParam_index] = value;
                    com.bridara.common.Log.d("dbg", "barometer Coeffic = " + funcParam_index + "==" + funcParams[funcParam_index]);
                    funcParam_index++;
                    nByteaddrOffset += 2;
                }
                for (int i = 0; i < 2; i++)
                {
                    Int16 value = ByteUtil.castByteArray_To_Int16(data, nByteaddrOffset, false);
                    funcParams[funcParam_index] = value;
                    com.bridara.common.Log.d("dbg", "barometer Coeffic = " + funcParam_index + "==" + funcParams[funcParam_index]);
                    funcParam_index++;
                    nByteaddrOffset += 2;
                }

                // This loop finishes at parameter 10, offset 20.
                for (int i = 0; i < 3; i++)
                {
                    Int16 value = ByteUtil.castByteArray_To_Int16(data, nByteaddrOffset, false);
                    funcParams[funcParam_index] = value;
                    com.bridara.common.Log.d("dbg", "barometer Coeffic = " + funcParam_index + "==" + funcParams[funcParam_index]);
                    funcParam_index++;
                    nByteaddrOffset += 2;
                }


                funcParams[15] = BAROMETER_DEFAULT_AP;


                // The whole array replaces calibration function 0's parameters; the other
                // calibration functions are not touched here.
                sensorInfo.mCalibrationFuncList[0].FunctionParams = funcParams;
                com.bridara.common.Log.d("dbg", "Init_barometer0x77 slaveaddr = " + nslaveAddress);
                return true;
            }

            /// <summary>
            /// Collects up to twelve calibration words by polling one register that returns a
            /// 4-byte frame. Bytes 0 and 1 hold a value, and byte 3 says which parameter slot that
            /// value belongs to. If slot 3 is still zero afterwards, a fixed built-in table is used
            /// instead. The method always returns true.
            /// </summary>
            internal bool _Weather(int channel, SensorDInfoImpl sensorInfo)
            {
                int i;
                byte nslaveAddress = (byte)sensorInfo.getStaticStatus().SCCAccess.nsccAddress;

                byte[] data = new byte[4];

                double[] funcParams = new double[MULTISAMPLING_BLOCK_NUM];
                int tryCnt = 100;
                // The loop stops once any frame reports an index of 12 or more, because `minIndex`
                // tracks the largest index seen. It also stops after 100 polls, whichever comes
                // first. Indices below 12 can arrive in any order, and a repeated index overwrites
                // the earlier value.
                for (int count = 0, minIndex = -1; minIndex < 12 && count < tryCnt; count++)
                {
                    mParent.mOneShotReadDelegator._readCompactKType_32Byte(channel, nslaveAddress, 0x8C, 4, data);
                    // Masking with 0xFF keeps `i` in 0 to 255, so only the upper bound of the
                    // check below filters anything.
                    i = data[3] & 0xFF;
                    if (0 <= i && i < 12)
                    {
                        // Slots 3 to 5 are decoded unsigned and all other slots signed, matching
                        // the signed/unsigned split in the fallback table below.
                        if (3 <= i && i <= 5)
                        {
                            funcParams[i] = ByteUtil.castByteArray_To_Uint16(data, 0, true);
                        }
                        else
                        {
                            Int16 valueInt16 = ByteUtil.castByteArray_To_Int16(data, 0, true);
                            funcParams[i] = valueInt16;
                        }
                    }
                    minIndex = System.Math.Max(i, minIndex);
                }

                if (funcParams[3] == 0x0) //Factory Calibration Value didn't updated yet.
                {
                    funcParams[0] = 9251.0;
                    funcParams[1] = -1304.0;
                    funcParams[2] = -14339.0;
                    funcParams[3] = 33685.0;
                    funcParams[4] = 25075.0;
                    funcParams[5] = 27554.0;
                    funcParams[6] = 5498.0;
                    funcParams[7] = 72.0;
                    funcParams[8] = -32768.0;
                    funcParams[9] = -11075.0;
                    funcParams[10] = 2432.0;
                    funcParams[11] = 0.0;
                }
                // Both calibration functions receive the same array reference, so a later change
                // to one function's parameters is seen by the other.
                sensorInfo.mCalibrationFuncList[0].FunctionParams = funcParams;
                sensorInfo.mCalibrationFuncList[1].FunctionParams = funcParams;
                return true;
            }

            /// <summary>
            /// Configures the color sensor with three register writes, each an element address
            /// followed by its value. The pairs are sent in the order written. It returns false and
            /// logs if the write helper reports failure.
            /// </summary>
            internal bool _Color0x39(int channel, SensorDInfoImpl sensorInfo)
            {
                byte[] data = new byte[6];
                byte nslaveAddress = (byte)sensorInfo.getStaticStatus().SCCAccess.nsccAddress;
                data[0] = 0x80; // element address
                data[1] = 0x03; // value
                data[2] = 0x87; // element address
                data[3] = 0x00; // value
                data[4] = 0x81; // element address
                data[5] = 0x01; // value

                if (mParent.mOneShotWriteDelegator._writeEachSingleByte(channel, nslaveAddress, data, data.Length) == false)
                {
                    com.bridara.common.Log.e("Critical", "Init_color0x39 Error = " + nslaveAddress);
                    return false;
                }

                com.bridara.common.Log.i("dbg", "Init_color0x39 slaveaddr= " + nslaveAddress);
                return true;
            }

            /// <summary>
            /// The resolution option is fixed at 3, so the switch always gives a spec mode of 2.
            /// The buffer sent is therefore {0x08, 2, 0x08, 0x05}. It is sent through the same
            /// byte-pair helper as the color setup, and the method returns false on a failed write.
            /// </summary>
            internal bool _SmartTemperature0x18(int channel, SensorDInfoImpl sensorInfo)
            {
                // Changing this constant is the only way to reach the other mapping cases. Option
                // 0 maps to 3, options 1 to 3 map one step down, and any other value falls back to
                // 3.
                int opt_resol_mode = 3;
                byte converted_spec_mode;
                switch (opt_resol_mode)
                {
                    case 0: converted_spec_mode = 3; break;
                    case 1: converted_spec_mode = 0; break;
                    case 2: converted_spec_mode = 1; break;
                    case 3: converted_spec_mode = 2; break;
                    default: converted_spec_mode = 3; break;
                }


                byte[] data = new byte[4];
                data[0] = 0x08;
                data[1] = converted_spec_mode;
                data[2] = 0x08;
                data[3] = 0x05;

                byte nslaveAddress = (byte)sensorInfo.getStaticStatus().SCCAccess.nsccAddress;
                if (mParent.mOneShotWriteDelegator._writeEachSingleByte(channel, nslaveAddress, data, data.Length) == false)
                {
                    com.bridara.common.Log.e("Critical", "Init_smarttemperature0x18 Error = " + nslaveAddress);
                    return false;
                }

                com.bridara.common.Log.d("dbg", "Init_smarttemperature0x18 slaveaddr= " + nslaveAddress);
                return true;
            }

            /// <summary>
            /// Writes a resolution setting as a register byte (0x01) followed by the mode byte. The
            /// shown path always sends the 15-bit mode. Unlike the color and smart-temperature
            /// setups, it sends both bytes in one transfer through `_writeSimple_32Byte`.
            /// </summary>
            internal bool _AirTemperature0x4D(int channel, SensorDInfoImpl sensorInfo)
            {
                int opt_resol_mode = RESOLUTION_MODE_CONF_TB.mode_18ms_15bit;
                byte converted_spec_mode;
                // The option is fixed at `mode_18ms_15bit`, and the default case also gives
                // 15-bit, so unknown options keep the highest listed resolution.
                switch (opt_resol_mode)
                {
                    case RESOLUTION_MODE_CONF_TB.mode_18ms_15bit: converted_spec_mode = (byte)RESOLUTION_REG_VAL.Mode_15bit; break;
                    case RESOLUTION_MODE_CONF_TB.mode_17ms_14bit: converted_spec_mode = (byte)RESOLUTION_REG_VAL.Mode_14bit; break;
                    case RESOLUTION_MODE_CONF_TB.mode_9ms_13bit: converted_spec_mode = (byte)RESOLUTION_REG_VAL.Mode_13bit; break;
                    case RESOLUTION_MODE_CONF_TB.mode_6ms_12bit: converted_spec_mode = (byte)RESOLUTION_REG_VAL.Mode_12bit; break;
                    default: converted_spec_mode = (byte)RESOLUTION_REG_VAL.Mode_15bit; break;
                }

                byte[] data = new byte[2];
                data[0] = 0x01;
                data[1] = converted_spec_mode;

                byte nslaveAddress = (byte)sensorInfo.getStaticStatus().SCCAccess.nsccAddress;
                if (mParent.mOneShotWriteDelegator._writeSimple_32Byte(channel, nslaveAddress, data, data.Length) == false)
                {
                    com.bridara.common.Log.e("Critical", "_AirTemperature0x4D Error = " + nslaveAddress);
                    return false;
                }

                com.bridara.common.Log.d("dbg", "_AirTemperature0x4D slaveaddr= " + nslaveAddress);
                return true;
            }

            // 0x1e-Photogate Control register Nx3e
            internal bool _PhotogateDigital0x1e(int channel, SensorDInfoImpl sensorInfo)
            {
                // This default is what gets written if no case below matches: an unlisted range
                // index, or a time, slit-count or velocity mode with no case.
                SMBL_PHOTOGATE_MTREQUEST_COMMAND reg = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_T1_LOW;
              
                // Unit 0's selected range index decides both the measurement command sent below
                // and, further down, how later reads of this sensor are framed.
                int sccSetup = sensorInfo.getUnit(0).SelectedRangeIndex;
                switch (sccSetup)
                {
                    case STARTPHOTOGATE_I2C_MODE_RANGE.TIME_10usec:
                        switch (sensorInfo.mPhotogateOpt_Time_Mode)
                        {
                            case GATE_TIME_CONF_TB.mode_two_gate_t1:
                                reg = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_T1_LOW;
                                break;
                            case GATE_TIME_CONF_TB.mode_two_gate_t3:
                                reg = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_T3_LOW_AND_HIGH;
                                break;
                            case  GATE_TIME_CONF_TB.mode_two_gate_t2:
                                reg =SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_T2_HIGH;
                                break;
                            case GATE_TIME_CONF_TB.mode_n_slit_with_t3:
                                // In the N-slit mode, the slit count (1 to 10) picks the matching
                                // fence command; an unlisted count keeps the default.
                                switch (sensorInfo.mPhotogateOpt_Time_SlitCount)
                                {
                                    case GATE_TIME_CONF_TB.mode_n_slit_with_t3_count_1:
                                        reg = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_FENCE_T1;
                                        break;
                                    case GATE_TIME_CONF_TB.mode_n_slit_with_t3_count_2:
                                        reg = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_FENCE_T2;
                                        break;
                                    case GATE_TIME_CONF_TB.mode_n_slit_with_t3_count_3:
                                        reg = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_FENCE_T3;
                                        break;
                                    case GATE_TIME_CONF_TB.mode_n_slit_with_t3_count_4:
                                        reg = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_FENCE_T4;
                                        break;
                                    case GATE_TIME_CONF_TB.mode_n_slit_with_t3_count_5:
                                        reg = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_FENCE_T5;
                                        break;
                                    case GATE_TIME_CONF_TB.mode_n_slit_with_t3_count_6:
                                        reg = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_FENCE_T6;
                                        break;
                                    case GATE_TIME_CONF_TB.mode_n_slit_with_t3_count_7:
                                        reg = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_FENCE_T7;
                                        break;
                                    case GATE_TIME_CONF_TB.mode_n_slit_with_t3_count_8:
                                        reg = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_FENCE_T8;
                                        break;
                                    case GATE_TIME_CONF_TB.mode_n_slit_with_t3_count_9:
                                        reg = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_FENCE_T9;
                                        break;
                                    case GATE_TIME_CONF_TB.mode_n_slit_with_t3_count_10:
                                        reg = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_FENCE_T10;
                                        break;
                                }
                                break;
                        }
                        break;
                    case STARTPHOTOGATE_I2C_MODE_RANGE.PULSE_WIDTH:
                        reg = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_T1_LOW;
                        break;
                    case STARTPHOTOGATE_I2C_MODE_RANGE.VELOCITY_WITH_LAST10MIN:
                        // Both velocity length modes send the same T3 command, so the length
                        // setting does not change what the device is asked to time.
                        switch (sensorInfo.mPhotogateOpt_Velocity_Mode)
                        {
                            case VELOCITY_TIME_CONF_TB.mode_t3_length20:
                                reg = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_T3_LOW_AND_HIGH;
                                break;
                            case VELOCITY_TIME_CONF_TB.mode_t3_length50:
                                reg = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_T3_LOW_AND_HIGH;
                                break;
                            case VELOCITY_TIME_CONF_TB.mode_t1_t2:
                                reg = SMBL_PHOTOGATE_MTREQUEST_COMMAND.DPC_TIME_T1_LOW;
                                break;
                        }
                        break;
                }


                // Range index 0 selects a 2-byte ADC read; any other index selects a 4-byte read
                // without a register address. These fields are stored on the sensor so later
                // measurement reads use the matching access type, byte count and data type.
                if (sccSetup == 0)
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



                // The first unit's setup type is fetched only to log it here.
                UnitAccess ai = sensorInfo.getStaticStatus().SCCAccess.unitAccessList[0];

                com.bridara.common.Log.d("Photogate", ai.sccSetupType + " // " + ((int)ai.nsccSetupType).ToString("X"));


                byte nslaveAddress = (byte)sensorInfo.getStaticStatus().SCCAccess.nsccAddress;
                byte[] data = new byte[2];
                // The chosen command goes out as the first byte, with 0x11 as the second byte. The
                // write result becomes the method's result.
                data[0] = (byte)reg;
                data[1] = 0x11;

                bool result = mParent.mOneShotWriteDelegator._writeEachSingleByte(channel, nslaveAddress, data, data.Length);
                com.bridara.common.Log.d("Photogate", "SimpleI2CWrite slaveaddr = " + nslaveAddress.ToString("X") + ", return = " + result);
                return result;
            }

            /// <summary>
            /// Reads four 4-byte factory words from consecutive registers 0x08 to 0x0B. It packs
            /// them into one buffer at offsets 0, 4, 8 and 12, then decodes them as four floats
            /// into calibration parameters 0 to 3. It returns false on the first failed read, and
            /// in that case no parameters have been changed.
            /// </summary>
            internal bool _SoilMoisture(int channel, SensorDInfoImpl sensorInfo)
            {
                byte nslaveAddress = (byte)sensorInfo.getStaticStatus().SCCAccess.nsccAddress;
                byte nsccAddress = 0x08;

                // Only the first 16 bytes are filled and decoded; `MULTISAMPLING_BLOCK_NUM` must
                // be at least 16 for the copies to fit.
                byte[] arrayData = new byte[MULTISAMPLING_BLOCK_NUM];
                byte[] readData = new byte[4];

                for (int i = 0; i < 4; i++)
                {
                    bool result = mParent.mOneShotReadDelegator._readCompactAddress_32Byte(channel, nslaveAddress, (byte)(nsccAddress + i), 4, readData);
                    if (!result)
                    {
                        com.bridara.common.Log.e(TAG, "_SoilMoisture readFail reg=0x" + (nsccAddress + i).ToString("X"));
                        return false;
                    }
                    Array.Copy(readData, 0, arrayData, i * 4, 4);
                }

                // The floats are written into calibration function 0's existing parameter array,
                // so that array must already hold at least four entries.
                CalibrationFunction calibrationFunction = sensorInfo.mCalibrationFuncList[0];
                ByteBuffer factoryData = ByteBuffer.wrap(arrayData);
                for (int i = 0; i < 4; i++)
                {
                    // Each `getFloat` consumes the next 4 bytes, so loop pass `i` decodes the word
                    // read from register 0x08 + i.
                    var valFloat = factoryData.getFloat();
                    calibrationFunction.FunctionParams[i] = valFloat;
                    com.bridara.common.Log.d(TAG, "_SoilMoisture : " + i + " // " + valFloat);
                }

                // Function 1 now points at function 0's array, so the two share one set of
                // parameters.
                sensorInfo.mCalibrationFuncList[1].FunctionParams = calibrationFunction.FunctionParams;

                return true;
            }
        }
        #endregion

        #region Region_Calibration
        protected partial class Region_Calibration
        {
            private readonly SmartLinker mParent;
            /// <summary>
            /// The two conversion buffers below have this fixed length, so a sensor can never
            /// contribute more than 16 units per sample.
            /// </summary>
            private const int MAX_ACCESS_UNIT_COUNT = 16; // fixed SC_MAX_SENSOR_INFO

            /// <summary>
            /// Set by the pre-processing step and read by the default calibration path as the
            /// number of valid entries in `mPreConvert_Datas`.
            /// </summary>
            public int mPreConvert_UnitCount = 0;          // Config unit count
            public double[] mPreConvert_Datas;             // Calibration Buffer (Setting Unit count)
            public double[] mProcessed_Datas;              // Calibration Buffer (Setting Unit count)

            // IR Rotation sensor..
            private double mPreAvgValue = Double.MaxValue;

            // Photo Gate Sensor
            long[] mSMBLPhotogateLastData;

            // Heart rate Sensor
            private DoubleAvgBuffer[] mHeartRateSensorCache_inner_avg;
            /// <summary>
            /// Like the buffer above, this is per channel; the constructor gives it a placeholder
            /// capacity that `onMeasureStartInit` replaces.
            /// </summary>
            private DoubleAvgBuffer[] mHeartRateSensorCache_inner_avg2;
            /// <summary>
            /// Its length is derived from a 20-second window in `onMeasureStartInit`.
            /// </summary>
            private DoubleAvgBuffer[] mHeartRateSensorCache_inner_differential;
            /// <summary>
            /// Each measurement start re-creates this with a capacity of 8.
            /// </summary>
            private DoubleAvgBuffer[] mHeartRateSensorCache_inner_avg_bpm;
            /// <summary>
            /// Zeroed on every start and on `onMeasureStartStopInit`; `onMeasureStopInit` leaves it
            /// unchanged.
            /// </summary>
            private float[] mHeartRateSensorCache_run_time;
            /// <summary>
            /// Reset to 0 per channel by the same two methods as the run-time array.
            /// </summary>
            private Double[] mLastHeartRateValue;

            // GeoMagnetic Sensor
            private DoubleAvgBuffer[,] mGeoMagnetic_AvgBuffer = null;

            // Weather Sensor GPS
            private DateTime mMeasureStartTime;
            /// <summary>
            /// Last latitude and longitude per channel, allocated zero-filled in the constructor.
            /// </summary>
            private int[] mValid_Last_GPS_latitude;
            private int[] mValid_Last_GPS_longitude;

            /// <summary>
            /// Allocates the unit buffers and every per-channel cache up front, so no later method
            /// has to check for null. The heart-rate buffers start with a capacity of 2048 and the
            /// geomagnetic ones with `RETRY_COUNT_ON_MEASURE`. Both are placeholders until
            /// `onMeasureStartInit` sizes them to the measure interval.
            /// </summary>
            public Region_Calibration(SmartLinker parent)
            {
                mParent = parent;

                mPreConvert_Datas = new double[MAX_ACCESS_UNIT_COUNT];
                mProcessed_Datas = new double[MAX_ACCESS_UNIT_COUNT];
                mSMBLPhotogateLastData = new long[MAX_CHANNEL_COUNT];
                mHeartRateSensorCache_inner_avg = new DoubleAvgBuffer[MAX_CHANNEL_COUNT];
                mHeartRateSensorCache_inner_avg2 = new DoubleAvgBuffer[MAX_CHANNEL_COUNT];
                mHeartRateSensorCache_inner_differential = new DoubleAvgBuffer[MAX_CHANNEL_COUNT];
                mHeartRateSensorCache_inner_avg_bpm = new DoubleAvgBuffer[MAX_CHANNEL_COUNT];
                mHeartRateSensorCache_run_time = new float[MAX_CHANNEL_COUNT];
                mLastHeartRateValue = new Double[MAX_CHANNEL_COUNT];

                const int MAX_MULTISAMPLING_BLOCK_NUM = 1024 * 2;
                for (int channel = 0; channel < MAX_CHANNEL_COUNT; channel++)
                {
                    mHeartRateSensorCache_inner_avg[channel] = new DoubleAvgBuffer(MAX_MULTISAMPLING_BLOCK_NUM);
                    mHeartRateSensorCache_inner_avg2[channel] = new DoubleAvgBuffer(MAX_MULTISAMPLING_BLOCK_NUM);
                    mHeartRateSensorCache_inner_differential[channel] = new DoubleAvgBuffer(MAX_MULTISAMPLING_BLOCK_NUM);
                    mHeartRateSensorCache_inner_avg_bpm[channel] = new DoubleAvgBuffer(MAX_MULTISAMPLING_BLOCK_NUM);
                }

                // One buffer for each channel and axis, with index 0, 1 and 2 for x, y and z.
                mGeoMagnetic_AvgBuffer = new DoubleAvgBuffer[MAX_CHANNEL_COUNT, 3 /*x/y/z*/ ];
                for (int channel = 0; channel < MAX_CHANNEL_COUNT; channel++)
                {
                    mGeoMagnetic_AvgBuffer[channel, 0] = new DoubleAvgBuffer(RETRY_COUNT_ON_MEASURE);
                    mGeoMagnetic_AvgBuffer[channel, 1] = new DoubleAvgBuffer(RETRY_COUNT_ON_MEASURE);
                    mGeoMagnetic_AvgBuffer[channel, 2] = new DoubleAvgBuffer(RETRY_COUNT_ON_MEASURE);
                }

                mValid_Last_GPS_latitude = new int[MAX_CHANNEL_COUNT];
                mValid_Last_GPS_longitude = new int[MAX_CHANNEL_COUNT];
            }

            /// <summary>
            /// Clears only the inner-average and BPM-average heart-rate buffers. The second average
            /// and the differential buffers keep their contents. Run time and last heart rate are
            /// reset for every channel.
            /// </summary>
            internal void onMeasureStartStopInit()
            {
                for (int channel = 0; channel < MAX_CHANNEL_COUNT; channel++)
                {
                    mHeartRateSensorCache_inner_avg[channel].clear();
                    mHeartRateSensorCache_inner_avg_bpm[channel].clear();
                }
                ArrayUtil.fill<float>(mHeartRateSensorCache_run_time, 0);
                ArrayUtil.fill<double>(mLastHeartRateValue, 0);
            }

            /// <summary>
            /// Sizes the averaging windows from the current measure interval, so it must run after
            /// `mMeasureIntervalSec` is set and before samples are calibrated. For example, an
            /// interval of 0.02 s gives heart-rate lengths of 12 (12.5 truncated), 20 and 1000, and
            /// a geomagnetic size of 25.
            /// </summary>
            internal void onMeasureStartInit()
            {
                double AvgSampling10times__Heartbeat150bpm_Num = 0.25 / mParent.mMeasureIntervalSec;

                double AvgSampling16times__Heartbeat150bpm_Num = 0.4 / mParent.mMeasureIntervalSec;
                double SEQUENCE_DATA_MAX_10SEC__20SEC = 20.0 / mParent.mMeasureIntervalSec;

                // The `(int)` casts truncate toward zero. An interval longer than 0.25 s therefore
                // gives a first-average length of 0.
                int Avg_Buffer_Len = (int)AvgSampling10times__Heartbeat150bpm_Num;
                int Avg2_Buffer_Len = (int)AvgSampling16times__Heartbeat150bpm_Num;
                int DifferAvg_Buffer_Len = (int)SEQUENCE_DATA_MAX_10SEC__20SEC;

                for (int channel = 0; channel < MAX_CHANNEL_COUNT; channel++)
                {
                    // Heart-rate buffers are always replaced by new ones, so any samples from a
                    // previous run are dropped.
                    mHeartRateSensorCache_inner_avg[channel] = new DoubleAvgBuffer(Avg_Buffer_Len);
                    mHeartRateSensorCache_inner_avg2[channel] = new DoubleAvgBuffer(Avg2_Buffer_Len);
                    mHeartRateSensorCache_inner_differential[channel] = new DoubleAvgBuffer(DifferAvg_Buffer_Len);
                    mHeartRateSensorCache_inner_avg_bpm[channel] = new DoubleAvgBuffer(8);
                }

                // The geomagnetic window covers about half a second and is rounded, not truncated.
                // Each buffer is only re-created when its capacity differs, so an unchanged
                // interval keeps the existing buffer objects.
                int Avg_Buffer_Size = (int)System.Math.Round(0.5 / mParent.mMeasureIntervalSec);
                for (int channel = 0; channel < MAX_CHANNEL_COUNT; channel++)
                {
                    for (int d = 0; d < 3; d++)
                    {
                        if (mGeoMagnetic_AvgBuffer[channel, d].capacity() != Avg_Buffer_Size)
                        {
                            mGeoMagnetic_AvgBuffer[channel, d] = new DoubleAvgBuffer(Avg_Buffer_Size);
                        }
                    }
                }

                // Marks the start time of this measurement run.
                mMeasureStartTime = DateTime.Now;


                ArrayUtil.fill<float>(mHeartRateSensorCache_run_time, 0);
                ArrayUtil.fill<Double>(mLastHeartRateValue, 0);
            }

            /// <summary>
            /// Clears all four heart-rate buffers and all three geomagnetic axes on every channel,
            /// and restamps the start time. It does not reset run time or the last heart-rate
            /// value.
            /// </summary>
            internal void onMeasureStopInit()
            {
                for (int channel = 0; channel < MAX_CHANNEL_COUNT; channel++)
                {
                    mHeartRateSensorCache_inner_avg[channel].clear();
                    mHeartRateSensorCache_inner_avg2[channel].clear();
                    mHeartRateSensorCache_inner_differential[channel].clear();
                    mHeartRateSensorCache_inner_avg_bpm[channel].clear();
                }

                for (int channel = 0; channel < MAX_CHANNEL_COUNT; channel++)
                {
                    mGeoMagnetic_AvgBuffer[channel, 0].clear();
                    mGeoMagnetic_AvgBuffer[channel, 1].clear();
                    mGeoMagnetic_AvgBuffer[channel, 2].clear();
                }

                mMeasureStartTime = DateTime.Now;
            }

            /// <summary>
            /// Pre-processes one raw sample into `mPreConvert_Datas` and calibrates it into a
            /// pooled block using the sensor's calibration type. The block is appended to
            /// `sensorValue.mDatas` and its reference count increased. Then come the
            /// post-adjustments for K-type tracking and motion sensors. Nothing is appended if
            /// pre-processing yields no units or if function-based calibration fails.
            /// </summary>
            internal void doCalibration(SensorDInfoImpl sensorValue, double dataOffset, int[] originalRawValue, float deltaTimeSec)
            {
                //data_Prefix for return value
                ScSensorInfo status = sensorValue.getStaticStatus();
                int unitCount = status.SCCAccess.unitAccessList.Count;
                // The returned count can differ from the configured unit count; a value of 0 or
                // less means this sample yields no data.
                int preConvertUnitCount = __dataPreProcessingBeforeCalibration(sensorValue.getSccDataType(), originalRawValue, unitCount, sensorValue.getChannel());
                // May the unit count is changed, as measuring environment.
                if (preConvertUnitCount <= 0)
                {
                    return;
                }
                if (sensorValue.isKType())
                {
                    if (sensorValue.canUserCalibration())
                    {
                        // User-calibratable K-type sensors record the first pre-converted value,
                        // truncated to an integer, as the current ADC reading.
                        sensorValue.mKTypeCurADCValue = (int)mPreConvert_Datas[0];
                    }
                }
                // Add Data Container.
                DataBlockPool.BlockImpl dataBlock = mParent.mDataBlockPool.alloc();
                // The offset is stored on the block before any calibration path fills it.
                dataBlock.setDataOffset(dataOffset);

                bool bResult = true;
                switch (status.CalibrationInfo.ncalibrationType)
                {
                    case SENSOR_CAL_TYPE.CAL_TYPE_FUNC_DEFINE:
                        bResult = __calibrationByFunctions(sensorValue, dataBlock);
                        break;
                    case SENSOR_CAL_TYPE.CAL_TYPE_CODE_DEFINE:
                        // This path's result is not checked, so it always goes on to append the
                        // block. It is the only path that receives `deltaTimeSec`.
                        __calibrationByCodeDefine(sensorValue, dataBlock, deltaTimeSec);
                        break;
                    default:
                        {
                            // With no calibration type matched, the pre-converted values are
                            // copied into the block unchanged. The count comes from
                            // `mPreConvert_UnitCount` as set by pre-processing.
                            int getUnitCount = mPreConvert_UnitCount;
                            double[] getCalibrationFunctionList = mPreConvert_Datas;
                            dataBlock.setSize(getUnitCount);
                            for (int index = 0; index < getUnitCount; ++index)
                            {
                                dataBlock.setData(index, getCalibrationFunctionList[index]);
                            }
                        }
                        break;
                }

                if (bResult == false)
                {
                    // Leaving here means the block from `alloc()` is never added to the sensor's
                    // data list.
                    return;
                }
                sensorValue.mDatas.Add(dataBlock);
                // The reference is taken only after the block has been added to the sensor's list.
                dataBlock.incrRef();

                if (sensorValue.isKType())
                {
                    if (sensorValue.canUserCalibration() && 0 < sensorValue.dataCount())
                    {
                        // This reads the first unit of the oldest block in the list (index 0),
                        // which is the new block only when it is the sole entry.
                        sensorValue.mKTypeCurSensorValue = (float)(sensorValue.mDatas[0].getData(0));
                    }
                }


                switch (sensorValue.getSensorId())
                {
                    case SENSOR_ID_CODE.SMBL_CTYPE_MAGNETIC: /*Input <- Channel 3 : unit count = 1), 0x30, Magnetic Sensor. */
                        for (int Count = sensorValue.dataCount(), i = 0; i < Count; i++)
                        {
                            DataBlockPool.BlockImpl targetData = sensorValue.mDatas[i];
                            for (int dataCnt = 0; dataCnt < targetData.getUnitCount(); dataCnt++)
                            {
                                targetData.setData(dataCnt, targetData.getData(dataCnt) * 1.0);
                            }
                        }
                        break;

                    // For motion sensors, every unit of every block in the list (not just the new
                    // one) is raised to at least the selected range's minimum. For example, with a
                    // minimum of 0.15, a value of 0.1 becomes 0.15, while 0.3 is left unchanged.
                    case SENSOR_ID_CODE.SMBL_KTYPE_MOTION_B: /*Motion Sensor :  Motion Sensor is fixed at Channel 4.*/
                    case SENSOR_ID_CODE.SMBL_KTYPE_MOTION_B_PENDULUM:
                    case SENSOR_ID_CODE.SMBL_KTYPE_MOTION:
                        for (int Count = sensorValue.dataCount(), i = 0; i < Count; i++)
                        {
                            DataBlockPool.BlockImpl targetData = sensorValue.mDatas[i];
                            for (int dataCnt = 0; dataCnt < targetData.getUnitCount(); dataCnt++)
                            {
                                double min = sensorValue.getUnit(dataCnt).SelectedRange.min;
                                targetData.setData(dataCnt, System.Math.Max(targetData.getData(dataCnt), min));
                            }
                        }
                        break;
                }
            }
        }
        #endregion
    }
}
