/*
 * Holds one chart view of an experiment: its chart type, a list of ChartDataTable objects that
 * each pair one x series with its y series, and a ChartAxisSet that is told about series as they
 * are added or removed. Series enter through addData, which merges into a table whose x data
 * accepts them or else starts a new table. They leave through deleteData or deleteDataRange, which
 * also drop references so the project can discard series nothing uses. analyzeChartData runs
 * Analyzer over a chosen x range and feeds the result back either through addData or by replacing
 * a table's x data. The view is stored with XmlSerializer, so after loading, onLoadPostProcess has
 * to run to relink the tables and the axis set to this view and the project.
 */
using com.bridara.common;
using com.bridara.scapp.model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;


namespace com.bridara.scapp.model
{
    /// <summary>
    /// The public fields carrying XmlElement attributes form the stored state, and the XML elements
    /// come out in their Order values, starting with the axis set, not in declaration order.
    /// </summary>
    [XmlRoot]
    public class ExperimentView
    {
        private const string TAG = "ExperimentView";
        /// <summary>
        /// Cells are split by the current culture's list separator rather than a fixed comma, so a
        /// culture whose separator is a semicolon gets semicolon-separated files.
        /// </summary>
        private static readonly string CSV_COMMA = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        /// <summary>
        /// Wraps the tag text that replaces the first value column for tagged x data.
        /// </summary>
        private const string CSV_DQOUTE = "\"";


        /// <summary>
        /// Four rows of four packed colour values, stored as uint because these values exceed
        /// int.MaxValue.
        /// </summary>
        public static uint[,] CHART_LINE_COLOR = new uint[,]
        {
            { 
                0xff0f3cad,
                0xffff0087,
                0xff998337,
                0xff5fd156,
            },
            {
                0xffdf1000,
                0xffff5800,
                0xffbbc200,
                0xff1eb594,
            },
            {
                0xffffb221,
                0xff762b11,
                0xffffd925,
                0xff529913,
            },
            {
                0xff134f37,
                0xff0f3cad,
                0xffffb221,
                0xffdf1000,
            }
        };

        /// <summary>
        /// analyzeChartData takes these entries in turn and wraps back to the first after the
        /// fourth.
        /// </summary>
        public static uint[] ANALYZE_LINE_COLOR = 
        {
            0xffad103c,
            0xfff3b200,
            0xff77b900,
            0xff2572eb,
        };

        public const int VIEW_ID_UNDEFINED = -1;

        /// <summary>
        /// unchecked keeps the 32-bit pattern of a literal above int.MaxValue, storing it as a
        /// negative int.
        /// </summary>
        public const int BACKGROUND_COLOR = unchecked((int)0xffffffff);
        public const int GRAPHAREA_BG_COLOR = unchecked((int)0xff282828);
        public const int GRAPHAREA_BORDER_COLOR = unchecked((int)0xff7c7c7c);
        public const int GRAPHAREA_GRID_COLOR = unchecked((int)0xffdbdbdb);
        public const int GRAPHAREA_SELECTION_COLOR = unchecked((int)0x26d9f6ff);

        public const int GRAPH_PICKING_VALUE_BORDER_COLOR = unchecked((int)0xff7c7c7c);
        public const int GRAPH_PICKING_VALUE_BOX_COLOR = unchecked((int)0xc0d3d3d3);

        public const int TABLE_COLUMN_HEADER_COLOR = unchecked((int)0xff6b6b6b);
        public const int TABLE_X_COLUMN_COLOR = unchecked((int)0xffa3a3a3);
        public const int TABLE_DATA_COLUMN_COLOR = unchecked((int)0xffdbdbdb);
        public const int TABLE_X_COLUMN_STRONG_COLOR = unchecked((int)0xff515151);
        public const int TABLE_DATA_COLUMN_STRONG_COLOR = unchecked((int)0xff515151);
        public const int TABLE_SELECTED_DATA_TEXT_COLOR = unchecked((int)0xffffffff);

        public const float GRAPH_AXIS_LINE_THICKNESS = 1f;
        public const float GRAPH_AXIS_BORDER_THICKNESS = 2f;
        public const int GRAPH_AXIS_DEFAULT_COLOR = unchecked((int)0xff444444);

