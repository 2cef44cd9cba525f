/*
 * Fills a panel's background with a two-colour linear gradient that runs top to bottom or left to
 * right. A cached brush is rebuilt by InvalidateBrush when a colour or the direction changes, or
 * when a resize alters the dimension the gradient runs along, and each rebuild requests a repaint.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

namespace com.bridara.scapp.uicommon
{
	public class GradientPanel : Panel
	{
		private Color mGradientStartColor;
		private Color mGradientEndColor;
		private bool mGradientIsVertical;
		
		/// <summary>
		/// The gradient starts at the client origin, so OnPaint can fill any clip rectangle with it
		/// and the area still lines up with the full gradient.
		/// </summary>
		private Brush mGradientBrush;
		private Size mLastSize;

		public GradientPanel() : base()
		{
			SetStyle(System.Windows.Forms.ControlStyles.UserPaint | 
				System.Windows.Forms.ControlStyles.AllPaintingInWmPaint |
				System.Windows.Forms.ControlStyles.DoubleBuffer, true);
			
			mGradientStartColor = Color.Black;
			mGradientEndColor	= Color.White;
			mGradientIsVertical	= true;
			mLastSize = Size;
			
			InvalidateBrush(true, true);
		}
		
		protected override void OnResize(System.EventArgs eventargs)
		{
			base.OnResize(eventargs);
			
			bool invalidateWidth   = !(mLastSize.Width  == Width);
			bool invalidateHeight  = !(mLastSize.Height == Height);
			
			InvalidateBrush(invalidateWidth, invalidateHeight);
			
			mLastSize = Size;
		}
		
		protected override void OnPaint(PaintEventArgs e) 
		{
			e.Graphics.FillRectangle(mGradientBrush, e.ClipRectangle);
			base.OnPaint(e);
		} 
		
		[Category("Appearance")]
		public Color GradientStart
		{
			get { return mGradientStartColor; }
			set
			{
				mGradientStartColor = value;
				InvalidateBrush(true, true);
			}
		}
		
		[Category("Appearance")]
		public Color GradientEnd
		{
			get { return mGradientEndColor; }
			set
			{
				mGradientEndColor = value;
				InvalidateBrush(true, true);
			}
		}
		
		[Category("Appearance")]
		public bool GradientIsVertical
		{
			get { return mGradientIsVertical; }
			set
			{
				mGradientIsVertical = value;
				InvalidateBrush(true, true);
			}
		}

		private void InvalidateBrush(bool invalidateWidth, bool invalidateHeight)
		{
			// Only the axis the gradient runs along matters: a vertical panel widened from 100 to
			// 200 keeps its brush, but a height change from 100 to 150 rebuilds it.
			if (  (invalidateWidth  && !mGradientIsVertical) ||
				  (invalidateHeight &&  mGradientIsVertical))
			{
				Point point;
				if (mGradientIsVertical)
				{
					// A zero height would make both end points equal, so it is clamped to 1.
					point = new Point(0, Height > 0 ? Height : 1);
				}
				else
				{
					point = new Point(Width > 0 ? Width : 1, 0);
				}
				
				mGradientBrush = new LinearGradientBrush(Point.Empty, 
					point, GradientStart, GradientEnd);
				
				Invalidate();
			}
		}
	}
}
