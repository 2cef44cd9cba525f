/*
 * Loads localized strings once and serves them by id. init builds a single shared instance. For
 * the chosen language, the constructor decompresses the base strings table and, except for
 * English, the language's own table, and loads each in turn into one StringResource. get must not
 * be called before init, since it reads the instance without a null check.
 */
using System;
using System.Collections.Generic;
using System.IO;

using com.bridara.common;

namespace ScReportShare
{
	internal class StringRes
	{
		private const string TAG = "ScReportShare.StringRes";

		private static StringRes _instance;

		private StringResource mStringRes;

		internal static void init(SupportLanguage language)
		{
			_instance = new StringRes(language);
		}

		/// <summary>
		/// Turns literal two-character escape sequences into real control characters, e.g. "A\\nB"
		/// becomes A, a newline, then B; a null lookup result is returned unchanged.
		/// </summary>
		internal static string get(int id)
		{
			string val = _instance.mStringRes.getString(id);

			if (val != null)
			{
				val = val.Replace("\\n", "\n");
				val = val.Replace("\\r", "\r");
			}

			return val;
		}

		internal static bool isInitialized()
		{
			return (null != _instance);
		}

		private StringRes(SupportLanguage language)
		{
			mStringRes = new StringResource();

			List<byte[]> bytes = new List<byte[]>();

			// Turkish and any language not listed throw NotImplementedException, which aborts
			// init.
			switch (language.Code)
			{
				case SupportLanguage.LanguageCode.ENGLISH:
					bytes.Add(Properties.Resources.strings);
					break;
				case SupportLanguage.LanguageCode.KOREAN:
					bytes.Add(Properties.Resources.strings);
					bytes.Add(Properties.Resources.strings_ko);
					break;
				case SupportLanguage.LanguageCode.TURKISH:
					throw new NotImplementedException("터키어가 추가되면, 여기에도 코드를 추가해야 합니다.!!");
				case SupportLanguage.LanguageCode.PORTUGUESE:
					bytes.Add(Properties.Resources.strings);
					bytes.Add(Properties.Resources.strings_pt);
					break;
				case SupportLanguage.LanguageCode.JAPANESE:
					bytes.Add(Properties.Resources.strings);
					bytes.Add(Properties.Resources.strings_ja);
					break;
				case SupportLanguage.LanguageCode.HEBREW:
					bytes.Add(Properties.Resources.strings);
					bytes.Add(Properties.Resources.strings_he);
					break;
                case SupportLanguage.LanguageCode.HUNGARIAN:
                    bytes.Add(Properties.Resources.strings);
                    bytes.Add(Properties.Resources.strings_hu);
                    break;
                case SupportLanguage.LanguageCode.VIETNAMESE:
                    bytes.Add(Properties.Resources.strings);
                    bytes.Add(Properties.Resources.strings_vn);
                    break;
                case SupportLanguage.LanguageCode.SPANISH:
                    bytes.Add(Properties.Resources.strings);
                    bytes.Add(Properties.Resources.strings_es);
                    break;
                case SupportLanguage.LanguageCode.CHINESE:
                    bytes.Add(Properties.Resources.strings);
                    bytes.Add(Properties.Resources.strings_zh);
                    break;
				default :
					throw new NotImplementedException("언어가 추가되면, 여기에도 코드를 추가해야 합니다.!!");
			}

			// Tables load in list order, base strings first and then the language table, all into
			// the same StringResource.
			foreach (byte[] val in bytes)
			{
				byte[] _originalBytes = DotNetCompress.Decompress(val);
				mStringRes.loadString(new MemoryStream(_originalBytes));
			}
		}
	}
}