        /// <summary>
        /// Set from SystemUtil.uniqueId by the chart-type constructor; the parameterless
        /// constructor leaves it 0 until XML fills it.
        /// </summary>
        [XmlElement(ElementName = "UniqueId", Order = 4)]
        public int mId;

        /// <summary>
        /// Only this long form is written to XML; get and set convert through SystemUtil to and
        /// from mCreateTime, which is the value the rest of the code reads.
        /// </summary>
        [XmlElement(ElementName = "CreateTime", Order = 9)]
        public long CreateTime {
            get { return SystemUtil.convertDateTime_to_UnixTimestamp(mCreateTime); }
            set { mCreateTime = SystemUtil.convertUnixTimestamp_to_DateTime(value); }
        }

        [XmlElement(ElementName = "Title", Order = 6)]
        public string mTitle;

        [XmlElement(ElementName = "ChartType", Order = 2)]
        public ChartType mChartType;

        /// <summary>
        /// Each table groups y series that share one x series; lookups by chart data id scan the
        /// tables in list order and take the first match.
        /// </summary>
        [XmlArray(ElementName = "DataTableList", Order = 3)]
        public List<ChartDataTable> mTables;

        [XmlElement(ElementName = "ChartAxisSet", Order = 1)]
        public ChartAxisSet mAxisSet;

        [XmlElement(ElementName = "Visible", Order = 5)]
        public bool mVisible;

        [XmlElement(ElementName = "HideLegend", Order = 7)]
        public bool mHideLegend;

        [XmlElement(ElementName = "Description", Order = 8)]
        public string mDescription;

        /// <summary>
        /// Stays at default(DateTime), year 1, when the XML has no CreateTime element;
        /// onLoadPostProcess replaces such a value.
        /// </summary>
        [XmlIgnore]
        public DateTime mCreateTime;

        /// <summary>
        /// XmlSerializer needs this constructor; it leaves every field at its default until
        /// deserialization fills it.
        /// </summary>
        public ExperimentView()
        {
        }

        /// <summary>
        /// Values 0 to 2 are what gets stored; each alias below has the same number as the name it
        /// is set to, so OnlyTime compares equal to DateAndTime.
        /// </summary>
        public enum TimeDisplayOpt
        {
            Hide = 0,
            DateOnly = 1,
            DateAndTime = 2,
            // names the chart part uses
            [XmlIgnore] None = Hide,
            [XmlIgnore] OnlyDate = DateOnly,
            [XmlIgnore] OnlyTime = DateAndTime,
        }

        [XmlElement(ElementName = "TimeDisplayOpt", Order = 10)]
        public TimeDisplayOpt mTimeDisplayOpt;

        [XmlElement(ElementName = "XAxisAsDate", Order = 11)]
        public bool mDisplayXAxisAsDateTime;

        /// <summary>
        /// Builds a new visible view with a fresh id and the current local time; mTables starts
        /// empty, so isEmpty is true until data is added.
        /// </summary>
        public ExperimentView(ChartType chartType)
        {
            mId = SystemUtil.uniqueId();
            mChartType = chartType;
            mTables = new List<ChartDataTable>();
            mAxisSet = new ChartAxisSet(false);
            mVisible = true;
            mCreateTime = System.DateTime.Now;
            mDisplayXAxisAsDateTime = false;
        }

        //------------------------------------------------------------------------------------
        internal void addDataTable(ChartDataTable dataTable)
        {
            // The table is listed first, then its x series and each y series are registered with
            // the axis set; y series get id 0 here, unlike the merge path in addData.
            mTables.Add(dataTable);
            mAxisSet.addXData(dataTable.mXData);
            foreach (ChartData chartData in dataTable.mYDatas) {
                mAxisSet.addYData(chartData, 0);
            }
        }

        //------------------------------------------------------------------------------------
        public ChartData getChartData(int chartDataId)
        {
            // Starts as null so a view with no tables returns null; the loop stops at the first
            // table whose lookup is non-null.
            ChartData chartData = null;
            foreach (ChartDataTable dataTable in mTables) {
                chartData = dataTable.getChartData(chartDataId);
                if (chartData != null) {
                    break;
                }
            }
            return chartData;
        }

