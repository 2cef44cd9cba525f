/*
 * Shows ImageListBoxItem rows in an owner-drawn list box, with a fixed row height equal to the
 * image height plus the vertical margin. When UseCustomMouseHandle is set, WndProc takes over
 * left-button messages and builds its own click logic. A press records the item index. A release
 * on the same item starts a timer, and a second such release before the timer fires raises
 * ItemDoubleClick. If the timer fires first, it raises ItemClick. A single click toggles that
 * item's selection, while a double click selects it alone. If a drag format id is set, leaving the
 * control with the left button held after a press on an item starts a copy drag that carries the
 * item's Id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using com.bridara.common;

namespace com.bridara.scapp.uicommon
{
    /// <summary>
    /// Signature shared by ItemClick and ItemDoubleClick.
    /// </summary>
    public delegate void ItemEventHandler(object sender, ItemEventArgs e);

    public class ItemEventArgs : EventArgs
    {
        public readonly ImageListBoxItem Item;
        /// <summary>
        /// The item's selection state after the click has been applied: the toggled value for a
        /// single click, always true for a double click.
        /// </summary>
        public readonly bool Selected;

        public ItemEventArgs(ImageListBoxItem item, bool selected)
        {
            this.Item = item;
            this.Selected = selected;
        }
    }

    public class ImageListBox : ListBox
    {
        //= Field region ===========================================================
        private const string TAG = "ImageListBox";
        
        /// <summary>
        /// Win32 left-button message ids checked in WndProc.
        /// </summary>
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;
        private const int WM_LBUTTONDBLCLK = 0x0203;
        /// <summary>
        /// Timer interval in milliseconds: a second release on the same item inside this window
        /// counts as a double click.
        /// </summary>
        private const int DOUBLE_CLICK_TIMEOUT = 250;

        private Size mImageSize;
        private Font mDetailsFont;
        /// <summary>
        /// Private delegates behind the ItemClick and ItemDoubleClick events; they stay null until
        /// a handler is added.
        /// </summary>
        private ItemEventHandler OnClickItem;
        private ItemEventHandler OnDoubleClickItem;
        private bool mUseCustomMouseHandle;
        /// <summary>
        /// Index of the item under the last swallowed press, or -1; it is set only in WndProc, so
        /// drag and click tracking need custom mouse handling.
        /// </summary>
        private int mMouseDownIndex;
        /// <summary>
        /// Index of a first click waiting for the double-click timer, or -1 when none is pending.
        /// </summary>
        private int mClickIndex;
        private long mClickTime;
        /// <summary>
        /// Null turns drag-and-drop off.
        /// </summary>
        private string mDragFormatId;
        //= Constructor region =====================================================
        public ImageListBox()
        {
            mImageSize = new Size(64, 64);
            this.InitializeComponent();
            // Runs after InitializeComponent so that the fixed height of 12 set there is replaced
            // by the image-based height.
            updateItemHeight();
            this.TextImageRelation = TextImageRelation.ImageBeforeText;
            // Fixed owner drawing sends every row through OnDrawItem at the single ItemHeight.
            this.DrawMode = DrawMode.OwnerDrawFixed;
            this.timerCheckDoubleClick.Interval = DOUBLE_CLICK_TIMEOUT;
            
            mDragFormatId = null;
            clearMouseArgs();
        }

        //= Method region ==========================================================
        [Category("Appearance")]
        public Font FontDetail
        {
            get { return mDetailsFont; }
            set { mDetailsFont = value; }
        }
        /// <summary>
        /// Passed to each item's drawItem. Overlay gives a centred layout, and any other value
        /// gives the side-by-side layout.
        /// </summary>
        [Category("Appearance")]
        public TextImageRelation TextImageRelation { get; set; }

        [Category("Behavior")]
        public Size ImageSize
        {
            get { return mImageSize; }
            // Changing the size resizes rows at once; for example, 48x48 with top and bottom
            // margins of 3 gives rows 54 pixels high.
            set { mImageSize = value; updateItemHeight(); }
        }
        /// <summary>
        /// When false, all messages go to the base list box and ItemClick and ItemDoubleClick are
        /// never raised, since they are only triggered from WndProc and its timer.
        /// </summary>
        public bool UseCustomMouseHandle
        {
            get { return mUseCustomMouseHandle; }
            set { mUseCustomMouseHandle = value; }
        }

        public event ItemEventHandler ItemClick
        {
            add { OnClickItem = (ItemEventHandler)Delegate.Combine(OnClickItem, value); }
            remove { OnClickItem = (ItemEventHandler)Delegate.Remove(OnClickItem, value); }
        }

        public event ItemEventHandler ItemDoubleClick
        {
            add { OnDoubleClickItem = (ItemEventHandler)Delegate.Combine(OnDoubleClickItem, value); }
            remove { OnDoubleClickItem = (ItemEventHandler)Delegate.Remove(OnDoubleClickItem, value); }
        }
        
        /// <summary>
        /// Linear search by Id that acts on the first match only and does nothing if no item
        /// matches; the casts require every entry to be an ImageListBoxItem.
        /// </summary>
        public void SetItemSelection(int viewId, bool selected)
        {
            for (int i = 0; i < this.Items.Count; i++)
            {
                ImageListBoxItem o = (ImageListBoxItem)this.Items[i];
                if (viewId == o.Id)
                {
                    this.SetSelected(i, selected);
                    break;
                }
            }
        }
        public void ClearItemSelection()
        {
            for (int i = 0; i < this.Items.Count; i++)
            {
                this.SetSelected(i, false);
            }
        }

        /// <summary>
        /// Only the item object changes; the new title shows the next time that row is painted.
        /// </summary>
        public void SetTitle(int viewId, string title)
        {
            for (int i = 0; i < this.Items.Count; i++)
            {
                ImageListBoxItem o = (ImageListBoxItem)this.Items[i];
                if (viewId == o.Id)
                {
                    o.Title = title;
                    break;
                }
            }
        }

        /// <summary>
        /// The item's image is disposed before removal, so a removed item's image can't be drawn or
        /// reused afterwards.
        /// </summary>
        public void RemoveItem(int itemId)
        {
            for (int i = 0; i < this.Items.Count; i++)
            {
                ImageListBoxItem o = (ImageListBoxItem)this.Items[i];
                if (itemId == o.Id)
                {
                    if (o.ItemImage != null) o.ItemImage.Dispose();
                    this.Items.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Passing use true with a null dragFormatId also leaves dragging off, because OnMouseLeave
        /// tests for null.
        /// </summary>
        public void useDragAndDrop(bool use, string dragFormatId)
        {
            if (use)
            {
                mDragFormatId = dragFormatId;
            }
            else
            {
                mDragFormatId = null;
            }
        }

        /// <summary>
        /// Every item image is disposed before the list is emptied.
        /// </summary>
        public void ClearAllItem()
        {
            for (int i = 0; i < this.Items.Count; i++)
            {
                ImageListBoxItem o = (ImageListBoxItem)this.Items[i];
                if (o.ItemImage != null) o.ItemImage.Dispose();
            }

            this.Items.Clear();
        }
        
        private void updateItemHeight()
        {
            // Example: a 64-pixel image with top and bottom margins of 3 gives a row height of 70.
            this.ItemHeight = mImageSize.Height + Margin.Vertical;
        }
        //= Event handler region ===================================================
        protected override void OnMarginChanged(EventArgs e)
        {
            base.OnMarginChanged(e);

            // Row height depends on Margin.Vertical, so it is recomputed after a margin change.
            updateItemHeight();
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // e.Index is -1 when there is nothing to draw, and indexing Items with it would throw.
            if (0 < Items.Count && 0 <= e.Index)
            {
                ImageListBoxItem img = (ImageListBoxItem)Items[e.Index];
                img.drawItem(e, TextImageRelation, Margin, Font, mDetailsFont, mImageSize);
            }
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            // A drag starts only if the pointer leaves while the left button is still down after a
            // press was recorded on an item.
            if (mDragFormatId != null && 0 <= mMouseDownIndex
                && (Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left)
            {
                ImageListBoxItem item = Items[mMouseDownIndex] as ImageListBoxItem;
                if (item != null)
                {
                    DataObject d = new DataObject(mDragFormatId, item.Id);
                    // Reset before DoDragDrop so that the press can't also end as a click;
                    // DoDragDrop blocks until the drop finishes.
                    clearMouseArgs();
                    DoDragDrop(d, DragDropEffects.Copy);
                }
            }
            base.OnMouseLeave(e);
        }

        private void clearMouseArgs()
        {
            // -1 in all three fields means no press recorded and no click pending.
            mMouseDownIndex = mClickIndex  = -1;
            mClickTime = -1;
        }

        protected override void WndProc(ref Message m)
        {
            if (mUseCustomMouseHandle)
            {
                switch (m.Msg)
                {
                    // A press on an item is swallowed so the base list does not change the
                    // selection; only the index is kept. A press outside any item goes to the
                    // base. The second press of a double click arrives as WM_LBUTTONDBLCLK.
                    case WM_LBUTTONDOWN:
                    case WM_LBUTTONDBLCLK:
                        {
                            // LParam packs the client-area coordinates of the pointer.
                            Point mp = getMousePoint(m.LParam.ToInt32());
                            int index = IndexFromPoint(mp);
                            if (-1 != index)
                            {
                                mMouseDownIndex = index;
                                return;
                            }
                        }
                        // A press outside any item falls through to base.WndProc.
                        break;
                    case WM_LBUTTONUP:
                        {
                            Point mp = getMousePoint(m.LParam.ToInt32());
                            int index = IndexFromPoint(mp);
                            if (-1 != index)
                            {
                                // (1) initially and already clicked index, inform double click event
                                // (2) before check double click event, clicked different index, inform single click event for previous item and reset check flag (mClickIndex, mClickTime)
                                // (3) update clicked index and (time - milli second)
                                if (mMouseDownIndex == index)
                                {
                                    // A second release on the pending item before the timer fires
                                    // becomes a double click, and the pending single click is
                                    // dropped.
                                    if (mClickIndex == index)
                                    {
                                        timerCheckDoubleClick.Stop();
                                        clearMouseArgs();
                                        onDoubleClickItem(index);
                                    }
                                    else
                                    {
                                        // Example: click item 2, then item 5 within 250 ms. The
                                        // click on item 2 is raised at once as a single click, and
                                        // item 5 becomes the new pending click.
                                        if (timerCheckDoubleClick.Enabled && 0 <= mClickIndex)
                                        {
                                            timerCheckDoubleClick.Stop();
                                            int tempIndex = mClickIndex;
                                            clearMouseArgs();
                                            onClickItem(tempIndex);
                                        }
                                        mClickIndex = index;
                                        mClickTime = SystemUtil.currentTimeMillis();
                                        timerCheckDoubleClick.Start();
                                    }
                                }
                                else
                                {
                                    // Press and release on different items raise nothing; a timer
                                    // still running finds mClickIndex at -1 and also raises
                                    // nothing.
                                    clearMouseArgs();
                                }
                            }
                            else
                            {
                                clearMouseArgs();
                            }
                        }
                        // In custom mode every left-button release is swallowed, so the base list
                        // never sees WM_LBUTTONUP.
                        return;
                }
            }
            
            base.WndProc(ref m);
        }

        private static Point getMousePoint(int lparam)
        {
            // Low 16 bits are x and high 16 bits are y; for example, 0x00280010 gives (16, 40).
            return new Point(lparam & 0xffff, (int)((lparam & 0xffff0000) >> 16));
        }

        /// <summary>
        /// The timer ran out with no second release, so the pending click is raised as a single
        /// click.
        /// </summary>
        private void timerCheckDoubleClick_Tick(object sender, EventArgs e)
        {
            timerCheckDoubleClick.Stop();
            if (0 <= mClickIndex)
            {
                int tempIndex = mClickIndex;
                clearMouseArgs();
                onClickItem(tempIndex);
            }
        }

        private void onClickItem(int itemIndex)
        {
            bool selected = this.GetSelected(itemIndex);
            // Toggles the item's selection, so clicking a selected item deselects it and the event
            // reports false.
            this.SetSelected(itemIndex, !selected);
            if (this.OnClickItem != null)
            {
                this.OnClickItem(this, new ItemEventArgs((ImageListBoxItem)Items[itemIndex], !selected));
            }
        }

        private void onDoubleClickItem(int itemIndex)
        {
            // Clears any multi-selection so that only the double-clicked item stays selected.
            ClearSelected();
            this.SetSelected(itemIndex, true);
            if (this.OnDoubleClickItem != null)
            {
                this.OnDoubleClickItem(this, new ItemEventArgs(Items[itemIndex] as ImageListBoxItem, true));
            }
        }
        //====================================================================
        //= Components designer region =======================================
        //====================================================================

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timerCheckDoubleClick;

        protected override void Dispose(bool disposing)
        {
            // The container owns the double-click timer, so disposing it also disposes the timer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerCheckDoubleClick = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timerCheckDoubleClick
            // 
            this.timerCheckDoubleClick.Tick += new System.EventHandler(this.timerCheckDoubleClick_Tick);
            // 
            // ImageListBox
            // 
            this.ItemHeight = 12;
            this.Size = new System.Drawing.Size(120, 88);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
