using System;
using System.Threading;
using System.Windows.Forms;
using com.bridara.common;

namespace com.bridara.scapp.uicommon
{
    /// <summary>
    /// Runs Task on a worker thread, then OnComplete (or OnError if Task threw) on the owner
    /// control's UI thread, each with the param given at construction.
    /// </summary>
    public class KdAsyncTask
    {
        private const string TAG = "KdAsyncTask";

        private readonly Control mOwner;
        private readonly object mParam;

        public event AsyncTaskHandler Task;
        public event AsyncTaskHandler OnComplete;
        public event AsyncTaskErrorHandler OnError;

        public KdAsyncTask(Control owner, object param)
        {
            mOwner = owner;
            mParam = param;
        }

        public void start()
        {
            Thread thread = new Thread(this.run);
            thread.Name = TAG;
            thread.IsBackground = true;
            thread.Start();
        }

        private void run()
        {
            try
            {
                if (Task != null) Task(mParam);
            }
            catch (Exception e)
            {
                Log.e(TAG, e.ToString());
                if (OnError != null) mOwner.BeginInvoke(OnError, mParam, e);
                return;
            }
            if (OnComplete != null) mOwner.BeginInvoke(OnComplete, mParam);
        }
    }
}
