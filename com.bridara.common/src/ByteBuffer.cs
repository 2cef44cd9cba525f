using System;

namespace com.bridara.common
{
    /// <summary>
    /// A byte array read and written at a moving position, as the devices' packets lay out
    /// their fields. Numbers are little-endian, the order of the interfaces; the *BigEndian
    /// members are the exceptions. Indexes of the *At members count from the array's start.
    /// wrap(array, offset, length) shares the array: position starts at offset and the limit at
    /// offset + length. Reading or writing past the limit throws.
    /// </summary>
    public class ByteBuffer
    {
        private readonly byte[] mArray;
        private int mPosition;
        private int mLimit;
        private int mMark;

        private ByteBuffer(byte[] array, int offset, int length)
        {
            if (offset < 0 || length < 0 || array.Length < offset + length) throw new ArgumentOutOfRangeException();
            mArray = array;
            mPosition = offset;
            mMark = offset;
            mLimit = offset + length;
        }

        public static ByteBuffer allocate(int capacity)
        {
            return new ByteBuffer(new byte[capacity], 0, capacity);
        }

        public static ByteBuffer wrap(byte[] array)
        {
            return new ByteBuffer(array, 0, array.Length);
        }

        public static ByteBuffer wrap(byte[] array, int offset, int length)
        {
            return new ByteBuffer(array, offset, length);
        }

        public byte[] array() { return mArray; }
        public int capacity() { return mArray.Length; }
        public int position() { return mPosition; }
        public int limit() { return mLimit; }

        public void position(int newPosition)
        {
            if (newPosition < 0 || mLimit < newPosition) throw new ArgumentOutOfRangeException("newPosition");
            mPosition = newPosition;
        }

        /// <summary>Remembers the position for reset and returns it.</summary>
        public int mark()
        {
            mMark = mPosition;
            return mMark;
        }

        /// <summary>Goes back to the marked position: the start, where nothing was marked.</summary>
        public void reset()
        {
            mPosition = mMark;
        }

        /// <summary>Position to 0 and the limit to the whole array; the content stays.</summary>
        public void clear()
        {
            mPosition = 0;
            mMark = 0;
            mLimit = mArray.Length;
        }

        private int advance(int count)
        {
            if (mLimit - mPosition < count) throw new BufferUnderflowException();
            int at = mPosition;
            mPosition += count;
            return at;
        }

        private int advanceForPut(int count)
        {
            if (mLimit - mPosition < count) throw new BufferOverflowException();
            int at = mPosition;
            mPosition += count;
            return at;
        }

        private static int readInt(byte[] a, int i)
        {
            return a[i] | (a[i + 1] << 8) | (a[i + 2] << 16) | (a[i + 3] << 24);
        }

        private static void writeInt(byte[] a, int i, int value)
        {
            a[i] = (byte)value;
            a[i + 1] = (byte)(value >> 8);
            a[i + 2] = (byte)(value >> 16);
            a[i + 3] = (byte)(value >> 24);
        }

        public byte get() { return mArray[advance(1)]; }
        public void get(byte[] dst) { get(dst, 0, dst.Length); }
        public void get(byte[] dst, int offset, int length) { Array.Copy(mArray, advance(length), dst, offset, length); }
        public byte getAt(int index) { return mArray[index]; }
        public void getAt(int index, byte[] dst, int offset, int length) { Array.Copy(mArray, index, dst, offset, length); }

        public short getShort() { return getShortAt(advance(2)); }
        public short getShortAt(int index) { return (short)(mArray[index] | (mArray[index + 1] << 8)); }

        public int getInt() { return readInt(mArray, advance(4)); }
        public int getIntAt(int index) { return readInt(mArray, index); }
        public uint getUIntAt(int index) { return (uint)readInt(mArray, index); }

        public int getIntAsBigEndian()
        {
            int i = advance(4);
            return (mArray[i] << 24) | (mArray[i + 1] << 16) | (mArray[i + 2] << 8) | mArray[i + 3];
        }

        public float getFloat() { return getFloatAt(advance(4)); }
        public float getFloatAt(int index) { return BitConverter.ToSingle(BitConverter.GetBytes(readInt(mArray, index)), 0); }

        public void put(byte value) { mArray[advanceForPut(1)] = value; }
        public void put(byte[] src) { put(src, 0, src.Length); }
        public void put(byte[] src, int offset, int length) { Array.Copy(src, offset, mArray, advanceForPut(length), length); }
        public void putAt(int index, byte value) { mArray[index] = value; }

        public void putShort(short value)
        {
            int i = advanceForPut(2);
            mArray[i] = (byte)value;
            mArray[i + 1] = (byte)(value >> 8);
        }

        public void putShortBigEndian(short value)
        {
            int i = advanceForPut(2);
            mArray[i] = (byte)(value >> 8);
            mArray[i + 1] = (byte)value;
        }

        public void putInt(int value) { writeInt(mArray, advanceForPut(4), value); }
        public void putIntAt(int index, int value) { writeInt(mArray, index, value); }
        public void putUInt(uint value) { writeInt(mArray, advanceForPut(4), (int)value); }

        public void putIntBigEndian(int value)
        {
            int i = advanceForPut(4);
            mArray[i] = (byte)(value >> 24);
            mArray[i + 1] = (byte)(value >> 16);
            mArray[i + 2] = (byte)(value >> 8);
            mArray[i + 3] = (byte)value;
        }

        public void putFloat(float value) { writeInt(mArray, advanceForPut(4), BitConverter.ToInt32(BitConverter.GetBytes(value), 0)); }
        public void putFloatBigEndian(float value) { putIntBigEndian(BitConverter.ToInt32(BitConverter.GetBytes(value), 0)); }
    }
}
