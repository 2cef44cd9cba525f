/*
 * Lays out and paints the axes of a chart with System.Drawing: one X axis and a list of Y axes,
 * each wrapped in a nested AxisItem that turns its ChartAxis value range into tick values, pixel
 * positions and labels. A draw call shrinks the caller's rectangle in a fixed order. The X-axis
 * strip comes off the bottom first, then each visible Y axis reserves a side strip, and only then
 * is the X axis gridded and measured against the remaining width, so its ticks match the final
 * plot area. Each AxisItem caches the min, max and range type of its last grid calculation, and
 * pan, zoom, touch zoom and the screen-to-value conversions all read those caches. These
 * interactions only write a Custom range back into the ChartAxis, which the next draw picks up, so
 * an item must be calculated once before they give meaningful results.
 */
using System;
using System.Collections.Generic;
using com.bridara.common;
using System.Drawing;
using com.bridara.scapp.model;

namespace com.bridara.scapp.chart {
    /// <summary>
    /// Owns the X axis item and the Y axis items and forwards every draw, conversion, pan and zoom
    /// call to them; draw dereferences mXAxis, so setXAxis must run before the first draw.
    /// </summary>
    public class AxisRenderer
    {
	//////////////////////////////////////////////////////////////////////
	#region [FIELD]
	protected const int AXIS_GUIDE_LINE_SIZE = 5;    // 축 옆에 나타날 직선의 길이
	/// <summary>
	/// Besides padding the Y-axis strip and placing its unit title, AXIS_MARGIN also caps the
	/// number of grid parts at 10 in __calculateGrids.
	/// </summary>
	protected const int AXIS_MARGIN = 10;			 // 여유

	//////////////////////////////////////////////////////////////////////
	const double ZOOM_SCALE_MAX = 100;				// X축 Y축 데이터 테이블의 수치 범위 비율의 최대값
	const double ZOOM_SCALE_MIN = 0.01;				// X축 Y축 데이터 테이블의 수치 범위 비율의 최소값

    /// <summary>
    /// Seconds per minute, hour and day for TIME_SPANS; __calculateGrids also divides the axis
    /// pixel length by MIN, giving one grid part per 60 pixels.
    /// </summary>
    const int MIN = 60;
    const int HOUR = 60 * MIN;
    const int DAY = 24 * HOUR;
    /// <summary>
    /// Label style for date ticks, chosen by __calculateGridsAsDate from the matched TIME_SPANS row
    /// and read by measureAsDate.
    /// </summary>
    private enum TimeTextFormat { Hour_Minute, Day_Hour, Day }
	// TIME_SPANS 는 각가 time span 과 tick 수 단위시간(sec) 가짐.
	private static DateTime TIME_INVALID = DateTime.Now;
    /// <summary>
    /// Rows are in ascending span order; __calculateGridsAsDate takes the first row whose span in
    /// seconds covers the visible range and uses its second column as the tick gap, and because the
    /// last row is never compared, any range above 24 days uses it.
    /// </summary>
    private static readonly int[,] TIME_SPANS = new int[,] { 
        { 10 * MIN,      1 * MIN },   //   10분 나눔
        { 30 * MIN,      2 * MIN },   //   30분 나눔
        { 1 * HOUR,      5 * MIN },   //   60분 나눔
        { 2 * HOUR,     10 * MIN },   //  120분 나눔
        { 6 * HOUR,     30 * MIN },   //  360분 나눔
        { 12 * HOUR,    60 * MIN },   //  720분 나눔
        { 1 * DAY,   2 * HOUR },   //   1일 나눔
        { 2 * DAY,   4 * HOUR },   //   2일 나눔
        { 4 * DAY,   8 * HOUR },   //   4일 나눔
        { 6 * DAY,  12 * HOUR },   //   6일 나눔
        {12 * DAY,   1 * DAY },   //  12일 나눔
        {24 * DAY,   2 * DAY },   //  24일 나눔
        {30 * DAY,   3 * DAY },   //  30일 나눔
    };  // size: 13

    /// <summary>
    /// mYAxies keeps insertion order, and __draw reserves strips from the last entry backwards, so
    /// the first Y axis added ends up closest to the plot on its side.
    /// </summary>
    internal AxisItem mXAxis;
    internal List< AxisItem > mYAxies;
    /// <summary>
    /// Last rectangle passed to draw; a change forces the Y axes to re-measure even when their
    /// value range is unchanged.
    /// </summary>
    Rectangle mRectCache;

    /// <summary>
    /// When true, every axis grids with AutoFit whatever its stored range type, and the SameScale
    /// drawing path is never taken.
    /// </summary>
    bool mForceAutoScale;

    /// <summary>
    /// Origin for date mode: X values are seconds added to mStartTime, used only when
    /// mUseXAxisAsDateTime is true.
    /// </summary>
    DateTime mStartTime;
    bool mUseXAxisAsDateTime;
    #endregion

    //////////////////////////////////////////////////////////////////////
    #region [METHOD] 초기화자
    public AxisRenderer(bool forceAutoScale, DateTime startTime, bool useXAxisAsDateTime)
    {
        mYAxies = new List<AxisItem>();
        mRectCache = new Rectangle();

        mForceAutoScale = forceAutoScale;
        mStartTime = startTime;
        mUseXAxisAsDateTime = useXAxisAsDateTime;
    }

    public void setXAxis(ChartAxis chartAxis)
    {
        // isBarChart is false because it only affects the zero-inclusion rule of Y-axis auto-fit;
        // bar layout on X is handled by the separate bar methods in __draw.
        mXAxis = new AxisItem(chartAxis, true, mForceAutoScale, false);
    }

    public void addYAxis(ChartAxis chartAxis, bool isBarChart)
    {
        // isBarChart makes this axis's auto-fit range include zero; see calculateLineChartGrids.
        AxisItem axisItem = new AxisItem(chartAxis, false, mForceAutoScale, isBarChart);
        mYAxies.Add(axisItem);
    }
    #endregion

    //////////////////////////////////////////////////////////////////////
    #region [METHOD] 그리기
    public void draw(Graphics g, ChartType chartType, ref Rectangle drawRect)
    {
        // SameScale is decided by the X axis alone; the Y axes' own range types are not consulted
        // here.
        if (!mForceAutoScale && ChartAxis.RangeType.SameScale == mXAxis.mChartAxis.mRangeType)
        {
            __drawSameScale(g, chartType, ref drawRect);
        }
        else
        {
            __draw(g, chartType, ref drawRect);
        }
    }

    private void __draw(Graphics g, ChartType chartType, ref Rectangle drawRect)
    {
        // Detects a resized plot; the X axis is re-measured on every draw anyway, so this flag
        // matters for the Y axes.
        bool cacheChanged = false;
        if (mRectCache != drawRect)
        {
            cacheChanged = true;
            mRectCache = drawRect;
        }

        // Height of the X-axis strip: two lines of title font, for tick labels and the unit title
        // as drawLineXAxis places them, plus the tick length. It comes off the bottom before any Y
        // axis is sized, so Y grids match the final plot height.
        int xAxisHeight = (int)(ChartSetting.CHART_FONT_AXIS_TITLE.GetHeight() * 2) + AXIS_GUIDE_LINE_SIZE;
        // drawRect is passed by reference, so the caller gets back the shrunken plot area left
        // after all axes are reserved.
        drawRect.Height = drawRect.Height - xAxisHeight;

        // Walks the Y axes from last to first; each visible one grids against the current height,
        // re-measures only if its range or the rectangle changed, then carves its strip from the
        // left or right edge, narrowing drawRect for the next one.
        for (int i = mYAxies.Count - 1; 0 <= i; i--)
        {
            AxisItem item = mYAxies[i];

            if (!item.isVisible())
            {
                continue;
            }

            bool chartRangeChanged = item.calculateLineChartGrids(drawRect, chartType);
            if(chartRangeChanged || cacheChanged)
            {
                item.measure(g, drawRect);
            }
            item.yAxisReserveRect(ref drawRect);
        }

        // The X strip spans the plot width left after all Y strips and starts at the plot's bottom
        // edge.
        mXAxis.mRect = new Rectangle(drawRect.X, drawRect.Bottom, drawRect.Width, xAxisHeight);
        // Bar charts use one slot per data point instead of value ticks and are regridded only
        // when the point count changes.
        if (ChartType.BarChart == chartType)
        {
            mXAxis.calculateBarChartXGrids();
            mXAxis.measureBarChartXAxis(g, drawRect);
            mXAxis.drawBarChartXAxis(g, drawRect);
        }
        else
        {
            if (!mUseXAxisAsDateTime)
            {
                // Only the first data series of the X axis decides whether tag labels are used.
                ChartData chartData = mXAxis.mChartAxis.mChartDatas[0];
                if (chartData.Data.hasTag())
                {
                    // With tags, the grid is the normalized positions of in-range data points and
                    // the labels come from the tags.
                    mXAxis.calculateLineChartGridsForTags(drawRect, chartType);
                    mXAxis.measureForLineGraphTags(g, drawRect);
                }
                else
                {
                    // Numeric X grid; its changed flag is ignored and the axis is re-measured
                    // every draw.
                    mXAxis.calculateLineChartGrids(drawRect, chartType);
                    mXAxis.measure(g, drawRect);
                }
            }
            else
            {
                // In date mode the ticks fall on round clock times counted from mStartTime.
                mXAxis.calculateLineChartGridsAsDate(drawRect, chartType, mStartTime);
                mXAxis.measureAsDate(g, drawRect, mStartTime);
            }
            mXAxis.drawLineXAxis(g, drawRect);
        }


        // Y axes are drawn after the X axis, in list order; their grid lines span the final plot
        // width set above.
        foreach (AxisItem item in mYAxies)
        {
            if (item.isVisible())
            {
                item.drawLineChartYAxis(g, drawRect);
            }
        }
    }

