using System;
using System.Collections.Generic;
using System.IO;

namespace com.bridara.scapp.uicommon
{
    /// <summary>
    /// 문자열 리소스를 초기화하는 클래스.
    /// 걍. 쓰지 말고, 초기화만 하자는 주의 지키자.
    /// </summary>
    class StringRes
    {
        /// <summary>
        /// Not read anywhere in the code shown.
        /// </summary>
        private const String TAG = "com.bridara.scapp.uicommon.StringRes";

        /// <summary>
        /// Singleton 인스턴스이다.
        /// </summary>
        private static StringRes _instance;

        /// <summary>
        /// 실제로 동작하는 UIComponent.common.StringResource 의 instance
        /// 여기에서 지정된 문자열을 가지고 와서 출력한다.
        /// </summary>
        private com.bridara.common.StringResource mStringRes;

        /// <summary>
        /// Static initializer.
        /// 호출될 때마다 지정된 언어로 _instance 를 새로 설정한다.
        /// </summary>
        internal static void init(com.bridara.common.SupportLanguage language)
        {
            // Each call replaces the instance, so strings switch to the new language.
            _instance = new StringRes(language);
        }

        /// <summary>
        /// 원래의 Stringres 의 get 과 같다.
        /// 리소스 파일을 읽어서 스트링을 가져온다.
        /// </summary>
        /// <param name="id">Strings 파일의 Key</param>
        /// <returns>Strings 에 해당하는 Key 와 Mapping 된 String 리소스</returns>
        internal static String get(int id)
        {
            // Throws NullReferenceException if init has not run; check isInitialized first.
            String str = _instance.mStringRes.getString(id);
            if (str != null)
            {
                // Turns the escaped \n and \r sequences in the resources into real line breaks.
                str = str.Replace(@"\n", "\n");
                str = str.Replace(@"\r", "\r"); 
            }
            return str;
        }

        internal static bool isInitialized()
        {
            return !(null == _instance);
        }

        /// <summary>
        /// 유일량 설정!
        /// 
        /// 기본 문자열 리소스와 언어별 문자열 리소스의 압축을 풀어서
        /// StringResource 에 차례로 읽어들인다.
        /// </summary>
        /// <param name="language">사용하는 언어의 enum</param>
        private StringRes(com.bridara.common.SupportLanguage language)
        {
            this.mStringRes = new com.bridara.common.StringResource();

            List<byte[]> resources = new List<byte[]>();

            // Default. always included.
            resources.Add(global::com.bridara.scapp.uicommon.Properties.Resources.strings);

            byte[] uncompressed;
            switch(language.Code)
            {
                case com.bridara.common.SupportLanguage.LanguageCode.English :
                    break;
                case com.bridara.common.SupportLanguage.LanguageCode.Korean :
                    resources.Add(Properties.Resources.strings_ko);
                    break;
                case com.bridara.common.SupportLanguage.LanguageCode.Turkey :
                    // Turkish is listed but throws, as does any language not listed here.
                    throw new NotImplementedException("터키어가 추가되면, 여기에도 코드를 추가해야 합니다.!!");
                case com.bridara.common.SupportLanguage.LanguageCode.Portuguese :
                    resources.Add(Properties.Resources.strings_pt);
                    break;
                case com.bridara.common.SupportLanguage.LanguageCode.Japanese :
                    resources.Add(Properties.Resources.strings_ja);
                    break;
                case com.bridara.common.SupportLanguage.LanguageCode.Hebrew :
                    resources.Add(Properties.Resources.strings_he);
                    break;
                case com.bridara.common.SupportLanguage.LanguageCode.Hungarian :
                    resources.Add(Properties.Resources.strings_hu);
                    break;
                case com.bridara.common.SupportLanguage.LanguageCode.Vietnam :
                    resources.Add(Properties.Resources.strings_vn);
                    break;
                case com.bridara.common.SupportLanguage.LanguageCode.Spanish :
                    resources.Add(Properties.Resources.strings_es);
                    break;
                case com.bridara.common.SupportLanguage.LanguageCode.China :
                    resources.Add(Properties.Resources.strings_zh);
                    break;
                default:
                    throw new NotImplementedException("언어가 추가되면, 여기에도 코드를 추가해야 합니다.!!");
            }

            foreach (byte[] res in resources)
            {
                // Each resource is compressed and is decompressed before loading.
                uncompressed = com.bridara.common.DotNetCompress.Decompress(res);
                this.mStringRes.loadString(new MemoryStream(uncompressed));
            }
        }
    }
}
