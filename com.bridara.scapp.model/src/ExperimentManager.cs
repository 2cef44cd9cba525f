using System;
using System.Collections.Generic;
using com.bridara.scsdk;

namespace com.bridara.scapp.model
{
    /// <summary>
    /// Turns the values the SDK measures into one table of series: an X series chosen by the
    /// measure setting (time, event count / number / text, or a sensor unit for XY) and one Y
    /// series per unit of every connected sensor (sensorInfos index = channel).
    /// </summary>
    internal class ExperimentManager
    {
        internal List<ChartDataTable> mDataTables;

        private readonly MeasureSetting mSetting;
        private readonly AbstractSeriesData mXData;
        // [channel][unit]; null for a missing sensor and for the unit that is the XY chart's X.
        private readonly AbstractSeriesData[][] mYDatas;
        private readonly bool mUseXY;

        internal ExperimentManager(MeasureSetting setting, SensorDInfo[] sensorInfos, List<bool[]> unitVisibilityInitInfos)
        {
            mSetting = setting;
            mUseXY = setting.isUsingXYChart();
            bool numberEvent = !mUseXY && MEASURE_EVENT_TYPE.BASIC_EVENT == setting.MeasureType
                && MEASURE_TOUCH_EVENT_OPTION.CACHE_P == setting.TouchEvent_Option;

            mYDatas = new AbstractSeriesData[sensorInfos.Length][];
            for (int ch = 0; ch < sensorInfos.Length; ch++)
            {
                SensorDInfo info = sensorInfos[ch];
                if (info == null)
                    continue;
                mYDatas[ch] = new AbstractSeriesData[info.getUnitCount()];
                for (int u = 0; u < info.getUnitCount(); u++)
                {
                    SensorUnitDInfo unit = info.getUnit(u);
                    UnitRange range = unit.SelectedRange;
                    string title = string.IsNullOrEmpty(unit.unit_subname) ? info.getName() : unit.unit_subname;
                    mYDatas[ch][u] = numberEvent
                        ? (AbstractSeriesData)new SeriesDataInsertion(range.unitInfo, range.digit, title)
                        : new SeriesData(range.unitInfo, range.digit, title, false, range.auto_range_margin);
                }
            }

            mXData = createXData(sensorInfos);

            ChartDataTable table = new ChartDataTable(false);
            table.setXData(mXData);
            for (int ch = 0; ch < mYDatas.Length; ch++)
            {
                if (mYDatas[ch] == null)
                    continue;
                bool[] visible = (unitVisibilityInitInfos != null && ch < unitVisibilityInitInfos.Count) ? unitVisibilityInitInfos[ch] : null;
                table.addYDatas(ch, new List<AbstractSeriesData>(mYDatas[ch]), visible);
            }
            mDataTables = new List<ChartDataTable>();
            mDataTables.Add(table);
        }

        private AbstractSeriesData createXData(SensorDInfo[] sensorInfos)
        {
            if (mUseXY)
            {
                // The chosen unit moves from the Y series to the X axis.
                AbstractSeriesData x = mYDatas[mSetting.XYSetting_Channel][mSetting.XYSetting_Unit];
                mYDatas[mSetting.XYSetting_Channel][mSetting.XYSetting_Unit] = null;
                return x;
            }
            if (MEASURE_EVENT_TYPE.BASIC_EVENT == mSetting.MeasureType)
            {
                string title = mSetting.TouchEvent_Title;
                switch (mSetting.TouchEvent_Option)
                {
                    case MEASURE_TOUCH_EVENT_OPTION.CACHE_P:
                        return new SeriesDataInsertion(ScSensorInformations.EVENT_NUMBER, 2, title);
                    case MEASURE_TOUCH_EVENT_OPTION.CACHE_H:
                        return new SeriesDataText(ScSensorInformations.EVENT_TEXT, title);
                    default:
                        return new SeriesDataAutoIncr(ScSensorInformations.EVENT_COUNT, 0, title, 1, 1);
                }
            }
            foreach (SensorDInfo info in sensorInfos)
            {
                if (info == null)
                    continue;
                // Photogates time their own points, or count them.
                if (info.isNeedToCustomX())
                    return new SeriesData(ScSensorInformations.TIME_SEC, 3, null, false, 0);
                if (info.isNeedToIncrByOne())
                    return new SeriesDataAutoIncr(ScSensorInformations.N_COUNT, 0, null, 1, 1);
            }
            double interval = mSetting.Sampling.getSecond();
            return new SeriesDataAutoIncr(ScSensorInformations.TIME_SEC, digitOf(interval), null, 0, interval);
        }

