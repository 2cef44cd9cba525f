using System;

namespace com.bridara.common
{
    /// <summary>
    /// A first-in first-out queue of fixed capacity. mRear is where the oldest element stands,
    /// mCount how many there are. When it is full, push_back drops the oldest element where the
    /// buffer overwrites, and throws BufferOverflowException where it doesn't. Taking more than
    /// it holds throws BufferUnderflowException.
    /// </summary>
    public class CircularBuffer<T>
    {
        private const int DEFAULT_CAPACITY = 4096;

        protected T[] mArray;
        protected int mRear;
        protected int mCount;
        protected readonly bool mOverwrite;

        public CircularBuffer() : this(DEFAULT_CAPACITY, true)
        {
        }

        public CircularBuffer(int capacity, bool overwrite)
        {
            mArray = new T[capacity];
            mOverwrite = overwrite;
        }

        public int size() { return mCount; }

        public int capacity() { return mArray.Length; }

        public void clear()
        {
            mRear = 0;
            mCount = 0;
        }

        /// <summary>The element index places after the oldest.</summary>
        public T get(int index)
        {
            if (index < 0 || mCount <= index) throw new IndexOutOfRangeException();
            return mArray[(mRear + index) % mArray.Length];
        }

        public void push_back(T value)
        {
            if (mCount == mArray.Length)
            {
                if (!mOverwrite) throw new BufferOverflowException();
                mRear = (mRear + 1) % mArray.Length;
                mCount--;
            }
            mArray[(mRear + mCount) % mArray.Length] = value;
            mCount++;
        }

        public void push_back(T[] src, int offset, int count)
        {
            for (int i = 0; i < count; i++)
            {
                push_back(src[offset + i]);
            }
        }

        /// <summary>Takes the oldest element.</summary>
        public T pop()
        {
            if (mCount == 0) throw new BufferUnderflowException();
            T value = mArray[mRear];
            mRear = (mRear + 1) % mArray.Length;
            mCount--;
            return value;
        }

        /// <summary>Takes the count oldest elements into dst, oldest first.</summary>
        public void pop(T[] dst, int count)
        {
            if (mCount < count) throw new BufferUnderflowException();
            for (int i = 0; i < count; i++)
            {
                dst[i] = pop();
            }
        }
    }
}
