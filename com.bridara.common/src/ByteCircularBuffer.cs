using System;

namespace com.bridara.common
{
    /// <summary>
    /// The receive queue of a connection: bytes pushed as they arrive, inspected in place by
    /// offset from the oldest byte, then drawn off once a packet is parsed. getInt reads
    /// little-endian, as ByteBuffer does. The flag is CircularBuffer's: whether a full buffer
    /// drops its oldest bytes for new ones.
    /// </summary>
    public class ByteCircularBuffer : CircularBuffer<byte>
    {
        public ByteCircularBuffer(int capacity, bool overwrite) : base(capacity, overwrite)
        {
        }

        public void pushBytes(byte[] src, int offset, int length)
        {
            for (int i = 0; i < length; i++)
            {
                push_back(src[offset + i]);
            }
        }

        /// <summary>Takes the length oldest bytes into dst.</summary>
        public void popBytes(byte[] dst, int offset, int length)
        {
            getBytes(0, dst, offset, length);
            drawBytes(length);
        }

        /// <summary>Drops the count oldest bytes.</summary>
        public void drawBytes(int count)
        {
            if (count < 0 || mCount < count) throw new BufferUnderflowException();
            mRear = (mRear + count) % mArray.Length;
            mCount -= count;
        }

        /// <summary>Copies length bytes from srcOffset places after the oldest, leaving them queued.</summary>
        public void getBytes(int srcOffset, byte[] dst, int dstOffset, int length)
        {
            if (srcOffset < 0 || length < 0 || mCount < srcOffset + length) throw new BufferUnderflowException();
            for (int i = 0; i < length; i++)
            {
                dst[dstOffset + i] = mArray[(mRear + srcOffset + i) % mArray.Length];
            }
        }

        public int getInt(int offset)
        {
            byte[] bytes = new byte[4];
            getBytes(offset, bytes, 0, 4);
            return bytes[0] | (bytes[1] << 8) | (bytes[2] << 16) | (bytes[3] << 24);
        }

        /// <summary>The offset of the first value at or after start, or -1.</summary>
        public int find(int start, byte value)
        {
            for (int i = Math.Max(0, start); i < mCount; i++)
            {
                if (mArray[(mRear + i) % mArray.Length] == value) return i;
            }
            return -1;
        }

        /// <summary>The offset of the first whole run of pattern at or after start, or -1.</summary>
        public int find(int start, byte[] pattern)
        {
            for (int i = Math.Max(0, start); i + pattern.Length <= mCount; i++)
            {
                int j = 0;
                while (j < pattern.Length && mArray[(mRear + i + j) % mArray.Length] == pattern[j]) j++;
                if (j == pattern.Length) return i;
            }
            return -1;
        }

        /// <summary>True when the queued bytes reach into the last quarter of the array.</summary>
        public bool isAlmostUsed()
        {
            return mArray.Length * 3 / 4 <= mRear + mCount;
        }

        /// <summary>Moves the queued bytes to the start of the array, oldest first.</summary>
        public void positionInitialize()
        {
            byte[] content = new byte[mCount];
            getBytes(0, content, 0, mCount);
            Array.Copy(content, mArray, mCount);
            mRear = 0;
        }
    }
}
