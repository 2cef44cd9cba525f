using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using com.bridara.scapp;
using com.bridara.scapp.common;
using com.bridara.scapp.model;
using com.bridara.scsdk;
using com.bridara.common;
using com.bridara.scapp.uicommon;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;
using AppProgram = com.bridara.scapp.Program;

namespace Tests
{
    // The content test swaps the process-wide web proxy, so this class runs apart from others.
    [CollectionDefinition("MainDialogs", DisableParallelization = true)]
    public class MainDialogsCollection { }

    // The main program's dialogs (010): measurement setting, chart data add, inner sensor choice
    // and the content list with its download from a content server on loopback.
    [Collection("MainDialogs")]
    public class MainDialogsTests
    {
        // As Program.Main does before any window.
        static MainDialogsTests()
        {
            StringRes.Initialize(SupportLanguage.ENGLISH);
        }

        private static T find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        private static bool waitFor(Func<bool> condition, int timeoutMs)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > timeoutMs) return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        [Fact]
        public void MeasureSetting_ReturnsChosenIntervalAndDuration_CancelKeepsOld_UsbCapsRate()
        {
            MeasureSetting old = new MeasureSetting();
            using (MeasureSettingForm form = new MeasureSettingForm(old, null, 1000))
            {
                form.Show();
                find<ComboBox>(form, "combo_intervalUnit").SelectedIndex = 1;   // seconds
                find<NumericUpDown>(form, "numeric_interval").Value = 0.5m;
                find<NumericUpDown>(form, "numeric_time").Value = 2;
                find<ComboBox>(form, "combo_timeUnit").SelectedIndex = (int)EXPERIMENT_TIME_UNIT.Minute;
                find<Button>(form, "button_ok").PerformClick();

                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(2.0, form.mSetting.Sampling.getHz());
                Assert.Equal(120.0, form.mSetting.TimeSetting.getTotalTimeInSec());
                Assert.Equal(MEASURE_EVENT_TYPE.BASEMEASURE, form.mSetting.MeasureType);
            }

            // MainForm copies mSetting back whatever the result: a cancel must hand back the old values.
            using (MeasureSettingForm form = new MeasureSettingForm(old, null, 1000))
            {
                form.Show();
                find<RadioButton>(form, "radio_manual").Checked = true;
                find<NumericUpDown>(form, "numeric_time").Value = 7;
                find<Button>(form, "button_cancel").PerformClick();
                Assert.Equal(MEASURE_EVENT_TYPE.BASEMEASURE, form.mSetting.MeasureType);
                Assert.Equal(old.TimeSetting.getTotalTimeInSec(), form.mSetting.TimeSetting.getTotalTimeInSec());
            }

            // Event mode with a typed input, and a USB interface (base 100) caps the rate.
            using (MeasureSettingForm form = new MeasureSettingForm(old, null, 100))
            {
                form.Show();
                find<ComboBox>(form, "combo_intervalUnit").SelectedIndex = 0;   // Hz
                find<NumericUpDown>(form, "numeric_interval").Value = 500;
                find<RadioButton>(form, "radio_manual").Checked = true;
                find<ComboBox>(form, "combo_eventOption").SelectedIndex = 2;
                find<TextBox>(form, "text_xTitle").Text = "Sample";
                find<Button>(form, "button_ok").PerformClick();

                Assert.Equal(100.0, form.mSetting.Sampling.getHz());
                Assert.Equal(MEASURE_EVENT_TYPE.BASIC_EVENT, form.mSetting.MeasureType);
                Assert.Equal(MEASURE_TOUCH_EVENT_OPTION.CACHE_H, form.mSetting.TouchEvent_Option);
                Assert.Equal("Sample", form.mSetting.TouchEvent_Title);
            }
        }