    private void __drawSameScale(Graphics g, ChartType chartType, ref Rectangle drawRect)
    {
        // Only the first Y axis takes part in same-scale layout; the other Y axes are neither
        // sized nor drawn here.
        AxisItem xAxis = mXAxis;
        AxisItem yAxis = mYAxies[0];
        double scale;

        // Units per pixel for each axis, taken from its custom range; the larger one wins so both
        // ranges still fit. Example: X 0..400 over 400 px gives 1, Y 0..100 over 200 px gives 0.5,
        // so scale is 1.
        double scaleX = (xAxis.mChartAxis.mCustomMax - xAxis.mChartAxis.mCustomMin) / drawRect.Width;
        double scaleY = (yAxis.mChartAxis.mCustomMax - yAxis.mChartAxis.mCustomMin) / drawRect.Height;

        scale = Math.Max(scaleX, scaleY);

        bool cacheChanged = false;
        if (mRectCache != drawRect)
        {
            cacheChanged = true;
            mRectCache = drawRect;
        }

        int xAxisHeight = (int)(ChartSetting.CHART_FONT_AXIS_TITLE.GetHeight() * 2) + AXIS_GUIDE_LINE_SIZE;
        drawRect.Height = drawRect.Height - xAxisHeight;

        // Passes the Y range's midpoint and a span of scale times the reduced plot height, so one
        // pixel means the same amount on both axes; in the example a plot 170 px high after the X
        // strip gives a span of 170 around 50.
        double Yc = (yAxis.mChartAxis.mCustomMax + yAxis.mChartAxis.mCustomMin) / 2;
        yAxis.mChartAxis.setCustomAxisRange(Yc, scale * drawRect.Height);

        if (yAxis.isVisible())
        {
            bool chartRangeChanged = yAxis.calculateLineChartGrids(drawRect, chartType);
            if (chartRangeChanged || cacheChanged)
            {
                yAxis.measure(g, drawRect);
            }
            yAxis.yAxisReserveRect(ref drawRect);
        }

        xAxis.mRect = new Rectangle(drawRect.X, drawRect.Bottom, drawRect.Width, xAxisHeight);

        // X is re-centred the same way only after the Y strip is reserved, so its span uses the
        // final plot width.
        double Xc = (xAxis.mChartAxis.mCustomMax + xAxis.mChartAxis.mCustomMin) / 2;
        xAxis.mChartAxis.setCustomAxisRange(Xc, scale * drawRect.Width);

        bool xAxisChartRangeChanged = xAxis.calculateLineChartGrids(drawRect, chartType);
        if(xAxisChartRangeChanged || cacheChanged)
        {
            xAxis.measure(g, drawRect);
        }
        xAxis.drawLineXAxis(g, drawRect);

        if (yAxis.isVisible())
        {
            yAxis.drawLineChartYAxis(g, drawRect);
        }
    }

    /// <summary>
    /// Searches only the Y axes, in list order, returning the first that holds the series id, or
    /// null.
    /// </summary>
    public AxisItem findAxis(ChartData chartData)
    {
        foreach (AxisRenderer.AxisItem item in mYAxies)
        {
            if (item.mChartAxis.hasChartData(chartData.mId))
            {
                return item;
            }
        }
        return null;
    }

	    #endregion

    //////////////////////////////////////////////////////////////////////
    #region [METHOD] 화면좌표 <=> 값 변환기
    public int getXAxisValueByScreenPos(int screenX, out double value)
    {
        // Returns -1, 0 or 1 for left of, inside or right of the X strip; the value is
        // extrapolated even outside.
        return mXAxis.getEstimateValueByScreenPos(screenX, out value);
    }

    /// <summary>
    /// The id may also resolve to the X axis, since getAxisByChartDataId checks X first; an unknown
    /// id throws ArgumentException.
    /// </summary>
    public int getYAxisValueByScreenPos(int chartDataId, int screenY, out double value)
    {
        AxisItem item = getAxisByChartDataId(chartDataId);
        if (item == null) throw new System.ArgumentException("잘못된 DataId 입니다.");

        return item.getEstimateValueByScreenPos(screenY, out value);
    }

    public int getScreenXByXAxisValue(double xValue, out int screenPos)
    {
        return mXAxis.getEstimateScreenPosByValue(xValue, out screenPos);
    }

    /// <summary>
    /// Date mode renders start time plus xValue seconds with DateTime's default format; otherwise
    /// the digits come from the X axis's first series.
    /// </summary>
    public string getXAxisValueString(double xValue)
    {
        if (!mUseXAxisAsDateTime)
        {
            return mXAxis.getValueAsString(xValue);
        }
        else
        {
            return mStartTime.AddSeconds(xValue).ToString();
        }
    }

    public int getScreenYByYAxisValue(int chartDataId, double yValue, out int screenPos)
    {
        AxisItem item = getAxisByChartDataId(chartDataId);
        if (item == null) throw new System.ArgumentException("잘못된 DataId 입니다.");

        return item.getEstimateScreenPosByValue(yValue, out screenPos);
    }

    public string getYAxisValueString(int chartDataId, double yValue)
    {
        AxisItem item = getAxisByChartDataId(chartDataId);
        if (item == null) throw new System.ArgumentException("잘못된 DataId 입니다.");

        return item.getValueAsString(yValue);
    }

    /// <summary>
    /// The X axis is checked first, so a series id held by both X and a Y axis resolves to X.
    /// </summary>
    private AxisItem getAxisByChartDataId(int chartDataId)
    {
        if (mXAxis.mChartAxis.hasChartData(chartDataId))
        {
            return mXAxis;
        }

        foreach (AxisItem item in mYAxies)
        {
            if (item.mChartAxis.hasChartData(chartDataId))
            {
                return item;
            }
        }
        return null;
    }

    #endregion

    //////////////////////////////////////////////////////////////////////
    #region [METHOD] axies 에 대한 수정
    public void moveChart(int dx, int dy)
    {
        // Pans by pixel deltas; each axis converts them with its own pixels-per-value ratio, and
        // hidden Y axes keep their ranges.
        mXAxis.moveAxis(dx);

        foreach (AxisItem item in mYAxies)
        {
            if (!item.isVisible())
            {
                continue;
            }
            item.moveAxis(dy);
        }
    }

    /// <summary>
    /// X zooms to the rectangle's horizontal extent and each visible Y axis to its vertical extent;
    /// each axis clamps on its own, so the aspect may change.
    /// </summary>
    public void zoomChart(Rectangle zoomRect)
    {
        mXAxis.doRelativeScale(zoomRect.Left, zoomRect.Width);
        foreach (AxisItem item in mYAxies)
        {
            if (!item.isVisible())
            {
                continue;
            }
            item.doRelativeScale(zoomRect.Top, zoomRect.Height);
        }
    }

