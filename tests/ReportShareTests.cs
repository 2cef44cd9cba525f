using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using com.bridara.common;
using com.bridara.sc_file_bridge;
using com.bridara.scapp;
using com.bridara.scapp.common;
using com.bridara.scapp.model;
using com.bridara.scapp.uicommon;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using SharpCommonFramework;
using stubs.ReportShareServer;
using Xunit;
using ReportForm = ScReportShare.ReportForm;
using ShareForm = ScReportShare.MainForm;

namespace Tests
{
    /// <summary>
    /// The report share program (011) receiving reports that the main program's packets (010)
    /// carry, on the local network and through the share server stand-in; all on loopback.
    /// The Internet job needs the hosts line "127.0.0.1 fileserver.example upload-server.example",
    /// the content fetch "127.0.0.1 files.contentserver.example" (port 80).
    /// </summary>
    [Collection("WinForms")]
    public class ReportShareTests
    {
        private const int PORT = 8001;
        private string mInputText;   // what the watcher types into an input dialog
        private string mFilePath;    // what it picks in a file dialog
        private string[] mShareTo;   // what it enters in the share dialog: server id, client id

        public ReportShareTests()
        {
            // As ScReportShare.Program.Main does before it makes the form.
            ScReportShare.Program.APP_DIR = AppDirs.getInstance();
            com.bridara.scapp.Program.APP_DIR = ScReportShare.Program.APP_DIR;
            FontManager.init(new DirectoryInfo(Path.GetTempPath()), SupportLanguage.ENGLISH);
            UICommonSetting.init(SupportLanguage.ENGLISH);
            com.bridara.scapp.StringRes.Initialize(SupportLanguage.ENGLISH);
            typeof(ShareForm).Assembly.GetType("ScReportShare.StringRes")
                .GetMethod("init", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { SupportLanguage.ENGLISH });
        }

        // ---- packet rules ----

        [Fact]
        public void aPacketSplitAcrossReadsComesWhole()
        {
            byte[] bytes = new PacketUpload("1001", "Kim", Enumerable.Range(0, 20000).Select(i => (byte)i).ToArray()).getBytes();
            var buffer = new ByteCircularBuffer(8096, true);
            // A header cut short waits for the next read.
            buffer.pushBytes(bytes, 0, 3);
            Assert.Null(PacketBase.parsePacket(buffer, null, null));
            // A body longer than the buffer is read on from the connection.
            withConnection((sender, socket, stream) =>
            {
                buffer.pushBytes(bytes, 3, 4093);
                sender.Write(bytes, 4096, bytes.Length - 4096);
                var upload = Assert.IsType<PacketUpload>(PacketBase.parsePacket(buffer, socket, stream));
                Assert.Equal("1001", upload.ServerID);
                Assert.Equal("Kim", upload.ClientID);
                Assert.Equal(bytes.Skip(bytes.Length - 20000), upload.getRawFile());
                Assert.Equal(0, buffer.size());
            });
        }

        [Fact]
        public void twoPacketsInOneReadComeOneAfterTheOther_andAnUnknownTypeIsSkipped()
        {
            var buffer = new ByteCircularBuffer(8096, true);
            byte[] unknown = { 99, 2, 0, 0, 0, 7, 7 };
            byte[] read = new PacketSetID("1002").getBytes().Concat(unknown)
                .Concat(new PacketDownload("Lee", new byte[] { 1, 2, 3 }).getBytes()).ToArray();
            buffer.pushBytes(read, 0, read.Length);
            Assert.Equal("1002", Assert.IsType<PacketSetID>(PacketBase.parsePacket(buffer, null, null)).getID());
            var download = Assert.IsType<PacketDownload>(PacketBase.parsePacket(buffer, null, null));
            Assert.Equal("Lee", download.getNick());
            Assert.Equal(new byte[] { 1, 2, 3 }, download.getRawFile());
            Assert.Null(PacketBase.parsePacket(buffer, null, null));
            Assert.Equal(0, buffer.size());
        }

        // ---- jobs ----

