/*
 * Converts raw sensor words into engineering values and keeps per-channel state for four channels.
 * doCalibration first calls __dataPreProcessingBeforeCalibration. That method decodes the raw
 * words by the sensor's data type into the shared scratch array mPreConvert_Datas and sets
 * mPreConvert_UnitCount. doCalibration then fills a pooled data block through function-based or
 * code-defined calibration, or by copying the scratch values, and appends it to the sensor's data
 * list. The measurement lifecycle methods size, recreate or clear the heart rate and geomagnetic
 * averaging buffers and create rate calculators. The scratch array is reused on every call, so
 * calls for different sensors must not run at the same time.
 */
using System;
using com.bridara.common;

namespace com.bridara.scsdk
{
    public partial class FreeLinker2 : SMBLDevice
    {
        protected partial class Region_Calibration
        {
            /// <summary>
            /// Size of both scratch arrays. Every decoder writes within these 16 slots, so a data
            /// type that expands one word into three allows at most five access units.
            /// </summary>
            const int MAX_ACCESS_UNIT_COUNT = 16;
            private readonly FreeLinker2 mParent;

            /// <summary>
            /// Number of valid entries in mPreConvert_Datas after pre-processing. It is normally
            /// the access unit count, but types that repack the data force it to 4, 3 or 2.
            /// </summary>
            public int mPreConvert_UnitCount;
            /// <summary>
            /// Scratch output of the decoders, read by doCalibration. Slots not written in a call
            /// keep their previous values.
            /// </summary>
            public double[] mPreConvert_Datas;
            public double[] mProcessed_Datas;
            /// <summary>
            /// Last accepted raw photogate word per channel. Its bit 31 is the gate state that each
            /// new word is compared against.
            /// </summary>
            private long[] mSMBLPhotogateLastData;

            private DoubleAvgBuffer[] mHeartRateSensorCache_inner_avg;
            private DoubleAvgBuffer[] mHeartRateSensorCache_inner_avg2;
            private DoubleAvgBuffer[] mHeartRateSensorCache_inner_differential;

            private DoubleAvgBuffer[] mHeartRateSensorCache_inner_avg_bpm;
            private float[] mHeartRateSensorCache_run_time;
            private double[] mLastHeartRateValue;
            /// <summary>
            /// Indexed by channel and then 0 to 2. Recreated in onMeasureStartInit only when the
            /// required length changes.
            /// </summary>
            private DoubleAvgBuffer[,] mGeoMagnetic_AvgBuffer;        //mGeoMagnetic_AvgBuffer[4][3]; 0.5초간격 평균값 저장용버퍼

            private DateTime mMeasureStartTime;

            private int[] mValid_Last_GPS_latitude;
            private int[] mValid_Last_GPS_longitude;

            /// <summary>
            /// Per-channel calculators, null until onMeasureStartInit finds a matching sensor on
            /// that channel.
            /// </summary>
            private FreeLinker.HeartRateCalcular[] mHeartRateCalcular;
            private FreeLinker.BreathsRateCalcular[] mBreathRateCacular;

            private double mPreAvgValue = Double.MaxValue;

