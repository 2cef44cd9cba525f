/*
 * Holds the runtime state of one attached sensor on one channel: its static descriptor, unit and
 * range selections, calibration functions, captured data blocks, and options such as zero offsets,
 * photogate settings, barometer pressure and two-point amplifier calibration. SensorUnitDInfo
 * pairs a descriptor unit with a UnitRangeListDInfo that records the selected range, and units
 * with the same range-list index share one such object. The constructor builds this structure
 * through init, copies the calibration functions, then selects range 0 for every unit. Zero-set
 * and amplifier calibration read values that makeSnapshotCache must have stored first. Data blocks
 * are reference-counted: clones raise the count and clearData lowers it.
 */
using System;
using System.Collections.Generic;
using com.bridara.common;

namespace com.bridara.scsdk
{
    /// <summary>
    /// 센서 단위 정보
    /// </summary>
    public class SensorUnitDInfo
    {
        private readonly SensorUnit mSensorUnit;

        private readonly UnitRangeListDInfo mUnitRangeList;

        /// <summary>
        /// Keeps both references; the only mutable state reached through this wrapper is the
        /// selected range index inside the range list.
        /// </summary>
        public SensorUnitDInfo(SensorUnit sensorUnit, UnitRangeListDInfo unitRangeList)
        {
            this.mSensorUnit = sensorUnit;
            this.mUnitRangeList = unitRangeList;
        }

        #region SensorUnit

        public int uindex
        {
            get { return this.mSensorUnit.uindex; }
        }

        public string unit_subname
        {
            get { return this.mSensorUnit.unit_subname; }
        }

        public string unit_abbreviation
        {
            get { return this.mSensorUnit.unit_abbreviation; }
        }

        #endregion

        #region UnitRangeList

        /// <summary>
        /// 가능한 모든 Range 정보
        /// </summary>
        public List<UnitRange> Ranges
        {
            // Builds a new list from the array on each call, so callers can add or remove entries
            // without touching the stored ranges, though the UnitRange objects are the same
            // instances.
            get { return new List<UnitRange>(this.mUnitRangeList.mUnitRangeList); }
        }

        /// <summary>
        /// 현재 설정된 Range Index
        /// </summary>
        public int SelectedRangeIndex
        {
            get { return this.mUnitRangeList.mSelectedRangeIndex; }
        }

        /// <summary>
        /// 현재 설정된 Range 정보
        /// </summary>
        public UnitRange SelectedRange
        {
            // Indexes the array with the stored selection and does no bounds check of its own.
            get { return this.mUnitRangeList.SelectedRange; }
        }

        #endregion

        /// <summary>
        /// Index into the descriptor's UnitRanges; units with equal values share one
        /// UnitRangeListDInfo, so a range change on one is seen by the other.
        /// </summary>
        internal int RangeListIndex
        {
            get { return this.mSensorUnit.rangeListIndex; }
        }

        /// <summary>
        /// Stores the index unchecked; SensorDInfoImpl.setUnitRange validates it against Ranges
        /// before calling.
        /// </summary>
        internal void setUnitRange(int rangeIndex)
        {
            this.mUnitRangeList.mSelectedRangeIndex = rangeIndex;
        }
    }

    /// <summary>
    /// 설정된 센서 정보 및 Range 정보
    /// </summary>
    public class UnitRangeListDInfo
    {
        internal readonly UnitRange[] mUnitRangeList;

        internal int mSelectedRangeIndex;

        public UnitRangeListDInfo(List<UnitRange> unitRangeList)
        {
            // Copies the elements into an array of the same length, so later changes to the passed
            // list do not alter this one.
            this.mUnitRangeList = new UnitRange[unitRangeList.Count];
            for (int i = 0; i < this.mUnitRangeList.Length; i++)
                this.mUnitRangeList[i] = unitRangeList[i];

            // Every list starts on range 0; an empty list would make SelectedRange throw
            // IndexOutOfRangeException.
            this.mSelectedRangeIndex = 0;
        }

        public UnitRange SelectedRange
        {
            get { return this.mUnitRangeList[this.mSelectedRangeIndex]; }
        }
    }

    internal class SensorDInfoImpl : SensorDInfo
    {
        private const string TAG = "SensorDynamicInfo";

        /**
         * 센서가 지원하는 Unit 수의 최대 수치
         *
         * <p><i>{@value}</i>
         */
        private const int MAX_MULTI_UNIT_COUNTS = 8;

        /**
         * 교정 계수 Length
         *
         * <p><i>{@value} = {@value #MAX_MULTI_UNIT_COUNTS}</i>
         */
        private const int MAX_CALIBRATION_PARAM_SIZE = MAX_MULTI_UNIT_COUNTS;
        private ScSensorInfo mSensorInfo;
        private int mChannel;

        /// <summary>
        /// 센서가 지원하는 Unit들
        /// </summary>
        private SensorUnitDInfo[] mSensorUnitInfo;

        /// <summary>
        /// 수집한 데이터들 (in Snapshot)
        /// </summary>
        internal List<DataBlockPool.BlockImpl> mDatas;

        /// <summary>
        /// Indexed through mCalFuncSelectIdxes, which holds one entry per unit; clones share this
        /// array with their source.
        /// </summary>
        internal CalibrationFunction[] mCalibrationFuncList;

