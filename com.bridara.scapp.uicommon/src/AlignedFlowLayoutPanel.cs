using System.Collections.Generic;
using System.Windows.Forms;

namespace com.bridara.scapp.uicommon
{
    /// <summary>
    /// A left-to-right FlowLayoutPanel that centres each control vertically in its row and, with
    /// Align.Center, centres each row horizontally.
    /// </summary>
    public class AlignedFlowLayoutPanel : FlowLayoutPanel
    {
        public enum Align
        {
            MiddleLeft,
            Center
        }

        private Align mAlignment = Align.MiddleLeft;

        [System.ComponentModel.Category("Layout")]
        public Align Alignment
        {
            get { return mAlignment; }
            set { mAlignment = value; this.PerformLayout(); }
        }

        /// <summary>Lays the controls out again, e.g. after their fonts changed.</summary>
        public void rearrange()
        {
            this.PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (this.FlowDirection != FlowDirection.LeftToRight) return;

            // The base layout starts a new row where a control sits left of the one before it.
            List<Control> row = new List<Control>();
            int prevLeft = int.MinValue;
            foreach (Control c in this.Controls)
            {
                if (!c.Visible) continue;
                if (c.Left <= prevLeft) { alignRow(row); row.Clear(); }
                row.Add(c);
                prevLeft = c.Left;
            }
            alignRow(row);
        }

        private void alignRow(List<Control> row)
        {
            if (row.Count == 0) return;
            int top = int.MaxValue, bottom = int.MinValue, right = int.MinValue;
            foreach (Control c in row)
            {
                top = System.Math.Min(top, c.Top - c.Margin.Top);
                bottom = System.Math.Max(bottom, c.Bottom + c.Margin.Bottom);
                right = System.Math.Max(right, c.Right + c.Margin.Right);
            }
            int dx = 0;
            if (mAlignment == Align.Center)
            {
                dx = (this.DisplayRectangle.Right - this.Padding.Right - right) / 2;
                if (dx < 0) dx = 0;
            }
            foreach (Control c in row)
            {
                int y = top + (bottom - top - (c.Height + c.Margin.Vertical)) / 2 + c.Margin.Top;
                c.Location = new System.Drawing.Point(c.Left + dx, y);
            }
        }
    }
}
