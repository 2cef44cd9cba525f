namespace com.bridara.scapp.updater {
    using System;
    using System.IO;
    using System.Collections.Generic;
    using com.bridara.scapp.common;
    using com.bridara.common;
    using com.bridara.scapp.updater.Properties;

    /**
     * @brief String resource를 가져오기 위한 클래스이다.
     */
    internal class StringRes {
        /**
         * @brief TAG
         */
        private const String TAG = "ScienceSharpApplication.StringRes";
        /**
         * @brief StringRes class의 unique pointer이다. Singleton pattern을 따른다.
         */
        private static StringRes _instance = null;

        /**
         * @brief 다국어 지원을 위해서, Locale을 기본값으로 하는데, Locale을 다국어 설정 클래스에서 읽은 값으로 기본 언어셋을 바꿀 수 있도록 한다.
         */
        internal static void init(SupportLanguage language) {
            // Each call replaces the earlier instance and reloads every table.
            _instance = new StringRes(language);
        }

        /**
         * @brief 지정한 resource ID의 문자열을 가져오도록 한다.
         */
        internal static string get(int id) {
            // Throws if init has not been called yet, because _instance is still null.
            string s = _instance.mStringRes.getString(id);

            // The tables store line breaks as the two characters backslash and n or r; this turns
            // them into real newline characters, so "a\\nb" becomes "a", a newline, then "b".
            if (s != null) {
                s = s.Replace("\\n", "\n"); // .net에서 \n, \r은 #define과 같은 역할을 하기 떄문에, 명시적으로 변경해줘야 한다.
                s = s.Replace("\\r", "\r");
            }
            return s;
        }

        /**
         * @brief 지정한 언어의 문자열 리소스를 읽는 생성자
         */
        StringRes(SupportLanguage language) {
            mStringRes = new StringResource();

            List<byte[]> DataList = new List<byte[]>();
            // Every supported language loads the base strings table first and then its own table
            // on top; English loads only the base table.
            switch (language.Code) {
                case SupportLanguage.LanguageCode.ENGLISH:
                    DataList.Add(Resources.strings);
                    break;
                case SupportLanguage.LanguageCode.KOREAN:
                    DataList.Add(Resources.strings);
                    DataList.Add(Resources.strings_ko);
                    break;
                case SupportLanguage.LanguageCode.JAPANESE:
                    DataList.Add(Resources.strings);
                    DataList.Add(Resources.strings_ja);
                    break;
                case SupportLanguage.LanguageCode.PORTUGUESE:
                    DataList.Add(Resources.strings);
                    DataList.Add(Resources.strings_pt);
                    break;
                case SupportLanguage.LanguageCode.CHINESE_SIMPLIFIED:
                    DataList.Add(Resources.strings);
                    DataList.Add(Resources.strings_zh);
                    break;
                case SupportLanguage.LanguageCode.TURKISH:
                    // Turkish and any language not listed here throw, so a new language needs a
                    // case here before it can be selected.
                    throw new NotImplementedException("터키어가 추가되면, 여기에도 코드를 추가해야 합니다.!!");
                default:
                    throw new NotImplementedException("언어가 추가되면, 여기에도 코드를 추가해야 합니다.!!");
            }

            // Tables load in list order, base table first, so the language table comes after it.
            foreach (byte[] data in DataList) {
                byte[] DecompressedData = DotNetCompress.Decompress(data);
                mStringRes.loadString(new MemoryStream(DecompressedData));
            }
        }
        /**
         * @brief 대상 Resource id를 읽고자 할 때에 사용한다.
         */
        private StringResource mStringRes;
        /**
         * @brief 초기화되었는지 확인할 때에 사용한다.
         */
        internal static bool isInitialized() {
            return (null == _instance) ? false : true;
        }
    }
}
