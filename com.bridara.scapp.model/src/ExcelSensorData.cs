/*
 * Collects a unit name and its values as a list of doubles, filled one value at a time.
 */
using System.Collections.Generic;

namespace com.bridara.scapp.model
{
    internal class ExcelSensorData
    {
        public string mUnitName;
        public List<double> mValue;

        public ExcelSensorData()
        {
            mValue = new List<double>();
        }

        public void addValue(double value)
        {
            mValue.Add(value);
        }
    }

}