    /// <summary>
    /// True while any axis, including hidden Y axes, is still below the maximum zoom.
    /// </summary>
    public bool canZoomIn()
    {
        if (mXAxis.getScale() < ZOOM_SCALE_MAX) return true;

        foreach (AxisItem item in mYAxies)
        {
            if (item.getScale() < ZOOM_SCALE_MAX) return true;
        }

        return false;
    }

    public bool canZoomOut()
    {
        if (ZOOM_SCALE_MIN < mXAxis.getScale()) return true;

        foreach (AxisItem item in mYAxies)
        {
            if (ZOOM_SCALE_MIN < item.getScale()) return true;
        }

        return false;
    }

    /// <summary>
    /// moveAxis(0) turns each measured Y axis's displayed range into a Custom range without moving
    /// it.
    /// </summary>
    public void setYAxiesCustomScale()
    {
        foreach (AxisItem item in mYAxies)
        {
            item.moveAxis(0);
        }
    }

    #endregion

    //////////////////////////////////////////////////////////////////////
    #region [METHOD] ChartType에 대한 수정
    public bool setAutoFitScale()
    {
        // Reports whether any range type actually changed, so the caller can skip a redraw;
        // invisible Y axes are neither checked nor switched.
        bool hasChanged = ChartAxis.RangeType.AutoFit != mXAxis.mChartAxis.mRangeType;
        mXAxis.mChartAxis.mRangeType = ChartAxis.RangeType.AutoFit;

        foreach (AxisItem item in mYAxies)
        {
            if (!item.isVisible())
            {
                continue;
            }

            hasChanged = hasChanged || ChartAxis.RangeType.AutoFit != item.mChartAxis.mRangeType;
            item.mChartAxis.mRangeType = ChartAxis.RangeType.AutoFit;
        }

        return hasChanged;
    }

    public bool setXYSameScale()
    {
        bool hasChanged = ChartAxis.RangeType.SameScale != mXAxis.mChartAxis.mRangeType;
        foreach (AxisItem item in mYAxies)
        {
            if (!item.isVisible())
            {
                continue;
            }
            hasChanged = hasChanged || ChartAxis.RangeType.SameScale != item.mChartAxis.mRangeType;
        }

        // Before switching, each measured axis freezes its displayed range into
        // mCustomMin/mCustomMax through moveAxis(0), because __drawSameScale computes both scales
        // from those custom values.
        if (hasChanged)
        {
            mXAxis.moveAxis(0);
            foreach (AxisItem item in mYAxies)
            {
                if (!item.isVisible())
                {
                    continue;
                }
                item.moveAxis(0);
            }

            mXAxis.mChartAxis.mRangeType = ChartAxis.RangeType.SameScale;
            foreach (AxisItem item in mYAxies)
            {
                if (!item.isVisible())
                {
                    continue;
                }
                item.mChartAxis.mRangeType = ChartAxis.RangeType.SameScale;
            }
        }
        return hasChanged;
    }

    #endregion

    //////////////////////////////////////////////////////////////////////
    #region [METHOD] 터치에 의한 줌
    public void startTouchZoom(List<Point> points)
    {
        // Needs at least two points; the first two give the X pair, and the Y values of the same
        // two points drive each visible Y axis.
        mXAxis.startTouchZoom(points[0].X, points[1].X);

        foreach (AxisItem item in mYAxies)
        {
            if (!item.isVisible())
            {
                continue;
            }
            item.startTouchZoom(points[0].Y, points[1].Y);
        }
    }
    public void updateTouchZoom(List<Point> points)
    {
        mXAxis.updateTouchZoom(points[0].X, points[1].X);

        foreach (AxisItem item in mYAxies)
        {
            if (!item.isVisible())
            {
                continue;
            }
            item.updateTouchZoom(points[0].Y, points[1].Y);
        }
    }

    /// <summary>
    /// Ends the gesture on every axis; the last custom ranges written by updateTouchZoom stay in
    /// place.
    /// </summary>
    public void endTouchZoom()
    {
        mXAxis.endTouchZoom();

        foreach (AxisItem item in mYAxies)
        {
            if (!item.isVisible())
            {
                continue;
            }
            item.endTouchZoom();
        }
    }

	#endregion
	//////////////////////////////////////////////////////////////
	// Axis Item
	public class AxisItem
    {
        /// <summary>
        /// Per-axis state: the displayed and auto-fit ranges from the last grid calculation, the
        /// tick values with their strings and pixel positions, and the mouse rectangle, all filled
        /// by the calculate and measure methods and read by the drawing, conversion and zoom code.
        /// </summary>
        const int DEFAULT_SIZE = 50;

        internal readonly ChartAxis mChartAxis;
        readonly bool mIsXAxis;
        bool mIsMeasured;
        /// <summary>
        /// Displayed range from the last grid calculation; starting at MinValue/MaxValue makes sure
        /// the first calculation differs from the cache and regrids.
        /// </summary>
        double mMinValueCache;
        double mMaxValueCache;
        /// <summary>
        /// Range an auto-fit would show; getScale divides it by the displayed range, and the
        /// MaxValue start makes getScale return 1 before any calculation.
        /// </summary>
        double mAutoRangeMinValueCache;
        double mAutoRangeMaxValueCache;

        ChartAxis.RangeType mRangeTypeCache;
        /// <summary>
        /// Point count behind the bar grid; -1 forces the first calculateBarChartXGrids to build
        /// it.
        /// </summary>
        int mDataCountCache;

        bool mIsBarChart;

        /// <summary>
        /// Contents depend on mode: tick values for numeric grids, seconds from the start time for
        /// date grids, fractions 0..1 of the width for tag grids, and raw data values for bar
        /// charts.
        /// </summary>
        internal double[] mPointList;
        int mDigit;
        TimeTextFormat mTimeTextFormat;

        /// <summary>
        /// Index of the first in-range tagged point; measureForLineGraphTags copies tags from this
        /// index on.
        /// </summary>
        public int mTextStartIndex;
        public String[] mStrPointList;
        /// <summary>
        /// Pixel coordinate of each tick along the axis; for bar charts it holds one more entry
        /// than mPointList, the slot boundaries.
        /// </summary>
        public int[] mPosList;
        public int mZeroPosIndex; // -1 이면 캡상 0에 위치 아님
        public Rectangle mRect; // this is mouse interaction area, not drawing area

        public float mMaxStrPointWidth;
        public float mFontHeight;

        bool mStartTouchZoom;
        /// <summary>
        /// Axis values under the two fingers at gesture start, ordered so that value 1 lies toward
        /// the axis minimum.
        /// </summary>
        double mTouchPointValue_1;
        double mTouchPointValue_2;

        private bool mForceAutoScale;

        #region [METHOD] 초기화
        /// <summary>
        /// The range-type cache starts from the axis's current type; mZeroPosIndex -1 means no zero
        /// grid line until measure finds a zero tick.
        /// </summary>
        public AxisItem(ChartAxis chartAxis, bool isXAxis, bool forceAutoScale, bool isBarChart)
        {
            mChartAxis = chartAxis;
            mIsXAxis = isXAxis;

            mIsMeasured = false;

            mMinValueCache = double.MinValue;
            mMaxValueCache = double.MaxValue;
            mAutoRangeMinValueCache = double.MinValue;
            mAutoRangeMaxValueCache = double.MaxValue;

            mDataCountCache = -1;
            mIsBarChart = isBarChart;
            mRangeTypeCache = chartAxis.mRangeType;

			mForceAutoScale = forceAutoScale;

            mZeroPosIndex = -1;
        }
        #endregion

        //////////////////////////////////////////////////////////////////////
        #region [METHOD] 간단한 함수들
        public double PointMin()
        {
            return mMinValueCache;
        }
        public double PointMax()
        {
            return mMaxValueCache;
        }

