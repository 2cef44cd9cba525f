/*
 * Static GDI+ drawing helpers that place text, boxed text, rectangles, ellipses and unscaled
 * images relative to an anchor point. Each method masks the Alignment argument into its horizontal
 * and vertical parts. It then shifts the anchor left and up by none, half or all of the item's
 * size, so the anchor becomes the item's left, centre or right edge and its top, middle or bottom
 * edge. The text and image methods can also rotate by 90 or -90 degrees around the original
 * anchor, swapping in a rotated transform and restoring the earlier one after drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace com.bridara.scapp.chart
{
    public class GraphicsHelper
    {
        /// <summary>
        /// Mask that keeps only the horizontal bits of an Alignment; each method switches on
        /// pointBase masked with this, so a value with no horizontal part falls to the default
        /// branch and throws.
        /// </summary>
        public const Alignment FILTER_HORIZONTAL = Alignment.Left | Alignment.Center | Alignment.Right;
        /// <summary>
        /// Vertical counterpart of FILTER_HORIZONTAL, used the same way for the top, middle and
        /// bottom cases.
        /// </summary>
        public const Alignment FILTER_VERTICAL = Alignment.Top | Alignment.Middle | Alignment.Bottom;

        /// <summary>
        /// 지정한 Graphics를 이용하여 문자열을 그린다.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="brush"></param>
        /// <param name="point"></param>
        /// <param name="pointBase"></param>
        /// <param name="rotate"></param>
        /// <returns>그려진 문자열의 사각형의 크기를 반환</returns>
        public static Size drawString(Graphics g, String text, Font font, Brush brush, Point point, Alignment pointBase, Rotate rotate)
        {
            // Starts at the anchor and is moved to the text's top-left corner; for example, text
            // measured as 40 by 12 with Center|Middle at (100, 50) is drawn from (80, 44).
            PointF drawLocation = new PointF(point.X, point.Y);
            // The measured size drives both the alignment offset and the returned size, and the
            // offset is worked out before any rotation is applied.
            SizeF textSize = g.MeasureString(text, font);
            switch (pointBase & FILTER_HORIZONTAL)
            {
                case Alignment.Center: drawLocation.X -= textSize.Width / 2; break;
                case Alignment.Right: drawLocation.X -= textSize.Width; break;
                case Alignment.Left: break;
                default: throw new ArgumentException("Alignment 수평값이 명확히 지정되지 않았다!");
            }
            switch (pointBase & FILTER_VERTICAL)
            {
                case Alignment.Middle: drawLocation.Y -= textSize.Height / 2; break;
                case Alignment.Bottom: drawLocation.Y -= textSize.Height; break;
                case Alignment.Top: break;
                default: throw new ArgumentException("Alignment 수직값이 명확히 지정되지 않았다!");
            }
            if (Rotate.None == rotate)
            {
                g.DrawString(text, font, brush, drawLocation.X, drawLocation.Y);
                return new Size((int)textSize.Width, (int)textSize.Height);
            }
            else if (Rotate.Degree90 == rotate || Rotate.Degree270 == rotate)
            {
                // buf keeps the transform in effect before this call so it can be restored after
                // drawing; without the restore, everything later drawn on g would stay rotated.
                Matrix buf = g.Transform;
                Matrix m = g.Transform; 
                float angle = Rotate.Degree90 == rotate ? 90 : -90;
                // Rotation is about the unshifted anchor, not drawLocation, so the aligned text
                // swings around the anchor point; Degree90 turns by 90 degrees and Degree270 by
                // -90.
                m.RotateAt(angle, point);
                g.Transform = m;
                g.DrawString(text, font, brush, drawLocation.X, drawLocation.Y);
                g.Transform = buf;
                // Width and height are swapped because the text now runs vertically, so the caller
                // gets the space it takes on screen.
                return new Size((int)textSize.Height, (int)textSize.Width);
            }
            else throw new NotImplementedException("Rotate Enum 이 변경되었으면 여기도 구현해줘야 합니다.!");
        }

        /// <summary>
        /// 지정한 Graphics를 이용하여 테두리가 그려진 문자열을 그린다.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="boxBrush"></param>
        /// <param name="borderPen"></param>
        /// <param name="boxPadding"></param>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="textBrush"></param>
        /// <param name="point"></param>
        /// <param name="pointBase"></param>
        /// <param name="rotate"></param>
        /// <returns></returns>
        public static Size drawStringWithBox(Graphics g, Brush boxBrush, Pen borderPen, Padding boxPadding, String text, Font font, Brush textBrush, Point point, Alignment pointBase, Rotate rotate)
        {
            PointF drawLocation = new PointF(point.X, point.Y);
            SizeF textSize = g.MeasureString(text, font);
            // The box is the text plus padding on both sides, and alignment applies to the box
            // rather than the text; text of 40 by 12 with Padding(3) gives a 46 by 18 box.
            SizeF boxSize = new SizeF(textSize.Width + boxPadding.Horizontal, textSize.Height + boxPadding.Vertical);
            // With that box, Right|Bottom at (100, 50) puts the box corner at (54, 32) and, after
            // the padding inset, the text at (57, 35).
            switch (pointBase & FILTER_HORIZONTAL)
            {
                case Alignment.Center: drawLocation.X -= boxSize.Width / 2; break;
                case Alignment.Right: drawLocation.X -= boxSize.Width; break;
                case Alignment.Left: break;
                default: throw new ArgumentException("Alignment 수평값이 명확히 지정되지 않았다!");
            }
            switch (pointBase & FILTER_VERTICAL)
            {
                case Alignment.Middle: drawLocation.Y -= boxSize.Height / 2; break;
                case Alignment.Bottom: drawLocation.Y -= boxSize.Height; break;
                case Alignment.Top: break;
                default: throw new ArgumentException("Alignment 수직값이 명확히 지정되지 않았다!");
            }
            if (Rotate.None == rotate)
            {
                // Fill comes before the border and the text so both stay visible on top of the
                // background.
                g.FillRectangle(boxBrush, drawLocation.X, drawLocation.Y, boxSize.Width, boxSize.Height);
                g.DrawRectangle(borderPen, drawLocation.X, drawLocation.Y, boxSize.Width, boxSize.Height);
                g.DrawString(text, font, textBrush, drawLocation.X + boxPadding.Left, drawLocation.Y + boxPadding.Top);
                // The returned size is the measured text alone; padding and border are not
                // included.
                return new Size((int)textSize.Width, (int)textSize.Height);
            }
            else if (Rotate.Degree90 == rotate || Rotate.Degree270 == rotate)
            {
                Matrix buf = g.Transform;
                Matrix m = g.Transform; 
                float angle = Rotate.Degree90 == rotate ? 90 : -90;
                // As in drawString, the box and its text rotate together about the unshifted
                // anchor, and the transform is restored afterwards.
                m.RotateAt(angle, point);
                g.Transform = m;
                g.FillRectangle(boxBrush, drawLocation.X, drawLocation.Y, boxSize.Width, boxSize.Height);
                g.DrawRectangle(borderPen, drawLocation.X, drawLocation.Y, boxSize.Width, boxSize.Height);
                g.DrawString(text, font, textBrush, drawLocation.X + boxPadding.Left, drawLocation.Y + boxPadding.Top);
                g.Transform = buf;
                return new Size((int)textSize.Height, (int)textSize.Width);
            }
            else throw new NotImplementedException("Rotate Enum 이 변경되었으면 여기도 구현해줘야 합니다.!");
        }

        /// <summary>
        /// 지정한 Graphics를 이용하여 사각형을 그린다.
        /// </summary>
        /// <param name="brush"></param>
        /// <param name="point"></param>
        /// <param name="size"></param>
        /// <param name="pointBase"></param>
        public static void drawRect(Graphics g, Brush brush, Point point, SizeF size, Alignment pointBase, bool fill)
        {
            // Same alignment as the text methods, using the given size directly in float
            // arithmetic so half sizes are kept exactly.
            PointF drawLocation = new PointF(point.X, point.Y);
            switch (pointBase & FILTER_HORIZONTAL)
            {
                case Alignment.Center: drawLocation.X -= size.Width / 2; break;
                case Alignment.Right: drawLocation.X -= size.Width; break;
                case Alignment.Left: break;
                default: throw new ArgumentException("Alignment 수평값이 명확히 지정되지 않았다!");
            }
            switch (pointBase & FILTER_VERTICAL)
            {
                case Alignment.Middle: drawLocation.Y -= size.Height / 2; break;
                case Alignment.Bottom: drawLocation.Y -= size.Height; break;
                case Alignment.Top: break;
                default: throw new ArgumentException("Alignment 수직값이 명확히 지정되지 않았다!");
            }
            // fill chooses FillRectangle; otherwise the outline is drawn with a pen built from the
            // same brush.
            if (fill) g.FillRectangle(brush, drawLocation.X, drawLocation.Y, size.Width, size.Height);
            else g.DrawRectangle(new Pen(brush), drawLocation.X, drawLocation.Y, size.Width, size.Height);
        }

        /// <summary>
        /// 지정한 Graphics를 이용하여 타원을 그린다.
        /// </summary>
        /// <param name="brush"></param>
        /// <param name="point"></param>
        /// <param name="size"></param>
        /// <param name="pointBase"></param>
        public static void drawEllipse(Graphics g,Brush brush, Point point, SizeF size, Alignment pointBase, bool fill)
        {
            // Unlike drawRect this works in integer coordinates, so half sizes are truncated: a
            // width of 15 moves the left edge by 7, not 7.5.
            Point drawLocation = new Point(point.X, point.Y);
            switch (pointBase & FILTER_HORIZONTAL)
            {
                case Alignment.Center: drawLocation.X -= (int)(size.Width / 2); break;
                case Alignment.Right: drawLocation.X -= (int)size.Width; break;
                case Alignment.Left: break;
                default: throw new ArgumentException("Alignment 수평값이 명확히 지정되지 않았다!");
            }
            switch (pointBase & FILTER_VERTICAL)
            {
                case Alignment.Middle: drawLocation.Y -= (int)(size.Height / 2); break;
                case Alignment.Bottom: drawLocation.Y -= (int)size.Height; break;
                case Alignment.Top: break;
                default: throw new ArgumentException("Alignment 수직값이 명확히 지정되지 않았다!");
            }
            // The integer location is widened back to float, while the width and height are passed
            // unrounded.
            if (fill) g.FillEllipse(brush, (float)drawLocation.X, (float)drawLocation.Y, size.Width, size.Height);
            else g.DrawEllipse(new Pen(brush), (float)drawLocation.X, (float)drawLocation.Y, size.Width, size.Height);
        }

        /// <summary>
        /// Graphics 출력시 크기 변환없이 이미지를 그린다.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="image"></param>
        /// <param name="point"></param>
        /// <param name="pointBase"></param>
        /// <param name="rotate"></param>
        public static void drawImageUnscaled(Graphics g, Image image, Point point, Alignment pointBase, Rotate rotate)
        {
            // Point is a struct, so moving drawLocation leaves point unchanged for use as the
            // rotation centre below.
            Point drawLocation = point;
            Size imageSize = image.Size;
            switch (pointBase & FILTER_HORIZONTAL)
            {
                // Half the width is rounded with Math.Round's default to-even rule: a width of 15
                // gives 7.5 and moves 8, a width of 13 gives 6.5 and moves 6.
                case Alignment.Center: drawLocation.X -= (int)Math.Round((double)(imageSize.Width / 2f)); break;
                case Alignment.Right: drawLocation.X -= imageSize.Width; break;
                case Alignment.Left: break;
                default: throw new ArgumentException("Alignment 수평값이 명확히 지정되지 않았다!");
            }
            switch (pointBase & FILTER_VERTICAL)
            {
                case Alignment.Middle: drawLocation.Y -= (int)Math.Round((double)(imageSize.Height / 2f)); break;
                case Alignment.Bottom: drawLocation.Y -= imageSize.Height; break;
                case Alignment.Top: break;
                default: throw new ArgumentException("Alignment 수직값이 명확히 지정되지 않았다!");
            }
            if (Rotate.None == rotate)
            {
                // DrawImageUnscaled draws the image at its own size, which is why the offsets
                // above use image.Size.
                g.DrawImageUnscaled(image, drawLocation);
                return;
            }
            else if (Rotate.Degree90 == rotate || Rotate.Degree270 == rotate)
            {
                Matrix buf = g.Transform;
                Matrix m = g.Transform; 
                float angle = Rotate.Degree90 == rotate ? 90 : -90;
                // The image rotates about the original anchor like the text does; no size is
                // returned for images.
                m.RotateAt(angle, point);
                g.Transform = m;
                g.DrawImageUnscaled(image, drawLocation);
                g.Transform = buf;
                return;
            }
            else throw new NotImplementedException("Rotate Enum 이 변경되었으면 여기도 구현해줘야 합니다.!");
        }
    }
}
