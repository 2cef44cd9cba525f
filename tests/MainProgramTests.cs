using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using com.bridara.common;
using com.bridara.scapp;
using com.bridara.scapp.chart;
using com.bridara.scapp.common;
using com.bridara.scapp.model;
using com.bridara.scapp.uicommon;
using com.bridara.scsdk;
using DocumentFormat.OpenXml.Packaging;
using X = DocumentFormat.OpenXml.Spreadsheet;
using Xunit;
using Assert = Xunit.Assert;

namespace Tests
{
    /// <summary>
    /// The main program (010) started through Program.Main on its own UI thread, with the QuickUSB
    /// stand-in of stubs/LibUsbDotNet plugged with the sensors of an input file. SMBLSDK is one
    /// instance per process, so these tests join the SMBLSDK collection.
    /// </summary>
    [Collection("SMBLSDK")]
    public class MainProgramTests : IDisposable
    {
        // temperature sends degrees C, force sends counts (0.01 N each)
        internal const string TWO_SENSORS = "1 QUSB_TEMP-1001-V003 20.5 21 21.5\n2 QUSB_FORCE-1029-V001 250 500 750\n";
        private static readonly double[] TEMP_C = { 20.5, 21, 21.5 };
        private static readonly double[] FORCE_N = { 2.5, 5, 7.5 };

