/*
 * Declares the contract for graph renderers: they take an x axis and y axes, draw into a
 * rectangle, and map a screen point to a nearby data sample.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace com.bridara.scapp.chart
{
    public abstract class AbstractGraphRenderer
    {
        public abstract void setXAxis(AxisRenderer.AxisItem xAxis);
        public abstract void addYAxis(AxisRenderer.AxisItem yAxis);

        public abstract void draw(Graphics g, Rectangle drawRect, List<int> dataFilter, bool forceRepaint, bool forceAutoRange);
        /// <summary>
        /// Returns whether a sample was matched and, through the out parameters, which series and
        /// index.
        /// </summary>
        public abstract bool findEstimatePos(Point p, double baseXValue, int distance, out int chartDataId, out int dataIndex, ref PointD valueSet);
    }
}
