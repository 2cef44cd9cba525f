/*
 * An owner-drawn list box whose rows are ListBoxItem objects. Each row shows a title line and
 * three detail lines, and each line is prefixed by a localized header string shared by all
 * instances. OnDrawItem passes each row to its item's drawItem along with the control Font and
 * FontDetail. updateItemHeight sizes rows to those four lines plus the vertical margin and is
 * rerun whenever FontDetail or Margin changes. initText must run after StringRes is initialized,
 * or the headers stay null. Selection and removal find an item by its Id.
 */
using System;
using com.bridara.common;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace SharpCommonFramework
{
    public class ProStoredDataListBox : ListBox
    {
        public class ListBoxItem
        {
            int mId;
            string mSensorName;
            string mInterval;
            string mDataCount;
            string mMeasureTime;

            public ListBoxItem(int id, string sensorName, string interval, string dataCount, string measureTime)
            {
                mId = id;
                mSensorName = sensorName;
                mInterval = interval;
                mDataCount = dataCount;
                mMeasureTime = measureTime;
            }

            public int Id
            {
                get { return mId; }
                set { mId = value; }
            }

            public void drawItem(DrawItemEventArgs e, Padding margin, Font titleFont, Font detailsFont)
            {
                // Selected rows are painted CornflowerBlue and others Beige, filling the whole row
                // before any text is drawn.
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    e.Graphics.FillRectangle(Brushes.CornflowerBlue, e.Bounds);
                }
                else
                {
                    e.Graphics.FillRectangle(Brushes.Beige, e.Bounds); 
                }

                // A dark gray separator runs along the top edge of each row.
                e.Graphics.DrawLine(System.Drawing.Pens.DarkGray, e.Bounds.X, e.Bounds.Y, e.Bounds.X + e.Bounds.Width, e.Bounds.Y);

                int x, y;
                Rectangle ret = e.Bounds;
                x = ret.X;
                y = ret.Y;
                // If initText has not loaded the headers they are null, and string concatenation
                // treats null as empty, so only the value is drawn.
                e.Graphics.DrawString(HEADER_SENSOR_NAME + mSensorName,
                                      titleFont, Brushes.Black, x, y);
                // Each line sits below the previous one by that line's font height. With title
                // height 16 and detail height 12 at row y 0, the lines start at 0, 16, 28 and 40.
                y += titleFont.Height;
                e.Graphics.DrawString(HEADER_INTERVAL + mInterval,
                                      detailsFont, System.Drawing.Brushes.Black, x, y);
                y += detailsFont.Height;
                e.Graphics.DrawString(HEADER_DATA_COUNT + mDataCount,
                                      detailsFont, Brushes.Black, x, y);
                y += detailsFont.Height;
                e.Graphics.DrawString(HEADER_MEASURE_TIME + mMeasureTime,
                                      detailsFont, System.Drawing.Brushes.Black, x, y);
            }
        }

        private const string TAG = "ImageListBox";

        //  리스트에서 사용될 문자열들
        static private string HEADER_SENSOR_NAME;
        /// <summary>
        /// These are static, so they are shared by every instance and filled once by initText.
        /// </summary>
        static private string HEADER_INTERVAL;
        static private string HEADER_DATA_COUNT;
        static private string HEADER_MEASURE_TIME;

        //  폰트 객체들
        private Font mDetailsFont = null;

        public ProStoredDataListBox()
        {
            // With OwnerDrawFixed every row has height ItemHeight and is painted only by
            // OnDrawItem.
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        public void initText()
        {
            // Returns without loading anything, so a later call can still fill the headers.
            if (!StringRes.isInitialized())
            {
                return;
            }

            // Only the first call made after StringRes is ready fetches the headers; later calls
            // and other instances reuse them.
            if (HEADER_SENSOR_NAME == null)
            {
                HEADER_SENSOR_NAME = StringRes.get(1998477146);
                HEADER_INTERVAL = StringRes.get(498465177);
                HEADER_DATA_COUNT = StringRes.get(1718467628);
                HEADER_MEASURE_TIME = StringRes.get(1333441104);
            }
        }

        //  폰트 프로퍼티
        [CategoryAttribute("Appearance"), ]
        public System.Drawing.Font FontDetail
        {
            get
            {
                return mDetailsFont;
            }

            set
            {
                mDetailsFont = value;
                updateItemHeight();
            }
        }

        public void SetItemSelection(int viewId, bool selected)
        {
            // Stops at the first item whose Id matches. When nothing matches, the selection is
            // left as it was.
            for (int i = 0; i < Items.Count; i ++)
            {
                ListBoxItem item = Items[i] as ListBoxItem;
                if (viewId == item.Id)
                {
                    SetSelected(i, selected);
                    return;
                }
            }
        }

        public void ClearItemSelection()
        {
            // Deselects each index one at a time.
            for (int i = 0; i < Items.Count; i++)
            {
                SetSelected(i, false);
            }
        }

        public void RemoveItem(int itemId)
        {
            // Removes only the first item with that Id; an unknown Id changes nothing.
            for (int i = 0; i < Items.Count; i++)
            {
                ListBoxItem item = Items[i] as ListBoxItem;
                if (itemId == item.Id)
                {
                    Items.RemoveAt(i);
                    return;
                }
            }
        }

        public void ClearAllItem()
        {
            Items.Clear();
        }

        private void updateItemHeight()
        {
            // One title row, three detail rows and the vertical margin. For example, Font height
            // 16, details height 12 and Margin.Vertical 6 give 16 + 36 + 6 = 58.
            ItemHeight = this.Font.Height + mDetailsFont.Height * 3 + Margin.Vertical;
        }

        protected override void OnMarginChanged(EventArgs e)
        {
            base.OnMarginChanged(e);
            // The base handler runs first so Margin already holds the new value.
            updateItemHeight();
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // DrawItem can arrive with index -1 or for an empty list; nothing is drawn then, not
            // even the background.
            if (0 < Items.Count && 0 <= e.Index)
            {
                // A direct cast, so every entry in Items must be a ListBoxItem.
                ListBoxItem item = (ListBoxItem)Items[e.Index];
                item.drawItem(e, Margin, Font, mDetailsFont);
            }
        }
    }
}
