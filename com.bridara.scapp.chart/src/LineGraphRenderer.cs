/*
 * Draws line charts: for each Y axis it builds one GraphRect per drawable chart data, maps every
 * sample to pixels inside the draw rectangle, clips each segment against that rectangle and
 * collects the visible runs into GraphicsPaths, which are stroked and can be marked with circles,
 * diamonds, squares or triangles. draw compares each axis range, the draw rectangle and the force
 * flags with cached values; on any change it rebuilds every GraphRect, otherwise it only asks the
 * existing ones to append new samples. Analyzed data is split into a main path over its analyzed
 * index range plus dimmed paths before and after it, with dots at the junctions. findEstimatePos
 * reuses the same value-to-pixel mapping to find the sample nearest a screen position. setXAxis
 * and addYAxis must be called before draw, and draw before findEstimatePos, because both read the
 * caches those calls fill.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using System.Drawing.Drawing2D;
using com.bridara.common;
using com.bridara.scapp.model;

namespace com.bridara.scapp.chart
{
    public class LineGraphRenderer : AbstractGraphRenderer
    {
        /// <summary>
        /// Pairs an axis with the point range last read from it and the GraphRects built for that
        /// range. mGraphs stays null until draw builds it, and checkGraphRange counts a null list
        /// as a change.
        /// </summary>
        private class AxisCache
        {
            public readonly AxisRenderer.AxisItem mAxis;
						/// <summary>
						/// Both start at zero, so the first checkRange reports a change unless the
						/// axis range is exactly 0 to 0.
						/// </summary>
						public double mMin;
						public double mMax;
						/// <summary>
						/// Every GraphRect in one list is built with the same rectangle and ranges,
						/// so any one of them gives the value-to-pixel mapping for the whole axis.
						/// </summary>
						public List<GraphRect> mGraphs;

            public AxisCache(AxisRenderer.AxisItem axis)
            {
                mAxis = axis;
            }

            /// <summary>
            /// Reads the axis's current PointMin and PointMax, stores them and returns true only if
            /// either differs from the stored pair, so one call both detects and records a change.
            /// </summary>
            public bool checkRange()
            {
							double oldMin = this.mMin;
							double oldMax = this.mMax;
							double newMin = this.mAxis.PointMin();
							double newMax = this.mAxis.PointMax();

							if (oldMin != newMin || oldMax != newMax)
							{
								this.mMin = newMin;
								this.mMax = newMax;

								return true;
							}
							
							return false;
            }
       }

        /// <summary>
        /// Marker sizes indexed by line thickness; draw uses them only for thickness 1 to 5, so
        /// index 0 is never read. Circle and rectangle values are full widths, while diamond and
        /// triangle values are the distance from the centre to a vertex.
        /// </summary>
        private static int[] MarkCircleSize = { 0, 7, 7, 8, 10, 12 };
        private static int[] MarkDiamondSize = { 0, 4, 5, 5, 6, 7 };
        private static int[] MarkRectangelSize = { 0, 7, 7, 8, 10, 12 };
        private static int[] MarkTriangleSize = { 0, 4, 5, 5, 6, 6 };

        /// <summary>
        /// Holds one series on one axis: maps its values into the chart rectangle, clips segments
        /// to it and builds the main path, plus the before and after paths for analyzed data.
        /// </summary>
        private class GraphRect
        {
            private const string TAG = "LineChart@GraphRect";

            /// <summary>
            /// One screen point relative to the chart rectangle, with its position to the left,
            /// inside or right and above, inside or below the box, and a clipped copy on the box
            /// edge.
            /// </summary>
            private class PointCal
            {
                public readonly int mWidth, mHeight;

                /// <summary>
                /// Raw pixel position relative to the rectangle's top-left corner; it may lie
                /// outside the box.
                /// </summary>
                public int mX, mY;
								/// <summary>
								/// Column range of Y seen at mX, used only by isEqual to drop
								/// points that land in the same column.
								/// </summary>
								int mYMin,mYMax;
                /// <summary>
                /// Each is -1, 0 or +1: before, within or after the box on that axis.
                /// </summary>
                public int mQuadrantX, mQuadrantY;
                public bool mIsInBox;
                /// <summary>
                /// Point on the box edge written by lerpTo; mX and mY are left unchanged so the
                /// next segment still clips from the true position.
                /// </summary>
                public int mLerpX, mLerpY;
                /// <summary>
                /// True until the first setValue, so an unused point never matches in isEqual.
                /// </summary>
                public bool mIsNull = true;

                public PointCal(int width, int height)
                {
                    mWidth = width;
                    mHeight = height;
                }

                /// <summary>
                /// The edges count as inside. Example with width 100 and height 50: (120, -5) gives
                /// mQuadrantX +1, mQuadrantY -1 and mIsInBox false, while (100, 50) is in the box.
                /// The Y range is reset to this single value.
                /// </summary>
                public void setValue(int x, int y)
                {
                    mX = x;
                    mY = y;

                    if (x < 0) mQuadrantX = -1;
                    else if (x > mWidth) mQuadrantX = +1;
                    else mQuadrantX = 0;

                    if (y < 0) mQuadrantY = -1;
                    else if (y > mHeight) mQuadrantY = +1;
                    else mQuadrantY = 0;

                    mIsInBox = mQuadrantX == 0 && mQuadrantY == 0;

                    mYMin = y;
                    mYMax = y;

                    mIsNull = false;
                }

                /// <summary>
                /// Turns each quadrant pair into a cell 0 to 8 of a 3 by 3 grid, row by Y and
                /// column by X, with 4 as the box itself. Example: previous point at (-5, 10) in a
                /// 100 by 50 box gives cell 3, current point (20, 10) gives cell 4, and
                /// INTERSECT_MAP[3, 4] is From.
                /// </summary>
                public static IntersectType intersectType(PointCal pi, PointCal pj)
                {
                    int i = (pi.mQuadrantY + 1) * 3 + (pi.mQuadrantX + 1);
                    int j = (pj.mQuadrantY + 1) * 3 + (pj.mQuadrantX + 1);

                    return INTERSECT_MAP[i, j];
                }

                /// <summary>
                /// Clips toward `to`: a point above or below first tries the top or bottom edge,
                /// and if that crossing falls outside the box width it tries a side edge, the left
                /// one only when the point is left of the box and the right one otherwise. It
                /// returns whether the last crossing tried lies on the box edge, and the result is
                /// stored in mLerpX and mLerpY.
                /// </summary>
                public bool lerpTo(PointCal to)
                {
                    bool lerped = false;
                    if (-1 == mQuadrantY)
                        lerped = lerpY(0, to);
                    else if (1 == mQuadrantY)
                        lerped = lerpY(mHeight, to);

                    if (!lerped)
                    {
                        if (-1 == mQuadrantX)
                            lerped = lerpX(0, to);
                        else
                            lerped = lerpX(mWidth, to);
                    }

                    return lerped;
                }

                /// <summary>
                /// Intersects the line to `to` with the horizontal line at y. Example: this (10,
                /// -20), to (60, 30), y 0: scale is 20 / 50 = 0.4 and mLerpX is 10 + round(50 *
                /// 0.4) = 30, which is within a width of 100, so it returns true.
                /// </summary>
                private bool lerpY(int y, PointCal to)
                {
                    mLerpY = y;

                    float scale = (float)(y - mY) / (float)(to.mY - mY);
                    mLerpX = mX + (int)Math.Round((to.mX - mX) * scale);

                    return (mLerpX >= 0 && mLerpX <= mWidth);
                }

                /// <summary>
                /// Intersects the line to `to` with the vertical line at x. Example: this (-20,
                /// 10), to (30, 20), x 0: scale is 20 / 50 = 0.4 and mLerpY is 10 + round(10 * 0.4)
                /// = 14, within a height of 50, so it returns true.
                /// </summary>
                private bool lerpX(int x, PointCal to)
                {
                    mLerpX = x;

                    float scale = (float)(x - mX) / (float)(to.mX - mX);
                    mLerpY = mY + (int)Math.Round((to.mY - mY) * scale);

                    return (mLerpY >= 0 && mLerpY <= mHeight);
                }
							
							/// <summary>
							/// Used to skip points that add nothing on screen: with the same
							/// column, a Y inside the tracked min and max range is treated as a
							/// duplicate. When the point widens the range it is kept and the range
							/// grows. The check compares the incoming y.
							/// </summary>
							public bool isEqual(int x, int y)
							{

							  if(this.mIsNull)
							    return false;

								// Example: with mX 40 and a range of 10 to 20, a call with (40,
								// 15) returns true and the point is skipped, while (40, 25) raises
								// mYMax to 25 and returns false, so that point is drawn.
								if(this.mX == x)
								{
									if(this.mYMax < y)
									{
										this.mYMax = y;
										return false;
									}
									if(this.mYMin > y)
									{
										this.mYMin = y;
										return false;
									}
									
									return true;
								}

								return false;
								
							}
            }

            /// <summary>
            /// Collects runs of connected points for one GraphicsPath. moveTo only records a
            /// pending start point; the first lineTo after it opens a new figure that begins there,
            /// so a move with no line after it leaves nothing in the path.
            /// </summary>
            private class KDPath
            {
                private readonly int mOffsetX;
                private readonly int mOffsetY;
                /// <summary>
                /// Pending start set by moveTo, added to the run only once a lineTo follows.
                /// </summary>
                private Point? mPrevPoint;
                /// <summary>
                /// Points of the current run that have not yet been added to mPath; flush moves
                /// them in.
                /// </summary>
                private List<Point> mPointList;
                private ChartData.PointType mPointType;
                private GraphicsPath mPath;

                public KDPath(int offsetX, int offsetY, ChartData.PointType pointType)
                {
                    mOffsetX = offsetX;
                    mOffsetY = offsetY;

                    mPrevPoint = null;
                    mPointList = new List<Point>();

                    mPointType = pointType;
                    mPath = new GraphicsPath();
                }

                /// <summary>
                /// With a pending start, begins a new figure and puts that start before this point;
                /// with none, the point extends the current run. Coordinates are shifted by the
                /// rectangle offset here.
                /// </summary>
                public void lineTo(int x, int y)
                {
                    if (mPrevPoint != null)
                    {
                        mPath.StartFigure();
                        mPointList.Add(mPrevPoint.Value);
                        mPrevPoint = null;
                    }

                    mPointList.Add(new Point(mOffsetX + x, mOffsetY + y));
                }

                /// <summary>
                /// Closes the current run first, then replaces any earlier pending start, so of
                /// several moveTo calls in a row only the last one matters.
                /// </summary>
                public void moveTo(int x, int y)
                {
                    flush();

                    mPrevPoint = new Point(mOffsetX + x, mOffsetY + y);
                }

                /// <summary>
                /// A pending start point on its own does not count, so a path that only received
                /// moveTo is empty.
                /// </summary>
                public bool isEmpty()
                {
                    return mPath.PointCount <= 0 && mPointList.Count <= 0;
                }

                /// <summary>
                /// Adds the current run to mPath as connected lines and clears it for the next run.
                /// </summary>
                private void flush()
                {
                    if (mPointList.Count > 0)
                    {
                        mPath.AddLines(mPointList.ToArray());

                        mPointList.Clear();
                    }
                }

                /// <summary>
                /// Strokes the path for line types and then places a marker on every path vertex
                /// for marker types, using lineThickness as the index into the size tables.
                /// </summary>
                public void draw(Graphics g, Pen pen, int lineThickness)
                {
                    GraphicsPath path = getPath();
                    // Only the types with a line are listed, so the WithoutLine variants match no
                    // case and get markers only.
                    switch (mPointType)
                    {
                        case ChartData.PointType.None:
                        case ChartData.PointType.Circle:
                        case ChartData.PointType.Diamond:
                        case ChartData.PointType.Rectangle:
                        case ChartData.PointType.Triangle:
                            g.DrawPath(pen, path);
                            break;
                    }

                    // The thickness check keeps the index within the size tables, and markers are
                    // drawn only when the path holds points.
                    if (mPointType != ChartData.PointType.None &&
                        0 < path.PointCount && 1 <= lineThickness && lineThickness <= 5)
                    {
                        // Markers go on every vertex, including the edge points that clipping
                        // added where a line enters or leaves the box.
                        PointF[] points = path.PathPoints;
                        switch (mPointType)
                        {
                            case ChartData.PointType.CircleWithoutLine:
                            case ChartData.PointType.Circle:
                                {
                                    Brush brush = new SolidBrush(pen.Color);
                                    // Example: thickness 3 gives size 8 and offset 4, so each
                                    // circle fills the 8 by 8 square from (x - 4, y - 4).
                                    int size = MarkCircleSize[lineThickness];
                                    int offset = size / 2;
                                    foreach (PointF point in points)
                                        g.FillEllipse(brush, point.X - offset, point.Y - offset, size, size);
                                } break;
                            case ChartData.PointType.DiamondWithoutLine:
                            case ChartData.PointType.Diamond:
                                {
                                    Brush brush = new SolidBrush(pen.Color);
                                    // Example: thickness 2 gives size 5, so the vertices sit 5
                                    // pixels above, right, below and left of the point and the
                                    // diamond is 10 pixels across.
                                    int size = MarkDiamondSize[lineThickness];

                                    PointF[] vertices = new PointF[4];
                                    for (int i = 0; i < vertices.Length; i++) vertices[i] = new PointF();

                                    foreach (PointF point in points)
                                    {
                                        vertices[0].X = point.X;
                                        vertices[0].Y = point.Y - size;

                                        vertices[1].X = point.X + size;
                                        vertices[1].Y = point.Y;

                                        vertices[2].X = point.X;
                                        vertices[2].Y = point.Y + size;

                                        vertices[3].X = point.X - size;
                                        vertices[3].Y = point.Y;

                                        g.FillPolygon(brush, vertices);
                                    }
                                } break;
                            case ChartData.PointType.RectangleWithoutLine:
                            case ChartData.PointType.Rectangle:
                                {
                                    Brush brush = new SolidBrush(pen.Color);
                                    // The square is centred like the circle: thickness 5 gives a
                                    // 12 by 12 square starting 6 pixels up and left of the point.
                                    int size = MarkRectangelSize[lineThickness];
                                    int offset = size / 2;

                                    RectangleF rect = new RectangleF();
                                    foreach (PointF point in points)
                                    {
                                        rect.X = point.X - offset;
                                        rect.Y = point.Y - offset;
                                        rect.Width = size;
                                        rect.Height = size;
                                        g.FillRectangle(brush, rect);
                                    }
                                } break;
                            case ChartData.PointType.TriangleWithoutLine:
                            case ChartData.PointType.Triangle:
                                {
                                    Brush brush = new SolidBrush(pen.Color);
                                    // Example: thickness 5 gives size 6, an apex 6 pixels above
                                    // the point and a base 6 pixels below it, 12 pixels wide.
                                    int size = MarkTriangleSize[lineThickness];
                                    PointF[] vertices = new PointF[3];
                                    for (int i = 0; i < vertices.Length; i++) vertices[i] = new PointF();
                                    foreach (PointF point in points)
                                    {
                                        vertices[0].X = point.X;
                                        vertices[0].Y = point.Y - size;

                                        vertices[1].X = point.X - size;
                                        vertices[1].Y = point.Y + size;

                                        vertices[2].X = point.X + size;
                                        vertices[2].Y = point.Y + size;

                                        g.FillPolygon(brush, vertices);
                                    }
                                } break;
                        }
                    }
                }

                /// <summary>
                /// Flushes first so the returned path also holds the current run.
                /// </summary>
                public GraphicsPath getPath()
                {
                    flush();

                    return mPath;
                }
            }
						
            /// <summary>
            /// Rectangle and value ranges fixed at construction; mHoriRange and mVertiRange are max
            /// minus min and act as divisors in the mapping.
            /// </summary>
            public readonly Rectangle mChartRect;
            public readonly double mMinX, mHoriRange;
            public readonly double mMinY, mVertiRange;
            public readonly ChartData mXData, mYData;

            /// <summary>
            /// Last accepted point and the point being added; swapPointCache exchanges them after
            /// each point, so neither object is reallocated.
            /// </summary>
            PointCal mPrevPoint, mCurPoint;
            /// <summary>
            /// Stays true until a segment or start point has actually been placed, and is shared by
            /// the before, main and after paths.
            /// </summary>
            bool mIsFirstPoint;

            /// <summary>
            /// Number of samples already read; __calculatePoints continues from here on later
            /// draws, and __calculatePointsForAnalyzed runs only while it is zero.
            /// </summary>
            int mDataIdxOffset;

            /// <summary>
            /// mPrevPath and mPostPath exist only when the Y data was analyzed at construction; the
            /// analyzed branches of calculatePoints and drawPath use them.
            /// </summary>
            KDPath mPrevPath, mPath, mPostPath;
            /// <summary>
            /// Whether and where a dot marks the joins between the before path, the main path and
            /// the after path.
            /// </summary>
            bool mShowPrevJunc, mShowPostJunc;
            Point mPrevJunction, mPostJunction;


            public GraphRect(Rectangle rect, double minX, double maxX, double minY, double maxY,
                ChartData xData, ChartData yData)
            {
                mChartRect = rect;
                mMinX = minX;
                mHoriRange = maxX - minX;
                mMinY = minY;
                mVertiRange = maxY - minY;
                mXData = xData;
                mYData = yData;

                mPrevPoint = new PointCal(rect.Width, rect.Height);
                mCurPoint = new PointCal(rect.Width, rect.Height);
                mIsFirstPoint = true;

                mDataIdxOffset = 0;

                // Every path is offset by the rectangle's top-left corner, so points are stored in
                // Graphics coordinates while the clipping works in rectangle-relative ones.
                mPath = new KDPath(rect.Left, rect.Top, yData.mPointType);
                if (yData.Data.isAnalyzed())
                {
                    mPrevPath = new KDPath(rect.Left, rect.Top, yData.mPointType);
                    mPostPath = new KDPath(rect.Left, rect.Top, yData.mPointType);
                }

                mShowPrevJunc = false;
                mShowPostJunc = false;
            }

            /// <summary>
            /// Picks the branch from isAnalyzed on each call; the non-analyzed branch appends only
            /// the samples added since the last call.
            /// </summary>
            public void calculatePoints()
            {
                if (mYData.Data.isAnalyzed())
                    __calculatePointsForAnalyzed();
                else
                    __calculatePoints();
            }

            private void __calculatePoints()
            {
                // On a later call the path restarts at the last accepted point, so new samples
                // join the earlier line instead of opening a gap.
                if (0 < mDataIdxOffset)
                    mPath.moveTo(mPrevPoint.mX, mPrevPoint.mY);

                AbstractSeriesData xData = mXData.Data;
                AbstractSeriesData yData = mYData.Data;

                // Pairs samples only up to the shorter series. Example: 120 X values, 118 Y values
                // and an offset of 100 give 18 new points, read from index 100 to 117.
                int count = Math.Min(xData.getCount(), yData.getCount()) - mDataIdxOffset;
                for (int i = mDataIdxOffset; i < mDataIdxOffset + count; i++)
                {
                    double x = xData.get(i);
                    double y = yData.get(i);

                    addPoint(x, y, mPath);
                }
                mDataIdxOffset += count;
            }

            private void __calculatePointsForAnalyzed()
            {
                // The analyzed layout is built once; later draws with unchanged ranges keep the
                // paths as they are.
                if (0 < mDataIdxOffset)
                    return;

                AbstractSeriesData xData = mXData.Data;
                AbstractAnalyzedData yData = mYData.Data as AbstractAnalyzedData;
                if (yData == null)
                    return;

                // With the offset at zero this is simply the shorter series length, which bounds
                // the after section in the branch without calcByX.
                int count = Math.Min(xData.getCount(), yData.getCount()) - mDataIdxOffset;

                int startIndex = yData.mStartIndex;
                int endIndex = yData.mEndIndex;

                // The X values at the analyzed range ends are turned into screen columns; only the
                // columns are used, so the Y passed is 0 and the Y output is discarded.
                double minX = xData.get(startIndex);
                double maxX = xData.get(endIndex);

                int minScreenX, maxScreenX, temp;
                valueToScreenPos(minX, 0, out minScreenX, out temp);
                valueToScreenPos(maxX, 0, out maxScreenX, out temp);

                if (yData.supportCalcByX())
                {
                    if (0 < minScreenX)
                    {
                        // Evaluates the curve once per pixel column left of the analyzed range.
                        // Example: minScreenX 30 gives columns 0 to 29, each turned back into an X
                        // value by xScreenPosToValue.
                        for (int i = 0; i < minScreenX; i++)
                        {
                            double x = xScreenPosToValue(i);
                            double y = yData.calcByX(x);
                            addPoint(x, y, mPrevPath);
                        }

                        // The junction is placed at the last accepted point, which swapPointCache
                        // has left in mPrevPoint, while whether it is shown comes from
                        // mCurPoint.mIsInBox.
                        mShowPrevJunc = mCurPoint.mIsInBox;
                        mPrevJunction = new Point(mChartRect.Left + mPrevPoint.mX, mChartRect.Top + mPrevPoint.mY);

                        // Makes the main path start at the junction; if the next point is clipped,
                        // __addPoint issues its own moveTo, which replaces this pending start.
                        mPath.moveTo(mPrevPoint.mX, mPrevPoint.mY);
                    }
                }
                else
                {
                    if (0 < startIndex)
                    {
                        // The count startIndex + 1 includes the first analyzed sample, so the
                        // before path ends exactly where the main path begins. Example: startIndex
                        // 40 reads samples 0 to 40.
                        IEnumerator<double> xIter = xData.iterator(0, startIndex + 1);
                        IEnumerator<double> yIter = yData.iterator(0, startIndex + 1);

                        if (xIter != null && yIter != null)
                        {
                            while (xIter.MoveNext() && yIter.MoveNext())
                            {
                                double x = xIter.Current;
                                double y = yIter.Current;
                                addPoint(x, y, mPrevPath);
                            }
                        }

                        mShowPrevJunc = mCurPoint.mIsInBox;
                        mPrevJunction = new Point(mChartRect.Left + mPrevPoint.mX, mChartRect.Top + mPrevPoint.mY);

                        mPath.moveTo(mPrevPoint.mX, mPrevPoint.mY);
                    }
                }

                {
                    // The analyzed range is inclusive at both ends, hence the + 1 in the count.
                    IEnumerator<double> xIter = xData.iterator(startIndex, endIndex - startIndex + 1);
                    IEnumerator<double> yIter = yData.iterator(startIndex, endIndex - startIndex + 1);

                    if (xIter != null && yIter != null)
                    {
                        while (xIter.MoveNext() && yIter.MoveNext())
                        {
                            double x = xIter.Current;
                            double y = yIter.Current;
                            addPoint(x, y, mPath);
                        }
                    }
                }

                if (yData.supportCalcByX())
                {
                    // Drawn only when the analyzed range ends inside the box; columns from
                    // maxScreenX to the width inclusive are evaluated, one sample per column.
                    if (maxScreenX <= mChartRect.Width)
                    {
                        mPostPath.moveTo(mPrevPoint.mX, mPrevPoint.mY);

                        mShowPostJunc = mCurPoint.mIsInBox;
                        mPostJunction = new Point(mChartRect.Left + mPrevPoint.mX, mChartRect.Top + mPrevPoint.mY);

                        for (int i = maxScreenX; i <= mChartRect.Width; i++)
                        {
                            double x = xScreenPosToValue(i);
                            double y = yData.calcByX(x);
                            addPoint(x, y, mPostPath);
                        }
                    }
                }
                else
                {
                    // Example: endIndex 80 and count 100 read 19 samples starting at 81; with
                    // endIndex 99 there is nothing after the range and no after path.
                    if ((endIndex + 1) < count)
                    {
                        mPostPath.moveTo(mPrevPoint.mX, mPrevPoint.mY);

                        mShowPostJunc = mCurPoint.mIsInBox;
                        mPostJunction = new Point(mChartRect.Left + mPrevPoint.mX, mChartRect.Top + mPrevPoint.mY);

                        IEnumerator<double> xIter = xData.iterator(endIndex + 1, count - (endIndex + 1));
                        IEnumerator<double> yIter = yData.iterator(endIndex + 1, count - (endIndex + 1));

                        if (xIter != null && yIter != null)
                        {
                            while (xIter.MoveNext() && yIter.MoveNext())
                            {
                                double x = xIter.Current;
                                double y = yIter.Current;
                                addPoint(x, y, mPostPath);
                            }
                        }
                    }
                }

                mDataIdxOffset += count;
            }

            /// <summary>
            /// Converts to pixels, drops points that add nothing in an already used column, then
            /// either looks for a first visible start or adds a clipped segment from the previous
            /// point.
            /// </summary>
            private void addPoint(double x, double y, KDPath path)
            {
                int screenX, screenY;
                valueToScreenPos(x, y, out screenX, out screenY);
                if (mPrevPoint.isEqual(screenX, screenY)) return;

                mCurPoint.setValue(screenX, screenY);

                if (mIsFirstPoint)
                    __addPointFirst(path);
                else
                    __addPoint(path);
            }

            /// <summary>
            /// Y is flipped because screen Y grows downward. Example: a 200 by 100 rectangle with X
            /// 0 to 10 and Y 0 to 50 maps (2.5, 10) to column round(0.25 * 200) = 50 and row 100 -
            /// round(0.2 * 100) = 80.
            /// </summary>
            public void valueToScreenPos(double x, double y, out int screenX, out int screenY)
            {
                screenX = (int)Math.Round((x - mMinX) / mHoriRange * mChartRect.Width);
                screenY = mChartRect.Height - (int)Math.Round((y - mMinY) / mVertiRange * mChartRect.Height);
            }

            /// <summary>
            /// Inverse of the X mapping above, computed in double: column 50 in the example gives 0
            /// + 10 * 50 / 200 = 2.5.
            /// </summary>
            private double xScreenPosToValue(int screenX)
            {
                return mMinX + (mHoriRange * screenX) / mChartRect.Width;
            }

            /// <summary>
            /// With no previous point yet, a point inside the box becomes the start and one outside
            /// is only kept as the previous point. After that, the first-point state ends only when
            /// __addPoint actually draws, so segments lying fully outside never start the path.
            /// </summary>
            private void __addPointFirst(KDPath path)
            {
                if (mPrevPoint.mIsNull)
                {
                    if (mCurPoint.mIsInBox)
                    {
                        path.moveTo(mCurPoint.mX, mCurPoint.mY);
                        mIsFirstPoint = false;
                    }

                    swapPointCache();
                }
                else
                {
                    mIsFirstPoint = !__addPoint(path);
                }
            }

            /// <summary>
            /// Clips the segment from the previous point to the current one by the cell pair in
            /// INTERSECT_MAP, adds what lies in the box to the path and returns whether anything
            /// was added. It always swaps afterwards so the current point becomes the previous one.
            /// </summary>
            private bool __addPoint(KDPath path)
            {
                bool drawn = false;
                switch (PointCal.intersectType(mPrevPoint, mCurPoint))
                {
                    case IntersectType.NotDrawing:
                        drawn = false;
                        break;

                    case IntersectType.None:
                        {
                            path.lineTo(mCurPoint.mX, mCurPoint.mY);
                            drawn = true;
                        } break;

                    case IntersectType.From:
                        {
                            // The previous point is outside: the run restarts at its edge crossing
                            // and goes to the current point.
                            mPrevPoint.lerpTo(mCurPoint);

                            path.moveTo(mPrevPoint.mLerpX, mPrevPoint.mLerpY);
                            path.lineTo(mCurPoint.mX, mCurPoint.mY);
                            drawn = true;
                        } break;

                    case IntersectType.To:
                        {
                            // The current point is outside: the line ends at its edge crossing,
                            // and a later From or Both starts a new figure.
                            mCurPoint.lerpTo(mPrevPoint);

                            path.lineTo(mCurPoint.mLerpX, mCurPoint.mLerpY);
                            drawn = true;
                        } break;

                    case IntersectType.Both:
                        {
                            // Both ends lie outside on sides that the map takes as always crossed,
                            // so both are clipped and the return values are not checked.
                            mPrevPoint.lerpTo(mCurPoint);
                            mCurPoint.lerpTo(mPrevPoint);

                            path.moveTo(mPrevPoint.mLerpX, mPrevPoint.mLerpY);
                            path.lineTo(mCurPoint.mLerpX, mCurPoint.mLerpY);
                            drawn = true;
                        } break;

                    case IntersectType.BothOrNotDrawing:
                        {
                            // Both ends lie outside where the segment may cut a corner or miss the
                            // box; a failed clip of the previous point means it misses and nothing
                            // is added.
                            if (mPrevPoint.lerpTo(mCurPoint))
                            {
                                mCurPoint.lerpTo(mPrevPoint);

                                path.moveTo(mPrevPoint.mLerpX, mPrevPoint.mLerpY);
                                path.lineTo(mCurPoint.mLerpX, mCurPoint.mLerpY);
                                drawn = true;
                            }
                            else drawn = false;
                        } break;
                }

                swapPointCache();
                return drawn;
            }

            private void swapPointCache()
            {
                PointCal temp = mPrevPoint;
                mPrevPoint = mCurPoint;
                mCurPoint = temp;
            }

            /// <summary>
            /// How a segment relates to the box: NotDrawing adds nothing, None is fully inside,
            /// From enters, To leaves, Both crosses it, and BothOrNotDrawing has to be tested.
            /// </summary>
            private enum IntersectType
            {
                NotDrawing, None, From, To, Both,
                BothOrNotDrawing
            }

            /// <summary>
            /// Indexed [previous cell, current cell]. Cells 0 to 2 are the top row (Y &lt; 0), 3 to
            /// 5 the middle row and 6 to 8 the bottom row, each from left to right, with 4 as the
            /// box.
            /// </summary>
            private static IntersectType[,] INTERSECT_MAP;
            static GraphRect()
            {
                // Any pair not set keeps the default, NotDrawing, the enum's first member; this
                // covers pairs whose ends share an outer side, such as [0, 1] or [0, 2].
                IntersectType[,] intersectMap = new IntersectType[9, 9];
                intersectMap[0, 4] = IntersectType.From;
                intersectMap[0, 5] = IntersectType.Both;
                intersectMap[0, 7] = IntersectType.Both;
                intersectMap[0, 8] = IntersectType.Both;
                intersectMap[1, 3] = IntersectType.BothOrNotDrawing;
                intersectMap[1, 4] = IntersectType.From;
                intersectMap[1, 5] = IntersectType.BothOrNotDrawing;
                intersectMap[1, 6] = IntersectType.Both;
                intersectMap[1, 7] = IntersectType.Both;
                intersectMap[1, 8] = IntersectType.Both;
                intersectMap[2, 3] = IntersectType.Both;
                intersectMap[2, 4] = IntersectType.From;
                intersectMap[2, 6] = IntersectType.Both;
                intersectMap[2, 7] = IntersectType.Both;
                intersectMap[3, 1] = IntersectType.BothOrNotDrawing;
                intersectMap[3, 2] = IntersectType.Both;
                intersectMap[3, 4] = IntersectType.From;
                intersectMap[3, 5] = IntersectType.Both;
                intersectMap[3, 7] = IntersectType.BothOrNotDrawing;
                intersectMap[3, 8] = IntersectType.Both;
                // Leaving the box to any outside cell is To; only [4, 4] is None.
                intersectMap[4, 0] = IntersectType.To;
                intersectMap[4, 1] = IntersectType.To;
                intersectMap[4, 2] = IntersectType.To;
                intersectMap[4, 3] = IntersectType.To;
                intersectMap[4, 4] = IntersectType.None;
                intersectMap[4, 5] = IntersectType.To;
                intersectMap[4, 6] = IntersectType.To;
                intersectMap[4, 7] = IntersectType.To;
                intersectMap[4, 8] = IntersectType.To;
                intersectMap[5, 0] = IntersectType.Both;
                intersectMap[5, 1] = IntersectType.BothOrNotDrawing;
                intersectMap[5, 3] = IntersectType.Both;
                intersectMap[5, 4] = IntersectType.From;
                intersectMap[5, 6] = IntersectType.Both;
                intersectMap[5, 7] = IntersectType.BothOrNotDrawing;
                intersectMap[6, 1] = IntersectType.Both;
                intersectMap[6, 2] = IntersectType.Both;
                intersectMap[6, 4] = IntersectType.From;
                intersectMap[6, 5] = IntersectType.Both;
                intersectMap[7, 0] = IntersectType.Both;
                intersectMap[7, 1] = IntersectType.Both;
                intersectMap[7, 2] = IntersectType.Both;
                intersectMap[7, 3] = IntersectType.BothOrNotDrawing;
                intersectMap[7, 4] = IntersectType.From;
                intersectMap[7, 5] = IntersectType.BothOrNotDrawing;
                intersectMap[8, 0] = IntersectType.Both;
                intersectMap[8, 1] = IntersectType.Both;
                intersectMap[8, 3] = IntersectType.Both;
                intersectMap[8, 4] = IntersectType.From;
                INTERSECT_MAP = intersectMap;
            }

            /// <summary>
            /// Returns only the main path, flushed, without the before and after paths of analyzed
            /// data.
            /// </summary>
            public GraphicsPath getPath()
            {
                return mPath.getPath();
            }

            /// <summary>
            /// Hidden series are skipped. Pens are sized by the series thickness times the factor,
            /// while marker sizes use the unscaled thickness. Example: thickness 2 and factor 1.5
            /// give a 3 pixel line with thickness 2 markers.
            /// </summary>
            public void drawPath(Graphics g, float drawLineThicknessFactor)
            {
                if (!mYData.mVisible)
                    return;

                if (!mYData.Data.isAnalyzed())
                {
                    if (!mPath.isEmpty())
                    {
												Pen pen = new Pen(mYData.mSolidBrush , mYData.mLineThickness * drawLineThicknessFactor);
												pen.LineJoin = LineJoin.Round;
                        mPath.draw(g, pen, mYData.mLineThickness);
                    }
                }
                else
                {
                    Color color = mYData.mSolidBrush.Color;
                    // Halves each colour channel and sets alpha 128. Example: (200, 100, 50)
                    // becomes (100, 50, 25) at half opacity.
                    Color prevColor = Color.FromArgb(128, color.R / 2, color.G / 2, color.B / 2);
                    Pen pen = new Pen(color, mYData.mLineThickness * drawLineThicknessFactor);
                    Pen prevPen = new Pen(prevColor, mYData.mLineThickness * drawLineThicknessFactor);
										
										pen.LineJoin = LineJoin.Round;
										prevPen.LineJoin = LineJoin.Round;
                    // The before and after paths are drawn first so the main path is painted over
                    // them where they meet.
                    if (!mPrevPath.isEmpty())
                        mPrevPath.draw(g, prevPen, mYData.mLineThickness);
                    if (!mPostPath.isEmpty())
                        mPostPath.draw(g, prevPen, mYData.mLineThickness);
                    if (!mPath.isEmpty())
                        mPath.draw(g, pen, mYData.mLineThickness);

                    // Junction dots are 5 by 5 pixels in the full series colour, centred on the
                    // stored points.
                    if (mShowPrevJunc)
                    {
                        GraphicsHelper.drawEllipse(g, mYData.mSolidBrush, mPrevJunction, new SizeF(5f,5f),
                            Alignment.Center | Alignment.Middle, true);
                    }
                    if (mShowPostJunc)
                    {
                        GraphicsHelper.drawEllipse(g, mYData.mSolidBrush, mPostJunction, new SizeF(5f, 5f),
                            Alignment.Center | Alignment.Middle, true);
                    }
                }
            }
        }


        private readonly ExperimentView mView;
        private AxisCache mXAxis;
        private List<AxisCache> mYAxis;
        private Rectangle mRectCache;
        /// <summary>
        /// Multiplies every series line thickness when pens are made; it does not change the marker
        /// sizes.
        /// </summary>
        private float mLineThickFactor;

        public LineGraphRenderer(ExperimentView view, float drawLineThicknessFactor)
        {
            mView = view;
            mYAxis = new List<AxisCache>();
            mRectCache = new Rectangle();
            mLineThickFactor = drawLineThicknessFactor;
        }

        /// <summary>
        /// Replaces the cache, so the stored range starts at zero again and the next draw counts it
        /// as changed unless the axis range is 0 to 0.
        /// </summary>
        public override void setXAxis(AxisRenderer.AxisItem xAxis)
        {
            mXAxis = new AxisCache(xAxis);
        }

        public override void addYAxis(AxisRenderer.AxisItem yAxis)
        {
            mYAxis.Add(new AxisCache(yAxis));
        }

        /// <summary>
        /// True when the X axis range, any Y axis range or a missing Y graph list needs a rebuild.
        /// </summary>
        private bool checkGraphRange()
        {
            bool changed = mXAxis.checkRange();
            foreach (AxisCache yAxis in mYAxis)
                changed = (yAxis.checkRange() || yAxis.mGraphs == null) || changed;

            return changed;
        }

        /// <summary>
        /// Rebuilds or extends the graphs and then strokes the graphs of visible axes. dataFilter,
        /// when not null, lists the chart data ids to include; forceAutoRange uses each axis's
        /// DEFAULT range instead of the cached point range.
        /// </summary>
        public override void draw(System.Drawing.Graphics g, Rectangle drawRect, 
            List<int> dataFilter, bool forceRepaint, bool forceAutoRange)
        {
            bool recalcGraph = checkGraphRange();
            // A different draw rectangle also forces a rebuild, because each GraphRect fixes its
            // rectangle at construction.
            recalcGraph = recalcGraph || forceRepaint || forceAutoRange || mRectCache != drawRect;
            mRectCache = drawRect;
            
            double xMin, xMax;
            if (forceAutoRange)
            {
                xMin = mXAxis.mAxis.mChartAxis.min(ChartAxis.RangeType.DEFAULT);
                xMax = mXAxis.mAxis.mChartAxis.max(ChartAxis.RangeType.DEFAULT);
            }
            else
            {
                xMin = mXAxis.mMin;
                xMax = mXAxis.mMax;
            }

            if (recalcGraph)
            {
                foreach (AxisCache yCache in mYAxis)
                {
                    AxisRenderer.AxisItem yAxis = yCache.mAxis;

                    double yMin, yMax;
                    if (forceAutoRange)
                    {
                        yMin = yAxis.mChartAxis.min(ChartAxis.RangeType.DEFAULT);
                        yMax = yAxis.mChartAxis.max(ChartAxis.RangeType.DEFAULT);
                    }
                    else
                    {
                        yMin = yCache.mMin;
                        yMax = yCache.mMax;
                    }

                    // Rebuilding replaces the whole list, so samples are read again from index
                    // zero and the analyzed layout is computed anew.
                    yCache.mGraphs = new List<GraphRect>();
                    foreach(ChartData chartData in yAxis.mChartAxis.mChartDatas)
                    {
                        // Filtered-out or non-drawable series get no GraphRect at all on a
                        // rebuild.
                        if (dataFilter != null && !dataFilter.Contains(chartData.mId))
                            continue;
                        
                        if (!chartData.Data.isDrawable())
                            continue; 

                        GraphRect graphRect = new GraphRect(drawRect,
                                xMin, xMax, yMin, yMax,
                                chartData.getXData(), chartData);
                        yCache.mGraphs.Add(graphRect);

                        graphRect.calculatePoints();
                    }
                }
            }
            else
            {
                // With nothing changed, each existing GraphRect only appends samples; analyzed
                // ones return at once.
                foreach (AxisCache yCache in mYAxis)
                {
                    foreach (GraphRect graphRect in yCache.mGraphs)
                        graphRect.calculatePoints();
                }
            }

            foreach (AxisCache yCache in mYAxis)
            {
                if (yCache.mAxis.isVisible())
                {
                    foreach (GraphRect graphRect in yCache.mGraphs)
                    {
                        ChartData chartData = graphRect.mYData;
                        // The filter is checked again here because a graph list kept from an
                        // earlier draw may hold series that the current filter excludes.
                        if (dataFilter != null && !dataFilter.Contains(chartData.mId))
                            continue;

                        graphRect.drawPath(g, mLineThickFactor);
                    }
                }
            }
        }

				/// <summary>
				/// Returns the sample nearest point p across all Y axes, counting only hits closer
				/// than distanceThreshold pixels; on success it sets the series id, sample index
				/// and values, otherwise the ids stay -1 and valueSet is unchanged.
				/// </summary>
				public override bool findEstimatePos(System.Drawing.Point p, double baseXValue, int distanceThreshold, out int chartDataId, out int dataIndex, ref PointD valueSet)
				{
					// Squared distances are compared so no square root is needed. Example:
					// threshold 6 gives 36, and an offset of (3, 4) gives 25, which counts as a
					// hit.
					int dth2 = distanceThreshold * distanceThreshold;
					int minDis2 = Int32.MaxValue; 

					bool findNearest = false;
					chartDataId = -1;
					dataIndex = -1;

					foreach (AxisCache axisCache in mYAxis)
					{
						// Axes without graphs are skipped; the list itself must have been built by
						// draw.
						if (axisCache.mGraphs.Count <= 0)
							continue;

						// Any graph of the axis gives the same mapping, because draw builds them
						// all with the same rectangle and ranges.
						GraphRect graphRect = axisCache.mGraphs[0];
						AxisRenderer.AxisItem yAxis = axisCache.mAxis;
						foreach (ChartData cData in yAxis.mChartAxis.mChartDatas)
						{
							// Only mVisible is checked here; neither the draw filter nor
							// isDrawable applies.
							if (!cData.mVisible)
							  continue;

							int iStart = 0, iEnd = cData.getXData().Data.getCount();
							
							int index;
							double near;

							IEnumerator<double> xIter, yIter;
							
            	// When the nearest X index is known, only samples around it are searched. Example:
            	// index 25 with 100 samples gives iStart 15 and iEnd 35, so iterator(15, 20);
            	// index 5 leaves iStart at 0 and gives iterator(0, 15).
            	if (cData.getXData().getApproximateValue(baseXValue, ApproximateOption.NEAREST, out near, out index, 0))
							{
								if ( 0 < index - 10) 
								  iStart = index - 10;

								if (index + 10 < (cData.getXData().Data.getCount()) - 1 )
								  iEnd = index + 10;
								
								xIter = cData.getXData().Data.iterator(iStart,iEnd - iStart);
								yIter = cData.Data.iterator(iStart,iEnd - iStart);
							}
							else
							{
							   // Without a nearest index the whole series is searched and iStart
							   // stays 0, so currIndex still matches the sample index.
							   xIter = cData.getXData().Data.iterator();
							   yIter = cData.Data.iterator();
							}

							
							int currIndex = iStart;
							while (xIter.MoveNext() && yIter.MoveNext())
							{
								double dataX = xIter.Current;
								double dataY = yIter.Current;

								int screenX, screenY;
								graphRect.valueToScreenPos(dataX, dataY, out screenX, out screenY);
								// valueToScreenPos is relative to the chart rectangle, so its
								// corner is added to compare with p.
								screenX += graphRect.mChartRect.Left;
								screenY += graphRect.mChartRect.Top;

								int dx = p.X - screenX;
								int dy = p.Y - screenY;
								int dis2 = dx * dx + dy * dy;

								Log.d("LineGraph", string.Format("dx : {0}, dy : {1}, dis^2 : {2}", dx, dy, dis2));

								// The comparison is strict, so of two samples at the same distance
								// the first one found is kept.
								if (dis2 < dth2 && dis2 < minDis2)
								{
									minDis2 = dis2;
									chartDataId = cData.mId;
									dataIndex = currIndex;
									valueSet.X = xIter.Current;
									valueSet.Y = yIter.Current;
									findNearest = true;
								}

								currIndex++;
							}
						}
					}

					return findNearest;
				}

    }
}
