using System;

namespace com.bridara.common
{
    public static class StringUtil
    {
        /// <summary>
        /// Counts how often c stands in str, e.g. the wild-card places of a command template.
        /// </summary>
        public static int count(String str, char c)
        {
            int result = 0;
            foreach (char ch in str)
            {
                if (ch == c) ++result;
            }
            return result;
        }
    }
}
