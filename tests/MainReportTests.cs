using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using com.bridara.common;
using com.bridara.scapp;
using com.bridara.scapp.common;
using com.bridara.scapp.model;
using com.bridara.scapp.uicommon;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using SharpCommonFramework;
using Xunit;
using ShareForm = ScReportShare.MainForm;
using static Tests.MainProgramTests;

namespace Tests
{
    /// <summary>
    /// The main window's content tab (list, download from the content server on loopback, unpack,
    /// open) and report tab (template, link edits, print set-up, share to 011's receiver).
    /// No page engine under Mono: links are clicked through the page's script interface.
    /// </summary>
    [Collection("SMBLSDK")]
    public class MainReportTests : IDisposable
    {
        private const string PAGE_SETUP = @"Software\Microsoft\Internet Explorer\PageSetup";
        private readonly MainProgramTests m = new MainProgramTests();
        private readonly string mManual = Path.Combine(AppDirs.getInstance().APP_DATA__MANUAL.FullName, "9002_1");

        public void Dispose()
        {
            m.Dispose();
            if (!Directory.Exists(mManual)) return;
            Directory.Delete(mManual, true);
            File.Delete(Path.Combine(mManual, "..", "resource_files.xml"));
        }

        private void tab(string name)
        {
            m.ui(() => { ((RadioButton)field(m.mForm, name)).PerformClick(); return 0; });
        }

        private static void answer(InputDialog dlg, string text)
        {
            dlg.Invoke(new MethodInvoker(() => ((TextBox)field(dlg, "textBox_input")).Text = text));
            click(dlg, "button_ok");
        }

