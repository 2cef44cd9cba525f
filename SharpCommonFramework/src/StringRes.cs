/*
 * Builds one string table for a chosen language from compressed byte arrays embedded as resources,
 * then serves its entries by integer id through static calls. init creates the single shared
 * instance. get reads that instance without a null check, so calling get before init throws a
 * NullReferenceException; isInitialized lets callers test for this first. A later init replaces
 * the table for every caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using com.bridara.common;
using SharpCommonFramework.Properties;

namespace SharpCommonFramework
{
    internal class StringRes
    {
        private const string TAG = "SharpCommonFramework.StringRes";
        /// <summary>
        /// Set only by init, and null until then.
        /// </summary>
        private static StringRes _instance = null;

        private StringResource mStringRes;

        /// <summary>
        /// Names the forms use for their texts; the ids are those of R.String.
        /// </summary>
        internal static class ID
        {
            /// <summary>
            /// Each constant repeats an R.String id, so get(ID.STRID_CHART_SELECT) returns the same
            /// text as get(R.String.chart_select_form_title).
            /// </summary>
            public const int STRID_CHART_SELECT = R.String.chart_select_form_title;
            public const int STRID_CHART_SELECT_DESC = R.String.chart_select_form_chart_to_capture;
            public const int STRID_FROM_FILE = R.String.chart_select_form_screenshot_from_file;
            public const int STRID_CANCEL = R.String.button_text_cancel;
            public const int STRID_APPLY = R.String.button_text_apply;
            public const int STRID_ADD_DATA_2 = R.String.chart_y_add_form_title;
            public const int STRID_DATA_TO_COPY = R.String.copy_to_xy_chart_form_label_x_axis_data;
        }

        /// <summary>
        /// A second call switches the language for every later get. For Turkish, or any code the
        /// constructor does not list, this throws NotImplementedException.
        /// </summary>
        internal static void init(SupportLanguage language)
        {
            _instance = new StringRes(language);
        }

        internal static string get(int id)
        {
            // A null result from the table skips the unescaping below and is returned as null.
            string resultString = _instance.mStringRes.getString(id);

            if (resultString != null)
            {
                // Turns the escape sequences stored in the tables into real control characters. A
                // stored backslash followed by n, as in Line1\nLine2, becomes a line break between
                // Line1 and Line2, and \r likewise becomes a carriage return.
                resultString = resultString.Replace("\\n", "\n");
                resultString = resultString.Replace("\\r", "\r");
            }

            return resultString;
        }

        /// <summary>
        /// True once init has completed; nothing shown ever resets it to false.
        /// </summary>
        internal static Boolean isInitialized()
        {
            return !(null == _instance);
        }

        private StringRes(SupportLanguage language)
        {
            mStringRes = new StringResource();
            List<byte[]> languageFileList = new List<byte[]>();

            // Every supported language starts from the sdk table and the shared strings table. All
            // but English then add one language-specific table, loaded last.
            var code = language.Code;
            switch (code)
            {
                case SupportLanguage.LanguageCode.ENGLISH:
                    languageFileList.Add(Resources.strings_sdk);
                    languageFileList.Add(Resources.strings);
                    break;
                case SupportLanguage.LanguageCode.KOREAN:
                    languageFileList.Add(Resources.strings_sdk);
                    languageFileList.Add(Resources.strings);
                    languageFileList.Add(Resources.strings_ko);
                    break;
                case SupportLanguage.LanguageCode.TURKISH:
                    // Turkish is a known code with no table here, so choosing it fails at init
                    // rather than at the first get.
                    throw new NotImplementedException("터키어가 추가되면, 여기에도 코드를 추가해야 합니다.!!");
                case SupportLanguage.LanguageCode.PORTUGUESE:
                    languageFileList.Add(Resources.strings_sdk);
                    languageFileList.Add(Resources.strings);
                    languageFileList.Add(Resources.strings_pt);
                    break;
                case SupportLanguage.LanguageCode.JAPANESE:
                    languageFileList.Add(Resources.strings_sdk);
                    languageFileList.Add(Resources.strings);
                    languageFileList.Add(Resources.strings_ja);
                    break;
                case SupportLanguage.LanguageCode.HEBREW:
                    languageFileList.Add(Resources.strings_sdk);
                    languageFileList.Add(Resources.strings);
                    languageFileList.Add(Resources.strings_he);
                    break;
                case SupportLanguage.LanguageCode.HUNGARIAN:
                    languageFileList.Add(Resources.strings_sdk);
                    languageFileList.Add(Resources.strings);
                    languageFileList.Add(Resources.strings_hu);
                    break;
                case SupportLanguage.LanguageCode.VIET:
                    languageFileList.Add(Resources.strings_sdk);
                    languageFileList.Add(Resources.strings);
                    languageFileList.Add(Resources.strings_vn);
                    break;
                case SupportLanguage.LanguageCode.SPANISH:
                    languageFileList.Add(Resources.strings_sdk);
                    languageFileList.Add(Resources.strings);
                    languageFileList.Add(Resources.strings_es);
                    break;
                case SupportLanguage.LanguageCode.TRADITIONAL_CHINESE:
                    languageFileList.Add(Resources.strings_sdk);
                    languageFileList.Add(Resources.strings);
                    languageFileList.Add(Resources.strings_zh);
                    break;
                default:
                    // Codes not handled above also throw, so adding a language needs both a new
                    // case and its resource.
                    throw new NotImplementedException("언어가 추가되면, 여기에도 코드를 추가해야 합니다.!!");
            }

            // Blobs are decompressed fully into memory and loaded in list order into the same
            // table. A failure in either step propagates out of init before the assignment,
            // leaving any earlier _instance in place.
            foreach (byte[] item in languageFileList)
            {
                byte[] decompressedResult = DotNetCompress.Decompress(item);
                mStringRes.loadString(new MemoryStream(decompressedResult));
            }
        }
    }
}
