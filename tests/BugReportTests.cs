using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using com.bridara.scapp.bugreport;
using Xunit;
using static Tests.BugReportUpdaterRunner;

namespace Tests
{
    /// <summary>The bug reporter against the mail server stand-in (stubs/SmtpStub) on loopback.</summary>
    [Collection("WinForms")]
    public class BugReportTests : IDisposable
    {
        private readonly string mFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bugreport_" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(mFolder, true);
        }

        [Fact]
        public void SendMailsTheReportWithItsAttachments()
        {
            Assert.True(Dns.GetHostAddresses("mail.scapp.example").Any(IPAddress.IsLoopback),
                "This test needs the hosts-file line \"127.0.0.1 mail.scapp.example\" (.ci/run sets it)");
            // What Diagnostics.GenericExceptionHandler leaves for the reporter.
            string exception = Path.Combine(mFolder, "exception_20260101_120000.txt");
            string screen = Path.Combine(mFolder, "screen_20260101_120000.jpg");
            string log = Path.Combine(mFolder, "program.log");
            File.WriteAllText(exception, "System.InvalidOperationException: no device");
            File.WriteAllBytes(screen, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            File.WriteAllText(log, "I/Program: started");

            string mailFolder = Path.Combine(mFolder, "mail");
            string root = repository();
            var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(root, "bin", "SmtpStub", "SmtpStub.dll") + "\" 25 \"" + mailFolder + "\"") { UseShellExecute = false };
            start.EnvironmentVariables["OPENSSL_CONF"] = Path.Combine(root, "stubs", "SmtpStub", "openssl.cnf");
            using (Process stub = Process.Start(start))
            {
                try
                {
                    Assert.True(waitFor(() => stub.HasExited || listening(25), 30000) && !stub.HasExited, "The SMTP stand-in did not start on port 25");
                    // The stand-in's self-signed certificate is trusted as a machine that uses it would.
                    string thumbprint = new X509Certificate2(Path.Combine(mailFolder, "server.crt")).Thumbprint;
                    ServicePointManager.ServerCertificateValidationCallback = (s, cert, chain, errors) => new X509Certificate2(cert).Thumbprint == thumbprint;

                    Assert.Empty(run(() => new MainForm(new[] { "InvalidOperationException", screen, exception, "-", log }), form =>
                    {
                        field<TextBox>(form, "mTextBox_CrashDescription").Text = "Pressed Start";
                        field<Button>(form, "mBtn_Send").PerformClick();
                    }));
                }
                finally
                {
                    ServicePointManager.ServerCertificateValidationCallback = null;
                    stub.Kill();
                    stub.WaitForExit(5000);
                }
            }
            string mail = File.ReadAllText(Directory.GetFiles(mailFolder, "*.eml").Single());
            Assert.Contains("Subject: Science# Crash Report - InvalidOperationException", mail);
            int body = mail.IndexOf("\r\n\r\n", mail.IndexOf("charset=utf-8")) + 4;
            string text = Encoding.UTF8.GetString(Convert.FromBase64String(mail.Substring(body, mail.IndexOf("\r\n\r\n", body) - body)));
            Assert.Contains("System.InvalidOperationException: no device", text);
            Assert.Contains("Pressed Start", text);
            foreach (string file in new[] { screen, exception, log }) Assert.Contains("filename=" + Path.GetFileName(file), mail);
        }

        [Fact]
        public void AFailedSendShowsItsMessage()
        {
            // A log file that is gone cannot be attached, so nothing is sent.
            Assert.Equal(new[] { "|The bug report could not be sent." },
                run(() => new MainForm(new[] { "InvalidOperationException", "-", "-", "-", Path.Combine(mFolder, "gone.log") }),
                    form => field<Button>(form, "mBtn_Send").PerformClick()));
        }

        [Fact]
        public void ACrashStartsTheReporterWithTheFiveArgumentsItReads()
        {
            string mark = Guid.NewGuid().ToString("N");
            com.bridara.common.Diagnostics.GenericExceptionHandler(new InvalidOperationException(mark));

            string[] args = null;
            Assert.True(waitFor(() => (args = commandLines().Values.FirstOrDefault(a =>
                a.Length > 3 && a[1].EndsWith("BugReport.exe") && File.Exists(a[4]) && File.ReadAllText(a[4]).Contains(mark))) != null, 10000));
            kill(args[4]);
            foreach (string file in new[] { args[3], args[4] }) File.Delete(file);
            // type, screenshot (or -), exception file, project (-), log file (or -)
            Assert.Equal(new[] { "InvalidOperationException", "-" }, new[] { args[2], args[5] });
            Assert.Equal(8, args.Length);   // mono, the exe, five arguments, and the closing NUL
        }

        private static string repository([CallerFilePath] string file = null)
        {
            return Path.GetDirectoryName(Path.GetDirectoryName(file));
        }

        private static bool listening(int port)
        {
            try
            {
                using (new TcpClient("127.0.0.1", port)) return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
