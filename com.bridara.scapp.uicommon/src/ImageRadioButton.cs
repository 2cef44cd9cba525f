/*
 * Radio button drawn as a borderless flat button whose image, background image and text colour
 * follow its checked state, hover and press. The hidden Image, BackgroundImage and ForeColor
 * setters record the unchecked look, and the Pressed properties give the checked look. OnMouseDown
 * shows the pressed look at once; mouse up, mouse leave and check changes restore the
 * state-derived look through InitImageAndText.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace com.bridara.scapp.uicommon
{
	public class ImageRadioButton : RadioButton
	{
		private Image mImage;
		private Image mOverImage;
		private Image mPressedImage;
		
		private Image mBgImage;
		private Image mBgPressedImage;
		
		private Color mFontColor;
		private Color mPressedFontColor;

		public ImageRadioButton() : base() {
			mOverImage		= null;
			mPressedImage	= null;
			
			// Both colours start as the inherited fore colour, so checking leaves the text colour
			// unchanged until PressedForeColor is set.
			mFontColor			= base.ForeColor;
			mPressedFontColor	= base.ForeColor;

			Appearance = Appearance.Button; //this is the key change
			BackColor = Color.Transparent;
			
			// A zero-width, fully transparent border and transparent hover, press and checked
			// colours leave only the images and text visible.
			FlatStyle = FlatStyle.Flat;
			FlatAppearance.BorderSize = 0;
			FlatAppearance.MouseDownBackColor = Color.Transparent;
			FlatAppearance.MouseOverBackColor = Color.Transparent;
			FlatAppearance.CheckedBackColor = Color.Transparent;
			FlatAppearance.BorderColor = Color.FromArgb(0, 255, 255, 255);
		}
		
		protected override void InitLayout()
		{
			base.InitLayout();
			// Set after base layout so the control keeps its assigned size rather than sizing to
			// its content.
			AutoSize = false;
		}
		
		public new Image Image
		{
			get	{ return base.Image; }
			set
			{
				base.Image = value;
				mImage = value;
			}
		}
		
		
		public new Image BackgroundImage
		{
			get	{ return base.BackgroundImage; }
			set
			{
				base.BackgroundImage = value;
				mBgImage = value;
			}
		}
		
		public new Color ForeColor
		{
			get	{ return base.ForeColor; }
			set
			{
				base.ForeColor = value;
				mFontColor = value;
			}
		}
		

		[Category("Appearance")]
		public Color PressedForeColor
		{
			get	{ return mPressedFontColor; }
			set { mPressedFontColor = value; }
		}
		
		private Image getDefaultImg()
		{
			if (Checked && (mPressedImage != null))
			{
				return mPressedImage;
			}
			return mImage;
		}
		
		private Image getDefaultBgImg()
		{
			if (Checked && (mBgPressedImage != null))
			{
				return mBgPressedImage;
			}
			return mBgImage;
		}
		
		private Color getDefaultFontColor()
		{
			// Unlike the image helpers, a checked button always uses the pressed colour, which
			// equals the normal colour unless it has been set.
			if (Checked)
			{
				return mPressedFontColor;
			}
			return mFontColor;
		}
		
		[Category("Appearance")]
		public Image ImageOver
		{
			get	{ return mOverImage; }
			set { mOverImage = value; }
		}

		[Category("Appearance")]
		public Image BackgroundImagePressed
		{
			get	{ return mBgPressedImage; }
			set { mBgPressedImage = value; }
		}
		
		[Category("Appearance")]
		public Image ImagePressed
		{
			get	{ return mPressedImage; }
			set { mPressedImage = value; }
		}

		
		protected override void OnMouseEnter(EventArgs e)
		{
			if (mOverImage != null)
			{
				// The hover image is shown even when the button is checked, until the pointer
				// leaves.
				base.Image = mOverImage;
			}
			
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			InitImageAndText();
			
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs mevent)
		{
			if (mPressedImage != null)
			{
				base.Image = mPressedImage;
			}
			
			if (mBgPressedImage != null)
			{
				base.BackgroundImage = mBgPressedImage;
			}
				
			base.ForeColor = mPressedFontColor;
			base.OnMouseDown(mevent);
		}

		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			InitImageAndText();
			
			base.OnMouseUp(mevent);
		}
		
		protected override void OnCheckedChanged(EventArgs e)
		{	
			// The base call runs first so that Checked already holds its new value when the look
			// is rebuilt.
			base.OnCheckedChanged(e);
			InitImageAndText();			
		}

		
		private void InitImageAndText()
		{
			// When no background image was given, this assigns a null background.
			base.Image = getDefaultImg();
			base.BackgroundImage = getDefaultBgImg();
			base.ForeColor = getDefaultFontColor();
		}
		
	}
}
