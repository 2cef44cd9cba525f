using System;
using System.Drawing;

using com.bridara.scapp.model;
using Log = com.bridara.common.Log;

namespace com.bridara.scapp.chart
{
	/// <summary>
	/// Renderer for Table Chart(uses TableChartControl) - render column header
	/// </summary>
	public class TableColumnHeaderRenderer
	{
        /// <summary>
        /// Tag for Log.
        /// </summary>
        private const string TAG = "TableColumnHeaderRenderer";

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
		private int mCellHeight;

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="parent"></param>
		public TableColumnHeaderRenderer(TableChartControl parent, 
            int scrollBlankSize)
		{ 
			mParent = parent;
            mScrollBlankSize = scrollBlankSize;
			mScrollPos = new Point();
		}

		/// <summary>
		/// sets information about data set
		/// </summary>
		/// <param name="dataTable"></param>
		/// <param name="cellHeight"></param>
		public void setDataTable(ChartDataTable dataTable, int cellHeight)
		{
			mDataTable = dataTable;
			mCellHeight = cellHeight;
		}

		/// <summary>
		/// set scroll position
		/// </summary>
		/// <param name="scrollPos"></param>
		public void setScrollPos(Point scrollPos)
		{
			mScrollPos = scrollPos;
		}

		/// <summary>
		/// draw Top Edge Header.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="drawRect"></param>
		public void draw(Graphics g, Rectangle drawRect)
		{
			if(null == mDataTable || mDataTable.mYDatas.Count <= 0)
				return;

            // The caller's clip is saved here and put back at the end, so the narrowed clip below
            // never leaks into later drawing on the same Graphics.
            Region saveRegion = g.Clip;
            g.ResetClip();

            // The strip reserved for the scroll widget is cut off the right side, so header cells
            // never paint under it.
            drawRect.Width -= mScrollBlankSize;
            g.SetClip(drawRect);

			// accYPositions[i] is the left edge of column i in scrolled content space; widths 80,
			// 60, 90 give 0, 80, 140.
			int[] accYPositions = new int[mParent.mYColumnWidths.Length];
			int accYPos = 0;
			for(int i = 0 ; i < mParent.mYColumnWidths.Length ; i++)
			{
				accYPositions[i] = accYPos;
				accYPos += mParent.mYColumnWidths[i];
			}

			// minIndex is the column holding mScrollPos.X: with edges 0, 80, 140 and X = 100 the
			// first edge past X is 140, so the result is 1. If X lies in the last column, minIndex
			// stays 0 and every column up to maxIndex is drawn.
			int minIndex = 0;
			for(int i = 0 ; i < accYPositions.Length ; i++)
			{
				if(mScrollPos.X < accYPositions[i])
				{
					minIndex = i-1;
					break;
				}
			}

			int maxIndex = 0;
			// The right edge is measured in the same content space as accYPositions, so the fixed
			// X column width is taken off the visible width.
			int drawRectRightEdge = mScrollPos.X + drawRect.Width - mParent.mXColumnWidth - mScrollBlankSize; 
			for(int i = 0 ; i < accYPositions.Length ; i++)
			{
				if(drawRectRightEdge <= accYPositions[i])
					break;
				maxIndex = i;
			}

			Alignment alignment = Alignment.Center | Alignment.Middle;

			// Width and height are one less than the cell pitch, which leaves a one-pixel gap as a
			// grid line between cells.
			Rectangle cellRect = new Rectangle(0, drawRect.Y, 0, mCellHeight-1);
			Point textPoint = new Point();
		
			for(int i = minIndex ; i <= maxIndex ; i++)
			{
				ChartData chartData = mDataTable.mYDatas[i];
				if(!chartData.mVisible)
					continue;
			
				cellRect.X = drawRect.X + (accYPositions[i]-mScrollPos.X);
				// Data columns start to the right of the fixed X column, which does not scroll
				// horizontally.
				cellRect.X += mParent.mXColumnWidth; // X Column Offset
				cellRect.Width = mParent.mYColumnWidths[i]-1;

				textPoint.X = cellRect.X + cellRect.Width/2;
				textPoint.Y = cellRect.Y + cellRect.Height / 2; 

				g.FillRectangle(TableChartControl.DATA_AXIS_BG_BRUSH, cellRect);
				GraphicsHelper.drawString(g, chartData.Data.getCustomUnitText(), ChartSetting.CHART_FONT_AXIS_TITLE, chartData.mSolidBrush, textPoint, alignment, Rotate.None);	
			}

			// draw time 0,0 point
			cellRect.X = drawRect.X;
			cellRect.Width = mParent.mXColumnWidth-1;

			textPoint.X = cellRect.X + cellRect.Width/2;
			textPoint.Y = cellRect.Y + cellRect.Height / 2; 

			ChartData xData = mDataTable.mXData;

			g.FillRectangle(TableChartControl.X_AXIS_BG_BRUSH, cellRect);
			GraphicsHelper.drawString(g, xData.Data.getCustomUnitText(), ChartSetting.CHART_FONT_AXIS_TITLE, xData.mSolidBrush, textPoint, alignment, Rotate.None);	

            g.ResetClip();
            g.Clip = saveRegion;
		}

	}

}
