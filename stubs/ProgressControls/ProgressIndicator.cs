// Stand-in for the ProgressControls library (not served here): a small working spinner with the
// ProgressIndicator members the main program's ExperimentPanel uses. NumberOfCircles dots on a ring;
// a timer (AnimationSpeed ms) moves the highlighted dot while the indicator runs.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ProgressControls
{
    public class ProgressIndicator : Control
    {
        private readonly Timer mTimer = new Timer();
        private int mPosition;
        private int mNumberOfCircles = 8;
        private float mCircleSize = 1F;
        private Color mCircleColor = Color.DarkGray;

        public ProgressIndicator()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            mTimer.Interval = 100;
            mTimer.Tick += (s, e) => { mPosition = (mPosition + 1) % mNumberOfCircles; Invalidate(); };
        }

        public int AnimationSpeed
        {
            get { return mTimer.Interval; }
            set { mTimer.Interval = Math.Max(1, value); }
        }

        public Color CircleColor
        {
            get { return mCircleColor; }
            set { mCircleColor = value; Invalidate(); }
        }

        /// <summary>Dot size relative to the gap between dots (0.1 .. 1).</summary>
        public float CircleSize
        {
            get { return mCircleSize; }
            set { mCircleSize = Math.Max(0.1F, Math.Min(1F, value)); Invalidate(); }
        }

        public int NumberOfCircles
        {
            get { return mNumberOfCircles; }
            set { mNumberOfCircles = Math.Max(1, value); mPosition %= mNumberOfCircles; Invalidate(); }
        }

        /// <summary>Shown in the middle when above 0.</summary>
        public float Percentage { get; set; }

        public void Start() { mTimer.Start(); }

        public void Stop() { mTimer.Stop(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            float size = Math.Min(Width, Height);
            float ring = size / 2F * 0.75F;
            float dot = (float)(2 * Math.PI * ring / mNumberOfCircles) * mCircleSize;
            float cx = Width / 2F, cy = Height / 2F;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            for (int i = 0; i < mNumberOfCircles; i++)
            {
                double angle = 2 * Math.PI * i / mNumberOfCircles;
                int step = (mPosition - i + mNumberOfCircles) % mNumberOfCircles;
                int alpha = 255 - step * 200 / mNumberOfCircles;
                using (Brush brush = new SolidBrush(Color.FromArgb(alpha, mCircleColor)))
                {
                    float x = cx + (float)(ring * Math.Cos(angle)) - dot / 2F;
                    float y = cy + (float)(ring * Math.Sin(angle)) - dot / 2F;
                    e.Graphics.FillEllipse(brush, x, y, dot, dot);
                }
            }
            if (0 < Percentage)
            {
                TextRenderer.DrawText(e.Graphics, string.Format("{0:0}%", Percentage), Font, ClientRectangle, ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) mTimer.Dispose();
            base.Dispose(disposing);
        }
    }
}
