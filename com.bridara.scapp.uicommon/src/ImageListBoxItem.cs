/*
 * Holds the data for one ImageListBox row (an id, title, details text, a main image and optional
 * small icons) and paints that row when the list's OnDrawItem calls drawItem. The background
 * colour and a one-pixel top separator depend only on the selection state. In Overlay mode the
 * image is centred, with the title in a grey strip along its bottom. Any other layout keeps a
 * 32-pixel icon column on the left: a Bluetooth or USB icon at the top, and a checked or unchecked
 * icon below it that follows the selection state. The main image, title and details follow to its
 * right. Two StringFormat objects are built once and shared by all items.
 */
using System.Drawing;
using System.Windows.Forms;

namespace com.bridara.scapp.uicommon
{
    public class ImageListBoxItem
    {
        //= Field region ===========================================================
        private static StringFormat FORMAT_HORIZONTAL;
        private static StringFormat FORMAT_OVERLAY;
        private string mTitle;
        private string mDetails;
        private Image mItemImage;
        private int mId;
        private int mdtype;

        private Image imgcheckbox;
        private Image imguncheckbox;

        private Image imgBT;
        private Image imgUSB;
        /// <summary>
        /// Picks which of imgBT and imgUSB is drawn in the icon column.
        /// </summary>
        private bool isbluetooth = false;

        //= Constructor region =====================================================
        static ImageListBoxItem()
        {
            FORMAT_HORIZONTAL = new StringFormat();
            FORMAT_HORIZONTAL.Alignment = StringAlignment.Near;
            FORMAT_HORIZONTAL.LineAlignment = StringAlignment.Near;

            FORMAT_OVERLAY = new StringFormat();
            FORMAT_OVERLAY.Alignment = StringAlignment.Center;
            FORMAT_OVERLAY.LineAlignment = StringAlignment.Far;
            FORMAT_OVERLAY.FormatFlags = StringFormatFlags.NoWrap;
        }
        /// <summary>
        /// Any image left null is skipped when drawing, so an item can be built with just an id,
        /// title, details and image.
        /// </summary>
        public ImageListBoxItem(int id, string title, string details, Image image, int mdevtype = 0, bool misbt = false, Image mcheck = null, Image muncheck = null, Image mbt = null, Image musb = null)
        {
            mId = id;
            mTitle = title;
            mDetails = details;
            mItemImage = image;
            mdtype = mdevtype;
            isbluetooth = misbt;

            imgcheckbox = mcheck;
            imguncheckbox = muncheck;

            imgBT = mbt;
            imgUSB = musb;
        }
        //= Method region ==========================================================
        public int Id
        {
            get { return mId; }
            set { mId = value; }
        }
        public int dtype
        {
            get { return mdtype; }
            set { mdtype = value; }
        }
        public string Title
        {
            get { return mTitle; }
            set { mTitle = value; }
        }

        public string Details
        {
            get { return mDetails; }
            set { mDetails = value; }
        }
        public Image ItemImage
        {
            get { return mItemImage; }
            set { mItemImage = value; }
        }
        public void drawItem(DrawItemEventArgs e, TextImageRelation textImageRelation, Padding margin, Font titleFont, Font detailsFont, Size imageSize)
        {
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                // The selection fill is painted before everything else, so images and text are
                // drawn on top of it.
                e.Graphics.FillRectangle(Brushes.CornflowerBlue, e.Bounds);
            }
            else
            {
                e.Graphics.FillRectangle(Brushes.Beige, e.Bounds);
            }

            // One-pixel line along the top edge of each row separates it from the row above.
            e.Graphics.DrawLine(Pens.DarkGray, e.Bounds.X, e.Bounds.Y, e.Bounds.X + e.Bounds.Width, e.Bounds.Y);

