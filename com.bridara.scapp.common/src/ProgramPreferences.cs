/*
 * Keeps program preferences, currently only the UI language code, in one shared instance stored as
 * preferences.xml in AppDirs' APP_DATA folder. getInstance loads lazily through
 * loadPreferencesFile, which reads the file or, when it is missing or unreadable, builds a default
 * from the installed UI culture and writes it out. save writes the instance it is called on back
 * to the same file and reports failure as false.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using com.bridara.common;
using System.Text;
using System.Globalization;

namespace com.bridara.scapp.common
{
    [XmlRoot(ElementName = "Preferences")]
    public class ProgramPreferences
    {
        private const String TAG = "ProgramPreferences";
        private const String PREF_FILENAME = "preferences.xml";

        private static ProgramPreferences instance = null;

        /// <summary>
        /// Two-letter ISO 639-1 codes, the same form as TwoLetterISOLanguageName, which supplies
        /// the default language.
        /// </summary>
        public const String ISO_NAME_ENGLISH = "en";
        public const String ISO_NAME_KOREAN = "ko";
        public const String ISO_NAME_TURKISH = "tr";
        public const String ISO_NAME_PORTUGUESE = "pt";
        public const String ISO_NAME_JAPANESE = "ja";
        public const String ISO_NAME_HEBREW = "he";
        public const String ISO_NAME_VIETNAMESE = "vi";
        public const String ISO_NAME_HUNGARIAN = "hu";
        public const String ISO_NAME_SPANISH = "es";
        public const String ISO_NAME_CHINESE = "zh";


        /// <summary>
        /// With language "ko" the serialized body is
        /// &lt;Preferences&gt;&lt;Language&gt;ko&lt;/Language&gt;&lt;/Preferences&gt;.
        /// </summary>
        [XmlElement(ElementName = "Language", Order = 1)]
        public String language;

        private ProgramPreferences() { }

        public static void loadPreferencesFile()
        {
            // 경로가 없으면 일단 초기화 시키자.
            AppDirs dirs = AppDirs.getInstance();
            // If APP_DATA does not exist, nothing is loaded or written, so instance keeps its
            // previous value and getInstance can return null.
            if (dirs.APP_DATA.Exists)
            {
                // 디렉토리는 존재하는데 preferences.xml 파일이 없으면 기본 파일을 만들어 주자.
                FileInfo prefFile = new FileInfo(dirs.APP_DATA.FullName + "\\" + PREF_FILENAME);
                if (prefFile.Exists)
                {
                    try
                    {
                        FileStream fs = new FileStream(prefFile.FullName, FileMode.Open);
                        StreamReader reader = new StreamReader(fs, Encoding.UTF8);
                        XmlSerializer xs = new XmlSerializer(typeof(ProgramPreferences));
                        // Replaces any current instance; a read or parse error is logged and
                        // clears it so the default branch below runs.
                        instance = (ProgramPreferences)xs.Deserialize(reader);
                        reader.Close();
                        fs.Close();
                    }
                    catch (Exception e)
                    {
                        Log.e(TAG, e.StackTrace);
                        instance = null;
                    }
                }

                // Reached when the file was missing or failed to load; if the file is missing but
                // an instance already exists, that instance is kept and no file is written.
                if (instance == null)
                {
                    // preferences.xml 파일이 없습니다.
                    instance = new ProgramPreferences();
                    // The default comes from the OS installed UI culture, e.g. a Korean Windows
                    // install yields "ko".
                    instance.language = System.Globalization.CultureInfo.InstalledUICulture.TwoLetterISOLanguageName;
                                      
                    // set preferences.xml file.
                    try
                    {
                        // FileMode.Create overwrites a file that failed to parse; a write failure
                        // is only logged and the in-memory default is still used.
                        FileStream fs = new FileStream(dirs.APP_DATA.FullName + "\\" + PREF_FILENAME, FileMode.Create, FileAccess.Write, FileShare.None);
                        StreamWriter writer = new StreamWriter(fs, Encoding.UTF8);
                        XmlSerializer xs = new XmlSerializer(typeof(ProgramPreferences));
                        xs.Serialize(writer, instance);
                        writer.Flush();
                        fs.Flush();
                        writer.Close();
                        fs.Close();
                    }
                    catch (Exception e)
                    {
                        Log.e(TAG, e.StackTrace);
                    }
                }
            }
        }

        // 싱글톤 인스턴스를 리턴한다.
        public static ProgramPreferences getInstance()
        {
            // Loads only while no instance exists, so a null result makes the next call try again.
            if (instance == null)
            {
                loadPreferencesFile();
            }
            return instance;
        }

        /// <summary>
        /// 세팅 인스턴스를 preferences.xml 파일로 세이브 시킨다.
        /// </summary>
        public bool save()
        {
            try
            {
                AppDirs dirs = AppDirs.getInstance();
                // The file is created or truncated to empty, then reopened with FileMode.Create,
                // which truncates again before this instance is serialized.
                File.Create(dirs.APP_DATA.FullName + "\\" + PREF_FILENAME).Dispose();
                FileStream fs = new FileStream(dirs.APP_DATA.FullName + "\\" + PREF_FILENAME, FileMode.Create, FileAccess.Write);
                StreamWriter writer = new StreamWriter(fs, Encoding.UTF8);
                XmlSerializer xs = new XmlSerializer(typeof(ProgramPreferences));
                xs.Serialize(writer, this);
                writer.Flush();
                fs.Flush();
                writer.Close();
                fs.Close();
            }
            catch (Exception e)
            {
                Log.e(TAG, e.StackTrace);
                return false;
            }
            return true;
        }
    }
}