            /// <summary>
            /// Allocates state for four channels. The averaging buffers get provisional capacities
            /// of 2048 and RETRY_COUNT_ON_MEASURE, which onMeasureStartInit can replace with
            /// interval-based sizes.
            /// </summary>
            public Region_Calibration(FreeLinker2 parent)
            {
                this.mParent = parent;

                this.mPreConvert_Datas = new double[MAX_ACCESS_UNIT_COUNT];
                this.mProcessed_Datas = new double[MAX_ACCESS_UNIT_COUNT];

                this.mSMBLPhotogateLastData = new long[4];

                this.mHeartRateSensorCache_inner_avg = new DoubleAvgBuffer[4];
                this.mHeartRateSensorCache_inner_avg2 = new DoubleAvgBuffer[4];
                this.mHeartRateSensorCache_inner_differential = new DoubleAvgBuffer[4];

                this.mHeartRateSensorCache_inner_avg_bpm = new DoubleAvgBuffer[4];
                this.mHeartRateSensorCache_run_time = new float[4];
                this.mLastHeartRateValue = new double[4];

                this.mGeoMagnetic_AvgBuffer = new DoubleAvgBuffer[4, 3];

                for (int ch = 0; ch < 4; ch++)
                {
                    this.mHeartRateSensorCache_inner_avg[ch] = new DoubleAvgBuffer(2048);
                    this.mHeartRateSensorCache_inner_avg2[ch] = new DoubleAvgBuffer(2048);
                    this.mHeartRateSensorCache_inner_differential[ch] = new DoubleAvgBuffer(2048);
                    this.mHeartRateSensorCache_inner_avg_bpm[ch] = new DoubleAvgBuffer(2048);
                }

                for (int ch = 0; ch < 4; ch++)
                {
                    this.mGeoMagnetic_AvgBuffer[ch, 0] = new DoubleAvgBuffer(RETRY_COUNT_ON_MEASURE);
                    this.mGeoMagnetic_AvgBuffer[ch, 1] = new DoubleAvgBuffer(RETRY_COUNT_ON_MEASURE);
                    this.mGeoMagnetic_AvgBuffer[ch, 2] = new DoubleAvgBuffer(RETRY_COUNT_ON_MEASURE);
                }

                this.mValid_Last_GPS_latitude = new int[4];
                this.mValid_Last_GPS_longitude = new int[4];

                this.mHeartRateCalcular = new FreeLinker.HeartRateCalcular[4];
                this.mBreathRateCacular = new FreeLinker.BreathsRateCalcular[4];

            }

            /// <summary>
            /// Clears only the inner average and bpm buffers and resets run times and last heart
            /// rates. The second average, differential and geomagnetic buffers and the start time
            /// are left unchanged.
            /// </summary>
            internal void onMeasureStartStopInit()
            {
                for (int ch = 0; ch < 4; ch++)
                {
                    mHeartRateSensorCache_inner_avg[ch].clear();
                    mHeartRateSensorCache_inner_avg_bpm[ch].clear();
                }

                ArrayUtil.fill(mHeartRateSensorCache_run_time, 0.0f);
                ArrayUtil.fill(this.mLastHeartRateValue, 0.0);

            }

            internal void onMeasureStartInit()
            {
                // Window lengths in samples are the time span divided by the interval, truncated.
                // With an interval of 0.125 s, a = 2, b = 3 and c = 160. An interval above 0.25 s
                // gives a = 0.
                int a = (int)(1.0 / 4 / mParent.mMeasureIntervalSec);            //온도, 자외선, 토양온도 혈류량 유속센서
                int b = (int)(0.4 / mParent.mMeasureIntervalSec);            //심박수 0.5초에 최고점(주파수 2Hz)
                int c = (int)(20 / mParent.mMeasureIntervalSec);            //호흡수, 20초간 심박펄프 수 카운트

                for (int ch = 0; (ch) < 4; ++ch)
                {
                    // These buffers are recreated on every start, so earlier contents are dropped.
                    mHeartRateSensorCache_inner_avg[ch] = new DoubleAvgBuffer(a);
                    mHeartRateSensorCache_inner_avg2[ch] = new DoubleAvgBuffer(b);
                    mHeartRateSensorCache_inner_differential[ch] = new DoubleAvgBuffer(c);
                    // The bpm buffer's length is the factory-points register constant, independent
                    // of the interval.
                    mHeartRateSensorCache_inner_avg_bpm[ch] = new DoubleAvgBuffer(KTYPE_REGISTER_FACTORY_POINTS);
                }



                // Rounded rather than truncated: 0.5 / 0.125 gives 4 samples per geomagnetic
                // average.
                int t = (int)Math.Round(0.5 / mParent.mMeasureIntervalSec);

                for (int ch = 0; (ch) < 4; ++ch)
                {
                    for (int i = 0; (i) < 3; ++i)
                    {
                        // A buffer is replaced only when its capacity differs. An unchanged
                        // interval therefore keeps the existing buffers, which onMeasureStopInit
                        // clears.
                        if (mGeoMagnetic_AvgBuffer[ch,i].capacity() != t) mGeoMagnetic_AvgBuffer[ch,i] = new DoubleAvgBuffer(t);
                    }
                }

                for (int i = 0; (i) < 4; ++i)
                {
                    // Calculators are created only for channels carrying the matching sensor, each
                    // built for the current interval. Entries for other channels are left as they
                    // were.
                    SensorDInfoImpl e = mParent.mSensorInfo[i];
                    if ((e) == null)
                    {
                        continue;
                    }
                    if ((SENSOR_ID_CODE.MBL_HGH_076 == e.getSensorId()))
                    {
                        mHeartRateCalcular[i] = new FreeLinker.HeartRateCalcular(mParent.mMeasureIntervalSec);
                    }
                }
                for (int i = 0; (i) < 4; ++i)
                {
                    SensorDInfoImpl e = mParent.mSensorInfo[i];
                    if ((e) == null)
                    {
                        continue;
                    }
                    if ((SENSOR_ID_CODE.MBL_PRESSURE_099 == e.getSensorId()))
                    {
                        mBreathRateCacular[i] = new FreeLinker.BreathsRateCalcular(mParent.mMeasureIntervalSec);
                    }
                }

                // Start time and the relative run times are reset together.
                mMeasureStartTime = DateTime.Now;
                //start 상대시간  리셋
                ArrayUtil.fill(mHeartRateSensorCache_run_time, 0.0f);
                ArrayUtil.fill(this.mLastHeartRateValue, 0.0);

            }

