using System.Diagnostics;

namespace com.bridara.scapp.chart
{
    /// <summary>Checks a condition that must hold (debug builds stop on it).</summary>
    internal static class Assert
    {
        public static void t(bool condition, string message)
        {
            Debug.Assert(condition, message);
        }
    }
}
