using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using com.bridara.scapp;
using com.bridara.scapp.chart;
using com.bridara.scapp.model;
using com.bridara.scapp.uicommon;
using com.bridara.scsdk;
using SharpCommonFramework;
using Xunit;
using Assert = Xunit.Assert;
using static Tests.MainProgramTests;

namespace Tests
{
    /// <summary>The chart jobs of the main program (010) through MainForm's handlers; see MainProgramTests.</summary>
    [Collection("SMBLSDK")]
    public class MainChartTests : IDisposable
    {
        private readonly MainProgramTests m = new MainProgramTests();
        public void Dispose() { m.Dispose(); }

        private void run(Action a) { m.ui(() => { a(); return 0; }); }

        private ExperimentView newChart(MainForm.ChartMenuIdx item)
        {
            run(() => ((ToolStripMenuItem[])field(m.mForm, "mChartMenuItem"))[(int)item].PerformClick());
            return m.ui(() => m.mForm.mProject.mViewList.Last());
        }

        private ImageListBox thumbs()
        {
            return (ImageListBox)field(field(m.mForm, "centerPanel_Experiment"), "imageListView_thumb");
        }

        /// <summary>Left clicks on a row of the chart list with the mouse.</summary>
        private void clickThumb(int row, int clicks)
        {
            Rectangle r = m.ui(() => thumbs().GetItemRectangle(row));
            m.mouseClick(thumbs(), new Point(r.X + 5, r.Y + 5), clicks);
        }

        private bool shown(ExperimentView view)
        {
            return m.ui(() => m.charts()[view.mId].Visible && view.mVisible);
        }

        /// <summary>Drags the view's thumbnail onto the chart: the drop handler opens its dialog, so it is not waited for.</summary>
        private void drop(ExperimentView dragged, ExperimentView target)
        {
            ChartSelectAreaPanel panel = m.charts()[target.mId].chartRenderPanel.mSelectPanel;
            Assert.True(m.ui(() => panel.AllowDrop));
            DragEventArgs e = m.ui(() => new DragEventArgs(new DataObject((string)field(thumbs(), "mDragFormatId"), dragged.mId), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None));
            MethodInfo raise(string name) => typeof(Control).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic);
            run(() => raise("OnDragEnter").Invoke(panel, new object[] { e }));
            Assert.Equal(DragDropEffects.Copy, e.Effect);
            m.mForm.BeginInvoke(new MethodInvoker(() => raise("OnDragDrop").Invoke(panel, new object[] { e })));
        }

        private double[] values(ChartData data)
        {
            return m.ui(() => Enumerable.Range(0, data.Data.getCount()).Select(data.Data.get).ToArray());
        }

        /// <summary>Presses a button of the dialog found by its name, without waiting (it may open a dialog).</summary>
        private static void press(Form dlg, string name)
        {
            dlg.BeginInvoke(new MethodInvoker(((Button)dlg.Controls.Find(name, true)[0]).PerformClick));
        }

        [Fact]
        public void ChartMenuAddsEmptyBarAndXYCharts()
        {
            m.start(null);
            ExperimentView bar = newChart(MainForm.ChartMenuIdx.BarChart);
            ExperimentView xy = newChart(MainForm.ChartMenuIdx.XYChart);

            Assert.Equal(ChartType.Bar, bar.mChartType);
            Assert.Equal(ChartType.XY, xy.mChartType);
            Assert.True(m.ui(() => bar.isEmpty() && xy.isEmpty()));
            Assert.True(shown(bar) && shown(xy));
            Assert.Equal(2, m.ui(() => thumbs().Items.Count));
        }

        [Fact]
        public void ChartListClickTogglesAChartAndDoubleClickShowsItAlone()
        {
            m.start(null);
            ExperimentView first = newChart(MainForm.ChartMenuIdx.LineChart);
            ExperimentView second = newChart(MainForm.ChartMenuIdx.BarChart);

            clickThumb(0, 1);
            waitFor(() => !shown(first));
            Assert.True(shown(second));

            clickThumb(0, 2);
            waitFor(() => shown(first) && !shown(second));
            Assert.Equal(new[] { 0 }, m.ui(() => thumbs().SelectedIndices.Cast<int>().ToArray()));

            // the list still takes single clicks after a double click
            clickThumb(1, 1);
            waitFor(() => shown(first) && shown(second));
        }

        [Fact]
        public void ASeriesDroppedOnALineChartIsAdded()
        {
            m.measure();
            ExperimentView measured = m.ui(() => m.mForm.mProject.mViewList[0]);
            ExperimentView line = newChart(MainForm.ChartMenuIdx.LineChart);

            drop(measured, line);
            ChartYDataAddForm dlg = m.dialog<ChartYDataAddForm>();
            CheckedListBox list = (CheckedListBox)field(dlg, "list_data");
            dlg.Invoke(new MethodInvoker(() => list.SetItemChecked(list.Items.Count - 1, true)));
            press(dlg, "button_apply");

            waitFor(() => m.ui(() => !line.isEmpty()));
            ChartData added = m.ui(() => line.mTables[0].mYDatas.Single());
            Assert.Equal(values(measured.mTables[0].mYDatas.Last()), values(added));
        }

