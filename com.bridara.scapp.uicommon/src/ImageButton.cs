/*
 * Button that swaps its displayed image on hover and press and sets its width to fit its text or
 * image. The base Image shows the current picture, while mImage and mBaseImageOverride hold what
 * to restore; the mouse handlers show the hover or pressed image and then restore the override or
 * the default. Setting Text, Font or Image recomputes the width.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace com.bridara.scapp.uicommon
{
	public class ImageButton : Button
	{
		private const int TEXT_MARGIN = 5;
		private const int IMAGE_MARGIN = 2;
		
		private Image mImage;
		private Image mOverImage;
		private Image mPressedImage;
		private Image mBaseImageOverride;

		public ImageButton() : base()
		{
			mOverImage		= null;
			mPressedImage	= null;
		}
		
		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				calculateWidth();
			}
		}
		
		public override Font Font
		{
			get { return base.Font; }
			set
			{
				base.Font = value;
				calculateWidth();
			}
		}
		
		
		/// <summary>
		/// The width is the larger of the measured text plus 5 on each side and the shown image
		/// plus 2 on each side. For example, text 60.4 wide gives 70 and a 32-wide image gives 36,
		/// so the width is 70. The width is left alone unless there is both text and an image.
		/// </summary>
		private void calculateWidth()
		{
			if ((Text.Length == 0) || mImage == null)
			{
				// do nothing
				return;
			}
			
			Graphics g = Graphics.FromHwnd(IntPtr.Zero);
			
			SizeF size = g.MeasureString(Text, Font);
			int textWidth 	= (int)Math.Round((double)	size.Width)	+ TEXT_MARGIN + TEXT_MARGIN;
			int imgWidth 	= Image.Width + IMAGE_MARGIN + IMAGE_MARGIN;
			this.Width = Math.Max(textWidth, imgWidth);
			
			g.Dispose();
		}

		/// <summary>
		/// Hides Button.Image so the default is also kept in mImage. Assigning through a Button
		/// reference bypasses this.
		/// </summary>
		public new Image Image
		{
			get	{ return base.Image; }
			set
			{
				base.Image = value;
				mImage = value;
				
				calculateWidth();
			}
		}
		
		public Image OverrideImage
		{
			set	{ mBaseImageOverride = value; }
		}
		
		private Image getDefaultImg()
		{
			if (mBaseImageOverride != null)
			{
				return mBaseImageOverride;
			}
			return mImage;
		}
		
		[Category("Appearance")]
		public Image ImageOver
		{
			get	{ return mOverImage; }
			set { mOverImage = value; }
		}

		[Category("Appearance")]
		public Image ImagePressed
		{
			get	{ return mPressedImage; }
			set { mPressedImage = value; }
		}

		
		protected override void OnMouseEnter(System.EventArgs e)
		{
			if (mOverImage != null)
			{
				base.Image = mOverImage;
			}
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(System.EventArgs e)
		{
			base.Image = getDefaultImg();
			
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs mevent)
		{
			if (mPressedImage != null)
			{
				base.Image = mPressedImage;
			}
			base.OnMouseDown(mevent);
		}
		
		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			// A release inside the button means the pointer is still over it, so the hover image
			// returns.
			if ((this.ClientRectangle.Contains(mevent.Location)) && (mOverImage != null))
			{
				base.Image = mOverImage;
			}
			else
			{
				base.Image = getDefaultImg();
			}
			base.OnMouseUp(mevent);
		}

	}
}
