using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace com.bridara.common
{
    public static class SystemUtil
    {
        private const string TAG = "SystemUtil";
        private static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private static readonly Stopwatch CLOCK = Stopwatch.StartNew();
        private static readonly long CLOCK_START_MS = (long)(DateTime.UtcNow - EPOCH).TotalMilliseconds;

        private static readonly object ID_LOCK = new object();
        private static int sLastId = new Random().Next(1, int.MaxValue / 2);

        [ThreadStatic]
        private static Stack<KeyValuePair<string, long>> sTicks;

        /// <summary>
        /// Milliseconds since 1970-01-01 UTC; it never runs backwards while the program runs.
        /// </summary>
        public static long currentTimeMillis()
        {
            return CLOCK_START_MS + CLOCK.ElapsedMilliseconds;
        }

        /// <summary>Seconds since 1970-01-01 UTC; a local or unspecified time counts as local.</summary>
        public static long convertDateTime_to_UnixTimestamp(DateTime dateTime)
        {
            return (long)Math.Floor((dateTime.ToUniversalTime() - EPOCH).TotalSeconds);
        }

        /// <summary>The local time of a count of seconds since 1970-01-01 UTC.</summary>
        public static DateTime convertUnixTimestamp_to_DateTime(long timestamp)
        {
            return EPOCH.AddSeconds(timestamp).ToLocalTime();
        }

        /// <summary>
        /// A positive id that no earlier call of this run has given. It starts at a random place,
        /// so ids made in another run (and saved in a project) are unlikely to meet it.
        /// </summary>
        public static int uniqueId()
        {
            lock (ID_LOCK)
            {
                sLastId = (sLastId == int.MaxValue) ? 1 : sLastId + 1;
                return sLastId;
            }
        }

        /// <summary>Starts timing a named piece of work; popTick logs how long it took.</summary>
        public static void pushTick(string name)
        {
            if (sTicks == null) sTicks = new Stack<KeyValuePair<string, long>>();
            sTicks.Push(new KeyValuePair<string, long>(name, CLOCK.ElapsedMilliseconds));
        }

        public static void popTick()
        {
            if (sTicks == null || sTicks.Count == 0) return;
            KeyValuePair<string, long> tick = sTicks.Pop();
            Log.d(TAG, String.Format("{0} : {1} ms", tick.Key, CLOCK.ElapsedMilliseconds - tick.Value));
        }

        /// <summary>The folder the program was started from, without a trailing separator.</summary>
        public static string getAssemblyPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }

        /// <summary>The version of the running program, e.g. "1.2.0.0".</summary>
        public static string getApplicationVersion()
        {
            Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();
            return assembly.GetName().Version.ToString();
        }

        private static bool isWindows()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT;
        }

        public static bool osVersionIsMoreThanWin8()
        {
            return isWindows() && Environment.OSVersion.Version >= new Version(6, 2);
        }

        /// <summary>True where Windows reports a multi-touch digitizer that is ready.</summary>
        public static bool deviceSupportMultiTouch()
        {
            if (!isWindows()) return false;
            const int SM_DIGITIZER = 94;
            const int NID_READY = 0x80;
            const int NID_MULTI_INPUT = 0x40;
            int value = GetSystemMetrics(SM_DIGITIZER);
            return (value & (NID_READY | NID_MULTI_INPUT)) == (NID_READY | NID_MULTI_INPUT);
        }

        /// <summary>Whether mouse input arrives as pointer messages (Windows 8 and later).</summary>
        public static bool IsMouseInPointerEnabled()
        {
            return osVersionIsMoreThanWin8() && IsMouseInPointerEnabledNative();
        }

        public static bool EnableMouseInPointer(bool enable)
        {
            return osVersionIsMoreThanWin8() && EnableMouseInPointerNative(enable);
        }

        [DllImport("user32.dll")]
        private static extern int GetSystemMetrics(int index);

        [DllImport("user32.dll", EntryPoint = "IsMouseInPointerEnabled")]
        private static extern bool IsMouseInPointerEnabledNative();

        [DllImport("user32.dll", EntryPoint = "EnableMouseInPointer")]
        private static extern bool EnableMouseInPointerNative(bool enable);
    }
}
