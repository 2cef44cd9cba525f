/*
 * Keeps a measurement duration as a count plus an EXPERIMENT_TIME_UNIT, defaulting to 60 minutes.
 * setTotalTime checks a caller's choice against a 31-day cap in each unit. setTotalTimeInSec picks
 * a unit from a seconds value, and getTotalTimeInSec converts back to seconds.
 */
using System;

namespace com.bridara.scapp.model
{
    public class MeasureTime
    {
        /// <summary>
        /// Each cap is 31 days in its unit: 31 times 24 is 744 hours, times 60 is 44640 minutes,
        /// and times 60 again is 2678400 seconds.
        /// </summary>
        private const int MAX_TOTAL_TIME_DAY = 31;
        private const int MAX_TOTAL_TIME_HOUR = 744;
        private const int MAX_TOTAL_TIME_MINUTE = 44640;
        private const int MAX_TOTAL_TIME_SECOND = 2678400;

        // 총 측정시간
        public int TotalTime;

        // 총 측정시간 단위
        public EXPERIMENT_TIME_UNIT Unit;

        public MeasureTime()
        {
            Unit = EXPERIMENT_TIME_UNIT.Minute;
            TotalTime = 60;
        }

        public double getTotalTimeInSec() {
            return toSec(TotalTime, Unit);
        }

        /// <summary>
        /// An unrecognised unit falls through to seconds; 2 in Hour gives 7200.
        /// </summary>
        private static double toSec(int totalTime, EXPERIMENT_TIME_UNIT unit) {
            switch (unit)
            {
                case EXPERIMENT_TIME_UNIT.Minute:
                    return totalTime * 60;

                case EXPERIMENT_TIME_UNIT.Hour:
                    return totalTime * 60 * 60;

                case EXPERIMENT_TIME_UNIT.Day:
                    return totalTime * 60 * 60 * 24;

                case EXPERIMENT_TIME_UNIT.Second:
                default:
                    return totalTime;
            }
        }

        public void setTotalTimeInSec(double total_sec)
        {
            // Half a second or less becomes 3 minutes rather than a zero duration.
            if (total_sec <= 0.5) {
                TotalTime = 3;
                Unit = EXPERIMENT_TIME_UNIT.Minute;
                return;
            }

            int timeSeconds = (int)Math.Round(total_sec);

            if (timeSeconds < 60) {
                TotalTime = timeSeconds;
                Unit = EXPERIMENT_TIME_UNIT.Second;

            } else if (timeSeconds < 3600) {
                // Math.Round rounds halves to even, so 150 s (2.5 minutes) becomes 2 minutes and
                // 90 s becomes 2, and converting back need not give the input.
                TotalTime = (int)Math.Round((double)timeSeconds / 60);
                Unit = EXPERIMENT_TIME_UNIT.Minute;

            } else if (timeSeconds < 86400) {
                TotalTime = (int)Math.Round((double)(timeSeconds / 3600f));
                Unit = EXPERIMENT_TIME_UNIT.Hour;

            } else {
                 TotalTime = (int)Math.Round((double)(timeSeconds / 86400f));
                 Unit = EXPERIMENT_TIME_UNIT.Day;
            }
        }

        public bool setTotalTime(int totalTime, EXPERIMENT_TIME_UNIT experimentTimeUnit)
        {
            bool valid = true;
            // Zero becomes 5 minutes and is reported as invalid, whatever unit was passed.
            if (0 == totalTime) {
                totalTime = 5;
                experimentTimeUnit = EXPERIMENT_TIME_UNIT.Minute;
                valid = false;
            }

            switch (experimentTimeUnit)
            {
                // Values above the unit's cap are clamped and reported invalid, so 50 in Day
                // stores 31 days and returns false; the value is stored either way.
                case EXPERIMENT_TIME_UNIT.Day:
                    if (MAX_TOTAL_TIME_DAY < totalTime)
                    {
                        totalTime = MAX_TOTAL_TIME_DAY;
                        valid = false;
                    }
                    break;
                case EXPERIMENT_TIME_UNIT.Hour:
                    if (MAX_TOTAL_TIME_HOUR < totalTime)
                    {
                        totalTime = MAX_TOTAL_TIME_HOUR;
                        valid = false;
                    }
                    break;
                case EXPERIMENT_TIME_UNIT.Minute:
                    if (MAX_TOTAL_TIME_MINUTE < totalTime)
                    {
                        totalTime = MAX_TOTAL_TIME_MINUTE;
                        valid = false;
                    }
                    break;
                case EXPERIMENT_TIME_UNIT.Second:
                default:
                    if (MAX_TOTAL_TIME_SECOND < totalTime)
                    {
                        totalTime = MAX_TOTAL_TIME_SECOND;
                        valid = false;
                    }
                    break;
            }

            TotalTime = totalTime;
            Unit = experimentTimeUnit;

            return valid;
        }

        public void copyFrom(MeasureTime other)
        {
            TotalTime = other.TotalTime;
            Unit = other.Unit;
        }
    }
}
