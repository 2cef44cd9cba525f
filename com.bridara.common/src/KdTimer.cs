using System;
using System.Diagnostics;
using System.Threading;

namespace com.bridara.common
{
    /// <summary>
    /// A worker thread that calls onTick about every tick milliseconds while it is resumed,
    /// handing over the milliseconds since the previous call (or since the resume). __init starts
    /// the thread paused; __pause and __resume may be called from any thread, onTick included;
    /// __triggerNow runs the next tick at once; __destory ends the thread after the tick in hand
    /// and __join waits for that.
    /// </summary>
    public abstract class KdTimer
    {
        private readonly long mTickMs;
        private readonly string mName;
        private readonly object mLock = new object();
        private Thread mThread;
        private bool mPaused = true;
        private bool mDestroyed;
        private bool mTriggered;

        protected KdTimer(long tickMs, string name)
        {
            mTickMs = tickMs;
            mName = name;
        }

        public abstract void onTick(long elapsedTimeMs);

        /// <summary>Called on the timer's thread each time it goes from running to paused.</summary>
        public virtual void onPaused()
        {
        }

        public void __init()
        {
            lock (mLock)
            {
                if (mThread != null) return;
                mDestroyed = false;
                mThread = new Thread(run);
                mThread.Name = mName;
                mThread.IsBackground = true;
                mThread.Start();
            }
        }

        public void __pause()
        {
            lock (mLock)
            {
                mPaused = true;
                Monitor.PulseAll(mLock);
            }
        }

        public void __resume()
        {
            lock (mLock)
            {
                mPaused = false;
                Monitor.PulseAll(mLock);
            }
        }

        public void __triggerNow()
        {
            lock (mLock)
            {
                mTriggered = true;
                Monitor.PulseAll(mLock);
            }
        }

        public void __destory()
        {
            lock (mLock)
            {
                mDestroyed = true;
                Monitor.PulseAll(mLock);
            }
        }

        public void __join()
        {
            Thread thread = mThread;
            if (thread != null && thread != Thread.CurrentThread) thread.Join();
        }

        /// <summary>True when the thread is not running: never started, or ended.</summary>
        public bool __isstop()
        {
            Thread thread = mThread;
            return thread == null || !thread.IsAlive;
        }

        private void run()
        {
            Stopwatch clock = Stopwatch.StartNew();
            long last = 0;
            bool wasRunning = false;
            while (true)
            {
                lock (mLock)
                {
                    while (!mDestroyed && mPaused)
                    {
                        if (wasRunning)
                        {
                            wasRunning = false;
                            Monitor.Exit(mLock);
                            try { onPaused(); }
                            finally { Monitor.Enter(mLock); }
                            continue;
                        }
                        Monitor.Wait(mLock);
                    }
                    if (mDestroyed) break;
                    if (!wasRunning)
                    {
                        wasRunning = true;
                        last = clock.ElapsedMilliseconds;
                    }
                    long wait = mTickMs - (clock.ElapsedMilliseconds - last);
                    if (!mTriggered && 0 < wait)
                    {
                        Monitor.Wait(mLock, (int)wait);
                    }
                    if (mDestroyed) break;
                    if (mPaused) continue;
                    if (!mTriggered && clock.ElapsedMilliseconds - last < mTickMs) continue;
                    mTriggered = false;
                }
                long now = clock.ElapsedMilliseconds;
                long elapsed = now - last;
                last = now;
                try
                {
                    onTick(elapsed);
                }
                catch (Exception e)
                {
                    Log.e(mName, "onTick // " + e);
                }
            }
            lock (mLock)
            {
                mThread = null;
            }
        }
    }
}
