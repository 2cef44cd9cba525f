/*
 * Runs the firmware update window. When no debugger is attached, console output and errors go to a
 * per-day log file. Handlers for unhandled exceptions are registered, and a UI language is chosen
 * from preferences or the installed culture. SMBLSDK is then initialized, and a nonzero result
 * shows the error code and ends Main. Otherwise fonts, UI settings and strings are set up with the
 * same language, the form runs until it closes, and then the SDK is released and the log writer
 * closed.
 */
using com.bridara.common;
using com.bridara.scapp.common;
using com.bridara.scapp.uicommon;
using com.bridara.scsdk;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace InterfaceFirmwareUpdate
{
	public static class Program
	{
#pragma warning disable 1591
		public const String DATE_FORMAT = "yyyy_MM_dd";
		public const String DATE_TIME_FORMAT = "yyyy_MM_dd_HH_mm_ss";
		public static AppDirs APP_DIR = null;
		public static String LOG_FILE_PATH;
#pragma warning restore 1591

		[STAThread]
		public static void Main()
		{						
			APP_DIR = AppDirs.getInstance();
			StreamWriter writer = null;
						
			// Under a debugger, or when getLogFile returns null, console output is left where it
			// is.
			if (!Debugger.IsAttached)
			{
				FileStream file = getLogFile();
				if (file != null)
				{
					LOG_FILE_PATH = file.Name;
					writer = new StreamWriter(file);
					// AutoFlush writes each line out as it comes, so log lines are kept even when
					// a handler calls Environment.Exit(1) and the Flush at the end of Main never
					// runs.
					writer.AutoFlush = true;

					Console.SetOut(writer);
					Console.SetError(writer);
				}
			}

			Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
			AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
				
			var supportLang = SupportLanguage.ENGLISH;
			var localeLang = (ProgramPreferences.getInstance() != null) ? ProgramPreferences.getInstance().language :
				CultureInfo.InstalledUICulture.TwoLetterISOLanguageName;
			// Only these two-letter codes pick a language. Any other value falls back to English;
			// for example "fr" gives ENGLISH.
			switch (localeLang)
			{
				case "ko": supportLang = SupportLanguage.KOREAN;break;
				case "pt": supportLang = SupportLanguage.PORTUGUESE; break;
				case "ja": supportLang = SupportLanguage.JAPANESE; break;
				case "es": supportLang = SupportLanguage.SPANISH;break; 
				case "zh": supportLang = SupportLanguage.CHINESE; break;
				default : supportLang = SupportLanguage.ENGLISH; break;
			}
			SupportLanguage.DefaultLanguage = supportLang;
			var res = SMBLSDK.initialize(supportLang);
			// A nonzero result returns before fonts, strings or the form are set up.
			if (res != 0)
			{						
				Log.e("AppInitializeError", "Error Code : " + res.ToString());
				MessageBox.Show("Error Code : " + res.ToString(), "AppInitializeError");
				return;
			}
			FontManager.init(APP_DIR.APP_INSTALL_FONT, supportLang);
			UICommonSetting.init(supportLang);
			StringRes.init(supportLang);
				
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new FirmwareUpdateForm());

			SMBLSDK.release();

			if (writer != null)
			{
				writer.Flush();
				writer.Close();
			}
		}

		/// <summary>
		/// Names a per-day log file, adding a numeric suffix until one can be opened;
		/// returns null when a file that does not yet exist cannot be opened either.
		/// </summary>
		static FileStream getLogFile()
		{			
			// With idx 0 the name is firmware_updater_log_<date>.txt; with idx 2 it is
			// firmware_updater_log_<date>_2.txt.
			int idx = 0;

			while (true)
			{
				string fileName = null;
				try
				{
					if (idx == 0)
					{
						fileName = String.Format("{0}/firmware_updater_log_{1}.txt",
							APP_DIR.APP_DATA__LOGS.FullName,
							DateTime.Now.ToString(DATE_FORMAT));
					}
					else
					{
						fileName = String.Format("{0}/firmware_updater_log_{1}_{2}.txt",
							APP_DIR.APP_DATA__LOGS.FullName,
							DateTime.Now.ToString(DATE_FORMAT), idx);
					}
					
					FileStream file = new FileStream(fileName, FileMode.Append, FileAccess.Write, FileShare.Read);
										
					return file;
				}
				catch
				{
					// If an existing file fails to open, the next suffix is tried. If a file that
					// does not exist fails to open, null is returned, so the loop ends.
					if (!File.Exists(fileName))
						return null;
				}

				idx++;
			}
		}

		private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{			
			// After Environment.Exit, the SDK release and writer close at the end of Main do not
			// run.
			Diagnostics.GenericExceptionHandler((Exception)e.ExceptionObject);
			Environment.Exit(1);
		}

		private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			Diagnostics.GenericExceptionHandler(e.Exception);
			Environment.Exit(1);
		}
	}
}