        [Fact]
        public void localNetwork_receivesAReportSharedToItsAddress()
        {
            withShareForm(false, form =>
            {
                string address = null;
                Assert.True(waitFor(() => IPAddress.TryParse(address = field<Label>(form, "label_uid").Text, out _), 10000), "No address shown");
                share(form, address, "Kim", project(5, "hello"));
                Assert.True(waitFor(() => items(form).Length == 1, 10000), "Nothing listed");
                Assert.Equal("Kim", items(form)[0]);
                string file = field<List<string>>(form, "mSCPFilePath")[0];
                Assert.StartsWith(ScReportShare.Program.APP_DIR.APP_DATA__TEMP.FullName, file);
                Assert.Equal("hello", load(file).getReportParameter("K1").mValue);

                // Its content is missing and no content list came: Open asks, and yes opens nothing.
                Assert.True(waitFor(() => field<object>(form, "mRemoteListDownloadThread") == null, 10000));
                form.Invoke(new Action(() => field<ListBox>(form, "listBox_report").SelectedIndex = 0));
                form.EndInvoke(menu(form, "menuItemOpen_Click"));   // an exception of the handler comes out here
                Assert.Null(field<ReportForm>(form, "mSaveReporForm"));
            });
        }

        [Fact]
        public void internet_showsItsIdAndReceivesAReportSharedToIt()
        {
            var server = new ReportShareServer(Dns.GetHostAddresses("fileserver.example")[0], PORT);
            server.start();
            try
            {
                withShareForm(true, form =>
                {
                    string id = null;
                    Assert.True(waitFor(() => int.TryParse(id = field<Label>(form, "label_uid").Text, out _), 10000), "No id shown");
                    share(form, id, "Lee", project(5, "by server"));
                    Assert.True(waitFor(() => items(form).Length == 1, 10000), "Nothing listed");
                    Assert.Equal("Lee", items(form)[0]);
                    Assert.Equal("by server", load(field<List<string>>(form, "mSCPFilePath")[0]).getReportParameter("K1").mValue);
                });
            }
            finally
            {
                server.stop();
            }
        }

