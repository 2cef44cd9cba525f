using System;

namespace com.bridara.common
{
    /// <summary>
    /// Writes tagged lines to the console, which the programs send to their log file. Each line
    /// carries the time, the level letter and the tag: "2024-04-03 10:20:30.123 E/TAG: text".
    /// </summary>
    public static class Log
    {
        private static readonly object LOCK = new object();

        public static void d(string tag, string msg) { write('D', tag, msg); }
        public static void i(string tag, string msg) { write('I', tag, msg); }
        public static void w(string tag, string msg) { write('W', tag, msg); }
        public static void e(string tag, string msg) { write('E', tag, msg); }

        private static void write(char level, string tag, string msg)
        {
            string line = String.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1}/{2}: {3}", DateTime.Now, level, tag, msg);
            lock (LOCK)
            {
                try
                {
                    Console.WriteLine(line);
                }
                catch (ObjectDisposedException)
                {
                    // The log file was closed while the program ends; the line is dropped.
                }
            }
        }
    }
}
