/*
 * Lays out every child control of a panel in a single row or column. Each child gets an equal
 * share of the space left after padding and child margins, and is placed on the cross axis by the
 * chosen alignment. All layout is done in reArrange, which runs when the orientation or alignment
 * is set, the panel is resized, or a child is added or removed, so child sizes and positions are
 * recomputed rather than kept. Only the cross-axis part of ContentAlignment matters: in a row the
 * top, middle or bottom group sets the vertical position, and in a column the left, center or
 * right group sets the horizontal one.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace com.bridara.scapp.uicommon
{
    public class LinearGridPanel : Panel
    {
        /// <summary>
        /// Main axis of the layout; starts as Horizontal.
        /// </summary>
        private Orientation mOrientation;
        /// <summary>
        /// Cross-axis alignment; starts as MiddleCenter.
        /// </summary>
        private ContentAlignment mContentAlignment;


        public LinearGridPanel()
        {
            this.mOrientation = Orientation.Horizontal;
            this.mContentAlignment = ContentAlignment.MiddleCenter;
        }

        [Category("Appearance")]
        public Orientation Orientation
        {
            get
            {
                return this.mOrientation;
            }
            set
            {
                this.mOrientation = value;
                // Setting either property re-lays out at once, even when the value is unchanged.
                this.reArrange();
            }
        }

        [Category("Appearance")]
        public ContentAlignment ContentAlignment
        {
            get
            {
                return this.mContentAlignment;
            }
            set
            {
                this.mContentAlignment = value;
                this.reArrange();
            }
        }


        protected override void OnResize(System.EventArgs eventargs)
        {
            base.OnResize(eventargs);
            this.reArrange();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            this.reArrange();
            // Invalidate(true) repaints the children too, since the new layout can move every one
            // of them.
            this.Invalidate(true);
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            this.reArrange();
            this.Invalidate(true);
        }

        /// <summary>
        /// Sets each child's main-axis size and its position on both axes; with no children it
        /// returns without doing anything.
        /// </summary>
        private void reArrange()
        {
            int controlCount = this.Controls.Count;
            if (0 >= controlCount) return;

            // Inner area inside the padding; the loops below subtract child margins from its
            // main-axis dimension.
            Size containerSize = new Size(this.Width - this.Padding.Horizontal, this.Height - this.Padding.Vertical);
            Point controlLocation = new Point(this.Padding.Left, this.Padding.Top);

            switch (mOrientation)
            {
                case Orientation.Horizontal:
                    foreach (Control control in this.Controls)
                    {
                        containerSize.Width -= control.Margin.Horizontal;
                    }

                    // Integer division: a 300-wide panel with no padding and three children, each
                    // with 3px left and right margins, leaves 300 - 18 = 282, so each child is 94
                    // wide and any remainder stays unused at the far end.
                    int singleControlWidth = containerSize.Width / controlCount;
                    // Walks from the highest index down, so the last entry in Controls is placed
                    // first, at the left.
                    for (int controlIndex = controlCount - 1; 0 <= controlIndex; --controlIndex)
                    {
                        Control control = this.Controls[controlIndex];
                        control.Width = singleControlWidth;
                        controlLocation.X += control.Margin.Left;

                        switch (mContentAlignment)
                        {
                            case ContentAlignment.TopLeft:
                            case ContentAlignment.TopCenter:
                            case ContentAlignment.TopRight:
                                controlLocation.Y = this.Padding.Top + control.Margin.Top;
                                break;
                            case ContentAlignment.MiddleLeft:
                            case ContentAlignment.MiddleCenter:
                            case ContentAlignment.MiddleRight:
                                // Centers within the padded height; child margins are not counted
                                // in this case.
                                controlLocation.Y = this.Padding.Top + containerSize.Height / 2 - control.Height / 2;
                                break;
                            case ContentAlignment.BottomLeft:
                            case ContentAlignment.BottomCenter:
                            case ContentAlignment.BottomRight:
                                // Measured up from the panel's bottom edge, so the child's bottom
                                // margin sits on the bottom padding.
                                controlLocation.Y = this.Height - this.Padding.Bottom - control.Margin.Bottom - control.Height;
                                break;
                        }

                        control.Location = controlLocation;

                        // Advances by the width plus the right margin; in the example the children
                        // land at X = 3, 103 and 203.
                        controlLocation.X += singleControlWidth + control.Margin.Right;
                    }
                    break;
                case Orientation.Vertical:
                    foreach (Control control in this.Controls)
                    {
                        containerSize.Height -= control.Margin.Vertical;
                    }

                    // Same scheme as the row case, using heights and vertical margins, again with
                    // any remainder left unused.
                    int singleControlHeight = containerSize.Height / controlCount;
                    for (int controlIndex = controlCount - 1; 0 <= controlIndex; --controlIndex)
                    {
                        Control control = this.Controls[controlIndex];
                        control.Height = singleControlHeight;
                        controlLocation.Y += control.Margin.Top;

                        switch (mContentAlignment)
                        {
                            case ContentAlignment.TopLeft:
                            case ContentAlignment.MiddleLeft:
                            case ContentAlignment.BottomLeft:
                                controlLocation.X = this.Padding.Left + control.Margin.Left;
                                break;
                            case ContentAlignment.TopCenter:
                            case ContentAlignment.MiddleCenter:
                            case ContentAlignment.BottomCenter:
                                // Centers within the padded width; child margins are not counted
                                // in this case.
                                controlLocation.X = this.Padding.Left + containerSize.Width / 2 - control.Width / 2;
                                break;
                            case ContentAlignment.TopRight:
                            case ContentAlignment.MiddleRight:
                            case ContentAlignment.BottomRight:
                                controlLocation.X = this.Width - this.Padding.Right - control.Margin.Right - control.Width;
                                break;
                        }

                        control.Location = controlLocation;

                        controlLocation.Y += singleControlHeight + control.Margin.Bottom;
                    }
                    break;
                // Any other Orientation value leaves the children as they are.
                default:
                    return;
            }
        }
    }
}