        [Fact]
        public void listMenu_opensFetchingTheContent_savesDeletes_andNewWindow()
        {
            int contentId = 900000 + new Random().Next(90000);
            var content = new ContentDescriptor { mId = contentId, mFileName = "c" + contentId + ".zip", mMD5HashValue = "x", mTitle = "t",
                mTagsSubject = new List<string>(), mTagsGrade = new List<string>(), mSensors = new List<string>() };
            var list = new ContentDescriptorList { mList = new List<ContentDescriptor> { content } };
            var files = new Dictionary<string, byte[]>();
            var xml = new MemoryStream();
            new XmlSerializer(typeof(ContentDescriptorList)).Serialize(xml, list);
            files["/sharp/Content/resource_files.xml"] = xml.ToArray();
            var zip = new MemoryStream();
            using (var zos = new ZipOutputStream(zip))
            {
                zos.PutNextEntry(new ZipEntry("report.htm"));
                byte[] page = Encoding.UTF8.GetBytes("<html><body>report</body></html>");
                zos.Write(page, 0, page.Length);
            }
            files["/sharp/Content/" + content.mFileName] = zip.ToArray();
            DirectoryInfo unpacked = new DirectoryInfo(Path.Combine(ScReportShare.Program.APP_DIR.APP_DATA__CONTENT.FullName, contentId.ToString()));
            string saved = Path.Combine(Path.GetTempPath(), "reportshare_" + contentId + ".scp");
            File.Delete(Path.Combine(ScReportShare.Program.APP_DIR.APP_DATA__TEMP.FullName, "resource_files.xml")); // as on a first run
            var http = serve("http://files.contentserver.example:80/", files);
            try
            {
                withShareForm(false, form =>
                {
                    Assert.True(waitFor(() => field<object>(form, "mRemoteListDownloadThread") == null, 10000), "Content list not fetched");
                    string address = field<Label>(form, "label_uid").Text;
                    share(form, address, "Kim", project(contentId, "opened"));
                    Assert.True(waitFor(() => items(form).Length == 1, 10000), "Nothing listed");
                    form.Invoke(new Action(() => field<ListBox>(form, "listBox_report").SelectedIndex = 0));

                    // Open: the content is missing, so it is asked for (yes), fetched, unpacked, shown.
                    menu(form, "menuItemOpen_Click");
                    Assert.True(waitFor(() => field<ReportForm>(form, "mSaveReporForm") != null, 15000), "No report window");
                    Assert.True(File.Exists(Path.Combine(unpacked.FullName, "report.htm")));
                    ReportForm first = field<ReportForm>(form, "mSaveReporForm");
                    Assert.Equal("opened", field<ScProject>(first, "mProject").getReportParameter("K1").mValue);
                    Assert.Equal("Kim", field<string>(first, "mClientID"));

                    // Opened again it reuses the window, unless a new window is chosen.
                    menu(form, "menuItemOpen_Click");
                    Assert.Same(first, field<ReportForm>(form, "mSaveReporForm"));
                    form.Invoke(new Action(() => field<CheckBox>(form, "checkBox_new_window").CheckState = CheckState.Checked));
                    menu(form, "menuItemOpen_Click");
                    Assert.True(waitFor(() => field<ReportForm>(form, "mSaveReporForm") != first, 5000), "No new window");

                    // Save elsewhere, over an older file as the dialog asked, then delete from the list.
                    File.WriteAllText(saved, "older");
                    mFilePath = saved;
                    menu(form, "menuItemSave_Click");
                    Assert.True(waitFor(() => new FileInfo(saved).Length > 5, 10000), "Not saved");
                    Assert.Equal("opened", load(saved).getReportParameter("K1").mValue);
                    menu(form, "menuItemDelete_Click");
                    Assert.True(waitFor(() => items(form).Length == 0, 5000));
                    Assert.Empty(field<List<string>>(form, "mSCPFilePath"));
                });
            }
            finally
            {
                http.Close();
                File.Delete(saved);
                ContentDescriptorList local = ContentDescriptorList.deserialize(new FileInfo(Path.Combine(ScReportShare.Program.APP_DIR.APP_DATA__CONTENT.FullName, "resource_files.xml")));
                if (local != null) local.remove(content);
                if (unpacked.Exists) unpacked.Delete(true);
                File.Delete(Path.Combine(ScReportShare.Program.APP_DIR.APP_DATA__CONTENT.FullName, content.mFileName));
            }
        }

