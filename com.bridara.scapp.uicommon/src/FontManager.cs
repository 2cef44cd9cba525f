using System.Drawing;
using System.IO;
using com.bridara.common;

namespace com.bridara.scapp.uicommon
{
    /// <summary>
    /// The fonts the programs share. init picks the face for the language (no font setting file
    /// came with the code, so nothing is read from fontDir); each entry makes its Font once and
    /// hands the same object to every caller.
    /// </summary>
    public class FontManager
    {
        public class FontItem
        {
            private readonly string mFamily;
            private readonly float mSize;
            private readonly FontStyle mStyle;
            private Font mFont;

            internal FontItem(string family, float size, FontStyle style)
            {
                mFamily = family;
                mSize = size;
                mStyle = style;
            }

            public Font getFont()
            {
                if (mFont == null) mFont = new Font(mFamily, mSize, mStyle);
                return mFont;
            }
        }

        private static FontManager _instance;

        public static void init(DirectoryInfo fontDir, SupportLanguage language)
        {
            _instance = new FontManager(fontDir, language);
        }

        public static FontManager getInstance()
        {
            return _instance;
        }

        public readonly FontItem APP_FONT_TITLE, APP_FONT_MENU, APP_FONT_FILE_MENU, APP_FONT_SENSOR_NAME, APP_FONT_SENSOR_DATA;
        public readonly FontItem CHART_FONT_TITLE, CHART_FONT_LEGEND, CHART_FONT_AXIS_TITLE, CHART_FONT_DATA, CHART_FONT_BOX;
        public readonly FontItem DIALOG_FONT_TITLE, DIALOG_FONT_SUB_TITLE_1, DIALOG_FONT_SUB_TITLE_2;
        public readonly FontItem DIALOG_FONT_CONTENT_EXTRA_STRONG, DIALOG_FONT_CONTENT_STRONG, DIALOG_FONT_CONTENT;
        public readonly FontItem DIALOG_FONT_DESCRIPTION, DIALOG_FONT_UPPER_LOWER_CHAR, REGULAR_FONT_SMALL;

        private FontManager(DirectoryInfo fontDir, SupportLanguage language)
        {
            string f;
            switch (language.Code)
            {
                case SupportLanguage.LanguageCode.JAPANESE: f = "Meiryo"; break;
                case SupportLanguage.LanguageCode.CHINESE: f = "Microsoft YaHei"; break;
                default: f = "Malgun Gothic"; break;
            }

            APP_FONT_TITLE = new FontItem(f, 12F, FontStyle.Regular);
            APP_FONT_MENU = new FontItem(f, 10F, FontStyle.Bold);
            APP_FONT_FILE_MENU = new FontItem(f, 12F, FontStyle.Regular);
            APP_FONT_SENSOR_NAME = new FontItem(f, 12F, FontStyle.Bold);
            APP_FONT_SENSOR_DATA = new FontItem(f, 20F, FontStyle.Bold);

            CHART_FONT_TITLE = new FontItem(f, 12F, FontStyle.Bold);
            CHART_FONT_LEGEND = new FontItem(f, 9F, FontStyle.Regular);
            CHART_FONT_AXIS_TITLE = new FontItem(f, 9F, FontStyle.Regular);
            CHART_FONT_DATA = new FontItem(f, 8F, FontStyle.Regular);
            CHART_FONT_BOX = new FontItem(f, 9F, FontStyle.Regular);

            DIALOG_FONT_TITLE = new FontItem(f, 14.25F, FontStyle.Bold);
            DIALOG_FONT_SUB_TITLE_1 = new FontItem(f, 12F, FontStyle.Bold);
            DIALOG_FONT_SUB_TITLE_2 = new FontItem(f, 10F, FontStyle.Bold);
            DIALOG_FONT_CONTENT_EXTRA_STRONG = new FontItem(f, 14F, FontStyle.Bold);
            DIALOG_FONT_CONTENT_STRONG = new FontItem(f, 12F, FontStyle.Bold);
            DIALOG_FONT_CONTENT = new FontItem(f, 10F, FontStyle.Regular);
            DIALOG_FONT_DESCRIPTION = new FontItem(f, 9F, FontStyle.Regular);
            DIALOG_FONT_UPPER_LOWER_CHAR = new FontItem(f, 8F, FontStyle.Regular);
            REGULAR_FONT_SMALL = new FontItem(f, 9F, FontStyle.Regular);
        }
    }
}
