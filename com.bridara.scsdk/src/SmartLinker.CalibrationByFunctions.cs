/*
 * Turns a sensor's pre-converted raw values into calibrated outputs written into a pooled data
 * block. The formula is chosen by the sensor's calibration function type in
 * __calibrationByFunctions, or by sensor id in __calibrationByCodeDefine. Both methods read the
 * shared mPreConvert_Datas/mPreConvert_UnitCount buffer, so it must be filled before either is
 * called. Several cases keep per-channel state between calls: last valid GPS coordinates,
 * geomagnetic and heart-rate averaging buffers, photogate counters on the sensor object, and the
 * single mPreAvgValue used for differentiation. Each call therefore depends on earlier calls for
 * the same sensor.
 */
using System;
using com.bridara.common;
using com.bridara.scsdk;
using System.Runtime.CompilerServices;

namespace com.bridara.scsdk
{
    public partial class SmartLinker : SMBLDevice
    {
        // Calibration function code data
        protected partial class Region_Calibration
        {
            /// <summary>
            /// Writes calibrated values for one sample into dataBlock and sets its size. Some cases
            /// write one output per raw unit; others write a fixed count, such as 2, 3 or 4 values.
            /// It returns false only in photogate velocity general mode when a sample is dropped,
            /// and the block has already been released at that point. Every other path returns
            /// true, including an unknown type, where the block is left untouched.
            /// </summary>
            internal bool __calibrationByFunctions(SensorDInfoImpl sensorValue, DataBlockPool.BlockImpl dataBlock)
            {

                // size_src, not srcs.Length, bounds the loops, because the buffer can hold more
                // entries than are valid for this sample.
                double[] srcs = this.mPreConvert_Datas;
                int size_src = this.mPreConvert_UnitCount;

                // The layout of the parameter array depends on funcType. Each case reads a fixed
                // number of entries, so the array must hold at least that many for the chosen
                // type.
                double[] funcParams = sensorValue.getCalibFunc().FunctionParams;
                SENSOR_CAL_FUNCS funcType = sensorValue.getCalibFunc().ncalFunction;

                switch (funcType)
                {
                    // Always produces two outputs from srcs[0] and srcs[1], whatever size_src is.
                    // Raw integers are scaled by one millionth, so for example 37123456 becomes
                    // 37.123456.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_GPS_ADUST:
                        {
                            // The channel indexes the per-channel last-valid arrays, so each GPS
                            // channel keeps its own fallback coordinates.
                            int channel = sensorValue.getChannel();
                            dataBlock.setSize(2);  // latitude, longitude 

                            // filter
                            int location_latitude = (int)srcs[0];
                            // Both values are truncated to int before filtering, so the filter
                            // list is compared with whole numbers only.
                            int location_longitude = (int)srcs[1];
                            // A latitude found in GPS_FILTER_VALUE is replaced by the last stored
                            // latitude for this channel. Any other value becomes the new stored
                            // value.
                            if (ArrayUtil.contains(GPS_FILTER_VALUE, location_latitude))
                            {
                                location_latitude = this.mValid_Last_GPS_latitude[channel];
                            }
                            else
                            {
                                this.mValid_Last_GPS_latitude[channel] = location_latitude;
                            }
                            // Latitude is filtered first so that this equality test sees the
                            // corrected latitude. A longitude that is filtered, or that equals the
                            // latitude, falls back to the stored longitude.
                            if (ArrayUtil.contains(GPS_FILTER_VALUE, location_longitude) || location_latitude == location_longitude)
                            {
                                location_longitude = this.mValid_Last_GPS_longitude[channel];
                            }
                            else
                            {
                                this.mValid_Last_GPS_longitude[channel] = location_longitude;
                            }

                            // data suffle
                            dataBlock.setData(0, location_latitude * 0.000001);
                            dataBlock.setData(1, location_longitude * 0.000001);
                            break;
                        }
                    // Power law y = a·x^b over every raw unit. For example, a=2, b=0.5 and x=16
                    // give 2·4 = 8.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_POWER:
                        {
                            double a = funcParams[0];
                            double b = funcParams[1];

                            dataBlock.setSize(size_src);
                            for (int idx = 0; idx < size_src; ++idx)
                            {
                                dataBlock.setData(idx, a * System.Math.Pow(srcs[idx], b));
                            }
                            break;
                        }
                    // These types share a two-segment linear fit, result = x·a + b. Each sample
                    // picks a slope and offset by comparing it against a threshold. A
                    // type-specific scale factor or sign is then applied afterwards.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZFORCE_TYPEB_NEWTONS_TO_KGF:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZFORCE_TYPEB_NEWTONS_TO_KGF_INVERSE:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZFORCE_TYPEA_NEWTONS_TO_KGF:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZFORCE_TYPEA_NEWTONS_TO_KGF_INVERSE:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZMDB_POSITIVE_NEGARTIVE_DIGITAL:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZMDB_POSITIVE_NEGARTIVE_DIGITAL_INVERSE:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZCURRENT_A_TO_MA:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZCURRENT_V_TO_MV:
                        {
                            // The interval is multiplied by SEC_TO_US and truncated to int. Only
                            // the resulting number's comparison with 1000 is used below.
                            int measureTimeMs = (int)(mParent.mMeasureIntervalSec * SEC_TO_US);
                            // A second parameter set (indexes 5 to 9) replaces the first (indexes
                            // 0 to 4). This happens only when the computed interval is below 1000
                            // and the sensor has mIsAnalogZmd set.
                            bool isAvrFunc = measureTimeMs < 1000 && sensorValue.mIsAnalogZmd;

                            // Layout per set: threshold, then slope/offset for samples at or above
                            // it, then slope/offset for samples below it. For example, with target
                            // 100 a sample of 150 uses entries 1 and 2, or 6 and 7 in the second
                            // set.
                            double target = (isAvrFunc ? funcParams[5] : funcParams[0]);
                            double a;
                            double b;

                            dataBlock.setSize(size_src);
                            for (int idx = 0; idx < size_src; ++idx)
                            {
                                if (target <= srcs[idx])
                                {
                                    a = (isAvrFunc ? funcParams[6] : funcParams[1]);
                                    b = (isAvrFunc ? funcParams[7] : funcParams[2]);
                                }
                                else
                                {
                                    a = (isAvrFunc ? funcParams[8] : funcParams[3]);
                                    b = (isAvrFunc ? funcParams[9] : funcParams[4]);
                                }
                                double result = srcs[idx] * a + b;
                                // Post-scaling by type: 0.10197 converts newtons to
                                // kilogram-force, the INVERSE variants also negate, and the
                                // current types multiply by 1000.
                                // CAL_FUNC_ZMDB_POSITIVE_NEGARTIVE_DIGITAL has no entry here, so
                                // its linear result is stored unchanged.
                                switch (funcType)
                                {
                                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZFORCE_TYPEB_NEWTONS_TO_KGF:
                                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZFORCE_TYPEA_NEWTONS_TO_KGF:
                                        result *= 0.10197;
                                        break;
                                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZMDB_POSITIVE_NEGARTIVE_DIGITAL_INVERSE:
                                        result *= -1;
                                        break;
                                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZFORCE_TYPEB_NEWTONS_TO_KGF_INVERSE:
                                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZFORCE_TYPEA_NEWTONS_TO_KGF_INVERSE:
                                        result *= -0.10197;
                                        break;
                                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZCURRENT_A_TO_MA:
                                    case SENSOR_CAL_FUNCS.CAL_FUNC_ZCURRENT_V_TO_MV:
                                        result *= 1000.0; break;
                                }
                                dataBlock.setData(idx, result);
                            }
                            break;
                        }
                    // Pure scaling with one parameter, y = x·a.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_1POINT:
                        {
                            double a = funcParams[0];
                            dataBlock.setSize(size_src);
                            for (int idx = 0; idx < size_src; ++idx)
                            {
                                dataBlock.setData(idx, srcs[idx] * a);
                            }
                            break;
                        }
                    // A single linear fit, x·a + b, followed by the same newton-to-kgf and sign
                    // post-scaling as the two-segment group. The plain 2POINT type is left
                    // unscaled.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_2POINT:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_2POINT_INVERSE:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_2POINT_NEWTONS_TO_KGF:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_2POINT_NEWTONS_TO_KGF_INVERSE:
                        {
                            double a = funcParams[0];
                            double b = funcParams[1];

                            dataBlock.setSize(size_src);
                            for (int idx = 0; idx < size_src; ++idx)
                            {
                                double result = srcs[idx] * a + b;
                                switch (funcType)
                                {
                                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_2POINT_NEWTONS_TO_KGF:
                                        result *= 0.10197;
                                        break;
                                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_2POINT_INVERSE:
                                        result *= -1;
                                        break;
                                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_2POINT_NEWTONS_TO_KGF_INVERSE:
                                        result *= -0.10197;
                                        break;
                                }
                                dataBlock.setData(idx, result);
                            }
                            break;
                        }
                    // Piecewise linear with a breakpoint at e. Samples at or below e use (x−f)·a +
                    // b, and samples above use (x−e)·c + d. For example, with e=10 a sample of
                    // exactly 10 takes the first branch.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_3POINT:
                        {
                            double a = funcParams[0];
                            double b = funcParams[1];
                            double c = funcParams[2];
                            double d = funcParams[3];
                            double e = funcParams[4];
                            double f = funcParams[5];

                            dataBlock.setSize(size_src);
                            for (int idx = 0; idx < size_src; ++idx)
                            {
                                if (srcs[idx] <= e)
                                {
                                    dataBlock.setData(idx, (srcs[idx] - f) * a + b);
                                }
                                else
                                {
                                    dataBlock.setData(idx, (srcs[idx] - e) * c + d);
                                }
                            }
                            break;
                        }
                    // Two calibrations run in sequence. The first entry of mCalibrationFuncList is
                    // applied first, then the currently selected function's parameters. For
                    // example, cal1=2, cal2=1, userCal1=0.5 and userCal2=0 turn x=3 into 7 and
                    // then into 3.5.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_2POINT_FOR_PRESSURE:
                        {
                            double[] calFunc = sensorValue.mCalibrationFuncList[0].FunctionParams;
                            // mProcessed_Datas serves as scratch space for the intermediate
                            // values. It is overwritten here and must hold at least size_src
                            // entries.
                            double[] result = this.mProcessed_Datas;
                            double cal1 = calFunc[0];
                            double cal2 = calFunc[1];

                            for (int idx = 0; idx < size_src; idx++)
                                result[idx] = srcs[idx] * cal1 + cal2;

                            dataBlock.setSize(size_src);
                            double userCal1 = funcParams[0];
                            double userCal2 = funcParams[1];
                            for (int idx = 0; idx < size_src; ++idx)
                            {
                                dataBlock.setData(idx, result[idx] * userCal1 + userCal2);
                            }

                            break;
                        }
                    // First-order polynomial, x·a + b, applied per unit with no post-scaling.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_POLYNOMIAL_1:
                        {
                            double a = funcParams[0];
                            double b = funcParams[1];

                            dataBlock.setSize(size_src);
                            for (int idx = 0; idx < size_src; ++idx)
                            {
                                double temp = srcs[idx] * a + b;
                                dataBlock.setData(idx, temp);
                            }
                            break;
                        }
                    // Second-order polynomial a·x² + b·x + c. For example, a=1, b=2, c=3 and x=2
                    // give 4 + 4 + 3 = 11.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_POLYNOMIAL_2:
                        {
                            double a = funcParams[0];
                            double b = funcParams[1];
                            double c = funcParams[2];

                            dataBlock.setSize(size_src);
                            for (int idx = 0; idx < size_src; ++idx)
                            {
                                dataBlock.setData(idx, (System.Math.Pow(srcs[idx], 2.0) * a) + (srcs[idx] * b) + c);
                            }
                            break;
                        }
                    // Always three outputs: the first three raw channels copied unchanged.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_COLOR_COUNT:
                        {
                            dataBlock.setSize(3);

                            dataBlock.setData(0, srcs[0]);
                            dataBlock.setData(1, srcs[1]);
                            dataBlock.setData(2, srcs[2]);
                        }
                        break;

                    // Normalizes the three channels by their sum so they add up to 1. For example,
                    // 10, 30 and 60 become 0.1, 0.3 and 0.6.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_COLOR_NORM:
                        double sum = 0;
                        sum = srcs[0] + srcs[1] + srcs[2];

                        // A zero or negative sum is replaced by 1 to avoid dividing by zero, so
                        // the raw values then pass through unchanged.
                        if (sum <= 0)
                            sum = 1;

                        dataBlock.setSize(3);
                        dataBlock.setData(0, srcs[0] / sum);
                        dataBlock.setData(1, srcs[1] / sum);
                        dataBlock.setData(2, srcs[2] / sum);
                        break;

                    // Each raw value packs two 16-bit fields. Their voltages are converted and
                    // combined into one temperature, then optionally converted to Fahrenheit or
                    // Kelvin.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_K_TEMPERATURE_C:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_K_TEMPERATURE_F:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_K_TEMPERATURE_K:
                        {
                            dataBlock.setSize(size_src);
                            for (int idx = 0; idx < size_src; ++idx)
                            {
                                // The double is truncated to long before bit extraction, so any
                                // fractional part of the raw value is lost.
                                long val = (long)srcs[idx];
                                // teF takes bits 16–23 as its high byte and bits 24–31 as its low
                                // byte, so the upper half is byte-swapped. For example, 0x12345678
                                // gives 0x3412. Casting to short makes results of 0x8000 and above
                                // negative.
                                short teF = (short)(((val >> 8) & 0xff00) | ((val >> 24) & 0xff));
                                // teL byte-swaps the lower half the same way. For example,
                                // 0x12345678 gives 0x7856.
                                short teL = (short)(((val << 8) & 0xff00) | ((val >> 8) & 0xff));

                                double Tkv;
                                double Tka;
                                // funcParams[0] is a threshold on teF. Values strictly above it
                                // use slope/offset 1–2 and the first cubic; all others use 3–4 and
                                // the second cubic.
                                if (funcParams[0] < teF)
                                {
                                    Tkv = teF * funcParams[1] + funcParams[2];
                                    Tka = 1.89834614441734e-11 * Math.Pow(Tkv, 3) - 5.13363722730916e-07 * Math.Pow(Tkv, 2) + 0.0586168600122345 * Tkv + 1.54459320274327;
                                }
                                else
                                {
                                    Tkv = teF * funcParams[3] + funcParams[4];
                                    Tka = 5.75490826804985e-09 * Math.Pow(Tkv, 3) + 1.02390664455193e-05 * Math.Pow(Tkv, 2) + 0.065836504505986 * Tkv + 0.0977660822638313;
                                }

                                // The second field passes through its own linear fit. It then
                                // feeds a logarithm scaled by entries 7 and 8, and that term is
                                // added to the first field's result.
                                double Tkb = teL * funcParams[5] + funcParams[6];
                                // Math.Log returns negative infinity for 0 and NaN for negative
                                // input, so a Tkb at or below zero makes the output non-finite.
                                double Tkc = funcParams[7] * Math.Log(Tkb) + funcParams[8];

                                double Tkf = Tka + Tkc;

                                if (funcType == SENSOR_CAL_FUNCS.CAL_FUNC_K_TEMPERATURE_F)
                                {
                                    Tkf = 32 + 1.8 * Tkf;
                                }
                                else if (funcType == SENSOR_CAL_FUNCS.CAL_FUNC_K_TEMPERATURE_K)
                                {
                                    Tkf = Tkf + 273.15;
                                }

                                dataBlock.setData(idx, Tkf);
                            }
                            break;
                        }
                    // Decodes a packed fixed-point reading with one sixteenth of a degree per
                    // step. For example, 0x0190 yields 16 + 144/16 = 25.0.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_SMARTTEMPERATURE_C:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_SMARTTEMPERATURE_F:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_SMARTTEMPERATURE_K:
                        {
                            dataBlock.setSize(size_src);
                            for (int idx = 0; idx < size_src; ++idx)
                            {
                                int val = (int)srcs[idx];
                                // Moves bits 8–11 into positions 4–7 to form the integer part.
                                // Bits 4–7 are also counted inside low/16 below.
                                int high = (val >> 4) & 0xf0;
                                int low = val & 0xff;
                                double lowF = low / 16.0;

                                double result;
                                // Bit 12 marks a negative reading, and 256 is subtracted. For
                                // example, 0x1FF0 gives 240 + 15 − 256 = −1.0.
                                if ((val & 0x1000) == 0x1000)
                                {
                                    result = (high + lowF - 256);
                                }
                                else
                                {
                                    result = (high + lowF);
                                }
                                if (funcType == SENSOR_CAL_FUNCS.CAL_FUNC_SMARTTEMPERATURE_F)
                                {
                                    result = 32 + 1.8 * result;
                                }
                                else if (funcType == SENSOR_CAL_FUNCS.CAL_FUNC_SMARTTEMPERATURE_K)
                                {
                                    result = result + 273.15;
                                }

                                dataBlock.setData(idx, result);
                            }
                            break;
                        }

                    // Always three outputs: pressure, altitude and temperature. They are computed
                    // from a temperature word, a pressure word and an extra low byte, using eleven
                    // stored coefficients.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_BAROMETER_C:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_BAROMETER_F:
                        {
                            dataBlock.setSize(3);

                            double UT_slope = funcParams[0];
                            double UT_intercept = funcParams[1];
                            double PRESstore_1 = funcParams[2];
                            double PRESstore_2 = funcParams[3];
                            double PRESstore_3 = funcParams[4];
                            double PRESstore_4 = funcParams[5];
                            double PRESstore_5 = funcParams[6];
                            double PRESstore_6 = funcParams[7];
                            double PRESstore_7 = funcParams[8];
                            double PRESstore_8 = funcParams[9];
                            double PRESstore_9 = funcParams[10];

                            // Altitude below divides the scaled pressure by this value. It must
                            // therefore be in the same unit as the pressure after the 0.01 factor,
                            // and it must not be zero.
                            double a = sensorValue.mBarometerSeaLevelPressure;

                            // Held at 0, so every shift by round_mode has no effect and the 50000
                            // factor below stays unshifted.
                            int round_mode = 0;

                            long UT = (long)srcs[0];
                            // Masks keep only 16 bits of the two words and 8 bits of the extra
                            // byte. Larger raw values wrap.
                            UT = UT & 0xffffL;
                            long UP = (long)srcs[1];
                            UP = UP & 0xffffL;
                            long XLSB = (long)srcs[2];
                            XLSB = XLSB & 0xffL;

                            // The 24-bit combination is shifted right by 8 − round_mode. With
                            // round_mode 0, the low byte drops out again. For example, UP 0x1234
                            // with XLSB 0x56 gives 0x123456 >> 8 = 0x1234.
                            UP = ((UP & 0xffff) << 8 | XLSB & 0xff) >> (8 - round_mode);

                            // The temperature compensation steps use floating-point division
                            // rather than integer shifts, so intermediate values keep their
                            // fractions. Only B3 is truncated, through its long cast.
                            double X1 = (UT - PRESstore_4) * PRESstore_3 / 32768;
                            double X2 = PRESstore_8 * 2048 / (X1 + PRESstore_9);
                            double B5 = X1 + X2;
                            double temp = (B5 + 8) / 16;
                            double B6 = B5 - 4000;
                            X1 = PRESstore_6 * (B6 * (B6 / 4096)) / 2048;
                            X2 = UT_intercept * B6 / 2048;
                            double X3 = X1 + X2;
                            // The sum is cast to long before the shift, which drops its fractional
                            // part before adding 2 and dividing by 4.
                            double B3 = (((long)(UT_slope * 4 + X3) << round_mode) + 2) / 4;
                            X1 = PRESstore_1 * B6 / 8192;
                            X2 = PRESstore_5 * (B6 * B6 / 4096) / 65536;
                            X3 = ((X1 + X2 + 2) / 4);
                            X3 += 32768;
                            double B4 = PRESstore_2 * X3 / 32768;
                            double B7 = (UP - B3) * (50000 >> round_mode);
                            double p;
                            // Both branches compute 2·B7/B4. They differ only in the order of the
                            // floating-point operations.
                            if (B7 > 2147483648.0)
                            {
                                p = (B7 * 2 / B4);
                            }
                            else
                            {
                                p = (B7 / B4) * 2;
                            }
                            X1 = p / 256 * (p / 256);
                            X1 = X1 * 3038 / 65536;
                            X2 = p * -7357 / 65536;
                            p = p + (X1 + X2 + 3791) / 16.0;
                            // The 0.01 factor scales the compensated pressure to the output unit,
                            // and the next step applies a tenth to the temperature.
                            p *= 0.01;

                            temp *= 0.1;

                            double altitude2 = (p / a);
                            // Standard barometric altitude formula, 44330·(1 − (p/p0)^0.190295).
                            // When p equals the sea-level value, the altitude is 0.
                            double altitude = 44330.0 * (1 - (Math.Pow(altitude2, 0.190295)));
                            // The Fahrenheit conversion depends on the selected range of unit 2,
                            // not on whether funcType is the C or F variant.
                            SensorUnitDInfo unit = sensorValue.getUnit(2);
                            if (unit.SelectedRangeIndex == 1)
                                temp = temp * 1.8 + 32;

                            dataBlock.setData(0, p);
                            dataBlock.setData(1, altitude);
                            dataBlock.setData(2, temp);
                        }
                        break;
                    // Two outputs: the value computed from srcs[0] and a dew point. Both raw
                    // channels use the same slope and intercept.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_HUMIDITY_DEWPOINT_C:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_HUMIDITY_DEWPOINT_F:
                        {
                            dataBlock.setSize(2);
                            double UT_slope = funcParams[0];
                            double UT_intercept = funcParams[1];
                            double temp = (srcs[0] * UT_slope + UT_intercept);
                            double humi = (srcs[1] * UT_slope + UT_intercept);
                            double short_temp = 0;
                            double em = 0;
                            // Magnus constants are chosen by the sign of the value computed from
                            // srcs[1]. Zero or above uses 243.12/17.62, and below zero uses
                            // 272.62/22.46.
                            if (humi >= 0)
                            {
                                short_temp = 243.12;
                                em = 17.62;
                            }
                            else
                            {
                                short_temp = 272.62;
                                em = 22.46;
                            }
                            // Magnus dew point. The srcs[0]-derived value enters the ln(x/100)
                            // term, and the srcs[1]-derived value enters the linear term. A value
                            // of zero or less for the log term yields negative infinity or NaN.
                            double dp_temp = (short_temp * (Math.Log(temp / 100) + (em * humi) / (short_temp + humi))) / (em - Math.Log(temp / 100) - (em * humi) / (short_temp + humi));
                            // Only dp_temp reaches the block converted. The converted humi is not
                            // written out, and output 0 stays in the unconverted scale.
                            if (SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_HUMIDITY_DEWPOINT_F == funcType)
                            {
                                humi = humi * 1.8 + 32;
                                dp_temp = dp_temp * 1.8 + 32;
                            }

                            dataBlock.setData(0, temp);
                            dataBlock.setData(1, dp_temp);
                        }
                        break;
                    // Same dew-point computation as the K-type case, except each raw channel has
                    // its own slope and intercept (entries 0–1 and 2–3).
                    case SENSOR_CAL_FUNCS.CAL_FUNC_CTYPE_HUMIDITY_HDC1000_C:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_CTYPE_HUMIDITY_HDC1000_F:
                        {
                            dataBlock.setSize(2);

                            double u_t_slope = funcParams[0];
                            double u_t_intercept = funcParams[1];
                            double u_t_slope2 = funcParams[2];
                            double u_t_intercept2 = funcParams[3];

                            double temp = (srcs[0] * u_t_slope + u_t_intercept);
                            double humi = (srcs[1] * u_t_slope2 + u_t_intercept2);

                            double short_temp = 0;
                            double em = 0;
                            if (humi >= 0)
                            {
                                short_temp = 243.12;
                                em = 17.62;
                            }
                            else
                            {
                                short_temp = 272.62;
                                em = 22.46;
                            }
                            double dp_temp = (short_temp * (Math.Log(temp / 100) + (em * humi) / (short_temp + humi))) / (em - Math.Log(temp / 100) - (em * humi) / (short_temp + humi));

                            if (SENSOR_CAL_FUNCS.CAL_FUNC_CTYPE_HUMIDITY_HDC1000_F == funcType)
                            {
                                dp_temp = dp_temp * 1.8 + 32;
                            }

                            dataBlock.setData(0, temp);
                            dataBlock.setData(1, dp_temp);
                            break;
                        }
                    // Four outputs: srcs[0], srcs[1] (converted to Fahrenheit for the F variant),
                    // srcs[3], and a pressure compensated from srcs[2]. The output order differs
                    // from the input order.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_WEATHER_C:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_WEATHER_F:
                        {
                            dataBlock.setSize(4);
                            double humiP = 0;
                            // These coefficients are cast to int, so any fractional parts in the
                            // stored parameters are discarded.
                            int PaSche_OFFSETp = (int)funcParams[0];
                            int PaSche_SENSp = (int)funcParams[1];
                            int PaSche_OFFSETh = (int)funcParams[2];
                            int PaSche_SENSh = (int)funcParams[3];
                            double T1 = funcParams[4];
                            double T2 = funcParams[5];
                            int C1 = (int)funcParams[6];
                            int C2 = (int)funcParams[7];
                            double C3 = funcParams[8];
                            double C4 = funcParams[9];
                            double C5 = funcParams[10];
                            humiP = srcs[0];
                            double humiT = srcs[1];
                            double pressureRaw = srcs[2];
                            double humidity = srcs[3];

                            // The srcs[1] reading is mapped to a B5-style value and offset by
                            // 4000. This mirrors the barometer case's B5 and B6 steps.
                            double T4 = humiT * 160 - 8;
                            double T3 = (T4 - 4000);

                            double a = (C2 * (T3 * (T3 / 4096))) / 2048;
                            double b = (PaSche_SENSp * T3) / 2048;
                            double c = a + b;

                            // num6 plays the role of B3 in the barometer case. Here it is not
                            // truncated to long.
                            double num6 = ((PaSche_OFFSETp * 4) + c + 2) / 4;
                            a = (PaSche_OFFSETh * T3) / 8192;
                            b = (C1 * (T3 * T3 / 4096)) / 65536;
                            c = (a + b + 2) / 4;
                            c += 32768;
                            b = (PaSche_SENSh * c) / 32768;

                            // Pressure is computed from srcs[2] against num6. Unlike the barometer
                            // case, srcs[2] is not masked or combined with a low byte.
                            double num3 = (pressureRaw - num6) * 50000;

                            double num4 = (num3 > 2147483648) ? ((num3 * 2) / b) : ((num3 / b) * 2);
                            a = (num4 / 256) * (num4 / 256);
                            a = a * 3038 / 65536;
                            c = -7357 * num4 / 65536;
                            num4 += (a + c + 3791) / 16;

                            double Ptemp = (num4 * (0.01));
                            // The Fahrenheit conversion happens after the pressure compensation,
                            // so the compensation always uses the unconverted srcs[1].
                            if (SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_WEATHER_F == funcType)
                            {
                                humiT = humiT * 1.8 + 32;
                            }

                            dataBlock.setData(0, humiP);
                            dataBlock.setData(1, humiT);
                            dataBlock.setData(2, humidity);
                            dataBlock.setData(3, Ptemp);
                            break;
                        }

                    // Emits one value: accumulated drop count times drop volume. The x offset is
                    // the seconds elapsed since measurement start.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_DIGITAL_PHOTOGATE_DROPCOUNT:
                        {
                            // While the device is not running, a zero value and zero offset are
                            // written and the drop counter is not advanced.
                            if (mParent.mDeviceState != DeviceState.RUNNING)
                            {
                                dataBlock.setSize(1);
                                dataBlock.setData(0, 0);
                                dataBlock.setDataOffset(0);
                                break;
                            }

                            dataBlock.setSize(1);
                            // The counter advances once per call, so each call is treated as one
                            // drop. For example, the 5th call with volume 0.05 outputs 0.25.
                            sensorValue.mPhotogateDropCount++;

                            double distanceDropCnt = sensorValue.mPhotogateDropCount * sensorValue.mPhotogateOpt_Drop_Volumn;
                            dataBlock.setData(0, distanceDropCnt);

                            // Cal x data offset
                            long diffMs = ((DateTime.Now.Ticks - this.mMeasureStartTime.Ticks) / TimeSpan.TicksPerMillisecond);
                            // Elapsed milliseconds are truncated before dividing. For example,
                            // 2345 ms becomes an offset of 2.345.
                            dataBlock.setDataOffset(diffMs / 1000.0);
                            break;
                        }


                    // Emits one velocity: the configured distance divided by the gate time from
                    // srcs[0]. The x offset is the elapsed seconds since measurement start.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_DIGITAL_PHOTOGATE_VELOCITY:
                        {
                            if (mParent.mDeviceState != DeviceState.RUNNING)
                            {
                                dataBlock.setSize(1);
                                dataBlock.setData(0, 0);
                                dataBlock.setDataOffset(0);
                                break;
                            }

                            // In general mode the flag flips on each call, so every other sample
                            // is discarded. Which sample of a pair is kept depends on the flag's
                            // starting value.
                            if (sensorValue.mPhotogateOpt_Velocity_Mode == SMBLPhotogateMode.K_TYPE_PHOTOGATE_MODE_GENERAL)
                            {
                                sensorValue.mPhotogateOpt_Velocity_User_IsValidThisData = !sensorValue.mPhotogateOpt_Velocity_User_IsValidThisData;
                                if (!sensorValue.mPhotogateOpt_Velocity_User_IsValidThisData)
                                {
                                    // The block's reference is released before returning false, so
                                    // the caller must not use or release this block again.
                                    dataBlock.decrRef();
                                    return false;
                                }
                            }

                            dataBlock.setSize(1);
                            double tmdMs = srcs[0] / SEC_TO_US;
                            // A zero gate time yields a velocity of 0 instead of a division by
                            // zero.
                            double velocity = (tmdMs == 0) ? 0 : sensorValue.mPhotogateOpt_Velocity_Distance / tmdMs;

                            dataBlock.setData(0, velocity);

                            // Cal x data offset
                            long diffMs = ((DateTime.Now.Ticks - this.mMeasureStartTime.Ticks) / TimeSpan.TicksPerMillisecond);
                            dataBlock.setDataOffset(diffMs / 1000.0);
                            break;
                        }

                    // Eight 45-degree segments, each with its own slope and offset at entries 2k
                    // and 2k+1. The parameter array therefore needs 16 entries.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_WIND_VANE:
                        {
                            dataBlock.setSize(size_src);
                            for (int i = 0; i < size_src; i++)
                            {
                                double stVal = srcs[i];
                                // Negative angles clamp to 0. Angles of 360 or more wrap through
                                // int modulo, which drops the fraction, so 370.5 becomes 10.
                                if (stVal < 0)
                                {
                                    stVal = 0;
                                }
                                else if (360 <= stVal)
                                {
                                    stVal = (int)stVal % 360;
                                }

                                // The segment index is the angle divided by 45, truncated. For
                                // example, 100 gives index 2 and the result params[4]·100 +
                                // params[5].
                                int funcIndex = (int)(stVal / 45);
                                dataBlock.setData(i, funcParams[funcIndex * 2] * stVal + funcParams[funcIndex * 2 + 1]);
                            }
                            break;
                        }
                    // Seven segments of three entries each (threshold, slope, offset), so the
                    // parameter array needs 21 entries. Negative speeds clamp to 0.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_WIND_SPEED:
                        {
                            dataBlock.setSize(size_src);
                            for (int i = 0; i < size_src; i++)
                            {
                                double stVal = srcs[i];
                                if (stVal < 0)
                                {
                                    stVal = 0;
                                }
                                int funcIndex = 0;

                                // Searches from the highest segment down and takes the first whose
                                // threshold is at or below the value. If none matches, segment 0
                                // is used. For example, with thresholds 0 and 2 and higher, a
                                // value of 3 selects segment 1.
                                for (int j = 6; 0 <= j; j--)
                                {
                                    if (funcParams[(j * 3)] <= stVal)
                                    {
                                        funcIndex = j;
                                        break;
                                    }
                                }
                                dataBlock.setData(i, funcParams[funcIndex * 3 + 1] * stVal + funcParams[funcIndex * 3 + 2]);
                            }
                            break;
                        }
                    // Three outputs. srcs[0] passes through a cubic clamped to the range 0 to 1,
                    // and srcs[1] and srcs[2] pass through unchanged.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_SOIL_MOISTURE_PVWC:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_SOIL_MOISTURE_VWC:
                        {
                            dataBlock.setSize(3);

                            double cal_value_1 = funcParams[0];
                            double cal_value_2 = funcParams[1];
                            double cal_value_3 = funcParams[2];
                            double cal_value_4 = funcParams[3];

                            double temp = srcs[0];
                            double converted_temp
                                    = cal_value_1 * Math.Pow(temp, 3)
                                    + cal_value_2 * Math.Pow(temp, 2)
                                    + cal_value_3 * temp + cal_value_4;

                            // The clamp bounds the fraction. For example, a cubic result of 1.2
                            // becomes 1 and −0.1 becomes 0.
                            converted_temp = (converted_temp <= 0) ? 0 : converted_temp;
                            converted_temp = (1 <= converted_temp) ? 1 : converted_temp;

                            // The percentage variant scales the clamped fraction by 100, so 0.35
                            // becomes 35.
                            if (funcType == SENSOR_CAL_FUNCS.CAL_FUNC_SOIL_MOISTURE_PVWC)
                            {
                                converted_temp *= 100;
                            }

                            dataBlock.setData(0, converted_temp);
                            dataBlock.setData(1, srcs[1]);
                            dataBlock.setData(2, srcs[2]);
                            break;
                        }

                    // Three axes, each scaled by one fixed factor plus a fixed per-axis offset.
                    // The stored function parameters are not used.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_GEO_MAGNETIC_INNER:

                        double inner_24_cal_value = 0.000122;
                        double[] inner_24_base_val = { -1.459, -1.7700, 0.5660 };

                        dataBlock.setSize(3);
                        dataBlock.setData(0, inner_24_cal_value * srcs[0] + inner_24_base_val[0]);
                        dataBlock.setData(1, inner_24_cal_value * srcs[1] + inner_24_base_val[1]);
                        dataBlock.setData(2, inner_24_cal_value * srcs[2] + inner_24_base_val[2]);
                        break;

                    // Each axis is scaled by 0.1 and pushed into a per-channel, per-axis averaging
                    // buffer. The outputs are the buffer averages plus an azimuth, so values
                    // smooth over successive calls.
                    case SENSOR_CAL_FUNCS.CAL_FUNC_GEOMEGNETIC_3110:
                    {
                        int channel = sensorValue.getChannel();
                        double cal_value = 0.1d;

                        dataBlock.setSize(4);
                        mGeoMagnetic_AvgBuffer[channel, 0].push_back(cal_value * srcs[0]);
                        mGeoMagnetic_AvgBuffer[channel, 1].push_back(cal_value * srcs[1]);
                        mGeoMagnetic_AvgBuffer[channel, 2].push_back(cal_value * srcs[2]);

                        double x = mGeoMagnetic_AvgBuffer[channel, 0].Avg();
                        double y = mGeoMagnetic_AvgBuffer[channel, 1].Avg();
                        double z = mGeoMagnetic_AvgBuffer[channel, 2].Avg();

                        dataBlock.setData(0, x);
                        dataBlock.setData(1, y);
                        dataBlock.setData(2, z);

                        // The 0.1 factor multiplies both atan2 arguments and cancels out. For
                        // example, x=10, y=0 gives 0 + 90 = 90, and x=0, y=10 gives 180.
                        double azimuth = Math.Atan2((cal_value * y), (cal_value * x)) * (180.0 / Math.PI) + 90;
                        // atan2 yields (−180, 180], so adding 90 gives (−90, 270]. Adding 360 and
                        // taking the remainder maps that onto [0, 360); for example, −90 becomes
                        // 0.
                        azimuth = (azimuth + 360) % 360;

                        dataBlock.setData(3, azimuth);
                    } break;
                    // An unknown type only logs. The block's size and data are left as they were,
                    // and the method still returns true.
                    default:
                        {
                            Log.e("kbm", "CalibrationByFunctions unknown type=" + (int)funcType);
                            break;
                        }
                }
                return true;
            }