        /// <summary>
        /// 각 Unit 별 사용자가 현재 사용중인 교정계수 Index
        /// </summary>
        private int[] mCalFuncSelectIdxes;

        /// <summary>
        /// 사용자가 이전에 설정한 교정 계수가 존재하는 지
        /// </summary>
        internal bool mIsUserCalibrationSet;

        /// <summary>
        /// Unit values of the first data block, captured by makeSnapshotCache; only the first
        /// mLastSnapshotValueSize entries count, and a size of 0 means no snapshot is held.
        /// </summary>
        private double[] mLastSnapshotValueCache;

        private int mLastSnapshotValueSize;

        /// <summary>
        /// Per-unit offsets passed to data blocks by applyZeroSet; any accepted range change resets
        /// all of them to 0.
        /// </summary>
        private double[] mZeroOffset;

        /// <summary>
        /// For SMBL sensors, getCalibrationPointValues reads the user sensor-value array when
        /// mIsUserCalibrationSet is true and the factory array otherwise.
        /// </summary>
        internal float[] mKTypeCoEfficients_SensorValue_ByFactory;
        internal int[] mKTypeCoEfficients_ADCValue_ByFactory;
        internal float[] mKTypeCoEfficients_SensorValue_ByUser;
        internal int[] mKTypeCoEfficients_ADCValue_ByUser;

        internal float mKTypeCurSensorValue;
        internal int mKTypeCurADCValue;

        // 바로미터 해수면 기압 정보
        internal ScSensorInfo.EEPROM_TYPE mEEPROM_Type;
        /// <summary>
        /// Read and written only for SMBL_BAROMETER; other sensors get 0 from the getter, and the
        /// setter ignores them.
        /// </summary>
        internal double mBarometerSeaLevelPressure;

        // Electronic Amplifier (#61)
        private double[] mElectronicAmplifierCalibrationValue;

        /// <summary>
        /// Raw readings captured at each amplifier calibration point, paired by index with the
        /// target values in mElectronicAmplifierCalibrationValue.
        /// </summary>
        private double[] mElectronicAmplifierRealValue;

        /// <summary>
        /// Set when points 0 and 1 are captured; the calibration counts as complete only when both
        /// are true.
        /// </summary>
        private bool mEletrodeAmplifie_1Check;
        private bool mEletrodeAmplifie_2Check;

        /// <summary>
        /// getCalibrationPointValues returns these static arrays themselves, not copies, so every
        /// instance and caller sees the same arrays.
        /// </summary>
        private static readonly double[] CalibrationParam_pH = { 4, 7, 10 };
        private static readonly double[] CalibrationParam_Conductivity = { 0, 12890 };
        private static readonly double[] CalibrationParam_Oxygen = { 20.9 };
        private static readonly double[] CalibrationParam_DO = { 0.0, 8.4 };
        private static readonly double[] CalibrationParam_Turbidity = { 0.0, 100.0 };
        private static readonly double[] CalibrationParam_Colorimeter = { 100.0 };

        private static readonly double[] CalibrationParam_Salinity = { 0, 35.0 };
        private static readonly double[] CalibrationParam_AbsolutePressure = { 1013 };
        private static readonly double[] CalibrationParam_Ion = { 100, 1000 };
        private static readonly double[] CalibrationParam_ORP = { 0, 500 };

        /// <summary>
        /// getPhotogateParam and setPhotogateParam map indexes 0 to 4 onto these five fields, in
        /// this order.
        /// </summary>
        internal int mPhotogateOpt_Time_Mode = 0;
        internal int mPhotogateOpt_Time_SlitCount = 2;
        internal double mPhotogateOpt_Drop_Volumn = 0.036;
        internal int mPhotogateOpt_Velocity_Mode = 0;
        internal float mPhotogateOpt_Velocity_Distance = 0.0F;

        internal bool mPhotogateOpt_Velocity_User_IsValidThisData = false;

        /// <summary>
        /// Used instead of the descriptor's SCC settings only when the sensor is
        /// SMBL_PHOTOGATE_DIGITAL.
        /// </summary>
        internal I2C_PROTOCOL_TYPE mPhotogateSccAccessType;
        internal SENSOR_DATA_TYPE mPhotogateSccDataType;
        internal int mPhotogateSccReadByteCount;
        /// <summary>
        /// Reset to 0, together with the QUSB slit count and time sum, by clearPhotogateData.
        /// </summary>
        internal int mPhotogateDropCount;
        internal bool mNeedReWriteKTypeId;

        internal int mQusbPhotogate_SlitCount = 0;
        internal double mQusbPhotogate_TimeSum = 0;

        internal bool mIsAnalogZmd;

