/*
 * Sets up the UI's shared text resources and fonts for a chosen language, and holds a few static
 * application-wide settings. The font fields stay null until init runs, so init has to be called
 * before any screen reads them.
 */
using System.Drawing;
using System.IO;
using com.bridara.common;
using com.bridara.scapp;


namespace com.bridara.scapp
{
    public class ApplicationSetting
    {
        public static void init(SupportLanguage language)
        {
            StringRes.Initialize(language);

            uicommon.FontManager fontManager = uicommon.FontManager.getInstance();

            ApplicationSetting.CONTENT_TITLE_FONT = fontManager.DIALOG_FONT_SUB_TITLE_1.getFont();
            // The button and description fields get the same Font object, so changing one's
            // assignment here changes both.
            ApplicationSetting.BUTTON_TEXT_FONT = ApplicationSetting.CONTENT_DESC_FONT = fontManager.DIALOG_FONT_SUB_TITLE_2.getFont();
        }

        // ======================================================================
        public const string APPLICATION_RELEASE_DATE = "2024-04-03";

        internal static Font CONTENT_TITLE_FONT;
        internal static Font CONTENT_DESC_FONT;
        internal static Font BUTTON_TEXT_FONT;

        /// <summary>
        /// Starts out null and is not set anywhere in this class.
        /// </summary>
        internal static DirectoryInfo MANUAL_DIR = null;
    }
}
