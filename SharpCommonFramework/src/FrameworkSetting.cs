/*
 * Keeps seven dialog fonts in static fields that stay null until init runs; init sets up the
 * string resources for the chosen language, then copies each font from the FontManager singleton.
 */
using System.Drawing;
using com.bridara.common;
using com.bridara.scapp.uicommon;

namespace SharpCommonFramework
{
    /**
     * Framework 설정.
     *
     * 언어 및 각종 resource 파일 읽기.
     */
    public class FrameworkSetting
    {
        /// <summary>
        /// Internal, so only code in the same assembly reads these fields.
        /// </summary>
        internal static Font DIALOG_FONT_TITLE;
        internal static Font DIALOG_FONT_SUB_TITLE_1;
        internal static Font DIALOG_FONT_SUB_TITLE_2;
        internal static Font DIALOG_FONT_CONTENT_EXTRA_STRONG;
        internal static Font DIALOG_FONT_CONTENT_STRONG;
        internal static Font DIALOG_FONT_CONTENT;
        internal static Font DIALOG_FONT_DESCRIPTION;


        /**
         * initialize.
         *
         * @param lang 언어
         */
        public static void init(SupportLanguage lang)
        {
            // Runs before any font is copied, so the language strings are set even if a later
            // getFont call throws.
            StringRes.init(lang);

            // Each field takes whatever getFont returns now; calling init again replaces all seven
            // references.
            FontManager fontm = FontManager.getInstance();
            DIALOG_FONT_TITLE = fontm.DIALOG_FONT_TITLE.getFont();
            DIALOG_FONT_SUB_TITLE_1 = fontm.DIALOG_FONT_SUB_TITLE_1.getFont();
            DIALOG_FONT_SUB_TITLE_2 = fontm.DIALOG_FONT_SUB_TITLE_2.getFont();
            DIALOG_FONT_CONTENT_EXTRA_STRONG = fontm.DIALOG_FONT_CONTENT_EXTRA_STRONG.getFont();
            DIALOG_FONT_CONTENT_STRONG = fontm.DIALOG_FONT_CONTENT_STRONG.getFont();
            DIALOG_FONT_CONTENT = fontm.DIALOG_FONT_CONTENT.getFont();
            DIALOG_FONT_DESCRIPTION = fontm.DIALOG_FONT_DESCRIPTION.getFont();
        }
    }
}
