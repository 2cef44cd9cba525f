using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using com.bridara.common;
using com.bridara.scapp.chart;
using com.bridara.scapp.chart.analyze;
using com.bridara.scapp.model;
using com.bridara.scapp.uicommon;
using Xunit;
using Assert = Xunit.Assert;

namespace Tests
{
    /// <summary>The chart control (006) hosted as the main program hosts it. Needs a display (Xvfb).</summary>
    [Collection("WinForms")]
    public class ChartTests
    {
        public ChartTests()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            FontManager.init(new DirectoryInfo(Path.GetTempPath()), SupportLanguage.ENGLISH);
            UICommonSetting.init(SupportLanguage.ENGLISH);
            ChartSetting.init(SupportLanguage.ENGLISH);
        }

        #region helpers

        private static SeriesData series(string title, Func<int, double> f, int count)
        {
            SeriesData data = new SeriesData(null, 2, title, false, 1.0);
            for (int i = 0; i < count; i++)
                data.push_back(f(i));
            return data;
        }

        /// <summary>A view of x = 0..20 with y = 2x + 1 in red (and x²/10 in blue when asked).</summary>
        private static ExperimentView makeView(ScProject project, ChartType type, bool second = false)
        {
            ExperimentView view = project.createEmptyView(type);
            ChartData x = new ChartData(series("Time", i => i, 21), Color.Black, null);
            view.addData(x, new ChartData(series("Line", i => 2 * i + 1, 21), Color.Red, x));
            if (second)
                view.addData(x, new ChartData(series("Square", i => i * i / 10.0, 21), Color.Blue, x));
            return view;
        }

        private static void pump(int ms)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        /// <summary>A ChartControl in a shown form, given the view as MainForm.createChart does.</summary>
        private static ChartControl host(ExperimentView view)
        {
            Form form = new Form { ClientSize = new Size(900, 600), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };
            ChartControl chart = new ChartControl { Dock = DockStyle.Fill };
            form.Controls.Add(chart);
            form.Show();
            chart.setView(view);
            pump(100);
            return chart;
        }

        private static void close(ChartControl chart)
        {
            chart.FindForm().Close();
        }

        private static T find<T>(Control parent, string name) where T : Control
        {
            return parent.Controls.Find(name, true).OfType<T>().First();
        }

