/*
 * Starts the desktop application and tears it down. Main sets up the application directories,
 * redirects console output to a dated log file, and hooks crash handlers. It then picks the UI,
 * content and manual languages and initializes the SDK, aborting if that fails. After that it
 * configures the UI subsystems, unpacks the manual if needed, and runs MainForm until it closes.
 * Finally it releases the SDK and closes the log. The two exception handlers log through
 * Diagnostics and end the process with exit code 1.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;
using com.bridara.common;
using com.bridara.scapp.uicommon;
using com.bridara.scapp.chart;
using com.bridara.scapp.common;
using com.bridara.scsdk;
using SharpCommonFramework;

namespace com.bridara.scapp
{
    public static class Program
    {
        /// <summary>
        /// Underscore-separated with no colons, so the formatted date is valid inside Windows file
        /// names, as getLogFile uses it.
        /// </summary>
        public const string DATE_FORMAT = "yyyy_MM_dd";
        public const string DATE_TIME_FORMAT = "yyyy_MM_dd_HH_mm_ss";

        public const string CONTENT_DOWNLOAD_URL = "http://downloads.example/sharp/";
        /// <summary>
        /// Also the name of the local descriptor list that Main reads from the manual data
        /// directory.
        /// </summary>
        public const string CONTENT_DOWNLOAD_LIST = "resource_files.xml";

        /// <summary>
        /// Assigned first in Main; getLogFile reads its log directory, so log setup must come after
        /// it.
        /// </summary>
        public static AppDirs APP_DIR = null;
        /// <summary>
        /// Stays null when a debugger is attached or getLogFile returned null.
        /// </summary>
        public static string LOG_FILE_PATH;

        [STAThread]
        public static void Main(string[] args)
        {
            // program dirs init
            APP_DIR = AppDirs.getInstance();

            // log init
            StreamWriter writer = null;
            // Under a debugger, console output stays in the IDE; otherwise stdout and stderr both
            // go to the dated log file, when one can be opened.
            FileStream logFile = System.Diagnostics.Debugger.IsAttached ? null : getLogFile();
            if (logFile != null)
            {
                LOG_FILE_PATH = logFile.Name;
                writer = new StreamWriter(logFile);
                writer.AutoFlush = true;
                Console.SetOut(writer);
                Console.SetError(writer);
            }
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            // SetUnhandledExceptionMode must be called before any control is created, or it
            // throws; keep it ahead of the form setup below.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            SupportLanguage language = SupportLanguage.ENGLISH;
            SupportLanguage contentLanguage = SupportLanguage.ENGLISH;
            SupportLanguage manualLanguage = SupportLanguage.ENGLISH;
            // Application Language setting
            String appLanguage = null;
            // With no stored preferences, the installed Windows UI culture decides the language,
            // for example "ja" on a Japanese system.
            if (ProgramPreferences.getInstance() == null)
            {
                appLanguage = System.Globalization.CultureInfo.InstalledUICulture.TwoLetterISOLanguageName;
            }
            else
            {
                appLanguage = ProgramPreferences.getInstance().language;
            }  

            
            // Each case sets three separate languages: UI text, downloadable content and manual.
            // For example "pt" gives a Portuguese UI with English content and manual, and "vi"
            // gives Vietnamese UI and content with an English manual. Any other code, including a
            // null preference value, falls to English for all three.
            switch (appLanguage)
            {
                case "ko":
                    language = SupportLanguage.KOREAN;
                    contentLanguage = SupportLanguage.KOREAN;
                    manualLanguage = SupportLanguage.KOREAN;
                    break;
                case "pt":
                    language = SupportLanguage.PORTUGUESE;
                    contentLanguage = SupportLanguage.ENGLISH;
                    manualLanguage = SupportLanguage.ENGLISH;
                    break;
                case "ja":
                    language = SupportLanguage.JAPANESE;
                    contentLanguage = SupportLanguage.ENGLISH;
                    manualLanguage = SupportLanguage.JAPANESE;
                    break;
                case "he":
                    language = SupportLanguage.HEBREW;
                    contentLanguage = SupportLanguage.ENGLISH;
                    manualLanguage = SupportLanguage.ENGLISH;
                    break;
                case "vi":
                    language = SupportLanguage.VIETNAMESE;
                    contentLanguage = SupportLanguage.VIETNAMESE;
                    manualLanguage = SupportLanguage.ENGLISH;
                    break;
                case "hu":
                    language = SupportLanguage.HUNGARIAN;
                    contentLanguage = SupportLanguage.ENGLISH;
                    manualLanguage = SupportLanguage.ENGLISH;
                    break;
                case "es":
                    language = SupportLanguage.SPANISH;
                    contentLanguage = SupportLanguage.ENGLISH;
                    manualLanguage = SupportLanguage.ENGLISH;
                    break;
                case "zh":
                    language = SupportLanguage.CHINESE;
                    contentLanguage = SupportLanguage.ENGLISH;
                    manualLanguage = SupportLanguage.ENGLISH;
                    break;
                default:
                    language = SupportLanguage.ENGLISH;
                    contentLanguage = SupportLanguage.ENGLISH;
                    manualLanguage = SupportLanguage.ENGLISH;
                    break;
            }

            // Stored globally before the SDK and the UI settings are initialized, so later lookups
            // see the chosen languages.
            SupportLanguage.DefaultLanguage = language;
            SupportLanguage.ContentLanguage = contentLanguage;
            SupportLanguage.ManualLanguage = manualLanguage;

            // SDK - Initialize
            int initResult = SMBLSDK.initialize(language);
            // A nonzero result stops startup after the user is shown the code; no UI subsystem is
            // initialized and no form is opened.
            if (initResult != 0)
            {
                Log.e("AppInitializeError", "Error Code : " + initResult);
                MessageBox.Show("Error Code : " + initResult, "AppInitializeError");
                return;
            }

            Log.i("SDK", "init Success");

            // uncommon setting
            FontManager.init(APP_DIR.APP_INSTALL_FONT, language);
            // Every settings class receives the same UI language, not the content or manual
            // language.
            ApplicationSetting.init(language);
            UICommonSetting.init(language);
            ChartSetting.init(language);
            FrameworkSetting.init(language);
            StringRes.Initialize(language);

            // Pointer input is enabled only on devices reporting multi-touch support; otherwise
            // input handling is left unchanged.
            if (SystemUtil.deviceSupportMultiTouch())
            {
                Log.i("Multi Touch", "true");
                SystemUtil.EnableMouseInPointer(true);
            }
            else
            {
                Log.i("Multi Touch", "false");
            }

            // manual init
            FileInfo resourceFiles = new FileInfo(APP_DIR.APP_DATA__MANUAL.FullName + "\\" + CONTENT_DOWNLOAD_LIST);
            // Without the descriptor list, MANUAL_DIR is left unset and the manual step is skipped
            // entirely.
            if (resourceFiles.Exists)
            {
                ContentDescriptorList contentsList = ContentDescriptorList.deserialize(resourceFiles);
                if (contentsList != null && contentsList.getElementByLocale(manualLanguage).Count > 0)
                {
                    // Takes the first descriptor for the manual locale; the block is skipped
                    // when no descriptor matches.
                    ContentDescriptor manualDesc = contentsList.getElementByLocale(manualLanguage)[0];
                    DirectoryInfo manualDir = manualDesc.getUnpackDirectory(ContentDescriptor.Type.Manual);

                    // An existing unpacked directory is used as is. Otherwise the zip is extracted
                    // first, and MANUAL_DIR is set only if the zip exists and decompression
                    // succeeds.
                    if (!manualDir.Exists)
                    {
                        FileInfo manualZipFile = manualDesc.getZipFile(ContentDescriptor.Type.Manual);
                        if (manualZipFile.Exists)
                        {
                            bool decompress = ZipHelper.Decompress(manualZipFile, manualDir);
                            if (decompress)
                            {
                                ApplicationSetting.MANUAL_DIR = manualDir;
                            }
                        }
                    }
                    else
                    {
                        ApplicationSetting.MANUAL_DIR = manualDir;
                    }
                }
            }
            // Logged on every path, including when no manual directory was assigned.
            Log.i("Manual", "init Success");

            // Main Application init & Run
            try
            {
                // Only the first command-line argument is passed on, as a file for MainForm to
                // open; any further arguments are ignored.
                string filePath = args == null || args.Length == 0 ? null : args[0];

                // Both calls must happen before the first window is created, so they stay ahead of
                // constructing MainForm.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // Blocks until the main form closes.
                Application.Run(new MainForm(language, filePath));
            }
            catch (Exception e)
            {
                // Exceptions escaping the message loop are only logged, so the SDK release below
                // still runs.
                Log.e("SDK", "에러내용" + e);
            }

            // Reached after normal exit or a logged exception, but not after an SDK init failure,
            // which returns early.
            SMBLSDK.release();

            if (writer != null)
            {
                // Closed last so that output produced during SDK release still reaches the log
                // file.
                writer.Flush();
                writer.Close();
            }
        }

        private static FileStream getLogFile()
        {
            int index = 0;

            while (true)
            {
                string filepath = null;
                try
                {
                    // Index 0 gives log_<yyyy_MM_dd>.txt and later indexes add a suffix, for
                    // example index 2 gives log_<yyyy_MM_dd>_2.txt.
                    if (index == 0)
                    {
                        filepath = String.Format("{0}/log_{1}.txt", APP_DIR.APP_DATA__LOGS.FullName, DateTime.Now.ToString(DATE_FORMAT));
                    }
                    else
                    {
                        filepath = String.Format("{0}/log_{1}_{2}.txt", APP_DIR.APP_DATA__LOGS.FullName, DateTime.Now.ToString(DATE_FORMAT), index);
                    }

                    // Append mode reuses today's file across restarts; FileShare.Read lets viewers
                    // read it while open. If opening fails (file locked by another running
                    // instance, for example), the loop tries log_<date>_1.txt, log_<date>_2.txt
                    // and so on. A name that cannot be opened and does not exist yet gives null.
                    FileStream bCreatedLogFile = new FileStream(filepath, FileMode.Append, FileAccess.Write, FileShare.Read);
                    return bCreatedLogFile;
                }
                catch
                {
                    if (!File.Exists(filepath))
                        return null;
                }
                index++;
            }
        }

        static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            // Reports the exception, then terminates the process with exit code 1 instead of
            // returning to the message loop.
            Diagnostics.GenericExceptionHandler(e.Exception);
            Environment.Exit(1);
        }

        static void CurrentDomain_UnhandledException(object sender, System.UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is cast to Exception; the process then exits with code 1.
            Diagnostics.GenericExceptionHandler((Exception)e.ExceptionObject);
            Environment.Exit(1);
        }
    }
}
