/*
 * Extends a circular byte buffer so that a span of its stored bytes, counted from mRear, can be
 * read as a ByteBuffer. A span that runs past the end of the array is copied into a new array. Any
 * other span is handed to ByteBuffer.wrap as a range of the internal array, with no copy made
 * here.
 */
using System;
using com.bridara.common;

namespace com.bridara.scsdk
{
    class MBLMessageResvParser : ByteCircularBuffer
    {
        public MBLMessageResvParser(int capacity)
            : base(capacity, true)
        { }

        public ByteBuffer getByteBuffer(int startIndex, int length)
        {
            // The span must lie within the mCount stored bytes.
            if (startIndex < 0 || mCount < startIndex + length)
            {
                throw new IndexOutOfRangeException();
            }
            int pos = mRear + startIndex;
            ByteBuffer buffer = null;
            // Example: array length 10, mRear 7, startIndex 1, length 4 gives pos 8; bytes 8–9 and
            // then 0–1 are copied.
            if (pos < mArray.Length && mArray.Length < pos + length)
            { //뒤 쪽 묶음과 앞 쪽
                byte[] newBuffer = new byte[length];
                int length1 = mArray.Length - pos;
                Array.Copy(mArray, pos, newBuffer, 0, length1);
                Array.Copy(mArray, 0, newBuffer, length1, length - length1);
                buffer = ByteBuffer.wrap(newBuffer);
            }
            else
            {
                // The modulo maps a pos past the end back to the front, e.g. 12 becomes 2 for
                // length 10.
                pos = pos % mArray.Length;
                buffer = ByteBuffer.wrap(mArray, pos, length);
            }

            return buffer;
        }

    }
}
