/*
 * Handles mouse input on a chart and paints the overlay drawn on top of it: a vertical pick line
 * with per-series values, delete and analyze x-ranges with their OK buttons, an analyze hint box,
 * data tags and analysis-result boxes. The mode set by setToolbarType decides which down, move and
 * up handler receives each event. The handlers share the press position, drag flag, press kind and
 * rubber-band rectangle, so each gesture has to arrive as down, then moves, then up. Handlers
 * change the selection objects and then ask the render panel to RedrawSelection and Refresh, which
 * leads to drawSelection and drawMouseRect painting from that shared state. Tag and result labels
 * are rebuilt from the view's tables, and onDeleteButtonClick and onAnalyzeButtonClick turn a
 * finished range into event arguments for the caller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using com.bridara.common;
using com.bridara.scapp.uicommon;
using com.bridara.scapp.model;
using com.bridara.scapp.chart.Properties;

namespace com.bridara.scapp.chart
{
    /// <summary>
    /// Holds one set of selection state per chart. Positions inside the selection objects and tags
    /// are stored as axis values, not pixels, and are converted back to screen coordinates on every
    /// paint, so selections stay attached to the data when the chart is panned or zoomed.
    /// </summary>
    public class ChartSelectionRenderer
    {
        private const String TAG = "ChartSelectionRenderer";

        /// <summary>
        /// Straight-line pixel distance from the press point that a pointer must exceed before
        /// checkDragging marks the gesture as a drag; the test is strictly greater, so a move of
        /// exactly 3 still counts as a click.
        /// </summary>
        private const int DRAG_THRESHOLD = 3;
        /// <summary>
        /// Search limit handed to mRenderer.getXYValueByScreenPos in Tag mode; when that lookup
        /// reports no point within it, the click places no tag and nothing else happens.
        /// </summary>
        private const int NEAREST_POINT_THRESHOLD = 40;

        #region cursors

        /// <summary>
        /// Static, so every instance shares them; loadMouseCursor fills each one the first time an
        /// instance is constructed and they are never reset afterwards.
        /// </summary>
        static Cursor CURSOR_HAND;
        static Cursor CURSOR_HAND_GRAB;
        static Cursor CURSOR_ZOOM_IN;
        static Cursor CURSOR_ZOOM_OUT;
        static Cursor CURSOR_ERASER;
        static Cursor CURSOR_TAG;

        #endregion


        #region members

        /// <summary>
        /// Experiment whose tables, chart type, series and tags these handlers read and edit;
        /// internal so other classes in the chart assembly can reach the same view.
        /// </summary>
        internal readonly ExperimentView mView;
        
        /// <summary>
        /// Panel that repaints the chart; almost every state change here ends with RedrawSelection
        /// and Refresh on it, and panning and zooming are delegated to its moveChart and zoomChart.
        /// </summary>
        private ChartRenderPanel mChartRenderControl;
        /// <summary>
        /// Overlay panel whose cursor is swapped for each mode; it supplies the delete and analyze
        /// buttons, and its Location is subtracted when those buttons are placed over a range.
        /// </summary>
        private ChartSelectAreaPanel mSelectPanel;
        /// <summary>
        /// Supplies the graph area rectangle and the axis renderer used for every conversion
        /// between screen pixels and axis values.
        /// </summary>
        private ChartRenderer mRenderer;
        /// <summary>
        /// Used here only to flag the chart as needing to be saved after a new tag is added.
        /// </summary>
        private ChartControl mChartControl;

        #region select states

        /// <summary>
        /// Vertical pick line from Point mode; it is the only selection that clearSelection(true)
        /// keeps, so it survives switching to Hand, ZoomIn or Tag.
        /// </summary>
        private LineSelection mLineSelection;
        /// <summary>
        /// X range chosen in Delete mode; onDeleteButtonClick reads it to build the deletion
        /// request.
        /// </summary>
        internal RectSelection mDeleteRectSelection;
        /// <summary>
        /// Preview of a tag being placed, drawn while the text dialog is open and cleared as soon
        /// as that dialog closes.
        /// </summary>
        private TagSelection mTagSelection;

        #region tag/analyze box

        /// <summary>
        /// One label per DataTag in the view, built by generateDataTagBoxes or appended by
        /// generateDataTagBox. Each label's Tag holds its (ChartData, DataTag) pair so drags and
        /// edits write straight into the model. Index order matters: isGrabbable scans from the
        /// end, and mGrabTagIndex stores a position in this list.
        /// </summary>
        private List<ScTagLabel> mTagList;
        /// <summary>
        /// Result boxes for analyzed series, rebuilt wholesale by generateAnalyzeResults; hit tests
        /// and drawing cast each label's Tag back to ChartData.
        /// </summary>
        private List<ScFormularLabel> mAnalyzeList;

        #endregion


        #region analyze

        /// <summary>
        /// X range chosen in Analyze mode, turned into ChartDataAnalyzeEventArgs when
        /// onAnalyzeButtonClick runs.
        /// </summary>
        internal RectSelection mAnalyzeRectSelection;
        /// <summary>
        /// Hint box shown after the analyze setup dialog closes with OK; the next mouse press on an
        /// XY or SigPro chart hides it.
        /// </summary>
        internal RectNotiSelection mAnalyzeNotiSelection;

        /// <summary>
        /// Analyze settings copied from the setup dialog in setToolbarType and passed unchanged
        /// into the event arguments built by onAnalyzeButtonClick; they hold whatever the last
        /// accepted dialog returned.
        /// </summary>
        internal int mAnalyzeSourceChartDataId;
        internal ANALYZE_TYPE mSelectedAnalyzeType;
        internal ANALYZE_CONVERSION_TYPE mSelectedAnalyzeSubType;
        internal double[] mAnalyzeMethodParam;
        internal String mAnalyzeDataTitle;
        internal String mAnalyzeUnitName;
        #endregion


        #endregion

        #region mouse drag
        /// <summary>
        /// Opaque border pen and low-alpha fill shared by both range selections and the hint box;
        /// the pen also draws the pick line.
        /// </summary>
        private Pen mSelectAreaBorder;
        private Brush mSelectAreaBg;

        /// <summary>
        /// Reference point for drag tests and rubber-band rectangles. It is set on press, but Hand
        /// moves and Point-line moves overwrite it on every move, so in those gestures it tracks
        /// the last pointer position instead.
        /// </summary>
        private Point mMouseDownPos;
        /// <summary>
        /// Distance from a grabbed label's top-left corner to the pointer, kept so the label does
        /// not jump under the pointer while it is dragged.
        /// </summary>
        private Point mMouseDragOffset;
        /// <summary>
        /// Kind of gesture the current press started; set by the down handlers or as a side effect
        /// of isGrabbable, and put back to NONE by the up handlers.
        /// </summary>
        private MouseDownType mMouseDown;
        /// <summary>
        /// Becomes true once checkDragging sees the pointer pass DRAG_THRESHOLD; until then the
        /// gesture is treated as a click.
        /// </summary>
        private bool mMouseDragging;
        /// <summary>
        /// Rubber-band rectangle in screen pixels, built and clipped to the graph area by
        /// selectDragRect; the delete and analyze handlers read its left and right edges.
        /// </summary>
        private Rectangle mSelectRect;
        /// <summary>
        /// Tells drawMouseRect whether to outline mSelectRect; set only once a drag has passed the
        /// threshold and cleared on release.
        /// </summary>
        private bool mDrawSelectRect;
        /// <summary>
        /// Positions in mTagList and mAnalyzeList of the label under the pointer; only meaningful
        /// while mMouseDown is GRAB_TAG or GRAB_ANALYZE respectively.
        /// </summary>
        private int mGrabTagIndex;
        private int mGrabAnalyzeIndex;

        /// <summary>
        /// Current mode; onMouseDown, onMouseMove and onMouseUp switch on it to pick a handler.
        /// </summary>
        private ToolbarType mToolbarType;

        #endregion


        #endregion


        #region enums
        /// <summary>
        /// Kind of press in progress, letting the move and up handlers tell whether a press began
        /// on a label, on the graph for a given mode, or not at all.
        /// </summary>
        private enum MouseDownType
        {
            NONE,
            POINT,
            GRAB_TAG,
            GRAB_ANALYZE,
            HAND,
            ZOOM,
            ANALYZE,
            DELETE
        }
        #endregion

        #region classes
        // select line related
        private class LineSelection
        {
            /// <summary>
            /// When true only the x position is drawn; selectLineWithYValue sets it false after
            /// collecting per-series values, which also turns on the dots and value labels.
            /// </summary>
            public bool mIsXOnly;
            /// <summary>
            /// Axis x value of the line, not a pixel, so the line stays on the same data point when
            /// the chart moves.
            /// </summary>
            public double mX;
            public bool mShow;

            /// <summary>
            /// Series values at mX, one entry per series that produced a value.
            /// selectLineWithYValue only appends, so a new pick must call clear first or entries
            /// from earlier picks would pile up.
            /// </summary>
            public List<SelectItem> mYSelectCache;

            public LineSelection()
            {
                mShow = false;
                mYSelectCache = new List<SelectItem>();
            }

            public void clear()
            {
                mShow = false;
                mYSelectCache.Clear();
            }


            /// <summary>
            /// Snapshot of one series' value at the pick line. isShow reads the series' current
            /// visibility on every paint, so hiding a series hides its marker without rebuilding
            /// the cache.
            /// </summary>
            public class SelectItem
            {
                public readonly ChartData mChartData;
                public readonly double mValue;

                public SelectItem(ChartData data, double value)
                {
                    mChartData = data;
                    mValue = value;
                }

                public Boolean isShow()
                {
                    return mChartData.mVisible;
                }
            }
        }

        // select rect related
        internal class RectSelection
        {
            /// <summary>
            /// Range ends in x axis values: mX1 comes from the left edge of the drag rectangle and
            /// mX2 from the right, so mX1 always maps to the smaller pixel.
            /// </summary>
            public double mX1;
            public double mX2;
            public bool mShow;
            /// <summary>
            /// When set, drawing centres mButton on the range and makes it visible; otherwise
            /// drawing hides the button.
            /// </summary>
            public bool mShowOkButton;
            public Button mButton;

            /// <summary>
            /// Calls clear on construction so the button starts hidden before the first paint.
            /// </summary>
            public RectSelection(Button button)
            {
                mButton = button;
                clear();
            }

            /// <summary>
            /// Hides the button directly as well as through mShow, so it disappears at once rather
            /// than at the next paint. mX1 and mX2 are left as they were.
            /// </summary>
            public void clear()
            {
                mShow = false;
                mShowOkButton = false;
                mButton.Visible = false;
            }
        }

        internal class RectNotiSelection
        {
            /// <summary>
            /// Range in x axis values plus the hint text written inside the box.
            /// </summary>
            public double mX1;
            public double mX2;
            public String mText;
            public bool mShow;

            /// <summary>
            /// mShow keeps its default of false, so the box stays hidden until setToolbarType turns
            /// it on.
            /// </summary>
            public RectNotiSelection(String text)
            {
                mText = text;
            }

            public void clear()
            {
                mShow = false;
            }
        }

        // select tag related
        private class TagSelection
        {
            /// <summary>
            /// Candidate tag: the data point mX, mY and the label position mPosOffsetX,
            /// mPosOffsetY, all in axis values of mChartData.
            /// </summary>
            public ChartData mChartData;
            public double mX;
            public double mY;
            public String mText;
            public double mPosOffsetX;
            public double mPosOffsetY;
            public bool mShow;

            public void clear()
            {
                mShow = false;
            }

            /// <summary>
            /// Builds a fresh DataTag from the current fields on each call; it is used only to draw
            /// the preview and never added to the model.
            /// </summary>
            public DataTag getDataTag()
            {
                return new DataTag(mText, mX, mY, mPosOffsetX, mPosOffsetY);
            }
        }
        #endregion



        /// <summary>
        /// The select panel must already own mDeleteBtn and mAnalyzeBtn, because the RectSelection
        /// constructors hide those buttons immediately.
        /// </summary>
        public ChartSelectionRenderer(ExperimentView view, ChartRenderPanel chartRenderPanel, ChartSelectAreaPanel selectControl, ChartRenderer renderer, ChartControl chartControl)
        {
            mView = view;
            mChartRenderControl = chartRenderPanel;
            mSelectPanel = selectControl;
            mRenderer = renderer;
            mChartControl = chartControl;

            // Border is fully opaque while the fill has alpha 0x3C out of 0xFF, so the plotted
            // data remains visible beneath a selected range.
            mSelectAreaBorder = new Pen(Color.FromArgb(0xFF, 0x00, 0x4D, 0x82), 1);

            mSelectAreaBg = new SolidBrush(Color.FromArgb(0x3C, 0xd2, 0xe9, 0xff));

            mMouseDownPos = new Point();
            mSelectRect = new Rectangle();

            mLineSelection = new LineSelection();
            mDeleteRectSelection = new RectSelection(selectControl.mDeleteBtn);
            mAnalyzeRectSelection = new RectSelection(selectControl.mAnalyzeBtn);
            mAnalyzeNotiSelection = new RectNotiSelection(StringRes.@get(1138026662));
            mTagSelection = new TagSelection();

            mTagList = new List<ScTagLabel>();
            mAnalyzeList = new List<ScFormularLabel>();

            // Cursors are static, so only the first instance actually loads images; later
            // instances reuse them.
            loadMouseCursor();

        }

        /// <summary>
        /// Loads each missing cursor from an image file under res next to the assembly, passing the
        /// image path and two numbers to CursorHelper.CreateCursor. It returns early once the
        /// cursors are present, and each field is only assigned while still null, so repeated
        /// constructor calls reuse the first cursors.
        /// </summary>
        private static void loadMouseCursor()
        {
            if (null != CURSOR_HAND
                && null != CURSOR_HAND_GRAB
                && null != CURSOR_ZOOM_IN
                && null != CURSOR_ZOOM_OUT
                && null != CURSOR_ERASER)
            {
                return;     // already loaded
            }

            // Images are found relative to the assembly's folder, not the process working
            // directory.
            String assemblyPath = SystemUtil.getAssemblyPath();
            CursorConverter cc = new CursorConverter();

            if (null == CURSOR_HAND)
            {
                CURSOR_HAND = CursorHelper.CreateCursor(assemblyPath + "/res/mc_hand.png", 13, 20);
            }

            if (null == CURSOR_HAND_GRAB)
            {
                CURSOR_HAND_GRAB = CursorHelper.CreateCursor(assemblyPath + "/res/mc_hand_grab.png", 13, 20);
            }

            if (null == CURSOR_ZOOM_IN)
            {
                CURSOR_ZOOM_IN = CursorHelper.CreateCursor(assemblyPath + "/res/mc_zoom_in.png", 14, 13);
            }

            if (null == CURSOR_ZOOM_OUT)
            {
                CURSOR_ZOOM_OUT = CursorHelper.CreateCursor(assemblyPath + "/res/mc_zoom_out.png", 14, 13);
            }

            if (null == CURSOR_ERASER)
            {
                // The eraser uses the stock cross cursor rather than an image.
                CURSOR_ERASER = Cursors.Cross;
            }

            if (null == CURSOR_TAG)
            {
                CURSOR_TAG = CursorHelper.CreateCursor(assemblyPath + "/res/mc_tag.png", 5, 5);
            }

        }


        /// <remarks>
        /// return true if toolType is valid for given chart state
        /// </remarks>
        public bool setToolbarType(ToolbarType toolbarType)
        {
            // Switching mode first abandons any gesture in progress, so a half-finished drag from
            // the old mode can never reach the new mode's move or up handler.
            mToolbarType = toolbarType;
            mMouseDown = MouseDownType.NONE;
            mMouseDragging = false;
            mDrawSelectRect = false;

            // if there are no data, only point cusor is valid
            if (mView.isEmpty() && ToolbarType.Point != toolbarType)
            {
                // With no data, any mode other than Point falls back to Point and returns false so
                // the caller can reset its toolbar button.
                mToolbarType = ToolbarType.Point;

                clearSelection(false);  //clear all
                
                mSelectPanel.Cursor = Cursors.Default;
                return false;
            }

            // Point, Delete and an accepted Analyze clear every selection; Hand, ZoomIn and Tag
            // keep the pick line so its values stay readable while navigating or tagging.
            switch (toolbarType)
            {
                case ToolbarType.Point:
                    {
                        clearSelection(false);  //clear all
                        mSelectPanel.Cursor = Cursors.Default;
                    }
                    break;
                case ToolbarType.Hand:
                    {
                        clearSelection(true);   //do not clear line selection
                        mSelectPanel.Cursor = CURSOR_HAND;
                    }
                    break;
                case ToolbarType.ZoomIn:
                    {
                        clearSelection(true);   //do not clear line selection
                        mSelectPanel.Cursor = CURSOR_ZOOM_IN;
                    }
                    break;
                case ToolbarType.Delete:
                    {
                        clearSelection(false);  //clear all
                        mSelectPanel.Cursor = CURSOR_ERASER;
                    }
                    break;
                case ToolbarType.Tag:
                    {
                        clearSelection(true);   //do not clear line selection
                        mSelectPanel.Cursor = CURSOR_TAG;
                    }
                    break;
                case ToolbarType.Analyze:
                    {
                        // select default chart data for analyze
                        // 1. take x axis title from first table data
                        // 2. collect all visible data as source data selection

                        ChartDataTable firstTable = mView.mTables[0];

                        // Lists each visible series across every table, in table then series
                        // order, with its title, colour and id. The dialog below is opened with 0
                        // as its starting selection and the first table's x title, so mTables[0]
                        // must exist here.
                        List<AnalyzeSetupForm.AnalyzeSourceInfo> sourceList = new List<AnalyzeSetupForm.AnalyzeSourceInfo>();
                        foreach (ChartDataTable curTable in mView.mTables)
                        {
                            foreach (ChartData curData in curTable.mYDatas)
                            {
                                if (curData.mVisible)
                                {
                                    AnalyzeSetupForm.AnalyzeSourceInfo info = new AnalyzeSetupForm.AnalyzeSourceInfo();
                                    info.Name = curData.Data.getTitle();
                                    info.TextColor = curData.mSolidBrush.Color;
                                    info.ChartDataID = curData.mId;
                                    sourceList.Add(info);
                                }
                            }
                        }

                        // No visible series means nothing to analyze, so the mode reverts to Point
                        // and the dialog is never shown.
                        if (sourceList.Count <= 0)
                        {
                            mToolbarType = ToolbarType.Point;

                            clearSelection(false);  //clear all

                            mSelectPanel.Cursor = Cursors.Default;
                            return false;
                        }

                        AnalyzeSetupForm dialog = new AnalyzeSetupForm(sourceList, 0, firstTable.mXData.Data.getTitle());
                        // Modal with the chart's form as owner; execution waits here until the
                        // user accepts or cancels.
                        DialogResult res = dialog.ShowDialog(mChartRenderControl.FindForm());

                        if (DialogResult.OK == res)
                        {
                            // Accepting copies every chosen setting for the later OK-button click
                            // and then shows the hint box, which invites the user to drag the
                            // range to analyze.
                            clearSelection(false);  //clear all

                            mSelectPanel.Cursor = Cursors.Default;

                            //-- display selection region selector
                            mAnalyzeSourceChartDataId = dialog.AnalyzedSrcDataId;
                            mSelectedAnalyzeType = dialog.AnalyzeMethod;
                            mSelectedAnalyzeSubType = dialog.AnalyzeSubMethod;
                            mAnalyzeMethodParam = dialog.AnalyzeMethodParam;
                            mAnalyzeDataTitle = dialog.AnalyzeDataTitle;
                            mAnalyzeUnitName = dialog.AnalyzeUnitName;

                            // The hint covers the middle half of the visible x axis: an axis from
                            // 0 to 100 gives midX 50, mX1 25 and mX2 75.
                            double maxX, minX;
                            maxX = mRenderer.mAxisRenderer.mXAxis.mChartAxis.max();
                            minX = mRenderer.mAxisRenderer.mXAxis.mChartAxis.min();
                            double midX = (maxX + minX) / 2;
                            mAnalyzeNotiSelection.mX1 = (minX + midX) / 2;
                            mAnalyzeNotiSelection.mX2 = (maxX + midX) / 2;
                            mAnalyzeNotiSelection.mShow = true;
                        }
                        else
                        {
                            // Cancelling the dialog drops back to Point mode, clears everything
                            // and reports failure.
                            mToolbarType = ToolbarType.Point;

                            clearSelection(false);  //clear all

                            mSelectPanel.Cursor = Cursors.Default;
                            return false;
                        }
                    }
                    break;
                default:
                    break;
            }

            // Reached only on success; repaints the overlay so the new mode's state is visible.
            this.mChartRenderControl.RedrawSelection();
            mChartRenderControl.Refresh();

            return true;
        }

        /// <summary>
        /// Rebuilds mAnalyzeList from scratch with one box per series whose Data reports isAnalyzed
        /// and is an AbstractAnalyzedData. Analysis types without a layout in
        /// __generateAnalyzeResult return null and are left out. Boxes are added in table then
        /// series order, which also decides their drawing and hit-test order.
        /// </summary>
        internal void generateAnalyzeResults()
        {
            mAnalyzeList.Clear();
            foreach (ChartDataTable chartTable in mView.mTables)
            {
                foreach (ChartData chartData in chartTable.mYDatas)
                {
                    if (null != chartData.Data && chartData.Data.isAnalyzed())
                    {
                        AbstractAnalyzedData analyzed = chartData.Data as AbstractAnalyzedData;

                        if (null != analyzed)
                        {
                            ScFormularLabel legend = __generateAnalyzeResult(chartData, analyzed, chartData.mSolidBrush.Color);
                            if (null != legend)
                            {
                                mAnalyzeList.Add(legend);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Picks, per analysis type, the short formula text, an optional generic formula, the
        /// detailed text and the legend title, and anchors the box at the sample midway between
        /// mStartIndex and mEndIndex. All texts come from format resources, so each String.Format
        /// argument order must match its resource. The finished label is styled, measured and wired
        /// to label_TagClick.
        /// </summary>
        private ScFormularLabel __generateAnalyzeResult(ChartData chartData, AbstractAnalyzedData analyzeData, Color textColor)
        {
            ScFormularLabel isl;
            SimpleFormular defaultFormular = null;
            SimpleFormular subFormular;
            String resultFormular = null;
            String detailResult = null;
            String legendTitle = null;

            double initializedX = 0;
            double initializedY = 0;

            // Each case casts with as to the subclass its type implies; with any other subclass
            // analyzed would be null and the first member access would throw.
            ANALYZE_TYPE analyzeType = analyzeData.getAnalyzeType();
            switch (analyzeType)
            {
                #region analyze draw
                case ANALYZE_TYPE.CURVEFIT_POLYNOMIAL_2:
                    {
                        SeriesData_Polynomial analyzed = analyzeData as SeriesData_Polynomial;

                        // Integer division truncates, so indices 10 and 31 anchor the box at index
                        // 20; the anchor x and y are read from that sample.
                        int initializedIndex = (analyzed.mStartIndex + analyzed.mEndIndex) / 2;

                        initializedX = analyzed.mXData.get(initializedIndex);
                        initializedY = analyzed.get(initializedIndex);

                        // Coefficients are passed highest index first, so mCoefficients[1] fills
                        // placeholder 0 and mCoefficients[0] placeholder 1.
                        resultFormular = String.Format(StringRes.@get(-949744417), analyzed.mCoefficients[1], analyzed.mCoefficients[0]);
                        defaultFormular = SimpleFormular.parse(StringRes.@get(-600678041));
                        legendTitle = StringRes.@get(2070508536);

                        // The detail layout depends on how many standard errors the fit produced:
                        // three selects the short resource, four selects the one that also reports
                        // the point count and x span of the fitted range.
                        if (3 == analyzed.mStandardErrors.Length)
                        {
                            detailResult = String.Format(StringRes.@get(746037225),
                                analyzed.mCoefficients[1], analyzed.mCoefficients[0],
                                analyzed.mStandardErrors[2]);
                        }
                        else if (4 == analyzed.mStandardErrors.Length)
                        {
                            // Point count is mEndIndex minus mStartIndex, so indices 5 to 25
                            // report 20; the span is x at the end index minus x at the start
                            // index, followed by both ends.
                            detailResult = String.Format(StringRes.@get(746037226),
                                (analyzed.mEndIndex - analyzed.mStartIndex),
                                (analyzed.mXData.get(analyzed.mEndIndex) - analyzed.mXData.get(analyzed.mStartIndex)),
                                analyzed.mXData.get(analyzed.mEndIndex), analyzed.mXData.get(analyzed.mStartIndex),
                                analyzed.mCoefficients[1], analyzed.mCoefficients[0],
                                analyzed.mStandardErrors[3], analyzed.mStandardErrors[2]);
                        }
                        else
                        {
                            new System.ArgumentException();
                        }
                    }
                    break;
                case ANALYZE_TYPE.CURVEFIT_POLYNOMIAL_3:
                    {
                        SeriesData_Polynomial analyzed = analyzeData as SeriesData_Polynomial;

                        int initializedIndex = (analyzed.mStartIndex + analyzed.mEndIndex) / 2;

                        initializedX = analyzed.mXData.get(initializedIndex);
                        initializedY = analyzed.get(initializedIndex);

                        // Same layout as the quadratic case with one more coefficient, again
                        // passed highest index first.
                        resultFormular = String.Format(StringRes.@get(-1383769688), analyzed.mCoefficients[2], analyzed.mCoefficients[1], analyzed.mCoefficients[0]);
                        defaultFormular = SimpleFormular.parse(StringRes.@get(-1720540746));
                        legendTitle = StringRes.@get(-1410987219);

                        // Three or four standard errors again choose between the short and the
                        // long detail resource.
                        if (3 == analyzed.mStandardErrors.Length)
                        {
                            detailResult = String.Format(StringRes.@get(-1524628248),
                                analyzed.mCoefficients[2], analyzed.mCoefficients[1], analyzed.mCoefficients[0],
                                analyzed.mStandardErrors[2]);
                        }
                        else if (4 == analyzed.mStandardErrors.Length)
                        {
                            detailResult = String.Format(StringRes.@get(-1524628247),
                                (analyzed.mEndIndex - analyzed.mStartIndex),
                                (analyzed.mXData.get(analyzed.mEndIndex) - analyzed.mXData.get(analyzed.mStartIndex)),
                                analyzed.mXData.get(analyzed.mEndIndex), analyzed.mXData.get(analyzed.mStartIndex),
                                analyzed.mCoefficients[2], analyzed.mCoefficients[1], analyzed.mCoefficients[0],
                                analyzed.mStandardErrors[3], analyzed.mStandardErrors[2]
                                );
                        }
                        else
                        {
                            new System.ArgumentException();
                        }
                    }
                    break;
                case ANALYZE_TYPE.STATISTICS:
                    {
                        SeriesData_Statistics analyzed = analyzeData as SeriesData_Statistics;

                        int initializedIndex = (analyzed.mStartIndex + analyzed.mEndIndex) / 2;

                        initializedX = analyzed.mXData.get(initializedIndex);
                        initializedY = analyzed.get(initializedIndex);

                        // Statistics have no curve formula, so defaultFormular stays null and only
                        // the summary is styled below; the summary lists min, max and mean.
                        resultFormular = String.Format(StringRes.@get(-727397431),
                            analyzed.mMin, analyzed.mMax, analyzed.mMean);

                        defaultFormular = null;
                        legendTitle = StringRes.@get(1582984461);

                        // The detail lists range size and extent, then min and max each with the x
                        // where it occurs, followed by median, mean, mode with its count, delta,
                        // dispersion, standard deviation and RMSE, in the order the resource
                        // expects.
                        detailResult = String.Format(StringRes.@get(-743050365),
                                (analyzed.mEndIndex - analyzed.mStartIndex),
                                (analyzed.mXData.get(analyzed.mEndIndex) - analyzed.mXData.get(analyzed.mStartIndex)),
                                analyzed.mXData.get(analyzed.mEndIndex), analyzed.mXData.get(analyzed.mStartIndex),

                                analyzed.mMin, analyzed.mXData.get(analyzed.mMinIndex),
                                analyzed.mMax, analyzed.mXData.get(analyzed.mMaxIndex),
                                analyzed.mMedian,
                                analyzed.mMean,
                                analyzed.mModeValue, analyzed.mModeCount,
                                analyzed.mDelta,
                                analyzed.mDispersion, analyzed.mStandardDeviation, analyzed.mRMSE
                            );
                    }
                    break;
                case ANALYZE_TYPE.CURVEFIT_LOGARITMIC:
                    {
                        SeriesData_Logarithmic analyzed = analyzeData as SeriesData_Logarithmic;

                        int initializedIndex = (analyzed.mStartIndex + analyzed.mEndIndex) / 2;

                        initializedX = analyzed.mXData.get(initializedIndex);
                        initializedY = analyzed.get(initializedIndex);

                        // Logarithmic and power fits keep two named parameters mA and mB instead
                        // of a coefficient array.
                        resultFormular = String.Format(StringRes.@get(586468044), analyzed.mA, analyzed.mB);
                        defaultFormular = SimpleFormular.parse(StringRes.@get(138327282));

                        detailResult = String.Format(StringRes.@get(570815110),
                            analyzed.mA, analyzed.mB, analyzed.mRSquare, analyzed.mRMSE);

                        legendTitle = StringRes.@get(-597460967);
                    }
                    break;
                case ANALYZE_TYPE.CURVEFIT_POWERLAW:
                    {
                        SeriesData_Power analyzed = analyzeData as SeriesData_Power;

                        int initializedIndex = (analyzed.mStartIndex + analyzed.mEndIndex) / 2;

                        initializedX = analyzed.mXData.get(initializedIndex);
                        initializedY = analyzed.get(initializedIndex);

                        resultFormular = String.Format(StringRes.@get(-1589056837), analyzed.mA, analyzed.mB);
                        defaultFormular = SimpleFormular.parse(StringRes.@get(161818411));
                        // The power detail adds the standard errors of both parameters and R
                        // squared.
                        detailResult = String.Format(StringRes.@get(-1604709771),
                            analyzed.mA, analyzed.mB, analyzed.mSE_A, analyzed.mSE_B, analyzed.mRSquare);

                        legendTitle = StringRes.@get(1771858626);
                    }
                    break;
                case ANALYZE_TYPE.CURVEFIT_EXPONENTIAL_1:
                    {
                        SeriesData_Exponential analyzed = analyzeData as SeriesData_Exponential;

                        int initializedIndex = (analyzed.mStartIndex + analyzed.mEndIndex) / 2;

                        initializedX = analyzed.mXData.get(initializedIndex);
                        initializedY = analyzed.get(initializedIndex);

                        // The three exponential variants share one legend title resource and
                        // differ in how many coefficients the summary shows: two, three or four.
                        resultFormular = String.Format(StringRes.@get(2108346761), analyzed.mCoefficients[1], analyzed.mCoefficients[0]);
                        defaultFormular = SimpleFormular.parse(StringRes.@get(-641513683));
                        // Reads mStandardErrors at indices 0 to 2, so this variant needs at least
                        // three entries.
                        detailResult = String.Format(StringRes.@get(2092693827),
                            analyzed.mCoefficients[1], analyzed.mCoefficients[0],
                            analyzed.mStandardErrors[0], analyzed.mStandardErrors[1], analyzed.mStandardErrors[2]);
                        legendTitle = StringRes.@get(-597464454);

                    }
                    break;
                case ANALYZE_TYPE.CURVEFIT_EXPONENTIAL_2:
                    {
                        SeriesData_Exponential analyzed = analyzeData as SeriesData_Exponential;

                        int initializedIndex = (analyzed.mStartIndex + analyzed.mEndIndex) / 2;

                        initializedX = analyzed.mXData.get(initializedIndex);
                        initializedY = analyzed.get(initializedIndex);

                        resultFormular = String.Format(StringRes.@get(886784176), analyzed.mCoefficients[2], analyzed.mCoefficients[1], analyzed.mCoefficients[0]);
                        defaultFormular = SimpleFormular.parse(StringRes.@get(-1869912722));
                        // Only the first two standard errors are read for this variant.
                        detailResult = String.Format(StringRes.@get(871131242),
                            analyzed.mCoefficients[2], analyzed.mCoefficients[1], analyzed.mCoefficients[0],
                            analyzed.mStandardErrors[0], analyzed.mStandardErrors[1]);
                        legendTitle = StringRes.@get(-597464454);
                    }
                    break;
                case ANALYZE_TYPE.CURVEFIT_EXPONENTIAL_3:
                    {
                        SeriesData_Exponential analyzed = analyzeData as SeriesData_Exponential;

                        int initializedIndex = (analyzed.mStartIndex + analyzed.mEndIndex) / 2;

                        initializedX = analyzed.mXData.get(initializedIndex);
                        initializedY = analyzed.get(initializedIndex);

                        resultFormular = String.Format(StringRes.@get(1965473944), analyzed.mCoefficients[3], analyzed.mCoefficients[2], analyzed.mCoefficients[1], analyzed.mCoefficients[0]);
                        defaultFormular = SimpleFormular.parse(StringRes.@get(-58319546));
                        detailResult = String.Format(StringRes.@get(1949821010),
                            analyzed.mCoefficients[3], analyzed.mCoefficients[2], analyzed.mCoefficients[1], analyzed.mCoefficients[0],
                            analyzed.mStandardErrors[0], analyzed.mStandardErrors[1]);
                        legendTitle = StringRes.@get(-597464454);
                    }
                    break;
                case ANALYZE_TYPE.CURVEFIT_OSCILLATION_SINE:
                    {
                        SeriesData_Oscillationn analyzed = analyzeData as SeriesData_Oscillationn;

                        int initializedIndex = (analyzed.mStartIndex + analyzed.mEndIndex) / 2;

                        initializedX = analyzed.mXData.get(initializedIndex);
                        initializedY = analyzed.get(initializedIndex);

                        // Sine fit: the summary shows the first two coefficients in ascending
                        // order, and the detail also reports point count, mBeta, mOmega and mRmse.
                        resultFormular = String.Format(StringRes.@get(-47477319), analyzed.mCoefficients[0], analyzed.mCoefficients[1]);
                        defaultFormular = SimpleFormular.parse(StringRes.@get(138328957));
                        detailResult = String.Format(StringRes.@get(-63130253),
                            (analyzed.mEndIndex - analyzed.mStartIndex),
                            analyzed.mCoefficients[0], analyzed.mCoefficients[1], analyzed.mBeta, analyzed.mOmega, analyzed.mRmse);
                        legendTitle = StringRes.@get(-597459292);
                    }
                    break;
                #endregion
                // Analysis types without a layout produce no box, and the caller skips the null.
                default:
                    return null;
            }

            // The summary is always parsed and styled with the series colour; the generic formula
            // is styled only when the type has one.
            subFormular = SimpleFormular.parse(resultFormular);
            subFormular.setConfig(ChartSetting.CHART_FONT_BOX, ChartSetting.DIALOG_FONT_UPPER_LOWER_CHAR, textColor);
            if (null != defaultFormular)
            {
                defaultFormular.setConfig(ChartSetting.CHART_FONT_BOX, ChartSetting.DIALOG_FONT_UPPER_LOWER_CHAR, textColor);
            }

            // Hit-testing and drawing later cast this label's Tag to ChartData; the anchor is the
            // midpoint sample found above.
            isl = new ScFormularLabel(legendTitle, defaultFormular, subFormular, detailResult, chartData, initializedX, initializedY, analyzeData.isDrawable());
            isl.BorderColor = Color.Black;
            isl.BorderThickness = 1;
            isl.BackgroundColor = Color.BlanchedAlmond;
            isl.Padding = new Padding(0);
            // Measured once up front; drawing measures again with the real Graphics before each
            // render.
            isl.measure(null);

            // A click on the box routes to label_TagClick, which opens the read-only detail dialog
            // for formula labels.
            isl.TagClick += new ScLabel.TagEventHandler(label_TagClick);

            return isl;
        }

        /// <summary>
        /// Rebuilds mTagList with one transparent, borderless label per DataTag on every series,
        /// coloured like its series. Storing the (ChartData, DataTag) pair in Tag lets drags and
        /// edits write straight back into the model.
        /// </summary>
        internal void generateDataTagBoxes()
        {
            mTagList.Clear();

            foreach (ChartDataTable chartTable in mView.mTables)
            {
                foreach (ChartData chartData in chartTable.mYDatas)
                {
                    foreach (DataTag tag in chartData.mTags)
                    {
                        ScTagLabel simpleTagLabel = new ScTagLabel();
                        simpleTagLabel.Tag = new Pair<ChartData, DataTag>(chartData, tag);
                        simpleTagLabel.BorderColor = Color.Transparent;
                        simpleTagLabel.BorderThickness = 0;
                        simpleTagLabel.BackgroundColor = Color.Transparent;
                        simpleTagLabel.Padding = new Padding(0);
                        simpleTagLabel.Text = tag.mText;
                        simpleTagLabel.TextFont = ChartSetting.CHART_FONT_BOX;
                        simpleTagLabel.TextColor = chartData.mSolidBrush.Color;

                        simpleTagLabel.TagClick += new ScLabel.TagEventHandler(label_TagClick);

                        simpleTagLabel.measure(null);
                        mTagList.Add(simpleTagLabel);
                    }
                }
            }
        }

        /// <summary>
        /// Appends one label for a newly created tag without rebuilding the whole list; its setup
        /// matches generateDataTagBoxes so both kinds of label behave alike.
        /// </summary>
        internal void generateDataTagBox(ChartData chartData, DataTag tag)
        {
            ScTagLabel simpleTagLabel = new ScTagLabel();
            simpleTagLabel.Tag = new Pair<ChartData, DataTag>(chartData, tag);
            simpleTagLabel.BorderColor = Color.Transparent;
            simpleTagLabel.BorderThickness = 0;
            simpleTagLabel.BackgroundColor = Color.Transparent;
            simpleTagLabel.Padding = new Padding(0);
            simpleTagLabel.Text = tag.mText;
            simpleTagLabel.TextFont = ChartSetting.CHART_FONT_BOX;
            simpleTagLabel.TextColor = chartData.mSolidBrush.Color;

            simpleTagLabel.TagClick += new ScLabel.TagEventHandler(label_TagClick);

            simpleTagLabel.measure(null);
            mTagList.Add(simpleTagLabel);
        }

        /// <summary>
        /// Reached through onClick when a label is released without dragging. The exact runtime
        /// type picks the branch: tag labels get an edit dialog, formula labels a read-only detail
        /// dialog.
        /// </summary>
        void label_TagClick(object sender, ScLabel.TagEventArgs e)
        {
            if (sender.GetType().Equals(typeof(ScTagLabel)))
            {
                ScTagLabel labelClicked = (ScTagLabel)sender;
                Pair<ChartData, DataTag> tag = (Pair<ChartData, DataTag>)labelClicked.Tag;
                ChartData chartData = tag.first;
                DataTag dataTag = tag.second;

                String inputDialogTitle = StringRes.@get(-407948696);
                String[] buttonLabels = new String[3] { 
                                    StringRes.@get(-1062620551)
                                    , StringRes.@get(-1070153320)
                                    , StringRes.@get(-793855136)};

                // The dialog opens with the label's current text from the event; its three buttons
                // carry custom captions and return Cancel, Yes and No, handled below as modify,
                // delete and close.
                InputDialog inputDialog = new InputDialog(inputDialogTitle, InputType.LineText, null, InputDialogButtons.All, e.text, buttonLabels);
                inputDialog.fitToScreenCenter();

                DialogResult res = inputDialog.ShowDialog();

                switch (res)
                {
                    // Modify writes the new text to both the label and the DataTag, keeping the
                    // overlay and the saved model in step.
                    case DialogResult.Cancel:    // Modify
                        {
                            labelClicked.Text = inputDialog.TextValue;

                            dataTag.mText = inputDialog.TextValue;
                        }
                        break;
                    case DialogResult.Yes:    // Delete
                        {
                            // Delete removes the label from the overlay and the tag from its
                            // series, so it is gone from both.
                            this.mTagList.Remove(labelClicked);

                            chartData.mTags.Remove(dataTag);
                        }
                        break;
                    case DialogResult.No:    // Close
                        {
                        }
                        break;
                }

                // Repaints after every outcome, including close.
                mChartRenderControl.RedrawSelection();
                mChartRenderControl.Refresh();
            }
            else if (sender.GetType().Equals(typeof(ScFormularLabel)))
            {
                ScFormularLabel labelClicked = (ScFormularLabel)sender;

                // Shows the title, generic formula and detail text stored when the box was built.
                AnalyzeDetailResultDialog dialog
                    = new AnalyzeDetailResultDialog(
                        labelClicked.FormularName, labelClicked.DefaultFormular, labelClicked.DetailResult);

                dialog.ShowDialog();
            }
        }


        #region event handler
        /// <summary>
        /// Routes a press by chart type and mode. XY and SigPro charts support every mode and first
        /// hide the analyze hint box; TIME charts react only to ZoomIn, and other chart types
        /// ignore presses.
        /// </summary>
        public void onMouseDown(MouseEventArgs e)
        {
            if (ChartType.XY == mView.mChartType
                || ChartType.SigPro == mView.mChartType)
            {
                mAnalyzeNotiSelection.clear();

                switch (this.mToolbarType)
                {
                    case ToolbarType.Point:
                        onMouseDown_Point(e);
                        break;
                    case ToolbarType.Hand:
                        onMouseDown_Hand(e);
                        break;
                    case ToolbarType.ZoomIn:
                        onMouseDown_ZoomIn(e);
                        break;
                    case ToolbarType.Delete:
                        onMouseDown_Delete(e);
                        break;
                    case ToolbarType.Tag:
                        onMouseDown_Tag(e);
                        break;
                    case ToolbarType.Analyze:
                        onMouseDown_Analyze(e);
                        break;
                    default:
                        break;
                }
            }
            else if (ChartType.TIME == mView.mChartType)
            {
                switch (this.mToolbarType)
                {
                    case ToolbarType.ZoomIn:
                        onMouseDown_ZoomIn(e);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Same routing as onMouseDown; Tag mode does nothing on move or release because a tag is
        /// placed entirely on press.
        /// </summary>
        public void onMouseMove(MouseEventArgs e)
        {
            if (ChartType.XY == mView.mChartType
                || ChartType.SigPro == mView.mChartType)
            {
                switch (this.mToolbarType)
                {
                    case ToolbarType.Point:
                        onMouseMove_Point(e);
                        break;
                    case ToolbarType.Hand:
                        onMouseMove_Hand(e);
                        break;
                    case ToolbarType.ZoomIn:
                        onMouseMove_ZoomIn(e);
                        break;
                    case ToolbarType.Delete:
                        onMouseMove_Delete(e);
                        break;
                    case ToolbarType.Tag:
                        break;
                    case ToolbarType.Analyze:
                        onMouseMove_Analyze(e);
                        break;
                    default:
                        break;
                }
            }
            else if (ChartType.TIME == mView.mChartType)
            {
                switch (this.mToolbarType)
                {
                    case ToolbarType.ZoomIn:
                        onMouseMove_ZoomIn(e);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Same routing again; each up handler puts mMouseDown back to NONE and clears
        /// mMouseDragging so the next gesture starts clean.
        /// </summary>
        public void onMouseUp(MouseEventArgs e)
        {
            if (ChartType.XY == mView.mChartType
                || ChartType.SigPro == mView.mChartType)
            {
                switch (this.mToolbarType)
                {
                    case ToolbarType.Point:
                        onMouseUp_Point(e);
                        break;
                    case ToolbarType.Hand:
                        onMouseUp_Hand(e);
                        break;
                    case ToolbarType.ZoomIn:
                        onMouseUp_ZoomIn(e);
                        break;
                    case ToolbarType.Delete:
                        onMouseUp_Delete(e);
                        break;
                    case ToolbarType.Tag:
                        break;
                    case ToolbarType.Analyze:
                        onMouseUp_Analyze(e);
                        break;
                    default:
                        break;
                }
            }
            else if (ChartType.TIME == mView.mChartType)
            {
                switch (this.mToolbarType)
                {
                    case ToolbarType.ZoomIn:
                        onMouseUp_ZoomIn(e);
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        #region selection control
        /// <summary>
        /// A left press either grabs the topmost tag or result box under the pointer or starts a
        /// pick line; a right press clears the pick line.
        /// </summary>
        private void onMouseDown_Point(MouseEventArgs e)
        {
            mMouseDragging = false;
            mDrawSelectRect = false;

            if (MouseButtons.Left == e.Button)
            {
                // isGrabbable also sets mMouseDown to GRAB_TAG or GRAB_ANALYZE on a hit, and the
                // branch below reads that side effect to know which list the index belongs to.
                int index = isGrabbable(e.Location);
                mMouseDownPos = e.Location;

                if (0 <= index)
                {
                    ScLabel grabbed = null;
                    if (MouseDownType.GRAB_TAG == mMouseDown)
                    {
                        mGrabTagIndex = index;
                        grabbed = mTagList[index];
                    }
                    else if (MouseDownType.GRAB_ANALYZE == mMouseDown)
                    {
                        mGrabAnalyzeIndex = index;
                        grabbed = mAnalyzeList[index];
                    }

                    // Pressing at (120, 80) on a label at (100, 70) stores offset (20, 10); moving
                    // to (150, 90) then places the label at (130, 80).
                    mMouseDragOffset = new Point(e.Location.X - grabbed.Location.X, e.Location.Y - grabbed.Location.Y);
                }
                else
                {
                    // No label under the pointer: start an x-only pick line that follows the
                    // pointer until release.
                    mMouseDown = MouseDownType.POINT;
                    selectDragLine(e.Location);
                }
            }
            else if (MouseButtons.Right == e.Button)
            {
                // A right click dismisses the pick line and its value labels.
                mLineSelection.clear();

                mChartRenderControl.RedrawSelection();
                mChartRenderControl.Refresh();
            }
        }


        /// <summary>
        /// With the left button held it moves the pick line or the grabbed label; with no button
        /// held it only sets the cursor to show whether a label lies under the pointer.
        /// </summary>
        private void onMouseMove_Point(MouseEventArgs e)
        {
            if (MouseButtons.Left == e.Button)
            {
                if (MouseDownType.POINT == mMouseDown)
                {
                    // While picking, the line follows only the pointer's x; per-series values are
                    // computed once on release.
                    mMouseDownPos = e.Location;

                    selectDragLine(e.Location);
                }
                else if (MouseDownType.GRAB_TAG == mMouseDown)
                {
                    ScLabel label = mTagList[mGrabTagIndex];
                    Pair<ChartData, DataTag> tag = (Pair<ChartData, DataTag>)label.Tag;
                    ChartData chartData = tag.first;
                    DataTag dataTag = tag.second;

                    // The label's new top-left is the pointer minus the grab offset.
                    label.Location = new Point(e.Location.X - mMouseDragOffset.X, e.Location.Y - mMouseDragOffset.Y);

                    AxisRenderer axisRenderer = mRenderer.mAxisRenderer;
                    double offsetX;
                    // The label's corner is converted back to axis values and saved in the
                    // DataTag, so the new position is kept in chart units and follows later pan
                    // and zoom.
                    axisRenderer.getXAxisValueByScreenPos(label.Location.X, out offsetX);
                    double offsetY;
                    axisRenderer.getYAxisValueByScreenPos(chartData.mId, label.Location.Y, out offsetY);

                    dataTag.mPosOffsetX = offsetX;
                    dataTag.mPosOffsetY = offsetY;
                }
                else if (MouseDownType.GRAB_ANALYZE == mMouseDown)
                {
                    ScFormularLabel label = mAnalyzeList[mGrabAnalyzeIndex];
                    ChartData chartData = (ChartData)label.Tag;

                    label.Location = new Point(e.Location.X - mMouseDragOffset.X, e.Location.Y - mMouseDragOffset.Y);

                    AxisRenderer axisRenderer = mRenderer.mAxisRenderer;
                    double offsetX;
                    axisRenderer.getXAxisValueByScreenPos(label.Location.X, out offsetX);
                    double offsetY;
                    axisRenderer.getYAxisValueByScreenPos(chartData.mId, label.Location.Y, out offsetY);
                    // Result boxes keep the same kind of axis-value offset on the label itself
                    // rather than in a model object.
                    label.OffsetX = offsetX;
                    label.OffsetY = offsetY;
                }

                mChartRenderControl.RedrawSelection();
                mChartRenderControl.Refresh();
            }
            else if (MouseButtons.None == e.Button)
            {
                // Hover test only; isGrabbable still writes mMouseDown, which the next press
                // overwrites.
                int index = isGrabbable(e.Location);
                if (0 <= index)
                {
                    mSelectPanel.Cursor = System.Windows.Forms.Cursors.Hand;
                }
                else
                {
                    mSelectPanel.Cursor = System.Windows.Forms.Cursors.Arrow;
                }
            }
        }

        /// <summary>
        /// On a left release a pick line is replaced by one snapped to the data with its values,
        /// and a grabbed label that moved no farther than DRAG_THRESHOLD counts as a click and
        /// opens its dialog.
        /// </summary>
        private void onMouseUp_Point(MouseEventArgs e)
        {
            if (MouseButtons.Left == e.Button)
            {
                if (MouseDownType.POINT == mMouseDown)
                {
                    // Clearing first empties mYSelectCache so values from the previous pick do not
                    // pile up.
                    mLineSelection.clear();

                    selectLineWithYValue(e.Location);
                }
                else if (MouseDownType.GRAB_TAG == mMouseDown)
                {
                    // Label drags never set mMouseDragging during moves, so only the distance from
                    // the press point to the release decides click versus drag: releasing 2 right
                    // and 2 down is about 2.8 pixels and counts as a click.
                    checkDragging(e.Location, DRAG_THRESHOLD);

                    if (false == mMouseDragging)
                    {
                        mTagList[mGrabTagIndex].onClick();
                    }
                }
                else if (MouseDownType.GRAB_ANALYZE == mMouseDown)
                {
                    checkDragging(e.Location, DRAG_THRESHOLD);

                    if (false == mMouseDragging)
                    {
                        mAnalyzeList[mGrabAnalyzeIndex].onClick();
                    }
                }
            }

            // Reset after every release so the next press starts from NONE.
            mMouseDown = MouseDownType.NONE;
            mMouseDragging = false;
        }


        /// <summary>
        /// Returns the index of the label under position, or -1. Tags are tested before result
        /// boxes, and each list from last to first so the label drawn last, which sits on top,
        /// wins; labels of hidden series are skipped. On a hit it records which list matched in
        /// mMouseDown.
        /// </summary>
        private int isGrabbable(Point position)
        {
            // test tag box
            if (null != mTagList && 0 < mTagList.Count)
            {
                AxisRenderer axisRenderer = mRenderer.mAxisRenderer;

                for (int i = mTagList.Count - 1; 0 <= i; i--)
                {
                    Pair<ChartData, DataTag> pair = (Pair<ChartData, DataTag>)mTagList[i].Tag;
                    ChartData chartData = pair.first;
                    if (chartData.mVisible && mTagList[i].hitTest(position))
                    {
                        mMouseDown = MouseDownType.GRAB_TAG;
                        return i;
                    }
                }
            }

            // test analyze result box
            if (null != mAnalyzeList && 0 < mAnalyzeList.Count)
            {
                for (int i = mAnalyzeList.Count - 1; 0 <= i; i--)
                {
                    ChartData chartData = (ChartData)mAnalyzeList[i].Tag;
                    if (chartData.mVisible && mAnalyzeList[i].hitTest(position))
                    {
                        mMouseDown = MouseDownType.GRAB_ANALYZE;
                        return i;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Starts a pan: records the press point and shows the grabbing cursor.
        /// </summary>
        private void onMouseDown_Hand(MouseEventArgs e)
        {
            mMouseDragging = false;
            mDrawSelectRect = false;

            if (MouseButtons.Left == e.Button)
            {
                mMouseDown = MouseDownType.HAND;
                mMouseDownPos = e.Location;

                mSelectPanel.Cursor = CURSOR_HAND_GRAB;
            }
        }

        private void onMouseMove_Hand(MouseEventArgs e)
        {
            if (MouseButtons.Left == e.Button
                && MouseDownType.HAND == mMouseDown)
            {
                // Panning begins only after the pointer passes DRAG_THRESHOLD; from then on each
                // move pans by the change since the previous move.
                if (false == mMouseDragging)
                {
                    checkDragging(e.Location, DRAG_THRESHOLD);
                }
                else
                {
                    // move chart
                    int dx = e.Location.X - mMouseDownPos.X;
                    // moveChart gets the negated x change and the y change as is: dragging 10
                    // right and 5 down calls moveChart(-10, 5).
                    int dy = e.Location.Y - mMouseDownPos.Y;
                    if (0 != dx || 0 != dy)
                    {
                        mChartRenderControl.moveChart(-dx, dy);
                    }

                    // Moving the reference point to the current location keeps each call
                    // incremental, so the total pan equals the total drag.
                    mMouseDownPos = e.Location;
                }

            }
        }


        /// <summary>
        /// Applies any movement since the last move event, then restores the open-hand cursor.
        /// </summary>
        private void onMouseUp_Hand(MouseEventArgs e)
        {
            if (MouseButtons.Left == e.Button && mMouseDragging)
            {
                // move chart
                int dx = e.Location.X - mMouseDownPos.X;
                int dy = e.Location.Y - mMouseDownPos.Y;
                if (0 != dx || 0 != dy)
                {
                    mChartRenderControl.moveChart(-dx, dy);
                }
            }

            mMouseDown = MouseDownType.NONE;
            mMouseDragging = false;

            mSelectPanel.Cursor = CURSOR_HAND;
        }

        /// <summary>
        /// A left press starts a possible zoom rectangle; a right press only shows the zoom-out
        /// cursor, because zooming out happens on release.
        /// </summary>
        private void onMouseDown_ZoomIn(MouseEventArgs e)
        {
            mMouseDragging = false;
            mDrawSelectRect = false;

            if (MouseButtons.Left == e.Button)
            {
                mSelectPanel.Cursor = CURSOR_ZOOM_IN;

                mMouseDown = MouseDownType.ZOOM;
                mMouseDownPos = e.Location;
            }
            else if (MouseButtons.Right == e.Button)
            {
                mSelectPanel.Cursor = CURSOR_ZOOM_OUT;
            }
        }

        private void onMouseMove_ZoomIn(MouseEventArgs e)
        {
            if (MouseButtons.Left == e.Button
                && MouseDownType.ZOOM == mMouseDown)
            {
                if (false == mMouseDragging)
                {
                    checkDragging(e.Location, DRAG_THRESHOLD);
                }
                else
                {
                    // TIME charts use the full graph width and follow the pointer only in y; other
                    // charts follow the pointer on both axes.
                    if (ChartType.TIME != mView.mChartType)
                    {
                        selectDragRect(e.Location, false, false);

                        mDrawSelectRect = true;
                        mChartRenderControl.Refresh();
                    }
                    else
                    {
                        selectDragRect(e.Location, false, true);

                        mDrawSelectRect = true;
                        mChartRenderControl.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the zoom target: a dragged rectangle, or for a plain left click a box around the
        /// pointer two thirds of the graph size, or for a right click one and a half times that
        /// size. A drag with zero width or height zooms nothing.
        /// </summary>
        private void onMouseUp_ZoomIn(MouseEventArgs e)
        {
            Rectangle zoomRect = new Rectangle();
            bool doZoom = false;

            if (MouseButtons.Left == e.Button)
            {
                if (mMouseDragging)
                {
                    if (mSelectRect.Width == 0 || mSelectRect.Height == 0)
                    {
                        doZoom = false;
                    }
                    else
                    {
                        zoomRect = mSelectRect;
                        doZoom = true;
                    }
                }
                else
                {
                    zoomRect = getZoomRect(e.Location, mRenderer.mGraphAreaRect, true);
                    doZoom = true;
                }
            }
            else if (MouseButtons.Right == e.Button)
            {
                zoomRect = getZoomRect(e.Location, mRenderer.mGraphAreaRect, false);
                doZoom = true;
            }

            mMouseDown = MouseDownType.NONE;
            mMouseDragging = false;
            mDrawSelectRect = false;

            // State and cursor are reset before zooming, whether or not a zoom happens.
            mSelectPanel.Cursor = CURSOR_ZOOM_IN;

            if (doZoom)
            {
                mChartRenderControl.zoomChart(zoomRect);
            }
        }

        /// <summary>
        /// Records the press point for a possible delete range; only the left button starts one.
        /// </summary>
        private void onMouseDown_Delete(MouseEventArgs e)
        {
            mMouseDragging = false;
            mDrawSelectRect = false;

            if (MouseButtons.Left == e.Button)
            {
                mMouseDown = MouseDownType.DELETE;
                mMouseDownPos = e.Location;
            }
        }

        private void onMouseMove_Delete(MouseEventArgs e)
        {
            if (MouseButtons.Left == e.Button
                && MouseDownType.DELETE == mMouseDown)
            {
                if (false == mMouseDragging)
                {
                    checkDragging(e.Location, DRAG_THRESHOLD);
                }
                else
                {
                    // Delete ranges always span the whole graph height; only x comes from the
                    // drag.
                    selectDragRect(e.Location, true, false);

                    mDrawSelectRect = true;
                    mChartRenderControl.Refresh();
                }
            }
        }

        /// <summary>
        /// Converts the clipped rectangle's left and right edges to axis values and shows the range
        /// with its button. A drag that ends with zero width hides the range; a release without a
        /// drag leaves any earlier range as it was.
        /// </summary>
        private void onMouseUp_Delete(MouseEventArgs e)
        {
            if (MouseButtons.Left == e.Button && mMouseDragging)
            {
                if (0 < mSelectRect.Width)
                {
                    double data;
                    mRenderer.mAxisRenderer.getXAxisValueByScreenPos(mSelectRect.Left, out data);
                    mDeleteRectSelection.mX1 = data;

                    mRenderer.mAxisRenderer.getXAxisValueByScreenPos(mSelectRect.Right, out data);
                    mDeleteRectSelection.mX2 = data;

                    mDeleteRectSelection.mShow = true;
                    mDeleteRectSelection.mShowOkButton = true;
                }
                else
                {
                    mDeleteRectSelection.mShow = false;
                }
            }

            mMouseDown = MouseDownType.NONE;
            mMouseDragging = false;
            mDrawSelectRect = false;

            mChartRenderControl.RedrawSelection();
            mChartRenderControl.Refresh();
        }

        /// <summary>
        /// Returns the range for the caller to delete, or null when no range is shown or the view
        /// refuses deletion, in which case a toast explains why.
        /// </summary>
        internal ChartDataRangeDeleteEventArgs onDeleteButtonClick()
        {
            if (mDeleteRectSelection.mShow)
            {
                if (mView.canDataDelete())
                {
                    // clear only hides the range and its button; mX1 and mX2 keep their values, so
                    // they are still read into the event arguments below.
                    mDeleteRectSelection.clear();

                    mChartRenderControl.RedrawSelection();

                    ChartDataRangeDeleteEventArgs args = new ChartDataRangeDeleteEventArgs(mView.mId, mDeleteRectSelection.mX1, mDeleteRectSelection.mX2);

                    return args;
                }
                else
                {
                    Toast.makeText(StringRes.@get(-2008848048), 3000L, Toast.MsgType.None, true);
                }
            }

            return null;
        }

        /// <summary>
        /// Places a tag in one step: find the data point near the click, show a preview, ask for
        /// the text, then store a DataTag on the series. The click point becomes the label position
        /// and the found point its anchor.
        /// </summary>
        private void onMouseDown_Tag(MouseEventArgs e)
        {
            if (MouseButtons.Left == e.Button)
            {
                // find nearest point
                int iDataIndex;
                int iPointIndex;
                PointD resultPoint = new PointD();
                // Finds the nearest data point within NEAREST_POINT_THRESHOLD; on failure the
                // whole handler does nothing.
                if (mRenderer.getXYValueByScreenPos(e.Location, NEAREST_POINT_THRESHOLD, out iDataIndex, out iPointIndex, ref resultPoint))
                {
                    // get point offset
                    double offsetX;
                    // iDataIndex serves both as the series id for the y conversion and as the key
                    // for getChartData.
                    mRenderer.mAxisRenderer.getXAxisValueByScreenPos(e.Location.X, out offsetX);
                    double offsetY;
                    mRenderer.mAxisRenderer.getYAxisValueByScreenPos(iDataIndex, e.Location.Y, out offsetY);

                    // get composite data string
                    ChartData chartData = mView.getChartData(iDataIndex);
                    // The default tag text is the found point's y value, formatted the way the y
                    // axis formats it.
                    String tagText = mRenderer.mAxisRenderer.getYAxisValueString(chartData.mId, resultPoint.Y);

                    //------------  setting tag selection
                    mTagSelection.mX = resultPoint.X;
                    mTagSelection.mY = resultPoint.Y;
                    mTagSelection.mPosOffsetX = offsetX;
                    mTagSelection.mPosOffsetY = offsetY;
                    mTagSelection.mShow = true;
                    mTagSelection.mChartData = chartData;
                    mTagSelection.mText = tagText;

                    // Drag state is cleared because this mode has no move or release handling.
                    mMouseDown = MouseDownType.NONE;
                    mMouseDragging = false;
                    mDrawSelectRect = false;

                    mChartRenderControl.RedrawSelection();
                    mChartRenderControl.Refresh();

                    // get tag body input
                    InputDialog dlg = new InputDialog(StringRes.@get(1532871290), InputType.LineText, String.Format("X : {0}, Y: {1}", resultPoint.X, resultPoint.Y), InputDialogButtons.NoButton, tagText);
                    // The modal dialog shows the point's coordinates and the default text; the
                    // preview remains drawn while it is open.
                    DialogResult res = dlg.ShowDialog();
                    if (DialogResult.OK == res)
                    {
                        // add new tag to the chart data (tag body, original point, offset point)
                        DataTag item = new DataTag(dlg.TextValue, resultPoint.X, resultPoint.Y, offsetX, offsetY);
                        // Stored on the series and turned into a label at once, so it appears
                        // without rebuilding all tag labels.
                        ChartData g = mView.getChartData(iDataIndex);
                        g.mTags.Add(item);

                        generateDataTagBox(chartData, item);

                        // for need to save
                        mChartControl.setNeedToSave();
                    }

                    // clear tag selection
                    mTagSelection.clear();

                    // Clearing the preview and repainting happen whether or not the dialog was
                    // accepted.
                    mChartRenderControl.RedrawSelection();
                    mChartRenderControl.Refresh();
                }
            }
        }

        /// <summary>
        /// Records the press point for a possible analyze range; only the left button starts one.
        /// </summary>
        private void onMouseDown_Analyze(MouseEventArgs e)
        {
            mMouseDragging = false;
            mDrawSelectRect = false;

            if (MouseButtons.Left == e.Button)
            {
                mMouseDown = MouseDownType.ANALYZE;
                mMouseDownPos = e.Location;
            }
        }

        private void onMouseMove_Analyze(MouseEventArgs e)
        {
            if (MouseButtons.Left == e.Button && MouseDownType.ANALYZE == mMouseDown)
            {
                if (false == mMouseDragging)
                {
                    checkDragging(e.Location, DRAG_THRESHOLD);
                }
                else
                {
                    // As in Delete mode, the range spans the whole graph height and only x follows
                    // the drag.
                    selectDragRect(e.Location, true, false);
                    mDrawSelectRect = true;

                    mChartRenderControl.Refresh();
                }
            }
        }

        /// <summary>
        /// Mirrors onMouseUp_Delete for the analyze range: a drag with width stores its edges as
        /// axis values and shows the OK button, zero width hides the range.
        /// </summary>
        private void onMouseUp_Analyze(MouseEventArgs e)
        {
            if (MouseButtons.Left == e.Button && mMouseDragging)
            {
                if (0 < mSelectRect.Width)
                {
                    double data;
                    mRenderer.mAxisRenderer.getXAxisValueByScreenPos(mSelectRect.Left, out data);
                    mAnalyzeRectSelection.mX1 = data;

                    mRenderer.mAxisRenderer.getXAxisValueByScreenPos(mSelectRect.Right, out data);
                    mAnalyzeRectSelection.mX2 = data;

                    mAnalyzeRectSelection.mShow = true;
                    mAnalyzeRectSelection.mShowOkButton = true;
                }
                else
                {
                    mAnalyzeRectSelection.mShow = false;
                }
            }

            mMouseDown = MouseDownType.NONE;
            mMouseDragging = false;
            mDrawSelectRect = false;

            mChartRenderControl.RedrawSelection();
            mChartRenderControl.Refresh();
        }

        /// <summary>
        /// Packs the stored dialog settings and the chosen x range for the caller, or returns null
        /// when no range is shown. The range ends are read after clear, which leaves them intact.
        /// </summary>
        internal ChartDataAnalyzeEventArgs onAnalyzeButtonClick()
        {
            if (mAnalyzeRectSelection.mShow)
            {
                mAnalyzeRectSelection.clear();

                mChartRenderControl.RedrawSelection();
                
                return new ChartDataAnalyzeEventArgs(
                    mView.mId, mAnalyzeSourceChartDataId
                    , mSelectedAnalyzeType, mSelectedAnalyzeSubType
                    , mAnalyzeMethodParam, mAnalyzeDataTitle, mAnalyzeUnitName
                    , mAnalyzeRectSelection.mX1, mAnalyzeRectSelection.mX2
                    );
            }

            return null;
        }

        /// <summary>
        /// Sets an x-only pick line at the pointer. When the conversion reports the pointer left of
        /// the graph (negative result) or right of it (positive), the line is pinned one pixel
        /// inside that edge instead.
        /// </summary>
        private void selectDragLine(Point loc)
        {
            double x1;

            int result = mRenderer.mAxisRenderer.getXAxisValueByScreenPos(loc.X, out x1);
            if (0 > result)
            {
                mRenderer.mAxisRenderer.getXAxisValueByScreenPos(this.mRenderer.mGraphAreaRect.Left + 1, out x1);
            }
            else if (0 < result)
            {
                mRenderer.mAxisRenderer.getXAxisValueByScreenPos(this.mRenderer.mGraphAreaRect.Right - 1, out x1);
            }

            mLineSelection.mX = x1;
            mLineSelection.mIsXOnly = true;
            mLineSelection.mShow = true;

            mChartRenderControl.RedrawSelection();
            mChartRenderControl.Refresh();
        }

        /// <summary>
        /// Snaps the pick line to data and collects each series' y value, with the same edge
        /// pinning as selectDragLine. Per table, a containValue result of 0 snaps x to the nearest
        /// sample and reads values at that index; any other result asks each series for a value at
        /// x itself through calculatableByX. When tables snap to different x values, mX ends as the
        /// last table's.
        /// </summary>
        private void selectLineWithYValue(Point loc)
        {
            double x1;

            int result = mRenderer.mAxisRenderer.getXAxisValueByScreenPos(loc.X, out x1);
            if (0 > result)
            {
                mRenderer.mAxisRenderer.getXAxisValueByScreenPos(this.mRenderer.mGraphAreaRect.Left + 1, out x1);
            }
            else if (0 < result)
            {
                mRenderer.mAxisRenderer.getXAxisValueByScreenPos(this.mRenderer.mGraphAreaRect.Right - 1, out x1);
            }

            double newX;
            int nearestIndex;
            bool firstTableProcessed = true;
            foreach (ChartDataTable dataTable in mView.mTables)
            {
                int iXCont = dataTable.mXData.containValue(x1);
                if (0 == iXCont)
                {
                    // get approximate value
                    if (dataTable.mXData.getApproximateValue(x1, ApproximateOption.NEAREST, out newX, out nearestIndex, 0))
                    {
                        mLineSelection.mIsXOnly = false;
                        mLineSelection.mX = newX;
                        mLineSelection.mShow = true;

                        if (firstTableProcessed)
                        {
                            // Only the first table's nearest index selects a row in the table
                            // view.
                            mChartRenderControl.getTableChart().selectRow(nearestIndex);
                        }

                        // for each data serise, select item
                        foreach (ChartData d in dataTable.mYDatas)
                        {
                            // Series shorter than the nearest index are skipped rather than read
                            // past their end.
                            if (nearestIndex < d.Data.getCount())
                            {
                                double value = d.Data.get(nearestIndex);
                                LineSelection.SelectItem selectedItem = new LineSelection.SelectItem(d, value);
                                mLineSelection.mYSelectCache.Add(selectedItem);
                            }
                        }
                    }
                }
                else
                {
                    mLineSelection.mIsXOnly = false;
                    mLineSelection.mX = x1;
                    mLineSelection.mShow = true;

                    // get Approximate value for each data
                    foreach (ChartData d in dataTable.mYDatas)
                    {
                        double value = 0;
                        // Series for which calculatableByX returns false add no entry, so no dot
                        // or label is drawn for them.
                        if (d.calculatableByX(x1, ref value))
                        {
                            LineSelection.SelectItem selectedItem = new LineSelection.SelectItem(d, value);
                            mLineSelection.mYSelectCache.Add(selectedItem);
                        }
                    }
                }

                firstTableProcessed = false;
            }

            mChartRenderControl.RedrawSelection();
            mChartRenderControl.Refresh();
        }

        /// <summary>
        /// Builds mSelectRect from press point to current point with positive width and height
        /// whichever way the drag goes, then clips it to the graph area; either axis can instead
        /// span the whole graph inset by one pixel. Example: graph from x 50 to 450, press at 100
        /// and drag to 30 gives X 30 and width 70, and clipping then gives X 50 and width 50.
        /// </summary>
        private void selectDragRect(Point loc, bool useWholeYAxis, bool userWholeXAxis)
        {
            if (false == userWholeXAxis)
            {
                if (mMouseDownPos.X <= loc.X)
                {
                    mSelectRect.X = mMouseDownPos.X;
                    mSelectRect.Width = loc.X - mMouseDownPos.X;
                }
                else
                {
                    mSelectRect.X = loc.X;
                    mSelectRect.Width = mMouseDownPos.X - loc.X;
                }

                // Left overshoot trims the width and moves X to the graph edge; right overshoot
                // trims the width only.
                if (mSelectRect.Left < mRenderer.mGraphAreaRect.Left)
                {
                    mSelectRect.Width -= mRenderer.mGraphAreaRect.Left - mSelectRect.Left;
                    mSelectRect.X = mRenderer.mGraphAreaRect.Left;
                }
                else if (mRenderer.mGraphAreaRect.Right < mSelectRect.Right)
                {
                    mSelectRect.Width -= mSelectRect.Right - mRenderer.mGraphAreaRect.Right;
                }
            }
            else
            {
                mSelectRect.X = mRenderer.mGraphAreaRect.X + 1;
                mSelectRect.Width = mRenderer.mGraphAreaRect.Width - 2;
            }

            if (false == useWholeYAxis)
            {
                if (mMouseDownPos.Y <= loc.Y)
                {
                    mSelectRect.Y = mMouseDownPos.Y;
                    mSelectRect.Height = loc.Y - mMouseDownPos.Y;
                }
                else
                {
                    mSelectRect.Y = loc.Y;
                    mSelectRect.Height = mMouseDownPos.Y - loc.Y;
                }

                if (mSelectRect.Top < mRenderer.mGraphAreaRect.Top)
                {
                    mSelectRect.Height -= mRenderer.mGraphAreaRect.Top - mSelectRect.Top;
                    mSelectRect.Y = mRenderer.mGraphAreaRect.Top;
                }
                else if (mRenderer.mGraphAreaRect.Bottom < mSelectRect.Bottom)
                {
                    mSelectRect.Height -= mSelectRect.Bottom - mRenderer.mGraphAreaRect.Bottom;
                }
            }
            else
            {
                mSelectRect.Y = mRenderer.mGraphAreaRect.Y + 1;
                mSelectRect.Height = mRenderer.mGraphAreaRect.Height - 2;
            }
        }


        /// <summary>
        /// Scales the graph rectangle by 0.66 to zoom in or 1.5 to zoom out and positions it so the
        /// pointer keeps its relative place. Example: graph at left 0 and width 300, click at x 150
        /// gives proportion 0.5, zoom width 198 and X 150 - 99 = 51.
        /// </summary>
        private static Rectangle getZoomRect(Point mousePos, Rectangle graphRect, bool isZoomIn)
        {
            Rectangle zoomRect = new Rectangle();

            if (isZoomIn)
            {
                zoomRect.Width = (int)(graphRect.Width * 0.66f);
                zoomRect.Height = (int)(graphRect.Height * 0.66f);
            }
            else
            {
                zoomRect.Width = (int)(graphRect.Width * 1.5f);
                zoomRect.Height = (int)(graphRect.Height * 1.5f);
            }

            // x is in displayed area
            float proportionX = (float)(mousePos.X - graphRect.Left) / graphRect.Width;
            float proportionY = (float)(mousePos.Y - graphRect.Top) / graphRect.Height;

            zoomRect.X = mousePos.X - (int)Math.Round(zoomRect.Width * proportionX);
            zoomRect.Y = mousePos.Y - (int)Math.Round(zoomRect.Height * proportionY);

            return zoomRect;
        }


        /// <summary>
        /// Sets mMouseDragging once the straight-line distance from mMouseDownPos exceeds threshold
        /// and never sets it back, so callers must reset it. With threshold 3, a move of 3 right
        /// and 1 down is about 3.16 and starts a drag, while 2 and 2 is about 2.83 and does not.
        /// </summary>
        private void checkDragging(Point loc, int threshold)
        {
            int dx = Math.Abs(mMouseDownPos.X - loc.X);
            int dy = Math.Abs(mMouseDownPos.Y - loc.Y);
            double dist = Math.Sqrt(dx * dx + dy * dy);
            if (threshold < dist)
            {
                mMouseDragging = true;
            }
        }

        /// <summary>
        /// True when a pick line, delete range, analyze range or tag preview is shown; the hint box
        /// and the label lists are not counted.
        /// </summary>
        public bool isshowselection()
        {
            if (this.mLineSelection.mShow || this.mDeleteRectSelection.mShow || this.mAnalyzeRectSelection.mShow ||this.mTagSelection.mShow)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Hides the range and tag-preview selections and, unless exceptLineSelect is set, the pick
        /// line; the analyze hint and both label lists are left untouched.
        /// </summary>
        public void clearSelection(bool exceptLineSelect)
        {
            if (false == exceptLineSelect)
            {
                this.mLineSelection.clear();
            }
            this.mDeleteRectSelection.clear();
            this.mAnalyzeRectSelection.clear();
            this.mTagSelection.clear();
        }
        #endregion




        #region drawing
        /// <summary>
        /// Paints the overlay in a fixed order, so later items cover earlier ones: pick line,
        /// result boxes, tags, delete range, analyze range, hint box, tag preview. Drawing the
        /// ranges also positions and shows or hides their buttons.
        /// </summary>
        public void drawSelection(Graphics g, Rectangle drawRect, bool clear)
        {
            g.SetClip(drawRect);

            if (clear)
            {
                g.Clear(Color.Transparent);
            }

            __drawLineSelection(g, mLineSelection);
            __drawAllAnalyzeResultBox(g);
            __drawAllTags(g);
            __drawRectSelection(g, mDeleteRectSelection);
            __drawRectSelection(g, mAnalyzeRectSelection);
            __drawRectNotiSelection(g, mAnalyzeNotiSelection);
            __drawTagSelection(g, mTagSelection);
        }

        /// <summary>
        /// Draws the vertical line across the graph, a pick marker at its foot with the x value
        /// below it, and, unless mIsXOnly, a dot and value label at each visible series' y. Nothing
        /// is drawn when the x value maps off screen.
        /// </summary>
        private void __drawLineSelection(Graphics g, LineSelection lineSelection)
        {
            if (false == lineSelection.mShow)
            {
                return;
            }

            Pen dataRectBorderPen = new Pen(Color.FromArgb(0xFF, 0x7C, 0x7C, 0x7C));

            int xpos;
            int result = mRenderer.mAxisRenderer.getScreenXByXAxisValue(lineSelection.mX, out xpos);

            if (0 == result)
            {
                g.DrawLine(this.mSelectAreaBorder, xpos, mRenderer.mGraphAreaRect.Top, xpos, mRenderer.mGraphAreaRect.Bottom);

                Point p = new Point(xpos, mRenderer.mGraphAreaRect.Bottom);
                GraphicsHelper.drawImageUnscaled(g, global::com.bridara.scapp.chart.Properties.Resources.chart_select_pick, p, Alignment.Center | Alignment.Middle, Rotate.None);
                // The x label sits below the marker image plus a 4-pixel gap.
                p.Y += global::com.bridara.scapp.chart.Properties.Resources.chart_select_pick.Height + 4;

                String xs = mRenderer.mAxisRenderer.getXAxisValueString(lineSelection.mX);
                SolidBrush backBrush = new SolidBrush(Color.FromArgb(0xC0, 0xD3, 0xD3, 0xD3));

                GraphicsHelper.drawStringWithBox(g, backBrush, dataRectBorderPen, new Padding(4), xs,
                        ChartSetting.CHART_FONT_DATA, ChartSetting.CHART_FONT_DATA_BRUSH, p, Alignment.Left | Alignment.Middle, Rotate.None);


                if (false == lineSelection.mIsXOnly)
                {
                    foreach (LineSelection.SelectItem item in lineSelection.mYSelectCache)
                    {
                        if (item.isShow())
                        {
                            int ypos;
                            mRenderer.mAxisRenderer.getScreenYByYAxisValue(item.mChartData.mId, item.mValue, out ypos);
                            Point pos = new Point(xpos, ypos);
                            GraphicsHelper.drawEllipse(g, item.mChartData.mSolidBrush, pos, new SizeF(6, 6), Alignment.Center | Alignment.Middle, true);

                            String ys = mRenderer.mAxisRenderer.getYAxisValueString(item.mChartData.mId, item.mValue);
                            // Each value label is backed by its series colour at alpha 144 of 255,
                            // offset 6 pixels right of its dot.
                            SolidBrush backBrushA = new SolidBrush(Color.FromArgb(144, item.mChartData.mSolidBrush.Color));

                            pos.X += 6;
                            GraphicsHelper.drawStringWithBox(g, backBrushA, dataRectBorderPen, new Padding(4), ys,
                                    ChartSetting.CHART_FONT_DATA, ChartSetting.CHART_FONT_DATA_BRUSH, pos, Alignment.Left | Alignment.Middle, Rotate.None);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the stored x range to pixels and draws it over the full graph height with an inset
        /// fill. A hidden range also hides its button; the range is not drawn when its right end
        /// falls outside the graph area.
        /// </summary>
        private void __drawRectSelection(Graphics g, RectSelection selection)
        {
            if (false == selection.mShow)
            {
                selection.mButton.Visible = false;
                return;
            }

            int xLeft;
            mRenderer.mAxisRenderer.getScreenXByXAxisValue(selection.mX1, out xLeft);
            int xRight;
            mRenderer.mAxisRenderer.getScreenXByXAxisValue(selection.mX2, out xRight);

            if (xRight < mRenderer.mGraphAreaRect.Left || mRenderer.mGraphAreaRect.Right < xRight)
            {
                return;
            }

            Rectangle rect = new Rectangle();
            rect.X = xLeft;
            rect.Width = xRight - xLeft;
            rect.Y = mRenderer.mGraphAreaRect.Y;
            rect.Height = mRenderer.mGraphAreaRect.Height;

            g.DrawRectangle(mSelectAreaBorder, rect);

            rect.X += 1;
            rect.Width -= 2;
            rect.Y += 1;
            rect.Height -= 2;
            g.FillRectangle(mSelectAreaBg, rect);

            if (selection.mShowOkButton)
            {
                // Centres the button on the inset range, subtracting the panel location to move
                // into the panel's coordinates: X 101 and width 198 with a 60-pixel button and the
                // panel at 0 give 101 + 99 - 30 = 170.
                Point buttonLoc = new Point(rect.X - mSelectPanel.Location.X + rect.Width / 2 - selection.mButton.Width / 2,
                    rect.Y - mSelectPanel.Location.Y + rect.Height / 2 - selection.mButton.Height / 2);
                selection.mButton.Location = buttonLoc;
                selection.mButton.Visible = true;
            }
            else
            {
                selection.mButton.Visible = false;
            }
        }

        /// <summary>
        /// Draws the hint box across the stored x range, a quarter of the graph height tall
        /// starting at half the graph height, with the hint text in Verdana sized at one 25th of
        /// the box width. Example: a 500-pixel-wide fill gives size 20 and text inset 25 pixels
        /// from the left.
        /// </summary>
        private void __drawRectNotiSelection(Graphics g, RectNotiSelection selection)
        {
            if (false == selection.mShow)
            {
                return;
            }

            int xLeft;
            mRenderer.mAxisRenderer.getScreenXByXAxisValue(selection.mX1, out xLeft);
            int xRight;
            mRenderer.mAxisRenderer.getScreenXByXAxisValue(selection.mX2, out xRight);

            if (xRight < mRenderer.mGraphAreaRect.Left || mRenderer.mGraphAreaRect.Right < xRight)
            {
                return;
            }

            Rectangle rect = new Rectangle();
            rect.X = xLeft;
            rect.Width = xRight - xLeft;
            rect.Y = mRenderer.mGraphAreaRect.Height / 2;
            rect.Height = mRenderer.mGraphAreaRect.Height / 4;

            g.DrawRectangle(mSelectAreaBorder, rect);

            rect.X += 1;
            rect.Width -= 2;
            rect.Y += 1;
            rect.Height -= 2;
            Size size = rect.Size;
            int width = size.Width;
            int height = size.Height;
            g.FillRectangle(mSelectAreaBg, rect);
            Font f = new Font("Verdana",width/25);
            SolidBrush brushText = new SolidBrush(Color.Black);
            g.DrawString(selection.mText, f, brushText, rect.X + width / 20, rect.Y + height / 2 - f.Size);
        }

        /// <summary>
        /// Draws the preview only while a tag is being placed.
        /// </summary>
        private void __drawTagSelection(Graphics g, TagSelection selection)
        {
            if (false == selection.mShow)
            {
                return;
            }

            __drawTag(g, selection.mChartData, selection.getDataTag());
        }

        /// <summary>
        /// Draws every saved tag label in list order, so later labels cover earlier ones.
        /// </summary>
        private void __drawAllTags(Graphics g)
        {
            foreach (ScLabel tag in mTagList)
            {
                __drawTag(g, tag);
            }
        }

        /// <summary>
        /// Draws a saved tag: a dot at its data point, the label at its stored offset, and a leader
        /// line from the dot to the nearest label corner. It is skipped when its series is hidden
        /// or its data point maps off screen; the offset position itself is not checked.
        /// </summary>
        private void __drawTag(Graphics g, ScLabel tagLabel)
        {
            Pair<ChartData, DataTag> pair = (Pair<ChartData, DataTag>)tagLabel.Tag;

            // if ChartData is not visible, then do not draw Tag.
            if (!pair.first.mVisible)
            {
                return;
            }

            ChartData chartData = pair.first;
            DataTag tag = pair.second;

            // Measured with the real Graphics first so Size is current for the corner search
            // below.
            tagLabel.measure(g);

            // tag position point and offset position
            int displayX, displayY;
            AxisRenderer axisRenderer = mRenderer.mAxisRenderer;
            int result;
            result = axisRenderer.getScreenXByXAxisValue(tag.mX, out displayX);
            if (0 != result)
            {
                return;
            }
            result = axisRenderer.getScreenYByYAxisValue(chartData.mId, tag.mY, out displayY);
            if (0 != result)
            {
                return;
            }

            int displayOffsetX, displayOffsetY;
            axisRenderer.getScreenXByXAxisValue(tag.mPosOffsetX, out displayOffsetX);
            axisRenderer.getScreenYByYAxisValue(chartData.mId, tag.mPosOffsetY, out displayOffsetY);
            Point tagPosition = new Point(displayX, displayY);
            Point tagOffsetPosition = new Point(displayOffsetX, displayOffsetY);

            // draw point
            GraphicsHelper.drawEllipse(g, chartData.mSolidBrush, tagPosition, new SizeF(5, 5), Alignment.Center | Alignment.Middle, true);

            // find nearest point to tag position
            Point resultPoint;
            Point newResult;
            int xChange, yChange;
            double minDistance;
            int minPointIndex;

            newResult = new Point(tagOffsetPosition.X, tagOffsetPosition.Y);
            xChange = tagOffsetPosition.X;
            yChange = tagOffsetPosition.Y;

            // Corners in order top-left, bottom-left, top-right, bottom-right; the first with the
            // smallest distance wins. Dot at (100, 100) and a 40 by 20 label at (120, 60) give
            // about 44.7, 28.3, 72.1 and 63.2, so the line ends at bottom-left.
            Point[] positions = new Point[] 
                {
                    newResult, 
                    new Point(xChange, yChange + tagLabel.Size.Height),                    
                    new Point(xChange + tagLabel.Size.Width, tagOffsetPosition.Y), 
                    new Point(xChange + tagLabel.Size.Width, tagOffsetPosition.Y + tagLabel.Size.Height)
                };
            minDistance = double.MaxValue;
            minPointIndex = -1;
            for (int i = 0; i < 4; i++)
            {
                int xDist, yDist;
                xDist = positions[i].X - tagPosition.X;
                yDist = positions[i].Y - tagPosition.Y;
                double distance = Math.Pow(xDist, 2) + Math.Pow(yDist, 2);
                distance = Math.Sqrt(distance);
                if (distance < minDistance)
                {
                    minPointIndex = i;
                    minDistance = distance;
                }
            }
            resultPoint = positions[minPointIndex];

            // The label is moved to the offset point on every paint, so pan and zoom carry it with
            // the chart.
            tagLabel.Location = tagOffsetPosition;
            tagLabel.render(g);
            Pen p = new Pen(Brushes.Black);
            g.DrawLine(p, tagPosition, resultPoint);
        }

        /// <summary>
        /// Draws the preview of a tag being placed: the dot at the point and the text drawn
        /// directly with the series brush at the offset point, without an ScLabel. Series
        /// visibility is not checked here.
        /// </summary>
        private void __drawTag(Graphics g, ChartData chartData, DataTag tag)
        {
            // tag position point and offset position
            int displayX, displayY;
            AxisRenderer axisRenderer = mRenderer.mAxisRenderer;
            int result;
            result = axisRenderer.getScreenXByXAxisValue(tag.mX, out displayX);
            if (0 != result)
            {
                return;
            }
            result = axisRenderer.getScreenYByYAxisValue(chartData.mId, tag.mY, out displayY);
            if (0 != result)
            {
                return;
            }

            int displayOffsetX, displayOffsetY;
            axisRenderer.getScreenXByXAxisValue(tag.mPosOffsetX, out displayOffsetX);
            axisRenderer.getScreenYByYAxisValue(chartData.mId, tag.mPosOffsetY, out displayOffsetY);
            Point tagPosition = new Point(displayX, displayY);
            Point tagOffsetPosition = new Point(displayOffsetX, displayOffsetY);

            // draw point
            GraphicsHelper.drawEllipse(g, chartData.mSolidBrush, tagPosition, new SizeF(5, 5), Alignment.Center | Alignment.Middle, true);

            // find nearest point to tag position
            Point resultPoint;
            Point newResult;
            int xChange, yChange;
            // Text size comes from MeasureString with the tag font, rounded to whole pixels, in
            // place of a label's measured size.
            SizeF tagBoundSize = g.MeasureString(tag.mText, ChartSetting.CHART_FONT_BOX);
            Size tagBoxSize = new Size((int)Math.Round(tagBoundSize.Width), (int)Math.Round(tagBoundSize.Height));

            PointF point = new PointF(tagOffsetPosition.X, tagOffsetPosition.Y);
            g.FillRectangle(Brushes.Transparent, point.X, point.Y, tagBoxSize.Width, tagBoxSize.Height);
            g.DrawRectangle(Pens.Transparent, point.X, point.Y, tagBoxSize.Width, tagBoxSize.Height);
            g.DrawString(tag.mText, ChartSetting.CHART_FONT_BOX, chartData.mSolidBrush, point.X, point.Y);

            newResult = new Point(tagOffsetPosition.X, tagOffsetPosition.Y);
            xChange = tagOffsetPosition.X;
            yChange = tagOffsetPosition.Y;

            Point[] positions = new Point[] 
                {
                    newResult, 
                    new Point(xChange, yChange + tagBoxSize.Height),                    
                    new Point(xChange + tagBoxSize.Width, tagOffsetPosition.Y), 
                    new Point(xChange + tagBoxSize.Width, tagOffsetPosition.Y + tagBoxSize.Height)
                };
            double minDistance = double.MaxValue;
            int minPointIndex = -1;
            for (int i = 0; i < 4; i++)
            {
                int xDist, yDist;
                xDist = positions[i].X - tagPosition.X;
                yDist = positions[i].Y - tagPosition.Y;
                double distance = Math.Pow(xDist, 2) + Math.Pow(yDist, 2);
                distance = Math.Sqrt(distance);
                if (distance < minDistance)
                {
                    minPointIndex = i;
                    minDistance = distance;
                }
            }
            resultPoint = positions[minPointIndex];
        }

        /// <summary>
        /// Draws every result box in list order, before the tags, so tags cover boxes.
        /// </summary>
        private void __drawAllAnalyzeResultBox(Graphics g)
        {
            foreach (ScFormularLabel isl in mAnalyzeList)
            {
                __drawAnalyzeResultBox(g, isl);
            }
        }


        /// <summary>
        /// Draws one result box at its stored offset, skipping hidden series and anchors that map
        /// off screen. When DrawLine is set a leader line joins the anchor to the nearest box
        /// corner, using the size from the previous measure because measure(g) runs only after the
        /// line.
        /// </summary>
        private void __drawAnalyzeResultBox(Graphics g, ScFormularLabel formular)
        {
            ChartData chartData = (ChartData)formular.Tag;
            // if ChartData is not visible, then do not draw Tag.
            if (!chartData.mVisible)
            {
                return;
            }

            // tag position point and offset position
            int displayX, displayY;
            AxisRenderer axisRenderer = mRenderer.mAxisRenderer;
            int result;
            result = axisRenderer.getScreenXByXAxisValue(formular.X, out displayX);
            if (0 != result)
            {
                return;
            }
            result = axisRenderer.getScreenYByYAxisValue(chartData.mId, formular.Y, out displayY);
            if (0 != result)
            {
                return;
            }

            int displayOffsetX, displayOffsetY;
            mRenderer.mAxisRenderer.getScreenXByXAxisValue(formular.OffsetX, out displayOffsetX);
            mRenderer.mAxisRenderer.getScreenYByYAxisValue(chartData.mId, formular.OffsetY, out displayOffsetY);

            
            if (formular.DrawLine)
            {
                Point tagPosition = new Point(displayX, displayY);
                Point tagOffsetPosition = new Point(displayOffsetX, displayOffsetY);

                Point resultPoint;
                Point newResult;
                int xChange, yChange;

                newResult = new Point(tagOffsetPosition.X, tagOffsetPosition.Y);
                xChange = tagOffsetPosition.X;
                yChange = tagOffsetPosition.Y;

                Point[] positions = new Point[] 
                    {
                        newResult, 
                        new Point(xChange, yChange + formular.Size.Height),                    
                        new Point(xChange + formular.Size.Width, tagOffsetPosition.Y), 
                        new Point(xChange + formular.Size.Width, tagOffsetPosition.Y + formular.Size.Height)
                    };

                double minDistance = double.MaxValue;
                int minPointIndex = -1;
                for (int i = 0; i < 4; i++)
                {
                    int xDist, yDist;
                    xDist = positions[i].X - tagPosition.X;
                    yDist = positions[i].Y - tagPosition.Y;
                    double distance = Math.Pow(xDist, 2) + Math.Pow(yDist, 2);
                    distance = Math.Sqrt(distance);
                    if (distance < minDistance)
                    {
                        minPointIndex = i;
                        minDistance = distance;
                    }
                }
                resultPoint = positions[minPointIndex];

                Pen p = new Pen(Brushes.Black);
                g.DrawLine(p, tagPosition, resultPoint);
            }

            // The position is set, then the box is measured and rendered with this Graphics.
            Point newLocation = new Point(displayOffsetX, displayOffsetY);
            formular.Location = (newLocation);
            formular.measure(g);
            formular.render(g);
        }

        /// <summary>
        /// Outlines the rubber-band rectangle only while a zoom, delete or analyze drag is past the
        /// threshold.
        /// </summary>
        public void drawMouseRect(Graphics g, Rectangle drawRect)
        {
            if (mDrawSelectRect)
            {
                g.DrawRectangle(Pens.Black, mSelectRect);
            }
        }

        #endregion
    }
}