        //------------------------------------------------------------------------------------
        public int[] getAllDataIds()
        {
            // Collects the ids of the underlying series (Data.mId), not ChartData ids, so views
            // showing the same series can be compared; x series are left out.
            List<int> dataIds = new List<int>();

            foreach (ChartDataTable dataTable in mTables) {

                foreach (ChartData chartData in dataTable.mYDatas) {
                    dataIds.Add(chartData.Data.mId);
                }
            }

            return dataIds.ToArray();
        }

        //------------------------------------------------------------------------------------
        public ChartDataTable getTableByChartDataId(int chartDataId)
        {
            // Returns the first table that holds the id, or null; deleteData and analyzeChartData
            // use this to find the owning table.
            foreach (ChartDataTable dataTable in mTables) {
                if (dataTable.hasChartData(chartDataId)) {
                    return dataTable;
                }
            }
            return null;
        }

        //------------------------------------------------------------------------------------
        internal ChartDataTable findMersableTable(ChartData xData)
        {
            // Line and XY charts never merge into an x series that has tags, which the CSV export
            // treats as time data.
            if (ChartType.Line == mChartType || ChartType.XY == mChartType) {
                if (xData.mData.hasTag()) {
                    return null;
                }
            }

            // Otherwise the first table whose x series reports canMerge wins; null tells addData
            // to start a new table.
            foreach (ChartDataTable dataTable in mTables) {
                if (dataTable.mXData.canMerge(xData)) {
                    return dataTable;
                }
            }

            return null;
        }

        //------------------------------------------------------------------------------------
        internal bool canAddDataTable(ChartDataTable dataTable)
        {
            // Applies the same tag rule as findMersableTable before the emptiness test, so even an
            // empty Line or XY view refuses a tagged x series.
            if (ChartType.Line == mChartType || ChartType.XY == mChartType) {
                if (dataTable.mXData.mData.hasTag()) {
                    return false;
                }
            }

            // An empty view takes any table; otherwise the existing x axis decides whether the
            // table fits.
            if (isEmpty()) {
                return true;
            } else {
                return mAxisSet.mXAxis.canAdd(dataTable.mXData);
            }
        }

        //------------------------------------------------------------------------------------
        public void addData(ChartData xData, ChartData yData, int chartDataId = 0)
        {
            // Merging is tried first; chartDataId reaches the axis set only on the merge path,
            // while a new table registers its y series with id 0 through addDataTable.
            ChartDataTable dataTable = findMersableTable(xData);
            if (dataTable != null) {

                bool applied = false;

                // Text x series joining a table that holds exactly one y series are appended in
                // place instead of being added as a new column.
                if (dataTable.mXData.mData is SeriesDataText && xData.mData is SeriesDataText) {
                    // project9 에서는 Text Value 간의 조합으로 만들어진 graph view 가 나오는 시나리오가 없었기 때문에...

                    if (1 == dataTable.mYDatas.Count) {
                        // 하나의 Text Value 와 다른 Text Value 가 만나는 시나리오만 보장하도록 하자
                        dataTable.mXData.mData.append(xData.mData);
                        dataTable.mYDatas[0].mData.append(yData.mData);

                        // After appending, the table keeps its existing series objects, so the
                        // incoming x and y each drop a reference; on this path yData is not
                        // registered with the axis set.
                        xData.mData.removeRef();
                        yData.mData.removeRef();
                        applied = true;
                    }
                }

                // Every other merge adds yData as a further column that shares the merged x
                // series.
                if (false == applied) {
                    dataTable.mXData.merge(xData);
                    dataTable.mYDatas.Add(yData);

                    mAxisSet.addYData(yData, chartDataId);
                }

            } else {
                // When no table fits, a new table takes xData and yData directly.
                ChartDataTable tableData = new ChartDataTable(false);
                tableData.mXData = xData;
                tableData.mYDatas.Add(yData);
                addDataTable(tableData);
            }
        }


