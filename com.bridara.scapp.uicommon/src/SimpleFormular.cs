using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace com.bridara.scapp.uicommon
{
    /// <summary>
    /// 수식 표현을 위해서
    /// 간단하게 만든 수식 기호.
    /// = 과 ^ 에 대한 형태만 제공.
    /// ㅡㅡ;
    /// </summary>
    public class SimpleFormular
    {
        /// <summary>
        /// One run of formula text with its style flags; mWidth and mHeight are filled in by
        /// measure and read by draw, so measure must run before draw.
        /// </summary>
        public class FormularItem
        {
            public readonly bool Italic;            // 이탤릭.
            public readonly bool Bold;              // 굵게.
            public readonly bool Upper;             // 위에 표현
            public readonly bool Lower;             // 아래에 표현
            public readonly Color? TextColor;       // 색상. null 이면 Default 를 사용
            public readonly String Text;            // 표현 내용
            public int mWidth;
            public int mHeight;

            /// <summary>
            /// Upper and Lower are stored as given here; the parser clears Lower when both are set,
            /// but direct construction does not.
            /// </summary>
            public FormularItem(bool isItalic, bool isBold, bool isUpper, bool isLower, Color? textColor, String text)
            {
                this.Italic = isItalic;
                this.Bold = isBold;
                this.Upper = isUpper;
                this.Lower = isLower;
                this.TextColor = textColor;
                this.Text = text;
            }
        }

        #region field

        private Font mFontNormal;
        private Font mFontUpper;
        
        private Color mDefaultColor;

        public List<FormularItem> mItems;

        #endregion

        /// <summary>
        /// 잘 만들어지라고 private 처리 했음...
        /// </summary>
        private SimpleFormular()
        {
            mItems = new List<FormularItem>();
        }

        #region parsing

        /// <summary>
        /// 포맷 설명을 읽으면..
        /// 음..
        /// 이렇게 동작.
        /// 포맷을 parsing 해서 item 을 구성하는 것은
        /// 재귀적으로 호출을 하면 좋겠는데, 
        /// 이미 파싱이 된 부분은 다시 안해도 된다는 것을 곧 알게 되었음. 
        /// 
        ///		길게 말할 것도 없이,<foo>bar</foo> 인 경우에
        ///		foo 는 parsing 하지 않음. 
        ///		대신 FormularItem 객체의 Field 의 설정이 더 필요.
        ///		
        /// 이를 위해서 loop 안에서 재귀적으로 호출하도록 한다.
        /// 보내는 값을 ref 로 보내 버렷.
        /// </summary>
        /// <param name="strFormular">원본 strFormular</param>
        /// <returns>파싱된 결과</returns>
        /// <exception cref="ArgumentException">형식이 맞지 앖을 때</exception>
        public static SimpleFormular parse(String strFormular)
        {
            // An empty input still enters the loop once and yields a single plain item with empty
            // text.
            SimpleFormular formular = new SimpleFormular();

            do
            {
                // __parse consumes the text it returned from strFormular, so the loop ends once
                // nothing is left.
                FormularItem item = __parse(ref strFormular);
                if (item == null)
                    break;

                formular.mItems.Add(item);
            } 
            while (0 != strFormular.Length);

            return formular;
        }

        /// <summary>
        /// 전달된 Formular Formular 를 파싱하는 함수.
        /// <i>파라미터 strFormular 에는 현재 처리된 위치 이후의 값이 설정됨.</i><br />
        /// 다음번에 같은 과정을 Call 하면 남아있는 부분이 파싱이 된다.
        /// <b>파라미터 strFormular 이 빈 문자열이 될 때까지 반복해서 호출해야 한다.</b>
        /// </summary>
        /// <param name="strFormular">파싱할 Formular 를 파싱하여 뭉텅이로 잘라져 최종적으로 1글자를 전달해야함</param>
        /// <returns>파싱된 결과</returns>
        /// <exception cref="ArgumentException">형식이 맞지 앖을 때</exception>
        private static FormularItem __parse(ref string strFormular)
        {
            string enclosedTag;

            // Text before the first '<' becomes a plain item; a tag is only parsed when it starts
            // at position 0.
            int firstElementEncloser = strFormular.IndexOf('<');

            // 태그가 존재하지 않을 경우.
            if (0 != firstElementEncloser)
            {
                //	태그의 시작점까지를 text 라고 인정해야 함.
                String text;
                if (0 < firstElementEncloser)
                {
                    // Example: "x<u>2</u>" gives the plain item "x" here, and the next call parses
                    // "<u>2</u>".
                    text = strFormular.Substring(0, firstElementEncloser);
                }
                else
                {
                    // With no '<' at all the whole remainder becomes one plain item.
                    text = strFormular;
                }

                FormularItem item = new FormularItem(false, false, false, false, null, text);
                strFormular = strFormular.Substring(text.Length);
                return item;
            }

            // 태그의 존재하는 경지.
            int enc2 = strFormular.IndexOf('>', 1);
            if (enc2 < 0)
            {
                throw new ArgumentException(String.Format("닫히지 않은 태그가 있습니다. {0}", strFormular));
            }
            // enclosedTag is the opening tag including '>', for example "<b c=\"FF0000\">".
            enclosedTag = strFormular.Substring(0, enc2 + 1);

            // if our first detected element is an endtag then throw.
            bool bEndTag = (enclosedTag.Length < 3) || !('/' == enclosedTag[1]);
            if (!bEndTag)
            {
                throw new ArgumentException(String.Format("여는 태그를 찾을 수 없습니다. {0}", strFormular));
            }

            // 처리된 부분을 String 에서 잘라낸다.
            strFormular = strFormular.Substring(enc2 + 1);

            // 태그의 이름.
            string tag;
            // Despite the names, firstSpaceIdx holds the '>' position and encloser2 the first
            // space; the tag name stops at whichever comes first.
            int firstSpaceIdx = enclosedTag.IndexOf('>');
            int encloser2 = enclosedTag.IndexOf(' ');

            if (encloser2 < 0)
            {
                // 속성을 사용하지 않는 경우.
                tag = enclosedTag.Substring(1, firstSpaceIdx - 1);
            }
            else
            {
                // 속성을 사용하는 경우, 또는 닫힌 태그로 종료한 경우.
                tag = enclosedTag.Substring(1, Math.Min(firstSpaceIdx, encloser2) - 1);
            }

            // 닫힌 태그 중간의 문장.
            String itemText = String.Empty;

            // 닫히는 태그를 검사.
            string closeTag;
            // Only the first "</" is searched, so tags cannot nest; an inner tag would be taken
            // into the text.
            int endTagIdx = strFormular.IndexOf("</");
            // 닫히는 태그가 없으면 에러
            if (endTagIdx < 0)
            {
                throw new ArgumentException(String.Format("{0} 태그가 닫히지 않았습니다.", tag));
            }
            // 닫히는 태그가 있지만, 0 번째 위치이면 의미없는 태그 설정.
            else if (0 != endTagIdx)
            {
                itemText = strFormular.Substring(0, endTagIdx);
            }
            else
            {
                throw new ArgumentException(String.Format("{0} 태그에 내용이 없습니다. 불필요한 태그입니다.", tag));
            }

            int endTagCloserIdx = strFormular.IndexOf('>', endTagIdx + 2);
            if (endTagCloserIdx < 0)
            {
                throw new ArgumentException(String.Format("닫히지 않은 태그가 있습니다. {0}", strFormular));
            }
            closeTag = strFormular.Substring(endTagIdx, endTagCloserIdx - endTagIdx + 1);

            // 닫는 태그의 텍스트를 추출하여 비교
            string endTagElementTag = closeTag.Substring(2, closeTag.Length - 3);
            // The name comparison is exact and case-sensitive.
            if (!tag.Equals(endTagElementTag))
            {
                throw new ArgumentException(String.Format("여는 태그 이름({0})과 닫히는 태그 이름({1})이 다릅니다.", tag, endTagElementTag));
            }
            // The remainder starts right after the closing tag.
            strFormular = strFormular.Substring(itemText.Length + closeTag.Length);

            //	원하는 태그인 i,b,u,l 만 동작하도록
            //	else 는 지원하지 않음.
            //
            bool isItalic = tag.Contains("i");
            bool isBold = tag.Contains("b");
            bool isUpper = tag.Contains("u");
            bool isLower = tag.Contains("l");

            // Superscript wins when both u and l are present.
            if (isUpper) isLower = false;

            //	나머지 속성들. (스타일은 사용 안함)
            Color? textColor = null;
            // Only the first pair of double quotes in the opening tag is read as the colour value.
            if (enclosedTag.Contains("c="))
            {
                int firstQuote = enclosedTag.IndexOf('"');
                int secondQuote = enclosedTag.IndexOf('"', firstQuote + 1);
                // 뜬금없이 " 두개가 같아질 수 있으니.
                if (firstQuote < 0 || secondQuote < 0)
                {
                    throw new ArgumentException(String.Format("Color 속성 지정이 잘못되었습니다. 반드시 \" 로 시작해서 \" 로 끝나야 합니다. {0}", enclosedTag));
                }

                string strHex = enclosedTag.Substring(firstQuote + 1, secondQuote - firstQuote - 1);
                // The value is parsed as hex; a non-hex value throws FormatException rather than
                // ArgumentException.
                Color c = Color.FromArgb((int)long.Parse(strHex,
                    System.Globalization.NumberStyles.HexNumber));

                // Alpha is forced to 255, so "FF0000" and "80FF0000" both draw opaque red.
                textColor = Color.FromArgb(255, c);
            }

            return new FormularItem(isItalic, isBold, isUpper, isLower, textColor, itemText);
        }

        #endregion

        /// <summary>
        /// 출력에 사용한 내용을 전달한다.
        /// </summary>
        /// <param name="fontNormal">일반적인 폰트</param>
        /// <param name="fontUpper">위첨자, 아래첨자 폰트</param>
        /// <param name="defaultColor">기본 Text Color</param>
        public void setConfig(Font fontNormal, Font fontUpper, Color defaultColor)
        {
            this.mFontNormal = fontNormal;
            this.mFontUpper = fontUpper;
            this.mDefaultColor = defaultColor;
        }

        #region drawing

        /// <summary>
        /// Fills each item's mWidth and mHeight and returns the total size; every item takes the
        /// normal font's height.
        /// </summary>
        public Size measure(Graphics g)
        {
            Size size = new Size(0, 0);

            if (this.mItems == null)
                return size;

            size.Height = (int)this.mFontNormal.GetHeight();

            foreach (FormularItem item in this.mItems)
            {
                item.mHeight = size.Height;

                if (item.Upper || item.Lower)
                {
                    // Superscript and subscript runs are measured with the smaller font.
                    item.mWidth = (int)g.MeasureString(item.Text, this.mFontUpper).Width;
                    size.Width += item.mWidth;
                }
                else
                {
                    item.mWidth = (int)g.MeasureString(item.Text, this.mFontNormal).Width;
                    size.Width += item.mWidth;
                }
            }

            return size;
        }

        /// <summary>
        /// Each item is drawn to the right of the previous one using the widths from measure;
        /// without measure every width is zero and items overlap.
        /// </summary>
        public void draw(Graphics g, Point drawPoint)
        {
            Font f = null;
            FontStyle style = FontStyle.Regular;
            SolidBrush b = null;
            StringFormat sf = null;

            Point origin = new Point(drawPoint.X, drawPoint.Y);
            String text = null;

            foreach (FormularItem item in this.mItems)
            {
                text = item.Text;
                style = FontStyle.Regular;

                if (item.Bold)
                {
                    style = FontStyle.Bold;
                }

                if (item.Italic)
                {
                    style = style | FontStyle.Italic;
                }

                if (item.Upper || item.Lower)
                {
                    f = this.mFontUpper;

                    if (item.Upper)
                    {
                        drawPoint.X = origin.X;
                        drawPoint.Y = origin.Y;
                    }
                    else
                    {
                        drawPoint.X = origin.X;
                        // A subscript drops by a third of the line height, for example 6 pixels
                        // for an 18-pixel line.
                        drawPoint.Y = origin.Y + item.mHeight / 3;
                    }
                }
                else
                {
                    f = this.mFontNormal;
                    drawPoint.X = origin.X;
                    drawPoint.Y = origin.Y;
                }

                // A new font with the item style is made per item and disposed after drawing.
                f = new Font(f, style);

                origin.X += item.mWidth;


                if (item.TextColor != null)
                {
                    Color c = (Color)item.TextColor;
                    b = new SolidBrush(c);
                }
                else
                {
                    b = new SolidBrush(this.mDefaultColor);
                }

                // This StringFormat is never disposed.
                sf = new StringFormat();
                g.DrawString(text, f, b, drawPoint, sf);

                f.Dispose();
                b.Dispose();
            }
        }
        #endregion
    }
}
