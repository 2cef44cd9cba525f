/*
 * Starts the updater by choosing a display language, loading the matching string tables through
 * StringRes, and then running UpdaterForm on the Windows Forms message loop.
 */
namespace com.bridara.scapp.updater {
    using System;
    using System.Windows.Forms;
    using com.bridara.scapp.common;
    using com.bridara.common;
    using System.Globalization;

    static class Program {
        [STAThread]
        static void Main() {

            SupportLanguage language = SupportLanguage.ENGLISH;
            string lang = null;
            // Saved preferences take priority whenever an instance exists; otherwise the operating
            // system's install language is used.
            if (ProgramPreferences.getInstance() == null) {
                lang = CultureInfo.InstalledUICulture.TwoLetterISOLanguageName;
            } else {
                lang = ProgramPreferences.getInstance().language;
            }

            // Only four codes are mapped. Any other value, including a null language from
            // preferences, falls to English, so "de" gives ENGLISH.
            switch (lang) {
                case "en":
                    language = SupportLanguage.ENGLISH;
                    break;
                case "ko":
                    language = SupportLanguage.KOREAN;
                    break;
                case "pt":
                    language = SupportLanguage.PORTUGUESE;
                    break;
                case "ja":
                    language = SupportLanguage.JAPANESE;
                    break;
                default:
                    language = SupportLanguage.ENGLISH;
                    break;
            }
            

            // StringRes.get dereferences the instance without a null check, so this call must come
            // before UpdaterForm is constructed.
            StringRes.init(language);  // 반드시 StringRes를 초기화해주어야 한다.

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new UpdaterForm());
        }
    }
}