        /// <summary>
        /// Order matters: init must build mSensorUnitInfo before the final loop, and the
        /// calibration list and selection indexes must already exist, because setUnitRange reads
        /// and writes them.
        /// </summary>
        internal SensorDInfoImpl(ScSensorInfo sensorInfo, int channel, bool needReWriteKTypeId)
        {
            this.mSensorInfo = sensorInfo;
            this.mChannel = channel;

            this.init();

            this.mDatas = new List<DataBlockPool.BlockImpl>();

            // One CalibrationFunction per descriptor entry; setUnitRange changes the selection
            // indexes only when there is more than one.
            this.mCalibrationFuncList = new CalibrationFunction[sensorInfo.CalibrationInfo.calFuncList.Count];
            for (int i = 0; i < sensorInfo.CalibrationInfo.calFuncList.Count; i++)
            {
                CalibrationFunction info = new CalibrationFunction();
                CalibrationFunction.copy(sensorInfo.CalibrationInfo.calFuncList[i], info);
                this.mCalibrationFuncList[i] = info;
            }

            // One selected calibration-function index per unit, all starting at 0; the eight-slot
            // size caps valid unit indexes at 7 for this array, the snapshot cache and the zero
            // offsets.
            this.mCalFuncSelectIdxes = new int[MAX_MULTI_UNIT_COUNTS];

            this.mIsUserCalibrationSet = false;
            this.mLastSnapshotValueCache = new double[MAX_MULTI_UNIT_COUNTS];
            this.mLastSnapshotValueSize = 0;
            this.mZeroOffset = new double[MAX_MULTI_UNIT_COUNTS];

            this.mKTypeCoEfficients_SensorValue_ByFactory = new float[MAX_CALIBRATION_PARAM_SIZE];
            this.mKTypeCoEfficients_ADCValue_ByFactory = new int[MAX_CALIBRATION_PARAM_SIZE];
            this.mKTypeCoEfficients_SensorValue_ByUser = new float[MAX_CALIBRATION_PARAM_SIZE];
            this.mKTypeCoEfficients_ADCValue_ByUser = new int[MAX_CALIBRATION_PARAM_SIZE];

            this.mEEPROM_Type = ScSensorInfo.EEPROM_TYPE.NONE;
            this.mBarometerSeaLevelPressure = 1013.25;

            // Both amplifier arrays take their length from the ORP defaults, two entries, and the
            // target values start as a copy of those defaults.
            this.mElectronicAmplifierCalibrationValue = new double[CalibrationParam_ORP.Length];
            this.mElectronicAmplifierRealValue = new double[CalibrationParam_ORP.Length];
            Array.Copy(CalibrationParam_ORP, mElectronicAmplifierCalibrationValue, CalibrationParam_ORP.Length);

            this.mEletrodeAmplifie_1Check = false;
            this.mEletrodeAmplifie_2Check = false;

            this.mNeedReWriteKTypeId = needReWriteKTypeId;

            // Selecting range 0 for each unit also picks that range's cal_func_index when there
            // are several functions, and clears the zero offsets.
            int unitCount = this.getUnitCount();
            for (int i = 0; i < unitCount; i++)
                this.setUnitRange(i, 0);
        }

        /// <summary>
        /// Builds its own unit and range structure through init, but shares these by reference with
        /// the source: the calibration function list, the selection indexes, the K-type coefficient
        /// arrays and the amplifier arrays. Changes to them through either object show in both. The
        /// snapshot cache and zero offsets get new arrays with copied contents.
        /// </summary>
        private SensorDInfoImpl(SensorDInfoImpl other)
        {
            this.mSensorInfo = other.mSensorInfo;
            this.mChannel = other.mChannel;

            this.init();

            this.mDatas = new List<DataBlockPool.BlockImpl>();
            // Each shared block gets its reference count raised, which balances the decrRef that
            // clearData performs on either object.
            foreach (DataBlockPool.BlockImpl data in other.mDatas)
            {
                this.mDatas.Add(data);
                data.incrRef();
            }

            this.mCalibrationFuncList = other.mCalibrationFuncList;

            this.mCalFuncSelectIdxes = other.mCalFuncSelectIdxes;

            this.mIsUserCalibrationSet = other.mIsUserCalibrationSet;
            this.mLastSnapshotValueCache = new double[MAX_MULTI_UNIT_COUNTS];
            this.mZeroOffset = new double[MAX_MULTI_UNIT_COUNTS];

            this.mKTypeCoEfficients_SensorValue_ByFactory = other.mKTypeCoEfficients_SensorValue_ByFactory;
            this.mKTypeCoEfficients_ADCValue_ByFactory = other.mKTypeCoEfficients_ADCValue_ByFactory;
            this.mKTypeCoEfficients_SensorValue_ByUser = other.mKTypeCoEfficients_SensorValue_ByUser;
            this.mKTypeCoEfficients_ADCValue_ByUser = other.mKTypeCoEfficients_ADCValue_ByUser;

            this.mKTypeCurSensorValue = other.mKTypeCurSensorValue;
            this.mKTypeCurADCValue = other.mKTypeCurADCValue;

            this.mEEPROM_Type = other.mEEPROM_Type;
            this.mBarometerSeaLevelPressure = other.mBarometerSeaLevelPressure;

            this.mElectronicAmplifierCalibrationValue = other.mElectronicAmplifierCalibrationValue;
            this.mElectronicAmplifierRealValue = other.mElectronicAmplifierRealValue;

            this.mEletrodeAmplifie_1Check = other.mEletrodeAmplifie_1Check;
            this.mEletrodeAmplifie_2Check = other.mEletrodeAmplifie_2Check;

            this.mPhotogateOpt_Time_Mode = other.mPhotogateOpt_Time_Mode;
            this.mPhotogateOpt_Time_SlitCount = other.mPhotogateOpt_Time_SlitCount;
            this.mPhotogateOpt_Drop_Volumn = other.mPhotogateOpt_Drop_Volumn;
            this.mPhotogateOpt_Velocity_Mode = other.mPhotogateOpt_Velocity_Mode;
            this.mPhotogateOpt_Velocity_Distance = other.mPhotogateOpt_Velocity_Distance;
            this.mPhotogateOpt_Velocity_User_IsValidThisData = other.mPhotogateOpt_Velocity_User_IsValidThisData;

            this.mPhotogateSccAccessType = other.mPhotogateSccAccessType;
            this.mPhotogateSccDataType = other.mPhotogateSccDataType;
            this.mPhotogateSccReadByteCount = other.mPhotogateSccReadByteCount;

            this.mNeedReWriteKTypeId = other.mNeedReWriteKTypeId;

            int unitCount = other.getUnitCount();
            for (int i = 0; i < unitCount; i++)
            {
                SensorUnitDInfo unitInfo = other.getUnit(i);

                // Replays the source's range selections; because setUnitRange zeroes mZeroOffset,
                // the offsets are copied only after this loop.
                this.setUnitRange(i, unitInfo.SelectedRangeIndex);
            }

            // The values are copied, but mLastSnapshotValueSize stays 0, so the clone starts with
            // no usable snapshot.
            Array.Copy(other.mLastSnapshotValueCache, 0, this.mLastSnapshotValueCache, 0, other.mLastSnapshotValueCache.Length);

            Array.Copy(other.mZeroOffset, 0, this.mZeroOffset, 0, other.mZeroOffset.Length);

            this.mIsAnalogZmd = other.mIsAnalogZmd;
        }

