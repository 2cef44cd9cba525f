/*
 * Turns a check box into a flat, button-style control whose picture changes between a normal, a
 * hover and a pressed image as the mouse moves over it and clicks it. The Image setter keeps the
 * normal picture in a field as well as on the base control. This matters because the mouse
 * handlers overwrite base.Image, and the resting picture is later rebuilt from that field by
 * getDefaultImg. While the control is checked, that resting picture is the pressed image if one is
 * set, and otherwise the normal image.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace com.bridara.scapp.uicommon
{
    public class ImageCheckBox : CheckBox
    {
        //= Field region ===========================================================
        private Image mImage;
        private Image mOverImage;
        private Image mPressedImage;
        //= Constructor region =====================================================
        public ImageCheckBox()
        {
            mOverImage = null;
            mPressedImage = null;

            // Button appearance, a transparent back colour and zero-width, transparent flat
            // colours leave only the image visible as the control's face.
            this.Appearance = Appearance.Button;
            this.BackColor = Color.Transparent;

            this.FlatAppearance.BorderSize = 0;
            this.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.FlatAppearance.CheckedBackColor = Color.Transparent;
            this.FlatAppearance.MouseOverBackColor = Color.Transparent;
            // Alpha 0 makes the border colour fully transparent whatever its RGB part.
            this.FlatAppearance.BorderColor = Color.FromArgb(0, Color.White.R, Color.White.G, Color.White.B);
        }
        //= Property region ========================================================
        public new Image Image
        {
            get { return base.Image; }
            set 
            {
                base.Image = value;
                // The copy in mImage is what getDefaultImg returns after a hover or press has
                // replaced base.Image.
                mImage = value;
            }
        }
        //= Method region ==========================================================
        [Category("Appearance")]
        public Image ImageOver
        {
            get { return mOverImage; }
            set { mOverImage = value; }
        }
        [Category("Appearance")]
        public Image ImagePressed
        {
            get { return mPressedImage; }
            set { mPressedImage = value; }
        }
        /// <summary>
        /// Returns the picture to show when the pointer is neither hovering nor pressing: the
        /// pressed image when Checked and one exists, otherwise the normal image, which may itself
        /// be null.
        /// </summary>
        private Image getDefaultImg()
        {
            if (Checked)
            {
                if (mPressedImage != null)
                {
                    return mPressedImage;
                }
                else
                {
                    return mImage;
                }
            }
            else
            {
                return mImage;
            }
        }
        //= Event handler region ===================================================
        protected override void OnMouseEnter(EventArgs e)
        {
            // Without a hover image the current picture stays unchanged.
            if(mOverImage != null) base.Image = mOverImage;
            base.OnMouseEnter(e);

        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.Image = getDefaultImg();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            // Without a pressed image the picture shown on press stays as it was.
            if (mPressedImage != null) base.Image = mPressedImage;
            base.OnMouseDown(mevent);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);

            Rectangle r = this.ClientRectangle;
            // A release inside the client area means the pointer is still over the control, so the
            // hover image is shown if there is one; a release outside, or no hover image, falls
            // back to the resting picture.
            if (r.Contains(mevent.Location) && mOverImage != null)
            {
                base.Image = mOverImage;
            }
            else
            {
                base.Image = getDefaultImg();
            }
        }
    }
}
