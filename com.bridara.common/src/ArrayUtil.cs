/*
 * Static helpers for searching, counting, filling, summing, comparing and joining arrays. Element
 * matches go through EqualityComparer<T>.Default, so types that implement IEquatable<T> are
 * compared with it and null matches null. Whole-array overloads forward to their range versions
 * over [0, Length). Range-checked methods either return -2 (indexOfNotNull) or throw
 * ArgumentException (fill, offset equals). The other methods check nothing, so out-of-range
 * indices surface as IndexOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace com.bridara.common
{
    /// <summary>
	/// Provides static utility methods for operations on arrays.
	/// </summary>
    public partial class ArrayUtil
    {
        /// <summary>
        /// The array must not be null, since its Length is read before any search starts.
        /// </summary>
        public static int indexOf<T>(T[] array, T value)
        {
            return indexOf(array, 0, array.Length, value);
        }
        /// <summary>
        /// Returns -2 when the arguments are bad (null array, a negative bound, ei before si, or ei
        /// past the end) and -1 when every slot in [si, ei) is null. For example, {null, "a"} with
        /// 0..2 gives 1, and with 0..1 gives -1.
        /// </summary>
        public static int indexOfNotNull<T>(T[] array, int si, int ei)
        {
            if (null == array || si < 0 || ei < 0 || ei < si || array.Length < ei) return (-2);
            for (int i = si; i < ei; ++i)
            {
                // The cast to object lets null be tested for any T. A value-type element boxes to
                // a non-null object, so for value types the result is si whenever si < ei.
                if (null != (object)array[i]) return i;
            }
            return -1;
        }
        /// <summary>
        /// The first index of value in the half-open range [si, ei), or -1.
        /// </summary>
        public static int indexOf<T>(T[] array, int si, int ei, T value)
        {
            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            // Bounds are not checked here: si below 0 or ei past Length throws on the array
            // access, and si >= ei returns -1.
            for (int i = si; i < ei; ++i)
            {
                if (comparer.Equals(array[i], value)) return i;
            }
            return -1;
        }
        public static int countOf<T>(T[] array, T value)
        {
            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            int count = 0;
            // Counts every matching element. For example, {1, 2, 1} with value 1 gives 2; an empty
            // array gives 0.
            foreach (T item in array)
            {
                if (comparer.Equals(item, value)) ++count;
            }
            return count;
        }
        public static bool contains<T>(T[] array, T value)
        {
            return 0 <= indexOf(array, 0, array.Length, value);
        }
        public static void fill<T>(T[] array, int si, int ei, T value)
        {
            // Bounds are checked before any write, so bad arguments leave the array untouched. si
            // == ei is allowed and writes nothing.
            if (null == array || si < 0 || ei < 0 || ei < si || array.Length < ei) throw new System.ArgumentException();
            for (int i = si; i < ei; ++i)
            {
                array[i] = value;
            }
        }
        public static void fill<T>(T[] array, T value)
        {
            fill(array, 0, array.Length, value);
        }
        /// <summary>
        /// Covers every cell of a rectangular two-dimensional array, row by row.
        /// </summary>
        public static void fill<T>(T[,] array, T value)
        {
            int rows = array.GetLength(0);
            int cols = array.GetLength(1);
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    array[i, j] = value;
                }
            }
        }
        public static Int32 sum(int[] arr)
        {
            Int32 result = 0;
            for (int i = 0; i < arr.Length; i++)
            {
                // The checked addition throws OverflowException instead of wrapping;
                // {int.MaxValue, 1} throws rather than returning int.MinValue.
                result = checked(result + arr[i]);
            }
            return result;
        }
        public static float sum(float[] arr)
        {
            float result = 0;
            for (int i = 0; i < arr.Length; i++)
            {
                // Float addition never throws; totals too large for float become infinity.
                result += arr[i];
            }
            return result;
        }
        public static bool equals(byte[] arr1, byte[] arr2)
        {
            // Two null arrays compare as unequal here, while the generic overload returns true for
            // them through its reference check.
            if (null == arr1 || null == arr2) return false;
            if (arr1.Length != arr2.Length) return false;
            for (int i = 0; i < arr1.Length; ++i)
            {
                if (arr1[i] != arr2[i]) return false;
            }
            return true;
        }
        public static bool equals<T>(T[] array_A, T[] array_B)
        {
            // Catches both-null and same-instance cases before the null and length checks.
            if (object.ReferenceEquals(array_A, array_B)) return true;// reference check.

            if (null == array_A || null == array_B || array_A.Length != array_B.Length) return false; // null and length check.

            return __equals(array_A, 0, array_B, 0, array_A.Length);
        }
        public static bool equals<T>(T[] array_A, int offset_A, T[] array_B, int offset_B, int length)
        {
            // Zero length is rejected along with negative offsets and ranges that run past either
            // array's end.
            if (!(offset_A >= 0 && offset_B >= 0 && length > 0 && array_A.Length >= (offset_A + length) && array_B.Length >= (offset_B + length)))
            {
                throw new System.ArgumentException();
            }
            return __equals(array_A, offset_A, array_B, offset_B, length);
        }
        private static bool __equals<T>(T[] array_A, int offset_A, T[] array_B, int offset_B, int length)
        {
            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < length; ++i)
            {
                if (!comparer.Equals(array_A[offset_A + i], array_B[offset_B + i])) return false;
            }
            return true;
        }

        public static String concat(String[] array, String deliminator)
        {
            StringBuilder retBuf = new StringBuilder();
            for (int i = 0; i < array.Length; ++i)
            {
                String elem = array[i];
                // The delimiter goes in only once the builder holds text, so leading empty or null
                // elements add nothing. For example, {"", "a", "b"} with "," gives "a,b", but
                // {"a", "", "b"} gives "a,,b".
                if (0 < retBuf.Length) retBuf.Append(deliminator);
                retBuf.Append(elem);
            }
            return retBuf.ToString();
        }
    }
}
