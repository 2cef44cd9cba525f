/*
 * Groups the sensor descriptors of one bank with its sampling interval and total sample count.
 * Slots in Channel may be null, and every derived value skips them: the sensor count, the
 * per-sensor sample count, the list of valid sensors and the joined names.
 */
using System.Collections.Generic;

namespace com.bridara.scsdk
{
    public class BankInfo
    {
        private readonly int mIntervalUs;
        internal readonly int mDataCount;
        public readonly SensorDInfo[] Channel;

        internal BankInfo(int intervalUs, int dataCount, SensorDInfo[] sensorInfos)
        {
            this.mIntervalUs = intervalUs;
            this.mDataCount = dataCount;
            this.Channel = sensorInfos;
        }

        /// <summary>
        /// Divides the bank total by the number of non-null channels, so a total of 300 over three
        /// sensors gives 100.
        /// </summary>
        public int DataCount { get { return this.mDataCount / this.SensorCount; } }

        public int SensorCount
        {
            get
            {
                int result = 0;
                foreach (SensorDInfo sInfo in this.Channel)
                    if (sInfo != null)
                        result++;

                return result;
            }
        }

        /// <summary>
        /// Converts microseconds to seconds, so 500000 gives 0.5.
        /// </summary>
        public double IntervalSec { get { return ((double)this.mIntervalUs) / 1000000; } }

        internal SensorDInfoImpl[] getValidSensors()
        {
            List<SensorDInfoImpl> result = new List<SensorDInfoImpl>();

            // The cast needs every non-null entry to be a SensorDInfoImpl.
            foreach (SensorDInfo sInfo in Channel)
                if (sInfo != null)
                    result.Add((SensorDInfoImpl)sInfo);

            return result.ToArray();
        }

        public string getSensorNames()
        {
            string result = string.Empty;

            foreach (SensorDInfo sInfo in Channel)
            {
                if (sInfo != null)
                {
                    // Adds a comma only between names, so two sensors give "a,b".
                    if (0 < result.Length)
                        result += ",";
                    result += sInfo.getName();
                }
            }

            return result;
        }
    }
}
