/*
 * Decodes a number string as hex when it starts with lowercase "0x", and as decimal otherwise.
 */
using System;
using System.Globalization;
using com.bridara.common;

namespace com.bridara.scsdk
{
    public class SdkUtil
    {
        /// <summary>
        /// Returns 0 for null, and also for any parse failure after logging it; "0x1F" gives 31,
        /// while "0X1F" takes the decimal path, fails and gives 0.
        /// </summary>
        public static long Long_decode(String str)
        {
            if (str == null) return 0;
            try
            {
                if (str.StartsWith("0x"))
                {
                    return long.Parse(str.Substring(2), NumberStyles.HexNumber);
                }
                else
                {
                    return long.Parse(str);
                }
            }
            catch (Exception e)
            {
                Log.e("Long.Parse", "str = " + str + "\n" + e.ToString());
                return 0;
            }
        }
    }
}