        ~SensorDInfoImpl()
        {
            // Releases this instance's references on its data blocks when the garbage collector
            // finalizes it.
            this.clearData();
        }

        private void init()
        {
            this.mSensorUnitInfo = new SensorUnitDInfo[mSensorInfo.BasicInfo.UnitList.Count];

            UnitRangeListDInfo[] unitRangeList = new UnitRangeListDInfo[mSensorInfo.BasicInfo.UnitRanges.Count];
            // Creates one selection holder per descriptor range list, so units that point at the
            // same list share a selected range.
            for (int i = 0; i < mSensorInfo.BasicInfo.UnitRanges.Count; i++)
                unitRangeList[i] = new UnitRangeListDInfo(mSensorInfo.BasicInfo.UnitRanges[i].RangeList);

            for (int i = 0; i < mSensorInfo.BasicInfo.UnitList.Count; i++)
            {
                SensorUnit unitInfo = mSensorInfo.BasicInfo.UnitList[i];
                this.mSensorUnitInfo[i] = new SensorUnitDInfo(unitInfo, unitRangeList[unitInfo.rangeListIndex]);
            }
        }

        public int getChannel()
        {
            return this.mChannel;
        }

        public bool isKType()
        {
            return SENSOR_TYPE.K_TYPE == this.mSensorInfo.SCCAccess.nsensorType;
        }

        /// <summary>
        /// 센서 교정 계수 설정
        /// </summary>
        public SENSOR_CAL_TYPE getCalibrationType()
        {
            return this.mSensorInfo.CalibrationInfo.ncalibrationType;
        }

        /**
         * 센서 고유 ID
         */
        public SENSOR_ID_CODE getSensorId()
        {
            return this.mSensorInfo.uid_code;
        }

        public string getName()
        {
            return this.mSensorInfo.BasicInfo.name;
        }

        public string getFullName()
        {
            return this.mSensorInfo.BasicInfo.fullname;
        }

        public string getTTSText()
        {
            return this.mSensorInfo.BasicInfo.tts_text;
        }

        public string getManualFileName()
        {
            return this.mSensorInfo.BasicInfo.manual_file;
        }

        public int getUnitCount()
        {
            return this.mSensorUnitInfo.Length;
        }

        public SensorUnitDInfo getUnit(int unitIndex)
        {
            return this.mSensorUnitInfo[unitIndex];
        }

        /// <summary>
        /// True when the indexes are equal or both units use the same range list, which means they
        /// also share the range selection.
        /// </summary>
        public bool isSameUnit(int unitIndex1, int unitIndex2)
        {
            if (unitIndex1 == unitIndex2)
                return true;

            return (this.getUnit(unitIndex1).RangeListIndex == this.getUnit(unitIndex2).RangeListIndex);
        }

        /// <summary>
        /// Each capability flag in the descriptor counts as true when it is nonzero.
        /// </summary>
        public bool canRangeChange()
        {
            return (this.mSensorInfo.CalibrationInfo.isSetting != 0);
        }

        public bool canShowGauge()
        {
            return (this.mSensorInfo.CalibrationInfo.isGaugeView != 0);
        }

        public bool canUserCalibration()
        {
            return (this.mSensorInfo.CalibrationInfo.isUserCalibration != 0);
        }

        public bool canZeroSet()
        {
            return (this.mSensorInfo.CalibrationInfo.isZeroSet != 0);
        }

