using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using com.bridara.common;
using com.bridara.scapp;
using com.bridara.scsdk;
using SharpCommonFramework;
using Xunit;
using Assert = Xunit.Assert;
using static Tests.MainProgramTests;

namespace Tests
{
    /// <summary>The sensor tiles of the main window and the interface families' dialogs, through MainForm's handlers.</summary>
    [Collection("SMBLSDK")]
    public class MainSensorTests : IDisposable
    {
        private readonly MainProgramTests m = new MainProgramTests();
        public void Dispose() { m.Dispose(); }

        /// <summary>Keeps a copy of what the program logs.</summary>
        private class Tee : System.IO.StringWriter
        {
            private readonly System.IO.TextWriter mOut;
            public Tee(System.IO.TextWriter o) { mOut = o; }
            public override void WriteLine(string s) { lock (this) base.WriteLine(s); mOut.WriteLine(s); }
            public override string ToString() { lock (this) return base.ToString(); }
        }

        private LargeSnapshotControl tile(int channel)
        {
            return m.ui(() => ((LargeSnapshotControl[])field(field(m.mForm, "centerPanel_Experiment"), "mLargeSnapshots"))[channel]);
        }

        /// <summary>The number the tile shows is one of values.</summary>
        private bool shows(int channel, params double[] values)
        {
            return MainProgramTests.shows(m.tileText(channel), values);
        }

        /// <summary>Clicks the dialog's button of that Name without waiting.</summary>
        private static void press(Form dlg, string name)
        {
            Button b = null;
            waitFor(() => (bool)dlg.Invoke(new Func<bool>(() => (b = (Button)dlg.Controls.Find(name, true).FirstOrDefault()) != null && b.CanSelect)));
            dlg.BeginInvoke(new MethodInvoker(b.PerformClick));
        }

        private T openFromTile<T>(int channel, string button) where T : Form
        {
            click(m.mForm, tile(channel), button);
            return m.dialog<T>();
        }

        /// <summary>Closes the dialog with that button and disposes it: under Mono a shown dialog left undisposed can keep the main window's run loop from ending.</summary>
        private void closed<T>(T dlg, string button) where T : Form
        {
            press(dlg, button);
            waitFor(() => m.ui(() => !Application.OpenForms.OfType<T>().Any()));
            m.ui(() => { dlg.Dispose(); return 0; });
        }

        [Fact]
        public void TileDialogsZeroSetAndChangeTheRangeOfTheValuesThatFollowAndCalibrationIsRefused()
        {
            m.start(TWO_SENSORS);
            int[] ch = m.waitForSensors(SENSOR_ID_CODE.QUSB_TEMP_1001, SENSOR_ID_CODE.QUSB_FORCE_SENSOR_1029);
            waitFor(() => shows(ch[1], 2.5, 5, 7.5));

            // force zero set: the value at that moment becomes 0
            var zero = openFromTile<SensorZerosetForm>(ch[1], "button_zero_set");
            press(zero, "button_zero");
            closed(zero, "button_exit");
            waitFor(() => shows(ch[1], 0));

            // temperature range °C -> °F
            var setup = openFromTile<SensorSetupForm>(ch[0], "button_sensor_setting");
            setup.Invoke(new MethodInvoker(() => ((ComboBox)setup.Controls.Find("combo_range0", true)[0]).SelectedIndex = 1));
            press(setup, "button_apply");
            waitFor(() => shows(ch[0], 68.9, 69.8, 70.7) && m.tileText(ch[0]).Contains("°F"));

            // no user calibration on these sensors (the tile hides its button); the QuickUSB
            // interface refuses one, and the dialog the tile's handler opens says so
            Assert.False(m.ui(() => ((Button)field(tile(ch[0]), "button_calibration")).Visible));
            var log = new Tee(Console.Out);
            Console.SetOut(log);
            m.mForm.BeginInvoke(new MethodInvoker(() => m.mForm.GetType().GetMethod("largeSnapshot_MenuButtonClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(m.mForm, new object[] { tile(ch[0]), new MenuButtonClickedEventArgs(SensorManageButtonType.Calibration) })));
            var cal = m.dialog<SensorCalibrationForm>();
            cal.Invoke(new MethodInvoker(() => cal.Controls.Find("text_point0", true)[0].Text = "20"));
            press(cal, "button_point0");
            waitFor(() => m.ui(() => (field(field(m.mForm, "mToastManager"), "mToast") as Toast)?.mMsg) == StringRes.GetString(R.String.sensor_calibration_toast_calibration_fail));
            closed(cal, "button_exit");
            Assert.Contains("sensorControl_SetCalibration // channel = " + ch[0], log.ToString());
        }

        [Fact]
        public void TileSwitchedOffIsLeftOutOfTheNextRunAndTheTilesFold()
        {
            m.start(TWO_SENSORS);
            int[] ch = m.waitForSensors(SENSOR_ID_CODE.QUSB_TEMP_1001, SENSOR_ID_CODE.QUSB_FORCE_SENSOR_1029);
            waitFor(() => shows(ch[1], 2.5, 5, 7.5));
            CheckBox unit = m.ui(() => (CheckBox)field(tile(ch[1]), "unit_checkBox1"));
            Assert.True(m.ui(() => unit.Visible && unit.Checked));
            m.ui(() => unit.Checked = false);

            m.ui(() => { m.mForm.btnMenu_MeasureStart.PerformClick(); return 0; });
            Assert.Equal(AppState.Run, m.ui(() => m.mForm.mState));
            var shown = m.ui(() => m.mForm.mProject.mViewList.Single().mTables[0].mYDatas.ToDictionary(d => d.Data.getTitle(), d => d.mVisible));
            m.ui(() => { m.mForm.btnMenu_MeasureStop.PerformClick(); return 0; });
            Assert.True(shown["Temperature"]);
            Assert.False(shown["Force"]);

            object panel = m.ui(() => field(m.mForm, "centerPanel_Experiment"));
            Func<bool> large = () => m.ui(() => ((ExperimentPanel)panel).panel_LargeSnapshot.Visible && !((ExperimentPanel)panel).panel_SmallSnapshot.Visible);
            Assert.True(large());
            click(m.mForm, panel, "imageButton_fold_up");
            waitFor(() => !large() && m.ui(() => ((ExperimentPanel)panel).panel_SmallSnapshot.Visible));
            click(m.mForm, panel, "imageButton_fold_down");
            waitFor(large);
        }

        [Fact]
        public void ChartScienceOnButtonOpensTheBluetoothPortDialogForItsView()
        {
            m.measure();
            var chart = m.charts().Single();
            click(m.mForm, chart.Value, "btn_scon");
            var dlg = m.dialog<ScienceOnInterfaceDlg>();
            Assert.Same(m.ui(() => m.mForm.mProject.getView(chart.Key)), field(dlg, "mView"));
            waitFor(() => m.ui(() => ((Label)field(dlg, "label_state")).Text == StringRes.GetString(R.String.bluetooth_search_complete)));
            Assert.Equal(System.IO.Ports.SerialPort.GetPortNames(), m.ui(() => ((ListBox)field(dlg, "list_port")).Items.Cast<string>().ToArray()));
            closed(dlg, "button_exit");
        }
    }
}
