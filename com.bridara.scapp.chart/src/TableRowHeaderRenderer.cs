using System;
using System.Collections.Generic;
using System.Drawing;

using com.bridara.scapp.model;
using Log = com.bridara.common.Log;

using com.bridara.common;

namespace com.bridara.scapp.chart
{
	/// <summary>
	/// Renderer for Table Chart(uses TableChartControl) - Draw Row Header
	/// </summary>
	public class TableRowHeaderRenderer
	{
        /// <summary>
        /// Tag for Log.
        /// </summary>
        private const string TAG = "TableRowHeaderRenderer";

		/// <summary>
		/// Parent Control (use this reference info FooChartControl)
		/// </summary>
		private TableChartControl mParent = null;

		/// <summary>
		/// now scroll position
		/// </summary>
		private Point mScrollPos;

		/// <summary>
		/// Relation Scroll Widget
		/// </summary>
		private int mScrollBlankSize = 0;

		/// <summary>
		/// set when called setDataTable: use when draw
		/// </summary>
		private ChartDataTable mDataTable = null;

		/// <summary>
		/// set when called setDataTable: use when draw
		/// </summary>
		private	bool mShowXAxisAsDate; // data1's x-value will display as date type

		/// <summary>
		/// if mShowXAxisAsDate true, draw with this time
		/// </summary>
		private DateTime mStartTime;

		/// <summary>
		/// set when called setDataTable: use when draw
		/// </summary>
		private int mCellHeight;

		private int mSelectRowIndex;

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="parent"></param>
		public TableRowHeaderRenderer(TableChartControl parent, int scrollBlankSize)
		{ 
			mParent = parent;
			mScrollBlankSize = scrollBlankSize;
			mScrollPos = new Point();
			mSelectRowIndex = -1;
		}

		/// <summary>
		/// sets information about data set
		/// </summary>
		/// <param name="dataTable"></param>
		/// <param name="cellHeight"></param>
		public void setDataTable(ChartDataTable dataTable, int cellHeight, bool showXAxisAsDate, DateTime startTime)
		{
			mDataTable = dataTable;
			mCellHeight = cellHeight;
			mShowXAxisAsDate = showXAxisAsDate;
			mStartTime = startTime;
		}

		/// <summary>
		/// set scroll position
		/// </summary>
		/// <param name="scrollPos"></param>
		public void setScrollPos(Point scrollPos)
		{
			mScrollPos = scrollPos;
		}

		public void selectRow(int valueIndex)
		{
			mSelectRowIndex = valueIndex;
		}

		/// <summary>
		/// draw Left Edge Header.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="drawRect"></param>
		public void draw(Graphics g, Rectangle drawRect)
		{
			if(null == mDataTable)
				return;

            Region saveRegion = g.Clip;
            g.ResetClip();

            // The bottom strip reserved for the scroll widget is cut off, so row labels never
            // paint under it.
            drawRect.Height -= mScrollBlankSize;
            g.SetClip(drawRect);

			ChartData xData = mDataTable.mXData;
		
			Brush cellBrush, textBrush;
			Font font;

			// Visible rows follow from the vertical scroll offset: cell height 20 and Y = 45 give
			// first row 2; a height of 200 gives last row ceil(245 / 20) = 13, clamped to the last
			// data index.
			int minIndex = mScrollPos.Y / mCellHeight;
			int maxIndex = (int)Math.Ceiling((double)(drawRect.Height + mScrollPos.Y) / mCellHeight);
			maxIndex = Math.Min(xData.Data.getCount()-1, maxIndex);
		
			Alignment alignment = Alignment.Right | Alignment.Middle;

			Rectangle cellRect = new Rectangle(drawRect.X, 0, mParent.mXColumnWidth-1, mCellHeight-1);
			Point textPoint = new Point();
		
            // The iterator is asked only for the visible rows, so each MoveNext in the loop below
            // yields the value of the row being drawn.
            int dataCount = maxIndex - minIndex + 1;
			IEnumerator<double> iterator = xData.Data.iterator(minIndex, dataCount);
			bool isTextData = mDataTable.mXData.Data.hasTag();

            // textIterator is used only when the X data has tags; then the iterator must be a
            // SeriesDataText.TextIterator for CurrentTag to be read.
            SeriesDataText.TextIterator textIterator = iterator as SeriesDataText.TextIterator;

			for(int row = minIndex ; row <= maxIndex ; row++)
			{
				iterator.MoveNext();

				// Rows are placed at their content position minus the scroll offset, so partly
				// visible top and bottom rows are clipped by drawRect.
				cellRect.Y = drawRect.Y + mCellHeight*row - mScrollPos.Y;

				// Text is right-aligned two pixels inside the cell's right edge.
				textPoint.X = cellRect.Right-2; 
				textPoint.Y = cellRect.Y + cellRect.Height/2;

				// mSelectRowIndex starts at -1, so no row is highlighted until selectRow is
				// called.
				if(row == mSelectRowIndex)
				{
					cellBrush = TableChartControl.X_AXIS_STRONG_BG_BRUSH;
					textBrush = TableChartControl.SELECTED_DATA_TEXT_BRUSH;
					font = ChartSetting.CHART_FONT_AXIS_TITLE_BOLD;
				}
				else
				{
					cellBrush = TableChartControl.X_AXIS_BG_BRUSH;
					textBrush = xData.mSolidBrush;
					font = ChartSetting.CHART_FONT_AXIS_TITLE;
				}

				g.FillRectangle(cellBrush, cellRect);

				string text = null;
				if(isTextData)
				{
                    text = textIterator.CurrentTag;
				}
				else if(!mShowXAxisAsDate)
				{
					text = Misc.toFixedFloatPointString(iterator.Current, xData.Data.mDigit);
				}
				else
				{
					// In date mode the X value is read as a count of seconds after mStartTime.
					text = mStartTime.AddSeconds(iterator.Current).ToString();
				}

				GraphicsHelper.drawString(g, text, font, textBrush, textPoint, alignment, Rotate.None);
			}

            g.ResetClip();
            g.Clip = saveRegion;
		}

	}
}
