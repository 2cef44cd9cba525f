using System;
using System.Drawing;
using System.Windows.Forms;
using com.bridara.scapp.uicommon.Properties;

using com.bridara.common;

namespace com.bridara.scapp.uicommon
{
    /// <summary>
    /// UI 에서 공통적으로 사용하는 클래스.
    /// 리소스, 문자열 설정을 초기화하기 위해서 있다.
    /// 이 클래스를 초기화하지 않고 UIComponent.common 의 클래스를 사용하는 UI 를 호출하면
    /// Exception(지정하지 않은 오류) 가 나도 별생각 없이 나가버린다.(...)
    /// 오.. 이걸 체크하다니, 황홀한 에러에 당황했다는..^^;
    /// </summary>
    public class UICommonSetting
    {
        /// <summary>
        /// 다이얼로그 타이틀 폰트
        /// </summary>
        internal static Font DIALOG_FONT_TITLE;

        /// <summary>
        /// 다이얼로그 서브 타이틀 폰트 1(설정)
        /// </summary>
        internal static Font DIALOG_FONT_SUB_TITLE_1;

        /// <summary>
        /// 다이얼로그 서브 타이틀 폰트 2(예: year, month, day)
        /// </summary>
        internal static Font DIALOG_FONT_SUB_TITLE_2;

        /// <summary>
        /// 다이얼로그 텍스트 - 진한 글씨
        /// </summary>
        internal static Font DIALOG_FONT_CONTENT_STRONG;

        public static void init(SupportLanguage language)
        {
            // 항상 스트링 리소스 설정부터 터진다.
            uicommon.StringRes.init(language);

            // 다음은 폰트.
            FontManager fontmgr = FontManager.getInstance();
            // These fonts are shared by reference with FontManager.
            DIALOG_FONT_TITLE = fontmgr.DIALOG_FONT_TITLE.getFont();
            DIALOG_FONT_SUB_TITLE_1 = fontmgr.DIALOG_FONT_SUB_TITLE_1.getFont();
            DIALOG_FONT_SUB_TITLE_2 = fontmgr.DIALOG_FONT_SUB_TITLE_2.getFont();
            DIALOG_FONT_CONTENT_STRONG = fontmgr.DIALOG_FONT_CONTENT_STRONG.getFont();
        }
    }
}
