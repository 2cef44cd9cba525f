using System;
using System.Drawing;
using System.Windows.Forms;
using com.bridara.common;
using com.bridara.scapp.model;

namespace com.bridara.scapp.chart
{
    /// <summary>
    /// The table view beside a chart: the X values of the view's first table as row headers, one
    /// column per visible Y series. The headers are drawn by TableColumnHeaderRenderer and
    /// TableRowHeaderRenderer, the cells here.
    /// </summary>
    public class TableChartControl : UserControl
    {
        internal static readonly Brush X_AXIS_BG_BRUSH = new SolidBrush(Color.FromArgb(ExperimentView.TABLE_X_COLUMN_COLOR));
        internal static readonly Brush X_AXIS_STRONG_BG_BRUSH = new SolidBrush(Color.FromArgb(ExperimentView.TABLE_X_COLUMN_STRONG_COLOR));
        internal static readonly Brush DATA_AXIS_BG_BRUSH = new SolidBrush(Color.FromArgb(ExperimentView.TABLE_DATA_COLUMN_COLOR));
        internal static readonly Brush DATA_AXIS_STRONG_BG_BRUSH = new SolidBrush(Color.FromArgb(ExperimentView.TABLE_DATA_COLUMN_STRONG_COLOR));
        internal static readonly Brush SELECTED_DATA_TEXT_BRUSH = new SolidBrush(Color.FromArgb(ExperimentView.TABLE_SELECTED_DATA_TEXT_COLOR));
        private static readonly Color GRID_COLOR = Color.FromArgb(ExperimentView.TABLE_COLUMN_HEADER_COLOR);
        private static readonly Brush GRID_BRUSH = new SolidBrush(GRID_COLOR);

        private const int MIN_COLUMN_WIDTH = 60;
        private const int CELL_TEXT_PADDING = 16;

        /// <summary>The area the cells are painted in; the scroll bars sit inside it, right and bottom.</summary>
        public class ContentPanel : Panel
        {
            private readonly TableChartControl mOwner;
            private bool mResizing;

            public ContentPanel(TableChartControl owner)
            {
                mOwner = owner;
                SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
            }

            /// <summary>While set, size changes do not recalculate the table; clearing it does.</summary>
            public bool Resizing
            {
                get { return mResizing; }
                set
                {
                    mResizing = value;
                    if (!value)
                    {
                        mOwner.calculateTableSize();
                        Invalidate();
                    }
                }
            }

            protected override void OnSizeChanged(EventArgs e)
            {
                base.OnSizeChanged(e);
                if (!mResizing)
                    mOwner.calculateTableSize();
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                mOwner.paintTable(e.Graphics, ClientSize);
            }
        }

        internal int mXColumnWidth = MIN_COLUMN_WIDTH;
        internal int[] mYColumnWidths = new int[0];
        internal int mSelectRowIndex = -1;
        public ContentPanel mContent;

        private readonly VScrollBar mVScroll;
        private readonly HScrollBar mHScroll;
        private readonly int mScrollBlankSize;
        private readonly TableColumnHeaderRenderer mColumnHeader;
        private readonly TableRowHeaderRenderer mRowHeader;

        private ExperimentView mView;
        private ChartDataTable mDataTable;
        private int mCellHeight = 20;
        private bool mMeasureRunning;

        public TableChartControl()
        {
            mScrollBlankSize = SystemInformation.VerticalScrollBarWidth;
            mContent = new ContentPanel(this);
            mContent.Dock = DockStyle.Fill;
            mContent.BackColor = Color.White;
            mVScroll = new VScrollBar();
            mVScroll.Dock = DockStyle.Right;
            mVScroll.ValueChanged += (s, e) => mContent.Invalidate();
            mHScroll = new HScrollBar();
            mHScroll.Dock = DockStyle.Bottom;
            mHScroll.ValueChanged += (s, e) => mContent.Invalidate();
            mContent.Controls.Add(mVScroll);
            mContent.Controls.Add(mHScroll);
            Controls.Add(mContent);

            mColumnHeader = new TableColumnHeaderRenderer(this, mScrollBlankSize);
            mRowHeader = new TableRowHeaderRenderer(this, mScrollBlankSize);
        }