        [Fact]
        public void ContentTabListsDownloadsUnpacksAndOpensAnItem()
        {
            int id = 800000 + new Random().Next(90000);
            var item = new ContentDescriptor { mId = id, mTitle = "Pendulum", mLanguage = "eng", mFileName = "c" + id + ".zip", mMD5HashValue = "h",
                mTagsSubject = new List<string>(), mTagsGrade = new List<string>(), mSensors = new List<string>() };
            string sharp = Directory.CreateDirectory(Path.Combine(m.mDir, "sharp", "Content")).Parent.FullName;
            using (var w = new StreamWriter(Path.Combine(sharp, com.bridara.scapp.Program.CONTENT_DOWNLOAD_LIST)))
                new XmlSerializer(typeof(ContentDescriptorList)).Serialize(w, new ContentDescriptorList { mList = new List<ContentDescriptor> { item } });
            using (var zip = new ZipOutputStream(File.Create(Path.Combine(sharp, "Content", item.mFileName))))
                foreach (string name in new[] { "main.html", "sharpreport.htm" })
                {
                    zip.PutNextEntry(new ZipEntry(name));
                    zip.Write(Encoding.UTF8.GetBytes(name), 0, name.Length);
                }
            var server = new stubs.FileServer.FileServer(80, m.mDir, "downloads.example", "files.contentserver.example");
            server.start();
            // Mono posts download events to the first UI thread of the process: point it at this window.
            FieldInfo post = typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static);
            object posted = post?.GetValue(null);
            try
            {
                m.start(null);
                post?.SetValue(null, m.mForm);
                tab("tabBtn_Content");
                var panel = (ContentViewPanel)field(m.mForm, "centerPanel_ContentView");
                click(m.mForm, panel, "btnMenu_Home");
                var dlg = m.dialog<ContentListViewForm>();
                var list = (FlowLayoutPanel)field(dlg, "panel_list");
                ContentItemControl row = null;
                waitFor(() => (row = m.ui(() => list.Controls.OfType<ContentItemControl>().FirstOrDefault(r => r.getContentID() == id))) != null);
                Assert.Equal(ContentActionType.Download, row.getType());

                click(dlg, row, "button_download");
                string page = Path.Combine(item.getUnpackDirectory(ContentDescriptor.Type.Content).FullName, "main.html");
                waitFor(() => File.Exists(page) && m.ui(() => row.getType()) == ContentActionType.Open);
                click(dlg, row, "button_download");   // Open
                waitFor(() => m.ui(() => m.mForm.mProject.mContentID) == id);
                Assert.True(m.ui(() => m.mForm.mProject.mNeedToSave));
                Assert.Contains(m.logSinceStart(), l => l.EndsWith("Open Html : " + item.getUnpackDirectory(ContentDescriptor.Type.Content).FullName + "\\main.html"));

                click(m.mForm, panel, "btnMenu_Print");   // no print preview under Mono
                Assert.True(m.ui(() => m.mForm.Visible));

                // The page's report link (no engine here to follow it): opened in the report tab.
                var go = new WebBrowserNavigatingEventArgs(new Uri(Path.Combine(Path.GetDirectoryName(page), "sharpreport.htm")), "");
                m.ui(() => typeof(WebBrowser).GetMethod("OnNavigating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(field(panel, "webBrowser"), new object[] { go }));
                Assert.True(go.Cancel);
                Assert.True(m.ui(() => ((RadioButton)field(m.mForm, "tabBtn_Report")).Checked));
                Assert.True(File.Exists(Path.Combine(AppDirs.getInstance().APP_DATA__CONTENT.FullName, m.ui(() => m.mForm.mProject.mReportPath))));
            }
            finally
            {
                post?.SetValue(null, posted);
                server.stop();
                ContentDescriptorList.deserialize(ContentDescriptor.getListFile(ContentDescriptor.Type.Content))?.remove(item);
                DirectoryInfo dir = item.getUnpackDirectory(ContentDescriptor.Type.Content);
                if (dir.Exists) dir.Delete(true);
            }
        }

        /// <summary>Installs a manual holding the report template, as Program.Main finds it.</summary>
        private void installManual(string language = "eng")
        {
            Directory.CreateDirectory(Path.Combine(mManual, "report_template"));
            File.WriteAllText(Path.Combine(mManual, "report_template", "reportsimple.htm"), "<html><body>report</body></html>");
            var list = new ContentDescriptorList { mList = new List<ContentDescriptor> { new ContentDescriptor {
                mId = 9002, mSize = 1, mLanguage = language, mTitle = "Manual", mFileName = "manual.zip", mMD5HashValue = "0",
                mTagsSubject = new List<string>(), mTagsGrade = new List<string>(), mSensors = new List<string>() } } };
            // written as the program writes it, so a list it loaded before is replaced too
            list.mFile = new FileInfo(Path.Combine(AppDirs.getInstance().APP_DATA__MANUAL.FullName, "resource_files.xml"));
            ContentDescriptorList.serialize(list);
        }

        [Fact]
        public void WithoutAnInstalledManualTheTemplateButtonsOpenNothing()
        {
            installManual("kor");   // listed for another language only: the program still starts
            m.start(null);
            tab("tabBtn_Report");
            var panel = field(m.mForm, "centerPanel_ReportView");
            // clicked inside Invoke, so an exception of the handler reaches the test
            Assert.Null(m.ui(() =>
            {
                ((Button)field(panel, "button_openTemplate")).PerformClick();
                ((Button)field(panel, "button_openTourReport")).PerformClick();
                return m.mForm.mProject.mReportPath;
            }));
        }

        private ReportPanel openTemplate()
        {
            tab("tabBtn_Report");
            var panel = (ReportPanel)field(m.mForm, "centerPanel_ReportView");
            click(m.mForm, panel, "button_openTemplate");
            waitFor(() => m.ui(() => m.mForm.mProject.mReportPath ?? "").EndsWith("reportsimple.htm"));
            string path = m.ui(() => m.mForm.mProject.mReportPath);
            Assert.True(File.Exists(Path.Combine(AppDirs.getInstance().APP_DATA__CONTENT.FullName, path)));
            return panel;
        }

        [Fact]
        public void ReportTabEditsTextNumberAndChartImageAndSharesThemTo011()
        {
            installManual();
            m.measure();
            var panel = openTemplate();
            var page = (KDWebBrowser.ScriptInterface)m.ui(() => ((KDWebBrowser)field(panel, "webBrowser")).ObjectForScripting);
            Func<string, ReportParameter> edit = type =>
            {
                // A link of the template, as its script hands it on when clicked.
                string url = SharpURL.LINK_PREFIX + "2026010100000" + type.Length + new ReportAddEdit { edittype = type, image_width = 200, image_height = 150 };
                m.mForm.BeginInvoke(new MethodInvoker(() => page.hostEvent_sharpLinkClick(url)));
                if (type == ReportAddEdit.report_type_image)
                {
                    var select = m.dialog<ChartSelectForm>();
                    select.Invoke(new MethodInvoker(() => ((ListBox)field(select, "imageListBox")).SelectedIndex = 0));
                    click(select, "button_apply");
                }
                else answer(m.dialog<InputDialog>(), type == ReportAddEdit.report_type_text ? "a text" : "12.5");
                string key = url.Substring(0, SharpURL.LINK_HEADER_LENGTH);
                waitFor(() => m.ui(() => m.mForm.mProject.getReportParameter(key)) != null);
                return m.ui(() => m.mForm.mProject.getReportParameter(key));
            };
            Assert.Equal("a text", edit(ReportAddEdit.report_type_text).mValue);
            Assert.Equal(ParameterType.Number, edit(ReportAddEdit.report_type_number).mType);
            string image = edit(ReportAddEdit.report_type_image).mValue;
            Assert.True(new FileInfo(image).Length > 0);

            // 011's receiver on the local network, as its program starts it.
            ScReportShare.Program.APP_DIR = AppDirs.getInstance();
            typeof(ShareForm).Assembly.GetType("ScReportShare.StringRes").GetMethod("init", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { SupportLanguage.ENGLISH });
            ShareForm share = null;
            var thread = new Thread(() => Application.Run(share = new ShareForm())) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            try
            {
                var conn = m.dialog<ScReportShare.ConnTypeSelectDialog>();
                conn.Invoke(new MethodInvoker(() => { ((RadioButton)field(conn, "radio_lan")).Checked = true; conn.DialogResult = DialogResult.OK; }));
                string address = null;
                waitFor(() => IPAddress.TryParse(address = (string)share.Invoke(new Func<string>(() => ((Label)field(share, "label_uid")).Text)), out _));

                m.ui(() => ((Button)field(panel, "button_share")).Enabled = true);   // as the loaded page does
                click(m.mForm, panel, "button_share");
                var to = m.dialog<ReportShareInputDialog>();
                to.BeginInvoke(new MethodInvoker(() =>
                {
                    ((TextBox)field(to, "text_server")).Text = address;
                    ((TextBox)field(to, "text_client")).Text = "Kim";
                    ((Button)to.AcceptButton).PerformClick();
                }));
                var files = (List<string>)field(share, "mSCPFilePath");
                waitFor(() => files.Count == 1);
                Assert.DoesNotContain((byte)0, File.ReadAllBytes(files[0]));   // the project alone, not the stream's spare buffer
                ScProject got;
                using (var fs = new FileStream(files[0], FileMode.Open)) got = ScProject.LoadFile(fs, AppDirs.getInstance().APP_DATA__TEMP, false);
                Assert.Equal(m.ui(() => m.mForm.mProject.mReportPath), got.mReportPath);
                Assert.Contains(got.ReportParameters, p => p.mValue == "a text");
                Assert.Contains(got.ReportParameters, p => p.mValue == "12.5");
                string copy = got.ReportParameters.Single(p => p.mType == ParameterType.Image).mValue;   // unpacked from the packet
                Assert.Equal(new FileInfo(image).Length, new FileInfo(copy).Length);
                File.Delete(copy);
                File.Delete(files[0]);
            }
            finally
            {
                share?.BeginInvoke(new MethodInvoker(share.Close));
                thread.Join(10000);
                File.Delete(image);
            }
        }

        [Fact]
        public void ReportTabPrintSetsThePageHeaderAndPutsItBack()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(PAGE_SETUP))
            {
                key.SetValue("header", "old header");
                key.SetValue("footer", "old footer");
            }
            Func<string, string> read = name => { using (RegistryKey key = Registry.CurrentUser.OpenSubKey(PAGE_SETUP)) return (string)key.GetValue(name); };
            installManual();
            m.start(null);
            var panel = openTemplate();

            click(m.mForm, panel, "button_print");
            answer(m.dialog<InputDialog>(), "Lab 1");
            waitFor(() => read("header") == "Lab 1" + com.bridara.scapp.StringRes.GetString(1993403311), 5000);
            Assert.Equal(com.bridara.scapp.StringRes.GetString(1398624113), read("footer"));
            // printed again before the first is put back: the user's header still comes back after both
            click(m.mForm, panel, "button_print");
            answer(m.dialog<InputDialog>(), "Lab 2");
            var second = System.Diagnostics.Stopwatch.StartNew();
            waitFor(() => read("header") == "Lab 2" + com.bridara.scapp.StringRes.GetString(1993403311), 5000);
            waitFor(() => read("header") == "old header" && read("footer") == "old footer", 10000);
            Thread.Sleep(Math.Max(0, 6000 - (int)second.ElapsedMilliseconds));
            Assert.Equal("old header", read("header"));

            // A new project blanks the report; the same template opens in it again.
            m.fileMenu(MainForm.FileMenuIdx.NewProject);
            click(m.dialog<InputDialog>(), "button_no");
            waitFor(() => m.ui(() => m.mForm.mProject.mReportPath) == null);
            openTemplate();
        }
    }
}
