using System;
using System.Linq;
using System.Windows.Forms;
using com.bridara.scapp;
using com.bridara.scapp.model;
using com.bridara.scapp.uicommon;
using com.bridara.scsdk;
using Xunit;
using P = Tests.MainProgramTests;

namespace Tests
{
    /// <summary>The main window's measure jobs: the setting dialog, start (new chart or continue) and event measuring.</summary>
    [Collection("SMBLSDK")]
    public class MainMeasureTests : IDisposable
    {
        private readonly MainProgramTests m = new MainProgramTests();
        public void Dispose() { m.Dispose(); }

        private void connect()
        {
            m.start(P.TWO_SENSORS);
            m.waitForSensors(SENSOR_ID_CODE.QUSB_TEMP_1001, SENSOR_ID_CODE.QUSB_FORCE_SENSOR_1029);
        }

        /// <summary>Opens the Setting dialog, sets its controls, applies, and waits until the main window holds the result.</summary>
        private void settings(Action<Func<string, object>> set, Func<MeasureSetting, bool> taken)
        {
            P.click(m.mForm, "btnMenu_Setting");
            var dlg = m.dialog<MeasureSettingForm>();
            dlg.Invoke(new MethodInvoker(() => set(n => P.field(dlg, n))));
            P.click(dlg, "button_ok");
            P.waitFor(() => m.ui(() => taken(m.mForm.mMeasureSetting)));
        }

        private void run(AppState state)
        {
            P.click(m.mForm, "btnMenu_MeasureStart");
            P.waitFor(() => m.ui(() => m.mForm.mState) == state);
        }

        [Fact]
        public void SettingDialogRateAndTimeDriveTheNextRunWhichStopsByItself()
        {
            connect();
            settings(c =>
            {
                ((ComboBox)c("combo_intervalUnit")).SelectedIndex = 0;   // Hz
                ((NumericUpDown)c("numeric_interval")).Value = 5;
                ((ComboBox)c("combo_timeUnit")).SelectedIndex = 0;       // s
                ((NumericUpDown)c("numeric_time")).Value = 2;
            }, s => s.TimeSetting.getTotalTimeInSec() == 2);

            run(AppState.Run);
            P.waitFor(() => m.ui(() => m.mForm.mState) == AppState.Conn, 8000);
            // 5 Hz for 2 s
            Assert.All(m.projectSeries(), v => Assert.InRange(v.Length, 8, 12));
            Assert.Contains(m.projectSeries(), v => Math.Abs(v[2] - v[1] - 0.2) < 1e-6);   // the time axis
        }

        [Fact]
        public void SecondStartContinuesTheChartOrStartsANewOneAsAsked()
        {
            m.measure();
            int first = m.projectSeries().Max(v => v.Length);

            P.click(m.mForm, "btnMenu_MeasureStart");
            P.click(m.dialog<MeasureRunSetupForm>(), "bt_continue");
            P.waitFor(() => m.projectSeries().Max(v => v.Length) >= first + 5);
            P.click(m.mForm, "btnMenu_MeasureStop");
            P.waitFor(() => m.ui(() => m.mForm.mState) == AppState.Conn);
            Assert.Single(m.charts());
            Assert.Single(m.ui(() => m.mForm.mProject.mViewList));

            P.click(m.mForm, "btnMenu_MeasureStart");
            P.click(m.dialog<MeasureRunSetupForm>(), "bt_newChart");
            P.waitFor(() => m.ui(() => m.mForm.mState) == AppState.Run);
            P.click(m.mForm, "btnMenu_MeasureStop");
            P.waitFor(() => m.ui(() => m.mForm.mState) == AppState.Conn);
            Assert.Equal(2, m.charts().Count);
            Assert.Equal(2, m.ui(() => m.mForm.mProject.mViewList.Count));
        }

        /// <summary>Presses EVENT and answers the input dialog with the text.</summary>
        private void eventPoint(string answer)
        {
            P.click(m.mForm, "btnMenu_EventMeasure");
            var dlg = m.dialog<InputDialog>();
            dlg.Invoke(new MethodInvoker(() => ((TextBox)P.field(dlg, "textBox_input")).Text = answer));
            P.click(dlg, "button_ok");
            P.waitFor(() => m.ui(() => !dlg.Visible));
        }

        private void eventSettings(MEASURE_TOUCH_EVENT_OPTION option)
        {
            settings(c =>
            {
                ((RadioButton)c("radio_manual")).Checked = true;
                ((ComboBox)c("combo_eventOption")).SelectedIndex = (int)option;
            }, s => s.MeasureType == MEASURE_EVENT_TYPE.BASIC_EVENT && s.TouchEvent_Option == option);
            run(AppState.EventRun);
        }

        [Fact]
        public void StopAndEventAppearInTheMainWindowAndTakeMouseClicks()
        {
            connect();
            eventSettings(MEASURE_TOUCH_EVENT_OPTION.COUNT);
            m.mouseClick(m.mForm.btnMenu_EventMeasure);
            P.waitFor(() => m.projectSeries().Count(v => v.Length == 1) == 3);

            m.mouseClick(m.mForm.btnMenu_MeasureStop);
            P.waitFor(() => m.ui(() => m.mForm.mState) == AppState.Conn);
        }

        [Fact]
        public void EventButtonAddsAPointAtTheNumberOrTextAskedFor()
        {
            connect();
            eventSettings(MEASURE_TOUCH_EVENT_OPTION.CACHE_P);
            eventPoint("12");
            eventPoint("4");
            // the points stay sorted by the numbers entered
            P.waitFor(() => m.projectSeries().Any(v => v.SequenceEqual(new double[] { 4, 12 })));
            Assert.Equal(3, m.projectSeries().Count(v => v.Length == 2));
            P.click(m.mForm, "btnMenu_MeasureStop");

            eventSettings(MEASURE_TOUCH_EVENT_OPTION.CACHE_H);
            eventPoint("red");
            P.waitFor(() => m.ui(() => m.mForm.mProject.DataList.OfType<SeriesDataText>().Any(d => d.getCount() == 1 && d.getTag(0) == "red")));
        }
    }
}