        //------------------------------------------------------------------------------------
        /// <summary>
        /// Series mergeTarget 에 ,넣을 수 있는 data 의 ID 만을 돌려준다
        /// </summary>
        public List<int> getMersableChartDataIdList(ExperimentView mergeTarget)
        {
            // Tables with no visible series are skipped. A table qualifies when the target has a
            // table its x series can merge into, or could take the whole table. Each visible y
            // series whose underlying data the target does not already show is then listed by its
            // ChartData id.
            List<int> mempers = new List<int>();

            foreach (ChartDataTable dataTable in mTables) {

                if (0 == dataTable.getVisibleDataCount()) {
                    continue;
                }

                bool needToAddXAxis = false;

                if (null != mergeTarget.findMersableTable(dataTable.mXData)) {
                    needToAddXAxis = true;
                } else if (mergeTarget.canAddDataTable(dataTable)) {
                    needToAddXAxis = true;
                }

                if (needToAddXAxis) {

                    // The target's ids are Data.mId values, so the check below compares underlying
                    // series, while the result list receives chartData.mId.
                    int[] dataIds = mergeTarget.getAllDataIds();

                    foreach (ChartData chartData in dataTable.mYDatas) {
                        if (chartData.mVisible && false == ArrayUtil.contains<int>(dataIds, chartData.Data.mId)) {
                            mempers.Add(chartData.mId);
                        }
                    }
                }
            }

            return mempers;
        }

        //------------------------------------------------------------------------------------
        /// <summary>
        /// Series addedTarget 에 추가 할 수 있는 ID, Name 의 List 를 돌려준다
        /// </summary>
        public List<KeyValuePair<int, string>> getAddableChartDataIDList(ExperimentView addedTarget)
        {
            List<KeyValuePair<int, string>> list = new List<KeyValuePair<int, string>>();

            // Only an empty target gets candidates; a target that already has tables gets an empty
            // list back.
            if (0 == addedTarget.mTables.Count)
            {
                foreach (ChartDataTable dataTable in mTables)
                {
                    if (0 == dataTable.getVisibleDataCount())
                    {
                        continue;
                    }

                    // Normal 데이터의 경우, XAxis 도 보여줘야 한다.
                    if (dataTable.mXData.Data.GetType() == typeof(SeriesData))
                    {
                        // The x entry is listed by its ChartData id and series title, ahead of
                        // that table's y entries.
                        list.Add(new KeyValuePair<int,string>(dataTable.mXData.mId, dataTable.mXData.mData.mTitle));
                    }

                    int[] dataIds = addedTarget.getAllDataIds();

                    foreach (ChartData chartData in dataTable.mYDatas)
                    {
                        if (chartData.mVisible && false == ArrayUtil.contains<int>(dataIds, chartData.Data.mId))
                        {
                            list.Add(new KeyValuePair<int,string>(chartData.mId, chartData.Data.mTitle));
                        }
                    }
                }
            }
            return list;
        }

        //------------------------------------------------------------------------------------
        /// <summary>
        /// x 축이 시간에 관련된 축이라면, 데이터를 중간에 삭제할 수 없기 때문에, false 가 된다
        /// </summary>
        public bool canDataDelete()
        {
            // A single table whose x series fails isIncreseOrDecreaseOnly makes the whole view
            // undeletable; a view with no tables returns true.
            foreach (ChartDataTable dataTable in mTables) {
                if (false == dataTable.mXData.mData.isIncreseOrDecreaseOnly()) {
                    return false;
                }
            }
            return true;
        }

        //------------------------------------------------------------------------------------
        internal void onDelete(ScProject project)
        {
            // Forwards the project to each table's onDelete in list order.
            foreach (ChartDataTable dataTable in mTables) {
                dataTable.onDelete(project);
            }
        }

        //------------------------------------------------------------------------------------
        internal void deleteData(int chartDataId, ScProject project)
        {
            // An unknown id does nothing. Otherwise the series leaves its table and the axis set,
            // then its data loses one reference and is removed from the project container only
            // when isUsed reports false, so a series still used elsewhere stays.
            ChartData chartData = getChartData(chartDataId);
            if (chartData != null) {

                ChartDataTable table = getTableByChartDataId(chartDataId);
                table.deleteData(chartDataId);

                mAxisSet.deleteData(chartData);

                chartData.Data.removeRef();
                if (chartData.Data.isUsed() == false) {
                    project.__removeDataFromContainer(chartData.Data);
                }
            }
        }