            switch (textImageRelation)
            {
                case TextImageRelation.Overlay:
                    {
                        // Centres the image; for example, bounds 200 wide at X 0 with a 64-wide
                        // image gives imgX 68.
                        int imgX = (e.Bounds.Width - imageSize.Width) / 2 + e.Bounds.X;
                        int imgY = (e.Bounds.Height - imageSize.Height) / 2 + e.Bounds.Y;

                        if (ItemImage != null)
                        {
                            e.Graphics.DrawImage(ItemImage, imgX, imgY, imageSize.Width, imageSize.Height);
                        }
                        // Strip of font height plus 4, as wide as the image, sitting on the bottom
                        // margin; for example, bottom 70, margin 3 and font height 15 give a top
                        // of 48 and a height of 19.
                        Rectangle titleRect = new Rectangle(imgX, e.Bounds.Bottom - margin.Bottom - ((int)titleFont.GetHeight() + 4),
                            imageSize.Width, (int)titleFont.GetHeight() + 4);
                        if (Title != null)
                        {
                            // The grey strip is painted only when there is a title, so untitled
                            // items show the bare image.
                            e.Graphics.FillRectangle(Brushes.LightGray, titleRect);
                            e.Graphics.DrawString(Title, titleFont, Brushes.Black, titleRect, FORMAT_OVERLAY);
                        }
                    }
                    break;
                default:
                    {

                        if (ItemImage != null)
                        {
                            // The image starts 32 pixels right of the left margin, leaving room
                            // for the icon column.
                            e.Graphics.DrawImage(ItemImage, e.Bounds.X + margin.Left + 32,
                                e.Bounds.Y + margin.Top, imageSize.Width, imageSize.Height);

                        }

                        // Text starts after both horizontal margins, the image and the icon
                        // column; with margins of 3 and a 64-pixel image that is X plus 102, and
                        // the title line is font height plus 2 tall.
                        Rectangle titleRect = new Rectangle(e.Bounds.X + margin.Horizontal + imageSize.Width + 32, e.Bounds.Y + margin.Top,
                            e.Bounds.Width - margin.Right - imageSize.Width - margin.Horizontal,
                            (int)titleFont.GetHeight() + 2);
                        // Details begin below the title line plus the vertical margin and fill the
                        // rest of the row height.
                        Rectangle detailsRect = new Rectangle(e.Bounds.X + margin.Horizontal + imageSize.Width + 32,
                            e.Bounds.Y + (int)titleFont.GetHeight() + 2 + margin.Vertical + margin.Top,
                            e.Bounds.Width - margin.Right - imageSize.Width - margin.Horizontal,
                            e.Bounds.Height - margin.Bottom - (int)titleFont.GetHeight() - 2 - margin.Vertical - margin.Top);

                        if (Title != null)
                        {
                            e.Graphics.DrawString(Title, titleFont, Brushes.Black, titleRect, FORMAT_HORIZONTAL);
                        }

                        if (Details != null)
                        {
                            e.Graphics.DrawString(Details, detailsFont, Brushes.DarkGray, detailsRect, FORMAT_HORIZONTAL);
                        }

                        if (isbluetooth)
                        {
                            if (imgBT != null)
                            {
                                // Connection icon is drawn at a fixed 32x32 in the row's top-left
                                // corner, whatever the image size.
                                e.Graphics.DrawImage(imgBT, e.Bounds.X, e.Bounds.Y, 32, 32);
                            }
                        }
                        else
                        {
                            if (imgUSB != null)
                            {
                                e.Graphics.DrawImage(imgUSB, e.Bounds.X, e.Bounds.Y, 32, 32);
                            }
                        }

                        if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                        {
                            if (imgcheckbox != null)
                            {
                                // Check icon sits directly under the connection icon, so the icon
                                // column needs a row at least 64 pixels high to fit both.
                                e.Graphics.DrawImage(imgcheckbox, e.Bounds.X, e.Bounds.Y + 32, 32, 32);
                            }
                        }
                        else
                        {
                            if (imguncheckbox != null)
                            {
                                e.Graphics.DrawImage(imguncheckbox, e.Bounds.X, e.Bounds.Y + 32, 32, 32);
                            }
                        }
                    }
                    break;
            }
        }
    }
}