            /// <summary>
            /// Empties every averaging buffer on all channels and restamps the start time. Run
            /// times, last heart rates and the calculators are kept.
            /// </summary>
            internal void onMeasureStopInit()
            {
                for (int ch = 0; ch < 4; ch++)
                {
                    mHeartRateSensorCache_inner_avg[ch].clear();
                    mHeartRateSensorCache_inner_avg2[ch].clear();
                    mHeartRateSensorCache_inner_differential[ch].clear();
                    mHeartRateSensorCache_inner_avg_bpm[ch].clear();
                }

                for (int ch = 0; ch < 4; ch++)
                {
                    mGeoMagnetic_AvgBuffer[ch, 0].clear();
                    mGeoMagnetic_AvgBuffer[ch, 1].clear();
                    mGeoMagnetic_AvgBuffer[ch, 2].clear();
                }

                this.mMeasureStartTime = DateTime.Now;

            }

            /// <summary>
            /// Produces at most one data block per call. originalRawValue must hold at least one
            /// word per access unit, because the decoder reads one word per unit.
            /// </summary>
            internal void doCalibration(SensorDInfoImpl sensorValue, double dataOffset, int[] originalRawValue, float deltaTimeSec)
            {
                ScSensorInfo sensorInfo = sensorValue.getStaticStatus();

                int accessUnitCount = sensorInfo.SCCAccess.unitAccessList.Count;
                // Returns the number of valid decoded results. Only the photogate decoder can
                // return 0.
                int preConOffset = __dataPreProcessingBeforeCalibration(sensorValue.getSccDataType(), originalRawValue, accessUnitCount, sensorValue.getChannel());

                // Nothing is produced when no valid sample was decoded, for example a photogate
                // read with no state change.
                if (preConOffset <= 0) return;

                if (sensorValue.isKType() && sensorValue.canUserCalibration())
                {
                    // For user-calibratable K-type sensors, the first decoded value, truncated to
                    // int, is kept as the current ADC reading.
                    sensorValue.mKTypeCurADCValue = (int)(this.mPreConvert_Datas[0]);
                }

                // The block is allocated before calibration runs and carries the sample's time
                // offset.
                DataBlockPool.BlockImpl newDataBlock = mParent.mDataBlockPool.alloc();
                newDataBlock.setDataOffset(dataOffset);
                bool result = true;
                switch (sensorInfo.CalibrationInfo.ncalibrationType)
                {

                    case SENSOR_CAL_TYPE.CAL_TYPE_FUNC_DEFINE:
                        // Only this path can reject the sample. When it returns false, the block
                        // is not added to the sensor's data.
                        result = __calibrationByFunctions(sensorValue, newDataBlock);
                        break;
                    case SENSOR_CAL_TYPE.CAL_TYPE_CODE_DEFINE:
                        // The code-defined path also receives the elapsed time since the previous
                        // sample, and its outcome never stops the block from being added.
                        __calibrationByCodeDefine(sensorValue, newDataBlock, deltaTimeSec);
                        break;
                    default:
                        // Without a calibration type, the decoded values are copied unchanged,
                        // using the count that pre-processing set.
                        int tempDataNum = mPreConvert_UnitCount;
                        double[] tempData = this.mPreConvert_Datas;
                        newDataBlock.setSize(tempDataNum);
                        for (int i = 0; (i) < tempDataNum; ++i)
                        {
                            newDataBlock.setData(i, tempData[i]);
                        }
                        break;
                }

                if (!result) return;
                // The block joins the sensor's list and then gains a reference for it.
                sensorValue.mDatas.Add(newDataBlock);
                newDataBlock.incrRef();
            }