        internal void deleteDataRange(ScProject project, double x1, double x2)
        {
            // Callers must check canDataDelete first; this throws instead of deleting from x
            // series that check rejects.
            if (!this.canDataDelete()) {
                throw new InvalidOperationException("호출자가 반드시, canDataDelete() 가 true 인지 확인하고 호출해라!");
            }

            foreach (ChartDataTable t in this.mTables) {
                double ix1;
                int iIndex1;
                // x1 is snapped with GreaterThan and x2 with LessThan; a table where either lookup
                // fails is left unchanged.
                bool b = t.mXData.getApproximateValue(x1, ApproximateOption.GreaterThan, out ix1, out iIndex1, 0);
                if (false == b) {
                    continue;
                }
                double ix2;
                int iIndex2;
                b = t.mXData.getApproximateValue(x2, ApproximateOption.LessThan, out ix2, out iIndex2, 0);
                if (false == b) {
                    continue;
                }

                // Puts the lower index first, so indices 40 and 10 become 10 and 40, and swaps the
                // snapped x values with them so each stays paired with its index.
                if (iIndex2 < iIndex1) {
                    int itemps = iIndex2;
                    iIndex2 = iIndex1;
                    iIndex1 = itemps;
                    double datemps = ix2;
                    ix2 = ix1;
                    ix1 = datemps;
                }

                t.deleteDataRange(iIndex1, iIndex2, ix1, ix2, project);
            }
        }

        #region 분석관련 처리
        //------------------------------------------------------------------------------------
        internal bool analyzeChartData(
            ScProject project, 
            int chartDataId, 
            ANALYZE_TYPE analyzeType,
            ANALYZE_CONVERSION_TYPE analyzeSubType,
            double[] analyzeParam, 
            string analyzeDataTitle, 
            string analyzeUnitName,
            double rangeX1,
            double rangeX2)
        {
            // Returns false without changing anything when the chart data, the second operand, a
            // range lookup or the analysis result is missing.
            ChartDataTable table = getTableByChartDataId(chartDataId);
            if (null == table) {
                return false;
            }

            ChartData data = table.getChartData(chartDataId);
            if (null == data) {
                return false;
            }

            // The count of the selected y series, passed as the last argument of the range-end
            // lookup.
            int dataCount = data.Data.getCount();
            AbstractSeriesData xData = null;
            AbstractSeriesData yData = null;
            if (ANALYZE_TYPE.DATACONVERSION_Y == analyzeType) {
                switch (analyzeSubType) {
                    case ANALYZE_CONVERSION_TYPE.Sum:
                    case ANALYZE_CONVERSION_TYPE.Minus:
                    case ANALYZE_CONVERSION_TYPE.Divide:
                    case ANALYZE_CONVERSION_TYPE.Multi:
                        {
                            // For these four conversions analyzeParam[0] carries the id of a
                            // second chart data, truncated to int (12.0 gives 12); that series'
                            // own table x data and its y data become the second operand.
                            int sourceDataIndex = (int)analyzeParam[0];
                            ChartDataTable table2 = getTableByChartDataId(sourceDataIndex);
                            if (null == table2) {
                                return false;
                            }

                            ChartData data2 = table2.getChartData(sourceDataIndex);
                            if (null == data2) {
                                return false;
                            }

                            xData = table2.mXData.Data;
                            yData = data2.Data;
                        }
                        break;
                }
            }

            // 범위 지정 확인: 범위 지정은, 그래프를 일단, 그리고, 확인 하기 위해서, 하는 것이기 때문에.. "선택한 그래프" 의 x 축 기준으로 하면 될 것 같다
            double rx1;
            int iri1;
            // The range is resolved on the selected series' x data, the start with GreaterThan and
            // the end with LessThan.
            bool result = table.mXData.getApproximateValue(rangeX1, ApproximateOption.GreaterThan, out rx1, out iri1, 0);
            if (false == result) {
                return false;
            }

            double rx2;
            int iri2;
            result = table.mXData.getApproximateValue(rangeX2, ApproximateOption.LessThan, out rx2, out iri2, dataCount);
            if (false == result) {
                return false;
            }

            // Reversed bounds are swapped before clamping.
            if (iri2 < iri1) {
                int temp = iri2;
                iri2 = iri1;
                iri1 = temp;
            }

            // Indices are clamped to the x series: with 100 x points an end index of 120 becomes
            // 99 and a start of -1 becomes 0.
            iri1 = Math.Max(iri1, 0);
            iri2 = Math.Min(iri2, table.mXData.Data.getCount() - 1);

            // pushTick and popTick bracket only the Analyzer call.
            SystemUtil.pushTick("analyze");
            AbstractSeriesData result_data = Analyzer.analyze(
                analyzeType,
                analyzeSubType,
                analyzeParam,
                analyzeDataTitle,
                analyzeUnitName,
                table.mXData.Data,
                data.Data,
                xData,
                yData,
                iri1, iri2);
            SystemUtil.popTick();

            if (null == result_data) {
                return false;
            }

            // An x conversion replaces the table's x series through changeXData; any other result
            // becomes a new y series on this table's x series.
            if (ANALYZE_TYPE.DATACONVERSION_X == analyzeType) {
                table.changeXData(result_data, project);
            } else {

                // Colours rotate through ANALYZE_LINE_COLOR: the fifth analysis in this view
                // (count 4) takes index 0 again.
                int analyzeDataIndex = mAnalyzeDataCount % ExperimentView.ANALYZE_LINE_COLOR.Length;
                ++mAnalyzeDataCount;

                Color lineColor = Color.FromArgb((int)ExperimentView.ANALYZE_LINE_COLOR[analyzeDataIndex]);
                ChartData chartData = new ChartData(result_data, lineColor, table.mXData);

                // addData decides whether the result joins this table or starts a new one, and
                // forwards chartDataId to the axis set when it merges.
                addData(table.mXData, chartData, chartDataId);
            }

            // Both outcomes register the new series with the project container.
            project.__addDataToContainer(result_data);

            return true;
        }