        private readonly string mInput = Path.Combine(Path.GetTempPath(), "main_qusb_" + Guid.NewGuid().ToString("N") + ".txt");
        private readonly TextWriter mOut = Console.Out, mErr = Console.Error;
        private readonly string mManual = Path.Combine(AppDirs.getInstance().APP_DATA__MANUAL.FullName, "9001_1");
        internal readonly string mDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "main_files_" + Guid.NewGuid().ToString("N"))).FullName;
        internal Thread mThread;
        private DateTime mStarted;
        internal MainForm mForm;

        internal static object field(object target, string name)
        {
            for (Type t = target.GetType(); ; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) return f.GetValue(target);
            }
        }

        internal static void waitFor(Func<bool> condition, int timeoutMs = 15000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(50);
            }
        }

        internal T ui<T>(Func<T> f)
        {
            return (T)mForm.Invoke(f);
        }

        /// <summary>Plugs the input's sensors in (null: no device), runs Program.Main, waits for its window.</summary>
        internal void start(string input, bool loaded = true)
        {
            if (input != null)
            {
                File.WriteAllText(mInput, input);
                Environment.SetEnvironmentVariable("QUSB_SIM_INPUT", mInput);
            }
            if (loaded) TempProjectSaveManager.getInstance().clearCache();
            mStarted = DateTime.Now.AddSeconds(-1);
            mThread = new Thread(() => com.bridara.scapp.Program.Main(new string[0]));
            mThread.SetApartmentState(ApartmentState.STA);
            mThread.Start();
            waitFor(() =>
            {
                try { mForm = Application.OpenForms[MainForm.NAME] as MainForm; } catch (InvalidOperationException) { }
                return mForm != null && mForm.IsHandleCreated && (!loaded || ui(() => mForm.Visible && mForm.mTimeoutGenerator != null));
            }, 30000);
        }

        /// <summary>The channel of each sensor id once the main window knows the sensors.</summary>
        internal int[] waitForSensors(params SENSOR_ID_CODE[] ids)
        {
            int[] channels = null;
            waitFor(() =>
            {
                SensorDInfo[] infos = ui(() => mForm.mSensorInfos);
                channels = ids.Select(id => infos == null ? -1 : Array.FindIndex(infos, i => i != null && i.getSensorId() == id)).ToArray();
                return channels.All(c => c >= 0);
            });
            return channels;
        }

        internal string tileText(int channel)
        {
            return ui(() =>
            {
                object panel = field(mForm, "centerPanel_Experiment");
                LargeSnapshotControl tile = ((LargeSnapshotControl[])field(panel, "mLargeSnapshots"))[channel];
                return tile.Visible ? ((Label)field(tile, "label_sensor_data")).Text : null;
            });
        }

        internal List<string> logSinceStart()
        {
            var lines = new List<string>();
            using (var reader = new StreamReader(new FileStream(com.bridara.scapp.Program.LOG_FILE_PATH, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                for (string l; (l = reader.ReadLine()) != null;)
                {
                    DateTime t;
                    if (l.Length > 23 && DateTime.TryParseExact(l.Substring(0, 23), "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture, DateTimeStyles.None, out t) && t >= mStarted)
                        lines.Add(l);
                }
            return lines;
        }

        internal static bool shows(string text, double[] values)
        {
            if (text == null) return false;
            Match m = Regex.Match(text, @"-?\d+(\.\d+)?");
            return m.Success && values.Any(v => Math.Abs(v - double.Parse(m.Value, CultureInfo.InvariantCulture)) < 1e-6);
        }

        /// <summary>Waits until Program.Main has ended, or its window is gone and only Mono's run loop
        /// outlives it (now and then under Mono): then the SDK is released as Program.Main would.</summary>
        internal bool ended()
        {
            if (mThread == null || mThread.Join(30000)) return true;
            if (mForm == null || !mForm.IsDisposed) return false;
            SMBLSDK.release();
            return true;
        }

        public void Dispose()
        {
            if (mForm != null && !mForm.IsDisposed)
            {
                try { mForm.Invoke(new MethodInvoker(() => { mForm.mProject.mNeedToSave = false; mForm.Close(); })); } catch (ObjectDisposedException) { } catch (InvalidOperationException) { }
            }
            bool closed = ended();
            Console.SetOut(mOut);
            Console.SetError(mErr);
            Environment.SetEnvironmentVariable("QUSB_SIM_INPUT", null);
            File.Delete(mInput);
            Directory.Delete(mDir, true);
            TempProjectSaveManager.SAVE_INTERVAL_MS = 30000;
            if (Directory.Exists(mManual))
            {
                Directory.Delete(mManual, true);
                File.Delete(Path.Combine(mManual, "..", "resource_files.xml"));
            }
            Assert.True(closed, "the main window did not close");
        }

        [Fact]
        public void MainStartsFindsTheInterfaceAndShowsLiveSensorValuesInTheSnapshotTiles()
        {
            start(TWO_SENSORS);

            int[] ch = waitForSensors(SENSOR_ID_CODE.QUSB_TEMP_1001, SENSOR_ID_CODE.QUSB_FORCE_SENSOR_1029);
            Assert.Equal(AppState.Conn, ui(() => mForm.mState));
            waitFor(() => shows(tileText(ch[0]), TEMP_C) && shows(tileText(ch[1]), FORCE_N));
            Assert.True(ui(() => mForm.btnMenu_MeasureStart.Enabled));

            // the update check found no server and let the program run on
            Assert.Contains(logSinceStart(), l => l.EndsWith("E/Program: Exception: cannot connect to server"));
        }

        /// <summary>Values of the project's data series that carry data.</summary>
        internal List<double[]> projectSeries()
        {
            return ui(() => mForm.mProject.DataList.Where(d => d.getCount() > 0)
                .Select(d => Enumerable.Range(0, d.getCount()).Select(d.get).ToArray()).ToList());
        }

        /// <summary>Starts the device, measures at 10 Hz until both sensors have 5 values, stops.</summary>
        internal void measure()
        {
            start(TWO_SENSORS);
            waitForSensors(SENSOR_ID_CODE.QUSB_TEMP_1001, SENSOR_ID_CODE.QUSB_FORCE_SENSOR_1029);
            waitFor(() => ui(() => mForm.btnMenu_MeasureStart.Enabled));
            ui(() => { mForm.mMeasureSetting.Sampling.setHz(10); mForm.mMeasureSetting.TimeSetting.setTotalTimeInSec(60); return 0; });

            ui(() => { mForm.btnMenu_MeasureStart.PerformClick(); return 0; });
            Assert.Equal(AppState.Run, ui(() => mForm.mState));
            Assert.Single(ui(() => mForm.mProject.mViewList));
            waitFor(() => projectSeries().Count(v => v.Length >= 5) >= 2);
            ui(() => { mForm.btnMenu_MeasureStop.PerformClick(); return 0; });
        }

        internal Dictionary<int, ChartControl> charts()
        {
            return ui(() => new Dictionary<int, ChartControl>((Dictionary<int, ChartControl>)field(mForm, "mChartDic")));
        }

        [Fact]
        public void StartAndStopMeasureIntoANewChart()
        {
            measure();

            Assert.Equal(AppState.Conn, ui(() => mForm.mState));
            Assert.True(ui(() => mForm.mProject.mNeedToSave));
            var series = projectSeries();
            Assert.Contains(series, v => v.All(x => TEMP_C.Contains(x)));
            Assert.Contains(series, v => v.All(x => FORCE_N.Contains(x)));
            Assert.Single(charts());
        }

        /// <summary>Waits for a modal dialog of type T that the main window opened.</summary>
        internal T dialog<T>() where T : Form
        {
            T dlg = null;
            waitFor(() => (dlg = ui(() => Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible))) != null);
            return dlg;
        }

        internal static void click(Form dlg, string button)
        {
            click(dlg, dlg, button);
        }

        /// <summary>Clicks a button field of owner on the form's thread once it can take the click, without waiting (it may open a dialog).</summary>
        internal static void click(Control form, object owner, string button)
        {
            Button b = null;
            waitFor(() => (bool)form.Invoke(new Func<bool>(() => (b = (Button)field(owner, button)).CanSelect)));
            form.BeginInvoke(new MethodInvoker(b.PerformClick));
        }

        [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(string name);
        [DllImport("libX11.so.6")] private static extern int XCloseDisplay(IntPtr display);
        [DllImport("libXtst.so.6")] private static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, ulong delay);
        [DllImport("libXtst.so.6")] private static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool press, ulong delay);

        /// <summary>Left clicks (twice: a double click) at a point of the control (its middle when none is
        /// given) through the X server, as a user's mouse does: the click reaches whatever window is shown there.</summary>
        internal void mouseClick(Control c, Point? at = null, int clicks = 1)
        {
            Point p = ui(() => c.PointToScreen(at ?? new Point(c.Width / 2, c.Height / 2)));
            IntPtr display = XOpenDisplay(null);
            XTestFakeMotionEvent(display, -1, p.X, p.Y, 0);
            for (int i = 0; i < clicks; i++)
            {
                XTestFakeButtonEvent(display, 1, true, 0);
                XTestFakeButtonEvent(display, 1, false, 0);
            }
            XCloseDisplay(display);
        }

        [Fact]
        public void InterfaceDialogDisconnectsAndConnectsTheInterface()
        {
            start(TWO_SENSORS);
            int[] ch = waitForSensors(SENSOR_ID_CODE.QUSB_TEMP_1001, SENSOR_ID_CODE.QUSB_FORCE_SENSOR_1029);

            click(mForm, "btnMenu_Connect");
            var connected = dialog<SharpCommonFramework.InterfaceInfoForm>();
            waitFor(() => ui(() => ((Label)field(connected, "label_connectDeviceName")).Text) == "QuickUSB(QUSB)");
            click(connected, "button_disconnect");
            waitFor(() => ui(() => mForm.mState == AppState.Disconn && mForm.mSensorInfos == null));
            Assert.Null(tileText(ch[0]));

            click(mForm, "btnMenu_Connect");
            var dlg = dialog<SharpCommonFramework.InterfaceInfoForm>();
            var list = (ListBox)field(dlg, "qusbListBox");
            waitFor(() => ui(() => list.Items.Count > 0));
            dlg.Invoke(new MethodInvoker(() => list.SelectedIndex = 0));
            click(dlg, "button_connect");
            waitFor(() => ui(() => mForm.mState == AppState.Conn));
            ch = waitForSensors(SENSOR_ID_CODE.QUSB_TEMP_1001, SENSOR_ID_CODE.QUSB_FORCE_SENSOR_1029);
            waitFor(() => shows(tileText(ch[0]), TEMP_C) && shows(tileText(ch[1]), FORCE_N));
        }

        [Fact]
        public void ChartMenuAddsALineChartAndItsToolbarDeletesIt()
        {
            start(null);
            ui(() => { ((ToolStripMenuItem[])field(mForm, "mChartMenuItem"))[(int)MainForm.ChartMenuIdx.LineChart].PerformClick(); return 0; });
            var chart = charts().Values.Single();
            Assert.True(ui(() => chart.Visible));
            var thumbs = ui(() => ((ListBox)field(field(mForm, "centerPanel_Experiment"), "imageListView_thumb")).Items.Count);
            Assert.Equal(1, thumbs);

            click(chart.FindForm(), chart, "btn_dropChart");
            click(dialog<InputDialog>(), "button_ok");
            waitFor(() => charts().Count == 0);
            Assert.Empty(ui(() => mForm.mProject.mViewList));
        }

        [Fact]
        public void ChartScreenshotIsSavedAndAnalysisAddsItsResult()
        {
            measure();
            var chart = charts().Single();
            string shots = AppDirs.getInstance().MY_SCREENSHOTS.FullName;
            string[] before = Directory.GetFiles(shots);
            click(mForm, chart.Value, "btn_GraphCapture");
            waitFor(() => Directory.GetFiles(shots).Except(before).Any(f => Path.GetFileName(f).StartsWith(ui(() => mForm.mProject.getName()) + "_Chart_1")));
            foreach (string f in Directory.GetFiles(shots).Except(before)) File.Delete(f);

            int dataId = ui(() => mForm.mProject.getView(chart.Key).mTables[0].mYDatas[0].mId);
            int count = ui(() => mForm.mProject.mViewList[0].mTables[0].mYDatas.Count);
            var args = new ChartDataAnalyzeEventArgs(chart.Key, dataId, ANALYZE_TYPE.STATISTICS,
                ANALYZE_CONVERSION_TYPE.Inverse, null, "stat", "", 0, 1000);
            ui(() => mForm.GetType().GetMethod("ChartDataAnalyzeHandler", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(mForm, new object[] { chart.Value, args }));
            Assert.True(ui(() => mForm.mProject.mViewList[0].mTables.Sum(t => t.mYDatas.Count)) > count);
        }

        internal void fileMenu(MainForm.FileMenuIdx item)
        {
            mForm.BeginInvoke(new MethodInvoker(() => ((ToolStripMenuItem[])field(mForm, "mFileMenuItem"))[(int)item].PerformClick()));
        }

        /// <summary>Answers the open/save file dialog the main window shows with the path.</summary>
        internal void fileDialog(string path)
        {
            Form form = null;
            waitFor(() => (form = ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm" && f.Visible))) != null);
            form.BeginInvoke(new MethodInvoker(() =>
            {
                object fd = field(form, "owner");
                ((ComboBox)field(fd, "fileNameComboBox")).Text = path;
                ((Button)field(fd, "openSaveButton")).PerformClick();
            }));
        }

        [Fact]
        public void FileSaveNewOpenAndAddProject()
        {
            measure();
            string scp = Path.Combine(mDir, "lab.scp");
            fileMenu(MainForm.FileMenuIdx.SaveProject);
            fileDialog(scp);
            waitFor(() => File.Exists(scp) && !ui(() => mForm.mProject.mNeedToSave));
            Assert.Equal("lab", ui(() => mForm.mProject.getName()));

            fileMenu(MainForm.FileMenuIdx.NewProject);
            waitFor(() => ui(() => mForm.mProject.mViewList.Count == 0 && charts().Count == 0));

            fileMenu(MainForm.FileMenuIdx.OpenProject);
            fileDialog(scp);
            waitFor(() => ui(() => mForm.mProject.getName() == "lab" && charts().Count == 1));
            Assert.Contains(projectSeries(), v => v.Length >= 5 && v.All(x => FORCE_N.Contains(x)));

            fileMenu(MainForm.FileMenuIdx.NewProject);
            waitFor(() => charts().Count == 0);
            fileMenu(MainForm.FileMenuIdx.AddProject);
            fileDialog(scp);
            waitFor(() => charts().Count == 1);
            Assert.StartsWith("Untitled", ui(() => mForm.mProject.getName()));
        }

        [Fact]
        public void NewProjectAsksToSaveAChangedOneCancelKeepsItYesSavesFirst()
        {
            measure();
            fileMenu(MainForm.FileMenuIdx.NewProject);
            click(dialog<InputDialog>(), "button_cancel");
            waitFor(() => ui(() => !Application.OpenForms.OfType<InputDialog>().Any()));
            Assert.Single(charts());

            string scp = Path.Combine(mDir, "kept.scp");
            fileMenu(MainForm.FileMenuIdx.NewProject);
            click(dialog<InputDialog>(), "button_yes");
            fileDialog(scp);
            waitFor(() => File.Exists(scp) && ui(() => mForm.mProject.mViewList.Count == 0 && charts().Count == 0));
        }

        [Fact]
        public void FileSaveAsAndExportCsv()
        {
            measure();
            string scp = Path.Combine(mDir, "copy.scp");
            fileMenu(MainForm.FileMenuIdx.SaveProjectAs);
            fileDialog(scp);
            waitFor(() => File.Exists(scp) && !ui(() => mForm.mProject.mNeedToSave));

            fileMenu(MainForm.FileMenuIdx.ExportDataToCSV);
            fileDialog(Path.Combine(mDir, "data.csv"));
            string csv = Path.Combine(mDir, "data_1.csv");
            waitFor(() => File.Exists(csv) && new FileInfo(csv).Length > 0);
            string text = File.ReadAllText(csv);
            Assert.Contains("21.5", text);
            Assert.Contains("7.5", text);
        }

        [Fact]
        public void FileOpenReadsAnExcelWorkbook()
        {
            start(null);
            string xlsx = Path.Combine(mDir, "sheet.xlsx");
            object[][] rows =
            {
                new object[] { "Number", "Time(s)", "Temperature °C" },
                new object[] { 1, 0, 20.5 },
                new object[] { 2, 0.5, 21 },
            };
            using (var doc = SpreadsheetDocument.Create(xlsx, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                var book = doc.AddWorkbookPart();
                book.Workbook = new X.Workbook();
                var sheet = book.AddNewPart<WorksheetPart>();
                var data = new X.SheetData();
                foreach (object[] row in rows)
                    data.Append(new X.Row(row.Select(v => v is string t
                        ? new X.Cell { DataType = X.CellValues.InlineString, InlineString = new X.InlineString(new X.Text(t)) }
                        : new X.Cell { CellValue = new X.CellValue(Convert.ToDouble(v)) })));
                sheet.Worksheet = new X.Worksheet(data);
                book.Workbook.AppendChild(new X.Sheets(new X.Sheet { Id = book.GetIdOfPart(sheet), SheetId = 1, Name = "Data" }));
            }

            fileMenu(MainForm.FileMenuIdx.OpenProject);
            fileDialog(xlsx);
            waitFor(() => charts().Count == 1);
            Assert.Contains(projectSeries(), v => v.SequenceEqual(new[] { 20.5, 21 }));
        }

        [Fact]
        public void PreferencesStoreTheChosenLanguage()
        {
            var prefs = ProgramPreferences.getInstance();
            string language = prefs.language;
            try
            {
                start(null);
                fileMenu(MainForm.FileMenuIdx.ProgramPreferences);
                var dlg = dialog<ProgramPreferencesForm>();
                dlg.Invoke(new MethodInvoker(() => ((ComboBox)field(dlg, "comboBox_language")).SelectedIndex = 2));
                click(dlg, "button_apply");
                waitFor(() => prefs.language == "ko");
                // read once the program has written it (Mono refuses a file that is still open for writing)
                waitFor(() => { try { return File.ReadAllText(Path.Combine(AppDirs.getInstance().APP_DATA.FullName, "preferences.xml")).Contains(">ko<"); } catch (IOException) { return false; } });

                // the next start uses it
                mForm.BeginInvoke(new MethodInvoker(mForm.Close));
                Assert.True(ended());
                start(null);
                Assert.Equal(SupportLanguage.KOREAN, SupportLanguage.DefaultLanguage);

                // Chinese is the list's first item
                fileMenu(MainForm.FileMenuIdx.ProgramPreferences);
                dlg = dialog<ProgramPreferencesForm>();
                dlg.Invoke(new MethodInvoker(() => ((ComboBox)field(dlg, "comboBox_language")).SelectedIndex = 0));
                click(dlg, "button_apply");
                waitFor(() => !ui(() => dlg.Visible), 5000);   // saved before it closes
                Assert.Equal("zh", prefs.language);
            }
            finally
            {
                prefs.language = language;
                prefs.save();
            }
        }

        [Fact]
        public void HelpOpensTheInstalledManualInTheContentTab()
        {
            Directory.CreateDirectory(mManual);
            File.WriteAllText(Path.Combine(mManual, "main.html"), "<html><body>manual</body></html>");
            var list = new ContentDescriptorList { mList = new List<ContentDescriptor> { new ContentDescriptor {
                mId = 9001, mSize = 1, mLanguage = "eng", mTitle = "Manual", mFileName = "manual.zip", mMD5HashValue = "0",
                mTagsSubject = new List<string>(), mTagsGrade = new List<string>(), mSensors = new List<string>() } } };
            using (var w = new StreamWriter(Path.Combine(mManual, "..", "resource_files.xml")))
                new System.Xml.Serialization.XmlSerializer(typeof(ContentDescriptorList)).Serialize(w, list);
            start(null);

            fileMenu(MainForm.FileMenuIdx.Help);
            // the manual found is opened (no page engine here) and the content tab comes up
            waitFor(() => ui(() => ((RadioButton)field(mForm, "tabBtn_Content")).Checked));
        }

        /// <summary>Closes the main window (its close box) and answers the unsaved-work question with No.</summary>
        internal void exitWithoutSaving()
        {
            mForm.BeginInvoke(new MethodInvoker(mForm.Close));
            click(dialog<InputDialog>(), "button_no");
            Assert.True(ended());
        }

        [Fact]
        public void ExitAsksToSaveAndNoDropsTheAutosave()
        {
            TempProjectSaveManager.SAVE_INTERVAL_MS = 0;
            measure();
            string cache = Path.Combine(AppDirs.getInstance().APP_DATA__TEMP.FullName, TempProjectSaveManager.CACHE_FILE_NAME);
            waitFor(() => File.Exists(cache));

            exitWithoutSaving();
            Assert.False(File.Exists(cache));
        }

        [Fact]
        public void AnAutosaveLeftBehindIsOfferedAndRestoredAtStart()
        {
            TempProjectSaveManager.SAVE_INTERVAL_MS = 0;
            measure();
            string cache = Path.Combine(AppDirs.getInstance().APP_DATA__TEMP.FullName, TempProjectSaveManager.CACHE_FILE_NAME);
            waitFor(() => File.Exists(cache));
            string copy = Path.Combine(mDir, "left.scp");
            ui(() => { File.Copy(cache, copy); return 0; });   // on the UI thread, between two autosaves
            exitWithoutSaving();
            File.Copy(copy, cache);   // as if the program had ended without asking

            start(null, false);
            click(dialog<InputDialog>(), "button_ok");
            waitFor(() => charts().Count == 1);
            Assert.Equal("Recovered project", ui(() => mForm.mProject.getName()));
            waitFor(() => ui(() => mForm.mProject.mNeedToSave));   // set once the load that shows the charts returns
            Assert.Contains(projectSeries(), v => v.Length > 0 && v.All(x => FORCE_N.Contains(x)));
        }
    }
}