        public bool MeasureRunning
        {
            set { mMeasureRunning = value; }
        }

        public void setView(ExperimentView view)
        {
            mView = view;
            mDataTable = (view == null || view.isEmpty()) ? null : view.mTables[0];
            mSelectRowIndex = -1;
            mRowHeader.selectRow(-1);
            if (mDataTable != null)
            {
                mCellHeight = (int)Math.Ceiling(ChartSetting.CHART_FONT_AXIS_TITLE_BOLD.GetHeight()) + 8;
                calculateColumnWidths();
            }
            mColumnHeader.setDataTable(mDataTable, mCellHeight);
            if (view != null)
                mRowHeader.setDataTable(mDataTable, mCellHeight, view.mDisplayXAxisAsDateTime, view.mCreateTime);
            if (Visible)
            {
                calculateTableSize();
                mContent.Invalidate();
            }
        }

        private string cellText(ChartData chartData, int row)
        {
            AbstractSeriesData data = chartData.Data;
            if (row >= data.getCount())
                return string.Empty;
            if (data.hasTag())
                return data.getTag(row);
            return Misc.toFixedFloatPointString(data.get(row), data.mDigit);
        }

        private int measureColumn(Graphics g, ChartData chartData)
        {
            Font font = ChartSetting.CHART_FONT_AXIS_TITLE_BOLD;
            float width = g.MeasureString(chartData.Data.getCustomUnitText(), font).Width;
            int count = chartData.Data.getCount();
            if (0 < count && !chartData.Data.hasTag())
            {
                width = Math.Max(width, g.MeasureString(Misc.toFixedFloatPointString(chartData.Data.min(), chartData.Data.mDigit), font).Width);
                width = Math.Max(width, g.MeasureString(Misc.toFixedFloatPointString(chartData.Data.max(), chartData.Data.mDigit), font).Width);
            }
            else if (0 < count)
            {
                for (int i = 0; i < count; i++)
                    width = Math.Max(width, g.MeasureString(chartData.Data.getTag(i), font).Width);
            }
            return Math.Max(MIN_COLUMN_WIDTH, (int)Math.Ceiling(width) + CELL_TEXT_PADDING);
        }

        /// <summary>Hidden series get width 0, so their columns take no room.</summary>
        private void calculateColumnWidths()
        {
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                mXColumnWidth = measureColumn(g, mDataTable.mXData);
                mYColumnWidths = new int[mDataTable.mYDatas.Count];
                for (int i = 0; i < mYColumnWidths.Length; i++)
                    mYColumnWidths[i] = mDataTable.mYDatas[i].mVisible ? measureColumn(g, mDataTable.mYDatas[i]) : 0;
            }
        }

        /// <summary>Fits the control's width to its columns, at most half of the parent's width.</summary>
        public void checkAutoSize()
        {
            if (mDataTable == null)
                return;
            calculateColumnWidths();
            int width = mXColumnWidth + mScrollBlankSize + 2;
            foreach (int w in mYColumnWidths)
                width += w;
            int maxWidth = Parent != null ? Math.Max(MIN_COLUMN_WIDTH * 2, Parent.ClientSize.Width / 2) : width;
            Width = Math.Min(width, maxWidth);
        }

        private int rowCount()
        {
            return mDataTable == null ? 0 : mDataTable.mXData.Data.getCount();
        }

        private Size viewSize()
        {
            return new Size(Math.Max(0, mContent.ClientSize.Width - mXColumnWidth - mScrollBlankSize),
                Math.Max(0, mContent.ClientSize.Height - mCellHeight - mScrollBlankSize));
        }

        private void setupScrollBar(ScrollBar bar, int contentLength, int viewLength, int step)
        {
            bar.Minimum = 0;
            bar.Maximum = Math.Max(0, contentLength - 1);
            bar.LargeChange = Math.Max(1, viewLength);
            bar.SmallChange = Math.Max(1, step);
            bar.Enabled = viewLength < contentLength;
            bar.Value = Math.Max(0, Math.Min(bar.Value, contentLength - viewLength));
        }

