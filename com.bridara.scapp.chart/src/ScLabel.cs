/*
 * Base class for labels drawn inside a chart: it holds text, font, colours, border, background,
 * padding, location and the cached size, while derived classes supply measure and render. Setters
 * that change the needed size set mInvalidSize, and measure recomputes mSize only while that flag
 * is set, so measure must run after such a change before render or hitTest rely on Size. Colour
 * and thickness setters rebuild the brush or pen at once, so render can use them directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace com.bridara.scapp.chart
{
    /// <summary>
    /// 차트 내에 표시되는 Text에 대한 기본 구현
    /// </summary>
    public abstract class ScLabel
    {
        /* 클래스 선언
        */
        public class TagEventArgs : EventArgs
        {
            /// <summary>
            /// Carries the label's text to TagClick handlers.
            /// </summary>
            public readonly string text;
            public TagEventArgs(string text)
            {
                this.text = text;
            }
        }

        /* 대리자 선언
         * */
        public delegate void TagEventHandler(object sender, TagEventArgs e);

        /* 대리자 변수
         */
        public event TagEventHandler TagClick;

        /* 멤버변수 선언
        */
        protected string mText;
        protected Font mFont;
        protected Color mTextColor;
        protected Brush mTextBrush;
        /// <summary>
        /// True when mSize is stale; set by Text, TextFont and Padding, and cleared by the derived
        /// measure.
        /// </summary>
        protected Boolean mInvalidSize;
        protected Pen mBorderPen;
        protected Color mBorderColor;
        protected int mBorderThickness;
        protected Color mBackgroundColor;
        protected Brush mBackgroundBrush;
        protected Padding mPadding;
        protected Size mSize;

        /* 속성
        */
        public Point Location { get; set; }    //외부 공개 목적으로 생성자에서 초기화한다.
        public Object Tag { get; set; }        //외부에서의 활용 목적으로 지원한다.

        /* 생성자
         */
        public ScLabel()
        {
            mText = String.Empty;
            mFont = SystemFonts.DefaultFont;
            // Colours are assigned through the properties so the matching brushes are created
            // along with them.
            this.TextColor = Color.Black;
            mInvalidSize = true;
            this.mBorderColor = Color.Black;
            mBorderThickness = 1;
            // The pen is built here directly because BorderColor and BorderThickness are set as
            // fields just above.
            mBorderPen = new Pen(mBorderColor, mBorderThickness);
            this.BackgroundColor = Color.White;
            mPadding = new Padding(3);
            this.Location = new Point(0, 0);
            mSize = new Size();
        }

        /* 멤버속성
         * Text(),SetText():출력할 내용
         */
        public String Text
        {
            get { return mText; }
            set
            {
                mText = value;
                mInvalidSize = true;
            }
        }
        public Font TextFont
        {
            get { return (Font)mFont.Clone(); } //주의: 내부 값이 변경되지 않도록 클론을 반환한다.
            set
            {
                mFont = value;
                mInvalidSize = true;
            }
        }
        public Color TextColor
        {
            get { return mTextColor; }
            set
            {
                mTextColor = value;
                mTextBrush = new SolidBrush(mTextColor);
            }
        }
        public Color BorderColor
        {
            get { return mBorderColor; }
            set
            {
                mBorderColor = value;
                // The pen is rebuilt from both colour and thickness, so either setter keeps the
                // other value.
                mBorderPen = new Pen(mBorderColor, mBorderThickness);
            }
        }
        public int BorderThickness
        {
            get { return mBorderThickness; }
            set
            {
                mBorderThickness = value;
                mBorderPen = new Pen(mBorderColor, mBorderThickness);
            }
        }
        public Color BackgroundColor
        {
            get { return mBackgroundColor; }
            set
            {
                mBackgroundColor = value;
                mBackgroundBrush = new SolidBrush(mBackgroundColor);
            }
        }
        public Padding Padding
        {
            get { return mPadding; }
            set
            {
                mPadding = value;
                mInvalidSize = true;
            }
        }
        public Size Size { get { return mSize; } }

        /* 멤버메서드
         */
        /// <summary>
        /// 표시될 Text의 크기를 구한다.
        /// </summary>
        /// <param name="g"></param>
        abstract internal void measure(Graphics g);

        /// <summary>
        /// Text를 표시한다.
        /// </summary>
        /// <param name="g"></param>
        abstract internal void render(Graphics g);

        /// <summary>
        /// 클릭 이벤트를 발생시킨다.
        /// </summary>
        public void onClick()
        {
            // Handlers get the label as sender and its plain text; nothing happens when none are
            // attached.
            if (TagClick != null) TagClick(this, new TagEventArgs(mText));
        }

        /// <summary>
        /// mousePoint 값이 자신의 내부에 있는지 검사한다.
        /// </summary>
        /// <param name="mousePoint"></param>
        /// <returns></returns>
        public bool hitTest(Point mousePoint)
        {
            // Edges count as inside: with Location (10, 20) and Size 30 by 15, points from x 10 to
            // 40 and y 20 to 35 hit, using whatever Size the last measure produced.
            if (Location.X <= mousePoint.X)
                if (mousePoint.X <= Location.X + mSize.Width)
                    if (Location.Y <= mousePoint.Y)
                        if (mousePoint.Y <= Location.Y + mSize.Height)
                            return true;
            return false;
        }
    }
}
