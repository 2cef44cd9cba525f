using System;
using System.IO;
using com.bridara.common;
using com.bridara.scapp.common;
using com.bridara.scapp.model;

namespace com.bridara.scapp
{
    /// <summary>
    /// Autosave of the current project. The main window hands over each new project (setProject)
    /// and calls checkToSaveCache on every tick; a project with unsaved changes is written to the
    /// cache file in the temp folder at most once per SAVE_INTERVAL_MS. The cache is cleared when
    /// the project is saved or dropped, so a cache found at start-up is work that was never saved
    /// and is offered for restore (getLastTemporarySavedFile).
    /// </summary>
    public class TempProjectSaveManager
    {
        private const string TAG = "TempProjectSaveManager";
        public const string CACHE_FILE_NAME = "autosave." + ScProject.EXT;
        public static long SAVE_INTERVAL_MS = 30000;

        private static TempProjectSaveManager sInstance;

        private ScProject mProject;
        private long mLastSaveMS;

        public static TempProjectSaveManager getInstance()
        {
            if (sInstance == null) sInstance = new TempProjectSaveManager();
            return sInstance;
        }

        private TempProjectSaveManager()
        {
        }

        private static FileInfo getCacheFile()
        {
            return new FileInfo(Path.Combine(AppDirs.getInstance().APP_DATA__TEMP.FullName, CACHE_FILE_NAME));
        }

        public void setProject(ScProject project)
        {
            mProject = project;
            mLastSaveMS = SystemUtil.currentTimeMillis();
        }

        public void clearCache()
        {
            FileInfo file = getCacheFile();
            try
            {
                if (file.Exists) file.Delete();
            }
            catch (IOException e)
            {
                Log.e(TAG, e.ToString());
            }
        }

        public void checkToSaveCache()
        {
            ScProject project = mProject;
            long now = SystemUtil.currentTimeMillis();
            if (project == null || !project.mNeedToSave || now - mLastSaveMS < SAVE_INTERVAL_MS) return;
            mLastSaveMS = now;
            try
            {
                using (FileStream file = new FileStream(getCacheFile().FullName, FileMode.Create, FileAccess.Write))
                {
                    project.SaveFile(file, false);
                }
            }
            catch (Exception e)
            {
                Log.e(TAG, e.ToString());
            }
        }

        /// <summary>The cached project (named as a recovered one, with no file), or null.</summary>
        public ScProject getLastTemporarySavedFile()
        {
            FileInfo file = getCacheFile();
            if (!file.Exists) return null;
            ScProject project;
            using (FileStream stream = new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                project = ScProject.LoadFile(stream, AppDirs.getInstance().APP_DATA__TEMP, false);
            }
            if (project != null)
            {
                project.mFilePath = StringRes.GetString(ResourceIds.String.file_name_temporary_saved) + "." + ScProject.EXT;
            }
            return project;
        }
    }
}