        public bool canSpecialFunction()
        {
            return (this.mSensorInfo.CalibrationInfo.isSpecialFucntion != 0);
        }

        public int dataCount()
        {
            return this.mDatas.Count;
        }

        /// <summary>
        /// Pushes the current offsets to every block held now; blocks added later do not get them
        /// until this runs again.
        /// </summary>
        public void applyZeroSet()
        {
            foreach (DataBlockPool.BlockImpl data in this.mDatas)
            {
                data.setZeroOffset(this.mZeroOffset);
            }
        }

        public DataBlock getData(int index)
        {
            return this.mDatas[index];
        }

        /// <summary>
        /// Lowers each block's reference count, then empties the list, so a second call does
        /// nothing.
        /// </summary>
        public void clearData()
        {
            foreach (DataBlockPool.BlockImpl data in this.mDatas)
            {
                data.decrRef();
            }
            this.mDatas.Clear();
        }

        public string formatData(int dataIndex, bool isBriefFormat, bool showAbsValue)
        {
            // Units are separated by a space in brief format and by CRLF otherwise.
            string multiUnitDelimitor = isBriefFormat ? " " : "\r\n";

            string result = null;
            if (this.mSensorInfo.uid_code == SENSOR_ID_CODE.SMBL_GPS_TYPE_B)
            {
                result = this.formatData(dataIndex, isBriefFormat, multiUnitDelimitor, showAbsValue);
            }
            else
            {
                result = this.formatData(dataIndex, isBriefFormat, multiUnitDelimitor, showAbsValue);
            }

            return result;
        }

