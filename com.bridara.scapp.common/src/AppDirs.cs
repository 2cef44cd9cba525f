/*
 * Resolves and creates the application's working folders once per process: a per-user data folder
 * under LocalApplicationData with logs, errReport, Content, Manual and Temp subfolders, conf and
 * res folders beside the running assembly, and a ScienceSharp folder under the user's documents
 * with a capture subfolder. getInstance builds the single instance on first call and runs
 * initDirectories, so that first call touches the file system and also changes the process current
 * directory. Other classes read the public DirectoryInfo fields; ProgramPreferences, for one,
 * keeps preferences.xml in APP_DATA.
 */
using System;
using System.IO;
using com.bridara.common;

namespace com.bridara.scapp.common
{
    public class AppDirs
    {
        /// <summary>
        /// COMPANY_NAME and APP_NAME form the two folder levels under LocalApplicationData, while
        /// APP_NAME alone names the folder under the documents folder.
        /// </summary>
        public const String COMPANY_NAME = "Sample Vendor";
        public const String APP_NAME = "ScienceSharp";
        
        /// <summary>
        /// %USERDATA%/{COMPANY}/{APPNAME}
        /// </summary>
        public DirectoryInfo APP_DATA;
        /// <summary>
        /// %USERDATA%/{COMPANY}/{APPNAME}/logs
        /// </summary>
        public DirectoryInfo APP_DATA__LOGS;
        /// <summary>
        /// %USERDATA%/{COMPANY}/{APPNAME}/errReport
        /// </summary>
        public DirectoryInfo APP_DATA__ERRS;
        public const string LOG_DIR_NAME = "logs";
        public const string ERR_REPORT_DIR_NAME = "errReport";

        /// <summary>
        /// %USERDATA%/{COMPANY}/{APPNAME}/Content
        /// </summary>
        public DirectoryInfo APP_DATA__CONTENT;
        /// <summary>
        /// %USERDATA%/{COMPANY}/{APPNAME}/Manual
        /// </summary>
        public DirectoryInfo APP_DATA__MANUAL;
        /// <summary>
        /// %USERDATA%/{COMPANY}/{APPNAME}/Temp
        /// </summary>
        public DirectoryInfo APP_DATA__TEMP;
        public const string TEMP_DIR_NAME = "Temp";

        /// <summary>
        /// 프로그램 설치/실행 폴더
        /// </summary>
        public DirectoryInfo APP_INSTALL;
        /// <summary>
        /// 프로그램 설치/실행 폴더에 존재하는 폰트 설정 폴더
        /// </summary>
        public DirectoryInfo APP_INSTALL_FONT;
        public const string SCREEN_SHOT_DIR_NAME = "capture";
        public const string FONT_SETTING_DIR_NAME = "conf";
        public const string RES_DIR_NAME = "res";
        public const string CONTENT_DIR_NAME = "Content";
        public const string MANUAL_DIR_NAME = "Manual";
        public const string SENSOR_MANUAL_DIR_NAME = "sensor_manual";

        public const string PROGRAM_README_FILE_NAME = "ReadMe.txt";
        public const string APP_MANUAL_NAME = "main.html";

        /// <summary>
        ///  프로그램 설치/실행 폴더에 존재하는 리소스 설정 폴더
        /// </summary>
        public DirectoryInfo APP_INSTALL_RES;

        /// <summary>
        /// %HOME%/My Documents/{APPNAME}
        /// </summary>
        public DirectoryInfo MY_DOCUMENTS;
        /// <summary>
        /// %HOME%/My Documents/{APPNAME}/capture
        /// </summary>
        public DirectoryInfo MY_SCREENSHOTS;

        private static AppDirs _instance = null;
        public static AppDirs getInstance()
        {
            if (_instance == null)
            {
                _instance = new AppDirs();
                // Folder setup runs only on this first call; later calls return the cached
                // instance without touching the disk.
                _instance.initDirectories();
            }
            return _instance;
        }

        private AppDirs()
        { 
            
        }

        private void initDirectories()
        {
            #region app data 세팅
            String appDataPath = Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            appDataPath += "\\" + COMPANY_NAME + "\\" + APP_NAME;
            APP_DATA = new DirectoryInfo(appDataPath);
            // DirectoryInfo caches its state, so Refresh is needed for APP_DATA.Exists to read
            // true afterwards; ProgramPreferences loads or writes preferences only when that
            // property is true.
            if (APP_DATA.Exists == false) { APP_DATA.Create(); APP_DATA.Refresh(); }

            // Each subfolder is created only when missing, so existing contents survive across
            // runs.
            APP_DATA__LOGS = new DirectoryInfo(APP_DATA.FullName + "\\" + LOG_DIR_NAME);
            if (APP_DATA__LOGS.Exists == false) APP_DATA__LOGS.Create();

            APP_DATA__ERRS = new DirectoryInfo(APP_DATA.FullName + "\\" + ERR_REPORT_DIR_NAME);
            if (APP_DATA__ERRS.Exists == false) APP_DATA__ERRS.Create();

            APP_DATA__CONTENT = new DirectoryInfo(APP_DATA.FullName + "\\" + CONTENT_DIR_NAME);
            if (APP_DATA__CONTENT.Exists == false) APP_DATA__CONTENT.Create();

            APP_DATA__MANUAL = new DirectoryInfo(APP_DATA.FullName + "\\" + MANUAL_DIR_NAME);
            if (APP_DATA__MANUAL.Exists == false) APP_DATA__MANUAL.Create();

            APP_DATA__TEMP = new DirectoryInfo(APP_DATA.FullName + "\\" + TEMP_DIR_NAME);
            if (APP_DATA__TEMP.Exists == false) APP_DATA__TEMP.Create();

            #endregion
            #region app install 세팅
            // The install-side folders are resolved against SystemUtil.getAssemblyPath and created
            // there if missing, which requires write access to that folder.
            APP_INSTALL = new DirectoryInfo(SystemUtil.getAssemblyPath());
            APP_INSTALL_FONT = new DirectoryInfo(APP_INSTALL.FullName + "\\" + FONT_SETTING_DIR_NAME);
            if (APP_INSTALL_FONT.Exists == false) APP_INSTALL_FONT.Create();
            APP_INSTALL_RES = new DirectoryInfo(APP_INSTALL.FullName + "\\" + RES_DIR_NAME);
            if (APP_INSTALL_RES.Exists == false) APP_INSTALL_RES.Create();
            #endregion

            #region 홈 my documents 폴더 세팅
            String documentDir = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            documentDir += "\\" + APP_NAME;
            MY_DOCUMENTS = new DirectoryInfo(documentDir);
            // The folder must exist before SetCurrentDirectory below, which throws for a missing
            // folder; afterwards relative paths anywhere in the process resolve under it.
            if (MY_DOCUMENTS.Exists == false) MY_DOCUMENTS.Create();
            // 마이 도큐먼트 폴더를 기본 실행 폴더로 확정시킴.
            Directory.SetCurrentDirectory(MY_DOCUMENTS.FullName);

            MY_SCREENSHOTS = new DirectoryInfo(MY_DOCUMENTS.FullName + "\\" + SCREEN_SHOT_DIR_NAME);
            if (MY_SCREENSHOTS.Exists == false) MY_SCREENSHOTS.Create();
            #endregion
        }
    }
}
