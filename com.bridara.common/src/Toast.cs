namespace com.bridara.common
{
    /// <summary>
    /// A short message shown for a while by the registered ToastManager, optionally with a
    /// progress bar or a link to a file. Without a manager, show does nothing.
    /// </summary>
    public class Toast
    {
        public enum MsgType
        {
            INFO,
            SUCCESS,
            WARNING,
            ERROR,
            CRITICAL,
            None = INFO,
            OK = SUCCESS,
            Error = ERROR
        }

        private static ToastManager sManager;

        public static void setToastManager(ToastManager manager)
        {
            sManager = manager;
        }

        /// <summary>With show true the toast is shown at once.</summary>
        public static Toast makeText(string msg, long durationMs, MsgType type = MsgType.INFO, bool show = false)
        {
            Toast toast = new Toast(msg, durationMs, type);
            if (show) toast.show();
            return toast;
        }

        public readonly string mMsg;
        public readonly MsgType mMsgType;
        private readonly long mDuration;
        private long mRemains;
        private bool mClosed;

        public bool mCanClose = true;
        public bool mIsCancelable = true;
        public volatile bool mNeedToUpdate;
        public int mMax;
        public int mCur;
        public bool mUseFileLink;
        public string mLinkText;
        public string mLinkFilePath;

        public Toast(string msg, long durationMs, MsgType type)
        {
            mMsg = msg;
            mDuration = durationMs;
            mRemains = durationMs;
            mMsgType = type;
        }

        public bool UseProgress { get; private set; }

        public bool isValid
        {
            get { return !mClosed && 0 < mRemains; }
        }

        /// <summary>Shows the toast for its full time again (a progress toast stays while it is updated).</summary>
        public void show()
        {
            mRemains = mDuration;
            mNeedToUpdate = true;
            ToastManager manager = sManager;
            if (manager != null) manager.push_back(this);
        }

        public void close()
        {
            mClosed = true;
        }

        public void timeElapsed(long ms)
        {
            mRemains -= ms;
        }

        public void setProgress(int cur, int max)
        {
            mMax = max;
            mCur = System.Math.Min(cur, max);
            UseProgress = true;
            mNeedToUpdate = true;
        }

        public void setCancelable(bool cancelable)
        {
            mIsCancelable = cancelable;
            mCanClose = cancelable;
            mNeedToUpdate = true;
        }

        public void setFileLinkText(string linkText, string filePath)
        {
            mLinkText = linkText;
            mLinkFilePath = filePath;
            mUseFileLink = true;
            mNeedToUpdate = true;
        }
    }
}
