/*
 * Draws grouped bar charts with value labels. For each visible series on each Y axis, one bar per
 * data point is placed inside that point's X axis slot. Per-axis AxisCache objects track the
 * series count, visibility flags, first-series point count and Y range, so draw can tell whether
 * to rebuild every GraphRect or only append bars for newly arrived points. Each GraphRect turns
 * one series into clipped rectangles and label strings kept at matching indexes, and
 * findEstimatePos hit-tests those same rectangles. setXAxis must run before draw, because the
 * change check dereferences the X cache unconditionally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using com.bridara.scapp.model;

namespace com.bridara.scapp.chart
{
    public class BarGraphRenderer : AbstractGraphRenderer
    {
        /// <summary>
        /// Snapshot of one axis's series state, used to detect changes between draws; for Y axes it
        /// also owns the bar lists built for that axis.
        /// </summary>
        private class AxisCache
        {
            public readonly AxisRenderer.AxisItem mAxis;

            /// <summary>
            /// Point count of the first series only; the other series on the axis are assumed to
            /// grow with it.
            /// </summary>
            public int mCountCache;
            public bool[] mVisibleCache;
            public List<GraphRect> mGraphs;

            /// <summary>
            /// Both start at 0, so the first checkRange reports a change unless the axis range is
            /// exactly 0..0.
            /// </summary>
            public double mMin;
            public double mMax;

            public AxisCache(AxisRenderer.AxisItem axis)
            {
                this.mAxis = axis;
                this.updateCache();
            }

            /// <summary>
            /// 현재 그래프를 그리는데 필요한 캐시 값들에 변화가 생겼는지 체크합니다.
            /// </summary>
            /// <returns>range가 변경되었다면 true, 아니면 false</returns>
            public bool checkRange()
            {
                // 리스트 갯수가 달라지면 갱신
                int currListCount = mAxis.mChartAxis.mChartDatas.Count;
                // A structural change refreshes the visibility flags and point count and returns
                // at once; the min/max are compared on a later call.
                if (mVisibleCache.Length != currListCount)
                {
                    updateCache();
                    return true;
                }

                // 각 타입의 visible이 바뀌면 갱신
                for (int i = 0; i < currListCount; ++i)
                {
                    if (mVisibleCache[i] != mAxis.mChartAxis.mChartDatas[i].mVisible)
                    {
                        updateCache();
                        return true;
                    }
                }

                // data count 비교
                if (0 < mAxis.mChartAxis.mChartDatas.Count && mAxis.mChartAxis.mChartDatas[0].Data.getCount() != mCountCache)
                {
                    updateCache();
                    return true;
                }

                // Axis min max 비교
                double min = mAxis.PointMin();
                // The Y range is compared separately because a range change alters bar heights
                // without altering the series list.
                double max = mAxis.PointMax();
                if (mMin != min || mMax != max)
                {
                    mMin = min;
                    mMax = max;
                    return true;
                }

                return false;
            }

            private void updateCache()
            {
                // Rebuilds the visibility snapshot in series order so checkRange can compare it
                // index by index.
                int count = mAxis.mChartAxis.mChartDatas.Count;
                this.mVisibleCache = new bool[count];
                for (int i = 0; i < count; ++i )
                {
                    mVisibleCache[i] = mAxis.mChartAxis.mChartDatas[i].mVisible;
                }

                // 리스트 중 하나만 count
                if (0 < mAxis.mChartAxis.mChartDatas.Count)
                {
                    mCountCache = mAxis.mChartAxis.mChartDatas[0].Data.getCount();
                }
            }
        }

        /// <summary>
        /// Bars for one series: mList and mValueTextList grow together, one entry per processed
        /// data point, and draw and findEstimatePos rely on that alignment.
        /// </summary>
        class GraphRect
        {
            private const String TAG = "BarChart@GraphRect";

            public readonly Rectangle mChartRect;
            public readonly double mMinY;
            public readonly double mVertiRange;
            public readonly AxisRenderer.AxisItem mXAxis;
            public readonly AxisRenderer.AxisItem mYAxis;
            public readonly ChartData mYData;

            public readonly int mDataCounts;
            /// <summary>
            /// Slot position of this series among all bars in an X group, counted across every Y
            /// axis; mDataCounts is the total number of such slots.
            /// </summary>
            public readonly int mDataIdx;
            public List<RectangleF> mList;
            public List<String> mValueTextList;

            // 최적화 용도로 사용하는 오프셋
            private int mDataIdxOffset;

            /// <param name="dataIndex"> group chart 구현에 필요합니다. </param>
            public GraphRect(Rectangle rect, double minY, double maxY, 
                AxisRenderer.AxisItem xAxis, AxisRenderer.AxisItem yAxis, ChartData yData, int dataIndex, int dataCounts)
            {
                mChartRect = rect;
                mMinY = minY;
                // The baseline and heights in addPoint are scaled by this difference.
                mVertiRange = maxY - minY;
                mXAxis = xAxis;
                mYAxis = yAxis;
                mYData = yData;
                mDataIdx = dataIndex;
                mDataCounts = dataCounts;
                mList = new List<RectangleF>();
                mValueTextList = new List<string>();
                mDataIdxOffset = 0;
            }

            /// <summary>
            /// Processes only points from mDataIdxOffset onward and then advances the offset, so
            /// repeated calls on a growing series append just the new bars instead of recomputing
            /// the old ones.
            /// </summary>
            public void calculatePoints()
            {
                Debug.Assert(null != mYData);
                AbstractSeriesData data = mYData.Data;
                int count = data.getCount() - mDataIdxOffset;
                IEnumerator<double> e = data.iterator(mDataIdxOffset, count);
                for (int i = 0; i < count; ++i)
                {
                    e.MoveNext();
                    addPoint(mDataIdxOffset + i, e.Current);
                }

                mDataIdxOffset += count;
            }

            private void addPoint(int idx, double y)
            {
                Debug.Assert(null != mXAxis);
                Debug.Assert(null != mXAxis.mPosList);

                // A bar needs both the left and right edge of its X slot, so a point whose index
                // has no following position entry gets no bar.
                if (mXAxis.mPosList.Length <= idx + 1)
                {
                    return;
                }

                float posLeft = mXAxis.mPosList[idx];
                float posRight = mXAxis.mPosList[idx + 1];
                // The slot is split into sixths: one sixth of margin on each side and four sixths
                // for the bars. With n bars of width w and gaps of 0.2w, the bars fill w(1.2n −
                // 0.2). For example, a 60px slot with n = 2 gives a 10px margin and w = 40/2.2 ≈
                // 18.2, and the second bar ends exactly 10px before the right edge.
                float barSpace = (posRight - posLeft) / 6;
                float barWidth = (barSpace * 4) / (mDataCounts * 1.2f - 0.2f);
                barWidth = Math.Max(barWidth, 1);
                float barSpacing = barWidth * 0.2f;

                RectangleF rect = new RectangleF();
                rect.Width = barWidth;
                rect.X = posLeft + barSpace + (barWidth + barSpacing) * mDataIdx;

                // Positive values rise from the pixel of value 0 up to y. With min −10, max 30 and
                // a height of 200, y = 20 gives a height of 100 and a top at Bottom − 150, and the
                // bar ends 50px above Bottom, where 0 lies.
                if (0 < y)
                {
                    rect.Height = (float)(y / mVertiRange * mChartRect.Height);
                    rect.Y = (float)(mChartRect.Bottom - (y - mMinY) / mVertiRange * mChartRect.Height);
                }
                else
                {
                    // 음수면 아래로 막대로 그림
                    rect.Height = (float)(-y / mVertiRange * mChartRect.Height);
                    // Zero and negative values hang down from the same zero line. In the same
                    // example, y = −5 starts at Bottom − 50 and is 25px tall; y = 0 yields a
                    // zero-height bar.
                    rect.Y = (float)(mChartRect.Bottom - (-mMinY) / mVertiRange * mChartRect.Height);
                }

                // draw하고자 하는 사각형이 차트 영역에서 얼만큼 벗어났는지 계산하고
                // 크롭
                if (rect.Bottom < mChartRect.Top ||
                    mChartRect.Bottom < rect.Top)
                {
                    // A bar entirely above or below the chart collapses to height 0; draw skips
                    // labels for such bars.
                    rect.Height = 0;
                }
                else
                {
                    if (mChartRect.Bottom < rect.Bottom)
                    {
                        // Trims the part below the chart bottom; the top is left as it is.
                        rect.Height = rect.Height - (rect.Bottom - mChartRect.Bottom);
                    }

                    // Trims the part above the chart top and moves Y down to the chart top, so the
                    // visible bottom edge stays where it was.
                    if (rect.Top < mChartRect.Top)
                    {
                        rect.Height = rect.Height - (mChartRect.Top - rect.Top);
                        rect.Y = rect.Y + (mChartRect.Top - rect.Top);
                    }
                }

                mList.Add(rect);

                // The label is formatted by the Y axis, which keeps it consistent with that axis's
                // tick text.
                String str = mYAxis.getValueAsString(y);
                mValueTextList.Add(str);
            }
        }

        private AxisCache mXAxis;
        private List<AxisCache> mYAxis;

        private readonly ExperimentView mView;

        /// <summary>
        /// Last drawing rectangle; a different size or position forces a full rebuild because every
        /// bar is laid out in pixels.
        /// </summary>
        private Rectangle mRectCache;

        public BarGraphRenderer(ExperimentView view)
        {
            mView = view;
            this.mYAxis = new List<AxisCache>();
            this.mRectCache = new Rectangle();
        }

        /// <summary>
        /// 그려질 X축 축을 설정합니다.
        /// </summary>
        public override void setXAxis(AxisRenderer.AxisItem xAxis)
        {
            mXAxis = new AxisCache(xAxis);
        }

        /// <summary>
        /// 그려질 Y축 축을 설정합니다.
        /// </summary>
        public override void addYAxis(AxisRenderer.AxisItem yAxis)
        {
            mYAxis.Add(new AxisCache(yAxis));
        }

        private bool checkDataCountOrVisibleChanged()
        {

            // Every axis cache is checked, never short-circuited, so each one refreshes its
            // snapshot on this pass.
            bool ret = mXAxis.checkRange();

            foreach (AxisCache ax in mYAxis)
            {
                // Parsed as (checkRange() || mGraphs == null) ? true : ret. A Y axis whose bars
                // were never built forces a rebuild, which also guarantees mGraphs is non-null
                // before the incremental branch iterates it.
                ret = ax.checkRange() || null == ax.mGraphs ? true : ret;
            }

            return ret;
        }

        /// <summary>
        /// 차트를 그립니다.
        /// </summary>
        public override void draw(Graphics g, Rectangle drawRect, List<int> dataFilter, bool forceRepaint, bool forceAutoRange)
        {
            // 그려지는 차트의 outter dimension이 변경되었는지 / 혹은 데이터 변경, 빌드가 required 상태인지
            // 그렇다면 다시 만들어야 합니다.
            bool dirty = checkDataCountOrVisibleChanged();
            // Any cache change, an explicit force, or a new drawing rectangle discards all bar
            // lists.
            dirty = dirty || forceRepaint
                || this.mRectCache != drawRect;

            this.mRectCache = drawRect;

            if (dirty)
            {
                // This counts the same filtered, visible series that the loop below creates, so
                // graphIndex runs from 0 to visibleChartCount − 1 and every bar gets its own slot.
                int visibleChartCount = getVisibleDataCount(dataFilter);
                int graphIndex = 0;
                foreach (AxisCache axisTuple in mYAxis)
                {
                    AxisRenderer.AxisItem ax = axisTuple.mAxis;

                    double yMin = ax.PointMin();
                    double yMax = ax.PointMax();
                    // A fresh list and fresh GraphRects reset each point offset to 0, so all bars
                    // are recomputed against the new range and rectangle.
                    axisTuple.mGraphs = new List<GraphRect>();
                    foreach (ChartData yData in ax.mChartAxis.mChartDatas)
                    {
                        if (null != dataFilter && false == dataFilter.Contains(yData.mDataId))
                        {
                            continue;
                        }

                        if (yData.mVisible)
                        {
                            GraphRect rect = new GraphRect(drawRect, yMin, yMax,
                                mXAxis.mAxis, ax, yData, graphIndex, visibleChartCount);
                            axisTuple.mGraphs.Add(rect);
                            rect.calculatePoints();
                            graphIndex++;
                        }
                    }
                }
            }
            else
            {
                // Nothing structural changed, so only points that arrived since the last draw are
                // appended.
                foreach (AxisCache ax in mYAxis)
                {
                    foreach (GraphRect graph in ax.mGraphs)
                    {
                        graph.calculatePoints();
                    }
                }
            }

            foreach (AxisCache axisTuple in mYAxis)
            {
                // Bars on a hidden axis stay cached and keep updating but are not painted.
                if (false == axisTuple.mAxis.isVisible())
                {
                    continue;
                }

                // 각각의 그래프 포인트 리스트는 스킵할 그래프 조건을 제외하고선 dirty와 상관없이 최신화가 되어 있도록 계속 계산됨.
                foreach (GraphRect graphRect in axisTuple.mGraphs)
                {
                    ChartData chartData = graphRect.mYData;
                    if (null != dataFilter && false == dataFilter.Contains(chartData.mDataId))
                    {
                        continue;
                    }

                    if (false == chartData.mVisible || chartData.Data.getCount() <= 0)
                    {
                        continue;
                    }

                    // Fill all bars first, so labels are drawn over the bars.
                    g.FillRectangles(chartData.mSolidBrush, graphRect.mList.ToArray());

                    for (int i = 0; i < graphRect.mList.Count; ++i)
                    {
                        RectangleF rect = graphRect.mList[i];
                        String str = graphRect.mValueTextList[i];

                        // Zero-height bars are either zero values or clipped entirely out of view,
                        // so they get no label.
                        if (0 == rect.Height)
                            continue;

                        // The formatted text, not y itself, chooses the placement. Text with a
                        // minus sign goes below the bar: the bottom-aligned anchor is set one text
                        // height plus 3px under the bar's bottom.
                        if (str.Contains("-"))
                        {
                            Point p = new Point((int)Math.Round(rect.Left + rect.Width / 2), (int)Math.Round(rect.Bottom) + (int)g.MeasureString(str, ChartSetting.CHART_FONT_DATA).Height + 3);
                            // A label that would cross the chart bottom is dropped rather than
                            // clipped.
                            if (graphRect.mChartRect.Bottom < p.Y)
                                continue;
                            else
                                GraphicsHelper.drawString(g, str, ChartSetting.CHART_FONT_DATA, chartData.mSolidBrush, p, Alignment.Center | Alignment.Bottom, Rotate.None);
                        }
                        else
                        {
                            Point p = new Point((int)Math.Round(rect.Left + rect.Width / 2), (int)Math.Round(rect.Top));
                            // Other labels sit on the bar top and are dropped when their top edge
                            // would rise above the chart.
                            if (graphRect.mChartRect.Top > p.Y - (int)g.MeasureString(str, ChartSetting.CHART_FONT_DATA).Height)
                                continue;
                            else
                                GraphicsHelper.drawString(g, str, ChartSetting.CHART_FONT_DATA, chartData.mSolidBrush, p, Alignment.Center | Alignment.Bottom, Rotate.None);
                        }
                    }
                }
            }

            {
                // The border is drawn last, so it covers any bar edges that touch the chart
                // boundary.
                Color chartBorderColor = Color.FromArgb(124, 124, 124);
                Pen pen = new Pen(chartBorderColor, 2);
                g.DrawRectangle(pen, drawRect);
            }
        }

        /// <summary>
        /// Finds the bar whose top centre lies nearest p, within distance pixels, or the bar that
        /// contains p.
        /// </summary>
        public override bool findEstimatePos(Point p, double baseXValue, int distance, out int chartDataId, out int dataIndex, ref PointD valueSet)
        {
            chartDataId = -1;
            dataIndex = -1;
            // Squared distances avoid square roots. With distance 5 the limit is 25: an offset of
            // (3, 4) from a bar's top centre is exactly 25 and is rejected, while (3, 3) gives 18
            // and is accepted.
            double best = (double)distance * distance;
            bool found = false;
            foreach (AxisCache ax in mYAxis)
            {
                if (ax.mGraphs == null)
                    continue;
                foreach (GraphRect graph in ax.mGraphs)
                {
                    for (int i = 0; i < graph.mList.Count; ++i)
                    {
                        RectangleF rect = graph.mList[i];
                        double dx = p.X - (rect.Left + rect.Width / 2);
                        double dy = p.Y - rect.Top;
                        // A point inside a bar counts as distance 0, so a bar under the cursor
                        // beats any bar that is merely nearby.
                        double dis2 = rect.Contains(p) ? 0 : dx * dx + dy * dy;
                        // The second clause lets a containing bar match even when distance is 0,
                        // where best starts at 0 and "<" alone could never succeed. Ties keep the
                        // first bar found.
                        if (dis2 < best || (!found && dis2 == 0))
                        {
                            best = dis2;
                            chartDataId = graph.mYData.mId;
                            dataIndex = i;
                            // The list position i is used as the data index for both the X and Y
                            // series, so this relies on bar i belonging to point i.
                            valueSet.X = graph.mYData.getXData().Data.get(i);
                            valueSet.Y = graph.mYData.Data.get(i);
                            found = true;
                        }
                    }
                }
            }
            return found;
        }

        private int getVisibleDataCount(List<int> dataFilter)
        {
            // Applies the same filter and visibility rules as the rebuild loop in draw, so the bar
            // width divisor matches the number of bars actually placed in each slot.
            int acc = 0;
            foreach (AxisCache ax in mYAxis)
            {
                AxisRenderer.AxisItem axis = ax.mAxis;
                foreach (ChartData yData in axis.mChartAxis.mChartDatas)
                {
                    if (null != dataFilter && false == dataFilter.Contains(yData.mDataId))
                    {
                        continue;
                    }

                    if (yData.mVisible)
                    {
                        acc++;
                    }
                }
            }

            return acc;
        }
    }
}