        /// <summary>Records the points the SDK measured: all of them, or the last one only.</summary>
        internal void onMeasureData(SensorDInfo[] sensorInfos, bool lastDataOnly)
        {
            int count = int.MaxValue;
            for (int ch = 0; ch < mYDatas.Length && ch < sensorInfos.Length; ch++)
            {
                if (mYDatas[ch] != null && sensorInfos[ch] != null && 0 < sensorInfos[ch].dataCount())
                    count = Math.Min(count, sensorInfos[ch].dataCount());
            }
            if (int.MaxValue == count)
                return;
            for (int back = lastDataOnly ? 0 : count - 1; 0 <= back; back--)
                record(sensorInfos, back, 0, null);
        }

        /// <summary>One event point; X counts up.</summary>
        internal void onEventMeasureData(SensorDInfo[] sensorInfos)
        {
            record(sensorInfos, 0, 0, null);
        }

        /// <summary>One event point at the number the user entered; points stay sorted by it.</summary>
        internal void onEventMeasureData(double xValue, SensorDInfo[] sensorInfos)
        {
            record(sensorInfos, 0, xValue, null);
        }

        /// <summary>One event point named by the text the user entered.</summary>
        internal void onEventMeasureData(String xValue, SensorDInfo[] sensorInfos)
        {
            record(sensorInfos, 0, 0, xValue);
        }

        /// <summary>One event point on an XY chart; X is the chosen sensor unit.</summary>
        internal void onEventMeasureData_xy(SensorDInfo[] sensorInfos)
        {
            record(sensorInfos, 0, 0, null);
        }

        /// <summary>Adds the point that is `back` places before the last one of each sensor.</summary>
        private void record(SensorDInfo[] sensorInfos, int back, double eventX, string eventText)
        {
            int insertIndex = -1;
            bool overwrite = false;
            if (mUseXY)
            {
                DataBlock xBlock = blockOf(sensorInfos, mSetting.XYSetting_Channel, back);
                if (xBlock == null)
                    return;
                mXData.push_back(valueOf(xBlock, mSetting.XYSetting_Unit));
            }
            else if (mXData is SeriesDataInsertion)
            {
                overwrite = !((SeriesDataInsertion)mXData).insert(eventX, out insertIndex);
            }
            else if (mXData is SeriesDataText)
            {
                mXData.push_back(0, eventText);
            }
            else if (mXData is SeriesData)
            {
                DataBlock first = null;
                for (int ch = 0; first == null && ch < mYDatas.Length; ch++)
                    first = mYDatas[ch] != null ? blockOf(sensorInfos, ch, back) : null;
                mXData.push_back(first != null ? first.getTimeOffset() : 0);
            }
            else
            {
                mXData.push_back(0);
            }

            for (int ch = 0; ch < mYDatas.Length; ch++)
            {
                DataBlock block = mYDatas[ch] != null ? blockOf(sensorInfos, ch, back) : null;
                if (block == null)
                    continue;
                for (int u = 0; u < mYDatas[ch].Length; u++)
                {
                    AbstractSeriesData series = mYDatas[ch][u];
                    if (series == null)
                        continue;
                    if (0 <= insertIndex)
                        ((SeriesDataInsertion)series).insert(insertIndex, valueOf(block, u), overwrite);
                    else
                        series.push_back(valueOf(block, u));
                }
            }
        }

        private static DataBlock blockOf(SensorDInfo[] sensorInfos, int channel, int back)
        {
            if (channel < 0 || sensorInfos.Length <= channel || sensorInfos[channel] == null)
                return null;
            int index = sensorInfos[channel].dataCount() - 1 - back;
            return 0 <= index ? sensorInfos[channel].getData(index) : null;
        }

        private double valueOf(DataBlock block, int unit)
        {
            double value = unit < block.getUnitCount() ? block.getData(unit) : 0;
            return mSetting.CollectAsAbsValue ? Math.Abs(value) : value;
        }

        /// <summary>Decimals needed to show the interval, e.g. 0.25 s -> 2.</summary>
        private static int digitOf(double interval)
        {
            int digit = 0;
            while (digit < 6 && Math.Abs(Math.Round(interval * Math.Pow(10, digit)) - interval * Math.Pow(10, digit)) > 1e-9)
                digit++;
            return digit;
        }
    }
}
