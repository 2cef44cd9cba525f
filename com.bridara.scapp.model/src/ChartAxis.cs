/*
 * Groups chart series onto axes and works out each axis's displayed range. ChartAxisSet holds one
 * X axis and a list of Y axes. A Y series joins the first axis whose first series has the same
 * unit, or else gets a new axis. Each axis saves only its series ids to XML. After loading,
 * onLoadPostProcess has to run with an ExperimentView that can turn those ids back into ChartData
 * objects, because the range and unit methods read mChartDatas.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;
using System.Collections.Generic;

namespace com.bridara.scapp.model
{
    [XmlRoot]
    public class ChartAxisSet
    {
        /// <summary>
        /// Null until addXData first runs, and isEmpty treats a null value as having no X axis.
        /// </summary>
        [XmlElement(ElementName = "XAxis", Order = 1)]
        public ChartAxis mXAxis;
        /// <summary>
        /// Order matters: the first axis added is the only one created with its grid shown.
        /// </summary>
        [XmlArray(ElementName = "YAxies", Order = 2)]
        public List<ChartAxis> mYAxies;

        /// <summary>
        /// Leaves mYAxies null, so addYData, deleteData and isEmpty need the list from
        /// deserialization or from the bool overload.
        /// </summary>
        public ChartAxisSet()
        {
        }

        /// <summary>
        /// The flag is ignored; this overload exists so that the Y axis list starts empty instead
        /// of null.
        /// </summary>
        public ChartAxisSet(bool notUsed)
        {
            mYAxies = new List<ChartAxis>();
        }

        /// <summary>
        /// The first X series creates a bottom axis with its grid on. Later X series go through
        /// addData, which throws when canAdd refuses them.
        /// </summary>
        internal void addXData(ChartData xData)
        {
            if (mXAxis == null)
                mXAxis = new ChartAxis(Color.FromArgb(-12303292), xData, ChartAxis.Anchor.Bottom, true);
            else
                mXAxis.addData(xData);
        }

        /// <summary>
        /// With chartDataId 0, every axis that has at least one id is tried. Otherwise only axes
        /// listing that id are tried. The first axis whose canAdd accepts yData takes it. If no
        /// axis does, a new left axis is appended. Example: the first Y series finds no axes, so it
        /// gets an axis with showGrid true; a second series with a different unit gets a second
        /// axis with showGrid false.
        /// </summary>
        internal void addYData(ChartData yData, int chartDataId = 0)
        {
            foreach (ChartAxis yAxis in mYAxies)
            {
                foreach (int chartDataIdInYaxis in yAxis.mChartDataIds)
                {
                    if (chartDataIdInYaxis.Equals(chartDataId) || chartDataId == 0)
                    {
                        if (yAxis.canAdd(yData))
                        {
                            yAxis.addData(yData);
                            return;
                        }
                    }
                }
            }

            {
                // Only the first Y axis shows a grid.
                bool showGrid = (mYAxies.Count == 0);
                ChartAxis yAxis = new ChartAxis(Color.FromArgb(-12303292), yData, ChartAxis.Anchor.Left, showGrid);
                mYAxies.Add(yAxis);
            }
        }

        /// <summary>
        /// Only Y axes are searched, and only the first axis listing data.mId is changed.
        /// mChartDatas.Remove matches by reference, because ChartData does not override Equals. An
        /// axis left with no series is removed from the set.
        /// </summary>
        internal void deleteData(ChartData data)
        {
            ChartAxis foundAxis = null;
            foreach (ChartAxis chartAxis in mYAxies)
            {
                if (chartAxis.mChartDataIds.Contains(data.mId))
                {
					chartAxis.mChartDataIds.Remove(data.mId);
					chartAxis.mChartDatas.Remove(data);
					foundAxis = chartAxis;
					break;
                }
            }
			if (foundAxis != null && foundAxis.mChartDatas.Count == 0)
			{
				mYAxies.Remove(foundAxis);
			}
        }

        /// <summary>
        /// Needs mXAxis to be set; ChartAxis.setStrip has an empty body.
        /// </summary>
        public void setXAxisStrip()
        {
            mXAxis.setStrip();
        }

        /// <summary>
        /// True only when there is no X axis and no Y axis.
        /// </summary>
        public bool isEmpty()
        {
            return (null == mXAxis) && (!(mYAxies.Count > 0));
        }

        /// <summary>
        /// True only with exactly one Y axis, a series on both axes, and matching unit ids between
        /// the first Y series and the first X series. mXAxis must be non-null.
        /// </summary>
        public bool isSameUnitXYChart()
        {
            if (1 != mYAxies.Count) return false;
            if (0 >= mYAxies[0].mChartDatas.Count) return false;
            if (0 >= mXAxis.mChartDatas.Count) return false;
            return (mYAxies[0].mChartDatas[0].Data.mUnitId == mXAxis.mChartDatas[0].Data.mUnitId);
        }

        /// <summary>
        /// The X axis is resolved first, then each Y axis in list order.
        /// </summary>
        internal void onLoadPostProcess(ExperimentView view)
        {
            if (mXAxis != null)
                mXAxis.onLoadPostProcess(view);
            foreach (ChartAxis axis in mYAxies)
            {
                axis.onLoadPostProcess(view);
            }
        }
    }

	/// <summary>
	/// mChartDataIds is the saved form and mChartDatas the runtime form. The constructor and
	/// addData keep the two lists in step.
	/// </summary>
	[XmlRoot]
    public class ChartAxis
    {
        /// <summary>
        /// Built lazily by EmptyXAxis and then shared.
        /// </summary>
        private static ChartAxis _EmptyXAxis;

        public enum Anchor
        {
            Left,
            Right,
            Top,
            Bottom
        }

        /// <summary>
        /// min and max handle Auto, Custom and XYSame; any other value reaches their default branch
        /// and throws.
        /// </summary>
        public enum RangeType
        {
            Auto,
            Custom,
            Strip,
			XYSame,
            // names the chart part uses
            [XmlIgnore] AutoFit = Auto,
            [XmlIgnore] DEFAULT = Auto,
            [XmlIgnore] SameScale = XYSame,
        }

        [XmlElement(ElementName = "Anchor", Order = 1)]
        public Anchor mAnchor;
        /// <summary>
        /// mCustomMin and mCustomMax are the bounds returned for the Custom and XYSame ranges.
        /// </summary>
        [XmlElement(ElementName = "UserMin", Order = 4)]
        public double mCustomMin;
        [XmlElement(ElementName = "UserMax", Order = 5)]
        public double mCustomMax;
        [XmlElement(ElementName = "RangeType", Order = 3)]
        public RangeType mRangeType;
        /// <summary>
        /// Resolved into mChartDatas by onLoadPostProcess.
        /// </summary>
        [XmlArray(ElementName = "DataIDs", Order = 2)]
        public List<int> mChartDataIds;
        [XmlElement(ElementName = "ShowGrid", Order = 7)]
        public bool mShowGrid;

        /// <summary>
        /// Not saved directly; ColorString carries it through XML.
        /// </summary>
        [XmlIgnore]
        public Color mColor;
        [XmlIgnore]
        public List<ChartData> mChartDatas;

        /// <summary>
        /// Built on first access from the X series of ChartDataTable.Empty. The constructor points
        /// that series' mAxis at this shared axis.
        /// </summary>
        public static ChartAxis EmptyXAxis
        {
            get
            {
                if (_EmptyXAxis == null)
                {
                    _EmptyXAxis = new ChartAxis(Color.Black, ChartDataTable.Empty.mXData, Anchor.Bottom, false);
                }
                return _EmptyXAxis;
            }
        }

        /// <summary>
        /// Converts in both directions through Helper, so the color is saved as text and restored
        /// when read.
        /// </summary>
        [XmlElement(Order = 6)]
        public String ColorString 
		{
			get { return Helper.colorToString(mColor); }
			set { mColor = Helper.stringToColor(value); }
		}

        /// <summary>
        /// mChartDatas starts empty so that onLoadPostProcess can append the resolved series to it.
        /// </summary>
        public ChartAxis()
        {
            mChartDatas = new List<ChartData>();
        }

        /// <summary>
        /// An axis always starts with one series and an Auto range. The series' mAxis is pointed
        /// back at the new axis.
        /// </summary>
        public ChartAxis(Color color, ChartData chartData, Anchor anchor, bool showGrid)
        {
            mColor = color;
            mAnchor = anchor;
            mRangeType = RangeType.Auto;

            mChartDataIds = new List<int>();
            mChartDataIds.Add(chartData.mId);
            mChartDatas = new List<ChartData>();
            mChartDatas.Add(chartData);

            mShowGrid = showGrid;
            chartData.mAxis = this;
        }

		/// <summary>
		/// Taken from the first series only, so the axis must hold at least one series.
		/// </summary>
		public int getLabelDigit()
		{
			return mChartDatas[0].mLabelDigit;
		}

		public Double getAutoRangeMargin()
		{
			return mChartDatas[0].Data.mAutoRangeMargin;
		}

		public Double min()
		{
			return min(mRangeType);
		}

		/// <summary>
		/// Auto returns the smallest minimum over visible series. Example: visible minimums 3 and
		/// -1 with a hidden series at -10 give -1.
		/// </summary>
		public Double min(RangeType type)
		{   
			switch (type)
			{
				case RangeType.Auto:
				{
				    if (mChartDatas.Count == 0)
						return 0.0;

					Double theMin = Double.MaxValue;
					foreach (var chartData in mChartDatas)
					{
						if (!chartData.mVisible)
						{
							continue;
						}
					    theMin = Math.Min(chartData.Data.min(), theMin);
					}
					// The value is still MaxValue only when every series was hidden, and then the
					// result is 0.
					if (theMin == Double.MaxValue)
					{
					    theMin = 0.0;
					}
					return theMin;
				}
				case RangeType.Custom:
				case RangeType.XYSame:
					return mCustomMin;

				default:
					throw new NotImplementedException("Enum 이 변경되었다면, 여기도 구현해야 합니다.!!!");
			}
		}

		public Double max()
		{
			return max(mRangeType);
		}

		/// <summary>
		/// Works like min. Double.MinValue is the most negative double, so any visible series
		/// replaces it.
		/// </summary>
		public Double max(RangeType type)
		{   
			switch (type)
			{
				case RangeType.Auto:
				{
					if (mChartDatas.Count == 0)
						return 0.0;

					Double theMax = Double.MinValue;
					foreach (var chartData in mChartDatas)
					{
						if (!chartData.mVisible)
						{
							continue;
						}
						theMax = Math.Max(chartData.Data.max(), theMax);
					}
					// The value is still MinValue only when no series was visible, and then the
					// result is 0.
					if (theMax == Double.MinValue)
					{
						theMax = 0.0;
					}
					return theMax;
				}
				case RangeType.Custom:
				case RangeType.XYSame:
					return mCustomMax;

				default:
					throw new NotImplementedException("Enum 이 변경되었다면, 여기도 구현해야 합니다.!!!");
			}
		}

        /// <summary>
        /// Unanalyzed data gives its unit text and analyzed data gives its title. Only the first
        /// series is read.
        /// </summary>
        public string getUnitText()
        {
            if (mChartDatas.Count == 0)
                throw new InvalidOperationException("데이터가 없는데 호출해서는 안된다.!");
            else if (!mChartDatas[0].mData.isAnalyzed())
                return mChartDatas[0].mData.getUnitText();
            return mChartDatas[0].mData.getTitle();
        }

        /// <summary>
        /// Callers should check canAdd first, because a refused series throws here. The id, the
        /// object and the back link are all updated together.
        /// </summary>
        internal void addData(ChartData data)
        {
            if (!canAdd(data))
                throw new InvalidOperationException();
            mChartDataIds.Add(data.mId);
            mChartDatas.Add(data);
            data.mAxis = this;
        }

        /// <summary>
        /// An empty axis accepts any series. Otherwise the series needs the same unit as the first
        /// series, and canShareAxis must allow it.
        /// </summary>
        public bool canAdd(ChartData data)
        {
            if (0 >= mChartDatas.Count) return true;
            return (mChartDatas[0].isUnitEqual(data)) && data.canShareAxis();
        }

        /// <summary>
        /// Searches the resolved objects, not mChartDataIds.
        /// </summary>
        public bool hasChartData(int chartDataId)
        {
            foreach (ChartData data in mChartDatas)
            {
                if (data.mId == chartDataId)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Allowed only in XYSame mode. Example: center 5 and range 4 give bounds 3 to 7.
        /// </summary>
        public void setCustomAxisRange(double centerValue, double valueRange)
        {
            if (RangeType.XYSame == mRangeType)
            {
                mCustomMin = centerValue - valueRange / 2.0;
                mCustomMax = centerValue + valueRange / 2.0;
            }
            else
                throw new InvalidOperationException("여기가 호출되면 안되는데?");
        }
		public void setStrip()
		{
		}

        /// <summary>
        /// Appends whatever the view returns for each id, including null. Only a non-null result
        /// gets its back link set.
        /// </summary>
        internal void onLoadPostProcess(ExperimentView view)
        {
            foreach (int chartDataId in mChartDataIds)
            {
                ChartData data = view.getChartData(chartDataId);
                mChartDatas.Add(data);
                if (data != null)
                    data.mAxis = this;
            }
            // Both bounds at 0 are taken to mean they were never set, so they are seeded from the
            // Auto range of the resolved series.
            if ((ChartAxis.RangeType.XYSame == mRangeType) && (0 == mCustomMin) && (0 == mCustomMax))
            {
                mCustomMin = this.min(RangeType.Auto);
                mCustomMax = this.max(RangeType.Auto);
            }
        }
    }
}
