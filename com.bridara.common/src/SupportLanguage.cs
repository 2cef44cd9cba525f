namespace com.bridara.common
{
    /// <summary>
    /// A language the programs can show. The codes carry the several names that different parts
    /// use for one language; names of one language share one value.
    /// </summary>
    public class SupportLanguage
    {
        public enum LanguageCode
        {
            ENGLISH, English = ENGLISH,
            KOREAN, Korean = KOREAN,
            JAPANESE, Japanese = JAPANESE,
            PORTUGUESE, Portuguese = PORTUGUESE, PORTUGUESE_BRAZIL = PORTUGUESE,
            TURKISH, Turkish = TURKISH, Turkey = TURKISH,
            HEBREW, Hebrew = HEBREW,
            HUNGARIAN, Hungarian = HUNGARIAN, HUNGARY = HUNGARIAN,
            VIETNAMESE, Vietnamese = VIETNAMESE, VIET = VIETNAMESE, VIETNGAM = VIETNAMESE, Vietnam = VIETNAMESE,
            SPANISH, Spanish = SPANISH,
            CHINESE, Chinese = CHINESE, China = CHINESE, CHINESE_SIMPLIFIED = CHINESE, TRADITIONAL_CHINESE = CHINESE,
        }

        public static readonly SupportLanguage ENGLISH = new SupportLanguage(LanguageCode.ENGLISH, "English");
        public static readonly SupportLanguage KOREAN = new SupportLanguage(LanguageCode.KOREAN, "한국어");
        public static readonly SupportLanguage JAPANESE = new SupportLanguage(LanguageCode.JAPANESE, "日本語");
        public static readonly SupportLanguage PORTUGUESE = new SupportLanguage(LanguageCode.PORTUGUESE, "Português");
        public static readonly SupportLanguage HEBREW = new SupportLanguage(LanguageCode.HEBREW, "עברית");
        public static readonly SupportLanguage HUNGARIAN = new SupportLanguage(LanguageCode.HUNGARIAN, "Magyar");
        public static readonly SupportLanguage VIETNAMESE = new SupportLanguage(LanguageCode.VIETNAMESE, "Tiếng Việt");
        public static readonly SupportLanguage SPANISH = new SupportLanguage(LanguageCode.SPANISH, "Español");
        public static readonly SupportLanguage CHINESE = new SupportLanguage(LanguageCode.CHINESE, "中文");

        /// <summary>The language of the program's texts.</summary>
        public static SupportLanguage DefaultLanguage = ENGLISH;
        /// <summary>The language of the downloaded content.</summary>
        public static SupportLanguage ContentLanguage = ENGLISH;
        /// <summary>The language of the manual.</summary>
        public static SupportLanguage ManualLanguage = ENGLISH;

        public LanguageCode Code { get; private set; }
        /// <summary>The language's name in itself, as a list shows it.</summary>
        public string FaceName { get; private set; }

        private SupportLanguage(LanguageCode code, string faceName)
        {
            Code = code;
            FaceName = faceName;
        }

        public override string ToString()
        {
            return Code.ToString();
        }
    }
}