        [Fact]
        public void ChartYDataAdd_AddsTheChosenSeries()
        {
            ScProject project = new ScProject("MainDialogsTest");
            ExperimentView src = project.createEmptyView(ChartType.Line);
            SeriesData xs = new SeriesData(new ScUnitInfo("unit_s", "s", "time"), 2, "Time", false, 0);
            SeriesData ys = new SeriesData(new ScUnitInfo("unit_c", "C", "temperature"), 2, "Temperature", false, 0);
            for (int i = 0; i < 3; i++) { xs.push_back(i); ys.push_back(20 + i); }
            ChartData x = new ChartData(xs, Color.Black, null);
            src.addData(x, new ChartData(ys, Color.Red, x));
            ExperimentView dst = project.createEmptyView(ChartType.Line);

            using (ChartYDataAddForm form = new ChartYDataAddForm(src, dst))
            {
                form.Show();
                CheckedListBox list = find<CheckedListBox>(form, "list_data");
                list.SetItemChecked(list.Items.IndexOf("Temperature"), true);
                find<Button>(form, "button_apply").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);

                // As MainForm's chart drop handler does with the result.
                foreach (int id in form.SelectedItems) project.AddDataToView(src.mId, id, dst.mId);
            }
            Assert.Equal(new int[] { ys.mId }, dst.getAllDataIds());
        }

        [Fact]
        public void InnerSensorSelect_FlagHasOneBitPerChosenSensor()
        {
            using (SensorBoxInnerSensorSelectForm form = new SensorBoxInnerSensorSelectForm())
            {
                form.Show();
                CheckedListBox list = find<CheckedListBox>(form, "list_sensor");
                list.SetItemChecked(0, true);
                list.SetItemChecked(2, true);
                Assert.Equal(new object[] { 5 }, form.SensorSelectFlag);
            }
        }

        [Fact]
        public void ContentList_ListsServerItems_DownloadsUnpacksAndOpens()
        {
            string root = Path.Combine(Path.GetTempPath(), "MainDialogsTests_" + Guid.NewGuid().ToString("N"));
            string served = Path.Combine(root, "served");
            DirectoryInfo contentDir = Directory.CreateDirectory(Path.Combine(root, "Content"));
            Directory.CreateDirectory(Path.Combine(served, "sharp", "Content"));

            // The server's list and the content zip, at the paths the program asks for.
            ContentDescriptor item = new ContentDescriptor() { mId = 7, mTitle = "Pendulum", mLanguage = "eng", mFileName = "c7.zip", mMD5HashValue = "h7", mSensors = new List<string>() { "temperature" } };
            ContentDescriptorList remote = new ContentDescriptorList() { mList = new List<ContentDescriptor>() { item } };
            using (StreamWriter w = new StreamWriter(Path.Combine(served, "sharp", AppProgram.CONTENT_DOWNLOAD_LIST)))
                new XmlSerializer(typeof(ContentDescriptorList)).Serialize(w, remote);
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(Path.Combine(served, "sharp", "Content", "c7.zip"))))
            {
                zip.PutNextEntry(new ZipEntry("main.html"));
                byte[] html = System.Text.Encoding.UTF8.GetBytes("<html>pendulum</html>");
                zip.Write(html, 0, html.Length);
            }

            FontManager.init(contentDir, SupportLanguage.ENGLISH);
            AppDirs dirs = (AppDirs)FormatterServices.GetUninitializedObject(typeof(AppDirs));
            dirs.APP_DATA__CONTENT = contentDir;
            AppDirs oldDirs = AppProgram.APP_DIR;
            AppProgram.APP_DIR = dirs;
            ContentDescriptorList local = new ContentDescriptorList() { mList = new List<ContentDescriptor>(), mFile = new FileInfo(Path.Combine(contentDir.FullName, "resource_files.xml")) };
            local.onDeserialized();

            // The program names its content hosts; a proxy on loopback answers for them.
            IWebProxy oldProxy = WebRequest.DefaultWebProxy;
            SynchronizationContext oldContext = SynchronizationContext.Current;
            using (LoopbackFileServer server = new LoopbackFileServer(served))
            {
                WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", server.Port) { BypassProxyOnLocal = true };
                try
                {
                    using (ContentListViewForm form = new ContentListViewForm(local))
                    {
                        // Mono's WinForms context posts to the thread that first used it, which
                        // under xunit may be another test's thread: download events are let come
                        // on pool threads here instead (the form hands them to its own thread).
                        form.HandleCreated += (s, e) => SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
                        form.Show();
                        FlowLayoutPanel list = find<FlowLayoutPanel>(form, "panel_list");
                        Assert.True(waitFor(() => 1 == list.Controls.Count, 10000), "list not loaded");
                        ContentItemControl row = (ContentItemControl)list.Controls[0];
                        Assert.Equal(ContentActionType.Download, row.getType());

                        find<Button>(form, "button_download").PerformClick();
                        FileInfo page = new FileInfo(Path.Combine(item.getUnpackDirectory(ContentDescriptor.Type.Content).FullName, "main.html"));
                        Assert.True(waitFor(() => { page.Refresh(); return page.Exists && ContentActionType.Open == row.getType(); }, 10000), "content not unpacked");
                        Assert.NotNull(local.get(7));
                        Assert.True(File.Exists(local.mFile.FullName));

                        find<Button>(form, "button_download").PerformClick();   // now "Open"
                        Assert.Equal(7, form.mOpenContentId);
                        Assert.Equal(DialogResult.OK, form.DialogResult);
                    }
                }
                finally
                {
                    WebRequest.DefaultWebProxy = oldProxy;
                    SynchronizationContext.SetSynchronizationContext(oldContext);
                    AppProgram.APP_DIR = oldDirs;
                }
            }
            try { Directory.Delete(root, true); } catch (IOException) { }
        }

        // Answers plain HTTP GETs (also proxy-style absolute URLs) with the files of one folder.
        private class LoopbackFileServer : IDisposable
        {
            private readonly TcpListener mListener = new TcpListener(IPAddress.Loopback, 0);
            private readonly string mFolder;

            public int Port { get { return ((IPEndPoint)mListener.LocalEndpoint).Port; } }

            public LoopbackFileServer(string folder)
            {
                mFolder = folder;
                mListener.Start();
                new Thread(serve) { IsBackground = true }.Start();
            }

            private void serve()
            {
                while (true)
                {
                    TcpClient client;
                    try { client = mListener.AcceptTcpClient(); } catch (Exception) { return; }
                    using (client)
                    using (NetworkStream stream = client.GetStream())
                    {
                        StreamReader reader = new StreamReader(stream);
                        string[] request = (reader.ReadLine() ?? "").Split(' ');
                        while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                        string target = 1 < request.Length ? request[1] : "/";
                        string path = target.StartsWith("http") ? new Uri(target).AbsolutePath : target;
                        string file = Path.Combine(mFolder, path.TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
                        byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
                        string head = (File.Exists(file) ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
                        byte[] headBytes = System.Text.Encoding.ASCII.GetBytes(head);
                        stream.Write(headBytes, 0, headBytes.Length);
                        stream.Write(body, 0, body.Length);
                    }
                }
            }

            public void Dispose()
            {
                mListener.Stop();
            }
        }
    }
}
