using System.Collections.Generic;
using System.Drawing;
using com.bridara.scapp.model;

namespace com.bridara.scapp.chart
{
    /// <summary>
    /// Draws the legend (a colour line and the title of each visible series) in rows across the top
    /// of the given area.
    /// </summary>
    public class LegendRenderer
    {
        private const int SAMPLE_LINE_LENGTH = 20;
        private readonly List<ChartData> mChartDatas = new List<ChartData>();

        public void addRange(IEnumerable<ChartData> chartDatas)
        {
            mChartDatas.AddRange(chartDatas);
        }

        /// <summary>Returns the area used, from drawRect's top; its height includes the padding below.</summary>
        public Rectangle draw(Graphics g, Rectangle drawRect)
        {
            Font font = ChartSetting.CHART_FONT_LEGEND;
            int lineHeight = (int)font.GetHeight(g);
            int x = drawRect.X;
            int y = drawRect.Y;
            bool any = false;

            foreach (ChartData chartData in mChartDatas)
            {
                if (!chartData.mVisible)
                    continue;

                string title = chartData.Data.getTitle();
                int itemWidth = SAMPLE_LINE_LENGTH + 4 + (int)g.MeasureString(title, font).Width + ChartSetting.CHART_PADDING;
                // wrap to the next row when the item does not fit
                if (any && drawRect.Right < x + itemWidth)
                {
                    x = drawRect.X;
                    y += lineHeight;
                }

                int middle = y + lineHeight / 2;
                using (Pen pen = new Pen(chartData.mSolidBrush.Color, 3f))
                    g.DrawLine(pen, x, middle, x + SAMPLE_LINE_LENGTH, middle);
                GraphicsHelper.drawString(g, title, font, ChartSetting.CHART_FONT_LEGEND_BRUSH,
                    new Point(x + SAMPLE_LINE_LENGTH + 4, middle), Alignment.Left | Alignment.Middle, Rotate.None);

                x += itemWidth;
                any = true;
            }

            if (!any)
                return new Rectangle(drawRect.X, drawRect.Y, drawRect.Width, 0);
            return new Rectangle(drawRect.X, drawRect.Y, drawRect.Width, y + lineHeight - drawRect.Y + ChartSetting.CHART_PADDING);
        }
    }
}
