using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace com.bridara.scapp.uicommon
{
    /// <summary>
    /// A PictureBox that shows its image in gray while it is disabled.
    /// </summary>
    public class GrayscalePictureBox : PictureBox
    {
        private static readonly ColorMatrix GRAY = new ColorMatrix(new float[][] {
            new float[] { 0.30f, 0.30f, 0.30f, 0, 0 },
            new float[] { 0.59f, 0.59f, 0.59f, 0, 0 },
            new float[] { 0.11f, 0.11f, 0.11f, 0, 0 },
            new float[] { 0, 0, 0, 1, 0 },
            new float[] { 0, 0, 0, 0, 1 } });

        protected override void OnEnabledChanged(System.EventArgs e)
        {
            base.OnEnabledChanged(e);
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            if (this.Enabled || this.Image == null)
            {
                base.OnPaint(pe);
                return;
            }
            Rectangle dest = (this.SizeMode == PictureBoxSizeMode.StretchImage)
                ? this.ClientRectangle : new Rectangle(Point.Empty, this.Image.Size);
            using (ImageAttributes attr = new ImageAttributes())
            {
                attr.SetColorMatrix(GRAY);
                pe.Graphics.DrawImage(this.Image, dest, 0, 0, this.Image.Width, this.Image.Height, GraphicsUnit.Pixel, attr);
            }
        }
    }
}
