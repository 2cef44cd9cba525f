using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace com.bridara.scapp.uicommon
{
    /// <summary>
    /// A label that shows CheckedMessage only while Checked, with a tail image drawn on the left
    /// and a head image on the right.
    /// </summary>
    public class StateImageLabel : Label
    {
        #region constant

        private const int MIN_WIDTH = 10;
        private const int TEXT_MARGIN = 5;

        #endregion

        #region field

        private bool mChecked;
        private string mText;

        private Image mImageBody;
        private Image mImageTail;
        private Image mImageHead;

        #endregion

        #region constructor

        /// <summary>
        /// 기본 생성자.
        /// 뭔가 초기화.
        /// </summary>
        public StateImageLabel()
        {
            this.mText = String.Empty;

            // DesignTime 에 이미지 삽입 잘못한 것과 충돌.
            // CodeGen 이 정상적으로 코드를 만들지 못함...ㅡㅡ
            base.Image = null;
        }

        #endregion

        #region property

        [System.ComponentModel.Category("Appearance")]
        public bool Checked
        {
            get
            {
                return this.mChecked;
            }
            set
            {
                if (this.mChecked != value)
                {
                    this.mChecked = value;
                    this.validateUIValue();
                }
            }
        }

        /// <summary>
        /// Hides Label.Image; the body image is kept here and drawn by OnPaint, and setting it does
        /// not resize or repaint.
        /// </summary>
        public Image Image
        {
            get { return this.mImageBody; }
            set 
            { 
                this.mImageBody = value;
            }
        }

        [System.ComponentModel.Category("Appearance")]
        public string CheckedMessage
        {
            get
            {
                return mText;
            }
            set
            {
                this.mText = value;
                // validateUIValue sets Text, which already resizes through OnTextChanged;
                // calculateSize runs again afterwards.
                this.validateUIValue();
                this.calculateSize();
            }
        }

        [System.ComponentModel.Category("Appearance")]
        public Image ImageTail
        {
            get
            {
                return this.mImageTail;
            }
            set
            {
                this.mImageTail = value;

                if (this.mImageTail != null)
                {
                    // Left padding equals the tail width so the text starts after the tail image.
                    this.Padding = new Padding(this.mImageTail.Width,
                        this.Padding.Top, this.Padding.Right, this.Padding.Bottom);
                }
                else
                {
                    this.Padding = new Padding(0,
                        this.Padding.Top, this.Padding.Right, this.Padding.Bottom);
                }
                this.calculateSize();
            }
        }

        [System.ComponentModel.Category("Appearance")]
        public Image ImageHead
        {
            get
            {
                return this.mImageHead;
            }
            set
            {
                this.mImageHead = value;

                if (this.mImageHead != null)
                {
                    // Right padding equals the head width so the text ends before the head image.
                    this.Padding = new Padding(this.Padding.Left,
                        this.Padding.Top, this.mImageHead.Width, this.Padding.Bottom);
                }
                else
                {
                    this.Padding = new Padding(this.Padding.Left,
                        this.Padding.Top, 0, this.Padding.Bottom);
                }
                this.calculateSize();
            }
        }

        #endregion

        #region method

        /// <summary>
        /// UI 에 사용되는 외부 인자를 이용해서
        /// 실제로 UI 에 사용하는 내부 인자를 설정하는 부분.
        /// </summary>
        public void validateUIValue()
        {
            if (this.mChecked)
            {
                this.Text = this.mText;
            }
            else
            {
                this.Text = String.Empty;
            }
        }

        /// <summary>
        /// 폰트 크기와 텍스트 길이를 이용해서
        /// 적절한 사이즈를 설정한다.
        /// </summary>
        public void calculateSize()
        {
            // Only sizes itself when AutoSize is off; otherwise the base Label sizes itself.
            if (!this.AutoSize)
            {
                Size size = new Size();
                if (this.Text != null && 0 < this.Text.Length)
                {
                    // Graphic instance created.
                    Graphics g = this.CreateGraphics();
                    
                    SizeF sizeF = g.MeasureString(this.Text, this.Font);
                    size.Width += (int)sizeF.Width + TEXT_MARGIN;
                    size.Height += (int)sizeF.Height;

                    g.Dispose();
                }
                else
                {
                    // Empty text still gets MIN_WIDTH so the control does not shrink to nothing.
                    size.Width += MIN_WIDTH;
                }

                // image 보다 높이가 작다면,
                if (this.mImageBody != null)
                {
                    size.Height = Math.Max(size.Height, this.mImageBody.Height);
                }

                // margin 값도 포함해서, 길고 짧은 것을 비교하거나,
                // 키우거나 줄여준다.

                //  padding = margin + border
                //  (영역) = padding + content
                //  합해주는 값은?
                // http://www.w3.org/TR/CSS21/box.html#padding-properties
                //  이 과정에서 이상해 져도 그건 니 책임이다.
                // '>_<

                size.Width = size.Width + this.Padding.Horizontal;
                // Padding is added after the body image height check, so it covers the tail and
                // head images too.
                size.Height = size.Height + this.Padding.Vertical;

                this.Size = size;
            }
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            this.calculateSize();
            // The size is set before base handlers run, so TextChanged listeners see the new size.
            base.OnTextChanged(e);
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            // 현재 이미지를 그리기 위해서
            // Control 의 사각 영역을 리턴함.
            Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);

            // Tail 이미지를 출력해 보자.
            // 현재 사용하는 이미지에 Border 가 포함되어 있어서
            // Border 설정이 중복될 수 있다. 설정에 주의.
            if (this.mImageTail != null)
            {
                // tail 은 그릴 수 있으면 무조건 위치는 0, 0
                e.Graphics.DrawImageUnscaled(this.mImageTail, 0, 0);

                // Left 위치 조정.
                rect.X += this.mImageTail.Width;
                rect.Width -= this.mImageTail.Width;
            }

            if (this.mImageHead != null)
            {
                // head 는 오른쪽 끝에 그린다.
                e.Graphics.DrawImageUnscaled(this.mImageHead, this.Width - this.mImageHead.Width, 0);

                // Width 조정.
                rect.Width -= this.mImageHead.Width;
            }

            // 이미지 출력은 할 수 있으면 그리자.
            if (this.mImageBody != null)
            {
                // 이미지 높이.
                rect.Height = this.mImageBody.Height;

                // Clipping 해서 출력.
                e.Graphics.DrawImageUnscaledAndClipped(this.mImageBody, rect);
            }

            // 부모의 로직은 실행한다.
            base.OnPaint(e);
        }
        #endregion
    }
}
