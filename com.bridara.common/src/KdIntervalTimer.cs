namespace com.bridara.common
{
    /// <summary>
    /// A KdTimer that ticks every interval milliseconds; with resumeOnInit it runs as soon as
    /// __init starts it, otherwise it waits for __resume.
    /// </summary>
    public abstract class KdIntervalTimer : KdTimer
    {
        private readonly bool mResumeOnInit;

        protected KdIntervalTimer(long interval, bool resumeOnInit, string name) : base(interval, name)
        {
            mResumeOnInit = resumeOnInit;
        }

        public new void __init()
        {
            base.__init();
            if (mResumeOnInit) __resume();
        }
    }
}
