/*
 * Chart label whose content is a SimpleFormular rather than plain text; it keeps the name, default
 * formula, detail text, chart data and the x and y values it was created with. Its size comes from
 * the formula's own measure, and render draws the background and optional border before asking the
 * formula to draw itself at Location.
 */
using System;
using System.Drawing;
using com.bridara.scapp.uicommon;

namespace com.bridara.scapp.chart
{
    /// <summary>
    /// 차트 상에 표시되는 수식으로 이루어진 라벨. 수식을 표시하기 위한 수식편집기 솔루션을 포함한다.
    /// </summary>
    public class ScFormularLabel : ScLabel
    {
        /* 멤버변수
         */
        private SimpleFormular mDefaultFormular;
        private SimpleFormular mFormular;
        private string mFormularName;
        private string mDetailResult;
        private double mXValue;
        private double mYValue;
        private double mOffsetX;
        private double mOffsetY;
        private bool mDrawLine;

        /* 생성자
         */
        public ScFormularLabel(string formularName, SimpleFormular defaultFormular, SimpleFormular formular, string detailResult, object chartData, double x, double y
            , bool drawLine)
        {
            mFormularName = formularName;
            mDefaultFormular = defaultFormular;
            mFormular = formular;
            mDetailResult = detailResult;
            Tag = chartData;
            mXValue = x;
            mYValue = y;
            // Offsets start equal to the given x and y; only OffsetX and OffsetY are writable, so
            // X and Y keep the creation values.
            mOffsetX = x;
            mOffsetY = y;
            mDrawLine = drawLine;
        }

        /* 속성
        */
        public string FormularName { get { return mFormularName; } }
        public SimpleFormular DefaultFormular { get { return mDefaultFormular; } }
        public string DetailResult { get { return mDetailResult; } }
        public double X { get { return mXValue; } }
        public double Y { get { return mYValue; } }
        public double OffsetX { get { return mOffsetX; } set { mOffsetX = value; } }
        public double OffsetY { get { return mOffsetY; } set { mOffsetY = value; } }
        public bool DrawLine { get { return mDrawLine; } }

        /* 메서드
        */
        internal override void measure(Graphics g)
        {
            if (mInvalidSize == false) return;
            // Without a Graphics, one for the screen is created so measuring can still happen.
            if (g == null) g = Graphics.FromHwnd(IntPtr.Zero);

            // The formula's size is used as is; the base class padding is not added here.
            mSize = mFormular.measure(g);
            mInvalidSize = false;
        }

        internal override void render(Graphics g)
        {
            Point drawLocation = this.Location;
            g.FillRectangle(mBackgroundBrush, drawLocation.X, drawLocation.Y, mSize.Width, mSize.Height);
            if (0 < mBorderThickness)
                g.DrawRectangle(mBorderPen, drawLocation.X, drawLocation.Y, mSize.Width, mSize.Height);
            // The formula draws from the label's top-left corner, so it sits inside the filled
            // background and border.
            mFormular.draw(g, drawLocation);
        }
    }
}
