/*
 * Holds one measurement project: its chart views, the series data they draw from and its report
 * parameters. It moves the project to and from an XML .scp file, imports it from an Excel workbook
 * and exports it as one CSV per view. Series live in a dictionary keyed by series id, and report
 * parameters in one keyed by parameter key; the XML array properties flatten and refill both.
 * After loading, onLoadPostProcess must run so series, views and parameters can relink to the
 * project. Live measurement calls are forwarded only after createNewActivity has made an
 * ExperimentManager, and most edits set mNeedToSave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using System.Runtime.InteropServices;
using com.bridara.scsdk;
using com.bridara.common;

namespace com.bridara.scapp.model
{
    [XmlRoot]
    public class ScProject
    {
        /// <summary>
        /// File extension without its dot; getName strips it together with the dot, and the named
        /// constructor appends it after a dot.
        /// </summary>
        public const String EXT = "scp";

        public const String CSV_EXTENTION = "csv";

        public const String XLSX_EXTENTION = ".xlsx";

        private const string TAG = "ScProject";

        /// <summary>
        /// Views in display order, serialized first. Once one member has an XML Order,
        /// XmlSerializer requires one on every serialized member, so a new serialized field needs
        /// its own Order value.
        /// </summary>
        [XmlArray(ElementName = "ViewList", Order = 1)]
        public List<ExperimentView> mViewList;
        /// <summary>
        /// Stored in XML as a number produced by SystemUtil from the XmlIgnore DateTime field, and
        /// converted back on read.
        /// </summary>
        [XmlElement(Order = 3)]
        public long CreatedDateTime
        {
            get { return SystemUtil.convertDateTime_to_UnixTimestamp(mCreatedDateTime); }
            set { mCreatedDateTime = SystemUtil.convertUnixTimestamp_to_DateTime(value); }
        }
        [XmlElement(Order = 4)]
        public long ModifiedDateTime
        {
            get { return SystemUtil.convertDateTime_to_UnixTimestamp(mModifiedDateTime); }
            set { mModifiedDateTime = SystemUtil.convertUnixTimestamp_to_DateTime(value); }
        }

        /// <summary>
        /// The named constructor sets this to -1; the copy constructor leaves it at its default.
        /// </summary>
        [XmlElement(ElementName = "ContentID", Order = 5)]
        public int mContentID;
       
        /// <summary>
        /// The field holds a path but is written under the element name ReportID, so renaming
        /// either side changes the file format.
        /// </summary>
        [XmlElement(ElementName = "ReportID", Order = 6, IsNullable = true)]
        public String mReportPath;

        [XmlIgnore]
        internal DateTime mModifiedDateTime;
        [XmlIgnore]
        internal DateTime mCreatedDateTime;

        /// <summary>
        /// Each concrete series class needs its own XmlArrayItem entry, or XmlSerializer cannot
        /// write or read that type inside DataList.
        /// </summary>
        [XmlArrayItem(ElementName = "SeriesData", Type = typeof(SeriesData)),
         XmlArrayItem("SeriesDataAutoIncr", Type = typeof(SeriesDataAutoIncr)),
         XmlArrayItem("SeriesDataText", Type = typeof(SeriesDataText)),
         XmlArrayItem("SeriesDataInsertion", Type = typeof(SeriesDataInsertion)),
         XmlArrayItem("AnalyzedSeriesData", Type = typeof(AnalyzedSeriesData)),
         XmlArrayItem("SeriesData_Integral", Type = typeof(SeriesData_Integral)),
         XmlArrayItem("SeriesData_Integral_Accumulate", Type = typeof(SeriesData_Integral_Accumulate)),
         XmlArrayItem("SeriesData_Statistics", Type = typeof(SeriesData_Statistics)),
         XmlArrayItem("SeriesData_Oscillationn", Type = typeof(SeriesData_Oscillationn)),
         XmlArrayItem("SeriesData_Derivative", Type = typeof(SeriesData_Derivative)),
         XmlArrayItem("SeriesData_Polynomial", Type = typeof(SeriesData_Polynomial)),
         XmlArrayItem("SeriesData_LawOfEnergy", Type = typeof(SeriesData_LawOfEnergy)),
         XmlArrayItem("SeriesData_Exponential", Type = typeof(SeriesData_Exponential)),
         XmlArrayItem("SeriesData_Power", Type = typeof(SeriesData_Power)),
         XmlArrayItem("SeriesData_Logarithmic", Type = typeof(SeriesData_Logarithmic)),
         XmlArray(Order = 2)]
        public AbstractSeriesData[] DataList
        {
            // Only series whose isUsed() returns true are written, so unused series are dropped
            // from the saved file and are gone after the next load.
            get
            {
                List<AbstractSeriesData> ret = new List<AbstractSeriesData>();
                foreach (AbstractSeriesData data in mDataDic.Values)
                {
                    if (data.isUsed())
                        ret.Add(data);
                }
                return ret.ToArray();
            }
            set
            {
                // Rebuilds the dictionary from the array. Dictionary.Add throws on a repeated mId,
                // which during LoadFile ends in the catch and a null result.
                mDataDic.Clear();
                foreach (AbstractSeriesData data in value)
                {
                    mDataDic.Add(data.mId, data);
                }
            }
        }

        /// <summary>
        /// Every series of the project keyed by its mId; views and report code find series through
        /// getSeriesData.
        /// </summary>
        [XmlIgnore]
        private Dictionary<int, AbstractSeriesData> mDataDic;

        [XmlIgnore]
        private Dictionary<String, ReportParameter> mReportParamDic;

        [XmlArray(Order = 7, IsNullable = true)]
        public ReportParameter[] ReportParameters
        {
            get
            {
                List<ReportParameter> ret = new List<ReportParameter>();
                foreach (ReportParameter param in mReportParamDic.Values)
                {
                    ret.Add(param);
                }
                return ret.ToArray();
            }
            set
            {
                // Replaces all parameters; a repeated mKey in the array throws from Add, whereas
                // setReportParameter overwrites silently.
                mReportParamDic.Clear();
                foreach (ReportParameter param in value)
                {
                    mReportParamDic.Add(param.mKey, param);
                }
            }
        }

        /// <summary>
        /// Set by the edit and measurement methods, cleared only by a successful SaveFile or a load
        /// with updateInfo.
        /// </summary>
        [XmlIgnore]
        public bool mNeedToSave;

        /// <summary>
        /// For a named construction this is a generated name such as "excel1.scp"; after loading or
        /// saving with updateInfo it is the stream's file name. A load without updateInfo leaves it
        /// unset, and getName then has no path to work from.
        /// </summary>
        [XmlIgnore]
        public String mFilePath;

        [XmlIgnore]
        public bool mSavedFileExists;

        /// <summary>
        /// Exists only between createNewActivity and the end of the object; deserialized and cloned
        /// projects start with null, so measurement callbacks on them do nothing.
        /// </summary>
        [XmlIgnore]
        private ExperimentManager mExperimentManager;

        /// <summary>
        /// Process-wide counter used only for generated file names; the first named project gets 1,
        /// the next 2.
        /// </summary>
        private static int sProjectCount = 0;

        /// <summary>
        /// Deserializes a project, optionally records the stream as its saved file, then runs
        /// onLoadPostProcess. Any exception, from malformed XML to duplicate ids, is logged and
        /// turns into a null result. The reader is not disposed, so the stream stays open for the
        /// caller to close.
        /// </summary>
        public static ScProject LoadFile(FileStream fileStream, DirectoryInfo tmpDir, bool updateInfo)
        {
            try
            {
                StreamReader reader = new StreamReader(fileStream);
                XmlSerializer serializer = new XmlSerializer(typeof(ScProject));
                ScProject ret = (ScProject)serializer.Deserialize(reader);
                if (updateInfo)
                {
                    ret.mNeedToSave = false;
                    ret.mSavedFileExists = true;
                    ret.mFilePath = fileStream.Name;
                }
                ret.onLoadPostProcess(tmpDir);
                return ret;
            }
            catch (Exception e)
            {
                Log.e(TAG, e.ToString());
                return null;
            }
        }

        // 2차원(세로형) array 를 리턴함.
        private static String[][] GetStringArray(Object rangeValues)
        {
            // Stays null when the value is not an array or has only one dimension.
            String[][] values = null;

            Array temparray = rangeValues as System.Array;
            if (temparray != null)
            {
                // Excel returns a multi-cell Value2 as a 1-based two-dimensional array, which is
                // why GetValue below adds 1 to both indices.
                int rank = temparray.Rank;
                if (rank > 1)
                {
                    // The outer index follows the first dimension (sheet rows) and the inner count
                    // is the upper bound of the second (columns); with lower bound 1 that bound
                    // equals the column count.
                    int colCount = temparray.GetLength(0);
                    int rowcount = temparray.GetUpperBound(1);

                    values = new String[colCount][];
                    for (int i = 0; i < colCount; i++)
                    {
                        values[i] = new String[rowcount];
                        for (int j = 0; j < rowcount; j++)
                        {
                            Object valueObject = temparray.GetValue(i + 1, j + 1);
                            // Blank cells stay null in the result, which the caller treats as
                            // missing values.
                            if (valueObject != null)
                            {
                                String value = valueObject.ToString();
                                values[i][j] = value;
                            }                  
                        }
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// Reads every worksheet through Excel COM, turns each sheet column from index 1 onward
        /// into a column of numbers headed by its first-row text, and builds a one-chart line
        /// project from them. The first column collected becomes the x axis and all later ones y
        /// series. Any failure, such as a header without the expected separator or a cell that
        /// Double.Parse rejects, is logged and returns null.
        /// </summary>
        public static ScProject excelLoadFile(String excelFileName, String fileStreamName, DirectoryInfo tmpDir, bool updateInfo)
        {
            List<ExcelSensorData> sensorDataList = null;

            try
            {
                sensorDataList = new List<ExcelSensorData>();

                Microsoft.Office.Interop.Excel.Application excelApp = null;
                Microsoft.Office.Interop.Excel.Workbook excelWorkbook = null;
                try
                {
                    excelApp = new Microsoft.Office.Interop.Excel.Application();
                    // Opened read-only so the source workbook is never changed.
                    excelWorkbook = excelApp.Workbooks.Open(excelFileName, 0, true, 5, String.Empty, String.Empty,
                        true, Microsoft.Office.Interop.Excel.XlPlatform.xlWindows, "\t", false, false, 0, true, 1, 0);

                    foreach (Microsoft.Office.Interop.Excel.Worksheet excelWorksheet in excelWorkbook.Worksheets)
                    {
                        Microsoft.Office.Interop.Excel.Range excelSheetRange = excelWorksheet.UsedRange;

                        // A used range of one cell is treated as an empty sheet and skipped.
                        if (excelSheetRange.Columns.Count == 1 && excelSheetRange.Rows.Count == 1)
                            continue; // Empty sheet

                        Object rangeValues = excelSheetRange.Value2;
                        String[][] range = GetStringArray(rangeValues);

                        // range[1] needs at least two sheet rows; a one-row sheet throws here and
                        // the whole import returns null. Columns of all sheets are appended to one
                        // list, so their order decides which becomes the x axis.
                        for (int j = 1; j < range[1].Length; j++)
                        {
                            ExcelSensorData sensorData = new ExcelSensorData();

                            for (int i = 0; i < range.Length; i++)
                            {
                                String val = (String)range[i][j];

                                // The first sheet row is the column header; later rows are the
                                // values.
                                if (i == 0)
                                    sensorData.mUnitName = val;
                                else if (val != null) // a blank cell, as below a shorter column
                                    sensorData.addValue(Double.Parse(val));
                            }
                            sensorDataList.Add(sensorData);
                        }
                    }
                }
                finally
                {
                    // Closed however the reading ends, so no hidden Excel stays behind.
                    Object doSave = Type.Missing;
                    Object saveChanges = (Object)false;
                    // Closes without saving, quits Excel, then releases the COM references; the
                    // null checks cover a failure before Open or before the application started.
                    if (excelWorkbook != null) excelWorkbook.Close(saveChanges, doSave, doSave);
                    if (excelApp != null) excelApp.Quit();
                    ReleaseObject(excelWorkbook);
                    ReleaseObject(excelApp);
                }

                // At least one x column and one y column are needed.
                if (sensorDataList.Count < 2)
                {
                    Log.e(TAG, "엑셀 데이터 부족 sensorDataList count : " + sensorDataList.Count);
                    return null;
                }

                int type = 3;
                Double value0 = 0f;
                string unit0 = sensorDataList[0].mUnitName;
                // The x header is read as "name(unit)": "Time(s)" gives sensor "Time" and unit
                // "s". A header without '(' makes IndexOf return -1, and Substring(0, -1) throws,
                // so the import returns null.
                var unitName = unit0.Substring(unit0.IndexOf('(') + 1).Replace("(","").Replace(")","");
                var sensorName = unit0.Substring(0, unit0.IndexOf('('));
                ScUnitInfo source = new ScUnitInfo("[custom]", unitName, sensorName);
                SeriesData xAxisSeriesData = new SeriesData(source, type, String.Empty, false, value0);
                // Blank cells were never added to mValue, so a shorter column gives a shorter
                // series.
                foreach (Double val in sensorDataList[0].mValue)
                {
                    Double currValue = val;
                    xAxisSeriesData.push_back(currValue);
                }

                List<SeriesData> seriesDataList = new List<SeriesData>();
                List<AbstractSeriesData> seriesDataList2 = new List<AbstractSeriesData>();
                seriesDataList.Add(xAxisSeriesData);
                // Each y header is split at its first space: "Temp C" gives sensor "Temp" and unit
                // "C". A header without a space makes Substring(0, -1) throw, and the import
                // returns null.
                for (int i = 1; i < sensorDataList.Count; i++)
                {
                    string unit = sensorDataList[i].mUnitName;
                    var index = unit.IndexOf(' ');
                    var replaced = unit.Substring(index + 1);
                    ScUnitInfo sourceY = new ScUnitInfo("[custom]", replaced, unit.Substring(0, index));
                    SeriesData ysriesData = new SeriesData(sourceY, type, sourceY.unit_name, false, value0);
                    foreach (Double val in sensorDataList[i].mValue)
                    {
                        Double currValue = val;
                        ysriesData.push_back(currValue);
                    }
                    seriesDataList.Add(ysriesData);
                    // seriesDataList keeps x plus all y series for DataList, while seriesDataList2
                    // holds only the y series for the chart table.
                    seriesDataList2.Add(ysriesData);
                }
                AbstractSeriesData[] seriesDataArray = seriesDataList.ToArray();

                ChartDataTable chartDataTable = new ChartDataTable(false);
                chartDataTable.addYDatas(0, seriesDataList2);
                chartDataTable.setXData(seriesDataArray[0]);

                ExperimentView ev = new ExperimentView(ChartType.Line);
                ev.addDataTable(chartDataTable);

                // The generated name ("excel" plus the counter and ".scp") is replaced by
                // fileStreamName when updateInfo is true.
                ScProject ret = new ScProject("excel");
                // Registers every series in mDataDic by mId, so each series needs a distinct id
                // here.
                ret.DataList = seriesDataArray;
                ret.mViewList.Add(ev);
                
                if (updateInfo)
                {
                    ret.mNeedToSave = false;
                    ret.mSavedFileExists = true;
                    ret.mFilePath = fileStreamName;
                }
                ret.onLoadPostProcess(tmpDir);
                return ret;
            }
            catch (Exception e)
            {
                Log.e(TAG, e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Releases a COM object when the argument is one, and forces a garbage collection in every
        /// case, even when release throws.
        /// </summary>
        public static void ReleaseObject(object obj)
        {
            try
            {
                if (obj != null && Marshal.IsComObject(obj))
                {
                    Marshal.ReleaseComObject(obj);
                    obj = null;
                }
            }
            catch (Exception ex)
            {
                obj = null;
                throw ex;
            }
            finally
            {
                GC.Collect();
            }
        }

        /// <summary>
        /// Used by XmlSerializer. It creates the two dictionaries because the DataList and
        /// ReportParameters setters call Clear on them during deserialization; views, times and
        /// file path come from the XML or stay unset.
        /// </summary>
        public ScProject()
        {
            mDataDic = new Dictionary<int, AbstractSeriesData>();
            mReportParamDic = new Dictionary<string,ReportParameter>();
            mExperimentManager = null;
        }

        /// <summary>
        /// Fresh project whose generated name is fileName plus the running counter, e.g. "excel"
        /// giving "excel1.scp".
        /// </summary>
        public ScProject(String fileName)
        {
            mViewList = new List<ExperimentView>();
            mCreatedDateTime = DateTime.Now;
            mModifiedDateTime = DateTime.Now;
            mDataDic = new Dictionary<int, AbstractSeriesData>();
            mReportParamDic = new Dictionary<string, ReportParameter>();
            mNeedToSave = false;

            sProjectCount++;
            mFilePath = String.Format("{0}{1}.{2}", fileName, sProjectCount, EXT);
            mSavedFileExists = false;
            mExperimentManager = null;
            mContentID = -1;
        }

        /// <summary>
        /// New view list and series dictionary holding the same view and series objects, while the
        /// report parameter dictionary is the very same instance, so parameter edits show in both
        /// projects. mContentID and mReportPath are not carried over.
        /// </summary>
        private ScProject(ScProject origin)
        {
            mFilePath = origin.mFilePath;
            mViewList = new List<ExperimentView>();
            mViewList.AddRange(origin.mViewList);
            mCreatedDateTime = origin.mCreatedDateTime;
            mModifiedDateTime = origin.mModifiedDateTime;
            mDataDic = new Dictionary<int, AbstractSeriesData>();
            foreach (AbstractSeriesData data in origin.mDataDic.Values)
            {
                mDataDic.Add(data.mId, data);
            }
            mReportParamDic = origin.mReportParamDic;
            mNeedToSave = origin.mNeedToSave;
            mSavedFileExists = origin.mSavedFileExists;
            mExperimentManager = null;
        }



        /// <summary>
        /// Cuts EXT.Length + 1 characters from the file name, so "excel1.scp" gives "excel1"; names
        /// with another extension lose their last four characters as well.
        /// </summary>
        public String getName()
        {
            FileInfo info = new FileInfo(mFilePath);
            return info.Name.Substring(0, info.Name.Length - (EXT.Length + 1));
        }

        public bool SaveFile(FileStream fileStream, bool updateInfo)
        {
            // Set before writing so the saved file carries the new modification time, even when
            // the write fails.
            mModifiedDateTime = DateTime.Now;
            bool result = WriteToStream(fileStream);
            if (result)
            {
                // The file-state flags change only when the write succeeded and the caller asked
                // for it.
                if (updateInfo)
                {
                    mNeedToSave = false;
                    mSavedFileExists = true;
                    mFilePath = fileStream.Name;
                }
            }
            return result;
        }

        public bool WriteToStream(Stream stream)
        {
            try
            {
                // The writer is not disposed, which keeps the caller's stream open; Flush is what
                // pushes the buffered XML into the stream.
                StreamWriter writer = new StreamWriter(stream, Encoding.UTF8);
                XmlSerializer serializer = new XmlSerializer(typeof(ScProject));

                serializer.Serialize(writer, this);
                writer.Flush();
                return true;
            }
            catch (Exception e)
            {
                Log.e(TAG, e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Writes each view to its own CSV file beside the given path and returns the first file's
        /// path. For "C:\out\run.csv" and two views the files are run_1 and run_2, and the result
        /// is "C:\out\run_1.csv". A project without views returns null.
        /// </summary>
        public string exportCSVFile(string fileFullName, bool useSystemLocale)
        {
            FileInfo fileInfo = new FileInfo(fileFullName);
            
            // Contains rather than an exact compare, so any extension holding "csv" passes.
            if (fileInfo.Extension.Contains(CSV_EXTENTION) == false)
            {
                Log.e(TAG, "");
                return null;
            }
            string directoryPath = fileInfo.DirectoryName;
            string fileName = fileInfo.Name.Substring(0, fileInfo.Name.Length - fileInfo.Extension.Length);
            string result = null;

            for (int i = 0; i < mViewList.Count; i++)
            {
                ExperimentView view = mViewList[i];
                string filePath = directoryPath + '\\' + fileName + '_' + (i + 1);
                // A failing view stops the export and returns null; files written for earlier
                // views remain.
                if (false == view.exportCSVFile(filePath, CSV_EXTENTION, useSystemLocale))
                {
                    return null;
                }
                if (result == null)
                {
                    result = filePath + ".csv";
                }
            }
            return result;
        }

        public bool empty()
        {
            // Empty only when there are no views and no report parameters; series in mDataDic are
            // not counted.
            return dataEmpty() && (mReportParamDic.Count<=0);
        }

        public bool dataEmpty()
        {
            return mViewList.Count <= 0;
        }

        /// <summary>
        /// Linear search by view id; null when no view matches.
        /// </summary>
        public ExperimentView getView(int viewId)
        {
            foreach (ExperimentView view in mViewList)
            {
                if (viewId == view.mId)
                {
                    return view;
                }
            }

            return null;
        }

        internal AbstractSeriesData getSeriesData(int dataId)
        {
            if (mDataDic.ContainsKey(dataId))
            {
                return mDataDic[dataId];
            }
            else
            {
                return null;
            }
        }

        public string getCreateTime()
        {
            return mCreatedDateTime.ToString();
        }

        public string getModifiedTime()
        {
            return mModifiedDateTime.ToString();
        }

        /// <summary>
        /// Same as the overload below with no unit visibility info.
        /// </summary>
        public ExperimentView createNewActivity(MeasureSetting measureSetting, SensorDInfo[] sensorInfos)
        {
            return createNewActivity(measureSetting, sensorInfos, null);
        }

        /// <summary>
        /// Creates the ExperimentManager that later receives measurements and registers the series
        /// of all its tables. Only the first table is put in a new view. For a multi-sampling
        /// setting the manager and its series are already in place before NotSupportedException is
        /// thrown.
        /// </summary>
        public ExperimentView createNewActivity(MeasureSetting measureSetting, SensorDInfo[] sensorInfos, List<bool[]> unitVisibilityInitInfos)
        {
            mExperimentManager = new ExperimentManager(measureSetting, sensorInfos, unitVisibilityInitInfos);
            foreach (ChartDataTable table in mExperimentManager.mDataTables)
            {
                addDatasToContainer(table);
            }

            ExperimentView ev = null;
            if (!measureSetting.isMultiSampling())
            {
                bool isBarChart = (measureSetting.ChartType == ChartType.Bar ? true : false);
                ChartType chartType = isBarChart ? ChartType.Bar : ChartType.Line;
                ev = new ExperimentView(chartType);
                ev.addDataTable(mExperimentManager.mDataTables[0]);
                mViewList.Add(ev);
            }
            else
            {
                throw new NotSupportedException();
            }
            ev.mDisplayXAxisAsDateTime = measureSetting.UseXAxisAsDateTime;
            return ev;
        }

        /// <summary>
        /// Unlike createTestView, this marks the project as needing a save.
        /// </summary>
        public ExperimentView createEmptyView(ChartType chartType)
        {
            ExperimentView newView = new ExperimentView(chartType);
            mViewList.Add(newView);
            mNeedToSave = true;
            return newView;
        }

        // ScProject 테스트용
        internal ExperimentView createTestView(ChartDataTable dataTable)
        {
            ExperimentView newView = new ExperimentView(ChartType.Line);

            newView.addDataTable(dataTable);
            mViewList.Add(newView);
            addDatasToContainer(dataTable);

            return newView;
        }

        /// <summary>
        /// With an id that matches no view, every view ends up hidden.
        /// </summary>
        public void hideAllViewButShowOne(int viewId)
        {
            foreach (ExperimentView view in this.mViewList)
            {
                if (viewId == view.mId)
                {
                    view.mVisible = true;
                }
                else
                {
                    view.mVisible = false;
                }
            }
        }

        public int getVisibleChartCount()
        {
            int count = 0;
            foreach (ExperimentView view in mViewList)
            {
                if (view.mVisible)
                {
                    count++;
                }
            }
            return count;
        }

        /******************************************
         * Project는 모든 ChartData를 
         * mDataDic에서 관리합니다.
        *******************************************/

        private void addDatasToContainer(ChartDataTable dataTable)
        {
            // Series are registered through __addDataToContainer, so one already present under the
            // same id keeps its first object.
            __addDataToContainer(dataTable.mXData.mData);
            foreach (ChartData yData in dataTable.mYDatas)
            {
                __addDataToContainer(yData.mData);
            }
        }

        internal void __addDataToContainer(AbstractSeriesData seriesData)
        {
            if (false == mDataDic.ContainsKey(seriesData.mId))
            {
                mDataDic.Add(seriesData.mId, seriesData);
            }
        }
        /****************************************/
        internal void __removeDataFromContainer(AbstractSeriesData seriesData)
        {
            mDataDic.Remove(seriesData.mId);
        }

        /// <summary>
        /// Clones the chosen x data once and clones each chosen y data against that same x copy,
        /// adding every pair to the target view. Missing views or a missing source table end the
        /// call without change. An empty id list adds nothing and leaves mNeedToSave untouched.
        /// </summary>
        public void AddDataToView(int srcViewID, int srcXDataID, List<int> srcYDataIDs, int targetViewID)
        {
            ExperimentView sourceView = getView(srcViewID);
            ExperimentView targetView = getView(targetViewID);
            if (sourceView == null || targetView == null)
            {
                return;
            }
            ChartDataTable sourceTable = sourceView.getTableByChartDataId(srcXDataID);
            if (sourceTable == null)
            {
                return;
            }

            ChartData scopedXData = sourceTable.getChartData(srcXDataID);
            ChartData xDataCopy = scopedXData.makeClone();
            xDataCopy.mVisible = true;

            for (int i = 0; i < srcYDataIDs.Count; i++)
            {
                ChartData scopedYData = sourceTable.getChartData(srcYDataIDs[i]);
                ChartData yDataCopy = scopedYData.makeClone();
                yDataCopy.mXData = xDataCopy;
                yDataCopy.mVisible = true;
                targetView.addData(xDataCopy, yDataCopy, 0);
                mNeedToSave = true;
            }
        }

        /// <summary>
        /// Like the list overload, but takes the source table's own x data and copies a single y
        /// data.
        /// </summary>
        public void AddDataToView(int srcViewId, int srcViewChartDataId, int targetViewId)
        {
            ExperimentView sourceView = getView(srcViewId);
            ExperimentView targetView = getView(targetViewId);

            if (sourceView == null || targetView == null)
            {
                return;
            }
            ChartDataTable sourceTable = sourceView.getTableByChartDataId(srcViewChartDataId);
            if (sourceTable == null)
            {
                return;
            }

            ChartData scopedXData = sourceTable.mXData;
            ChartData scopedYData = sourceTable.getChartData(srcViewChartDataId);

            ChartData xDataCopy = scopedXData.makeClone();
            ChartData yDataCopy = scopedYData.makeClone();

            yDataCopy.mXData = xDataCopy;
            xDataCopy.mVisible = true;
            yDataCopy.mVisible = true;

            targetView.addData(xDataCopy, yDataCopy, 0);
            mNeedToSave = true;
        }
        public void AnalyzeChartData(int srcViewId, int chartDataId, ANALYZE_TYPE analyzeType, 
            ANALYZE_CONVERSION_TYPE analyzeSubType, double[] analyzeParam, string analyzeDataTitle, string analyzeUnitName,
            double rangeX1, double rangeX2)
        {
            ExperimentView sourceView = getView(srcViewId);
            if (sourceView == null)
            {
                return;
            }

            // The view does the analysis with access to this project; the project is marked
            // changed only when the view reports success.
            if (sourceView.analyzeChartData(this, chartDataId, analyzeType, analyzeSubType, analyzeParam, analyzeDataTitle, analyzeUnitName, rangeX1, rangeX2))
            {
                mNeedToSave = true;
            }
        }

        public void DeleteChartDataRange(int srcViewId, double rangeX1, double rangeX2)
        {
            ExperimentView sourceView = getView(srcViewId);
            if (sourceView == null)
            {
                return;
            }
            // Marks the project changed whatever the view did, as long as the view exists.
            sourceView.deleteDataRange(this, rangeX1, rangeX2);
            mNeedToSave = true;
        }

        public void DeleteChartData(int srcViewId, int chartDataId)
        {
            ExperimentView sourceView = getView(srcViewId);
            if (sourceView == null)
            {
                return;
            }

            sourceView.deleteData(chartDataId, this);
            mNeedToSave = true;
        }

        public void DeleteChart(int viewId)
        {
            ExperimentView view = getView(viewId);
            if (view == null)
            {
                return;
            }
            // The view leaves the list first, and onDelete then receives the project so the view
            // can act on it.
            mViewList.Remove(view);
            view.onDelete(this);
            mNeedToSave = true;
        }

        public void setReportParameter(ReportParameter param)
        {
            // The indexer adds or replaces, so setting a key twice keeps the last parameter.
            mReportParamDic[param.mKey] = param;
            mNeedToSave = true;
        }

        public ReportParameter getReportParameter(String key)
        {
            if (mReportParamDic.ContainsKey(key))
            {
                return mReportParamDic[key];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Measurement callbacks are dropped unless createNewActivity ran on this instance; each
        /// forwarded call marks the project changed.
        /// </summary>
        public void onMeasureData(SensorDInfo[] sensorInfos, bool lastDataOnly)
        {
            if (mExperimentManager != null)
            {
                mExperimentManager.onMeasureData(sensorInfos,lastDataOnly);
                mNeedToSave = true;
            }
        }

        public void onEventMeasureData(SensorDInfo[] sensorInfos)
        {
            if (mExperimentManager != null)
            {
                mExperimentManager.onEventMeasureData(sensorInfos);
                mNeedToSave = true;
            }
        }

        public void onEventMeasureData(double xValue, SensorDInfo[] sensorInfos)
        {
            if (mExperimentManager != null)
            {
                mExperimentManager.onEventMeasureData(xValue, sensorInfos);
                mNeedToSave = true;
            }
        }

        public void onEventMeasureData(String xValue, SensorDInfo[] sensorInfos)
        {
            if (mExperimentManager != null)
            {
                mExperimentManager.onEventMeasureData(xValue, sensorInfos);
                mNeedToSave = true;
            }
        }

        public void onEventMeasureData_xy(SensorDInfo[] sensorInfos)
        {
            if (mExperimentManager != null)
            {
                mExperimentManager.onEventMeasureData_xy(sensorInfos);
                mNeedToSave = true;
            }
        }

        // 데이터 로드 충돌시 호출(ScAppApplication.tryOpenProcessingError 에서)하여 데이터 의존성을 다시 작성해 준다.
        public void datalinkRebuild()
        {
            // Rebuilds the series dictionary from the tables of all views, so series no view table
            // reaches are no longer registered afterwards.
            mDataDic.Clear();
            foreach (ExperimentView view in mViewList)
            {
                if (view.mTables.Count == 0)
                    continue;

                foreach (ChartDataTable table in view.mTables)
                {
                    addDatasToContainer(table);
                }
            }
        }

        /// <summary>
        /// Keeps the ExperimentManager, so measurement callbacks arriving after this are still
        /// forwarded; every view then checks its data links against the project.
        /// </summary>
        public void finishActicity()
        {
            if (mExperimentManager != null)
            {
                mNeedToSave = true;
            }
            foreach (ExperimentView view in mViewList)
            {
                view.validateDataLink(this);
            }
        }

        /// <summary>
        /// Order matters: series are relinked first, then views, then report parameters. Each
        /// parameter gets k by reference and k is raised after it, so three parameters that leave k
        /// alone see 1, 2 and 3.
        /// </summary>
        internal void onLoadPostProcess(DirectoryInfo tmpDir)
        {
            foreach (AbstractSeriesData data in this.mDataDic.Values)
            {
                data.onLoadPostProcess(this);
            }
            foreach (ExperimentView view in this.mViewList)
            {
                view.onLoadPostProcess(this);
            }
            int k = 1;
            foreach (ReportParameter param in mReportParamDic.Values)
            {
                param.onLoadPostProcess(tmpDir, ref k);
                k++;
            }
        }

        /// <summary>
        /// Returns the copy-constructor result: new containers holding the same views and series,
        /// and the very same report parameter dictionary.
        /// </summary>
        public ScProject makeShallowClone()
        {
            ScProject ret = new ScProject(this);
            return ret;
        }
    }
}