        //------------------------------------------------------------------------------------ 
        #endregion

        //------------------------------------------------------------------------------------
        internal bool exportCSVFile(string filePath, string ext, bool useSystemLocale)
        {
            // A null path or extension fails before any file is touched.
            if (null == filePath || null == ext) {
                return false;
            }

            // One table is written to path.ext. Several tables go to path_0.ext, path_1.ext and so
            // on, stopping at the first failure and leaving earlier files written. A view with no
            // tables writes nothing and returns true.
            if (1 == this.mTables.Count) {
                ChartDataTable table = this.mTables[0];

                string newFileName = string.Format("{0}.{1}", filePath, ext);
                return __exportCSVFile(table, newFileName, useSystemLocale);

            } else {

                for (int i = 0; i < this.mTables.Count; ++i) {
                    ChartDataTable table = this.mTables[i];

                    string newFileName = string.Format("{0}_{1}.{2}", filePath, i, ext);
                    if (false == __exportCSVFile(table, newFileName, useSystemLocale)) {
                        return false;
                    }
                }
            }

            return true;
        }

        //------------------------------------------------------------------------------------
        private static bool __exportCSVFile(ChartDataTable table, string fileName, bool useSystemLocale)
        {
            FileStream fileStream = null;

            try {
                // FileMode.Create replaces any existing file of the same name.
                fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                StreamWriter textWriter = new StreamWriter(fileStream, System.Text.Encoding.Default);

                // GRF 편집기에서 최상위 줄은 사용하지 않기 때문에, 실제, 정보가 사용되는 셀을 2번째 행으로 내려서 보여주기 위해서 
                // 3줄이 필요하다, '\n' 을 2번 출력해서 내려가는 공간을 만들고
                for (int i = 0; i < 3; ++i) {
                    textWriter.WriteLine();
                }
                
                // 타이틀 라인
                string csvFirstLine = "Number" + CSV_COMMA + table.mXData.Data.getTitle();
                foreach (ChartData chartData in table.mYDatas) {
                    csvFirstLine = csvFirstLine + CSV_COMMA + chartData.Data.getTitle();

                    if (null != chartData.Data.mUnitInfo) {
                        csvFirstLine = csvFirstLine + " " + chartData.Data.mUnitInfo.display_text;
                    }
                }
                textWriter.WriteLine(csvFirstLine);


                // 숫자를 출력하는 과정에서 
                // 1) x 축 데이터가 시간인지 확인
                // 2) x 축 과 y 축 데이터 IEnumerator 를 만들어서
                // 3) WritLine 을 하면서 하나의 라인씩 출력해 준다
                bool isTimeData = table.mXData.Data.hasTag();
                // One enumerator and one digit count per column, with x first, so index 0 always
                // refers to the x series.
                List<IEnumerator<double>> enumerators = new List<IEnumerator<double>>();
                List<int> digits = new List<int>();

                enumerators.Add(table.mXData.Data.iterator());
                digits.Add(table.mXData.mLabelDigit);

                foreach (ChartData chartData in table.mYDatas) {
                    enumerators.Add(chartData.Data.iterator());
                    digits.Add(chartData.mLabelDigit);
                }

                string[] rowElementString = new string[enumerators.Count];
                // dataCount is the 1-based row number written in the first cell, and dataCount - 1
                // indexes the x series' tags.
                for (int dataCount = 1; ; ++dataCount) {

                    bool iteratorsAreGone = true;
                    for (int i = 0; i < enumerators.Count; ++i) {
                        IEnumerator<double> iterator = enumerators[i];
                        int digit = digits[i];

                        // iteratorsAreGone holds MoveNext's result, true while a value was read;
                        // the first column that runs out ends the row and the file, so the row
                        // count follows the shortest series.
                        iteratorsAreGone = iterator.MoveNext();
                        if (false == iteratorsAreGone) {
                            break;
                        }

                        // useSystemLocale chooses between Misc.toFixedFloatPointString and its
                        // ExceptLocale variant, each given that column's digit count.
                        if (useSystemLocale) {
                            rowElementString[i] = Misc.toFixedFloatPointString(iterator.Current, digit);
                        } else {
                            rowElementString[i] = Misc.toFixedFloatPointStringExceptLocale(iterator.Current, digit);
                        }
                    }

                    if (false == iteratorsAreGone) {
                        // 데이터 출력 완료
                        break;
                    }

                    // For tagged x data the formatted number in column 0 is replaced by the tag
                    // text in double quotes.
                    if (isTimeData) {
                        rowElementString[0] = ExperimentView.CSV_DQOUTE + table.mXData.Data.getTag(dataCount - 1) + ExperimentView.CSV_DQOUTE;
                    }

                    // Each row is the row number, then x, then every y, joined by CSV_COMMA.
                    string newLine = dataCount.ToString();
                    for (int i = 0; i < enumerators.Count; ++i) {
                        newLine = newLine + CSV_COMMA + rowElementString[i];
                    }
                    textWriter.WriteLine(newLine);
                }

                textWriter.Flush();
                textWriter.Close();
                fileStream.Close();

            } catch (Exception e) {
                // Any exception is logged under TAG and turns into false after the stream is
                // closed.
                Log.e(TAG, e.ToString());
                if (null != fileStream) {
                    fileStream.Close();
                }
                return false;
            }

            return true;
        }