        public string formatData(int dataIndex, bool isBriefFormat, string multiUnitDelimitor, bool showAbsValue)
        {
            // mDatas holds only BlockImpl objects, so the cast always matches.
            DataBlockPool.BlockImpl snapshot = (DataBlockPool.BlockImpl)this.getData(dataIndex);
            string result = string.Empty;

            // The unit count comes from the data block itself, not from the sensor's unit list.
            int multiUnitCount = snapshot.getUnitCount();
            // A block with at most one unit is formatted from value 0 through unit 0's selected
            // range, with no abbreviation or delimiter added.
            if (multiUnitCount <= 1)
            {
                SensorUnitDInfo unit = this.getUnit(0);
                if (showAbsValue)
                {
                    result = unit.SelectedRange.toReadableString(Math.Abs(snapshot.getData(0)));
                }
                else
                {
                    result = unit.SelectedRange.toReadableString(snapshot.getData(0));
                }
            }
            else
            {
                // Each value goes through its own unit's selected range, and a delimiter follows
                // each one, so the output ends with one; brief values 1.2 and 3.4 give "1.2 3.4 ".
                for (int i = 0; i < multiUnitCount; i++)
                {
                    SensorUnitDInfo unit = this.getUnit(i);
                    double value = snapshot.getData(i);
                    if (showAbsValue)
                    {
                        result += unit.SelectedRange.toReadableString(Math.Abs(value));
                    }
                    else
                    {
                        result += unit.SelectedRange.toReadableString(value);
                    }

                    // The wind-direction unit of the weather sensor gets a compass label in place
                    // of the unit abbreviation.
                    if (this.mSensorInfo.uid_code == SENSOR_ID_CODE.SMBL_CTYPE_WLWEATHER_WS && unit.SelectedRange.unit_uid.Contains("unit_097"))
                    {
                        string direction = "";

                        // Each of 16 sectors spans 22.5 degrees, and adding half a sector rounds
                        // to the nearest one. 30 gives 41.25/22.5 = 1.83, which truncates to 1
                        // (NNE). 350 gives 16.05, which truncates to 16, the trailing north entry.
                        // 400 gives 18, which is clamped to 16.
                        int index = (int)((value + (22.5 / 2)) / 22.5);
                        if (index < 0 || index >= 16)
                        {
                            index = 16;
                        }

                        // Korean labels are used when the unit name contains the Korean marker
                        // text; otherwise English compass abbreviations are used.
                        if (unit.SelectedRange.unitInfo.unit_name.Contains("풍향"))
                        {
                            string[] messageArray = { "북", "북북동", "북동", "동북동",
                                                "동", "동남동", "남동", "남남동",
                                                "남", "남남서", "남서", "서남서",
                                                "서", "서북서", "북서", "북북서" , "북"};

                            direction = messageArray[index];

                        }
                        else
                        {
                            string[] messageArray = { "N", "NNE", "NE", "ENE",
                                                "E", "ESE", "SE", "SSE",
                                                "S", "SSW", "SW", "WSW",
                                                "W", "WNW", "NW", "NNW" , "N"};

                            direction = messageArray[index];
                        }

                        // Only the label and delimiter are appended for this unit; no abbreviation
                        // is added.
                        result = result + "(" + direction + ")" + multiUnitDelimitor;
                    }
                    else
                    {
                        if (!isBriefFormat)
                            result += "(" + unit.unit_abbreviation + ")" + multiUnitDelimitor;
                        else
                            result += multiUnitDelimitor;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// For MBL and wireless sensors, picks a fixed table of points by sensor id, or the
        /// editable amplifier array, and throws NotImplementedException for ids without one. For
        /// SMBL sensors, copies stored coefficients into a new array. Returns null for sensors
        /// outside these families.
        /// </summary>
        public double[] getCalibrationPointValues()
        {
            if (EnumUtil.SENSOR_ID_CODE_isMBLSensor(this.mSensorInfo.uid_code))
            {
                switch (this.mSensorInfo.uid_code)
                {
                    case SENSOR_ID_CODE.MBL_PH_005:
                        return CalibrationParam_pH;
                    case SENSOR_ID_CODE.MBL_TURBIDITY_017:
                    case SENSOR_ID_CODE.MBL_TURBIDITY_066:
                        return CalibrationParam_Turbidity;
                    case SENSOR_ID_CODE.MBL_COLORIMETER_018:
                        throw new NotImplementedException();
                    case SENSOR_ID_CODE.MBL_CONDUCTOMETRIC_019:
                    case SENSOR_ID_CODE.MBL_CONDUCTOMETRIC_069:
                    case SENSOR_ID_CODE.MBL_CONDUCTOMETRIC_105:
                        return CalibrationParam_Conductivity;
                    case SENSOR_ID_CODE.MBL_SAL_077:
                        return CalibrationParam_Salinity;
                    case SENSOR_ID_CODE.MBL_CO2_020:
                        throw new NotImplementedException();
                    case SENSOR_ID_CODE.MBL_OXYGEN_021:
                    case SENSOR_ID_CODE.MBL_OXYGEN_047:
                        return CalibrationParam_Oxygen;
                    case SENSOR_ID_CODE.MBL_DO_022:
                    case SENSOR_ID_CODE.MBL_DO_059:
                        return CalibrationParam_DO;
                    case SENSOR_ID_CODE.MBL_BARO_060:
                        throw new NotImplementedException();
                    case SENSOR_ID_CODE.MBL_ELECTORDE_AMPLIFIER_061:
                        // Returns the live array, so values written by
                        // setCalibrationForElectronicAmplifier show up in it.
                        return this.mElectronicAmplifierCalibrationValue;
                    case SENSOR_ID_CODE.MBL_COLORIMETER_072:
                        return CalibrationParam_Colorimeter;
                    case SENSOR_ID_CODE.MBL_PRESSURE_088:
                        return CalibrationParam_AbsolutePressure;
                    case SENSOR_ID_CODE.MBL_CHARGE_089:
                        throw new NotImplementedException();
                    case SENSOR_ID_CODE.MBL_UV_090:
                        throw new NotImplementedException();
                    case SENSOR_ID_CODE.MBL_SPIROMETER_091:
                        throw new NotImplementedException();
                    case SENSOR_ID_CODE.MBL_CA2_P__092:
                    case SENSOR_ID_CODE.MBL_NH4_P__093:
                    case SENSOR_ID_CODE.MBL_NO3_M__094:
                    case SENSOR_ID_CODE.MBL_CL_M__095:
                        return CalibrationParam_Ion;
                    default:
                        throw new NotImplementedException();
                }
            }
            else if (EnumUtil.SENSOR_ID_CODE_isSMBLSensor(this.mSensorInfo.uid_code))
            {
                // The point count comes from unit 0's selected calibration function and must not
                // exceed the eight coefficient slots.
                int count = EnumUtil.SENSOR_CAL_FUNCS_getCalibrationPointCount(this.getCalibFunc().ncalFunction);
                double[] result = new double[count];

                float[] src = this.mIsUserCalibrationSet ? this.mKTypeCoEfficients_SensorValue_ByUser : this.mKTypeCoEfficients_SensorValue_ByFactory;
                for (int i = 0; i < count; i++)
                {
                    result[i] = src[i];
                }
                return result;
            }
            else if (EnumUtil.SENSOR_ID_CODE_isWirelessSensor(this.mSensorInfo.uid_code))
            {
                switch (this.mSensorInfo.uid_code)
                {
                    case SENSOR_ID_CODE.WIRELESS_PH_104:
                        return CalibrationParam_pH;
                    default:
                        throw new NotImplementedException();
                }
            }

            return null;
        }

        /// <summary>
        /// (옵션) 바로 미터 보정값을 얻어옴
        /// </summary>
        public double getBarometerParam()
        {
            if (SENSOR_ID_CODE.SMBL_BAROMETER == this.mSensorInfo.uid_code)
                return this.mBarometerSeaLevelPressure;
            return 0;
        }

        /// <summary>
        /// (옵션) 바로 미터 보정값을 설정함
        /// </summary>
        public void setBarometerParam(double value)
        {
            if (SENSOR_ID_CODE.SMBL_BAROMETER == this.mSensorInfo.uid_code)
                this.mBarometerSeaLevelPressure = value;
        }

        public bool isPhotogateSensor()
        {
            return (SENSOR_ID_CODE.MBL_PG_023 == mSensorInfo.uid_code
                || SENSOR_ID_CODE.SMBL_PHOTOGATE_DIGITAL == mSensorInfo.uid_code
                || SENSOR_ID_CODE.QUSB_PHOTOGATE_1023 == mSensorInfo.uid_code
                || SENSOR_ID_CODE.WIRELESS_PHOTOGATE_120 == mSensorInfo.uid_code);
        }

        public bool isDropCounterSensor()
        {
            return (SENSOR_ID_CODE.WIRELESS_DROPCOUNT_130 == mSensorInfo.uid_code);
        }

        /// <summary>
        /// Index 0 is the time mode, 1 the slit count, 2 the drop volume, 3 the velocity mode and 4
        /// the distance; any other index reads 0.
        /// </summary>
        public double getPhotogateParam(int paramIndex)
        {
            switch (paramIndex)
            {
                case 0:
                    return this.mPhotogateOpt_Time_Mode;
                case 1:
                    return this.mPhotogateOpt_Time_SlitCount;
                case 2:
                    return this.mPhotogateOpt_Drop_Volumn;
                case 3:
                    return this.mPhotogateOpt_Velocity_Mode;
                case 4:
                    return this.mPhotogateOpt_Velocity_Distance;
                default:
                    return 0;
            }
        }

        public void setPhotogateParam(int paramIndex, double value)
        {
            switch (paramIndex)
            {
                case 0:
                    // Integer fields truncate the value, so 2.9 stores 2; unknown indexes are
                    // ignored.
                    this.mPhotogateOpt_Time_Mode = (int)value;
                    break;
                case 1:
                    this.mPhotogateOpt_Time_SlitCount = (int)value;
                    break;
                case 2:
                    this.mPhotogateOpt_Drop_Volumn = value;
                    break;
                case 3:
                    this.mPhotogateOpt_Velocity_Mode = (int)value;
                    break;
                case 4:
                    this.mPhotogateOpt_Velocity_Distance = (float)value;
                    break;
            }
        }

        /// <summary>
        /// Clears the drop count and the QUSB accumulation before a new run.
        /// </summary>
        internal void clearPhotogateData()
        {
            this.mPhotogateDropCount = 0;

            this.mQusbPhotogate_SlitCount = 0;
            this.mQusbPhotogate_TimeSum = 0;
        }

        /// <summary>
        /// QUSB photogate ranges are shifted up by one before the check, so its range 0 counts as
        /// range 1 here. Every photogate returns true only for an effective range of 1.
        /// </summary>
        public bool isNeedToIncrByOne()
        {
            if (isPhotogateSensor())
            {
                int rangeIndex = getUnit(0).SelectedRangeIndex;
                if (SENSOR_ID_CODE.QUSB_PHOTOGATE_1023 == getSensorId())
                    rangeIndex += 1;

                switch (rangeIndex)
                {
                    case 1:
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the same shift, and returns true for an effective range of 2 or 3.
        /// </summary>
        public bool isNeedToCustomX()
        {
            if (isPhotogateSensor())
            {
                int rangeIndex = getUnit(0).SelectedRangeIndex;

                if (SENSOR_ID_CODE.QUSB_PHOTOGATE_1023 == getSensorId())
                    rangeIndex += 1;

                switch (rangeIndex)
                {
                    case 2:
                    case 3:
                        return true;
                }
            }
            return false;
        }

        public SensorDInfo makeClone()
        {
            return new SensorDInfoImpl(this);
        }

        internal ScSensorInfo getStaticStatus()
        {
            return this.mSensorInfo;
        }

        internal void setUnitRange(int unitIndex, int rangeIndex)
        {
            // Out-of-range unit or range indexes are ignored silently, and no state changes.
            if (unitIndex < 0 || this.getUnitCount() <= unitIndex)
                return;

            if (rangeIndex < 0)
                return;

            SensorUnitDInfo unitInfo = this.getUnit(unitIndex);
            if (unitInfo.Ranges.Count <= rangeIndex)
                return;

            unitInfo.setUnitRange(rangeIndex);

            // With a single calibration function, the selection indexes stay 0, so every unit uses
            // that function.
            if (1 < this.mCalibrationFuncList.Length)
            {
                if (rangeIndex < unitInfo.Ranges.Count)
                {
                    int cindex = unitInfo.Ranges[rangeIndex].cal_func_index;

                    this.mCalFuncSelectIdxes[unitIndex] = cindex;
                }
            }

            // Any accepted range change clears the offsets of all units, not only this one.
            ArrayUtil.fill(mZeroOffset, 0);
        }

        internal CalibrationFunction getCalibFunc()
        {
            // Shorthand for unit 0's selected calibration function.
            return this.mCalibrationFuncList[this.mCalFuncSelectIdxes[0]];
        }

        internal CalibrationFunction getCalibFunc(int unitIndex)
        {
            return this.mCalibrationFuncList[this.mCalFuncSelectIdxes[unitIndex]];
        }

        /// <summary>
        /// Only the digital SMBL photogate overrides the descriptor's access type, data type and
        /// byte count with values stored on this instance.
        /// </summary>
        internal I2C_PROTOCOL_TYPE getSccAccessType()
        {
            if (SENSOR_ID_CODE.SMBL_PHOTOGATE_DIGITAL == mSensorInfo.uid_code)
            {
                return this.mPhotogateSccAccessType;
            }
            else
            {
                return this.mSensorInfo.SCCAccess.nsccAccessType;
            }
        }

        internal SENSOR_DATA_TYPE getSccDataType()
        {
            if (SENSOR_ID_CODE.SMBL_PHOTOGATE_DIGITAL == mSensorInfo.uid_code)
            {
                return this.mPhotogateSccDataType;
            }
            else
            {
                return this.mSensorInfo.SCCAccess.nsccDataType;
            }
        }

        internal int getSccAccessReadByteCount()
        {
            if (SENSOR_ID_CODE.SMBL_PHOTOGATE_DIGITAL == mSensorInfo.uid_code)
            {
                return this.mPhotogateSccReadByteCount;
            }
            else
            {
                return this.mSensorInfo.SCCAccess.nsccReadbyteNum;
            }
        }

        /// <summary>
        /// Needs a held snapshot and returns false without one. Each offset becomes the negated
        /// cached value, so 2.5 gives -2.5. Passing false clears all offsets instead. The snapshot
        /// is dropped either way, and offsets reach blocks only through applyZeroSet.
        /// </summary>
        internal bool setCurrentValueAsZero(bool setAsZero)
        {
            if (mLastSnapshotValueSize <= 0)
                return false;

            if (setAsZero)
            {
                for (int i = 0; i < mLastSnapshotValueSize; i++)
                {
                    mZeroOffset[i] = -mLastSnapshotValueCache[i];

                    Log.d(TAG, "Unit = " + i + ", ZeroSetValue = " + mZeroOffset[i]);
                }
            }
            else
            {
                ArrayUtil.fill(mZeroOffset, 0);
            }

            clearSnapshotCache();
            return true;
        }

        /// <summary>
        /// Same flow, but each offset becomes the target minus the cached value, so a cached 2.5
        /// with a target of 10 gives 7.5.
        /// </summary>
        internal bool setCurrentValueAsCustomSet(bool isCustomSet, double value)
        {
            if (mLastSnapshotValueSize <= 0)
                return false;

            if (isCustomSet)
            {
                for (int i = 0; i < mLastSnapshotValueSize; i++)
                {
                    mZeroOffset[i] = -mLastSnapshotValueCache[i] + value;

                    Log.d(TAG, "Unit = " + i + ", ZeroSetValue = " + mZeroOffset[i]);
                }
            }
            else
            {
                ArrayUtil.fill(mZeroOffset, 0);
            }

            clearSnapshotCache();
            return true;
        }

        /// <summary>
        /// Caches the first block in mDatas; an empty list leaves the earlier cache and size
        /// unchanged.
        /// </summary>
        internal void makeSnapshotCache()
        {
            if (mDatas.Count < 1)
                return;

            DataBlock last = mDatas[0];
            this.mLastSnapshotValueSize = last.getUnitCount();
            for (int i = 0; i < this.mLastSnapshotValueSize; i++)
            {
                this.mLastSnapshotValueCache[i] = last.getData(i);
            }
        }

        internal void clearSnapshotCache()
        {
            this.mLastSnapshotValueSize = 0;
        }

        /// <summary>
        /// Pairs the target value with the cached unit-0 reading, so a snapshot should be taken
        /// first. pointIndex must be 0 or 1, because both arrays hold two entries.
        /// </summary>
        internal void setCalibrationForElectronicAmplifier(int pointIndex, float pointValue)
        {
            this.mElectronicAmplifierCalibrationValue[pointIndex] = pointValue;
            this.mElectronicAmplifierRealValue[pointIndex] = this.mLastSnapshotValueCache[0];

            if (pointIndex == 0)
                this.mEletrodeAmplifie_1Check = true;
            else if (1 == pointIndex)
                this.mEletrodeAmplifie_2Check = true;
        }

        /// <summary>
        /// Linear map through the two captured points. With raw 100 mapped to 0 and raw 300 mapped
        /// to 500, an input of 200 gives (200-100)*(500-0)/(300-100)+0 = 250.
        /// </summary>
        internal double doCalibrationForElectronicAmplifier(double originalValue)
        {
            double MBL_ORP_ADC_2 = mElectronicAmplifierRealValue[0];
            double MBL_ORP_ADC = mElectronicAmplifierRealValue[1];
            double real_mV_2 = mElectronicAmplifierCalibrationValue[0];
            double real_mV = mElectronicAmplifierCalibrationValue[1];

            // y = ax + b;  ... a = (Y2-Y1) / (X2-X1) , b = Y1 - a*X1
            return (originalValue - MBL_ORP_ADC_2) * (real_mV - real_mV_2) / (MBL_ORP_ADC - MBL_ORP_ADC_2) + real_mV_2;
       }

        internal bool isElectronicAmplifierCalibrationComplete()
        {
            return mEletrodeAmplifie_1Check && mEletrodeAmplifie_2Check;
        }

        /// <summary>
        /// Clears both capture flags and restores the default targets; the captured raw values
        /// stay, and clones that share these arrays see the reset too.
        /// </summary>
        internal void resetElectronicAmplifierCalibration()
        {
            this.mEletrodeAmplifie_1Check = false;
            this.mEletrodeAmplifie_2Check = false;

            // Set default value
            Array.Copy(CalibrationParam_ORP, mElectronicAmplifierCalibrationValue, CalibrationParam_ORP.Length);
        }
    }
}
