/*
 * Holds one sampling rate, always stored in Hz; Unit only decides how setvalue reads the number
 * and how getvalue shows it. Every setter ends in setHz, which replaces a non-positive rate with 5
 * Hz, caps the rate at MaxHZ and reports whether it had to change the request.
 */
using com.bridara.common;
using System;

namespace com.bridara.scapp.model
{
    public class SamplingRate
    {
        private const int MAX_SAMPLING_RATE_HOUR = 24;
        private const int MAX_SAMPLING_RATE_MINUTE = 1440;
        private const int MAX_SAMPLING_RATE_SECOND = 86400;

        private double RateHz;
        private SAMPLING_RATE_UNIT Unit;
        /// <summary>
        /// The upper bound setHz enforces, 1000 Hz by default, and copied by copyFrom.
        /// </summary>
        public double MaxHZ;

        public SamplingRate()
        {
            RateHz = 5;
            Unit = SAMPLING_RATE_UNIT.Hz;
            MaxHZ = 1000;
        }

        public double getHz()
        {
            return RateHz;
        }

        public string getvalue()
        {
            switch (Unit) {
                case SAMPLING_RATE_UNIT.Hz:
                    // Hz is shown as a whole number, so 2.6 becomes 3.
                    int api_friendly_value = (int)Math.Round(RateHz);
                    return api_friendly_value.ToString();

                default: 
                    // Any unit other than Hz is shown as the interval in that unit, as setvalue
                    // takes it. For example 0.25 Hz gives 4 in seconds, and 8 Hz gives 0.125.
                    double v = 1 / RateHz;
                    if (Unit == SAMPLING_RATE_UNIT.Minute) v /= 60;
                    else if (Unit == SAMPLING_RATE_UNIT.Hour) v /= 3600;
                    // Intervals of 1 or more are rounded to whole numbers, and smaller ones keep
                    // up to three decimals, so 0.125 stays 0.125 and 1/3 shows as 0.333.
                    if (v >= 1) {
                        return Math.Round(v).ToString();
                    } else {
                        return string.Format("{0:0.###}", v);
                    }
            }
        }

        public bool setvalue(int value)
        {
            double converted = 0;
            // Non-positive input leaves converted at 0, which setHz turns into 5 Hz. Intervals
            // become frequencies, so 4 in Second gives 0.25 Hz and 2 in Minute gives 1/120 Hz.
            if (value > 0)
            {
                switch (Unit)
                {
                    case SAMPLING_RATE_UNIT.Hz:
                        converted = value;
                        break;
                    case SAMPLING_RATE_UNIT.Second:
                        converted = 1 / (double)value;
                        break;
                    case SAMPLING_RATE_UNIT.Minute:
                        converted = 1 / (value * 60d);
                        break;
                    case SAMPLING_RATE_UNIT.Hour:
                        converted = 1 / (value * 3600d);
                        break;
                }
            }

            return setHz(converted);

        }

        public bool setvalue(double value)
        {
            double converted = 0;
            // For Hz the value is taken as is, and for Second its reciprocal is used.
            if (value > 0)
            {
                switch (Unit)
                {
                    case SAMPLING_RATE_UNIT.Hz:
                        converted = value;
                        break;
                    case SAMPLING_RATE_UNIT.Second:
                        converted = 1 / (double)value;
                        break;

                }
            }

            return setHz(converted);
        }

        public double getSecond()
        {
            // The period in seconds, so 5 Hz gives 0.2.
            return 1 / RateHz;
        }


        public int getUnit()
        {
            return (int)Unit;
        }

        public void setUnit(SAMPLING_RATE_UNIT newunit)
        {
            Unit = newunit;
        }

        public bool setHz(double samplingRatehz)
        {
            if (samplingRatehz <= 0)
            {
                RateHz = 5;
            }
            else
            {
                RateHz = samplingRatehz;
                if (RateHz > MaxHZ)
                {
                    RateHz = MaxHZ;
                }
            }
            Log.d("jdoe", "setHz: " + RateHz);
            // True when the stored rate differs from the request: 1500 with MaxHZ 1000 stores 1000
            // and returns true, and 0 stores 5 and returns true.
            if (samplingRatehz != RateHz)
            {
                return true;
            }
            return false;
        }

        public void copyFrom(SamplingRate other)
        {
            // MaxHZ is copied along with the rate, so the cap travels with the value.
            RateHz = other.RateHz;
            MaxHZ = other.MaxHZ;
            Unit = other.Unit;
        }
    }
}
