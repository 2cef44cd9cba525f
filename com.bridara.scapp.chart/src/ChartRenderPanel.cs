using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using com.bridara.scapp.model;

namespace com.bridara.scapp.chart
{
    /// <summary>
    /// The drawing area of a ChartControl. It keeps two layers as bitmaps, the chart (ChartRenderer)
    /// and the selection (ChartSelectionRenderer), and shows them through the transparent
    /// ChartSelectAreaPanel laid over it, which takes the mouse. It also makes the list thumbnail and
    /// the screen capture.
    /// </summary>
    public class ChartRenderPanel : UserControl
    {
        private const int THUMBNAIL_WIDTH = 480;
        private const int THUMBNAIL_HEIGHT = 320;
        // lines of the thumbnail are drawn thicker, it is shown at a quarter of its size
        private const float THUMBNAIL_LINE_FACTOR = 3f;

        internal ExperimentView mView;
        internal ChartRenderer mRenderer;
        internal ChartSelectionRenderer mSelectRenderer;
        public ChartSelectAreaPanel mSelectPanel;

        private ChartControl mChartControl;
        private TableChartControl mTableChart;

        private Bitmap mChartLayer;
        private Bitmap mSelectionLayer;
        private readonly Bitmap mThumbnail;

        private bool mResizing;
        private bool mMeasureRunning;

        public ChartRenderPanel()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.White;

            mSelectPanel = new ChartSelectAreaPanel();
            mSelectPanel.Dock = DockStyle.Fill;
            mSelectPanel.Paint += (s, e) => paintLayers(e.Graphics);
            Controls.Add(mSelectPanel);

            mThumbnail = new Bitmap(THUMBNAIL_WIDTH, THUMBNAIL_HEIGHT);
        }

        #region view

        public void setView(ExperimentView view, ChartControl chartControl)
        {
            mView = view;
            mChartControl = chartControl;

            mRenderer = new ChartRenderer(view);
            mRenderer.initialize(1f, false);
            mSelectRenderer = new ChartSelectionRenderer(view, this, mSelectPanel, mRenderer, chartControl);
            mSelectPanel.setSelectionRenderer(mSelectRenderer, this);
            mSelectRenderer.generateDataTagBoxes();
            mSelectRenderer.generateAnalyzeResults();

            RedrawChart(true);
            RedrawSelection();
            Invalidate(true);
        }

        public void setTableChart(TableChartControl tableChart)
        {
            mTableChart = tableChart;
        }

        public TableChartControl getTableChart()
        {
            return mTableChart;
        }

        /// <summary>Returns false (and keeps Point) when the mode does not fit the chart.</summary>
        public bool setToolbarType(ToolbarType type)
        {
            // before a view is set there is nothing to refuse; refreshView pushes the mode again
            if (mSelectRenderer == null)
                return true;
            return mSelectRenderer.setToolbarType(type);
        }

        public void clearSelection(bool exceptLineSelect)
        {
            if (mSelectRenderer == null)
                return;
            mSelectRenderer.clearSelection(exceptLineSelect);
            RedrawSelection();
        }

        public bool MeasureRunning
        {
            get { return mMeasureRunning; }
            set { mMeasureRunning = value; }
        }

        /// <summary>While set, a size change does not redraw; clearing it redraws once.</summary>
        public bool Resizing
        {
            get { return mResizing; }
            set
            {
                mResizing = value;
                if (!value)
                    RedrawAll();
            }
        }

        #endregion

        #region scale

        public void setAutoFitScale()
        {
            if (mRenderer == null)
                return;
            mRenderer.setAutoFitScale();
            RedrawAll();
        }

        public void setXYSameScale()
        {
            if (mRenderer == null)
                return;
            mRenderer.setXYSameScale();
            RedrawAll();
        }

        public void moveChart(int dx, int dy)
        {
            if (mRenderer != null && mRenderer.moveChart(dx, dy))
                RedrawAll();
        }

        public void zoomChart(Rectangle zoomRect)
        {
            if (mRenderer != null && mRenderer.zoomChart(zoomRect))
                RedrawAll();
        }

        #endregion

        #region drawing

        private bool canDraw()
        {
            return mRenderer != null && 0 < ClientSize.Width && 0 < ClientSize.Height;
        }

        private static Bitmap ensureLayer(Bitmap layer, Size size)
        {
            if (layer != null && layer.Size == size)
                return layer;
            if (layer != null)
                layer.Dispose();
            return new Bitmap(size.Width, size.Height);
        }

        public void RedrawChart(bool forceRepaint)
        {
            if (!canDraw())
                return;
            mChartLayer = ensureLayer(mChartLayer, ClientSize);
            using (Graphics g = Graphics.FromImage(mChartLayer))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                mRenderer.draw(g, new Rectangle(Point.Empty, ClientSize), forceRepaint, false);
            }
        }

        public void RedrawSelection()
        {
            if (!canDraw() || mSelectRenderer == null || mChartLayer == null)
                return;
            mSelectionLayer = ensureLayer(mSelectionLayer, ClientSize);
            using (Graphics g = Graphics.FromImage(mSelectionLayer))
            {
                mSelectRenderer.drawSelection(g, new Rectangle(Point.Empty, ClientSize), true);
            }
        }

        /// <summary>Redraws both layers and shows them.</summary>
        public void RedrawAll()
        {
            RedrawChart(false);
            RedrawSelection();
            Refresh();
        }

        private void paintLayers(Graphics g)
        {
            if (mChartLayer == null)
                return;
            g.DrawImageUnscaled(mChartLayer, 0, 0);
            if (mSelectionLayer != null)
                g.DrawImageUnscaled(mSelectionLayer, 0, 0);
            if (mSelectRenderer != null)
                mSelectRenderer.drawMouseRect(g, ClientRectangle);
        }

        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged(e);
            if (!mResizing)
                RedrawAll();
        }

        /// <summary>The chart as shown now (both layers), in a new bitmap.</summary>
        public Bitmap setCapture()
        {
            if (!canDraw() || mChartLayer == null)
                RedrawChart(true);
            Bitmap capture = new Bitmap(System.Math.Max(1, ClientSize.Width), System.Math.Max(1, ClientSize.Height));
            using (Graphics g = Graphics.FromImage(capture))
            {
                g.Clear(Color.White);
                paintLayers(g);
            }
            return capture;
        }

        /// <summary>Redraws the whole data range into the thumbnail bitmap, which stays the same object.</summary>
        public void refreshThumbnail()
        {
            if (mView == null)
                return;
            ChartRenderer renderer = new ChartRenderer(mView);
            renderer.initialize(THUMBNAIL_LINE_FACTOR, true);
            using (Graphics g = Graphics.FromImage(mThumbnail))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                renderer.draw(g, new Rectangle(0, 0, THUMBNAIL_WIDTH, THUMBNAIL_HEIGHT), true, false);
            }
        }

        public Bitmap getChartThumbnail()
        {
            return mThumbnail;
        }

        #endregion
    }
}