            /// <summary>
            /// Each case reads one raw int per access unit and writes decoded doubles starting at
            /// slot 0. It returns 1, except for the photogate type, which returns the number of
            /// accepted transitions.
            /// </summary>
            internal int __dataPreProcessingBeforeCalibration(SENSOR_DATA_TYPE accessDataType, int[] rawReadData, int accessUnitCount, int channel)
            {
                int totalValidCount = 1;
                mPreConvert_UnitCount = accessUnitCount;
                switch (accessDataType)
                {

                    case SENSOR_DATA_TYPE.SC_DTYPE_LIGHT_INNER:
                        for (int i = 0; (i) < accessUnitCount; ++i)
                        {
                            // Bits 12 to 15 are the exponent, and the mantissa joins bits 8 to 11
                            // with bits 0 to 3. Raw 0x1234 gives exponent 1, mantissa 0x24 = 36,
                            // and 2 × 36 × 0.045 = 3.24.
                            int exponent = (int)((rawReadData[i] >> 12) & 0x0000000f);    // exponent
                            int mantissa = (int)((((rawReadData[i] >> 4) & 0x000000f0) | ((rawReadData[i]) & 0x0000000f)));    // mantissa
                            double val = System.Math.Pow((double)(2), (double)(exponent)) * (double)(mantissa) * (0.045);
                            this.mPreConvert_Datas[i] = val;
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_HUMIDITY_INNER:
                        for (int i = 0; (i) < accessUnitCount; ++i)
                        {
                            // The low 14 bits scale to percent: raw 0x2000 gives 8192 / 16384 ×
                            // 100 = 50.
                            int val = (int)((rawReadData[i]) & (0x00003fff));
                            double res = (((double)(val)) / (0x00004000)) * (100);
                            if (res > 100) res = (100);
                            this.mPreConvert_Datas[i] = res;
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_AIRTEMP_INNER:
                        for (int i = 0; (i) < accessUnitCount; ++i)
                        {
                            // Bit 4 of the high byte selects the 256-minus branch. The value is
                            // the low nibble of the high byte times 16, plus the low byte divided
                            // by 16. Raw 0x0190 gives 16 + 9 = 25, and raw 0x1190 gives 256 - 25 =
                            // 231.
                            int msb = (int)(((int)(rawReadData[i]) & 0x0000ff00) >> 8);
                            int lsb = (int)((int)(rawReadData[i]) & 0x000000ff);
                            double val;
                            if ((msb & 0x10) == 0x10)
                            {
                                msb &= 0x0f;
                                val = 256 - ((msb * 16) + (lsb / 16.0));
                            }
                            else
                            {
                                msb &= 0x0f;
                                val = ((msb) * 16) + (lsb / 16.0);
                            }
                            this.mPreConvert_Datas[i] = val;
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_UINT8:
                        for (int i = 0; (i) < accessUnitCount; ++i)
                        {
                            // The unsigned cases mask the raw int to 8 or 16 bits, so raw -1 gives
                            // 255 here and 65535 for UINT16.
                            this.mPreConvert_Datas[i] = ((int)rawReadData[i] & 0xFF);
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_UINT16:
                        for (int i = 0; (i) < accessUnitCount; ++i)
                        {
                            this.mPreConvert_Datas[i] = ((int)rawReadData[i] & 0xFFFF);
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_INT32:
                        for (int i = 0; (i) < accessUnitCount; ++i)
                        {
                            this.mPreConvert_Datas[i] = (int)(rawReadData[i]);
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_UINT32:
                        for (int i = 0; (i) < accessUnitCount; ++i)
                        {
                            // The mask is a uint, so the int is widened to long and read as
                            // unsigned: raw -1 becomes 4294967295.
                            long val = (long)((int)rawReadData[i] & 0xFFFFFFFF);
                            this.mPreConvert_Datas[i] = val;
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_INT8:
                        for (int i = 0; (i) < accessUnitCount; ++i)
                        {
                            // The signed cases keep the low 8 or 16 bits with sign extension, so
                            // raw 0xFF gives -1 here.
                            this.mPreConvert_Datas[i] = ((sbyte)rawReadData[i]);
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_INT16:
                        for (int i = 0; (i) < accessUnitCount; ++i)
                        {
                            this.mPreConvert_Datas[i] = ((short)rawReadData[i]);
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_INT16_BYTESWAP:
                        for (int i = 0; (i) < accessUnitCount; ++i)
                        {
                            // Swaps the two low bytes and reads the result as signed: raw 0x0080
                            // becomes 0x8000 = -32768.
                            this.mPreConvert_Datas[i] = (short)(((((int)(((int)rawReadData[i] << 8)) & 0xFF00)) | ((int)((((int)rawReadData[i] >> 8)) & 0xFF))));
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_UINT16_BYTESWAP:
                        for (int i = 0; (i) < accessUnitCount; ++i)
                        {
                            // The same swap read as unsigned: raw 0x1234 gives 0x3412 = 13330.
                            long val = ((((int)(((int)rawReadData[i] << 8)) & 0xFF00)) | ((int)((((int)rawReadData[i] >> 8)) & 0xFF)));
                            this.mPreConvert_Datas[i] = val;
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_UINT10_BYTESWAP:
                        for (int i = 0; (i) < accessUnitCount; ++i)
                        {
                            // Only the low two bits of the low byte move up to bits 8 and 9, and
                            // the high byte becomes the low byte, giving a 10-bit value. Raw
                            // 0x1203 gives 0x312 = 786.
                            long val = ((((int)(((int)rawReadData[i] << 8)) & 0x300)) | ((int)((((int)rawReadData[i] >> 8)) & 0xFF)));    //camera..
                            this.mPreConvert_Datas[i] = val;
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_UINT32_WEATHER:
                        // The word count is expected to be a multiple of five; otherwise it is
                        // only logged and decoding continues.
                        if ((accessUnitCount % 5 != 0))
                        {
                            Log.e("Critical", "SC_DTYPE_INT32_WEATHER multiNum=" + accessUnitCount);
                        }
                        //케이블 체결상태에 따라 전압,광량센서등 엑세스가 실패하는 경우 자동으로 이전값를 유지하나, 바람, 강수량 는 그렇지 못함.
                        //전체 무효한 값이 측정될 수 있는 문제를 해결하기위한 약한 fixing..
                        int index = 0;
                        for (int i = 0; (i) < accessUnitCount; ++i)
                        {
                            // Each word carries an item code in its upper 16 bits and a value in
                            // its lower 16. Codes 0x000 to 0x300 fill slots 0 to 3, so word
                            // 0x010000FA sets slot 1 to 250 / 10 = 25.0.
                            long tmpValue = rawReadData[i] & 0xFFFFFFFF;
                            index = (int)((tmpValue >> 16) & 0xFFFF);
                            int value = (int)(tmpValue & 0xFFFF);
                            
                            // Slots whose code does not appear in this read keep the value from an
                            // earlier read. A later word with the same code overwrites an earlier
                            // one.
                            switch (index)
                            {
                                case 0x000:           //WIND_DIRECTION
                                    this.mPreConvert_Datas[0] = ((double)value / (10.0d));
                                    break;
                                case 0x100:           //WIND_SPEED
                                    this.mPreConvert_Datas[1] = ((double)value / (10.0d));
                                    break;
                                case 0x200:           //RAINWATER
                                    this.mPreConvert_Datas[2] = ((double)value);
                                    break;
                                case 0x300:           //AMBIENT_PRESSURE
                                    this.mPreConvert_Datas[3] = ((double)value / (100.0d));
                                    break;
                                default:
                                    Log.e("yw", "SC_DTYPE_UINT32_WEATHER ii=" + i + ", idx=" + index + ", value=" + value + ", tmpValue=" + tmpValue.ToString("X"));
                                    break;
                            }
                        }
                        // Four results whatever the word count.
                        this.mPreConvert_UnitCount = 4;
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_INT32_DIGITAL_PHOTOGATE:
                        int range = 0;
                        int idx = 0;
                        for (int i = 0; (i) < accessUnitCount; ++i)
                        {
                            // Bit 31 is the gate state. A word counts only when its state differs
                            // from the last accepted word on this channel, so repeated states are
                            // skipped.
                            bool lastphotogateon = (0x0 != (this.mSMBLPhotogateLastData[channel] & 0x80000000));
                            bool ison = (0x0 != (rawReadData[i] & 0x80000000));

                            if (lastphotogateon != ison)
                            {
                                idx = rawReadData[i] & 0x7FFFFFFF;
                                // The count in the lower 31 bits must reach
                                // KTYPE_REGISTER_FACTORY_POINTS. A qualifying word becomes the new
                                // reference state, and its count is appended.
                                if (KTYPE_REGISTER_FACTORY_POINTS <= idx)
                                {
                                    this.mSMBLPhotogateLastData[channel] = rawReadData[i];

                                    this.mPreConvert_Datas[range] = idx;
                                    ++range;
                                }
                            }
                        }
                        // Zero accepted words makes doCalibration drop the sample.
                        // mPreConvert_UnitCount still equals the access unit count here.
                        totalValidCount = range;
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_INT32_DIGITAL_PHOTOGATE_ADC:
                        for (int i = 0; (i) < accessUnitCount; ++i)
                        {
                            mPreConvert_Datas[i] = rawReadData[i];
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_SMBL_ZMD_UINT14:
                        for (int i = 0; (i) < accessUnitCount; ++i)
                        {
                            // Keeps the low 14 bits as an unsigned value from 0 to 16383.
                            int val = ((int)rawReadData[i] & 0x00003fff);
                            mPreConvert_Datas[i] = val;
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_FLOAT:
                        for (int i = 0; (i) < accessUnitCount; ++i)
                        {
                            // Converted through int32ToFloatWithReverseByteOrder and stored
                            // widened to double.
                            float val = int32ToFloatWithReverseByteOrder(rawReadData[i]);
                            mPreConvert_Datas[i] = val;
                        }
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_U32_DIV_INT16:
                        for (int i = 0; (i) < accessUnitCount; ++i)
                        {
                            // Each word yields three slots: the signed high half, the signed low
                            // half and a zero. Raw 0xFFFF0002 gives -1, 2, 0. At most five words
                            // fit the 16-slot array.
                            short val = (short)(rawReadData[i] >> 16);
                            short val2 = (short)(rawReadData[i]);
                            mPreConvert_Datas[(i * 3)] = val;
                            mPreConvert_Datas[(i * 3) + 1] = val2;
                            mPreConvert_Datas[(i * 3) + 2] = 0;

                        }
                        // The count is fixed at 3, so only the first three slots are counted as
                        // valid.
                        mPreConvert_UnitCount = 3;
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_UINT32_HUMIDITY_HDC1000:
                        for (int i = 0; (i) < accessUnitCount; ++i)
                        {
                            int val = (int)((rawReadData[i] >> 16) & 0xFFFF);
                            int val2 = (int)((rawReadData[i] >> 0) & 0xFFFF);

                            // The low half goes to the even slot and the high half to the odd
                            // slot, the reverse of the dust layout below.
                            this.mPreConvert_Datas[i * 2] = val2;
                            this.mPreConvert_Datas[i * 2 + 1] = val;
                        }
                        mPreConvert_UnitCount = 2;
                        break;
                    case SENSOR_DATA_TYPE.SC_DTYPE_U32_DIV_INT16_DUST:
                        for (int i = 0; (i) < accessUnitCount; ++i)
                        {
                            short val = (short)(rawReadData[i] >> 16);
                            short val2 = (short)(rawReadData[i]);
                            // Signed high half first, then signed low half: raw 0x0001FFFE gives 1
                            // and -2.
                            mPreConvert_Datas[(i * 2)] = val;
                            mPreConvert_Datas[(i * 2) + 1] = val2;

                        }
                        mPreConvert_UnitCount = 2;
                        break;
                    default:
                        // Unknown types are only logged. The scratch values from the previous call
                        // remain, and 1 is still returned.
                        Log.e("jhl", "SensorCalibrations unknown type=" + accessDataType);
                        break;
                }
                return totalValidCount;
            }

        }
    }
}
