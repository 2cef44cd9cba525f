using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using com.bridara.common;
using com.bridara.scapp.uicommon;
using com.bridara.scapp.updater;
using stubs.FileServer;
using Xunit;
using static Tests.BugReportUpdaterRunner;

namespace Tests
{
    /// <summary>The updater against the update server stand-in (stubs/FileServer) on loopback.</summary>
    [Collection("WinForms")]
    public class UpdaterTests : IDisposable
    {
        private readonly string mFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "updater_" + Guid.NewGuid().ToString("N"))).FullName;
        private readonly string mPrefix = Guid.NewGuid().ToString("N");
        private readonly FileServer mServer;
        private readonly string mInfoUrl;

        public UpdaterTests()
        {
            // As Program.Main does before it makes the form.
            typeof(UpdaterForm).Assembly.GetType("com.bridara.scapp.updater.StringRes")
                .GetMethod("init", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { SupportLanguage.ENGLISH });
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            mServer = new FileServer(port, mFolder);
            mServer.start();
            mInfoUrl = "http://127.0.0.1:" + port + "/update/info.txt";
            Directory.CreateDirectory(Path.Combine(mFolder, "update"));
        }

        public void Dispose()
        {
            mServer.stop();
            foreach (string file in Directory.GetFiles(Path.GetTempPath(), mPrefix + "*")) File.Delete(file);
            Directory.Delete(mFolder, true);
        }

        [Fact]
        public void DownloadsTheUpdateFromBesideTheInfoAndStartsIt()
        {
            // The update: a small program that leaves a file behind when it runs.
            string ran = Path.Combine(mFolder, "ran.txt");
            CompilerResults built = CodeDomProvider.CreateProvider("CSharp").CompileAssemblyFromSource(
                new CompilerParameters { GenerateExecutable = true, OutputAssembly = Path.Combine(mFolder, "update", mPrefix + "Setup.exe") },
                "class Setup { static void Main() { System.IO.File.WriteAllText(@\"" + ran + "\", \"ran\"); } }");
            Assert.Empty(built.Errors);

            // A main program that other tests run meanwhile is only waited for.
            Assert.All(run(() => new UpdaterForm(mInfoUrl, mPrefix + "Setup.exe"), null), message => Assert.StartsWith("Science# is running|", message));
            Assert.True(waitFor(() => File.Exists(ran), 20000), "The downloaded update did not run");
        }

        [Fact]
        public void FailedAndCancelledDownloadsAreReported()
        {
            Assert.Equal(new[] { "Download failed|The update could not be downloaded. Please check the network connection and try again later." },
                run(() => new UpdaterForm(mInfoUrl, mPrefix + "missing.exe"), null));

            // Large enough to be still downloading when Cancel is pressed.
            using (FileStream big = File.Create(Path.Combine(mFolder, "update", mPrefix + "big.exe"))) big.SetLength(4L << 30);
            Assert.Equal(new[] { "Download cancelled|The update download was cancelled." },
                run(() => new UpdaterForm(mInfoUrl, mPrefix + "big.exe"), form => field<Button>(form, "mBtn_Cancel").PerformClick()));
        }
    }

    /// <summary>The main program's update check against the update-info server on this machine.</summary>
    [Collection("SMBLSDK")]
    public class MainUpdateCheckTests : IDisposable
    {
        private readonly MainProgramTests m = new MainProgramTests();

        public void Dispose()
        {
            m.Dispose();
        }

        [Fact]
        public void AnOfferedUpdateClosesTheMainProgramAndStartsTheUpdaterWhichDownloadsIt()
        {
            string name = Guid.NewGuid().ToString("N") + "Setup.exe", served = Directory.CreateDirectory(Path.Combine(m.mDir, "sharp")).FullName;
            File.WriteAllText(Path.Combine(served, "update_info.txt"), "<LastVersion>9.9.9.9</LastVersion><FileName>" + name + "</FileName><ReleaseDate>2026-12-01</ReleaseDate>");
            File.WriteAllText(Path.Combine(served, name), "update");
            string downloaded = Path.Combine(Path.GetTempPath(), name);
            var server = new FileServer(80, m.mDir, "update.scapp.example");
            server.start();
            try
            {
                m.start(null, false);
                MainProgramTests.click(m.dialog<InputDialog>(), "button_yes");
                Assert.True(m.ended(), "the main program did not close for the update");
                Console.SetOut(TextWriter.Null);   // the server logs each request; the program closed its log
                MainProgramTests.waitFor(() => File.Exists(downloaded) && File.ReadAllText(downloaded) == "update", 30000);
            }
            finally
            {
                server.stop();
                // The updater then waits for this process, which holds the main program: end it.
                kill(name);
                File.Delete(downloaded);
            }
        }
    }
}
