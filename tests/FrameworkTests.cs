using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using com.bridara.common;
using com.bridara.scapp.uicommon;
using com.bridara.scsdk;
using SharpCommonFramework;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The shared forms and SDK glue (012), with the QuickUSB stand-in of stubs/LibUsbDotNet
    /// plugged. SMBLSDK is one instance per process: SMBLSDK collection.
    /// </summary>
    [Collection("SMBLSDK")]
    public class FrameworkTests : IDisposable
    {
        private readonly string mInput = Path.Combine(Path.GetTempPath(), "fw012_qusb_" + Guid.NewGuid().ToString("N") + ".txt");

        public void Dispose()
        {
            SMBLSDK.release();
            Environment.SetEnvironmentVariable("QUSB_SIM_INPUT", null);
            File.Delete(mInput);
        }

        [Fact]
        public void InterfaceDialogListsTheQuickUsbInterfaceAndConnectHandsItBack()
        {
            File.WriteAllText(mInput, "1 QUSB_TEMP-1001-V003 20.5\n");
            Environment.SetEnvironmentVariable("QUSB_SIM_INPUT", mInput);
            Assert.Equal(0, SMBLSDK.initialize(SupportLanguage.ENGLISH));
            FontManager.init(new DirectoryInfo(Path.GetTempPath()), SupportLanguage.ENGLISH);
            FrameworkSetting.init(SupportLanguage.ENGLISH);

            InterfaceInfoForm form = null;
            DialogResult result = DialogResult.None;
            var thread = new Thread(() =>
            {
                form = new InterfaceInfoForm(SMBLSDK.getInstance(), new DeviceInfo[0]);
                result = form.ShowDialog();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            Func<string, ImageListBox> box = name => (ImageListBox)form.Controls.Find(name, true)[0];
            DateTime end = DateTime.Now.AddSeconds(20);
            while (form == null || !form.IsHandleCreated || (int)form.Invoke((Func<int>)(() => box("qusbListBox").Items.Count)) == 0)
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(100);
            }

            form.Invoke((MethodInvoker)(() =>
            {
                Assert.Equal(0, box("interfaceListBox").Items.Count + box("wirelessListBox").Items.Count);
                box("qusbListBox").SelectedIndex = 0;
                ((Button)form.Controls.Find("button_connect", true)[0]).PerformClick();
            }));
            Assert.True(thread.Join(10000));
            Assert.Equal(DialogResult.OK, result);
            DeviceInfo chosen = form.SelectDeviceInfo.Single();
            Assert.Equal(DEVICE_TYPE.QuickUSB, chosen.DeviceType);
            Assert.Equal(DEVICE_CONN_TYPE.QUSB, chosen.ConnectType);
            Assert.Equal(0, chosen.Port);
        }

        [Fact]
        public void ContentLinkCarriesItsEventTitleAndAShortOneIsNoLink()
        {
            SharpURL link = SharpURL.parseString(SharpURL.makeSharpURL(new BasicEventSetting { event_xtitle = "시간 Zeit" }));
            Assert.Equal("시간 Zeit", link.mBasicEvent.event_xtitle);
            Assert.Null(SharpURL.parseString(SharpURL.LINK_PREFIX + "2026"));
        }
    }
}
