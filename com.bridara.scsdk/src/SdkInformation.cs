/*
 * Models sensor, unit and scan definitions read by XmlSerializer, pairing each string field that
 * needs a numeric form with an [XmlIgnore] field filled later. After deserialization postLoadProc
 * must be called once. It interns all strings through one StringDictionary, records the TIME_SEC
 * and N_COUNT units and parses strings into numbers and enums. It then links each UnitRange to its
 * ScUnitInfo and each ScanDetectValue to its ScSensorInfo, and sorts sensors into the MBL, inner,
 * QUSB and wireless lookups. Finally it drops SensorList, so later lookups go through the
 * find...BySensorID methods.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using com.bridara.common;

namespace com.bridara.scsdk
{
    [XmlRoot]
    public class SensorBasicinfo
    {
        /// <summary>
        /// Literal text that, like an empty string, marks manual_file as absent.
        /// </summary>
        private const String NullString = "null";
        [XmlElement]
        public String name;
        [XmlElement]
        public String fullname;
        [XmlElement]
        public String manual_file;
        [XmlElement]
        public String tts_text;
        [XmlArray]
        public List<SensorUnit> UnitList;
        [XmlArray]
        public List<UnitRangeList> UnitRanges;

        /// <summary>
        /// Interns each string through dic so equal texts share one instance. Before that, fullname
        /// has the two-character sequence backslash-n turned into a real line break, and a
        /// manual_file of "" or "null" becomes null, which dic.get passes through. Unit names are
        /// interned via SensorUnit, and each range's unit_uid and description are interned
        /// directly.
        /// </summary>
        internal void removeDuplicatedString(StringDictionary dic)
        {
            this.name = dic.get(this.name);
            if (fullname.Contains("\\n"))
            {
                fullname = fullname.Replace("\\n", "\n");
            }
            this.fullname = dic.get(this.fullname);
            if (this.manual_file != null)
            {
                if (this.manual_file.Length == 0 || SensorBasicinfo.NullString == this.manual_file)
                {
                    this.manual_file = null;
                }
            }
            this.manual_file = dic.get(this.manual_file);
            this.tts_text = dic.get(this.tts_text);
            foreach (SensorUnit item in UnitList)
            {
                item.removeDuplicatedString(dic);
            }
            foreach (UnitRangeList itemList in UnitRanges)
            {
                foreach (UnitRange item in itemList.RangeList)
                {
                    item.unit_uid = dic.get(item.unit_uid);
                    item.description = dic.get(item.description);
                }
            }
        }
    }

    [XmlRoot]
    public class SensorCalibration
    {
        [XmlElement]
        public String calibrationType;

        /// <summary>
        /// Filled from calibrationType by XmlStringToNumber; never read from XML.
        /// </summary>
        [XmlIgnore]
        public SENSOR_CAL_TYPE ncalibrationType;

        [XmlElement]
        public int isUserCalibration;
        [XmlElement]
        public int isZeroSet;
        [XmlElement]
        public int isSetting;
        [XmlElement]
        public int isSpecialFucntion;
        [XmlElement]
        public int isGaugeView;
        [XmlArray]
        public List<CalibrationFunction> calFuncList;

        /// <summary>
        /// Parses calibrationType into ncalibrationType, then lets each calibration function parse
        /// its own strings; a null calFuncList is skipped.
        /// </summary>
        internal void XmlStringToNumber()
        {
            ncalibrationType = EnumUtil.SENSOR_CAL_TYPE_parse(calibrationType);
            if (calFuncList != null)
            {
                for (int i = 0; i < calFuncList.Count; i++)
                {
                    calFuncList[i].XmlStringToNumber();
                }
            }
        }
    }

    [XmlRoot]
    public class SensorSCCAccess
    {
        [XmlElement]
        public String sensorType;
        [XmlIgnore]
        public SENSOR_TYPE nsensorType;

        [XmlElement]
        public String sccAddress;
        /// <summary>
        /// Numeric form of sccAddress: "0x48" decodes to 72, and a null or unparsable string to 0.
        /// </summary>
        [XmlIgnore]
        public int nsccAddress;
        [XmlElement]
        public String sccSpeed;
        [XmlIgnore]
        public I2C_CLK_SPEED nsccSpeed;
        [XmlElement]
        public float defaultSamplingHZ;

        [XmlElement]
        public String sccAccessType;
        [XmlIgnore]
        public I2C_PROTOCOL_TYPE nsccAccessType;

        [XmlElement]
        public String sccReadbyteNum;
        [XmlIgnore]
        public int nsccReadbyteNum;

        [XmlElement]
        public String sccDataType;
        [XmlIgnore]
        public SENSOR_DATA_TYPE nsccDataType;

        [XmlElement]
        public int readAccessMinTimeUS;

        /// <summary>
        /// Derived from nsccDataType in XmlStringToNumber rather than stored in XML.
        /// </summary>
        [XmlIgnore]
        public bool isSigned;

        [XmlArray]
        public List<UnitAccess> unitAccessList;

        /// <summary>
        /// Interns the access strings and each UnitAccess's strings; unitAccessList must be
        /// non-null when this runs.
        /// </summary>
        internal void removeDuplicatedString(StringDictionary dic)
        {
            this.sensorType = dic.get(this.sensorType);
            this.sccAddress = dic.get(this.sccAddress);
            this.sccSpeed = dic.get(this.sccSpeed);
            this.sccAccessType = dic.get(this.sccAccessType);
            this.sccReadbyteNum = dic.get(this.sccReadbyteNum);
            this.sccDataType = dic.get(this.sccDataType);
            foreach (UnitAccess item in unitAccessList)
            {
                item.removeDuplicatedString(dic);
            }

        }

        /// <summary>
        /// Fills each [XmlIgnore] mirror from its string, with addresses going through
        /// SdkUtil.Long_decode and the rest through EnumUtil parsers. isSigned depends on
        /// nsccDataType, so it must be set after that parse.
        /// </summary>
        internal void XmlStringToNumber()
        {
            nsensorType = EnumUtil.SENSOR_TYPE_parse(this.sensorType);
            nsccAddress = (int)SdkUtil.Long_decode(this.sccAddress);
            nsccSpeed = EnumUtil.I2C_CLK_SPEED_parse(this.sccSpeed);
            // The read-byte-count enum is cast through byte before widening to int, which keeps
            // the stored value within 0–255.
            nsccReadbyteNum = (byte)EnumUtil.IIC_READ_BYTE_NUM_parse(this.sccReadbyteNum);
            nsccAccessType = EnumUtil.I2C_PROTOCOL_TYPE_parse(this.sccAccessType);
            nsccDataType = EnumUtil.SENSOR_DATA_TYPE_parse(this.sccDataType);
            isSigned = EnumUtil.SENSOR_DATA_TYPE_isSigned(nsccDataType);

            if (unitAccessList != null)
            {
                for (int i = 0; i < unitAccessList.Count; i++)
                {
                    unitAccessList[i].XmlStringToNumber();
                }
            }
        }
    }

    [XmlRoot]
    public class SensorUnit
    {
        [XmlElement]
        public int uindex;
        [XmlElement]
        public String unit_subname;
        [XmlElement]
        public String unit_abbreviation;
        [XmlElement]
        public int rangeListIndex;
        /// <summary>
        /// Set by fillUnitInformation to the RangeList at rangeListIndex in the owning sensor's
        /// UnitRanges; it is that same list instance, not a copy.
        /// </summary>
        [XmlIgnore]
        public List<UnitRange> Ranges;

        internal void removeDuplicatedString(StringDictionary dic)
        {
            this.unit_subname = dic.get(this.unit_subname);
            unit_abbreviation = dic.get(this.unit_abbreviation);
        }
    }


    [XmlRoot]
    public class ScanDetectValue
    {
        [XmlElement]
        public String minV;
        [XmlIgnore]
        public long nminV;
        [XmlElement]
        public String maxV;
        [XmlIgnore]
        public long nmaxV;
        [XmlElement]
        public String sensorID;
        /// <summary>
        /// Linked by fillSensorInfomation through sensorID; stays null if no sensor has that uid.
        /// </summary>
        [XmlIgnore]
        public ScSensorInfo sensorInfo;


        internal void removeDuplicatedString(StringDictionary mDic)
        {
            this.sensorID = mDic.get(this.sensorID);
        }

        /// <summary>
        /// Decodes the detection bounds; "0x10" gives 16 and a missing bound gives 0.
        /// </summary>
        internal void XmlStringToNumber()
        {
            nminV = SdkUtil.Long_decode(this.minV);
            nmaxV = SdkUtil.Long_decode(this.maxV);
        }
    }

    [XmlRoot]
    public class ScScanInfo
    {
        [XmlAttribute]
        public String type;

        [XmlElement]
        public String sccAddress;
        [XmlIgnore]
        public int nsccAddress;
        [XmlElement]
        public String sccSpeed;
        [XmlIgnore]
        public I2C_CLK_SPEED nsccSpeed;

        [XmlElement]
        public String sccAccessType;
        [XmlIgnore]
        public I2C_PROTOCOL_TYPE nsccAccessType;

        [XmlElement]
        public String sccReadbyteNum;
        /// <summary>
        /// Keeps the parsed enum itself, whereas SensorSCCAccess stores the same parse as an int.
        /// </summary>
        [XmlIgnore]
        public IIC_READ_BYTE_NUM nsccReadbyteNum;

        [XmlElement]
        public String sccWordAddress;
        [XmlIgnore]
        public int nsccWordAddress;
        [XmlElement]
        public String sccReadBitmask;
        [XmlIgnore]
        public int nsccReadBitmask;

        [XmlArray]
        public List<ScanDetectValue> DetectList;

        /// <summary>
        /// Interns the scan strings, then those of each detect entry; a null DetectList is skipped.
        /// </summary>
        internal void removeDuplicatedString(StringDictionary dic)
        {
            type = dic.get(this.type);
            sccAddress = dic.get(this.sccAddress);
            sccSpeed = dic.get(this.sccSpeed);
            sccAccessType = dic.get(this.sccAccessType);
            sccReadbyteNum = dic.get(this.sccReadbyteNum);
            sccWordAddress = dic.get(this.sccWordAddress);
            sccReadBitmask = dic.get(this.sccReadBitmask);

            if (DetectList != null)
            {
                for (int i = 0; i < DetectList.Count; i++)
                {
                    DetectList[i].removeDuplicatedString(dic);
                }
            }
        }

        /// <summary>
        /// Decodes the address, word address and bitmask as hex or decimal, and parses speed, byte
        /// count and protocol; each detect entry then decodes its own bounds.
        /// </summary>
        internal void XmlStringToNumber()
        {
            nsccAddress = (int)SdkUtil.Long_decode(this.sccAddress);
            nsccSpeed = EnumUtil.I2C_CLK_SPEED_parse(this.sccSpeed);
            nsccReadbyteNum = EnumUtil.IIC_READ_BYTE_NUM_parse(this.sccReadbyteNum);
            nsccWordAddress = (int)SdkUtil.Long_decode(sccWordAddress);
            nsccReadBitmask = (int)SdkUtil.Long_decode(this.sccReadBitmask);
            nsccAccessType = EnumUtil.I2C_PROTOCOL_TYPE_parse(this.sccAccessType);


            if (DetectList != null)
            {
                for (int i = 0; i < DetectList.Count; i++)
                {
                    DetectList[i].XmlStringToNumber();
                }
            }
        }
    }


    [XmlRoot]
    public class ScSensorInfo
    {
        public enum EEPROM_TYPE
        {
            NONE,
            NORMAL,
            ZMDB,
            FORMULA
        }


        [XmlAttribute]
        public String uid;
        /// <summary>
        /// Parsed from uid in XmlStringToNumber; fillCustomSearchSensorInformation and the inner
        /// and wireless lookups key on this value.
        /// </summary>
        [XmlIgnore]
        public SENSOR_ID_CODE uid_code;
        [XmlElement]
        public SensorSCCAccess SCCAccess;
        [XmlElement]
        public SensorCalibration CalibrationInfo;
        [XmlElement]
        public SensorBasicinfo BasicInfo;

        /// <summary>
        /// Interns uid, the access strings and the basic info; of the calibration block only
        /// calibrationType is interned. SCCAccess, CalibrationInfo and BasicInfo must be non-null.
        /// </summary>
        internal void removeDuplicatedString(StringDictionary dic)
        {
            uid = dic.get(this.uid);


            this.SCCAccess.removeDuplicatedString(dic);
            this.CalibrationInfo.calibrationType = dic.get(this.CalibrationInfo.calibrationType);
            this.BasicInfo.removeDuplicatedString(dic);


        }

        /// <summary>
        /// Parses uid first so that uid_code is set before postLoadProc sorts sensors by it.
        /// </summary>
        internal void XmlStringToNumber()
        {
            uid_code = EnumUtil.SENSOR_ID_CODE_parse(this.uid);

            SCCAccess.XmlStringToNumber();
            CalibrationInfo.XmlStringToNumber();
        }
    }

    [XmlRoot]
    public class ScSensorInformations
    {
        /// <summary>
        /// Null until postLoadProc finds the unit whose uid is exactly "unit_060"; N_COUNT is
        /// likewise set from "unit_067".
        /// </summary>
        public static ScUnitInfo TIME_SEC;

        static public ScUnitInfo N_COUNT;
        static public ScUnitInfo EVENT_COUNT;
        static public ScUnitInfo EVENT_NUMBER;
        static public ScUnitInfo EVENT_TEXT;
        /// <summary>
        /// Builds the three event units in code rather than from XML, each with a bracketed uid and
        /// an empty name and display text.
        /// </summary>
        static ScSensorInformations()
        {
            EVENT_COUNT = new ScUnitInfo();
            EVENT_NUMBER = new ScUnitInfo();
            EVENT_TEXT = new ScUnitInfo();

            EVENT_COUNT.unit_uid = "[EVENT_COUNT]";
            EVENT_COUNT.unit_name = string.Empty;
            EVENT_COUNT.display_text = string.Empty;
            EVENT_NUMBER.unit_uid = "[EVENT_NUMBER]";
            EVENT_NUMBER.unit_name = string.Empty;
            EVENT_NUMBER.display_text = string.Empty;

            EVENT_TEXT.unit_uid = "[EVENT_TEXT]";
            EVENT_TEXT.unit_name = string.Empty;
            EVENT_TEXT.display_text = string.Empty;
        }

        /// <summary>
        /// MBLSensorList starts with 256 null slots addressed by offset from 70000; the other
        /// lookups start empty and are filled only by postLoadProc.
        /// </summary>
        public ScSensorInformations()
        {
            MBLSensorList = new ScSensorInfo[256];
            ArrayUtil.fill<ScSensorInfo>(MBLSensorList, null);

            InnerSensorList = new List<ScSensorInfo>();
            QUSBSensorList = new List<ScSensorInfo>();
            WirelessSensorList = new List<ScSensorInfo>();
            mDic = new StringDictionary();

        }
        /// <summary>
        /// Empties the shared interning dictionary when the instance is finalized.
        /// </summary>
        ~ScSensorInformations()
        {

            mDic.release();
            mDic = null;
        }

        [XmlElement]
        public string XMLVersion;
        [XmlElement]
        public string x;
        [XmlElement]
        public string y;
        [XmlElement]
        public int nnn;
        [XmlArray]
        public List<ScUnitInfo> UnitList;
        [XmlArray]
        public List<ScScanInfo> ScanList;
        [XmlArray]
        public List<ScSensorInfo> SensorList;
        /// <summary>
        /// Fixed-slot lookup: a sensor whose uid_code is 70005 sits at index 5.
        /// </summary>
        ScSensorInfo[] MBLSensorList;
        List<ScSensorInfo> InnerSensorList;
        List<ScSensorInfo> QUSBSensorList;
        List<ScSensorInfo> WirelessSensorList;
        StringDictionary mDic;

        /// <summary>
        /// Linear search of UnitList using ordinal, case-insensitive matching; returns the first
        /// hit, or null when nothing matches.
        /// </summary>
        public ScUnitInfo findUnitInfoByUnitId(string unitId)
        {
            foreach (ScUnitInfo item in UnitList)
            {
                if (string.Equals(unitId, item.unit_uid, StringComparison.OrdinalIgnoreCase))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads SensorList, so it works only inside postLoadProc, before that list is set to null.
        /// </summary>
        private ScSensorInfo findSensorInfoBySensorID(string sensorID)
        {
            foreach (ScSensorInfo item in SensorList)
            {
                if (string.Equals(item.uid, sensorID, StringComparison.OrdinalIgnoreCase))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Constant-time lookup that subtracts 70000 from the code to get the slot, so code 70012
        /// gives slot 12; returns null for a non-MBL code or an empty slot.
        /// </summary>
        public ScSensorInfo findMBLSensorInfoBySensorID(SENSOR_ID_CODE sensorID)
        {

            if (EnumUtil.SENSOR_ID_CODE_isMBLSensor(sensorID))
            {

                int index = (int)sensorID - 70000;

                return MBLSensorList[index];
            }
            return null;
        }

        public ScSensorInfo findQUSBSensorInfoBySensorID(SENSOR_ID_CODE sensorID)
        {
            if (EnumUtil.SENSOR_ID_CODE_isQUSBSensor(sensorID))
            {
                foreach (ScSensorInfo item in QUSBSensorList)
                {
                    // Unlike the inner and wireless lookups, this matches the uid text against the
                    // enum's name, case-sensitively, instead of comparing uid_code.
                    if (item.uid.Equals(sensorID.ToString()))
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        public ScSensorInfo findInnerSensorInfoBySensorID(SENSOR_ID_CODE sensorID)
        {
            if (EnumUtil.SENSOR_ID_CODE_isInnerSensor(sensorID))
            {
                foreach (ScSensorInfo item in InnerSensorList)
                {
                    if (item.uid_code == sensorID)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        public ScSensorInfo findWirelessSensorInfoBySensorID(SENSOR_ID_CODE sensorID)
        {
            if (EnumUtil.SENSOR_ID_CODE_isWirelessSensor(sensorID))
            {
                foreach (ScSensorInfo item in WirelessSensorList)
                {
                    if (item.uid_code == sensorID)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Uses one dictionary for units, scans and sensors, so an identical string anywhere in the
        /// loaded data ends up as one shared instance.
        /// </summary>
        void removeDuplicatedString()
        {
            foreach (ScUnitInfo item in UnitList)
            {
                item.removeDuplicatedString(mDic);
            }

            foreach (ScScanInfo item in ScanList)
            {
                item.removeDuplicatedString(mDic);
            }

            foreach (ScSensorInfo item in SensorList)
            {
                item.removeDuplicatedString(mDic);
            }
        }

        /// <summary>
        /// Only scan entries and sensors are parsed; units have no numeric fields.
        /// </summary>
        void stringToNumber()
        {
            if (ScanList != null)
            {
                foreach (ScScanInfo item in ScanList)
                {
                    item.XmlStringToNumber();
                }
            }

            if (SensorList != null)
            {
                foreach (ScSensorInfo item in SensorList)
                {
                    item.XmlStringToNumber();
                }
            }
        }

        /// <summary>
        /// The first pass attaches the ScUnitInfo for each range's unit_uid; an unknown uid is
        /// logged and leaves unitInfo null. The second pass points each SensorUnit at the range
        /// list its rangeListIndex selects, so index 1 takes the second UnitRangeList.
        /// </summary>
        void fillUnitInformation()
        {
            ScUnitInfo info;
            foreach (ScSensorInfo item in SensorList)
            {
                foreach (UnitRangeList subItem in item.BasicInfo.UnitRanges)
                {
                    foreach (UnitRange subItem2 in subItem.RangeList)
                    {
                        info = findUnitInfoByUnitId(subItem2.unit_uid);
                        if (info != null)
                        {
                            subItem2.unitInfo = info;
                        }
                        else
                        {
                            Log.e("SDK Error", "no exist unit_uid : " + subItem2.unit_uid);
                        }
                    }
                }
            }

            foreach (ScSensorInfo item in SensorList)
            {
                foreach (SensorUnit subItem in item.BasicInfo.UnitList)
                {
                    subItem.Ranges = item.BasicInfo.UnitRanges[subItem.rangeListIndex].RangeList;
                }
            }
        }

        /// <summary>
        /// Attaches the sensor that each detect value names; scans without a DetectList are
        /// skipped, and unknown IDs are only logged.
        /// </summary>
        void fillSensorInfomation()
        {
            ScSensorInfo info;
            foreach (ScScanInfo item in ScanList)
            {
                if (item.DetectList == null) continue;
                foreach (ScanDetectValue subitem in item.DetectList)
                {
                    info = findSensorInfoBySensorID(subitem.sensorID);
                    if (info != null)
                    {
                        subitem.sensorInfo = info;
                    }
                    else
                    {
                        Log.e("SDK Error", "no exist SensorId : " + subitem.sensorID);
                    }
                }
            }
        }

        /// <summary>
        /// Sorts each sensor into the first matching category, checked in the order MBL, inner,
        /// QUSB, wireless. A sensor in none of them is reachable by none of the find methods. The
        /// lists are appended to, not cleared, so a second call adds duplicates.
        /// </summary>
        void fillCustomSearchSensorInformation()
        {
            int Offset;
            foreach (ScSensorInfo item in SensorList)
            {
                if (EnumUtil.SENSOR_ID_CODE_isMBLSensor(item.uid_code))
                {
                    Offset = (int)item.uid_code - 70000;
                    MBLSensorList[Offset] = item;
                }
                else if (EnumUtil.SENSOR_ID_CODE_isInnerSensor(item.uid_code))
                {
                    InnerSensorList.Add(item);
                }
                else if (EnumUtil.SENSOR_ID_CODE_isQUSBSensor(item.uid_code))
                {
                    QUSBSensorList.Add(item);
                }
                else if (EnumUtil.SENSOR_ID_CODE_isWirelessSensor(item.uid_code))
                {
                    WirelessSensorList.Add(item);
                }

            }
        }

        /// <summary>
        /// Parsing must come before the sorting step because it sets uid_code. Both linking steps
        /// read SensorList, so clearing that list must come last.
        /// </summary>
        public void postLoadProc()
        {
            removeDuplicatedString();
            foreach (ScUnitInfo item in UnitList)
            {
                // Interning does not change string values, and == on strings compares contents, so
                // this match works on the interned unit_uid.
                if ("unit_060" == item.unit_uid)
                {
                    TIME_SEC = item;
                }
                else if ("unit_067" == item.unit_uid)
                {
                    N_COUNT = item;
                }
            }
            stringToNumber();
            fillUnitInformation();
            fillSensorInfomation();
            fillCustomSearchSensorInformation();
            // From here on, sensors are reachable only through the category lookups and the
            // ScanDetectValue links.
            SensorList = null;
        }
    }

    public class StringDictionary
    {
        public StringDictionary()
        {
            mDic = new SortedDictionary<string, string>();
        }

        /// <summary>
        /// Returns the instance first stored for a string equal to str, adding str itself on first
        /// sight, so two calls with equal strings return the same instance; null passes through as
        /// null.
        /// </summary>
        public string get(string str)
        {
            if (str == null) return null;
            string res;
            if (!mDic.TryGetValue(str, out res))
            {
                mDic.Add(str, str);
                res = str;
            }
            return res;
        }

        /// <summary>
        /// Empties the table; strings already handed out stay referenced by the fields that hold
        /// them.
        /// </summary>
        public void release()
        {

            mDic.Clear();

        }

        SortedDictionary<String, String> mDic;

    }

    [XmlRoot]
    public class UnitAccess
    {
        [XmlElement]
        public int uindex;

        [XmlElement]
        public String sccWordAddress;
        [XmlIgnore]
        public int nsccWordAddress;
        [XmlElement]
        public String sccReadBitmask;
        [XmlIgnore]
        public int nsccReadBitmask;

        [XmlElement]
        public double sccRangeMin;
        [XmlElement]
        public double sccRangeMax;


        [XmlElement]
        public String sccSetupType;
        [XmlIgnore]
        public SMBL_SETUP_TYPE nsccSetupType;

        [XmlElement]
        public String sccSetupWordAddress;
        [XmlIgnore]
        public int nsccSetupWordAddress;
        [XmlElement]
        public String sccSetupBytenum;
        [XmlIgnore]
        public int nsccSetupBytenum;
        [XmlElement]
        public int sccSetupDatas;
        [XmlElement]
        public int sccSetupDelay;

        internal void removeDuplicatedString(StringDictionary dic)
        {
            this.sccWordAddress = dic.get(this.sccWordAddress);
            sccReadBitmask = dic.get(this.sccReadBitmask);
            this.sccSetupType = dic.get(this.sccSetupType);
            this.sccSetupWordAddress = dic.get(this.sccSetupWordAddress);
            this.sccSetupBytenum = dic.get(this.sccSetupBytenum);
        }

        /// <summary>
        /// Decodes the address, bitmask and setup address as hex or decimal, and parses the setup
        /// type. The setup byte count goes through the read-byte-count parser and a byte cast,
        /// which keeps it within 0–255.
        /// </summary>
        internal void XmlStringToNumber()
        {
            nsccWordAddress = (int)SdkUtil.Long_decode(this.sccWordAddress);
            nsccReadBitmask = (int)SdkUtil.Long_decode(this.sccReadBitmask);
            nsccSetupType = EnumUtil.SMBL_SETUP_TYPE_parse(this.sccSetupType);
            nsccSetupWordAddress = (int)SdkUtil.Long_decode(this.sccSetupWordAddress);
            nsccSetupBytenum = (byte)EnumUtil.IIC_READ_BYTE_NUM_parse(this.sccSetupBytenum);
        }
    }

    [XmlRoot]
    public class ScUnitInfo
    {
        [XmlElement]
        public String unit_uid;
        [XmlElement]
        public String display_text;
        [XmlElement]
        public String unit_name;


        public ScUnitInfo()
        {
        }

        public ScUnitInfo(String uid, String text, String name)
        {
            this.unit_uid = uid;
            this.display_text = text;
            this.unit_name = name;

        }

        public void removeDuplicatedString(StringDictionary dic)
        {
            this.unit_uid = dic.get(this.unit_uid);
            this.display_text = dic.get(this.display_text);
            this.unit_name = dic.get(this.unit_name);
        }

        /// <summary>
        /// Formats the name followed by the display text in parentheses, so name "Celsius" with
        /// text "°C" gives "Celsius(°C)".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}({1})", unit_name, display_text);
        }
    }

    [XmlRoot]
    public class UnitRange
    {
        [XmlElement]
        public int cal_func_index;

        [XmlElement]
        public double min;

        [XmlElement]
        public double max;

        [XmlElement]
        public int digit;

        [XmlElement]
        public double auto_range_margin;

        [XmlElement]
        public float samplingHZMax;

        [XmlElement]
        public String unit_uid;

        /// <summary>
        /// Set by fillUnitInformation; toReadableString dereferences it, so it must be linked
        /// first.
        /// </summary>
        [XmlIgnore]
        public ScUnitInfo unitInfo;

        [XmlElement]
        public String description;

        /// <summary>
        /// Formats value through Misc.toFixedFloatPointString with digit, then appends a space and
        /// the unit's display text.
        /// </summary>
        public String toReadableString(double value)
        {

            String readableString = Misc.toFixedFloatPointString(value, digit) + " " + unitInfo.display_text;
            return readableString;
        }
        /// <summary>
        /// Joins the readable min and max with " ~ ".
        /// </summary>
        public override string ToString()
        {
            return toReadableString(min) + " ~ " + toReadableString(max);
        }
    }

    [XmlRoot]
    public class UnitRangeList
    {
        /// <summary>
        /// Wraps one range list so a sensor's UnitRanges can be a list of lists in XML;
        /// SensorUnit.rangeListIndex selects which one applies.
        /// </summary>
        [XmlArray]
        public List<UnitRange> RangeList;
    }
}
