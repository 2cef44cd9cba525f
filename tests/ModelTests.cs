using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using com.bridara.scapp.model;
using com.bridara.scsdk;
using DocumentFormat.OpenXml.Packaging;
using X = DocumentFormat.OpenXml.Spreadsheet;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The app model (009): measured values into views, analyses, project files, CSV and Excel.
    /// The SDK is up as in the programs (time unit, unit look-up on loading): one SMBLSDK a process.
    /// </summary>
    [Collection("SMBLSDK")]
    public class ModelTests : IDisposable
    {
        public ModelTests()
        {
            Assert.Equal(0, SMBLSDK.initialize(com.bridara.common.SupportLanguage.ENGLISH));
        }

        public void Dispose()
        {
            SMBLSDK.release();
            TMP.Delete(true);
        }

        /// <summary>A sensor as the SDK hands it on: one block of unit values a sample.</summary>
        private class ModelSensor : SensorDInfo
        {
            private readonly SensorUnitDInfo[] mUnits;
            private readonly List<double[]> mBlocks = new List<double[]>();

            public ModelSensor(int unitCount)
            {
                mUnits = new SensorUnitDInfo[unitCount];
                for (int u = 0; u < unitCount; u++)
                {
                    UnitRange range = new UnitRange { digit = 2, unitInfo = new ScUnitInfo(AbstractSeriesData.UNIT_ID_CUSTOM, "u" + u, "Unit" + u) };
                    mUnits[u] = new SensorUnitDInfo(new SensorUnit { unit_subname = "Unit" + u }, new UnitRangeListDInfo(new List<UnitRange> { range }));
                }
            }

            public ModelSensor add(params double[] values) { mBlocks.Add(values); return this; }

            private class Block : DataBlock
            {
                public double[] mValues; public double mTime;
                public double getTimeOffset() => mTime;
                public int maxUnitCount() => mValues.Length;
                public int getUnitCount() => mValues.Length;
                public double getData(int index) => mValues[index];
                public int copyData(double[] array) { mValues.CopyTo(array, 0); return mValues.Length; }
            }

            public int dataCount() => mBlocks.Count;
            public DataBlock getData(int index) => new Block { mValues = mBlocks[index], mTime = index };
            public int getUnitCount() => mUnits.Length;
            public SensorUnitDInfo getUnit(int unitIndex) => mUnits[unitIndex];
            public string getName() => "Sensor";
            public bool isNeedToIncrByOne() => false;
            public bool isNeedToCustomX() => false;
            public int getChannel() => 0;
            public SENSOR_ID_CODE getSensorId() => throw new NotSupportedException();
            public bool isKType() => false;
            public string getFullName() => getName();
            public string getTTSText() => getName();
            public string getManualFileName() => null;
            public bool isSameUnit(int unitIndex1, int unitIndex2) => unitIndex1 == unitIndex2;
            public bool canRangeChange() => false;
            public bool canShowGauge() => false;
            public bool canUserCalibration() => false;
            public bool canZeroSet() => false;
            public bool canSpecialFunction() => false;
            public string formatData(int dataIndex, bool isBriefFormat, bool showAbsValue) => throw new NotSupportedException();
            public string formatData(int dataIndex, bool isBriefFormat, string multiUnitDelimitor, bool showAbsValue) => throw new NotSupportedException();
            public double[] getCalibrationPointValues() => null;
            public double getBarometerParam() => 0;
            public void setBarometerParam(double value) { }
            public bool isPhotogateSensor() => false;
            public bool isDropCounterSensor() => false;
            public double getPhotogateParam(int paramIndex) => 0;
            public void setPhotogateParam(int paramIndex, double value) { }
            public SensorDInfo makeClone() => this;
        }

        private readonly DirectoryInfo TMP = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "modeltest_" + Guid.NewGuid().ToString("N")));

        /// <summary>A timed measurement at hz: sample i of unit k is units[k](i / hz).</summary>
        private static ExperimentView measure(ScProject project, double hz, int count, params Func<double, double>[] units)
        {
            MeasureSetting setting = new MeasureSetting();
            setting.Sampling.setHz(hz);
            ModelSensor sensor = new ModelSensor(units.Length);
            SensorDInfo[] infos = { sensor, null, null, null };
            ExperimentView view = project.createNewActivity(setting, infos);
            for (int i = 0; i < count; i++)
                sensor.add(units.Select(f => f(i / hz)).ToArray());
            project.onMeasureData(infos, false);
            project.finishActicity();
            return view;
        }

        private static ChartDataTable table(ExperimentView view) => view.mTables[0];

        private static double[] values(AbstractSeriesData data)
        {
            double[] ret = new double[data.getCount()];
            for (int i = 0; i < ret.Length; i++)
                ret[i] = data.get(i);
            return ret;
        }

        private static void near(double expected, double actual, double tolerance = 1e-6)
        {
            Assert.True(Math.Abs(expected - actual) <= tolerance * (1 + Math.Abs(expected)), $"expected {expected}, got {actual}");
        }

        /// <summary>Analyses Y series yIndex of the view over [x1, x2] and returns the new series.</summary>
        private static AbstractSeriesData analyze(ScProject project, ExperimentView view, int yIndex, ANALYZE_TYPE type, double[] param = null,
            double x1 = 0, double x2 = 1e9, ANALYZE_CONVERSION_TYPE sub = ANALYZE_CONVERSION_TYPE.AnB)
        {
            project.AnalyzeChartData(view.mId, table(view).mYDatas[yIndex].mId, type, sub, param, "result", "", x1, x2);
            return type == ANALYZE_TYPE.DATACONVERSION_X ? table(view).mXData.Data : table(view).mYDatas.Last().Data;
        }

        private ScProject saveAndLoad(ScProject project)
        {
            string path = Path.Combine(TMP.FullName, Guid.NewGuid().ToString("N") + ".scp");
            using (FileStream file = new FileStream(path, FileMode.Create))
                Assert.True(project.SaveFile(file, true));
            using (FileStream file = new FileStream(path, FileMode.Open))
                return ScProject.LoadFile(file, TMP, true);
        }

        /// <summary>The first view's series as they come back from the saved project file.</summary>
        private List<ChartData> reloaded(ScProject project) => table(saveAndLoad(project).mViewList[0]).mYDatas;

        [Fact]
        public void NewProjectIsEmptyAndNamedAfterItsKind()
        {
            ScProject project = new ScProject("Project");
            Assert.True(project.empty());
            Assert.StartsWith("Project", project.getName());
            Assert.Equal(-1, project.mContentID);
        }

        [Fact]
        public void TimedMeasurementBecomesAViewWithTimeAndOneSeriesAUnit()
        {
            ScProject project = new ScProject("m");
            ExperimentView view = measure(project, 5, 4, t => 10 * t, t => -t);

            Assert.Same(view, project.mViewList.Single());
            Assert.Equal(new[] { 0, 0.2, 0.4, 0.6 }, values(table(view).mXData.Data).Select(v => Math.Round(v, 9)));
            Assert.Equal(new[] { 0, 2, 4, 6.0 }, values(table(view).mYDatas[0].Data).Select(v => Math.Round(v, 9)));
            Assert.Equal(new[] { 0, -0.2, -0.4, -0.6 }, values(table(view).mYDatas[1].Data).Select(v => Math.Round(v, 9)));
            Assert.Equal(3, project.DataList.Length);
            Assert.True(project.mNeedToSave);
        }

        [Fact]
        public void EventMeasurementCountsNumbersOrNamesItsPoints()
        {
            foreach (MEASURE_TOUCH_EVENT_OPTION option in new[] { MEASURE_TOUCH_EVENT_OPTION.COUNT, MEASURE_TOUCH_EVENT_OPTION.CACHE_P, MEASURE_TOUCH_EVENT_OPTION.CACHE_H })
            {
                ScProject project = new ScProject("e");
                MeasureSetting setting = new MeasureSetting { MeasureType = MEASURE_EVENT_TYPE.BASIC_EVENT, TouchEvent_Option = option, TouchEvent_Title = "Trial" };
                ModelSensor sensor = new ModelSensor(1);
                SensorDInfo[] infos = { sensor };
                ExperimentView view = project.createNewActivity(setting, infos);
                double[] xs = { 5, 2, 5 };
                for (int i = 0; i < 3; i++)
                {
                    sensor.add(100 + i);
                    if (option == MEASURE_TOUCH_EVENT_OPTION.COUNT) project.onEventMeasureData(infos);
                    else if (option == MEASURE_TOUCH_EVENT_OPTION.CACHE_P) project.onEventMeasureData(xs[i], infos);
                    else project.onEventMeasureData("trial " + i, infos);
                }
                AbstractSeriesData x = table(view).mXData.Data, y = table(view).mYDatas[0].Data;
                Assert.Equal("Trial", x.mTitle);
                if (option == MEASURE_TOUCH_EVENT_OPTION.COUNT)
                {
                    Assert.Equal(new double[] { 1, 2, 3 }, values(x));
                    Assert.Equal(new double[] { 100, 101, 102 }, values(y));
                }
                else if (option == MEASURE_TOUCH_EVENT_OPTION.CACHE_P)
                {
                    // Points stay sorted by the number; the same number again replaces its point.
                    Assert.Equal(new double[] { 2, 5 }, values(x));
                    Assert.Equal(new double[] { 101, 102 }, values(y));
                }
                else
                {
                    Assert.Equal("trial 2", x.getTag(2));
                    Assert.Equal(new double[] { 100, 101, 102 }, values(y));
                }
            }
        }

        [Fact]
        public void XYMeasurementPutsTheChosenUnitOnTheXAxis()
        {
            ScProject project = new ScProject("xy");
            MeasureSetting setting = new MeasureSetting { XYSetting_Channel = 0, XYSetting_Unit = 1 };
            ModelSensor sensor = new ModelSensor(2).add(1, 10).add(2, 20).add(3, 30);
            SensorDInfo[] infos = { sensor };
            ExperimentView view = project.createNewActivity(setting, infos);
            project.onMeasureData(infos, false);
            sensor.add(4, 40);
            project.onEventMeasureData_xy(infos);

            Assert.Equal(new double[] { 10, 20, 30, 40 }, values(table(view).mXData.Data));
            Assert.Equal(new double[] { 1, 2, 3, 4 }, values(table(view).mYDatas.Single().Data));
        }

        [Fact]
        public void SavedProjectOpensWithItsViewsSeriesTagsAnalysesAndReportParameters()
        {
            ScProject project = new ScProject("s");
            ExperimentView view = measure(project, 10, 21, t => 2 * t + 1, t => t * t);
            table(view).mYDatas[1].addTag(new DataTag("top", 2, 4, 5, 6));
            analyze(project, view, 0, ANALYZE_TYPE.LINEAR);
            analyze(project, view, 1, ANALYZE_TYPE.STATISTICS);
            string image = Path.Combine(TMP.FullName, "photo.png");
            using (Bitmap bitmap = new Bitmap(3, 2)) { bitmap.SetPixel(1, 1, Color.Red); bitmap.Save(image); }
            project.setReportParameter(new ReportParameter("name", ParameterType.Text, "Kim"));
            project.setReportParameter(new ReportParameter("photo", ParameterType.Image, image));

            ScProject loaded = saveAndLoad(project);

            ExperimentView view2 = loaded.mViewList.Single();
            Assert.Equal(view.mId, view2.mId);
            Assert.Equal(ChartType.Line, view2.mChartType);
            Assert.Equal(4, table(view2).mYDatas.Count);
            for (int i = 0; i <= 20; i++)
                near(i * i / 100.0, table(view2).mYDatas[1].Data.get(i), 1e-6);
            Assert.Equal("top", table(view2).mYDatas[1].mTags.Single().mText);
            Assert.Equal("Time(s)", table(view2).mXData.Data.mUnitInfo.ToString());   // found again in the SDK
            SeriesData_Polynomial line = (SeriesData_Polynomial)table(view2).mYDatas[2].Data;
            near(1, line.mCoefficients[0], 1e-5);
            near(2, line.mCoefficients[1], 1e-5);
            near(2 * 1.5 + 1, line.get(15), 1e-5);
            SeriesData_Statistics stats = (SeriesData_Statistics)table(view2).mYDatas[3].Data;
            near(4, stats.mMax, 1e-5);
            Assert.Equal(20, stats.mMaxIndex);
            Assert.Equal("Kim", loaded.getReportParameter("name").TextValue);
            using (Image photo = loaded.getReportParameter("photo").ImageValue)
                Assert.Equal(Color.Red.ToArgb(), ((Bitmap)photo).GetPixel(1, 1).ToArgb());
            Assert.False(loaded.mNeedToSave);
        }

        [Fact]
        public void MergedProjectKeepsBothProjectsViewsThroughSaving()
        {
            ScProject first = new ScProject("a");
            measure(first, 1, 3, t => t);
            ScProject second = new ScProject("b");
            measure(second, 2, 4, t => 7);
            second = saveAndLoad(second);

            // As the main form adds an opened project to the current one.
            first.mViewList.AddRange(second.mViewList);
            first.datalinkRebuild();
            ScProject merged = saveAndLoad(first);

            Assert.Equal(2, merged.mViewList.Count);
            Assert.Equal(new double[] { 0, 1, 2 }, values(table(merged.mViewList[0]).mYDatas[0].Data));
            Assert.Equal(new double[] { 7, 7, 7, 7 }, values(table(merged.mViewList[1]).mYDatas[0].Data));
        }

        [Fact]
        public void DeletingARangeASeriesAndAChart()
        {
            ScProject project = new ScProject("d");
            ExperimentView view = measure(project, 10, 41, t => t, t => -t);

            project.DeleteChartDataRange(view.mId, 1.0, 2.0);       // 11 points
            Assert.Equal(30, table(view).mXData.Data.getCount());
            Assert.Equal(0.9, table(view).mYDatas[0].Data.get(9), 9);
            Assert.Equal(2.1, table(view).mYDatas[0].Data.get(10), 9);
            project.DeleteChartDataRange(view.mId, 2.55, 100);      // a range past the end stops at the last point
            Assert.Equal(26, table(view).mYDatas[0].Data.getCount());

            project.DeleteChartData(view.mId, table(view).mYDatas[1].mId);
            Assert.Single(table(view).mYDatas);
            Assert.Equal(2, project.DataList.Length);

            project.DeleteChart(view.mId);
            Assert.True(project.empty());
            Assert.Empty(project.DataList);
        }

        private static readonly Dictionary<string, Func<double, double>> SHAPES = new Dictionary<string, Func<double, double>>
        {
            ["line"] = x => 2 * x + 1,
            ["parabola"] = x => 3 * x * x - 2 * x + 1,
            ["cubic"] = x => x * x * x - 2 * x + 1,
            ["log"] = x => 3 + 2 * Math.Log(Math.Max(x, 0.05)),
            ["power"] = x => 2 * Math.Pow(x, 1.5),
            ["exp"] = x => 2 * Math.Exp(0.5 * x),
            ["decay"] = x => 1 + 4 * Math.Exp(-x),
            ["charge"] = x => 5 * (1 - Math.Exp(-x)),
        };

        [Theory]
        [InlineData(ANALYZE_TYPE.LINEAR, "line")]
        [InlineData(ANALYZE_TYPE.QUADRATIC, "parabola")]
        [InlineData(ANALYZE_TYPE.POLYNOMIAL, "cubic")]
        [InlineData(ANALYZE_TYPE.LOG, "log")]
        [InlineData(ANALYZE_TYPE.POWER, "power")]
        [InlineData(ANALYZE_TYPE.EXP_AB, "exp")]
        [InlineData(ANALYZE_TYPE.EXP_ABC, "decay")]
        [InlineData(ANALYZE_TYPE.EXP_ABCD, "decay")]
        [InlineData(ANALYZE_TYPE.BATTERY_EXP_CHARGE, "charge")]
        [InlineData(ANALYZE_TYPE.BATTERY_EXP_DISCHARGE, "decay")]
        public void CurveFitGivesTheCurveTheDataCameFrom(ANALYZE_TYPE type, string shape)
        {
            Func<double, double> f = SHAPES[shape];
            ScProject project = new ScProject("fit");
            ExperimentView view = measure(project, 10, 41, f);

            analyze(project, view, 0, type, new[] { 3.0 }, 0.1, 4.05);
            AbstractAnalyzedData fit = (AbstractAnalyzedData)reloaded(project).Last().Data;

            Assert.Equal(type, fit.getAnalyzeType());
            Assert.Equal(1, fit.mStartIndex);
            Assert.Equal(40, fit.mEndIndex);
            for (int i = 1; i <= 40; i++)
                near(f(i / 10.0), fit.get(i), 1e-6);
            near(f(5), fit.calcByX(5), 1e-6);
        }

        [Fact]
        public void DampedOscillationFindsFrequencyAndDecay()
        {
            ScProject project = new ScProject("osc");
            ExperimentView view = measure(project, 20, 301, t => 2 * Math.Exp(-0.1 * t) * Math.Sin(2 * Math.PI * t));

            analyze(project, view, 0, ANALYZE_TYPE.OSC);
            SeriesData_Oscillationn osc = (SeriesData_Oscillationn)reloaded(project).Last().Data;

            near(1, osc.mCoefficients[1]);
            near(2 * Math.PI, osc.mOmega, 1e-5);
            near(0.1, osc.mBeta, 1e-3);
        }

        [Fact]
        public void StatisticsOfTheRange()
        {
            double[] ys = { 2, 4, 4, 4, 5, 5, 7, 9 };
            ScProject project = new ScProject("st");
            ExperimentView view = measure(project, 1, ys.Length, t => ys[(int)Math.Round(t)]);

            SeriesData_Statistics s = (SeriesData_Statistics)analyze(project, view, 0, ANALYZE_TYPE.STATISTICS);

            near(5, s.mMean); near(2, s.mMin); near(9, s.mMax);
            Assert.Equal(0, s.mMinIndex); Assert.Equal(7, s.mMaxIndex);
            near(4, s.mDispersion); near(2, s.mStandardDeviation); near(Math.Sqrt(32 / 7.0), s.mSTD);
            near(4, s.mModeValue); Assert.Equal(3, s.mModeCount);
            near(5.5, s.mMedian);
            near(5, s.get(3));
        }

        [Fact]
        public void IntegralAccumulatedIntegralAndDerivative()
        {
            ScProject project = new ScProject("calc");
            ExperimentView view = measure(project, 10, 41, t => t - 2, t => t * t);

            analyze(project, view, 0, ANALYZE_TYPE.INTEGRAL_N1);
            analyze(project, view, 0, ANALYZE_TYPE.INTEGRAL_N2);
            analyze(project, view, 1, ANALYZE_TYPE.DERIVATEVE_N1);
            List<ChartData> results = reloaded(project);
            AbstractSeriesData integral = results[2].Data, area = results[3].Data, slope = results[4].Data;

            near(0, integral.get(40));          // the area below the axis cancels the one above
            near(-2, integral.get(20));
            near(4, area.get(40));
            near(0, slope.get(0));
            for (int i = 1; i <= 40; i++)
                near((2 * i - 1) / 10.0, slope.get(i));   // backward difference of t^2
        }

        [Fact]
        public void PotentialKineticAndMechanicalEnergy()
        {
            ScProject project = new ScProject("energy");
            ExperimentView view = measure(project, 10, 11, t => 3 * t);   // height, speed 3
            double[] massAndG = { 2, 9.8 };

            foreach (ANALYZE_TYPE type in new[] { ANALYZE_TYPE.LAWOFENERGY_EP, ANALYZE_TYPE.LAWOFENERGY_EK, ANALYZE_TYPE.LAWOFENERGY_EM })
                analyze(project, view, 0, type, massAndG);
            List<ChartData> results = reloaded(project);
            AbstractSeriesData ep = results[1].Data, ek = results[2].Data, em = results[3].Data;

            for (int i = 0; i <= 10; i++)
            {
                near(2 * 9.8 * 0.3 * i, ep.get(i));
                near(0.5 * 2 * 9, ek.get(i));
                near(2 * 9.8 * 0.3 * i + 9, em.get(i));
            }
            Assert.Equal(ANALYZE_TYPE.LAWOFENERGY_EM, ((AbstractAnalyzedData)em).getAnalyzeType());
        }

        [Fact]
        public void XAndYDataConversions()
        {
            ScProject project = new ScProject("conv");
            ExperimentView view = measure(project, 1, 4, t => t + 1, t => 2);
            int second = table(view).mYDatas[1].mId;

            AbstractSeriesData y = analyze(project, view, 0, ANALYZE_TYPE.DATACONVERSION_Y, new double[] { 3, 2, -1 });
            Assert.Equal(new double[] { 2, 11, 26, 47 }, values(y));     // 3*y^2 - 1
            var ops = new Dictionary<ANALYZE_CONVERSION_TYPE, double[]>
            {
                [ANALYZE_CONVERSION_TYPE.Sum] = new double[] { 3, 4, 5, 6 },
                [ANALYZE_CONVERSION_TYPE.Minus] = new double[] { -1, 0, 1, 2 },
                [ANALYZE_CONVERSION_TYPE.Multi] = new double[] { 2, 4, 6, 8 },
                [ANALYZE_CONVERSION_TYPE.Divide] = new double[] { 0.5, 1, 1.5, 2 },
            };
            foreach (var op in ops)
                Assert.Equal(op.Value, values(analyze(project, view, 0, ANALYZE_TYPE.DATACONVERSION_Y, new double[] { second }, sub: op.Key)));

            AbstractAnalyzedData line = (AbstractAnalyzedData)analyze(project, view, 0, ANALYZE_TYPE.LINEAR);
            AbstractSeriesData x = analyze(project, view, 0, ANALYZE_TYPE.DATACONVERSION_X, new double[] { 2, 1, 1 });
            Assert.Equal(new double[] { 1.0000000002, 3, 5, 7 }, values(x).Select(v => Math.Round(v, 10)));  // 2*x + 1, x = 0 read as 1e-10
            near(4, line.get(1));     // the fitted line y = x + 1 now reads the new X
            Assert.Equal(values(x), values(table(saveAndLoad(project).mViewList[0]).mXData.Data));
        }

        [Fact]
        public void CsvExportWritesEveryValueUnderATitleLine()
        {
            ScProject project = new ScProject("csv");
            measure(project, 2, 3, t => 1.5 * t);

            string file = project.exportCSVFile(Path.Combine(TMP.FullName, "out.csv"), false);

            string sep = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            string[] lines = File.ReadAllLines(file);
            Assert.Equal(new[] { "", "", "", $"Number{sep}Time(s){sep}Unit0 u0", $"1{sep}0.0{sep}0.00", $"2{sep}0.5{sep}0.75", $"3{sep}1.0{sep}1.50" }, lines);
        }

        [Fact]
        public void ExcelWorkbookImportsAsAViewOfItsColumns()
        {
            string path = Path.Combine(TMP.FullName, "import.xlsx");
            object[][] rows =
            {
                new object[] { "Number", "Time(s)", "Temperature °C", "Light lx" },
                new object[] { 1, 0, 20.5, 100 },
                new object[] { 2, 0.5, 21, 150 },
                new object[] { 3, 1, 21.5, null },  // a shorter column: a blank cell
            };
            using (SpreadsheetDocument doc = SpreadsheetDocument.Create(path, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart book = doc.AddWorkbookPart();
                book.Workbook = new X.Workbook();
                WorksheetPart sheet = book.AddNewPart<WorksheetPart>();
                X.SheetData data = new X.SheetData();
                foreach (object[] row in rows)
                    data.Append(new X.Row(row.Where(v => v != null).Select(v => v is string s
                        ? new X.Cell { DataType = X.CellValues.InlineString, InlineString = new X.InlineString(new X.Text(s)) }
                        : new X.Cell { CellValue = new X.CellValue(Convert.ToDouble(v)) })));
                sheet.Worksheet = new X.Worksheet(data);
                book.Workbook.AppendChild(new X.Sheets(new X.Sheet { Id = book.GetIdOfPart(sheet), SheetId = 1, Name = "Data" }));
            }

            ScProject project = ScProject.excelLoadFile(path, path, TMP, true);

            ChartDataTable imported = table(project.mViewList.Single());
            Assert.Equal(new[] { 0, 0.5, 1 }, values(imported.mXData.Data));
            Assert.Equal("s", imported.mXData.Data.mUnitInfo.display_text);
            Assert.Equal(new[] { 20.5, 21, 21.5 }, values(imported.mYDatas[0].Data));
            Assert.Equal(new[] { 100.0, 150 }, values(imported.mYDatas[1].Data));
            Assert.Equal("Light", imported.mYDatas[1].Data.getTitle());
            Assert.Equal("lx", imported.mYDatas[1].Data.mUnitInfo.display_text);
        }

        [Fact]
        public void AnalysisWithTooFewPointsIsRefusedAndAWideRangeStopsAtTheData()
        {
            ScProject project = new ScProject("few");
            ExperimentView view = measure(project, 10, 41, t => Math.Sin(t));

            var few = Assert.Throws<InvalidAnalyzeDataSourceException>(() => analyze(project, view, 0, ANALYZE_TYPE.LINEAR, null, 1.0, 1.1));
            Assert.Equal(InvalidAnalyzeDataSourceException.NotEnoughData, few.ExceptionID);
            var peaks = Assert.Throws<InvalidAnalyzeDataSourceException>(() => analyze(project, view, 0, ANALYZE_TYPE.OSC));
            Assert.Equal(InvalidAnalyzeDataSourceException.NotEnoughData, peaks.ExceptionID);
            Assert.Single(table(view).mYDatas);

            AbstractAnalyzedData wide = (AbstractAnalyzedData)analyze(project, view, 0, ANALYZE_TYPE.STATISTICS, null, -50, 50);
            Assert.Equal(0, wide.mStartIndex);
            Assert.Equal(40, wide.mEndIndex);
        }

        [Fact]
        public void FileThatIsNotAProjectOpensAsNothing()
        {
            string path = Path.Combine(TMP.FullName, "notes.scp");
            File.WriteAllText(path, "shopping list");
            using (FileStream file = new FileStream(path, FileMode.Open))
                Assert.Null(ScProject.LoadFile(file, TMP, true));
            Assert.Null(ScProject.excelLoadFile(path, path, TMP, true));
        }
    }
}