        [Fact]
        public void reportForm_editsTextNumberAndImageThroughLinks_andSetsUpPrinting()
        {
            ScProject proj = project(5, "old");
            string image = Path.Combine(Path.GetTempPath(), "reportshare_image.png");
            new System.Drawing.Bitmap(4, 4).Save(image, System.Drawing.Imaging.ImageFormat.Png);
            const string PAGE_SETUP = @"Software\Microsoft\Internet Explorer\PageSetup";
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(PAGE_SETUP))
            {
                key.SetValue("header", "old header");
                key.SetValue("footer", "old footer");
            }
            // The image's file dialog opens in the capture folder; an empty one keeps Mono's dialog quick.
            DirectoryInfo captures = ScReportShare.Program.APP_DIR.MY_SCREENSHOTS;
            ScReportShare.Program.APP_DIR.MY_SCREENSHOTS = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "reportshare_captures"));
            run(() => { var f = new ReportForm(); f.open(proj, "Kim"); return f; }, form =>
            {
                MethodInfo clicked = typeof(ReportForm).GetMethod("webBrowser_SharpLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance);
                Func<string, string, string> edit = (type, input) =>
                {
                    mInputText = input;
                    mFilePath = input;
                    string url = SharpURL.makeSharpURL(new ReportAddEdit { edittype = type });
                    string key = SharpURL.parseString(url).mLinkHeader;
                    form.BeginInvoke(new Action(() => clicked.Invoke(form, new object[] { null, new SharpLinkClickedEventArgs(url) })));
                    return waitFor(() => proj.getReportParameter(key)?.mValue == input, 10000) ? proj.getReportParameter(key).mType.ToString() : null;
                };
                Assert.Equal("Text", edit(ReportAddEdit.report_type_text, "a text"));
                Assert.Equal("Number", edit(ReportAddEdit.report_type_number, "12.5"));
                Assert.Equal("Image", edit(ReportAddEdit.report_type_image, image));

                // Print: the page header carries the sender, and is put back afterwards.
                form.BeginInvoke(new Action(() => field<ImageButton>(form, "button_print").PerformClick()));
                Assert.True(waitFor(() => readHeader(PAGE_SETUP).StartsWith("Kim - "), 5000), "Header not set");
                // printed again before the first is put back: the user's header still comes back after both
                form.BeginInvoke(new Action(() => field<ImageButton>(form, "button_print").PerformClick()));
                var second = System.Diagnostics.Stopwatch.StartNew();
                Assert.True(waitFor(() => readHeader(PAGE_SETUP) == "old header", 10000), "Header not restored");
                Thread.Sleep(Math.Max(0, 6000 - (int)second.ElapsedMilliseconds));
                Assert.Equal("old header", readHeader(PAGE_SETUP));
            });
            ScReportShare.Program.APP_DIR.MY_SCREENSHOTS = captures;
        }

        // ---- helpers ----

        private static string readHeader(string path)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(path)) return (string)key.GetValue("header");
        }

        private static ScProject project(int contentId, string text)
        {
            var p = new ScProject("share");
            p.mContentID = contentId;
            p.mReportPath = contentId + "\\report.htm";
            p.setReportParameter(new ReportParameter("K1", ParameterType.TEXT, text));
            return p;
        }

        private static ScProject load(string file)
        {
            using (var fs = new FileStream(file, FileMode.Open)) return ScProject.LoadFile(fs, ScReportShare.Program.APP_DIR.APP_DATA__TEMP, false);
        }

        /// <summary>Shares the project from the main program's report tab (ReportPanel's share button).</summary>
        private void share(ShareForm form, string serverId, string clientId, ScProject project)
        {
            mShareTo = new[] { serverId, clientId };
            form.BeginInvoke(new Action(() =>
            {
                var main = (com.bridara.scapp.MainForm)FormatterServices.GetUninitializedObject(typeof(com.bridara.scapp.MainForm));
                GC.SuppressFinalize(main);
                main.mProject = project;
                var panel = new ReportPanel { mMainForm = main };
                typeof(ReportPanel).GetMethod("button_share_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, new object[] { null, EventArgs.Empty });
            }));
        }

        private static string[] items(ShareForm form)
        {
            return (string[])form.Invoke(new Func<string[]>(() => field<ListBox>(form, "listBox_report").Items.Cast<string>().ToArray()));
        }

        private static IAsyncResult menu(ShareForm form, string handler)
        {
            MethodInfo m = typeof(ShareForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
            IAsyncResult clicked = form.BeginInvoke(new Action(() => m.Invoke(form, new object[] { null, EventArgs.Empty })));
            form.Invoke(new Action(() => { })); // after the handler, or inside the dialog it opened
            return clicked;
        }

        private void withShareForm(bool internet, Action<ShareForm> body)
        {
            // The content list download it starts ends before the next test's.
            run(() => new ShareForm(), f => { body((ShareForm)f); waitFor(() => field<object>(f, "mRemoteListDownloadThread") == null, 10000); }, open =>
            {
                if (open is ScReportShare.ConnTypeSelectDialog)
                {
                    field<RadioButton>(open, internet ? "radio_internet" : "radio_lan").Checked = true;
                    open.DialogResult = DialogResult.OK;
                    return true;
                }
                return false;
            });
        }

        /// <summary>
        /// Runs a form on its own UI thread while body works on it from the test thread; a watcher
        /// answers the dialogs it shows (input text, file choice, yes). Bounded waits throughout.
        /// </summary>
        private void run(Func<Form> make, Action<Form> body, Func<Form, bool> answer = null)
        {
            Form form = null;
            Exception error = null;
            FieldInfo postTo = null;
            object postedBefore = null;
            var shown = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                try
                {
                    form = make();
                    var watcher = new System.Windows.Forms.Timer { Interval = 200 };
                    watcher.Tick += (s, e) =>
                    {
                        foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form && !f.InvokeRequired && f.Visible && !(f is ReportForm)).ToList())
                        {
                            if (answer != null && answer(open)) continue;
                            if (open is ReportShareInputDialog)
                            {
                                field<TextBox>(open, "text_server").Text = mShareTo[0];
                                field<TextBox>(open, "text_client").Text = mShareTo[1];
                                open.DialogResult = DialogResult.OK;
                            }
                            else if (open is InputDialog)
                            {
                                field<TextBox>(open, "textBox_input").Text = mInputText;
                                open.DialogResult = DialogResult.OK;
                            }
                            else if (open.GetType().Name == "DialogForm")
                            {
                                object dialog = field<object>(open, "owner");
                                ComboBox name = field<ComboBox>(dialog, "fileNameComboBox");
                                if (name.Text == mFilePath) continue;   // picked: its overwrite question is open
                                name.Text = mFilePath;
                                // after this tick, so that a later one answers the overwrite question
                                open.BeginInvoke(new Action(field<Button>(dialog, "openSaveButton").PerformClick));
                            }
                            else if (open.AcceptButton is Button accept)
                            {
                                accept.PerformClick();   // a message box's first button: yes, or OK to overwrite
                            }
                            else
                            {
                                open.DialogResult = DialogResult.Yes;
                            }
                        }
                    };
                    watcher.Start();
                    form.Shown += (s, e) =>
                    {
                        // Mono posts every Windows Forms SynchronizationContext (WebClient's
                        // completion) to one control, on the process's first UI thread, which an
                        // earlier test may have ended: point it at this form while it runs.
                        postTo = typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static);
                        postedBefore = postTo?.GetValue(null);
                        postTo?.SetValue(null, form);
                        shown.Set();
                    };
                    Application.Run(form);
                    watcher.Dispose();
                }
                catch (Exception e)
                {
                    error = e;
                }
                shown.Set();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            Assert.True(shown.WaitOne(20000), "The form did not show");
            try
            {
                if (error == null) body(form);
            }
            finally
            {
                if (form != null && !form.IsDisposed) form.BeginInvoke(new Action(() =>
                {
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form && !f.InvokeRequired).ToList()) open.Close();
                    form.Close();
                }));
                bool closed = thread.Join(10000);
                postTo?.SetValue(null, postedBefore);
                Assert.True(closed, "The form did not close");
            }
            if (error != null) throw new Exception("The form failed", error);
        }

        private static void withConnection(Action<NetworkStream, Socket, NetworkStream> body)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            using (var sender = new TcpClient())
            {
                sender.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
                using (TcpClient receiver = listener.AcceptTcpClient())
                {
                    receiver.ReceiveTimeout = 10000;
                    body(sender.GetStream(), receiver.Client, receiver.GetStream());
                }
            }
            listener.Stop();
        }

        /// <summary>A content server on the named host: serves the given paths.</summary>
        private static HttpListener serve(string prefix, Dictionary<string, byte[]> files)
        {
            var http = new HttpListener();
            http.Prefixes.Add(prefix);
            http.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context;
                    try { context = http.GetContext(); } catch (Exception) { return; }
                    byte[] body;
                    if (files.TryGetValue(context.Request.Url.AbsolutePath, out body))
                    {
                        context.Response.ContentLength64 = body.Length;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    }
                    else context.Response.StatusCode = 404;
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return http;
        }

        private static T field<T>(object owner, string name)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (f != null) return (T)f.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        private static bool waitFor(Func<bool> condition, int timeoutMs)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                if (DateTime.Now > end) return false;
                Thread.Sleep(100);
            }
            return true;
        }
    }
}