        /// <summary>
        /// Visible when at least one of its series is visible; hidden axes are skipped by layout,
        /// pan, zoom and range-type changes.
        /// </summary>
        public bool isVisible()
        {
            foreach (ChartData chartData in mChartAxis.mChartDatas)
            {
                if (chartData.mVisible)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        //////////////////////////////////////////////////////////////////////
        #region [METHOD] axes에 대한 수정
        public void moveAxis(int pixels)
        {
            // Needs the cached range and rectangle of a previous grid calculation. Example: a Y
            // strip 200 px tall showing 0..100 with pixels 20 shifts by 10, so the custom range
            // becomes 10..110.
            if (!mIsMeasured) return;

            double realLength = mIsXAxis ? mRect.Width : mRect.Height;

            double lengthRange = mMaxValueCache - mMinValueCache;
            double relativePixels = pixels / realLength * lengthRange;

            mChartAxis.mRangeType = ChartAxis.RangeType.Custom;

            mChartAxis.mCustomMin = mMinValueCache + relativePixels;
            mChartAxis.mCustomMax = mMaxValueCache + relativePixels;
        }

        /// <summary>
        /// Zooms so the screen span offset..offset+size fills the whole axis around its centre.
        /// Example: 400 px axis, size 100 at offset 200, current scale 1: newScale 4, centre value
        /// taken at pixel 250, half span becomes 50/400 of the old range, so the new range is a
        /// quarter of the old one.
        /// </summary>
        public void doRelativeScale(int offset, int size)
        {
            double realLength = mIsXAxis ? mRect.Width : mRect.Height;
            double oldScale = getScale();
            double newScale = realLength / size;
            double zoomScale = oldScale * newScale;
            int centerPos;

            // 최대 축소 비율 조정
            if (ZOOM_SCALE_MAX < zoomScale)
            {
                // If the result would pass ZOOM_SCALE_MAX, the selection widens around its centre
                // by the excess factor; a zoomScale of 200 doubles size, which brings the final
                // scale to 100.
                newScale = zoomScale / ZOOM_SCALE_MAX;
                centerPos = offset + size / 2;
                size = (int)Math.Round(size * newScale);
                offset = centerPos - size / 2;
            }

            if (zoomScale < ZOOM_SCALE_MIN) {
				// Same adjustment for zooming out past ZOOM_SCALE_MIN; here the factor is below 1,
				// so the selection shrinks toward its centre and the scale rises to the minimum.
				newScale = zoomScale / ZOOM_SCALE_MIN;
				centerPos = offset + size/2;
				size = (int)Math.Round(size * newScale);
				offset = centerPos - size/2;
			}

            int halfSize = size / 2;
            double zoomCenter;
            // offset + halfSize is a screen coordinate, as getEstimateValueByScreenPos expects;
            // for Y the value comes from the flipped mapping.
            getEstimateValueByScreenPos(offset + halfSize, out zoomCenter);

            // 실제 차트 축의 중심 값까지 이동
            double lengthRange = mMaxValueCache - mMinValueCache;
            double relativePixels = halfSize / realLength * lengthRange;

            mChartAxis.mRangeType = ChartAxis.RangeType.Custom;
            mChartAxis.mCustomMin = zoomCenter - relativePixels;
            mChartAxis.mCustomMax = zoomCenter + relativePixels;
        }

        public double getScale()
        {
            // Before any auto-fit range is known the scale counts as 1.
            if (mAutoRangeMaxValueCache == double.MaxValue) return 1d;

            // Example: an auto-fit range of 0..100 while showing 40..60 gives 5, meaning zoomed in
            // five times.
            return (mAutoRangeMaxValueCache - mAutoRangeMinValueCache) / (mMaxValueCache - mMinValueCache);
        }
        #endregion

        //////////////////////////////////////////////////////////////////////
        #region [METHOD] 화면좌표 <=> 값 변환기
        public void startTouchZoom(int v1, int v2)
        {
            // Coincident points give no span to scale by, so the gesture stays off on this axis
            // until the next start.
            if (v1 == v2)
            {
                mStartTouchZoom = false;
                return;
            }

            int pixel1, pixel2;
            // For X, pixel1 is the left finger; for Y, pixel1 is the lower finger with the larger
            // screen y, so in both cases value 1 lies toward the axis minimum.
            if (mIsXAxis)  // X축 일 때
            {
                pixel1 = Math.Min(v1, v2);
                pixel2 = Math.Max(v1, v2);
            }
            else // Y 축 일 때
            {
                pixel2 = Math.Min(v1, v2);
                pixel1 = Math.Max(v1, v2);
            }

            getEstimateValueByScreenPos(pixel1, out mTouchPointValue_1);
            getEstimateValueByScreenPos(pixel2, out mTouchPointValue_2);

            mStartTouchZoom = true;
        }

        public void updateTouchZoom(int v1, int v2)
        {
            if (v1 == v2 || !mStartTouchZoom)
            {
                return;
            }

            int pixel1, pixel2;
            if (mIsXAxis)  // X축 일 때
            {
                // Finger positions relative to the axis start; for Y they count upward from the
                // strip bottom, matching the value direction.
                pixel1 = Math.Min(v1, v2) - mRect.X;
                pixel2 = Math.Max(v1, v2) - mRect.X;
            }
            else // Y 축 일 때
            {
                pixel2 = mRect.Height - (Math.Min(v1, v2) - mRect.Top);
                pixel1 = mRect.Height - (Math.Max(v1, v2) - mRect.Top);
            }

            double length = mIsXAxis ? mRect.Width : mRect.Height;
            // Keeps the captured values under the fingers: rate is value per pixel, min is
            // extrapolated back to pixel 0 and max forward over the full length. Example: X strip
            // at 100 with width 400, values 10 and 20 captured, fingers now at 150 and 350: pixels
            // 50 and 250, rate 0.05, range 7.5..27.5.
            double rate = (mTouchPointValue_2 - mTouchPointValue_1) / (pixel2 - pixel1);

            mChartAxis.mRangeType = ChartAxis.RangeType.Custom;
            mChartAxis.mCustomMin = mTouchPointValue_1 - pixel1 * rate;
            mChartAxis.mCustomMax = mChartAxis.mCustomMin + rate * length;
        }

        public void endTouchZoom()
        {
            mStartTouchZoom = false;
        }
        #endregion

        //////////////////////////////////////////////////////////////////////
        #region [METHOD] 그리기용 정보 계산
        public bool calculateLineChartGrids(Rectangle chartRect, ChartType chartType)
        {
            // Returns true when the grid was rebuilt, which tells __draw to re-measure;
            // mForceAutoScale overrides the stored range type.
            ChartAxis.RangeType rangeType = mChartAxis.mRangeType;
            if (mForceAutoScale)
            {
                rangeType = ChartAxis.RangeType.AutoFit;
            }
            double min = mChartAxis.min(rangeType);
            double max = mChartAxis.max(rangeType);

            // A zero-width range is widened by one so the divisions below stay finite.
            if (min == max) max++;

            bool isAutoFit = ChartAxis.RangeType.AutoFit == rangeType;

            if (isAutoFit)
            {
                if (mIsXAxis) // X축 일 때
                {
                    // X auto-fit adds 10% headroom only on the right.
                    max += (max - min) * 0.1;
                }
                else // Y 축 일 때
                {
                    // Y auto-fit pads both sides: data narrower than the axis margin is widened to
                    // it, otherwise 10% per side. Example: data 10..20 with margin 30 gives 0..30;
                    // with margin 4 it gives 9..21.
                    double diff = max - min;
                    double autoRangeMargin = mChartAxis.getAutoRangeMargin();
                    if (diff < autoRangeMargin)
                    {
                        diff = (autoRangeMargin - diff) / 2;
                        max += diff;
                        min -= diff;
                    }
                    else
                    {
                        diff = (max - min) * 0.1;
                        max += diff;
                        min -= diff;
                    }

                    // Bar charts keep zero in range: all-positive ranges start at 0 and
                    // all-negative ones end at 0.
                    if (mIsBarChart)
                    {
                        if (0 < min)
                        {
                            min = 0;
                        }
                        else if (0 > max)
                        {
                            max = 0;
                        }
                    }
                }
                mAutoRangeMaxValueCache = max;
                mAutoRangeMinValueCache = min;
            }
            else
            {
                // With a fixed range, the auto-fit cache takes the axis's raw AutoFit bounds,
                // without the padding above, for getScale.
                mAutoRangeMaxValueCache = mChartAxis.max(ChartAxis.RangeType.AutoFit);
                mAutoRangeMinValueCache = mChartAxis.min(ChartAxis.RangeType.AutoFit);
            }

            mIsMeasured = true;
            // Skips regridding when the padded range and the range type equal the cached ones.
            if (min == mMinValueCache && max == mMaxValueCache && mRangeTypeCache == mChartAxis.mRangeType)
            {
                return false;
            }

            mMinValueCache = min;
            mMaxValueCache = max;
            mRangeTypeCache = rangeType;

            int coor_length = mIsXAxis ? chartRect.Width : chartRect.Height;
            __calculateGrids(rangeType, min, max, coor_length, out mPointList, out mDigit);

            return true;
        }

        /// <summary>
        /// Same range and padding rules as calculateLineChartGrids but with no cache check, so it
        /// regrids and returns true every time; the grid is the in-range points of the first
        /// series.
        /// </summary>
        public bool calculateLineChartGridsForTags(Rectangle chartRect, ChartType chartType)
        {
            ChartAxis.RangeType rangeType = mChartAxis.mRangeType;
            if (mForceAutoScale)
            {
                rangeType = ChartAxis.RangeType.AutoFit;
            }
            double min = mChartAxis.min(rangeType);
            double max = mChartAxis.max(rangeType);

            if (min == max) max++;

            bool isAutoFit = ChartAxis.RangeType.AutoFit == rangeType;

            if (isAutoFit)
            {
                if (mIsXAxis) // X축 일 때
                {
                    max += (max - min) * 0.1;
                }
                else // Y 축 일 때
                {
                    double diff = max - min;
                    double autoRangeMargin = mChartAxis.getAutoRangeMargin();
                    if (diff < autoRangeMargin)
                    {
                        diff = (autoRangeMargin - diff) / 2;
                        max += diff;
                        min -= diff;
                    }
                    else
                    {
                        diff = (max - min) * 0.1;
                        max += diff;
                        min -= diff;
                    }

                    if (mIsBarChart)
                    {
                        if (0 < min)
                        {
                            min = 0;
                        }
                        else if (0 > max)
                        {
                            max = 0;
                        }
                    }
                }
                mAutoRangeMaxValueCache = max;
                mAutoRangeMinValueCache = min;
            }
            else
            {
                mAutoRangeMaxValueCache = mChartAxis.max(ChartAxis.RangeType.AutoFit);
                mAutoRangeMinValueCache = mChartAxis.min(ChartAxis.RangeType.AutoFit);
            }

            mIsMeasured = true;

            mMinValueCache = min;
            mMaxValueCache = max;
            mRangeTypeCache = rangeType;

            int coor_length = mIsXAxis ? chartRect.Width : chartRect.Height;


            ChartData chartData = mChartAxis.mChartDatas[0];
			__calculateLineGridsForTags(rangeType, min, max, coor_length, chartData, out mPointList, out mDigit, out mTextStartIndex);

            return true;
        }

        private static void __calculateLineGridsForTags(ChartAxis.RangeType rangeType, double min, double max,
				                                                    int coor_length, ChartData chartData, 
		out double[] pointList, out int digit, out int textStartIndex)
		{
            // Collects each data point of the series inside min..max, records the index of the
            // first such point and normalizes each to a 0..1 fraction of the range. Example: range
            // 0..10 with points 2, 5, 12 gives fractions 0.2 and 0.5 and start index 0.
            double distanceBetweenMinMax = max - min;
            if (Double.IsInfinity(distanceBetweenMinMax)
                || Double.MinValue == distanceBetweenMinMax || Double.MaxValue == distanceBetweenMinMax)
            {
                throw new OverflowException("Axis 의 값 표현 범위가 Double 형을 벗어났습니다.");
            }

			//-------------------------------
			// Gap is limited by array length,
			// Because gap is decision by screen pixel
		
			List<double> pointList_temp = new List<double>();
			IEnumerator<double> iter = chartData.Data.iterator();
			textStartIndex = -1;
			int count = 0;
			while(iter.MoveNext())
			{
				double point = iter.Current;
				if(min <= point && point <= max) {
					pointList_temp.Add(iter.Current);
					if(-1 == textStartIndex) {
						textStartIndex = count;
					}
				}
				++count;
			}
			// With no point in range the start index falls back to 0 and the list is empty.
			if(-1 == textStartIndex) {
				textStartIndex = 0;
			}
			digit = chartData.Data.mDigit;
            if (pointList_temp.Count == 0)
            {
                pointList = new double[0];
                return;
            }
			else
			{
				pointList = pointList_temp.ToArray();
				for(int i=0; i<pointList.Length; i++) 
				{
					pointList[i] = (pointList[i] - min) / distanceBetweenMinMax;
				}
			}
		}

        /// <summary>
        /// Picks a round tick gap and lists the multiples of it from min's truncated index to
        /// max's. Example: range 0..110 over 300 px gives 5 parts, a raw gap of 22 rounded to 50,
        /// ticks 0, 50 and 100, and 0 digits.
        /// </summary>
        private static void __calculateGrids(ChartAxis.RangeType rangeType, double min, double max, 
                                             int coor_length, out double[] pointList, out int digit)
        {
            double distanceBetweenMinMax = max - min;
            if (Double.IsInfinity(distanceBetweenMinMax)
                || Double.MinValue == distanceBetweenMinMax || Double.MaxValue == distanceBetweenMinMax)
            {
                throw new OverflowException("Axis 의 값 표현 범위가 Double 형을 벗어났습니다.");
            }

            //-------------------------------
            // Gap is limited by array length,
            // Because gap is decision by screen pixel

            int gridParts = coor_length / MIN;
            gridParts = gridParts < 1 ? 1 : gridParts;
            // Between 1 and AXIS_MARGIN (10) parts, one per MIN (60) pixels.
            gridParts = AXIS_MARGIN < gridParts ? AXIS_MARGIN : gridParts;
            double gap = findMinValueSpan(distanceBetweenMinMax / gridParts, out digit);

            //-------------------------------
            // make index points

            int minIndex, maxIndex;

            double dMindiv = min / gap;
            double dMaxdiv = max / gap;
            // Index bounds must fit in int before the casts below.
            if (dMindiv >= int.MaxValue || dMindiv <= int.MinValue)
            {
                throw new OverflowException("Axis Grid 간격 index 가 Int 형을 벗어났습니다.");
            }
            if (dMaxdiv >= int.MaxValue || dMaxdiv <= int.MinValue)
            {
                throw new OverflowException("Axis Grid 간격 index 가 Int 형을 벗어났습니다.");
            }

            // The casts truncate toward zero: min 37 with gap 10 gives index 3 and a first tick at
            // 30, while min -37 gives index -3 and a first tick at -30.
            minIndex = (int)dMindiv;
            maxIndex = (int)dMaxdiv;
            int size = maxIndex - minIndex;

            pointList = new double[size + 1];
            for (int i = 0; i < pointList.Length; i++)
            {
                pointList[i] = gap * (i + minIndex);
            }
        }

        /// <summary>
        /// Date variant of calculateLineChartGrids for the X axis: values are seconds after
        /// startTime, a zero range becomes five minutes, and auto-fit pads 10% on the right.
        /// </summary>
        public bool calculateLineChartGridsAsDate(Rectangle chartRect, ChartType chartType, DateTime startTime)
        {
            Assert.t(mIsXAxis, "");
            ChartAxis.RangeType rangeType = mChartAxis.mRangeType;
            if (mForceAutoScale)
			{
                rangeType = ChartAxis.RangeType.AutoFit;
            }
            double min = mChartAxis.min(rangeType);
            double max = mChartAxis.max(rangeType);

            if (min == max)
            {
                max += 5 * 60; // 5분 = 300초
            }

            bool isAutoFit = ChartAxis.RangeType.AutoFit == rangeType;

            if (isAutoFit)
            {
                { // X축 일 때
                    max += (max - min) * 0.1;
                }

                mAutoRangeMaxValueCache = max;
                mAutoRangeMinValueCache = min;
            }
            else
            {
                mAutoRangeMaxValueCache = mChartAxis.max(ChartAxis.RangeType.AutoFit);
                mAutoRangeMinValueCache = mChartAxis.min(ChartAxis.RangeType.AutoFit);
            }

            mIsMeasured = true;
            if (min == mMinValueCache && max == mMaxValueCache && mRangeTypeCache == mChartAxis.mRangeType)
            {
                return false;
            }

            mMinValueCache = min;
            mMaxValueCache = max;
            mRangeTypeCache = rangeType;

            int coor_length = mIsXAxis ? chartRect.Width : chartRect.Height;
            
			__calculateGridsAsDate(rangeType, min, max, coor_length, startTime, out mPointList, out mTimeTextFormat);

            return true;
        }

        private static void __calculateGridsAsDate(ChartAxis.RangeType rangeType, 
            double min, double max, 
            int coor_length, DateTime startTime,
            out double[] pointList, out TimeTextFormat timeTextFormat)
        {
            double distanceBetweenMinMax = max - min;
            if (Double.IsInfinity(distanceBetweenMinMax)
                || Double.MinValue == distanceBetweenMinMax || Double.MaxValue == distanceBetweenMinMax)
            {
                throw new OverflowException("Axis 의 값 표현 범위가 Double 형을 벗어났습니다.");
            }

            int i_span, gap;
            {
                // TIME_SPANS.GetLength(0) - 1 -> 배열 마지막요소를 최대 범위로 사용하게 됨.
                int length = TIME_SPANS.GetLength(0) - 1;

                // Example: a 5000 s range skips the 600, 1800 and 3600 rows and stops at 7200, so
                // ticks are 600 s apart and use the hour-minute format.
                i_span = 0;
                for (; i_span < length; i_span++)
                {
                    if (distanceBetweenMinMax <= TIME_SPANS[i_span, 0])
                    {
                        break;
                    }
                }

                gap = TIME_SPANS[i_span, 1];

                // Rows 0 to 4, up to 6 hours, label hour and minute; rows 5 to 9, 12 hours to 6
                // days, label day and hour; the rest label the day only.
                if (i_span < 5)
                {
                    timeTextFormat = TimeTextFormat.Hour_Minute;
                }
                else if (i_span < 10)
                {
                    timeTextFormat = TimeTextFormat.Day_Hour;
                }
                else
                {
                    timeTextFormat = TimeTextFormat.Day;
                }
            }

            // Absolute time of the first visible second.
            DateTime minTime = startTime.AddSeconds(min);

            int offset = 0;
            {
                // Seconds since midnight of minTime, from the difference of two timestamps; offset
                // moves the first tick up to the next multiple of gap. Example: 10:07:30 gives
                // 36450, remainder 450 with gap 600, offset 150, first tick 10:10:00; an aligned
                // time gives offset 0.
                int timestamp = (int)(SystemUtil.convertDateTime_to_UnixTimestamp(minTime) - SystemUtil.convertDateTime_to_UnixTimestamp(minTime.Date));
                offset = (gap - timestamp % gap) % gap;
            }

            // Continuing the example, (5000 - 150) / 600 floors to 8, so there are 9 ticks, from
            // min + 150 and then every 600 s.
            int size = (int)Math.Floor((distanceBetweenMinMax - offset) / gap);

            pointList = new double[size + 1];
            for (int i = 0; i < pointList.Length; i++)
            {
                pointList[i] = min + offset + i * gap;
            }
        }

        /// <summary>
        /// Returns a step of 2, 5 or 10 times a power of ten that is at least v, and how many
        /// decimals that step needs. Example: 0.37 scales to 3.7 with exponent -1, giving 0.5 and
        /// one digit; 22 scales to 2.2 with exponent 1, giving 50 and no digits.
        /// </summary>
        private static double findMinValueSpan(double v, out int digit)
        {
            //-------------------------------
            // if zero or infinite then return it

            if (0 == v || Double.IsInfinity(v) || Double.IsNaN(v))
            {
                // Zero, infinite and NaN inputs come back unchanged with zero digits.
                digit = 0;
                return v;
            }

            bool isPositive = 0 < v;
            double value = Math.Abs(v);

            int exponent = 0;
            if (1 > value)
            {
                //-------------------------------
                // process small values

                while (1 > value)
                {
                    value *= 10;
                    exponent--;
                }
            }
            else
            {
                //-------------------------------
                // process big values

                for (; 10 <= value; exponent++)
                {
                    value *= 0.1;
                }
            }
            if (!isPositive) value = -value;

            //-------------------------------
            // return min value span

            digit = exponent < 0 ? -exponent : 0;

            if (value < 2)
            {
                return 2d * Math.Pow(10, exponent);
            }
            else if (value < 5)
            {
                return 5d * Math.Pow(10, exponent);
            }
            else
            {
                return 10d * Math.Pow(10, exponent);
            }
        }

        /// <summary>
        /// The bar X grid is the first series' raw values, one per bar, rebuilt only when the count
        /// changes; new data with the same count keeps the old list.
        /// </summary>
        public bool calculateBarChartXGrids()
        {
            ChartData chartData = mChartAxis.mChartDatas[0];
            int dataCount = chartData.Data.getCount();

            if (dataCount == mDataCountCache)
            {
                return false;
            }

            mDataCountCache = dataCount;

            mPointList = new double[dataCount];
            IEnumerator<double> iterator = chartData.Data.iterator();
            for (int i = 0; i < mPointList.Length; i++)
            {
                iterator.MoveNext();
                mPointList[i] = iterator.Current;
            }

            mDigit = chartData.Data.mDigit;

            return true;
        }

        /// <summary>
        /// Turns each tick into a label and a pixel along the axis; for Y the pixel grows downward
        /// from the top, and drawLineChartYAxis flips it. It also records the widest label, which
        /// sets the Y strip width in yAxisReserveRect.
        /// </summary>
        public void measure(Graphics graphics, Rectangle drawRect)
        {
            int drawStart, drawLength;

            if (mIsXAxis)
            {
                drawStart = drawRect.X;
                drawLength = drawRect.Width;
            }
            else
            {
                drawStart = drawRect.Y;
                drawLength = drawRect.Height;
            }

            mStrPointList = new string[mPointList.Length];
            mPosList = new int[mPointList.Length];

            float maxStrPointWidth = 0;

            double totalPointsRange = mMaxValueCache - mMinValueCache;

            mZeroPosIndex = -1;

            for (int i = 0; i < mPointList.Length; i++)
            {
                // Only an exact zero tick gets the darker zero grid line.
                if (0 == mPointList[i])
                {
                    mZeroPosIndex = i;
                }
                mStrPointList[i] = Misc.toFixedFloatPointString(mPointList[i], mDigit);
                // Example: range 0..100 on a span that starts at 50 and is 200 long maps value 25
                // to 100.
                mPosList[i] = (int)Math.Round((mPointList[i] - mMinValueCache) / totalPointsRange * drawLength + drawStart);

                maxStrPointWidth = Math.Max(maxStrPointWidth, graphics.MeasureString(mStrPointList[i], ChartSetting.CHART_FONT_AXIS_TITLE).Width);
            }
            {
                mMaxStrPointWidth = maxStrPointWidth;
                mFontHeight = ChartSetting.CHART_FONT_AXIS_TITLE.GetHeight();
            }
        }

        /// <summary>
        /// Lays out tag labels for the points chosen by calculateLineChartGridsForTags: tags from
        /// mTextStartIndex on fill the list from its start, positions are the stored fractions
        /// times the width, and labels that would overlap the previous kept label are blanked.
        /// </summary>
        public void measureForLineGraphTags(Graphics graphics, Rectangle drawRect)
		{
            ChartData chartData = mChartAxis.mChartDatas[0];
            // Sized by the full series count, so slots past the in-range points stay null.
            mStrPointList = new string[chartData.Data.getCount()];

			// collect mStrPointList
			// ========================================
			SeriesDataText.TextIterator iter = chartData.Data.iterator() as SeriesDataText.TextIterator;

			int count = 0;
			int iterTextStartIndex = 0;
			while(iter.MoveNext()) {
				if(mTextStartIndex <= count) {
					mStrPointList[iterTextStartIndex++] = iter.CurrentTag;
				}
				++count;
			}

            // x plot position
            // ========================================
            mPosList = new int[mPointList.Length];
            for (int i = 0; i < mPosList.Length; i++)
            {
                mPosList[i] = drawRect.X + (int)(drawRect.Width * mPointList[i]);
            }

			// Check tag overlapping
			// ========================================
			float iterPrvTextRightPos = float.NegativeInfinity;
			// Each label is centred between its position and the next; if its left edge does not
			// clear the right edge of the last kept label, it is blanked. Example: positions 0,
			// 20, 40 and labels 30 wide: the first spans -5..25, the second would start at 15 and
			// is blanked.
			for(int i=1; i<mPosList.Length; ++i)
            {
                int prev = mPosList[i-1];
                int cur = mPosList[i];
                SizeF prevSize = graphics.MeasureString(mStrPointList[i-1], ChartSetting.CHART_FONT_AXIS_TITLE);
				float prevTextCenter = (prev + cur) / 2 - prevSize.Width / 2;

				if(prevTextCenter > iterPrvTextRightPos)
                {
					iterPrvTextRightPos = prevTextCenter + prevSize.Width;
				} else {
					mStrPointList[i-1] = string.Empty;
				}
			}

            // cache
            mMaxStrPointWidth = 0f;
            mFontHeight = ChartSetting.CHART_FONT_AXIS_TITLE.GetHeight();
		}

        /// <summary>
        /// Same mapping as measure, but each label is the tick's time formatted by mTimeTextFormat.
        /// </summary>
        public void measureAsDate(Graphics graphics, Rectangle drawRect, DateTime startTime)
        {
            Assert.t(mIsXAxis, "");

            int drawStart, drawLength;

            if (mIsXAxis)
            {
                drawStart = drawRect.X;
                drawLength = drawRect.Width;
            }
            else
            {
                drawStart = drawRect.Y;
                drawLength = drawRect.Height;
            }

            mStrPointList = new string[mPointList.Length];
            mPosList = new int[mPointList.Length];

            float maxStrPointWidth = 0;

            double totalPointsRange = mMaxValueCache - mMinValueCache;

            for (int i = 0; i < mPointList.Length; i++)
            {
                DateTime time = startTime.AddSeconds(mPointList[i]);
                String str = null;
                switch (mTimeTextFormat)
                {
                    case TimeTextFormat.Hour_Minute: str = time.ToString("HH시 mm분"); break;
                    case TimeTextFormat.Day_Hour: str = time.ToString("d일 HH시"); break;
                    case TimeTextFormat.Day: str = time.ToString("d일"); break;
                }
                mStrPointList[i] = str;
                mPosList[i] = (int)Math.Round((mPointList[i] - mMinValueCache) / totalPointsRange * drawLength + drawStart);

                maxStrPointWidth = Math.Max(maxStrPointWidth, graphics.MeasureString(mStrPointList[i], ChartSetting.CHART_FONT_AXIS_TITLE).Width);
            }
			{
				mMaxStrPointWidth = maxStrPointWidth;
				mFontHeight = ChartSetting.CHART_FONT_AXIS_TITLE.GetHeight();
			}
		}
        #endregion

		//////////////////////////////////////////////////////////////
		// Draw

		public void yAxisReserveRect(ref Rectangle drawRect)
        {
            // Strip thickness: the widest tick label, one font height for the rotated unit title,
            // the tick length and the margin.
            int rThickness = (int)(mMaxStrPointWidth + mFontHeight + AXIS_GUIDE_LINE_SIZE + AXIS_MARGIN);

            //-------------------------------
            // 차트 분리 형식으로 변경
            switch (mChartAxis.mAnchor)
            {
                // A left strip takes the current left edge and pushes the plot right; a right
                // strip narrows the plot and sits just past its new right edge, so each later call
                // lands further inward.
                case ChartAxis.Anchor.Left:
                    mRect = new Rectangle(drawRect.X, drawRect.Y, rThickness, drawRect.Height);
                    drawRect.X += rThickness;
                    drawRect.Width -= rThickness;
                    break;

                case ChartAxis.Anchor.Right:
                    drawRect.Width -= rThickness;
                    mRect = new Rectangle(drawRect.Right, drawRect.Y, rThickness, drawRect.Height);
                    break;

                default: throw new InvalidOperationException("Y축이라면, Left 혹은 Right 이어야 한다.");
            }
        }

        /// <summary>
        /// Splits the width into one slot per bar and records n + 1 slot boundaries; width 300 with
        /// 3 bars gives offsets 0, 100, 200 and 300, and drawBarChartXAxis centres each label in
        /// its slot. Labels are tags when the series has them, otherwise formatted values.
        /// </summary>
        public void measureBarChartXAxis(Graphics graphics, Rectangle drawRect)
        {

            // With no bars the slot width is the whole width, and only the left boundary is
            // recorded.
            double totalPointsRange = mPointList.Length > 0 ? drawRect.Width / (double)mPointList.Length : drawRect.Width;

            mStrPointList = new string[mPointList.Length];

            ChartData chartData = mChartAxis.mChartDatas[0];

            // x value
            // ========================================
            if (chartData.Data.hasTag())
            {
                SeriesDataText.TextIterator iter = chartData.Data.iterator() as SeriesDataText.TextIterator;

                int index = 0;
                while (iter.MoveNext())
                {
                    mStrPointList[index] = iter.CurrentTag;
                    ++index;
                }
            }
            else
            {
                for (int i = 0; i < mPointList.Length; i++)
                {
                    mStrPointList[i] = Misc.toFixedFloatPointString(mPointList[i], mDigit);
                }
            }

            // x plot position
            // ========================================
            mPosList = new int[mPointList.Length + 1];
            for (int i = 0; i < mPosList.Length; i++)
            {
                mPosList[i] = drawRect.X + (int)Math.Round(i * totalPointsRange);
            }

            // Check tag overlapping
            // ========================================
            float iterPrvTextRightPos = float.NegativeInfinity;
            // Same overlap rule as for tag labels on a line axis, measured against slot midpoints;
            // each bar label is tested, and blanked ones are skipped when drawing.
            for (int i = 1; i < mPosList.Length; ++i)
            {
                int prev = mPosList[i - 1];
                int cur = mPosList[i];
                SizeF prevSize = graphics.MeasureString(mStrPointList[i - 1], ChartSetting.CHART_FONT_AXIS_TITLE);
                float prevTextCenter = (prev + cur) / 2 - prevSize.Width / 2;

                if (prevTextCenter > iterPrvTextRightPos)
                {
                    iterPrvTextRightPos = prevTextCenter + prevSize.Width;
                }
                else
                {
                    mStrPointList[i - 1] = string.Empty;
                }
            }

            // cache
            mMaxStrPointWidth = 0f;
            mFontHeight = ChartSetting.CHART_FONT_AXIS_TITLE.GetHeight();
        }

        /// <summary>
        /// Exact-equality lookup of a grid value; -1 when it is absent.
        /// </summary>
        public int getPointIndex(double point)
        {
            for (int i = 0; i < mPointList.Length; i++)
            {
                if (point == mPointList[i])
                {
                    return i;
                }
            }
            return -1;
        }

        //////////////////////////////////////////////////////////////////////
        #region [METHOD] 축지점 리더
        public bool isEmpty
        {
            get
            {
                // Needs a grid to have been calculated first.
                return 0 == mPointList.Length;
            }
        }
        #endregion

        //////////////////////////////////////////////////////////////////////
        #region [METHOD] 화면좌표 <=> 값 변환기
        public int getEstimateValueByScreenPos(int screenPos, out double value)
        {
            // Example: a Y strip at top 50 with height 200 showing 0..100: screen 100 gives p
            // 0.25, flipped to 0.75, so the value is 75.
            int start = mIsXAxis ? mRect.Left : mRect.Top;
            int length = mIsXAxis ? mRect.Width : mRect.Height;
            int edge = start + length;
            int returnCode = 0;

            if (screenPos < start) returnCode = -1;
            else if (edge < screenPos) returnCode = 1;

            double p = (screenPos - start) / (double)length;
            p = mIsXAxis ? p : 1 - p;
            value = mMinValueCache + (mMaxValueCache - mMinValueCache) * p;

            return returnCode;
        }

        public int getEstimateScreenPosByValue(double value, out int screenPos)
        {
            int start = mIsXAxis ? mRect.Left : mRect.Top;
            int length = mIsXAxis ? mRect.Width : mRect.Height;
            int returnCode = 0;

            if (value < mMinValueCache) returnCode = -1;
            else if (mMaxValueCache < value) returnCode = 1;

            double p = (value - mMinValueCache) / (mMaxValueCache - mMinValueCache);
            p = mIsXAxis ? p : 1 - p;

            screenPos = start + (int)Math.Round(length * p);
            // Results beyond the short range are replaced: below it they become 0, above it they
            // become length.
            if (screenPos < short.MinValue)
            {
                screenPos = 0;
            }
            if (screenPos > short.MaxValue)
            {
                screenPos = length;
            }

            return returnCode;
        }

        public string getValueAsString(double value)
        {
            // Digits come from the first series on this axis.
            return Misc.toFixedFloatPointString(value, mChartAxis.mChartDatas[0].mLabelDigit);
        }
        #endregion

        //////////////////////////////////////////////////////////////////////
        #region [METHOD] 축 그리기
        public void drawLineChartYAxis(Graphics g, Rectangle graphRect)
        {
            // The anchor decides which side faces the plot: a left axis meets it at its strip's
            // right edge, and its ticks and labels extend left.
            if (mChartAxis.mAnchor != ChartAxis.Anchor.Left && ChartAxis.Anchor.Right != mChartAxis.mAnchor)
            {
                throw new InvalidOperationException("Y축이라면, Left 혹은 Right 이어야 한다.");
            }
            bool isLeftAxis = ChartAxis.Anchor.Left == mChartAxis.mAnchor;
            int xAxisContact = isLeftAxis ? mRect.Right : mRect.Left;
            int xAxisClear = isLeftAxis ? xAxisContact - AXIS_GUIDE_LINE_SIZE : xAxisContact + AXIS_GUIDE_LINE_SIZE;

            int y;
            String strPoint;

            Point point = new Point(xAxisClear, 0);
            Alignment alignment = isLeftAxis ? Alignment.Right | Alignment.VCenter : Alignment.Left | Alignment.VCenter;

            Color lineColor = Color.FromArgb(0xFF, 0xDB, 0xDB, 0xDB);
            Pen gridPen = new Pen(lineColor, 1.0F);
            Color zeroLineColor = Color.FromArgb(0xFF, 0x7C, 0x7C, 0x7C);
            Pen zeroGridPen = new Pen(zeroLineColor, 1.0F);

            Pen contactPen = new Pen(zeroLineColor, 2F);


            Brush fontBrush = new SolidBrush(mChartAxis.mColor);

            for (int i = 0; i < mPosList.Length; i++)
            {
                // Flips the measured position into screen y so larger values draw higher; ticks
                // outside the plot are skipped.
                y = graphRect.Bottom - (mPosList[i] - graphRect.Top);

                if (!(y < graphRect.Top || y > graphRect.Bottom))
                {
                    strPoint = mStrPointList[i];

                    if (mChartAxis.mShowGrid)
                    {
                        Pen pen = mZeroPosIndex == i ? zeroGridPen : gridPen;
                        // 가로 선 그리기
                        if (mChartAxis.mAnchor == ChartAxis.Anchor.Left)
                        {
                            g.DrawLine(pen, xAxisContact, y, graphRect.Right, y);
                        }
                        else
                        {
                            g.DrawLine(pen, graphRect.Left, y, xAxisContact, y);
                        }
                    }

                    g.DrawLine(contactPen, xAxisClear, y, xAxisContact, y);

                    point.Y = y;
                    GraphicsHelper.drawString(g, strPoint, ChartSetting.CHART_FONT_DATA, fontBrush, point, alignment, Rotate.None);
                }
            }

            // 컨택 선 그리기
            g.DrawLine(contactPen, xAxisContact, mRect.Top, xAxisContact, mRect.Bottom);

            // The unit title sits AXIS_MARGIN in from the outer edge, vertically centred and
            // rotated to run along the axis.
            point.X = isLeftAxis ? mRect.Left + AXIS_MARGIN : mRect.Right - AXIS_MARGIN;
            point.Y = mRect.Top + mRect.Height / 2;
            alignment = Alignment.Center | Alignment.Top;
            Rotate rotate = isLeftAxis ? Rotate.Right : Rotate.Left;
            GraphicsHelper.drawString(g, mChartAxis.getUnitText(), ChartSetting.CHART_FONT_AXIS_TITLE, fontBrush, point, alignment, rotate);
        }

        public void drawLineXAxis(Graphics g, Rectangle graphRect)
        {
            // The strip's top is the plot's bottom edge; ticks hang down from it, labels start
            // below the tick and the unit title sits one font height lower.
            int xAxisContact = mRect.Y;
            int xAxisClear = xAxisContact + AXIS_GUIDE_LINE_SIZE;
            int x;
            String strPoint;

            Point point = new Point(0, xAxisClear);
            Alignment alignment = Alignment.Center | Alignment.Top;

            Color lineColor = Color.FromArgb(0xFF, 0xDB, 0xDB, 0xDB);
            Pen gridPen = new Pen(lineColor, 1.0F);
            Color zeroLineColor = Color.FromArgb(0xFF, 0x7C, 0x7C, 0x7C);
            Pen zeroGridPen = new Pen(zeroLineColor, 1.0F);

            Pen contactPen = new Pen(zeroLineColor, 2F);

            Brush fontBrush = new SolidBrush(mChartAxis.mColor);

            for (int i = 0; i < mPosList.Length; i++)
            {
                x = mPosList[i];

                // Only ticks within the plot's horizontal extent are drawn.
                if (!(x < graphRect.Left || x > graphRect.Right))
                {
                    strPoint = mStrPointList[i];

                    if (mChartAxis.mShowGrid)
                    {
                        Pen pen = mZeroPosIndex == i ? zeroGridPen : gridPen;
                        // 세로 선 그리기
                        g.DrawLine(pen, x, graphRect.Y, x, xAxisContact);
                    }

                    g.DrawLine(contactPen, x, xAxisContact, x, xAxisClear);

                    point.X = x;
                    GraphicsHelper.drawString(g, strPoint, ChartSetting.CHART_FONT_DATA, fontBrush, point, alignment, Rotate.None);
                }
            }

            // 컨택 선 그리기
            g.DrawLine(contactPen, mRect.Left, xAxisContact, mRect.Right, xAxisContact);

            point = new Point(mRect.Left + mRect.Width / 2, xAxisClear + (int)mFontHeight);
            alignment = Alignment.Center | Alignment.Top;
            GraphicsHelper.drawString(g, mChartAxis.getUnitText(), ChartSetting.CHART_FONT_AXIS_TITLE, fontBrush, point, alignment, Rotate.None);
        }

        /// <summary>
        /// Draws a boundary line at each slot edge and each non-empty label centred between edges i
        /// and i + 1, which needs mPosList to be one longer than the label list, as
        /// measureBarChartXAxis builds it.
        /// </summary>
        public void drawBarChartXAxis(Graphics g, Rectangle graphRect)
        {
            int xAxisContact = mRect.Y;
            int xAxisClear = xAxisContact + AXIS_GUIDE_LINE_SIZE;
            int x;
            String strPoint;

            Point point = new Point(0, xAxisClear);
            Alignment alignment = Alignment.Center | Alignment.Top;

            Color lineColor = Color.FromArgb(0xFF, 0xDB, 0xDB, 0xDB);
            Pen gridPen = new Pen(lineColor, 1.0F);
            Color zeroLineColor = Color.FromArgb(0xFF, 0x7C, 0x7C, 0x7C);

            Pen contactPen = new Pen(zeroLineColor, 2F);

            for (int i = 0; i < mPosList.Length; i++)
            {
                x = mPosList[i];

                if (mChartAxis.mShowGrid)
                {
                    g.DrawLine(gridPen, x, graphRect.Y, x, xAxisContact);
                }

                g.DrawLine(contactPen, x, xAxisContact, x, xAxisClear);
            }

            Brush fontBrush = new SolidBrush(mChartAxis.mColor);
            for (int i = 0; i < mStrPointList.Length; i++)
            {
                strPoint = mStrPointList[i];
                if (strPoint.Length == 0)
                {
                    continue;
                }
                point.X = (mPosList[i] + mPosList[i + 1]) / 2;
                GraphicsHelper.drawString(g, strPoint, ChartSetting.CHART_FONT_DATA, fontBrush, point, alignment, Rotate.None);
            }

            point = new Point(mRect.Left + mRect.Width / 2, xAxisClear + (int)mFontHeight);
            alignment = Alignment.Center | Alignment.Top;
            GraphicsHelper.drawString(g, mChartAxis.getUnitText(), ChartSetting.CHART_FONT_AXIS_TITLE, fontBrush, point, alignment, Rotate.None);
        }
        #endregion
        }
    }
}
