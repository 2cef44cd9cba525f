/*
 * Loads the chart's localized strings once and answers lookups by integer ID, such as the
 * constants in R.String. init must run before get: it picks the compressed string resources for
 * the chosen language and decompresses each one. It then feeds them in order into one shared
 * StringResource held by a static instance. get reads from that instance and turns escaped line
 * breaks into real ones, while isInitialized lets callers check whether init has run.
 */
using System;
using System.Collections.Generic;
using com.bridara.common;


namespace com.bridara.scapp.chart
{
	internal class StringRes
	{
		private const String TAG = "kd.chart.StringRes";

		// 인스턴스
		private static StringRes _instance;
		
		/**
		 * 문자열-리소스들을 담고 있는 객체.
		 * 여러 언어에 대한 문자열들이 로드되어 맵형식으로 저장된다.
		 */
		private StringResource mStringRes;
		
		// initialize
		internal static void init(SupportLanguage language) {
			// The instance is assigned only after the constructor returns, so an unsupported
			// language throws and leaves any earlier instance in place. A second call with a new
			// language replaces the old instance entirely.
			_instance = new StringRes(language);
		}

		// get
		internal static String get(int id) {
			// Throws a NullReferenceException if init has not run yet, because _instance is still
			// null.
			String str = _instance.mStringRes.getString(id);
			// An ID with no text yields null, and null is returned unchanged without any
			// replacement.
			if (str != null) {
				// Stored text keeps line breaks as the two characters backslash and n. For
				// example, the stored text "Line1\nLine2" comes back split over two lines, and
				// "\r" is treated the same way.
				str = str.Replace("\\n", "\n");
				str = str.Replace("\\r", "\r");
			}
			return str;
		}

		// is initialized
		internal static bool isInitialized() {
			// True once init has completed at least one time without throwing.
			return !(null == _instance);
		}

		// constructor
		private StringRes(SupportLanguage language) {
			// 스트링 리소스 객체 생성
			mStringRes = new StringResource();

			// 언어에 따라서, 읽어들일 리소스 리스트
			List<byte[]> resourceList = new List<byte[]>();

			// 언어코드를 얻어낸다
			SupportLanguage.LanguageCode langCode = language.Code;

			/*
			 * 로드할 리소스 리스트에 추가
			 */
			switch(langCode) {
			
				// 영어가 기본, 영어-로케일이면, default로 처리한다.
			case SupportLanguage.LanguageCode.ENGLISH:
				// English loads only the base string set, which every other supported language
				// also loads first.
				resourceList.Add( com.bridara.scapp.chart.Properties.Resources.strings );
				break;

				// 한국어
			case SupportLanguage.LanguageCode.KOREAN:
				// The base set goes in before the Korean set, so both feed the same StringResource
				// in that order.
				resourceList.Add( com.bridara.scapp.chart.Properties.Resources.strings );
				resourceList.Add(com.bridara.scapp.chart.Properties.Resources.strings_ko);
				break;

				// Tr tur turk turkish
			case SupportLanguage.LanguageCode.TURKISH:
				// Turkish is a known language code with no resource yet, so choosing it makes init
				// throw.
				throw new NotImplementedException("터키어가 추가되면, 여기에도 코드를 추가해야 합니다.!!");

				// pt por brazi 
			case SupportLanguage.LanguageCode.PORTUGUESE_BRAZIL:
				resourceList.Add( com.bridara.scapp.chart.Properties.Resources.strings );
				resourceList.Add(com.bridara.scapp.chart.Properties.Resources.strings_pt);
				break;

				// Japanese ja_JP
			case SupportLanguage.LanguageCode.JAPANESE:
				resourceList.Add( com.bridara.scapp.chart.Properties.Resources.strings );
				resourceList.Add(com.bridara.scapp.chart.Properties.Resources.strings_ja);
				break;
				
				//  Hebrew(he, iw) Hebrew israel (Israel)
			case SupportLanguage.LanguageCode.HEBREW:
				resourceList.Add( com.bridara.scapp.chart.Properties.Resources.strings );
				resourceList.Add(com.bridara.scapp.chart.Properties.Resources.strings_he);
				break;

				// Hungarian 
			case SupportLanguage.LanguageCode.HUNGARY:
				resourceList.Add( com.bridara.scapp.chart.Properties.Resources.strings );
				resourceList.Add(com.bridara.scapp.chart.Properties.Resources.strings_hu);
				break;
				
			  // vietnam
			case SupportLanguage.LanguageCode.VIETNGAM:
				resourceList.Add( com.bridara.scapp.chart.Properties.Resources.strings );
				resourceList.Add(com.bridara.scapp.chart.Properties.Resources.strings_vn);
				break;
				
			// spanish   
			case SupportLanguage.LanguageCode.SPANISH:
				resourceList.Add( com.bridara.scapp.chart.Properties.Resources.strings );
				resourceList.Add(com.bridara.scapp.chart.Properties.Resources.strings_es);
				break;

			// Chinese
			case SupportLanguage.LanguageCode.CHINESE:
				resourceList.Add( com.bridara.scapp.chart.Properties.Resources.strings );
				resourceList.Add(com.bridara.scapp.chart.Properties.Resources.strings_zh);
				break;

			// 지원하지 않은 언어가 적용된 경우
			default:
				// Any language code without a case makes init throw, so a new language needs its
				// own case here.
				throw new NotImplementedException("언어가 추가되면, 여기에도 코드를 추가해야 합니다.!!");
			}

			// 리소스 리스트들을 모두 캐쉬에 담는다.
			foreach(byte[] resId in resourceList) {
				// Each resource is stored compressed and must be decompressed before
				// StringResource can parse it.
				byte[] decompresedText = DotNetCompress.Decompress(resId);
				// The list order fixes the load order, which is the base strings first and then
				// the language strings.
				mStringRes.loadString(new System.IO.MemoryStream(decompresedText));
			}
		}
	}
}
