// Stand-in for the Transitions animation library (not served here): a small working replacement
// of the members com.bridara.scapp.uicommon.SlidingTabHost calls. A Transition moves numeric
// properties of objects from their current values to target values over the duration of its
// transition type, stepped by a System.Windows.Forms.Timer on the UI thread and set by reflection.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;

namespace Transitions
{
    public interface ITransitionType
    {
        int Duration { get; }
        /// <summary>Fraction of the way (0..1) at the given fraction of the time (0..1).</summary>
        double progress(double time);
    }

    /// <summary>Accelerates for the first half of the time and decelerates for the second.</summary>
    public class TransitionType_EaseInEaseOut : ITransitionType
    {
        private readonly int mDuration;

        public TransitionType_EaseInEaseOut(int iTransitionTime)
        {
            if (iTransitionTime <= 0) throw new ArgumentException("Transition time must be greater than zero.");
            mDuration = iTransitionTime;
        }

        public int Duration { get { return mDuration; } }

        public double progress(double time)
        {
            if (time >= 1.0) return 1.0;
            return time < 0.5 ? 2.0 * time * time : 1.0 - 2.0 * (1.0 - time) * (1.0 - time);
        }
    }

    public class Transition
    {
        private class Item
        {
            public object Target;
            public PropertyInfo Property;
            public double Start;
            public double End;
        }

        private const int STEP_INTERVAL = 15;
        // the transitions that run now: a newer one takes over the properties it moves from them
        private static readonly List<Transition> sRunning = new List<Transition>();

        private readonly ITransitionType mType;
        private readonly List<Item> mItems = new List<Item>();
        private readonly Stopwatch mWatch = new Stopwatch();
        private Timer mTimer;

        public Transition(ITransitionType transitionMethod)
        {
            mType = transitionMethod;
        }

        /// <summary>Adds a numeric property (int, float, double) to move to destinationValue.</summary>
        public void add(object target, string strPropertyName, object destinationValue)
        {
            PropertyInfo property = target.GetType().GetProperty(strPropertyName);
            if (property == null || !property.CanRead || !property.CanWrite)
                throw new ArgumentException("Property '" + strPropertyName + "' cannot be read and written on " + target.GetType());
            mItems.Add(new Item { Target = target, Property = property, End = Convert.ToDouble(destinationValue) });
        }

        /// <summary>Starts the animation from the current values; returns at once.</summary>
        public void run()
        {
            foreach (Item item in mItems)
                item.Start = Convert.ToDouble(item.Property.GetValue(item.Target, null));
            lock (sRunning)
            {
                foreach (Transition older in sRunning)
                    older.mItems.RemoveAll(o => mItems.Exists(i => i.Target == o.Target && i.Property == o.Property));
                sRunning.Add(this);
            }
            mTimer = new Timer();
            mTimer.Interval = STEP_INTERVAL;
            mTimer.Tick += onTick;
            mWatch.Start();
            mTimer.Start();
        }

        private void onTick(object sender, EventArgs e)
        {
            double time = Math.Min(1.0, mWatch.ElapsedMilliseconds / (double)mType.Duration);
            double fraction = mType.progress(time);
            foreach (Item item in mItems)
                setValue(item, item.Start + (item.End - item.Start) * fraction);
            if (time >= 1.0)
            {
                mTimer.Stop();
                mTimer.Dispose();
                mWatch.Stop();
                lock (sRunning) sRunning.Remove(this);
            }
        }

        private static void setValue(Item item, double value)
        {
            Type type = item.Property.PropertyType;
            object converted = (type == typeof(int)) ? (object)(int)Math.Round(value) : Convert.ChangeType(value, type);
            item.Property.SetValue(item.Target, converted, null);
        }
    }
}