        /// <summary>Sets the scroll ranges from the number of rows and the column widths.</summary>
        public void calculateTableSize()
        {
            int contentWidth = 0;
            foreach (int w in mYColumnWidths)
                contentWidth += w;
            Size view = viewSize();
            setupScrollBar(mVScroll, rowCount() * mCellHeight, view.Height, mCellHeight);
            setupScrollBar(mHScroll, contentWidth, view.Width, MIN_COLUMN_WIDTH);
        }

        /// <summary>While measuring, follows the newest row. redraw repaints the table.</summary>
        public void updateScroll(bool redraw)
        {
            if (mMeasureRunning && mVScroll.Enabled)
                mVScroll.Value = Math.Max(0, rowCount() * mCellHeight - viewSize().Height);
            if (redraw)
                mContent.Invalidate();
        }

        /// <summary>Highlights the row of the value index and scrolls it into view.</summary>
        public void selectRow(int valueIndex)
        {
            mSelectRowIndex = valueIndex;
            mRowHeader.selectRow(valueIndex);
            int top = valueIndex * mCellHeight;
            int viewHeight = viewSize().Height;
            if (0 <= valueIndex && mVScroll.Enabled && (top < mVScroll.Value || mVScroll.Value + viewHeight < top + mCellHeight))
                mVScroll.Value = Math.Max(0, Math.Min(top - viewHeight / 2, mVScroll.Maximum - mVScroll.LargeChange + 1));
            mContent.Invalidate();
        }

        /// <summary>The table as shown now, in a new bitmap.</summary>
        public Bitmap setCapture()
        {
            Size size = mContent.ClientSize;
            Bitmap capture = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
            using (Graphics g = Graphics.FromImage(capture))
                paintTable(g, size);
            return capture;
        }

        internal void paintTable(Graphics g, Size size)
        {
            g.Clear(Color.White);
            if (mDataTable == null)
                return;

            Point scrollPos = new Point(mHScroll.Value, mVScroll.Value);
            // the grid lines are the gaps between the cells, over the table's extent only
            int contentWidth = mXColumnWidth - scrollPos.X;
            foreach (int w in mYColumnWidths)
                contentWidth += w;
            g.FillRectangle(GRID_BRUSH, 0, 0, Math.Max(mXColumnWidth, contentWidth), mCellHeight * (rowCount() + 1) - scrollPos.Y);
            Rectangle cellArea = new Rectangle(mXColumnWidth, mCellHeight,
                size.Width - mXColumnWidth - mScrollBlankSize, size.Height - mCellHeight - mScrollBlankSize);

            int minRow = scrollPos.Y / mCellHeight;
            int maxRow = Math.Min(rowCount() - 1, (scrollPos.Y + cellArea.Height) / mCellHeight);

            g.SetClip(cellArea);
            int columnX = cellArea.X - scrollPos.X;
            for (int i = 0; i < mYColumnWidths.Length; i++)
            {
                ChartData chartData = mDataTable.mYDatas[i];
                int width = mYColumnWidths[i];
                if (chartData.mVisible && 0 < width && columnX < cellArea.Right && cellArea.X < columnX + width)
                {
                    for (int row = minRow; row <= maxRow; row++)
                    {
                        bool selected = row == mSelectRowIndex;
                        Rectangle cell = new Rectangle(columnX, cellArea.Y + row * mCellHeight - scrollPos.Y, width - 1, mCellHeight - 1);
                        g.FillRectangle(selected ? DATA_AXIS_STRONG_BG_BRUSH : DATA_AXIS_BG_BRUSH, cell);
                        GraphicsHelper.drawString(g, cellText(chartData, row),
                            selected ? ChartSetting.CHART_FONT_AXIS_TITLE_BOLD : ChartSetting.CHART_FONT_AXIS_TITLE,
                            selected ? SELECTED_DATA_TEXT_BRUSH : chartData.mSolidBrush,
                            new Point(cell.Right - 2, cell.Y + cell.Height / 2), Alignment.Right | Alignment.Middle, Rotate.None);
                    }
                }
                columnX += width;
            }
            g.ResetClip();

            mColumnHeader.setScrollPos(scrollPos);
            mColumnHeader.draw(g, new Rectangle(0, 0, size.Width, mCellHeight));
            mRowHeader.setScrollPos(scrollPos);
            mRowHeader.draw(g, new Rectangle(0, mCellHeight, mXColumnWidth, size.Height - mCellHeight));
        }
    }
}