        /// <summary>Runs act on the next shown dialog of type T; after 5 s without one, closes any modal dialog.</summary>
        private static void whenDialog<T>(Action<T> act) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            Stopwatch watch = Stopwatch.StartNew();
            timer.Tick += (s, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dialog == null && watch.ElapsedMilliseconds < 5000)
                    return;
                timer.Stop();
                timer.Dispose();
                if (dialog != null)
                    act(dialog);
                else  // no such dialog came: close whatever modal one blocks the test
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                        f.Close();
            };
            timer.Start();
        }

        private static void mouse(Control panel, string what, MouseButtons button, Point p)
        {
            MethodInfo m = typeof(Control).GetMethod(what, BindingFlags.NonPublic | BindingFlags.Instance);
            m.Invoke(panel, new object[] { new MouseEventArgs(button, 1, p.X, p.Y, 0) });
        }

        private static void click(ChartControl chart, Point p)
        {
            mouse(chart.chartRenderPanel.mSelectPanel, "OnMouseDown", MouseButtons.Left, p);
            mouse(chart.chartRenderPanel.mSelectPanel, "OnMouseUp", MouseButtons.Left, p);
        }

        private static void drag(ChartControl chart, Point from, Point to)
        {
            Control panel = chart.chartRenderPanel.mSelectPanel;
            mouse(panel, "OnMouseDown", MouseButtons.Left, from);
            mouse(panel, "OnMouseMove", MouseButtons.Left, new Point(from.X + 10, from.Y + 10));
            mouse(panel, "OnMouseMove", MouseButtons.Left, to);
            mouse(panel, "OnMouseUp", MouseButtons.Left, to);
        }

        /// <summary>The screen point of (x, y) on the axis of the view's first Y series.</summary>
        private static Point at(ChartControl chart, double x, double y)
        {
            AxisRenderer axes = chart.chartRenderPanel.mRenderer.mAxisRenderer;
            int px, py;
            axes.getScreenXByXAxisValue(x, out px);
            axes.getScreenYByYAxisValue(chart.getView().mTables[0].mYDatas[0].mId, y, out py);
            return new Point(px, py);
        }

        private static object field(object obj, string name)
        {
            return obj.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(obj);
        }

        private static int countPixels(Bitmap bmp, Func<Color, bool> match)
        {
            int n = 0;
            for (int y = 0; y < bmp.Height; y++)
                for (int x = 0; x < bmp.Width; x++)
                    if (match(bmp.GetPixel(x, y))) n++;
            return n;
        }

        private static bool reddish(Color c)
        {
            return 180 < c.R && c.G < 90 && c.B < 90;
        }

        #endregion

        [Fact]
        public void LineBarAndXYChartsDrawSeriesAxesGridLegendAndTitle()
        {
            foreach (ChartType type in new[] { ChartType.Line, ChartType.Bar, ChartType.XY })
            {
                ExperimentView view = makeView(new ScProject("ChartTest"), type);
                view.mTitle = "Title";
                ChartControl chart = host(view);
                Bitmap image = chart.chartRenderPanel.setCapture();
                close(chart);

                Assert.True(500 < countPixels(image, reddish), type + ": series");
                Assert.True(200 < countPixels(image, c => c.R == 0xDB && c.G == 0xDB && c.B == 0xDB), type + ": grid");
                Assert.True(100 < countPixels(image, c => c.R == 0x7C && c.G == 0x7C && c.B == 0x7C), type + ": axes");
                // the title is centred on the first text line, the legend's red sample at the left below it
                Rectangle titleBand = new Rectangle(image.Width / 2 - 30, 12, 60, 20);
                Assert.True(20 < countPixels(image.Clone(titleBand, image.PixelFormat), c => c.R < 80 && c.G < 80 && c.B < 80), type + ": title");
                Assert.True(10 < countPixels(image.Clone(new Rectangle(10, 30, 30, 25), image.PixelFormat), reddish), type + ": legend");
            }
        }

        [Fact]
        public void PointReadsTheValuesAtTheClickedXAndSelectsTheTableRow()
        {
            ChartControl chart = host(makeView(new ScProject("ChartTest"), ChartType.XY));
            find<ImageCheckBox>(chart, "btn_table").Checked = true;
            click(chart, at(chart, 10, 5));

            object selection = field(chart.chartRenderPanel.mSelectRenderer, "mLineSelection");
            System.Collections.IList items = (System.Collections.IList)field(selection, "mYSelectCache");
            Assert.Equal(10.0, (double)field(selection, "mX"));
            Assert.Equal(21.0, (double)field(items[0], "mValue"));

            TableChartControl table = chart.chartRenderPanel.getTableChart();
            Assert.Equal(10, table.mSelectRowIndex);
            Bitmap tableImage = table.setCapture();
            close(chart);
            // the values are listed in the series colour, the selected row on the strong background
            Assert.True(50 < countPixels(tableImage, reddish));
            Assert.True(100 < countPixels(tableImage, c => c.ToArgb() == ExperimentView.TABLE_DATA_COLUMN_STRONG_COLOR));
        }

        [Fact]
        public void HandMovesTheRangeByTheDraggedPixels()
        {
            ExperimentView view = makeView(new ScProject("ChartTest"), ChartType.XY);
            ChartControl chart = host(view);
            find<ImageRadioButton>(chart, "btn_Hand").Checked = true;
            AxisRenderer.AxisItem xAxis = chart.chartRenderPanel.mRenderer.mAxisRenderer.mXAxis;
            double min = xAxis.PointMin(), max = xAxis.PointMax();
            double perPixel = (max - min) / xAxis.mRect.Width;

            Point p = at(chart, 10, 21);
            drag(chart, p, new Point(p.X + 100, p.Y));
            close(chart);

            ChartAxis axis = view.mAxisSet.mXAxis;
            Assert.Equal(ChartAxis.RangeType.Custom, axis.mRangeType);
            Assert.Equal(min - 100 * perPixel, axis.mCustomMin, 6);
            Assert.Equal(max - 100 * perPixel, axis.mCustomMax, 6);

            // an X axis shown as date and time moves too
            ExperimentView dated = makeView(new ScProject("ChartTest"), ChartType.XY);
            dated.mDisplayXAxisAsDateTime = true;
            ChartControl datedChart = host(dated);
            find<ImageRadioButton>(datedChart, "btn_Hand").Checked = true;
            drag(datedChart, p, new Point(p.X + 100, p.Y));
            close(datedChart);
            Assert.Equal(ChartAxis.RangeType.Custom, dated.mAxisSet.mXAxis.mRangeType);
        }

        [Fact]
        public void ZoomInSetsTheSelectedRangeAndAutoFitAndSameScaleResetIt()
        {
            ExperimentView view = makeView(new ScProject("ChartTest"), ChartType.XY);
            ChartControl chart = host(view);
            find<ImageRadioButton>(chart, "btn_ZoomIn").Checked = true;
            drag(chart, at(chart, 5, 30), at(chart, 10, 10));

            ChartAxis x = view.mAxisSet.mXAxis, y = view.mAxisSet.mYAxies[0];
            Assert.Equal(ChartAxis.RangeType.Custom, x.mRangeType);
            Assert.InRange(x.mCustomMin, 4.9, 5.1);
            Assert.InRange(x.mCustomMax, 9.9, 10.1);
            Assert.InRange(y.mCustomMin, 9.8, 10.2);
            Assert.InRange(y.mCustomMax, 29.8, 30.2);

            find<ImageButton>(chart, "btn_AutoFit").PerformClick();
            Assert.Equal(ChartAxis.RangeType.Auto, x.mRangeType);
            Assert.Equal(ChartAxis.RangeType.Auto, y.mRangeType);

            find<ImageButton>(chart, "btn_ZoomSame").PerformClick();
            AxisRenderer axes = chart.chartRenderPanel.mRenderer.mAxisRenderer;
            close(chart);
            Assert.Equal(ChartAxis.RangeType.XYSame, x.mRangeType);
            // one pixel stands for the same value on both axes
            double xPerPixel = (x.mCustomMax - x.mCustomMin) / axes.mXAxis.mRect.Width;
            double yPerPixel = (y.mCustomMax - y.mCustomMin) / axes.mYAxies[0].mRect.Height;
            Assert.Equal(xPerPixel, yPerPixel, 6);
        }

        [Fact]
        public void DeletingARangeAndASeriesReachesTheHost()
        {
            ExperimentView view = makeView(new ScProject("ChartTest"), ChartType.XY, true);
            ChartControl chart = host(view);
            ChartDataRangeDeleteEventArgs range = null;
            ChartDataDeleteEventArgs deleted = null;
            chart.ChartDataRangeDelete += (s, e) => range = e;
            chart.ChartDataDelete += (s, e) => deleted = e;

            find<ImageRadioButton>(chart, "btn_erase").Checked = true;
            drag(chart, at(chart, 5, 10), at(chart, 10, 10));
            ImageButton deleteButton = chart.chartRenderPanel.mSelectPanel.mDeleteBtn;
            Assert.True(deleteButton.Visible);
            deleteButton.PerformClick();
            Assert.Equal(view.mId, range.ViewId);
            Assert.InRange(range.X1, 4.9, 5.1);
            Assert.InRange(range.X2, 9.9, 10.1);

            int squareId = view.mTables[0].mYDatas[1].mId;
            whenDialog<ChartSettingDialog>(dlg =>
            {
                find<CheckBox>(dlg, "checkBox_delete_1").Checked = true;
                whenDialog<InputDialog>(confirm => find<Button>(confirm, "button_ok").PerformClick());
                find<Button>(dlg, "button_ok").PerformClick();
            });
            find<ImageButton>(chart, "btn_setting").PerformClick();
            close(chart);
            Assert.Equal(new[] { squareId }, deleted.ChartDataId);
        }

        [Fact]
        public void TagIsAddedAtTheNearestPoint()
        {
            ExperimentView view = makeView(new ScProject("ChartTest"), ChartType.XY);
            ChartControl chart = host(view);
            bool changed = false;
            chart.ChartDataChange += (s, e) => changed = true;
            find<ImageRadioButton>(chart, "btn_Tag").Checked = true;

            whenDialog<InputDialog>(dlg =>
            {
                find<TextBox>(dlg, "textBox_input").Text = "peak";
                find<Button>(dlg, "button_ok").PerformClick();
            });
            Point p = at(chart, 10, 21);
            mouse(chart.chartRenderPanel.mSelectPanel, "OnMouseDown", MouseButtons.Left, new Point(p.X + 5, p.Y - 5));
            close(chart);

            DataTag tag = view.mTables[0].mYDatas[0].mTags.Single();
            Assert.Equal("peak", tag.mText);
            Assert.Equal(10.0, tag.mX);
            Assert.Equal(21.0, tag.mY);
            Assert.True(changed);
        }

        [Fact]
        public void AnalysisOfALineShowsItsSlopeInTheFormulaBoxAndTheDetailDialog()
        {
            ScProject project = new ScProject("ChartTest");
            ExperimentView view = makeView(project, ChartType.XY);
            ChartControl chart = host(view);
            // as MainForm.ChartDataAnalyzeHandler
            chart.AnalyzeChartData += (s, e) =>
            {
                project.AnalyzeChartData(e.ViewId, e.ChartDataId, e.Type, e.SubType, e.AnalyzeParam, e.AnalyzeDataTitle, e.AnalyzeUnitName, e.X1, e.X2);
                chart.setToolbarAsPointer();
                chart.refreshView();
            };

            whenDialog<AnalyzeSetupForm>(dlg =>
            {
                ComboBox methods = find<ComboBox>(dlg, "comboBox_method");
                methods.SelectedItem = methods.Items.Cast<AnalyzeMethodItem>().First(m => m.Type == ANALYZE_TYPE.LINEAR);
                find<Button>(dlg, "button_ok").PerformClick();
            });
            find<ImageRadioButton>(chart, "btn_Analyze").Checked = true;
            drag(chart, at(chart, 2, 10), at(chart, 18, 10));
            chart.chartRenderPanel.mSelectPanel.mAnalyzeBtn.PerformClick();

            Assert.Equal(2, view.mTables[0].mYDatas.Count);
            System.Collections.IList boxes = (System.Collections.IList)field(chart.chartRenderPanel.mSelectRenderer, "mAnalyzeList");
            ScFormularLabel box = (ScFormularLabel)boxes[0];
            SimpleFormular formular = (SimpleFormular)field(box, "mFormular");
            Assert.Equal("y = 2x + 1", string.Concat(formular.mItems.Select(i => i.Text)));

            string detail = null;
            whenDialog<AnalyzeDetailResultDialog>(dlg =>
            {
                detail = find<TextBox>(dlg, "textBox_detail").Text;
                dlg.Close();
            });
            chart.RedrawAll(true, false);
            click(chart, new Point(box.Location.X + 3, box.Location.Y + 3));
            close(chart);
            Assert.Contains("Slope a = 2", detail);
        }

        [Fact]
        public void SettingsDialogChangesTitleAxisRangeAndSeries()
        {
            ExperimentView view = makeView(new ScProject("ChartTest"), ChartType.XY);
            ChartControl chart = host(view);
            bool changed = false;
            chart.ChartPropertyChange += (s, e) => changed = view.mId == e.ViewId;

            whenDialog<ChartSettingDialog>(dlg =>
            {
                find<TextBox>(dlg, "textBox_title").Text = "Renamed";
                find<CheckBox>(dlg, "checkBox_custom_0").Checked = true;
                find<TextBox>(dlg, "textBox_min_0").Text = "-5";
                find<TextBox>(dlg, "textBox_max_0").Text = "50";
                find<NumericUpDown>(dlg, "numeric_thickness_0").Value = 4;
                find<CheckBox>(dlg, "checkBox_visible_0").Checked = false;
                find<Button>(dlg, "button_ok").PerformClick();
            });
            find<ImageButton>(chart, "btn_setting").PerformClick();
            close(chart);

            ChartData line = view.mTables[0].mYDatas[0];
            Assert.True(changed);
            Assert.Equal("Renamed", view.mTitle);
            Assert.Equal(ChartAxis.RangeType.Custom, view.mAxisSet.mXAxis.mRangeType);
            Assert.Equal(-5.0, view.mAxisSet.mXAxis.mCustomMin);
            Assert.Equal(50.0, view.mAxisSet.mXAxis.mCustomMax);
            Assert.Equal(4, line.mLineThickness);
            Assert.False(line.mVisible);
        }

        [Fact]
        public void ScreenCaptureRaisesTheChartBitmapAndTheThumbnailShowsTheSeries()
        {
            ChartControl chart = host(makeView(new ScProject("ChartTest"), ChartType.XY));
            ChartScreenCaptureEventArgs captured = null;
            chart.ChartScreenCaptured += (s, e) => captured = e;
            find<ImageButton>(chart, "btn_GraphCapture").PerformClick();
            Bitmap thumbnail = chart.getChartThumbnail();
            close(chart);

            Assert.Null(captured.TableImage);
            Assert.True(500 < countPixels(captured.ChartImage, reddish));
            Assert.True(200 < countPixels(thumbnail, reddish));
        }

        #region rules the drawing rests on

        private static AxisRenderer drawAxes(ExperimentView view, Size size)
        {
            AxisRenderer axes = new AxisRenderer(false, view.mCreateTime, view.mDisplayXAxisAsDateTime);
            axes.setXAxis(view.mAxisSet.mXAxis);
            axes.addYAxis(view.mAxisSet.mYAxies[0], false);
            using (Bitmap bmp = new Bitmap(size.Width, size.Height))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                Rectangle rect = new Rectangle(Point.Empty, size);
                axes.draw(g, view.mChartType, ref rect);
            }
            return axes;
        }

        [Fact]
        public void NumberGridStepsAre1_2Or5TimesAPowerOfTen()
        {
            ExperimentView view = makeView(new ScProject("ChartTest"), ChartType.XY);
            AxisRenderer axes = drawAxes(view, new Size(700, 500));
            // x 0..20 plus a tenth: 600-odd pixels give up to 10 parts, 2.2 rounds up to a step of 5
            Assert.Equal(new double[] { 0, 5, 10, 15, 20 }, axes.mXAxis.mPointList);
            Assert.Equal(new[] { "0", "5", "10", "15", "20" }, axes.mXAxis.mStrPointList);

            view.mAxisSet.mXAxis.mRangeType = ChartAxis.RangeType.Custom;
            view.mAxisSet.mXAxis.mCustomMin = 0.1;
            view.mAxisSet.mXAxis.mCustomMax = 0.25;
            axes = drawAxes(view, new Size(700, 500));
            // 0.015 a part: a step of 0.02, shown with two decimals
            Assert.Equal(0.02, axes.mXAxis.mPointList[1] - axes.mXAxis.mPointList[0], 9);
            Assert.Equal("0.20", axes.mXAxis.mStrPointList[5]);
        }

        [Fact]
        public void DateGridStepsFollowTheSpanAndStartOnWholeSteps()
        {
            ExperimentView view = makeView(new ScProject("ChartTest"), ChartType.XY);
            view.mCreateTime = new DateTime(2024, 5, 1, 10, 2, 0);
            view.mDisplayXAxisAsDateTime = true;
            view.mAxisSet.mXAxis.mRangeType = ChartAxis.RangeType.Custom;
            view.mAxisSet.mXAxis.mCustomMin = 0;
            view.mAxisSet.mXAxis.mCustomMax = 3000;  // 50 minutes: ticks every 5 minutes

            AxisRenderer axes = drawAxes(view, new Size(700, 500));
            double[] points = axes.mXAxis.mPointList;
            Assert.Equal(180.0, points[0]);          // 10:05
            Assert.Equal(300.0, points[1] - points[0]);
            Assert.Equal("10시 05분", axes.mXAxis.mStrPointList[0]);

            view.mAxisSet.mXAxis.mCustomMax = 3 * 24 * 3600;  // 3 days: ticks every 8 hours at 0, 8, 16 h
            axes = drawAxes(view, new Size(700, 500));
            Assert.Equal(8 * 3600.0, axes.mXAxis.mPointList[1] - axes.mXAxis.mPointList[0]);
            Assert.Equal(0, (int)view.mCreateTime.AddSeconds(axes.mXAxis.mPointList[0]).TimeOfDay.TotalSeconds % (8 * 3600));
        }

        [Fact]
        public void ScreenPositionsAndValuesConvertBothWays()
        {
            ExperimentView view = makeView(new ScProject("ChartTest"), ChartType.XY);
            AxisRenderer axes = drawAxes(view, new Size(700, 500));
            int chartDataId = view.mTables[0].mYDatas[0].mId;
            AxisRenderer.AxisItem y = axes.mYAxies[0];

            int px, py;
            Assert.Equal(0, axes.getScreenXByXAxisValue(7.5, out px));
            double value;
            Assert.Equal(0, axes.getXAxisValueByScreenPos(px, out value));
            Assert.Equal(7.5, value, 1);

            // Y grows upwards: the top of the axis is its maximum, the bottom its minimum
            axes.getYAxisValueByScreenPos(chartDataId, y.mRect.Top, out value);
            Assert.Equal(y.PointMax(), value, 9);
            axes.getScreenYByYAxisValue(chartDataId, y.PointMin(), out py);
            Assert.Equal(y.mRect.Bottom, py);

            // outside the axis the result tells the side
            Assert.Equal(-1, axes.getXAxisValueByScreenPos(axes.mXAxis.mRect.Left - 5, out value));
            Assert.Equal(1, axes.getScreenXByXAxisValue(1000, out px));
        }

        #endregion
    }
}
