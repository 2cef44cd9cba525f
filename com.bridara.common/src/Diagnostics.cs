using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace com.bridara.common
{
    public static class Diagnostics
    {
        private const string TAG = "Diagnostics";
        /// <summary>The bug reporter, installed beside the programs.</summary>
        public const string BUG_REPORT_EXE = "BugReport.exe";

        /// <summary>
        /// What a program does with an exception nothing caught: it logs it, writes it to a file,
        /// takes a screenshot and starts the bug reporter with five arguments: the exception
        /// type, the screenshot, the exception file, the open project ("-": none known here) and
        /// the program's log file (its Program.LOG_FILE_PATH, "-" where it has none).
        /// </summary>
        public static void GenericExceptionHandler(Exception e)
        {
            Log.e(TAG, "Unhandled exception // " + e);
            try
            {
                string stamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                string folder = Path.GetTempPath();
                string exceptionFile = Path.Combine(folder, "exception_" + stamp + ".txt");
                File.WriteAllText(exceptionFile, e.ToString());

                string screenFile = "-";
                try
                {
                    Rectangle bounds = Screen.PrimaryScreen.Bounds;
                    using (Bitmap screen = new Bitmap(bounds.Width, bounds.Height))
                    {
                        using (Graphics g = Graphics.FromImage(screen))
                        {
                            g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
                        }
                        screenFile = Path.Combine(folder, "screen_" + stamp + ".jpg");
                        screen.Save(screenFile, ImageFormat.Jpeg);
                    }
                }
                catch (Exception screenError)
                {
                    Log.e(TAG, "No screenshot // " + screenError.Message);
                }

                string logFile = getLogFilePath() ?? "-";
                string reporter = Path.Combine(SystemUtil.getAssemblyPath(), BUG_REPORT_EXE);
                Process.Start(new ProcessStartInfo(reporter, String.Format("\"{0}\" \"{1}\" \"{2}\" \"{3}\" \"{4}\"",
                    e.GetType().Name, screenFile, exceptionFile, "-", logFile))
                {
                    UseShellExecute = false,
                });
            }
            catch (Exception reportError)
            {
                Log.e(TAG, "The bug report could not start // " + reportError);
            }
        }

        private static string getLogFilePath()
        {
            Assembly program = Assembly.GetEntryAssembly();
            if (program == null) return null;
            foreach (Type type in program.GetTypes())
            {
                if (type.Name != "Program") continue;
                FieldInfo field = type.GetField("LOG_FILE_PATH", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
                if (field != null) return field.GetValue(null) as string;
            }
            return null;
        }
    }
}
