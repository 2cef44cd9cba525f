using System.Drawing;
using com.bridara.common;
using com.bridara.scapp.uicommon;

namespace com.bridara.scapp.chart {
    /// <summary>
    /// Chart ui 관련 공통 설정 클래스
    /// </summary>
    public class ChartSetting {

        public const int CHART_MARGIN      = 5;  // chart 테두리에서 주요 컨텐츠 까지의 여백 크기. ex) x 축 데이터
        public const int CHART_PADDING     = 10; // chart 주요 컨텐츠 사이의 기분 영역 ex) 범례간 간격, 범례-차트 간격 등
        /// <summary>
        /// Smallest grid cell size, in the same units as the margin and padding.
        /// </summary>
        public const int CHART_MIN_GRID_SIZE = 60;

        internal static Font CHART_FONT_TITLE; // 차트 제목 폰트
        /// <summary>
        /// The brushes are created once in the static initializer and shared by all charts; init
        /// does not replace them.
        /// </summary>
        internal static Brush CHART_FONT_TITLE_BRUSH = new SolidBrush(Color.Black); // 차트 제목 브러시
        internal static Font CHART_FONT_LEGEND; // 차트 범례 폰트
        internal static Brush CHART_FONT_LEGEND_BRUSH = new SolidBrush(Color.Black); // 차트 범례 브러시
        internal static Font CHART_FONT_AXIS_TITLE; // 차트 축 폰트
        internal static Brush CHART_FONT_AXIS_TITLE_BRUSH = new SolidBrush(Color.Black); // 차트 축 폰트 브러시
        internal static Font CHART_FONT_DATA; // 차트 데이터 폰트
        internal static Brush CHART_FONT_DATA_BRUSH = new SolidBrush(Color.Black); // 차트 데이터 폰트 브러시
        internal static Font CHART_FONT_BOX;  //차트 박스 폰트 추가.

        //dialog 폰트
        internal static Font DIALOG_FONT_TITLE; //dialog title 폰트
        internal static Font DIALOG_FONT_SUB_TITLE_1; //dialog area 타이틀 폰트
        internal static Font DIALOG_FONT_SUB_TITLE_2; //area 내 칼럼 타이틀
        internal static Font DIALOG_FONT_CONTENT_EXTRA_STRONG; //데이터셋 Value 폰트
        internal static Font DIALOG_FONT_CONTENT_STRONG; //데이터셋 모든 바디 폰트
        internal static Font DIALOG_FONT_CONTENT; //데이터셋 모든 바디 폰트
        internal static Font DIALOG_FONT_DESCRIPTION;
        internal static Font DIALOG_FONT_UPPER_LOWER_CHAR;


        /// <summary>
        /// 차트 글씨 폰트 설정.
        /// </summary>
        internal static Font CHART_FONT_AXIS_TITLE_BOLD;
           

        /// <summary>
        /// Until this runs, every Font field here is null and only the brushes and constants are
        /// usable, so call it before any chart or dialog draws text. Calling it again replaces all
        /// fonts for the given language.
        /// </summary>
        public static void init(SupportLanguage language) {
            // Strings are loaded before fonts so language-specific text and fonts are both set by
            // the end of init.
            StringRes.init(language);

            FontManager fontMgr = FontManager.getInstance();

            CHART_FONT_TITLE = fontMgr.CHART_FONT_TITLE.getFont();
            CHART_FONT_LEGEND = fontMgr.CHART_FONT_LEGEND.getFont();
            CHART_FONT_AXIS_TITLE = fontMgr.CHART_FONT_AXIS_TITLE.getFont();
            // Derived from the axis-title font just loaded, so it must come after that assignment.
            // A new Font object is created on each call to init rather than taken from the font
            // manager.
            CHART_FONT_AXIS_TITLE_BOLD = new Font(CHART_FONT_AXIS_TITLE, FontStyle.Bold);
            CHART_FONT_DATA = fontMgr.CHART_FONT_DATA.getFont();
            CHART_FONT_BOX = fontMgr.CHART_FONT_BOX.getFont();

            DIALOG_FONT_TITLE = fontMgr.DIALOG_FONT_TITLE.getFont();
            DIALOG_FONT_SUB_TITLE_1 = fontMgr.DIALOG_FONT_SUB_TITLE_1.getFont();
            DIALOG_FONT_SUB_TITLE_2 = fontMgr.DIALOG_FONT_SUB_TITLE_2.getFont();
            DIALOG_FONT_CONTENT_EXTRA_STRONG = fontMgr.DIALOG_FONT_CONTENT_EXTRA_STRONG.getFont();
            DIALOG_FONT_CONTENT_STRONG = fontMgr.DIALOG_FONT_CONTENT_STRONG.getFont();
            DIALOG_FONT_CONTENT = fontMgr.DIALOG_FONT_CONTENT.getFont();
            DIALOG_FONT_DESCRIPTION = fontMgr.DIALOG_FONT_DESCRIPTION.getFont();
            DIALOG_FONT_UPPER_LOWER_CHAR = fontMgr.DIALOG_FONT_UPPER_LOWER_CHAR.getFont();
        }
    }
}