        //------------------------------------------------------------------------------------
        internal void onLoadPostProcess(ScProject project)
        {
            // project load 이후 series 완료 후 처리 

            // table 에 참조 처리
            foreach (ChartDataTable dataTable in this.mTables) {
                // Tables are relinked before the axis set, each table getting the project and this
                // view.
                dataTable.onLoadPostProcess(project, this);
            }
            // axis set 에 참조처리
            mAxisSet.onLoadPostProcess(this);

            // A missing CreateTime leaves the year-1 default, which is below 1900, so the
            // project's creation time is used instead.
            if (mCreateTime.Year < 1900) {
                mCreateTime = project.mCreatedDateTime;
            }
        }

        //------------------------------------------------------------------------------------
        internal void validateDataLink(ScProject project)
        {
            // Forwards the link check to each table.
            foreach (ChartDataTable dataTable in mTables) {
                dataTable.validateDataLink(project);
            }
        }

        //------------------------------------------------------------------------------------
        public bool isEmpty()
        {
            // True when either the axis set reports empty or no table exists.
            return this.mAxisSet.isEmpty() || this.mTables.Count <= 0;
        }

        public bool isSingleChart()
        {
            // Bar, Line and XY count as single charts; every other ChartType gives false.
            return ChartType.Bar == mChartType || ChartType.Line == mChartType || ChartType.XY == mChartType;
        }

        //------------------------------------------------------------------------------------
        public bool isSameUnitXYChart()
        {
            // Delegates entirely to the axis set.
            return this.mAxisSet.isSameUnitXYChart();
        }

        /// <summary>
        /// XmlSerializer ignores private fields, so this colour counter is not stored and restarts
        /// at 0 for every new or loaded view.
        /// </summary>
        private int mAnalyzeDataCount = 0;
    }
}
