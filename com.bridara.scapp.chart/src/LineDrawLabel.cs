/*
 * A Label that paints a horizontal line across its middle in its ForeColor, inset by its left and
 * right padding.
 */
using System.Drawing;
using System.Windows.Forms;

namespace com.bridara.scapp.chart
{
    /// <summary>
    /// 수평선을 그리는 Label.
    /// </summary>
    public class LineDrawLabel : Label
    {
        private float mLineThickness;
        public LineDrawLabel()
            : base()
        {
            mLineThickness = 1.0f;
        }

        public float LineThickness
        {
            get { return mLineThickness; }
            // Invalidate repaints so a new thickness shows at once.
            set { mLineThickness = value; this.Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Integer division puts the line on the middle row, rounding down for odd heights.
            int y = this.Height / 2;
            int leftX = this.Padding.Left;
            int rightX = this.Width - this.Padding.Right;
            Pen pen = new Pen(this.ForeColor, mLineThickness);
            e.Graphics.DrawLine(pen, leftX, y, rightX, y);
        }
    }
}
