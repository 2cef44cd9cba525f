/*
 * Plain-text chart label that measures its text plus padding and draws the background, an optional
 * border and the text inset by the padding.
 */
using System;
using System.Drawing;

namespace com.bridara.scapp.chart
{
    /// <summary>
    /// 차트 상에 표시되는 문자열로 이루어진 라벨
    /// </summary>
    public class ScTagLabel : ScLabel
    {
        /* 생성자
         */
        public ScTagLabel()
        {
        }

        /* 멤버 메서드
        */
        internal override void measure(Graphics g)
        {
            if (mInvalidSize == false) return;
            if (g == null) g = Graphics.FromHwnd(IntPtr.Zero);

            SizeF textSize = g.MeasureString(mText, mFont);
            // Rounded text size plus both paddings: text of 40.4 by 12.6 with Padding(3) gives 46
            // by 19.
            mSize.Width = mPadding.Horizontal + (int)Math.Round(textSize.Width);
            mSize.Height = mPadding.Vertical + (int)Math.Round(textSize.Height);
            mInvalidSize = false;
        }

        internal override void render(Graphics g)
        {
            Point drawLocation = this.Location;
            g.FillRectangle(mBackgroundBrush, drawLocation.X, drawLocation.Y, mSize.Width, mSize.Height);
            // A thickness of zero or less skips the border.
            if (0 < mBorderThickness)
                g.DrawRectangle(mBorderPen, drawLocation.X, drawLocation.Y, mSize.Width, mSize.Height);
            g.DrawString(mText, mFont, mTextBrush, drawLocation.X + mPadding.Left, drawLocation.Y + mPadding.Top);
        }
    }
}
