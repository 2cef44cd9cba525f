using System;
using System.Globalization;

namespace com.bridara.common
{
    public static class Misc
    {
        /// <summary>
        /// The value with exactly digit decimals, written as the user's culture writes numbers.
        /// </summary>
        public static String toFixedFloatPointString(double value, int digit)
        {
            return value.ToString("F" + Math.Max(0, digit), CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// As toFixedFloatPointString, but always with a point as the decimal separator, so the
        /// text stays readable where a comma separates fields.
        /// </summary>
        public static String toFixedFloatPointStringExceptLocale(double value, int digit)
        {
            return value.ToString("F" + Math.Max(0, digit), CultureInfo.InvariantCulture);
        }
    }
}
