/*
 * Starts the Windows Forms application. It resolves the app folders and shares them with the main
 * program's Program, and sends console output to a daily log file unless a debugger is attached.
 * It then installs global exception handlers that report the error through Diagnostics and exit
 * with code 1, picks UI, content and manual languages, initializes the SDK and UI libraries in
 * that language, and runs MainForm. When the form closes, it releases the SDK and closes the log
 * writer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;

using com.bridara.common;
using com.bridara.scapp.common;
using com.bridara.scapp.uicommon;
using SharpCommonFramework;
using com.bridara.scsdk;

namespace ScReportShare
{
    public static class Program
    {
		/// <summary>
		/// Assigned first thing in Main; getLogFile and FontManager.init both read it, so neither
		/// may run before that assignment.
		/// </summary>
		public static AppDirs APP_DIR = null;

		/// <summary>
		/// Uses underscores instead of slashes or colons so that formatted values can go straight
		/// into file names, as getLogFile does.
		/// </summary>
		public const string DATE_FORMAT = "yyyy_MM_dd";
		public const string DATE_TIME_FORMAT = "yyyy_MM_dd_HH_mm_ss";

		public const string CONTENT_DOWNLOAD_URL = "http://files.example/content/";
		public const string CONTENT_DOWNLOAD_LIST = "resource_files.xml";

		public static string LOG_FILE_PATH;

		[STAThread]
		public static void  Main()
		{
			APP_DIR = AppDirs.getInstance();
			// ContentDescriptor (the main program's) reads the folders from its own Program.
			com.bridara.scapp.Program.APP_DIR = APP_DIR;

			// Stays null under a debugger or when getLogFile gives null; the cleanup at the end of
			// Main checks for that.
			System.IO.StreamWriter writer = null;
			
			// debug 모드가 아니면 로그를 남기도록 함. 
			FileStream logFile = Debugger.IsAttached ? null : getLogFile();
			if(logFile != null)
			{
				// make log file and add output redirect.
				writer = new System.IO.StreamWriter(logFile);
                // AutoFlush writes each line out at once, so output is kept even when the
                // exception handlers end the process with Environment.Exit before the final Flush
                // runs.
                writer.AutoFlush = true;
				Console.SetOut(writer);
                Console.SetError(writer);
			}
			//

			//글로벌 이벤트 핸들러 추가
			Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);

			// Must be called before any window is created. Windows Forms throws
			// InvalidOperationException if it is called later. With ThrowException, UI-thread
			// exceptions go on to AppDomain.UnhandledException.
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);

			// for global exception handling
			AppDomain.CurrentDomain.UnhandledException +=new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

			SupportLanguage defaultLang = SupportLanguage.ENGLISH;
			SupportLanguage contentLang = SupportLanguage.ENGLISH;
			SupportLanguage manualLang = SupportLanguage.ENGLISH;
			string lang = null;

			// With no saved preferences, the OS install culture decides the language, e.g. "ko" on
			// a Korean Windows install.
			if (ProgramPreferences.getInstance() == null)
			{
				lang = CultureInfo.InstalledUICulture.TwoLetterISOLanguageName;
			}
			else
			{
				lang = ProgramPreferences.getInstance().language;
			}

			// A null language string also falls to default. For example, "ja" gives a Japanese UI
			// and manual but English content, and "pt" gives a Portuguese UI with English content
			// and manual.
			switch(lang)
			{
				case "en":
					defaultLang = SupportLanguage.ENGLISH;
					contentLang = SupportLanguage.ENGLISH;
					manualLang = SupportLanguage.ENGLISH;
					break;
				case "ko":
					defaultLang = SupportLanguage.KOREAN;
					contentLang = SupportLanguage.KOREAN;
					manualLang = SupportLanguage.KOREAN;
					break;
				case "pt":
					defaultLang = SupportLanguage.PORTUGUESE;
					contentLang = SupportLanguage.ENGLISH;
					manualLang = SupportLanguage.ENGLISH;
					break;
				case "ja":
					defaultLang = SupportLanguage.JAPANESE;
					contentLang = SupportLanguage.ENGLISH;
					manualLang = SupportLanguage.JAPANESE;
					break;
				default:
					defaultLang = SupportLanguage.ENGLISH;
					contentLang = SupportLanguage.ENGLISH;
					manualLang = SupportLanguage.ENGLISH;
					break;
			}

			
			// These static settings are set before SDK and library initialization, which follow
			// below.
			SupportLanguage.DefaultLanguage = defaultLang;
			SupportLanguage.ContentLanguage = contentLang;
			SupportLanguage.ManualLanguage = manualLang;

			// initialize SMBLSDK
			int errCode = SMBLSDK.initialize(defaultLang);

			// Any nonzero code is logged and shown, and Main returns without ever creating
			// MainForm.
			if ( errCode != 0 )
			{
				Log.e("AppInitializeError", "Error Code : " + errCode);
				MessageBox.Show("Error Code : " + errCode, "AppInitializeError");
				return;
			}

			// StringRes.init must finish before any StringRes.get call, since get reads the
			// instance this creates.
			FontManager.init(APP_DIR.APP_INSTALL_FONT, defaultLang);
			UICommonSetting.init( defaultLang );
			FrameworkSetting.init( defaultLang );
			StringRes.init( defaultLang );

			//For Native Style Visual
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// Blocks until MainForm closes; the release and writer cleanup below run only on that
			// path, not after the handlers call Environment.Exit.
			Application.Run(new MainForm());

			SMBLSDK.release();

			if ( writer != null ) 
			{
				writer.Flush();
				writer.Close();
			}
		}//..

		/// <summary>
		/// Opens today's log for appending, e.g. log_ScReportShare_&lt;date&gt;.txt. If that open
		/// throws (for instance another instance holds it for writing), it tries _1, _2 and so on,
		/// and gives null when a name that does not exist yet cannot be opened either.
		/// </summary>
		private static FileStream getLogFile()
		{
			int i = 0;

			while (true)
			{
				string log_filename = null;
				try
				{
					
					// First attempt uses the name without a suffix; attempt i=2 gives
					// log_ScReportShare_<date>_2.txt.
					if (i == 0)
					{
						log_filename = string.Format(@"{0}/log_ScReportShare_{1}.txt", APP_DIR.APP_DATA__LOGS.FullName,
							DateTime.Now.ToString(DATE_FORMAT));
					}
					else
					{
						log_filename = string.Format(@"{0}/log_ScReportShare_{1}_{2}.txt", APP_DIR.APP_DATA__LOGS.FullName,
							DateTime.Now.ToString(DATE_FORMAT), i);
					}

					// Append creates the file if it is absent. FileShare.Read lets others read but
					// not write, so a second instance opening the same name fails here and moves
					// to the next suffix.
					return new FileStream(log_filename, FileMode.Append, FileAccess.Write, FileShare.Read);
				}
				catch
				{
					if (!File.Exists(log_filename))
						return null;
					i++;
				}
			}
		}
		
		/// <summary>
		/// Reports through the shared handler, then ends the process with exit code 1 rather than
		/// letting the app continue.
		/// </summary>
		private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e) 
		{
			Diagnostics.GenericExceptionHandler(e.Exception);
			Environment.Exit(1);
		}

		/// <summary>
		/// Same report-and-exit path for exceptions that reach the AppDomain, including UI-thread
		/// ones under ThrowException mode.
		/// </summary>
		private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e) 
		{
			Diagnostics.GenericExceptionHandler((Exception)e.ExceptionObject);
			Environment.Exit(1);
		}
    }
}
