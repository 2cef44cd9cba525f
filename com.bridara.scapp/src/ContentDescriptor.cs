/*
 * Describes one downloadable item, either content or a manual, as read from an XML list. It turns
 * the XML's short codes for subject, grade and sensor into localized display strings through
 * parallel lookup tables. It also works out where the item's zip file, unpack folder and list file
 * live under the application data folders, and builds the matching download addresses. Two
 * descriptors count as equal when their MD5 hash strings match, so hash-based collections treat
 * entries with the same hash as one item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using com.bridara.common;
using System.IO;
using System.Globalization;

namespace com.bridara.scapp
{
    [XmlRoot]
    public class ContentDescriptor
    {
        /// <summary>
        /// Parallel to LANGUAGE_LOCALE: the code at index i maps to the locale at the same index,
        /// so both arrays must keep the same length and order.
        /// </summary>
        static String[] LANGUAGE_STR = { "kor", "eng", "jpn", "vie" };
        static SupportLanguage[] LANGUAGE_LOCALE = {
                                                          SupportLanguage.KOREAN, SupportLanguage.ENGLISH, SupportLanguage.JAPANESE, SupportLanguage.VIETNAMESE
                                                      };

        public static String[] FILTER_STR = { "new", "down" };

        /// <summary>
        /// Parallel to SUBJECT_ID. For example, "bio" is at index 2, so getTagsSubject shows
        /// StringRes.GetString(subject_biology) for it.
        /// </summary>
        public static String[] SUBJECT_STR = { "phy", "che", "bio", "ear" };
        public static int[] SUBJECT_ID = { StringRes.subject_physics, StringRes.subject_chemistry, StringRes.subject_biology, StringRes.subject_earth_science };
        
        /// <summary>
        /// Parallel to GRADE_ID by index, in the same way as the subject table.
        /// </summary>
        public static String[] GRADE_STR = { "elementary", "middle", "high" };
        public static int[] GRADE_ID = { StringRes.grade_elementary, StringRes.grade_middle, StringRes.grade_high };

        /// <summary>
        /// Each code here lines up by index with SENSOR_ID. Adding or reordering a sensor means
        /// editing both arrays in step, or labels shift onto the wrong sensors.
        /// </summary>
        private static String[] SENSOR_STR = { 
                                                 "temperature", "humidity", "light", "gas_pressure",
                                                 "barometer", "weather", "acceleration", "force", "motion",
                                                 "radiation", "ultraviolet", "voltage", "current", "galvanoscope",
                                                 "oscilloscope", "magnetic_field", "gps", "photogate", "drop_count",
                                                 "o2", "co2", "salinity", "ph", "do", "orp", "dco2", "conductivity",
                                                 "sound", "rgb", "chromaticity", "turbidity", 
                                                 "lung_capacity", "respiration", "ekg", "stethoscope",
                                                 "blood_pressure", "heartbeat", "charge", "rotary_motion", 
                                                 "geo_magnetic", "earth_temperature", "volume"
                                             };
        public static int[] SENSOR_ID = { 
                                            StringRes.temperature, StringRes.humidity, StringRes.light, StringRes.gas_pressure,
                                            StringRes.barometer, StringRes.weather, StringRes.acceleration, StringRes.force, StringRes.motion,
                                            StringRes.radiation, StringRes.ultraviolet, StringRes.voltage, StringRes.current, StringRes.galvanoscope,
                                            StringRes.oscilloscope, StringRes.magnetic_field, StringRes.gps, StringRes.photogate, StringRes.drop_count,
                                            StringRes.o2, StringRes.co2, StringRes.salinity, StringRes.ph, StringRes.@do, StringRes.orp, StringRes.dco2, StringRes.conductivity,
                                            StringRes.sound, -1294497646, -891313831, StringRes.turbidity, 
                                            StringRes.lung_capacity, StringRes.respiration, StringRes.ekg, StringRes.stethoscope,
                                            StringRes.blood_pressure, StringRes.heartbeat, StringRes.charge, StringRes.rotary_motion, 
                                            StringRes.geo_magnetic, StringRes.earth_temperature, StringRes.volume
                                        };
        

        /// <summary>
        /// Not used by getInterfaces, which returns the stored interface strings as they are.
        /// </summary>
        public static string[] INTERFACE_STR = {"MBL", "SMBL", "SensorBox" };

        public enum Type
        {
            Content, Manual
        }


        private const string TAG = "ContentDescriptor";

        [XmlElement]
        public String mTitle;

        [XmlArray]
        public List<String> mTagsSubject;
        [XmlArray]
        public List<String> mTagsGrade;
        [XmlArray]
        public List<String> mSensors;
        [XmlArray(IsNullable = true)]
        public List<String> mInterfaces;

        /// <summary>
        /// Stays -1 when the XML has no id element. It becomes part of the content and manual
        /// unpack folder names.
        /// </summary>
        [XmlElement]
        public int mId = -1;
        [XmlElement]
        public String mLanguage;
        [XmlElement]
        public String mSummaryModifyDate;
        [XmlElement]
        public String mTargetDirectory;

        // Optional
        [XmlElement]
        public String mContentNameAlias;
        [XmlElement]
        public long mSize;
        [XmlElement]
        public string mFileName;
        [XmlElement]
        public string mMD5HashValue;
        [XmlElement]
        public bool mChanged;
        /// <summary>
        /// A separate serialized flag from mChanged; the two are not linked in this class.
        /// </summary>
        [XmlElement]
        public bool Changed;

        /// <summary>
        /// Has no XML attribute, but XmlSerializer still serializes public fields by default, so
        /// this flag is also written and read with the rest.
        /// </summary>
        public bool ISDOWNLOADED;

        public void setDownloaded()
        {
            this.ISDOWNLOADED = true;
        }

        public bool getDownloaded()
        {
            return this.ISDOWNLOADED;
        }

        public String getTitle() { return mTitle; }

        /// <summary>
        /// The tag line is built in this order: the language face name, the localized subjects,
        /// grades and sensors, then the raw interface names. The separator is passed to
        /// ArrayUtil.concat.
        /// </summary>
        public string getTags() {
            List<String> tags = new List<String>();
            tags.Add(getLanguage().FaceName);
            
            tags.AddRange(getTagsSubject());
            tags.AddRange(getTagsGrade());
            tags.AddRange(getSensors());
            tags.AddRange(getInterfaces());
             
            
            return ArrayUtil.concat(tags.ToArray(), ", ");
        }

        /// <summary>
        /// Codes with no match in SUBJECT_STR are logged and skipped, so the result can be shorter
        /// than mTagsSubject.
        /// </summary>
        public List<String> getTagsSubject()
        {
            List<String> subjects = new List<String>();
            int index;

            foreach (string subjectStr in mTagsSubject)
            {
                index = ArrayUtil.indexOf(SUBJECT_STR, subjectStr);
                if (0 <= index)
                {
                    subjects.Add(StringRes.GetString(SUBJECT_ID[index]));
                }
                else
                {
                    Log.e("SK", "심각한 오류!!! Contents 목록을 담은 XML 파일에 있는 값이 코드와 매칭되지 않는 값이 있다!!!!!\nSubject = " + subjectStr);
                }
            }

            return subjects;
        }

        // 서브젝트 목록에 특정 서브젝트가 있는지 체크
        public bool isContainSubject(string subjectId)
        {
            bool retValue = false;

            foreach (string subject in mTagsSubject)
            {
                if (subjectId.Equals(subject)) 
                {
                    retValue = true;
                    break;
                }
                else
                {
                    retValue = false;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Works like getTagsSubject: unmatched grade codes are logged and left out.
        /// </summary>
        public List<String> getTagsGrade() {
            List<String> grades = new List<String>();
            int index;

            foreach (string gradeStr in mTagsGrade) {
                index = ArrayUtil.indexOf(GRADE_STR, gradeStr);
                if (0 <= index)
                {
                    grades.Add(StringRes.GetString(GRADE_ID[index]));
                }
                else
                {
                    Log.e("SK", "심각한 오류!!! Contents 목록을 담은 XML 파일에 있는 값이 코드와 매칭되지 않는 값이 있다!!!!!\nGrade = " + gradeStr);
                }
            }

            return grades;
        }

        /// <summary>
        /// Unmatched sensor codes are logged and left out. Otherwise the code's index in SENSOR_STR
        /// picks the resource id.
        /// </summary>
        public List<String> getSensors() {
            List<String> sensors = new List<String>();
            int index;

            foreach (string sensorStr in mSensors) {
                index = ArrayUtil.indexOf(SENSOR_STR, sensorStr);
                if (0 <= index)
                {
                    sensors.Add(StringRes.GetString(SENSOR_ID[index]));
                }
                else
                {
                    Log.e("SK", "심각한 오류!!! Contents 목록을 담은 XML 파일에 있는 값이 코드와 매칭되지 않는 값이 있다!!!!!\nSensor = " + sensorStr);
                }
            }

            return sensors;
        }

        public List<String> getInterfaces()
        {
            // The XML allows this list to be absent. Returning an empty list lets getTags call
            // AddRange without a null check.
            if (mInterfaces != null)
            {
                return mInterfaces;
            }
            return new List<String>();
        }

        /// <summary>
        /// Any code not found in LANGUAGE_STR falls back to English rather than failing.
        /// </summary>
        public SupportLanguage getLanguage() {
            int index = ArrayUtil.indexOf(LANGUAGE_STR, mLanguage);
            if (index < 0)
            {
                return SupportLanguage.ENGLISH;
            }
            return LANGUAGE_LOCALE[index];
        }

        /// <summary>
        /// Parses text such as "2023-05-01 09:30:00" with TIME_FORMAT and the invariant culture. A
        /// missing or malformed value makes ParseExact throw, which is logged and turned into -1.
        /// </summary>
        public long getSummaryModifyDate()
        {
            
            try {
                return SystemUtil.convertDateTime_to_UnixTimestamp(DateTime.ParseExact(mSummaryModifyDate, TIME_FORMAT, CultureInfo.InvariantCulture));

            } catch (Exception e) {
                Log.e(TAG, e.ToString());
            }
            return -1;
        }

        public String getFileName() { return mFileName; }
        public String getMD5HashValue() { return mMD5HashValue; }
        public int getId() { return mId; }
        public long getSize() { return mSize; }

        // 이 클래스의 해시 코드 생성
        public override int GetHashCode()
        {
            return mMD5HashValue.GetHashCode();
        }

        // 이 클래스의 비교 함수
        public override bool Equals(object obj)
        {
            // A null or non-descriptor argument gives false. Title, id and size play no part in
            // the comparison.
            ContentDescriptor o = obj as ContentDescriptor;
            return (null == o) ? false : mMD5HashValue.Equals(o.mMD5HashValue);
        }

        /// <summary>
        /// Content unpacks into a folder named by id alone, e.g. id 12 gives "...\12". A manual
        /// also adds its size, so id 12 with size 34567 gives "...\12_34567".
        /// </summary>
        public DirectoryInfo getUnpackDirectory(Type type) {
            switch (type)
            {
                case Type.Content:
                    return new DirectoryInfo(Program.APP_DIR.APP_DATA__CONTENT.FullName + @"\" + mId);

                case Type.Manual:
                    return new DirectoryInfo(Program.APP_DIR.APP_DATA__MANUAL.FullName + @"\" + mId + "_" + mSize);

                default:
                    throw new NotImplementedException("Enum 값이 수정되면, 여기 코드도 수정해야 합니다.");
            }
        }
        
        /// <summary>
        /// Both branches resolve the file name inside their own data folder through getFileInside.
        /// </summary>
        public FileInfo getZipFile(Type type) {
            switch (type)
            {
                case Type.Content:
                    return getFileInside(Program.APP_DIR.APP_DATA__CONTENT.FullName, mFileName);

                case Type.Manual:
                    return getFileInside(Program.APP_DIR.APP_DATA__MANUAL.FullName, mFileName);

                default:
                    throw new NotImplementedException("Enum 값이 수정되면, 여기 코드도 수정해야 합니다.");
            }
        }

        private static FileInfo getFileInside(string baseDir, string fileName)
        {
            // The trailing separator is added before the prefix test, so a sibling folder whose
            // name only begins with the base name does not pass.
            string basePath = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(basePath + fileName);
            // A name such as "..\x.zip" resolves above the base folder, fails this
            // case-insensitive prefix check and raises IOException instead of returning that path.
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new IOException("File name is outside of " + baseDir + ": " + fileName);
            }
            return new FileInfo(fullPath);
        }

        /// <summary>
        /// The enum value is formatted by name, so the path segment is "Content" or "Manual".
        /// </summary>
        public string getDownloadUrl(Type type) {
            return "http://files.contentserver.example/sharp/" + type + "/" + mFileName;
        }

        public static string getListFileDownloadUrl(Type type) {
            return "http://files.contentserver.example/sharp/" + type + "/resource_files.xml";
        }

        /// <summary>
        /// Gives the local path of each type's list file, stored beside that type's downloaded
        /// items.
        /// </summary>
        public static FileInfo getListFile(Type type) {
            switch (type)
            {
                case Type.Content:
                    return new FileInfo(Program.APP_DIR.APP_DATA__CONTENT.FullName + @"\resource_files.xml");

                case Type.Manual:
                    return new FileInfo(Program.APP_DIR.APP_DATA__MANUAL.FullName + @"\resource_files.xml");

                default:
                    throw new NotImplementedException("Enum 값이 수정되면, 여기 코드도 수정해야 합니다.");
            }
        }

        /// <summary>
        /// Shared by getSummaryModifyDate when parsing. The pattern uses a 24-hour clock with a
        /// space between date and time.
        /// </summary>
        public const string TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
    }
}
