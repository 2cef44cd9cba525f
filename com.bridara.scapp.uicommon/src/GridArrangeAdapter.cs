using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace com.bridara.scapp.uicommon
{
    /// <summary>
    /// Lays controls out on a grid of equal cells over a parent's client area. Each control sits
    /// in its cell by its alignment and is stretched to the cell along the stretch mode.
    /// </summary>
    public class GridArrangeAdapter
    {
        private class Child
        {
            public Control Control;
            public int Column, Row;
            public ContentAlignment Alignment;
            public StretchMode Stretch;
        }

        private readonly Control mParent;
        private readonly int mColumns, mRows;
        private readonly List<Child> mChildren = new List<Child>();

        public GridArrangeAdapter(Control parent, int columns, int rows)
        {
            mParent = parent;
            mColumns = columns;
            mRows = rows;
        }

        public void setChild(Control control, int column, int row, ContentAlignment alignment, StretchMode stretch)
        {
            mChildren.RemoveAll(c => c.Control == control);
            mChildren.Add(new Child { Control = control, Column = column, Row = row, Alignment = alignment, Stretch = stretch });
        }

        public void arrange()
        {
            Rectangle area = mParent.DisplayRectangle;
            int cellW = area.Width / mColumns;
            int cellH = area.Height / mRows;
            foreach (Child child in mChildren)
            {
                Control c = child.Control;
                Rectangle cell = new Rectangle(area.X + child.Column * cellW, area.Y + child.Row * cellH, cellW, cellH);
                if (child.Stretch == StretchMode.Horizontal || child.Stretch == StretchMode.Both) c.Width = cell.Width;
                if (child.Stretch == StretchMode.Vertical || child.Stretch == StretchMode.Both) c.Height = cell.Height;

                int x, y;
                switch (child.Alignment)
                {
                    case ContentAlignment.TopLeft: case ContentAlignment.MiddleLeft: case ContentAlignment.BottomLeft:
                        x = cell.Left; break;
                    case ContentAlignment.TopRight: case ContentAlignment.MiddleRight: case ContentAlignment.BottomRight:
                        x = cell.Right - c.Width; break;
                    default:
                        x = cell.Left + (cell.Width - c.Width) / 2; break;
                }
                switch (child.Alignment)
                {
                    case ContentAlignment.TopLeft: case ContentAlignment.TopCenter: case ContentAlignment.TopRight:
                        y = cell.Top; break;
                    case ContentAlignment.BottomLeft: case ContentAlignment.BottomCenter: case ContentAlignment.BottomRight:
                        y = cell.Bottom - c.Height; break;
                    default:
                        y = cell.Top + (cell.Height - c.Height) / 2; break;
                }
                c.Location = new Point(x, y);
            }
        }
    }
}