            /// <summary>
            /// Sensor-specific conversions selected by sensor id rather than by function type.
            /// interval_sec is the sample period used for differentiation and timing in the
            /// heart-rate path. The rain gauge and ECG ids leave the block untouched.
            /// </summary>
            internal void __calibrationByCodeDefine(SensorDInfoImpl sensorValue, DataBlockPool.BlockImpl dataBlock, float interval_sec)
            {

                double[] srcs = this.mPreConvert_Datas;
                int size_src = this.mPreConvert_UnitCount;

                double[] funcParams = sensorValue.getCalibFunc().FunctionParams;
                SENSOR_CAL_FUNCS funcType = sensorValue.getCalibFunc().ncalFunction;

                switch (sensorValue.getSensorId())
                {

                    case SENSOR_ID_CODE.SMBL_KTYPE_WHEATHER_RAINGAUGE:
                        {
                            for (int i = 0; i < size_src; ++i)
                            {
                            }
                        }
                        break;

                    // Two outputs: the held heart rate at index 1 is recomputed about every 0.25
                    // s, and index 0 receives the smoothed rate of change.
                    case SENSOR_ID_CODE.SMBL_HERTRATE_INNER:
                        {
                            dataBlock.setSize(2);

                            double avg;
                            int c = sensorValue.getChannel();
                            // Raw samples are first averaged per channel. The average is then
                            // differentiated and averaged again, which smooths the signal before
                            // beat detection.
                            mHeartRateSensorCache_inner_avg[c].push_back(srcs[0]);
                            avg = mHeartRateSensorCache_inner_avg[c].Avg();
                            // The differentiator keeps one shared previous value, mPreAvgValue,
                            // not one per channel. Channels processed alternately therefore
                            // differentiate against each other's averages.
                            mHeartRateSensorCache_inner_avg2[c].push_back(__calibrationByCodeDefine_Inner_HeartBeatSensor_Differential(interval_sec, avg));
                            avg = mHeartRateSensorCache_inner_avg2[c].Avg();
                            this.mHeartRateSensorCache_run_time[c] += interval_sec;

                            // The value is suppressed to 0 until the differential cache holds
                            // about one second of samples. For example, with interval_sec 0.01
                            // that means 100 entries.
                            if (mHeartRateSensorCache_inner_differential[c].size() < 1f / interval_sec)
                            {
                                // 1초 이전에는 계산할 수 없음
                                avg = 0;
                            }


                            // The possibly zeroed value is still pushed, so the cache grows even
                            // while output is suppressed.
                            mHeartRateSensorCache_inner_differential[c].push_back(avg);     // 증감폭 변화 Cache
                            dataBlock.setData(1, avg);

                            // run_time accumulates interval_sec and resets after each update. The
                            // heart rate is therefore recomputed at most about four times per
                            // second and held in between.
                            if (mHeartRateSensorCache_run_time[c] > 0.25f)
                            { // 4Hz.
                                mLastHeartRateValue[c] = __calibrationByCodeDefine_Inner_HeartBeatSensor(mHeartRateSensorCache_inner_differential[c], mHeartRateSensorCache_inner_avg_bpm[c], interval_sec);
                                mHeartRateSensorCache_run_time[c] = 0.0f;
                            }

                            dataBlock.setData(0, mLastHeartRateValue[c]);
                        }
                        break;

                    case SENSOR_ID_CODE.SMBL_KTYPE_SOUNDLEVEL:
                        dataBlock.setSize(1);
                        // Sound level is the raw value divided by 10. For example, 653 becomes
                        // 65.3.
                        dataBlock.setData(0, srcs[0] / 10);
                        break;

                    case SENSOR_ID_CODE.SMBL_KTYPE_ECG:
                        break;
                }
            }
            /// <summary>
            /// Finite-difference derivative of successive averages. Double.MaxValue marks that no
            /// previous average exists, so the first call stores a and returns 0. Later calls
            /// return (a − previous)/dt; for example, 10 then 12 with dt 0.02 gives 100. A dt of
            /// zero gives an infinite or NaN result.
            /// </summary>
            internal double __calibrationByCodeDefine_Inner_HeartBeatSensor_Differential(double dt, double a)
            {
                if (mPreAvgValue == Double.MaxValue)
                {
                    mPreAvgValue = a;
                    return 0;
                }
                double result = (a - mPreAvgValue) / dt;

                mPreAvgValue = a;
                return result;
            }

        };
    };
};