        /// <summary>Measures a rising temperature (1000 steps, so it does not wrap) and a force, then drops them on a new XY chart over the temperature.</summary>
        private ExperimentView measureIntoXYChart()
        {
            m.start("1 QUSB_TEMP-1001-V003 " + string.Join(" ", Enumerable.Range(0, 1000)) + "\n2 QUSB_FORCE-1029-V001 250 500 750\n");
            m.waitForSensors(SENSOR_ID_CODE.QUSB_TEMP_1001, SENSOR_ID_CODE.QUSB_FORCE_SENSOR_1029);
            waitFor(() => m.ui(() => m.mForm.btnMenu_MeasureStart.Enabled));
            run(() => { m.mForm.mMeasureSetting.Sampling.setHz(10); m.mForm.btnMenu_MeasureStart.PerformClick(); });
            waitFor(() => m.projectSeries().Count(v => v.Length >= 8) >= 2);
            run(m.mForm.btnMenu_MeasureStop.PerformClick);
            ExperimentView measured = m.ui(() => m.mForm.mProject.mViewList[0]);
            ExperimentView xy = newChart(MainForm.ChartMenuIdx.XYChart);

            drop(measured, xy);
            CopyToXYChartForm dlg = m.dialog<CopyToXYChartForm>();
            int x = m.ui(() => measured.mTables[0].mYDatas[0].mId);
            dlg.Invoke(new MethodInvoker(() => ((RadioButtonListPanel)field(dlg, "radioButtonListPanel")).Controls.OfType<RadioButton>().Single(b => (int)b.Tag == x).Checked = true));
            click(dlg, "button_apply");
            waitFor(() => m.ui(() => !xy.isEmpty()));
            return xy;
        }

        [Fact]
        public void SeriesDroppedOnAnXYChartAreAddedOverTheChosenX()
        {
            ExperimentView xy = measureIntoXYChart();
            ChartDataTable from = m.ui(() => m.mForm.mProject.mViewList[0].mTables[0]), to = m.ui(() => xy.mTables.Single());
            Assert.Equal(values(from.mYDatas[0]), values(to.mXData));
            Assert.Equal(values(from.mYDatas[1]), values(to.mYDatas.Single()));
        }

        [Fact]
        public void SettingsDialogDeletesASeriesFromTheChartAndTheProject()
        {
            m.measure();
            ExperimentView measured = m.ui(() => m.mForm.mProject.mViewList[0]);
            double[] force = values(m.ui(() => measured.mTables[0].mYDatas[1]));

            click(m.mForm, m.charts()[measured.mId], "btn_setting");
            ChartSettingDialog dlg = m.dialog<ChartSettingDialog>();
            dlg.Invoke(new MethodInvoker(() => ((CheckBox)dlg.Controls.Find("checkBox_delete_1", true)[0]).Checked = true));
            press(dlg, "button_ok");
            click(m.dialog<InputDialog>(), "button_ok");

            waitFor(() => m.ui(() => measured.mTables[0].mYDatas.Count == 1));
            Assert.DoesNotContain(m.projectSeries(), v => v.SequenceEqual(force));
        }

        [Fact]
        public void EraseToolDeletesARangeOfAnXYChartAfterAsking()
        {
            ExperimentView xy = measureIntoXYChart();
            ChartControl chart = m.charts()[xy.mId];
            double[] xs = values(m.ui(() => xy.mTables[0].mXData)), measured = values(m.ui(() => m.mForm.mProject.mViewList[0].mTables[0].mYDatas[0]));
            Point at(double x)
            {
                int px, py;
                chart.chartRenderPanel.mRenderer.mAxisRenderer.getScreenXByXAxisValue(x, out px);
                chart.chartRenderPanel.mRenderer.mAxisRenderer.getScreenYByYAxisValue(xy.mTables[0].mYDatas[0].mId, 500, out py);
                return new Point(px, py);
            }
            void mouse(string what, Point p) => typeof(Control).GetMethod(what, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(chart.chartRenderPanel.mSelectPanel, new object[] { new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0) });

            run(() =>
            {
                ImageRadioButton erase = (ImageRadioButton)field(chart, "btn_erase");
                Assert.True(erase.Visible && erase.Enabled);
                erase.Checked = true;
                mouse("OnMouseDown", at(xs[1] + 0.5));
                mouse("OnMouseMove", at(xs[2]));
                mouse("OnMouseMove", at(xs[3] + 0.5));
                mouse("OnMouseUp", at(xs[3] + 0.5));
            });
            click(m.mForm, chart.chartRenderPanel.mSelectPanel, "mDeleteBtn");
            click(m.dialog<InputDialog>(), "button_ok");

            waitFor(() => m.ui(() => xy.mTables[0].mXData.Data.getCount()) == xs.Length - 2);
            double[] left = xs.Take(2).Concat(xs.Skip(4)).ToArray();
            Assert.Equal(left, values(m.ui(() => xy.mTables[0].mXData)));
            // the shared series was copied for the XY chart: the project holds both, the measured chart keeps its own
            Assert.Contains(m.projectSeries(), v => v.SequenceEqual(left));
            Assert.Equal(measured, values(m.ui(() => m.mForm.mProject.mViewList[0].mTables[0].mYDatas[0])));
        }
    }
}
