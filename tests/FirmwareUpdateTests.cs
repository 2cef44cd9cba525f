using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using com.bridara.scapp.uicommon;
using com.bridara.scsdk;
using InterfaceFirmwareUpdate;
using SharpCommonFramework;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The interface firmware update wizard (005) started through Program.Main on its own UI
    /// thread, driven through its buttons. SMBLSDK is one instance per process: SMBLSDK collection.
    /// </summary>
    [Collection("SMBLSDK")]
    public class FirmwareUpdateTests : IDisposable
    {
        private readonly TextWriter mOut = Console.Out, mErr = Console.Error;
        private readonly string mInput = Path.Combine(Path.GetTempPath(), "fw_qusb_" + Guid.NewGuid().ToString("N") + ".txt");
        private Thread mThread;
        private FirmwareUpdateForm mForm;

        private static void waitFor(Func<bool> condition, int timeoutMs = 15000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(50);
            }
        }

        private T ui<T>(Func<T> f) { return (T)mForm.Invoke(f); }

        private T find<T>(string name) where T : Control { return ui(() => (T)mForm.Controls.Find(name, true)[0]); }

        private void start()
        {
            mThread = new Thread(() => InterfaceFirmwareUpdate.Program.Main());
            mThread.SetApartmentState(ApartmentState.STA);
            mThread.IsBackground = true;
            mThread.Start();
            waitFor(() =>
            {
                try { mForm = Application.OpenForms.OfType<FirmwareUpdateForm>().FirstOrDefault(); } catch (InvalidOperationException) { }
                return mForm != null && mForm.IsHandleCreated && page() == Pages.StartPage;
            }, 30000);
        }

        /// <summary>The page whose navigation label is checked.</summary>
        private Pages page()
        {
            return ui(() =>
            {
                var labels = mForm.Controls.Find("panel_navi", true)[0].Controls.OfType<StateImageLabel>().Where(l => l.Name != "stateImageLabel1").ToList();
                return (Pages)labels.FindIndex(l => l.Checked);
            });
        }

        private void click(string button, Pages expected)
        {
            Button b = find<Button>(button);
            waitFor(() => ui(() => b.Enabled));
            mForm.BeginInvoke((MethodInvoker)b.PerformClick);
            waitFor(() => page() == expected);
        }

        /// <summary>Answers the program's Yes/No question with the button of that text.</summary>
        private void answer(string text)
        {
            Form box = null;
            waitFor(() =>
            {
                try { box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Interface Firmware Update" && !(f is FirmwareUpdateForm)); } catch (InvalidOperationException) { }
                return box != null;
            });
            box.Invoke((MethodInvoker)(() => box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == text).PerformClick()));
        }

        private void clickCancel()
        {
            mForm.BeginInvoke((MethodInvoker)find<Button>("button_cancel").PerformClick);
        }

        public void Dispose()
        {
            if (mThread != null && mThread.IsAlive && mForm != null && !mForm.IsDisposed)
                mForm.BeginInvoke((MethodInvoker)mForm.Close);
            if (mThread != null)
                mThread.Join(15000);
            Console.SetOut(mOut);
            Console.SetError(mErr);
            Environment.SetEnvironmentVariable("QUSB_SIM_INPUT", null);
            File.Delete(mInput);
        }

        [Fact]
        public void ProgramStartsWithAndWithoutTheWlsensorArgument()
        {
            foreach (string args in new[] { "", "wlsensor" })
            {
                string data = Path.Combine(Path.GetTempPath(), "fw_data_" + Guid.NewGuid().ToString("N"));
                var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InterfaceFirmwareUpdate.exe") + "\" " + args) { UseShellExecute = false };
                psi.EnvironmentVariables["MONO_IOMAP"] = "all";
                psi.EnvironmentVariables["XDG_DATA_HOME"] = data;
                using (Process p = Process.Start(psi))
                {
                    bool exited = p.WaitForExit(8000);
                    if (!exited) p.Kill();
                    string log = string.Join("\n", Directory.GetFiles(data, "firmware_updater_log_*", SearchOption.AllDirectories).Select(File.ReadAllText));
                    Assert.False(exited, "the wizard ended at once: " + log);
                    Assert.Contains("Initialize SDK", log);
                    Assert.DoesNotContain("AppInitializeError", log);
                    Assert.DoesNotContain("Unhandled", log);
                }
            }
        }

        [Fact]
        public void NextBackAndCancelWalkThePagesAndTheConfirmationEndsTheProgram()
        {
            start();
            Assert.False(ui(() => find<Button>("button_back").Enabled));
            click("button_next", Pages.SelectInterfacePage);
            Assert.False(ui(() => find<Button>("button_next").Enabled));   // no interface chosen yet
            ui(() => find<ImageRadioButton>("button_Lite").Checked = true);
            click("button_next", Pages.ConnectInterfacePage);
            waitFor(() => ui(() => find<Button>("button_search").Enabled));
            click("button_back", Pages.SelectInterfacePage);
            click("button_back", Pages.StartPage);

            clickCancel();
            answer("No");
            waitFor(() => ui(() => find<Button>("button_next").Enabled && find<Button>("button_cancel").Enabled));
            Assert.Equal(Pages.StartPage, page());

            clickCancel();
            answer("Yes");
            Assert.True(mThread.Join(15000), "Program.Main did not return");
            Assert.Null(SMBLSDK.getInstance());
        }

        /// <summary>The page the sliding host shows once its slide has ended.</summary>
        private Pages shownPage()
        {
            Thread.Sleep(1000);
            return (Pages)ui(() => find<SlidingTabHost>("tabHost_Sliding").Controls.Cast<Control>().ToList().FindIndex(c => c.Left == 0));
        }

        [Fact]
        public void WirelessSensorModeGoesStraightToTheConnectPageAndBackReturnsThere()
        {
            start();
            ui(() => { typeof(FirmwareUpdateForm).GetField("iswlsensor", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mForm, true); return 0; });
            click("button_next", Pages.ConnectInterfacePage);
            Assert.Equal(Pages.ConnectInterfacePage, shownPage());

            mForm.BeginInvoke((MethodInvoker)find<Button>("button_back").PerformClick);
            Assert.Equal(Pages.ConnectInterfacePage, shownPage());
            Assert.Equal(Pages.ConnectInterfacePage, page());
            waitFor(() => ui(() => find<Button>("button_search").Enabled && find<Button>("button_back").Enabled));

            clickCancel();
            answer("Yes");
            Assert.True(mThread.Join(15000), "Program.Main did not return");
        }

        [Fact]
        public void ConnectPageSearchListsTheInterfacesOfTheChosenModelThatTheSdkFinds()
        {
            File.WriteAllText(mInput, "1 QUSB_TEMP-1001-V003 20.5\n");
            Environment.SetEnvironmentVariable("QUSB_SIM_INPUT", mInput);
            start();
            click("button_next", Pages.SelectInterfacePage);
            ui(() => find<ImageRadioButton>("button_Max").Checked = true);
            click("button_next", Pages.ConnectInterfacePage);
            Button search = find<Button>("button_search");
            waitFor(() => ui(() => search.Enabled));
            mForm.Invoke((MethodInvoker)search.PerformClick);
            waitFor(() => ui(() => search.Enabled));

            var found = new List<DeviceInfo>();
            Assert.True(SDKCommon.findUsbInterfaceAll(SMBLSDK.getInstance(), found, true));
            Assert.Contains(found, d => d.DeviceType == DEVICE_TYPE.QuickUSB && d.Port == 0);   // the stand-in, found
            var listed = ui(() => find<ImageListBox>("deviceListBox").Items.Cast<ImageListBoxItem>().Select(i => i.Title).ToList());
            Assert.Equal(found.Where(d => d.DeviceType == DEVICE_TYPE.Max || d.DeviceType == DEVICE_TYPE.Max3).Select(d => d.Name), listed);
        }

        [Fact]
        public void WindowMenuRecoveryEntryOpensTheRecoveryPageWithPortsAndModels()
        {
            start();
            const int WM_SYSCOMMAND = 0x0112;
            MethodInfo wndProc = typeof(FirmwareUpdateForm).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            mForm.Invoke((MethodInvoker)(() => wndProc.Invoke(mForm, new object[] { Message.Create(mForm.Handle, WM_SYSCOMMAND, (IntPtr)FirmwareUpdateForm.MY_MENU_ID, IntPtr.Zero) })));
            waitFor(() => page() == Pages.RecoveryPage);

            Assert.Equal(System.IO.Ports.SerialPort.GetPortNames(), ui(() => find<ComboBox>("comboBox_comport").Items.Cast<string>().ToArray()));
            var models = new[] { DEVICE_TYPE.ScLite, DEVICE_TYPE.ScPro, DEVICE_TYPE.Max, DEVICE_TYPE.Max3, DEVICE_TYPE.FreeLinker, DEVICE_TYPE.SmartLinker, DEVICE_TYPE.SensorBox, DEVICE_TYPE.SmartCart, DEVICE_TYPE.KDWeather };
            Assert.Equal(models.Select(m => m.ToString()), ui(() => find<ComboBox>("comboBox_interface").Items.Cast<string>().ToArray()));
            Assert.False(ui(() => find<Button>("button_start").Enabled));
            ui(() => find<ComboBox>("comboBox_interface").SelectedIndex = 1);   // PRO: its firmware depends on the language
            Assert.True(ui(() => find<Button>("button_start").Enabled && find<ComboBox>("comboBox_language").Enabled));

            clickCancel();   // the recovery page ends the program without asking
            Assert.True(mThread.Join(15000), "Program.Main did not return");
        }
    }
}
