/*
 * Defines small XML-serializable settings objects and SharpURL, which carries one of them inside a
 * URL-encoded link. A link is built as the prefix, then a 14-digit local timestamp, then the
 * object's ToString XML. parseString checks for the prefix, URL-decodes the text and calls
 * deserialize. deserialize splits off the 28-character header and parses the rest into whichever
 * settings type's closing root tag it finds first. Failure at any step yields null from
 * parseString.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using com.bridara.common;
using com.bridara.scapp.model;

namespace SharpCommonFramework
{
    #region 베이스 아날로그방식 Sampling 
    /// <summary>
    /// The lowercase root name matches the closing tag that SharpURL.deserialize builds from the
    /// lowercased class name, "&lt;/basesampling&gt;".
    /// </summary>
    [XmlRoot(ElementName = "basesampling")]
    public class BaseSampling
    {
        public const string STR_CHART_LINE = "time_graph";
        public const string STR_CHART_BAR = "bar_graph";
        
        // 샘플링 레이트
        [XmlElement]
        public double sampling_hz;

        // measure time with sec
        [XmlElement]
        public long measure_time_sec;

        /// <summary>
        /// XML carries the chart type only as this string. Reading it back goes through
        /// parseChartType, so an unrecognised value comes back as Line.
        /// </summary>
        [XmlElement]
        public string graphtype
        {
            get { return toStringChartType(mGraphType); }
            set { mGraphType = parseChartType(value); }
        }

        /// <summary>
        /// Kept out of the XML so the chart type is serialized once, through graphtype.
        /// </summary>
        [XmlIgnore]
        public ChartType mGraphType;

        /// <summary>
        /// Matching uses Contains, so any text holding "bar_graph" gives Bar, and any other text
        /// gives Line. A null value throws NullReferenceException, because Contains is called on
        /// it.
        /// </summary>
        public static ChartType parseChartType(string value)
        {
            if (value.Contains(STR_CHART_BAR))
                return ChartType.Bar;
            else
                return ChartType.Line;
        }
        /// <summary>
        /// Bar maps to "bar_graph", and every other chart type maps to "time_graph". Passing a
        /// value through this method and then parseChartType therefore returns Bar or Line.
        /// </summary>
        public static string toStringChartType(ChartType chartType)
        {
            switch (chartType)
            {
                case ChartType.Bar:
                    return STR_CHART_BAR;
                default: // ChartType.Line
                    return STR_CHART_LINE;
            }
        }

        /// <summary>
        /// The XML text produced here is what makeSharpURL appends after the link header.
        /// </summary>
        public override string ToString() 
        { 
            try 
            { 
                using (MemoryStream memoryStream = new MemoryStream()) 
                { 
                    // The ASCII encoder replaces any non-ASCII character with '?', so such
                    // characters do not survive in this text.
                    StreamWriter streamWriter = new StreamWriter(memoryStream, Encoding.ASCII); 
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(BaseSampling)); 
                    xmlSerializer.Serialize(streamWriter, this); 
 
                    //decode ascii code 
                    streamWriter.Flush(); 
                    // GetBuffer returns the whole backing array, which can be longer than the data
                    // written, so the length bounds the decode. The Flush above must run first, or
                    // buffered bytes would be missing from the stream.
                    return Encoding.ASCII.GetString(memoryStream.GetBuffer(), 0, (Int32)memoryStream.Length); 
                } 
            } 
            catch (Exception e) 
            { 
                // On failure an empty string is returned. A link built from it holds no closing
                // tag, so deserialize rejects it.
                Log.e("BaseSampling", e.ToString()); 
                return string.Empty; 
            } 
        } 
    }
    #endregion 

    #region 베이스 아날로그방식 TouchEvent 
    /// <summary>
    /// The root name lowercases to "&lt;/basiceventsetting&gt;", which deserialize searches for.
    /// </summary>
    [XmlRoot(ElementName = "basiceventsetting")]
    public class BasicEventSetting
    {
        public const string STR_TOUCH_EVENT_OPTION_COUNT = "auto_inc_number";
        public const string STR_TOUCH_EVENT_OPTION_NUMBER = "input_number";
        public const string STR_TOUCH_EVENT_OPTION_TEXT = "input_text";

        // 이벤트 옵션.
        [XmlElement]
        public string event_option
        {
            get
            {
                switch (mEventOption)
                {
                    case MEASURE_TOUCH_EVENT_OPTION.AUTO_INC_NUMBER:
                        return STR_TOUCH_EVENT_OPTION_COUNT;

                    case MEASURE_TOUCH_EVENT_OPTION.INPUT_NUMBER:
                        return STR_TOUCH_EVENT_OPTION_NUMBER;

                    case MEASURE_TOUCH_EVENT_OPTION.INPUT_TEXT:
                        return STR_TOUCH_EVENT_OPTION_TEXT;

                    default:
                        return STR_TOUCH_EVENT_OPTION_COUNT;
                }
            }
            set
            {
                // Checks run in this order and the first match wins. Text matching none of the
                // three, for example "abc", falls back to AUTO_INC_NUMBER, the same value the
                // getter's default branch returns.
                if (value.Contains(STR_TOUCH_EVENT_OPTION_COUNT))
                    mEventOption = MEASURE_TOUCH_EVENT_OPTION.AUTO_INC_NUMBER;
                else if (value.Contains(STR_TOUCH_EVENT_OPTION_NUMBER))
                    mEventOption = MEASURE_TOUCH_EVENT_OPTION.INPUT_NUMBER;
                else if (value.Contains(STR_TOUCH_EVENT_OPTION_TEXT))
                    mEventOption = MEASURE_TOUCH_EVENT_OPTION.INPUT_TEXT;
                else
                    mEventOption = MEASURE_TOUCH_EVENT_OPTION.AUTO_INC_NUMBER;
            }
        }

        [XmlIgnore]
        public MEASURE_TOUCH_EVENT_OPTION mEventOption;
        
        [XmlElement]
        public string event_xtitle;

        // 터치 이벤트 수 값이 "증가값"인지 절대값인지를 결정
        [XmlElement]
        public bool use_absolute_value;

        [XmlElement]
        public string graphtype
        {
            get { return BaseSampling.toStringChartType(mGraphType); }
            set { mGraphType = BaseSampling.parseChartType(value); }
        }

        [XmlIgnore]
        public ChartType mGraphType;

        public override string ToString() 
        { 
            try 
            { 
                using (MemoryStream memoryStream = new MemoryStream()) 
                { 
                    // UTF-8 without a byte order mark keeps non-ASCII text such as event_xtitle
                    // intact. Without the mark, the decoded string does not start with a BOM
                    // character ahead of the XML declaration.
                    StreamWriter streamWriter = new StreamWriter(memoryStream, new UTF8Encoding(false)); 
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(BasicEventSetting)); 
                    xmlSerializer.Serialize(streamWriter, this); 
                    //decode utf-8 code 
                    streamWriter.Flush(); 
                    return Encoding.UTF8.GetString(memoryStream.GetBuffer(), 0, (Int32)memoryStream.Length); 
                } 
            } 
            catch (Exception e) 
            { 
                // Failures are logged under the same tag as BaseSampling.
                Log.e("BaseSampling", e.ToString()); 
                return string.Empty; 
            } 
        } 
    }
    #endregion

    #region 어드래기능 추가 
    /// <summary>
    /// Lowercases to "&lt;/reportaddedit&gt;", the tag deserialize uses to pick this type.
    /// </summary>
    [XmlRoot(ElementName = "reportaddedit")]
    public class ReportAddEdit
    {
        public const string report_type_text = "text";     // 수정(글자)
        public const string report_type_number = "number";     // 수정(숫자)
        public const string report_type_image = "image";     // 그림 붙이기
        [XmlElement]
        public string edittype;

        [XmlElement]
        public int image_width;

        [XmlElement]
        public int image_height;

        /// <summary>
        /// These are exact, case-sensitive comparisons against the constants above. A null or
        /// unknown edittype makes all three false.
        /// </summary>
        public bool IsText { get { return edittype == report_type_text; } }
        public bool IsNumber { get { return edittype == report_type_number; } }
        public bool IsImage { get { return edittype == report_type_image; } }

        public override string ToString() 
        { 
            try 
            { 
                using (MemoryStream memoryStream = new MemoryStream()) 
                { 
                    StreamWriter streamWriter = new StreamWriter(memoryStream, Encoding.ASCII); 
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(ReportAddEdit)); 
                    xmlSerializer.Serialize(streamWriter, this); 
                    //decode ascii code 
                    streamWriter.Flush(); 
                    return Encoding.ASCII.GetString(memoryStream.GetBuffer(), 0, (Int32)memoryStream.Length); 
                } 
            } 
            catch (Exception e) 
            { 
                Log.e("BaseSampling", e.ToString()); 
                return string.Empty; 
            } 
        } 
    }
    #endregion 

    #region 리포트 박스 
    /// <summary>
    /// Elements use the short names "rt" and "color", so XML written with the field names would not
    /// fill these fields.
    /// </summary>
    [XmlRoot(ElementName = "reportboxopen")]
    public class ReportBoxOpen
    {
        // 언어에 상관 없이 일정하게 사용하고 싶은 텍스트 
        [XmlElement(ElementName="rt")]
        public string replaceText;

        // 텍스트 색상
        [XmlElement(ElementName="color")]
        public string textColor;
    }
    #endregion 

    /// <summary>
    /// Instances come only from parseString, which returns one only after deserialize has
    /// succeeded.
    /// </summary>
    public class SharpURL
    {
        public const string LINK_PREFIX = "SCSHARPORT999_";
        /// <summary>
        /// The prefix is 14 characters and getTimeStrNow adds 14 digits, making 28.
        /// </summary>
        public const int LINK_HEADER_LENGTH = 28;       // LINK_PREFIX + DateTime.yyyyMMddHHmmss = LINK_PREFIX.length + 14

        private string decodeUrl;        
        /// <summary>
        /// Holds the prefix and timestamp after a successful parse and is reset to null when
        /// parsing fails.
        /// </summary>
        public string mLinkHeader;

        /// <summary>
        /// After a successful parse exactly one of these four fields is set, chosen by the tag test
        /// in deserialize. The others stay null.
        /// </summary>
        public BaseSampling mBaseSMP;
        public BasicEventSetting mBasicEvent;
        public ReportAddEdit mReportAddEdit;
        public ReportBoxOpen mReportBoxOpen;

        private const string DEFAULT_ENCODING = "UTF-8";

        private SharpURL(string murl)
        {
            decodeUrl = murl;
        }

        /// <summary>
        /// Documents containing a DTD make the reader throw. With a null resolver, no external
        /// resources are loaded.
        /// </summary>
        private static XmlReader createXmlReader(TextReader reader)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            return XmlReader.Create(reader, settings);
        }

        public bool deserialize() {
            bool result = false;
            // The prefix must occur, as parseString checks. These Substring calls sit outside the
            // try, so the text needs at least 28 characters from the prefix on or this method
            // returns false.
            int index = decodeUrl.IndexOf(LINK_PREFIX);
            if (decodeUrl.Length - index < LINK_HEADER_LENGTH)
                return false;
            mLinkHeader = decodeUrl.Substring(index, LINK_HEADER_LENGTH);
            string values = decodeUrl.Substring(index + LINK_HEADER_LENGTH);

            try
            {
                // Type names are lowercased to match the XmlRoot names. For example,
                // "</BaseSampling>" becomes "</basesampling>".
                string strXmlRootTagBaseSampling = "</" + typeof(BaseSampling).Name + ">";
                string strXmlRootTagBasicEvent = "</" + typeof(BasicEventSetting).Name + ">";
                string strXmlRootTagReportAddEdit = "</" + typeof(ReportAddEdit).Name + ">";
                string strXmlRootTagReportBoxOpen = "</" + typeof(ReportBoxOpen).Name + ">";
                strXmlRootTagBaseSampling = strXmlRootTagBaseSampling.ToLower();
                strXmlRootTagBasicEvent = strXmlRootTagBasicEvent.ToLower();
                strXmlRootTagReportAddEdit = strXmlRootTagReportAddEdit.ToLower();
                strXmlRootTagReportBoxOpen = strXmlRootTagReportBoxOpen.ToLower();
                // The tests run in a fixed order. Text containing several closing tags is parsed
                // as the first type in this order. The whole remainder is handed to the
                // serializer, not just the matched part.
                if (values.Contains(strXmlRootTagBaseSampling))
                {
                    try
                    {
                        using (TextReader reader = new StringReader(values))
                        {
                            XmlSerializer xmlSerializer = new XmlSerializer(typeof(BaseSampling));
                            mBaseSMP = (BaseSampling)xmlSerializer.Deserialize(createXmlReader(reader));
                            // Logging
                            Log.i("jqr", "BaseSampling = " + mBaseSMP.measure_time_sec + "ttt=" + mBaseSMP.sampling_hz);
                            // result is set only after Deserialize returns. An exception inside
                            // the inner try is logged, and the method then returns false.
                            result = true;
                        }
                    }
                    catch (Exception ex) { Log.e("AAA", ex.ToString()); }
                }
                else if (values.Contains(strXmlRootTagBasicEvent))
                {
                    try
                    {
                        using (TextReader reader = new StringReader(values))
                        {
                            XmlSerializer xmlSerializer = new XmlSerializer(typeof(BasicEventSetting));
                            mBasicEvent = (BasicEventSetting)xmlSerializer.Deserialize(createXmlReader(reader));
                            // Logging
                            Log.i("jqr", "BasicEvent = " + mBasicEvent.event_option);
                            result = true;
                        }
                    }
                    catch (Exception ex) { Log.e("BBB", ex.ToString()); }
                }
                else if (values.Contains(strXmlRootTagReportAddEdit))
                {
                    try
                    {
                        using (TextReader reader = new StringReader(values))
                        {
                            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ReportAddEdit));
                            mReportAddEdit = (ReportAddEdit)xmlSerializer.Deserialize(createXmlReader(reader));
                            // Logging
                            Log.i("jqr", "ReportAddEdit = " + mReportAddEdit.edittype);
                            result = true;
                        }
                    }
                    catch (Exception ex) { Log.e("CCC", ex.ToString()); }
                }
                else if(values.Contains(strXmlRootTagReportBoxOpen))
                {
                    try
                    {
                        using(TextReader reader = new StringReader(values) )
                        {
                            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ReportBoxOpen));
                            mReportBoxOpen = (ReportBoxOpen)xmlSerializer.Deserialize(createXmlReader(reader));
                            result = true;
                        }
                    }
                    catch (Exception ex) { Log.e("SharpURL deserialize exception", ex.StackTrace); }
                }
            }
            catch (Exception ex)
            {
                Log.e("Critical", ex.ToString());
            }

            // Clearing the header means a failed parse never leaves a partial header behind.
            if (!result) 
                mLinkHeader = null;

            return result;
        }

        private static bool isSharpURL(string url)
        {
            // Any occurrence counts, not just one at the start, which matches deserialize
            // searching for the prefix anywhere.
            return (0 <= url.IndexOf(LINK_PREFIX));
        }

        /// <summary>
        /// Returns null when the prefix is absent or deserialize fails. Callers must check for null
        /// before using the result.
        /// </summary>
        public static SharpURL parseString(string url)
        {
            if (isSharpURL(url))
            {
                // The prefix check runs before decoding. This works because the prefix uses only
                // letters, digits and '_', which UrlEncode leaves unchanged, so it is found in
                // both the encoded and the decoded text.
                url = System.Web.HttpUtility.UrlDecode(url);
                SharpURL newurl = new SharpURL(url);
                if (newurl.deserialize())
                    return newurl;
            }
            return null;
        }

        public static string getTimeStrNow()
        {
            // Uses local time with a 24-hour clock, always 14 digits, which keeps the header at
            // LINK_HEADER_LENGTH.
            return DateTime.Now.ToString("yyyyMMddHHmmss");
        }

        public static string makeSharpURL(object obj)
        {
            // obj must produce the XML text through ToString, as the settings classes above do.
            // The timestamp fills the header so that deserialize can cut at a fixed 28 characters.
            string url = LINK_PREFIX + getTimeStrNow() + obj.ToString();
            Log.d("Test", url);
            // The whole string is encoded, prefix included. parseString reverses this with
            // UrlDecode.
            url = System.Web.HttpUtility.UrlEncode(url);
            return url;
        }
    }

    //시간측정을 활용한 문서작업 - 
    [XmlRoot(ElementName="wordfilelistxml")]
    public class WordFileListXml
    {
        /// <summary>
        /// Carries no data. Only its XML root name is declared.
        /// </summary>
        public WordFileListXml() { }
    }
}
