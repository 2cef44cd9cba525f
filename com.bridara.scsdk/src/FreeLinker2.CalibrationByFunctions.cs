/*
 * Turns the raw readings already stored in mPreConvert_Datas into calibrated values and writes
 * them into a pooled data block. __calibrationByFunctions first handles one sensor id directly.
 * Otherwise it uses the calibration function type and parameter array from
 * sensorValue.getCalibFunc(). Some cases keep state between samples: per-channel breath-rate,
 * heart-rate and averaging helpers, the last valid GPS values, the photogate toggle and drop
 * counter, and mPreAvgValue for the differential. The caller has to fill mPreConvert_Datas and
 * mPreConvert_UnitCount for the current sample before calling. The block's reference count is
 * raised or lowered on some paths.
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
            /// Returns true when the block holds a sample to keep. It returns false only on the
            /// photogate skip paths, which call decrRef first. An unknown function type is logged
            /// and still returns true, and in that case setSize is never called. Each case reads a
            /// fixed number of entries from preConvertDatas and function_params, so the arrays must
            /// be at least that long.
            /// </summary>
            internal bool __calibrationByFunctions(SensorDInfoImpl sensorValue, DataBlockPool.BlockImpl dataBlock)
            {
                // These are local references to the shared buffers, not copies. Anything that
                // refills mPreConvert_Datas during this call would change what the cases read.
                double[] preConvertDatas = mPreConvert_Datas;
                int preConvertDataCount = mPreConvert_UnitCount;
                // getCalibFunc() is called twice, once for the parameters and once for the type.
                // Both come from the same currently selected calibration function.
                double[] function_params = sensorValue.getCalibFunc().FunctionParams;
                SENSOR_CAL_FUNCS function_type = sensorValue.getCalibFunc().ncalFunction;

                // The sensor-id check runs before the function-type switch. A matching sensor id
                // returns early, so its calibration function type is never consulted.
                switch (sensorValue.getSensorId())
                {
                    case SENSOR_ID_CODE.MBL_PRESSURE_099:
                        {
                            float M01 = 0.0001f;
                            float B01 = 0;
                            // Slot 0 holds the scaled reading. For example, a raw 12000 becomes
                            // 12000 × 0.0001 = 1.2. Slot 1 holds the breath value from the
                            // channel's calculator.
                            dataBlock.setSize(2);
                            double d = M01 * preConvertDatas[0] + B01;
                            dataBlock.setData(0, d);
                            // 추가기능 구현.
                            FreeLinker.BreathsRateCalcular br = mBreathRateCacular[sensorValue.getChannel()];
                            if (br != null)
                            {
                                int breath = br.push(d);
                                dataBlock.setData(1, breath);
                            }
                            else
                            {
                                dataBlock.setData(1, 0);
                            }

                            // Only this early path appends the block to sensorValue.mDatas and
                            // calls incrRef inside this method. The function-based cases below do
                            // neither here.
                            sensorValue.mDatas.Add(dataBlock);
                            dataBlock.incrRef();
                            
                            return true;
                        }
                }
                // Each case sets the block size before writing by index. Most cases map every one
                // of the preConvertDataCount inputs one-to-one. A few always emit a fixed number
                // of outputs (1, 2, 3 or 4) from fixed input slots.
                switch (function_type)
                {
                    // Linear per sample: y = x·p[0] + p[1]. For example, with x = 10, p[0] = 2 and
                    // p[1] = 1, the result is 21.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_POLYNOMIAL_1:
                        {
                            double MulVal = function_params[0];
                            double AddVal = function_params[1];
                            dataBlock.setSize(preConvertDataCount);
                            for (int i = 0; i < preConvertDataCount; ++i)
                            {
                                double t = preConvertDatas[i] * MulVal + AddVal;
                                dataBlock.setData(i, t);
                            }
                            break;
                        }
                    // Only the first input is used, and the block shrinks to one value. The linear
                    // result is negated: with x = 10, p[0] = 2 and p[1] = 1, the output is −21.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_POLYNOMIAL_1_INVERSE:
                        {
                            dataBlock.setSize(1);
                            double MulVal = function_params[0];
                            double AddVal = function_params[1];
                            dataBlock.setData(0, -(preConvertDatas[0] * MulVal + AddVal));
                            break;
                        }
                    // Quadratic per sample: y = p[0]·x² + p[1]·x + p[2]. For example, with x = 3
                    // and parameters 1, 2, 3, the result is 9 + 6 + 3 = 18.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_POLYNOMIAL_2:
                        {
                            double MulVal = function_params[0];
                            double AddVal = function_params[1];
                            double AddVal2 = function_params[2];
                            dataBlock.setSize(preConvertDataCount);
                            for (int i = 0; i < preConvertDataCount; ++i)
                            {
                                dataBlock.setData(i, Math.Pow(preConvertDatas[i], 2) * MulVal + preConvertDatas[i] * AddVal + AddVal2);
                            }
                            break;
                        }
                    // Power law y = p[0]·x^p[1]. Math.Pow returns NaN for a negative x with a
                    // non-integer exponent, and that NaN goes straight into the block.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_POWER:
                        {
                            double y_intercept = function_params[0];//y절편 = X값이 0일때의 값
                            double exponential_coeff = function_params[1];//지수
                            dataBlock.setSize(preConvertDataCount);
                            for (int i = 0; i < preConvertDataCount; ++i)
                            {
                                dataBlock.setData(i, y_intercept * Math.Pow(preConvertDatas[i], exponential_coeff));
                            }
                            break;
                        }
                    // A single slope with no offset: y = x·p[0].
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_1POINT:
                        {
                            double slope = function_params[0];
                            dataBlock.setSize(preConvertDataCount);
                            for (int i = 0; i < preConvertDataCount; ++i)
                            {
                                dataBlock.setData(i, preConvertDatas[i] * slope);
                            }
                            break;
                        }
                    // All six types share a piecewise-linear mapping with two segments split at an
                    // offset. They differ only in the final scale applied further down.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZMDB_POSITIVE_NEGARTIVE_DIGITAL:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZMDB_POSITIVE_NEGARTIVE_DIGITAL_INVERSE:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZFORCE_TYPEB_NEWTONS_TO_KGF:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZFORCE_TYPEB_NEWTONS_TO_KGF_INVERSE:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZCURRENT_A_TO_MA:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZCURRENT_V_TO_MV:
                        {
                            // The analog parameter set at indices 5–9 is used only when the
                            // measuring interval, multiplied by SEC_TO_US, is below 1000 and the
                            // sensor is flagged mIsAnalogZmd. Otherwise indices 0–4 are used, so
                            // function_params needs at least 10 entries for the analog path.
                            int microSec = (int)(mParent.mMeasureIntervalSec * SEC_TO_US);
                            bool isAnalogZmd = microSec < 1000 && sensorValue.mIsAnalogZmd;
                            double offset = isAnalogZmd ? function_params[5] : function_params[0];
                            dataBlock.setSize(preConvertDataCount);
                            double M, B;
                            for (int i = 0; i < preConvertDataCount; ++i)
                            {
                                // Inputs at or above the offset use the first slope/intercept
                                // pair, and inputs below it use the second. For example, with
                                // offset 0, x = −2, p[3] = 3 and p[4] = 1, the output is −5 before
                                // the type-specific scale.
                                if (offset <= preConvertDatas[i])
                                {
                                    M = isAnalogZmd ? function_params[6] : function_params[1];
                                    B = isAnalogZmd ? function_params[7] : function_params[2];
                                }
                                else
                                {
                                    M = isAnalogZmd ? function_params[8] : function_params[3];
                                    B = isAnalogZmd ? function_params[9] : function_params[4];
                                }
                                double t = preConvertDatas[i] * M + B;

                                // This scale runs after the piecewise mapping. The Newton types
                                // multiply by 0.10197, the inverse types also negate, and the
                                // A-to-mA and V-to-mV types multiply by 1000. For example, 2
                                // becomes 2000.
                                switch (function_type)
                                {
                                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZFORCE_TYPEB_NEWTONS_TO_KGF:
                                        t *= 0.10197;       //0.1kgf = 1newton
                                        break;
                                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZMDB_POSITIVE_NEGARTIVE_DIGITAL_INVERSE:
                                        t *= -1;
                                        break;
                                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZFORCE_TYPEB_NEWTONS_TO_KGF_INVERSE:
                                        t *= (-0.10197);       //0.1kgf = 1newton
                                        break;
                                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZCURRENT_A_TO_MA:
                                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZCURRENT_V_TO_MV:
                                        t *= 1000;//mA mV
                                        break;
                                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZMDB_POSITIVE_NEGARTIVE_DIGITAL:
                                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZMDB_POSITIVE_NEGARTIVE_ANALOG:
                                    default:
                                        break;
                                }

                                dataBlock.setData(i, t);
                            }
                            break;
                        }
                    // A single linear segment, t = x·p[0] + p[1], followed by the same kind of
                    // post-scale as the two-segment group. The inverse negates, and the Newton
                    // types multiply by ±0.10197.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_2POINT:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_2POINT_INVERSE:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZFORCE_TYPEA_NEWTONS_TO_KGF:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZFORCE_TYPEA_NEWTONS_TO_KGF_INVERSE:
                        {
                            double slope = function_params[0];
                            double b = function_params[1];
                            dataBlock.setSize(preConvertDataCount);
                            for (int i = 0; i < preConvertDataCount; ++i)
                            {
                                double t = preConvertDatas[i] * slope + b;

                                switch (function_type)
                                {
                                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZFORCE_TYPEA_NEWTONS_TO_KGF:
                                        t *= 0.10197;       //0.1kgf = 1newton
                                        break;
                                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_2POINT_INVERSE:
                                        t *= -1;
                                        break;
                                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZFORCE_TYPEA_NEWTONS_TO_KGF_INVERSE:
                                        t *= (-0.10197);       //0.1kgf = 1newton
                                        break;
                                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_2POINT:
                                    default:
                                        break;
                                }

                                dataBlock.setData(i, t);
                            }
                            break;
                        }
                    // Two segments split at OffsetValue. Inputs at or below it are shifted by
                    // OffsetPressure before M1/B1 are applied. Inputs above it are shifted by
                    // OffsetValue itself before M2/B2 are applied.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_3POINT:
                        {
                            double M1 = function_params[0];
                            double B1 = function_params[1];
                            double M2 = function_params[2];
                            double B2 = function_params[3];
                            double OffsetValue = function_params[4];
                            double OffsetPressure = function_params[5];

                            dataBlock.setSize(preConvertDataCount);
                            for (int i = 0; i < preConvertDataCount; ++i)
                            {
                                // Worked example with OffsetValue 5, OffsetPressure 1, M1 2, B1 0,
                                // M2 3 and B2 8: x = 4 gives (4−1)·2 = 6, and x = 7 gives (7−5)·3
                                // + 8 = 14.
                                if (preConvertDatas[i] <= OffsetValue)
                                {
                                    dataBlock.setData(i, (preConvertDatas[i] - OffsetPressure) * M1 + B1);
                                }
                                else
                                {
                                    dataBlock.setData(i, (preConvertDatas[i] - OffsetValue) * M2 + B2);
                                }
                            }
                            break;
                        }
                    // Two stages. First, the three-point mapping runs using the parameters of the
                    // first entry in mCalibrationFuncList, not the current function. Then the
                    // current function's linear p[0]/p[1] is applied to that intermediate result.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_2POINT_FOR_PRESSURE:
                        {
                            double[] function_params_forBase = sensorValue.mCalibrationFuncList[0].FunctionParams;
                            // mProcessed_Datas is a shared scratch buffer that this case
                            // overwrites for each sample. It must hold at least
                            // preConvertDataCount entries.
                            double[] forPa = mProcessed_Datas;
                            double M1 = function_params_forBase[0];
                            double B1 = function_params_forBase[1];
                            double M2 = function_params_forBase[2];
                            double B2 = function_params_forBase[3];
                            double offset = function_params_forBase[4];
                            double offsetPressure = function_params_forBase[5];
                            for (int i = 0; i < preConvertDataCount; ++i)
                            {
                                if (preConvertDatas[i] <= offset)
                                {
                                    forPa[i] = (preConvertDatas[i] - offsetPressure) * M1 + B1;
                                }
                                else
                                {
                                    forPa[i] = (preConvertDatas[i] - offset) * M2 + B2;
                                }
                            }
                            dataBlock.setSize(preConvertDataCount);

                            // Second stage: output = intermediate·M + B. For example, an
                            // intermediate 14 with M = 0.5 and B = 1 gives 8.
                            double M = function_params[0];
                            double B = function_params[1];
                            for (int ii = 0; ii < preConvertDataCount; ++ii)
                            {
                                dataBlock.setData(ii, forPa[ii] * M + B);
                            }
                            break;
                        }
                    // Direction input is brought into [0, 360) and then split into eight 45-degree
                    // sectors. Each sector has its own slope/intercept pair, so 16 parameters are
                    // read.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_WIND_VANE:
                        {
                            dataBlock.setSize(preConvertDataCount);
                            for (int i = 0; i < preConvertDataCount; ++i)
                            {
                                double z = preConvertDatas[i];

                                // 값을 최대값 360으로 제한함.
                                if (z < 0)
                                {
                                    // Negative readings are clamped to 0 rather than wrapped.
                                    z = 0;
                                }
                                else if (360 <= z)
                                {
                                    // Readings of 360 or more wrap through an integer modulo,
                                    // which also drops the fractional part. For example, 370.7
                                    // becomes 10.
                                    z = ((int)z) % 360;
                                }

                                // The sector index ranges from 0 to 7. For example, z = 100 gives
                                // sector 2, and the output is p[4]·100 + p[5].
                                int offset = (int)(z / 45);
                                dataBlock.setData(i, function_params[offset * 2] * z + function_params[offset * 2 + 1]);
                            }
                            break;
                        }
                    // Speed uses up to seven segments stored as triples (threshold, slope,
                    // intercept), so 21 parameters are read. A negative input is clamped to 0.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_WIND_SPEED:
                        {
                            dataBlock.setSize(preConvertDataCount);
                            for (int i = 0; i < preConvertDataCount; ++i)
                            {
                                double z = preConvertDatas[i];

                                if (z < 0)
                                {
                                    z = 0;
                                }

                                int index = 0;
                                // The search runs from the highest segment down and picks the
                                // first whose threshold is at or below z. If no threshold matches,
                                // index stays 0, so the first segment's line is used even when z
                                // is below its threshold.
                                for (int ii = 6; ii >= 0; ii--)
                                {
                                    if (function_params[ii * 3] <= z)
                                    {
                                        index = ii;
                                        break;
                                    }
                                }

                                // Worked example with thresholds 0, 2, 5, ... and z = 3: segment 1
                                // matches, so the output is p[4]·3 + p[5].
                                dataBlock.setData(i, function_params[index * 3 + 1] * z + function_params[index * 3 + 2]);
                            }
                            break;
                        }
                    // A cubic in the first input gives a volumetric fraction. The next two inputs
                    // are copied through unchanged, so at least three pre-convert values are
                    // required.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_SOIL_MOISTURE_PVWC:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_SOIL_MOISTURE_VWC:
                        {
                            dataBlock.setSize(3);
                            double c3 = function_params[0];
                            double c2 = function_params[1];
                            double c1 = function_params[2];
                            double c0 = function_params[3];
                            double raw = preConvertDatas[0];
                            double vwc = c3 * Math.Pow(raw, 3) + c2 * Math.Pow(raw, 2) + c1 * raw + c0;
                            // The fraction is clamped to [0, 1] before any percent scaling. For
                            // example, a cubic result of 1.3 becomes 1, which the PVWC type
                            // reports as 100.
                            vwc = vwc <= 0 ? 0 : vwc;
                            vwc = 1 <= vwc ? 1 : vwc;
                            if (function_type == SENSOR_CAL_FUNCS.CAL_FUNC_SOIL_MOISTURE_PVWC)
                            {
                                vwc *= 100;
                            }
                            dataBlock.setData(0, vwc);
                            // Slots 1 and 2 are passed through untouched with no calibration
                            // applied.
                            dataBlock.setData(1, preConvertDatas[1]);
                            dataBlock.setData(2, preConvertDatas[2]);
                            break;
                        }
                    // Latitude and longitude arrive as integers in millionths and are emitted in
                    // whole units. Readings that match a filter value are replaced by the last
                    // valid value stored per channel.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_GPS_ADUST:
                        {
                            int ch = sensorValue.getChannel();
                            dataBlock.setSize(2);
                            // lat
                            int minSec = (int)preConvertDatas[0];
                            int minSec2 = (int)preConvertDatas[1];
                            // A filtered latitude reuses the channel's stored value, and any other
                            // value becomes the new stored value. Until a valid reading arrives,
                            // the stored value is whatever the array was initialised with.
                            if (ArrayUtil.contains(GPS_FILTER_VALUE, minSec))
                            {
                                minSec = mValid_Last_GPS_latitude[ch];
                            }
                            else
                            {
                                mValid_Last_GPS_latitude[ch] = minSec;
                            }

                            // Longitude is also treated as invalid when it equals the (possibly
                            // replaced) latitude. In that case the stored longitude is reused and
                            // left unchanged.
                            if (ArrayUtil.contains(GPS_FILTER_VALUE, minSec2) || (minSec == minSec2))
                            {
                                minSec2 = mValid_Last_GPS_longitude[ch];
                            }
                            else
                            {
                                mValid_Last_GPS_longitude[ch] = minSec2;
                            }


                            // Scaling example: 37123456 × 0.000001 = 37.123456.
                            dataBlock.setData(0, minSec * 0.000001);
                            dataBlock.setData(1, minSec2 * 0.000001);
                            break;
                        }
                    // Each raw value is unpacked into an integer part and a 1/16 fraction, with
                    // bit 0x1000 acting as a sign flag. The result is in Celsius and is then
                    // converted when F or K is selected.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_SMARTTEMPERATURE_C:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_SMARTTEMPERATURE_F:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_SMARTTEMPERATURE_K:
                        {
                            dataBlock.setSize(preConvertDataCount);
                            for (int i = 0; i < preConvertDataCount; i++)
                            {
                                int rawdata = (int)preConvertDatas[i];

                                // Worked trace for raw 0x0190 (400): integer = 0x19 & 0xf0 = 16,
                                // and fraction = 0x90 = 144, which gives 144/16 = 9, so the
                                // temperature is 25. The fraction mask covers the whole low byte,
                                // so its high nibble is also counted.
                                int integer = (rawdata >> 4) & 0xf0;
                                int fraction = rawdata & 0xff;

                                double ddd2 = fraction / 16.0;
                                double temperature;
                                // When bit 0x1000 is set, 256 is subtracted, so the same bits
                                // decode to a negative temperature.
                                if ((rawdata & 0x1000) == 0x1000)
                                {
                                    temperature = integer + ddd2 - 256;
                                }
                                else
                                {
                                    temperature = integer + ddd2;
                                }

                                // Fahrenheit uses 32 + 1.8·C and Kelvin adds 273.15. Any other
                                // type in this group stays in Celsius.
                                if (function_type == SENSOR_CAL_FUNCS.CAL_FUNC_SMARTTEMPERATURE_F)
                                {
                                    temperature = 32.0 + 1.8 * (temperature);
                                }
                                else if (function_type == SENSOR_CAL_FUNCS.CAL_FUNC_SMARTTEMPERATURE_K)
                                {
                                    temperature += 273.15;
                                }
                                dataBlock.setData(i, temperature);
                            }
                            break;
                        }
                    // Each input packs two 16-bit words. These are split, byte-swapped and scaled
                    // by the parameters, then a fixed cubic and a logarithmic term are added to
                    // give the temperature.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_K_TEMPERATURE_C:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_K_TEMPERATURE_F:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_K_TEMPERATURE_K:
                        {
                            dataBlock.setSize(preConvertDataCount);
                            for (int i = 0; i < preConvertDataCount; i++)
                            {
                                long _value = (long)preConvertDatas[i];
                                // x takes bits 16–31 with their bytes swapped, and y takes bits
                                // 0–15 with their bytes swapped. For example, 0x12345678 gives x =
                                // 0x3412 and y = 0x7856. The cast to short makes each word signed.
                                short x = (short)((_value >> 8 & 0xff00) | (_value >> 24 & 0xff));

                                short y = (short)((_value << 8 & 0xff00) | (_value >> 8 & 0xff));

                                double t0;
                                double tr;
                                double Vh;

                                // p[0] is a threshold on x that picks one of two linear mappings
                                // (p[1]/p[2] or p[3]/p[4]) and the matching fixed cubic for Vh.
                                if (function_params[0] < x)
                                {
                                    tr = x * function_params[1] + function_params[2];

                                    Vh = 0.0000000000189834614441734 * Math.Pow(tr, 3) - 0.000000513363722730916 * Math.Pow(tr, 2) + 0.0586168600122345 * tr + 1.54459320274327;
                                }
                                else
                                {
                                    tr = x * function_params[3] + function_params[4];

                                    Vh = 0.00000000575490826804985 * Math.Pow(tr, 3) + 0.0000102390664455193 * Math.Pow(tr, 2) + 0.065836504505986 * tr + 0.0977660822638313;
                                }

                                // Vl must be positive: Math.Log of 0 is negative infinity, and of
                                // a negative value is NaN, and either result carries into t0.
                                double Vl = y * function_params[5] + function_params[6];
                                double Vt = function_params[7] * Math.Log(Vl) + function_params[8];

                                // The result is the sum of the two parts, in Celsius until the F
                                // or K conversion below.
                                t0 = Vh + Vt;

                                if (SENSOR_CAL_FUNCS.CAL_FUNC_K_TEMPERATURE_F == function_type)
                                {
                                    t0 = (32.0 + 1.8 * t0);
                                }
                                else if (SENSOR_CAL_FUNCS.CAL_FUNC_K_TEMPERATURE_K == function_type)
                                {
                                    t0 = t0 + 273.15;
                                }
                                dataBlock.setData(i, t0);
                            }

                            break;
                        }
                    // Copies the first three inputs through as counts without scaling.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_COLOR_COUNT:
                        dataBlock.setSize(3);
                        dataBlock.setData(0, preConvertDatas[0]);
                        dataBlock.setData(1, preConvertDatas[1]);
                        dataBlock.setData(2, preConvertDatas[2]);
                        break;
                    // Each of the three channels is divided by their sum, so together they add up
                    // to 1. For example, 2, 3 and 5 become 0.2, 0.3 and 0.5.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_COLOR_NORM:
                        {
                            double normalizer = 0;
                            normalizer = preConvertDatas[0] + preConvertDatas[1] + preConvertDatas[2];
                            // A sum of 0 or less is replaced by 1, so the raw values pass through
                            // instead of dividing by zero.
                            if (normalizer <= 0)
                            {
                                normalizer = 1;
                            }
                            dataBlock.setSize(3);
                            dataBlock.setData(0, preConvertDatas[0] / normalizer);
                            dataBlock.setData(1, preConvertDatas[1] / normalizer);
                            dataBlock.setData(2, preConvertDatas[2] / normalizer);
                            break;
                        }
                    // Humidity and temperature both use the same factor and offset. The dew point
                    // is then computed from them with the Magnus formula.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_HUMIDITY_DEWPOINT_C:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_HUMIDITY_DEWPOINT_F:
                        {
                            dataBlock.setSize(2);
                            double factor = function_params[0];
                            double offset = function_params[1];

                            double humi = preConvertDatas[0] * factor + offset;
                            double temp = preConvertDatas[1] * factor + offset;

                            double a, b;
                            // Separate Magnus constants are used for temperatures at or above 0
                            // and below 0.
                            if (temp >= 0)
                            {
                                a = 243.12;
                                b = 17.62;
                            }
                            else
                            {
                                a = 272.62;
                                b = 22.46;
                            }
                            // humi is in percent, hence the division by 100. A humidity of 0 or
                            // less makes the logarithm negative infinity or NaN, and that carries
                            // into the dew point.
                            double zone = a * (Math.Log(humi / 100) + (b * temp) / (a + temp))
                                                            / (b - Math.Log(humi / 100) - (b * temp) / (a + temp));

                            // Only slot 1, the dew point, reflects the Fahrenheit conversion. Slot
                            // 0 holds the humidity.
                            if (SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_HUMIDITY_DEWPOINT_F == function_type)
                            {
                                temp = 32.0 + temp * 1.8;
                                zone = 32.0 + zone * 1.8;
                            }

                            dataBlock.setData(0, humi);
                            dataBlock.setData(1, zone);
                            break;
                        }
                    // Same dew-point calculation, but humidity and temperature each have their own
                    // factor and offset (p[0]/p[1] and p[2]/p[3]).
                    case SENSOR_CAL_FUNCS.CAL_FUNC_CTYPE_HUMIDITY_HDC1000_C:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_CTYPE_HUMIDITY_HDC1000_F:
                        {
                            dataBlock.setSize(2);
                            double humi_factor = function_params[0];
                            double humi_offset = function_params[1];
                            double temp_factor = function_params[2];
                            double temp_offset = function_params[3];
                            double humi = humi_factor * preConvertDatas[0] + humi_offset;
                            double temp = temp_factor * preConvertDatas[1] + temp_offset;


                            double a, b;
                            if (temp >= 0)
                            {
                                a = 243.12;
                                b = 17.62;
                            }
                            else
                            {
                                a = 272.62;
                                b = 22.46;
                            }
                            //이슬점 공식
                            double zone = a * (Math.Log(humi / 100) + (b * temp) / (a + temp))
                                                            / (b - Math.Log(humi / 100) - (b * temp) / (a + temp));

                            // Only the dew point is converted for the F type. Humidity stays in
                            // percent.
                            if (SENSOR_CAL_FUNCS.CAL_FUNC_CTYPE_HUMIDITY_HDC1000_F == function_type)
                            {
                                zone = 32.0 + zone * 1.8;
                            }

                            dataBlock.setData(0, humi);
                            dataBlock.setData(1, zone);
                            break;
                        }
                    // Four outputs: humidity and a temperature value passed through, the raw
                    // pressure input, and a pressure computed from the integer-truncated
                    // parameters below.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_WEATHER_C:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_WEATHER_F:
                        {
                            dataBlock.setSize(4);
                            double zoneHumi = 0;

                            // Each parameter is truncated to int. The eleventh parameter is read
                            // at index RETRY_COUNT_ON_MEASURE.
                            int wpc0 = (int)function_params[0];
                            int wpc1 = (int)function_params[1];
                            int wpc2 = (int)function_params[2];
                            int wpc3 = (int)function_params[3];
                            int wpc4 = (int)function_params[4];
                            int wpc5 = (int)function_params[5];
                            int wpc6 = (int)function_params[6];
                            int wpc7 = (int)function_params[7];
                            int wpc8 = (int)function_params[8];
                            int wpc9 = (int)function_params[9];
                            int wpc10 = (int)function_params[RETRY_COUNT_ON_MEASURE];

                            zoneHumi = preConvertDatas[0];
                            double t_adc = preConvertDatas[1];
                            double p_adc = preConvertDatas[2];
                            double pressureRaw = preConvertDatas[3];
                            // t is derived from t_adc and feeds only the b6 term of the pressure
                            // compensation. The temperature output uses t_adc itself.
                            double t = t_adc * 160 - 8;
                            double b6 = t - 4000;

                            double val1 = wpc7 * (b6 * (b6 / 4096)) / 2048;
                            double val2 = wpc1 * b6 / 2048;
                            double var2 = val1 + val2;
                            double b3 = (wpc0 * 4 + var2 + 2) / 4;

                            val1 = wpc2 * b6 / 8192;
                            val2 = wpc6 * (b6 * b6 / 4096) / 65536;
                            var2 = (val1 + val2 + 2) / 4;
                            var2 = var2 + 32768.0;
                            double b4 = wpc3 * var2 / 32768;

                            // b3 and b4 come from the compensation terms above. b7 scales the
                            // pressure reading's distance from b3.
                            double b7 = (p_adc - b3) * 50000;
                            double p;
                            // Both branches compute 2·b7/b4 in double arithmetic and differ only
                            // in the order of operations.
                            if (b7 > 2147483648.0)
                            {
                                p = b7 * 2 / b4;
                            }
                            else
                            {
                                p = b7 / b4 * 2;
                            }

                            // A second-order correction is added to p, and the result is then
                            // scaled by 0.01 into the pressure output.
                            val1 = p / 256 * (p / 256);
                            val1 = val1 * 3038 / 65536;
                            val2 = -7357 * p / 65536;
                            p = p + (val1 + val2 + 3791) / 16;
                            double pascal = p * 0.01;

                            // Only t_adc is converted to Fahrenheit here. The pressure values do
                            // not depend on this step.
                            if (SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_WEATHER_F == function_type)
                            {
                                t_adc = 1.8 * t_adc + 32;
                            }

                            // Output order is humidity, temperature, raw pressure input, computed
                            // pressure.
                            dataBlock.setData(0, zoneHumi);
                            dataBlock.setData(1, t_adc);
                            dataBlock.setData(2, pressureRaw);
                            dataBlock.setData(3, pascal);
                            break;
                        }
                    // Three outputs: compensated pressure, an altitude derived from the configured
                    // sea-level pressure, and temperature. The temperature unit is chosen by the
                    // third unit's selected range rather than by the function type.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_BAROMETER_C:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_BAROMETER_F:
                        {
                            dataBlock.setSize(3);
                            double cali_for_dig_T1 = function_params[0];
                            double cali_for_dig_T2 = function_params[1];
                            double cali_for_dig_T3 = function_params[2];
                            double cali_for_dig_P1 = function_params[3];
                            double cali_for_dig_P2 = function_params[4];
                            double cali_for_dig_P3 = function_params[5];
                            double cali_for_dig_P4 = function_params[6];
                            double cali_for_dig_P5 = function_params[7];
                            double cali_for_dig_P6 = function_params[8];
                            double cali_for_dig_P7 = function_params[9];
                            double cali_for_dig_P8 = function_params[RETRY_COUNT_ON_MEASURE];

                            // The configured sea-level pressure is the reference for the altitude.
                            // A value of 0 would divide by zero.
                            double sea_level_pressure = sensorValue.mBarometerSeaLevelPressure;

                            double var1, var2, var3, temperature, pressure;
                            double meter;
                            int oversampling = 0;

                            // Temperature and pressure readings are masked to 16 bits, and the
                            // extra pressure input to 8 bits.
                            long adc_temperature = (long)preConvertDatas[0];
                            adc_temperature &= 0xffff;

                            long adc_pressure = (long)preConvertDatas[1];
                            adc_pressure &= 0xffff;

                            long preferate_pressure = (long)preConvertDatas[2];
                            preferate_pressure &= 0xff;

                            // The 8-bit extra is appended below the 16-bit pressure and then
                            // shifted right by 8 − oversampling. With oversampling 0, 0x1234 and
                            // 0x56 give 0x123456 >> 8 = 0x1234.
                            adc_pressure = (((adc_pressure & 0xffff) << 8) | (preferate_pressure & 0xff));//shifter1

                            adc_pressure >>= (8 - oversampling);//shifter2

                            /////////////TEMPERATURE///////////
                            var1 = (adc_temperature - cali_for_dig_P3) * cali_for_dig_P2 / 32768.0;
                            // The temperature path uses the P2, P3, P7 and P8 parameters. b5 is
                            // shared with the pressure calculation below.
                            var2 = cali_for_dig_P7 * 2048.0 / (var1 + cali_for_dig_P8);
                            double b5 = var1 + var2;
                            double T = (b5 + 8.0) / 16.0;

                            /////////////PRESSURE///////////
                            double b6 = b5 - 4000.0;
                            // The pressure path uses T1, T2, T3, P1, P4 and P5 together with b6
                            // derived from b5.
                            var1 = cali_for_dig_P5 * (b6 * (b6 / 4096.0)) / 2048.0;
                            var2 = cali_for_dig_T2 * b6 / 2048.0;
                            var3 = var1 + var2;
                            // This goes through long, so the shift and the division by 4 truncate
                            // toward zero. For example, 4·T1 + var3 = 1001 gives (1001 + 2)/4 =
                            // 250.
                            double b3 = (((long)(cali_for_dig_T1 * 4.0 + var3) << oversampling) + 2L) / 4L;
                            var1 = cali_for_dig_T3 * b6 / 8192.0;
                            var2 = cali_for_dig_P4 * (b6 * b6 / 4096.0) / 65536.0;
                            var3 = (var1 + var2 + 2.0) / 4.0;
                            var3 += 32768.0;
                            double b4 = cali_for_dig_P1 * var3 / 32768.0;
                            // 50000 >> oversampling is 50000 while oversampling is 0.
                            double b7 = (adc_pressure - b3) * (50000 >> oversampling);

                            double p;
                            if (b7 > 2147483648.0)
                            {
                                p = b7 * 2 / b4;
                            }
                            else
                            {
                                p = b7 / b4 * 2;
                            }

                            var1 = (p / 256.0) * (p / 256.0);
                            var1 = var1 * 3038 / 65536;
                            var2 = -7357 * p / 65536;
                            p = p + (var1 + var2 + 3791) / 16;
                            pressure = p * 0.01;
                            temperature = T * 0.1;

                            // The altitude uses the standard barometric formula 44330·(1 −
                            // (p/p0)^0.190295). When pressure equals the sea-level value, the
                            // altitude is 0.
                            double atmospheric = ((double)pressure / sea_level_pressure);
                            meter = 44330.0 * (1.0 - Math.Pow((double)atmospheric, 0.190295));

                            // Range index 1 on unit 2 selects Fahrenheit. Any other index leaves
                            // the temperature in Celsius.
                            SensorUnitDInfo useUnit = sensorValue.getUnit(2);
                            if (useUnit.SelectedRangeIndex == 1)
                            {
                                temperature = 1.8 * temperature + 32;
                            }

                            // Output order is pressure, altitude in metres, temperature.
                            dataBlock.setData(0, pressure);
                            dataBlock.setData(1, meter);
                            dataBlock.setData(2, temperature);
                            break;
                        }
                    // Outside the RUNNING state, the sample is a zero with a zero time offset.
                    // While running, it is distance divided by elapsed time.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_PHOTOGATE_VELOCITY:
                        {
                            dataBlock.setSize(1);
                            if (this.mParent.mDeviceState == (DeviceState.RUNNING))
                            {
                                // In mode 0, the validity flag flips on every call, so every other
                                // sample is discarded. A discarded sample releases the block with
                                // decrRef and returns false.
                                if (sensorValue.mPhotogateOpt_Velocity_Mode == 0)
                                {
                                    sensorValue.mPhotogateOpt_Velocity_User_IsValidThisData = !sensorValue.mPhotogateOpt_Velocity_User_IsValidThisData;
                                    if (!sensorValue.mPhotogateOpt_Velocity_User_IsValidThisData)
                                    {
                                        dataBlock.decrRef();
                                        return false;
                                    }
                                }
                                // The raw value is divided by 10^7 to get seconds. A raw value of
                                // 0 yields velocity 0 instead of dividing by zero.
                                double velocsec = preConvertDatas[0] / 10000000.0;
                                double value = (velocsec == 0) ? 0
                                        : (sensorValue.mPhotogateOpt_Velocity_Distance / velocsec);
                                dataBlock.setData(0, value);
                                // DateTime ticks are 100 ns, so dividing by 10000 gives
                                // milliseconds and dividing by 1000 gives seconds since
                                // mMeasureStartTime.
                                long t = (DateTime.Now.Ticks - this.mMeasureStartTime.Ticks) / 10000;
                                dataBlock.setDataOffset(t / 1000.0);
                            }
                            else
                            {
                                dataBlock.setData(0, 0);
                                dataBlock.setDataOffset(0f);
                            }
                            break;
                        }
                    // Same toggle and timing as the analog photogate, but the raw time is divided
                    // by SEC_TO_US instead of 10^7.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_DIGITAL_PHOTOGATE_VELOCITY:
                        {
                            if (this.mParent.mDeviceState == (DeviceState.RUNNING))
                            {
                                if (sensorValue.mPhotogateOpt_Velocity_Mode == 0)
                                {
                                    sensorValue.mPhotogateOpt_Velocity_User_IsValidThisData = !sensorValue.mPhotogateOpt_Velocity_User_IsValidThisData;
                                    // 0.0001초 유효 or 0.0001초 무효를 번갈아 수행함. ( 0.0002초 주기 의미 )
                                    if (!sensorValue.mPhotogateOpt_Velocity_User_IsValidThisData)
                                    {
                                        dataBlock.decrRef();
                                        return false;
                                    }
                                }
                                // setSize comes after the skip check here, so a discarded sample
                                // returns without resizing the block.
                                dataBlock.setSize(1);
                                double velocmsec = preConvertDatas[0] / SEC_TO_US;
                                double value = (velocmsec == 0) ? 0
                                        : (sensorValue.mPhotogateOpt_Velocity_Distance / velocmsec);
                                dataBlock.setData(0, value);
                                long t = (DateTime.Now.Ticks - this.mMeasureStartTime.Ticks) / 10000; ;
                                dataBlock.setDataOffset(t / 1000.0);
                            }
                            else
                            {
                                dataBlock.setSize(1);
                                dataBlock.setData(0, 0);
                                dataBlock.setDataOffset(0f);
                            }
                            break;
                        }
                    // Each call while RUNNING counts one drop. The output is the running count
                    // times the per-drop volume. The counter is never reset in this method.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_PHOTOGATE_DROPCOUNT:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_DIGITAL_PHOTOGATE_DROPCOUNT:
                        {
                            if (this.mParent.mDeviceState == (DeviceState.RUNNING))
                            {
                                dataBlock.setSize(1);
                                sensorValue.mPhotogateDropCount = (sensorValue.mPhotogateDropCount + 1);
                                // Example: after the third call with a volume of 0.05, the output
                                // is 3 × 0.05 = 0.15.
                                double value = (sensorValue.mPhotogateDropCount * sensorValue.mPhotogateOpt_Drop_Volumn);
                                dataBlock.setData(0, value);
                                long t = (DateTime.Now.Ticks - this.mMeasureStartTime.Ticks) / 10000; ;
                                dataBlock.setDataOffset(t / 1000.0);
                            }
                            else
                            {
                                dataBlock.setSize(1);
                                dataBlock.setData(0, 0);
                                dataBlock.setDataOffset(0f);
                            }
                            break;
                        }
                    // Each axis is scaled by 0.1 and pushed into a per-channel averaging buffer.
                    // The averages are output along with a heading computed from them.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_GEOMEGNETIC_3110:
                        {
                            double MAXVAL_TO_RAW = 0.1; // RAW -> uT로 변환.
                            int channel = sensorValue.getChannel();
                            dataBlock.setSize(4);

                            // The buffers hold history across calls for each channel and axis.
                            // Every call adds one value per axis before the averages are read.
                            mGeoMagnetic_AvgBuffer[channel, 0].push_back(MAXVAL_TO_RAW * preConvertDatas[0]);
                            mGeoMagnetic_AvgBuffer[channel, 1].push_back(MAXVAL_TO_RAW * preConvertDatas[1]);
                            mGeoMagnetic_AvgBuffer[channel, 2].push_back(MAXVAL_TO_RAW * preConvertDatas[2]);

                            double avgX = mGeoMagnetic_AvgBuffer[channel, 0].Avg();
                            double avgY = mGeoMagnetic_AvgBuffer[channel, 1].Avg();
                            double avgZ = mGeoMagnetic_AvgBuffer[channel, 2].Avg();

                            dataBlock.setData(0, avgX);
                            dataBlock.setData(1, avgY);
                            dataBlock.setData(2, avgZ);

                            // 4번째 각도
                            double d = Math.Atan2(MAXVAL_TO_RAW * avgY, MAXVAL_TO_RAW * avgX) * 57.29577951308232 + 90;
                            // Both atan2 arguments share the same positive scale factor, so the
                            // angle is unaffected by it. Radians are converted to degrees and 90
                            // is added, and adding 360 and taking the modulo maps the result into
                            // [0, 360). For example, avgX = 0 and avgY = 1 give 90 + 90 = 180.
                            d = (d + 360) % 360;
                            dataBlock.setData(3, d);
                        }
                        break;
                    // Each axis is scaled and then shifted by a fixed per-axis offset. There is no
                    // averaging and no heading output.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_GEO_MAGNETIC_INNER:
                        {
                            double MAXVAL_TO_RAW = 0.000122;// RAW -> uT로 변환.
                            // A new offset array is allocated on every call.
                            double[] OFFSET_VALUES = new double[3] { -1.459, -1.770, 0.566 };
                            dataBlock.setSize(3);
                            dataBlock.setData(0, (MAXVAL_TO_RAW * preConvertDatas[0]) + OFFSET_VALUES[0]);
                            dataBlock.setData(1, (MAXVAL_TO_RAW * preConvertDatas[1]) + OFFSET_VALUES[1]);
                            dataBlock.setData(2, (MAXVAL_TO_RAW * preConvertDatas[2]) + OFFSET_VALUES[2]);
                            break;
                        }
                    // An unrecognised type is only logged. The block keeps whatever size and data
                    // it already had.
                    default:
                        Log.e("kbm", "CalibrationByFunctions unknown type=" + (int)function_type);
                        break;
                }

                // Every path that reaches this line reports the block as holding a sample to keep.
                return true;
            }

            /// <summary>
            /// Handles only sensor MBL_HGH_076. Any other sensor id leaves the block untouched.
            /// This path calls incrRef but does not append the block to sensorValue.mDatas.
            /// </summary>
            internal void __calibrationByCodeDefine(SensorDInfoImpl sensorValue, DataBlockPool.BlockImpl dataBlock, float interval_sec)
            {
                double[] preConvertDatas = mPreConvert_Datas;
                double[] function_params = sensorValue.getCalibFunc().FunctionParams;
                SENSOR_CAL_FUNCS function_type = sensorValue.getCalibFunc().ncalFunction;

                // Only sensor id selects behaviour here. interval_sec and the calibration function
                // are not used by the code shown.
                switch (sensorValue.getSensorId())
                {
                    case SENSOR_ID_CODE.MBL_HGH_076:
                        {
                            float M01 = 0.0001f;
                            float B01 = 0;
                            dataBlock.setSize(2);
                            double x = M01 * preConvertDatas[0] + B01;
                            dataBlock.setData(0, x);

                            // Slot 0 is the reading scaled by 0.0001. Slot 1 is the heart value
                            // from the channel's calculator, or 0 when that channel has no
                            // calculator.
                            FreeLinker.HeartRateCalcular hr = mHeartRateCalcular[sensorValue.getChannel()];
                            if (hr != null)
                            {
                                int heart = hr.push(x);
                                dataBlock.setData(1, heart);
                            }
                            else
                            {
                                dataBlock.setData(1, 0);
                            }
                            // The reference is taken after both slots are written, whether or not
                            // a calculator exists.
                            dataBlock.incrRef();
                        }
                        break;
                }
            }

            /// <summary>
            /// Returns the rate of change of a between calls. mPreAvgValue holds the previous
            /// value, with double.MaxValue meaning no previous value yet.
            /// </summary>
            internal double __calibrationByCodeDefine_Inner_HeartBeatSensor_Differential(double dt, double a)
            {
                // The first call stores a and returns 0, because there is no earlier value to
                // difference against.
                if (mPreAvgValue == double.MaxValue)
                {
                    mPreAvgValue = a;
                    return 0; // 최초일 경우 0
                }
                else
                {
                    // Example: a previous value of 2, a = 3 and dt = 0.5 give 2. A dt of 0 gives
                    // infinity or NaN.
                    double d = (a - mPreAvgValue) / dt;
                    mPreAvgValue = a;
                    return d;
                }
            }

        }
    }
}
