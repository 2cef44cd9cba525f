/*
 * Holds one X series and the Y series of a measurement table as ChartData objects, and keeps them
 * in step. Changing the X data or deleting a range goes through the whole table. Deleting the
 * table releases each series' data reference and removes data that is no longer used from the
 * project. Empty is a lazily built placeholder table, and onLoadPostProcess restores the links
 * that XML does not save.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using com.bridara.scsdk;

namespace com.bridara.scapp.model
{
	[XmlRoot]
    public class ChartDataTable
    {
        [XmlElement(ElementName = "XData", Order = 1)]
        public ChartData mXData;
        [XmlArray(ElementName = "YDatas", Order = 2)]
        public List<ChartData> mYDatas;

        private static ChartDataTable _EmptyTable;

        /// <summary>
        /// setXData runs before addYDatas because each Y series captures mXData when it is created.
        /// The X series gets one time value of 0. ChartAxis.EmptyXAxis reads this table.
        /// </summary>
        public static ChartDataTable Empty
        {
            get
            {
                if (_EmptyTable == null)
                {
                    _EmptyTable = new ChartDataTable(true);
                    
                    SeriesDataAutoIncr xData = new SeriesDataAutoIncr(
                        ScSensorInformations.TIME_SEC, 0, null, 1, 1);
                    _EmptyTable.setXData(xData);
                    xData.push_back(0);

                    List<AbstractSeriesData> list = new List<AbstractSeriesData>();
                    SeriesDataAutoIncr yData = new SeriesDataAutoIncr(null, 0, "", 1, 1);
                    list.Add(yData);

                    _EmptyTable.addYDatas(0, list);
                }
                return _EmptyTable;
            }
        }

        /// <summary>
        /// Leaves mYDatas null for the serializer to fill; the bool overload creates an empty list.
        /// </summary>
        public ChartDataTable()
        {
        }

        public ChartDataTable(bool notUsed)
        {
            mYDatas = new List<ChartData>();
        }

        /// <summary>
        /// Empty when there is no X series or no Y series.
        /// </summary>
        public bool empty()
        {
            return (mXData == null || mYDatas.Count == 0);
        }

        /// <summary>
        /// The point count comes from the X series alone.
        /// </summary>
        public int getDataCount()
        {
            if (empty())
                return 0;

            return mXData.mData.getCount();
        }

        internal void setXData(AbstractSeriesData xSeriesData)
        {
            // Passing null as the X link makes isXData true for this series.
            mXData = new ChartData(xSeriesData, System.Drawing.Color.White, null);
        }

        internal void addYDatas(int channel, List<AbstractSeriesData> sensorUnitList)
        {
            addYDatas(channel, sensorUnitList, null);
        }

        /// <summary>
        /// Colors and visibility are both indexed by position in the list, null entries included. A
        /// skipped null still uses up its color, and unitVisibilityInitInfos must be at least as
        /// long as the list.
        /// </summary>
        internal void addYDatas(int channel, List<AbstractSeriesData> sensorUnitList, bool[] unitVisibilityInitInfos)
        {
            for (int i = 0; i < sensorUnitList.Count; i++)
            {
                AbstractSeriesData unit = sensorUnitList[i];
                if (unit == null)
                    continue;
                System.Drawing.Color color = Helper.uintToColor(ExperimentView.CHART_LINE_COLOR[channel, i]);
                var chartData = new ChartData(sensorUnitList[i], color, mXData);
                if (unitVisibilityInitInfos != null)
                {
                    chartData.mVisible = unitVisibilityInitInfos[i];
                }

                mYDatas.Add(chartData);
            }
        }

        /// <summary>
        /// The X series is never removed. Only the first Y match is removed, and an unknown id does
        /// nothing. No data reference is released here.
        /// </summary>
        internal void deleteData(int chartDataId)
        {
            if (mXData.mId == chartDataId)
                return;

            int deleteIdx = -1;
            for (int i = 0; i < mYDatas.Count; i++)
            {
                if (mYDatas[i].mId == chartDataId)
                {
                    deleteIdx = i;
                    break;
                }
            }

            if (0 <= deleteIdx)
            {
                mYDatas.RemoveAt(deleteIdx);
            }
        }

        /// <summary>
        /// Drops this table's reference on every series' data and removes any data that is no
        /// longer used from the project container.
        /// </summary>
        internal void onDelete(ScProject project)
        {
            this.mXData.mData.removeRef();
            if (false == this.mXData.mData.isUsed())
                project.__removeDataFromContainer(this.mXData.mData);
            foreach (var yData in this.mYDatas)
            {
                yData.mData.removeRef();
                if (false == yData.mData.isUsed())
                    project.__removeDataFromContainer(yData.mData);
            }
        }

        /// <summary>
        /// mXData must be non-null. The X series is checked before the Y list.
        /// </summary>
        public ChartData getChartData(int chartDataId)
        {
            if (chartDataId == mXData.mId)
                return mXData;

            foreach (var data in mYDatas)
            {
                if (chartDataId == data.mId)
                    return data;
            }

            return null;
        }

        internal bool hasChartData(int chartDataId)
        {
            if (chartDataId == mXData.mId) return true;
            foreach (var data in mYDatas)
            {
                if (chartDataId == data.mId)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Only Y series are counted.
        /// </summary>
        internal int getVisibleDataCount()
        {
            int visibleCount = 0;
            foreach (var data in this.mYDatas)
            {
                visibleCount += data.mVisible ? 1 : 0;
            }
            return visibleCount;
        }

        /// <summary>
        /// The X series swaps its data first, then each analyzed Y series is pointed at the new X
        /// data.
        /// </summary>
        internal void changeXData(AbstractSeriesData newXData, ScProject project)
        {
            this.mXData.changeData(newXData, project);
            foreach (var data in this.mYDatas)
            {
                data.changeXDataIfAnalyzed(newXData, project);
            }
        }

		/// <summary>
		/// Y series go first with isXdata false, so only they may be converted to SeriesData. The X
		/// series is cut last.
		/// </summary>
		internal void deleteDataRange(int startIdx, int endIdx, double startValue, double endValue, ScProject project)
		{
			foreach (ChartData data in this.mYDatas)
			{
				data.deleteDataRange(startIdx, endIdx, startValue, endValue, project, false);
			}
			this.mXData.deleteDataRange(startIdx, endIdx, startValue, endValue, project, true);
		}

		/// <summary>
		/// Looks the data up again without touching reference counts.
		/// </summary>
		internal void validateDataLink(ScProject project)
		{
			mXData.validateDataLink(project);
			foreach(ChartData chartData in mYDatas)
			{
				chartData.validateDataLink(project);
			}
		}

        /// <summary>
        /// X is restored first so that each Y can be linked to it, because mXData is not saved.
        /// </summary>
        internal void onLoadPostProcess(ScProject project, ExperimentView view)
        {
            mXData.onLoadPostProcess(project);
            foreach (ChartData chartData in mYDatas)
            {
                chartData.mXData = mXData;
                chartData.onLoadPostProcess(project);
            }
        }
    }
}
